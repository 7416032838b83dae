/*
 * Lists received fiscal documents (DFe) for one company and period, lets the user act on each
 * listed document, and asks Sefaz for new ones. The first Resize runs AtualizaLista, which builds
 * a ListaTransmissaoDFeConfig from the company combo and Periodo, sends it through ServerRequest,
 * and has RefreshGrid copy the returned Config.Dados into the grid through UpdateRow. The "+
 * Ações" column either downloads a Danfe or XML through ExecutarAcao, or sends an event through
 * TransmitirDFe, which calls ManifestaoDestinatario, reads the Sefaz reply and stores it back
 * through ExecutarAcao. "Consultar Sefaz" runs ImportarSefaz from the NSU box and then reloads the
 * list. Config, Empresa, Periodo, ListaPeriodo and Folder are the state these methods share.
 */
using Peldedex;
using Peldedex.Business.Cadastros;
using Peldedex.Business.NFe;
using Peldedex.ClassesApoio;
using Peldedex.Servicos;
using static Peldedex.Servicos.AcoesDFe;
using static Peldedex.Servicos.ListaTransmissaoDFe;
using NFe.Components;
using NFe.Settings;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using uc = ComponentFactory.Krypton.Toolkit;

namespace Peldedex.UI.Fiscal.DFe
{
    public class uiListaDFeTransmissao : uc.KryptonForm
    {
        #region "Eventos e Inicialização"
        /// <summary>
        /// Fills both combos while their handlers are detached, so binding and preselecting do not
        /// call AtualizaLista before the form is shown; the first query waits for the first Resize.
        /// </summary>
        public uiListaDFeTransmissao()
        {
            InitializeComponent();

            // The user must have at least one company, because indexing an empty collection here
            // throws.
            Empresa = Fn.User.Empresas[0];

            cbEmpresas.SelectedIndexChanged -= cbEmpresas_SelectedIndexChanged;
            cmbFiltroData.SelectedIndexChanged -= cmbFiltroData_SelectedIndexChanged;

            List<DropValue> lstEmpresas = Fn.ListaFiliais();
            Fn.SetDataSource(cbEmpresas, lstEmpresas);
            cbEmpresas.SelectedValue = Empresa.Codigo.ToString();

            ListaPeriodo = GetListaMovimentos();
            Fn.SetDataSource(cmbFiltroData, ListaPeriodo);
            // The first day of the current month in dd/MM/yyyy is the value GetListaMovimentos
            // gives the current-month entry, so this selects that entry. Any day of month MM in
            // year YYYY gives 01/MM/YYYY.
            Periodo = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).ToString("dd/MM/yyyy");
            cmbFiltroData.SelectedValue = Periodo;

            // This Config only carries the user hash until the first load, because AtualizaLista
            // replaces Config on every call.
            Config = new ListaTransmissaoDFeConfig()
            {
                userHash = Fn.User.ID
            };

            cbEmpresas.SelectedIndexChanged += cbEmpresas_SelectedIndexChanged;
            cmbFiltroData.SelectedIndexChanged += cmbFiltroData_SelectedIndexChanged;

            // Folder gives the paths that TransmitirDFe and SalvaXML write to. It is looked up
            // here for the starting company.
            Folder = NFeAux.GetFolders(Empresa.Codigo);
        }

        public global::NFe.Settings.FolderInfo Folder { get; set; }
        public Peldedex.Business.Cadastros.Empresa Empresa { get; set; }
        public ListaTransmissaoDFeConfig Config { get; set; }
        /// <summary>
        /// Holds one of three forms that AtualizaLista parses: "999" for all dates, a
        /// first-of-month date in dd/MM/yyyy, or a custom "dd/MM/yyyy a dd/MM/yyyy" range.
        /// </summary>
        public string Periodo { get; set; }

