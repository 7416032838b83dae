/*
 * Represents a referenced MDF-e inside an unloading municipality, holding only its key in chMDFe
 * and its transport units. The constructor sets Tag and creates the unit list, the base
 * ReadXmlNode fills that list from infUnidTransp children, and this class then reads the key.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace MileLor
{
    public class infMDFeTransp : InfoDocumentos
    {
        public infMDFeTransp()
            : base()
        {
            this.Tag = "infMDFeTransp";
            this.Chave = string.Empty;
            // Created here because InfoDocumentos.ReadXmlNode appends to this list.
            this.infUnidTransp = new List<InfUnidTransp>();
        }

      

        /// <summary>
        /// Método para retornar o XML do documento
        /// </summary>
        /// <returns></returns>
        public override string GeraXml()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<" + this.Tag + ">");
            // The key is written even when empty, followed by each transport unit's own XML in
            // list order.
            sb.Append("<chMDFe>" + this.Chave + "</chMDFe>");

            foreach (InfUnidTransp transp in infUnidTransp)
                sb.Append(transp.GeraXml());

            sb.Append("</" + this.Tag + ">");
            return sb.ToString();
        }

        /// <summary>
        /// M&eacute;todo para ler
        /// </summary>
        /// <param name="node"></param>
        public override void ReadXmlNode(XmlNode node)
        {
            base.ReadXmlNode(node);
            this.Chave = this.LerElementoXml(node, "chMDFe");
        }
    }
}
