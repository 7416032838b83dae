namespace Peldedex.UI
{
    partial class uiGetTexto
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
            this.lblTexto = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.txtValor = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.btnAceitar = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.SuspendLayout();
            // 
            // lblTexto
            // 
            this.lblTexto.Location = new System.Drawing.Point(12, 12);
            this.lblTexto.Name = "lblTexto";
            this.lblTexto.Size = new System.Drawing.Size(330, 20);
            this.lblTexto.TabIndex = 0;
            // 
            // txtValor
            // 
            this.txtValor.Location = new System.Drawing.Point(12, 36);
            this.txtValor.Name = "txtValor";
            this.txtValor.Size = new System.Drawing.Size(330, 23);
            this.txtValor.TabIndex = 1;
            // 
            // btnAceitar
            // 
            this.btnAceitar.Location = new System.Drawing.Point(222, 70);
            this.btnAceitar.Name = "btnAceitar";
            this.btnAceitar.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.ProfessionalSystem;
            this.btnAceitar.Size = new System.Drawing.Size(120, 28);
            this.btnAceitar.TabIndex = 2;
            this.btnAceitar.Values.Text = "Aceitar";
            this.btnAceitar.Click += new System.EventHandler(this.btnAceitar_Click);
            // 
            // uiGetTexto
            // 
            this.AcceptButton = this.btnAceitar;
            this.ClientSize = new System.Drawing.Size(354, 110);
            this.Controls.Add(this.lblTexto);
            this.Controls.Add(this.txtValor);
            this.Controls.Add(this.btnAceitar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "uiGetTexto";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblTexto;
        private ComponentFactory.Krypton.Toolkit.KryptonTextBox txtValor;
        public ComponentFactory.Krypton.Toolkit.KryptonButton btnAceitar;
    }
}
