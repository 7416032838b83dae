using System;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Peldedex.ClassesApoio;

namespace Peldedex.UI.Fiscal.MDFe
{
    /// <summary>
    /// Pede a justificativa do cancelamento (a SEFAZ exige de 15 a 255 caracteres). Também é
    /// usado, com outro texto, para pedir a chave de acesso.
    /// </summary>
    public partial class uiCancelarMDFe : KryptonFormShadow
    {
        public uiCancelarMDFe()
        {
            InitializeComponent();
            DialogResult = DialogResult.Cancel;
        }

        private void btnConfirmar_Click(object sender, EventArgs e)
        {
            if (txtJustificativa.Text.Trim().Length < 15)
            {
                Fn.msgBox("Informe no mínimo 15 caracteres!");
                return;
            }
            txtJustificativa.Text = txtJustificativa.Text.Trim();
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
