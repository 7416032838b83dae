/*
 * Signs the pending inf* elements of a document, then checks it against the XSD chosen by its root
 * element and against every XML signature it holds. ValidarAssinarXML runs load, sign and validate
 * in that order, saves the signed copy only when no error text results, and always writes a
 * Validacao result file. ValidarArqXML only loads and validates. Both turn exceptions into the
 * message they return or write, and signing needs Emp.X509Certificado to be set beforehand.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;
using System.Xml.Schema;
using NFe.Settings;
using NFeDllv2.Apoio;

namespace NFe.Validate
{
    /// <summary>
    /// Assina (XML-DSig envelopada, RSA-SHA1, C14N, Reference URI="#Id") e valida os documentos
    /// contra os schemas da pasta PastaSchemas.
    /// </summary>
    public class ValidarXML
    {
        /// <summary>Schema de cada elemento raiz, relativo a PastaSchemas.</summary>
        private static readonly Dictionary<string, string> Schemas = new Dictionary<string, string>
        {
            { "NFe", "nfe_v4.00.xsd" },
            { "MDFe", "MDFe\\mdfe_v3.00.xsd" }
        };

        public ValidarXML(string arquivo, Empresa emp)
        {
            Emp = emp;
        }

        private Empresa Emp { get; set; }

        /// <summary>
        /// Assina e valida o arquivo. Se estiver certo grava o assinado em PastaValidado com o mesmo
        /// nome; o resultado vai em &lt;nome&gt;-ret.xml na pasta de retorno (elemento Validacao).
        /// </summary>
        public void ValidarAssinarXML(string arquivo)
        {
            string nome = Fn.ExtrairNomeArq(arquivo, ".xml");
            string mensagem;
            try
            {
                XmlDocument doc = Carregar(arquivo);
                // Signing runs before validation so the new Signature elements are verified as
                // well. If an element is pending and no certificate is configured, this throws,
                // and the exception's message ends up in the result file.
                AssinarPendentes(doc, Emp.X509Certificado);
                mensagem = Validar(doc);
                if (mensagem.Length == 0)
                {
                    Directory.CreateDirectory(Emp.Pastas.PastaValidado);
                    doc.Save(Emp.Pastas.PastaValidado + "\\" + nome + ".xml");
                    mensagem = "Assinado e validado com sucesso";
                }
            }
            catch (Exception ex)
            {
                mensagem = ex.Message;
            }

            XmlDocument ret = new XmlDocument();
            XmlElement validacao = ret.CreateElement("Validacao");
            // cStat is derived from the message text: it is "1" only when the text starts with
            // "Assinado", as the success text does. It is "2" for schema errors, signature errors
            // or any exception message.
            validacao.AppendChild(ret.CreateElement("cStat")).InnerText = mensagem.StartsWith("Assinado") ? "1" : "2";
            validacao.AppendChild(ret.CreateElement("xMotivo")).InnerText = mensagem;
            ret.AppendChild(validacao);
            Directory.CreateDirectory(Emp.Pastas.PastaXmlRetorno);
            ret.Save(Emp.Pastas.PastaXmlRetorno + "\\" + nome + "-ret.xml");
        }

        /// <summary>Devolve "" se o arquivo é válido; senão os erros de schema e de assinatura.</summary>
        public string ValidarArqXML(string arquivo)
        {
            try
            {
                return Validar(Carregar(arquivo));
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        internal string Validar(XmlDocument doc)
        {
            string schema;
            // The schema is picked by the root's local name, so its namespace plays no part. Any
            // root not in Schemas returns a message instead of throwing.
            if (!Schemas.TryGetValue(doc.DocumentElement.LocalName, out schema))
                return "Não há schema para validar o elemento " + doc.DocumentElement.LocalName;

            List<string> erros = new List<string>();
            XmlSchemaSet set = new XmlSchemaSet();
            // With a null target namespace, the set takes the namespace from the schema file
            // itself. A missing file throws, and the caller turns that into its message.
            set.Add(null, Emp.Pastas.PastaSchemas + "\\" + schema);
            doc.Schemas = set;
            // Because a handler is supplied, Validate reports errors and warnings through it
            // instead of throwing, so every problem is collected in one pass.
            doc.Validate((s, e) => erros.Add(e.Message));

            // The matches are copied to a list first. Each signature is verified with the key
            // carried in its own KeyInfo, so this checks that the signed content is intact, not
            // who signed it.
            foreach (XmlElement assinatura in doc.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl).Cast<XmlElement>().ToList())
            {
                SignedXml signed = new SignedXml(doc);
                signed.LoadXml(assinatura);
                if (!signed.CheckSignature())
                    erros.Add("Assinatura digital inválida em " + assinatura.ParentNode.LocalName);
            }
            return string.Join(Fn.VbCrLf, erros);
        }

        internal static XmlDocument Carregar(string arquivo)
        {
            // Whitespace is kept because signature digests cover the exact text. Dropping it would
            // make signed documents fail CheckSignature.
            XmlDocument doc = new XmlDocument { PreserveWhitespace = true };
            doc.Load(arquivo);
            return doc;
        }

        /// <summary>
        /// Assina cada infNFe, infMDFe, infEvento e infInut com Id cujo pai ainda não tem Signature.
        /// Devolve true se assinou algum.
        /// </summary>
        internal static bool AssinarPendentes(XmlDocument doc, X509Certificate2 certificado)
        {
            bool assinou = false;
            foreach (string tag in new[] { "infNFe", "infMDFe", "infEvento", "infInut" })
            {
                // The matches are copied because appending Signature nodes changes the document
                // during the loop. Matching is by qualified tag name.
                foreach (XmlElement elemento in doc.GetElementsByTagName(tag).Cast<XmlElement>().ToList())
                {
                    // An element without Id cannot be referenced. A Signature already next to it
                    // means it was signed earlier, so running this twice adds no second signature.
                    if (!elemento.HasAttribute("Id") || elemento.ParentNode["Signature", SignedXml.XmlDsigNamespaceUrl] != null)
                        continue;
                    // The certificate is demanded only when something is pending, so a document
                    // that is already fully signed passes even with no certificate.
                    if (certificado == null)
                        throw new Exception("Certificado digital não configurado para assinar o " + tag);

                    SignedXml signed = new SignedXml(doc) { SigningKey = certificado.GetRSAPrivateKey() };
                    signed.SignedInfo.CanonicalizationMethod = SignedXml.XmlDsigC14NTransformUrl;
                    signed.SignedInfo.SignatureMethod = SignedXml.XmlDsigRSASHA1Url;
                    // The reference points at the Id. The enveloped transform leaves the Signature
                    // itself out of the digest, and C14N then canonicalizes the referenced
                    // content.
                    Reference referencia = new Reference("#" + elemento.GetAttribute("Id")) { DigestMethod = SignedXml.XmlDsigSHA1Url };
                    referencia.AddTransform(new XmlDsigEnvelopedSignatureTransform());
                    referencia.AddTransform(new XmlDsigC14NTransform());
                    signed.AddReference(referencia);
                    signed.KeyInfo = new KeyInfo();
                    signed.KeyInfo.AddClause(new KeyInfoX509Data(certificado));
                    signed.ComputeSignature();
                    // GetXml builds the Signature in a separate document, so it is imported first
                    // and then appended as the last child of the signed element's parent.
                    elemento.ParentNode.AppendChild(doc.ImportNode(signed.GetXml(), true));
                    assinou = true;
                }
            }
            return assinou;
        }
    }
}
