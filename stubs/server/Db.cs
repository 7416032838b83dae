// Stand-in for the program's web server (PeldedexWEB): database access, sessions (and a request's session and company
// database) and the crypto contract (HashParameters.CreateParams) shared by the endpoint files.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using MySqlConnector;

namespace Peldedex.ServerStandIn
{
    public static class Db
    {
        /// <summary>The server's own tables (web_*) live in the same MariaDB database as the company's.</summary>
        public static readonly string Conexao = Environment.GetEnvironmentVariable("PELDEDEX_DB")
            ?? "Server=localhost;Database=peldedex;User ID=peldedex;Password=peldedex";

        public static readonly JsonSerializerOptions Json = new JsonSerializerOptions { PropertyNamingPolicy = null, PropertyNameCaseInsensitive = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static MySqlCommand Comando(MySqlConnection cn, string sql, object[] p)
        {
            var cmd = new MySqlCommand(sql, cn);
            for (int i = 0; i < p.Length; i += 2) cmd.Parameters.AddWithValue((string)p[i], p[i + 1] ?? DBNull.Value);
            return cmd;
        }

        /// <summary>Rows as name → value (DBNull → null), names case-insensitive. p: name, value, name, value...</summary>
        public static Task<List<Dictionary<string, object>>> Consulta(string sql, params object[] p) { return ConsultaEm(Conexao, sql, p); }

        public static async Task<List<Dictionary<string, object>>> ConsultaEm(string conexao, string sql, params object[] p)
        {
            using var cn = new MySqlConnection(conexao);
            await cn.OpenAsync();
            using var rd = await Comando(cn, sql, p).ExecuteReaderAsync();
            return Linhas(rd);
        }

        public static List<Dictionary<string, object>> Linhas(IDataReader rd)
        {
            var linhas = new List<Dictionary<string, object>>();
            while (rd.Read())
            {
                var l = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                for (int i = 0; i < rd.FieldCount; i++) l[rd.GetName(i)] = rd.IsDBNull(i) ? null : rd.GetValue(i);
                linhas.Add(l);
            }
            return linhas;
        }

        public static async Task<Dictionary<string, object>> Linha(string sql, params object[] p) { return (await Consulta(sql, p)).FirstOrDefault(); }

        public static Task<int> Executa(string sql, params object[] p) { return ExecutaEm(Conexao, sql, p); }

        public static async Task<int> ExecutaEm(string conexao, string sql, params object[] p)
        {
            using var cn = new MySqlConnection(conexao);
            await cn.OpenAsync();
            return await Comando(cn, sql, p).ExecuteNonQueryAsync();
        }

        /// <summary>The next code of a company table as the program's Indexador hands it out, past any code already used.</summary>
        public static async Task<int> ProxCodigo(string conexao, string tabela)
        {
            var l = await ConsultaEm(conexao, "INSERT INTO Indexador (Indice, Tabela) SELECT 0, @t FROM DUAL WHERE NOT EXISTS (SELECT 1 FROM Indexador WHERE Tabela = @t); " +
                "UPDATE Indexador SET Indice = GREATEST(Indice, (SELECT COALESCE(MAX(Codigo), 0) FROM " + tabela + ")) + 1 WHERE Tabela = @t; " +
                "SELECT Indice FROM Indexador WHERE Tabela = @t", "@t", tabela);
            return l[0].Int("Indice");
        }

        /// <summary>The company's own database, as its web_empresa row names it.</summary>
        public static string ConexaoEmpresa(Dictionary<string, object> e)
        {
            return new MySqlConnectionStringBuilder { Server = e.Texto("DbServer"), Database = e.Texto("DbName"), UserID = e.Texto("DbLogin"), Password = e.Texto("DbPass") }.ConnectionString;
        }

        public static string Texto(this Dictionary<string, object> l, string c) { return l != null && l.TryGetValue(c, out var v) && v != null ? Convert.ToString(v) : string.Empty; }
        public static int Int(this Dictionary<string, object> l, string c) { return l != null && l.TryGetValue(c, out var v) && v != null ? Convert.ToInt32(v) : 0; }
        public static bool Bool(this Dictionary<string, object> l, string c) { return Int(l, c) != 0; }

        public static string Sha256(string s) { return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(s ?? string.Empty))).ToLowerInvariant(); }
        public static string NovoToken() { return Convert.ToHexString(RandomNumberGenerator.GetBytes(32)).ToLowerInvariant(); }

