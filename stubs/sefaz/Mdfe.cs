// Stand-in for SEFAZ MDF-e web services (layout 3.00): status, lots, receipts, situation query
// and events (110111 cancel, 110112 encerramento).
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Sefaz
{
    public static class Mdfe
    {
        const string Ns = "http://www.portalfiscal.inf.br/mdfe", Ver = Store.VerAplic;
        static XElement X(string n, params object[] c) => new XElement(XName.Get(n, Ns), c);
        static XAttribute V() => new XAttribute("versao", "3.00");
        static XElement P(string xml) => XElement.Parse(xml, LoadOptions.PreserveWhitespace);

        /// <summary>
        /// Fixed answer: every status query gets 107 with a mean time of 1 second, whereas SEFAZ
        /// reports outages and its measured mean time.
        /// </summary>
        public static XElement Status(Store s, XmlElement r) => X("retConsStatServMDFe", V(), X("tpAmb", r.T("tpAmb")), X("verAplic", Ver),
            X("cStat", 107), X("xMotivo", "Serviço em Operação"), r.T("cUF") is { Length: > 0 } uf ? X("cUF", uf) : null, X("dhRecbto", Store.Now()), X("tMed", 1));

        public static XElement Envi(Store s, XmlElement r)
        {
            var docs = r.All("MDFe").ToList();
            var ide = docs.FirstOrDefault()?.Ch("infMDFe").Ch("ide");
            string amb = ide.T("tpAmb"), uf = ide.T("cUF");
            if (docs.Count == 0)
                return X("retEnviMDFe", V(), X("tpAmb", amb), X("cUF", uf), X("verAplic", Ver), X("cStat", 225), X("xMotivo", "Rejeição: Falha no Schema XML do lote de MDF-e"));
            // Every MDF-e of the lot is authorized or rejected here, before the receipt number is
            // handed out, so a receipt query finds the lot processed (104) at once; SEFAZ
            // processes lots asynchronously and can answer that a lot is still in processing.
            var lot = new Lot { CUF = uf, TpAmb = amb, Mdfe = true, Prots = docs.Select(d => Authorize(s, d)).ToList() };
            string nRec = s.NRec(uf);
            s.St.Lots[nRec] = lot;
            return X("retEnviMDFe", V(), X("tpAmb", amb), X("cUF", uf), X("verAplic", Ver), X("cStat", 103), X("xMotivo", "Lote recebido com sucesso"),
                X("infRec", X("nRec", nRec), X("dhRecbto", Store.Now()), X("tMed", 1)));
        }

        static string Authorize(Store s, XmlElement d)
        {
            int chk = s.Check(d, "MDFe", true, out string key);
            var inf = d.Ch("infMDFe"); var ide = inf.Ch("ide");
            var (c, m) = chk switch
            {
                0 => (100, "Autorizado o uso do MDF-e"),
                297 => (297, "Rejeição: Assinatura difere do calculado"),
                2 => (204, "Rejeição: Duplicidade de MDF-e"),
                _ => (227, "Rejeição: Erro na Chave de Acesso - Campo Id não corresponde à concatenação dos campos correspondentes"),
            };
            string nProt = c == 100 ? s.NProt(ide.T("cUF")) : null;
            string prot = X("protMDFe", V(), X("infProt", nProt == null ? null : new XAttribute("Id", "ID" + nProt), X("tpAmb", ide.T("tpAmb")), X("verAplic", Ver),
                X("chMDFe", key), X("dhRecbto", Store.Now()), nProt == null ? null : X("nProt", nProt), X("digVal", Store.DigVal(d)), X("cStat", c), X("xMotivo", m)))
                .ToString(SaveOptions.DisableFormatting);
            if (c == 100)
                s.St.Mdfes[key] = new Note { Key = key, Xml = d.OuterXml, Prot = prot, NProt = nProt, Emit = Store.Emit(inf.Ch("emit")), Mod = ide.T("mod"),
                    Serie = int.Parse(ide.T("serie")), Num = long.Parse(ide.T("nMDF")) };
            return prot;
        }

        public static XElement Reci(Store s, XmlElement r)
        {
            string nRec = r.T("nRec");
            var lot = s.St.Lots.GetValueOrDefault(nRec);
            if (lot?.Mdfe == false) lot = null;
            return X("retConsReciMDFe", V(), X("tpAmb", r.T("tpAmb")), X("verAplic", Ver), X("nRec", nRec),
                lot == null ? new[] { X("cStat", 106), X("xMotivo", "Lote não localizado") } : new[] { X("cStat", 104), X("xMotivo", "Lote processado") },
                X("cUF", lot?.CUF ?? (nRec.Length > 1 ? nRec.Substring(0, 2) : "")), lot?.Prots.Select(P));
        }

        public static XElement Sit(Store s, XmlElement r)
        {
            string key = r.T("chMDFe");
            var n = s.St.Mdfes.GetValueOrDefault(key);
            var (c, m) = n == null ? (217, "Rejeição: MDF-e não consta na base de dados da SEFAZ") : n.Sit == 101 ? (101, "Cancelamento de MDF-e homologado")
                : n.Sit == 132 ? (132, "Encerramento de MDF-e homologado") : (100, "Autorizado o uso do MDF-e");
            return X("retConsSitMDFe", V(), X("tpAmb", r.T("tpAmb")), X("verAplic", Ver), X("cStat", c), X("xMotivo", m),
                X("cUF", key.Length > 1 ? key.Substring(0, 2) : ""), n == null ? null : P(n.Prot), n?.Events.Select(e => P(e.Xml)));
        }

        public static XElement Evento(Store s, XmlElement ev)
        {
            var inf = ev.Ch("infEvento");
            string tp = inf.T("tpEvento"), key = inf.T("chMDFe"), org = inf.T("cOrgao");
            int.TryParse(inf.T("nSeqEvento"), out int seq);
            var n = s.St.Mdfes.GetValueOrDefault(key);
            var (c, m) = (135, "Evento registrado e vinculado a MDF-e");
            // No time limit is checked: a cancellation (110111) is accepted however long after
            // authorization, whereas SEFAZ only allows it within a set period after the MDF-e was
            // authorized.
            if (!Store.SigOk(ev)) (c, m) = (297, "Rejeição: Assinatura difere do calculado");
            else if (n == null) (c, m) = (217, "Rejeição: MDF-e não consta na base de dados da SEFAZ");
            else if (n.Sit == 101) (c, m) = (218, "Rejeição: MDF-e já está cancelado na base de dados da SEFAZ");
            else if (n.Sit == 132) (c, m) = (609, "Rejeição: MDF-e já está encerrado na base de dados da SEFAZ");
            else if ((tp == "110111" || tp == "110112") && inf.Ch("detEvento").D("nProt")?.InnerText.Trim() != n.NProt)
                (c, m) = (222, "Rejeição: Protocolo de Autorização de Uso difere do cadastrado");
            string nProt = c == 135 ? s.NProt(org) : null;
            var ret = X("retEventoMDFe", V(), X("infEvento", nProt == null ? null : new XAttribute("Id", "ID" + nProt), X("tpAmb", inf.T("tpAmb")), X("verAplic", Ver),
                X("cOrgao", org), X("cStat", c), X("xMotivo", m), X("chMDFe", key), X("tpEvento", tp),
                X("xEvento", tp == "110111" ? "Cancelamento" : tp == "110112" ? "Encerramento" : inf.D("descEvento")?.InnerText ?? tp),
                X("nSeqEvento", seq), X("dhRegEvento", Store.Now()), nProt == null ? null : X("nProt", nProt)));
            if (c == 135)
            {
                n.Events.Add(new Ev { Tp = tp, Seq = seq, NProt = nProt,
                    Xml = $"<procEventoMDFe versao=\"3.00\" xmlns=\"{Ns}\">{ev.OuterXml}{ret.ToString(SaveOptions.DisableFormatting)}</procEventoMDFe>" });
                n.Sit = tp == "110111" ? 101 : tp == "110112" ? 132 : n.Sit;
            }
            return ret;
        }
    }
}
