namespace NFeDllv2.GerenciaNFe.Interface
{
    using System;
    using System.Data;

    /// <summary>
    ///     Estrutura com os dados do produto que será enviado ao banco;
    /// </summary>
    public class NFE_Produtos_Veiculos : ObjSave
    {
        /// <summary>
        /// Realiza a transferência dos dados de um produto para outro
        /// </summary>
        /// <param name="Linha">Produto que será transferido</param>
        public void FillDados(DataRow Linha)
        {
            // Every column of the row is matched by name, case-insensitive, to a public field or
            // property of this item; columns with no matching member are skipped and a conversion
            // failure aborts the rest of the row without reporting it.
            TransferRowToStruct(this, Linha);

        }

        /// <summary>
        /// Se verdadeiro é um serviço
        /// </summary>
        public bool IsServico = false;

        /// <summary>
        /// Definição da capa deste item
        /// </summary>
        public NFE_Capa Capa { get; set; }

        /// <summary>
        /// Retorna o código que será impresso na danfe
        /// </summary>
        public int CodigoExibicao
        {
            get
            {
                // Capa must be set before this is read, otherwise the property throws; FillDados
                // does not set it, AddItem does.
                if (!this.Capa.UtilizarCodigoReferencia)
                {
                    return this.nrCodigoProduto;
                }
                else
                {
                    // A reference code of zero means no reference was registered, so the product
                    // code is used even when the header asks for references.
                    if (this.nrCodigoReferencia == 0)
                        return this.nrCodigoProduto;
                    else
                        return this.nrCodigoReferencia;
                }
            }
        }

        #region ::CAMPOS::

        /// <summary>
        /// Código do item
        /// </summary>
        public int Codigo { get; set; }

        /// <summary>
        /// Nota fiscal
        /// </summary>
        public int nrNotaFiscal { get; set; }

        /// <summary>
        /// Código do produto no PDV
        /// </summary>
        public int nrCodigoProduto { get; set; }

        /// <summary>
        /// Código do produto na NF-e
        /// </summary>
        public int nrCodigoReferencia { get; set; }

        /// <summary>
        /// Descrição do produto
        /// </summary>
        public string stProduto { get; set; }

        /// <summary>
        /// CFOP
        /// </summary>
        public int nrCfop { get; set; }

        /// <summary>
        /// Unidade de medida
        /// </summary>
        public string stMedida { get; set; }

        /// <summary>
        /// Quantidade de itens
        /// </summary>
        public decimal nrQuantidade { get; set; }

        /// <summary>
        /// Valor unitário
        /// </summary>
        public decimal vrUnitario { get; set; }

        /// <summary>
        /// Origem da mercadoria
        /// </summary>
        public string stOrigem { get; set; }

        /// <summary>
        /// Situação fiscal ICMS
        /// </summary>
        public string stCst { get; set; }

        /// <summary>
        /// Redução da base ICMS
        /// </summary>
        public decimal vrReducaoBcIcms { get; set; }

        /// <summary>
        /// Alíquota ICMS
        /// </summary>
        public decimal vrAliquotaIcms { get; set; }

        /// <summary>
        /// Alíquota substituição tributária
        /// </summary>
        public decimal vrAliquotaSt { get; set; }

        /// <summary>
        /// Tipo de produto
        /// </summary>
        public int idTipoProduto { get; set; }

        /// <summary>
        /// Tributar IPI
        /// </summary>
        public int flTributarIpi { get; set; }

        /// <summary>
        /// Tributar PIS
        /// </summary>
        public int flTributarPis { get; set; }

        /// <summary>
        /// Tributar COFINS
        /// </summary>
        public int flTributarCofins { get; set; }

        /// <summary>
        /// CST do Ipi
        /// </summary>
        public string stCstIpi { get; set; }

        /// <summary>
        /// CST do Pis
        /// </summary>
        public string stCstPis { get; set; }

        /// <summary>
        /// Alíquota do IPI
        /// </summary>
        public decimal vrAliquotaIpi { get; set; }

        /// <summary>
        /// Alíquota do Pis
        /// </summary>
        public decimal vrAliquotaPis { get; set; }

        /// <summary>
        /// Alíquota do Cofins
        /// </summary>
        public decimal vrAliquotaCofins { get; set; }

        /// <summary>
        /// Classe de enquadramento do IPI
        /// </summary>
        public string stClasseEnqIpi { get; set; }

