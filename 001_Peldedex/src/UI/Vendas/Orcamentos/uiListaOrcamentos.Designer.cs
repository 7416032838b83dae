namespace Peldedex.UI.Vendas.Orcamentos
{
    partial class uiListaOrcamentos
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.metroLabel2 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.cbEmpresas = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
            this.cmbFiltroData = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
            this.metroLabel1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.GridListaDocumentos = new ComponentFactory.Krypton.Toolkit.KryptonDataGridView();
            this.MDFeCod = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.MDFenr = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.MDFEdtEm = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.MDFeDescEmit = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.MDFeDescMod = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.MDFEStat = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.btnAbrirArquivo = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewButtonColumn();
            this.btnAtualizar = new Bootstrap.Control.Button();
            this.pnlBotton = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnLocalizar = new Bootstrap.Control.Button();
            ((System.ComponentModel.ISupportInitialize)(this.cbEmpresas)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbFiltroData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GridListaDocumentos)).BeginInit();
            this.pnlBotton.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // metroLabel2
            // 
            this.metroLabel2.Location = new System.Drawing.Point(10, 7);
            this.metroLabel2.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.metroLabel2.Name = "metroLabel2";
            this.metroLabel2.Size = new System.Drawing.Size(125, 20);
            this.metroLabel2.TabIndex = 2;
            this.metroLabel2.Values.Text = "Selecione a Empresa:";
            // 
            // cbEmpresas
            // 
            this.cbEmpresas.DisplayMember = "Nome";
            this.cbEmpresas.DropDownWidth = 400;
            this.cbEmpresas.FormattingEnabled = true;
            this.cbEmpresas.Items.AddRange(new object[] {
            "Normal Combobox",
            "Item 2",
            "Item 3",
            "Item 4"});
            this.cbEmpresas.Location = new System.Drawing.Point(9, 31);
            this.cbEmpresas.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.cbEmpresas.MaxDropDownItems = 15;
            this.cbEmpresas.MinimumSize = new System.Drawing.Size(0, 22);
            this.cbEmpresas.Name = "cbEmpresas";
            this.cbEmpresas.Size = new System.Drawing.Size(400, 22);
            this.cbEmpresas.TabIndex = 15;
            this.cbEmpresas.TabStop = false;
            this.cbEmpresas.SelectedIndexChanged += new System.EventHandler(this.cbEmpresas_SelectedIndexChanged);
            // 
            // cmbFiltroData
            // 
            this.cmbFiltroData.DropDownWidth = 158;
            this.cmbFiltroData.FormattingEnabled = true;
            this.cmbFiltroData.Items.AddRange(new object[] {
            "Normal Combobox",
            "Item 2",
            "Item 3",
            "Item 4"});
            this.cmbFiltroData.Location = new System.Drawing.Point(425, 31);
            this.cmbFiltroData.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.cmbFiltroData.MaxDropDownItems = 15;
            this.cmbFiltroData.MinimumSize = new System.Drawing.Size(0, 22);
            this.cmbFiltroData.Name = "cmbFiltroData";
            this.cmbFiltroData.Size = new System.Drawing.Size(158, 22);
            this.cmbFiltroData.TabIndex = 16;
            this.cmbFiltroData.TabStop = false;
            this.cmbFiltroData.SelectedIndexChanged += new System.EventHandler(this.cmbFiltroData_SelectedIndexChanged);
            // 
            // metroLabel1
            // 
            this.metroLabel1.Location = new System.Drawing.Point(425, 7);
            this.metroLabel1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.metroLabel1.Name = "metroLabel1";
            this.metroLabel1.Size = new System.Drawing.Size(56, 20);
            this.metroLabel1.TabIndex = 17;
            this.metroLabel1.Values.Text = "Período:";
            // 
            // GridListaDocumentos
            // 
            this.GridListaDocumentos.AllowUserToAddRows = false;
            this.GridListaDocumentos.AllowUserToDeleteRows = false;
            this.GridListaDocumentos.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.NullValue = null;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Black;
            this.GridListaDocumentos.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.GridListaDocumentos.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.GridListaDocumentos.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.MDFeCod,
            this.MDFenr,
            this.MDFEdtEm,
            this.MDFeDescEmit,
            this.MDFeDescMod,
            this.MDFEStat,
            this.btnAbrirArquivo});
            this.GridListaDocumentos.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GridListaDocumentos.Location = new System.Drawing.Point(0, 66);
            this.GridListaDocumentos.Margin = new System.Windows.Forms.Padding(4);
            this.GridListaDocumentos.MultiSelect = false;
            this.GridListaDocumentos.Name = "GridListaDocumentos";
            this.GridListaDocumentos.RowHeadersVisible = false;
            this.GridListaDocumentos.RowTemplate.Height = 18;
            this.GridListaDocumentos.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.GridListaDocumentos.ShowCellToolTips = false;
            this.GridListaDocumentos.Size = new System.Drawing.Size(884, 390);
            this.GridListaDocumentos.TabIndex = 131;
            this.GridListaDocumentos.TabStop = false;
            this.GridListaDocumentos.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.GridListaDocumentos_CellContentClick);
            // 
            // MDFeCod
            // 
            this.MDFeCod.DataPropertyName = "Cod";
            this.MDFeCod.HeaderText = "MDFeCod";
            this.MDFeCod.Name = "MDFeCod";
            this.MDFeCod.ReadOnly = true;
            this.MDFeCod.Visible = false;
            this.MDFeCod.Width = 100;
            // 
            // MDFenr
            // 
            this.MDFenr.DataPropertyName = "Nro";
            this.MDFenr.HeaderText = "Nr";
            this.MDFenr.Name = "MDFenr";
            this.MDFenr.ReadOnly = true;
            this.MDFenr.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.MDFenr.Width = 70;
            // 
            // MDFEdtEm
            // 
            this.MDFEdtEm.DataPropertyName = "DtEm";
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle2.Format = "d";
            dataGridViewCellStyle2.NullValue = null;
            this.MDFEdtEm.DefaultCellStyle = dataGridViewCellStyle2;
            this.MDFEdtEm.HeaderText = "Dt Emi.";
            this.MDFEdtEm.Name = "MDFEdtEm";
            this.MDFEdtEm.ReadOnly = true;
            this.MDFEdtEm.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.MDFEdtEm.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.MDFEdtEm.Width = 80;
            // 
            // MDFeDescEmit
            // 
            this.MDFeDescEmit.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.MDFeDescEmit.DataPropertyName = "xEmit";
            this.MDFeDescEmit.HeaderText = "Emitente";
            this.MDFeDescEmit.Name = "MDFeDescEmit";
            this.MDFeDescEmit.ReadOnly = true;
            this.MDFeDescEmit.Width = 433;
            // 
            // MDFeDescMod
            // 
            this.MDFeDescMod.DataPropertyName = "xMod";
            this.MDFeDescMod.HeaderText = "Modalidade";
            this.MDFeDescMod.Name = "MDFeDescMod";
            this.MDFeDescMod.ReadOnly = true;
            this.MDFeDescMod.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.MDFeDescMod.Width = 100;
            // 
            // MDFEStat
            // 
            this.MDFEStat.DataPropertyName = "cSit";
            this.MDFEStat.HeaderText = "Status";
            this.MDFEStat.Name = "MDFEStat";
            this.MDFEStat.ReadOnly = true;
            this.MDFEStat.Width = 100;
            // 
            // btnAbrirArquivo
            // 
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.Black;
            this.btnAbrirArquivo.DefaultCellStyle = dataGridViewCellStyle3;
            this.btnAbrirArquivo.HeaderText = "";
            this.btnAbrirArquivo.Name = "btnAbrirArquivo";
            this.btnAbrirArquivo.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.btnAbrirArquivo.Text = "+ Ações";
            this.btnAbrirArquivo.ToolTipText = "Ações";
            this.btnAbrirArquivo.UseColumnTextForButtonValue = true;
            // 
            // btnAtualizar
            // 
            this.btnAtualizar.BackColor = System.Drawing.Color.FromArgb(108, 117, 125);
            this.btnAtualizar.BorderColor = System.Drawing.Color.FromArgb(108, 117, 125);
            this.btnAtualizar.DrawBorder = true;
            this.btnAtualizar.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAtualizar.ForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnAtualizar.IsOutline = true;
            this.btnAtualizar.Location = new System.Drawing.Point(9, 8);
            this.btnAtualizar.Margin = new System.Windows.Forms.Padding(4);
            this.btnAtualizar.Name = "btnAtualizar";
            this.btnAtualizar.Padding = new System.Windows.Forms.Padding(14, 23, 14, 23);
            this.btnAtualizar.Size = new System.Drawing.Size(106, 35);
            this.btnAtualizar.Style = Bootstrap.Control.StyleType.Secondary;
            this.btnAtualizar.TabIndex = 133;
            this.btnAtualizar.Text = "Atualizar";
            this.btnAtualizar.Click += new System.EventHandler(this.btnAtualizar_Click);
            // 
            // pnlBotton
            // 
            this.pnlBotton.Controls.Add(this.btnLocalizar);
            this.pnlBotton.Controls.Add(this.btnAtualizar);
            this.pnlBotton.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBotton.Location = new System.Drawing.Point(0, 456);
            this.pnlBotton.Name = "pnlBotton";
            this.pnlBotton.Size = new System.Drawing.Size(884, 48);
            this.pnlBotton.TabIndex = 134;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.metroLabel2);
            this.panel1.Controls.Add(this.cbEmpresas);
            this.panel1.Controls.Add(this.cmbFiltroData);
            this.panel1.Controls.Add(this.metroLabel1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(884, 66);
            this.panel1.TabIndex = 135;
            // 
            // btnLocalizar
            // 
            this.btnLocalizar.BackColor = System.Drawing.Color.FromArgb(108, 117, 125);
            this.btnLocalizar.BorderColor = System.Drawing.Color.FromArgb(108, 117, 125);
            this.btnLocalizar.DrawBorder = true;
            this.btnLocalizar.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnLocalizar.ForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnLocalizar.IsOutline = true;
            this.btnLocalizar.Location = new System.Drawing.Point(119, 8);
            this.btnLocalizar.Margin = new System.Windows.Forms.Padding(4);
            this.btnLocalizar.Name = "btnLocalizar";
            this.btnLocalizar.Padding = new System.Windows.Forms.Padding(14, 23, 14, 23);
            this.btnLocalizar.Size = new System.Drawing.Size(106, 35);
            this.btnLocalizar.Style = Bootstrap.Control.StyleType.Secondary;
            this.btnLocalizar.TabIndex = 134;
            this.btnLocalizar.Text = "Localizar";
            this.btnLocalizar.Click += new System.EventHandler(this.btnLocalizar_Click);
            // 
            // uiListaOrcamentos
            // 
            this.ClientSize = new System.Drawing.Size(884, 504);
            this.Controls.Add(this.GridListaDocumentos);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pnlBotton);
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "uiListaOrcamentos";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Lista Orçamentos";
            this.Resize += new System.EventHandler(this.userListaNFeTransmissao_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.cbEmpresas)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbFiltroData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GridListaDocumentos)).EndInit();
            this.pnlBotton.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private ComponentFactory.Krypton.Toolkit.KryptonLabel metroLabel2;
        private ComponentFactory.Krypton.Toolkit.KryptonComboBox cbEmpresas;
        private ComponentFactory.Krypton.Toolkit.KryptonComboBox cmbFiltroData;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel metroLabel1;
        internal ComponentFactory.Krypton.Toolkit.KryptonDataGridView GridListaDocumentos;
        private Bootstrap.Control.Button btnAtualizar;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn MDFeCod;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn MDFenr;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn MDFEdtEm;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn MDFeDescEmit;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn MDFeDescMod;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn MDFEStat;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewButtonColumn btnAbrirArquivo;
        internal System.Windows.Forms.Panel pnlBotton;
        internal System.Windows.Forms.Panel panel1;
        private Bootstrap.Control.Button btnLocalizar;
    }
}
