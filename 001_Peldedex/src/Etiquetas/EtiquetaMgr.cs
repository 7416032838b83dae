/*
 * Drives label printing for one label model object held in ObjEtiqueta. The full constructor
 * copies the label configuration onto a default model, then picks the model from the user's
 * thermal label parameter. For listed models it swaps in that model's own class, then adds the
 * first label detail. Imprime sends thermal models straight to a printer, as one job for all
 * labels or one job per label, and sends other models to a Crystal Reports viewer. After a viewer
 * print, SetImpressao stamps the labels as printed. LoadEtiquetas replaces the label list from a
 * returned data table.
 */
using CrystalDecisions.CrystalReports.Engine;
using Peldedex.ClassesApoio;
using Peldedex.Relatorios;
using Peldedex.Servicos;
using Peldedex.UI;
using Peldedex.UI.Etiquetas;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Newtonsoft.Json;

namespace Peldedex.Etiquetas
{
    public class EtiquetaMgr
    {
        #region Propriedades
        /// <summary>
        /// Every other member reads through this object, so it must be set before use; both
        /// constructors assign one.
        /// </summary>
        public Etiqueta ObjEtiqueta { get; set; }

        public ModEtiqueta TipoEtiqueta => ObjEtiqueta.TipoEtiqueta;
        public string DescTipoEtiqueta => ObjEtiqueta.DescTipo;
        public string CriadoPor { get; set; }
        /// <summary>
        /// Creates an empty list when none exists, so callers get an empty string instead of a null
        /// reference; otherwise returns the first label's id.
        /// </summary>
        public string EtiquetaID
        {
            get
            {
                if (ObjEtiqueta.Etiquetas == null)
                    ObjEtiqueta.Etiquetas = new List<EtiquetaDetalhe>();

                return ObjEtiqueta.Etiquetas.Count > 0 ? ObjEtiqueta.Etiquetas[0].EtiquetaID : string.Empty;
            }
        }

        /// <summary>
        /// Comma-joined Id values of all labels, e.g. ids 5, 7 and 9 give 5,7,9; an empty or
        /// missing list gives an empty string and leaves an empty list in place.
        /// </summary>
        public string IDs
        {
            get
            {
                if (ObjEtiqueta.Etiquetas == null)
                    ObjEtiqueta.Etiquetas = new List<EtiquetaDetalhe>();

                if (ObjEtiqueta.Etiquetas.Count == 0)
                    return string.Empty;
                else
                {
                    string id = string.Empty;
                    foreach (var item in ObjEtiqueta.Etiquetas)
                        id += (id.Length == 0 ? item.Id.ToString() : "," + item.Id.ToString());

                    return id;
                }
            }
        }
        #endregion
        #region Construtores
        public EtiquetaMgr()
        {
            ObjEtiqueta = new EtiquetaDefault();
        }
        /// <summary>
        /// Builds the manager around one label detail. The cfg settings and type are first written
        /// to an EtiquetaDefault. The type is then replaced by the MODELO_ETIQUETA_TERMICA
        /// parameter, with Pimaco6080 passed as the fallback, so cfg.TipoEtiqueta does not decide
        /// the model.
        /// </summary>
        public EtiquetaMgr(EtiquetaDetalhe etq, string criadoPor, ListaEtiquetas.EtiquetaConfig cfg)
        {
            ObjEtiqueta = new EtiquetaDefault();
            CriadoPor = criadoPor;
            ObjEtiqueta.Etiquetas = new List<EtiquetaDetalhe>();

            ObjEtiqueta.TipoEtiqueta = cfg.TipoEtiqueta;
            ObjEtiqueta.IsTermica = cfg.IsTermica;
            ObjEtiqueta.AjustaPosicaoEtiqueta = cfg.AjustaPosicaoEtiqueta;
            ObjEtiqueta.EtiquetaPorPeca = cfg.EtiquetaPorPeca;
            ObjEtiqueta.VerificaModelo = cfg.VerificaModelo;


            string impTermica = Fn.User.Config.Parametros.MODELO_ETIQUETA_TERMICA;
            ModEtiqueta modEtiqueta = Fn.ToEnum<ModEtiqueta>(impTermica, ModEtiqueta.Pimaco6080);
            ObjEtiqueta.TipoEtiqueta = modEtiqueta;

            // Models with a case below get a new object, and this code does not carry over the cfg
            // values set above. Models without a case, such as Pimaco6080, keep the default object
            // with those values.
            switch (ObjEtiqueta.TipoEtiqueta)
            {
                case ModEtiqueta.Jalletix:
                    ObjEtiqueta = new EtiquetaJalleTix();
                    break;

                // Norrilix and Norrilix2 share one class, and the type and thermal flag set here are
                // what tell them apart.
                case ModEtiqueta.Norrilix:
                    ObjEtiqueta = new EtiquetaNorrilix(); 
                    ObjEtiqueta.IsTermica = true;
                    break;

                case ModEtiqueta.Norrilix2:
                    ObjEtiqueta = new EtiquetaNorrilix();
                    ObjEtiqueta.TipoEtiqueta = ModEtiqueta.Norrilix2;
                    ObjEtiqueta.IsTermica = false;
                    break;

                case ModEtiqueta.Rondo:
                    ObjEtiqueta = new EtiquetaRondo(); 
                    break;

                case ModEtiqueta.Pelvilio:
                    ObjEtiqueta = new EtiquetaPelvilio(); 
                    break;

                case ModEtiqueta.Rendalix:
                    ObjEtiqueta = new EtiquetaRendalix(); 
                    break;

                case ModEtiqueta.Welralin:
                    ObjEtiqueta = new EtiquetaWelralin(); 
                    break;

                case ModEtiqueta.EvteDex:
                    ObjEtiqueta = new EtiquetaEvteDex(); 
                    break;

                case ModEtiqueta.CyveRex:
                    ObjEtiqueta = new EtiquetaCyveRex(); 
                    break;

                case ModEtiqueta.CAPITAL:
                    ObjEtiqueta = new EtiquetaCapital(); 
                    break;

                case ModEtiqueta.Artesanal:
                    ObjEtiqueta = new EtiquetaArtesanal(); 
                    break;

                case ModEtiqueta.QuaviRix:
                    ObjEtiqueta = new EtiquetaMG(); 
                    break;

                case ModEtiqueta.Albenor:
                    ObjEtiqueta = new EtiquetaAlbenor(); 
                    break;

                case ModEtiqueta.Brirora:
                    ObjEtiqueta = new EtiquetaBrirora(); 
                    break;

                case ModEtiqueta.Futura:
                    ObjEtiqueta = new EtiquetaFutura(); 
                    break;

                case ModEtiqueta.BelviVan:
                    ObjEtiqueta = new EtiquetaBelviVan();
                    break;

                case ModEtiqueta.CM:
                    ObjEtiqueta = new EtiquetaCM();
                    break;
            }

            // Added to whichever object the switch left; for a replaced model this goes into the
            // list that model's class provides, not the one assigned above.
            ObjEtiqueta.Etiquetas.Add(etq);
        }