        /// <summary>
        /// Código de enquadramento do IPI
        /// </summary>
        public string stCodigoEnqIpi { get; set; }

        /// <summary>
        /// Valor da base de cálculo do IPI
        /// </summary>
        public decimal vrBaseCalculoIpi { get; set; }

        /// <summary>
        /// Valor da base de cálculo do PIS
        /// </summary>
        public decimal vrBaseCalculoPis { get; set; }

        /// <summary>
        /// Valor da base de cálculo do Cofins
        /// </summary>
        public decimal vrBaseCalculoCofins { get; set; }

        /// <summary>
        /// Valor do IPI
        /// </summary>
        public decimal vrIpi { get; set; }

        /// <summary>
        /// Valor do PIS
        /// </summary>
        public decimal vrPis { get; set; }

        /// <summary>
        /// Valor do Cofins
        /// </summary>
        public decimal vrCofins { get; set; }

        /// <summary>
        /// Cobrar IPI por cada item
        /// </summary>
        public int flCobrarIpiPorItem { get; set; }

        /// <summary>
        /// Valor do desconto
        /// </summary>
        public decimal vrDesconto { get; set; }

        /// <summary>
        /// Código NCM
        /// </summary>
        public string stNcm { get; set; }

        /// <summary>
        /// Identificador do tipo de serviço
        /// </summary>
        public int idTipoServico { get; set; }

        /// <summary>
        /// Valor do ISS
        /// </summary>
        public decimal vrIss { get; set; }

        /// <summary>
        /// Valor da base de cálculo do ISS
        /// </summary>
        public decimal vrBaseCalculoIss { get; set; }

        /// <summary>
        /// Alíquota do ISS
        /// </summary>
        public decimal vrAliquotaIss { get; set; }

        /// <summary>
        /// Valor da base de cálculo do ICMS
        /// </summary>
        public decimal vrBaseCalculoIcms { get; set; }

        /// <summary>
        /// Valor do ICMS
        /// </summary>
        public decimal vrIcms { get; set; }

        /// <summary>
        /// Código do serviço
        /// </summary>
        public int NrCodServico { get; set; }

        /// <summary>
        /// Valor do item
        /// </summary>
        public decimal vrTotal { get; set; }

        /// <summary>
        /// Valor de Substituição tributária
        /// </summary>
        public decimal vrSt { get; set; }

        /// <summary>
        /// Valor da base de cálculo da substituição tributária
        /// </summary>
        public decimal vrBaseCalculoSt { get; set; }

        /// <summary>
        /// Reduzir ICMS para subst. tribuária
        /// </summary>
        public int flReduzirIcmsSt { get; set; }

        /// <summary>
        /// CST do COFINS
        /// </summary>
        public string stCstCofins { get; set; }

        /// <summary>
        /// Frete para o produto
        /// </summary>
        public decimal VrFrete { get; set; }

        /// <summary>
        /// Seguro para o item
        /// </summary>
        public decimal VrSeguro { get; set; }

        /// <summary>
        /// IInformar se este item compõe o valor total da nota
        /// </summary>
        public int IndTotal { get; set; }

        /// <summary>
        /// Valor total bruto
        /// </summary>
        public decimal vrTotalBruto { get; set; }

        /// <summary>
        /// Valor de outros
        /// </summary>
        public decimal vrOutros { get; set; }

        /// <summary>
        /// Informações adicionais
        /// </summary>
        public string txtInfAdProd { get; set; }

        /// <summary>
        /// Alíquota do IOF
        /// </summary>
        public decimal vrAliquotaIof { get; set; }

        /// <summary>
        /// Valor da despesa aduaneira
        /// </summary>
        public decimal vrDespAdu { get; set; }

        /// <summary>
        /// Alíquota da despesa aduaneira
        /// </summary>
        public decimal vrAliquotaIi { get; set; }

        /// <summary>
        /// CSOSN
        /// </summary>
        public int nrCSOSN { get; set; }

        /// <summary>
        /// Modelo de apuração do ICMS ST para Simples Nacional
        /// </summary>
        public int nrmodBCST { get; set; }

        /// <summary>
        /// CST do Icms para Simples Nacional
        /// </summary>
        public int nrCSTCSOSN { get; set; }

        /// <summary>
        /// Alíquota para crédito de ICMS (Simples Nacional)
        /// </summary>
        public decimal nrpCREDSN { get; set; }

