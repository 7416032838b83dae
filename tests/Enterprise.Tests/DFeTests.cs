/*
 * Drives the received-notes cycle end to end. NotaDoFornecedor writes, signs and sends a supplier
 * NF-e addressed to the company, so SEFAZ has a document to distribute. The first test queries
 * from the list's last NSU, saves the reply through the server and finds the note in the list. It
 * then checks that a repeat query brings nothing, confirms the operation with SEFAZ and stores the
 * reply on the server. Lista runs the list query before and after these steps, and the second test
 * only feeds DFe a hand-written reply file.
 */
using System;
using System.IO;
using System.Linq;
using MileLor;
using Peldedex.Business.NFe;
using Peldedex.ClassesApoio;
using Peldedex.Servicos;
using Xunit;
using static Peldedex.Servicos.AcoesDFe;
using static Peldedex.Servicos.ListaTransmissaoDFe;

namespace Enterprise.Tests
{
    /// <summary>
    /// Fiscal › DFe (notes received) as uiListaDFeTransmissao joins it: nfecsharp.ConsultaDfeDestinatario asks the SEFAZ stand-in
    /// for the company's documents, DFe reads the reply and SalvarTabelas hands it to the server stand-in; a recipient's
    /// manifestation goes to SEFAZ (ManifestaoDestinatario) and its reply to the server (AcoesDFe ArmazenarRetorno).
    /// </summary>
    [Collection("Fiscal")]
    public class DFeTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the fiscal login runs before every test.
        /// </summary>
        public DFeTests() { Sessao.LoginFiscal(); }

        /// <summary>A supplier's NF-e to the company, authorized by the SEFAZ stand-in (signed with the test certificate).</summary>
        static string NotaDoFornecedor(nfecsharp nfe)
        {
            var inv = System.Globalization.CultureInfo.InvariantCulture;
            DateTime dh = DateTime.Now;
            // nNF is the whole seconds in Ticks mod 900000000 plus 1, so it falls in 1..900000000.
            // cNF always has 8 digits (10000000..99999999), so repeated runs seldom reuse a number
            // or a key.
            string nNF = (dh.Ticks / 10000000 % 900000000 + 1).ToString(), cNF = (dh.Ticks % 90000000 + 10000000).ToString();
            // The key has 2+4+14+2+3+9+1+8 = 43 digits, the NF-e access key without its check
            // digit, and it uses the same emitter CNPJ as emit.
            string k = "35" + dh.ToString("yyMM") + "99888777000166" + "55" + "001" + nNF.PadLeft(9, '0') + "1" + cNF;
            // GeraDigito returns the key with its check digit appended. Substring(43) keeps only
            // that digit, which k[43] later writes into cDV.
            k += new DocumentoMDFe().GeraDigito(k).Substring(43);
            string arq = nfe.Emp.Pastas.PastaValidar + "\\NFe" + k + ".xml";
            // The Id attribute must be "NFe" plus the same key, because the signature made next
            // covers the infNFe element that carries this Id.
            File.WriteAllText(arq, "<NFe xmlns=\"http://www.portalfiscal.inf.br/nfe\"><infNFe Id=\"NFe" + k + "\" versao=\"4.00\"><ide><cUF>35</cUF><cNF>" + cNF +
                "</cNF><natOp>VENDA</natOp><mod>55</mod><serie>1</serie><nNF>" + nNF + "</nNF><dhEmi>" + dh.ToString("yyyy-MM-dd'T'HH:mm:ss", inv) + "-03:00</dhEmi>" +
                "<tpNF>1</tpNF><idDest>1</idDest><cMunFG>3550308</cMunFG><tpImp>1</tpImp><tpEmis>1</tpEmis><cDV>" + k[43] + "</cDV><tpAmb>2</tpAmb><finNFe>1</finNFe>" +
                "<indFinal>0</indFinal><indPres>1</indPres><procEmi>0</procEmi><verProc>1.0</verProc></ide><emit><CNPJ>99888777000166</CNPJ>" +
                "<xNome>FORNECEDOR EXEMPLO LTDA</xNome><IE>111222333444</IE></emit><dest><CNPJ>11222333000181</CNPJ><xNome>EMPRESA EXEMPLO LTDA</xNome></dest>" +
                "<det nItem=\"1\"/><total><ICMSTot><vNF>99.90</vNF></ICMSTot></total><transp/><pag/></infNFe></NFe>");
            // The signed copy that AssinarArquivoXML leaves in PastaXmlEnvio as
            // NFe{key}-assinado.xml is the file the lot reads below.
            Assert.StartsWith("Arquivo Assinado com sucesso", nfe.AssinarArquivoXML(arq, "infNFe"));
            // The lot name is Ticks mod 100000000 plus 1, padded to 12 digits and followed by
            // -env-lot.xml.
            string lote = nfe.Emp.Pastas.PastaXmlEmLote + "\\" + (dh.Ticks % 100000000 + 1).ToString("000000000000") + "-env-lot.xml";
            // The signed file's XML declaration is removed because a declaration cannot appear
            // inside the enviNFe element.
            File.WriteAllText(lote, "<enviNFe xmlns=\"http://www.portalfiscal.inf.br/nfe\" versao=\"4.00\"><idLote>1</idLote><indSinc>0</indSinc>" +
                File.ReadAllText(nfe.Emp.Pastas.PastaXmlEnvio + "\\NFe" + k + "-assinado.xml").Replace("<?xml version=\"1.0\" encoding=\"utf-8\"?>", "") + "</enviNFe>");
            nfe.NfeRecepcao(lote);
            return k;
        }

