/*
 * Builds Brazilian NFe access keys (a 43-digit base plus a modulo-11 check digit), applies digit
 * masks, and converts loosely typed values (null, DBNull, strings) into text and numbers. It also
 * reads XML values, cleans and XML-escapes text, and wraps a few file and date operations. Most
 * helpers catch their own exceptions and return a fallback, such as an empty string, 0, false or
 * the original input. The only shared state is VbCrLf. Some helpers call each other: GerarChave
 * uses GetNumeric, Right and GeraDigito; SetMask uses RemoveChar; CInt and CDbl use SetValue;
 * AjustaTextos uses Left, Right and VbCrLf.
 */
using System;
using System.Data.OleDb;
using System.Xml;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Net.NetworkInformation;

namespace NFeDllv2.Apoio
{
    public static class Fn
    {
        /// <summary>
        /// Gera a chave da NFe
        /// </summary>
        public static string GerarChave(int nrUF, DateTime dtEmissao, int modNFe, int nrSerie, int nrNFe, string emitCnpj)
        {
            // The final key is 2 UF digits, yyMM, the CNPJ digits, 2 model digits, 3 series
            // digits, 9 number digits and the emission type. Values wider than their format are
            // not cut, so a number above 999999999 makes the key longer.
            string SCodUF = nrUF.ToString("00");
            string SAnoMes = dtEmissao.ToString("yyMM");
            string SModelo = modNFe.ToString("00");
            string SSerie = nrSerie.ToString("000");
            string SNro = nrNFe.ToString("000000000");
            // Only the digits of the CNPJ are kept; a null CNPJ throws here, because GetNumeric
            // calls Replace outside its try block.
            emitCnpj = GetNumeric(emitCnpj);

            // O Manual prevê que no terceiro digito é utilizado para identificar os tipos
            // de emissão
            // 1 – Normal;
            // 2 - Contingência FS;
            // 3 - Contingência SCAN;
            // 4 - Contingência DPEC;
            // 5 - Contingência FS-DA;
            string STipoEmis = "1";


            // Monta a primeira parte da chave sem o Cod. numerico
            string SBase1 = SCodUF + SAnoMes + emitCnpj + SModelo + SSerie + SNro + STipoEmis;

            // Monta o inicio da chave
            SBase1 = SCodUF + SAnoMes;
            // Monta a parte final da chave sem o Cod. Numerico
            string SBase2 = SCodUF + SAnoMes + emitCnpj + SModelo + SSerie + SNro;
            // Monta a chave totalmente
            SBase1 = SCodUF + SAnoMes + emitCnpj + SModelo + SSerie + SNro + STipoEmis;

            // A fresh seed on each call gives a different sequence, so Next() varies between
            // calls within the process.
            Random CodRandom = new Random(Guid.NewGuid().GetHashCode());
            // Next() is never negative and can have up to 10 digits. The "000000000" format pads
            // it to at least 9, and Right then keeps the last 8. For example, Next()=12345 gives
            // "000012345", and Right(...,8) returns "00012345".
            string SCod = CodRandom.Next().ToString("000000000");
            // The random code is appended after the full base (SBase1), and GeraDigito returns the
            // string with its check digit appended.
            SCod = Right("00000000" + SCod, 8);
            SBase2 = SBase1 + SCod;
            return GeraDigito(SBase2);
        }

        /// <summary>
        /// Gera o Digito de Verificação da NFe
        /// </summary>
        public static string GeraDigito(string Args)
        {
            // Modulo 11 with weights 2 to 9 applied from the rightmost digit. For example, for
            // "123": 3*2 + 2*3 + 1*4 = 16, 16 % 11 = 5, and 11 - 5 = 6, so the result is "1236".
            int i;
            int peso = 2;
            int calculo = 0;
            for (i = Args.Length; i > 0; i--)
            {
                // Any character that is not a digit throws a FormatException here, and it is not
                // caught.
                calculo += Convert.ToInt32(Args.Substring(i - 1, 1)) * peso;
                peso++;
                if (peso > 9)
                {
                    peso = 2;
                }
            }
            calculo = calculo % 11;
            // Remainders 0 and 1 both give check digit 0, so the digit is always a single
            // character from 0 to 9.
            if (calculo == 0 || calculo == 1)
            {
                calculo = 0;
            }
            else
            {
                calculo = 11 - calculo;
            }
            return Args + calculo.ToString();
        }

