using Peldedex.ClassesApoio;
using Peldedex.Servicos;
using System;
using System.Text;

namespace Peldedex
{
    /// <summary>
    /// Objeto de classe representativa da base de dados no arquivo de dados da empresa
    /// </summary>
    [Serializable]
    public class Empresa : DataStruct
    {
        /// <summary>
        /// Standard is 0 and is what VersaoSistema holds when it is not set. The order matters if
        /// the value travels as a number.
        /// </summary>
        public enum TpVersao { Standard, Completa, Premium}

        #region Construtores
        /// <summary>
        /// Objeto de acesso da Empresa
        /// </summary>
        public Empresa() { }

        #endregion

        #region Interface
        /// <summary>
        /// Código Primário da Empresa
        /// </summary>
        public int Codigo { get; set; }

        /// <summary>
        /// Nome Fantasia da Empresa
        /// </summary>
        public string Fantasia { get; set; }

        /// <summary>
        /// Razão Social da Empresa
        /// </summary>
        public string RazaoSocial { get; set; }

        /// <summary>
        /// Número do Cnpj 
        /// </summary>
        public string Cnpj { get; set; }

        /// <summary>
        /// Telefone de Contato
        /// </summary>
        public string Telefone { get; set; }

        /// <summary>
        /// Telefone de Contato Secundário
        /// </summary>
        public string Telefone1 { get; set; }

        /// <summary>
        /// Número do Fax de Contato
        /// </summary>
        public string Fax { get; set; }

        /// <summary>
        /// CEP do Endereço da Empresa
        /// </summary>
        public string Cep { get; set; }

        /// <summary>
        /// Logradouro (Rua, Av,..) do Endereço da Empresa
        /// </summary>
        public string Rua { get; set; }

        /// <summary>
        /// Número do Logradouro do Endereço da Empresa
        /// </summary>
        public string Numero { get; set; }

        /// <summary>
        /// Conteúdo do Complemento do Endereço da Empresa
        /// </summary>
        public string Compl { get; set; }

        /// <summary>
        /// Bairro do Endereço da Empresa
        /// </summary>
        public string Bairro { get; set; }

        /// <summary>
        /// Cidade do Endereço da Empresa
        /// </summary>
        public string Cidade { get; set; }

        /// <summary>
        /// UF do Endereço da Empresa
        /// </summary>
        public string UF { get; set; }

        /// <summary>
        /// Contato da Empresa
        /// </summary>
        public string Contato { get; set; }

        /// <summary>
        /// Email da Empresa
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// Data de Cadastro na Peldedex
        /// </summary>
        public DateTime DataCadastro { get; set; }

        /// <summary>
        /// Indica se a empresa está bloqueada no Servidor
        /// </summary>
        public bool Bloqueado { get; set; }

        /// <summary>
        /// Tipo de Aplicação da Empresa
        /// </summary>
        public TipoAplicacao TipoAplicacao { get; set; }

        /// <summary>
        /// Propriedade Virtual para Uso em Relatórios
        /// </summary>
        public string DescTipoAplicacao
        {
            // This gives the enum member name, or the bare number for a value the enum does not
            // define.
            get { return TipoAplicacao.ToString(); }
        }

        /// <summary>
        /// Data de Validade da Chave de Ativação Y-m-d
        /// </summary>
        public DateTime? DataValidadeChave { get; set; }
        
        /// <summary>
        /// CNPJ da Empresa Limpo p/Relatórios
        /// </summary>
        public string EmpresaCNPJClear { get; set; }

        /// <summary>
        /// Propriedade Virtual com função de Identificador
        /// </summary>
        public int IdCliente
        {
            get
            {
                // This is always the same as Codigo and is read-only.
                return Codigo; // Identificador do Cliente em Formato Inteiro        
            }
        }

        /// <summary>
        /// Chave de Acesso ao Sistema
        /// </summary>
        public string ChaveAcesso { get; set; }

        /// <summary>
        /// Variável com Nome do banco de Dados da Empresa
        /// </summary>
        public string DbName { get; set; }

        /// <summary>
        /// Login do Usuário de Acesso ao Banco de Dados da Empresa
        /// </summary>
        public string DbLogin { get; set; }

        /// <summary>
        /// Senha do Usuário de Acesso ao Banco de Dados da Empresa
        /// </summary>
        public string DbPass { get; set; }

        /// <summary>
        /// Credencial de Acesso ao Banco de Dados da Empresa
        /// </summary>
        public string strConexaoCloud { get; set; }

        /// <summary>
        /// Código do Usuário Procedimento de Cadastro de Empresa Sistema Web
        /// </summary>
        public int codUserProprietario { get; set; }

        /// <summary>
        /// Conteúdo da Mensagem de Erro
        /// </summary>
        public string Erro { get; set; }

        public TpVersao VersaoSistema { get; set; }

        /// <summary>
        /// On any failure this returns an Empresa with Erro filled in, never null.
        /// </summary>
        public static Empresa GetEmpresa(int empresaID)
        {
            Empresa emp = new Empresa();
            var svc = new ConsultaEmpresa(empresaID);
            // The company id goes straight into the query string. Timeouts here are set to 8,
            // against 10 for the credential requests.
            ServerRequest req = new ServerRequest(svc);
            req.Encode = Encoding.UTF8;
            req.SetTimeOut(8);
            string json = req.GetJsonResponse();
            // An empty response means the request failed, and the request's error text is kept.
            if (json.Length == 0)
            {
                emp.Erro = req.Erro;
            }
            else {
                try
                {
                    emp = Newtonsoft.Json.JsonConvert.DeserializeObject<Empresa>(json);
                }
                catch (Exception ex)
                {
                    // When deserialisation throws, the blank instance created above is returned
                    // with the message.
                    emp.Erro = ex.Message;
                }
            }
            // A JSON body of "null" leaves emp null, so it is replaced with a fresh instance
            // carrying a fixed message.
            if (emp == null)
            {
                emp = new Empresa();
                emp.Erro = "Não Foi Possível Criar o Objeto";
            }
            // The name fallbacks below read Length without null checks, so this must run first.
            emp.SetNullables();
            // Each name is filled from the other when it is blank. When both are blank, both stay
            // blank.
            if (emp.RazaoSocial.Length == 0)
                emp.RazaoSocial = emp.Fantasia;
            if (emp.Fantasia.Length == 0)
                emp.Fantasia = emp.RazaoSocial;
            return emp;
        }

        #endregion

        #region Pulic Methods
        /// <summary>
        /// Converte os dados da interface em texto String
        /// </summary>
        /// <returns>Código + Nome da Empresa</returns>
        public override string ToString()
        {
            // For example, Codigo 7 and RazaoSocial "Loja" give "7 - Loja".
            return Codigo.ToString() + " - " + RazaoSocial;
        }
        #endregion
    }
}
