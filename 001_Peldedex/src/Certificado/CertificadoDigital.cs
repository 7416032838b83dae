/*
 * Lets the user pick a certificate from the current user's personal store, and checks that a
 * certificate can really sign. SelecionarCertificado lists the store in a dialog keyed by
 * thumbprint and keeps the choice in oCertificado. CertificadoProviders.TestarProvider signs a
 * small enveloped XML with the certificate's RSA private key and checks the result. For a hardware
 * key it first presets the PIN through the extension methods, so that signing does not prompt for
 * it.
 */
using System;
using System.IO;
using System.Linq;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Windows.Forms;
using System.Xml;
using Peldedex.ClassesApoio;

namespace Peldedex.Certificado
{
    /// <summary>
    /// Escolha de um certificado do repositório do usuário (CurrentUser\My), numa lista simples.
    /// </summary>
    public class CertificadoDigital
    {
        public X509Certificate2 oCertificado { get; private set; }

        public bool SelecionarCertificado()
        {
            // The store is read into a list before Close, so the certificates stay in hand after
            // the store is closed.
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            var certs = store.Certificates.Cast<X509Certificate2>().ToList();
            store.Close();
            // With an empty store the user gets a message and no dialog is shown.
            if (certs.Count == 0)
            {
                Fn.msgBox("Nenhum certificado digital instalado para este usuário!");
                return false;
            }
            // Each option shows the simple name and the expiry date (day/month/year), with the
            // thumbprint as its id for the match at 321.
            var opcoes = certs.Select(c => new DropValue(c.GetNameInfo(X509NameType.SimpleName, false) + " (validade " + c.NotAfter.ToString("dd/MM/yyyy") + ")", c.Thumbprint)).ToList();
            var f = new UI.uiGetOpcao("Selecione o Certificado Digital", opcoes);
            if (f.ShowDialog() != DialogResult.OK) return false;
            // Returns false when no listed certificate has the chosen thumbprint.
            oCertificado = certs.Find(c => c.Thumbprint == f.SelectedValue.getId);
            return oCertificado != null;
        }
    }

    /// <summary>Provedores a testar; só se usa o da própria chave do certificado.</summary>
    public class CertProviders
    {
    }

    /// <summary>
    /// Confere se o certificado assina: assina um XML de teste com a chave privada (aplicando o
    /// PIN num A3), confere a assinatura e grava o XML assinado na pasta temporária.
    /// </summary>
    public class CertificadoProviders
    {
        private readonly X509Certificate2 certificado;
        private readonly string pastaTemp, pin;
        private readonly Business.Cadastros.Empresa empresa;

        public CertificadoProviders(X509Certificate2 certificado, string pastaTemp, Business.Cadastros.Empresa empresa, string pin)
        {
            this.certificado = certificado;
            this.pastaTemp = pastaTemp;
            this.empresa = empresa;
            // A null PIN becomes empty, so the Length test at 352 cannot throw.
            this.pin = pin ?? string.Empty;
        }

        public bool TestarProvider(CertProviders providers)
        {
            // A missing certificate throws rather than returning false.
            if (certificado == null) throw new Exception("Certificado não encontrado nesta estação!");
            // The PIN is applied only when one was given and the key sits on a device. It replaces
            // the certificate's PrivateKey before GetRSAPrivateKey reads it.
            if (pin.Length > 0 && certificado.IsA3()) certificado.SetPinPrivateKey(pin);

            var doc = new XmlDocument();
            doc.LoadXml("<teste Id=\"teste\"><CNPJ>" + (empresa == null ? string.Empty : empresa.cpfCnpj) + "</CNPJ></teste>");
            var assinatura = new SignedXml(doc) { SigningKey = certificado.GetRSAPrivateKey() };
            // An empty URI references the whole document. The enveloped transform leaves the
            // Signature element out of the digest, so appending it at 363 does not break the
            // check.
            var referencia = new Reference(string.Empty);
            referencia.AddTransform(new XmlDsigEnvelopedSignatureTransform());
            assinatura.AddReference(referencia);
            assinatura.KeyInfo = new KeyInfo();
            assinatura.KeyInfo.AddClause(new KeyInfoX509Data(certificado));
            assinatura.ComputeSignature();
            // GetXml returns an element owned by another XmlDocument, so it must be imported
            // before it can be appended here.
            doc.DocumentElement.AppendChild(doc.ImportNode(assinatura.GetXml(), true));

            // The check uses a fresh SignedXml loaded from the Signature now inside the document.
            var conferencia = new SignedXml(doc);
            conferencia.LoadXml((XmlElement)doc.GetElementsByTagName("Signature")[0]);
            Directory.CreateDirectory(pastaTemp);
            // The file is saved before the check, so it is written even when the signature fails.
            doc.Save(Path.Combine(pastaTemp, "TesteAssinatura.xml"));
            // With verifySignatureOnly true, only the signature is checked with the certificate's
            // public key; the certificate chain is not validated.
            return conferencia.CheckSignature(certificado, true);
        }
    }

    public static class clsX509Certificate2Extension
    {
        /// <summary>A3: a chave privada está num dispositivo (cartão ou token).</summary>
        public static bool IsA3(this X509Certificate2 certificado)
        {
            try
            {
                // A key that is not a CSP key gives null and so false; an exception while reading
                // the key also ends in false.
                var chave = certificado == null ? null : certificado.PrivateKey as ICspAsymmetricAlgorithm;
                return chave != null && chave.CspKeyContainerInfo.HardwareDevice;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Passa o PIN ao provedor da chave do A3, para que ele não o peça na assinatura.</summary>
        public static void SetPinPrivateKey(this X509Certificate2 certificado, string pin)
        {
            // The cast requires a CSP key; TestarProvider calls this only after IsA3 returned
            // true.
            var info = ((ICspAsymmetricAlgorithm)certificado.PrivateKey).CspKeyContainerInfo;
            var senha = new SecureString();
            foreach (char c in pin) senha.AppendChar(c);
            // Opens the same key container with the PIN set and NoPrompt, so the provider does not
            // show its own PIN dialog.
            var csp = new CspParameters(info.ProviderType, info.ProviderName, info.KeyContainerName) { KeyPassword = senha, Flags = CspProviderFlags.NoPrompt };
            certificado.PrivateKey = new RSACryptoServiceProvider(csp);
        }
    }
}
