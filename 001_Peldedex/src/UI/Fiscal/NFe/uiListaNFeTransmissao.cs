/*
 * Shows one branch's electronic invoices in a grid, filtered by period and by a pending or final
 * mode, and runs the transmission and per-note actions on them. The combos feed CriaConfig, and
 * AtualizaLista hands that config to Lista.AtualizaLista. Lista.Config.Dados is the shared list of
 * notes: RefreshGrid filters it into rows, check-box clicks toggle Checked on its items, and
 * GetSelecionados reads those flags back. The Transmitir button downloads and sends the checked
 * notes, reloads the list, then copies each note's error onto the reloaded items. The "+ Ações"
 * button column opens downloads, batch history, distribution-file generation and SEFAZ events for
 * a single note.
 */
using Peldedex.ClassesApoio;
using Peldedex.Business.Cadastros;
using Peldedex.Business.NFe;
using Peldedex.Servicos;
using static Peldedex.Servicos.ListaTransmissaoNFe;
using static Peldedex.Servicos.ObterDanfeNFe;
using static Peldedex.Servicos.ObterXmlNFe;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml;
using Bootstrap.Control;
using System.Data;
using NFe.Settings;

namespace Peldedex.UI.Fiscal.NFe
{
    using Empresa = Peldedex.Business.Cadastros.Empresa;
    /// <summary>
    /// A Krypton form whose selection state lives in Empresa, Situacao and Periodo. The list data
    /// lives outside the form, in Lista.Config, so a new instance first shows whatever Lista
    /// already holds.
    /// </summary>
    public class uiListaNFeTransmissao : ComponentFactory.Krypton.Toolkit.KryptonForm
    {
        /// <summary>
        /// Grid mode. Value 0 is shown to the user as "Pendentes" and value 1 as "Autorizadas". The
        /// constructor builds the combo from these values, and the situation handler casts the
        /// chosen value back into this enum.
        /// </summary>
        public enum TpSituacao
        {
            Finalizadas = 0,
            Autorizadas = 1
        }

        /// <summary>
        /// Set in the constructor from the branch chosen there. DownloadXML and DownloadDanfe save
        /// their files under its PastaDownloadNFeDest.
        /// </summary>
        public FolderInfo Folder { get; set; }
        /// <summary>
        /// Branch whose notes RefreshGrid lists: only items with NFeEmit equal to its Codigo get a
        /// row. ProcessarEventos also builds its NFeAux from it.
        /// </summary>
        public Empresa Empresa { get; set; }
        public TpSituacao Situacao { get; set; }
        /// <summary>
        /// Holds a combo id: "999" for all dates, a first-of-month "dd/MM/yyyy" date, two such
        /// dates joined by " a ", or, for a moment, "-1" while a custom range is being asked for.
        /// </summary>
        public string Periodo { get; set; }
        private ComponentFactory.Krypton.Toolkit.KryptonLabel metroLabel2;
        private ComponentFactory.Krypton.Toolkit.KryptonComboBox cbEmpresas;
        private ComponentFactory.Krypton.Toolkit.KryptonComboBox cmbFiltroData;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel metroLabel1;
        internal ComponentFactory.Krypton.Toolkit.KryptonDataGridView GridListaDocumentos;
        private ComponentFactory.Krypton.Toolkit.KryptonComboBox cmbSituacaoNFe;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel metroLabel3;
        /// <summary>
        /// Lets OnLoad run the first server query only once.
        /// </summary>
        private bool first = true;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewCheckBoxColumn CheckColumn;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn NFeCod;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn NFEnr;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn NFEdtEm;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn NFEDest;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn NFeTp;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn NFEmod;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn NFeStat;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn NFeTot;
        private System.Windows.Forms.DataGridViewButtonColumn btnAbrirArquivo;
        internal System.Windows.Forms.Panel pnlBotton;
        internal System.Windows.Forms.Panel pnlTop;
        private Button btnRecarregar;
        private Button btnTransmitir;

        /// <summary>
        /// Empresa starts as the user's first branch, then follows the stored branch when the
        /// branch combo holds it. Lista.Config is loaded when missing, or
        /// reloaded when it holds no branch and no load is running.
        /// </summary>
        public uiListaNFeTransmissao()
        {
            // Fallback branch, kept when the stored branch from Lista.Config is not among the
            // combo entries.
            Empresa = Fn.User.Empresas[0];

            // The second check reloads when the config exists but holds branch 0, unless a load is
            // already running.
            if (Lista.Config == null) Lista.AtualizaLista(Fn.User);
            if (Lista.Config.Empresa == 0 && !Lista.inProcess) Lista.AtualizaLista(Fn.User);

            InitializeComponent();

            // Handlers are detached so that filling the combos and setting their selections below
            // does not fire reloads before Empresa, Periodo and Folder are ready.
            cbEmpresas.SelectedIndexChanged -= new EventHandler(cbEmpresas_SelectedIndexChanged);
            cmbFiltroData.SelectedIndexChanged -= new EventHandler(cmbFiltroData_SelectedIndexChanged);
            cmbSituacaoNFe.SelectedIndexChanged -= new EventHandler(cmbSituacaoNFe_SelectedIndexChanged);

            Situacao = TpSituacao.Finalizadas;

            List<DropValue> lst = new List<DropValue>();
            lst.Add(new DropValue("Pendentes", 0));
            lst.Add(new DropValue("Autorizadas", 1));
            ClassesApoio.Fn.SetDataSource(cmbSituacaoNFe, lst);
            // Selection is by the string form of the enum, so "0" picks "Pendentes".
            cmbSituacaoNFe.SelectedValue = ((int)Situacao).ToString();

            List<DropValue> filiais = Fn.ListaFiliais();
            ClassesApoio.Fn.SetDataSource(cbEmpresas, filiais);
            cbEmpresas.SelectedValue = Lista.Config.Empresa.ToString();
            // When the stored branch is not in the list, the selection is null and Empresa stays
            // on the user's first branch.
            if (cbEmpresas.SelectedValue != null) Empresa = Fn.GetUser().GetEmpresa(Fn.CInt(cbEmpresas.SelectedValue));

            // Also assigns ListaPeriodo inside GetListaMovimentos. Both refer to the same list,
            // which the period handler later extends.
            ListaPeriodo = GetListaMovimentos();
            ClassesApoio.Fn.SetDataSource(cmbFiltroData, ListaPeriodo);

            Periodo = Lista.Config.DataInicio.ToString("dd/MM/yyyy");
            cmbFiltroData.SelectedValue = Periodo;
            // A stored start date that is not one of the listed month ids, such as a custom range
            // or an older month, falls back to the first day of the current month, which is always
            // listed.
            if (cmbFiltroData.SelectedValue == null)
            {
                Periodo = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).ToString("dd/MM/yyyy");
                cmbFiltroData.SelectedValue = Periodo;
            }

            cbEmpresas.SelectedIndexChanged += new EventHandler(cbEmpresas_SelectedIndexChanged);
            cmbFiltroData.SelectedIndexChanged += new EventHandler(cmbFiltroData_SelectedIndexChanged);
            cmbSituacaoNFe.SelectedIndexChanged += new EventHandler(cmbSituacaoNFe_SelectedIndexChanged);

            Folder = Peldedex.Business.NFe.NFeAux.GetFolders(Empresa.Codigo);

            // Only redraws from data already in Lista.Config.Dados. The server query itself waits
            // for OnLoad.
            RefreshGrid();
        }

        private void cbEmpresas_SelectedIndexChanged(object sender, EventArgs e)
        {
            var fil = Fn.CInt(cbEmpresas.SelectedValue);
            // Reselecting the same branch causes no reload.
            if (!fil.Equals(Empresa.Codigo))
            {
                Empresa = Peldedex.ClassesApoio.Fn.GetUser().GetEmpresa(Peldedex.ClassesApoio.Fn.CInt(cbEmpresas.SelectedValue));
                AtualizaLista(true);
            }
        }

