/*
 * Sends a sales-document search to the server's ListaDocumentoVendas API and returns the documents
 * it lists. A service is built either around a ready configuration or around a user, whose ID
 * becomes the user hash sent with the request; Search carries the filters. ConsumirServico posts
 * the configuration through ServerRequest and turns the reply into a new
 * ListaDocumentoVendasConfig, putting an empty reply or a parsing failure into its Erro text.
 * SetNullables runs both on construction and before the result is returned, so Search and
 * Documentos are not null.
 */
using Peldedex.ClassesApoio;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text;

namespace Peldedex.Servicos.ListaDocumentoVendas
{
    public class ListaDocumentoVendasService : Servico
    {
        /// <summary>
        /// When true, ConsumirServico passes the request log to Peldedex.ClassesApoio.Erro after
        /// the call.
        /// </summary>
        public bool GravaLog = false;

        public ListaDocumentoVendasService(ListaDocumentoVendasConfig config)
        {
            Config = config;
            // The caller's object is kept and filled in place, so any later change the caller
            // makes to it is sent with the next request.
            Config.SetNullables();
        }

        public ListaDocumentoVendasService(UserDefinition user)
        {
            Config = new ListaDocumentoVendasConfig();
            Config.SetNullables();
            // Only the user hash is set; the filters in Search keep their default values until the
            // caller fills them in.
            Config.userHash = user.ID;
        }

        public ListaDocumentoVendasConfig Config { get; private set; }

        public override string ToString()
        {
            // Builds the endpoint address from the configured application server and ServiceName,
            // ending in "/API/ListaDocumentoVendas".
            return Fn.Servidor.AppServer + "/API/" + ServiceName;
        }

        public override string ServiceName
        {
            get
            {
                return "ListaDocumentoVendas";
            }
        }

