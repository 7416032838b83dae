/*
 * Sends a VendaConfig to the AcoesDocumentoVendaMarmoraria endpoint and returns the VendaConfig
 * that comes back. ConsumirServico posts Config as the request body, copies request errors into
 * the returned Erro and, on success, deserializes the reply. When GravaLog is set it also collects
 * the request log. Every path ends in SetNullables, so the returned object's nested objects and
 * lists are non-null.
 */
using System;
using Newtonsoft.Json;
using Peldedex.ClassesApoio;

namespace Peldedex.Servicos.OrcamentoMarmoraria
{
    public class AcoesService : Servico
    {
        public Boolean GravaLog = false;

        public AcoesService(VendaConfig config)
        {
            this.Config = config;
        }
        public VendaConfig Config { get; private set; }

        public override String ToString() { return Fn.Servidor.AppServer + "/API/" + this.ServiceName; }
        public override String ServiceName { get { return "AcoesDocumentoVendaMarmoraria"; } }

        public VendaConfig ConsumirServico()
        {
            // This is the starting value for when the request fails. Erro is filled in below, and
            // everything else keeps its SetNullables defaults.
            VendaConfig retorno = new VendaConfig();
            retorno.SetNullables();

            try
            {
                var serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                serializer.MaxJsonLength = Int32.MaxValue;
                string json = serializer.Serialize(Config);
            }
            catch (System.Exception)
            {
            }

            //faz a chamada do serviço
            ServerRequest request = new ServerRequest((Servico)this);
            request.Encode = System.Text.Encoding.UTF8;
            String json2 = request.GetJsonResponse((Object)this.Config);

            if (json2.Length == 0)
            {
                retorno.Erro = request.Erro;
                // The server detail text is appended with single quotes turned into double quotes
                // and line breaks into <br>, so the whole message reads as one HTML line.
                if(!string.IsNullOrEmpty(request.DetalhesErro))
                    retorno.Erro += "<br>" + request.DetalhesErro.Replace("'", "\"").Replace(Environment.NewLine, "<br>");
            }
            else
            {
                try
                {
                    retorno = JsonConvert.DeserializeObject<VendaConfig>(json2);
                }
                catch (Exception ex)
                {
                    // A parse failure throws away any partial result and keeps only the message.
                    retorno = new VendaConfig();
                    retorno.Erro = "Erro ao Deserializar Objeto [VendaConfig]: " + ex.Message;
                }
            }

            #region "Log Consumo Serviço"
            // Exceptions while gathering the log are swallowed, so logging cannot change the
            // returned result.
            try
            {
                if (this.GravaLog)
                {
                    string log = request.GetLog();
                    string arq = (System.Web.HttpContext.Current.Server.MapPath(null) + "\\App_Data\\logConsumoAPI.txt").Replace("/", "\\").Replace("\\\\", "\\");
                    Erro erro = new Erro(log.Replace(Environment.NewLine, "<br>"), "Editar Medidas", true);
                }
            }
            catch (Exception) { }
            #endregion

            //valores retornados sem valor = null
            if (retorno == null)
                retorno = new VendaConfig();
            // This also covers members missing from a real reply, not only a JSON null.
            retorno.SetNullables();
            return retorno;
        }
    }
}
