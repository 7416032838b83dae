/*
 * Builds a printable NFC-e receipt from an NF-e XML file, together with a QR code that points at
 * the state consultation service. The constructor stores the paths, token id, CSC, layout and
 * company settings, then immediately runs CarregaRelatorio. That method parses the XML into
 * DadosNota, creates a QCode, gives it the company's consultation URL and lets it read the raw XML
 * to build the hashed query link. PopulaRelatorio then fills one header row and one row per item
 * into two typed tables and binds them to the Crystal Reports document held in Report.
 * ExportaRelatorio writes that document to a PDF file on request.
 */
using System;
using System.Data;
using System.Xml;
using System.Text;
using System.Drawing;
using System.Security.Cryptography;
using System.IO;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using NFeDllv2.Apoio;
using NFe.Components;
using NFeDllv2.Crystal;
using NFeDllv2.Crystal.Danfe.DataSource;
using NFeDllv2.GerenciaNFe.Interface;
using System.Reflection;
using NFeDllv2.Properties;

namespace MileLor
{
    /// <summary>
    /// Classe de suporte ao QRCode de SEFAZ de nota fiscal ao consumidor Eletronica NFCe.
    /// </summary>
    public class NFCeDanfe
    {
        /// <summary>
        /// Modelo de Impressão da NFCE, podendo ser Cupom ou A4. 
        /// </summary>
        public ModeloRelatorio modRel = ModeloRelatorio.A4;
        /// <summary>
        /// Codigo de Seguranca obtido na SEFAZ
        /// </summary>
        public string CSC = "";
        /// <summary>
        /// Id do Token.
        /// </summary>
        public string cIdToken = "000001";
        /// <summary>
        /// Estrutura de do Xml de NFe de um arquivo XML.
        /// </summary>
        public NFe.ConvertTxt.nfeRead DadosNota = new NFe.ConvertTxt.nfeRead();
        /// <summary>
        /// Tipo de impressão a ser executado.. 
        /// </summary>
        public TipoImpressao tpImpressao=TipoImpressao.Tela;


        /// <summary>
        /// Enumerador do tipo de impressão
        /// </summary>
        public enum TipoImpressao : int
        {
            /// <summary>
            /// Tela.
            /// </summary>
            Tela = 0,
            /// <summary>
            /// Arquivo PDF.
            /// </summary>
            Pdf = 1
        }

        /// <summary>
        /// Enumerador do tipo de impressão do Modelo de Relatorio.
        /// </summary>
        public enum ModeloRelatorio : int
        {
            /// <summary>
            /// Cupom makes PopulaRelatorio use the cupom layout, which an external
            /// rptNFCe_Cupom.rpt in the Modelos folder can override; A4 keeps the default rptNFCe_1
            /// layout.
            /// </summary>
            Cupom = 0,
            A4 = 1,
        }

        /// <summary>
        /// Construtor da Classe.
        /// </summary>
        /// <param name="pathXML"></param>
        /// <param name="pathPDF"></param>
        /// <param name="tipoImp"></param>
        /// <param name="formSeguranca"></param>
        /// <param name="idToken"></param>
        /// <param name="valCSC"></param>
        /// <param name="mod"></param>
        /// <param name="emp"></param>
        public NFCeDanfe(string pathXML, string pathPDF, int tipoImp, bool formSeguranca, string idToken, string valCSC, ModeloRelatorio mod, NFe.Settings.Empresa emp)
        {
            // Every field must be assigned before CarregaRelatorio runs on the last line, because
            // it reads Emp, PathXml, cIdToken and CSC; moving that call up would build the QR code
            // from the default token id and empty CSC, or throw on a null Emp.
            this.Emp = emp;
            this.PathXml = pathXML;
            this.PathPDF = pathPDF;
            // Only the value 1 selects Pdf; 0, 2 or any other integer falls back to Tela.
            this.tpImpressao = (tipoImp == 1 ? TipoImpressao.Pdf : TipoImpressao.Tela);
            this.FormSeguranca = formSeguranca;
            this.CSC = valCSC;
            this.cIdToken = idToken;
            this.modRel = mod;
            // Loading and QR link generation are not wrapped in any try, so their exceptions
            // propagate out of the constructor; only the header and item filling inside
            // PopulaRelatorio catch their own errors.
            this.CarregaRelatorio();
        }
        /// <summary>
        /// Dados da Empresa.
        /// </summary>
        private NFe.Settings.Empresa Emp { get; set; }

        /// <summary>
        /// Estrutura de Dados de QrCode.
        /// </summary>
        public QCode objQCode { get; set; }

        /// <summary>
        /// Caminho do Xml de NFe.
        /// </summary>
        public string PathXml { get; set; }

        /// <summary>
        /// Caminho de arquivo PDF.
        /// </summary>
        public string PathPDF { get; set; }

        /// <summary>
        /// Forma o Relatorio
        /// </summary>
        public bool FormSeguranca { get; set; }

        /// <summary>
        /// Relatorio de Dados.
        /// </summary>
        public CrystalDecisions.CrystalReports.Engine.ReportDocument Report { get; set; }

