namespace Peldedex.UI.Importacao
{
    partial class uiImportaProdutos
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
            this.lblEmpresa = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.cbEmpresas = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
            this.GridListaDocumentos = new ComponentFactory.Krypton.Toolkit.KryptonDataGridView();
            this.CheckColumn = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewCheckBoxColumn();
            this.ColCodigo = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.ColDesc = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.ColUn = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.ColCategoria = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.ColNCM = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.ColEAN = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.ColCustoUn = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.ColMargemLucro = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.ColPrecoUn = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.ColEstoqueUn = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.ColEstoquePadrao = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.ColPercReposicao = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.ColMoeda = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.ColPeso = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.ColMarca = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.colStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pnlBotton = new System.Windows.Forms.Panel();
            this.btnLimparLista = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnTransmitirServidor = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnImportarExcel = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.btnBaixarModelo = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.lblProdutoModelo = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.txtModeloProduto = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.btnSelecionarProduto = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.btnExportarDados = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            ((System.ComponentModel.ISupportInitialize)(this.cbEmpresas)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GridListaDocumentos)).BeginInit();
            this.pnlBotton.SuspendLayout();
            this.pnlTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblEmpresa
            // 
            this.lblEmpresa.Location = new System.Drawing.Point(10, 7);
            this.lblEmpresa.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.lblEmpresa.Name = "lblEmpresa";
            this.lblEmpresa.Size = new System.Drawing.Size(125, 20);
            this.lblEmpresa.TabIndex = 1;
            this.lblEmpresa.TabStop = false;
            this.lblEmpresa.Values.Text = "Selecione a Empresa:";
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
            this.cbEmpresas.Location = new System.Drawing.Point(138, 7);
            this.cbEmpresas.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.cbEmpresas.MaxDropDownItems = 15;
            this.cbEmpresas.MinimumSize = new System.Drawing.Size(0, 22);
            this.cbEmpresas.Name = "cbEmpresas";
            this.cbEmpresas.Size = new System.Drawing.Size(400, 22);
            this.cbEmpresas.TabIndex = 2;
            this.cbEmpresas.TabStop = false;
            this.cbEmpresas.SelectedIndexChanged += new System.EventHandler(this.cbEmpresas_SelectedIndexChanged);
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
            this.CheckColumn,
            this.ColCodigo,
            this.ColDesc,
            this.ColUn,
            this.ColCategoria,
            this.ColNCM,
            this.ColEAN,
            this.ColCustoUn,
            this.ColMargemLucro,
            this.ColPrecoUn,
            this.ColEstoqueUn,
            this.ColEstoquePadrao,
            this.ColPercReposicao,
            this.ColMoeda,
            this.ColPeso,
            this.ColMarca,
            this.colStatus});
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
            // CheckColumn
            // 
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.NullValue = false;
            this.CheckColumn.DefaultCellStyle = dataGridViewCellStyle2;
            this.CheckColumn.FalseValue = "0";
            this.CheckColumn.HeaderText = "";
            this.CheckColumn.IndeterminateValue = "0";
            this.CheckColumn.Name = "CheckColumn";
            this.CheckColumn.TrueValue = "1";
            this.CheckColumn.Width = 30;
            // 
            // ColCodigo
            // 
            this.ColCodigo.DataPropertyName = "Cod";
            this.ColCodigo.HeaderText = "Codigo";
            this.ColCodigo.MaxInputLength = 200;
            this.ColCodigo.Name = "ColCodigo";
            this.ColCodigo.ReadOnly = true;
            this.ColCodigo.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.ColCodigo.ToolTipText = "ID do Produto";
            this.ColCodigo.Width = 70;
            // 
            // ColDesc
            // 
            this.ColDesc.DataPropertyName = "xDesc";
            this.ColDesc.HeaderText = "Descricao";
            this.ColDesc.Name = "ColDesc";
            this.ColDesc.ReadOnly = true;
            this.ColDesc.ToolTipText = "Descrição do Produto";
            this.ColDesc.Width = 200;
            // 
            // ColUn
            // 
            this.ColUn.DataPropertyName = "xUnid";
            this.ColUn.HeaderText = "Un";
            this.ColUn.Name = "ColUn";
            this.ColUn.ReadOnly = true;
            this.ColUn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.ColUn.ToolTipText = "Unidade de Medida";
            this.ColUn.Width = 30;
            // 
            // ColCategoria
            // 
            this.ColCategoria.DataPropertyName = "xCat";
            this.ColCategoria.HeaderText = "Categoria";
            this.ColCategoria.Name = "ColCategoria";
            this.ColCategoria.ReadOnly = true;
            this.ColCategoria.ToolTipText = "Categoria do Produto";
            this.ColCategoria.Width = 100;
            // 
            // ColNCM
            // 
            this.ColNCM.DataPropertyName = "xNCM";
            this.ColNCM.HeaderText = "NCM";
            this.ColNCM.Name = "ColNCM";
            this.ColNCM.ReadOnly = true;
            this.ColNCM.ToolTipText = "Código NCM do Produto";
            this.ColNCM.Width = 100;
            // 
            // ColEAN
            // 
            this.ColEAN.DataPropertyName = "xEAN";
            this.ColEAN.HeaderText = "EAN";
            this.ColEAN.Name = "ColEAN";
            this.ColEAN.ReadOnly = true;
            this.ColEAN.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ColEAN.Width = 100;
            // 
            // ColCustoUn
            // 
            this.ColCustoUn.DataPropertyName = "CustoUn";
            this.ColCustoUn.HeaderText = "Custo Un.";
            this.ColCustoUn.Name = "ColCustoUn";
            this.ColCustoUn.ReadOnly = true;
            this.ColCustoUn.ToolTipText = "Custo Unitário";
            this.ColCustoUn.Width = 80;
            // 
            // ColMargemLucro
            // 
            this.ColMargemLucro.DataPropertyName = "Margem";
            this.ColMargemLucro.HeaderText = "Mrg %";
            this.ColMargemLucro.Name = "ColMargemLucro";
            this.ColMargemLucro.ReadOnly = true;
            this.ColMargemLucro.ToolTipText = "Margem de Lucro";
            this.ColMargemLucro.Width = 80;
            // 
            // ColPrecoUn
            // 
            this.ColPrecoUn.DataPropertyName = "PrecoUn";
            this.ColPrecoUn.HeaderText = "Preço Un";
            this.ColPrecoUn.Name = "ColPrecoUn";
            this.ColPrecoUn.ReadOnly = true;
            this.ColPrecoUn.ToolTipText = "Preço Unitário do Produto";
            this.ColPrecoUn.Width = 80;
            // 
            // ColEstoqueUn
            // 
            this.ColEstoqueUn.DataPropertyName = "EstoqueUn";
            this.ColEstoqueUn.HeaderText = "Estq Un";
            this.ColEstoqueUn.Name = "ColEstoqueUn";
            this.ColEstoqueUn.ReadOnly = true;
            this.ColEstoqueUn.Width = 80;
            // 
            // ColEstoquePadrao
            // 
            this.ColEstoquePadrao.DataPropertyName = "EstoquePadrao";
            this.ColEstoquePadrao.HeaderText = "Ep";
            this.ColEstoquePadrao.Name = "ColEstoquePadrao";
            this.ColEstoquePadrao.ReadOnly = true;
            this.ColEstoquePadrao.Width = 80;
            // 
            // ColPercReposicao
            // 
            this.ColPercReposicao.DataPropertyName = "PercReposicao";
            this.ColPercReposicao.HeaderText = "PerRep";
            this.ColPercReposicao.Name = "ColPercReposicao";
            this.ColPercReposicao.ReadOnly = true;
            this.ColPercReposicao.Width = 80;
            // 
            // ColMoeda
            // 
            this.ColMoeda.DataPropertyName = "Moeda";
            this.ColMoeda.HeaderText = "Moeda";
            this.ColMoeda.Name = "ColMoeda";
            this.ColMoeda.ReadOnly = true;
            this.ColMoeda.Width = 100;
            // 
            // ColPeso
            // 
            this.ColPeso.DataPropertyName = "Peso";
            this.ColPeso.HeaderText = "Peso";
            this.ColPeso.Name = "ColPeso";
            this.ColPeso.ReadOnly = true;
            this.ColPeso.Width = 80;
            // 
            // ColMarca
            // 
            this.ColMarca.DataPropertyName = "Marca";
            this.ColMarca.HeaderText = "Marca";
            this.ColMarca.Name = "ColMarca";
            this.ColMarca.ReadOnly = true;
            this.ColMarca.Width = 100;
            // 
            // colStatus
            // 
            this.colStatus.DataPropertyName = "cStatus";
            this.colStatus.HeaderText = "Status";
            this.colStatus.Name = "colStatus";
            this.colStatus.ReadOnly = true;
            // 
            // pnlBotton
            // 
            this.pnlBotton.Controls.Add(this.btnExportarDados);
            this.pnlBotton.Controls.Add(this.btnLimparLista);
            this.pnlBotton.Controls.Add(this.btnTransmitirServidor);
            this.pnlBotton.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBotton.Location = new System.Drawing.Point(0, 456);
            this.pnlBotton.Name = "pnlBotton";
            this.pnlBotton.Size = new System.Drawing.Size(884, 48);
            this.pnlBotton.TabIndex = 134;
            // 
            // btnLimparLista
            // 
            this.btnLimparLista.AutoSize = true;
            this.btnLimparLista.Location = new System.Drawing.Point(10, 3);
            this.btnLimparLista.Name = "btnLimparLista";
            this.btnLimparLista.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.ProfessionalSystem;
            this.btnLimparLista.Size = new System.Drawing.Size(125, 41);
            this.btnLimparLista.TabIndex = 8;
            this.btnLimparLista.Values.Image = global::Peldedex.Properties.Resources.gridviewdelete;
            this.btnLimparLista.Values.Text = "Limpar Lista";
            this.btnLimparLista.Click += new System.EventHandler(this.btnLimparLista_Click);
            // 
            // btnTransmitirServidor
            // 
            this.btnTransmitirServidor.AutoSize = true;
            this.btnTransmitirServidor.Location = new System.Drawing.Point(139, 3);
            this.btnTransmitirServidor.Name = "btnTransmitirServidor";
            this.btnTransmitirServidor.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.ProfessionalSystem;
            this.btnTransmitirServidor.Size = new System.Drawing.Size(185, 41);
            this.btnTransmitirServidor.TabIndex = 7;
            this.btnTransmitirServidor.Values.Image = global::Peldedex.Properties.Resources.ImportarCadastro;
            this.btnTransmitirServidor.Values.Text = "Atualizar Banco de Dados";
            this.btnTransmitirServidor.Click += new System.EventHandler(this.btnTransmitirServidor_Click);
            // 
            // btnImportarExcel
            // 
            this.btnImportarExcel.AutoSize = true;
            this.btnImportarExcel.Location = new System.Drawing.Point(555, 12);
            this.btnImportarExcel.Name = "btnImportarExcel";
            this.btnImportarExcel.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.ProfessionalSystem;
            this.btnImportarExcel.Size = new System.Drawing.Size(133, 41);
            this.btnImportarExcel.TabIndex = 2;
            this.btnImportarExcel.Values.Image = global::Peldedex.Properties.Resources.FileImgExcel;
            this.btnImportarExcel.Values.Text = "Importar Planilha";
            this.btnImportarExcel.Click += new System.EventHandler(this.btnImportarExcel_Click);
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.btnBaixarModelo);
            this.pnlTop.Controls.Add(this.lblEmpresa);
            this.pnlTop.Controls.Add(this.btnImportarExcel);
            this.pnlTop.Controls.Add(this.cbEmpresas);
            this.pnlTop.Controls.Add(this.lblProdutoModelo);
            this.pnlTop.Controls.Add(this.txtModeloProduto);
            this.pnlTop.Controls.Add(this.btnSelecionarProduto);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Location = new System.Drawing.Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(884, 66);
            this.pnlTop.TabIndex = 135;
            // 
            // btnBaixarModelo
            // 
            this.btnBaixarModelo.AutoSize = true;
            this.btnBaixarModelo.Location = new System.Drawing.Point(694, 12);
            this.btnBaixarModelo.Name = "btnBaixarModelo";
            this.btnBaixarModelo.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.ProfessionalSystem;
            this.btnBaixarModelo.Size = new System.Drawing.Size(133, 41);
            this.btnBaixarModelo.TabIndex = 6;
            this.btnBaixarModelo.Values.Image = global::Peldedex.Properties.Resources.arrow_document_down_32;
            this.btnBaixarModelo.Values.Text = "Baixar Modelo";
            this.btnBaixarModelo.Click += new System.EventHandler(this.btnBaixarModelo_Click);
            // 
            // lblProdutoModelo
            // 
            this.lblProdutoModelo.Location = new System.Drawing.Point(10, 33);
            this.lblProdutoModelo.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.lblProdutoModelo.Name = "lblProdutoModelo";
            this.lblProdutoModelo.Size = new System.Drawing.Size(103, 20);
            this.lblProdutoModelo.TabIndex = 3;
            this.lblProdutoModelo.TabStop = false;
            this.lblProdutoModelo.Values.Text = "Produto Modelo:";
            // 
            // txtModeloProduto
            // 
            this.txtModeloProduto.Location = new System.Drawing.Point(138, 33);
            this.txtModeloProduto.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.txtModeloProduto.MinimumSize = new System.Drawing.Size(0, 22);
            this.txtModeloProduto.Name = "txtModeloProduto";
            this.txtModeloProduto.ReadOnly = true;
            this.txtModeloProduto.Size = new System.Drawing.Size(375, 23);
            this.txtModeloProduto.TabIndex = 5;
            this.txtModeloProduto.TabStop = false;
            // 
            // btnSelecionarProduto
            // 
            this.btnSelecionarProduto.AutoSize = true;
            this.btnSelecionarProduto.Location = new System.Drawing.Point(513, 32);
            this.btnSelecionarProduto.Name = "btnSelecionarProduto";
            this.btnSelecionarProduto.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.ProfessionalSystem;
            this.btnSelecionarProduto.Size = new System.Drawing.Size(24, 24);
            this.btnSelecionarProduto.TabIndex = 4;
            this.btnSelecionarProduto.Values.Text = "...";
            this.btnSelecionarProduto.Click += new System.EventHandler(this.btnSelecionarProduto_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.AddExtension = false;
            this.openFileDialog1.Filter = "Excel 2007 XML (*.xlsx)|*.xlsx|Excel 2007 Binary (*.xlsb)|*.xlsb|Excel 2007 Macro-enabled (*.xlsm)|*.xlsm|Excel 97/2000/2003 (*.xls)|*.xls|Excel 5.0/95 (*.xls)|*.xls";
            this.openFileDialog1.ReadOnlyChecked = true;
            this.openFileDialog1.Title = "Open Excel Worksheet";
            // 
            // btnExportarDados
            // 
            this.btnExportarDados.AutoSize = true;
            this.btnExportarDados.Location = new System.Drawing.Point(329, 3);
            this.btnExportarDados.Name = "btnExportarDados";
            this.btnExportarDados.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.ProfessionalSystem;
            this.btnExportarDados.Size = new System.Drawing.Size(104, 41);
            this.btnExportarDados.TabIndex = 9;
            this.btnExportarDados.Values.Image = global::Peldedex.Properties.Resources.arrow_document_down_32;
            this.btnExportarDados.Values.Text = "Exportar";
            this.btnExportarDados.Click += new System.EventHandler(this.btnExportarDados_Click);
            // 
            // uiImportaProdutos
            // 
            this.ClientSize = new System.Drawing.Size(884, 504);
            this.Controls.Add(this.GridListaDocumentos);
            this.Controls.Add(this.pnlTop);
            this.Controls.Add(this.pnlBotton);
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "uiImportaProdutos";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Importação de Produtos";
            this.Load += new System.EventHandler(this.uiImportaProdutos_Load);
            this.Shown += new System.EventHandler(this.uiImportaProdutos_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.cbEmpresas)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GridListaDocumentos)).EndInit();
            this.pnlBotton.ResumeLayout(false);
            this.pnlBotton.PerformLayout();
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblEmpresa;
        private ComponentFactory.Krypton.Toolkit.KryptonComboBox cbEmpresas;
        internal ComponentFactory.Krypton.Toolkit.KryptonDataGridView GridListaDocumentos;
        internal System.Windows.Forms.Panel pnlBotton;
        internal System.Windows.Forms.Panel pnlTop;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblProdutoModelo;
        private ComponentFactory.Krypton.Toolkit.KryptonTextBox txtModeloProduto;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnSelecionarProduto;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnImportarExcel;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnBaixarModelo;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnTransmitirServidor;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnLimparLista;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewCheckBoxColumn CheckColumn;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn ColCodigo;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn ColDesc;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn ColUn;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn ColCategoria;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn ColNCM;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn ColEAN;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn ColCustoUn;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn ColMargemLucro;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn ColPrecoUn;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn ColEstoqueUn;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn ColEstoquePadrao;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn ColPercReposicao;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn ColMoeda;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn ColPeso;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn ColMarca;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStatus;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnExportarDados;
    }
}
