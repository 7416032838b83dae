using System;
using System.Text;
using System.Data;
using System.Data.Common;
using Peldedex.ClassesApoio;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data.SqlTypes;

namespace Peldedex.ClassesApoio
{
    /// <summary>
    /// Only the provider name, the connection string, Success and erro are serialized; the factory,
    /// the connection, the stored exception and sqlnull are marked NonSerialized and come back null
    /// or default.
    /// </summary>
    [Serializable()]
    public class DalHelper
    {
        /// <summary>
        /// Value written into DateTime parameters whose non-empty text fails IsDate.
        /// </summary>
        [NonSerialized]
        SqlDateTime sqlnull;
        /// <summary>
        /// The shared connection. Every CriarConexao call replaces it with a new, unopened
        /// instance, and every Execute method points its command at whatever it holds after
        /// VerificarConexao.
        /// </summary>
        [NonSerialized]
        DbConnection conexao = null;
        /// <summary>
        /// Built once in the constructor and used to create connections, data adapters and
        /// parameters; if it stays null, those calls throw and are caught by their callers.
        /// </summary>
        [NonSerialized]
        DbProviderFactory providerFactory = null;
        /// <summary>
        /// Provider invariant name handed to DbProviderFactories.GetFactory.
        /// </summary>
        private string ProviderName = Peldedex.Properties.Settings.Default.ProviderName;
        /// <summary>
        /// Last failure captured by any method; GetError reads its message.
        /// </summary>
        [NonSerialized]
        Exception Excessao = null;

        /// <summary>
        /// Returns the last captured exception, or null when nothing has failed yet.
        /// </summary>
        public Exception GetExcessao()
        {
            return Excessao;
        }
        public bool Success { get; set; }
        public string erro { get; set; }

        public DalHelper(string connectString)
        {
            // Success starts true and is only set back to false by a failure; nothing in this
            // class resets it, so callers check it after a batch of calls.
            Success = true;
            try
            {
                erro = string.Empty;
                if (erro == string.Empty)
                {
                    // GetFactory throws when the provider name is not registered; the catch below
                    // then leaves Success false and erro filled, and the object has no factory.
                    providerFactory = DbProviderFactories.GetFactory(ProviderName);
                    this.ConnectionString = connectString;
                    // Only creates the connection object; nothing is opened until VerificarConexao
                    // or TestaConexao.
                    CriarConexao();

                }
                else
                {
                    Success = false;
                    this.erro = "Erro ao se conectar ao banco - Variável de conexão inválida" +
                         " \n Parâmetro 'CONEXAO' nao foi encontrado no arquivo de conexão " +
                        "\n " + erro;
                }

            }
            catch (Exception ex)
            {
                Excessao = ex;
                Success = false;
                this.erro = GetError();
            }
        }
        /// <summary>
        /// Kept private; GetConnectionString and ToString expose it, turning null into an empty
        /// string.
        /// </summary>
        private string ConnectionString { get; set; }

        public string GetConnectionString()
        {
            if (string.IsNullOrEmpty(this.ConnectionString)) this.ConnectionString = string.Empty;
            return this.ConnectionString;
        }
        #region "Metodos"

