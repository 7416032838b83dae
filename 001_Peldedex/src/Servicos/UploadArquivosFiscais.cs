/*
 * Collects fiscal files from disk and sends them to the UploadArquivosFiscais endpoint. Each added
 * file becomes an InfoArquivo holding its full path, name, folder with the application directory
 * removed, and its XML text. UploadArquivosFiscaisConfig keeps these in Arquivos without repeating
 * a path. Transmitir posts the whole config and replaces it with the config parsed from the reply.
 * CriaListaTransmissao gathers the files named in an ObterXmlNFe request and hands them to
 * TransmitirDepois.
 */
using System;
using System.Collections.Generic;
using Peldedex.ClassesApoio;
using Peldedex.Business.NFe;
using System.IO;
using System.Xml;

namespace Peldedex.Servicos
{
    public class UploadArquivosFiscais : Servico
    {
        [Serializable]
        public class UploadArquivosFiscaisConfig : NFeServiceConfig
        {
            public UploadArquivosFiscaisConfig()
            {
                SetNullables();
                Arquivos = new List<InfoArquivo>();
            }

            public override NFeServiceConfig.TpServico TipoServico
            {
                get { return TpServico.UploadArquivosFiscais; }
            }

            public List<InfoArquivo> Arquivos { get; set; }

            /// <summary>
            /// Accepts a path only if it is non-empty and the file exists. Exceptions raised while
            /// checking are swallowed and reported as false.
            /// </summary>
            public bool AdicionaArquivo(string arquivo)
            {
                if (string.IsNullOrEmpty(arquivo)) return false;
                try
                {
                    if (System.IO.File.Exists(arquivo))
                        return AdicionaArquivo(new FileInfo(arquivo));
                }
                catch (Exception) { }
                return false;
            }

