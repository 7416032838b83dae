/*
 * Describes a query to the ListaTransmissaoDFe endpoint and the rows it returns.
 * ListaTransmissaoDFeConfig carries the filters (Modelo, Situacao, a date range and NSU) and the
 * Dados list of DFeData rows. LoadFromJson refills it from the server's JSON. The outer class owns
 * one config, swaps it through SetConfig and builds the endpoint URL.
 */
using System;
using System.Collections.Generic;
using Peldedex.ClassesApoio;
using Peldedex.Business.NFe;

namespace Peldedex.Servicos
{
    public class ListaTransmissaoDFe : Servico
    {
        [Serializable]
        public class ListaTransmissaoDFeConfig : NFeServiceConfig
        {
            /// <summary>
            /// Defaults the range to the current month up to today, with both ends passed through
            /// Fn.AbsoluteStart. If today is the 15th, DataInicio is the 1st of the same month and
            /// year. Dados stays null until SetNullables runs.
            /// </summary>
            public ListaTransmissaoDFeConfig()
            {
                DataFim = Fn.AbsoluteStart(DateTime.Now);
                DataInicio = Fn.AbsoluteStart(new DateTime(DataFim.Year, DataFim.Month, 1));                
                this.Erro = string.Empty;
                this.XML = string.Empty;
                this.Arquivo = string.Empty;
            }

            /// <summary>
            /// Parses a JSON copy of the config and passes it to SetData. Empty text sets Erro and
            /// returns false, and a parse exception stores its message and returns false. On
            /// success Dados is non-null before SetData, so the rows can be iterated without a null
            /// check.
            /// </summary>
            public override bool LoadFromJson(string json)
            {
                json = Fn.SetTexto(json);
                ListaTransmissaoDFeConfig cfg = new ListaTransmissaoDFeConfig();
                if (json.Length == 0)
                {
                    this.Erro = "Não Foi Possível Carregar os dados JSON!";
                    SetNullables();
                    return false;
                }

                try
                {
                    cfg = Newtonsoft.Json.JsonConvert.DeserializeObject<ListaTransmissaoDFeConfig>(json);
                }
                catch (Exception ex)
                {
                    this.Erro = ex.Message;
                    return false;
                }

                cfg.SetNullables();
                if (cfg.Dados == null) cfg.Dados = new List<DFeData>();

                SetData(cfg);
                return true;
            }

            public override NFeServiceConfig.TpServico TipoServico
            {
                get { return TpServico.ListaTransmissaoDFe; }
            }

            public int Modelo { get; set; }
            public int Situacao { get; set; }
            public DateTime DataInicio { get; set; }
            public DateTime DataFim { get; set; }
            public List<DFeData> Dados { get; set; }
            public string NSU { get; set; }

            /// <summary>
            /// Adds to the base defaults so that Dados is non-null after this call; an existing
            /// list is kept as is.
            /// </summary>
            public override void SetNullables()
            {
                base.SetNullables();
                if (Dados == null)
                    Dados = new List<DFeData>();
            }

        }


        /// <summary>
        /// One row of the returned list. cSitConf holds a DFe.statusOperacao value, while cSitNFe
        /// is a plain integer status paired with the text in xSit.
        /// </summary>
        [Serializable]
        public class DFeData : DataStruct
        {
            public DFeData() { }
            public bool Checked { get; set; }
            public int Cod { get; set; }
            public DateTime DtEm { get; set; }
            public int Emp { get; set; }
            public string NSU { get; set; }
            public string chNFE { get; set; }
            public string xNome { get; set; }
            public string UF { get; set; }
            public string Nro { get; set; }
            public string Ser { get; set; }
            public decimal vNF { get; set; }
            public string xSit { get; set; }
            public int cSitNFe { get; set; }
            public string xJust { get; set; }
            public string NrProt { get; set; }
            public DFe.statusOperacao cSitConf { get; set; }
            public string Cor { get; set; }
            public string Erro { get; set; }
        }

        /// <summary>
        /// The single config this service works with, returned as the same instance by Config.
        /// </summary>
        private ListaTransmissaoDFeConfig cfg = null;

        public ListaTransmissaoDFe(UserDefinition user)
        {
            cfg = new ListaTransmissaoDFeConfig();
            cfg.userHash = user.ID;
        }

        public ListaTransmissaoDFeConfig Config
        {
            get { return cfg; }
        }

        /// <summary>
        /// Replaces the config and keeps the current userHash when the incoming one has none. If
        /// the current hash is H and the new config's is empty, the new one gets H. Null is
        /// ignored, and with no current config the incoming hash stays as it was.
        /// </summary>
        public void SetConfig(ListaTransmissaoDFeConfig config)
        {
            if (config == null) return;
            if (cfg == null) cfg = config;
            if (string.IsNullOrEmpty(config.userHash)) config.userHash = Fn.SetTexto(cfg.userHash);
            cfg = config;
        }

        /// <summary>
        /// Application server address followed by /API/ and ServiceName, here
        /// /API/ListaTransmissaoDFe.
        /// </summary>
        public override string ToString()
        {
            return Peldedex.ClassesApoio.Fn.Servidor.AppServer + "/API/" + ServiceName;
        }

        public override string ServiceName
        {
            get { return "ListaTransmissaoDFe"; }
        }

       
    }
}