        /// <summary>
        /// Closes and disposes the current connection but keeps the reference, so a later
        /// VerificarConexao sees a non-open state and builds a new one. Errors are swallowed, so
        /// calling it several times in a row, as ExecuteNonQuery does, is harmless.
        /// </summary>
        public void Fechar()
        {
            try
            {
                if (conexao != null)
                {
                    conexao.Close();
                    conexao.Dispose();
                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// On success returns a new, unopened connection carrying ConnectionString; on failure the
        /// error is recorded but Success is not touched here, and the previous conexao value
        /// (possibly null) is returned.
        /// </summary>
        public IDbConnection CriarConexao()
        {
            try
            {
                conexao = providerFactory.CreateConnection();
                conexao.ConnectionString = ConnectionString;
            }
            catch (Exception erro)
            {
                Excessao = erro;
                this.erro = GetError();
            }

            return conexao;
        }
        /// <summary>
        /// Ensures conexao is open, reusing it only when it is already Open; otherwise a fresh
        /// connection is created and opened. Open is not guarded, so a failure propagates to the
        /// calling Execute method's catch.
        /// </summary>
        public void VerificarConexao()
        {
            if (conexao == null)
            {

                CriarConexao();
                conexao.Open();
            }
            else
            {
                if (!(conexao.State == ConnectionState.Open))
                {
                    CriarConexao();
                    conexao.Open();
                }


            }

        }


        /// <summary>
        /// Retorna uma string com o comando de seleção de uma dada tabela , aceita opcionalmente um filtro WHERE
        /// </summary>
        /// <param name="nomeTabela">Informa o nome da tabela de seleção</param>
        /// 
        /// <returns>retorna uma string com o comando SQL Transact
        /// </returns>
        public static string SelectTop(string nomeTabela)
        {
            // Example: SelectTop("Cliente") produces "select TOP 1 * FROM Cliente".
            return SelectTop(nomeTabela, string.Empty, 1, string.Empty);
        }
        /// <summary>
        /// Retorna uma string com o comando de seleção de uma dada tabela , aceita opcionalmente um filtro WHERE
        /// </summary>
        /// <param name="nomeTabela">Informa o nome da tabela de seleção</param>
        /// <param name="campo">informa o campo a ser utilizado</param> 
        /// 
        /// <returns>retorna uma string com o comando SQL Transact
        /// </returns>
        public static string SelectTop(string nomeTabela, string campo)
        {
            return SelectTop(nomeTabela, string.Empty, 1, campo);
        }


        /// <summary>
        /// Retorna uma string com o comando de seleção de uma dada tabela , aceitando como parametro o filtro WHERE
        /// </summary>
        /// <param name="nomeTabela">Informa o nome da tabela de seleção</param>        
        /// <param name="filtro">informa o comando where para ser executado</param>       
        /// <param name="Numero">Numero de registros retornados - "TOP"</param>
        /// <param name="campo">String com o nome do campo a ser retornado - Parâmetro Opcional </param>      
        /// <returns>retorna uma string com o comando SQL Transact
        /// </returns>
        public static string SelectTop(string nomeTabela, string filtro, Int32 Numero, string campo)
        {
            // Zero becomes 1; other values, negative ones included, are written as given.
            Numero = (Numero == 0 ? 1 : Numero);

            StringBuilder comandotexto = new StringBuilder();
            comandotexto.Append("select TOP ");

            // An empty field name selects every column with "*".
            campo = (campo == string.Empty ? "*" : campo);


            comandotexto.Append(Numero.ToString());
            comandotexto.Append(" " + campo + " FROM " + nomeTabela);
            if (!string.IsNullOrEmpty(filtro))
            {
                // The check is case-insensitive and looks anywhere in the text. Example: filtro
                // "Id = 5" gives "select TOP 1 * FROM Cliente  WHERE Id = 5", while "where Id = 5"
                // is appended unchanged.
                if (!filtro.ToUpper().Contains("WHERE")) filtro = " WHERE " + filtro; ;
                comandotexto.Append(" " + filtro);
            }


            return comandotexto.ToString();
        }



        /// <summary>
        ///  Retorna um novo SqlCommand para a instrução sql passada em cmdText, pronto para executar a instrução.    
        /// </summary>
        /// <param name="cmdText">Comando SQL desejado ou "Procedure"  </param>
        /// <param name="cmdType"> CommandType (Text, StoredProcedure, TableDirect)</param>                
        ///  <returns>Retorna um novo DbCommand pronto para ser executado</returns>
        public DbCommand CriarComando(string cmdText, CommandType cmdType)
        {
            // Returns null on failure instead of throwing, and in that case sets Success to false
            // and erro. The Execute methods that receive the null then fail with their own
            // exception, but erro keeps this first message because GetError does not overwrite a
            // non-empty erro.
            DbCommand cmd = null;
            try
            {
                // Replaces conexao; the command is created on this new unopened connection and is
                // reassigned to the open one when executed.
                CriarConexao();
                cmd = conexao.CreateCommand();

                cmd.CommandText = cmdText;
                cmd.CommandType = cmdType;

                return cmd;

            }
            catch (Exception ex)
            {
                StringBuilder mesagem = new StringBuilder();
                mesagem.Append(ex.Message);                
                // Appends the SQL text to the message so the stored exception shows which
                // statement failed.
                mesagem.Append("Instrução Sql: "+ cmdText + "\r\n");
                Excessao = new Exception(mesagem.ToString(), ex);
                erro = GetError();
                Success = false;
                return null;
            }

        }


        /// <summary>
        ///  Retorna um novo SqlCommand para a instrução sql passada em cmdText, pronto para executar a instrução.    
        /// </summary>
        /// <param name="cmdText">Comando SQL desejado ou "Procedure"  </param>
        /// <param name="cmdType"> CommandType (Text, StoredProcedure, TableDirect)</param>
        /// <param name="parameters">Parâmetros utilizados na instrução</param>        
        ///  <returns>Retorna um novo DbCommand pronto para ser executado</returns>
        public DbCommand CriarComando(string cmdText, CommandType cmdType, params DbParameter[] parameters)
        {
            // Tracks the parameter being processed so the catch block can report which one caused
            // the error.
            DbParameter paramTemp = null;
            DbCommand cmd = null;
            try
            {
                CriarConexao();

                cmd = conexao.CreateCommand();

                cmd.CommandText = cmdText;
                cmd.CommandType = cmdType;

                if (parameters != null)
                {
                    foreach (DbParameter par in parameters)
                    {
                        paramTemp = par;
                        // Param and par refer to the same object, so the changes made below affect
                        // the parameter added to the command.
                        DbParameter Param = par;

                        // For OleDb the parameter type is narrowed to OleDbType.Date; for other
                        // providers the DbType is assigned again unchanged.
                        if (Param.DbType == DbType.DateTime)
                        {
                            OleDbParameter oleParam = Param as OleDbParameter;
                            if (oleParam == null) Param.DbType = DbType.DateTime;
                            else oleParam.OleDbType = System.Data.OleDb.OleDbType.Date;

                        }

                        // DBNull.Value prints as an empty string, so a DateTime parameter made by
                        // CriarParametro from a null value also takes this branch and gets
                        // SqlDateTime.Null.
                        if (Param.Value == null || string.IsNullOrEmpty(Param.Value.ToString()))
                        {//se o parâmetro for vazio e null

                            switch (Param.DbType)
                            {
                                case DbType.DateTime:

                                    SqlDateTime dt = SqlDateTime.Null;

                                    Param.Value = dt;
                                   
                                    break;
                                // Empty or null Single values are sent as 0 rather than as a
                                // database null.
                                case DbType.Single: Param.Value = 0;
                                    break;
                                default:
                                    break;
                            }


                        }
                        else
                        {
                            switch (Param.DbType)
                            {
                                case DbType.DateTime:

                                    // Non-empty text that IsDate rejects, such as "abc" or a year
                                    // before 1753, is replaced with sqlnull instead of being sent
                                    // as given.
                                    if (!IsDate(Param.Value.ToString()))
                                    {
                                        Param.Value = sqlnull;
                                    }                                
                                    break;
                                case DbType.Binary:
                                    break;

                                default:
                                    break;
                            }

                        }

                        if (par!= null)
                        {
                            cmd.Parameters.Add(par);
                        }

                    }
                }


                return cmd;
            }
            catch (Exception ex)
            {
                StringBuilder mesagem = new StringBuilder();
                mesagem.Append(ex.Message);
                mesagem.Append("Instrução Sql: "+ cmdText + "\r\n");
                if (cmd != null && cmd.Parameters.Count > 0)
                {
                    try
                    {
                        mesagem.Append("Parâmetros: \r\n");
                        // Parameter dump runs in its own try because Value.ToString throws for a
                        // null value; a failure there only shortens the message.
                        foreach (DbParameter paramet in cmd.Parameters)
                        {
                            mesagem.Append(" Parâmetro: " + paramet.ParameterName + "(" + paramet.DbType.ToString() + ") = " + paramet.Value.ToString() + "\r\n ");
                        }

                    }
                    catch (Exception)
                    {
                        //NÃO TRATADO , não importa!!
                        // em caso execptionio no laço de parametros
                    }
                }
                if (paramTemp != null)
                {
                    mesagem.Append("\r\n Parametro com Erro: (" + paramTemp.DbType + ")"
                        + paramTemp.ParameterName + "\r\n Valor: " + paramTemp.Value);
                }

                Excessao = new Exception(mesagem.ToString(), ex);
                erro = GetError();
                Success = false;
                return null;
            }

        }


        /// <summary>
        ///  Retorna um novo SqlCommand para a instrução sql passada em cmdText, pronto para executar a instrução.    
        /// </summary>
        /// <param name="cmdText">Comando SQL desejado ou "Procedure"  </param>
        /// <param name="cmdType"> CommandType (Text, StoredProcedure, TableDirect)</param>
        /// <param name="parameters">Lista de Parâmetros utilizados na instrução</param>        
        ///  <returns>Retorna um novo DbCommand pronto para ser executado</returns>
        public DbCommand CriarComando(string cmdText, CommandType cmdType, List<DbParameter> parameters)
        {
            // parameters must not be null, since Count is read without a check. An empty list goes
            // to the overload without parameters, and a non-empty list is copied into an array for
            // the params overload.
            if (parameters.Count > 0)
            {

                DbParameter[] contParam = new DbParameter[parameters.Count];
                int idCont = 0;
                foreach (DbParameter param in parameters)
                {
                    contParam[idCont] = param;
                    idCont++;
                }

                return CriarComando(cmdText, cmdType, contParam);
            }
            else
                return CriarComando(cmdText, cmdType);
        }

        /// <summary>
        /// True only when the text parses with DateTime.Parse under the current culture and also
        /// fits the SqlDateTime range, 1753-01-01 to 9999-12-31. Example: "15/03/2020" or
        /// "2020-03-15" passes depending on the culture, "01/01/1700" parses but fails the
        /// SqlDateTime constructor, and null or "" return false.
        /// </summary>
        public bool IsDate(string str)
        {
            if (str == null)
            {
                str = string.Empty;
            }
            DateTime dttTmp;
            SqlDateTime temp;
            if (str.Length > 0)
            {
                try
                {
                    dttTmp = DateTime.Parse(str);
                    temp = new SqlDateTime(dttTmp);
                    return true;
                }
                catch
                {
                    return false;
                }

            }
            else
            {
                return false;
            }
        }


        #endregion

        #region "Executar comandos"
        /// <summary>
        /// Same as ExecuteNonQuery(cmdText): plain text command without parameters.
        /// </summary>
        public int ExecuteCommand(string cmdText)
        {
            return ExecuteNonQuery(cmdText, CommandType.Text);
        }
        public int ExecuteNonQuery(string cmdText)
        {
            return ExecuteNonQuery(cmdText, CommandType.Text);
        }
        public int ExecuteNonQuery(string cmdText, CommandType cmdType)
        {
            return ExecuteNonQuery(cmdText, cmdType, null);
        }

        /// <summary>
        /// Does nothing beyond its checks for commands that do not contain DELETE or that do
        /// contain ITEMVENDA; otherwise it also returns without any action.
        /// </summary>
        protected void GetDeletedCommand(string cmd)
        {
            if (!cmd.ToUpper().Contains("DELETE")) return;

            bool PassaValid = false;

            if (cmd.ToUpper().Contains("ITEMVENDA")) PassaValid = true;
            if (!PassaValid)
            {
            }
            else return;

        }
        /// <summary>
        /// Returns the affected row count, or -1 on any failure, including a null cmd. The
        /// connection is closed on success, in the catch and again in finally.
        /// </summary>
        public int ExecuteNonQuery(DbCommand cmd)
        {
            int retornoAfetado = 0;
            try
            {

                VerificarConexao();
                cmd.Connection = conexao;
                // VerificarConexao has already opened conexao, so this extra Open runs only if the
                // state changed in between.
                if (!(cmd.Connection.State == ConnectionState.Open))
                {
                    cmd.Connection.Open();
                }
                retornoAfetado = cmd.ExecuteNonQuery();
                this.Fechar();
                return retornoAfetado;
            }
            catch (Exception ex)
            {
                this.Fechar();
                Excessao = ex;
                erro = GetError();
                Success = false;
                return -1;
            }
            finally
            {
                Fechar();
            }

        }
        public int ExecuteNonQuery(string cmdText, CommandType cmdType, params DbParameter[] parameters)
        {
            // Empty or null text returns 0 without touching the database, which callers can tell
            // apart from the -1 failure result.
            if (string.IsNullOrEmpty(cmdText)) return 0;
            else
            {
                DbCommand cmd = CriarComando(cmdText, cmdType, parameters);
                return this.ExecuteNonQuery(cmd);
            }

        }


        public object ExecuteScalar(string cmdText)
        {
            // The null parameters array is accepted by CriarComando, which skips the parameter
            // loop.
            return ExecuteScalar(cmdText, CommandType.Text, null);
        }
        public object ExecuteScalar(string cmdText, CommandType cmdType)
        {
            return ExecuteScalar(cmdText, cmdType, null);
        }
        public object ExecuteScalar(string cmdText, CommandType cmdType, params DbParameter[] parameters)
        {
            object retorno = null;

            try
            {
                // The command is built before VerificarConexao because CriarComando replaces
                // conexao; the command is then moved onto the newly opened one.
                DbCommand cmd = CriarComando(cmdText, cmdType, parameters);
                VerificarConexao();
                cmd.Connection = conexao;
                // Returns the first column of the first row, or whatever the provider returns when
                // there are no rows; a failure gives null as well, so check Success to tell the
                // two apart.
                retorno = cmd.ExecuteScalar();
                Fechar();
                return retorno;
            }
            catch (Exception ex)
            {
                this.Fechar();
                retorno = null;
                Excessao = ex;
                erro = GetError();
                Success = false;
                return null;
            }

        }

        /// <summary>
        /// Same flow as the text overload but for a command the caller built, which may be on any
        /// connection; it is always switched to this instance's connection.
        /// </summary>
        public object ExecuteScalar(DbCommand cmd)
        {
            object retorno = null;

            try
            {
                VerificarConexao();
                cmd.Connection = conexao;
                retorno = cmd.ExecuteScalar();
                this.Fechar();
                return retorno;
            }
            catch (Exception ex)
            {
                this.Fechar();
                retorno = null;
                Excessao = ex;
                erro = GetError();
                Success = false;
                return null;
            }
        }

        #endregion

        #region "Executar DataReader e DataTable"

        /// <summary>
        /// Returns false when the reader is null or already closed, because the exception from
        /// HasRows is caught.
        /// </summary>
        public bool HasRow(DbDataReader dataReader)
        {
            bool retorno = false;
            try
            {
                retorno = dataReader.HasRows;
            }
            catch (Exception)
            {
                retorno = false;
            }
            return retorno;
        }
        /// <summary>
        /// Retorna um SqlDataReader baseado no comando a ser informado
        /// </summary>
        /// <param name="cmdText"></param>
        /// <returns></returns>
        public DbDataReader GetDataReader(string cmdText)
        {
            try
            {
                DbCommand cmd = CriarComando(cmdText, CommandType.Text);
                VerificarConexao();
                cmd.Connection = conexao;
                // CommandBehavior.CloseConnection ties the connection's life to the reader, so
                // Fechar is not called here; the caller must close the reader to release the
                // connection.
                return cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch (Exception ex)
            {
                Excessao = ex;
                erro = GetError();
                Success = false;
                return null;
            }
        }
        /// <summary>
        /// Retorna um SqlDataReader baseado no comando a ser informado
        /// </summary>        
        /// <param name="cmd">"Objeto Comando" utilizado para a consulta gerada pelo SqlHelper</param>       
        /// <returns>Retorna um SqlDataReader utilizado para manipulação dos registros resultates.</returns>
        public DbDataReader GetDataReader(DbCommand cmd)
        {
            try
            {
                VerificarConexao();
                cmd.Connection = conexao;

                return cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch (Exception ex)
            {
                Excessao = ex;
                erro = GetError();
                Success = false;
                return null;
            }
        }
        public DbDataReader ExecuteReader(string cmdText, CommandType cmdType)
        {            
            // The empty list makes CriarComando take the overload without parameters.
            DbCommand cmd = CriarComando(cmdText, cmdType, new List<DbParameter>());
            return GetDataReader(cmd);
        }
        public DbDataReader ExecuteReader(string cmdText, CommandType cmdType, params DbParameter[] parameters)
        {
            DbCommand cmd = CriarComando(cmdText, cmdType, parameters);
            return GetDataReader(cmd);
        }

        #endregion

        #region "DataTable "

        /// <summary>
        /// Retorna um objeto Datatable a partir do comando informado, aceita e trata comandos que retornem dados
        /// caso não retorne, basta verificar se o datatable returna 0 linhas
        /// </summary>
        /// <param name="cmd"></param>       
        /// <returns></returns>
        public DataTable ExecuteDataTable(DbCommand cmd)
        {
            // The table is created before the try so an empty table, never null, comes back on
            // failure; Success and erro show whether it is empty because of an error.
            DataTable dt = new DataTable();

            try
            {
                VerificarConexao();
                cmd.Connection = conexao;
                // The adapter comes from the same provider factory as the connection, so the
                // provider types match; Fill runs on the already open connection.
                DbDataAdapter adapter = providerFactory.CreateDataAdapter();
                adapter.SelectCommand = cmd;
                adapter.Fill(dt);
                Fechar();
                return dt;
            }
            catch (Exception ex)
            {
                Excessao = ex;
                this.erro = GetError();
                Success = false;
                return dt;
            }
        }
        /// <summary>
        /// Always runs as CommandType.Text.
        /// </summary>
        public DataTable ExecuteDataTable(string cmdText, params DbParameter[] parameters)
        {
            DbCommand cmd = CriarComando(cmdText, CommandType.Text, parameters);
            return ExecuteDataTable(cmd);
        }


        public DataTable ExecuteDataTable(string cmdText, CommandType cmdType, params DbParameter[] parameters)
        {
            DbCommand cmd = CriarComando(cmdText, cmdType, parameters);
            return ExecuteDataTable(cmd);
        }
        public DataTable ExecuteDataTable(string cmdText, CommandType cmdType)
        {
            DbCommand cmd = CriarComando(cmdText, cmdType, new List<DbParameter>());
            return ExecuteDataTable(cmd);
        }
        public DataTable ExecuteDataTable(string cmdText)
        {
            DbCommand cmd = CriarComando(cmdText, CommandType.Text, new List<DbParameter>());
            return ExecuteDataTable(cmd);


        }
        /// <summary>
        /// Passing null makes the main overload call ExecuteDataTable without parameters.
        /// </summary>
        public string GetData(string sql, string campo)
        {
            return GetData(sql, campo, false, null);
        }

        public string GetData(string sql, string campo, bool IsNumber)
        {
            return GetData(sql, campo, IsNumber, null);
        }

        /// <summary>
        /// Método Dinâmico para retorno de STring ou Número em qualquer SQL
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="campo"></param>
        /// <param name="IsNumber"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public string GetData(string sql, string campo, bool IsNumber, params DbParameter[] parameters)
        {
            // Reads column campo of the first row and turns it into text through Fn.SetTexto.
            try
            {
                string retorno = string.Empty;

                if (parameters == null)
                    retorno = Fn.SetTexto(ExecuteDataTable(sql).Rows[0][campo]);
                else
                    retorno = Fn.SetTexto(ExecuteDataTable(sql, parameters).Rows[0][campo]);

                // An empty value turns into "0" for numbers and "" otherwise. The same defaults
                // come from the catch when the query fails, returns no rows or the column does not
                // exist, so "0" does not prove that a row was found.
                if (retorno.Length == 0) return (IsNumber ? "0" : "");
                else
                    return retorno;
            }
            catch (Exception)
            {
                return (IsNumber ? "0" : "");
            }

        }
        #endregion

        #region "Criar DbParametros - parameters"

        public DbParameter CriarParametro(string name, DbType type, object value)
        {
            DbParameter param = null;
            try
            {
                param = providerFactory.CreateParameter();
                param.ParameterName = name;
                param.DbType = type;


                if (value == null)
                {
                    param.Value = DBNull.Value;
                }
                else
                {
                    if (type == DbType.String & value.ToString().Length == 0)
                    {
                        param.Value = DBNull.Value;
                    }
                    else
                    {                        
                        param.Value = value;
                    }
                }

            }
            catch (Exception ex)
            {
                // On failure a null or partly filled parameter is returned, and erro gets the
                // parameter name, type and value appended; GetError also sets Success to false.
                Excessao = ex;
                this.erro = GetError();
                this.erro = this.erro + " O erro ocorreu ao criar o parâmetro: " + name + " do tipo " + type.ToString() + " para o valor " + Convert.ToString(value);
            }

            return param;
        }

        #endregion

        #region "Testa Conexao"
        /// <summary>
        /// Opens a brand-new connection and closes it right away. A failure when opening or closing
        /// is recorded in Excessao/erro and gives false.
        /// </summary>
        public bool TestaConexao()
        {
            bool retorno = false;
            try
            {
                CriarConexao();

                conexao.Open();
                if (conexao.State == ConnectionState.Open)
                {
                    retorno = true;
                    try
                    {
                        conexao.Close(); //fecha para fazer novo teste
                    }
                    catch (Exception)
                    {
                        // Rethrown so a failure when closing reaches the outer catch and the test
                        // reports false.
                        throw;
                    }
                }
                else retorno = false;
            }
            catch (Exception ex)
            {
                Excessao = ex;
                this.erro = GetError();
                Success = false;
                return false;
            }

            return retorno;
        }
        /// <summary>
        /// Returns the connection string, or an empty string when none was set.
        /// </summary>
        public override string ToString()
        {

            return this.GetConnectionString();
        }
        #endregion


        #region "Métodos Auxiliares"
        /// <summary>
        /// Sets Success to false as a side effect. If erro already holds text, that text is
        /// returned and the new exception's message is ignored, so the first recorded message stays
        /// until a caller clears erro. Otherwise the message of the innermost exception is used.
        /// </summary>
        private string GetError()
        {
            Success = false;
            if (!string.IsNullOrEmpty(this.erro))
            {
                return this.erro;
            }
            else
            {
                string retorno = null;
                // Expects Excessao to be set; every caller assigns it first.
                retorno = Excessao.Message;
                try
                {
                    Exception exLast = null;
                    if (Excessao.InnerException == null)
                    {
                        exLast = Excessao;
                    }
                    else
                    {
                        exLast = Excessao.GetBaseException();
                    }

                    retorno = exLast.Message;

                }
                catch (Exception)
                {
                }

                return retorno;
            }
        }
        #endregion

        #region "Destroi Classe"
        /// <summary>
        /// Closes and releases the connection and clears the reference, so the next
        /// VerificarConexao builds a new one; then forces a garbage collection.
        /// </summary>
        public void Dispose()
        {
            this.Fechar();
            if (conexao != null)
            {
                conexao.Dispose();
                conexao = null;
            }
            GC.Collect();
        }
        #endregion

        /// <summary>
        /// Builds a ConnectionInfo from the connection string. When a connection object exists, its
        /// DataSource value replaces the DbName parsed from Initial Catalog.
        /// </summary>
        public ConnectionInfo DadosConexao()
        {
            string nomeBanco = string.Empty;
            try
            {
                if (conexao != null) nomeBanco = conexao.DataSource.ToString();
            }
            catch (Exception)
            {
                nomeBanco = string.Empty;
            }
            ConnectionInfo info = new ConnectionInfo(GetConnectionString());
            if (nomeBanco.Length > 0) info.SetDbName(nomeBanco);
            return info;
        }

        /// <summary>
        /// Read-only view of connection string parts, filled once by the constructor. Provider
        /// stays "System.Data.SqlClient" unless the data source names an .mdb file.
        /// </summary>
        public class ConnectionInfo
        {
            private string _cnn = string.Empty;
            public ConnectionInfo(string connectionDb)
            {
                _cnn = connectionDb;

                try
                {
                    // Parse errors, such as a null connection string, are swallowed, so the
                    // properties keep their defaults.
                    ObterDados();
                }
                catch (Exception)
                {

                }
            }

            public string Connection { get { return _cnn; } }
            private string _provd = "System.Data.SqlClient";
            public string Provider { get { return _provd; } }

            private string _dataSorce = string.Empty;
            public string DataSource { get { return _dataSorce; } }

            private string _server = string.Empty;
            public string Server { get { return _server; } }

            private string _nomeBanco = string.Empty;
            public string DbName { get { return _nomeBanco; } }

            public void SetDbName(string dbName)
            {
                _nomeBanco = dbName;
            }

            /// <summary>
            /// Obtem dados do Banco
            /// </summary>
            private void ObterDados()
            {                
                // Each ";" part is matched case-insensitively. Example: "Data Source=SRV01;Initial
                // Catalog=Loja" gives DataSource and Server "SRV01" and DbName "Loja"; "Data
                // Source=C:\dados\base.mdb" gives Provider "MsAccess" and Server "base.mdb".
                string[] lstParamtrs = Connection.Split(';');
                for (int i = 0; i < lstParamtrs.Length; i++)
                {
                    if (lstParamtrs[i].ToUpper().Contains("Data Source=".ToUpper()))
                    {
                        string[] dat = lstParamtrs[i].Split('=');
                        // Only the text between the first and second "=" is kept, so a value that
                        // contains "=" is cut short.
                        _dataSorce = dat[1];
                        if (_dataSorce.ToLower().Contains(".mdb"))
                        {
                            _provd = "MsAccess";
                            // "Local" remains the server name when the .mdb path has no backslash.
                            _server = "Local";
                            if (_dataSorce.Contains("\\"))
                            {
                                try
                                {
                                    int posLastBarra = _dataSorce.LastIndexOf("\\") + 1;
                                    _server = _dataSorce.Substring(posLastBarra);
                                }
                                catch (Exception)
                                {

                                }
                            }

                        }
                        else
                        {
                            _server = _dataSorce;
                        }
                    }
                    if (lstParamtrs[i].ToUpper().Contains("Initial Catalog=".ToUpper()))
                    {
                        string[] dat = lstParamtrs[i].Split('=');
                        _nomeBanco = dat[1];
                    }
                }

            }//private void ObterDados()

        }


    }//public class DalHelper
}
