// Stand-in for autoupdate.exe, the updater that the program's web server hands out and that the program starts
// (ClassesApoio/Utils.cs, AutoUpdate) with one argument "<program>|<download address>/|<file>?<file>...|&**#@!|":
// each listed file is fetched from the download address into the program's folder (where the program put the
// updater: under Mono the backslash of <program> is lost on the way); then the updater ends.
using System;
using System.IO;
using System.Net;

namespace Peldedex.AutoUpdate
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string[] partes = string.Join(" ", args).Split('|');
            if (partes.Length < 3 || partes[1].Length == 0)
            {
                Console.Error.WriteLine("autoupdate: uso: autoupdate \"<programa>|<endereço>/|<arquivo>?<arquivo>|\"");
                return 1;
            }
            string pasta = AppDomain.CurrentDomain.BaseDirectory;
            using (WebClient web = new WebClient())
                foreach (string arquivo in partes[2].Split(new[] { '?' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    web.DownloadFile(partes[1] + arquivo, Path.Combine(pasta, arquivo));
                    Console.WriteLine("autoupdate: " + arquivo + " atualizado em " + pasta);
                }
            return 0;
        }
    }
}
