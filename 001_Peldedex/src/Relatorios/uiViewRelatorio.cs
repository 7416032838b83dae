/*
 * Report viewer form whose print button sends the assigned ReportDocument to a printer chosen in
 * the standard dialog, and records success in Printed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using CrystalDecisions.CrystalReports.Engine;
using Peldedex.ClassesApoio;

namespace Peldedex.Relatorios
{
    /// <summary>
    /// Visualização de um relatório, com o botão Imprimir no painel de opções.
    /// </summary>
    public partial class uiViewRelatorio : KryptonForm
    {
        public uiViewRelatorio()
        {
            InitializeComponent();
            // Starts the attachment list and the address empty so callers can add to them without
            // null checks.
            Anexos = new List<FileInfo>();
            EmailPara = string.Empty;
        }

        public ReportDocument Report { get; set; }
        public DataTable DadosExportacao { get; set; }
        public List<FileInfo> Anexos { get; set; }
        public string EmailPara { get; set; }

        /// <summary>Verdadeiro depois que o relatório foi enviado para a impressora.</summary>
        public bool Printed { get; private set; }

        /// <summary>Esconde o painel de opções.</summary>
        public void DisableMainMenu() { pnlOpcoesRelatorio.Visible = false; }

        /// <summary>Desabilita as opções do painel.</summary>
        public void DisableSubMenuItens() { btnImprimir.Enabled = false; }

        private void btnImprimir_Click(object sender, EventArgs e)
        {
            // With no report assigned, the click does nothing.
            if (Report == null) return;
            using (var dlg = new PrintDialog())
            {
                dlg.UseEXDialog = true;
                // Cancelling the dialog leaves Printed unchanged.
                if (dlg.ShowDialog(this) != DialogResult.OK) return;
                try
                {
                    Report.PrintOptions.PrinterName = dlg.PrinterSettings.PrinterName;
                    // Prints the chosen number of copies uncollated. The page range 0, 0 asks for
                    // every page.
                    Report.PrintToPrinter(dlg.PrinterSettings.Copies, false, 0, 0);
                    // Reached only when PrintToPrinter returns without throwing. A failure shows
                    // the message and leaves Printed as it was.
                    Printed = true;
                }
                catch (Exception ex)
                {
                    Fn.msgBox("Falha ao Imprimir o Relatório: " + ex.Message);
                }
            }
        }
    }
}
