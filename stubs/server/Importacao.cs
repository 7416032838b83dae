// Stand-in for the program's web server (PeldedexWEB): the endpoints of Arquivos › Importação (ImportaPessoas,
// ImportaProdutos, ImportaPrecoCusto) and the lookup lists (ObterLista), over the session company's database. An import
// takes the screen's *Config JSON (POSTed, or the content of its draft file), writes each good row into Empresa, Produto
// or TabelaPrecos_Produto, and answers the same object with each row's cStatus (1 Importado, 2 Erro) and Erro.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Peldedex.ServerStandIn
{
    public static class Importacao
    {
        // ImportaPessoasConfig.TpPessoa (= Empresa.tipoEmpresa), ImportaProdutosConfig.TpProduto, ImportaPrecoCustoConfig.TpAcao
        static readonly Dictionary<string, int> TpPessoa = new(StringComparer.OrdinalIgnoreCase) { ["Cliente"] = 1, ["Fornecedor"] = 2, ["Colaborador"] = 4, ["Prestador"] = 5, ["Funcionario"] = 6 };
        static readonly Dictionary<string, int> TpProduto = new(StringComparer.OrdinalIgnoreCase)
        {
            ["Pedra"] = 1, ["ProdutoComposto"] = 2, ["ProdutoAlmoxarifado"] = 3, ["ProdParaRevenda"] = 4, ["ProdutoProducao"] = 6, ["ServicoExterno"] = 7,
            ["Beneficiamento"] = 8, ["Ferramentas"] = 10, ["Porcelanato"] = 11, ["Veiculo"] = 12
        };
        static readonly Dictionary<string, int> TpAcao = new(StringComparer.OrdinalIgnoreCase) { ["AtualizarCusto"] = 1, ["AtualizarMargem"] = 2, ["AtualizarPreco"] = 3 };
        // ObterListaService.ListaConfig.TpLista → Codigo, Descricao (@s: Search)
        static readonly Dictionary<int, string> Listas = new()
        {
            [2] = "SELECT Codigo, Descricao FROM Produto WHERE Tipo IN (1, 11) ORDER BY Descricao",
            [3] = "SELECT Codigo, Descricao FROM Produto WHERE Tipo IN (2, 4) ORDER BY Descricao",
            [4] = "SELECT Codigo, Descricao FROM Produto WHERE Tipo IN (3, 10) ORDER BY Descricao",
            [5] = "SELECT Codigo, Descricao FROM Produto WHERE Tipo = 6 ORDER BY Descricao",
            [6] = "SELECT Codigo, Descricao FROM Produto WHERE Tipo = 7 ORDER BY Descricao",
            [7] = "SELECT Codigo, Descricao FROM Produto WHERE Tipo = 8 ORDER BY Descricao",
            [8] = "SELECT Codigo, Descricao FROM TabelaPrecos ORDER BY Codigo",
            [16] = "SELECT Codigo, Nome AS Descricao FROM Empresa WHERE tipoEmpresa = 1 AND CONCAT_WS(' ', Nome, NomeFantasia, cpfCnpj) LIKE CONCAT('%', @s, '%') ORDER BY Nome",
            [17] = "SELECT Codigo, Nome AS Descricao FROM Empresa WHERE tipoEmpresa = 4 AND CONCAT_WS(' ', Nome, NomeFantasia, cpfCnpj) LIKE CONCAT('%', @s, '%') ORDER BY Nome",
            [18] = "SELECT Codigo, Descricao FROM Produto WHERE Tipo = @s ORDER BY Descricao"
        };

        public static void Map(WebApplication app)
        {
            app.MapPost("/API/ImportaPessoas", (HttpRequest r) => Atende(r, Pessoas));
            app.MapPost("/API/ImportaProdutos", (HttpRequest r) => Atende(r, Produtos));
            app.MapPost("/API/ImportaPrecoCusto", (HttpRequest r) => Atende(r, PrecoCusto));
            app.MapMethods("/API/ObterLista", new[] { "GET", "POST" }, ObterLista);
        }

        static Task<IResult> Atende(HttpRequest req, Func<JsonObject, string, HttpRequest, Task<string>> acao)
        {
            return Db.Atende(req, (c, s, cx) => acao(c, cx, req));
        }

        static string T(JsonNode o, string n) { var v = o?[n]; return v == null ? "" : v.GetValueKind() == System.Text.Json.JsonValueKind.String ? v.GetValue<string>().Trim() : v.ToJsonString(); }
        static int I(JsonNode o, string n) { int.TryParse(T(o, n), out int i); return i; }
        static decimal D(JsonNode o, string n) { decimal.TryParse(T(o, n), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out decimal d); return d; }
        /// <summary>An enum sent as its number or its name.</summary>
        static int E(string v, Dictionary<string, int> nomes) { return int.TryParse(v, out int i) ? i : nomes.GetValueOrDefault(v); }
        static IEnumerable<JsonObject> Linhas(JsonObject c) { return (c["Lista"] as JsonArray ?? new JsonArray()).OfType<JsonObject>(); }

        /// <summary>Each row's outcome in cStatus/Erro: an empty error text means imported.</summary>
        static async Task Processa(JsonObject c, Func<JsonObject, Task<string>> linha)
        {
            foreach (var r in Linhas(c))
            {
                string erro;
                try { erro = await linha(r); }
                catch (Exception ex) { erro = ex.Message; }
                r["cStatus"] = erro.Length == 0 ? 1 : 2;
                r["Erro"] = erro;
            }
        }

        /// <summary>Inserts the row, or updates the one with the same key; an update keeps the stored value where the new one is empty or zero.</summary>
        static Task<int> Grava(string cx, string tabela, Dictionary<string, object> v)
        {
            string cols = string.Join(", ", v.Keys), pars = string.Join(", ", v.Keys.Select(k => "@" + k));
            string upd = string.Join(", ", v.Keys.Skip(1).Select(k => k + " = COALESCE(NULLIF(VALUES(" + k + "), ''), " + k + ")"));
            return Db.ExecutaEm(cx, "INSERT INTO " + tabela + " (" + cols + ") VALUES (" + pars + ") ON DUPLICATE KEY UPDATE " + upd, v.SelectMany(p => new[] { "@" + p.Key, p.Value }).ToArray());
        }

        static async Task<Dictionary<string, object>> Linha(string cx, string sql, params object[] p) { return (await Db.ConsultaEm(cx, sql, p)).FirstOrDefault(); }

        /// <summary>ImportaPessoasConfig: people of TipoPessoa into Empresa (tipoEmpresa); Nome is required. A row without a code
        /// takes the one with its CPF/CNPJ, else a new code; a code of another kind of record is refused.</summary>
        static async Task<string> Pessoas(JsonObject c, string cx, HttpRequest req)
        {
            int tipo = E(T(c, "TipoPessoa"), TpPessoa);
            if (tipo == 0) return "Tipo de pessoa não informado.";
            await Processa(c, async r =>
            {
                r["Tipo"] = tipo;
                string nome = T(r, "Nome"), doc = new string(T(r, "CpfCnpj").Where(char.IsLetterOrDigit).ToArray());
                if (nome.Length == 0) return "Nome não informado.";
                int cod = I(r, "Cod");
                if (cod == 0 && doc.Length > 0)
                    cod = (await Linha(cx, "SELECT Codigo FROM Empresa WHERE cpfCnpj = @d AND tipoEmpresa = @t", "@d", doc, "@t", tipo)).Int("Codigo");
                var atual = cod > 0 ? await Linha(cx, "SELECT tipoEmpresa FROM Empresa WHERE Codigo = @c", "@c", cod) : null;
                if (atual != null && atual.Int("tipoEmpresa") != tipo) return "O código " + cod + " pertence a outro cadastro.";
                if (cod == 0) cod = await Db.ProxCodigo(cx, "Empresa");

                string xUF = T(r["UF"], "Descricao"), xPais = T(r["Pais"], "Descricao"), xCidade = T(r["Cidade"], "Descricao");
                var uf = await Linha(cx, "SELECT nrUF, stUF FROM cad_UFs WHERE stUF = @s OR nrUF = @n", "@s", xUF, "@n", I(r["UF"], "Codigo"));
                var cidade = await Linha(cx, "SELECT nrMunicipio, stMunicipio FROM cad_Municipios WHERE nrMunicipio = @n OR (stMunicipio = @s AND (@u = 0 OR nrUF = @u))",
                                         "@n", I(r["Cidade"], "Codigo"), "@s", xCidade, "@u", uf.Int("nrUF"));
                await Grava(cx, "Empresa", new Dictionary<string, object>
                {
                    ["Codigo"] = cod, ["tipoEmpresa"] = tipo, ["descTipoEmpresa"] = TpPessoa.First(p => p.Value == tipo).Key, ["tipoPessoa"] = doc.Length > 11 ? 2 : 1,
                    ["Nome"] = nome, ["RazaoSocial"] = nome, ["NomeFantasia"] = T(r, "Fantasia"), ["cpfCnpj"] = doc, ["inscRG"] = T(r, "InscRG"),
                    ["codPais"] = I(r["Pais"], "Codigo") > 0 ? I(r["Pais"], "Codigo") : 1058, ["Pais"] = xPais.Length > 0 ? xPais : "BRASIL",
                    ["codUF"] = uf.Int("nrUF"), ["UF"] = uf != null ? uf.Texto("stUF") : xUF, ["codCidade"] = cidade.Int("nrMunicipio"),
                    ["Cidade"] = cidade != null ? cidade.Texto("stMunicipio") : xCidade, ["CEP"] = T(r, "CEP"), ["Bairro"] = T(r, "Bairro"), ["Rua"] = T(r, "Rua"),
                    ["Numero"] = T(r, "Numero"), ["Compl"] = T(r, "Compl"), ["Responsavel"] = T(r, "Responsavel"), ["Telefone"] = T(r, "Telefone"),
                    ["telefone1"] = T(r, "Telefone1"), ["telefone2"] = T(r, "Telefone2"), ["Celular"] = T(r, "Celular"), ["Email"] = T(r, "Email"),
                    ["ContatoNome"] = T(r, "Contato"), ["Observacao"] = T(r, "Observacao"), ["bloqCompra"] = T(r, "Bloqueado") == "true" ? 1 : 0, ["DataCadastro"] = DateTime.Now
                });
                r["Cod"] = cod;
                return "";
            });
            return "";
        }

        /// <summary>ImportaProdutosConfig. With no rows and a ProdutoPadrao code: that template product's details. Otherwise the rows into
        /// Produto (Descricao required; a row without a code gets a new one); a group given by name is found or created.</summary>
        static async Task<string> Produtos(JsonObject c, string cx, HttpRequest req)
        {
            var padrao = c["ProdutoPadrao"] as JsonObject;
            if (!Linhas(c).Any() && I(padrao, "Cod") > 0)
            {
                var p = await Linha(cx, "SELECT p.*, g.Descricao AS xGrupo FROM Produto p LEFT JOIN ParametrosSistema_Detalhe g ON g.Codigo = p.Grupo WHERE p.Codigo = @c", "@c", I(padrao, "Cod"));
                if (p == null) { padrao["Cod"] = 0; padrao["Erro"] = "Produto " + I(padrao, "Cod") + " não encontrado."; return ""; }
                padrao["Tipo"] = p.Int("Tipo"); padrao["Filial"] = p.Int("Filial"); padrao["xDesc"] = p.Texto("Descricao"); padrao["xUnid"] = p.Texto("MetricaTxt");
                padrao["xCat"] = new JsonObject { ["Codigo"] = p.Int("Grupo"), ["Descricao"] = p.Texto("xGrupo") };
                padrao["CustoUn"] = Convert.ToDecimal(p["Custo"]); padrao["Margem"] = Convert.ToDecimal(p["Margem"]); padrao["PrecoUn"] = Convert.ToDecimal(p["Preco"]);
                padrao["xNCM"] = p.Texto("stNcm"); padrao["xEAN"] = p.Texto("CodigoRef"); padrao["Erro"] = "";
                return "";
            }
            int tipo = E(T(c, "TipoProduto"), TpProduto);
            await Processa(c, async r =>
            {
                string desc = T(r, "xDesc"), xGrupo = T(r["xCat"], "Descricao");
                if (desc.Length == 0) return "Descrição não informada.";
                if (I(r, "Tipo") == 0) r["Tipo"] = tipo;
                int cod = I(r, "Cod"), grupo = I(r["xCat"], "Codigo");
                if (grupo == 0 && xGrupo.Length > 0)
                {
                    grupo = (await Linha(cx, "SELECT Codigo FROM ParametrosSistema_Detalhe WHERE Descricao = @d", "@d", xGrupo)).Int("Codigo");
                    if (grupo == 0) await Db.ExecutaEm(cx, "INSERT INTO ParametrosSistema_Detalhe (Codigo, Descricao) VALUES (@c, @d)", "@c", grupo = await Db.ProxCodigo(cx, "ParametrosSistema_Detalhe"), "@d", xGrupo);
                }
                if (cod == 0) cod = await Db.ProxCodigo(cx, "Produto");
                await Grava(cx, "Produto", new Dictionary<string, object>
                {
                    ["Codigo"] = cod, ["Descricao"] = desc, ["Tipo"] = I(r, "Tipo"), ["Grupo"] = grupo, ["MetricaTxt"] = T(r, "xUnid"), ["stNcm"] = T(r, "xNCM"),
                    ["CodigoRef"] = T(r, "xEAN"), ["Filial"] = I(r, "Filial"), ["Custo"] = D(r, "CustoUn"), ["Margem"] = D(r, "Margem"), ["Preco"] = D(r, "PrecoUn"),
                    ["Estoque"] = D(r, "EstoqueUn"), ["EstoquePadrao"] = D(r, "EstoquePadrao"), ["PercReposicao"] = D(r, "PercReposicao"), ["Moeda"] = T(r, "Moeda"),
                    ["Peso"] = D(r, "Peso"), ["Marca"] = T(r, "Marca")
                });
                r["Cod"] = cod;
                return "";
            });
            return "";
        }

        /// <summary>ImportaPrecoCustoConfig (Acao in the body, or in the query as the async upload sends it): each existing product's cost
        /// (Produto.Custo), or its price/margin in TabelaPreco (code 0: the system's own, Produto.Preco/Margem); the value must be above zero.</summary>
        static async Task<string> PrecoCusto(JsonObject c, string cx, HttpRequest req)
        {
            int acao = I(c, "Acao") > 0 ? I(c, "Acao") : E(req.Query["Acao"].ToString(), TpAcao), tabela = I(c["TabelaPreco"], "Codigo");
            if (acao == 0) return "Ação não informada.";
            if (tabela > 0 && acao != 1 && await Linha(cx, "SELECT Codigo FROM TabelaPrecos WHERE Codigo = @c", "@c", tabela) == null) return "Tabela de preços " + tabela + " não encontrada.";
            string campo = acao == 1 ? "Custo" : acao == 2 ? "Margem" : "Preco", falta = acao == 1 ? "Custo não informado." : acao == 2 ? "Margem não informada." : "Preço não informado.";
            await Processa(c, async r =>
            {
                var p = await Linha(cx, "SELECT Descricao FROM Produto WHERE Codigo = @c", "@c", I(r, "Cod"));
                if (p == null) return "Produto " + I(r, "Cod") + " não encontrado.";
                if (T(r, "xDesc").Length == 0) r["xDesc"] = p.Texto("Descricao");
                decimal v = D(r, acao == 1 ? "CustoUn" : acao == 2 ? "Margem" : "PrecoUn");
                if (v <= 0) return falta;
                if (acao == 1 || tabela == 0) await Db.ExecutaEm(cx, "UPDATE Produto SET " + campo + " = @v WHERE Codigo = @c", "@v", v, "@c", I(r, "Cod"));
                else await Db.ExecutaEm(cx, "INSERT INTO TabelaPrecos_Produto (CodTabela, CodProduto, " + campo + ") VALUES (@t, @c, @v) ON DUPLICATE KEY UPDATE " + campo + " = @v",
                                        "@t", tabela, "@c", I(r, "Cod"), "@v", v);
                return "";
            });
            return "";
        }

        /// <summary>ListaConfig[]: the list of query tipo, or (POST, ConsumirServicos) one per Tipo of the body; Search filters the search lists.</summary>
        static async Task<IResult> ObterLista(HttpRequest req)
        {
            var (c, _, cx) = await Db.Pedido(req);
            var tipos = int.TryParse(req.Query["tipo"], out int t) ? new List<int> { t } : (c["Tipo"] as JsonArray ?? new JsonArray()).Select(n => (int)n).ToList();
            var resposta = new JsonArray();
            foreach (int tipo in tipos)
            {
                string erro = cx == null ? Auth.SessaoInvalida : Listas.ContainsKey(tipo) ? "" : "Lista " + tipo + " não disponível.";
                var dados = erro.Length > 0 ? new List<Dictionary<string, object>>() : await Db.ConsultaEm(cx, Listas[tipo], "@s", T(c, "Search"));
                resposta.Add(new JsonObject
                {
                    ["Erro"] = erro, ["Search"] = T(c, "Search"), ["Tipo"] = new JsonArray(tipo),
                    ["Dados"] = new JsonArray(dados.Select(d => (JsonNode)new JsonObject { ["Codigo"] = d.Int("Codigo"), ["Descricao"] = d.Texto("Descricao") }).ToArray())
                });
            }
            return Program.Json(resposta);
        }
    }
}
