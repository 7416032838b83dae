using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;

namespace MileLor
{
    /// <summary>
    /// Informações do Documento de Transporte NF-e - Nota Fiscal Eletrônica - Modelo 55
    /// </summary>
    public class infDocNFe : DocumentoXml
    {
        /// <summary>
        /// Chave de Acesso
        /// </summary>
        public TChNFe chave { get; set; }

        /// <summary>
        /// PIN SUFRAMA
        /// </summary>
        public string PIN { get; set; }

        /// <summary>
        /// Data prevista de Entrega
        /// </summary>
        public DateTime? dPrev { get; set; }

        /// <summary>
        /// Informações das Unidades de Carga
        /// </summary>
        public List<InfUnidCarga> InfUnidCarga { get; set; }

        /// <summary>
        /// Informações das unidades de transporte
        /// </summary>
        public List<InfUnidTransp> InfUnidTransp { get; set; }

        /// <summary>
        /// Inicia as Classes
        /// </summary>
        public infDocNFe()
        {
            // The key object is created here, so GeraXml writes it unless chave is later set to
            // null.
            this.chave = new TChNFe("chave");
            this.PIN = string.Empty;
            this.dPrev = null;
            this.InfUnidCarga = new List<InfUnidCarga>();
            this.InfUnidTransp = new List<InfUnidTransp>();
        }

        /// <summary>
        /// Lê o arquivo no formato xml
        /// </summary>
        /// <param name="node"></param>
        public override void ReadXmlNode(XmlNode node)
        {
            // A new key reads its own value from the same node that holds PIN and dPrev.
            this.chave = new TChNFe("chave");
            this.chave.ReadXmlNode(node);
            this.PIN = string.Empty;
            this.dPrev = null;

            this.PIN = LerElementoXml(node, "PIN");
            // An empty or missing dPrev leaves the value null, so it is not written.
            string s = LerElementoXml(node, "dPrev");
            if (s.Length > 0)
                this.dPrev = ConvertStringToDate(s);
            else
                this.dPrev = null;


            // The unit children are appended in document order, and duplicates are kept.
            foreach (XmlNode n1 in node.ChildNodes)
            {
                if (n1.Name == "infUnidCarga")
                {
                    InfUnidCarga inf = new InfUnidCarga();
                    inf.ReadXmlNode(n1);
                    this.InfUnidCarga.Add(inf);
                }


                if (n1.Name == "infUnidTransp")
                {
                    InfUnidTransp inf = new InfUnidTransp();
                    inf.ReadXmlNode(n1);
                    this.InfUnidTransp.Add(inf);
                }
            }


        }

        /// <summary>
        /// Gera o Codigo do XML
        /// </summary>
        public override string GeraXml()
        {
            StringBuilder s = new StringBuilder();
            s.Append("<infNFe>");
            // The key is written first, followed by PIN, dPrev and the units, in that order.
            if (chave != null)
                s.Append(chave.GeraXml());
            // PIN is written only when non-empty and is cut to 9 characters.
            if (PIN.Length > 0)
                s.Append("<PIN>" + AjustaTextos(PIN, 9) + "</PIN>");

               // dPrev is written only when it has a value, as a date without time.
               if (this.dPrev.HasValue)
                s.Append("<dPrev>" + this.dPrev.Value.ToString("yyyy-MM-dd") + "</dPrev>");
            if (this.InfUnidCarga.Count > 0)
                foreach (var inf in this.InfUnidCarga)
                    s.Append(inf.GeraXml());

            if (this.InfUnidTransp.Count > 0)
                foreach (var inf in this.InfUnidTransp)
                    s.Append(inf.GeraXml());

            s.Append("</infNFe>");
            return s.ToString();
        }

    }
}
