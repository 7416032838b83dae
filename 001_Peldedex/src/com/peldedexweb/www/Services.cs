/*
 * Sends one SOAP 1.1 request for the EnviarEmailErro operation and returns the text of its result
 * element. The constructor copies the address from settings into Url, and each call builds the
 * envelope by hand, posts it with a new WebClient and parses the reply with XmlDocument. The five
 * event-args classes add nothing to AsyncCompletedEventArgs: they carry only the error, the cancel
 * flag and the user state.
 */
namespace Peldedex.com.peldedexweb.www {
    using System;
    using System.ComponentModel;
    using System.Net;
    using System.Security;
    using System.Text;
    using System.Xml;

    /// <summary>
    /// SOAP client of the PeldedexWEB web service (address: setting Peldedex_com_peldedexweb_www_Services). It posts the
    /// SOAP 1.1 envelope itself: under Mono, System.Web.Services' client protocol can swap the process's configuration
    /// system (seen in the test host), after which appSettings (the SEFAZ address) read empty.
    /// </summary>
    public partial class Services {
        /// <summary>
        /// One value serves as the quoted SOAPAction prefix, as the namespace of the request
        /// element and as the namespace searched in the reply, so changing it changes all three.
        /// </summary>
        const string Ns = "http://tempuri.org/";

        public string Url { get; set; }

        public Services() {
            // The setting is read once here, so a changed setting does not reach an existing
            // instance unless Url is set again.
            this.Url = global::Peldedex.Properties.Settings.Default.Peldedex_com_peldedexweb_www_Services;
        }

        public string EnviarEmailErro(string mensagem) {
            using (WebClient web = new WebClient { Encoding = Encoding.UTF8 }) {
                web.Headers[HttpRequestHeader.ContentType] = "text/xml; charset=utf-8";
                web.Headers["SOAPAction"] = "\"" + Ns + "EnviarEmailErro\"";
                XmlDocument resposta = new XmlDocument();
                // Escape turns &, <, >, " and ' into entities so the message cannot break the
                // envelope; UploadString sends a POST and throws WebException on HTTP errors, SOAP
                // faults included.
                resposta.LoadXml(web.UploadString(this.Url, "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
                    "<EnviarEmailErro xmlns=\"" + Ns + "\"><mensagem>" + SecurityElement.Escape(mensagem) + "</mensagem></EnviarEmailErro></soap:Body></soap:Envelope>"));
                // If the reply has no EnviarEmailErroResult in namespace Ns, the list index gives
                // null and reading InnerText throws.
                return resposta.GetElementsByTagName("EnviarEmailErroResult", Ns)[0].InnerText;
            }
        }
    }

    public partial class EnviarEmailErroCompletedEventArgs : AsyncCompletedEventArgs {
        internal EnviarEmailErroCompletedEventArgs(Exception e, bool cancelled, object userState) : base(e, cancelled, userState) { }
    }

    public partial class EnviarProspectoCompletedEventArgs : AsyncCompletedEventArgs {
        internal EnviarProspectoCompletedEventArgs(Exception e, bool cancelled, object userState) : base(e, cancelled, userState) { }
    }

    public partial class GetUserDefinitionCompletedEventArgs : AsyncCompletedEventArgs {
        internal GetUserDefinitionCompletedEventArgs(Exception e, bool cancelled, object userState) : base(e, cancelled, userState) { }
    }

    public partial class ObterAutenticacaoCompletedEventArgs : AsyncCompletedEventArgs {
        internal ObterAutenticacaoCompletedEventArgs(Exception e, bool cancelled, object userState) : base(e, cancelled, userState) { }
    }

    public partial class ObterEmpresaCompletedEventArgs : AsyncCompletedEventArgs {
        internal ObterEmpresaCompletedEventArgs(Exception e, bool cancelled, object userState) : base(e, cancelled, userState) { }
    }
}
