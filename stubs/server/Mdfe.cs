// Stand-in for the program's web server (PeldedexWEB): the MDF-e endpoints of Fiscal › MDFe (ListaTransmissaoMDFe,
// AcoesMDFe, the DAMDFE PDF) and the municipality list (ListaMunicipios), over the company database: the program's
// NFE_MDFe (status, signed XML) plus web_mdfe (the manifest's content as the web side keeps it) and cad_Municipios
// (stubs/server/seed-mdfe.sql). A reply is the request's own config with the server's fields filled in, since the
// program reads it back with LoadFromJson. Fiscal holds what Mdfe.cs and Dfe.cs share.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Peldedex.ServerStandIn
{
    public static class Mdfe
    {
        // MDFe.StatusMDFe, by value
        static readonly string[] Status = { "Salvo", "Erro", "Enviado", "Autorizado", "Cancelado", "Encerrado" };
        const string Ns = "http://www.portalfiscal.inf.br/mdfe";
        const string Sql = "SELECT d.*, m.cSitMDFe, m.XmlDanfe, m.XmlDocumento, m.NumeroProtocolo, m.NroProtocoloLote, m.NroLote, m.UrlConsulta, m.dhRecbto, " +
            "e.Nome, e.RazaoSocial, e.NomeFantasia, e.cpfCnpj, e.inscRG, e.codUF, e.UF, e.codCidade, e.Cidade, e.CEP, e.Bairro, e.Rua, e.Numero, e.Compl, " +
            "e.telefone1, e.Email, mc.stMunicipio AS xMunCarrega, md.stMunicipio AS xMunDescarga FROM NFE_MDFe m JOIN web_mdfe d ON d.Codigo = m.Codigo " +
            "LEFT JOIN Empresa e ON e.Codigo = d.Empresa LEFT JOIN cad_Municipios mc ON mc.nrMunicipio = d.cMunCarrega " +
            "LEFT JOIN cad_Municipios md ON md.nrMunicipio = d.cMunDescarga ";

        public static void Map(WebApplication app)
        {
            app.MapPost("/API/ListaTransmissaoMDFe", Lista);
            app.MapPost("/API/AcoesMDFe", Acoes);
            app.MapGet("/API/ListaMunicipios", Municipios);
            app.MapGet("/API/DAMDFE", Damdfe);
        }

        /// <summary>ListaTransmissaoMDFeConfig: the company's manifests issued in DataInicio..DataFim (Situacao -1: any).</summary>
        static async Task<IResult> Lista(HttpRequest req)
        {
            var (c, _, cn) = await Db.Pedido(req);
            if (cn == null) return Fiscal.Erro(c, Auth.SessaoInvalida);
            var linhas = await Db.ConsultaEm(cn, Sql + "WHERE (@e = 0 OR d.Empresa = @e) AND d.dhEmi BETWEEN @di AND @df AND (@s < 0 OR m.cSitMDFe = @s) ORDER BY d.nMDF",
                "@e", Fiscal.I(c, "Empresa"), "@di", Fiscal.D(c, "DataInicio"), "@df", Fiscal.D(c, "DataFim"), "@s", Fiscal.I(c, "Situacao"));
            c["Dados"] = JsonSerializer.SerializeToNode(linhas.Select(l => new
            {
                Checked = false, Cod = l.Int("Codigo"), DtEm = l["dhEmi"], Emit = l.Int("Empresa"), xNome = l.Texto("Nome"), Nro = l.Texto("nMDF"), Ser = l.Texto("Serie"),
                cMod = 1, xMod = "Rodoviário", UFIni = l.Texto("UFIni"), UFFim = l.Texto("UFFim"), UFPerc = l.Texto("UFPer"), chNFE = l.Texto("Chave"),
                xSit = Status[l.Int("cSitMDFe")], cSit = l.Int("cSitMDFe"), Cor = "", Erro = ""
            }), Db.Json);
            c["Erro"] = "";
            return Program.Json(c);
        }

        /// <summary>AcoesMDFeConfig.TpAcao: 1 GerarXML, 2 ObterXMLAssinado, 6 DownloadDanfePDF, 7 ObterAutorizacao, 8 DownloadXML,
        /// 9 ArmazenarArquivoDistribuicao (the others run in the program itself).</summary>
        static async Task<IResult> Acoes(HttpRequest req)
        {
            var (c, _, cn) = await Db.Pedido(req);
            if (cn == null) return Fiscal.Erro(c, Auth.SessaoInvalida);
            int cod = Fiscal.I(c, "Codigo"), acao = Fiscal.I(c, "Acao");
            var m = (await Db.ConsultaEm(cn, Sql + "WHERE m.Codigo = @c", "@c", cod)).FirstOrDefault();
            if (m == null) return Fiscal.Erro(c, "MDFe Não Localizado: " + cod);
            c["Erro"] = "";
            switch (acao)
            {
                case 1:
                    if (m.Int("cSitMDFe") > 1) return Fiscal.Erro(c, "O MDFe já foi transmitido (" + Status[m.Int("cSitMDFe")] + ")!");
                    if (m.Texto("Chave").Length == 0) m = await NovaChave(cn, m);
                    c["XML"] = await Gera(cn, m);
                    break;
                case 2:
                    string xml = m.Texto("XmlDanfe").Length > 0 ? m.Texto("XmlDanfe") : m.Texto("XmlDocumento");
                    if (xml.Length == 0) return Fiscal.Erro(c, "O MDFe " + m.Texto("nMDF") + " ainda não foi assinado!");
                    c["XML"] = xml;
                    break;
                case 6:
                    c["Arquivo"] = req.Scheme + "://" + req.Host + "/API/DAMDFE?Codigo=" + cod + "&userHash=" + Uri.EscapeDataString(Fiscal.S(c, "userHash"));
                    break;
                case 7:
                    var prot = Regex.Match(m.Texto("XmlDanfe"), "<protMDFe.*?</protMDFe>", RegexOptions.Singleline);
                    if (!prot.Success) return Fiscal.Erro(c, "Autorização não localizada: o lote " + m.Texto("NroProtocoloLote") + " do MDFe ainda não foi processado. Transmita novamente.");
                    c["XML"] = prot.Value;
                    break;
                case 8:
                    if (m.Texto("XmlDistribuicao").Length == 0 && m.Texto("Chave").Length == 0) m = await NovaChave(cn, m);
                    c["XML"] = m.Texto("XmlDistribuicao").Length > 0 ? m.Texto("XmlDistribuicao") : await Gera(cn, m);
                    break;
                case 9:
                    if (Fiscal.S(c, "XML").Length == 0) return Fiscal.Erro(c, "XML do MDFe não informado!");
                    await Db.ExecutaEm(cn, "UPDATE web_mdfe SET XmlDistribuicao = @x WHERE Codigo = @c", "@x", Fiscal.S(c, "XML"), "@c", cod);
                    break;
                default:
                    return Fiscal.Erro(c, "Ação Não Disponível no Servidor: " + acao);
            }
            // a query answers with the manifest as the server has it; a store (9) keeps what the program sent
            Fiscal.Preenche(c, "Chave", m.Texto("Chave"), acao != 9);
            Fiscal.Preenche(c, "NroMDFe", m.Int("nMDF"), acao != 9);
            Fiscal.Preenche(c, "Emissao", m["dhEmi"], acao != 9);
            Fiscal.Preenche(c, "Situacao", m.Int("cSitMDFe"), acao != 9);
            Fiscal.Preenche(c, "Empresa", m.Int("Empresa"), acao != 9);
            Fiscal.Preenche(c, "NumeroProtocolo", m.Texto("NumeroProtocolo").Length > 0 ? m.Texto("NumeroProtocolo") : Fiscal.Tag(m.Texto("XmlDanfe"), "protMDFe", "nProt"), acao != 9);
            Fiscal.Preenche(c, "NroProtocoloLote", m.Texto("NroProtocoloLote"), acao != 9);
            Fiscal.Preenche(c, "NroLote", m.Int("NroLote"), acao != 9);
            Fiscal.Preenche(c, "UrlConsulta", m.Texto("UrlConsulta"), acao != 9);
            Fiscal.Preenche(c, "dhRecbto", m["dhRecbto"], acao != 9);
            return Program.Json(c);
        }

        /// <summary>The access key is drawn when the manifest is first generated: emission now (Brasília time), a random cMDF.</summary>
        static async Task<Dictionary<string, object>> NovaChave(string cn, Dictionary<string, object> m)
        {
            var dh = DateTime.SpecifyKind(DateTime.UtcNow.AddHours(-3), DateTimeKind.Unspecified);
            dh = dh.AddTicks(-(dh.Ticks % TimeSpan.TicksPerSecond));
            string k = m.Int("codUF").ToString("D2") + dh.ToString("yyMM") + Fiscal.Digitos(m.Texto("cpfCnpj")).PadLeft(14, '0') + "58" + m.Int("Serie").ToString("D3")
                + m.Int("nMDF").ToString("D9") + "1" + Random.Shared.Next(10000000, 100000000);
            k += Fiscal.Dv(k);
            await Db.ExecutaEm(cn, "UPDATE web_mdfe SET Chave = @k, dhEmi = @d WHERE Codigo = @c", "@k", k, "@d", dh, "@c", m.Int("Codigo"));
            m["Chave"] = k;
            m["dhEmi"] = dh;
            return m;
        }

        static XElement X(string n, params object[] c) => new XElement(XName.Get(n, Ns), c);
        static XElement Opt(string n, string v) => string.IsNullOrEmpty(v) ? null : X(n, v);

        /// <summary>The unsigned MDF-e, layout 3.00, road modal, own cargo (tpEmit 2) carrying the company's NF-e.</summary>
        static async Task<string> Gera(string cn, Dictionary<string, object> m)
        {
            var amb = (await Db.ConsultaEm(cn, "SELECT Valor FROM Configuracao WHERE Parametro = 'AMBIENTE'")).FirstOrDefault();
            string k = m.Texto("Chave"), fone = Fiscal.Digitos(m.Texto("telefone1"));
            var inv = CultureInfo.InvariantCulture;
            var chaves = m.Texto("chNFe").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            var mdfe = X("MDFe", X("infMDFe", new XAttribute("versao", "3.00"), new XAttribute("Id", "MDFe" + k),
                X("ide", X("cUF", k[..2]), X("tpAmb", amb.Texto("Valor") == "1" ? 1 : 2), X("tpEmit", 2), X("mod", 58), X("serie", m.Int("Serie")), X("nMDF", m.Int("nMDF")),
                    X("cMDF", k.Substring(35, 8)), X("cDV", k[43]), X("modal", 1), X("dhEmi", ((DateTime)m["dhEmi"]).ToString("yyyy-MM-dd'T'HH:mm:ss", inv) + "-03:00"),
                    X("tpEmis", 1), X("procEmi", 0), X("verProc", "PeldedexWEB 1.0"), X("UFIni", m.Texto("UFIni")), X("UFFim", m.Texto("UFFim")),
                    X("infMunCarrega", X("cMunCarrega", m.Int("cMunCarrega")), X("xMunCarrega", m.Texto("xMunCarrega"))),
                    m.Texto("UFPer").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).Select(u => X("infPercurso", X("UFPer", u)))),
                X("emit", X("CNPJ", Fiscal.Digitos(m.Texto("cpfCnpj"))), X("IE", Fiscal.Digitos(m.Texto("inscRG"))), X("xNome", m.Texto("RazaoSocial")), Opt("xFant", m.Texto("NomeFantasia")),
                    X("enderEmit", X("xLgr", m.Texto("Rua")), X("nro", m.Texto("Numero")), Opt("xCpl", m.Texto("Compl")), X("xBairro", m.Texto("Bairro")), X("cMun", m.Int("codCidade")),
                        X("xMun", m.Texto("Cidade")), Opt("CEP", Fiscal.Digitos(m.Texto("CEP"))), X("UF", m.Texto("UF")), Opt("fone", fone), Opt("email", m.Texto("Email")))),
                X("infModal", new XAttribute("versaoModal", "3.00"), X("rodo", X("veicTracao", X("cInt", m.Int("Codigo").ToString("D3")), X("placa", m.Texto("Placa")),
                    X("tara", m.Int("Tara")), X("capKG", m.Int("CapKG")), X("condutor", X("xNome", m.Texto("Condutor")), X("CPF", m.Texto("CPFCondutor"))),
                    X("tpRod", "02"), X("tpCar", "02"), X("UF", m.Texto("UFVeic"))))),
                X("infDoc", X("infMunDescarga", X("cMunDescarga", m.Int("cMunDescarga")), X("xMunDescarga", m.Texto("xMunDescarga")), chaves.Select(ch => X("infNFe", X("chNFe", ch))))),
                X("prodPred", X("tpCarga", "05"), X("xProd", m.Texto("xProd"))),
                X("tot", X("qNFe", chaves.Length), X("vCarga", Convert.ToDecimal(m["vCarga"]).ToString("F2", inv)), X("cUnid", "01"),
                    X("qCarga", Convert.ToDecimal(m["qCarga"]).ToString("F4", inv))),
                X("infAdic", X("infCpl", "MDF-e " + m.Int("nMDF") + " emitido pelo PeldedexWEB"))));
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + mdfe.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>List of ObterMunicipios.Data (getName, getId = IBGE code) of one UF.</summary>
        static async Task<IResult> Municipios(HttpRequest req)
        {
            var (_, cn) = await Db.SessaoEmpresa(req.Query["userHash"]);
            if (cn == null) return Results.StatusCode(401);
            var l = await Db.ConsultaEm(cn, "SELECT m.nrMunicipio, m.stMunicipio FROM cad_Municipios m JOIN cad_UFs u ON u.nrUF = m.nrUF " +
                "WHERE u.stUF = @uf ORDER BY m.stMunicipio", "@uf", ((string)req.Query["uf"] ?? "").ToUpperInvariant());
            return Program.Json(l.Select(r => new { getName = r.Texto("stMunicipio"), getId = r.Texto("nrMunicipio") }));
        }

        /// <summary>The DAMDFE of one manifest, as a plain PDF.</summary>
        static async Task<IResult> Damdfe(HttpRequest req)
        {
            var (_, cn) = await Db.SessaoEmpresa(req.Query["userHash"]);
            if (cn == null) return Results.StatusCode(401);
            int.TryParse(req.Query["Codigo"], out int cod);
            var m = (await Db.ConsultaEm(cn, Sql + "WHERE m.Codigo = @c", "@c", cod)).FirstOrDefault();
            if (m == null) return Results.NotFound();
            string k = m.Texto("Chave"), prot = Fiscal.Tag(m.Texto("XmlDanfe"), "protMDFe", "nProt");
            var linhas = new List<string>
            {
                m.Texto("RazaoSocial") + "   CNPJ " + Fiscal.Digitos(m.Texto("cpfCnpj")) + "   IE " + m.Texto("inscRG"),
                m.Texto("Rua") + ", " + m.Texto("Numero") + " - " + m.Texto("Bairro") + " - " + m.Texto("Cidade") + "/" + m.Texto("UF") + "   CEP " + m.Texto("CEP"),
                "", "Modelo 58   Série " + m.Int("Serie") + "   Número " + m.Int("nMDF") + "   Emissão " + ((DateTime)m["dhEmi"]).ToString("dd/MM/yyyy HH:mm:ss"),
                "Chave de acesso: " + Regex.Replace(k, ".{4}(?!$)", "$0 "),
                "Protocolo de autorização: " + (prot.Length > 0 ? prot + " " + Fiscal.Tag(m.Texto("XmlDanfe"), "protMDFe", "dhRecbto") : "(não autorizado)"),
                "Situação: " + Status[m.Int("cSitMDFe")].ToUpperInvariant(),
                "", "Modal rodoviário   Placa " + m.Texto("Placa") + "/" + m.Texto("UFVeic") + "   Tara " + m.Int("Tara") + " kg",
                "Condutor: " + m.Texto("Condutor") + "   CPF " + m.Texto("CPFCondutor"),
                "Percurso: " + string.Join(" > ", new[] { m.Texto("UFIni") }.Concat(m.Texto("UFPer").Split(',', StringSplitOptions.RemoveEmptyEntries)).Append(m.Texto("UFFim"))),
                "Carregamento: " + m.Texto("xMunCarrega") + "   Descarregamento: " + m.Texto("xMunDescarga"),
                "Produto predominante: " + m.Texto("xProd"),
                "Peso bruto " + Convert.ToDecimal(m["qCarga"]).ToString("N4", Fiscal.Br) + " kg   Valor da carga R$ " + Convert.ToDecimal(m["vCarga"]).ToString("N2", Fiscal.Br),
                "", "Documentos (NF-e):"
            };
            linhas.AddRange(m.Texto("chNFe").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).Select(ch => "   " + ch));
            if (!m.Texto("XmlDanfe").Contains("<tpAmb>1</tpAmb>")) linhas.AddRange(new[] { "", "EMITIDO EM AMBIENTE DE HOMOLOGAÇÃO - SEM VALOR FISCAL" });
            return Results.File(Fiscal.Pdf("DAMDFE - Documento Auxiliar do Manifesto Eletrônico de Documentos Fiscais", linhas), "application/pdf", "DAMDFE_" + m.Int("nMDF") + ".pdf");
        }
    }

    /// <summary>What the fiscal endpoints (Nfe.cs, Mdfe.cs, Dfe.cs) share.</summary>
    public static class Fiscal
    {
        public static readonly CultureInfo Br = CultureInfo.GetCultureInfo("pt-BR");

        public static IResult Erro(JsonObject c, string erro) { c["Erro"] = erro; return Program.Json(c); }
        public static int I(JsonObject c, string n) => c[n] is JsonValue v && v.TryGetValue(out int i) ? i : 0;
        public static string S(JsonObject c, string n) => c[n] is JsonValue v && v.TryGetValue(out string s) ? s : "";
        public static DateTime D(JsonObject c, string n) => DateTime.TryParse(S(c, n), CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d : DateTime.MinValue;

        /// <summary>Sets a field from the server's data: always, or (sempre false: the request carries the program's own state)
        /// only when the request left it empty (null, "" or 0).</summary>
        public static void Preenche(JsonObject c, string n, object v, bool sempre)
        {
            var a = c[n] as JsonValue;
            if (sempre || a == null || (a.TryGetValue(out string s) && s.Length == 0) || (a.TryGetValue(out double d) && d == 0)) c[n] = JsonSerializer.SerializeToNode(v, Db.Json);
        }

        public static string Digitos(string s) => new string((s ?? "").Where(char.IsDigit).ToArray());

        /// <summary>Text of the first element named tag inside the first element named grupo ("" when absent).</summary>
        public static string Tag(string xml, string grupo, string tag)
        {
            var g = Regex.Match(xml ?? "", "<" + grupo + "[ >].*?</" + grupo + ">", RegexOptions.Singleline);
            return g.Success ? Regex.Match(g.Value, "<" + tag + ">([^<]*)</" + tag + ">").Groups[1].Value : "";
        }

        /// <summary>Modulo-11 check digit of an access key's first 43 digits.</summary>
        public static int Dv(string k43)
        {
            int s = 0, w = 2;
            for (int i = k43.Length - 1; i >= 0; i--) { s += (k43[i] - '0') * w; w = w == 9 ? 2 : w + 1; }
            return s % 11 < 2 ? 0 : 11 - s % 11;
        }

        /// <summary>A plain A4 PDF, written by hand: a bold title, a rule, then the lines (Courier, WinAnsi), 60 to a page.</summary>
        public static byte[] Pdf(string titulo, IEnumerable<string> linhas)
        {
            static string Esc(string t) => t.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
            var objs = new List<string> { "<</Type/Catalog/Pages 2 0 R>>", "", "<</Type/Font/Subtype/Type1/BaseFont/Courier/Encoding/WinAnsiEncoding>>",
                "<</Type/Font/Subtype/Type1/BaseFont/Helvetica-Bold/Encoding/WinAnsiEncoding>>" };
            var kids = new List<string>();
            foreach (var pag in linhas.DefaultIfEmpty("").Chunk(60))
            {
                var s = new StringBuilder(kids.Count == 0 ? "BT /F2 12 Tf 40 800 Td (" + Esc(titulo) + ") Tj ET 0.5 w 40 790 m 555 790 l S " : "");
                s.Append("BT /F1 8.5 Tf 12 TL 40 772 Td");
                foreach (var l in pag) s.Append(" (" + Esc(l) + ") Tj T*");
                s.Append(" ET");
                objs.Add("<</Length " + s.Length + ">>\nstream\n" + s + "\nendstream");
                objs.Add("<</Type/Page/Parent 2 0 R/MediaBox[0 0 595 842]/Resources<</Font<</F1 3 0 R/F2 4 0 R>>>>/Contents " + objs.Count + " 0 R>>");
                kids.Add(objs.Count + " 0 R");
            }
            objs[1] = "<</Type/Pages/Kids[" + string.Join(" ", kids) + "]/Count " + kids.Count + ">>";
            var pdf = new StringBuilder("%PDF-1.4\n");
            var xref = new StringBuilder("xref\n0 " + (objs.Count + 1) + "\n0000000000 65535 f \n");
            for (int i = 0; i < objs.Count; i++)
            {
                xref.Append(pdf.Length.ToString("D10") + " 00000 n \n");
                pdf.Append(i + 1 + " 0 obj\n" + objs[i] + "\nendobj\n");
            }
            pdf.Append(xref + "trailer\n<</Size " + (objs.Count + 1) + "/Root 1 0 R>>\nstartxref\n" + pdf.Length + "\n%%EOF\n");
            return Encoding.Latin1.GetBytes(pdf.ToString());
        }
    }
}
