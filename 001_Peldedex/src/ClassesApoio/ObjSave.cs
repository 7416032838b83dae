/*
 * Provides an abstract base for objects that store themselves in one database table. Save sends a
 * Codigo of 0 to Create and any other value to Update, while Load, Delete, GetFirst and
 * CreateTableDB work on the table named by TableName. Every database call goes through a new
 * DalHelper from GetDal, built on the connection string in dbConn; when dbConn is empty, GetDal
 * fills it from the current user's connection. Insert and update commands take their column list
 * from a sample of the table, drop RemoveCampos and Codigo, and bind each remaining column to the
 * value read from Struct. The SetData overloads copy values into Struct by reflection from a
 * DataRow, another object or a name-to-value dictionary, and GetFields and GetData map between
 * Struct's members and row columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;
using System.Reflection;

namespace Peldedex.ClassesApoio
{
    /// <summary>
    /// Subclasses must set TableName and Struct before calling the data methods. CreateTableDB and
    /// the GetFields overloads call GetType on Struct directly, so a null Struct makes them throw.
    /// </summary>
    [Serializable]
    public abstract class ObjSave : ConverteBase
    {
        /// <summary>
        /// New instances start as NovoItem. Within this class only Create, Update, Delete and Load
        /// change it, and each sets it to Armazenado.
        /// </summary>
        private EstadoObjeto estado = EstadoObjeto.NovoItem;
        public EstadoObjeto Estado { get { return estado; } set { estado = value; } }

        /// <summary>
        /// Object that holds the row's values. The command builders read it column by column
        /// through GetStructValue, and the SetData overloads write into it.
        /// </summary>
        private Object _Struct = null;
        /// <summary>
        /// When true, the insert and update builders pass their template table through
        /// GetStructDataTable with Struct. Without auto numbering they also make sure a placeholder
        /// row with Codigo 0 exists before sampling.
        /// </summary>
        private bool _usaStructTable = false;
        public bool UsaStructTable { get { return _usaStructTable; } set { _usaStructTable = value; } }  

        /// <summary>
        /// Concatenated directly into every SQL statement built here, and shown in error text by
        /// BuscaErro.
        /// </summary>
        private string _TableName = string.Empty;
        private bool _autoNumeracao = false;
        /// <summary>
        /// Filled from TableName the first time BuscaErro runs with it empty, and then kept.
        /// </summary>
        private string _NomeObjeto = string.Empty;
        private bool _AdiconaLog = false;
        /// <summary>
        /// Connection string for every DalHelper this class creates. SetConexaoDB and SetDal
        /// overwrite it, and GetDal fills it once when it is empty.
        /// </summary>
        private string dbConn = string.Empty;
        /// <summary>
        /// Column names removed from the template table before insert and update commands are
        /// built. Those columns are then neither listed nor bound, and names the table lacks are
        /// skipped.
        /// </summary>
        public List<String> RemoveCampos = new List<string>();

        public bool AdiconaLog { get { return _AdiconaLog; } set { _AdiconaLog = value; } }

        protected Object Struct { get { return _Struct; } set { _Struct = value; } }

        public string TableName
        {
            get { return _TableName; }
            set { _TableName = value; }
        }

        public string NomeObjeto
        {
            get { return _NomeObjeto; }
            set { _NomeObjeto = value; }
        }

        /// <summary>
        /// Primary key value. 0 means not yet stored: Save then inserts, Load rejects it, and
        /// SetDefaultValues resets to it.
        /// </summary>
        public int Codigo { get; set; }

        /// <summary>
        /// When true, the database assigns Codigo. Inserts leave the column out and Create reads
        /// the key back afterwards. When false, GetCommandInsert chooses the key through
        /// NextIndice.
        /// </summary>
        public bool IsAutoNumeracao
        {
            get { return _autoNumeracao; }
            set { _autoNumeracao = value; }
        }
        /// <summary>
        /// The choice rests on Codigo alone. Any nonzero value goes to Update, whether or not a row
        /// with that key exists.
        /// </summary>
        public virtual bool Save()
        {
            if(Codigo == 0)

                return Create();
            else
                return Update();
        }
        /// <summary>
        /// Each of these three setters only replaces dbConn. The next GetDal call builds its
        /// DalHelper on the new string.
        /// </summary>
        public virtual void SetConexaoDB(string ConexaoDB)
        {
            dbConn = ConexaoDB;
        }
        public virtual void SetConexaoDB(UserDefinition usr)
        {
            dbConn = usr.ConexaoDB;
        }

        public virtual void SetDal(DalHelper dal)
        {
            dbConn = dal.GetConnectionString();
        }
        /// <summary>
        /// With dbConn empty this goes through GetDal, which also stores the user's connection in
        /// dbConn, so later calls return the stored string directly.
        /// </summary>
        public string GetConexaoDB()
        {
            if (string.IsNullOrEmpty(dbConn))
                return GetDal().GetConnectionString();
            else
                return dbConn;
        }
        /// <summary>
        /// Each call returns a new DalHelper that the caller owns and must dispose, as Create,
        /// Update, Delete and Load do. The fallback to Fn.GetUser() happens once, because its
        /// result is kept in dbConn.
        /// </summary>
        public virtual DalHelper GetDal()
        {
            if (string.IsNullOrEmpty(dbConn))
                dbConn = Fn.GetUser().ConexaoDB;
            return new DalHelper(dbConn);
        }

        /// <summary>
        /// Hook for subclasses to report a validation message. The base returns an empty string,
        /// and no method in this class calls it.
        /// </summary>
        public virtual string ErroValidacao()
        {
            return string.Empty;
        }
        /// <summary>
        /// Resets the key so that the next Save inserts, and clears the last error. Estado and
        /// Struct are left as they are.
        /// </summary>
        public virtual void SetDefaultValues()
        {
            Codigo = 0;
            m_Error = string.Empty;
        }
        /// <summary>
        /// Deletes the row whose CODIGO equals Codigo. Success needs a nonzero result from
        /// ExecuteNonQuery, so deleting a key with no row (0 affected) reports false. Create and
        /// Update only treat -1 as failure.
        /// </summary>
        public virtual bool Delete()
        {
            bool ret =false;
            try
            {
                // The command comes from GetCommandDelete, which builds it on a separate
                // DalHelper; this one only executes it.
                DalHelper dal = GetDal();                
                int i = dal.ExecuteNonQuery(GetCommandDelete(_TableName));
                if (i != 0)
                {
                    Success = true;
                    Estado= EstadoObjeto.Armazenado;
                    ret = true;
                }
                else
                {
                    m_Error = BuscaErro(dal);
                    Success = false;
                    ret =false;
                }
                dal.Dispose();               
            }
            catch (Exception ex)
            {
                m_Error = BuscaErro(ex.Message);
                Success = false;
                ret = false;
            }
            GC.Collect();
            return ret;
        }

        /// <summary>
        /// Generates a SQL Server CREATE TABLE from Struct's public fields, with Codigo as an int
        /// NOT NULL clustered primary key. DateTime maps to datetime, Decimal and Double to float,
        /// byte[] to nvarchar(max), and String and unlisted types to nvarchar(255). Returns false
        /// when no field qualifies or when ExecuteNonQuery returns -1.
        /// </summary>
        public virtual bool CreateTableDB()
        {
            StringBuilder sql = new StringBuilder();
            List<DropValue> lista = new List<DropValue>();
            Object obj = _Struct;
            foreach (System.Reflection.FieldInfo Field in obj.GetType().GetFields())
            {                
                string tipo = string.Empty;

                if (Field.FieldType == typeof(System.Boolean) || Field.FieldType == typeof(bool))
                    tipo = "INT";
                else
                 try
                {                    
                    if (Field.FieldType == typeof(System.DateTime))
                        tipo = "DATE";
                    else if (Field.FieldType == typeof(System.Decimal))
                        tipo = "DECIMAL";
                    else if (Field.FieldType == typeof(System.Double))
                        tipo = "DECIMAL";
                    else if (Field.FieldType == typeof(System.String))
                        tipo = "TEXT";
                    else if (Field.FieldType == typeof(System.Int32))
                        tipo = "INT";
                    else if (Field.FieldType == typeof(System.Int64))
                        tipo = "INT";
                    else if (Field.FieldType == typeof(System.Int16))
                        tipo = "INT";
                    else if (Field.FieldType == typeof(byte[]))
                        tipo = "MEMO";
                    else if (Field.FieldType == typeof(System.UInt64))
                        tipo = "INT";
                    // Any field type not matched above falls back to TEXT, so an enum or Guid
                    // field becomes an nvarchar(255) column.
                    if (string.IsNullOrEmpty(tipo))
                        tipo = "TEXT";
                }
                catch (Exception ex)
                {

                }
                if (!string.IsNullOrEmpty(tipo))
                {
                    // Codigo is left out here because the statement always writes it first as the
                    // key column. The comparison ignores case, so a field named CODIGO is skipped
                    // too.
                    if(!Field.Name.ToLower().Equals("codigo"))
                        lista.Add(new DropValue(Field.Name, tipo));
                }
            }
            // A Struct with no qualifying fields returns false before any database call.
            if (lista.Count == 0)
                return false;
            sql.Append("CREATE TABLE [" + TableName + "]( ");
            sql.Append(" [Codigo] [int] NOT NULL ");
            foreach (DropValue value in lista)
            {
                if (value.getId.Equals("TEXT"))
                    sql.Append(" ,[" + value.getName + "] [nvarchar](255) NULL ");

                if (value.getId.Equals("DATE"))
                    sql.Append(" ,[" + value.getName + "] [datetime] NULL ");

                if (value.getId.Equals("DECIMAL"))
                    sql.Append(" ,[" + value.getName + "] [float] NULL ");

                if (value.getId.Equals("MEMO"))
                    sql.Append(" ,[" + value.getName + "] [nvarchar](max) NULL ");
            }
            // The constraint name is derived from the table name; for TableName Cliente it is
            // PK_Cliente.
            sql.Append(", CONSTRAINT [PK_"+TableName+"] PRIMARY KEY CLUSTERED ");
            sql.Append("( ");
            sql.Append("	[Codigo] ASC ");
            sql.Append(" )WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY] ");
            sql.Append(" ) ON [PRIMARY] ");

            DalHelper dal = GetDal();
            // Only -1 counts as failure, and the DalHelper's erro text is kept in m_Error. Any
            // other value returns true.
            if (dal.ExecuteNonQuery(sql.ToString()) == -1)
            {
                m_Error = dal.erro;
                return false;
            }
            return true;
        }  
        /// <summary>
        /// Probes the table with a TOP 1 query. It returns false only when the DalHelper's erro
        /// text contains "invalid" in any letter case, as in an invalid object name message. Any
        /// other error, or an exception, returns true.
        /// </summary>
        public virtual bool TableExist()
        {
            try
            {
                bool b = true;
                DalHelper dal = GetDal();

                DataTable dtb = dal.ExecuteDataTable("SELECT TOP 1 * FROM " + _TableName);
                if (dal.erro.Length > 0 && dal.erro.ToLower().Contains("invalid"))
                {
                    b = false;
                }
                dal.Dispose();
                return b;
            }
            catch (Exception ex)
            {
                return true;
            }
        }      
        /// <summary>
        /// Runs the command from GetCommandUpdate. Any result except -1, including zero rows
        /// affected, counts as success and sets Estado to Armazenado.
        /// </summary>
        public virtual bool Update()
        {
            bool ret = false;
            try
            {
                DalHelper dal = GetDal();
                DbCommand cmd = GetCommandUpdate(_TableName);
                int i = dal.ExecuteNonQuery(cmd);
                if (i != -1)
                {
                    Success = true;
                    Estado = EstadoObjeto.Armazenado;
                    ret = true;
                }
                else
                {
                    m_Error = BuscaErro(dal);
                    // When the error text contains "trunca", an Erro is also constructed from the
                    // DalHelper's exception, its connection string and the failing command, before
                    // the result is reported.
                    if(m_Error.Contains("trunca"))
                        new Erro(dal.GetExcessao(), true, false, dal.GetConnectionString(), cmd);
                    Success = false;
                    ret = false;
                }
                dal.Dispose();
            }
            catch (Exception ex)
            {
                m_Error = BuscaErro(ex.Message);
                Success = false;
                ret = false;
            }
            GC.Collect();
            return ret;
        }       
        /// <summary>
        /// Appends the table and object names to a message after an HTML line break. For example,
        /// "timeout" on table Tb_Cliente with NomeObjeto empty gives "timeout&lt;br&gt; Tabela:
        /// Tb_Cliente Objeto: Tb Cliente". As a side effect, the empty NomeObjeto stays filled
        /// afterwards.
        /// </summary>
        public string BuscaErro(string Erro)
        {
            string ret = Erro;
            if (string.IsNullOrEmpty(NomeObjeto))
            {
                NomeObjeto = TableName.Replace("_", " ");
            }
            ret+="<br> Tabela: " + TableName +" Objeto: " + NomeObjeto;
            return ret;
        }
        /// <summary>
        /// Combines the DalHelper's erro text (when Fn.SetTexto of it is non-empty) with its
        /// exception message in brackets, then adds the table details. Erro "falha" with exception
        /// "x" gives "falha[x]&lt;br&gt; Tabela: ...".
        /// </summary>
        public string BuscaErro(DalHelper dal)
        {            
            string ret = string.Empty;
            if (Fn.SetTexto(dal.erro).Length > 0)
                ret = dal.erro;
            if (dal.GetExcessao() != null )
                ret += "["+ dal.GetExcessao().Message+"]";            
            return BuscaErro(ret);
        }
        /// <summary>
        /// Executes the command from GetCommandInsert. Without auto numbering, that builder has
        /// already set Codigo. Success is any result except -1, and it sets Estado to Armazenado.
        /// </summary>
        public virtual bool Create()
        {
            bool ret = false;
            try
            {
                DalHelper dal = GetDal();
                DbCommand cmd = GetCommandInsert(_TableName);
                int i =  dal.ExecuteNonQuery(cmd);
                if (i != -1)
                {
                    if (IsAutoNumeracao)
                        Codigo = Fn.CInt(dal.GetData("SELECT max([Codigo]) as c from "+TableName,"c",true));
                    Estado = EstadoObjeto.Armazenado;
                    Success = true;
                    ret = true;
                }
                else
                {
                    m_Error = BuscaErro(dal);
                    if (m_Error.Contains("trunca"))
                        new Erro(dal.GetExcessao(), true, false, dal.GetConnectionString(), cmd);
                    Success = false;
                    ret = false;
                } 
                dal.Dispose();
            }
            catch (Exception ex)
            {
                m_Error = BuscaErro(ex.Message);
                Success = false;
                ret = false;
            }
            return ret;
        }
        /// <summary>
        /// Reads the row whose CODIGO equals codigo and copies it into Struct through
        /// SetData(DataRow). A codigo of 0 returns false before any query. When no row matches, it
        /// returns false with the table details in m_Error.
        /// </summary>
        public virtual bool Load(int codigo)
        {
            try
            {
                if (codigo == 0)
                {
                    m_Error = "Necessário informar o Codigo";
                    return false;
                }
                DalHelper dal = GetDal();
                DataTable dtb = dal.ExecuteDataTable("SELECT * FROM " + _TableName + " WHERE CODIGO = " + codigo);
                if (dtb.Rows.Count > 0)
                {                    
                    DataRow rw = dtb.Rows[0];
                    // Success takes SetData's result, but Estado becomes Armazenado whenever a row
                    // was found, even if copying failed.
                    Success = SetData(rw);
                    Estado = EstadoObjeto.Armazenado;
                    dtb.Dispose();
                    dal.Dispose();
                    return Success;                    
                }
                m_Error = BuscaErro("Não existem registros para o codigo informado");
                dal.Dispose();
                return false;
            }
            catch (Exception ex)
            {            
                m_Error = BuscaErro(ex.Message);
                Success = false;
                return false;
            }
        }
        /// <summary>
        /// Builds a one-row query through DalHelper.SelectTop with the filter Codigo &gt; 0. It
        /// stores the codigo that query returns in Codigo, and loads that row only when the value
        /// is nonzero.
        /// </summary>
        public virtual void GetFirst()
        {
            string s = Peldedex.ClassesApoio.DalHelper.SelectTop(TableName, "Codigo > 0", 1, "Codigo");
            DalHelper dal = GetDal();
            Codigo = Fn.CInt(dal.GetData(s, "codigo", true));
            dal.Dispose();
            if (Codigo != 0)
            {
                Success = Load(Codigo);
            }
        }        
        #region "Create, Update, Delete"
        /// <summary>
        /// Builds a parameterised INSERT from a template DataTable of the target's columns. Each
        /// column except Codigo and blank names becomes a bracketed name in the column list, plus a
        /// parameter named through FormatStr and bound to Struct's value for that column. Without
        /// auto numbering it also settles Codigo, so calling it changes the object's key.
        /// </summary>
        private DbCommand GetCommandInsert(String m_TableName)
        {
            String Insert_STR = String.Empty;           
            String m_Field = String.Empty;
            String m_Values = String.Empty;
            String m_where = String.Empty;
            int m_indice = 0;
            DataTable dtb;
            DalHelper dlh = GetDal();
            if (!UsaStructTable)
            {
                dtb = dlh.ExecuteDataTable("SELECT TOP 1 * FROM "+m_TableName);
            }
            else
            {
                if (!IsAutoNumeracao)
                {
                    // Makes sure a row with Codigo 0 exists so that the template query below
                    // returns a row. The insert runs only when the count is 0, so repeated calls
                    // add no second placeholder.
                    int c = Fn.CInt(dlh.GetData("SELECT COUNT(Codigo) as C FROM " + m_TableName + " WHERE Codigo = 0", "C",true));
                    if (c== 0)   
                        dlh.ExecuteNonQuery("INSERT INTO " + m_TableName + " ([Codigo]) VALUES (0)");
                    dtb = dlh.ExecuteDataTable("SELECT * FROM " + m_TableName+" WHERE Codigo = 0");
                    if (dtb==null)
                        dtb = new DataTable();
                    // When the Codigo 0 row cannot be read, any single row of the table serves as
                    // the template instead.
                    if (dtb.Rows.Count == 0)
                        dtb = dlh.ExecuteDataTable("SELECT TOP 1 * FROM " + m_TableName);
                }
                else                
                    dtb = dlh.ExecuteDataTable("SELECT TOP 1 * FROM " + m_TableName);                
                // GetStructDataTable receives both the sampled table and Struct, and its result
                // replaces the sample as the source of column names and types.
                dtb= GetStructDataTable(dtb, _Struct);                
            }
            dlh.Dispose();

            // Columns removed here drop out of both the column list and the parameters built
            // below. Exceptions during removal are ignored.
            if (RemoveCampos.Count > 0)
            {
                try
                {
                    foreach (String field in RemoveCampos)
                    {
                        if (dtb.Columns.Contains(field))
                            dtb.Columns.Remove(field);
                    }
                }
                catch (Exception ex)
                {

                }
                dtb.AcceptChanges();
            }

            List<System.Data.Common.DbParameter> parms = new List<System.Data.Common.DbParameter>();
            // A second DalHelper is needed because the first was disposed above. This one creates
            // the parameters, runs the key check and builds the command.
            dlh = GetDal();
            //'SET FIELDS TO INSERT
            foreach (DataColumn Field in dtb.Columns)
            {               
                // Codigo is skipped in any letter case, because the statement writes it separately
                // or, under auto numbering, leaves it out.
                if (Field.ColumnName != "" && Field.ColumnName.ToUpper() != "CODIGO")
                {
                    m_where = m_where + (m_where.Length == 0 ? "" : ", ") + "[" + Field.ColumnName + "]";
                    // A column named "Valor Total%" becomes [Valor Total%] in the column list and
                    // @Valor_Total_ as its parameter.
                    m_Values = m_Values + (m_Values.Length == 0 ? "" : ", ") + "@" + FormatStr(Field.ColumnName);
                    System.Data.Common.DbParameter parm = dlh.CriarParametro("@" + FormatStr(Field.ColumnName), Fn.getDbType(Field.DataType.Name), GetStructValue(Field.ColumnName, _Struct));
                    parms.Add(parm);
                }                
            }

            //'GET THE CODIGO IF IS AUTO NUMERACAO
            if (!IsAutoNumeracao)
            {
                // A Codigo of 0 takes the next index. A nonzero Codigo that already has a row is
                // also replaced by the next index, so inserting a copy of a stored object gets a
                // new key.
                if (Codigo == 0)
                {
                    Codigo = NextIndice();
                }
                else
                {
                    int cod = Fn.CInt(dlh.GetData("select count(codigo) as codigo from "+m_TableName+" where codigo = "+Codigo,"codigo",true));
                    if (cod > 0)
                        Codigo = NextIndice();
                }
            }

            // For table Tb with columns Codigo, Nome and Valor, and Codigo 7, this gives INSERT
            // INTO Tb ([Codigo], [Nome], [Valor]) VALUES (7, @Nome, @Valor).
            if (!IsAutoNumeracao)
                Insert_STR = "INSERT INTO " + _TableName + " ([Codigo], " + m_where + ") VALUES (" + Codigo.ToString() + ", " + m_Values + ")";
            else
                Insert_STR = "INSERT INTO " + _TableName + " (" + m_where + ") VALUES (" + m_Values + ")";


            try
            {


                // The command is created before this DalHelper is disposed and is returned to the
                // caller, which executes it on a different DalHelper.
                DbCommand cmd1 = dlh.CriarComando(Insert_STR, CommandType.Text, parms);
                dlh.Dispose();
                return cmd1;
            }
            catch (Exception ex)
            {
                DbCommand cmd = dlh.CriarComando(Insert_STR, CommandType.Text, parms);
                return cmd;
                
            }            
        }        
        private  DbCommand GetCommandUpdate(String m_TableName)
        {       
            DataTable dtb;
            DalHelper dlh = GetDal();
            if (!UsaStructTable)
            {
                dtb = dlh.ExecuteDataTable("SELECT TOP 1 * FROM " + m_TableName);
            }
            else
            {
                if (!IsAutoNumeracao)
                {
                    int c = Fn.CInt(dlh.GetData("SELECT COUNT(Codigo) as C FROM " + m_TableName + " WHERE Codigo = 0","C", true));
                    if (c == 0)
                        dlh.ExecuteNonQuery("INSERT INTO " + m_TableName + " ([Codigo]) VALUES (0)");
                    dtb = dlh.ExecuteDataTable("SELECT * FROM " + m_TableName + " WHERE Codigo = 0");
                    if (dtb == null)
                        dtb = new DataTable();
                    if (dtb.Rows.Count == 0)
                        dtb = dlh.ExecuteDataTable("SELECT TOP 1 * FROM " + m_TableName);
                }
                else
                    dtb = dlh.ExecuteDataTable("SELECT TOP 1 * FROM " + m_TableName);
                dtb =  GetStructDataTable(dtb, _Struct);
            }

            // Columns listed in RemoveCampos are left out of the SET list, so their stored values
            // stay as they are.
            if (RemoveCampos.Count > 0)
            {
                try
                {
                    foreach (String field in RemoveCampos)
                    {
                        if (dtb.Columns.Contains(field))
                            dtb.Columns.Remove(field);
                    }
                }
                catch (Exception ex)
                {

                }
                dtb.AcceptChanges();
            }

            List<System.Data.Common.DbParameter> parms = new List<System.Data.Common.DbParameter>();
            
            string  Update_Str = String.Empty;
            string m_Campos = string.Empty;
            string m_parametros = string.Empty;
            string m_nome = String.Empty;
            dlh = GetDal();
            //'SET FIELDS TO UPDATE
            foreach (DataColumn Field in dtb.Columns)
            {
                if (Field.ColumnName != "" && Field.ColumnName.ToUpper() != "CODIGO")
                {
                    DbType dbType = Fn.getDbType(Field.DataType.Name);
                    m_nome = "[" + Field.ColumnName + "]";
                    m_parametros = "@" + FormatStr(Field.ColumnName);
                    m_Campos = m_Campos + (m_Campos.Length == 0 ? "" : ", ") + "[" + Field.ColumnName + "] = @" + FormatStr(Field.ColumnName);
                    System.Data.Common.DbParameter parm = dlh.CriarParametro(m_parametros, dbType, GetStructValue(Field.ColumnName, _Struct));
                    parms.Add(parm);
                }                
            }

            // With columns Nome and Valor and Codigo 7, this gives UPDATE Tb SET [Nome] = @Nome,
            // [Valor] = @Valor where codigo = 7.
            Update_Str = "UPDATE " + _TableName + " SET " + m_Campos + " where codigo = " + Codigo;
            

            try
            {
                
               DbCommand cmd1 = dlh.CriarComando(Update_Str, CommandType.Text, parms);
               dlh.Dispose();
               return cmd1;
            }
            catch (Exception ex)
            {
                DbCommand cmd = dlh.CriarComando(Update_Str, CommandType.Text, parms);
                return cmd;
            }   

         }
        /// <summary>
        /// Builds a DELETE keyed on the current Codigo with no parameters. With Codigo 5 and table
        /// Tb it reads DELETE FROM Tb WHERE CODIGO = 5.
        /// </summary>
        private DbCommand GetCommandDelete(String m_TableName)
        {           
            string Update_Str = "";
            Update_Str = "DELETE FROM " + _TableName + " WHERE CODIGO = " + Codigo;
            DalHelper dlh = GetDal();
            try
            {                
                DbCommand cmd = dlh.CriarComando(Update_Str, CommandType.Text);
                dlh.Dispose();
                return cmd;
            }
            catch (Exception ex)
            {
                DbCommand cmd = dlh.CriarComando(Update_Str, CommandType.Text);
                return cmd;
            }            
        }        
        #endregion
        /// <summary>
        /// Each call builds a new Indexador on dbConn and the table, and returns its ProxIndice.
        /// When GetCommandInsert calls this, GetDal has already filled dbConn, so the connection
        /// string is not empty there.
        /// </summary>
        public int NextIndice()
        {
            return new Indexador(dbConn,_TableName).ProxIndice ;
        }
        /// <summary>
        /// Builds the same Indexador as NextIndice but returns ConsultaProximo instead. Nothing in
        /// this class calls it.
        /// </summary>
        public int ConsultaNextIndice()
        {
            return new Indexador(dbConn, _TableName).ConsultaProximo();
        }
        /// <summary>
        /// Copies Struct's values into the row, one column at a time through GetStructValue; this
        /// is the reverse of SetData(DataRow). An exception stops the copy, leaves the columns
        /// already written in place, and stores its message in m_Error.
        /// </summary>
        public bool GetData(System.Data.DataRow rw)
        {
            
            try
            {
                for (int i = 0; i < rw.Table.Columns.Count; i++)
                {
                    if (rw.Table.Columns.Contains(rw.Table.Columns[i].ColumnName))
                    {
                        rw[rw.Table.Columns[i].ColumnName] = GetStructValue(rw.Table.Columns[i].ColumnName, _Struct);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                this.m_Error = ex.Message;
                return false;
            }
        }


        /// <summary>
        /// Reflects over the public properties and fields of this object's runtime type and keeps
        /// those whose lower-case name is a key. It converts each matching value with GetObj and
        /// assigns it through SetValue on Struct. A failure on one key is swallowed and the next
        /// key is tried, so the method returns true however many keys were applied.
        /// </summary>
        public virtual bool SetData(Dictionary<string, object> dictionary)
        {
            List<System.Reflection.PropertyInfo> lstPropriedades = new List<PropertyInfo>();
            List<System.Reflection.FieldInfo> lstVariaveis = new List<FieldInfo>();
            // Keys are matched in lower case here, so the dictionary must use lower-case keys.
            // SetData(Object) builds them that way.
            foreach (PropertyInfo p in this.GetType().GetProperties())
                if(p.CanRead && p.CanWrite)
                  if (dictionary.ContainsKey(p.Name.ToLower()))
                       lstPropriedades.Add(p);
            foreach (FieldInfo p in this.GetType().GetFields())
            {
                try
                {
                    if (dictionary.ContainsKey(p.Name.ToLower()))
                        lstVariaveis.Add(p);
                }
                catch (Exception ex)
                {

                }
            }
            foreach (KeyValuePair<string, Object> value in dictionary)
            {
                try
                {
                    Int32 i = lstPropriedades.FindIndex(c => c.Name.ToUpper().Equals(value.Key.ToUpper()));
                    if (i != -1)
                    {
                        PropertyInfo q = lstPropriedades[i];
                        object vl = GetObj(value.Value, q.PropertyType);

                        // An Int32 value for a bool property becomes true only when it equals 1;
                        // any other integer gives false.
                        if(q.PropertyType == typeof(bool))
                        {
                            if (value.Value.GetType() == typeof(System.Int32) || value.Value.GetType() == typeof(System.Int32) ||
                                 value.Value.GetType() == typeof(System.Int32) || value.Value.GetType() == typeof(System.Int64))
                            {
                                bool val = false;
                                if ((Int32)value.Value == 1)
                                    val = true;

                                vl = val;
                            }
                        }

                         q.SetValue(_Struct,vl);
                        
                    }                    
                }
                catch (Exception ex) { }
            }
            // Fields are assigned in a second pass over the dictionary, after all properties, so a
            // property and a field with the same name both receive the value.
            foreach (KeyValuePair<string, Object> value in dictionary)
            {
                try
                {
                    Int32 i = lstVariaveis.FindIndex(c => c.Name.ToUpper().Equals(value.Key.ToUpper()));
                    if (i != -1)
                    {
                        FieldInfo q = lstVariaveis[i];
                        object vl = GetObj(value.Value, q.FieldType);
                        if (q.GetType() == typeof(System.Boolean))
                        {
                            if (value.Value.GetType() == typeof(System.Int32) || value.Value.GetType() == typeof(System.Int32) ||
                                 value.Value.GetType() == typeof(System.Int32) || value.Value.GetType() == typeof(System.Int64))
                            {
                                bool val = false;
                                if ((Int32)value.Value == 1)
                                    val = true;

                                vl = val;
                            }
                        }
                        q.SetValue(_Struct, vl);

                    }                    
                }
                catch (Exception ex)
                {

                }
            }
            return true;
        }
        /// <summary>
        /// Flattens obj into a dictionary keyed by lower-case member names, then hands it to
        /// SetData(Dictionary). Readable properties go in first and public fields only fill names
        /// not yet taken, so a property wins over a field of the same name. A getter that throws,
        /// or a second property whose name differs only by case, is skipped.
        /// </summary>
        public virtual bool SetData(Object obj)
        {
            Dictionary<string, object> lst = new Dictionary<string, object>();            
            try
            {
                System.Reflection.PropertyInfo[] ps = obj.GetType().GetProperties();
                System.Reflection.FieldInfo[] fs = obj.GetType().GetFields();
                foreach (PropertyInfo p in ps)
                {
                    try
                    {
                        if(p.CanRead)
                         lst.Add(p.Name.ToLower() , p.GetValue(obj, null));
                    }
                    catch(Exception ex) { }
                }
                foreach (FieldInfo p in fs)
                {
                    try
                    {
                        if(!lst.ContainsKey(p.Name.ToLower()))
                          lst.Add(p.Name.ToLower(), p.GetValue(obj));
                    }
                    catch (Exception ex) { }
                }
            }
            catch(Exception ex) { }
            return SetData(lst);
        }
        /// <summary>
        /// Copies every column of the row into Struct through SetStructValue, by column name. The
        /// first exception stops the loop and leaves earlier columns applied, sets m_Error, and
        /// sets Success to false.
        /// </summary>
        public virtual bool SetData(System.Data.DataRow rw)
        {
            try
            {
                for (int i = 0; i < rw.Table.Columns.Count; i++)
                {
                    if (rw.Table.Columns.Contains(rw.Table.Columns[i].ColumnName))
                    {
                        SetStructValue(rw.Table.Columns[i].ColumnName, _Struct, rw[rw.Table.Columns[i].ColumnName]);
                    }
                }
                this.Success = true;
                return true;
            }
            catch (Exception ex)
            {
                string erro = ex.Message + "Erro na função (SetData) ";
                this.m_Error = ex.Message;
                this.Success = false;
                return false;
            }
        }
        /// <summary>
        /// Turns a comma-separated list into upper-case names, with spaces removed and duplicates
        /// dropped, then passes them to SetData(DataRow, List). For example, "nome, Valor ,nome"
        /// becomes NOME and VALOR. A null or empty list applies every column through
        /// SetData(DataRow).
        /// </summary>
        public virtual bool SetData(System.Data.DataRow rw, string Fields)
        {
            if (String.IsNullOrEmpty(Fields))
               return  SetData(rw);
            else
            {
                List<String> m_Fields = new List<String>();
                if (Fields.Contains(","))
                {
                    string[] m_campos = Fields.Split(',');
                    for (int i = 0; i < m_campos.Length; i++)
                    {
                        string m_campoStr = Fn.SetTexto(m_campos[i]).Replace(" ", string.Empty).Trim().ToUpper();
                        if (m_campoStr.Length > 0)
                        {
                            if (!m_Fields.Contains(m_campoStr))
                                m_Fields.Add(m_campoStr);
                        }
                    }
                }
                else
                {
                    string m_campoStr = Fields.Replace(" ", string.Empty).Trim().ToUpper();
                    if (m_campoStr.Length > 0)
                        m_Fields.Add(m_campoStr);
                }                
                return SetData(rw,m_Fields);
            }
        }

        /// <summary>
        /// Parses the name list the same way as SetData(DataRow, string). It keeps, in the list's
        /// order, only names that match one from GetFields(rw) ignoring case, and returns Struct's
        /// own spelling. "NOME" becomes "Nome" when Struct has a member Nome and the row has a
        /// column nome.
        /// </summary>
        public List<string> GetFields(System.Data.DataRow rw, string Fields)
        {
            List<String> m_Fields = new List<String>();
            if (Fields.Contains(","))
            {
                string[] m_campos = Fields.Split(',');
                for (int i = 0; i < m_campos.Length; i++)
                {
                    string m_campoStr = Fn.SetTexto(m_campos[i]).Replace(" ", string.Empty).Trim().ToUpper();
                    if (m_campoStr.Length > 0)
                    {
                        if (!m_Fields.Contains(m_campoStr))
                            m_Fields.Add(m_campoStr);
                    }
                }
            }
            else
            {
                string m_campoStr = Fields.Replace(" ", string.Empty).Trim().ToUpper();
                if (m_campoStr.Length > 0)
                    m_Fields.Add(m_campoStr);
            }

            List<string> lstfields = GetFields(rw);
            List<string> fields = new List<string>();
            foreach (string s in m_Fields)
            {
                int indice = lstfields.FindIndex(x => x.Equals(s, StringComparison.OrdinalIgnoreCase));
                if (indice != -1)
                    fields.Add(lstfields[indice]);
            }

            return fields;
        }
        /// <summary>
        /// Collects the names of Struct's writable properties and public fields. It then returns,
        /// in the row's column order, the member name matching each column ignoring case; columns
        /// with no matching member are left out.
        /// </summary>
        public List<string> GetFields(System.Data.DataRow rw)
        {
            List<string> m_Fields = new List<string>();
            List<string> m_Fields2 = new List<string>();
            
            foreach (PropertyInfo p in _Struct.GetType().GetProperties())
            {
                if (p.CanWrite)
                    if (!m_Fields.Contains(p.Name))
                        m_Fields.Add(p.Name);
            }
            foreach (FieldInfo p in _Struct.GetType().GetFields())
            {                
                if (!m_Fields.Contains(p.Name))
                    m_Fields.Add(p.Name);
            }

            foreach(DataColumn c in rw.Table.Columns )
            {
                int indice = m_Fields.FindIndex(x => x.Equals(c.ColumnName, StringComparison.OrdinalIgnoreCase));
                if(indice !=-1)
                      m_Fields2.Add(m_Fields[indice]);                
            }
            return m_Fields2;
        }

        /// <summary>
        /// Same parsing and matching as the DataRow overload, with the columns taken from the
        /// DataTable itself.
        /// </summary>
        public List<string> GetFields(System.Data.DataTable table, string Fields)
        {
            List<String> m_Fields = new List<String>();
            if (Fields.Contains(","))
            {
                string[] m_campos = Fields.Split(',');
                for (int i = 0; i < m_campos.Length; i++)
                {
                    string m_campoStr = Fn.SetTexto(m_campos[i]).Replace(" ", string.Empty).Trim().ToUpper();
                    if (m_campoStr.Length > 0)
                    {
                        if (!m_Fields.Contains(m_campoStr))
                            m_Fields.Add(m_campoStr);
                    }
                }
            }
            else
            {
                string m_campoStr = Fields.Replace(" ", string.Empty).Trim().ToUpper();
                if (m_campoStr.Length > 0)
                    m_Fields.Add(m_campoStr);
            }

            List<string> lstfields = GetFields(table);
            List<string> fields = new List<string>();
            foreach (string s in m_Fields)
            {
                int indice = lstfields.FindIndex(x => x.Equals(s, StringComparison.OrdinalIgnoreCase));
                if (indice != -1)
                    fields.Add(lstfields[indice]);
            }

            return fields;
        }
        /// <summary>
        /// Same as GetFields(DataRow), but reads the columns from a DataTable, so it works with a
        /// table that has no rows.
        /// </summary>
        public List<string> GetFields(System.Data.DataTable table)
        {
            List<string> m_Fields = new List<string>();
            List<string> m_Fields2 = new List<string>();

            foreach (PropertyInfo p in _Struct.GetType().GetProperties())
            {
                if (p.CanWrite)
                    if (!m_Fields.Contains(p.Name))
                        m_Fields.Add(p.Name);
            }
            foreach (FieldInfo p in _Struct.GetType().GetFields())
            {
                if (!m_Fields.Contains(p.Name))
                    m_Fields.Add(p.Name);
            }

            foreach (DataColumn c in table.Columns)
            {
                int indice = m_Fields.FindIndex(x => x.Equals(c.ColumnName, StringComparison.OrdinalIgnoreCase));
                if (indice != -1)
                    m_Fields2.Add(m_Fields[indice]);
            }
            return m_Fields2;
        }



        /// <summary>
        /// Returns Struct's public property with exactly this name, or null when there is none. An
        /// exception from the lookup, such as an ambiguous match, also gives null.
        /// </summary>
        private PropertyInfo GetProperty(string aField)
        {
            try
            {
                PropertyInfo info = _Struct.GetType().GetProperty(aField);
                return info;
            }
            catch (Exception ex)
            { return null; }        
        }
        /// <summary>
        /// Type.GetField matches names case-sensitively, so callers pass names spelled as in
        /// Struct, which is how the GetFields overloads return them.
        /// </summary>
        private FieldInfo GetField(string aField)
        {
            try
            {
                FieldInfo info = _Struct.GetType().GetField(aField);
                return info;
            }
            catch (Exception ex)
            { return null; }
        }
        /// <summary>
        /// For each listed name, sets the matching public field and then the matching writable
        /// property on Struct. It reads the row's column, turns DBNull into null and converts the
        /// value with GetObj. An empty list applies every column. An exception while setting a
        /// field is ignored, but one in the property step ends the method with false and m_Error
        /// set.
        /// </summary>
        public virtual bool SetData(System.Data.DataRow rw, List<String> Fields)
        {
            if (Fields.Count == 0)
                return SetData(rw);
            else
            {


                foreach (String field in Fields)
                {
                    try
                    {
                        FieldInfo info = GetField(field);
                        if (info != null)
                        {


                            try
                            {
                                object o1 = rw[field] == DBNull.Value ? null : rw[field];


                                if (o1 != null)
                                {
                                    // For bool fields, an Int32 1 or 0 from the row becomes true
                                    // or false, and the result then goes through
                                    // Convert.ToBoolean.
                                    if (info.FieldType == typeof(System.Boolean))
                                    {
                                        if ((Int32)o1 == 1 | (Int32)o1 == 0)
                                        {
                                            if ((Int32)o1 == 1)
                                                o1 = true;
                                            else
                                                o1 = false;
                                        }
                                        o1 = Convert.ToBoolean(o1);
                                    }
                                }


                                o1 = GetObj(o1, info.FieldType);

                                info.SetValue(_Struct, o1);
                            }
                            catch (Exception ex)
                            {

                            }
                        }
                        PropertyInfo p = GetProperty(field);
                        if (p != null)
                        {
                            object o = rw[field] == DBNull.Value ? null : rw[field];
                            if (p.CanWrite)
                            {
                                o = GetObj(o, p.PropertyType);
                                p.SetValue(_Struct, o, null);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        string erro = ex.Message + "Erro na função (SetData) ";
                        this.m_Error = ex.Message;
                        this.Success = false;
                        return false;
                    }
                }

                this.Success = true;

                return true;
            }
        }
        /// <summary>
        /// Makes a column name usable as a parameter name by turning %, ? and spaces into
        /// underscores, so "Preco %" becomes "Preco__". Other characters are kept, and an empty
        /// name gives an empty string.
        /// </summary>
        private string FormatStr(string Texto)
        {
            if (Texto.Length == 0)
                return string.Empty;
            if (Texto.Contains("%") || Texto.Contains(" ") ||Texto.Contains("?"))
            {
               return  Texto.Replace("%", "_").Replace("?", "_").Replace(" ", "_");
            }
            return Texto;
        }
        /// <summary>
        /// Numbering starts at 1, so a default EstadoObjeto value of 0 matches none of the named
        /// states.
        /// </summary>
        public enum EstadoObjeto
        {
            /// <summary>
            /// não armazenado
            /// </summary>
            NovoItem = 1,
            /// <summary>
            /// armazenado e alterado
            /// </summary>
            Alterado = 2,
            /// <summary>
            /// armazenado e excluido
            /// </summary>
            Excluido = 3,
            /// <summary>
            /// armazenado e inalterado
            /// </summary>
            Armazenado = 4
        }        
    }
}
