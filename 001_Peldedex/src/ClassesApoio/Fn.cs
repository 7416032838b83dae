/*
 * Fn is a static helper class for a WinForms application. It holds lenient converters (CInt, CDec,
 * CDbl, CLong, SetTexto and the date parsers), which mostly turn failures into 0, empty text, null
 * or the current time. It also holds Brazilian CPF/CNPJ/CEP formatting and check-digit validation,
 * Krypton dialogs, file, folder and zip helpers, XML readers and short database calls. The
 * formatters build on RemoveLetras, RemoveChar and SetMask, and the date parsers build on isDate,
 * Split and Mes. Shared static state here is User, Servidor, Threads, ojUpDate and KeepHourglass.
 * SetUser must run before the database helpers, CriarParametro and ListaFiliais, because they read
 * User.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;
using System.IO;
using System.Data;
using System.Net;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;
using System.Security.Cryptography;
using System.Data.Common;
using ComponentFactory.Krypton.Toolkit;
using System.Net.NetworkInformation;
using System.Drawing.Imaging;
using System.Net.Mail;
using System.Data.SqlClient;
using System.Security.Cryptography.X509Certificates;
using System.IO.Compression;
using Ionic.Zip;
using ZipFile = Ionic.Zip.ZipFile;
using System.Security.AccessControl;
using System.Runtime.Serialization.Formatters.Binary;
using System.Globalization;
using System.Net.WebSockets;
using Peldedex.ClassesApoio;
using System.Text.RegularExpressions;
using System.Web;
using System.Drawing.Drawing2D;
using System.Reflection;
using Peldedex.Business.Cadastros;

namespace Peldedex.ClassesApoio
{
    public static class Fn
    {
        /// <summary>
        /// Holds the platform newline, so it is "\r\n" on Windows. EnviaMsgErroDesenvolvedor uses
        /// it to join message parts, and AjustaTextos replaces it with a space when flattening long
        /// text.
        /// </summary>
        public static string VbCrLf = Environment.NewLine;

        /// <summary>
        /// Optional object that AbortThread() stops before it tears down the registered threads.
        /// Leaving it null simply skips that step.
        /// </summary>
        public static ObjUpDate ojUpDate = null;

        /// <summary>
        /// Registry of tracked worker threads keyed by ThreadName. Only threads added here can be
        /// reached by the AbortThread overloads, which also remove the entries as they go.
        /// </summary>
        public static Dictionary<ThreadName, Thread> Threads = new Dictionary<ThreadName, Thread>();

        /// <summary>
        /// Both address properties return fixed literals on every read, so pointing at another
        /// server means editing these getters.
        /// </summary>
        public static string ServidorWeb
        {
            get { return "http://www.webserver.example/"; }
        }

        public static string WebServerAddress
        {
            get { return "http://www.appserver.example/"; }
        }

        /// <summary>
        /// Built from the startup folder on every read. Nothing here creates the folder;
        /// GetTempFile only composes paths inside it.
        /// </summary>
        public static string TempDir
        {
            get { return DiretorioAplicacao + "\\Temp"; }
        }

        /// <summary>
        /// Enum.IsDefined with a string checks for an exact, case-sensitive member name. A numeric
        /// string such as "3" or a name in different case returns defaultValue, while a matching
        /// name is parsed.
        /// </summary>
        public static TEnum ToEnum<TEnum>(this string strEnumValue, TEnum defaultValue)
        {
            if (!Enum.IsDefined(typeof(TEnum), strEnumValue))
                return defaultValue;

            return (TEnum)Enum.Parse(typeof(TEnum), strEnumValue);
        }

        /// <summary>
        /// In these masks each '0' is a digit slot and every other character is a literal.
        /// FormataCpfCnpj walks them itself, and SetMask hands them to MaskedTextBox, where '0'
        /// also means a required digit.
        /// </summary>
        public static string MascaraCpf = "000.000.000-00";
        public static string MascaraCnpj = "00.000.000/0000-00";
        public static string MascaraTelefone = "(000)0000-0000";
        public static string MascaraCep = "00000-000";

        /// <summary>
        /// Reads the AtualizaModulos user setting. If reading it throws (for example a missing or
        /// unreadable settings value), the answer defaults to true.
        /// </summary>
        public static bool AtualizaMod
        {
            get
            {
                try
                {
                    return Peldedex.Properties.Settings.Default.AtualizaModulos;
                }
                catch (Exception)
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Same as the two-argument overload with an empty hash, which drops the hash segment and
        /// its extra underscore from the name.
        /// </summary>
        public static string GetTempFileName(string file)
        {
            return GetTempFileName(file, string.Empty);
        }

        /// <summary>
        /// Builds a timestamped name that keeps the original extension. For "relatorio.pdf" with
        /// hash "ab", ext becomes "pdf" and the base "relatorio", giving "F" + yyyyMMdd + "_ab_" +
        /// HHmmss + "_Nrelatorio.pdf". The clock is read twice, so the date and time parts come
        /// from separate reads.
        /// </summary>
        public static string GetTempFileName(string file, string hash)
        {
            string ext = string.Empty;
            if (file.Contains("."))
            {
                ext = Right(file, (file.Length - file.LastIndexOf(".")));
                ext = ext.Replace(".", string.Empty);
                // Replace removes every occurrence of ".ext", not just the last. "a.pdf.pdf"
                // therefore becomes base "a" and ends as "…_Na.pdf".
                file = file.Replace("." + ext, string.Empty);
            }
            string f = "F" + DateTime.Now.ToString("yyyyMMdd") + "_" + hash + "_" + DateTime.Now.ToString("HHmmss") + "_N" + file;
            // With no hash, the name is rebuilt without the hash field, so only one underscore
            // sits between the date and the time.
            if (hash.Length == 0)
                f = "F" + DateTime.Now.ToString("yyyyMMdd") + "_" + DateTime.Now.ToString("HHmmss") + "_N" + file;
            if (ext.Length==0)
                return f;
            else
                return f + "." + ext;
        }

        /// <summary>
        /// Keeps only the last path segment of the given file, renames it through GetTempFileName
        /// and places it in TempDir. Null or empty input returns null.
        /// </summary>
        public static FileInfo GetTempFile(string file)
        {
            if (string.IsNullOrEmpty(file))
                return null;
            // Backslashes are turned into slashes first so that both separator styles are split
            // the same way.
            file = file.Replace("\\", "/");
            if (file.Contains("/"))
            {
                string[] dir = file.Split(new char[] { '/' });
                file = dir[dir.Length - 1];
            }
            file = GetTempFileName(file);
            file = Fn.TempDir + "\\" + file;
            try
            {
                // The FileInfo constructor does not touch the disk or create the file. It throws
                // only for malformed paths, which this method reports as null.
                FileInfo f = new FileInfo(file);
                return f;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Serializes any object with BinaryFormatter into a byte array. The type must be marked
        /// serializable, or Serialize throws and the method returns null. GetObject reverses it.
        /// </summary>
        public static byte[] GetByteArray<T>(this T m)
        {
            try
            {
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    //Serializando meu objeto  
                    new BinaryFormatter().Serialize(memoryStream, m);
                    //Convertendo meu objeto serializado em Matriz de Bytes  
                    return memoryStream.ToArray();
                }
            }
            catch (Exception ex)
            {
                // On failure an Erro is built from the exception and the current User, and null is
                // returned to the caller.
                Erro erro = new Erro(ex, true, User);
                return null;
            }
        }

        /// <summary>
        /// Deserializes with BinaryFormatter and casts to T. A malformed array, a null array or a
        /// cast to the wrong type all yield default(T) rather than an exception.
        /// </summary>
        public static T GetObject<T>(this byte[] byteArray)
        {
            try
            {
                using (var memStream = new MemoryStream(byteArray))
                {
                    return (T)new BinaryFormatter().Deserialize(memStream);
                }
            }
            catch (Exception)
            {
            }
            return default(T);
        }

        /// <summary>
        /// Untyped counterpart of GetObject&lt;T&gt;. It copies the bytes into a fresh stream,
        /// rewinds it to the start and deserializes. Any failure, including a null array, returns
        /// null.
        /// </summary>
        public static object GetObject(this byte[] arrBytes)
        {
            object obj;

            try
            {
                MemoryStream memStream = new MemoryStream();
                BinaryFormatter bFormatter = new BinaryFormatter();

                memStream.Write(arrBytes, 0, arrBytes.Length);
                memStream.Seek(0, SeekOrigin.Begin);

                obj = bFormatter.Deserialize(memStream);

                return obj;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        // Aborta uma thread/processo
        public static void AbortThread()
        {
            // Stops the optional updater, then aborts and unregisters every thread held in
            // Threads.
            if (Fn.ojUpDate != null)
            {
                Fn.ojUpDate.Stop();
            }
            // The keys are copied to an array first because AbortThread(t) removes entries from
            // Threads. Removing from a Dictionary while enumerating it would throw
            // InvalidOperationException.
            ThreadName[] arrNames = new ThreadName[Fn.Threads.Count];
            int i = 0;
            foreach (KeyValuePair<ThreadName, Thread> pair in Fn.Threads)
            {
                arrNames[i++] = pair.Key;
            }
            foreach (ThreadName threadName in arrNames)
            {
                Fn.AbortThread(threadName);
            }
        }

        /// <summary>
        /// An unknown name does nothing. A known name is always removed from the registry, whether
        /// or not its thread was still running.
        /// </summary>
        public static void AbortThread(ThreadName t)
        {
            if (Fn.Threads.ContainsKey(t))
            {
                // Only a thread in the Running state is aborted. Threads that are waiting,
                // sleeping, stopped or unstarted are dropped from the registry without being
                // touched.
                if (Fn.Threads[t].ThreadState == ThreadState.Running)
                {
                    Fn.Threads[t].Abort();
                    // Join blocks the caller until the aborted thread has actually ended, so the
                    // entry is removed only after the thread is gone.
                    Fn.Threads[t].Join();
                }
                Fn.Threads.Remove(t);
                GC.Collect();
            }
        }
        /// <summary>
        /// Criptografa and DesCriptografa forward unchanged to Criptografia's password methods, as
        /// string extension calls.
        /// </summary>
        public static string Criptografa(this string value)
        {
            return Criptografia.criptografaSenha(value);
        }
        public static string DesCriptografa(this string value)
        {
            return Criptografia.descriptografaSenha(value);
        }

        /// <summary>
        /// Returns five characters that alternate a letter from a random letter string with a
        /// character from a digit string. If Next() gives 123456789 and the letters are
        /// "aBcDeFgHi", then initNumeric is "1234" and endNumeric "56789". endChar becomes
        /// "eFgHi56789" and endNumeric "56789eFgHi56789". Positions 0, 2 and 4 are taken from
        /// endChar and positions 1 and 3 from endNumeric, so the result is "e6g8i".
        /// </summary>
        public static string CriaGUID()
        {
            String strGuid = String.Empty;
            // The Random is seeded from the low 32 bits of the current tick count on every call.
            Random rnd = new Random((int)DateTime.Now.Ticks);
            // The "0000000" format pads to at least seven digits, and Next() may give up to ten.
            // The letter string is made the same length as the digit string.
            string randomNumeric = rnd.Next().ToString("0000000");
            string randomString = RandomString(rnd, randomNumeric.Length);
            string initNumeric = randomNumeric.Substring(0, 4);
            // Replace removes every occurrence of the first four characters, not only the leading
            // ones, so the remaining pieces can be shorter than the digit string minus four.
            string endNumeric = randomNumeric.Replace(initNumeric, string.Empty);
            string initChar = randomString.Substring(0, 4);
            string endChar = randomString.Replace(initChar, string.Empty);
            endChar += endNumeric;
            endNumeric += endChar;
            string result = string.Empty;
            bool numeric = true;
            // numeric starts true but is flipped before use, so even indexes read endChar and odd
            // indexes read endNumeric.
            for (int i = 0; i < 5; i++)
            {
                if (numeric)
                {
                    numeric = false;
                    result += endChar[i];
                }
                else
                {
                    numeric = true;
                    result += endNumeric[i];
                }
            }
            strGuid = result;
            return strGuid;
        }

        //private data members
        private static ServerInfo _Servidor;
        private static UserDefinition _User;

        public static ServerInfo Servidor { get { return _Servidor; } set { _Servidor = value; } }
        /// <summary>
        /// Current user, shared by the whole application. The database helpers read User.ConexaoDB,
        /// and the ListaFiliais overloads read Empresas, Empresa, VerFiliais and NomeEmpresa.
        /// SetUser or this setter must run first.
        /// </summary>
        public static UserDefinition User { get { return _User; } set { _User = value; } }

        /// <param name="user">
        /// Configura Usuario
        /// </param>

        public static void SetUser(UserDefinition user)
        {
            User = user;
        }
        public static UserDefinition GetUser()
        {
            return User;
        }

        /// <summary>
        /// Draws a tick-seeded Random value, formats it to at least ten digits and passes it
        /// through RemoveAcentos and the substitution loop. The text is then converted back with
        /// CInt.
        /// </summary>
        public static int RandomInt()
        {
            Random rnd = new Random((int)DateTime.Now.Ticks);
            string texto = RemoveAcentos(rnd.Next().ToString("0000000000").ToUpper()).Replace(" ", string.Empty).Trim();
            // If the cleaned text is empty, the result is 0.
            if (texto.Length == 0)
                return 0;
            string original = "ABCDEFGHIJKLMNOPQRSTUVWYXZMNOPQRSTUVWYXZ";
            string cripto = "123456789698765432323456789198765432112356789";

            // Each pass replaces the character at index i of original with the character at the
            // same index of cripto. The number of passes equals texto's length.
            for (int i = 0; i < texto.Length; i++)
                texto = texto.Replace(original[i].ToString(), cripto[i].ToString());
            // Random.Next() is always below int.MaxValue, so a digit string built from it converts
            // with CInt without overflowing.
            int iReturn = CInt(texto);
            return iReturn;
        }

        /// <summary>
        /// Builds the same five-character mix as CriaGUID. Any exception, such as an index past the
        /// end of one of the pieces, returns an empty string.
        /// </summary>
        public static string RandomString()
        {
            try
            {
                Random rnd = new Random((int)DateTime.Now.Ticks);
                string randomNumeric = rnd.Next().ToString("0000000");
                string randomString = RandomString(rnd, randomNumeric.Length);
                string initNumeric = randomNumeric.Substring(0, 4);
                string endNumeric = randomNumeric.Replace(initNumeric, string.Empty);
                string initChar = randomString.Substring(0, 4);
                string endChar = randomString.Replace(initChar, string.Empty);
                endChar += endNumeric;
                endNumeric += endChar;
                string result = string.Empty;
                bool numeric = true;
                for (int i = 0; i < 5; i++)
                {
                    if (numeric)
                    {
                        numeric = false;
                        result += endChar[i];
                    }
                    else
                    {
                        numeric = true;
                        result += endNumeric[i];
                    }
                }
                return result;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Each of the length positions is filled by picking uniformly from the letter string with
        /// the supplied Random. Sharing one Random between calls avoids reseeding. A length of 0
        /// gives an empty string, and a negative length makes Enumerable.Repeat throw, which
        /// returns an empty string.
        /// </summary>
        public static string RandomString(Random random, int length)
        {
            try
            {
                return new string(Enumerable.Repeat("aAbBcCdDeEfFgGhHiIjJkKLmMnNoOpPqQrRsStTuUvVwWxXyYzZ", length).Select(s => s[random.Next(s.Length)]).ToArray());
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Startup folder of the WinForms application. TempDir, PastaTransmissão, CopyToLocal and
        /// the temporary-file helpers all build paths from it.
        /// </summary>
        public static string DiretorioAplicacao
        {
            get
            {
                return Application.StartupPath.ToString();
            }
        }

        public static string PastaTransmissão
        {
            get
            {
                return DiretorioAplicacao + "\\Transmitir";
            }
        }
        public static string ExecutablePath()
        {
            return Application.ExecutablePath.ToString();
        }

        /// <param name="control">
        /// Combo que vai carregar os dados
        /// </param>
        /// <param name="Dados">
        /// Lista contendo os dados
        /// </param>
        public static void SetDataSource(this ComboBox control, List<DropValue> Dados)
        {
            try
            {
                // Each DropValue is copied into a new instance inside an ArrayList, so the combo
                // binds to its own list rather than to the caller's.
                ArrayList lista = new ArrayList();
                foreach (DropValue dd in Dados)
                    lista.Add(new DropValue(dd.getName, dd.getId));
                control.DataSource = lista;
                // "getName" and "getId" must be property names on DropValue, because binding
                // resolves DisplayMember and ValueMember by reflection.
                control.DisplayMember = "getName";
                control.ValueMember = "getId";
                // The first item is selected when the list has entries. Any exception, such as a
                // null list, is swallowed and leaves the combo as it was.
                if (control.Items.Count > 0)
                    control.SelectedIndex = 0;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Same copy-and-bind steps as the ComboBox overload, for a KryptonComboBox.
        /// </summary>
        public static void SetDataSource(this KryptonComboBox control, List<DropValue> Dados)
        {
            try
            {
                ArrayList lista = new ArrayList();
                foreach (DropValue dd in Dados)
                    lista.Add(new DropValue(dd.getName, dd.getId));
                control.DataSource = lista;
                control.DisplayMember = "getName";
                control.ValueMember = "getId";
                if (control.Items.Count > 0)
                    control.SelectedIndex = 0;
            }
            catch (Exception) { }
        }

        //Retorna um Texto formatado para endereço. 
        //Rua , numero - complemento - bairro, CEP:00000-000  
        public static string EnderecoCompleto(string rua, string numero, string compl, string bairro, string cep)
        {
            // ("Rua A", "10", "", "Centro", "65000000") gives "Rua A, 10 - Centro, CEP:
            // 65000-000". Only an exactly empty street is replaced by " não informado "; a null
            // street contributes no text.
            string result = rua;
            if (rua == string.Empty)
                result = " não informado ";
            if (!string.IsNullOrEmpty(numero))
                result += ", " + numero;
            if (!string.IsNullOrEmpty(compl))
                result += " - " + compl;
            if (!string.IsNullOrEmpty(bairro))
                result += " - " + bairro;
            if (!string.IsNullOrEmpty(cep))
            {
                // The CEP is reduced to digits and then masked. Input with a wrong digit count is
                // passed to the MaskedTextBox as is.
                cep = RemoveLetras(cep);
                cep = RemoveChar(cep, true);
                cep = SetMask(cep, MascaraCep);
                result += ", CEP: " + cep;
            }
            return result;
        }

        /// <summary>
        /// Retorna o valor Decimal ajustado de acordo com as casas decimais do valor original
        /// </summary>
        /// <param name="valor">
        /// 0.0000 retorna 0.00
        /// 2.0000 retorna 2.00
        /// 2.2000 retorna 2.20
        /// 2.22000 retorna 2.22
        /// 2.222000 retorna 2.222
        /// </param>
        public static string SetDecimalText(this decimal valor)
        {
            // Formats with ten decimals in the current culture and scans from the right for the
            // last non-zero character. For 2.222 with a comma decimal mark, N10 gives
            // "2,2220000000"; the last non-zero digit sits at index 4, so StartGroup is 3 and the
            // result is "2,222". For 0 or 2.0 nothing non-zero follows the integer digit, and the
            // minimum of two places gives "0,00" or "2,00".
            int StartGroup = 0;
            string numeroTeste = valor.ToString("N10");
            for (var i = numeroTeste.Length - 1; i >= 0; i--)
            {
                // CInt returns 0 for characters that are not digits, such as the decimal or group
                // separator, so the scan steps over them as if they were zeros.
                if (CInt(numeroTeste.Substring(i, 1)) != 0)
                {
                    StartGroup = i - 1;
                    break;
                }
            }
            if (StartGroup < 2)
                StartGroup = 2;
            return CDec(valor, StartGroup).ToString("N" + StartGroup);
        }
        /// <summary>
        /// Formats with maxDecimal places and counts significant decimals after the last comma.
        /// With maxDecimal 4, 2.25 becomes "2,2500"; the decimal part "2500" has its last non-zero
        /// at index 1, so StartGroup is 2 and the result is "2,25". A value of 1.12345 rounds to
        /// "1,1235" and keeps four places.
        /// </summary>
        public static string SetDecimalText(this decimal valor, int maxDecimal)
        {
            int StartGroup = 0;
            string format = "N" + maxDecimal.ToString();
            string numeroTeste = valor.ToString(format);
            // Only a comma is looked for. Where the current culture writes '.' as the decimal
            // mark, the scan is skipped and two places are used.
            if (numeroTeste.Contains(","))
            {
                StartGroup = 0;
                string[] sParts = numeroTeste.Split(new char[] { ',' });
                string sPart = sParts[sParts.Length - 1];
                for (var i = sPart.Length - 1; i >= 0; i--)
                {
                    string _char = sPart.Substring(i, 1);
                    if (CInt(_char) != 0)
                    {
                        StartGroup = i + 1;
                        break;
                    }
                }
            }

            if (StartGroup < 2)
                StartGroup = 2;
            return CDec(valor, StartGroup).ToString("N" + StartGroup);
        }


        /// <summary>
        /// Formata um número de CPF ou CNPJ
        /// </summary>
        /// <param name="cpfCnpj">
        /// CPF ou Cnpj a ser formatado
        /// </param>
        public static string FormataCpfCnpj(string cpfCnpj)
        {
            // Null or empty input is returned as received.
            if (string.IsNullOrEmpty(cpfCnpj))
                return cpfCnpj;
            string Masc = string.Empty;
            //Remove os pontos - hifen - barras - carac e espacos do texto
            cpfCnpj = RemoveLetras(cpfCnpj.Replace(".", string.Empty).Replace("-", string.Empty).Replace(" ", string.Empty).Trim());
            //caso a string seja maior que 14 nao deve formatar, retorna a mesma string
            if (cpfCnpj.Length > 14)
                return cpfCnpj;
            // Eleven digits take the CPF mask and fourteen take the CNPJ mask. Any other count is
            // returned as bare digits, and RemoveLetras has by then also dropped slashes and
            // letters.
            if (cpfCnpj.Length == 11)
                Masc = MascaraCpf;
            if (cpfCnpj.Length == 14)
                Masc = MascaraCnpj;
            if (string.IsNullOrEmpty(Masc))
                return cpfCnpj;
            int index = 0;
            StringBuilder sb = new StringBuilder();
            // Each '0' in the mask consumes the next digit and every other mask character is
            // copied as a literal. "12345678909" therefore becomes "123.456.789-09".
            for (int i = 0; i < Masc.Length; i++)
            {
                string x = Masc.Substring(i, 1);
                if (x.Equals("0"))
                {
                    sb.Append(cpfCnpj.Substring(index, 1));
                    index++;
                }
                else
                    sb.Append(x);
            }
            return sb.ToString();
        }

        /// <summary>
        /// With force false, the keep flag is cleared before the cursor change, so the change
        /// always applies and leaves the flag off. With force true, the change applies only if the
        /// flag was off, and the flag is then left on. For example, Hourglass(true, true) shows the
        /// wait cursor and makes every later Hourglass(bool) call a no-op until Hourglass(x, false)
        /// runs.
        /// </summary>
        public static void Hourglass(bool Show, bool force)
        {
            if (!force)
                KeepHourglass = force;
            Hourglass(Show);
            KeepHourglass = force;
        }

        /// <summary>
        /// When true, Hourglass(bool) leaves Cursor.Current alone. Only the two-argument overload
        /// sets or clears it.
        /// </summary>
        private static bool KeepHourglass = false;

        /// <summary>
        /// Application.DoEvents runs before and after the cursor change so that pending window
        /// messages are processed and the new cursor is drawn during long work on the UI thread.
        /// </summary>
        public static void Hourglass(bool Show)
        {
            Application.DoEvents();
            if (!KeepHourglass)
            {
                if (Show)
                    Cursor.Current = Cursors.WaitCursor;
                else
                    Cursor.Current = Cursors.Default;
            }
            Application.DoEvents();
        }

        /// <summary>
        /// Exibe Uma Mensagem na tela.
        /// </summary>
        public static void msgBox(string body)
        {
            // Shows body with the title "Atenção" and the error icon, through the three-argument
            // overload.
            Fn.Hourglass(false);
            msgBox(body, "Atenção", true);
        }

        /// <summary>
        /// Exibe Uma Mensagem na tela.
        /// </summary>
        /// <param name="title">
        /// Título da Janela, Deve ser o Nome da Aplicação. Ex "SpeedCutter"
        /// </param>
        public static void msgBox(string body, string title, bool isError)
        {
            // Clears the wait cursor and treats null body as empty text through SetTexto. Each
            // "<br>" becomes a line break, and the MDI main form owns the dialog. isError selects
            // the Hand icon, and otherwise the Asterisk icon is used.
            Fn.Hourglass(false);
            body = Fn.SetTexto(body).Replace("<br>", Environment.NewLine);
            if (isError)
                KryptonMessageBox.Show(Peldedex.UI.Forms.MdiForm, body, title, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            else
                KryptonMessageBox.Show(Peldedex.UI.Forms.MdiForm, body, title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Unlike the previous overload, the caller picks the owner window. The cursor is not
        /// reset, "&lt;br&gt;" is not converted, and errors use the Exclamation icon.
        /// </summary>
        public static void msgBox(IWin32Window window, string body, string title, bool isError)
        {
            if (isError)
                KryptonMessageBox.Show(window, body, title, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            else
                KryptonMessageBox.Show(window, body, title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Returns true only for a Yes answer. No, closing the box, or an exception while showing
        /// it all give false.
        /// </summary>
        public static bool Confirma(string mensagem, string caption)
        {
            try
            {
                DialogResult result = KryptonMessageBox.Show(Peldedex.UI.Forms.MdiForm, mensagem, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                    return true;
                else
                    return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Same Yes/No confirmation, owned by the given window instead of the MDI main form.
        /// </summary>
        public static bool Confirma(IWin32Window window, string mensagem, string caption)
        {
            try
            {
                DialogResult result = KryptonMessageBox.Show(window, mensagem, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                    return true;
                else
                    return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Builds an Erro without a user and appends Complemento to its message after a line break.
        /// It then calls EnviaMensagemDesenvolvedor(true) and drops the reference before forcing a
        /// collection.
        /// </summary>
        public static void EnviaMsgErroDesenvolvedor(Exception ex, string Complemento, object obj)
        {
            Erro erro = new Erro(ex, true, false);
            erro.msgErroEnvio += VbCrLf + Complemento;
            erro.EnviaMensagemDesenvolvedor(true);
            erro = null;
            GC.Collect();
        }

        //retorna true se for CNPJ
        public static bool IsCNPJ(string Valor)
        {
            // Counts raw characters, punctuation included, and returns true for more than 11.
            // IsCnpj below strips punctuation first and counts digits only.
            if (Valor.Length > 11)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Retorna a Data por extenso ex: Sao Luis, 01 de junho de 2009.
        /// </summary>
        /// <param name="Data">
        /// Retorna a data passada por extenso. 
        /// </param>
        public static string DataExtenso(DateTime Data)
        {
            // Calls the two-argument overload with no city, so the text starts with the day.
            return DataExtenso(Data, string.Empty);
        }

        /// <summary>
        /// Mes must be 1 to 12. Other values index outside the array and throw
        /// IndexOutOfRangeException.
        /// </summary>
        public static string DescricaoMes(int Mes)
        {
            string[] meses = new string[] { "Janeiro", "Fevereiro", "Março", "Abril", "Maio", "Junho", "Julho", "Agosto", "Setembro", "Outubro", "Novembro", "Dezembro" };
            return meses[Mes - 1];
        }
        public static string DescricaoMesRed(int Mes)
        {
            string[] meses = new string[] { "Jan", "Fev", "Mar", "Abr", "Mai", "Jun", "Jul", "Ago", "Set", "Out", "Nov", "Dez" };
            return meses[Mes - 1];
        }

        /// <summary>
        /// Turns a month name or number into 1 to 12. Spaces are removed and the text is
        /// upper-cased, then compared against English and Portuguese full names and abbreviations.
        /// </summary>
        public static int Mes(string mes)
        {
            mes = mes.Replace(" ", string.Empty).Trim().ToUpper();

            List<DropValue> meses = new List<DropValue>();
            meses.Add(new DropValue("January", 1));
            meses.Add(new DropValue("February", 2));
            meses.Add(new DropValue("March", 3));
            meses.Add(new DropValue("April", 4));
            meses.Add(new DropValue("May", 5));
            meses.Add(new DropValue("June", 6));
            meses.Add(new DropValue("July", 7));
            meses.Add(new DropValue("August", 8));
            meses.Add(new DropValue("September", 9));
            meses.Add(new DropValue("October", 10));
            meses.Add(new DropValue("November", 11));
            meses.Add(new DropValue("December", 12));

            meses.Add(new DropValue("Janeiro", 1));
            meses.Add(new DropValue("Fevereiro", 2));
            meses.Add(new DropValue("Março", 3));
            meses.Add(new DropValue("Abril", 4));
            meses.Add(new DropValue("Maio", 5));
            meses.Add(new DropValue("Junho", 6));
            meses.Add(new DropValue("Julho", 7));
            meses.Add(new DropValue("Agosto", 8));
            meses.Add(new DropValue("Setembro", 9));
            meses.Add(new DropValue("Outubro", 10));
            meses.Add(new DropValue("Novembro", 11));
            meses.Add(new DropValue("Dezembro", 12));

            meses.Add(new DropValue("Jan", 1));
            meses.Add(new DropValue("Feb", 2));
            meses.Add(new DropValue("Mar", 3));
            meses.Add(new DropValue("Apr", 4));
            meses.Add(new DropValue("May", 5));
            meses.Add(new DropValue("Jun", 6));
            meses.Add(new DropValue("Jul", 7));
            meses.Add(new DropValue("Aug", 8));
            meses.Add(new DropValue("Sep", 9));
            meses.Add(new DropValue("Oct", 10));
            meses.Add(new DropValue("Nov", 11));
            meses.Add(new DropValue("Dec", 12));

            meses.Add(new DropValue("Jan", 1));
            meses.Add(new DropValue("Fev", 2));
            meses.Add(new DropValue("Mar", 3));
            meses.Add(new DropValue("Abr", 4));
            meses.Add(new DropValue("Mai", 5));
            meses.Add(new DropValue("Jun", 6));
            meses.Add(new DropValue("Jul", 7));
            meses.Add(new DropValue("Ago", 8));
            meses.Add(new DropValue("Set", 9));
            meses.Add(new DropValue("Out", 10));
            meses.Add(new DropValue("Nov", 11));
            meses.Add(new DropValue("Dez", 12));

            // The first entry whose upper-cased name equals the input wins. Duplicate
            // abbreviations such as "Jan" and "Mar" map to the same number, so the repeats are
            // harmless.
            int i = meses.FindIndex(x => x.getName.ToUpper().Trim().Equals(mes.ToUpper()));
            // Unmatched text is read as a number through CInt, so "03" gives 3 and unknown words
            // give 0.
            if (i == -1)
                return Fn.CInt(mes);
            return Fn.CInt(meses[i].getId);
        }

        /// <summary>
        /// Retorna a Data por extenso ex: Sao Luis, 01 de junho de 2009.
        /// </summary>
        /// <param name="Data">
        /// Retorna a data passada por extenso. 
        /// </param>
        public static string DataExtenso(DateTime Data, string cidade)
        {
            string sDia = null, sMes = null, sAno = null, sExtenso = null;
            int iMes = 0;

            iMes = Data.Month;
            sDia = Data.ToString("dd");

            sMes = DescricaoMes(iMes) + " ";
            string cid = string.Empty;
            if (string.IsNullOrEmpty(cidade))
            {
                cid = string.Empty;
            }
            else
            {
                cid = cidade + ", ";
            }
            // For the 5th of March with cidade "X", the result is "X, 05 de Março  de " followed
            // by the four-digit year. sMes carries its own trailing space, so two spaces come
            // before the second "de".
            sExtenso = cid + sDia + " de " + sMes + " de " + Data.ToString("yyyy");
            return sExtenso;
        }

        /// <summary>
        /// A zero numerator or zero denominator returns 0 instead of throwing. A decimal overflow
        /// in the division is also caught and gives 0.
        /// </summary>
        public static decimal Divide(decimal vrDe, decimal vrPor)
        {
            decimal RetornaValor = 0;
            try
            {
                if (vrDe == 0 || vrPor == 0)
                    RetornaValor = 0;
                else
                    RetornaValor = vrDe / vrPor;
            }
            catch (Exception)
            {
                RetornaValor = 0;
            }
            return RetornaValor;
        }

        /// <summary>
        /// Removes all spaces and lets MailAddress parse the rest. Null input or text MailAddress
        /// rejects returns false.
        /// </summary>
        public static bool IsValidEmail(string email)
        {
            try
            {
                email = email.Replace(" ", string.Empty).Trim();
                MailAddress emailTeste = new MailAddress(email);

                return (emailTeste.Address == email);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Reads back the value that ToHash stored under key "1". Empty input, or text that
        /// HashParameters.ReadParams cannot read, gives an empty string.
        /// </summary>
        public static string FromHash(this string obj)
        {
            if (string.IsNullOrEmpty(obj))
                return string.Empty;
            try
            {
                HashParameters param = HashParameters.ReadParams(obj);
                obj = param.GetValue("1");
            }
            catch (Exception)
            {
                obj = string.Empty;
            }
            return obj;
        }

        /// <summary>
        /// Must be given the same salt used with ToHash(obj, salt). An empty salt falls back to the
        /// unsalted reader.
        /// </summary>
        public static string FromHash(this string obj, string salt)
        {
            if (string.IsNullOrEmpty(obj))
                return string.Empty;
            if (string.IsNullOrEmpty(salt))
                return FromHash(obj);
            try
            {
                HashParameters param = HashParameters.ReadParams(obj, salt);
                obj = param.GetValue("1");
            }
            catch (Exception)
            {
                obj = string.Empty;
            }
            return obj;
        }
        /// <summary>
        /// Wraps the value as key "1" of a HashParameters and returns its text form.
        /// FromHash(string) reads it back, and empty input gives an empty string.
        /// </summary>
        public static string ToHash(this string obj)
        {
            if (string.IsNullOrEmpty(obj))
                return string.Empty;
            HashParameters param = new HashParameters();
            param.Add("1", obj);
            return param.ToString();
        }

        /// <summary>
        /// The salted form goes through HashParameters.CreateParams. An empty salt falls back to
        /// the unsalted overload, which keeps the pair with FromHash symmetric.
        /// </summary>
        public static string ToHash(this string obj, string salt)
        {
            if (string.IsNullOrEmpty(obj))
                return string.Empty;
            if (string.IsNullOrEmpty(salt))
                return ToHash(obj);
            HashParameters param = new HashParameters();
            param.Add("1", obj);
            string p = HashParameters.CreateParams(param, salt);
            return p;
        }

        /// <summary>
        /// Stores "true" or "false" in lower case under key "1", matching the text SetTexto and
        /// GetBoolean produce.
        /// </summary>
        public static string ToHash(this bool obj)
        {
            string s = (obj) ? "true" : "false";
            HashParameters param = new HashParameters();
            param.Add("1", s);
            return param.ToString();
        }

        /// <summary>
        /// Only the first character is upper-cased and the rest is left as is. Null or empty input
        /// gives an empty string.
        /// </summary>
        public static string FirstLetterToUpperCase(this string s)
        {
            if (string.IsNullOrEmpty(s))
                return string.Empty;
            try
            {
                char[] chars = s.ToCharArray();
                chars[0] = char.ToUpper(chars[0]);
                return new string(chars);
            }
            catch (Exception)
            {
                return s;
            }
        }

        public static List<string> ExtractLinks(this string s)
        {
            List<string> list = new List<string>();
            try
            {
                // \S+ runs to the end of the non-space run and then backs off to the last word
                // boundary. A trailing period, comma or closing parenthesis after an address is
                // therefore left out of the match.
                Regex urlRx = new Regex(@"\b(?:https?://|www\.)\S+\b", RegexOptions.Compiled | RegexOptions.IgnoreCase);

                foreach (Match match in urlRx.Matches(s))
                    list.Add(match.Value);
            }
            catch (Exception)
            {
            }
            return list;
        }

        /// <summary>
        /// Returns path-like substrings ending in a dot and a word extension.
        /// </summary>
        public static List<string> ExtractFiles(this string s)
        {
            List<string> list = new List<string>();
            try
            {
                // A match starts either at a drive prefix such as "C:\" or at a '/' that begins
                // the text or follows whitespace or a colon. Then come folder segments ended by \
                // or /, and finally a name with an extension. Folder and file segments may contain
                // spaces, so "veja C:\dados\nota.xml agora" yields "C:\dados\nota.xml".
                Regex urlRx = new Regex(@"(?:[a-z]:\\|(?<![^\s:])/)(?:[^\\/:]+[\\/])*((?:[^:\\/]+)\.\w+)", RegexOptions.Compiled | RegexOptions.IgnoreCase);

                foreach (Match match in urlRx.Matches(s))
                {
                    list.Add(match.Value);
                }
            }
            catch (Exception)
            {
                
            }
            return list;
        }
        /// <summary>
        /// Keeps the paths from ExtractFiles that contain the given text, compared without regard
        /// to case.
        /// </summary>
        public static List<string> ExtractFiles(this string s, string contains)
        {
            List<string> s1 = ExtractFiles(s);
            List<string> result = new List<string>();
            foreach (var s2 in s1)
                if (s2.ToUpper().Contains(contains.ToUpper()))
                    result.Add(s2);
            return result;
        }

        /// <summary>
        /// Returns an HTML anchor with the URL in single quotes and s as the link text. Empty s
        /// gives an empty string.
        /// </summary>
        public static string ToUrl(this string s, string url)
        {
            if (string.IsNullOrEmpty(s))
                return string.Empty;
            return "<a href='" + url + "'>" + s + "</a>";
        }

        /// <summary>
        /// Detects text that starts or contains "erro:" or "erro " in any case. This matches the
        /// "Erro: …" strings CopyToLocal returns on failure.
        /// </summary>
        public static bool IsErro(this string s)
        {
            if (string.IsNullOrEmpty(s))
                return false;
            else if (s.ToLower().Contains("erro:"))
                return true;
            else if (s.ToLower().Contains("erro "))
                return true;
            else
                return false;
        }

        /// <summary>
        /// True only when the path names an existing file, so an existing folder gives false. A
        /// malformed path makes FileInfo throw, which is reported as false.
        /// </summary>
        public static bool IsFile(this string s)
        {
            bool ret = false;
            if (string.IsNullOrEmpty(s))
                return false;
            else
            {
                try
                {
                    FileInfo fi = new FileInfo(s);
                    ret = fi.Exists;
                }
                catch (Exception)
                {
                    ret = false;
                }
            }
            return ret;
        }

        /// <summary>
        /// Encodes the UTF-8 bytes with HttpServerUtility.UrlTokenEncode. That is base64 using '-'
        /// and '_' in place of '+' and '/', with the padding count appended as a digit, so the
        /// result is safe in a URL. UrlDecode reverses it.
        /// </summary>
        public static string UrlEncode(string texto)
        {
            if (string.IsNullOrEmpty(texto))
                return string.Empty;
            var data = Encoding.UTF8.GetBytes(texto);
            return HttpServerUtility.UrlTokenEncode(data);

        }
        /// <summary>
        /// Any failure while decoding or reading the bytes as UTF-8 yields an empty string.
        /// </summary>
        public static string UrlDecode(string texto)
        {
            try
            {
                if (string.IsNullOrEmpty(texto))
                    return string.Empty;
                var byts = HttpServerUtility.UrlTokenDecode(texto);
                return Encoding.UTF8.GetString(byts);
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Lower-case "true" or "false", the same text SetTexto and ToHash(bool) use.
        /// </summary>
        public static string GetBoolean(bool val)
        {
            if (val)
                return "true";
            return "false";
        }

        /// <summary>
        /// Extension shortcuts to HashParameters.CreateParams. The overload without salt passes an
        /// empty salt.
        /// </summary>
        public static string CreateHash(this HashParameters parm, string salt)
        {
            return HashParameters.CreateParams(parm, salt);
        }

        public static string CreateHash(this HashParameters parm)
        {
            return HashParameters.CreateParams(parm, string.Empty);
        }

        /// <summary>
        /// Extension form of removeAcentos with spaces replaced, so a space becomes '_'.
        /// </summary>
        public static string RemoveAcentos(this string texto)
        {
            return removeAcentos(texto);
        }

        /// <summary>
        /// Remove os Acentos dos carateres.
        /// Substitui os Espaços : " " por "_"
        /// </summary>
        public static string removeAcentos(string Texto)
        {
            string retorno = null;
            try
            {
                // The two strings are aligned by index: each character of OriginalChar is replaced
                // by the character at the same position of ConvertChar. Accented vowels and Ç lose
                // their accents, the space and !#$%¨&* become '_', and '@' becomes 'A'.
                string OriginalChar = "ÄÅÁÂÀÃäáâàãÉÊËÈéêëèÍÎÏÌíîïìÖÓÔÒÕöóôòõÜÚÛüúûùÇç !#$%¨&*@";
                string ConvertChar = "AAAAAAaaaaaEEEEeeeeIIIIiiiiOOOOOoooooUUUuuuuCc________A";
                for (int i = 0; i <= OriginalChar.Length - 1; i++)
                {
                    Texto = Texto.Replace(OriginalChar[i].ToString(), ConvertChar[i].ToString());
                }
                // Spaces were already mapped above, and trimming afterwards cannot remove the
                // underscores.
                Texto = Texto.Replace(" ", "_");
                Texto = Texto.Trim();
                retorno = Texto;
            }
            catch (Exception)
            {
                // Null input makes Replace throw, and the catch returns the input unchanged, which
                // is null.
                return Texto;
            }
            return retorno;
        }

        /// <summary>
        /// Remove os Acentos dos carateres.
        /// Substitui os Espaços : " " por "_"
        /// </summary>
        public static string removeAcentos(string Texto, bool manterEspacos)
        {
            // With manterEspacos false, this delegates to the one-argument version, which also
            // turns spaces into '_'.
            if (!manterEspacos)
                return removeAcentos(Texto);
            string retorno = null;
            try
            {
                // This table has no space, so spaces survive, and here '@' maps to '_' rather than
                // 'A'. ConvertChar is longer than OriginalChar, but the loop stops at
                // OriginalChar's length, so the extra underscores are never read.
                string OriginalChar = "ÄÅÁÂÀÃäáâàãÉÊËÈéêëèÍÎÏÌíîïìÖÓÔÒÕöóôòõÜÚÛüúûùÇç!#$%¨&*@";
                string ConvertChar = "AAAAAAaaaaaEEEEeeeeIIIIiiiiOOOOOoooooUUUuuuuCc_____________________";
                for (int i = 0; i <= OriginalChar.Length - 1; i++)
                {
                    Texto = Texto.Replace(OriginalChar[i].ToString(), ConvertChar[i].ToString());
                }
                Texto = Texto.Trim();
                retorno = Texto;
            }
            catch (Exception)
            {
                return Texto;
            }
            return retorno;
        }


        /// <summary>
        /// Aplica mascara na String passada como parametro. 
        /// </summary>
        /// <param name="valor">
        /// Texto : Valor sem Máscara. 29359395000347
        /// </param>
        public static string SetMask(this int valor, string Mascara)
        {
            // The number is turned into plain text through SetTexto before the mask is applied.
            string txt = SetTexto(valor);
            return SetMask(txt, Mascara);
        }

        public static string SetMask(this long valor, string Mascara)
        {
            string txt = SetTexto(valor);
            return SetMask(txt, Mascara);
        }

        /// <summary>
        /// Aplica mascara na String passada como parametro. 
        /// </summary>
        /// <param name="Linha">
        /// Texto : Valor sem Máscara. 29359395000347
        /// </param>
        public static string SetMask(this string Linha, string Mascara)
        {
            // MaskedTextBox places the characters that fit the mask into the mask positions. The
            // Text it returns includes the literals, so "65000000" with "00000-000" gives
            // "65000-000". A new control is created on every call.
            MaskedTextBox txt = new MaskedTextBox();
            txt.Mask = Mascara;
            txt.Text = Linha;
            txt.Culture = System.Globalization.CultureInfo.InvariantCulture;
            return txt.Text;
        }

        /// <summary>
        /// Keeps digits only and applies the 14-digit CNPJ mask.
        /// </summary>
        public static string CCnpj(string valor)
        {
            valor = RemoveLetras(valor);
            valor = RemoveChar(valor, true);
            valor = SetMask(valor, MascaraCnpj);
            return valor;
        }
        /// <summary>
        /// Keeps digits only and applies a mask of three, four and four digits. "09832321010"
        /// becomes "(098)3232-1010".
        /// </summary>
        public static string CTelefone(string valor)
        {
            valor = RemoveLetras(valor);
            valor = RemoveChar(valor, true);
            valor = SetMask(valor, "(000)0000-0000");
            return valor;
        }

        /// <summary>
        /// Recupera a data atual
        /// </summary>
        public static DateTime GetDate()
        {
            // Current local date with the time set to midnight.
            return OnlyDate(DateTime.Now);
        }

        /// <summary>
        /// Recupera somente a data
        /// </summary>
        public static DateTime OnlyDate(DateTime data)
        {
            return data.AbsoluteStart();
        }

        /// <summary>
        /// Reads a yyyyMMdd integer: the first four digits are the year, the next two the month and
        /// the last two the day. Zero means no date and gives null. Fewer than eight digits or an
        /// impossible date make the code throw, and the result is null. ToInt is the reverse.
        /// </summary>
        public static DateTime? ToDate(this int number)
        {
            if (number == 0)
                return null;
            try
            {
                int year = CInt(number.ToString().Substring(0, 4));
                int month = CInt(number.ToString().Substring(4, 2));
                int day = CInt(number.ToString().Substring(6, 2));
                DateTime result = new DateTime(year, month, day);
                return result;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// DateTime.Date keeps the Kind and sets the time to 00:00:00.
        /// </summary>
        public static DateTime AbsoluteStart(this DateTime dateTime)
        {
            return dateTime.Date;
        }

        /// <summary>
        /// Sets the time of day on Data from text such as "14:30", starting from midnight. Null
        /// hora makes the outer catch return Data at midnight.
        /// </summary>
        public static DateTime SetHora(this DateTime Data, string hora)
        {
            try
            {
                DateTime retorno = AbsoluteStart(Data);
                // Text that is empty once the colons are removed is treated as "00:00".
                hora = string.IsNullOrEmpty(hora.Replace(":", "")) ? "00:00" : hora;
                TimeSpan tm = new TimeSpan();
                try
                {
                    // If TimeSpan.Parse rejects the text, tm stays zero and the result is midnight
                    // of Data.
                    tm = TimeSpan.Parse(hora);
                }
                catch (Exception)
                {
                }
                retorno += tm;
                return retorno;
            }
            catch (Exception)
            {
                return AbsoluteStart(Data);
            }
        }

        /// <summary>
        /// Returns the date as a yyyyMMdd integer and ignores the time. ToDate reverses it.
        /// </summary>
        public static int ToInt(this DateTime dateTime)
        {
            string dt = dateTime.Date.ToString("yyyyMMdd");
            return Fn.CInt(dt);
        }

        /// <summary>
        /// Ignores the DateTime it extends and always returns the same fixed date.
        /// </summary>
        public static DateTime MinDate(this DateTime dateTime)
        {
            return new DateTime(1755, 01, 01);
        }


        /// <summary>
        /// Sets the time to 23:59:59 with zero milliseconds, the last whole second of the day.
        /// </summary>
        public static DateTime AbsoluteEnd(this DateTime dateTime)
        {
            dateTime = dateTime.Date.AddHours(23).AddMinutes(59).AddSeconds(59);
            return dateTime;
        }
        /// <summary>
        /// True when dataFinal is not before dataInicial by one or more whole days. TimeSpan.Days
        /// truncates toward zero, so a final value of 08:00 against an initial 10:00 on the same
        /// day gives -2 hours, Days 0, and the result true.
        /// </summary>
        public static bool ValidaDatas(DateTime dataInicial, DateTime dataFinal)
        {
            bool retorno = false;

            TimeSpan intervalo = dataFinal.Subtract(dataInicial);
            int dias = intervalo.Days;

            if (dias < 0)
            {
                retorno = false;
            }
            else
            {
                retorno = true;
            }
            return retorno;

        }

        /// <summary>
        /// Either value missing gives false. Otherwise the same whole-day comparison is made.
        /// </summary>
        public static bool ValidaDatas(DateTime? dataInicial, DateTime? dataFinal)
        {
            if (!dataInicial.HasValue)
                return false;
            if (!dataFinal.HasValue)
                return false;
            bool retorno = false;

            TimeSpan intervalo = dataFinal.Value.Subtract(dataInicial.Value);
            int dias = intervalo.Days;

            if (dias < 0)
            {
                retorno = false;
            }
            else
            {
                retorno = true;
            }
            return retorno;

        }

        //Verifica se a String passada é um CNPJ ou um CPF. 
        //Retorna True se for CNPJ.
        public static bool IsCnpj(string valor)
        {
            // Reduces the input to digits and reports true when more than 11 remain. If no digits
            // remain, RemoveLetras returns "0", which has length 1, so the result is false.
            valor = RemoveLetras(RemoveChar(valor, true), true);
            return (valor.Length > 11);
        }

        //Verifica se é válido um número de CPF.
        public static bool ValidaCPF(string vrCPF)
        {
            int i;
            // Only dots and hyphens are stripped. The string must then hold at least 11
            // characters, or indexing noValCPF throws.
            string noValCPF = vrCPF.Replace(".", "").Replace("-", "");

            // Eleven equal digits, and the one listed sequence, are rejected before the check
            // digits are computed.
            bool igual = true;
            for (i = 1; i < 11 && igual == true; i++)
            {
                if (noValCPF[i] != noValCPF[0])
                {
                    igual = false;
                }
            }
            if (igual == true || noValCPF == "12345678909")
            {
                return (false);
            }
            else
            {
                int[] numeros = new int[11];
                for (i = 0; i < 11; i++)
                {
                    numeros[i] = int.Parse(noValCPF[i].ToString());
                }

                int soma = 0;
                // First check digit: the first nine digits are weighted 10 down to 2 and summed,
                // and the sum is taken mod 11. A remainder of 0 or 1 requires digit 10 to be 0;
                // otherwise digit 10 must equal 11 minus the remainder. For 222333555, the sum is
                // 54 + 54 + 45 = 153, the remainder is 10, and the digit must be 1.
                for (i = 0; i < 9; i++)
                {
                    soma += (10 - i) * numeros[i];
                }


                int resultado = soma % 11;

                if (resultado == 1 || resultado == 0)
                {
                    if (numeros[9] != 0)
                    {
                        return (false);
                    }
                }
                else if (numeros[9] != 11 - resultado)
                {
                    return (false);
                }

                soma = 0;
                // Second check digit: the first ten digits are weighted 11 down to 2 under the
                // same rule. Continuing 2223335551, the sum is 60 + 63 + 60 + 2 = 185, the
                // remainder is 9, and the digit must be 2, so "22233355512" passes.
                for (i = 0; i < 10; i++)
                {
                    soma += (11 - i) * numeros[i];
                }

                resultado = soma % 11;

                if (resultado == 1 || resultado == 0)
                {
                    if (numeros[10] != 0)
                    {
                        return (false);
                    }
                }
                else if (numeros[10] != 11 - resultado)
                {
                    return (false);
                }

                return (true);
            }
        }//end ValidaCPF

        // verificar se CPF ou CNPJ é válido
        public static bool ValidaCPF_CNPJ(string CPF_CNPJ)
        {
            // RemoveChar drops punctuation and spaces. Exactly 11 remaining characters are checked
            // as a CPF, and anything else goes to the CNPJ check.
            string numeros = RemoveChar(CPF_CNPJ, true);
            if (numeros.Length == 11)
            {
                return ValidaCPF(numeros);
            }
            else
            {
                string emp = CPF_CNPJ;
                // The original text, punctuation included, is left-padded with '0' up to 14
                // characters. ValidaCNPJ then strips ".", "/" and "-", so a formatted 18-character
                // CNPJ is passed without padding.
                while (emp.Length < 14)
                {
                    emp = "0" + emp;
                }
                return ValidaCNPJ(emp);
            }
        }

        // Verifica se o CNPJ passado é válido.
        public static bool ValidaCNPJ(string vrCNPJ)
        {
            // Strips dots, slashes and hyphens, then reads the first 14 characters as digits.
            string CNPJ = vrCNPJ.Replace(".", "").Replace("/", "").Replace("-", "");
            string valor = "6543298765432";
            int[] dig = new int[14];
            int[] digD = new int[2];
            int[] digDr = new int[2];
            bool[] digV = new bool[2];
            try
            {
                // Each digit is multiplied by a weight from valor. Digits 0 to 11 use valor
                // shifted by one position for the first check sum, and digits 0 to 12 use valor
                // from its start for the second.
                for (int i = 0; i < 14; i++)
                {
                    dig[i] = Convert.ToInt32(CNPJ.Substring(i, 1));
                    if (i <= 11)
                    {
                        digD[0] += dig[i] * Convert.ToInt32(valor.Substring(i + 1, 1));
                    }
                    if (i <= 12)
                    {
                        digD[1] += dig[i] * Convert.ToInt32(valor.Substring(i, 1));
                    }
                }
                // For each sum the remainder mod 11 is taken. A remainder of 0 or 1 requires the
                // matching check digit (index 12 or 13) to be 0; otherwise it must equal 11 minus
                // the remainder. Both check digits must match.
                for (int i = 0; i < 2; i++)
                {
                    digDr[i] = digD[i] % 11;
                    if (digDr[i] == 0 || digDr[i] == 1)
                    {
                        digV[i] = (dig[12 + i] == 0);
                    }
                    else
                    {
                        digV[i] = (dig[12 + i] == 11 - digDr[i]);
                    }
                }
                return (digV[0] && digV[1]);
            }
            catch
            {
                // Fewer than 14 characters, or a non-digit among them, makes Substring or Convert
                // throw, and the result is false.
                return false;
            }
        }

        /// <summary>
        /// Remove as Letras e outros caracteres não númericos da string passada como parametro.
        /// </summary>
        /// <param name="Texto">
        /// Texto : 12/21/2929ads -> "12212929".
        /// </param>
        public static string RemoveLetras(string Texto, string[] excessoes)
        {
            // Keeps digits plus any single characters listed in excessoes, compared without regard
            // to case. ("12/05ab", {"/"}) gives "12/05", and null or empty text gives an empty
            // string.
            if (string.IsNullOrEmpty(Texto))
                return string.Empty;
            List<string> list = new List<string>();
            if (excessoes != null)
            {
                // The exceptions are upper-cased, and duplicates and empty entries are dropped.
                for (int i = 0; i < excessoes.Length; i++)
                    if (!list.Contains(excessoes[i].ToUpper()))
                        if (excessoes[i].ToUpper().Length > 0)
                            list.Add(excessoes[i].ToUpper());
            }

            char[] str = Texto.ToCharArray();
            StringBuilder sb = new StringBuilder();
            foreach (char c in str)
            {
                if (Char.IsDigit(c))
                {
                    sb.Append(c);
                }
                else
                {
                    // Each character is compared on its own, so an exception longer than one
                    // character never matches.
                    if (list.Contains(c.ToString().ToUpper()))
                        sb.Append(c);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Remove os Caracteres de uma string passada como parametro.
        /// </summary>
        /// <param name="Texto">
        /// Texto : 12/21/09 -> "122109"
        /// </param>
        public static string RemoveLetras(string Texto, bool RetornaZero, bool MantemDecimais)
        {
            // Empty text returns "0" when RetornaZero is true and "" otherwise. Text that is not
            // empty but has no digits returns "".
            StringBuilder Retorna = new StringBuilder();
            if (Texto.Length == 0)
                return RetornaZero ? "0" : string.Empty;
            for (int i = 0; i <= Texto.Length - 1; i++)
            {
                string x = Texto.Substring(i, 1);
                // isNumeric parses each single character with int.Parse, so only digits pass. With
                // MantemDecimais, '.' and ',' are also kept, which allows "R$ 1.234,50" to become
                // "1.234,50".
                if (isNumeric(x))
                    Retorna.Append(x);
                if (MantemDecimais)
                {
                    if (x == "." || x == ",")
                        Retorna.Append(x);
                }
            }
            return Retorna.ToString();
        }

        /// <summary>
        /// Remove os Caracteres de uma string passada como parametro.
        /// </summary>
        /// <param name="Texto">
        /// Texto : 12/21/09 -> "122109"
        /// </param>
        public static string RemoveLetras(string Texto, bool RetornaZero)
        {
            // An empty result becomes "0", whatever RetornaZero holds.
            string retorno = RemoveLetras(Texto);
            retorno = string.IsNullOrEmpty(retorno) ? "0" : retorno;
            return retorno;
        }

        /// <summary>
        /// Remove os Caracteres de uma string passada como parametro.
        /// </summary>
        /// <param name="Texto">
        /// Texto : 12/21/09 -> "122109"
        /// </param>
        public static string RemoveLetras(string Texto)
        {
            // char.IsDigit accepts Unicode decimal digits of any script, not only 0 to 9. Null
            // text throws.
            char[] str = Texto.ToCharArray();
            StringBuilder sb = new StringBuilder();
            foreach (char c in str)
            {
                if (Char.IsDigit(c))
                {
                    sb.Append(c.ToString());
                }
            }
            return sb.ToString();
        }

        /// Verifica se uma tecla pressionada é válida.
        /// <param name="e">Evento do keypress atual</param>
        public static void ValidChars(KeyPressEventArgs e)
        {
            // The default allows digits and letters.
            ValidChars(e, "", true);
        }

        public static void ValidChars(KeyPressEventArgs e, bool alphanumeric)
        {
            ValidChars(e, "", alphanumeric);
        }

        /// <summary>
        /// KeyPress filter that accepts digits, moreChars and, when alphanumeric, unaccented A to Z
        /// and space. Accepted keys are upper-cased in place, and every other key except Backspace
        /// is swallowed. moreChars is compared against the upper-cased key, so letters in it must
        /// be given in upper case.
        /// </summary>
        public static void ValidChars(KeyPressEventArgs e, string moreChars, bool alphanumeric)
        {
            string validChars = "0123456789" + moreChars;
            if (alphanumeric)
            {
                validChars += "ABCDEFGHIJKLMNOPQRSTUVXWYZ ";
            }
            // Enter is swallowed and turned into a TAB keystroke, which moves focus to the next
            // control.
            if (e.KeyChar == 13)
            {
                e.Handled = true;
                SendKeys.Send("{TAB}");
            }
            // Backspace (8) is passed through untouched so that editing still works.
            if (e.KeyChar != 8)
            {
                if (validChars.IndexOf(e.KeyChar.ToString().ToUpper()) != -1)
                {
                    // Replacing KeyChar makes the control receive the upper-case character in
                    // place of the typed one.
                    e.KeyChar = e.KeyChar.ToString().ToUpper()[0];
                }
                else
                {
                    e.Handled = true;
                }
            }
        }//end ValidChars

        /// <summary>
        ///  Mesmo que o método split do Strings, porém converte o texto para Minusculo
        /// </summary>
        /// <param name="Texto">String Para Separar</param>
        /// <param name="Delimitador">Caracter de Referencia</param>
        public static string[] Split(string Texto, string Delimitador)
        {
            // Both the text and the delimiter are lower-cased before splitting, so the pieces come
            // back in lower case. Empty pieces are kept.
            string MinTexto = Texto.ToLower();
            string[] Dividir = new string[] { Delimitador.ToLower() };
            string[] retorno = MinTexto.Split(Dividir, StringSplitOptions.None);
            return retorno;
        }

        /// <summary>
        /// Returns the first nroChar characters of the object's text, or the whole text when it is
        /// shorter. A negative count makes Substring throw, and the catch then returns
        /// obj.ToString().
        /// </summary>
        public static string Mid(object obj, int nroChar)
        {
            try
            {
                string texto = Fn.SetTexto(obj);
                if (texto == string.Empty)
                {
                    return string.Empty;
                }
                if (nroChar > texto.Length)
                {
                    return texto;
                }
                return texto.Substring(0, nroChar);
            }
            catch (Exception erro)
            {
                return obj.ToString();
            }
        }

        /// <summary>
        /// Returns the last Posicao characters, capped at the text length. A negative Posicao
        /// throws.
        /// </summary>
        public static string Right(string Texto, int Posicao)
        {
            if (Texto == string.Empty)
            {
                return string.Empty;
            }
            Posicao = Posicao > Texto.Length ? Texto.Length : Posicao;
            return Texto.Substring(Texto.Length - Posicao, Posicao);
        }

        /// <summary>
        /// Returns the first Posicao characters, capped at the text length. Null text gives an
        /// empty string and a negative Posicao throws.
        /// </summary>
        public static string Left(string Texto, int Posicao)
        {
            if (Texto == null)
                return string.Empty;
            if (Texto == string.Empty)
            {
                return string.Empty;
            }
            Posicao = Posicao > Texto.Length ? Texto.Length : Posicao;
            return Texto.Substring(0, Posicao);
        }
        /// <summary>
        /// Truncate and AjustaTexto are extension aliases of AjustaTextos.
        /// </summary>
        public static string Truncate(this string texto, int Lenght)
        {
            return AjustaTextos(texto, Lenght);
        }

        public static string Truncate(this string texto)
        {
            return AjustaTextos(texto);
        }
        public static string AjustaTexto(this string texto, int lenght)
        {
            return AjustaTextos(texto, lenght);
        }
        public static string AjustaTexto(string texto)
        {
            return AjustaTextos(texto);
        }

        /// <summary>
        /// Trims the text and, when it is longer than Lenght, turns line breaks into spaces before
        /// cutting. "  abc\r\ndef  " with 5 trims to "abc\r\ndef" (8 characters), flattens to "abc
        /// def" and returns "abc d".
        /// </summary>
        public static string AjustaTextos(string Texto, int Lenght)
        {
            try
            {
                if (String.IsNullOrEmpty(Texto))
                    return string.Empty;
                if (Texto.Length == 0)
                    return string.Empty;
                Texto = Texto.Trim();
                if (Texto.Length > Lenght)
                    Texto = Texto.Replace(VbCrLf, " ");
                if (Fn.Right(Texto, 1) == " ")
                    Texto = Fn.Left(Texto, Texto.Length - 1);
                if (Fn.Left(Texto, 1) == " ")
                    Texto = Fn.Right(Texto, Texto.Length - 1);
                // Shorter text is returned whole. A negative Lenght makes Left throw, and the
                // catch returns the text as processed so far.
                Texto = Texto.Length > Lenght ? Fn.Left(Texto, Lenght) : Texto;
                return Texto;
            }
            catch (Exception ex)
            {
                return Texto;
            }
        }

        /// <summary>
        /// Trims surrounding whitespace. Null input makes Trim throw, and the catch returns an
        /// empty string.
        /// </summary>
        public static string AjustaTextos(string Texto)
        {
            try
            {
                Texto = Texto.Trim();
                if (Fn.Right(Texto, 1) == " ")
                    Texto = Fn.Left(Texto, Texto.Length - 1);
                if (Fn.Left(Texto, 1) == " ")
                    Texto = Fn.Right(Texto, Texto.Length - 1);
                return Texto;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Removes '-', '/', '.', ',', '(' and ')' and, when asked, every space. Null or empty
        /// input becomes an empty string first, so the result is never null.
        /// </summary>
        public static string RemoveChar(string StringValue, bool RemoveEspaco)
        {
            if (string.IsNullOrEmpty(StringValue))
                StringValue = string.Empty;
            StringValue = StringValue.Replace("-", "");
            StringValue = StringValue.Replace("/", "");
            StringValue = StringValue.Replace(".", "");
            StringValue = StringValue.Replace(",", "");
            StringValue = StringValue.Replace("(", "");
            StringValue = StringValue.Replace(")", "");
            if (RemoveEspaco)
            {
                StringValue = StringValue.Replace(" ", "");
                StringValue = StringValue.Trim();
            }
            return StringValue;
        }

        /// <summary>
        /// With lowerCase false, this splits the text and delimiter as given, with no case change.
        /// </summary>
        public static string[] Split(string Texto, string Delimitador, bool lowerCase)
        {
            string MinTexto = lowerCase ? Texto.ToLower() : Texto;
            Delimitador = lowerCase ? Delimitador.ToLower() : Delimitador;
            string[] Dividir = new string[] { Delimitador };
            string[] retorno = MinTexto.Split(Dividir, StringSplitOptions.None);
            return retorno;
        }

        /// <summary>
        /// Builds one column per public property of T and one row per item, filling each cell by
        /// reflection.
        /// </summary>
        public static DataTable ConvListToDataTable<T>(List<T> list)
        {
            string NomeColuna = string.Empty;
            try
            {
                DataTable dt = new DataTable();

                foreach (PropertyInfo info in typeof(T).GetProperties())
                {
                    if (info.Name != string.Empty)
                    {
                        // DataColumn does not accept Nullable<> types, so nullable properties get
                        // string columns instead.
                        bool isNullable = Nullable.GetUnderlyingType(info.PropertyType) != null;
                        NomeColuna = info.Name;
                        if (isNullable)
                            dt.Columns.Add(new DataColumn(info.Name, typeof(string)));
                        else
                            dt.Columns.Add(new DataColumn(info.Name, info.PropertyType));
                    }
                }
                foreach (T t in list)
                {
                    DataRow row = dt.NewRow();
                    foreach (PropertyInfo info in typeof(T).GetProperties())
                    {
                        if (info.Name != string.Empty)
                        {
                            NomeColuna = info.Name;
                            row[info.Name] = info.GetValue(t, null);
                        }
                    }
                    dt.Rows.Add(row);
                }
                return dt;
            }
            catch (Exception ex)
            {
                // Any failure, such as a getter that throws or a value that does not fit its
                // column type, makes the method return null.
                string ret = NomeColuna;
                return null;
            }
        }


        /// <summary>
        /// Columns start from the keys of the first dictionary, and each dictionary becomes one
        /// row. An empty array returns an empty table, and any exception returns a fresh empty
        /// table.
        /// </summary>
        public static DataTable ConvDictonaryToDataTable(Dictionary<string, string>[] data)
        {
            DataTable dt = new DataTable();
            try
            {
                if (data.Count() == 0)
                    return dt;
                foreach (KeyValuePair<string, string> s in data[0])
                    dt.Columns.Add(new DataColumn(s.Key, typeof(string)));
                foreach (Dictionary<string, string> s in data)
                {
                    DataRow row = dt.NewRow();
                    foreach (KeyValuePair<string, string> key in s)
                    {
                        if (dt.Columns.Contains(key.Key))
                        {
                            row[key.Key] = key.Value;
                        }
                        else
                        {
                            // Keys not seen before add a string column on the fly. Earlier rows
                            // keep DBNull in that column, as do rows missing a key.
                            dt.Columns.Add(new DataColumn(key.Key, typeof(string)));
                            row[key.Key] = key.Value;
                        }
                    }
                    dt.Rows.Add(row);
                }
                return dt;
            }
            catch (Exception ex)
            {
                string s1 = ex.Message;
                return new DataTable();
            }
        }
        /// <summary>
        /// Converte lista para Datatable
        /// </summary>
        /// <param name="list"></param>
        public static DataTable ConverteListParaDataTable<T>(this List<T> list)
        {
            // Builds columns from the properties of T and falls back to the runtime type of the
            // first item when T exposes none, for example when T is object. Each cell assignment
            // that throws is skipped silently.
            DataTable dt = new DataTable();
            List<DataColumn> cols = new List<DataColumn>();

            bool isComplete = false;
            foreach (PropertyInfo info in typeof(T).GetProperties())
            {
                int i = -1;
                // Column names are matched without regard to case, so two properties differing
                // only in case produce a single column.
                if (cols.Count > 0)
                    i = cols.FindIndex(c => c.ColumnName.ToUpper().Equals(info.Name.ToUpper()));
                if (i == -1)
                {
                    // Every Nullable<X> type has the same Name as the open generic, so nullable
                    // properties get string columns.
                    if (info.PropertyType.Name != typeof(Nullable<>).Name)
                        cols.Add(new DataColumn(info.Name, info.PropertyType));
                    else
                        cols.Add(new DataColumn(info.Name, typeof(string)));
                    isComplete = true;
                }
            }
            // Used only when T gave no columns; the first item's actual type supplies the property
            // list.
            if (cols.Count == 0 && list.Count > 0)
            {
                T row = list[0];
                foreach (PropertyInfo info in row.GetType().GetProperties())
                {
                    int i = -1;
                    if (cols.Count > 0)
                        i = cols.FindIndex(c => c.ColumnName.ToUpper().Equals(info.Name.ToUpper()));
                    if (i == -1)
                    {
                        if (info.PropertyType.Name != typeof(Nullable<>).Name)
                            cols.Add(new DataColumn(info.Name, info.PropertyType));
                        else
                            cols.Add(new DataColumn(info.Name, typeof(string)));
                    }
                }
            }
            foreach (DataColumn col in cols)
                dt.Columns.Add(col);

            foreach (T t in list)
            {
                DataRow row = dt.NewRow();
                // isComplete is true when T itself supplied at least one column. Otherwise each
                // row is read through the property list of the first item's type.
                if (isComplete)
                {
                    foreach (PropertyInfo info in typeof(T).GetProperties())
                    {
                        try
                        {
                            row[info.Name] = info.GetValue(t, null);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                else
                {
                    var w = list[0];
                    foreach (PropertyInfo info in w.GetType().GetProperties())
                    {
                        try
                        {
                            row[info.Name] = info.GetValue(t, null);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                dt.Rows.Add(row);
            }
            return dt;
        }

        /// <summary>
        /// Returns each member of the enum as a DropValue, with underscores in its name shown as
        /// spaces and its numeric value as the id text.
        /// </summary>
        public static List<DropValue> GetEnumeradores(Type enumType)
        {
            List<DropValue> list = new List<DropValue>();
            try
            {
                // The foreach casts each boxed value to int, which succeeds only for int-based
                // enums. For other base types the cast throws and the list stays empty.
                foreach (int f in Enum.GetValues(enumType))
                {
                    list.Add(new DropValue(Enum.GetName(enumType, f).Replace("_", " "), f.ToString()));
                }
            }
            catch (Exception)
            {
            }
            return list;
        }
        /// <summary>
        /// Finds a member of enum T by its display name (underscores as spaces, any case) or by its
        /// numeric text. A non-enum T gives null. For an enum with A_B = 1 and C = 2, "a b" gives
        /// A_B, "2" gives C, and "9" gives the first member returned by Enum.GetValues.
        /// </summary>
        public static Enum GetEnumerador<T>(string valor)
        {
            if (!typeof(T).IsEnum)
                return null;
            int cod = 0;
            int x = -1;
            List<DropValue> enumList = new List<DropValue>();
            try
            {
                foreach (int f in Enum.GetValues(typeof(T)))
                {
                    enumList.Add(new DropValue(Enum.GetName(typeof(T), f).Replace("_", " "), f.ToString()));
                }
            }
            catch (Exception ex)
            {

            }
            if (!string.IsNullOrEmpty(valor))
            {
                foreach (DropValue d in enumList)
                {
                    // Name match first; the first matching entry sets cod.
                    if (d.Descricao.ToUpper().Equals(valor.ToUpper()))
                    {
                        cod = CInt(d.Codigo);
                        break;
                    }
                }
                // A cod of 0 means no name matched, so the numeric text is tried next. A member
                // whose value is 0 is also found through the index lookup below.
                if (cod == 0)
                {
                    foreach (DropValue d in enumList)
                    {
                        if (d.Codigo.ToUpper().Equals(valor.ToUpper()))
                        {
                            cod = CInt(d.Codigo);
                            if (cod != 0)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            if (enumList.Count > 0)
                x = enumList.FindIndex(c => CInt(c.Codigo).Equals(cod));
            // When no member has the value cod, index 0 of Enum.GetValues is used, which sorts
            // members by value.
            if (x == -1)
                x = 0;


            Array colecao = Enum.GetValues(typeof(T));
            Enum e = (Enum)colecao.GetValue(x);
            return e;
        }

        /// <summary>
        /// Verifica se a variável passada é uma número
        /// </summary>
        public static bool isNumeric(this object Str)
        {
            // True only for text that int.Parse accepts in the current culture: an optional sign
            // and digits within int range, with surrounding spaces allowed. "1.5", "" and null
            // give false.
            try
            {
                if (Str == null)
                {
                    return false;
                }
                string valorTexto = Convert.ToString(Str);
                int i = int.Parse(valorTexto);
                return true;
            }
            catch
            {
                return false;
            }

        }

        /// <summary>
        /// Verifica se a variável passada é uma data
        /// </summary>
        public static bool isDate(object Str)
        {
            // Parsing is tried first with the current culture and then with pt-BR, so day-first
            // text such as "31/12/2000" passes even under a month-first culture.
            if (Str == null)
                return false;
            bool retorno = false;
            try
            {
                string valorTexto = Convert.ToString(Str);
                DateTime i = DateTime.Parse(valorTexto);
                retorno = true;
                return retorno;
            }
            catch
            {
                retorno = false;
            }

            try
            {
                CultureInfo culture = new CultureInfo("pt-BR", true);
                DateTime i = Convert.ToDateTime(Str, culture);
                retorno = true;
            }
            catch (Exception)
            {
                retorno = false;
            }
            return retorno;

        }

        /// <summary>
        /// Formats a number of minutes as hours and minutes. 135 gives hours 2 and minutes 15, so
        /// "02:15". Hours are not wrapped at 24, so 1500 gives "25:00". Zero gives an empty string,
        /// and fractions of a minute are dropped by TimeSpan.Minutes.
        /// </summary>
        public static string FormatarDataFromMinutos(decimal minutos)
        {
            try
            {
                if (minutos == 0)
                    return string.Empty;
                string horaFormatada = string.Empty;
                decimal horas = Math.Floor(Fn.Divide(minutos, (decimal)60));
                minutos -= horas * 60;
                if (minutos < 0)
                    minutos = 0;
                try
                {
                    TimeSpan t = TimeSpan.FromMinutes(Fn.CDbl(minutos));
                    horas += t.Hours;
                    minutos = t.Minutes;
                }
                catch (Exception)
                {

                }
                string H = (horas.ToString().Length > 1) ? horas.ToString() : "0" + horas.ToString();
                horaFormatada = H + ":" + ((minutos.ToString().Length > 1) ? minutos.ToString() : "0" + minutos.ToString());
                return horaFormatada;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Splits valor on commas and returns true if any piece contains strBusca, compared without
        /// regard to case. The match is a substring match, so "10" is found in "1,100". An empty
        /// search text gives false, and a null valor throws.
        /// </summary>
        public static bool HasValue(this string valor, string strBusca)
        {
            if (strBusca.Length == 0)
                return false;
            bool retorno = false;
            string[] ListaValores = valor.Split(new char[] { ',' });
            int i = 0;
            while (i < ListaValores.Length)
            {
                try
                {
                    string str_Busca = strBusca.ToLower();
                    string ListaValue = ListaValores[i].ToString().ToLower();
                    if (ListaValue.Contains(str_Busca))
                        return true;
                    if (ListaValue == str_Busca)
                        return true;
                }
                catch (Exception)
                {
                }
                i++;
            }
            return retorno;
        }

        /// <summary>
        /// True for Nullable&lt;X&gt; types and false for every other type, generic or not.
        /// </summary>
        public static bool IsNullableType(Type theType)
        {
            return (theType.IsGenericType && theType.GetGenericTypeDefinition().Equals(typeof(Nullable<>)));
        }

        /// <summary>
        /// Converts a raw value, typically read from a DataRow, to the given property type. DBNull
        /// becomes null. Nullable types convert to their underlying type, and null or empty text
        /// becomes 0, "" or false for the listed value types. Types not listed are returned
        /// unchanged, and any conversion that throws returns null.
        /// </summary>
        public static object GetObj(object _obj, Type _type)
        {
            try
            {
                if (DBNull.Value.Equals(_obj))
                    _obj = null;
                if (IsNullableType(_type))
                {
                    if (_obj == null)
                    {
                        _obj = null;
                    }
                    else
                    {
                        _obj = Convert.ChangeType(_obj, Nullable.GetUnderlyingType(_type));
                    }
                    return _obj;
                }
                // DateTime goes through SetDateTimeNull, so the result can be null even though the
                // target type is not nullable.
                if (_type == typeof(DateTime))
                {
                    if (_obj == null || _obj.ToString().Length == 0)
                    {
                        _obj = null;
                    }
                    else
                    {
                        DateTime? dt = SetDateTimeNull(_obj, false);
                        _obj = dt;
                    }
                    return _obj;
                }
                if (_type == typeof(decimal))
                {
                    _obj = Convert.ToDecimal(_obj == null || _obj.ToString().Length == 0 ? 0 : _obj);
                    return _obj;
                }
                if (_type == typeof(double))
                {
                    _obj = Convert.ToDouble(_obj == null || _obj.ToString().Length == 0 ? 0 : _obj);
                    return _obj;
                }
                if (_type == typeof(string))
                {
                    _obj = Convert.ToString(_obj == null || _obj.ToString().Length == 0 ? "" : _obj);
                    return _obj;
                }
                if (_type == typeof(int))
                {
                    _obj = Convert.ToInt32(_obj == null || _obj.ToString().Length == 0 ? 0 : _obj);
                    return _obj;
                }
                if (_type == typeof(long))
                {
                    if (_obj.ToString().Length == 0)
                    {
                        _obj = 0;
                    }
                    _obj = Convert.ToInt64(_obj == null || _obj.ToString().Length == 0 ? 0 : _obj);
                    return _obj;
                }
                if (_type == typeof(short))
                {
                    _obj = Convert.ToInt16(_obj == null || _obj.ToString().Length == 0 ? 0 : _obj);
                    return _obj;
                }
                // "1" and "0" are mapped to true and false first. Other values go to
                // Convert.ToBoolean, which accepts "True" or "False" text, or a number where any
                // non-zero value is true.
                if (_type == typeof(bool))
                {
                    _obj = _obj == null || _obj.ToString().Length == 0 ? false : _obj;
                    if (Convert.ToString(_obj) == "1" | Convert.ToString(_obj) == "0")
                    {
                        if (Convert.ToString(_obj) == "1")
                        {
                            _obj = true;
                        }
                        else
                        {
                            _obj = false;
                        }
                    }
                    _obj = Convert.ToBoolean(_obj);
                    return _obj;
                }
                if (_type == typeof(byte[]))
                {
                    _obj = (byte[])_obj;
                    return _obj;
                }
                if (_type == typeof(ulong))
                {
                    _obj = Convert.ToUInt64(_obj == null || _obj.ToString().Length == 0 ? 0 : _obj);
                    return _obj;
                }
                // Types with no branch, such as enums or Guid, are returned exactly as received.
                return _obj;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Equality that ignores case through ToUpper. Null on either side throws.
        /// </summary>
        public static bool Igual(this string variavel, string valor)
        {
            return variavel.ToUpper().Equals(valor.ToUpper());
        }

        /// <summary>
        /// Formats Data as dd/MM/yyyy and parses it back with the current culture, which drops its
        /// time, then adds the parsed hora. If parsing the date back throws, Data is returned with
        /// its original time.
        /// </summary>
        public static DateTime SetDataHora(DateTime Data, string hora)
        {
            try
            {
                DateTime retorno = new DateTime();
                retorno = Convert.ToDateTime(Data.ToString("dd/MM/yyyy"));
                hora = string.IsNullOrEmpty(hora.Replace(":", "")) ? "00:00" : hora;
                TimeSpan tm = new TimeSpan();
                try
                {
                    tm = TimeSpan.Parse(hora);
                }
                catch (Exception)
                {
                }
                retorno += tm;
                return retorno;
            }
            catch (Exception)
            {
                return Data;
            }
        }

        /// <summary>
        /// Accepts only exact "HH:mm" with a two-digit hour, so "09:30" parses and "9:30" returns a
        /// zero TimeSpan.
        /// </summary>
        public static TimeSpan CTime(string tempo)
        {
            DateTime dateOut;
            CultureInfo culture = new CultureInfo("pt-BR", true);
            if (!DateTime.TryParseExact(tempo, "HH:mm", culture, DateTimeStyles.None, out dateOut))
            {
                return new TimeSpan();
            }
            TimeSpan tm = dateOut.TimeOfDay;
            return tm;
        }

        /// <summary>
        /// Parses with pt-BR when isDate accepts the value and returns DateTime.Now otherwise.
        /// isDate may accept text that only the current culture understands, and the pt-BR
        /// conversion can then throw, which SetDateTime catches.
        /// </summary>
        public static DateTime Cdate(object row)
        {
            if (isDate(row))
            {
                CultureInfo culture = new CultureInfo("pt-BR", true);
                DateTime data = Convert.ToDateTime(row, culture);
                return data;
            }
            return DateTime.Now;
        }

        //Converte o texto passado em DateTime
        public static DateTime SetDateTime(object data)
        {
            // Cdate can still throw, so this wrapper falls back to DateTime.Now for any failure.
            DateTime dt = DateTime.Now;
            try
            {
                dt = Cdate(data);
            }
            catch
            {
                dt = DateTime.Now;
            }
            return dt;
        }

        /// <summary>
        /// Converte o texto passado em DateTime
        /// hideTime = remove as horas caso 00:00
        /// </summary>
        public static DateTime? SetDateTimeNull(object data, bool hideTime)
        {
            // Returns null instead of a default when the input cannot be read as a date. Strings
            // are first rewritten into pt-BR day/month/year text before parsing.
            DateTime? dt = null;
            if (data == null)
                dt = null;
            try
            {
                if (data is string)
                {
                    // ISO-style text with a 'T' separator: letters other than 'T' are dropped, and
                    // the date is split from the time.
                    if (((string)data).Contains("T"))
                    {
                        data = RemoveLetras((string)data, new string[] { "T", "-", ":" });
                        // Fn.Split lower-cases both the text and the delimiter, so the split
                        // happens on 't'.
                        string[] x = Split((string)data, "T");
                        data = x[0].Replace("-", "/");
                        string time = x[1];


                        // A midnight time suppresses the time part, so only the date is parsed.
                        if (time.Contains("00:00:00"))
                            hideTime = true;

                        // "yyyy/MM/dd" is rebuilt as "dd/MM/yyyy" from fixed character positions,
                        // so the date part must be zero-padded.
                        data = ((string)data).Substring(8, 2) + "/" +
                        ((string)data).Substring(5, 2) + "/" +
                        ((string)data).Substring(0, 4);
                        if (!hideTime)
                            data += " " + time;
                    }
                    else
                    {
                        // Text with ':' or '/' but no 'T'. Text after the first '-' is taken as
                        // the time, and the part before it as the date.
                        if (((string)data).Contains(":") || ((string)data).Contains("/"))
                        {
                            string d = (string)data;
                            string unixTime = string.Empty;
                            if (((string)data).Contains("-"))
                            {
                                d = ((string)data).Split(new char[] { '-' })[0].Replace(" ", string.Empty).Trim();
                                unixTime = ((string)data).Split(new char[] { '-' })[1].Replace(" ", string.Empty).Trim();
                            }
                            if (d.Contains("/"))
                            {
                                string[] a = RemoveLetras(d, new string[] { "/" }).Split(new char[] { '/' });
                                // A day/month pair gets the current year appended, and the month
                                // goes through Mes and is padded to two digits.
                                if (a.Length == 2)
                                    d = a[0] + "/" + Mes(a[1]).ToString("00") + "/" + DateTime.Now.ToString("yyyy");
                                if (a.Length > 2)
                                    d = a[0] + "/" + Mes(a[1]).ToString("00") + "/" + a[2];
                                if (unixTime.Length == 0)
                                    unixTime = RemoveLetras(((string)data).Replace(d, string.Empty), new string[] { ":" });

                            }
                            if (unixTime.Length > 0 && unixTime.Contains(":"))
                            {
                                string[] a = RemoveLetras(unixTime, new string[] { ":" }).Split(new char[] { ':' });
                                // The hour is left-padded to two digits before the time is
                                // reattached to the date.
                                if (a.Length == 2)
                                    unixTime = Right("00" + a[0], 2) + ":" + Left("00" + a[1], 2);
                                if (a.Length > 2)
                                    unixTime = Right("00" + a[0], 2) + ":" + Left("00" + a[1], 2) + Left("00" + a[2], 2);

                            }
                            if (unixTime.Length > 0)
                                d = d + " " + unixTime;
                            data = d;
                        }
                    }
                }

                // The final text must pass isDate and is then converted with pt-BR. Anything else,
                // including null input, gives null.
                if (isDate(data))
                {
                    CultureInfo culture = new CultureInfo("pt-BR", true);
                    dt = Convert.ToDateTime(data, culture);
                    if (hideTime && dt.HasValue)
                        dt = Cdate(dt.Value);
                }
                else
                {
                    dt = null;
                }
            }
            catch
            {
                dt = null;
            }
            return dt;
        }

        /// <summary>
        /// Converts backslashes to slashes and returns the text after the last one.
        /// "C:\dados\b.txt" gives "b.txt", and a path ending in a separator gives an empty string.
        /// </summary>
        public static string FileName(string fullName)
        {
            fullName = fullName.Replace("\\", "\\").Replace("\\", "/");
            if (fullName.Contains("/"))
            {
                string[] x = fullName.Split(new char[] { '/' });
                fullName = x[x.Length - 1];
            }
            return fullName;
        }

        /// <summary>
        /// Uses Double.TryParse with the current culture, so group and decimal separators are read
        /// in that culture. Null gives false.
        /// </summary>
        public static bool IsNumber(string Str)
        {
            try
            {
                double number;
                bool result = Double.TryParse(Str, out number);
                if (result) return true;
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Strings are parsed as above. Boxed numeric primitives give true, while char, bool and
        /// null give false.
        /// </summary>
        public static bool IsNumber(object o)
        {
            if (o is String)
                return IsNumber((string)o);
            else
                return o is SByte ? true :
                o is Byte ? true :
                o is Int16 ? true :
                o is UInt16 ? true :
                o is Int32 ? true :
                o is UInt32 ? true :
                o is Int64 ? true :
                o is UInt64 ? true :
                o is Single ? true :
                o is Double ? true :
                o is Decimal;
        }


        /// <summary>
        /// Takes the text after the last '.' and compares it with the listed image extensions,
        /// ignoring case. A bare extension without a dot, such as "png", returns false.
        /// </summary>
        public static bool IsImage(string extensao)
        {
            extensao = Fn.SetTexto(extensao);
            if (extensao.Contains("."))
            {
                string[] x = extensao.Split(new char[] { '.' });
                extensao = "." + x[x.Length - 1];
            }
            switch (extensao.ToLower())
            {
                case ".jpeg":
                    return true;
                case ".jpg":
                    return true;
                case ".gif":
                    return true;
                case ".tiff":
                    return true;
                case ".tif":
                    return true;
                case ".bmp":
                    return true;
                case ".tga":
                    return true;
                case ".png":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Turns '/' into '\', drops empty segments, trims each one and rejoins them with single
        /// backslashes. "/a//b/" gives "a\b", so a leading separator is not kept.
        /// </summary>
        public static string SetDirectory(string path)
        {
            string dir = path.Replace("/", "\\");
            if (dir.Contains("\\"))
            {
                string[] sDir = dir.Split(new string[] { "\\" }, StringSplitOptions.RemoveEmptyEntries);
                dir = string.Empty;
                for (int i = 0; i < sDir.Length; i++)
                    if (sDir[i].Length > 0)
                        dir += dir.Length == 0 ? sDir[i].Trim() : "\\" + sDir[i].Trim();
            }
            return dir;
        }

        /// <summary>
        /// Retira caracteres especiais
        /// </summary>
        /// <returns>
        /// Texto limpo de formatação
        /// </returns>
        public static string SetTexto(this object row)
        {
            // Null and DBNull both give an empty string, so callers can use the result without
            // null checks.
            if (DBNull.Value.Equals(row))
                row = null;
            if (row == null)
                return string.Empty;
            // Booleans become lower-case "true" or "false", unlike bool.ToString(). CInt and CBool
            // recognise this text.
            if (row is bool)
                return (bool)row ? "true" : "false";
            if (row is List<int>)
            {
                try
                {
                    List<int> valores = row as List<int>;
                    string retorno = string.Empty;
                    foreach (int item in valores)
                        retorno += retorno.Length == 0 ? item.ToString() : "," + item.ToString();
                    return retorno;
                }
                catch (Exception) { }
            }
            // Joins the non-empty strings with commas. The List<int> branch above joins every
            // number.
            if (row is List<string>)
            {
                try
                {
                    List<string> valores = row as List<string>;
                    string retorno = string.Empty;
                    foreach (string item in valores)
                        if (!string.IsNullOrEmpty(item))
                            retorno += retorno.Length == 0 ? item.ToString() : "," + item.ToString();
                    return retorno;
                }
                catch (Exception) { }
            }


            try
            {
                return row.ToString();
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Converte o valor recebido para Valor Double
        /// </summary>
        public static double SetValue(object row)
        {
            try
            {
                return Convert.ToDouble(row);
            }
            catch (Exception)
            {
                try
                {
                    if (DBNull.Value.Equals(row))
                    {
                        row = null;
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(row.ToString()))
                        {
                            row = null;
                        }
                    }
                    if (row == null)
                    {
                        return 0;
                    }
                    return Convert.ToDouble(row.ToString());
                }
                catch (Exception)
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Converts through double and rounds. Math.Round without a mode rounds halves to even, so
        /// "2.5" gives 2 and "3.5" gives 4, with text read in the current culture. Null, DBNull and
        /// empty text give 0.
        /// </summary>
        public static long CLong(this object row)
        {
            try
            {
                if (DBNull.Value.Equals(row))
                {
                    row = null;
                }
                else
                {
                    if (string.IsNullOrEmpty(row.ToString()))
                    {
                        row = null;
                    }
                }
                if (row == null)
                    return 0;
                try
                {
                    // If the value cannot be read as a double, Convert.ToInt64 is tried directly
                    // before the outer catch returns 0.
                    long getDec = (long)Math.Round(Convert.ToDouble(row.ToString()));
                    return getDec;
                }
                catch (Exception)
                {
                    long getDec = Convert.ToInt64(row);
                    return getDec;
                }

            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Maps true to 1 and false to 0.
        /// </summary>
        public static int CInt(bool value)
        {
            if (value)
                return 1;
            else
                return 0;
        }

        /// <summary>
        /// Converte o Valor recebido para Inteiro
        /// </summary>
        public static int CInt(this object row)
        {
            // Booleans and the text "true" or "false" in any case become 1 or 0. Everything else
            // goes to Convert.ToInt32, and any failure, null included, gives 0.
            try
            {
                if (row is bool)
                {
                    return (bool)row ? 1 : 0;
                }
                else if (row.ToString().ToLower().Equals("true"))
                    return 1;
                else if (row.ToString().ToLower().Equals("false"))
                    return 0;
                // Text must be a whole number: "1.5" fails and becomes 0. Boxed doubles and
                // decimals are rounded half to even, so 2.5 gives 2.
                return Convert.ToInt32(row);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Gives "#RRGGBB" in upper-case hex; the alpha channel is dropped.
        /// </summary>
        public static string ToHex(this Color c)
        {
            return "#" + c.R.ToString("X2") + c.G.ToString("X2") + c.B.ToString("X2");
        }


        /// <summary>
        /// Builds pt-BR style text by hand, whatever the current culture. With 1234567.891 and
        /// casas 2, the integer part 1234567 is grouped as "1.234.567", and the fraction 0.891
        /// formatted with N2 gives "89", so the result is "1.234.567,89". A casas of 0 means two
        /// places.
        /// </summary>
        public static string GetValue(this decimal value, int casas)
        {
            int nrCasas = casas;
            if (nrCasas == 0)
                nrCasas = 2;
            decimal d = Math.Truncate(value);
            decimal x = value - d;
            string vld = ((int)d).ToString();
            string vlx = x.ToString("N" + nrCasas).Replace(",", ".");
            string vlDecimal = string.Empty;
            if (vlx.Contains("."))
            {
                string[] arr = vlx.Split(new char[] { '.' });
                for (var key = 0; key < arr.Length; key++)
                {
                    if (key.Equals(arr.Length - 1))
                        vlDecimal += arr[key];
                }
                if (vlDecimal.Length == 0)
                    vlDecimal = "00";
            }
            if (vlDecimal.Length == 0)
                vlDecimal = "00";
            string retorno = string.Empty;
            int cont = 0;
            // Walks the integer digits from the right and inserts a '.' before every fourth digit
            // counted. For "1234567" the dots fall before 4 and before 1.
            for (int i = vld.Length; i > 0; i--)
            {
                if (cont == 3)
                {
                    cont = 1;
                    retorno = vld.Substring(i - 1, 1) + "." + retorno;
                }
                else
                {
                    cont++;
                    retorno = vld.Substring(i - 1, 1) + retorno;
                }
            }
            return retorno + "," + vlDecimal;
        }

        /// <summary>
        /// With checkSeparator false, this is CDec(row, 6). With true, a string's last '.' or ','
        /// is taken as the decimal mark and the other separators are dropped. Non-strings convert
        /// through IConvertible, and failures give 0.
        /// </summary>
        public static decimal CDec(object row, bool checkSeparator)
        {
            if (!checkSeparator)
                return CDec(row, 6);
            try
            {
                if (row.GetType() == typeof(string))
                {
                    // Example: "1.234,50" becomes "1.234.50". The integer part "1234" and decimals
                    // "50" give "1234.50", parsed with en-US as 1234.50. For "1,000" the decimals
                    // "000" are zero, so the result is 1.
                    string num = row.ToString().Replace(",", ".");
                    if (num.Contains("."))
                    {
                        //Verifica a string... que decimais são zero
                        string rowDecimal = string.Empty;
                        string vlDecimal = string.Empty;
                        string[] arr = num.Split(new char[] { '.' });
                        for (var key = 0; key < arr.Length; key++)
                        {
                            if (key.Equals(arr.Length - 1))
                                vlDecimal += arr[key];
                            else
                                rowDecimal += arr[key];
                        }
                        if (vlDecimal.Length == 0)
                            vlDecimal = "00";
                        if (CInt(vlDecimal) > 0)
                            num = rowDecimal + "." + vlDecimal;
                        else
                            num = rowDecimal;
                    }
                    row = num;

                    try
                    {
                        decimal result = Convert.ToDecimal(num, CultureInfo.GetCultureInfo("en-US"));
                        return result;
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
                // Non-string values such as int or double convert directly, without rounding.
                if (row is IConvertible)
                    return ((IConvertible)row).ToDecimal(null);

                return new decimal();
            }
            catch (Exception)
            {
                return new decimal();
            }
        }

        /// <summary>
        /// Rounds to two decimal places.
        /// </summary>
        public static decimal CDec(object row)
        {
            return CDec(row, 2, false);
        }

        public static decimal CDec(object row, int Casas)
        {
            return CDec(row, Casas, false);
        }

        /// <summary>
        /// Casas -1 converts without rounding. truncate cuts digits through double arithmetic, and
        /// otherwise the value is rounded by formatting it with N{Casas} and parsing it back in the
        /// current culture. Failures, null and DBNull give 0.
        /// </summary>
        public static decimal CDec(object row, int Casas, bool truncate)
        {
            string ColCasas = "N" + Casas;
            try
            {
                if (Casas == -1)
                {
                    if (row is IConvertible)
                        return ((IConvertible)row).ToDecimal(null);
                    else
                        return new decimal();
                }
                else if (truncate)
                {
                    try
                    {
                        double val = 0;
                        if (row is IConvertible)
                        {
                            val = ((IConvertible)row).ToDouble(null);
                        }
                        else
                        {
                            val = 0;
                        }
                        // Truncation example: 2.349 with Casas 2 gives 234.9, cut to 234, and then
                        // 2.34.
                        double exp = Math.Pow(10, Casas);
                        // Truncate decimal places
                        exp = (Math.Truncate(val * exp)) / exp;
                        return (decimal)exp;
                    }
                    catch (Exception)
                    {
                        return CDec(row, Casas, false);
                    }
                }
                else
                {
                    // Standard numeric formatting rounds halves away from zero, so 2.345 becomes
                    // 2.35. The group separators it inserts are read back by Convert.ToDecimal in
                    // the same culture.
                    return Convert.ToDecimal(Convert.ToDecimal(row).ToString(ColCasas));
                }
            }
            catch (Exception)
            {
                // Fallback path: DBNull, null or empty text return 0, and other values get one
                // more conversion attempt before giving 0.
                try
                {
                    if (DBNull.Value.Equals(row))
                    {
                        row = null;
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(row.ToString()))
                        {
                            row = null;
                        }
                    }
                    if (row == null)
                    {
                        return 0;
                    }
                    if (Casas == -1)
                        return Convert.ToDecimal(row);
                    return Convert.ToDecimal(Convert.ToDecimal(row).ToString(ColCasas));
                }
                catch (Exception)
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Strings are true for "true", "ok", "on", "yes", "sim" or "1" in any case, and false for
        /// anything else. Null gives false.
        /// </summary>
        public static bool CBool(this object row)
        {
            if (row == null)
                return false;
            if (row is bool)
                return (bool)row;
            if (row is string)
            {
                var v = Fn.SetTexto(row).ToLower();
                if (v.Equals("true") || v.Equals("ok") || v.Equals("on") || v.Equals("yes") || v.Equals("sim") || v.Equals("1"))
                    return true;
                return false;
            }
            // Other types are true only when CInt gives exactly 1, so a value of 2 is false.
            int int_Row = Fn.CInt(row);
            return int_Row == 1;
        }

        /// <summary>
        /// Reads the value through SetValue and rounds it to two places by formatting and parsing
        /// in the current culture. The second overload takes the number of places.
        /// </summary>
        public static double CDbl(object row)
        {
            return Convert.ToDouble(SetValue(row).ToString("N2"));
        }

        public static double CDbl(object row, int nrCasas)
        {
            return Convert.ToDouble(SetValue(row).ToString("N" + nrCasas));
        }

        /// <summary>
        /// A missing column or any read error gives an empty string instead of an exception.
        /// </summary>
        public static string GetString(this DataRow row, string columName)
        {
            try
            {
                return Fn.SetTexto(row[columName]);
            }
            catch (Exception)
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Rounds to nine places through CDec. A missing column gives 0, and GetDouble below
        /// follows the same rule through CDbl.
        /// </summary>
        public static decimal GetDecimal(this DataRow row, string columName)
        {
            try
            {
                return Fn.CDec(row[columName], 9);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public static double GetDouble(this DataRow row, string columName)
        {
            try
            {
                return Fn.CDbl(row[columName], 9);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Reads through CInt, so booleans, "true" and "false" also convert. A missing column gives
        /// 0.
        /// </summary>
        public static int GetInt(this DataRow row, string columName)
        {
            try
            {
                return Fn.CInt(row[columName]);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Matches a CLR type name against the DbType member names without regard to case, after
        /// removing "[]". "Int32" gives DbType.Int32, "Byte[]" gives DbType.Byte, and a name with
        /// no match, such as "Char", gives DbType.String.
        /// </summary>
        public static DbType getDbType(string TypeName)
        {
            TypeName = TypeName.Replace("[]", "");
            string StringDbType = null;
            foreach (string strVal in Enum.GetNames(typeof(System.Data.DbType)))
            {
                StringDbType = strVal;
                if (StringDbType.ToLower() == TypeName.ToLower())
                {
                    return (System.Data.DbType)(Enum.Parse(typeof(System.Data.DbType), StringDbType, true));
                }
            }
            return System.Data.DbType.String;
        }

        #region Retorna Somatório de algum Campo
        /// <summary>
        /// Retorna a somatória do parâmetro passado... ( Desde que seja Numérico).
        /// <param name="NomeColuna">
        /// Nome do Campo que terá a somatória
        /// </param>
        /// </summary>
        public static double GetValorTbl(string NomeColuna, DataTable tbl)
        {
            // A null or empty table sums to 0.
            if (tbl == null)
                return 0;
            if (tbl.Rows.Count == 0)
                return 0;
            double vlrRetorno = 0;
            try
            {
                if (tbl.Rows.Count > 0)
                {
                    foreach (DataRow row in tbl.Rows)
                    {
                        try
                        {
                            // Each value is rounded to two places by CDbl before adding. Rows that
                            // fail to read are skipped.
                            vlrRetorno += CDbl(row[NomeColuna]);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
            return vlrRetorno;
        }

        /// <summary>
        /// Retorna a somatória do parâmetro passado... ( Desde que seja Numérico).
        /// <param name="NomeColuna">
        /// Nome do Campo que terá a somatória
        /// </param>
        /// <param name="filtro">
        /// Clausula WHERE simples
        /// </param>
        /// </summary>
        public static double GetValorTbl(string NomeColuna, DataTable tbl, string filtro)
        {
            // Same sum over the rows chosen by filtro, with values rounded to five places instead
            // of two.
            if (tbl == null)
                return 0;
            if (tbl.Rows.Count == 0)
                return 0;
            double vlrRetorno = 0;
            try
            {
                if (tbl.Rows.Count > 0)
                {
                    // filtro uses DataTable.Select expression syntax, for example "Tipo = 'A'". An
                    // invalid expression throws, and the outer catch returns 0.
                    DataRow[] rows = tbl.Select(filtro);
                    foreach (DataRow row in rows)
                    {
                        try
                        {
                            vlrRetorno += CDbl(row[NomeColuna], 5);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
            return vlrRetorno;
        }
        #endregion

        /// <summary>
        /// Retorna o valor de uma determianda coluna. Recebe datarow e o nome da coluna
        /// <param name="coluna">
        /// Nome da coluna
        /// </param>
        /// </summary>
        public static string GetRowValue(DataRow row, string coluna)
        {
            // Same behaviour as GetString: the column text, or an empty string when the column is
            // missing.
            try
            {
                return SetTexto(row[coluna]);
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        public static bool HasColumn(this DataTable tabela, string nomeColuna)
        {
            // Pega a coleção de colunas
            DataColumnCollection colunas = tabela.Columns;
            // Variável de retorno
            Boolean colunaExiste = false;

            // Aqui verifica a coluna como case-insensitive
            if (colunas.Contains(nomeColuna))
            {
                colunaExiste = true;
                return colunaExiste;
            }
            else
            {
                // Compares upper-cased names one by one when Contains gives false. A null table
                // throws.
                for (int i = 0; i < colunas.Count; i++)
                {
                    if (colunas[i].ColumnName.ToUpper() == nomeColuna.ToUpper())
                    {
                        colunaExiste = true;
                        return colunaExiste;
                    }
                }
                return colunaExiste;
            }
        }

        /// <summary>
        /// Returns the bundled placeholder image as BMP bytes through ImageToStream.
        /// </summary>
        public static byte[] ImagemNaoCadastrada()
        {
            return ImageToStream(Peldedex.Properties.Resources.noimagescanner);
        }

        /// <summary>
        /// A missing file gives an empty string, and so does a read failure.
        /// </summary>
        public static string GetText(FileInfo arquivo)
        {
            if (!arquivo.Exists)
                return string.Empty;
            try
            {
                CultureInfo culture = new CultureInfo("pt-BR", true);
                // Decodes with the ANSI code page of the pt-BR culture, so files saved in that
                // single-byte encoding keep their accented characters.
                System.IO.StreamReader sr = new System.IO.StreamReader(arquivo.FullName, Encoding.GetEncoding(culture.TextInfo.ANSICodePage));
                string retorno = sr.ReadToEnd();
                sr.Close();
                return retorno;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// A missing file or unreadable image gives null.
        /// </summary>
        public static Image GetImage(string arquivo)
        {
            Image pic = null;
            try
            {
                if (!File.Exists(arquivo))
                    return pic;
                // A Bitmap opened from a file keeps that file locked until disposed. Copying it
                // into a second Bitmap and disposing the first releases the file while keeping the
                // image.
                using (var tempBitmap = new Bitmap(arquivo))
                {
                    pic = new Bitmap(tempBitmap);
                }

            }
            catch (Exception)
            {
            }
            return pic;
        }
        /// <summary>
        /// Null or invalid bytes give null.
        /// </summary>
        public static Image GetImage(byte[] array)
        {
            Image image = null;
            try
            {
                // The stream is not disposed because GDI+ needs the source stream to stay open for
                // the lifetime of an Image created with FromStream.
                MemoryStream ms = new MemoryStream(array);
                image = Image.FromStream(ms);
            }
            catch (Exception)
            {
            }
            return image;
        }

        /// <summary>
        /// Delegates the conversion to ImageResize.ConvertToBase64.
        /// </summary>
        public static string ToBase64(this Image imagem)
        {
            ImageResize img = new ImageResize();
            img.Image = imagem;
            string base64 = img.ConvertToBase64();
            return base64;
        }

        /// <summary>
        /// Returns a data URI that always declares image/png, whatever format the bytes are in.
        /// </summary>
        public static string ToBase64(byte[] bytes)
        {
            // Convert byte[] to Base64 String
            String base64String = Convert.ToBase64String(bytes);
            String finalString = "data:image/png;base64," + base64String;
            return finalString;
        }

        /// <summary>
        /// Copies the image into a new Bitmap and saves it as BMP. If the copy or save throws,
        /// whatever had been written, possibly nothing, is returned.
        /// </summary>
        public static Byte[] ImageToStream(System.Drawing.Image photo)
        {
            MemoryStream stream = new MemoryStream();
            try
            {
                Bitmap imgTemp = new Bitmap(photo);
                imgTemp.Save(stream, System.Drawing.Imaging.ImageFormat.Bmp);
            }
            catch (Exception erro)
            {
            }
            return stream.ToArray();
        }

        /// <summary>
        /// Reads a whole file into memory. The stream is opened outside the try, so a missing or
        /// locked file throws to the caller.
        /// </summary>
        public static Byte[] FileToStream(string filePath)
        {
            // Open file for reading
            System.IO.FileStream _FileStream =
               new System.IO.FileStream(filePath, System.IO.FileMode.Open,
                                     System.IO.FileAccess.Read);
            byte[] _Buffer;
            try
            {
                int totalBytes = (int)_FileStream.Length;
                _Buffer = new byte[totalBytes];
                int read;
                int index = 0;
                // Read can return fewer bytes than requested, so the loop keeps reading until it
                // returns 0.
                while ((read = _FileStream.Read(_Buffer, index, totalBytes - index)) > 0)
                    index += read;
            }
            finally
            {
                _FileStream.Close();
            }

            // All done
            return _Buffer;
        }

        /// <summary>
        /// Keeps only files that exist and zips them next to the first one, named after it. destroy
        /// is true here, so the source files are deleted once the zip exists.
        /// </summary>
        public static string CompactaArquivos(List<string> arquivos)
        {
            List<FileInfo> fis = new List<FileInfo>();
            foreach (string file in arquivos)
            {
                FileInfo fi = new FileInfo(file);
                if (fi.Exists)
                    fis.Add(fi);
            }

            return CompactaArquivos(fis, string.Empty, true);
        }
        /// <summary>
        /// Same as above with a caller-chosen zip name or path; the sources are deleted here too.
        /// </summary>
        public static string CompactaArquivos(List<string> arquivos, string zipName)
        {
            List<FileInfo> fis = new List<FileInfo>();
            foreach (string file in arquivos)
            {
                FileInfo fi = new FileInfo(file);
                if (fi.Exists)
                    fis.Add(fi);
            }
            return CompactaArquivos(fis, zipName, true);
        }

        public static string CompactaArquivos(List<FileInfo> arquivos, string zipName, bool destroy)
        {
            // With no input files, nothing is written and an empty string is returned.
            if (arquivos.Count == 0)
                return string.Empty;

            string path = arquivos[0].Directory.FullName;
            if (string.IsNullOrEmpty(zipName))
                zipName = arquivos[0].Name;
            // Everything after the first '.' is replaced by ".zip", so "nota.fiscal.xml" becomes
            // "nota.zip".
            if (zipName.Contains("."))
                zipName = zipName.Split(new char[] { '.' })[0] + ".zip";

            zipName = zipName.Replace("//", "\\").Replace("\\\\", "\\").Replace("/", "\\");
            // A name containing a backslash is used as the full zip path. A plain name is placed
            // in the first file's folder.
            if (zipName.Contains("\\"))
                path = zipName;
            else
                path = path + "\\" + zipName;


            FileInfo fi = new FileInfo(path);
            if (fi.Exists)
                fi.Delete();

            System.IO.MemoryStream outputMemStream;
            try
            {
                outputMemStream = new System.IO.MemoryStream();
                // The archive is built in memory with DotNetZip, storing each file flat under its
                // bare name with no folders, and then written to disk.
                using (ZipFile zipFileSelecao = new ZipFile())
                {
                    //Add the file to compress
                    foreach (FileInfo f in arquivos)
                    {
                        zipFileSelecao.AddEntry(f.Name, System.IO.File.ReadAllBytes(f.FullName));
                    }
                    //Compress file
                    zipFileSelecao.Save(outputMemStream);
                }

                outputMemStream.Position = 0;
                if (System.IO.File.Exists(path))
                    System.IO.File.Delete(path);
                using (System.IO.FileStream file = new System.IO.FileStream(path, System.IO.FileMode.OpenOrCreate))
                {
                    outputMemStream.CopyTo(file);
                    file.Flush();
                }
            }
            catch (Exception ex)
            {

            }
            // The path is returned even if writing failed, so callers must check that the file
            // exists.
            fi = new FileInfo(path);
            // Sources are deleted only when destroy is set and the zip file now exists. Deletion
            // failures are ignored.
            if (destroy && fi.Exists)
            {
                try
                {
                    foreach (FileInfo f in arquivos)
                        ExcluiArquivo(f.FullName);
                }
                catch (Exception ex)
                {

                }
            }
            return fi.FullName;
        }

        /// <summary>
        /// Caso o arquivo seja fora do diretório da Aplicação, 
        /// o mesmo é copiado para dentro do diretório.
        /// </summary>
        public static string CopyToLocal(string arquivo)
        {
            // Paths whose text already contains the application folder, compared without regard to
            // case, are returned unchanged. Other files are copied to the root of the application
            // folder under the same name, replacing any existing copy. Failure returns a text
            // starting "Erro:", which IsErro detects.
            try
            {
                if (arquivo.ToLower().Contains(Fn.DiretorioAplicacao.ToLower()))
                    return arquivo;
                FileInfo fx = new FileInfo(arquivo);
                string arq = Fn.DiretorioAplicacao + "\\" + fx.Name;
                Copy(arquivo, arq);
                if (File.Exists(arq))
                    return arq;
                return "Erro: Não Foi Possível copiar o arquivo para a pasta local!";
            }
            catch (Exception er)
            {
                return "Erro: " + er.Message;
            }
        }

        /// <summary>
        /// Copies and then deletes instead of calling File.Move, after removing any existing
        /// destination and creating its folder. Identical full paths do nothing. Failures are
        /// swallowed, and steps already taken, such as deleting the destination, are not undone.
        /// </summary>
        public static void Move(string arquivoOrigem, string arquivoDestino)
        {
            try
            {
                if (new FileInfo(arquivoOrigem).FullName.ToLower() == new FileInfo(arquivoDestino).FullName.ToLower())
                    return;
                if (File.Exists(arquivoDestino))
                    File.Delete(arquivoDestino);
                if (!Directory.Exists(Path.GetDirectoryName(arquivoDestino)))
                    Directory.CreateDirectory(Path.GetDirectoryName(arquivoDestino));
                File.Copy(arquivoOrigem, arquivoDestino);
                File.Delete(arquivoOrigem);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Overwrites by deleting the destination first and creates the destination folder if
        /// needed. The paths are compared as raw strings ignoring case, not as resolved full paths.
        /// Errors are swallowed.
        /// </summary>
        public static void Copy(string arquivoOrigem, string arquivoDestino)
        {
            try
            {
                if (arquivoOrigem.ToLower().Equals(arquivoDestino.ToLower()))
                    return;
                if (File.Exists(arquivoDestino))
                    ExcluiArquivo(arquivoDestino);
                if (!Directory.Exists(Path.GetDirectoryName(arquivoDestino)))
                    Directory.CreateDirectory(Path.GetDirectoryName(arquivoDestino));
                // This sets the source file's own attributes to Normal, which clears flags such as
                // read-only and hidden on the source before copying.
                File.SetAttributes(arquivoOrigem, FileAttributes.Normal);
                File.Copy(arquivoOrigem, arquivoDestino);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Recursive copy with overwrite on.
        /// </summary>
        public static void CopyDirectory(string SourcePath, string DestPath)
        {
            CopyDirectory(SourcePath, DestPath, true);
        }

        /// <summary>
        /// Copies the files and then recurses into each subfolder. A missing source folder, or a
        /// destination whose parent folder does not exist, throws DirectoryNotFoundException. With
        /// Overwrite false, files already present at the destination are left as they are.
        /// </summary>
        public static void CopyDirectory(string SourcePath, string DestPath, bool Overwrite)
        {
            DirectoryInfo SourceDir = new DirectoryInfo(SourcePath);
            DirectoryInfo DestDir = new DirectoryInfo(DestPath);

            // the source directory must exist, otherwise throw an exception
            if (SourceDir.Exists)
            {
                // if destination SubDir's parent SubDir does not exist throw an exception
                if (!DestDir.Parent.Exists)
                {
                    throw new DirectoryNotFoundException("Diretório destino inexistente: "
                        + DestDir.Parent.FullName);
                }

                if (!DestDir.Exists)
                {
                    DestDir.Create();
                }

                // copy all the files of the current directory
                FileInfo[] files = SourceDir.GetFiles();
                for (int i = 0; i < files.Length; i++)
                {
                    if (Overwrite)
                    {
                        files[i].CopyTo(Path.Combine(DestDir.FullName,
                            files[i].Name), true);
                    }
                    else
                    {
                        if (!File.Exists(Path.Combine(DestDir.FullName, files[i].Name)))
                        {
                            files[i].CopyTo(Path.Combine(DestDir.FullName,
                                files[i].Name), false);
                        }
                    }
                }

                // process subdirectories
                DirectoryInfo[] dirs = SourceDir.GetDirectories();
                for (int i = 0; i < dirs.Length; i++)
                {
                    // call CopyDirectory() recursively
                    CopyDirectory(dirs[i].FullName, Path.Combine(DestDir.FullName,
                        dirs[i].Name), Overwrite);
                }
            }
            else
            {
                throw new DirectoryNotFoundException("Source directory does not exist: "
                    + SourceDir.FullName);
            }
        }

        /// <summary>
        /// Depth-first: empty subfolders are removed first, so a parent left with no files and no
        /// subfolders is then removed too. DirectoryInfo.Delete() without recursion throws if
        /// anything remains, and that is swallowed.
        /// </summary>
        public static void RemoveEmptyDir(string Caminho)
        {
            try
            {
                DirectoryInfo di = new DirectoryInfo(Caminho);
                if (di.GetDirectories().Length != 0)
                {
                    foreach (DirectoryInfo pastaInterna in di.GetDirectories())
                        RemoveEmptyDir(pastaInterna.FullName);
                }
                if (di.GetFiles().Length == 0)
                    di.Delete();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Removes the files at every level, deepest first. With excluiFolders, the folders are
        /// also deleted once emptied; without it, the empty folder tree stays. Errors are
        /// swallowed.
        /// </summary>
        public static void ExcluiDiretorio(string Caminho, bool excluiFolders)
        {
            try
            {
                DirectoryInfo di = new DirectoryInfo(Caminho);
                if (!di.Exists)
                {
                    return;
                }
                if (di.GetDirectories().Length != 0)
                {
                    foreach (string pastaInterna in System.IO.Directory.GetDirectories(Caminho))
                    {
                        ExcluiDiretorio(pastaInterna.ToString(),excluiFolders);
                    }
                }
                ExcluiArquivos(Caminho);
                if(excluiFolders)
                    di.Delete();
            }
            catch (Exception er)
            {
            }
        }

        /// <summary>
        /// Takes the file's full name and deletes it through the string overload.
        /// </summary>
        public static bool ExcluiArquivo(System.IO.FileInfo arquivo)
        {
            return ExcluiArquivo(arquivo.FullName);
        }

        /// <summary>
        /// A file that does not exist counts as success. Returns false only when deletion throws.
        /// </summary>
        public static bool ExcluiArquivo(string path)
        {
            try
            {
                if (File.Exists(path))
                {
                    // File.Delete refuses read-only files, so the attributes are reset to Normal
                    // first.
                    File.SetAttributes(path, FileAttributes.Normal);
                    File.Delete(path);
                }
            }
            catch (Exception ex)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Deletes each listed file and ignores individual failures, so it always returns true.
        /// </summary>
        public static bool ExcluiArquivo(List<string> path)
        {
            foreach (string p in path)
            {
                try
                {
                    if (File.Exists(p))
                    {
                        File.SetAttributes(p, FileAttributes.Normal);
                        File.Delete(p);
                    }
                }
                catch (Exception ex)
                {
                }
            }
            return true;
        }

        /// <summary>
        /// Deletes only the files directly inside the folder, not those in subfolders. A missing
        /// folder does nothing, and failures on single files are skipped.
        /// </summary>
        public static void ExcluiArquivos(string pasta)
        {
            try
            {
                DirectoryInfo dir = new DirectoryInfo(pasta);
                if (!dir.Exists)
                    return;
                int nrArquivos = dir.GetFiles().Length;
                if (nrArquivos > 0)
                {
                    foreach (System.IO.FileInfo file in dir.GetFiles())
                    {
                        try
                        {
                            if (file.Exists)
                            {
                                File.SetAttributes(file.FullName, FileAttributes.Normal);
                                File.Delete(file.FullName);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Errors outside the per-file loop, such as an invalid path, are rethrown to the
                // caller.
                throw;
            }
        }

        /// <summary>
        /// Sends a GET to url and returns the body, narrowed to the text inside marker divs when
        /// they are present. Any network or HTTP error gives an empty string.
        /// </summary>
        public static string ConsumirServico(string url)
        {
            string retorno = string.Empty;
            try
            {
                string ini = "<div id=\"edit_item\">";
                string fim = "<div id=\"retorno\">";
                StringBuilder data = new StringBuilder();

                data.Append(url);
                string retornoPagamento = string.Empty;

                HttpWebRequest WebRequestObject = (HttpWebRequest)HttpWebRequest.Create(data.ToString());


                using (var ret = (HttpWebResponse)WebRequestObject.GetResponse())
                {
                    using (Stream str = ret.GetResponseStream())
                    {
                        // The body is decoded with Encoding.Default, the system's default code
                        // page on the .NET Framework.
                        StreamReader SR = new StreamReader(str, System.Text.Encoding.Default);
                        retornoPagamento = SR.ReadToEnd();
                        SR.Close();
                    }
                    ret.Close();
                }
                // Keeps the text from the end of the edit_item opening tag up to the next
                // "</div>". The search starts at index 1, so a marker at the very first character
                // is not found there.
                if (retornoPagamento.Contains(ini))
                {
                    try
                    {
                        int start = retornoPagamento.IndexOf(ini, 1);
                        start = start + ini.Length;
                        int end = retornoPagamento.IndexOf("</div>", start);
                        string _ret = retornoPagamento.Substring(start, end - start);
                        retornoPagamento = _ret;
                    }
                    catch (Exception)
                    {
                    }
                }
                // The retorno marker is then searched in what is left, which is the edit_item
                // content if that slice was taken. A nested div ends the slice at its own closing
                // tag.
                if (retornoPagamento.Contains(fim))
                {
                    try
                    {
                        int start = retornoPagamento.IndexOf(fim, 1);
                        start = start + fim.Length;
                        int end = retornoPagamento.IndexOf("</div>", start);
                        string _ret = retornoPagamento.Substring(start, end - start);
                        retornoPagamento = _ret;
                    }
                    catch (Exception)
                    {
                    }
                }
                retorno = retornoPagamento;
                return retorno;
            }
            catch (Exception)
            {
                retorno = string.Empty;
                return retorno;
            }
        }

        /// <summary>
        /// Abre o arquivo com o programa associado a ele. No Mono (Linux) Process.Start não abre um
        /// documento (recusa com "Access denied"): lá quem o abre é o xdg-open da área de trabalho.
        /// </summary>
        public static void AbrirArquivo(string arquivo)
        {
            // The path is wrapped in quotes so that a path with spaces reaches xdg-open as a
            // single argument. Errors from Process.Start reach the caller.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                System.Diagnostics.Process.Start("xdg-open", "\"" + arquivo + "\"");
            else System.Diagnostics.Process.Start(arquivo);
        }

        /// <summary>
        /// Calls the single-argument export below.
        /// </summary>
        public static string ExportDataTable(DataTable Dt, bool Open, bool isHtml)
        {

            return ExportDataTable(Dt);
        }

        /// <summary>
        /// Renders the table as HTML through ClsExportDataReports and writes it, replacing any
        /// previous file, to the path that object provides, using Encoding.Default. Returns that
        /// path. An empty table or any failure gives an empty string.
        /// </summary>
        public static string ExportDataTable(DataTable Dt)
        {
            if (Dt.Rows.Count == 0)
            {
                return string.Empty;
            }
            try
            {
                ClsExportDataReports exportar = new ClsExportDataReports();
                string path = exportar.CaminhoArquivo;
                if (File.Exists(path))
                    File.Delete(path);
                string resultado = string.Empty;
                resultado = exportar.GeraReportHTML("", "", null, Dt);
                File.WriteAllText(path.ToString(), resultado.ToString(), Encoding.Default);
                return path;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the InnerXml of the first element with that tag anywhere in the document, so
        /// child markup is included. No match or an error gives an empty string.
        /// </summary>
        public static string LerNodeInfoProt(XmlDocument pai, string element)
        {
            string retorno = string.Empty;
            try
            {
                XmlNodeList retInf;
                retInf = pai.GetElementsByTagName(element);
                if (retInf.Count > 0)
                {
                    retorno = retInf[0].InnerXml;
                }
                else
                {
                    retorno = "";
                }
            }
            catch (Exception)
            {
                retorno = string.Empty;
            }
            return retorno;
        }

        /// <summary>
        /// Returns the InnerText of the first descendant with that tag, searching the nodes in
        /// order. A node that is not an element makes the cast throw, which ends the search with an
        /// empty string.
        /// </summary>
        public static string LerNodeInfoProt(XmlNodeList pai, string element)
        {
            string retorno = string.Empty;
            try
            {
                foreach (XmlNode nd in pai)
                {
                    XmlElement el = (XmlElement)nd;
                    if (el.GetElementsByTagName(element)[0] != null)
                    {
                        retorno = el.GetElementsByTagName(element)[0].InnerText;
                        return retorno;
                    }
                }
            }
            catch (Exception)
            {
                retorno = string.Empty;
            }
            return retorno;
        }


        /// <summary>
        /// Searches in three stages: the node itself, then its direct children by name, then the
        /// descendants of each child. Each stage returns InnerText on its first match. Names are
        /// compared exactly, prefix included. A child that is not an element, such as a text node,
        /// makes the cast throw, which ends that stage and moves on to the next.
        /// </summary>
        public static string LerElementoXml(XmlNode node, string element)
        {
            string retorno = string.Empty;

            try
            {
                XmlElement theElement = (XmlElement)node;
                if (theElement.Name == element)
                    return theElement.InnerText;
            }
            catch (Exception)
            {
            }
            try
            {
                foreach (XmlNode nd in node.ChildNodes)
                {
                    XmlElement el = (XmlElement)nd;
                    if (el.Name == element)
                    {
                        retorno = el.InnerText;
                        return retorno;
                    }
                }
            }
            catch (Exception ex)
            {
                retorno = string.Empty;
            }
            try
            {
                foreach (XmlNode nd in node.ChildNodes)
                {
                    XmlElement el = (XmlElement)nd;
                    if (el.GetElementsByTagName(element)[0] != null)
                    {
                        retorno = el.GetElementsByTagName(element)[0].InnerText;
                        return retorno;
                    }
                }
            }
            catch (Exception ex)
            {
                retorno = string.Empty;
            }
            return retorno;
        }

        /// <summary>
        /// Uses the default offset of the two-argument overload.
        /// </summary>
        public static string ConvertDataUTC(DateTime data)
        {
            return ConvertDataUTC(data, string.Empty);
        }

        /// <summary>
        /// Writes the local date and time as given, followed by the offset text without converting
        /// the time. 14:05:09 gives "yyyy-MM-ddT14:05:09-03:00" when no offset is passed.
        /// </summary>
        public static string ConvertDataUTC(DateTime data, string gmt)
        {
            if (string.IsNullOrEmpty(gmt))
                gmt = "-03:00";
            return data.ToString("yyyy-MM-dd") + "T" + data.ToString("HH:mm:ss") + gmt;

        }

        /// <summary>
        /// Splits at 'T', reads the date part with the current culture and the time as exact
        /// HH:mm:ss. A "-hh:mm" offset is cut off and ignored, so "…T10:20:30-03:00" gives that
        /// date at 10:20:30. Text the split cannot handle, such as "Z", "+hh:mm" or fractional
        /// seconds, falls through to the next step.
        /// </summary>
        public static DateTime ConvertStringToDate(string dataUTC)
        {
            try
            {
                if (dataUTC.ToUpper().Contains("T"))
                {
                    string[] x = dataUTC.ToUpper().Split(new char[] { 'T' });

                    string dt = x[0];
                    string hr = x[1];

                    if (hr.Contains("-"))
                    {
                        x = hr.Split(new char[] { '-' });
                        hr = x[0];
                    }
                    DateTime _d = Convert.ToDateTime(dt);
                    DateTime _t = DateTime.ParseExact(hr, "HH:mm:ss", CultureInfo.InvariantCulture);
                    TimeSpan time = _t.TimeOfDay;
                    _d = _d.Add(time);
                    return _d;
                }
            }
            catch (Exception ex)
            {
            }
            try
            {
                // This fallback converts to UTC through DateTimeOffset. If that also fails, the
                // current time is returned.
                DateTime _d = DateTimeOffset.Parse(dataUTC).UtcDateTime;
                return _d;
            }
            catch (Exception)
            {
                return System.DateTime.Now;
            }
        }


        /// <summary>
        /// The 27 state abbreviations in alphabetical order, each paired with its numeric code as
        /// the id.
        /// </summary>
        public static List<DropValue> ListaUFs()
        {
            List<DropValue> UFs = new List<DropValue>();
            UFs.Add(new DropValue("AC", 12));
            UFs.Add(new DropValue("AL", 27));
            UFs.Add(new DropValue("AM", 13));
            UFs.Add(new DropValue("AP", 16));
            UFs.Add(new DropValue("BA", 29));
            UFs.Add(new DropValue("CE", 23));
            UFs.Add(new DropValue("DF", 53));
            UFs.Add(new DropValue("ES", 32));
            UFs.Add(new DropValue("GO", 52));
            UFs.Add(new DropValue("MA", 21));
            UFs.Add(new DropValue("MG", 31));
            UFs.Add(new DropValue("MS", 50));
            UFs.Add(new DropValue("MT", 51));
            UFs.Add(new DropValue("PA", 15));
            UFs.Add(new DropValue("PB", 25));
            UFs.Add(new DropValue("PE", 26));
            UFs.Add(new DropValue("PI", 22));
            UFs.Add(new DropValue("PR", 41));
            UFs.Add(new DropValue("RJ", 33));
            UFs.Add(new DropValue("RN", 24));
            UFs.Add(new DropValue("RO", 11));
            UFs.Add(new DropValue("RR", 14));
            UFs.Add(new DropValue("RS", 43));
            UFs.Add(new DropValue("SC", 42));
            UFs.Add(new DropValue("SE", 28));
            UFs.Add(new DropValue("SP", 35));
            UFs.Add(new DropValue("TO", 17));
            return UFs;
        }

        /// <summary>
        /// Lists the companies allowed for the current user with the user's own company first and
        /// the others after it in their original order. For ids [3, 5, 7] and Empresa 5, the order
        /// becomes [5, 3, 7]. A list of one entry is returned as is.
        /// </summary>
        public static List<DropValue> ListaFiliais()
        {
            UserDefinition user = Fn.User;
            List<DropValue> filiais = ListaFiliais(false);
            if (filiais.Count == 1)
                return filiais;
            List<DropValue> listEmpresa = new List<DropValue>();
            List<DropValue> listOutrasEmpresa = new List<DropValue>();
            foreach (DropValue filial in filiais)
            {
                if (Fn.CInt(filial.getId).Equals(user.Empresa))
                    listEmpresa.Add(filial);
                else
                    listOutrasEmpresa.Add(filial);
            }
            filiais = new List<DropValue>();
            foreach (DropValue filial in listEmpresa)
                filiais.Add(filial);
            foreach (DropValue filial in listOutrasEmpresa)
                filiais.Add(filial);
            return filiais;
        }

        //lista códigos de filiais permitidas pelo usuário
        //retorna apenas a filial selecionada, caso usuario não tenha permissão para ver todas as filiais
        public static List<DropValue> ListaFiliais(bool exibeTodas)
        {
            // Each entry reads "Codigo - Nome [CNPJ]" with Codigo as the id. exibeTodas lists
            // every company in User.Empresas. Otherwise, users without VerFiliais get only the
            // company matching User.Empresa.
            List<DropValue> retorno = new List<DropValue>();
            UserDefinition user = Fn.User;
            foreach (Peldedex.Business.Cadastros.Empresa Filial in User.Empresas)
            {
                DropValue dv = new DropValue(Filial.Codigo.ToString() + " - " + Filial.Nome + " [" + SetMask(Filial.cpfCnpj, MascaraCnpj) + "]", Filial.Codigo);
                if (!exibeTodas)
                {
                    if (!user.VerFiliais)
                    {
                        if (user.Empresa.Equals(Filial.Codigo))
                            retorno.Add(dv);
                    }
                    else
                        retorno.Add(dv);
                }
                else
                    retorno.Add(dv);
            }
            // If nothing was added, a single entry built from the user's own company number and
            // name is returned, so the list is never empty.
            if (retorno.Count == 0)
                retorno.Add(new DropValue(user.Empresa.ToString() + " - " + SetTexto(user.NomeEmpresa), SetTexto(user.NomeEmpresa)));
            return retorno;
        }

        //lista códigos de filiais permitidas pelo usuário
        public static List<DropValue> ListaFiliais(int Codigo)
        {
            // Lists every company in User.Empresas with the same text layout, whatever the user's
            // permissions.
            List<DropValue> retorno = new List<DropValue>();
            UserDefinition user = Fn.User;
            if (Codigo == 0)
                Codigo = user.Empresa;
            foreach (Peldedex.Business.Cadastros.Empresa Filial in User.Empresas)
            {
                DropValue dv = new DropValue(Filial.Codigo.ToString() + " - " + Filial.Nome + " [" + SetMask(Filial.cpfCnpj, MascaraCnpj) + "]", Filial.Codigo);
                retorno.Add(dv);
            }
            if (retorno.Count == 0)
                retorno.Add(new DropValue(user.Empresa.ToString() + " - " + SetTexto(user.NomeEmpresa), SetTexto(user.NomeEmpresa)));
            return retorno;
        }

        /// <summary>
        /// Normalises valor for the CLR type and picks a DbType. Text goes through SetTexto, and
        /// decimal, float and double are rounded to nine places as Decimal. int and long go through
        /// CInt as Int32, and DateTime keeps its value. Any other type is sent as String with the
        /// value untouched. The name gets an "@" prefix.
        /// </summary>
        public static DbParameter CriarParametro(Type tipo, string campo, object valor)
        {
            DbType dbType = DbType.String;
            if (tipo.ToString().Length > 0)
            {
                if (tipo.Equals(typeof(string)))
                {
                    valor = Fn.SetTexto(valor);
                    dbType = DbType.String;
                }
                if (tipo.Equals(typeof(decimal)))
                {
                    valor = Fn.CDec(valor, 9);
                    dbType = DbType.Decimal;
                }
                if (tipo.Equals(typeof(float)))
                {
                    valor = Fn.CDec(valor, 9);
                    dbType = DbType.Decimal;
                }
                if (tipo.Equals(typeof(double)))
                {
                    valor = Fn.CDec(valor, 9);
                    dbType = DbType.Decimal;
                }
                if (tipo.Equals(typeof(int)))
                {
                    valor = Fn.CInt(valor);
                    dbType = DbType.Int32;
                }
                if (tipo.Equals(typeof(int)))
                {
                    valor = Fn.CInt(valor);
                    dbType = DbType.Int32;
                }
                if (tipo.Equals(typeof(long)))
                {
                    valor = Fn.CInt(valor);
                    dbType = DbType.Int32;
                }
                if (tipo.Equals(typeof(DateTime)))
                {
                    dbType = DbType.DateTime;
                }
            }
            return CriarParametro("@" + campo, dbType, valor);
        }

        /// <summary>
        /// A new DalHelper is created from the current user's connection string on every call, so
        /// User must be set.
        /// </summary>
        public static DbParameter CriarParametro(string name, DbType type, object value)
        {
            DalHelper dal = new DalHelper(User.ConexaoDB);
            return dal.CriarParametro(name, type, value);
        }

        /// <summary>
        /// Loads the XML into a DataSet and returns its first table. XML with no table makes
        /// Tables[0] throw, and the method then returns an empty table.
        /// </summary>
        public static DataTable ExecuteDataTableFromXml(string xmlString)
        {
            try
            {
                var ds = new DataSet();
                var stream = new StringReader(xmlString);
                ds.ReadXml(stream);
                return ds.Tables[0];
            }
            catch (Exception)
            {
                return new DataTable();
            }
        }

        /// <summary>
        /// Returns the first row of the query result, or null when there are no rows or the command
        /// is empty.
        /// </summary>
        public static DataRow ExecuteDataRow(string Cmd)
        {
            if (string.IsNullOrEmpty(Cmd))
            {
                return null;
            }
            DataRow dtRow = null;
            DalHelper dal = new DalHelper(User.ConexaoDB);
            DataTable dt = dal.ExecuteDataTable(Cmd);
            if (dt.Rows.Count > 0)
                dtRow = dt.Rows[0];
            dal.Dispose();
            return dtRow;
        }

        /// <summary>
        /// Each call opens its own DalHelper from User.ConexaoDB and disposes it after reading. An
        /// empty command gives an empty table.
        /// </summary>
        public static DataTable ExecuteDataTable(string Cmd)
        {
            if (string.IsNullOrEmpty(Cmd))
            {
                return new DataTable();
            }
            DalHelper dal = new DalHelper(User.ConexaoDB);
            DataTable dt = dal.ExecuteDataTable(Cmd);
            dal.Dispose();
            return dt;
        }

        /// <summary>
        /// The parameters are attached to a text command before execution.
        /// </summary>
        public static DataTable ExecuteDataTable(string Cmd, params DbParameter[] parameters)
        {
            if (string.IsNullOrEmpty(Cmd))
            {
                return new DataTable();
            }
            DalHelper dal = new DalHelper(User.ConexaoDB);
            var cmd = dal.CriarComando(Cmd, CommandType.Text, parameters);
            DataTable dt = dal.ExecuteDataTable(cmd);
            dal.Dispose();
            return dt;
        }


        /// <summary>
        /// The list is copied to an array. An empty list uses the command without parameters, and a
        /// null list throws.
        /// </summary>
        public static DataTable ExecuteDataTable(string Cmd, List<DbParameter> parameters)
        {
            if (string.IsNullOrEmpty(Cmd))
            {
                return new DataTable();
            }
            DalHelper dal = new DalHelper(User.ConexaoDB);
            DbCommand cmd = null;
            DataTable dt;
            if (parameters.Count > 0)
            {
                var arr = new DbParameter[parameters.Count];
                for (int i = 0; i < parameters.Count; i++)
                    arr[i] = parameters[i];
                cmd = dal.CriarComando(Cmd, CommandType.Text, arr);
            }
            else
            {
                cmd = dal.CriarComando(Cmd, CommandType.Text);
            }
            dt = dal.ExecuteDataTable(cmd);
            dal.Dispose();
            return dt;
        }

        /// <summary>
        /// Passes a null parameter array, so the command runs without parameters.
        /// </summary>
        public static bool ExecuteCommand(string Cmd)
        {
            return ExecuteCommand(Cmd, null);
        }

        /// <summary>
        /// Returns false for an empty command or when ExecuteNonQuery gives a negative count. In
        /// that case an Erro is built from the exception DalHelper recorded.
        /// </summary>
        public static bool ExecuteCommand(string Cmd, params DbParameter[] parameters)
        {
            if (string.IsNullOrEmpty(Cmd))
            {
                return false;
            }
            DalHelper dal = new DalHelper(User.ConexaoDB);
            var cmd = dal.CriarComando(Cmd, CommandType.Text, parameters);
            int resultado = dal.ExecuteNonQuery(cmd);
            if (resultado < 0)
            {
                Erro erro = new Erro(dal.GetExcessao(), true, false);
                dal.Dispose();
                return false;
            }
            dal.Dispose();
            return true;
        }

        /// <summary>
        /// Recupera o Valor de um determinado campo em uma determinada consulta
        /// </summary>
        public static string GetData(string sql, string campo, bool IsNumber)
        {
            // Passes null parameters, so the plain query overload runs.
            return GetData(sql, campo, IsNumber, null);
        }

        public static string GetData(string sql, string campo) { return GetData(sql, campo, false); }

        /// <summary>
        /// Returns the named column of the first result row as text. No rows, a missing column, any
        /// error or an empty value all give "0" when IsNumber is set, and "" otherwise.
        /// </summary>
        public static string GetData(string sql, string campo, bool IsNumber, params DbParameter[] parameters)
        {
            try
            {
                string retorno = string.Empty;
                DalHelper dal = new DalHelper(User.ConexaoDB);

                if (parameters == null)
                    retorno = SetTexto(ExecuteDataTable(sql).Rows[0][campo]);
                else
                    retorno = SetTexto(ExecuteDataTable(sql, parameters).Rows[0][campo]);
                dal.Dispose();
                if (retorno.Length == 0)
                    return IsNumber ? "0" : "";
                return retorno;
            }
            catch (Exception)
            {
                return IsNumber ? "0" : "";
            }
        }
    }
}