        /// <summary>
        /// Realiza a mascara de um campo numerico
        /// </summary>
        public static string SetMask(string obj, string Mascara)
        {
            // Counts the '#' slots in the mask, then fills them left to right with the input's
            // digits. For example, "12345678901" with "###.###.###-##" gives "123.456.789-01".
            try
            {
                // Only digits survive, so any existing punctuation in obj is dropped before the
                // mask is applied.
                string input = RemoveChar(obj);
                // Obter o tamanho da Mascara e determinar quantos digitos se vai utilizar no resultado
                int k = 0;
                for (int i = 0; i < Mascara.Length; i++)
                {
                    if (Mascara.Substring(i, 1) == "#") k++;
                }

                // Inicia o resultado
                string ret = string.Empty;

                // Se o numero de digitos sem mascara for menor que o tamanho da mascara completa o numero com zeros.
                if (input.Length < k) input = Right("000000000000000000000000000000" + input, k);

                int a = 0;
                if (input.Length == k)
                {
                    // Acrescenta a parte numerica na mascara
                    for (int i = 0; i < Mascara.Length; i++)
                    {
                        if (Mascara.Substring(i, 1) == "#")
                        {
                            ret += input.Substring(a, 1);
                            a++;
                        }
                        else
                        {
                            ret += Mascara.Substring(i, 1);
                        }
                    }
                }
                else
                {
                    // If there are more digits than slots, the mask is skipped and the bare digit
                    // string is returned.
                    ret = input;
                }
                return ret;
            }
            catch (Exception)
            {
                // Any failure, such as a null obj or null mask, returns obj unchanged.
                return obj;
            }
        }

        /// <summary>
        /// Realiza a mascara em um campo numérico
        /// </summary>
        public static string SetMask(string obj, string Mascara, bool FimInicio)
        {
            try
            {
                // When FimInicio is false, the call is passed to the left-to-right overload.
                if ((FimInicio == false)) return SetMask(obj, Mascara);

                string input = RemoveChar(obj);

                // Obter o tamanho da Mascara e determinar quantos digitos se vai utilizar no resultado
                int k = 0;
                for (int i = 0; i < Mascara.Length; i++)
                {
                    if (Mascara.Substring(i, 1) == "#") k++;
                }

                // Inicia o resultado
                string ret = string.Empty;

                // Se o numero de digitos sem mascara for menor que o tamanho da mascara completa o numero com zeros.
                if (input.Length < k) input = Right("000000000000000000000000000000" + input, k);

                // Walks the mask and the digits from their ends, prepending each character. Index
                // a starts at the last digit and moves left once per '#'.
                int a = input.Length - 1;
                if (input.Length == k)
                {
                    // Acrescenta a parte numerica na mascara
                    for (int i = Mascara.Length - 1; i >= 0; i--)
                    {
                        if (Mascara.Substring(i, 1) == "#")
                        {
                            ret = input.Substring(a, 1) + ret;
                            a -= 1;
                        }
                        else
                        {
                            ret = Mascara.Substring(i, 1) + ret;
                        }
                    }
                }
                else
                {
                    // As in the other overload, input longer than the slot count is returned
                    // unmasked.
                    ret = input;
                }
                return ret;
            }
            catch (Exception)
            {
                return obj;
            }
        }

