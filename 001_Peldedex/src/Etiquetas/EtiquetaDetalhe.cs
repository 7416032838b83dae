/*
 * Holds one label's data: its kind, code, barcode image, up to 39 text lines, sheet layout size
 * and print bookkeeping. It can be rebuilt from a DataRow by matching column names to property
 * names through reflection. Dates, flags, the barcode and the kind are then restored explicitly.
 * Barcodes are Code 128 B images of 300 by 150, generated from Codigo or from a given text and
 * cached in BarCode.
 */
using Peldedex.ClassesApoio;

namespace Peldedex.Etiquetas
{
    [System.Serializable]
    public class EtiquetaDetalhe : DataStruct
    {
        /// <summary>
        /// The numeric values matter because the DataRow constructor reads Tipo as an integer; for
        /// example "3" becomes EtiquetaProdutoTabela, so renumbering would misread stored rows.
        /// </summary>
        public enum Tipos
        {
            EtiquetaProduto = 0,
            EtiquetaChapa = 1,
            EtiquetaProdRevenda = 2,
            EtiquetaProdutoTabela = 3,
        }
        /// <summary>
        /// These defaults apply only to this constructor. The DataRow constructor does not chain
        /// here, so Width and Height stay 0 there, and nroLinhas and nroColunas are set only by
        /// matching columns.
        /// </summary>
        public EtiquetaDetalhe()
        {
            Tipo = Tipos.EtiquetaProduto;
            nroLinhas = 10;
            nroColunas = 3;
            Width = 66;
            Height = 25;
        }
        /// <summary>
        /// The row needs a Data column, since r["Data"] is read directly outside any try.
        /// </summary>
        public EtiquetaDetalhe(System.Data.DataRow r)
        {
            this.Checked = false;

            string s;
            // A column with no matching property makes GetProperty return null, and the resulting
            // exception is swallowed, which skips that column. Only string and integer properties
            // are set in this loop, with DBNull turned into null before conversion. Float, bool,
            // DateTime, Image and enum properties are left to the explicit steps below.
            foreach (System.Data.DataColumn item in r.Table.Columns)
            {
                try
                {
                    System.Reflection.PropertyInfo p = this.GetType().GetProperty(item.ColumnName);
                    object value = r[item.ColumnName] == System.DBNull.Value ? null : r[item.ColumnName];
                    object va = null;
                    if ((p.PropertyType == typeof(string)) || (p.PropertyType == typeof(string)))
                    {
                        va = Fn.SetTexto(value);
                        p.SetValue(this, va, null);
                    }

                    if ((p.PropertyType == typeof(int)) || (p.PropertyType == typeof(short)) || (p.PropertyType == typeof(int)) || (p.PropertyType == typeof(long)))
                    {
                        va = Fn.CInt(value);
                        p.SetValue(this, va, null);
                    }
                }
                catch (System.Exception)
                {
                }
            }

            Data = Fn.SetDateTime(r["Data"]);
            ImprimeUmaPorVez = Fn.GetInt(r, "ImprimeUmaPorVez") == 1;
            IsTermica = Fn.GetInt(r, "IsTermica") == 1;

            // The barcode is stored as text and re-rendered, so BarCode holds an image of that
            // text even when it differs from Codigo.
            s = Fn.GetString(r, "BarCode");
            if (s.Length > 0)
                BarCode = CriaBarCode(s);

            try
            {
                // If the text is empty or the conversion throws, Tipo keeps the enum default 0,
                // which is EtiquetaProduto.
                s = Fn.GetString(r, "Tipo");
                if (s.Length > 0)
                {
                    Tipo = (Tipos)Fn.CInt(s);
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// The key is built as: upper-cased user, "_", Data formatted as yyyyMMddHH:mm, "_", the
        /// upper-cased kind name, two underscores, then the thermal flag text. For example, kind
        /// EtiquetaChapa contributes "ETIQUETACHAPA". With minute precision, entries that share
        /// user, minute, kind and flag get the same ID.
        /// </summary>
        public string EtiquetaID
        {
            get
            {
                return Fn.SetTexto(Usuario).ToUpper() + "_" + Data.ToString("yyyyMMddHH:mm") + "_" + Tipo.ToString().ToUpper() + "_" + "_" + Fn.SetTexto(IsTermica);
            }
        }

        public bool Checked { get; set; }
        public System.DateTime Data { get; set; }
        public Tipos Tipo { get; set; }
        public System.Drawing.Image BarCode { get; set; }
        public int NroCopias { get; set; }
        public int Id { get; set; }
        public int CodUsuario { get; set; }
        public string Usuario { get; set; }
        public int Impresso { get; set; }
        public System.DateTime? DataImpressao { get; set; }
        public int nroLinhas { get; set; }
        public int nroColunas { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        public bool ImprimeUmaPorVez { get; set; }
        public bool IsTermica { get; set; }
        public string Codigo { get; set; }
        public string Descricao1 { get; set; }
        public string Descricao2 { get; set; }
        public string Descricao3 { get; set; }
        public string Descricao4 { get; set; }
        public string Descricao5 { get; set; }
        public string Descricao6 { get; set; }
        public string Descricao7 { get; set; }
        public string Descricao8 { get; set; }
        public string Descricao9 { get; set; }
        public string Descricao10 { get; set; }
        public string Descricao11 { get; set; }
        public string Descricao12 { get; set; }
        public string Descricao13 { get; set; }
        public string Descricao14 { get; set; }
        public string Descricao15 { get; set; }
        public string Descricao16 { get; set; }
        public string Descricao17 { get; set; }
        public string Descricao18 { get; set; }
        public string Descricao19 { get; set; }
        public string Descricao20 { get; set; }
        public string Descricao21 { get; set; }
        public string Descricao22 { get; set; }
        public string Descricao23 { get; set; }
        public string Descricao24 { get; set; }
        public string Descricao25 { get; set; }
        public string Descricao26 { get; set; }
        public string Descricao27 { get; set; }
        public string Descricao28 { get; set; }
        public string Descricao29 { get; set; }
        public string Descricao30 { get; set; }
        public string Descricao31 { get; set; }
        public string Descricao32 { get; set; }
        public string Descricao33 { get; set; }
        public string Descricao34 { get; set; }
        public string Descricao35 { get; set; }
        public string Descricao36 { get; set; }
        public string Descricao37 { get; set; }
        public string Descricao38 { get; set; }
        public string Descricao39 { get; set; }
        public string PosicaoAtual { get; set; }
        public string TotalEtiquetas { get; set; }

        /// <summary>
        /// Only Descricao1 to Descricao17 are checked, each through Length; Codigo and Descricao18
        /// onward never make a label count as non-empty.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                if (Descricao1.Length == 0 && Descricao2.Length == 0 && Descricao3.Length == 0 && Descricao4.Length == 0 && Descricao5.Length == 0 && Descricao6.Length == 0 && Descricao7.Length == 0 && Descricao8.Length == 0 && Descricao9.Length == 0 && Descricao10.Length == 0 && Descricao11.Length == 0 && Descricao12.Length == 0 && Descricao13.Length == 0 && Descricao14.Length == 0 && Descricao15.Length == 0 && Descricao16.Length == 0 && Descricao17.Length == 0)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Encodes Codigo as Code 128 B at 300 by 150, stores the image in BarCode and returns it.
        /// On any exception it returns null, and BarCode keeps its previous image because the
        /// assignment never happens.
        /// </summary>
        public System.Drawing.Image CriaBarCode()
        {
            try
            {
                int nWidth = 300;
                int nHeight = 150;
                BarCode = new NFeDllv2.Barcode.Barcode(Codigo, NFeDllv2.Barcode.TypeBarcode.CODE128B).Encode(NFeDllv2.Barcode.TypeBarcode.CODE128B, Codigo, nWidth, nHeight);
                return BarCode;
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Same encoding for an arbitrary value. It also overwrites BarCode, so the cached image
        /// may no longer match Codigo.
        /// </summary>
        public System.Drawing.Image CriaBarCode(string value)
        {
            try
            {
                int nWidth = 300;
                int nHeight = 150;
                BarCode = new NFeDllv2.Barcode.Barcode(value, NFeDllv2.Barcode.TypeBarcode.CODE128B).Encode(NFeDllv2.Barcode.TypeBarcode.CODE128B, value, nWidth, nHeight);
                return BarCode;
            }
            catch (System.Exception)
            {
                return null;
            }
        }
    }
}