        static ListaTransmissaoDFeConfig Lista(int empresa)
        {
            // The date range runs from 2000 to tomorrow, so a note received moments ago falls
            // inside it.
            var cfg = new ListaTransmissaoDFeConfig { userHash = Fn.User.ID, Empresa = empresa, DataInicio = new DateTime(2000, 1, 1), DataFim = DateTime.Now.AddDays(1), Situacao = -1 };
            cfg.SetNullables();
            // The server's JSON reply is loaded back into the same config, whose Erro, NSU and
            // Dados the callers then read.
            cfg.LoadFromJson(new ServerRequest(cfg).GetJsonResponse(cfg));
            Assert.Equal("", cfg.Erro);
            return cfg;
        }

        [Fact]
        public void Notes_held_by_SEFAZ_are_imported_once_and_one_is_confirmed()
        {
            var emp = Fn.User.Empresas[0];
            var util = new NFeAux(emp);
            string chave = NotaDoFornecedor(util.NFe);

            // Consultar Sefaz from the last NSU the list shows: the new note comes (138) and is kept by the server
            string nsu = Lista(emp.Codigo).NSU;
            // When the list's NSU converts to 0, the query starts from "0"; otherwise it starts
            // from the list's own text.
            string arq = util.NFe.ConsultaDfeDestinatario(Fn.CLong(nsu) == 0 ? "0" : nsu, emp.cpfCnpj);
            Assert.True(Fn.IsFile(arq), arq);
            var dfe = new DFe(arq, emp.Codigo);
            Assert.Equal(138, dfe.cStat);
            // SalvarTabelas hands the parsed documents to the server, and its Mensagem reports how
            // many were received.
            AcoesDFeConfig salvo = dfe.SalvarTabelas();
            Assert.Equal("", salvo.Erro);
            Assert.Contains("documento(s) recebido(s)", salvo.Mensagem);
            ListaTransmissaoDFeConfig lista = Lista(emp.Codigo);
            // Single fails if the note is missing or listed twice, which is how "imported once" is
            // checked.
            DFeData nota = lista.Dados.Single(d => d.chNFE == chave);
            Assert.Equal("FORNECEDOR EXEMPLO LTDA", nota.xNome);
            Assert.Equal(99.90m, nota.vNF);
            Assert.Equal(DFe.statusOperacao.SemManifestacao, nota.cSitConf);

            // a second query finds nothing new
            dfe = new DFe(util.NFe.ConsultaDfeDestinatario(lista.NSU, emp.cpfCnpj), emp.Codigo);
            Assert.Equal(137, dfe.cStat);

            // Confirmação da Operação, as TransmitirDFe does
            var cfg = new AcoesDFeConfig(nota) { userHash = Fn.User.ID, Situacao = DFe.statusOperacao.Confirmado };
            var ret = new DFe(emp.Codigo);
            ret.LerRetornoTxtSefaz(util.NFe.ManifestaoDestinatario(nota.chNFE, emp.cpfCnpj, (int)cfg.Situacao, ""));
            Assert.False(ret.Erro, ret.Mensagem);
            Assert.Equal(135, ret.cStat);
            // The same config is reused to store SEFAZ's protocol and XML, after which the list
            // must show Confirmado with that protocol.
            cfg.Acao = AcoesDFeConfig.TpAcao.ArmazenarRetorno;
            cfg.NumeroProtocolo = ret.NumeroProtocolo;
            cfg.XML = ret.TextoXml;
            cfg.tpEvento = (int)cfg.Situacao;
            cfg.LoadFromJson(new ServerRequest(cfg).GetJsonResponse(cfg));
            Assert.Equal("", cfg.Erro);
            nota = Lista(emp.Codigo).Dados.Single(d => d.chNFE == chave);
            Assert.Equal(DFe.statusOperacao.Confirmado, nota.cSitConf);
            Assert.Equal(ret.NumeroProtocolo, nota.NrProt);
        }

        [Fact]
        public void A_reply_short_of_maxNSU_says_more_documents_remain()
        {
            // The GUID in the file name keeps separate runs from sharing the reply file.
            string arq = Path.Combine(Path.GetTempPath(), "retDistDFeInt-" + Guid.NewGuid() + ".xml");
            File.WriteAllText(arq, "<retDistDFeInt xmlns=\"http://www.portalfiscal.inf.br/nfe\" versao=\"1.01\"><tpAmb>2</tpAmb><cStat>138</cStat>" +
                "<xMotivo>Documento localizado</xMotivo><ultNSU>000000000000005</ultNSU><maxNSU>000000000000009</maxNSU></retDistDFeInt>");
            // Because ultNSU 5 is below maxNSU 9, the continuation message must say SEFAZ holds
            // more documents.
            Assert.StartsWith("SEFAZ possui mais documentos", new DFe(arq, Fn.User.Empresas[0].Codigo).MensagemContinuacao);
        }
    }
}
