/*
 * Builds the <exped> XML fragment from the party fields inherited from Emitente and loads those
 * fields back from a node. Output order is document id, IE, names, phone, the <enderExped> address
 * group and then email, and there is no ISUF element. Empty strings and a zero cMun are skipped,
 * and ReadXmlNode looks for the same element names that GeraXml writes.
 */
using System.Linq;
using System.Text;

namespace MileLor
{
    /// <summary>
    /// Informa os dados do Expedidor do despacho de transporte
    /// </summary>
    public class Expedidor : MileLor.Emitente
    {
		public Expedidor():base()
		{
			// Each string is set to empty rather than left null, because GeraXml reads .Length on
			// all of them except CEP, which is tested with IsNullOrEmpty.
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

		public override string GeraXml()
        {
            StringBuilder vXml = new StringBuilder();

            if (CNPJ.Length > 0)
            {
                // A 14-character value is written as <CNPJ>. Every other non-empty value, for
                // example an 11-digit one, is written as <CPF> with a limit of 11.
                if (CNPJ.Length == 14)
                    vXml.Append("<CNPJ>" + AjustaTextos(CNPJ, 14) + "</CNPJ>");
                else
                    vXml.Append("<CPF>" + AjustaTextos(CNPJ, 11) + "</CPF>");
            }

            if (IE.Length > 0)
                vXml.Append("<IE>" + AjustaTextos(IE, 14) + "</IE>");
            if (xNome.Length > 0)
                vXml.Append("<xNome>" + AjustaTextos(xNome, 60) + "</xNome>");
            if (xFant.Length > 0)
                vXml.Append("<xFant>" + AjustaTextos(xFant, 60) + "</xFant>");
            if (fone.Length > 0)
                vXml.Append("<fone>" +AjustaTextos(NFeDllv2.Apoio.Fn.RemoveChar(fone), 12) + "</fone>");


            StringBuilder vEnder = new StringBuilder();
            if (xLgr.Length > 0)
                vEnder.Append("<xLgr>" + AjustaTextos(xLgr, 60) + "</xLgr>");
            if (nro.Length > 0)
                vEnder.Append("<nro>" + AjustaTextos(nro, 60) + "</nro>");
            if (xCpl.Length > 0)
                vEnder.Append("<xCpl>" + AjustaTextos(xCpl, 60) + "</xCpl>");
            if (xBairro.Length > 0)
                vEnder.Append("<xBairro>" + AjustaTextos(xBairro, 60) + "</xBairro>");
            // A cMun of 0 is treated as absent and produces no element.
            if (cMun != 0)
                vEnder.Append("<cMun>" + cMun.ToString() + "</cMun>");
            if (xMun.Length > 0)
                vEnder.Append("<xMun>" + AjustaTextos(xMun, 60) + "</xMun>");
            if (!string.IsNullOrEmpty(CEP))
                vEnder.Append("<CEP>" + CEP.ToString() + "</CEP>");
            if (UF.Length > 0)
                vEnder.Append("<UF>" + UF + "</UF>");

            // Address elements are collected separately so the <enderExped> wrapper is written
            // only when at least one of them is present.
            if (vEnder.ToString().Length > 0)
            {
                vXml.Append("<enderExped>");
                vXml.Append(vEnder);
                vXml.Append("</enderExped>");
            }



            if (email.Length > 0)
                vXml.Append("<email>" + AjustaTextos(email, 60) + "</email>");
   
            // An expedidor with every field empty yields an empty string instead of an empty
            // <exped> element.
            if (vXml.ToString().Length > 0)
                return ("<exped>" + vXml.ToString() + "</exped>");
            else
                return string.Empty;
        }

        public override void ReadXmlNode(System.Xml.XmlNode node)
        {
            CNPJ = LerElementoXml(node, "CNPJ");
            // When no CNPJ element is found, the CPF is read into the CNPJ property, so one
            // property holds either document.
            if (string.IsNullOrEmpty(CNPJ))
                CNPJ = LerElementoXml(node, "CPF");
            IE = LerElementoXml(node, "IE");
            xNome = LerElementoXml(node, "xNome");
            xFant = LerElementoXml(node, "xFant");
            fone = LerElementoXml(node, "fone");
            email = LerElementoXml(node, "email");

            foreach (System.Xml.XmlNode vNode in node.ChildNodes)
            {
                // Address fields are assigned only inside an enderExped child. If none is present
                // they keep their earlier values, and if several are present the last one read
                // wins.
                if (vNode.Name == "enderExped")
                {
                    xLgr = LerElementoXml(vNode, "xLgr");
                    nro = LerElementoXml(vNode, "nro");
                    xCpl = LerElementoXml(vNode, "xCpl");
                    xBairro = LerElementoXml(vNode, "xBairro");
                    cMun = NFeDllv2.Apoio.Fn.CInt(LerElementoXml(vNode, "cMun"));
                    xMun = LerElementoXml(vNode, "xMun");
                    CEP = NFeDllv2.Apoio.Fn.SetTexto(LerElementoXml(vNode, "CEP"));
                    UF = LerElementoXml(vNode, "UF");
                }
            }
        }
    }
}