        #endregion

        /// <summary>
        /// Stamps every label with one shared timestamp and marks it printed; only the viewer path
        /// calls it, and only after a print.
        /// </summary>
        public void SetImpressao()
        {

            var data = DateTime.Now;
            foreach (EtiquetaDetalhe item in ObjEtiqueta.Etiquetas)
            {
                item.DataImpressao = data;
                item.Impresso = 1;
            }
        }
        /// <summary>
        /// Thermal models print straight to a chosen printer, as one job for all labels unless
        /// ImprimeUmaPorVez asks for one job per label; other models go to the report viewer.
        /// </summary>
        public void Imprime()
        {
            if (ObjEtiqueta.IsTermica)
            {
                if (!ObjEtiqueta.ImprimeUmaPorVez)
                    ImprimeEtiquetaTermica();
                else
                    ImprimeEtiquetaTermicaUmaPorVez();
            }
            else
            {
                ImprimeEtiquetaSistema();
            }
        }
        /// <summary>
        /// When position adjustment is on, asks for the starting slot on the sheet, and cancelling
        /// stops before any report is built. With VerificaModelo on and a ReportFile set, that file
        /// replaces the model's built-in report. The dataset is built from posINI, which stays 0
        /// without adjustment, and labels are marked printed only if the viewer says the report was
        /// printed.
        /// </summary>
        public void ImprimeEtiquetaSistema()
        {
            int posINI = 0;
            if (ObjEtiqueta.AjustaPosicaoEtiqueta)
            {
                var frm = new uiGetTexto("Selecione a Posição Inicial da Etiqueta", "Impressão de Etiquetas");
                frm.btnAceitar.Text = "Gerar";
                if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    posINI = Fn.CInt(frm.GetValue());
                else
                    return;
            }

            var report = ObjEtiqueta.Report;
            if (ObjEtiqueta.VerificaModelo)
            {
                if (ObjEtiqueta.ReportFile.Length > 0)
                {
                    report = new ReportDocument();
                    report.FileName = ObjEtiqueta.ReportFile;
                }
            }
            var SetDataset = ObjEtiqueta.CriaDataSetEtiquetaSistema(posINI);


            report.SetDataSource(SetDataset);

            // Imprime a Etiqueta
            if (ExibeRelatorio(report))
                SetImpressao();
        }

