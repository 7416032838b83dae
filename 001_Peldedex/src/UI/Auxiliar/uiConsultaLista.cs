/*
 * Shows a modal pick-list of ObjetoProduto items in a grid, filters it as the user types, and
 * hands back the chosen item's code and description through CodigoObjeto and DescricaoObjeto with
 * DialogResult OK. Either constructor fills tblLista, Load binds it to the grid, and every change
 * to the search text rebinds the grid with a filtered query. The search box, the grid and the form
 * each handle keys: Enter picks a row, Up and Down move the grid selection, and Escape closes with
 * Cancel. The clear button empties the search, which brings back the whole list.
 */
using Peldedex.ClassesApoio;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using ComponentFactory.Krypton.Toolkit;

namespace Peldedex.UI.Auxiliar
{
    public partial class uiConsultaLista : KryptonFormShadow
    {
        /// <summary>
        /// The handlers look these columns up by their Name strings ("btnSelecionar", "Codigo",
        /// "Descricao"), so renaming a column in the designer breaks those lookups.
        /// </summary>
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewButtonColumn btnSelecionar;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn Codigo;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn CodReferencia;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn Descricao;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn Descricao2;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn Descricao3;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn Indice;
        private KryptonLabel lblLocalizar;
        private KryptonButton btnSelecionarTodos;

        #region public
        /// <summary>
        /// Holds the full source list. Filtering only builds a query over it and never changes it.
        /// </summary>
        public List<ObjetoProduto> tblLista = new List<ObjetoProduto>();
        #endregion

        #region construtor
        /// <summary>
        /// Stores the caller's list reference as it is, without copying or filtering it.
        /// </summary>
        public uiConsultaLista(List<ObjetoProduto> lista)
        {
            InitializeComponent();
            this.DialogResult = DialogResult.Cancel;
            tblLista = lista;
            SetControls();
        }

        /// <summary>
        /// Converts each DropValue into an ObjetoProduto, using Fn.CInt on the id and the name as
        /// the description. Items whose name is an empty string are left out, so a DropValue with
        /// name "" never shows up in the grid.
        /// </summary>
        public uiConsultaLista(List<DropValue> lista)
        {
            InitializeComponent();
            this.DialogResult = DialogResult.Cancel;
            tblLista = new List<ObjetoProduto>();
            foreach (DropValue objDrop in lista)
            {
                ObjetoProduto objProduto = new ObjetoProduto(Fn.CInt(objDrop.getId), objDrop.getName);
                if (objProduto.Descricao.Length > 0)
                    tblLista.Add(objProduto);
            }
            SetControls();
        }
        #endregion

        #region Eventos

        /// <summary>
        /// The search box is still empty at load, so this binds the whole list in its original
        /// order.
        /// </summary>
        private void uiConsulta_Load(object sender, EventArgs e)
        {
            LoadDataGrid(false);
        }

