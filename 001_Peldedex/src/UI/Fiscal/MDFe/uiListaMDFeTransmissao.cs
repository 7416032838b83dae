/*
 * Shows a window that lists MDFe documents for the chosen company and period, and runs actions on
 * each document. The constructor fills the company and period combos. After that, the first
 * Resize, the refresh button and changes in either combo call AtualizaLista. It builds a
 * ListaTransmissaoMDFeConfig, fetches the list as JSON through ServerRequest and hands it to
 * RefreshGrid. The action button on a row opens a menu whose options depend on the document
 * status, and the choice goes to TransmitirMDFe, EncerrarMDFe, CancelarMDFe, ConsultarSituacaoMDFe
 * or ExecutarAcao. The config each call returns replaces the cached entry in Config.Dados and
 * repaints the row, and XML from the server is written to disk by SalvaXML under the paths in
 * Folder.
 */
namespace Peldedex.UI.Fiscal.MDFe {
    using Bootstrap.Control;
    using ComponentFactory.Krypton.Toolkit;
    using Peldedex.Business.Cadastros;
    using Peldedex.Business.NFe;
    using static Peldedex.Business.NFe.MDFe;
    using Peldedex.ClassesApoio;
    using Peldedex.Servicos;
    using static Peldedex.Servicos.AcoesMDFe;
    using static Peldedex.Servicos.ListaTransmissaoMDFe;
    using global::NFe;
    using global::NFe.Components;
    using global::NFe.Settings;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml;

    public partial class uiListaMDFeTransmissao : KryptonForm {  
        /// <summary>
        /// Empresa starts as the user's first company, and Config is seeded with the user hash; the
        /// combo handler and AtualizaLista replace both later. Folder is looked up only here, from
        /// that first company.
        /// </summary>
        public uiListaMDFeTransmissao() {
            Empresa = Fn.User.Empresas[0];
            Config = new ListaTransmissaoMDFeConfig { userHash = Fn.User.ID };
            InitializeComponent();
            // InitializeComponent wires both SelectedIndexChanged handlers, so they are detached
            // while the combos are bound and preselected. Otherwise each of these assignments
            // would fire a handler and start a server query during construction.
            cbEmpresas.SelectedIndexChanged -= cbEmpresas_SelectedIndexChanged;
            cmbFiltroData.SelectedIndexChanged -= cmbFiltroData_SelectedIndexChanged;

            List<DropValue> filiais = Fn.ListaFiliais();
            Fn.SetDataSource(cbEmpresas, filiais);
            cbEmpresas.SelectedValue = Empresa.Codigo.ToString();
            ListaPeriodo = GetListaMovimentos();
            Fn.SetDataSource(cmbFiltroData, ListaPeriodo);
            // The default period is the first day of the current month in dd/MM/yyyy, the same
            // value format GetListaMovimentos gives each month entry, so this selection matches
            // the current-month item.
            Periodo = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).ToString("dd/MM/yyyy");
            cmbFiltroData.SelectedValue = Periodo;
            // The handlers are reattached only after both initial selections are in place.
            cbEmpresas.SelectedIndexChanged += cbEmpresas_SelectedIndexChanged;
            cmbFiltroData.SelectedIndexChanged += cmbFiltroData_SelectedIndexChanged;
            Folder = NFeAux.GetFolders(Empresa.Codigo);
        }

        /// <summary>
        /// Retorna ou Seta os diretórios de Transmissão de arquivos Fiscais
        /// </summary>
        public FolderInfo Folder { get; set; }
        /// <summary>
        /// Retorna ou Seta a Empresa Emissora das NFe
        /// </summary>
        public Peldedex.Business.Cadastros.Empresa Empresa { get; set; }
        /// <summary>
        /// Retorna ou Seta um objeto de configuração para as operações da Nota Fiscal do MDFe
        /// </summary>
        public ListaTransmissaoMDFeConfig Config { get; set; }
        /// <summary>
        /// Retorna ou Seta o Periodo da Pesquisa 
        /// </summary>
        public string Periodo { get; set; }

        #region Eventos da Tela

        /// <summary>
        /// Reloads only when the selected code differs from the current Empresa, so reselecting the
        /// same company causes no query.
        /// </summary>
        private void cbEmpresas_SelectedIndexChanged(object sender, EventArgs e) {            
            if (!Fn.CInt(cbEmpresas.SelectedValue).Equals(Empresa.Codigo)) {
                Empresa = Fn.GetUser().GetEmpresa(Fn.CInt(cbEmpresas.SelectedValue));
                AtualizaLista();
            }
        }

        private void cmbFiltroData_SelectedIndexChanged(object sender, EventArgs e) {
            // Returning early when the value equals Periodo keeps reselections made by code, such
            // as the restore after a cancelled dialog, from reloading the list.
            if (Periodo.Equals(Fn.SetTexto(cmbFiltroData.SelectedValue))) return;
            // The old value is kept so it can be restored if the custom-range dialog is cancelled.
            string periodoAnterior = Periodo;
            Periodo = Fn.SetTexto(cmbFiltroData.SelectedValue);
            // -1 is the value of the Adicionar Período entry; any other choice goes straight to
            // the reload at the end.
            if (Fn.CInt(cmbFiltroData.SelectedValue) == -1) {
                uiGetPeriodo f = new uiGetPeriodo(false);
                if (f.ShowDialog() == DialogResult.OK) {
                    // The range text is start + " a " + end, each in dd/MM/yyyy; AtualizaLista
                    // splits on that same separator to get back the two dates.
                    Periodo = f.DataInicio.ToString("dd/MM/yyyy") + " a " + f.DataFinal.ToString("dd/MM/yyyy");
                    // A range is added only if no entry already has the same id, compared without
                    // regard to case; a repeated range is not added again but is still queried
                    // below.
                    int idx = ListaPeriodo.FindIndex(c => c.getId.ToUpper().Equals(Periodo.ToUpper()));
                    if (idx == -1) {
                        ListaPeriodo.Add(new DropValue(Periodo, Periodo));
                        // The handler is detached so that rebinding and selecting the new range by
                        // code does not run this handler again and reload twice.
                        cmbFiltroData.SelectedIndexChanged -= cmbFiltroData_SelectedIndexChanged;
                        Fn.SetDataSource(cmbFiltroData, ListaPeriodo);
                        cmbFiltroData.SelectedValue = Periodo;
                        cmbFiltroData.SelectedIndexChanged += cmbFiltroData_SelectedIndexChanged;
                        cmbFiltroData.Refresh();
                    }
                } else {
                    // On cancel, the previous period and its selection are restored with the
                    // handler detached, and the method returns without querying.
                    Periodo = periodoAnterior;
                    cmbFiltroData.SelectedIndexChanged -= cmbFiltroData_SelectedIndexChanged;
                    cmbFiltroData.SelectedValue = Periodo;
                    cmbFiltroData.SelectedIndexChanged += cmbFiltroData_SelectedIndexChanged;
                    return;
                }
            }
            AtualizaLista();
        }

