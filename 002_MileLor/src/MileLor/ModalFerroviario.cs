/*
 * Holds the rail modal data for one train and its wagons and converts it to and from XML. GeraXml
 * writes a ferrov element with a trem block for the train, followed by one vag element per wagon,
 * each built by the nested Vagao class. ReadXmlNode walks the children of a ferrov node, filling
 * the train fields from trem and adding a Vagao for each vag. The wagon count written always comes
 * from the list, not from the stored qVag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;

namespace MileLor
{
    public class ModalFerroviario : DocumentoXml
    {
        public ModalFerroviario()
        {
            // With these defaults GeraXml can run on a fresh instance without null checks; dhTrem
            // starts at the current local time.
            Vagoes = new List<Vagao>();
            xPref = string.Empty;
            dhTrem = DateTime.Now;
            xOri = string.Empty;
            xDest = string.Empty;
            qVag = 0;
            Versao = "1.00";
        }

        public List<Vagao> Vagoes { get; set; }
        public string xPref { get; set; }
        public DateTime dhTrem { get; set; }
        public string xOri { get; set; }
        public string xDest { get; set; }
        public int qVag { get; set; }

        public override string GeraXml()
        {
            // qVag is recomputed here and overwrites any value set or read earlier, so with three
            // Vagao entries the output is <qVag>3</qVag> whatever qVag held before.
            qVag = Vagoes.Count;
            StringBuilder xml = new StringBuilder();
            xml.Append("<ferrov xmlns=\"http://www.portalfiscal.inf.br/mdfe\">");
            xml.Append("<trem>");
            xml.Append("<xPref>" + AjustaTextos(xPref, 10) + "</xPref>");
            xml.Append("<dhTrem>" + ConvertDataUTC(dhTrem) + "</dhTrem>");
            xml.Append("<xOri>" + AjustaTextos(xOri, 3) + "</xOri>");
            xml.Append("<xDest>" + AjustaTextos(xDest, 3) + "</xDest>");
            xml.Append("<qVag>" + qVag.ToString() + "</qVag>");
            xml.Append("</trem>");
            // Wagons follow the trem block inside ferrov, in list order.
            foreach(Vagao vag in Vagoes)
                xml.Append(vag.GeraXml());
            xml.Append("</ferrov>");
            return xml.ToString();
        }
        public override void ReadXmlNode(System.Xml.XmlNode node)
        {
            // Only trem and vag children are used and others are ignored; wagons are appended, so
            // the list keeps any entries it already held.
            foreach (System.Xml.XmlNode nodeFilho in node.ChildNodes)
            {
                if (nodeFilho.Name.Equals("trem"))
                {
                    xPref = LerElementoXml(nodeFilho, "xPref");                    
                    dhTrem = ConvertStringToDate(LerElementoXml(nodeFilho, "dhTrem"));
                    xOri = LerElementoXml(nodeFilho, "xOri");
                    xDest = LerElementoXml(nodeFilho, "xDest");
                    // qVag is kept as read and may differ from the number of vag elements until
                    // the next GeraXml replaces it with the list count.
                    qVag = NFeDllv2.Apoio.Fn.CInt(LerElementoXml(nodeFilho, "qVag"));
                }
                if (nodeFilho.Name.Equals("vag"))
                {
                    Vagao vag = new Vagao();
                    vag.ReadXmlNode(nodeFilho);
                    Vagoes.Add(vag);
                }
            }
        }

        /// <summary>
        /// One wagon, written as a vag element whose four children always appear in the order
        /// serie, nVag, nSeq, TU.
        /// </summary>
        public class Vagao : DocumentoXml
        {
            public Vagao()
            {
                Serie = string.Empty;
                nVag = string.Empty;
                nSeq = string.Empty;
                TU = 0;
            }
            public string Serie { get; set; }
            public string nVag { get; set; }
            public string nSeq { get; set; }
            public decimal TU { get; set; }
            public override string GeraXml()
            {
                StringBuilder xml = new StringBuilder();
                xml.Append("<vag>");
                xml.Append("<serie>" + Serie + "</serie>");
                xml.Append("<nVag>" + nVag + "</nVag>");
                xml.Append("<nSeq>" + nSeq + "</nSeq>");
                xml.Append("<TU>" + SetValue(ValorLinha(TU), 3) + "</TU>");
                xml.Append("</vag>");
                return xml.ToString();
            }
            public override void ReadXmlNode(System.Xml.XmlNode node)
            {
                Serie = LerElementoXml(node, "serie");
                nVag = LerElementoXml(node, "nVag");
                nSeq = LerElementoXml(node, "nSeq");
                TU = CDec(LerElementoXml(node, "TU"));
            }
        }

    }

    
}
