/*
 * Sends a price and cost import to the server and turns the JSON reply into an
 * ImportaPrecoCustoConfig holding the column map, the chosen action, branch and price-table
 * choices, and rows with unit cost, margin and unit price. The service is built from an existing
 * config or from a user whose ID becomes userHash. It offers three calls: a synchronous file
 * upload, an asynchronous upload that also sends Acao in the query string, and a call that posts
 * Config itself. Each stores error text in Erro on an empty reply or a parse failure, may log the
 * exchange, and returns a non-null result normalised by SetNullables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Peldedex.ClassesApoio;
using Newtonsoft.Json;
using System.Web.Script.Serialization;
using System.Web;
using System.IO;
using System.Threading.Tasks;

namespace Peldedex.Servicos
{
    /// <summary>
    /// Client for the ImportaPrecoCusto endpoint; its state is Config and GravaLog, and each call
    /// creates its own ServerRequest.
    /// </summary>
    public class ImportaPrecoCustoService : Servico
    {
       

        /// <summary>
        /// Shared request state: userHash and Acao feed the upload URLs, and the whole object is
        /// the payload of ConsumirServico().
        /// </summary>
        public ImportaPrecoCustoConfig Config
        {
            get;
            set;
        }

        /// <summary>
        /// When true, the request log is passed to Erro after each call; failures in that step are
        /// swallowed and do not affect the result.
        /// </summary>
        public bool GravaLog = false;

        public ImportaPrecoCustoService(ImportaPrecoCustoConfig config)
        {
            // Kept by reference and normalised in place, so the caller's object gains non-null
            // lists; a null config throws on the next line.
            Config = config;
            Config.SetNullables();
        }


        public ImportaPrecoCustoService(UserDefinition user)
        {
            Config = new ImportaPrecoCustoConfig();
            Config.SetNullables();
            // Assigned after SetNullables; this value is what the upload URLs send as userHash.
            Config.userHash = user.ID;
        }

        public override string ToString()
        {
            // Server base plus "/API/" plus ServiceName, e.g. base + "/API/ImportaPrecoCusto"; the
            // upload overloads build their Url from it.
            return Peldedex.ClassesApoio.Fn.Servidor.AppServer + "/API/" + ServiceName;
        }

        public override string ServiceName
        {
            get { return "ImportaPrecoCusto"; }
        }

        /// <summary>
        /// Synchronous upload: the query string carries only userHash, so the server gets no Acao
        /// from this overload.
        /// </summary>
        public ImportaPrecoCustoConfig ConsumirServico(FileInfo configFile)
        {
            ImportaPrecoCustoConfig oResult = new ImportaPrecoCustoConfig();

            ServerRequest oService = new ServerRequest(this);
            oService.Encode = Encoding.UTF8;
            oService.Url = ToString() + "?userHash=" + Config.userHash;

            string sJson = oService.SendFile(configFile);
            // An empty reply counts as failure; the details are HTML-adapted by turning single
            // quotes into double quotes and newlines into <br>.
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
                    // A reply of the JSON literal null yields null here, which the null check
                    // below replaces.
                    oResult = JsonConvert.DeserializeObject<ImportaPrecoCustoConfig>(sJson);
                }
                catch (Exception ex)
                {
                    oResult = new ImportaPrecoCustoConfig();
                    oResult.Erro = "Erro ao Deserializar Objeto [ImportaPrecoCustoConfig]: " + ex.Message;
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

            // Keeps the return value non-null when the body was the JSON literal null.
            if (oResult == null)
                oResult = new ImportaPrecoCustoConfig();

            // Ensures non-null Colunas, Lista, Filial and TabelaPreco whichever branch built the
            // result.
            oResult.SetNullables();
            return oResult;
        }

        /// <summary>
        /// Same reply handling as the synchronous upload, but the upload is awaited and Acao is
        /// added to the query by member name, e.g. "?userHash=X&amp;Acao=AtualizarPreco"; an Acao
        /// value with no named member is sent as its number.
        /// </summary>
        public async Task<ImportaPrecoCustoConfig> ConsumirServicoAsync(FileInfo configFile)
        {
            ImportaPrecoCustoConfig oResult = new ImportaPrecoCustoConfig();

            ServerRequest oService = new ServerRequest(this);
            oService.Encode = Encoding.UTF8;
            oService.Url = ToString() + "?userHash=" + Config.userHash + "&Acao=" + Config.Acao.ToString();

            // Code after this await runs only once the upload finishes; empty text is handled as
            // failure just like in the synchronous path.
            string sJson = await oService.SendFileAsync(configFile);            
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
                    oResult = JsonConvert.DeserializeObject<ImportaPrecoCustoConfig>(sJson);
                }
                catch (Exception ex)
                {
                    oResult = new ImportaPrecoCustoConfig();
                    oResult.Erro = "Erro ao Deserializar Objeto [ImportaPrecoCustoConfig]: " + ex.Message;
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
                oResult = new ImportaPrecoCustoConfig();

            oResult.SetNullables();
            return oResult;
        }

        /// <summary>
        /// Posts Config as the request body through GetJsonResponse; Acao, Filial and the rest
        /// travel inside the JSON instead of the query string.
        /// </summary>
        public ImportaPrecoCustoConfig ConsumirServico()
        {
            ImportaPrecoCustoConfig oResult = new ImportaPrecoCustoConfig();
            // Returned only when the reply is empty; otherwise deserialisation or the parse-error
            // branch replaces it.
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
                    oResult = JsonConvert.DeserializeObject<ImportaPrecoCustoConfig>(sJson);
                }
                catch (Exception ex)
                {
                    oResult = new ImportaPrecoCustoConfig();
                    oResult.Erro = "Erro ao Deserializar Objeto [ImportaPrecoCustoConfig]: " + ex.Message;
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
                oResult = new ImportaPrecoCustoConfig();

            oResult.SetNullables();
            return oResult;
        }
    }

    /// <summary>
    /// Round-trip payload: the client sends action, branch, price table and column mappings, and
    /// the reply uses the same shape to return Lista rows and Erro. Json.NET maps it by property
    /// name.
    /// </summary>
    [Serializable]
    public class ImportaPrecoCustoConfig : Peldedex.ClassesApoio.DataStruct
    {
        //Auxiliar para resultado do servico
        public ImportaPrecoCustoConfig()
        {
            // Unlike ImportaPessoasConfig, the constructor sets defaults itself, so a new object,
            // including one Json.NET creates before filling properties, starts with empty text,
            // action None, an empty Lista and non-null Filial and TabelaPreco.
            Erro = string.Empty;
            ReplicarFiliais = false;
            Filial = new ObterListaService.DetalheData();
            TabelaPreco = new ObterListaService.DetalheData();
            Filial.Descricao = string.Empty;
            TabelaPreco.Descricao = string.Empty;
            Acao = TpAcao.None;
            Lista = new List<DetalheProduto>();
            JsonData = string.Empty;
        }

        /// <summary>
        /// Acao is sent by member name in the async upload, so renaming a member changes what the
        /// server receives.
        /// </summary>
        public enum TpAcao
        {
            None = 0, AtualizarCusto = 1, AtualizarMargem = 2, AtualizarPreco = 3
        }

        public string Erro { get; set; }
        public string userHash { get; set; }

        //Somente para validacao e se nao tay no map
        public ObterListaService.DetalheData Filial { get; set; }
        public ObterListaService.DetalheData TabelaPreco { get; set; }

        //Colunas da Planilha
        public List<ColunaInfo> Colunas { get; set; }

        //Se replica as filiais ou nao
        public Boolean ReplicarFiliais { get; set; }

        //Opcoes para a Acao
        //Propriedade Principal do Objeto
        public TpAcao Acao { get; set; }
        /// <summary>
        /// Display text of Acao, e.g. "AtualizarMargem".
        /// </summary>
        public string xAcao { get { return Acao.ToString(); } }

        public List<DetalheProduto> Lista { get; set; }

        //Recebe se envia para o ArquivoData ao qual era um Json
        public string JsonData { get; set; }


        //Set Data do Objeto de ida para o de volta
        public Boolean SetData(ImportaPrecoCustoConfig o)
        {
            // Copies the reply's rows and columns onto this request object, taking userHash only
            // when this one has none, then normalises. The lists are shared by reference, not
            // copied; Erro, Acao, Filial and TabelaPreco keep this object's values.
            Lista = o.Lista;
            Colunas = o.Colunas;
            if (string.IsNullOrEmpty(userHash))
                userHash = o.userHash;

            SetNullables();
            return true;
        }

        /// <summary>
        /// Colunas must exist before its items are normalised; Filial and TabelaPreco are created
        /// if missing before their own SetNullables calls.
        /// </summary>
        public override void SetNullables()
        {
            base.SetNullables();
            if (Colunas == null)
                Colunas = new List<ColunaInfo>();

            if (Lista == null)
                Lista = new List<DetalheProduto>();

            foreach (ColunaInfo col in Colunas)
                col.SetNullables();

            if (Filial == null)
                Filial = new ObterListaService.DetalheData();
            if (TabelaPreco == null)
                TabelaPreco = new ObterListaService.DetalheData();
            Filial.SetNullables();
            TabelaPreco.SetNullables();
        }

        /// <summary>
        /// Same lookup as ImportaPessoasConfig.GetColunaInfo: a case-insensitive match on Data
        /// returns the stored column after SetNullables, and no match returns a new empty column.
        /// Requires non-null Colunas and data.
        /// </summary>
        public ColunaInfo GetColunaInfo(string data)
        {
            ColunaInfo oResult = new ColunaInfo();
            foreach (ColunaInfo col in Colunas)
            {
                if (col.Data.ToUpper().Equals(data.ToUpper()))
                {
                    oResult = col;
                    oResult.SetNullables();
                    return oResult;
                }
            }
            oResult = new ColunaInfo();
            oResult.SetNullables();
            return oResult;
        }

        /// <summary>
        /// Appends a new column or replaces the entry ColunaInfo.Equals calls equal; a column with
        /// empty Data text is ignored.
        /// </summary>
        public void AddColuna(ColunaInfo col)
        {
            if (Colunas == null)
                Colunas = new List<ColunaInfo>();

            if (Fn.SetTexto(col.Data).Length == 0)
                return; //Nada Adiciona sem nome da planilha

            if (Colunas.Count == 0)
            {
                Colunas.Add(col);
                return;
            }

            int nIndice = 0;
            if (!Colunas.Contains(col))
            {
                Colunas.Add(col);
            }
            else
            {
                // The first equal entry is replaced so the incoming column's settings win.
                nIndice = Colunas.FindIndex(c => c.Equals(col));
                if (nIndice != -1)
                    Colunas[nIndice] = col;
            }
        }

        /// <summary>
        /// One product row in the reply: code, description, unit, cost, margin and price, plus a
        /// per-row status and error.
        /// </summary>
        [Serializable]
        public class DetalheProduto : DataStruct
        {
            public DetalheProduto() { }

            public enum TpStatus
            {
                None = 0, Importado = 1, Erro = 2
            }

            /// <summary>
            /// Branch number of this row as an int, separate from the config-level Filial lookup.
            /// </summary>
            public int Filial { get; set; }
            
            //Colocar Dados Setados nos Controles
            
            public ImportaProdutosConfig.TpProduto Tipo { get; set; }
            /// <summary>
            /// Display text of Tipo, a member name of ImportaProdutosConfig.TpProduto.
            /// </summary>
            public string xTipo { get { return Tipo.ToString(); } }

            public int Cod { get; set; }
            public string xDesc { get; set; }
            public string xUnid { get; set; }
            public decimal CustoUn { get; set; }
            public decimal Margem { get; set; }
            public decimal PrecoUn { get; set; }

            public TpStatus cStatus { get; set; }
            /// <summary>
            /// Blank for None; otherwise the status name, e.g. "Erro".
            /// </summary>
            public string xStatus { get { return ((int)cStatus == 0) ? string.Empty : cStatus.ToString(); } }
            public string Erro { get; set; }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            public override bool Equals(object obj)
            {
                // Matching order: an object of another type is compared by its ToString against
                // xDesc; otherwise non-zero Cod on both sides decides alone; else trimmed,
                // upper-cased xDesc, where an empty description never matches. Unlike
                // DetalhePessoa there is no CpfCnpj step. Example: Cod 5 vs Cod 0 with "Parafuso "
                // and "parafuso" are equal.
                if (obj == null) return false;
                if (!(obj is DetalheProduto))
                    return Fn.SetTexto(xDesc).ToUpper().Trim().Equals(Fn.SetTexto(obj.ToString()).ToUpper().Trim());

                DetalheProduto det = (DetalheProduto)obj;
                if (det.Cod != 0 && Cod != 0)
                    return det.Cod.Equals(Cod);

                if (string.IsNullOrEmpty(xDesc) || string.IsNullOrEmpty(det.xDesc))
                    return false;

                return Fn.SetTexto(xDesc).ToUpper().Trim().Equals(Fn.SetTexto(det.xDesc).ToUpper().Trim());
            }

            public override string ToString()
            {
                // Yields "Cod - xDesc", e.g. "40 - Parafuso".
                return Cod.ToString() + " - " + Fn.SetTexto(xDesc);
            }
        }
    }
}
