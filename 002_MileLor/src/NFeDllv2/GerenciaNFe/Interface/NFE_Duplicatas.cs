/*
 * Represents one instalment (duplicata) of a sale, which can be filled from a DataRow through
 * FillDados. The payment type is stored as an int in tpPagamento and exposed as the
 * FormasPagamento enum through TipoPagamento. GetDescricaoPagamento turns either the stored type
 * or a given value into a display label. Enum members without a specific label fall back to their
 * enum name.
 */
using System;

namespace NFeDllv2.GerenciaNFe.Interface
{
    public class NFE_Duplicatas : ObjSave
    {
        public int Codigo { get; set; }
        public int idVenda { get; set; }
        public string stDuplicata { get; set; }
        public DateTime? dtVencimento { get; set; }
        public decimal vrDuplicata { get; set; }
        public int idParcelaPedido { get; set; }
        public int idDoctCarteira { get; set; }

        /// <summary>
        /// Integer backing store for TipoPagamento, defaulting to Dinheiro (1); TipoPagamento reads
        /// and writes only this field.
        /// </summary>
        public int tpPagamento = (int)FormasPagamento.Dinheiro;
        /// <summary>
        /// The casts do no range check, so storing 7 gives an enum value with no name, and its
        /// description becomes "7".
        /// </summary>
        public FormasPagamento TipoPagamento { get { return (FormasPagamento)this.tpPagamento; } set { this.tpPagamento = (int)value; } }

        #region Enums
        /// <summary>
        /// Formas de pagamento segundo a SEFAZ
        /// </summary>
        public enum FormasPagamento
        {
            /// <summary>
            /// Codes are explicit at 1, 10, 90 and 99, and the members between them count up from
            /// there: 1 to 5, 10 to 15, 90, 99. Adding a member in the middle of a run shifts the
            /// codes of the members after it.
            /// </summary>
            Dinheiro = 1,
            Cheque,
            CartaoCredito,
            CartaoDebito,
            CreditoLoja,
            ValeAlimentacao = 10,
            ValeRefeicao,
            ValePresente,
            ValeCombustivel,
            DuplicataMercantil,
            BoletoBancario,
            SemPagamento = 90,
            Outros = 99
        }
        #endregion

        #region Métodos Públicos

        /// <summary>
        /// Descrição da forma de pagamento.
        /// </summary>
        /// <returns>Descrição da forma de pagamento.</returns>
        public string GetDescricaoPagamento()
        {
            // Uses the current tpPagamento through the TipoPagamento cast.
            return GetDescricaoPagamento(this.TipoPagamento);
        }

        /// <summary>
        /// Descrição da forma de pagamento.
        /// </summary>
        /// <param name="tPag">Forma de pagamento</param>
        /// <returns>Descrição da forma de pagamento.</returns>
        public string GetDescricaoPagamento(FormasPagamento tPag)
        {

            // The labels here are fixed display texts. For example, BoletoBancario has no case and
            // returns "BoletoBancario" through the default branch, and SemPagamento returns
            // "SemPagamento".
            switch (tPag)
            {
                case FormasPagamento.Dinheiro:
                    return "A VISTA";

                case FormasPagamento.Cheque:
                    return "A PRAZO";

                case FormasPagamento.CartaoCredito:
                    return "Cartão Crédito";

                case FormasPagamento.CartaoDebito:
                    return "Cartão Débito";

                case FormasPagamento.CreditoLoja:
                    return "BOLETO";

                case FormasPagamento.ValeAlimentacao:
                    return "Vale Alimentação";

                case FormasPagamento.ValeRefeicao:
                    return "Vale Refeição";

                case FormasPagamento.ValePresente:
                    return "Vale Presente";

                case FormasPagamento.ValeCombustivel:
                    return "Vale Compustível";

                default:
                    return tPag.ToString();
            }
        }

        public void FillDados(System.Data.DataRow Linha)
        {
            // Copies the row's values into this instance through the inherited
            // TransferRowToStruct.
            this.TransferRowToStruct(this, Linha);
        }
        #endregion
    }
}
