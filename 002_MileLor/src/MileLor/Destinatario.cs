/*
 * Turns the party fields inherited from Emitente into a <dest> XML fragment and reads them back
 * from a parsed node. GeraXml writes identity and contact elements, then ISUF, then an <enderDest>
 * address group, then email, skipping each empty field; ReadXmlNode fills the same fields and
 * takes address values from the enderDest child.
 */
using System.Linq;
using System.Text;

namespace MileLor
{
    public class Destinatario : Emitente
    {
		public Destinatario():base()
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
			ISUF = 0;
		}

		/// <summary>
		/// Written only when greater than zero, so the default 0 produces no ISUF element.
		/// </summary>
		public int ISUF { get; set; }

		public override string GeraXml()
		{
			StringBuilder vXml = new StringBuilder();

			if (CNPJ.Length > 0)
			{
				// The tag follows the length only: 14 characters give <CNPJ>, and any other
				// non-empty length, such as 11, gives <CPF>.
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

			if (ISUF > 0)
				vXml.Append("<ISUF>" + ISUF.ToString() + "</ISUF>");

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

			// The wrapper is added only if some address field produced an element, so an all-empty
			// address leaves no empty <enderDest> group.
			if (vEnder.ToString().Length > 0)
			{
				vXml.Append("<enderDest>");
				vXml.Append(vEnder.ToString());
				vXml.Append("</enderDest>");
			}



			if (email.Length > 0)
				vXml.Append("<email>" + AjustaTextos(email, 60) + "</email>");

			// With no field filled, the result is an empty string rather than an empty <dest>
			// element.
			if (vXml.ToString().Length > 0)
				return ("<dest>" + vXml.ToString() + "</dest>");
			else
				return string.Empty;
		}

		public override void ReadXmlNode(System.Xml.XmlNode node)
		{
			CNPJ = LerElementoXml(node, "CNPJ");
			// A CPF is stored in the same CNPJ property, and its length sends it back to the <CPF>
			// tag when GeraXml runs again.
			if (string.IsNullOrEmpty(CNPJ))
				CNPJ = LerElementoXml(node, "CPF");
			IE = LerElementoXml(node, "IE");
			xNome = LerElementoXml(node, "xNome");
			xFant = LerElementoXml(node, "xFant");
			fone = LerElementoXml(node, "fone");
			email = LerElementoXml(node, "email");
			ISUF = NFeDllv2.Apoio.Fn.CInt(LerElementoXml(node, "ISUF"));

			foreach (System.Xml.XmlNode vNode in node.ChildNodes)
			{
				// Address fields change only when an enderDest child exists. Without one they keep
				// their prior values, and with several such children the last one read wins.
				if (vNode.Name == "enderDest")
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
