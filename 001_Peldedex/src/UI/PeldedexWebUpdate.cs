/*
 * Downloads an update package from a URL into an update folder under the application directory,
 * unpacks it there and starts an external updater executable. The constructor works out and
 * prepares the local file path, so the folder is prepared as soon as an instance is made. Instalar
 * then calls Download, re-reads the file state, extracts every zip entry beside the package and
 * launches AutoUpdate.exe. Download reports cumulative bytes through the optional callback with
 * one reused UpdateProgessEventArgs. Problems found after the transfer are shown with Fn.msgBox
 * and end Instalar without an exception, while transfer errors propagate to the caller.
 */
using System;
using System.IO;
using System.Net;
using System.Diagnostics;

using Peldedex.ClassesApoio;
using Ionic.Zip;

namespace Peldedex.UI
{
    public class PeldedexWebUpdate
    {

        private Stream strLocal;
        private Stream strResponse;
        private HttpWebRequest webRequest;
        private HttpWebResponse webResponse;

        private FileInfo localArq;

        private String url;

        public PeldedexWebUpdate(String urlZip)
        {
            url = urlZip;
            localArq = CriaArquivoLocal();
        }
        /// <summary>
        /// Create FILE INFO 
        /// </summary>
        private FileInfo CriaArquivoLocal()
        {

            // The file name is the text after the last '/', so a URL ending in '/pacote.zip' saves
            // to Atualizacao\pacote.zip in the application directory.
            String[] nomeArq = url.Split('/');
            String nome = nomeArq[nomeArq.Length - 1];
            localArq = new FileInfo(Fn.DiretorioAplicacao + @"\Atualizacao\" + nome);
            
            // Fn.ExcluiDiretorio is called on the update folder first, and the folder is created
            // again below if it no longer exists.
            if (localArq.Directory != null) Fn.ExcluiDiretorio(localArq.Directory.FullName, true);

            if (localArq.Directory != null && !localArq.Directory.Exists) 
                localArq.Directory.Create();

            if (localArq.Exists) 
                Fn.ExcluiArquivo(localArq.FullName);

            // FileInfo caches its properties, so a fresh instance is made after the deletions to
            // report the current Exists state.
            localArq = new FileInfo(localArq.FullName);
            return localArq;
        }

        /// <summary>
        /// DOWNLOAD DO ZIP
        /// </summary>
        private void Download(Action<UpdateProgessEventArgs> updateProgressAction = null)
        {
            using (WebClient client = new WebClient())
            {
                try
                {
                    webRequest = (HttpWebRequest)HttpWebRequest.Create(url);
                    webRequest.Credentials = CredentialCache.DefaultCredentials;
                    webResponse = (HttpWebResponse)webRequest.GetResponse();

                    // Only used as the progress total; HttpWebResponse gives -1 here when the
                    // server sends no length.
                    Int64 fileSize = webResponse.ContentLength;

                    strResponse = client.OpenRead(url);

                    if (!File.Exists(localArq.FullName)) File.Create(localArq.FullName).Close();
                    strLocal = new FileStream(localArq.FullName, FileMode.Create, FileAccess.Write, FileShare.None);

                    int bytesSize = 0;
                    byte[] downBuffer = new byte[2048];

                    var args = new UpdateProgessEventArgs { BytesRead = bytesSize, TotalBytes = fileSize };
                    // Copies in 2048-byte chunks; BytesRead takes the written file length, so each
                    // callback sees the running total, not the chunk size.
                    while ((bytesSize = strResponse.Read(downBuffer, 0, downBuffer.Length)) > 0)
                    {
                        strLocal.Write(downBuffer, 0, bytesSize);
                        args.BytesRead = strLocal.Length;
                        if (updateProgressAction != null)
                        {
                            updateProgressAction(args);
                        }
                    }

                }
                catch (IOException)
                {
                    throw;
                }
                catch (WebException)
                {
                    throw;
                }
                catch (Exception)
                {
                    throw;
                }
                // When the above code has ended, close the streams
                finally
                {
                    // Runs on success and failure alike, so the local file and the connections are
                    // released whichever way the copy ends.
                    if(strResponse != null) strResponse.Close();
                    if(strLocal != null) strLocal.Close();
                    if(webRequest != null) webRequest.Abort();
                    if(webResponse != null) webResponse.Close();
                }
            }
        }

        public void Instalar(Action<UpdateProgessEventArgs> updateProgressAction = null)
        {
             try
             {

                 /*1  Faz o Downalod e grava as Informações na Estrutura de Pastas*/
                 Download(updateProgressAction);

                 /*2 Refresh de informações das propriedades*/
                 localArq = new FileInfo(localArq.FullName);

                 // Checked on a fresh FileInfo because the earlier one was built before the file
                 // was written.
                 if (!localArq.Exists)
                 {
                     Fn.msgBox("Falha ao Baixar o Arquivo de Atualização! Favor Reiniciar o Processo!");
                     return;
                 }

                 /*3 Descompacta os arquivos*/
                 try
                 {
                     var zip = Ionic.Zip.ZipFile.Read(localArq.FullName);
                     foreach (ZipEntry file in zip)
                     {
                         // Entries go into the same folder as the package and replace existing
                         // files there without prompting.
                         file.Extract(localArq.Directory.FullName, ExtractExistingFileAction.OverwriteSilently);
                     }
                 }
                 catch (Exception)
                 {
                     Fn.msgBox("Falha ao Descompactar o Arquivo de Atualização : " + localArq.FullName);
                     return;
                 }

                 String param;
                 // The updater gets one argument of the form '<app dir>\QuavoTra.exe|<update
                 // folder>', for example 'C:\App\QuavoTra.exe|C:\App\Atualizacao'.
                 param = Fn.DiretorioAplicacao + "\\QuavoTra.exe|" + localArq.Directory.FullName;

                 FileInfo Processo;
                 Processo = new FileInfo(Fn.DiretorioAplicacao + @"\AutoUpdate.exe");

                 if(!Processo.Exists)
                 {
                      Fn.msgBox("Arquivo de Instalação Não Localizado! Será Necessário Descompactar o Arquivo de Atualização : " + localArq.FullName);
                      return;
                 }

                 /*4 Inicia Processo*/
                 Process.Start(Processo.FullName, param);
              }catch (IOException)
              {
                 throw;
              }
              catch (WebException)
              {
                 throw;
              }
              catch (Exception)
              {
                 throw;
              } 
        }
    }
}
