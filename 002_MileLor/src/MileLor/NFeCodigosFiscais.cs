/*
 * Reads an NF-e electronic invoice XML through nfeRead and copies its data into flat public
 * fields, an item list and a duplicate table and list that callers can read directly. It also
 * provides a fixed table of company types as Text/Value rows. LoadData must fill ObjNfe first,
 * because LoadProdutos and LoadDuplicatas read ObjNfe.nfe. Errors are stored in MsgErro rather
 * than thrown, so callers should check MsgErro after construction. Helpers CChar, CDec and
 * ConvertNumero turn null, DBNull or unparsable values into an empty string or zero.
 */
using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using System.Globalization;
using NFe.ConvertTxt;

namespace MileLor
{
    #region Classe para obter codigos de controles Fiscais
    /// <summary>
    /// Holds the lookup of company types used for the COFINS and PIS calculations, built on demand
    /// rather than stored in fields.
    /// </summary>
    public class NFeCodigosFiscais
    {
        

        /// <summary>
        /// Tipo de empresa para manipulacao dos calculos do cofins e pis
        /// </summary>
        public DataTable TiposEmpresa()
        {
            // Builds a two-column table of strings: Text holds the label shown to users and Value
            // holds its code as text. The 15 rows run from "1" to "14" and then "16". Callers
            // should compare Value as a string, not as a number.
            DataTable R = null;
            DataTable tmp = new DataTable();
            tmp.Columns.Add("Text");
            tmp.Columns.Add("Value");
            tmp.Rows.Add(new object[] { "EMPRESA INDUSTRIAL / COMERCIAL", "1" });
            tmp.Rows.Add(new object[] { "EMPRESA COMERCIAL", "2" });
            tmp.Rows.Add(new object[] { "EMPRESA DE TRANSPORTE", "3" });
            tmp.Rows.Add(new object[] { "EMPRESA DE COMUNICAÇÃO", "4" });
            tmp.Rows.Add(new object[] { "DISTRIBUIDORA DE ENERGIA ELÉTRICA", "5" });
            tmp.Rows.Add(new object[] { "MICRO EMPRESA", "6" });
            tmp.Rows.Add(new object[] { "PRODUTOR RURAL", "7" });
            tmp.Rows.Add(new object[] { "NÃO CONTRIBUINTE", "8" });
            tmp.Rows.Add(new object[] { "ARMAZÉM GERAL / DEPOSITO", "9" });
            tmp.Rows.Add(new object[] { "EMPRESA ESTRANGEIRA", "10" });
            tmp.Rows.Add(new object[] { "AMBULANTE", "11" });
            tmp.Rows.Add(new object[] { "FILIAL", "12" });
            tmp.Rows.Add(new object[] { "ZONA FRANCA / LIVRE MERCADO", "13" });
            tmp.Rows.Add(new object[] { "FEIRA / EXPOSICAO", "14" });
            tmp.Rows.Add(new object[] { "SIMPLES NACIONAL", "16" });
            R = tmp;
            tmp.Dispose();
            return R;
        }

        /// <summary>
        /// Has no state to set up; TiposEmpresa builds its table fresh on each call.
        /// </summary>
        public NFeCodigosFiscais()
        {
            
        }
    }
    #endregion

    #region Classe para leitura do retorno na NFe
    /// <summary>
    /// Flat read model of one authorized NF-e, filled by one of two constructors. After LoadData,
    /// the header, issuer, recipient, totals and carrier fields mirror ObjNfe. ListaItensNota and
    /// the duplicate collections are rebuilt from ObjNfe.nfe.
    /// </summary>
    public class ObjNfeRetorno
    {
        /// <summary>
        /// One installment (duplicata) of the invoice's billing block, holding its number, due date
        /// and amount as a decimal.
        /// </summary>
        public class DuplicatasNfe
        {
            public string nDup;
            public DateTime dVenc;
            public decimal vDup;

            public DuplicatasNfe() { }
        }

