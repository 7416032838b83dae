// Stand-in for SEFAZ NFe web services (layout 4.00): status, authorization lots (sync and async),
// receipts, situation query, events (cancel, CC-e, recipient manifestation, EPEC), voiding of
// numbers and DFe distribution to the recipient.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Sefaz
{
    public static class Nfe
    {
        const string Ns = "http://www.portalfiscal.inf.br/nfe";
        static XElement X(string n, params object[] c) => new XElement(XName.Get(n, Ns), c);
        static XAttribute V(string v) => new XAttribute("versao", v);
        static XElement P(string xml) => XElement.Parse(xml, LoadOptions.PreserveWhitespace);
        static object Id(string nProt) => nProt == null ? null : new XAttribute("Id", "ID" + nProt);
        static object Opt(string n, string v) => string.IsNullOrEmpty(v) ? null : X(n, v);
        const string Ver = Store.VerAplic, Rej297 = "Rejeição: Assinatura difere do calculado";

        /// <summary>
        /// Fixed answer: every status query gets 107 with a mean time of 1 second, whatever state
        /// is asked, whereas SEFAZ reports outages and its measured mean time.
        /// </summary>
        public static XElement Status(Store s, XmlElement r) => X("retConsStatServ", V("4.00"), X("tpAmb", r.T("tpAmb")), X("verAplic", Ver),
            X("cStat", 107), X("xMotivo", "Serviço em Operação"), X("cUF", r.T("cUF")), X("dhRecbto", Store.Now()), X("tMed", 1));

        public static XElement Envi(Store s, XmlElement r)
        {
            var nfes = r.All("NFe").ToList();
            bool sinc = r.T("indSinc") == "1";
            var ide = nfes.FirstOrDefault()?.Ch("infNFe").Ch("ide");
            string amb = ide.T("tpAmb"), uf = ide.T("cUF");
            XElement Ret(int c, string m, object more) => X("retEnviNFe", V("4.00"), X("tpAmb", amb), X("verAplic", Ver), X("cStat", c),
                X("xMotivo", m), X("cUF", uf), X("dhRecbto", Store.Now()), more);
            if (nfes.Count == 0 || nfes.Count > 50) return Ret(225, "Rejeição: Falha no Schema XML do lote de NFe", null);
            if (sinc && nfes.Count > 1) return Ret(452, "Rejeição: Solicitada resposta síncrona para Lote com mais de uma NF-e (indSinc=1)", null);
            // Lots are processed on arrival, so the receipt query (Reci) already finds 104 with
            // every protocol; SEFAZ may answer that an asynchronous lot is still in processing.
            var prots = nfes.Select(n => Authorize(s, n, true)).ToList();
            if (sinc) return Ret(104, "Lote processado", P(prots[0]));
            string nRec = s.NRec(uf);
            s.St.Lots[nRec] = new Lot { CUF = uf, TpAmb = amb, Prots = prots };
            return Ret(103, "Lote recebido com sucesso", X("infRec", X("nRec", nRec), X("tMed", 1)));
        }

        public static string Authorize(Store s, XmlElement nfe, bool sig)
        {
            int chk = s.Check(nfe, "NFe", sig, out string key);
            var inf = nfe.Ch("infNFe"); var ide = inf.Ch("ide");
            var (c, m) = chk switch
            {
                0 => (100, "Autorizado o uso da NF-e"),
                297 => (297, Rej297),
                1 => (502, "Rejeição: Erro na Chave de Acesso - Campo Id não corresponde à concatenação dos campos correspondentes"),
                2 => (204, "Rejeição: Duplicidade de NF-e"),
                _ => (206, "Rejeição: NF-e já está inutilizada na Base de dados da SEFAZ"),
            };
            string nProt = c == 100 ? s.NProt(ide.T("cUF")) : null;
            string prot = X("protNFe", V("4.00"), X("infProt", Id(nProt), X("tpAmb", ide.T("tpAmb")), X("verAplic", Ver), X("chNFe", key),
                X("dhRecbto", Store.Now()), Opt("nProt", nProt), X("digVal", Store.DigVal(nfe)), X("cStat", c), X("xMotivo", m)))
                .ToString(SaveOptions.DisableFormatting);
            if (c == 100)
            {
                var n = new Note { Key = key, Xml = nfe.OuterXml, Prot = prot, NProt = nProt, Emit = Store.Emit(inf.Ch("emit")), Dest = Store.Emit(inf.Ch("dest")),
                    Mod = ide.T("mod"), Serie = int.Parse(ide.T("serie")), Num = long.Parse(ide.T("nNF")) };
                s.St.Notes[key] = n;
                if (n.Dest.Length > 0) s.St.Docs.Add(new Doc { Cnpj = n.Dest, Key = key, Schema = "resNFe", Nsu = s.Next("nsu" + n.Dest) });
            }
            return prot;
        }

        public static XElement Reci(Store s, XmlElement r)
        {
            string nRec = r.T("nRec");
            var lot = s.St.Lots.GetValueOrDefault(nRec);
            if (lot?.Mdfe == true) lot = null;
            return X("retConsReciNFe", V("4.00"), X("tpAmb", r.T("tpAmb")), X("verAplic", Ver), X("nRec", nRec),
                lot == null ? new[] { X("cStat", 106), X("xMotivo", "Lote não localizado") } : new[] { X("cStat", 104), X("xMotivo", "Lote processado") },
                X("cUF", lot?.CUF ?? (nRec.Length > 1 ? nRec.Substring(0, 2) : "")), X("dhRecbto", Store.Now()), lot?.Prots.Select(P));
        }

        public static XElement Sit(Store s, XmlElement r)
        {
            string key = r.T("chNFe");
            var n = s.St.Notes.GetValueOrDefault(key);
            var (c, m) = n == null ? (217, "Rejeição: NF-e não consta na base de dados da SEFAZ")
                : n.Sit == 101 ? (101, "Cancelamento de NF-e homologado") : (100, "Autorizado o uso da NF-e");
            return X("retConsSitNFe", V("4.00"), X("tpAmb", r.T("tpAmb")), X("verAplic", Ver), X("cStat", c), X("xMotivo", m),
                X("cUF", key.Length > 1 ? key.Substring(0, 2) : ""), X("dhRecbto", Store.Now()), X("chNFe", key),
                n == null ? null : P(n.Prot), n?.Events.Select(e => P(e.Xml)));
        }

        static readonly Dictionary<string, string> XEvento = new()
        {
            ["110110"] = "Carta de Correção", ["110111"] = "Cancelamento", ["110140"] = "EPEC", ["210200"] = "Confirmação da Operação",
            ["210210"] = "Ciência da Operação", ["210220"] = "Desconhecimento da Operação", ["210240"] = "Operação não Realizada",
        };

        public static XElement Evento(Store s, XmlElement r)
        {
            var evs = r.All("evento").ToList();
            var inf0 = evs.FirstOrDefault()?.Ch("infEvento");
            return X("retEnvEvento", V("1.00"), X("idLote", r.T("idLote")), X("tpAmb", inf0.T("tpAmb")), X("verAplic", Ver), X("cOrgao", inf0.T("cOrgao")),
                evs.Count == 0 || evs.Count > 20 ? new[] { X("cStat", 225), X("xMotivo", "Rejeição: Falha no Schema XML do lote de Eventos") }
                    : new[] { X("cStat", 128), X("xMotivo", "Lote de Evento Processado") },
                evs.Count > 20 ? null : evs.Select(e => OneEvent(s, e)).ToList());
        }

        static XElement OneEvent(Store s, XmlElement ev)
        {
            var inf = ev.Ch("infEvento");
            string tp = inf.T("tpEvento"), key = inf.T("chNFe"), org = inf.T("cOrgao"), author = Store.Emit(inf);
            int.TryParse(inf.T("nSeqEvento"), out int seq);
            var n = s.St.Notes.GetValueOrDefault(key);
            bool recip = tp.StartsWith("2102") || tp == "110140"; // recipient's manifestation and EPEC go to the national environment (AN)
            var (c, m) = (135, "Evento registrado e vinculado a NF-e");
            // No deadline is checked here: a cancellation is accepted however long after
            // authorization, whereas SEFAZ refuses a cancellation sent after the legal period.
            if (!Store.SigOk(ev)) (c, m) = (297, Rej297);
            else if (n != null && n.Events.Any(e => e.Tp == tp && e.Seq == seq)) (c, m) = (573, "Rejeição: Duplicidade de Evento");
            else if (recip) { if (n == null || (tp != "110140" && n.Dest != author)) (c, m) = (136, "Evento registrado, mas não vinculado a NF-e"); }
            else if (n == null) (c, m) = (494, "Rejeição: Chave de Acesso inexistente");
            else if (n.Emit != author) (c, m) = (574, "Rejeição: O autor do evento diverge do emissor da NF-e");
            else if (n.Sit == 101) (c, m) = tp == "110111" ? (420, "Rejeição: Cancelamento para NF-e já cancelada") : (218, "Rejeição: NF-e já está cancelada na base de dados da SEFAZ");
            else if (tp == "110111" && inf.T("detEvento", "nProt") != n.NProt) (c, m) = (222, "Rejeição: Protocolo de Autorização de Uso difere do cadastrado");
            string nProt = c is 135 or 136 ? s.NProt(org) : null;
            var ret = X("retEvento", V("1.00"), X("infEvento", Id(nProt), X("tpAmb", inf.T("tpAmb")), X("verAplic", Ver), X("cOrgao", org),
                X("cStat", c), X("xMotivo", m), X("chNFe", key), X("tpEvento", tp), X("xEvento", XEvento.GetValueOrDefault(tp, tp)), X("nSeqEvento", seq),
                c == 135 && !recip ? Opt(n.Dest.Length == 11 ? "CPFDest" : "CNPJDest", n.Dest) : null, X("dhRegEvento", Store.Now()), Opt("nProt", nProt)));
            if (c == 135)
            {
                n.Events.Add(new Ev { Tp = tp, Seq = seq, NProt = nProt,
                    Xml = $"<procEventoNFe versao=\"1.00\" xmlns=\"{Ns}\">{ev.OuterXml}{ret.ToString(SaveOptions.DisableFormatting)}</procEventoNFe>" });
                if (tp == "110111") n.Sit = 101;
                if (tp.StartsWith("2102")) s.St.Docs.Add(new Doc { Cnpj = n.Dest, Key = key, Schema = "procNFe", Nsu = s.Next("nsu" + n.Dest) });
            }
            return ret;
        }

        public static XElement Inut(Store s, XmlElement r)
        {
            var inf = r.Ch("infInut");
            string cnpj = inf.T("CNPJ"), mod = inf.T("mod");
            bool ok = int.TryParse(inf.T("serie"), out int serie) & long.TryParse(inf.T("nNFIni"), out long a) & long.TryParse(inf.T("nNFFin"), out long b) && a >= 1 && a <= b;
            var (c, m) = (102, "Inutilização de número homologado");
            if (!Store.SigOk(r)) (c, m) = (297, Rej297);
            else if (!ok) (c, m) = (225, "Rejeição: Falha no Schema XML da Inutilização");
            else if (s.St.Inuts.Any(i => i.Cnpj == cnpj && i.Mod == mod && i.Serie == serie && i.Ini <= b && a <= i.Fin))
                (c, m) = (256, "Rejeição: Uma NF-e da faixa já está inutilizada na Base de dados da SEFAZ");
            else if (s.St.Notes.Values.Any(n => n.Emit == cnpj && n.Mod == mod && n.Serie == serie && n.Num >= a && n.Num <= b))
                (c, m) = (241, "Rejeição: Um número da faixa já foi utilizado");
            string nProt = c == 102 ? s.NProt(inf.T("cUF")) : null;
            if (nProt != null) s.St.Inuts.Add(new Inut { Cnpj = cnpj, Mod = mod, Serie = serie, Ini = a, Fin = b, NProt = nProt });
            return X("retInutNFe", V("4.00"), X("infInut", Id(nProt), X("tpAmb", inf.T("tpAmb")), X("verAplic", Ver), X("cStat", c), X("xMotivo", m), X("cUF", inf.T("cUF")),
                nProt == null ? null : new[] { "ano", "CNPJ", "mod", "serie", "nNFIni", "nNFFin" }.Select(f => X(f, inf.T(f))),
                X("dhRecbto", Store.Now()), Opt("nProt", nProt)));
        }

        /// <summary>
        /// No query-rate limit is kept: a CNPJ may ask again at once, whereas the national DFe
        /// distribution service rejects queries repeated too often.
        /// </summary>
        public static XElement Dist(Store s, XmlElement r)
        {
            string cnpj = Store.Emit(r);
            var mine = s.St.Docs.Where(d => d.Cnpj == cnpj).OrderBy(d => d.Nsu).ToList();
            long max = mine.Count == 0 ? 0 : mine[^1].Nsu;
            long.TryParse(r.D("ultNSU")?.InnerText, out long ult);
            var one = r.D("NSU");
            var docs = (one != null ? mine.Where(d => d.Nsu == long.Parse(one.InnerText)) : mine.Where(d => d.Nsu > ult).Take(50)).ToList();
            // consChNFe: only the note of that key, to its emitter or recipient
            string ch = r.D("chNFe")?.InnerText;
            if (ch != null) docs = s.St.Notes.TryGetValue(ch, out var nota) && (nota.Emit == cnpj || nota.Dest == cnpj)
                ? new List<Doc> { new Doc { Cnpj = cnpj, Key = ch, Schema = "procNFe" } } : new List<Doc>();
            return X("retDistDFeInt", V("1.01"), X("tpAmb", r.T("tpAmb")), X("verAplic", Ver),
                docs.Count > 0 ? new[] { X("cStat", 138), X("xMotivo", "Documento localizado") } : new[] { X("cStat", 137), X("xMotivo", "Nenhum documento localizado") },
                X("dhResp", Store.Now()), X("ultNSU", (one != null ? long.Parse(one.InnerText) : docs.Count > 0 ? docs[^1].Nsu : max).ToString("D15")), X("maxNSU", max.ToString("D15")),
                docs.Count == 0 ? null : X("loteDistDFeInt", docs.Select(d => X("docZip", new XAttribute("NSU", d.Nsu.ToString("D15")),
                    new XAttribute("schema", d.Schema == "procNFe" ? "procNFe_v4.00.xsd" : "resNFe_v1.01.xsd"), Store.Gzip(DocXml(s.St.Notes[d.Key], d.Schema))))));
        }

        static string DocXml(Note n, string schema)
        {
            if (schema == "procNFe") return $"<nfeProc versao=\"4.00\" xmlns=\"{Ns}\">{n.Xml}{n.Prot}</nfeProc>";
            var inf = Store.Parse(n.Xml).Ch("infNFe"); var prot = Store.Parse(n.Prot).Ch("infProt"); var emit = inf.Ch("emit");
            return X("resNFe", V("1.01"), X("chNFe", n.Key), X(emit.T("CNPJ").Length > 0 ? "CNPJ" : "CPF", n.Emit), X("xNome", emit.T("xNome")), Opt("IE", emit.T("IE")),
                X("dhEmi", inf.T("ide", "dhEmi")), X("tpNF", inf.T("ide", "tpNF")), X("vNF", inf.T("total", "ICMSTot", "vNF")), X("digVal", prot.T("digVal")),
                X("dhRecbto", prot.T("dhRecbto")), X("nProt", n.NProt), X("cSitNFe", n.Sit == 101 ? 3 : 1)).ToString(SaveOptions.DisableFormatting);
        }

        // At first start: two notes from a supplier (CNPJ 99888777000166, SP) to the seeded company, for its DFe import.
        public static void Seed(Store s)
        {
            var inv = CultureInfo.InvariantCulture;
            for (int nNF = 1; nNF <= 2; nNF++)
            {
                var dh = Store.Brt.AddDays(nNF - 3);
                decimal v = 150m * nNF, icms = v * 0.18m;
                string cNF = (12345670 + nNF).ToString("D8"), dhs = dh.ToString("yyyy-MM-dd'T'HH:mm:sszzz", inv);
                string k43 = "35" + dh.ToString("yyMM") + "99888777000166" + "55" + "001" + nNF.ToString("D9") + "1" + cNF, key = k43 + Store.Dv(k43);
                string F(decimal d, int n = 2) => d.ToString("F" + n, inv);
                XElement Ender(string tag, string lgr) => X(tag, X("xLgr", lgr), X("nro", "100"), X("xBairro", "CENTRO"), X("cMun", "3550308"),
                    X("xMun", "SAO PAULO"), X("UF", "SP"), X("CEP", "01001000"), X("cPais", "1058"), X("xPais", "BRASIL"));
                var nfe = X("NFe", X("infNFe", V("4.00"), new XAttribute("Id", "NFe" + key),
                    X("ide", X("cUF", 35), X("cNF", cNF), X("natOp", "VENDA DE MERCADORIA"), X("mod", 55), X("serie", 1), X("nNF", nNF), X("dhEmi", dhs),
                        X("dhSaiEnt", dhs), X("tpNF", 1), X("idDest", 1), X("cMunFG", 3550308), X("tpImp", 1), X("tpEmis", 1), X("cDV", key[43]), X("tpAmb", 2),
                        X("finNFe", 1), X("indFinal", 0), X("indPres", 1), X("procEmi", 0), X("verProc", "1.0")),
                    X("emit", X("CNPJ", "99888777000166"), X("xNome", "FORNECEDOR EXEMPLO LTDA"), Ender("enderEmit", "RUA DAS FLORES"), X("IE", "111222333444"), X("CRT", 3)),
                    X("dest", X("CNPJ", "11222333000181"), X("xNome", "EMPRESA EXEMPLO LTDA"), Ender("enderDest", "AVENIDA PAULISTA"), X("indIEDest", 9)),
                    X("det", new XAttribute("nItem", 1),
                        X("prod", X("cProd", "P000" + nNF), X("cEAN", "SEM GTIN"), X("xProd", "PRODUTO EXEMPLO " + nNF), X("NCM", "84713012"), X("CFOP", 5102),
                            X("uCom", "UN"), X("qCom", "2.0000"), X("vUnCom", F(v / 2, 10)), X("vProd", F(v)), X("cEANTrib", "SEM GTIN"), X("uTrib", "UN"),
                            X("qTrib", "2.0000"), X("vUnTrib", F(v / 2, 10)), X("indTot", 1)),
                        X("imposto", X("ICMS", X("ICMS00", X("orig", 0), X("CST", "00"), X("modBC", 3), X("vBC", F(v)), X("pICMS", "18.00"), X("vICMS", F(icms)))),
                            X("PIS", X("PISNT", X("CST", "07"))), X("COFINS", X("COFINSNT", X("CST", "07"))))),
                    X("total", X("ICMSTot", X("vBC", F(v)), X("vICMS", F(icms)), new[] { "vICMSDeson", "vFCP", "vBCST", "vST", "vFCPST", "vFCPSTRet" }.Select(t => X(t, "0.00")),
                        X("vProd", F(v)), new[] { "vFrete", "vSeg", "vDesc", "vII", "vIPI", "vIPIDevol", "vPIS", "vCOFINS", "vOutro" }.Select(t => X(t, "0.00")), X("vNF", F(v)))),
                    X("transp", X("modFrete", 9)),
                    X("pag", X("detPag", X("tPag", "01"), X("vPag", F(v))))));
                // Seeded notes are authorized with the signature check off (sig false), since they
                // are built unsigned; SEFAZ verifies the signature of every NF-e it authorizes.
                Authorize(s, Store.Parse(nfe.ToString(SaveOptions.DisableFormatting)), false);
            }
        }
    }
}
