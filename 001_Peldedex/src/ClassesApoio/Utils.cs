/*
 * Runs the desktop client's startup sequence and holds the server data it depends on.
 * ObjSplash.Start runs its steps in a fixed order on the caller's thread: connect to the update
 * server, compare program versions and possibly launch the external updater, refresh the NFe
 * schema files, then check the report runtime. The steps share the static Fn.Servidor, which
 * ConnectDB fills and the later steps read, so ConnectDB must run before them.
 * ServerInfo.GetServerInfo parses the server's JSON reply and then asks SchemaInfo.GetSchemaInfo
 * for the schema package details. Progress, errors, start and end reach the UI only through
 * ObjSplash's events.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;
using Peldedex.Servicos;
using Peldedex.DesktopUtil.Classes;
using Ionic.Zip;
using Timer = System.Windows.Forms.Timer;

namespace Peldedex.ClassesApoio
{
    #region SPLASH

    /// <summary>
    /// Drives the startup steps and reports each one through OnProgress with a step number between
    /// _min and _max. Exits the process itself when the server is unreachable or an install or
    /// update is started.
    /// </summary>
    public class ObjSplash
    {
        /// <summary>
        /// Flags parsed from the command line that force a schema download or accept the server's
        /// program version without prompting.
        /// </summary>
        public ObjSplash.CommandArgs Config { get; set; }

        public event EventEndSplash OnEnd;
        public event EventErrorSplash OnError;
        public event EventProgressSplash OnProgress;
        public event EventStartSplash OnStart;

        /// <summary>
        /// Set by AutoUpdate when the updater executable cannot be found, and passed as the first
        /// argument of OnError.
        /// </summary>
        public string msgErro = "";

        /// <summary>
        /// Sent to OnStart together with _min as the progress range. Steps report 1, 2, 5, 6, 8 and
        /// 9, so the bar jumps over some values.
        /// </summary>
        private int _max = 9; // total de steps
        private int _min = 0;

        private string commandLine = "";

        public ObjSplash()
        {
            Config = new ObjSplash.CommandArgs();
        }

        public ObjSplash(string command)
        {
            Config = new ObjSplash.CommandArgs(Fn.SetTexto(command));
        }

        /// <summary>
        /// Only reports step 1 and always succeeds; RunSplash still checks its result like the
        /// other steps.
        /// </summary>
        protected bool LoadConfig()
        {
            if (OnProgress != null)
            {
                OnProgress(1, "Carregando configurações...");
            }
            return true;
        }

        /// <summary>
        /// Fills Fn.Servidor, which every later step reads. On a failed connection it shows the
        /// server error and ends the process, so RunSplash never gets past this step without a
        /// connection.
        /// </summary>
        protected bool ConnectDB()
        {
            if (OnProgress != null)
            {
                OnProgress(2, "Conectando-se ao Servidor PeldedexWEB...");
            }
            Fn.Servidor = ServerInfo.GetServerInfo();

            // Upgrades the four server URLs to https. The schema lookup inside GetServerInfo has
            // already run with AppServer as it was received, before this rewrite.
            Fn.Servidor.AppFile = Fn.Servidor.AppFile.Replace("http:", "https:");
            Fn.Servidor.AppInstall = Fn.Servidor.AppInstall.Replace("http:", "https:");
            Fn.Servidor.AppServer = Fn.Servidor.AppServer.Replace("http:", "https:");
            Fn.Servidor.DownloadFolder = Fn.Servidor.DownloadFolder.Replace("http:", "https:");

            // A reply that lacks a status deserializes as None, the enum default, and is handled
            // as a failed connection.
            if (Fn.Servidor.Status == ServerInfo.TpStatusConexao.Conectado)
                return true;
            else
            {
                Fn.msgBox("Não Foi Possível Efetuar a Conexão com o Servidor! Erro: " + Fn.Servidor.Erro);
                Application.Exit();
                // The process terminates here, so the false result is never used by RunSplash.
                Environment.Exit(Environment.ExitCode);
                return false;
            }
        }

        /// <summary>
        /// Returns as soon as the timer starts and does not hold the caller back. The tick handler
        /// stops and disposes the timer, so it fires once.
        /// </summary>
        private void Wait(int interval)
        {
            Application.DoEvents();
            if (interval == 0) interval = 100;
            Timer timer = new Timer();
            timer.Interval = 100;

            // The sender is the timer itself, which lets the lambda release it without capturing
            // the local variable.
            timer.Tick += new EventHandler((object sender, EventArgs e) =>
            {
                ((Timer)sender).Stop();
                ((Timer)sender).Dispose();
                Application.DoEvents();
            });
            timer.Start();
        }

        /// <summary>
        /// Every path returns true, including the catch, so schema problems appear as "Erro:"
        /// progress messages and never stop startup.
        /// </summary>
        protected bool AtualizaSchemas()
        {
            try
            {
                if (OnProgress != null)
                {
                    Application.DoEvents();
                    OnProgress(6, "Atualizando Schemas...");
                    Application.DoEvents();
                }

                if (Fn.Servidor.Status == ServerInfo.TpStatusConexao.Conectado)
                {
                    // verifica as informações do arquivo
                    if (Fn.Servidor.NFeSchema == null)
                        return true;

                    // A server-side error, including the "no version" message set by
                    // GetSchemaInfo, skips the update and keeps the current schema files.
                    if (Fn.Servidor.NFeSchema.Erro.Length > 0)
                    {
                        Application.DoEvents();
                        OnProgress(6, "Erro:" + Fn.Servidor.NFeSchema.Erro);
                        Wait(200);
                        Application.DoEvents();
                        return true;
                    }

                    if (string.IsNullOrEmpty(Fn.Servidor.NFeSchema.FileName))
                        return true;

                    LocalInfo localinfo = new LocalInfo();
                    // Versions are compared case-insensitively, e.g. "pl_009" and "PL_009" count
                    // as equal and nothing is downloaded.
                    bool updateschema = !localinfo.VersaoSchema.ToUpper().Equals(Fn.Servidor.NFeSchema.Versao.ToUpper());

                    // A command line containing UpdateSchema forces a download even when the
                    // versions match.
                    if (Config.UpdateSchema)
                        updateschema = true;

                    if (!updateschema)
                        return true;

                    NFe.Settings.FolderInfo folderInfo = Business.NFe.NFeAux.GetFolders(0);
                    DirectoryInfo di = new DirectoryInfo(folderInfo.PastaSchemas);

                    if (!(di.Exists))
                        di.Create();

                    // First run with no stored version: when the schema folder already holds more
                    // than five files (six, say), the server version is recorded as installed
                    // without downloading anything.
                    if (string.IsNullOrEmpty(localinfo.VersaoSchema) && (di.GetFiles().Length > 5))
                    {
                        localinfo.VersaoSchema = Fn.Servidor.NFeSchema.Versao;
                        localinfo.Save();
                        return true;
                    }

                    // Extraction goes to a sibling folder named after the schema folder with
                    // "_Temp" appended. Leftovers from an earlier run are removed first.
                    DirectoryInfo diTemp = new DirectoryInfo(folderInfo.PastaSchemas + "_Temp");
                    if (diTemp.Exists)
                        Fn.ExcluiDiretorio(diTemp.FullName, true);

                    // The package is downloaded into the schema folder itself. Any file of the
                    // same name is deleted before the download.
                    FileInfo fi = new FileInfo(di.FullName + @"\" + Fn.Servidor.NFeSchema.FileName);
                    if (fi.Exists)
                        Fn.ExcluiArquivo(fi.FullName);

                    WebClient client = new WebClient();
                    client.DownloadFile(Fn.Servidor.NFeSchema.Url, fi.FullName);

                    fi = new FileInfo(fi.FullName);
                    if (fi.Exists)
                    {
                        // descompacta o arquivo de Schemas
                        try
                        {
                            // Any failure while reading or extracting the archive removes the temp
                            // folder and leaves the stored version unchanged, so the next start
                            // tries again.
                            ZipFile zip = ZipFile.Read(fi.FullName);
                            Directory.CreateDirectory(diTemp.FullName);
                            foreach (ZipEntry enty in zip)
                            {
                                enty.Extract(diTemp.FullName, ExtractExistingFileAction.OverwriteSilently);
                            }
                        }
                        catch (Exception ex)
                        {
                            Application.DoEvents();
                            OnProgress(6, "Erro:" + ex.Message);
                            Wait(200);
                            Fn.ExcluiDiretorio(diTemp.FullName, true);
                            diTemp.Delete();
                            Application.DoEvents();
                            return true;
                        }

                        DirectoryInfo diOrigem = new DirectoryInfo(diTemp.FullName);
                        // Archives often wrap their files in folders. For example,
                        // _Temp\Schemas\v4\*.xsd is reached by descending at most twice, each time
                        // into the first subfolder, while the current level has no files.
                        if (diOrigem.GetFiles().Length == 0 && diOrigem.GetDirectories().Length != 0) // jump a directory
                            diOrigem = new DirectoryInfo(diOrigem.GetDirectories()[0].FullName);
                        if (diOrigem.GetFiles().Length == 0 && diOrigem.GetDirectories().Length != 0) // jump one more
                            diOrigem = new DirectoryInfo(diOrigem.GetDirectories()[0].FullName);
                        // The old schema folder is replaced only when extraction produced files.
                        // Otherwise the zip and temp folder stay behind and are deleted at the
                        // start of the next attempt.
                        if (diOrigem.GetFiles().Length != 0)
                        {
                            Fn.ExcluiDiretorio(di.FullName, true);
                            if (!(di.Exists))
                                di.Create();
                            Fn.CopyDirectory(diOrigem.FullName, di.FullName);

                            // The version is saved only after the copy, so a failure earlier in
                            // the sequence leaves the old version stored and triggers another
                            // download next time.
                            localinfo.VersaoSchema = Fn.Servidor.NFeSchema.Versao;
                            localinfo.Save();

                            Fn.ExcluiArquivo(fi);
                            Fn.ExcluiDiretorio(diTemp.FullName, true);
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Application.DoEvents();
                OnProgress(6, "Erro:" + ex.Message);
                Wait(200);
                Application.DoEvents();
                return true;
            }
        }

        /// <summary>
        /// Compares the stored program version with the server's and offers to update. Returns
        /// false only when an exception is caught, which makes RunSplash raise OnError.
        /// </summary>
        protected bool verAtualizacao()
        {
            try
            {
                if (OnProgress != null)
                {
                    Application.DoEvents();
                    OnProgress(5, "Verificando Atualização...");
                    Application.DoEvents();
                }

                if (Fn.Servidor.Status == ServerInfo.TpStatusConexao.Conectado)
                {
                    LocalInfo localinfo = new LocalInfo();
                    // Registers the company id stored locally as the current user before any
                    // prompt is shown.
                    UserDefinition ud = new UserDefinition();
                    ud.EmpresaID = localinfo.EmpresaID;
                    Fn.SetUser(ud);

                    // An empty stored version adopts the server's, so a fresh install is not
                    // offered an update on its first start.
                    if (string.IsNullOrEmpty(localinfo.VersaoDLL))
                    {
                        localinfo.VersaoDLL = Fn.Servidor.VersaoDLL;
                        localinfo.Save();
                    }

                    // UpdateVersaoDLL on the command line also accepts the server version, which
                    // suppresses the prompt below.
                    if (Config.UpdateVersaoDLL)
                    {
                        localinfo.VersaoDLL = Fn.Servidor.VersaoDLL;
                        localinfo.Save();
                    }

                    if (localinfo.VersaoDLL.Length > 0 && Fn.Servidor.VersaoDLL.Length > 0)
                    {
                        // Any difference, ignoring case, counts as an update. There is no
                        // ordering, so an older server version also triggers the prompt.
                        if (!localinfo.VersaoDLL.ToUpper().Equals(Fn.Servidor.VersaoDLL.ToUpper()))
                        {
                            string msg = "Existe uma atualização disponível para o Sistema Peldedex. Gostaria de fazer  a atualização do sistema agora? \r\n Observação: Seus dados não serão perdidos.";
                            if (Fn.Confirma(msg, "Atualização Online"))
                            {
                                // The process ends right after the updater is launched, so the
                                // returned value never reaches RunSplash.
                                bool auto = AutoUpdate(false);
                                Environment.Exit(Environment.ExitCode);
                                return auto;
                            }
                            else
                                return true;
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // The exception is handed to Erro and the step reports failure.
                Erro erro = new Erro(ex, true, true);
                return false;
            }
        }

        /// <summary>
        /// Atualiza o PeldedexWEB consultando na <see cref="Fn.Servidor"/> a versão atual do sistema
        /// com os arquivos de atualização e replace dos arquivos.
        /// </summary>
        /// <param name="ExcluiAutoUpdate">Habilita a exclusão do arquivo autoupdate.exe na pasta <see cref="Fn.DiretorioAplicacao"/> para nova criação.</param>
        /// <returns>Se o processo de atualização foi executado com sucesso</returns>
        public bool AutoUpdate(bool ExcluiAutoUpdate)
        {
            // A null or empty update list is treated as nothing to do and counts as success.
            if (Fn.Servidor.Atualizacoes == null)
                return true;

            if (Fn.Servidor.Atualizacoes.Count == 0)
                return true;

            // The updater lives in the application folder. Passing true deletes it so that a fresh
            // copy is downloaded.
            FileInfo fi = new FileInfo(Fn.DiretorioAplicacao + @"\autoupdate.exe");

            if (ExcluiAutoUpdate)
            {
                Fn.ExcluiArquivo(fi.FullName);
                fi = new FileInfo(Fn.DiretorioAplicacao + @"\autoupdate.exe");
            }

            bool atualizado = false;
            try
            {
                WebClient client = new WebClient();
                // FileInfo is rebuilt after the download because the Exists state of the earlier
                // object does not change when the file is created.
                if (!(fi.Exists))
                {
                    client.DownloadFile(Fn.Servidor.DownloadFolder + "/autoupdate.exe", fi.FullName);
                    fi = new FileInfo(Fn.DiretorioAplicacao + @"\autoupdate.exe");
                }

                // The only false result: the updater is still missing after the download attempt.
                if (!(fi.Exists))
                {
                    msgErro = "Arquivo " + fi.FullName + " não localizado!";
                    return false;
                }

                string atualizacoes = string.Empty;
                foreach (string a in Fn.Servidor.Atualizacoes)
                {
                    string arquivo = a.Replace("http:", "https:").Replace(Fn.Servidor.DownloadFolder, string.Empty).Replace("/", string.Empty).Replace(@"\", string.Empty).Trim();
                    atualizacoes += (atualizacoes.Length == 0) ? arquivo : @"?" + arquivo;
                }

                // Builds one argument with "|"-separated fields: target executable path, download
                // folder with a trailing slash, the "?"-joined file list (e.g. "a.dll?b.dll"), and
                // a fixed closing field.
                atualizacoes = Fn.DiretorioAplicacao + @"\QuavoTra.exe" + "|" + Fn.Servidor.DownloadFolder + "/" + "|" + atualizacoes + @"|&**#@!|";

                // Start only launches the updater and does not wait for it to finish.
                System.Diagnostics.Process.Start(fi.FullName, atualizacoes);

                atualizado = true;
            }
            catch (Exception ex)
            {
                // A failed launch still reports success after the message, so verAtualizacao's
                // exit path runs the same way.
                atualizado = true;
                Fn.msgBox("Ocorreu um erro ao executar o autoupdate." +
                          Fn.VbCrLf + "Entre em contato com o suporte técnico " +
                          Fn.VbCrLf + ex.Message, "Atenção", true);
            }
            return atualizado;
        }

        /// <summary>
        /// Does nothing and succeeds when no OnProgress handler is attached. Returns false only
        /// right after asking the process to exit for a report runtime install.
        /// </summary>
        protected bool LoadDllFilesReport()
        {
            if (OnProgress != null)
            {
                OnProgress(8, "Verificando Crystal Reports...");

                CrystalInstalled c = new CrystalInstalled();
                bool needInstall = true;

                // verifica a necessidade de instalar as dlls de relatório
                if (Fn.AtualizaMod)
                {
                    // Only checked when Fn.AtualizaMod is set. With no runtime found, installation
                    // starts without asking.
                    CrystalInstalled.TpCrystalVersion versao = c.GetCrystalDLL();
                    if (versao == CrystalInstalled.TpCrystalVersion.None)
                    {
                        Fn.msgBox("Não foi encontrado uma referência para o Crystal Reports. O sistema vai fazer o download do programa " +
                                                "Crystal VERSÃO 10 automaticamente.", "Arquivo Crystal Reports Não Encontrado - Versão 10", true);

                        c.InstalaCrystal13();
                        Environment.Exit(Environment.ExitCode);
                        return false;
                    }
                    else if (versao == CrystalInstalled.TpCrystalVersion.Versao10 & needInstall)
                    {
                        bool instalarcrystal = Fn.Confirma("Não foi encontrado uma referência para o Crystal Reports 13." +
                                                Fn.VbCrLf + "O sistema necessita fazer uma instalação do programa " +
                                                "Crystal VERSÃO 13 para a geração dos relatórios. Caso " +
                                                "contrário, poderá ocorrer erro na geração de alguns relatórios do sistema." +
                                                Fn.VbCrLf + "Deseja prosseguir com a instalação do Crystal Reports agora?", "Arquivo Crystal Reports Não Encontrado - Versão 13");

                        // When the user declines, startup continues with the installed runtime.
                        if (instalarcrystal)
                        {
                            c.InstalaCrystal13();
                            Environment.Exit(Environment.ExitCode);
                            return false;
                        }
                    }
                }

                // Only reports steps 8 and 9. Both the try and the catch return true.
                try
                {
                    OnProgress(8, "Carregando Dll Relatórios...");

                    OnProgress(9, "Dll carregadas...");
                    return true;
                }
                catch (Exception)
                {
                    Fn.msgBox("Erro ao Carregar o Módulo de Relatórios. Talvez seja necessário " +
                        "reinstalar o Crystal Reports.  Entre em contato com o suporte técnico do sistema.",
                        "Atenção", true);
                    return true;
                }
            }
            else
                return true;
        }

        /// <summary>
        /// Runs the steps in order. The first failure raises OnError, when handled, and then calls
        /// Fn.AbortThread. The final catch swallows ThreadAbortException so that an abort raised
        /// during the steps ends the run quietly.
        /// </summary>
        private void RunSplash()
        {
            try
            {
                if (OnStart != null)
                {
                    // Lets the UI size its progress bar as 0 to 9 before step 1 is reported.
                    OnStart(_min, _max);
                }

                if (!LoadConfig())
                {
                    if (OnError != null)
                    {
                        OnError(msgErro, "Falha carregando ao carregar as configurações!", true);
                    }
                    Fn.AbortThread(ThreadName.Splash);
                }

                // No OnError here, because ConnectDB has already shown its own message and exited
                // on failure.
                if (!ConnectDB())
                {
                    Fn.AbortThread(ThreadName.Splash);
                }

                if (!verAtualizacao())
                {
                    if (OnError != null)
                    {
                        OnError(msgErro, "Falha ao atualizar o sistema!", true);
                    }
                    Fn.AbortThread(ThreadName.Splash);
                }

                // This branch is never taken, because AtualizaSchemas returns true on every path.
                if (!AtualizaSchemas())
                {
                    if (OnError != null)
                    {
                        OnError(msgErro, "Falha ao atualizar os Schemas!", true);
                    }
                    Fn.AbortThread(ThreadName.Splash);
                }

                if (!LoadDllFilesReport())
                {
                    if (OnError != null)
                    {
                        OnError(msgErro, "Falha ao carregar os relatórios!", true);
                    }
                    Fn.AbortThread(ThreadName.Splash);
                }

                // Raised only after every step has passed, and before the splash thread entry is
                // aborted.
                if (OnEnd != null)
                {
                    OnEnd();
                }
                Fn.AbortThread(ThreadName.Splash);
            }
            catch (ThreadAbortException)
            { }
        }

        /// <summary>
        /// Aborts any splash thread already registered in Fn.Threads, then runs the steps
        /// synchronously on the calling thread.
        /// </summary>
        public void Start()
        {
            if (Fn.Threads.ContainsKey(ThreadName.Splash))
            {
                Fn.AbortThread(ThreadName.Splash);
            }
            RunSplash();
        }

        /// <summary>
        /// Without arguments both flags are false.
        /// </summary>
        public class CommandArgs
        {
            public CommandArgs()
            {
                SetDefaults();
            }

            public CommandArgs(string commandLine)
            {
                SetDefaults();
                if (!string.IsNullOrEmpty(commandLine))
                {
                    // The match is a case-insensitive substring test. For example, "/updateschema"
                    // sets UpdateSchema, and any longer word that contains it does as well.
                    UpdateSchema = commandLine.ToUpper().Contains("UpdateSchema".ToUpper());
                    UpdateVersaoDLL = commandLine.ToUpper().Contains("UpdateVersaoDLL".ToUpper());
                }
            }

            private void SetDefaults()
            {
                UpdateSchema = false;
                UpdateVersaoDLL = false;
            }

            public bool UpdateSchema { get; set; }

            public bool UpdateVersaoDLL { get; set; }
        }
    }

    #endregion

    #region SERVIDOR E NFE

    /// <summary>
    /// Informações do servidor de atualização.
    /// </summary>
    public class ServerInfo : DataStruct
    {
        public ServerInfo() : base() { }

        #region Propriedades

        /// <summary>
        /// Status de conexão com PeldedexWEB.
        /// </summary>
        public TpStatusConexao Status { get; set; }

        /// <summary>
        /// Versão da DLL do sistema.
        /// </summary>
        public string VersaoDLL { get; set; }

        /// <summary>
        /// Caminho de acesso do serviço PeldedexWEB.
        /// </summary>
        public string AppServer { get; set; }

        /// <summary>
        /// Pasta de download dos arquivos de atualização.
        /// </summary>
        public string DownloadFolder { get; set; }

        /// <summary>
        /// Erro retornado pela consulta de atualização.
        /// </summary>
        public string Erro { get; set; }

        /// <summary>
        /// Lista de arquivos que vão ser atualizados.
        /// </summary>
        public List<string> Atualizacoes { get; set; }

        /// <summary>
        /// Arquivo de atualização: QuavoTra.exe
        /// </summary>
        public string AppFile { get; set; }

        /// <summary>
        /// Arquivo atualizador: autoupdate.exe
        /// </summary>
        public string AppInstall { get; set; }

        /// <summary>
        /// Not taken from the server reply: GetServerInfo replaces it after parsing and fills it
        /// only when AppServer is non-empty.
        /// </summary>
        public SchemaInfo NFeSchema { get; set; }

        /// <summary>
        /// Consulta e retorna as informações de atualização do sistema Peldedex.
        /// </summary>
        public static ServerInfo GetServerInfo()
        {
            // Result used when the request returns nothing; deserialization swaps it for a new
            // object.
            ServerInfo info = new ServerInfo();

            ServerRequest a = new ServerRequest(new Peldedex.Servicos.ServerInfo());
            string json = a.GetJsonResponse();

            // An empty reply keeps the request's error text and marks the status as Erro.
            if (json.Length == 0)
            {
                info.Erro = a.Erro;
                info.Status = TpStatusConexao.Erro;
            }
            else
            {
                try
                {
                    // Json.NET returns null for a JSON "null" body, which the next check replaces
                    // with an error object.
                    info = JsonConvert.DeserializeObject<ServerInfo>(json);
                }
                catch (Exception ex)
                {
                    info.Erro = ex.Message;
                    info.Status = TpStatusConexao.Erro;
                }
            }

            if (info == null)
            {
                info = new ServerInfo();
                info.Erro = "Não Foi Possível Criar o Objeto";
                info.Status = TpStatusConexao.Erro;
            }
            info.SetNullables();

            // Always set, so callers can read NFeSchema without a null check after this method.
            info.NFeSchema = new SchemaInfo();
            if (info.AppServer.Length > 0)
                info.NFeSchema.GetSchemaInfo(info);

            return info;
        }

        #endregion

        public enum TpStatusConexao
        {
            None,
            Conectado,
            Erro
        }
    }

    /// <summary>
    /// Describes the downloadable schema package. Every string starts empty so its Length can be
    /// read without a null check.
    /// </summary>
    public class SchemaInfo : DataStruct
    {
        public SchemaInfo()
        {
            Url = string.Empty;
            Erro = string.Empty;
            Versao = string.Empty;
            FileName = string.Empty;
        }

        #region Propriedades

        public string Url
        {
            get;
            set;
        }

        public string Erro
        {
            get;
            set;
        }

        public string Versao { get; set; }

        public string FileName { get; set; }

        #endregion

        /// <summary>
        /// Fills this instance instead of returning a new one, so the SchemaInfo already stored on
        /// ServerInfo is updated in place.
        /// </summary>
        public void GetSchemaInfo(ServerInfo server)
        {
            SchemaInfo info = new SchemaInfo();

            // The lookup uses AppServer as received, before ConnectDB switches it to https.
            string url = server.AppServer + @"/API/GetSchemas";

            Peldedex.Servicos.ServerRequest request = new Peldedex.Servicos.ServerRequest(url);
            // Sets the request timeout to 8 before fetching the package details.
            request.SetTimeOut(8);
            string json = request.GetJsonResponse();

            // With an empty reply and no request error, a generic message is used, so Erro is
            // never left empty on this path.
            if (json.Length == 0)
            {
                info.Erro = request.Erro;
                if (info.Erro.Length == 0) info.Erro = "Não Foi Possível Obter as Informações do Arquivo Schema";
            }
            else
            {
                try
                {
                    info = JsonConvert.DeserializeObject<SchemaInfo>(json);
                }
                catch (Exception ex)
                {
                    info.Erro = ex.Message;
                }
            }

            // Covers a reply body that deserializes to null.
            if (info == null)
            {
                info = new SchemaInfo();
                info.Erro = "Não Foi Possível Criar o Objeto";
            }

            info.SetNullables();

            // Copies the parsed values onto this object, field by field.
            this.Url = info.Url;
            this.Versao = info.Versao;
            this.Erro = info.Erro;
            this.FileName = info.FileName;

            // A reply with no version and no error still gets an error, so AtualizaSchemas skips
            // the download.
            if (this.Versao.Length == 0 && this.Erro.Length == 0)
                this.Erro = "Não Foi Possível Obter a Versão do Schema!";
        }
    }

    #endregion
}
