namespace Peldedex.UI.Fiscal.Configuracao
{
    partial class uiConfiguracaoNFe
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Código gerado pelo Windows Form Designer

        private void InitializeComponent()
        {
            this.lblAmbiente = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.cmbAmbiente = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
            this.lblVersao = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.cmbVersao = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
            this.lblUnidFederativa = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.cmbUnidFederativa = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
            this.lblProtocolo = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.cmbProtocolo = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
            this.lblTimeout = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.txtTimeout = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.lblGMT = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.txtGMT = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.btnSalvar = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            ((System.ComponentModel.ISupportInitialize)(this.cmbAmbiente)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbVersao)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbUnidFederativa)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbProtocolo)).BeginInit();
            this.SuspendLayout();
            // 
            // lblAmbiente
            // 
            this.lblAmbiente.Location = new System.Drawing.Point(12, 14);
            this.lblAmbiente.Name = "lblAmbiente";
            this.lblAmbiente.Size = new System.Drawing.Size(190, 20);
            this.lblAmbiente.TabIndex = 0;
            this.lblAmbiente.Values.Text = "Ambiente";
            // 
            // cmbAmbiente
            // 
            this.cmbAmbiente.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAmbiente.Location = new System.Drawing.Point(210, 12);
            this.cmbAmbiente.Name = "cmbAmbiente";
            this.cmbAmbiente.Size = new System.Drawing.Size(200, 23);
            this.cmbAmbiente.TabIndex = 1;
            // 
            // lblVersao
            // 
            this.lblVersao.Location = new System.Drawing.Point(12, 46);
            this.lblVersao.Name = "lblVersao";
            this.lblVersao.Size = new System.Drawing.Size(190, 20);
            this.lblVersao.TabIndex = 2;
            this.lblVersao.Values.Text = "Versão NFe";
            // 
            // cmbVersao
            // 
            this.cmbVersao.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbVersao.Location = new System.Drawing.Point(210, 44);
            this.cmbVersao.Name = "cmbVersao";
            this.cmbVersao.Size = new System.Drawing.Size(200, 23);
            this.cmbVersao.TabIndex = 3;
            // 
            // lblUnidFederativa
            // 
            this.lblUnidFederativa.Location = new System.Drawing.Point(12, 78);
            this.lblUnidFederativa.Name = "lblUnidFederativa";
            this.lblUnidFederativa.Size = new System.Drawing.Size(190, 20);
            this.lblUnidFederativa.TabIndex = 4;
            this.lblUnidFederativa.Values.Text = "Autorizador (UF)";
            // 
            // cmbUnidFederativa
            // 
            this.cmbUnidFederativa.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbUnidFederativa.Location = new System.Drawing.Point(210, 76);
            this.cmbUnidFederativa.Name = "cmbUnidFederativa";
            this.cmbUnidFederativa.Size = new System.Drawing.Size(200, 23);
            this.cmbUnidFederativa.TabIndex = 5;
            // 
            // lblProtocolo
            // 
            this.lblProtocolo.Location = new System.Drawing.Point(12, 110);
            this.lblProtocolo.Name = "lblProtocolo";
            this.lblProtocolo.Size = new System.Drawing.Size(190, 20);
            this.lblProtocolo.TabIndex = 6;
            this.lblProtocolo.Values.Text = "Protocolo de Segurança";
            // 
            // cmbProtocolo
            // 
            this.cmbProtocolo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbProtocolo.Location = new System.Drawing.Point(210, 108);
            this.cmbProtocolo.Name = "cmbProtocolo";
            this.cmbProtocolo.Size = new System.Drawing.Size(200, 23);
            this.cmbProtocolo.TabIndex = 7;
            // 
            // lblTimeout
            // 
            this.lblTimeout.Location = new System.Drawing.Point(12, 142);
            this.lblTimeout.Name = "lblTimeout";
            this.lblTimeout.Size = new System.Drawing.Size(190, 20);
            this.lblTimeout.TabIndex = 8;
            this.lblTimeout.Values.Text = "Tempo de Espera (segundos)";
            // 
            // txtTimeout
            // 
            this.txtTimeout.MaxLength = 3;
            this.txtTimeout.Location = new System.Drawing.Point(210, 140);
            this.txtTimeout.Name = "txtTimeout";
            this.txtTimeout.Size = new System.Drawing.Size(200, 23);
            this.txtTimeout.TabIndex = 9;
            // 
            // lblGMT
            // 
            this.lblGMT.Location = new System.Drawing.Point(12, 174);
            this.lblGMT.Name = "lblGMT";
            this.lblGMT.Size = new System.Drawing.Size(190, 20);
            this.lblGMT.TabIndex = 10;
            this.lblGMT.Values.Text = "Fuso Horário (GMT, ex.: -03:00)";
            // 
            // txtGMT
            // 
            this.txtGMT.MaxLength = 6;
            this.txtGMT.Location = new System.Drawing.Point(210, 172);
            this.txtGMT.Name = "txtGMT";
            this.txtGMT.Size = new System.Drawing.Size(200, 23);
            this.txtGMT.TabIndex = 11;
            // 
            // btnSalvar
            // 
            this.btnSalvar.Location = new System.Drawing.Point(290, 208);
            this.btnSalvar.Name = "btnSalvar";
            this.btnSalvar.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.ProfessionalSystem;
            this.btnSalvar.Size = new System.Drawing.Size(120, 28);
            this.btnSalvar.TabIndex = 12;
            this.btnSalvar.Values.Text = "Salvar";
            this.btnSalvar.Click += new System.EventHandler(this.btnSalvar_Click);
            // 
            // uiConfiguracaoNFe
            // 
            this.ClientSize = new System.Drawing.Size(424, 248);
            this.Controls.Add(this.lblAmbiente);
            this.Controls.Add(this.cmbAmbiente);
            this.Controls.Add(this.lblVersao);
            this.Controls.Add(this.cmbVersao);
            this.Controls.Add(this.lblUnidFederativa);
            this.Controls.Add(this.cmbUnidFederativa);
            this.Controls.Add(this.lblProtocolo);
            this.Controls.Add(this.cmbProtocolo);
            this.Controls.Add(this.lblTimeout);
            this.Controls.Add(this.txtTimeout);
            this.Controls.Add(this.lblGMT);
            this.Controls.Add(this.txtGMT);
            this.Controls.Add(this.btnSalvar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "uiConfiguracaoNFe";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Parâmetros Transmissão";
            ((System.ComponentModel.ISupportInitialize)(this.cmbAmbiente)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbVersao)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbUnidFederativa)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbProtocolo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblAmbiente;
        private ComponentFactory.Krypton.Toolkit.KryptonComboBox cmbAmbiente;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblVersao;
        private ComponentFactory.Krypton.Toolkit.KryptonComboBox cmbVersao;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblUnidFederativa;
        private ComponentFactory.Krypton.Toolkit.KryptonComboBox cmbUnidFederativa;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblProtocolo;
        private ComponentFactory.Krypton.Toolkit.KryptonComboBox cmbProtocolo;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblTimeout;
        private ComponentFactory.Krypton.Toolkit.KryptonTextBox txtTimeout;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblGMT;
        private ComponentFactory.Krypton.Toolkit.KryptonTextBox txtGMT;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnSalvar;
    }
}
