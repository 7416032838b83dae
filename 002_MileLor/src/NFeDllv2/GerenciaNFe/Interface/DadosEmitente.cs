/*
 * Holds the issuer's data as public fields with defaults. Besides identity and address, it carries
 * the Simples Nacional flags and the CRT value.
 */
namespace NFeDllv2.GerenciaNFe.Interface
{
    public class DadosEmitente
    {
        public int Codigo = 0;
        public string nrMunicipio = string.Empty;
        public string stCnpj = string.Empty;
        public string stRazaoSocial = string.Empty;
        public string stNomeFantasia = string.Empty;
        public string stEndereco = string.Empty;
        public string nrEndereco = string.Empty;
        public string stComplemento = string.Empty;
        public string stBairro = string.Empty;
        public string stCidade = string.Empty;
        public string stEstado = string.Empty;
        public string stCep = string.Empty;
        public int nrPais = 1058;
        public string stPais = string.Empty;
        public string stIe = string.Empty;
        public string nrUF = string.Empty;
        public string nrNFe = string.Empty;
        public string Telefone = string.Empty;
        public string stIm = string.Empty;
        public string stCnaeFiscal = string.Empty;
        /// <summary>
        /// Together with flSimplesNacionalExcesso, this decides in NFE_Produtos.ExibecEST whether
        /// the CSOSN or the CST is checked. The CSOSN is used only when this flag is true and the
        /// excess flag is false.
        /// </summary>
        public bool flSimplesNacional = true;
        public bool flSimplesNacionalExcesso = false;

        /// <summary>
        /// Valor atual do CRT.
        /// </summary>
        public string TipoCRT = "1";
    }
}
