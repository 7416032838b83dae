using System;
using System.Data;
using System.IO;
using System.Text;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using Peldedex.Business.Etiquetas.ZebraPrinter;
using Xunit;

namespace Enterprise.Tests
{
    public class ReportTests
    {
        [Fact]
        public void Label_report_exported_to_pdf_lists_its_rows()
        {
            var tabela = new Dados.EtiquetaDataTable();
            foreach (var codigo in new[] { "CH-001", "CH-002" })
            {
                var r = tabela.NewEtiquetaRow();
                r.Codigo = codigo;
                r.Texto1 = "Granito São Gabriel";
                r.Imagem1 = new byte[] { 1, 2, 3 };
                tabela.AddEtiquetaRow(r);
            }
            var ds = new DataSet();
            ds.Tables.Add(tabela);
            ReportDocument report = new Pimaco6080();
            report.SetDataSource(ds);

            string pdf = Path.Combine(Path.GetTempPath(), "ReportTests-" + Guid.NewGuid().ToString("N") + ".pdf");
            report.ExportToDisk(ExportFormatType.PortableDocFormat, pdf);
            string texto = Encoding.GetEncoding(28591).GetString(File.ReadAllBytes(pdf));
            File.Delete(pdf);

            Assert.StartsWith("%PDF-1.4", texto);
            Assert.Contains("(Relatório Pimaco6080 ", texto);
            Assert.Contains("(Codigo=CH-001; Texto1=Granito São Gabriel; Imagem1=[3 bytes]) Tj", texto);
            Assert.Contains("(Codigo=CH-002; Texto1=Granito São Gabriel; Imagem1=[3 bytes]) Tj", texto);
        }
    }
}
