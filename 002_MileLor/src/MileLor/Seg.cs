/*
 * Models the cargo insurance block of an MDF-e: who is responsible for the insurance, the insurer,
 * the policy number and a list of endorsement numbers, written as one seg element. GeraXml
 * delegates infResp and infSeg to the nested Responsavel and Seguradora classes, then adds nApol
 * and one nAver per non-empty Averbacao. ReadXmlNode rebuilds both nested objects, collects nAver
 * values and then renumbers every Averbacao's Indice to its list position. Averbacao is a plain
 * value holder compared by its number, not an XML part of its own.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using Apoio = NFeDllv2.Apoio;

namespace MileLor
{
    public class Seg : DocumentoXml
    {

        /// <summary>
        /// Classe Seguradora
        /// </summary>
        public class Seguradora : DocumentoXml
        {
            /// Nome da Seguradora
            public string xSeg { get; set; }
            /// CPF/CNPJ da seguradora
            public string CpfCnpj { get; set; }

            public Seguradora()
                : base()
            {
                this.xSeg = string.Empty;
                this.CpfCnpj = string.Empty;
            }

            /// <summary>
            /// Método para retornar o XML do documento
            /// </summary>
            /// <returns></returns>
            public override string GeraXml()
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("<infSeg>");
                // xSeg is always written, even when empty, with 30 passed to AjustaTextos; the
                // document number is added only when set.
                sb.Append("<xSeg>" + Apoio.Fn.AjustaTextos(this.xSeg, 30) + "</xSeg>");
                if (!string.IsNullOrEmpty(this.CpfCnpj))
                {
                    // A cleaned length of 14 selects CNPJ and any other length selects CPF. For
                    // example, an 11-character value writes <CPF>.
                    if (Apoio.Fn.RemoveChar(this.CpfCnpj).Length == 14)
                        sb.Append("<CNPJ>" + Apoio.Fn.RemoveChar(this.CpfCnpj) + "</CNPJ>");
                    else
                        sb.Append("<CPF>" + Apoio.Fn.RemoveChar(this.CpfCnpj) + "</CPF>");
                }
                sb.Append("</infSeg>");
                return sb.ToString();
            }

            /// <summary>
            /// M&eacute;todo para ler
            /// </summary>
            /// <param name="node"></param>
            public override void ReadXmlNode(XmlNode node)
            {
                this.xSeg = this.LerElementoXml(node, "xSeg");
                // CNPJ is tried first and CPF only if that comes back null or empty, so a node
                // carrying both keeps the CNPJ.
                this.CpfCnpj = this.LerElementoXml(node, "CNPJ");

                if (string.IsNullOrEmpty(this.CpfCnpj))
                    this.CpfCnpj = this.LerElementoXml(node, "CPF");

            }

        }///fim do tipo Seguradora


        /// <summary>
        /// Identifies who is responsible for the insurance by role, plus an optional CPF or CNPJ.
        /// </summary>
        public class Responsavel : DocumentoXml
        {
            public enum TpRespSeg
            {
                EmitenteMDFe = 1,
                Contratante = 2
            }


            public Responsavel()
                : base()
            {
                // EmitenteMDFe (1) is the default, the same value ReadXmlNode substitutes when
                // respSeg converts to 0.
                this.respSeg = TpRespSeg.EmitenteMDFe;
                this.CpfCnpj = string.Empty;
            }


            public TpRespSeg respSeg { get; set; }
            /// CPF/CNPJ do responsável
            public string CpfCnpj { get; set; }

            /// <summary>
            /// Método para retornar o XML do documento
            /// </summary>
            /// <returns></returns>
            public override string GeraXml()
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("<infResp>");

                // respSeg is always written as its number, while CPF or CNPJ is written only when
                // CpfCnpj is set.
                sb.Append("<respSeg>" + ((int)this.respSeg).ToString() + "</respSeg>");

                if (!string.IsNullOrEmpty(this.CpfCnpj))
                {

                    if (Apoio.Fn.RemoveChar(this.CpfCnpj).Length == 14)
                        sb.Append("<CNPJ>" + Apoio.Fn.RemoveChar(this.CpfCnpj) + "</CNPJ>");
                    else
                        sb.Append("<CPF>" + Apoio.Fn.RemoveChar(this.CpfCnpj) + "</CPF>");
                }

                sb.Append("</infResp>");
                return sb.ToString();
            }

            /// <summary>
            /// M&eacute;todo para ler
            /// </summary>
            /// <param name="node"></param>
            public override void ReadXmlNode(XmlNode node)
            {
                int tpResp = Apoio.Fn.CInt(this.LerElementoXml(node, "respSeg"));
                // A code of 0 is replaced by 1 (EmitenteMDFe), since 0 has no member in TpRespSeg.
                // Other values are cast unchecked, so 5 stays 5.
                tpResp = (tpResp == 0 ? 1 : tpResp);
                this.respSeg = (TpRespSeg)tpResp;
                this.CpfCnpj = this.LerElementoXml(node, "CNPJ");

                if (string.IsNullOrEmpty(this.CpfCnpj))
                    this.CpfCnpj = this.LerElementoXml(node, "CPF");

            }

        }///fim da classe Responsável


        /// <summary>
        /// Classe Averbação
        /// </summary>
        public class Averbacao
        {
            /// <summary>
            /// Both constructors start Indice at 0; Seg.ReadXmlNode later sets it to the entry's
            /// list position.
            /// </summary>
            public Averbacao()
            {
                this.Indice = 0;
                this.Numero = string.Empty;               
            }

            public Averbacao(string nro)
            {
                this.Indice = 0;
                this.Numero = nro;
            }

            /// <summary>
            /// Position of this entry in Seg.Averbacoes. After loading, ReadXmlNode sets it to 0,
            /// 1, 2 and so on along the list.
            /// </summary>
            public int Indice { get; set; }

            /// <summary>
            /// Qualificador das informaçoes do Seguro da Carga
            /// </summary>
            public string Numero { get; set; }

            /// <summary>
            /// A null Numero is replaced by empty on the instance itself before being returned, so
            /// ToString never returns null.
            /// </summary>
            public override string ToString()
            {
                if (string.IsNullOrEmpty(this.Numero))
                    this.Numero = string.Empty;

                return this.Numero;
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            /// <summary>
            /// Comparison is by Numero, ignoring case through ToUpper, after turning a null Numero
            /// into empty on both objects. Indice is not compared, so entries at different
            /// positions with the same number are equal.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (!(obj is Seg.Averbacao))
                    return false;

                if (string.IsNullOrEmpty(this.Numero))
                    this.Numero = string.Empty;

                Seg.Averbacao cobr = (Seg.Averbacao)obj;

                if (string.IsNullOrEmpty(cobr.Numero))
                    cobr.Numero = string.Empty;

                return this.Numero.ToUpper().Equals(cobr.Numero.ToUpper());
            }
        }

        #region Variaveis


        public Seguradora InfSeg { get; set; }

        public Responsavel InfResp { get; set; }

        /// <summary>
        /// Número da Apólice
        /// </summary>
        public string NroApolice { get; set; }

        /// <summary>
        /// Each entry becomes one nAver element. Entries with an empty Numero are skipped on output
        /// and never added on input.
        /// </summary>
        public List<Averbacao> Averbacoes { get; set; }




        public int Indice { get; set; }

        #endregion Fim Variáveis


        /// <summary>
        /// Both nested parts are created here, so GeraXml can always call them even if nothing was
        /// set.
        /// </summary>
        public Seg()
            : base()
        {
            this.InfResp = new Responsavel();
            this.InfSeg = new Seguradora();
            this.NroApolice = string.Empty;
            this.Averbacoes = new List<Averbacao>();

        }


        /// <summary>
        /// Método para retornar o XML do documento
        /// </summary>
        /// <returns></returns>
        public override string GeraXml()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("<seg>");
            // The order inside seg is infResp, infSeg, nApol, then the nAver list.
            sb.Append(this.InfResp.GeraXml());
            sb.Append(this.InfSeg.GeraXml());
            if (!string.IsNullOrEmpty(this.NroApolice))
                sb.Append("<nApol>" + AjustaTextos(this.NroApolice, 20) + "</nApol>");
                
            // AjustaTextos is called with 40 for each endorsement number.
            foreach (Averbacao aver in this.Averbacoes)
                if (aver.Numero.Length > 0)
                    sb.Append("<nAver>" + Apoio.Fn.AjustaTextos(aver.Numero, 40) + "</nAver>");

            sb.Append("</seg>");
            return sb.ToString();
        }



        /// <summary>
        /// M&eacute;todo para ler
        /// </summary>
        /// <param name="node"></param>
        public override void ReadXmlNode(XmlNode node)
        {
            // Both nested objects are replaced up front, so a node without infResp or infSeg
            // leaves fresh defaults rather than the previous values. NroApolice is overwritten
            // too, but Averbacoes is appended to.
            this.InfSeg = new Seguradora();
            this.InfResp = new Responsavel();
            this.NroApolice = this.LerElementoXml(node, "nApol");


            foreach (XmlNode node1 in node.ChildNodes)
            {
                if (node1.Name == "infResp")
                {
                    this.InfResp = new Responsavel();
                    this.InfResp.ReadXmlNode(node1);
                }

                if (node1.Name == "infSeg")
                {
                    this.InfSeg = new Seguradora();
                    this.InfSeg.ReadXmlNode(node1);
                }

                if (node1.Name == "nAver")
                {
                    // nAver text goes through SetTexto, and the entry is kept only if the result
                    // has length above zero.
                    Averbacao av = new Averbacao(Apoio.Fn.SetTexto(node1.InnerText));
                    if (av.Numero.Length > 0)
                        this.Averbacoes.Add(av);
                }
            }//fim do for do node
            // Keeps the list non-null before the renumbering loop below.
            if (this.Averbacoes == null)
                this.Averbacoes = new List<Averbacao>();

            // Indices are reassigned over the whole list, including entries already present before
            // this call. For example, two existing entries plus three read ones are numbered 0 to
            // 4.
            for (int x = 0; x < this.Averbacoes.Count; x++)
                this.Averbacoes[x].Indice = x;


        }

    }//fim da classe principal
}
