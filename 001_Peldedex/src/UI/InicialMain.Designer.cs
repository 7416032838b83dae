namespace Peldedex.UI {
    partial class InicialMain {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InicialMain));
            this.mainTab = new ComponentFactory.Krypton.Ribbon.KryptonRibbon();
            this.tabArquivos = new ComponentFactory.Krypton.Ribbon.KryptonRibbonTab();
            this.groupTransmissao = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup();
            this.kryptonRibbonGroupTriple2 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple();
            this.btnPendenciaTransmissao = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton();
            this.rbnImportacao = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup();
            this.kryptonRibbonGroupTriple7 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple();
            this.rbImportarProduto = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton();
            this.cmsCadastroProdutos = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolImportarMateriais = new System.Windows.Forms.ToolStripMenuItem();
            this.toolImportarRevenda = new System.Windows.Forms.ToolStripMenuItem();
            this.toolImportarAlmoxarifado = new System.Windows.Forms.ToolStripMenuItem();
            this.rbImportarServicos = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton();
            this.cmsCadastroServicos = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolImportaBeneficiamento = new System.Windows.Forms.ToolStripMenuItem();
            this.toolImportaServicoExterno = new System.Windows.Forms.ToolStripMenuItem();
            this.rbImportarPessoas = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton();
            this.cmsCadastroPessoas = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolImportarClientes = new System.Windows.Forms.ToolStripMenuItem();
            this.toolImportarFornecedores = new System.Windows.Forms.ToolStripMenuItem();
            this.toolImportarColaboradores = new System.Windows.Forms.ToolStripMenuItem();
            this.kryptonRibbonGroupTriple8 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple();
            this.rbImportaPrecos = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton();
            this.cmsImportarPrecos = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolImportaTabela = new System.Windows.Forms.ToolStripMenuItem();
            this.toolImportaCustos = new System.Windows.Forms.ToolStripMenuItem();
            this.toolImportaMargem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabFiscal = new ComponentFactory.Krypton.Ribbon.KryptonRibbonTab();
            this.groupNotasFiscais = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup();
            this.kryptonRibbonGroupTriple6 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple();
            this.btnListaNFe = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton();
            this.btnListaMDFe = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton();
            this.btnFuncoesSefaz = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton();
            this.kryptonRibbonGroupTriple3 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple();
            this.btnListaDFeTransmissao = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton();
            this.groupConfiguracaoNFe = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup();
            this.kryptonRibbonGroupTriple1 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple();
            this.btnCertificadoDigital = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton();
            this.btnConfiguracaoNFe = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton();
            this.tabAjuda = new ComponentFactory.Krypton.Ribbon.KryptonRibbonTab();
            this.groupSuporte = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup();
            this.kryptonRibbonGroupTriple4 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple();
            this.btnChatAtendimento = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton();
            this.btnSobreSistema = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton();
            this.tabEtiquetas = new ComponentFactory.Krypton.Ribbon.KryptonRibbonTab();
            this.groupEtiquetas = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup();
            this.kryptonRibbonGroupTriple5 = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple();
            this.btnImpressaoEtiquetas = new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton();
            this.kryptonManager = new ComponentFactory.Krypton.Toolkit.KryptonManager(this.components);
            this.StatusStrip1 = new System.Windows.Forms.StatusStrip();
            this.NetworkStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.NomeUsuario = new System.Windows.Forms.ToolStripStatusLabel();
            this.TipoServidor = new System.Windows.Forms.ToolStripStatusLabel();
            this.NomeEmpresa = new System.Windows.Forms.ToolStripStatusLabel();
            this.txtMsgExecucaoTarefas = new System.Windows.Forms.ToolStripStatusLabel();
            ((System.ComponentModel.ISupportInitialize)(this.mainTab)).BeginInit();
            this.cmsCadastroProdutos.SuspendLayout();
            this.cmsCadastroServicos.SuspendLayout();
            this.cmsCadastroPessoas.SuspendLayout();
            this.cmsImportarPrecos.SuspendLayout();
            this.StatusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainTab
            // 
            this.mainTab.InDesignHelperMode = true;
            this.mainTab.Name = "mainTab";
            this.mainTab.RibbonAppButton.AppButtonImage = global::Peldedex.Properties.Resources.accepted_20;
            this.mainTab.RibbonStrings.CustomizeQuickAccessToolbar = "Customizar Barra de Acesso Rápido";
            this.mainTab.RibbonStrings.Minimize = "Mi&nimizar o Ribbon";
            this.mainTab.RibbonStrings.RecentDocuments = "Documentos Recentes";
            this.mainTab.RibbonStrings.ShowAboveRibbon = "&Mostrar acima da faixa de opções";
            this.mainTab.RibbonStrings.ShowBelowRibbon = "&Mostrar abaixo da faixa de opções";
            this.mainTab.RibbonTabs.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonTab[] {
                this.tabArquivos,
                this.tabFiscal,
                this.tabAjuda,
                this.tabEtiquetas});
            this.mainTab.SelectedTab = this.tabArquivos;
            this.mainTab.Size = new System.Drawing.Size(812, 115);
            this.mainTab.TabIndex = 0;
            // 
            // tabArquivos
            // 
            this.tabArquivos.Groups.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup[] {
                this.groupTransmissao,
                this.rbnImportacao});
            this.tabArquivos.Text = "Arquivos";
            // 
            // groupTransmissao
            // 
            this.groupTransmissao.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupContainer[] {
                this.kryptonRibbonGroupTriple2});
            this.groupTransmissao.TextLine1 = "Transmissão";
            // 
            // kryptonRibbonGroupTriple2
            // 
            this.kryptonRibbonGroupTriple2.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupItem[] {
                this.btnPendenciaTransmissao});
            // 
            // btnPendenciaTransmissao
            // 
            this.btnPendenciaTransmissao.ImageLarge = global::Peldedex.Properties.Resources.SaveSentItemLarge;
            this.btnPendenciaTransmissao.TextLine1 = "Arquivos";
            this.btnPendenciaTransmissao.TextLine2 = "Pendentes";
            // 
            // rbnImportacao
            // 
            this.rbnImportacao.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupContainer[] {
                this.kryptonRibbonGroupTriple7,
                this.kryptonRibbonGroupTriple8});
            this.rbnImportacao.TextLine1 = "Importação Arquivos";
            // 
            // kryptonRibbonGroupTriple7
            // 
            this.kryptonRibbonGroupTriple7.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupItem[] {
                this.rbImportarProduto,
                this.rbImportarServicos,
                this.rbImportarPessoas});
            // 
            // rbImportarProduto
            // 
            this.rbImportarProduto.ButtonType = ComponentFactory.Krypton.Ribbon.GroupButtonType.DropDown;
            this.rbImportarProduto.ContextMenuStrip = this.cmsCadastroProdutos;
            this.rbImportarProduto.ImageLarge = global::Peldedex.Properties.Resources.ImportarProdutos;
            this.rbImportarProduto.ImageSmall = global::Peldedex.Properties.Resources.ImportarProdutos;
            this.rbImportarProduto.TextLine1 = "Cadastro";
            this.rbImportarProduto.TextLine2 = "Produtos";
            // 
            // cmsCadastroProdutos
            // 
            this.cmsCadastroProdutos.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.cmsCadastroProdutos.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.toolImportarMateriais,
                this.toolImportarRevenda,
                this.toolImportarAlmoxarifado});
            this.cmsCadastroProdutos.Name = "cmsPaste";
            this.cmsCadastroProdutos.Size = new System.Drawing.Size(214, 70);
            // 
            // toolImportarMateriais
            // 
            this.toolImportarMateriais.Name = "toolImportarMateriais";
            this.toolImportarMateriais.Size = new System.Drawing.Size(213, 22);
            this.toolImportarMateriais.Tag = "uiImportarMateriais";
            this.toolImportarMateriais.Text = "Materiais / Pedras";
            // 
            // toolImportarRevenda
            // 
            this.toolImportarRevenda.Name = "toolImportarRevenda";
            this.toolImportarRevenda.Size = new System.Drawing.Size(213, 22);
            this.toolImportarRevenda.Tag = "uiImportarRevenda";
            this.toolImportarRevenda.Text = "Produtos de Revenda";
            // 
            // toolImportarAlmoxarifado
            // 
            this.toolImportarAlmoxarifado.Name = "toolImportarAlmoxarifado";
            this.toolImportarAlmoxarifado.Size = new System.Drawing.Size(213, 22);
            this.toolImportarAlmoxarifado.Tag = "uiImportarAlmoxarifado";
            this.toolImportarAlmoxarifado.Text = "Produtos de Almoxarifado";
            // 
            // rbImportarServicos
            // 
            this.rbImportarServicos.ButtonType = ComponentFactory.Krypton.Ribbon.GroupButtonType.DropDown;
            this.rbImportarServicos.ContextMenuStrip = this.cmsCadastroServicos;
            this.rbImportarServicos.ImageLarge = global::Peldedex.Properties.Resources.ImportarCadastro;
            this.rbImportarServicos.ImageSmall = global::Peldedex.Properties.Resources.ImportarCadastro;
            this.rbImportarServicos.TextLine1 = "Cadastro";
            this.rbImportarServicos.TextLine2 = "Serviços";
            // 
            // cmsCadastroServicos
            // 
            this.cmsCadastroServicos.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.cmsCadastroServicos.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.toolImportaBeneficiamento,
                this.toolImportaServicoExterno});
            this.cmsCadastroServicos.Name = "cmsPaste";
            this.cmsCadastroServicos.Size = new System.Drawing.Size(166, 48);
            // 
            // toolImportaBeneficiamento
            // 
            this.toolImportaBeneficiamento.Name = "toolImportaBeneficiamento";
            this.toolImportaBeneficiamento.Size = new System.Drawing.Size(165, 22);
            this.toolImportaBeneficiamento.Tag = "uiImportarBeneficiamento";
            this.toolImportaBeneficiamento.Text = "Acabamentos";
            // 
            // toolImportaServicoExterno
            // 
            this.toolImportaServicoExterno.Name = "toolImportaServicoExterno";
            this.toolImportaServicoExterno.Size = new System.Drawing.Size(165, 22);
            this.toolImportaServicoExterno.Tag = "uiImportarServicoExterno";
            this.toolImportaServicoExterno.Text = "Serviços Externos";
            // 
            // rbImportarPessoas
            // 
            this.rbImportarPessoas.ButtonType = ComponentFactory.Krypton.Ribbon.GroupButtonType.DropDown;
            this.rbImportarPessoas.ContextMenuStrip = this.cmsCadastroPessoas;
            this.rbImportarPessoas.ImageLarge = global::Peldedex.Properties.Resources.ImportarPessoas;
            this.rbImportarPessoas.ImageSmall = global::Peldedex.Properties.Resources.ImportarPessoas;
            this.rbImportarPessoas.TextLine1 = "Cadastro";
            this.rbImportarPessoas.TextLine2 = "Pessoas";
            // 
            // cmsCadastroPessoas
            // 
            this.cmsCadastroPessoas.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.cmsCadastroPessoas.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.toolImportarClientes,
                this.toolImportarFornecedores,
                this.toolImportarColaboradores});
            this.cmsCadastroPessoas.Name = "cmsPaste";
            this.cmsCadastroPessoas.Size = new System.Drawing.Size(152, 70);
            // 
            // toolImportarClientes
            // 
            this.toolImportarClientes.Name = "toolImportarClientes";
            this.toolImportarClientes.Size = new System.Drawing.Size(151, 22);
            this.toolImportarClientes.Tag = "uiImportarClientes";
            this.toolImportarClientes.Text = "Clientes";
            // 
            // toolImportarFornecedores
            // 
            this.toolImportarFornecedores.Name = "toolImportarFornecedores";
            this.toolImportarFornecedores.Size = new System.Drawing.Size(151, 22);
            this.toolImportarFornecedores.Tag = "uiImportarFornecedores";
            this.toolImportarFornecedores.Text = "Fornecedores";
            // 
            // toolImportarColaboradores
            // 
            this.toolImportarColaboradores.Name = "toolImportarColaboradores";
            this.toolImportarColaboradores.Size = new System.Drawing.Size(151, 22);
            this.toolImportarColaboradores.Tag = "uiImportarColaboradores";
            this.toolImportarColaboradores.Text = "Colaboradores";
            // 
            // kryptonRibbonGroupTriple8
            // 
            this.kryptonRibbonGroupTriple8.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupItem[] {
                this.rbImportaPrecos});
            // 
            // rbImportaPrecos
            // 
            this.rbImportaPrecos.ButtonType = ComponentFactory.Krypton.Ribbon.GroupButtonType.DropDown;
            this.rbImportaPrecos.ContextMenuStrip = this.cmsImportarPrecos;
            this.rbImportaPrecos.ImageLarge = global::Peldedex.Properties.Resources.Lista_Precos;
            this.rbImportaPrecos.Tag = "uiImportaTabela";
            this.rbImportaPrecos.TextLine1 = "Importar";
            this.rbImportaPrecos.TextLine2 = "Preços";
            // 
            // cmsImportarPrecos
            // 
            this.cmsImportarPrecos.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.cmsImportarPrecos.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.toolImportaTabela,
                this.toolImportaCustos,
                this.toolImportaMargem});
            this.cmsImportarPrecos.Name = "cmsImportarPrecos";
            this.cmsImportarPrecos.Size = new System.Drawing.Size(160, 48);
            // 
            // toolImportaTabela
            // 
            this.toolImportaTabela.Name = "toolImportaTabela";
            this.toolImportaTabela.Size = new System.Drawing.Size(159, 22);
            this.toolImportaTabela.Tag = "uiImportaTabela";
            this.toolImportaTabela.Text = "Importar Preços";
            // 
            // toolImportaCustos
            // 
            this.toolImportaCustos.Name = "toolImportaCustos";
            this.toolImportaCustos.Size = new System.Drawing.Size(159, 22);
            this.toolImportaCustos.Tag = "uiImportarCustos";
            this.toolImportaCustos.Text = "Importar Custos";
            // 
            // toolImportaMargem
            // 
            this.toolImportaMargem.Name = "toolImportaMargem";
            this.toolImportaMargem.Size = new System.Drawing.Size(159, 22);
            this.toolImportaMargem.Tag = "uiImportarMargem";
            this.toolImportaMargem.Text = "Importar Margem";
            // 
            // tabFiscal
            // 
            this.tabFiscal.Groups.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup[] {
                this.groupNotasFiscais,
                this.groupConfiguracaoNFe});
            this.tabFiscal.KeyTip = "A";
            this.tabFiscal.Text = "Fiscal";
            // 
            // groupNotasFiscais
            // 
            this.groupNotasFiscais.AllowCollapsed = false;
            this.groupNotasFiscais.DialogBoxLauncher = false;
            this.groupNotasFiscais.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupContainer[] {
                this.kryptonRibbonGroupTriple6,
                this.kryptonRibbonGroupTriple3});
            this.groupNotasFiscais.TextLine1 = "Documentos Fiscais";
            // 
            // kryptonRibbonGroupTriple6
            // 
            this.kryptonRibbonGroupTriple6.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupItem[] {
                this.btnListaNFe,
                this.btnListaMDFe,
                this.btnFuncoesSefaz});
            this.kryptonRibbonGroupTriple6.MinimumSize = ComponentFactory.Krypton.Ribbon.GroupItemSize.Large;
            // 
            // btnListaNFe
            // 
            this.btnListaNFe.ImageLarge = global::Peldedex.Properties.Resources.nfe_48;
            this.btnListaNFe.Tag = "uiListaNFeTransmissao";
            this.btnListaNFe.TextLine1 = "Listagem";
            this.btnListaNFe.TextLine2 = "NF-e";
            // 
            // btnListaMDFe
            // 
            this.btnListaMDFe.ImageLarge = global::Peldedex.Properties.Resources.MDFe;
            this.btnListaMDFe.KeyTip = "C";
            this.btnListaMDFe.Tag = "uiListaMDFeTransmissao";
            this.btnListaMDFe.TextLine1 = "Listagem";
            this.btnListaMDFe.TextLine2 = "MDF-e";
            // 
            // btnFuncoesSefaz
            // 
            this.btnFuncoesSefaz.ImageLarge = global::Peldedex.Properties.Resources.AppMenuPrintStyles;
            this.btnFuncoesSefaz.Tag = "uiFuncoes";
            this.btnFuncoesSefaz.TextLine1 = "Funções";
            this.btnFuncoesSefaz.TextLine2 = "Sefaz";
            // 
            // kryptonRibbonGroupTriple3
            // 
            this.kryptonRibbonGroupTriple3.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupItem[] {
                this.btnListaDFeTransmissao});
            // 
            // btnListaDFeTransmissao
            // 
            this.btnListaDFeTransmissao.ImageLarge = global::Peldedex.Properties.Resources.AppMenuProperties;
            this.btnListaDFeTransmissao.Tag = "uiListaDFeTransmissao";
            this.btnListaDFeTransmissao.TextLine1 = "Manifesto";
            this.btnListaDFeTransmissao.TextLine2 = "DF-e";
            // 
            // groupConfiguracaoNFe
            // 
            this.groupConfiguracaoNFe.AllowCollapsed = false;
            this.groupConfiguracaoNFe.DialogBoxLauncher = false;
            this.groupConfiguracaoNFe.Image = global::Peldedex.Properties.Resources.AppMenuPrintStyles;
            this.groupConfiguracaoNFe.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupContainer[] {
                this.kryptonRibbonGroupTriple1});
            this.groupConfiguracaoNFe.KeyTipGroup = "C";
            this.groupConfiguracaoNFe.TextLine1 = "Configurações";
            // 
            // kryptonRibbonGroupTriple1
            // 
            this.kryptonRibbonGroupTriple1.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupItem[] {
                this.btnCertificadoDigital,
                this.btnConfiguracaoNFe});
            this.kryptonRibbonGroupTriple1.MinimumSize = ComponentFactory.Krypton.Ribbon.GroupItemSize.Large;
            // 
            // btnCertificadoDigital
            // 
            this.btnCertificadoDigital.ImageLarge = global::Peldedex.Properties.Resources.login;
            this.btnCertificadoDigital.KeyTip = "R";
            this.btnCertificadoDigital.Tag = "uiCertificadoDigital";
            this.btnCertificadoDigital.TextLine1 = "Certificado";
            this.btnCertificadoDigital.TextLine2 = "Digital";
            // 
            // btnConfiguracaoNFe
            // 
            this.btnConfiguracaoNFe.ImageLarge = global::Peldedex.Properties.Resources.gear;
            this.btnConfiguracaoNFe.KeyTip = "S";
            this.btnConfiguracaoNFe.Tag = "uiConfiguracaoNFe";
            this.btnConfiguracaoNFe.TextLine1 = "Parâmetros";
            this.btnConfiguracaoNFe.TextLine2 = "Transmissão";
            // 
            // tabAjuda
            // 
            this.tabAjuda.Groups.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup[] {
                this.groupSuporte});
            this.tabAjuda.Text = "Ajuda";
            // 
            // groupSuporte
            // 
            this.groupSuporte.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupContainer[] {
                this.kryptonRibbonGroupTriple4});
            this.groupSuporte.TextLine1 = "Ajuda";
            // 
            // kryptonRibbonGroupTriple4
            // 
            this.kryptonRibbonGroupTriple4.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupItem[] {
                this.btnChatAtendimento,
                this.btnSobreSistema});
            // 
            // btnChatAtendimento
            // 
            this.btnChatAtendimento.TextLine1 = "Suporte";
            this.btnChatAtendimento.TextLine2 = "Técnico";
            // 
            // btnSobreSistema
            // 
            this.btnSobreSistema.ImageLarge = global::Peldedex.Properties.Resources.about;
            this.btnSobreSistema.Tag = "uiSobre";
            this.btnSobreSistema.TextLine1 = "Sobre o";
            this.btnSobreSistema.TextLine2 = "Sistema";
            // 
            // tabEtiquetas
            // 
            this.tabEtiquetas.Groups.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup[] {
                this.groupEtiquetas});
            this.tabEtiquetas.Text = "Etiquetas";
            // 
            // groupEtiquetas
            // 
            this.groupEtiquetas.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupContainer[] {
                this.kryptonRibbonGroupTriple5});
            this.groupEtiquetas.TextLine1 = "Etiquetas";
            // 
            // kryptonRibbonGroupTriple5
            // 
            this.kryptonRibbonGroupTriple5.Items.AddRange(new ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupItem[] {
                this.btnImpressaoEtiquetas});
            // 
            // btnImpressaoEtiquetas
            // 
            this.btnImpressaoEtiquetas.ImageLarge = global::Peldedex.Properties.Resources.barcode_100450;
            this.btnImpressaoEtiquetas.Tag = "uiListaEtiquetas";
            this.btnImpressaoEtiquetas.TextLine1 = "Imprimir";
            this.btnImpressaoEtiquetas.TextLine2 = "Etiquetas";
            // 
            // StatusStrip1
            // 
            this.StatusStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.StatusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.NetworkStatus,
                this.NomeUsuario,
                this.TipoServidor,
                this.NomeEmpresa,
                this.txtMsgExecucaoTarefas});
            this.StatusStrip1.Location = new System.Drawing.Point(0, 592);
            this.StatusStrip1.Name = "StatusStrip1";
            this.StatusStrip1.Size = new System.Drawing.Size(812, 22);
            this.StatusStrip1.TabIndex = 14;
            this.StatusStrip1.Text = "Status da Rede";
            // 
            // NetworkStatus
            // 
            this.NetworkStatus.BackColor = System.Drawing.Color.Transparent;
            this.NetworkStatus.ForeColor = System.Drawing.Color.Black;
            this.NetworkStatus.Margin = new System.Windows.Forms.Padding(0, 3, 3, 2);
            this.NetworkStatus.Name = "NetworkStatus";
            this.NetworkStatus.Size = new System.Drawing.Size(45, 17);
            this.NetworkStatus.Text = "Status: ";
            this.NetworkStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // NomeUsuario
            // 
            this.NomeUsuario.BackColor = System.Drawing.Color.Transparent;
            this.NomeUsuario.Name = "NomeUsuario";
            this.NomeUsuario.Size = new System.Drawing.Size(53, 17);
            this.NomeUsuario.Text = "Usuário: ";
            this.NomeUsuario.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // TipoServidor
            // 
            this.TipoServidor.BackColor = System.Drawing.Color.Transparent;
            this.TipoServidor.Name = "TipoServidor";
            this.TipoServidor.Size = new System.Drawing.Size(53, 17);
            this.TipoServidor.Text = "Servidor:";
            // 
            // NomeEmpresa
            // 
            this.NomeEmpresa.Name = "NomeEmpresa";
            this.NomeEmpresa.Size = new System.Drawing.Size(55, 17);
            this.NomeEmpresa.Text = "Empresa:";
            // 
            // txtMsgExecucaoTarefas
            // 
            this.txtMsgExecucaoTarefas.Name = "txtMsgExecucaoTarefas";
            this.txtMsgExecucaoTarefas.Size = new System.Drawing.Size(0, 17);
            this.txtMsgExecucaoTarefas.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // InicialMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(812, 614);
            this.Controls.Add(this.StatusStrip1);
            this.Controls.Add(this.mainTab);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.Name = "InicialMain";
            this.Text = "PeldedexWeb - versão Windows";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.onClose);
            this.Load += new System.EventHandler(this.onLoad);
            this.Shown += new System.EventHandler(this.onShow);
            ((System.ComponentModel.ISupportInitialize)(this.mainTab)).EndInit();
            this.cmsCadastroProdutos.ResumeLayout(false);
            this.cmsCadastroServicos.ResumeLayout(false);
            this.cmsCadastroPessoas.ResumeLayout(false);
            this.cmsImportarPrecos.ResumeLayout(false);
            this.StatusStrip1.ResumeLayout(false);
            this.StatusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private ComponentFactory.Krypton.Toolkit.KryptonManager kryptonManager;
        private ComponentFactory.Krypton.Ribbon.KryptonRibbon mainTab;
        private ComponentFactory.Krypton.Ribbon.KryptonRibbonTab tabFiscal;
        public ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup groupConfiguracaoNFe;
        private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple kryptonRibbonGroupTriple1;
        private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup groupNotasFiscais;
        private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple kryptonRibbonGroupTriple6;
        public ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton btnCertificadoDigital;
        public ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton btnConfiguracaoNFe;
        internal System.Windows.Forms.StatusStrip StatusStrip1;
        internal System.Windows.Forms.ToolStripStatusLabel NetworkStatus;
        internal System.Windows.Forms.ToolStripStatusLabel NomeUsuario;
        internal System.Windows.Forms.ToolStripStatusLabel TipoServidor;
        private System.Windows.Forms.ToolStripStatusLabel NomeEmpresa;
        public System.Windows.Forms.ToolStripStatusLabel txtMsgExecucaoTarefas;
        public ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton btnFuncoesSefaz;
        public ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton btnListaNFe;
        private ComponentFactory.Krypton.Ribbon.KryptonRibbonTab tabArquivos;
        private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup groupTransmissao;
        private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple kryptonRibbonGroupTriple2;
        public ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton btnPendenciaTransmissao;
        public ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton btnListaMDFe;
        private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple kryptonRibbonGroupTriple3;
        public ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton btnListaDFeTransmissao;
        private ComponentFactory.Krypton.Ribbon.KryptonRibbonTab tabAjuda;
        private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup groupSuporte;
        private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple kryptonRibbonGroupTriple4;
        public ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton btnChatAtendimento;
        public ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton btnSobreSistema;
        private ComponentFactory.Krypton.Ribbon.KryptonRibbonTab tabEtiquetas;
        private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup groupEtiquetas;
        private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple kryptonRibbonGroupTriple5;
        public ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton btnImpressaoEtiquetas;
        public ComponentFactory.Krypton.Ribbon.KryptonRibbonGroup rbnImportacao;
        private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple kryptonRibbonGroupTriple7;
        public ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton rbImportarProduto;
        public ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton rbImportarPessoas;
        public ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton rbImportarServicos;
        private System.Windows.Forms.ContextMenuStrip cmsCadastroProdutos;
        public System.Windows.Forms.ToolStripMenuItem toolImportarMateriais;
        public System.Windows.Forms.ToolStripMenuItem toolImportaTabela;
        public System.Windows.Forms.ToolStripMenuItem toolImportaCustos;
        public System.Windows.Forms.ToolStripMenuItem toolImportaMargem;
        public System.Windows.Forms.ToolStripMenuItem toolImportarRevenda;
        public System.Windows.Forms.ToolStripMenuItem toolImportarAlmoxarifado;
        private System.Windows.Forms.ContextMenuStrip cmsCadastroPessoas;
        public System.Windows.Forms.ToolStripMenuItem toolImportarClientes;
        public System.Windows.Forms.ToolStripMenuItem toolImportarFornecedores;
        public System.Windows.Forms.ToolStripMenuItem toolImportarColaboradores;
        private System.Windows.Forms.ContextMenuStrip cmsCadastroServicos;
        public System.Windows.Forms.ToolStripMenuItem toolImportaBeneficiamento;
        public System.Windows.Forms.ToolStripMenuItem toolImportaServicoExterno;
        private ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupTriple kryptonRibbonGroupTriple8;
        public ComponentFactory.Krypton.Ribbon.KryptonRibbonGroupButton rbImportaPrecos;
        private System.Windows.Forms.ContextMenuStrip cmsImportarPrecos;
    }
}