        /// <summary>
        /// Makes the search box the active control so typing goes straight into the filter. Any
        /// exception from setting focus is ignored.
        /// </summary>
        private void SetControls()
        {
            try
            {
                this.ActiveControl = txtBusca;
                txtBusca.Focus();
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region Propriedades

        public int CodigoObjeto { get; set; }
        public string DescricaoObjeto { get; set; }

        #endregion

        #region Metodos

        /// <summary>
        /// Clears DataSource first so each call starts from an unbound grid. With
        /// AutoGenerateColumns off, only the designer's columns appear, and they are filled by
        /// matching DataPropertyName. If tblLista is empty, the grid stays unbound.
        /// </summary>
        protected void LoadDataGrid(bool typing)
        {
            BindingSource bs = new BindingSource();
            GridListaProdutos.DataSource = null;

            GridListaProdutos.AutoGenerateColumns = false;

            if (tblLista.Count > 0)
            {
                if (txtBusca.Text == string.Empty)
                {
                    bs.DataSource = tblLista;
                    GridListaProdutos.DataSource = bs;
                }
                else
                {
                    // Matches description text case-insensitively, or the code or reference code
                    // as strings. For example, typing "12" matches code 120, code 312 or any
                    // description containing "12". Matches are sorted by description, while the
                    // unfiltered list keeps its original order.
                    var lst = (tblLista.Where(b => b.Descricao.ToUpper().Contains(txtBusca.Text.ToUpper())
                        || b.Codigo.ToString().Contains(txtBusca.Text.ToUpper()) || b.CodReferencia.ToString().Contains(txtBusca.Text.ToUpper()))).OrderBy(b => b.Descricao);

                    bs.DataSource = lst;
                    GridListaProdutos.DataSource = bs;
                }
            }
            // Repaints the grid after it has been rebound.
            GridListaProdutos.Refresh();
        }

        #endregion

        #region Consultar

        /// <summary>
        /// Rebinds the grid using whatever is currently typed in the search box.
        /// </summary>
        public void BuscaCadastro(object sender, EventArgs e)
        {
            LoadDataGrid(false);
        }

        #endregion

        #region SelecionaTodos

        /// <summary>
        /// Clears the filter text and then rebinds, so the grid shows all of tblLista again.
        /// </summary>
        public void SelecionaTodos(object sender, EventArgs e)
        {
            txtBusca.Clear();
            LoadDataGrid(false);
        }
        #endregion

        #region GridListaProdutos_CellContentClick

        /// <summary>
        /// Negative indexes come from header clicks, so those are ignored. Only a click on the
        /// "..." button column makes a choice. The Codigo cell is turned into text and then into an
        /// int.
        /// </summary>
        private void GridListaProdutos_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex > -1 && e.RowIndex > -1)
            {
                if (GridListaProdutos.Columns[e.ColumnIndex].Name == "btnSelecionar")
                {
                    this.CodigoObjeto = Convert.ToInt32(GridListaProdutos.Rows[e.RowIndex].Cells["Codigo"].Value.ToString());
                    this.DescricaoObjeto = GridListaProdutos.Rows[e.RowIndex].Cells["Descricao"].Value.ToString();
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
        }
        #endregion

        #region Teclas de controle na DataGrid

        #region Busca_KeyDown

        /// <summary>
        /// Handles keys while focus stays in the search box, so the user can filter and pick
        /// without moving to the grid.
        /// </summary>
        private void Busca_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Return:

                    // With an empty grid, Enter does nothing and the form stays open.
                    if (GridListaProdutos.Rows.Count > 0)
                    {
                        if (GridListaProdutos.SelectedRows.Count > 0)
                        {
                            //busca o codigo
                            this.CodigoObjeto = Convert.ToInt32(GridListaProdutos.Rows[GridListaProdutos.SelectedRows[0].Index].Cells["Codigo"].Value.ToString());

                            //busca a descricao
                            this.DescricaoObjeto = GridListaProdutos.Rows[GridListaProdutos.SelectedRows[0].Index].Cells["Descricao"].Value.ToString();

                            this.DialogResult = DialogResult.OK;
                            this.Close();
                        }
                        else
                        {

                            // If no row is selected, Enter takes the first visible row, which is
                            // the first match of the current filter.
                            this.CodigoObjeto = Convert.ToInt32(GridListaProdutos.Rows[0].Cells["Codigo"].Value.ToString());
                            this.DescricaoObjeto = GridListaProdutos.Rows[0].Cells["Descricao"].Value.ToString();
                            this.DialogResult = DialogResult.OK;
                            this.Close();
                        }

                    }

                    break;
                // Moves the grid selection while focus stays in the text box.
                case Keys.Down:
                    SelecionaLinhas(Keys.Down);
                    break;
                case Keys.Up:
                    SelecionaLinhas(Keys.Up);
                    break;
                case Keys.Escape:
                    this.DialogResult = DialogResult.Cancel;
                    this.Close();
                    break;
                default:
                    break;
            }
        }

        #endregion

        #region SelecionaLinhas

