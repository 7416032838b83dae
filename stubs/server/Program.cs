// Stand-in for the program's web server (PeldedexWEB) on https://localhost:44301: the Services.aspx?action=
// bootstrap and the /API/* JSON endpoints, answering from the MariaDB database (company tables + web_* tables).
// One file per area (Auth.cs, Sql.cs...); each maps its own routes.
using System;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Peldedex.ServerStandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var app = WebApplication.CreateBuilder(args).Build();
            Auth.Map(app);
            Sql.Map(app);
            Nfe.Map(app);
            Mdfe.Map(app);
            Dfe.Map(app);
            Etiquetas.Map(app);
            Importacao.Map(app);
            Downloads.Map(app);
            Suporte.Map(app);
            app.MapGet("/Services.aspx", (HttpRequest req) =>
            {
                string acao = req.Query["action"];
                if (string.Equals(acao, "ServerInfo", StringComparison.OrdinalIgnoreCase)) return Auth.ServerInfo(req);
                if (string.Equals(acao, "ConsultaEmpresa", StringComparison.OrdinalIgnoreCase)) return Auth.ConsultaEmpresa(req);
                if (string.Equals(acao, "TestarConexao", StringComparison.OrdinalIgnoreCase)) return Auth.TestarConexao(req);
                return Task.FromResult(Results.NotFound(new { Erro = "Ação desconhecida: " + acao }));
            });
            app.Run();
        }

        public static IResult Json(object o) { return Results.Json(o, Db.Json); }

        /// <summary>The request body as JSON, whatever Content-Type the client sent.</summary>
        public static async Task<T> Corpo<T>(HttpRequest req) where T : new()
        {
            string texto = await new StreamReader(req.Body).ReadToEndAsync();
            try { return string.IsNullOrWhiteSpace(texto) ? new T() : JsonSerializer.Deserialize<T>(texto, Db.Json) ?? new T(); }
            catch (JsonException) { return new T(); }
        }
    }
}
