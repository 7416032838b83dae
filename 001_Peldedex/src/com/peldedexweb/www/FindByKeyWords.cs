namespace Peldedex.com.peldedexweb.www {
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void FindByKeyWordsCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
}
