// Stand-in for the program's web server (PeldedexWEB): the label queue of Etiquetas › Imprimir Etiquetas (ListaEtiquetas,
// Etiquetas/Excluir) over the session company's Etiquetas table, which the web ERP fills (rows of seed-cadastros.sql).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Peldedex.ServerStandIn
{
    public static class Etiquetas
    {
        // Peldedex.Etiquetas.ModEtiqueta, in declaration order
        static readonly string[] Modelos = { "Pimaco6080", "Jalletix", "Norrilix", "Norrilix2", "Rondo", "Rendalix", "Welralin", "EvteDex", "CyveRex", "Renbezo",
                                             "CAPITAL", "Artesanal", "QuaviRix", "Valnezo", "Albenor", "Brirora", "Futura", "Pelvilio", "BelviVan", "CM" };

        public static void Map(WebApplication app)
        {
            app.MapGet("/API/ListaEtiquetas", Lista);
            app.MapGet("/API/Etiquetas/Excluir", Excluir);
        }

        /// <summary>ListaEtiquetas.EtiquetaConfig: the newest Max labels as a JSON table in Etiquetas (columns named as EtiquetaDetalhe's
        /// properties), and the print settings from the company's parameters: MODELO_ETIQUETA_TERMICA (Pimaco6080 is the sheet, any
        /// other a thermal model; a sheet asks for the start position) and GERA_ETIQUETA_POR_PECA. Status 1 Processado, 2 SemDados, 3 Erro.</summary>
        static async Task<IResult> Lista(string userHash, int? Max)
        {
            int max = Max > 0 ? Max.Value : 200;
            var (_, cx) = await Db.SessaoEmpresa(userHash);
            if (cx == null) return Program.Json(new { Status = 3, Erro = Auth.SessaoInvalida, Etiquetas = "", userHash, Max = max });
            var par = (await Db.ConsultaEm(cx, "SELECT Parametro, Valor FROM Configuracao WHERE Parametro IN ('MODELO_ETIQUETA_TERMICA', 'GERA_ETIQUETA_POR_PECA')"))
                .ToDictionary(p => p.Texto("Parametro"), p => p.Texto("Valor"), StringComparer.OrdinalIgnoreCase);
            int modelo = Math.Max(0, Array.FindIndex(Modelos, m => m.Equals(par.GetValueOrDefault("MODELO_ETIQUETA_TERMICA", ""), StringComparison.OrdinalIgnoreCase)));
            var linhas = await Db.ConsultaEm(cx, "SELECT * FROM Etiquetas ORDER BY Data DESC, Id LIMIT @m", "@m", max);
            foreach (var l in linhas) foreach (var k in l.Keys.Where(k => l[k] == null).ToList()) l[k] = "";
            return Program.Json(new
            {
                Status = linhas.Count > 0 ? 1 : 2, Erro = "", Etiquetas = JsonSerializer.Serialize(linhas, Db.Json), userHash, Max = max, TipoEtiqueta = modelo,
                IsTermica = modelo != 0, AjustaPosicaoEtiqueta = modelo == 0, EtiquetaPorPeca = par.GetValueOrDefault("GERA_ETIQUETA_POR_PECA") is "1" or "true" or "True",
                VerificaModelo = true
            });
        }

        /// <summary>Deletes the labels of Ids ("4,7,9").</summary>
        static async Task<IResult> Excluir(string userHash, string Ids)
        {
            var (_, cx) = await Db.SessaoEmpresa(userHash);
            var ids = (Ids ?? "").Split(',').Select(s => int.TryParse(s.Trim(), out int i) ? i : 0).Where(i => i > 0).Distinct().ToList();
            // an error answers 400, so the program's ServerRequest reports it (ExcluirEtiquetas reads no reply)
            if (cx == null || ids.Count == 0) return Results.Json(new { Status = 3, Erro = cx == null ? Auth.SessaoInvalida : "Nenhuma etiqueta informada." }, Db.Json, statusCode: 400);
            int n = await Db.ExecutaEm(cx, "DELETE FROM Etiquetas WHERE Id IN (" + string.Join(", ", ids.Select((_, i) => "@i" + i)) + ")",
                                       ids.SelectMany((id, i) => new object[] { "@i" + i, id }).ToArray());
            return Program.Json(new { Status = n > 0 ? 1 : 2, Erro = "" });
        }
    }
}
