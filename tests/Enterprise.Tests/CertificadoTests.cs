using System.IO;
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
        [Fact]
        public void Pfx_certificate_reaches_the_transmission_settings()
        {
            // logs in as uiLogin does and gives the company the pfx, as Certificado Digital does (CertificadoInfo.SetCertificado)
            Sessao.LoginFiscal();
            var empresa = Fn.User.Empresas[0];
            var info = empresa.CertificadoInfo;
            Assert.True(new CertificadoProviders(info.GetCertificado(), Path.GetTempPath(), empresa, "").TestarProvider(new CertProviders()));

            // what the transmission calls before signing: the certificate is loaded again from the file
            var aux = new NFeAux(empresa);
            Assert.True(aux.SetCertificado(), aux.Erro);
            Assert.Equal(info.CertificadoDigitalThumbPrint, aux.Settings.X509Certificado.Thumbprint);
            Assert.True(aux.Settings.X509Certificado.HasPrivateKey);
        }

        [Fact]
        public void Wrong_password_is_refused()
        {
            var info = new CertificadoInfo(null) { Tipo = TpCertificado.TpCertificadoArquivo };
            Assert.False(info.SetCertificado(Sessao.Pfx(), "senha-errada"));
            Assert.NotEqual("", info.Erro);
        }
    }
}
