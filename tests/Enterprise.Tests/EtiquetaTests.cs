using System;
using System.Data;
using System.Linq;
using Peldedex;
using Peldedex.ClassesApoio;
using Peldedex.Etiquetas;
using Peldedex.Servicos;
using Peldedex.UI.Etiquetas;
using Xunit;
using ZebraPrinter = Peldedex.Business.Etiquetas.ZebraPrinter;

// The program keeps its logged-in user in the static Fn.User, which the test classes set: they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Enterprise.Tests
{
    /// <summary>
    /// Etiquetas › Imprimir Etiquetas through the program's classes against the server stand-in: the label queue that
    /// Lista.AtualizaLista loads (ListaEtiquetas) and groups into EtiquetaMgr, the report rows of a sheet and a thermal
    /// layout, and deletion. Each test queues its own labels, as the web ERP would, in the company's Etiquetas table.
    /// </summary>
    public class EtiquetaTests : IDisposable
    {
        readonly UserDefinition user;
        readonly string usuario = "TESTE " + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpper();

        public EtiquetaTests()
        {
            user = Sessao.Login();
            // two slab labels (thermal) and three product labels, two print runs of this test's user
            var dal = new DalHelper(user.ConexaoDB);
            for (int i = 1; i <= 5; i++)
                dal.ExecuteNonQuery("INSERT INTO Etiquetas (Data, Tipo, Usuario, IsTermica, Codigo, BarCode, Descricao1, Descricao2) VALUES (@d, @t, @u, @x, @c, @c, @d1, @d2)",
                    CommandType.Text, dal.CriarParametro("@d", DbType.DateTime, new DateTime(2024, 6, i <= 2 ? 1 : 2, 10, 0, 0)),
                    dal.CriarParametro("@t", DbType.Int32, i <= 2 ? 1 : 0), dal.CriarParametro("@u", DbType.String, usuario), dal.CriarParametro("@x", DbType.Int32, i <= 2 ? 1 : 0),
                    dal.CriarParametro("@c", DbType.String, "ETQ" + i), dal.CriarParametro("@d1", DbType.String, "MATERIAL " + i), dal.CriarParametro("@d2", DbType.String, "MEDIDA " + i));
        }

        /// <summary>Whatever the test left of its labels.</summary>
        public void Dispose()
        {
            var dal = new DalHelper(user.ConexaoDB);
            dal.ExecuteNonQuery("DELETE FROM Etiquetas WHERE Usuario = @u", CommandType.Text, dal.CriarParametro("@u", DbType.String, usuario));
        }

        EtiquetaMgr Grupo(string modelo, int dia)
        {
            user.Config.Parametros.MODELO_ETIQUETA_TERMICA = modelo;
            Assert.Equal("", Lista.AtualizaLista(user));
            return Lista.Etiquetas.SingleOrDefault(e => e.CriadoPor.Contains(usuario) && e.CriadoPor.Contains("0" + dia + "/06/2024"));
        }

        [Fact]
        public void Sheet_and_thermal_layouts_build_their_report_rows_and_the_labels_are_deleted()
        {
            // sheet (Pimaco 6080): the server asks for a start position; 3 gives two blank positions before the three labels
            var folha = Grupo("Pimaco6080", 2);
            Assert.IsType<EtiquetaDefault>(folha.ObjEtiqueta);
            Assert.IsType<ZebraPrinter.Pimaco6080>(folha.ObjEtiqueta.Report);
            var linhas = ((ZebraPrinter.Dados.EtiquetaDataTable)folha.ObjEtiqueta.CriaDataSetEtiquetaSistema(3).Tables[0]).Rows.Cast<ZebraPrinter.Dados.EtiquetaRow>().ToList();
            Assert.Equal(new[] { "1", "1", null, null, null }, linhas.Select(r => r.isSimulacao));
            Assert.Equal(new[] { "MATERIAL 3", "MATERIAL 4", "MATERIAL 5" }, linhas.Skip(2).Select(r => r.Texto1).OrderBy(t => t));
            Assert.All(linhas.Skip(2), r => Assert.True(r.Imagem1 != null && r.Imagem1.Length > 0));

            // thermal model CM: one job per slab label, each with its code, texts and barcode
            var termica = Grupo("CM", 1);
            Assert.IsType<EtiquetaCM>(termica.ObjEtiqueta);
            foreach (var etq in termica.ObjEtiqueta.Etiquetas)
            {
                Assert.IsType<ZebraPrinter.EtiquetaChapa>(termica.ObjEtiqueta.GetReportEtiqueta(etq.Tipo));
                var r = (ZebraPrinter.Dados.EtiquetaRow)termica.ObjEtiqueta.CriaDataSetEtiquetaTermica(etq).Tables[0].Rows.Cast<DataRow>().Single();
                Assert.Equal(etq.Codigo, r.Codigo);
                Assert.Equal(etq.Descricao1, r.Texto1);
                Assert.True(r.Imagem1.Length > 0);
            }

            // Excluir (as the list's button does, with the group's Ids), then reload: both runs are gone
            var lista = new ListaEtiquetas(user);
            Assert.True(lista.ExcluirEtiquetas(termica.IDs + "," + folha.IDs), lista.Config.Erro);
            Assert.Null(Grupo("CM", 1));
            Assert.Null(Grupo("CM", 2));
            Assert.False(new ListaEtiquetas(user).ExcluirEtiquetas(new System.Collections.Generic.List<int> { 0, -1 }));
        }
    }
}
