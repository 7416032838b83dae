/*
 * Describes a query to the ListaTransmissaoMDFe endpoint and the MDFe rows it returns.
 * ListaTransmissaoMDFeConfig carries Modelo, Situacao and a date range as filters, plus the Dados
 * list of MDFeData rows, and LoadFromJson refills it from the server's JSON. AcoesMDFeConfig
 * builds and updates these same rows. The outer class owns one config, swaps it through SetConfig
 * and builds the endpoint URL.
 */
using System;
using System.Collections.Generic;
using Peldedex.ClassesApoio;
using Peldedex.Business.NFe;

namespace Peldedex.Servicos
{
    public class ListaTransmissaoMDFe : Servico
    {
        [Serializable]
        public class ListaTransmissaoMDFeConfig : NFeServiceConfig
        {
            /// <summary>
            /// Defaults the range to the current month up to today, with both ends passed through
            /// Fn.AbsoluteStart. If today is the 15th, DataInicio is the 1st of that month. Dados
            /// stays null until SetNullables runs.
            /// </summary>
            public ListaTransmissaoMDFeConfig()
            {
                DataFim = Fn.AbsoluteStart(DateTime.Now);
                DataInicio = Fn.AbsoluteStart(new DateTime(DataFim.Year, DataFim.Month, 1));
                this.Erro = string.Empty;
                this.XML = string.Empty;
                this.Arquivo = string.Empty;
            }

            /// <summary>
            /// Parses a JSON copy of the config and passes it to SetData. Empty text sets Erro and
            /// returns false, as does a parse exception, which stores its message. On success Dados
            /// is guaranteed non-null first.
            /// </summary>
            public override bool LoadFromJson(string json)
            {
                json = Fn.SetTexto(json);
                ListaTransmissaoMDFeConfig cfg = new ListaTransmissaoMDFeConfig();
                if (json.Length == 0)
                {
                    this.Erro = "Não Foi Possível Carregar os dados JSON!";
                    SetNullables();
                    return false;
                }

                try
                {
                    cfg = Newtonsoft.Json.JsonConvert.DeserializeObject<ListaTransmissaoMDFeConfig>(json);
                }
                catch (Exception ex)
                {
                    this.Erro = ex.Message;
                    return false;
                }

                cfg.SetNullables();
                if (cfg.Dados == null) cfg.Dados = new List<MDFeData>();

                SetData(cfg);
                return true;
            }

            public override NFeServiceConfig.TpServico TipoServico
            {
                get { return TpServico.ListaTransmissaoMDFe; }
            }

            public int Modelo { get; set; }
            public int Situacao { get; set; }
            public DateTime DataInicio { get; set; }
            public DateTime DataFim { get; set; }
            public List<MDFeData> Dados { get; set; }

            /// <summary>
            /// Adds to the base defaults so that Dados is non-null after this call, keeping any
            /// existing list.
            /// </summary>
            public override void SetNullables()
            {
                base.SetNullables();
                if (Dados == null)
                    Dados = new List<MDFeData>();
            }

        }

        /// <summary>
        /// One MDFe row. cSit holds the numeric StatusMDFe value that AcoesMDFeConfig casts to and
        /// from, and xSit holds its name.
        /// </summary>
        [Serializable]
        public class MDFeData : DataStruct
        {
            public MDFeData() { }

            public bool Checked { get; set; }

            public int Cod { get; set; }
            public DateTime DtEm { get; set; }
            public int Emit { get; set; }
            public string xNome { get; set; }
            /// <summary>
            /// Computed from Emit and xNome, so Emit 12 with xNome "ABC" gives "12 - ABC". With no
            /// setter, Newtonsoft.Json writes it out but skips it when reading.
            /// </summary>
            public string xEmit { get {  return Emit.ToString() + " - " + xNome; } }
            public string Nro { get; set; }
            public string Ser { get; set; }
            

            public int cMod { get; set; }
            public string xMod { get; set; }
            public string UFIni { get; set; }
            public string UFFim { get; set; }
            public string UFPerc { get; set; }

            public string chNFE { get; set; }
            public string xSit { get; set; }
            public int cSit { get; set; }
            public string Cor { get; set; }
            public string Erro { get; set; }
        }

        /// <summary>
        /// The single config this service works with, returned as the same instance by Config.
        /// </summary>
        private ListaTransmissaoMDFeConfig cfg = null;

        public ListaTransmissaoMDFe(UserDefinition user)
        {
            cfg = new ListaTransmissaoMDFeConfig();
            cfg.userHash = user.ID;
        }

        public ListaTransmissaoMDFeConfig Config
        {
            get { return cfg; }
        }

        /// <summary>
        /// Replaces the config and keeps the current userHash when the incoming one has none. If
        /// the current hash is H and the new config's is empty, the new one gets H. Null is
        /// ignored.
        /// </summary>
        public void SetConfig(ListaTransmissaoMDFeConfig config)
        {
            if (config == null) return;
            if (cfg == null) cfg = config;
            if (string.IsNullOrEmpty(config.userHash)) config.userHash = Fn.SetTexto(cfg.userHash);
            cfg = config;
        }

        /// <summary>
        /// Application server address followed by /API/ and ServiceName, here
        /// /API/ListaTransmissaoMDFe.
        /// </summary>
        public override string ToString()
        {
            return Peldedex.ClassesApoio.Fn.Servidor.AppServer + "/API/" + ServiceName;
        }

        public override string ServiceName
        {
            get { return "ListaTransmissaoMDFe"; }
        }


    }
}
