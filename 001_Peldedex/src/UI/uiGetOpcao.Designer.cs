namespace Peldedex.UI
{
    partial class uiGetOpcao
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
            this.lstOpcoes = new System.Windows.Forms.ListBox();
            this.btnSelecionar = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.SuspendLayout();
            // 
            // lstOpcoes
            // 
            this.lstOpcoes.DisplayMember = "Descricao";
            this.lstOpcoes.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.lstOpcoes.IntegralHeight = false;
            this.lstOpcoes.Location = new System.Drawing.Point(12, 12);
            this.lstOpcoes.Name = "lstOpcoes";
            this.lstOpcoes.HorizontalScrollbar = true;
            this.lstOpcoes.Size = new System.Drawing.Size(400, 200);
            this.lstOpcoes.TabIndex = 0;
            this.lstOpcoes.DoubleClick += new System.EventHandler(this.btnSelecionar_Click);
            // 
            // btnSelecionar
            // 
            this.btnSelecionar.Location = new System.Drawing.Point(292, 222);
            this.btnSelecionar.Name = "btnSelecionar";
            this.btnSelecionar.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.ProfessionalSystem;
            this.btnSelecionar.Size = new System.Drawing.Size(120, 28);
            this.btnSelecionar.TabIndex = 1;
            this.btnSelecionar.Values.Text = "Selecionar";
            this.btnSelecionar.Click += new System.EventHandler(this.btnSelecionar_Click);
            // 
            // uiGetOpcao
            // 
            this.AcceptButton = this.btnSelecionar;
            this.ClientSize = new System.Drawing.Size(424, 262);
            this.Controls.Add(this.lstOpcoes);
            this.Controls.Add(this.btnSelecionar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "uiGetOpcao";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Selecione uma Opção";
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ListBox lstOpcoes;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnSelecionar;
    }
}
