// Stand-in for SEFAZ (the Brazilian tax authority): its database of authorized documents, lots,
// events, voided ranges and DFe distribution, kept as JSON in $SEFAZ_DATA (default .run/sefaz),
// plus the checks SEFAZ makes on every document (XML-DSig signature, access key).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Xml;

namespace Sefaz
{
    public class Note
    {
        public string Key, Xml, Prot, NProt, Emit, Dest, Mod;
        public int Serie, Sit = 100; // 100 authorized, 101 cancelled, 132 closed (MDF-e)
        public long Num;
        public List<Ev> Events = new();
    }
    public class Ev { public string Tp, NProt, Xml; public int Seq; }
    public class Lot { public string CUF, TpAmb; public bool Mdfe; public List<string> Prots = new(); }
    public class Inut { public string Cnpj, Mod, NProt; public int Serie; public long Ini, Fin; }
    public class Doc { public string Cnpj, Key, Schema; public long Nsu; }
    public class State
    {
        public Dictionary<string, long> Seq = new();
        public Dictionary<string, Note> Notes = new(), Mdfes = new();
        public Dictionary<string, Lot> Lots = new();
        public List<Inut> Inuts = new();
        public List<Doc> Docs = new();
    }

    public class Store
    {
        public const string VerAplic = "SEFAZ-STANDIN_4.00";
        static readonly JsonSerializerOptions Opt = new() { IncludeFields = true, WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        readonly string file;
        public State St = new();

        public Store(string dir)
        {
            Directory.CreateDirectory(dir);
            file = Path.Combine(dir, "sefaz.json");
            if (File.Exists(file)) St = JsonSerializer.Deserialize<State>(File.ReadAllText(file), Opt);
            else { Nfe.Seed(this); Save(); }
        }

        public void Save()
        {
            File.WriteAllText(file + ".tmp", JsonSerializer.Serialize(St, Opt));
            File.Move(file + ".tmp", file, true);
        }

        public long Next(string counter) => St.Seq[counter] = St.Seq.GetValueOrDefault(counter) + 1;

        // 15 digits: authority (1 = state, 8 = national) + UF code (91 = AN) + year + sequence per authority.
        public string NProt(string cOrgao) =>
            (cOrgao == "91" ? "891" : "1" + cOrgao.PadLeft(2, '0')) + Brt.ToString("yy") + Next("prot" + cOrgao).ToString("D10");

        public string NRec(string cUF) => cUF.PadLeft(2, '0') + "1" + Next("rec").ToString("D12");

        public static DateTimeOffset Brt => DateTimeOffset.UtcNow.ToOffset(TimeSpan.FromHours(-3));
        public static string Now() => Brt.ToString("yyyy-MM-dd'T'HH:mm:sszzz", CultureInfo.InvariantCulture);

        public static int Dv(string k43)
        {
            int s = 0, w = 2;
            for (int i = k43.Length - 1; i >= 0; i--) { s += (k43[i] - '0') * w; w = w == 9 ? 2 : w + 1; }
            return s % 11 < 2 ? 0 : 11 - s % 11;
        }

        // Checks a NFe or MDFe element (kind "NFe"/"MDFe"): 0 ok, 297 signature, 1 key, 2 duplicate, 3 voided number.
        public int Check(XmlElement d, string kind, bool sig, out string key)
        {
            var inf = d.Ch("inf" + kind); var ide = inf.Ch("ide"); var emit = inf.Ch("emit");
            string id = inf?.GetAttribute("Id") ?? "";
            key = id.StartsWith(kind) ? id.Substring(kind.Length) : id;
            if (sig && !SigOk(d)) return 297;
            string n = kind == "NFe" ? "NF" : "MDF", dh = ide.T("dhEmi");
            string k = dh.Length < 7 ? "" : ide.T("cUF").PadLeft(2, '0') + dh.Substring(2, 2) + dh.Substring(5, 2) + Emit(emit).PadLeft(14, '0')
                + ide.T("mod") + ide.T("serie").PadLeft(3, '0') + ide.T("n" + n).PadLeft(9, '0') + ide.T("tpEmis") + ide.T("c" + n).PadLeft(8, '0') + ide.T("cDV");
            if (!Regex.IsMatch(key, @"^\d{44}$") || key != k || Dv(key.Substring(0, 43)) != key[43] - '0') return 1;
            if ((kind == "NFe" ? St.Notes : St.Mdfes).ContainsKey(key)) return 2;
            long num = long.Parse(ide.T("n" + n)); int serie = int.Parse(ide.T("serie"));
            if (St.Inuts.Any(i => i.Cnpj == Emit(emit) && i.Mod == ide.T("mod") && i.Serie == serie && i.Ini <= num && num <= i.Fin)) return 3;
            return 0;
        }

        public static string Emit(XmlElement party) => party.T("CNPJ") + party.T("CPF");

        // XML-DSig over the child carrying the Id (infNFe, infEvento, infInut, infMDFe), checked with the certificate in KeyInfo.
        public static bool SigOk(XmlElement holder)
        {
            try
            {
                var doc = new XmlDocument { PreserveWhitespace = true };
                doc.LoadXml(holder.OuterXml);
                var signedEl = doc.DocumentElement.ChildNodes.OfType<XmlElement>().First(e => e.HasAttribute("Id"));
                var sx = new SignedXml(doc);
                sx.LoadXml(doc.DocumentElement.Ch("Signature"));
                if (sx.SignedInfo.References.Count != 1 || ((Reference)sx.SignedInfo.References[0]).Uri != "#" + signedEl.GetAttribute("Id")) return false;
                var cert = sx.KeyInfo.OfType<KeyInfoX509Data>().SelectMany(x => x.Certificates.Cast<X509Certificate2>()).FirstOrDefault();
                // Passing true makes CheckSignature verify only the signature against the
                // certificate found in KeyInfo, so an expired, revoked or self-issued certificate
                // is accepted here, whereas SEFAZ rejects signatures whose certificate is not
                // valid or not issued under ICP-Brasil.
                return cert != null && sx.CheckSignature(cert, true);
            }
            catch (Exception) { return false; }
        }

        // DigestValue of the signature; for the unsigned seed notes, SHA-1 of the document.
        public static string DigVal(XmlElement holder) =>
            holder.D("DigestValue")?.InnerText ?? Convert.ToBase64String(System.Security.Cryptography.SHA1.HashData(Encoding.UTF8.GetBytes(holder.OuterXml)));

        public static string Gzip(string s)
        {
            var ms = new MemoryStream();
            using (var gz = new GZipStream(ms, CompressionLevel.Optimal)) gz.Write(Encoding.UTF8.GetBytes(s));
            return Convert.ToBase64String(ms.ToArray());
        }

        public static XmlElement Parse(string xml)
        {
            var doc = new XmlDocument { PreserveWhitespace = true };
            doc.LoadXml(xml);
            return doc.DocumentElement;
        }
    }

    public static class XmlExt
    {
        public static XmlElement Ch(this XmlElement e, string n) => e?.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.LocalName == n);
        public static IEnumerable<XmlElement> All(this XmlElement e, string n) => e.ChildNodes.OfType<XmlElement>().Where(x => x.LocalName == n);
        public static XmlElement D(this XmlElement e, string n) => e?.GetElementsByTagName(n, "*").OfType<XmlElement>().FirstOrDefault();
        public static string T(this XmlElement e, params string[] path)
        {
            foreach (var p in path) e = e.Ch(p);
            return e?.InnerText.Trim() ?? "";
        }
    }
}