        /// <summary>
        /// Retorna a quantidade de dados em uma String
        /// </summary>
        public static string[] Split(string Texto, string Delimitador)
        {
            // Only the delimiter is lowercased, not the text. Matching stays case-sensitive, so
            // the delimiter "AND" splits only on "and". Empty entries are kept.
            string[] pSeparator = new string[] { Delimitador.ToLower() };
            string[] Valores = Texto.Split(pSeparator, StringSplitOptions.None);
            return Valores;
        }

        /// <summary>
        /// Extrai uma String com o tamanho informado
        /// </summary>
        public static string Mid(object obj, int nroChar)
        {
            try
            {
                // SetTexto turns null and DBNull into an empty string, which is returned directly.
                string Texto = SetTexto(obj);
                if (Texto == string.Empty)
                {
                    return string.Empty;
                }

                // nroChar is clamped to the text length. A negative value makes Substring throw,
                // and that case goes to the catch.
                if (nroChar > Texto.Length)
                {
                    return Texto;
                }
                return Texto.Substring(0, nroChar);
            }
            catch (Exception ex)
            {
                // Errors are shown in a message box and the original value's ToString() is
                // returned.
                MessageBox.Show(ex.Message);
                return obj.ToString();
            }
        }

        /// <summary>
        /// Lê um nodo de um Xml Node
        /// </summary>
        public static string LerNodeInfoProt(XmlNodeList pai, string element)
        {
            string Ret = string.Empty;
            try
            {
                // Searches each node in order and returns the inner text of the first descendant
                // with the given tag. Casting a node that is not an element throws, and the catch
                // turns that into an empty string.
                foreach (XmlNode node in pai)
                {
                    XmlElement elem1 = (XmlElement)node;
                    // The XmlNodeList indexer returns null when nothing matches, so a node without
                    // the tag is skipped.
                    if (elem1.GetElementsByTagName(element)[0] != null)
                    {
                        Ret = elem1.GetElementsByTagName(element)[0].InnerText;
                        return Ret;
                    }
                }
            }
            catch (Exception)
            {
                Ret = string.Empty;
            }
            return Ret;
        }