        /// <summary>
        /// One invoice line with its product data and its ICMS, ICMS-ST, IPI, PIS, COFINS and ISSQN
        /// figures. All values are copied from ObjNfe.nfe.det by LoadProdutos.
        /// </summary>
        public class ItensNfe
        {
            public int Posicao;
            public string CodigoProduto;
            public string DescricaoProduto;
            public string CodigoNCM;
            public string Icms;
            public string Cfop;

            public string Metrica;
            public decimal Quant;
            public decimal ValorUnitario;
            public decimal ValorTotal;
            public decimal vDesconto;
            public decimal vFrete;
            public decimal vSeguro;
            public decimal vOutros;
            public string stOrigem;
            public string CstICMS;
            public decimal vBcICMS;
            public decimal vICMS;
            public decimal pICMS;
            public decimal pRedBcICMS;
            public decimal pICMSST;
            public decimal vICMSST;
            public decimal vBCST;
            public decimal pMVAST;
            public decimal pRedBCST;
            public string CstIPI;
            public decimal vIPI;
            public decimal pIPI;
            public decimal vBcIPI;
            public string CstPIS;
            public decimal pPIS;
            public decimal vPIS;
            public decimal vBcPIS;
            public string CstCOFINS;
            public decimal pCOFINS;
            public decimal vCOFINS;
            public decimal vBcCOFINS;
            public decimal pISS;
            public decimal vISS;
            public decimal vBcISS;
            /// <summary>
            /// Set to 1 by LoadProdutos when the item's IPI rate pIPI is nonzero, and 0 otherwise.
            /// </summary>
            public int TributaIPI;

            /// <summary>
            /// Starts every string at empty and every number at zero, so an item that is only
            /// partly filled never holds null text.
            /// </summary>
            public ItensNfe()
            {
                this.Posicao = 0;
                this.CodigoProduto = string.Empty;
                this.DescricaoProduto = string.Empty;
                this.CodigoNCM = string.Empty;
                this.Icms = string.Empty;
                this.Cfop = string.Empty;
                this.Metrica = string.Empty;
                this.CstIPI = string.Empty;
                this.Quant = 0;
                this.ValorUnitario = 0;
                this.ValorTotal = 0;
                this.vOutros = 0;
                this.vDesconto = 0;
                this.vFrete = 0;
                this.vSeguro = 0;
                this.stOrigem = string.Empty;
                this.CstICMS = string.Empty;
                this.vBcICMS = 0;
                this.vICMS = 0;
                this.pICMS = 0;
                this.pRedBcICMS = 0;
                this.pICMSST = 0;
                this.vICMSST = 0;
                this.vBCST = 0;
                this.pMVAST = 0;
                this.pRedBCST = 0;
                this.vIPI = 0;
                this.pIPI = 0;
                this.vBcIPI = 0;
                this.CstPIS = string.Empty;
                this.pPIS = 0;
                this.vPIS = 0;
                this.vBcPIS = 0;
                this.CstCOFINS = string.Empty;
                this.pCOFINS = 0;
                this.vCOFINS = 0;
                this.vBcCOFINS = 0;
                this.pISS = 0;
                this.vISS = 0;
                this.vBcISS = 0;
                this.TributaIPI = 0;
            }
        }

