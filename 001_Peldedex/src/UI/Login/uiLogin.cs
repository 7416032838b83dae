/*
 * Signs a user in to a company chosen from a combo box that is filled per e-mail. CarregaEmpresas
 * asks the server for the companies of the typed e-mail, but only when the trimmed e-mail changed.
 * Entrar refreshes that list first, then rejects an empty selection or an id of 0. The static
 * Autenticar does the actual sign-in, and uiLoginUser calls it too. On success it remembers the
 * company in LocalInfo, sets User and closes the form with OK; on refusal the form stays open.
 */
using System;
using System.Windows.Forms;
using Peldedex.ClassesApoio;
using Peldedex.DesktopUtil.Classes;

namespace Peldedex.UI.Login
{
    /// <summary>
    /// Login with the choice of company: the companies of the e-mail come from the server
    /// (Credencial.ObterListaEmpresas); Entrar authenticates in the chosen one.
    /// </summary>
    public partial class uiLogin : ComponentFactory.Krypton.Toolkit.KryptonForm
    {
        /// <summary>
        /// Trimmed e-mail whose companies are in cbEmpresa. It starts null, so the first call
        /// always asks the server.
        /// </summary>
        private string emailCarregado = null;

        public uiLogin()
        {
            InitializeComponent();
        }

        public UserDefinition User { get; private set; }

        public void FocusFirstControl()
        {
            this.ActiveControl = txtEmail;
        }

        private void CarregaEmpresas(object sender, EventArgs e)
        {
            // Avoids a server round trip for an unchanged e-mail. For example, "a@b " and "a@b"
            // trim alike, so the list is not reloaded.
            if (Fn.SetTexto(txtEmail.Text).Trim() == emailCarregado) return;
            emailCarregado = Fn.SetTexto(txtEmail.Text).Trim();
            Fn.Hourglass(true);
            Fn.SetDataSource(cbEmpresa, Credencial.ObterListaEmpresas(emailCarregado));
            Fn.Hourglass(false);
        }

        private void btnEntrar_Click(object sender, EventArgs e)
        {
            // Runs before the selection is read, so an e-mail typed just before clicking still
            // gets its own company list. A reload replaces the items the user saw.
            CarregaEmpresas(sender, e);
            DropValue empresa = cbEmpresa.SelectedItem as DropValue;
            // An id of 0 is the list's own error entry ("Necessário Informar o Email"...).
            if (empresa == null || Fn.CInt(empresa.getId) == 0)
            {
                Fn.msgBox(empresa == null ? "Selecione a Empresa" : empresa.getName, "Falha na Autenticação", true);
                return;
            }
            // Raw text is passed on: Autenticar trims the login but not the password.
            User = Autenticar(txtEmail.Text, txtSenha.Text, Fn.CInt(empresa.getId), empresa.getName);
            // Autenticar has already shown the reason, so the dialog stays open for another try.
            if (User == null) return;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Credential, then the user's definition and companies; the company is remembered in
        /// Config.dat. A refusal shows the server's message and gives null.
        /// </summary>
        internal static UserDefinition Autenticar(string login, string senha, int empresaID, string razao)
        {
            try
            {
                Fn.Hourglass(true);
                Credencial cred = Credencial.GetCredencial(Fn.SetTexto(login).Trim(), Fn.SetTexto(senha), empresaID);
                // A non-empty Erro is how the server reports a refusal; its text is shown as is.
                if (cred.Erro.Length > 0)
                {
                    Fn.msgBox(cred.Erro, "Falha na Autenticação", true);
                    return null;
                }
                UserDefinition user = UserDefinition.GetUserDefinition(cred);
                if (user.Erro.Length > 0)
                {
                    Fn.msgBox(user.Erro, "Falha na Autenticação", true);
                    return null;
                }
                // Companies are read from the user's database only when the user definition
                // brought none.
                if (user.Empresas == null || user.Empresas.Count == 0)
                    foreach (Business.Cadastros.Empresa emp in user.GetEmpresas(new DalHelper(user.ConexaoDB)))
                        user.SetEmpresa(emp);

                // The chosen company is saved so the next sign-in through uiLoginUser can reuse
                // its id and name.
                LocalInfo li = new LocalInfo();
                li.EmpresaID = empresaID;
                li.EmpresaRazao = razao;
                li.Save();
                return user;
            }
            catch (Exception ex)
            {
                Fn.msgBox(ex.Message, "Falha na Autenticação", true);
                return null;
            }
            finally
            {
                // Runs on every exit, including the early returns and the catch, so the hourglass
                // never stays on.
                Fn.Hourglass(false);
            }
        }
    }
}
