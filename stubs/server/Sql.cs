// Stand-in for the program's web server (PeldedexWEB): remote SQL (Servicos/SQLCommand.cs). GerarChaveAcessoBD
// hands out a short-lived key for a login session; ExecuteCommand/ExecuteDataTable run a CommandConfig with that key
// on the session company's database, T-SQL rewritten as the SQL Server stand-in provider does (TSql.cs).
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using MySqlConnector;
using Peldedex.SqlServerStandIn;

namespace Peldedex.ServerStandIn
{
    /// <summary>
    /// Maps three routes. GerarChaveAcessoBD turns a login session of type 'L' into a database key:
    /// a web_sessao row of type 'B' that expires after expireIn minutes, or 30 when expireIn is
    /// omitted. ExecuteCommand and ExecuteDataTable look up that 'B' key, open the session
    /// company's database, rewrite Cmd with TSql.ToMariaDb and bind each Parametro through Valor.
    /// The same CommandConfig comes back with Status 1, 2 or 3 and with Result holding a row count,
    /// DataSet XML with schema (Tipo 1) or a JSON array of row objects.
    /// </summary>
    public static class Sql
    {
        public static void Map(WebApplication app)
        {
            app.MapGet("/API/GerarChaveAcessoBD", GerarChaveAcessoBD);
            app.MapPost("/API/ExecuteCommand", (HttpRequest req) => Executa(req, false));
            app.MapPost("/API/ExecuteDataTable", (HttpRequest req) => Executa(req, true));
        }

        /// <summary>A Credencial whose Hash is a database key valid for expireIn minutes.</summary>
        static async Task<IResult> GerarChaveAcessoBD(string UserHash, int? expireIn)
        {
            var s = await Db.Sessao(UserHash, "L");
            if (s == null) return Program.Json(new { Hash = "", Erro = "Sessão inválida ou encerrada: o usuário não foi autenticado para acessar o sistema." });
            string chave = Db.NovoToken();
            await Db.Executa("INSERT INTO web_sessao (Hash, Tipo, CodUsuario, CodEmpresa, Criada, Expira) VALUES (@h, 'B', @u, @e, NOW(), NOW() + INTERVAL @m MINUTE)",
                             "@h", chave, "@u", s.Int("CodUsuario"), "@e", s.Int("CodEmpresa"), "@m", expireIn ?? 30);
            return Program.Json(new { Hash = chave, Codigo = s.Int("CodUsuario"), CodigoEmpresa = s.Int("CodEmpresa"), Situacao = 1, Validado = true, Erro = "" });
        }

        public class Parametro { public string Nome { get; set; } public DbType Tipo { get; set; } public JsonElement Valor { get; set; } }

        /// <summary>CommandConfig (Tipo 0 JSON / 1 XML; Status 1 Processado, 2 SemDados, 3 Erro).</summary>
        public class CommandConfig
        {
            public string Cmd { get; set; } = "";
            public List<Parametro> Parametros { get; set; } = new List<Parametro>();
            public int Tipo { get; set; }
            public int Status { get; set; }
            public string Erro { get; set; } = "";
            public string Result { get; set; } = "";
            public string UserHash { get; set; } = "";
        }

        static async Task<IResult> Executa(HttpRequest req, bool tabela)
        {
            var cfg = await Program.Corpo<CommandConfig>(req);
            cfg.Parametros ??= new List<Parametro>();
            var s = await Db.Sessao(cfg.UserHash, "B");
            if (s == null) { cfg.Status = 3; cfg.Erro = "Chave de Acesso ao Banco de Dados Inválida ou Expirada!"; return Program.Json(cfg); }
            try
            {
                var e = await Db.Linha("SELECT * FROM web_empresa WHERE Codigo = @c", "@c", s.Int("CodEmpresa"));
                using var cn = new MySqlConnection(Db.ConexaoEmpresa(e));
                await cn.OpenAsync();
                using var cmd = new MySqlCommand(TSql.ToMariaDb(cfg.Cmd), cn);
                foreach (var p in cfg.Parametros) cmd.Parameters.Add(new MySqlParameter(p.Nome, Valor(p)));
                if (!tabela)
                {
                    cfg.Result = (await cmd.ExecuteNonQueryAsync()).ToString();
                    cfg.Status = 1;
                    return Program.Json(cfg);
                }
                var dt = new DataTable("Table");
                using (var rd = await cmd.ExecuteReaderAsync()) dt.Load(rd);
                cfg.Status = dt.Rows.Count > 0 ? 1 : 2;
                if (cfg.Tipo == 1)
                {
                    var ds = new DataSet("NewDataSet");
                    ds.Tables.Add(dt);
                    using var sw = new System.IO.StringWriter();
                    ds.WriteXml(sw, XmlWriteMode.WriteSchema);
                    cfg.Result = sw.ToString();
                }
                else
                {
                    // as Newtonsoft writes a DataTable: [{"Coluna":valor,...},...]
                    var linhas = new List<Dictionary<string, object>>();
                    foreach (DataRow r in dt.Rows)
                    {
                        var l = new Dictionary<string, object>();
                        foreach (DataColumn c in dt.Columns) l[c.ColumnName] = r[c] is DBNull ? null : r[c];
                        linhas.Add(l);
                    }
                    cfg.Result = JsonSerializer.Serialize(linhas, Db.Json);
                }
            }
            catch (Exception ex) { cfg.Status = 3; cfg.Erro = ex.Message; }
            return Program.Json(cfg);
        }

        static object Valor(Parametro p)
        {
            var v = p.Valor;
            switch (v.ValueKind)
            {
                case JsonValueKind.String:
                    if (p.Tipo == DbType.Binary) return Convert.FromBase64String(v.GetString());
                    if (p.Tipo == DbType.DateTime || p.Tipo == DbType.Date || p.Tipo == DbType.DateTime2) return DateTime.Parse(v.GetString(), System.Globalization.CultureInfo.InvariantCulture);
                    return v.GetString();
                case JsonValueKind.Number: return v.TryGetInt64(out long l) ? l : v.GetDecimal();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return DBNull.Value;
            }
        }
    }
}
