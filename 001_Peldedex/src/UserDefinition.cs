/*
 * Holds the signed-in user's profile, which GetUserDefinition builds from a JSON server response
 * before filling in company, configuration, permission and email settings. A cache of companies in
 * Empresas is read and updated by SetEmpresa and the GetEmpresa overloads, and those overloads can
 * refresh single rows from the Empresa table through a DalHelper. Per-user settings are stored as
 * binary-serialized blobs in the permissoes table, keyed by Codigo, and are read and written by
 * GetConfiguracoesUsuario and SalvaConfiguracoesUsuario. EmailConfigUser holds mail-server
 * settings and converts them to and from a pipe-delimited string.
 */
using Peldedex.Business.Cadastros;
using Peldedex.ClassesApoio;
using Peldedex.Objetos;
using Peldedex.Servicos;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;

namespace Peldedex
{
    [Serializable()]
    public class UserDefinition : DataStruct
    {
        #region Propriedades

        /// <summary>
        /// Read-only alias of ID; once GetUserDefinition succeeds, both hold the credential hash.
        /// </summary>
        public string Id { get { return this.ID; } }

        public string DisplayName { get; set; }

        public int Empresa { get; set; }

        public string NomeEmpresa { get; set; }

        public string UF { get; set; }

        public string Nome { get; set; }

        public string Sistema { get; set; }

        public string Email { get; set; }

        public string Login { get; set; }

        public string UserImage { get; set; }

