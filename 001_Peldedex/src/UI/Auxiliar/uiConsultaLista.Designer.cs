namespace Peldedex.UI.Auxiliar
{
    partial class uiConsultaLista
    {
        private System.ComponentModel.IContainer components = null;

        internal ComponentFactory.Krypton.Toolkit.KryptonTextBox txtBusca;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewButtonColumn dataGridViewButtonColumn1;
        public ComponentFactory.Krypton.Toolkit.KryptonDataGridView GridListaProdutos;
        public System.Windows.Forms.Panel pnlTop;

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
            System.Windows.Forms.DataGridViewCellStyle styleAlternada = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle styleLinhas = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle styleSelecionar = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle styleCodigo = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle styleIndice = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle styleColuna1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle styleBotaoColuna1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle styleColuna3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.GridListaProdutos = new ComponentFactory.Krypton.Toolkit.KryptonDataGridView();
            this.btnSelecionar = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewButtonColumn();
            this.Codigo = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.CodReferencia = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.Descricao = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.Descricao2 = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.Descricao3 = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.Indice = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.txtBusca = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.dataGridViewTextBoxColumn1 = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.dataGridViewButtonColumn1 = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewButtonColumn();
            this.dataGridViewTextBoxColumn3 = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.lblLocalizar = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.btnSelecionarTodos = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            ((System.ComponentModel.ISupportInitialize)(this.GridListaProdutos)).BeginInit();
            this.pnlTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // GridListaProdutos
            // 
            this.GridListaProdutos.AllowUserToAddRows = false;
            this.GridListaProdutos.AllowUserToDeleteRows = false;
            this.GridListaProdutos.AllowUserToResizeRows = false;
            styleAlternada.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            styleAlternada.ForeColor = System.Drawing.Color.Black;
            styleAlternada.NullValue = null;
            styleAlternada.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            styleAlternada.SelectionForeColor = System.Drawing.Color.Black;
            this.GridListaProdutos.AlternatingRowsDefaultCellStyle = styleAlternada;
            this.GridListaProdutos.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.GridListaProdutos.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.btnSelecionar,
            this.Codigo,
            this.CodReferencia,
            this.Descricao,
            this.Descricao2,
            this.Descricao3,
            this.Indice});
            this.GridListaProdutos.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GridListaProdutos.Location = new System.Drawing.Point(0, 30);
            this.GridListaProdutos.MultiSelect = false;
            this.GridListaProdutos.Name = "GridListaProdutos";
            this.GridListaProdutos.RowHeadersVisible = false;
            styleLinhas.NullValue = "0";
            this.GridListaProdutos.RowsDefaultCellStyle = styleLinhas;
            this.GridListaProdutos.RowTemplate.Height = 18;
            this.GridListaProdutos.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.GridListaProdutos.ShowCellToolTips = false;
            this.GridListaProdutos.ShowEditingIcon = false;
            this.GridListaProdutos.Size = new System.Drawing.Size(450, 273);
            this.GridListaProdutos.TabIndex = 2;
            this.GridListaProdutos.TabStop = false;
            this.GridListaProdutos.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.GridListaProdutos_CellContentClick);
            this.GridListaProdutos.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Datagrid_KeyDown);
            // 
            // btnSelecionar
            // 
            styleSelecionar.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            styleSelecionar.BackColor = System.Drawing.SystemColors.Control;
            styleSelecionar.ForeColor = System.Drawing.Color.Black;
            styleSelecionar.SelectionBackColor = System.Drawing.SystemColors.Control;
            styleSelecionar.SelectionForeColor = System.Drawing.Color.Black;
            this.btnSelecionar.DefaultCellStyle = styleSelecionar;
            this.btnSelecionar.HeaderText = "";
            this.btnSelecionar.Name = "btnSelecionar";
            this.btnSelecionar.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.btnSelecionar.Text = "...";
            this.btnSelecionar.UseColumnTextForButtonValue = true;
            this.btnSelecionar.Width = 30;
            // 
            // Codigo
            // 
            this.Codigo.DataPropertyName = "Codigo";
            styleCodigo.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.Codigo.DefaultCellStyle = styleCodigo;
            this.Codigo.FillWeight = 50F;
            this.Codigo.HeaderText = "Código";
            this.Codigo.Name = "Codigo";
            this.Codigo.ReadOnly = true;
            this.Codigo.Width = 70;
            // 
            // CodReferencia
            // 
            this.CodReferencia.DataPropertyName = "CodReferencia";
            this.CodReferencia.FillWeight = 50F;
            this.CodReferencia.HeaderText = "Cod.Item";
            this.CodReferencia.Name = "CodReferencia";
            this.CodReferencia.Visible = false;
            this.CodReferencia.Width = 70;
            // 
            // Descricao
            // 
            this.Descricao.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Descricao.DataPropertyName = "Descricao";
            this.Descricao.HeaderText = "Descrição";
            this.Descricao.Name = "Descricao";
            this.Descricao.ReadOnly = true;
            this.Descricao.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Descricao.Width = 349;
            // 
            // Descricao2
            // 
            this.Descricao2.DataPropertyName = "Descricao2";
            this.Descricao2.HeaderText = "Descricao2";
            this.Descricao2.Name = "Descricao2";
            this.Descricao2.ReadOnly = true;
            this.Descricao2.Visible = false;
            this.Descricao2.Width = 100;
            // 
            // Descricao3
            // 
            this.Descricao3.DataPropertyName = "Descricao3";
            this.Descricao3.HeaderText = "Descricao3";
            this.Descricao3.Name = "Descricao3";
            this.Descricao3.ReadOnly = true;
            this.Descricao3.Visible = false;
            this.Descricao3.Width = 100;
            // 
            // Indice
            // 
            this.Indice.DataPropertyName = "Indice";
            styleIndice.Format = "N2";
            styleIndice.NullValue = "0";
            this.Indice.DefaultCellStyle = styleIndice;
            this.Indice.HeaderText = "Indice";
            this.Indice.Name = "Indice";
            this.Indice.ReadOnly = true;
            this.Indice.Visible = false;
            this.Indice.Width = 100;
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.btnSelecionarTodos);
            this.pnlTop.Controls.Add(this.lblLocalizar);
            this.pnlTop.Controls.Add(this.txtBusca);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Location = new System.Drawing.Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(450, 30);
            this.pnlTop.TabIndex = 158;
            // 
            // txtBusca
            // 
            this.txtBusca.AutoCompleteCustomSource.AddRange(new string[] {
            ""});
            this.txtBusca.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            this.txtBusca.BackColor = System.Drawing.Color.Lavender;
            this.txtBusca.Location = new System.Drawing.Point(71, 4);
            this.txtBusca.Name = "txtBusca";
            this.txtBusca.Size = new System.Drawing.Size(325, 23);
            this.txtBusca.TabIndex = 45;
            this.txtBusca.TabStop = false;
            this.txtBusca.TextChanged += new System.EventHandler(this.txtBusca_TextChanged);
            this.txtBusca.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Busca_KeyDown);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "Codigo";
            styleColuna1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.dataGridViewTextBoxColumn1.DefaultCellStyle = styleColuna1;
            this.dataGridViewTextBoxColumn1.FillWeight = 50F;
            this.dataGridViewTextBoxColumn1.HeaderText = "Código";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.Width = 80;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.DataPropertyName = "Descricao";
            this.dataGridViewTextBoxColumn2.FillWeight = 50F;
            this.dataGridViewTextBoxColumn2.HeaderText = "Descrição";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            this.dataGridViewTextBoxColumn2.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn2.Width = 350;
            // 
            // dataGridViewButtonColumn1
            // 
            styleBotaoColuna1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            styleBotaoColuna1.BackColor = System.Drawing.SystemColors.Control;
            styleBotaoColuna1.ForeColor = System.Drawing.Color.Black;
            styleBotaoColuna1.SelectionBackColor = System.Drawing.SystemColors.Control;
            styleBotaoColuna1.SelectionForeColor = System.Drawing.Color.Black;
            this.dataGridViewButtonColumn1.DefaultCellStyle = styleBotaoColuna1;
            this.dataGridViewButtonColumn1.HeaderText = "";
            this.dataGridViewButtonColumn1.Name = "dataGridViewButtonColumn1";
            this.dataGridViewButtonColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewButtonColumn1.Text = "...";
            this.dataGridViewButtonColumn1.UseColumnTextForButtonValue = true;
            this.dataGridViewButtonColumn1.Width = 30;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.DataPropertyName = "EstoqueAtual";
            styleColuna3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopRight;
            styleColuna3.Format = "N2";
            styleColuna3.NullValue = "0";
            this.dataGridViewTextBoxColumn3.DefaultCellStyle = styleColuna3;
            this.dataGridViewTextBoxColumn3.HeaderText = "Estoque";
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            this.dataGridViewTextBoxColumn3.Width = 90;
            // 
            // lblLocalizar
            // 
            this.lblLocalizar.Location = new System.Drawing.Point(8, 5);
            this.lblLocalizar.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.lblLocalizar.Name = "lblLocalizar";
            this.lblLocalizar.Size = new System.Drawing.Size(60, 20);
            this.lblLocalizar.TabIndex = 46;
            this.lblLocalizar.TabStop = false;
            this.lblLocalizar.Values.Text = "Localizar:";
            // 
            // btnSelecionarTodos
            // 
            this.btnSelecionarTodos.AutoSize = true;
            this.btnSelecionarTodos.Location = new System.Drawing.Point(397, 3);
            this.btnSelecionarTodos.Name = "btnSelecionarTodos";
            this.btnSelecionarTodos.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.ProfessionalSystem;
            this.btnSelecionarTodos.Size = new System.Drawing.Size(36, 24);
            this.btnSelecionarTodos.TabIndex = 47;
            this.btnSelecionarTodos.Values.Image = global::Peldedex.Properties.Resources.gridviewdelete;
            this.btnSelecionarTodos.Values.Text = "";
            this.btnSelecionarTodos.Click += new System.EventHandler(this.btnSelecionarTodos_Click);
            // 
            // uiConsultaLista
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(450, 303);
            this.Controls.Add(this.GridListaProdutos);
            this.Controls.Add(this.pnlTop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "uiConsultaLista";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Consulta de Produtos";
            this.Load += new System.EventHandler(this.uiConsulta_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.uiConsulta_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.GridListaProdutos)).EndInit();
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