        private List<DropValue> ListaPeriodo { get; set; }

        /// <summary>
        /// Builds the fixed period entries, each month shown as name/year and valued by its first
        /// day in dd/MM/yyyy. With current month M the order is M+1, M, M-1, M-2, M-3. AddMonths
        /// carries the year, so when M is January the next entry is February of the same year and
        /// the last three are December, November and October of the year before.
        /// </summary>
        private List<DropValue> GetListaMovimentos() {
            DateTime mesAtual = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            DateTime mesProximo = mesAtual.AddMonths(1);
            DateTime mesAnterior = mesAtual.AddMonths(-1);
            DateTime mesAnterior2 = mesAnterior.AddMonths(-1);
            DateTime mesAnterior3 = mesAnterior2.AddMonths(-1);
            ListaPeriodo = new List<DropValue>();
            // "999" is the value that AtualizaLista reads as the widest range, from the year 2000
            // up to now.
            ListaPeriodo.Add(new DropValue("Todos", "999"));
            ListaPeriodo.Add(new DropValue(Fn.DescricaoMes(mesProximo.Month) + "/" + mesProximo.ToString("yyyy"), mesProximo.ToString("dd/MM/yyyy")));
            ListaPeriodo.Add(new DropValue(Fn.DescricaoMes(mesAtual.Month) + "/" + mesAtual.ToString("yyyy"), mesAtual.ToString("dd/MM/yyyy")));
            ListaPeriodo.Add(new DropValue(Fn.DescricaoMes(mesAnterior.Month) + "/" + mesAnterior.ToString("yyyy"), mesAnterior.ToString("dd/MM/yyyy")));
            ListaPeriodo.Add(new DropValue(Fn.DescricaoMes(mesAnterior2.Month) + "/" + mesAnterior2.ToString("yyyy"), mesAnterior2.ToString("dd/MM/yyyy")));
            ListaPeriodo.Add(new DropValue(Fn.DescricaoMes(mesAnterior3.Month) + "/" + mesAnterior3.ToString("yyyy"), mesAnterior3.ToString("dd/MM/yyyy")));
            // "-1" makes the period handler open the custom-range dialog instead of filtering.
            ListaPeriodo.Add(new DropValue("Adicionar Período", "-1"));
            return ListaPeriodo;
        }

        /// <summary>
        /// Writes one MDFeData into an existing grid row, addressing cells by column name so
        /// designer column order does not matter. idx is a grid row index, not an index into
        /// Config.Dados.
        /// </summary>
        private void UpdateRow(int idx, MDFeData it) {
            GridListaDocumentos.Rows[idx].Cells[MDFeCod.Name].Value = it.Cod;
            GridListaDocumentos.Rows[idx].Cells[MDFenr.Name].Value = it.Nro;            
            GridListaDocumentos.Rows[idx].Cells[MDFEdtEm.Name].Value = it.DtEm; 
            GridListaDocumentos.Rows[idx].Cells[MDFeDescEmit.Name].Value = it.xEmit;
            GridListaDocumentos.Rows[idx].Cells[MDFeDescMod.Name].Value = it.xMod;
            GridListaDocumentos.Rows[idx].Cells[MDFEStat.Name].Value = it.xSit;
            // A record with Erro text gets its emitter cell prefixed and painted red; the status
            // cell is colored separately below.
            if (!string.IsNullOrEmpty(it.Erro)) {
                GridListaDocumentos.Rows[idx].Cells[MDFeDescEmit.Name].Value = "[Erro] -" + it.xEmit;
                GridListaDocumentos.Rows[idx].Cells[MDFeDescEmit.Name].Style = new DataGridViewCellStyle { BackColor = Color.Red, ForeColor = Color.White };
            }
            // Only Autorizado (green) and Erro (red) get a status color; every other status keeps
            // the grid's default style.
            StatusMDFe s = (StatusMDFe)it.cSit;
            if (s == StatusMDFe.Autorizado) GridListaDocumentos.Rows[idx].Cells[MDFEStat.Name].Style = new DataGridViewCellStyle { BackColor = Color.LightGreen, ForeColor = Color.Black };
            if (s == StatusMDFe.Erro ) GridListaDocumentos.Rows[idx].Cells[MDFEStat.Name].Style = new DataGridViewCellStyle { BackColor = Color.Red, ForeColor = Color.White };
        }

        private void btnAtualizar_Click(object sender, EventArgs e) {
            AtualizaLista();
        }

        /// <summary>
        /// Cleared on the first Resize, so the initial load runs once, while the form is first laid
        /// out, and without the wait window.
        /// </summary>
        bool first = true;
        private void userListaNFeTransmissao_Resize(object sender, EventArgs e) {
            if (first) {
                first = false;
                AtualizaLista(false);
            }
        }