        public string ID { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        public string txtDepartamento { get; set; }

        /// <summary>
        /// Arrives in the server response and is replaced in GetUserDefinition with the result of
        /// Fn.FromHash, called with the server-sent ID; ObterAssinaturaHtml opens its DalHelper
        /// with that result.
        /// </summary>
        public string ConexaoDB { get; set; }

        public string DiretorioAplicacao { get; set; }

        public string UrlDiretorioAplicacao { get; set; }

        public DateTime? UpdateDate { get; set; }

        public DateTime? LastDirectoryUpdate { get; set; }

        public int Codigo { get; set; }

        /// <summary>
        /// Used by ObterAssinaturaHtml as the Usuarios.Codigo to look up, separately from Codigo,
        /// which keys the permissoes table.
        /// </summary>
        public int CodigoUsuarioLocal { get; set; }

        public bool PossuiArquivos { get; set; }

        public PermissoesDeAcesso PermissoesApp { get; set; }

        public Configuracao Config { get; set; }

        public EmailConfigUser EmailConfig { get; set; }

        /// <summary>
        /// Makes the one-argument getPermissaoApp return true outright; the two-argument overload
        /// ignores it.
        /// </summary>
        public bool IsSystemAdm { get; set; }

        public TipoAplicacao TipoSistema { get; set; }

        /// <summary>
        /// VerFiliais, PermisaoDescontoMax, OptanteSimpesNacional and IsProprietario are plain
        /// fields rather than properties, and take these initial values on construction.
        /// </summary>
        public bool VerFiliais = true;

        public decimal PermisaoDescontoMax = 0;

        public int EmpresaID { get; set; }

        public string EmailEmpresa { get; set; }

        /// <summary>
        /// Inside namespace Peldedex, Empresa resolves to Peldedex.Empresa, not to the
        /// Business.Cadastros.Empresa type held in Empresas.
        /// </summary>
        public Empresa InfoEmpresa { get; set; }

        public bool OptanteSimpesNacional = true;

        public bool IsProprietario = false;

        /// <summary>
        /// Created lazily; SetEmpresa and the reloading GetEmpresa replace an entry with a matching
        /// Codigo rather than adding a second one.
        /// </summary>
        public List<Business.Cadastros.Empresa> Empresas { get; set; }

        #region Carrega Varias Empresas

        /// <summary>
        /// Upserts by Codigo. With codes 3 and 5 cached, passing code 5 overwrites index 1, while
        /// passing an uncached code 0 is ignored because only nonzero codes are added.
        /// </summary>
        public void SetEmpresa(Business.Cadastros.Empresa empresa)
        {
            if (Empresas == null) { Empresas = new List<Business.Cadastros.Empresa>(); }
            int index = -1;
            // With an empty list, index stays at -1, the same result FindIndex would give.
            if (Empresas.Count > 0) index = Empresas.FindIndex(c => c.Codigo.Equals(empresa.Codigo));
            if ((index == -1) && (empresa.Codigo != 0))
            {
                Empresas.Add(empresa);
            }
            else if (index != -1)
            {
                Empresas[index] = empresa;
            }
        }

        /// <summary>
        /// Never returns null: with no cache, or with an unknown code, it returns a fresh Empresa,
        /// and code 0 selects the first cached entry.
        /// </summary>
        public Business.Cadastros.Empresa GetEmpresa(int codigo)
        {
            if (Empresas == null) { return new Business.Cadastros.Empresa(); }
            else if (Empresas.Count == 0) { return new Business.Cadastros.Empresa(); }
            else if (codigo == 0) { return Empresas[0]; }
            else
            {
                int index = Empresas.FindIndex(c => c.Codigo.Equals(codigo));
                return index != -1 ? Empresas[index] : new Business.Cadastros.Empresa();
            }
        }

        /// <summary>
        /// Queries the database only when reload is true and codigo is nonzero, and falls back to
        /// the cache when the query finds no row. For reload true, codigo 7 and a cache holding
        /// only 3, the row for 7 is appended and returned.
        /// </summary>
        public Business.Cadastros.Empresa GetEmpresa(int codigo, bool reload, DalHelper dao)
        {
            if (!reload) { return GetEmpresa(codigo); }
            if (codigo == 0) { return GetEmpresa(codigo); }

            var empresas = GetEmpresas(dao, codigo);
            if (empresas.Count == 0) { return GetEmpresa(codigo); }

            var emp = empresas[0];
            if (Empresas == null) { Empresas = new List<Business.Cadastros.Empresa>(); }
            int index = Empresas.FindIndex(c => c.Codigo.Equals(emp.Codigo));
            
            if (index != -1) { Empresas[index] = emp; }
            else { Empresas.Add(emp); }
            return emp;
        }

        public List<Business.Cadastros.Empresa> GetEmpresas(DalHelper dao)
        {
            return GetEmpresas(dao, 0);
        }

        /// <summary>
        /// Reads from the Empresa table only rows with tipoEmpresa 0 and Codigo above 0, filling
        /// one new Empresa per row through SetData; it leaves the Empresas cache untouched.
        /// </summary>
        public List<Business.Cadastros.Empresa> GetEmpresas(DalHelper dao, int codigo)
        {
            var emps = new List<Business.Cadastros.Empresa>();

            string comando = @"SELECT Codigo, tipoEmpresa, descTipoEmpresa, tipoPessoa, tipoMatrizFilial, tipoCatProfissional, DescCatProfissional, Sigla, Nome, NomeFantasia, RazaoSocial, cpfCnpj, inscRG, codPais, Pais, codUF, 
                      UF, codCidade, Cidade, CEP, Bairro, Rua, Numero, Compl, Responsavel, Optante_Simples, Taxa_Juros, Tipo_Juros, Optante_SF, Optante_SE, MSG_Substituicao_Tributaria, MSG_Base_Reduzida, 
                      MSG_Isento, MSG_Suspensao, MSG_Diferimento, MSG_Outros, Serie, Sub_Serie, Email, Mensagem_Simples_Estadual, Mensagem_Simples_Federal, IRRF, ISS, ICMS, CPP, IPI, Icms_Frete_Per, 
                      Percentual_Multa_Atraso, Prefixo_Codigo_Barras, Retem_Impostos, CSLL, COFINS, PIS, InscricaoMunicipal, Optante_SN, ContatoNome, telefone1, telefone2, Observacao, TipoCnae, CSOSN, 
                      nroSeqNfe, ModeloNfe, SerieNfe, CnaeFiscal, NroUltLoteNFe, TipoCrt, FaturamentoMedio, Website, DataCadastro, NroPedido, NroOrcamento, NroTitulos, NroRomaneios, NroPedidoFornecedor, 
                      NroOrdemServicos, flSimplesNacExc, ObservacaoNFe, ModeloRelatorio, indIEDest, nroSeqNFCe, Atividade, TipoModTributacao, codModeloCobranca, ID_TOKEN_NFCE, CSC, URL_CONSULTA_NFCE
FROM         Empresa
WHERE     (tipoEmpresa = 0) AND (Codigo > 0)";

            // A codigo of 0 or below adds no filter, so every matching company is returned.
            if (codigo > 0)
            {
                comando += " AND Codigo = " + codigo.ToString();
            }
            var tb = dao.ExecuteDataTable(comando);
            
            foreach (DataRow row in tb.Rows)
            {
                var emp = new Business.Cadastros.Empresa();
                emp.SetData(row);
                emps.Add(emp);
            }

            return emps;
        }

        /// <summary>
        /// Compares both sides after Fn.RemoveLetras and Trim. Unlike the int overload, an
        /// unmatched CNPJ returns the first cached company, and so does an empty one.
        /// </summary>
        public Business.Cadastros.Empresa GetEmpresa(string CNPJ)
        {
            if (Empresas == null) { return new Business.Cadastros.Empresa(); }
            else if (Empresas.Count == 0) { return new Business.Cadastros.Empresa(); }
            else if (string.IsNullOrEmpty(CNPJ)) { return Empresas[0]; }
            else
            {
                CNPJ = Fn.RemoveLetras(CNPJ, false, false).Trim();
                foreach (var empresa in Empresas)
                {
                    string cnpj = Fn.RemoveLetras(empresa.cpfCnpj, false, false).Trim();
                    if (CNPJ.Equals(cnpj)) { return empresa; }
                }
                return Empresas[0];
            }
        }

        #endregion

        /// <summary>
        /// GetUserDefinition returns early, with loading unfinished, when this is non-empty.
        /// </summary>
        public string Erro { get; set; }

        #endregion

        #region Valida Privilegios

        /// <summary>
        /// Administrators are always allowed; other users get true for any permission that is not
        /// listed.
        /// </summary>
        public bool getPermissaoApp(Permissao nomeVariavel)
        {
            if (IsSystemAdm) { return true; }
            return getPermissaoApp(nomeVariavel, true);
        }

        /// <summary>
        /// Compares the enum name with nomeVariavel ignoring case, so an entry "x" with Allow false
        /// denies enum member X. Any exception, including one from a null PermissoesApp or list,
        /// yields DefautValue.
        /// </summary>
        public bool getPermissaoApp(Permissao nomeVariavel, bool DefautValue)
        {
            try
            {
                int index = PermissoesApp.Permissoes.FindIndex(c => c.nomeVariavel.ToLower().Equals(nomeVariavel.ToString().ToLower()));

                if (index != -1)
                {
                    var value = PermissoesApp.Permissoes[index].Allow;
                    return value;
                }
                else { return DefautValue; }
            }
            catch (Exception) { return DefautValue; }
        }

        #endregion

        /// <summary>
        /// Returns a default ConfiguracoesUsuario when Codigo is 0, when no row exists, or when
        /// reading or deserializing throws. Otherwise it deserializes the first column of the first
        /// row, which is the blob written by SalvaConfiguracoesUsuario.
        /// </summary>
        public ConfiguracoesUsuario GetConfiguracoesUsuario()
        {
            ConfiguracoesUsuario config = new ConfiguracoesUsuario();

            try
            {
                if (this.Codigo != 0)
                {
                    DataTable tb = Fn.ExecuteDataTable("select Configuracao from permissoes where CodUsuario = " + Codigo);

                    if (tb.Rows.Count > 0)
                    {
                        BinaryFormatter bf = new BinaryFormatter();
                        Byte[] dado = null;

                        dado = (Byte[])tb.Rows[0].ItemArray[0];
                        MemoryStream ms = new MemoryStream(dado);
                        config = (ConfiguracoesUsuario)bf.Deserialize(ms);
                    }
                    tb.Dispose();
                }
            }
            catch (Exception) { }
            return config;
        }

        /// <summary>
        /// Reports true without writing when Codigo is 0, and false on any exception.
        /// </summary>
        public bool SalvaConfiguracoesUsuario(ConfiguracoesUsuario config)
        {
            try
            {
                if (this.Codigo != 0)
                {
                    Fn.Hourglass(true);
                    MemoryStream ms = new MemoryStream();

                    BinaryFormatter serializer = new BinaryFormatter();
                    serializer.Serialize(ms, config);
                    var buffer = ms.GetBuffer();

                    // The row count chooses between insert and update, so this method keeps a
                    // single permissoes row per CodUsuario.
                    var have = Convert.ToInt32(Fn.GetData("select count(CodUsuario) as Contar from Permissoes where CodUsuario = " + Codigo, "Contar", true));

                    if (have == 0)
                    {
                        Fn.ExecuteCommand("insert into permissoes (CodUsuario,Configuracao) values (@CodUsuario,@Configuracao) ", new System.Data.Common.DbParameter[]
                        {
                            Fn.CriarParametro("@CodUsuario",DbType.Int32,Codigo),
                            Fn.CriarParametro("@Configuracao",DbType.Binary,buffer)
                        });
                    }
                    else
                    {
                        Fn.ExecuteCommand("update permissoes set Configuracao = @Configuracao where CodUsuario = " + Codigo, new System.Data.Common.DbParameter[]
                        {
                            Fn.CriarParametro("@Configuracao",DbType.Binary,buffer)
                        });
                    }

                    Fn.Hourglass(false);
                    return true;
                }
                else { return true; }
            }
            catch (Exception) { return false; }
        }

        /// <summary>
        /// Sends credential.Hash through ServerRequest with UTF-8 encoding and a timeout of 8. An
        /// empty response takes its error text from the request, a parse failure takes the
        /// exception message, and a null result is replaced with a new object carrying a fixed
        /// message.
        /// </summary>
        public static UserDefinition GetUserDefinition(Credencial credencial)
        {
            var UserJson = new DefinitionJson();

            ServerRequest npost = new ServerRequest(new GetUserDefinition(credencial.Hash));
            npost.Encode = Encoding.UTF8;

            npost.SetTimeOut(8);

            var CodigosDB = npost.GetJsonResponse();

            if (CodigosDB.Length == 0)
            { UserJson.Erro = npost.Erro; }
            else
            {
                try
                {
                    UserJson = JsonConvert.DeserializeObject<DefinitionJson>(CodigosDB);
                }
                catch (Exception ex) { UserJson.Erro = ex.Message; }
            }

            if (UserJson == null)
            {
                UserJson = new DefinitionJson();
                UserJson.Erro = "Não Foi Possível Criar o Objeto";
            }

            UserJson.SetNullables();
            UserJson.User.SetNullables();

            var UserDef = UserJson.User;

            // Must run before ID is overwritten with credential.Hash below, because it uses the ID
            // sent by the server.
            if (UserDef.ConexaoDB.Length > 0) { UserDef.ConexaoDB = Fn.FromHash(UserDef.ConexaoDB, UserDef.ID); }
            else UserDef.Erro = "Não Foi Possível Obter o acesso da Base de Dados do Usuário!";

            // The partly filled user is returned without its company, configuration or
            // permissions.
            if (UserDef.Erro.Length > 0) { return UserDef; }

            UserDef.InfoEmpresa = UserJson.InfoEmpresa;
            UserDef.ID = credencial.Hash;
            UserDef.InfoEmpresa.SetNullables();

            // Looks the company up by EmpresaID only when the response carried no company code.
            if (UserDef.EmpresaID != 0)
            {
                if (UserDef.InfoEmpresa.Codigo == 0)
                {
                    UserDef.InfoEmpresa = Peldedex.Empresa.GetEmpresa(UserDef.EmpresaID);
                }
            }

            // Config and PermissoesApp are always fresh instances, filled only when the response
            // has entries; with no permissions, getPermissaoApp falls back to its defaults.
            UserDef.Config = new Configuracao();

            if (UserJson.Parametros.Count() > 0) UserDef.Config.Load(UserJson.Parametros);

            UserDef.PermissoesApp = new PermissoesDeAcesso();

            if (UserJson.Permissoes.Count > 0) UserDef.PermissoesApp.LoadPermissoes(UserJson.Permissoes);

            // Keeps an EmailConfig supplied in the response and creates an empty one only when
            // none came.
            if (UserDef.EmailConfig == null) UserDef.EmailConfig = new EmailConfigUser();
            UserDef.EmailConfig.SetNullables();

            return UserDef;
        }

        /// <summary>
        /// Reads EmailTextoPadrao from the Usuarios row matching CodigoUsuarioLocal, through
        /// ConexaoDB as GetUserDefinition left it.
        /// </summary>
        public string ObterAssinaturaHtml()
        {
            var dao = new DalHelper(this.ConexaoDB);
            var assinatura = dao.GetData("SELECT EmailTextoPadrao FROM Usuarios WHERE Codigo = " + this.CodigoUsuarioLocal, "EmailTextoPadrao", false);

            return assinatura;
        }
    }

