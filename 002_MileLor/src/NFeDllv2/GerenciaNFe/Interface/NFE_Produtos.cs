/*
 * Represents one product line of a fiscal note, with quantity, prices and tax bases, rates and
 * values, filled from a DataRow through FillDados. Most members are plain data. Several read-only
 * properties derive flags or values from them: the integer flags are turned into booleans, a tax
 * percentage is computed, and the displayed product code is chosen. CodigoExibicao and ExibecEST
 * read the parent Capa, and ExibecEST also reads its Emitente. Capa must be set before either is
 * used.
 */
using System;
using System.Data;

namespace NFeDllv2.GerenciaNFe.Interface
{
    public class NFE_Produtos : ObjSave
    {

        public string stEAN = string.Empty;

        /// <summary>
        /// Must be assigned before CodigoExibicao or ExibecEST is read, since both use it without a
        /// null check and would throw a NullReferenceException.
        /// </summary>
        public NFE_Capa Capa { get; set; }

        /// <summary>
        /// Código de referência do produto que será exibido.
        /// </summary>
        public int CodigoExibicao
        {
            get
            {
                // When Capa does not use reference codes, the product code is shown. Otherwise the
                // reference code is shown unless it is 0. For example, product 150 with reference
                // 0 shows 150, and with reference 8 shows 8.
                if (!Capa.UtilizarCodigoReferencia)
                    return nrCodigoProduto;
                else
                {
                    if (nrCodigoReferencia == 0)
                        return nrCodigoProduto;

                    return nrCodigoReferencia;
                }
            }


        }

        public int Codigo { get; set; }
        public int nrNotaFiscal { get; set; }
        public int nrCodigoProduto { get; set; }
        public int nrCodigoReferencia { get; set; }
        public string stProduto { get; set; }
        public int nrCfop { get; set; }
        public string stMedida { get; set; }
        public decimal nrQuantidade { get; set; }
        public decimal vrUnitario { get; set; }
        public string stOrigem { get; set; }
        public string stCst { get; set; }
        public decimal vrReducaoBcIcms { get; set; }
        public decimal nrpRedBCST { get; set; }
        public decimal vrAliquotaIcms { get; set; }
        public decimal vrAliquotaSt { get; set; }
        public int idTipoProduto { get; set; }
        public int flTributarIpi { get; set; }
        public int flTributarPis { get; set; }
        public int flTributarCofins { get; set; }
        public string stCstIpi { get; set; }
        public string stCstPis { get; set; }
        public decimal vrAliquotaIpi { get; set; }
        public decimal vrAliquotaPis { get; set; }
        public decimal vrAliquotaCofins { get; set; }
        public string stClasseEnqIpi { get; set; }
        public string stCodigoEnqIpi { get; set; }
        public decimal vrBaseCalculoIpi { get; set; }
        public decimal vrBaseCalculoPis { get; set; }
        public decimal vrBaseCalculoCofins { get; set; }
        public decimal vrIpi { get; set; }
        public decimal vrPis { get; set; }
        public decimal vrCofins { get; set; }
        public int flCobrarIpiPorItem { get; set; }
        public decimal vrDesconto { get; set; }
        public string stNcm { get; set; }
        public string cEST { get; set; }
        public int idTipoServico { get; set; }
        public decimal vrIss { get; set; }
        public decimal vrBaseCalculoIss { get; set; }
        public decimal vrAliquotaIss { get; set; }
        public decimal vrBaseCalculoIcms { get; set; }
        public decimal vrIcms { get; set; }
        /// <summary>
        /// Plain field defaulting to 1, unlike the auto-properties around it.
        /// </summary>
        public int IndISS = 1;
        public int NrCodServico { get; set; }
        public decimal vrTotal { get; set; }
        public decimal vrSt { get; set; }
        public decimal vrBaseCalculoSt { get; set; }

        /// <summary>
        /// Informa se o valor do ICMS está sendo reduzido
        /// </summary>
        public int flReduzirIcmsSt
        {
            // Any nonzero percentage counts as a reduction, including a negative one.
            get
            {
                // Caso o percentual de redução do ST seja diferente de zero a redução é considerada como tiva.
                if (this.nrpRedBCST == decimal.Zero)
                    return 0;

                return 1;
            }
        }

        /// <summary>
        /// Informa se o valor do ICMS está sendo reduzido
        /// </summary>
        public int flReduzirIcms
        {
            get
            {
                // Derived from vrReducaoBcIcms: 0 when it is zero, otherwise 1. It has no setter,
                // so it can only change through that value.
                if (this.vrReducaoBcIcms == decimal.Zero)
                    return 0;

                return 1;
            }
        }
        public string stCstCofins { get; set; }
        public decimal VrFrete { get; set; }
        public decimal VrSeguro { get; set; }
        public int IndTotal { get; set; }
        public decimal vrTotalBruto { get; set; }
        public decimal vrOutros { get; set; }
        public string txtInfAdProd { get; set; }
        public decimal vrAliquotaIof { get; set; }
        public decimal vrDespAdu { get; set; }
        public decimal vrAliquotaIi { get; set; }
        public int nrCSOSN { get; set; }
        public int nrmodBCST { get; set; }
        public decimal nrpCREDSN { get; set; }
        public decimal nrpMVAST { get; set; }
        public decimal vBCSTRet { get; set; }
        public decimal vICMSSTRet { get; set; }
        public decimal vCredICMSSN { get; set; }
        public string stItemVenda { get; set; }
        public decimal vBCST { get; set; }
        public decimal vICMSST { get; set; }
        public int OrigemMercadoria { get; set; }
        public string stModeloBcIcms { get; set; }
        public string xPed { get; set; }
        public int nItemPed { get; set; }