        /// <summary>
        /// The server connection check repeats until it succeeds once; later reloads skip it.
        /// </summary>
        bool verificouServidor = false;
        /// <summary>
        /// Rebuilds Config from the combo values and Periodo, requests the list and redraws the
        /// grid. wait controls the hourglass and the Wait window, which are opened and closed as a
        /// pair. A failed connection check returns before either is shown.
        /// </summary>
        private void AtualizaLista(bool wait = true) {
            if (!verificouServidor) {
                if (!ServerRequest.VerificaConexaoServidor()) {
                    Fn.msgBox("Não Foi Possível Conectar no Servidor! Tente Novamente!");
                    return;
                }
                verificouServidor = true;
            }
            if (wait) {
                Fn.Hourglass(true);
                Wait.Show("Consultando Notas Fiscais...");
            }
            // A new config is built on each call, so earlier results and errors in Config.Dados
            // and Config.Erro are dropped.
            Config = new ListaTransmissaoMDFeConfig { userHash = Fn.User.ID };            
            Config.Empresa = Fn.CInt(cbEmpresas.SelectedValue);
            Periodo = Fn.SetTexto(Periodo);
            // An empty period falls back to "999", the all-periods value.
            if (string.IsNullOrEmpty(Periodo)) Periodo = "999";
            // A custom range "start a end" is split into its two dates, and spaces are stripped
            // from each part before it is read.
            if (Periodo.Contains(" a ")) {
                string[] parts = Periodo.Split(new string[] { " a " }, StringSplitOptions.RemoveEmptyEntries);
                string di = parts[0];
                string df = parts[1];
                Config.DataInicio = Fn.SetDateTime(di.Replace(" ", string.Empty).Trim());
                Config.DataFim = Fn.SetDateTime(df.Replace(" ", string.Empty).Trim());
            } else {
                if (Periodo.Equals("999")) {
                    Config.DataInicio = new DateTime(2000, 1, 1);
                    Config.DataFim = Fn.AbsoluteEnd(DateTime.Now);
                } else {
                    // A month value is its first day. DataInicio becomes day 1 of that month, and
                    // DataFim the last day, found by adding one month and subtracting one day,
                    // then passed through Fn.AbsoluteEnd. For a February value in a leap year this
                    // gives day 1 to day 29.
                    Config.DataFim = Fn.SetDateTime(Periodo);
                    Config.DataInicio = new DateTime(Config.DataFim.Year, Config.DataFim.Month, 1);
                    Config.DataFim = Fn.AbsoluteEnd(Config.DataInicio.AddMonths(1).AddDays(-1));
                }
            }
            Config.Modelo = 0;
            Config.Situacao = -1;
            Config.SetNullables();
            ServerRequest req = new ServerRequest(Config);
            req.Encode = System.Text.Encoding.UTF8;
            req.SetTimeOut(15);
            string json = req.GetJsonResponse(Config);
            // An empty response keeps the request's error text; otherwise the config is filled
            // from the JSON.
            if (json.Length == 0) {
                Config.Erro = req.Erro;
            } else Config.LoadFromJson(json);
            // The failure message appears only when nothing was loaded; an error that arrives
            // together with data is not shown.
            if (Config.Erro.Length > 0 && Config.Dados.Count == 0) Fn.msgBox("Falha ao Obter Listagem de Notas: " + Config.Erro + Environment.NewLine + "Tente novamente");
            // Every loaded record starts unchecked.
            foreach (var it in Config.Dados) it.Checked = false;
            RefreshGrid();
            if (wait) {
                Fn.Hourglass(false);
                Wait.Close();
            }
        }

        /// <summary>
        /// Clears the grid and rebuilds it from Config.Dados. A record is shown only if its Cod is
        /// non-zero, its Emit matches the selected Empresa, and its status is neither Encerrado nor
        /// Cancelado. So grid rows and Config.Dados entries do not line up by index, and idx counts
        /// only the rows added.
        /// </summary>
        private void RefreshGrid() {
            int idx = 0;
            if (GridListaDocumentos.Rows != null) GridListaDocumentos.Rows.Clear();
            foreach (var it in Config.Dados) {
                if (it.Cod != 0 && it.Emit == Empresa.Codigo ) {
                    StatusMDFe s = (StatusMDFe)it.cSit;
                    bool oculta = (s == StatusMDFe.Encerrado || s == StatusMDFe.Cancelado);
                    if (!oculta) {
                        DataGridViewRow row = new DataGridViewRow();
                        row.Height = 30;
                        // The row must be in the grid before UpdateRow runs, because UpdateRow
                        // reaches it by index.
                        GridListaDocumentos.Rows.Add(row);
                        UpdateRow(idx, it);
                        idx++;
                    }
                }
            }
            GridListaDocumentos.Refresh();
        }

