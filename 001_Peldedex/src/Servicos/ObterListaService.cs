/*
 * Client for the ObterLista endpoint, which returns code-and-description lists such as payment
 * plans, products or branches. ListaConfig serves as both request and response: it carries the
 * requested TpLista values and search text out, and comes back holding Dados and any Erro.
 * ConsumirServico always replaces Config with what the server returned, and ConsumirServicos does
 * so when exactly one config comes back, so later calls send that state. SetNullables guarantees
 * that Tipo has at least one entry, which the Tipo[0] lookups depend on.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Peldedex.ClassesApoio;

namespace Peldedex.Servicos
{
    public class ObterListaService : Servico
    {
        /// <summary>
        /// Starts with a normalized config that requests the single list type given.
        /// </summary>
        public ObterListaService(ListaConfig.TpLista tipo, string userHash)
        {
            this.UserHash = Fn.SetTexto(userHash);
            this.Config = new ListaConfig();
            this.Config.SetNullables();
            this.Config.SetTipo(tipo);
        }

        /// <summary>
        /// Uses the caller's config object; SetNullables makes sure Tipo has at least a None entry.
        /// </summary>
        public ObterListaService(ListaConfig config, string userHash)
        {
            this.UserHash = Fn.SetTexto(userHash);
            this.Config = config;
            this.Config.SetNullables();
        }



        public ListaConfig Config { get; private set; }
        public string UserHash { get; set; }


        /// <summary>
        /// Base URL with the user hash as the query string, for example
        /// &lt;base&gt;/API/ObterLista?userHash=abc; ConsumirServico appends &amp;tipo= to it.
        /// </summary>
        public override string ToString()
        {
            return Fn.Servidor.AppServer + "/API/" + this.ServiceName + "?userHash=" + this.UserHash;
        }

        public override string ServiceName
        {
            get
            {
                return "ObterLista";
            }
        }


        /// <summary>
        /// Requests the first type in Config.Tipo, which is None when no type was set.
        /// </summary>
        public ListaConfig ConsumirServico()
        {
            this.Config.SetNullables();
            return ConsumirServico(this.Config.Tipo[0]);
        }

        /// <summary>
        /// Requests several list types in one POST of the whole config and expects a JSON array
        /// back. On an empty response, the server error and its details are stored in Config, which
        /// is then returned alone. A parse error returns one new config holding the message. When
        /// exactly one config results, it becomes Config.
        /// </summary>
        public List<ListaConfig> ConsumirServicos(List<ListaConfig.TpLista> tipos)
        {
            List<ListaConfig> config = new List<ListaConfig>();
            this.Config.Tipo = tipos;

            ServerRequest server = new ServerRequest(this.ToString());
            server.Encode = Encoding.UTF8;
            server.Config.ContentType = "application/json";
            server.Config.Method = "POST";
            server.Config.Proxy = null;

            string jretorno = server.GetJsonResponse(this.Config);

            if (jretorno.Length == 0)
            {
                this.Config.Erro = server.Erro;
                if (!string.IsNullOrEmpty(server.DetalhesErro))
                    this.Config.Erro += "<br>" + server.DetalhesErro.Replace("'", "\"").Replace(Environment.NewLine, "<br>");

                config.Add(this.Config);
            }
            else
            {
                try
                {
                    config = Newtonsoft.Json.JsonConvert.DeserializeObject<List<ListaConfig>>(jretorno);
                }
                catch (Exception e)
                {
                    config.Add(new ListaConfig());
                    config[0].Erro = "Erro ao Deserializar Objeto [ListaConfig]: " + e.Message;
                }

                if (config == null)
                    config = new List<ListaConfig>();
            }

            if (config.Count == 1)
                this.Config = config[0];

            return config;
        }

        public ListaConfig ConsumirServico(ListaConfig.TpLista tipo)
        {
            ListaConfig config = new ListaConfig();
            // The type travels as its integer value: ListaUFs, the sixteenth member, becomes
            // &tipo=15.
            string url = this.ToString() + "&tipo=" + ((int)tipo).ToString();

            ServerRequest server = new ServerRequest(url);
            server.Encode = Encoding.UTF8;

            var jretorno = string.Empty;

            // These three search types POST the whole current config, Search included; every other
            // type is a plain GET.
            if (tipo == ListaConfig.TpLista.LocalizaClientes || tipo == ListaConfig.TpLista.LocalizaColaborador || tipo == ListaConfig.TpLista.ListaProdutosPorTipo)
            {
                server.Config.ContentType = "application/json";
                server.Config.Method = "POST";
                server.Config.Proxy = null;

                jretorno = server.GetJsonResponse(this.Config);
            }
            else
                jretorno = server.GetResponse();

            if (jretorno.Length == 0)
            {
                config.Erro = server.Erro;
                if (!string.IsNullOrEmpty(server.DetalhesErro))
                    config.Erro += "<br>" + server.DetalhesErro.Replace("'", "\"").Replace(Environment.NewLine, "<br>");
            }
            else
            {
                try
                {
                    // Only the first element of the returned array is used. An empty or null array
                    // throws here and is reported as a deserialization error.
                    List<ListaConfig> newobj = Newtonsoft.Json.JsonConvert.DeserializeObject<List<ListaConfig>>(jretorno);
                    config = newobj[0];
                }
                catch (Exception e)
                {
                    config = new ListaConfig();
                    config.Erro = "Erro ao Deserializar Objeto [ListaConfig]: " + e.Message;
                }
            }

            if (config == null)
                config = new ListaConfig();

            config.SetNullables();

            // When the response does not say which list it holds, the requested types are kept.
            if (config.Tipo[0] == ListaConfig.TpLista.None)
                config.Tipo = this.Config.Tipo;

            // Later calls send this returned config, not the one held before.
            this.Config = config;
            return this.Config;
        }

        [Serializable]
        public class ListaConfig : DataStruct
        {
            public enum TpLista
            {
                None,
                PlanosPagamento,
                ProdutosPedra,
                ProdutoRevenda,
                ProdutoAlmoxarifado,
                ProdutoProducao,
                ProdutoServico,
                ProdutoBeneficiamento,
                TabelaPrecos,
                ListaVendedores,
                ListaMarketing,
                PrazoEntrega,
                PrazoEntregaDias,
                ValidadeProposta,
                ListaFiliais,
                ListaUFs,
                LocalizaClientes,
                LocalizaColaborador,
                ListaProdutosPorTipo,
                ListaVencimentoTeste,
                StatusOrdensServicoProducaoInterna,
                ListaFuncionarios
            }

            public ListaConfig()
                : base()
            {

            }


            /// <summary>
            /// Replaces the type list with just this one type; SetTipo does the same.
            /// </summary>
            public void SetTipoLista(ListaConfig.TpLista tipo)
            {
                this.Tipo = new List<ListaConfig.TpLista>();
                this.Tipo.Add(tipo);
            }

            public string Erro { get; set; }
            public string Search { get; set; }
            public List<ListaConfig.TpLista> Tipo { get; set; }
            public List<DetalheData> Dados { get; set; }


            /// <summary>
            /// Returns the stored item with the given code after normalizing it, or a blank new
            /// item when there is none. The result is never null.
            /// </summary>
            public DetalheData GetData(int codigo)
            {
                if (this.Dados == null)
                    this.Dados = new List<DetalheData>();

                DetalheData d = new DetalheData();
                d.SetNullables();

                if (this.Dados.Count == 0)
                    return d;

                int index = this.Dados.FindIndex(c => c.Codigo.Equals(codigo));
                if (index == -1)
                    return d;

                d = this.Dados[index];
                d.SetNullables();

                return d;
            }

            /// <summary>
            /// Ensures Dados exists and Tipo holds at least one entry, None by default, so Tipo[0]
            /// can always be read.
            /// </summary>
            public override void SetNullables()
            {
                base.SetNullables();

                if (this.Dados == null)
                    this.Dados = new List<ObterListaService.DetalheData>();

                if (this.Tipo == null)
                    this.Tipo = new List<TpLista>();

                if (this.Tipo.Count == 0)
                    this.Tipo.Add(TpLista.None);
            }

            public void SetTipo(ListaConfig.TpLista tipo)
            {
                this.Tipo = new List<ListaConfig.TpLista>();
                this.Tipo.Add(tipo);
            }
        }

        [Serializable]
        public class DetalheData : DataStruct
        {
            public int Codigo { get; set; }
            public string Descricao { get; set; }

            /// <summary>
            /// Code 0 shows only the description; otherwise the result looks like "7 - Granito".
            /// </summary>
            public override string ToString()
            {
                if (this.Codigo == 0)
                    return Fn.SetTexto(this.Descricao);

                return this.Codigo.ToString() + " - " + Fn.SetTexto(this.Descricao);
            }
        }

    }
}