        public decimal vBCFCP { get; set; }
        public decimal pFCP { get; set; }
        public decimal vFCP { get; set; }
        public decimal vBCFCPST { get; set; }
        public decimal pFCPST { get; set; }
        public decimal vFCPST { get; set; }

        /// <summary>
        /// Default to empty strings rather than null.
        /// </summary>
        public string xmlImportacao = string.Empty;
        public string xmlExportacao = string.Empty;

        public decimal pICMSInterPart = 0;
        public decimal pICMSInter = 0;
        public decimal pICMSUFDest = 0;

        /// <summary>
        /// Informa se este item é um serviço.
        /// </summary>
        public bool IsServico
        {
            get
            {
                // Any nonzero idTipoServico marks the item as a service.
                if (this.idTipoServico == 0)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Valor da base de cálculo do ST cobrado anteriormente na NFe de remessa emitida anteriormente.
        /// Essa informação fica disponível apenas quando a nota em questão for uma devolução.
        /// </summary>
        public decimal vrBaseCalculoStCobradoAnteriormente { get; set; }

        /// <summary>
        /// May hold a negative value; the getter below reports it as zero. For example, -5 is read
        /// as 0.
        /// </summary>
        protected decimal _vrStCobrAnt = 0;

        /// <summary>
        /// Valor do ICMS ST cobrado anteriormente na NFe de remessa emitida anteriormente.
        /// Essa informação fica disponível apenas quando a nota em questão for uma devolução.
        /// </summary>
        public decimal vrStCobradoAnteriormente
        {
            get
            {
                if (this._vrStCobrAnt < decimal.Zero)
                    return decimal.Zero;

                return this._vrStCobrAnt;
            }

            set { this._vrStCobrAnt = value; }
        }

        public string stModeloBcSt { get; set; }
        public decimal vrBaseCalculoIi { get; set; }
        public decimal vrIi { get; set; }

        public bool ReduzirIcmsSt
        {
            get
            {
                // Built on flReduzirIcmsSt, so it is true whenever nrpRedBCST is nonzero.
                return this.flReduzirIcmsSt == 1 ? true : false;
            }
        }
        public bool TributarIpi
        {
            get
            {
                // Only an exact 1 counts as true; 0, 2 or any other value gives false. The same
                // rule applies to the flags below.
                return this.flTributarIpi == 1 ? true : false;
            }
        }
        public bool CobrarIpiPorItem
        {
            get
            {
                return this.flCobrarIpiPorItem == 1 ? true : false;
            }
        }
        public bool TributarPis
        {
            get
            {
                return this.flTributarPis == 1 ? true : false;
            }
        }
        public bool TributarCofins
        {
            get
            {
                return this.flTributarCofins == 1 ? true : false;
            }
        }
        public DataRow Detalhes { get; set; }

        public decimal vrTotalTributos { get; set; }
        public decimal vrPercTributos
        {
            get
            {
                // Both values must be nonzero, which also avoids dividing by zero. The share is
                // rounded to two places by formatting with "N2" and parsing the text back. For
                // example, 25 of 200 gives 12.5, which becomes "12.50" and then 12.50.
                if (this.vrTotalTributos != decimal.Zero && this.vrTotal != decimal.Zero)
                    return Convert.ToDecimal(((this.vrTotalTributos / this.vrTotal) * 100).ToString("N2"));
                else
                    return decimal.Zero;
            }
        }

        public decimal vIPIDevol { get; set; }

        public bool ExibecEST
        {
            get
            {
                // Reading this property replaces a null cEST with an empty string, and an empty
                // code is never shown.
                this.cEST = this.cEST == null ? string.Empty : this.cEST;

                if (this.cEST.Length == 0)
                    return false;

                string regras = "";

                // Para efeito de exibição do Código Especificador da Substituição Tributária (CEST), quando o CRT for 1 ou  2, observå-se o CSOSN. Caso o valor seja 3  verifica-se o CST. 
                if (this.Capa.Emitente.flSimplesNacional && !this.Capa.Emitente.flSimplesNacionalExcesso)
                    regras = this.nrCSOSN.ToString();
                else
                    regras = this.stCst;

                // The match is on exact text, so a CST with extra characters such as spaces or
                // leading zeros does not match and gives false.
                switch (regras)
                {
                    // Casos em que o CEST é exibido de acordo NFe_MS_Nota_Tecnica_2015_004_v1.40
                    case "10": return true;
                    case "30": return true;
                    case "60": return true;
                    case "70": return true;
                    case "90": return true;
                    case "201": return true;
                    case "202": return true;
                    case "203": return true;
                    case "500": return true;
                    case "900": return true;

                    default: return false;
                }
            }
        }

        public void FillDados(DataRow Linha)
        {
            // Copies the row's values into this instance through the inherited
            // TransferRowToStruct. Capa is set separately.
            this.TransferRowToStruct(this, Linha);
        }
    }
}
