using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Peldedex.ClassesApoio
{
    /// <summary>
    /// AES-256-CBC with PKCS7 padding; key and IV are the first 48 bytes derived from the key text
    /// (Rfc2898, salt "PeldedexSalt", 1000 iterations). The cipher text travels as Base64.
    /// </summary>
    public static class RijndaelManagedEncryption
    {
        private static byte[] Transforma(byte[] dados, string key, bool encrypt)
        {
            using (Rfc2898DeriveBytes derive = new Rfc2898DeriveBytes(key, Encoding.ASCII.GetBytes("PeldedexSalt"), 1000))
            using (RijndaelManaged aes = new RijndaelManaged { KeySize = 256, BlockSize = 128, Mode = CipherMode.CBC, Padding = PaddingMode.PKCS7 })
            {
                byte[] bytes = derive.GetBytes(48);
                aes.Key = bytes.Take(32).ToArray();
                aes.IV = bytes.Skip(32).ToArray();
                using (ICryptoTransform t = encrypt ? aes.CreateEncryptor() : aes.CreateDecryptor())
                    return t.TransformFinalBlock(dados, 0, dados.Length);
            }
        }

        public static string EncryptRijndael(string text, string key)
        {
            return Convert.ToBase64String(Transforma(Encoding.UTF8.GetBytes(text), key, true));
        }

        public static string DecryptRijndael(string cipher, string key)
        {
            return Encoding.UTF8.GetString(Transforma(Convert.FromBase64String(cipher), key, false));
        }
    }
}
