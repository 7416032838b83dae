// Stand-in for the program's web server (PeldedexWEB): bootstrap (ServerInfo, GetSchemas, ConsultaEmpresa,
// TestarConexao), login (ObterAutenticacao) and the user's definition (GetUserDefinition), from the web_* tables
// of stubs/server/seed.sql and the company database that web_empresa names.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using MySqlConnector;

namespace Peldedex.ServerStandIn
{
    public static class Auth
    {
        const string NaoAutenticado = "Login ou senha inválidos: o usuário não foi autenticado para acessar o sistema.";
        internal const string SessaoInvalida = "Sessão inválida ou encerrada: o usuário não foi autenticado para acessar o sistema.";
        const string EmpresaCampos = "Codigo, Fantasia, RazaoSocial, Cnpj, Telefone, Telefone1, Fax, Cep, Rua, Numero, Compl, Bairro, Cidade, UF, Contato, Email, " +
                                     "DataCadastro, Bloqueado, TipoAplicacao, DataValidadeChave, ChaveAcesso, DbName, codUserProprietario, VersaoSistema";

        public static void Map(WebApplication app)
        {
            app.MapGet("/API/GetSchemas", GetSchemas);
            app.MapGet("/API/TestarConexao", TestarConexao);
            app.MapPost("/API/ObterAutenticacao", ObterAutenticacao);
            app.MapGet("/API/GetUserDefinition", GetUserDefinition);
        }

        /// <summary>ClassesApoio.ServerInfo: Status 1 (Conectado) when the database answers, 2 (Erro) with the reason otherwise;
        /// VersaoDLL from Configuracao VERSAO_DLL, the update's files (Atualizacoes) from the download folder.</summary>
        public static async Task<IResult> ServerInfo(HttpRequest req)
        {
            string erro = await TestaBanco(Db.Conexao), servidor = req.Scheme + "://" + req.Host, download = servidor + "/Download";
            var versao = erro.Length == 0 ? await Db.Linha("SELECT Valor FROM Configuracao WHERE Parametro = 'VERSAO_DLL'") : null;
            return Program.Json(new
            {
                Status = erro.Length == 0 ? 1 : 2, VersaoDLL = versao.Texto("Valor"), AppServer = servidor, DownloadFolder = download,
                Erro = erro, Atualizacoes = Downloads.Atualizacoes().Select(f => download + "/" + f), AppFile = "", AppInstall = ""
            });
        }

        /// <summary>SchemaInfo: the server's schema package (Downloads) and, as Versao, the NFe layout in use.</summary>
        static async Task<IResult> GetSchemas(HttpRequest req)
        {
            var p = await Db.Linha("SELECT Valor FROM Configuracao WHERE Parametro = 'NFE_VERSAO'");
            return Program.Json(new { Url = req.Scheme + "://" + req.Host + "/Schemas/" + Downloads.ArquivoSchemas, Erro = "", Versao = p.Texto("Valor"), FileName = Downloads.ArquivoSchemas });
        }

        /// <summary>Peldedex.Empresa (the licence record) from web_empresa.</summary>
        public static async Task<IResult> ConsultaEmpresa(HttpRequest req)
        {
            int.TryParse(req.Query["EmpresaID"], out int id);
            return Program.Json(await InfoEmpresa(id));
        }

        static async Task<Dictionary<string, object>> InfoEmpresa(int id)
        {
            var e = await Db.Linha("SELECT " + EmpresaCampos + " FROM web_empresa WHERE Codigo = @c", "@c", id);
            if (e == null) return new Dictionary<string, object> { ["Codigo"] = 0, ["Erro"] = "Empresa Não Encontrada!" };
            e["EmpresaCNPJClear"] = new string(e.Texto("Cnpj").Where(char.IsDigit).ToArray());
            e["Erro"] = "";
            return e;
        }

        /// <summary>TestarConexao.Response: the server's database, and with empresaID the company's own database.</summary>
        public static async Task<IResult> TestarConexao(HttpRequest req)
        {
            string erro = await TestaBanco(Db.Conexao);
            if (erro.Length == 0 && int.TryParse(req.Query["empresaID"], out int id) && id != 0)
            {
                var e = await Db.Linha("SELECT * FROM web_empresa WHERE Codigo = @c", "@c", id);
                erro = e == null ? "Empresa Não Encontrada!" : await TestaBanco(Db.ConexaoEmpresa(e));
            }
            return Program.Json(new { Status = erro.Length == 0 ? 1 : 2, Erro = erro });
        }

