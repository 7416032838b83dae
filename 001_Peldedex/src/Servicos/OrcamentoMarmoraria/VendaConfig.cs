/*
 * Carries one sale-document request and its reply: the action to perform, the user and sale
 * hashes, and the nested address, item, attachment, detail and list objects of the document.
 * SetNullables replaces each null nested object or list with an empty instance, then calls
 * SetNullables on the nested objects so they clear their own nulls. This lets code that consumes a
 * deserialized reply read the top-level members without null checks. TpAcao lists the actions,
 * each with a fixed integer code.
 */
using Peldedex.ClassesApoio;
using System;
using System.Collections.Generic;
using Peldedex.Servicos.Agenda;

namespace Peldedex.Servicos.OrcamentoMarmoraria
{
    [Serializable()]
    public class VendaConfig : DataStruct
    {
        /// <summary>
        /// Leaves every reference property null. Callers run SetNullables before reading them, as
        /// AcoesService does on each reply.
        /// </summary>
        public VendaConfig() {}

        /// <summary>
        /// A new instance has Acao None (0), which EventosService.ExecutaAcao refuses to send.
        /// </summary>
        public TpAcao Acao { get; set; }
        public String Erro { get; set; }
        public String userHash { get; set; }
        public String Hash { get; set; }
        public String Localiza { get; set; }
        public String FieldsToUpdate { get; set; }
        public List<AgendaData.Anexo> Anexos { get; set; }
        public List<ItemVendaData> Itens{ get; set; }
        public Endereco DadosCliente { get; set; }
        public Endereco DadosObra { get; set; }
        public ObterListaService.DetalheData Vendedor { get; set; }
        public List<DetalheRT> Arquitetos { get; set; }
        public List<DocumentoVenda> Documentos { get; set; }
        public List<ObterListaService.DetalheData> Dados { get; set; }
        public ObterListaService.DetalheData Tabela { get; set; }
        public DocumentoVenda Detalhe { get; set; }
        public ObterListaService.DetalheData Empresa { get; set; }
        public string NroDocumento { get; set; }
        /// <summary>
        /// DateTime is a value type, so SetNullables has nothing to fill here, and a new instance
        /// holds DateTime.MinValue.
        /// </summary>
        public DateTime DataCriacao { get; set; }
        public string NroRevisao { get; set; }
        public ObterListaService.DetalheData CondPagamento { get; set; }
        public ObterListaService.DetalheData PrazoEntrega { get; set; }
        public String Observacao { get; set; }
        public String ObservacaoMedicao { get; set; }
        /// <summary>
        /// Value-type properties such as this one, IsVendaDireta and Tipo start at zero or false,
        /// and SetNullables does not touch them.
        /// </summary>
        public Decimal ValorTotalDocumento { get; set; }
        public String txtReferencia { get; set; }
        public Boolean IsVendaDireta { get; set; }
        public Int32 Tipo { get; set; }

        public override void SetNullables()
        {
            // The base call runs first. This override then sets no string property and covers only
            // the object and list properties below.
            base.SetNullables();
            if (this.Itens == null)
                this.Itens = new List<ItemVendaData>();
            if (this.Anexos == null)
                this.Anexos = new List<AgendaData.Anexo>();
            if (this.DadosCliente == null)
                this.DadosCliente = new Endereco();
            if (this.DadosObra == null)
                this.DadosObra = new Endereco();
            if (this.Tabela == null)
                this.Tabela = new ObterListaService.DetalheData();
            if (this.Arquitetos == null)
                this.Arquitetos = new List<DetalheRT>();
            if (this.Vendedor == null)
                this.Vendedor = new ObterListaService.DetalheData();
            if (this.Documentos == null)
                this.Documentos = new List<DocumentoVenda>();
            if (this.Dados == null)
                this.Dados = new List<ObterListaService.DetalheData>();
            if (this.Empresa == null)
                this.Empresa = new ObterListaService.DetalheData();
            if (this.CondPagamento == null)
                this.CondPagamento = new ObterListaService.DetalheData();
            if (this.Detalhe == null)
                this.Detalhe = new DocumentoVenda();
            if (this.PrazoEntrega == null)
                this.PrazoEntrega = new ObterListaService.DetalheData();
            // The nested calls come after all creation so that each object, whether new or
            // deserialized, clears its own nulls. The elements inside Itens, Anexos, Arquitetos,
            // Documentos and Dados are not visited.
            this.DadosObra.SetNullables();
            this.DadosCliente.SetNullables();
            this.Tabela.SetNullables();
            this.Vendedor.SetNullables();
            this.Empresa.SetNullables();
            this.CondPagamento.SetNullables();
            this.Detalhe.SetNullables();
            this.PrazoEntrega.SetNullables();
        }

        public enum TpAcao : int
        {
            /// <summary>
            /// The values are set explicitly. Renumbering a member changes the integer stored in
            /// Acao for that name.
            /// </summary>
            None = 0,
            ConsultarDocumento = 1,
            CriarDocumento = 2,
            SalvarDocumento = 3,
            ExcluirDocumento = 4,
            RevisaoDocumento = 5,
            CopiarDocumento = 6,
            VisualizarRelatorio = 7,
            AlterarTabela = 8,
            ListarTabelas = 9,
            CarregarImagem = 10,
            ExcluirImagem = 11,
            DownloadImagem = 12,
            ObterAnexos = 13,
            ObterDetalheItem = 14,
            ObterDetalheServico = 15,
            ListarAmbientes = 16,
            CriarAmbiente = 17,
            ExcluirAmbiente = 18,
            CriarItem = 19,
            CriarServico = 20,
            SalvarItem = 21,
            SalvarServico = 22,
            ExcluirItem = 23,
            ExcluirServico = 24,
            ListarItens = 25,
            ListarModelos = 26,
            CriarItemDeModelo = 27,
            ListarProdutos = 28,
            LocalizarEndereco = 29,
            LocalizarEmpresa = 30,
            LocalizarOrcamento = 31,
            LocalizarPedido = 32,
            LocalizarOrcamentoPedido = 33,
            AdicionarRT = 34,
            AlterarRT = 35,
            ExcluirRT = 36,
            RemoveCache = 37,
            DetalheItemVenda = 38,
            AdicionarMedidas = 39,
            ExcluirMedidas = 40,
            EditarMedidas = 41,
            AlteraDadosCliente = 42,
            AlteraDadosObra = 43,
            ObterDadosCliente = 44,
            UltimosOrcamentos = 45,
            UltimosPedidos = 46,
            ListaRT = 47,
            ConsultarDocumentoCache = 48,
            ConsultarDocumentoCapa = 49,
            AlterarPercDesconto = 50,
            AlterarValorDesconto = 51,
            EnviarEmail = 52,
            AlterarMaterial = 53,
            CopiarItem = 54,
            SetMedidas = 55,
            SalvarCadastroCliente = 56
        }
    }
}
