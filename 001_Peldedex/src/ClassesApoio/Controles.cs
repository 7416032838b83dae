/*
 * Static helpers for Windows Forms screens. They size combo drop-downs, show a busy spinner while
 * a button or panel is disabled, find tabs and list or grid selections, and merge a freshly loaded
 * DataTable row into a bound grid. They also wire handlers onto text boxes so typed digits become
 * a two-decimal money value, and onto masked boxes so phone and CPF/CNPJ masks switch with the
 * typed length. Spinners are paired by name: the disabling call adds a child named "Proc_" plus a
 * name, and the enabling call removes the first child with that name, so disable and enable calls
 * must come in pairs. Recursive walkers toggle or clear the leaf controls of a container, and a
 * header context menu toggles grid column visibility.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using ComponentFactory.Krypton.Toolkit;
using System.Windows.Forms;
using Peldedex.UI;
using Peldedex.Properties;

namespace Peldedex.ClassesApoio
{
    class Controles : EventArgs
    {
        /// <summary>
        /// Drop-down event handler that widens the list to fit the widest item. It starts from the
        /// current DropDownWidth, so it never narrows the list. Each item's width is its measured
        /// text width, truncated to int, plus the scroll bar width when one is needed. Example:
        /// current width 120, ten items with MaxDropDownItems 8 and a 17 px scroll bar, items
        /// measuring 90 and 150: candidates 107 and 167, so the width becomes 167.
        /// </summary>
        public static void AjustaComboSize(Object sender, EventArgs e)
        {
            ComboBox senderComboBox = (ComboBox)sender;
            Int32 width = senderComboBox.DropDownWidth;
            Graphics g = senderComboBox.CreateGraphics();
            Font font = senderComboBox.Font;
            // The scroll bar only appears when there are more items than the list shows at once,
            // and only then would it cover part of the text, so its width is reserved only in that
            // case.
            Int32 vertScrollBarWidth = (senderComboBox.Items.Count > senderComboBox.MaxDropDownItems)
                ? SystemInformation.VerticalScrollBarWidth : 0;
            int newWidth;
            foreach (object s in ((ComboBox)sender).Items)
            {
                String s1 = string.Empty;
                // Other items are measured by ToString(), which is the text a ComboBox shows for
                // an item when no DisplayMember applies.
                if (s is DropValue)
                    s1 = ((DropValue)s).getName;
                else
                    s1 = s.ToString();

                newWidth = (int)g.MeasureString(s1, font).Width
                    + vertScrollBarWidth;
                if (width < newWidth)
                {
                    width = newWidth;
                }
            }
            senderComboBox.DropDownWidth = width;
        }

        /// <summary>
        /// Selection goes through SelectedValue, so it depends on the combo being bound with a
        /// ValueMember. If SelectedValue reads back null (a null value, or one that matches no
        /// item), the prompt text is written into both Text and SelectedText so the box shows a
        /// placeholder instead of being blank.
        /// </summary>
        public static void ComboBoxSetValue(ComboBox cmb, object value)
        {
            cmb.SelectedValue = value;
            if (cmb.SelectedValue == null)
            {
                cmb.Text = "Selecione uma Opção:";
                cmb.SelectedText = "Selecione uma Opção:";
            }
        }

        /// <summary>
        /// Enables or disables a control. For a Button, disabling also overlays a 15x15 animated
        /// image on the button, and enabling removes it again. The DoEvents calls before and after
        /// let the UI repaint the change while the caller goes on with long work on the UI thread.
        /// Every exception is caught and ignored, and Enabled has already been set by then, so a
        /// button with no parent is enabled or disabled without a spinner.
        /// </summary>
        public static void EnableButton(object sender, bool enabled)
        {
            try
            {
                Application.DoEvents();
                ((Control)sender).Enabled = enabled;
                if (sender is Button)
                {
                    Control Pai = ((Button)sender).Parent;
                    Button btn = (Button)sender;

                    if (!enabled)
                    {
                        var ImageSpinner = new PictureBox();
                        ImageSpinner.SizeMode = PictureBoxSizeMode.StretchImage;
                        ImageSpinner.InitialImage = Resources.PreLoader15;
                        ImageSpinner.Image = Resources.PreLoader15;
                        Pai.Controls.Add(ImageSpinner);
                        // Location is relative to the parent, and the image is added to the
                        // button's Parent, so offsetting from the button's Location places it 4 px
                        // in and 5 px down from the button's top-left corner.
                        ImageSpinner.Location = new Point(btn.Location.X + 4, btn.Location.Y + 5);
                        // This name is the only link to the image: the enabling branch finds the
                        // image by rebuilding the same string. Renaming the button between the two
                        // calls would leave the image behind.
                        ImageSpinner.Name = "Proc_" + btn.Name;
                        ImageSpinner.Size = new Size(15, 15);
                        ImageSpinner.Visible = true;
                        ImageSpinner.SizeMode = PictureBoxSizeMode.StretchImage;
                        ImageSpinner.BringToFront();
                        Pai.Invalidate();
                    }
                    else
                    {
                        // The loop breaks right after Remove, so the collection is not enumerated
                        // after it changes. Only the first match is removed, so two disabling
                        // calls leave one image after a single enabling call.
                        foreach (Control ctrl in Pai.Controls)
                            if (ctrl.Name.Equals("Proc_" + btn.Name))
                            { Pai.Controls.Remove(ctrl); break; }
                    }
                    Pai.Refresh();
                }
                Application.DoEvents();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Buttons are passed to EnableButton. For any other control, a FormSpinner is added to the
        /// control's parent while it is disabled and removed when it is enabled. The spinner is
        /// named after the parent rather than the control, so two controls with the same parent
        /// share one spinner name. Exceptions are ignored, as in EnableButton.
        /// </summary>
        public static void EnableScreen(object controle, bool enabled)
        {
            try
            {
                if (controle is Button)
                {
                    EnableButton(controle, enabled);
                    return;
                }
                Application.DoEvents();
                ((Control)controle).Enabled = enabled;
                Control controlControle = (Control)controle;
                Control Pai = controlControle.Parent;

                if (!enabled)
                {
                    var spinner = new FormSpinner("Aguarde. Processando Em Andamento...");
                    Pai.Controls.Add(spinner);
                    // Horizontally the spinner takes one third of the free width, and vertically
                    // it is centred. Example: parent 900x600 and spinner 300x100 give Left = 200
                    // and Top = 250.
                    spinner.Left = (Pai.Width - spinner.Width) / 3;
                    spinner.Top = (Pai.Height - spinner.Height) / 2;
                    spinner.Name = "Proc_" + Pai.Name;
                    spinner.Visible = true;
                    spinner.BringToFront();
                    Pai.Invalidate();
                }

                else
                {
                    foreach (Control ctrl in Pai.Controls)
                        if (ctrl.Name.Equals("Proc_" + Pai.Name))
                        { Pai.Controls.Remove(ctrl); break; }
                }
                Pai.Refresh();
                Application.DoEvents();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Matches TabPage.Name, not its caption, with both sides upper-cased, so "abaClientes"
        /// matches "ABACLIENTES". Only the first match is removed. The break is needed because the
        /// collection has just changed. A missing name does nothing, and exceptions such as a null
        /// nomeAba are ignored.
        /// </summary>
        public static void RemoveTab(string nomeAba, TabControl Tab)
        {
            try
            {
                int i = 0;
                foreach (TabPage ambiente in Tab.TabPages)
                {
                    if (ambiente.Name.ToUpper() == nomeAba.ToUpper())
                    {
                        Tab.TabPages.Remove(ambiente);
                        break;
                    }
                    i++;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Uses the same case-insensitive Name match as RemoveTab. Returns null both when no page
        /// matches and when an exception occurs, such as a null nomeAba.
        /// </summary>
        public static TabPage BuscaTab(string nomeAba, TabControl Tab)
        {
            try
            {
                int i = 0;
                foreach (TabPage ambiente in Tab.TabPages)
                {
                    if (ambiente.Name.ToUpper() == nomeAba.ToUpper())
                    {
                        return ambiente;
                    }
                    i++;
                }
            }
            catch (Exception)
            {
                return null;
            }
            return null;
        }

        /// <summary>
        /// Selects the first item whose first-column text equals Valor exactly, with case counted.
        /// Other selections are not cleared here. With MultiSelect on, the item is added to the
        /// selection, and with it off the ListView itself deselects the rest.
        /// </summary>
        public static void SelectListView(string Valor, ListView Lista)
        {
            if (Lista.Items.Count == 0)
                return;

            foreach (ListViewItem item in Lista.Items)
            {
                if (item.SubItems[0].Text.ToString() == Valor)
                {
                    item.Selected = true;
                    break;
                }
            }

        }

        /// <summary>
        /// Reads the first selected item's Text, which is its first column, as an Int32. Both
        /// "nothing selected" and "text is not a number" yield 0, so 0 cannot tell these cases
        /// apart from a real code of 0.
        /// </summary>
        public static int GetListViewItem(int coluna, ListView Lista)
        {
            int codigo = 0;
            codigo = 0;
            try
            {
                codigo = Convert.ToInt32(Lista.SelectedItems[0].Text);
            }
            catch (Exception)
            {
                codigo = 0;
            }
            return codigo;
        }

        /// <summary>
        /// Uses "Codigo" as the key column shared by the grid and the DataTable.
        /// </summary>
        public static void UpdateGridViewRow(ref DataGridView dgv, DataTable data)
        {
            UpdateGridViewRow(ref dgv, data, "Codigo");
        }
        /// <summary>
        /// Merges only data.Rows[0] into a grid whose DataSource is a DataTable, matching on the
        /// key column after Fn.CInt conversion. If a grid row has the same key, that row's bound
        /// cells are overwritten. Otherwise a new row is copied into the source table at the top.
        /// The grid must contain the key column and be bound to a DataTable, or the outer catch
        /// ends the merge with no change. An empty data table leaves the grid untouched.
        /// </summary>
        public static void UpdateGridViewRow(ref DataGridView dgv, DataTable data, string colNameCodDocumento)
        {
            try
            {
                if (data.Rows.Count > 0)
                {
                    int colCodigo = -1;
                    //verifica se o registro inserido/alterado está visivel no gridveiw
                    int codigo = Fn.CInt(data.Rows[0][colNameCodDocumento]);
                    // Linear scan over the grid rows, stopping at the first row whose key converts
                    // to the same number. colCodigo keeps that row index, or -1 when there is
                    // none.
                    for (int cont = 0; cont < dgv.Rows.Count; cont++)
                    {
                        if (Fn.CInt(dgv.Rows[cont].Cells[colNameCodDocumento].Value) == codigo)
                        {
                            colCodigo = cont;
                            break;
                        }
                    }

                    //se a o registro inserido/alterado não estiver visivel busca a posição do registro anterior e insere/altera uma nova linha no grid
                    if (colCodigo < 0)
                    {
                        DataTable dtOrigem = (DataTable)dgv.DataSource;
                        DataRow newRow = dtOrigem.NewRow();

                        // Each column of the grid's table is copied by name from the loaded row. A
                        // column with no counterpart in data throws and is skipped by the inner
                        // catch, so it keeps its default value.
                        for (int i = 0; i < dtOrigem.Columns.Count; i++)
                        {
                            try
                            {
                                //verifica se o banco de dados possui esse campo, pois de repente uma coluna foi criada neste
                                //local que não esteja no banco(exemplo ícone, coluna alterar)
                                newRow[dtOrigem.Columns[i].ColumnName] = data.Rows[0][dtOrigem.Columns[i].ColumnName];
                            }
                            catch (Exception) { }
                        }

                        // InsertAt(0) puts the record first in the table's row order.
                        // AcceptChanges then sets its RowState to Unchanged, together with any
                        // other pending changes in that table.
                        dtOrigem.Rows.InsertAt(newRow, 0);
                        dtOrigem.AcceptChanges();

                        dgv.DataSource = dtOrigem;
                    }
                    else//se o código estiver visivel no gridview, atualiza os campos pertinentes
                    {
                        // Columns with an empty DataPropertyName are unbound and are skipped. A
                        // bound column whose name is missing from data throws and is skipped, so
                        // one bad column does not stop the others.
                        for (int i = 0; i < dgv.Columns.Count; i++)
                        {
                            try
                            {
                                //verifica se o banco de dados possui esse campo, pois de repente uma coluna foi criada neste
                                //local que não esteja no banco(exemplo ícone, coluna alterar)
                                if (dgv.Columns[i].DataPropertyName.Length > 0)
                                    dgv.Rows[colCodigo].Cells[i].Value = data.Rows[0][dgv.Columns[i].DataPropertyName];
                            }
                            catch (Exception) { }
                        }
                    }
                }

                // The passed table is disposed here once the merge succeeds, so callers must not
                // use it after this call.
                data.Dispose();
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Uses "Codigo" as the column whose values are collected.
        /// </summary>
        public static string SelecaoDataGridView(DataGridView dgv, string NomeColuna)
        {
            return SelecaoDataGridView(dgv, NomeColuna, "Codigo");
        }
        /// <summary>
        /// Builds a comma list of the index-column values of the checked rows, closed with a
        /// trailing "0" so the string never ends in a comma. Example: checked rows with codes 5 and
        /// 9 give "5,9,0". No checked rows gives an empty string rather than "0".
        /// </summary>
        public static string SelecaoDataGridView(DataGridView dgv, string NomeColuna, string NomeColIndice)
        {
            //Retorna codigo em string separado por virgula de linhas selecionadas(check)
            List<DataGridViewRow> selecionados = DgvLinhasSelec(dgv, NomeColuna);
            if (selecionados.Count == 0)
                return string.Empty;

            StringBuilder codigos = new StringBuilder();
            foreach (DataGridViewRow dr in selecionados)
            {
                codigos.Append(Convert.ToString(dr.Cells[NomeColIndice].Value) + ",");
            }
            codigos.Append("0");
            return codigos.ToString();
        }

        /// <summary>
        /// Scans every row and returns those whose check cell converts to a nonzero Int32. Any
        /// exception, such as a misspelled column name or a check cell holding non-numeric text,
        /// discards the partial list and returns an empty one. Rows visited before the failure have
        /// already had their cell rewritten.
        /// </summary>
        public static List<DataGridViewRow> DgvLinhasSelec(DataGridView dgv, string NomeColuna)
        {
            try
            {
                List<DataGridViewRow> selecionados = new List<DataGridViewRow>();
                //Retorna as linhas selecionadas(check)
                foreach (DataGridViewRow dr in dgv.Rows)
                {
                    if (dr.IsNewRow || dr.Cells[NomeColuna].Value == null || dr.Cells[NomeColuna].Value == DBNull.Value)
                        continue;
                    int ordem = Fn.CInt(dr.Cells[NomeColuna].Value.ToString());
                    string valor = dr.Cells[NomeColuna].Value.ToString();
                    // Writes the check value back as an Int32 (true becomes 1) and treats any
                    // nonzero value as selected. The new row and rows with a null cell are skipped
                    // as unselected.
                    dr.Cells[NomeColuna].Value = Convert.ToInt32(dr.Cells[NomeColuna].Value);
                    if (Convert.ToBoolean(dr.Cells[NomeColuna].Value))
                    {
                        selecionados.Add(dr);
                    }
                }
                return selecionados;
            }
            catch (Exception)
            {
                return new List<DataGridViewRow>();
            }
        }

        //handlers
        public static void OnlyDigits(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            Fn.ValidChars(e, false);
        }
        /// <summary>
        /// Wires the same money-entry handlers as the TextBox overload. Each call adds another set,
        /// so calling it twice runs every handler twice per event.
        /// </summary>
        public static void SetKeyPressHandler(KryptonTextBox Controle)
        {
            Controle.TextAlign = HorizontalAlignment.Right;
            Controle.TextChanged += new EventHandler(Money);
            Controle.Click += new EventHandler(OnEnterKey);
            Controle.KeyPress += new KeyPressEventHandler(OnlyDigits);
            Controle.Enter += new EventHandler(OnEnterKey);
            Controle.Leave += new EventHandler(FormataDuploLeave);
        }
        /// <summary>
        /// Turns the box into cash-register style entry. After every change, Money rebuilds the
        /// text from its digits alone, so each new digit shifts into the cents. Example with a
        /// comma decimal culture: typing 1, 2 and 3 shows "0,01", "0,12" and "1,23". Click and
        /// Enter select all the text, so the next key replaces it, and Leave normalises the final
        /// value.
        /// </summary>
        public static void SetKeyPressHandler(TextBox Controle)
        {
            Controle.TextAlign = HorizontalAlignment.Right;
            Controle.TextChanged += new EventHandler(Money);
            Controle.Click += new EventHandler(OnEnterKey);
            Controle.KeyPress += new KeyPressEventHandler(OnlyDigits);
            Controle.Enter += new EventHandler(OnEnterKey);
            Controle.Leave += new EventHandler(FormataDuploLeave);
        }
        /// <summary>
        /// Removal works even with new delegate instances, because delegates to the same static
        /// method compare equal. TextAlign is not set back to its earlier value.
        /// </summary>
        public static void RemoveKeyPressHandler(TextBox Controle)
        {
            Controle.TextChanged -= new EventHandler(Money);
            Controle.Click -= new EventHandler(OnEnterKey);
            Controle.KeyPress -= new KeyPressEventHandler(OnlyDigits);
            Controle.Enter -= new EventHandler(OnEnterKey);
            Controle.Leave -= new EventHandler(FormataDuploLeave);
        }
        /// <summary>
        /// Decimal entry with no reformatting while typing. Keys are filtered through OnlyDouble,
        /// and an empty box becomes "0" when focus leaves.
        /// </summary>
        public static void SetKeyPressDecimal(TextBox Controle)
        {
            Controle.KeyPress += new KeyPressEventHandler(OnlyDouble);
            Controle.Enter += new EventHandler(OnEnterKey);
            Controle.Leave += new EventHandler(VerifyNumber_Leave);
        }
        public static void RemoveKeyPressDecimal(TextBox Controle)
        {
            Controle.KeyPress -= new KeyPressEventHandler(OnlyDouble);
            Controle.Enter -= new EventHandler(OnEnterKey);
            Controle.Leave -= new EventHandler(VerifyNumber_Leave);
        }

        public static void OnlyDouble(object sender, KeyPressEventArgs e)
        {
            Fn.ValidChars(e, ",-", false);
        }

        /// <summary>
        /// Setting Text moves the caret to the start, so it is put back at the end to let digits
        /// keep being appended. MoneyFormat returns text it produced itself unchanged, so the
        /// nested TextChanged raised by this assignment does not change the text again.
        /// </summary>
        public static void Money(object sender, EventArgs e)
        {
            var textBox = (TextBox)sender;
            textBox.Text = MoneyFormat(textBox.Text).ToString();
            textBox.SelectionStart = textBox.Text.Length;
        }

        public static void OnEnterKey(object sender, EventArgs e)
        {
            ((TextBox)sender).SelectAll();
        }

        /// <summary>
        /// Keeps only the digits and reads them as a whole number of cents. It pads them to ten
        /// places and puts a comma after the eighth, then formats the result with FormatMoney.
        /// Example: "12a34" gives digits "1234", then "0000001234", then "00000012,34", then
        /// "12,34". No digits gives "0" and ends as "0,00". Parsing the comma as the decimal point
        /// depends on the current culture.
        /// </summary>
        public static String MoneyFormat(string args)
        {
            string str = "";
            foreach (var item in args)
            {
                if (Char.IsDigit(item))
                {
                    str += item.ToString();
                }
            }
            if (str.Length == 0)
            {
                str = "0";
            }
            // A digits-only string longer than decimal can hold, roughly 29 digits, makes
            // Convert.ToDecimal throw OverflowException, and nothing here catches it.
            decimal aux = Convert.ToDecimal(str);   
            string ret = aux.ToString("0000000000").Substring(0, 8) + "," + aux.ToString("0000000000").Substring(8);
            ret = FormatMoney(ret);
            return ret;
        }
        /// <summary>
        /// Same digit stripping as MoneyFormat, but splits 7+3 to get three decimals and returns a
        /// decimal instead of text. Example: "1500" becomes "0000001,500", which is 1.5 under a
        /// comma decimal culture. Under a culture that uses a dot as the decimal separator, the
        /// comma is read as a group separator and the result is 1500.
        /// </summary>
        public static decimal QuantFormat(string args)
        {
            string str = "";
            foreach (var item in args)
            {
                if (Char.IsDigit(item))
                {
                    str += item.ToString();
                }
            }
            if (str.Length == 0)
            {
                str = "0";
            }
            decimal aux = Convert.ToDecimal(str);

            return Convert.ToDecimal(aux.ToString("0000000000").Substring(0, 7) + "," + aux.ToString("0000000000").Substring(7));
        }

        /// <summary>
        /// Null or empty input counts as zero, and zero returns the literal "0,00". Other values
        /// use two decimals with group separators, and negatives appear in parentheses with no
        /// minus sign, so -1234.5 gives "(1.234,50)" in pt-BR. Text that does not parse throws
        /// FormatException to the caller.
        /// </summary>
        public static string FormatMoney(string Numero)
        {
            String Saida = null;
            if (string.IsNullOrEmpty(Numero))
            {
                Numero = "0";
            }
            Saida = Numero;
            if (Convert.ToDecimal(Saida) == 0)
            {
                return "0,00";
            }
            else
                return Convert.ToDecimal(Saida).ToString("#,##0.00;(#,##0.00);0");
        }
        /// <summary>
        /// On leaving the field the text is normalised to the money pattern. Empty, zero or
        /// unparsable text all become "0,00", because any parse failure lands in the catch.
        /// </summary>
        public static void FormataDuploLeave(Object sender, EventArgs e)
        {
            var objTextBox = (TextBox)sender;

            try
            {
                if (string.IsNullOrEmpty(objTextBox.Text))
                {
                    objTextBox.Text = "0,00";
                }
                if (Convert.ToDouble(objTextBox.Text) == 0)
                {
                    objTextBox.Text = "0,00";
                }
                objTextBox.Text = Convert.ToDecimal(objTextBox.Text).ToString("#,##0.00;(#,##0.00);0");
            }
            catch (Exception)
            {
                objTextBox.Text = "0,00";
            }
        }

        /// <summary>
        /// Only an empty box is changed, and it gets "0". Any other text, valid or not, is left as
        /// typed.
        /// </summary>
        public static void VerifyNumber_Leave(object sender, EventArgs e)
        {
            var textBox = (TextBox)sender;

            try
            {
                if (string.IsNullOrEmpty(textBox.Text))
                    textBox.Text = "0";
            }
            catch (Exception)
            {
                textBox.Text = "0,00";
            }
        }


        /// <summary>
        /// Draws the text straight onto the PictureBox surface through CreateGraphics. Nothing is
        /// stored, so the next repaint of the box, for example after a resize or after being
        /// covered, erases it. Empty or null text is replaced by a default message. Failures are
        /// wrapped in Erro and rethrown.
        /// </summary>
        public static void DefaultImageBox(string Texto, System.Windows.Forms.PictureBox pictureBox)
        {
            try
            {
                Texto = string.IsNullOrEmpty(Texto) ? "Imagem Não Gerada" : Texto;
                Graphics cGraphics = pictureBox.CreateGraphics();
                Font oFonte = new Font("Courier New", 8.25f, FontStyle.Regular);
                cGraphics.Clear(Color.White);
                cGraphics.DrawString(Texto, oFonte, new SolidBrush(Color.Black), 5, 5);
            }
            catch (Exception ex)
            {
                throw new Erro(ex, true, false);
            }
        }

        /// <summary>
        /// Only Checked counts as true, so Indeterminate reads as false.
        /// </summary>
        public static Boolean GetChqBoxValue(System.Windows.Forms.CheckBox obj)
        {
            if (obj.CheckState == System.Windows.Forms.CheckState.Checked)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Only Checked or Unchecked is ever set, never Indeterminate.
        /// </summary>
        public static void SetChqBoxValue(System.Windows.Forms.CheckBox obj, Boolean valor)
        {
            if (valor == true)
            {
                obj.CheckState = System.Windows.Forms.CheckState.Checked;
            }
            else
            {
                obj.CheckState = System.Windows.Forms.CheckState.Unchecked;
            }

        }

        /// <summary>
        /// KeyDown fires before the typed character goes into the text, so the mask is chosen from
        /// the length before the keystroke. The box is only re-masked once a following key is
        /// pressed.
        /// </summary>
        public static void SetTelefoneCelular(System.Windows.Forms.MaskedTextBox ControleCelular)
        {
            ControleCelular.KeyPress += new System.Windows.Forms.KeyPressEventHandler(OnlyDigits);
            ControleCelular.KeyDown += delegate (object sender, System.Windows.Forms.KeyEventArgs e)
            {
                txtTelefone_KeyDown(ControleCelular);
            };
        }

        /// <summary>
        /// In MaskedTextBox masks 9 is an optional digit and 0 a required one. Switching at 11
        /// characters moves from four digits before the dash to five. The length counted is Text
        /// under the box's TextMaskFormat, so literals may count toward it.
        /// </summary>
        private static void txtTelefone_KeyDown(System.Windows.Forms.MaskedTextBox box)
        {
            int caretPos = box.SelectionStart;//save the location of the cursor

            //Applies the appropriate mask for phone numbers based on the number length.
            if (box.Text.Length >= 11)
                box.Mask = "(999) 00000-0000";
            else
                box.Mask = "(999) 0000-0000";

            box.SelectionStart = caretPos;//restore the location of the cursor
        }

        /// <summary>
        /// More than 11 characters selects the CNPJ mask and label, and 11 or fewer selects CPF.
        /// The mask is set before Text so the value is laid into the new mask's positions. In
        /// masks, ',' and '/' are culture placeholders for the thousands and date separators, so
        /// the punctuation shown follows the current culture. A null Texto throws.
        /// </summary>
        public static void CnpjCpfMaskSetValue(System.Windows.Forms.MaskedTextBox ControleCnpj, System.Windows.Forms.Label ControleLabel, String Texto)
        {
            if (Texto.Length > 11)
            {
                ControleLabel.Text = "Cnpj:";
                ControleCnpj.Mask = "00,000,000/0000-00";
            }
            else
            {
                ControleLabel.Text = "Cpf:";
                ControleCnpj.Mask = "000,000,000-00";
            }
            ControleCnpj.Text = Texto;
        }

        /// <summary>
        /// Always restricts input to digits and re-masks on each key. Only when Valida is true is
        /// the CPF/CNPJ check on Leave attached as well.
        /// </summary>
        public static void SetCnpjCpfMask(System.Windows.Forms.MaskedTextBox ControleCnpj, Boolean Valida, System.Windows.Forms.Label ControleLabel)
        {
            ControleCnpj.KeyPress += new System.Windows.Forms.KeyPressEventHandler(OnlyDigits);//evento apenas numeros
            ControleCnpj.KeyDown += delegate (object sender, System.Windows.Forms.KeyEventArgs e)
            {
                txtCNPJ_KeyDown(ControleCnpj, ControleLabel);
            };
            if (Valida == true)
            {
                ControleCnpj.Leave += new System.EventHandler(txtCNPJ_Leave); //evento para validar CNPJ OU CPF
            }
        }

        /// <summary>
        /// Same mask switch as CnpjCpfMaskSetValue, but it changes at a length of 11 or more,
        /// measured before the current key is inserted.
        /// </summary>
        private static void txtCNPJ_KeyDown(System.Windows.Forms.MaskedTextBox box, System.Windows.Forms.Label ControleLabel)
        {
            int caretPos = box.SelectionStart;//save the location of the cursor

            //Applies the appropriate mask for CNPJ or CPF based on the number length.
            if (box.Text.Length >= 11)
            {
                ControleLabel.Text = "Cnpj:";
                box.Mask = "00,000,000/0000-00";
            }
            else
            {
                ControleLabel.Text = "Cpf:";
                box.Mask = "000,000,000-00";
            }
            box.SelectionStart = caretPos;//restore the location of the cursor
        }

        /// <summary>
        /// A CPF has 11 digits and a CNPJ 14, so any value longer than 11 characters is treated as
        /// a CNPJ. The value should therefore be passed without mask punctuation.
        /// </summary>
        public static Boolean IsCNPJ(string Valor)
        {
            if (Valor.Length > 11)
                return true;
            else
                return false;
        }
        /// <summary>
        /// An empty box is skipped. The check itself is done by Fn.ValidaCPF_CNPJ, and a message
        /// appears only when it fails. Focus is not held, so the user can move on with an invalid
        /// value.
        /// </summary>
        private static void txtCNPJ_Leave(object sender, EventArgs e)
        {
            System.Windows.Forms.MaskedTextBox objTextBox = (System.Windows.Forms.MaskedTextBox)sender;
            if (objTextBox.Text.Length == 0)
            {
                return;
            }
            bool isValid = Fn.ValidaCPF_CNPJ(objTextBox.Text);
            string str = objTextBox.Text.Length >= 11 ? "Cnpj" : "Cpf";

            str += " inválido!";
            if (!isValid)
            {
                Fn.msgBox(str, "Validação de Documentos", true);
            }
        }

        /// <summary>
        /// Walks the tree recursively, but changes only leaf controls. Any control with children,
        /// even a GroupBox, is walked rather than changed itself, so the GroupBox branch only
        /// reaches empty group boxes. Text and masked boxes become ReadOnly instead of disabled, so
        /// their content stays readable and selectable. The named exceptions, chkEndereco, txtBusca
        /// and the listed buttons, keep whatever state they had.
        /// </summary>
        public static void EnableControls(bool Enabled, Control Control)
        {
            bool BlockOrReadOnly = false;

            if (Enabled == true)    //se desbloquear tela...
                BlockOrReadOnly = false;
            else
                BlockOrReadOnly = true;

            if (Control.Controls.Count > 0)
            {
                foreach (Control i in Control.Controls)
                {
                    //percorre o grupo de outros controles...
                    EnableControls(Enabled, i);
                }
            }
            else
            {
                //linkLabel 
                if (Control is System.Windows.Forms.LinkLabel)
                {
                    ((System.Windows.Forms.LinkLabel)Control).Enabled = Enabled;
                }

                //checkbox
                if (Control is System.Windows.Forms.CheckBox)
                {
                    var chk = (System.Windows.Forms.CheckBox)Control;
                    if (chk.Name == "chkEndereco")
                    { }
                    else
                    {
                        chk.Enabled = Enabled;
                    }

                }

                //mascara
                if (Control is System.Windows.Forms.MaskedTextBox)
                {
                    ((System.Windows.Forms.MaskedTextBox)Control).ReadOnly = BlockOrReadOnly;
                }

                //textbox
                if (Control is System.Windows.Forms.TextBox)
                {
                    var txt = (System.Windows.Forms.TextBox)Control;
                    if (txt.Name == "txtBusca")
                    { }
                    else
                    {
                        txt.ReadOnly = BlockOrReadOnly;
                    }

                }

                //kryptonbotão, botão do sistema e opção incluir e etc
                if (Control is System.Windows.Forms.Button)
                {
                    var btn = (System.Windows.Forms.Button)Control;
                    // A non-short-circuit OR; every comparison is evaluated, but the result is the
                    // same as with ||.
                    if (btn.Name == "Search" | btn.Name == "AllClientes" | btn.Name == "BTN_RELATORIO" | btn.Name == "btnExportarExcel")
                    { }
                    else
                        btn.Enabled = Enabled;
                }

                //combo
                if (Control is System.Windows.Forms.ComboBox)
                {
                    ((System.Windows.Forms.ComboBox)Control).Enabled = Enabled;
                }

                //date
                if (Control is System.Windows.Forms.DateTimePicker)
                {
                    ((System.Windows.Forms.DateTimePicker)Control).Enabled = Enabled;
                }

                //groupBox
                if (Control is System.Windows.Forms.GroupBox)
                {
                    ((System.Windows.Forms.GroupBox)Control).Enabled = Enabled;
                }
            }

        }
        /// <summary>
        /// Clears only leaf TextBox and MaskedTextBox controls, walking into every container. Clear
        /// raises TextChanged, so a box wired with SetKeyPressHandler ends up showing "0,00" rather
        /// than empty, because Money turns "" into that.
        /// </summary>
        public static void ClearAllControls(Control Control)
        {
            if (Control.Controls.Count > 0)
            {
                foreach (Control i in Control.Controls)
                {
                    //percorre o grupo de outros controles...
                    ClearAllControls(i);
                }
            }
            else
            {
                //mascara
                if (Control is System.Windows.Forms.MaskedTextBox)
                {
                    ((System.Windows.Forms.MaskedTextBox)Control).Clear();
                }

                //textbox
                if (Control is System.Windows.Forms.TextBox)
                {
                    ((System.Windows.Forms.TextBox)Control).Clear();
                }
            }
        }

        /// <summary>
        /// Builds a checkable menu with one item per grid column, in column order. Columns named in
        /// colunasOcultas and columns with empty header text are left out. Each item's check mark
        /// mirrors the column's current Visible, and its Tag holds the column Name used when it is
        /// clicked. colunasOcultas must not be null, because Array.IndexOf throws on a null array.
        /// </summary>
        public static ContextMenuStrip MenuCabecalho(DataGridView dgv, string[] colunasOcultas)
        {
            //cria o context menu
            var mnu = new ContextMenuStrip();

            mnu.Name = "MenuCabecalho";
            mnu.ShowCheckMargin = true;

            bool oculta;
            //eventos do menu item na ordem da grid
            if (dgv.Columns.Count > 0)
            {
                foreach (DataGridViewColumn cols in dgv.Columns)
                {
                    oculta = Array.IndexOf(colunasOcultas, cols.Name) >= 0; //se foi solicitado excluir esta coluna
                    if (!oculta)
                    {
                        if (cols.HeaderText != string.Empty)
                        {
                            //cria o item
                            var mnu1 = new ToolStripMenuItem(cols.Name);
                            mnu1.Text = cols.HeaderText;
                            //atribui o evento...
                            mnu1.Click += delegate (object sender, EventArgs e)
                            {
                                // mnu1 is declared inside the loop, so each delegate captures its
                                // own item and toggles its own column.
                                MenuCabecalho_Click(dgv, mnu1);
                            };
                            mnu1.Tag = cols.Name;

                            //mostra na tela opção temporariamente selecionada
                            if (cols.Visible)
                            {
                                mnu1.Checked = true;
                            }
                            else
                            {
                                mnu1.Checked = false;
                            }
                            mnu.Items.Add(mnu1);
                        }
                    }
                }
            }

            return mnu;
        }

        /// <summary>
        /// CheckOnClick is not set on the items, so the check is flipped here by hand and the
        /// column's visibility is set to match: checked means visible. If the Tag no longer names a
        /// grid column, the exception is ignored and only the check mark changes.
        /// </summary>
        private static void MenuCabecalho_Click(DataGridView dgv, ToolStripMenuItem it)
        {
            try
            {
                Boolean visible = true;
                if (it.CheckState == System.Windows.Forms.CheckState.Checked)
                {
                    visible = false; //não coloca coluna gridview
                    it.CheckState = System.Windows.Forms.CheckState.Unchecked;
                }
                else
                {
                    it.CheckState = System.Windows.Forms.CheckState.Checked;
                    visible = true;
                }
                string ob = it.Tag.ToString();
                dgv.Columns[ob].Visible = visible;

                //atualiza                       
                dgv.Refresh();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Exact, case-sensitive match on the column Name. When no column matches, the result is
        /// also 0, the same as a match on the first column.
        /// </summary>
        public static int BuscaIndiceColuna(DataGridView DataGrid, string NomeColuna)
        {
            int cont = 0;
            foreach (DataGridViewColumn coluna in DataGrid.Columns)
            {
                if (coluna.Name == NomeColuna)
                {
                    cont = coluna.Index;
                    break;
                }
            }
            return cont;
        }
    }
}
