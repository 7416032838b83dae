/*
 * Holds the issuer's identification and address and writes them as an emit element with a nested
 * enderEmit block. GeraXml adds each text field only when it is non-empty, passing most of them
 * through AjustaTextos with a per-field number, and skips cMun when it is zero. ReadXmlNode reads
 * the identification fields from the node itself and the address fields from its enderEmit child.
 */
using System.Text;
using System.Xml;
using Apoio = NFeDllv2.Apoio;

namespace MileLor
{
    [System.Serializable]
    public class Emitente : DocumentoXml
    {
        /// <summary>
        /// Cnpj do emitente
        /// </summary>
        public string CNPJ { get; set; }

        public string IE { get; set; }

        public int CodUF = 0;

        /// <summary>
        /// Razão social
        /// </summary>
        public string xNome { get; set; }

        public string xFant { get; set; }
        public string xLgr { get; set; }

        /// <summary>
        /// Número do endereço
        /// </summary>
        public string nro { get; set; }

        public string xCpl { get; set; }
        public string xBairro { get; set; }

        /// <summary>
        /// Código do município
        /// </summary>
        public int cMun { get; set; }
        public string xMun { get; set; }
        public string CEP { get; set; }
        public string UF { get; set; }
        public string fone { get; set; }
        public string email { get; set; }

        /// <summary>
        /// Every string starts empty rather than null. GeraXml relies on this because it reads
        /// .Length on each one, so a string property later set to null would throw there.
        /// </summary>
        public Emitente()
            : base()
        {
            this.CNPJ = string.Empty;
            this.IE = string.Empty;
            this.xNome = string.Empty;
            this.xFant = string.Empty;

            this.xLgr = string.Empty;
            this.nro = string.Empty;
            this.xCpl = string.Empty;
            this.xBairro = string.Empty;
            this.cMun = 0;
            this.xMun = string.Empty;
            this.CEP = string.Empty;
            this.UF = string.Empty;
            this.fone = string.Empty;
            this.email = string.Empty;
        }

        /// <summary>
        /// Método para retornar o XML do documento
        /// </summary>
        /// <returns></returns>
        public override string GeraXml()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("<emit>");

            // Empty fields are left out entirely instead of writing an empty tag. For example,
            // with CNPJ set and IE empty, the output has <CNPJ> but no <IE>.
            if (CNPJ.Length > 0)
                sb.Append("<CNPJ>" + AjustaTextos(CNPJ,14) + "</CNPJ>");

            if (IE.Length > 0)
                sb.Append("<IE>" + AjustaTextos(IE ,14)+ "</IE>");

            if (xNome.Length > 0)
                sb.Append("<xNome>" + AjustaTextos(xNome, 60) + "</xNome>");


            if (xFant.Length > 0)
                sb.Append("<xFant>" + AjustaTextos(xFant, 60) + "</xFant>");

            // enderEmit is always written, even when every address field is empty, giving
            // <enderEmit></enderEmit>.
            sb.Append("<enderEmit>");

            if (xLgr.Length > 0)
                sb.Append("<xLgr>" + AjustaTextos(xLgr, 60) + "</xLgr>");

            if (nro.Length > 0)
                sb.Append("<nro>" + AjustaTextos(nro, 60) + "</nro>");

            if (xCpl.Length > 0)
                sb.Append("<xCpl>" + AjustaTextos(xCpl , 60) + "</xCpl>");
            if (xBairro.Length > 0)
                sb.Append("<xBairro>" + AjustaTextos(xBairro, 60) + "</xBairro>");

            // cMun is an int, so 0 stands for not set and the element is omitted.
            if (cMun != 0)
                sb.Append("<cMun>" + cMun.ToString() + "</cMun>");
            if (xMun.Length > 0)
                sb.Append("<xMun>" + AjustaTextos(xMun, 60) + "</xMun>");

            // CEP is checked with IsNullOrEmpty and, like UF, is appended without AjustaTextos.
            if (!string.IsNullOrEmpty(CEP))
                sb.Append("<CEP>" + CEP + "</CEP>");
            if (UF.Length > 0)
                sb.Append("<UF>" + UF + "</UF>");

            // fone passes 12 to AjustaTextos, while the other AjustaTextos calls in this block
            // pass 60.
            if (fone.Length > 0)
                sb.Append("<fone>" + AjustaTextos(fone, 12) + "</fone>");

            if (email.Length > 0)
                sb.Append("<email>" + AjustaTextos(email, 60) + "</email>");

            sb.Append("</enderEmit>");

            sb.Append("</emit>");

            return sb.ToString();

        }

        public override void ReadXmlNode(XmlNode node)
        {
            // These four fields are read from the emit node itself; the loop below handles the
            // address.
            this.CNPJ = this.LerElementoXml(node, "CNPJ");
            this.IE = this.LerElementoXml(node, "IE");
            this.xNome = this.LerElementoXml(node, "xNome");
            this.xFant = this.LerElementoXml(node,  "xFant");
            foreach (XmlNode node1 in node.ChildNodes)
            {
                // Matched on Name, which includes any namespace prefix, so only an unprefixed
                // enderEmit child is read. When no such child exists, the address fields keep
                // their previous values.
                if (node1.Name == "enderEmit")
                {
                    xLgr = this.LerElementoXml(node1, "xLgr");
                    nro = this.LerElementoXml(node1, "nro");
                    xCpl = this.LerElementoXml(node1, "xCpl");
                    xBairro = this.LerElementoXml(node1, "xBairro");
                    cMun = Apoio.Fn.CInt(this.LerElementoXml(node1, "cMun"));
                    xMun = this.LerElementoXml(node1, "xMun");
                    // Of all the fields, only CEP is passed through Apoio.Fn.SetTexto after being
                    // read.
                    CEP = Apoio.Fn.SetTexto(LerElementoXml(node1, "CEP"));
                    UF = this.LerElementoXml(node1, "UF");
                    fone = this.LerElementoXml(node1, "fone");
                    email = this.LerElementoXml(node1, "email");
                }
            }
        }

    }
}
