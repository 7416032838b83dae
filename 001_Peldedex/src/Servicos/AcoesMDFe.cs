/*
 * Carries the data for one action on an MDFe document between the client and the AcoesMDFe
 * endpoint. AcoesMDFeConfig holds the document's code, key, number, status, the chosen TpAcao and
 * its file paths. It converts to and from the MDFeData rows of ListaTransmissaoMDFe. LerXML and
 * CriaXmlFile move its XML text between disk and the XML property, and IsAssinada checks that text
 * for a signature. The outer class owns one config instance, exposes it, swaps it through
 * SetConfig and builds the endpoint URL in ToString.
 */
using System;
using Peldedex.ClassesApoio;
using Peldedex.Business.NFe;
using System.Xml;
using System.IO;

namespace Peldedex.Servicos
{
    public class AcoesMDFe : Servico
    {
        [Serializable]
        public class AcoesMDFeConfig : NFeServiceConfig
        {
            public AcoesMDFeConfig()
            {
                SetNullables();
            }

            /// <summary>
            /// Builds a config from a list row: Cod, chNFE, DtEm and Emit copy across, cSit is cast
            /// to StatusMDFe and the text Nro goes through Fn.CInt. The action is set to None, the
            /// lot number to 0 and the text fields to empty, while dhRecbto, nSeqEvento and the
            /// descarga codes keep their type defaults.
            /// </summary>
            public AcoesMDFeConfig(ListaTransmissaoMDFe.MDFeData data)
            {
                SetNullables();
                this.Codigo = data.Cod;
                this.Acao = TpAcao.None;
                // cSit holds the numeric value of StatusMDFe and CriaMDFeData writes it back with
                // (int)Situacao, so a row and a config must share that numbering for the round
                // trip to keep the status.
                this.Situacao = (Peldedex.Business.NFe.MDFe.StatusMDFe)data.cSit;
                this.Chave = data.chNFE;
                this.NroMDFe = Fn.CInt(data.Nro);
                this.Emissao = data.DtEm;
                this.NroLote = 0;
                this.Empresa = data.Emit;
                this.NumeroProtocolo = string.Empty;
                this.NroProtocoloLote = string.Empty;
                this.Erro = string.Empty;
                this.XML = string.Empty;
                this.Arquivo = string.Empty;
                this.ArquivoAssinado = string.Empty;
                this.ArquivoLote = string.Empty;
                this.ArquivoRetorno = string.Empty;
                this.Arquivo = string.Empty;
                this.xJust = string.Empty;
            }

            /// <summary>
            /// Newtonsoft.Json writes enums as their numbers by default, so these explicit values
            /// are what appear in the JSON and renumbering them changes the payload.
            /// </summary>
            public enum TpAcao
            {
                None = 0,
                GerarXML = 1,
                ObterXMLAssinado = 2,
                ObterXMLDanfe = 3,
                GerarXMLCancelamento = 4,
                GerarXMLEncerramento = 5,
                DownloadDanfePDF = 6,
                ObterAutorizacao = 7,
                DownloadXML = 8,
                ArmazenarArquivoDistribuicao = 9,
                AlterarStatus = 10,
                ConsultarSituacaoSEFAZ = 11,
            }


            public override NFeServiceConfig.TpServico TipoServico
            {
                get { return TpServico.AcoesMDFe; }
            }

            public int Codigo { get; set; }
            public string Chave { get; set; }
            public int NroMDFe { get; set; }
            public DateTime? Emissao { get; set; }
            public DateTime? dhRecbto { get; set; }
            public MDFe.StatusMDFe Situacao { get; set; }
            public TpAcao Acao { get; set; }
            public int NroLote { get; set; }
            public int nSeqEvento { get; set; }
            public int tpEvento { get; set; }
            public int cUFDescarga { get; set; }
            public int cMunDescarga { get; set; }            
            public string NumeroProtocolo { get; set; }
            public string NroProtocoloLote { get; set; }
            public string ArquivoAssinado { get; set; }
            public string ArquivoLote { get; set; }
            public string ArquivoRetorno { get; set; }
            public string UrlConsulta { get; set; }

