namespace Peldedex.UI.Importacao
{
    partial class ImportaExcell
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
            this.pnlCampos = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.ListaProdutos = new ComponentFactory.Krypton.Toolkit.KryptonDataGridView();
            this.pnlRodape = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.lblInfo = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.btnImportar = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            ((System.ComponentModel.ISupportInitialize)(this.pnlCampos)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ListaProdutos)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlRodape)).BeginInit();
            this.pnlRodape.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlCampos
            // 
            this.pnlCampos.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlCampos.Location = new System.Drawing.Point(0, 0);
            this.pnlCampos.Name = "pnlCampos";
            this.pnlCampos.Size = new System.Drawing.Size(884, 38);
            this.pnlCampos.TabIndex = 0;
            // 
            // ListaProdutos
            // 
            this.ListaProdutos.AllowUserToAddRows = false;
            this.ListaProdutos.AllowUserToDeleteRows = false;
            this.ListaProdutos.AllowUserToResizeRows = false;
            this.ListaProdutos.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.ListaProdutos.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ListaProdutos.Location = new System.Drawing.Point(0, 38);
            this.ListaProdutos.Name = "ListaProdutos";
            this.ListaProdutos.ReadOnly = true;
            this.ListaProdutos.RowHeadersVisible = false;
            this.ListaProdutos.Size = new System.Drawing.Size(884, 475);
            this.ListaProdutos.TabIndex = 1;
            this.ListaProdutos.ColumnWidthChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.PosicionaCombos);
            this.ListaProdutos.Scroll += new System.Windows.Forms.ScrollEventHandler(this.PosicionaCombos);
            // 
            // pnlRodape
            // 
            this.pnlRodape.Controls.Add(this.lblInfo);
            this.pnlRodape.Controls.Add(this.btnImportar);
            this.pnlRodape.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlRodape.Location = new System.Drawing.Point(0, 513);
            this.pnlRodape.Name = "pnlRodape";
            this.pnlRodape.Size = new System.Drawing.Size(884, 48);
            this.pnlRodape.TabIndex = 2;
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(8, 14);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(560, 20);
            this.lblInfo.TabIndex = 0;
            this.lblInfo.Values.Text = "Selecione, acima de cada coluna, o campo que ela preenche.";
            // 
            // btnImportar
            // 
            this.btnImportar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnImportar.Location = new System.Drawing.Point(754, 10);
            this.btnImportar.Name = "btnImportar";
            this.btnImportar.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.ProfessionalSystem;
            this.btnImportar.Size = new System.Drawing.Size(120, 28);
            this.btnImportar.TabIndex = 1;
            this.btnImportar.Values.Text = "Importar";
            this.btnImportar.Click += new System.EventHandler(this.btnImportar_Click);
            // 
            // ImportaExcell
            // 
            this.ClientSize = new System.Drawing.Size(884, 561);
            this.Controls.Add(this.ListaProdutos);
            this.Controls.Add(this.pnlCampos);
            this.Controls.Add(this.pnlRodape);
            this.Name = "ImportaExcell";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Importar Planilha";
            ((System.ComponentModel.ISupportInitialize)(this.pnlCampos)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ListaProdutos)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlRodape)).EndInit();
            this.pnlRodape.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private ComponentFactory.Krypton.Toolkit.KryptonPanel pnlCampos;
        public ComponentFactory.Krypton.Toolkit.KryptonDataGridView ListaProdutos;
        private ComponentFactory.Krypton.Toolkit.KryptonPanel pnlRodape;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblInfo;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnImportar;
    }
}