        static async Task<string> TestaBanco(string conexao)
        {
            try { using var cn = new MySqlConnection(conexao); await cn.OpenAsync(); return ""; }
            catch (Exception ex) { return "Não Foi Possível Conectar ao Banco de Dados: " + ex.Message; }
        }

        public class CredencialReq
        {
            public string Login { get; set; }
            public string Email { get; set; }
            public string Senha { get; set; }
            public int CodigoEmpresa { get; set; }
            public int Acao { get; set; }
        }

        /// <summary>The reply, shaped as the program's Credencial (Situacao: 1 UsuarioAtivo, 2 UsuarioBloqueado).</summary>
        public class Credencial
        {
            public int Codigo { get; set; }
            public int CodigoUsuario { get; set; }
            public string Login { get; set; } = "";
            public string Nome { get; set; } = "";
            public string Email { get; set; } = "";
            public string Telefone { get; set; } = "";
            public int CodigoEmpresa { get; set; }
            public string NomeEmpresa { get; set; } = "";
            public string EmailEmpresa { get; set; } = "";
            public string DbName { get; set; } = "";
            public bool IsProprietario { get; set; }
            public bool Validado { get; set; }
            public int TipoAplicacao { get; set; }
            public string Hash { get; set; } = "";
            public bool Inativo { get; set; }
            public bool Bloqueado { get; set; }
            public DateTime? DataValidTeste { get; set; }
            public int Situacao { get; set; }
            public string Erro { get; set; } = "";
            public int Acao { get; set; }
        }

        /// <summary>Login (Login or Email + Senha, checked against web_usuario's SHA-256), or with Acao 15 (ConsultarEmail)
        /// the user's companies in NomeEmpresa as "[1 - A][2 - B]". A good login opens a session whose token is Hash.</summary>
        static async Task<IResult> ObterAutenticacao(HttpRequest req)
        {
            var c = await Program.Corpo<CredencialReq>(req);
            string login = (string.IsNullOrWhiteSpace(c.Login) ? c.Email ?? "" : c.Login).Trim();
            var r = new Credencial { Login = c.Login ?? "", Email = c.Email ?? "", Acao = c.Acao };
            var u = login.Length == 0 ? null : await Db.Linha("SELECT * FROM web_usuario WHERE Login = @l OR Email = @l ORDER BY Codigo LIMIT 1", "@l", login);
            var empresas = u == null ? new List<Dictionary<string, object>>() : await Db.Consulta(
                "SELECT e.*, ue.IsProprietario FROM web_usuario_empresa ue JOIN web_empresa e ON e.Codigo = ue.CodEmpresa WHERE ue.CodUsuario = @u ORDER BY e.Codigo",
                "@u", u.Int("Codigo"));

            if (c.Acao == 15)
            {
                if (empresas.Count == 0) r.Erro = "Nenhuma Empresa Encontrada para o Email Informado!";
                else r.NomeEmpresa = string.Concat(empresas.Select(e => "[" + e.Int("Codigo") + " - " + e.Texto("RazaoSocial") + "]"));
                return Program.Json(r);
            }
            if (u == null || u.Texto("SenhaSha256") != Db.Sha256(c.Senha)) { r.Erro = NaoAutenticado; return Program.Json(r); }
            r.Codigo = u.Int("Codigo");
            r.Nome = u.Texto("Nome");
            if (u.Bool("Bloqueado")) { r.Bloqueado = true; r.Situacao = 2; r.Erro = "Usuário Bloqueado! Procure o Administrador do Sistema."; return Program.Json(r); }
            if (u.Bool("Inativo")) { r.Inativo = true; r.Erro = "Usuário Inativo! Procure o Administrador do Sistema."; return Program.Json(r); }
            var emp = empresas.FirstOrDefault(e => c.CodigoEmpresa == 0 || e.Int("Codigo") == c.CodigoEmpresa);
            if (emp == null) { r.Erro = "Usuário Não Vinculado à Empresa Informada!"; return Program.Json(r); }
            if (emp.Bool("Bloqueado")) { r.Bloqueado = true; r.Situacao = 2; r.Erro = "Empresa Bloqueada! Procure o Suporte."; return Program.Json(r); }

            r.Hash = Db.NovoToken();
            await Db.Executa("INSERT INTO web_sessao (Hash, Tipo, CodUsuario, CodEmpresa, Criada) VALUES (@h, 'L', @u, @e, NOW())",
                             "@h", r.Hash, "@u", r.Codigo, "@e", emp.Int("Codigo"));
            r.CodigoUsuario = u.Int("CodigoUsuarioLocal");
            r.Login = u.Texto("Login");
            r.Email = u.Texto("Email");
            r.Telefone = u.Texto("Telefone");
            r.CodigoEmpresa = emp.Int("Codigo");
            r.NomeEmpresa = emp.Texto("RazaoSocial");
            r.EmailEmpresa = emp.Texto("Email");
            r.DbName = emp.Texto("DbName");
            r.IsProprietario = emp.Bool("IsProprietario");
            r.TipoAplicacao = emp.Int("TipoAplicacao");
            r.DataValidTeste = emp["DataValidadeChave"] as DateTime?;
            r.Validado = true;
            r.Situacao = 1;
            return Program.Json(r);
        }

