/*
 * Runs the people, product and price/cost import services against the company database opened by
 * Sessao.Login, then reads the written rows back with DalHelper. Every name or description sent
 * ends with a random marker, so the tests find only their own rows and Dispose removes them by
 * that suffix. People are sent as an in-memory config, products through a JSON draft file, prices
 * through a draft sent asynchronously, and costs as a plain post. At its end the price test puts
 * back the cost and the price rows it changed.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Web.Script.Serialization;
using Peldedex;
using Peldedex.ClassesApoio;
using Peldedex.Servicos;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>
    /// Arquivos › Importação through the program's *Service classes against the server stand-in: each sends two rows,
    /// which land in the company database.
    /// </summary>
    public class ImportacaoTests : IDisposable
    {
        readonly UserDefinition user;
        readonly DalHelper dal;
        /// <summary>
        /// The marker is eight uppercase hex characters of a new GUID. xUnit builds a fresh
        /// instance per test, so each test and its Dispose share one marker.
        /// </summary>
        readonly string marca = Guid.NewGuid().ToString("N").Substring(0, 8).ToUpper();

        public ImportacaoTests()
        {
            user = Sessao.Login();
            dal = new DalHelper(user.ConexaoDB);
        }

        /// <summary>The rows this test wrote.</summary>
        public void Dispose()
        {
            // Both deletes run after every test, and the LIKE on the trailing marker matches only
            // rows this instance wrote.
            dal.ExecuteNonQuery("DELETE FROM Empresa WHERE Nome LIKE '%" + marca + "'");
            dal.ExecuteNonQuery("DELETE FROM Produto WHERE Descricao LIKE '%" + marca + "'");
        }

        /// <summary>The draft file as the import screens write it (JavaScriptSerializer), which ConsumirServico(FileInfo) uploads.</summary>
        static FileInfo Rascunho(object config)
        {
            var fi = new FileInfo(Path.Combine(Path.GetTempPath(), "Importacao_" + Guid.NewGuid().ToString("N") + ".json"));
            File.WriteAllText(fi.FullName, new JavaScriptSerializer().Serialize(config));
            return fi;
        }

        [Fact]
        public void People_are_written_into_Empresa_with_their_kind()
        {
            var cfg = new ImportaPessoasConfig { userHash = user.ID, TipoPessoa = ImportaPessoasConfig.TpPessoa.Fornecedor.ToString() };
            cfg.SetNullables();
            cfg.Lista.Add(new ImportaPessoasConfig.DetalhePessoa { Nome = "FORNECEDOR A " + marca, CpfCnpj = "1" + marca, UF = new ObterListaService.DetalheData { Descricao = "SP" }, Cidade = new ObterListaService.DetalheData { Descricao = "SAO PAULO" } });
            cfg.Lista.Add(new ImportaPessoasConfig.DetalhePessoa { Nome = "FORNECEDOR B " + marca, Email = "b@fornecedor.example" });
            var ret = new ImportaPessoasService(cfg).ConsumirServico();

            Assert.Equal("", ret.Erro);
            // ORDER BY Nome puts A before B, so the next assertion also requires the service to
            // return the codes in the order the rows were sent.
            DataTable tb = dal.ExecuteDataTable("SELECT Codigo, tipoEmpresa, codCidade FROM Empresa WHERE Nome LIKE '%" + marca + "' ORDER BY Nome");
            Assert.Equal(ret.Lista.Select(p => p.Cod), tb.Rows.Cast<DataRow>().Select(r => Fn.GetInt(r, "Codigo")));
            // Both rows carry the kind sent as Fornecedor, which is stored as 2.
            Assert.All(tb.Rows.Cast<DataRow>(), r => Assert.Equal(2, Fn.GetInt(r, "tipoEmpresa")));
            // Only row A sent a UF and a city, both given by description, and the service has to
            // resolve them to this city code.
            Assert.Equal(3550308, Fn.GetInt(tb.Rows[0], "codCidade"));
        }

        [Fact]
        public void Products_take_the_template_and_are_written_into_Produto()
        {
            // the template (Produto Modelo) the screen asks for first, as uiImportaProdutos.ObterProdutoPadrao(codigo) does
            var modelo = new ImportaProdutosService(user);
            // A config holding just the template's code asks for the template. Its type, category
            // and NCM then feed every product row.
            modelo.Config.ProdutoPadrao = new ImportaProdutosConfig.DetalheProduto { Cod = 101 };
            var padrao = modelo.ConsumirServico().ProdutoPadrao;
            Assert.Equal(ImportaProdutosConfig.TpProduto.Pedra, padrao.Tipo);
            Assert.Equal("M2", padrao.xUnid);
            Assert.Equal("GRANITOS", padrao.xCat.Descricao);

            var cfg = new ImportaProdutosConfig { userHash = user.ID, TipoProduto = ImportaProdutosConfig.TpProduto.Pedra.ToString(), ProdutoPadrao = padrao };
            cfg.SetNullables();
            foreach (var d in new[] { "GRANITO A " + marca, "GRANITO B " + marca })
                cfg.Lista.Add(new ImportaProdutosConfig.DetalheProduto { Tipo = padrao.Tipo, xDesc = d, xUnid = "M2", xCat = padrao.xCat, PrecoUn = 300m, xNCM = padrao.xNCM });
            var arquivo = Rascunho(cfg);
            var ret = new ImportaProdutosService(user).ConsumirServico(arquivo);
            arquivo.Delete();

            Assert.Equal("", ret.Erro);
            DataTable tb = dal.ExecuteDataTable("SELECT Codigo, Tipo, Grupo, MetricaTxt, Preco FROM Produto WHERE Descricao LIKE '%" + marca + "' ORDER BY Descricao");
            Assert.Equal(ret.Lista.Select(p => p.Cod), tb.Rows.Cast<DataRow>().Select(r => Fn.GetInt(r, "Codigo")));
            // Pedra is stored as Tipo 1, and the template code 101 ends up as each product's
            // Grupo.
            Assert.All(tb.Rows.Cast<DataRow>(), r => Assert.True(Fn.GetInt(r, "Tipo") == 1 && Fn.GetInt(r, "Grupo") == 101 && Fn.GetString(r, "MetricaTxt") == "M2" && Fn.CDec(r["Preco"]) == 300m));
        }

        [Fact]
        public void Prices_go_into_the_chosen_table_and_costs_into_Produto()
        {
            // First throws if the seeded database has no price table with this description.
            var tabela = new ObterListaService(ObterListaService.ListaConfig.TpLista.TabelaPrecos, user.ID).ConsumirServico().Dados.First(t => t.Descricao == "TABELA ATACADO");
            var cfg = new ImportaPrecoCustoService(user).Config;
            cfg.Acao = ImportaPrecoCustoConfig.TpAcao.AtualizarPreco;
            cfg.TabelaPreco = tabela;
            cfg.Lista.Add(new ImportaPrecoCustoConfig.DetalheProduto { Cod = 102, PrecoUn = 140.5m });
            cfg.Lista.Add(new ImportaPrecoCustoConfig.DetalheProduto { Cod = 103, PrecoUn = 38m });
            // This service is built from the config taken from the first one, and the same config
            // is written as the draft that the async call uploads. Result blocks until the call
            // finishes.
            var srv = new ImportaPrecoCustoService(cfg);
            var arquivo = Rascunho(cfg);
            var ret = srv.ConsumirServicoAsync(arquivo).Result;
            arquivo.Delete();

            Assert.Equal("", ret.Erro);
            // GetData returns text, so the comma becomes a point for a culture-independent
            // comparison, with four decimal places expected.
            Assert.Equal("140.5000", dal.GetData("SELECT Preco FROM TabelaPrecos_Produto WHERE CodTabela = " + tabela.Codigo + " AND CodProduto = 102", "Preco").Replace(',', '.'));

            // costs: the JSON post (no draft), on Produto
            decimal custo = dal.ExecuteScalar("SELECT Custo FROM Produto WHERE Codigo = 103") is decimal c ? c : 0m;
            var custos = new ImportaPrecoCustoService(user);
            custos.Config.Acao = ImportaPrecoCustoConfig.TpAcao.AtualizarCusto;
            // Adding 1 to the current cost makes the change visible whatever the seeded value.
            custos.Config.Lista.Add(new ImportaPrecoCustoConfig.DetalheProduto { Cod = 103, CustoUn = custo + 1 });
            Assert.Equal("", custos.ConsumirServico().Erro);
            Assert.Equal(custo + 1, Fn.CDec(dal.ExecuteScalar("SELECT Custo FROM Produto WHERE Codigo = 103")));
            // The invariant culture keeps a point in the SQL literal even when the thread runs
            // pt-BR, as Sessao.LoginFiscal sets it.
            dal.ExecuteNonQuery("UPDATE Produto SET Custo = " + custo.ToString(System.Globalization.CultureInfo.InvariantCulture) + " WHERE Codigo = 103");
            // Removes the price rows for both products in the chosen table, though only 102 is
            // checked.
            dal.ExecuteNonQuery("DELETE FROM TabelaPrecos_Produto WHERE CodTabela = " + tabela.Codigo + " AND CodProduto IN (102, 103)");
        }
    }
}
