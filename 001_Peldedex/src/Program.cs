/*
 * Starts the desktop application. It sets visual styles and, when the DPIAware setting allows, DPI
 * awareness. It refuses to run if another copy is counted, then runs a splash loader whose events
 * show progress, check for updates and may end the process. The main form InicialMain runs only if
 * isClosed is false after the loader's Start returns. The splash form lives in the static splash
 * field: the start event creates it and the progress and end events use it, so the start event has
 * to come before them.
 */
using Peldedex.ClassesApoio;
using Peldedex.UI;
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.ServiceProcess;
using System.Runtime.InteropServices;
using ComponentFactory.Krypton.Toolkit;

namespace Peldedex
{
    static class Program
    {
        [DllImport("user32.dll", SetLastError = true)]
        static extern bool SetProcessDPIAware();
        /// <summary>
        /// Values passed to SetProcessDpiAwareness; only PerMonitorAware is used.
        /// </summary>
        private enum DpiAwareness
        {
            None = 0,
            SystemAware = 1,
            PerMonitorAware = 2
        }

        [DllImport("Shcore.dll")]
        static extern int SetProcessDpiAwareness(int PROCESS_DPI_AWARENESS);
        private static Intro splash = null;

        /// <summary>
        /// Checked once after the splash loader's Start returns; when true, Main exits instead of
        /// opening the main form.
        /// </summary>
        public static bool isClosed=false; 
        /// <summary>
        /// Ponto de entrada principal para o aplicativo.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // The first command-line argument, if any, is handed to the splash loader; with no
            // arguments it stays empty.
            string tipoImportacao = string.Empty;
            if (args != null)
                if (args.Length > 0)
                    tipoImportacao = args[0];

            bool sucesso;
           
            try
            {
                // Both calls need the DPIAware setting. For version 6.1 only SetProcessDPIAware
                // runs; for 6.2 it runs and SetProcessDpiAwareness with PerMonitorAware follows.
                if (Environment.OSVersion.Version.Major >= 6 && Properties.Settings.Default.DPIAware)
                    SetProcessDPIAware();

                if (Environment.OSVersion.Version.Major >= 6 && Environment.OSVersion.Version.Minor >= 2 && Properties.Settings.Default.DPIAware)
                    SetProcessDpiAwareness((int)DpiAwareness.PerMonitorAware);
            }
            catch (Exception)
            {
                // A failure in either DPI call is reported but does not stop startup.
                KryptonMessageBox.Show(null, "Falha ao configurar o modo de visualização para DPI alto. Altere a propriedade do config DPIAware para False", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

             Application.DoEvents();
                 
             // A true result means a second matching process was counted, so the user is told and
             // the process exits with its current exit code.
             sucesso=AppExecutando();
             if (sucesso==true)
             {
                 KryptonMessageBox.Show(null, "Existe uma outra instância do Peldedex aberto. Você não pode abrir duas instâncias ao mesmo tempo.", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Error);
                 Environment.Exit(Environment.ExitCode);
             }

            try
            {
                ObjSplash ojSplash = new ObjSplash(tipoImportacao);
                // The handlers are attached before Start so that the start event can create the
                // splash form the later events rely on.
                ojSplash.OnStart += new EventStartSplash(ojSplash_OnStart);
                ojSplash.OnEnd += new EventEndSplash(ojSplash_OnEnd);
                ojSplash.OnError += new EventErrorSplash(ojSplash_OnError);
                ojSplash.OnProgress += new EventProgressSplash(ojSplash_OnProgress);
                ojSplash.Start();
            }
            catch (Exception exc)
            {
                // Any exception from building or starting the loader is handed to Erro, and the
                // process then exits.
                Erro erro = new Erro(exc, false, true);
                Environment.Exit(Environment.ExitCode);
            }

            if(isClosed) 
                Environment.Exit(Environment.ExitCode);
            else
               Application.Run(new InicialMain());
        
        }

        /// <summary>
        /// Counts processes whose name contains PELDEDEXWEB, ignoring case. The current process is
        /// one of them, so only a second match means another copy. An error while listing processes
        /// counts as no other copy.
        /// </summary>
        private static bool AppExecutando()
        {
            bool resultado = false;

            try
            {
                Process[] meuAppProcess = Process.GetProcesses();
                int contProc = 0;
                foreach (Process item in meuAppProcess)
                {
                   
                    if (item.ProcessName.ToUpper().IndexOf("PeldedexWEB".ToUpper()) >= 0)
                    {
                        
                        contProc += 1;
                        
                        if (contProc > 1) //aqui eh > 1 porque ele já encontrará a própria instancia, ENTÃO é para achar 2 executando
                        {
                            resultado = true;
                            return resultado;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                return false;
            }

            return resultado;
        }

        /// <summary>
        /// Runs when the loader finishes. If ObjUpDate.NeedUpdate reports an update, the user is
        /// told to reopen the program and the process exits. If the call filled msgErro, the
        /// connection failure is shown and the process exits. Otherwise the splash form is closed
        /// and Main goes on.
        /// </summary>
        static void ojSplash_OnEnd()
        {
            try
            {
                string msgErro="";
                if (ObjUpDate.NeedUpdate(ref msgErro))
                {
                    //sai do sistema
                    splash.Splash("Baixando Atualizações.");
                    MessageBox.Show("O sistema precisa ser encerrado.\r\nFavor abri-lo novamente!", "Atenção!", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    Environment.Exit(Environment.ExitCode);
                    isClosed = true;
                }

                if(msgErro.Length>0)
                {
                    //mostra que ocorreu erro
                    Fn.msgBox("Não foi possível se conectar ao servidor remoto.\r\nMotivo:\r\n" + msgErro, "Atenção", true);
                    Environment.Exit(Environment.ExitCode);
                }

                
               
            }
            catch (Exception error)
            {
                // Errors here are only shown; control falls through to closing the splash form.
                MessageBox.Show(error.Message);
            }
            splash.Close();
        }

        /// <summary>
        /// Shows every loader error; only a fatal one ends the process, otherwise loading
        /// continues.
        /// </summary>
        static void ojSplash_OnError(string Error, string Title, bool isFatalError)
        {
            Fn.msgBox(Error, Title, true);
           
            if (isFatalError)
            {
                Environment.Exit(Environment.ExitCode);
               
            }
        }

        static void ojSplash_OnProgress(int pos, object args)
        {
            // The status text comes from args.ToString(), so args must not be null.
            splash.Splash(args.ToString());
        }

        static void ojSplash_OnStart(int min, int max)
        {
            // Creates the splash form with the progress range min to max and stores it for the
            // progress and end handlers.
            splash = new Intro(min, max);
            splash.Show();
        }
    }
}
