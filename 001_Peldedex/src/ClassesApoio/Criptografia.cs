/*
 * Encrypts and decrypts stored passwords with RijndaelManagedEncryption under one fixed key. Null
 * or empty input returns empty in both directions, so an empty value never reaches the cipher or
 * the Base64 decode.
 */
namespace Peldedex.ClassesApoio
{
    /// <summary>
    /// Password cipher behind Fn.Criptografa/DesCriptografa: RijndaelManagedEncryption with the
    /// program's default key.
    /// </summary>
    public static class Criptografia
    {
        public static string criptografaSenha(string senha)
        {
            return string.IsNullOrEmpty(senha) ? string.Empty : RijndaelManagedEncryption.EncryptRijndael(senha, "CHAVE_PADRAO_PLACEHOLDER");
        }

        public static string descriptografaSenha(string senha)
        {
            return string.IsNullOrEmpty(senha) ? string.Empty : RijndaelManagedEncryption.DecryptRijndael(senha, "CHAVE_PADRAO_PLACEHOLDER");
        }
    }
}
