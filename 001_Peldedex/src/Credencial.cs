using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using Peldedex.ClassesApoio;
using Peldedex.Servicos;

namespace Peldedex
{
    /// <summary>
    /// Estrutura de Dados de Negócio da Credencial de acesso do Sistema
    /// Objeto de Dados do Servidor Web
    /// </summary>
    [Serializable]
    public class Credencial : DataStruct
    {
        /// <summary>
        /// Newtonsoft.Json writes enums as their numbers by default, so these values form part of
        /// the server exchange. LoginInterno is 6 and ConfirmaLoginInterno is set to 8, which skips
        /// 7. Everything after it follows on from 8, so AutenticaAcesso is 9 and ConsultarEmail is
        /// 14. Reordering or inserting members changes what the server receives.
        /// </summary>
        public enum TpAcao
        {
            None,
            Login,
            SolicitaSenha,
            SolicitaCadastro,
            ConfirmaSenha,
            ConfirmaCadastro,
            LoginInterno,
            ConfirmaLoginInterno = 8,
            AutenticaAcesso,
            SalvarUsuario,
            ExcluirUsuario,
            CriarUsuario,
            GerarHash,
            GerarHashTemporaria,
            ConsultarEmail
        }

        /// <summary>
        /// UsuarioTeste is 0, so it is also what a JSON payload gets when it has no Situacao field.
        /// </summary>
        public enum TpSituacao
        {
            UsuarioTeste,
            UsuarioAtivo,
            UsuarioBloqueado,
            OutroUsuarioCadastrado,
            UsuarioTesteEmailEnviado
        }

        #region Construtores
        /// <summary>
        /// SetNullables runs before the defaults are set, so Acao and Situacao always start as None
        /// and UsuarioTeste.
        /// </summary>
        public Credencial()
            : base() {
            SetNullables();
            Acao = TpAcao.None;
            Situacao = TpSituacao.UsuarioTeste;
        }
        #endregion

        #region Interface
        /// <summary>
        /// Código Primário do Usuário (Online)
        /// </summary>
        public int Codigo { get; set; }
        /// <summary>
        /// Código Primário do Usuário (Interno Empresa + Codigo Web)
        /// </summary>
        public int CodigoUsuario { get; set; }

        /// <summary>
        /// Login de Acesso do Usuário
        /// </summary>
        public string Login { get; set; }
        /// <summary>
        /// Nome do Usuário
        /// </summary>
        public string Nome { get; set; }

        /// <summary>
        /// Senha de Acesso
        /// </summary>
        public string Senha { get; set; }

        /// <summary>
        /// Email do Usuário
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// Telefone do Usuário
        /// </summary>
        public string Telefone { get; set; }

        /// <summary>
        /// Mensagem de Erro Atualizada no Servidor
        /// </summary>
        public string Msg { get; set; }

        /// <summary>
        /// Código Primário da Empresa (Online)
        /// </summary>
        public int CodigoEmpresa { get; set; }

        /// <summary>
        /// Razão Social da Empresa
        /// </summary>
        public string NomeEmpresa { get; set; }

        /// <summary>
        /// Nome do Banco de Dados da Empresa
        /// </summary>
        public string DbName { get; set; }

        /// <summary>
        /// Servidor SQL da Aplicação
        /// </summary>
        public string IpServidor { get; set; }

        /// <summary>
        /// Indica se o Usuário é Proprietário da Empresa
        /// </summary>
        public bool IsProprietario { get; set; }

        /// <summary>
        /// Indica se o Login e senha Passaram na Autenticação
        /// </summary>
        public bool Validado { get; set; }

        /// <summary>
        /// Indica o Tipo da Aplicação
        /// </summary>
        public int TipoAplicacao { get; set; }
        /// <summary>
        /// This is a direct cast with no range check. A TipoAplicacao number the enum does not
        /// define comes back as an unnamed enum value, not an error.
        /// </summary>
        public TipoAplicacao TipoSistema {
            get { return (TipoAplicacao)TipoAplicacao; }
        }

        /// <summary>
        /// Conteúdo Hash de Validação
        /// </summary>
        public string Hash { get; set; }

        /// <summary>
        /// Indica se o Usuário Está Inativo
        /// </summary>
        public bool Inativo { get; set; }

        /// <summary>
        /// Indica se o Usuário Está Bloqueado
        /// </summary>
        public bool Bloqueado { get; set; }

        /// <summary>
        /// Data de Expiração do Cadastro Teste
        /// </summary>
        public DateTime? DataValidTeste { get; set; }

        /// <summary>
        /// Situação Atual do Processo de Autenticação
        /// </summary>
        public TpSituacao Situacao { get; set; }

        /// <summary>
        /// Conteúdo da Mensagem de Erro do Procedimento
        /// </summary>
        public string Erro { get; set; }

        /// <summary>
        /// Ação Desejada na Comunicação com o Servidor de Autenticação
        /// </summary>
        public TpAcao Acao { get; set; }

