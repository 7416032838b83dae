/*
 * Writes and reads a <cobr> group made of Fatura and Duplicata items. GeraXml joins each item's
 * own output and writes every fat item before any dup item, whatever order they were added in.
 * ReadXmlNode rebuilds both lists from direct children named fat and dup and ignores all other
 * children. Each item leaves out empty text, zero amounts and missing dates when writing, and
 * reads missing elements back as empty text or zero.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace MileLor
{

    public class cobr : DocumentoXml
    {
        //CTe
        public cobr()
        {
            // Both lists start non-null because GeraXml reads Count without a null check.
            dup = new List<Duplicata>();
            fat = new List<Fatura>();
        }
        public List<Duplicata> dup { get; set; }
        public List<Fatura> fat { get; set; }

        public override string GeraXml()
        {
            StringBuilder strRetorno = new StringBuilder();
            if (fat.Count > 0)
            {
                foreach (Fatura item in fat)
                    strRetorno.Append(item.GeraXml());
            }

            if (dup.Count > 0)
            {
                foreach (Duplicata item in dup)
                    strRetorno.Append(item.GeraXml());
            }

            // Each item always writes at least its own wrapper, so the result is empty only when
            // both lists are empty.
            if (strRetorno.ToString().Length > 0)
                return "<cobr>" + strRetorno.ToString() + "</cobr>";
            else
                return string.Empty;
        }

        /// <summary>
        /// Both lists are replaced, so items held before the call are discarded. Names are compared
        /// exactly.
        /// </summary>
        public override void ReadXmlNode(XmlNode node)
        {
            fat = new List<Fatura>();
            dup = new List<Duplicata>();
            for (int i = 0; i < node.ChildNodes.Count; i++)
            {
                XmlNode xcobr = node.ChildNodes[i];
                if (xcobr.Name == "fat")
                {
                    Fatura fatura = new Fatura();
                    fatura.ReadXmlNode(xcobr);
                    fat.Add(fatura);
                }
                if (xcobr.Name == "dup")
                {
                    Duplicata duplicata = new Duplicata();
                    duplicata.ReadXmlNode(xcobr);
                    dup.Add(duplicata);
                }

            }
        }


        //cobrança 
        public class Fatura : DocumentoXml
        {
            public Fatura()
            {
                nFat = string.Empty;
                vOrig = 0;
                vDesc = 0;
                vLiq = 0;
            }
            public string nFat { get; set; }
            public decimal vOrig { get; set; }
            public decimal vDesc { get; set; }
            public decimal vLiq { get; set; }

            /// <summary>
            /// Always writes &lt;fat&gt; even when every field is empty or zero, which gives
            /// &lt;fat&gt;&lt;/fat&gt;.
            /// </summary>
            public override string GeraXml()
            {
                StringBuilder strRetorno = new StringBuilder();
                strRetorno.Append("<fat>");
                if (nFat.Length > 0)
                    strRetorno.Append("<nFat>" + AjustaTextos(nFat, 60) + "</nFat>");

                if (vOrig != 0)
                    strRetorno.Append("<vOrig>" + SetValue(ValorLinha(vOrig), 2) + "</vOrig>");

                if (vDesc != 0)
                    strRetorno.Append("<vDesc>" + SetValue(ValorLinha(vDesc), 2) + "</vDesc>");

                if (vLiq != 0)
                    strRetorno.Append("<vLiq>" + SetValue(ValorLinha(vLiq), 2) + "</vLiq>");

                strRetorno.Append("</fat>");
                return strRetorno.ToString();
            }

            public override void ReadXmlNode(XmlNode node)
            {
                nFat = string.Empty;
                vOrig = 0;
                vDesc = 0;
                vLiq = 0;

                nFat = LerElementoXml(node, "nFat");
                // CDec rounds to two places away from zero, so "1.005" is read as 1.01, and a
                // missing element reads as 0.
                vOrig = CDec(LerElementoXml(node, "vOrig"));
                vDesc = CDec(LerElementoXml(node, "vDesc"));
                vLiq = CDec(LerElementoXml(node, "vLiq"));
            }
        }

        public class Duplicata : DocumentoXml
        {
            public Duplicata()
            {
                nDup = string.Empty;
                dVenc = null;
                vDup = 0;
            }

            public string nDup { get; set; }
            public decimal vDup { get; set; }
            public System.Nullable<System.DateTime> dVenc { get; set; }

            public override string GeraXml()
            {
                StringBuilder strRetorno = new StringBuilder();
                strRetorno.Append("<dup>");
                if (nDup.Length > 0)
                    strRetorno.Append("<nDup>" + AjustaTextos(nDup, 60) + "</nDup>");

                // Only the date part is written; any time of day is dropped.
                if (dVenc.HasValue)
                    strRetorno.Append("<dVenc>" + dVenc.Value.ToString("yyyy-MM-dd") + "</dVenc>");

                if (vDup != 0)
                    strRetorno.Append("<vDup>" + SetValue(ValorLinha(vDup), 2) + "</vDup>");

                strRetorno.Append("</dup>");
                return strRetorno.ToString();
            }

            public override void ReadXmlNode(XmlNode node)
            {
                nDup = string.Empty;
                dVenc = null;
                vDup = 0;
                nDup = LerElementoXml(node, "nDup");
                vDup = CDec(LerElementoXml(node, "vDup"));
                string v = LerElementoXml(node, "dVenc");
                // The date is parsed only when the element has text. Text that ConvertStringToDate
                // cannot parse yields the current time, not null.
                if (v.Length > 0)
                    dVenc = ConvertStringToDate(v);

            }


        }


    }
}
