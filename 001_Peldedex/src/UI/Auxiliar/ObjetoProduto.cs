/*
 * Plain holder for a product's code, reference code, position index, three descriptions and a
 * note. The parameterless constructor zeroes the numbers and empties every string; the other takes
 * Codigo and Descricao from its arguments and sets the rest the same way.
 */
namespace Peldedex.UI.Auxiliar
{
    public class ObjetoProduto
    {
        /// <summary>
        /// Backing field for Indice, starting at 0.
        /// </summary>
        private int _indice = 0;

        public int Indice
        {
            get { return _indice; }
            set { _indice = value; }
        }

        public ObjetoProduto()
        {
            Codigo = 0;
            CodReferencia = 0;
            Indice = 0;
            Descricao = string.Empty;
            Descricao2 = string.Empty;
            Descricao3 = string.Empty;
            Observacao = string.Empty;
        }

        public ObjetoProduto(int codigo, string desc)
        {
            Indice = 0;
            CodReferencia = 0;
            Codigo = codigo;
            // Stored as given, so a null desc leaves Descricao null.
            Descricao = desc;
            Descricao2 = string.Empty;
            Descricao3 = string.Empty;
            Observacao = string.Empty;
        }

        public int Codigo
        {
            get;
            set;
        }

        public int CodReferencia
        {
            get;
            set;
        }

        public string Descricao
        {
            get;
            set;
        }

        public string Descricao2
        {
            get;
            set;
        }

        public string Observacao
        {
            get;
            set;
        }

        public string Descricao3
        {
            get;
            set;
        }
    }

}
