/*
 * Describes one transport unit with its identifier, seals, apportioned quantity and the cargo
 * units it carries, and converts it to and from an infUnidTransp element. GeraXml writes the type
 * and id, then every seal as lacUnidTransp/nLacre, then the XML of each InfUnidCarga, and qtdRat
 * last. ReadXmlNode walks the direct children once, collecting seals and building an InfUnidCarga
 * for each infUnidCarga child.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml;
using Apoio = NFeDllv2.Apoio;

namespace MileLor
{
    public class InfUnidTransp : DocumentoXml
    {
        /// <summary>
        /// These numeric values are what GeraXml writes into tpUnidTransp and what ReadXmlNode
        /// casts back from.
        /// </summary>
        public enum TtipoUnidTransp
        {
            RodoviárioTração = 1,
            RodoviárioReboque = 2,
            Navio = 3,
            Balsa = 4,
            Aeronave = 5,
            Vagão = 6,
            Outros = 7
        }

        /// <summary>
        /// Lista de informações de unidades de carga (Containeres/ULD/Outros)
        /// </summary>
        public List<InfUnidCarga> infUnidCarga { get; set; }

        public TtipoUnidTransp tpUnidTransp { get; set; }

        public List<string> Lacres { get; set; }

        public string idUnidTransp { get; set; }

        /// <summary>
        /// Quantidade rateada
        /// </summary>
        public decimal QtdRat { get; set; }



        /// <summary>
        /// Starts as RodoviárioTração (1) with an empty id, no seals, no cargo units and a quantity
        /// of 0.
        /// </summary>
        public InfUnidTransp() : base()
        {
            this.infUnidCarga = new List<InfUnidCarga>();
            this.tpUnidTransp = TtipoUnidTransp.RodoviárioTração;
            this.idUnidTransp = string.Empty;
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
            sb.Append("<infUnidTransp>");
            sb.Append("<tpUnidTransp>" + ((int)this.tpUnidTransp).ToString() + "</tpUnidTransp>");
            sb.Append("<idUnidTransp>" + this.idUnidTransp + "</idUnidTransp>");
            foreach (string nlac in this.Lacres)
            {
                sb.Append("<lacUnidTransp>");
                sb.Append("<nLacre>" + AjustaTextos(nlac, 20) + "</nLacre>");
                sb.Append("</lacUnidTransp>");
            }
            // Cargo units are written between the seals and qtdRat, in list order, each producing
            // its own infUnidCarga wrapper.
            foreach(InfUnidCarga ic in this.infUnidCarga)
                sb.Append(ic.GeraXml());

            // Formatted the same way as qtdRat in InfUnidCarga (ValorLinha, then SetValue with 2)
            // and written even when the quantity is zero.
            sb.Append("<qtdRat>" + SetValue(ValorLinha(this.QtdRat), 2) + "</qtdRat>");
            sb.Append("</infUnidTransp>");

            return sb.ToString();
        }


        /// <summary>
        /// Método de Leitura das informações no XML
        /// </summary>
        /// <param name="node"></param>
        public override void ReadXmlNode(XmlNode node)
        {
            this.tpUnidTransp = (TtipoUnidTransp)Apoio.Fn.CInt(this.LerElementoXml(node, "tpUnidTransp"));
            this.idUnidTransp = this.LerElementoXml(node, "idUnidTransp");
            this.QtdRat = CDec(this.LerElementoXml(node, "qtdRat"));


            // A single pass handles both child kinds. Both lists are appended to rather than
            // cleared, so a second call on the same object adds duplicates.
            foreach (XmlNode node2 in node.ChildNodes)
            {
                if (node2.Name == "lacUnidTransp")
                {
                    string sNlac = this.LerElementoXml(node2, "nLacre");
                    this.Lacres.Add(sNlac);
                }

                if (node2.Name == "infUnidCarga")
                {
                    // Each cargo unit gets a fresh object, so its seal list starts empty before
                    // InfUnidCarga.ReadXmlNode appends to it.
                    InfUnidCarga uniCarga = new InfUnidCarga();
                    uniCarga.ReadXmlNode(node2);
                    this.infUnidCarga.Add(uniCarga);
                }
            }



        }
    }/// fim da classe  

}
