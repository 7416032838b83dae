using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;

namespace MileLor
{
    /// <summary>
    /// Informações da Carga do CT-e, com suas totalizações e seus componentes.
    /// </summary>
    public class infCarga : DocumentoXml
    {
        /// <summary>
        /// Inicia a Class
        /// </summary>
        public infCarga()
        {
            // The defaults of zero and empty make GeraXml skip the matching elements.
            vCarga = 0;
            proPred = string.Empty;
            xOutCat = string.Empty;
            vCargaAverb = 0;
            InfQ = new List<infQ>();
        }

        /// <summary>
        /// Valor Total da Mercadoria
        /// </summary>
        public decimal vCarga { get; set; }

        /// <summary>
        /// Produto Predominante
        /// </summary>
        public string proPred { get; set; }


        /// <summary>
        /// Outras Características da Carga de Transporte
        /// </summary>
        public string xOutCat { get; set; }

        /// <summary>
        /// Valor da Carga do CT-e para efeito de averbação
        /// </summary>
        public decimal vCargaAverb { get; set; }

        /// <summary>
        /// Informações de Outros tipos de carga
        /// </summary>
        public List<infQ> InfQ { get; set; }

        /// <summary>
        /// Gera o Codigo do XML
        /// </summary>
        public override string GeraXml()
        {
            StringBuilder s = new StringBuilder();

            // vCarga and vCargaAverb are emitted only when they are positive, so zero and negative
            // values are both dropped.
            if (this.vCarga > 0)
                s.Append("<vCarga>" + SetValue(ValorLinha(this.vCarga), 2) + "</vCarga>");
            // proPred is cut to 60 characters and xOutCat to 30.
            if (proPred.Length > 0)
                s.Append("<proPred>" + AjustaTextos(proPred, 60) + "</proPred>");
            if (xOutCat.Length > 0)
                s.Append("<xOutCat>" + AjustaTextos(xOutCat, 30) + "</xOutCat>");

            // Quantity entries are written between xOutCat and vCargaAverb, in list order.
            if (InfQ.Count > 0)
                foreach (var q in InfQ)
                    s.Append(q.GeraXml());

            if (this.vCargaAverb > 0)
                s.Append("<vCargaAverb>" + SetValue(ValorLinha(this.vCargaAverb), 2) + "</vCargaAverb>");

            // Unlike the other sections, an empty cargo block still yields a self-closing infCarga
            // element rather than an empty string.
            if (s.ToString().Length > 0)
                return "<infCarga>" + s.ToString() + "</infCarga>";
            else
                return "<infCarga/>";


        }

        /// <summary>
        /// Lê o arquivo no formato xml
        /// </summary>
        /// <param name="node"></param>
        public override void ReadXmlNode(XmlNode node)
        {
            // All fields are reset before reading, so values from an earlier read cannot survive
            // when an element is absent in the new node.
            vCarga = 0;
            proPred = string.Empty;
            xOutCat = string.Empty;
            vCargaAverb = 0;
            InfQ = new List<infQ>();
            this.vCargaAverb = CDec(LerElementoXml(node, "vCargaAverb"));
            this.vCarga = CDec(LerElementoXml(node, "vCarga"));
            this.proPred = LerElementoXml(node, "proPred");
            this.xOutCat = LerElementoXml(node, "xOutCat");
            foreach (XmlNode n1 in node.ChildNodes)
            {
                // Every infQ child becomes one entry, in document order. Duplicates are kept.
                if (n1.Name == "infQ")
                {
                    infQ q = new infQ();
                    q.ReadXmlNode(n1);
                    InfQ.Add(q);
                }
            }


        }

        /// <summary>
        /// Informações outros tipos de carga
        /// </summary>
        public class infQ : DocumentoXml
        {
            public infQ()
            {
                // The default unit is M3, which has the value 0.
                cUnid = TcUnid.M3;
                tpMed = string.Empty;
                qCarga = 0;
            }

            /// <summary>
            /// Código da Unidade de Medida (Versão 2)
            /// 00 -M3 
            /// 01 -KG
            /// 02 -TON
            /// 03 -UNIDADE
            /// 04 -LITROS
            /// 05 -MMBTU
            /// </summary>
            public TcUnid cUnid { get; set; }

            /// <summary>
            /// The values are 0 to 5 and are written with a leading zero, so each code has two
            /// digits. For example, MMBTU (5) is written as "05".
            /// </summary>
            public enum TcUnid
            {
                M3 = 0,
                KG = 1,
                TON = 2,
                UNIDADE = 3,
                LITROS = 4,
                MMBTU = 5
            }

            /// <summary>
            /// Tipo de Medida
            /// PESO BRUTO 
            /// PESO DECLARADO 
            /// PESO CUBADO 
            /// PESO AFORADO 
            /// PESO AFERIDO 
            /// LITRAGEM 
            /// CAIXAS
            /// </summary>
            public string tpMed { get; set; }

            /// <summary>
            /// Quantidade
            /// </summary>
            public decimal qCarga { get; set; }

            /// <summary>
            /// Gera o Codigo do XML
            /// </summary>
            public override string GeraXml()
            {
                // The code has exactly two digits only while the enum value stays single-digit. A
                // value of 10 would become "010".
                string s1 = "0" + ((int)cUnid).ToString();

                StringBuilder s = new StringBuilder();
                s.Append("<infQ>");
                s.Append("<cUnid>" + s1 + "</cUnid>");
                // tpMed is cut to 20 characters and qCarga is formatted with four decimals.
                s.Append("<tpMed>" + AjustaTextos(tpMed, 20) + "</tpMed>");
                s.Append("<qCarga>" + SetValue(ValorLinha(qCarga), 4) + "</qCarga>");
                s.Append("</infQ>");
                return s.ToString();
            }

            /// <summary>
            /// Lê o arquivo no formato xml
            /// </summary>
            /// <param name="node"></param>
            public override void ReadXmlNode(XmlNode node)
            {
                // The numeric code is cast straight to the enum. For example, "03" gives UNIDADE.
                this.cUnid = (TcUnid)NFeDllv2.Apoio.Fn.CInt(LerElementoXml(node, "cUnid"));
                this.tpMed = LerElementoXml(node, "tpMed");
                this.qCarga = CDec(LerElementoXml(node, "qCarga"));
            }
        }

    }
}
