/*
 * Shows the pending transmission entries in a grid, where each one can be opened or deleted, and
 * sends them to a server. LoadListaArquivos rebuilds the grid from the shared Arquivos list, and
 * the grid click handler finds entries in that list by the full path kept in a hidden column.
 * After a transmission, the list is rebuilt by rescanning the transmission folder with
 * PendenciaTransmissao, so only files still on disk stay listed. The static TransmiteArquivos runs
 * the same send loop without the form and returns the entries that failed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Peldedex.ClassesApoio;
using Peldedex.Servicos;

namespace Peldedex.UI
{
    public class uiVisualizaArquivos : KryptonFormShadow
    {

        private IContainer components = null;

        /// <summary>
        /// The caller's list is stored by reference, so deletions made here also remove entries
        /// from it until a transmission replaces Arquivos with a freshly scanned list.
        /// </summary>
        public uiVisualizaArquivos(List<NFeServiceConfig> arquivos)
        {
            InitializeComponent();
            // Defaults the dialog result to Cancel, since nothing in this form sets another
            // result.
            this.DialogResult = DialogResult.Cancel;
            this.Arquivos = arquivos;
            this.ActiveControl = btnTransmitirArquivos;

        }

        /// <summary>
        /// Fills the grid before focusing btnTransmitirArquivos, which the constructor set as the
        /// active control.
        /// </summary>
        private void uiSendEmail_Load(object sender, EventArgs e)
        {
            LoadListaArquivos();

            ActiveControl.Focus();
        }

        public List<NFeServiceConfig> Arquivos { get; set; }

        /// <summary>
        /// Clears and rebuilds every row so that row order follows the current order of Arquivos;
        /// the full path goes into the hidden Arquivo column for the click handler to read back.
        /// </summary>
        private void LoadListaArquivos()
        {
            GridAnexos.Rows.Clear();

            // Rows are cleared first and users cannot add rows, so j always equals the index of
            // the row just added.
            int j = 0;
            foreach (NFeServiceConfig anexos in Arquivos)
            {
                FileInfo file = new FileInfo(anexos.Arquivo);

                var dgvRow = new DataGridViewRow();
                dgvRow.Height = 30;
                GridAnexos.Rows.Add(dgvRow);
                GridAnexos.Rows[j].Cells[Servico.Name].Value = anexos.TipoServico.ToString();
                GridAnexos.Rows[j].Cells[NomeArquivo.Name].Value = file.Name;
                GridAnexos.Rows[j].Cells[Arquivo.Name].Value = anexos.Arquivo;

                j += 1;
            }
            GridAnexos.Refresh();
        }

        /// <summary>
        /// Handles clicks on the open and delete button columns, matching the clicked column by
        /// Name.
        /// </summary>
        private void GridAnexos_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks report RowIndex -1 and are ignored.
            if (e.ColumnIndex > -1 && e.RowIndex > -1)
            {
                string file = Fn.SetTexto(GridAnexos.Rows[e.RowIndex].Cells[Arquivo.Name].Value);
                // Finds the entry whose full path equals the row's stored path, ignoring
                // case; the grid row index is not used to pick the entry.
                int index = Arquivos.FindIndex(c => string.Equals(c.Arquivo, file, StringComparison.OrdinalIgnoreCase));

                if (index == -1)
                    return;

                if (GridAnexos.Columns[e.ColumnIndex].Name == btnAbrirArquivo.Name)
                {
                    Fn.AbrirArquivo(Arquivos[index].Arquivo);
                }
                if (GridAnexos.Columns[e.ColumnIndex].Name == btnExcluir.Name)
                {
                    // Deletes the file from disk, then the list entry, then redraws the grid; the
                    // order matters because index points into Arquivos.
                    if (Fn.Confirma("Confirma a Exclusão desse arquivo?", "Atenção"))
                    {
                        System.IO.File.Delete(Arquivos[index].Arquivo);
                        Arquivos.RemoveAt(index);
                        LoadListaArquivos();
                    }
                }
            }
        }

        /// <summary>
        /// Sends each entry one at a time with UTF-8 encoding and a timeout of 15. An exception on
        /// one file is recorded and the loop goes on to the next file.
        /// </summary>
        private void btnTransmitir_Click(object sender, EventArgs e)
        {
            List<string> erros = new List<string>();

            Fn.Hourglass(true);
            Wait.Show("Enviando Arquivos Servidor PeldedexWeb...");
            foreach (NFeServiceConfig arquivo in Arquivos)
            {
                try
                {
                    FileInfo file = new FileInfo(arquivo.Arquivo);

                    ServerRequest Request = new ServerRequest(arquivo);
                    Request.Encode = System.Text.Encoding.UTF8;
                    Request.SetTimeOut(15);
                    string Result = Request.GetJsonResponse(arquivo);

                    // An empty response counts as a failed request, and the request's own error
                    // text is used; otherwise LoadFromJson parses the response, which may set
                    // Erro.
                    if (Result.Length==0)
                    {
                        arquivo.Erro = Request.Erro;
                    }
                    else
                        arquivo.LoadFromJson(Result);

                    // An entry with no error text after the request counts as sent, and its file
                    // is removed so the later rescan leaves it out.
                    if ( Fn.SetTexto(arquivo.Erro).Length == 0)
                        Fn.ExcluiArquivo(file.FullName);
                    else
                        erros.Add(arquivo.Erro);

                }
                catch (Exception ex)
                {
                    erros.Add(ex.Message);

                }
            }
            Wait.Close();
            Fn.Hourglass(false);


            // Rescans the folder rather than trusting the in-memory list, so files that failed to
            // send stay in the grid.
            Arquivos =  PendenciaTransmissao();
            LoadListaArquivos();

            if (erros.Count > 0)
            {
                // Joins messages with newlines, with no leading separator: for example, "a" and
                // "b" become "a", newline, "b"; server "<br>" breaks are turned into newlines as
                // well.
                string erro = string.Empty;
                foreach (string item in erros)
                    erro += erro.Length == 0 ? item : Environment.NewLine + item;

                erro = "Falha ao Enviar os Arquivos:" + Environment.NewLine + erro;
                erro = erro.Replace("<br>", Environment.NewLine);
                KryptonMessageBox.Show(this, erro, "Falha na Transmissão", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            else
                KryptonMessageBox.Show(this, "Arquivos Transmitidos com sucesso!", "Transmissão de Arquivo", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);

        }

        /// <summary>
        /// Runs without the UI: it scans the folder, sends each entry, deletes sent files and
        /// returns the entries with errors; exception messages are copied into Erro.
        /// </summary>
        public static List<NFeServiceConfig> TransmiteArquivos()
        {
            List<NFeServiceConfig> Arquivos = PendenciaTransmissao();
            List<NFeServiceConfig> Erros = new List<NFeServiceConfig>();

            foreach (NFeServiceConfig arquivo in Arquivos)
            {
                try
                {
                    FileInfo file = new FileInfo(arquivo.Arquivo);

                    ServerRequest Request = new ServerRequest(arquivo);
                    Request.Encode = System.Text.Encoding.UTF8;
                    Request.SetTimeOut(15);
                    string Result = Request.GetJsonResponse(arquivo);

                    if (Result.Length == 0)
                    {
                        arquivo.Erro = Request.Erro;
                        Erros.Add(arquivo);                        
                    }
                    else
                        arquivo.LoadFromJson(Result);

                    if (Fn.SetTexto(arquivo.Erro).Length == 0)
                        Fn.ExcluiArquivo(file.FullName);
                    else
                        Erros.Add(arquivo);

                }
                catch (Exception ex)
                {
                    arquivo.Erro = ex.Message;
                    Erros.Add(arquivo);

                }
            }
            return Erros;
        }

        /// <summary>
        /// Builds one entry per file in Fn.PastaTransmissão and keeps only those whose TipoServico
        /// is not 0. A missing or empty folder yields an empty list.
        /// </summary>
        public static List<NFeServiceConfig> PendenciaTransmissao()
        {
            List<NFeServiceConfig> Arquivos = new List<NFeServiceConfig>();
            DirectoryInfo dir = new DirectoryInfo(Fn.PastaTransmissão);
            if (dir.Exists)
            {
                if (dir.GetFiles().Count() > 0)
                {
                    foreach (FileInfo file in dir.GetFiles())
                    {
                        NFeServiceConfig arquivo = NFeServiceConfig.LoadFromFile(file);
                        // Overwrites Arquivo with the file's full path, which the grid lookup and
                        // the later delete both depend on.
                        arquivo.Arquivo = file.FullName;
                        if (arquivo.TipoServico != 0)
                            Arquivos.Add(arquivo);
                    }
                }
            }

            return Arquivos;
        }

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer

        /// <summary>
        /// The grid receives five columns: Servico, NomeArquivo, the hidden Arquivo, and the
        /// btnAbrirArquivo and btnExcluir button columns whose names the click handler compares.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.GridAnexos = new ComponentFactory.Krypton.Toolkit.KryptonDataGridView();
            this.dataGridViewTextBoxColumn1 = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.dataGridViewButtonColumn1 = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewButtonColumn();
            this.dataGridViewImageButtonDelColumn1 = new Peldedex.Componentes.DataGridViewImageButtonDelColumn();
            this.btnTransmitirArquivos = new Bootstrap.Control.Button();
            this.pnlInferior = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.Servico = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.NomeArquivo = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.Arquivo = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.btnAbrirArquivo = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewButtonColumn();
            this.btnExcluir = new Peldedex.Componentes.KryptonDataGridViewImageButtonDelColumn();
            ((System.ComponentModel.ISupportInitialize)(this.GridAnexos)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlInferior)).BeginInit();
            this.pnlInferior.SuspendLayout();
            this.SuspendLayout();
            // 
            // GridAnexos
            // 
            this.GridAnexos.AllowUserToAddRows = false;
            this.GridAnexos.AllowUserToDeleteRows = false;
            this.GridAnexos.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.NullValue = null;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Black;
            this.GridAnexos.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.GridAnexos.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.GridAnexos.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Servico,
            this.NomeArquivo,
            this.Arquivo,
            this.btnAbrirArquivo,
            this.btnExcluir});
            this.GridAnexos.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GridAnexos.Location = new System.Drawing.Point(0, 0);
            this.GridAnexos.MultiSelect = false;
            this.GridAnexos.Name = "GridAnexos";
            this.GridAnexos.RowHeadersVisible = false;
            this.GridAnexos.RowTemplate.Height = 18;
            this.GridAnexos.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.GridAnexos.ShowCellToolTips = false;
            this.GridAnexos.Size = new System.Drawing.Size(632, 477);
            this.GridAnexos.TabIndex = 130;
            this.GridAnexos.TabStop = false;
            this.GridAnexos.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.GridAnexos_CellContentClick);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "Indice";
            this.dataGridViewTextBoxColumn1.FillWeight = 50F;
            this.dataGridViewTextBoxColumn1.HeaderText = "Código";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.Visible = false;
            this.dataGridViewTextBoxColumn1.Width = 60;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.DataPropertyName = "Servico";
            this.dataGridViewTextBoxColumn2.HeaderText = "Tipo";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn2.Width = 100;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.DataPropertyName = "NomeArquivo";
            this.dataGridViewTextBoxColumn3.FillWeight = 50F;
            this.dataGridViewTextBoxColumn3.HeaderText = "Arquivo";
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            this.dataGridViewTextBoxColumn3.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn3.Width = 300;
            // 
            // dataGridViewButtonColumn1
            // 
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.Black;
            this.dataGridViewButtonColumn1.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridViewButtonColumn1.HeaderText = "";
            this.dataGridViewButtonColumn1.Name = "dataGridViewButtonColumn1";
            this.dataGridViewButtonColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewButtonColumn1.Text = "...";
            this.dataGridViewButtonColumn1.UseColumnTextForButtonValue = true;
            this.dataGridViewButtonColumn1.Width = 30;
            // 
            // dataGridViewImageButtonDelColumn1
            // 
            this.dataGridViewImageButtonDelColumn1.HeaderText = "";
            this.dataGridViewImageButtonDelColumn1.Name = "dataGridViewImageButtonDelColumn1";
            this.dataGridViewImageButtonDelColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewImageButtonDelColumn1.Width = 30;
            // 
            // btnTransmitirArquivos
            // 
            this.btnTransmitirArquivos.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(123)))), ((int)(((byte)(255)))));
            this.btnTransmitirArquivos.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(105)))), ((int)(((byte)(217)))));
            this.btnTransmitirArquivos.DrawBorder = true;
            this.btnTransmitirArquivos.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnTransmitirArquivos.ForeColor = System.Drawing.Color.AliceBlue;
            this.btnTransmitirArquivos.IsOutline = false;
            this.btnTransmitirArquivos.Location = new System.Drawing.Point(489, 14);
            this.btnTransmitirArquivos.Name = "btnTransmitirArquivos";
            this.btnTransmitirArquivos.Padding = new System.Windows.Forms.Padding(10, 19, 10, 19);
            this.btnTransmitirArquivos.Size = new System.Drawing.Size(131, 32);
            this.btnTransmitirArquivos.Style = Bootstrap.Control.StyleType.Primary;
            this.btnTransmitirArquivos.TabIndex = 131;
            this.btnTransmitirArquivos.Text = "Transmitir Arquivos";
            this.btnTransmitirArquivos.Click += new System.EventHandler(this.btnTransmitir_Click);
            // 
            // pnlInferior
            // 
            this.pnlInferior.Controls.Add(this.btnTransmitirArquivos);
            this.pnlInferior.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlInferior.Location = new System.Drawing.Point(0, 477);
            this.pnlInferior.Name = "pnlInferior";
            this.pnlInferior.Size = new System.Drawing.Size(632, 58);
            this.pnlInferior.TabIndex = 132;
            // 
            // Servico
            // 
            this.Servico.DataPropertyName = "Servico";
            this.Servico.HeaderText = "Tipo";
            this.Servico.Name = "Servico";
            this.Servico.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Servico.Width = 100;
            // 
            // NomeArquivo
            // 
            this.NomeArquivo.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.NomeArquivo.DataPropertyName = "NomeArquivo";
            this.NomeArquivo.FillWeight = 50F;
            this.NomeArquivo.HeaderText = "Arquivo";
            this.NomeArquivo.Name = "NomeArquivo";
            this.NomeArquivo.ReadOnly = true;
            this.NomeArquivo.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.NomeArquivo.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.NomeArquivo.Width = 471;
            // 
            // Arquivo
            // 
            this.Arquivo.DataPropertyName = "Arquivo";
            this.Arquivo.HeaderText = "Arquivo";
            this.Arquivo.Name = "Arquivo";
            this.Arquivo.Visible = false;
            this.Arquivo.Width = 100;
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
            this.btnAbrirArquivo.Text = "...";
            this.btnAbrirArquivo.UseColumnTextForButtonValue = true;
            this.btnAbrirArquivo.Width = 30;
            // 
            // btnExcluir
            // 
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle4.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.Color.White;
            this.btnExcluir.DefaultCellStyle = dataGridViewCellStyle4;
            this.btnExcluir.HeaderText = "";
            this.btnExcluir.Name = "btnExcluir";
            this.btnExcluir.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.btnExcluir.Width = 30;
            // 
            // uiVisualizaArquivos
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(632, 535);
            this.Controls.Add(this.GridAnexos);
            this.Controls.Add(this.pnlInferior);
            this.HeaderStyle = ComponentFactory.Krypton.Toolkit.HeaderStyle.Primary;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "uiVisualizaArquivos";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Transmissão Arquivos";
            this.Load += new System.EventHandler(this.uiSendEmail_Load);
            ((System.ComponentModel.ISupportInitialize)(this.GridAnexos)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlInferior)).EndInit();
            this.pnlInferior.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        #endregion

        /// <summary>
        /// Internal rather than private, so other code in the same assembly can reach the grid.
        /// </summary>
        internal ComponentFactory.Krypton.Toolkit.KryptonDataGridView GridAnexos;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewButtonColumn dataGridViewButtonColumn1;
        private Peldedex.Componentes.DataGridViewImageButtonDelColumn dataGridViewImageButtonDelColumn1;
        private Bootstrap.Control.Button btnTransmitirArquivos;
        private ComponentFactory.Krypton.Toolkit.KryptonPanel pnlInferior;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn Servico;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn NomeArquivo;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn Arquivo;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewButtonColumn btnAbrirArquivo;
        private Peldedex.Componentes.KryptonDataGridViewImageButtonDelColumn btnExcluir;
    }
}
