/*
 * Loads and saves station settings in Config.dat in the application directory. They are held as a
 * HashParameters string encrypted with a fixed local key instead of the user's ID, so any login
 * reads the same file. Properties map to the keys "1" through "8". The constructor calls Load,
 * which resets every property, restores the file from Config.BKP when only the backup exists, and
 * keeps the defaults on any read or decode failure. Save rewrites the file and reports failure
 * through Erro and its return value instead of throwing.
 */
using System;
using System.IO;
using Peldedex.ClassesApoio;

namespace Peldedex.DesktopUtil.Classes
{
    public class LocalInfo
    {

        public LocalInfo()
        {
            Load();
        }

        /// <summary>
        /// Load clears this without recording its own failures, so it describes only the last Save.
        /// </summary>
        public string Erro { get; private set; }
        public string NomeEstacao { get; set; }
        public DateTime? DataLocal { get; set; }
        public int VersaoCrystal { get; set; }
        public int UltVerifCrystal { get; set; }
        public string VersaoDLL { get; set; }
        public int EmpresaID { get; set; }
        public string EmpresaRazao { get; set; }
        public string VersaoSchema { get; set; }

        public string LocalKeyFile
        {
            get
            {
                return Fn.DiretorioAplicacao + "\\Config.dat";
            }
        }

        public string LocalKeyFileBack
        {
            get
            {
                return Fn.DiretorioAplicacao + "\\Config.BKP";
            }
        }

        public void Load()
        {

            UltVerifCrystal = 0;
            VersaoCrystal = 0;
            NomeEstacao = string.Empty;
            DataLocal = DateTime.Now;
            this.Erro = string.Empty;
            this.VersaoDLL = string.Empty;
            EmpresaID = 0;
            EmpresaRazao = string.Empty;
            VersaoSchema = String.Empty;


            bool arquivoExiste = File.Exists(LocalKeyFile);
            bool arquivoBackExiste = File.Exists(LocalKeyFileBack);

            // The backup is moved into place only when the main file is missing; when both exist,
            // the backup is left untouched and ignored.
            if ( !arquivoExiste & arquivoBackExiste )
            {
                Fn.Copy(LocalKeyFileBack, LocalKeyFile);
                Fn.ExcluiArquivo(LocalKeyFileBack);
                arquivoExiste = File.Exists(LocalKeyFile);
            }

            if (!arquivoExiste) return;

            string txt = string.Empty;

            try
            {
                txt = File.ReadAllText(LocalKeyFile);
                if (txt.Length == 0) return;
            }
            catch (Exception)
            {
                return;
            }


            try
            {
                // A wrong key or corrupted text makes ReadParams return an empty set, so the
                // string properties come back empty.
                HashParameters ret = HashParameters.ReadParams(txt, "CHAVE_LOCAL_PLACEHOLDER");


                NomeEstacao = ret.GetValue("1");
                // The stored date is replaced only when key "2" has a value; otherwise DataLocal
                // keeps the current time set above.
                if (ret.GetValue("2").Length > 0) DataLocal = Fn.SetDateTimeNull(ret.GetValue("2") , true);
                VersaoCrystal = Fn.CInt(ret.GetValue("3"));
                UltVerifCrystal = Fn.CInt(ret.GetValue("4"));
                EmpresaID = Fn.CInt(ret.GetValue("5"));
                EmpresaRazao = ret.GetValue("6");
                VersaoSchema = ret.GetValue("7");
                VersaoDLL = ret.GetValue("8");


            }
            catch (Exception)
            {
                return;
            }

        }

        public bool Save()
        {

            this.Erro = string.Empty;

            try
            {

                // The old file is deleted first, so if a later step throws, no settings file
                // remains and Save returns false.
                if (File.Exists(LocalKeyFile)) Fn.ExcluiArquivo(LocalKeyFile);

                if (!DataLocal.HasValue) DataLocal = DateTime.Now;

                HashParameters hash = new HashParameters();
                hash.Add("1", NomeEstacao);
                // Saved as dd/MM/yyyy, so only day, month and year survive a round trip.
                hash.Add("2", DataLocal.Value.ToString("dd/MM/yyyy"));
                hash.Add("3", VersaoCrystal.ToString());
                hash.Add("4", UltVerifCrystal.ToString());
                hash.Add("5", EmpresaID.ToString());
                hash.Add("6", EmpresaRazao);
                hash.Add("7", VersaoSchema);
                hash.Add("8", VersaoDLL);

                // Must use the same fixed key as Load, or the next Load silently falls back to
                // defaults.
                string txtParametros = HashParameters.CreateParams(hash, "CHAVE_LOCAL_PLACEHOLDER");
                File.WriteAllText(LocalKeyFile, txtParametros);

                return true;

            }
            catch (Exception ex)
            {
                this.Erro = ex.Message;
                return false;
            }

        }



    }
}
