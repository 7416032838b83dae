using System;
using Peldedex;
using Peldedex.Business.NFe;
using Peldedex.ClassesApoio;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>
    /// The program's data access (ObjSave, DalHelper, Fn.*) on MariaDB through the SQL Server stand-in provider
    /// registered in the program's App.config; needs the database of stubs/start.
    /// </summary>
    public class DatabaseTests
    {
        public DatabaseTests()
        {
            // the connection string the server stand-in hands out in UserDefinition.ConexaoDB
            Fn.SetUser(new UserDefinition { ConexaoDB = "Data Source=localhost;Initial Catalog=peldedex;User ID=peldedex;Password=peldedex" });
        }

        [Fact]
        public void NFE_Lotes_is_saved_and_reloaded()
        {
            int nota = 900000000 + (int)(DateTime.Now.Ticks % 10000000);
            var lote = new NFE_Lotes(nota) { NroLote = "L" + nota, NumeroRecibo = "351000012345678", Mensagem = "Lote recebido com sucesso", Status = NFE_Lotes.status.Enviado };
            Assert.True(lote.Save(), lote.GetError);
            Assert.NotEqual(0, lote.Codigo);
            try
            {
                var lido = new NFE_Lotes(nota);
                lido.ObterUltimoRecibo();
                Assert.True(lido.Success, lido.GetError);
                Assert.Equal(lote.Codigo, lido.Codigo);
                Assert.Equal("L" + nota, lido.NroLote);
                Assert.Equal("351000012345678", lido.NumeroRecibo);
                Assert.Equal("Lote recebido com sucesso", lido.Mensagem);
                Assert.Equal(NFE_Lotes.status.Enviado, lido.Status);
                Assert.True(Math.Abs((lote.DataGeracao - lido.DataGeracao).TotalSeconds) < 1);
            }
            finally
            {
                lote.Delete();
            }
        }

        [Fact]
        public void Records_saved_at_the_same_time_get_codes_of_their_own()
        {
            // as ObjSave.NextIndice for new records of one table, from several clients at once
            var codigos = new System.Collections.Concurrent.ConcurrentBag<int>();
            System.Threading.Tasks.Parallel.For(0, 40, new System.Threading.Tasks.ParallelOptions { MaxDegreeOfParallelism = 8 },
                i => codigos.Add(new Indexador(Fn.User.ConexaoDB, "NFE_Lotes").ProxIndice));
            Assert.Equal(40, System.Linq.Enumerable.Count(System.Linq.Enumerable.Distinct(codigos)));
        }
    }
}
