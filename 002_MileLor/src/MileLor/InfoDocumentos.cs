using System.Collections.Generic;
using System.Xml;

namespace MileLor
{
    /// <summary>
    /// Classe auxiliar Informações dos Documentos
  
    /// </summary>
          
    public abstract class InfoDocumentos : DocumentoXml
    {
        /// <summary>
        /// Propriedade para definiir a Tag do documento
        /// </summary>
        public string Tag { get; set; }

        /// <summary>
        /// Chave do documento
        /// </summary>
        public string Chave { get; set; }


        public List<InfUnidTransp> infUnidTransp { get; set; }

        /// <summary>
        /// Leitura dos dados do XML
        /// </summary>
        /// <param name="node"></param>
        public override void ReadXmlNode(XmlNode node)
        {
           

            // Expects infUnidTransp to be already created; derived constructors do this, so a
            // subclass that skips it throws here. Units are appended in document order.
            foreach (XmlNode node2 in node.ChildNodes)
            {
                if (node2.Name == "infUnidTransp")
                {
                    InfUnidTransp transp = new InfUnidTransp();
                    transp.ReadXmlNode(node2);
                    this.infUnidTransp.Add(transp);
                }
            }
        }

    }
}
