// Stand-in for SQL Server (System.Data.SqlClient): an ADO.NET provider, registered in App.config under the
// invariant name Peldedex.SqlServerStandIn, that hands each connection, command, parameter and data adapter
// on to MariaDB through MySqlConnector. It maps the SQL-Server-style connection string and rewrites the
// T-SQL forms the program's SQL uses (TSql.cs) just before a command runs.
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using MySqlConnector;

namespace Peldedex.SqlServerStandIn
{
    public sealed class SqlServerStandInFactory : DbProviderFactory
    {
        public static readonly SqlServerStandInFactory Instance = new SqlServerStandInFactory();
        public override DbConnection CreateConnection() { return new StandInConnection(); }
        public override DbParameter CreateParameter() { return new MySqlParameter(); }
        public override DbDataAdapter CreateDataAdapter() { return new StandInDataAdapter(); }
    }

    public sealed class StandInDataAdapter : DbDataAdapter { }

    public sealed class StandInConnection : DbConnection
    {
        internal readonly MySqlConnection Inner = new MySqlConnection();
        string cs = string.Empty;

        /// <summary>
        /// The getter gives back the SQL Server form as set; the inner connection holds the mapped
        /// one.
        /// </summary>
        public override string ConnectionString { get { return cs; } set { cs = value ?? string.Empty; Inner.ConnectionString = ParaMariaDb(cs); } }
        public override string Database { get { return Inner.Database; } }
        public override string DataSource { get { return Inner.DataSource; } }
        public override string ServerVersion { get { return Inner.ServerVersion; } }
        public override ConnectionState State { get { return Inner.State; } }
        public override void ChangeDatabase(string databaseName) { Inner.ChangeDatabase(databaseName); }
        public override void Open() { Inner.Open(); }
        public override void Close() { Inner.Close(); }
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { return Inner.BeginTransaction(isolationLevel); }
        protected override DbCommand CreateDbCommand() { return new StandInCommand { Connection = this }; }
        protected override void Dispose(bool disposing) { if (disposing) Inner.Dispose(); base.Dispose(disposing); }

        /// <summary>Data Source (host[\instance][,port]), Initial Catalog, User ID, Password, Connect Timeout;
        /// the other SQL Server keys (Integrated Security, Persist Security Info...) have no MariaDB meaning.</summary>
        public static string ParaMariaDb(string sqlServer)
        {
            // For example Data Source=.\SQLEXPRESS,1433;Initial Catalog=Loja gives
            // Server=localhost, Port=1433, Database=Loja: the port is cut at the comma and the
            // instance name dropped. Without a port MySqlConnector's default 3306 applies.
            var origem = new DbConnectionStringBuilder { ConnectionString = sqlServer };
            var destino = new MySqlConnectionStringBuilder();
            foreach (string chave in origem.Keys)
            {
                string valor = Convert.ToString(origem[chave]);
                switch (chave.ToLowerInvariant().Replace(" ", string.Empty))
                {
                    case "datasource": case "server": case "address": case "addr": case "networkaddress":
                        string host = valor.Replace("tcp:", string.Empty);
                        int virgula = host.IndexOf(',');
                        if (virgula >= 0) { destino.Port = uint.Parse(host.Substring(virgula + 1)); host = host.Substring(0, virgula); }
                        if (host.IndexOf('\\') >= 0) host = host.Substring(0, host.IndexOf('\\'));
                        destino.Server = host == "." || host.ToLowerInvariant() == "(local)" ? "localhost" : host;
                        break;
                    case "initialcatalog": case "database": destino.Database = valor; break;
                    case "userid": case "uid": case "user": destino.UserID = valor; break;
                    case "password": case "pwd": destino.Password = valor; break;
                    case "connecttimeout": case "connectiontimeout": case "timeout": destino.ConnectionTimeout = uint.Parse(valor); break;
                }
            }
            return destino.ConnectionString;
        }
    }

    public sealed class StandInCommand : DbCommand
    {
        readonly MySqlCommand inner = new MySqlCommand();
        StandInConnection conexao;

        /// <summary>The program's T-SQL as given; the MariaDB form is made only when the command runs.</summary>
        public override string CommandText { get; set; } = string.Empty;
        public override int CommandTimeout { get { return inner.CommandTimeout; } set { inner.CommandTimeout = value; } }
        public override CommandType CommandType { get { return inner.CommandType; } set { inner.CommandType = value; } }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get { return inner.UpdatedRowSource; } set { inner.UpdatedRowSource = value; } }
        protected override DbConnection DbConnection { get { return conexao; } set { conexao = (StandInConnection)value; inner.Connection = conexao == null ? null : conexao.Inner; } }
        protected override DbParameterCollection DbParameterCollection { get { return inner.Parameters; } }
        protected override DbTransaction DbTransaction { get { return inner.Transaction; } set { inner.Transaction = (MySqlTransaction)value; } }
        public override void Cancel() { inner.Cancel(); }
        /// <summary>
        /// Prepare does nothing in this stub, whereas SqlCommand.Prepare prepares the statement on
        /// the server.
        /// </summary>
        public override void Prepare() { }
        protected override DbParameter CreateDbParameter() { return new MySqlParameter(); }
        public override int ExecuteNonQuery() { return Preparar().ExecuteNonQuery(); }
        public override object ExecuteScalar() { return Preparar().ExecuteScalar(); }
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { return Preparar().ExecuteReader(behavior); }

        MySqlCommand Preparar()
        {
            // Only text commands are rewritten; a stored procedure name passes to MariaDB as
            // given.
            inner.CommandText = CommandType == CommandType.Text ? TSql.ToMariaDb(CommandText) : CommandText;
            foreach (MySqlParameter p in inner.Parameters)
            {
                object v = p.Value;
                // SqlDateTime.Null and other SqlTypes values that DalHelper puts in parameters
                if (v is INullable n) v = n.IsNull ? DBNull.Value : v.GetType().GetProperty("Value").GetValue(v, null);
                // A DateTime or Date parameter given as a string is parsed with the current
                // culture before it reaches MariaDB.
                if (v is string s && (p.DbType == DbType.DateTime || p.DbType == DbType.Date)) v = DateTime.Parse(s);
                if (!ReferenceEquals(v, p.Value)) p.Value = v;
            }
            return inner;
        }
    }
}
