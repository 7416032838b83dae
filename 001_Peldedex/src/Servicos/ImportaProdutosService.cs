/*
 * Sends a product import request to the ImportaProdutos endpoint and turns the JSON reply into an
 * ImportaProdutosConfig. The service is built from an existing config or from a user whose ID
 * becomes userHash, and both constructors run SetNullables. ConsumirServico(FileInfo) uploads a
 * file with userHash in the query string, and ConsumirServico() posts Config as the body. Both put
 * error text into Erro on an empty reply or a parse failure, may log the exchange, and return a
 * non-null result normalised by SetNullables.
 */
using System;
using System.Text;
using Newtonsoft.Json;
using Peldedex.ClassesApoio;
using System.Web.Script.Serialization;
using System.Web;
using System.IO;

namespace Peldedex.Servicos
{
    public class ImportaProdutosService : Servico
    {

        /// <summary>
        /// Shared request state: userHash feeds the upload URL and the whole object is the payload
        /// of ConsumirServico().
        /// </summary>
        public ImportaProdutosConfig Config
        {
            get;
            set;
        }

        /// <summary>
        /// When true, each call passes the request log to Erro; exceptions there are swallowed.
        /// </summary>
        public bool GravaLog = false;

        public ImportaProdutosService(ImportaProdutosConfig config)
        {
            // The caller's object is normalised in place; a null config throws on the next line.
            Config = config;
            Config.SetNullables();
        }


        public ImportaProdutosService(UserDefinition user)
        {
            Config = new ImportaProdutosConfig();
            Config.SetNullables();
            // Set after SetNullables so normalisation cannot replace it; it becomes the userHash
            // query value.
            Config.userHash = user.ID;
        }

        public override string ToString()
        {
            return Peldedex.ClassesApoio.Fn.Servidor.AppServer + "/API/" + ServiceName;
        }

        public override string ServiceName
        {
            get { return "ImportaProdutos"; }
        }

        public ImportaProdutosConfig ConsumirServico(FileInfo configFile)
        {
            ImportaProdutosConfig oResult = new ImportaProdutosConfig();

            ServerRequest oService = new ServerRequest(this);
            oService.Encode = Encoding.UTF8;
            // The URL is endpoint plus "?userHash=" plus the raw value, e.g. base +
            // "/API/ImportaProdutos?userHash=X"; the value is not escaped.
            oService.Url = ToString() + "?userHash=" + Config.userHash;

            string sJson = oService.SendFile(configFile);
            // An empty reply counts as failure; details are HTML-adapted with <br> for newlines
            // and double quotes for single quotes.
            if (sJson.Length == 0)
            {
                oResult.Erro = oService.Erro;
                if (!string.IsNullOrEmpty(oService.DetalhesErro))
                    oResult.Erro += "<br>" + oService.DetalhesErro.Replace("'", "\"").Replace(Environment.NewLine, "<br>");
            }
            else
            {
                try
                {
                    // A JSON null reply yields null here, which the later null check replaces.
                    oResult = JsonConvert.DeserializeObject<ImportaProdutosConfig>(sJson);
                }
                catch (Exception ex)
                {
                    oResult = new ImportaProdutosConfig();
                    oResult.Erro = "Erro ao Deserializar Objeto [ImportaProdutosConfig]: " + ex.Message;
                }
            }

            try
            {
                if (GravaLog)
                {
                    string sLog = oService.GetLog();
                    string sPath = (HttpContext.Current.Server.MapPath(null) + @"\App_Data\logConsumoAPI.txt").Replace("/", @"\").Replace(@"\\", @"\");
                    new Erro(sLog.Replace(Environment.NewLine, "<br>"), "Editar Medidas", true);
                }
            }
            catch (Exception) { }

            // Keeps the return value non-null for a JSON null body.
            if (oResult == null)
                oResult = new ImportaProdutosConfig();

            oResult.SetNullables();
            return oResult;
        }

        /// <summary>
        /// Same reply handling as the upload, but Config itself is the request body.
        /// </summary>
        public ImportaProdutosConfig ConsumirServico()
        {
            ImportaProdutosConfig oResult = new ImportaProdutosConfig();
            oResult.SetNullables();

            try
            {
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                serializer.MaxJsonLength = Int32.MaxValue;
                string jj = serializer.Serialize(Config);
            }
            catch (Exception) { }

            ServerRequest oService = new ServerRequest(this);
            oService.Encode = Encoding.UTF8;
            string sJson = oService.GetJsonResponse(Config);
            if (sJson.Length == 0)
            {
                oResult.Erro = oService.Erro;
                if (!string.IsNullOrEmpty(oService.DetalhesErro))
                    oResult.Erro += "<br>" + oService.DetalhesErro.Replace("'", "\"").Replace(Environment.NewLine, "<br>");
            }
            else
            {
                try
                {
                    oResult = JsonConvert.DeserializeObject<ImportaProdutosConfig>(sJson);
                }
                catch (Exception ex)
                {
                    oResult = new ImportaProdutosConfig();
                    oResult.Erro = "Erro ao Deserializar Objeto [ImportaProdutosConfig]: " + ex.Message;
                }
            }

            try
            {
                if (GravaLog)
                {
                    string sLog = oService.GetLog();
                    string sPath = (HttpContext.Current.Server.MapPath(null) + @"\App_Data\logConsumoAPI.txt").Replace("/", @"\").Replace(@"\\", @"\");
                    new Erro(sLog.Replace(Environment.NewLine, "<br>"), "Editar Medidas", true);
                }
            }
            catch (Exception) { }

            if (oResult == null)
                oResult = new ImportaProdutosConfig();

            oResult.SetNullables();
            return oResult;
        }
    }
}
