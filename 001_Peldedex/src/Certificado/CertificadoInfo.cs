/*
 * Keeps one company's certificate choice: a PFX file with its password, or a store certificate
 * found by thumbprint. Fields marked XmlIgnore are not serialized. GetCertificado opens the
 * certificate that Tipo points to. The two SetCertificado overloads record a chosen certificate or
 * PFX. SetDatas fills the validity dates whenever a certificate is opened or set, so DiasExpirar
 * stays 0 until one of those calls succeeds.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Serialization;
using TpCertificado = NFe.Settings.Empresa.TpCertificado;

namespace Peldedex.Certificado
{
    /// <summary>
    /// Certificado digital de uma empresa: arquivo PFX (A1) ou certificado do repositório do
    /// usuário (pelo ThumbPrint). Fica gravado no XMLConfig, por empresa.
    /// </summary>
    public class CertificadoInfo
    {
        public CertificadoInfo()
        {
            Tipo = TpCertificado.TpCertificadoNenhum;
            // Every string starts empty rather than null, so the Length test at 453 holds after
            // plain construction.
            Subject = CertificadoArquivo = CertificadoSenha = CertificadoPIN = CertificadoDigitalThumbPrint = Erro = string.Empty;
        }

        public CertificadoInfo(Business.Cadastros.Empresa empresa) : this()
        {
            // A null company leaves CodigoEmpresa at 0.
            if (empresa != null) CodigoEmpresa = empresa.Codigo;
        }

        public int CodigoEmpresa { get; set; }
        public TpCertificado Tipo { get; set; }
        public string Subject { get; set; }
        public string CertificadoArquivo { get; set; }
        public string CertificadoSenha { get; set; }
        public string CertificadoPIN { get; set; }
        public string CertificadoDigitalThumbPrint { get; set; }
        [XmlIgnore] public string Erro { get; set; }
        [XmlIgnore] public DateTime? DataInicio { get; private set; }
        [XmlIgnore] public DateTime? DataExpira { get; private set; }

        /// <summary>Dias até o vencimento; negativo depois de vencido.</summary>
        public int DiasExpirar
        {
            // Floor rounds down. Expiry 2.5 days ahead gives 2, and expiry half a day ago gives
            // -1. Without dates the result is 0, the same as expiring today.
            get { return DataExpira == null ? 0 : (int)Math.Floor((DataExpira.Value - DateTime.Now).TotalDays); }
        }

        /// <summary>
        /// Abre o certificado conforme o Tipo; null (com o motivo em Erro) quando ele não está
        /// nesta estação ou não abre.
        /// </summary>
        public X509Certificate2 GetCertificado()
        {
            X509Certificate2 cert = null;
            try
            {
                // Every Tipo other than file and none goes through the store lookup by thumbprint.
                if (Tipo == TpCertificado.TpCertificadoArquivo)
                    cert = new X509Certificate2(CertificadoArquivo, CertificadoSenha, X509KeyStorageFlags.Exportable);
                else if (Tipo != TpCertificado.TpCertificadoNenhum && CertificadoDigitalThumbPrint.Length > 0)
                {
                    var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                    store.Open(OpenFlags.ReadOnly);
                    // validOnly false also finds expired certificates.
                    var achados = store.Certificates.Find(X509FindType.FindByThumbprint, CertificadoDigitalThumbPrint, false);
                    store.Close();
                    if (achados.Count > 0) cert = achados[0];
                }
            }
            catch (Exception ex)
            {
                // Erro is set only when opening throws; a certificate that is simply not found
                // returns null and leaves Erro as it was.
                Erro = "Falha ao abrir o certificado: " + ex.Message;
            }
            if (cert != null) SetDatas(cert);
            return cert;
        }

        public bool SetCertificado(X509Certificate2 cert)
        {
            // Clears any earlier error before recording the new certificate.
            Erro = string.Empty;
            if (cert == null)
            {
                Erro = "Certificado não informado!";
                return false;
            }
            // Tipo and the file fields are not changed here; only Subject, the thumbprint and the
            // dates.
            Subject = cert.Subject;
            CertificadoDigitalThumbPrint = cert.Thumbprint;
            SetDatas(cert);
            return true;
        }

        /// <summary>Abre o PFX com a senha; uma senha errada é recusada (false, com o motivo em Erro).</summary>
        public bool SetCertificado(string arquivoPfx, string senha)
        {
            X509Certificate2 cert;
            try
            {
                cert = new X509Certificate2(arquivoPfx, senha, X509KeyStorageFlags.Exportable);
            }
            catch (Exception ex)
            {
                Erro = "Não foi possível abrir o certificado: senha incorreta ou arquivo inválido (" + ex.Message + ")";
                return false;
            }
            // A PFX without its private key cannot sign, so it is refused.
            if (!cert.HasPrivateKey)
            {
                Erro = "O arquivo não contém a chave privada do certificado!";
                return false;
            }
            // The path and password are stored only after both checks pass. The call to the other
            // overload then also records the thumbprint.
            CertificadoArquivo = arquivoPfx;
            CertificadoSenha = senha;
            return SetCertificado(cert);
        }

        private void SetDatas(X509Certificate2 cert)
        {
            DataInicio = cert.NotBefore;
            DataExpira = cert.NotAfter;
        }
    }
}