            /// <summary>
            /// Adds the file only when it loaded as XML without error and its full path is not yet
            /// listed, compared case-insensitively, so Notas\A.xml and notas\a.XML count as the
            /// same file. Returns true only when a file was added.
            /// </summary>
            public bool AdicionaArquivo(FileInfo arquivo)
            {
                if (Arquivos == null) Arquivos = new List<InfoArquivo>();
                InfoArquivo arq = new InfoArquivo(arquivo);
                if (arq.Erro.Length == 0)
                {
                    int i = -1;
                    if (Arquivos.Count > 0)
                        i = Arquivos.FindIndex(c => c.Path.ToUpper().Equals(arq.Path.ToUpper()));
                    if (i == -1)
                    {
                        Arquivos.Add(arq);
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Same flow as the other configs: empty text or a parse exception sets Erro and
            /// returns false, and otherwise the parsed config goes to SetData.
            /// </summary>
            public override bool LoadFromJson(string json)
            {
                json = Fn.SetTexto(json);
                UploadArquivosFiscaisConfig cfg = new UploadArquivosFiscaisConfig();
                if (json.Length == 0)
                {
                    this.Erro = "Não Foi Possível Carregar os dados JSON!";
                    SetNullables();
                    return false;
                }

                try
                {
                    cfg = Newtonsoft.Json.JsonConvert.DeserializeObject<UploadArquivosFiscaisConfig>(json);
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

            public class InfoArquivo : DataStruct
            {
                public InfoArquivo(){}

                /// <summary>
                /// A missing file leaves every field empty except Erro. For an existing file a load
                /// failure sets Erro and leaves XML empty, which keeps AdicionaArquivo from listing
                /// it.
                /// </summary>
                public InfoArquivo(FileInfo arquivo)
                {
                    Path = string.Empty;
                    Nome = string.Empty;
                    Folder = string.Empty;
                    XML = string.Empty;
                    Erro = string.Empty;
                    if (arquivo.Exists)
                    {
                        Path = arquivo.FullName;
                        Nome = arquivo.Name;
                        Folder = arquivo.Directory.FullName;
                        XmlDocument xml = new XmlDocument();
                        try
                        {
                            xml.Load(arquivo.FullName);
                            XML = xml.OuterXml;
                        }
                        catch (Exception ex)
                        {
                            Erro = "Falha ao Gerar o XML: " + ex.Message;
                        }
                        // Escaped quotes become plain quotes, then every remaining backslash is
                        // removed and double quotes turn into single ones, so <a b="1"/> becomes
                        // <a b='1'/>. Backslashes inside the document's text are lost as well.
                        XML = XML.Replace("\\\"", "\"");
                        XML = XML.Replace("\\", "").Replace("\"", "'");
                        // Removes the application directory from the folder path wherever it
                        // occurs, so a folder below that directory keeps only the part after it.
                        Folder = Folder.Replace(Fn.DiretorioAplicacao, string.Empty);
                    }
                    else
                        Erro = "Arquivo Não Localizado: " + arquivo.FullName;
                }

                public string Erro { get; set; }
                public string Path { get; set; }
                public string Nome { get; set; }
                public string Folder { get; set; }
                public string XML { get; set; }

            }
        }


        /// <summary>
        /// The config this service sends. Transmitir replaces it with the reply's config.
        /// </summary>
        private UploadArquivosFiscaisConfig cfg = null;

        public UploadArquivosFiscais(UserDefinition user)
        {
            cfg = new UploadArquivosFiscaisConfig();
            cfg.userHash = user.ID;
        }

        /// <summary>
        /// The result of adding the file is not checked, so a missing or unreadable file leaves
        /// Arquivos empty.
        /// </summary>
        public UploadArquivosFiscais(FileInfo arquivo, UserDefinition user) {
            cfg = new UploadArquivosFiscaisConfig();
            cfg.userHash = user.ID;
            cfg.AdicionaArquivo(arquivo);
        }

        public UploadArquivosFiscais(UploadArquivosFiscaisConfig config)
        { cfg = config;}

        public UploadArquivosFiscaisConfig Config {
            get { return cfg; }            
        }

        /// <summary>
        /// Posts the current config and replaces it with a new config built from the reply. Because
        /// scfg starts fresh, the previous Arquivos and userHash do not carry over from cfg. An
        /// empty reply, a failed request, a parse failure or an exception all end up in the
        /// returned config's Erro instead of being thrown.
        /// </summary>
        public UploadArquivosFiscaisConfig Transmitir() {

            UploadArquivosFiscaisConfig scfg = new UploadArquivosFiscaisConfig();
            scfg.Erro = string.Empty;
            cfg.Erro = string.Empty;
            try
            {
                ServerRequest request = new ServerRequest(cfg);
                request.Encode = System.Text.Encoding.UTF8;
                request.SetTimeOut(15);

                string result = request.GetJsonResponse(cfg);
                if (result.Length == 0)
                {
                    scfg.Erro = request.Erro;
                }
                else                
                    scfg.LoadFromJson(result);
            }
            catch(Exception ex) {
                scfg.Erro = ex.Message;
            }
            cfg = scfg;
            return cfg;
        }

        /// <summary>
        /// Uses the current user's ID and tries all five file paths of the request. Paths that are
        /// empty, missing, not loadable as XML or repeated are skipped, so between zero and five
        /// files reach TransmitirDepois.
        /// </summary>
        public static void CriaListaTransmissao(ObterXmlNFe.GetXMLNFeConfig dados)
        {
            UploadArquivosFiscaisConfig cfg = new UploadArquivosFiscaisConfig();
            cfg.userHash = Fn.User.ID;
            cfg.AdicionaArquivo(dados.Arquivo);
            cfg.AdicionaArquivo(dados.ArquivoAssinado);
            cfg.AdicionaArquivo(dados.ArquivoDistribuicao);
            cfg.AdicionaArquivo(dados.ArquivoLote);
            cfg.AdicionaArquivo(dados.ArquivoRetorno);
            cfg.TransmitirDepois();
        }

        /// <summary>
        /// Keeps the current userHash when the incoming config has none. If the current hash is H
        /// and the new config's is empty, the new one gets H. Null is ignored.
        /// </summary>
        public void SetConfig(UploadArquivosFiscaisConfig config)
        {
            if (config == null) return;
            if (cfg == null) cfg = config;
            if (string.IsNullOrEmpty(config.userHash)) config.userHash = Fn.SetTexto(cfg.userHash);
            cfg = config;
        }

        /// <summary>
        /// Application server address followed by /API/ and ServiceName, here
        /// /API/UploadArquivosFiscais.
        /// </summary>
        public override string ToString()
        {
            return Peldedex.ClassesApoio.Fn.Servidor.AppServer + "/API/" + ServiceName;
        }

        public override string ServiceName
        {
            get { return "UploadArquivosFiscais"; }
        }


    }
}
