/*
 * Represents one unloading municipality and the documents delivered there, written as an
 * infMunDescarga element. Documents are held through the abstract InfoDocumentos type, so GeraXml
 * simply asks each entry for its own XML. ReadXmlNode picks the concrete class (infCTe, infNFe or
 * infMDFeTransp) from the child element's name and lets that object read itself, including its
 * transport units.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml;
using Apoio = NFeDllv2.Apoio;

namespace MileLor
{
    public class MunDescarga : DocumentoXml
    {
        /// <summary>
        /// Código do Município de Descarregamento do MDF-e
        /// </summary>
        public int cMunDescarga { get; set; }

        /// Nome do Município de descarregamento do MDF-e
        public string xMunDescarga { get; set; }


        /// <summary>
        /// Propriedade com a lista de documentos
        /// </summary>
        public List<InfoDocumentos> Documentos { get; set; }



        public MunDescarga()
            : base()
        {
            this.cMunDescarga = 0;
            this.xMunDescarga = string.Empty;
            this.Documentos = new List<InfoDocumentos>();
        }



        /// <summary>
        /// Método para retornar o XML do documento
        /// </summary>
        /// <returns></returns>
        public override string GeraXml()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<infMunDescarga>");
            // Code 0 and an empty name are treated as not set and omitted. With both unset, only
            // the documents appear inside the wrapper.
            if (cMunDescarga != 0)
                sb.Append("<cMunDescarga>" + this.cMunDescarga + "</cMunDescarga>");

            if (this.xMunDescarga.Length > 0)
                sb.Append("<xMunDescarga>" + this.xMunDescarga + "</xMunDescarga>");
            // Documents keep list order, so a mix of CT-e, NF-e and MDF-e entries comes out in the
            // order they were added or read.
            foreach (InfoDocumentos doc in this.Documentos)
                sb.Append(doc.GeraXml());

            sb.Append("</infMunDescarga>");
            return sb.ToString();
        }

        /// <summary>
        /// M&eacute;todo para ler
        /// </summary>
        /// <param name="node"></param>
        public override void ReadXmlNode(XmlNode node)
        {
            this.cMunDescarga = Apoio.Fn.CInt(this.LerElementoXml(node, "cMunDescarga"));
            this.xMunDescarga = this.LerElementoXml(node, "xMunDescarga");


            // Children with any other name are ignored. Each match creates a new object, and the
            // list is appended to rather than cleared, so repeated reads accumulate entries.
            foreach (XmlNode node1 in node.ChildNodes)
            {
                if (node1.Name == "infCTe")
                {
                    infCTe cte = new infCTe();
                    cte.ReadXmlNode(node1);
                    this.Documentos.Add(cte);
                }

                if (node1.Name == "infNFe")
                {
                    infNFe nfe = new infNFe();
                    nfe.ReadXmlNode(node1);
                    this.Documentos.Add(nfe);
                }

                if (node1.Name == "infMDFeTransp")
                {
                    infMDFeTransp mdfeTransp = new infMDFeTransp();
                    mdfeTransp.ReadXmlNode(node1);
                    this.Documentos.Add(mdfeTransp);
                }
            }

        }

    }
}
