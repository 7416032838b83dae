using System.Linq;
using System.Text;
using System.Xml;

namespace MileLor
{
    /// <summary>
    /// Sobrepartilha para a UF de destino
    /// </summary>
    public class ICMSUFFim : DocumentoXml
    {
        /// <summary>
        /// Inicia as configurações
        /// </summary>
        public ICMSUFFim()
        {
            // Every value starts at zero, and GeraXml writes nothing when all values are zero. A new
            // instance therefore produces no XML until at least one field is set.
            this.vBCUFFim = 0;
            this.pFCPUFFim = 0;
            this.pICMSUFFim = 0;
            this.pICMSInter = 0;
            this.pICMSInterPart = 0;
            this.vFCPUFFim = 0;
            this.vICMSUFFim = 0;
            this.vICMSUFIni = 0;
        }


        /// <summary>
        /// vBCUFFim 
        /// </summary>
        public decimal vBCUFFim { get; set; }

        /// <summary>
        /// pFCPUFFim 
        /// </summary>
        public decimal pFCPUFFim { get; set; }

        /// <summary>
        /// pICMSUFFim 
        /// </summary>
        public decimal pICMSUFFim { get; set; }

        /// <summary>
        /// pICMSInter 
        /// </summary>
        public decimal pICMSInter { get; set; }

        /// <summary>
        /// pICMSInterPart  
        /// </summary>
        public decimal pICMSInterPart { get; set; }

        /// <summary>
        /// vFCPUFFim 
        /// </summary>
        public decimal vFCPUFFim { get; set; }

        /// <summary>
        /// vICMSUFFim 
        /// </summary>
        public decimal vICMSUFFim { get; set; }

        /// <summary>
        /// vICMSUFIni 
        /// </summary>
        public decimal vICMSUFIni { get; set; }




        /// <summary>
        /// Gera o Codigo do XML
        /// </summary>
        public override string GeraXml()
        {

            StringBuilder s = new StringBuilder();

            // If every value is zero, the method returns an empty string rather than an empty
            // ICMSUFFim wrapper, so the caller can append the result without checking it. Otherwise
            // the mandatory elements are all written, zeros included; pICMSInterPart only when
            // nonzero. The elements are appended in a fixed order: base, percentages, then amounts.
            if (this.vBCUFFim == 0 && this.pFCPUFFim == 0 && this.pICMSUFFim == 0 && this.pICMSInter == 0 && this.pICMSInterPart == 0 && this.vFCPUFFim == 0 && this.vICMSUFFim == 0 && this.vICMSUFIni == 0)
                return string.Empty;

            s.Append("<vBCUFFim>" + SetValue(ValorLinha(this.vBCUFFim), 2) + "</vBCUFFim>");

            s.Append("<pFCPUFFim>" + SetValue(ValorLinha(this.pFCPUFFim), 2) + "</pFCPUFFim>");
                
            // The percentage fields use the same two-decimal formatting as the monetary amounts.
            s.Append("<pICMSUFFim>" + SetValue( ValorLinha(this.pICMSUFFim), 2) +"</pICMSUFFim>");

            s.Append("<pICMSInter>" + SetValue(ValorLinha(this.pICMSInter), 2) + "</pICMSInter>");
                
            if (this.pICMSInterPart != 0)
                s.Append("<pICMSInterPart>" + SetValue(ValorLinha(this.pICMSInterPart), 2) + "</pICMSInterPart>");

            s.Append("<vFCPUFFim>" + SetValue(ValorLinha(this.vFCPUFFim), 2) + "</vFCPUFFim>");

            s.Append("<vICMSUFFim>" + SetValue(ValorLinha(this.vICMSUFFim), 2) + "</vICMSUFFim>");

            s.Append("<vICMSUFIni>" + SetValue(ValorLinha(this.vICMSUFIni), 2) + "</vICMSUFIni>");

            return "<ICMSUFFim>" + s.ToString() + "</ICMSUFFim>";
        }

        /// <summary>
        /// Lê o arquivo no formato xml
        /// </summary>
        /// <param name="node"></param>
        public override void ReadXmlNode(XmlNode node)
        {
            // Every field is overwritten from the node. The values are read by name, so the order
            // of elements in the source does not matter.
            this.vBCUFFim = CDec(LerElementoXml(node, "vBCUFFim"));
            this.pFCPUFFim = CDec(LerElementoXml(node, "pFCPUFFim"));
            this.pICMSUFFim = CDec(LerElementoXml(node, "pICMSUFFim"));
            this.pICMSInter = CDec(LerElementoXml(node, "pICMSInter"));
            this.pICMSInterPart = CDec(LerElementoXml(node, "pICMSInterPart"));
            this.vFCPUFFim = CDec(LerElementoXml(node, "vFCPUFFim"));
            this.vICMSUFFim = CDec(LerElementoXml(node, "vICMSUFFim"));
            this.vICMSUFIni = CDec(LerElementoXml(node, "vICMSUFIni"));
        }
    }
}
