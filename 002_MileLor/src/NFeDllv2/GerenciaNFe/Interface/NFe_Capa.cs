using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using NFeDllv2.GerenciaNFe.Interface;

namespace NFeDllv2.GerenciaNFe.Interface
{

    /// <summary>
    /// Estrutura da capa da NF-e;
    /// </summary>
    public class NFE_Capa : ObjSave
    {
        /// <summary>
        /// Número do modelo da nota fiscal-eletrônica
        /// </summary>
        public int nrModeloNF = 55;
        /// <summary>
        /// Modelo
        /// </summary>
        public TiposModelo Modelo
        {
            get
            {
                // Any number casts to the enum without checking, so a value other than 55 or 65
                // gives an unnamed TiposModelo.
                return (TiposModelo)nrModeloNF;
            }
            set
            {
                nrModeloNF = (int)value;
            }
        }
        /// <summary>
        /// Fuso horario
        /// </summary>
        public string GMT = "-03:00";
        /// <summary>
        /// Tipo de emissão, 1 para normal
        /// </summary>
        public int tpEmis = 1;
        /// <summary>
        /// Tipo de pagamento
        /// </summary>
        public TiposPagamento TpPagamento = TiposPagamento.Vista;
        /// <summary>
        /// indPag para o DANFE
        /// </summary>
        public int indPag
        {
            get
            {
                return (int)TpPagamento;
            }
        }
        /// <summary>
        /// Tipos de destino
        /// </summary>
        public TiposDestinoOperacao DestinoOperacao
        {
            get
            {
                return (TiposDestinoOperacao)idDest;
            }
            set
            {
                idDest = (int)value;
            }
        }
        /// <summary>
        /// Destino da operação
        /// </summary>
        public int idDest = 1;
        /// <summary>
        /// Aut xml
        /// </summary>
        public string autXML = string.Empty;

        /// <summary>
        ///     Obtém a listagem dos autorizados a obter o xml, armazenados separados por ponto e vírgula na variável autXML.
        /// </summary>
        /// <returns>Retorna uma lista do tipo string contendo os e-mails.</returns>
        public List<string> ListaAutXml
        {
            get
            {
                try
                {
                    // A null autXML throws here and the catch gives back an empty list.
                    if (this.autXML.Length == 0)
                        return new List<string>();

                    List<String> lista = new List<string>();

                    if (autXML.Contains(";"))
                    {
                        // Empty segments are kept, so "a;;b;" gives four entries, two of them
                        // empty.
                        String[] Vetor = autXML.Split(new string[] { ";" }, StringSplitOptions.None);
                        for (int I = 0; I < Vetor.Length; I++)
                            lista.Add(Vetor[I]);

                        return lista;
                    }

                    lista.Add(autXML);

                    return lista;

                }
                catch (System.Exception e)
                {
                    return new List<string>();
                }
            }
        }

        /// <summary>
        /// Incentivo fiscal do ISS
        /// </summary>
        public int IncentivoFiscalISS = 0;

        /// <summary>
        /// Serie da NFe
        /// </summary>
        public string Serie = "1";
        /// <summary>
        /// Natureza da operação
        /// </summary>
        public string DescNatOperacao = string.Empty;
        /// <summary>
        /// Código da capa
        /// </summary>
        public int Codigo { get; set; }
        /// <summary>
        /// Número da nota fiscal
        /// </summary>
        public int NroNfe { get; set; }
        /// <summary>
        /// Número do pedido para envio de NFE de entrega futura
        /// </summary>
        public int NroPedido { get; set; }
        /// <summary>
        /// Data de emissão do documento
        /// </summary>
        public DateTime? dtEmissao { get; set; }
        /// <summary>
        /// Valor total da NF-e
        /// </summary>
        public decimal ValorTotal { get; set; }
        /// <summary>
        /// Código de status
        /// </summary>
        public int stStatus { get; set; }
        /// <summary>
        /// Descrição do status
        /// </summary>
        public string descStatus { get; set; }
        /// <summary>
        /// Referência de nota fiscal
        /// </summary>
        public string refNFe { get; set; }