        public ListaDocumentoVendasConfig ConsumirServico()
        {
            // Starts from an empty, normalized result, so the empty-reply branch still returns
            // usable lists along with its error.
            ListaDocumentoVendasConfig retorno = new ListaDocumentoVendasConfig();
            retorno.SetNullables();
            try
            {
                var jss = new System.Web.Script.Serialization.JavaScriptSerializer();
                jss.MaxJsonLength = Int32.MaxValue;

                string strJson = jss.Serialize(Config);

            }
            catch (Exception)
            {
            }

            var _request = new ServerRequest(this);
            _request.Encode = Encoding.UTF8;
            string result = _request.GetJsonResponse(Config);

            // An empty reply counts as a failure. The request's error is joined by "<br>" to its
            // details when there are any, with single quotes turned into double quotes and line
            // breaks into "<br>" so the text can be shown as HTML.
            if (result.Length == 0)
            {
                retorno.Erro = _request.Erro;
                if (!string.IsNullOrEmpty(_request.DetalhesErro))
                    retorno.Erro = retorno.Erro + "<br>" + _request.DetalhesErro.Replace("'", @"""").Replace(Environment.NewLine, "<br>");
            }
            else
            {
                try
                {
                    retorno = JsonConvert.DeserializeObject<ListaDocumentoVendasConfig>(result);
                }
                catch (System.Exception ex)
                {
                    // A parse failure discards any partial result and puts the exception message
                    // in Erro.
                    retorno = new ListaDocumentoVendasConfig();
                    retorno.Erro = "Erro ao Deserializar Objeto [ListaDocumentoVendasConfig]: " + ex.Message;
                }
            }
            // Logging runs only when GravaLog is set, and any exception it raises is swallowed so
            // it cannot change the result.
            try
            {
                if (GravaLog)
                {
                    string sLog = _request.GetLog();
                    string sArqLog = (System.Web.HttpContext.Current.Server.MapPath(null) + "\\App_Data\\logConsumoAPI.txt").Replace("/", @"\").Replace(@"\\", @"\");
                    new Peldedex.ClassesApoio.Erro(sLog.Replace(Environment.NewLine, "<br>"), "Editar Medidas", true);
                }
            }
            catch
            { }
            // Json.NET returns null for a "null" reply body, so a fresh object takes its place.
            if (retorno == null)
                retorno = new ListaDocumentoVendasConfig();

            retorno.SetNullables();

            return retorno;
        }
    }

    [Serializable]
    public class ListaDocumentoVendasConfig : DataStruct
    {
        public ListaDocumentoVendasConfig() 
        {
            
        }

        public string Erro { get; set; }

        public string userHash { get; set; }

        public SearchInfo Search { get; set; }

        public List<DetalheVenda> Documentos { get; set; }

        public override void SetNullables()
        {
            base.SetNullables();
            // Search and Documentos are both created when missing, but only Search is normalized;
            // the documents in the list are left as they are.
            if (Search == null) Search = new SearchInfo();
            if (Documentos == null) Documentos = new List<DetalheVenda>();
            Search.SetNullables();
        }
        
        [Serializable]
        public class SearchInfo : DataStruct
        {
            public SearchInfo()
            {
                
            }

            public int Filial { get; set; }
            public string TipoDocumento { get; set; }

            public string TipoConsulta { get; set; }

            public void SetTipoDocumento(TpDocumento tipo)
            {
                // None clears the filter to an empty string; any other member is sent by name, so
                // Pedidos becomes "Pedidos".
                if (tipo == TpDocumento.None)
                {
                    TipoDocumento = string.Empty;
                }
                else
                    TipoDocumento = tipo.ToString();
            }

            public string Situacao { get; set; }
            public enum TpSituacao
            {
                EmAberto = 0,
                Todos = 1,
                Excluidos = 2
            }
            public int MaxResult { get; set; }
            public string Keyword { get; set; }
            public string Filtro { get; set; }
            public string NrDocumento { get; set; }
            public DateTime? DataInicio { get; set; }
            public DateTime? DataFim { get; set; }

            public string EndpointDetalheChapa { get; set; }

            public enum TpDocumento
            {
                None = 0,
                Pedidos = 1,
                Orcamentos = 2,
                OrcamentosAberto = 3,
                OrcamentosEncerrados = 4,
                RevisoesPreteridas = 5,
                PedidoChapas = 6,
                OrcamentoChapas = 7,
                PedidosReposicao = 8,
                OrcamentosAprovados = 9,
                OrcamentosNaoAprovados = 10,
                VendaDireta = 11,
                PreVenda = 12
            }
        }
    
    }

    [Serializable]
    public class DetalheVenda : DataStruct
    {
        public DetalheVenda()
        { 
        
        }

        public int Codigo { get; set; }
        public bool Checked { get; set; }
        public string NroDocumento { get; set; }
        public int Tipo { get; set; }
        public string xTipo { get; set; }
        public string NroRevisao { get; set; }
        public DateTime DataCriacao { get; set; }
        public DateTime DataUltAlteracao { get; set; }
        public DateTime DataPrevEntrega { get; set; }
        public int Filial { get; set; }
        public string Sigla { get; set; }
        public string ClienteNome { get; set; }
        public string ObraNome { get; set; }
        public string ColaboradorNome { get; set; }
        public string VendedorNome { get; set; }
        public string Fantasia { get; set; }
        public decimal ValorTotalDocumento { get; set; }
        public decimal ValorTotalItens { get; set; }
        public decimal ValorDesconto { get; set; }
        public decimal PercDesconto { get; set; }
        public decimal ValorOutros { get; set; }
        public decimal ValorFrete { get; set; }
        public int CodStatusExecServicos { get; set; }
        public string txtStatusExecServicos { get; set; }
        public int CodStatusDocumento { get; set; }
        public int CodStatusAtualizado { get; set; }
        public string txtStatusPagto { get; set; }
        public bool Excluido
        {
            get 
            {
                // A document counts as deleted only when its status code is exactly 2.
                return this.CodStatusDocumento == 2;
            }
        }
        public string MotivoExclusao { get; set; }
        public string NroNotaFiscal { get; set; }
        public string txtReferencia { get; set; }
        public string CanalMarketing { get; set; }
        public int IsEditMode { get; set; }
        public int vdaLiberada { get; set; }
    }
}
