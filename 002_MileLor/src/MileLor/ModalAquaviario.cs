/*
 * Produces the waterway modal block as a fixed string: an aquav element in the document namespace
 * holding one constant RNTRC value, with version 1.00.
 */
using System.Linq;
using System.Text;

namespace MileLor
{
    public class ModalAquaviario : DocumentoXml
    {
        public ModalAquaviario()
        {
            Versao = "1.00";
        }

        public override string GeraXml()
        {
            StringBuilder xml = new StringBuilder();
            xml.Append("<aquav xmlns=\"http://www.portalfiscal.inf.br/mdfe\">");
            xml.Append("<RNTRC>RNTRC1</RNTRC>");
            xml.Append("</aquav>");
            return xml.ToString();
        }
    }
}
