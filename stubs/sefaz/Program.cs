// Stand-in for SEFAZ, the Brazilian tax authority's NFe/MDFe/DFe SOAP web services, on localhost.
// One SOAP 1.2 endpoint for every path: it takes the first element of the request in the
// portalfiscal nfe/mdfe namespace, dispatches on its name and answers inside nfeResultMsg /
// mdfeRetornoMsg. TLS from Kestrel settings (default .run/tls/localhost.crt/.key, port 44302);
// client certificates are accepted without checks. State: $SEFAZ_DATA (default .run/sefaz).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Server.Kestrel.Https;
using Microsoft.Extensions.Logging;
using Sefaz;

CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
var builder = WebApplication.CreateBuilder(args);
var cfg = builder.Configuration;
if (cfg["Kestrel:Certificates:Default:Path"] == null)
{
    cfg["Kestrel:Certificates:Default:Path"] = ".run/tls/localhost.crt";
    cfg["Kestrel:Certificates:Default:KeyPath"] = ".run/tls/localhost.key";
}
if (cfg["urls"] == null) builder.WebHost.UseUrls("https://localhost:44302");
builder.WebHost.ConfigureKestrel(k => k.ConfigureHttpsDefaults(h =>
{
    h.ClientCertificateMode = ClientCertificateMode.AllowCertificate;
    h.AllowAnyClientCertificate();
}));
builder.Logging.SetMinimumLevel(LogLevel.Warning);
var app = builder.Build();
var store = new Store(Environment.GetEnvironmentVariable("SEFAZ_DATA") ?? ".run/sefaz");

app.MapGet("/{**path}", () => "SEFAZ stand-in: POST SOAP 1.2 requests (nfeDadosMsg / mdfeDadosMsg).");
app.MapPost("/{**path}", async (HttpContext ctx) =>
{
    string body = await new StreamReader(ctx.Request.Body, Encoding.UTF8).ReadToEndAsync();
    XElement reply = null; string wsdl = null, kind = "nfe", err = "Requisição sem elemento do namespace http://www.portalfiscal.inf.br/nfe ou /mdfe";
    try
    {
        var doc = new XmlDocument { PreserveWhitespace = true };
        doc.LoadXml(body);
        if (doc.SelectSingleNode("//*[namespace-uri()='http://www.portalfiscal.inf.br/nfe' or namespace-uri()='http://www.portalfiscal.inf.br/mdfe']") is XmlElement req)
        {
            kind = req.NamespaceURI.EndsWith("mdfe") ? "mdfe" : "nfe";
            wsdl = (req.ParentNode as XmlElement)?.NamespaceURI;
            lock (store)
            {
                // Only these twelve services answer; any other request, such as the taxpayer
                // register query (consCad) that SEFAZ also offers, ends in the SOAP fault below
                // with status 500.
                reply = (kind, req.LocalName) switch
                {
                    ("nfe", "consStatServ") => Nfe.Status(store, req),
                    ("nfe", "enviNFe") => Nfe.Envi(store, req),
                    ("nfe", "consReciNFe") => Nfe.Reci(store, req),
                    ("nfe", "consSitNFe") => Nfe.Sit(store, req),
                    ("nfe", "envEvento") => Nfe.Evento(store, req),
                    ("nfe", "inutNFe") => Nfe.Inut(store, req),
                    ("nfe", "distDFeInt") => Nfe.Dist(store, req),
                    ("mdfe", "consStatServMDFe") => Mdfe.Status(store, req),
                    ("mdfe", "enviMDFe") => Mdfe.Envi(store, req),
                    ("mdfe", "consReciMDFe") => Mdfe.Reci(store, req),
                    ("mdfe", "consSitMDFe") => Mdfe.Sit(store, req),
                    ("mdfe", "eventoMDFe") => Mdfe.Evento(store, req),
                    _ => null,
                };
                if (reply != null) store.Save();
                else err = "Serviço não atendido: " + req.LocalName;
            }
            Console.WriteLine($"{DateTime.Now:HH:mm:ss} {req.LocalName} -> {(reply == null ? err : string.Join(",", reply.Descendants().Where(e => e.Name.LocalName == "cStat").Select(e => e.Value)))}");
        }
    }
    catch (Exception e) { err = e.Message; Console.WriteLine($"{DateTime.Now:HH:mm:ss} erro: {e}"); }

    const string env = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://www.w3.org/2003/05/soap-envelope\" "
        + "xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"><soap:Body>";
    ctx.Response.ContentType = "application/soap+xml; charset=utf-8";
    if (reply == null)
    {
        ctx.Response.StatusCode = 500;
        await ctx.Response.WriteAsync(env + "<soap:Fault><soap:Code><soap:Value>soap:Sender</soap:Value></soap:Code><soap:Reason><soap:Text xml:lang=\"pt-BR\">"
            + System.Security.SecurityElement.Escape(err) + "</soap:Text></soap:Reason></soap:Fault></soap:Body></soap:Envelope>");
        return;
    }
    if (string.IsNullOrEmpty(wsdl) || !wsdl.Contains("/wsdl/"))
        wsdl = $"http://www.portalfiscal.inf.br/{kind}/wsdl/" + Path.GetFileNameWithoutExtension(ctx.Request.Path.Value ?? "");
    string wrap = kind == "mdfe" ? "mdfeRetornoMsg" : "nfeResultMsg";
    await ctx.Response.WriteAsync($"{env}<{wrap} xmlns=\"{wsdl}\">{reply.ToString(SaveOptions.DisableFormatting)}</{wrap}></soap:Body></soap:Envelope>");
});
app.Run();