        /// <summary>
        /// Percentual da margem de valor adicionado do ICMS ST
        /// </summary>
        public decimal nrpMVAST { get; set; }

        /// <summary>
        /// Valor da Base do ICMS ST Retido anteriormente
        /// </summary>
        public decimal vBCSTRet { get; set; }

        /// <summary>
        /// Valor do ICMS ST Retido anteriormente
        /// </summary>
        public decimal vICMSSTRet { get; set; }

        /// <summary>
        /// Valor do Crédito do ICMS (Simples Nacional)
        /// </summary>
        public decimal vCredICMSSN { get; set; }

        /// <summary>
        /// Item de venda
        /// </summary>
        public string stItemVenda { get; set; }

        /// <summary>
        /// Valor da base de cálculo do ICMSST para Simples Nacional
        /// Valor da Base do ICMS ST
        /// </summary>
        public decimal vBCST { get; set; }

        /// <summary>
        /// Valor do ICMSST para Simples Nacional
        /// </summary>
        public decimal vICMSST { get; set; }

        /// <summary>
        /// Origem da Mercadoria
        /// </summary>
        public int OrigemMercadoria { get; set; }

        /// <summary>
        /// Modelo de apuração da Base de Cálculo do ICMS
        /// </summary>
        public string stModeloBcIcms { get; set; }

        /// <summary>
        /// Valor da base de cálculo de ST cobrado anteriormente por ST
        /// </summary>
        public decimal vrBaseCalculoStCobradoAnteriormente { get; set; }

        /// <summary>
        /// Armazena o valor de ST cobrado anteriormente
        /// </summary>
        protected decimal _vrStCobrAnt = default(decimal);

        /// <summary>
        /// Valor de ST cobrado anteriormente por ST
        /// </summary>
        public decimal vrStCobradoAnteriormente
        {
            get
            {
                // Negative stored values read as zero, so a row with a negative amount never
                // lowers totals; the raw value stays in the backing field.
                return _vrStCobrAnt < 0 ? 0 : _vrStCobrAnt;
            }
            set
            {
                _vrStCobrAnt = value;
            }
        }

        /// <summary>
        /// Modelo de apuração da Base de Cálculo da ST
        /// </summary>
        public string stModeloBcSt { get; set; }

        #region ::Valores do imposto de importação::
        /// <summary>
        /// Valor da base de cálculo do imposto de importação
        /// </summary>
        public decimal vrBaseCalculoIi { get; set; }

        /// <summary>
        /// Valor do imposto de importação
        /// </summary>
        public decimal vrIi { get; set; }

        #endregion

        /// <summary>
        /// Informa se reduz st
        /// </summary>
        public bool ReduzirIcmsSt
        {
            get
            {
                // Only the value 1 counts as true; 2 or -1 read as false.
                return flReduzirIcmsSt == 1 ? true : false;
            }
        }

        /// <summary>
        /// Tributar IPI 
        /// </summary>
        public bool TributarIpi
        {
            get
            {
                return flTributarIpi == 1 ? true : false;
            }
        }

        /// <summary>
        /// Cobrar ipi por item
        /// </summary>
        public bool CobrarIpiPorItem
        {
            get
            {
                return flCobrarIpiPorItem == 1 ? true : false;
            }
        }

        /// <summary>
        /// Tributar PIS
        /// </summary>
        public bool TributarPis
        {
            get
            {
                return flTributarPis == 1 ? true : false;
            }
        }

        /// <summary>
        /// Tributar COFINS
        /// </summary>
        public bool TributarCofins
        {
            get
            {
                return flTributarCofins == 1 ? true : false;
            }
        }

        /// <summary>
        /// The source row is kept so columns without a matching member can still be read later.
        /// </summary>
        public DataRow Detalhes { get; set; }

        #region :::DECLARAÇÕES DE TERCEIROS:::

        /// <summary>
        /// Retorna o valor total dos tributos
        /// </summary>
        public decimal vrTotalTributos { get; set; }
        /// <summary>
        /// Retorna o percentual de tributos
        /// </summary>
        public decimal vrPercTributos
        {
            get
            {
                // The ratio is rounded through a two-decimal string, so 12.5 of 80 gives 15.63;
                // parsing uses the current culture, which must accept the separators that "N2"
                // writes.
                if (vrTotalTributos != 0 && vrTotal != 0)
                    return Convert.ToDecimal(((vrTotalTributos / vrTotal) * 100).ToString("N2"));
                else
                    return 0;
            }
        }