        /// <summary>
        /// Propriedade Virtual do Código Interno do Usuário
        /// </summary>
        public int CodigoUsuarioLocal
        {
            // This is another name for CodigoUsuario, so both names read and write the same value.
            get { return CodigoUsuario; }
            set { CodigoUsuario = value; }
        }

        /// <summary>
        /// Propriedade Virtual do Código Interno da Empresa
        /// </summary>
        public int EmpresaID
        {
            // This is another name for CodigoEmpresa. Setting EmpresaID changes the value sent as
            // CodigoEmpresa.
            get { return CodigoEmpresa; }
            set { CodigoEmpresa = value; }
        }

        /// <summary>
        /// Campo Usado para Criação de Conta Inicial
        /// </summary>
        public int Empresa { get; set; }

        /// <summary>
        /// Identificador do Login do Usuário
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// Credencial de Autenticação do Usuário
        /// </summary>
        public string Password
        {
            // This is another name for Senha, so clearing one clears the other.
            get { return Senha; }
            set { Senha = value; }
        }

        /// <summary>
        /// Confirmação da Credencial de Autenticação do Usuário
        /// </summary>
        public string PasswordConfirm { get; set; }

        /// <summary>
        /// Email da Empresa
        /// </summary>
        public string EmailEmpresa { get; set; }

        /// <summary>
        /// Servidor de Conexão ao Banco de Dados
        /// </summary>
        public string Servidor { get; set; }

        #endregion

        #region Pulic Methods

        /// <summary>
        /// Retorna o Hash Code do Objeto
        /// </summary>
        /// <returns>Hash Code do Objeto</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Compara se o Código de Chamada é igual ao Objeto Atual
        /// </summary>
        /// <param name="obj">Código de Chamada</param>
        /// <returns>Indica se o Objeto é Igual</returns>
        public override bool Equals(object obj)
        {
            // Equality compares the ToString text ignoring case. Only Codigo, Nome, Email and
            // CodigoUsuarioLocal take part. Two credentials with different Login or Senha still
            // compare equal.
            if (obj == null)
                return false;

            if (!(obj is Credencial))
                return false;

            if (obj.ToString().ToUpper().Equals(this.ToString().ToUpper()))
                return true;

            return false;
        }

        /// <summary>
        /// Converte o Objeto em String para Debug
        /// </summary>
        /// <returns>String com o Conteúdo do Objeto</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(Codigo.ToString());
            sb.Append(" - ");
            sb.Append(Fn.SetTexto(Nome));
            // The e-mail part is left out when Email is empty or whitespace-free empty after
            // SetTexto.
            if (Fn.SetTexto(Email).Length > 0)
                sb.Append(" (" + Email + ") ");

            sb.Append(" Cód:" + CodigoUsuarioLocal.ToString());

            return sb.ToString();
        }

