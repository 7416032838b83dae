/*
 * Holds the recipient's data for a document as public fields with defaults, mostly empty strings.
 * The only logic is IsEstrangeiro, which treats country code 1058 as domestic.
 */
namespace NFeDllv2.GerenciaNFe.Interface
{
    public class DadosDestinatario
    {
        public int Codigo = 0;
        public bool PossuiDestinatario = true;
        public string nrEndereco = string.Empty;
        public string nrMunicipio = string.Empty;
        /// <summary>
        /// Country code defaults to 1058, the value IsEstrangeiro treats as not foreign.
        /// </summary>
        public int nrPais = 1058;
        public int indIEDest = 9;
        public string stBairro = string.Empty;
        public string stCep = string.Empty;
        public string stCidade = string.Empty;
        public string stCnpj = string.Empty;
        public string stEmail = string.Empty;
        public string stComplemento = string.Empty;
        public string stEndereco = string.Empty;
        public string stEstado = string.Empty;
        public string stIe = string.Empty;
        public string stPais = string.Empty;
        public string stRazaoSocial = string.Empty;
        public string stTelefone = string.Empty;
        public bool flDesoneracao = false;
        public int idMotivoDesoneracao = 0;

        /// <summary>
        /// Informa se o Destinatário é estrangeiro.
        /// </summary>
        public bool IsEstrangeiro
        {
            get
            {
                // Reading the property changes state: a country code of 0 is overwritten with 1058
                // in the field, so later reads of nrPais see 1058.
                if (this.nrPais == 0)
                    this.nrPais = 1058;

                // For example, nrPais 0 becomes 1058 and gives false, while any other nonzero
                // code, such as 249, gives true.
                if (this.nrPais != 1058)
                    return true;
                else
                    return false;
            }
        }
    }
}
