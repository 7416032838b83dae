/*
 * Describes a product import. ImportaProdutosConfig holds the column mapping, a default product,
 * the intended operation, the product type as text and the product rows, with ColunaInfo,
 * OperacaoInfo and DetalheProduto as its parts. Columns are identified by their Data key without
 * regard to case, and products by code or else by description; AddColuna and the Equals overrides
 * rely on these rules. SetNullables fills absent members with empty objects, and GetColunaInfo
 * needs Colunas to exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Peldedex.ClassesApoio;

namespace Peldedex.Servicos
{
    [Serializable]
    public class ImportaProdutosConfig : DataStruct
    {
        public enum TpProduto
        {
            None = 0,
            Pedra = 1,
            ProdutoComposto = 2,
            ProdutoAlmoxarifado = 3,
            ProdParaRevenda = 4,
            ProdutoProducao = 6,
            ServicoExterno = 7,
            Beneficiamento = 8,
            Ferramentas = 10,
            Porcelanato = 11,
            Veiculo = 12
        }

        public ImportaProdutosConfig()
            : base()
        {

        }

        public string Erro { get; set; }
        public string userHash { get; set; }
        public OperacaoInfo Operacao { get; set; }
        public DetalheProduto ProdutoPadrao { get; set; }
        public List<ColunaInfo> Colunas { get; set; }
        /// <summary>
        /// Kept as text; GetTipoProduto converts it and falls back to None.
        /// </summary>
        public string TipoProduto { get; set; }
        public List<DetalheProduto> Lista { get; set; }
        public string JsonData { get; set; }

        /// <summary>
        /// Looks up a column by Data, ignoring case, and returns the stored instance itself after
        /// normalizing it, so changes to the result affect the list. When nothing matches, a fresh
        /// blank column is returned rather than null. Colunas must not be null.
        /// </summary>
        public ColunaInfo GetColunaInfo(string data)
        {
            var c = new ColunaInfo();
            foreach (var j in this.Colunas)
            {
                if (j.Data.ToUpper().Equals(data.ToUpper()))
                {
                    c = j;
                    c.SetNullables();
                    return c;
                }
            }

            c = new ColunaInfo();
            c.SetNullables();

            return c;
        }

        /// <summary>
        /// Adds a column, or replaces the one with the same Data key. Columns whose Data is empty
        /// are dropped. Contains and FindIndex both use ColunaInfo.Equals, which compares
        /// upper-cased Data. So adding "preco" while "PRECO" is present overwrites that entry in
        /// its position instead of adding a second one.
        /// </summary>
        public void AddColuna(ColunaInfo col)
        {
            if (this.Colunas == null)
                this.Colunas = new List<ColunaInfo>();

            if (Fn.SetTexto(col.Data).Length == 0)
                return;

            if (this.Colunas.Count == 0)
            {
                this.Colunas.Add(col);
            }
            else if (!this.Colunas.Contains(col))
            {
                this.Colunas.Add(col);
            }
            else
            {
                var index = this.Colunas.FindIndex(c => c.Equals(col));
                if (index != -1)
                    this.Colunas[index] = col;
            }
        }

        /// <summary>
        /// Converts TipoProduto through Fn.GetEnumerador; any exception during the conversion
        /// yields None.
        /// </summary>
        public ImportaProdutosConfig.TpProduto GetTipoProduto()
        {
            ImportaProdutosConfig.TpProduto t = ImportaProdutosConfig.TpProduto.None;

            try
            {
                t = (ImportaProdutosConfig.TpProduto)Fn.GetEnumerador<ImportaProdutosConfig.TpProduto>(TipoProduto);
            }
            catch (Exception e)
            {
                t = ImportaProdutosConfig.TpProduto.None;
            }


            return t;
        }

        /// <summary>
        /// Creates missing lists and sub-objects, then normalizes each column, the operation and
        /// the default product. Rows in Lista are created as an empty list when absent but are not
        /// visited one by one.
        /// </summary>
        public override void SetNullables()
        {
            base.SetNullables();

            if (this.Colunas == null)
                this.Colunas = new List<ColunaInfo>();

            if (this.Lista == null)
                this.Lista = new List<DetalheProduto>();

            foreach (var d in this.Colunas)
                d.SetNullables();

            if (this.Operacao == null)
                this.Operacao = new OperacaoInfo();

            this.Operacao.SetNullables();

            if (this.ProdutoPadrao == null)
                this.ProdutoPadrao = new DetalheProduto();

            this.ProdutoPadrao.SetNullables();
        }

        #region Classes de Suporte
        [Serializable]
        public class DetalheProduto : DataStruct
        {
            /// <summary>
            /// Per-row import outcome; xStatus shows None as an empty string.
            /// </summary>
            public enum TpStatus
            {
                None,
                Importado,
                Erro
            }

            public DetalheProduto()
                : base()
            {

            }

            public int Filial { get; set; }
            public ImportaProdutosConfig.TpProduto Tipo { get; set; }
            public string xTipo { get { return this.Tipo.ToString(); } }
            public int Cod { get; set; }
            public string xDesc { get; set; }
            public string xUnid { get; set; }
            /// <summary>
            /// Category as a code-and-description pair from the list service; SetNullables replaces
            /// a null one with a blank item.
            /// </summary>
            public ObterListaService.DetalheData xCat { get; set; }
            public decimal CustoUn { get; set; }
            public decimal Margem { get; set; }
            public decimal PrecoUn { get; set; }
            public decimal EstoqueUn { get; set; }
            public string xNCM { get; set; }
            public string xEAN { get; set; }
            public decimal EstoquePadrao { get; set; }
            public decimal PercReposicao { get; set; }
            public string Moeda { get; set; }
            public decimal Peso { get; set; }
            public string Marca { get; set; }
            public TpStatus cStatus { get; set; }
            public string xStatus
            {
                get
                {
                    return this.cStatus == TpStatus.None ? string.Empty : this.cStatus.ToString();
                }
            }

            public string Erro { get; set; }

            public override void SetNullables()
            {
                base.SetNullables();

                if (this.xCat == null)
                    this.xCat = new ObterListaService.DetalheData();

                this.xCat.SetNullables();
            }


            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            /// <summary>
            /// Two products match by Cod when both codes are non-zero. Otherwise they match by
            /// description, trimmed and compared without case, and never when either description is
            /// empty. For example, Cod 0 "Granito " and Cod 7 "granito" are equal, while Cod 3 and
            /// Cod 7 are not, whatever their descriptions. Any other object is compared by its
            /// ToString against the description.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (obj == null)
                    return false;
                else if (obj is DetalheProduto)
                {
                    var p = (DetalheProduto)obj;

                    if (p.Cod != 0 && this.Cod != 0)
                        return p.Cod.Equals(this.Cod);
                    else if (string.IsNullOrEmpty(this.xDesc) || string.IsNullOrEmpty(p.xDesc))
                        return false;
                    else
                        return Fn.SetTexto(this.xDesc).ToUpper().Trim().Equals(Fn.SetTexto(p.xDesc).ToUpper().Trim());

                }
                else
                    return Fn.SetTexto(this.xDesc).ToUpper().Trim().Equals(Fn.SetTexto(obj.ToString()).ToUpper().Trim());
            }

            /// <summary>
            /// Display form such as "12 - Granito".
            /// </summary>
            public override string ToString()
            {
                return this.Cod.ToString() + " - " + Fn.SetTexto(this.xDesc);
            }
        }
        #endregion
    }

    [Serializable]
    public class OperacaoInfo : DataStruct
    {
        public OperacaoInfo()
        {
            this.Tipo = TpOperacao.None;
        }
        public enum TpOperacao
        {
            None,
            Criar,
            Atualizar,
            Excluir
        }
        public TpOperacao Tipo { get; set; }
        /// <summary>
        /// Read-only name of Tipo, for example "Criar".
        /// </summary>
        public string xTipo { get { return this.Tipo.ToString(); } }
    }

    [Serializable]
    public class ColunaInfo : DataStruct
    {
        public ColunaInfo()
        {

        }

        public string Nome { get; set; }
        public string Data { get; set; }
        public bool Importa { get; set; }


        /// <summary>
        /// Equal when the upper-cased Data keys match, so column identity ignores Nome and Importa.
        /// A non-column object is upper-cased and compared with this key.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            else if (obj is ColunaInfo)
            {
                return ((ColunaInfo)obj).ToString().Equals(this.ToString());
            }
            else
                return obj.ToString().ToUpper().Equals(this.ToString());
        }


        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        /// <summary>
        /// Upper-cased Data; this is the key used by Equals and by AddColuna's duplicate check.
        /// </summary>
        public override string ToString()
        {
            return Fn.SetTexto(this.Data).ToUpper();
        }
    }
}
