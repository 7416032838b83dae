// Stand-in for the program's web server (PeldedexWEB): of its SOAP web service (Services.asmx) only the operation
// the program calls, EnviarEmailErro (SOAP 1.1, namespace http://tempuri.org/); each error report is kept in the
// table web_erro, where support reads it.
using System.IO;
using System.Linq;
using System.Security;
using System.Threading.Tasks;
using System.Xml;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Peldedex.ServerStandIn
{
    /// <summary>
    /// Answers a POST to /Services.asmx by storing the mensagem text of an EnviarEmailErro element
    /// in web_erro and replying with the highest Codigo there, or with a 500 SOAP fault for
    /// unreadable XML or another operation.
    /// </summary>
    public static class Suporte
    {
        const string Ns = "http://tempuri.org/";

        public static void Map(WebApplication app) { app.MapPost("/Services.asmx", EnviarEmailErro); }

        static async Task<IResult> EnviarEmailErro(HttpRequest req)
        {
            var doc = new XmlDocument();
            try { doc.LoadXml(await new StreamReader(req.Body).ReadToEndAsync()); }
            catch (XmlException ex) { return Falha("soap:Client", "Requisição SOAP inválida: " + ex.Message); }
            var op = doc.GetElementsByTagName("EnviarEmailErro", Ns).OfType<XmlElement>().FirstOrDefault();
            if (op == null) return Falha("soap:Client", "Operação não suportada: só EnviarEmailErro");
            string mensagem = op.GetElementsByTagName("mensagem", Ns).OfType<XmlElement>().FirstOrDefault()?.InnerText ?? "";
            await Db.Executa("INSERT INTO web_erro (Mensagem, Recebido) VALUES (@m, NOW())", "@m", mensagem);
            var n = await Db.Linha("SELECT MAX(Codigo) AS Codigo FROM web_erro");
            return Envelope("<EnviarEmailErroResponse xmlns=\"" + Ns + "\"><EnviarEmailErroResult>Mensagem de erro registrada: nº " + n.Int("Codigo") +
                            "</EnviarEmailErroResult></EnviarEmailErroResponse>", 200);
        }

        static IResult Falha(string codigo, string texto)
        {
            return Envelope("<soap:Fault><faultcode>" + codigo + "</faultcode><faultstring>" + SecurityElement.Escape(texto) + "</faultstring></soap:Fault>", 500);
        }

        static IResult Envelope(string corpo, int status)
        {
            return Results.Content("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
                                   corpo + "</soap:Body></soap:Envelope>", "text/xml; charset=utf-8", System.Text.Encoding.UTF8, status);
        }
    }
}