        /// <summary>
        /// Shows the report modally with the labels attached as export data and returns the
        /// viewer's Printed flag; a null report returns false without showing anything.
        /// </summary>
        public bool ExibeRelatorio(ReportDocument Report)
        {
            if (Report != null)
            {
                var form = new uiViewRelatorio();
                form.Anexos = new List<System.IO.FileInfo>();
                form.pnlOpcoesRelatorio.Visible = true;
                form.Report = Report;
                form.DadosExportacao = ObjEtiqueta.Etiquetas.ConverteListParaDataTable();
                form.crystalReportViewer1.ReportSource = form.Report;
                form.Text = "Impressão de Etiquetas";
                form.crystalReportViewer1.Zoom(90);
                form.crystalReportViewer1.Refresh();
                form.ShowDialog();
                return form.Printed;
            }

            return false;
        }
        protected string T(string texto, int lenght)
        {
            return texto.AjustaTexto(lenght);
        }
        /// <summary>
        /// Asks for a printer and a copy count, and an empty printer name aborts. The count feeds
        /// the dataset and is also the last page printed, so PrintToPrinter sends pages 1 to qtd as
        /// one uncollated copy. The report is closed and disposed after the job.
        /// </summary>
        public void ImprimeEtiquetaTermica()
        {
            var frm = new uiSelectPrinter(ObjEtiqueta.SolicitaNroCopiasImpressao);
            if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                if (frm.Impressora.Length == 0) return;
                var report = ObjEtiqueta.Report;
                if (ObjEtiqueta.VerificaModelo)
                {
                    if (ObjEtiqueta.ReportFile.Length > 0)
                    {
                        report = new ReportDocument();
                        report.FileName = ObjEtiqueta.ReportFile;
                    }
                }
                int qtd = frm.Quantidade;
                var SetDataset = ObjEtiqueta.CriaDataSetEtiquetaTermica(qtd);

                report.SetDataSource(SetDataset);
                report.ReportOptions.EnableSaveDataWithReport = false;
                report.PrintOptions.PrinterName = frm.Impressora;
                report.PrintOptions.PaperOrientation = CrystalDecisions.Shared.PaperOrientation.Portrait;
                report.PrintToPrinter(1, false, 1, qtd);
                report.Close();
                report.Dispose();
            }

        }
        /// <summary>
        /// Prints each label as its own job and repeats the whole list qtd times, with 0 treated as
        /// 1. posAtual keeps counting across passes while TotalEtiquetas stays the list size: 3
        /// labels and qtd 2 stamp positions 1 to 6 against a total of 3.
        /// </summary>
        public void ImprimeEtiquetaTermicaUmaPorVez()
        {
            var frm = new uiSelectPrinter(ObjEtiqueta.SolicitaNroCopiasImpressao);
            if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                if (frm.Impressora.Length == 0) return;
                ReportDocument report;
                int qtd = frm.Quantidade;
                qtd = qtd == 0 ? 1 : qtd;

                int posAtual = 1;

                for (int i = 0; i < qtd; i++)
                {
                    foreach (var item in ObjEtiqueta.Etiquetas)
                    {
                        // The report comes from the label's own Tipo, but a non-empty ReportFile
                        // replaces it here without the VerificaModelo check the other print paths
                        // apply.
                        report = ObjEtiqueta.GetReportEtiqueta(item.Tipo);
                        item.PosicaoAtual = posAtual.ToString();
                        item.TotalEtiquetas = ObjEtiqueta.Etiquetas.Count().ToString();
                        if (ObjEtiqueta.ReportFile.Length > 0)
                        {
                            report = new ReportDocument();
                            report.FileName = ObjEtiqueta.ReportFile;
                        }
                        var SetDataset = ObjEtiqueta.CriaDataSetEtiquetaTermica(item);
                        posAtual++;

                        report.SetDataSource(SetDataset);
                        report.ReportOptions.EnableSaveDataWithReport = false;
                        report.PrintOptions.PrinterName = frm.Impressora;
                        report.PrintOptions.PaperOrientation = CrystalDecisions.Shared.PaperOrientation.Portrait;
                        // Each job prints one copy of page 1 only; the report is then closed and
                        // disposed before the next label.
                        report.PrintToPrinter(1, false, 1, 1);
                        report.Close();
                        report.Dispose();
                    }
                }
            }

        }


        /// <summary>
        /// Replaces the current list with one EtiquetaDetalhe per row of the response table; an
        /// empty table leaves an empty list.
        /// </summary>
        public void LoadEtiquetas(ListaEtiquetas response)
        {
            var ret = new List<EtiquetaDetalhe>();
            foreach (DataRow row in response.Data.Rows)
                ret.Add(new EtiquetaDetalhe(row));

            ObjEtiqueta.Etiquetas = ret;
        }
    }
}
