/*
 * Dialog that shows DropValue options by their Descricao. Options come from the list constructor
 * or from AddOpcao. The caller reads SelectedValue after the dialog returns OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Peldedex.ClassesApoio;

namespace Peldedex.UI
{
    /// <summary>
    /// Lista de opções para o usuário escolher uma; Selecionar (ou duplo clique) devolve OK.
    /// </summary>
    public partial class uiGetOpcao : KryptonFormShadow
    {
        /// <summary>Todos os chamadores passam false; o código não mostra outro uso do parâmetro.</summary>
        public uiGetOpcao(bool reservado)
        {
            InitializeComponent();
            // Cancel is set as the default result, so closing the window any way other than
            // Selecionar returns Cancel.
            DialogResult = DialogResult.Cancel;
        }

        public uiGetOpcao(string titulo, List<DropValue> opcoes) : this(false)
        {
            Text = titulo;
            // Items are added in list order; a null list throws here.
            foreach (var o in opcoes) lstOpcoes.Items.Add(o);
        }

        public void AddOpcao(string descricao, string valor) { lstOpcoes.Items.Add(new DropValue(descricao, valor)); }

        public void AddOpcao(string descricao, int valor) { lstOpcoes.Items.Add(new DropValue(descricao, valor)); }

        public DropValue SelectedValue
        {
            // Gives null when nothing is selected.
            get { return lstOpcoes.SelectedItem as DropValue; }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Preselecting the first item lets Enter (AcceptButton) pick it at once. With an empty
            // list nothing is selected, and Selecionar only shows a message.
            if (lstOpcoes.Items.Count > 0) lstOpcoes.SelectedIndex = 0;
            lstOpcoes.Focus();
        }

        private void btnSelecionar_Click(object sender, EventArgs e)
        {
            if (SelectedValue == null)
            {
                Fn.msgBox("Selecione uma Opção!");
                return;
            }
            // OK is set only once an item is chosen; a double click on the list takes the same
            // path.
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
