/*
 * Shows a fixed text in its label, built in the constructor with each line ended by Fn.VbCrLf. The
 * OK button serves as both accept and cancel.
 */
using Peldedex.ClassesApoio;

namespace Peldedex.UI
{
    /// <summary>
    /// "Sobre o Sistema": the text of InicialMain.ribbonOrbOptionButton2_Click.
    /// </summary>
    public partial class uiSobre : ComponentFactory.Krypton.Toolkit.KryptonForm
    {
        public uiSobre()
        {
            InitializeComponent();
            // The lines are concatenated in order, so the line breaks come only from Fn.VbCrLf.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(@"Desenvolvido por " + Fn.VbCrLf);
            sb.Append(@"EXEMPLO DESENVOLVIMENTO DE SISTEMAS LTDA" + Fn.VbCrLf);
            sb.Append(@"website: http://www.exemplo-sistemas.example/" + Fn.VbCrLf);
            sb.Append(@"email: suporte@exemplo-sistemas.example" + Fn.VbCrLf);
            lblSobre.Values.Text = sb.ToString();
        }
    }
}