        /// <summary>
        /// Se verdadeiro, o código de referência do produto é exibido no lugar do código do produto
        /// </summary>
        public bool UtilizarCodigoReferencia = false;

        /// <summary>
        /// Return nfe type
        /// </summary>
        public TiposNfe TipoNFe
        {
            get
            {
                return (TiposNfe)TipoNota;
            }
        }

        /// <summary>
        /// Se for 0, é NFE normal se for 1, deverá ser emitida uma nota de cancelamento com a mesma nota do cliente
        /// </summary>
        public int TipoNota = 0;

        /// <summary>
        /// Código da nota fiscal
        /// </summary>
        public string stCodigoNf { get; set; }
        /// <summary>
        /// Código fiscal de operações e prestações
        /// </summary>
        public string stCfop { get; set; }
        /// <summary>
        /// Índice de pagamento
        /// </summary>
        public int IndicePagamento { get; set; }
        /// <summary>
        /// Se sim finaliza a nota fiscal
        /// </summary>
        public int flFinalizado { get; set; }
        /// <summary>
        /// Identificador do emitente
        /// </summary>
        public int idEmitente { get; set; }
        /// <summary>
        /// Identificador do cliente que recebe a NF-e
        /// </summary>
        public int idCliente { get; set; }
        /// <summary>
        /// Identificador da transportadora
        /// </summary>
        public int idTransportadora { get; set; }
        /// <summary>
        /// Modalidade do frete
        /// </summary>
        public int nrModalidadeFrete { get; set; }
        /// <summary>
        /// Placa do veículo da transportadora
        /// </summary>
        public string Transp_stPlacaVeiculo { get; set; }
        /// <summary>
        /// Sigla do estado da transportadora
        /// </summary>
        public string Transp_stUf { get; set; }
        /// <summary>
        /// Quantidade de volumes
        /// </summary>
        public decimal Transp_nrQuantidadeVolume { get; set; }
        /// <summary>
        /// Espécie do volume transportado
        /// </summary>
        public string Transp_stEspecie { get; set; }
        /// <summary>
        /// Marca
        /// </summary>
        public string Transp_stMarca { get; set; }
        /// <summary>
        /// Numeração
        /// </summary>
        public string Transp_stNumeracaoVolume { get; set; }
        /// <summary>
        /// Peso Líquido
        /// </summary>
        public decimal Transp_nrPesoLiquido { get; set; }
        /// <summary>
        /// Peso Bruto
        /// </summary>
        public decimal Transp_nrPesoBruto { get; set; }
        /// <summary>
        /// Informações 
        /// </summary>
        public string stInfo { get; set; }
        /// <summary>
        /// Valor da base de cálculo do ICMS
        /// </summary>
        public decimal vrBaseCalculoIcms { get; set; }
        /// <summary>
        /// Valor da base de cálculo do Substituição tributária
        /// </summary>
        public decimal vrBaseCalculoSt { get; set; }
        /// <summary>
        /// Valor do ICMS
        /// </summary>
        public decimal vrIcms { get; set; }
        /// <summary>
        /// Valor da substituição tributária
        /// </summary>
        public decimal vrSt { get; set; }
        /// <summary>
        /// Valor total dos produtos nesta nota
        /// </summary>
        public decimal vrProdutos { get; set; }
        /// <summary>
        /// Valor total do frete
        /// </summary>
        public decimal vrFrete { get; set; }
        /// <summary>
        /// Valor total do seguro
        /// </summary>
        public decimal vrSeguro { get; set; }
        /// <summary>
        /// Valor total de desconto
        /// </summary>
        public decimal vrDesconto { get; set; }
        /// <summary>
        /// Valor total do imposto de importação
        /// </summary>
        public decimal vrIi { get; set; }
        /// <summary>
        /// Valor total do IPI
        /// </summary>
        public decimal vrIpi { get; set; }
        /// <summary>
        /// Valor total do PIS
        /// </summary>
        public decimal vrPis { get; set; }
        /// <summary>
        /// Valor total do COFINS
        /// </summary>
        public decimal vrCofins { get; set; }
        /// <summary>
        /// Valor total de outros
        /// </summary>
        public decimal vrOutros { get; set; }
        /// <summary>
        /// Valor total da NF-e
        /// </summary>
        public decimal vrTotal { get; set; }
        /// <summary>
        /// Chave da NF-e
        /// </summary>
        public string stChave { get; set; }
        /// <summary>
        /// XML da NF-e
        /// </summary>
        public string stXml { get; set; }
        /// <summary>
        /// Data de saída do produto
        /// </summary>
        public DateTime? dtSaida { get; set; }
        /// <summary>
        /// Tipo de operação, se validado 1 é saída se validado 0 é entrada.
        /// </summary>
        public int nrTipoOperacao { get; set; }
        /// <summary>
        /// Identificador do fornecedor, para caso o nat operacao indentifique devolução (prod) passando o ID do fornecedor não é necessário mais adicionar itens no infAdProd
        /// </summary>
        public int idFornecedor { get; set; }
        /// <summary>
        /// Flag saida (entrada ou saida). 
        /// 0 para entrada
        /// 1 é saída
        /// </summary>
        public int flSaida { get; set; }
        /// <summary>
        /// Identificador do ambiente
        /// </summary>
        public int nrAmbiente { get; set; }
        /// <summary>
        /// Natureza da operação
        /// </summary>
        public string stNaturezaOperacao { get; set; }
        /// <summary>
        /// Frase de informações da fatura
        /// </summary>
        public string stFraseFatura { get; set; }
        /// <summary>
        /// Valores de IPI de devolução
        /// </summary>
        public Decimal vIPIDevol { get; set; }