        /// <summary>
        /// Carrega o Relatorio, passado o Caminho do arquivo o Xml, Gera a URL de Consulta.
        /// </summary>
        protected void CarregaRelatorio()
        {
            // A fresh reader is created on every call, so running CarregaRelatorio again after
            // changing PathXml replaces all earlier note data.
            this.DadosNota = new NFe.ConvertTxt.nfeRead();
            this.DadosNota.ReadFromXml(this.PathXml);
            this.objQCode = new QCode(this.cIdToken, this.CSC);
            // UrlServidor is set before LerXml because LerXml ends by calling GetLink, which
            // prefixes this URL; assigning it afterwards would leave UrlConsulta, and therefore
            // the QR image, without the server part.
            this.objQCode.UrlServidor = this.Emp.UrlConsultaNFCe;
            // QCode parses the raw XML text itself to get the signature digest, the infNFe Id, the
            // environment and the totals.
            this.objQCode.LerXml(this.DadosNota.XmlNota);
            // Filling the report last lets PopulaRelatorio use both DadosNota and the finished QR
            // link.
            this.PopulaRelatorio();
        }
        /// <summary>
        /// Exporta o Relatorio em PDF, passado o Caminho do Arquivo como parametro.
        /// </summary>
        /// <param name="pathArquivo"></param>
        /// <returns></returns>
        public string ExportaRelatorio(string pathArquivo)
        {
            // Without a built report there is nothing to export, so an empty string tells the
            // caller that nothing was written.
            if (Report == null)
                return string.Empty;
            ExportFormatType tipo = ExportFormatType.PortableDocFormat;
            // The check ignores case and looks for .pdf anywhere in the path. For example,
            // C:\out\nota becomes C:\out\nota.pdf, while C:\out\NOTA.PDF is left as it is.
            if (!pathArquivo.ToLower().Contains(".pdf"))
                pathArquivo += ".pdf";
            try
            {
                // An existing file is removed first; if File.Delete throws, the export goes to a
                // sibling file name instead.
                if (System.IO.File.Exists(pathArquivo))
                {
                    try
                    {
                        System.IO.File.Delete(pathArquivo);
                    }
                    catch (Exception)
                    {
                        FileInfo f1 = new FileInfo(pathArquivo);
                        // Example: C:\out\nota.pdf gives the directory C:\out, the name nota.pdf
                        // and the extension .pdf. Removing the extension from the name leaves
                        // nota, so the new path is C:\out\nota_.pdf.
                        pathArquivo = f1.Directory + @"\" + f1.Name.Replace(f1.Extension, "") + @"_" + f1.Extension;
                    }
                }
                Report.ExportToDisk(tipo, pathArquivo);
                // On success the caller gets the path actually written, which can differ from the
                // argument after the .pdf suffix or the underscore fallback.
                return pathArquivo;
            }
            catch (Exception err)
            {
                // Export failures are returned rather than thrown, so the caller must check for
                // the Erro: prefix to tell a message from a path.
                return "Erro: " + err.Message;
            }
        }
        /// <summary>
        /// Obtem o Logo Tipo, se existir
        /// </summary>
        /// <returns></returns>
        public byte[] GetLogoTipo()
        {
            Bitmap img = null;
            try
            {
                // The company logo is looked for as logo.jpg in an nfe subfolder of the company's
                // main folder. When that file is missing, or loading it throws, the embedded
                // nfceLogo resource is used instead.
                string arq = this.Emp.Pastas.PathPrincipal + @"\nfe\logo.jpg";
                if (!File.Exists(arq))
                    img = Resources.nfceLogo;
                else
                    img = (Bitmap)Image.FromFile(arq);
            }
            catch (Exception)
            {
                img = Resources.nfceLogo;
            }
            byte[] bits = new byte[0];
            // Whatever its source format, the image is re-encoded as JPEG. MemoryStream.ToArray
            // still returns the data after Close, so calling Close before ToArray does not lose
            // the bytes.
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
            { img.Save(stream, System.Drawing.Imaging.ImageFormat.Jpeg); stream.Close(); bits = stream.ToArray(); }
            return bits;
        }
        /// <summary>
        /// Quebra a chave de NFe para melhor visualisação.
        /// </summary>
        /// <param name="chave"></param>
        /// <returns></returns>
        protected string QuebraChaveNfe(string chave)
        {
            // The counter a lets two characters pass unchanged and appends a space after every
            // third, which splits the key into groups of three: ABCDEFG becomes ABC DEF G. A
            // length that is a multiple of three ends with a trailing space, an empty key returns
            // an empty string, and a null key throws on chave.Length.
            string retorno = string.Empty;
            int a = 0;
            for (int i = 0; i < chave.Length; i++)
            {
                if (a < 2)
                {
                    retorno += chave[i];
                    a++;
                }
                else
                {
                    a = 0;
                    retorno += chave[i] + " ";
                }
            }
            return retorno;
        }

        /// <summary>
        /// Diretorio principal do modelo.
        /// </summary>
        private string DiretorioModelo
        {
            get
            {
                // The folder is relative to the entry assembly's location, not to the current
                // directory; for an executable in C:\App this yields C:\App\Modelos.
                string caminho = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
                caminho += @"\Modelos";
                return caminho;
            }
        }

