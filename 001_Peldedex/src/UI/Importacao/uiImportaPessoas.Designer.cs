namespace Peldedex.UI.Importacao
{
    partial class uiImportaPessoas
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.GridListaDocumentos = new ComponentFactory.Krypton.Toolkit.KryptonDataGridView();
            this.CheckColumn = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewCheckBoxColumn();
            this.ColCodigo = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.ColNome = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.ColFantasia = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.ColCpfCnpj = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.ColInscRG = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.ColPais = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.ColUF = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.ColCidade = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.ColCEP = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.ColRua = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.ColBairro = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.ColNumero = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.ColCompl = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.ColTelefone = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.ColTelefone1 = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.ColTelefone2 = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.ColCelular = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.ColEmail = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.ColObservacao = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.ColResponsavel = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.ColContato = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.colStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pnlBotton = new System.Windows.Forms.Panel();
            this.btnLimparLista = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnTransmitirServidor = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnImportarExcel = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.btnBaixarModelo = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.btnExportarDados = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            ((System.ComponentModel.ISupportInitialize)(this.GridListaDocumentos)).BeginInit();
            this.pnlBotton.SuspendLayout();
            this.pnlTop.SuspendLayout();
            this.SuspendLayout();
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
            this.ColNome,
            this.ColFantasia,
            this.ColCpfCnpj,
            this.ColInscRG,
            this.ColPais,
            this.ColUF,
            this.ColCidade,
            this.ColCEP,
            this.ColRua,
            this.ColBairro,
            this.ColNumero,
            this.ColCompl,
            this.ColTelefone,
            this.ColTelefone1,
            this.ColTelefone2,
            this.ColCelular,
            this.ColEmail,
            this.ColObservacao,
            this.ColResponsavel,
            this.ColContato,
            this.colStatus});
            this.GridListaDocumentos.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GridListaDocumentos.Location = new System.Drawing.Point(0, 49);
            this.GridListaDocumentos.Margin = new System.Windows.Forms.Padding(4);
            this.GridListaDocumentos.MultiSelect = false;
            this.GridListaDocumentos.Name = "GridListaDocumentos";
            this.GridListaDocumentos.RowHeadersVisible = false;
            this.GridListaDocumentos.RowTemplate.Height = 18;
            this.GridListaDocumentos.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.GridListaDocumentos.ShowCellToolTips = false;
            this.GridListaDocumentos.Size = new System.Drawing.Size(884, 407);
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
            this.ColCodigo.ToolTipText = "ID da Pessoa";
            this.ColCodigo.Width = 70;
            // 
            // ColNome
            // 
            this.ColNome.DataPropertyName = "Nome";
            this.ColNome.HeaderText = "Nome";
            this.ColNome.Name = "ColNome";
            this.ColNome.ReadOnly = true;
            this.ColNome.ToolTipText = "Nome do Titular";
            this.ColNome.Width = 200;
            // 
            // ColFantasia
            // 
            this.ColFantasia.DataPropertyName = "Fantasia";
            this.ColFantasia.HeaderText = "Fantasia";
            this.ColFantasia.Name = "ColFantasia";
            this.ColFantasia.ReadOnly = true;
            this.ColFantasia.Width = 100;
            // 
            // ColCpfCnpj
            // 
            this.ColCpfCnpj.DataPropertyName = "CpfCnpj";
            this.ColCpfCnpj.HeaderText = "Cpf / Cnpj";
            this.ColCpfCnpj.Name = "ColCpfCnpj";
            this.ColCpfCnpj.ReadOnly = true;
            this.ColCpfCnpj.Width = 100;
            // 
            // ColInscRG
            // 
            this.ColInscRG.DataPropertyName = "InscRG";
            this.ColInscRG.HeaderText = "Insc / RG";
            this.ColInscRG.Name = "ColInscRG";
            this.ColInscRG.ReadOnly = true;
            this.ColInscRG.Width = 100;
            // 
            // ColPais
            // 
            this.ColPais.DataPropertyName = "Pais";
            this.ColPais.HeaderText = "Pais";
            this.ColPais.Name = "ColPais";
            this.ColPais.ReadOnly = true;
            this.ColPais.Width = 100;
            // 
            // ColUF
            // 
            this.ColUF.DataPropertyName = "UF";
            this.ColUF.HeaderText = "UF";
            this.ColUF.Name = "ColUF";
            this.ColUF.ReadOnly = true;
            this.ColUF.Width = 30;
            // 
            // ColCidade
            // 
            this.ColCidade.DataPropertyName = "Cidade";
            this.ColCidade.HeaderText = "Cidade";
            this.ColCidade.Name = "ColCidade";
            this.ColCidade.ReadOnly = true;
            this.ColCidade.Width = 100;
            // 
            // ColCEP
            // 
            this.ColCEP.DataPropertyName = "CEP";
            this.ColCEP.HeaderText = "CEP";
            this.ColCEP.Name = "ColCEP";
            this.ColCEP.ReadOnly = true;
            this.ColCEP.Width = 30;
            // 
            // ColRua
            // 
            this.ColRua.DataPropertyName = "Rua";
            this.ColRua.HeaderText = "Rua";
            this.ColRua.Name = "ColRua";
            this.ColRua.ReadOnly = true;
            this.ColRua.Width = 100;
            // 
            // ColBairro
            // 
            this.ColBairro.DataPropertyName = "Bairro";
            this.ColBairro.HeaderText = "Bairro";
            this.ColBairro.Name = "ColBairro";
            this.ColBairro.ReadOnly = true;
            this.ColBairro.Width = 100;
            // 
            // ColNumero
            // 
            this.ColNumero.DataPropertyName = "Numero";
            this.ColNumero.HeaderText = "Nro";
            this.ColNumero.Name = "ColNumero";
            this.ColNumero.ReadOnly = true;
            this.ColNumero.Width = 100;
            // 
            // ColCompl
            // 
            this.ColCompl.DataPropertyName = "Compl";
            this.ColCompl.HeaderText = "Compl";
            this.ColCompl.Name = "ColCompl";
            this.ColCompl.ReadOnly = true;
            this.ColCompl.Width = 100;
            // 
            // ColTelefone
            // 
            this.ColTelefone.DataPropertyName = "Telefone";
            this.ColTelefone.HeaderText = "Telefone";
            this.ColTelefone.Name = "ColTelefone";
            this.ColTelefone.ReadOnly = true;
            this.ColTelefone.Width = 100;
            // 
            // ColTelefone1
            // 
            this.ColTelefone1.DataPropertyName = "Telefone1";
            this.ColTelefone1.HeaderText = "Telefone";
            this.ColTelefone1.Name = "ColTelefone1";
            this.ColTelefone1.ReadOnly = true;
            this.ColTelefone1.Width = 100;
            // 
            // ColTelefone2
            // 
            this.ColTelefone2.DataPropertyName = "Telefone2";
            this.ColTelefone2.HeaderText = "Telefone";
            this.ColTelefone2.Name = "ColTelefone2";
            this.ColTelefone2.ReadOnly = true;
            this.ColTelefone2.Width = 100;
            // 
            // ColCelular
            // 
            this.ColCelular.DataPropertyName = "Celular";
            this.ColCelular.HeaderText = "Celular";
            this.ColCelular.Name = "ColCelular";
            this.ColCelular.ReadOnly = true;
            this.ColCelular.Width = 100;
            // 
            // ColEmail
            // 
            this.ColEmail.DataPropertyName = "Email";
            this.ColEmail.HeaderText = "Email";
            this.ColEmail.Name = "ColEmail";
            this.ColEmail.ReadOnly = true;
            this.ColEmail.Width = 100;
            // 
            // ColObservacao
            // 
            this.ColObservacao.DataPropertyName = "Observacao";
            this.ColObservacao.HeaderText = "Observacao";
            this.ColObservacao.Name = "ColObservacao";
            this.ColObservacao.ReadOnly = true;
            this.ColObservacao.Width = 100;
            // 
            // ColResponsavel
            // 
            this.ColResponsavel.DataPropertyName = "Responsavel";
            this.ColResponsavel.HeaderText = "Responsavel";
            this.ColResponsavel.Name = "ColResponsavel";
            this.ColResponsavel.ReadOnly = true;
            this.ColResponsavel.Width = 100;
            // 
            // ColContato
            // 
            this.ColContato.DataPropertyName = "Contato";
            this.ColContato.HeaderText = "Contato";
            this.ColContato.Name = "ColContato";
            this.ColContato.ReadOnly = true;
            this.ColContato.Width = 100;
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
            this.btnImportarExcel.Location = new System.Drawing.Point(3, 3);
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
            this.pnlTop.Controls.Add(this.btnImportarExcel);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Location = new System.Drawing.Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(884, 49);
            this.pnlTop.TabIndex = 135;
            // 
            // btnBaixarModelo
            // 
            this.btnBaixarModelo.AutoSize = true;
            this.btnBaixarModelo.Location = new System.Drawing.Point(139, 3);
            this.btnBaixarModelo.Name = "btnBaixarModelo";
            this.btnBaixarModelo.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.ProfessionalSystem;
            this.btnBaixarModelo.Size = new System.Drawing.Size(133, 41);
            this.btnBaixarModelo.TabIndex = 6;
            this.btnBaixarModelo.Values.Image = global::Peldedex.Properties.Resources.arrow_document_down_32;
            this.btnBaixarModelo.Values.Text = "Baixar Modelo";
            this.btnBaixarModelo.Click += new System.EventHandler(this.btnBaixarModelo_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.AddExtension = false;
            this.openFileDialog1.Filter = "Excel 2007 XML (*.xlsx)|*.xlsx|Excel 2007 Binary (*.xlsb)|*.xlsb|Excel 2007 Macro" +
    "-enabled (*.xlsm)|*.xlsm|Excel 97/2000/2003 (*.xls)|*.xls|Excel 5.0/95 (*.xls)|*" +
    ".xls";
            this.openFileDialog1.ReadOnlyChecked = true;
            this.openFileDialog1.Title = "Open Excel Worksheet";
            // 
            // btnExportarDados
            // 
            this.btnExportarDados.AutoSize = true;
            this.btnExportarDados.Location = new System.Drawing.Point(328, 3);
            this.btnExportarDados.Name = "btnExportarDados";
            this.btnExportarDados.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.ProfessionalSystem;
            this.btnExportarDados.Size = new System.Drawing.Size(104, 41);
            this.btnExportarDados.TabIndex = 10;
            this.btnExportarDados.Values.Image = global::Peldedex.Properties.Resources.arrow_document_down_32;
            this.btnExportarDados.Values.Text = "Exportar";
            this.btnExportarDados.Click += new System.EventHandler(this.btnExportarDados_Click);
            // 
            // uiImportaPessoas
            // 
            this.ClientSize = new System.Drawing.Size(884, 504);
            this.Controls.Add(this.GridListaDocumentos);
            this.Controls.Add(this.pnlTop);
            this.Controls.Add(this.pnlBotton);
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "uiImportaPessoas";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Importação de Serviços";
            this.Load += new System.EventHandler(this.uiImportaProdutos_Load);
            this.Shown += new System.EventHandler(this.uiImportaProdutos_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.GridListaDocumentos)).EndInit();
            this.pnlBotton.ResumeLayout(false);
            this.pnlBotton.PerformLayout();
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
