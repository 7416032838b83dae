/*
 * Downloads one file from a URL into the application's startup folder while showing progress. The
 * constructor derives the local path from the URL's last segment. On Load, when Fn.AtualizaMod is
 * set, ExecuteProcess clears leftover ".old" files, downloads to the path plus ".old", checks the
 * saved size against the downloader's BytesTotal, and renames the file into place. The
 * downloader's events, wired through the _Downloader property, drive the progress bar and label.
 * Callers read DowloadOk to learn the outcome.
 */
using System;
using Peldedex.ClassesApoio;
using System.IO;
using System.Windows.Forms;

namespace Peldedex.Formularios
{
    public partial class uiDownloadArquivo
    {

        public bool DowloadOk = false;
        public string NomeArquivo = string.Empty;
        public string UrlArquivo = string.Empty;
        public string Diretorio = Application.StartupPath;
        public uiDownloadArquivo(string urlArquivo)
        {
            InitializeComponent();
            // DialogResult starts as Cancel; success is reported through DowloadOk instead.
            this.DialogResult = DialogResult.Cancel;
            UrlArquivo = urlArquivo;
            // For example, a URL ending in "/dados/b.zip" gives the startup path followed by
            // "\b.zip".
            NomeArquivo = Diretorio + "\\" + GetNomeArquivo(urlArquivo);
        }
        protected string GetNomeArquivo(string url)
        {
            try
            {
                // Backslashes become slashes so that either separator splits the URL; a URL ending
                // in a separator yields an empty name.
                url = url.Replace("\\", "/");
                string[] arr = url.Split(new string[] { "/" }, StringSplitOptions.None);
                return arr[arr.Length - 1];
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
        private void _Downloader_FileDownloadSizeObtained(long iFileSize)
        {
            // Starts the bar at zero and scales it in bytes, so later progress values can be
            // assigned directly as byte counts.
            metroProgressBar2.Value = 0;
            metroProgressBar2.Maximum = Convert.ToInt32(iFileSize);

        }

        private void _Downloader_FileDownloadComplete()
        {

            metroProgressBar2.Value = metroProgressBar2.Maximum;

        }

        private void _Downloader_FileDownloadFailed(Exception ex)
        {
            MessageBox.Show("Ocorreu um erro ao realizar o download: " + ex.Message);

        }

        private void _Downloader_AmountDownloadedChanged(long iNewProgress)
        {

            double dPercentage = 100;

            // For example, 512 of 2048 bytes gives 25.00; when the maximum or the progress is
            // zero, the text keeps 100.
            if (metroProgressBar2.Maximum > 0 && iNewProgress > 0)
                dPercentage = ((double)((double)iNewProgress / (double)metroProgressBar2.Maximum)) * 100;

            metroProgressBar2.Value = Convert.ToInt32(iNewProgress);
            lblProgress.Text = "Baixando Arquivo... " + dPercentage.ToString("N2") + " %";

            // Processes pending window messages so the bar and label repaint between progress
            // events.
            Application.DoEvents();
        }
        public void LimpaArquivoSalvo()
        {
            try
            {
                if (!string.IsNullOrEmpty(NomeArquivo))
                    Fn.ExcluiArquivo(NomeArquivo);
            }
            catch (Exception)
            {

            }
        }
        public void ExecuteProcess()
        {
            // Removes ".old" files left in Diretorio before a new one is written there.
            LimpaArquivosTemporarios();
            string idCurrentFileToDownload = NomeArquivo;
            string url = UrlArquivo;
            try
            {
                try
                {
                    _Downloader = new WebFileDownloader();
                    // Writing to a ".old" name keeps any existing file at NomeArquivo in place
                    // until the size check passes.
                    _Downloader.DownloadFileWithProgress(url, (NomeArquivo + ".old"));
                    // TamanhoArquivoSalvo returns 0 when the file can't be read, so a missing file
                    // fails this check unless BytesTotal is also 0.
                    if (TamanhoArquivoSalvo(NomeArquivo + ".old") == _Downloader.BytesTotal)
                    {
                        RenomeiaArquivo(NomeArquivo + ".old");
                    }
                    else
                    {
                        throw new Exception("O tamanho do arquivo baixado não confere com o esperado.");
                    }
                }
                catch (Exception ex)
                {
                    // On any download, size or rename failure, the form reports the error, marks
                    // the download failed and closes before the cleanup below runs.
                    MessageBox.Show("Erro ao atualizar arquivo: " + ex.Message);
                    DowloadOk = false;
                    this.Close();
                    return;
                }
                DowloadOk = true;
                LimpaArquivosTemporarios();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ocorreu um erro ao baixar os arquivos." + Environment.NewLine + "Favor consultar o suporte Técnico" + Environment.NewLine + ex.Message);
                DowloadOk = false;
            }
            this.Close();
        }
        private void LimpaArquivosTemporarios()
        {
            try
            {
                DirectoryInfo dirInfo = new DirectoryInfo(Diretorio);
                FileInfo[] fileInfo = dirInfo.GetFiles("*.old");
                // A file that can't be deleted is skipped, so the remaining files are still tried.
                for (int i = 0; i < fileInfo.Length; i++)
                {
                    try
                    {
                        fileInfo[i].Delete();
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                }
            }
            catch (Exception)
            {

            }
        }
        private long TamanhoArquivoSalvo(string EnderecoArquivo)
        {
            try
            {
                long tamanho = 0;
                tamanho = new FileInfo(EnderecoArquivo).Length;
                return tamanho;
            }
            catch (Exception)
            {
                return 0;
            }
        }
        private void RenomeiaArquivo(string NomeArquivo)
        {
            FileInfo FilenameOld = new FileInfo(NomeArquivo);
            // The target path is the ".old" path with that text removed; an existing target is
            // deleted first because MoveTo fails when the destination exists.
            FileInfo FilenameNew = new FileInfo(FilenameOld.FullName.Replace(".old", ""));
            if (FilenameNew.Exists)
                FilenameNew.Delete();
            FilenameOld.MoveTo(FilenameNew.FullName);
        }
        private void cmdClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        private void uiDialog_Load(object sender, EventArgs e)
        {
            try
            {
                // The form is shown before the work starts so the window is visible during a
                // download started from Load.
                this.Show();
                if (Fn.AtualizaMod)
                {
                    // With an empty URL nothing runs and the form stays open.
                    if (UrlArquivo.Length > 0)
                        ExecuteProcess();
                }
                else
                {
                    this.Close();
                }
            }
            catch (Exception)
            {
                DowloadOk = false;
            }
        }
    }
}