    [Serializable()]
    public class EmailConfigUser : DataStruct
    {
        #region Propriedades

        public int TipoConta { get; set; }

        public string ServidorSmtp { get; set; }

        public string UsuarioLogin { get; set; }

        public string UsuarioSenha { get; set; }

        public string ServidorSSL { get; set; }

        public string ServidorPorta { get; set; }

        public string Email { get; set; }
        #endregion

        #region Public Functions

        /// <summary>
        /// True when any of the four fields is empty; ServidorSSL and Email are not checked.
        /// </summary>
        public bool HasNullValues()
        {
            if (string.IsNullOrEmpty(ServidorSmtp) || string.IsNullOrEmpty(UsuarioLogin) || string.IsNullOrEmpty(UsuarioSenha) || string.IsNullOrEmpty(ServidorPorta)) return true;
            return false;
        }

        /// <summary>
        /// True when at least one of the four fields is filled, so a partly filled config gets true
        /// from both this and HasNullValues.
        /// </summary>
        public bool HasData()
        {
            var nullVal = string.IsNullOrEmpty(ServidorSmtp) && string.IsNullOrEmpty(UsuarioLogin) && string.IsNullOrEmpty(UsuarioSenha) && string.IsNullOrEmpty(ServidorPorta);

            if (nullVal)
                return false;

            return true;
        }

