using NFeDllv2.Apoio;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;

namespace MileLor
{
    /// <summary>
    /// Grupo de informações complementares de interesse do contribuinte relativas à prestação de serviço, no entanto não vinculadas diretamente à mesma
    /// </summary>
    public class Compl : DocumentoXml
    {
        /// <summary>
        /// caracteristica do tipo de carga
        /// </summary>
        public string xCaracAd { get; set; }
        /// <summary>
        /// caracteristica do servico
        /// </summary>
        public string xCaracSer { get; set; }
        /// <summary>
        /// fornececeor do servico
        /// </summary>
        public string xEmi { get; set; }
        /// <summary>
        /// fluxo
        /// </summary>
        public Compl.Fluxo fluxo { get; set; }
        /// <summary>
        /// Holds the origin, stops and destination of the route; GeraXml wraps these in a fluxo
        /// tag.
        /// </summary>
        public class Fluxo : DocumentoXml
        {
            /// <summary>
            /// sigla da cidade de origem da prestacao
            /// </summary>
            public string xOrig { get; set; }
            /// <summary>
            /// passagens fluxo
            /// </summary>
            public List<string> pass { get; set; }
            /// <summary>
            /// sigla da cidade de destino da prestacao
            /// </summary>
            public string xDest { get; set; }
            /// <summary>
            /// rota do fluxo
            /// </summary>
            public string xRota { get; set; }
            /// <summary>
            /// Every field starts empty rather than null, so the Length and Count checks in GeraXml
            /// never see null.
            /// </summary>
            public Fluxo()
            {
                xDest = string.Empty;
                xOrig = string.Empty;
                pass = new List<string>();
                xRota = string.Empty;
            }
            /// <summary>
            /// Gera a tag fluxo
            /// </summary>
            /// <returns></returns>
            public override string GeraXml()
            {
                StringBuilder texto = new StringBuilder();
                if (xOrig.Length > 0)
                    texto.Append("<xOrig>" + AjustaTextos(xOrig, 60) + "</xOrig>");
                // Empty entries in pass are skipped, and each non-empty one becomes its own
                // pass/xPass pair cut to 15 characters.
                if (pass.Count>0)
                {
                    foreach(string campo in pass)
                        if (campo.Length > 0)
                        { 
                            texto.Append("<pass>");
                            texto.Append("<xPass>" + AjustaTextos(campo, 15) + "</xPass>");
                            texto.Append("</pass>");
                        }
                }
                if (xDest.Length > 0)
                    texto.Append("<xDest>" + AjustaTextos(xDest, 60) + "</xDest>");
                if (xRota.Length > 0)
                    texto.Append("<xRota>" + AjustaTextos(xRota, 60) + "</xRota>");

                // With every field empty, the self-closing "<fluxo/>" is returned, so Compl always
                // emits a fluxo element while fluxo is not null.
                if (texto.ToString().Length > 0)
                    return "<fluxo>" + texto.ToString() + "</fluxo>";
                else
                    return "<fluxo/>";
            }
            /// <summary>
            /// Ler dados do node XML
            /// </summary>
            /// <param name="node"></param>
            public override void ReadXmlNode(XmlNode node)
            {
                xDest = LerElementoXml(node, "xDest");
                xOrig = LerElementoXml(node, "xOrig");
                pass = new List<string>();
                xRota = LerElementoXml(node, "xRota");

                // Each pass element is scanned through its child nodes; only non-empty xPass texts
                // are kept, so blank stops are lost on read.
                foreach (XmlNode nodePass in node.ChildNodes)
                {
                    if (nodePass.LocalName.Equals("pass"))
                    {
                        foreach(XmlNode campo in nodePass.ChildNodes)
                        {
                           string descricao = LerElementoXml(campo, "xPass");
                            if (descricao.Length > 0)
                                pass.Add(descricao);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Entrega programada a cliente - tag entrega
        /// </summary>
        public Entrega Entrega { get; set; }
        /// <summary>
        /// Origem comercial da prestacao do servico, quando diferente da origem fisica;
        /// PREENCHIMENTO OBRIGATORIO PARA PRESTACAO DO SERVICO REDESPACHO INTERMEDIARIO (tpServ = type.tpServ4)
        /// </summary>
        public string origCalc { get; set; }
        /// <summary>
        /// Destino comercial da prestacao do servico, quando diferente do destino fisico;
        /// </summary>
        public string destCalc { get; set; }
        /// <summary>
        /// Informações adicionais de interesse do Fisco do emitente
        /// </summary>
        public string xObs { get; set; }

        /// <summary>
        /// Observacoes Gerais  CONTRIBUINTE
        /// </summary>
        public List<Observacao> ObsCont { get; set; }
        /// <summary>
        /// Tag decides whether the element is written as ObsCont or ObsFisco; Descricao becomes the
        /// xCampo attribute.
        /// </summary>
        public class Observacao
        {
            /// <summary>
            /// preencher com 'ObsCont' para contribuinte e com 'ObsFisco' para fisco
            /// </summary>
            public string Tag = "ObsCont";
            public string Descricao { get; set; }
            public string Texto { get; set; }
            public Observacao()
            {
                Descricao = String.Empty;
                Texto = string.Empty;
                Tag = "ObsCont";
            }
            /// <summary>
            /// The XML comes from ToString, so anything that stringifies an Observacao gets the
            /// element markup. Descricao and Texto are escaped for XML.
            /// </summary>
            public override string ToString()
            {
                StringBuilder texto = new StringBuilder();
                texto.Append("<" + Tag + " xCampo=\"" + System.Security.SecurityElement.Escape(Descricao) + "\">");
                texto.Append("<xTexto>" + System.Security.SecurityElement.Escape(Texto) + "</xTexto>");
                texto.Append("</" + Tag + ">");
                return texto.ToString();
            }
        }
        public List<Observacao> ObsFisco { get; set; }
        /// <summary>
        /// Inclui Observação de interesse do fisco do emitente
        /// </summary>
        /// <param name="campo"></param>
        /// <param name="texto"></param>
        public void AddObservacaoFisco(String campo, string texto)
        {
            // AddObservacaoFisco sets Tag to ObsFisco so it serializes differently from
            // contributor remarks; ObsFisco must not be null.
            Observacao observa = new Observacao();
            observa.Tag = "ObsFisco";
            observa.Texto = texto;
            observa.Descricao = campo;
            ObsFisco.Add(observa);
        }
        /// <summary>
        /// inclui observação de interesse do Contribuinte
        /// </summary>
        /// <param name="campo"></param>
        /// <param name="texto"></param>
        public void AddObservacaoCont(String campo, string texto)
        {
            Observacao observa = new Observacao();
            observa.Texto = texto;
            observa.Descricao = campo;
            ObsCont.Add(observa);
        }
        /// <summary>
        /// Construtor padrão
        /// </summary>
        public Compl()
        {
            xCaracAd = string.Empty;
            xCaracSer = string.Empty;
            xEmi = string.Empty;
            fluxo = new Compl.Fluxo();
            Entrega = new Entrega();
            destCalc = string.Empty;
            origCalc = string.Empty;
            xObs = string.Empty;
            ObsCont = new List<Compl.Observacao>();
            ObsFisco = new List<Observacao>();
        }
        /// <summary>
        /// Gera Tag da Informacao Complementar
        /// </summary>
        /// <returns></returns>
        public override string GeraXml()
        {
            // The order of the children follows the order of these appends, ending with all
            // ObsCont before any ObsFisco.
            StringBuilder texto = new StringBuilder();
            if (this.xCaracAd.Length > 0)
                texto.Append("<xCaracAd>" + AjustaTextos(this.xCaracAd, 15) + "</xCaracAd>");
            if (this.xCaracSer.Length > 0)
                texto.Append("<xCaracSer>" + AjustaTextos(this.xCaracSer, 30) + "</xCaracSer>");
            if (this.xEmi.Length > 0)
                texto.Append("<xEmi>" + AjustaTextos(this.xEmi, 20) + "</xEmi>");
            // The constructor sets fluxo and Entrega, so both are emitted by default, as
            // "<fluxo/>" and an Entrega with semData/semHora.
            if (this.fluxo != null)
                texto.Append(fluxo.GeraXml());
            if (this.Entrega != null)
                texto.Append(Entrega.GeraXml());
            if (this.origCalc.Length > 0)
                texto.Append("<origCalc>" + AjustaTextos(this.origCalc, 40) + "</origCalc>");
            if (this.destCalc.Length > 0)
                texto.Append("<destCalc>" + AjustaTextos(this.destCalc, 40) + "</destCalc>");
            if (this.xObs.Length > 0)
                texto.Append("<xObs>" + AjustaTextos(this.xObs, 2000) + "</xObs>");
            if (this.ObsCont.Count > 0)
            {
                foreach (Observacao OBS in this.ObsCont)
                    texto.Append(OBS.ToString());
            }
            if (this.ObsFisco.Count > 0)
            {
                foreach (Observacao OBS in this.ObsFisco)
                    texto.Append(OBS.ToString());
            }

            // An empty string is returned rather than an empty compl element; but because fluxo
            // and Entrega are always emitted by default, this only happens when both are null.
            if (texto.ToString().Length > 0)
                return "<compl>" + texto.ToString() + "</compl>";
            else
                return string.Empty;
        }
        /// <summary>
        /// Ler dados do node XML
        /// </summary>
        /// <param name="node"></param>
        public override void ReadXmlNode(XmlNode node)
        {
            xCaracAd = LerElementoXml(node, "xCaracAd");
            xCaracSer = LerElementoXml(node, "xCaracSer");
            xEmi = LerElementoXml(node, "xEmi");
            origCalc = LerElementoXml(node, "origCalc");
            destCalc = LerElementoXml(node, "destCalc");
            xObs = LerElementoXml(node, "xObs");
            fluxo = new Fluxo();
            Entrega = new Entrega();
            // Remarks are appended to the existing lists without clearing them first, so reading
            // twice into one instance duplicates them.
            foreach (XmlNode df in node.ChildNodes)
            {
                if (df.LocalName.Equals("ObsCont"))
                {
                    string campo = GetValorAtributo(df, "xCampo");
                    string texto = LerElementoXml(df, "xTexto");
                    AddObservacaoCont(campo, texto);
                }
                if (df.LocalName.Equals("ObsFisco"))
                {
                    string campo = GetValorAtributo(df, "xCampo");
                    string texto = LerElementoXml(df, "xTexto");
                    AddObservacaoFisco(campo, texto);
                }
                if (df.LocalName.Equals("fluxo"))
                {
                    fluxo = new Fluxo();
                    fluxo.ReadXmlNode(df);
                }
                // Matching on "Entrega" is case-sensitive and uses the same spelling GeraXml
                // writes.
                if (df.LocalName.Equals("Entrega"))
                {
                    Entrega = new Entrega();
                    Entrega.ReadXmlNode(df);
                }
            }
        }
    }
}
