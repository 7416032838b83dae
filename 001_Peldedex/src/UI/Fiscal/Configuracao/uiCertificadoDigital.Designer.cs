namespace Peldedex.UI.Fiscal.Configuracao
{
    partial class uiCertificadoDigital
    {
        /// <summary>
        /// Variável de designer necessária.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Limpar os recursos que estão sendo usados.
        /// </summary>
        /// <param name="disposing">true se for necessário descartar os recursos gerenciados; caso contrário, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Código gerado pelo Windows Form Designer

        /// <summary>
        /// Método necessário para suporte do Designer - não modifique 
        /// o conteúdo deste método com o editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            this.textBox_dadoscertificado = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.lblCerificadoInstalado = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.lblTipoCertificado = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.btnValidarProvider = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnSalvarConfig = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnTestarCertificado = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnRemoverCertificado = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.metroLabel2 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.cbEmpresas = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
            this.btnImportarArquivo = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnSelecionarWindows = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            ((System.ComponentModel.ISupportInitialize)(this.cbEmpresas)).BeginInit();
            this.SuspendLayout();
            // 
            // textBox_dadoscertificado
            // 
            this.textBox_dadoscertificado.Location = new System.Drawing.Point(9, 101);
            this.textBox_dadoscertificado.Multiline = true;
            this.textBox_dadoscertificado.Name = "textBox_dadoscertificado";
            this.textBox_dadoscertificado.ReadOnly = true;
            this.textBox_dadoscertificado.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBox_dadoscertificado.Size = new System.Drawing.Size(568, 82);
            this.textBox_dadoscertificado.TabIndex = 3;
            this.textBox_dadoscertificado.Text = "Styled Textbox";
            this.textBox_dadoscertificado.TextChanged += new System.EventHandler(this.txtArquivoCertificado_TextChanged);
            // 
            // lblCerificadoInstalado
            // 
            this.lblCerificadoInstalado.Location = new System.Drawing.Point(9, 82);
            this.lblCerificadoInstalado.Name = "lblCerificadoInstalado";
            this.lblCerificadoInstalado.Size = new System.Drawing.Size(264, 20);
            this.lblCerificadoInstalado.TabIndex = 2;
            this.lblCerificadoInstalado.Values.Text = "Informações do certificado digital selecionado:";
            // 
            // lblTipoCertificado
            // 
            this.lblTipoCertificado.Location = new System.Drawing.Point(9, 61);
            this.lblTipoCertificado.Name = "lblTipoCertificado";
            this.lblTipoCertificado.Size = new System.Drawing.Size(115, 20);
            this.lblTipoCertificado.TabIndex = 1;
            this.lblTipoCertificado.Values.Text = "Tipo do Certificado";
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // folderBrowserDialog1
            // 
            this.folderBrowserDialog1.RootFolder = System.Environment.SpecialFolder.MyComputer;
            // 
            // btnValidarProvider
            // 
            this.btnValidarProvider.BackgroundImage = global::Peldedex.Properties.Resources.e10b_Accept_48;
            this.btnValidarProvider.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnValidarProvider.Enabled = false;
            this.btnValidarProvider.Location = new System.Drawing.Point(353, 190);
            this.btnValidarProvider.Name = "btnValidarProvider";
            this.btnValidarProvider.Size = new System.Drawing.Size(86, 34);
            this.btnValidarProvider.TabIndex = 62;
            this.btnValidarProvider.Values.Image = global::Peldedex.Properties.Resources.accepted_20;
            this.btnValidarProvider.Values.Text = "Validar";
            this.btnValidarProvider.Visible = false;
            this.btnValidarProvider.Click += new System.EventHandler(this.btnValidarProvider_Click);
            // 
            // btnSalvarConfig
            // 
            this.btnSalvarConfig.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(23)))), ((int)(((byte)(162)))), ((int)(((byte)(184)))));
            this.btnSalvarConfig.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSalvarConfig.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnSalvarConfig.Location = new System.Drawing.Point(9, 306);
            this.btnSalvarConfig.Margin = new System.Windows.Forms.Padding(4);
            this.btnSalvarConfig.Name = "btnSalvarConfig";
            this.btnSalvarConfig.Size = new System.Drawing.Size(184, 40);
            this.btnSalvarConfig.TabIndex = 63;
            this.btnSalvarConfig.Values.Image = global::Peldedex.Properties.Resources.AppMenuSave;
            this.btnSalvarConfig.Values.Text = "Salvar Certificado";
            this.btnSalvarConfig.Click += new System.EventHandler(this.btnSalvarConfig_Click);
            // 
            // btnTestarCertificado
            // 
            this.btnTestarCertificado.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(108)))), ((int)(((byte)(117)))), ((int)(((byte)(125)))));
            this.btnTestarCertificado.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnTestarCertificado.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnTestarCertificado.Location = new System.Drawing.Point(201, 306);
            this.btnTestarCertificado.Margin = new System.Windows.Forms.Padding(4);
            this.btnTestarCertificado.Name = "btnTestarCertificado";
            this.btnTestarCertificado.Size = new System.Drawing.Size(184, 40);
            this.btnTestarCertificado.TabIndex = 64;
            this.btnTestarCertificado.Values.Image = global::Peldedex.Properties.Resources.BookmarkLarge;
            this.btnTestarCertificado.Values.Text = "Testar Certificado";
            this.btnTestarCertificado.Click += new System.EventHandler(this.btnTestarCertificado_Click);
            // 
            // btnRemoverCertificado
            // 
            this.btnRemoverCertificado.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(53)))), ((int)(((byte)(69)))));
            this.btnRemoverCertificado.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnRemoverCertificado.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnRemoverCertificado.Location = new System.Drawing.Point(393, 306);
            this.btnRemoverCertificado.Margin = new System.Windows.Forms.Padding(4);
            this.btnRemoverCertificado.Name = "btnRemoverCertificado";
            this.btnRemoverCertificado.Size = new System.Drawing.Size(184, 40);
            this.btnRemoverCertificado.TabIndex = 65;
            this.btnRemoverCertificado.Values.Image = global::Peldedex.Properties.Resources.iconDelete32;
            this.btnRemoverCertificado.Values.Text = "Remover Certificado";
            this.btnRemoverCertificado.Click += new System.EventHandler(this.btnRemoverCertificado_Click);
            // 
            // metroLabel2
            // 
            this.metroLabel2.Location = new System.Drawing.Point(7, 6);
            this.metroLabel2.Margin = new System.Windows.Forms.Padding(2);
            this.metroLabel2.Name = "metroLabel2";
            this.metroLabel2.Size = new System.Drawing.Size(125, 20);
            this.metroLabel2.TabIndex = 66;
            this.metroLabel2.Values.Text = "Selecione a Empresa:";
            // 
            // cbEmpresas
            // 
            this.cbEmpresas.DisplayMember = "Nome";
            this.cbEmpresas.DropDownWidth = 572;
            this.cbEmpresas.FormattingEnabled = true;
            this.cbEmpresas.Items.AddRange(new object[] {
            "Normal Combobox",
            "Item 2",
            "Item 3",
            "Item 4"});
            this.cbEmpresas.Location = new System.Drawing.Point(9, 27);
            this.cbEmpresas.Margin = new System.Windows.Forms.Padding(2);
            this.cbEmpresas.MaxDropDownItems = 15;
            this.cbEmpresas.Name = "cbEmpresas";
            this.cbEmpresas.Size = new System.Drawing.Size(568, 21);
            this.cbEmpresas.TabIndex = 67;
            this.cbEmpresas.ValueMember = "CNPJ";
            this.cbEmpresas.SelectedIndexChanged += new System.EventHandler(this.cbEmpresas_SelectedIndexChanged);
            // 
            // btnImportarArquivo
            // 
            this.btnImportarArquivo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(108)))), ((int)(((byte)(117)))), ((int)(((byte)(125)))));
            this.btnImportarArquivo.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnImportarArquivo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnImportarArquivo.Location = new System.Drawing.Point(9, 190);
            this.btnImportarArquivo.Margin = new System.Windows.Forms.Padding(4);
            this.btnImportarArquivo.Name = "btnImportarArquivo";
            this.btnImportarArquivo.Size = new System.Drawing.Size(149, 34);
            this.btnImportarArquivo.TabIndex = 68;
            this.btnImportarArquivo.Values.Image = global::Peldedex.Properties.Resources.NOVOico24_incluirarquivo;
            this.btnImportarArquivo.Values.Text = "Importar Arquivo";
            this.btnImportarArquivo.Click += new System.EventHandler(this.btnCarregarCert_Click);
            // 
            // btnSelecionarWindows
            // 
            this.btnSelecionarWindows.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(108)))), ((int)(((byte)(117)))), ((int)(((byte)(125)))));
            this.btnSelecionarWindows.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSelecionarWindows.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnSelecionarWindows.Location = new System.Drawing.Point(166, 190);
            this.btnSelecionarWindows.Margin = new System.Windows.Forms.Padding(4);
            this.btnSelecionarWindows.Name = "btnSelecionarWindows";
            this.btnSelecionarWindows.Size = new System.Drawing.Size(180, 34);
            this.btnSelecionarWindows.TabIndex = 69;
            this.btnSelecionarWindows.Values.Image = global::Peldedex.Properties.Resources.shell32_273_18;
            this.btnSelecionarWindows.Values.Text = "Selecionar do Windows";
            this.btnSelecionarWindows.Click += new System.EventHandler(this.btnSelecionarWindows_Click);
            // 
            // uiCertificadoDigital
            // 
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(654, 357);
            this.Controls.Add(this.btnSelecionarWindows);
            this.Controls.Add(this.btnImportarArquivo);
            this.Controls.Add(this.metroLabel2);
            this.Controls.Add(this.cbEmpresas);
            this.Controls.Add(this.btnRemoverCertificado);
            this.Controls.Add(this.btnTestarCertificado);
            this.Controls.Add(this.btnSalvarConfig);
            this.Controls.Add(this.btnValidarProvider);
            this.Controls.Add(this.textBox_dadoscertificado);
            this.Controls.Add(this.lblCerificadoInstalado);
            this.Controls.Add(this.lblTipoCertificado);
            this.HeaderStyle = ComponentFactory.Krypton.Toolkit.HeaderStyle.Primary;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "uiCertificadoDigital";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Configurar Certificado";
            ((System.ComponentModel.ISupportInitialize)(this.cbEmpresas)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private ComponentFactory.Krypton.Toolkit.KryptonTextBox textBox_dadoscertificado;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblCerificadoInstalado;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblTipoCertificado;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnValidarProvider;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnSalvarConfig;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnTestarCertificado;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnRemoverCertificado;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel metroLabel2;
        private ComponentFactory.Krypton.Toolkit.KryptonComboBox cbEmpresas;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnImportarArquivo;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnSelecionarWindows;
    }
}
