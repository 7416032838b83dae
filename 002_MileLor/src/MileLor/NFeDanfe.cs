/*
 * Builds the DANFE of an NF-e from an authorized XML and exports it as PDF. The constructor stores
 * the options, reads the file into DadosNota through nfeRead, and then calls PopulaRelatorio.
 * PopulaRelatorio creates a new ReportDocument, fills one Capa row from the note's groups and one
 * Item row per det, and binds both typed tables to the report. Chave reads DadosNota.DocumentoXml,
 * so it only works after the XML has been read. ExportaRelatorio writes the bound report to disk.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using NFe.ConvertTxt;
using NFeDllv2.Apoio;
using NFeDllv2.Crystal.Danfe.DataSource;

namespace MileLor
{
    /// <summary>
    /// DANFE da NF-e (modelo 55): lê o XML autorizado e preenche as tabelas Capa e Item do
    /// relatório, como NFCeDanfe e MDFeDanfe.
    /// </summary>
    public class NFeDanfe
    {
        /// <summary>
        /// Holds the parsed note; the constructor fills it before the report is built, and Chave
        /// also reads its DocumentoXml.
        /// </summary>
        public nfeRead DadosNota = new nfeRead();
        public ReportDocument Report { get; set; }
        public string PathXml, PathPDF, LogoTipo, Fonte;
        /// <summary>
        /// FormSeguranca takes the values 0, 1 or 2 and is copied as-is to the Capa row.
        /// </summary>
        public int TipoImpressao, FormSeguranca;

        /// <summary>
        /// O construtor lê o XML e monta o relatório; caminho ou XML inválido falham aqui.
        /// </summary>
        public NFeDanfe(string pathXML, string pathPDF, int tipoImp, bool formSeguranca, string logoTipo, string nomeFonte, bool cancelada, NFe.Settings.Empresa emp)
        {
            PathXml = pathXML;
            PathPDF = pathPDF;
            TipoImpressao = tipoImp;
            // 1 = formulário de segurança, 2 = nota cancelada (tarja no relatório).
            FormSeguranca = formSeguranca ? 1 : cancelada ? 2 : 0;
            // Null becomes empty because PopulaRelatorio reads LogoTipo.Length.
            LogoTipo = logoTipo ?? string.Empty;
            // A null or empty font name leaves the report fonts unchanged.
            Fonte = nomeFonte;
            // A missing file or invalid XML throws here, and so does an XML without infNFe, so no
            // instance is created.
            DadosNota.ReadFromXml(PathXml);
            PopulaRelatorio();
        }

        public void PopulaRelatorio()
        {
            // Each call replaces Report, so calling it again rebuilds the report from DadosNota.
            Report = new ReportDocument();
            MDFeDanfe.AplicaFonte(Report, Fonte);
            NotaFiscal n = DadosNota.nfe;

            var dtCapa = new DanfeDataSource.CapaDataTable();
            var dtItens = new DanfeDataSource.ItemDataTable();
            DanfeDataSource.CapaRow c = dtCapa.NewCapaRow();
            // Codigo 1 matches CodigoNF 1 on every Item row and relates the single header to its
            // items.
            c.Codigo = 1;
            if (LogoTipo.Length > 0 && File.Exists(LogoTipo))
                c.LogoTipo = File.ReadAllBytes(LogoTipo);
            // The key comes from the authorization protocol when there is one; otherwise it comes
            // from the infNFe Id. An empty key gives a null barcode.
            c.BarCode = CodigoBarras(n.protNFe.chNFe.Length > 0 ? n.protNFe.chNFe : Chave());
            c.ChaveNfe = Fn.SetMask(n.protNFe.chNFe.Length > 0 ? n.protNFe.chNFe : Chave(), "#### #### #### #### #### #### #### #### #### #### ####");
            // Empty when there is no protocol number; otherwise the number followed by the receipt
            // timestamp.
            c.ProtocoloAut = n.protNFe.nProt.Length == 0 ? string.Empty : n.protNFe.nProt + " " + n.protNFe.dhRecbto.ToString("dd/MM/yyyy HH:mm:ss");
            c.dhRecbto = n.protNFe.nProt.Length == 0 ? string.Empty : n.protNFe.dhRecbto.ToString("dd/MM/yyyy HH:mm:ss");
            c.NaturezaOperacao = n.ide.natOp;
            c.NroNfe = n.ide.nNF.ToString();
            c.SerieNfe = n.ide.serie.ToString();
            // The number is zero-padded to nine digits before masking, so 1234 becomes 000001234.
            c.NFEnro = "Nº " + Fn.SetMask(n.ide.nNF.ToString("000000000"), "###.###.###");
            // Series 1 is shown as "SÉRIE 001".
            c.NFESerie = "SÉRIE " + n.ide.serie.ToString("000");
            // The enum is written as its number: 0 for entry, 1 for exit.
            c.tpNF = ((int)n.ide.tpNF).ToString();
            c.tpEmis = n.ide.tpEmis;
            c.FormSeguranca = FormSeguranca;
            c.DataEmissao = n.ide.dEmi.ToString("dd/MM/yyyy");
            // nfeRead leaves DateTime.MinValue when the element is missing or unparsable, and that
            // value prints as empty here.
            c.DataSaidaEntrada = n.ide.dSaiEnt == DateTime.MinValue ? string.Empty : n.ide.dSaiEnt.ToString("dd/MM/yyyy");
            c.HoraSaida = n.ide.hSaiEnt == DateTime.MinValue ? string.Empty : n.ide.hSaiEnt.ToString("HH:mm:ss");

            Ender e = n.emit.enderEmit;
            c.EmitenteRazao = n.emit.xNome;
            c.EmitenteFantasia = n.emit.xFant;
            // CNPJ wins when both are present; with neither the field is empty.
            c.EmitenteCnpj = Documento(n.emit.CNPJ, n.emit.CPF);
            c.EmitenteIE = n.emit.IE;
            c.Emitente_IE_ST = n.emit.IEST;
            c.EmitenteIM = n.emit.IM;
            // Parts are joined only when present, so "Rua A", "10" and "Sala 2" give "Rua A, 10 -
            // Sala 2".
            c.EmitenteEndereco = e.xLgr + (e.nro.Length > 0 ? ", " + e.nro : string.Empty) + (e.xCpl.Length > 0 ? " - " + e.xCpl : string.Empty);
            c.EmitenteBairro = e.xBairro;
            c.EmitenteCidade = e.xMun;
            c.EmitenteUF = e.UF;
            // CEP is read as an int, which drops leading zeros; padding to eight digits restores
            // them, so 1310100 becomes 01310100. Zero means no CEP.
            c.EmitenteCep = e.CEP > 0 ? Fn.SetMask(e.CEP.ToString("00000000"), "#####-###") : string.Empty;
            c.EmitenteTel1 = e.fone;
            // Markup text for the header block; the CEP and phone lines appear only when they have
            // a value.
            c.LogoEndereco = "<center>" + c.EmitenteEndereco + "<br>" + e.xBairro + (c.EmitenteCep.Length > 0 ? " CEP: " + c.EmitenteCep : string.Empty) + "<br>" + e.xMun + " - " + e.UF + (e.fone.Length > 0 ? "<br>" + e.fone : string.Empty) + "</center>";
            // CRT 1 labels the item tax column CSOSN; any other regime labels it CST.
            c.lblCST_CSOSN = n.emit.CRT == 1 ? "CSOSN" : "CST";

            Ender d = n.dest.enderDest;
            c.DestinatarioRazao = n.dest.xNome;
            // Dest has no trade-name field, so the legal name fills both.
            c.DestinatarioFantasia = n.dest.xNome;
            c.DestinatarioCnpj = Documento(n.dest.CNPJ, n.dest.CPF);
            c.DestinatarioIE = n.dest.IE;
            c.DestinatarioIE_ST = string.Empty;
            c.DestinatarioSuframa = n.dest.ISUF;
            c.DestinatarioEndereco = d.xLgr + (d.nro.Length > 0 ? ", " + d.nro : string.Empty) + (d.xCpl.Length > 0 ? " - " + d.xCpl : string.Empty);
            c.DestinatarioBairro = d.xBairro;
            c.DestinatarioCidade = d.xMun;
            c.DestinatarioUF = d.UF;
            c.DestinatarioCEP = d.CEP > 0 ? Fn.SetMask(d.CEP.ToString("00000000"), "#####-###") : string.Empty;
            c.DestinatarioTelefone = d.fone;

            // When the XML has no entrega group, all these strings stay empty because Grupo
            // initializes them.
            var en = n.entrega;
            c.EndEntrega_Codigo = string.Empty;
            c.EndEntrega_RazaoSocial = en.xNome;
            c.EndEntrega_CpfCnpj = Documento(en.CNPJ, en.CPF);
            c.EndEntrega_Ie = en.IE;
            c.EndEntrega_Rua = en.xLgr;
            c.EndEntrega_Nro = en.nro;
            c.EndEntrega_Complemento = en.xCpl;
            c.EndEntrega_Bairro = en.xBairro;
            c.EndEntrega_Cep = en.CEP;
            c.EndEntrega_Municipio = en.xMun;
            c.EndEntrega_UF = en.UF;
            c.EndEntrega_Telefone = en.fone;

            ICMSTot t = n.Total.ICMSTot;
            c.BcICMS = t.vBC;
            c.VrICMS = t.vICMS;
            c.BcICMS_ST = t.vBCST;
            c.VrICMS_ST = t.vST;
            c.VrProdutos = t.vProd;
            c.VrFrete = t.vFrete;
            c.VrSeguro = t.vSeg;
            c.VrDesconto = t.vDesc;
            c.VrOutrasDespesas = t.vOutro;
            c.VrIPI = t.vIPI;
            c.vrPIS = t.vPIS;
            c.VrCofins = t.vCOFINS;
            c.VrTotalNota = t.vNF;
            // The same total of taxes fills both report fields.
            c.vTotTrib = t.vTotTrib;
            c.VrTotalTributos = t.vTotTrib;
            c.VrTotalServicos = n.Total.ISSQNtot.vServ;
            c.ISQN_InscMunicipal = n.emit.IM;
            // N2 formats with the current culture's separators.
            c.CanhotoValor = t.vNF.ToString("N2");
            c.CanhotoNroFatura = "Nº " + c.NroNfe;

            Transp tr = n.Transp;
            string[] frete = { "0 - Emitente", "1 - Destinatário", "2 - Terceiros", "3 - Próprio Remetente", "4 - Próprio Destinatário" };
            // modFrete values 0 to 4 index the table; any higher value, 9 included, shows "9 - Sem
            // Frete".
            c.FreteConta = tr.modFrete < frete.Length ? frete[tr.modFrete] : "9 - Sem Frete";
            c.TransportadorRazao = tr.Transporta.xNome;
            c.TransportadorCNPJ = Documento(tr.Transporta.CNPJ, tr.Transporta.CPF);
            c.TransportadorIE = tr.Transporta.IE;
            c.TransportadorEndereco = tr.Transporta.xEnder;
            c.TransportadorCidade = tr.Transporta.xMun;
            c.TransportadorUF = tr.Transporta.UF;
            c.TransportadorPlacaVeiculo = tr.veicTransp.placa;
            c.TransportadorCodigoANTT = tr.veicTransp.RNTC;
            // Only the first volume is printed; further vol entries are ignored.
            if (tr.Vol.Count > 0)
            {
                Vol v = tr.Vol[0];
                c.TransportadorQTD = v.qVol.ToString();
                c.TransportadorEspecie = v.esp;
                c.TransportadorMarca = v.marca;
                c.TransportadorNumeracao = v.nVol;
                c.TransportadorPesoBruto = v.pesoB.ToString("N3");
                c.TransportadorPesoLiq = v.pesoL.ToString("N3");
            }

            // Até 12 duplicatas nos campos Titulo (número), TituloData e TituloValor.
            c.ExibeParcelas = n.Cobr.Dup.Count > 0 ? 1 : 0;
            // Fills the fields Titulo1 to Titulo12 by name; a 13th or later installment is not
            // printed.
            for (int i = 0; i < 12 && i < n.Cobr.Dup.Count; i++)
            {
                Dup dup = n.Cobr.Dup[i];
                c["Titulo" + (i + 1)] = dup.nDup;
                c["TituloData" + (i + 1)] = dup.dVenc.ToString("dd/MM/yyyy");
                c["TituloValor" + (i + 1)] = dup.vDup.ToString("N2");
            }

            c.infCpl = n.InfAdic.infCpl;
            c.infAdFisco = n.InfAdic.infAdFisco;
            // The fiscal text is appended after a space only when it is present.
            c.InfoComplementar = n.InfAdic.infCpl + (n.InfAdic.infAdFisco.Length > 0 ? " " + n.InfAdic.infAdFisco : string.Empty);
            dtCapa.AddCapaRow(c);

            foreach (Det item in n.det)
            {
                DanfeDataSource.ItemRow r = dtItens.NewItemRow();
                r.CodigoNF = 1;
                r.CodProduto = item.Prod.cProd;
                r.Descricao = item.Prod.xProd;
                r.NCM = item.Prod.NCM;
                // Origin digit followed by the CST or, when CST is empty, the CSOSN: origin 0 with
                // CST "00" gives "000", and origin 0 with CSOSN 102 gives "0102".
                r.CST = item.Imposto.ICMS.orig + (item.Imposto.ICMS.CST.Length > 0 ? item.Imposto.ICMS.CST : item.Imposto.ICMS.CSOSN.ToString());
                r.CFOP = item.Prod.CFOP;
                r.UNID = item.Prod.uCom;
                // The quantity is text with four decimals in the current culture.
                r.QUANT = item.Prod.qCom.ToString("N4");
                r.VrUnitario = item.Prod.vUnCom;
                r.VrTotal = item.Prod.vProd;
                r.VrDesconto = item.Prod.vDesc;
                r.VrBcICMS = item.Imposto.ICMS.vBC;
                r.VrICMS = item.Imposto.ICMS.vICMS;
                r.percICMS = item.Imposto.ICMS.pICMS;
                r.VrIPI = item.Imposto.IPI.vIPI;
                r.percIPI = item.Imposto.IPI.pIPI;
                r.EAN = item.Prod.cEAN;
                dtItens.AddItemRow(r);
            }

            DataSet ds = new DataSet();
            ds.Tables.Add(dtCapa);
            ds.Tables.Add(dtItens);
            // The report reads Capa and Item from this DataSet.
            Report.SetDataSource(ds);
        }

        /// <summary>
        /// Exporta o DANFE em PDF; devolve o caminho gravado, "" sem relatório ou "Erro: ..." na falha.
        /// </summary>
        public string ExportaRelatorio(string pathArquivo)
        {
            // Returns empty when no report has been built.
            if (Report == null) return string.Empty;
            // The check looks for ".pdf" anywhere, case-insensitively: "nota" becomes "nota.pdf",
            // while "nota.PDF" and "a.pdf.bak" are left as they are.
            if (!pathArquivo.ToLower().Contains(".pdf")) pathArquivo += ".pdf";
            try
            {
                // Any existing file at the path is deleted before the export.
                if (File.Exists(pathArquivo)) File.Delete(pathArquivo);
                Report.ExportToDisk(ExportFormatType.PortableDocFormat, pathArquivo);
                return pathArquivo;
            }
            catch (Exception err)
            {
                // Failures come back as text, not as an exception, so callers must check for the
                // "Erro: " prefix instead of treating the value as a path.
                return "Erro: " + err.Message;
            }
        }

        /// <summary>Chave de acesso tirada do Id do infNFe (nota ainda sem protocolo).</summary>
        private string Chave()
        {
            // local-name() matches infNFe in any namespace; the Id attribute holds "NFe" followed
            // by the key.
            var inf = DadosNota.DocumentoXml.SelectSingleNode("//*[local-name()='infNFe']/@Id");
            // Removing "NFe" leaves the bare key; with no Id the result is empty.
            return inf == null ? string.Empty : inf.Value.Replace("NFe", string.Empty);
        }

        private static string Documento(string cnpj, string cpf)
        {
            // Masks the CNPJ when present, otherwise the CPF, otherwise returns empty.
            if (cnpj.Length > 0) return Fn.SetMask(cnpj, "##.###.###/####-##");
            return cpf.Length > 0 ? Fn.SetMask(cpf, "###.###.###-##") : string.Empty;
        }

        private static byte[] CodigoBarras(string chave)
        {
            // No key gives no image, and the field stays null.
            if (chave.Length == 0) return null;
            // Encodes the key as a CODE128B barcode image; the image and the stream are disposed
            // after the bytes are copied out.
            using (Image img = new NFeDllv2.Barcode.Barcode(chave, NFeDllv2.Barcode.TypeBarcode.CODE128B).Encode(NFeDllv2.Barcode.TypeBarcode.CODE128B, chave, 420, 60))
            using (MemoryStream ms = new MemoryStream())
            {
                img.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }
    }
}
