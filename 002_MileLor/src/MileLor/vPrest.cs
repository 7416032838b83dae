using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace MileLor
{
    /// <summary>
    /// Valores de Prestação de Serviço
    /// </summary>
    public class vPrest : MileLor.DocumentoXml
    {
        /// <summary>
        /// Valor Total da Prestação do Serviço
        /// </summary>
        public decimal vTPrest { get; set; }

        /// <summary>
        /// Valor a Receber
        /// </summary>
        public decimal vRec { get; set; }

        /// <summary>
        /// Lista de Complementos do Serviço
        /// </summary>
        public List<vPrest.Complemento> Compl = new List<vPrest.Complemento>();

        /// <summary>
        /// Retorna string XML do agrupamento Valores de Prestação de Serviço
        /// </summary>
        /// <returns></returns>
        public override string GeraXml()
        {
            StringBuilder vXml = new StringBuilder();

            // Totals are written only when greater than zero, so a zero or negative total leaves
            // its element out.
            if (vTPrest > 0)
                vXml.Append("<vTPrest>" + SetValue(ValorLinha(vTPrest), 2) + "</vTPrest>");
            if (vRec > 0)
                vXml.Append("<vRec>" + SetValue(ValorLinha(vRec), 2) + "</vRec>");

            // Each component writes its own Comp element in list order, and a component with an
            // empty name adds nothing.
            StringBuilder vComp = new StringBuilder();
            foreach (vPrest.Complemento vTmp in Compl)
                vComp.Append(vTmp.GeraXml());

            if (vComp.ToString().Length > 0)
                vXml.Append(vComp.ToString());

            // With no totals and no components the method returns an empty string instead of an
            // empty vPrest element.
            if (vXml.ToString().Length == 0)
                return string.Empty;
            else
                return ("<vPrest>" + vXml.ToString() + "</vPrest>");
        }

        /// <summary>
        /// Carrega valores de um objeto XmlNode
        /// </summary>
        /// <param name="node">objeto XmlNode</param>
        public override void ReadXmlNode(System.Xml.XmlNode node)
        {
            // The list is replaced rather than cleared, so reading twice never adds components on
            // top of earlier ones.
            Compl = new List<vPrest.Complemento>();
            vTPrest = CDec(LerElementoXml(node, "vTPrest"));
            vRec = CDec(LerElementoXml(node, "vRec"));

            foreach (System.Xml.XmlNode vNode in node.ChildNodes)
            {
                if (vNode.Name == "Comp")
                {
                    vPrest.Complemento vComp = new Complemento();
                    vComp.ReadXmlNode(vNode);
                    Compl.Add(vComp);
                }
            }
        }

        /// <summary>
        /// Complemento do Serviço
        /// </summary>
        public class Complemento : DocumentoXml
        {
            public Complemento()
            {
                xNome = string.Empty;
                vComp = 0;
            }

            /// <summary>
            /// Nome do Complemento
            /// </summary>
            public string xNome { get; set; }

            /// <summary>
            /// Valor do Complemento
            /// </summary>
            public decimal vComp { get; set; }

            /// <summary>
            /// Retorna string XML do agrupamento Complemento
            /// </summary>
            /// <returns></returns>
            public override string GeraXml()
            {
                StringBuilder vXml = new StringBuilder();

                // vComp is written only together with a nonempty name, so a value whose name is
                // empty is left out.
                if (xNome.Length > 0)
                {
                    // The component name is cut to 15 characters, unlike the 60 used for party
                    // names.
                    vXml.Append("<xNome>" + AjustaTextos(xNome, 15) + "</xNome>");
                    vXml.Append("<vComp>" + SetValue(ValorLinha(vComp), 2) + "</vComp>");
                }

                if (vXml.ToString().Length > 0)
                    return ("<Comp>" + vXml.ToString() + "</Comp>");
                else
                    return string.Empty;
            }

            /// <summary>
            /// Carrega valores de um objeto XmlNode
            /// </summary>
            /// <param name="node">objeto XmlNode</param>
            public override void ReadXmlNode(System.Xml.XmlNode node)
            {
                xNome = LerElementoXml(node, "xNome");
                vComp = CDec(LerElementoXml(node, "vComp"));
            }
        }
    }
}