        private void cmbSituacaoNFe_SelectedIndexChanged(object sender, EventArgs e)
        {
            var sit = (TpSituacao)Fn.CInt(cmbSituacaoNFe.SelectedValue);
            if (!Situacao.Equals(sit))
            {
                Situacao = sit;
                // The Transmitir button is offered only in Pendentes mode, since only that mode
                // lists notes without a final status.
                btnTransmitir.Visible = Situacao == TpSituacao.Finalizadas;
                AtualizaLista(true);
            }
        }

        private void cmbFiltroData_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Also stops re-entry. When a cancelled dialog sets SelectedValue back to the previous
            // period, that call lands here with an equal value and returns.
            if (Periodo.Equals(ClassesApoio.Fn.SetTexto(cmbFiltroData.SelectedValue))) return;

            var periodoAnterior = Periodo;
            Periodo = ClassesApoio.Fn.SetTexto(cmbFiltroData.SelectedValue);
            // "-1" is the "Adicionar Período" entry, which asks for a custom range instead of
            // filtering by month.
            if (ClassesApoio.Fn.CInt(cmbFiltroData.SelectedValue) == -1)
            {
                uiGetPeriodo frm = new uiGetPeriodo(false);
                if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    Periodo = frm.DataInicio.ToString("dd/MM/yyyy") + " a " + frm.DataFinal.ToString("dd/MM/yyyy");
                    // The id is compared case-insensitively, so a range picked twice gets no
                    // second entry. The method still goes on to reload with the range.
                    int pos = ListaPeriodo.FindIndex(c => c.getId.ToUpper().Equals(Periodo.ToUpper()));
                    if (pos == -1)
                    {
                        ListaPeriodo.Add(new DropValue(Periodo, Periodo));

                        // Refilling the list and selecting the new entry with the handler attached
                        // would re-enter this method, so it is detached around both.
                        cmbFiltroData.SelectedIndexChanged -= new EventHandler(cmbFiltroData_SelectedIndexChanged);
                        ClassesApoio.Fn.SetDataSource(cmbFiltroData, ListaPeriodo);
                        cmbFiltroData.SelectedValue = Periodo;
                        cmbFiltroData.SelectedIndexChanged += new EventHandler(cmbFiltroData_SelectedIndexChanged);
                        cmbFiltroData.Refresh();
                    }
                }
                else
                {
                    // Cancelling restores the previous period and skips the reload.
                    Periodo = periodoAnterior;
                    cmbFiltroData.SelectedValue = Periodo;
                    return;
                }
            }
            AtualizaLista(true);
        }

        private List<DropValue> ListaPeriodo { get; set; }

        private List<DropValue> GetListaMovimentos()
        {
            DateTime atual = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            DateTime proximo = atual.AddMonths(1);
            DateTime anterior = atual.AddMonths(-1);
            DateTime anterior2 = anterior.AddMonths(-1);
            DateTime anterior3 = anterior2.AddMonths(-1);

            ListaPeriodo = new List<DropValue>();
            ListaPeriodo.Add(new DropValue("Todos", "999"));
            ListaPeriodo.Add(new DropValue(ClassesApoio.Fn.DescricaoMes(proximo.Month) + "/" + proximo.ToString("yyyy"), proximo.ToString("dd/MM/yyyy")));
            ListaPeriodo.Add(new DropValue(ClassesApoio.Fn.DescricaoMes(atual.Month) + "/" + atual.ToString("yyyy"), atual.ToString("dd/MM/yyyy")));
            ListaPeriodo.Add(new DropValue(ClassesApoio.Fn.DescricaoMes(anterior.Month) + "/" + anterior.ToString("yyyy"), anterior.ToString("dd/MM/yyyy")));
            ListaPeriodo.Add(new DropValue(ClassesApoio.Fn.DescricaoMes(anterior2.Month) + "/" + anterior2.ToString("yyyy"), anterior2.ToString("dd/MM/yyyy")));
            ListaPeriodo.Add(new DropValue(ClassesApoio.Fn.DescricaoMes(anterior3.Month) + "/" + anterior3.ToString("yyyy"), anterior3.ToString("dd/MM/yyyy")));
            ListaPeriodo.Add(new DropValue("Adicionar Período", "-1"));
            return ListaPeriodo;
        }

        /// <summary>
        /// Copies one NFeData into row idx, matching cells by column Name, so the row must already
        /// exist. Any exception is swallowed, which can leave the row partly filled.
        /// </summary>
        private void UpdateRow(int idx, NFeData it)
        {
            try
            {
                GridListaDocumentos.Rows[idx].Cells[CheckColumn.Name].Value = it.Checked;
                GridListaDocumentos.Rows[idx].Cells[NFeCod.Name].Value = it.NFeCod;
                GridListaDocumentos.Rows[idx].Cells[NFEnr.Name].Value = it.NFeNr;
                GridListaDocumentos.Rows[idx].Cells[NFEdtEm.Name].Value = it.NFeDtEm;
                GridListaDocumentos.Rows[idx].Cells[NFEDest.Name].Value = it.NFeDest;
                GridListaDocumentos.Rows[idx].Cells[NFeTp.Name].Value = it.NFeTp;
                GridListaDocumentos.Rows[idx].Cells[NFEmod.Name].Value = it.NFeMod;
                GridListaDocumentos.Rows[idx].Cells[NFeStat.Name].Value = it.NFeStat;
                GridListaDocumentos.Rows[idx].Cells[NFeTot.Name].Value = it.NFeTot;

                // Erro holds the failure from the last transmission. It is prefixed to the
                // recipient cell, and that cell is painted red on white.
                if (!string.IsNullOrEmpty(it.Erro))
                {
                    GridListaDocumentos.Rows[idx].Cells[NFEDest.Name].Value = "[Erro] -" + it.NFeDest;
                    GridListaDocumentos.Rows[idx].Cells[NFEDest.Name].Style = new System.Windows.Forms.DataGridViewCellStyle()
                    {
                        BackColor = System.Drawing.Color.Red,
                        ForeColor = System.Drawing.Color.White
                    };
                }
            }
            catch (Exception) { }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The first OnLoad queries without opening its own wait display and then closes Wait.
            // Later OnLoad calls do not query again.
            if (first)
            {
                first = false;
                AtualizaLista(false);
                Wait.Close();
                Invalidate();
            }
        }

        /// <summary>
        /// Turns the combo state into the query config. Branch, date range and the user's ID are
        /// filled in, while model and status are fixed. Choosing Pendentes or Autorizadas therefore
        /// never changes the request: RefreshGrid does that split on the returned items.
        /// </summary>
        private ListaTransmissaoNFeConfig CriaConfig()
        {
            ListaTransmissaoNFeConfig cfg = new ListaTransmissaoNFeConfig() { userHash = ClassesApoio.Fn.User.ID };

            cfg.Empresa = ClassesApoio.Fn.CInt(cbEmpresas.SelectedValue);
            Periodo = ClassesApoio.Fn.SetTexto(Periodo);
            if (string.IsNullOrEmpty(Periodo)) Periodo = "999";
            if (Periodo.Contains(" a "))
            {
                // A range such as two dates joined by " a " is split into start and end. Spaces
                // are removed and the end date is stretched by AbsoluteEnd.
                string[] arrData = Periodo.Split(new string[] { " a " }, StringSplitOptions.RemoveEmptyEntries);
                string di = arrData[0];
                string df = arrData[1];
                cfg.DataInicio = Peldedex.ClassesApoio.Fn.SetDateTime(di.Replace(" ", string.Empty).Trim());
                cfg.DataFim = Fn.AbsoluteEnd(Peldedex.ClassesApoio.Fn.SetDateTime(df.Replace(" ", string.Empty).Trim()));
            }
            else
            {
                if (Periodo.Equals("999"))
                {
                    cfg.DataInicio = new DateTime(2000, 1, 1);
                    cfg.DataFim = Fn.AbsoluteEnd(DateTime.Now);
                }
                else
                {
                    // A month id is parsed, moved to day 1, and closed at the last day of that
                    // month. For example, February of a non-leap year runs from day 1 to
                    // AbsoluteEnd of day 28, which comes from AddMonths(1).AddDays(-1).
                    cfg.DataFim = Peldedex.ClassesApoio.Fn.SetDateTime(Periodo);
                    cfg.DataInicio = new DateTime(cfg.DataFim.Year, cfg.DataFim.Month, 1);
                    cfg.DataFim = Fn.AbsoluteEnd(cfg.DataInicio.AddMonths(1).AddDays(-1));
                }
            }
            cfg.Modelo = 0;
            cfg.Situacao = 999;

            cfg.SetNullables();
            return cfg;
        }

        /// <summary>
        /// Set after the first successful server check, so later reloads skip the check. Until a
        /// check succeeds, every call retries it.
        /// </summary>
        bool verificouServidor = false;

        /// <summary>
        /// Reloads Lista from the server with the current filters, then redraws. With wait set it
        /// shows the hourglass and wait message around the query.
        /// </summary>
        private void AtualizaLista(bool wait)
        {
            if (!verificouServidor)
            {
                if (!ServerRequest.VerificaConexaoServidor())
                {
                    Fn.msgBox("Não Foi Possível Conectar no Servidor! Tente Novamente!");
                    return;
                }
                verificouServidor = true;
            }

            // While another load is running, the call returns without querying or redrawing.
            if (Lista.inProcess) return;

            if (wait)
            {
                Fn.Hourglass(true);
                Wait.Show("Consultando Notas Fiscais...");
            }

            Lista.AtualizaLista(CriaConfig());
            // An error is shown only when nothing came back. Items returned together with an error
            // are displayed without a message.
            if (Lista.Config.Erro.Length > 0 && Lista.Config.Dados.Count == 0)
                Fn.msgBox("Falha ao Obter Listagem de Notas: " + Lista.Config.Erro + Environment.NewLine + "Tente novamente");

            RefreshGrid();

            if (wait)
            {
                Fn.Hourglass(false);
                Wait.Close();
            }
        }

        /// <summary>
        /// Casts the stored int status to the enum so both overloads share one rule.
        /// </summary>
        private bool isSituacaoFinal(int situacao)
        {
            GerenciaCapaNFe.status sit = (GerenciaCapaNFe.status)situacao;
            return isSituacaoFinal(sit);
        }

        /// <summary>
        /// The four statuses that count as final. They decide the grid mode filter, which actions
        /// the menu offers, and whether a distribution file may be made.
        /// </summary>
        private bool isSituacaoFinal(GerenciaCapaNFe.status situacao)
        {
            return (situacao == GerenciaCapaNFe.status.Autorizada ||
                    situacao == GerenciaCapaNFe.status.Cancelada ||
                    situacao == GerenciaCapaNFe.status.Denegada ||
                    situacao == GerenciaCapaNFe.status.Inutilizado);
        }

        /// <summary>
        /// Rebuilds every row from Lista.Config.Dados, keeping items with a non-zero NFeCod, the
        /// current branch, and the mode filter. Rows are added one at a time and filled by
        /// UpdateRow.
        /// </summary>
        private void RefreshGrid()
        {
            int idx = 0;
            try
            {
                try
                {
                    if (GridListaDocumentos.Rows != null) GridListaDocumentos.Rows.Clear();
                }
                catch (Exception) { }

                // The config and its list are created empty when missing, so the loop below and
                // the click handler find a list to read.
                if (Lista.Config == null) Lista.Config = new ListaTransmissaoNFeConfig() { userHash = ClassesApoio.Fn.User.ID };
                if (Lista.Config.Dados == null) Lista.Config.Dados = new List<NFeData>();

                foreach (var dl in Lista.Config.Dados)
                {
                    try
                    {
                        dl.SetNullables();
                        // NFeCod 0 marks an item with no code. Such items get no row, matching the
                        // click handler, which ignores rows whose code cell reads 0.
                        if (dl.NFeCod != 0 && dl.NFeEmit == Empresa.Codigo)
                        {
                            GerenciaCapaNFe.status sit = (GerenciaCapaNFe.status)dl.NFeCodStat;

                            bool oculta = true;
                            // In Pendentes mode a note is listed only when it is flagged NFeIsFin
                            // and its status is none of the final ones from isSituacaoFinal. Notes
                            // without NFeIsFin never appear in this mode. In Autorizadas mode only
                            // the final statuses are listed, whatever NFeIsFin holds.
                            if (Situacao == TpSituacao.Finalizadas)
                            {
                                oculta = isSituacaoFinal(sit);
                                if (!dl.NFeIsFin) oculta = true;
                            }
                            else
                            {
                                oculta = !isSituacaoFinal(sit);
                            }

                            // idx advances only after a row is really added, so it always matches the
                            // index UpdateRow writes to.
                            if (!oculta)
                            {
                                System.Windows.Forms.DataGridViewRow dr = new System.Windows.Forms.DataGridViewRow();
                                // Rows are made taller than the designer's row template height of
                                // 18.
                                dr.Height = 30;
                                GridListaDocumentos.Rows.Add(dr);
                                UpdateRow(idx, dl);
                                idx++;
                            }
                        }
                    }
                    catch (Exception) { }
                }

                GridListaDocumentos.Refresh();
            }
            catch (Exception ex)
            {
                // Failures outside the per-item catch are logged through Erro and reported to the
                // user.
                new Erro(ex, true);
                Fn.msgBox("Ocorreu um erro ao carregar a lista: " + ex.Message);
            }
        }

        private void GridListaDocumentos_CellContentClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            // Header clicks arrive with index -1 and are ignored.
            if (e.ColumnIndex > -1 && e.RowIndex > -1)
            {
                /* Checked*/
                if (GridListaDocumentos.Columns[e.ColumnIndex].Name.Equals(CheckColumn.Name))
                {
                    // The hidden NFeCod cell is the key back into Lista.Config.Dados. Toggling
                    // Checked there is what GetSelecionados reads later, and the row is then
                    // redrawn from that item.
                    int cod = Fn.CInt(GridListaDocumentos.Rows[e.RowIndex].Cells[NFeCod.Name].Value);
                    if (cod == 0) return;
                    var idx = Lista.Config.Dados.FindIndex(c => c.NFeCod.Equals(cod));
                    Lista.Config.Dados[idx].Checked = Lista.Config.Dados[idx].Checked ? false : true;
                    UpdateRow(e.RowIndex, Lista.Config.Dados[idx]);
                }

                /*Abre NFE*/
                if (GridListaDocumentos.Columns[e.ColumnIndex].Name.Equals(btnAbrirArquivo.Name))
                {
                    int cod = Fn.CInt(GridListaDocumentos.Rows[e.RowIndex].Cells[NFeCod.Name].Value);
                    if (cod == 0) return;
                    var idx = Lista.Config.Dados.FindIndex(c => c.NFeCod.Equals(cod));
                    if (idx == -1) return;

                    NFeData data = Lista.Config.Dados[idx];
                    // The option menu depends on this status. XML, DANFE and history are always
                    // offered. Distribution file, cancellation and correction letter are offered
                    // only for final statuses.
                    bool situacaoFinal = isSituacaoFinal(data.NFeCodStat);

                    uiGetOpcao frm = new uiGetOpcao(false);
                    frm.AddOpcao("Visualizar XML", "0");
                    frm.AddOpcao("Visualizar Danfe", "1");
                    frm.AddOpcao("Consultar Processamento", "2");

                    if (situacaoFinal)
                    {
                        frm.AddOpcao("Gerar XML Distribuição", "3");
                        frm.AddOpcao("Cancelar Nota", "5");
                        frm.AddOpcao("Emitir Carta Correção", "6");
                    }
                    
                    if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        var val = frm.SelectedValue;
                        int op = ClassesApoio.Fn.CInt(val.getId);

                        NFeServiceConfig cfg = null;
                        
                        // For a final status the XML and DANFE are requested with IsDistribuicao
                        // set.
                        if (op == 0) cfg = DownloadXML(cod, true, situacaoFinal);
                        if (op == 1) cfg = DownloadDanfe(cod, true, situacaoFinal);
                        if (op == 2)
                        {
                            cfg = ConsultarProcessamento(cod, true);
                            // The batch history from ConsultarProcessamento is shown in a
                            // scrolling message box, and the result is not opened as a file.
                            Peldedex.Formularios.MetroMessageBoxScroll.Show(Forms.MdiForm, cfg.xJust, "Histório Processamento NFe", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                            return;
                        }

                        if (op == 3)
                        {
                            GeraArquivoDistribuicao(data);
                            return;
                        }

                        if (op == 5)
                        {
                            CancelarNFe(data);
                            return;
                        }

                        if (op == 6)
                        {
                            GerarCartaCorrecao(data);
                            return;
                        }

                        // Reached only by options 0 and 1: the error is shown, or else the
                        // downloaded file is opened.
                        if (cfg.Erro.Length > 0) Fn.msgBox(cfg.Erro);
                        else Fn.AbrirArquivo(cfg.Arquivo);

                    }
                }
            }
        }

        /// <summary>
        /// Requests the plain XML. The transmission flow uses this overload, which leaves
        /// IsDistribuicao false.
        /// </summary>
        private GetXMLNFeConfig DownloadXML(int codigo, bool exibeWait)
        {
            return DownloadXML(codigo, exibeWait, false);
        }

        /// <summary>
        /// Requests a note's XML as JSON with UTF-8 and a 15 timeout, cleans the returned text,
        /// parses it, and saves it under Folder as "&lt;Chave&gt;.xml" (or "&lt;Codigo&gt;.xml"
        /// when the key is empty). On success Arquivo holds the full path. Otherwise Erro is set
        /// and Arquivo is empty.
        /// </summary>
        private GetXMLNFeConfig DownloadXML(int codigo, bool exibeWait, bool isDistribuicao)
        {
            GetXMLNFeConfig cfg = new GetXMLNFeConfig() { Codigo = codigo, userHash = Fn.User.ID, IsDistribuicao = isDistribuicao };
            cfg.SetNullables();

            // When Valida reports something, the config is returned without any server call.
            if (cfg.Valida().Length > 0)
            {
                cfg.SetNullables();
                return cfg;
            }

            if (exibeWait)
            {
                Fn.Hourglass(true);
                Wait.Show("Consultando Notas Fiscais...");
            }

            ServerRequest sr = new ServerRequest(cfg);
            sr.Encode = Encoding.UTF8;
            sr.SetTimeOut(15);

            var reponseJson = sr.GetJsonResponse(cfg);
            // An empty response takes its error text from the request object.
            if (reponseJson.Length == 0)
            {
                cfg.Erro = sr.Erro;
            }
            else cfg.LoadFromJson(reponseJson);

            if (exibeWait)
            {
                Fn.Hourglass(false);
                Wait.Close();
            }

            cfg.SetNullables();
            // Escaped quotes are undone, leftover backslashes dropped, and double quotes turned
            // into single ones. For example, version=\"1.0\" becomes version='1.0', which
            // XmlDocument still accepts as an attribute.
            cfg.XML = cfg.XML.Replace("\\\"", "\"");
            cfg.XML = cfg.XML.Replace("\\", "").Replace("\"", "'");
            // Cleared so that any failure below leaves no path for the caller to open.
            cfg.Arquivo = string.Empty;

            if (cfg.Erro.Length == 0)
            {
                XmlDocument xmlDoc = new XmlDocument();
                try
                {
                    xmlDoc.LoadXml(cfg.XML);
                    cfg.Arquivo = cfg.Chave.Length == 0 ? cfg.Codigo.ToString() : cfg.Chave;
                    cfg.Arquivo += ".xml";
                    FileInfo fi = new FileInfo(Folder.PastaDownloadNFeDest + "\\" + cfg.Arquivo);
                    if (!fi.Directory.Exists) fi.Directory.Create();
                    // An existing file with the same name is deleted before the new one is saved.
                    if (fi.Exists) Fn.ExcluiArquivo(fi.FullName);

                    cfg.Arquivo = fi.FullName;
                    xmlDoc.Save(cfg.Arquivo);
                }
                catch (Exception ex)
                {
                    cfg.Erro = "Falha ao Gerar o XML: " + ex.Message;
                }
            }

            return cfg;
        }

        /// <summary>
        /// Despite its return type, this asks no server. It lists every NFE_Lotes row for the note
        /// code, newest first, and appends one block per row to xJust for display.
        /// </summary>
        private GetDanfeNFeConfig ConsultarProcessamento(int codigo, bool exibeWait)
        {
            GetDanfeNFeConfig cfg = new GetDanfeNFeConfig() { Codigo = codigo, userHash = Fn.User.ID, IsDistribuicao = false };
            cfg.SetNullables();

            if (cfg.Valida().Length > 0)
            {
                cfg.SetNullables();
                return cfg;
            }

            if (exibeWait)
            {
                Fn.Hourglass(true);
                Wait.Show("Gerando PDF Danfe...");
            }
            
            DataTable dt = Fn.ExecuteDataTable("SELECT NumeroProtocolo, NumeroRecibo, NroChaveNF, DataGeracao, " +
                    "Mensagem, CaminhoArquivo FROM NFE_Lotes WHERE NroNotaFiscal = " + cfg.Codigo +
                    " order by DataGeracao DESC");

            // With no batch rows, xJust holds a "not transmitted yet" message instead.
            if (dt.Rows.Count == 0) cfg.xJust = "Esse Documento Ainda Não Foi Transmitido.";
            else
            {
                foreach (DataRow dr in dt.Rows)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine("===============================");
                    sb.AppendLine("Data: " + Peldedex.ClassesApoio.Fn.SetDateTime(dr["DataGeracao"]).ToString("dd/MM/yyyy HH:mm"));
                    sb.AppendLine("Chave NFe: " + Fn.GetString(dr, "NroChaveNF"));
                    sb.AppendLine("Nr. Recibo: " + Fn.GetString(dr, "NumeroRecibo"));
                    sb.AppendLine("Nr. Protocolo: " + Fn.GetString(dr, "NumeroProtocolo"));
                    sb.AppendLine("Mensagem: " + Fn.GetString(dr, "Mensagem"));
                    sb.AppendLine("Arquivo: " + Fn.GetString(dr, "CaminhoArquivo"));
                    // This ends each block with blank lines, separating the blocks in the message
                    // box.
                    sb.AppendLine(Environment.NewLine);
                    cfg.xJust += sb.ToString();
                }
            }
            if (exibeWait)
            {
                Fn.Hourglass(false);
                Wait.Close();
            }

            return cfg;
        }

        private GetDanfeNFeConfig DownloadDanfe(int codigo, bool exibeWait)
        {
            return DownloadDanfe(codigo, exibeWait, false);
        }

        /// <summary>
        /// Works in two stages. The JSON reply fills Arquivo with a source that a second
        /// ServerRequest downloads to "&lt;Chave or Codigo&gt;.pdf" under Folder. On success
        /// Arquivo becomes the path returned by DowloadFile.
        /// </summary>
        private GetDanfeNFeConfig DownloadDanfe(int codigo, bool exibeWait, bool isDistribuicao)
        {
            GetDanfeNFeConfig cfg = new GetDanfeNFeConfig() { Codigo = codigo, userHash = ClassesApoio.Fn.User.ID, IsDistribuicao = isDistribuicao };
            cfg.SetNullables();

            if (cfg.Valida().Length > 0)
            {
                cfg.SetNullables();
                return cfg;
            }

            if (exibeWait)
            {
                Fn.Hourglass(true);
                Wait.Show("Gerando PDF Danfe...");
            }

            ServerRequest sr = new ServerRequest(cfg);
            sr.Encode = Encoding.UTF8;
            sr.SetTimeOut(15);

            var reponseJson = sr.GetJsonResponse(cfg);
            if (reponseJson.Length == 0)
            {
                cfg.Erro = sr.Erro;
            }
            else cfg.LoadFromJson(reponseJson);

            cfg.SetNullables();
            cfg.XML = cfg.XML.Replace("\\\"", "\"");
            cfg.XML = cfg.XML.Replace("\\", "").Replace("\"", "'");

            // When the first stage failed or gave no source, no download happens and Arquivo is
            // cleared.
            if (cfg.Erro.Length == 0 && cfg.Arquivo.Length > 0)
            {
                sr = new ServerRequest(cfg.Arquivo);
                var name = cfg.Chave.Length == 0 ? cfg.Codigo.ToString() : cfg.Chave;
                name += ".pdf";
                FileInfo fi = new FileInfo(Folder.PastaDownloadNFeDest + "\\" + name);
                name = sr.DowloadFile(fi);
                // A download error replaces Erro and clears Arquivo. A success clears Erro.
                if (sr.Erro.Length > 0)
                {
                    cfg.Erro = sr.Erro;
                    cfg.Arquivo = string.Empty;
                }
                else
                {
                    cfg.Erro = string.Empty;
                    cfg.Arquivo = name;
                }
            }
            else cfg.Arquivo = string.Empty;

            if (exibeWait)
            {
                Fn.Hourglass(false);
                Wait.Close();
            }

            return cfg;
        }

        /// <summary>
        /// Builds and uploads the distribution XML for a note with a final status. NFeAux returns
        /// either a file path or an error text, both carried in data.Erro. A path leads to the
        /// stored XML record being updated and the file uploaded through UploadArquivosFiscais.
        /// </summary>
        private void GeraArquivoDistribuicao(NFeData data)
        {
            GerenciaCapaNFe.status sit = (GerenciaCapaNFe.status)data.NFeCodStat;
            bool situacaoFinal = isSituacaoFinal(sit);

            if (!situacaoFinal)
            {
                Fn.msgBox("A Nota Fiscal tem que estar autorizada!");
                return;
            }

            data.Erro = string.Empty;
            // The key is trimmed and stripped of spaces before it is used in the queries below.
            data.NFeChave = ClassesApoio.Fn.SetTexto(data.NFeChave).Trim().Replace(" ", string.Empty);
            var protocoloCte = Peldedex.ClassesApoio.Fn.GetData("select ProtocoloNFE from NFE_Capa where Chave = '" + EscapaSql(data.NFeChave) + "'", "ProtocoloNFE");
            // The protocol passed on comes from NroProtocolo of the NFE_Capa row with this key,
            // with its spaces removed.
            protocoloCte = Peldedex.ClassesApoio.Fn.GetData("select NroProtocolo from NFE_Capa where Chave = '" + EscapaSql(data.NFeChave) + "'", "NroProtocolo");
            protocoloCte = protocoloCte.Replace(" ", string.Empty).Trim();

            if (data.NFeChave.Length == 0)
            {
                Fn.msgBox("Necessário Informar a Chave da NFE!");
                return;
            }

            // An empty key, or one left empty after RemoveLetras, stops the method with a message.
            data.NFeChave = Peldedex.ClassesApoio.Fn.RemoveLetras(data.NFeChave, false, false);

            if (data.NFeChave.Length == 0)
            {
                Fn.msgBox("Chave Inválida!");
                return;
            }

            // Switches Empresa to the note's emitter for NFeAux. For a note listed in the grid,
            // NFeEmit already equals Empresa.Codigo, so this normally keeps the same branch.
            Empresa = ClassesApoio.Fn.GetUser().GetEmpresa(data.NFeEmit);

            ClassesApoio.Fn.Hourglass(true);
            Wait.Show("Gerando Arquvio de Distribuição...");
            NFeAux auxNFE = new NFeAux(Empresa);
            data.Erro = auxNFE.GeraArquivoDistribuição(data.NFeChave, protocoloCte);
            // An empty return is turned into an error message, so the check below always sees
            // text.
            if (data.Erro.Length == 0) data.Erro = "Não Foi Possível realizar a Consuta para Obter o XML da nota!";
            // Only a return naming an existing file counts as success. Any other text stays in
            // data.Erro and is shown.
            if (Fn.IsFile(data.Erro))
            {
                GetXMLNFeConfig cfg = new GetXMLNFeConfig();
                // Loads the stored XML record by note code. A failed load reports its error and
                // skips the upload.
                if (!cfg.Load(data.NFeCod))
                {
                    data.Erro = cfg.Erro;
                }
                else
                {
                    cfg.ArquivoDistribuicao = data.Erro;
                    data.Erro = string.Empty;
                    cfg.Arquivo = cfg.ArquivoDistribuicao;
                    cfg.LerXML(cfg.ArquivoDistribuicao);
                    // A cancelled record keeps its status, and any other is set to Autorizada.
                    if (cfg.Situacao != GerenciaCapaNFe.status.Cancelada) cfg.Situacao = GerenciaCapaNFe.status.Autorizada;
                    cfg.IsDistribuicao = true;
                    // The stored record (unless cancelled) is marked authorized and as distribution before the
                    // upload. An upload failure therefore leaves the local data already updated,
                    // which is what the message below tells the user.
                    cfg.Update();

                    Servicos.UploadArquivosFiscais uploadNFe = new Servicos.UploadArquivosFiscais(new FileInfo(cfg.ArquivoDistribuicao), Fn.User);
                    uploadNFe.Transmitir();
                    // An upload error keeps the remark that the files were already updated, since
                    // the record was saved before the upload.
                    if (uploadNFe.Config.Erro.Length > 0) data.Erro = uploadNFe.Config.Erro + ". Observação: Os Arquivos Foram Atualizados!";
                }
            }
            Fn.Hourglass(false);
            Wait.Close();

            if (!string.IsNullOrEmpty(data.Erro))
            {
                Fn.msgBox(data.Erro);
                return;
            }

            Fn.msgBox("Arquivo Gerado com Sucesso", "Carta de Correção", false);
        }

        /// <summary>
        /// Cancels a note through a SEFAZ event. Notes already marked Cancelada are rejected, and
        /// the list is reloaded only after a successful event.
        /// </summary>
        private void CancelarNFe(NFeData data)
        {
            GerenciaCapaNFe.status sit = (GerenciaCapaNFe.status)data.NFeCodStat;
            if (sit == GerenciaCapaNFe.status.Cancelada)
            {
                Fn.msgBox("Essa Nota Já se Encontra Cancelada!");
                return;
            }

            // Event form with code 110111. Event, key and protocol are locked, so the user only
            // fills the remaining event fields.
            uiEventosNFe frm = new uiEventosNFe("110111");
            frm.cmbEvento.Enabled = false;
            frm.txtChaveNFe.Enabled = false;
            frm.txtChaveNFe.Text = data.NFeChave;
            frm.txtNroProtocolo.Enabled = false;
            // Protocol prefilled from ProtocoloNFE of the NFE_Capa row with this key.
            frm.txtNroProtocolo.Text = Peldedex.ClassesApoio.Fn.GetData("select ProtocoloNFE from NFE_Capa where Chave = '" + EscapaSql(data.NFeChave) + "'", "ProtocoloNFE");
            if (frm.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;

            Empresa = ClassesApoio.Fn.GetUser().GetEmpresa(data.NFeEmit);

            Fn.Hourglass(true);
            Wait.Show("Transmitindo Evento SEFAZ...");
            // ProcessarEventos builds NFeAux from Empresa, which is why Empresa is set just before
            // this call.
            var cfg = ProcessarEventos(frm.Config);
            Fn.Hourglass(false);
            Wait.Close();

            if (!string.IsNullOrEmpty(cfg.Erro))
            {
                ClassesApoio.Fn.msgBox(cfg.Erro);
                return;
            }

            ClassesApoio.Fn.msgBox(cfg.xJust, "Cancelar Nota Fiscal", false);
            AtualizaLista(true);
        }

        /// <summary>
        /// Sends a correction-letter event (code 110110). No status check is made here, because the
        /// menu offers this option only for final statuses.
        /// </summary>
        private void GerarCartaCorrecao(NFeData data)
        {
            uiEventosNFe frm = new uiEventosNFe("110110");
            frm.cmbEvento.Enabled = false;
            frm.txtChaveNFe.Enabled = false;
            frm.txtChaveNFe.Text = data.NFeChave;

            if (frm.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;

            Empresa = ClassesApoio.Fn.GetUser().GetEmpresa(data.NFeEmit);

            Fn.Hourglass(true);
            Wait.Show("Transmitindo Evento SEFAZ...");
            var cfg = ProcessarEventos(frm.Config);
            Fn.Hourglass(false);
            Wait.Close();

            if (!string.IsNullOrEmpty(cfg.Erro))
            {
                ClassesApoio.Fn.msgBox(cfg.Erro);
                return;
            }

            ClassesApoio.Fn.msgBox(cfg.xJust, "Carta de Correção", false);
            AtualizaLista(true);
        }

        /// <summary>
        /// Sends one event and, if SEFAZ accepts it, asks the server to store its XML. On success
        /// cfg.xJust holds the server message followed by ": " and the raw SEFAZ return. On failure
        /// cfg.Erro holds the reason. Connection is checked on every call.
        /// </summary>
        private EventosNFe.NFeEventosConfig ProcessarEventos(EventosNFe.NFeEventosConfig cfg)
        {
            cfg.Erro = string.Empty;

            if (!ServerRequest.VerificaConexaoServidor())
            {
                cfg.Erro = "Não Foi Possível Conectar no Servidor! Tente Novamente!";
                return cfg;
            }

            Business.NFe.NFeAux nf = new Business.NFe.NFeAux(Empresa);
            var ret = string.Empty;

            // The send is chosen by the event: 110110 goes to EnviarEventoCCe, a cancellation to
            // EnviarEventoCancelamento, and 210200/210210/210220/210240 to EnviarEvento with the
            // numeric code. When more than one check matches, the later send replaces ret.
            if (cfg.Evento == "110110") ret = nf.NFe.EnviarEventoCCe(cfg.Motivo, cfg.Chave, cfg.Sequencia);
            if (cfg.IsCancelamento)
            {
                // A missing protocol is looked up in NFE_Capa by key.
                if (string.IsNullOrEmpty(cfg.NrProtocolo)) cfg.NrProtocolo = Peldedex.ClassesApoio.Fn.GetData("select ProtocoloNFE from NFE_Capa where Chave = '" + EscapaSql(cfg.Chave) + "'", "ProtocoloNFE");
                ret = nf.NFe.EnviarEventoCancelamento(cfg.Chave, cfg.NrProtocolo, cfg.Motivo);
            }

            if (cfg.Evento == "210200" || cfg.Evento == "210210" || cfg.Evento == "210220" || cfg.Evento == "210240")
            {
                ret = nf.EnviarEvento(Fn.CInt(cfg.Evento), cfg.Chave, cfg.Motivo, cfg.Sequencia);
            }

            // An empty return from every branch, including an unmatched event code, ends here as
            // an error.
            if (string.IsNullOrEmpty(ret))
            {
                cfg.Erro = "Erro: Não Foi Possível Processar o Evento!";
                return cfg;
            }

            // ProcessaRetornoSefaz may set cfg.Erro. Storage on the server is attempted only when
            // it stays empty.
            cfg.ProcessaRetornoSefaz(ret);
            if (cfg.Erro.Length == 0)
            {
                EventosNFe ev = new EventosNFe(Peldedex.ClassesApoio.Fn.User);
                ev.SetConfig(cfg);
                ev.Config.Empresa = Empresa.Codigo;

                ev.Config.Erro = ClassesApoio.Fn.SetTexto(ev.Config.Erro);
                ev.Config.xJust = ClassesApoio.Fn.SetTexto(ev.Config.xJust);

                ev.Config.Acao = EventosNFe.NFeEventosConfig.TpAcao.ArmazenarXML;

                // Cancellations use the cancellation store action, and all other events use
                // ArmazenarXML.
                if (cfg.IsCancelamento) ev.Config.Acao = EventosNFe.NFeEventosConfig.TpAcao.ArmazenarXMLCancelamento;

                EventosNFe.NFeEventosConfig retorno = new EventosNFe.NFeEventosConfig();

                ServerRequest client = new ServerRequest(ev);
                client.Encode = Encoding.UTF8;
                client.SetTimeOut(15);

                var reponseJson = client.GetJsonResponse(ev.Config);
                if (reponseJson.Length == 0)
                {
                    // With no server reply, TransmitirDepois is called on the event config and the
                    // request error is reported.
                    ev.Config.TransmitirDepois();
                    retorno.Erro = client.Erro;
                }
                else retorno.LoadFromJson(reponseJson);

                // A reply with neither error nor message counts as success with a default text.
                if (retorno.Erro.Length == 0 && retorno.xJust.Length == 0) retorno.xJust = "Evento Processado Com Sucesso!";

                if (retorno.Erro.Length > 0) cfg.Erro = "Falha ao Processar o Evento: " + retorno.Erro;
                else cfg.xJust = retorno.xJust + ": " + ret;
            }
            return cfg;
        }

        /// <summary>
        /// Returns every checked item in Lista.Config.Dados, including items RefreshGrid does not
        /// show for the current branch or mode.
        /// </summary>
        private List<NFeData> GetSelecionados()
        {
            List<NFeData> lst = new List<NFeData>();
            foreach (var it in Lista.Config.Dados)
                if (it.Checked) lst.Add(it);
            return lst;
        }

        /// <summary>
        /// Transmits the checked notes and reports the result. The order is: permission check,
        /// transmission, TransmiteArquivos, lot-number write, summary, reload, then copying
        /// per-note errors onto the reloaded items.
        /// </summary>
        private void btnTransmitir_Click(object sender, EventArgs e)
        {
            if (!ClassesApoio.Fn.User.getPermissaoApp(Permissao.PERMITE_EMITIR_NFE))
            {
                Fn.msgBox("Você não possui Permissão para executar essa ação [" + Permissao.PERMITE_EMITIR_NFE + "]");
                return;
            }

            var lst = GetSelecionados();
            if (lst.Count == 0)
            {
                Fn.msgBox("Necessário Selecionar as Notas Fiscais para Transmitir!");
                return;
            }

            ClassesApoio.Fn.Hourglass(true);
            Wait.Show("Iniciando a Transmissão das Notas. Aguarde...");

            var listaNotas = TransmitirNotas();
            uiVisualizaArquivos.TransmiteArquivos();
            // Writes the user's current NRO_ULT_LOTE_NFE value back to the Configuracao table
            // after the transmissions.
            UpdatNroLote();

            ClassesApoio.Fn.Hourglass(false);
            Wait.Close();
            string erro = string.Empty;
            foreach (var it in listaNotas)
                if (it.Erro.Length > 0) erro += it.xJust + Environment.NewLine + " - " + it.Erro + Environment.NewLine;

            if (erro.Length > 0)
            {
                erro = "Ocorreram Falhas ao Enviar os Documentos: " + Environment.NewLine + erro;
                Peldedex.Formularios.MetroMessageBoxScroll.Show(Forms.MdiForm, erro, "Falha Envio XML", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            else
            {
                ClassesApoio.Fn.msgBox("Transmissão Concluida com Sucesso!" + Environment.NewLine, "Transmissão Documentos", false);
            }

            // The reload rebuilds the rows. The loop below then copies each transmitted note's
            // error onto the item with the same code and clears all others, and the second
            // RefreshGrid paints those errors in red through UpdateRow.
            AtualizaLista(true);

            foreach (var dl in Lista.Config.Dados)
            {
                dl.Erro = string.Empty;
                int idx = -1;
                if (listaNotas.Count > 0) idx = listaNotas.FindIndex(c => c.Codigo.Equals(dl.NFeCod));
                if (idx == -1) continue;
                dl.Erro = listaNotas[idx].Erro;
            }

            RefreshGrid();
        }

        /// <summary>
        /// Works in two passes. The first downloads every checked note's XML and labels it. The
        /// second sends only the notes without a download error, each through a new FuncoesNFe, and
        /// puts the returned config back in its slot. Pauses add at least 1.5 s per note; three
        /// clean notes sleep 3 × (500 + 1000) ms = 4.5 s.
        /// </summary>
        private List<GetXMLNFeConfig> TransmitirNotas()
        {
            List<GetXMLNFeConfig> cfgLst = new List<GetXMLNFeConfig>();
            var lista = GetSelecionados();

            //Carrega os XML's local ou do servidor
            foreach (var it in lista)
            {
                Wait.Update("Preparando XML NF. " + it.NFeNr + " [" + it.NFeDest + "]");
                Thread.Sleep(500);
                var cfg = DownloadXML(it.NFeCod, false);
                cfg.xJust = it.NFeNr + " [" + it.NFeDest + "]";
                cfgLst.Add(cfg);
            }

            //Trasmite as Notas
            for (int i = 0; i < cfgLst.Count; i++)
            {
                var cfg = cfgLst[i];

                Wait.Update("Preparando NF. " + cfg.xJust);
                Thread.Sleep(1000);
                if (string.IsNullOrEmpty(cfg.Erro))
                {
                    FuncoesNFe funcoes = new FuncoesNFe();
                    cfg = funcoes.TransmitirNFeSefaz(cfg);
                    if (cfg.Erro.Length > 0)
                    {
                        // On a send failure, the error text is replaced by
                        // FuncoesNFe.MensagemErro.
                        cfg.Erro = funcoes.MensagemErro;
                        Wait.Update(cfg.Erro);
                        Thread.Sleep(1000);
                    }
                }
                else
                {
                    Wait.Update(cfg.Erro);
                    Thread.Sleep(500);
                }
                cfgLst[i] = cfg;
            }
            return cfgLst;
        }

        private void UpdatNroLote()
        {
            SQLCommand.ExecuteCommand("UPDATE Configuracao SET Valor = '" + EscapaSql(Convert.ToString(ClassesApoio.Fn.User.Config.Parametros.NRO_ULT_LOTE_NFE)) + "' WHERE Parametro = 'NRO_ULT_LOTE_NFE'");
        }

        /// <summary>
        /// Makes a value usable inside a single-quoted SQL literal by doubling quotes, so d'agua
        /// becomes d''agua. Null is treated as empty.
        /// </summary>
        private static string EscapaSql(string valor)
        {
            return (valor ?? string.Empty).Replace("'", "''");
        }

        private void btnRecarregar_Click(object sender, EventArgs e)
        {
            AtualizaLista(true);
        }

        /// <summary>
        /// Disposes the designer component container before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Designer layout. The placeholder combo items are replaced by SetDataSource in the
        /// constructor, and the hidden NFeCod column is the row key used by the click handler. The
        /// grid is added first so that its Fill docking takes the space left between the top and
        /// bottom panels. cmbSituacaoNFe gets its handler only in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            this.metroLabel2 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.cbEmpresas = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
            this.cmbFiltroData = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
            this.metroLabel1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.GridListaDocumentos = new ComponentFactory.Krypton.Toolkit.KryptonDataGridView();
            this.CheckColumn = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewCheckBoxColumn();
            this.NFeCod = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.NFEnr = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.NFEdtEm = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.NFEDest = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.NFeTp = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.NFEmod = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.NFeStat = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.NFeTot = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.btnAbrirArquivo = new System.Windows.Forms.DataGridViewButtonColumn();
            this.cmbSituacaoNFe = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
            this.metroLabel3 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.pnlBotton = new System.Windows.Forms.Panel();
            this.btnTransmitir = new Bootstrap.Control.Button();
            this.btnRecarregar = new Bootstrap.Control.Button();
            this.pnlTop = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.cbEmpresas)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbFiltroData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GridListaDocumentos)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbSituacaoNFe)).BeginInit();
            this.pnlBotton.SuspendLayout();
            this.pnlTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // metroLabel2
            // 
            this.metroLabel2.Location = new System.Drawing.Point(17, 9);
            this.metroLabel2.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.metroLabel2.Name = "metroLabel2";
            this.metroLabel2.Size = new System.Drawing.Size(125, 20);
            this.metroLabel2.TabIndex = 2;
            this.metroLabel2.Values.Text = "Selecione a Empresa:";
            // 
            // cbEmpresas
            // 
            this.cbEmpresas.DisplayMember = "Nome";
            this.cbEmpresas.DropDownWidth = 405;
            this.cbEmpresas.FormattingEnabled = true;
            this.cbEmpresas.Items.AddRange(new object[] {
            "Normal Combobox",
            "Item 2",
            "Item 3",
            "Item 4"});
            this.cbEmpresas.Location = new System.Drawing.Point(11, 33);
            this.cbEmpresas.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.cbEmpresas.MaxDropDownItems = 15;
            this.cbEmpresas.MinimumSize = new System.Drawing.Size(0, 22);
            this.cbEmpresas.Name = "cbEmpresas";
            this.cbEmpresas.Size = new System.Drawing.Size(405, 22);
            this.cbEmpresas.TabIndex = 15;
            this.cbEmpresas.TabStop = false;
            this.cbEmpresas.SelectedIndexChanged += new System.EventHandler(this.cbEmpresas_SelectedIndexChanged);
            // 
            // cmbFiltroData
            // 
            this.cmbFiltroData.DropDownWidth = 158;
            this.cmbFiltroData.FormattingEnabled = true;
            this.cmbFiltroData.Items.AddRange(new object[] {
            "Normal Combobox",
            "Item 2",
            "Item 3",
            "Item 4"});
            this.cmbFiltroData.Location = new System.Drawing.Point(422, 33);
            this.cmbFiltroData.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.cmbFiltroData.MaxDropDownItems = 15;
            this.cmbFiltroData.MinimumSize = new System.Drawing.Size(0, 22);
            this.cmbFiltroData.Name = "cmbFiltroData";
            this.cmbFiltroData.Size = new System.Drawing.Size(158, 22);
            this.cmbFiltroData.TabIndex = 16;
            this.cmbFiltroData.TabStop = false;
            this.cmbFiltroData.SelectedIndexChanged += new System.EventHandler(this.cmbFiltroData_SelectedIndexChanged);
            // 
            // metroLabel1
            // 
            this.metroLabel1.Location = new System.Drawing.Point(422, 9);
            this.metroLabel1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.metroLabel1.Name = "metroLabel1";
            this.metroLabel1.Size = new System.Drawing.Size(56, 20);
            this.metroLabel1.TabIndex = 17;
            this.metroLabel1.Values.Text = "Período:";
            // 
            // GridListaDocumentos
            // 
            this.GridListaDocumentos.AllowUserToAddRows = false;
            this.GridListaDocumentos.AllowUserToDeleteRows = false;
            this.GridListaDocumentos.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.NullValue = null;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Black;
            this.GridListaDocumentos.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.GridListaDocumentos.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.GridListaDocumentos.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.CheckColumn,
            this.NFeCod,
            this.NFEnr,
            this.NFEdtEm,
            this.NFEDest,
            this.NFeTp,
            this.NFEmod,
            this.NFeStat,
            this.NFeTot,
            this.btnAbrirArquivo});
            this.GridListaDocumentos.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GridListaDocumentos.Location = new System.Drawing.Point(0, 61);
            this.GridListaDocumentos.Margin = new System.Windows.Forms.Padding(4);
            this.GridListaDocumentos.MultiSelect = false;
            this.GridListaDocumentos.Name = "GridListaDocumentos";
            this.GridListaDocumentos.RowHeadersVisible = false;
            this.GridListaDocumentos.RowTemplate.Height = 18;
            this.GridListaDocumentos.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.GridListaDocumentos.ShowCellToolTips = false;
            this.GridListaDocumentos.Size = new System.Drawing.Size(884, 364);
            this.GridListaDocumentos.TabIndex = 131;
            this.GridListaDocumentos.TabStop = false;
            this.GridListaDocumentos.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.GridListaDocumentos_CellContentClick);
            // 
            // CheckColumn
            // 
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.NullValue = false;
            this.CheckColumn.DefaultCellStyle = dataGridViewCellStyle2;
            this.CheckColumn.FalseValue = "0";
            this.CheckColumn.HeaderText = "";
            this.CheckColumn.IndeterminateValue = "0";
            this.CheckColumn.Name = "CheckColumn";
            this.CheckColumn.TrueValue = "1";
            this.CheckColumn.Width = 30;
            // 
            // NFeCod
            // 
            this.NFeCod.DataPropertyName = "NFeCod";
            this.NFeCod.HeaderText = "NFeCod";
            this.NFeCod.Name = "NFeCod";
            this.NFeCod.ReadOnly = true;
            this.NFeCod.Visible = false;
            this.NFeCod.Width = 100;
            // 
            // NFEnr
            // 
            this.NFEnr.DataPropertyName = "NFEnr";
            this.NFEnr.HeaderText = "Nr";
            this.NFEnr.Name = "NFEnr";
            this.NFEnr.ReadOnly = true;
            this.NFEnr.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.NFEnr.Width = 70;
            // 
            // NFEdtEm
            // 
            this.NFEdtEm.DataPropertyName = "NFEdtEm";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle3.Format = "d";
            dataGridViewCellStyle3.NullValue = null;
            this.NFEdtEm.DefaultCellStyle = dataGridViewCellStyle3;
            this.NFEdtEm.HeaderText = "Dt Emi.";
            this.NFEdtEm.Name = "NFEdtEm";
            this.NFEdtEm.ReadOnly = true;
            this.NFEdtEm.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.NFEdtEm.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.NFEdtEm.Width = 80;
            // 
            // NFEDest
            // 
            this.NFEDest.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.NFEDest.DataPropertyName = "NFEDest";
            this.NFEDest.HeaderText = "Destinatário";
            this.NFEDest.Name = "NFEDest";
            this.NFEDest.ReadOnly = true;
            this.NFEDest.Width = 293;
            // 
            // NFeTp
            // 
            this.NFeTp.DataPropertyName = "NFeTp";
            this.NFeTp.HeaderText = "Tipo";
            this.NFeTp.Name = "NFeTp";
            this.NFeTp.ReadOnly = true;
            this.NFeTp.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.NFeTp.Width = 70;
            // 
            // NFEmod
            // 
            this.NFEmod.DataPropertyName = "NFEmod";
            this.NFEmod.HeaderText = "Série";
            this.NFEmod.Name = "NFEmod";
            this.NFEmod.ReadOnly = true;
            this.NFEmod.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.NFEmod.Width = 40;
            // 
            // NFeStat
            // 
            this.NFeStat.DataPropertyName = "NFeStat";
            this.NFeStat.HeaderText = "Status";
            this.NFeStat.Name = "NFeStat";
            this.NFeStat.ReadOnly = true;
            this.NFeStat.Width = 100;
            // 
            // NFeTot
            // 
            this.NFeTot.DataPropertyName = "NFeTot";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle4.Format = "N2";
            dataGridViewCellStyle4.NullValue = "0";
            this.NFeTot.DefaultCellStyle = dataGridViewCellStyle4;
            this.NFeTot.HeaderText = "Valor";
            this.NFeTot.Name = "NFeTot";
            this.NFeTot.ReadOnly = true;
            this.NFeTot.Width = 100;
            // 
            // btnAbrirArquivo
            // 
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle5.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.Color.Black;
            this.btnAbrirArquivo.DefaultCellStyle = dataGridViewCellStyle5;
            this.btnAbrirArquivo.HeaderText = "";
            this.btnAbrirArquivo.Name = "btnAbrirArquivo";
            this.btnAbrirArquivo.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.btnAbrirArquivo.Text = "+ Ações";
            this.btnAbrirArquivo.ToolTipText = "Executar Ações";
            this.btnAbrirArquivo.UseColumnTextForButtonValue = true;
            // 
            // cmbSituacaoNFe
            // 
            this.cmbSituacaoNFe.DropDownWidth = 155;
            this.cmbSituacaoNFe.FormattingEnabled = true;
            this.cmbSituacaoNFe.Items.AddRange(new object[] {
            "Normal Combobox",
            "Item 2",
            "Item 3",
            "Item 4"});
            this.cmbSituacaoNFe.Location = new System.Drawing.Point(586, 33);
            this.cmbSituacaoNFe.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.cmbSituacaoNFe.MaxDropDownItems = 15;
            this.cmbSituacaoNFe.MinimumSize = new System.Drawing.Size(0, 22);
            this.cmbSituacaoNFe.Name = "cmbSituacaoNFe";
            this.cmbSituacaoNFe.Size = new System.Drawing.Size(155, 22);
            this.cmbSituacaoNFe.TabIndex = 134;
            this.cmbSituacaoNFe.TabStop = false;
            // 
            // metroLabel3
            // 
            this.metroLabel3.Location = new System.Drawing.Point(586, 7);
            this.metroLabel3.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.metroLabel3.Name = "metroLabel3";
            this.metroLabel3.Size = new System.Drawing.Size(59, 20);
            this.metroLabel3.TabIndex = 135;
            this.metroLabel3.Values.Text = "Situação:";
            // 
            // pnlBotton
            // 
            this.pnlBotton.Controls.Add(this.btnTransmitir);
            this.pnlBotton.Controls.Add(this.btnRecarregar);
            this.pnlBotton.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBotton.Location = new System.Drawing.Point(0, 425);
            this.pnlBotton.Name = "pnlBotton";
            this.pnlBotton.Size = new System.Drawing.Size(884, 48);
            this.pnlBotton.TabIndex = 10;
            // 
            // btnTransmitir
            // 
            this.btnTransmitir.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(123)))), ((int)(((byte)(255)))));
            this.btnTransmitir.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(105)))), ((int)(((byte)(217)))));
            this.btnTransmitir.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnTransmitir.DrawBorder = true;
            this.btnTransmitir.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnTransmitir.ForeColor = System.Drawing.Color.AliceBlue;
            this.btnTransmitir.IsOutline = false;
            this.btnTransmitir.Location = new System.Drawing.Point(156, 8);
            this.btnTransmitir.Name = "btnTransmitir";
            this.btnTransmitir.Padding = new System.Windows.Forms.Padding(10, 19, 10, 19);
            this.btnTransmitir.Size = new System.Drawing.Size(136, 35);
            this.btnTransmitir.Style = Bootstrap.Control.StyleType.Primary;
            this.btnTransmitir.TabIndex = 134;
            this.btnTransmitir.Text = "Transmitir Sefaz";
            this.btnTransmitir.Click += new System.EventHandler(this.btnTransmitir_Click);
            // 
            // btnRecarregar
            // 
            this.btnRecarregar.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(23)))), ((int)(((byte)(162)))), ((int)(((byte)(184)))));
            this.btnRecarregar.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(23)))), ((int)(((byte)(162)))), ((int)(((byte)(184)))));
            this.btnRecarregar.DrawBorder = false;
            this.btnRecarregar.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnRecarregar.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnRecarregar.IsOutline = true;
            this.btnRecarregar.Location = new System.Drawing.Point(11, 7);
            this.btnRecarregar.Margin = new System.Windows.Forms.Padding(4);
            this.btnRecarregar.Name = "btnRecarregar";
            this.btnRecarregar.Padding = new System.Windows.Forms.Padding(14, 23, 14, 23);
            this.btnRecarregar.Size = new System.Drawing.Size(141, 35);
            this.btnRecarregar.Style = Bootstrap.Control.StyleType.Info;
            this.btnRecarregar.TabIndex = 133;
            this.btnRecarregar.Text = "Atualizar Lista";
            this.btnRecarregar.Click += new System.EventHandler(this.btnRecarregar_Click);
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.metroLabel2);
            this.pnlTop.Controls.Add(this.cbEmpresas);
            this.pnlTop.Controls.Add(this.metroLabel3);
            this.pnlTop.Controls.Add(this.cmbFiltroData);
            this.pnlTop.Controls.Add(this.cmbSituacaoNFe);
            this.pnlTop.Controls.Add(this.metroLabel1);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Location = new System.Drawing.Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(884, 61);
            this.pnlTop.TabIndex = 11;
            // 
            // uiListaNFeTransmissao
            // 
            this.ClientSize = new System.Drawing.Size(884, 473);
            this.Controls.Add(this.GridListaDocumentos);
            this.Controls.Add(this.pnlTop);
            this.Controls.Add(this.pnlBotton);
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Name = "uiListaNFeTransmissao";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Lista Notas Fiscais (NF-e / NFC-e)";
            ((System.ComponentModel.ISupportInitialize)(this.cbEmpresas)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbFiltroData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GridListaDocumentos)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbSituacaoNFe)).EndInit();
            this.pnlBotton.ResumeLayout(false);
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