        /// <summary>
        /// Handles clicks in the action button column only; header clicks (index -1) and other
        /// columns are ignored. The record is found in Config.Dados by the Cod in the hidden
        /// MDFeCod column, since grid and list indexes differ.
        /// </summary>
        private void GridListaDocumentos_CellContentClick(object sender, DataGridViewCellEventArgs e) {
            if (e.ColumnIndex > -1 && (e.RowIndex > -1)) {           
                if (GridListaDocumentos.Columns[e.ColumnIndex].Name == btnAbrirArquivo.Name) {
                    int cod = Fn.CInt(GridListaDocumentos.Rows[e.RowIndex].Cells[MDFeCod.Name].Value);
                    if (cod == 0) return;
                    MDFeData fc = new MDFeData();
                    int rowIdx = -1;
                    // If no entry has this Cod, fc stays a new empty MDFeData and rowIdx stays -1.
                    if (Config.Dados.Count > 0) rowIdx = Config.Dados.FindIndex(c => c.Cod.Equals(cod));
                    if (rowIdx != -1) fc = Config.Dados[rowIdx];
                    StatusMDFe s = (StatusMDFe)fc.cSit;
                    // Erro or Salvo documents get transmission and XML. Enviado ones get
                    // authorization retrieval; other statuses get Danfe, plus closing and
                    // cancelling as their status allows. Every non-Erro, non-Salvo document also
                    // gets XML and a SEFAZ status query. Each option id is later cast to TpAcao,
                    // except -1, which means transmit.
                    uiGetOpcao f = new uiGetOpcao(false);
                    if (s == StatusMDFe.Erro || s == StatusMDFe.Salvo) {
                        f.AddOpcao("Transmitir SEFAZ", -1);
                        f.AddOpcao("Visualizar XML", 8);
                    } else {
                        if (s == StatusMDFe.Enviado) {
                            f.AddOpcao("Obter Autorização MDFe", 7);
                        } else {
                            f.AddOpcao("Visualizar Danfe", 6);
                            if (s != StatusMDFe.Encerrado)f.AddOpcao("Encerrar MDFe", 5);
                            if (s != StatusMDFe.Cancelado) f.AddOpcao("Cancelar MDFe", 4);
                        }
                        f.AddOpcao("Visualizar XML", 2);
                        f.AddOpcao("Consultar Situação SEFAZ",11);                        
                    }
                    if (f.ShowDialog() == DialogResult.OK) {
                        DropValue op = f.SelectedValue;
                        // The action config is built from the cached record and set to this Cod;
                        // each branch below replaces it with the config the service call returns.
                        AcoesMDFeConfig data = new AcoesMDFeConfig(fc);
                        data.Codigo = cod;
                        // Transmission shows its own wait window, because TransmitirMDFe asks
                        // ExecutarAcao not to.
                        if (Fn.CInt(op.getId) == -1) {
                            Fn.Hourglass(true);
                            Wait.Show("Aguarde. Processando Informações...");
                            data = TransmitirMDFe(data);
                            fc = data.CriaMDFeData(fc);
                            // The returned state replaces the cached record and repaints this row
                            // before any error is shown, so a failed attempt also shows in the
                            // row.
                            Config.Dados[rowIdx] = fc;
                            UpdateRow(e.RowIndex, fc);
                            Fn.Hourglass(false);
                            Wait.Close();
                            if (data.Erro.Length > 0) {
                                Fn.msgBox(data.Erro);
                                return;
                            }
                            // Erro doubles as the message text: on authorization it is set to the
                            // justification plus the protocol number, then passed to the titled
                            // message call.
                            if (data.Situacao == StatusMDFe.Autorizado) data.Erro = data.xJust + " Protocolo Nr. [" + data.NumeroProtocolo + "]";
                            Fn.msgBox(data.Erro, "Transmissão MDFe", false);
                        } else {
                            data.Acao = (AcoesMDFeConfig.TpAcao)Fn.CInt(op.getId);
                            // Closing needs a confirmation plus the unloading municipality and
                            // state; backing out of either prompt returns with nothing changed.
                            if (data.Acao == AcoesMDFeConfig.TpAcao.GerarXMLEncerramento) {
                                if (!Fn.Confirma("Confirma o ENCERRAMENTO do MDFe " + data.Chave + "?", "Encerrar MDFe")) return;
                                uiSelecionaMunicipio f2 = new uiSelecionaMunicipio();
                                if (f2.ShowDialog() != DialogResult.OK) return;
                                data.cMunDescarga = Fn.CInt(f2.GetMunicipio().getId);
                                data.cUFDescarga = Fn.CInt(f2.GetUF().getId);
                                data = EncerrarMDFe(data);
                                fc = data.CriaMDFeData(fc);
                                Config.Dados[rowIdx] = fc;
                                UpdateRow(e.RowIndex, fc);
                                if (data.Erro.Length > 0) {
                                    Fn.msgBox(data.Erro);
                                    return;
                                }
                                if (data.Situacao == StatusMDFe.Encerrado) data.Erro = "Documento Encerrado com sucesso!";
                                Fn.msgBox(data.Erro, "Transmissão MDFe", false);
                            } else if (data.Acao == AcoesMDFeConfig.TpAcao.GerarXMLCancelamento) {
                                // Cancelling needs a confirmation and a justification typed into
                                // uiCancelarMDFe, whose text goes into xJust.
                                if (!Fn.Confirma("Confirma o CANCELAMENTO do MDFe " + data.Chave + "?", "Cancelar Documento")) return;
                                uiCancelarMDFe f2 = new uiCancelarMDFe();
                                if (f2.ShowDialog() != DialogResult.OK) return;
                                data.xJust = Fn.SetTexto(f2.txtJustificativa.Text);
                                data = CancelarMDFe(data);
                                fc = data.CriaMDFeData(fc);
                                Config.Dados[rowIdx] = fc;
                                UpdateRow(e.RowIndex, fc);
                                if (data.Erro.Length > 0) {
                                    Fn.msgBox(data.Erro);
                                    return;
                                }
                                if (data.Situacao == StatusMDFe.Cancelado) data.Erro = "Documento Cancelado com sucesso!";
                                Fn.msgBox(data.Erro, "Transmissão MDFe", false);
                            } else if (data.Acao == AcoesMDFeConfig.TpAcao.ConsultarSituacaoSEFAZ) {
                                // Without a stored key, the uiCancelarMDFe dialog is reused and
                                // relabelled to ask for the access key. This branch never updates
                                // the cached record or the grid row.
                                if (string.IsNullOrEmpty(data.Chave)) {
                                    uiCancelarMDFe f2 = new uiCancelarMDFe();
                                    f2.Text = "Obter Chave Acesso";
                                    f2.lblJustificativa.Text = "Informe a Chave de Acesso do MDFe:";
                                    if (f2.ShowDialog() != DialogResult.OK) return;
                                    data.Chave = f2.txtJustificativa.Text;
                                }
                                data = ConsultarSituacaoMDFe(data);
                                if (data.Erro.Length > 0) Fn.msgBox(data.Erro,"Consultar Situação SEFAZ",false);
                            } else { 
                                // Other options go through the generic Web API call, and the row
                                // is updated before the result is checked.
                                data = ExecutarAcao(data);
                                fc = data.CriaMDFeData(fc);
                                Config.Dados[rowIdx] = fc;
                                UpdateRow(e.RowIndex, fc);
                                if (data.Acao == AcoesMDFeConfig.TpAcao.DownloadDanfePDF) {
                                    if (data.Erro.Length > 0) {
                                        Fn.msgBox(data.Erro);
                                        return;
                                    }
                                    // The Danfe file path returned in Arquivo is opened by
                                    // starting iexplore.exe with it.
                                    System.Diagnostics.Process.Start("iexplore.exe", data.Arquivo);
                                    return;
                                }
                                // XML results are written by SalvaXML to its default file and then
                                // opened. A returned path starting with ERRO becomes the error
                                // shown below.
                                if (data.Acao == AcoesMDFeConfig.TpAcao.GerarXML || data.Acao == AcoesMDFeConfig.TpAcao.ObterXMLAssinado || data.Acao == AcoesMDFeConfig.TpAcao.DownloadXML) {
                                    if (data.Erro.Length == 0) {
                                        data.Arquivo = SalvaXML(data.XML, string.Empty);
                                        if (data.Arquivo.ToUpper().StartsWith("ERRO")) data.Erro = data.Arquivo;
                                        else System.Diagnostics.Process.Start("iexplore.exe", data.Arquivo);
                                    }
                                }
                                if (data.Erro.Length > 0) {
                                    Fn.msgBox(data.Erro);
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Executa uma Ação do MDFe na Web API, com um objeto de configuração com valores predefinidos
        /// </summary>
        /// <param name="codigoMDFe">Código do MDFe</param>
        /// <param name="acao">Ação a ser executada</param>
        /// <param name="exibeWait">Define se deve exibir a tela de Wait da aplicação</param>
        /// <returns>Retorna o objeto de configuração das Requisições da MDFe </returns>
        private AcoesMDFeConfig ExecutarAcao(int codigoMDFe, AcoesMDFeConfig.TpAcao acao, bool exibeWait = true) {
            // Builds a request config for one document and action, then delegates to the overload
            // below.
            AcoesMDFeConfig cfg = new AcoesMDFeConfig {
                Codigo = codigoMDFe,
                userHash = Fn.User.ID,
                Acao = acao
            };
            return ExecutarAcao(cfg, exibeWait);
        }

        /// <summary>
        /// Executa uma Ação do MDFe na Web API, com um objeto de configuração com valores predefinidos
        /// </summary>
        /// <param name="cfg">Objeto de Configuração das Requisições da MDFe</param>
        /// <param name="exibeWait">Define se deve exibir a tela de Wait da aplicação</param>
        /// <returns>Retorna o objeto de configuração das Requisições da MDFe </returns>
        private AcoesMDFeConfig ExecutarAcao(AcoesMDFeConfig cfg, bool exibeWait = true) {
            // The request is rebuilt from only Codigo, Acao and the current user hash. Any other
            // field set on the argument, such as discharge data or a justification, is neither
            // sent nor kept in the result, which is why the callers below restore those fields
            // themselves.
            cfg = new AcoesMDFeConfig {
                Codigo = cfg.Codigo,
                userHash = Fn.User.ID,
                Acao = cfg.Acao
            };
            cfg.SetNullables();
            // When Valida returns text, the config is returned unsent and no wait window is shown.
            if (cfg.Valida().Length > 0) {
                cfg.SetNullables();
                return cfg;
            }
            if (exibeWait) {
                Fn.Hourglass(true);
                Wait.Show("Aguarde. Processando Informações...");
            }
            ServerRequest req = new ServerRequest(cfg);
            req.Encode = System.Text.Encoding.UTF8;
            req.SetTimeOut(15);
            string json = req.GetJsonResponse(cfg);
            // Same pattern as AtualizaLista: an empty response keeps the request's error,
            // otherwise the JSON fills the config.
            if (json.Length == 0) {
                cfg.Erro = req.Erro;
            } else cfg.LoadFromJson(json);                
            if (exibeWait) {
                Fn.Hourglass(false);
                Wait.Close();
            }
            cfg.SetNullables();
            return cfg;
        }

        /// <summary>
        /// Envia o documento de forma síncrona do MDFe.
        /// </summary>
        /// <returns>Retorna o objeto de configuração das Requisições da MDFe</returns>
        private AcoesMDFeConfig TransmitirMDFe(AcoesMDFeConfig cfg) {
            // Steps in order: fetch the generated XML, save it to the validation folder, take a
            // lot number, load the file into an MDFe object and transmit. Any failed step returns
            // the config with Erro set and stops there. The wait window is off here because the
            // click handler already shows one.
            cfg = ExecutarAcao(cfg.Codigo, AcoesMDFeConfig.TpAcao.GerarXML, false);
            if (cfg.Erro.Length > 0) return cfg;
            if (string.IsNullOrEmpty(cfg.XML)) {
                cfg.Erro = "Não Foi possível gerar o XML do MDFe!";
                return cfg;
            }
            // The server can report a failure inside the XML text itself; text starting with ERRO,
            // in any case, becomes the error.
            if (cfg.XML.ToUpper().StartsWith("ERRO")) {
                cfg.Erro = cfg.XML;
                return cfg;
            }

            // The file name is the access key plus the MDFe send extension, inside
            // Folder.PastaValidar.
            FileInfo arqXml = new FileInfo(Folder.PastaValidar + "\\" + cfg.Chave + Propriedade.ExtEnvio.MDFe);
            cfg.Arquivo = SalvaXML(cfg.XML, arqXml.FullName);
            if (cfg.Arquivo.ToUpper().StartsWith("ERRO")) {
                cfg.Erro = cfg.Arquivo;
                return cfg;
            }
            // A lot number is taken only after the file is saved, so earlier failures do not use
            // one up.
            cfg.NroLote = CriaNumeroLote();
            arqXml = new FileInfo(cfg.Arquivo);
            MDFe doc = new MDFe(cfg);
            if (!doc.LoadFromXml(arqXml)) {
                cfg.Erro = "Falha ao criar o objeto MDFe: " + doc.Config.Erro;
                return cfg;
            }
            doc.TransmitirMDFe(cfg.NroLote);
            // The MDFe object's config, which carries the transmission result, becomes the
            // returned value.
            cfg = doc.Config;
            return cfg;
        }

        /// <summary>
        /// Salva a string XML em disco
        /// </summary>
        /// <param name="XML">Conteúdo do XML para ser salvo</param>
        /// <param name="filename">Nome do Arquivo </param>
        /// <returns>Retorna o caminho do Arquivo Salvo</returns>
        private string SalvaXML(string XML, string filename) {
            // Returns either the saved file's full path or a message starting with "Erro". Callers
            // tell the two apart by upper-casing the result and checking for an ERRO prefix.
            if (string.IsNullOrEmpty(XML)) return "Erro: XML Inexistente!";
            // An empty file name falls back to Folder.xmlLestAsigned, the path ObterXML also
            // writes, so each such save replaces the previous file.
            if (string.IsNullOrEmpty(filename)) filename = new FileInfo(Folder.xmlLestAsigned).FullName;

            // Before parsing, escaped quotes are unescaped, any remaining backslashes are removed
            // and double quotes become single quotes: a=\"x\" becomes a="x" and then a='x'.
            XML = XML.Replace("\\\"", "\"");
            XML = XML.Replace("\\", "").Replace("\"", "'");
            XmlDocument oXml = new XmlDocument();
            try {
                FileInfo path = new FileInfo(filename);
                // The target folder is created when absent, and an existing file is deleted first.
                // Parse or save failures are caught and returned as text instead of thrown.
                if (!path.Directory.Exists) path.Directory.Create();
                if (path.Exists) Fn.ExcluiArquivo(path.FullName);
                oXml.LoadXml(XML);
                oXml.Save(path.FullName);
                return path.FullName;
            } catch (Exception ex) {
                return "Erro: Falha ao Gerar o XML: " + ex.Message;
            }
        }

        /// <summary>
        /// Obtem e incrementa o número de Lote para a NFe
        /// </summary>
        /// <returns>Retorna o número de Lote a ser utilizado na NFe</returns>
        private int CriaNumeroLote() {
            // The lot number comes from FuncoesNFe. It is written both to the in-memory user
            // parameters and to the NRO_ULT_LOTE_NFE row of the Configuracao table, so the stored
            // last lot matches the one just handed out.
            FuncoesNFe f = new FuncoesNFe();
            int nroLote = f.CriaNumeroLote();
            Fn.User.Config.Parametros.NRO_ULT_LOTE_NFE = nroLote.ToString();
            DalHelper dh = new DalHelper(Fn.User.ConexaoDB);
            dh.ExecuteCommand("UPDATE Configuracao SET Valor = '" + Fn.User.Config.Parametros.NRO_ULT_LOTE_NFE + "' WHERE Parametro = 'NRO_ULT_LOTE_NFE'");
            dh.Dispose();
            return nroLote;
        }

        /// <summary>
        /// Encerra um documento MDFe transmitido e autorizado.
        /// </summary>
        /// <returns>Retorna o objeto de configuração das Requisições da MDFe</returns>
        private AcoesMDFeConfig EncerrarMDFe(AcoesMDFeConfig cfg) {
            // The discharge municipality and state are held in locals because ObterXML returns a
            // new config without them; they are copied back before the MDFe object is built.
            Fn.Hourglass(true);
            Wait.Show("Aguarde. Processando Informações...");
            int m = cfg.cMunDescarga;
            int u = cfg.cUFDescarga;
            cfg = ObterXML(cfg.Codigo);
            cfg.cMunDescarga = m;
            cfg.cUFDescarga = u;
            if (string.IsNullOrEmpty(cfg.Erro)) {
                FileInfo arqXml = new FileInfo(cfg.Arquivo);
                MDFe doc = new MDFe(cfg);
                // A load failure sets Erro and skips the closing call; only on success does the
                // MDFe object's config become the result.
                if (!doc.LoadFromXml(arqXml)) cfg.Erro = "Falha ao criar o objeto MDFe: " + doc.Config.Erro;
                if (cfg.Erro.Length == 0) {
                    doc.EncerrarMDFe();
                    cfg = doc.Config;
                }
            }
            // No step above returns early, so the wait window is closed on every path.
            Fn.Hourglass(false);
            Wait.Close();
            return cfg;
        }

        /// <summary>
        /// Cancela um documento MDFe transmitido e autorizado.
        /// </summary>
        /// <returns>Retorna o objeto de configuração das Requisições da MDFe</returns>
        private AcoesMDFeConfig CancelarMDFe(AcoesMDFeConfig cfg) {
            Fn.Hourglass(true);
            Wait.Show("Aguarde. Processando Informações...");
            // The justification is kept across ObterXML, which returns a fresh config, and
            // restored before cancelling.
            string j = cfg.xJust;
            cfg = ObterXML(cfg.Codigo);
            cfg.xJust = j;
            if (string.IsNullOrEmpty(cfg.Erro)) {
                FileInfo arqXml = new FileInfo(cfg.Arquivo);
                MDFe doc = new MDFe(cfg);
                if (!doc.LoadFromXml(arqXml)) cfg.Erro = "Falha ao criar o objeto MDFe: " + doc.Config.Erro;
                if (cfg.Erro.Length == 0) {
                    doc.CancelarMDFe();
                    cfg = doc.Config;
                }
            }
            Fn.Hourglass(false);
            Wait.Close();
            return cfg;
        }

        /// <summary>
        /// Queries the document status through NFeAux rather than the Web API. The key is passed
        /// through Fn.SetTexto and Fn.RemoveLetras and trimmed first. Any non-empty text from
        /// StatusMDFe is stored in Erro, which the caller shows as a message.
        /// </summary>
        private AcoesMDFeConfig ConsultarSituacaoMDFe(AcoesMDFeConfig cfg) {
            Fn.Hourglass(true);
            Wait.Show("Aguarde. Processando Informações...");
            cfg.Chave = Fn.RemoveLetras(Fn.SetTexto(cfg.Chave), true, false).Trim();
            NFeAux f = new NFeAux(cfg.Empresa);
            string wr = f.NFe.StatusMDFe(cfg.Chave);
            if (!string.IsNullOrEmpty(wr)) cfg.Erro = wr;                
            Fn.Hourglass(false);
            Wait.Close();
            return cfg;
        }

        /// <summary>
        /// Retorna o XML do MDFe Gerado.
        /// </summary>
        /// <returns>Retorna o objeto de configuração com o XML salvo em disco</returns>
        private AcoesMDFeConfig ObterXML(int codigo, bool assinado = true) {
            // Asks for the signed XML by default, or the unsigned generated XML when assinado is
            // false, and saves it to Folder.xmlLestAsigned. Problems are appended to Erro, so an
            // empty XML and a server error text can both show up, and the file is written only
            // while Erro is still empty.
            AcoesMDFeConfig.TpAcao tp = AcoesMDFeConfig.TpAcao.ObterXMLAssinado;
            if (!assinado) tp = AcoesMDFeConfig.TpAcao.GerarXML;
            AcoesMDFeConfig cfg = ExecutarAcao(codigo, tp, false);            
            if (string.IsNullOrEmpty(cfg.XML)) cfg.Erro += "Não Foi possível gerar o XML do MDFe!";
            if (cfg.XML.ToUpper().StartsWith("ERRO")) cfg.Erro += cfg.XML;
            if (string.IsNullOrEmpty(cfg.Erro)) {
                FileInfo xml = new FileInfo(Folder.xmlLestAsigned);
                cfg.Arquivo = SalvaXML(cfg.XML, xml.FullName);
                if (cfg.Arquivo.ToUpper().StartsWith("ERRO")) {
                    cfg.Erro = cfg.Arquivo;
                }
            }
            return cfg;
        }

        #endregion

        /// <summary>
        /// Container for designer components, released in Dispose.
        /// </summary>
        private IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: a top panel holds the company and period combos, the grid fills the
        /// middle, and a bottom panel holds the refresh button. Both combo handlers, the grid click
        /// and the form Resize are wired here, which is why the constructor detaches and reattaches
        /// the combo handlers around its own setup.
        /// </summary>
        private void InitializeComponent() {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.metroLabel2 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.cbEmpresas = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
            this.cmbFiltroData = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
            this.metroLabel1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.GridListaDocumentos = new ComponentFactory.Krypton.Toolkit.KryptonDataGridView();
            this.MDFeCod = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.MDFenr = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.MDFEdtEm = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.MDFeDescEmit = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.MDFeDescMod = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.MDFEStat = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.btnAbrirArquivo = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewButtonColumn();
            this.btnAtualizar = new Bootstrap.Control.Button();
            this.pnlBotton = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.cbEmpresas)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbFiltroData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GridListaDocumentos)).BeginInit();
            this.pnlBotton.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // metroLabel2
            // 
            this.metroLabel2.Location = new System.Drawing.Point(10, 7);
            this.metroLabel2.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.metroLabel2.Name = "metroLabel2";
            this.metroLabel2.Size = new System.Drawing.Size(125, 20);
            this.metroLabel2.TabIndex = 2;
            this.metroLabel2.Values.Text = "Selecione a Empresa:";
            // 
            // cbEmpresas
            // 
            this.cbEmpresas.DisplayMember = "Nome";
            this.cbEmpresas.DropDownWidth = 400;
            this.cbEmpresas.FormattingEnabled = true;
            this.cbEmpresas.Items.AddRange(new object[] {
            "Normal Combobox",
            "Item 2",
            "Item 3",
            "Item 4"});
            this.cbEmpresas.Location = new System.Drawing.Point(9, 31);
            this.cbEmpresas.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.cbEmpresas.MaxDropDownItems = 15;
            this.cbEmpresas.MinimumSize = new System.Drawing.Size(0, 22);
            this.cbEmpresas.Name = "cbEmpresas";
            this.cbEmpresas.Size = new System.Drawing.Size(400, 22);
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
            this.cmbFiltroData.Location = new System.Drawing.Point(425, 31);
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
            this.metroLabel1.Location = new System.Drawing.Point(425, 7);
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
            this.MDFeCod,
            this.MDFenr,
            this.MDFEdtEm,
            this.MDFeDescEmit,
            this.MDFeDescMod,
            this.MDFEStat,
            this.btnAbrirArquivo});
            this.GridListaDocumentos.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GridListaDocumentos.Location = new System.Drawing.Point(0, 66);
            this.GridListaDocumentos.Margin = new System.Windows.Forms.Padding(4);
            this.GridListaDocumentos.MultiSelect = false;
            this.GridListaDocumentos.Name = "GridListaDocumentos";
            this.GridListaDocumentos.RowHeadersVisible = false;
            this.GridListaDocumentos.RowTemplate.Height = 18;
            this.GridListaDocumentos.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.GridListaDocumentos.ShowCellToolTips = false;
            this.GridListaDocumentos.Size = new System.Drawing.Size(884, 390);
            this.GridListaDocumentos.TabIndex = 131;
            this.GridListaDocumentos.TabStop = false;
            this.GridListaDocumentos.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.GridListaDocumentos_CellContentClick);
            // 
            // MDFeCod
            // 
            this.MDFeCod.DataPropertyName = "Cod";
            this.MDFeCod.HeaderText = "MDFeCod";
            this.MDFeCod.Name = "MDFeCod";
            this.MDFeCod.ReadOnly = true;
            this.MDFeCod.Visible = false;
            this.MDFeCod.Width = 100;
            // 
            // MDFenr
            // 
            this.MDFenr.DataPropertyName = "Nro";
            this.MDFenr.HeaderText = "Nr";
            this.MDFenr.Name = "MDFenr";
            this.MDFenr.ReadOnly = true;
            this.MDFenr.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.MDFenr.Width = 70;
            // 
            // MDFEdtEm
            // 
            this.MDFEdtEm.DataPropertyName = "DtEm";
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle2.Format = "d";
            dataGridViewCellStyle2.NullValue = null;
            this.MDFEdtEm.DefaultCellStyle = dataGridViewCellStyle2;
            this.MDFEdtEm.HeaderText = "Dt Emi.";
            this.MDFEdtEm.Name = "MDFEdtEm";
            this.MDFEdtEm.ReadOnly = true;
            this.MDFEdtEm.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.MDFEdtEm.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.MDFEdtEm.Width = 80;
            // 
            // MDFeDescEmit
            // 
            this.MDFeDescEmit.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.MDFeDescEmit.DataPropertyName = "xEmit";
            this.MDFeDescEmit.HeaderText = "Emitente";
            this.MDFeDescEmit.Name = "MDFeDescEmit";
            this.MDFeDescEmit.ReadOnly = true;
            this.MDFeDescEmit.Width = 433;
            // 
            // MDFeDescMod
            // 
            this.MDFeDescMod.DataPropertyName = "xMod";
            this.MDFeDescMod.HeaderText = "Modalidade";
            this.MDFeDescMod.Name = "MDFeDescMod";
            this.MDFeDescMod.ReadOnly = true;
            this.MDFeDescMod.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.MDFeDescMod.Width = 100;
            // 
            // MDFEStat
            // 
            this.MDFEStat.DataPropertyName = "cSit";
            this.MDFEStat.HeaderText = "Status";
            this.MDFEStat.Name = "MDFEStat";
            this.MDFEStat.ReadOnly = true;
            this.MDFEStat.Width = 100;
            // 
            // btnAbrirArquivo
            // 
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.Black;
            this.btnAbrirArquivo.DefaultCellStyle = dataGridViewCellStyle3;
            this.btnAbrirArquivo.HeaderText = "";
            this.btnAbrirArquivo.Name = "btnAbrirArquivo";
            this.btnAbrirArquivo.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.btnAbrirArquivo.Text = "+ Ações";
            this.btnAbrirArquivo.ToolTipText = "Ações";
            this.btnAbrirArquivo.UseColumnTextForButtonValue = true;
            // 
            // btnAtualizar
            // 
            this.btnAtualizar.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(108)))), ((int)(((byte)(117)))), ((int)(((byte)(125)))));
            this.btnAtualizar.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(108)))), ((int)(((byte)(117)))), ((int)(((byte)(125)))));
            this.btnAtualizar.DrawBorder = true;
            this.btnAtualizar.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAtualizar.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnAtualizar.IsOutline = true;
            this.btnAtualizar.Location = new System.Drawing.Point(9, 8);
            this.btnAtualizar.Margin = new System.Windows.Forms.Padding(4);
            this.btnAtualizar.Name = "btnAtualizar";
            this.btnAtualizar.Padding = new System.Windows.Forms.Padding(14, 23, 14, 23);
            this.btnAtualizar.Size = new System.Drawing.Size(106, 35);
            this.btnAtualizar.Style = Bootstrap.Control.StyleType.Secondary;
            this.btnAtualizar.TabIndex = 133;
            this.btnAtualizar.Text = "Atualizar";
            this.btnAtualizar.Click += new System.EventHandler(this.btnAtualizar_Click);
            // 
            // pnlBotton
            // 
            this.pnlBotton.Controls.Add(this.btnAtualizar);
            this.pnlBotton.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBotton.Location = new System.Drawing.Point(0, 456);
            this.pnlBotton.Name = "pnlBotton";
            this.pnlBotton.Size = new System.Drawing.Size(884, 48);
            this.pnlBotton.TabIndex = 134;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.metroLabel2);
            this.panel1.Controls.Add(this.cbEmpresas);
            this.panel1.Controls.Add(this.cmbFiltroData);
            this.panel1.Controls.Add(this.metroLabel1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(884, 66);
            this.panel1.TabIndex = 135;
            // 
            // uiListaMDFeTransmissao
            // 
            this.ClientSize = new System.Drawing.Size(884, 504);
            this.Controls.Add(this.GridListaDocumentos);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pnlBotton);
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "uiListaMDFeTransmissao";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Listagem MDFes Para Transmissão";
            this.Resize += new System.EventHandler(this.userListaNFeTransmissao_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.cbEmpresas)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbFiltroData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GridListaDocumentos)).EndInit();
            this.pnlBotton.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        private KryptonLabel metroLabel2;
        private KryptonComboBox cbEmpresas;
        private KryptonComboBox cmbFiltroData;
        private KryptonLabel metroLabel1;
        internal KryptonDataGridView GridListaDocumentos;
        private Bootstrap.Control.Button btnAtualizar;
        /// <summary>
        /// Hidden column holding Cod; the click handler reads it to find the record in
        /// Config.Dados.
        /// </summary>
        private KryptonDataGridViewTextBoxColumn MDFeCod;
        private KryptonDataGridViewTextBoxColumn MDFenr;
        private KryptonDataGridViewTextBoxColumn MDFEdtEm;
        private KryptonDataGridViewTextBoxColumn MDFeDescEmit;
        private KryptonDataGridViewTextBoxColumn MDFeDescMod;
        private KryptonDataGridViewTextBoxColumn MDFEStat;
        /// <summary>
        /// Button column whose Name the click handler compares against to route clicks to the
        /// action menu.
        /// </summary>
        private KryptonDataGridViewButtonColumn btnAbrirArquivo;
        internal System.Windows.Forms.Panel pnlBotton;
        internal System.Windows.Forms.Panel panel1;
    }
}
