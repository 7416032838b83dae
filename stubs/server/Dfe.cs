// Stand-in for the program's web server (PeldedexWEB): the endpoints of Fiscal › DFe, the NF-e received by the company
// (ListaTransmissaoDFe, AcoesDFe: SalvarTabelas keeps what the SEFAZ distribution returned, ArmazenarRetorno the
// recipient's manifestation, DownloadXML, DownloadDanfePDF with the DANFE PDF), over the company database's web_dfe
// (stubs/server/seed-mdfe.sql). A reply is the request's own config with the server's fields filled in (Mdfe.cs: Fiscal).
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Xml.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Peldedex.ServerStandIn
{
    public static class Dfe
    {
        // DFe.statusOperacao, by event code
        static string Sit(int s) => s switch { 210200 => "Confirmado", 210210 => "Ciencia", 210220 => "Desconhecida", 210240 => "NãoRealizada", _ => "SemManifestacao" };
        const string Ufs = "RO11AC12AM13RR14PA15AP16TO17MA21PI22CE23RN24PB25PE26AL27SE28BA29MG31ES32RJ33SP35PR41SC42RS43MS50MT51GO52DF53";
        static string Uf(string chave)
        {
            for (int i = 0; i + 4 <= Ufs.Length; i += 4) if (chave.Length > 1 && Ufs.Substring(i + 2, 2) == chave[..2]) return Ufs.Substring(i, 2);
            return "";
        }

        public static void Map(WebApplication app)
        {
            app.MapPost("/API/ListaTransmissaoDFe", Lista);
            app.MapPost("/API/AcoesDFe", Acoes);
            app.MapGet("/API/DANFE", Danfe);
        }

        /// <summary>ListaTransmissaoDFeConfig: the notes received, issued in DataInicio..DataFim (Situacao -1: any manifestation),
        /// and in NSU the last NSU the company has imported.</summary>
        static async Task<IResult> Lista(HttpRequest req)
        {
            var (c, _, cn) = await Db.Pedido(req);
            if (cn == null) return Fiscal.Erro(c, Auth.SessaoInvalida);
            int emp = Fiscal.I(c, "Empresa");
            var linhas = await Db.ConsultaEm(cn, "SELECT * FROM web_dfe WHERE (@e = 0 OR Empresa = @e) AND dhEmi BETWEEN @di AND @df AND (@s < 0 OR cSitConf = @s) ORDER BY dhEmi, Codigo",
                "@e", emp, "@di", Fiscal.D(c, "DataInicio"), "@df", Fiscal.D(c, "DataFim"), "@s", Fiscal.I(c, "Situacao"));
            c["Dados"] = JsonSerializer.SerializeToNode(linhas.Select(l =>
            {
                string k = l.Texto("chNFe");
                return new
                {
                    Checked = false, Cod = l.Int("Codigo"), DtEm = l["dhEmi"], Emp = l.Int("Empresa"), NSU = l.Texto("NSU"), chNFE = k, xNome = l.Texto("xNome"), UF = Uf(k),
                    Nro = long.Parse(k.Substring(25, 9)).ToString(), Ser = int.Parse(k.Substring(22, 3)).ToString(), vNF = l["vNF"], xSit = Sit(l.Int("cSitConf")),
                    cSitNFe = l.Int("cSitNFe"), xJust = l.Texto("xJust"), NrProt = l.Texto("NrProt"), cSitConf = l.Int("cSitConf"), Cor = "", Erro = ""
                };
            }), Db.Json);
            c["NSU"] = (await Db.ConsultaEm(cn, "SELECT MAX(NSU) AS NSU FROM web_dfe WHERE Empresa = @e", "@e", emp))[0].Texto("NSU");
            c["Erro"] = "";
            return Program.Json(c);
        }

        /// <summary>AcoesDFeConfig.TpAcao: 2 ArmazenarRetorno, 3 DownloadDanfePDF, 4 DownloadXML, 5 SalvarTabelas.</summary>
        static async Task<IResult> Acoes(HttpRequest req)
        {
            var (c, _, cn) = await Db.Pedido(req);
            if (cn == null) return Fiscal.Erro(c, Auth.SessaoInvalida);
            c["Erro"] = "";
            if (Fiscal.I(c, "Acao") == 5) return await SalvarTabelas(c, cn);
            int cod = Fiscal.I(c, "Codigo"), acao = Fiscal.I(c, "Acao");
            var d = (await Db.ConsultaEm(cn, "SELECT * FROM web_dfe WHERE Codigo = @c", "@c", cod)).FirstOrDefault();
            if (d == null) return Fiscal.Erro(c, "Documento Não Localizado: " + cod);
            switch (acao)
            {
                case 2:
                    int tp = Fiscal.I(c, "tpEvento") != 0 ? Fiscal.I(c, "tpEvento") : Fiscal.I(c, "Situacao");
                    if (Sit(tp) == "SemManifestacao" || Fiscal.S(c, "NumeroProtocolo").Length == 0) return Fiscal.Erro(c, "Evento ou protocolo da manifestação não informado!");
                    await Db.ExecutaEm(cn, "UPDATE web_dfe SET cSitConf = @s, NrProt = @p, xJust = @j, XmlEvento = @x WHERE Codigo = @c",
                        "@s", tp, "@p", Fiscal.S(c, "NumeroProtocolo"), "@j", Fiscal.S(c, "xJust"), "@x", Fiscal.S(c, "XML"), "@c", cod);
                    break;
                case 3:
                    c["Arquivo"] = req.Scheme + "://" + req.Host + "/API/DANFE?Codigo=" + cod + "&userHash=" + Uri.EscapeDataString(Fiscal.S(c, "userHash"));
                    break;
                case 4:
                    c["XML"] = d.Texto("Xml");
                    break;
                default:
                    return Fiscal.Erro(c, "Ação Não Disponível no Servidor: " + acao);
            }
            // a download answers with the note as the server has it; ArmazenarRetorno (2) keeps what the program sent
            Fiscal.Preenche(c, "Chave", d.Texto("chNFe"), acao != 2);
            Fiscal.Preenche(c, "Emissao", d["dhEmi"], acao != 2);
            Fiscal.Preenche(c, "Situacao", d.Int("cSitConf"), acao != 2);
            Fiscal.Preenche(c, "Empresa", d.Int("Empresa"), acao != 2);
            Fiscal.Preenche(c, "NumeroProtocolo", d.Texto("NrProt"), acao != 2);
            return Program.Json(c);
        }

        /// <summary>Keeps each document of a retDistDFeInt (in XML): a resNFe or nfeProc adds or updates the note (the full nfeProc
        /// replaces a summary), a cancellation event (110111) marks it cancelled.</summary>
        static async Task<IResult> SalvarTabelas(JsonObject c, string cn)
        {
            int emp = Fiscal.I(c, "Empresa");
            XElement ret;
            try { ret = XElement.Parse(Fiscal.S(c, "XML")); }
            catch (Exception ex) { return Fiscal.Erro(c, "Retorno da SEFAZ inválido: " + ex.Message); }
            const string conta = "SELECT COUNT(*) AS N FROM web_dfe WHERE Empresa = @e";
            int antes = (await Db.ConsultaEm(cn, conta, "@e", emp))[0].Int("N"), docs = 0;
            foreach (var z in ret.Descendants().Where(e => e.Name.LocalName == "docZip"))
            {
                using var gz = new GZipStream(new MemoryStream(Convert.FromBase64String(z.Value.Trim())), CompressionMode.Decompress);
                string xml = new StreamReader(gz).ReadToEnd();
                var r = XElement.Parse(xml);
                XElement F(XElement de, string n) => de?.Descendants().FirstOrDefault(e => e.Name.LocalName == n);
                string T(XElement de, string n) => F(de, n)?.Value ?? "";
                long nsu = long.Parse(z.Attribute("NSU")?.Value ?? "0");
                docs++;
                if (r.Name.LocalName is "resNFe" or "nfeProc")
                {
                    var em = r.Name.LocalName == "resNFe" ? r : F(r, "emit");
                    await Db.ExecutaEm(cn, "INSERT INTO web_dfe (Empresa, NSU, chNFe, CNPJ, xNome, IE, dhEmi, tpNF, vNF, nProt, cSitNFe, Xml) " +
                        "VALUES (@e, @n, @k, @cnpj, @x, @ie, @dh, @tp, @v, @p, @s, @xml) ON DUPLICATE KEY UPDATE NSU = GREATEST(NSU, VALUES(NSU)), " +
                        "Xml = IF(VALUES(Xml) LIKE '<nfeProc%', VALUES(Xml), Xml), cSitNFe = IF(cSitNFe = 3, 3, VALUES(cSitNFe))",
                        "@e", emp, "@n", nsu, "@k", T(r, "chNFe"), "@cnpj", T(em, "CNPJ") + T(em, "CPF"), "@x", T(em, "xNome"), "@ie", T(em, "IE"),
                        "@dh", DateTimeOffset.Parse(T(r, "dhEmi"), CultureInfo.InvariantCulture).DateTime, "@tp", T(r, "tpNF"),
                        "@v", decimal.Parse(T(r, "vNF"), CultureInfo.InvariantCulture), "@p", T(r, "nProt"), "@s", r.Name.LocalName == "nfeProc" ? "1" : T(r, "cSitNFe"), "@xml", xml);
                }
                else if (T(r, "tpEvento") == "110111")
                    await Db.ExecutaEm(cn, "UPDATE web_dfe SET cSitNFe = 3, NSU = GREATEST(NSU, @n) WHERE Empresa = @e AND chNFe = @k", "@n", nsu, "@e", emp, "@k", T(r, "chNFe"));
            }
            int novos = (await Db.ConsultaEm(cn, conta, "@e", emp))[0].Int("N") - antes;
            c["Mensagem"] = docs + " documento(s) recebido(s) da SEFAZ, " + novos + " nota(s) nova(s) importada(s). Último NSU: " + T0(ret, "ultNSU");
            return Program.Json(c);
        }

        static string T0(XElement de, string n) => de.Descendants().FirstOrDefault(e => e.Name.LocalName == n)?.Value ?? "";

        /// <summary>The DANFE of a note received, as a plain PDF: the items when the full NF-e is known, the summary otherwise.</summary>
        static async Task<IResult> Danfe(HttpRequest req)
        {
            var (_, cn) = await Db.SessaoEmpresa(req.Query["userHash"]);
            if (cn == null) return Results.StatusCode(401);
            int.TryParse(req.Query["Codigo"], out int cod);
            var d = (await Db.ConsultaEm(cn, "SELECT f.*, e.RazaoSocial, e.cpfCnpj FROM web_dfe f LEFT JOIN Empresa e ON e.Codigo = f.Empresa WHERE f.Codigo = @c", "@c", cod)).FirstOrDefault();
            if (d == null) return Results.NotFound();
            string k = d.Texto("chNFe");
            // the full note (nfeProc) as Nfe.cs writes a DANFE; of a summary (resNFe) what it holds
            var linhas = d.Texto("Xml").StartsWith("<nfeProc") ? Nfe.Danfe(XDocument.Parse(d.Texto("Xml")), d.Int("cSitNFe") == 3) : new List<string>
            {
                "DANFE - DOCUMENTO AUXILIAR DA NOTA FISCAL ELETRÔNICA", "",
                "Emitente: " + d.Texto("xNome") + "   CNPJ/CPF " + d.Texto("CNPJ") + "   IE " + d.Texto("IE"),
                "Destinatário: " + d.Texto("RazaoSocial") + "   CNPJ " + d.Texto("cpfCnpj"),
                "", (d.Int("tpNF") == 0 ? "Entrada" : "Saída") + "   Modelo 55   Série " + int.Parse(k.Substring(22, 3)) + "   Número " + long.Parse(k.Substring(25, 9))
                    + "   Emissão " + ((DateTime)d["dhEmi"]).ToString("dd/MM/yyyy HH:mm:ss"),
                "Chave de acesso: " + string.Join(" ", Enumerable.Range(0, 11).Select(i => k.Substring(i * 4, 4))),
                "Protocolo de autorização: " + d.Texto("nProt") + "   Situação: " + (d.Int("cSitNFe") == 3 ? "CANCELADA" : d.Int("cSitNFe") == 2 ? "DENEGADA" : "AUTORIZADA"),
                "Valor total da nota: R$ " + Convert.ToDecimal(d["vNF"]).ToString("N2", Fiscal.Br), "",
                "Resumo da NF-e: o documento completo fica disponível após a manifestação do destinatário."
            };
            linhas.Add("");
            linhas.Add("Manifestação do destinatário: " + Sit(d.Int("cSitConf")) + (d.Texto("NrProt").Length > 0 ? "   Protocolo " + d.Texto("NrProt") : ""));
            return Results.File(Fiscal.Pdf(linhas[0], linhas.Skip(2)), "application/pdf", "DANFE_" + k + ".pdf");
        }
    }
}
