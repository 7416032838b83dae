using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Peldedex;
using Peldedex.ClassesApoio;
using Peldedex.Servicos;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>The login the test classes share, as the program does it, against the server stand-in of stubs/start.</summary>
    static class Sessao
    {
        public const string Email = "admin@empresa.example";

        /// <summary>The company's A1 certificate made by stubs/start.</summary>
        public static string Pfx([System.Runtime.CompilerServices.CallerFilePath] string fonte = "")
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(fonte), "..", "..", ".run", "cert", "empresa.pfx"));
        }

        /// <summary>The first company the login screen lists for the e-mail.</summary>
        public static int EmpresaID(string email = Email)
        {
            DropValue empresa = Credencial.ObterListaEmpresas(email).First();
            Assert.True(Fn.CInt(empresa.getId) != 0, empresa.getName);
            return Fn.CInt(empresa.getId);
        }

        /// <summary>Logs in as the splash and uiLogin do and makes the user the program's (Fn.SetUser).</summary>
        public static UserDefinition Login(string email = Email)
        {
            if (Fn.Servidor == null) Fn.Servidor = Peldedex.ClassesApoio.ServerInfo.GetServerInfo();
            Assert.Equal("", Fn.Servidor.Erro);
            Credencial cred = Credencial.GetCredencial(email, "senha123", EmpresaID(email));
            Assert.Equal("", cred.Erro);
            UserDefinition user = UserDefinition.GetUserDefinition(cred);
            Assert.Equal("", user.Erro);
            // as uiLogin does: the user's companies come from the company database
            foreach (var e in user.GetEmpresas(new DalHelper(user.ConexaoDB))) user.SetEmpresa(e);
            Fn.SetUser(user);
            return user;
        }

        /// <summary>Login, then the company gets the A1 certificate (Fiscal › Configurações › Certificado Digital).</summary>
        public static void LoginFiscal()
        {
            // the program runs on a Brazilian Windows: MileLor reads the XML's decimals through the pt-BR culture
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("pt-BR");
            Login();
            Schemas();
            var emp = Fn.User.Empresas[0];
            emp.CertificadoInfo = new Peldedex.Certificado.CertificadoInfo(emp) { Tipo = NFe.Settings.Empresa.TpCertificado.TpCertificadoArquivo };
            Assert.True(emp.CertificadoInfo.SetCertificado(Pfx(), "peldedex"), emp.CertificadoInfo.Erro);
        }

        [DllImport("libc")] static extern int symlink(string destino, string link);
        [DllImport("libc")] static extern int rename(string de, string para);
        static bool ligadas;

        /// <summary>
        /// The program reads its schemas beside its executable, here the test host's: that folder becomes a link to the
        /// NFe/Schemas the build lays out beside the tests (once a run; a folder of earlier copies is put aside).
        /// </summary>
        static void Schemas()
        {
            if (ligadas) return;
            string pasta = Path.Combine(Fn.DiretorioAplicacao, "NFe", "Schemas"), link = pasta + "." + Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(Path.GetDirectoryName(pasta));
            Assert.Equal(0, symlink(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NFe", "Schemas"), link));
            if (rename(link, pasta) != 0)
            {
                Assert.Equal(0, rename(pasta, link + ".antes"));
                Assert.Equal(0, rename(link, pasta));
                Directory.Delete(link + ".antes", true);
            }
            ligadas = true;
        }
    }
}
