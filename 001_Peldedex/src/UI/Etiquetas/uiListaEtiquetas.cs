/*
 * Shows the shared label print queue in Lista.Etiquetas as a grid, one row per EtiquetaMgr, where
 * the user can print or delete an entry or reload the queue. The constructor makes sure the list
 * exists and then fills the grid. The refresh button goes through AtualizaLista, which calls
 * Lista.AtualizaLista for Fn.User and then redraws with RefreshGrid. Row button clicks map the
 * row's Tag back to its list entry. Helpers report errors as strings, and an empty string means
 * success.
 */
using Peldedex.ClassesApoio;
using Peldedex.Servicos;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Peldedex.Etiquetas;

namespace Peldedex.UI.Etiquetas
{
    public class uiListaEtiquetas : KryptonForm
    {
        internal KryptonDataGridView GridListaDocumentos;
        internal Panel pnlBotton;
        private Bootstrap.Control.Button btnTransmitir;
        private KryptonDataGridViewTextBoxColumn kryptonDataGridViewTextBoxColumn1;
        private KryptonDataGridViewTextBoxColumn kryptonDataGridViewTextBoxColumn2;
        private KryptonDataGridViewTextBoxColumn kryptonDataGridViewTextBoxColumn3;
        private KryptonDataGridViewButtonColumn kryptonDataGridViewButtonColumn1;
        private KryptonDataGridViewButtonColumn kryptonDataGridViewButtonColumn2;
        private KryptonDataGridViewTextBoxColumn kryptonDataGridViewTextBoxColumn4;
        /// <summary>
        /// Set after the first successful server check, so later user refreshes in the same form
        /// skip the check; it is consulted only when wait is true.
        /// </summary>
        private bool verificouServidor = false;


        public uiListaEtiquetas()
        {
            // RefreshGrid enumerates Lista.Etiquetas, so the list must be non-null before the
            // constructor's first fill.
            if (Lista.Etiquetas == null)
                Lista.Etiquetas = new List<EtiquetaMgr>();

            InitializeComponent();

            WindowState = FormWindowState.Maximized;

            RefreshGrid();
        }

        /// <summary>
        /// Cells are addressed by column Name, so column order in the grid does not matter; idx
        /// must be a row that already exists. The count cell gets the number of labels in
        /// ObjEtiqueta.Etiquetas.
        /// </summary>
        private void UpdateRow(int idx, EtiquetaMgr it)
        {
            GridListaDocumentos.Rows[idx].Cells[NroEtiquetas.Name].Value = it.ObjEtiqueta.Etiquetas.Count;
            GridListaDocumentos.Rows[idx].Cells[Usuario.Name].Value = it.CriadoPor;
            GridListaDocumentos.Rows[idx].Cells[DescTipoEtiqueta.Name].Value = it.DescTipoEtiqueta;
            GridListaDocumentos.Rows[idx].Cells[TipoEtiqueta.Name].Value = it.TipoEtiqueta.ToString();
        }

        private void btnAtualizar_Click(object sender, EventArgs e)
        {
            AtualizaLista(true);
        }

        /// <summary>
        /// Returns string.Empty on success, otherwise the error text from the ListaEtiquetas
        /// config.
        /// </summary>
        private string ExcluirEtiquetas(string Ids)
        {
            var xLista = new ListaEtiquetas(Fn.User);
            if (!xLista.ExcluirEtiquetas(Ids))
                return xLista.Config.Erro;
            else
                return string.Empty;
        }

        /// <summary>
        /// wait=true means a user-started refresh: it checks the server once and shows the
        /// hourglass and wait dialog. wait=false is used after a delete, whose caller already shows
        /// its own wait dialog. Nothing happens while Lista.inProcess is set.
        /// </summary>
        private void AtualizaLista(bool wait)
        {
            if (Lista.inProcess) return;

            if (wait && !verificouServidor)
            {
                if (!ServerRequest.VerificaConexaoServidor())
                {
                    Fn.msgBox("Não Foi Possível Conectar no Servidor! Tente Novamente!");
                    return;
                }
                else
                    verificouServidor = true;

            }

            if (wait)
            {
                Fn.Hourglass(true);
                Wait.Show("Obter Listagem de Etiquetas...");
            }

            var ret = Lista.AtualizaLista(Fn.User);

            // The grid is redrawn even when ret carries an error, so it shows whatever the list
            // holds; the message is shown only after the wait dialog closes.
            RefreshGrid();

            if (wait)
            {
                Fn.Hourglass(false);
                Wait.Close();
            }

            if (!string.IsNullOrEmpty(ret))
                Fn.msgBox(ret);
        }

