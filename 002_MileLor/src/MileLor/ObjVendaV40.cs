/*
 * Builds the layout 4.00 electronic invoice XML from an NFE_Capa sale header and its item list,
 * then saves the document and checks it against the schema named in xsdFile. The constructor
 * copies header values into inherited fields. CreateXml writes ide, emitter, recipient, delivery,
 * items, totals, transport, billing, payment and additional-info groups in that order. It calls
 * GerarChave for the key, CreateICMSs or CreateISSQN and CreateICMSUFDest for each item, and
 * CreateInfRespTec last. finNFe and indFinal are set while ide is written and read later by
 * CreateICMSUFDest, while geraICMSUFDest and obsPartilha carry results from the item loop into the
 * totals and infCpl.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using NFeDllv2.Apoio;
using NFeDllv2.GerenciaNFe.Interface;
using System.Xml.XPath;
using NFe.Settings;


namespace MileLor
{
    /// <summary>
    /// Layout 4.00 writer derived from ObjVenda that works on one sale held in Venda; state built
    /// during CreateXml, such as geraICMSUFDest and the partition sums added onto Venda, is not
    /// reset when CreateXml starts, so each instance is meant for one build of one sale.
    /// </summary>
    public class ObjVendaV40 : ObjVenda
    {
        /// <summary>
        /// Converte para Decimal
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        protected decimal CDec(string row)
        {

            // A null string throws NullReferenceException here, before the try block, so only the
            // parse failures inside the try are turned into 0.
            if (row.Length == 0)
                row = "0";

            // Drops every comma and reads the dot as the decimal separator whatever the culture,
            // so "1,234.56" becomes 1234.56. An unparseable string yields 0 instead of throwing,
            // and an empty string yields 0 as well.
            row = row.Replace(",", string.Empty);
            try
            {
                return Convert.ToDecimal(row, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Converte para decimal
        /// </summary>
        /// <param name="row"></param>
        /// <param name="nCasas"></param>
        /// <returns></returns>
        protected decimal CDec(string row, int nCasas)
        {
            if (row.Length == 0)
                row = "0";

            // Same reading as the single-argument CDec, then rounded to nCasas places. For
            // example, nCasas 2 turns 3.14159 into 3.14.
            row = row.Replace(",", string.Empty);
            try
            {
                decimal numeroD = Convert.ToDecimal(row, System.Globalization.CultureInfo.InvariantCulture);
                // AwayFromZero rounds midpoints away from zero: 2.345 with nCasas 2 gives 2.35 and
                // -2.345 gives -2.35, where the default banker's rounding would give 2.34 and
                // -2.34.
                return Math.Round(numeroD, nCasas, MidpointRounding.AwayFromZero);
            }
            catch (Exception)
            {
                return 0;
            }

        }


        /// <summary>
        /// Final-consumer indicator written into ide: CreateXml sets it to 1 or 0 while building
        /// ide, and CreateICMSUFDest requires it to be 1, so the destination split depends on ide
        /// having been written first.
        /// </summary>
        private int indFinal = 0;
        /// <summary>
        /// Purpose code derived from Venda.TipoNFe in CreateXml (Normal 1, Complementar 2,
        /// CancelamentoVenda 3, DevolucaoMercadoria 4); it stays 0 when TipoNFe matches none of
        /// them, and CreateICMSUFDest turns the split off for 2 and 3.
        /// </summary>
        private int finNFe = 0;
        /// <summary>
        /// Note-wide switch for the interstate destination split. It starts true, CreateICMSs
        /// clears it for complementary notes, CreateICMSUFDest recomputes or clears it, and
        /// CreateXml reads its final value to decide whether the three partition totals go into
        /// ICMSTot.
        /// </summary>
        private bool geraICMSUFDest = true;
        /// <summary>
        /// Per-item flag that CreateICMSs sets at every call, so for any item CreateICMSs must run
        /// before CreateICMSUFDest, or the flag of the previous item would be used.
        /// </summary>
        private bool itemSemICMSUFDest = false;
        #region NFCe
        /// <summary>
        /// Set in CreateXml when Venda.nrModeloNF is 65; it then forces the current time as issue
        /// date, forces freight mode 9 and leaves out the compra group.
        /// </summary>
        private bool isNFCe = false;
        #endregion
        /// <summary>
        /// Carrega Objeto NFE - 4.00
        /// Ler Venda e converte para XML
        /// </summary>
        /// <param name="DadosNf"></param>
        public ObjVendaV40(NFE_Capa DadosNf)
            : base(DadosNf)
        {
            // Namespace values kept in inherited fields; the root element is created with
            // targetNamespace as its xmlns.
            targetNamespace = "http://www.portalfiscal.inf.br/nfe";
            xmlns_xsi = "http://www.w3.org/2001/XMLSchema-instance";

            // Validator passes xsdFile on for the schema check, and Versao is written both as the
            // infNFe versao attribute and as verProc in ide.
            xsdFile = "nfe_v4.00.xsd";
            Versao = "4.00";
            // XMLNFe stays empty until CreateXml has saved and validated the document, so an empty
            // XMLNFe after a build means it failed.
            isEmpty = false;
            XMLNFe = "";

            nrTipoOperacao = 100;

            stStatus = 0;

            // The header money fields are zeroed first and then overwritten below from the sale.
            ValorFreteNota = 0;
            ValorDescontoNota = 0;
            ValorSeguroNota = 0;
            ValorTotalProdutos = 0;

            // Venda is the sale that every later method reads; the constructor only records a
            // message in m_Error for a missing header, and CreateXml checks again and returns
            // false.
            Venda = DadosNf;
            if (Venda == null) {
                m_Error = "Não foi possível obter a Capa da Nota Fiscal";
            }

            // An empty item list only records the message here and construction goes on; CreateXml
            // repeats this check and stops with false.
            if (Venda.Itens.Count == 0) {
                m_Error = "Não foi possível obter a Capa da Nota Fiscal";
            }

            stCodigoNf = Venda.stCodigoNf;
            DoctstInfo = Venda.stInfo;
            // Every '@' in the header information text becomes a space before trimming; for
            // example 'Pedido@123 ' becomes 'Pedido 123', and this text later starts the infCpl
            // content.
            DoctstInfo = DoctstInfo.Replace("@", " ").Trim();
            // The status and stored XML are read through Fn.CInt and ValorLinha; a non-empty stXml
            // later decides whether the stored key can be reused.
            stStatus = Fn.CInt(Venda.stStatus);
            stXml = ValorLinha(Venda.stXml);
            // Freight, discount, insurance and product totals are formatted with two places by
            // SetValue and parsed back with Fn.CDec, so what is stored is the two-place form that
            // SetValue produced, not the raw header value.
            ValorFreteNota = Fn.CDec(SetValue(ValorLinha(Venda.vrFrete), 2));
            ValorDescontoNota = Fn.CDec(SetValue(ValorLinha(Venda.vrDesconto), 2));
            ValorSeguroNota = Fn.CDec(SetValue(ValorLinha(Venda.vrSeguro), 2));
            ValorTotalProdutos = Fn.CDec(SetValue(ValorLinha(Venda.vrProdutos), 2));
            NroPedido = ValorLinha(Venda.NroPedido);
            // tpEmis is kept as text because it is written into ide as is, compared with '4', '6'
            // and '7', and appended to the key in GerarChave.
            GMT = DadosNf.GMT;
            tpEmis = DadosNf.tpEmis.ToString();
        }

        /// <summary>
        /// Appends infRespTec under the given parent with fixed contact fields and, when the sale
        /// has a CSRT id other than '-1' and a CSRT value, the idCSRT and hashCSRT pair; it reads
        /// stChave, so CreateXml calls it only after the key is final.
        /// </summary>
        public bool CreateInfRespTec(XmlElement ParentElement)
        {
            XmlElement InfRespTec = AddElement(ParentElement, "infRespTec");

            AddElement(InfRespTec, "CNPJ", "00000000000000");
            AddElement(InfRespTec, "xContato", "CONTATO RESPONSAVEL");
            AddElement(InfRespTec, "email", "suporte@software.example");
            AddElement(InfRespTec, "fone", "1100000000");

            // hashCSRT is SHA-1 over the bytes of the CSRT followed by stChave in the system
            // default encoding, written by HexStringFromBytes as lowercase hex; the 20-byte digest
            // gives 40 characters.
            if (!string.IsNullOrEmpty(Venda.IdCSRT) && !string.IsNullOrEmpty(Venda.CSRT) && (Venda.IdCSRT != "-1"))
            {
                string strValue = Venda.CSRT + stChave;
                System.Security.Cryptography.SHA1CryptoServiceProvider sha1 = new System.Security.Cryptography.SHA1CryptoServiceProvider();
                byte[] bytes = System.Text.Encoding.Default.GetBytes(strValue);
                strValue = HexStringFromBytes(sha1.ComputeHash(bytes));
                // Any exception while adding the two CSRT elements is swallowed, so the group can
                // end up without them; the method returns true in every path.
                try
                {
                    AddElement(InfRespTec, "idCSRT", Venda.IdCSRT);
                    AddElement(InfRespTec, "hashCSRT", strValue);
                }
                catch (Exception)
                {
                }
            }

            return true;
        }

        /// <summary>
        /// Each byte becomes two lowercase hex digits with a leading zero, e.g. {0x0A, 0xFF} gives
        /// '0aff'; an empty array gives an empty string.
        /// </summary>
        public string HexStringFromBytes(byte[] bytes)
        {
            var sb = new StringBuilder();
            foreach (byte b in bytes)
            {
                var hex = b.ToString("x2");
                sb.Append(hex);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Fills the ISSQN group of a service item; values are formatted to two places and the
        /// method returns true in every path, and CreateXml does not read that result.
        /// </summary>
        public bool CreateISSQN(NFE_Produtos it, XmlElement ParentElement)
        {
            // add Tag        
            AddElement(ParentElement, "vBC", SetValue(it.vrBaseCalculoIss, 2));
            AddElement(ParentElement, "vAliq", SetValue(it.vrAliquotaIss, 2));
            AddElement(ParentElement, "vISSQN", SetValue(it.vrIss, 2));
            // cMunFG is the recipient's municipality when ISSgeradoDestinatario is set and the
            // emitter's otherwise; cMun further down is the emitter's in both cases.
            if (Venda.ISSgeradoDestinatario)
                AddElement(ParentElement, "cMunFG", Venda.Destinatario.nrMunicipio);
            else
                AddElement(ParentElement, "cMunFG", Venda.Emitente.nrMunicipio);
            // cListServ keeps the last four digits of the service type and puts a dot in the
            // middle: 1401 becomes '00001401', then '1401', then '14.01'; 705 becomes '07.05';
            // 12345 keeps '2345' and becomes '23.45'.
            var cListServ = "0000" + it.idTipoServico.ToString();
            cListServ = cListServ.Substring(cListServ.Length - 4, 4);
            cListServ = cListServ.Substring(0, 2) + "." + cListServ.Substring(2, 2);
            AddElement(ParentElement, "cListServ", cListServ);

            // Deduction, other values and conditional discount appear only when positive; vDeducao
            // takes the item's vrReducaoBcIcms, and vISSRet takes vICMSSTRet whenever it is
            // non-zero, negative values included.
            if (it.vrReducaoBcIcms > 0)
                AddElement(ParentElement, "vDeducao", SetValue(it.vrReducaoBcIcms, 2));

            if (it.vrOutros > 0)
                AddElement(ParentElement, "vOutro", SetValue(it.vrOutros, 2));

            if (it.vrDesconto > 0)
                AddElement(ParentElement, "vDescCond", SetValue(it.vrDesconto, 2));
            if (it.vICMSSTRet != 0)
                AddElement(ParentElement, "vISSRet", SetValue(it.vICMSSTRet, 2));

            // indISS is written from the item's IndISS value as it is, with no range check.
            AddElement(ParentElement, "indISS", it.IndISS.ToString());

            // cServico takes stNcm when it is non-empty; an empty stNcm leaves the element out,
            // and a null stNcm throws here.
            if (it.stNcm.Length > 0)
                AddElement(ParentElement, "cServico", it.stNcm);

            AddElement(ParentElement, "cMun", Venda.Emitente.nrMunicipio.ToString());
            AddElement(ParentElement, "cPais", Venda.Emitente.nrPais.ToString());

            // indIncentivo is '1' only when IncentivoFiscalISS is 1; every other value, including
            // 0, writes '2'.
            if (Venda.IncentivoFiscalISS == 1)
                AddElement(ParentElement, "indIncentivo", "1");
            else
                AddElement(ParentElement, "indIncentivo", "2");

            return true;
        }




        /// <summary>
        /// Writes the one ICMS subgroup that matches the item's code into ParentElement and sets
        /// itemSemICMSUFDest for CreateICMSUFDest. On conflicting data it returns false with
        /// m_Error set; CreateXml ignores the return value, but the message it leaves makes
        /// CreateXml fail before saving.
        /// </summary>
        public override bool CreateICMSs(NFE_Produtos it, XmlElement ParentElement)
        {
            // Both checks look at it.stCst even for Simples Nacional emitters, whose group is
            // chosen by CSOSN below. Example: CST 20 with vrBaseCalculoIcms 100 and
            // vrReducaoBcIcms 0 fails, because base and reduction must both be non-zero.
            if ((it.stCst == "20" || it.stCst == "70") && (it.vrBaseCalculoIcms == 0 || it.vrReducaoBcIcms == 0))
            {
                m_Error = "Dados conflitantes para utilização da regra CST = " + it.stCst + "\r\nreferentes ao produto:\r\n" + it.stProduto + "\r\nnão foi encontrado o valor da redução do ICMS.";
                return false;
            }

            // CST 10, 30 and 70 need both the ICMS rate and the ST rate to be non-zero; CST 30
            // with vrAliquotaSt 0, or with vrAliquotaIcms 0, fails here.
            if ( (it.vrAliquotaIcms == 0 || it.vrAliquotaSt == 0)
                && ( it.stCst == "10" || it.stCst == "30" || it.stCst == "70" )
                )
            {
                m_Error = "Dados conflitantes para utilização da regra CST = " + it.stCst + "\r\nreferentes ao produto:\r\n" + it.stProduto;
                return false;
            }

            XmlElement Imposto;

            var stCst = "";
            // A Simples Nacional emitter without the excess flag is keyed by the item's CSOSN and
            // every other emitter by its CST; a CSOSN of 0 stops the item with a message naming
            // the product and its code.
            if (Venda.Emitente.flSimplesNacional && (!Venda.Emitente.flSimplesNacionalExcesso))
            {
                stCst = it.nrCSOSN.ToString();
                if (stCst == "0")
                {
                    m_Error = "O produto " + it.stProduto.ToString() + " não contem os impostos de CSOSN cadastrado para o tipo Simples Nacional sem Excessão.\r\n\r\n\r\nCódigo do Produto: " + it.nrCodigoProduto;
                    return false;
                }
            }
            else
            {
                stCst = it.stCst;
            }


            // These codes leave only this item without the interstate destination split; the
            // note-wide geraICMSUFDest is not changed by them.
            itemSemICMSUFDest = false;
            if (new string[] { "40", "103", "41", "300", "400" }.Contains(stCst))
            {
                itemSemICMSUFDest = true;
            }

            // A complementary note clears the note-wide switch, so CreateICMSUFDest returns false
            // at its first check for this and every later item, and ICMSTot leaves out the
            // partition totals.
            if (Venda.TipoNFe == NFE_Capa.TiposNfe.Complementar)
            {
                geraICMSUFDest = false;
            }

            // Three-digit case labels are CSOSN codes from the Simples branch and two-digit ones
            // are CST codes. A code matching no case writes no subgroup, leaving the ICMS element
            // empty, and the method still returns true.
            switch (stCst)
            {
                // Tributado pelo Simples Nacional com permissão de crédito
                case "101":
                    // pCredSN and vCredICMSSN are copied from the item; no credit is computed
                    // here.
                    Imposto = AddElement(ParentElement, "ICMSSN101");

                    AddElement(Imposto, "orig", it.OrigemMercadoria.ToString());
                    AddElement(Imposto, "CSOSN", it.nrCSOSN.ToString());
                    AddElement(Imposto, "pCredSN", SetValue(it.nrpCREDSN, 2));
                    AddElement(Imposto, "vCredICMSSN", SetValue(it.vCredICMSSN, 2));
                    break;
                // Tributado pelo Simples Nacional sem permissão de crédito
                case "102":
                case "300":
                case "103":
                case "400":
                    // CSOSN 102, 103, 300 and 400 share ICMSSN102, which holds only origin and
                    // CSOSN; the CSOSN element keeps the item's own code, so 300 is written as
                    // 300.
                    Imposto = AddElement(ParentElement, "ICMSSN102");

                    AddElement(Imposto, "orig", it.OrigemMercadoria.ToString());
                    AddElement(Imposto, "CSOSN", it.nrCSOSN.ToString());
                    break;
                // TRIBUTADAS PELO SIMPLES NACIONAL COM PERMISSÃO DE CRÉDITO E COM COBRANÇA DO ICMS POR SUBSTITUIÇÃO TRIBUTÁRIA.
                case "201":
                    Imposto = AddElement(ParentElement, "ICMSSN201");
                    AddElement(Imposto, "orig", it.OrigemMercadoria.ToString());
                    AddElement(Imposto, "CSOSN", it.nrCSOSN.ToString());
                    AddElement(Imposto, "modBCST", it.nrmodBCST.ToString());

                    AddElement(Imposto, "pMVAST", SetValue(it.nrpMVAST, 2));
                    // In ICMSSN201 pRedBCST reuses the item's ICMS base reduction and is written
                    // only when that value is positive.
                    if (it.vrReducaoBcIcms > 0)
                        AddElement(Imposto, "pRedBCST", SetValue(it.vrReducaoBcIcms, 2));

                    AddElement(Imposto, "vBCST", SetValue(it.vrBaseCalculoSt, 2));
                    AddElement(Imposto, "pICMSST", SetValue(it.vrAliquotaSt, 2));
                    AddElement(Imposto, "vICMSST", SetValue(it.vrSt, 2));

                    AddElement(Imposto, "pCredSN", SetValue(it.nrpCREDSN, 2));
                    AddElement(Imposto, "vCredICMSSN", SetValue(it.vCredICMSSN, 2));

                    break;
                // TRIBUTADA PELO SIMPLES NACIONAL SEM PERMISSÃO DE CRÉDITO E COM COBRANÇA DE ICMS POR SUBSTITUIÇÃO TRIBUTÁRIA                            
                case "203":
                case "202":
                    // CSOSN 202 and 203 share ICMSSN202; unlike 201 it writes pRedBCST
                    // unconditionally, even when vrReducaoBcIcms is 0, and carries no credit
                    // fields.
                    Imposto = AddElement(ParentElement, "ICMSSN202");
                    AddElement(Imposto, "orig", it.OrigemMercadoria.ToString());
                    AddElement(Imposto, "CSOSN", it.nrCSOSN.ToString());
                    AddElement(Imposto, "modBCST", it.nrmodBCST.ToString());
                    AddElement(Imposto, "pMVAST", SetValue(it.nrpMVAST, 2));
                    AddElement(Imposto, "pRedBCST", SetValue(it.vrReducaoBcIcms, 2));
                    AddElement(Imposto, "vBCST", SetValue(it.vrBaseCalculoSt, 2));
                    AddElement(Imposto, "pICMSST", SetValue(it.vrAliquotaSt, 2));
                    // vICMSST is taken from vrSt, as in the other ST groups.
                    AddElement(Imposto, "vICMSST", SetValue(it.vrSt, 2));

                    break;
                // ICMS COBRADO ANTERIORMENTE POR ST (SUBSTITUTO OU
                // SUBSTITUIDO)
                case "500":
                    Imposto = AddElement(ParentElement, "ICMSSN500");

                    AddElement(Imposto, "orig", it.OrigemMercadoria.ToString());
                    AddElement(Imposto, "CSOSN", it.nrCSOSN.ToString());
                    // In ICMSSN500 pST and vICMSSubstituto are fixed at zero; only the retained
                    // base and retained ICMS come from the item.
                    AddElement(Imposto, "vBCSTRet", SetValue(it.vBCSTRet, 2));
                    AddElement(Imposto, "pST", SetValue("0", 2));
                    AddElement(Imposto, "vICMSSubstituto", SetValue("0", 2));
                    AddElement(Imposto, "vICMSSTRet", SetValue(it.vICMSSTRet, 2));

                    break;
                // OUTROS (INTEGRAL)
                case "900":
                    Imposto = AddElement(ParentElement, "ICMSSN900");

                    AddElement(Imposto, "orig", it.OrigemMercadoria.ToString());
                    AddElement(Imposto, "CSOSN", it.nrCSOSN.ToString());
                    // ICMSSN900 writes the normal ICMS fields only when the item has an ICMS rate,
                    // and the ST fields only when there is also an ST base; with no rate it writes
                    // the credit pair when pCredSN is non-zero. Here pRedBCST comes from
                    // nrpRedBCST, while 201, 202, 70 and 90 reuse vrReducaoBcIcms.
                    if (it.vrAliquotaIcms != 0)
                    {
                        AddElement(Imposto, "modBC", it.stModeloBcIcms);
                        AddElement(Imposto, "vBC", SetValue(it.vrBaseCalculoIcms, 2));
                        if (it.vrReducaoBcIcms != 0)
                            AddElement(Imposto, "pRedBC", SetValue(it.vrReducaoBcIcms, 2));
                        AddElement(Imposto, "pICMS", SetValue(it.vrAliquotaIcms, 2));
                        AddElement(Imposto, "vICMS", SetValue(it.vrIcms, 2));
                        if (it.vrBaseCalculoSt != 0)
                        {
                            AddElement(Imposto, "modBCST", it.stModeloBcSt.ToString());
                            AddElement(Imposto, "pMVAST", SetValue(it.nrpMVAST, 2));
                            if (it.nrpRedBCST != 0)
                            {
                                AddElement(Imposto, "pRedBCST", SetValue(it.nrpRedBCST, 2));
                            }
                            AddElement(Imposto, "vBCST", SetValue(it.vrBaseCalculoSt, 2));
                            // pICMSST is taken from vrAliquotaSt, the ST rate. The same holds in
                            // the 10, 30, 70 and 90 groups.
                            AddElement(Imposto, "pICMSST", SetValue(it.vrAliquotaSt, 2));
                            AddElement(Imposto, "vICMSST", SetValue(it.vrSt, 2));
                            if (it.pFCPST != 0)
                            {
                                AddElement(Imposto, "vBCFCPST", SetValue(it.vBCFCPST, 2));
                                AddElement(Imposto, "pFCPST", SetValue(it.pFCPST, 2));
                                AddElement(Imposto, "vFCPST", SetValue(it.vFCPST, 2));
                            }
                        }
                    }
                    else
                    {
                        if (it.nrpCREDSN != 0)
                        {
                            AddElement(Imposto, "pCredSN", SetValue(it.nrpCREDSN, 2));
                            AddElement(Imposto, "vCredICMSSN", SetValue(it.vCredICMSSN, 2));
                        }
                    }

                    break;
                case "00":
                    Imposto = AddElement(ParentElement, "ICMS00");

                    // The regular CST groups take orig from stOrigem, while the Simples groups
                    // above take it from OrigemMercadoria.
                    AddElement(Imposto, "orig", it.stOrigem.ToString());
                    AddElement(Imposto, "CST", it.stCst );
                    AddElement(Imposto, "modBC", it.stModeloBcIcms);
                    AddElement(Imposto, "vBC", SetValue(it.vrBaseCalculoIcms, 2));
                    AddElement(Imposto, "pICMS", SetValue(it.vrAliquotaIcms, 2));
                    AddElement(Imposto, "vICMS", SetValue(it.vrIcms, 2));

                    break;
                case "10":
                    Imposto = AddElement(ParentElement, "ICMS10");

                    AddElement(Imposto, "orig", it.stOrigem.ToString());
                    AddElement(Imposto, "CST", it.stCst );
                    AddElement(Imposto, "modBC", it.stModeloBcIcms.ToString());

                    AddElement(Imposto, "vBC", SetValue(it.vrBaseCalculoIcms, 2));
                    AddElement(Imposto, "pICMS", SetValue(it.vrAliquotaIcms, 2));
                    AddElement(Imposto, "vICMS", SetValue(it.vrIcms, 2));
                    AddElement(Imposto, "modBCST", it.stModeloBcSt.ToString());
                    AddElement(Imposto, "vBCST", SetValue(it.vrBaseCalculoSt, 2));
                    AddElement(Imposto, "pICMSST", SetValue(it.vrAliquotaSt, 2));
                    AddElement(Imposto, "vICMSST", SetValue(it.vrSt, 2));
                    // The FCP-ST triple is written only when pFCPST is non-zero; the same rule
                    // repeats in ICMS30, ICMS70, ICMS90 and ICMSSN900.
                    if (it.pFCPST != 0)
                    {
                        AddElement(Imposto, "vBCFCPST", SetValue(it.vBCFCPST, 2));
                        AddElement(Imposto, "pFCPST", SetValue(it.pFCPST, 2));
                        AddElement(Imposto, "vFCPST", SetValue(it.vFCPST, 2));
                    }

                    break;
                case "20":
                    Imposto = AddElement(ParentElement, "ICMS20");

                    AddElement(Imposto, "orig", it.stOrigem.ToString());
                    AddElement(Imposto, "CST", it.stCst );
                    AddElement(Imposto, "modBC", it.stModeloBcIcms.ToString());
                    // ICMS20 writes pRedBC unconditionally; the check at the top requires a
                    // non-zero reduction and base whenever it.stCst is 20.
                    AddElement(Imposto, "pRedBC", SetValue(it.vrReducaoBcIcms, 2));
                    AddElement(Imposto, "vBC", SetValue(it.vrBaseCalculoIcms, 2));
                    AddElement(Imposto, "pICMS", SetValue(it.vrAliquotaIcms, 2));
                    AddElement(Imposto, "vICMS", SetValue(it.vrIcms, 2));

                    break;
                case "30":
                    Imposto = AddElement(ParentElement, "ICMS30");

                    AddElement(Imposto, "orig", it.stOrigem.ToString());
                    AddElement(Imposto, "CST", it.stCst );
                    AddElement(Imposto, "modBCST", it.stModeloBcSt.ToString());
                    AddElement(Imposto, "vBCST", SetValue(it.vrBaseCalculoSt, 2));
                    AddElement(Imposto, "pICMSST", SetValue(it.vrAliquotaSt, 2));
                    AddElement(Imposto, "vICMSST", SetValue(it.vrSt, 2));
                    if (it.pFCPST != 0)
                    {
                        AddElement(Imposto, "vBCFCPST", SetValue(it.vBCFCPST, 2));
                        AddElement(Imposto, "pFCPST", SetValue(it.pFCPST, 2));
                        AddElement(Imposto, "vFCPST", SetValue(it.vFCPST, 2));
                    }
                    break;
                case "40":
                case "41":
                case "50":
                    // CST 40, 41 and 50 share ICMS40; 40 and 41 also mark the item as having no
                    // destination split, while 50 does not.
                    Imposto = AddElement(ParentElement, "ICMS40");

                    AddElement(Imposto, "orig", it.stOrigem.ToString());
                    AddElement(Imposto, "CST", it.stCst );

                    // The exemption pair is written only for a recipient flagged for exemption
                    // with a positive reason code, with the item's ICMS as vICMS.
                    if (Venda.Destinatario != null
                        && Venda.Destinatario.flDesoneracao
                        && Venda.Destinatario.idMotivoDesoneracao > 0
                        )
                    {
                        AddElement(Imposto, "vICMS", SetValue(it.vrIcms, 2));
                        AddElement(Imposto, "motDesICMS", Venda.Destinatario.idMotivoDesoneracao.ToString());
                    }
                    break;
                case "51":
                    Imposto = AddElement(ParentElement, "ICMS51");
                    AddElement(Imposto, "orig", it.stOrigem.ToString());
                    AddElement(Imposto, "CST", it.stCst );

                    // ICMS51 writes each optional field only when it has a value: modBC when its
                    // text is non-empty, and pRedBC, vBC, pICMS and vICMS only when positive, so
                    // an item with no values carries just orig and CST.
                    if (it.stModeloBcIcms.ToString().Length > 0)
                    {
                        AddElement(Imposto, "modBC", it.stModeloBcIcms.ToString());
                    }

                    if (it.vrReducaoBcIcms > 0)
                    {
                        AddElement(Imposto, "pRedBC", SetValue(it.vrReducaoBcIcms, 2));
                    }

                    //Se redução de base de cálculo for maior que 0 é OBRIGATÓRIO o preenchimento da BC, Aliquota e Valor do ICMS
                    if (it.vrBaseCalculoIcms > 0) {
                        AddElement(Imposto, "vBC", SetValue(it.vrBaseCalculoIcms, 2));
                    }

                    if (it.vrAliquotaIcms > 0) {
                        AddElement(Imposto, "pICMS", SetValue(it.vrAliquotaIcms, 2));
                    }

                    if (it.vrIcms > 0)
                    {
                        AddElement(Imposto, "vICMS", SetValue(it.vrIcms, 2));
                    }

                    break;
                case "60":
                    Imposto = AddElement(ParentElement, "ICMS60");

                    AddElement(Imposto, "orig", it.stOrigem.ToString());
                    AddElement(Imposto, "CST", it.stCst );
                        // With ST charged earlier, the stored base and amount are used. Otherwise
                        // vBCSTRet falls back to the item total and vICMSSTRet to
                        // vrBaseCalculoStCobradoAnteriormente; e.g. vrStCobradoAnteriormente 0 and
                        // vrTotal 250 give vBCSTRet 250.00.
                        if (it.vrStCobradoAnteriormente > 0)
                        {
                            AddElement(Imposto, "vBCSTRet", SetValue(it.vrBaseCalculoStCobradoAnteriormente, 2));
                            AddElement(Imposto, "pST", SetValue(0, 2));
                            AddElement(Imposto, "vICMSSubstituto", SetValue(0, 2));
                            AddElement(Imposto, "vICMSSTRet", SetValue(it.vrStCobradoAnteriormente, 2)); 
                        }else
                        {
                            AddElement(Imposto, "vBCSTRet", SetValue(it.vrTotal, 2));
                            AddElement(Imposto, "pST", SetValue(0, 2));
                            AddElement(Imposto, "vICMSSubstituto", SetValue(0, 2));
                            AddElement(Imposto, "vICMSSTRet", SetValue(it.vrBaseCalculoStCobradoAnteriormente, 2));
                        }
                        

                    break;
                case "70":
                    Imposto = AddElement(ParentElement, "ICMS70");

                    AddElement(Imposto, "orig", it.stOrigem.ToString());
                    AddElement(Imposto, "CST", it.stCst );
                    AddElement(Imposto, "modBC", it.stModeloBcIcms.ToString());
                    AddElement(Imposto, "pRedBC", SetValue(it.vrReducaoBcIcms, 2));
                    AddElement(Imposto, "vBC", SetValue(it.vrBaseCalculoIcms, 2));
                    AddElement(Imposto, "pICMS", SetValue(it.vrAliquotaIcms, 2));
                    AddElement(Imposto, "vICMS", SetValue(it.vrIcms, 2));

                    AddElement(Imposto, "modBCST", it.stModeloBcSt.ToString());

                    // The ST base reduction reuses the ICMS reduction and is written only when
                    // ReduzirIcmsSt is set and the reduction is non-zero; ICMS90 follows the same
                    // rule.
                    if (it.vrReducaoBcIcms != 0 && it.ReduzirIcmsSt)
                    {
                        AddElement(Imposto, "pRedBCST", SetValue(it.vrReducaoBcIcms, 2));
                    }

                    AddElement(Imposto, "vBCST", SetValue(it.vrBaseCalculoSt, 2));
                    AddElement(Imposto, "pICMSST", SetValue(it.vrAliquotaSt, 2));
                    AddElement(Imposto, "vICMSST", SetValue(it.vrSt, 2));
                    if (it.pFCPST != 0)
                    {
                        AddElement(Imposto, "vBCFCPST", SetValue(it.vBCFCPST, 2));
                        AddElement(Imposto, "pFCPST", SetValue(it.pFCPST, 2));
                        AddElement(Imposto, "vFCPST", SetValue(it.vFCPST, 2));
                    }
                    break;
                case "90":
                    Imposto = AddElement(ParentElement, "ICMS90");

                    AddElement(Imposto, "orig", it.stOrigem.ToString());
                    AddElement(Imposto, "CST", it.stCst );
                    AddElement(Imposto, "modBC", it.stModeloBcIcms.ToString());

                    // ICMS90 writes vBC before the optional pRedBC, while ICMS20 and ICMS70 put
                    // pRedBC first. AddElement appends in call order and the schema check compares
                    // sequence order, so reordering these lines can make validation fail.
                    AddElement(Imposto, "vBC", SetValue(it.vrBaseCalculoIcms, 2));
                    if (it.vrReducaoBcIcms != 0)
                    {
                        AddElement(Imposto, "pRedBC", SetValue(it.vrReducaoBcIcms, 2));
                    }
                    AddElement(Imposto, "pICMS", SetValue(it.vrAliquotaIcms, 2));
                    AddElement(Imposto, "vICMS", SetValue(it.vrIcms, 2));

                    AddElement(Imposto, "modBCST", it.stModeloBcSt.ToString());
                    if (it.vrReducaoBcIcms != 0 && it.ReduzirIcmsSt) {
                        AddElement(Imposto, "pRedBCST", SetValue(it.vrReducaoBcIcms , 2));
                    }
                    AddElement(Imposto, "vBCST", SetValue(it.vrBaseCalculoSt, 2));
                    AddElement(Imposto, "pICMSST", SetValue(it.vrAliquotaSt, 2));
                    AddElement(Imposto, "vICMSST", SetValue(it.vrSt, 2));
                    if (it.pFCPST != 0)
                    {
                        AddElement(Imposto, "vBCFCPST", SetValue(it.vBCFCPST, 2));
                        AddElement(Imposto, "pFCPST", SetValue(it.pFCPST, 2));
                        AddElement(Imposto, "vFCPST", SetValue(it.vFCPST, 2));
                    }
                    break;
            }


            return true;
        }

        /// <summary>
        /// Cálculo do ICMS Reduzido endereço destinatário FÍSICA - 4.00
        /// Cálculo do ICMS Reduzido endereço destinatário JURÍDICA - 4.00
        /// </summary>
        /// <param name="it"></param>
        /// <param name="imposto"></param>
        public bool CreateICMSUFDest(NFE_Produtos it, XmlElement imposto)
        {
            // geraICMSUFDest is a field shared by every item of the note. Once any item or rule
            // clears it, it is never set back to true: the only assignment to true is inside this
            // method, after this guard. Items with CST 40/41/103/300/400 are skipped one by one
            // through itemSemICMSUFDest and do not clear it.
            if (!geraICMSUFDest)
                return false;

            // Entry notes (flSaida 0), purpose codes 2 and 3, and emitters with CRT '1' turn the
            // split off; since the field is shared, it stays off for every later item too.
            if (Venda.flSaida == 0)
                geraICMSUFDest = false;

            if ((finNFe == 2) || (finNFe == 3))
                geraICMSUFDest = false;

            if (Venda.Emitente.TipoCRT == "1")
                geraICMSUFDest = false;

            if (!geraICMSUFDest)
                return false;

            // The split survives only when idDest is 2, indFinal is 1 and the recipient's
            // indIEDest is 9; any other combination clears it for this and all later items of the
            // note.
            if (Venda.idDest == 2 && indFinal == 1 && Venda.Destinatario.indIEDest == 9)
            {
                geraICMSUFDest = true;
            }
            else
            {
                geraICMSUFDest = false;
            }

            // For a qualifying item the base is total plus customs expenses, freight and
            // insurance. Example: base 1000, pICMSUFDest 18, pICMSInter 12 and pICMSInterPart 100
            // give 180 minus 120, so 60 goes to the destination and 0 to the emitter; with
            // pICMSInterPart 80 it is 48 and 12.
            if (geraICMSUFDest && !itemSemICMSUFDest)
            {
                XmlElement ICMSUFDest = AddElement(imposto, "ICMSUFDest");
                decimal vrBCUFDest = it.vrTotal + it.vrDespAdu + it.VrFrete + it.VrSeguro;
                decimal vrValorICMS = vrBCUFDest * (it.pICMSUFDest / 100);
                decimal vrValorICMSInter = vrBCUFDest * (it.pICMSInter / 100);
                decimal vrICMS = vrValorICMS - vrValorICMSInter;
                // A negative difference is made positive, so the amount shared is the absolute gap
                // between the two rates' values; e.g. 120 minus 180 also gives 60.
                vrICMS = vrICMS < 0 ? vrICMS * (-1) : vrICMS;

                decimal vrValorICMSInterPart = vrICMS == 0 ? 0 : vrICMS * (it.pICMSInterPart / 100);

                AddElement(ICMSUFDest, "vBCUFDest", SetValue(vrBCUFDest, 2));
                // FCP for the destination is written as zero in both the rate and the value.
                AddElement(ICMSUFDest, "pFCPUFDest", SetValue(0, 2));
                AddElement(ICMSUFDest, "pICMSUFDest", SetValue(it.pICMSUFDest, 2));
                AddElement(ICMSUFDest, "pICMSInter", SetValue(it.pICMSInter, 2));
                AddElement(ICMSUFDest, "pICMSInterPart", SetValue(it.pICMSInterPart, 2));
                AddElement(ICMSUFDest, "vFCPUFDest", SetValue(0, 2));
                AddElement(ICMSUFDest, "vICMSUFDest", SetValue(vrValorICMSInterPart, 2));
                AddElement(ICMSUFDest, "vICMSUFRemet", SetValue(vrICMS - vrValorICMSInterPart, 2));

                // The running sums on Venda are parsed with CDec from the same two-place strings
                // written to the XML, so ICMSTot later carries the sum of the values shown per
                // item.
                Venda.vFCPUFDest += CDec(SetValue(0, 2));
                Venda.vICMSUFDest += CDec(SetValue(vrValorICMSInterPart, 2));
                Venda.vICMSUFRemet += CDec(SetValue(vrICMS - vrValorICMSInterPart, 2));

                // obsPartilha is rebuilt after each qualifying item from the running sums, so
                // after the loop it holds the note totals; CreateXml appends it to infCpl.
                obsPartilha = "Valor da partilha do ICMS para a UF de destino: R$" + (Venda.vICMSUFDest).ToString("N2") + ";" +
                               "Valor da partilha do ICMS para a UF do remetente: R$" + (Venda.vICMSUFRemet).ToString("N2");
            }

            return true;
        }

        /// <summary>
        /// Partition text for infCpl; it stays empty when no item wrote an ICMSUFDest group.
        /// </summary>
        private string obsPartilha = string.Empty;

        /// <summary>
        /// Builds the whole document into xmlDoc, stores it through CriaArqTemp and checks it with
        /// ValidaXML; XMLNFe is set only when both succeed. Any exception in between is caught at
        /// the end, its message stored in m_Error, and false returned.
        /// </summary>
        public override bool CreateXml()
        {
            bool result = false;
            try
            {
                bool blnPessFisica = false;
                if (Venda.nrModeloNF == 65)
                    isNFCe = true;
                XmlElement Rec = null;
                XmlElement RecE = null;

                if (Venda == null)
                {
                    m_Error = "Não foi possível obter a Capa da Nota Fiscal";
                    return false;
                }

                if (Venda.Itens.Count == 0)
                {
                    m_Error = "Não foi possível obter a Capa da Nota Fiscal";
                    return false;
                }

                // A key stored in the sale is reused only when the sale also has stored XML; with
                // no XML or no key, GerarChave builds a new key and, through stCodigoNf, a new
                // cNF.
                this.stXml = ValorLinha(Venda.stXml);
                stChave = ValorLinha(Venda.stChave);

                if (this.stXml.Length == 0)
                {
                    stChave = GerarChave();
                }

                if ( stChave.Length == 0)
                {
                    stChave = GerarChave();
                }
                
                // An emitter without a trade name gets its legal name copied into stNomeFantasia,
                // which is then written as xFant.
                if (string.IsNullOrEmpty(Venda.Emitente.stNomeFantasia))
                    Venda.Emitente.stNomeFantasia = Venda.Emitente.stRazaoSocial;

                int nrCli = 0;
                int nrForn = 0;
                int nrTransp = 0;

                // Client, supplier and carrier ids become ints, and a non-numeric id throws into
                // the outer catch. Zero counts as absent: it selects the supplier branch for the
                // recipient and skips the carrier group.
                if (! String.IsNullOrEmpty(ValorLinha(Venda.idCliente)))
                    nrCli = Convert.ToInt32(ValorLinha(Venda.idCliente));

                if (!String.IsNullOrEmpty(ValorLinha(Venda.idFornecedor)))
                    nrForn = Convert.ToInt32(ValorLinha(Venda.idFornecedor));

                if (!String.IsNullOrEmpty(ValorLinha(Venda.idTransportadora)))
                    nrTransp = Convert.ToInt32(ValorLinha(Venda.idTransportadora));

                
                CreateXmlDocument();                

                // Recipient defaults are country 1058 when 0, municipality '0' when null and an
                // empty state when null, so the comparisons and the int conversions below have
                // values to work with.
                if (Venda.Destinatario.nrPais == 0)
                    Venda.Destinatario.nrPais = 1058;

                if (Venda.Destinatario.nrMunicipio == null)
                    Venda.Destinatario.nrMunicipio = "0";

                if (Venda.Destinatario.stEstado == null)
                    Venda.Destinatario.stEstado = string.Empty;

                // DestinoOperacao is Exterior when countries differ, Interestadual when only
                // states differ, and Interna otherwise; the idDest element itself is written from
                // Venda.idDest, not from this result.
                if (Venda.Emitente.nrPais != Venda.Destinatario.nrPais)
                {
                    Venda.DestinoOperacao = NFE_Capa.TiposDestinoOperacao.Exterior;
                }
                else {
                    if (Venda.Destinatario.stEstado != Venda.Emitente.stEstado)
                        Venda.DestinoOperacao = NFE_Capa.TiposDestinoOperacao.Interestadual;
                    else
                        Venda.DestinoOperacao = NFE_Capa.TiposDestinoOperacao.Interna;
                }

                // With a duplicate list present, payment is Prazo when it has entries and Vista
                // when it is empty; a null list leaves TpPagamento as it was.
                if (Venda.Duplicatas != null)
                {
                    if (Venda.Duplicatas.Count > 0)
                        Venda.TpPagamento = NFE_Capa.TiposPagamento.Prazo;
                    else
                        Venda.TpPagamento = NFE_Capa.TiposPagamento.Vista;
                }

                // The root NFe carries the namespace and infNFe gets Id 'NFe' plus the key and
                // versao 4.00; the children of infNFe are added below in the sequence the schema
                // check expects.
                RootElement("NFe", new Parametro("xmlns", targetNamespace));

                XmlElement infNFe = null;
                    infNFe = AddElement(xmlDoc.DocumentElement, "infNFe", new Parametro("Id", "NFe" + stChave), new Parametro("versao", Versao));

                XmlElement ide = AddElement(infNFe, "ide");
                // cUF is the emitter's state code padded to two digits, e.g. 5 gives '05'.
                AddElement(ide, "cUF", Convert.ToInt32(Venda.Emitente.nrUF).ToString("00"));
                AddElement(ide, "cNF", stCodigoNf);

                XmlElement natOp = null;
                // Cancellation reversals use a fixed nature-of-operation text; every other note
                // uses DescNatOperacao.
                if (Venda.TipoNFe == NFE_Capa.TiposNfe.CancelamentoVenda)
                    natOp = AddElement(ide, "natOp", ValorLinha("999 - Estorno de NF-e não cancelada no prazo legal"));
                else
                    natOp = AddElement(ide, "natOp", ValorLinha(DescNatOperacao));

                AddElement(ide, "mod", Venda.nrModeloNF.ToString("00"));
                AddElement(ide, "serie", nrSerieNF.ToString());
                AddElement(ide, "nNF", ValorLinha(Venda.NroNfe));

                // A missing issue date, a date for which DifMinutos returns a positive value, or
                // any NFC-e is replaced by the current time. GerarChave has already read the date
                // as it was before these lines.
                if (!Venda.dtEmissao.HasValue)
                    Venda.dtEmissao = DateTime.Now;

                if (DifMinutos(Venda.dtEmissao.Value) > 0)
                    Venda.dtEmissao = DateTime.Now;

                if (isNFCe)
                    Venda.dtEmissao = DateTime.Now;

                AddElement(ide, "dhEmi", ConvertDataUTC(Venda.dtEmissao.Value));

                // dhSaiEnt is written only for the NFe model with a departure date: the date part
                // plus the time CTime reads from txtHoraSaida.
                if (Venda.Modelo == NFE_Capa.TiposModelo.NFe)
                {
                    if (Venda.dtSaida.HasValue)
                    {
                        DateTime dtSaidaEntrada = Venda.dtSaida.Value.Date;
                        dtSaidaEntrada = dtSaidaEntrada.Add(CTime(Venda.txtHoraSaida));
                        AddElement(ide, "dhSaiEnt", ConvertDataUTC(dtSaidaEntrada));
                    }
                }

                AddElement(ide, "tpNF", Fn.CInt(ValorLinha(Venda.flSaida)).ToString());

                AddElement(ide, "idDest", Fn.CInt(ValorLinha(Venda.idDest)).ToString());

                //nr_Municipio
                AddElement(ide, "cMunFG", Fn.CInt(Venda.Emitente.nrMunicipio).ToString("0000000"));

                // tpImp is '1' for the NFe model and '5' for any other model.
                if (Venda.Modelo == NFE_Capa.TiposModelo.NFe)
                    AddElement(ide, "tpImp", "1");
                else
                    AddElement(ide, "tpImp", "5");

                AddElement(ide, "tpEmis", tpEmis);

                // cDV is the last character of stChave, whether the key was reused from the sale
                // or built by GerarChave.
                AddElement(ide, "cDV", stChave[stChave.Length - 1].ToString());

                AddElement(ide, "tpAmb", Venda.nrAmbiente.ToString("0"));


                // finNFe goes into the field as well as ide, because CreateICMSUFDest reads it for
                // every item later in this method.
                if (Venda.TipoNFe == NFE_Capa.TiposNfe.Normal)
                    finNFe = 1;
                if (Venda.TipoNFe == NFE_Capa.TiposNfe.Complementar)
                    finNFe = 2;
                if (Venda.TipoNFe == NFE_Capa.TiposNfe.CancelamentoVenda)
                    finNFe = 3;
                if (Venda.TipoNFe == NFE_Capa.TiposNfe.DevolucaoMercadoria)
                    finNFe = 4;

                AddElement(ide, "finNFe", finNFe.ToString());

                // indIEDest 0 defaults to 9. For the NFe model indFinal is then 1 only when
                // indIEDest is 9; any other model is treated as a final consumer with indFinal 1.
                if (Venda.Destinatario.indIEDest == 0)
                    Venda.Destinatario.indIEDest = 9;

                if (Venda.Modelo == NFE_Capa.TiposModelo.NFe)
                {
                    if (Venda.Destinatario.indIEDest == 9)
                        indFinal = 1;
                    else
                        indFinal = 0;
                }
                else
                {
                    indFinal = 1;
                }

                AddElement(ide, "indFinal", indFinal.ToString());

                // indPres is '0' for cancellation reversals and '1' for every other note.
                if (Venda.TipoNFe == NFE_Capa.TiposNfe.CancelamentoVenda)
                    AddElement(ide, "indPres", "0");
                else
                    AddElement(ide, "indPres", "1");

                AddElement(ide, "procEmi", "0");
                AddElement(ide, "verProc", Versao);

                // tpEmis '4', '6' or '7' adds dhCont with the issue time and a fixed xJust text.
                if (tpEmis == "4" || tpEmis == "6" || tpEmis == "7")
                {
                    AddElement(ide, "dhCont", ConvertDataUTC(Venda.dtEmissao.Value));
                    AddElement(ide, "xJust", "SEFAZ DO ESTADO EMISSOR INOPERANTE");
                }

                //<NFref><refNFe>  e preencher com a chave de acesso da NF-e devolvida                
                bool bNfRef = ((Venda.TipoNFe == NFE_Capa.TiposNfe.CancelamentoVenda) ||
                               (Venda.TipoNFe == NFE_Capa.TiposNfe.DevolucaoMercadoria) ||
                               (Venda.TipoNFe == NFE_Capa.TiposNfe.Complementar) || 
                               (Venda.retECF_nECF.Length > 0 && Venda.retECF_nCOO.Length > 0 && Venda.Modelo == NFE_Capa.TiposModelo.NFCe)

                    );
                // NFref holds refNFe from Venda.refNFe for reversals, returns and complementary
                // notes, and refECF for an NFC-e with ECF number and COO, the model defaulting to
                // '2D'; the outer test repeats the inner ones, so NFref never ends up empty.
                if (bNfRef) {
                    XmlElement NFref = AddElement(ide, "NFref");
                    if (Venda.TipoNFe == NFE_Capa.TiposNfe.CancelamentoVenda)
                        AddElement(NFref, "refNFe", Venda.refNFe);
                    if (Venda.TipoNFe == NFE_Capa.TiposNfe.DevolucaoMercadoria)
                        AddElement(NFref, "refNFe", Venda.refNFe);
                    if (Venda.TipoNFe == NFE_Capa.TiposNfe.Complementar)
                        AddElement(NFref, "refNFe", Venda.refNFe);
                    if (Venda.retECF_nECF.Length > 0 &&
                         Venda.retECF_nCOO.Length > 0 &&
                        Venda.Modelo == NFE_Capa.TiposModelo.NFCe)
                    {
                        if (Venda.refECF_mod.Length == 0)
                            Venda.refECF_mod = "2D";
                        XmlElement refECF = AddElement(NFref, "refECF");
                        AddElement(refECF, "mod", Venda.refECF_mod);
                        AddElement(refECF, "nECF", Venda.retECF_nECF);
                        AddElement(refECF, "nCOO", Venda.retECF_nCOO);
                    }
                }

                // The emitter block copies the registration and address data as stored;
                // municipality and country are padded to seven and four digits, e.g. country 1058
                // stays '1058' and 58 becomes '0058'.
                XmlElement emit = AddElement(infNFe, "emit");
                AddElement(emit, "CNPJ", Venda.Emitente.stCnpj);
                AddElement(emit, "xNome", Venda.Emitente.stRazaoSocial);
                AddElement(emit, "xFant", Venda.Emitente.stNomeFantasia);
                XmlElement enderEmit = AddElement(emit, "enderEmit");
                AddElement(enderEmit, "xLgr", Venda.Emitente.stEndereco);
                AddElement(enderEmit, "nro", Venda.Emitente.nrEndereco.ToString());
                // xCpl is left out when stComplemento is empty, and fone when Telefone is null or
                // empty.
                if (Venda.Emitente.stComplemento.Length != 0)
                    AddElement(enderEmit, "xCpl", Venda.Emitente.stComplemento);
                AddElement(enderEmit, "xBairro", Venda.Emitente.stBairro);
                AddElement(enderEmit, "cMun", Convert.ToInt32(Venda.Emitente.nrMunicipio).ToString("0000000"));
                AddElement(enderEmit, "xMun", Venda.Emitente.stCidade);
                AddElement(enderEmit, "UF", Venda.Emitente.stEstado);
                AddElement(enderEmit, "CEP", Venda.Emitente.stCep);
                AddElement(enderEmit, "cPais", Convert.ToInt32(Venda.Emitente.nrPais).ToString("0000"));
                AddElement(enderEmit, "xPais", Venda.Emitente.stPais);
                if (!string.IsNullOrEmpty(Venda.Emitente.Telefone))
                    AddElement(enderEmit, "fone", Venda.Emitente.Telefone);
                AddElement(emit, "IE", Venda.Emitente.stIe);
                // IM and CNAE are both written only when the emitter has a municipal registration;
                // an empty stIm leaves out CNAE as well.
                if (Venda.Emitente.stIm.Length > 0)
                    AddElement(emit, "IM", Venda.Emitente.stIm);
                if (Venda.Emitente.stIm.Length > 0)
                    AddElement(emit, "CNAE", Venda.Emitente.stCnaeFiscal);

                //Obrigatório na v4
                //Tabela 3 Conforme tabela CRT
                // 1 - Simples Nacional.
                // 2 - Simples Nacional - Excesso de Expsão da Receita
                // 3 - Regime Normal. ( v2.0)

                AddElement(emit, "CRT", Venda.Emitente.TipoCRT);

                // dest is written only when PossuiDestinatario is set. A foreign recipient gets an
                // empty idEstrangeiro, municipality 9999999, UF 'EX' and indIEDest 9, and its
                // xBairro is optional.
                if (Venda.Destinatario.PossuiDestinatario)
                {

                    if (Venda.Destinatario.IsEstrangeiro)
                    {
                        blnPessFisica = false;
                        Rec = AddElement(infNFe, "dest");
                        AddElement(Rec, "idEstrangeiro");
                        AddElement(Rec, "xNome", Venda.Destinatario.stRazaoSocial);    //Nome
                        RecE = AddElement(Rec, "enderDest");
                        AddElement(RecE, "xLgr", Venda.Destinatario.stEndereco); //Rua
                        AddElement(RecE, "nro", Venda.Destinatario.nrEndereco.ToString()); //Numero

                        if (Venda.Destinatario.stComplemento.Length != 0)
                            AddElement(RecE, "xCpl", Venda.Destinatario.stComplemento);        //Complemento

                        if (Venda.Destinatario.stBairro.Length != 0)
                            AddElement(RecE, "xBairro", Venda.Destinatario.stBairro);          //Bairro

                        AddElement(RecE, "cMun", Convert.ToInt32("9999999").ToString("0000000"));           //Código do Município
                        AddElement(RecE, "xMun", Venda.Destinatario.stCidade);             //Nome do Município
                        AddElement(RecE, "UF", "EX");                //Estado
                        AddElement(RecE, "cPais", Convert.ToInt32(Venda.Destinatario.nrPais).ToString("0000"));
                        AddElement(RecE, "xPais", Venda.Destinatario.stPais);

                        if (Venda.Destinatario.stTelefone.Length != 0)
                            AddElement(RecE, "fone", Venda.Destinatario.stTelefone.ToString()); //Telefone

                        AddElement(Rec, "indIEDest", "9");

                        if (Venda.Destinatario.stEmail.Length != 0)
                            AddElement(Rec, "email", Venda.Destinatario.stEmail);
                    }
                    else
                    {

                        // A client id with no supplier id takes the client branch; any other
                        // combination, including neither id, takes the supplier branch. Both map a
                        // 14-character document to CNPJ, 11 to CPF, empty to an empty CNPJ
                        // element, and any other length to an error that stops the build.
                        if (nrCli != 0 && nrForn == 0)
                        {
                            blnPessFisica = false;
                            Rec = AddElement(infNFe, "dest");

                            if (Venda.Destinatario.stCnpj.Length == 14)
                                AddElement(Rec, "CNPJ", Venda.Destinatario.stCnpj);
                            else if (Venda.Destinatario.stCnpj.Length == 11)
                            {
                                AddElement(Rec, "CPF", Venda.Destinatario.stCnpj);
                                blnPessFisica = true;
                            } else if (Venda.Destinatario.stCnpj.Length == 0)
                            {
                                AddElement(Rec, "CNPJ", "");
                                blnPessFisica = true;
                            }
                            else
                            {
                                m_Error = "O CNPJ/CPF DO CLIENTE ESTÁ EM UM FORMATO INCORRETO.";
                                return false;
                            }

                            AddElement(Rec, "xNome", Venda.Destinatario.stRazaoSocial);    //Nome

                            RecE = AddElement(Rec, "enderDest");
                            AddElement(RecE, "xLgr", Venda.Destinatario.stEndereco); //Rua
                            AddElement(RecE, "nro", Venda.Destinatario.nrEndereco.ToString()); //Numero

                            if (Venda.Destinatario.stComplemento.Length != 0)
                                AddElement(RecE, "xCpl", Venda.Destinatario.stComplemento);        //Complemento

                            AddElement(RecE, "xBairro", Venda.Destinatario.stBairro);          //Bairro
                            AddElement(RecE, "cMun", Convert.ToInt32(Venda.Destinatario.nrMunicipio).ToString("0000000"));            //Código do Município
                            AddElement(RecE, "xMun", Venda.Destinatario.stCidade);             //Nome do Município
                            AddElement(RecE, "UF", Venda.Destinatario.stEstado);                 //Estado
                            AddElement(RecE, "CEP", Venda.Destinatario.stCep);
                            AddElement(RecE, "cPais", Convert.ToInt32(Venda.Destinatario.nrPais).ToString("0000"));
                            AddElement(RecE, "xPais", Venda.Destinatario.stPais);
                            if (Venda.Destinatario.stTelefone.Length != 0)
                                AddElement(RecE, "fone", Venda.Destinatario.stTelefone.ToString()); //Telefone

                            if (Venda.Destinatario.stIe == null)
                                Venda.Destinatario.stIe = string.Empty;

                            // An IE containing 'isent' in any letter case is cleared, e.g.
                            // 'ISENTO' or 'Isenta' becomes empty and no IE element is written.
                            if (Venda.Destinatario.stIe.ToLower().Contains("isent"))
                                Venda.Destinatario.stIe = string.Empty;

                            // For the NFe model the client branch writes indIEDest as stored,
                            // clears IE when it is 9, and writes IE only when one remains; other
                            // models write indIEDest 9 and no IE.
                            if (Venda.Modelo == NFE_Capa.TiposModelo.NFe)
                            {
                                if (Venda.Destinatario.indIEDest == 0)
                                    Venda.Destinatario.indIEDest = 9;

                                if (Venda.Destinatario.indIEDest == 9)
                                    Venda.Destinatario.stIe = string.Empty;

                                AddElement(Rec, "indIEDest", Venda.Destinatario.indIEDest.ToString());
                                if (Venda.Destinatario.stIe.Length > 0)
                                    AddElement(Rec, "IE", Venda.Destinatario.stIe);

                            }
                            else
                            {
                                AddElement(Rec, "indIEDest", "9");
                            }

                            if (Venda.Destinatario.stEmail.Length != 0)
                                AddElement(Rec, "email", Venda.Destinatario.stEmail);
                        }
                        else
                        {
                            blnPessFisica = false;
                            Rec = AddElement(infNFe, "dest");

                            if (Venda.Destinatario.stCnpj.Length == 14)
                            {
                                AddElement(Rec, "CNPJ", Venda.Destinatario.stCnpj);
                            }
                            else if (Venda.Destinatario.stCnpj.Length == 11)
                            {
                                AddElement(Rec, "CPF", Venda.Destinatario.stCnpj);
                                blnPessFisica = true;
                            } else if (Venda.Destinatario.stCnpj.Length == 0)
                            {
                                AddElement(Rec, "CNPJ", "");
                                blnPessFisica = true;
                            }
                            else
                            {
                                m_Error = "O CNPJ/CPF DO FORNECEDOR ESTÁ EM UM FORMATO INCORRETO.";
                                return false;
                            }

                            AddElement(Rec, "xNome", Venda.Destinatario.stRazaoSocial);    //Nome

                            RecE = AddElement(Rec, "enderDest");
                            AddElement(RecE, "xLgr", Venda.Destinatario.stEndereco); //Rua
                            AddElement(RecE, "nro", Venda.Destinatario.nrEndereco.ToString()); //Numero

                            if (Venda.Destinatario.stComplemento.Length != 0)
                                AddElement(RecE, "xCpl", Venda.Destinatario.stComplemento);        //Complemento

                            AddElement(RecE, "xBairro", Venda.Destinatario.stBairro);          //Bairro
                            AddElement(RecE, "cMun", Convert.ToInt32(Venda.Destinatario.nrMunicipio).ToString("0000000"));            //Código do Município
                            AddElement(RecE, "xMun", Venda.Destinatario.stCidade);             //Nome do Município
                            AddElement(RecE, "UF", Venda.Destinatario.stEstado);                 //Estado
                            AddElement(RecE, "CEP", Venda.Destinatario.stCep);
                            AddElement(RecE, "cPais", Convert.ToInt32(Venda.Destinatario.nrPais).ToString("0000"));
                            AddElement(RecE, "xPais", Venda.Destinatario.stPais);

                            if (Venda.Destinatario.stTelefone.Length != 0)
                                AddElement(RecE, "fone", Venda.Destinatario.stTelefone); //Telefone

                            if (Venda.Destinatario.stIe == null)
                                Venda.Destinatario.stIe = string.Empty;

                            if (Venda.Destinatario.stIe.ToLower().Contains("isent"))
                                Venda.Destinatario.stIe = string.Empty;

                            if (Venda.Modelo == NFE_Capa.TiposModelo.NFe)
                            {
                                // The supplier branch derives indIEDest instead: an individual or
                                // an empty IE writes the stored indIEDest with no IE, anything
                                // else writes '1' plus the IE. E.g. a CNPJ with IE '123' gives 1
                                // and IE 123; a CPF with IE '123' gives the stored value and no
                                // IE.
                                string stTemp = blnPessFisica ? string.Empty : Venda.Destinatario.stIe;
                                stTemp = stTemp.Length == 0 ? Venda.Destinatario.indIEDest.ToString() : "1";
                                AddElement(Rec, "indIEDest", stTemp);
                                if (stTemp == "1")
                                {
                                    AddElement(Rec, "IE", Venda.Destinatario.stIe);
                                }
                            }
                            else
                            {
                                AddElement(Rec, "indIEDest", "9");
                            }

                            if (Venda.Destinatario.stEmail.Length != 0)
                                AddElement(Rec, "email", Venda.Destinatario.stEmail);
                        }

                    }
                    
                }

                // entrega is written only when a delivery address exists with a non-zero Codigo;
                // it follows the recipient's document-length rules and error messages but carries
                // no indIEDest.
                if (Venda.EnderecoEntrega != null && Venda.EnderecoEntrega.Codigo != 0 ){

                    XmlElement recEntrega = AddElement(infNFe, "entrega");
                    if (Venda.EnderecoEntrega.IsEstrangeiro)
                    {
                        blnPessFisica = false;
                        if (Venda.EnderecoEntrega.stCnpj.Length == 14)
                            AddElement(recEntrega, "CNPJ", Venda.EnderecoEntrega.stCnpj);
                        else if (Venda.EnderecoEntrega.stCnpj.Length == 11)
                        {
                            AddElement(recEntrega, "CPF", Venda.EnderecoEntrega.stCnpj);
                            blnPessFisica = true;
                        }
                        else if (Venda.EnderecoEntrega.stCnpj.Length == 0)
                        {
                            AddElement(recEntrega, "CNPJ", "");
                            blnPessFisica = true;
                        }
                        else
                        {
                            m_Error = "O CNPJ/CPF DO CLIENTE ESTÁ EM UM FORMATO INCORRETO.";
                            return false;
                        }

                        AddElement(recEntrega, "xNome", Venda.EnderecoEntrega.stRazaoSocial);    //Nome

                        AddElement(recEntrega, "xLgr", Venda.EnderecoEntrega.stEndereco); //Rua
                        AddElement(recEntrega, "nro", Venda.EnderecoEntrega.nrEndereco.ToString()); //Numero

                        if (Venda.EnderecoEntrega.stComplemento.Length != 0)
                            AddElement(recEntrega, "xCpl", Venda.EnderecoEntrega.stComplemento);        //Complemento

                        if (Venda.EnderecoEntrega.stBairro.Length != 0)
                            AddElement(recEntrega, "xBairro", Venda.EnderecoEntrega.stBairro);          //Bairro

                        // A foreign delivery address gets municipality 9999999, municipality name
                        // 'EXTERIOR' and UF 'EX', whatever is stored in the address.
                        AddElement(recEntrega, "cMun", Convert.ToInt32("9999999").ToString("0000000"));           //Código do Município
                        AddElement(recEntrega, "xMun", "EXTERIOR");             //Nome do Município
                        AddElement(recEntrega, "UF", "EX");                //Estado
                        AddElement(recEntrega, "cPais", Convert.ToInt32(Venda.EnderecoEntrega.nrPais).ToString("0000"));
                        AddElement(recEntrega, "xPais", Venda.EnderecoEntrega.stPais);

                        if (Venda.EnderecoEntrega.stTelefone.Length != 0)
                            AddElement(recEntrega, "fone", Venda.EnderecoEntrega.stTelefone.ToString()); //Telefone

                        if (Venda.EnderecoEntrega.stEmail.Length != 0)
                            AddElement(recEntrega, "email", Venda.EnderecoEntrega.stEmail);
                    }
                    else
                    {

                        if (nrCli != 0 && nrForn == 0)
                        {
                            blnPessFisica = false;

                            if (Venda.EnderecoEntrega.stCnpj.Length == 14)
                                AddElement(recEntrega, "CNPJ", Venda.EnderecoEntrega.stCnpj);
                            else if (Venda.EnderecoEntrega.stCnpj.Length == 11)
                            {
                                AddElement(recEntrega, "CPF", Venda.EnderecoEntrega.stCnpj);
                                blnPessFisica = true;
                            } else if (Venda.EnderecoEntrega.stCnpj.Length == 0)
                            {
                                AddElement(recEntrega, "CNPJ", "");
                                blnPessFisica = true;
                            }
                            else
                            {
                                m_Error = "O CNPJ/CPF DO CLIENTE ESTÁ EM UM FORMATO INCORRETO.";
                                return false;
                            }

                            AddElement(recEntrega, "xNome", Venda.EnderecoEntrega.stRazaoSocial);    //Nome

                            AddElement(recEntrega, "xLgr", Venda.EnderecoEntrega.stEndereco); //Rua
                            AddElement(recEntrega, "nro", Venda.EnderecoEntrega.nrEndereco.ToString()); //Numero

                            if (Venda.EnderecoEntrega.stComplemento.Length != 0)
                                AddElement(recEntrega, "xCpl", Venda.EnderecoEntrega.stComplemento);        //Complemento

                            AddElement(recEntrega, "xBairro", Venda.EnderecoEntrega.stBairro);          //Bairro
                            AddElement(recEntrega, "cMun", Convert.ToInt32(Venda.EnderecoEntrega.nrMunicipio).ToString("0000000"));            //Código do Município
                            AddElement(recEntrega, "xMun", Venda.EnderecoEntrega.stCidade);             //Nome do Município
                            AddElement(recEntrega, "UF", Venda.EnderecoEntrega.stEstado);                 //Estado
                            AddElement(recEntrega, "CEP", Venda.EnderecoEntrega.stCep);
                            AddElement(recEntrega, "cPais", Convert.ToInt32(Venda.EnderecoEntrega.nrPais).ToString("0000"));
                            AddElement(recEntrega, "xPais", Venda.EnderecoEntrega.stPais);

                            if (Venda.EnderecoEntrega.stTelefone.Length != 0)
                                AddElement(recEntrega, "fone", Venda.EnderecoEntrega.stTelefone.ToString()); //Telefone

                            if (Venda.EnderecoEntrega.stEmail.Length != 0)
                                AddElement(recEntrega, "email", Venda.EnderecoEntrega.stEmail);

                            if (Venda.EnderecoEntrega.stIe == null)
                                Venda.EnderecoEntrega.stIe = string.Empty;

                            if (Venda.EnderecoEntrega.stIe.ToLower().Contains("isent"))
                                Venda.EnderecoEntrega.stIe = string.Empty;

                            // In the client branch the delivery IE follows the recipient rule,
                            // indIEDest 0 becoming 9 and 9 clearing the IE; the supplier branch
                            // below writes any non-empty IE.
                            if (Venda.Modelo == NFE_Capa.TiposModelo.NFe)
                            {
                                if (Venda.EnderecoEntrega.indIEDest == 0)
                                    Venda.EnderecoEntrega.indIEDest = 9;

                                if (Venda.EnderecoEntrega.indIEDest == 9)
                                    Venda.EnderecoEntrega.stIe = string.Empty;

                                if (Venda.EnderecoEntrega.stIe.Length > 0)
                                    AddElement(recEntrega, "IE", Venda.EnderecoEntrega.stIe);

                            }
                        }
                        else
                        {
                            blnPessFisica = false;

                            if (Venda.EnderecoEntrega.stCnpj.Length == 14)
                            {
                                AddElement(recEntrega, "CNPJ", Venda.EnderecoEntrega.stCnpj);
                            }
                            else if (Venda.EnderecoEntrega.stCnpj.Length == 11)
                            {
                                AddElement(recEntrega, "CPF", Venda.EnderecoEntrega.stCnpj);
                                blnPessFisica = true;
                            }else if (Venda.EnderecoEntrega.stCnpj.Length == 0)
                            {
                                AddElement(recEntrega, "CNPJ", "");
                                blnPessFisica = true;
                            }
                            else
                            {
                                m_Error = "O CNPJ/CPF DO FORNECEDOR ESTÁ EM UM FORMATO INCORRETO.";
                                return false;
                            }

                            AddElement(recEntrega, "xNome", Venda.EnderecoEntrega.stRazaoSocial);    //Nome

                            AddElement(recEntrega, "xLgr", Venda.EnderecoEntrega.stEndereco); //Rua
                            AddElement(recEntrega, "nro", Venda.EnderecoEntrega.nrEndereco.ToString()); //Numero

                            if (Venda.EnderecoEntrega.stComplemento.Length != 0)
                                AddElement(recEntrega, "xCpl", Venda.EnderecoEntrega.stComplemento);        //Complemento

                            AddElement(recEntrega, "xBairro", Venda.EnderecoEntrega.stBairro);          //Bairro
                            AddElement(recEntrega, "cMun", Convert.ToInt32(Venda.EnderecoEntrega.nrMunicipio).ToString("0000000"));            //Código do Município
                            AddElement(recEntrega, "xMun", Venda.EnderecoEntrega.stCidade);             //Nome do Município
                            AddElement(recEntrega, "UF", Venda.EnderecoEntrega.stEstado);                 //Estado
                            AddElement(recEntrega, "CEP", Venda.EnderecoEntrega.stCep);
                            AddElement(recEntrega, "cPais", Convert.ToInt32(Venda.EnderecoEntrega.nrPais).ToString("0000"));
                            AddElement(recEntrega, "xPais", Venda.EnderecoEntrega.stPais);

                            if (Venda.EnderecoEntrega.stTelefone.Length != 0)
                                AddElement(recEntrega, "fone", Venda.EnderecoEntrega.stTelefone); //Telefone

                            if (Venda.EnderecoEntrega.stEmail.Length != 0)
                                AddElement(recEntrega, "email", Venda.EnderecoEntrega.stEmail);

                            if (Venda.EnderecoEntrega.stIe == null)
                                Venda.EnderecoEntrega.stIe = string.Empty;

                            if (Venda.EnderecoEntrega.stIe.ToLower().Contains("isent"))
                                Venda.EnderecoEntrega.stIe = string.Empty;

                            if (Venda.Modelo == NFE_Capa.TiposModelo.NFe)
                            {
                                if (Venda.EnderecoEntrega.stIe.Length != 0)
                                {
                                    AddElement(recEntrega, "IE", Venda.EnderecoEntrega.stIe);
                                }
                            }
                        }

                    }
                }


                //<autXML> 
                //  <CNPJ>99999999999999</CNPJ>

                //<autXML>
                //  <CPF>99999999999</CPF>
                if (Venda.ListaAutXml.Count > 0)
                {
                    // Each non-empty entry becomes one autXML; up to 11 characters is written as
                    // CPF and longer as CNPJ, and empty entries are skipped.
                    foreach (string cnpj in Venda.ListaAutXml)
                    {
                        if (cnpj.Length > 0) {
                            XmlElement auxXML = AddElement(infNFe, "autXML");

                            if (cnpj.Length <= 11)
                                AddElement(auxXML, "CPF", cnpj);
                            else
                                AddElement(auxXML, "CNPJ", cnpj);
                        }
                    }
                }

                bool gerouServico = false;
                int cod = 0;
                // Items are numbered from 1 in list order for nItem. An exception inside one item
                // is added to m_Error and the loop goes on, so later items are still written, but
                // the check after the loop then fails the build.
                foreach (NFE_Produtos it in Venda.Itens)
                {
                    cod++;
                    try
                    {
                        XmlElement pis;
                        decimal qPis;
                        decimal pPis;


                        // det is added to infNFe before its content, so an item that throws
                        // partway leaves a partly built det in the document.
                        XmlElement det = AddElement(infNFe, "det", new Parametro("nItem", ValorLinha(cod)));

                        XmlElement prod = AddElement(det, "prod");

                        XmlElement cProd = AddElement(prod, "cProd", ValorLinha(it.CodigoExibicao));

                        // cEAN and cEANTrib are written as 'SEM GTIN' for every item, whatever
                        // barcode the product has.
                        XmlElement cEAN = AddElement(prod, "cEAN", "SEM GTIN");

                        XmlElement xProd = AddElement(prod, "xProd", ValorLinha(it.stProduto));

                        string NCM = ValorLinha(it.stNcm);

                        // A service item writes NCM '00' and gets ISSQN instead of ICMS further
                        // down.
                        if (it.IsServico)
                            NCM = "00";

                        AddElement(prod, "NCM", NCM);

                        if (it.ExibecEST)
                            AddElement(prod, "CEST",ValorLinha(it.cEST));

                        AddElement(prod, "CFOP", ValorLinha(it.nrCfop));

                        AddElement(prod, "uCom", ValorLinha(it.stMedida));
                        
                        // Complementary notes zero quantity, prices and product value, and also
                        // zero both the item's and the note's tribute totals, so vTotTrib and the
                        // tributes messages are left out for the rest of the build.
                        if (Venda.TipoNFe == NFE_Capa.TiposNfe.Complementar)
                        {
                            AddElement(prod, "qCom", SetValue(0, 4));
                            AddElement(prod, "vUnCom", SetValue(0, 10));
                            AddElement(prod, "vProd", SetValue(0, 2));

                            AddElement(prod, "cEANTrib", "SEM GTIN");

                            AddElement(prod, "uTrib", ValorLinha(it.stMedida));

                            AddElement(prod, "qTrib", SetValue(0, 4));
                            AddElement(prod, "vUnTrib", SetValue(0, 10));
                            it.vrTotalTributos = 0;
                            Venda.vrTotalTributos = 0;
                        }
                        else
                        {
                            // Commercial and taxable units match: both use stMedida, nrQuantidade
                            // with 4 places and vrUnitario with 10.
                            AddElement(prod, "qCom", SetValue(it.nrQuantidade, 4));
                            AddElement(prod, "vUnCom", SetValue(it.vrUnitario, 10));
                            AddElement(prod, "vProd", SetValue(it.vrTotalBruto, 2));

                            AddElement(prod, "cEANTrib", "SEM GTIN");

                            AddElement(prod, "uTrib", ValorLinha(it.stMedida));

                            AddElement(prod, "qTrib", SetValue(it.nrQuantidade, 4));
                            AddElement(prod, "vUnTrib", SetValue(it.vrUnitario, 10));
                            if (it.VrFrete > 0)
                                AddElement(prod, "vFrete", SetValue(it.VrFrete, 2));
                            // vSeg is written when the note-level insurance is positive, with the
                            // item's own VrSeguro as its value.
                            if (Venda.vrSeguro > 0)
                                AddElement(prod, "vSeg", SetValue(it.VrSeguro, 2));

                            if (it.vrDesconto > 0)
                                AddElement(prod, "vDesc", SetValue(it.vrDesconto, 2));

                            if (it.vrOutros > 0)
                                AddElement(prod, "vOutro", SetValue(it.vrOutros, 2));
                        }

                        // Vehicle details go under det through AddVeiculo when CriaVeiculo accepts
                        // it.Detalhes; indTot, fixed at '1', is appended to prod after this.
                        if (CriaVeiculo(it.Detalhes))
                            AddVeiculo(det, it.Detalhes);

                        XmlElement indTot = AddElement(prod, "indTot", "1");

                        // xPed and nItemPed are written together whenever xPed is not the empty
                        // string.
                        if (it.xPed != string.Empty)
                        {
                            AddElement(prod, "xPed", ValorLinha(it.xPed));
                            AddElement(prod, "nItemPed", ValorLinha(it.nItemPed));
                        }

                        // Import declarations apply to entries from a foreign recipient: each DI
                        // element in xmlImportacao gets a new DI element in prod filled with its
                        // inner XML. Malformed XML stops the whole build with m_Error set, unlike
                        // other item errors.
                        if (!Venda.IsSaida && Venda.Destinatario.IsEstrangeiro)
                        {
                            if (it.xmlImportacao.Length > 0)
                            {
                                //tira o DI incompleto
                                try
                                {
                                    XmlDocument xmlDoc2 = new XmlDocument();
                                    xmlDoc2.LoadXml(it.xmlImportacao);
                                    XmlNodeList xmlNodeList2 = xmlDoc2.GetElementsByTagName("DI");
                                    if (xmlNodeList2 != null)
                                    {
                                        for (int i = 0; i < xmlNodeList2.Count; i++)
                                        {
                                            XmlNode xmlNode2 = xmlNodeList2[i];
                                            var objElement = xmlDoc.CreateElement("DI");
                                            prod.AppendChild(objElement);
                                            objElement.InnerXml = xmlNode2.InnerXml;
                                        }
                                    }
                                }
                                catch (Exception Erro)
                                {
                                    m_Error = "Erro ao Criar os Dados da DI:" + Erro.Message;
                                    return false;
                                }
                            }
                        }

                        // For exits to a foreign recipient only the first detExport in
                        // xmlExportacao is copied; a parse failure also stops the build at once.
                        if (Venda.IsSaida && Venda.Destinatario.IsEstrangeiro)
                        {
                            if (it.xmlExportacao.Length > 0)
                            {
                                try
                                {
                                    XmlDocument xmlDoc2 = new XmlDocument();
                                    xmlDoc2.LoadXml(it.xmlExportacao);
                                    XmlNodeList xmlNodeList2 = xmlDoc2.GetElementsByTagName("detExport");
                                    if (xmlNodeList2 != null)
                                    {
                                        if (xmlNodeList2.Count > 0)
                                        {
                                            XmlNode xmlNode2 = xmlNodeList2[0];
                                            var objElement = xmlDoc.CreateElement("detExport");
                                            prod.AppendChild(objElement);
                                            objElement.InnerXml = xmlNode2.InnerXml;
                                        }
                                    }
                                }
                                catch (Exception Erro)
                                {
                                    m_Error = "Erro ao Criar os Dados da Exportação:" + Erro.Message;
                                    return false;
                                }
                            }
                        }
                        
                        XmlElement imposto = AddElement(det, "imposto");
                        // vTotTrib appears only when the item's tribute total is non-zero, which a
                        // complementary note has already set to 0.
                        if (it.vrTotalTributos != 0)
                            AddElement(imposto, "vTotTrib", SetValue(it.vrTotalTributos,2));


                        if (!it.IsServico)
                        {
                            var icms = AddElement(imposto, "ICMS");
                            CreateICMSs(it, icms);
                        }
                        else
                        {
                            var issqn = AddElement(imposto, "ISSQN");
                            CreateISSQN(it, issqn);
                        }                        

                        // For IPI an empty cEnq becomes '999'. CST 00, 49, 50 and 99 write IPITrib
                        // with base, rate and value, and any other CST writes IPINT with only the
                        // CST; pIPI is 0 when CobrarIpiPorItem is set.
                        if (it.TributarIpi)
                        {
                            var xmlIpi = AddElement(imposto, "IPI");
                            if (ValorLinha(it.stClasseEnqIpi).Length > 0) {
                                AddElement(xmlIpi, "clEnq", ValorLinha(it.stClasseEnqIpi));
                            }
                            XmlElement _cEnq = AddElement(xmlIpi, "cEnq",
                                ValorLinha(it.stCodigoEnqIpi).Length == 0 ?
                                "999" : ValorLinha(it.stCodigoEnqIpi));
                            string stCstIpi = it.stCstIpi;
                            if (stCstIpi != "00" && stCstIpi != "50" && stCstIpi != "49" && stCstIpi != "99")
                            {
                                XmlElement __IPINT = AddElement(xmlIpi, "IPINT");
                                AddElement(__IPINT, "CST", stCstIpi);
                            }
                            else
                            {
                                XmlElement __IPITrib = AddElement(xmlIpi, "IPITrib");
                                AddElement(__IPITrib, "CST", stCstIpi);
                                AddElement(__IPITrib, "vBC", SetValue(it.vrBaseCalculoIpi, 2));
                                AddElement(__IPITrib, "pIPI", SetValue(it.CobrarIpiPorItem ? 0 : it.vrAliquotaIpi, 2));
                                AddElement(__IPITrib, "vIPI", SetValue(it.vrIpi, 2));
                            }
                        }

                        // II is written for entries that are not exports between emitter and
                        // recipient of different countries; vIOF is the product of vrAliquotaIof
                        // and the II base, e.g. 0.5 and 200 give 100.00.
                        var ii = false;

                        if (Venda.Emitente.nrPais != Venda.Destinatario.nrPais)
                            ii = !Venda.isExportacao && !Venda.IsSaida;

                        if (ii)
                        {
                            var iiXml = AddElement(imposto, "II");
                            AddElement(iiXml, "vBC", SetValue(it.vrBaseCalculoIi, 2));
                            AddElement(iiXml, "vDespAdu", SetValue(it.vrDespAdu, 2));
                            AddElement(iiXml, "vII", SetValue(it.vrIi, 2));
                            AddElement(iiXml, "vIOF", SetValue(it.vrAliquotaIof * it.vrBaseCalculoIi, 2));
                        }

                        // An item not taxed for PIS gets PISNT with CST 08. Otherwise the CST
                        // picks Aliq (01, 02), Qtde (03), NT (04 to 09) or Outr (49, 99), and any
                        // other CST leaves the PIS element empty.
                        if (!it.TributarPis)
                        {
                            pis = AddElement(imposto, "PIS");
                            var pisnt = AddElement(pis, "PISNT");
                            AddElement(pisnt, "CST", "08");
                        }
                        else
                        {
                            pis = AddElement(imposto, "PIS");
                            if (it.stCstPis == "01" || it.stCstPis == "02")
                            {
                                XmlElement pisaliq = AddElement(pis, "PISAliq");
                                AddElement(pisaliq, "CST", ValorLinha(it.stCstPis));
                                AddElement(pisaliq, "vBC", SetValue(it.vrBaseCalculoPis, 2));
                                AddElement(pisaliq, "pPIS", SetValue(it.vrAliquotaPis, 2));
                                AddElement(pisaliq, "vPIS", SetValue(it.vrPis, 2));
                            }

                            if (it.stCstPis == "03")
                            {
                                XmlElement pisqtde = AddElement(pis, "PISQtde");
                                AddElement(pisqtde, "CST", ValorLinha(it.stCstPis));
                                AddElement(pisqtde, "qBCProd", SetValue(it.nrQuantidade, 4));
                                // qPis is quantity over item total, and the per-unit rate is that
                                // times the percentage over 100: quantity 10, total 50 and rate
                                // 1.65 give 0.2 and 0.0033. A zero vrTotal throws
                                // DivideByZeroException, which the item's catch records.
                                qPis = it.nrQuantidade / it.vrTotal;
                                pPis = it.vrAliquotaPis == 0 ? 0 : qPis * (it.vrAliquotaPis / 100);

                                AddElement(pisqtde, "vAliqProd", SetValue(pPis, 4));
                                AddElement(pisqtde, "vPIS", SetValue(it.vrPis, 2));

                            }

                            if (it.stCstPis == "04" || it.stCstPis == "06" || it.stCstPis == "05" || it.stCstPis == "07" || it.stCstPis == "08" || it.stCstPis == "09")
                            {

                                XmlElement pisnt = AddElement(pis, "PISNT");
                                AddElement(pisnt, "CST", ValorLinha(it.stCstPis));

                            }

                            if (it.stCstPis == "99" || it.stCstPis == "49")//Outras Operações
                            {

                                XmlElement pisoutr = AddElement(pis, "PISOutr");
                                AddElement(pisoutr, "CST", ValorLinha(it.stCstPis));
                                AddElement(pisoutr, "vBC", SetValue(it.vrBaseCalculoPis, 2));
                                AddElement(pisoutr, "pPIS", SetValue(it.vrAliquotaPis, 2));
                                AddElement(pisoutr, "vPIS", SetValue(it.vrPis, 2));

                            }

                        }

                        // COFINS follows the same CST groups as PIS, using the COFINS base, rate
                        // and value, with COFINSNT CST 08 for untaxed items.
                        if (!it.TributarCofins)
                        {
                            var cofins = AddElement(imposto, "COFINS");

                            var cofinsnt = AddElement(cofins, "COFINSNT");
                            AddElement(cofinsnt, "CST", "08");

                        }
                        else
                        {
                            var cofins = AddElement(imposto, "COFINS");
                            if (it.stCstCofins == "01" || it.stCstCofins == "02")
                            {
                                var cofinsaliq = AddElement(cofins, "COFINSAliq");
                                AddElement(cofinsaliq, "CST", ValorLinha(it.stCstCofins));
                                AddElement(cofinsaliq, "vBC", SetValue(it.vrBaseCalculoCofins, 2));
                                AddElement(cofinsaliq, "pCOFINS", SetValue(it.vrAliquotaCofins, 2));
                                AddElement(cofinsaliq, "vCOFINS", SetValue(it.vrCofins, 2));
                            }

                            if (it.stCstCofins == "03")
                            {
                                XmlElement cofinsqtde = AddElement(cofins, "COFINSQtde");
                                AddElement(cofinsqtde, "CST", it.stCstCofins);
                                AddElement(cofinsqtde, "qBCProd", SetValue(it.nrQuantidade, 4));
                                // Same per-unit derivation as for PIS with vrAliquotaCofins; a
                                // zero vrTotal throws here too and is recorded by the item's
                                // catch.
                                qPis = it.nrQuantidade / it.vrTotal;
                                pPis = it.vrAliquotaCofins == 0 ? 0 : qPis * (it.vrAliquotaCofins / 100);
                                AddElement(cofinsqtde, "vAliqProd", SetValue(pPis, 4));
                                AddElement(cofinsqtde, "vCOFINS", SetValue(it.vrCofins, 2));

                            }


                            if (it.stCstCofins == "04" || it.stCstCofins == "06" || it.stCstCofins == "05" || it.stCstCofins == "07" || it.stCstCofins == "08" || it.stCstCofins == "09")
                            {

                                var cofinsnt = AddElement(cofins, "COFINSNT");
                                AddElement(cofinsnt, "CST", it.stCstCofins);

                            }

                            if (it.stCstCofins == "99" || it.stCstCofins == "49")//Outras Operações
                            {

                                var cofinsoutr = AddElement(cofins, "COFINSOutr");
                                AddElement(cofinsoutr, "CST", it.stCstCofins);
                                AddElement(cofinsoutr, "vBC", SetValue(it.vrBaseCalculoCofins, 2));
                                AddElement(cofinsoutr, "pCOFINS", SetValue(it.vrAliquotaCofins, 2));
                                AddElement(cofinsoutr, "vCOFINS", SetValue(it.vrCofins, 2));

                            }

                        }

                        // The split runs for non-service items when the sale enables it;
                        // CreateICMSs has already set itemSemICMSUFDest for this item, so the
                        // order of these calls matters.
                        if (!it.IsServico && Venda.GeraICMSUFDest)
                        {
                            CreateICMSUFDest(it, imposto);
                        }

                        // impostoDevol is written only on returns with a non-zero returned IPI,
                        // pDevol fixed at 100, and the value added to Venda.vIPIDevol, which
                        // ICMSTot reads.
                        if (it.vIPIDevol != 0)
                        {
                            if (Venda.TipoNFe == NFE_Capa.TiposNfe.DevolucaoMercadoria)
                            {
                                XmlElement impostoDevol = AddElement(det, "impostoDevol");
                                AddElement(impostoDevol, "pDevol", SetValue(100, 2));
                                XmlElement ipi = AddElement(impostoDevol, "IPI");
                                AddElement(ipi, "vIPIDevol", SetValue(it.vIPIDevol, 2));
                                Venda.vIPIDevol += it.vIPIDevol;
                            }
                        }

                        if (it.stItemVenda == null)
                            it.stItemVenda = string.Empty;

                        if (it.txtInfAdProd == null)
                            it.txtInfAdProd = string.Empty;

                        // infAdProd becomes 'Ref. Produto: ' plus stItemVenda, then ' | ' and the
                        // existing text, then ' | ' and the tributes message; e.g. 'A1' with
                        // 'azul' gives 'Ref. Produto: A1 | azul'. The item's text is changed in
                        // place, so a second build adds the prefix again.
                        if (it.stItemVenda.Length > 0)
                        {
                            it.txtInfAdProd = "Ref. Produto: " + it.stItemVenda + (it.txtInfAdProd.Length == 0 ? string.Empty : " | " + it.txtInfAdProd);
                        }

                        if (it.vrTotalTributos != 0)
                        {
                            if (it.txtInfAdProd != null)
                                it.txtInfAdProd = it.txtInfAdProd + " | " + GetMsgTributos(it.vrTotalTributos, it.vrPercTributos);
                            else
                                it.txtInfAdProd = GetMsgTributos(it.vrTotalTributos, it.vrPercTributos);
                        }

                        if (it.txtInfAdProd != null)
                        {
                            if (it.txtInfAdProd.Length > 0)
                            {
                                // Line breaks inside the item text become ' | ' so the whole text
                                // fits the single infAdProd element.
                                string txtAux = ValorLinha(it.txtInfAdProd.ToString().Replace("\r\n", " | "));
                                AddElement(det, "infAdProd", txtAux);
                            }
                        }
                    }
                    catch (Exception Erro)
                    {
                        // Item failures are appended after a line break, so messages from several
                        // items accumulate in m_Error and are reported together.
                        m_Error = m_Error + Fn.VbCrLf + Erro.Message;
                    }
                }

                // ICMSTot takes note-level sums from Venda, not sums of the items written above,
                // apart from the partition and returned-IPI sums that the loop added.
                var total = AddElement(infNFe, "total");
                var ICMSTotal = AddElement(total, "ICMSTot");
                AddElement(ICMSTotal, "vBC", SetValue(ValorLinha(Venda.vrBaseCalculoIcms), 2));
                AddElement(ICMSTotal, "vICMS", SetValue(ValorLinha(Venda.vrIcms), 2));
                AddElement(ICMSTotal, "vICMSDeson", SetValue(ValorLinha(Venda.vICMSDeson), 2));

                // The three partition totals follow the final value of geraICMSUFDest. If no item
                // reached CreateICMSUFDest, the field keeps its initial true unless a
                // complementary note cleared it, and the totals are written from Venda's sums as
                // they stand.
                if (geraICMSUFDest)
                {
                    AddElement(ICMSTotal, "vFCPUFDest", SetValue(ValorLinha(Venda.vFCPUFDest), 2));
                    AddElement(ICMSTotal, "vICMSUFDest", SetValue(ValorLinha(Venda.vICMSUFDest), 2));
                    AddElement(ICMSTotal, "vICMSUFRemet", SetValue(ValorLinha(Venda.vICMSUFRemet), 2));
                }

                // Complementary notes write zero for FCP, FCP-ST, products, freight, insurance,
                // discount, other and vNF, but keep ICMS, ST, II, IPI, returned IPI, PIS and
                // COFINS from the sale.
                if (!(Venda.TipoNFe == NFE_Capa.TiposNfe.Complementar))
                {
                    AddElement(ICMSTotal, "vFCP", SetValue(Venda.vFCP, 2));
                    AddElement(ICMSTotal, "vBCST", SetValue(ValorLinha(Venda.vrBaseCalculoSt), 2));
                    AddElement(ICMSTotal, "vST", SetValue(ValorLinha(Venda.vrSt), 2));
                    AddElement(ICMSTotal, "vFCPST", SetValue(Venda.vFCPST, 2));
                    AddElement(ICMSTotal, "vFCPSTRet", SetValue(Venda.vFCPSTRet, 2));
                    AddElement(ICMSTotal, "vProd", SetValue(ValorLinha(Venda.vrProdutos), 2));
                    AddElement(ICMSTotal, "vFrete", SetValue(ValorLinha(Venda.vrFrete), 2));
                    AddElement(ICMSTotal, "vSeg", SetValue(ValorLinha(Venda.vrSeguro), 2));
                    AddElement(ICMSTotal, "vDesc", SetValue(ValorLinha(Venda.vrDesconto), 2));
                    AddElement(ICMSTotal, "vII", SetValue(ValorLinha(Venda.vrIi), 2));
                    AddElement(ICMSTotal, "vIPI", SetValue(ValorLinha(Venda.vrIpi), 2));
                    AddElement(ICMSTotal, "vIPIDevol", SetValue(ValorLinha(Venda.vIPIDevol), 2));
                    AddElement(ICMSTotal, "vPIS", SetValue(ValorLinha(Venda.vrPis), 2));
                    AddElement(ICMSTotal, "vCOFINS", SetValue(ValorLinha(Venda.vrCofins), 2));
                    AddElement(ICMSTotal, "vOutro", SetValue(ValorLinha(Venda.vrOutros), 2));
                    AddElement(ICMSTotal, "vNF", SetValue(ValorLinha(Venda.vrTotal), 2));
                }
                else
                {
                    AddElement(ICMSTotal, "vFCP", SetValue(ValorLinha(0), 2));
                    AddElement(ICMSTotal, "vBCST", SetValue(ValorLinha(Venda.vrBaseCalculoSt), 2));
                    AddElement(ICMSTotal, "vST", SetValue(ValorLinha(Venda.vrSt), 2));
                    AddElement(ICMSTotal, "vFCPST", SetValue(ValorLinha(0), 2));
                    AddElement(ICMSTotal, "vFCPSTRet", SetValue(ValorLinha(0), 2));
                    AddElement(ICMSTotal, "vProd", SetValue(ValorLinha(0), 2));
                    AddElement(ICMSTotal, "vFrete", SetValue(ValorLinha(0), 2));
                    AddElement(ICMSTotal, "vSeg", SetValue(ValorLinha(0), 2));
                    AddElement(ICMSTotal, "vDesc", SetValue(ValorLinha(0), 2));
                    AddElement(ICMSTotal, "vII", SetValue(ValorLinha(Venda.vrIi), 2));
                    AddElement(ICMSTotal, "vIPI", SetValue(ValorLinha(Venda.vrIpi), 2));
                    AddElement(ICMSTotal, "vIPIDevol", SetValue(ValorLinha(Venda.vIPIDevol), 2));
                    AddElement(ICMSTotal, "vPIS", SetValue(ValorLinha(Venda.vrPis), 2));
                    AddElement(ICMSTotal, "vCOFINS", SetValue(ValorLinha(Venda.vrCofins), 2));
                    AddElement(ICMSTotal, "vOutro", SetValue(ValorLinha(0), 2));
                    AddElement(ICMSTotal, "vNF", SetValue(ValorLinha(0), 2));
                }

                // The note's vTotTrib is left out when it is zero, which is the case for
                // complementary notes after the item loop.
                if (Venda.vrTotalTributos != 0)
                    AddElement(ICMSTotal, "vTotTrib", SetValue(Venda.vrTotalTributos, 2));


                //Totais Servicos
                if (Venda.vrServicos > 0)
                {
                    // ISSQNtot appears only when the sale has services; each optional field is
                    // written only when positive, and dCompet is the issue date as yyyy-MM-dd.
                    var ISSQNtot = AddElement(total, "ISSQNtot");
                    AddElement(ISSQNtot, "vServ", SetValue(ValorLinha(Venda.vrServicos), 2));
                    AddElement(ISSQNtot, "vBC", SetValue(ValorLinha(Venda.vrBaseCalculoIss), 2));
                    if (Venda.vrIss > 0)
                        AddElement(ISSQNtot, "vISS", SetValue(ValorLinha(Venda.vrIss), 2));
                    if (Venda.vrPisServicos > 0)
                        AddElement(ISSQNtot, "vPIS", SetValue(ValorLinha(Venda.vrPisServicos), 2));
                    if (Venda.vrCofinsServicos > 0)
                        AddElement(ISSQNtot, "vCOFINS", SetValue(ValorLinha(Venda.vrCofinsServicos), 2));
                    if (Venda.dtEmissao.HasValue)
                        AddElement(ISSQNtot, "dCompet", Venda.dtEmissao.Value.ToString("yyyy-MM-dd"));
                    if (Venda.vrDeducaoServicos > 0)
                        AddElement(ISSQNtot, "vDeducao", SetValue(ValorLinha(Venda.vrDeducaoServicos), 2));
                    if (Venda.vrOutrosServicos > 0)
                        AddElement(ISSQNtot, "vOutro", SetValue(ValorLinha(Venda.vrOutrosServicos), 2));
                    if (Venda.vrDescontoServicos > 0)
                        AddElement(ISSQNtot, "vDescCond", SetValue(ValorLinha(Venda.vrDescontoServicos), 2));
                    if (Venda.vrISSRetido > 0)
                        AddElement(ISSQNtot, "vISSRet", SetValue(ValorLinha(Venda.vrISSRetido), 2));
                }

                if (gerouServico)
                {
                    if ((Venda.Emitente.stIm.Trim().Length == 0) || (Venda.Emitente.stCnaeFiscal.Trim().Length == 0))
                    {
                        m_Error = "ESTA NOTA CONTÉM ITENS DE SERVIÇO. PARA FAZER SUA ASSINATURA VOCÊ PRECISA PREENCHER OS CAMPOS \"INSCRIÇÃO MUNICIPAL\" E \"CNAE FISCAL\" NO CADASTRO DO EMITENTE.";
                        return false;
                    }
                }

                // NFC-e and complementary notes force freight mode 9 on the sale before modFrete
                // is written.
                if (isNFCe || (Venda.TipoNFe == NFE_Capa.TiposNfe.Complementar))
                    Venda.nrModalidadeFrete = 9;

                    var transp = AddElement(infNFe, "transp");
                    var modFrete = AddElement(transp, "modFrete", ValorLinha(Venda.nrModalidadeFrete).ToString());

                    // The carrier group needs a non-zero carrier id; its document is CNPJ for 14
                    // characters, CPF for 11 and left out otherwise, and each text field is
                    // written only when non-empty.
                    if (nrTransp != 0)
                    {
                        var transpRec = AddElement(transp, "transporta");
                        if (Venda.Transportador.stCnpj.Length != 0)
                        {
                            if (Venda.Transportador.stCnpj.Length == 14)
                                AddElement(transpRec, "CNPJ", Venda.Transportador.stCnpj);
                            else if (Venda.Transportador.stCnpj.Length == 11)
                                AddElement(transpRec, "CPF", Venda.Transportador.stCnpj);
                        }

                        if (Venda.Transportador.stRazaoSocial.Length != 0)
                            AddElement(transpRec, "xNome", Venda.Transportador.stRazaoSocial.ToString());

                        if (Venda.Transportador.stIe.Length != 0)
                            AddElement(transpRec, "IE", Venda.Transportador.stIe);

                        if (Venda.Transportador.stEndereco.Length != 0)
                            AddElement(transpRec, "xEnder", Venda.Transportador.stEndereco);
                        if (Venda.Transportador.stCidade.Length != 0)
                            AddElement(transpRec, "xMun", Venda.Transportador.stCidade);
                        if (Venda.Transportador.stEstado.Length != 0)
                            AddElement(transpRec, "UF", Venda.Transportador.stEstado);
                    }

                    // veicTransp needs both plate and UF; both are upper-cased, and RNTC is added
                    // when it is present.
                    if (ValorLinha(Venda.Transp_stPlacaVeiculo).Length != 0 && ValorLinha(Venda.Transp_stUf).Length != 0)
                    {
                        var veicTransp = AddElement(transp, "veicTransp");
                        AddElement(veicTransp, "placa", ValorLinha(Venda.Transp_stPlacaVeiculo).ToUpper());
                        AddElement(veicTransp, "UF", ValorLinha(Venda.Transp_stUf).ToUpper());
                        if (!string.IsNullOrEmpty(Venda.RNTC))
                            AddElement(veicTransp, "RNTC", ValorLinha(Venda.RNTC).ToUpper());
                    }

                    double qVol = Convert.ToDouble(ValorLinha(Venda.Transp_nrQuantidadeVolume));
                    string esp = ValorLinha(Venda.Transp_stEspecie);
                    string marca = ValorLinha(Venda.Transp_stMarca);
                    double pesoL = Convert.ToDouble(ValorLinha(Venda.Transp_nrPesoLiquido));
                    double pesoB = Convert.ToDouble(ValorLinha(Venda.Transp_nrPesoBruto));
                    string nVol = ValorLinha(Venda.Transp_stNumeracaoVolume);

                    if (qVol != 0 || esp.Length != 0 || marca.Length != 0 || nVol.Length != 0 || pesoL != 0 || pesoB != 0)
                    {
                        var vol = AddElement(transp, "vol");

                        if (qVol != 0)
                            AddElement(vol, "qVol", qVol.ToString());

                        if (esp.Length != 0)
                            AddElement(vol, "esp", esp);

                        if (marca.Length != 0)
                            AddElement(vol, "marca", marca);

                        if (nVol.Length != 0)
                            AddElement(vol, "nVol", nVol);

                        if (pesoL != 0)
                            AddElement(vol, "pesoL", SetValue(pesoL, 3));

                        if (pesoB != 0)
                            AddElement(vol, "pesoB", SetValue(pesoB, 3));
                    }

                // Duplicates are reloaded before the billing group, so cobr reads the refreshed
                // list rather than the one checked for TpPagamento above.
                Venda.RecarregaDuplicatas();


                if (Venda.Modelo == NFE_Capa.TiposModelo.NFe)
                {
                    // cobr is written only for the NFe model with duplicates: fat uses the note
                    // number and total with zero discount, plus one dup per duplicate. A duplicate
                    // that throws, e.g. on an unparsable due date, is skipped silently.
                    if (Venda.Duplicatas != null && Venda.Duplicatas.Count > 0)
                    {
                        //Criar Elemento da Fatura
                        var cobr = AddElement(infNFe, "cobr");
                        //Fatura
                        var fat = AddElement(cobr, "fat");
                        AddElement(fat, "nFat", ValorLinha(Venda.NroNfe).ToString());
                        AddElement(fat, "vOrig", SetValue(ValorLinha(Venda.vrTotal), 2));
                        AddElement(fat, "vDesc", SetValue(0, 2));
                        AddElement(fat, "vLiq", SetValue(ValorLinha(Venda.vrTotal), 2));

                        foreach (NFE_Duplicatas Dupl in Venda.Duplicatas) {
                            try {
                                var dup = AddElement(cobr, "dup");
                                AddElement(dup, "nDup", ValorLinha(Dupl.stDuplicata.ToString()));
                                AddElement(dup, "dVenc", Convert.ToDateTime(Dupl.dtVencimento.ToString()).ToString("yyyy-MM-dd"));
                                AddElement(dup, "vDup", SetValue(Dupl.vrDuplicata, 2));
                            }
                            catch (Exception) {                                
                            }
                        }
                    }
                }

                // Returns, complementary notes and reversals get a single detPag with tPag 90 and
                // value zero; other notes get one detPag per entry of GetModPagamentos.
                if (Venda.TipoNFe == NFE_Capa.TiposNfe.DevolucaoMercadoria || Venda.TipoNFe == NFE_Capa.TiposNfe.Complementar || Venda.TipoNFe == NFE_Capa.TiposNfe.CancelamentoVenda)
                {
                    var pag = AddElement(infNFe, "pag");
                    var detPag = AddElement(pag, "detPag");
                    AddElement(detPag, "tPag", "90");
                    AddElement(detPag, "vPag", SetValue(0, 2));
                }
                else
                {
                    List<NFE_Duplicatas> modPag = Venda.GetModPagamentos();

                    var pag = AddElement(infNFe, "pag");

                    foreach (NFE_Duplicatas Dupl in modPag)
                    {
                        try
                        {
                            var detPag = AddElement(pag, "detPag");
                            // tPag is padded to two digits: 3 gives '03' and 15 stays '15'. An
                            // entry that throws is skipped without a message.
                            AddElement(detPag, "tPag", Fn.Right("0" + Dupl.tpPagamento.ToString(), 2));
                            AddElement(detPag, "vPag", SetValue(Dupl.vrDuplicata, 2));
                        }
                        catch (Exception)
                        {
                        }
                    }
                }



                if (DoctstInfo == null)
                    DoctstInfo = string.Empty;

                // infCpl is DoctstInfo, then ';' plus the partition text (or the text plus ';'
                // when DoctstInfo is empty), then the tributes message with no separator, then '|'
                // and stFraseFatura. E.g. 'Obs' and partition 'P' give 'Obs;P'.
                if (obsPartilha.Length > 0)
                    DoctstInfo += DoctstInfo.Length > 0 ? ";" + obsPartilha : obsPartilha + ";";

                if (Venda.vrTotalTributos != 0)
                    DoctstInfo += GetMsgTributos(Venda.vrTotalTributos, Venda.vrPercTributos);

                string _AuxInfCpl = DoctstInfo;

                if (Venda.stFraseFatura.Length > 0)
                    _AuxInfCpl = _AuxInfCpl + "|" + Venda.stFraseFatura;

                // infAdic is written when either text exists; infAdFisco and infCpl have line
                // breaks replaced by single spaces.
                if ((_AuxInfCpl != null && _AuxInfCpl.Length > 0) || Venda.infAdFisco.Length > 0)
                {
                    XmlElement infAdic = AddElement(infNFe, "infAdic");
                    if (Venda.infAdFisco.Length > 0)
                        AddElement(infAdic, "infAdFisco", ValorLinha(Venda.infAdFisco.Replace("\r\n", " ")));
                    if (_AuxInfCpl.Length > 0)
                        AddElement(infAdic, "infCpl", ValorLinha(_AuxInfCpl.Replace("\r\n", " ")));

                }

                // exporta appears only for exits to a foreign recipient with export data; an empty
                // exit state or place defaults to the emitter's state and city, and xLocDespacho
                // is optional.
                if (Venda.IsSaida && Venda.Destinatario.IsEstrangeiro )
                {
                    if (Venda.Exporta != null) {
                        if (Venda.Exporta.HasValue)
                        {
                            if (Venda.Exporta.UFSaidaPais.Length == 0)
                                Venda.Exporta.UFSaidaPais = Venda.Emitente.stEstado;

                            if (Venda.Exporta.xLocExporta.Length == 0)
                                Venda.Exporta.xLocExporta = Venda.Emitente.stCidade;

                            var exporta = AddElement(infNFe, "exporta");
                            AddElement(exporta, "UFSaidaPais", Venda.Exporta.UFSaidaPais);
                            AddElement(exporta, "xLocExporta", Venda.Exporta.xLocExporta);
                            if (Venda.Exporta.xLocDespacho.Length > 0)
                                AddElement(exporta, "xLocDespacho", Venda.Exporta.xLocDespacho);
                        }
                    }
                }

                // Notes other than NFC-e get compra with the order number in xPed and the
                // emitter's state in both xNEmp and xCont.
                if (!isNFCe) {
                    XmlElement compra = AddElement(infNFe, "compra");
                    AddElement(compra, "xNEmp", Venda.Emitente.stEstado);
                    AddElement(compra, "xPed", NroPedido);
                    AddElement(compra, "xCont", Venda.Emitente.stEstado);
                }

                // The responsible-technician group is written last, once stChave is final, because
                // hashCSRT is computed from it.
                CreateInfRespTec(infNFe);

                // Any message left by item failures, ICMS checks or earlier steps fails the build
                // here, before the file is stored.
                if (this.m_Error.Length != 0)
                    return false;

                // The document is stored through CriaArqTemp and then checked by ValidaXML; XMLNFe
                // receives the serialized XML only after both pass.
                if (!this.CriaArqTemp(this.xmlDoc))
                {
                    return false;
                }
                else if (!this.ValidaXML())
                {
                    return false;
                }
                
                this.XMLNFe = xmlDoc.OuterXml;
                result = true;
                
                return result;
            }
            catch (Exception Erro)
            {
                m_Error = Erro.Message;
                return false;
            }
        }

        /// <summary>
        /// Verifica os erros de Schema do arquivo XML
        /// </summary>
        public override bool Validator(Empresa Emp)
        {
            // Calls the base Validator with the version 4.00 schema file set in the constructor.
            return Validator(xsdFile, Emp);
        }

        /// <summary>
        /// Retorna a chave de acesso
        /// </summary>
        /// <returns></returns>
        public override string GerarChave()
        {
            // Composes the key from UF (2 digits), year and month (yyMM), emitter CNPJ, model (2),
            // series (3), number (9), tpEmis and an 8-digit random code, then returns what
            // GeraDigito makes of it. It also replaces stCodigoNf, which CreateXml writes as cNF,
            // so cNF matches the code inside the key.
            string UF = Convert.ToInt32(Venda.Emitente.nrUF).ToString("00");
            // The year and month come from Venda.dtEmissao as it is when the key is made,
            // formatted as two digits each.
            string AA = Convert.ToDateTime(ValorLinha(Venda.dtEmissao)).ToString("yyMM");
            string Mod = Venda.nrModeloNF.ToString("00");
            string Serie = Convert.ToInt32(nrSerieNF).ToString("000");
            string Num = Convert.ToInt32(Venda.Emitente.nrNFe).ToString("000000000");
            string TEM = tpEmis;
            string codeNF = UF + AA + Venda.Emitente.stCnpj + Mod + Serie + Num + TEM;

            codeNF = UF + AA;
            string strOriginal = codeNF + Venda.Emitente.stCnpj + Mod + Serie + Num;
            // With a 14-digit CNPJ and a one-character tpEmis, codeNF is 2+4+14+2+3+9+1 = 35
            // characters, and the string passed to GeraDigito is 43.
            codeNF = UF + AA + Venda.Emitente.stCnpj + Mod + Serie + Num + TEM;

            // Four random bytes are masked to a non-negative int, written with nine digits and cut
            // to the last eight: 123456789 gives '123456789' and then '23456789', and 42 gives
            // '000000042' and then '00000042'.
            byte[] rndBytes = new byte[4];
            using (var rng = System.Security.Cryptography.RandomNumberGenerator.Create())
                rng.GetBytes(rndBytes);
            stCodigoNf = (BitConverter.ToInt32(rndBytes, 0) & int.MaxValue).ToString("000000000");
            stCodigoNf = Fn.Right("00000000" + stCodigoNf, 8);

            strOriginal = codeNF + stCodigoNf;

            return GeraDigito(strOriginal);
        }
    }
}
