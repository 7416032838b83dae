/*
 * Shows a long text in a modal dialog. The text sits in a read-only scrolling box beside an
 * optional system icon, and a single OK button closes the dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace Peldedex.Formularios
{
    /// <summary>
    /// Caixa de mensagem para textos longos: o texto fica numa caixa com rolagem.
    /// Os chamadores usam somente o botão OK.
    /// </summary>
    public partial class MetroMessageBoxScroll : KryptonFormShadow
    {
        public MetroMessageBoxScroll()
        {
            InitializeComponent();
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            using (var f = new MetroMessageBoxScroll())
            {
                f.Text = caption;
                // Null text shows as empty, and every "<br>" becomes a line break.
                f.txtMensagem.Text = (text ?? string.Empty).Replace("<br>", Environment.NewLine);
                f.ActiveControl = f.btnOK;
                // Any other icon value leaves the picture box empty.
                switch (icon)
                {
                    case MessageBoxIcon.Error: f.picIcone.Image = SystemIcons.Error.ToBitmap(); break;
                    case MessageBoxIcon.Warning: f.picIcone.Image = SystemIcons.Warning.ToBitmap(); break;
                    case MessageBoxIcon.Question: f.picIcone.Image = SystemIcons.Question.ToBitmap(); break;
                    case MessageBoxIcon.Information: f.picIcone.Image = SystemIcons.Information.ToBitmap(); break;
                }
                // The OK button and the Esc key both close the dialog with OK, because the
                // designer sets btnOK as both AcceptButton and CancelButton. The form is disposed
                // once ShowDialog returns.
                return owner == null ? f.ShowDialog() : f.ShowDialog(owner);
            }
        }
    }
}