        /// <summary>
        /// Tratar e Validar se o Usuário é Adm do Sistema
        /// </summary>
        public bool IsSystemAdm
        {
            get
            {
                if ((Fn.SetTexto(Login).ToLower() == "administrador" || Fn.SetTexto(Email).ToLower() == "administrador") && Fn.SetTexto(Senha).ToLower() == "<senha_adm>")
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Indica se o Objeto Está Vazio
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                // When there is no Login, Email counts as the login, so a credential holding only
                // an e-mail is not empty.
                string login = Fn.SetTexto(Login);
                if (login.Length == 0) login = Fn.SetTexto(Email);
                // Reading IsEmpty has a side effect: it rewrites Password, and so Senha, with its
                // SetTexto-normalised value.
                Password = Fn.SetTexto(Password);

                // Every one of these must be blank or zero, including Acao. A credential with only
                // an action set is not empty.
                if (Codigo == 0 && Password.Length == 0 && login.Length == 0 && EmpresaID == 0 && Acao == TpAcao.None)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Cria um Objeto a Partir do Json
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public static Credencial GetCredencial(string json)
        {
            // This instance is kept when deserialisation throws, so the caller still gets an
            // object carrying the exception message in Erro.
            Credencial cred = new Credencial();
            try
            {
                cred = Newtonsoft.Json.JsonConvert.DeserializeObject<Credencial>(json);
            }
            catch (Exception ex)
            {
                cred.Erro = ex.Message;
            }
            // A JSON body of "null" deserialises to null. It is replaced here so the method never
            // returns null.
            if (cred == null)
            {
                cred = new Credencial();
                cred.Erro = "Não Foi Possível Criar o Objeto";
            }
            return cred;
        }

        /// <summary>
        /// Obtém o Objeto do Usuário
        /// </summary>
        /// <param name="login">Login ou Email</param>
        /// <param name="senha">Senha</param>
        /// <param name="empresaID">Código da Empresa no Servidor</param>
        /// <returns>Objeto Credencial</returns>
        public static Credencial GetCredencial(string login, string senha, int empresaID)
        {
            Credencial cred = new Credencial();
            cred.Login = login;
            cred.Senha = senha;
            cred.EmpresaID = empresaID;

            var s = new ObterAutenticacao();
            ServerRequest req = new ServerRequest(s);
            req.Encode = Encoding.UTF8;
            req.SetTimeOut(10);
            string json = string.Empty;

            // With no company chosen, only the login or e-mail and the password are sent. Any
            // other field of cred stays out of the request.
            if (empresaID == 0)
            {
                Credencial objAux = new Credencial() { Login = cred.Login, Senha = cred.Senha };
                // A login that passes as an e-mail is sent in Email with Login left unset, not in
                // both fields.
                if (Fn.IsValidEmail(login))
                    objAux = new Credencial() { Email = login, Senha = cred.Senha };

                objAux.SetNullables();
                json = req.GetJsonResponse(objAux);
                // An empty response means the request failed, and the request's own error text is
                // passed on.
                if (json.Length == 0)
                    cred.Erro = req.Erro;
                else
                    cred = GetCredencial(json);
            }
            else
            {
                // With a company chosen, the whole credential is sent, including EmpresaID.
                json = req.GetJsonResponse(cred);
                if (json.Length == 0)
                    cred.Erro = req.Erro;
                else
                    cred = GetCredencial(json);
            }

            // Erro.Length is read below with no null check, so this must run after the response is
            // turned into cred.
            cred.SetNullables();

            if (cred.Erro.Length > 0)
            {
                // The server's text is matched ignoring case and replaced with a fixed user-facing
                // message. Other errors pass through unchanged.
                if (cred.Erro.ToUpper().Contains("Foi autenticado para acessar".ToUpper()))
                    cred.Erro = "Usuário Não Autenticado para Acesso ao Sistema!";
            }

            return cred;
        }

        /// <summary>
        /// Every validation or server error comes back as a single entry with id 0, not as an
        /// exception. Callers tell an error apart from a company by that id.
        /// </summary>
        public static List<DropValue> ObterListaEmpresas(string email)
        {
            List<DropValue> ret = new List<DropValue>();
            // The e-mail is trimmed before checking, so input made only of spaces gets the "inform
            // the e-mail" entry.
            email = Fn.SetTexto(email).Trim();

            if (string.IsNullOrEmpty(email))
            {
                ret.Add(new DropValue("Necessário Informar o Email do Cadastro", 0));
                return ret;
            }
            else if (!Fn.IsValidEmail(email))
            {
                ret.Add(new DropValue("Necessário Informar um Email Válido", 0));
                return ret;
            }

            Credencial cred = new Credencial();
            cred.Login = email;
            cred.Email = cred.Login;
            // ConsultarEmail tells the server to return the companies for this e-mail, packed into
            // NomeEmpresa.
            cred.Acao = Credencial.TpAcao.ConsultarEmail;

            var s = new ObterAutenticacao();
            ServerRequest req = new ServerRequest(s);
            req.Encode = Encoding.UTF8;
            req.SetTimeOut(10);
            string json = string.Empty;

            json = req.GetJsonResponse(cred);
            if (json.Length == 0)
                cred.Erro = req.Erro;
            else
                cred = GetCredencial(json);

            cred.SetNullables();

            if (cred.Erro.Length > 0)
            {
                if (cred.Erro.ToUpper().Contains("Foi autenticado para acessar".ToUpper()))
                    cred.Erro = "Usuário Não Autenticado para Acesso ao Sistema!";
            }

            if (cred.Erro.Length > 0)
            {
                ret.Add(new DropValue(cred.Erro, 0));
                return ret;
            }

            if (string.IsNullOrEmpty(cred.NomeEmpresa))
            {
                ret.Add(new DropValue("Não foi possível obter os dados da empresa!", 0));
                return ret;
            }

            // NomeEmpresa is expected to look like "[12 - Loja A][34 - Loja B]". Splitting on ']'
            // gives "[12 - Loja A", "[34 - Loja B" and a trailing "", which is skipped.
            if (cred.NomeEmpresa.Contains("[") && cred.NomeEmpresa.Contains("]"))
            {
                List<string> lstEmpresas = cred.NomeEmpresa.Split(']').ToList();
                foreach (var emp in lstEmpresas)
                {
                    string empAux = Fn.SetTexto(emp).Replace("[", string.Empty);
                    if (empAux.Length > 0 && empAux.Contains("-"))
                    {
                        try
                        {
                            DropValue item = new DropValue(string.Empty);
                            // The id is the text before the first hyphen with spaces removed. The
                            // name is only the text between the first and second hyphen.
                            item.getId = empAux.Split('-')[0].Replace(" ", string.Empty).Trim();
                            item.getName = empAux.Split('-')[1].Trim();

                            // After letters are removed, an id that ends up empty drops the entry.
                            item.getId = Fn.RemoveLetras(item.getId);

                            if (item.getId.Length > 0)
                                ret.Add(item);
                        }
                        catch (Exception)
                        { }
                    }
                }
            }

            // A non-bracketed single company is added when the server also sent its id. If
            // NomeEmpresa has no brackets and EmpresaID is 0, the list comes back empty.
            if (cred.NomeEmpresa.Length > 0 && cred.EmpresaID > 0)
                ret.Add(new DropValue(cred.NomeEmpresa, cred.EmpresaID));

            return ret;
        }
        #endregion
    }
}
