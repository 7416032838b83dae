namespace Peldedex.com.peldedexweb.www {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
}
