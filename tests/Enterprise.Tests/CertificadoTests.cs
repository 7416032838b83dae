using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Peldedex;
using Peldedex.Business.NFe;
using Peldedex.Certificado;
using Peldedex.ClassesApoio;
using Xunit;
using TpCertificado = NFe.Settings.Empresa.TpCertificado;

namespace Enterprise.Tests
{
    /// <summary>The company's A1 certificate (.run/cert/empresa.pfx of stubs/start) through CertificadoInfo and NFeAux.</summary>
    public class CertificadoTests
    {
        static string Pfx([CallerFilePath] string fonte = "")
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(fonte), "..", "..", ".run", "cert", "empresa.pfx"));
        }

        [Fact]
        public void Pfx_certificate_reaches_the_transmission_settings()
        {
            // a user logged in as uiLogin does, since NFeAux reads the user's parameters and companies
            if (Fn.Servidor == null || Fn.Servidor.Status != Peldedex.ClassesApoio.ServerInfo.TpStatusConexao.Conectado)
                Fn.Servidor = Peldedex.ClassesApoio.ServerInfo.GetServerInfo();
            Assert.Equal(Peldedex.ClassesApoio.ServerInfo.TpStatusConexao.Conectado, Fn.Servidor.Status);
            int empresaID = Fn.CInt(Credencial.ObterListaEmpresas("admin@empresa.example").First().getId);
            UserDefinition user = UserDefinition.GetUserDefinition(Credencial.GetCredencial("admin@empresa.example", "senha123", empresaID));
            foreach (var e in user.GetEmpresas(new DalHelper(user.ConexaoDB))) user.SetEmpresa(e);
            Fn.SetUser(user);
            var empresa = Fn.User.Empresas[0];

            var info = new CertificadoInfo(empresa) { Tipo = TpCertificado.TpCertificadoArquivo };
            Assert.True(info.SetCertificado(Pfx(), "peldedex"), info.Erro);
            Assert.Equal("CN=EMPRESA EXEMPLO LTDA:11222333000181", info.Subject);
            Assert.True(info.DiasExpirar > 0);
            Assert.True(new CertificadoProviders(info.GetCertificado(), Path.GetTempPath(), empresa, "").TestarProvider(new CertProviders()));

            empresa.CertificadoInfo = info;
            var aux = new NFeAux(empresa);
            Assert.True(aux.SetCertificado(info));
            Assert.Equal(info.CertificadoDigitalThumbPrint, aux.Settings.X509Certificado.Thumbprint);
            // what the transmission calls before signing: the certificate is loaded again from the file
            Assert.True(aux.SetCertificado(), aux.Erro);
            Assert.Equal(info.CertificadoDigitalThumbPrint, aux.Settings.X509Certificado.Thumbprint);
            Assert.True(aux.Settings.X509Certificado.HasPrivateKey);
        }

        [Fact]
        public void Wrong_password_is_refused()
        {
            var info = new CertificadoInfo(null) { Tipo = TpCertificado.TpCertificadoArquivo };
            Assert.False(info.SetCertificado(Pfx(), "senha-errada"));
            Assert.NotEqual("", info.Erro);
            Assert.Equal("", info.Subject);
            Assert.Equal("", info.CertificadoSenha);
        }
    }
}
