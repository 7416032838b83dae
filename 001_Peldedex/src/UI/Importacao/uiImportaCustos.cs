using Peldedex.Servicos;

namespace Peldedex.UI.Importacao
{

    /// <summary>
    /// Cost import screen: reuses the price-table import with the action fixed to cost update and
    /// the table selector hidden.
    /// </summary>
    public class uiImportaCustos : uiImportaTabelaPrecos
    {
        public uiImportaCustos() : base(ImportaPrecoCustoConfig.TpAcao.AtualizarCusto)
        {
            Name = "uiImportaCustos";
            // Set before hiding columns, since the inherited screen is reconfigured afterwards for
            // this action.
            Servico.Config.Acao = ImportaPrecoCustoConfig.TpAcao.AtualizarCusto;
            Servico.Config.TabelaPreco = new ObterListaService.DetalheData(); // limpa a tabela de precos (desnecessária nesse caso)
            Servico.Config.TabelaPreco.Descricao = ""; // limpa a descrição da tabela (desnecessária nesse caso)
            ExibeTabelaPrecos(false);
            OcultarColunas();
            Text = "Importar Custos de Produtos";
        }
    }
}
