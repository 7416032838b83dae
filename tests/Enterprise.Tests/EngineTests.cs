/*
 * Drives the NFe engine end to end through nfecsharp. NovaEmpresa builds a company configuration
 * in its own new temp folder, loads a certificate file found relative to this source file, and
 * creates the engine's folders. Nota writes a minimal NFe into that company's validate folder.
 * Tests then sign, validate and query status. Each test gets a fresh company, so tests share no
 * files.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using MileLor;
using NFe.Components;
using NFe.Settings;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>The NFe engine (NFe.*) through nfecsharp: signing, schema validation and the SEFAZ stand-in.</summary>
    public class EngineTests
    {
        /// <summary>
        /// This key is used both as the infNFe Id (after "NFe") and in file names. The signed
        /// file's name is derived from it.
        /// </summary>
        const string Chave = "35240111222333000181550010000000011123456788";

        static Empresa NovaEmpresa([CallerFilePath] string fonte = "")
        {
            // The Guid in the folder name keeps tests, and repeated runs, from reading each
            // other's files.
            string pasta = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "EngineTests-" + Guid.NewGuid().ToString("N"))).FullName;
            var emp = new Empresa(pasta, "4.00", 2, TipoAplicativo.Nfe, TipoProtocolo.Original) { CNPJ = "11222333000181", UFCod = 35, UnidadeFederativa = "SP" };
            emp.Pastas.PastaSchemas = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NFe", "Schemas");
            emp.TipoCertificado = Empresa.TpCertificado.TpCertificadoArquivo;
            // CallerFilePath supplies the compile-time path of this source file. The certificate
            // is therefore found under .run/cert two folders up, whatever the working folder is.
            emp.CertificadoArquivo = Path.Combine(Path.GetDirectoryName(fonte), "..", "..", ".run", "cert", "empresa.pfx");
            emp.CertificadoSenha = "peldedex";
            emp.X509Certificado = emp.BuscaConfiguracaoCertificado(true);
            // The company's folders (validate, send and so on) are created here. Nota and the
            // signing step write into them, so this must run before either.
            new nfecsharp(emp).CriaPastasNFe();
            return emp;
        }

        static string Nota(Empresa emp, string nome, string extra)
        {
            string arquivo = emp.Pastas.PastaValidar + "\\" + nome + ".xml";
            // The extra text goes between total and transp. An unknown element placed there breaks
            // schema validation, which the last assertion of the signing test uses.
            File.WriteAllText(arquivo, "<NFe xmlns=\"http://www.portalfiscal.inf.br/nfe\"><infNFe Id=\"NFe" + Chave + "\" versao=\"4.00\"><ide><cUF>35</cUF>" +
                "<cNF>12345678</cNF><natOp>Venda</natOp><mod>55</mod><serie>1</serie><nNF>1</nNF><dhEmi>2024-01-10T10:00:00-03:00</dhEmi><tpNF>1</tpNF>" +
                "<idDest>1</idDest><cMunFG>3550308</cMunFG><tpImp>1</tpImp><tpEmis>1</tpEmis><cDV>8</cDV><tpAmb>2</tpAmb><finNFe>1</finNFe><indFinal>1</indFinal>" +
                "<indPres>1</indPres><procEmi>0</procEmi><verProc>4.00</verProc></ide><emit/><det nItem=\"1\"/><total/>" + extra + "<transp/><pag/></infNFe></NFe>");
            return arquivo;
        }

        [Fact]
        public void Status_do_servico_vem_do_stand_in_da_SEFAZ()
        {
            var emp = NovaEmpresa();
            // as uiFuncoes' Status do Serviço: the reply's message, not the engine's failure text
            Assert.Equal("Serviço em Operação", new nfecsharp(emp).NfeStatusServico());
        }

        [Fact]
        public void Nota_assinada_e_valida_e_alteracoes_sao_apontadas()
        {
            var emp = NovaEmpresa();
            var nfe = new nfecsharp(emp);

            // Signing writes NFe<key>-assinado.xml into the send folder. The next line reads it
            // from there.
            Assert.StartsWith("Arquivo Assinado com sucesso", nfe.AssinarArquivoXML(Nota(emp, "NFe" + Chave, ""), "infNFe"));
            string assinada = emp.Pastas.PastaXmlEnvio + "\\NFe" + Chave + "-assinado.xml";
            Assert.Equal("", nfe.ValidarArquivoXML(assinada));

            string alterada = emp.Pastas.PastaValidar + "\\alterada.xml";
            // Changing one signed value after signing keeps the schema valid but breaks the
            // digest. Validation must then report the signature, not a schema error.
            File.WriteAllText(alterada, File.ReadAllText(assinada).Replace("<natOp>Venda</natOp>", "<natOp>Troca</natOp>"));
            Assert.Contains("Assinatura digital inválida", nfe.ValidarArquivoXML(alterada));

            // The schema error for the unknown element quotes its name, 'foo'. That shows
            // validation runs as part of signing.
            Assert.Contains("'foo'", nfe.AssinarArquivoXML(Nota(emp, "invalida", "<foo/>"), "infNFe"));
        }

        [Fact]
        public void Chave_e_totais_vem_dos_codigos_e_dos_itens_da_nota()
        {
            // the access key carries the caller's numeric code before its check digit
            Assert.Equal("12345678", new nfecsharp(NovaEmpresa()).ChaveAcessoNFe("35", "2024-01-10", "11222333000181", 55, 1, 1, 1, 12345678).Substring(35, 8));

            var capa = new NFeDllv2.GerenciaNFe.Interface.NFE_Capa();
            capa.Itens.Add(new NFeDllv2.GerenciaNFe.Interface.NFE_Produtos { vFCP = 1.5m, vFCPST = 2m, idTipoServico = 1, vrTotalBruto = 100m, vICMSSTRet = 3m });
            capa.Itens.Add(new NFeDllv2.GerenciaNFe.Interface.NFE_Produtos { vFCP = 0.5m, vrTotalBruto = 40m });
            // vFCP sums over the items: 1.5 + 0.5 = 2. Only the first item has idTipoServico set,
            // so cRegTribISS is expected to be its 100 and not 100 + 40.
            Assert.Equal(2m, capa.vFCP);
            Assert.Equal(100m, capa.cRegTribISS);
        }
    }
}