        #region ::ICMS INTERNO::

        /// <summary>
        /// Valor do ICMS desonerado
        /// </summary>
        public decimal vICMSDeson = default(decimal);

        /// <summary>
        /// Se verdadeiro, gera ICMSUFDest
        /// </summary>
        public bool GeraICMSUFDest { get; set; }
        #endregion

        #region ::DADOS EXPORTAÇÃO::
        /// <summary>
        /// Grupo de exportação IMPLEMENTADO V3.10
        /// </summary>
        public TagExporta Exporta = new TagExporta();

        #endregion

        #region ::TAGS ADICIONAIS::

        /// <summary>
        /// RNTC
        /// </summary>
        public string RNTC { get; set; }
       
       #region ::FCP(FUNDO DE COMBATE A POBREZA)::
        /// <summary>
        /// Valor Total do FCP (Fundo de Combate à Pobreza)
        /// </summary>
        public decimal vFCP
        {
            get
            {
                try
                {
                    decimal soma = 0;

                    // Every item's own FCP counts, whether or not it also has an FCP ST value;
                    // negative values count as zero.
                    foreach (NFE_Produtos VARIAVEL in Itens)
                        soma = soma + (VARIAVEL.vFCP > 0 ? VARIAVEL.vFCP : 0);

                    return soma;
                }
                catch (Exception)
                {
                    // An exception, for example a null Itens list, turns the total into zero
                    // instead of failing the whole invoice.
                    return 0;
                }
            }
        }

