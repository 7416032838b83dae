/*
 * Holds system parameters as typed public properties and moves them to and from text by name
 * through reflection. GetProps builds a cached list of the public read/write properties once per
 * instance. SetParameter searches that list case-insensitively, converts an incoming string to the
 * matching property's type and assigns it. Atualiza walks the same cache and hands each property's
 * current value to the two-argument UpdateParametro, and the one-argument UpdateParametro does the
 * same for a single name. Failures are not thrown to the caller; they are appended to the Erro
 * property, which the class itself only ever adds to.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Peldedex.ClassesApoio;

namespace Peldedex
{
    [Serializable]
    public class ParametrosAplicacao
    {
        /// <summary>
        /// Cache of the read/write properties found by GetProps. It is empty until the first lookup
        /// and is filled in place, so every method works on this same list instance.
        /// </summary>
        private List<PropertyInfo> props = new List<PropertyInfo>();
        public ParametrosAplicacao()
        {
        }

        #region "Parametros do Sistema"
        /// <summary>
        /// Each property name below is the key that SetParameter matches against, ignoring case, so
        /// renaming one changes which incoming parameter name it accepts. SetParameter converts
        /// only string, long, int, decimal, bool and DateTime? properties.
        /// </summary>
        public int NRO_DIAS_APURACAO_CUSTO_MEDIO { get; set; }
        public int DIAS_EXCLUSAO_AUTOMATICA_ORCAMENTOS { get; set; }
        public int TIPO_SISTEMA { get; set; }
        public string REGISTROS_FOTOGRAFICO { get; set; }
        public decimal INDICE_CONGELAMENTO { get; set; }
        public string W_IMAGEM { get; set; }
        public string H_IMAGEM { get; set; }
        public string SENHA_ADMINISTRADOR { get; set; }
        public string DATA_ENCERRAMENTO_CONTABILIDADE { get; set; }
        public string BOLETO_MENSAGEM_ENVIO_EMAIL { get; set; }
        public string MODELO_ETIQUETA_TERMICA { get; set; }
        public string LAYOUT_OS { get; set; }
        public string NRO_CONTA_LANC_JUROS { get; set; }
        public string NRO_CONTA_LANC_JUROS_REC { get; set; }
        public string ID_CSRT { get; set; }
        public string CSRT { get; set; }
        public string ID_TOKEN_NFCE { get; set; }
        public string CSC { get; set; }
        public string DB_SISTEMA_ANTIGO { get; set; }
        public string WEBSERVER { get; set; }
        public string MODELO_FONTE_RELATORIO { get; set; }
        public string CNPJS_BLOQUEADOS { get; set; }
        public string CAMINHO_IMAGEM_FUNDO { get; set; }
        public int NRO_LICENCAS { get; set; }
        public int PADRAO_PRAZO_ENTREGA { get; set; }
        public int COD_PRODUTO_CORTE { get; set; }
        public int CONTA_REPASSE_CHEQUE { get; set; }
        public int MODELO_FATURAMENTO_VENDA { get; set; }
        public long CHAVE_REPLICACAO_VISITAS { get; set; }
        public int PADRAO_VALIDADE_PROPOSTA { get; set; }
        public int CODIGO_CONTABILISTA { get; set; }
        public decimal TEMPO_CORTE_ML { get; set; }
        public string NFE_AUT_XML { get; set; }
        public string VERSAO_LAYOUT_SINTEGRA { get; set; }
        public int PADRAO_COND_PAGAMENTO { get; set; }
        public int DIAS_PAGAMENTO_RT { get; set; }
        public int DATA_ULT_ATUALIZACAO_INDICE { get; set; }
        public int NRO_RT_PADRAO { get; set; }
        public bool UTILIZA_REL_MODELO_CUPOM_VENDA { get; set; }
        public bool BAIXA_ESTOQUE_INDUSTR_ROMANEIO { get; set; }
        public bool PERMITE_VENDA_ITEM_GENERICO { get; set; }
        public bool CRIA_VISITA_SOMENTE_CAD_CLIENTE { get; set; }
        public bool VERIFICAR_OUTRAS_DESPESAS_PEDIDO { get; set; }
        public bool REPASSAR_CHEQUE_VARIOS_TITULOS { get; set; }
        public bool USA_COD_REF_VENDA_NFE { get; set; }
        public bool USA_THREAD_CARREGAR_RELATORIO { get; set; }
        public bool CONFIRMAR_DATA_ENTREGA_GERAR_PEDIDO { get; set; }
        public bool EXIBE_DESENHO_RELATORIO_VENDA { get; set; }
        public bool BLOQUEAR_GERACAO_ROMANEIO_PARCELA_ABERTO { get; set; }
        public int PROTOCOLO_SEGURANCA_NFE { get; set; }
        public bool CRIA_COPIA_ORCAMENTO_ENCERRADO { get; set; }
        public bool UTILIZA_VALOR_LIQ_BAIXA_PARCELA { get; set; }
        public bool BAIXA_ESTOQUE_MULTIPLAS_OS { get; set; }
        public bool LIMITAR_TAMANHO_MEDIDAS { get; set; }
        public bool ATUALIZA_NOSSO_NUMERO_AO_CRIAR_BOLETO { get; set; }
        public bool BAIXA_CHAPAS_POR_ROMANEIO { get; set; }
        public bool EXIBIR_FRACAO_PARCELA { get; set; }
        public bool EXIBE_MOD_ACOMP_PRODUCAO { get; set; }
        public bool NFE_CONJUGADA { get; set; }
        public bool PERMITE_ZERAR_QUANTIDADE_VENDA { get; set; }
        public bool EMBUTIR_CUSTO_BENEF_VALOR_PRODUTO { get; set; }
        public bool EXIBIR_MEDIDAS_RELATORIO_NFE { get; set; }
        public bool CALCULA_ESTOQUE_RESERVA { get; set; }
        public string UNID_FEDERATIVA { get; set; }
        public bool LANCAR_MULTIPLOS_CHEQUES { get; set; }
        public int TIPO_TABELA_PRECO { get; set; }
        public string DESCRICAO_PADRAO_VENDA_GENERICO { get; set; }
        public bool EDITAR_DESCONTO_ITEM { get; set; }
        public bool EDITAR_VALORES_OBSERVACAO_INTERNA_PEDIDO { get; set; }
        public bool ADD_LINHAS_ORDEM_MEDICAO { get; set; }
        public bool CONFIRMA_ENDERECO_CRIAR_ORCAMENTO { get; set; }
        public bool BLOQUAR_LANCAMENTOS_NAO_AUTORIZADOS_CAIXINHA { get; set; }
        public bool EXIBIR_APENAS_SALDOS_OS { get; set; }
        public bool UTILIZA_VALOR_LIQ_PARCELA { get; set; }
        public bool LIMITA_DESCONTO_VENDEDOR { get; set; }
        public bool SEL_TIPO_PROD_INCLUSAO_VDA { get; set; }
        public bool PERMITE_ABRIR_MULTIPLAS_INSTANCIAS { get; set; }
        public bool CALCULAR_PESO_NFE_AUTOMATICAMENTE { get; set; }
        public bool EXIBE_COMPLEMENTO_ROMANEIO { get; set; }
        public bool AJUSTA_QTD_OS_APOS_EDITAR_PEDIDO { get; set; }
        public bool GERA_TICKET_WEB { get; set; }
        public bool DESCONTA_CREDITO_CLIENTE_GERAR_VENDA { get; set; }
        public bool DEFINE_DESCONTO_POR_PRODUTO { get; set; }
        public bool LOG_ALT_CUSTOS_ORCAMENTO { get; set; }
        public bool SALVAR_ORC_ANTES_RELATORIO { get; set; }
        public bool BLOQUEAR_AGENDAMENTO_VISITAS_COLABORADOR { get; set; }
        public bool ALTERAR_TRIBUTACAO_VENDA_NAO_CONTRIBUINTE { get; set; }
        public bool CALCULA_ACABAMENTO_SOBRE_VALOR_PEDRA { get; set; }
        public bool FINALIZA_PEDIDO_AO_EMITIR_ROMANEIO { get; set; }
        public bool TITULO_RT_MESMO_NRO_PEDIDO { get; set; }
        public bool EXECUTA_ROTINAS_VALIDACAO_FECHAR_SISTEMA { get; set; }
        public bool EXIBIR_ORCAMENTOS_DO_VENDEDOR_TELA_PEDIDOS { get; set; }
        public bool INCLUIR_DADOS_OBRA_NFE { get; set; }
        public bool PERMITE_BAIXA_DINHEIRO_MULTIPLOS_TITULARES { get; set; }
        public bool EQUALIZA_PARCELAS_PEDIDOS_AUTOMATICAMENTE { get; set; }
        public bool ATUALIZA_NOME_CLIENTE_HISTORICO_DOCUMENTOS { get; set; }
        public bool COPIAR_OBS_PEDIDO_PARA_OS { get; set; }
        public bool GERA_ETIQUETA_POR_PECA { get; set; }
        public bool ATUALIZA_PRECOS_ORCAMENTO { get; set; }
        public bool GERA_NUMERACAO_AUTOMATICO_ORCAMENTO { get; set; }
        public bool MANTER_PRECO_VENDA_APOS_ATUALIZAR_CUSTO { get; set; }
        public bool BAIXA_AUTOMATICA_PARCELAS_PEDIDO_REPOSICAO { get; set; }
        public bool CONTABILIZA_VALOR_REPOSICAO { get; set; }
        public bool VINCULA_BOLETO_PARCELA { get; set; }
        public bool BLOQUEIA_ESTOQUE_INSUFICIENTE { get; set; }
        public bool BLOQUEIA_GERACAO_OS_ESTOQUE_INSUFICIENTE { get; set; }
        public bool AJUSTA_NUMERACAO_NFE_AUTOMATICAMENTE { get; set; }
        public bool CONTABILIZA_TAXA_CARTAO { get; set; }
        public string NFE_VERSAO { get; set; }
        public string GMT { get; set; }
        public bool LISTA_ITENS_SOMENTE_COLOCACAO { get; set; }
        public string NOME_COMPUTADOR { get; set; }
        public bool PERMITE_ENCERRAR_PEDIDO_OS_ABERTA { get; set; }
        public bool EXIBE_BORDERO_AO_REPASSAR_CHEQUE { get; set; }
        public bool EXIBIR_ORCAMENTO_MODAL { get; set; }
        public int MODELO_DANFEC { get; set; }
        public bool OBRIGAR_CADASTRO_CPF_CLIENTE { get; set; }
        public bool SINCRONIZAR_ESTOQUE_CHAPAS_COM_MATERIAL { get; set; }
        public bool EXIBE_PROJETO_ORCAMENTO_OS { get; set; }
        public bool CADASTRA_UNICO_CPF_FORNECEDOR { get; set; }
        public bool DESTAQUE_IPI_VENDA { get; set; }
        public bool CADASTRA_UNICO_CPF_CLIENTE { get; set; }
        public bool INFO_FINANC_EXCLUIR_PEDIDO { get; set; }
        public bool LANCAR_PARCELAS_AUTOMATICAMENTE_CRIAR_NFE { get; set; }
        public bool EXIBIR_PARCELAMENTO_CARTAO_CREDITO { get; set; }
        public bool TRANSFORMA_ITENS_VENDA_M2 { get; set; }
        public bool GERA_SINTEGRA { get; set; }
        public bool EXIBE_COMPLEMENTO_OS { get; set; }
        public bool LANCAR_PARCELAS_NFE_FINANCEIRO { get; set; }
        public bool QUEBRA_RT_PARCELAS { get; set; }
        public bool GERA_RT_AUTOMATICAMENTE { get; set; }
        public bool EXIBE_COLOCACAO_TITULO_RELATORIO { get; set; }
        public bool CONTA_CONTABIL_POR_PRODUTO { get; set; }
        public bool CRIA_AUTOMATICAMENTE_LISTA_AMBIENTES { get; set; }
        public bool EXIBE_LINHAS_REL_OS { get; set; }
        public bool REL_COMISSAO_VENDA_POR_BAIXA { get; set; }
        public bool ADICIONA_JUROS_SOBRE_PRECOS { get; set; }
        public bool EXIBE_PRECO_PRODUTO_ROMANEIO_ENTREGA { get; set; }
        public bool EXIBE_COD_ITEM_REL_VENDA { get; set; }
        public bool GERA_PED_COM_ENDERECO_CLIENTE { get; set; }
        public bool GERA_PED_COM_CAD_CLIENTE { get; set; }
        public bool EXIBE_MSG_CONFIRM_RT { get; set; }
        public bool CONFIRMA_AGENDA_INSTALACAO_MEDICAO { get; set; }
        public bool REL_EXIBE_MEDIDAS_MILIMETROS { get; set; }
        public bool REL_ORCAMENTO_EXIBE_SERVICO { get; set; }
        public bool EXCLUI_PEDIDO_DEFINITIVO { get; set; }
        public bool GRAVA_LOG_ALTERACOES_DOCUMENTOS { get; set; }
        public bool CALCULA_RT_SOBRE_RT { get; set; }
        public bool PERMITE_ALTERAR_ACABAMENTOS { get; set; }
        public int NUMERO_CADASTRO_LOJA { get; set; }
        public string MODELO_ORCAMENTO_PEDIDO { get; set; }
        public string DDD { get; set; }
        public string PATH_BD_HABIL { get; set; }
        public string MAILBOX_EMPRESA_EMAIL { get; set; }
        public string MAILBOX_USUARIO { get; set; }
        public string MAILBOX_SENHA { get; set; }
        public string MAILBOX_SMTP { get; set; }
        public string MAILBOX_PORTA { get; set; }
        public string MAILBOX_SSL { get; set; }
        public bool PEDIDO_MESMO_NRO_ORCAMENTO { get; set; }
        public bool BUSCA_AO_DIGITAR { get; set; }
        public bool ATUALIZA_COT_MOEDA { get; set; }
        public bool ENVIA_ORCAMENTO_PDF { get; set; }
        public bool SIMULA_CUSTO_MATERIAL { get; set; }
        public bool EXIBE_IMAGENS_MOSTRUARIO { get; set; }
        public bool EXIBE_MENSAGEM_ESTOQUE_INSUFICIENTE { get; set; }
        public bool EMITE_OS_APOS_EMISSAO_PEDIDO { get; set; }
        public bool CONTABILIDADE_EXIBE_TITULOS_FUTUROS { get; set; }
        public bool UTILIZA_CARTEIRA_DCTOS { get; set; }
        public bool GERA_BOLETO_AUTOMATICAMENTE { get; set; }
        public bool RECEBE_VALORES_DIF_TOTAL_PARCELAS { get; set; }
        public bool CONTABILIZA_MOV_CARTEIRA { get; set; }
        public bool USA_CAIXA_CENTRAL { get; set; }
        public bool OTIMIZA_CONTROLES_NUMERICOS { get; set; }
        public bool ENVIA_EMAIL_WEB { get; set; }
        public bool ATUALIZA_TRIBUTOS_AUTOMATICO { get; set; }
        public bool ENVIA_MSG_ALT_CUSTO { get; set; }
        public decimal FATURAMENTO_MEDIO_MES { get; set; }
        public int CSOSN { get; set; }
        public decimal PERDA_ESTIMADA_ESTOQUE { get; set; }
        public string MSG_ENVIO_EMAIL_NFE { get; set; }
        public string NRO_ULT_LOTE_NFE { get; set; }
        public int AMBIENTE { get; set; }
        public string VersaoServidor { get; set; }
        public string DATA_ULT_BACKUP { get; set; }
        public string DIRETORIO_BACKUP { get; set; }
        public bool ENVIA_EMAIL_COPIA_DOCTOS { get; set; }
        public string TAXA_DE_JUROS { get; set; }
        public string PERC_VAL_ESTOQUE { get; set; }
        public string OBSERVACAO_PEDIDO_CLIENTE { get; set; }
        public string DIRETORIO_FILES { get; set; }
        /// <summary>
        /// Accumulates messages from SetParameter and UpdateParametro by plain concatenation. It is
        /// itself a public read/write property, so it sits in the reflection cache:
        /// SetParameter("Erro", ...) replaces it, and Atualiza passes it to UpdateParametro like
        /// any other parameter.
        /// </summary>
        public string Erro { get; set; }
        public bool UTILIZA_CUSTO_MEDIO { get; set; }
        public bool UTILIZA_MARKUP_PRECO_VENDA { get; set; }
        public bool CONSIDERAR_PERC_CONGELAMENTO_ENTRADAS_SAIDAS { get; set; }
        public bool UTILIZA_CUSTO_PRODUTOS_COMPOSICAO { get; set; }
        public bool BLOQUEIA_VENDAS_COM_ITENS_INATIVOS { get; set; }
        public string DATA_PROC_ROTINA { get; set; }
        public bool UTILIZAR_DADOS_CAD_CLIENTE_ORCAMENTO { get; set; }
        public bool NFCE_SINCRONO { get; set; }
        public bool NFE_SINCRONO { get; set; }
        #endregion  "Parametros do Sistema"

        /// <summary>
        /// Returns the shared cache, filling it on first use from GetType().GetProperties(). That
        /// call yields the public properties of the runtime type, so a derived class would add its
        /// own. Only properties with both a getter and a setter are kept, and every property
        /// declared here has both. Because of the Count check, a list emptied from outside is
        /// rebuilt on the next call.
        /// </summary>
        private List<PropertyInfo> GetProps()
        {
            // props starts out initialised, but this rebuilds it if it was ever set to null.
            if (props == null)
                props = new List<PropertyInfo>();
            if (props.Count == 0)
            {
                PropertyInfo[] p = GetType().GetProperties();
                foreach (PropertyInfo d in p)
                    if (d.CanRead && d.CanWrite)
                        props.Add(d);
            }
            return props;
        }

        /// <summary>
        /// Finds the property whose name equals nome ignoring case, converts valor to that
        /// property's type and assigns it. Example: SetParameter("tipo_sistema", "2") matches
        /// TIPO_SISTEMA, an int, so "2" goes through Fn.CInt before SetValue. A name with no
        /// matching property appends a not-found message to Erro. Any exception is caught and
        /// appended to Erro with the name, including one raised by a null nome inside the search.
        /// </summary>
        public void SetParameter(string nome, string valor)
        {
            try
            {
                // FindIndex returns the first match, and ToUpper on both sides makes the
                // comparison case-insensitive. The result is -1 when no cached property has that
                // name.
                int pos = GetProps().FindIndex(c => c.Name.ToUpper().Equals(nome.ToUpper()));
                if (pos != -1)
                {
                    // Indexes the props field directly, which the GetProps call just above has
                    // already filled.
                    PropertyInfo po = props[pos];

                    // The type checks are separate ifs, but a property has exactly one type, so at
                    // most one branch runs. A property of any other type is found yet left
                    // unchanged, and no error is recorded for it.
                    if (po.PropertyType == typeof(string))
                    {
                        po.SetValue(this, valor, null);
                    }

                    if (po.PropertyType == typeof(long))
                    {
                        long l = valor.CLong();
                        po.SetValue(this, l, null);
                    }

                    if (po.PropertyType == typeof(int))
                    {
                        int i = Fn.CInt(valor);
                        po.SetValue(this, i, null);
                    }

                    if (po.PropertyType == typeof(decimal))
                    {
                        decimal dec = Fn.CDec(valor, 9);
                        po.SetValue(this, dec, null);
                    }

                    if (po.PropertyType == typeof(bool))
                    {
                        bool bol = valor.CBool();
                        po.SetValue(this, bol, null);
                    }

                    // For a nullable DateTime property the incoming text is not used. The property
                    // is set to the current time only while it is still null; otherwise it is left
                    // alone.
                    if (po.PropertyType == typeof(DateTime?))
                    {
                        DateTime? dt = (DateTime?)po.GetValue(this, null);
                        if (dt == null)
                        {
                            dt = DateTime.Now;
                            if (po.CanWrite)
                                po.SetValue(this, dt, null);
                        }
                    }
                }
                else
                {
                    // Messages are appended with no separator, so two misses in a row produce one
                    // run-on string in Erro.
                    Erro = Erro + "Prop. Não Encontrado: " + nome;
                }
            }
            catch (Exception ex)
            {
                Erro = Erro + "Erro ao Definir Prop.: " + nome + ": " + ex.Message;
            }

        }

        /// <summary>
        /// Passes every cached property's current value to the two-argument UpdateParametro, in the
        /// order GetProperties returned them. The individual results are not checked, so a failure
        /// shows up only in Erro.
        /// </summary>
        public void Atualiza()
        {
            props = GetProps();
            foreach (PropertyInfo d in props)
                UpdateParametro(d.Name, d.GetValue(this, null));
        }

        /// <summary>
        /// Looks up one property by name ignoring case and forwards its current value. It returns
        /// true as soon as a name matches, whatever the forwarded call returns, and false when no
        /// property matches. This overload has no try block, so a null Parametro throws
        /// NullReferenceException from ToUpper.
        /// </summary>
        public bool UpdateParametro(string Parametro)
        {
            props = GetProps();
            foreach (PropertyInfo d in props)
                if (d.Name.ToUpper().Equals(Parametro.ToUpper()))
                {
                    UpdateParametro(d.Name, d.GetValue(this, null));
                    return true;
                }
            return false;
        }

        /// <summary>
        /// Returns false for a null or empty name and whenever an exception occurs, otherwise true.
        /// The name is only checked for emptiness and is not looked up in the cache. A null valor
        /// makes valor.GetType() throw; the exception is caught, recorded in Erro and reported as
        /// false.
        /// </summary>
        public bool UpdateParametro(string Parametro, object valor)
        {
            if (string.IsNullOrEmpty(Parametro))
                return false;
            try
            {
                // Makes sure the cache is filled. The second call can ignore GetProps' return
                // value because GetProps fills the props list in place.
                if (props == null)
                    props = GetProps();
                if (props.Count == 0)
                    GetProps();
                string valP = string.Empty;
                if (valor.GetType() == typeof(string))
                    valP = Fn.SetTexto(valor);
                if (valor.GetType() == typeof(long))
                    valP = Fn.SetTexto((long)valor);
                if (valor.GetType() == typeof(int))
                    valP = Fn.SetTexto((int)valor);
                if (valor.GetType() == typeof(decimal))
                    valP = ((decimal)valor).ToString("N9");
                if (valor.GetType() == typeof(bool))
                {
                    valP = (bool)valor ? "SIM" : "NÃO";
                }
                if (valor.GetType() == typeof(DateTime?))
                {
                    DateTime? da = (DateTime?)valor;
                    if (da != null)
                        valP = da.Value.ToString("dd/MM/yyyy");
                }
            }
            catch (Exception ex)
            {
                Erro = Erro + "Erro Atualizar Parametro: " + ex.Message;
                return false;
            }
            return true;
        }

    }
}
