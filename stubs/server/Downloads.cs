// Stand-in for the program's web server (PeldedexWEB): its download folder (.run/download: the updater
// autoupdate.exe of stubs/autoupdate and the files of an update, served at /Download) and its schema package
// (Schemas.zip, a zip of 002_MileLor/schemas made when the server starts, served at /Schemas).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Peldedex.ServerStandIn
{
    public static class Downloads
    {
        public const string ArquivoSchemas = "Schemas.zip";
        const string Atualizador = "autoupdate.exe";
        static readonly string Pasta = Path.GetFullPath(".run/download"), PastaSchemas = Path.GetFullPath(".run/schemas");

        public static void Map(WebApplication app)
        {
            Directory.CreateDirectory(Pasta);
            Directory.CreateDirectory(PastaSchemas);
            string zip = Path.Combine(PastaSchemas, ArquivoSchemas);
            File.Delete(zip);
            ZipFile.CreateFromDirectory("002_MileLor/schemas", zip);
            app.MapGet("/Download/{arquivo}", (string arquivo) => Arquivo(Pasta, arquivo));
            app.MapGet("/Schemas/{arquivo}", (string arquivo) => Arquivo(PastaSchemas, arquivo));
        }

        static IResult Arquivo(string pasta, string nome)
        {
            string f = Path.Combine(pasta, Path.GetFileName(nome));
            return File.Exists(f) ? Results.File(f, "application/octet-stream") : Results.NotFound();
        }

        /// <summary>The files of an update: those of the download folder but the updater itself.</summary>
        public static IEnumerable<string> Atualizacoes()
        {
            return Directory.GetFiles(Pasta).Select(Path.GetFileName).Where(f => !f.Equals(Atualizador, StringComparison.OrdinalIgnoreCase)).OrderBy(f => f);
        }
    }
}