        /// <summary>A session (web_sessao) of the given kind: 'L' login hash, 'B' database key; null when unknown or expired.</summary>
        public static Task<Dictionary<string, object>> Sessao(string hash, string tipo)
        {
            return Linha("SELECT s.*, u.Login, u.Nome, u.Email, u.Telefone, u.Departamento, u.CodigoUsuarioLocal, u.IsSystemAdm, ue.IsProprietario FROM web_sessao s " +
                         "JOIN web_usuario u ON u.Codigo = s.CodUsuario LEFT JOIN web_usuario_empresa ue ON ue.CodUsuario = s.CodUsuario AND ue.CodEmpresa = s.CodEmpresa " +
                         "WHERE s.Hash = @h AND s.Tipo = @t AND (s.Expira IS NULL OR s.Expira > NOW())", "@h", hash ?? string.Empty, "@t", tipo);
        }

        /// <summary>A login session and its company's database; (null, null) when the session is unknown or expired.</summary>
        public static async Task<(Dictionary<string, object> Sessao, string Conexao)> SessaoEmpresa(string hash)
        {
            var s = await Sessao(hash, "L");
            return s == null ? (null, null) : (s, ConexaoEmpresa(await Linha("SELECT * FROM web_empresa WHERE Codigo = @c", "@c", s.Int("CodEmpresa"))));
        }

        /// <summary>The request's JSON object (empty when the body holds none) and its login session: userHash in the body, else in the query.</summary>
        public static async Task<(JsonObject Config, Dictionary<string, object> Sessao, string Conexao)> Pedido(HttpRequest req)
        {
            JsonObject c;
            try { c = JsonNode.Parse((await new StreamReader(req.Body).ReadToEndAsync()).TrimStart('\uFEFF')) as JsonObject ?? new JsonObject(); }
            catch (Exception) { c = new JsonObject(); }
            string hash = c["userHash"]?.ToString() ?? "";
            var (s, cx) = await SessaoEmpresa(hash.Length > 0 ? hash : req.Query["userHash"].ToString());
            return (c, s, cx);
        }

        /// <summary>Answers the request's own config with the error text of acao (config, session, company database) in Erro:
        /// empty on success, Auth.SessaoInvalida for an unknown session.</summary>
        public static async Task<IResult> Atende(HttpRequest req, Func<JsonObject, Dictionary<string, object>, string, Task<string>> acao)
        {
            var (c, s, cx) = await Pedido(req);
            string erro = Auth.SessaoInvalida;
            if (cx != null)
                try { erro = await acao(c, s, cx); }
                catch (Exception ex) { erro = ex.Message; }
            c["Erro"] = erro;
            return Program.Json(c);
        }

        /// <summary>CRYPTO CONTRACT: [{"Key":"1","Val":texto}] → AES-256-CBC (key+IV from PBKDF2-SHA1(salt, "PeldedexSalt", 1000)) → Base64 → UrlTokenEncode.
        /// Null when the Base64 holds "GUID" (any case): the program strips that text before decrypting, so the caller picks another salt.</summary>
        public static string CreateParams(string texto, string salt)
        {
            string json = JsonSerializer.Serialize(new[] { new { Key = "1", Val = texto } });
            byte[] kiv = Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(salt), Encoding.ASCII.GetBytes("PeldedexSalt"), 1000, HashAlgorithmName.SHA1, 48);
            using var aes = Aes.Create();
            aes.Key = kiv[..32];
            string b64 = Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(json), kiv[32..48], PaddingMode.PKCS7));
            // HttpServerUtility.UrlTokenEncode: base64url without '=' plus the count of removed '='
            if (b64.Contains("guid", StringComparison.OrdinalIgnoreCase)) return null;
            string token = Convert.ToBase64String(Encoding.ASCII.GetBytes(b64)), semPad = token.TrimEnd('=');
            return semPad.Replace('+', '-').Replace('/', '_') + (token.Length - semPad.Length);
        }
    }
}
