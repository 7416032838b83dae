/*
 * Describes one cargo unit (its type, identifier, seals and apportioned quantity) and converts it
 * to and from an infUnidCarga element. Seals are kept as a list of strings, each written as its
 * own lacUnidCarga/nLacre pair. The quantity is formatted through ValorLinha and then SetValue
 * with 2 as the second argument.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml;
using Apoio = NFeDllv2.Apoio;

namespace MileLor
{
    public class InfUnidCarga : DocumentoXml
    {
        public enum TUnidCarga
        {
            Container = 1,
            ULD = 2,
            Pallet = 3,
            Outros = 4
        }

        public TUnidCarga tpUnidCarga { get; set; }

        public List<string> Lacres { get; set; }

        public string idUnidCarga { get; set; }

        /// <summary>
        /// Quantidade rateada
        /// </summary>
        public decimal QtdRat { get; set; }



        public InfUnidCarga()
            : base()
        {
            // Defaults to Outros (4), so a new unit writes <tpUnidCarga>4</tpUnidCarga> until the
            // type is set.
            this.tpUnidCarga = TUnidCarga.Outros;
            this.idUnidCarga = string.Empty;
            this.Lacres = new List<string>();
            this.QtdRat = 0;
        }


        /// <summary>
        /// Método para retornar o XML do documento
        /// </summary>
        /// <returns></returns>
        public override string GeraXml()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<infUnidCarga>");
            sb.Append("<tpUnidCarga>" + ((int)this.tpUnidCarga).ToString() + "</tpUnidCarga>");
            sb.Append("<idUnidCarga>" + this.idUnidCarga + "</idUnidCarga>");
            // One lacUnidCarga wrapper per seal, in list order; an empty list writes none.
            foreach (string nlac in this.Lacres)
            {
                sb.Append("<lacUnidCarga>");
                sb.Append("<nLacre>" + AjustaTextos(nlac, 20) + "</nLacre>");
                sb.Append("</lacUnidCarga>");
            }

            // qtdRat is always written, even when QtdRat is 0.
            sb.Append("<qtdRat>" + SetValue(ValorLinha(this.QtdRat), 2) + "</qtdRat>");
            sb.Append("</infUnidCarga>");

            return sb.ToString();
        }


        /// <summary>
        /// Método de Leitura das informações no XML
        /// </summary>
        /// <param name="node"></param>
        public override void ReadXmlNode(XmlNode node)
        {
            // The cast from CInt's result is unchecked, so an out-of-range code is kept as a
            // numeric enum value with no named member.
            this.tpUnidCarga = (TUnidCarga)Apoio.Fn.CInt(this.LerElementoXml(node, "tpUnidCarga"));
            this.idUnidCarga = this.LerElementoXml(node, "idUnidCarga");
            this.QtdRat = CDec(this.LerElementoXml(node,"qtdRat"));
            // Seals are appended to the existing list, so reading twice into one object repeats
            // them. Children are matched on Name, prefix included.
            foreach (XmlNode node2 in node.ChildNodes)
            {
                if (node2.Name == "lacUnidCarga")
                {
                    string sNlac = this.LerElementoXml(node2, "nLacre");
                    this.Lacres.Add(sNlac);
                }                
            }



        }
    }/// fim da classe  



}
