/*
 * Holds one CPF or CNPJ number and writes it as an autXML element. The child tag, CNPJ or CPF,
 * depends on the length of the value after Apoio.Fn.RemoveChar, and ReadXmlNode reads the number
 * back from either tag. ToString returns the cleaned, upper-cased number, and Equals compares two
 * instances through ToString, so instances whose RemoveChar results match case-insensitively count
 * as equal.
 */
using System;
using System.Text;
using System.Xml;
using Apoio = NFeDllv2.Apoio;

namespace MileLor
{
    public class AutXML : DocumentoXml
    {
        public AutXML()
            : base()
        {
            this.CpfCnpj = string.Empty;
        }

        #region Variaveis

        public string CpfCnpj { get; set; }

        #endregion Fim Variaveis

        /// <summary>
        /// Método para retornar o XML do documento
        /// </summary>
        /// <returns></returns>
        public override string GeraXml()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("<autXML>");
            // A cleaned value of exactly 14 characters is written as CNPJ and any other length
            // falls to the CPF branch. For example, a 14-character result gives <CNPJ> and an
            // 11-character one gives <CPF>.
            if (Apoio.Fn.RemoveChar(this.CpfCnpj).Length == 14)
                sb.Append("<CNPJ>" + Apoio.Fn.RemoveChar(this.CpfCnpj) + "</CNPJ>");
            else
                sb.Append("<CPF>" + Apoio.Fn.RemoveChar(this.CpfCnpj) + "</CPF>");
            sb.Append("</autXML>");

            return sb.ToString();
        }


        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            else
                if (obj is AutXML)
                {
                    AutXML cnpj = (AutXML)obj;
                    // Both sides go through ToString, which returns empty for a null or empty
                    // CpfCnpj, so two instances with no number compare equal.
                    return this.ToString().ToUpper().Equals(cnpj.ToString().ToUpper());
                }
                else
                {
                    return false;
                }
        }

        public override string ToString()
        {
            try
            {
                // A null or empty value returns empty before RemoveChar is called, and any
                // exception raised while cleaning also yields empty instead of propagating.
                if (string.IsNullOrEmpty(this.CpfCnpj))
                    return string.Empty;

                return Apoio.Fn.RemoveChar(this.CpfCnpj).ToUpper();
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// M&eacute;todo para ler
        /// </summary>
        /// <param name="node"></param>
        public override void ReadXmlNode(XmlNode node)
        {
            // Lookup order is CNPJ then CPF through LerNodeInfoProt over the child nodes. Only if
            // both give nothing does it try CNPJ then CPF again through LerElementoXml on the node
            // itself, and the first non-empty result wins.
            this.CpfCnpj = this.LerNodeInfoProt(node.ChildNodes, "CNPJ");
            if (this.CpfCnpj.Length == 0)
                this.CpfCnpj = this.LerNodeInfoProt(node.ChildNodes, "CPF");

            if (this.CpfCnpj.Length == 0)
            {
                this.CpfCnpj = this.LerElementoXml(node, "CNPJ");
                if (this.CpfCnpj.Length == 0)
                    this.CpfCnpj = this.LerElementoXml(node, "CPF");
            }


        }
    }
}