            /// <summary>
            /// Builds a new list row from this config. Emissao must have a value, because the cast
            /// to DateTime throws InvalidOperationException on null. xNome is the Nome of what
            /// Fn.GetUser().GetEmpresa returns for Emit, and xSit is the enum member's name, so
            /// StatusMDFe.Salvo gives "Salvo".
            /// </summary>
            public ListaTransmissaoMDFe.MDFeData CriaMDFeData()
            {
                ListaTransmissaoMDFe.MDFeData data = new ListaTransmissaoMDFe.MDFeData();
                data.chNFE = Chave;
                data.Cod = Codigo;
                data.cSit = (int)Situacao;
                data.DtEm = (DateTime)Emissao;
                data.Emit = this.Empresa;
                data.xNome = Fn.GetUser().GetEmpresa(data.Emit).Nome;
                data.Erro = Erro;
                data.Nro = NroMDFe.ToString();                
                data.xSit = Situacao.ToString();
                data.SetNullables();
                return data;
            }

            /// <summary>
            /// Updates an existing row in place and returns that same row. Unlike the other
            /// overload it leaves Emit, xNome and Nro as they were, and it has the same non-null
            /// requirement on Emissao.
            /// </summary>
            public ListaTransmissaoMDFe.MDFeData CriaMDFeData(ListaTransmissaoMDFe.MDFeData o)
            {
                o.chNFE = Chave;
                o.Cod = Codigo;
                o.cSit = (int)Situacao;
                o.DtEm = (DateTime)Emissao;
                o.Erro = Erro;
                o.xSit = Situacao.ToString();
                o.SetNullables();
                return o;
            }

            

            /// <summary>
            /// Returns an empty string when the config identifies a document, that is, Codigo is
            /// non-zero or Chave is non-empty. Codigo 0 with an empty Chave yields the message.
            /// Chave must not be null, since its Length is read.
            /// </summary>
            public string Valida()
            {
                if (Codigo == 0 && Chave.Length == 0) return "Necessário Informar o Código ou a Chave da NFe!";
                return string.Empty;
            }

            /// <summary>
            /// Parses a JSON copy of this config and passes it to SetData. If the text after
            /// Fn.SetTexto is empty, the method records an error, fills nullables on this instance
            /// and returns false. A deserialization exception stores its message in Erro and
            /// returns false without calling SetNullables.
            /// </summary>
            public override bool LoadFromJson(string json)
            {
                json = Fn.SetTexto(json);
                AcoesMDFeConfig cfg = new AcoesMDFeConfig();
                if (json.Length == 0)
                {
                    this.Erro = "Não Foi Possível Carregar os dados JSON!";
                    SetNullables();
                    return false;
                }

                try
                {
                    cfg = Newtonsoft.Json.JsonConvert.DeserializeObject<AcoesMDFeConfig>(json);
                }
                catch (Exception ex)
                {
                    this.Erro = ex.Message;
                    return false;
                }

                cfg.SetNullables();
                SetData(cfg);
                return true;
            }

            private void SetDefaults()
            {
                SetNullables();
                this.Codigo = 0;
                this.Acao = TpAcao.None;
                this.Situacao = MDFe.StatusMDFe.Salvo;
                this.Chave = string.Empty;
                this.NroMDFe = 0;
                this.Emissao = null;
                this.NroLote = 0;
                this.NumeroProtocolo = string.Empty;
                this.NroProtocoloLote = string.Empty;
                this.Chave = string.Empty;
                this.Erro = string.Empty;
                this.XML = string.Empty;
                this.Arquivo = string.Empty;
                this.ArquivoAssinado = string.Empty;
                this.ArquivoLote = string.Empty;
                this.ArquivoRetorno = string.Empty;
                this.Arquivo = string.Empty;
                this.nSeqEvento = 0;
                this.cUFDescarga = 0;
                this.cMunDescarga = 0;
            }

            public bool LerXML() { return LerXML(Arquivo); }

