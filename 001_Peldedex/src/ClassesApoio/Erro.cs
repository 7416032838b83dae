/*
 * Wraps a caught exception in an error record. When the exception is not null, each Exception
 * constructor finds the failing method name from the stack trace. AvalException then resets and
 * rebuilds three message strings according to the exception type, and EnviaMensagemDesenvolvedor
 * optionally mails the detailed text through a web service on a separate thread. The message
 * fields, Conexao and the stored command are shared instance state, so the command must be stored
 * before sending, because ExibeComando reads it while the mail body is built.
 */
using System;
using System.Linq;
using System.Text;

namespace Peldedex.ClassesApoio
{
    /// <summary>
    /// The wrapped exception is kept in Excessao, not passed to the base class, so the base
    /// InnerException stays null for all these constructors.
    /// </summary>
    public class Erro : ApplicationException
    {
        /// <summary>
        /// Backing field for Excessao; the constructors write it directly and then pass it to
        /// AvalException.
        /// </summary>
        private Exception _Excecp;
        
        public Exception Excessao
        {
            get
            {
                return _Excecp;
            }
            set
            {
                _Excecp = value;
            }
        }

        public Boolean FechaSistema
        {
            get
            {
                return _FechaSistema;
            }
            set
            {
                _FechaSistema = value;
            }
        }
        /// <summary>
        /// Only AvalException sets this to true, in the TypeInitializationException branch when the
        /// inner exception is a SqlException or OleDbException.
        /// </summary>
        private Boolean _FechaSistema = false;

        /// <summary>
        /// Short description built by AvalException from the message and, in most branches, the
        /// declaring type name of the failing method.
        /// </summary>
        public string msgErroSistema;
        /// <summary>
        /// Detailed text that EnviaMensagemDesenvolvedor mails; the string constructor sets it
        /// verbatim instead of building it.
        /// </summary>
        public string msgErroEnvio;
        /// <summary>
        /// Filled only for formatting and database exception types; it stays empty for the other
        /// branches.
        /// </summary>
        public string msgErroBD;
        public string tituloMensagem = string.Empty;
        public string objectName = string.Empty;
        public string methodName = string.Empty;
        public string Conexao = string.Empty;
        /// <summary>
        /// Set only by the five-argument constructor; while it is null, ExibeComando returns an
        /// empty string and no SQL is added to the mail.
        /// </summary>
        private System.Data.Common.DbCommand cmd = null;

        /// <summary>
        /// Case-insensitive substrings; a detailed message containing any of these three is never
        /// mailed.
        /// </summary>
        private string[] FiltroMensagens = 
            new string[3] { "Tempo limite expirou"
                           ,"nível de transporte"
                           ,"sp_filestream_configure" };

        public Erro()
        {
            this.Excessao = null;
            this.FechaSistema = false;
            this.msgErroSistema = string.Empty;
            this.msgErroBD = string.Empty;
            this.msgErroEnvio = string.Empty;
        }

        /// <summary>
        /// Conexao and cmd are assigned before EnviaMensagemDesenvolvedor runs, so the mail can
        /// include the command parameters, text and connection value.
        /// </summary>
        public Erro(Exception ex, Boolean SendMessageToAdm, Boolean ShowDialog, string conexao, System.Data.Common.DbCommand Command)
        {
            if (ex != null)
            {
                this.methodName = this.GetmethodName(ex);
                this.Conexao = conexao;
                this.cmd = Command;
                this._Excecp = ex;
                this.AvalException(_Excecp);
                this.EnviaMensagemDesenvolvedor(SendMessageToAdm);
            }
        }

        public Erro(Exception ex, Boolean SendMessageToAdm)
        {
            if (ex != null)
            {
                this.methodName = this.GetmethodName(ex);
                this._Excecp = ex;
                this.AvalException(_Excecp);
                this.EnviaMensagemDesenvolvedor(SendMessageToAdm);
            }
        }

        /// <summary>
        /// Skips AvalException, so the given text is mailed as is with no class name; an empty or
        /// null msg leaves every message field unset and sends nothing.
        /// </summary>
        public Erro(String msg, string method, Boolean SendMessageToAdm)
        {
            if (!string.IsNullOrEmpty(msg))
            {
                this.msgErroEnvio = msg;
                this.methodName = method;
                this.objectName = string.Empty;
                this.EnviaMensagemDesenvolvedor(SendMessageToAdm);
            }
        }

