using System.Data;
using System.Linq;
using Peldedex;
using Peldedex.ClassesApoio;
using Peldedex.Servicos;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>
    /// Login and remote SQL through the program's own classes, against the server stand-in of stubs/start.
    /// </summary>
    public class LoginTests
    {
        const string Email = "admin@empresa.example";

        public LoginTests()
        {
            // as the splash does (ObjSplash.ConnectDB)
            if (Fn.Servidor == null) Fn.Servidor = Peldedex.ClassesApoio.ServerInfo.GetServerInfo();
            Assert.Equal(Peldedex.ClassesApoio.ServerInfo.TpStatusConexao.Conectado, Fn.Servidor.Status);
        }

        static int EmpresaID()
        {
            DropValue empresa = Credencial.ObterListaEmpresas(Email).First();
            Assert.True(Fn.CInt(empresa.getId) != 0, empresa.getName);
            return Fn.CInt(empresa.getId);
        }

        static UserDefinition Login(string senha)
        {
            Credencial cred = Credencial.GetCredencial(Email, senha, EmpresaID());
            Assert.Equal("", cred.Erro);
            return UserDefinition.GetUserDefinition(cred);
        }

        [Fact]
        public void Good_password_gives_the_user_and_a_working_company_database()
        {
            UserDefinition user = Login("senha123");
            Assert.Equal("", user.Erro);
            Assert.NotEqual(0, user.Codigo);
            Assert.StartsWith("Data Source=", user.ConexaoDB);
            DataTable tb = new DalHelper(user.ConexaoDB).ExecuteDataTable("SELECT Codigo, RazaoSocial FROM Empresa WHERE tipoEmpresa = 0 AND Codigo > 0");
            Assert.True(tb.Rows.Count > 0);
            Assert.True(user.getPermissaoApp(Permissao.NOTAS_FISCAIS));
        }

        [Fact]
        public void Wrong_password_is_refused_with_the_servers_message()
        {
            Credencial cred = Credencial.GetCredencial(Email, "senha-errada", EmpresaID());
            Assert.NotEqual("", cred.Erro);
            Assert.Equal("", cred.Hash);
        }

        [Fact]
        public void Remote_sql_runs_on_the_company_database()
        {
            Fn.SetUser(Login("senha123"));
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
                SQLCommand.ExecuteCommand("UPDATE Configuracao SET Valor = '" + antes + "' WHERE Parametro = 'NRO_ULT_LOTE_NFE'");
            }
        }
    }
}
