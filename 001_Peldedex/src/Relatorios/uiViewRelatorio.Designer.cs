namespace Peldedex.Relatorios
{
    partial class uiViewRelatorio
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
            this.pnlOpcoesRelatorio = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.btnImprimir = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.crystalReportViewer1 = new CrystalDecisions.Windows.Forms.CrystalReportViewer();
            ((System.ComponentModel.ISupportInitialize)(this.pnlOpcoesRelatorio)).BeginInit();
            this.pnlOpcoesRelatorio.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlOpcoesRelatorio
            // 
            this.pnlOpcoesRelatorio.Controls.Add(this.btnImprimir);
            this.pnlOpcoesRelatorio.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlOpcoesRelatorio.Location = new System.Drawing.Point(0, 0);
            this.pnlOpcoesRelatorio.Name = "pnlOpcoesRelatorio";
            this.pnlOpcoesRelatorio.Size = new System.Drawing.Size(884, 40);
            this.pnlOpcoesRelatorio.TabIndex = 0;
            // 
            // btnImprimir
            // 
            this.btnImprimir.Location = new System.Drawing.Point(6, 6);
            this.btnImprimir.Name = "btnImprimir";
            this.btnImprimir.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.ProfessionalSystem;
            this.btnImprimir.Size = new System.Drawing.Size(110, 28);
            this.btnImprimir.TabIndex = 0;
            this.btnImprimir.Values.Text = "Imprimir";
            this.btnImprimir.Click += new System.EventHandler(this.btnImprimir_Click);
            // 
            // crystalReportViewer1
            // 
            this.crystalReportViewer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.crystalReportViewer1.Location = new System.Drawing.Point(0, 40);
            this.crystalReportViewer1.Name = "crystalReportViewer1";
            this.crystalReportViewer1.Size = new System.Drawing.Size(884, 521);
            this.crystalReportViewer1.TabIndex = 1;
            // 
            // uiViewRelatorio
            // 
            this.ClientSize = new System.Drawing.Size(884, 561);
            this.Controls.Add(this.crystalReportViewer1);
            this.Controls.Add(this.pnlOpcoesRelatorio);
            this.Name = "uiViewRelatorio";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Relatório";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            ((System.ComponentModel.ISupportInitialize)(this.pnlOpcoesRelatorio)).EndInit();
            this.pnlOpcoesRelatorio.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        public ComponentFactory.Krypton.Toolkit.KryptonPanel pnlOpcoesRelatorio;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnImprimir;
        public CrystalDecisions.Windows.Forms.CrystalReportViewer crystalReportViewer1;
    }
}