        public string NroChave = string.Empty;
        public string NroProtocolo = string.Empty;
        /// <summary>
        /// Empty after a load with no caught error. Otherwise it holds the message of the last
        /// error caught in a constructor, LoadXmlFromFile or LoadData.
        /// </summary>
        public string MsgErro = string.Empty;
        public string nNF = string.Empty;
        public string natOp = string.Empty;
        public string EmitenteIE = string.Empty;
        public string EmitenteIM = string.Empty;
        public string EmitenteCnpj = string.Empty;
        public string EmitenteRazao = string.Empty;
        public string EmitenteFantasia = string.Empty;
        public string EmitenteEndereco = string.Empty;
        public string EmitenteNro = string.Empty;
        public string EmitenteBairro = string.Empty;
        public string EmitenteNroMunicipio = string.Empty;
        public string EmitenteTxtMunicipio = string.Empty;
        public string EmitenteUF = string.Empty;
        public string EmitenteCEP = string.Empty;
        public string EmitenteNroPais = string.Empty;
        public string EmitenteTxtPais = string.Empty;
        public string EmitenteFone = string.Empty;
        public string RazaoSocial = string.Empty;
        public string DataEmissao = string.Empty;
        public string DataSaida = string.Empty;
        public decimal BaseCalculoIcms = 0;
        public decimal ValorIcms = 0;
        public decimal BaseCalculoIcmsST = 0;
        public decimal ValorST = 0;
        public decimal ValorTotalProdutos = 0;
        public decimal ValorFrete = 0;
        public decimal ValorSeguro = 0;
        public decimal ValorDesconto = 0;
        public decimal ValorOutrasDespesas = 0;
        public decimal ValorIpi = 0;
        public decimal ValorTotalNf = 0;
        public decimal ValorTotalServicos = 0;
        public decimal ValorBaseISSQN = 0;
        public decimal ValorISSQN = 0;
        public string TranspRazaoSocial = string.Empty;
        public string TranpModFrete = string.Empty;
        public string TranspPlaca = string.Empty;
        public string TranspCnpj = string.Empty;
        public string TranspEndereco = string.Empty;
        public string TranspMunicipio = string.Empty;
        public string TranspUF = string.Empty;
        public string TranspInscricaoEst = string.Empty;
        public string TranspQuantidade = string.Empty;
        public string TranspEspecie = string.Empty;
        public string TranspMARCA = string.Empty;
        public string TranspNUMERACAO = string.Empty;
        public string TranspPesoBruto = string.Empty;
        public string TranspPesoLiquido = string.Empty;
        public string InfoComplementares = string.Empty;

        public string DestinatarioNome = string.Empty;
        public string DestinatarioCpfCnpj = string.Empty;
        public string DestinatarioEndereco = string.Empty;
        public string DestinatarioNro = string.Empty;
        public string DestinatarioBairro = string.Empty;
        public string DestinatarioNroMunicipio = string.Empty;
        public string DestinatarioTxtMunicipio = string.Empty;
        public string DestinatarioUF = string.Empty;
        public string DestinatarioCEP = string.Empty;
        public string DestinatarioNroPais = string.Empty;
        public string DestinatarioTxtPais = string.Empty;
        public string DestinatarioFone = string.Empty;
        /// <summary>
        /// Rebuilt by LoadDuplicatas with the columns nDup (string), dVenc (DateTime) and vDup
        /// (string).
        /// </summary>
        public System.Data.DataTable TblDuplicatas = new System.Data.DataTable();

        public List<ItensNfe> ListaItensNota = new List<ItensNfe>();

        /// <summary>
        /// Starts as an empty reader. It is replaced by LoadData only when a file is loaded, so the
        /// key/protocol constructor reads this empty instance.
        /// </summary>
        public nfeRead ObjNfe = new nfeRead();

        /// <summary>
        /// Filled in step with TblDuplicatas by AdicionaLinhaDuplicatas. LoadDuplicatas never
        /// clears it, so each further call appends to the rows already there.
        /// </summary>
        public List<DuplicatasNfe> ListaDuplicatasNota = new List<DuplicatasNfe>();

        /// <summary>
        /// Loads the invoice from a file path. The bool returned by LoadXmlFromFile is ignored, so
        /// items and duplicates are still loaded even when the file is missing. Any failures inside
        /// them are swallowed and leave the lists empty or partly filled.
        /// </summary>
        public ObjNfeRetorno(string _ArquivoXML)
        {
            try
            {
                this.MsgErro = string.Empty;
                // Must run before the item and duplicate loaders, because it replaces ObjNfe with
                // the data parsed from the file.
                LoadXmlFromFile(_ArquivoXML);
                this.LoadProdutos();
                this.LoadDuplicatas();
              
            }
            catch (System.Exception ex)
            {
                MsgErro = ex.Message;
            }
        }