        /// <summary>
        /// The object is used only for its type name in the mail's class line, and a failure there
        /// just leaves objectName empty.
        /// </summary>
        public Erro(Exception ex, Boolean SendMessageToAdm, Object obj)
        {
            if (ex != null)
            {
                try
                {
                    if (obj != null)
                        this.objectName = obj.GetType().Name;
                }
                catch (Exception)
                {
                }
                this.methodName = this.GetmethodName(ex);
                this._Excecp = ex;
                this.AvalException(_Excecp);
                this.EnviaMensagemDesenvolvedor(SendMessageToAdm);
            }
        }

        /// <summary>
        /// Returns the first method on the exception's stack trace that belongs to this assembly,
        /// or the method in the top frame when none matches. It also overwrites the methodName
        /// field as a side effect.
        /// </summary>
        private string GetmethodName(Exception ex)
        {
            methodName = string.Empty; 
            System.Diagnostics.StackTrace trace;
            try
            {
                trace = new System.Diagnostics.StackTrace(ex);
                System.Reflection.Assembly       thisasm = System.Reflection.Assembly.GetExecutingAssembly();
                // First throws when no frame comes from this assembly, and a trace without frames
                // also throws here; both cases fall through to the top-frame fallback.
                methodName = trace.GetFrames().Select(f => f.GetMethod()).First(m => m.Module.Assembly == thisasm).Name;
            }
            catch (Exception)
            {
            }
            if (string.IsNullOrEmpty(methodName))
            {
                try
                {
                    // Frame 0 is the method where the exception was thrown, even when it lies
                    // outside this assembly.
                    methodName = new System.Diagnostics.StackTrace(ex).GetFrame(0).GetMethod().Name;
                }
                catch (Exception)
                {
                }
            }
            return methodName;
        }

        /// <summary>
        /// Compares both sides in lower case, so "TEMPO LIMITE EXPIROU ..." matches the first
        /// entry; a null msg throws inside the try and yields false.
        /// </summary>
        public Boolean IsInFiltro(string msg)
        {
            Boolean _in = false ;
            try
            {
                for (int i = 0; i < this.FiltroMensagens.Length; i++)
                {
                    if (msg.ToLower().Contains(this.FiltroMensagens[i].ToLower()))
                        return true;
                }
            }
            catch (Exception)
            {
            }
            return _in ;
        }

        public String BuscaNomeComputador()
        {
            string s = string.Empty;
            if (s.Length > 0)
            {
                try
                {
                    s = Environment.MachineName;
                }
                catch (Exception)
                {
                }
            }
            return s;
        }

        /// <summary>
        /// Any exception from the user lookup yields an empty name instead of breaking the error
        /// handling.
        /// </summary>
        public String BuscaNomeUsuario() 
        {
            string s = string.Empty;
            try
            {
                s = Fn.GetUser().Nome;
            }
            catch (Exception)
            {
                s = string.Empty;
            }
            return s;
        }

        public Erro(Exception ex, Boolean SendMessageToAdm, Boolean ShowDialog)
        {
            if (ex != null)
            {
                this.methodName = this.GetmethodName(ex);
                this._Excecp = ex;
                this.AvalException(_Excecp);
                this.EnviaMensagemDesenvolvedor(SendMessageToAdm);
            }
        }

        /// <summary>
        /// Mails only when Envia is true, the detailed text is non-empty and it matches no filter
        /// entry. The header mixes "&lt;br&gt;" with "\n", and the newlines are converted
        /// afterwards.
        /// </summary>
        public void EnviaMensagemDesenvolvedor(Boolean Envia)
        {
            if (Envia)
            {
                if (this.msgErroEnvio.Length > 0)
                {
                    if (!IsInFiltro(this.msgErroEnvio))
                    {
                        string sMensagem = string.Empty;
                        sMensagem += "<b>Mensagem Erro - App PeldedexWEB</b><br>";
                        sMensagem += "======================================<br>";
                        sMensagem += "Classe: " + this.objectName + "<br>";
                        sMensagem += "Método: " + this.methodName;
                        sMensagem += "\n Computador: " + this.BuscaNomeComputador();
                        sMensagem += "\n Usuário: " + this.BuscaNomeUsuario();
                        sMensagem += "\n Sistema: PELDEDEXWEB";
                        sMensagem += "======================================<br><br>";
                        sMensagem += this.msgErroEnvio;
                        string sSQL = ExibeComando();
                        if (sSQL.Length > 0)
                            sMensagem = sMensagem + "<br>" + sSQL;
                        // Converts every newline, including those in the exception details and the
                        // SQL dump, so the whole body renders as HTML line breaks.
                        string errMsg = sMensagem.Replace("\n", "<br>");

                        // The web call runs on its own thread, so the constructor returns without
                        // waiting, and any failure of the service call is swallowed.
                        System.Threading.Thread trd = new System.Threading.Thread(() =>
                        {
                            try
                            {
                                Peldedex.com.peldedexweb.www.Services service = new com.peldedexweb.www.Services();
                                service.EnviarEmailErro(errMsg);
                            }
                            catch (Exception)
                            {
                            }
                        });
                        trd.Start();
                    }
                }
            }
        }