        /// <summary>
        /// Retorna a valor de um atributo
        /// </summary>
        public static string GetAtributeValue(XmlNodeList elem, string nome)
        {
            try
            {
                // Only the first node of the list is examined. A null or empty list, or a first
                // node that is not an element, leads to the catch and an empty string.
                XmlElement node = elem[0] as XmlElement;
                for (int i = 0; i < node.Attributes.Count; i++)
                {
                    // Attribute names are compared case-insensitively after lowercasing both
                    // sides.
                    if (node.Attributes[i].Name.ToLower() == nome.ToLower()) return node.Attributes[i].Value;
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
            return string.Empty;
        }

        /// <summary>
        /// Extrai uma String da Direita
        /// </summary>
        public static string Right(string Texto, int Posicao)
        {
            // A null Texto is not equal to string.Empty, so it throws at Texto.Length below.
            if (Texto == string.Empty)
            {
                return string.Empty;
            }
            // Asking for more characters than exist returns the whole string. A negative Posicao
            // makes Substring throw.
            Posicao = Posicao > Texto.Length ? Texto.Length : Posicao;
            return Texto.Substring((Texto.Length - Posicao), Posicao);
        }

        /// <summary>
        /// Extrai uma String da Esquerda
        /// </summary>
        public static string Left(string Texto, int Posicao)
        {
            // Unlike Right, Left treats null as empty.
            if (Texto == null) return string.Empty;
            if (Texto == string.Empty)
            {
                return string.Empty;
            }
            Posicao = Posicao > Texto.Length ? Texto.Length : Posicao;
            return Texto.Substring(0, Posicao);
        }

        /// <summary>
        /// Recebe um valor e retorna uma string, caso o valor seja nulo a string sai em branco
        /// </summary>
        public static string SetTexto(this object row)
        {
            // Extension method. DBNull is folded into null so both produce an empty string.
            if (row is DBNull)
            {
                row = null;
            }
            if (row == null)
            {
                return string.Empty;
            }
            else
            {
                return row.ToString();
            }
        }

        public static double SetValue(object row)
        {
            try
            {
                return (Convert.ToDouble(row));
            }
            catch (Exception)
            {
                try
                {
                    if (row is DBNull)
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
                    if (row is null)
                    {
                        return 0;
                    }
                    return (Convert.ToDouble(row.ToString()));
                }
                catch (Exception)
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Convert.ToInt32(double) rounds to the nearest integer, and exact halves go to the even
        /// value: 2.5 becomes 2 and 3.5 becomes 4. Null, DBNull and unparsable input give 0 through
        /// SetValue.
        /// </summary>
        public static int CInt(this object row)
        {
            return Convert.ToInt32(Fn.SetValue(row));
        }

        /// <summary>
        /// Recebe um Valor e retorna um Decimal, os dados nulos são retornados 0.00 como valor padrao
        /// </summary>
        public static decimal CDec(object row)
        {
            // Rounds to 2 decimals by formatting with "N2" and parsing the text back. For example,
            // 1234.567 becomes "1,234.57" under a culture that uses comma grouping, and then
            // 1234.57. The group separator is accepted on the way back.
            decimal Rt;
            try
            {
                Rt = Convert.ToDecimal(row);
                return Convert.ToDecimal(Rt.ToString("N2"));
            }
            catch (Exception)
            {
                try
                {
                    // The fallback only maps DBNull, null and empty text to 0. Other values are
                    // converted again, and if that fails they also return 0.
                    if (row is DBNull)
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
                    if (row is null)
                    {
                        return 0;
                    }
                    
                    Rt = Convert.ToDecimal(row);
                    return Convert.ToDecimal(Rt.ToString("N2"));
                }
                catch (Exception)
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Recebe um Valor e retorna um Decimal, os dados nulos são retornados 0.00 como valor padrao
        /// </summary>
        public static decimal CDec(object row, int nCasas)
        {
            /*Tipos de formatações:
            C - formato de moeda
            D - formato dígitos
            E - formato exponencial
            F - ponto fixo
            G - geral
            N - formatação de número
            P - porcentagem
            X - hexadecimal*/
            string fmt = "N" + nCasas;
            // The same round-trip as CDec(row), but to nCasas decimals through the "N" format.
            decimal Rt;
            try
            {
                Rt = Convert.ToDecimal(row);
                return Convert.ToDecimal(Rt.ToString(fmt));
            }
            catch (Exception)
            {
                try
                {
                    if (row is DBNull)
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
                    if (row is null)
                    {
                        return 0;
                    }

                    Rt = Convert.ToDecimal(row);
                    return Convert.ToDecimal(Rt.ToString(fmt));
                }
                catch (Exception)
                {
                    return 0;
                }
            }
        }

        public static double CDbl(object row)
        {
            // Rounds to 2 decimals through a culture-formatted "N2" string, the same way as CDec.
            // Unparsable input becomes 0.
            return Convert.ToDouble(Fn.SetValue(row).ToString("N2"));
        }

        public static string GetXMLAsString(XmlDocument myxml)
        {
            // Serializes the document through an XmlTextWriter into a StringWriter, and returns
            // the StringWriter's contents.
            System.IO.StringWriter sw = new System.IO.StringWriter();
            XmlTextWriter xw = new XmlTextWriter(sw);
            myxml.WriteTo(xw);
            String XmlStr = sw.ToString();
            return XmlStr;
        }

        /// <summary>
        /// Remove todos os caracteres diferentes de numérico da String
        /// </summary>
        public static string RemoveLetras(string Texto)
        {
            StringBuilder RETORNA = new StringBuilder();
            // An empty string returns at once, but a null Texto throws here, and that exception is
            // not caught.
            if (Texto.Length == 0) return string.Empty;
            for (int count = 0; !(count > Texto.Length - 1); count++)
            {
                // isNumeric parses each single character with int.Parse, so only the digits 0 to 9
                // are kept. Signs, spaces and separators are dropped.
                if (isNumeric(Texto.Substring(count, 1)))
                {
                    RETORNA.Append(Texto.Substring(count, 1));
                }
            }
            return RETORNA.ToString();
        }

        /// <summary>
        /// Remove os caracteres de mascara
        /// </summary>
        public static string RemoveChar(this string texto)
        {
            // Extension method with the same digit-only filter as RemoveLetras. SetMask uses it,
            // and a null texto throws at texto.Length.
            StringBuilder Ret = new StringBuilder();
            for (int i = 0; i < texto.Length; i++)
            {
                string sa = texto.Substring(i, 1);
                if (isNumeric(sa)) Ret.Append(sa);
            }
            return Ret.ToString();
        }

        /// <summary>
        /// Remove os acentos caracteres especiais da String
        /// </summary>
        public static string removeAcentos(string Texto)
        {
            string Retorna = null;
            try
            {
                // Characters map by position in the two strings; the loop runs over comAcentos
                // only, so the extra trailing characters of semAcentos are never used. Accented
                // vowels and Ç become plain letters, $ stays $, and ! # ¨ * @ become '_'.
                string comAcentos = "ÄÅÁÂÀÃäáâàãÉÊËÈéêëèÍÎÏÌíîïìÖÓÔÒÕöóôòõÜÚÛüúûùÇç$!#¨*@";
                string semAcentos  = "AAAAAAaaaaaEEEEeeeeIIIIiiiiOOOOOoooooUUUuuuuCc$__________";
                int i = 0;
                for (i = 0; i <= comAcentos.Length - 1; i++)
                {
                    Texto = Texto.Replace(comAcentos[i].ToString(), semAcentos[i].ToString());
                }
                Texto = Texto.Trim();
                Texto = Texto.Replace('<', '<').Replace('>', '>');
                Texto = Texto.Replace('&', '&').Replace('\'', '\'');
                // Double quotes are removed outright rather than escaped.
                Texto = Texto.Replace("\"", "");
                // & is escaped first so the &lt;, &gt; and &#39; added next are not escaped again.
                // For example, "Ação & <b>" becomes "Acao &amp; &lt;b&gt;".
                Texto = Texto.Replace("&", "&amp;")
                .Replace("<", "&lt;")
                .Replace(">", "&gt;")
                .Replace("'", "&#39;");
                Retorna = Texto;
            }
            catch (Exception)
            {
                // A null Texto throws at Replace and is returned as null.
                return Texto;
            }
            return Retorna;
        }

        /// <summary>
        /// Verifica se é numérico
        /// </summary>
        public static bool isNumeric(object Str)
        {
            try
            {
                if (Str is null)
                {
                    return false;
                }
                // int.Parse uses the current culture and accepts surrounding whitespace and a
                // leading sign in longer strings. Values outside the int range return false.
                string Compare = Convert.ToString(Str);
                int Nro = int.Parse(Compare);
                return true;
            }
            catch
            {
                return false;
            }
        }
        
        /// <summary>
        /// Valida se o arquivo está em uso
        /// </summary>
        public static bool FileInUse(string file)
        {
            bool Ret = false;
            try
            {
                // The file counts as in use when it cannot be opened for reading while sharing
                // read access. Any exception returns true, including a missing file or an invalid
                // path.
                using (FileStream MyStr = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    MyStr.Close();
                }
            }
            catch
            {
                Ret = true;
            }
            return Ret;
        }

        /// <summary>
        /// This is a mutable public static field, and AjustaTextos replaces its value in text with
        /// "|".
        /// </summary>
        public static string VbCrLf = Environment.NewLine.ToString();

        private static bool IsNumeric(string s)
        {
            float output;
            // Used by GetNumeric on single characters, where float.TryParse in effect accepts only
            // digits.
            return float.TryParse(s, out output);
        }

        public static string GetNumeric(string texto)
        {
            // The common separators are stripped first, and then any remaining non-digit is
            // dropped by IsNumeric. For example, "12.345.678/0001-90" becomes "12345678000190".
            // These Replace calls are outside the try, so null input throws.
            texto = texto.Replace("-", string.Empty).Replace(".", string.Empty).Replace(",", string.Empty);
            texto = texto.Replace(" ", string.Empty).Replace("/", string.Empty).Replace(@"\", string.Empty).Replace("_", string.Empty).Trim();
            texto = texto.Replace("(", string.Empty).Replace(")", string.Empty).Trim();

            try
            {
                string ret = string.Empty;
                for (int i = 0; i < texto.Length; i++)
                {
                    string busca = texto[i].ToString();
                    if (IsNumeric(busca)) ret += busca;
                }
                return ret;
            }
            catch (Exception)
            {
                return texto;
            }
        }

        public static string AjustaTextos(string Texto)
        {
            // Keeps the full length; a null Texto throws here, before the inner try.
            return AjustaTextos(Texto, Texto.Length);
        }
        
        public static string AjustaTextos(string Texto, int Lenght)
        {
        try
        {
            // Trims the text and replaces each newline with "|", so the result is one line, then
            // cuts it to Lenght characters. For example, "Rua A" + newline + "Sala 2" with Lenght
            // 8 gives "Rua A|Sa".
            Texto = Texto.Trim();
            Texto = Texto.Replace(VbCrLf, "|");
            if (Right(Texto, 1) == " ") Texto = Left(Texto, Texto.Length - 1);
            if (Left(Texto, 1) == " ") Texto = Right(Texto, Texto.Length - 1);
            // Lenght is capped at the text length so Left never overruns. A negative Lenght makes
            // Left throw, and the catch returns an empty string.
            if (Texto.Length < Lenght) Lenght = Texto.Length;
            Texto = Left(Texto, Lenght);
            return Texto;
            }
        catch (Exception)
            {
                return string.Empty;
            }
        }

        public static string ExtrairNomeArq(string pPastaArq, string pFinalArq)
        {
            // Takes the file name from the path and cuts off as many trailing characters as
            // pFinalArq has, without checking that the name actually ends with it. For example,
            // "...\\123-nfe.xml" with "-nfe.xml" gives "123".
            FileInfo vFinfo = new FileInfo(pPastaArq);
            string vRetorno = vFinfo.Name;
            return vRetorno.Substring(0, (vRetorno.Length - pFinalArq.Length));
        }

        public static bool DeletarArquivo(string path)
        {
            try
            {
                // A null or empty path returns false. A path that does not exist returns true,
                // since nothing is left to delete.
                if (string.IsNullOrEmpty(path)) return false;
                if (File.Exists(path))
                {
                    // Setting the attributes to Normal clears read-only, so such files can be
                    // deleted too. Any IO or permission error returns false.
                    File.SetAttributes(path, FileAttributes.Normal);
                    File.Delete(path);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public static DateTime getDateTime(string value)
        {
            // Null or empty input returns DateTime.MinValue.
            if (string.IsNullOrEmpty(value))
            {
                return DateTime.MinValue;
            }
            else
            {
                // Reads fixed positions of "yyyy-MM-dd", with an optional "THH:mm:ss" after it.
                // Anything beyond the seconds, such as a time-zone offset, is ignored, and strings
                // shorter than the positions throw.
                short ano = Convert.ToInt16(value.Substring(0, 4));
                short mes = Convert.ToInt16(value.Substring(5, 2));
                short dia = Convert.ToInt16(value.Substring(8, 2));
                // The time is read only when both 'T' and ':' are present; otherwise midnight of
                // that date is returned.
                if (value.Contains("T") && value.Contains(":"))
                {
                    short hora = Convert.ToInt16(value.Substring(11, 2));
                    short min = Convert.ToInt16(value.Substring(14, 2));
                    short seg = Convert.ToInt16(value.Substring(17, 2));
                    return new DateTime(ano, mes, dia, hora, min, seg);
                }
                else return new DateTime(ano, mes, dia);
            }
        }
    }
}
