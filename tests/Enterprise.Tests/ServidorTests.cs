using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using Peldedex;
using Peldedex.ClassesApoio;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>
    /// What the program sends to and takes from its server beside the login: error reports (Erro → Services.asmx) and the
    /// schema package the splash unpacks, against the server stand-in of stubs/start.
    /// </summary>
    public class ServidorTests
    {
        [Fact]
        public void A_failed_command_is_reported_to_the_server()
        {
            Sessao.Login();
            string tabela = "erro_" + Guid.NewGuid().ToString("N");
            // Fn.ExecuteCommand reports its failure through Erro, which sends it on its own thread
            Assert.False(Fn.ExecuteCommand("UPDATE " + tabela + " SET Codigo = 1"));
            var dal = new DalHelper(Fn.User.ConexaoDB);
            DataTable tb = null;
            for (int i = 0; i < 100 && (tb == null || tb.Rows.Count == 0); i++, Thread.Sleep(100))
                tb = dal.ExecuteDataTable("SELECT Mensagem FROM web_erro WHERE Mensagem LIKE @m", CommandType.Text, dal.CriarParametro("@m", DbType.String, "%" + tabela + "%"));
            string mensagem = (string)Assert.Single(tb.Rows.Cast<DataRow>())["Mensagem"];
            Assert.Contains("Método: ExecuteNonQuery", mensagem);
        }

        /// <summary>The splash with its command line; its steps are protected.</summary>
        class Splash : ObjSplash
        {
            public Splash(string comando) : base(comando) { }
            public bool Schemas() { return AtualizaSchemas(); }
        }

        [Fact]
        public void Splash_refills_an_emptied_schema_folder_from_the_server_package()
        {
            // as the splash does (ObjSplash.ConnectDB)
            if (Fn.Servidor == null) Fn.Servidor = Peldedex.ClassesApoio.ServerInfo.GetServerInfo();
            string pasta = Path.Combine(Fn.DiretorioAplicacao, "NFe", "Schemas"), aparte = pasta + "." + Guid.NewGuid().ToString("N");
            // the server packs 002_MileLor/schemas, which the build also lays out beside the tests
            string pacote = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NFe", "Schemas");
            Directory.CreateDirectory(Path.GetDirectoryName(pasta));
            bool havia = Directory.Exists(pasta);
            if (havia) Directory.Move(pasta, aparte);
            try
            {
                Directory.CreateDirectory(pasta);
                Assert.True(new Splash("UpdateSchema").Schemas());
                Func<string, string[]> arquivos = d => Directory.GetFiles(d, "*", SearchOption.AllDirectories).Select(a => a.Substring(d.Length)).OrderBy(a => a).ToArray();
                Assert.Equal(arquivos(pacote), arquivos(pasta));
            }
            finally
            {
                Directory.Delete(pasta, true);
                if (havia) Directory.Move(aparte, pasta);
            }
        }
    }
}
