/*
 * Sends HTTP requests to a URL fixed at construction: given directly, taken from a service's
 * ToString, or built from a fiscal config's type. Every public call goes through Transmite.
 * Transmite resets Erro and DetalhesErro, writes the body when there is one and reads the whole
 * reply into memory. It returns the reply, or null after Falha has recorded the failure. Send
 * turns the bytes into text with Encode. The log keeps growing across all calls on the same
 * instance.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Peldedex.ClassesApoio;

namespace Peldedex.Servicos
{
    /// <summary>
    /// HTTP(S) call to the PeldedexWEB server. Every call returns the reply body, or "" on failure
    /// with the reason in Erro (and the server's reply, when there is one, in DetalhesErro).
    /// </summary>
    public class ServerRequest
    {
        public class RequestConfig
        {
            public string ContentType { get; set; } = "application/json";
            public string Method { get; set; } = "GET";
            public IWebProxy Proxy { get; set; } = WebRequest.DefaultWebProxy;
        }

        /// <summary>
        /// In milliseconds, 100 seconds by default, used for both the connection and the read/write
        /// timeouts.
        /// </summary>
        private int timeout = 100000;
        private readonly StringBuilder log = new StringBuilder();

        public ServerRequest(string url) { Url = url; }

        public ServerRequest(Servico servico) : this(servico.ToString()) { }

        /// <summary>
        /// The fiscal requests go to AppServer/API/ plus the endpoint of their TipoServico.
        /// </summary>
        public ServerRequest(NFeServiceConfig config) : this(Fn.Servidor.AppServer + "/API/" + Endpoint(config)) { }

        public Encoding Encode { get; set; } = Encoding.UTF8;
        public string Url { get; set; }
        public string Erro { get; private set; } = string.Empty;
        public string DetalhesErro { get; private set; } = string.Empty;
        public RequestConfig Config { get; } = new RequestConfig();

        /// <summary>
        /// Maps the request type to its path after /API/. EventosNFe also carries the userHash
        /// query, and any other type uses its enum name as the path.
        /// </summary>
        private static string Endpoint(NFeServiceConfig config)
        {
            switch (config.TipoServico)
            {
                case NFeServiceConfig.TpServico.ObterXmlNFe: return "GetXMLNFe";
                case NFeServiceConfig.TpServico.ObterDanfeNFe: return "GetDanfeNFe";
                case NFeServiceConfig.TpServico.EventosNFe: return "EnviarEventosNFe?userHash=" + config.userHash;
                case NFeServiceConfig.TpServico.Inutilizacao: return "InutilizarNumeracao";
                default: return config.TipoServico.ToString();
            }
        }

        /// <summary>
        /// Converts seconds to milliseconds, so SetTimeOut(8) gives 8000.
        /// </summary>
        public void SetTimeOut(int seconds) { timeout = seconds * 1000; }

        /// <summary>
        /// Uses Config.Method, GET unless changed, with no body.
        /// </summary>
        public string GetJsonResponse() { return Send(Config.Method, null); }

        /// <summary>
        /// POSTs the object as JSON (Newtonsoft; enums go as numbers).
        /// </summary>
        public string GetJsonResponse(object obj) { return Send("POST", Encode.GetBytes(JsonConvert.SerializeObject(obj))); }

        public string GetResponse() { return Send(Config.Method, null); }

        /// <summary>
        /// POSTs the file's content (the JSON of the service's config) as the request body.
        /// </summary>
        public string SendFile(FileInfo arquivo)
        {
            // ReadAllBytes runs outside Transmite, so an unreadable file is caught here and
            // reported the same way, with an empty DetalhesErro.
            try { return Send("POST", File.ReadAllBytes(arquivo.FullName)); }
            catch (Exception ex) { return Falha(ex.Message, string.Empty); }
        }

        /// <summary>
        /// Runs SendFile on a thread-pool task. Erro and DetalhesErro describe the call once the
        /// task has finished.
        /// </summary>
        public Task<string> SendFileAsync(FileInfo arquivo) { return Task.Run(() => SendFile(arquivo)); }

        /// <summary>
        /// Saves the reply of a GET to Url in the file and returns the file's full name.
        /// </summary>
        public string DowloadFile(FileInfo arquivo)
        {
            byte[] dados = Transmite("GET", null);
            // A failed transfer has already set Erro, so the empty result needs no further
            // message.
            if (dados == null) return string.Empty;
            try
            {
                // Creates the missing folder chain for the target before writing.
                if (!arquivo.Directory.Exists) arquivo.Directory.Create();
                File.WriteAllBytes(arquivo.FullName, dados);
                return arquivo.FullName;
            }
            catch (Exception ex) { return Falha(ex.Message, string.Empty); }
        }

        public string GetLog() { return log.ToString(); }

        /// <summary>
        /// True when the application server answers TestarConexao as connected.
        /// </summary>
        public static bool VerificaConexaoServidor()
        {
            try
            {
                // Probes the application server with an 8-second limit. An empty reply, a status
                // other than Conectado, or any exception such as malformed JSON yields false.
                ServerRequest request = new ServerRequest(new TestarConexao(TestarConexao.TpServidor.ServidorAplicacao));
                request.SetTimeOut(8);
                string json = request.GetJsonResponse();
                return json.Length > 0 && JsonConvert.DeserializeObject<TestarConexao.Response>(json).Status == ClassesApoio.ServerInfo.TpStatusConexao.Conectado;
            }
            catch (Exception) { return false; }
        }

        private string Send(string method, byte[] body)
        {
            byte[] dados = Transmite(method, body);
            return dados == null ? string.Empty : Encode.GetString(dados);
        }

        private byte[] Transmite(string method, byte[] body)
        {
            Erro = string.Empty;
            DetalhesErro = string.Empty;
            log.AppendLine(method + " " + Url);
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Url);
                request.Method = method;
                request.Timeout = timeout;
                request.ReadWriteTimeout = timeout;
                request.Proxy = Config.Proxy;
                // A POST always writes a body, an empty one when none is given, so its
                // ContentLength is 0 rather than unset.
                if (body != null || method == "POST")
                {
                    body = body ?? new byte[0];
                    // With the defaults this gives "application/json; charset=utf-8".
                    request.ContentType = Config.ContentType + "; charset=" + Encode.WebName;
                    request.ContentLength = body.Length;
                    log.AppendLine(Encode.GetString(body));
                    using (Stream s = request.GetRequestStream()) s.Write(body, 0, body.Length);
                }
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (MemoryStream ms = new MemoryStream())
                {
                    // The whole reply is buffered before returning, so DowloadFile writes the file
                    // in one step.
                    response.GetResponseStream().CopyTo(ms);
                    log.AppendLine(((int)response.StatusCode).ToString() + " " + ms.Length.ToString() + " bytes");
                    return ms.ToArray();
                }
            }
            catch (WebException ex)
            {
                // A WebException for an HTTP error status still carries the server's reply, which
                // is read into DetalhesErro. If reading it fails, DetalhesErro stays empty.
                string detalhes = string.Empty;
                try
                {
                    if (ex.Response != null)
                        using (StreamReader sr = new StreamReader(ex.Response.GetResponseStream(), Encode)) detalhes = sr.ReadToEnd();
                }
                catch (Exception) { }
                Falha(ex.Message, detalhes);
            }
            catch (Exception ex) { Falha(ex.Message, ex.InnerException == null ? string.Empty : ex.InnerException.Message); }
            return null;
        }

        /// <summary>
        /// Returns "" so callers can pass its result straight back as their failure value.
        /// </summary>
        private string Falha(string erro, string detalhes)
        {
            Erro = erro;
            DetalhesErro = detalhes;
            log.AppendLine("Erro: " + erro + " " + detalhes);
            return string.Empty;
        }
    }
}
