/*
 * Carries a request for the GetDanfeNFe endpoint. It reuses the fields of
 * ObterXmlNFe.GetXMLNFeConfig and reports its own TipoServico. The outer class owns one config,
 * swaps it through SetConfig and builds the URL from the application server address.
 */
using System;
using Peldedex.ClassesApoio;
using Peldedex.Business.NFe;


namespace Peldedex.Servicos
{
    public class ObterDanfeNFe : Servico
    {
        [Serializable]
        public class GetDanfeNFeConfig : ObterXmlNFe.GetXMLNFeConfig
        {
            /// <summary>
            /// Starts with no document selected: Codigo is 0, Chave, XML and the path are empty,
            /// and IsDistribuicao is off.
            /// </summary>
            public GetDanfeNFeConfig()
            {
                Codigo = 0;
                Chave = string.Empty;
                this.Erro = string.Empty;
                this.XML = string.Empty;
                this.Arquivo = string.Empty;
                this.IsDistribuicao = false;
            }

            public override NFeServiceConfig.TpServico TipoServico
            {
                get { return TpServico.ObterDanfeNFe; }
            }
        }

        private GetDanfeNFeConfig cfg = null;

        public ObterDanfeNFe(UserDefinition user)
        {
            cfg = new GetDanfeNFeConfig();
            cfg.userHash = user.ID;
        }

        public ObterDanfeNFe(GetDanfeNFeConfig config)
        {  cfg = config; }

        public GetDanfeNFeConfig Config
        {
            get { return cfg; }
        }

        /// <summary>
        /// Keeps the current userHash when the incoming config has none; a null config is ignored.
        /// </summary>
        public void SetConfig(GetDanfeNFeConfig config)
        {
            if (config == null) return;
            if (cfg == null) cfg = config;
            if (string.IsNullOrEmpty(config.userHash)) config.userHash = Fn.SetTexto(cfg.userHash);
            cfg = config;
        }

        public override string ToString()
        {
            return Peldedex.ClassesApoio.Fn.Servidor.AppServer + "/API/" + ServiceName;
        }

        /// <summary>
        /// This name differs from the class name, so the URL ends in /API/GetDanfeNFe.
        /// </summary>
        public override string ServiceName
        {
            get { return "GetDanfeNFe"; }
        }


    }
}