        /// <summary>
        /// Stores a key and a protocol without reading any XML. A missing key or protocol only sets
        /// MsgErro and does not stop execution. When both are missing, the protocol message is
        /// written last and replaces the key message.
        /// </summary>
        public ObjNfeRetorno(string _Chave, string _NroProtocolo)
        {
            try
            {
                this.MsgErro = string.Empty;
                if (string.IsNullOrEmpty(_Chave))
                {
                    this.MsgErro = "Obrigatório informar o N. da Chave da Nf";
                }

                if (string.IsNullOrEmpty(_NroProtocolo))
                {
                    this.MsgErro = "Obrigatório informar o N. do Protocolo da Nf";
                }

                this.NroChave = _Chave;
                this.NroProtocolo = _NroProtocolo;
                // ObjNfe here is still the empty reader created by the field initializer, so these
                // loaders work on whatever that empty instance holds.
                LoadProdutos();
                LoadDuplicatas();
            }
            catch (System.Exception ex)
            {
                MsgErro = ex.Message;
            }
        }

        /// <summary>
        /// Carrega o Retorno da Aut. do arquivo retornado do site da Receita Estadual
        /// </summary>
        /// <param name="_Arquivo">Arquivo Retornado</param>
        private bool LoadXmlFromFile(string _Arquivo)
        {
            try
            {
                //Verifica se Arquivo existe
                System.IO.FileInfo file = new System.IO.FileInfo(_Arquivo);
                // A missing file is not an exception here: it returns false and puts the path into
                // MsgErro.
                if (file.Exists)
                {
                    return LoadData(_Arquivo);
                   
                }
                this.MsgErro = "Arquivo Retorno não gerado!!" + _Arquivo;
                return false;
            }
            catch (Exception ex)
            {
                this.MsgErro = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Monta propriedades do objeto para retorno
        /// </summary>
        private bool LoadData(string Arquivo)
        {
            try
            {
               // A new reader is created on each load, so no data from an earlier file survives.
               this.ObjNfe = new nfeRead();
               this.ObjNfe.ReadFromXml(Arquivo);

                //ide
                this.nNF = ObjNfe.nfe.ide.nNF.ToString();
                // CChar turns a null key or protocol into an empty string rather than failing.
                this.NroChave = CChar(this.ObjNfe.nfe.protNFe.chNFe);
                this.NroProtocolo = CChar(ObjNfe.nfe.protNFe.nProt);
                this.natOp = ObjNfe.nfe.ide.natOp;

                string corrigenat = this.natOp;
                try
                {
                    // When the parsed operation nature has no "/", the text is read again straight
                    // from the first infNFe/ide/natOp node of the raw XML. Any error in that
                    // lookup is ignored, and the parsed value is kept.
                    if (corrigenat.IndexOf("/") < 0)
                    {
                        System.Xml.XmlNodeList ider = this.ObjNfe.DocumentoXml.GetElementsByTagName("infNFe");

                        this.natOp = ider[0]["ide"]["natOp"].InnerText;
                        corrigenat = ider[0]["ide"]["natOp"].InnerText;
                    }
                }
                catch (System.Exception)
                {


                }

                //Emitente
                this.EmitenteIE = CChar(this.ObjNfe.nfe.emit.IE);
                this.EmitenteCnpj = CChar(this.ObjNfe.nfe.emit.CNPJ);
                this.EmitenteRazao = CChar(ObjNfe.nfe.emit.xNome);
                this.EmitenteFantasia = CChar(ObjNfe.nfe.emit.xFant);
                this.EmitenteEndereco = CChar(ObjNfe.nfe.emit.enderEmit.xLgr);
                this.EmitenteNro = CChar(ObjNfe.nfe.emit.enderEmit.nro);
                this.EmitenteBairro = CChar(ObjNfe.nfe.emit.enderEmit.xBairro);
                this.EmitenteNroMunicipio = CChar(ObjNfe.nfe.emit.enderEmit.cMun.ToString());
                this.EmitenteTxtMunicipio = CChar(ObjNfe.nfe.emit.enderEmit.xMun);
                this.EmitenteUF = CChar(ObjNfe.nfe.emit.enderEmit.UF);
                this.EmitenteCEP = CChar(ObjNfe.nfe.emit.enderEmit.CEP.ToString());
                this.EmitenteNroPais = CChar(ObjNfe.nfe.emit.enderEmit.cPais.ToString());
                this.EmitenteTxtPais = CChar(ObjNfe.nfe.emit.enderEmit.xPais);

                //Destinatario
                this.DestinatarioNome = CChar(ObjNfe.nfe.dest.xNome);
                // Uses the CNPJ when it is non-empty and falls back to the CPF otherwise. Either
                // way, the field never needs both.
                this.DestinatarioCpfCnpj = CChar(ObjNfe.nfe.dest.CNPJ).Length > 0 ? ObjNfe.nfe.dest.CNPJ : CChar(ObjNfe.nfe.dest.CPF);
                this.DestinatarioEndereco = CChar(ObjNfe.nfe.dest.enderDest.xLgr);
                this.DestinatarioNro = CChar(ObjNfe.nfe.dest.enderDest.nro);
                this.DestinatarioBairro = CChar(ObjNfe.nfe.dest.enderDest.xBairro);
                this.DestinatarioNroMunicipio = CChar(ObjNfe.nfe.dest.enderDest.cMun.ToString());
                this.DestinatarioTxtMunicipio = CChar(ObjNfe.nfe.dest.enderDest.xMun);
                this.DestinatarioUF = CChar(ObjNfe.nfe.dest.enderDest.UF);
                this.DestinatarioCEP = CChar(ObjNfe.nfe.dest.enderDest.CEP.ToString());
                this.DestinatarioNroPais = CChar(ObjNfe.nfe.dest.enderDest.cPais.ToString());
                this.DestinatarioTxtPais = CChar(ObjNfe.nfe.dest.enderDest.xPais);
                this.DestinatarioFone = CChar(ObjNfe.nfe.dest.enderDest.fone);
                this.RazaoSocial = CChar(ObjNfe.nfe.dest.xNome);

                // The "/" in this custom format is the current culture's date separator, so the
                // output can use another separator under some cultures.
                this.DataEmissao = ObjNfe.nfe.ide.dEmi.ToString("dd/MM/yyyy");

                this.DataSaida = ObjNfe.nfe.ide.dSaiEnt.ToString("dd/MM/yyyy");

                this.BaseCalculoIcms = this.CDec(ObjNfe.nfe.Total.ICMSTot.vBC);
                this.ValorIcms = this.CDec(ObjNfe.nfe.Total.ICMSTot.vICMS);
                this.BaseCalculoIcmsST = this.CDec(ObjNfe.nfe.Total.ICMSTot.vBCST);
                this.ValorST = this.CDec(ObjNfe.nfe.Total.ICMSTot.vST);
                this.ValorTotalProdutos = this.CDec(ObjNfe.nfe.Total.ICMSTot.vProd);
                this.ValorFrete = this.CDec(ObjNfe.nfe.Total.ICMSTot.vFrete);
                this.ValorSeguro = this.CDec(ObjNfe.nfe.Total.ICMSTot.vSeg);
                this.ValorDesconto = this.CDec(ObjNfe.nfe.Total.ICMSTot.vDesc);
                this.ValorOutrasDespesas = this.CDec(ObjNfe.nfe.Total.ICMSTot.vOutro);
                this.ValorIpi = this.CDec(ObjNfe.nfe.Total.ICMSTot.vIPI);
                this.ValorTotalNf = this.CDec(ObjNfe.nfe.Total.ICMSTot.vNF);

                //Transportadora
                this.TranspRazaoSocial = CChar(ObjNfe.nfe.Transp.Transporta.xNome);
                // modFrete is boxed so that CChar's Convert.ToString gives its text form.
                this.TranpModFrete = CChar((object)ObjNfe.nfe.Transp.modFrete);
                this.TranspPlaca = CChar(ObjNfe.nfe.Transp.veicTransp.placa);
                // This vehicle UF is overwritten a few lines below by the carrier's UF, so
                // TranspUF ends up holding the carrier's value.
                this.TranspUF = CChar(ObjNfe.nfe.Transp.veicTransp.UF);
                this.TranspCnpj = CChar(ObjNfe.nfe.Transp.Transporta.CNPJ).Length > 0 ? CChar(ObjNfe.nfe.Transp.Transporta.CNPJ) : CChar(ObjNfe.nfe.Transp.Transporta.CPF);
                this.TranspEndereco = CChar(ObjNfe.nfe.Transp.Transporta.xEnder);
                this.TranspMunicipio = CChar(ObjNfe.nfe.Transp.Transporta.xMun);
                this.TranspUF = CChar(ObjNfe.nfe.Transp.Transporta.UF);
                this.TranspInscricaoEst = CChar(ObjNfe.nfe.Transp.Transporta.IE);

                //Volumes
                if (ObjNfe.nfe.Transp.Vol.Count > 0)
                {
                    // Only the first volume entry is copied, and any further volumes are ignored.
                    // When there are no volumes, these fields keep their empty-string defaults.
                    var Vol = ObjNfe.nfe.Transp.Vol[0];

                    this.TranspQuantidade = CChar(Vol.qVol).ToString();
                    this.TranspEspecie = CChar(Vol.esp);
                    this.TranspMARCA = CChar(Vol.marca);
                    this.TranspNUMERACAO = CChar(Vol.nVol);
                    // Weights are formatted with two decimals and group separators in the current
                    // culture, for example 1234.5 becomes "1,234.50" under an English culture.
                    this.TranspPesoBruto = Vol.pesoB.ToString("N2");
                    this.TranspPesoLiquido = Vol.pesoL.ToString("N2");
                }

                this.EmitenteIM = CChar(ObjNfe.nfe.emit.IM);

                try
                {
                    // Kept in its own try so that a missing additional-information block leaves
                    // the text empty instead of failing the whole load.
                    this.InfoComplementares = this.ObjNfe.nfe.InfAdic.infCpl;
                }
                catch (System.Exception)
                {

                    this.InfoComplementares = string.Empty;
                }
            }
            catch (Exception ex)
            {
                // Any failure part way through leaves the fields filled so far as they are, and
                // the method returns false.
                this.MsgErro = ex.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Convert.ToString gives an empty string for null. The catch also maps any conversion
        /// error to an empty string.
        /// </summary>
        public string CChar(object texto)
        {
            try
            {
                return (System.Convert.ToString(texto));
            }
            catch (System.Exception)
            {
               return string.Empty;
            }
        }

        /// <summary>
        /// Replaces ListaItensNota with one entry per det element, in document order. An exception
        /// stops the loop silently and keeps the items added so far.
        /// </summary>
        public void LoadProdutos()
        {
            try
            {
                this.ListaItensNota = new List<ItensNfe>();
                int ContSeq = 0;
                foreach (var prod in ObjNfe.nfe.det)
                {
                    ItensNfe d = new ItensNfe();

                    d.TributaIPI = 0;

                    if (prod.Imposto != null)
                    {

                        // An item counts as IPI-taxed only when its IPI rate is nonzero. A zero
                        // rate leaves TributaIPI at 0 even if other IPI fields are set.
                        if (prod.Imposto.IPI.pIPI != 0)
                            d.TributaIPI = 1;
                    }

                    // Positions are zero-based and follow the det order, for example the third
                    // item gets 2.
                    d.Posicao = ContSeq;

                    d.CodigoProduto = prod.Prod.cProd;

                    d.DescricaoProduto = prod.Prod.xProd;
                    d.CodigoNCM = prod.Prod.NCM;
                    // Joins orig's ToString text with the CST. Further down, stOrigem instead uses
                    // orig cast to int.
                    d.Icms = prod.Imposto.ICMS.orig.ToString() + prod.Imposto.ICMS.CST;
                    d.Cfop = prod.Prod.CFOP;
                    d.Metrica = prod.Prod.uCom;
                    d.Quant = CDec(prod.Prod.qCom);
                    d.ValorUnitario = CDec(prod.Prod.vUnCom);
                    d.ValorTotal = CDec(prod.Prod.vProd);
                    d.vDesconto = CDec(prod.Prod.vDesc);
                    d.vFrete = CDec(prod.Prod.vFrete);
                    d.vSeguro = CDec(prod.Prod.vSeg);
                    d.vOutros = CDec(prod.Prod.vOutro);

                    //ICMS
                    if (prod.Imposto.ICMS.CST == null)
                        prod.Imposto.ICMS.CST = string.Empty;

                    // A null ICMS CST has just been turned into an empty string, so the Length
                    // check below cannot fail on null.
                    d.stOrigem = ((int)prod.Imposto.ICMS.orig).ToString();

                    // An empty CST means the item uses CSOSN instead, for example an item with no
                    // CST and CSOSN 102 gets "102".
                    d.CstICMS = prod.Imposto.ICMS.CST.Length == 0 ? prod.Imposto.ICMS.CSOSN.ToString() : prod.Imposto.ICMS.CST;

                    d.vBcICMS = CDec(prod.Imposto.ICMS.vBC);
                    d.vICMS = CDec(prod.Imposto.ICMS.vICMS);

                    d.pICMS = CDec(prod.Imposto.ICMS.pICMS);
                    d.pRedBcICMS = CDec(prod.Imposto.ICMS.pRedBC);

                    d.pICMSST = CDec(prod.Imposto.ICMS.pICMSST);
                    d.vICMSST = CDec(prod.Imposto.ICMS.vICMSST);
                    d.vBCST = CDec(prod.Imposto.ICMS.vBCST);
                    d.pMVAST = CDec(prod.Imposto.ICMS.pMVAST);
                    d.pRedBCST = CDec(prod.Imposto.ICMS.pRedBCST);

                    //IPI
                    d.CstIPI = prod.Imposto.IPI.CST;
                    d.vIPI = CDec(prod.Imposto.IPI.vIPI);
                    d.pIPI = CDec(prod.Imposto.IPI.pIPI);
                    d.vBcIPI = CDec(prod.Imposto.IPI.vBC);

                    //PIS
                    d.CstPIS = prod.Imposto.PIS.CST;
                    d.vPIS = CDec(prod.Imposto.PIS.vPIS);
                    d.pPIS = CDec(prod.Imposto.PIS.pPIS);
                    d.vBcPIS = CDec(prod.Imposto.PIS.vBC);

                    //COFINS
                    d.CstCOFINS = prod.Imposto.COFINS.CST;
                    d.pCOFINS = CDec(prod.Imposto.COFINS.pCOFINS);
                    d.vCOFINS = CDec(prod.Imposto.COFINS.vCOFINS);
                    d.vBcCOFINS = CDec(prod.Imposto.COFINS.vBC);

                    //ISSQN
                    d.pISS = CDec(prod.Imposto.ISSQN.vAliq);
                    d.vISS = CDec(prod.Imposto.ISSQN.vISSQN);
                    d.vBcISS = CDec(prod.Imposto.ISSQN.vBC);

                    this.ListaItensNota.Add(d);

                    ContSeq += 1;
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Carrega duplicatas da nota fiscal eletrônica
        /// </summary>
        public void LoadDuplicatas()
        {
            try
            {
                // The table is recreated with its three columns before the empty check, so callers
                // always get the columns even when there are no duplicates.
                this.TblDuplicatas = new System.Data.DataTable();
                TblDuplicatas.Columns.Add("nDup", typeof(string));
                TblDuplicatas.Columns.Add("dVenc", typeof(DateTime));
                TblDuplicatas.Columns.Add("vDup", typeof(string));

                if (this.ObjNfe.nfe.Cobr.Dup.Count == 0)
                    return;

                int conta = 0;
                string nDup;
                string sdVenc;
                double da;

                // Each duplicate is passed on as text: the number, the due date formatted
                // invariantly as dd/MM/yyyy, and the amount in the current culture's default
                // double format.
                foreach (var Dup in this.ObjNfe.nfe.Cobr.Dup)
                {
                    nDup = Dup.nDup.ToString();
                    sdVenc = Dup.dVenc.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                    da = Dup.vDup;

                    conta += 1;

                    this.AdicionaLinhaDuplicatas(nDup, sdVenc, da.ToString());
                }
            }
            catch (System.Exception)
            {

            }
        }


        /// <summary>
        /// Adiciona uma linha no objeto DataTable contendo os valores da duplicata
        /// </summary>
        private void AdicionaLinhaDuplicatas(string _nDup, string _dVenc, string _vDup)
        {
            // The due date arrives already formatted as dd/MM/yyyy. Dashes and dots are turned
            // into slashes, and doubled slashes are then collapsed, so that the parse sees a
            // single separator style. The text is parsed as dd/MM/yyyy whatever the current
            // culture.
            _dVenc = _dVenc.Replace("-", "/").Replace(".", "/");
            _dVenc = _dVenc.Replace("//", "/");

            DateTime dVenc;
            dVenc = new DateTime();

            if (!DateTime.TryParseExact(_dVenc, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out dVenc))
            {
                dVenc = DateTime.Now;
            }
            else
            {
                // Only reached after TryParseExact succeeded on the same text, so it gives the
                // same date. When the parse fails, the date becomes the current time instead.
                dVenc = DateTime.ParseExact(_dVenc, "dd/MM/yyyy", CultureInfo.InvariantCulture);
            }


            DataRow row = null;
            row = this.TblDuplicatas.NewRow();

            row["nDup"] = _nDup;
            row["dVenc"] = dVenc;
            // The double from ConvertNumero is stored in a string-typed column, so DataTable keeps
            // it as text.
            row["vDup"] = ConvertNumero(_vDup);

            this.TblDuplicatas.Rows.Add(row);

            DuplicatasNfe D = new DuplicatasNfe();
            D.nDup = _nDup;
            // The list entry gets the same date and amount as the table row, with the amount held
            // as a decimal.
            D.dVenc = Convert.ToDateTime(dVenc);
            D.vDup = Convert.ToDecimal(ConvertNumero(_vDup));

            this.ListaDuplicatasNota.Add(D);
        }


        /// <summary>
        /// Returns true when the value's string form parses as a date under the current culture,
        /// and false for null or any parse failure.
        /// </summary>
        public bool IsDate(Object Str)
        {
            try
            {
                //Testa se o campo informado é null
                if (Str == null)
                {
                    return false;
                }
                else
                {
                    //Converte Data para String
                    String stmDt = Convert.ToString(Str);

                    //Tenta converter o valor
                    DateTime dt = DateTime.Parse(stmDt);

                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the value's ToString text, or an empty string for null or when ToString throws.
        /// </summary>
        public string SetTexto(object valor)
        {
            try
            {
                if (valor == null)
                    return string.Empty;

                return valor.ToString();
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Empty or null text is treated as "0", so the result is 0 rather than an error.
        /// </summary>
        public double ConvertNumero(string NumeroTxt)
        {
            if (string.IsNullOrEmpty(NumeroTxt))
            {
                NumeroTxt = "0";
            }

            try
            {
                // Dots are replaced by commas before parsing, so the text is read with the comma
                // as the decimal separator, whatever the current culture. For example,
                // "150.5" becomes "150,5", which gives 150.5. Any
                // conversion error returns 0 instead of throwing.
                return (System.Convert.ToDouble(System.Convert.ToDouble(NumeroTxt.Replace(".", ","), new NumberFormatInfo { NumberDecimalSeparator = ",", NumberGroupSeparator = "." })));
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Gives 0 for null (Convert.ToDecimal returns 0 for null), for DBNull, for empty text and
        /// for any text that does not parse. Strings are parsed with the current culture.
        /// </summary>
        public decimal CDec(object NumeroTxt)
        {
            object NumTxt = NumeroTxt;
            try
            {
                return (System.Convert.ToDecimal(NumTxt));
            }
            catch (Exception)
            {
                try
                {

                    // DBNull and empty strings are mapped to null here, so the check below returns
                    // 0 for them. Any other value is converted once more and gives 0 if it fails
                    // again.
                    if (System.DBNull.Value.Equals(NumTxt))
                        NumTxt = null;
                    else
                    {
                        if (string.IsNullOrEmpty(NumTxt.ToString()))
                            NumTxt = null;
                    }

                    if (NumTxt == null)
                        return 0;

                    return System.Convert.ToDecimal(NumTxt);
                }
                catch (Exception)
                {
                    return 0;
                }
            }
        }


    }
    #endregion
}