        /// <summary>
        /// Popula os dados do Relatorio.
        /// </summary>
        public void PopulaRelatorio()
        {
            // The A4 layout is the default. For Cupom, the compiled cupom layout replaces it, and
            // a file rptNFCe_Cupom.rpt in the Modelos folder, when present, takes precedence over
            // both, so the cupom layout can be swapped by changing that file.
            Report = new NFeDllv2.Crystal.rptNFCe_1();
            if (modRel == ModeloRelatorio.Cupom)
            {
                Report = new NFeDllv2.Crystal.rptNFCe_Cupom();
                DirectoryInfo diretorio = new DirectoryInfo(this.DiretorioModelo);
                if(diretorio.Exists)
                {
                    FileInfo fileReport = new FileInfo(diretorio.FullName + @"\rptNFCe_Cupom.rpt");
                    if (fileReport.Exists)
                    {
                        // A plain ReportDocument loaded from the external file receives the same
                        // DataSet through SetDataSource below, whichever layout was chosen.
                        Report = new ReportDocument();
                        Report.FileName = fileReport.FullName;
                    }
                }
            }

            // Both typed tables are created outside the try, so they always reach the DataSet even
            // when filling them fails.
            DanfeDataSource.CapaDataTable dtPrincipal = new DanfeDataSource.CapaDataTable();
            DanfeDataSource.ItemDataTable dtItens = new DanfeDataSource.ItemDataTable();

            // All header fields share one try, and the row is added only on its last line. Any
            // exception, such as a missing node in DadosNota or a QR code failure, is swallowed
            // and leaves the Capa table empty.
            try
            {
                DanfeDataSource.CapaRow rowPrincipal = dtPrincipal.NewCapaRow();
                rowPrincipal.LogoTipo = this.GetLogoTipo();
                // GetQRCodeBits encodes UrlConsulta, which LerXml filled during CarregaRelatorio.
                rowPrincipal.BarCode = objQCode.GetQRCodeBits();
                rowPrincipal.BcICMS = DadosNota.nfe.Total.ICMSTot.vBC;
                rowPrincipal.BcICMS_ST = DadosNota.nfe.Total.ICMSTot.vBCST;
                rowPrincipal.ChaveNfe = Fn.SetTexto(DadosNota.nfe.protNFe.chNFe);
                rowPrincipal.NFEnro = "Número: " + Fn.Right("0000000" + DadosNota.nfe.ide.nNF.ToString(), 6);
                rowPrincipal.NFESerie = "Série: " + DadosNota.nfe.ide.serie.ToString();
                // DataEmissao is assigned again further down with the time appended; that later
                // dd/MM/yyyy HH:mm:ss value is the one the row keeps.
                rowPrincipal.DataEmissao = DadosNota.nfe.ide.dEmi.ToString("dd/MM/yyyy");
                rowPrincipal.DataSaidaEntrada = DadosNota.nfe.ide.dSaiEnt.ToString("dd/MM/yyyy");
                rowPrincipal.DestinatarioBairro = Fn.SetTexto(DadosNota.nfe.dest.enderDest.xBairro);
                rowPrincipal.DestinatarioSuframa = Fn.SetTexto(DadosNota.nfe.dest.ISUF);
                rowPrincipal.DestinatarioCEP = Fn.SetTexto(DadosNota.nfe.dest.enderDest.CEP).ToString();
                rowPrincipal.DestinatarioCidade = Fn.SetTexto(DadosNota.nfe.dest.enderDest.xMun);
                rowPrincipal.DestinatarioCnpj = Fn.SetTexto(DadosNota.nfe.dest.CNPJ);
                rowPrincipal.DestinatarioEndereco = Fn.SetTexto(DadosNota.nfe.dest.enderDest.xLgr);
                rowPrincipal.DestinatarioFantasia = Fn.SetTexto(DadosNota.nfe.dest.xNome);
                rowPrincipal.DestinatarioIE = Fn.SetTexto(DadosNota.nfe.dest.IE);
                // DestinatarioRazao is reassigned further down from xNome directly and, if still
                // empty, replaced by a default text; only the last of these values stays in the
                // row.
                rowPrincipal.DestinatarioRazao = Fn.SetTexto(DadosNota.nfe.dest.xNome).ToUpper();
                rowPrincipal.DestinatarioUF = Fn.SetTexto(DadosNota.nfe.dest.enderDest.UF);
                rowPrincipal.DestinatarioTelefone = Fn.SetTexto(DadosNota.nfe.dest.enderDest.fone);
                rowPrincipal.DestinatarioIE_ST = string.Empty;
                rowPrincipal.EmitenteBairro = DadosNota.nfe.emit.enderEmit.xBairro;
                rowPrincipal.EmitenteCidade = DadosNota.nfe.emit.enderEmit.xMun;
                rowPrincipal.EmitenteCnpj = "CNPJ - " + CNPJ.FormatCNPJ(DadosNota.nfe.emit.CNPJ);
                rowPrincipal.EmitenteEndereco = DadosNota.nfe.emit.enderEmit.xLgr;
                rowPrincipal.EmitenteFantasia = DadosNota.nfe.emit.xFant;
                rowPrincipal.EmitenteIE = "Inscrição Estadual: " + DadosNota.nfe.emit.IE;
                rowPrincipal.EmitenteIM = "Inscrição Municipal: " + DadosNota.nfe.emit.IM;
                rowPrincipal.EmitenteRazao = DadosNota.nfe.emit.xNome.ToUpper();
                rowPrincipal.EmitenteTel1 = DadosNota.nfe.emit.enderEmit.fone;
                rowPrincipal.EmitenteUF = DadosNota.nfe.emit.enderEmit.UF;
                // Only when Fn.CInt of modFrete equals 0 does the row show 0 - Emitente; every
                // other result shows 1 - Destinatário.
                rowPrincipal.FreteConta = Fn.CInt(DadosNota.nfe.Transp.modFrete) == 0 ? "0 - Emitente" : "1 - Destinatário";
                rowPrincipal.HoraSaida = DadosNota.nfe.ide.hSaiEnt.ToString("HH:mm:ss");
                rowPrincipal.DataEmissao = DadosNota.nfe.ide.dEmi.ToString("dd/MM/yyyy HH:mm:ss");
                rowPrincipal.InfoComplementar = Fn.SetTexto(DadosNota.nfe.InfAdic.infCpl);
                rowPrincipal.ISQN_InscMunicipal = string.Empty;
                rowPrincipal.NaturezaOperacao = DadosNota.nfe.ide.natOp;
                // A missing protocol number is written back into DadosNota as an empty string, so
                // later readers of DadosNota also see an empty string instead of null.
                if (DadosNota.nfe.protNFe.nProt == null)
                    DadosNota.nfe.protNFe.nProt = string.Empty;
                rowPrincipal.ProtocoloAut = DadosNota.nfe.protNFe.nProt;
                rowPrincipal.TransportadorBairro = Fn.SetTexto(DadosNota.nfe.Transp.Transporta.xMun);
                rowPrincipal.TransportadorCidade = Fn.SetTexto(DadosNota.nfe.Transp.Transporta.xMun);
                rowPrincipal.TransportadorCNPJ = Fn.SetTexto(DadosNota.nfe.Transp.Transporta.CNPJ);
                rowPrincipal.TransportadorCodigoANTT = Fn.SetTexto(DadosNota.nfe.Transp.veicTransp.RNTC);
                rowPrincipal.TransportadorEndereco = Fn.SetTexto(DadosNota.nfe.Transp.Transporta.xEnder);
                rowPrincipal.TransportadorIE = Fn.SetTexto(DadosNota.nfe.Transp.Transporta.IE);
                rowPrincipal.DestinatarioRazao = DadosNota.nfe.dest.xNome == null ? string.Empty : DadosNota.nfe.dest.xNome.ToUpper();
                // The recipient document prefers a formatted CNPJ with a CNPJ - label, then a
                // plain CPF with a CPF - label, and otherwise stays empty.
                if (DadosNota.nfe.dest.CNPJ.Length > 0)
                    rowPrincipal.DestinatarioCnpj = "CNPJ - " + CNPJ.FormatCNPJ(DadosNota.nfe.dest.CNPJ);
                else
                    rowPrincipal.DestinatarioCnpj = DadosNota.nfe.dest.CPF.Length == 0 ? string.Empty : "CPF - " + DadosNota.nfe.dest.CPF;

                // Only the first transport volume is copied into the header; any further volumes
                // are not shown.
                if (DadosNota.nfe.Transp.Vol.Count > 0)
                {
                    NFe.ConvertTxt.Vol Vol = DadosNota.nfe.Transp.Vol[0];
                    rowPrincipal.TransportadorMarca = Fn.SetTexto(Vol.marca);
                    rowPrincipal.TransportadorNumeracao = string.Empty;
                    rowPrincipal.TransportadorPesoBruto = Vol.pesoB.ToString("N2");
                    rowPrincipal.TransportadorPesoLiq = Vol.pesoL.ToString("N2");
                    rowPrincipal.TransportadorEspecie = Vol.esp;
                }
                rowPrincipal.TransportadorPlacaVeiculo = Fn.SetTexto(DadosNota.nfe.Transp.veicTransp.placa);
                rowPrincipal.TransportadorQTD = Fn.SetTexto(DadosNota.nfe.Transp.Transporta.xMun);
                rowPrincipal.TransportadorRazao = Fn.SetTexto(DadosNota.nfe.Transp.Transporta.xNome);
                rowPrincipal.TransportadorUF = Fn.SetTexto(DadosNota.nfe.Transp.Transporta.UF);
                rowPrincipal.TransportadorCNPJ = Fn.SetTexto(DadosNota.nfe.Transp.Transporta.CNPJ);
                rowPrincipal.VrBC_ISQN = DadosNota.nfe.Total.ICMSTot.vBC;
                rowPrincipal.VrDesconto = DadosNota.nfe.Total.ICMSTot.vDesc;
                rowPrincipal.VrFrete = DadosNota.nfe.Total.ICMSTot.vFrete;
                rowPrincipal.VrICMS = DadosNota.nfe.Total.ICMSTot.vICMS;
                rowPrincipal.VrICMS_ST = DadosNota.nfe.Total.ICMSTot.vST;
                rowPrincipal.VrIPI = DadosNota.nfe.Total.ICMSTot.vIPI;
                rowPrincipal.VrISQN = DadosNota.nfe.Total.ISSQNtot.vServ;
                rowPrincipal.VrOutrasDespesas = DadosNota.nfe.Total.ICMSTot.vOutro;
                rowPrincipal.VrProdutos = DadosNota.nfe.Total.ICMSTot.vProd;
                rowPrincipal.VrSeguro = DadosNota.nfe.Total.ICMSTot.vSeg;
                rowPrincipal.VrTotalNota = DadosNota.nfe.Total.ICMSTot.vNF;
                rowPrincipal.vTotTrib = DadosNota.nfe.Total.ICMSTot.vTotTrib;
                rowPrincipal.VrTotalServicos = DadosNota.nfe.Total.ISSQNtot.vServ;
                // Codigo is fixed at 1, the same constant that each item row gets in CodigoNF, so
                // every item carries the code of the single header row.
                rowPrincipal.Codigo = 1;
                rowPrincipal.Parcela1 = string.Empty;
                rowPrincipal.Parcela2 = string.Empty;
                rowPrincipal.Parcela3 = string.Empty;
                // Parcela4 carries the access key split into groups of three by QuebraChaveNfe.
                // Parcela1 and Parcela2 were emptied above so that the payment loop can append to
                // them.
                rowPrincipal.Parcela4 = QuebraChaveNfe(Fn.SetTexto(DadosNota.nfe.protNFe.chNFe));
                //Duplicatas
                NFE_Duplicatas dup = new NFE_Duplicatas();
                if (DadosNota.nfe.pag.Count > 0)
                {
                    // Each payment adds one line to Parcela1 with its description and a matching
                    // line to Parcela2 with its value in N2 format, so the two columns line up row
                    // by row; dup ends up holding only the type of the last payment.
                    for (int x = 0; x < DadosNota.nfe.pag.Count; x++)
                    {
                        dup.tpPagamento = (int)DadosNota.nfe.pag[x].tPag;
                        rowPrincipal.Parcela1 += DadosNota.nfe.pag[x].GetDescricaoPagamento() + Environment.NewLine;
                        rowPrincipal.Parcela2 += DadosNota.nfe.pag[x].vPag.ToString("N2") + Environment.NewLine;
                    }
                }
                else
                {
                    // With no payment groups, the whole note total vNF is shown as a single
                    // Dinheiro line, and the type is set to 1.
                    dup.tpPagamento = 1;
                    rowPrincipal.Parcela1 = "Dinheiro";
                    rowPrincipal.Parcela2 = DadosNota.nfe.Total.ICMSTot.vNF.ToString("N2");
                }
                // The consultation server URL is printed twice: bare in Parcela3 and with a label
                // in Parcela5.
                rowPrincipal.Parcela3 = this.objQCode.UrlServidor;
                rowPrincipal.Parcela5 = "Endereço Consulta Cupom NFCe: " + this.objQCode.UrlServidor;
                // LogoEndereco is an HTML fragment for the logo area. It holds street and number,
                // complement, district with CEP, city, state and phone, with most parts ending in
                // <br>. Example: xLgr Rua A, nro 10, empty xCpl, xBairro Centro and CEP 1234567
                // start it as <center>Rua A, 10CentroCEP: 1234567<br>. A CEP of 0 is left out, and
                // a null part throws, which drops the whole header row.
                rowPrincipal.LogoEndereco = "<center>" + DadosNota.nfe.emit.enderEmit.xLgr + (DadosNota.nfe.emit.enderEmit.nro.Length == 0 ? string.Empty : ", " + DadosNota.nfe.emit.enderEmit.nro);
                rowPrincipal.LogoEndereco += DadosNota.nfe.emit.enderEmit.xCpl.Length == 0 ? string.Empty : DadosNota.nfe.emit.enderEmit.xCpl + @"<br>";
                rowPrincipal.LogoEndereco += (DadosNota.nfe.emit.enderEmit.xBairro.Length == 0 ? string.Empty : DadosNota.nfe.emit.enderEmit.xBairro) + (DadosNota.nfe.emit.enderEmit.CEP > 0 ? "CEP: " + DadosNota.nfe.emit.enderEmit.CEP.ToString() : string.Empty) + @"<br>";
                rowPrincipal.LogoEndereco += DadosNota.nfe.emit.enderEmit.xMun.Length == 0 ? string.Empty : DadosNota.nfe.emit.enderEmit.xMun + @"<br>";
                rowPrincipal.LogoEndereco += DadosNota.nfe.emit.enderEmit.UF.Length == 0 ? string.Empty : DadosNota.nfe.emit.enderEmit.UF + @"<br>";
                rowPrincipal.LogoEndereco += DadosNota.nfe.emit.enderEmit.fone.Length == 0 ? string.Empty : DadosNota.nfe.emit.enderEmit.fone;
                rowPrincipal.LogoEndereco += "</center>";
                // The fallback text is applied after every earlier assignment to
                // DestinatarioRazao, so a note without a named recipient prints Consumidor Não
                // Informado.
                if (rowPrincipal.DestinatarioRazao == null)
                    rowPrincipal.DestinatarioRazao = string.Empty;
                if (rowPrincipal.DestinatarioRazao.Length == 0)
                    rowPrincipal.DestinatarioRazao = "Consumidor Não Informado";
                // The testing-environment notice replaces the complementary info when tpAmb is not
                // "1".
                if (objQCode.tpAmb != "1")
                    rowPrincipal.InfoComplementar = "EMITIDA EM AMBIENTE DE HOMOLOGAÇÃO – SEM VALOR FISCAL";
                else
                    rowPrincipal.InfoComplementar = DadosNota.nfe.InfAdic.infCpl;
                dtPrincipal.AddCapaRow(rowPrincipal);
            }
            catch (Exception) { }

            // Each item is filled in its own try, so an item that throws is skipped while the
            // others are still added, whether or not the header row succeeded.
            foreach (NFe.ConvertTxt.Det item in DadosNota.nfe.det)
            {
                try
                {
                    DanfeDataSource.ItemRow rowItem = dtItens.NewItemRow();
                    rowItem.CodigoNF = 1;
                    rowItem.CFOP = item.Prod.CFOP;
                    rowItem.Descricao = item.Prod.xProd;
                    rowItem.NCM = item.Prod.NCM;
                    rowItem.CodProduto = item.Prod.cProd;
                    rowItem.CST = item.Imposto.ICMS.CST;
                    rowItem.UNID = item.Prod.uCom;
                    // The quantity is stored as text with two decimals, while unit price and
                    // totals are assigned as values for the layout to format.
                    rowItem.QUANT = item.Prod.qCom.ToString("N2");
                    rowItem.VrUnitario = item.Prod.vUnCom;
                    rowItem.EAN = item.Prod.cEAN;
                    rowItem.VrDesconto = item.Prod.vDesc; ;
                    rowItem.VrBcICMS = item.Imposto.ICMSTot.vBC;
                    rowItem.VrICMS = item.Imposto.ICMSTot.vICMS;
                    rowItem.VrIPI = item.Imposto.IPI.vIPI;
                    rowItem.percIPI = item.Imposto.IPI.pIPI;
                    rowItem.percICMS = item.Imposto.ICMS.pICMS;
                    rowItem.VrTotal = item.Prod.vProd;
                    dtItens.AddItemRow(rowItem);
                }
                catch (Exception) { }
            }
            // The DataSet is built from both tables whatever happened above, so the report always
            // receives a Capa and an Item table, possibly empty.
            DataSet ds = new DataSet();
            ds.Tables.Add(dtPrincipal);
            ds.Tables.Add(dtItens);
            // SetDataSource binds both tables to whichever layout was selected at the top of this
            // method.
            Report.SetDataSource(ds);
        }
        /// <summary>
        /// Class to reproduce QrCode from XML.
        /// </summary>
        public class QCode
        {
            /// <summary>
            /// Construtor da Classe.
            /// </summary>
            /// <param name="idToken">Id do Token</param>
            /// <param name="valCSC">Codigo de Seguranca</param>
            public QCode(string idToken, string valCSC)
            {
                // Only the token id and the CSC are passed in here. The caller has to assign
                // UrlServidor before LerXml, and LerXml fills the remaining fields. LerXml must
                // run before GetQRCode or GetQRCodeBits, because both of them encode UrlConsulta.
                this.cIdToken = idToken;
                this.CSC = valCSC;
            }

