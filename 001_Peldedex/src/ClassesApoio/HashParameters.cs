/*
 * Keeps an ordered list of key/value pairs, with keys matched ignoring case, and turns it into an
 * opaque string and back. CreateParams copies the pairs into a list, serializes it to JSON with
 * Newtonsoft, encrypts that with RijndaelManagedEncryption under a salt and URL-encodes the
 * result. ReadParams reverses these steps and re-adds each pair through Add. When no salt is
 * passed, both sides use the current user's ID or, failing that, a fixed default key, so a string
 * reads back only under the same salt. An action is stored under the key "ac" as the integer value
 * of Acoes, and on the read side any failure yields an empty set instead of an exception.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Text.RegularExpressions;

namespace Peldedex.ClassesApoio
{
    //Parametros que Antes Passavam pelo QueryString
       
    public class HashParameters
    {

        /// <summary>
        /// Add and Update match keys ignoring case, so pairs added through Add hold at most one
        /// entry per key; the int indexer writes positions directly.
        /// </summary>
        private List<HashParametersKey> arr = null;

        public HashParameters()
        {
            arr = new List<HashParametersKey>();
        }

        public HashParameters(Acoes acao)
        {
            arr = new List<HashParametersKey>();
            Add(acao);
        }

        /// <summary>
        /// The id is added before the action, so the serialized array lists "id" first and "ac"
        /// second.
        /// </summary>
        public HashParameters(Acoes acao , int codigo )
        {
            arr = new List<HashParametersKey>();
            Add("id",codigo.ToString());
            Add(acao);
        }

        public HashParameters(string key , string val)
        {
            arr = new List<HashParametersKey>();
            Add(key, val);
        }

        public HashParameters(HashParametersKey[] parametros)
        {
            arr = new List<HashParametersKey>();
            foreach (HashParametersKey x in parametros) Add(x);
        }

        /// <summary>
        /// Each DropValue becomes a pair keyed by getName with getId as value; a repeated name
        /// replaces the earlier pair.
        /// </summary>
        public HashParameters(DropValue[] parametros)
        {
            arr = new List<HashParametersKey>();
            foreach (DropValue x in parametros) Add(x.getName, x.getId);
        }

        public void Add(string key , string valor)
        {
            HashParametersKey x = new HashParametersKey(key, valor);
            Add(x);
        }

        public void Add(string key, bool valor)
        {
            int i = Fn.CInt(valor);

            HashParametersKey x = new HashParametersKey(key, i.ToString());
            Add(x);
        }

        public void Add(string key , int valor)
        {
            HashParametersKey x = new HashParametersKey(key, valor.ToString());
            Add(x);
        }

        public void Add(Acoes acao)
        {
            HashParametersKey par = SetAcao(acao);
            Add(par);
        }

        /// <summary>
        /// Only replaces an existing entry: an unknown key, or a null or empty one, leaves the list
        /// unchanged.
        /// </summary>
        public void Update(HashParametersKey parametro)
        {
            if (arr == null) arr = new List<HashParametersKey>();
            if (String.IsNullOrEmpty(parametro.Key)) return;

            int i = arr.FindIndex(c => c.Key.ToLower().Equals(parametro.Key.ToLower()));
            if (i == -1) return;
            arr[i] = parametro;

        }

        /// <summary>
        /// Works as an upsert. Add("ID","5") after Add("id","3") overwrites that entry in its
        /// position, and the new casing "ID" is kept. Null or empty keys are dropped silently.
        /// </summary>
        public void Add(HashParametersKey parametro)
        {
            if (arr == null) arr = new List<HashParametersKey>();
            if (String.IsNullOrEmpty(parametro.Key)) return;

            int i = arr.FindIndex(c => c.Key.ToLower().Equals(parametro.Key.ToLower()));
            if ( i == -1 ) arr.Add(parametro);
            else arr[i] = parametro;

        }

        /// <summary>
        /// Yields from the live list, so adding pairs while a caller is still enumerating makes the
        /// List enumerator throw.
        /// </summary>
        public IEnumerable<HashParametersKey> Parametros
        {
            get
            {
                if (arr == null) arr = new List<HashParametersKey>();
                foreach (HashParametersKey c in arr)
                {
                    yield return c;
                }
            }
        }

        public HashParametersKey this [ int index]
        {

            get
            {
                return arr[index];
            }

            set
            {
                arr[index] = value;
            }

        }

        /// <summary>
        /// The getter returns null for an absent key. The setter replaces every match and never
        /// appends, so setting an absent key does nothing.
        /// </summary>
        public HashParametersKey this[string key]
        {

            get
            {
                for(int i = 0 ; i < arr.Count ; i ++ )
                {
                    if (arr[i].Key.ToLower().Equals(key.ToLower())) return arr[i];
                }
                return null;
            }

            set
            {
                for(int i = 0 ; i < arr.Count ; i ++ )
                {
                    if (arr[i].Key.ToLower().Equals(key.ToLower())) arr[i] = value;
                }
            }

        }

        /// <summary>
        /// Returns the first match, with an empty string in place of a missing key or a null value,
        /// so callers can read Length without a null check.
        /// </summary>
        public string GetValue(string key)
        {

            string val = string.Empty;

            for (int i = 0; i < arr.Count; i++)
            {
                if (arr[i].Key.ToLower().Equals(key.ToLower()))
                {
                    val = arr[i].Val;
                    break;
                }
            }

            if (String.IsNullOrEmpty(val)) val = string.Empty;
            return val;
        }

        public bool KeyExist(string key)
        {

            for (int i = 0; i < arr.Count; i++)
            {
                if (arr[i].Key.ToLower().Equals(key.ToLower())) return true;
            }
            return false;
        }

        /// <summary>
        /// A value of 0 gives None, and any other integer is cast as it is. "3" gives Visualizar,
        /// and "9" gives an Acoes value that names no member.
        /// </summary>
        public Acoes GetAcao()
        {
            try
            {
                Acoes ret = Acoes.None;
                int acao = Fn.CInt(GetValue("ac"));
                if (acao != 0) ret = (Acoes)acao;
                return ret;
            }
            catch (Exception)
            {
                return Acoes.None;
            }
            
        }

        /// <summary>
        /// Members take the implicit values 0 to 5, which is what SetAcao writes and GetAcao reads,
        /// so reordering or inserting members changes the meaning of strings already issued.
        /// </summary>
        public enum Acoes
        {
            None,
            CriarNovo,
            Editar,
            Visualizar,
            Excluir,
            VisualizarLista
        }

        public static string CreateParams( HashParameters hash )
        {
            return CreateParams(hash, string.Empty);
        }

        public static string CreateParams(HashParameters hash , String salt )
        {
            
            List<HashParametersKey> list = new List<HashParametersKey>();
            // Copying into a List makes the JSON an array of objects with Key and Val properties,
            // which is the shape ReadParams deserializes.
            foreach (HashParametersKey x in hash.Parametros) list.Add(x);

            string r = JsonConvert.SerializeObject(list, Newtonsoft.Json.Formatting.None);
            try
            {
                // Any exception from Fn.GetUser() is swallowed, so an unavailable user falls
                // through to the default key.
                if (String.IsNullOrEmpty(salt)) salt = Fn.GetUser().ID;
            }
            catch (Exception)
            {
            }
            if (string.IsNullOrEmpty(salt)) salt = "CHAVE_PADRAO_PLACEHOLDER";

            string r2 = RijndaelManagedEncryption.EncryptRijndael(r , salt);
            r2 = Fn.UrlEncode(r2);

            return r2;
            
        }

        /// <summary>
        /// Delegates with an empty salt, so the key is resolved as in CreateParams(hash).
        /// </summary>
        public static HashParameters ReadParams(string hash)
        {

            try
            {
                return ReadParams(hash, string.Empty);
            }
            catch (Exception)
            {
                return new HashParameters();
            }
        }

        /// <summary>
        /// The salt must resolve to the same key that created the string, or decryption fails and
        /// an empty set is returned.
        /// </summary>
        public static HashParameters ReadParams( string hash , String salt )
        {

            try
            {

                try
                {
                    if (String.IsNullOrEmpty(salt)) salt = Fn.GetUser().ID;
                }
                catch (Exception)
                {

                }
                
                if (string.IsNullOrEmpty(salt)) salt = "CHAVE_PADRAO_PLACEHOLDER";

                // URL-decoding comes first, so the "GUID" removal and the decryption see the raw
                // encrypted text.
                hash = Fn.UrlDecode(hash);
                hash = Regex.Replace(hash, "GUID" , string.Empty , RegexOptions.IgnoreCase);

                string ret = RijndaelManagedEncryption.DecryptRijndael(hash.ToString(), salt);
                List<HashParametersKey> list = new List<HashParametersKey>();
                
                try
                {
                    // Malformed JSON leaves the empty list, and a JSON "null" yields null, which
                    // the next line replaces.
                    list = JsonConvert.DeserializeObject<List<HashParametersKey>>(ret);
                }
                catch (Exception)
                {

                }
                if (list == null) list = new List<HashParametersKey>();

                HashParameters r = new HashParameters();
                // Re-adding through Add collapses duplicate keys in the payload to the last one
                // and drops empty keys.
                foreach (HashParametersKey x in list) r.Add(x);
                
                return r;

            }
            catch (Exception)
            {
                return new HashParameters();
            }

        }

        /// <summary>
        /// Shared by Add(Acoes) and the action constructors. Editar, for example, becomes the pair
        /// "ac" = "2".
        /// </summary>
        public static HashParametersKey SetAcao(Acoes acao)
        {
            HashParametersKey r = new HashParametersKey();
            r.Key = "ac";
            r.Val = Convert.ToInt32(acao).ToString();
            return r;
        }

        /// <summary>
        /// Unlike the instance GetAcao, this one has no exception handling and casts any integer,
        /// including 0 to None.
        /// </summary>
        public static Acoes GetAcao( string acao )
        {
            return (Acoes)Fn.CInt(acao);
        }

        /// <summary>
        /// Looks up by the given pair's Key only and ignores its Val; there is no setter.
        /// </summary>
        public HashParametersKey this[HashParametersKey parametro]
        {
            get
            {
                for (int i = 0; i < arr.Count; i++)
                {
                    if (arr[i].Key.ToLower().Equals(parametro.Key.ToLower())) return arr[i];
                }
                return null;
            }
        }

        /// <summary>
        /// Uses the user ID as key when available, else the fixed default key, resolving it the
        /// same way ReadParams(string) does.
        /// </summary>
        public override string ToString()
        {
            return CreateParams(this);
        }
    }

    /// <summary>
    /// Equals compares only Key, upper-cased after Fn.SetTexto, so two pairs with the same key and
    /// different values are equal.
    /// </summary>
    [Serializable()]
    public class HashParametersKey
    {

        public HashParametersKey() { }

        public HashParametersKey(string key)
        {
            this.Key = key;
            this.Val = string.Empty;
        }

        public HashParametersKey(string key, string value)
        {
            this.Key = key;
            this.Val = value;
        }

        public string Key { get; set; }

        public string Val { get; set; }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {

            if (obj == null)
            {
                return false;
            }
            else
            {
                if (obj is HashParametersKey)
                {
                    string E1 = Fn.SetTexto(this.Key).ToUpper();
                    string E2 = Fn.SetTexto(((HashParametersKey)obj).Key).ToUpper();
                    return E1.Equals(E2);

                }
                else
                {
                    return false;
                }

            }

        }

        /// <summary>
        /// A null Key or Val is replaced on the object itself, so calling ToString changes the
        /// instance. Key "id" with value "ab" prints "ID = AB".
        /// </summary>
        public override string ToString()
        {

            if (string.IsNullOrEmpty(Key)) Key = string.Empty;
            if (string.IsNullOrEmpty(Val)) Val = string.Empty;
            return Key.ToUpper() + " = " + Val.ToUpper();
        }

    }
}