            /// <summary>
            /// Stores the path first, so Arquivo changes even when reading fails. When the file
            /// parses as XML, the XML property holds the document's OuterXml. A file that fails to
            /// parse is read again as plain text, so XML may hold text that is not well-formed.
            /// Only an empty path, a missing file or a failing text read return false.
            /// </summary>
            public bool LerXML(string arquivo)
            {
                this.Arquivo = arquivo;
                if (string.IsNullOrEmpty(Arquivo))
                {
                    this.Erro = "Arquivo Não Especificado!";                    
                    return false;
                }

                if (!System.IO.File.Exists(Arquivo))
                {
                    this.Erro = "Arquivo Não Localizado na pasta: " + Arquivo;                    
                    return false;
                }

                XmlDocument xml = new XmlDocument();
                try
                {
                    xml.Load(this.Arquivo);
                    XML = xml.OuterXml;
                    return true;
                }
                catch (Exception ex)
                {
                    Erro = "Falha ao Gerar o XML: " + ex.Message;
                }

                // This point is reached only from the catch above, which has just set Erro. The
                // plain-text fallback therefore always runs here, and on success Erro is cleared.
                if (this.Erro.Length > 0)
                {
                    try
                    {
                        using (StreamReader reader = File.OpenText(Arquivo))
                        {
                            XML = reader.ReadToEnd();
                            reader.Close();
                        }
                        this.Erro = string.Empty;
                    }
                    catch (Exception ex)
                    {
                        Erro = ex.Message;
                        return false;
                    }

                }

                if (this.Erro.Length > 0)
                    return false;

                return true;
            }

            public bool GerarXML() { return CriaXmlFile(); }

            /// <summary>
            /// Writes the XML property to the file at Arquivo, and both must be non-empty. The text
            /// is saved through XmlDocument, so the file holds the document as XmlDocument
            /// serializes it rather than the exact original string.
            /// </summary>
            public bool CriaXmlFile()
            {
                if (string.IsNullOrEmpty(XML))
                {
                    Erro = "Não Foi possível Obter o XML";
                    return false;
                }

                if (string.IsNullOrEmpty(Arquivo))
                {
                    this.Erro = "Arquivo Não Especificado!";
                    return false;
                }

                // The old file is removed only once the XML has parsed, so a malformed XML keeps
                // the previous file.
                XmlDocument xml = new XmlDocument();
                try
                {
                    xml.LoadXml(XML);
                    Fn.ExcluiArquivo(Arquivo);
                    xml.Save(Arquivo);
                    return true;
                }
                catch (Exception ex)
                {
                    Erro = "Falha ao Gerar o XML: " + ex.Message;
                    return false;
                }
            }

            /// <summary>
            /// True only when the first Signature element in document order has non-empty inner
            /// XML. With no such element the node list's indexer returns null and the result is
            /// false. Empty or unparseable XML also yields false, through the catch.
            /// </summary>
            public bool IsAssinada()
            {
                try
                {
                    XmlDocument xml = new XmlDocument();
                    xml.LoadXml(XML);
                    System.Xml.XmlNodeList signature = xml.GetElementsByTagName("Signature");
                    if (signature != null)
                    {
                        System.Xml.XmlElement element = (System.Xml.XmlElement)signature[0];
                        if (element != null)
                        {
                            if (element.InnerXml.Length > 0)
                                return true;
                        }
                    }

                }
                catch (Exception) { return false; }

                return false;
            }
        }

        /// <summary>
        /// The single config this service works with. Config returns this same instance, so callers
        /// edit it directly.
        /// </summary>
        private AcoesMDFeConfig cfg = null;

        public AcoesMDFe(UserDefinition user)
        {
            cfg = new AcoesMDFeConfig();
            cfg.userHash = user.ID;
        }

        public AcoesMDFe(AcoesMDFeConfig config)
        {  cfg = config; }

        public AcoesMDFeConfig Config
        {
            get { return cfg; }
        }

        /// <summary>
        /// Replaces the config and keeps the current userHash when the incoming config has none. If
        /// the current config has hash H and the new one has an empty hash, the new one receives H
        /// before it takes over. With no current config, cfg first points at the incoming object,
        /// so its own empty hash is copied onto itself. Null is ignored.
        /// </summary>
        public void SetConfig(AcoesMDFeConfig config)
        {
            if (config == null) return;
            if (cfg == null) cfg = config;
            if (string.IsNullOrEmpty(config.userHash)) config.userHash = Fn.SetTexto(cfg.userHash);
            cfg = config;
        }

        /// <summary>
        /// The endpoint is the application server's address followed by /API/ and ServiceName, here
        /// /API/AcoesMDFe.
        /// </summary>
        public override string ToString()
        {
            return Peldedex.ClassesApoio.Fn.Servidor.AppServer + "/API/" + ServiceName;
        }

        public override string ServiceName
        {
            get { return "AcoesMDFe"; }
        }


    }
}
