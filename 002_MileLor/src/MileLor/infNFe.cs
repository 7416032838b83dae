/*
 * Represents an NF-e reference inside an unloading municipality: its access key in chNFe, an
 * optional SegCodBarra and the linked transport units, all under the element named by Tag. The
 * output order is chNFe, then SegCodBarra when non-empty, then the XML of each InfUnidTransp.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace MileLor
{
    public class infNFe : InfoDocumentos
    {

        public string SegCodBarra { get; set; }

        public infNFe()
            : base()
        {
            // Tag supplies both the opening and closing element name, so changing it renames the
            // wrapper on output. MunDescarga still creates this class only for children named
            // infNFe.
            this.Tag = "infNFe";
            this.Chave = string.Empty;
            this.infUnidTransp = new List<InfUnidTransp>();
            this.SegCodBarra = string.Empty;
        }


        /// <summary>
        /// Método para retornar o XML do documento
        /// </summary>
        /// <returns></returns>
        public override string GeraXml()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<" + this.Tag + ">");

            sb.Append("<chNFe>" + this.Chave + "</chNFe>");

            if (this.SegCodBarra.Length > 0)
                sb.Append("<SegCodBarra>" + this.SegCodBarra + "</SegCodBarra>");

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
            // The base call fills infUnidTransp from the children, appending to the list made in
            // the constructor, so reading twice repeats the units.
            base.ReadXmlNode(node);
            
            this.Chave = this.LerElementoXml(node, "chNFe");
            this.SegCodBarra = this.LerElementoXml(node, "SegCodBarra");
        }
    }
}
