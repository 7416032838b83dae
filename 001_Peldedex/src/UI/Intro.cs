using System.Windows.Forms;

namespace Peldedex.UI
{
    /// <summary>
    /// Splash shown while ObjSplash runs its steps: the step text and a progress bar.
    /// </summary>
    public partial class Intro : ComponentFactory.Krypton.Toolkit.KryptonForm
    {
        public Intro(int min, int max)
        {
            InitializeComponent();
            pbProgresso.Minimum = min;
            pbProgresso.Maximum = max;
            pbProgresso.Value = min;
        }

        /// <summary>
        /// Shows the step and advances the bar one step. The splash runs on the UI thread, so it
        /// repaints here.
        /// </summary>
        public void Splash(string texto)
        {
            lblStatus.Values.Text = texto;
            if (pbProgresso.Value < pbProgresso.Maximum) pbProgresso.Value++;
            Refresh();
            Application.DoEvents();
        }
    }
}
