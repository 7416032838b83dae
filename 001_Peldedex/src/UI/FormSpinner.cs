namespace Peldedex.UI
{
    /// <summary>
    /// Wait window: a message over a running bar. Wait runs it on its own thread; Controles puts it
    /// inside a screen (TopLevel false).
    /// </summary>
    public partial class FormSpinner : ComponentFactory.Krypton.Toolkit.KryptonForm
    {
        public FormSpinner(string mensagem)
        {
            InitializeComponent();
            lblMensagem.Values.Text = mensagem;
        }

        public void Update(string mensagem)
        {
            lblMensagem.Values.Text = mensagem;
            Refresh();
        }
    }
}
