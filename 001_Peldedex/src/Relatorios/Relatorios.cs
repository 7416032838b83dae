/*
 * Wraps a Crystal Reports ReportDocument so callers can bind a DataTable and show the result. The
 * expected order is to set Report.FileName, call CarregaDados, then call ExibeRelatorio.
 * CarregaDados looks for the file under the application's Modelos folder and binds the data
 * through a DataSet. ExibeRelatorio writes the company name into the report, then opens a modal
 * viewer. Failures are kept in Erro as text and are not thrown, and ExibeRelatorio shows that text
 * instead of the report.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using Peldedex.Business.Cadastros;
using Peldedex.ClassesApoio;

namespace Peldedex.Relatorios
{
    public partial class Relatorios
    {
        public string NomeRelatorio { get; set; }
        public ReportDocument Report { get; set; }
        public List<FileInfo> Anexos = new List<FileInfo>();
        public DataTable DadosExportacao { get; set; }
        public bool DisableMainMenu { get; set; }
        public bool DisableSubMenuItens { get; set; }
        public string Erro { get; set; }
        public string NomeEmpresa { get; set; }
        public string Titulo { get; set; }

        /// <summary>
        /// Compares upper-cased names, so "sub1" matches a subreport named "SUB1". Returns the
        /// first matching index, or -1 when none matches.
        /// </summary>
        public int GetSubreportIndex(String name)
        {
            for (int i = 0; i < Report.Subreports.Count; i++)
            {
                if (Report.Subreports[i].Name.ToUpper() == name.ToUpper())
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Runs the same case-insensitive search on the given document instead of on Report.
        /// </summary>
        public int GetSubreportIndex(String name, ReportDocument documento)
        {
            for (int i = 0; i < documento.Subreports.Count; i++)
            {
                if (documento.Subreports[i].Name.ToUpper() == name.ToUpper())
                    return i;
            }
            return -1;
        }


        //Variaveis Diversas
        public string EmailTo = string.Empty;
        /// <summary>
        /// Passed to the viewer's Zoom call in ExibeRelatorio before the dialog opens.
        /// </summary>
        public int DefaultZoom = 90;


        //Metodos
        public Relatorios()
        {
            // If the user has no companies, Empresas[0] throws before Report is created, so Report
            // stays null. CarregaDados then records a NullReferenceException in Erro.
            try
            {
                Titulo = "Visualizar Relatório";
                NomeEmpresa = Fn.User.Empresas[0].NomeFantasia;
                Erro = string.Empty;
                DisableMainMenu = false;
                DisableSubMenuItens = false;
                Report = new ReportDocument();
            }
            catch (Exception ex)
            {
                Erro erro = new Erro(ex, true, true);
            }

        }

        public void CarregaDados(DataTable Dt)
        {
            DadosExportacao = Dt;


            /* Abre Relatorio
            * 
            * */

            try
            {
                // For example, "Vendas" becomes DiretorioAplicacao\Modelos\Vendas.rpt. The
                // extension check is case-insensitive. If that file does not exist, the path is
                // cleared and the current Report is kept.
                string diretorio = Report.FileName;
                if (!String.IsNullOrEmpty(diretorio))
                {
                    if (!diretorio.ToLower().Contains(".rpt")) diretorio += ".rpt";
                    diretorio = Fn.DiretorioAplicacao + @"\Modelos\" + diretorio;
                    if (!File.Exists(diretorio)) diretorio = String.Empty;
                }

                if (diretorio.Length > 0)
                {
                    // A new ReportDocument replaces the current one, so the report loads from the
                    // resolved path.
                    Report = new ReportDocument();
                    Report.FileName = diretorio;
                }

                // Null data becomes an empty table, so the report is still bound and the row check
                // below records the error.
                if (DadosExportacao == null) DadosExportacao = new DataTable();

                DataSet DS = new DataSet();
                // Adding a DataTable that already belongs to another DataSet throws
                // ArgumentException, which ends up in Erro through the catch below.
                DS.Tables.Add(DadosExportacao);

                Report.SetDataSource(DS);

                // The data source is still set, but the non-empty Erro makes ExibeRelatorio show
                // this message instead of the viewer.
                if (DadosExportacao.Rows.Count == 0)
                    Erro = "Não foi possível emitir o relatório. Motivo: Não existem dados para a geração do mesmo" ;


            }
            catch (Exception ex)
            {
                // Only the message is kept, and nothing is rethrown to the caller.
                Erro = ex.Message;
            }
        }

        public void ExibeRelatorio()
        {
            // Erro is checked first, so an error recorded by any earlier step blocks the viewer.
            // If Report is null and there is no error, nothing happens.
            if (!String.IsNullOrEmpty(Erro))
            {
                Fn.msgBox(
                    Peldedex.UI.Forms.MdiForm, Erro, "Erro", true);
            }
            else
                if (Report != null)
                {
                    // The company name is written into the report before it is attached to the
                    // viewer.
                    SetNomeEmpresa();
                    uiViewRelatorio uiFormViewer = new uiViewRelatorio();


                    if (DisableMainMenu) uiFormViewer.DisableMainMenu();
                    if (DisableSubMenuItens) uiFormViewer.DisableSubMenuItens();
                    uiFormViewer.Anexos = Anexos;

                    // EmailTo is forwarded only when it is non-empty, so otherwise the viewer
                    // keeps its own EmailPara.
                    if (EmailTo.Length > 0) uiFormViewer.EmailPara = EmailTo;
                    uiFormViewer.Report = Report;
                    uiFormViewer.DadosExportacao = DadosExportacao;

                    uiFormViewer.crystalReportViewer1.ReportSource = Report;
                    uiFormViewer.Text = Titulo;

                    //Zoom Padrao
                    uiFormViewer.crystalReportViewer1.Zoom(DefaultZoom);
                    uiFormViewer.crystalReportViewer1.Refresh();

                    // Opens modally, so this call returns only after the user closes the viewer.
                    uiFormViewer.ShowDialog();
                }

        }

        /// <summary>
        /// The checks run in order: any existing Erro, then an empty path, then a missing file.
        /// Each failure stores its message in Erro and shows it, so later calls to either
        /// ExibeRelatorio overload also stop on that error. Otherwise the file is opened with
        /// iexplore.exe, with the path quoted so spaces survive.
        /// </summary>
        public void ExibeRelatorio( string pdfFile )
        {
            if ( !String.IsNullOrEmpty( Erro ) )
            {
                Fn.msgBox( Peldedex.UI.Forms.MdiForm, Erro, "Erro", true );
            }
            else if ( String.IsNullOrEmpty( pdfFile ) )
            {
                Erro = "Necessário Informar o Nome do Arquivo!";
                Fn.msgBox( Peldedex.UI.Forms.MdiForm , Erro , "Erro" , true );
            }
            else if ( !File.Exists ( pdfFile ) )
            {
                Erro = "Arquivo Não Localizado: " + pdfFile;
                Fn.msgBox( Peldedex.UI.Forms.MdiForm , Erro , "Erro" , true );
            }
            else
                Process.Start( "iexplore.exe", "\"" + pdfFile + "\"" ) ;

        }

        public void SetNomeEmpresa()
        {
            // When no name has been set, the first company of the current user is used.
            if (String.IsNullOrEmpty(NomeEmpresa)) NomeEmpresa = Fn.GetUser ( ).Empresas[0].NomeFantasia ;
            AdicionaNomeEmpresa(NomeEmpresa);
        }

        public void SetNomeEmpresa(Business.Cadastros.Empresa empresa)
        {
            NomeEmpresa = empresa.NomeFantasia;
            AdicionaNomeEmpresa(NomeEmpresa);
        }

        public void SetNomeEmpresa(int codEmpresa)
        {
            AdicionaNomeEmpresa(codEmpresa);
        }

        /// <summary>
        /// A code of 0 selects the user's first company. If the lookup throws, the exception is
        /// swallowed and NomeEmpresa keeps its previous value.
        /// </summary>
        public void AdicionaNomeEmpresa(int codEmpresa)
        {
            try
            {
                // With no report there is nothing to write into, so NomeEmpresa is left unchanged
                // as well.
                if (Report == null) return;
                if (codEmpresa != 0)
                    NomeEmpresa = Fn.GetUser().GetEmpresa(codEmpresa).NomeFantasia;
                else
                    NomeEmpresa = Fn.GetUser().Empresas[0].NomeFantasia;

                AdicionaNomeEmpresa(NomeEmpresa);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// The name is stored first and then written into the report object named "Text24", which
        /// is the target every company-name path ends at.
        /// </summary>
        public void AdicionaNomeEmpresa(string NomeFantasia)
        {
            try
            {
                NomeEmpresa = NomeFantasia;
                SetFieldText("Text24", NomeEmpresa);


            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Walks every section of Report and stops at the first object whose name matches
        /// case-insensitively and whose type is one of the two listed. An unknown name, or a match
        /// of any other type, changes nothing.
        /// </summary>
        public void SetFieldText(String fieldName, String valor)
        {

            if (Report == null) return;

            try
            {
                foreach (Section sec in Report.ReportDefinition.Sections)
                {
                    foreach (ReportObject obj in sec.ReportObjects)
                    {
                        if (obj.Name.ToUpper() == fieldName.ToUpper())
                        {
                            // The exact full type name is compared, so subclasses of TextObject
                            // other than these two are skipped.
                            string field = obj.GetType().ToString();

                            if (field == "CrystalDecisions.CrystalReports.Engine.TextObject")
                            {
                                TextObject txtObj = (TextObject)obj;
                                txtObj.Text = valor;
                                return;
                            }
                            if (field == "CrystalDecisions.CrystalReports.Engine.FieldHeadingObject")
                            {
                                TextObject txtObj = (TextObject)obj;
                                txtObj.Text = valor;
                                return;
                            }

                        }
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Does the same search inside the named subreport. Any exception along the way, such as
        /// one caused by a subreport name that is not found, is swallowed.
        /// </summary>
        public void SetFieldText(String subreport, String fieldname, String valor)
        {

            if (Report == null) return;

            try
            {
                foreach (Section sec in Report.Subreports[subreport].ReportDefinition.Sections)
                {
                    foreach (ReportObject obj in sec.ReportObjects)
                    {
                        if (obj.Name.ToUpper() == fieldname.ToUpper())
                        {
                            string field = obj.GetType().ToString();

                            if (field == "CrystalDecisions.CrystalReports.Engine.TextObject")
                            {
                                TextObject txtObj = (TextObject)obj;
                                txtObj.Text = valor;
                                return;
                            }
                            if (field == "CrystalDecisions.CrystalReports.Engine.FieldHeadingObject")
                            {
                                TextObject txtObj = (TextObject)obj;
                                txtObj.Text = valor;
                                return;
                            }

                        }
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Returns silently when no report is loaded. Otherwise it applies the font to Report
        /// through the overload that takes a document.
        /// </summary>
        public void SetFieldFont(String NomeFonte)
        {
            if (Report == null) return;
            SetFieldFont(NomeFonte, Report);
        }
    }
}
