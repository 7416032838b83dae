/*
 * Builds a minimal one-sheet xlsx by hand in a temp file and opens the ImportaExcell dialog on it.
 * ShowDialog blocks until the form closes, so the test drives the dialog from its own Shown
 * handler: the handler picks a field for one column and clicks the import button. The test then
 * checks which field each grid column got, which fields are marked selected, and the cell values
 * read from the sheet.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Windows.Forms;
using Peldedex.UI.Importacao;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>ImportaExcell, the column-mapping dialog of the import screens, on a small xlsx made here.</summary>
    public class ImportTests
    {
        /// <summary>
        /// Each part's stream is disposed before the next entry is created, since a ZipArchive in
        /// Create mode lets only one entry be open for writing at a time. The encoding writes UTF-8
        /// without a byte order mark.
        /// </summary>
        static void Parte(ZipArchive zip, string nome, string xml)
        {
            using (var w = new StreamWriter(zip.CreateEntry(nome).Open(), new UTF8Encoding(false)))
                w.Write(xml);
        }

        /// <summary>
        /// Inline string cells mean the package needs no shared strings part.
        /// </summary>
        static string Texto(string celula, string valor)
        {
            return "<c r=\"" + celula + "\" t=\"inlineStr\"><is><t>" + valor + "</t></is></c>";
        }

        /// <summary>A one-sheet workbook: header Código | Nome da Pessoa | Observação, then one row.</summary>
        static FileInfo Planilha()
        {
            const string Rel = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
            // A GUID in the name keeps this run from colliding with an earlier file.
            string arquivo = Path.Combine(Path.GetTempPath(), "ImportTests-" + Guid.NewGuid().ToString("N") + ".xlsx");
            using (var zip = new ZipArchive(File.Create(arquivo), ZipArchiveMode.Create))
            {
                // The parts form the chain a reader follows: content types, the root relationship
                // to the workbook, the workbook's single sheet by rId1, and that id's relationship
                // to sheet1.xml.
                Parte(zip, "[Content_Types].xml", "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\">" +
                    "<Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/>" +
                    "<Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/>" +
                    "<Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/></Types>");
                Parte(zip, "_rels/.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"" + Rel + "/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
                Parte(zip, "xl/workbook.xml", "<workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"" + Rel + "\"><sheets><sheet name=\"Plan1\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>");
                Parte(zip, "xl/_rels/workbook.xml.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"" + Rel + "/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>");
                // A2 has no type attribute, so it is a numeric cell, which is why the grid later
                // holds 7.0 rather than text.
                Parte(zip, "xl/worksheets/sheet1.xml", "<worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>" +
                    "<row r=\"1\">" + Texto("A1", "Código") + Texto("B1", "Nome da Pessoa") + Texto("C1", "Observação") + "</row>" +
                    "<row r=\"2\"><c r=\"A2\"><v>7</v></c>" + Texto("B2", "Maria da Silva") + Texto("C2", "cliente antigo") + "</row></sheetData></worksheet>");
            }
            // This is built only after the using block has closed the archive, which finishes the
            // zip on disk.
            return new FileInfo(arquivo);
        }

        [Fact]
        public void Xlsx_columns_map_to_fields_by_header_and_by_the_users_choice()
        {
            FileInfo planilha = Planilha();
            var campos = new List<ImportaExcell.Campos> { new ImportaExcell.Campos("Código"), new ImportaExcell.Campos("Nome"), new ImportaExcell.Campos("Email") };
            var form = new ImportaExcell(planilha) { ListaCampos = campos };
            form.Shown += (s, e) =>
            {
                // "Código" is preset by its header; the user picks "Nome" above the second column.
                var combo = (ComboBox)form.Controls.Find("pnlCampos", true)[0].Controls[1];
                // This relies on the second control of pnlCampos being the combo above the second
                // column.
                combo.SelectedItem = campos[1];
                ((Button)form.Controls.Find("btnImportar", true)[0]).PerformClick();
            };

            Assert.Equal(DialogResult.OK, form.ShowDialog());
            planilha.Delete();

            // The header row supplies the column titles, leaving one data row. Observação matches
            // none of the three fields and gets no tag, and Email stays unselected.
            Assert.Equal(1, form.ListaProdutos.Rows.Count);
            Assert.Equal(3, form.ListaProdutos.Columns.Count);
            Assert.Same(campos[0], form.ListaProdutos.Columns[0].Tag);
            Assert.Same(campos[1], form.ListaProdutos.Columns[1].Tag);
            Assert.Null(form.ListaProdutos.Columns[2].Tag);
            Assert.True(campos[0].Selecionado && campos[1].Selecionado);
            Assert.False(campos[2].Selecionado);
            Assert.Equal(7.0, form.ListaProdutos.Rows[0].Cells[0].Value);
            Assert.Equal("Maria da Silva", form.ListaProdutos.Rows[0].Cells[1].Value);
        }
    }
}