        /// <summary>DefinitionJson for a login session: User (ConexaoDB encrypted with the per-reply ID as salt), InfoEmpresa,
        /// Parametros from the company's Configuracao table, Permissoes from web_permissao.</summary>
        static async Task<IResult> GetUserDefinition(string UserHash)
        {
            var s = await Db.Sessao(UserHash, "L");
            if (s == null) return Program.Json(new { Erro = SessaoInvalida, User = new { Erro = SessaoInvalida, ConexaoDB = "" } });
            var e = await Db.Linha("SELECT * FROM web_empresa WHERE Codigo = @c", "@c", s.Int("CodEmpresa"));
            string conexaoEmpresa = Db.ConexaoEmpresa(e);
            // the program loads User.Empresas itself (UserDefinition.GetEmpresas); User.Empresa is its first own company
            var propria = await Db.ConsultaEm(conexaoEmpresa, "SELECT MIN(Codigo) AS Codigo FROM Empresa WHERE tipoEmpresa = 0 AND Codigo > 0");
            var parametros = await Db.ConsultaEm(conexaoEmpresa, "SELECT Parametro AS `Key`, Valor AS Val FROM Configuracao ORDER BY Parametro");
            var permissoes = (await Db.Consulta("SELECT CodPermissao, Permitido FROM web_permissao WHERE CodUsuario = @u ORDER BY CodPermissao", "@u", s.Int("CodUsuario")))
                .Select(p => new { Key = p.Int("CodPermissao").ToString(), Val = p.Bool("Permitido") ? "true" : "false" });

            string conexaoDB = "Data Source=" + e.Texto("DbServer") + ";Initial Catalog=" + e.Texto("DbName") + ";User ID=" + e.Texto("DbLogin") + ";Password=" + e.Texto("DbPass");
            string id, cifrada;
            do { id = Db.NovoToken(); cifrada = Db.CreateParams(conexaoDB, id); } while (cifrada == null);

            var user = new
            {
                ID = id, Codigo = s.Int("CodUsuario"), CodigoUsuarioLocal = s.Int("CodigoUsuarioLocal"), Login = s.Texto("Login"), Username = s.Texto("Login"),
                Nome = s.Texto("Nome"), DisplayName = s.Texto("Nome"), Email = s.Texto("Email"), txtDepartamento = s.Texto("Departamento"), Sistema = "PeldedexWEB",
                Empresa = propria[0].Int("Codigo"), EmpresaID = e.Int("Codigo"), NomeEmpresa = e.Texto("RazaoSocial"), UF = e.Texto("UF"),
                EmailEmpresa = e.Texto("Email"), TipoSistema = e.Int("TipoAplicacao"), IsSystemAdm = s.Bool("IsSystemAdm"), IsProprietario = s.Bool("IsProprietario"),
                ConexaoDB = cifrada, Erro = ""
            };
            return Program.Json(new { User = user, Erro = "", ServerInfo = "", InfoEmpresa = await InfoEmpresa(e.Int("Codigo")), Parametros = parametros, Permissoes = permissoes });
        }
    }
}
