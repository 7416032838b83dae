/*
 * Parses an NF-e or NFC-e XML into plain objects for printing. ReadFromXml finds the first infNFe
 * anywhere in the document, so both a bare NFe and an nfeProc wrapper work. It then fills each
 * group through L.Ler, which matches public field names to child element local names. Layout
 * differences in date fields and payment groups are reconciled after the generic read. Grupo sets
 * every string field to empty, and Ler only assigns fields it finds, so missing XML leaves "", 0
 * or DateTime.MinValue instead of null. Lists for vol, dup, pag and det are rebuilt on each read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace NFe.ConvertTxt
{
    /// <summary>
    /// Lê o XML de uma NF-e/NFC-e (NFe ou nfeProc, qualquer leiaute) para o objeto nfe.
    /// </summary>
    public class nfeRead
    {
        /// <summary>
        /// Replaced by a fresh NotaFiscal on each successful read, so lists do not build up across
        /// calls.
        /// </summary>
        public NotaFiscal nfe = new NotaFiscal();
        public XmlDocument DocumentoXml = new XmlDocument();
        public string XmlNota = string.Empty;

        public void ReadFromXml(string arquivo)
        {
            XmlDocument doc = new XmlDocument();
            // A missing file or malformed XML throws here, before any state changes.
            doc.Load(arquivo);
            ReadFromXml(doc);
        }

        public void ReadFromXml(XmlDocument doc)
        {
            // Set before the infNFe check, so on the throw below DocumentoXml and XmlNota already
            // hold the new document while nfe keeps the previous note.
            DocumentoXml = doc;
            XmlNota = doc.OuterXml;
            // The first infNFe in document order, found at any depth.
            XmlNode inf = doc.SelectSingleNode("//*[local-name()='infNFe']");
            if (inf == null) throw new Exception("Arquivo não contém uma NF-e (infNFe)");
            nfe = new NotaFiscal();
            // L.N gives null when ide is absent, and Ler then leaves the defaults.
            XmlNode ide = L.N(inf, "ide");
            L.Ler(nfe.ide, ide);
            // v2.00 traz dEmi/dSaiEnt/hSaiEnt; v3.10 em diante dhEmi/dhSaiEnt.
            if (L.N(ide, "dhEmi") != null) nfe.ide.dEmi = nfe.ide.dhEmi;
            else nfe.ide.dhEmi = nfe.ide.dEmi;
            // dhSaiEnt holds both date and time, so it sets both fields. Otherwise hSaiEnt (time
            // only) is added to the date part of dSaiEnt.
            if (L.N(ide, "dhSaiEnt") != null) nfe.ide.dSaiEnt = nfe.ide.hSaiEnt = L.Dt(ide, "dhSaiEnt");
            else if (L.N(ide, "hSaiEnt") != null) nfe.ide.hSaiEnt = nfe.ide.dSaiEnt.Date + L.Dt(ide, "hSaiEnt").TimeOfDay;
            XmlNode emit = L.N(inf, "emit"), dest = L.N(inf, "dest"), total = L.N(inf, "total"), transp = L.N(inf, "transp");
            L.Ler(nfe.emit, emit);
            L.Ler(nfe.emit.enderEmit, L.N(emit, "enderEmit"));
            L.Ler(nfe.dest, dest);
            L.Ler(nfe.dest.enderDest, L.N(dest, "enderDest"));
            L.Ler(nfe.entrega, L.N(inf, "entrega"));
            L.Ler(nfe.Total.ICMSTot, L.N(total, "ICMSTot"));
            L.Ler(nfe.Total.ISSQNtot, L.N(total, "ISSQNtot"));
            L.Ler(nfe.Transp, transp);
            L.Ler(nfe.Transp.Transporta, L.N(transp, "transporta"));
            L.Ler(nfe.Transp.veicTransp, L.N(transp, "veicTransp"));
            foreach (XmlNode v in L.Todos(transp, "vol")) nfe.Transp.Vol.Add(L.Ler(new Vol(), v));
            L.Ler(nfe.InfAdic, L.N(inf, "infAdic"));
            foreach (XmlNode d in L.Todos(L.N(inf, "cobr"), "dup")) nfe.Cobr.Dup.Add(L.Ler(new Dup(), d));
            foreach (XmlNode p in L.Todos(inf, "pag"))
            {
                // 3.10: pag com tPag/vPag; 4.00: pag com um ou mais detPag.
                if (L.N(p, "detPag") == null) nfe.pag.Add(L.Ler(new Pag(), p));
                // Each detPag becomes its own Pag entry, so one pag group with three detPag adds
                // three entries.
                foreach (XmlNode dp in L.Todos(p, "detPag")) nfe.pag.Add(L.Ler(new Pag(), dp));
            }
            // Only direct det children of infNFe are read, in document order.
            foreach (XmlNode d in L.Todos(inf, "det"))
            {
                Det det = new Det();
                L.Ler(det.Prod, L.N(d, "prod"));
                XmlNode imp = L.N(d, "imposto");
                // The data lives in the first child whose name starts with the prefix, such as
                // ICMS00 or ICMSSN102, so CST or CSOSN is filled according to which group is
                // present.
                L.Ler(det.Imposto.ICMS, L.Grupo(L.N(imp, "ICMS"), "ICMS"));
                L.Ler(det.Imposto.IPI, L.Grupo(L.N(imp, "IPI"), "IPI"));
                L.Ler(det.Imposto.PIS, L.Grupo(L.N(imp, "PIS"), "PIS"));
                L.Ler(det.Imposto.COFINS, L.Grupo(L.N(imp, "COFINS"), "COFINS"));
                // ISSQN has no inner group, so its node is read directly.
                L.Ler(det.Imposto.ISSQN, L.N(imp, "ISSQN"));
                // The per-item total mirrors only the ICMS base and value.
                det.Imposto.ICMSTot.vBC = det.Imposto.ICMS.vBC;
                det.Imposto.ICMSTot.vICMS = det.Imposto.ICMS.vICMS;
                nfe.det.Add(det);
            }
            // infProt may be anywhere or absent; when it is absent chNFe and nProt stay empty, and
            // NFeDanfe then falls back to the infNFe Id.
            L.Ler(nfe.protNFe, doc.SelectSingleNode("//*[local-name()='infProt']"));
        }
    }

    public class NotaFiscal
    {
        public Ide ide = new Ide();
        public Emit emit = new Emit();
        public Dest dest = new Dest();
        public Entrega entrega = new Entrega();
        public List<Det> det = new List<Det>();
        public Total Total = new Total();
        public Transp Transp = new Transp();
        public Cobr Cobr = new Cobr();
        public List<Pag> pag = new List<Pag>();
        public InfAdic InfAdic = new InfAdic();
        public protNFe protNFe = new protNFe();
    }

    /// <summary>Base dos grupos: os campos string começam vazios (os chamadores leem .Length).</summary>
    public abstract class Grupo
    {
        /// <summary>
        /// GetType returns the concrete subclass, so its public string fields are cleared as well;
        /// this runs after the subclass field initializers.
        /// </summary>
        protected Grupo()
        {
            foreach (var f in GetType().GetFields())
                if (f.FieldType == typeof(string)) f.SetValue(this, string.Empty);
        }
    }

    /// <summary>
    /// Ler fills both dEmi and dhEmi when present; ReadFromXml then copies one into the other.
    /// </summary>
    public class Ide : Grupo { public int nNF, serie, mod, tpEmis; public string natOp; public DateTime dEmi, dhEmi, dSaiEnt, hSaiEnt; public TpcnTipoNFe tpNF; }
    public class Emit : Grupo { public string CNPJ, CPF, IE, IEST, IM, xNome, xFant; public int CRT; public Ender enderEmit = new Ender(); }
    public class Dest : Grupo { public string CNPJ, CPF, IE, ISUF, xNome; public Ender enderDest = new Ender(); }
    public class Entrega : Grupo { public string CNPJ, CPF, xNome, IE, xLgr, nro, xCpl, xBairro, xMun, UF, CEP, fone; }
    /// <summary>
    /// CEP is an int, so "01310100" is read as 1310100 and any non-numeric text as 0.
    /// </summary>
    public class Ender : Grupo { public string xLgr, nro, xCpl, xBairro, xMun, UF, xPais, fone; public int cMun, CEP, cPais; }
    public class Total { public ICMSTot ICMSTot = new ICMSTot(); public ISSQNtot ISSQNtot = new ISSQNtot(); }
    /// <summary>
    /// Fields left unread stay 0.
    /// </summary>
    public class ICMSTot { public double vBC, vICMS, vBCST, vST, vProd, vFrete, vSeg, vDesc, vII, vIPI, vPIS, vCOFINS, vOutro, vNF, vTotTrib; }
    public class ISSQNtot { public double vServ; }
    public class Transp : Grupo { public int modFrete; public Transporta Transporta = new Transporta(); public veicTransp veicTransp = new veicTransp(); public List<Vol> Vol = new List<Vol>(); }
    public class Transporta : Grupo { public string CNPJ, CPF, xNome, IE, xEnder, xMun, UF; }
    public class veicTransp : Grupo { public string placa, UF, RNTC; }
    public class Vol : Grupo { public int qVol; public string esp, marca, nVol; public double pesoL, pesoB; }
    public class InfAdic : Grupo { public string infAdFisco, infCpl; }
    public class protNFe : Grupo { public string chNFe, nProt, xMotivo; public int cStat; public DateTime dhRecbto; }
    public class Cobr { public List<Dup> Dup = new List<Dup>(); }
    public class Dup : Grupo { public string nDup; public DateTime dVenc; public double vDup; }

    public class Pag
    {
        public int tPag;
        public double vPag;

        public string GetDescricaoPagamento()
        {
            // Maps tPag codes to text; any code not listed, for example 99, falls to "Outros".
            switch (tPag)
            {
                case 1: return "Dinheiro";
                case 2: return "Cheque";
                case 3: return "Cartão de Crédito";
                case 4: return "Cartão de Débito";
                case 5: return "Crédito Loja";
                case 10: return "Vale Alimentação";
                case 11: return "Vale Refeição";
                case 12: return "Vale Presente";
                case 13: return "Vale Combustível";
                case 15: return "Boleto Bancário";
                case 90: return "Sem pagamento";
                default: return "Outros";
            }
        }
    }

    public class Det { public Prod Prod = new Prod(); public Imposto Imposto = new Imposto(); }
    public class Prod : Grupo { public string cProd, cEAN, xProd, NCM, CFOP, uCom; public double qCom, vUnCom, vProd, vFrete, vSeg, vDesc, vOutro; }
    public class Imposto { public ICMS ICMS = new ICMS(); public ICMSTot ICMSTot = new ICMSTot(); public IPI IPI = new IPI(); public PIS PIS = new PIS(); public COFINS COFINS = new COFINS(); public ISSQN ISSQN = new ISSQN(); }
    public class ICMS : Grupo { public int orig, CSOSN; public string CST; public double vBC, pICMS, vICMS, pRedBC, vBCST, pICMSST, vICMSST, pMVAST, pRedBCST; }
    public class IPI : Grupo { public string CST; public double vBC, pIPI, vIPI; }
    public class PIS : Grupo { public string CST; public double vBC, pPIS, vPIS; }
    public class COFINS : Grupo { public string CST; public double vBC, pCOFINS, vCOFINS; }
    public class ISSQN { public double vBC, vAliq, vISSQN; }

    /// <summary>Leitura dos elementos pelo nome local (o namespace do portal fiscal é ignorado).</summary>
    internal static class L
    {
        /// <summary>
        /// Searches direct children only, not deeper descendants; returns null for a null node or
        /// when there is no match.
        /// </summary>
        internal static XmlNode N(XmlNode n, string nome)
        {
            foreach (XmlNode c in Todos(n, nome)) return c;
            return null;
        }

        internal static IEnumerable<XmlNode> Todos(XmlNode n, string nome, bool prefixo = false)
        {
            // A null parent yields no elements, which lets callers chain lookups on missing
            // groups.
            if (n == null) yield break;
            foreach (XmlNode c in n.ChildNodes)
                if (c.NodeType == XmlNodeType.Element && (prefixo ? c.LocalName.StartsWith(nome) : c.LocalName == nome)) yield return c;
        }

        /// <summary>Dentro de ICMS/IPI/PIS/COFINS o grupo de dados é o filho ICMS00, IPITrib, PISAliq...</summary>
        internal static XmlNode Grupo(XmlNode n, string prefixo)
        {
            foreach (XmlNode c in Todos(n, prefixo, true)) return c;
            return null;
        }

        internal static DateTime Dt(XmlNode n, string nome)
        {
            // A missing element gives "", both parses fail, and the result is default(DateTime),
            // which equals DateTime.MinValue.
            string s = N(n, nome)?.InnerText ?? string.Empty;
            DateTimeOffset dto;
            DateTime dt;
            // dhEmi vem com fuso ("2024-03-02T14:05:09-03:00"): vale a hora escrita.
            if (s.Length > 10 && DateTimeOffset.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out dto)) return dto.DateTime;
            // Date-only or time-only text lands here; a time-only value gets the current date.
            DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt);
            return dt;
        }

        /// <summary>Preenche cada campo string/int/double/DateTime/enum com o filho de mesmo nome.</summary>
        internal static T Ler<T>(T obj, XmlNode n)
        {
            // A null node returns the object untouched, so Ler(new Vol(), v) still returns an
            // object.
            if (n == null) return obj;
            foreach (var f in obj.GetType().GetFields())
            {
                // Fields are matched to elements by exact field name; list and object fields fall
                // through every branch and stay as they are.
                XmlNode c = N(n, f.Name);
                if (c == null) continue;
                string s = c.InnerText.Trim();
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(obj, s);
                else if (t == typeof(DateTime)) f.SetValue(obj, Dt(n, f.Name));
                else if (t == typeof(double)) { double d; double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d); f.SetValue(obj, d); }
                else if (t == typeof(int) || t.IsEnum) { int i; int.TryParse(s, out i); f.SetValue(obj, t.IsEnum ? Enum.ToObject(t, i) : (object)i); }
            }
            return obj;
        }
    }
}
