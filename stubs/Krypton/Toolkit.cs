// Stands in for the ComponentFactory Krypton Toolkit (ComponentFactory.Krypton.Toolkit):
// thin subclasses of the WinForms controls, with only the Krypton members the program calls.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Toolkit
{
    /// <summary>
    /// Imitates Krypton controls as plain WinForms subclasses whose Values writes Text, and Image
    /// for buttons, onto the control itself; PaletteMode and HeaderStyle are only stored, with no
    /// drawing from a palette.
    /// </summary>
    public enum PaletteMode { ProfessionalSystem }

    public enum HeaderStyle { Primary }

    /// <summary>Krypton's Values: the content of a control (Image only for button-like controls).</summary>
    public sealed class ContentValues
    {
        readonly Control dono;
        internal ContentValues(Control dono) { this.dono = dono; }
        public string Text { set => dono.Text = value; }
        public Image Image { set => ((ButtonBase)dono).Image = value; }
    }

    public class KryptonForm : Form
    {
        public HeaderStyle HeaderStyle { get; set; }
    }

    public class KryptonButton : Button
    {
        public KryptonButton() { TextImageRelation = TextImageRelation.ImageBeforeText; Values = new ContentValues(this); }
        public ContentValues Values { get; }
        public PaletteMode PaletteMode { get; set; }
    }

    public class KryptonLabel : Label
    {
        public KryptonLabel() { AutoSize = true; Values = new ContentValues(this); }
        public ContentValues Values { get; }
    }

    public class KryptonCheckBox : CheckBox
    {
        public KryptonCheckBox() { AutoSize = true; Values = new ContentValues(this); }
        public ContentValues Values { get; }
    }

    // Krypton draws its text boxes from the palette: a BackColor set on one is kept but not shown.
    public class KryptonTextBox : TextBox { public new Color BackColor { get; set; } }

    public class KryptonComboBox : ComboBox, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class KryptonPanel : Panel, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class KryptonDataGridView : DataGridView { }
    public class KryptonDataGridViewTextBoxColumn : DataGridViewTextBoxColumn { }
    public class KryptonDataGridViewButtonColumn : DataGridViewButtonColumn { }
    public class KryptonDataGridViewCheckBoxColumn : DataGridViewCheckBoxColumn { }
    public class KryptonDataGridViewButtonCell : DataGridViewButtonCell { }

    public class KryptonManager : Component
    {
        public KryptonManager(IContainer container) { container.Add(this); }

        /// <summary>Captions of the dialog buttons.</summary>
        public static class Strings
        {
            public static string OK, Cancel, Yes, No, Abort, Retry, Ignore, Close, Today;
        }
    }

    public static class KryptonMessageBox
    {
        /// <summary>
        /// Shows the plain WinForms message box, unlike Krypton's own themed dialog.
        /// </summary>
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons)
            => MessageBox.Show(owner, text, caption, buttons);

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
            => MessageBox.Show(owner, text, caption, buttons, icon);
    }
}
