/*
 * Holds the carrier's identity and address as public fields, each defaulting to 0 or an empty
 * string.
 */
namespace NFeDllv2.GerenciaNFe.Interface
{
    public class DadosTransportador
    {
        public int Codigo = 0;
        public string stCidade = string.Empty;
        public string stCnpj = string.Empty;
        public string stEndereco = string.Empty;
        public string stEstado = string.Empty;
        public string stIe = string.Empty;
        public string stRazaoSocial = string.Empty;
    }
}
