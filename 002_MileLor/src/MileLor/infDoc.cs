using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;

namespace MileLor
{
    /// <summary>
    /// Indica os documentos de origem geradores do Conhecimento de Transporte
    /// </summary>
    public class infDoc : DocumentoXml
    {
        /// <summary>
        /// Informações do Documento de Transporte - NF
        /// </summary>
        public List<infNF> InfNF { get; set; }

        /// <summary>
        /// Informações do Documento de Transporte - NFe
        /// </summary>
        public List<infDocNFe> InfNFe { get; set; }

        /// <summary>
        /// Informações dos demais documentos
        /// </summary>
        public List<infOutros> InfOutros { get; set; }

        /// <summary>
        /// Inicia as Classes
        /// </summary>
        public infDoc()
        {
            // All three lists start empty. GeraXml writes nothing for empty lists.
            InfNF = new List<infNF>();
            InfNFe = new List<infDocNFe>();
            InfOutros = new List<infOutros>();
        }

        /// <summary>
        /// Gera o Codigo do XML
        /// </summary>
        public override string GeraXml()
        {
            StringBuilder s = new StringBuilder();

            // The lists are written grouped by type, NF first, then NFe, then others. The order of
            // elements in the source is not preserved across types.
            if (InfNF != null)
                foreach (var i in InfNF)
                    s.Append(i.GeraXml());

            if (InfNFe != null)
                foreach (var i in InfNFe)
                    s.Append(i.GeraXml());

            if (InfOutros != null)
                foreach (var i in InfOutros)
                    s.Append(i.GeraXml());

            // If there are no documents, the method returns an empty string, so infCTeNorm omits
            // infDoc entirely.
            if (s.ToString().Length == 0)
                return string.Empty;
            else
                return "<infDoc>" + s.ToString() + "</infDoc>";
        }

        /// <summary>
        /// Lê o arquivo no formato xml
        /// </summary>
        /// <param name="node"></param>
        public override void ReadXmlNode(XmlNode node)
        {
            // The lists are replaced before reading, so documents from an earlier read are
            // dropped.
            InfOutros = new List<infOutros>();
            InfNFe = new List<infDocNFe>();
            InfNF = new List<infNF>();
            foreach (XmlNode n1 in node.ChildNodes)
            {

                // Children are matched by exact name. Each match adds one entry, and duplicates
                // are kept.
                if (n1.Name == "infOutros")
                {
                    infOutros io = new infOutros();
                    io.ReadXmlNode(n1);
                    InfOutros.Add(io);
                }

                if (n1.Name == "infNFe")
                {
                    infDocNFe infe = new infDocNFe();
                    infe.ReadXmlNode(n1);
                    InfNFe.Add(infe);
                }

                if (n1.Name == "infNF")
                {
                    infNF inf = new infNF();
                    inf.ReadXmlNode(n1);
                    InfNF.Add(inf);
                }
            }

        }



    }
}