            /// <summary>
            /// Url Do Servidor da SEFAZ para statica relatorio.
            /// </summary>
            public string UrlServidor = string.Empty;
            /// <summary>
            /// Chave de NFe.
            /// </summary>
            public string chNFe = string.Empty;
            /// <summary>
            /// Versão da Nota.
            /// </summary>
            public string nVersao = "2";
            /// <summary>
            /// Tipo de Ambiente.
            /// </summary>
            public string tpAmb = "1";
            /// <summary>
            /// Codigo do Destinatario, CPF ou CNPJ.
            /// </summary>
            public string cDest = string.Empty;
            /// <summary>
            /// Data/Hora de Emissão.
            /// </summary>
            public string dhEmi = string.Empty;
            /// <summary>
            /// Valor Total de Nota.
            /// </summary>
            public string vNF = string.Empty;
            /// <summary>
            /// Valor Total de ICMS.
            /// </summary>
            public string vICMS = string.Empty;
            /// <summary>
            /// Digest Value da Nota Fiscal.
            /// </summary>
            public string digVal = string.Empty;
            /// <summary>
            /// Codigo de Seguranca do Contribuinte.
            /// </summary>
            public string CSC = "";
            /// <summary>
            /// Id do Token.
            /// </summary>
            public string cIdToken = "000001";
            /// <summary>
            /// UF do Emitente de Nota.
            /// </summary>
            public string UF = string.Empty;
            /// <summary>
            /// Valor do Token de Seguranca.
            /// </summary>
            public string valToken = "0000000020140001";
            /// <summary>
            /// Hash da Nota.
            /// </summary>
            public string cHashQRCode = string.Empty;
            /// <summary>
            /// Url de Consulta do QrCode.
            /// </summary>
            public string UrlConsulta = string.Empty;
            /// <summary>
            /// Ano de Emissão.
            /// </summary>
            public string AnoToken = "2014";
            /// <summary>
            /// Versão da NFe atual.
            /// </summary>
            public string Versao = "3.10";

