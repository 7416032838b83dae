/*
 * Main window of the desktop client: it hosts the ribbon and status bar, runs the login sequence
 * when first shown, and then builds and trims the ribbon menus from the logged-in user's
 * permissions. The constructor puts the form into MDI mode and publishes it through Forms.MdiForm;
 * onLoad disables the ribbon, and onShow re-enables it only after a user with a nonzero Codigo is
 * set through Fn.SetUser. Every menu button built by PopulaMenu routes through CallMenu, which
 * turns the button's Tag into a form id for Forms.GetForm. Folder creation and list refreshes
 * start on background tasks after login, reading the shared Fn.User.
 */
using Peldedex.Business.Cadastros;
using Peldedex.Business.NFe;
using Peldedex.ClassesApoio;
using Peldedex.Servicos;
using Peldedex.UI.Etiquetas;
using Peldedex.UI.Fiscal.NFe;
using Peldedex.UI.Login;
using Peldedex.DesktopUtil.Classes;
using NFe.Settings;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using static Peldedex.ClassesApoio.Fn;

namespace Peldedex.UI {
    public partial class InicialMain : ComponentFactory.Krypton.Toolkit.KryptonForm {

        /// <summary>
        /// Starts false and is set to true only as the last step of a successful onShow, so it also
        /// marks that login and menu setup have finished.
        /// </summary>
        private bool isFormUpdating = false;

        public InicialMain()
            : base() {
            // InitializeComponent must run first because every later step touches designer-created
            // controls such as mainTab and tabFiscal.
            InitializeComponent();

            // The Krypton strings are static, so this changes the dialog button captions for every
            // Krypton message box in the process, not just this form.
            SetConfiguracao();

            this.WindowState = FormWindowState.Maximized;

            this.BringToFront();

            // No panel exists yet at this point, so this call only switches on MDI mode and
            // registers this form as Forms.MdiForm.
            SetMdiContainer();

            // Overrides the designer's selected tab (Arquivos), so the Fiscal tab is shown first
            // unless PopulaMenu later removes it.
            this.mainTab.SelectedTab = this.tabFiscal;

            Forms.UltimoAcessoConfiguracao = DateTime.MinValue;

            LoadBackGround();
        }

        private void SetConfiguracao() {
            ComponentFactory.Krypton.Toolkit.KryptonManager.Strings.OK = "OK";
            ComponentFactory.Krypton.Toolkit.KryptonManager.Strings.Cancel = "Cancelar";
            ComponentFactory.Krypton.Toolkit.KryptonManager.Strings.Yes = "Sim";
            ComponentFactory.Krypton.Toolkit.KryptonManager.Strings.No = "Não";
            ComponentFactory.Krypton.Toolkit.KryptonManager.Strings.Abort = "Abortar";
            ComponentFactory.Krypton.Toolkit.KryptonManager.Strings.Retry = "Tentar Novamente";
            ComponentFactory.Krypton.Toolkit.KryptonManager.Strings.Ignore = "Ignorar";
            ComponentFactory.Krypton.Toolkit.KryptonManager.Strings.Close = "Fechar";
            ComponentFactory.Krypton.Toolkit.KryptonManager.Strings.Today = "Hoje";
        }

        /// <summary>
        /// Define o container MDI
        /// </summary>
        public void SetMdiContainer() {
            this.SetMdiContainer(true);
        }

        /// <summary>
        /// Define o container MDI
        /// IsMdiContainer Manipulação das Janelas como Containers
        /// </summary>
        public void SetMdiContainer(bool isContainer) {
            // Panel mode and MDI mode exclude each other: entering MDI mode drops the panel, and
            // leaving it builds a fresh panel. Forms.MdiForm points to this form either way.
            if (isContainer) {
                RemoveMainPanel();
                this.IsMdiContainer = true;
                Forms.MdiForm = this;
            } else {
                CriaMainPanel();
                this.IsMdiContainer = false;
                Forms.MdiForm = this;
            }
            this.Invalidate();
        }

