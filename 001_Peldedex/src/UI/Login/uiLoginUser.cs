/*
 * Sign-in form that reuses the company saved in LocalInfo: the constructor shows its name, and
 * Entrar sends the e-mail, password and saved id and name to uiLogin.Autenticar. On success it
 * records the checkbox in ObterEmpresa and closes with OK. On failure it stays open.
 */
using System;
using System.Windows.Forms;
using Peldedex.ClassesApoio;
using Peldedex.DesktopUtil.Classes;

namespace Peldedex.UI.Login
{
    /// <summary>
    /// Login in the company remembered in Config.dat. ObterEmpresa asks for uiLogin afterwards, to
    /// choose another company.
    /// </summary>
    public partial class uiLoginUser : ComponentFactory.Krypton.Toolkit.KryptonForm
    {
        /// <summary>
        /// Read once at construction, so the company is fixed for the form's lifetime.
        /// </summary>
        private readonly LocalInfo local = new LocalInfo();

        public uiLoginUser()
        {
            InitializeComponent();
            lblEmpresa.Values.Text = "Empresa: " + local.EmpresaRazao;
        }

        public UserDefinition User { get; private set; }

        public bool ObterEmpresa { get; private set; }

        private void btnEntrar_Click(object sender, EventArgs e)
        {
            User = uiLogin.Autenticar(txtEmail.Text, txtSenha.Text, local.EmpresaID, local.EmpresaRazao);
            if (User == null) return;
            ObterEmpresa = chkOutraEmpresa.Checked;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
