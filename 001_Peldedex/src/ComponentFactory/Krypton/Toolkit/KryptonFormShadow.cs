/*
 * A Krypton form that adds the drop-shadow class style to its window class, so Windows draws a
 * shadow under it.
 */
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Toolkit
{
    public class KryptonFormShadow : KryptonForm
    {
        private const int CS_DropShadow = 0x00020000;
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ClassStyle |= CS_DropShadow;
                return cp;
            }
        }
    }
}
