/*
 * Represents one line of a sale or quote: the product, quantity and unit, the environment, prices
 * and discounts, the item and product types, plus nested service lines and a list of measurements.
 * SetNullables makes sure the environment and both lists exist. ToString builds a readable label
 * from the quantity, the description and the codes, and GetMaiorMaterial picks the material that
 * covers the most area in the measurements.
 */
using Peldedex.ClassesApoio;
using System;
using System.Collections.Generic;
using System.Linq;


namespace Peldedex.Servicos.OrcamentoMarmoraria
{
    [Serializable]
    public class ItemVendaData : DataStruct
    {
        public ItemVendaData()
        {
            
        }

        public override void SetNullables()
        {
            base.SetNullables();
            if (Ambiente == null) Ambiente = new ObterListaService.DetalheData();
            if (Servicos == null) Servicos = new List<ItemVendaData>();
            if (Medidas == null) Medidas = new List<MedidaData>();
            // Only Ambiente is normalized here; entries in Servicos and Medidas are left as they
            // are, and GetMaiorMaterial normalizes the measurements itself.
            Ambiente.SetNullables();
        }

        public int Codigo { get; set; }
        public int CodigoReferencia { get; set; }
        public string Descricao { get; set; }
        public ObterListaService.DetalheData Ambiente { get; set; }
        public string Un { get; set; }
        public string Observacao { get; set; }
        public decimal Qtd { get; set; }
        public string QtdExibicao { get; set; }
        public decimal QtdM2 { get; set; }
        public string ArquivoProjeto { get; set; }
        public int CodProduto { get; set; }
        public TpItemVenda TipoItem { get; set; }
        public decimal VrTotalMaterialComRT { get; set; }
        public decimal VrTotalAcabamentoComRT { get; set; }
        public decimal VrTotalServicoComRT { get; set; }
        public decimal VrTotalProdRvdaComRT { get; set; }
        public decimal PercDesconto { get; set; }
        public decimal VrDesconto { get; set; }
        public decimal vrIpi { get; set; }
        public decimal vrUnit { get; set; }
        public decimal vrTotal { get; set; }
        public TpProduto TipoProduto { get; set; }
        public bool IsQtdDecimal
        {
            get;
            set;
        }

        public string FieldsToUpdate { get; set; }

        public override string ToString()
        {
            string retorno = string.Empty;
            // A preset display quantity takes precedence; otherwise the quantity is shown with two
            // decimals in the current culture, followed by the unit. Example: QtdExibicao "2 un",
            // Descricao "Pia", CodProduto 15 and Codigo 7 give "2 un - Pia (15) [7]".
            retorno = QtdExibicao;
            if (string.IsNullOrEmpty(retorno))
                retorno = Qtd.ToString("N2") + " " + Fn.SetTexto(Un);
            if (!string.IsNullOrEmpty(Descricao))
                retorno = retorno + " - " + Descricao;
            else
                retorno += " - Não Informado";
            // A zero code counts as absent and is left out of the label.
            if (CodProduto != 0)
                retorno = retorno + " (" + CodProduto.ToString() + ")";
            if (Codigo != 0)
                retorno = retorno + " [" + Codigo.ToString() + "]";
            return retorno;
        }

        public enum TpItemVenda
        {
            ProducaoInterna = 999,
            Servicos = 3,
            ProdParaRevenda = 2,
            Beneficiamento = 4,
            Acabamento = 5,
            Porcelanato = 6,
            Generico = 7,
            Chapas = 8
        }

        public enum TpProduto
        {
            Pedra = 1,
            ProdutoComposto = 2,
            ProdutoAlmoxarifado = 3,
            ProdParaRevenda = 4,
            ProdutoGenerico = 5,
            ProdutoProducao = 6,
            ServicoExterno = 7,
            Beneficiamento = 8,
            SubProdutoItem = 9,
            Ferramentas = 10,
            Porcelanato = 11,
            Veiculo = 12,
            Acessorio = 13
        }

        public List<ItemVendaData> Servicos { get; set; }

        public List<MedidaData> Medidas { get; set; }

        public void AdicionaMedida(MedidaData medida)
        {
            // Creates the list on first use, so adding works even before SetNullables has run.
            if (Medidas == null) Medidas = new List<MedidaData>();
            Medidas.Add(medida);
        }

        /// <summary>
        /// Returns the product code when there are no measurements, and the shared material code
        /// when there is one measurement or all measurements share a code. Otherwise it returns the
        /// material with the largest total area in square meters.
        /// </summary>
        public int GetMaiorMaterial()
        {
            if (Medidas == null) Medidas = new List<MedidaData>();

            if (Medidas.Count == 0)
                return CodProduto;

            bool diferente = false;
            int codigo = 0;
            
            foreach (MedidaData m in Medidas)
            {
                // Normalizing each measurement first makes sure Material is not null for the
                // comparisons and sums below.
                m.SetNullables();
                m.Material.SetNullables();
                if (codigo == 0) codigo = m.Material.CodMaterial;
                // codigo keeps the first non-zero material code; any later measurement with a
                // different code, including zero, marks the list as mixed.
                if (codigo != 0 && !(codigo == m.Material.CodMaterial))
                    diferente = true;
            }
            if (Medidas.Count == 1)
                return Medidas[0].Material.CodMaterial;
            if (diferente == false)
                return Medidas[0].Material.CodMaterial;

            // Scratch MedidaData objects group the measurements by material, with Codigo holding
            // the material code and Comp the summed QtdTotalM2.
            var lListaMateriais = new List<MedidaData>();
            foreach (var item in Medidas)
            {
                var lIndex = lListaMateriais.FindIndex(c => c.Codigo.Equals(item.Material.CodMaterial));
                if (lIndex == -1)
                {
                    lListaMateriais.Add(new MedidaData()
                    {
                        Codigo = item.Material.CodMaterial,
                        Comp = item.QtdTotalM2
                    });
                }
                else
                {
                    lListaMateriais[lIndex].Comp += item.QtdTotalM2;
                }
            }
            // Example: A 1.2, B 0.8 and A 0.5 give totals of A 1.7 and B 0.8, so A is returned.
            // OrderByDescending is stable, so on a tie the material seen first wins.
            lListaMateriais = lListaMateriais.OrderByDescending(c => c.Comp).ToList();
            return lListaMateriais[0].Codigo;
        }

    }
}
