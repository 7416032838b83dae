/*
 * Runs SQL through a remote service. Each ExecuteCommand and ExecuteDataTable overload turns its
 * input into a CommandConfig, which holds the command text and a list of named, typed parameter
 * values. All paths meet in ExecuteCommand(CommandConfig, Boolean). That method first requests an
 * access key through GerarChaveAcessoBD with an expiry argument of 30, puts the key's hash into
 * the config's UserHash and posts the config to the endpoint for the chosen TpServico. It returns
 * the reply config, whose Result holds the data as JSON or XML for GetDataTable to read.
 * ServiceName is the name of the Acao value, so one class targets three endpoints.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Peldedex.ClassesApoio;

namespace Peldedex.Servicos
{
    public class SQLCommand : Servico
    {
        #region "Construc"
        /// <summary>
        /// UserHash comes from the given user's ID. Acao starts as GerarChaveAcessoBD, and callers
        /// change it for the other calls.
        /// </summary>
        public SQLCommand(UserDefinition user)
        {
            Config = new CommandConfig();
            Config.UserHash = user.ID;
            this.Acao = TpServico.GerarChaveAcessoBD;
        }

        /// <summary>
        /// An empty UserHash in cfg is filled from Fn.User.ID. cfg is kept by reference, so this
        /// changes the caller's object.
        /// </summary>
        public SQLCommand(CommandConfig cfg)
        {
            this.Config = cfg;
            if (String.IsNullOrEmpty(Config.UserHash))
                this.Config.UserHash = Fn.User.ID;

            this.Acao = TpServico.GerarChaveAcessoBD;
        }
        #endregion

        public CommandConfig Config { get; set; }
        public TpServico Acao { get; set; }

        public override String ToString() { return Fn.Servidor.AppServer + "/API/" + this.ServiceName; }

        /// <summary>
        /// Requests a credential from the GerarChaveAcessoBD endpoint, passing the user ID and the
        /// expiry minutes in the query string. Example: 30 appends
        /// "?UserHash=&lt;id&gt;&amp;expireIn=30" to the URL. An empty response returns a blank
        /// Credencial whose Erro holds the request error.
        /// </summary>
        public static Credencial GerarChaveAcessoBD(Int32 minutosExpiracao)
        {
           SQLCommand CMD = new SQLCommand(Fn.User);
            CMD.Acao = TpServico.GerarChaveAcessoBD;

            Credencial retorno = new Credencial();

            //faz a chamada do serviço
            ServerRequest request = new ServerRequest((Servico)CMD);
            request.Encode = System.Text.Encoding.UTF8;
            request.SetTimeOut(15);

            String json;
            // The query string is added to the request's Url after construction and before
            // GetJsonResponse is called.
            request.Url += "?UserHash=" + Fn.User.ID + "&expireIn=" + minutosExpiracao.ToString();
            json = request.GetJsonResponse();
            if (json.Length == 0)
                retorno.Erro = request.Erro;
            else
                retorno = Credencial.GetCredencial(json);
            
            // SetNullables runs whether the call failed or succeeded.
            retorno.SetNullables();
            return retorno;
        }

        /// <summary>
        /// A typed null array is passed so the CommandConfig.Parametro[] overload is chosen; a bare
        /// null literal would match both array overloads.
        /// </summary>
        public static CommandConfig ExecuteCommand(String command)
        {
            CommandConfig.Parametro[] parms = null;
            return ExecuteCommand(command, parms);
        }
        /// <summary>
        /// Builds a DbCommand through DalHelper with Fn.User.ConexaoDB only to carry the text and
        /// parameters. ExecuteCommand(DbCommand) copies them into a CommandConfig, and that config
        /// is what gets sent.
        /// </summary>
        public static CommandConfig ExecuteCommand(String command, DbParameter[] parms)
        {
            DalHelper dao = new DalHelper(Fn.User.ConexaoDB);
            DbCommand cmd = dao.CriarComando(command, CommandType.Text, parms);
            return ExecuteCommand(cmd);
        }
        /// <summary>
        /// Copies each given parameter into a new config in order. A null array sends the command
        /// with no parameters.
        /// </summary>
        public static CommandConfig ExecuteCommand(String command, CommandConfig.Parametro[] parms)
        {
            CommandConfig cfg = new CommandConfig(command);
            cfg.UserHash = Fn.User.ID;
            if (parms != null)
            {
                for (int i = 0; i < parms.Length; i++)
                    cfg.Parametros.Add(parms[i]);
            }

            return ExecuteCommand(cfg);
        }
        public static CommandConfig ExecuteCommand(CommandConfig command) { return ExecuteCommand(command, false); }
        /// <summary>
        /// Every other overload ends up here. Each call makes two requests, one for the key and one
        /// for the command. isDataTable only switches the endpoint from ExecuteCommand to
        /// ExecuteDataTable; the same config is posted either way.
        /// </summary>
        public static CommandConfig ExecuteCommand(CommandConfig command, Boolean isDataTable)
        {
            Credencial credencial = GerarChaveAcessoBD(30);
            // The caller's config is changed in place, and its UserHash becomes the key hash.
            command.UserHash = credencial.Hash;

            SQLCommand request = new SQLCommand(command);
            request.Acao = TpServico.ExecuteCommand;
            if (isDataTable)
                request.Acao = TpServico.ExecuteDataTable;

            //faz a chamada do serviço
            ServerRequest function = new ServerRequest((Servico)request);
            function.Encode = System.Text.Encoding.UTF8;
            function.SetTimeOut(15);

            // Posts the whole config as the body. An empty response returns the original config
            // with Erro set; otherwise a new config parsed from the reply replaces it.
            String json = function.GetJsonResponse((Object)command);
            if (json.Length == 0)
                command.Erro = function.Erro;
            else
                command = CommandConfig.GetCommandConfig(json);

            // Set again after parsing, so the returned config carries the key hash on both paths.
            command.UserHash = credencial.Hash;
            return command;
        }

        //DbCommand parms
        public static CommandConfig ExecuteCommand(DbCommand command)
        {
            // Copies the command text and each parameter's name, DbType and value. The DbCommand
            // itself is not sent.
            CommandConfig cfg = new CommandConfig(command);
            cfg.UserHash = Fn.User.ID;
            return ExecuteCommand(cfg);
        }

        //Métodos DataTable
        public static CommandConfig ExecuteDataTable(String command)
        {
            // Same overload choice as in ExecuteCommand(String): the typed null selects the
            // Parametro[] version.
            CommandConfig.Parametro[] parms = null;
            return ExecuteDataTable(command, parms);
        }
        public static CommandConfig ExecuteDataTable(String command, DbParameter[] parms)
        {
            DalHelper dao = new DalHelper(Fn.User.ConexaoDB);
            DbCommand cmd = dao.CriarComando(command, CommandType.Text, parms);
            return ExecuteDataTable(cmd);
        }
        public static CommandConfig ExecuteDataTable(String command, CommandConfig.Parametro[] parms)
        {
            CommandConfig cfg = new CommandConfig(command);
            cfg.UserHash = Fn.User.ID;
            if (parms != null)
            {
                for (int i = 0; i < parms.Length; i++)
                    cfg.Parametros.Add(parms[i]);
            }

            return ExecuteDataTable(cfg);
        }
        public static CommandConfig ExecuteDataTable(DbCommand command)
        {
            CommandConfig cfg = new CommandConfig(command);
            cfg.UserHash = Fn.User.ID;
            return ExecuteDataTable(cfg);
        }
        /// <summary>
        /// Routes to the central method with isDataTable true. GetDataTable on the returned config
        /// then reads Result.
        /// </summary>
        public static CommandConfig ExecuteDataTable(CommandConfig command) { return ExecuteCommand(command, true); }

        /// <summary>
        /// The enum name is the endpoint name. For example, Acao ExecuteDataTable targets the
        /// ExecuteDataTable service.
        /// </summary>
        public override String ServiceName { get { return this.Acao.ToString(); } }

        public enum TpServico : int
        {
            GerarChaveAcessoBD = 0,
            ExecuteCommand = 1,
            ExecuteDataTable = 2
        }

        /// <summary>
        /// This is both the request body posted by ExecuteCommand and the reply shape parsed back
        /// by GetCommandConfig.
        /// </summary>
        [Serializable()]
        public class CommandConfig : DataStruct
        {
            #region CONSTRUTOR
            public CommandConfig()
            {
                Cmd = String.Empty;
                Parametros = new List<Parametro>();
                Erro = String.Empty;
                Result = String.Empty;
                Status = TpStatus.None;
                Tipo = TpResult.JSON;
                UserHash = String.Empty;
            }

            public CommandConfig(String command)
            {
                Cmd = command;
                Parametros = new List<Parametro>();
                Erro = String.Empty;
                Result = String.Empty;
                Status = TpStatus.None;
                Tipo = TpResult.JSON;
                UserHash = String.Empty;
            }

            /// <summary>
            /// Copies the text and parameters from a DbCommand. A null command throws when
            /// CommandText is read.
            /// </summary>
            public CommandConfig(DbCommand command)
            {
                Status = TpStatus.None;
                Result = String.Empty;
                Erro = String.Empty;
                UserHash = String.Empty;
                Tipo = TpResult.JSON;
                Cmd = command.CommandText;
                Parametros = new List<Parametro>();

                if (command.Parameters != null)
                {
                    if (command.Parameters.Count > 0)
                    {
                        foreach (DbParameter item in command.Parameters)
                        {
                            Parametro p = new Parametro(item);
                            Parametros.Add(p);
                        }
                    }
                }
            }
            #endregion

            #region PROPRIEDADES
            public String Cmd { get; set; }
            public List<Parametro> Parametros { get; set; }
            /// <summary>
            /// Defaults to JSON. GetDataTable treats any other value as XML.
            /// </summary>
            public TpResult Tipo { get; set; }
            public TpStatus Status { get; set; }
            public String Erro { get; set; }
            public String Result { get; set; }
            public String UserHash { get; set; }
            #endregion

            #region MÉTODOS
            /// <summary>
            /// Turns Result into a DataTable according to Tipo. For JSON, Newtonsoft's DataTable
            /// converter reads an array of row objects, so [{"id":1}] gives one row with an id
            /// column. For XML, the first table read into a DataSet is returned, or an empty table
            /// if the XML holds none.
            /// </summary>
            public DataTable GetDataTable()
            {
                DataTable dt = new DataTable();
                if (this.Tipo == TpResult.JSON)
                {
                    dt = Newtonsoft.Json.JsonConvert.DeserializeObject<DataTable>(this.Result);
                }
                else
                {
                    //converte para xml
                    using (System.IO.MemoryStream stm = new System.IO.MemoryStream())
                    {
                        // The writer is flushed and the stream rewound to the start so that
                        // ReadXml sees the whole text. The writer uses its default UTF-8 encoding.
                        System.IO.StreamWriter stw = new System.IO.StreamWriter(stm);
                        stw.Write(this.Result);
                        stw.Flush();
                        stm.Position = 0;

                        DataSet ds = new DataSet();
                        ds.ReadXml(stm);
                        if (ds.Tables.Count > 0)
                            dt = ds.Tables[0];
                    }
                }

                return dt;
            }
            /// <summary>
            /// Converte o conteúdo JSON em objeto CommandConfig e ajusta valores nulos
            /// </summary>
            /// <param name="json">Valores em Json</param>
            /// <returns>CommandConfig</returns>
            public static CommandConfig GetCommandConfig(String json)
            {
                // A parse failure and a JSON null both fall back to an empty config, so this
                // method returns an object on every path.
                CommandConfig retorno = null;
                try
                {
                    retorno = Newtonsoft.Json.JsonConvert.DeserializeObject<CommandConfig>(json);
                }
                catch (Exception)
                {
                    retorno = null;
                }

                if (retorno == null)
                    retorno = new CommandConfig();

                retorno.SetNullables();
                if (retorno.Parametros == null)
                    retorno.Parametros = new List<Parametro>();

                // When the reply has no Cmd, the raw JSON text is stored there so the caller can
                // still see what came back.
                if (string.IsNullOrEmpty(retorno.Cmd))
                {
                    retorno.Cmd = json;
                }

                return retorno;
            }
            /// <summary>
            /// Rebuilds a DbCommand through the given DalHelper from Cmd and Parametros, creating
            /// one parameter per list entry in order. A null list is replaced with an empty one,
            /// and an empty list passes null parameters.
            /// </summary>
            public DbCommand CriarComando(DalHelper dao)
            {
                DbParameter[] parms = null;
                if (this.Parametros == null)
                    this.Parametros = new List<Parametro>();
                if (this.Parametros.Count > 0)
                {
                    parms = new DbParameter[this.Parametros.Count];
                    for (int i = 0; i < this.Parametros.Count; i++)
                        parms[i] = dao.CriarParametro(this.Parametros[i].Nome, this.Parametros[i].Tipo, this.Parametros[i].Valor);
                }
                return dao.CriarComando(this.Cmd, System.Data.CommandType.Text, parms);
            }

            #endregion

            #region SUBCLASS
            [Serializable()]
            public class Parametro
            {
                #region CONSTRUTOR
                public Parametro()
                {
                    Nome = String.Empty;
                    Tipo = DbType.String;
                    Valor = String.Empty;
                }

                public Parametro(String nome, DbType tipo, object valor)
                {
                    this.Nome = nome;
                    this.Tipo = tipo;
                    this.Valor = valor;
                }

                /// <summary>
                /// Name, DbType and Value are copied straight from the DbParameter.
                /// </summary>
                public Parametro(DbParameter parameter)
                {
                    this.Nome = parameter.ParameterName;
                    this.Tipo = parameter.DbType;
                    this.Valor = parameter.Value;
                }
                #endregion

                #region PROPRIEDADES
                public String Nome { get; set; }
                public DbType Tipo { get; set; }
                public object Valor { get; set; }
                #endregion

                #region MÉTODOS
                public override String ToString() { return Fn.SetTexto(this.Nome) + " = " + Fn.SetTexto(this.Valor); }
                #endregion
            }
            /// <summary>
            /// Chooses how GetDataTable parses Result.
            /// </summary>
            public enum TpResult : int
            {
                JSON = 0,
                XML = 1
            }
            /// <summary>
            /// New configs start at None. The other values only arrive in a deserialized reply.
            /// </summary>
            public enum TpStatus : int
            {
                None = 0,
                Processado = 1,
                SemDados = 2,
                Erro = 3
            }
            #endregion
        }
    }
}
