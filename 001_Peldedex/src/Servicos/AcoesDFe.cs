/*
 * Wraps the AcoesDFe API endpoint and the per-document settings it exchanges. AcoesDFeConfig moves
 * one document's state between a ListaTransmissaoDFe.DFeData row, JSON text and an XML file on
 * disk. It is filled from a row or from JSON, LerXML pulls a file's content into XML, CriaXmlFile
 * writes XML back to Arquivo, IsAssinada looks in it for a signature, and CriaDFeData turns the
 * state back into a row. Failures come back as a false return with the reason left in Erro, not as
 * exceptions. The service object only holds the config and builds its endpoint URL.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using System.Xml;
using Peldedex.Business.NFe;
using Peldedex.ClassesApoio;

namespace Peldedex.Servicos
{
    public class AcoesDFe : Servico
    {
        /// <summary>
        /// Shared by Config and SetConfig. Both constructors assign it, so it is null only when
        /// null is passed to the config constructor.
        /// </summary>
        private AcoesDFeConfig cfg = null;

        /// <summary>
        /// Starts from an empty config whose userHash is the user's ID.
        /// </summary>
        public AcoesDFe(UserDefinition user)
            : base()
        {
            cfg = new AcoesDFeConfig();
            cfg.userHash = user.ID;
        }

        public AcoesDFe(AcoesDFeConfig config)
        {
            cfg = config;
        }

        public AcoesDFeConfig Config
        {
            get
            {
                return this.cfg;
            }
        }

        /// <summary>
        /// Replaces the config but keeps the current userHash when the incoming one is empty, and
        /// ignores a null argument. When no config was held yet, the incoming one is adopted first
        /// so the userHash copy reads from a non-null object. With cfg.userHash "abc" and an empty
        /// config.userHash, the new config ends up with "abc".
        /// </summary>
        public void SetConfig(AcoesDFeConfig config)
        {
            if (config == null)
                return;

            if (cfg == null)
                cfg = config;

            if (string.IsNullOrEmpty(config.userHash))
                config.userHash = Fn.SetTexto(cfg.userHash);

            cfg = config;
        }

        /// <summary>
        /// Endpoint URL: the application server base, then /API/, then ServiceName, for example
        /// &lt;base&gt;/API/AcoesDFe.
        /// </summary>
        public override string ToString()
        {
            return Fn.Servidor.AppServer + "/API/" + this.ServiceName;
        }

        public override string ServiceName
        {
            get
            {
                return "AcoesDFe";
            }
        }

        [Serializable]
        public class AcoesDFeConfig : NFeServiceConfig
        {
            /// <summary>
            /// Action to perform with the document; the row-based constructor starts at None.
            /// </summary>
            public enum TpAcao
            {
                None,
                TransmitirEvento,
                ArmazenarRetorno,
                DownloadDanfePDF,
                DownloadXML,
                SalvarTabelas
            }

            public AcoesDFeConfig()
                : base()
            {
                this.SetNullables();
            }

            /// <summary>
            /// Copies a list row into a new config. Codigo and NroDFe both take the row's Cod, the
            /// action starts at None, the lot number at zero, and the text fields start empty
            /// rather than null.
            /// </summary>
            public AcoesDFeConfig(ListaTransmissaoDFe.DFeData data)
                : base()
            {
                this.SetNullables();
                this.Codigo = data.Cod;
                this.Acao = TpAcao.None;
                this.Situacao = data.cSitConf;
                this.Chave = data.chNFE;
                this.NroDFe = data.Cod;
                this.Emissao = data.DtEm;
                this.NroLote = 0;
                this.Empresa = data.Emp;
                this.NumeroProtocolo = string.Empty;
                this.Erro = string.Empty;
                this.XML = string.Empty;
                this.Arquivo = string.Empty;
                this.ArquivoAssinado = string.Empty;
                this.ArquivoLote = string.Empty;
                this.ArquivoRetorno = string.Empty;
                this.Arquivo = string.Empty;
                this.xJust = string.Empty;
                this.Mensagem = string.Empty;
            }

            /// <summary>
            /// Identifies this config as AcoesDFe. NFeServiceConfig uses this name as the prefix of
            /// the file written by TransmitirDepois, and LoadFromFile matches that prefix when it
            /// reads the file back.
            /// </summary>
            public override NFeServiceConfig.TpServico TipoServico
            {
                get
                {
                    return NFeServiceConfig.TpServico.AcoesDFe;
                }
            }

            public int Codigo { get; set; }
            public string Chave { get; set; }
            public int NroDFe { get; set; }
            public DateTime? Emissao { get; set; }
            public DateTime? dhRecbto { get; set; }
            public Peldedex.Business.NFe.DFe.statusOperacao Situacao { get; set; }
            public TpAcao Acao { get; set; }
            public int NroLote { get; set; }
            public int nSeqEvento { get; set; }
            public int tpEvento { get; set; }
            public string NumeroProtocolo { get; set; }
            public string ArquivoAssinado { get; set; }
            public string ArquivoLote { get; set; }
            public string ArquivoRetorno { get; set; }
            public string Mensagem { get; set; }


            /// <summary>
            /// Builds a new list row from this config. Emissao must have a value, because .Value on
            /// an empty nullable throws InvalidOperationException. The company name is looked up
            /// through the current user by Empresa, Nro is NroDFe as text, and xSit is the enum
            /// name of Situacao.
            /// </summary>
            public ListaTransmissaoDFe.DFeData CriaDFeData()
            {
                ListaTransmissaoDFe.DFeData data = new ListaTransmissaoDFe.DFeData();
                data.chNFE = this.Chave;
                data.Cod = this.Codigo;
                data.cSitConf = this.Situacao;
                data.DtEm = this.Emissao.Value;
                data.Emp = this.Empresa;
                data.xNome = Fn.GetUser().GetEmpresa(data.Emp).Nome;
                data.Erro = this.Erro;
                data.Nro = this.NroDFe.ToString();
                data.xSit = this.Situacao.ToString();
                data.SetNullables();

                return data;
            }

            /// <summary>
            /// Updates an existing row in place and returns the same object. Unlike the other
            /// overload it leaves Emp, xNome and Nro untouched. Emissao must again have a value.
            /// </summary>
            public ListaTransmissaoDFe.DFeData CriaDFeData(ListaTransmissaoDFe.DFeData o)
            {
                o.chNFE = this.Chave;
                o.Cod = this.Codigo;
                o.cSitConf = this.Situacao;
                o.DtEm = this.Emissao.Value;
                o.Erro = this.Erro;
                o.xSit = this.Situacao.ToString();
                o.SetNullables();

                return o;
            }

            /// <summary>
            /// Fills this instance from JSON. The input passes through Fn.SetTexto first, and an
            /// empty result sets Erro and returns false. Deserialization goes into a separate
            /// object, so a parse error changes only Erro on this instance. On success the
            /// normalized copy is handed to SetData.
            /// </summary>
            public override bool LoadFromJson(string json)
            {
                json = Fn.SetTexto(json);
                AcoesDFeConfig c = new AcoesDFeConfig();

                if (json.Length == 0)
                {
                    this.Erro = "Não Foi Possível Carregar os dados JSON!";
                    this.SetNullables();

                    return false;
                }

                try
                {
                    c = JsonConvert.DeserializeObject<AcoesDFeConfig>(json);
                }
                catch (Exception e)
                {
                    this.Erro = e.Message;
                    return false;
                }

                c.SetNullables();

                this.SetData(c);
                return true;
            }

            /// <summary>
            /// Resets the document fields to an empty state: no action, SemManifestacao status, no
            /// emission date, zero numbers and empty texts.
            /// </summary>
            private void SetDefaults()
            {
                this.SetNullables();
                this.Codigo = 0;
                this.Acao = TpAcao.None;
                this.Situacao = Peldedex.Business.NFe.DFe.statusOperacao.SemManifestacao;
                this.Chave = string.Empty;
                this.NroDFe = 0;
                this.Emissao = null;
                this.NroLote = 0;
                this.NumeroProtocolo = string.Empty;
                this.Chave = string.Empty;
                this.Erro = string.Empty;
                this.XML = string.Empty;
                this.Arquivo = string.Empty;
                this.ArquivoAssinado = string.Empty;
                this.ArquivoLote = string.Empty;
                this.ArquivoRetorno = string.Empty;
                this.Arquivo = string.Empty;
                this.nSeqEvento = 0;
            }

            /// <summary>
            /// Reads the file already named in Arquivo.
            /// </summary>
            public bool LerXML()
            {
                return LerXML(this.Arquivo);
            }

            /// <summary>
            /// Loads the file's content into XML and stores the path in Arquivo, even when loading
            /// fails. An empty path or a missing file returns false with Erro set.
            /// </summary>
            public bool LerXML(string arquivo)
            {
                this.Arquivo = arquivo;

                if (string.IsNullOrEmpty(this.Arquivo))
                {
                    this.Erro = "Arquivo Não Especificado!";
                    return false;
                }
                if (!File.Exists(this.Arquivo))
                {
                    this.Erro = "Arquivo Não Localizado na pasta: " + this.Arquivo;
                    return false;
                }

                XmlDocument x = new XmlDocument();

                // Preferred path: parse the file, so XML holds the document as XmlDocument
                // serializes it.
                try
                {
                    x.Load(this.Arquivo);
                    this.XML = x.OuterXml;
                    return true;
                }
                catch (Exception e)
                {
                    this.Erro = "Falha ao Gerar o XML: " + e.Message;
                }

                // Fallback for content that is not well-formed XML. The raw text is read instead
                // and Erro is cleared, so the method still returns true. Only an exception while
                // reading the raw text returns false here.
                if (this.Erro.Length > 0)
                {
                    try
                    {
                        using (StreamReader sr = File.OpenText(this.Arquivo))
                        {
                            this.XML = sr.ReadToEnd();
                            sr.Close();
                        }

                        this.Erro = string.Empty;
                    }
                    catch (Exception e)
                    {
                        this.Erro = e.Message;
                        return false;
                    }
                }

                if (this.Erro.Length > 0)
                    return false;
                else
                    return true;
            }

            /// <summary>
            /// Same as CriaXmlFile.
            /// </summary>
            public bool GerarXML()
            {
                return this.CriaXmlFile();
            }

            /// <summary>
            /// Rewrites Arquivo from XML. The old file is deleted only after parsing, so invalid XML
            /// keeps it.
            /// </summary>
            public bool CriaXmlFile()
            {
                // Both the XML content and the target path are required before anything on disk is
                // touched.
                if (string.IsNullOrEmpty(this.XML))
                {
                    this.Erro = "Não Foi possível Obter o XML";
                    return false;
                }

                if (string.IsNullOrEmpty(this.Arquivo))
                {
                    this.Erro = "Arquivo Não Especificado!";
                    return false;
                }

                XmlDocument x = new XmlDocument();

                try
                {
                    x.LoadXml(this.XML);
                    Fn.ExcluiArquivo(this.Arquivo);
                    // Saves the parsed document, not the original string, so the file receives
                    // XmlDocument's serialization of it.
                    x.Save(this.Arquivo);
                    return true;
                }
                catch (Exception e)
                {
                    this.Erro = "Falha ao Gerar o XML: " + e.Message;
                    return false;
                }
            }

            /// <summary>
            /// True when XML parses and its first element named Signature has content.
            /// GetElementsByTagName matches the qualified name, so a prefixed element such as
            /// ds:Signature is not found. Any exception while parsing, including on empty or null
            /// XML, gives false.
            /// </summary>
            public bool IsAssinada()
            {
                try
                {
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(this.XML);
                    XmlNodeList xmlNodeList = doc.GetElementsByTagName("Signature");

                    if (xmlNodeList != null)
                    {
                        // Indexing past the end of an XmlNodeList returns null instead of
                        // throwing, and the null check below handles that case.
                        XmlElement Signature = (XmlElement)xmlNodeList[0];
                        if (Signature != null)
                        {
                            if (Signature.InnerXml.Length > 0)
                                return true;
                        }
                    }
                }
                catch (Exception e)
                {
                    return false;
                }

                return false;
            }
        }
    }
}
