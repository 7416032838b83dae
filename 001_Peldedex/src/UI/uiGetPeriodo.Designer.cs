namespace Peldedex.UI
{
    partial class uiGetPeriodo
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
            this.lblInicio = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.dtInicio = new System.Windows.Forms.DateTimePicker();
            this.lblFinal = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.dtFinal = new System.Windows.Forms.DateTimePicker();
            this.btnAceitar = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.SuspendLayout();
            // 
            // lblInicio
            // 
            this.lblInicio.Location = new System.Drawing.Point(12, 12);
            this.lblInicio.Name = "lblInicio";
            this.lblInicio.Size = new System.Drawing.Size(80, 20);
            this.lblInicio.TabIndex = 0;
            this.lblInicio.Values.Text = "Data Inicial";
            // 
            // dtInicio
            // 
            this.dtInicio.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtInicio.Location = new System.Drawing.Point(12, 36);
            this.dtInicio.Name = "dtInicio";
            this.dtInicio.Size = new System.Drawing.Size(130, 23);
            this.dtInicio.TabIndex = 1;
            // 
            // lblFinal
            // 
            this.lblFinal.Location = new System.Drawing.Point(160, 12);
            this.lblFinal.Name = "lblFinal";
            this.lblFinal.Size = new System.Drawing.Size(80, 20);
            this.lblFinal.TabIndex = 2;
            this.lblFinal.Values.Text = "Data Final";
            // 
            // dtFinal
            // 
            this.dtFinal.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtFinal.Location = new System.Drawing.Point(160, 36);
            this.dtFinal.Name = "dtFinal";
            this.dtFinal.Size = new System.Drawing.Size(130, 23);
            this.dtFinal.TabIndex = 3;
            // 
            // btnAceitar
            // 
            this.btnAceitar.Location = new System.Drawing.Point(170, 72);
            this.btnAceitar.Name = "btnAceitar";
            this.btnAceitar.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.ProfessionalSystem;
            this.btnAceitar.Size = new System.Drawing.Size(120, 28);
            this.btnAceitar.TabIndex = 4;
            this.btnAceitar.Values.Text = "Aceitar";
            this.btnAceitar.Click += new System.EventHandler(this.btnAceitar_Click);
            // 
            // uiGetPeriodo
            // 
            this.AcceptButton = this.btnAceitar;
            this.ClientSize = new System.Drawing.Size(304, 112);
            this.Controls.Add(this.lblInicio);
            this.Controls.Add(this.dtInicio);
            this.Controls.Add(this.lblFinal);
            this.Controls.Add(this.dtFinal);
            this.Controls.Add(this.btnAceitar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "uiGetPeriodo";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Informe o Período";
            this.ResumeLayout(false);
        }

        #endregion

        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblInicio;
        private System.Windows.Forms.DateTimePicker dtInicio;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblFinal;
        private System.Windows.Forms.DateTimePicker dtFinal;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnAceitar;
    }
}
