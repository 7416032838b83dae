using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using System.Diagnostics;
using Bootstrap.Control;
using Peldedex.ClassesApoio;
using Peldedex.Componentes;

namespace Peldedex.Formularios
{
	public partial class uiSendEmail : KryptonFormShadow
	{
		
		//Form overrides dispose to clean up the component list.
		[DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		//Required by the Windows Form Designer
		private System.ComponentModel.IContainer components = null;
		
		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		[DebuggerStepThrough()]
		private void InitializeComponent()
		{
            var CellStyle1 = new DataGridViewCellStyle();
            var CellStyle2 = new DataGridViewCellStyle();
            Label3 = new KryptonLabel();
            txtDE = new KryptonTextBox();
            Label2 = new KryptonLabel();
            txtPARA = new KryptonTextBox();
            txtCorpoMensagem = new KryptonTextBox();
            btnEnviarEmail = new Bootstrap.Control.Button();
            Label1 = new KryptonLabel();
            txtTituloMensagem = new KryptonTextBox();
            GridAnexos = new DataGridView();
            Indice = new DataGridViewTextBoxColumn();
            Nome = new DataGridViewTextBoxColumn();
            btnAbrirArquivo = new DataGridViewButtonColumn();
            btnExcluir = new DataGridViewImageButtonDelColumn();
            panel1 = new Panel();
            btnAddAnexo = new Bootstrap.Control.Button();
            panel2 = new Panel();
            ((System.ComponentModel.ISupportInitialize)GridAnexos).BeginInit();
            panel1.SuspendLayout();
            panel2.SuspendLayout();
            SuspendLayout();
            //
            //Label3
            //
            Label3.Location = new System.Drawing.Point(10, 11);
            Label3.Margin = new Padding(3, 0, 3, 0);
            Label3.Name = "Label3";
            Label3.Size = new System.Drawing.Size(28, 20);
            Label3.TabIndex = 129;
            Label3.Values.Text = "De:";
            //
            //txtDE
            //
            txtDE.AutoCompleteSource = AutoCompleteSource.CustomSource;
            txtDE.Location = new System.Drawing.Point(52, 8);
            txtDE.MaxLength = 200;
            txtDE.Name = "txtDE";
            txtDE.Size = new System.Drawing.Size(378, 23);
            txtDE.TabIndex = 121;
           
            //
            //Label2
            //
            Label2.Location = new System.Drawing.Point(10, 35);
            Label2.Margin = new Padding(3, 0, 3, 0);
            Label2.Name = "Label2";
            Label2.Size = new System.Drawing.Size(37, 20);
            Label2.TabIndex = 128;
            Label2.Values.Text = "Para:";
            //
            //txtPARA
            //
            txtPARA.AutoCompleteSource = AutoCompleteSource.CustomSource;
            txtPARA.Location = new System.Drawing.Point(52, 32);
            txtPARA.MaxLength = 30000;
            txtPARA.Multiline = true;
            txtPARA.Name = "txtPARA";
            txtPARA.ScrollBars = ScrollBars.Vertical;
            txtPARA.Size = new System.Drawing.Size(378, 40);
            txtPARA.TabIndex = 122;
            //
            //txtCorpoMensagem
            //
            txtCorpoMensagem.AutoCompleteSource = AutoCompleteSource.CustomSource;
            txtCorpoMensagem.Dock = DockStyle.Fill;
            txtCorpoMensagem.Location = new System.Drawing.Point(0, 107);
            txtCorpoMensagem.Multiline = true;
            txtCorpoMensagem.Name = "txtCorpoMensagem";
            txtCorpoMensagem.ScrollBars = ScrollBars.Vertical;
            txtCorpoMensagem.Size = new System.Drawing.Size(473, 198);
            txtCorpoMensagem.TabIndex = 125;
            //
            //btnEnviarEmail
            //
            btnEnviarEmail.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnEnviarEmail.BackColor = System.Drawing.Color.FromArgb(23, 162, 184);
            btnEnviarEmail.BorderColor = System.Drawing.Color.FromArgb(23, 162, 184);
            btnEnviarEmail.DrawBorder = false;
            btnEnviarEmail.Font = new Font("Segoe UI", 9.0f, FontStyle.Regular, GraphicsUnit.Point, 0);
            btnEnviarEmail.ForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            btnEnviarEmail.IsOutline = false;
            btnEnviarEmail.Location = new System.Drawing.Point(360, 3);
            btnEnviarEmail.Name = "btnEnviarEmail";
            btnEnviarEmail.Padding = new Padding(14, 23, 14, 23);
            btnEnviarEmail.Size = new System.Drawing.Size(110, 32);
            btnEnviarEmail.Style = StyleType.Info;
            btnEnviarEmail.TabIndex = 2;
            btnEnviarEmail.Text = "Enviar Email";
            btnEnviarEmail.Click += btnEnviarEmail_Click;
            //
            //Label1
            //
            Label1.Location = new System.Drawing.Point(10, 81);
            Label1.Margin = new Padding(3, 0, 3, 0);
            Label1.Name = "Label1";
            Label1.Size = new System.Drawing.Size(44, 20);
            Label1.TabIndex = 124;
            Label1.Values.Text = "Titulo:";
            //
            //txtTituloMensagem
            //
            txtTituloMensagem.AutoCompleteSource = AutoCompleteSource.CustomSource;
            txtTituloMensagem.Location = new System.Drawing.Point(52, 78);
            txtTituloMensagem.Name = "txtTituloMensagem";
            txtTituloMensagem.Size = new System.Drawing.Size(378, 23);
            txtTituloMensagem.TabIndex = 123;
            //
            //GridAnexos
            //
            GridAnexos.AllowUserToAddRows = false;
            GridAnexos.AllowUserToDeleteRows = false;
            GridAnexos.AllowUserToResizeRows = false;
            CellStyle1.BackColor = System.Drawing.Color.White;
            CellStyle1.ForeColor = System.Drawing.Color.Black;
            CellStyle1.NullValue = null;
            CellStyle1.SelectionBackColor = System.Drawing.Color.White;
            CellStyle1.SelectionForeColor = System.Drawing.Color.Black;
            GridAnexos.AlternatingRowsDefaultCellStyle = CellStyle1;
            GridAnexos.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            GridAnexos.Columns.AddRange(new DataGridViewColumn[] { Indice, Nome, btnAbrirArquivo, btnExcluir });
            GridAnexos.Dock = DockStyle.Bottom;
            GridAnexos.Location = new System.Drawing.Point(0, 305);
            GridAnexos.MultiSelect = false;
            GridAnexos.Name = "GridAnexos";
            GridAnexos.RowHeadersVisible = false;
            GridAnexos.RowTemplate.Height = 18;
            GridAnexos.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            GridAnexos.ShowCellToolTips = false;
            GridAnexos.Size = new System.Drawing.Size(473, 70);
            GridAnexos.TabIndex = 130;
            GridAnexos.TabStop = false;
            GridAnexos.CellContentClick += GridAnexos_CellContentClick;
            //
            //Indice
            //
            Indice.DataPropertyName = "Indice";
            Indice.FillWeight = 50.0f;
            Indice.HeaderText = "Código";
            Indice.Name = "Indice";
            Indice.ReadOnly = true;
            Indice.Visible = false;
            Indice.Width = 60;
            //
            //Nome
            //
            Nome.DataPropertyName = "NomeArquivo";
            Nome.FillWeight = 50.0f;
            Nome.HeaderText = "Anexos";
            Nome.Name = "Nome";
            Nome.ReadOnly = true;
            Nome.Resizable = DataGridViewTriState.True;
            Nome.SortMode = DataGridViewColumnSortMode.NotSortable;
            Nome.Width = 380;
            //
            //btnAbrirArquivo
            //
            CellStyle2.Alignment = DataGridViewContentAlignment.MiddleCenter;
            CellStyle2.BackColor = System.Drawing.SystemColors.Control;
            CellStyle2.ForeColor = System.Drawing.Color.Black;
            CellStyle2.SelectionBackColor = System.Drawing.SystemColors.Control;
            CellStyle2.SelectionForeColor = System.Drawing.Color.Black;
            btnAbrirArquivo.DefaultCellStyle = CellStyle2;
            btnAbrirArquivo.HeaderText = "";
            btnAbrirArquivo.Name = "btnAbrirArquivo";
            btnAbrirArquivo.Resizable = DataGridViewTriState.False;
            btnAbrirArquivo.Text = "...";
            btnAbrirArquivo.UseColumnTextForButtonValue = true;
            btnAbrirArquivo.Width = 30;
            //
            //btnExcluir
            //
            btnExcluir.HeaderText = "";
            btnExcluir.Name = "btnExcluir";
            btnExcluir.Resizable = DataGridViewTriState.False;
            btnExcluir.Width = 30;
            //
            //panel1
            //
            panel1.Controls.Add(btnAddAnexo);
            panel1.Controls.Add(btnEnviarEmail);
            panel1.Dock = DockStyle.Bottom;
            panel1.Location = new System.Drawing.Point(0, 375);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(473, 37);
            panel1.TabIndex = 131;
            //
            //btnAddAnexo
            //
            btnAddAnexo.BackColor = System.Drawing.Color.FromArgb(23, 162, 184);
            btnAddAnexo.BorderColor = System.Drawing.Color.FromArgb(23, 162, 184);
            btnAddAnexo.DrawBorder = false;
            btnAddAnexo.Font = new Font("Segoe UI", 9.0f, FontStyle.Regular, GraphicsUnit.Point, 0);
            btnAddAnexo.ForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            btnAddAnexo.IsOutline = true;
            btnAddAnexo.Location = new System.Drawing.Point(3, 3);
            btnAddAnexo.Name = "btnAddAnexo";
            btnAddAnexo.Padding = new Padding(14, 23, 14, 23);
            btnAddAnexo.Size = new System.Drawing.Size(110, 32);
            btnAddAnexo.Style = StyleType.Info;
            btnAddAnexo.TabIndex = 1;
            btnAddAnexo.TabStop = false;
            btnAddAnexo.Text = "Add Anexos";
            btnAddAnexo.Click += toolStripMenuItem1_Click;
            //
            //panel2
            //
            panel2.Controls.Add(Label3);
            panel2.Controls.Add(txtTituloMensagem);
            panel2.Controls.Add(Label1);
            panel2.Controls.Add(txtPARA);
            panel2.Controls.Add(Label2);
            panel2.Controls.Add(txtDE);
            panel2.Dock = DockStyle.Top;
            panel2.Location = new System.Drawing.Point(0, 0);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(473, 107);
            panel2.TabIndex = 132;
            //
            //uiSendEmail
            //
            AutoScaleDimensions = new SizeF(6.0f, 13.0f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(473, 412);
            Controls.Add(txtCorpoMensagem);
            Controls.Add(panel2);
            Controls.Add(GridAnexos);
            Controls.Add(panel1);
            HeaderStyle = ComponentFactory.Krypton.Toolkit.HeaderStyle.Primary;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "uiSendEmail";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Enviar Email";
            FormClosing += uiSendEmail_FormClosing;
            Load += uiSendEmail_Load;
            ((System.ComponentModel.ISupportInitialize)GridAnexos).EndInit();
            panel1.ResumeLayout(false);
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
		}
        internal KryptonLabel Label3;
        internal KryptonTextBox txtDE;
        internal KryptonLabel Label2;
        internal KryptonTextBox txtPARA;
        internal KryptonTextBox txtCorpoMensagem;
        internal Bootstrap.Control.Button btnEnviarEmail;
        internal KryptonLabel Label1;
        internal KryptonTextBox txtTituloMensagem;
        internal DataGridView GridAnexos;
        private Panel panel1;
        private DataGridViewTextBoxColumn Indice;
        private DataGridViewTextBoxColumn Nome;
        private DataGridViewButtonColumn btnAbrirArquivo;
        private DataGridViewImageButtonDelColumn btnExcluir;
        private Panel panel2;
        internal Bootstrap.Control.Button btnAddAnexo;
    }
}
