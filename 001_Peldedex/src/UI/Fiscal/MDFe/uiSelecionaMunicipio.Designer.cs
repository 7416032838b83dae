namespace Peldedex.UI.Fiscal.MDFe
{
    partial class uiSelecionaMunicipio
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
            this.lblUF = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.cmbUF = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
            this.lblMunicipio = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.cmbMunicipio = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
            this.btnConfirmar = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            ((System.ComponentModel.ISupportInitialize)(this.cmbUF)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbMunicipio)).BeginInit();
            this.SuspendLayout();
            // 
            // lblUF
            // 
            this.lblUF.Location = new System.Drawing.Point(12, 12);
            this.lblUF.Name = "lblUF";
            this.lblUF.Size = new System.Drawing.Size(80, 20);
            this.lblUF.TabIndex = 0;
            this.lblUF.Values.Text = "UF Descarga";
            // 
            // cmbUF
            // 
            this.cmbUF.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbUF.Location = new System.Drawing.Point(12, 36);
            this.cmbUF.Name = "cmbUF";
            this.cmbUF.Size = new System.Drawing.Size(80, 21);
            this.cmbUF.TabIndex = 1;
            // 
            // lblMunicipio
            // 
            this.lblMunicipio.Location = new System.Drawing.Point(104, 12);
            this.lblMunicipio.Name = "lblMunicipio";
            this.lblMunicipio.Size = new System.Drawing.Size(120, 20);
            this.lblMunicipio.TabIndex = 2;
            this.lblMunicipio.Values.Text = "Município Descarga";
            // 
            // cmbMunicipio
            // 
            this.cmbMunicipio.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMunicipio.Location = new System.Drawing.Point(104, 36);
            this.cmbMunicipio.Name = "cmbMunicipio";
            this.cmbMunicipio.Size = new System.Drawing.Size(260, 21);
            this.cmbMunicipio.TabIndex = 3;
            // 
            // btnConfirmar
            // 
            this.btnConfirmar.Location = new System.Drawing.Point(244, 70);
            this.btnConfirmar.Name = "btnConfirmar";
            this.btnConfirmar.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.ProfessionalSystem;
            this.btnConfirmar.Size = new System.Drawing.Size(120, 28);
            this.btnConfirmar.TabIndex = 4;
            this.btnConfirmar.Values.Text = "Confirmar";
            this.btnConfirmar.Click += new System.EventHandler(this.btnConfirmar_Click);
            // 
            // uiSelecionaMunicipio
            // 
            this.ClientSize = new System.Drawing.Size(376, 110);
            this.Controls.Add(this.lblUF);
            this.Controls.Add(this.cmbUF);
            this.Controls.Add(this.lblMunicipio);
            this.Controls.Add(this.cmbMunicipio);
            this.Controls.Add(this.btnConfirmar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "uiSelecionaMunicipio";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Município de Descarregamento";
            ((System.ComponentModel.ISupportInitialize)(this.cmbUF)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbMunicipio)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblUF;
        private ComponentFactory.Krypton.Toolkit.KryptonComboBox cmbUF;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblMunicipio;
        private ComponentFactory.Krypton.Toolkit.KryptonComboBox cmbMunicipio;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnConfirmar;
    }
}
