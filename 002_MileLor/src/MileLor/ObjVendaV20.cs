/*
 * Builds the XML for an electronic invoice (NF-e) in layout 2.00 from an NFE_Capa header and its
 * item list, then checks it against an XSD schema. The constructor copies header values into
 * fields of the ObjVenda base. CreateXml then writes the document in schema order: ide, emit,
 * dest, one det per item with its tax groups, totals, transport, billing, additional information,
 * export and purchase data. CreateICMSs fills each item's ICMS group, and GerarChave supplies a
 * new access key and cNF when the header has no stored XML. CriaArqTemp saves the result and
 * ValidaXML checks it. Every step reports problems through the shared m_Error string and a false
 * return, and all of them read the same Venda header and xmlDoc document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;
using System.Xml.Schema;

namespace MileLor
{
    /// <summary>
    /// Layout-2.00 variant of ObjVenda. It overrides the ICMS group writer, the document builder,
    /// schema validation, file saving and access-key generation. Its working data (Venda, xmlDoc,
    /// stChave, stCodigoNf, m_Error, XMLNFe) lives in fields declared by the base class, so the
    /// order in which these methods run decides what each one sees.
    /// </summary>
    public class ObjVendaV20 : ObjVenda
    {
        /// <summary>
        /// Fixes the namespace, schema file and version that the other methods read, and zeroes the
        /// note totals. It then copies header values out of DadosNf, including the code, status,
        /// stored XML, freight, discount, insurance, product total, order number, emission type and
        /// GMT. Each money value goes through ValorLinha, then SetValue with 2 as the decimal
        /// count, then NFeDllv2.Apoio.Fn.CDec, so it is stored in the same two-place form that the
        /// XML tags use.
        /// </summary>
        public ObjVendaV20(NFeDllv2.GerenciaNFe.Interface.NFE_Capa DadosNf)
            : base(DadosNf)
        {
            // RootElement writes this value as the xmlns of the NFe root, and ValidaXML passes it
            // to XmlSchemaSet.Add. Both must match the schema's target namespace, or every element
            // fails validation.
            targetNamespace = "http://www.portalfiscal.inf.br/nfe";
            xmlns_xsi = "http://www.w3.org/2001/XMLSchema-instance";
            xsdFile = "nfe_v1.10.xsd";
            // ValidaXML hands xsdFile to XmlSchemaSet.Add as a location. A bare file name like
            // this one is looked up relative to the process's current directory, so the schema
            // must be available there when validation runs.
            xsdFile = "nfe_v2.00.xsd";
            // CreateXml tests Versao == "2.00" in several places. The test chooses the infNFe
            // attributes, the source of natOp, whether hSaiEnt, IM, CNAE and CRT are written, the
            // DI group for imports, the compra group, and where IM and CNAE go for service notes.
            Versao = "2.00";
            isEmpty = false;
            XMLNFe = "";
            stStatus = 0;
            nrTipoOperacao = 100;
            ValorFreteNota = 0;
            ValorDescontoNota = 0;
            ValorSeguroNota = 0;
            ValorTotalProdutos = 0;

            // Venda is the header that CreateXml, CreateICMSs and GerarChave all read. Those
            // methods also write back into some of its objects, such as the item texts and the
            // emitter's trade name.
            Venda = DadosNf;
            if (Venda == null)
            {
                m_Error = "Não foi possível obter a Capa da Nota Fiscal";
            }
            if (Venda.Itens.Count == 0)
            {
                m_Error = "Não foi possível obter a Capa da Nota Fiscal";
            }

            // stCodigoNf becomes the cNF tag in CreateXml. GerarChave overwrites it when CreateXml
            // has to generate a new key, so the header value is used only when a stored XML, and
            // with it a stored key, already exists.
            stCodigoNf = Venda.stCodigoNf;
            DoctstInfo = Venda.stInfo;
            DoctstInfo.Replace("@", " ").Trim();
            // The status code arrives as text or an object and is stored as an integer through
            // NFeDllv2.Apoio.Fn.CInt.
            stStatus = NFeDllv2.Apoio.Fn.CInt(Venda.stStatus);
            // CreateXml reads stXml again before building. An empty value there is what triggers
            // generation of a new access key.
            stXml = ValorLinha(Venda.stXml);
            // The next four lines store the header's freight, discount, insurance and product
            // total in two-place form. For example, a freight of 10.5 goes through SetValue(...,
            // 2) before CDec turns it back into a decimal.
            ValorFreteNota = NFeDllv2.Apoio.Fn.CDec(SetValue(ValorLinha(Venda.vrFrete), 2));
            ValorDescontoNota = NFeDllv2.Apoio.Fn.CDec(SetValue(ValorLinha(Venda.vrDesconto), 2));
            ValorSeguroNota = NFeDllv2.Apoio.Fn.CDec(SetValue(ValorLinha(Venda.vrSeguro), 2));
            ValorTotalProdutos = NFeDllv2.Apoio.Fn.CDec(SetValue(ValorLinha(Venda.vrProdutos), 2));

            // NroPedido ends up in the xPed tag of the compra group, and tpEmis ends up in the
            // tpEmis tag and in the access key built by GerarChave.
            NroPedido = ValorLinha(Venda.NroPedido);
            tpEmis = Venda.tpEmis.ToString();
            GMT = Venda.GMT;
        }


        /// <summary>
        /// Writes exactly one ICMS child group under ParentElement for item it, or nothing when no
        /// case matches. It first rejects CST/value combinations that cannot form a valid group. It
        /// then chooses a code: the item's CSOSN when the emitter is in Simples Nacional without
        /// excess, otherwise its CST. The outer switch handles CSOSN codes and its default branch
        /// handles normal CSTs. On a failure it sets m_Error and returns false. CreateXml discards
        /// the returned flag, but the set m_Error still makes CreateXml return false after the item
        /// loop.
        /// </summary>
        public override bool CreateICMSs(NFeDllv2.GerenciaNFe.Interface.NFE_Produtos it, XmlElement ParentElement)
        {
            //verificar se a situação tributária condiz com o dados cadastrados.
            if(((it.stCst == "20" || it.stCst == "70") && (it.vrBaseCalculoIcms == 0 || it.vrReducaoBcIcms == 0)))
            {
                // CST 20 and 70 need both a base and a reduction percentage. For example, CST 20
                // with vrBaseCalculoIcms 100 and vrReducaoBcIcms 0 stops here. These checks read
                // stCst even when the group is later chosen by CSOSN.
                m_Error = "Dados conflitantes para utilização da regra CST = " + it.stCst + "\r\n" +
                "referentes ao produto:\r\n" + it.stProduto + "\r\nnão foi encontrado o valor da redução do ICMS.";
                return false;
            }
            else if ((it.vrAliquotaIcms == 0 || it.vrAliquotaSt == 0)
                && (it.stCst == "10" || it.stCst == "30" || it.stCst == "70"))
            {
                // Runs only when the reduction check passed, and requires both an ICMS rate and an
                // ST rate for CST 10, 30 and 70. A CST 70 item that lacks a reduction and also
                // lacks rates therefore reports only the reduction message from the branch above.
                m_Error = "Dados conflitantes para utilização da regra CST = " + it.stCst + "\r\n" +
                "referentes ao produto:\r\n" + it.stProduto;
                
                return false;
            }

            XmlElement meIcms, impElem,
                NodCodOrig, 
                NodModBaseIcms, 
                NodModBaseSt, 
                NodAliqBaseIcms, 
                nodAliqReducao, 
                NodAliqReducao,
                NodAliqSt, 
                NodBaseSt,
                NodBaseCalculoSt,
                NodFcp,
                NodImgAdic,
                NodMva, 
                NodBaseIcms,
                NodPcredSN,
                nodRedSt, 
                NodValorIcms,
                NodValorMotDesoneracao, 
                NodValorSt, 
                NodvBCSTRet, 
                NodvBCSTDest, 
                NodVCredICMSSN,
                NodvICMSSTRet, 
                NodvICMSSTDest, 
                NodvICMSUFRemet, 
                NodvICMSUFDest, 
                NodpICMSSTRet,
                Node, NodeicmsSN, NodeTot;
            

            string str;

            // Regime selection. With flSimplesNacional true and flSimplesNacionalExcesso false,
            // the code is the numeric CSOSN as text, so nrCSOSN 102 gives "102" and the ICMSSN102
            // case. Every other emitter (excess, or not in Simples Nacional) uses the
            // two-character stCst, which falls to the default branch.
            if(Venda.Emitente.flSimplesNacional && Venda.Emitente.flSimplesNacionalExcesso == false)
            {
                str = it.nrCSOSN.ToString();

                // An nrCSOSN of zero turns into "0", which means no CSOSN is registered for the
                // item, so the item is rejected with its name and code in m_Error.
                if (str == "0")
                {
                    m_Error = "O produto " + it.stProduto.ToString() + " não contem os impostos de CSOSN cadastrado para o tipo Simples Nacional sem Excessão.\r\n"
                              + "\r\n\r\nCódigo do Produto: " + it.nrCodigoProduto;

                    return false;
                }
            }
            else
            {
                str = it.stCst;
            }

            // Every element below is added in the order written, and schema validation checks that
            // order. When inserting a tag, keep the schema's sequence for that group.
            switch (str)
            {
                case "101": //[TAG: Tributação pelo Simples Nacional]
                    // CSOSN 101 writes the Simples Nacional credit rate and credit amount, both in
                    // two-place form. Origin comes from OrigemMercadoria in the Simples Nacional
                    // cases and from stOrigem in the normal CST cases.
                    impElem = this.AddElement(ParentElement, "ICMSSN101");

                    NodCodOrig = AddElement(impElem, "orig", it.OrigemMercadoria.ToString());
                    Node = AddElement(impElem, "CSOSN", it.nrCSOSN.ToString());
                    NodPcredSN = AddElement(impElem, "pCredSN", SetValue(it.nrpCREDSN, 2));
                    NodValorMotDesoneracao = AddElement(impElem, "vCredICMSSN", SetValue(it.vCredICMSSN, 2));
                    break;

                case "102":
                case "300":
                case "103":
                case "400":
                    // Codes 102, 103, 300 and 400 share the ICMSSN102 group, which holds only
                    // origin and CSOSN. The CSOSN tag carries the item's actual code, so the four
                    // stay distinct in the output.
                    impElem = this.AddElement(ParentElement, "ICMSSN102");

                    NodCodOrig = AddElement(impElem, "orig", it.OrigemMercadoria.ToString());
                    Node = AddElement(impElem, "CSOSN", it.nrCSOSN.ToString());
                    break;

                case "201": //[TAG: Tributação pelo Simples Nacional e CSOSN=201]
                    // CSOSN 201 carries the ST data plus the credit data. pRedBCST is written only
                    // for a positive reduction, so a zero reduction omits the tag instead of
                    // sending 0.00.
                    impElem = this.AddElement(ParentElement, "ICMSSN201");

                    NodCodOrig = AddElement(impElem, "orig", it.OrigemMercadoria.ToString());
                    Node = AddElement(impElem, "CSOSN", it.nrCSOSN.ToString());                    
                    NodModBaseIcms = AddElement(impElem, "modBCST", it.nrmodBCST.ToString());
                    NodModBaseSt = AddElement(impElem, "pMVAST", SetValue(it.nrpMVAST, 2));
                    if((it.vrReducaoBcIcms) > 0) nodAliqReducao = AddElement(impElem, "pRedBCST", SetValue(it.vrReducaoBcIcms, 2));
                    NodAliqBaseIcms = AddElement(impElem, "vBCST", SetValue(it.vrBaseCalculoSt, 2));
                    NodAliqSt = AddElement(impElem, "pICMSST", SetValue(it.vrAliquotaSt, 2));
                    NodValorIcms = AddElement(impElem, "vICMSST", SetValue(it.vrSt, 2));
                    NodPcredSN = AddElement(impElem, "pCredSN", SetValue(it.nrpCREDSN, 2));
                    NodValorMotDesoneracao = AddElement(impElem, "vCredICMSSN", SetValue(it.vCredICMSSN, 2));
                    break;

                case "203":
                case "202": //[TAG: Tributação pelo Simples Nacional e CSOSN=202]
                    // The group name is built from the code, giving ICMSSN202 or ICMSSN203. Unlike
                    // 201, this group always writes pRedBCST, even as 0.00, and has no credit
                    // tags.
                    impElem = this.AddElement(ParentElement, "ICMSSN" + str);
                    NodCodOrig = AddElement(impElem, "orig", it.OrigemMercadoria.ToString());
                    Node = AddElement(impElem, "CSOSN", it.nrCSOSN.ToString());                            
                    NodModBaseIcms = AddElement(impElem, "modBCST", it.nrmodBCST.ToString());
                    NodModBaseSt = AddElement(impElem, "pMVAST", SetValue(it.nrpMVAST, 2));
                    nodAliqReducao = AddElement(impElem, "pRedBCST", SetValue(it.vrReducaoBcIcms, 2));
                    NodAliqBaseIcms = AddElement(impElem, "vBCST", SetValue(it.vrBaseCalculoSt, 2));
                    NodAliqSt = AddElement(impElem, "pICMSST", SetValue(it.vrAliquotaSt, 2));
                    NodValorIcms = AddElement(impElem, "vICMSST", SetValue(it.vrSt, 2));
                    
                    break;
                case "500": //[TAG: Tributação pelo Simples Nacional e CSOSN=500]
                    // CSOSN 500 reports ST retained earlier, through the item's vBCSTRet and
                    // vICMSSTRet values.
                    impElem = this.AddElement(ParentElement, "ICMSSN500");

                    NodCodOrig = AddElement(impElem, "orig", it.OrigemMercadoria.ToString());
                    Node = AddElement(impElem, "CSOSN", it.nrCSOSN.ToString());                                                                           
                    NodvBCSTRet = AddElement(impElem, "vBCSTRet", SetValue(it.vBCSTRet, 2));
                    NodValorSt = AddElement(impElem, "vICMSSTRet", SetValue(it.vICMSSTRet, 2));
                    break;

                case "900": 
                    // CSOSN 900 writes only origin and CSOSN. None of the base, rate or value
                    // fields the item may hold are sent.
                    impElem = this.AddElement(ParentElement, "ICMSSN900");

                    NodCodOrig = AddElement(impElem, "orig", it.OrigemMercadoria.ToString());
                    Node = AddElement(impElem, "CSOSN", it.nrCSOSN.ToString());
                    break;

                default:
                    #region ICMSXX para cálculo normal
                    //TAG: [Tributação normal ICMS]
                    switch (str)
                    {
                        case "00":
                            // Normal regime: the group name follows the CST, and origin comes from
                            // stOrigem. A CST not listed in this inner switch writes no group at
                            // all.
                            impElem = this.AddElement(ParentElement, "ICMS00");

                            NodCodOrig = AddElement(impElem, "orig", it.stOrigem.ToString());
                            Node = AddElement(impElem, "CST", it.stCst);
                            NodModBaseIcms = AddElement(impElem, "modBC", it.stModeloBcIcms);
                            // When the issuer is in Simples Nacional within its limit, vBC and
                            // vICMS are sent as 0.00 whatever the item holds, while pICMS still
                            // carries the registered rate.
                            NodAliqBaseIcms = AddElement(impElem, "vBC", (Venda.Emitente.flSimplesNacional && !Venda.Emitente.flSimplesNacionalExcesso) ? SetValue(0, 2) : SetValue(it.vrBaseCalculoIcms, 2));
                            NodAliqSt = AddElement(impElem, "pICMS", SetValue(it.vrAliquotaIcms, 2));
                            NodValorIcms = AddElement(impElem, "vICMS", (Venda.Emitente.flSimplesNacional && !Venda.Emitente.flSimplesNacionalExcesso) ? SetValue(0, 2) : SetValue(it.vrIcms, 2));
                            break;

                        case "10":
                            // CST 10 carries both the item's own ICMS and its ST block. The
                            // own-ICMS base and value use the same Simples Nacional zeroing rule
                            // as ICMS00.
                            impElem = this.AddElement(ParentElement, "ICMS10");

                            NodCodOrig = AddElement(impElem, "orig", it.stOrigem.ToString());
                            Node = AddElement(impElem, "CST", it.stCst);
                            NodModBaseIcms = AddElement(impElem, "modBC", it.stModeloBcIcms.ToString());
                            NodAliqBaseIcms = AddElement(impElem, "vBC", (Venda.Emitente.flSimplesNacional && !Venda.Emitente.flSimplesNacionalExcesso) ? SetValue(0, 2) : SetValue(it.vrBaseCalculoIcms, 2));
                            NodAliqSt = AddElement(impElem, "pICMS", SetValue(it.vrAliquotaIcms, 2));
                            NodValorIcms = AddElement(impElem, "vICMS", (Venda.Emitente.flSimplesNacional && !Venda.Emitente.flSimplesNacionalExcesso) ? SetValue(0, 2) : SetValue(it.vrIcms, 2));
                            NodModBaseSt = AddElement(impElem, "modBCST", it.stModeloBcSt.ToString());
                            NodBaseSt = AddElement(impElem, "vBCST", SetValue(it.vrBaseCalculoSt, 2));
                            NodAliqSt = AddElement(impElem, "pICMSST", SetValue(it.vrAliquotaSt, 2));
                            NodValorSt = AddElement(impElem, "vICMSST", SetValue(it.vrSt, 2));
                            break;

                        case "20":
                            // pRedBC is always written for CST 20. The check at the top of the
                            // method has already rejected a zero reduction.
                            impElem = this.AddElement(ParentElement, "ICMS20");

                            NodCodOrig = AddElement(impElem, "orig", it.stOrigem.ToString());
                            Node = AddElement(impElem, "CST", it.stCst);
                            NodModBaseIcms = AddElement(impElem, "modBC", it.stModeloBcIcms.ToString());
                            NodAliqReducao = AddElement(impElem, "pRedBC", SetValue(it.vrReducaoBcIcms, 2));
                            NodAliqBaseIcms = AddElement(impElem, "vBC", (Venda.Emitente.flSimplesNacional && !Venda.Emitente.flSimplesNacionalExcesso) ? SetValue(0, 2) : SetValue(it.vrBaseCalculoIcms, 2));
                            NodAliqSt = AddElement(impElem, "pICMS", SetValue(it.vrAliquotaIcms, 2));
                            NodValorIcms = AddElement(impElem, "vICMS", (Venda.Emitente.flSimplesNacional && !Venda.Emitente.flSimplesNacionalExcesso) ? SetValue(0, 2) : SetValue(it.vrIcms, 2));
                            break;

                        case "30":
                            // CST 30 has no own-ICMS base or value tags, only the ST mode, base,
                            // rate and value.
                            impElem = this.AddElement(ParentElement, "ICMS30");

                            NodCodOrig = AddElement(impElem, "orig", it.stOrigem.ToString());
                            Node = AddElement(impElem, "CST", it.stCst);
                            NodModBaseSt = AddElement(impElem, "modBCST", it.stModeloBcSt.ToString());
                            NodAliqBaseIcms = AddElement(impElem, "vBCST", SetValue(it.vrBaseCalculoSt, 2));
                            NodAliqSt = AddElement(impElem, "pICMSST", SetValue(it.vrAliquotaSt, 2));
                            NodValorIcms = AddElement(impElem, "vICMSST", SetValue(it.vrSt, 2));
                            break;

                        case "40":
                        case "41":
                        case "50":
                            // CST 40, 41 and 50 share the ICMS40 group, and the CST tag keeps the
                            // actual code.
                            impElem = this.AddElement(ParentElement, "ICMS40");

                            NodCodOrig = AddElement(impElem, "orig", it.stOrigem.ToString());
                            Node = AddElement(impElem, "CST", it.stCst);

                            // The exemption pair is written only when there is a recipient, it is
                            // flagged for exemption and it has a positive reason id. For example,
                            // idMotivoDesoneracao 0 leaves ICMS40 with just orig and CST.
                            if (Venda.Destinatario != null && Venda.Destinatario.flDesoneracao
                                && (Venda.Destinatario.idMotivoDesoneracao > 0))
                            {
                                NodValorIcms = AddElement(impElem, "vICMS", SetValue(it.vrIcms, 2));
                                NodValorMotDesoneracao = AddElement(impElem, "motDesICMS", Venda.Destinatario.idMotivoDesoneracao.ToString());
                            }
                            break;

                        case "51":
                            // Every tag after CST is optional in ICMS51 and is written only when
                            // the item has a value. A zero reduction, base, rate or ICMS amount
                            // leaves out its tag rather than sending 0.00.
                            impElem = this.AddElement(ParentElement, "ICMS51");

                            NodCodOrig = AddElement(impElem, "orig", it.stOrigem.ToString());
                            Node = AddElement(impElem, "CST", it.stCst);
                            if (it.stModeloBcIcms.ToString().Length > 0)
                            {
                                NodModBaseIcms = AddElement(impElem, "modBC", it.stModeloBcIcms.ToString());
                            }
                            if (it.vrReducaoBcIcms > 0)
                            {
                                NodAliqReducao = AddElement(impElem, "pRedBC", SetValue(it.vrReducaoBcIcms, 2));
                            }
                            if (it.vrBaseCalculoIcms > 0)
                            {
                                NodAliqBaseIcms = AddElement(impElem, "vBC", SetValue(it.vrBaseCalculoIcms, 2));
                            }
                            if (it.vrAliquotaIcms > 0)
                            {
                                NodAliqSt = AddElement(impElem, "pICMS", SetValue(it.vrAliquotaIcms, 2));
                            }
                            if (it.vrIcms > 0)
                            {
                                NodValorIcms = AddElement(impElem, "vICMS", SetValue(it.vrIcms, 2));
                            }
                            break;

                        case "60":
                            impElem = this.AddElement(ParentElement, "ICMS60");

                            NodCodOrig = AddElement(impElem, "orig", it.stOrigem.ToString());
                            Node = AddElement(impElem, "CST", it.stCst);

                            // When the item records ST charged earlier, the retained base and
                            // amount come from the earlier-charged base and value fields.
                            if (it.vrStCobradoAnteriormente > 0)
                            {
                                NodvBCSTRet = AddElement(impElem, "vBCSTRet", SetValue(it.vrBaseCalculoStCobradoAnteriormente, 2));
                                NodValorSt = AddElement(impElem, "vICMSSTRet", SetValue(it.vrStCobradoAnteriormente, 2));
                            }
                            else
                            {
                                NodvBCSTRet = AddElement(impElem, "vBCSTRet", SetValue(it.vrTotal, 2));
                                NodValorSt = AddElement(impElem, "vICMSSTRet", SetValue(it.vrBaseCalculoStCobradoAnteriormente, 2));
                            }

                            break;

                        case "70":
                            // CST 70 combines a reduced own-ICMS block with the ST block. The top
                            // checks have already ensured a nonzero reduction and nonzero ICMS and
                            // ST rates.
                            impElem = this.AddElement(ParentElement, "ICMS70");

                            NodCodOrig = AddElement(impElem, "orig", it.stOrigem.ToString());
                            Node = AddElement(impElem, "CST", it.stCst);
                            NodModBaseIcms = AddElement(impElem, "modBC", it.stModeloBcIcms.ToString());
                            NodAliqReducao = AddElement(impElem, "pRedBC", SetValue(it.vrReducaoBcIcms, 2));
                            NodAliqBaseIcms = AddElement(impElem, "vBC", (Venda.Emitente.flSimplesNacional && !Venda.Emitente.flSimplesNacionalExcesso) ? SetValue(0, 2) : SetValue(it.vrBaseCalculoIcms, 2));
                            NodAliqSt = AddElement(impElem, "pICMS", SetValue(it.vrAliquotaIcms, 2));
                            NodValorIcms = AddElement(impElem, "vICMS", (Venda.Emitente.flSimplesNacional && !Venda.Emitente.flSimplesNacionalExcesso) ? SetValue(0, 2) : SetValue(it.vrIcms, 2));
                            NodModBaseSt = AddElement(impElem, "modBCST", it.stModeloBcSt.ToString());

                            // pRedBCST reuses the own-ICMS reduction percentage, and is written
                            // only when ReduzirIcmsSt is set. For example, a 30% reduction with
                            // ReduzirIcmsSt true writes both pRedBC and pRedBCST as 30.00. With
                            // the flag false, only pRedBC is written.
                            if (it.vrReducaoBcIcms != 0 && it.ReduzirIcmsSt)
                            {
                                nodRedSt = AddElement(impElem, "pRedBCST", SetValue(it.vrReducaoBcIcms, 2));
                            }
                            NodBaseSt = AddElement(impElem, "vBCST", SetValue(it.vrBaseCalculoSt, 2));

                            NodAliqSt = AddElement(impElem, "pICMSST", SetValue(it.vrAliquotaSt, 2));
                            NodValorIcms = AddElement(impElem, "vICMSST", SetValue(it.vrSt, 2));
                            break;

                        case "90":
                            // CST 90 writes pRedBC only for a nonzero reduction, and places it
                            // after vBC. pRedBCST follows the same rule as CST 70.
                            impElem = this.AddElement(ParentElement, "ICMS90");

                            NodCodOrig = AddElement(impElem, "orig", it.stOrigem.ToString());
                            Node = AddElement(impElem, "CST", it.stCst);
                            NodModBaseIcms = AddElement(impElem, "modBC", it.stModeloBcIcms.ToString());
                            NodAliqBaseIcms = AddElement(impElem, "vBC", (Venda.Emitente.flSimplesNacional && !Venda.Emitente.flSimplesNacionalExcesso) ? SetValue(0, 2) : SetValue(it.vrBaseCalculoIcms, 2));

                            if (it.vrReducaoBcIcms != 0)
                            {
                                NodAliqReducao = AddElement(impElem, "pRedBC", SetValue(it.vrReducaoBcIcms, 2));
                            }

                            NodAliqSt = AddElement(impElem, "pICMS", SetValue(it.vrAliquotaIcms, 2));
                            NodValorIcms = AddElement(impElem, "vICMS", (Venda.Emitente.flSimplesNacional && !Venda.Emitente.flSimplesNacionalExcesso) ? SetValue(0, 2) : SetValue(it.vrIcms, 2));

                            NodModBaseSt = AddElement(impElem, "modBCST", it.stModeloBcSt.ToString());

                            if (it.vrReducaoBcIcms != 0 && it.ReduzirIcmsSt)
                            {
                                nodRedSt = AddElement(impElem, "pRedBCST", SetValue(it.vrReducaoBcIcms, 2));
                            }

                            NodBaseSt = AddElement(impElem, "vBCST", SetValue(it.vrBaseCalculoSt, 2));
                            NodAliqSt = AddElement(impElem, "pICMSST", SetValue(it.vrAliquotaSt, 2));
                            NodValorIcms = AddElement(impElem, "vICMSST", SetValue(it.vrSt, 2));
                            break;
                    }
                    break;
                #endregion icmsxx para cálculo normal
            }

            // True is returned whenever the validations passed, including when no case matched and
            // ParentElement was left empty.
            return true;
        }


        //Cria o arquivo XML
        public override Boolean CreateXml()
        {
            // The builder checks the header, fixes the key, and creates the document and root. It
            // writes the header groups, then for each item a det with prod and imposto, then
            // totals, transport, billing and additional information. Only when m_Error is still
            // empty does it save through CriaArqTemp and validate through ValidaXML. The document
            // is then kept in XMLNFe and true is returned.
            Boolean isOk = false;

            // Any exception below, such as a non-numeric id or an unparsable date, ends up in the
            // outer catch. That catch stores the message in m_Error and returns false.
            try
            {
                Boolean isCPF = false;;

                //armaze os objetos para inclusão no arquivo xml.
                XmlElement Nodenfe,
                    NodInfNFe,
                    NodIde,
                    NodCUF, NodNF, NodNatOp, NodIndPag, NodMod, NodSerie, nNF, NodEmissao, NodhSaiEnt, 
                    NodTpNF, NodMunFg, NodRefNFE, NodRefNfeProduto, NodTpImp,
                    NodtpEmis, nodCDV, NodTpAmb, nodFinalidadeNF, nodProcEmi, NodVerProc,
                    NodEmit,
                    NodCNPJ, NodRazao, NodFantasia, NodEnder, 
                    NodLogradouro, NodNro, NodComp, NodBairro, NodCodMunicipio, 
                    NodNomMUnicipio, NodUF, NodCEP, NodPais, NodNomPais, NodFone, 
                    NodIE, NodIM, NodCNAE, NodCRT,
                    NodDestinatario, Node,
                    NodNomCliente, NodCpfCliente, NodCnpjCliente, NodEnderCliente,
                    NodLogradouroCliente,NodNumeroCliente, NodComplementoCliente, NodBairroCliente,
                    NodMunicipioCliente, NodCidadeCliente, NodCidadeEstado, NodCepCliente,
                    NodPaisCliente, NodNomePaisCliente,
                    NodFoneCliente, NodIeCliente,
                    nodProduto, NodId, nfe_versao, NodAmbiente, NodValideChave,
                    NodCodigoProduto, NodEANProd,NodDescrProduto, NodNCM, nodGenero,
                    NodCfop, NodMedidaProduto, NodNroQtde, NodNroUnitario, NodVrTotal,
                    NodEANTrib, NodMedidaTributavel, NodQuantidadeTrib, UnitarioTrib,
                    Node_vrFrete, Node_vrSeguro, Node_vrDesconto, Node_vrOutros,
                    NodeImposto,NodeImpTot, NodeTot, NodeIcms, NodeIcmsTot, NodeIpi, NodeIi,
                    NodePis, NodeCofins, NodeIss, NodeICMSST_DEST, vTotTrib, NodeCest,
                    NodProd, NodIsent, subElem, NodeVolumes, NodeTransp,
                    NodModFrete, NodTransporta, NodCpfTransportador, NodCnpjTransportador,
                    NodRazaoTransp, NodIETransp, NodEnderTransp, NodCidadeTransp, NodUfTransp,
                    NodVeic, NodPlacaVeic, NodUfPlaca, NodFrete, NodQtdFrete,
                    NodEspecieFrete, NodMarcaFrete, NodNumeracaoVol, NodPesoLiquido,
                    NodPesoBruto,
                    NodBaseCalculoIcms, NodIcms_vrIcms, NodBaseCalculoST, NodIcms_VrST,
                    Nodvprod, NodVfrete, NodVseguro, NodVdesconto, NodVII, NodVIpi,
                    NodVpis, NodVcofins, NodVoutro, NodVvNF,
                    Nodcobraca, NodCobFatura, NodCobDuplicata, NodFatura, NodDuplicata, 
                    nodVencimento, nodVlrDuplicata,
                    NodvNFTot, NodValITotal,
                    NodQvol, NodMarcaVol, NodVMarca, NodVTotTrib,
                    NodVBC, NodValiq, NodVISSQN, nodCMunFG, NodClistserv,
                    NodInfAd, nodinfCpl, nodInfFisco, NodxLocEmbarq, NodUfEmbarq,
                    NodServ, NodIssTot, NodVserv, NodBC, NodAliq, NodVIss, NodVPisItem, NodVConfinsItem,
                    NodExporta, NodpNFSd, NodC, NodClienteExt, NodCTot, NodCBTot,
                    NodVBcstRetTot,
                    NodVst, NodclienteExtrg, NodCnpjCpfExtrg,
                    NodVProdSubTrib, NodDestSubtrib,
                    NodOutros, NodCompra, NodXNEmp, NodXPed, NodXCont,
                    NodMaq, NodEspecieVol,

                    //Responsável técnico
                    NodInfRespTecnico, NodCnpjRespTecnico, NodRespTecnicoContato, 
                    NodRespTecnicoEmail, NodRespTecnicoFone;

                String str;
                decimal QtdComercial, QtdeTributar;
                
                string NrCpfCnpj, NumNota;
                Int32 ClienteCod = 0, FornecedorCod = 0, TranspCod = 0;
                Int32 CountItem, TamCNPJ;

                // These checks repeat the constructor's, but here they stop the build with false
                // before any document exists.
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

                // The stored XML and key are reread from the header. When no XML was stored
                // before, a new key is generated. Otherwise the stored key is reused, so the Id
                // and cDV stay the same when the document is built again.
                stXml = ValorLinha(Venda.stXml);
                stChave = ValorLinha(Venda.stChave);

                if (stXml.Length == 0)
                {
                    // GerarChave also replaces stCodigoNf, which feeds the cNF tag written just
                    // after. It therefore has to run before the ide group is built.
                    stChave = GerarChave();
                }
                // xFant is always written, so an empty trade name is replaced by the company name.
                // This replacement is stored on the emitter object itself.
                if (string.IsNullOrEmpty(Venda.Emitente.stNomeFantasia))
                {
                    Venda.Emitente.stNomeFantasia = Venda.Emitente.stRazaoSocial;
                }

                // Empty ids stay 0, and text that is not numeric makes Convert.ToInt32 throw into
                // the outer catch. ClienteCod and FornecedorCod choose the recipient branch, and
                // TranspCod decides whether a transporta group is written.
                if (!string.IsNullOrEmpty(this.ValorLinha(this.Venda.idCliente)))
                {
                    ClienteCod = Convert.ToInt32(this.ValorLinha(this.Venda.idCliente));
                }
                if (!string.IsNullOrEmpty(this.ValorLinha(this.Venda.idFornecedor)))
                {
                    FornecedorCod = Convert.ToInt32(this.ValorLinha(this.Venda.idFornecedor));
                }
                if (!string.IsNullOrEmpty(this.ValorLinha(this.Venda.idTransportadora)))
                {
                    TranspCod = Convert.ToInt32(this.ValorLinha(this.Venda.idTransportadora));
                }

                //adiciona o Elemento raiz.
                CreateXmlDocument();
                // CreateXmlDocument has to come first, because RootElement and AddElement work on
                // the xmlDoc it creates.
                RootElement("NFe", new Parametro("xmlns", this.targetNamespace));

                // The Id attribute is "NFe" followed by the key, so it depends on stChave being
                // set above. Layouts other than 2.00 also declare the xsi namespace on infNFe.
                if (this.Versao == "2.00")
                {
                    NodInfNFe = AddElement(xmlDoc.DocumentElement, "infNFe", new Parametro("Id", "NFe" + stChave), new Parametro("versao", Versao));
                }
                else
                {
                    NodInfNFe = AddElement(xmlDoc.DocumentElement, "infNFe", new Parametro("xmlns:xsi", xmlns_xsi), new Parametro("Id", "NFe" + stChave), new Parametro("versao", Versao));
                }

                //Elemento NodIde ............................................................................
                NodIde = this.AddElement(NodInfNFe, "ide");
                // The state code is written as two digits, so an nrUF of 5 becomes "05".
                // GerarChave pads the same value the same way, so the key and cUF agree.
                NodCUF = this.AddElement(NodIde, "cUF", Convert.ToInt32(Venda.Emitente.nrUF).ToString("00"));
                NodNF = this.AddElement(NodIde, "cNF", stCodigoNf);

                
                // Under 2.00, a Normal note uses DescNatOperacao as natOp, and any other TipoNFe
                // gets a fixed reversal text. Other layouts use the header's CFOP text.
                if (Versao == "2.00")
                {
                    if (Venda.TipoNFe == NFeDllv2.GerenciaNFe.Interface.NFE_Capa.TiposNfe.Normal)
                        NodNatOp = this.AddElement(NodIde, "natOp", ValorLinha(this.DescNatOperacao));
                    else
                        NodNatOp = this.AddElement(NodIde, "natOp", ValorLinha("999 - Estorno de NF-e não cancelada no prazo legal"));
                }
                else
                {
                    NodNatOp = this.AddElement(NodIde, "natOp", ValorLinha(Venda.stCfop));
                }

                NodIndPag = this.AddElement(NodIde, "indPag", "0"); //( indPag=0  – Pagamento a vista), (indPag=1  – Pagamento a prazo)

                NodMod = this.AddElement(NodIde, "mod", Venda.nrModeloNF.ToString("00"));
                NodSerie = this.AddElement(NodIde, "serie", nrSerieNF.ToString());
                nNF = AddElement(NodIde, "nNF", ValorLinha(Venda.NroNfe));
                // Both dates must be parseable by Convert.ToDateTime and are written as
                // yyyy-MM-dd. For example, an emission on 5 March gives 2010-03-05 for that year.
                NodEmissao = AddElement(NodIde, "dEmi", Convert.ToDateTime(ValorLinha(Venda.dtEmissao)).ToString("yyyy-MM-dd"));
                NodEmissao = AddElement(NodIde, "dSaiEnt", Convert.ToDateTime(ValorLinha(Venda.dtSaida)).ToString("yyyy-MM-dd"));

                if (Versao == "2.00")
                {
                    // The exit time is written as the header holds it, with no formatting.
                    NodhSaiEnt = AddElement(NodIde, "hSaiEnt", Venda.txtHoraSaida);
                }

                // The note type comes from flSaida through Convert.ToInt32, so ValorLinha must
                // return numeric text for it.
                NodTpNF = this.AddElement(NodIde, "tpNF", Convert.ToInt32(ValorLinha(Venda.flSaida)).ToString());
                // Municipality codes are padded to seven digits here and in the address groups.
                NodMunFg = AddElement(NodIde, "cMunFG", Convert.ToInt32(Venda.Emitente.nrMunicipio).ToString("0000000"));
                
                // Only a CancelamentoVenda note gets the NFref group, which points at the key held
                // in Venda.refNFe.
                if (Venda.TipoNFe == NFeDllv2.GerenciaNFe.Interface.NFE_Capa.TiposNfe.CancelamentoVenda)
                {
                    NodRefNFE = this.AddElement(NodIde, "NFref");
                    NodRefNfeProduto = this.AddElement(NodRefNFE, "refNFe", Venda.refNFe);
                }

                NodTpImp = this.AddElement(NodIde, "tpImp", "1");

                //1 – Normal; 4 – Regime Especial NFF.
                NodtpEmis = this.AddElement(NodIde, "tpEmis", tpEmis);

                // cDV is the last character of the access key, the check digit that GeraDigito
                // produced when the key was generated.
                nodCDV = this.AddElement(NodIde, "cDV", stChave[(stChave.Length - 1)].ToString());
                NodTpAmb = this.AddElement(NodIde, "tpAmb", Venda.nrAmbiente.ToString("0"));

                // finNFe is 1 for a Normal note and 3 for CancelamentoVenda. A TipoNFe that is
                // neither of these writes no finNFe tag.
                if (Venda.TipoNFe == NFeDllv2.GerenciaNFe.Interface.NFE_Capa.TiposNfe.Normal)
                    nodFinalidadeNF = AddElement(NodIde, "finNFe", "1");
                if(Venda.TipoNFe == NFeDllv2.GerenciaNFe.Interface.NFE_Capa.TiposNfe.CancelamentoVenda)
                    nodFinalidadeNF = AddElement(NodIde, "finNFe", "3");

                nodProcEmi = AddElement(NodIde, "procEmi", "0"); //0 - Emissão de NF-e com aplicativo do contribuinte; 1 - Emissão de NF-e avulsa pelo Fisco; 2 - Emissão de NF-e avulsa, pelo contribuinte com seu certificado digital, através do site do Fisco; 3 - Emissão NF-e pelo contribuinte com aplicativo fornecido pelo Fisco.
                NodVerProc = AddElement(NodIde, "verProc", "2.00");

                //Elemento Emit ............................................................................
                NodEmit = AddElement(NodInfNFe, "emit");
                // The emitter's CNPJ, name, trade name and address come straight from
                // Venda.Emitente. Optional tags such as xCpl and fone are written only when the
                // value is present.
                NodCNPJ = AddElement(NodEmit, "CNPJ", Venda.Emitente.stCnpj);
                NodRazao = AddElement(NodEmit, "xNome", Venda.Emitente.stRazaoSocial);
                NodFantasia = AddElement(NodEmit, "xFant", Venda.Emitente.stNomeFantasia);

                //Elemento Endereço
                NodEnder = AddElement(NodEmit, "enderEmit");
                NodLogradouro = AddElement(NodEnder, "xLgr", Venda.Emitente.stEndereco);
                NodNro = AddElement(NodEnder, "nro", Venda.Emitente.nrEndereco.ToString());
                
                if (Venda.Emitente.stComplemento.Length != 0)
                    NodComp = AddElement(NodEnder, "xCpl", Venda.Emitente.stComplemento);

                NodBairro = AddElement(NodEnder, "xBairro", Venda.Emitente.stBairro);
                NodCodMunicipio = AddElement(NodEnder, "cMun", Convert.ToInt32(Venda.Emitente.nrMunicipio).ToString("0000000"));
                NodNomMUnicipio = AddElement(NodEnder, "xMun", Venda.Emitente.stCidade);
                NodUF = AddElement(NodEnder, "UF", Venda.Emitente.stEstado);
                NodCEP = AddElement(NodEnder, "CEP", Venda.Emitente.stCep);
                // The country code is written with four digits.
                NodPais = AddElement(NodEnder, "cPais", Convert.ToInt32(Venda.Emitente.nrPais).ToString("0000"));
                NodNomPais = AddElement(NodEnder, "xPais", Venda.Emitente.stPais);

                if (!string.IsNullOrEmpty(Venda.Emitente.Telefone))
                    NodFone = AddElement(NodEnder, "fone", Venda.Emitente.Telefone);

                // IE is always written for the emitter, even when stIe is empty.
                NodIE = AddElement(NodEmit, "IE", Venda.Emitente.stIe);

                // Both the IM and the CNAE tests read stIm, so CNAE is written only together with
                // an inscription number.
                if (Versao == "2.00")
                {
                    if(Venda.Emitente.stIm.Length > 0)
                        AddElement(NodEmit, "IM", Venda.Emitente.stIm);

                    if (Venda.Emitente.stIm.Length > 0)
                        AddElement(NodEmit, "CNAE", Venda.Emitente.stCnaeFiscal);

                    // CRT is 1 for Simples Nacional within the limit, 2 for Simples Nacional with
                    // excess and 3 for an emitter outside that regime. This is the same flag pair
                    // that CreateICMSs uses to choose between CSOSN and CST.
                    NodCRT = AddElement(NodEmit, "CRT", (Venda.Emitente.flSimplesNacional ? (Venda.Emitente.flSimplesNacionalExcesso ? "2" : "1") : "3"));
                }
                //Elemento Destinatario ............................................................................

                if (ClienteCod != 0 && FornecedorCod == 0)//cliente
                {
                    // Customer branch: taken only when a customer id is set and no supplier id is.
                    // Every other combination, including both ids at zero, takes the supplier
                    // branch below, which writes the same tags with its own error text.
                    isCPF = false;
                    NodDestinatario = AddElement(NodInfNFe, "dest");

                    // The document type is chosen by raw string length, so stCnpj must hold digits
                    // only: 14 characters give CNPJ and 11 give CPF. Any other nonzero length
                    // stops the build with an error.
                    if (Venda.Destinatario.stCnpj.Length == 14)
                    {
                        NodCnpjCliente = AddElement(NodDestinatario, "CNPJ", Venda.Destinatario.stCnpj);
                    }
                    else if (Venda.Destinatario.stCnpj.Length == 11)
                    {
                        NodCnpjCliente = AddElement(NodDestinatario, "CPF", Venda.Destinatario.stCnpj);
                        isCPF = true;
                    }
                    else if (Venda.Destinatario.stCnpj.Length == 0)
                    {
                        NodCnpjCliente = AddElement(NodDestinatario, "CNPJ", "");
                        isCPF = true;
                    }
                    else
                    {
                        m_Error = "O CNPJ/CPF DO CLIENTE ESTÁ EM UM FORMATO INCORRETO.";

                        return false;
                    }
                    
                    NodNomCliente = AddElement(NodDestinatario, "xNome", Venda.Destinatario.stRazaoSocial);
                    NodEnderCliente = AddElement(NodDestinatario, "enderDest");
                    NodLogradouroCliente = AddElement(NodEnderCliente, "xLgr", Venda.Destinatario.stEndereco);
                    NodNumeroCliente = AddElement(NodEnderCliente, "nro", Venda.Destinatario.nrEndereco.ToString());

                    //Elemento de Complemento
                    if (Venda.Destinatario.stComplemento.Length != 0)
                    {
                        NodComplementoCliente = AddElement(NodEnderCliente, "xCpl", Venda.Destinatario.stComplemento);
                    }

                    NodBairroCliente = AddElement(NodEnderCliente, "xBairro", Venda.Destinatario.stBairro);
                    NodMunicipioCliente = AddElement(NodEnderCliente, "cMun", Convert.ToInt32(Venda.Destinatario.nrMunicipio).ToString("0000000"));
                    NodCidadeCliente = AddElement(NodEnderCliente, "xMun", Venda.Destinatario.stCidade);
                    NodCidadeEstado = AddElement(NodEnderCliente, "UF", Venda.Destinatario.stEstado);
                    NodCepCliente = AddElement(NodEnderCliente, "CEP", Venda.Destinatario.stCep);
                    NodPaisCliente = AddElement(NodEnderCliente, "cPais", Convert.ToInt32(Venda.Destinatario.nrPais).ToString("0000"));
                    NodNomePaisCliente = AddElement(NodEnderCliente, "xPais", Venda.Destinatario.stPais);

                    //Elemento de Telefone
                    if (Venda.Destinatario.stTelefone.Length != 0)
                    {
                        NodFoneCliente = AddElement(NodEnderCliente, "fone", Venda.Destinatario.stTelefone.ToString());
                    }

                    // The recipient's IE is sent empty whenever isCPF was set, which covers a CPF
                    // or a missing document.
                    NodIeCliente = AddElement(NodDestinatario, "IE", isCPF ? "" : Venda.Destinatario.stIe);
                }
                else//fornecedor
                {
                    isCPF = false;
                    // The supplier branch mirrors the customer branch tag for tag, reading the
                    // same Venda.Destinatario fields.
                    NodDestinatario = AddElement(NodInfNFe, "dest");

                    // The length rule is the same as in the customer branch: 14 digits mean CNPJ,
                    // 11 mean CPF and other nonzero lengths fail.
                    if (Venda.Destinatario.stCnpj.Length == 14)
                    {
                        NodCnpjCliente = AddElement(NodDestinatario, "CNPJ", Venda.Destinatario.stCnpj);
                    }
                    else if (Venda.Destinatario.stCnpj.Length == 11)
                    {
                        NodCnpjCliente = AddElement(NodDestinatario, "CPF", Venda.Destinatario.stCnpj);
                        isCPF = true;
                    }
                    else if (Venda.Destinatario.stCnpj.Length == 0)
                    {
                        NodCnpjCliente = AddElement(NodDestinatario, "CNPJ", "");
                        isCPF = true;
                    }
                    else
                    {
                        m_Error = "O CNPJ/CPF DO FORNECEDOR ESTÁ EM UM FORMATO INCORRETO.";

                        return false;
                    }
                    
                    NodNomCliente = AddElement(NodDestinatario, "xNome", Venda.Destinatario.stRazaoSocial);
                    NodEnderCliente = AddElement(NodDestinatario, "enderDest");
                    NodLogradouroCliente = AddElement(NodEnderCliente, "xLgr", Venda.Destinatario.stEndereco);
                    NodNumeroCliente = AddElement(NodEnderCliente, "nro", Venda.Destinatario.nrEndereco.ToString());

                    //Elemento de Complemento
                    if (Venda.Destinatario.stComplemento.Length != 0)
                    {
                        NodComplementoCliente = AddElement(NodEnderCliente, "xCpl", Venda.Destinatario.stComplemento);
                    }

                    NodBairroCliente = AddElement(NodEnderCliente, "xBairro", Venda.Destinatario.stBairro);
                    NodMunicipioCliente = AddElement(NodEnderCliente, "cMun", Convert.ToInt32(Venda.Destinatario.nrMunicipio).ToString("0000000"));
                    NodCidadeCliente = AddElement(NodEnderCliente, "xMun", Venda.Destinatario.stCidade);
                    NodCidadeEstado = AddElement(NodEnderCliente, "UF", Venda.Destinatario.stEstado);
                    NodCepCliente = AddElement(NodEnderCliente, "CEP", Venda.Destinatario.stCep);
                    NodPaisCliente = AddElement(NodEnderCliente, "cPais", Convert.ToInt32(Venda.Destinatario.nrPais).ToString("0000"));
                    NodNomePaisCliente = AddElement(NodEnderCliente, "xPais", Venda.Destinatario.stPais);

                    
                    //Elemento de Telefone
                    if (Venda.Destinatario.stTelefone.Length != 0)
                    {
                        NodFoneCliente = AddElement(NodEnderCliente, "fone", Venda.Destinatario.stTelefone);
                    }
                       
                    NodIeCliente = AddElement(NodDestinatario, "IE", isCPF ? "" : Venda.Destinatario.stIe);
                }


                //Elemento do Produtos ....................................................................
                bool Isserv = false;

                // sequ numbers the items from 1, becomes the nItem attribute, and marks the last
                // item, which takes the rounding remainder of freight and insurance.
                int sequ = 0;
                foreach (NFeDllv2.GerenciaNFe.Interface.NFE_Produtos it in Venda.Itens)
                {
                    sequ++;

                    // Each item is built inside its own try. An exception appends its message to
                    // m_Error and the loop moves on to the next item, leaving the det written so
                    // far in the document. The nonempty m_Error then makes CreateXml return false
                    // before saving.
                    try
                    {
                        // det is added straight under infNFe, after dest. All det elements
                        // therefore sit together in item order, ahead of total.
                        NodProd = AddElement(NodInfNFe, "det", new Parametro("nItem", this.ValorLinha(sequ)));

                        //Elemento de Produto.........................................................
                        nodProduto = AddElement(NodProd, "prod");

                        //Elemento de codigo do produto
                        NodCodigoProduto = AddElement(nodProduto, "cProd", ValorLinha(it.CodigoExibicao));

                        //elemento de codigo de barra do produto (utilizar string vázio semprem)
                        NodEANProd = AddElement(nodProduto, "cEAN", "");

                        //Elemento de descricao do produto
                        NodDescrProduto = AddElement(nodProduto, "xProd", ValorLinha(it.stProduto));

                        //Elemento NCM do Produto
                        string strNCM = ValorLinha(it.stNcm);

                        // The NCM goes out as the item holds it after ValorLinha, with no padding
                        // or check.
                        NodNCM = AddElement(nodProduto, "NCM", strNCM);

                        NodCfop = AddElement(nodProduto, "CFOP", ValorLinha(it.nrCfop));


                        //Elemento de unidade de medida (a NF deve sempre preencher esse campo)
                        NodMedidaProduto = AddElement(nodProduto, "uCom", ValorLinha(it.stMedida));

                        //Elemento de quantidade... utilizar SetValore para tratar o incremento de decimais
                        NodNroQtde = AddElement(nodProduto, "qCom", SetValue(it.nrQuantidade, 4));

                        //Elemento do valor unitario do produto
                        NodNroUnitario = AddElement(nodProduto, "vUnCom", SetValue(it.vrUnitario, 4));

                        //Elemento de Total
                        NodVrTotal = AddElement(nodProduto, "vProd", SetValue(it.vrTotalBruto, 2));

                        //Elemento de codigo de barra tributavel
                        NodEANTrib = AddElement(nodProduto, "cEANTrib", "");

                        // The taxable unit, quantity and unit price repeat the commercial ones, so
                        // both sets always match.
                        NodMedidaTributavel = AddElement(nodProduto, "uTrib", ValorLinha(it.stMedida));
                        NodQuantidadeTrib = AddElement(nodProduto, "qTrib", SetValue(it.nrQuantidade, 4));
                        UnitarioTrib = AddElement(nodProduto, "vUnTrib", SetValue(it.vrUnitario, 4));


                        //Elemento de valor do frete(acessório)
                        if (Venda.vrFrete > 0)
                        {
                            // Invoice freight is split evenly across the items and each share is
                            // rounded to 2 places, with the last item taking the remainder. For
                            // example, 10.00 over 3 items gives 3.33, 3.33 and 3.34.
                            Node_vrFrete = AddElement(nodProduto, "vFrete", SetValue(sequ == Venda.Itens.Count ? Venda.vrFrete - Math.Round(Venda.vrFrete / Venda.Itens.Count, 2) * (Venda.Itens.Count - 1) : Math.Round(Venda.vrFrete / Venda.Itens.Count, 2), 2));
                        }

                        //Elemento de valor do seguro(acessório) 
                        if (Venda.vrSeguro > 0)
                        {
                            // Insurance is split the same way as freight, so the per-item shares
                            // add up to the header vSeg.
                            Node_vrSeguro = AddElement(nodProduto, "vSeg", SetValue(sequ == Venda.Itens.Count ? Venda.vrSeguro - Math.Round(Venda.vrSeguro / Venda.Itens.Count, 2) * (Venda.Itens.Count - 1) : Math.Round(Venda.vrSeguro / Venda.Itens.Count, 2), 2));
                        }

                        //Elemento de valor do desconto
                        if (it.vrDesconto > 0)
                        {
                            // Unlike freight and insurance, discount is not split from the header.
                            // Each item sends its own vrDesconto, and only when it is positive.
                            Node_vrDesconto = AddElement(nodProduto, "vDesc", SetValue(it.vrDesconto, 2));
                        }

                        //Elemento de valor do outros custos dos produtos
                        if (it.vrOutros > 0)
                        {
                            // Other costs also come from the item and are written only when
                            // positive.
                            Node_vrOutros = AddElement(nodProduto, "vOutro", SetValue(it.vrOutros, 2));
                        }

                        //entrada de automoveis
                        if (CriaVeiculo(it.Detalhes))
                        {
                            // When CriaVeiculo accepts the item's Detalhes, AddVeiculo adds the
                            // vehicle data to the det element.
                            AddVeiculo(NodProd, it.Detalhes);
                        }

                        if (Versao == "2.00")
                        {
                            // indTot 1 is written for every item under 2.00.
                            XmlElement NodIndTot = AddElement(nodProduto, "indTot", "1");

                            #region DADOS IMPORTAÇÃO
                            // The import declaration is written only for entry notes from an
                            // emitter whose nrPais differs from 1058. The same header DI data is
                            // repeated on every item, with one adi whose nAdicao and nSeqAdic are
                            // both 1 and whose manufacturer code is the recipient's Codigo.
                            if (Venda.IsSaida == false && Venda.Emitente.nrPais != 1058)
                            {
                                XmlElement NodDI = AddElement(nodProduto, "DI");
                                XmlElement NodDIdocument = AddElement(NodDI, "nDI", ValorLinha(Venda.stDocumentoImportacao));
                                XmlElement NodDIdtreg = AddElement(NodDI, "dDI", Venda.dtDataRegistroDi.ToString("yyyy-MM-dd"));
                                XmlElement NodDIlocDesig = AddElement(NodDI, "xLocDesemb", ValorLinha(Venda.stLocalDesembaraco));
                                XmlElement NodDIufdesig = AddElement(NodDI, "UFDesemb", ValorLinha(Venda.stUfDesembaraco));
                                XmlElement NodDIdtdesig = AddElement(NodDI, "dDesemb", Venda.dtDataDesembaraco.ToString("yyyy-MM-dd"));
                                XmlElement NodDIcodExp = AddElement(NodDI, "cExportador", ValorLinha(Venda.stCodigoExportador));

                                XmlElement NodAdi = AddElement(NodDI, "adi");
                                XmlElement NodnAdicao = AddElement(NodAdi, "nAdicao", "1");
                                XmlElement NodnSeqAdic = AddElement(NodAdi, "nSeqAdic", "1");
                                XmlElement NodcodFabri = AddElement(NodAdi, "cFabricante", Venda.Destinatario.Codigo.ToString());
                            }
                            #endregion DADOS IMPORTAÇÃO
                        }


                        //Elemento de Imposto
                        NodeImposto = AddElement(NodProd, "imposto");

                        // The item's total tax estimate goes in vTotTrib only when it is nonzero.
                        // The same amount is also turned into text in infAdProd further down.
                        if (it.vrTotalTributos != 0)
                            AddElement(NodeImposto, "vTotTrib", SetValue(it.vrTotalTributos, 2));

                        #region ICMS para todas regras
                        //Elemento de ICMS
                        NodeIcms = AddElement(NodeImposto, "ICMS");
                        // The ICMS wrapper is always created, and CreateICMSs fills it with one
                        // group or leaves it empty.
                        CreateICMSs(it, NodeIcms);
                        #endregion ICMS para todas regras

                        #region IPI - se a nota tiver ipi cobrar apenas do produtos que tiver a configuração de ipi cadastrada
                        // IPI is written only for items flagged TributarIpi. Other items get no
                        // IPI element at all.
                        if (it.TributarIpi)
                        {
                            NodeIpi = AddElement(NodeImposto, "IPI");

                            if (this.ValorLinha(it.stClasseEnqIpi).Length > 0)
                            {
                                AddElement(NodeIpi, "clEnq", this.ValorLinha(it.stClasseEnqIpi));
                            }
                            // A blank framing code becomes "999".
                            XmlElement NodeCobIPI = AddElement(NodeIpi, "cEnq", ValorLinha(it.stCodigoEnqIpi).Length == 0 ? "999" : ValorLinha(it.stCodigoEnqIpi));
                            string stCSTIPI = it.stCstIpi;
                            // IPI CSTs 00, 49, 50 and 99 get IPITrib with base, rate and value.
                            // Any other code, such as 53, gets IPINT with only the CST.
                            if (stCSTIPI != "00" && stCSTIPI != "50" && stCSTIPI != "49" && stCSTIPI != "99")
                            {
                                XmlElement rsNodIpi_int = AddElement(NodeIpi, "IPINT");
                                XmlElement rsNodCST = AddElement(rsNodIpi_int, "CST", stCSTIPI);
                            }
                            else if (it.CobrarIpiPorItem == false)
                            {
                                XmlElement rsNodIpi_trib = AddElement(NodeIpi, "IPITrib");
                                XmlElement rsNodCST = AddElement(rsNodIpi_trib, "CST", stCSTIPI);
                                XmlElement rsNodVBC = AddElement(rsNodIpi_trib, "vBC", SetValue(it.vrBaseCalculoIpi, 2));
                                XmlElement rsNodPIPI = AddElement(rsNodIpi_trib, "pIPI", SetValue(it.vrAliquotaIpi, 2));
                                XmlElement rsNodVIPI = AddElement(rsNodIpi_trib, "vIPI", SetValue(it.vrIpi, 2));
                            }
                            else
                            {
                                // With CobrarIpiPorItem set, pIPI is sent as 0.00 while vBC and
                                // vIPI still carry the item's values.
                                XmlElement rsNodIpi_trib = AddElement(NodeIpi, "IPITrib");
                                XmlElement rsNodCST = AddElement(rsNodIpi_trib, "CST", stCSTIPI);
                                XmlElement rsNodVBC = AddElement(rsNodIpi_trib, "vBC", SetValue(it.vrBaseCalculoIpi, 2));
                                XmlElement rsNodPIPI = AddElement(rsNodIpi_trib, "pIPI", SetValue(decimal.Zero, 2));
                                XmlElement rsNodVIPI = AddElement(rsNodIpi_trib, "vIPI", SetValue(it.vrIpi, 2));
                            }
                        }
                        #endregion IPI - se a nota tiver ipi cobrar apenas do produtos que tiver a configuração de ipi cadastrada

                        #region II - imposto de importação
                        // The import-tax group is written only for items on entry notes flagged
                        // isExportacao. vIOF is the IPI base times 0.0638, so a base of 1000.00
                        // gives vIOF 63.80.
                        if (Venda.isExportacao && Venda.IsSaida == false)
                        {
                            NodeIi = AddElement(NodeImposto, "II");

                            XmlElement NodeBCIi = AddElement(NodeIi, "vBC", SetValue(it.vrBaseCalculoIi, 2));
                            XmlElement NodeDespAdu = AddElement(NodeIi, "vDespAdu", SetValue(it.vrDespAdu, 2));
                            XmlElement NodeValorIi = AddElement(NodeIi, "vII", SetValue(it.vrIi, 2));
                            XmlElement NodeValorIof = AddElement(NodeIi, "vIOF", SetValue(it.vrBaseCalculoIpi * 0.0638m, 2));
                        }
                        #endregion II - imposto de importação


                        #region PIS - validar todos os impostos caso não tenha impostos cadastrado seta como nã onde o cliente recupera
                        // An item not taxed for PIS always gets PISNT with CST 08, whatever
                        // stCstPis holds.
                        if (it.TributarPis == false)
                        {
                            NodePis = AddElement(NodeImposto, "PIS");

                            XmlElement NodePIS_NT = AddElement(NodePis, "PISNT");
                            XmlElement NodeCodPis_NT = AddElement(NodePIS_NT, "CST", "08");
                        }
                        else
                        {
                            // The CST tests that follow are separate ifs, and each matches a
                            // different set of codes. A CST outside every set, such as 05 or 49,
                            // leaves the PIS element empty.
                            NodePis = AddElement(NodeImposto, "PIS");

                            //TAG: Tributado normal
                            if (it.stCstPis == "01" || it.stCstPis == "02")
                            {
                                // CST 01 and 02 write base, percentage and value in two-place
                                // form.
                                XmlElement NodePisAliq = AddElement(NodePis, "PISAliq");

                                XmlElement NodeCodPis = AddElement(NodePisAliq, "CST", ValorLinha(it.stCstPis));

                                XmlElement NodeBCPis = AddElement(NodePisAliq, "vBC", SetValue(it.vrBaseCalculoPis, 2));


                                XmlElement NodePisAliquota = AddElement(NodePisAliq, "pPIS", SetValue(it.vrAliquotaPis, 2));


                                XmlElement NodePisVal = AddElement(NodePisAliq, "vPIS", SetValue(it.vrPis, 2));

                            }

                            //TAG: Quantidade
                            if (it.stCstPis == "03")
                            {
                                XmlElement NodePIS_qtde = AddElement(NodePis, "PISQtde");

                                XmlElement Codigo_xmlPis = AddElement(NodePIS_qtde, "CST", ValorLinha(it.stCstPis));

                                XmlElement XmlQtdeProd = AddElement(NodePIS_qtde, "qBCProd", SetValue(it.nrQuantidade, 4));

                                // vAliqProd is the quantity divided by vrTotal, times the rate
                                // divided by 100, or zero when the rate is zero. For example,
                                // quantity 10, total 200 and rate 1.65 give 0.05 times 0.0165,
                                // which is 0.000825 before four-place formatting. A zero vrTotal
                                // throws DivideByZeroException, which the item's catch records in
                                // m_Error.
                                QtdComercial = it.nrQuantidade;
                                QtdeTributar = QtdComercial / it.vrTotal;
                                if (it.vrAliquotaPis == 0)
                                {
                                    QtdeTributar = 0;
                                }
                                else
                                {
                                    QtdeTributar = QtdeTributar * (it.vrAliquotaPis / 100);
                                }

                                XmlElement NodPisAliquotaQntd = AddElement(NodePIS_qtde, "vAliqProd", SetValue(QtdeTributar, 4));

                                XmlElement NodPisQntdVal = AddElement(NodePIS_qtde, "vPIS", SetValue(it.vrPis, 2));
                            }


                            //TAG: NT
                            if (it.stCstPis == "04" || it.stCstPis == "06" || it.stCstPis == "07" || it.stCstPis == "08" || it.stCstPis == "09")
                            {
                                // CSTs 04 and 06 to 09 write only the CST, inside PISNT.
                                XmlElement NodePIS_NT = AddElement(NodePis, "PISNT");
                                XmlElement Codigo_xmlPis = AddElement(NodePIS_NT, "CST", ValorLinha(it.stCstPis));
                            }

                            //TAG: Outras operações
                            if (it.stCstPis == "99")
                            {
                                // CST 99 writes base, percentage and value under PISOutr.
                                XmlElement NodePIS_outr = AddElement(NodePis, "PISOutr");

                                XmlElement Codigo_xmlPis = AddElement(NodePIS_outr, "CST", ValorLinha(it.stCstPis));

                                XmlElement NodePIS_BC = AddElement(NodePIS_outr, "vBC", SetValue(it.vrBaseCalculoPis, 2));

                                XmlElement NodePIS_Aliquota = AddElement(NodePIS_outr, "pPIS", SetValue(it.vrAliquotaPis, 2));

                                XmlElement NodePIS_vrPis = AddElement(NodePIS_outr, "vPIS", SetValue(it.vrPis, 2));
                            }
                        }
                        #endregion Pis

                        #region COFINS - validar todos os impostos caso não tenha impostos cadastrado seta como nã onde o cliente recupera
                        // COFINS follows the same rules as PIS. Untaxed items get COFINSNT with
                        // CST 08, and taxed items are grouped by stCstCofins, with codes outside
                        // every set leaving COFINS empty.
                        if (it.TributarCofins == false)
                        {
                            NodeCofins = AddElement(NodeImposto, "COFINS");
                            XmlElement NodeCONFINS_NT = AddElement(NodeCofins, "COFINSNT");
                            XmlElement NodeCodCofins_NT = AddElement(NodeCONFINS_NT, "CST", "08");
                        }
                        else
                        {
                            NodeCofins = AddElement(NodeImposto, "COFINS");

                            //TAG: Tributado normal
                            if (it.stCstCofins == "01" || it.stCstCofins == "02")
                            {
                                XmlElement NodeCOFINS_aliq = AddElement(NodeCofins, "COFINSAliq");
                                XmlElement NodeCodCofins = AddElement(NodeCOFINS_aliq, "CST", ValorLinha(it.stCstCofins));
                                XmlElement NodeBCCofins = AddElement(NodeCOFINS_aliq, "vBC", SetValue(it.vrBaseCalculoCofins, 2));
                                XmlElement NodeCofinsAliquota = AddElement(NodeCOFINS_aliq, "pCOFINS", SetValue(it.vrAliquotaCofins, 2));
                                XmlElement NodeCofinsVal = AddElement(NodeCOFINS_aliq, "vCOFINS", SetValue(it.vrCofins, 2));
                            }

                            //TAG: Quantidade
                            if (it.stCstCofins == "03")
                            {
                                XmlElement NodeCOFINS_qtde = AddElement(NodeCofins, "COFINSQtde");
                                XmlElement NodeCodCOfins_qtde = AddElement(NodeCOFINS_qtde, "CST", it.stCstCofins);
                                XmlElement XmlQtdeProd = AddElement(NodeCOFINS_qtde, "qBCProd", SetValue(it.nrQuantidade, 4));

                                // vAliqProd for COFINS uses the PIS formula with the COFINS rate.
                                // Quantity 10, total 200 and rate 7.6 give 0.05 times 0.076, which
                                // is 0.0038.
                                QtdComercial = it.nrQuantidade;
                                QtdeTributar = QtdComercial / it.vrTotal;
                                if (it.vrAliquotaCofins == 0)
                                {
                                    QtdeTributar = 0;
                                }
                                else
                                {
                                    QtdeTributar = QtdeTributar * (it.vrAliquotaCofins / 100);
                                }

                                XmlElement NodeCofinsAliquotaQtde = AddElement(NodeCOFINS_qtde, "vAliqProd", SetValue(QtdeTributar, 4));
                                XmlElement NodeCofinsQtdeVal = AddElement(NodeCOFINS_qtde, "vCOFINS", SetValue(it.vrCofins, 2));
                            }

                            //TAG: nt
                            if (it.stCstCofins == "04" || it.stCstCofins == "06" || it.stCstCofins == "07" || it.stCstCofins == "08" || it.stCstCofins == "09")
                            {
                                XmlElement NodeCONFINS_NT = AddElement(NodeCofins, "COFINSNT");
                                XmlElement NodeCodCofins_NT = AddElement(NodeCONFINS_NT, "CST", it.stCstCofins);
                            }

                            //TAG: Outras operações
                            if (it.stCstCofins == "99")
                            {
                                XmlElement NodeCOFINS_outr = AddElement(NodeCofins, "COFINSOutr");
                                XmlElement NodeCodCofins = AddElement(NodeCOFINS_outr, "CST", it.stCstCofins);
                                XmlElement NodeBCCofins = AddElement(NodeCOFINS_outr, "vBC", SetValue(it.vrBaseCalculoCofins, 2));
                                XmlElement NodeCofinsAliquota = AddElement(NodeCOFINS_outr, "pCOFINS", SetValue(it.vrAliquotaCofins, 2));
                                XmlElement NodeCofinsVal = AddElement(NodeCOFINS_outr, "vCOFINS", SetValue(it.vrCofins, 2));
                            }
                        }
                        #endregion COFINS

                        #region Validar qiando o produto é do tipo serviço e grava no INISSQN - somente montar nodISS quando for prduto serviço
                        // ISSQN is written only for service items. Setting Isserv here later
                        // requires IM and CNAE on the emitter and adds the ISSQNtot totals group.
                        if (it.IsServico)
                        {
                            Isserv = true;

                            NodeIss = AddElement(NodeImposto, "ISSQN");

                            XmlElement NodeBCIss = AddElement(NodeIss, "vBC", SetValue(it.vrBaseCalculoIss, 2));

                            XmlElement NodeAliquotaIss = AddElement(NodeIss, "vAliq", SetValue(it.vrAliquotaIss, 2));

                            XmlElement NodeValorIss = AddElement(NodeIss, "vISSQN", SetValue(it.vrIss, 2));

                            XmlElement NodeMunFatoPrg = AddElement(NodeIss, "cMunFG", Venda.Emitente.nrMunicipio.ToString());

                            XmlElement NodeCodServiço = AddElement(NodeIss, "cListServ", it.idTipoServico.ToString());
                        }
                        #endregion Validar qiando o produto é do tipo serviço

                        #region infoadprod
                        //TAG:infAdProd
                        if (it.stItemVenda == null) it.stItemVenda = string.Empty;
                        // Both texts are normalized to empty strings so that the Length tests
                        // below cannot meet a null.
                        if (it.txtInfAdProd == null) it.txtInfAdProd = string.Empty;

                        if (it.stItemVenda.Length > 0)
                        {
                            // The item reference is put in front of any existing text. stItemVenda
                            // "A1" with text "Blue" gives "Ref. Produto: A1 | Blue". The merged
                            // text is stored back on the item object.
                            it.txtInfAdProd = "Ref. Produto: " + it.stItemVenda + (it.txtInfAdProd.Length == 0 ? string.Empty : " | " + it.txtInfAdProd);
                        }

                        // The tax message from GetMsgTributos is added after a " | " separator and
                        // is also stored back on the item.
                        if (it.vrTotalTributos != 0)
                        {
                            if (it.txtInfAdProd != null)
                                it.txtInfAdProd += " | " + GetMsgTributos(it.vrTotalTributos, it.vrPercTributos);
                            else
                                it.txtInfAdProd = GetMsgTributos(it.vrTotalTributos, it.vrPercTributos);
                        }

                        if (it.txtInfAdProd != null)
                            if (it.txtInfAdProd.Length > 0)
                            {
                                // Line breaks are turned into " | " so that infAdProd stays on one
                                // line.
                                str = ValorLinha(it.txtInfAdProd.ToString().Replace(Environment.NewLine, " | "));
                                AddElement(NodProd, "infAdProd", str);
                            }
                        #endregion infoadprod

                    }
                    catch (Exception ex)
                    {
                        // Item errors pile up in m_Error, separated by line breaks, so every
                        // failing item is reported.
                        m_Error = m_Error + NFeDllv2.Apoio.Fn.VbCrLf + ex.Message;
                    }
                }

                bool SimpNac = false;
                // SimpNac is the Simples Nacional-within-limit flag. When it is set, the vBC and
                // vICMS totals are sent as 0.00, matching the per-item zeroing in CreateICMSs.
                if (Venda.Emitente.flSimplesNacional && !Venda.Emitente.flSimplesNacionalExcesso) SimpNac = true;

                //Elemento para Total - preenhce os registros das Nodes de total
                NodeTot = AddElement(NodInfNFe, "total");
                // Every total below is read from the header fields, not summed from the det
                // elements, so the header must already hold matching totals.
                NodeIcmsTot = AddElement(NodeTot, "ICMSTot");

                //TAG: Valores da nota
                //TAG: Base ICMS do total da nota
                NodVBC = AddElement(NodeIcmsTot, "vBC", (SimpNac ? SetValue(0, 2) : SetValue(ValorLinha(Venda.vrBaseCalculoIcms), 2)));

                //TAG: ICMS do total da nota
                NodIcms_vrIcms = AddElement(NodeIcmsTot, "vICMS", (SimpNac ? SetValue(0, 2) : SetValue(ValorLinha(Venda.vrIcms), 2)));

                //TAG: Base ST do total da nota
                NodBaseCalculoST = AddElement(NodeIcmsTot, "vBCST", SetValue(ValorLinha(Venda.vrBaseCalculoSt), 2));

                //TAG: ST do total da nota
                NodIcms_VrST = AddElement(NodeIcmsTot, "vST", SetValue(ValorLinha(Venda.vrSt), 2));

                //TAG: Valor total dos produtos da nota
                Nodvprod = AddElement(NodeIcmsTot, "vProd", SetValue(ValorLinha(Venda.vrProdutos), 2));

                //TAG: vFrete da nota
                NodVfrete = AddElement(NodeIcmsTot, "vFrete", SetValue(ValorLinha(Venda.vrFrete), 2));


                //TAG: vSeguro da nota
                NodVseguro = AddElement(NodeIcmsTot, "vSeg", SetValue(ValorLinha(Venda.vrSeguro), 2));


                //TAG: vDesconto do produto
                NodVdesconto = AddElement(NodeIcmsTot, "vDesc", SetValue(ValorLinha(Venda.vrDesconto), 2));


                //TAG: II da nota
                NodVII = AddElement(NodeIcmsTot, "vII", SetValue(ValorLinha(Venda.vrIi), 2));


                //TAG: IPI da nota
                NodVIpi = AddElement(NodeIcmsTot, "vIPI", SetValue(ValorLinha(Venda.vrIpi), 2));

                //TAG: PIS da nota
                NodVpis = AddElement(NodeIcmsTot, "vPIS", SetValue(ValorLinha(Venda.vrPis), 2));


                //TAG: Cofins da nota
                NodVcofins = AddElement(NodeIcmsTot, "vCOFINS", SetValue(ValorLinha(Venda.vrCofins), 2));


                //TAG: Valor outros
                NodVoutro = AddElement(NodeIcmsTot, "vOutro", SetValue(ValorLinha(Venda.vrOutros), 2));

                //TAG: vNF
                NodVvNF = AddElement(NodeIcmsTot, "vNF", SetValue(ValorLinha(Venda.vrTotal), 2));

                //TAG: vTotTrib
                if (Venda.vrTotalTributos != 0)
                    AddElement(NodeIcmsTot, "vTotTrib", SetValue(Venda.vrTotalTributos, 2)); 



                //TAG: valores do ISS da nota
                if (Isserv)
                {
                    // A note with service items needs both the municipal inscription and the CNAE
                    // fiscal code. A blank one after trimming stops the build.
                    if ((Venda.Emitente.stIm.Trim().Length == 0) || (Venda.Emitente.stCnaeFiscal.Trim().Length == 0))
                    {
                        m_Error = "ESTA NOTA CONTÉM ITENS DE SERVIÇO. PARA FAZER SUA ASSINATURA VOCÊ PRECISA PREENCHER OS CAMPOS \"INSCRIÇÃO MUNICIPAL\" E \"CNAE FISCAL\" NO CADASTRO DO EMITENTE.";

                        return false;
                    }

                    double txtNodvServ = Convert.ToDouble(ValorLinha(Venda.vrServicos));
                    double TxtNodvBC = Convert.ToDouble(ValorLinha(Venda.vrBaseCalculoIss));
                    double TxtNodvISS = Convert.ToDouble(ValorLinha(Venda.vrIss));
                    double TxtNodvPis = Convert.ToDouble(ValorLinha(Venda.vrPisServicos));
                    double TxtNodvCofins = Convert.ToDouble(ValorLinha(Venda.vrCofinsServicos));

                    // For a layout other than 2.00, IM and CNAE are appended to emit at this
                    // point. The 2.00 layout has already added them before CRT.
                    if (Versao != "2.00")
                    {
                        NodIM = AddElement(NodEmit, "IM", Venda.Emitente.stIm);
                        NodCNAE = AddElement(NodEmit, "CNAE", Venda.Emitente.stCnaeFiscal.PadLeft(7, '0'));
                    }

                    // Each ISSQNtot tag is written only when positive. vBC needs both a base and
                    // an ISS amount, so a base with zero ISS is left out.
                    NodIssTot = AddElement(NodeTot, "ISSQNtot");
                    if (txtNodvServ > 0d) NodVserv = AddElement(NodIssTot, "vServ", SetValue(txtNodvServ, 2));
                    if (TxtNodvBC > 0d && TxtNodvISS > 0d) NodBC = AddElement(NodIssTot, "vBC", SetValue(TxtNodvBC, 2));
                    if (TxtNodvISS > 0d) NodVIss = AddElement(NodIssTot, "vISS", SetValue(TxtNodvISS, 2));
                    if (TxtNodvPis > 0d) NodVPisItem = AddElement(NodIssTot, "vPIS", SetValue(TxtNodvPis, 2));
                    if (TxtNodvCofins > 0d) NodVConfinsItem = AddElement(NodIssTot, "vCOFINS", SetValue(TxtNodvCofins, 2));
                }

                //Elemento de Transporte
                NodeTransp = this.AddElement(NodInfNFe, "transp");

                //TAG: TIPO DO FRETE ( 0- CIF, 1-FOB, 2-Terceiros, 9-Sem Frete)
                NodModFrete = this.AddElement(NodeTransp, "modFrete", this.ValorLinha(this.Venda.nrModalidadeFrete).ToString());

                // The carrier block is written only when a carrier id was set. Each of its tags is
                // written only when non-empty, and a document whose length is neither 14 nor 11
                // leaves out both CNPJ and CPF without an error.
                if (TranspCod != 0)
                {
                    NodTransporta = AddElement(NodeTransp, "transporta");

                    //TAG: CNPJ
                    if (Venda.Transportador.stCnpj.Length != 0)
                    {
                        if (Venda.Transportador.stCnpj.Length == 14)
                        {
                            NodCnpjTransportador = AddElement(NodTransporta, "CNPJ", Venda.Transportador.stCnpj);
                        }
                        else if (Venda.Transportador.stCnpj.Length == 11)
                        {
                            NodCpfTransportador = AddElement(NodTransporta, "CPF", Venda.Transportador.stCnpj);
                        }
                    }

                    //TAG: Nome Razão social
                    if (Venda.Transportador.stRazaoSocial.Length != 0)
                    {
                        NodRazaoTransp = AddElement(NodTransporta, "xNome", Venda.Transportador.stRazaoSocial.ToString());
                    }

                    //TAG: Tag IE
                    if (Venda.Transportador.stIe.Length != 0)
                    {
                        NodIETransp = AddElement(NodTransporta, "IE", Venda.Transportador.stIe);
                    }

                    //TAG: Endereço
                    if (Venda.Transportador.stEndereco.Length != 0)
                    {
                        NodEnderTransp = AddElement(NodTransporta, "xEnder", Venda.Transportador.stEndereco);
                    }

                    //TAG: Cidade
                    if (Venda.Transportador.stCidade.Length != 0)
                    {
                        NodCidadeTransp = AddElement(NodTransporta, "xMun", Venda.Transportador.stCidade);
                    }

                    //TAG: UF
                    if (Venda.Transportador.stEstado.Length != 0)
                    {
                        NodUfTransp = AddElement(NodTransporta, "UF", Venda.Transportador.stEstado);
                    }
                }


                //Elemento do veiculo de transporte
                if (ValorLinha(Venda.Transp_stPlacaVeiculo).Length != 0 && ValorLinha(Venda.Transp_stUf).Length != 0)
                {
                    // The vehicle group needs both a plate and a UF. Both are upper-cased before
                    // they are written.
                    NodVeic = AddElement(NodeTransp, "veicTransp");
                    NodPlacaVeic = AddElement(NodVeic, "placa", ValorLinha(Venda.Transp_stPlacaVeiculo.ToUpper()));
                    NodUfPlaca = AddElement(NodVeic, "UF", ValorLinha(Venda.Transp_stUf.ToUpper()));
                }

                //Elemento de volumes
                double txtQtdeFrete = Convert.ToDouble(ValorLinha(this.Venda.Transp_nrQuantidadeVolume));
                string TxtEspFrete = ValorLinha(this.Venda.Transp_stEspecie);
                string TxtMarcaFrete = ValorLinha(this.Venda.Transp_stMarca);
                double TxtPesoLiq = Convert.ToDouble(ValorLinha(this.Venda.Transp_nrPesoLiquido));
                double TxtPesoBru = Convert.ToDouble(ValorLinha(this.Venda.Transp_nrPesoBruto));
                string TxtNumERCADORIA = ValorLinha(this.Venda.Transp_stNumeracaoVolume);
                // The vol group is written when at least one volume field is set, and inside it
                // only the tags that are set appear. For example, only a gross weight of 12.5
                // produces a vol group holding pesoB 12.500. Weights use three decimal places.
                if ((txtQtdeFrete != 0d) || ((((TxtEspFrete.Length != 0) || (TxtMarcaFrete.Length != 0)) || (TxtNumERCADORIA.Length != 0)) || ((TxtPesoLiq != 0d) || (TxtPesoBru != 0d))))
                {
                    NodeVolumes = this.AddElement(NodeTransp, "vol");
                    if (txtQtdeFrete != 0d)
                    {
                        // The volume count is written with double.ToString, so 3 becomes "3" with
                        // no decimal places.
                        this.AddElement(NodeVolumes, "qVol", txtQtdeFrete.ToString());
                    }
                    if (TxtEspFrete.Length != 0)
                    {
                        this.AddElement(NodeVolumes, "esp", TxtEspFrete);
                    }
                    if (TxtMarcaFrete.Length != 0)
                    {
                        this.AddElement(NodeVolumes, "marca", TxtMarcaFrete);
                    }
                    if (TxtNumERCADORIA.Length != 0)
                    {
                        this.AddElement(NodeVolumes, "nVol", TxtNumERCADORIA);
                    }
                    if (TxtPesoLiq != 0d)
                    {
                        this.AddElement(NodeVolumes, "pesoL", this.SetValue(TxtPesoLiq, 3));
                    }
                    if (TxtPesoBru != 0d)
                    {
                        this.AddElement(NodeVolumes, "pesoB", this.SetValue(TxtPesoBru, 3));
                    }
                }

                //Elemento de pagamentos ......... tag: <cobr> e seus grupos ..............
                bool resultPag = false;
                // Billing is written only when Duplicatas exists and has entries. The fat group
                // carries the note number and the note total as vLiq.
                if (Venda.Duplicatas != null)
                {
                    resultPag = Venda.Duplicatas.Count > 0;

                    if (resultPag)
                    {
                        Nodcobraca = this.AddElement(NodInfNFe, "cobr");
                        NodCobFatura = this.AddElement(Nodcobraca, "fat");
                        NodFatura = this.AddElement(NodCobFatura, "nFat", ValorLinha(Venda.NroNfe).ToString());
                        NodValITotal = this.AddElement(NodCobFatura, "vLiq", SetValue(ValorLinha(Venda.vrTotal), 2));

                        using (List<NFeDllv2.GerenciaNFe.Interface.NFE_Duplicatas>.Enumerator enumerator = Venda.Duplicatas.GetEnumerator())
                        {
                            while (enumerator.MoveNext())
                            {
                                NFeDllv2.GerenciaNFe.Interface.NFE_Duplicatas it = enumerator.Current;
                                try
                                {
                                    // Each dup gets its number, its due date as yyyy-MM-dd and its
                                    // value in two-place form.
                                    NodCobDuplicata = AddElement(Nodcobraca, "dup");

                                    NodDuplicata = AddElement(NodCobDuplicata, "nDup", ValorLinha(it.stDuplicata.ToString()));

                                    // The due date is turned into text and parsed again before
                                    // formatting, so it must round-trip through the current
                                    // culture.
                                    nodVencimento = AddElement(NodCobDuplicata, "dVenc", Convert.ToDateTime(it.dtVencimento.ToString()).ToString("yyyy-MM-dd"));

                                    nodVlrDuplicata = AddElement(NodCobDuplicata, "vDup", SetValue(it.vrDuplicata, 2));

                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                    }
                }

                //Elemento para informações Adicionais e informações adicionais de interesse do fisco
                if (DoctstInfo == null)
                    DoctstInfo = string.Empty;

                // The tax message is added to the DoctstInfo field itself, so the field keeps the
                // added text after this call.
                if (Venda.vrTotalTributos != 0)
                {
                    DoctstInfo += GetMsgTributos(Venda.vrTotalTributos, Venda.vrPercTributos);
                }


                string stInfo = DoctstInfo;

                // The invoice phrase is added after a bare "|" separator, not the " | " used for
                // item text.
                if (Venda.stFraseFatura.Length > 0)
                    stInfo += "|" + Venda.stFraseFatura;

                // infAdic is written when there is either complementary text or fiscal text.
                // Inside it, each tag is written only when its own text is non-empty, with line
                // breaks replaced by spaces.
                if ((stInfo != null && stInfo.Length > 0) || Venda.infAdFisco.Length > 0)
                {
                    NodInfAd = AddElement(NodInfNFe, "infAdic");
                    if (Venda.infAdFisco.Length > 0) AddElement(NodInfAd, "infAdFisco", ValorLinha(Venda.infAdFisco.Replace(Environment.NewLine, " ")));

                    if (stInfo.Length > 0) AddElement(NodInfAd, "infCpl", ValorLinha(stInfo.Replace(Environment.NewLine, " ")));
                }

                // The exporta group is added only to exit notes flagged isExportacao.
                if (Venda.isExportacao && Venda.IsSaida)
                {
                    if (Venda.Emitente != null && Venda.Destinatario == null)
                    {
                        NodExporta = AddElement(NodInfNFe, "exporta");
                        NodUfEmbarq = AddElement(NodExporta, "UFEmbarq", Venda.Destinatario.stEstado);
                        NodxLocEmbarq = AddElement(NodExporta, "xLocEmbarq", Venda.Destinatario.stCidade);
                    }
                    else
                    {
                        // When a recipient is present, the boarding UF and place come from the
                        // emitter's state and city.
                        NodExporta = AddElement(NodInfNFe, "exporta");
                        NodUfEmbarq = AddElement(NodExporta, "UFEmbarq", Venda.Emitente.stEstado);
                        NodxLocEmbarq = AddElement(NodExporta, "xLocEmbarq", Venda.Emitente.stCidade);
                    }
                }

                //Grupo de informações de compras
                if (Versao == "2.00")
                {
                    // Under 2.00 the purchase group is always written, with NroPedido from the
                    // header as xPed.
                    NodCompra = AddElement(NodInfNFe, "compra");

                    NodXNEmp = AddElement(NodCompra, "xNEmp", Venda.Emitente.stEstado);
                    NodXPed = AddElement(NodCompra, "xPed", NroPedido);
                    NodXCont = AddElement(NodCompra, "xCont", Venda.Emitente.stEstado);
                }


                // This is where item-loop and CreateICMSs errors stop the build, before anything
                // is saved.
                if (m_Error.Length != 0)
                    return false;

                // The document is saved first, which also fills XmlSAssinatura and XMLNFe, and
                // only then validated against the schema.
                if (!CriaArqTemp(xmlDoc))
                {
                    return false;
                }

                if (!ValidaXML())
                {
                    return false;
                }

                // XMLNFe is set again from the validated document, and this is the string callers
                // read after a true return.
                XMLNFe = xmlDoc.OuterXml;

                isOk = true;

                return isOk;
            }
            catch (Exception ex)
            {
                // The exception message replaces whatever m_Error already held.
                m_Error = ex.Message;

                return false;
            }
        }

        //validar o arquivo XML
        public override Boolean ValidaXML()
        {
            // Validates a fresh copy of xmlDoc's markup through an XmlReader that checks the
            // schema. The reader has no ValidationEventHandler, so the first schema error throws
            // XmlSchemaValidationException and the rest of the document is not checked.
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(xmlDoc.InnerXml);

            string stXml = xml.InnerXml;

            XmlReader RX;
            XmlSchemaSet RXschema = new XmlSchemaSet();

            try
            {
                XmlParserContext RXcontext = new XmlParserContext(null, null, "", XmlSpace.None);
                // Only XmlSchemaValidationException is caught below. A missing or unreadable
                // schema file, or a malformed document, throws out of this method to the caller.
                RXschema.Add(targetNamespace, xsdFile);

                XmlReaderSettings RXSettings = new XmlReaderSettings();
                RXSettings.ValidationType = ValidationType.Schema;
                RXSettings.Schemas = RXschema;

                RX = XmlReader.Create(new System.IO.StringReader(stXml), RXSettings, RXcontext);

                // Reading to the end is what drives validation. A document that reads through
                // without an exception is valid.
                while (RX.Read()) { }

                return true;
            }
            catch (XmlSchemaValidationException ex)
            {
                m_Error = ex.Message;

                // CreateXml writes no Signature element, so a validation error that names
                // Signature counts as success, with m_Error cleared.
                if (m_Error.Contains("Signature"))
                {
                    m_Error = string.Empty;
                    return true;
                }
                else
                {
                    // TrataErroXML turns any other validation message into the text stored in
                    // m_Error.
                    m_Error = TrataErroXML(ex.Message);

                    return false;
                }
            }
        }

        public override bool Validator(NFe.Settings.Empresa Emp)
        {
            // This overload validates against the 2.00 schema, passing the company settings to the
            // Validator overload.
            return Validator("nfe_v2.00.xsd", Emp);
        }

        /// <summary>
        /// Saves xmlDoc to XmlPath, replacing any existing file. It then reads the saved text back
        /// into XmlSAssinatura and puts the in-memory markup into XMLNFe. Save and read errors are
        /// caught into m_Error and give false.
        /// </summary>
        public override Boolean CriaArqTemp(XmlDocument xmlDoc)
        {
            Boolean isOk = false;

            FileInfo MyFile = new FileInfo(XmlPath);
            // The delete runs before the try, so a failure to remove the old file goes to the
            // caller's exception handling and not to this method's catch.
            if (MyFile.Exists) MyFile.Delete();

            try
            {
                StreamReader sr = null;

                // XmlSAssinatura receives the file exactly as Save wrote it, which can include an
                // XML declaration that OuterXml does not contain.
                xmlDoc.Save(MyFile.FullName);

                sr = File.OpenText(MyFile.FullName);
                string linha = sr.ReadToEnd();
                sr.Close();

                XmlSAssinatura = linha;

                XMLNFe = this.xmlDoc.OuterXml;

                isOk = true;

                return true;
            }
            catch (Exception ex)
            {
                m_Error = ex.Message;
                return false;
            }
        }

        //Gera a chave de segurança da NFe
        public override string GerarChave()
        {
            // Builds the access key from its parts: two-digit cUF, yyMM of the emission date, the
            // emitter CNPJ, two-digit model, three-digit series, nine-digit note number, emission
            // type and the new cNF. GeraDigito then computes the check digit, and CreateXml later
            // reads it as the key's last character.
            string strZero = Convert.ToInt32(Venda.Emitente.nrUF).ToString("00");
            string anoMes = Convert.ToDateTime(ValorLinha(Venda.dtEmissao)).ToString("yyMM");
            // Padding gives each part a fixed width. For example, series 1 becomes "001" and note
            // number 123 becomes "000000123".
            string mod = Venda.nrModeloNF.ToString("00");
            string Serie = Convert.ToInt32(nrSerieNF).ToString("000");
            string NumNFe = Convert.ToInt32(Venda.Emitente.nrNFe).ToString("000000000");
            string tipoEmit = tpEmis; //numero sequencial atualizado conforme tipo de emiss{~ao.
            string strchave = strZero + anoMes + Venda.Emitente.stCnpj + mod + Serie + NumNFe + tipoEmit;//Chave de acesso da NFe, sem o digito verificador [43][01-jan-09 até 31-dez-50 serão observados]

            strchave = strZero + anoMes;

            //TAG: "cNF" [9][Código numérico que compõe a Chave de Acesso. Número aleatório gerado pelo emitente para cada NF-e para evitar acessos indevidos da NF-e.]
            string strSeg = strchave + Venda.Emitente.stCnpj + mod + Serie + NumNFe;//chave de acesso da NFe sem o codigo aleatorio da letra I
            // This is the key prefix that, with cNF added, is passed to GeraDigito. It contains no
            // cNF yet.
            strchave = strZero + anoMes + Venda.Emitente.stCnpj + mod + Serie + NumNFe + tipoEmit;

            // Four bytes from the cryptographic random generator are read as an unsigned integer
            // and reduced modulo 100000000, which gives a value from 0 to 99999999.
            byte[] bytesAleatorios = new byte[4];
            using (System.Security.Cryptography.RandomNumberGenerator Randomico = System.Security.Cryptography.RandomNumberGenerator.Create())
            {
                Randomico.GetBytes(bytesAleatorios);
            }
            int valorAleatorio = (int)(BitConverter.ToUInt32(bytesAleatorios, 0) % 100000000u);

            // The random value is formatted with nine digits and passed through
            // NFeDllv2.Apoio.Fn.Right with eight zeros in front and 8 as the length. For example,
            // 1234567 becomes "001234567" and then the eight-character cNF. The result is stored
            // in stCodigoNf, which CreateXml writes as cNF.
            stCodigoNf = valorAleatorio.ToString("000000000");
            stCodigoNf = NFeDllv2.Apoio.Fn.Right("00000000" + stCodigoNf, 8);
            // The cNF is appended last, so the key and the cNF tag share the same value.
            strSeg = strchave + stCodigoNf;

            return this.GeraDigito(strSeg);
        }
    }

}