        /// <summary>
        /// Percentual do ICMS de partilha
        /// </summary>
        public decimal pICMSInterPart = default(decimal);

        /// <summary>
        /// Alíquota interestadual do ICMS
        /// </summary>
        public decimal pICMSInter = default(decimal);

        /// <summary>
        /// Alíquota interna do ICMS da UF de destino
        /// </summary>
        public decimal pICMSUFDest = default(decimal);


        #region ::VALORES DE DEVOLUÇÃO::

        /// <summary>
        /// Valor do IPI Devolvido
        /// </summary>
        public decimal vIPIDevol { get; set; }
        #endregion

        #region ::VEICULOS::

        /// <summary>
        /// Chassi Único para todo veículo
        /// </summary>
        public string Chassi { get; set; }

        /// <summary>
        /// Código da Cor utilizado pela Montadora
        /// </summary>
        public string CodigoCorMontadora { get; set; }

        /// <summary>
        /// Descrição da cor do Veículo
        /// </summary>
        public string Cor { get; set; }

        /// <summary>
        /// Potência Máxima do Motor em CV
        /// </summary>
        public string txtPotenciaMotor { get; set; }

        /// <summary>
        /// Cilindradas do Motor do Veículo
        /// </summary>
        public string Cilindradas { get; set; }

        /// <summary>
        /// Peso Líquido do Veículo em toneladas com até quatro dígitos: 9,999
        /// </summary>
        public decimal PesoLiquido { get; set; }

        /// <summary>
        /// Peso Bruto do Veículo em toneladas com até quatro dígitos: 9,999
        /// </summary>
        public decimal PesoBruto { get; set; }

        /// <summary>
        /// Serial (Série) ? Número de identificação do veículo
        /// </summary>
        public string Serial { get; set; }

        /// <summary>
        /// Tipo de Combustível ? Domínio Tipo de Combustível
        /// </summary>
        public string codCombustivel { get; set; }

        /// <summary>
        /// Número de Motor
        /// </summary>
        public string NroMotor { get; set; }

        /// <summary>
        /// Capacidade Máxima de Tração em toneladas com até quatro dígitos: 9,999
        /// </summary>
        public decimal CMT { get; set; }

        /// <summary>
        /// Distância entre os eixos (entre‐eixo ou Dist. e eixos): O domínio PeixoTipo está descrito no final desta sessão.
        /// </summary>
        public string DistanciaEixos { get; set; }

        /// <summary>
        /// Ano do Modelo de Fabricação do veículo (Ano Modelo) (formato AAAA)
        /// </summary>
        public string AnoModelo { get; set; }

        /// <summary>
        /// Ano de Fabricação do veículo
        /// </summary>
        public string AnoFabricacao { get; set; }

        /// <summary>
        /// Tipo de pintura sólida ("S")
        /// </summary>
        public string TipoPintura { get; set; }

        /// <summary>
        /// Código Tipo Veículo domínio: Ptipo.
        /// </summary>
        public string CodTipoVeiculo { get; set; }

        /// <summary>
        /// Espécie de veículo domínio: Pespveic
        /// </summary>
        public string EspecieVeiculo { get; set; }

        /// <summary>
        /// VIN (chassi) Remarcado - domínio: PVIN
        /// </summary>
        public string VIN { get; set; }

        /// <summary>
        /// Condição do veículo: domínio: Pcondic
        /// </summary>
        public string Condicao { get; set; }

        /// <summary>
        /// Código Marca Modelo: Tabela RENAVAM
        /// </summary>
        public string CodigoMarcaModelo { get; set; }

        /// <summary>
        /// Cor DENATRAN: domínio PcoresDENATRAN
        /// </summary>
        public string CorDenatran { get; set; }

        /// <summary>
        /// Capacidade máxima de lotação
        /// </summary>
        public string Lotacao { get; set; }

        /// <summary>
        /// Restrição: Domínio: PrestricaoVeic
        /// </summary>
        public string Restricao { get; set; }

        #region :::::::::::::::::
        //VEICULO NOVO
        public int isVeiculoNovo = 0;
        //VEICULO USADO
        public int isVeiculo = 1;
        #endregion

        #endregion

        #endregion

        #endregion
    }
}