        #endregion

        #region Private
        /// <summary>
        /// Writes six fields in a fixed order, each followed by "|", with TipoConta omitted. Smtp
        /// "smtp.x" and port "587" with the rest empty give "smtp.x||||587||".
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(string.IsNullOrEmpty(ServidorSmtp) ? "|" : ServidorSmtp + "|");
            sb.Append(string.IsNullOrEmpty(UsuarioLogin) ? "|" : UsuarioLogin + "|");
            sb.Append(string.IsNullOrEmpty(UsuarioSenha) ? "|" : UsuarioSenha + "|");
            sb.Append(string.IsNullOrEmpty(ServidorSSL) ? "|" : ServidorSSL + "|");
            sb.Append(string.IsNullOrEmpty(ServidorPorta) ? "|" : ServidorPorta + "|");
            sb.Append(string.IsNullOrEmpty(Email) ? "|" : Email + "|");

            return sb.ToString();
        }

        /// <summary>
        /// Resets every field, TipoConta included, before parsing, so input without "|" leaves all
        /// of them empty.
        /// </summary>
        public void Read(string s)
        {
            TipoConta = 0;
            ServidorSmtp = string.Empty;
            UsuarioLogin = string.Empty;
            UsuarioSenha = string.Empty;
            ServidorSSL = string.Empty;
            ServidorPorta = string.Empty;
            Email = string.Empty;

            if (!string.IsNullOrEmpty(s))
            {
                if (s.Contains("|"))
                {
                    // Uses the positions that ToString writes; the empty seventh element left by
                    // the trailing pipe is ignored, so "smtp.x||||587||" restores ServidorSmtp and
                    // ServidorPorta.
                    string[] dados = s.Split('|');
                    if (dados.Length > 0) { ServidorSmtp = dados[0]; }
                    if (dados.Length > 1) { UsuarioLogin = dados[1]; }
                    if (dados.Length > 2) { UsuarioSenha = dados[2]; }
                    if (dados.Length > 3) { ServidorSSL = dados[3]; }
                    if (dados.Length > 4) { ServidorPorta = dados[4]; }
                    if (dados.Length > 5) { Email = dados[5]; }
                }
            }
        }


        #endregion
    }

}
