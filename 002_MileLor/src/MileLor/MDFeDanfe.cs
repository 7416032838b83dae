/*
 * Builds the printable MDFe manifest (DAMDFE) from a DocumentoMDFe. The constructor stores the
 * document, chooses screen or PDF output and a security-form level, then fills a Crystal Reports
 * document right away. PopulaRelatorio fills a single CapaRow with issuer data, dates and totals,
 * a Code 128 bar code of the access key, a QR code of the consultation URL, and HTML fragments
 * listing vehicles, drivers, toll vouchers and unloading documents, then binds that row as the
 * report's data source. ExportaRelatorio writes the finished Report to a PDF file, so it depends
 * on construction having built Report.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using NFeDllv2.Apoio;
using NFeDllv2.Crystal;
using NFeDllv2;
using BarcodeCreator;
using NFeDllv2.Crystal.Danfe.DataSource;

namespace MileLor
{
    /// <summary>
    /// Classe responsável por imprimir o manifesto de documentos fiscais no formato "DAMDFE"
    /// </summary>
    public partial class MDFeDanfe
    {
        /// <summary>
        /// Output target; the numeric values match the tipoImp argument of the constructor.
        /// </summary>
        public enum TipoImpressao { Tela = 0, Pdf = 1 };

        public TipoImpressao tpImpressao = TipoImpressao.Tela;

        /// <summary>
        /// Construtor para criar o obj DAMDFE
        /// </summary>
        /// <param name="MDFeDoc">obj contendo os dados do documento do tipo MDFe</param>
        /// <param name="pathPDF">caminho do arquivo PDF do DAMDFE</param>
        /// <param name="tipoImp">1 - PDF | 0 - Tela</param>
        public MDFeDanfe(DocumentoMDFe MDFeDoc, string pathPDF, int tipoImp, bool formSeguranca, string logoTipo, string nomeFonte, bool isCancelada)
        {
            PathPDF = pathPDF;
            DadosNota = MDFeDoc;
            if (DadosNota.XmlModalidade == null) { }

            // Only the value 1 selects PDF; any other integer, such as 2 or -1, falls back to
            // screen output.
            tpImpressao = tipoImp == 1 ? TipoImpressao.Pdf : TipoImpressao.Tela;

            // The security form takes precedence over cancellation: formSeguranca=true with
            // isCancelada=true gives 1, only a cancelled document gives 2, and neither gives 0.
            FormSeguranca = 0;
            if (formSeguranca) FormSeguranca = 1;
            else if (isCancelada) FormSeguranca = 2;

            // LogoTipo and Fonte must be set before CarregaRelatorio, because PopulaRelatorio
            // reads both while building the report.
            LogoTipo = logoTipo;
            Fonte = nomeFonte;
            // Report is built inside the constructor, so any exception from filling the data row
            // surfaces from the constructor itself.
            CarregaRelatorio();
        }

        /// <summary>
        /// Dados do MDFe utilizado no DAMDFE
        /// </summary>
        public DocumentoMDFe DadosNota { get; set; }
        /// <summary>
        /// Road-modal view of the document: returns the stored modal object when it is a
        /// ModalRodoviario, otherwise a new empty instance on every access, so values written to
        /// that fallback are not kept.
        /// </summary>
        public ModalRodoviario DadosRodoviario
        {
            get
            {
                if (DadosNota.XmlModalidade == null) return new ModalRodoviario();
                else
                {
                    if (DadosNota.XmlModalidade is ModalRodoviario)
                    {
                        return (ModalRodoviario)DadosNota.XmlModalidade;
                    }
                    else return new ModalRodoviario();
                }
            }
        }

        /// <summary>
        /// Caminho do arquivo do PDF que será gerado da impresão do DAMDFE
        /// </summary>
        public string PathPDF { get; set; }

        /// <summary>
        /// Nivel do formulário de segurança 
        /// </summary>
        public int FormSeguranca { get; set; }

        /// <summary>
        /// Obj referente ao relatório que será impresso
        /// </summary>
        public ReportDocument Report { get; set; }

        /// <summary>
        /// Font name handed to SetFieldFont when the report is built; empty by default.
        /// </summary>
        public string Fonte = string.Empty;
        public string LogoTipo = string.Empty;

        /// <summary>
        /// Seta o texto do objeto passado no parâmetro
        /// </summary>
        /// <param name="val">objeto da qual será extraída o texto</param>
        /// <returns>texto extraído do objeto val</returns>
        protected string SetText(object val)
        {
            // Any exception from Fn.SetTexto becomes an empty string, so one unreadable field does
            // not stop the whole row from being filled.
            try
            {
                return Fn.SetTexto(val);
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Carrega o relatório, além de setar os dados na qual será impresso
        /// </summary>
        protected void CarregaRelatorio()
        {
            // Loading is only the population step; PopulaRelatorio is public, so it can be called
            // again to rebuild Report from the current DadosNota.
            PopulaRelatorio();
        }

        /// <summary>
        /// Faz todo tratamento dos dados que será exibido no relatório, criação dos campos, popular os campos, etc.
        /// </summary>
        public void PopulaRelatorio()
        {
            Report = new NFeDllv2.Crystal.rel_DAMDFE();
            // The QR code layout assigned here is the one kept; the font setup and the data
            // binding below act on this instance.
            Report = new NFeDllv2.Crystal.rel_DAMDFE_QRCode();
            
            // Fonts are applied to the freshly created Report before any data is bound to it.
            SetFieldFont(Fonte);
                        
            //Configura o dataSource no Crystal
            DanfeDataSource.CapaDataTable Capa = new DanfeDataSource.CapaDataTable();

            // Any failure while filling the row is passed on to the caller, so no report is built
            // from a half-filled row.
            try
            {
                //Linkando os campos com o crystal
                DanfeDataSource.CapaRow newCapaRow = Capa.NewCapaRow();
                // GetBarCode has no catch, so a bar code failure aborts the row; GetQRCodeBits
                // instead returns null on failure, which leaves QrCode null.
                newCapaRow.BarCode = GetBarCode();
                newCapaRow.QrCode = GetQRCodeBits();
                newCapaRow.ChaveNfe = DadosNota.Chave;
                // NFEnro and NFESerie carry the labelled display text, while NroNfe and SerieNfe
                // below carry the bare numbers.
                newCapaRow.NFEnro = "No: " + Fn.Right("0000000000" + DadosNota.Ide.nMDF.ToString(), 9);
                newCapaRow.NFESerie = "SÉRIE: " + DadosNota.Ide.serie.ToString();
                newCapaRow.NroNfe = DadosNota.Ide.nMDF.ToString();
                newCapaRow.SerieNfe = DadosNota.Ide.serie.ToString();
                newCapaRow.FormSeguranca = FormSeguranca;

                // Logo and receipt-date failures are swallowed here, so the report is still built
                // without them; a missing logo file is skipped without error.
                try
                {
                    if (LogoTipo.Length > 0)
                    {
                        if (File.Exists(LogoTipo))
                            newCapaRow.LogoTipo = File.ReadAllBytes(LogoTipo);
                    }

                    // Defaulted to empty so the column is set even when the document has no
                    // receipt date.
                    newCapaRow.dhRecbto = string.Empty;
                    if (DadosNota.dhRecbto.HasValue)
                        newCapaRow.dhRecbto = DadosNota.dhRecbto.Value.ToString("dd/MM/yyyy HH:mm:ss");
                }
                catch (Exception) { }

                newCapaRow.DataEmissao = DadosNota.Ide.dhEmi.ToString("dd/MM/yyyy HH:mm:ss");
                newCapaRow.DataSaidaEntrada = DadosNota.Ide.dhIniViagem.ToString("dd/MM/yyyy HH:mm:ss");
                // The Destinatario columns are filled from the issuer (Emitente) data, the same
                // source as the Emitente columns further down.
                newCapaRow.DestinatarioBairro = SetText(DadosNota.Emitente.xBairro);
                newCapaRow.DestinatarioCEP = FormataCep(DadosNota.Emitente.CEP.ToString());
                newCapaRow.DestinatarioCidade = SetText(DadosNota.Emitente.xMun);
                newCapaRow.DestinatarioCnpj = SetText(DadosNota.Emitente.CNPJ);
                newCapaRow.DestinatarioCnpj = FormataCpfCnpj(newCapaRow.DestinatarioCnpj);
                newCapaRow.DestinatarioEndereco = SetText(DadosNota.Emitente.xLgr);
                // The street, number and complement join as "Rua X, 12 - Sala 3"; an empty number
                // or complement drops its separator as well.
                if (SetText(DadosNota.Emitente.nro).Length > 0) newCapaRow.DestinatarioEndereco += ", " + SetText(DadosNota.Emitente.nro);
                if (SetText(DadosNota.Emitente.xCpl).Length > 0) newCapaRow.DestinatarioEndereco += " - " + SetText(DadosNota.Emitente.xCpl);
                newCapaRow.DestinatarioFantasia = SetText(DadosNota.Emitente.xNome);
                newCapaRow.DestinatarioIE = SetText(DadosNota.Emitente.IE);
                newCapaRow.DestinatarioRazao = SetText(DadosNota.Emitente.xNome);
                newCapaRow.DestinatarioUF = SetText(DadosNota.Emitente.UF);
                newCapaRow.DestinatarioTelefone = FormataTelefone(DadosNota.Emitente.fone);
                newCapaRow.DestinatarioIE_ST = string.Empty;
                newCapaRow.Emitente_IE_ST = SetText(DadosNota.Emitente.IE);
                newCapaRow.EmitenteBairro = SetText(DadosNota.Emitente.xBairro);
                newCapaRow.EmitenteCidade = SetText(DadosNota.Emitente.xMun);
                newCapaRow.EmitenteCnpj = SetText(DadosNota.Emitente.CNPJ);
                newCapaRow.EmitenteCnpj = FormataCpfCnpj(newCapaRow.EmitenteCnpj);
                newCapaRow.EmitenteEndereco = SetText(DadosNota.Emitente.xLgr);
                if (SetText(DadosNota.Emitente.nro).Length > 0) newCapaRow.EmitenteEndereco += ", " + SetText(DadosNota.Emitente.nro);
                if (SetText(DadosNota.Emitente.xCpl).Length > 0) newCapaRow.EmitenteEndereco += " - " + SetText(DadosNota.Emitente.xCpl);
                newCapaRow.EmitenteFantasia = SetText(DadosNota.Emitente.xFant);
                newCapaRow.EmitenteIE = SetText(DadosNota.Emitente.IE);
                newCapaRow.EmitenteRazao = SetText(DadosNota.Emitente.xNome);
                newCapaRow.EmitenteTel1 = FormataTelefone(DadosNota.Emitente.fone);
                // An empty CEP stays empty before masking instead of being passed to the mask as
                // text.
                newCapaRow.EmitenteCep = DadosNota.Emitente.CEP.Length == 0 ? string.Empty : DadosNota.Emitente.CEP.ToString();
                newCapaRow.EmitenteCep = FormataCep(newCapaRow.EmitenteCep);
                newCapaRow.EmitenteUF = SetText(DadosNota.Emitente.UF);
                newCapaRow.FreteConta = string.Empty;
                newCapaRow.HoraSaida = DadosNota.Ide.dhIniViagem.ToString("HH:mm:ss");
                newCapaRow.InfoComplementar = SetText(DadosNota.infCpl);
                newCapaRow.ISQN_InscMunicipal = string.Empty;
                newCapaRow.NaturezaOperacao = DadosRodoviario.RNTRC;
                newCapaRow.ProtocoloAut = SetText(DadosNota.ProtocoloAut);
                newCapaRow.TransportadorCodigoANTT = DadosRodoviario.RNTRC;
                // Counts use "N0" and weight uses "N2" with the current culture, so qCarga 1234.5
                // prints as "1.234,50" under pt-BR and "1,234.50" under en-US.
                newCapaRow.TransportadorMarca = DadosNota.qNFe.ToString("N0");
                newCapaRow.TransportadorPesoBruto = DadosNota.qCarga.ToString("N2");
                newCapaRow.TransportadorEspecie = DadosNota.qNFe.ToString("N0");
                newCapaRow.TransportadorQTD = DadosNota.qCTe.ToString("N0");
                newCapaRow.lblCST_CSOSN = "CSOSN";
                newCapaRow.Codigo = 1;
                // The Parcela columns are reused to carry the start UF, the end UF and the
                // document model.
                newCapaRow.Parcela1 =  DadosNota.Ide.UFIni;
                newCapaRow.Parcela2 =  DadosNota.Ide.UFFim;
                newCapaRow.Parcela3 =  DadosNota.Ide.mod.ToString();
                newCapaRow.Parcela4 = string.Empty;
                newCapaRow.CanhotoValor = string.Empty;
                newCapaRow.CanhotoNroFatura = "N° Fat: " + newCapaRow.NroNfe.ToString();
                newCapaRow.infCpl = SetText(DadosNota.infCpl);
                newCapaRow.infAdFisco = SetText(DadosNota.infAdFisco);

                //Populando os dados da nota na impressao do DAMDFE
                newCapaRow.Titulo1 = string.Empty;
                newCapaRow.Titulo2 = string.Empty;
                newCapaRow.Titulo3 = string.Empty;
                newCapaRow.Titulo4 = string.Empty;
                newCapaRow.Titulo5 = string.Empty;
                newCapaRow.Titulo6 = string.Empty;
                newCapaRow.Titulo7 = string.Empty;
                newCapaRow.Titulo8 = string.Empty;
                newCapaRow.Titulo9 = string.Empty;
                newCapaRow.Titulo10 = string.Empty;

                // Each value becomes " <p align='left'>value</p>"; for example, plate ABC1234
                // gives " <p align='left'>ABC1234</p>", so appending builds one paragraph per item
                // inside a single column.
                string template = " <p align='left'>@</p>";

                // Titulo3 and Titulo4 are filled in the same loop, so the CPF and the name of
                // driver i sit at the same position in both columns.
                if (DadosRodoviario.veicTracao != null)
                {
                    newCapaRow.Titulo1 += template.Replace("@", DadosRodoviario.veicTracao.placa);
                    newCapaRow.Titulo2 += template.Replace("@", DadosRodoviario.RNTRC);

                    for (int i = 0; i < DadosRodoviario.veicTracao.Condutores.Count; i++)
                    {
                        newCapaRow.Titulo3 += template.Replace("@", DadosRodoviario.veicTracao.Condutores[i].CPF);
                        newCapaRow.Titulo4 += template.Replace("@", DadosRodoviario.veicTracao.Condutores[i].xNome);
                    }
                }

                // The toll-voucher payer, supplier and purchase number are appended together,
                // which keeps Titulo5 to Titulo7 aligned item by item.
                if (DadosRodoviario.infANTT != null)
                {
                    for (int i = 0; i < DadosRodoviario.infANTT.valePed.Count; i++)
                    {
                        newCapaRow.Titulo5 += template.Replace("@", DadosRodoviario.infANTT.valePed[i].CNPJPg);
                        newCapaRow.Titulo6 += template.Replace("@", DadosRodoviario.infANTT.valePed[i].CNPJForn);
                        newCapaRow.Titulo7 += template.Replace("@", DadosRodoviario.infANTT.valePed[i].nCompra);
                    }
                }

                // Every unloading document adds exactly one entry to each of Titulo8, Titulo9 and
                // Titulo10, using "<br>" as a placeholder when a value is missing. For example,
                // two municipalities with 3 and 1 documents give 4 lines in each column. Only the
                // first transport unit and its first cargo unit are shown.
                for (int i = 0; i < DadosNota.infMunDescarga.Count; i++)
                {
                    for (int j = 0; j < DadosNota.infMunDescarga[i].Documentos.Count; j++)
                    {
                        var item = DadosNota.infMunDescarga[i].Documentos[j];

                        newCapaRow.Titulo8 += template.Replace("@", item.Chave);

                        if (item.infUnidTransp.Count > 0)
                        {
                            newCapaRow.Titulo9 += template.Replace("@", item.infUnidTransp[0].idUnidTransp);

                            if(item.infUnidTransp[0].infUnidCarga.Count > 0)
                                newCapaRow.Titulo10 += template.Replace("@", item.infUnidTransp[0].infUnidCarga[0].idUnidCarga);
                            else
                                newCapaRow.Titulo10 += "<br>";
                        }
                        else
                        {
                            // With no transport unit, both dependent columns get a blank line so
                            // they stay level with the key column.
                            newCapaRow.Titulo9 += "<br>";
                            newCapaRow.Titulo10 += "<br>";
                        }
                    }
                }

                // Centered HTML address block for the logo area; each part is added only when it
                // is non-empty.
                newCapaRow.LogoEndereco = "<center>" + SetText(DadosNota.Emitente.xLgr) + (SetText(DadosNota.Emitente.nro).Length == 0 ? string.Empty : ", " + SetText(DadosNota.Emitente.nro));
                newCapaRow.LogoEndereco += SetText(DadosNota.Emitente.xCpl).Length == 0 ? string.Empty : SetText(DadosNota.Emitente.xCpl) + "<br>";
                // The district is followed directly by "CEP: " plus the masked CEP, and this line
                // always ends with "<br>", even when both parts are empty.
                newCapaRow.LogoEndereco += (SetText(DadosNota.Emitente.xBairro).Length == 0 ? string.Empty : SetText(DadosNota.Emitente.xBairro)) + (DadosNota.Emitente.CEP.Length == 0 ? string.Empty : "CEP: " + FormataCep(DadosNota.Emitente.CEP.ToString())) + "<br>";
                newCapaRow.LogoEndereco += SetText(DadosNota.Emitente.xMun).Length == 0 ? string.Empty : SetText(DadosNota.Emitente.xMun) + "<br>";
                newCapaRow.LogoEndereco += SetText(DadosNota.Emitente.UF).Length == 0 ? string.Empty : SetText(DadosNota.Emitente.UF) + "<br>";
                // The phone is added here as raw text, without the FormataTelefone mask used in
                // the Tel1 and Telefone columns.
                newCapaRow.LogoEndereco += SetText(DadosNota.Emitente.fone).Length == 0 ? string.Empty : SetText(DadosNota.Emitente.fone);
                newCapaRow.LogoEndereco += "</center>";
                // The emission type enum is stored as its integer value for the report.
                newCapaRow.tpEmis = (int)DadosNota.Ide.tpEmis;

                // The row is added only after every column is set; if any step above throws, Capa
                // stays empty and SetDataSource is never reached.
                Capa.AddCapaRow(newCapaRow);
            }
            catch (Exception) { throw; }

            //Popula o relatório com os dados da nota
            DataSet DataSetdados = new DataSet();
            // The DataSet holds just the Capa table; Crystal matches data tables to report tables
            // by name.
            DataSetdados.Tables.Add(Capa);
            Report.SetDataSource(DataSetdados);
        }

        /// <summary>
        /// Retorna o qrcode do DAMDFE em bitmap (byte[])
        /// </summary>
        /// <returns>imagem em bitmap do QrCode</returns>
        public byte[] GetQRCodeBits()
        {
            // Any failure, including QR generation, returns null rather than an empty array.
            try
            {
                Bitmap QrCode = GetQRCode();
                byte[] img = new byte[0];

                using (MemoryStream ms = new MemoryStream())
                {
                    // The image is encoded as JPEG; MemoryStream.ToArray still returns the written
                    // bytes after Close.
                    QrCode.Save(ms, ImageFormat.Jpeg);
                    ms.Close();
                    img = ms.ToArray();
                }

                return img;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Gera o QrCode do DAMDFE
        /// </summary>
        /// <returns>Imagem do QrCode</returns>
        public Bitmap GetQRCode()
        {
            QRCodeGenerator qrGenerator = new QRCodeGenerator();
            // The QR code encodes DadosNota.UrlConsulta at error-correction level M, which
            // recovers about 15% of damaged codewords.
            NFeDllv2.Crystal.QRCodeGenerator.QRCode qrCode = qrGenerator.CreateQrCode(DadosNota.UrlConsulta, NFeDllv2.Crystal.QRCodeGenerator.ECCLevel.M);
            Bitmap qrCodeImage = qrCode.GetGraphic(20);
            return qrCodeImage;
        }

        /// <summary>
        /// Formata o Telefone
        /// </summary>
        /// <param name="val">valor que será formatado</param>
        /// <returns>valor já formatado</returns>
        protected string FormataTelefone(object val)
        {
            // The mask has ten digit slots: a two-digit area code followed by eight digits.
            return Fn.SetMask(SetText(val), "(##) ####-####");
        }

        /// <summary>
        /// Formata o Cpf/cnpj
        /// </summary>
        /// <param name="val">Valor que será formatado</param>
        /// <returns>val já formatado</returns>
        protected string FormataCpfCnpj(object val)
        {
            // The digit count of the cleaned value chooses the mask: 14 selects the CNPJ pattern,
            // and any other length, including 11 or 0, selects the CPF pattern. The mask itself is
            // applied to the uncleaned text.
            string v = Fn.RemoveChar(SetText(val));
            if (v.Length == 14) return Fn.SetMask(SetText(val), "##.###.###/####-##");
            else return Fn.SetMask(SetText(val), "###.###.###-##", true);
        }

        /// <summary>
        /// Formata o Cep
        /// </summary>
        /// <param name="val">Valor que será formatado</param>
        /// <returns>val já formatado</returns>
        protected string FormataCep(object val)
        {
            // Eight-digit postal code pattern, five digits, then a hyphen and three digits.
            return Fn.SetMask(SetText(val), "#####-###", true);
        }

        /// <summary>
        /// Gera e retorna o bytearray do código de barras padrão C128B
        /// </summary>
        /// <returns>bytearray do codigo de barras</returns>
        protected byte[] GetBarCode()
        {
            // Dots and spaces are removed from the access key so that only the key characters are
            // encoded in the bars.
            string chaveNFeBarCode = string.Empty;
            chaveNFeBarCode = DadosNota.Chave;
            chaveNFeBarCode = chaveNFeBarCode.Replace(".", "");
            chaveNFeBarCode = chaveNFeBarCode.Replace(" ", "");

            // The bar code uses Code 128 set B with the checksum enabled; ShowText NoShow keeps
            // the key text from being drawn under the bars, whatever ShowTextPosition says.
            AsBarcode BarCode = new AsBarcode();
            BarCode.Angle = 0;
            BarCode.Color = Color.White;
            BarCode.ColorBar = Color.Black;
            BarCode.ForeColor = SystemColors.ControlText;
            BarCode.Height = 100;
            BarCode.Width = 250;
            BarCode.Modul = 1;
            BarCode.Ratio = 3;
            BarCode.ShowTextFont = new Font("Verdana", 8.25f);
            BarCode.ShowTextPosition = ShowTextPosition.Down;
            BarCode.ShowText = BarcodeOption.NoShow;
            BarCode.Text = chaveNFeBarCode;
            BarCode.Typ = BarcodeType.C128B;
            BarCode.CheckSum = true;
            // The drawing canvas is 420x90 and is painted white first, so the area around the bars
            // is white in the saved image.
            Bitmap Bmp = new Bitmap(420, 90);
            Graphics Grp = Graphics.FromImage(Bmp);
            Grp.FillRectangle(Brushes.White, 0, 0, 420, 90);
            BarCode.DrawBarcode(Grp);
            Grp.Dispose();
            MemoryStream m = new MemoryStream();
            // The bitmap is returned as BMP-encoded bytes for the report's BarCode column.
            Bmp.Save(m, System.Drawing.Imaging.ImageFormat.Bmp);
            return m.ToArray();
        }

        /// <summary>
        /// Returns the written path on success, an empty string when no report exists, and "Erro: "
        /// plus the exception message on failure, so callers must check that prefix.
        /// </summary>
        public string ExportaRelatorio(string pathArquivo)
        {
            if(Report == null) return string.Empty;

            ExportFormatType formatType = ExportFormatType.PortableDocFormat;
            // The ".pdf" test is case-insensitive and matches anywhere in the path, so "relatorio"
            // becomes "relatorio.pdf", while "a.PDF" is left as it is.
            if (!pathArquivo.ToLower().Contains(".pdf")) pathArquivo += ".pdf";
            try
            {
                // An existing file is deleted first; if the deletion fails, an underscore is
                // inserted before the extension, so "C:\out\x.pdf" is exported as "C:\out\x_.pdf".
                if (File.Exists(pathArquivo))
                {
                    try
                    {
                        File.Delete(pathArquivo);
                    }
                    catch (Exception)
                    {
                        var info = new FileInfo(pathArquivo);
                        pathArquivo = info.Directory + "\\" + info.Name.Replace(info.Extension, "") + "_" + info.Extension;
                    }
                }

                // The export always writes PDF, whatever tpImpressao holds.
                Report.ExportToDisk(formatType, pathArquivo);
                return pathArquivo;
            }
            catch (Exception err)
            {
                return "Erro: " + err.Message;
            }
        }
    }
}
