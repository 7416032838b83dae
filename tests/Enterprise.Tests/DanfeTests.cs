/*
 * Builds a one-item sale NF-e with ObjVendaV40 in a fresh temp folder and checks the XML it
 * creates. nfeRead reads the XML back so the number and product name can be compared. The test
 * then exports the same XML as a DANFE PDF through nfecsharp and removes the folder at the end.
 */
using System;
using System.IO;
using MileLor;
using NFeDllv2.GerenciaNFe.Interface;
using Xunit;

namespace Enterprise.Tests
{
    public class DanfeTests
    {
        [Fact]
        public void NFe_built_by_ObjVendaV40_is_read_back_and_exported_as_a_DANFE_pdf()
        {
            // The GUID gives each run its own folder, which also holds the Empresa settings for
            // the export.
            string pasta = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "DanfeTests-" + Guid.NewGuid().ToString("N"))).FullName;
            var capa = new NFE_Capa
            {
                NroNfe = 123, Serie = "1", dtEmissao = DateTime.Now.AddMinutes(-5), dtSaida = DateTime.Now, idCliente = 5, flSaida = 1, nrAmbiente = 2,
                stXml = "", stChave = "", stFraseFatura = "", infAdFisco = "", stInfo = "PEDIDO 42", vrProdutos = 25m, vrTotal = 25m
            };
            var em = capa.Emitente;
            em.nrUF = "35"; em.nrNFe = "123"; em.stCnpj = "11222333000181"; em.stRazaoSocial = "EMPRESA EXEMPLO LTDA"; em.stIe = "123456789012"; em.TipoCRT = "3"; em.flSimplesNacional = false;
            em.stEndereco = "RUA DAS FLORES"; em.nrEndereco = "100"; em.stBairro = "CENTRO"; em.nrMunicipio = "3550308"; em.stCidade = "SAO PAULO"; em.stEstado = "SP"; em.stCep = "01001000";
            var de = capa.Destinatario;
            de.Codigo = 5; de.stCnpj = "12345678909"; de.stRazaoSocial = "CLIENTE TESTE";
            de.stEndereco = "AV BRASIL"; de.nrEndereco = "200"; de.stBairro = "JARDIM"; de.nrMunicipio = "3550308"; de.stCidade = "SAO PAULO"; de.stEstado = "SP"; de.stCep = "01002000";
            // The item's totals agree with the capa: 10 × 2.5 = 25, and the ICMS of 4.5 is 18% of
            // a base of 25.
            capa.AddItem(new NFE_Produtos
            {
                nrCodigoProduto = 1, stProduto = "PARAFUSO SEXTAVADO 10MM", nrCfop = 5102, stMedida = "UN", nrQuantidade = 10, vrUnitario = 2.5m, vrTotal = 25m,
                stNcm = "73181500", stCst = "00", stOrigem = "0", vrBaseCalculoIcms = 25, vrAliquotaIcms = 18, vrIcms = 4.5m
            });

            var nfe = new ObjVendaV40(capa) { nrSerieNF = "1", DescNatOperacao = "VENDA DE MERCADORIA" };
            // The note code must be set before CreateXml, which builds the XML from these fields.
            nfe.stCodigoNf = nfe.CriaCodigoNf();
            // xsdFile starts as a bare file name and is turned into a full path under the test
            // output's NFe/Schemas folder.
            nfe.xsdFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NFe", "Schemas", nfe.xsdFile);
            nfe.SetXmlFile(Path.Combine(pasta, "nfe.xml"));
            // CreateXml reports failure through its result, and m_Error explains it in the
            // assertion message.
            Assert.True(nfe.CreateXml(), nfe.m_Error);

            var nota = new NFe.ConvertTxt.nfeRead();
            nota.ReadFromXml(nfe.XmlPath);
            Assert.Equal(123, nota.nfe.ide.nNF);
            Assert.Equal("PARAFUSO SEXTAVADO 10MM", nota.nfe.det[0].Prod.xProd);

            var emp = new NFe.Settings.Empresa(pasta, "4.00", 2, NFe.Components.TipoAplicativo.Nfe, NFe.Components.TipoProtocolo.Original);
            // ExportaNFeDanfe returns the PDF's path, which must exist as a file for the test to
            // pass.
            string pdf = new nfecsharp(emp).ExportaNFeDanfe(nfe.XmlPath, Path.Combine(pasta, "danfe"), 2, false, "", "Arial", false);
            Assert.True(File.Exists(pdf), pdf);
            Directory.Delete(pasta, true);
        }
    }
}
