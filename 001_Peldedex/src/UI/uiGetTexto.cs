using System;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Peldedex.ClassesApoio;

namespace Peldedex.UI
{
    /// <summary>
    /// Pede um texto ao usuário. Aceitar devolve OK; fechar a janela devolve Cancel.
    /// </summary>
    public partial class uiGetTexto : KryptonFormShadow
    {
        public enum TipoMsgBox { Texto, Inteiro, Senha }

        public uiGetTexto(string texto, string titulo) : this(texto, titulo, TipoMsgBox.Texto) { }

        public uiGetTexto(string texto, string titulo, TipoMsgBox tipo)
        {
            InitializeComponent();
            DialogResult = DialogResult.Cancel;
            Text = titulo;
            lblTexto.Values.Text = texto;
            // Senha mascara o que é digitado; Inteiro aceita somente dígitos.
            if (tipo == TipoMsgBox.Senha) txtValor.UseSystemPasswordChar = true;
            if (tipo == TipoMsgBox.Inteiro) txtValor.KeyPress += Controles.OnlyDigits;
        }

        public string GetValue()
        {
            return txtValor.Text;
        }

        private void btnAceitar_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
