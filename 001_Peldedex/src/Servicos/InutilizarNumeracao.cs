/*
 * Holds and validates a number-range voiding request and reads the fiscal reply that comes back
 * for it. The service is built from the user, whose ID becomes the userHash in its address.
 * SetConfig swaps in a request filled elsewhere, and LoadFromJson fills one from JSON.
 * ProcessaRetornoSefaz scans the reply text for the distribution XML and copies its protocol,
 * reason and date into the request.
 */
using System;
using System.IO;
using System.Xml;
using Newtonsoft.Json;
using Peldedex.ClassesApoio;

namespace Peldedex.Servicos
{
    /// <summary>
    /// Envia ao servidor uma inutilização de numeração já homologada pela SEFAZ, com o XML de
    /// distribuição (procInutNFe), para que ele a registre.
    /// </summary>
    public class InutilizarNumeracao : Servico
    {
        private NFeInutilizarConfig cfg = null;

        public InutilizarNumeracao(UserDefinition user)
        {
            cfg = new NFeInutilizarConfig();
            cfg.userHash = user.ID;
        }

        public NFeInutilizarConfig Config
        {
            get { return cfg; }
        }

        public void SetConfig(NFeInutilizarConfig config)
        {
            if (config == null) return;
            if (cfg == null) cfg = config;
            // A config arriving without a userHash takes the current one, so swapping configs
            // keeps the same user in the address.
            if (string.IsNullOrEmpty(config.userHash)) config.userHash = Fn.SetTexto(cfg.userHash);
            cfg = config;
        }

        public override string ToString()
        {
            // Gives AppServer + "/API/InutilizarNumeracao?userHash=" + the hash, bypassing the
            // base Url and CriaParametros.
            return Fn.Servidor.AppServer + "/API/" + ServiceName + "?userHash=" + Config.userHash;
        }

        public override string ServiceName
        {
            get { return "InutilizarNumeracao"; }
        }

        [Serializable]
        public class NFeInutilizarConfig : NFeServiceConfig
        {
            /// <summary>
            /// The numbers stay 0, so Valida rejects a new request until NroInicial is filled in.
            /// </summary>
            public NFeInutilizarConfig()
            {
                Modelo = "55";
                Ano = DateTime.Now.Year;
                Serie = 1;
                Motivo = string.Empty;
                NrProtocolo = string.Empty;
                Data = DateTime.Now;
            }

            public override TpServico TipoServico { get { return NFeServiceConfig.TpServico.Inutilizacao; } }

            public string Modelo { get; set; }
            /// <summary>
            /// Valida rejects values below 2000. AnoRed takes Ano % 100 zero-padded, so a year
            /// ending in 07 gives "07".
            /// </summary>
            public int Ano { get; set; }
            /// <summary>Ano com dois dígitos, como vai no pedido à SEFAZ.</summary>
            public string AnoRed { get { return (Ano % 100).ToString("00"); } }
            public int Serie { get; set; }
            public int NroInicial { get; set; }
            public int NroFinal { get; set; }
            public string Motivo { get; set; }
            public string NrProtocolo { get; set; }
            public DateTime Data { get; set; }
            public TpAcao Acao { get; set; }

            public enum TpAcao
            {
                ArmazenarXMLeGerarNFs
            }

            /// <summary>Devolve o erro do pedido, ou vazio quando ele pode ser enviado.</summary>
            public string Valida()
            {
                // Checks run in order and only the first failure is returned, so a request with
                // NroInicial 0 and a short Motivo reports just the number.
                if (Fn.SetTexto(Modelo).Length == 0) return "Necessário Informar o Modelo do Documento!";
                if (Ano < 2000) return "Necessário Informar o Ano!";
                if (NroInicial <= 0) return "Necessário Informar o Número Inicial!";
                // Equal numbers are accepted, which voids a single number such as 10 to 10.
                if (NroFinal < NroInicial) return "O Número Final deve ser maior ou igual ao Número Inicial!";
                if (Fn.SetTexto(Motivo).Length < 15) return "A justificativa deve ter no minimo 15 caracteres.";
                return string.Empty;
            }

            /// <summary>
            /// Empty text still runs SetNullables on this instance before returning false. An
            /// unparsable text only sets Erro. Only a successful parse reaches SetData.
            /// </summary>
            public override bool LoadFromJson(string json)
            {
                json = Fn.SetTexto(json);
                if (json.Length == 0)
                {
                    Erro = "Não Foi Possível Carregar os dados JSON!";
                    SetNullables();
                    return false;
                }
                NFeInutilizarConfig tmp;
                try
                {
                    tmp = JsonConvert.DeserializeObject<NFeInutilizarConfig>(json);
                }
                catch (Exception ex)
                {
                    Erro = ex.Message;
                    return false;
                }
                tmp.SetNullables();
                SetData(tmp);
                return true;
            }

            /// <summary>
            /// Lê o retorno de NfeInutilizacao: dos arquivos que ele cita, o XML de distribuição
            /// (procInutNFe) dá o protocolo, o motivo e a data e vai em XML/Arquivo.
            /// </summary>
            public void ProcessaRetornoSefaz(string sResponse)
            {
                XML = string.Empty;
                Arquivo = string.Empty;
                Erro = string.Empty;
                // Until a distribution file is found, the raw reply is kept as the reason.
                xJust = sResponse;
                // Each line is read as "label: path". The text after the first ": " is trimmed,
                // which also drops the '\r' left by splitting on '\n', so "Arquivo: ret.xml\r"
                // yields "ret.xml".
                foreach (string linha in Fn.SetTexto(sResponse).Split('\n'))
                {
                    int pos = linha.IndexOf(": ");
                    string arq = pos < 0 ? string.Empty : linha.Substring(pos + 2).Trim();
                    // Lines with no separator, or naming a file that does not exist or fails to
                    // load, are skipped.
                    if (arq.Length == 0 || !File.Exists(arq)) continue;
                    var doc = new XmlDocument();
                    try { doc.Load(arq); } catch (Exception) { continue; }
                    // Only a procInutNFe root is used. The loop does not stop there, so when
                    // several such files are listed, the last one wins.
                    if (doc.DocumentElement.LocalName != "procInutNFe") continue;
                    var infInut = doc.GetElementsByTagName("infInut");
                    NrProtocolo = Fn.LerNodeInfoProt(infInut, "nProt");
                    xJust = Fn.LerNodeInfoProt(infInut, "xMotivo");
                    string dh = Fn.LerNodeInfoProt(infInut, "dhRecbto");
                    if (dh.Length > 0) Data = Fn.ConvertStringToDate(dh);
                    XML = doc.OuterXml;
                    Arquivo = arq;
                }
                // An empty XML after the loop means no distribution file was found, and Erro then
                // carries the whole reply.
                if (XML.Length == 0)
                    Erro = "Não Foi Possível Obter o Arquivo de Distribuição da Inutilização: " + Fn.VbCrLf + "Dados: " + sResponse;
            }
        }
    }
}
