// Stand-in for Crystal Reports (CrystalDecisions.CrystalReports.Engine): renders no .rpt layout.
// A report keeps what it is given (file name, data, text objects) and writes it out plainly:
// ExportToDisk writes a PDF of text lines, PrintToPrinter writes the same as a job file into
// <temp>/peldedex-printers/<printer name>/ (the printer stand-in).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using CrystalDecisions.Shared;

// the version of the Crystal Reports runtime it stands for
[assembly: System.Reflection.AssemblyVersion("13.0.0.0")]

namespace CrystalDecisions.CrystalReports.Engine
{
    public class ReportDocument : Component
    {
        List<DataTable> tabelas = new List<DataTable>();

        public string FileName { get; set; } = string.Empty;
        public string Name { get { return string.IsNullOrEmpty(FileName) ? GetType().Name : Path.GetFileNameWithoutExtension(FileName); } }
        public ReportDefinition ReportDefinition { get; } = new ReportDefinition();
        public Subreports Subreports { get; } = new Subreports();
        public PrintOptions PrintOptions { get; } = new PrintOptions();
        public ReportOptions ReportOptions { get; } = new ReportOptions();

        public void SetDataSource(DataSet dataSet) { tabelas = dataSet.Tables.Cast<DataTable>().ToList(); }
        public void Close() { tabelas = new List<DataTable>(); }

        /// <summary>
        /// The formatType argument is ignored in this stub: every export writes a PDF of plain text
        /// lines, unlike Crystal Reports, which exports the laid-out report in the format asked
        /// for.
        /// </summary>
        public void ExportToDisk(ExportFormatType formatType, string fileName)
        {
            File.WriteAllBytes(fileName, Pdf.Gera(Linhas()));
        }

        /// <summary>
        /// Crystal Reports sends the job to a printer; this stub writes a PDF into a temp folder
        /// named for the printer, notes copies and page range in it, and ignores collated.
        /// </summary>
        public void PrintToPrinter(int nCopies, bool collated, int startPageN, int endPageN)
        {
            string impressora = string.IsNullOrEmpty(PrintOptions.PrinterName) ? "default" : PrintOptions.PrinterName;
            foreach (char c in Path.GetInvalidFileNameChars().Concat(new[] { '\\' }))
                impressora = impressora.Replace(c, '_');
            var pasta = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "peldedex-printers", impressora));
            var linhas = Linhas();
            linhas.Insert(1, string.Format("Impressão: {0} cópia(s), páginas {1} a {2}, {3}", nCopies, startPageN, endPageN, PrintOptions.PaperOrientation));
            string nome = DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") + "-" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".pdf";
            File.WriteAllBytes(Path.Combine(pasta.FullName, nome), Pdf.Gera(linhas));
        }

        /// <summary>The report as plain lines: its name, its text objects, then one line per data row.</summary>
        internal List<string> Linhas()
        {
            var l = new List<string> { "Relatório " + Name + " (Crystal Reports stand-in)" };
            if (!string.IsNullOrEmpty(FileName)) l.Add("Arquivo: " + FileName);
            foreach (Section s in ReportDefinition.Sections)
                foreach (ReportObject o in s.ReportObjects)
                    if (o is TextObject t) l.Add(t.Name + ": " + t.Text);
            foreach (var tb in tabelas)
            {
                l.Add("Tabela " + tb.TableName + ": " + tb.Rows.Count + " linha(s)");
                foreach (DataRow r in tb.Rows)
                    l.Add(string.Join("; ", tb.Columns.Cast<DataColumn>().Where(c => !r.IsNull(c) && r[c].ToString().Length > 0)
                        .Select(c => c.ColumnName + "=" + (r[c] is byte[] b ? "[" + b.Length + " bytes]" : r[c].ToString()))));
            }
            return l;
        }
    }

    public class ReportClass : ReportDocument
    {
        public virtual string ResourceName { get; set; }
        public virtual string FullResourceName { get; set; }
        public virtual bool NewGenerator { get; set; }
    }

    public class Subreports : List<ReportDocument>
    {
        public ReportDocument this[string name]
        {
            get { return Find(r => string.Equals(r.Name, name, StringComparison.OrdinalIgnoreCase)) ?? throw new ArgumentException("Subreport not found: " + name); }
        }
    }

    public class ReportDefinition
    {
        public EngineObjects<Section> Sections { get; } = new EngineObjects<Section>("Section", n => new Section { Name = n });
    }

    public abstract class EngineObjectBase
    {
        public string Name { get; internal set; }
    }

    /// <summary>A collection that creates the object asked for (by index) on first access, so writes to it are kept.</summary>
    public class EngineObjects<T> : IEnumerable where T : EngineObjectBase
    {
        readonly List<T> itens = new List<T>();
        readonly string prefixo;
        readonly Func<string, T> novo;

        internal EngineObjects(string prefixo, Func<string, T> novo) { this.prefixo = prefixo; this.novo = novo; }

        /// <summary>
        /// Any index here yields an object, made on demand as a TextObject named Text1, Text2...,
        /// unlike Crystal Reports, whose collections hold only the objects the .rpt defines.
        /// </summary>
        public T this[int index]
        {
            get
            {
                while (itens.Count <= index) itens.Add(novo(prefixo + (itens.Count + 1)));
                return itens[index];
            }
        }

        public IEnumerator GetEnumerator() { return itens.GetEnumerator(); }
    }

    public class Section : EngineObjectBase
    {
        public EngineObjects<ReportObject> ReportObjects { get; } = new EngineObjects<ReportObject>("Text", n => new TextObject { Name = n });
    }

    public abstract class ReportObject : EngineObjectBase { }

    public class TextObject : ReportObject
    {
        public string Text { get; set; }
    }

    public class FieldObject : ReportObject
    {
        public Font Font { get; private set; } = SystemFonts.DefaultFont;
        public void ApplyFont(Font font) { Font = font; }
    }

    public class PrintOptions
    {
        public string PrinterName { get; set; }
        public PaperOrientation PaperOrientation { get; set; }
    }

    public class ReportOptions
    {
        public bool EnableSaveDataWithReport { get; set; }
    }
}
