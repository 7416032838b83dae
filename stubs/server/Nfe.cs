// Stand-in for the program's web server (PeldedexWEB): the NF-e endpoints of the NF-e list and Funções SEFAZ screens
// (ListaTransmissaoNFe, GetXMLNFe, GetDanfeNFe + the DANFE PDF it points to, EnviarEventosNFe, UploadArquivosFiscais,
// InutilizarNumeracao) over the session company's database. Each takes the program's NFeServiceConfig JSON and answers
// the same object, filled in, with Erro empty on success. A note's XML is built here from NFE_Capa, Empresa,
// NFE_Produtos and Produto (rows of seed-nfe.sql) until the program stores its signed XML.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Xml.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Peldedex.ServerStandIn
{
    public static class Nfe
    {
        static readonly XNamespace Ns = "http://www.portalfiscal.inf.br/nfe";
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        static readonly ConcurrentDictionary<string, byte[]> Danfes = new ConcurrentDictionary<string, byte[]>();
        // GerenciaCapaNFe.status
        static readonly Dictionary<int, string> Status = new Dictionary<int, string>
        {
            [0] = "Pendente", [1] = "Assinada", [2] = "Transmitida", [3] = "Autorizada", [4] = "Cancelada", [6] = "Rejeitada", [10] = "Excluída",
            [11] = "Denegada", [12] = "Contingência EPEC", [13] = "Inutilizado", [14] = "Em Processamento"
        };

        public static void Map(WebApplication app)
        {
            app.MapPost("/API/ListaTransmissaoNFe", (HttpRequest r) => Atende(r, Lista));
            app.MapPost("/API/GetXMLNFe", (HttpRequest r) => Atende(r, (c, p) => Nota(c, p, false)));
            app.MapPost("/API/GetDanfeNFe", (HttpRequest r) => Atende(r, (c, p) => Nota(c, p, true)));
            app.MapGet("/API/Danfe/{id}", (string id) => Danfes.TryGetValue(id, out var pdf) ? Results.File(pdf, "application/pdf", id) : Results.NotFound());
            app.MapPost("/API/EnviarEventosNFe", (HttpRequest r) => Atende(r, Evento));
            app.MapPost("/API/UploadArquivosFiscais", (HttpRequest r) => Atende(r, Upload));
            app.MapPost("/API/InutilizarNumeracao", (HttpRequest r) => Atende(r, Inutiliza));
        }

        /// <summary>The request's session (userHash in the body or the query) and its company database.</summary>
        class Pedido
        {
            public HttpRequest Req;
            public Dictionary<string, object> Sessao;
            public string Conexao;
            public Task<List<Dictionary<string, object>>> Consulta(string sql, params object[] p) { return Db.ConsultaEm(Conexao, sql, p); }
            public Task<int> Executa(string sql, params object[] p) { return Db.ExecutaEm(Conexao, sql, p); }
            public Task<int> ProxCodigo(string tabela) { return Db.ProxCodigo(Conexao, tabela); }
        }

        static Task<IResult> Atende(HttpRequest req, Func<JsonObject, Pedido, Task<string>> acao)
        {
            return Db.Atende(req, (c, s, cx) => acao(c, new Pedido { Req = req, Sessao = s, Conexao = cx }));
        }

        static string T(JsonObject c, string n) { return c[n]?.ToString() ?? ""; }
        static int I(JsonObject c, string n) { int.TryParse(T(c, n), out int i); return i; }
        static DateTime D(JsonObject c, string n) { return DateTime.TryParse(T(c, n), Inv, DateTimeStyles.None, out var d) ? d : DateTime.Now; }
        static string F(decimal v, int casas = 2) { return v.ToString("F" + casas, Inv); }
        static decimal Dec(Dictionary<string, object> l, string c) { return l.TryGetValue(c, out var v) && v != null ? Convert.ToDecimal(v) : 0m; }

        /// <summary>ListaTransmissaoNFeConfig: the notes of Empresa issued between DataInicio and DataFim (Modelo 0 and Situacao 999: all).</summary>
        static async Task<string> Lista(JsonObject c, Pedido p)
        {
            var dados = await p.Consulta("SELECT c.Codigo NFeCod, c.dtEmissao NFeDtEm, c.nrModeloNF NFeMod, c.idEmitente NFeEmit, c.TipoNota NFeTp, " +
                "CAST(c.NroNfe AS CHAR) NFeNr, n.stNaturezaOperacao NFeNatOp, CAST(i.cfop AS CHAR) NFeCfop, c.Chave NFeChave, " +
                "COALESCE(NULLIF(d.RazaoSocial, ''), d.Nome) NFeDest, c.flFinalizado NFeIsFin, c.stStatus NFeCodStat, c.ValorTotal NFeTot " +
                "FROM NFE_Capa c LEFT JOIN Empresa d ON d.Codigo = IF(c.idFornecedor <> 0, c.idFornecedor, c.idCliente) " +
                "LEFT JOIN (SELECT nrNotaFiscal, MIN(nrCfop) cfop FROM NFE_Produtos GROUP BY nrNotaFiscal) i ON i.nrNotaFiscal = c.Codigo " +
                "LEFT JOIN cad_NaturezasOperacoes n ON n.idCfop = i.cfop " +
                "WHERE (@e = 0 OR c.idEmitente = @e) AND c.dtEmissao BETWEEN @i AND @f AND (@m = 0 OR c.nrModeloNF = @m) AND (@s = 999 OR c.stStatus = @s) " +
                "ORDER BY c.nrModeloNF, c.NroNfe",
                "@e", I(c, "Empresa"), "@i", D(c, "DataInicio"), "@f", D(c, "DataFim"), "@m", I(c, "Modelo"), "@s", I(c, "Situacao"));
            var lista = new JsonArray();
            foreach (var l in dados)
            {
                l["NFeIsFin"] = l.Int("NFeIsFin") == 1;
                l["NFeStat"] = Status.GetValueOrDefault(l.Int("NFeCodStat"), l.Texto("NFeCodStat"));
                l["Erro"] = "";
                lista.Add(System.Text.Json.JsonSerializer.SerializeToNode(l, Db.Json));
            }
            c["Dados"] = lista;
            return "";
        }

        /// <summary>GetXMLNFeConfig by Codigo or Chave, as the program's GetXMLNFeConfig.Load fills it; with danfe, Arquivo is the
        /// address of the note's DANFE (PDF).</summary>
        static async Task<string> Nota(JsonObject c, Pedido p, bool danfe)
        {
            int codigo = I(c, "Codigo");
            var n = (await p.Consulta("SELECT * FROM NFE_Capa WHERE " + (codigo != 0 ? "Codigo = @c" : "Chave = @c"), "@c", codigo != 0 ? codigo : T(c, "Chave"))).FirstOrDefault();
            if (n == null) return "Nota Fiscal Não Localizada no Sistema [" + (codigo != 0 ? codigo.ToString() : T(c, "Chave")) + "]";
            string xml = c["IsDistribuicao"]?.GetValue<bool>() == true && n.Texto("XmlDanfe").Length > 0 ? n.Texto("XmlDanfe") : n.Texto("stXml");
            if (xml.Length == 0) xml = n.Texto("XmlDanfe");
            if (xml.Length == 0 && n.Int("flFinalizado") == 1) xml = await GeraXml(p, n);
            int modelo = n.Int("nrModeloNF") == 65 ? 65 : 55;
            var serie = (await p.Consulta("SELECT SerieNfe FROM Empresa WHERE Codigo = @e", "@e", n.Int("idEmitente"))).FirstOrDefault();
            c["Codigo"] = n.Int("Codigo"); c["Empresa"] = n.Int("idEmitente"); c["XML"] = xml; c["NroNFe"] = n.Int("NroNfe");
            c["Emissao"] = n["dtEmissao"] as DateTime?; c["Chave"] = n.Texto("Chave"); c["Modelo"] = modelo; c["Situacao"] = n.Int("stStatus");
            c["ConsumidorCpfCnpj"] = modelo == 65 ? n.Texto("ConsumidorCpfCnpj") : ""; c["ValorTotal"] = Dec(n, "ValorTotal");
            c["NroProtocolo"] = n.Texto("NroProtocolo"); c["ProtocoloNFE"] = n.Texto("ProtocoloNFE"); c["cIdToken"] = n.Texto("cIdToken");
            c["CSC"] = n.Texto("CSC"); c["stCodigoNf"] = n.Texto("stCodigoNf"); c["Serie"] = Math.Max(serie.Int("SerieNfe"), 1);
            c["Finalizada"] = n.Int("flFinalizado") == 1;
            if (!danfe) return "";
            if (xml.Length == 0) return "Não Foi Possível Obter o XML da Nota Fiscal!";
            string id = Db.NovoToken() + ".pdf";
            var linhas = Danfe(XDocument.Parse(xml), n.Int("stStatus") == 4);
            Danfes[id] = Fiscal.Pdf(linhas[0], linhas.Skip(2));
            c["Arquivo"] = p.Req.Scheme + "://" + p.Req.Host + "/API/Danfe/" + id;
            return "";
        }

        /// <summary>The unsigned NF-e 4.00 of a finalized note; its access key (and cNF) is made once and kept in NFE_Capa.</summary>
        static async Task<string> GeraXml(Pedido p, Dictionary<string, object> n)
        {
            var emit = (await p.Consulta("SELECT * FROM Empresa WHERE Codigo = @c", "@c", n.Int("idEmitente"))).First();
            int codDest = n.Int("idFornecedor") != 0 ? n.Int("idFornecedor") : n.Int("idCliente");
            var dest = (await p.Consulta("SELECT * FROM Empresa WHERE Codigo = @c", "@c", codDest)).FirstOrDefault();
            var itens = await p.Consulta("SELECT i.*, pr.Descricao, pr.MetricaTxt, pr.stNcm, pr.CodigoRef, n.stNaturezaOperacao FROM NFE_Produtos i " +
                "LEFT JOIN Produto pr ON pr.Codigo = i.nrCodigoProduto LEFT JOIN cad_NaturezasOperacoes n ON n.idCfop = i.nrCfop WHERE i.nrNotaFiscal = @c", "@c", n.Int("Codigo"));
            var cfg = (await p.Consulta("SELECT Parametro AS `Key`, Valor FROM Configuracao")).ToDictionary(l => l.Texto("Key"), l => l.Texto("Valor"));
            string gmt = cfg.GetValueOrDefault("GMT", "-03:00"), tpAmb = cfg.GetValueOrDefault("AMBIENTE", "2");
            var dh = new DateTimeOffset(DateTime.SpecifyKind((DateTime)n["dtEmissao"], DateTimeKind.Local)).ToOffset(TimeSpan.Parse(gmt.TrimStart('+'), Inv));
            string dhEmi = dh.ToString("yyyy-MM-dd'T'HH:mm:sszzz", Inv), doc = new string(emit.Texto("cpfCnpj").Where(char.IsDigit).ToArray());
            int modelo = n.Int("nrModeloNF") == 65 ? 65 : 55, serie = Math.Max(emit.Int("SerieNfe"), 1), nNF = n.Int("NroNfe");
            string chave = n.Texto("Chave"), cNF = n.Texto("stCodigoNf");
            if (chave.Length != 44)
            {
                if (cNF.Length != 8) cNF = RandomNumberGenerator.GetInt32(10000000, 100000000).ToString();
                string k43 = emit.Int("codUF").ToString("00") + dh.ToString("yyMM") + doc.PadLeft(14, '0') + modelo + serie.ToString("000") + nNF.ToString("000000000") + "1" + cNF;
                chave = k43 + Fiscal.Dv(k43);
                await p.Executa("UPDATE NFE_Capa SET Chave = @k, stChave = @k, stCodigoNf = @n WHERE Codigo = @c", "@k", chave, "@n", cNF, "@c", n.Int("Codigo"));
                n["Chave"] = chave; n["stCodigoNf"] = cNF;
            }
            XElement X(string nome, params object[] conteudo) => new XElement(Ns + nome, conteudo);
            XElement Ender(string tag, Dictionary<string, object> e) => X(tag, X("xLgr", e.Texto("Rua")), X("nro", e.Texto("Numero").Length > 0 ? e.Texto("Numero") : "S/N"),
                e.Texto("Compl").Length > 0 ? X("xCpl", e.Texto("Compl")) : null, X("xBairro", e.Texto("Bairro")), X("cMun", e.Int("codCidade")), X("xMun", e.Texto("Cidade")),
                X("UF", e.Texto("UF")), X("CEP", new string(e.Texto("CEP").Where(char.IsDigit).ToArray())), X("cPais", 1058), X("xPais", "BRASIL"));
            string docDest = dest == null ? "" : new string(dest.Texto("cpfCnpj").Where(char.IsDigit).ToArray());
            int indIE = dest == null ? 9 : dest.Int("indIEDest");
            string natOp = itens.Select(i => i.Texto("stNaturezaOperacao")).FirstOrDefault(t => t.Length > 0) ?? "VENDA";
            decimal total = 0m;
            var det = itens.Select((i, k) =>
            {
                decimal q = Dec(i, "nrQuantidade"), v = Dec(i, "vrUnitario"), vProd = Math.Round(q * v, 2);
                total += vProd;
                string un = i.Texto("MetricaTxt").Length > 0 ? i.Texto("MetricaTxt") : "UN", csosn = emit.Int("CSOSN") == 101 ? "101" : "102";
                return X("det", new XAttribute("nItem", k + 1),
                    X("prod", X("cProd", i.Texto("CodigoRef").Length > 0 ? i.Texto("CodigoRef") : i.Texto("nrCodigoProduto")), X("cEAN", "SEM GTIN"), X("xProd", i.Texto("Descricao")),
                        X("NCM", i.Texto("stNcm")), X("CFOP", i.Int("nrCfop")), X("uCom", un), X("qCom", F(q, 4)), X("vUnCom", F(v, 10)), X("vProd", F(vProd)),
                        X("cEANTrib", "SEM GTIN"), X("uTrib", un), X("qTrib", F(q, 4)), X("vUnTrib", F(v, 10)), X("indTot", 1)),
                    X("imposto", X("ICMS", X("ICMSSN" + csosn, X("orig", 0), X("CSOSN", csosn), csosn == "101" ? new[] { X("pCredSN", "0.00"), X("vCredICMSSN", "0.00") } : null)),
                        X("PIS", X("PISOutr", X("CST", "99"), X("vBC", "0.00"), X("pPIS", "0.00"), X("vPIS", "0.00"))),
                        X("COFINS", X("COFINSOutr", X("CST", "99"), X("vBC", "0.00"), X("pCOFINS", "0.00"), X("vCOFINS", "0.00")))));
            }).ToList();
            var nfe = X("NFe", X("infNFe", new XAttribute("versao", "4.00"), new XAttribute("Id", "NFe" + chave),
                X("ide", X("cUF", emit.Int("codUF")), X("cNF", chave.Substring(35, 8)), X("natOp", natOp.Length > 60 ? natOp.Substring(0, 60) : natOp),
                    X("mod", modelo), X("serie", serie), X("nNF", nNF), X("dhEmi", dhEmi), X("tpNF", 1), X("idDest", dest == null || dest.Texto("UF") == emit.Texto("UF") ? 1 : 2),
                    X("cMunFG", emit.Int("codCidade")), X("tpImp", 1), X("tpEmis", 1), X("cDV", chave[43]), X("tpAmb", tpAmb), X("finNFe", 1), X("indFinal", indIE == 9 ? 1 : 0),
                    X("indPres", 1), X("procEmi", 0), X("verProc", "PeldedexWEB")),
                X("emit", X("CNPJ", doc), X("xNome", emit.Texto("RazaoSocial")), X("xFant", emit.Texto("NomeFantasia")), Ender("enderEmit", emit),
                    X("IE", new string(emit.Texto("inscRG").Where(char.IsDigit).ToArray())), X("CRT", Math.Max(emit.Int("TipoCrt"), 1))),
                dest == null ? null : X("dest", X(docDest.Length == 11 ? "CPF" : "CNPJ", docDest),
                    X("xNome", dest.Texto("RazaoSocial").Length > 0 ? dest.Texto("RazaoSocial") : dest.Texto("Nome")), Ender("enderDest", dest), X("indIEDest", indIE),
                    indIE == 1 ? X("IE", new string(dest.Texto("inscRG").Where(char.IsDigit).ToArray())) : null),
                det,
                X("total", X("ICMSTot", new[] { "vBC", "vICMS", "vICMSDeson", "vFCP", "vBCST", "vST", "vFCPST", "vFCPSTRet" }.Select(t => X(t, "0.00")), X("vProd", F(total)),
                    new[] { "vFrete", "vSeg", "vDesc", "vII", "vIPI", "vIPIDevol", "vPIS", "vCOFINS", "vOutro" }.Select(t => X(t, "0.00")), X("vNF", F(total)))),
                X("transp", X("modFrete", 9)),
                X("pag", X("detPag", X("tPag", "01"), X("vPag", F(total))))));
            string xml = nfe.ToString(SaveOptions.DisableFormatting);
            await p.Executa("UPDATE NFE_Capa SET stXml = @x WHERE Codigo = @c", "@x", xml, "@c", n.Int("Codigo"));
            return xml;
        }

        /// <summary>The DANFE's text: the note's key, number, parties, items, totals and protocol, from its XML (NFe or nfeProc).</summary>
        internal static List<string> Danfe(XDocument x, bool cancelada)
        {
            string V(XElement e, params string[] caminho) { foreach (var c in caminho) e = e?.Element(Ns + c); return e?.Value ?? ""; }
            var inf = x.Descendants(Ns + "infNFe").First();
            XElement ide = inf.Element(Ns + "ide"), emit = inf.Element(Ns + "emit"), dest = inf.Element(Ns + "dest"), tot = inf.Element(Ns + "total")?.Element(Ns + "ICMSTot");
            var prot = x.Descendants(Ns + "infProt").FirstOrDefault();
            string chave = inf.Attribute("Id")?.Value.Replace("NFe", "") ?? "";
            string Doc(XElement e) => V(e, "CNPJ").Length > 0 ? "CNPJ " + V(e, "CNPJ") : "CPF " + V(e, "CPF");
            string Ender(XElement e) => e == null ? "" : "  " + V(e, "xLgr") + ", " + V(e, "nro") + " - " + V(e, "xBairro") + " - " + V(e, "xMun") + "/" + V(e, "UF") + " - CEP " + V(e, "CEP");
            string Dh(string s) => DateTimeOffset.TryParse(s, Inv, DateTimeStyles.None, out var d) ? d.ToString("dd/MM/yyyy HH:mm:ss") : s;
            decimal N(string s) => decimal.Parse(s.Length > 0 ? s : "0", Inv);
            var l = new List<string>
            {
                "DANFE - DOCUMENTO AUXILIAR DA NOTA FISCAL ELETRÔNICA", "",
                "NF-e Nº " + V(ide, "nNF") + "   Série " + V(ide, "serie") + "   Modelo " + V(ide, "mod") + "   Emissão " + Dh(V(ide, "dhEmi")) + "   " + (V(ide, "tpNF") == "1" ? "1 - SAÍDA" : "0 - ENTRADA"),
                "Chave de acesso: " + string.Join(" ", Enumerable.Range(0, 11).Select(i => chave.Length == 44 ? chave.Substring(i * 4, 4) : "")).Trim(),
                prot != null && V(prot, "cStat") == "100" ? "Protocolo de autorização: " + V(prot, "nProt") + "  " + Dh(V(prot, "dhRecbto")) : "SEM PROTOCOLO DE AUTORIZAÇÃO - SEM VALOR FISCAL",
                V(ide, "tpAmb") == "2" ? "EMITIDA EM AMBIENTE DE HOMOLOGAÇÃO - SEM VALOR FISCAL" : "",
                cancelada ? "*** NF-e CANCELADA ***" : "",
                "Natureza da operação: " + V(ide, "natOp"), "",
                "EMITENTE: " + V(emit, "xNome") + "   " + Doc(emit) + "   IE " + V(emit, "IE"), Ender(emit?.Element(Ns + "enderEmit")), "",
                dest == null ? "DESTINATÁRIO: não identificado" : "DESTINATÁRIO: " + V(dest, "xNome") + "   " + Doc(dest) + (V(dest, "IE").Length > 0 ? "   IE " + V(dest, "IE") : ""),
                Ender(dest?.Element(Ns + "enderDest")), "",
                "PRODUTOS / SERVIÇOS",
                string.Format("{0,-10} {1,-32} {2,-8} {3,-4} {4,-3} {5,10} {6,12} {7,12}", "CÓDIGO", "DESCRIÇÃO", "NCM", "CFOP", "UN", "QTDE", "V.UNIT", "V.TOTAL")
            };
            foreach (var d in inf.Elements(Ns + "det"))
            {
                var p = d.Element(Ns + "prod");
                string xProd = V(p, "xProd");
                l.Add(string.Format(Inv, "{0,-10} {1,-32} {2,-8} {3,-4} {4,-3} {5,10:N4} {6,12:N2} {7,12:N2}", V(p, "cProd"), xProd.Length > 32 ? xProd.Substring(0, 32) : xProd,
                    V(p, "NCM"), V(p, "CFOP"), V(p, "uCom"), N(V(p, "qCom")), N(V(p, "vUnCom")), N(V(p, "vProd"))));
            }
            l.Add("");
            l.Add("CÁLCULO DO IMPOSTO");
            foreach (var (rotulo, campo) in new[] { ("Base de cálculo do ICMS", "vBC"), ("Valor do ICMS", "vICMS"), ("Valor total dos produtos", "vProd"), ("Valor do frete", "vFrete"),
                ("Desconto", "vDesc"), ("Valor total da nota", "vNF") })
                l.Add(string.Format(Inv, "  {0,-30} {1,14:N2}", rotulo, N(V(tot, campo))));
            return l.Where((s, i) => s.Length > 0 || i == 0 || l[i - 1].Length > 0).ToList();
        }

        /// <summary>NFeEventosConfig (Acao 0 ArmazenarXML, 2 ArmazenarXMLCancelamento): keeps the event's procEventoNFe in NFE_Eventos;
        /// a cancellation marks the note Cancelada, a correction letter keeps its sequence on the note.</summary>
        static async Task<string> Evento(JsonObject c, Pedido p)
        {
            int acao = I(c, "Acao");
            if (acao != 0 && acao != 2) return "Ação Não Suportada pelo Servidor: " + acao;
            XDocument x;
            try { x = XDocument.Parse(T(c, "XML")); } catch (Exception ex) { return "XML do Evento Inválido: " + ex.Message; }
            var ret = x.Descendants(Ns + "retEvento").Elements(Ns + "infEvento").FirstOrDefault();
            if (x.Root.Name != Ns + "procEventoNFe" || ret == null) return "O XML Não é a Distribuição de um Evento de NF-e (procEventoNFe)!";
            string V(string n) => ret.Element(Ns + n)?.Value ?? "";
            if (V("cStat") != "135" && V("cStat") != "136") return "Evento Não Registrado pela SEFAZ: " + V("cStat") + " - " + V("xMotivo");
            string chave = V("chNFe"), tp = V("tpEvento");
            bool cancela = tp == "110111";
            if (cancela != (acao == 2)) return "Ação Não Corresponde ao Evento " + tp;
            var n = (await p.Consulta("SELECT Codigo, NroNfe FROM NFE_Capa WHERE Chave = @k", "@k", chave)).FirstOrDefault();
            int seq = int.TryParse(V("nSeqEvento"), out int sq) ? sq : I(c, "Sequencia");
            // the file name NFE_Eventos gives the event's distribution XML
            string nome = (tp == "110110" ? "cce-" + chave : tp + chave) + "-procEventoNFe_" + seq + ".xml";
            await p.Executa("INSERT INTO NFE_Eventos (Codigo, Data, CodNotaFiscal, NroNfe, stChave, DescTipoEvento, CodTipoEvento, Numero, Sequ, stXml, NroProtocolo, " +
                "ArquivoXml, Usuario, UsuarioNome) VALUES (@c, @d, @n, @nr, @k, @de, @tp, @s, @s, @x, @p, @a, @u, @un)", "@c", await p.ProxCodigo("NFE_Eventos"),
                "@d", D(c, "Data"), "@n", n.Int("Codigo"), "@nr", n.Int("NroNfe"), "@k", chave, "@de", T(c, "DescricaoEvento").Length > 0 ? T(c, "DescricaoEvento") : V("xEvento"),
                "@tp", int.Parse(tp), "@s", seq, "@x", x.ToString(SaveOptions.DisableFormatting), "@p", V("nProt"), "@a", nome,
                "@u", p.Sessao.Int("CodigoUsuarioLocal"), "@un", p.Sessao.Texto("Nome"));
            if (cancela && n != null)
                await p.Executa("UPDATE NFE_Capa SET stStatus = 4, CancData = @d, CancProtocolo = @p, MotivoExclusao = @m WHERE Codigo = @c",
                    "@d", D(c, "Data"), "@p", V("nProt"), "@m", T(c, "Motivo"), "@c", n.Int("Codigo"));
            if (tp == "110110" && n != null) await p.Executa("UPDATE NFE_Capa SET NroCartaCorrecao = @s WHERE Codigo = @c AND NroCartaCorrecao < @s", "@s", seq, "@c", n.Int("Codigo"));
            c["xJust"] = (cancela ? "Cancelamento Armazenado" : "Evento Armazenado") + (n == null ? " (NF-e não encontrada no sistema)" : " para a NF-e " + n.Int("NroNfe"));
            return "";
        }

        /// <summary>UploadArquivosFiscaisConfig: keeps each file's XML under the company, folder and name it came with.</summary>
        static async Task<string> Upload(JsonObject c, Pedido p)
        {
            var arquivos = (c["Arquivos"] as JsonArray)?.OfType<JsonObject>().ToList() ?? new List<JsonObject>();
            if (arquivos.Count == 0) return "Nenhum Arquivo Informado!";
            var ruins = arquivos.Where(a => { try { XDocument.Parse(T(a, "XML")); return false; } catch (Exception) { return true; } }).Select(a => T(a, "Nome")).ToList();
            if (ruins.Count > 0) return "Arquivo(s) com XML Inválido: " + string.Join(", ", ruins);
            foreach (var a in arquivos)
                await Db.Executa("INSERT INTO web_arquivo_fiscal (CodEmpresa, Folder, Nome, Xml, Recebido) VALUES (@e, @f, @n, @x, NOW()) " +
                    "ON DUPLICATE KEY UPDATE Xml = VALUES(Xml), Recebido = NOW()", "@e", p.Sessao.Int("CodEmpresa"), "@f", T(a, "Folder").Replace('\\', '/'), "@n", T(a, "Nome"), "@x", T(a, "XML"));
            c["Arquivos"] = new JsonArray();
            c["xJust"] = arquivos.Count + " Arquivo(s) Recebido(s)";
            return "";
        }

        /// <summary>NFeInutilizarConfig (Acao ArmazenarXMLeGerarNFs): from the procInutNFe homologated by SEFAZ, every number of the range
        /// becomes an Inutilizado note of Empresa carrying that XML (existing notes not yet final are marked so).</summary>
        static async Task<string> Inutiliza(JsonObject c, Pedido p)
        {
            if (I(c, "Acao") != 0) return "Ação Não Suportada pelo Servidor: " + I(c, "Acao");
            XDocument x;
            try { x = XDocument.Parse(T(c, "XML")); } catch (Exception ex) { return "XML da Inutilização Inválido: " + ex.Message; }
            var inf = x.Descendants(Ns + "retInutNFe").Elements(Ns + "infInut").FirstOrDefault();
            if (x.Root.Name != Ns + "procInutNFe" || inf == null) return "O XML Não é a Distribuição de uma Inutilização (procInutNFe)!";
            string V(string n) => inf.Element(Ns + n)?.Value ?? "";
            if (V("cStat") != "102") return "Inutilização Não Homologada pela SEFAZ: " + V("cStat") + " - " + V("xMotivo");
            int empresa = I(c, "Empresa"), mod = int.Parse(V("mod")), ini = int.Parse(V("nNFIni")), fin = int.Parse(V("nNFFin")), geradas = 0;
            string xml = x.ToString(SaveOptions.DisableFormatting), motivo = x.Descendants(Ns + "xJust").FirstOrDefault()?.Value ?? T(c, "Motivo");
            for (int nr = ini; nr <= fin; nr++)
            {
                object[] chave = { "@e", empresa, "@m", mod, "@n", nr, "@p", V("nProt"), "@x", xml, "@j", motivo, "@d", D(c, "Data") };
                if ((await p.Consulta("SELECT Codigo FROM NFE_Capa WHERE idEmitente = @e AND nrModeloNF = @m AND NroNfe = @n", chave)).Count > 0)
                    await p.Executa("UPDATE NFE_Capa SET stStatus = 13, ProtocoloNFE = @p, XmlDanfe = @x, MotivoExclusao = @j WHERE idEmitente = @e AND nrModeloNF = @m " +
                        "AND NroNfe = @n AND stStatus NOT IN (3, 4, 10, 11, 13)", chave);
                else
                    geradas += await p.Executa("INSERT INTO NFE_Capa (Codigo, NroNfe, dtEmissao, ValorTotal, stStatus, descStatus, flFinalizado, idEmitente, nrModeloNF, " +
                        "ProtocoloNFE, stXml, XmlDanfe, MotivoExclusao) VALUES (@c, @n, @d, 0, 13, 'Inutilizado', 1, @e, @m, @p, @x, @x, @j)",
                        chave.Concat(new object[] { "@c", await p.ProxCodigo("NFE_Capa") }).ToArray());
            }
            c["NrProtocolo"] = V("nProt");
            c["xJust"] = "Numeração " + ini + " a " + fin + " Inutilizada (" + geradas + " NF-e gerada(s))";
            return "";
        }
    }
}
