/*
 * Represents a CT-e reference inside an unloading municipality: its access key, an optional
 * SegCodBarra value and the transport units linked to it, all written under the element named by
 * Tag. ReadXmlNode lets InfoDocumentos collect the infUnidTransp children first, then reads chCTe
 * and SegCodBarra.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace MileLor
{
    public class infCTe : InfoDocumentos
    {


        public string SegCodBarra { get; set; }



        public infCTe()
            : base()
        {
            // Tag becomes the wrapper element name in GeraXml. The list must be created here
            // because the base ReadXmlNode adds to it.
            this.Tag = "infCTe";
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
            sb.Append("<chCTe>" + this.Chave + "</chCTe>");

            // SegCodBarra is omitted when empty, while chCTe is written even when Chave is empty.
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
            base.ReadXmlNode(node);

            this.Chave = this.LerElementoXml(node, "chCTe");
            this.SegCodBarra = this.LerElementoXml(node, "SegCodBarra");
        }
    }
}
