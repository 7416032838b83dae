/*
 * Loads the first sheet of a spreadsheet into a grid and lets the user map each column to a target
 * field before importing. The constructor reads the file: the first row becomes the column
 * headers, and later rows become grid rows. The caller must fill ListaCampos before the form
 * loads, because OnLoad copies it into one combo per column. A read error is held in Erro and
 * shown when the form appears, which then closes it. Importar writes each chosen field into its
 * column's Tag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using ExcelDataReader;
using Peldedex.ClassesApoio;

namespace Peldedex.UI.Importacao
{
    /// <summary>
    /// Mostra a primeira planilha do arquivo (xls, xlsx, xlsb) e deixa o usuário ligar cada
    /// coluna a um campo de ListaCampos pela combo acima dela; a primeira linha é o cabeçalho e
    /// já liga as colunas de mesmo nome. Importar devolve OK com a Tag de cada coluna ligada
    /// apontando o seu Campos e Selecionado marcado nos campos usados.
    /// </summary>
    public partial class ImportaExcell : KryptonForm
    {
        /// <summary>
        /// A target field; Importar sets Selecionado when at least one column maps to it, and
        /// ToString supplies the combo text.
        /// </summary>
        public class Campos
        {
            public Campos(string nomeCampo) { NomeCampo = nomeCampo; }
            public string NomeCampo { get; set; }
            public bool Selecionado { get; set; }
            public override string ToString() { return NomeCampo; }
        }

        /// <summary>
        /// Kept in column order, with each combo's Tag holding its column; PosicionaCombos sums
        /// widths in this order.
        /// </summary>
        private readonly List<KryptonComboBox> combos = new List<KryptonComboBox>();
        private string Erro = string.Empty;

        public ImportaExcell(FileInfo arquivo)
        {
            InitializeComponent();
            DialogResult = DialogResult.Cancel;
            // Starts empty; OnLoad reads it, so it must be filled between construction and
            // showing.
            ListaCampos = new List<Campos>();
            Text = "Importar Planilha: " + arquivo.Name;
            try
            {
                // FileShare.ReadWrite lets the file open even while another program holds it for
                // writing.
                using (var stream = arquivo.Open(FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (var reader = ExcelReaderFactory.CreateReader(stream))
                    while (reader.Read())
                    {
                        var valores = new object[reader.FieldCount];
                        for (int i = 0; i < valores.Length; i++) valores[i] = reader.GetValue(i);
                        // No columns exist yet only for the first row, so that row supplies the
                        // headers.
                        if (ListaProdutos.Columns.Count == 0)
                        {
                            for (int i = 0; i < valores.Length; i++)
                                ListaProdutos.Columns.Add(new DataGridViewTextBoxColumn { Name = "Coluna" + i, HeaderText = Fn.SetTexto(valores[i]).Trim(), Width = 130, SortMode = DataGridViewColumnSortMode.NotSortable });
                        }
                        else if (valores.Any(v => Fn.SetTexto(v).Trim().Length > 0))
                            ListaProdutos.Rows.Add(valores);
                    }
            }
            catch (Exception ex)
            {
                Erro = "Não Foi Possível Ler a Planilha: " + ex.Message;
            }
        }

        public List<Campos> ListaCampos { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            foreach (DataGridViewColumn col in ListaProdutos.Columns)
            {
                var cmb = new KryptonComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Tag = col };
                cmb.Items.Add(string.Empty);
                cmb.Items.AddRange(ListaCampos.ToArray());
                // Headers match field names case-insensitively, so "descricao" selects
                // "DESCRICAO"; without a match, the empty item is selected.
                cmb.SelectedItem = (object)ListaCampos.Find(c => c.NomeCampo.ToUpper().Equals(col.HeaderText.ToUpper())) ?? string.Empty;
                combos.Add(cmb);
                pnlCampos.Controls.Add(cmb);
            }
            PosicionaCombos(this, EventArgs.Empty);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (Erro.Length == 0) return;
            Fn.msgBox(Erro);
            Close();
        }

        /// <summary>Põe cada combo sobre a sua coluna, acompanhando a rolagem da grade.</summary>
        private void PosicionaCombos(object sender, EventArgs e)
        {
            // Subtracting the scroll offset keeps combos over their columns: with Left 0, offset
            // 50 and widths 130, the combos start at x = -49 and 81.
            int x = ListaProdutos.Left - ListaProdutos.HorizontalScrollingOffset;
            foreach (var cmb in combos)
            {
                var col = (DataGridViewColumn)cmb.Tag;
                cmb.SetBounds(x + 1, 8, col.Width - 2, cmb.Height);
                x += col.Width;
            }
        }

        private void btnImportar_Click(object sender, EventArgs e)
        {
            // Clearing every flag first means fields no longer chosen end up unmarked.
            ListaCampos.ForEach(c => c.Selecionado = false);
            foreach (var cmb in combos)
            {
                var campo = cmb.SelectedItem as Campos;
                ((DataGridViewColumn)cmb.Tag).Tag = campo;
                if (campo != null) campo.Selecionado = true;
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