        private void RefreshGrid()
        {
            // Rows are added in list order after Clear, so x is always the index of the row just
            // added. Each row is 30 px high instead of the template's 18.
            var x = 0;
            try
            {
                if (GridListaDocumentos.Rows != null)
                    GridListaDocumentos.Rows.Clear();

                foreach (var it in Lista.Etiquetas)
                {
                    var dgr = new DataGridViewRow();
                    dgr.Height = 30;
                    GridListaDocumentos.Rows.Add(dgr);
                    UpdateRow(x, it);
                    GridListaDocumentos.Rows[x].Tag = it;
                    x++;
                }
                GridListaDocumentos.Refresh();
                Invalidate();
            }
            catch (Exception)
            {

            }

        }

        private void GridListaDocumentos_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // A click on a header cell has RowIndex -1 and is ignored.
            if (e.ColumnIndex > -1 && e.RowIndex > -1)
            {
                var dgv = (DataGridView)sender;
                // Each row carries its own entry (RefreshGrid sets it), so sorting the grid or a
                // reloaded list cannot point a row at another entry.
                var idx = Lista.Etiquetas.IndexOf(dgv.Rows[e.RowIndex].Tag as EtiquetaMgr);
                if (idx == -1) return;

                if (dgv.Columns[e.ColumnIndex].Name.Equals(btnImprimirEtq.Name))
                {
                    Lista.Etiquetas[idx].Imprime();
                }
                else if (dgv.Columns[e.ColumnIndex].Name.Equals(btnExcluir.Name))
                {
                    var it = Lista.Etiquetas[idx];
                    var ids = it.IDs;
                    // An entry with no IDs cannot be deleted, and the click returns before asking
                    // for confirmation.
                    if (string.IsNullOrEmpty(ids))
                        return;
                    if (Fn.Confirma("Confirma a exclusão da listagem de etiquetas - " + it.CriadoPor + "?", "Exclusão de Etiquetas"))
                    {
                        Fn.Hourglass(true);
                        Wait.Show("Excluindo Etiquetas...");
                        var ret = ExcluirEtiquetas(ids);
                        // On success the queue is reloaded with wait=false so no second dialog
                        // opens. On failure the grid is left as it was and the error is shown
                        // after the wait dialog closes.
                        if (string.IsNullOrEmpty(ret))
                            AtualizaLista(false);
                        Fn.Hourglass(false);
                        Wait.Close();
                        if (!string.IsNullOrEmpty(ret))
                            Fn.msgBox(ret);
                    }
                }
            }
        }