            /// <summary>
            /// Le o Xml de NFe, e converte em String a url de Consulta;
            /// </summary>
            /// <param name="xml"></param>
            public void LerXml(string xml)
            {
                // cIdToken is prefixed with zeros and passed through Fn.Right before anything is
                // read, because the token and both link forms use that value.
                this.cIdToken = Fn.Right("000000" + this.cIdToken, 6);
                System.Xml.XmlDocument xmlNota = new System.Xml.XmlDocument();
                // Setting XmlResolver to null stops LoadXml from resolving external DTDs or
                // entities that the note references.
                xmlNota.XmlResolver = null;
                xmlNota.LoadXml(xml);
                // Resetting valToken, the hash and the URL keeps a repeated call from returning a
                // link built for an earlier note.
                valToken = string.Empty;
                cHashQRCode = string.Empty;
                UrlConsulta = string.Empty;
                DateTime dtEmi = DateTime.Now;
                string cnpjEmit = string.Empty;
                XmlNodeList lstTag = null;
                // GetElementsByTagName searches the whole document, so the first Signature element
                // anywhere is used. Its DigestValue text is then turned into hex character by
                // character; for example, text starting with ab becomes 6162.
                lstTag = xmlNota.GetElementsByTagName("Signature");
                if (lstTag != null)
                {
                    if (lstTag.Count > 0)
                    {
                        XmlElement Elemento = (XmlElement)lstTag.Item(0);
                        this.digVal = Functions.LerTag(Elemento, "DigestValue", false);
                        this.digVal = this.StringToHex(this.digVal);//Hexadecimal 
                    }
                }
                // The versao attribute of the first infNFe replaces the default 3.10 in Versao;
                // attribute names are compared without regard to case.
                lstTag = xmlNota.GetElementsByTagName("infNFe");
                if (lstTag != null)
                {
                    if (lstTag.Count > 0)
                    {
                        XmlElement Elemento = (XmlElement)lstTag.Item(0);
                        for (int a = 0; a < Elemento.Attributes.Count; a++)
                        {
                            if (Elemento.Attributes[a].Name.ToLower().Equals("versao"))
                                this.Versao = Elemento.Attributes[a].Value;
                        }
                    }
                }

                lstTag = xmlNota.GetElementsByTagName("dest");
                if (lstTag != null)
                {
                    if (lstTag.Count > 0)
                    {
                        XmlElement Elemento = (XmlElement)lstTag.Item(0);
                        // cDest holds the recipient CNPJ, or the CPF when no CNPJ is present.
                        // Without a dest element it keeps its earlier value, and when empty the v1
                        // link leaves out its cDest parameter.
                        this.cDest = Functions.LerTag(Elemento, "CNPJ", false);
                        if (this.cDest.Length == 0)
                            this.cDest = Functions.LerTag(Elemento, "CPF", false);
                    }
                }
                lstTag = xmlNota.GetElementsByTagName("emit");
                if (lstTag != null)
                {
                    if (lstTag.Count > 0)
                    {
                        XmlElement Elemento = (XmlElement)lstTag.Item(0);
                        // The emitter CNPJ is kept in a local variable for CriaTokenAM, which runs
                        // only when no CSC was supplied.
                        cnpjEmit = Functions.LerTag(Elemento, "CNPJ", false);
                        this.UF = Functions.LerTag(Elemento, "UF", false);
                    }
                }
                lstTag = xmlNota.GetElementsByTagName("infNFe");
                if (lstTag != null)
                {
                    if (lstTag.Count > 0)
                    {
                        XmlElement Elemento = (XmlElement)lstTag.Item(0);
                        this.dhEmi = Functions.LerTag(Elemento, "dhEmi", false);
                        // tpAmb keeps its default of 1 unless the note carries a non-empty tpAmb;
                        // PopulaRelatorio reads this field to decide whether to print the
                        // homologation notice.
                        string amb = Functions.LerTag(Elemento, "tpAmb", false);
                        if (amb.Length > 0)
                            this.tpAmb = amb;
                        if (Elemento.Attributes.Count > 0)
                        {
                            for (int a = 0; a < Elemento.Attributes.Count; a++)
                            {
                                if (Elemento.Attributes[a].Name.ToUpper() == "ID")
                                    this.chNFe = Elemento.Attributes[a].Value;
                            }
                        }
                        // The key is the Id attribute in upper case with NFE removed, so an Id
                        // made of NFe followed by digits leaves only the digits.
                        this.chNFe = this.chNFe.ToUpper().Replace("NFE", string.Empty);
                        dtEmi = Functions.GetDateTime(this.dhEmi);
                        // dhEmi is parsed into dtEmi first and then replaced by its hex form; for
                        // example, the character 2 becomes 32. The v1 link sends that hex text.
                        this.dhEmi = this.StringToHex(this.dhEmi); //Hexadecimal
                        // ICMSTot is looked up only when an infNFe element was found, and its
                        // vICMS and vNF are copied as the text that LerTag returns.
                        lstTag = xmlNota.GetElementsByTagName("ICMSTot");
                        if (lstTag != null)
                        {
                            if (lstTag.Count > 0)
                            {
                                Elemento = (XmlElement)lstTag.Item(0);
                                this.vICMS = Functions.LerTag(Elemento, "vICMS", false);
                                this.vNF = Functions.LerTag(Elemento, "vNF", false);
                            }
                        }
                    }
                }

                // A supplied CSC becomes the token; otherwise CriaTokenAM builds one from the
                // emitter CNPJ, AnoToken and cIdToken. GetLink must come last because it uses
                // every field set above.
                if (this.CSC.Length > 0)
                    this.valToken = this.CSC;
                else
                    this.valToken = this.CriaTokenAM(cnpjEmit, this.AnoToken, this.cIdToken);
                this.UrlConsulta = this.GetLink();
            }
            /// <summary>
            /// Converte uma string em Hexadecimal.
            /// </summary>
            /// <param name="input"></param>
            /// <returns></returns>
            protected string StringToHex(string input)
            {
                // Each character becomes its code point in lowercase hex, with no padding or
                // separator, so 1: gives 313a. Characters below 0x10 produce a single digit, and
                // an empty input returns an empty string.
                string hex = string.Empty;
                char[] charValues = input.ToCharArray();
                foreach (char _eachChar in charValues)
                {
                    //Convert Individual Char To int32 then Convert To Hex.
                    int value = Convert.ToInt32(_eachChar);
                    //Convert the decimal value to a hexadecimal value in string form.
                    string hexOutput = String.Format("{0:x}", value);
                    hex += hexOutput;
                }
                return hex;
            }
            /// <summary>
            /// Aplica a Função SHA1 em uma String.
            /// </summary>
            /// <param name="input"></param>
            /// <returns></returns>
            protected string SHA1Hash(string input)
            {
                // Hashes the ASCII bytes of input with SHA-1 and returns 40 uppercase hex digits,
                // two per byte through X2. The ASCII encoding turns every non-ASCII character into
                // ? before hashing, so different such characters hash alike.
                SHA1 sha1CAPI = new SHA1CryptoServiceProvider();
                byte[] Bytes = System.Text.Encoding.ASCII.GetBytes(input);
                byte[] output = sha1CAPI.ComputeHash(Bytes);
                StringBuilder result = new StringBuilder();
                for (int i = 0; i < output.Length; i++)
                {
                    result.Append(output[i].ToString("X2"));
                }
                return result.ToString();
            }
            /// <summary>
            /// Aplica a Função SHA1 em uma String.
            /// </summary>
            /// <returns></returns>
            public string SHA1HashDecrypt(string value)
            {
                // Computes the same value as SHA1Hash, the uppercase hex SHA-1 of the ASCII bytes,
                // but through SHA1Managed.Create.
                SHA1 sha1 = SHA1Managed.Create();
                byte[] bytes = Encoding.ASCII.GetBytes(value);
                byte[] result = sha1.ComputeHash(bytes);
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < result.Length; i++)
                {
                    sb.Append(result[i].ToString("X2"));
                }
                return sb.ToString();
            }
            /// <summary>
            /// Obtem o Link de QRCode.
            /// </summary>
            /// <returns></returns>
            public string GetLink()
            {
                // nVersao defaults to 2 and LerXml does not change it, so the pipe-separated form
                // from GetLinkV2 is produced unless a caller sets another version before LerXml.
                if (this.nVersao.Equals("2"))
                    return this.GetLinkV2();
                else
                {
                    // The other form is a query string made of the key, version, environment,
                    // optional cDest, hex dhEmi, vNF, vICMS, hex digVal and cIdToken. The hash
                    // covers that string with valToken appended directly, without any separator,
                    // and only afterwards is &cHashQRCode added, so the token itself never appears
                    // in the URL.
                    StringBuilder urlStr = new StringBuilder();
                    urlStr.Append("chNFe=");
                    urlStr.Append(this.chNFe);
                    urlStr.Append("&nVersao=");
                    urlStr.Append(this.nVersao);
                    urlStr.Append("&tpAmb=");
                    urlStr.Append(this.tpAmb);
                    if (this.cDest.Length > 0)
                    {
                        urlStr.Append("&cDest=");
                        urlStr.Append(this.cDest);
                    }
                    urlStr.Append("&dhEmi=");
                    urlStr.Append(this.dhEmi);
                    urlStr.Append("&vNF=");
                    urlStr.Append(this.vNF);
                    urlStr.Append("&vICMS=");
                    urlStr.Append(this.vICMS);
                    urlStr.Append("&digVal=");
                    urlStr.Append(this.digVal);
                    urlStr.Append("&cIdToken=");
                    urlStr.Append(this.cIdToken);
                    string valConcat = urlStr.ToString() + this.valToken;
                    this.cHashQRCode = SHA1Hash(valConcat);
                    urlStr.Append("&cHashQRCode=");
                    urlStr.Append(this.cHashQRCode);
                    // The result is UrlServidor, then ?, then the parameters; an empty UrlServidor
                    // leaves a link that starts with ?.
                    return UrlServidor + @"?" + urlStr.ToString();
                }
            }
            /// <summary>
            /// Obtem o Link de QRCode no sistema versao 2.
            /// </summary>
            /// <returns></returns>
            public string GetLinkV2()
            {
                StringBuilder urlStr = new StringBuilder();
                // The v2 payload is chNFe|nVersao|tpAmb|token id, where the token id is passed
                // through Fn.CInt and written with ToString.
                urlStr.Append(this.chNFe);
                urlStr.Append(@"|");
                urlStr.Append(this.nVersao);
                urlStr.Append(@"|");
                urlStr.Append(this.tpAmb);
                urlStr.Append(@"|");
                urlStr.Append(Fn.CInt(this.cIdToken).ToString());
                // The hash input is the payload with CSC appended directly, not valToken, so this
                // form does not use the CriaTokenAM token. Example: key K, version 2, environment
                // 1 and token id T give the payload K|2|1|T and the link UrlServidor?p=K|2|1|T|
                // followed by 40 hex digits.
                string valConcat = urlStr.ToString() + this.CSC;
                this.cHashQRCode = SHA1Hash(valConcat);
                urlStr.Append(@"|");
                urlStr.Append(this.cHashQRCode);
                return this.UrlServidor + @"?p=" + urlStr.ToString();
            }
            /// <summary>
            /// Token de Seguranca.
            /// </summary>
            /// <param name="cnpj"></param>
            /// <param name="ano"></param>
            /// <param name="idToken"></param>
            /// <returns></returns>
            public string CriaTokenAM(string cnpj, string ano, string idToken)
            {
                // Joins the CNPJ part, the year text and the token id part, each zero-prefixed and
                // passed through Fn.Right, into one string with no separators. Nothing is hashed
                // here; the v1 branch of GetLink hashes the value later as part of the query.
                idToken = Fn.Right("0000" + idToken, 4);
                string cnpj_ = Fn.Right("00000000" + cnpj, 8);
                string Val = cnpj_ + ano + idToken;
                return Val;

            }
            /// <summary>
            /// Obtem o Qrcode em bytes
            /// </summary>
            /// <returns></returns>
            public byte[] GetQRCodeBits()
            {
                // Renders GetQRCode and re-encodes the bitmap as JPEG bytes for the BarCode field
                // of the header row.
                Bitmap bmp = this.GetQRCode();
                byte[] bits = new byte[0];
                using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
                { bmp.Save(stream, System.Drawing.Imaging.ImageFormat.Jpeg); stream.Close(); bits = stream.ToArray(); }
                return bits;
            }
            /// <summary>
            /// Obtem o QRCode em imagem.
            /// </summary>
            /// <returns></returns>
            public Bitmap GetQRCode()
            {
                // The QR content is UrlConsulta, so LerXml must have run first. Error-correction
                // level M is used, and 20 is passed to GetGraphic as the pixel size of each
                // module.
                QRCodeGenerator _qrcode = new QRCodeGenerator();
                QRCodeGenerator.QRCode qrCode = _qrcode.CreateQrCode(this.UrlConsulta, QRCodeGenerator.ECCLevel.M);
                return qrCode.GetGraphic(20);
            }
        }
    }
}
