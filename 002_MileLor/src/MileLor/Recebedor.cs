/*
 * Writes the inherited party fields as a <receb> XML fragment, nesting the address fields in
 * <enderReceb>, and reads them back from a node using the same element names. GeraXml skips empty
 * strings and a zero cMun, and it returns an empty string when nothing was written.
 */
using System.Linq;
using System.Text;

namespace MileLor
{
    public class Recebedor : Emitente
    {
		public Recebedor():base()
		{
			// Starting with empty strings rather than nulls keeps the .Length checks in GeraXml
			// from throwing.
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
				// Length decides the tag: exactly 14 characters gives <CNPJ>, and any other
				// non-empty length gives <CPF>.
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
				vXml.Append("<fone>" + AjustaTextos(NFeDllv2.Apoio.Fn.RemoveChar(fone), 12) + "</fone>");


			StringBuilder vEnder = new StringBuilder();
			if (xLgr.Length > 0)
				vEnder.Append("<xLgr>" + AjustaTextos(xLgr, 60) + "</xLgr>");
			if (nro.Length > 0)
				vEnder.Append("<nro>" + AjustaTextos(nro, 60) + "</nro>");
			if (xCpl.Length > 0)
				vEnder.Append("<xCpl>" + AjustaTextos(xCpl, 60) + "</xCpl>");
			if (xBairro.Length > 0)
				vEnder.Append("<xBairro>" + AjustaTextos(xBairro, 60) + "</xBairro>");
			if (cMun != 0)
				vEnder.Append("<cMun>" + cMun.ToString() + "</cMun>");
			if (xMun.Length > 0)
				vEnder.Append("<xMun>" + AjustaTextos(xMun, 60) + "</xMun>");
			if (!string.IsNullOrEmpty(CEP))
				vEnder.Append("<CEP>" + CEP + "</CEP>");
			if (UF.Length > 0)
				vEnder.Append("<UF>" + UF + "</UF>");

			// No <enderReceb> group is written when every address field is empty.
			if (vEnder.ToString().Length > 0)
			{
				vXml.Append("<enderReceb>");
				vXml.Append(vEnder.ToString());
				vXml.Append("</enderReceb>");
			}



			if (email.Length > 0)
				vXml.Append("<email>" + AjustaTextos(email, 60) + "</email>");

			// An empty string, not an empty <receb> element, is returned when no field had data.
			if (vXml.ToString().Length > 0)
				return ("<receb>" + vXml.ToString() + "</receb>");
			else
				return string.Empty;
		}

		public override void ReadXmlNode(System.Xml.XmlNode node)
		{
			CNPJ = LerElementoXml(node, "CNPJ");
			// When CNPJ is absent, the CPF value is stored in CNPJ, and GeraXml later picks the
			// tag from its length.
			if (string.IsNullOrEmpty(CNPJ))
				CNPJ = LerElementoXml(node, "CPF");
			IE = LerElementoXml(node, "IE");
			xNome = LerElementoXml(node, "xNome");
			xFant = LerElementoXml(node, "xFant");
			fone = LerElementoXml(node, "fone");
			email = LerElementoXml(node, "email");

			foreach (System.Xml.XmlNode vNode in node.ChildNodes)
			{
				// Address fields are set only from an enderReceb child. Without one they keep
				// their prior values, and if there are several such children the last one wins.
				if (vNode.Name == "enderReceb")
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
