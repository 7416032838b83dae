using Peldedex.Servicos;

namespace Peldedex.UI.Importacao
{

    /// <summary>
    /// Margin import screen: unlike the cost screen, it keeps the table selector visible.
    /// </summary>
    public class uiImportaMargem : uiImportaTabelaPrecos
    {
        public uiImportaMargem() : base(ImportaPrecoCustoConfig.TpAcao.AtualizarMargem)
        {
            Name = "uiImportaMargem";
            // Fixes the action to margin update; the price table is replaced by an empty one
            // below.
            Servico.Config.Acao = ImportaPrecoCustoConfig.TpAcao.AtualizarMargem;
            Servico.Config.TabelaPreco = new ObterListaService.DetalheData(); // limpa a tabela de precos (desnecessária nesse caso)
            Servico.Config.TabelaPreco.Descricao = ""; // limpa a descrição da tabela (desnecessária nesse caso)
            OcultarColunas();
            Text = "Importar Margem de Produtos";
        }
    }
}
