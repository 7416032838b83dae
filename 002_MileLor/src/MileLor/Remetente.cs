/*
 * Writes and reads the sender group rem, using the identity and address fields inherited from
 * Emitente. GeraXml emits identity, name and phone first. It then adds an enderReme block, built
 * separately and included only when at least one address field is present, and finally the email.
 * It returns an empty string when no field produced output, so a caller can leave the group out.
 * ReadXmlNode reverses this: it takes the identity number from CNPJ or, failing that, from CPF,
 * and reads the address fields from the enderReme child.
 */
using NFeDllv2.Apoio;
using System.Linq;
using System.Text;
using System.Xml;

namespace MileLor
{
    /// <summary>
    /// Informacoes de Identificação - Corresponstade a identificação do emitente do CTe
    /// Tag Rem
    /// </summary>
    public class Remetente : Emitente
    {
        /// <summary>
        /// Every string field starts empty and cMun starts at zero, so GeraXml can test Length and
        /// compare with zero without null checks.
        /// </summary>
        public Remetente()
        {
            CNPJ = string.Empty;
            IE = string.Empty;
            xNome = string.Empty;
            xFant = string.Empty;
            xLgr = string.Empty;
            nro = string.Empty;
            xCpl = string.Empty;
            xBairro = string.Empty;
            cMun = 0;
            xMun = string.Empty;
            CEP = string.Empty;
            UF = string.Empty;
            fone = string.Empty;
            email = string.Empty;
        }
        /// <summary>
        /// Gera a tag do Remetente
        /// </summary>
        /// <returns>string tag remetente</returns>
        public override string GeraXml()
        {
            StringBuilder texto = new StringBuilder();
            if (CNPJ.Length > 0)
            {
                // The one CNPJ field holds both document kinds: a value of exactly 14 characters
                // is written as CNPJ, and any other non-empty length is written as CPF with an
                // AjustaTextos limit of 11.
                if (CNPJ.Length == 14)
                    texto.Append("<CNPJ>" + AjustaTextos(CNPJ, 14) + "</CNPJ>");
                else
                    texto.Append("<CPF>" + AjustaTextos(CNPJ, 11) + "</CPF>");
            }
            if (IE.Length > 0)
                texto.Append("<IE>" + AjustaTextos(IE, 14) + "</IE>");
            if (xNome.Length > 0)
                texto.Append("<xNome>" + AjustaTextos(xNome, 60) + "</xNome>");
            if (xFant.Length > 0)
                texto.Append("<xFant>" + AjustaTextos(xFant, 60) + "</xFant>");
            if (fone.Length > 0)
                texto.Append("<fone>" + AjustaTextos(fone.RemoveChar(), 12) + "</fone>");
            // The address is gathered in its own builder so the enderReme wrapper can be left out
            // when every address field is empty.
            StringBuilder enderDestino = new StringBuilder();

            if (xLgr.Length > 0)
                enderDestino.Append("<xLgr>" + AjustaTextos(xLgr, 60) + "</xLgr>");

            if (nro.Length > 0)
                enderDestino.Append("<nro>" + AjustaTextos(nro, 60) + "</nro>");

            if (xCpl.Length > 0)
                enderDestino.Append("<xCpl>" + AjustaTextos(xCpl, 60) + "</xCpl>");

            if (xBairro.Length > 0)
                enderDestino.Append("<xBairro>" + AjustaTextos(xBairro, 60) + "</xBairro>");

            if (cMun != 0)
                enderDestino.Append("<cMun>" + cMun.ToString() + "</cMun>");

            if (xMun.Length > 0)
                enderDestino.Append("<xMun>" + AjustaTextos(xMun, 60) + "</xMun>");

            // CEP is written as stored, without AjustaTextos, and unlike the other fields it is
            // checked for null as well as empty.
            if (!string.IsNullOrEmpty(CEP))
                enderDestino.Append("<CEP>" + CEP + "</CEP>");

            if (UF.Length > 0)
                enderDestino.Append("<UF>" + UF + "</UF>");

            if (enderDestino.ToString().Length > 0)
            {
                texto.Append("<enderReme>");
                texto.Append(enderDestino.ToString());
                texto.Append("</enderReme>");
            }
            if (email.Length > 0)
                texto.Append("<email>" + AjustaTextos(email, 60) + "</email>");
            if (texto.ToString().Length > 0)
                return "<rem>" + texto.ToString() + "</rem>";
            else
                return string.Empty;
        }

        public override void ReadXmlNode(XmlNode node)
        {
            // The CNPJ element is read first; when it is absent the CPF element fills the same field.
            CNPJ = LerElementoXml(node, "CNPJ");
            // An empty or absent CNPJ falls back to CPF, so after reading, the field holds
            // whichever identity number the node carried.
            if (string.IsNullOrEmpty(CNPJ))
                CNPJ = LerElementoXml(node, "CPF");
            IE = LerElementoXml(node, "IE");
            xNome = LerElementoXml(node, "xNome");
            xFant = LerElementoXml(node, "xFant");
            fone = LerElementoXml(node, "fone");
            email = LerElementoXml(node, "email");
            // Address fields are assigned only when an enderReme child exists; without one, they
            // keep the values they held before this call.
            foreach (XmlNode df in node.ChildNodes)
            {
                if (df.Name == "enderReme")
                {
                    xLgr = LerElementoXml(df, "xLgr");
                    nro = LerElementoXml(df, "nro");
                    xCpl = LerElementoXml(df, "xCpl");
                    xBairro = LerElementoXml(df, "xBairro");
                    cMun = LerElementoXml(df, "cMun").CInt();
                    xMun = LerElementoXml(df, "xMun");
                    CEP = LerElementoXml(df, "CEP").SetTexto(); ;
                    UF = LerElementoXml(df, "UF");
                }
            }
        }
    }
}
