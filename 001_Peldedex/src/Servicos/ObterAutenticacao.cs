/*
 * Holds the credential fields for the ObterAutenticacao call and turns them into a query fragment,
 * leaving out any text field that is empty and any number that is not positive. Two endpoint URLs
 * are exposed: one built from the application settings and one from Fn.Servidor.AppServer.
 * ToString returns the settings-based one.
 */
using Peldedex.ClassesApoio;
using System;

namespace Peldedex.Servicos
{
    public class ObterAutenticacao : Servico
    {
        public ObterAutenticacao() 
        {
            Login = String.Empty;
            Email = String.Empty;
            Senha = String.Empty;
            Codigo = 0;
            Empresa = 0;
        }

        /// <summary>
        /// SetNullables runs on the credential before the copy, so CriaParametros can read each
        /// string's Length; a null credential throws on that first call.
        /// </summary>
        public ObterAutenticacao(Credencial credencial)
        {
            // Valores null devem ser Empty
            credencial.SetNullables();

            Login = credencial.Login;
            Email = credencial.Email;
            Senha = credencial.Senha;
            Codigo = credencial.Codigo;
            Empresa = credencial.EmpresaID;
        }

        public String Login { get; set; }
        public String Email { get; set; }
        public String Senha { get; set; }
        public Int32 Codigo { get; set; }
        public Int32 Empresa { get; set; }


        public override string CriaParametros()
        {
            // Text fields are percent-escaped and numbers are not. Example: Login "ana", Email and
            // Senha empty, Codigo 0 and Empresa 3 give "&Login=ana&Empresa=3".
            String parms = String.Empty;
            if (Login.Length > 0)
                parms += "&Login=" + Uri.EscapeDataString(Login);
            if (Email.Length > 0)
                parms += "&Email=" + Uri.EscapeDataString(Email);
            if (Senha.Length > 0)
                parms += "&Senha=" + Uri.EscapeDataString(Senha);
            if (Codigo > 0)
                parms += "&Codigo=" + Codigo.ToString();
            if (Empresa > 0)
                parms += "&Empresa=" + Empresa.ToString();

            return parms;
        }

        public override String ServiceName { get { return "ObterAutenticacao"; } }
        public override String ToString() { return ServidorPrincipal; }

        public String ServidorPrincipal { get { return Properties.Settings.Default.UrlAplicacao + "/API/ObterAutenticacao"; } }
        public String ServidorReserva { get { return Fn.Servidor.AppServer + "/API/ObterAutenticacao"; } }
    }
}