        /// <summary>
        /// Reloads only when the selected code differs from the current Empresa, so choosing the
        /// same company again does not query the server. Empresa is replaced before the reload
        /// because RefreshGrid keeps only rows whose Emp equals Empresa.Codigo.
        /// </summary>
        private void cbEmpresas_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!Fn.CInt(cbEmpresas.SelectedValue).Equals(Empresa.Codigo))
            {
                Empresa = Fn.GetUser().GetEmpresa(Fn.CInt(cbEmpresas.SelectedValue));
                AtualizaLista();
            }
        }

        private void cmbFiltroData_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Leaves when the selection already matches Periodo. The earlier value is kept so that
            // a cancelled custom-range dialog can bring it back.
            if (Periodo.Equals(Fn.SetTexto(cmbFiltroData.SelectedValue))) return;
            string periodoAnterior = Periodo;
            Periodo = Fn.SetTexto(cmbFiltroData.SelectedValue);

            // The "-1" value is the "Adicionar Período" entry, which asks for a range instead of
            // naming one.
            if (Fn.CInt(cmbFiltroData.SelectedValue) == -1)
            {
                var uiPeriodo = new uiGetPeriodo(false);
                if (uiPeriodo.ShowDialog() == DialogResult.OK)
                {
                    // Builds the range key in the same " a " form that AtualizaLista splits, e.g.
                    // "dd/MM/yyyy a dd/MM/yyyy".
                    Periodo = uiPeriodo.DataInicio.ToString("dd/MM/yyyy") + " a " + uiPeriodo.DataFinal.ToString("dd/MM/yyyy");
                    // The case-insensitive match on the entry id keeps a range that is chosen
                    // twice from being added to the list a second time.
                    int idx = ListaPeriodo.FindIndex(c => c.getId.ToUpper().Equals(Periodo.ToUpper()));

                    if (idx == -1)
                    {
                        ListaPeriodo.Add(new DropValue(Periodo, Periodo));
                        // Detached so that rebinding and selecting the newly added entry do not
                        // re-run this handler before the refresh below.
                        cmbFiltroData.SelectedIndexChanged -= cmbFiltroData_SelectedIndexChanged;
                        Fn.SetDataSource(cmbFiltroData, ListaPeriodo);
                        cmbFiltroData.SelectedValue = Periodo;
                        cmbFiltroData.SelectedIndexChanged += cmbFiltroData_SelectedIndexChanged;
                        cmbFiltroData.Refresh();
                    }
                }
                else
                {
                    // On cancel the earlier period comes back and the combo is set to it with the
                    // handler detached, so the reset does not re-enter here. It returns without
                    // reloading because nothing changed.
                    Periodo = periodoAnterior;
                    cmbFiltroData.SelectedIndexChanged -= cmbFiltroData_SelectedIndexChanged;
                    cmbFiltroData.SelectedValue = Periodo;
                    cmbFiltroData.SelectedIndexChanged += cmbFiltroData_SelectedIndexChanged;
                    return;
                }
            }
            // Reached for ordinary entries and for a confirmed custom range, never after a
            // cancelled dialog.
            AtualizaLista();
        }
        #endregion

        #region "Funções"
        /// <summary>
        /// Backs cmbFiltroData. It starts with the seven entries from GetListaMovimentos and grows
        /// by one for each new custom range.
        /// </summary>
        List<DropValue> ListaPeriodo { get; set; }
        private List<DropValue> GetListaMovimentos()
        {
            DateTime sMesAtual = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            DateTime sMes1 = sMesAtual.AddMonths(1);
            DateTime sMes_1 = sMesAtual.AddMonths(-1);
            DateTime sMes_2 = sMes_1.AddMonths(-1);
            DateTime sMes_3 = sMes_2.AddMonths(-1);

            ListaPeriodo = new List<DropValue>();
            ListaPeriodo.Add(new DropValue("Todos", "999"));
            ListaPeriodo.Add(new DropValue(Fn.DescricaoMes(sMes1.Month) + "/" + sMes1.ToString("yyyy"), sMes1.ToString("dd/MM/yyyy")));
            ListaPeriodo.Add(new DropValue(Fn.DescricaoMes(sMesAtual.Month) + "/" + sMesAtual.ToString("yyyy"), sMesAtual.ToString("dd/MM/yyyy")));
            ListaPeriodo.Add(new DropValue(Fn.DescricaoMes(sMes_1.Month) + "/" + sMes_1.ToString("yyyy"), sMes_1.ToString("dd/MM/yyyy")));
            ListaPeriodo.Add(new DropValue(Fn.DescricaoMes(sMes_2.Month) + "/" + sMes_2.ToString("yyyy"), sMes_2.ToString("dd/MM/yyyy")));
            ListaPeriodo.Add(new DropValue(Fn.DescricaoMes(sMes_3.Month) + "/" + sMes_3.ToString("yyyy"), sMes_3.ToString("dd/MM/yyyy")));
            ListaPeriodo.Add(new DropValue("Adicionar Período", "-1"));

            return ListaPeriodo;
        }

        /// <summary>
        /// Writes one DFeData into the grid row at idx, finding cells by column Name, so idx must
        /// be a row that already exists. It is called by RefreshGrid and again after each action to
        /// show the changed document.
        /// </summary>
        void UpdateRow(int idx, DFeData it)
        {
            GridListaDocumentos.Rows[idx].Cells[MDFeCod.Name].Value = it.Cod;
            GridListaDocumentos.Rows[idx].Cells[MDFenr.Name].Value = it.Nro;
            GridListaDocumentos.Rows[idx].Cells[MDFEdtEm.Name].Value = it.DtEm;
            GridListaDocumentos.Rows[idx].Cells[MDFeDescEmit.Name].Value = it.xNome;
            GridListaDocumentos.Rows[idx].Cells[MDFevNF.Name].Value = it.vNF;
            GridListaDocumentos.Rows[idx].Cells[MDFEStat.Name].Value = it.xSit;

            // A document that has error text gets the "[Erro] -" prefix and a red cell on the
            // emitter column, so it stands out in the list.
            if (!string.IsNullOrEmpty(it.Erro))
            {
                GridListaDocumentos.Rows[idx].Cells[MDFeDescEmit.Name].Value = "[Erro] -" + it.xNome;
                GridListaDocumentos.Rows[idx].Cells[MDFeDescEmit.Name].Style = new DataGridViewCellStyle()
                {
                    BackColor = Color.Red,
                    ForeColor = Color.White
                };
            }

            // Any cSitConf other than 0, as an int, paints the status cell green.
            if (0 != (int)it.cSitConf)
                GridListaDocumentos.Rows[idx].Cells[MDFEStat.Name].Style = new DataGridViewCellStyle()
                {
                    BackColor = Color.LightGreen,
                    ForeColor = Color.Black
                };
        }
        #endregion

        #region "Atualização"
        private void btnAtualizar_Click(object sender, EventArgs e)
        {
            AtualizaLista();
        }

        /// <summary>
        /// Makes the Resize handler load the list on the first Resize only; later resizes do
        /// nothing.
        /// </summary>
        bool first = true;
        private void userListaNFeTransmissao_Resize(object sender, EventArgs e)
        {
            if (first)
            {
                first = false;
                AtualizaLista();
            }
        }

        /// <summary>
        /// Checks that the server can be reached before showing the wait dialog, so an early return
        /// leaves no dialog open and the grid unchanged.
        /// </summary>
        private void AtualizaLista()
        {
            if (!ServerRequest.VerificaConexaoServidor())
            {
                Fn.msgBox("Não Foi Possível Conectar no Servidor! Tente Novamente!");
                return;
            }

            Fn.Hourglass(true);
            Wait.Show("Consultando Notas Fiscais...");

            // A fresh Config on every call keeps earlier rows, errors and NSU from carrying into
            // this query.
            Config = new ListaTransmissaoDFeConfig()
            {
                userHash = Fn.User.ID
            };

            Config.Empresa = Fn.CInt(cbEmpresas.SelectedValue);

            Periodo = Fn.SetTexto(Periodo);
            if (string.IsNullOrEmpty(Periodo)) Periodo = "999";
            // Custom range: splitting on " a " gives the start and end text, and spaces are
            // removed before parsing.
            if (Periodo.Contains(" a "))
            {
                string[] aPeriodo = Periodo.Split(new string[] { " a " }, StringSplitOptions.RemoveEmptyEntries);
                string sDataInicio = aPeriodo[0];
                string sDataFim = aPeriodo[1];

                Config.DataInicio = Fn.SetDateTime(sDataInicio.Replace(" ", string.Empty).Trim());
                Config.DataFim = Fn.SetDateTime(sDataFim.Replace(" ", string.Empty).Trim());
            }
            else
            {
                if (Periodo.Equals("999"))
                {
                    Config.DataInicio = new DateTime(2000, 1, 1);
                    Config.DataFim = Fn.AbsoluteEnd(DateTime.Now);
                }
                else
                {
                    // The parsed date gives only its year and month. The start is day 1, and the
                    // end is one month later less one day. For a 30-day month that is day 1 plus
                    // one month, which is day 1 of the next month, less one day, which is day 30.
                    // That end then goes through Fn.AbsoluteEnd.
                    Config.DataFim = Fn.SetDateTime(Periodo);
                    Config.DataInicio = new DateTime(Config.DataFim.Year, Config.DataFim.Month, 1);
                    Config.DataFim = Fn.AbsoluteEnd(Config.DataInicio.AddMonths(1).AddDays(-1));
                }
            }
            
            // Modelo and Situacao are set before SetNullables, so the request is sent with these
            // two filters.
            Config.Modelo = 0;
            Config.Situacao = -1;
            Config.SetNullables();

            ServerRequest Request = new ServerRequest((NFeServiceConfig)Config);
            Request.Encode = System.Text.Encoding.UTF8;
            Request.SetTimeOut(15);
            string _response = Request.GetJsonResponse(Config);
            // An empty response takes the request's error text. Otherwise the JSON fills Dados,
            // NSU and Erro on Config.
            if (_response.Length == 0)
            {
                Config.Erro = Request.Erro;
            }
            else
                Config.LoadFromJson(_response);

            // The message appears only when the request failed and brought back no rows; an error
            // that comes with data is not shown.
            if (Config.Erro.Length > 0 && Config.Dados.Count == 0)
                Fn.msgBox("Falha ao Obter Listagem de Notas: " + Config.Erro + Environment.NewLine + "Tente novamente");


            foreach (var item in Config.Dados) item.Checked = false;

            RefreshGrid();
            // The NSU box changes only when the server returned an NSU; this also shows the NSU
            // after an import, because btnImportarSefaz_Click ends here.
            if (!string.IsNullOrEmpty(Config.NSU)) txtUltimaNSU.Text = Config.NSU;

            Fn.Hourglass(false);
            Wait.Close();
        }

        /// <summary>
        /// Rebuilds the grid from Config.Dados. It skips items with Cod 0 or another company's Emp,
        /// so a row's grid index can differ from its index in Config.Dados. For that reason the
        /// click handler looks documents up by code and not by row.
        /// </summary>
        private void RefreshGrid()
        {
            int idx = 0;

            if (GridListaDocumentos.Rows != null) GridListaDocumentos.Rows.Clear();
            foreach (var item in Config.Dados)
            {
                if (item.Cod == 0 || item.Emp != Empresa.Codigo) continue;

                DataGridViewRow row = new DataGridViewRow();
                // Height 30 overrides the template height of 18 set in InitializeComponent.
                row.Height = 30;
                GridListaDocumentos.Rows.Add(row);

                UpdateRow(idx, item);

                idx++;
            }
            GridListaDocumentos.Refresh();
        }
        #endregion

        #region "Grid"
        /// <summary>
        /// Acts only on the "+ Ações" button column and on real rows; a header click has index -1.
        /// </summary>
        private void GridListaDocumentos_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex > -1 && e.RowIndex > -1)
            {
                if (GridListaDocumentos.Columns[e.ColumnIndex].Name == btnAbrirArquivo.Name)
                {
                    // The code comes from the hidden MDFeCod column; a row with code 0 has no
                    // document to act on.
                    int cod = Fn.CInt(GridListaDocumentos.Rows[e.RowIndex].Cells[MDFeCod.Name].Value);
                    if (cod == 0) return;

                    DFeData dfe = new DFeData();
                    int idx = -1;
                    if (Config.Dados.Count > 0)
                        idx = Config.Dados.FindIndex(c => c.Cod.Equals(cod));
                    if (idx != -1)
                        dfe = Config.Dados[idx];

                    // Event options are the status values from GetStatusDocumento. The ids -1
                    // (Danfe) and -2 (XML) are added for downloads, which keeps them apart from
                    // the status values tested below.
                    var opcoes = Peldedex.Business.NFe.DFe.GetStatusDocumento();
                    opcoes.Add(new DropValue("Visualizar Danfe", -1));
                    opcoes.Add(new DropValue("Visualizar XML", -2));

                    uiGetOpcao uiTela = new uiGetOpcao("Selecione Evento", opcoes);
                    if (uiTela.ShowDialog() == DialogResult.OK)
                    {
                        DropValue opcao = uiTela.SelectedValue;
                        AcoesDFeConfig cfg = new AcoesDFeConfig(dfe);
                        cfg.Codigo = cod;

                        if (Fn.CInt(opcao.getId) == -1 || Fn.CInt(opcao.getId) == -2)
                        {
                            cfg.Acao = AcoesDFeConfig.TpAcao.DownloadDanfePDF;
                            if (Fn.CInt(opcao.getId) == -2)
                                cfg.Acao = AcoesDFeConfig.TpAcao.DownloadXML;

                            // This overload builds a new config from the code and action alone, so
                            // the cfg built from dfe above is replaced. CriaDFeData then merges
                            // the result into dfe, and the row is redrawn.
                            cfg = ExecutarAcao(cfg.Codigo, cfg.Acao, true);
                            dfe = cfg.CriaDFeData(dfe);
                            Config.Dados[idx] = dfe;
                            UpdateRow(e.RowIndex, dfe);
                        }
                        else
                        {
                            cfg.Acao = AcoesDFeConfig.TpAcao.TransmitirEvento;
                            // The chosen option id becomes the event type. TransmitirDFe sends it
                            // to ManifestaoDestinatario as an int and later stores it in tpEvento.
                            cfg.Situacao = (Peldedex.Business.NFe.DFe.statusOperacao)Fn.CInt(opcao.getId);
                            cfg.Chave = dfe.chNFE;
                            cfg.xJust = string.Empty;

                            // Only the NãoRealizada event asks for a justification. Cancelling
                            // that dialog leaves before anything is sent.
                            if (cfg.Situacao == Peldedex.Business.NFe.DFe.statusOperacao.NãoRealizada)
                            {
                                Peldedex.UI.Fiscal.MDFe.uiCancelarMDFe uiJust = new Peldedex.UI.Fiscal.MDFe.uiCancelarMDFe();
                                if (uiJust.ShowDialog() != DialogResult.OK) return;
                                cfg.xJust = Fn.SetTexto(uiJust.txtJustificativa.Text);
                            }

                            Fn.Hourglass(true);
                            Wait.Show("Aguarde. Processando Informações...");
                            cfg = TransmitirDFe(cfg);
                            Fn.Hourglass(false);
                            Wait.Close();
                            dfe = cfg.CriaDFeData(dfe);
                            Config.Dados[idx] = dfe;
                            UpdateRow(e.RowIndex, dfe);

                            // After an event this shows the error or the Sefaz message and
                            // returns, so the download branches below only run for Danfe and XML.
                            if (cfg.Erro.Length > 0)
                            {
                                Fn.msgBox(cfg.Erro);
                                return;
                            }
                            else if(cfg.Mensagem.Length > 0)
                            {
                                Fn.msgBox(cfg.Mensagem, "Evento DFe", false);
                                return;
                            }
                        }

                        // On success the Danfe's file path from the server is opened with
                        // iexplore.exe.
                        if (cfg.Acao == AcoesDFeConfig.TpAcao.DownloadDanfePDF)
                        {
                            if (cfg.Erro.Length > 0)
                                Fn.msgBox(cfg.Erro);
                            else
                                Process.Start("iexplore.exe", cfg.Arquivo);

                            return;
                        }
                        else
                        {
                            if (cfg.Acao == AcoesDFeConfig.TpAcao.DownloadXML)
                            {
                                if (cfg.Erro.Length == 0)
                                {                                   
                                    // An empty file name makes SalvaXML write to
                                    // Folder.xmlLestAsigned. The upper-cased "ERRO" test matches
                                    // the "Erro:" texts that SalvaXML returns on failure.
                                    cfg.Arquivo = SalvaXML(cfg.XML, string.Empty);
                                    if (cfg.Arquivo.ToUpper().StartsWith("ERRO"))
                                        cfg.Erro = cfg.Arquivo;
                                    else
                                        Process.Start("iexplore.exe", cfg.Arquivo);
                                }
                            }
                        }

                        if (cfg.Erro.Length > 0)
                        {
                            Fn.msgBox(cfg.Erro);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Convenience overload that needs only a document code and an action. It never calls
        /// TransmitirDepois.
        /// </summary>
        private AcoesDFeConfig ExecutarAcao(int codigoDFe, AcoesDFeConfig.TpAcao acao, bool exibeWait)
        {
            AcoesDFeConfig cfg = new AcoesDFeConfig()
            {
                Codigo = codigoDFe,
                userHash = Fn.User.ID,
                Acao = acao
            };

            return ExecutarAcao(cfg, exibeWait, false);
        }

        /// <summary>
        /// Sends cfg to the server and returns it filled from the JSON reply. The wait dialog is
        /// shown only when exibeWait is true, so callers that already show one pass false.
        /// SetNullables runs before sending and again on the result.
        /// </summary>
        private AcoesDFeConfig ExecutarAcao(AcoesDFeConfig cfg, bool exibeWait, bool transmiteDepois)
        {
            cfg.SetNullables();

            if (exibeWait)
            {
                Fn.Hourglass(true);
                Wait.Show("Aguarde. Processando Informações...");
            }

            ServerRequest Request = new ServerRequest((NFeServiceConfig)cfg);
            Request.Encode = System.Text.Encoding.UTF8;
            Request.SetTimeOut(15);
            string _response = Request.GetJsonResponse(cfg);
            if (_response.Length == 0)
            {
                // Only when the server gave no response and transmiteDepois is set does
                // cfg.TransmitirDepois run, before the request's error is copied.
                if (transmiteDepois)
                    cfg.TransmitirDepois();

                cfg.Erro = Request.Erro;
            }
            else
                cfg.LoadFromJson(_response);

            if (exibeWait)
            {
                Fn.Hourglass(false);
                Wait.Close();
            }

            cfg.SetNullables();
            return cfg;
        }

        /// <summary>
        /// Sends the manifest event to Sefaz and then stores the reply through the server. On
        /// success it also saves the returned XML and assigns a lot number. It returns cfg with
        /// either Erro or Mensagem set, which the click handler shows.
        /// </summary>
        private AcoesDFeConfig TransmitirDFe(AcoesDFeConfig cfg)
        {
            cfg.userHash = Fn.User.ID;
            cfg.Acao = AcoesDFeConfig.TpAcao.TransmitirEvento;
            cfg.Erro = string.Empty;
            cfg.SetNullables();

            Peldedex.Business.Cadastros.Empresa emp = Fn.GetUser().GetEmpresa(cfg.Empresa);
            // Reduces the company's CPF/CNPJ to plain text by removing letters and the characters
            // , . - /, the form passed to ManifestaoDestinatario.
            string cpfCnpj = Fn.RemoveLetras(emp.cpfCnpj, false, false).Replace(",", string.Empty).Replace(".", string.Empty).Replace("-", string.Empty).Replace("/", string.Empty);

            NFeAux util = new NFeAux(emp);
            string resposta = util.NFe.ManifestaoDestinatario(cfg.Chave, cpfCnpj, (int)cfg.Situacao, cfg.xJust);
            DalHelper db = new DalHelper(Fn.User.ConexaoDB);
            Peldedex.Business.NFe.DFe fDFe = new Peldedex.Business.NFe.DFe(cfg.Empresa);
            // The Sefaz reply text is read into fDFe, which gives Erro, Mensagem, NumeroProtocolo,
            // TextoXml and ArquivoRetorno.
            fDFe.LerRetornoTxtSefaz(resposta);

            if (fDFe.Erro)
            {
                cfg.Erro = fDFe.Mensagem;
                cfg.xJust = string.Empty;
            }
            else
            {
                cfg.Mensagem = "Resposta Sefaz:" + fDFe.Mensagem + Fn.VbCrLf + "Protocolo Nro: " + fDFe.NumeroProtocolo;
                // From here cfg asks the server to store the return instead of sending the event
                // again.
                cfg.Acao = AcoesDFeConfig.TpAcao.ArmazenarRetorno;

                if (fDFe.NumeroProtocolo.Length > 0)
                {
                    cfg.NumeroProtocolo = fDFe.NumeroProtocolo;
                    cfg.XML = fDFe.TextoXml;
                    cfg.ArquivoRetorno = fDFe.ArquivoRetorno;
                    cfg.Arquivo = cfg.ArquivoRetorno;
                    cfg.tpEvento = (int)cfg.Situacao;
                    // No wait dialog here, because the caller already shows one. transmiteDepois
                    // is true so that a call with no server response goes to TransmitirDepois.
                    cfg = ExecutarAcao(cfg, false, true);

                    // The local return file is deleted only after the server stored it without
                    // error.
                    if (cfg.Erro.Length == 0)
                        Fn.ExcluiArquivo(cfg.ArquivoRetorno);
                }
            }

            if (cfg.Erro.Length > 0)
                return cfg;

            if (string.IsNullOrEmpty(cfg.XML))
            {
                cfg.Erro = "Não Foi possível gerar o XML do MDFe!";
                return cfg;
            }
            if (cfg.XML.ToUpper().StartsWith("ERRO"))
            {
                cfg.Erro = cfg.XML;
                return cfg;
            }

            // The event XML is saved as the access key plus the MDFe send extension inside
            // Folder.PastaValidar.
            FileInfo fi = new FileInfo(Folder.PastaValidar + @"\" + cfg.Chave + Propriedade.ExtEnvio.MDFe);
            cfg.Arquivo = SalvaXML(cfg.XML, fi.FullName);

            if (cfg.Arquivo.ToUpper().StartsWith("ERRO"))
            {
                cfg.Erro = cfg.Arquivo;
                return cfg;
            }

            cfg.NroLote = CriaNumeroLote();
            fi = new FileInfo(cfg.Arquivo);

            return cfg;
        }

        /// <summary>
        /// Returns the full path of the saved file, or a text that starts with "Erro:"; callers
        /// tell the two apart by that prefix. An empty filename means Folder.xmlLestAsigned.
        /// </summary>
        private string SalvaXML(string XML, string filename)
        {
            if (string.IsNullOrEmpty(XML))
                return "Erro: XML Inexistente!";
            if (string.IsNullOrEmpty(filename))
                filename = new FileInfo(Folder.xmlLestAsigned).FullName;

            // First turns escaped \" into ", then removes the remaining backslashes and turns
            // double quotes into single quotes; XML accepts either quote around attribute values.
            XML = XML.Replace("\\\"", "\"");
            XML = XML.Replace("\\", "").Replace("\"", "'");
            XmlDocument doc = new XmlDocument();

            try
            {
                FileInfo fi = new FileInfo(filename);

                if (!fi.Directory.Exists) fi.Directory.Create();
                // The old file is deleted before LoadXml runs, so malformed XML throws into the
                // catch and leaves no file at that path.
                if (fi.Exists)
                    Fn.ExcluiArquivo(fi.FullName);

                doc.LoadXml(XML);
                doc.Save(fi.FullName);

                return fi.FullName;
            }
            catch (Exception ex)
            {
                return "Erro: Falha ao Gerar o XML: " + ex.Message;
            }
        }

        /// <summary>
        /// Takes the next lot number from FuncoesNFe and stores it in the in-memory parameters and
        /// in the NRO_ULT_LOTE_NFE row of the Configuracao table.
        /// </summary>
        private int CriaNumeroLote()
        {
            FuncoesNFe df = new FuncoesNFe();
            int nLote = df.CriaNumeroLote();

            Fn.User.Config.Parametros.NRO_ULT_LOTE_NFE = nLote.ToString();
            DalHelper db = new DalHelper(Fn.User.ConexaoDB);
            db.ExecuteCommand("UPDATE Configuracao SET Valor = '" + Fn.User.Config.Parametros.NRO_ULT_LOTE_NFE + "' WHERE Parametro = 'NRO_ULT_LOTE_NFE'");
            db.Dispose();

            return nLote;
        }

        /// <summary>
        /// Queries Sefaz for documents addressed to the selected company, starting from the NSU in
        /// the text box. It returns a ResponseMsg for btnImportarSefaz_Click to show. The local
        /// Empresa hides the form's Empresa property inside this method.
        /// </summary>
        private ResponseMsg ImportarSefaz()
        {
            ResponseMsg response = new ResponseMsg();

            Config.Empresa = Fn.CInt(cbEmpresas.SelectedValue);
            Config.NSU = Fn.SetTexto(txtUltimaNSU.Text);
            if (Config.Empresa == 0) return new ResponseMsg("Necessário Selecionar uma Empresa!");

            Peldedex.Business.Cadastros.Empresa Empresa = Fn.GetUser().GetEmpresa(Config.Empresa);
            NFeAux util = new NFeAux(Empresa);

            string cpfCnpj = Empresa.cpfCnpj;
            cpfCnpj = Fn.RemoveLetras(cpfCnpj, false, false).Replace(",", string.Empty).Replace(".", string.Empty).Replace("-", string.Empty).Replace("/", string.Empty);
            // When the NSU text has value 0, "0" is sent, which starts the query at zero.
            if (Fn.CLong(Config.NSU) == 0) Config.NSU = "0";

            string filename = util.NFe.ConsultaDfeDestinatario(Config.NSU, cpfCnpj);
            // ConsultaDfeDestinatario returns either a file path, which is parsed, or a text that
            // becomes the message.
            if (Fn.IsFile(filename))
            {
                Peldedex.Business.NFe.DFe fDFe = new Peldedex.Business.NFe.DFe(filename, Config.Empresa);
                Config.NSU = fDFe.ultNSU.ToString();
                Fn.ExcluiArquivo(fDFe.ArquivoRetorno);
                // In the cStat 137 branch only the NSU box is updated, and the message is returned
                // with IsError true. In the 138 branch SalvarTabelas stores the documents, and its
                // message is returned as a non-error titled "Importação Notas".
                if (fDFe.cStat == 137)
                {
                    txtUltimaNSU.Text = Config.NSU;
                    return new ResponseMsg(fDFe.Mensagem + Fn.VbCrLf + fDFe.MensagemContinuacao);
                }
                else if (fDFe.cStat == 138)
                {
                    AcoesDFeConfig cfg = fDFe.SalvarTabelas();

                    if (cfg.Erro.Length > 0)
                        response = new ResponseMsg(cfg.Erro);
                    else
                        response = new ResponseMsg() { IsError = false, Mensagem = cfg.Mensagem, Titulo = "Importação Notas" };

                    return response;
                }
                else
                    return new ResponseMsg(fDFe.Mensagem);
            }
            else
            {
                // An empty return gets a fixed retry message, so the user never sees a blank
                // message.
                if (filename.Length == 0)
                    filename = "Não Foi Possível Obter a Lista de Notas. Tente Novamente" ;

                return new ResponseMsg(filename);
            }
        }

        /// <summary>
        /// Exceptions from ImportarSefaz become a ResponseMsg, so the wait dialog is closed after
        /// success and after failure alike. The list is reloaded every time so that imported
        /// documents and the new NSU appear.
        /// </summary>
        private void btnImportarSefaz_Click(object sender, EventArgs e)
        {
            ResponseMsg response = new ResponseMsg();

            Fn.Hourglass(true);
            Wait.Show("Aguarde. Processando Informações...");
            try
            {
                response = ImportarSefaz();
            }
            catch (Exception ex)
            {
                response = new ResponseMsg(ex);
            }
            Fn.Hourglass(false);
            Wait.Close();

            Fn.msgBox(response.Mensagem, response.Titulo, response.IsError);
            AtualizaLista();
        }

        /// <summary>
        /// Result shape for ImportarSefaz. The empty constructor means success. The string form has
        /// title "Atenção" and IsError true. The exception form has title "Erro" and adds the inner
        /// exception's message on a new line when it is not empty.
        /// </summary>
        public class ResponseMsg
        {
            public ResponseMsg()
            {
                Titulo = string.Empty;
                Mensagem = string.Empty;
                IsError = false;
            }

            public ResponseMsg(string mError)
            {
                Titulo = "Atenção";
                Mensagem = Fn.SetTexto(mError);
                IsError = true;
            }

            public ResponseMsg(Exception ex)
            {
                Titulo = "Erro";
                Mensagem = ex.Message;
                if (ex.InnerException != null)
                    if (Fn.SetTexto(ex.InnerException.Message).Length > 0)
                        Mensagem += Fn.VbCrLf + ex.InnerException.Message;
                IsError = true;
            }

            public string Titulo { get; set; }
            public string Mensagem { get; set; }
            public bool IsError { get; set; }
        }
        #endregion

        #region Code gerado pelo Designer

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// The SelectedIndexChanged handlers attached here are the ones the constructor detaches
        /// while it binds. Rows are added by hand and filled by UpdateRow through column Name, so
        /// the columns' DataPropertyName values are not used by the code shown.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.metroLabel2 = new uc.KryptonLabel();
            this.cbEmpresas = new uc.KryptonComboBox();
            this.cmbFiltroData = new uc.KryptonComboBox();
            this.metroLabel1 = new uc.KryptonLabel();
            this.GridListaDocumentos = new uc.KryptonDataGridView();
            this.MDFeCod = new uc.KryptonDataGridViewTextBoxColumn();
            this.MDFEdtEm = new uc.KryptonDataGridViewTextBoxColumn();
            this.MDFeDescEmit = new uc.KryptonDataGridViewTextBoxColumn();
            this.MDFenr = new uc.KryptonDataGridViewTextBoxColumn();
            this.MDFevNF = new uc.KryptonDataGridViewTextBoxColumn();
            this.MDFEStat = new uc.KryptonDataGridViewTextBoxColumn();
            this.btnAbrirArquivo = new uc.KryptonDataGridViewButtonColumn();
            this.btnAtualizar = new Bootstrap.Control.Button();
            this.txtUltimaNSU = new uc.KryptonTextBox();
            this.metroLabel3 = new uc.KryptonLabel();
            this.btnImportarSefaz = new Bootstrap.Control.Button();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.cbEmpresas)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbFiltroData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GridListaDocumentos)).BeginInit();
            this.pnlTop.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // metroLabel2
            // 
            this.metroLabel2.Location = new System.Drawing.Point(12, 12);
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
            this.cbEmpresas.Location = new System.Drawing.Point(11, 36);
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
            this.cmbFiltroData.Location = new System.Drawing.Point(420, 36);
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
            this.metroLabel1.Location = new System.Drawing.Point(420, 12);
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
            this.MDFEdtEm,
            this.MDFeDescEmit,
            this.MDFenr,
            this.MDFevNF,
            this.MDFEStat,
            this.btnAbrirArquivo});
            this.GridListaDocumentos.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GridListaDocumentos.Location = new System.Drawing.Point(0, 77);
            this.GridListaDocumentos.Margin = new System.Windows.Forms.Padding(4);
            this.GridListaDocumentos.MultiSelect = false;
            this.GridListaDocumentos.Name = "GridListaDocumentos";
            this.GridListaDocumentos.RowHeadersVisible = false;
            this.GridListaDocumentos.RowTemplate.Height = 18;
            this.GridListaDocumentos.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.GridListaDocumentos.ShowCellToolTips = false;
            this.GridListaDocumentos.Size = new System.Drawing.Size(884, 407);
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
            // MDFEdtEm
            // 
            this.MDFEdtEm.DataPropertyName = "DtEm";
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle2.Format = "d";
            dataGridViewCellStyle2.NullValue = null;
            this.MDFEdtEm.DefaultCellStyle = dataGridViewCellStyle2;
            this.MDFEdtEm.FillWeight = 50F;
            this.MDFEdtEm.HeaderText = "Dt Emi.";
            this.MDFEdtEm.Name = "MDFEdtEm";
            this.MDFEdtEm.ReadOnly = true;
            this.MDFEdtEm.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.MDFEdtEm.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.MDFEdtEm.Width = 130;
            // 
            // MDFeDescEmit
            // 
            this.MDFeDescEmit.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.MDFeDescEmit.DataPropertyName = "xEmit";
            this.MDFeDescEmit.HeaderText = "Emitente";
            this.MDFeDescEmit.Name = "MDFeDescEmit";
            this.MDFeDescEmit.ReadOnly = true;
            this.MDFeDescEmit.Width = 263;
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
            // MDFevNF
            // 
            this.MDFevNF.DataPropertyName = "vNF";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle3.Format = "N2";
            dataGridViewCellStyle3.NullValue = "0";
            this.MDFevNF.DefaultCellStyle = dataGridViewCellStyle3;
            this.MDFevNF.HeaderText = "Valor";
            this.MDFevNF.Name = "MDFevNF";
            this.MDFevNF.ReadOnly = true;
            this.MDFevNF.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.MDFevNF.Width = 120;
            // 
            // MDFEStat
            // 
            this.MDFEStat.DataPropertyName = "cSit";
            this.MDFEStat.HeaderText = "Status";
            this.MDFEStat.Name = "MDFEStat";
            this.MDFEStat.ReadOnly = true;
            this.MDFEStat.Width = 200;
            // 
            // btnAbrirArquivo
            // 
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.Color.Black;
            this.btnAbrirArquivo.DefaultCellStyle = dataGridViewCellStyle4;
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
            this.btnAtualizar.Location = new System.Drawing.Point(145, 7);
            this.btnAtualizar.Margin = new System.Windows.Forms.Padding(4);
            this.btnAtualizar.Name = "btnAtualizar";
            this.btnAtualizar.Padding = new System.Windows.Forms.Padding(14, 23, 14, 23);
            this.btnAtualizar.Size = new System.Drawing.Size(91, 35);
            this.btnAtualizar.Style = Bootstrap.Control.StyleType.Secondary;
            this.btnAtualizar.TabIndex = 133;
            this.btnAtualizar.Text = "Atualizar";
            this.btnAtualizar.Click += new System.EventHandler(this.btnAtualizar_Click);
            // 
            // txtUltimaNSU
            // 
            this.txtUltimaNSU.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            this.txtUltimaNSU.Location = new System.Drawing.Point(590, 36);
            this.txtUltimaNSU.Margin = new System.Windows.Forms.Padding(4);
            this.txtUltimaNSU.MaxLength = 200;
            this.txtUltimaNSU.Name = "txtUltimaNSU";
            this.txtUltimaNSU.Size = new System.Drawing.Size(84, 23);
            this.txtUltimaNSU.TabIndex = 17;
            // 
            // metroLabel3
            // 
            this.metroLabel3.Location = new System.Drawing.Point(590, 12);
            this.metroLabel3.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.metroLabel3.Name = "metroLabel3";
            this.metroLabel3.Size = new System.Drawing.Size(37, 20);
            this.metroLabel3.TabIndex = 135;
            this.metroLabel3.Values.Text = "NSU:";
            // 
            // btnImportarSefaz
            // 
            this.btnImportarSefaz.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(123)))), ((int)(((byte)(255)))));
            this.btnImportarSefaz.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(123)))), ((int)(((byte)(255)))));
            this.btnImportarSefaz.DrawBorder = true;
            this.btnImportarSefaz.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnImportarSefaz.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnImportarSefaz.IsOutline = true;
            this.btnImportarSefaz.Location = new System.Drawing.Point(7, 7);
            this.btnImportarSefaz.Margin = new System.Windows.Forms.Padding(4);
            this.btnImportarSefaz.Name = "btnImportarSefaz";
            this.btnImportarSefaz.Padding = new System.Windows.Forms.Padding(14, 23, 14, 23);
            this.btnImportarSefaz.Size = new System.Drawing.Size(130, 35);
            this.btnImportarSefaz.Style = Bootstrap.Control.StyleType.Primary;
            this.btnImportarSefaz.TabIndex = 136;
            this.btnImportarSefaz.Text = "Consultar Sefaz";
            this.btnImportarSefaz.Click += new System.EventHandler(this.btnImportarSefaz_Click);
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.metroLabel2);
            this.pnlTop.Controls.Add(this.cbEmpresas);
            this.pnlTop.Controls.Add(this.metroLabel3);
            this.pnlTop.Controls.Add(this.cmbFiltroData);
            this.pnlTop.Controls.Add(this.txtUltimaNSU);
            this.pnlTop.Controls.Add(this.metroLabel1);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Location = new System.Drawing.Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(884, 77);
            this.pnlTop.TabIndex = 137;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnImportarSefaz);
            this.panel1.Controls.Add(this.btnAtualizar);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 484);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(884, 48);
            this.panel1.TabIndex = 138;
            // 
            // uiListaDFeTransmissao
            // 
            this.ClientSize = new System.Drawing.Size(884, 532);
            this.Controls.Add(this.GridListaDocumentos);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pnlTop);
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "uiListaDFeTransmissao";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Listagem Notas Destinadas";
            this.Resize += new System.EventHandler(this.userListaNFeTransmissao_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.cbEmpresas)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbFiltroData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GridListaDocumentos)).EndInit();
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private uc.KryptonLabel metroLabel2;
        private uc.KryptonComboBox cbEmpresas;
        private uc.KryptonComboBox cmbFiltroData;
        private uc.KryptonLabel metroLabel1;
        internal uc.KryptonDataGridView GridListaDocumentos;
        private Bootstrap.Control.Button btnAtualizar;
        /// <summary>
        /// Hidden column that holds each row's document code, which the click handler uses to find
        /// its DFeData.
        /// </summary>
        private uc.KryptonDataGridViewTextBoxColumn MDFeCod;
        private uc.KryptonDataGridViewTextBoxColumn MDFEdtEm;
        private uc.KryptonDataGridViewTextBoxColumn MDFeDescEmit;
        private uc.KryptonDataGridViewTextBoxColumn MDFenr;
        private uc.KryptonDataGridViewTextBoxColumn MDFevNF;
        private uc.KryptonDataGridViewTextBoxColumn MDFEStat;
        /// <summary>
        /// Button column, shown as "+ Ações" on every row. The click handler picks it out by Name.
        /// </summary>
        private uc.KryptonDataGridViewButtonColumn btnAbrirArquivo;
        /// <summary>
        /// ImportarSefaz reads the starting NSU from it and writes it back in the cStat 137 branch;
        /// AtualizaLista fills it from the server's NSU.
        /// </summary>
        internal uc.KryptonTextBox txtUltimaNSU;
        private uc.KryptonLabel metroLabel3;
        private Bootstrap.Control.Button btnImportarSefaz;
        internal System.Windows.Forms.Panel pnlTop;
        internal System.Windows.Forms.Panel panel1;
        /// <summary>
        /// InitializeComponent never sets this, so it stays null and Dispose skips disposing it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #endregion
    }
}
