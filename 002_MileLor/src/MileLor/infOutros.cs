using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;

namespace MileLor
{
    /// <summary>
    /// Informações dos demais documentos
    /// </summary>
    public class infOutros : DocumentoXml
    {
        /// <summary>
        /// Número do Romaneio
        /// </summary>
        public string nRoma { get; set; }

        /// <summary>
        /// Número do Pedido
        /// </summary>
        public string nPed { get; set; }

        /// <summary>
        /// Modelo da nota fiscal
        /// </summary>
        public tMod mod { get; set; }
        /// <summary>
        /// The numeric values are written with a leading zero, so 1 becomes "01" and 4 becomes
        /// "04".
        /// </summary>
        public enum tMod
        {
            Mod01_1A_Avulsa = 1,
            ModNF_Produtor = 4
        }


        /// <summary>
        /// Série da Nota Fiscal
        /// </summary>
        public string serie { get; set; }

        /// <summary>
        /// Número da Nota Fiscal
        /// </summary>
        public string nDoc { get; set; }

        /// <summary>
        /// Data de emissão da Nota Fiscal
        /// </summary>
        public DateTime dEmi { get; set; }


        /// <summary>
        /// Valor da base de cálculo do ICMS
        /// </summary>
        public decimal vBC { get; set; }

        /// <summary>
        /// Valor Total do ICMS
        /// </summary>
        public decimal vICMS { get; set; }

        /// <summary>
        /// Valor da base de cálculo do ICMS ST
        /// </summary>
        public decimal vBCST { get; set; }

        /// <summary>
        /// Valor total do ICMS ST
        /// </summary>
        public decimal vST { get; set; }

        /// <summary>
        /// Valor total dos Produtos
        /// </summary>
        public decimal vProd { get; set; }

        /// <summary>
        /// Valor total da NF
        /// </summary>
        public decimal vNF { get; set; }

        /// <summary>
        /// CFOP Principal da Nota Fiscal
        /// </summary>
        public string nCFOP { get; set; }

        /// <summary>
        /// Peso Bruto Total da Nota Fiscal em Kg
        /// </summary>
        public decimal nPeso { get; set; }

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
        /// Inicia as classes
        /// </summary>
        public infOutros()
        {
            // dEmi defaults to the current time, and GeraXml always writes it, so an unset date is
            // emitted as today.
            this.nRoma = string.Empty;
            this.nPed = string.Empty;
            this.mod = tMod.Mod01_1A_Avulsa;
            this.serie = string.Empty;
            this.nDoc = string.Empty;
            this.dEmi = DateTime.Now;
            this.vBC = 0;
            this.vICMS = 0;
            this.vBCST = 0;
            this.vST = 0;
            this.vProd = 0;
            this.vNF = 0;
            this.nCFOP = string.Empty;
            this.nPeso = 0;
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
            // The scalar fields are reset first, so elements missing from the node fall back to
            // their defaults.
            this.nRoma = string.Empty;
            this.nPed = string.Empty;
            this.mod = tMod.Mod01_1A_Avulsa;
            this.serie = string.Empty;
            this.nDoc = string.Empty;
            this.dEmi = DateTime.Now;
            this.vBC = 0;
            this.vICMS = 0;
            this.vBCST = 0;
            this.vST = 0;
            this.vProd = 0;
            this.vNF = 0;
            this.nCFOP = string.Empty;
            this.nPeso = 0;
            this.PIN = string.Empty;
            this.dPrev = null; 
            this.nRoma = LerElementoXml(node, "nRoma");
            this.nPed = LerElementoXml(node, "nPed");
            // The mod code is cast straight to the enum. For example, "01" gives Mod01_1A_Avulsa.
            this.mod = (tMod)NFeDllv2.Apoio.Fn.CInt(LerElementoXml(node, "mod"));
            this.serie = LerElementoXml(node, "serie");
            this.nDoc = LerElementoXml(node, "nDoc");
            this.dEmi = ConvertStringToDate(LerElementoXml(node, "dEmi"));
            this.vBC = CDec(LerElementoXml(node, "vBC"));
            this.vICMS = CDec(LerElementoXml(node, "vICMS"));
            this.vBCST = CDec(LerElementoXml(node, "vBCST"));
            this.vST = CDec(LerElementoXml(node, "vST"));
            this.vProd = CDec(LerElementoXml(node, "vProd"));
            this.vNF = CDec(LerElementoXml(node, "vNF"));
            this.nCFOP = LerElementoXml(node, "nCFOP");
            // nPeso is read with four decimals but written with three.
            this.nPeso = CDec(LerElementoXml(node, "nPeso"), 4);
            this.PIN = LerElementoXml(node, "PIN");
            // An empty or missing dPrev leaves the value null and it is omitted on output.
            string s = LerElementoXml(node, "dPrev");
            if (s.Length > 0)
                this.dPrev = ConvertStringToDate(s);
            else
                this.dPrev = null;

            // Each unit child is appended in document order, and duplicates are kept.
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
            // Unlike infNF, this section has no net weight element. The mandatory fields mod
            // through nCFOP are always written.
            s.Append("<infOutros>");
            if (nRoma.Length > 0)
                s.Append("<nRoma>" + AjustaTextos(nRoma, 20) + "</nRoma>");
            if (nPed.Length > 0)
                s.Append("<nPed>" + AjustaTextos(nPed, 20) + "</nPed>");

            // The "0" prefix gives a two-digit model code.
            s.Append("<mod>0" + ((int)mod).ToString() + "</mod>");
            s.Append("<serie>" + AjustaTextos(serie, 3) + "</serie>");
            s.Append("<nDoc>" + AjustaTextos(nDoc, 20) + "</nDoc>");
            // Only the date part of dEmi is written.
            s.Append("<dEmi>" + dEmi.ToString("yyyy-MM-dd") + "</dEmi>");
            s.Append("<vBC>" + SetValue(ValorLinha(vBC), 2) + "</vBC>");
            s.Append("<vICMS>" + SetValue(ValorLinha(vICMS), 2) + "</vICMS>");
            s.Append("<vBCST>" + SetValue(ValorLinha(vBCST), 2) + "</vBCST>");
            s.Append("<vST>" + SetValue(ValorLinha(vST), 2) + "</vST>");
            s.Append("<vProd>" + SetValue(ValorLinha(vProd), 2) + "</vProd>");
            s.Append("<vNF>" + SetValue(ValorLinha(vNF), 2) + "</vNF>");
            s.Append("<nCFOP>" + AjustaTextos(nCFOP, 4) + "</nCFOP>");
            // The weight is written only when positive, with three decimals.
            if (nPeso > 0)
                s.Append("<nPeso>" + SetValue(ValorLinha(nPeso), 3) + "</nPeso>");
            // PIN is written only when non-empty and is cut to 9 characters.
            if (PIN.Length > 0)
                s.Append("<PIN>" + AjustaTextos(PIN, 9) + "</PIN>");
            if (this.dPrev.HasValue)
                s.Append("<dPrev>" + this.dPrev.Value.ToString("yyyy-MM-dd") + "</dPrev>");
            // The cargo units are written before the transport units, each in list order.
            if (this.InfUnidCarga.Count > 0)
                foreach (var inf in this.InfUnidCarga)
                    s.Append(inf.GeraXml());

            if (this.InfUnidTransp.Count > 0)
                foreach (var inf in this.InfUnidTransp)
                    s.Append(inf.GeraXml());

            s.Append("</infOutros>");
            return s.ToString();
        }

    }

}
