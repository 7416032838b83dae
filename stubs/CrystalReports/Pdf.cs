// Stand-in for Crystal Reports: writes the plain PDF that the stand-in's ExportToDisk and
// PrintToPrinter produce (A4 pages of Helvetica text lines, written by hand).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace CrystalDecisions.CrystalReports.Engine
{
    internal static class Pdf
    {
        const int LinhasPorPagina = 68, Colunas = 100;

        internal static byte[] Gera(IEnumerable<string> texto)
        {
            // long lines are cut into pieces that fit the page width
            var linhas = texto.SelectMany(t => Enumerable.Range(0, Math.Max(1, (t.Length + Colunas - 1) / Colunas))
                .Select(i => t.Substring(i * Colunas, Math.Min(Colunas, t.Length - i * Colunas)))).ToList();
            int paginas = Math.Max(1, (linhas.Count + LinhasPorPagina - 1) / LinhasPorPagina);
            var objs = new List<string>
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [" + string.Join(" ", Enumerable.Range(0, paginas).Select(i => (4 + 2 * i) + " 0 R")) + "] /Count " + paginas + " >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>"
            };
            for (int p = 0; p < paginas; p++)
            {
                var sb = new StringBuilder("BT /F1 9 Tf 11 TL 40 802 Td\n");
                foreach (var l in linhas.Skip(p * LinhasPorPagina).Take(LinhasPorPagina))
                    sb.Append('(').Append(Escapa(l)).Append(") Tj T*\n");
                sb.Append("ET");
                objs.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (5 + 2 * p) + " 0 R >>");
                objs.Add("<< /Length " + sb.Length + " >>\nstream\n" + sb + "\nendstream");
            }

            var latin1 = Encoding.GetEncoding(28591);
            var ms = new MemoryStream();
            Action<string> escreve = s => { var b = latin1.GetBytes(s); ms.Write(b, 0, b.Length); };
            escreve("%PDF-1.4\n");
            var posicoes = new List<long>();
            for (int i = 0; i < objs.Count; i++)
            {
                posicoes.Add(ms.Position);
                escreve((i + 1) + " 0 obj\n" + objs[i] + "\nendobj\n");
            }
            long xref = ms.Position;
            escreve("xref\n0 " + (objs.Count + 1) + "\n0000000000 65535 f \n");
            foreach (var p in posicoes) escreve(p.ToString("D10") + " 00000 n \n");
            escreve("trailer\n<< /Size " + (objs.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            return ms.ToArray();
        }

        static string Escapa(string s)
        {
            var sb = new StringBuilder();
            foreach (char c in s)
            {
                if (c == '\\' || c == '(' || c == ')') sb.Append('\\');
                // In this stub characters above U+00FF come out as '?' and control characters as
                // spaces.
                sb.Append(c < ' ' ? ' ' : c > '\u00ff' ? '?' : c);
            }
            return sb.ToString();
        }
    }
}