        private string ExibeComando()
        {
            if (cmd != null)
            {
                StringBuilder _builder = new StringBuilder();
                try
                {
                    foreach (System.Data.Common.DbParameter p in cmd.Parameters)
                    {
                        // A parameter whose Value is null makes ToString throw, and the catch then
                        // returns only the lines built before that parameter.
                        _builder.Append("Parametro: " + p.ParameterName + " (" + p.DbType.ToString() + ") = " + p.Value.ToString() + "\n");
                    }
                    if (cmd != null)
                    {
                        _builder.Append("\n\n Sintaxe: " + cmd.CommandText + "\n Servidor:" + Conexao);
                    }
                    return _builder.ToString();
                }
                catch (Exception)
                {
                    return _builder.ToString();
                }
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Clears all three messages first, so a null exception leaves them empty. The type checks
        /// run in order and the first match wins; unmatched types fall to the final else.
        /// </summary>
        public void AvalException(Exception ex)
        {
            this.msgErroSistema = string.Empty;
            this.msgErroEnvio = string.Empty;
            this.msgErroBD = string.Empty;

            if (ex == null)
            {
                return;
            }

            // Common header for every type; most branches below append to it, but the first nine
            // branches leave it as is and fill only msgErroSistema.
            StringBuilder _builder = new StringBuilder();
            _builder.Append("Mensagem: " + ex.Message + "\n");
            _builder.Append("Fonte: " + ex.Source + "\n");
            _builder.Append("StackTrace: " + ex.StackTrace + "\n");
            _builder.Append("Computador: " + this.BuscaNomeComputador() + "\n");
            _builder.Append("Usuário: " + this.BuscaNomeUsuario() + "\n");
            msgErroEnvio = _builder.ToString();

            if (ex is ArgumentOutOfRangeException)
            {
                this.msgErroSistema = ex.Message + " - Erro na indexação / Fora de Range " + "(" + ex.TargetSite.DeclaringType.Name + ")";
            }
            else if (ex is System.IO.FileLoadException)
            {
                this.msgErroSistema = ex.Message + " - Erro ao carregar o arquivo " + "(" + ex.TargetSite.DeclaringType.Name + ")";
            }
            else if (ex is System.IO.FileNotFoundException)
            {
                this.msgErroSistema = ex.Message + " - Arquivo não encontrado " + "(" + ex.TargetSite.DeclaringType.Name + ")";
            }
            else if (ex is System.IO.DirectoryNotFoundException)
            {
                this.msgErroSistema = ex.Message + " - Diretório não encontrado " + "(" + ex.TargetSite.DeclaringType.Name + ")";
            }
            else if (ex is System.OverflowException)
            {
                this.msgErroSistema = ex.Message + " - Excessão de Overflow " + "(" + ex.TargetSite.DeclaringType.Name + ")";
            }
            else if (ex is System.StackOverflowException)
            {
                this.msgErroSistema = ex.Message + " - StackOverflowException " + "(" + ex.TargetSite.DeclaringType.Name + ")";
            }
            else if (ex is System.InvalidCastException)
            {
                this.msgErroSistema = ex.Message + " - InvalidCastException " + "(" + ex.TargetSite.DeclaringType.Name + ")";
            }
            else if (ex is System.NullReferenceException)
            {
                this.msgErroSistema = ex.Message + " - Referência para um objeto NULO " + "(" + ex.TargetSite.DeclaringType.Name + ")";
            }
            else if (ex is System.InvalidOperationException)
            {
                this.msgErroSistema = ex.Message + " - Operação Inválida " + "(" + ex.TargetSite.DeclaringType.Name + ")";
            }
            else if (ex is System.FormatException)
            {
                // Uses the innermost exception's message rather than the outer one for all three
                // fields.
                this.msgErroBD = GetBaseExcp(ex);
                this.msgErroEnvio = this.msgErroEnvio + GetBaseExcp(ex);
                this.msgErroSistema = GetBaseExcp(ex);
            }
            else if (ex.GetType().ToString() == "System.Data.SqlServerCe.SqlCeException")
            {
                this.msgErroBD = ex.Message;
                this.msgErroEnvio = this.msgErroEnvio + GetBaseExcp(ex) + "\n" + this.msgErroBD;
                this.msgErroSistema = GetBaseExcp(ex);
            }
            else if (ex is System.Data.SqlClient.SqlException)
            {
                // GetSqlServerError also writes msgErroBD itself, so this assignment stores the
                // same text again.
                this.msgErroBD = GetSqlServerError((System.Data.SqlClient.SqlException)ex);
                this.msgErroEnvio = this.msgErroEnvio + GetBaseExcp(ex) + "\n" + this.msgErroBD;
                this.msgErroSistema = GetBaseExcp(ex);
            }
            else if (ex is System.Data.OleDb.OleDbException)
            {
                this.msgErroBD = GetBaseExcp(ex);
                this.msgErroEnvio = this.msgErroEnvio + GetBaseExcp(ex);
                this.msgErroSistema = GetBaseExcp(ex);
            }
            else if (ex is System.TypeInitializationException)
            {
                // Starts a new builder, so msgErroBD holds only the database text and not the
                // common header, which msgErroEnvio already carries.
                _builder = new StringBuilder();
                _builder.Append("Ocorreu um erro ao abrir o banco de dados. \n");
                _builder.Append(ex.Message + "\n");
                if (ex.InnerException is System.Data.SqlClient.SqlException)
                {
                    _builder.Append("Erro ao se conectar ao Banco de Dados: " + GetSqlServerError((System.Data.SqlClient.SqlException)ex.InnerException));
                    this.FechaSistema = true;
                }
                else if (ex.InnerException is System.Data.OleDb.OleDbException)
                {
                    _builder.Append("Erro ao se conectar ao Banco de Dados: " + GetBaseExcp(ex));
                    this.FechaSistema = true;
                }
                this.msgErroBD = _builder.ToString();
                this.msgErroEnvio = this.msgErroEnvio + GetBaseExcp(ex) + "\n" + this.msgErroBD;
                this.msgErroSistema = "Ocorreu um erro ao abrir o banco de dados. \n" + GetBaseExcp(ex);
            }
            else
            {
                // Fallback for any other type: the message plus the declaring type name, also
                // appended to the mailed text.
                this.msgErroSistema = ex.Message + "(" + ex.TargetSite.DeclaringType.Name + ")";
                this.msgErroEnvio += this.msgErroSistema;
            }
        }

        /// <summary>
        /// Starts with a header naming ex.Server and appends a reason chosen by ex.Number. For
        /// example, number 53 gives the header, then "\n" and "Rede não localizada", and unknown
        /// numbers append ex.Message. It overwrites msgErroBD as well as returning it.
        /// </summary>
        private string GetSqlServerError(System.Data.SqlClient.SqlException ex)
        {
            this.msgErroBD = string.Empty;
            this.msgErroBD = "Erro de operação no Banco de Dados.\n" +
                             " String Conexao: " + ex.Server;
            switch (ex.Number)
            {
                case 53:        // Error de rede
                    this.msgErroBD += "\n" + "Rede não localizada";
                    break;
                case 4060:       //Cannot open database {0} requested by login. Login fails.
                    this.msgErroBD += "\n" + "Banco de Dados Inválido";
                    break;
                case 18456:
                    this.msgErroBD += "\n" + "Falha de Login no Banco de Dados";
                    break;
                case 547:       //Constraint Violation
                    this.msgErroBD += "\n" + "Violação de Chave BD";
                    break;
                case 2627:      //Violation of UNIQUE KEY constraint type error.
                    // Here and for 2601 the text is assigned rather than appended, so the header
                    // with the server name is dropped.
                    this.msgErroBD = "Unique Index/ Primary key Violation/ Constriant Violation";
                    break;
                case 2601:      //Cannot insert duplicate key row
                    this.msgErroBD = "Unique Index/Constriant Violation ";
                    break;
                case 10054:
                    this.msgErroBD += "\n" + "Acesso Negado ";
                    break;
                default:
                    this.msgErroBD += "\n" + ex.Message;
                    break;
            }
            return this.msgErroBD;
        }

        /// <summary>
        /// Returns the innermost exception's message. For example, a TypeInitializationException
        /// wrapping a SqlException yields the SqlException's message, and ex.Message is kept if the
        /// lookup throws.
        /// </summary>
        private string GetBaseExcp(Exception ex)
        {
            string s = string.Empty;
            s = ex.Message;
            try
            {
                Exception excp = null;
                if (ex.InnerException == null)
                {
                    excp = ex;
                }
                else
                {
                    excp = ex.GetBaseException();
                }
                s = excp.Message;
            }
            catch (Exception)
            {
            }
            return s ;
        }

    }
}