        /// <summary>
        /// The grid uses FullRowSelect with MultiSelect off, so SelectedRows[0] is the one selected
        /// row. If nothing is selected, neither key does anything.
        /// </summary>
        private void SelecionaLinhas(Keys key)
        {
            try
            {
                switch (key)
                {
                    case Keys.Down:
                        if (GridListaProdutos.Rows.Count > 0)
                        {
                            if (GridListaProdutos.SelectedRows.Count > 0)
                            {
                                int row = GridListaProdutos.SelectedRows[0].Index;
                                int next = row + 1;
                                // Stops at the last row. For example, with 5 rows and index 4
                                // selected, next is 5, which is greater than 4, so the selection
                                // stays put.
                                if (!(next > GridListaProdutos.Rows.Count - 1))
                                {
                                    GridListaProdutos.Rows[next].Selected = true;
                                    // Scrolls so the newly selected row becomes the top visible
                                    // row.
                                    GridListaProdutos.FirstDisplayedScrollingRowIndex = GridListaProdutos.SelectedRows[0].Index;
                                }
                            }
                        }
                        break;
                    case Keys.Up:
                        if (GridListaProdutos.Rows.Count > 0)
                        {
                            if (GridListaProdutos.SelectedRows.Count > 0)
                            {
                                // Pressing Up on the first row hands focus back to the search box
                                // and puts the caret after the existing text, so the user can keep
                                // typing.
                                if (GridListaProdutos.SelectedRows[0].Index != 0)
                                {
                                    GridListaProdutos.Rows[GridListaProdutos.SelectedRows[0].Index - 1].Selected = true;
                                    GridListaProdutos.FirstDisplayedScrollingRowIndex = GridListaProdutos.SelectedRows[0].Index;
                                }
                                else { txtBusca.Focus(); txtBusca.SelectionStart = txtBusca.Text.Length; }
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion

        #region Datagrid_KeyDown

        /// <summary>
        /// Does the same Enter, Up, Down and Escape work as Busca_KeyDown, but only when the grid
        /// has a selected cell. Exceptions thrown here, including conversion errors while picking a
        /// row, are swallowed.
        /// </summary>
        private void Datagrid_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (GridListaProdutos.SelectedCells.Count == 0)
                {
                    return;
                }

                int indexRow = GridListaProdutos.SelectedCells[0].RowIndex;
                int indexCell = GridListaProdutos.SelectedCells[0].ColumnIndex;

                if (indexCell > -1 && indexRow > -1)
                {
                    switch (e.KeyCode)
                    {
                        case Keys.Return:

                            // Enter picks the selected row or, failing that, row 0, the same way
                            // Busca_KeyDown does.
                            if (GridListaProdutos.Rows.Count > 0)
                            {
                                if (GridListaProdutos.SelectedRows.Count > 0)
                                {
                                    //busca o codigo
                                    this.CodigoObjeto = Convert.ToInt32(GridListaProdutos.Rows[GridListaProdutos.SelectedRows[0].Index].Cells["Codigo"].Value.ToString());

                                    //busca a descricao
                                    this.DescricaoObjeto = GridListaProdutos.Rows[GridListaProdutos.SelectedRows[0].Index].Cells["Descricao"].Value.ToString();

                                    this.DialogResult = DialogResult.OK;
                                    this.Close();
                                }
                                else
                                {
                                    this.CodigoObjeto = Convert.ToInt32(GridListaProdutos.Rows[0].Cells["Codigo"].Value.ToString());
                                    this.DescricaoObjeto = GridListaProdutos.Rows[0].Cells["Descricao"].Value.ToString();
                                    this.DialogResult = DialogResult.OK;
                                    this.Close();
                                }

                            }

                            break;
                        case Keys.Down:
                            SelecionaLinhas(Keys.Down);
                            break;
                        case Keys.Up:
                            SelecionaLinhas(Keys.Up);
                            break;
                        case Keys.Escape:
                            this.DialogResult = DialogResult.Cancel;
                            this.Close();
                            break;
                        default:
                            break;

                    }
                }
            }
            catch (System.Exception)
            {

            }
        }
        #endregion

        #region txtBusca_TextChanged

        /// <summary>
        /// Every keystroke rebuilds the filtered binding over the full list.
        /// </summary>
        private void txtBusca_TextChanged(object sender, EventArgs e)
        {
            this.LoadDataGrid(true);
        }
        #endregion

        #region uiConsulta_KeyDown

        /// <summary>
        /// The designer turns on KeyPreview, so this handler sees Escape before the child controls
        /// do.
        /// </summary>
        private void uiConsulta_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape) { this.DialogResult = DialogResult.Cancel; this.Close(); }
        }
        #endregion

        /// <summary>
        /// Wired to the button in the top panel and simply runs SelecionaTodos.
        /// </summary>
        private void btnSelecionarTodos_Click(object sender, EventArgs e)
        {
            this.SelecionaTodos(sender, e);
        }
        #endregion
    }
}