        /// <summary>
        /// Valor Total do FCPST (Fundo de Combate à Pobreza da Substituição Tributária)
        /// </summary>
        public decimal vFCPST
        {
            get
            {
                try
                {
                    decimal soma = 0;

                    foreach (NFE_Produtos VARIAVEL in Itens)
                            soma = soma + (VARIAVEL.vFCPST > 0 ? VARIAVEL.vFCPST : 0);
                        

                    return soma;
                }
                catch (Exception)
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Valor Total do FCPSTRet (Fundo de Combate à Pobreza da Substituição Tributária) Da Nota FIscal
        /// </summary>
        public decimal vFCPSTRet { get; set; }

        /// <summary>
        /// Valor do FCP da UF de destino
        /// </summary>
        public decimal vFCPUFDest = default(decimal);

        /// <summary>
        /// Valor do ICMS Devido ao Estado de Destino
        /// </summary>
        public decimal vICMSUFDest = default(decimal);

        /// <summary>
        /// Valor do ICMS Devido ao Estado de Remetente
        /// </summary>
        public decimal vICMSUFRemet = default(decimal);
        #endregion
        #endregion

        #region ::DECLARAÇÕES DE TERCEIROS::
        #region :::INFORMAÇÕES PARA COBRANÇAS DE SERVIÇOS::::
        /// <summary>
        /// Valor da soma total do serviço
        /// </summary>
        public decimal cRegTribISS
        {
            get
            {
                decimal soma = 0;

                // The service items' gross values, as each item's vProd is written.
                foreach (NFE_Produtos VARIAVEL in Itens)
                    soma = soma + (VARIAVEL.IsServico ? VARIAVEL.vrTotalBruto : 0);

                return soma;
            }

        }

        /// <summary>
        /// Retorna o valor do ISSQN Retido
        /// (Serve para nota com serviços)
        /// </summary>
        public decimal vrISSRetido
        {
            get
            {
                decimal soma = 0;

                foreach (NFE_Produtos VARIAVEL in Itens)
                    soma = soma + (VARIAVEL.IsServico ? VARIAVEL.vICMSSTRet : 0);

                return soma;
            }

        }


        /// <summary>
        /// Retorna o desconto sobre os serviços
        /// </summary>
        public decimal vrDescontoServicos
        {
            get
            {
                decimal soma = 0;

                foreach (NFE_Produtos VARIAVEL in Itens)
                    soma = soma + (VARIAVEL.IsServico ? VARIAVEL.vrDesconto : 0);

                return soma;
            }

        }

        /// <summary>
        /// Retorn oo valor dos outros serviços
        /// </summary>
        public decimal vrOutrosServicos
        {
            get
            {
                decimal soma = 0;

                foreach (NFE_Produtos VARIAVEL in Itens)
                    soma = soma + (VARIAVEL.IsServico ? VARIAVEL.vrOutros : 0);

                return soma;
            }
        }

        /// <summary>
        /// Retorna o valor da dedução dos serviços
        /// </summary>
        public decimal vrDeducaoServicos
        {
            get
            {
                decimal soma = 0;

                // Service deduction is read from the ICMS base reduction field of service items.
                foreach (NFE_Produtos VARIAVEL in Itens)
                    soma = soma + (VARIAVEL.IsServico ? VARIAVEL.vrReducaoBcIcms : 0);

                return soma;
            }
        }

        /// <summary>
        /// Retorna o valor do Pis
        /// </summary>
        public decimal vrPisServicos
        {
            get
            {
                decimal soma = 0;

                foreach (NFE_Produtos VARIAVEL in Itens)
                    soma = soma + (VARIAVEL.IsServico ? VARIAVEL.vrPis : 0);

                return soma;
            }
        }

        /// <summary>
        /// Retorna o valor do cofins
        /// </summary>
        public decimal vrCofinsServicos
        {
            get
            {
                decimal soma = 0;

                foreach (NFE_Produtos VARIAVEL in Itens)
                    soma = soma + (VARIAVEL.IsServico ? VARIAVEL.vrCofins : 0);

                return soma;
            }
        }

        /// <summary>
        /// Retorna o valor da Base Cálculo do ISSQN
        /// (Serve para nota com serviços)
        /// </summary>
        public decimal vrBaseCalculoIss { get; set; }

        /// <summary>
        /// Retorna o valor do ISSQN
        /// (Serve para nota com serviços)
        /// </summary>
        public decimal vrIss { get; set; }


        #endregion

        /// <summary>
        /// Código de retorno da nota fiscal
        /// </summary>
        public string NroProtocolo { get; set; }

        /// <summary>
        /// Chave Nfe após enviada (Protocolo)
        /// </summary>
        public string Chave { get; set; }
        /// <summary>
        /// Horário da saida do material
        /// </summary>
        public DateTime? HoraSaida { get; set; }

        /// <summary>
        /// Se retornar verdadeiro o ISS é pago ao destinatário
        /// (Serve para nota com serviços)
        /// </summary>
        public bool ISSgeradoDestinatario
        {
            get
            {
                // Any nonzero indMunISSPrest counts as true.
                return this.indMunISSPrest == 0 ? false : true;
            }
        }
        /// <summary>
        /// Retorna o horario da saida formatado no padrão exigido pela sefaz
        /// Formato: hh:mm:ss
        /// </summary>
        public string txtHoraSaida
        {
            get
            {
                try
                {
                    if (HoraSaida.HasValue)
                        return HoraSaida.Value.ToString("HH:mm:ss");

                    // When no exit time is set, the current clock time is used, so each read can
                    // return a different value.
                    return DateTime.Now.ToString("HH:mm:ss");


                }
                catch (System.Exception)
                {
                    return DateTime.Now.ToString("HH:mm:ss");
                }
            }
        }
        #endregion

        /// <summary>
        /// Armazena o xml do protocolo da nota fiscal
        /// </summary>
        public string XmlDanfe { get; set; }

        /// <summary>
        /// Armazena a data de cancelamento da nota fiscal
        /// </summary>
        public DateTime? CancData { get; set; }
        /// <summary>
        /// Armazena o numero de cancelamento da nota fiscal
        /// </summary>
        public string CancProtocolo { get; set; }

        #region ::VARIAVEIS SOMENTE PARA VALIDAÇÃO::
        /// <summary>
        /// Nota fiscal de serviço (Somente para validação)
        /// </summary>
        public int SomaValorServico{ get; set; }

        /// <summary>
        /// Se for 1 ira gerar uma nota fiscal adicional conforme demandas do governo 
        /// </summary>
        public int GeraNovaNfe { get; set; }

        /// <summary>
        /// Serve para relacionar o motivo da exclusão do documento fiscal
        /// </summary>
        public string MotivoExclusao { get; set; }

       


        /// <summary>
        /// Informações adicionais de interesse do fisco
        /// </summary>
        public string infAdFisco { get; set; }
        #endregion

        /// <summary>
        /// Armazena o valor do protocolo de nota fiscal (Não utilizado para impressão será guardado no banco de dados)
        /// </summary>
        public string ProtocoloNFE { get; set; }
        /// <summary>
        /// Nome do cliente
        /// </summary>
        public string NomeCliente { get; set; }

        /// <summary>
        /// Valor de serviços tributados com ISS
        /// </summary>
        public decimal vrServicos { get; set; }

        /// <summary>
        /// Valor total em duplicadas
        /// </summary>
        public decimal vrTotalDuplicatas { get; set; }
        /// <summary>
        /// Peso bruto obtido na montagem do DANFE
        /// </summary>
        public decimal GetTransp_nrPesoBruto { get; set; }

        #region ::DADOS DE IMPORTAÇÃO::
        /// <summary>
        /// Documento de Importação (DI, DSI, DA, DRI-E)
        /// </summary>
        public string stDocumentoImportacao = string.Empty;
        /// <summary>
        /// Data de registro da DI/DSI/DA
        /// </summary>
        public DateTime dtDataRegistroDi = DateTime.Now;
        /// <summary>
        /// Local de desembaraço aduaneiro
        /// </summary>
        public string stLocalDesembaraco = string.Empty;
        /// <summary>
        /// Sigla de estado onde ocorreu o desembaraço aduaneiro
        /// </summary>
        public string stUfDesembaraco = String.Empty;
        /// <summary>
        /// Data do desembaraço aduaneiro
        /// </summary>
        public DateTime dtDataDesembaraco = DateTime.Now;
        /// <summary>
        /// Código do exportador informado na nota de importação
        /// </summary>
        public string stCodigoExportador = string.Empty;
        #endregion

        #region :::DADOS DE EXPORTAÇÃO:::::
        /// <summary>
        /// Se verdaadeiro é uma exportação
        /// </summary>
        public bool isExportacao = false;
        #endregion

        /// <summary>
        /// Valor total dos tributos (Informado no rodapé)
        /// </summary>
        public decimal vrTotalTributos { get; set; }
        /// <summary>
        /// Valor percentual dos tributos (Informado no rodapé)
        /// </summary>
        public decimal vrPercTributos
        {
            get
            {
                // Uses the same rounding through "N2" as the item percentage, for example 30 of
                // 200 gives 15.00.
                if (vrTotalTributos != 0 && vrTotal != 0)
                    return Convert.ToDecimal(((vrTotalTributos / vrTotal) * 100).ToString("N2"));
                else
                    return 0;
            }
        }

        #region ::ECF REFERENCIADO::
        /// <summary>
        /// Modelo do cupom fiscal referenciado
        /// </summary>
        public string refECF_mod = string.Empty;
        /// <summary>
        /// Número de ordem do ECF
        /// </summary>
        public string retECF_nECF = string.Empty;
        /// <summary>
        /// Número do contador de ordem de operação (COO)
        /// </summary>
        public string retECF_nCOO = string.Empty;

        #endregion

        /// <summary>
        /// Número da carta de correção
        /// </summary>
        public int NroCartaCorrecao { get; set; }

        #region ::PROPRIEDADES DA NFCE (NOTA FISCAL DE CONSUMIDOR):::

        /// <summary>
        /// Identificador do CSRT (código de segurança do responsável técnico)
        /// </summary>
        public String IdCSRT = "-1";
        /// <summary>
        /// CSRT (código de segurança do responsável técnico)
        /// </summary>
        public String CSRT = "";

        /// <summary>
        /// Id do token da NFCe
        /// </summary>
        public string cIdToken = string.Empty;
        /// <summary>
        /// CSC da webservice do fisco
        /// </summary>
        public string CSC = string.Empty;
        #endregion

        #region :::DADOS PARA EMISSÃO E NOTA DE SERVIÇO::
        /// <summary>
        /// ID da inscrição municipal do prestador
        /// </summary>
        public int indMunISSPrest = 0;
        #endregion

        /// <summary>
        /// Se verdadeiro, é uma nota de saída
        /// </summary>
        public bool IsSaida
        {
            get
            {
                return flSaida == 1 ? true : false;
            }
        }

        #region ::ITENS, EMITENTE E DESTINATÁRIO::
        /// <summary>
        /// Lista de itens do documento fiscal
        /// </summary>
        public List<NFE_Produtos> Itens = new List<NFE_Produtos>();

        /// <summary>
        /// Dados do emitente
        /// </summary>
        public DadosEmitente Emitente = new DadosEmitente();

        /// <summary>
        /// Dados do destinatário
        /// </summary>
        public DadosDestinatario Destinatario = new DadosDestinatario();
        #endregion

        #region //:::DADOS TRANSPORTADOR RODOVIARIO:://
        //TRANSPORTADORA Consignatária
        public DadosTransportador Transportador = new DadosTransportador();

        //ENTREGA (Depois dos impostos)
        //Usado para quando a Nota Fiscal possuir um novo destino,
        //diferente do informado na tag Remetente <dest>, facultativo para pessoa física.
        public DadosDestinatario EnderecoEntrega = new DadosDestinatario();
        #endregion

        #region ::DUPLICATAS::
        /// <summary>
        /// Lista de duplicatas do Documento fiscal 
        /// </summary>
        public List<NFE_Duplicatas> Duplicatas = new List<NFE_Duplicatas>();

        /// <summary>
        /// Recarrega os dados das duplicatas, mantendo a organização
        /// </summary>
        public void RecarregaDuplicatas()
        {
            if (this.Duplicatas != null)
                if (this.Duplicatas.Count > 0)
                {
                    // Sorted by due date before numbering, so numbers follow the due dates;
                    // entries with equal dates keep their relative order because OrderBy is
                    // stable.
                    Duplicatas = Duplicatas.OrderBy(x => x.dtVencimento).ToList();

                    //Agora numero de dupliacta organizada
                    for (int I = 0; I < this.Duplicatas.Count; I++)
                        this.Duplicatas[I].stDuplicata = (I + 1).ToString().PadLeft(3, '0');
                }
        }

        /// <summary>
        /// Faz um agrupamento dos meios de pagamento;
        /// </summary>
        /// <returns></returns>
        public List<NFE_Duplicatas> GetModPagamentos()
        {
            List<NFE_Duplicatas> Retorno = new List<NFE_Duplicatas>();
            
            if (this.Duplicatas == null)
                Duplicatas = new List<NFE_Duplicatas>();
            if (this.Duplicatas.Count > 0)
            {
                // For model 55 all entries collapse into one merchandise-bill entry worth the full
                // ValorTotal, whatever their own amounts.
                if (this.Modelo == TiposModelo.NFe)
                {
                    var query = from p in Duplicatas
                                group p.TipoPagamento by p.tpPagamento into g
                                select new { tpPagamento = g.Key };


                    foreach (var h in query)
                    {
                        NFE_Duplicatas duplicata = new NFE_Duplicatas();

                        duplicata.Codigo = 0;
                        // Every generated entry takes the issue date as its due date, not the
                        // original due date.
                        duplicata.dtVencimento = dtEmissao;
                        duplicata.idDoctCarteira = 0;
                        duplicata.idParcelaPedido = 0;
                        duplicata.idVenda = this.Codigo;

                        // Type 0 is mapped to cash; any other number is cast straight to the
                        // payment enum without checking.
                        if (h.tpPagamento == 0)
                            duplicata.TipoPagamento = NFE_Duplicatas.FormasPagamento.Dinheiro;
                        else
                            duplicata.TipoPagamento = (NFE_Duplicatas.FormasPagamento)h.tpPagamento;

                        //V.3.10
                        if (this.Modelo == TiposModelo.NFe)
                            duplicata.TipoPagamento = NFE_Duplicatas.FormasPagamento.DuplicataMercantil;

                        duplicata.stDuplicata = duplicata.GetDescricaoPagamento();
                        duplicata.vrDuplicata = ValorTotal;


                        Retorno.Add(duplicata);

                        // Returning inside the loop keeps only the first group, so at most one
                        // entry comes back for model 55.
                        return Retorno;

                    }
                }
                else
                {

                    //Todas as demais formas de pagamentos vai direto
                    foreach (NFE_Duplicatas duplicata in Duplicatas)
                    {
                        NFE_Duplicatas dupli = new NFE_Duplicatas();

                        dupli.Codigo = 0;
                        dupli.dtVencimento = dtEmissao;
                        dupli.idDoctCarteira = 0;
                        dupli.idParcelaPedido = 0;
                        dupli.idVenda = this.Codigo;

                        if (duplicata.tpPagamento == 0)
                            dupli.TipoPagamento = NFE_Duplicatas.FormasPagamento.Dinheiro;
                        else
                            dupli.TipoPagamento = (NFE_Duplicatas.FormasPagamento)duplicata.tpPagamento;


                        //V.3.10
                        if (this.Modelo == TiposModelo.NFe)
                            dupli.TipoPagamento = NFE_Duplicatas.FormasPagamento.DuplicataMercantil;


                        dupli.stDuplicata = dupli.GetDescricaoPagamento();
                        // For models other than 55 each entry keeps its own amount, so the sum
                        // equals the total only when the source entries do.
                        dupli.vrDuplicata = duplicata.vrDuplicata;


                        Retorno.Add(dupli);

                    }
                }
            }
            else
            {

                // With no entries at all a single cash entry for the full total is produced, so
                // the result is never empty.
                NFE_Duplicatas duplicata = new NFE_Duplicatas();

                duplicata.Codigo = 0;
                duplicata.dtVencimento = dtEmissao;
                duplicata.idDoctCarteira = 0;
                duplicata.idParcelaPedido = 0;
                duplicata.idVenda = this.Codigo;
                duplicata.stDuplicata = "Dinheiro";
                duplicata.TipoPagamento = NFE_Duplicatas.FormasPagamento.Dinheiro;
                duplicata.vrDuplicata = ValorTotal;


                Retorno.Add(duplicata);

            }

            return Retorno;
        }
        #endregion


        #region ::ENUMERADORES::
        /// <summary>
        /// Destino da operação (Formato em Str para o XML do governo)
        /// </summary>
        public enum TiposDestinoOperacao
        {
            Interestadual = 2,
            Exterior = 3,
            Interna = 1
        }
        /// <summary>
        /// Tipo de pagamento
        /// </summary>
        public enum TiposPagamento
        {
            Vista = 0,
            Prazo = 1,
            Outros = 2
        }

        /// <summary>
        /// Códigos dos modelos
        /// </summary>
        public enum TiposModelo
        {
            NFe = 55,
            NFCe = 65
        }
        /// <summary>
        /// Tipo de NFE
        /// </summary>
        public enum TiposNfe
        {
            /// <summary>
            /// Nota normal
            /// </summary>
            Normal = 0,
            /// <summary>
            /// Cancelamento de venda
            /// </summary>
            CancelamentoVenda = 1,
            /// <summary>
            /// Devolução de mercadoria
            /// </summary>
            DevolucaoMercadoria = 2,
            /// <summary>
            /// Complementar
            /// </summary>
            Complementar = 3
        }
        #endregion


        #region ::MÉTODOS DE PREENCHIMENTO DO OBJETO NFE E ADICIONAR ITENS::
        /// <summary>
        /// Adiciona um item a listagem de produtos e preenche a referencia com este item;
        /// </summary>
        /// <param name="item"></param>
        public void AddItem(NFE_Produtos item)
        {
            //Preenchendo a referencia da capa
            item.Capa = this;
            //Adcioanndo o item
            Itens.Add(item);
        }

        /// <summary>
        /// Realiza a transferência dos dados de um produto para outro
        /// </summary>
        /// <param name="Linha">Produto que será transferido</param>
        public void FillDados(DataRow Linha)
        {
            // Same column-name copy as for items; Itens and Duplicatas are not touched by it.
            TransferRowToStruct(this, Linha);

        }
        /// <summary>
        /// Recebe uma tabela e transfere os dados desta tabela para o objeto 
        /// </summary>
        /// <param name="produtos">Tabela aonde estão os dados dos produtos</param>
        public void FillDadosProduto(DataTable produtos)
        {
            foreach (DataRow row in produtos.Rows)
            {
                // A fresh item per row; setting Capa here and again in AddItem leaves
                // CodigoExibicao usable right after loading.
                NFE_Produtos item = new NFE_Produtos();

                item.FillDados(row);
                item.Detalhes = row;
                item.Capa = this;

                AddItem(item);
            }
        }
        /// <summary>
        /// Recebe uma tabela e transfere os dados desta tabela para a Duplicata 
        /// </summary>
        /// <param name="duplicatas">Tabela aonde estão os dados da duplicata</param>
        public void FillDadosDuplicatas(DataTable duplicatas)
        {
            foreach (DataRow row in duplicatas.Rows)
            {
                NFE_Duplicatas item = new NFE_Duplicatas();

                // The rows are added in table order; RecarregaDuplicatas is what sorts and
                // renumbers them.
                item.FillDados(row);

                Duplicatas.Add(item);
            }
        }


        #endregion

    }
}