        /// <summary>
        /// Stays null while the form is in MDI mode; only CriaMainPanel assigns it, and
        /// RemoveMainPanel clears it.
        /// </summary>
        private ComponentFactory.Krypton.Toolkit.KryptonPanel MainPanel { get; set; }

        /// <summary>
        /// Coloca o objetor No MainPanel
        /// </summary>
        public void SetMainPanel(System.Windows.Forms.Control obj) {
            // Does nothing unless a panel was created earlier through SetMdiContainer(false), so
            // in MDI mode the control is silently ignored.
            if (MainPanel == null) return;
            if (this.Controls == null) return;
            if (this.Controls.Count == 0) return;
            bool isNov = false;
            // The property can still hold a panel that is no longer in Controls, so the form's own
            // controls are searched by name, ignoring case. If no match is found, a new panel is
            // built and replaces the old reference.
            foreach (Control ctl in this.Controls) {
                if (ctl.Name.ToUpper().Equals("MainPanel".ToUpper())) {
                    isNov = true;
                    break;
                }
            }
            if (!isNov)
                CriaMainPanel();

            // Only the child at index 0 is removed. Because each call removes one child and adds
            // one, the panel keeps a single hosted control as long as nothing else adds to it.
            if (MainPanel.Controls.Count > 0)
                MainPanel.Controls.RemoveAt(0);

            MainPanel.Controls.Add(obj);
            obj.Parent = MainPanel;
            obj.Show();
            MainPanel.Invalidate();
            this.Invalidate();
        }

        private void RemoveMainPanel() {
            //Remove o MainPanel
            try {
                int indice = -1;
                // Looks for the panel by its name "MainPanel" rather than by reference, so a panel
                // that has been replaced is still found.
                for (int I = 0; I < this.Controls.Count; I++) {
                    if (this.Controls[I].Name.ToUpper().Equals("MainPanel".ToUpper())) {
                        indice = I;
                        break;
                    }
                }
                if (indice != -1)
                    this.Controls.RemoveAt(indice);
            } catch (Exception) { }

            // The reference is cleared even when no panel was found or removal threw, which leaves
            // SetMainPanel inert until CriaMainPanel runs again.
            MainPanel = null;
            this.Invalidate();
        }

        private void CriaMainPanel() {
            MainPanel = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            MainPanel.Dock = DockStyle.Fill;
            // With Dock set to Fill, the location and size below are only initial values; docking
            // sizes the panel to the client area left beside the ribbon and status bar.
            MainPanel.Location = new System.Drawing.Point(0, 115);
            MainPanel.Name = "MainPanel";
            MainPanel.Padding = new Padding(3);
            MainPanel.Size = new System.Drawing.Size(812, 499);
            MainPanel.TabIndex = 1;
            this.Controls.Add(MainPanel);
            this.Invalidate();
        }

        public void LoadRecentes() {
            // Each call adds another fixed entry to the app button's recent list, so calling it
            // twice shows two identical items.
            ComponentFactory.Krypton.Ribbon.KryptonRibbonRecentDoc recentDoc = new ComponentFactory.Krypton.Ribbon.KryptonRibbonRecentDoc();
            recentDoc.Text = "Mail Message";

            this.mainTab.RibbonAppButton.AppButtonRecentDocs.Add(recentDoc);

            this.mainTab.Refresh();
        }

