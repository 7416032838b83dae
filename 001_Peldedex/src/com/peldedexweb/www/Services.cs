namespace Peldedex.com.peldedexweb.www {
    using System;
    using System.ComponentModel;
    using System.Web.Services;
    using System.Web.Services.Protocols;

    /// <summary>
    /// SOAP proxy of the PeldedexWEB web service (address: setting Peldedex_com_peldedexweb_www_Services).
    /// </summary>
    [WebServiceBinding(Name = "ServicesSoap", Namespace = "http://tempuri.org/")]
    public partial class Services : SoapHttpClientProtocol {
        public Services() {
            this.Url = global::Peldedex.Properties.Settings.Default.Peldedex_com_peldedexweb_www_Services;
        }

        [SoapDocumentMethod("http://tempuri.org/EnviarEmailErro", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/")]
        public string EnviarEmailErro(string mensagem) {
            return (string)this.Invoke("EnviarEmailErro", new object[] { mensagem })[0];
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
