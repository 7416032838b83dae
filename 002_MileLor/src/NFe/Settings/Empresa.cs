/*
 * Holds one issuer's settings as public fields and loads its signing certificate, either from a
 * certificate file opened with its password or from the current user's personal store by
 * thumbprint. ConfiguracaoApp adds a helper that strips trailing path separators. The constructor
 * fixes the schema folder under the main path and starts every instance with normal emission. The
 * certificate loader reads TipoCertificado, CertificadoArquivo, CertificadoSenha and
 * CertificadoDigitalThumbPrint, and leaves storing its result in X509Certificado to the caller.
 */
using System.Security.Cryptography.X509Certificates;
using NFe.Components;

namespace NFe.Settings
{
    public static class ConfiguracaoApp
    {
        /// <summary>
        /// Null becomes an empty string, and every trailing backslash or slash is removed. For
        /// example "C:\dados\/" becomes "C:\dados", and a bare root "C:\" becomes "C:".
        /// </summary>
        public static string RemoveEndSlash(string pasta)
        {
            return (pasta ?? string.Empty).TrimEnd('\\', '/');
        }
    }

    /// <summary>
    /// Configuração de uma empresa emitente: pastas, ambiente, versão do layout e certificado.
    /// </summary>
    public class Empresa
    {
        public enum TpCertificado { TpCertificadoNenhum, TpCertificadoWindows, TpCertificadoArquivo, A3_SmartCard }

        public Empresa(string path, string versao, int ambiente, TipoAplicativo tipoAplicativo, TipoProtocolo tipoProtocolo)
        {
            Pastas = new FolderInfo(path);
            // PathPrincipal is joined to "\NFe\Schemas" by plain concatenation with no trimming;
            // ValidarXML then appends each schema file name to this folder.
            Pastas.PastaSchemas = Pastas.PathPrincipal + "\\NFe\\Schemas";
            VersaoNFe = versao;
            tpAmb = ambiente;
            tpEmis = (int)TipoEmissao.teNormal;
        }

        public FolderInfo Pastas { get; set; }
        public string CNPJ = string.Empty;
        public string Nome = string.Empty;
        /// <summary>Código IBGE da UF do emitente.</summary>
        public int UFCod;
        /// <summary>Autorizador usado: sigla da UF ou SVAN, SVC-RS, SVC-AN, EPEC.</summary>
        public string UnidadeFederativa = string.Empty;
        public int UnidadeFederativaCodigo;
        public int tpAmb;
        public int tpEmis;
        public string VersaoNFe;
        public string GMT = "-03:00";
        public bool IndSinc;
        public string UrlConsultaNFCe = string.Empty;

        public X509Certificate2 X509Certificado;
        /// <summary>Subject do certificado.</summary>
        public string Certificado = string.Empty;
        public string CertificadoArquivo = string.Empty;
        public string CertificadoSenha = string.Empty;
        public string CertificadoPIN = string.Empty;
        public bool CertificadoPINCarregado;
        public string CertificadoDigitalThumbPrint = string.Empty;
        public TpCertificado TipoCertificado = TpCertificado.TpCertificadoNenhum;

        /// <summary>
        /// Carrega o certificado do arquivo PFX (com a senha) ou do repositório CurrentUser\My pela
        /// impressão digital. Sem recarregar, devolve o já carregado.
        /// </summary>
        public X509Certificate2 BuscaConfiguracaoCertificado(bool recarregar)
        {
            // The cached certificate is returned only when no reload is asked for. This method
            // never writes X509Certificado itself.
            if (!recarregar && X509Certificado != null) return X509Certificado;

            // A file certificate is opened anew on every call, with an exportable key, and the
            // thumbprint is not consulted on this path.
            if (TipoCertificado == TpCertificado.TpCertificadoArquivo)
                return new X509Certificate2(CertificadoArquivo, CertificadoSenha, X509KeyStorageFlags.Exportable);

            if (!string.IsNullOrEmpty(CertificadoDigitalThumbPrint))
            {
                X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                store.Open(OpenFlags.ReadOnly);
                try
                {
                    // With validOnly false, expired or untrusted certificates still match. The
                    // first match wins, and the finally block closes the store even on that early
                    // return.
                    X509Certificate2Collection achados = store.Certificates.Find(X509FindType.FindByThumbprint, CertificadoDigitalThumbPrint, false);
                    if (achados.Count > 0) return achados[0];
                }
                finally
                {
                    store.Close();
                }
            }
            // With no thumbprint, or no match in the store, the previous value comes back, and
            // that value may be null.
            return X509Certificado;
        }
    }
}
