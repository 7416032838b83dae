// Stand-in for SQL Server: turns the T-SQL forms that the program's SQL uses into MariaDB's dialect.
// Shared (linked) by the ADO.NET stand-in provider (stubs/SqlServer) and the server stand-in (stubs/server).
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Peldedex.SqlServerStandIn
{
    public static class TSql
    {
        const RegexOptions I = RegexOptions.IgnoreCase | RegexOptions.Singleline;

        public static string ToMariaDb(string sql)
        {
            if (string.IsNullOrEmpty(sql)) return sql;
            // '...' literals are set aside so only the code around them is rewritten
            var literais = new List<string>();
            string s = Regex.Replace(sql, "'(?:[^']|'')*'", m => { literais.Add(m.Value); return "\u0001" + (literais.Count - 1) + "\u0001"; });

            // DDL (CreateTableDB): ON [PRIMARY], WITH (PAD_INDEX ...), CLUSTERED, [type], nvarchar(max)
            s = Regex.Replace(s, @"\s+ON\s+\[PRIMARY\]|\)\s*WITH\s*\(\s*PAD_INDEX[^)]*\)|\s+CLUSTERED\b", m => m.Value.TrimStart().StartsWith(")") ? ")" : "", I);
            s = Regex.Replace(s, @"(?<=\]\s+)\[(int|bigint|smallint|tinyint|bit|float|decimal|numeric|datetime|date|nvarchar|varchar|nchar|char|varbinary)\]", "$1", I);
            s = Regex.Replace(s, @"\bn?varchar\s*\(\s*max\s*\)", "longtext", I);
            s = Regex.Replace(s, @"\bvarbinary\s*\(\s*max\s*\)", "longblob", I);
            // [name] -> `name`
            s = Regex.Replace(s, @"\[([^\]\r\n]+)\]", "`$1`");
            // SELECT TOP n ... -> SELECT ... LIMIT n
            var top = Regex.Match(s, @"^(\s*SELECT\s+(?:DISTINCT\s+)?)TOP\s*\(?\s*(\d+)\s*\)?\s+", I);
            if (top.Success)
                s = top.Groups[1].Value + s.Substring(top.Length).TrimEnd().TrimEnd(';') + " LIMIT " + top.Groups[2].Value;
            // UPDATE t SET ... FROM t WHERE ... -> UPDATE t SET ... WHERE ...
            s = Regex.Replace(s, @"^(\s*UPDATE\s+(\S+)\s+SET\s+.*?)\s+FROM\s+\2(\s+WHERE\b)", "$1$3", I);

            return Regex.Replace(s, "\u0001(\\d+)\u0001", m => literais[int.Parse(m.Groups[1].Value)]);
        }
    }
}