        /// <summary>
        /// The grid's six columns, in order, are user, model, count, type, print and delete. The
        /// button columns show fixed text. The grid fills the area above a 48 px bottom panel that
        /// holds the refresh button.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.GridListaDocumentos = new ComponentFactory.Krypton.Toolkit.KryptonDataGridView();
            this.pnlBotton = new System.Windows.Forms.Panel();
            this.kryptonDataGridViewTextBoxColumn1 = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.kryptonDataGridViewTextBoxColumn2 = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.kryptonDataGridViewTextBoxColumn3 = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.kryptonDataGridViewTextBoxColumn4 = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.kryptonDataGridViewButtonColumn1 = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewButtonColumn();
            this.kryptonDataGridViewButtonColumn2 = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewButtonColumn();
            this.btnTransmitir = new Bootstrap.Control.Button();
            this.Usuario = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.DescTipoEtiqueta = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.NroEtiquetas = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.TipoEtiqueta = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.btnImprimirEtq = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewButtonColumn();
            this.btnExcluir = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewButtonColumn();
            ((System.ComponentModel.ISupportInitialize)(this.GridListaDocumentos)).BeginInit();
            this.pnlBotton.SuspendLayout();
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
            this.Usuario,
            this.DescTipoEtiqueta,
            this.NroEtiquetas,
            this.TipoEtiqueta,
            this.btnImprimirEtq,
            this.btnExcluir});
            this.GridListaDocumentos.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GridListaDocumentos.Location = new System.Drawing.Point(0, 0);
            this.GridListaDocumentos.Margin = new System.Windows.Forms.Padding(4);
            this.GridListaDocumentos.MultiSelect = false;
            this.GridListaDocumentos.Name = "GridListaDocumentos";
            this.GridListaDocumentos.RowHeadersVisible = false;
            this.GridListaDocumentos.RowTemplate.Height = 18;
            this.GridListaDocumentos.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.GridListaDocumentos.ShowCellToolTips = false;
            this.GridListaDocumentos.Size = new System.Drawing.Size(884, 389);
            this.GridListaDocumentos.TabIndex = 258;
            this.GridListaDocumentos.TabStop = false;
            this.GridListaDocumentos.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.GridListaDocumentos_CellContentClick);
            // 
            // pnlBotton
            // 
            this.pnlBotton.Controls.Add(this.btnTransmitir);
            this.pnlBotton.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBotton.Location = new System.Drawing.Point(0, 389);
            this.pnlBotton.Name = "pnlBotton";
            this.pnlBotton.Size = new System.Drawing.Size(884, 48);
            this.pnlBotton.TabIndex = 259;
            // 
            // kryptonDataGridViewTextBoxColumn1
            // 
            this.kryptonDataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.kryptonDataGridViewTextBoxColumn1.DataPropertyName = "Usuario";
            this.kryptonDataGridViewTextBoxColumn1.HeaderText = "Gerado Por";
            this.kryptonDataGridViewTextBoxColumn1.Name = "kryptonDataGridViewTextBoxColumn1";
            this.kryptonDataGridViewTextBoxColumn1.ReadOnly = true;
            this.kryptonDataGridViewTextBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.kryptonDataGridViewTextBoxColumn1.Width = 533;
            // 
            // kryptonDataGridViewTextBoxColumn2
            // 
            this.kryptonDataGridViewTextBoxColumn2.DataPropertyName = "NroEtiquetas";
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle2.Format = "N0";
            dataGridViewCellStyle2.NullValue = "0";
            this.kryptonDataGridViewTextBoxColumn2.DefaultCellStyle = dataGridViewCellStyle2;
            this.kryptonDataGridViewTextBoxColumn2.HeaderText = "Nr. Etq.";
            this.kryptonDataGridViewTextBoxColumn2.Name = "kryptonDataGridViewTextBoxColumn2";
            this.kryptonDataGridViewTextBoxColumn2.ReadOnly = true;
            this.kryptonDataGridViewTextBoxColumn2.Width = 70;
            // 
            // kryptonDataGridViewTextBoxColumn3
            // 
            this.kryptonDataGridViewTextBoxColumn3.DataPropertyName = "TipoEtiqueta";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle3.Format = "N0";
            dataGridViewCellStyle3.NullValue = "0";
            this.kryptonDataGridViewTextBoxColumn3.DefaultCellStyle = dataGridViewCellStyle3;
            this.kryptonDataGridViewTextBoxColumn3.HeaderText = "Tipo Etq";
            this.kryptonDataGridViewTextBoxColumn3.Name = "kryptonDataGridViewTextBoxColumn3";
            this.kryptonDataGridViewTextBoxColumn3.ReadOnly = true;
            this.kryptonDataGridViewTextBoxColumn3.Width = 80;
            // 
            // kryptonDataGridViewTextBoxColumn4
            // 
            this.kryptonDataGridViewTextBoxColumn4.DataPropertyName = "TipoEtiqueta";
            this.kryptonDataGridViewTextBoxColumn4.HeaderText = "Tipo Etq";
            this.kryptonDataGridViewTextBoxColumn4.Name = "kryptonDataGridViewTextBoxColumn4";
            this.kryptonDataGridViewTextBoxColumn4.ReadOnly = true;
            this.kryptonDataGridViewTextBoxColumn4.Width = 80;
            // 
            // kryptonDataGridViewButtonColumn1
            // 
            this.kryptonDataGridViewButtonColumn1.HeaderText = "";
            this.kryptonDataGridViewButtonColumn1.Name = "kryptonDataGridViewButtonColumn1";
            this.kryptonDataGridViewButtonColumn1.Text = "Imprimir";
            this.kryptonDataGridViewButtonColumn1.UseColumnTextForButtonValue = true;
            // 
            // kryptonDataGridViewButtonColumn2
            // 
            this.kryptonDataGridViewButtonColumn2.HeaderText = "";
            this.kryptonDataGridViewButtonColumn2.Name = "kryptonDataGridViewButtonColumn2";
            this.kryptonDataGridViewButtonColumn2.Text = "Excluir";
            this.kryptonDataGridViewButtonColumn2.UseColumnTextForButtonValue = true;
            // 
            // btnTransmitir
            // 
            this.btnTransmitir.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(23)))), ((int)(((byte)(162)))), ((int)(((byte)(184)))));
            this.btnTransmitir.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(23)))), ((int)(((byte)(162)))), ((int)(((byte)(184)))));
            this.btnTransmitir.DrawBorder = false;
            this.btnTransmitir.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnTransmitir.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnTransmitir.IsOutline = true;
            this.btnTransmitir.Location = new System.Drawing.Point(11, 8);
            this.btnTransmitir.Margin = new System.Windows.Forms.Padding(4);
            this.btnTransmitir.Name = "btnTransmitir";
            this.btnTransmitir.Padding = new System.Windows.Forms.Padding(14, 23, 14, 23);
            this.btnTransmitir.Size = new System.Drawing.Size(141, 35);
            this.btnTransmitir.Style = Bootstrap.Control.StyleType.Info;
            this.btnTransmitir.TabIndex = 132;
            this.btnTransmitir.Text = "Atualizar Lista";
            this.btnTransmitir.Click += new System.EventHandler(this.btnAtualizar_Click);
            // 
            // Usuario
            // 
            this.Usuario.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Usuario.DataPropertyName = "Usuario";
            this.Usuario.HeaderText = "Gerado Por";
            this.Usuario.Name = "Usuario";
            this.Usuario.ReadOnly = true;
            this.Usuario.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Usuario.Width = 433;
            // 
            // DescTipoEtiqueta
            // 
            this.DescTipoEtiqueta.DataPropertyName = "DescTipo";
            this.DescTipoEtiqueta.HeaderText = "Mod.Etq";
            this.DescTipoEtiqueta.Name = "DescTipoEtiqueta";
            this.DescTipoEtiqueta.ReadOnly = true;
            this.DescTipoEtiqueta.Width = 100;
            // 
            // NroEtiquetas
            // 
            this.NroEtiquetas.DataPropertyName = "NroEtiquetas";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle4.Format = "N0";
            dataGridViewCellStyle4.NullValue = "0";
            this.NroEtiquetas.DefaultCellStyle = dataGridViewCellStyle4;
            this.NroEtiquetas.HeaderText = "Nr. Etq.";
            this.NroEtiquetas.Name = "NroEtiquetas";
            this.NroEtiquetas.ReadOnly = true;
            this.NroEtiquetas.Width = 70;
            // 
            // TipoEtiqueta
            // 
            this.TipoEtiqueta.DataPropertyName = "TipoEtiqueta";
            this.TipoEtiqueta.HeaderText = "Tipo Etq";
            this.TipoEtiqueta.Name = "TipoEtiqueta";
            this.TipoEtiqueta.ReadOnly = true;
            this.TipoEtiqueta.Width = 80;
            // 
            // btnImprimirEtq
            // 
            this.btnImprimirEtq.HeaderText = "";
            this.btnImprimirEtq.Name = "btnImprimirEtq";
            this.btnImprimirEtq.Text = "Imprimir";
            this.btnImprimirEtq.UseColumnTextForButtonValue = true;
            // 
            // btnExcluir
            // 
            this.btnExcluir.HeaderText = "";
            this.btnExcluir.Name = "btnExcluir";
            this.btnExcluir.Text = "Excluir";
            this.btnExcluir.UseColumnTextForButtonValue = true;
            // 
            // uiListaEtiquetas
            // 
            this.ClientSize = new System.Drawing.Size(884, 437);
            this.Controls.Add(this.GridListaDocumentos);
            this.Controls.Add(this.pnlBotton);
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Name = "uiListaEtiquetas";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Fila de Etiquetas para Impressão";
            ((System.ComponentModel.ISupportInitialize)(this.GridListaDocumentos)).EndInit();
            this.pnlBotton.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The Name values of these columns are the keys that UpdateRow and the click handler use.
        /// </summary>
        private KryptonDataGridViewTextBoxColumn Usuario;
        private KryptonDataGridViewTextBoxColumn DescTipoEtiqueta;
        private KryptonDataGridViewTextBoxColumn NroEtiquetas;
        private KryptonDataGridViewTextBoxColumn TipoEtiqueta;
        private KryptonDataGridViewButtonColumn btnImprimirEtq;
        private KryptonDataGridViewButtonColumn btnExcluir;


        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer container, if there is one, before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
