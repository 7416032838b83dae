/*
 * Models the ide block of an MDF-e: identification codes, emission and trip dates, start and end
 * UF, the loading municipalities and the UFs along the route. GeraXml concatenates the fields as
 * child elements in a fixed order. Each nested MunCarrega writes its own infMunCarrega element,
 * and each InfPercurso entry becomes an infPercurso/UFPer pair. ReadXmlNode fills the same fields
 * back from a node. Enums are written and read as their integer values, so the numbers assigned to
 * enum members are what appears in the XML.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using Apoio = NFeDllv2.Apoio;

namespace MileLor
{
    [System.Serializable]
    public class DadosMDFe : DocumentoXml
    {
        /// <summary>
        /// The numeric values of these members are written straight into tpTransp, so renumbering
        /// them changes the produced XML.
        /// </summary>
        public enum TTransp
        {
            ETC = 1,
            TAC = 2,
            CTC = 3
        }

        public enum TEmit
        {
            PrestadorServicoTransporte = 1,
            TransportadorCargaPropria = 2
        }

        public enum TModalMD
        {
            Rodoviário = 1,
            Aéreo = 2,
            Aquaviário = 3,
            Ferroviário = 4
        }

        public enum TEmis
        {
            Normal = 1,
            Contingência = 2
        }

        /// <summary>
        /// One loading municipality. The parent writes one infMunCarrega element per entry in its
        /// infMunCarrega list, in list order.
        /// </summary>
        public class MunCarrega : DocumentoXml
        {
            /// <summary>
            /// Código do Município de Carregamento
            /// </summary>
            public int cMunCarrega { get; set; }
            /// Nome do Município de Carregamento
            public string xMunCarrega { get; set; }

            public MunCarrega()
                : base()
            {
                this.cMunCarrega = 0;
                this.xMunCarrega = string.Empty;
            }
            /// <summary>
            /// Método para retornar o XML do documento
            /// </summary>
            /// <returns></returns>
            public override string GeraXml()
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("<infMunCarrega>");
                // cMunCarrega is written as its integer, so the default 0 appears as
                // <cMunCarrega>0</cMunCarrega> rather than being omitted. xMunCarrega is appended
                // as given.
                sb.Append("<cMunCarrega>" + this.cMunCarrega + "</cMunCarrega>");
                sb.Append("<xMunCarrega>" + this.xMunCarrega + "</xMunCarrega>");
                sb.Append("</infMunCarrega>");
                return sb.ToString();
            }

            /// <summary>
            /// M&eacute;todo para ler
            /// </summary>
            /// <param name="node"></param>
            public override void ReadXmlNode(XmlNode node)
            {
                
                this.cMunCarrega = Apoio.Fn.CInt(this.LerElementoXml(node, "cMunCarrega"));
                this.xMunCarrega = this.LerElementoXml(node, "xMunCarrega");
            }

        }///fim do tipo lmunCarrega
        #region Variaveis

        /// <summary>
        /// Código da UF do emitente do MDFe
        /// </summary>
        public int cUF { get; set; }

        public bool ExibeTpTransp = true;

        public TTransp tpTransp { get; set; }

        /// <summary>
        /// Tipo do emitente do MDF-e
        /// </summary>
        public TEmit tpEmit { get; set; }

        /// <summary>
        /// Identificação do ambiente
        /// 1 - Produção
        /// 2 - Homologação
        /// </summary>
        public int tpAmb = 1;

        /// <summary>
        /// Modelo do MDFe
        /// </summary>
        public int mod = 58;


        /// <summary>
        /// Série do Manifesto
        /// </summary>
        public int serie { get; set; }

        /// <summary>
        /// Número de Identificação do MDFe
        /// </summary>
        public int nMDF { get; set; }

        /// <summary>
        /// Código Numérico que compõe a Chave de Acesso
        /// </summary>
        public string cMDF { get; set; }

        /// <summary>
        /// Written as-is by GeraXml; nothing in this class computes it from the other fields.
        /// </summary>
        public int cDV { get; set; }

        /// <summary>
        /// Modalidade de transporte
        /// </summary>
        public TModalMD modal { get; set; }

        /// <summary>
        /// Data e Hora da emissão do MDFe
        /// </summary>
        public DateTime dhEmi { get; set; }
        /// <summary>
        /// Forma de emissão do MDFe
        /// </summary>
        
public TEmis tpEmis = TEmis.Normal;

        /// <summary>
        /// Processo da emissão do MDFe
        /// </summary>
        public int procEmi = 0;

        public string verProc = "1.00";

        /// <summary>
        /// Sigla da UF de carregamento do MDFe
        /// </summary>
        public string UFIni { get; set; }

        /// <summary>
        /// Sigla da UF de descarregamento do MDFe
        /// </summary>
        public string UFFim { get; set; }

        /// <summary>
        /// Data e Hora da inicialização da viagem
        /// </summary>
        public DateTime dhIniViagem { get; set; }

        /// <summary>
        /// Each string is written as one infPercurso/UFPer element, in list order, and an empty
        /// list writes no infPercurso at all.
        /// </summary>
        public List<string> InfPercurso { get; set; }

        public List<MunCarrega> infMunCarrega { get; set; }

        #endregion



        /// <summary>
        /// Starts with both lists empty, both dates at the local current time, serie 1, nMDF 0,
        /// road modal and tpTransp CTC (3).
        /// </summary>
        public DadosMDFe()
            : base()
        {
            this.tpEmit = TEmit.PrestadorServicoTransporte;
            this.serie = 1;
            this.nMDF = 0;
            this.cMDF = string.Empty;
            this.cDV = 0;
            this.modal = TModalMD.Rodoviário;
            this.tpTransp = TTransp.CTC;
            this.dhEmi = DateTime.Now;
            this.UFFim = string.Empty;
            this.UFIni = string.Empty;
            this.dhIniViagem = DateTime.Now;
            this.InfPercurso = new List<string>();
            this.infMunCarrega = new List<MunCarrega>();
            // GeraXml takes the text of the verProc element from this Versao value.
            Versao = "3.00";
        }




        /// <summary>
        /// Método para retornar o XML do documento
        /// </summary>
        /// <returns></returns>
        public override string GeraXml()
        {
            // The output order is exactly the Append order: the identification fields, then every
            // infMunCarrega, then every infPercurso, and dhIniViagem last. Reordering these calls
            // changes the element order of the produced XML.
            StringBuilder sb = new StringBuilder();
            sb.Append("<ide>");
            sb.Append("<cUF>" + this.cUF.ToString() + "</cUF>");
            sb.Append("<tpAmb>" + this.tpAmb.ToString() + "</tpAmb>");
            // Enum casts write the numeric value. For example, the default tpEmit
            // PrestadorServicoTransporte becomes <tpEmit>1</tpEmit>.
            sb.Append("<tpEmit>" + ((int)this.tpEmit).ToString() + "</tpEmit>");
            sb.Append("<tpTransp>" + ((int)this.tpTransp).ToString() + "</tpTransp>");
            sb.Append("<mod>" + this.mod.ToString() + "</mod>");
            sb.Append("<serie>" + this.serie.ToString() + "</serie>");
            sb.Append("<nMDF>" + this.nMDF.ToString() + "</nMDF>");
            sb.Append("<cMDF>" + this.cMDF + "</cMDF>");
            sb.Append("<cDV>" + this.cDV.ToString() + "</cDV>");
            sb.Append("<modal>" + ((int)this.modal).ToString() + "</modal>");
            // Both dates are formatted by ConvertDataUTC here and parsed by ConvertStringToDate in
            // ReadXmlNode.
            sb.Append("<dhEmi>" + ConvertDataUTC(this.dhEmi) + "</dhEmi>");
            sb.Append("<tpEmis>" + ((int)this.tpEmis).ToString() + "</tpEmis>");
            sb.Append("<procEmi>" + this.procEmi.ToString() + "</procEmi>");
            sb.Append("<verProc>" + Versao + "</verProc>");
            sb.Append("<UFIni>" + this.UFIni + "</UFIni>");
            sb.Append("<UFFim>" + this.UFFim + "</UFFim>");

            // Each MunCarrega writes its own wrapper element, so an empty list adds nothing here.
            foreach (MunCarrega mun in this.infMunCarrega)
                sb.Append(mun.GeraXml());


            foreach (string sigla in this.InfPercurso)
            {
                sb.Append("<infPercurso>");
                    sb.Append("<UFPer>" + sigla + "</UFPer>");
                sb.Append("</infPercurso>");
            }

            sb.Append("<dhIniViagem>" + ConvertDataUTC(this.dhIniViagem) + "</dhIniViagem>");
            sb.Append("</ide>");
            return sb.ToString();
        }

        /// <summary>
        /// M&eacute;todo para ler
        /// </summary>
        /// <param name="node"></param>
        public override void ReadXmlNode(XmlNode node)
        {
            // Enum fields are cast from the integer CInt returns without a range check. An unknown
            // code such as 9 in modal still becomes a TModalMD value, one that has no named
            // member.
            this.cUF = Apoio.Fn.CInt(this.LerElementoXml(node, "cUF"));
            this.tpAmb = Apoio.Fn.CInt(this.LerElementoXml(node, "tpAmb"));
            this.tpEmit = (TEmit)Apoio.Fn.CInt(this.LerElementoXml(node, "tpEmit"));
            this.mod = Apoio.Fn.CInt(this.LerElementoXml(node, "mod"));
            this.serie = Apoio.Fn.CInt(this.LerElementoXml(node, "serie"));
            this.nMDF = Apoio.Fn.CInt(this.LerElementoXml(node, "nMDF"));
            this.cMDF = this.LerElementoXml(node, "cMDF");
            this.cDV = Apoio.Fn.CInt(this.LerElementoXml(node, "cDV"));
            this.modal = (TModalMD)Apoio.Fn.CInt(this.LerElementoXml(node, "modal"));
            this.dhEmi = this.ConvertStringToDate(this.LerElementoXml(node, "dhEmi"));
            this.tpEmis = (TEmis)Apoio.Fn.CInt(this.LerElementoXml(node, "tpEmis"));
            this.procEmi = Apoio.Fn.CInt(this.LerElementoXml(node, "procEmi"));
            this.verProc = this.LerElementoXml(node, "verProc");
            this.UFIni = this.LerElementoXml(node, "UFIni");
            this.UFFim = this.LerElementoXml(node, "UFFim");
            this.dhIniViagem = this.ConvertStringToDate(this.LerElementoXml(node, "dhIniViagem"));
            // tpTransp is overwritten only when its element text is non-empty, so a node without
            // it keeps the current value: CTC (3) for a freshly constructed object. Every field
            // above is assigned unconditionally.
            if (this.LerElementoXml(node, "tpTransp") != string.Empty)
                this.tpTransp = (TTransp)Apoio.Fn.CInt(this.LerElementoXml(node, "tpTransp"));

            // The lists are appended to, not cleared, so calling ReadXmlNode twice on one object
            // duplicates the municipalities and route UFs. Only direct children are checked, and
            // LocalName ignores any namespace prefix.
            foreach (XmlNode node1 in node.ChildNodes)
            {
                if (node1.LocalName.Equals("infMunCarrega"))
                {
                    MunCarrega muni = new MunCarrega();
                    muni.ReadXmlNode(node1);
                    this.infMunCarrega.Add(muni);
                }

                if (node1.LocalName.Equals("infPercurso"))
                {
                    string sigla = this.LerElementoXml(node1, "UFPer");
                    this.InfPercurso.Add(sigla);                    
                }
            }
        }
    }
}
