using System.Windows.Forms;

namespace Peldedex.UI
{
    public static class Formulario
    {
        /// <summary>
        /// Limpa, no controle e em todos os filhos, o texto das caixas de texto (limpaTextos) e a
        /// seleção das combos (limpaCombos); os itens das combos ficam.
        /// </summary>
        public static void ClearControls(Control controle, bool limpaTextos, bool limpaCombos)
        {
            if (limpaTextos && controle is TextBoxBase) controle.Text = string.Empty;
            if (limpaCombos && controle is ComboBox) ((ComboBox)controle).SelectedIndex = -1;
            foreach (Control c in controle.Controls)
                ClearControls(c, limpaTextos, limpaCombos);
        }
    }
}
