/*
 * Streams an HTTP response to a local file in 8192-byte chunks and reports each stage through
 * events raised on the calling thread. It first reports the announced size, then the running total
 * after every chunk, then either completion or the caught exception. The bool result matches
 * whichever of the last two events fired.
 */
using System;
using System.IO;
using System.Net;

namespace Peldedex.Formularios
{
    /// <summary>
    /// Baixa um arquivo por HTTP avisando o tamanho, o progresso, o fim ou a falha por eventos.
    /// </summary>
    public class WebFileDownloader
    {
        public delegate void FileDownloadSizeObtainedEventHandler(long iFileSize);
        public delegate void FileDownloadCompleteEventHandler();
        public delegate void FileDownloadFailedEventHandler(Exception ex);
        public delegate void AmountDownloadedChangedEventHandler(long iNewProgress);

        public event FileDownloadSizeObtainedEventHandler FileDownloadSizeObtained;
        public event FileDownloadCompleteEventHandler FileDownloadComplete;
        public event FileDownloadFailedEventHandler FileDownloadFailed;
        public event AmountDownloadedChangedEventHandler AmountDownloadedChanged;

        /// <summary>Tamanho informado pelo servidor (-1 quando ele não informa).</summary>
        public long BytesTotal { get; private set; }

        /// <summary>Grava o arquivo da url em destino; devolve false se falhou.</summary>
        public bool DownloadFileWithProgress(string url, string destino)
        {
            try
            {
                // FileMode.Create empties any existing file at destino before the first chunk
                // arrives.
                using (var resp = WebRequest.Create(url).GetResponse())
                using (var origem = resp.GetResponseStream())
                using (var arquivo = new FileStream(destino, FileMode.Create, FileAccess.Write))
                {
                    BytesTotal = resp.ContentLength;
                    FileDownloadSizeObtained?.Invoke(BytesTotal);
                    var buffer = new byte[8192];
                    long total = 0;
                    int lidos;
                    // Read returns 0 only at end of stream. AmountDownloadedChanged gets the
                    // cumulative count, so chunks of 8192 and 1000 bytes report 8192 and then
                    // 9192.
                    while ((lidos = origem.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        arquivo.Write(buffer, 0, lidos);
                        total += lidos;
                        AmountDownloadedChanged?.Invoke(total);
                    }
                }
                // Raised after the using blocks have closed the file, so handlers can already open
                // it.
                FileDownloadComplete?.Invoke();
                return true;
            }
            catch (Exception ex)
            {
                // Any exception ends here, including one thrown by a size or progress handler.
                FileDownloadFailed?.Invoke(ex);
                return false;
            }
        }
    }
}
