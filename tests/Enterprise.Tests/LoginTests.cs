/*
 * Logs in through Sessao and checks what the program gets back. It covers a user whose connection
 * string opens the company database, refusals for a wrong password and a blocked user, and the
 * Fiscal ribbon tab depending on the NOTAS_FISCAIS permission. It also covers SQL run remotely
 * through SQLCommand.
 */
using System.Data;
using System.Linq;
using ComponentFactory.Krypton.Ribbon;
using Peldedex;
using Peldedex.ClassesApoio;
using Peldedex.Servicos;
using Peldedex.UI;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>
    /// Login, its refusals and permissions, and remote SQL through the program's own classes, against the server stand-in of stubs/start.
    /// </summary>
    public class LoginTests
    {
        public LoginTests()
        {
            // as the splash does (ObjSplash.ConnectDB)
            if (Fn.Servidor == null) Fn.Servidor = Peldedex.ClassesApoio.ServerInfo.GetServerInfo();
            // Fn.Servidor is static and fetched once per process, but each test's constructor
            // still checks that it reached the connected state.
            Assert.Equal(Peldedex.ClassesApoio.ServerInfo.TpStatusConexao.Conectado, Fn.Servidor.Status);
        }

        [Fact]
        public void Good_password_gives_the_user_and_a_working_company_database()
        {
            UserDefinition user = Sessao.Login();
            Assert.NotEqual(0, user.Codigo);
            Assert.StartsWith("Data Source=", user.ConexaoDB);
            DataTable tb = new DalHelper(user.ConexaoDB).ExecuteDataTable("SELECT Codigo, RazaoSocial FROM Empresa WHERE tipoEmpresa = 0 AND Codigo > 0");
            Assert.True(tb.Rows.Count > 0);
            Assert.True(user.getPermissaoApp(Permissao.NOTAS_FISCAIS));
        }

        [Fact]
        public void Wrong_password_and_blocked_user_are_refused()
        {
            Credencial cred = Credencial.GetCredencial(Sessao.Email, "senha-errada", Sessao.EmpresaID());
            Assert.Equal("Usuário Não Autenticado para Acesso ao Sistema!", cred.Erro);
            // An empty Hash means no session was handed out.
            Assert.Equal("", cred.Hash);
            // the program has no text of its own for a blocked user: it reads the reply's situation and gets no session
            cred = Credencial.GetCredencial("bloqueado@empresa.example", "senha123", Sessao.EmpresaID("bloqueado@empresa.example"));
            Assert.Equal(Credencial.TpSituacao.UsuarioBloqueado, cred.Situacao);
            Assert.Equal("", cred.Hash);
        }

        [Fact]
        public void Main_window_shows_the_Fiscal_tab_only_with_NOTAS_FISCAIS()
        {
            foreach (var caso in new[] { (Sessao.Email, true), ("operador@empresa.example", false) })
            {
                // as InicialMain's onShow after the login
                Sessao.Login(caso.Item1);
                // A new window is created for each case, after that case's login.
                var main = new InicialMain();
                main.PopulaMenu();
                // Single throws unless exactly one KryptonRibbon sits among the form's direct
                // controls.
                Assert.Equal(caso.Item2, main.Controls.OfType<KryptonRibbon>().Single().RibbonTabs.Any(t => t.Text == "Fiscal"));
            }
        }

        [Fact]
        public void Remote_sql_runs_on_the_company_database()
        {
            Sessao.Login();
            // The value is read straight through DalHelper so the finally block can put it back.
            string antes = new DalHelper(Fn.User.ConexaoDB).GetData("SELECT Valor FROM Configuracao WHERE Parametro = 'NRO_ULT_LOTE_NFE'", "Valor", false);
            try
            {
                SQLCommand.CommandConfig r = SQLCommand.ExecuteCommand("UPDATE Configuracao SET Valor = '987' WHERE Parametro = 'NRO_ULT_LOTE_NFE'");
                Assert.Equal("", r.Erro);
                SQLCommand.CommandConfig t = SQLCommand.ExecuteDataTable("SELECT Valor FROM Configuracao WHERE Parametro = 'NRO_ULT_LOTE_NFE'");
                Assert.Equal("", t.Erro);
                Assert.Contains("987", t.Result);
            }
            finally
            {
                // This runs even when an assertion fails, restoring the value read before the
                // update.
                SQLCommand.ExecuteCommand("UPDATE Configuracao SET Valor = '" + antes + "' WHERE Parametro = 'NRO_ULT_LOTE_NFE'");
            }
        }
    }
}
