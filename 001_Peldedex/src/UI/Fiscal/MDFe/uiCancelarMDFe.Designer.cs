namespace Peldedex.UI.Fiscal.MDFe
{
    partial class uiCancelarMDFe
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
            this.lblJustificativa = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.txtJustificativa = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.btnConfirmar = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.SuspendLayout();
            // 
            // lblJustificativa
            // 
            this.lblJustificativa.Location = new System.Drawing.Point(12, 12);
            this.lblJustificativa.Name = "lblJustificativa";
            this.lblJustificativa.Size = new System.Drawing.Size(400, 20);
            this.lblJustificativa.TabIndex = 0;
            this.lblJustificativa.Values.Text = "Informe a Justificativa:";
            // 
            // txtJustificativa
            // 
            this.txtJustificativa.Location = new System.Drawing.Point(12, 36);
            this.txtJustificativa.MaxLength = 255;
            this.txtJustificativa.Multiline = true;
            this.txtJustificativa.Name = "txtJustificativa";
            this.txtJustificativa.Size = new System.Drawing.Size(400, 80);
            this.txtJustificativa.TabIndex = 1;
            // 
            // btnConfirmar
            // 
            this.btnConfirmar.Location = new System.Drawing.Point(292, 126);
            this.btnConfirmar.Name = "btnConfirmar";
            this.btnConfirmar.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.ProfessionalSystem;
            this.btnConfirmar.Size = new System.Drawing.Size(120, 28);
            this.btnConfirmar.TabIndex = 2;
            this.btnConfirmar.Values.Text = "Confirmar";
            this.btnConfirmar.Click += new System.EventHandler(this.btnConfirmar_Click);
            // 
            // uiCancelarMDFe
            // 
            this.ClientSize = new System.Drawing.Size(424, 166);
            this.Controls.Add(this.lblJustificativa);
            this.Controls.Add(this.txtJustificativa);
            this.Controls.Add(this.btnConfirmar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "uiCancelarMDFe";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Cancelar MDFe";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        public ComponentFactory.Krypton.Toolkit.KryptonLabel lblJustificativa;
        public ComponentFactory.Krypton.Toolkit.KryptonTextBox txtJustificativa;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnConfirmar;
    }
}