        private void onLoad(object sender, EventArgs e) {
            this.WindowState = FormWindowState.Maximized;
            // The ribbon stays disabled until onShow has authenticated a user, so no menu can be
            // clicked during login.
            this.HabilitaMenu(false);
        }
        private void onShow(object sender, EventArgs e) {
            try {
                Application.DoEvents();

                this.ShowInTaskbar = true;
                string sDest = "";

                // Clears any previous user and status labels so that a failed login leaves no
                // stale identity on screen.
                Fn.SetUser(null);
                this.NomeUsuario.Text = string.Empty;
                this.NetworkStatus.Text = "Não Logado";
                this.NomeEmpresa.Text = string.Empty;
                bool isUserEnterprise = false;

                //Load o arquivo de configuração local
                LocalInfo li = new LocalInfo();
                //recupera a empresa Logada
                if (li.EmpresaID != 0 && Fn.SetTexto(li.EmpresaRazao).Length > 0) {
                    this.BringToFront();
                    Login.uiLoginUser lu = new Login.uiLoginUser();
                    lu.BringToFront();
                    if (lu.ShowDialog() == DialogResult.OK) {
                        isUserEnterprise = lu.ObterEmpresa;
                        Fn.SetUser(lu.User);
                        // A dialog returning OK with a user whose Codigo is 0 ends the process at
                        // once with the current exit code.
                        if (Fn.User.Codigo == 0)
                            Environment.Exit(Environment.ExitCode);
                    }
                } else
                    isUserEnterprise = true;
                //login de usuario
                if (isUserEnterprise) {
                    this.BringToFront();
                    uiLogin lo = new uiLogin();
                    lo.BringToFront();
                    lo.FocusFirstControl();
                    if (lo.ShowDialog() == DialogResult.OK) {
                        Fn.SetUser(lo.User);
                        if (Fn.User.Codigo == 0)
                            Environment.Exit(Environment.ExitCode);
                    }
                }
                //valida login de usuario
                bool isUsuarioNaoAutenticado = true;
                // A null user, for example after either dialog was cancelled, counts as not
                // authenticated, the same as a Codigo of 0.
                if (Fn.User != null)
                    isUsuarioNaoAutenticado = Fn.User.Codigo == 0;
                if (isUsuarioNaoAutenticado) {
                    ComponentFactory.Krypton.Toolkit.KryptonMessageBox.Show(Forms.MdiForm, sDest, "Falha na Autenticação", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Application.Exit();
                    return;
                }

                // This order matters: the ribbon is enabled first, then PopulaMenu attaches the
                // handlers and removes the tabs the user has no permission for.
                HabilitaMenu(true);
                this.HabilitaControles();
                //inicializar o preenchimento do menu
                this.PopulaMenu();
                //Cria os diretorios
                Task.Run(() => this.CriarPastas());
                //Atualiza as listagens principais
                Task.Run(() => Etiquetas.Lista.AtualizaLista(Fn.User));
                // These tasks are started without being awaited. They run alongside the rest of
                // this method and read the shared Fn.User, and any exceptions they throw are not
                // observed here.
                Task.Run(() => Fiscal.NFe.Lista.AtualizaLista(Fn.User));

                //Verifica se existem NFes Pendentes de transmissao
                List<NFeServiceConfig> oList = uiVisualizaArquivos.PendenciaTransmissao();
                // Pending files are offered for transmission only when at least one exists, and
                // the dialog opens only if the user confirms.
                if (oList.Count > 0) {
                    string message = $"Existem Arquivos Pendentes para Transmitir ao Servidor. Deseja realizar a transmissão agora?";
                    if (Confirma(message, "Pendencia de Transmissão")) {
                        uiVisualizaArquivos ui = new uiVisualizaArquivos(oList);
                        ui.ShowDialog();
                    }
                }

                Empresa oEmpresa = Fn.User.InfoEmpresa;
                //Atualizar os Status
                this.NetworkStatus.Text = "Logado";
                this.NomeUsuario.Text = "Usuário: " + Fn.User.Nome;
                // Expects Fn.User.InfoEmpresa to be non-null; an exception here falls into the
                // catch below and closes the application.
                this.NomeEmpresa.Text = oEmpresa.RazaoSocial;

                Fn.Hourglass(false);
                IsFormUpdating = true;
            } catch (Exception ex) {
                Peldedex.ClassesApoio.Erro erro = new Peldedex.ClassesApoio.Erro(ex, true, true);
                // The closing handler is detached before Application.Exit, so the exit path does
                // not run onClose.
                this.FormClosing -= new FormClosingEventHandler(onClose);
                Application.Exit();
            }
        }

        public bool IsFormUpdating {
            get { return this.isFormUpdating; }
            set { this.isFormUpdating = value; }
        }

        public void HabilitaControles() {
        }

        protected void LoadBackGround() {
        }

        /// <summary>
        /// Runs on a thread-pool task started by onShow. It gathers the application-wide folders
        /// plus every folder returned by NFeAux.GetFolders for each company of the current user,
        /// removes duplicates, creates the missing folders, and then writes each company's logo.
        /// </summary>
        private void CriarPastas() {
            //cria pastas Basicas
            List<string> lstFolder = new List<string>();

            //FolderName
            lstFolder.Add(Fn.DiretorioAplicacao + "\\Arquivos");
            lstFolder.Add(Fn.DiretorioAplicacao + "\\Modelos");
            lstFolder.Add(Fn.DiretorioAplicacao + "\\NFe");
            lstFolder.Add(Fn.PastaTransmissão);
            lstFolder.Add(Fn.TempDir);

            //FolderName das empresas
            foreach (Business.Cadastros.Empresa oEmpresa in Fn.User.Empresas) {
                FolderInfo oFolder = NFeAux.GetFolders(oEmpresa.Codigo);
                lstFolder.Add(oFolder.PastaXmlAssinar);
                lstFolder.Add(oFolder.PastaEmpresa);
                lstFolder.Add(oFolder.PastaXmlEnvio);
                lstFolder.Add(oFolder.PastaXmlRetorno);
                lstFolder.Add(oFolder.PastaXmlEnviado);
                lstFolder.Add(oFolder.PastaXmlErro);
                lstFolder.Add(oFolder.PastaBackup);
                lstFolder.Add(oFolder.PastaXmlEmLote);
                lstFolder.Add(oFolder.PastaValidar);
                lstFolder.Add(oFolder.PastaDanfeMon);
                lstFolder.Add(oFolder.PastaDownloadNFeDest);
                lstFolder.Add(oFolder.FTPPastaAutorizados);
                lstFolder.Add(oFolder.FTPPastaRetornos);
                lstFolder.Add(oFolder.PastaCCe);
                lstFolder.Add(oFolder.PastaAutorizados);
                lstFolder.Add(oFolder.PastaArquivosWSDL);
                lstFolder.Add(oFolder.PastaSchemas);
                lstFolder.Add(oFolder.PastaContingencia);
                lstFolder.Add(oFolder.PastaValidado);
            }
            //remove FolderNames repetidos

            List<string> lstNovaFolder = new List<string>();
            // Blank entries are skipped. Each path is trimmed and its forward slashes become
            // backslashes before a case-insensitive duplicate check. For example, " C:/App/NFe"
            // and "c:\app\nfe" both reduce to the same folder, and only the first form seen is
            // kept.
            foreach (string sFolder in lstFolder) {
                if (!string.IsNullOrEmpty(sFolder)) {
                    string sVal = sFolder.Trim().Replace("/", "\\");
                    int indice = -1;
                    if (lstNovaFolder.Count > 0)
                        indice = lstNovaFolder.FindIndex(c => c.ToUpper().Equals(sVal.ToUpper()));
                    if (indice == -1)
                        lstNovaFolder.Add(sVal);
                }
            }
            lstFolder = lstNovaFolder.OrderBy(c => c).ToList();
            foreach (string sFolder in lstFolder) {
                // A folder that cannot be created is skipped silently, and the loop continues with
                // the remaining folders.
                try {
                    DirectoryInfo info = new DirectoryInfo(sFolder);
                    if (!info.Exists)
                        info.Create();
                } catch (Exception) {
                }
            }
            //Grava sempre o arquivo de logo no sistema de arquivos
            //Empresas
            foreach (Business.Cadastros.Empresa oEmpresa in Fn.GetUser().Empresas) {
                oEmpresa.GravaLogoNfe();
            }
        }

        private void AbreDocumentoRecente_Click(object sender, EventArgs e) {
        }

        private void onClose(object sender, FormClosingEventArgs e) {
        }

        /// <summary>
        /// Habilita ou desabilita os Menus da tela principal
        /// </summary>
        public void HabilitaMenu(bool Habilita) {
            this.mainTab.Enabled = Habilita;
            // DoEvents lets the enabled or disabled state repaint immediately, even when the
            // caller keeps the UI thread busy afterward.
            Application.DoEvents();
        }

        /// <summary>
        /// Tabs are matched by their visible Text, ignoring case, and the first matching tab is
        /// removed. Every tab checked before that match also loses a group whose TextLine1 equals
        /// TabName; for "Fiscal", the Arquivos tab is searched for a "Fiscal" group before the
        /// Fiscal tab itself is removed.
        /// </summary>
        private void RemoveTab(string TabName) {
            for (int I = 0; I < this.mainTab.RibbonTabs.Count; I++) {
                ComponentFactory.Krypton.Ribbon.KryptonRibbonTab item = this.mainTab.RibbonTabs[I];
                if (item.Text.ToUpper().Equals(TabName.ToUpper())) {
                    mainTab.RibbonTabs.Remove(this.mainTab.RibbonTabs[I]);
                    return;
                } else {
                    if (item != null) {
                        RemoveTab(item, TabName);
                    }
                }
            }
        }

        /// <summary>
        /// Removes only the first group whose TextLine1 matches groupName, inside the first tab
        /// whose Text matches TabName. If no tab matches, nothing changes.
        /// </summary>
        private void RemoveTab(string TabName, string groupName) {
            for (int I = 0; I < this.mainTab.RibbonTabs.Count; I++) {
                ComponentFactory.Krypton.Ribbon.KryptonRibbonTab item = this.mainTab.RibbonTabs[I];
                if (item.Text.ToUpper().Equals(TabName.ToUpper())) {
                    RemoveTab(this.mainTab.RibbonTabs[I], groupName);
                    return;
                }
            }
        }

        private void RemoveTab(ComponentFactory.Krypton.Ribbon.KryptonRibbonTab oTab, string groupName) {
            if (oTab == null) return;
            if (oTab.Groups == null) return;
            if (oTab.Groups.Count == 0) return;
            for (int I = 0; I < oTab.Groups.Count; I++) {
                ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup item = oTab.Groups[I];
                if (item != null) {
                    ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup g = item;
                    if (g.TextLine1.ToUpper().Equals(groupName.ToUpper())) {
                        oTab.Groups.Remove(oTab.Groups[I]);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Preenche o Menu de Atalho
        /// </summary>
        public void PopulaMenu() {
            UserDefinition oUser = Fn.GetUser();
            try {
                EventHandler CallMenu = new EventHandler(this.CallMenu);
                PopulaMenuSuperior menu = new PopulaMenuSuperior();
                menu.MontaMenuPendencia(this, CallMenu);
                menu.MontaMenuSuporte(this, CallMenu);    

                // Both checks compare against designer captions ("Fiscal" as a tab Text and
                // "Configurações" as a group TextLine1), so renaming those captions in the
                // designer stops these permission removals.
                if (!oUser.getPermissaoApp(Permissao.NOTAS_FISCAIS))
                    this.RemoveTab("Fiscal");
                else {
                    //Nota Fiscal Eletronica
                    menu.MontaMenuNotaFiscalEletronica(this, CallMenu);
                    if (!oUser.getPermissaoApp(Permissao.PERMITE_PARAMETROS_NFE))
                        this.RemoveTab("Fiscal", "Configurações");
                }
                //Etiquetas
                menu.MontaMenuEtiquetas(this, CallMenu);                
            } catch (Exception ex) {
                // Any failure while building menus is wrapped in Erro and rethrown, so it reaches
                // the catch in onShow, which exits the application.
                throw new Peldedex.ClassesApoio.Erro(ex, true, true);
            }
        }

        /// <summary>
        /// Rotina padrão para chamada do Menu
        /// </summary>
        private void CallMenu(object sender, EventArgs e) {
            // The form id comes from the sender's Tag. If the Tag is empty, a ribbon button falls
            // back to TextLine1 and a menu item falls back to Name. For example, btnListaNFe
            // resolves to "uiListaNFeTransmissao", and btnChatAtendimento, which has no Tag,
            // resolves to "Suporte". A sender of any other type passes an empty id.
            string sFormId = string.Empty;
            if (sender == null) return;
            if (sender is ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton) {
                ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton s = (ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton)sender;
                if (s.Tag != null)
                    sFormId = Fn.SetTexto(s.Tag as object).Trim();
                if (string.IsNullOrEmpty(sFormId))
                    sFormId = s.TextLine1;
            }
            if (sender is ToolStripMenuItem) {
                ToolStripMenuItem t = (ToolStripMenuItem)sender;
                if (t.Tag != null)
                    sFormId = Fn.SetTexto(t.Tag).Trim();
                if (string.IsNullOrEmpty(sFormId))
                    sFormId = t.Name;
            }

            Form f = Forms.GetForm(sFormId, this);

            // The DialogResult of the returned form picks the display mode: None means a modeless
            // show inside the MDI host, and any other value means a modal dialog.
            if (f.DialogResult == DialogResult.None) {
                f.Select();
                f.Visible = false;
                f.Show();
            } else {
                f.ShowDialog();
            }
        }

        /// <summary>
        /// Rotina padrão para chamada do Relatorio
        /// </summary>
        private void CallReport(object sender, EventArgs e) {

        }

        private void OpenSuporteOnline(object sender, EventArgs e) {
            try {
                // Any failure to launch the external browser is swallowed, so the click simply has
                // no effect.
                Process.Start("https://chat.chatra.io/?isModern=true#hostId=CHATRA_HOST_ID&mode=widget&buttonType=round&lang=pt&currentPage=ClienteExemplo&isModern=true&groupId=CHATRA_GROUP_ID");
            } catch (Exception) {

            }
        }

        private void btnExibeOrcamentos_Click(object sender, EventArgs e) {

        }

        private void ribbonOrbOptionButton2_Click(object sender, EventArgs e) {
            // Builds a fixed multi-line "about" text, with Fn.VbCrLf separating the lines, and
            // shows it through Fn.msgBox.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(@"Desenvolvido por " + Fn.VbCrLf);
            sb.Append(@"EXEMPLO DESENVOLVIMENTO DE SISTEMAS LTDA" + Fn.VbCrLf);
            sb.Append(@"website: http://www.exemplo-sistemas.example/" + Fn.VbCrLf);
            sb.Append(@"email: suporte@exemplo-sistemas.example" + Fn.VbCrLf);
            Fn.msgBox(sb.ToString(), "SOBRE O SISTEMA", false);
        }

        public void FocusMdiChildren() {
            try {
                //Se não existe janela ativa
                if (this.ActiveMdiChild != null) {
                    // Children are matched by Name, not by reference, so if several open children
                    // share the active child's name, the first one in MdiChildren order is the one
                    // brought to front.
                    foreach (Form item in this.MdiChildren) {
                        if (item.Name == this.ActiveMdiChild.Name) {
                            item.BringToFront();
                            item.Activate();
                            break;
                        }
                    }
                }
            } catch (Exception) { }
        }

        private void ribbonOrbMenuItem6_Click(object sender, EventArgs e) {

        }


    }
}
