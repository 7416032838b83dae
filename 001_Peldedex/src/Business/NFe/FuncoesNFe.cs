/*
 * Drives the life cycle of electronic invoices (model 55, and model 65 treated as NFC-e) kept in
 * the NFE_Capa table: signing, schema validation, lot transmission to SEFAZ and result polling,
 * distribution files, cancellation, correction letters, EPEC contingency, numbering, deletion,
 * DANFE rendering, exports and e-mail drafts. The SEFAZ and file work is delegated to an NFeAux
 * helper, which most public methods rebuild for the note, company or GetXMLNFeConfig at hand.
 * Results come back through GetXMLNFeConfig.Erro, NFE_Lotes objects, returned text and the shared
 * Mensagem and MensagemErro properties rather than exceptions. The database path runs AssinarNfe,
 * then TransmitirNFeAssinada, then GerarArquivoDistribuicao, each writing status back to the row.
 */
using ComponentFactory.Krypton.Toolkit;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using Peldedex.ClassesApoio;
using Peldedex.Servicos;
using Peldedex.UI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Peldedex.Business.Cadastros;
using System.Xml.Serialization;
using static MileLor.NFCeDanfe;
using static MileLor.nfecsharp;
using System.Threading;
using NFe;
using System.Security.Cryptography.X509Certificates;
using static Peldedex.Servicos.ObterXmlNFe;
using NFe.ConvertTxt;
using NFeDllv2.Crystal;
using NFeDllv2.Crystal.Dados;
using NFeDllv2.Barcode;

namespace Peldedex.Business.NFe
{
    using Empresa = Peldedex.Business.Cadastros.Empresa;
    /// <summary>
    /// Most members catch their own exceptions and report through MensagemErro, Mensagem or a
    /// returned message; one instance keeps those properties between operations, so callers should
    /// read them right after each call.
    /// </summary>
    public class FuncoesNFe
    {
        /// <summary>
        /// Last error text. SetMensagemErro writes it and drops its header argument. Some methods
        /// reset it on entry, others only overwrite it on failure, so a value from an earlier call
        /// can still be there after a later success.
        /// </summary>
        public string MensagemErro { get; set;}

        /// <summary>
        /// Helper holding settings, folders, certificate and the NFe service facade. The
        /// constructor builds a default one; most operations replace it with one built from the
        /// note code, the company or dados, while VerificaXMLLocal, LimparArquivosTempNFe,
        /// RetornaArquivo and ValidarXML(string) use whatever instance the last operation left
        /// behind.
        /// </summary>
        public NFeAux NFeAux { get; set; }

        /// <summary>
        /// Shortcut to the global session user, whose parameters, company and connection most
        /// methods read.
        /// </summary>
        public UserDefinition User
        {
            get
            {
                return Fn.User;
            }
        }

        /// <summary>
        /// Pause in milliseconds between receiving a lot receipt and asking SEFAZ for its
        /// processing result, derived from the configured TIMEOUT in seconds.
        /// </summary>
        public int Tempo = 4000;

        /// <summary>
        /// Informational text for the caller. TransmitirNFeAssinada sets it to "Lote Em
        /// Processamento", and TransmitirNFeSefaz compares against that exact text, ignoring case,
        /// to keep the note in processing.
        /// </summary>
        public string Mensagem = string.Empty;

        /// <summary>
        /// Example: TIMEOUT 10 gives Tempo 10000; TIMEOUT 0 is replaced by 4, giving 4000. If
        /// reading the configuration throws, the empty catch leaves the field initializer's 4000 in
        /// place.
        /// </summary>
        public FuncoesNFe()
        {
            try
            {
                XMLConfig xml = new XMLConfig(true);
                // The 4 goes into the loaded object only; nothing here saves it back to the
                // configuration.
                if (xml.TIMEOUT == 0) xml.TIMEOUT = 4;
                Tempo = xml.TIMEOUT * 1000;
            }
            catch { }
            if (Tempo == 0) Tempo = 4000;
            Mensagem = string.Empty;
            MensagemErro = string.Empty;
            // Default helper built without a note or company; operations that need a specific
            // emitter replace it.
            NFeAux = new NFeAux();
        }

        /// <summary>
        /// Persistent lot counter. The local configuration value wins; when it is zero the value
        /// stored in the user parameters seeds it. Example: local 0 and parameter "17" give 18;
        /// both zero give 1. The new number is written to both places and saved before returning,
        /// so each call consumes a number even when the lot that uses it is never sent.
        /// </summary>
        public int CriaNumeroLote()
        {
            XMLConfig xml = new XMLConfig(true);
            if (xml.NRO_ULT_LOTE_NFE == 0)
            { xml.NRO_ULT_LOTE_NFE = Fn.CInt(Fn.User.Config.Parametros.NRO_ULT_LOTE_NFE); }
            int NroLote;
            if (xml.NRO_ULT_LOTE_NFE == 0)
            { xml.NRO_ULT_LOTE_NFE = 1; }
            else
            { xml.NRO_ULT_LOTE_NFE = xml.NRO_ULT_LOTE_NFE + 1; }
            NroLote = xml.NRO_ULT_LOTE_NFE;
            Fn.User.Config.Parametros.NRO_ULT_LOTE_NFE = NroLote.ToString();
            xml.SalvaDados();
            return xml.NRO_ULT_LOTE_NFE;
        }

        /// <summary>
        /// Transmission of one XML file on disk: reads model, key, version and signature from it,
        /// signs it when needed, validates, builds and sends a lot, waits Tempo, queries the result
        /// and fetches the distribution file. The returned NFE_Lotes stays in Erro with a Mensagem
        /// on every early exit; only the last step sets Enviado and points CaminhoArquivo at the
        /// distribution file.
        /// </summary>
        public NFE_Lotes TransmitirNFeSefaz(Empresa empresa, string sFile)
        {
            // Used when the file has no mod element.
            int modelo = 55;
            string scChaveAcesso = string.Empty; 
            string scVersao = string.Empty;
            bool cAssinado = false;
            string sFileAsigned = sFile;
            NFeAux = new NFeAux(empresa);
            Wait.Update("Lendo as Informações do XML");
            // The short sleeps give the Wait window time to show each step and add a few seconds
            // before the SEFAZ wait.
            System.Threading.Thread.Sleep(1000);
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                // Parse errors and missing attributes land in the empty catch below and leave the
                // key empty, which then becomes the access-key error further down.
                xmlDocument.LoadXml(System.IO.File.ReadAllText(sFile, System.Text.Encoding.UTF8));

                //Obter o numero do modelo: 55 ou 65
                XmlNodeList lstIde = xmlDocument.GetElementsByTagName("mod");
                // GetElementsByTagName gives an empty list rather than null, and indexing past its
                // end yields null, so the null test on the element is what handles a missing tag.
                if (lstIde != null)
                {
                    XmlElement vIde = (XmlElement)lstIde[0];
                    if (vIde != null)
                        modelo = Fn.CInt(vIde.InnerText);
                }
                lstIde = xmlDocument.GetElementsByTagName("infNFe");
                if (lstIde != null)
                {
                    XmlElement vIde = (XmlElement)lstIde[0];
                    if (vIde != null)
                    {
                        // The Id attribute has a letter prefix before the digits of the key;
                        // RemoveLetras keeps the digits, and that string names every file below.
                        scChaveAcesso = vIde.Attributes["Id"].Value;
                        scVersao = vIde.Attributes["versao"].Value;
                        scChaveAcesso = Fn.RemoveLetras(scChaveAcesso, false, false);
                    }
                }

                // A Signature element with any inner content marks the file as already signed.
                lstIde = xmlDocument.GetElementsByTagName("Signature");
                if (lstIde != null)
                {
                    XmlElement vIde = (XmlElement)lstIde[0];
                    if (vIde != null)
                    {
                        if (vIde.InnerXml.Length > 0)
                            cAssinado = true;
                    }
                }
            }
            catch(Exception) { }

            if (scVersao.Length == 0) scVersao = "4.00";

            // Code 0 ties the lot record to no note. Status starts as Erro so each early return
            // already reports failure.
            NFE_Lotes oNfeLotes = new NFE_Lotes(0);
            oNfeLotes.Status = NFE_Lotes.status.Erro;
            if (scChaveAcesso.Length == 0)
            {
                oNfeLotes.Mensagem = "Não Foi Possível Obter a Chave de Acesso!";
                oNfeLotes.CaminhoArquivo = sFile;
                return oNfeLotes;
            }


            // The copy in the signing folder, named NFe<key>.xml, is what gets signed; an earlier
            // copy is removed first.
            string pathfile = PathXmlAssinar(scChaveAcesso);
            if ( File.Exists(pathfile) ) Fn.ExcluiArquivo(pathfile);
            Fn.Copy(sFile, pathfile);

            string pathTemp = new FileInfo(sFile).Directory.FullName +"\\tmpXml.xml";
            if (File.Exists(pathTemp)) Fn.ExcluiArquivo(pathTemp);
            Fn.Copy(sFile, pathTemp);

            Wait.Update("Carregando Informações do Certificado");
            System.Threading.Thread.Sleep(1000);
            // The certificate must load before signing or any SEFAZ call; without it the method
            // stops with the lot still in Erro.
            if (!NFeAux.SetCertificado())
            {
                oNfeLotes.Mensagem = "Não Foi Possível Carregar o Certificado Digital!! " + Environment.NewLine + " Verifique se o mesmo está instalado ou plugado no computador!";
                return oNfeLotes;
            }

            // Files that already carry a signature skip signing and go straight to validation.
            if (cAssinado == false)
            {
                Wait.Update("Assinando o Documento");
                System.Threading.Thread.Sleep(500);
                // Success is recognised only by the returned text containing one of two phrases,
                // compared upper-cased; any other text is passed on as the error message.
                string sRetorno = NFeAux.NFe.AssinarArquivoXML(pathfile, "infNFe");
                if (!sRetorno.ToUpper().Contains("Assinatura realizada com sucesso".ToUpper()) && !sRetorno.ToUpper().Contains("Arquivo Assinado com sucesso".ToUpper()))
                {
                    oNfeLotes.Mensagem = sRetorno;                   
                    oNfeLotes.CaminhoArquivo = sFileAsigned;
                    return oNfeLotes;
                }
                // The signer writes its output to the send folder as NFe<key>-assinado.xml
                // (PathXmlAssinado), and the method checks that file exists before going on.
                pathfile = PathXmlAssinado(scChaveAcesso);

                if (!File.Exists(pathfile))
                {
                    oNfeLotes.Mensagem = "Não é possível localizar o arquivo assinado!";
                    return oNfeLotes;
                }

                oNfeLotes.CaminhoArquivo = pathfile;
                // The signed file is copied back over the caller's input, since sFileAsigned holds
                // the original path.
                Fn.Copy(pathfile, sFileAsigned);                
            }
            else
            {
                // A signed file goes where the signing would have left it, where the distribution
                // looks for the note.
                pathfile = PathXmlAssinado(scChaveAcesso);
                Fn.Copy(sFile, pathfile);
            }

            // An empty return means the schema validation passed; any text is the list of errors.
            string sValidarArquivoXML = NFeAux.NFe.ValidarArquivoXML(pathfile);
            if (sValidarArquivoXML.Length != 0)
            {
                oNfeLotes.Mensagem = "Ocorreu um erro ao validar o xml Assinado: " + sValidarArquivoXML;
                oNfeLotes.CaminhoArquivo = pathfile;
                return oNfeLotes;
            }

            Wait.Update("Gerando Lote para Remessa...");
            System.Threading.Thread.Sleep(1000);
            // The lot number is taken from the persistent counter before the lot is built, so a
            // failed GerarLote still consumes it.
            int iLote = CriaNumeroLote();
            
            // GerarLote returns the path of the lot file, or empty on failure.
            sValidarArquivoXML = NFeAux.NFe.GerarLote(pathfile, iLote);
            if (sValidarArquivoXML.Length == 0)
            {
                oNfeLotes.Mensagem = "Erro ao criar o lote!";
                oNfeLotes.CaminhoArquivo = sFile;
                return oNfeLotes;
            }

            Wait.Update("Transmitindo Arquivo de Lote...");
            oNfeLotes.CaminhoArquivo = sValidarArquivoXML;
            // NfeRecepcao answers with text; on success it contains "lote recebido com sucesso"
            // followed by '#' and the receipt number.
            sValidarArquivoXML = NFeAux.NFe.NfeRecepcao(sValidarArquivoXML);
            
            if (!sValidarArquivoXML.ToLower().Contains("lote recebido com sucesso"))
            {
                oNfeLotes.Mensagem = "Erro ao enviar o arquivo de lote " + sValidarArquivoXML;
                return oNfeLotes;
            }

            try
            {
                // Example: "Lote recebido com sucesso#351000012345678" splits into two parts and
                // part 1 is the receipt. An answer without '#' makes vet[1] throw, which the catch
                // reports as a capture error.
                string[] vet = Fn.Split(sValidarArquivoXML, "#");                
                oNfeLotes.NumeroRecibo = vet[1];                
            }
            catch(Exception E)
            {
                oNfeLotes.Mensagem = "Erro ao capturar arquivo do envio do lote." + E.Message;
                oNfeLotes.CaminhoArquivo = sFile;
                return oNfeLotes;
            }

            Wait.Update("Nro do Protocolo do lote: " + oNfeLotes.NumeroRecibo);
            // SEFAZ needs time to process the lot; Tempo is the configured pause before the single
            // query made here.
            System.Threading.Thread.Sleep(Tempo);

            Wait.Update("Realizando Consulta Processamento Lote na SEFAZ...");
            // The query text counts as a failure when it contains "erro:" or "rejeição" with or
            // without the accent, matched lower-cased.
            sValidarArquivoXML = NFeAux.NFe.NfeRetRecepcao(oNfeLotes.NumeroRecibo, modelo.ToString());
            if (sValidarArquivoXML.ToLower().Contains("erro:") || sValidarArquivoXML.ToLower().Contains("rejeição") || sValidarArquivoXML.ToLower().Contains("rejeicao") )
            {
                oNfeLotes.Mensagem = "Erro ao Transmitir o arquivo: " + sValidarArquivoXML;
                oNfeLotes.CaminhoArquivo = sFile;
                return oNfeLotes;
            }

            // LerArquivoRetorno parses the return into the lot (protocol, status, message);
            // Rejeitou and Denegou then classify it.
            if (!oNfeLotes.LerArquivoRetorno(sValidarArquivoXML))
            {
                oNfeLotes.Mensagem = "Não Foi Possível Ler o Arquivo de Retorno!";
                oNfeLotes.CaminhoArquivo = sValidarArquivoXML;                
                return oNfeLotes; 
            }

            if (oNfeLotes.Rejeitou())
            {
                oNfeLotes.Mensagem = "O lote gerado produziu uma rejeição. " + Fn.VbCrLf + oNfeLotes.Mensagem + Fn.VbCrLf + "Nro. do Protocolo: " + oNfeLotes.NumeroRecibo;
                return oNfeLotes;
            }

            // A denied note is reported like a rejection but with the extra line that its number
            // cannot be reused.
            if (oNfeLotes.Denegou())            
            {
                oNfeLotes.Mensagem = "O lote gerado produziu uma rejeição. " + Fn.VbCrLf + oNfeLotes.Mensagem + Fn.VbCrLf + "Nro. do Protocolo: " + oNfeLotes.NumeroRecibo
                    + Fn.VbCrLf + " O número da Nota não pode ser aproveitado.";
                return oNfeLotes;
            }

            Wait.Update("Lote Processado com Sucesso. Protocolo Nr. " + oNfeLotes.NumeroProtocolo);
            // DistribuicaoNFe builds the final file from key and receipt and returns its path; the
            // note counts as sent only if that file exists.
            string sSearch = NFeAux.NFe.DistribuicaoNFe(scChaveAcesso, oNfeLotes.NumeroRecibo);

            bool fExist = File.Exists(sSearch);
            if (!fExist)
            {
                oNfeLotes.Mensagem = "Não foi possivel localizar o arquivo " + Fn.VbCrLf + sSearch;
                oNfeLotes.Status = NFE_Lotes.status.Erro;
                return oNfeLotes;
            }

            oNfeLotes.CaminhoArquivo = sSearch;
            oNfeLotes.Status = NFE_Lotes.status.Enviado;
            oNfeLotes.Mensagem = String.Empty;
            return oNfeLotes;
        }
                
        /// <summary>
        /// Database-driven transmission of the note in dados. It checks that the note is finalised,
        /// has a key and is in a status that allows changes, loads the certificate, resets cached
        /// XML columns according to the stored status, signs when the XML has no signature,
        /// transmits through TransmitirNFeAssinada, saves dados, and on authorisation builds the
        /// distribution file, queues it for upload and updates the linked order. Failures are
        /// returned in dados.Erro and MensagemErro.
        /// </summary>
        public GetXMLNFeConfig TransmitirNFeSefaz(GetXMLNFeConfig dados)
        {
            dados.SetNullables();
            Mensagem = string.Empty;
            MensagemErro = string.Empty;
            // The stored status is captured before the switch below rewrites stStatus, so it can
            // be restored after signing or after a signing failure.
            GerenciaCapaNFe.status situacao_atual = this.ObterStatusNota(dados.Codigo);
            
            if (!dados.Finalizada)
            {
                MensagemErro = "Essa Nota ainda não foi Finalizada! Necessário Finalizar antes de transmitir para a SEFAZ.";
                dados.Erro = MensagemErro;
                return dados;
            }

            if (dados.Chave.Length == 0)
            {
                MensagemErro = "Não Foi Possível Obter a Chave de Acesso!";
                dados.Erro = MensagemErro;
                return dados;
            }
            
            ReportProgress(5, "Verificando Status da nota");
            // ConfirmaStatusEmissao lets Pendente, Assinada, Transmitida, ContigenciaEPEC and
            // Rejeitada through; any other status stops here with its reason in MensagemErro.
            dados.Situacao = this.ObterStatusNota(dados.Codigo);
            
            if (!ConfirmaStatusEmissao(dados.Situacao))
            {
                dados.Erro = MensagemErro;
                return dados;
            }

            ReportProgress(10, "Status Verificado. Iniciando Transmissão");
            System.Threading.Thread.Sleep(500);

            NFeAux = new NFeAux(dados);
            Wait.Update("Carregando Informações do Certificado");
            System.Threading.Thread.Sleep(500);
            if(!NFeAux.SetCertificado())
            {
                MensagemErro = "Não Foi Possível Carregar o Certificado Digital!! " + Environment.NewLine + " Verifique se o mesmo está instalado ou plugado no computador!";
                dados.Erro = MensagemErro;
                return dados;
            }

            Wait.Update("Lendo as Informações do XML");
            System.Threading.Thread.Sleep(500);
            // EmProcessamento keeps stXml and drops only XmlDanfe, then reloads so the signed XML
            // comes back from the database. ContigenciaEPEC clears both columns and reloads. Every
            // other status is reset to stStatus 0 with both columns cleared and no reload, so the
            // in-memory dados.XML is what gets checked and signed next.
            switch (situacao_atual)
            {
                //Nota em processamento, Verificar protocolo
                case GerenciaCapaNFe.status.EmProcessamento:
                    //Refresh no XML
                    Fn.ExecuteCommand("UPDATE NFE_Capa SET XmlDanfe = NULL WHERE (codigo = " + dados.Codigo + ")");
                    dados.IsDistribuicao = false;
                    dados.Load(dados.Codigo);
                    dados.Situacao = GerenciaCapaNFe.status.EmProcessamento;
                    break;
                //Nota Contingência EPEC, nova transmissão
                case GerenciaCapaNFe.status.ContigenciaEPEC:
                    //Refresh no XML
                    Fn.ExecuteCommand("UPDATE NFE_Capa SET stXml = NULL, XmlDanfe = NULL WHERE (codigo = " + dados.Codigo + ")");
                    dados.IsDistribuicao = false;
                    dados.Load(dados.Codigo);
                    dados.Situacao = GerenciaCapaNFe.status.ContigenciaEPEC;
                    break;
                default:
                    Fn.ExecuteCommand("UPDATE NFE_Capa SET stStatus = 0, stXml = NULL, XmlDanfe = NULL WHERE (codigo = " + dados.Codigo + ")");
                    dados.Situacao = GerenciaCapaNFe.status.Pendente;
                    break;
            }

            //Se a nota estiver pendente, verifica se o xml já está assinado
            if (dados.Situacao == GerenciaCapaNFe.status.Pendente)
            {
                //Verifica se o xml está assinado                
                try
                {
                    // A parse failure is swallowed and the note is treated as unsigned, so it gets
                    // signed below.
                    XmlDocument xmlDocument = new XmlDocument();
                    xmlDocument.LoadXml(dados.XML);

                    XmlNodeList cAssinado = xmlDocument.GetElementsByTagName("Signature");
                    if (cAssinado != null)
                    {
                        XmlElement vAssinado = (XmlElement)cAssinado[0];
                        if (vAssinado != null)
                        {
                            if (vAssinado.InnerXml.Length > 0)
                                dados.Situacao = GerenciaCapaNFe.status.Assinada;
                        }
                    }
                }
                catch (Exception) { }
            }
            
            //Documento ainda não assinado
            if (dados.Situacao == GerenciaCapaNFe.status.Pendente)
            {
                ReportProgress(30, "Assinando Documento XML");
                // On a signing error the stored status is put back on dados before returning, so
                // the caller does not see the temporary Pendente.
                dados = AssinarNfe(dados);
                if (dados.Erro.Length > 0)
                {
                    dados.Situacao = situacao_atual;
                    this.SetMensagemErro(dados.Erro);
                    return dados;
                }
            }

            // Assinada is only a marker inside this method; mapping it back lets
            // TransmitirNFeAssinada start from the real status. Example: a Rejeitada note signed
            // here goes on as Rejeitada and builds a new lot, while a Transmitida one first
            // queries its old receipt.
            if (dados.Situacao == GerenciaCapaNFe.status.Assinada) dados.Situacao = situacao_atual;

            //NFe Assinada, vai transmitir
            if (dados.Situacao != GerenciaCapaNFe.status.Autorizada)
                dados = TransmitirNFeAssinada(dados);

            // Persists dados with whatever status transmission produced, before the distribution
            // step.
            dados.Update();

            if (dados.Situacao == GerenciaCapaNFe.status.Autorizada)
            {
                ReportProgress(80, "Gerando Arquivo Distribuição");
                // The distribution file joins the signed note and the authorisation protocol; only
                // when it is built is the note saved again as distribution and queued.
                dados = GerarArquivoDistribuicao(dados);
                    

                if (dados.Erro.Length == 0)
                {
                    dados.Situacao = GerenciaCapaNFe.status.Autorizada;
                    dados.IsDistribuicao = true;
                    dados.Update();

                    // Adds the note's files to the upload list handled by UploadArquivosFiscais.
                    UploadArquivosFiscais.CriaListaTransmissao(dados);
                    ReportProgress(95, "Processamento Concluído");
                    // Copies into the linked order the highest NroNfe among its notes with
                    // stStatus 3; an order code of 0 is skipped inside AtualizarUltimaNFe.
                    AtualizarUltimaNFe(Fn.CInt(Fn.GetData("SELECT NroPedido FROM NFE_Capa WHERE Codigo = @Codigo", "NroPedido", true, Fn.CriarParametro("@Codigo", DbType.Int32, dados.Codigo))));
                    MensagemErro = string.Empty;                    
                }
                else
                {
                    ReportProgress(95, "Processamento Concluído");
                    // The reason appended here comes from Mensagem, not from dados.Erro.
                    dados.Erro = "Erro! Não foi possível gerar o arquivo de distribuição. Motivo" + this.Mensagem;
                    this.MensagemErro = dados.Erro;
                }
            }
            else
            {
                //Retornou "Lote em Processamento" - 
                if (this.Mensagem.ToUpper().Equals("Lote Em Processamento".ToUpper()))
                    dados.Situacao = GerenciaCapaNFe.status.EmProcessamento;

                //não sobrescreve o status atual quando o mesmo já estiver em uma situação final
                StringBuilder sbProcessar = new StringBuilder();
                // The IN list holds the same four final statuses as StatusValidos: Denegada,
                // Cancelada, Excluída and Autorizada. Rows already in one of them are excluded, so
                // a failed attempt here never overwrites a finished note.
                sbProcessar.Append(GerenciaCapaNFe.status.Denegada.GetHashCode().ToString());
                sbProcessar.Append(",");
                sbProcessar.Append(GerenciaCapaNFe.status.Cancelada.GetHashCode().ToString());
                sbProcessar.Append(",");
                sbProcessar.Append(GerenciaCapaNFe.status.Excluída.GetHashCode().ToString());
                sbProcessar.Append(",");
                sbProcessar.Append(GerenciaCapaNFe.status.Autorizada.GetHashCode().ToString());


                Fn.ExecuteCommand("UPDATE NFE_Capa SET stStatus = " + (int)dados.Situacao + " WHERE (codigo = " + dados.Codigo + ") AND (NOT (stStatus IN (" + sbProcessar.ToString() + ")))");

            }

            return dados;
        }

        /// <summary>
        /// The percentage is not used; only the message reaches the Wait window.
        /// </summary>
        private void ReportProgress(int percentProgress, string msg)
        {
            Wait.Update(msg);
        }

        /// <summary>
        /// Comma-separated numeric codes of the final statuses, ready for an SQL IN list; the same
        /// list is built inline in TransmitirNFeSefaz and ObterUltimaNroUtilizado.
        /// </summary>
        public static string StatusValidos
        {
            get {
                StringBuilder sbProcessar = new StringBuilder();
                sbProcessar.Append(GerenciaCapaNFe.status.Denegada.GetHashCode().ToString());
                sbProcessar.Append(",");
                sbProcessar.Append(GerenciaCapaNFe.status.Cancelada.GetHashCode().ToString());
                sbProcessar.Append(",");
                sbProcessar.Append(GerenciaCapaNFe.status.Excluída.GetHashCode().ToString());
                sbProcessar.Append(",");
                sbProcessar.Append(GerenciaCapaNFe.status.Autorizada.GetHashCode().ToString());
                return sbProcessar.ToString();
            }
        }

        /// <summary>
        /// Writes into Documentos.NroNotaFiscal the highest NroNfe among the order's notes with
        /// stStatus 3. An order code of 0 means no order and nothing is written.
        /// </summary>
        public void AtualizarUltimaNFe(int codPedido)
        {
            if (codPedido == 0) return;
            int nrLast = Fn.CInt(Fn.GetData(" SELECT MAX(NroNfe) AS NroNota FROM NFE_Capa WHERE stStatus = 3 AND NroPedido = " + codPedido.ToString(), "NroNota", true));
            Fn.ExecuteCommand(" UPDATE Documentos SET NroNotaFiscal = " + nrLast + " WHERE Codigo = " + codPedido);

        }
        
        /// <summary>
        /// Removes the working files of a note given by its code. stChave and Chave are both read;
        /// an empty one takes the other's value, equal values are cleaned once and different values
        /// each once. Example: stChave empty and Chave K cleans K once; both empty returns without
        /// touching the disk.
        /// </summary>
        public void LimparArquivosTempNFe(int codigoNFe)
        {
            string stNumeroNota = string.Empty;
            string chaveAcesso = string.Empty;
            DataTable tb = Fn.ExecuteDataTable("SELECT stChave, Chave FROM NFE_Capa WHERE Codigo = " + codigoNFe);
            if (tb.Rows.Count > 0)
            {
                stNumeroNota = Fn.SetTexto(tb.Rows[0]["stChave"]);
                chaveAcesso = Fn.SetTexto(tb.Rows[0]["Chave"]);
            }

            //Caso Ambas as chaves não existam, retorna!
            if (stNumeroNota.Length == 0 && chaveAcesso.Length == 0) return;

            if (stNumeroNota.Length == 0) stNumeroNota = chaveAcesso;
            if (chaveAcesso.Length == 0) chaveAcesso = stNumeroNota;

            if (chaveAcesso == stNumeroNota)
            {                
                LimparArquivosTempNFe(chaveAcesso);
                return;
            }

            LimparArquivosTempNFe(stNumeroNota);
            LimparArquivosTempNFe(chaveAcesso);
        }

        /// <summary>
        /// Deletes every file whose name contains chaveNFe from the send, signing, validation,
        /// validated, company, authorised, sent and FTP return folders, plus the single temporary
        /// signing file. Missing folders are skipped. The single try means an exception in one
        /// folder silently ends the whole cleanup. The key must not be empty, since the pattern
        /// would then match every file in those folders.
        /// </summary>
        public void LimparArquivosTempNFe(string chaveNFe)
        {
            try
            {
                // Two of the folders are derived from PathPrincipal instead of being read from the
                // settings.
                string pathPasta = NFeAux.Settings.Pastas.PathPrincipal + @"\NFe";

                List<string> pastas = new List<string>();
                pastas.Add(NFeAux.Settings.Pastas.PastaXmlEnvio);
                pastas.Add(NFeAux.Settings.Pastas.PastaXmlAssinar);
                pastas.Add(NFeAux.Settings.Pastas.PastaValidar);
                pastas.Add(pathPasta +@"\arquivos\gerados\Validado");
                pastas.Add(NFeAux.Settings.Pastas.PastaEmpresa);
                pastas.Add(pathPasta + @"\arquivos\Autorizados");
                pastas.Add(NFeAux.Settings.Pastas.PastaXmlEnviado);
                pastas.Add(NFeAux.Settings.Pastas.FTPPastaRetornos);
                Fn.ExcluiArquivo( NFeAux.Settings.Pastas.xmlLestAsigned);
                

                foreach(string diret in pastas)
                {                    
                    DirectoryInfo  dir = new DirectoryInfo(diret);
                    if(dir.Exists)
                    {
                        // The pattern *<key>* matches any name containing the key, such as
                        // NFe<key>.xml and NFe<key>-assinado.xml.
                        FileInfo[] files = dir.GetFiles("*" + chaveNFe + "*");
                        foreach(FileInfo file in files) Fn.ExcluiArquivo(file.FullName);
                    }
                }
            }
            catch(System.Exception)
            {

            }
            
        }

        /// <summary>
        /// Example: key K gives &lt;PastaXmlAssinar&gt;\NFeK.xml; the file-based transmission
        /// copies its input here before signing.
        /// </summary>
        public string PathXmlAssinar(string stChave)
        {
            return NFeAux.Settings.Pastas.PastaXmlAssinar + "\\NFe" + stChave + ".xml";
        }

        /// <summary>
        /// Example: key K gives &lt;PastaXmlEnvio&gt;\NFeK-assinado.xml. AssinarNfe, EnviarEPEC,
        /// GerarArquivoDistribuicao and the file-based transmission all expect the signed file
        /// under this exact name.
        /// </summary>
        public string PathXmlAssinado(string stChave)
        {
            return NFeAux.Settings.Pastas.PastaXmlEnvio + "\\NFe" + stChave + "-assinado.xml";
        }

        /// <summary>
        /// Uses the folder layout of company 0 instead of a specific emitter.
        /// </summary>
        public string PathXmlDistribuicao(string stChave)
        {
            return NFeAux.GetFolders(0).GetArquivoAutorizado(stChave);
        }

        /// <summary>
        /// Creates the NFe folder tree through the helper; the result is true whenever no exception
        /// escapes.
        /// </summary>
        public bool VerificaPastas()
        {
            NFeAux.NFe.CriaPastasNFe();
            return true;
        }
        
        
        /// <summary>
        /// Builds a zip of a period's notes for accounting. The NotasFiscais folder under the
        /// application directory is emptied; notes emitted between the dates in Autorizada or
        /// Denegada, plus Cancelada and Excluída when ExibeExcluidas is set, are exported as XML,
        /// optionally with a DANFE PDF; the folder is zipped and the loose files deleted.
        /// codEmpresa 0 means all emitters. Returns the zip path, or empty with MensagemErro set.
        /// </summary>
        public string GerarLoteContabilidade(DateTime DataIni, DateTime DataFim, int codEmpresa, bool ExibeExcluidas, bool exportaDanfe)
        {
            try
            {
                string pathNota = Fn.DiretorioAplicacao + "\\" + @"NotasFiscais";

                if (!Directory.Exists(pathNota))
                    Directory.CreateDirectory(pathNota);

                if(Directory.GetFiles(pathNota).Length != 0)
                    Fn.ExcluiArquivos(pathNota);

                StringBuilder sbStatus = new StringBuilder();
                sbStatus.Append(GerenciaCapaNFe.status.Autorizada.GetHashCode().ToString());
                sbStatus.Append(",");
                sbStatus.Append(GerenciaCapaNFe.status.Denegada.GetHashCode().ToString());
                if (ExibeExcluidas == true)
                {
                    sbStatus.Append(",");
                    sbStatus.Append(GerenciaCapaNFe.status.Cancelada.GetHashCode().ToString());
                    sbStatus.Append(",");
                    sbStatus.Append(GerenciaCapaNFe.status.Excluída.GetHashCode().ToString());
                }

                string cmd = "SELECT NFE_Capa.* FROM NFE_Capa WHERE (NFE_Capa.dtEmissao between @datainicio and @datafinal) ";
                cmd += " AND (NFE_Capa.stStatus IN (" + sbStatus.ToString() + ")) ";
                if (codEmpresa > 0) cmd += " AND NFE_Capa.idEmitente = " + codEmpresa;

                DalHelper dal = new DalHelper(User.ConexaoDB);

                DataTable tb = dal.ExecuteDataTable(cmd,
                    dal.CriarParametro("@datainicio", DbType.DateTime, Fn.AbsoluteStart(DataIni)),
                    dal.CriarParametro("@datafinal", DbType.DateTime, Fn.AbsoluteEnd(DataFim))
                    );

                if (tb.Rows.Count > 0)
                {
                    // Each note has its own try, so a failing export skips only that note.
                    foreach (DataRow dr in tb.Rows)
                    {
                        try
                        {
                            // This DANFE watermark flag checks Cancelada, like the other exports.
                            bool isCanceled = Fn.CInt(dr["stStatus"]) == GerenciaCapaNFe.status.Cancelada.GetHashCode();
                            string xmlContent = Fn.SetTexto(dr["XmlDanfe"]);
                            string chAcesso = Fn.SetTexto(dr["Chave"]);
                            string codNFE = Fn.SetTexto(dr["Codigo"]);
                            string stNumeroNota = Fn.SetTexto(dr["NroNfe"]);
                            int nrModeloNF = Fn.GetInt(dr, "nrModeloNF");
                            
                                // Returns the path of the exported XML inside the folder, or empty
                                // when the export failed, which also skips the PDF.
                                xmlContent = ExportaXmlNfe(chAcesso, stNumeroNota, pathNota, codNFE, xmlContent, nrModeloNF);

                            if (exportaDanfe && xmlContent.Length > 0)
                                ExportaPDFDanfe(new FileInfo(xmlContent), isCanceled);                                   
                                
                        }
                        catch (System.Exception)
                        {
                            
                        }
                    }
                    Fn.Hourglass(false);
                }
                else
                {
                    tb.Dispose();
                    SetMensagemErro("Não existem Notas Fiscais para o periodo selecionado...");                    
                    return string.Empty;
                }
                tb.Dispose();

                // Every file in the folder is zipped, including the cancellation copies
                // ExportaXmlNfe may add.
                string[] arquivos = Directory.GetFiles(pathNota);
                if(arquivos.Length != 0)
                {
                    List<string> aFile = new List<string>();
                    for (int i = 0; i < arquivos.Length; i++)
                        aFile.Add(arquivos[i]);

                    // The name uses the short month description and four-digit year of DataIni
                    // only, even when the period spans several months.
                    string arq = Fn.CompactaArquivos(aFile, "NotasFiscais_" + Fn.DescricaoMesRed(DataIni.Month) + "_" + DataIni.ToString("yyyy") + ".zip");
                    FileInfo fi = new FileInfo(arq);
                    if (fi.Exists)
                    {
                        // The loose files are deleted only after the zip file is confirmed to
                        // exist.
                        Fn.ExcluiArquivo(aFile);
                        return fi.FullName;
                    }
                    else
                    {
                        SetMensagemErro("Falha ao Gerar o Arquivo Zipado");                        
                        return string.Empty;
                    }

                }
                else
                {
                    SetMensagemErro("Não foram gerados os arquivos XML para o período selecionado...");                    
                    return string.Empty;
                }
            }
            catch (Exception e)
            {
                Fn.Hourglass(false);
                SetMensagemErro(e.Message);                
                return string.Empty;
            }            
        }

        /// <summary>
        /// Shows the NFC-e receipt of the note with this NFE_Capa code. The authorised file from
        /// RetornaArquivo is copied to a temporary file named after the key, rendered with the
        /// token and CSC stored on the note, and the copy deleted. Failure text, including the
        /// ERRO: marker from RetornaArquivo, is shown in the report viewer instead.
        /// </summary>
        public void ExibeDanfeNFCe(int NroNotaFiscal)
        {            
            try
            {
                string sPathXML = RetornaArquivo(NroNotaFiscal, 3);
                string chAcesso = string.Empty;
                string cIdToken = string.Empty;
                string csc = string.Empty;
                DataTable tb = Fn.ExecuteDataTable("SELECT Chave, cIdToken, CSC FROM NFE_Capa WHERE Codigo = " + NroNotaFiscal.ToString());
                if (tb.Rows.Count > 0)
                {
                    DataRow dr = tb.Rows[0];
                    chAcesso = Fn.GetString(dr, "chave");
                    cIdToken = Fn.GetString(dr, "cIdToken");
                    csc = Fn.GetString(dr, "csc");
                }
                tb.Dispose();
                // CriaTempXml deletes any file already at that path, which File.Copy below needs
                // because it does not overwrite.
                string pathTmp =CriaTempXml(chAcesso);

                // RetornaArquivo signals failure by returning text that contains ERRO instead of a
                // path.
                if (!sPathXML.Contains("ERRO"))
                {
                    File.Copy(sPathXML, pathTmp);
                    ExibeDanfeNFCe(pathTmp, cIdToken, csc);
                    Fn.ExcluiArquivo(pathTmp);
                }
                else
                {
                    Relatorios.Relatorios rel = new Relatorios.Relatorios();
                    rel.Erro = sPathXML;
                    rel.ExibeRelatorio();
                }

            }
            catch(Exception ex)
            {
                Relatorios.Relatorios rel = new Relatorios.Relatorios();
                rel.Erro = ex.Message;
                rel.ExibeRelatorio();
            }            
        }

        /// <summary>
        /// Returns a path in the temp directory and deletes any file already there; it does not
        /// create the file. An empty key becomes xmlLestAsigned. A key longer than the fixed string
        /// is used as the file name itself; a shorter one goes through Fn.GetTempFileName. Delete
        /// errors are swallowed, so a locked file can remain at the returned path.
        /// </summary>
        public string CriaTempXml(string chave)
        {
            if (string.IsNullOrEmpty(chave)) chave = "xmlLestAsigned";            
            string chave_Tmp = Fn.TempDir + "\\" +  Fn.GetTempFileName(chave) + ".xml";
            string fixo = "510000000000000000005500100000000110000000";
            if(chave.Length > fixo.Length)
                chave_Tmp = Fn.TempDir + "\\" + chave + ".xml";
            try
            {
                if (System.IO.File.Exists(chave_Tmp)) System.IO.File.Delete(chave_Tmp);
            }
            catch (System.Exception) { }
            return chave_Tmp;
        }

        public void ExibeDanfeNFCe(string arquivo, string IdToken, string csc)
        {
            Relatorios.Relatorios rel = new Relatorios.Relatorios();
            // MODELO_DANFEC 0 selects mode 1 and any other value selects mode 0; EnviarDANFeEmail
            // uses the same mapping.
            int danfeMode = User.Config.Parametros.MODELO_DANFEC == 0 ? 1 : 0;
            ReportDocument dfe = NFeAux.NFe.NFCeDanfe(arquivo, string.Empty, 1, false, IdToken, csc, danfeMode);
            rel.Report = dfe;
            rel.ExibeRelatorio();
        }

        /// <summary>
        /// Exports the DANFE PDF of the note with this code and returns its path, or empty with
        /// MensagemErro set. The XML text comes from XmlDanfe, then stXml, then a fresh CriaXmlNFe
        /// build. The file rendered is the authorised file when RetornaArquivo finds or rebuilds
        /// it, otherwise that XML text written to the temporary path. The PDF carries the cancelled
        /// mark when stStatus equals Cancelada.
        /// </summary>
        public string ExportaPDFDanfe(int NroNotaFiscal)
        {
            if (NroNotaFiscal == 0)
            {
                SetMensagemErro("Necessário Informar o Código da Nota");                
                return string.Empty;
            }

            try
            {
                DataTable tb = Fn.ExecuteDataTable("SELECT codigo as nrNotaFiscal, codigo, NroNfe, stStatus, stChave, stXml, XmlDanfe, Chave, ProtocoloNFE, IdCliente, NroProtocolo FROM NFE_Capa WHERE (codigo = " + NroNotaFiscal + ")");
                if (tb.Rows.Count == 0)
                {                    
                    SetMensagemErro("Não foi gerada uma chave para esta nota / Nota fiscal inválida");                    
                    return string.Empty;
                }

                DataRow dr = tb.Rows[0];
                string vhXML = Fn.SetTexto(dr["XmlDanfe"]);
                if (vhXML.Length == 0) vhXML = Fn.SetTexto(dr["stXml"]);
                if (string.IsNullOrEmpty(vhXML))
                {
                    // CriaXmlNFe reports setup problems through Mensagem before GeraXML is tried;
                    // a non-empty message stops the export.
                    CriaXmlNFe cvNfe = new CriaXmlNFe(NroNotaFiscal);
                    if(!string.IsNullOrEmpty(cvNfe.Mensagem))
                    {
                        this.Mensagem = cvNfe.Mensagem;                        
                        SetMensagemErro(Mensagem);
                        return string.Empty;
                    }
                    if (!cvNfe.GeraXML())
                    {
                        this.Mensagem = cvNfe.Mensagem;
                        if (Mensagem.Length == 0) Mensagem = "Não Foi Possível criar o XML do Documento!";                        
                        SetMensagemErro(Mensagem);
                        return string.Empty;
                    }
                    vhXML = cvNfe.NotaFiscal.XMLNFe;
                }

                if (string.IsNullOrEmpty(vhXML)) return string.Empty;
                bool isCancelada = (GerenciaCapaNFe.status.Cancelada.GetHashCode() == Fn.CInt(dr["stStatus"]));
                string vhNroNfe = Fn.SetTexto(dr["NroNfe"]);
                string pathXML = Fn.SetTexto(dr["Chave"]);

                string stQueryPath = RetornaArquivo(NroNotaFiscal, 3);
                string pathTemp = CriaTempXml(pathXML);
                if (File.Exists(pathTemp)) File.Delete(pathTemp);

                if (!stQueryPath.Contains("ERRO"))
                {
                    File.Copy(stQueryPath, pathTemp);
                }
                else
                {
                    XmlDocument xmldocument = new XmlDocument();
                    xmldocument.LoadXml(vhXML);
                    // Loading through XmlDocument re-serialises the XML before it is written;
                    // malformed text throws here and the outer catch reports it.
                    StreamWriter sm = new StreamWriter(pathTemp);
                    sm.Write(xmldocument.OuterXml);
                    sm.Close();
                }

                
                FileInfo fi = new FileInfo(pathTemp);
                if (!fi.Exists)
                {
                    SetMensagemErro("Arquivo Não Localizado: " + fi.Name);                    
                    return string.Empty;
                }

                // The whole path is lower-cased so that .XML and .xml both match; Windows paths
                // are not case-sensitive. Example: C:\Temp\K.XML becomes c:\temp\k.pdf.
                string pathDanfe = fi.FullName.ToLower().Replace(".xml", ".pdf");

                try
                {
                    if (System.IO.File.Exists(pathDanfe)) System.IO.File.Delete(pathDanfe);
                }
                catch (System.Exception) { }

                // ExportaNFeDanfe returns the PDF path on success or text containing ERRO, checked
                // next. The logo comes from the settings here, not from SetLogoNFe as in
                // ExportarNfe.
                pathDanfe = NFeAux.NFe.ExportaNFeDanfe(fi.FullName, pathDanfe, 2, false, NFeAux.Settings.Pastas.LogoTipo, Fn.User.Config.Parametros.MODELO_FONTE_RELATORIO, isCancelada);

                if (pathDanfe.ToUpper().Contains("ERRO"))
                {
                    SetMensagemErro(pathDanfe);                    
                    return string.Empty;
                }
                return pathDanfe;                
            }
            catch (Exception e)
            {
                SetMensagemErro("Erro:" + e.Message);
                return string.Empty;
            }

        }

        /// <summary>
        /// Same rendering as the overload above for an XML file already on disk; the accounting
        /// export calls it once per note.
        /// </summary>
        public string ExportaPDFDanfe(FileInfo arqXml, bool isCancelada)
        {
            MensagemErro = string.Empty;
            try
            {
                
                FileInfo fi = arqXml;
                if (!fi.Exists)
                {
                    SetMensagemErro("Arquivo Não Localizado: " + fi.Name);
                    return string.Empty;
                }
                
                string pathDanfe = fi.FullName.ToLower().Replace(".xml", ".pdf");
                
                try
                {
                    if (System.IO.File.Exists(pathDanfe)) System.IO.File.Delete(pathDanfe);
                }
                catch (System.Exception) { }

                pathDanfe = NFeAux.NFe.ExportaNFeDanfe(fi.FullName, pathDanfe, 2, false, NFeAux.Settings.Pastas.LogoTipo, Fn.User.Config.Parametros.MODELO_FONTE_RELATORIO, isCancelada);

                if (pathDanfe.ToUpper().Contains("ERRO"))
                {
                    SetMensagemErro(pathDanfe);
                    return string.Empty;
                }
                return pathDanfe;
            }
            catch (Exception e)
            {
                SetMensagemErro("Erro:" + e.Message);
                return string.Empty;
            }

        }

        /// <summary>
        /// Writes a note's files into Diretorio and returns the XML path, or empty on any
        /// exception. A cancellation return file for the key is copied from the application's
        /// xmlCancelamento folder to NFe_&lt;number&gt;-can.xml, its old target deleted first only
        /// when that source exists. The note XML goes to NFe_&lt;number&gt;.xml, or
        /// NFCe_&lt;number&gt;.xml for model 65.
        /// </summary>
        private string ExportaXmlNfe(string NroChave, string NroNfe, string Diretorio, string NroNotaFiscal, string XmlDanfe, int nrModeloNF)
        {
            try
            {
                string arqCancel = Fn.DiretorioAplicacao + @"\NFe\arquivos\xmlCancelamento\" + NroChave + "-ret-env-canc.xml";
                string arqCancOk = Diretorio + "\\NFe_" + NroNfe + "-can.xml";
                if (System.IO.File.Exists(arqCancel))
                {
                    if (System.IO.File.Exists(arqCancOk))
                        System.IO.File.Delete(arqCancOk);
                }

                Fn.Copy(arqCancel, arqCancOk);

                string nomearquivo = NroChave;
                string nomeOriginal = NroChave;
                string tmpPath = RetornaArquivo(Fn.CInt(NroNotaFiscal), 3);

                string arqOK = Diretorio + "\\NFe_" + NroNfe + ".xml";
                if (nrModeloNF == 65)
                    arqOK = Diretorio + "\\NFCe_" + NroNfe + ".xml";

                if (System.IO.File.Exists(arqOK))
                    System.IO.File.Delete(arqOK);

                // The authorised file is copied when RetornaArquivo finds it; otherwise the
                // XmlDanfe text is written as is, and an empty text gives an empty file.
                if (!tmpPath.Contains("ERRO"))
                    System.IO.File.Copy(tmpPath, arqOK);
                else
                    System.IO.File.WriteAllText(arqOK, XmlDanfe);

                return arqOK;
            }
            catch (System.Exception) { return string.Empty; }
        }

        /// <summary>
        /// True when the order's TitularCodigo lookup yields a non-zero value; when it yields 0 the
        /// order has no registered holder and the answer is false.
        /// </summary>
        public bool ClienteCadastrado(int CodigoPedido)
        {

            int intCliente = Fn.CInt(Fn.GetData("SELECT TitularCodigo FROM Documentos WHERE codigo = " + CodigoPedido, "TitularCodigo", true));

            if (intCliente == 0)
            {
                return false;
            }
            else
            {
                return true;
            }

        }

        /// <summary>
        /// Highest NroNfe already used by a company for one model. The code is first checked
        /// against Empresa with tipoEmpresa 0, and any other company gives 0. Only finalised notes
        /// (flFinalizado = 1) in a final status (Denegada, Cancelada, Excluída, Autorizada) count,
        /// so pending or rejected numbers are ignored.
        /// </summary>
        public int ObterUltimaNroUtilizado(int nrEmpresa, bool isNFCe)
        {
            nrEmpresa = Fn.CInt(Fn.GetData("SELECT Codigo FROM Empresa WHERE Codigo = " + nrEmpresa + " AND tipoEmpresa = 0", "Codigo", true));
            if (nrEmpresa == 0) return 0;

            StringBuilder sbCmd = new StringBuilder();
            sbCmd.Append("SELECT MAX(NroNfe) AS C FROM NFE_Capa WHERE flFinalizado = 1 ");

            if (isNFCe)
                sbCmd.Append(" AND nrModeloNF = 65 ");
            else
                sbCmd.Append(" AND nrModeloNF = 55 ");
            sbCmd.Append(" AND idEmitente = " + nrEmpresa.ToString());
            sbCmd.Append(" AND stStatus IN (");
            sbCmd.Append(GerenciaCapaNFe.status.Denegada.GetHashCode().ToString());
            sbCmd.Append(",");
            sbCmd.Append(GerenciaCapaNFe.status.Cancelada.GetHashCode().ToString());
            sbCmd.Append(",");
            sbCmd.Append(GerenciaCapaNFe.status.Excluída.GetHashCode().ToString());
            sbCmd.Append(",");
            sbCmd.Append(GerenciaCapaNFe.status.Autorizada.GetHashCode().ToString());
            sbCmd.Append(")");

            return Fn.CInt(Fn.GetData(sbCmd.ToString(), "C",true));
        }

        /// <summary>
        /// Returns the next invoice number for an emitter and model. The stored sequence wins;
        /// otherwise one past the highest used number is taken, and 1 when both are zero. With update set,
        /// the stored sequence is moved one past the returned number.
        /// </summary>
        public int GeraNroNota(int nrEmpresa, bool isNFCe, bool update)
        {
            nrEmpresa = Fn.CInt(Fn.GetData("SELECT Codigo FROM Empresa WHERE Codigo = " + nrEmpresa + " AND tipoEmpresa = 0", "Codigo", true));
            if (nrEmpresa == 0) return 0;

            int NNota = 0;
            if (!isNFCe)
            {
                NNota = Fn.CInt(Fn.GetData("select nroSeqNfe from Empresa where Codigo = " + nrEmpresa, "nroSeqNfe", true));
                // This fallback returns the number after the last used one, for a company
                // without a stored sequence.
                if (NNota == 0) NNota = ObterUltimaNroUtilizado(nrEmpresa, isNFCe) + 1;
                // Example: stored nroSeqNfe 57 returns 57 and stores 58. Stored 0 with highest
                // used 120 returns 121 and stores 122. Without update the same number comes back
                // on every call until something else moves the sequence.
                if (update) Fn.ExecuteCommand("UPDATE Empresa set nroSeqNfe = " + (NNota +1) + " where Codigo = " + nrEmpresa);
            }
            else
            {
                // The NFC-e branch mirrors the NF-e one on the nroSeqNFCe column.
                NNota = Fn.CInt(Fn.GetData("select nroSeqNFCe from Empresa where Codigo = " + nrEmpresa, "nroSeqNFCe",true));
                if (NNota == 0) NNota = ObterUltimaNroUtilizado(nrEmpresa, isNFCe) + 1;
                if (update) Fn.ExecuteCommand("UPDATE Empresa set nroSeqNFCe = " + (NNota + 1) + " where Codigo = " + nrEmpresa);

            }
            return NNota;
        }

        /// <summary>
        /// Exports one note's XML, and optionally its DANFE PDF, to the temp directory. With
        /// forceXML a note that has neither XmlDanfe nor stXml gets its XML generated; without it
        /// such a note ends in the "Dados não localizados" error. One resulting file is returned as
        /// is; two are zipped by Fn.CompactaArquivos and the zip path returned. Mensagem and
        /// MensagemErro carry failures.
        /// </summary>
        public string ExportarNfe(int NroNotaFiscal, bool danfe, bool forceXML)
        {
            if (NroNotaFiscal == 0)
            {
                SetMensagemErro("Necessário Informar o Código da Nota");
                return string.Empty;
            }

            try
            {
                DataTable tb = Fn.ExecuteDataTable("SELECT codigo as nrNotaFiscal, codigo, NroNfe, stStatus, stChave, stXml, XmlDanfe, Chave, ProtocoloNFE, IdCliente, NroProtocolo FROM NFE_Capa WHERE (codigo = " + NroNotaFiscal + ")");
                if (tb.Rows.Count == 0)
                {
                    SetMensagemErro("Não foi gerada uma chave para esta nota / Nota fiscal inválida");
                    return string.Empty;
                }

                DataRow dr = tb.Rows[0];
                string vhXML = Fn.SetTexto(dr["XmlDanfe"]);
                if (vhXML.Length == 0) vhXML = Fn.SetTexto(dr["stXml"]);
                if (string.IsNullOrEmpty(vhXML) & forceXML )
                {

                    CriaXmlNFe cvNfe = new CriaXmlNFe(NroNotaFiscal);

                    if (!string.IsNullOrEmpty(cvNfe.Mensagem))
                    {
                        this.Mensagem = cvNfe.Mensagem;
                        SetMensagemErro(Mensagem);
                        return string.Empty;
                    }

                    if (!cvNfe.GeraXML())
                    {
                        this.Mensagem = cvNfe.Mensagem;
                        if (Mensagem.Length == 0) Mensagem = "Não Foi Possível criar o XML do Documento!";
                        SetMensagemErro(Mensagem);
                        return string.Empty;
                    }
                    vhXML = cvNfe.NotaFiscal.XMLNFe;
                }

                bool isCancelada = (GerenciaCapaNFe.status.Cancelada.GetHashCode() == Fn.CInt(dr["stStatus"]));
                List<string> arrayFile = new List<string>();
                // Without XML text, and without forceXML to build it, nothing is exported and the
                // error below is returned.
                if (!string.IsNullOrEmpty(vhXML))
                {
                    string vhNroNfe = Fn.SetTexto(dr["NroNfe"]);
                    string pathXML = Fn.SetTexto(dr["Chave"]);

                    // The authorised file is preferred; when it cannot be found or rebuilt, the
                    // stored XML text is written instead, so notes without an authorised file
                    // still export.
                    string stQueryPath = RetornaArquivo(NroNotaFiscal, 3);
                    string pathTemp = CriaTempXml(pathXML);
                    if (File.Exists(pathTemp)) File.Delete(pathTemp);

                    if (!stQueryPath.Contains("ERRO"))
                    {
                        File.Copy(stQueryPath, pathTemp);
                    }
                    else
                    {
                        XmlDocument xmldocument = new XmlDocument();
                        xmldocument.LoadXml(vhXML);
                        StreamWriter sm = new StreamWriter(pathTemp);
                        sm.Write(xmldocument.OuterXml);
                        sm.Close();
                    }
                    if (File.Exists(pathTemp)) arrayFile.Add(pathTemp);

                    if (danfe)
                    {
                        // The temp path ends in a lower-case .xml from CriaTempXml, so this
                        // replace yields the matching .pdf name.
                        string pathDanfe = pathTemp.Replace(".xml", ".pdf");
                        if (System.IO.File.Exists(pathDanfe)) System.IO.File.Delete(pathDanfe);

                        // SetLogoNFe picks the logo for this note's emitter before rendering.
                        string imgpath = NFeAux.SetLogoNFe(NroNotaFiscal);
                        pathDanfe = NFeAux.NFe.ExportaNFeDanfe(pathTemp, pathDanfe, 2, false, imgpath, User.Config.Parametros.MODELO_FONTE_RELATORIO, isCancelada);

                        if (System.IO.File.Exists(pathDanfe)) arrayFile.Add(pathDanfe);                        
                    }

                    if (arrayFile.Count == 0)
                    {
                        SetMensagemErro("Não Foi Possível Exportar os Arquivos");
                        return string.Empty;
                    }
                    else if (arrayFile.Count == 1)
                    {
                        return arrayFile[0];
                    }
                    else
                        return Fn.CompactaArquivos(arrayFile);
                }

                Mensagem = "Não foi possível exportar o arquivo XML. Dados não localizados";
                SetMensagemErro(Mensagem);
                return string.Empty;
                    
            }
            catch (Exception e)
            {
                Mensagem = e.Message;
                SetMensagemErro(Mensagem);
                return string.Empty;
            }

        }

        /// <summary>
        /// Batch export for several note codes. Notes with neither XmlDanfe nor stXml are skipped
        /// silently. A single resulting file is returned directly; two or more go into
        /// Lista_Notas_Fiscais.zip and the loose files are deleted. An empty list is rejected
        /// before any query.
        /// </summary>
        public string ExportarNfe(List<int> codigos, bool danfe)
        {
            if (codigos.Count == 0)
            {
                SetMensagemErro("Necessário Informar o(s) Código(s) da Nota");
                return string.Empty;
            }

            List<string> arrayFile = new List<string>();
            try
            {
                DataTable tb = Fn.ExecuteDataTable("SELECT codigo as nrNotaFiscal, codigo, NroNfe, stStatus, stChave, stXml, XmlDanfe, Chave, ProtocoloNFE, IdCliente, NroProtocolo FROM NFE_Capa WHERE codigo IN (" + Fn.SetTexto(codigos) + ")");
                foreach (DataRow dr in tb.Rows)
                {
                    string vhXML = Fn.SetTexto(dr["XmlDanfe"]);
                    if (vhXML.Length == 0) vhXML = Fn.SetTexto(dr["stXml"]);

                    bool isCancelada = (GerenciaCapaNFe.status.Cancelada.GetHashCode() == Fn.CInt(dr["stStatus"]));
                    // Notes with no stored XML contribute no file.
                    if (vhXML.Length > 0)
                    {
                        int nrCodigo = Fn.GetInt(dr, "codigo");
                        string vhNroNfe = Fn.SetTexto(dr["NroNfe"]);
                        string pathXML = Fn.SetTexto(dr["Chave"]);

                        string stQueryPath = RetornaArquivo(nrCodigo, 3);
                        string pathTemp = CriaTempXml(pathXML);
                        if (File.Exists(pathTemp)) File.Delete(pathTemp);

                        if (!stQueryPath.Contains("ERRO"))
                        {
                            File.Copy(stQueryPath, pathTemp);
                        }
                        else
                        {
                            XmlDocument xmldocument = new XmlDocument();
                            xmldocument.LoadXml(vhXML);
                            StreamWriter sm = new StreamWriter(pathTemp);
                            sm.Write(xmldocument.OuterXml);
                            sm.Close();
                        }
                        if (File.Exists(pathTemp)) arrayFile.Add(pathTemp);

                        if (danfe)
                        {                            

                            string pathDanfe = pathTemp.Replace(".xml", ".pdf");
                            if (System.IO.File.Exists(pathDanfe)) System.IO.File.Delete(pathDanfe);
                                                        

                            string imgpath = NFeAux.SetLogoNFe(nrCodigo);
                            pathDanfe = NFeAux.NFe.ExportaNFeDanfe(pathTemp, pathDanfe, 2, false, imgpath, User.Config.Parametros.MODELO_FONTE_RELATORIO, isCancelada);

                            if (System.IO.File.Exists(pathDanfe)) arrayFile.Add(pathDanfe);
                        }
                    }
                }

                if (arrayFile.Count == 0)
                {
                    SetMensagemErro("Não Foi Possível Exportar os Arquivos");
                    return string.Empty;
                }
                else if (arrayFile.Count == 1)
                    return arrayFile[0];

                string pathZipArchive = Fn.CompactaArquivos(arrayFile, "Lista_Notas_Fiscais.zip");

                foreach (string pathSrcNFE in arrayFile)
                    Fn.ExcluiArquivo(pathSrcNFE);

                return pathZipArchive;
            }
            catch (Exception e)
            {
                Mensagem = e.Message;
                SetMensagemErro(Mensagem);
                return string.Empty;
            }

        }

        /// <summary>
        /// Tells whether a note is still inside the cancellation window, counted in whole days from
        /// the SEFAZ receipt date to now. Example: received yesterday gives 1 day and true;
        /// received two calendar days ago gives at least 2 and false. A missing row returns true;
        /// when the XML cannot be read the stored dtEmissao is used; if even the row read fails,
        /// the start is now and the answer is true.
        /// </summary>
        public bool PrazoCancelamento(int codNFe)
        {
            int days = 0;
            DateTime dtEmissao = DateTime.Now;

            try
            {
                DataTable tb = Fn.ExecuteDataTable("SELECT XmlDanfe, dtEmissao FROM NFE_Capa WHERE (codigo = " + codNFe + ")");                
                if (tb.Rows.Count == 0)
                {                    
                    tb.Dispose();
                    return true;
                }

                string vhXML = Fn.GetString(tb.Rows[0], "XmlDanfe");
                dtEmissao = Fn.SetDateTime(tb.Rows[0]["dtEmissao"]);

                // data de recebimento da NFe pela SEFAZ
                XmlDocument xmldocument = new XmlDocument();
                xmldocument.LoadXml(vhXML);
                XmlNodeList vDhRecbto = xmldocument.GetElementsByTagName("dhRecbto");
                // When several dhRecbto elements exist, the last one wins.
                for (int i = 0; i < vDhRecbto.Count; i++)
                {
                    string data = vDhRecbto[i].InnerXml;
                    if (data.Contains("T"))
                        data = Fn.Split(data, "T")[0];
                    // Year, month and day are read from fixed positions 0-3, 5-6 and 8-9 of the
                    // date text, so time and offset are ignored and the date starts at midnight.
                    dtEmissao = new DateTime(Fn.CInt(data.Substring(0, 4)), Fn.CInt(data.Substring(5, 2)), Fn.CInt(data.Substring(8, 2)));
                }
            }
            catch (Exception)
            {
               
                
            }                

            days = DateTime.Now.Subtract(dtEmissao).Days;

            if (days > 1)
                return false;
            else
                return true;
        }

        
        /// <summary>
        /// Cancels an authorised note at SEFAZ. Requires the code, a reason, and both Chave and
        /// ProtocoloNFE on the row. The lot record is saved whether the request succeeds or not. On
        /// success the row becomes Cancelada with date, protocol and reason, its order link and
        /// product references are cleared, the distribution XML is refreshed when SEFAZ returns it,
        /// and the cancellation event XML is stored. Mensagem gets the success text, MensagemErro
        /// the failure.
        /// </summary>
        public bool CancelarNfe(int NroNotaFiscal, string xMotivo)
        {
            MensagemErro = string.Empty;
            if (NroNotaFiscal == 0)
            {
                SetMensagemErro("Necessário Informar o Código da Nota Fiscal!");
                return false;
            }

            //Valida se o Motivo foi devidamente informado
            if (String.IsNullOrEmpty(xMotivo))
            {
                SetMensagemErro("É necessário informar o motivo do cancelamento!");
                return false;
            }

            try
            {
                NFeAux = new NFeAux(NroNotaFiscal);
                // consultando as notas a serem canceladas
                DataTable tb = Fn.ExecuteDataTable("SELECT Chave, XmlDanfe, idEmitente, dtEmissao, ProtocoloNFE FROM NFE_Capa WHERE (codigo = " + NroNotaFiscal + ")");

                if (tb.Rows.Count == 0)
                {
                    Fn.Hourglass(false);
                    SetMensagemErro("Não foi gerada uma chave para esta nota / Nota fiscal inválida");
                    return false;
                }

                DataRow dr = tb.Rows[0];
                string vhChaveNfe = Fn.SetTexto(dr["Chave"]);
                string vhProtocolo = Fn.SetTexto(dr["ProtocoloNFE"]);
                string vhXML = Fn.SetTexto(dr["XmlDanfe"]);

                tb.Dispose();
                // Key and authorisation protocol are both passed to NfeCancelamento, so either one
                // empty stops here.
                if (string.IsNullOrEmpty(vhChaveNfe) | string.IsNullOrEmpty(vhProtocolo))
                {
                    Fn.Hourglass(false);
                    SetMensagemErro("Não foi gerada uma chave para esta nota / Nota fiscal inválida");
                    return false;
                }
                
                NFE_Lotes lote = new NFE_Lotes(NroNotaFiscal);
                lote.Mensagem = NFeAux.NFe.NfeCancelamento(vhChaveNfe, vhProtocolo, xMotivo);
                // A rejection is detected either by RejeitouCancelamentoNfe on the text or by the
                // word erro anywhere in it, lower-cased.
                if (lote.RejeitouCancelamentoNfe(lote.Mensagem) || lote.Mensagem.ToLower().Contains("erro"))
                {
                    Fn.Hourglass(false);
                    SetMensagemErro(lote.Mensagem, "Cancelamento de Nota Fiscal");
                    lote.Save();
                    return false;

                }

                // When the helper returned text, that whole text is stored as the cancellation
                // protocol; an empty answer falls back to the lot's parsed protocol number.
                string nroProtocolo = lote.Mensagem.Length == 0 ? lote.NumeroProtocolo : lote.Mensagem;
                string sMsg = "NFe cancelada com sucesso." + Fn.VbCrLf + "Nro. do Protocolo: " + nroProtocolo;

                lote.Save();

                Fn.ExecuteCommand("UPDATE NFE_Capa SET stStatus = " + GerenciaCapaNFe.status.Cancelada.GetHashCode() + ", CancData = @CancData, CancProtocolo = @CancProtocolo, MotivoExclusao = @MotivoExclusao, NroPedido = 0 FROM NFE_Capa WHERE (Codigo = " + NroNotaFiscal + ")",
                    Fn.CriarParametro("@CancData", DbType.DateTime, DateTime.Now),
                    Fn.CriarParametro("@CancProtocolo", DbType.String, nroProtocolo),
                    Fn.CriarParametro("@MotivoExclusao", DbType.String, xMotivo));

                // Clears the reference and service codes on the note's product lines in
                // NFE_Produtos.
                Fn.ExecuteCommand("UPDATE NFE_Produtos SET nrCodigoReferencia = NULL, NrCodServico = 0 WHERE nrNotaFiscal = " + NroNotaFiscal);
                Fn.ExecuteCommand("UPDATE NFE_Capa SET NroPedido = 0 WHERE Codigo = " + NroNotaFiscal);

                //Consulta Distribuição
                string pathTemp = NFeAux.NFe.DistribuicaoNFe(vhChaveNfe);
                if (File.Exists(pathTemp))
                {
                    XmlDocument xmlDist = new XmlDocument();
                    xmlDist.Load(pathTemp);
                    Fn.ExecuteCommand("UPDATE NFE_Capa SET XmlDanfe = @XmlDanfe, stXml = @stXml WHERE (codigo = " + NroNotaFiscal + ")",
                        Fn.CriarParametro("@XmlDanfe", DbType.String, xmlDist.OuterXml),
                        Fn.CriarParametro("@stXml", DbType.String, xmlDist.OuterXml));

                }
                
                // Stores the cancellation event XML for the note through NFE_Eventos.
                NFE_Eventos.ArmazenaXmlCancelamento(NroNotaFiscal);

                this.Mensagem = sMsg;
                MensagemErro = string.Empty;

                return true;

            }

            catch (Exception e)
            {
                Fn.Hourglass(false);
                this.MensagemErro = e.Message;
                return false;
            }
            
        }

        /// <summary>
        /// Opens a DANFE preview built from freshly generated XML rather than the stored one. Model
        /// 65 is shown through the NFC-e viewer; any other model goes through ExibeNFeDanfe and the
        /// first file path found in its answer is opened. Setup and generation problems are shown
        /// in the report viewer.
        /// </summary>
        public void GeraRelatorioSeguranca(int NroNotaFiscal)
        {

            Relatorios.Relatorios rel = new Relatorios.Relatorios();

            if (NroNotaFiscal == 0)
            {
                rel.Erro = "Necessário Informar o Código do Documento!";
                rel.ExibeRelatorio();
                return;
            }

            // CriaXmlNFe loads the note's data from the database; after GeraXML, nfe.ArquivoXml is
            // the file rendered below.
            CriaXmlNFe nfe = new CriaXmlNFe(NroNotaFiscal);

            if (!string.IsNullOrEmpty(nfe.Mensagem))
            {
                rel.Erro = nfe.Mensagem;
                rel.ExibeRelatorio();
                return;
            }

            if (!nfe.GeraXML() ) 
            {
                rel.Erro = nfe.Mensagem;
                rel.ExibeRelatorio();
                return;
            }

            
            try
            {                
                GerenciaCapaNFe.status StatusAtual = ObterStatusNota(NroNotaFiscal);                                
                bool assinar = true;
                if (StatusAtual == GerenciaCapaNFe.status.ContigenciaEPEC) assinar = false;    
                // Normalises the model: 0 becomes 55, 65 stays 65, and any other value such as 59
                // becomes 55.
                nfe.DadosVenda.nrModeloNF = nfe.DadosVenda.nrModeloNF == 0 ? 55 : nfe.DadosVenda.nrModeloNF;
                nfe.DadosVenda.nrModeloNF = nfe.DadosVenda.nrModeloNF == 65 ? 65 : 55;
                if (nfe.DadosVenda.nrModeloNF == 65)
                {
                    ExibeDanfeNFCe(nfe.ArquivoXml, nfe.DadosVenda.cIdToken, nfe.DadosVenda.CSC);
                    return;
                }
                string path = ExibeNFeDanfe(nfe.ArquivoXml, assinar, false, NroNotaFiscal);

                // ExibeNFeDanfe answers with text; ExtractFiles pulls file paths from it, and no
                // path means the text is an error to show.
                List<string> listFiles = Fn.ExtractFiles(path);
                if (listFiles.Count > 0)
                {
                    rel.ExibeRelatorio(listFiles[0]);
                    return;
                }
                else
                {
                    rel.Erro = path;
                    rel.ExibeRelatorio();
                }
            }
            catch (Exception e)
            {
                rel.Erro = "Erro ao abrir o relatório: " + e.Message;
                rel.ExibeRelatorio();
            }
        }

        /// <summary>
        /// Shows a correction letter report from an event XML. The last infEvento and detEvento in
        /// the file supply organ, environment, CNPJ, key, event time, sequence, description and
        /// correction text. The note row found by key supplies emitter, number, emission date,
        /// protocol and customer data; if that lookup fails, the emitter stays the helper's and the
        /// customer fields stay empty. The report uses the CartaCorrecao typed DataSet with one
        /// Capa row and one Detalhe row.
        /// </summary>
        public void VisualizaCCe(FileInfo pathFile)
        {           
            Relatorios.Relatorios rel = new Relatorios.Relatorios();

            if (!pathFile.Exists)
            {
                rel.Erro = "Arquivo não localizado - " + pathFile;
                rel.ExibeRelatorio();
                return;
            }

            string cOrgao = string.Empty;
            string tpAmb = string.Empty;
            string sCNPJ = string.Empty;
            string sChNFe = string.Empty;
            string dhEvento = string.Empty;
            string tpEvento = string.Empty;
            string nSeqEvento = string.Empty;
            string xMotivo = string.Empty;
            string pModeloNFe = string.Empty;
            string pSerieNFe = string.Empty;
            string nroNotaFiscal = string.Empty;
            string dtEmissao = string.Empty;
            string nfe_mod = string.Empty;

            string cpf_cnpj = string.Empty;
            string cnpj_cpf = string.Empty;
            string nome_rz = string.Empty;
            string ie_rg = string.Empty;
            string endereco = string.Empty;
            string nro = string.Empty;
            string bairro = string.Empty;
            string cidade = string.Empty;
            string uf = string.Empty;
            string cep = string.Empty;
            string fone = string.Empty;
            string nroProtocolo = string.Empty;
            string texto_cc = string.Empty;

            Empresa emit = this.NFeAux.Emitente;

            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.Load(pathFile.FullName);
            
            // Every infEvento is visited, so with several events the last one's values remain.
            XmlNodeList eventos = xmlDocument.GetElementsByTagName("infEvento");
            foreach (XmlNode evento in eventos)
            {
                XmlElement infEvento = (XmlElement)evento;
                if (infEvento.GetElementsByTagName("cOrgao")[0] != null) cOrgao = infEvento.GetElementsByTagName("cOrgao")[0].InnerText;
                if (infEvento.GetElementsByTagName("tpAmb")[0] != null) tpAmb = infEvento.GetElementsByTagName("tpAmb")[0].InnerText;
                if (infEvento.GetElementsByTagName("CNPJ")[0] != null) sCNPJ = infEvento.GetElementsByTagName("CNPJ")[0].InnerText;
                if (infEvento.GetElementsByTagName("chNFe")[0] != null) sChNFe = infEvento.GetElementsByTagName("chNFe")[0].InnerText;
                if (infEvento.GetElementsByTagName("dhEvento")[0] != null) dhEvento = infEvento.GetElementsByTagName("dhEvento")[0].InnerText;
                if (infEvento.GetElementsByTagName("tpEvento")[0] != null) tpEvento = infEvento.GetElementsByTagName("tpEvento")[0].InnerText;
                if (infEvento.GetElementsByTagName("nSeqEvento")[0] != null) nSeqEvento = infEvento.GetElementsByTagName("nSeqEvento")[0].InnerText;                
            }
            eventos = xmlDocument.GetElementsByTagName("detEvento");
            foreach (XmlNode evento in eventos)
            {
                XmlElement infEvento = (XmlElement)evento;
                if (infEvento.GetElementsByTagName("descEvento")[0] != null) xMotivo = infEvento.GetElementsByTagName("descEvento")[0].InnerText;
                if (infEvento.GetElementsByTagName("xCorrecao")[0] != null) texto_cc = infEvento.GetElementsByTagName("xCorrecao")[0].InnerText;
            }
            try
            {
                DalHelper dal = new DalHelper(User.ConexaoDB);
                // The key is passed as a parameter, unlike most queries here.
                DataTable tb = dal.ExecuteDataTable("SELECT * FROM NFE_Capa WHERE chave = @chave",
                    dal.CriarParametro("@chave", DbType.String, sChNFe));
                if (tb != null)
                {
                    if (tb.Rows.Count > 0)
                    {
                        emit = User.GetEmpresa(Fn.CInt(tb.Rows[0]["idEmitente"]));
                        pModeloNFe = emit.ModeloNfe.ToString();
                        pSerieNFe = emit.SerieNfe.ToString();
                        nroNotaFiscal = tb.Rows[0]["NroNfe"].ToString();
                        dtEmissao = tb.Rows[0]["dtEmissao"].ToString();
                        nfe_mod = tb.Rows[0]["TipoNota"].ToString();
                        nroProtocolo = Fn.SetTexto(tb.Rows[0]["ProtocoloNFE"]);
                        Cliente cliente = new Cliente(Fn.CInt(tb.Rows[0]["idCliente"]));
                        if(cliente.Success)
                        {
                            // The customer document is split by type: a CNPJ goes to cnpj_cpf and
                            // anything else to cpf_cnpj.
                            cpf_cnpj = Fn.IsCNPJ(Fn.RemoveChar(cliente.cpfCnpj, true)) ? string.Empty : Fn.RemoveChar(cliente.cpfCnpj, true);
                            cnpj_cpf = !Fn.IsCNPJ(Fn.RemoveChar(cliente.cpfCnpj, true)) ? string.Empty : Fn.RemoveChar(cliente.cpfCnpj, true);
                            nome_rz = cliente.RazaoSocial;
                            ie_rg = Fn.RemoveChar(cliente.inscRG, true);
                            endereco = cliente.Rua;
                            nro = cliente.Numero;
                            bairro = cliente.Bairro;
                            cidade = cliente.Cidade;
                            uf = cliente.UF;
                            cep = cliente.CEP;
                            // Falls back to the second phone when the first is empty.
                            fone = cliente.telefone1.Length == 0 ? cliente.telefone2 : cliente.telefone1;
                        }
                        
                    }
                    tb.Dispose();
                }

            }
            catch (Exception)
            {
            }

            rel.Report = new CartaCorrecao();
            CapaDataTable dtCapa = new CapaDataTable();
            DetalheDataTable dtDetalhe = new DetalheDataTable();
            CapaRow rowCapa = dtCapa.NewCapaRow();
            rowCapa.Emitente_LogoTipo = emit.LogoTipo();
            rowCapa.Emitente_RazaoSocial = emit.RazaoSocial;
            rowCapa.Emitente_Endereço = emit.EnderecoCompleto;
            rowCapa.stChave = sChNFe;
            rowCapa.CodigoBarrasChave = CriaCodigoBarras(sChNFe);
            rowCapa.Emitente_InscEstadual = Fn.RemoveChar(emit.InscEstadual, true);
            rowCapa.Emitente_CNPJ = sCNPJ;
            rowCapa.NroNfe = nroNotaFiscal;
            rowCapa.nfModelo = pModeloNFe;
            rowCapa.nfSerie = pSerieNFe;

            string mesAno = string.Empty;
            DateTime? dtSaida = null;
            try
            {
                // The date text is either ISO with a T or the DataRow's culture format; a parse
                // error leaves the month line empty.
                if (dtEmissao.Contains("T"))
                {
                    string[] data = Fn.Split(dtEmissao, "T");
                    DateTime dtE = Convert.ToDateTime(data[0]);
                    mesAno = Fn.DescricaoMes(dtE.Month) + " / " + dtE.Year;
                }
                else
                {
                    DateTime dtE = Convert.ToDateTime(dtEmissao);
                    mesAno = Fn.DescricaoMes(dtE.Month) + " / " + dtE.Year;
                }
            }
            catch (Exception)
            {

            }

            try
            {
                // Example: a time part 14:35:10-03:00 is cut at '-' to 14:35:10, and those hours,
                // minutes and seconds are added to the event date. Without a T the emission date
                // is used instead.
                if (dhEvento.Contains("T"))
                {
                    string[] data = Fn.Split(dhEvento, "T");
                    dtSaida = Convert.ToDateTime(data[0]);
                    data = Fn.Split(data[1], "-");
                    DateTime tsaida = Convert.ToDateTime(data[0]);
                    dtSaida = dtSaida.Value.AddHours(tsaida.Hour);
                    dtSaida = dtSaida.Value.AddMinutes(tsaida.Minute);
                    dtSaida = dtSaida.Value.AddSeconds(tsaida.Second);
                }
                else
                {
                    dtSaida = Convert.ToDateTime(dtEmissao);
                }
            }
            catch (Exception)
            {

            }


            rowCapa.MesEmissao = mesAno;
            rowCapa.Destinatario_Bairro = bairro;
            rowCapa.Destinatario_Cep = cep;
            rowCapa.Destinatario_CNPJ = Fn.RemoveChar(cnpj_cpf, true);
            rowCapa.Destinatario_Fantasia = nome_rz;
            rowCapa.Destinatario_Fone = fone;
            rowCapa.Destinatario_IE = ie_rg;
            rowCapa.Destinatario_Municipio = cidade;
            rowCapa.Destinatario_RazaoSocial = nome_rz;
            rowCapa.Destinatario_Rua = endereco + " " + nro;
            rowCapa.Destinatario_UF = uf;
            rowCapa.NroProtocolo = nroProtocolo;
            if (dtSaida.HasValue)
                rowCapa.dtSaida = dtSaida.Value;
            rowCapa.NroPedido = Fn.CInt(nSeqEvento);
            rowCapa.Codigo = Fn.CInt(nroNotaFiscal);
            dtCapa.AddCapaRow(rowCapa);

            DetalheRow rowDetalhe = dtDetalhe.NewDetalheRow();
            rowDetalhe.nrNotaFiscal = Fn.CInt(nroNotaFiscal);
            rowDetalhe.Observacao = texto_cc;
            dtDetalhe.AddDetalheRow(rowDetalhe);

            DataSet ds = new DataSet();
            ds.Tables.Add(dtCapa);
            ds.Tables.Add(dtDetalhe);
            rel.Report.SetDataSource(ds);

            rel.ExibeRelatorio();
            
        }

        /// <summary>
        /// Shows a correction letter from a saved event file and attaches that file to the viewer.
        /// Protocol, organ, environment, key, registration time, status and reason come from
        /// retEvento; CNPJ, correction text and fallback event time from evento. Note and recipient
        /// data come first from the authorised XML on disk, recreated from the database when
        /// missing, and otherwise from the NFE_Capa row and customer record.
        /// </summary>
        public void AbreCartaCorrecao(string pathFile)
        {

            Relatorios.Relatorios rel = new Relatorios.Relatorios();
            try
            {
                if (!System.IO.File.Exists( pathFile))
                {
                    rel.Erro = "Arquivo não localizado - " + pathFile;
                    rel.ExibeRelatorio();
                    return;
                }
            }
            catch(System.Exception)
            {
                rel.Erro = "Erro ao Acessar Arquivo Temporário";
                rel.ExibeRelatorio();
                return;
            }
            
            
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.Load(pathFile);

            XmlNodeList evento = xmlDocument.GetElementsByTagName("evento");
            XmlNodeList retEvento = xmlDocument.GetElementsByTagName("retEvento");
            // An empty result is treated as missing and triggers the fallbacks below.
            string nroProtocolo = Fn.LerNodeInfoProt(retEvento, "nProt");

            if (nroProtocolo.Length == 0)
            {
                //Caso não tenha o número de Protocolo, tenta capturar da String do caminho do arquivo
                try
                {
                    // Example: a path ending in cce_123456789.XML gives the last '_' part,
                    // lower-cased and stripped of .xml, so 123456789.
                    string[] file = Fn.Split(pathFile, "_");
                    nroProtocolo = file[file.Length - 1].ToLower().Replace(".xml",string.Empty);
                }
                catch (System.Exception) { }
            }

            if (nroProtocolo.Length == 0)
            {
                rel.Erro = "Número do Protocolo não localizado no arquivo " + pathFile;
                rel.ExibeRelatorio();
                return;
            }

            string cOrgao = Fn.LerNodeInfoProt(retEvento, "cOrgao");
            string tpAmb = Fn.LerNodeInfoProt(retEvento, "tpAmb");
            string sCNPJ = Fn.LerNodeInfoProt(evento, "CNPJ");
            string sChNFe = Fn.LerNodeInfoProt(retEvento, "chNFe");
            // Characters 6 to 19 of the key hold the issuer CNPJ, the same slice
            // GerarXmlAutorizado uses; the fallback applies only when the key is longer than 20
            // characters.
            if (sCNPJ.Length == 0 && sChNFe.Length > 20)
                sCNPJ = sChNFe.Substring(6, 14);

            // The emitter is looked up by CNPJ; when none matches, the helper's emitter is used.
            Empresa emit = User.GetEmpresa(sCNPJ);
            if (emit == null)
                emit = this.NFeAux.Emitente;

            string dhEvento = Fn.LerNodeInfoProt(retEvento, "dhRegEvento");
            if (dhEvento.Length == 0)
                dhEvento = Fn.LerNodeInfoProt(evento, "dhEvento");

            string tpEvento = Fn.LerNodeInfoProt(retEvento, "tpEvento");
            string nSeqEvento = Fn.LerNodeInfoProt(retEvento, "nSeqEvento");
            string evtDe = Fn.LerNodeInfoProt(retEvento, "xEvento");
            string xMotivo = Fn.LerNodeInfoProt(evento, "xCorrecao");

            string status = Fn.LerNodeInfoProt(retEvento, "cStat");
            string motivo = Fn.LerNodeInfoProt(retEvento, "xMotivo");
            if (motivo.Length == 0)
                motivo = "Evento registrado e vinculado a NF-e";

            string pModeloNFe = string.Empty;
            string pSerieNFe = string.Empty;
            string nroNotaFiscal = string.Empty;
            string dtEmissao = string.Empty;
            string nfe_mod = string.Empty;

            string cpf_cnpj = string.Empty;
            string cnpj_cpf = string.Empty;
            string nome_rz = string.Empty;
            string ie_rg = string.Empty;
            string endereco = string.Empty;
            string nro = string.Empty;
            string bairro = string.Empty;
            string cidade = string.Empty;
            string uf = string.Empty;
            string cep = string.Empty;
            string fone = string.Empty;


            //Tenta resgatar as informações pelo diretório do arquivo
            string path = NFeAux.GetFolders(emit.Codigo).GetArquivoAutorizado(sChNFe);
            // When the authorised file is missing it is written from XmlDanfe, or from stXml when
            // XmlDanfe is empty, so the reader below can parse it and later opens find it.
            if (!System.IO.File.Exists(path))
            {
                // XmlDanfe, the distribution form, is preferred over stXml.
                string Xml = GetDataParametro("select XmlDanfe from nfe_capa where Chave = @valor", "XmlDanfe", sChNFe);
                if (Xml.Length == 0)
                    Xml = GetDataParametro("select stXml from nfe_capa where Chave = @valor", "stXml", sChNFe);
                if (Xml.Length > 0)
                {
                    StreamWriter sw = System.IO.File.CreateText(path);
                    sw.Write(Xml);
                    sw.Close();
                }
            }

            bool identificado = false;
            try
            {
                if (System.IO.File.Exists(path))
                {
                    // LerArquivoXml maps the file to typed objects; any failure leaves
                    // identificado false and the database path below fills the same fields.
                    nfeRead nfeconv = this.NFeAux.NFe.LerArquivoXml(path);
                    pModeloNFe = nfeconv.nfe.ide.mod.ToString();
                    pSerieNFe = nfeconv.nfe.ide.serie.ToString();
                    nroNotaFiscal = nfeconv.nfe.ide.nNF.ToString();
                    dtEmissao = nfeconv.nfe.ide.dEmi.ToString("dd/MM/yyyy HH:mm:ss");
                    nfe_mod = ((int)nfeconv.nfe.ide.tpNF).ToString();

                    cpf_cnpj = Fn.SetTexto(nfeconv.nfe.dest.CPF);
                    cnpj_cpf = Fn.SetTexto(nfeconv.nfe.dest.CNPJ);
                    nome_rz = Fn.SetTexto(nfeconv.nfe.dest.xNome);
                    ie_rg = Fn.SetTexto(nfeconv.nfe.dest.IE);

                    endereco = Fn.SetTexto(nfeconv.nfe.dest.enderDest.xLgr);
                    nro = Fn.SetTexto(nfeconv.nfe.dest.enderDest.nro);
                    bairro = Fn.SetTexto(nfeconv.nfe.dest.enderDest.xBairro);
                    cidade = Fn.SetTexto(nfeconv.nfe.dest.enderDest.xMun);
                    uf = Fn.SetTexto(nfeconv.nfe.dest.enderDest.UF);
                    cep = Fn.SetTexto(nfeconv.nfe.dest.enderDest.CEP);
                    fone = Fn.SetTexto(nfeconv.nfe.dest.enderDest.fone);

                    identificado = true;
                }
            }
            catch (Exception) { }


            if (!identificado)
            {
                try
                {
                    DalHelper dal = new DalHelper(User.ConexaoDB);
                    DataTable tb = dal.ExecuteDataTable("SELECT * FROM NFE_Capa WHERE chave = @chave",
                        dal.CriarParametro("@chave", DbType.String, sChNFe));
                    if (tb != null)
                    {
                        if (tb.Rows.Count > 0)
                        {
                            // The note's own emitter replaces the one found by CNPJ when they
                            // differ and the row has one.
                            if (emit.Codigo != Fn.GetInt(tb.Rows[0], "idEmitente") && Fn.GetInt(tb.Rows[0], "idEmitente") > 0)
                                emit = User.GetEmpresa(Fn.GetInt(tb.Rows[0], "idEmitente"));
                            pModeloNFe = emit.ModeloNfe.ToString();
                            pSerieNFe = emit.SerieNfe.ToString();
                            nroNotaFiscal = tb.Rows[0]["NroNfe"].ToString();
                            dtEmissao = tb.Rows[0]["dtEmissao"].ToString();
                            nfe_mod = tb.Rows[0]["TipoNota"].ToString();
                            Cliente cliente = new Cliente(Fn.CInt(tb.Rows[0]["idCliente"]));
                            if (cliente.Success)
                            {
                                cpf_cnpj = Fn.IsCNPJ(Fn.RemoveChar(cliente.cpfCnpj, true)) ? string.Empty : Fn.RemoveChar(cliente.cpfCnpj, true);
                                cnpj_cpf = !Fn.IsCNPJ(Fn.RemoveChar(cliente.cpfCnpj, true)) ? string.Empty : Fn.RemoveChar(cliente.cpfCnpj, true);
                                nome_rz = cliente.RazaoSocial;
                                ie_rg = Fn.RemoveChar(cliente.inscRG, true);
                                endereco = cliente.Rua;
                                nro = cliente.Numero;
                                bairro = cliente.Bairro;
                                cidade = cliente.Cidade;
                                uf = cliente.UF;
                                cep = cliente.CEP;
                                fone = cliente.telefone1.Length == 0 ? cliente.telefone2 : cliente.telefone1;
                            }

                        }
                        tb.Dispose();
                    }

                }
                catch (Exception)
                {
                }

            }

            rel.Report = new CartaCorrecao();
            CapaDataTable dtCapa = new CapaDataTable();
            DetalheDataTable dtDetalhe = new DetalheDataTable();
            CapaRow rowCapa = dtCapa.NewCapaRow();
            rowCapa.Emitente_LogoTipo = emit.LogoTipo();
            rowCapa.Emitente_RazaoSocial = emit.RazaoSocial;
            rowCapa.Emitente_Endereço = emit.EnderecoCompleto;
            rowCapa.stChave = sChNFe;
            rowCapa.CodigoBarrasChave = CriaCodigoBarras(sChNFe);
            rowCapa.Emitente_InscEstadual = Fn.RemoveChar(emit.InscEstadual, true);
            rowCapa.Emitente_CNPJ = sCNPJ;
            rowCapa.NroNfe = nroNotaFiscal;
            rowCapa.nfModelo = pModeloNFe;
            rowCapa.nfSerie = pSerieNFe;
            rowCapa.MotivoExclusao = motivo;

            string mesAno = string.Empty;
            DateTime? dtSaida = null;
            try
            {
                if (dtEmissao.Contains("T"))
                {
                    string[] data = Fn.Split(dtEmissao, "T");
                    DateTime dtE = Convert.ToDateTime(data[0]);
                    mesAno = Fn.DescricaoMes(dtE.Month) + " / " + dtE.Year;
                }
                else
                {
                    DateTime dtE = Convert.ToDateTime(dtEmissao);
                    mesAno = Fn.DescricaoMes(dtE.Month) + " / " + dtE.Year;
                }
            }
            catch (Exception)
            {

            }

            try
            {
                if (dhEvento.Contains("T"))
                {
                    string[] data = Fn.Split(dhEvento, "T");
                    dtSaida = Convert.ToDateTime(data[0]);
                    data = Fn.Split(data[1], "-");
                    DateTime tsaida = Convert.ToDateTime(data[0]);
                    dtSaida = dtSaida.Value.AddHours(tsaida.Hour);
                    dtSaida = dtSaida.Value.AddMinutes(tsaida.Minute);
                    dtSaida = dtSaida.Value.AddSeconds(tsaida.Second);
                }
                else
                {
                    dtSaida = Convert.ToDateTime(dtEmissao);
                }
            }
            catch (Exception)
            {

            }


            rowCapa.MesEmissao = mesAno;
            rowCapa.Destinatario_Bairro = bairro;
            rowCapa.Destinatario_Cep = cep;
            rowCapa.Destinatario_CNPJ = Fn.RemoveChar(cnpj_cpf, true);
            rowCapa.Destinatario_Fantasia = nome_rz;
            rowCapa.Destinatario_Fone = fone;
            rowCapa.Destinatario_IE = ie_rg;
            rowCapa.Destinatario_Municipio = cidade;
            rowCapa.Destinatario_RazaoSocial = nome_rz;
            rowCapa.Destinatario_Rua = endereco + " " + nro;
            rowCapa.Destinatario_UF = uf;
            // The SUFRAMA column of the report row is used to show the event cStat.
            rowCapa.Destinatario_SUFRAMA = status;
            rowCapa.NroProtocolo = nroProtocolo;
            if (dtSaida.HasValue)
                rowCapa.dtSaida = dtSaida.Value;
            rowCapa.NroPedido = Fn.CInt(nSeqEvento);
            rowCapa.Codigo = Fn.CInt(nroNotaFiscal);
            dtCapa.AddCapaRow(rowCapa);

            DetalheRow rowDetalhe = dtDetalhe.NewDetalheRow();
            rowDetalhe.nrNotaFiscal = Fn.CInt(nroNotaFiscal);
            rowDetalhe.Observacao = xMotivo;
            dtDetalhe.AddDetalheRow(rowDetalhe);

            DataSet ds = new DataSet();
            ds.Tables.Add(dtCapa);
            ds.Tables.Add(dtDetalhe);
            rel.Report.SetDataSource(ds);
            rel.DefaultZoom = 75;

            // The original event file goes with the report as an attachment.
            rel.Anexos.Add(new FileInfo(pathFile));
            rel.ExibeRelatorio();
        }

        /// <summary>
        /// Renders a numeric line as an Interleaved 2 of 5 barcode, 300 by 150, and returns the
        /// JPEG bytes, or null on any failure. Interleaved 2 of 5 encodes digits in pairs, so the
        /// 44-digit access key fits.
        /// </summary>
        public static byte[] CriaCodigoBarras(string LinhaDig)
        {
            byte[] vBarCod;
            vBarCod = null;
            try
            {
                string linha = Fn.RemoveChar(LinhaDig,true);

                string textToEncode = linha;
                Image image_code = new Barcode(textToEncode, TypeBarcode.Int25).Encode(TypeBarcode.Int25, textToEncode, 300, 150);
                MemoryStream ms = new MemoryStream();
                image_code.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);

                return ms.ToArray();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Fetches a key's distribution file from SEFAZ and offers to store it. When
        /// NFe&lt;key&gt;-assinado.xml is missing, a fresh FuncoesNFe first restores the local XML
        /// from the database. If the user answers yes, XmlDanfe and stXml get the file's content,
        /// stStatus is set to 3 and a copy goes to the FTP authorised folder as
        /// &lt;key&gt;-procNFe.xml. Returns text starting with "Arquivo Gerado na Pasta:" or
        /// "Erro:".
        /// </summary>
        public string AtualizaXMLDistribuicao(string chNFe)
        {
            try
            {
                FileInfo file = new FileInfo(NFeAux.Settings.Pastas.PastaXmlEnvio + "\\NFe" + chNFe + "-assinado.xml");
                if (!file.Exists)
                {
                    //Atualiza XML Local
                    int codigoNota = Fn.CInt(GetDataParametro("select Codigo from nfe_capa where chave = @valor", "Codigo", chNFe));
                    // The new instance has its own default helper, not this instance's.
                    FuncoesNFe fcNFe = new FuncoesNFe();
                    fcNFe.VerificaXMLLocal(codigoNota);
                }

                // Without a file at the returned path, the helper's text comes back prefixed with
                // Erro:.
                string pathTemp = NFeAux.NFe.DistribuicaoNFe (chNFe);
                if (File.Exists(pathTemp))
                {
                    // A modal question on the main MDI form, so this method has to run on the UI
                    // thread.
                    if (KryptonMessageBox.Show(Peldedex.UI.Forms.MdiForm, "Deseja Armazenar o XML de Distribuição na Base de Dados?", "Atualizar Arquivo Distribuição?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            int codigoNota = Fn.CInt(GetDataParametro("select Codigo from nfe_capa where chave = @valor", "Codigo", chNFe));
                            if (codigoNota > 0)
                            {
                                try
                                {
                                    XmlDocument xmlDist = new XmlDocument();
                                    xmlDist.Load(pathTemp);
                                    // stStatus is set to the literal 3 together with the XML
                                    // columns.
                                    Fn.ExecuteCommand("UPDATE NFE_Capa SET stStatus = 3, XmlDanfe = @XmlDanfe, stXml = @stXml WHERE (codigo = " + codigoNota + ")",
                                        Fn.CriarParametro("@XmlDanfe", DbType.String, xmlDist.OuterXml),
                                        Fn.CriarParametro("@stXml", DbType.String, xmlDist.OuterXml));                                  

                                    string newNomeNota = NFeAux.Settings.Pastas.FTPPastaAutorizados + "\\" + chNFe + "-procNFe.xml";
                                    NFeAux.NFe.Copy(pathTemp, newNomeNota);
                                }
                                catch (System.Exception
                                    
                                    
                                    ) { }
                               
                            }
                        }

                    return "Arquivo Gerado na Pasta: " + pathTemp;
                }

                return "Erro: " + pathTemp;
            }
            catch(System.Exception e)
            {
                return "Erro: " + e.Message;
            }
        }

        /// <summary>
        /// Sends a correction letter event for a note. The emitter code is kept only for an own
        /// company (tipoEmpresa 0), else the user's company is used. The text is trimmed and cut to
        /// 1000 characters. When the returned path is an existing file, NroCartaCorrecao becomes
        /// codSeq, the distribution XML is refreshed (which may ask the user), the event XML is
        /// stored and Mensagem gets the file path.
        /// </summary>
        public bool EmitirCartaCorrecao(int NroNotaFiscal, string texto, int codEmitente, int codSeq)
        {
            // An emitter code that is not an own company, including 0, becomes the user's company.
            codEmitente = Fn.CInt(Fn.GetData("SELECT Codigo FROM Empresa WHERE Codigo = "+codEmitente.ToString()+" AND tipoEmpresa = 0 ", "Codigo", true));
            codEmitente = codEmitente == 0 ? User.Empresa : codEmitente;
            string CNPJ_Emitente = Fn.GetData("SELECT CpfCnpj FROM Empresa WHERE Codigo = " + codEmitente, "CpfCnpj", false);
            this.NFeAux = new NFeAux(NroNotaFiscal);
            texto = AjustaTextos(texto, 1000).Trim();

            if (NroNotaFiscal == 0)
            {
                SetMensagemErro("Necessário Informar o Código da Nota Fiscal");                
                return false;
            }

            try
            {
                string pCorrecao1 = texto;
                string chAcesso = string.Empty;
                DataTable tb = Fn.ExecuteDataTable("SELECT Chave, NroCartaCorrecao FROM NFE_Capa WHERE Codigo = " + NroNotaFiscal);
                if (tb.Rows.Count == 0)
                {                    
                    SetMensagemErro("Esta Nota não se encontra cadastrada no sistema!");
                    return false;
                }
                chAcesso = Fn.SetTexto(tb.Rows[0]["Chave"]);

                if (pCorrecao1.Length == 0)
                {                    
                    SetMensagemErro("É necessário especificar o texto da carta!");
                    return false;
                }

                Fn.Hourglass(true);
                // codSeq is the event sequence; the helper answers with a file path or with text
                // containing erro.
                string sRetorno = NFeAux.NFe.EnviarCartaCorrecao(pCorrecao1, chAcesso, codSeq);

                Fn.Hourglass(false);

                if (sRetorno.ToLower().Contains("erro"))
                {
                    SetMensagemErro(sRetorno);
                    return false;
                }

                // Success is judged by the returned text being the path of an existing file.
                if (File.Exists(sRetorno))
                {
                    Fn.ExecuteCommand("update NFE_Capa set NroCartaCorrecao = " + codSeq + " WHERE Codigo = " + NroNotaFiscal);
                    AtualizaXMLDistribuicao(Fn.GetData("select Chave from NFe_Capa where Codigo = " + NroNotaFiscal, "Chave", false));
                    NFE_Eventos.ArmazenaXml(sRetorno, NroNotaFiscal);
                    this.Mensagem = sRetorno;
                    return true;
                }
                else
                {
                    SetMensagemErro("Não foi possível gerar o arquivo: " + sRetorno);
                    return false;
                }

            }
            catch (Exception e)
            {
                // Exceptions land in Mensagem; MensagemErro keeps its previous value.
                this.Mensagem = e.Message;
                return false;
            }
        }

        /// <summary>
        /// Trims single edge spaces, strips double quotes and newlines, and escapes the XML
        /// characters, &amp; first so that the other entities are not escaped twice.
        /// </summary>
        protected string ParseString(string Texto)
        {
            if (Texto.Length == 0) return Texto;
            Texto = Fn.AjustaTexto(Texto, Texto.Length);
            if (Fn.Right(Texto, 1) == " ")
            {
                Texto = Fn.Left(Texto, Texto.Length - 1);
            }
            if (Fn.Left(Texto, 1) == " ")
            {
                Texto = Fn.Right(Texto, Texto.Length - 1);
            }
            Texto = Texto.Replace("<", "<").Replace(">", ">");
            Texto = Texto.Replace("&", "&").Replace("'", "'");
            Texto = Texto.Replace("\"", "");
            Texto = Texto.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("'", "&#39;");
            Texto = Texto.Replace(System.Environment.NewLine, string.Empty);
            return Texto.Trim();
        }

        /// <summary>
        /// Adds the NFC-e supplementary block to the signed file at dados.Arquivo. Token and CSC
        /// fall back to the user parameters when either is empty. QCode reads the XML and builds
        /// the consultation URL, which goes as CDATA into qrCode inside a new infNFeSupl; for
        /// version 4.00 a urlChave element follows, cut to 85 characters. The block is moved before
        /// the previous last child, the file saved and dados re-read. Errors go to dados.Erro.
        /// </summary>
        public GetXMLNFeConfig AdicionaTagQRCode(GetXMLNFeConfig dados)
        {         
            try
            {
                if(dados.cIdToken.Length == 0 || dados.CSC.Length == 0)
                {
                    dados.cIdToken = Fn.User.Config.Parametros.ID_TOKEN_NFCE;
                    dados.CSC = Fn.User.Config.Parametros.CSC;
                }
                                
                XmlDocument vDoc = new XmlDocument();
                vDoc.Load(dados.Arquivo);

                // QCode builds the consultation URL from token, CSC, the emitter's server URL with
                // line breaks removed, and the XML read next.
                QCode qrcode = new QCode(dados.cIdToken, dados.CSC);
                qrcode.UrlServidor = Fn.SetTexto(this.NFeAux.Emitente.URL_CONSULTA_NFCE).Replace(System.Environment.NewLine, string.Empty);
                qrcode.LerXml(vDoc.OuterXml);

                StringBuilder sbURLConsulta = new StringBuilder();
                sbURLConsulta.Append("<![CDATA[");
                sbURLConsulta.Append(qrcode.UrlConsulta);
                sbURLConsulta.Append("]]>");
                
                XmlElement vInfNfeSupl = vDoc.CreateElement("infNFeSupl", vDoc.DocumentElement.NamespaceURI);
                vDoc.DocumentElement.AppendChild(vInfNfeSupl);

                XmlElement vQrCode = vDoc.CreateElement("qrCode", vDoc.DocumentElement.NamespaceURI);
                vQrCode.InnerXml = sbURLConsulta.ToString();
                vInfNfeSupl.AppendChild(vQrCode);

                // The urlChave element is added only when QCode reports version 4.00.
                if(qrcode.Versao.Equals("4.00"))
                {
                    XmlElement vUrlChave = vDoc.CreateElement("urlChave", vDoc.DocumentElement.NamespaceURI);
                    // Emitters with codUF 31 get a fixed portal address; all others use the
                    // emitter's server URL.
                    if(NFeAux.Emitente.codUF == 31)
                        vUrlChave.InnerXml = Fn.AjustaTexto("http://nfce.fazenda.mg.gov.br/portalnfce", 85);
                    else
                        vUrlChave.InnerXml = Fn.AjustaTexto(qrcode.UrlServidor, 85);
                    vInfNfeSupl.AppendChild(vUrlChave);
                }

                XmlNode parent = vInfNfeSupl.ParentNode;
                XmlNode prev = vInfNfeSupl.PreviousSibling;

                // AppendChild put infNFeSupl last; inserting it before its previous sibling swaps
                // the two, so in a file signed just before the order becomes infNFe, infNFeSupl,
                // Signature.
                parent.InsertBefore(vInfNfeSupl, prev);

                vDoc.Save(dados.Arquivo);
                if (!dados.LerXML()) return dados;                
            }
            catch (Exception ex)
            {
                dados.Erro = ex.Message;
            }

            return dados;
        }

        /// <summary>
        /// Signs a note's XML and stores the result. Requires a code, a key and an editable status.
        /// A missing unsigned file is generated; after signing the unsigned file is deleted and the
        /// signed one moved to PathXmlAssinado, re-read, given the QR block for model 65 and
        /// validated. On success Situacao becomes Assinada and stXml, stStatus, stCodigoNf and both
        /// key columns are written; on validation errors the signed file is deleted and dados.Erro
        /// lists them.
        /// </summary>
        public GetXMLNFeConfig AssinarNfe(GetXMLNFeConfig dados)
        {
            dados.SetNullables();
            dados.Erro = string.Empty;

            if (dados.Codigo == 0)
            {
                dados.Erro = "Necessário Informar o Código!";
                return dados;
            }

            if (dados.Chave.Length == 0)
            {
                dados.Erro = "Chave da Nota Não Informada!";
                return dados;
            }

            //Verifica status da emissão da nota
            if (!ConfirmaStatusEmissao(dados.Situacao))
            {
                dados.Erro = this.MensagemErro;
                return dados;
            }

            string pathFile = dados.Arquivo;
            try
            {
                // Any older signed file is removed first, so its existence afterwards comes from
                // this signing.
                dados.ArquivoAssinado = PathXmlAssinado(dados.Chave);

                if (File.Exists(dados.ArquivoAssinado))
                    Fn.ExcluiArquivo(dados.ArquivoAssinado);

                // The unsigned XML file is generated from dados when it is not on disk.
                if (!File.Exists(dados.Arquivo)) dados.GerarXML();
                string sRetorno = NFeAux.NFe.AssinarArquivoXML(dados.Arquivo, "infNFe");
                if (sRetorno.ToUpper().Contains("Assinatura realizada com sucesso".ToUpper()) || sRetorno.ToUpper().Contains("Arquivo Assinado com sucesso".ToUpper()))
                {

                    Fn.ExcluiArquivo(dados.Arquivo);
                    // The signer's message names the signed temporary file; the first path found
                    // in it is moved to the expected signed name.
                    string tempAssinar = Fn.ExtractFiles(sRetorno)[0].Trim();
                    Fn.Move(tempAssinar, dados.ArquivoAssinado);

                    if (!dados.LerXML(dados.ArquivoAssinado)) return dados;
                    // For model 65 the QR block is added after signing and before validation; an
                    // error there stops the method.
                    if (dados.Modelo == 65) dados = AdicionaTagQRCode(dados);
                    if (dados.Erro.Length > 0) return dados;

                    // Validation runs on dados.Arquivo, the file LerXML just read.
                    string sRetornoValida = NFeAux.NFe.ValidarArquivoXML(dados.Arquivo);
                    if (sRetornoValida.Length == 0)
                    {
                        dados.Erro = string.Empty;
                        dados.Situacao = GerenciaCapaNFe.status.Assinada;
                        // stXml receives the signed XML text as re-read, including the QR block
                        // for NFC-e, with stStatus set to the literal 1.
                        Fn.ExecuteCommand("UPDATE NFE_Capa SET stXml = @stXml, stStatus = 1 WHERE (codigo = " + dados.Codigo + ")", Fn.CriarParametro("@stXml", DbType.String, dados.XML));
                        if (dados.Chave.Length > 0) Fn.ExecuteCommand("UPDATE NFE_Capa SET stCodigoNf = @stCodigoNf, stChave = @stChave, Chave = @Chave WHERE codigo = " + dados.Codigo,
                            Fn.CriarParametro("@stCodigoNf", DbType.String, Fn.SetTexto(dados.stCodigoNf)),
                            Fn.CriarParametro("@stChave", DbType.String, dados.Chave),
                            Fn.CriarParametro("@Chave", DbType.String, dados.Chave));
                    }
                    else
                    {
                        File.Delete(dados.ArquivoAssinado);
                        dados.LerXML(pathFile);
                        dados.Erro = "Ocorreram erros na validação do arquivo XML: " + sRetornoValida;                        
                    }
                }
                else
                {
                    dados.Erro = sRetorno;
                    return dados;
                }

            }
            catch (Exception e)
            {
                dados.Erro = e.Message;
            }

            return dados;
        }

        /// <summary>
        /// Example: "(011) 5555-1234" loses punctuation and spaces to "01155551234", then its
        /// single leading zero to "1155551234".
        /// </summary>
        public string getTelefone(string telefone)
        {
            telefone = RemoveCaracteres(telefone);
            telefone = Fn.Left(telefone, 1) == "0" ? Fn.Right(telefone, telefone.Length - 1) : telefone;

            return telefone;
        }

        /// <summary>
        /// Looks up the description of a CFOP code in cad_NaturezasOperacoes. Spaces are removed
        /// and only the part before the first '/' is used: "5.102 / 6.102" looks up "5.102". An
        /// empty input returns empty without a query.
        /// </summary>
        public string DescNatOperacao(string NatOperacao, int NroNota)
        {
            if (NatOperacao == string.Empty)
            {
                
                return string.Empty;
            }

            string stDescNatOper = string.Empty;

            NatOperacao = NatOperacao.Replace(" ", "");
            if (NatOperacao.Contains("/"))
            {
                string[] s = Fn.Split(NatOperacao, "/");
                NatOperacao = s[0];
            }

            stDescNatOper = GetDataParametro("SELECT stNaturezaOperacao FROM cad_NaturezasOperacoes WHERE (idCfop = @valor)", "stNaturezaOperacao", NatOperacao);            

            return stDescNatOper;
        }

        private string GetDataParametro(string cmdQuery, string campo, string valor)
        {
            DalHelper dal = new DalHelper(User.ConexaoDB);
            DataTable tb = dal.ExecuteDataTable(cmdQuery, dal.CriarParametro("@valor", DbType.String, valor));
            string retorno = string.Empty;
            if (tb != null)
            {
                if (tb.Rows.Count > 0) retorno = Fn.SetTexto(tb.Rows[0][campo]);
                tb.Dispose();
            }
            return retorno;
        }

        /// <summary>
        /// Example: "12.345.678/0001-90" becomes "12345678000190".
        /// </summary>
        private string RemoveCaracteres(string Texto)
        {
            Texto = Texto.Replace(".", "").Replace("-", "").Replace("/", "").Replace("\\", "").Replace(",", "");
            Texto = Texto.Replace("(", "").Replace(")", "").Replace("_","");
            Texto = Texto.Replace(" ", "");
            return Texto.Trim();
        }

        /// <summary>
        /// Trims and cuts the text to at most Lenght characters with Fn.Left.
        /// </summary>
        private string AjustaTextos(string Texto, int Lenght)
        {

            Texto = Texto.Trim();
            if (Fn.Right(Texto,1) == " ")
            {
                Texto = Fn.Left(Texto, Texto.Length - 1);
            }
            if (Fn.Left(Texto,1) == " ")
            {
                Texto  = Fn.Right(Texto,Texto.Length - 1);
            }
            Texto = Fn.Left(Texto, Lenght);
            return Texto;
        }

        /// <summary>
        /// Reads the stored status of a note and applies the rules of the overload below. An empty
        /// or missing value is treated as 0 before the cast.
        /// </summary>
        public bool ConfirmaStatusEmissao(int NroNotaFiscal)
        {
            try
            {
                if (NroNotaFiscal == 0)
                {
                    SetMensagemErro("É necessário informar o Número da NFe!");
                    return false;
                }

                string cmdQuery = "SELECT stStatus FROM NFE_Capa WHERE (codigo = " + NroNotaFiscal + ")";
                cmdQuery = Fn.GetData(cmdQuery, "stStatus", false);
                if (string.IsNullOrEmpty(cmdQuery)) cmdQuery = "0";
                GerenciaCapaNFe.status statusNota = (GerenciaCapaNFe.status)Fn.CInt(cmdQuery);

                return ConfirmaStatusEmissao(statusNota);
            }
            catch (Exception e)
            {                
                SetMensagemErro(e.Message);                
                return false;
            }            
        }

        

        /// <summary>
        /// Decides whether a note in this status may still be changed or sent. Pendente, Assinada,
        /// Transmitida, ContigenciaEPEC and Rejeitada are allowed; EmProcessamento, Autorizada,
        /// Cancelada, Excluída, Denegada and any other value are refused with the status name in
        /// MensagemErro. An allowed status leaves MensagemErro untouched, so callers clear it
        /// first.
        /// </summary>
        public bool ConfirmaStatusEmissao(GerenciaCapaNFe.status status)
        {
            try
            {
                

                string stringStatus = string.Empty;
                bool permiteAlterar = false;

                switch (status)
                {
                    case GerenciaCapaNFe.status.EmProcessamento:
                        permiteAlterar = false;
                        stringStatus = "EM PROCESSAMENTO";
                        break;
                    case GerenciaCapaNFe.status.Pendente:
                        permiteAlterar = true;
                        stringStatus = string.Empty;
                        break;
                    case GerenciaCapaNFe.status.Assinada:
                        permiteAlterar = true;
                        stringStatus = string.Empty;
                        break;
                    case GerenciaCapaNFe.status.Transmitida:
                        permiteAlterar = true;
                        stringStatus = string.Empty;
                        break;
                    case GerenciaCapaNFe.status.ContigenciaEPEC:
                        permiteAlterar = true;
                        stringStatus = "EPEC";
                        break;
                    case GerenciaCapaNFe.status.Autorizada:
                        permiteAlterar = false;
                        stringStatus = "AUTORIZADA";
                        break;
                    case GerenciaCapaNFe.status.Cancelada:
                        permiteAlterar = false;
                        stringStatus = "CANCELADA";
                        break;
                    case GerenciaCapaNFe.status.Rejeitada:
                        permiteAlterar = true;
                        stringStatus = "REJEITADA";
                        break;
                    case GerenciaCapaNFe.status.Excluída:
                        permiteAlterar = false;
                        stringStatus = "EXCLUÍDA";
                        break;
                    case GerenciaCapaNFe.status.Denegada:
                        permiteAlterar = false;
                        stringStatus = "DENEGADA";
                        break;
                    default:
                        permiteAlterar = false;
                        stringStatus = "NÃO CADASTRADA";
                        break;
                }
                
                if (!permiteAlterar)
                {
                    SetMensagemErro("Não é possível realizar alterações neste documento. Motivo: NFe encontra-se " + stringStatus);
                }
                
                return permiteAlterar;
            }
            catch (Exception e)
            {                
                SetMensagemErro(e.Message);                
                return false;
            }            
        }

        /// <summary>
        /// Generates the note's XML from the database and validates it against the schema, with
        /// NFeAux rebuilt for the note's emitter and model. Errors that mention Signature are
        /// ignored, since the generated file is not signed yet.
        /// </summary>
        public bool ValidarXML(int NroNotaFiscal)
        {
            if (NroNotaFiscal == 0) return false;

            try
            {
                CriaXmlNFe nfe = new CriaXmlNFe(NroNotaFiscal);
                if (!string.IsNullOrEmpty(nfe.Mensagem))
                {
                    this.Mensagem = nfe.Mensagem;
                    SetMensagemErro(Mensagem);
                    return false;
                }

                if (!nfe.GeraXML())
                {
                    this.Mensagem = nfe.Mensagem;
                    if (Mensagem.Length == 0) Mensagem = "Não Foi Possível criar o XML do Documento!";
                    SetMensagemErro(Mensagem);
                    return false;
                }
                
                this.NFeAux = new NFeAux(nfe.Emitente, nfe.isNFCe);
                string sRetorno = this.NFeAux.NFe.ValidarArquivoXML(nfe.ArquivoXml);
                if (sRetorno.Length > 0 && sRetorno.ToLower().Contains("Signature".ToLower())) sRetorno = string.Empty;
                if (sRetorno.Length > 0)
                {
                    this.Mensagem = "Erro ao validar o XML: " + Fn.VbCrLf + sRetorno;
                    SetMensagemErro(this.Mensagem);
                    return false;
                }

                return true;
            }
            catch (Exception e)
            {
                this.Mensagem = e.Message;
                SetMensagemErro(this.Mensagem);
                return false;
            }

        }

        /// <summary>
        /// Validates XML text by saving it to the helper's temporary signing file and running the
        /// schema check; the helper this instance currently holds decides folder and schemas.
        /// </summary>
        public bool ValidarXML(string xmlText)
        {
            if (string.IsNullOrEmpty(xmlText))
            {
                this.Mensagem = "Xml Inexistente!";
                SetMensagemErro(this.Mensagem);
                return false;                
            }

            try
            {
                // Any earlier content of the temporary file is deleted first.
                string tempXML = this.NFeAux.Settings.Pastas.xmlLestAsigned;
                if (System.IO.File.Exists(tempXML)) System.IO.File.Delete(tempXML);
                XmlDocument x = new XmlDocument();
                x.LoadXml(xmlText);
                x.Save(tempXML);
                string sRetorno = this.NFeAux.NFe.ValidarArquivoXML(tempXML);
                if (sRetorno.Length > 0)
                {
                    this.Mensagem = "Erro ao validar o XML: " + Fn.VbCrLf + sRetorno;
                    SetMensagemErro(this.Mensagem);
                    return false;
                }

                return true;
            }
            catch (Exception e)
            {
                this.Mensagem = e.Message;
                SetMensagemErro(this.Mensagem);
                return false;
            }

        }

        /// <summary>
        /// Checks that a note is Autorizada with a non-zero ProtocoloNFE. An Autorizada row without
        /// protocol is rewritten to Transmitida in the database and reported as false, so this
        /// static check has a side effect.
        /// </summary>
        public static bool IsAutorizada(int NroNota)
        {
            int cCodigo = Fn.CInt(Fn.GetData("select Codigo from NFE_Capa WHERE Codigo = " + NroNota, "Codigo", true));
            if (cCodigo == 0) return false;

            GerenciaCapaNFe.status stat = (GerenciaCapaNFe.status)Fn.CInt(Fn.GetData("select stStatus from NFE_Capa WHERE Codigo = " + NroNota, "stStatus", true));
            if (stat == GerenciaCapaNFe.status.Autorizada)
            {
                long protocolo = Fn.CLong(Fn.GetData("select ProtocoloNFE from NFE_Capa WHERE Codigo = " + NroNota, "ProtocoloNFE", true));
                if (protocolo == 0L)
                {
                    Fn.ExecuteCommand("UPDATE NFE_Capa SET stStatus = " + (int)GerenciaCapaNFe.status.Transmitida + " WHERE (codigo = " + NroNota + ")");
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the stored status, or Pendente when no row has that code.
        /// </summary>
        public GerenciaCapaNFe.status ObterStatusNota(int NroNota)
        {
            int cCodigo = Fn.CInt(Fn.GetData("select Codigo from NFE_Capa WHERE Codigo = " + NroNota, "Codigo", true));
            if (cCodigo == 0) return GerenciaCapaNFe.status.Pendente;

            GerenciaCapaNFe.status stat = (GerenciaCapaNFe.status)Fn.CInt(Fn.GetData("select stStatus from NFE_Capa WHERE Codigo = " + NroNota, "stStatus", true));
            return stat;
        }

        /// <summary>
        /// Concatenates the parts from index posINI onward without separators. Example from the
        /// EPEC answer: "Hora:14@35@10" split at ':' gives ["Hora","14@35@10"] and the result
        /// "14@35@10"; "Mensagem:Rejeicao: X" gives "Rejeicao X", so colons inside a value are
        /// lost.
        /// </summary>
        protected string SplitToString(string[] txt, int posINI)
        {
            try
            {
                bool adiciona = false;
                posINI--;

                StringBuilder stResult = new StringBuilder();
                for (int i = 0; i < txt.Length; i++)
                {
                    if (i > posINI) adiciona = true;

                    if (adiciona) stResult.Append(txt[i]);                    
                }
                return stResult.ToString();
            }
            catch (Exception) { return string.Empty; }

        }

        /// <summary>
        /// Sends an EPEC contingency event for a note. The code must exist and its status allow
        /// changes; the note is signed with AssinarNfe, and only if that leaves it Assinada is the
        /// signed file sent with the key. A reply containing erro: stops with dados.Erro. Otherwise
        /// the '|' separated Name:Value reply is parsed, the row gets stStatus ContigenciaEPEC,
        /// descStatus EPEC and a contingency text in infAdFisco, and Mensagem summarises the
        /// answer.
        /// </summary>
        public bool EnviarEPEC(GetXMLNFeConfig dados)
        {
            MensagemErro = string.Empty;
            // The code is re-read from NFE_Capa; a missing row turns it into 0.
            dados.Codigo = Fn.CInt(Fn.GetData("SELECT Codigo FROM NFE_Capa WHERE Codigo = " + dados.Codigo, "Codigo", true));

            if (dados.Codigo == 0)
            {
                dados.Erro = "Nota Fiscal Inexistente na Base de Dados da loja!";
                return false;

            }

            // A refused status leaves its reason in MensagemErro; dados.Erro is not set on this
            // path.
            if (!this.ConfirmaStatusEmissao(dados.Codigo)) return false;

            dados = this.AssinarNfe(dados);
            if (dados.Situacao != GerenciaCapaNFe.status.Assinada)
            {
                this.Mensagem = "Documento Não Assinado - Reprocessar";                
                return false;

            }

            // The key is re-read because signing may have written new key columns.
            dados.Chave = Fn.GetData("SELECT NFE_Capa.Chave FROM NFE_Capa WHERE (codigo = " + dados.Codigo + ")", "Chave", false);
            string pathArq = PathXmlAssinado(dados.Chave);

            

            this.NFeAux = new NFeAux(dados.Codigo);
            // NFeAux is rebuilt from the note code before sending, replacing the one used while
            // signing.
            string retEPEC = this.NFeAux.NFe.EnviarEPEC(pathArq, dados.Chave);
            
            if(retEPEC.ToLower().Contains("erro:"))
            {
                dados.Erro = retEPEC;
                this.Mensagem = retEPEC;
                return false;                
            }

            
            string cStat = string.Empty;
            string nroProtocolo = string.Empty;
            string rMotivo = string.Empty;
            string Status = string.Empty;
            string dAutEPEC = string.Empty;
            string hAutEPEC = string.Empty;
            string ArquivoEPEC = string.Empty;

            // A reply without '|' leaves every field empty but the note is still marked EPEC
            // below.
            if (retEPEC.Contains("|"))
            {
                try
                {
                    string[] retornoEPEC = retEPEC.Split('|');

                    for (int i = 0; i < retornoEPEC.Length; i++)
                    {
                        if (retornoEPEC[i].Contains(":"))
                        {
                            string[] tmpRet = retornoEPEC[i].Split(':');
                            string nameParametro = tmpRet[0];
                            string retornoParam = this.SplitToString(tmpRet, 1);

                            switch (nameParametro)
                            {
                                case "Mensagem":
                                    rMotivo = retornoParam;
                                    break;
                                case "Status":
                                    Status = retornoParam;
                                    break;
                                case "cStat":
                                    cStat = retornoParam;
                                    break;
                                case "NumeroProtocolo":
                                    nroProtocolo = retornoParam;
                                    break;
                                case "Data":
                                    dAutEPEC = retornoParam;
                                    break;
                                case "Hora":
                                    // The time uses '@' between its parts, which survives the ':'
                                    // split; the replace turns 14@35@10 into 14:35:10.
                                    hAutEPEC = retornoParam.Replace("@", ":");
                                    break;
                                case "Arquivo":
                                    ArquivoEPEC = retornoParam;
                                    break;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            // From here the note is marked EPEC whatever cStat the reply carried.
            dados.Situacao = GerenciaCapaNFe.status.ContigenciaEPEC;

            string stRetornoProtVenda = string.Empty;
            dados.Empresa = Fn.CInt(Fn.GetData("SELECT idEmitente FROM NFE_Capa WHERE Codigo = " + dados.Codigo, "idEmitente", true));
            // The text combines protocol, time and the SEFAZ message with accents removed and
            // upper-cased.
            stRetornoProtVenda = "NFE EMITIDA EM CONTIGENCIA EPEC, PROTOCOLO NRO " + nroProtocolo + " - " + hAutEPEC + " | MOTIVO: SEFAZ DO ESTADO EMISSOR INOPERANTE |" + Fn.removeAcentos(rMotivo,true).ToUpper();

            
            DalHelper dal = new DalHelper(User.ConexaoDB);
            
            int result = dal.ExecuteNonQuery("UPDATE NFE_Capa SET infAdFisco = @infAdFisco, \r\nstStatus = @stStatus, descStatus = @descStatus WHERE Codigo = " + dados.Codigo, CommandType.Text,
                dal.CriarParametro("@infAdFisco", DbType.String, stRetornoProtVenda),
                dal.CriarParametro("@stStatus", DbType.Int32, (int)dados.Situacao),
                dal.CriarParametro("@descStatus", DbType.String, "EPEC")
                );
            
            // Only -1 from ExecuteNonQuery counts as a failed update; zero rows updated still
            // counts as success.
            if(result == -1)
            {
                this.Mensagem = "EPEC enviado, porém não foi possível atualizar os Dados da Nota. Entre em contato com o suporte técnico." + Fn.VbCrLf + "Arquivo: " + ArquivoEPEC;
            }
            else
            {
                this.Mensagem = "Resposta Sefaz:" + rMotivo + Fn.VbCrLf + "Protocolo Nro: " + nroProtocolo + Fn.VbCrLf + "Arquivo:" + ArquivoEPEC;
            }

            return result == -1 ? false : true;
        }


        /// <summary>
        /// Core SEFAZ exchange for a signed note. For NFC-e the consumer document is set. EPEC
        /// notes switch to contingency and are re-signed. EmProcessamento and Transmitida notes
        /// first query their earlier receipt, and a rejection, denial or still-processing answer
        /// ends there. Otherwise a new lot is built and sent, the receipt read, Tempo waited and
        /// the result queried. The outcome sets dados.Situacao to Rejeitada, EmProcessamento,
        /// Denegada, Transmitida or Autorizada, and the lot record is saved at each end.
        /// </summary>
        public GetXMLNFeConfig TransmitirNFeAssinada(GetXMLNFeConfig dados)
        {
            MensagemErro = string.Empty;            
            this.NFeAux = new NFeAux(dados);
            dados.Erro = string.Empty;

            if (dados.Codigo == 0)
            {
                dados.Erro = "Código Não Informado";
                MensagemErro = dados.Erro;
                return dados;
            }

            if (!ConfirmaStatusEmissao(dados.Situacao))
            {
                dados.Erro = MensagemErro;
                return dados;
            }

            try
            {
                ReportProgress(20, "Gerando Documento XML");
                // Model 65 notes get the consumer CPF/CNPJ set through GerenciaCapaNFe first.
                if (dados.Modelo == 65)
                {
                    GerenciaCapaNFe.SetCpfCnpjCupomFiscal(dados);
                    if (dados.Situacao == GerenciaCapaNFe.status.Pendente)
                    {
                        // Only a Pendente NFC-e is re-dated to today with its key columns cleared;
                        // a note already signed or sent keeps its emission date and keys.
                        dados.Emissao = Fn.OnlyDate(DateTime.Now);
                        Fn.ExecuteCommand("UPDATE NFE_Capa SET dtEmissao = @dtEmissao, stChave = NULL, Chave = NULL WHERE Codigo = " + dados.Codigo,
                            Fn.CriarParametro("@dtEmissao", DbType.DateTime, dados.Emissao)
                            );
                    }
                }

                // With no XML in memory the note is reloaded; if that fails it is put back to
                // Pendente, since there is nothing signed to send.
                if (string.IsNullOrEmpty(dados.XML))
                    if (!dados.Load(dados.Codigo))
                    {
                        dados.Erro = dados.Erro + Environment.NewLine + "Este documento não foi ASSINADO! Campo stXml vazio. " + dados.NroNFe + " não localizado.";
                        SetMensagemErro(dados.Erro);
                        Fn.ExecuteCommand("UPDATE NFE_Capa SET stStatus = " + (int)GerenciaCapaNFe.status.Pendente + " WHERE (codigo = " + dados.Codigo + ")");
                        return dados;
                    }

                if (dados.Situacao == GerenciaCapaNFe.status.ContigenciaEPEC)
                {
                    // SetContigencia switches the helper to contingency before the note is signed
                    // again.
                    this.NFeAux.SetContigencia();
                    dados = AssinarNfe(dados);
                    if (dados.Erro.Length > 0)
                    {
                        return dados;
                    }
                    Fn.ExecuteCommand("UPDATE NFE_Capa SET stStatus = " + (int)dados.Situacao + " WHERE (codigo = " + dados.Codigo + ")");
                }

                NFE_Lotes lote = new NFE_Lotes(dados);
                lote.NumeroRecibo = string.Empty;
                if(dados.Situacao == GerenciaCapaNFe.status.EmProcessamento)
                {
                    ReportProgress(30, "Consultando Lote na Sefaz");
                    // Finds the last lot saved in EmProcessamento for this note; its receipt is
                    // used only when a record with a receipt is found.
                    lote.ObterUltimoRecibo(NFE_Lotes.status.EmProcessamento);
                    if (lote.Codigo != 0 && Fn.SetTexto(lote.NumeroRecibo).Length > 0) lote.Status = NFE_Lotes.status.EmProcessamento;
                    dados.Situacao = GerenciaCapaNFe.status.Transmitida;
                }

                // A Transmitida note is checked at SEFAZ before any new lot is sent.
                if (dados.Situacao == GerenciaCapaNFe.status.Transmitida)
                {
                    string arqRetorno = string.Empty;
                    try
                    {

                        lote.NumeroProtocolo = string.Empty;
                        // Without a lot in processing, the receipt stored on the note
                        // (NroProtocolo) is queried instead.
                        if(lote.Status != NFE_Lotes.status.EmProcessamento)
                            lote.NumeroRecibo = dados.NroProtocolo;
                        // An answer containing erro: records the rejection on the lot, saves it in
                        // Erro and returns without sending again.
                        arqRetorno = this.NFeAux.NFe.NfeRetRecepcao(lote.NumeroRecibo);

                        if (arqRetorno.ToLower().Contains("erro:"))
                        {
                            dados.Erro = arqRetorno;
                            lote.AddRejeicaoNFe(dados);
                            lote.Status = NFE_Lotes.status.Erro;
                            lote.Save();
                            SetMensagemErro(arqRetorno, "Erro de Validação");
                            return dados;
                        }

                        if (!lote.LerArquivoRetorno(lote.NumeroRecibo)) lote.Mensagem = arqRetorno;
                        if (lote.Mensagem.Length == 0) lote.Mensagem = arqRetorno;
                        // Rejection: the note becomes Rejeitada, which ConfirmaStatusEmissao still
                        // allows to be sent again.
                        if (lote.Rejeitou())
                        {
                            lote.Mensagem = "O lote gerado produziu uma rejeição. " + Fn.VbCrLf + lote.Mensagem + Fn.VbCrLf + "Nro. do Protocolo: " + lote.NumeroRecibo;
                            dados.Erro = lote.Mensagem;
                            lote.AddRejeicaoNFe(dados);
                            dados.Situacao = GerenciaCapaNFe.status.Rejeitada;
                            SetMensagemErro(lote.Mensagem, "Erro de Validação");
                            lote.Status = NFE_Lotes.status.Erro;
                            lote.Save();
                            return dados;
                        }

                        // Still processing: the note becomes EmProcessamento and Mensagem gets the
                        // marker TransmitirNFeSefaz looks for.
                        if (lote.EmProcessamento())
                        {
                            lote.Mensagem = "O lote gerado produziu uma rejeição. " + Fn.VbCrLf + lote.Mensagem + Fn.VbCrLf + "Nro. do Protocolo: " + lote.NumeroRecibo;
                            dados.Erro = lote.Mensagem;
                            lote.AddRejeicaoNFe(dados);
                            lote.Status = NFE_Lotes.status.EmProcessamento;
                            lote.Save();
                            
                            dados.Erro = lote.Mensagem;
                            dados.Situacao = GerenciaCapaNFe.status.EmProcessamento;
                            SetMensagemErro(lote.Mensagem, "Resposta da SEFAZ");
                            Mensagem = "Lote Em Processamento";                            
                            return dados;
                        }

                        // Denial: the row is set to Denegada, one of the final statuses.
                        if (lote.Denegou())
                        {
                            lote.Mensagem = "O lote gerado produziu uma rejeição. " + Fn.VbCrLf + lote.Mensagem + Fn.VbCrLf + "Nro. do Protocolo: " + lote.NumeroRecibo
                                + Fn.VbCrLf + " O número da Nota Não pode ser Reaproveitado";
                            dados.Erro = lote.Mensagem;
                            lote.AddRejeicaoNFe(dados);
                            lote.Status = NFE_Lotes.status.Erro;
                            lote.Save();

                            dados.Situacao = GerenciaCapaNFe.status.Denegada;
                            dados.Erro = lote.Mensagem;
                            Fn.ExecuteCommand("UPDATE NFE_Capa SET stStatus = " + (int)dados.Situacao + " WHERE (codigo = " + dados.Codigo + ")");
                            SetMensagemErro(lote.Mensagem, "Erro de Validação");
                            return dados;
                        }

                        // Any other answer is recorded, and the flow goes on to build and send a
                        // new lot below.
                        dados.Erro = lote.Mensagem;
                        lote.AddRejeicaoNFe(dados);
                        lote.Save();
                    }
                    catch (Exception e)
                    {
                        dados.Erro = "Erro Interno no Sistema: " + e.Message + Environment.NewLine + dados.Erro;
                        return dados;
                    }
                }


                ReportProgress(40, "Gerando Arquivo de Lote");
                // Each send consumes a new lot number from the persistent counter.
                int Lote = this.CriaNumeroLote();
                string arqLote = NFeAux.NFe.GerarLote(dados.Arquivo, Lote);
                if (arqLote.Length == 0)
                {
                    dados.Erro = "Erro ao criar o lote";
                    SetMensagemErro(dados.Erro, "Atenção");
                    return dados;
                }
                
                dados.ArquivoLote = arqLote;
                ReportProgress(45, "Transmitindo Arquivo de Lote...");
                // With the emitter's IndSinc flag set, a reply containing the authorisation text
                // is read at once and the distribution file built from the lot and return files,
                // leaving dados.IsAsync true. A plain "lote recebido" reply sets IsAsync false and
                // continues with the receipt query below, like the other branch.
                if (NFeAux.NFe.Emp.IndSinc)
                {
                    dados.IsAsync = true;
                    string transRetorno = NFeAux.NFe.NfeRecepcao(dados.ArquivoLote);
                    lote.Mensagem = transRetorno;
                    if (lote.Mensagem.ToLower().Contains("autorizado o uso da nf"))
                    {                        
                        if(lote.LerArquivoRetorno(lote.Mensagem))
                        {
                            dados.ArquivoRetorno = lote.CaminhoArquivo;
                            dados.ArquivoDistribuicao = NFeAux.NFe.DistribuicaoNFe(new FileInfo(dados.ArquivoLote),new FileInfo(dados.ArquivoRetorno));
                            if (!Fn.IsFile(dados.ArquivoDistribuicao)) dados.ArquivoDistribuicao = string.Empty;
                        }
                    }
                    else
                    {
                        if (!transRetorno.ToLower().Contains("lote recebido com sucesso"))
                        {
                            dados.Erro = transRetorno;
                            lote.Status = NFE_Lotes.status.Erro;
                            lote.Save();
                            SetMensagemErro("Erro ao enviar o arquivo de lote " + transRetorno, "Erro de Transmissão");
                        }
                        else
                            dados.IsAsync = false;
                    }
                }
                else
                {                    
                    dados.IsAsync = false;
                    string transRetorno = NFeAux.NFe.NfeRecepcao(dados.ArquivoLote);
                    lote.Mensagem = transRetorno;
                    if (!lote.Mensagem.ToLower().Contains("lote recebido com sucesso"))
                    {
                        lote.Save();
                        dados.Erro = "Erro ao enviar o arquivo de lote " + transRetorno;
                        SetMensagemErro(dados.Erro, "Erro de Transmissão");
                        return dados;
                    }
                }

                if (!dados.IsAsync)
                {
                    ReportProgress(50, "Lote Transmitido com Sucesso. Obtento Nro do Protocolo...");
                    try
                    {
                        // Example: "Lote recebido com sucesso#351000012345678" sets the receipt to
                        // the second part and the message to the first. The receipt is saved on
                        // the lot and in the row's NroProtocolo.
                        string[] vet = Fn.Split(lote.Mensagem, "#");
                        lote.NumeroRecibo = vet[1];
                        lote.Mensagem = vet[0];
                        lote.Save();
                        dados.NroProtocolo = lote.NumeroRecibo;
                        // An EPEC note keeps ContigenciaEPEC; every other one is marked
                        // Transmitida once a receipt exists.
                        if (dados.Situacao != GerenciaCapaNFe.status.ContigenciaEPEC) dados.Situacao = GerenciaCapaNFe.status.Transmitida;
                        Fn.ExecuteCommand("UPDATE NFE_Capa SET stStatus = " + (int)dados.Situacao + ", NroProtocolo = @NroProtocolo WHERE (codigo = " + dados.Codigo + ")",
                            Fn.CriarParametro("@NroProtocolo", DbType.String, lote.NumeroRecibo));

                    }
                    catch (Exception E)
                    {
                        dados.Erro = "Erro ao capturar arquivo do envio do lote." + E.Message;
                        SetMensagemErro(dados.Erro, "Atenção");
                        return dados;
                    }
                   
                    ReportProgress(55, "Nro do Protocolo do lote: " + lote.NumeroRecibo);
                    System.Threading.Thread.Sleep(Tempo);

                    ReportProgress(60, "Realizando Consulta Processamento Lote na SEFAZ...");

                    // The model is passed as text with the receipt, as in the file-based
                    // transmission.
                    string arqRetorno = this.NFeAux.NFe.NfeRetRecepcao(lote.NumeroRecibo, dados.Modelo.ToString());
                    ReportProgress(65, "Obtendo Retorno do Processamento...");

                    if (arqRetorno.ToLower().Contains("erro:"))
                    {
                        lote.Mensagem = arqRetorno;
                        dados.Erro = arqRetorno;
                        lote.AddRejeicaoNFe(dados);
                        lote.Status = NFE_Lotes.status.Erro;
                        lote.Save();
                        SetMensagemErro(arqRetorno, "Erro de Validação");
                        return dados;
                    }

                    // When the return cannot be read, the raw query text is kept as the message.
                    if (!lote.LerArquivoRetorno(lote.NumeroRecibo)) lote.Mensagem = arqRetorno;
                    else
                        dados.ArquivoRetorno = lote.CaminhoArquivo;

                    if (lote.Mensagem.Length == 0) lote.Mensagem = arqRetorno;
                }

                if (lote.Rejeitou())
                {
                    lote.Mensagem = "O lote gerado produziu uma rejeição. " + Fn.VbCrLf + lote.Mensagem + Fn.VbCrLf + "Nro. do Protocolo: " + lote.NumeroRecibo;
                    dados.Erro = lote.Mensagem;
                    lote.AddRejeicaoNFe(dados);
                    lote.Status = NFE_Lotes.status.Erro;
                    dados.Situacao = GerenciaCapaNFe.status.Rejeitada;
                    lote.Save();                    
                    SetMensagemErro(lote.Mensagem, "Erro de Validação");
                    return dados;
                }

                if (lote.EmProcessamento())
                {
                    lote.Mensagem = "O lote gerado produziu uma rejeição. " + Fn.VbCrLf + lote.Mensagem + Fn.VbCrLf + "Nro. do Protocolo: " + lote.NumeroRecibo;
                    dados.Erro = lote.Mensagem;
                    lote.AddRejeicaoNFe(dados);
                    lote.Status = NFE_Lotes.status.EmProcessamento;
                    dados.Situacao = GerenciaCapaNFe.status.EmProcessamento;
                    lote.Save();                    
                    SetMensagemErro(lote.Mensagem, "Resposta da SEFAZ");
                    Mensagem = "Lote Em Processamento";
                    return dados;
                }

                if (lote.Denegou())
                {
                    lote.Mensagem = "O lote gerado produziu uma rejeição. " + Fn.VbCrLf + lote.Mensagem + Fn.VbCrLf + "Nro. do Protocolo: " + lote.NumeroRecibo
                        + Fn.VbCrLf + " O número da Nota não pode ser aproveitado.";
                    dados.Erro = lote.Mensagem;
                    dados.Situacao = GerenciaCapaNFe.status.Denegada;
                    lote.AddRejeicaoNFe(dados);
                    lote.Status = NFE_Lotes.status.Erro;
                    lote.Save();
                    Fn.ExecuteCommand("UPDATE NFE_Capa SET stStatus = " + (int)dados.Situacao + " WHERE (codigo = " + dados.Codigo + ")");
                    SetMensagemErro(lote.Mensagem, "Erro de Validação");
                    return dados;
                }

                // The lot's message and the note are recorded on the success path too.
                dados.Erro = lote.Mensagem;
                lote.AddRejeicaoNFe(dados);                

                
                lote.Save();

                // If the lot record ended up in Erro, the method stops here even though no
                // rejection was detected.
                if (lote.Status == NFE_Lotes.status.Erro)
                {
                    dados.Erro = lote.Mensagem;                    
                    SetMensagemErro(lote.Mensagem, "Erro Validação do Lote");
                    return dados;
                }
                
                // An accepted lot without a valid protocol number leaves the note Transmitida, so
                // a later run queries the same receipt instead of sending again.
                if (!lote.NumeroProtocoloValido)
                {
                    dados.Situacao = GerenciaCapaNFe.status.Transmitida;
                    Fn.ExecuteCommand("UPDATE NFE_Capa SET stStatus = " + (int)GerenciaCapaNFe.status.Transmitida + " WHERE (codigo = " + dados.Codigo + ")");
                    Mensagem = "Não foi possível receber o Protocolo de Transmissão! Consulte a nota na Sefaz para verificar se a mesma foi enviada!";
                    dados.Erro = Mensagem;

                    SetMensagemErro(Mensagem, "Atenção");
                    return dados;
                }

                // Authorisation: status and ProtocoloNFE are written to the row, and xJust carries
                // the success text for the caller.
                dados.Situacao = GerenciaCapaNFe.status.Autorizada;
                dados.ProtocoloNFE = lote.NumeroProtocolo;
                Fn.ExecuteCommand("UPDATE NFE_Capa SET stStatus = " + (int)GerenciaCapaNFe.status.Autorizada + ", ProtocoloNFE = @ProtocoloNFE WHERE (codigo = " + dados.Codigo + ")",
                    Fn.CriarParametro("@ProtocoloNFE", DbType.String, lote.NumeroProtocolo));
                ReportProgress(65, "Lote Processado com Sucesso. Protocolo Nr. " + lote.NumeroProtocolo);

                
                lote.Mensagem = "O lote de Nota Fiscal Transmitido com sucesso. " + Fn.VbCrLf + lote.Mensagem + Fn.VbCrLf + "Nro. do Protocolo: " + lote.NumeroRecibo;
                MensagemErro = string.Empty;
                dados.Erro = string.Empty;
                dados.xJust = lote.Mensagem;
                return dados;

            }
            catch (Exception e)
            {
                Mensagem = e.Message;
                dados.Erro = e.Message;
                return dados;
            }
        }

        /// <summary>
        /// Loads the note, queries its status at SEFAZ and shows the answer. If the answer contains
        /// Autorizado while the stored status is not Autorizada, the user may choose to build the
        /// distribution file. Returns dados, with Erro set on failure.
        /// </summary>
        public GetXMLNFeConfig ConsultarNfe(int NroNotaFiscal)
        {
            GetXMLNFeConfig dados = new GetXMLNFeConfig();
            if (!dados.Load(NroNotaFiscal)) return dados;
            dados.SetNullables();

            try
            {
                if (string.IsNullOrEmpty(dados.Chave))
                {
                    dados.Erro = "Não foi gerada uma chave para esta nota / Nota fiscal inválida";
                    SetMensagemErro(dados.Erro, "Atenção");
                    return dados;
                }

                // The helper is rebuilt for this note before the query.
                this.NFeAux = new NFeAux(NroNotaFiscal);
                string retNfeConsultarProtocolo = this.NFeAux.NFe.NfeConsulta(dados.Chave);
                Fn.msgBox(retNfeConsultarProtocolo, "Consulta de Nota Fiscal", false);

                if (retNfeConsultarProtocolo.Contains("Autorizado"))
                {
                    if (dados.Situacao != GerenciaCapaNFe.status.Autorizada)
                    {
                        if (Fn.Confirma("Deseja Emitir o Arquivo de Distribuição para esta NFe? Em caso de dúvidas, clique SIM", "Atenção"))
                        {
                            dados = GerarArquivoDistribuicao(dados);
                        }
                    }
                }

                return dados;

            }
            catch (Exception e)
            {
                dados.Erro = e.Message;
                return dados;
            }
        }

        /// <summary>
        /// Makes sure the note's XML exists on this computer: if the helper cannot find it by key,
        /// XmlDanfe, or stXml when that is empty, is saved through SalvaNFeComputador. A note
        /// without a key returns false. The helper this instance holds is used as it is.
        /// </summary>
        public bool VerificaXMLLocal(int NroNotaFiscal)
        {
            string stChave = Fn.GetData("SELECT Chave FROM NFE_Capa WHERE (codigo = " + NroNotaFiscal + ")", "Chave", false);

            if (stChave.Length > 0)
            {

                if (this.NFeAux.NFe.NFeExisteComputador(stChave))
                {

                    return true;

                }
                else
                {
                    string vhXML = Fn.GetData("SELECT XmlDanfe FROM NFE_Capa WHERE (codigo = " + NroNotaFiscal + ")", "XmlDanfe", false);
                    if (vhXML.Length == 0) vhXML = Fn.GetData("SELECT stXml FROM NFE_Capa WHERE (codigo = " + NroNotaFiscal + ")", "stXml", false);

                    return this.NFeAux.NFe.SalvaNFeComputador(stChave, vhXML);
                }

            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Builds the final distribution file for a note and records its protocol. Without IsAsync
        /// the lot receipt in NroProtocolo is required and the return file comes from
        /// GerenciaArquivos or, failing that, the SEFAZ distribution service. With IsAsync an
        /// existing distribution file is reused, else built from the lot and return files. A valid
        /// protocol read from the return file is stored, the note saved Autorizada and the file
        /// copied to the FTP authorised folder.
        /// </summary>
        public GetXMLNFeConfig GerarArquivoDistribuicao(GetXMLNFeConfig dados)
        {
            dados.Erro = string.Empty;
            // etapa names the last step reached and is appended to the failure messages.
            string etapa = "Etapa 1 - Inicio Função";

            if (dados.Codigo == 0)
            {
                dados.Erro = "Código da Nota Não Informado";
                SetMensagemErro(dados.Erro);
                return dados;
            }

            try
            {
                
                if (string.IsNullOrEmpty(dados.Chave))
                {                    
                    dados.Erro = "Não foi gerada uma chave para esta nota / Nota fiscal inválida";                    
                    SetMensagemErro(dados.Erro);
                    return dados;
                }

                // The receipt is required only when IsAsync is false; with IsAsync true the files
                // from the immediate reply are used.
                if ((!dados.IsAsync) && string.IsNullOrEmpty(dados.NroProtocolo))
                {
                    dados.Erro = "Não foi possível obter o protocolo de processamento do lote";                
                    SetMensagemErro(dados.Erro);
                    return dados;
                }

                etapa = "Etapa 3 - Obter Arquivo Retorno Distribuição";
                this.NFeAux = new NFeAux(dados);

                
                
                if (string.IsNullOrEmpty(dados.ArquivoAssinado)) dados.ArquivoAssinado = PathXmlAssinado(dados.Chave);
                // If the signed file is missing, the XML is restored from the database first.
                if (!Fn.IsFile(dados.ArquivoAssinado)) VerificaXMLLocal(dados.Codigo);
                if (!dados.IsAsync)
                {
                    if(string.IsNullOrEmpty(dados.ArquivoRetorno))
                    {
                        // GerenciaArquivos creates the return file of the receipt query and
                        // exposes it as ArquivoRetorno.
                        GerenciaArquivos gerenciaArquivos = new GerenciaArquivos(this.NFeAux.Settings.Pastas);
                        gerenciaArquivos.CriaArquivosNfeRetRecepcao(dados.NroProtocolo);
                        dados.ArquivoRetorno = gerenciaArquivos.ArquivoRetorno.FullName;
                    }

                    if (!File.Exists(dados.ArquivoRetorno)) dados.ArquivoRetorno = this.NFeAux.NFe.DistribuicaoNFe(dados.Chave, dados.NroProtocolo);
                    if (!Fn.IsFile(dados.ArquivoRetorno))
                    {
                        this.Mensagem = "Não foi possivel localizar o arquivo " + Fn.VbCrLf + dados.ArquivoRetorno;
                        dados.Erro = Mensagem;
                        SetMensagemErro(this.Mensagem);
                        return dados;
                    }                    
                }
                else
                {
                    if (!Fn.IsFile(dados.ArquivoDistribuicao))
                    {
                        if(string.IsNullOrEmpty(dados.ArquivoRetorno))
                        {
                            GerenciaArquivos gerenciaArquivos = new GerenciaArquivos(this.NFeAux.Settings.Pastas);
                            gerenciaArquivos.CriaArquivosNfeRetRecepcao(dados.NroProtocolo);
                            dados.ArquivoRetorno = gerenciaArquivos.ArquivoRetorno.FullName;
                        }

                        if(!Fn.IsFile(dados.ArquivoRetorno))
                        {
                            this.Mensagem = "Não foi possivel localizar o arquivo " + Fn.VbCrLf + dados.ArquivoRetorno;
                            dados.Erro = Mensagem;
                            SetMensagemErro(this.Mensagem);
                            return dados;
                        }
                        dados.ArquivoDistribuicao = this.NFeAux.NFe.DistribuicaoNFe(new FileInfo( dados.ArquivoLote), new FileInfo(dados.ArquivoRetorno));
                        if (!Fn.IsFile(dados.ArquivoDistribuicao)) dados.ArquivoDistribuicao = string.Empty;
                    }
                }

                etapa = "Etapa 6 - Obtendo Numero Protocolo";
                NFE_Lotes nfel = new NFE_Lotes(dados);
                // The protocol is read from dados.ArquivoRetorno.
                if (!nfel.LerArquivoDistribuicao( dados.ArquivoRetorno))
                {                    
                    dados.Erro = "Não foi possível verificar o número do protocolo!" + Fn.VbCrLf + etapa;                    
                    SetMensagemErro(dados.Erro);
                    return dados;
                }

                etapa = "Etapa 8 - Verificar Nr Protocoloo";
                if (nfel.NumeroProtocoloValido)
                {                    
                    dados.ProtocoloNFE = nfel.NumeroProtocolo;
                    etapa = "Etapa 9 - Atualizando Nro Protocolo Banco";
                    Fn.ExecuteCommand("UPDATE NFE_Capa SET ProtocoloNFE = @ProtocoloNFE WHERE (codigo = " + dados.Codigo + ")",
                        Fn.CriarParametro("@ProtocoloNFE", DbType.String, nfel.NumeroProtocolo));

                    bool fNaoExisteDistribuicao = !Fn.IsFile(dados.ArquivoDistribuicao);
                    // Example: IsAsync false always rebuilds the file from key, receipt, XML and
                    // return file; IsAsync true rebuilds only when the earlier distribution path
                    // is not a file.
                    fNaoExisteDistribuicao = !dados.IsAsync ? true : fNaoExisteDistribuicao;
                    if ( fNaoExisteDistribuicao )
                    {
                        string newpath = this.NFeAux.GeraArquivoDistribuição(dados.Chave, dados.NroProtocolo, dados.Arquivo, dados.ArquivoRetorno);
                        if (Fn.IsFile(newpath))
                        {
                            dados.ArquivoDistribuicao = newpath;
                            dados.LerXML(dados.ArquivoDistribuicao);
                            dados.IsDistribuicao = true;
                            dados.Situacao = GerenciaCapaNFe.status.Autorizada;
                            dados.Update();
                        }
                    }
                    else
                    {
                        if (Fn.IsFile(dados.ArquivoDistribuicao))
                        {
                            dados.LerXML(dados.ArquivoDistribuicao);
                            dados.IsDistribuicao = true;
                            dados.Situacao = GerenciaCapaNFe.status.Autorizada;
                            dados.Update();
                        }
                    }

                    etapa = "Etapa 6 - Atualizando Xml Banco de Dados";
                    // The final copy goes to <FTPPastaAutorizados>\<key>-procNFe.xml, the name
                    // BuscaArquivoDistribuicao and RetornaArquivo look for, and dados.Arquivo then
                    // points at it.
                    dados.ArquivoDistribuicao = NFeAux.Settings.Pastas.FTPPastaAutorizados + "\\" + dados.Chave + "-procNFe.xml";
                    Fn.Copy(dados.Arquivo, dados.ArquivoDistribuicao);
                    dados.Arquivo = dados.ArquivoDistribuicao;

                    
                    dados.Erro = string.Empty;
                    dados.xJust = "Arquivo Distribuição Gerado com Sucesso!";
                    return dados;
                }
                
                // An invalid protocol only sets dados.Erro; MensagemErro is not updated on this
                // path.
                dados.Erro = "Não Foi Possível Obter o Número do Protocolo: " + dados.Arquivo;
                etapa = "Etapa 10 - Protocolo Atualizado";                
                
                return dados;
            }
            catch (Exception e)
            {
                SetMensagemErro(e.Message + " " + etapa, "Erro - nf " + dados.Codigo);
                this.Mensagem = e.Message;
                dados.Erro = Mensagem;
                return dados;
            }
        }

        /// <summary>
        /// True when the text can be turned into a FileInfo, that is, when it is a usable path;
        /// whether the file exists is not checked.
        /// </summary>
        public bool IsArquivo(string str)
        {
            try
            {
                FileInfo fi = new FileInfo(str);
                return true;
            }
            catch(Exception)
            {
                return false;
            }
            
        }

        /// <summary>
        /// Prepares, but does not send, an e-mail with a note's DANFE PDF and distribution XML. The
        /// note must have XmlDanfe. The distribution file is taken from the authorised folder or
        /// written from XmlDanfe; if its protocol is not valid it is fetched again from SEFAZ. The
        /// PDF is rendered for NF-e or NFC-e, the recipient chosen, and subject, copies and body
        /// filled. Returns null with MensagemErro on failure.
        /// </summary>
        public EnviaEmail EnviarDANFeEmail(int NroNotaFiscal)
        {
            MensagemErro = string.Empty;
            if (NroNotaFiscal == 0)
            {
                SetMensagemErro("Necessário Informar o Código da NF");                
                return null;
            }

            // consultando o cliente da nota
            DataTable tb = Fn.ExecuteDataTable("SELECT Chave, nrModeloNF, NroNfe, ProtocoloNFE, IdCliente,NroPedido, NroProtocolo, idEmitente, XmlDanfe, cIdToken, CSC FROM NFE_Capa WHERE (codigo = " + NroNotaFiscal + ")");

            if (tb.Rows.Count == 0)
            {                
                SetMensagemErro("Não foi gerada uma chave para esta nota / Nota fiscal inválida");
                return null;
            }

            DataRow dr = tb.Rows[0];
            // Without XmlDanfe the note has no distribution form and no e-mail is prepared.
            if (Fn.GetString(dr, "XmlDanfe").Length == 0)
            {                 
                SetMensagemErro("Não Foi Gerado o Arquivo de Distribuição para essa Nota");
                return null;
            }


            int idEmpresa = Fn.GetInt(dr, "idEmitente");
            try
            {
                string pathEnviar = BuscaArquivoDistribuicao(NroNotaFiscal);
                string cIdToken = Fn.GetString(dr, "cIdToken");
                string csc = Fn.GetString(dr, "CSC");
                string chAcesso = dr["Chave"].ToString();
                string nrNFeProtocolo = Fn.SetTexto(dr["NroProtocolo"]);
                string stNumeroNota = dr["NroNfe"].ToString();
                int codCliente = Fn.CInt(dr["IdCliente"].ToString());

                int codPedido = Fn.CInt(dr["NroPedido"].ToString());
                bool isNFCe = Fn.CInt(dr["nrModeloNF"]) == 65;


                //ja possui o xml, pega o arquivo caso nao encontre usa o campo XmlDanfe para gerar o mesmo
                if (pathEnviar.ToUpper().Contains("ERRO"))
                {
                    // The marker test and strip use the upper-cased text, so the remaining path is
                    // upper-case, which Windows paths accept. A usable path is then replaced by
                    // the emitter's authorised path anyway.
                    pathEnviar = pathEnviar.ToUpper().Replace("ERRO: ", string.Empty);
                    if (IsArquivo(pathEnviar)) pathEnviar = NFeAux.GetFolders(idEmpresa).GetArquivoAutorizado(chAcesso);
                    System.IO.File.WriteAllText(pathEnviar, dr["XmlDanfe"].ToString());
                }

                if (!System.IO.File.Exists(pathEnviar))
                {
                    System.IO.File.WriteAllText(pathEnviar, dr["XmlDanfe"].ToString());
                }

                NFE_Lotes l = new NFE_Lotes(NroNotaFiscal);
                // A file whose protocol is not valid is deleted and replaced with a fresh
                // distribution file from SEFAZ; a file that cannot be read at all is kept as it
                // is.
                if (l.LerArquivoDistribuicao(pathEnviar))
                {
                    if (!l.NumeroProtocoloValido)
                    {
                        File.Delete(pathEnviar);
                        pathEnviar = NFeAux.NFe.DistribuicaoNFe(chAcesso, nrNFeProtocolo);
                        if (!File.Exists(pathEnviar)) {
                            SetMensagemErro("Não foi possível criar o arquivo de distribuição!");
                            return null;
                        }
                    }
                }

                // The PDF goes to a temp path named after the key.
                string pathDest = CriaTempXml(chAcesso).Replace(".xml", ".pdf");

                if (File.Exists(pathDest)) File.Delete(pathDest);
                string imgpath = NFeAux.SetLogoNFe(NroNotaFiscal);

                // NF-e PDFs get the emitter logo and font setting; NFC-e PDFs use token, CSC and
                // the same DANFEC mode mapping as ExibeDanfeNFCe.
                if(!isNFCe)
                {
                    pathDest = NFeAux.NFe.ExportaNFeDanfe(pathEnviar, pathDest, 2, false, imgpath, User.Config.Parametros.MODELO_FONTE_RELATORIO, false);
                }
                else
                {
                    int danfeMode = User.Config.Parametros.MODELO_DANFEC == 0 ? 1 : 0;
                    pathDest = NFeAux.NFe.ExportaNFCeDanfe(pathEnviar, pathDest, 2, false, cIdToken, csc, danfeMode);
                }
                

                if (pathDest.ToUpper().Contains("ERRO"))
                {                    
                    SetMensagemErro(pathDest);
                    return null;
                }

                //se for nota do consumidor, utiliza o destinatario do pedido SENÃO utiliza o destinatario da capa
                if (isNFCe &&  codCliente == -5 && codPedido > 0)
                {
                    int clienteCodigo = Fn.CInt(Fn.GetData("SELECT TOP 1 ClienteCodigo as C FROM DOCUMENTOS WHERE Codigo=" + codPedido, "C", true));
                    // The order's client replaces the note's only when it is a different, positive
                    // code.
                    if (clienteCodigo != codCliente && clienteCodigo > 0) codCliente = clienteCodigo;
                }

                Cliente cliente = new Cliente(Fn.CInt(codCliente));
                Empresa emit = User.GetEmpresa(idEmpresa);

                EnviaEmail email = new EnviaEmail();
                email.MsgErros = string.Empty;
                // The sender is the user's address, or the emitter's when the user has none.
                email.EmailDe = User.Email == string.Empty ? emit.Email : User.Email;
                email.MensagemTitulo = emit.NomeFantasia + " - NFe Nr. " + stNumeroNota;
                if(isNFCe) email.MensagemTitulo = emit.NomeFantasia + " - Cupom Fiscal Nr. " + stNumeroNota;
                email.EmailPara = cliente.Email;
                email.Anexos.Add(new FileInfo(pathDest));
                email.Anexos.Add(new FileInfo(pathEnviar));
                // With the copy parameter off, the list becomes ";" followed by the user's
                // address; with it on, the emitter's and the user's addresses separated by ';'.
                email.CopiaOculta = User.Config.Parametros.ENVIA_EMAIL_COPIA_DOCTOS ? emit.Email : "";
                email.CopiaOculta = email.CopiaOculta + ";" + User.Email;
                StringBuilder sb = new StringBuilder();

                // The series is padded to three digits, so series 1 shows as 001.
                string serie = Fn.Right("000" + emit.SerieNfe.ToString(), 3);
                string numero = Fn.Right("000000000" + stNumeroNota, 9);
                string cpfCnpj = cliente.cpfCnpj;

                if (!isNFCe)
                {
                    sb.Append(" Esta Mensagem refere-se a Nota Fiscal Eletrônica Nacional de série/número " + serie + "/" + stNumeroNota + " emitida para:");
                    sb.Append("<br><br>");
                    sb.Append(" Razão Social:    " + cliente.RazaoSocial + "");
                    sb.Append("<br>");
                    sb.Append(" CNPJ:            " + cpfCnpj + "");
                    sb.Append("<br><br>");
                    sb.Append(" Para Verificar a autorização da SEFAZ referente à nota acima mencionada, acesse o site ");
                    sb.Append("<a href='http://www.nfe.fazenda.gov.br/portal'>http://www.nfe.fazenda.gov.br/portal</a>");
                    sb.Append("<br><br>");
                    sb.Append(" Chave de Acesso: " + Fn.SetTexto(dr["Chave"]) + "");
                    sb.Append("<br>");
                    sb.Append(" Protocolo:      " + Fn.SetTexto(dr["ProtocoloNFE"]) + "");
                    sb.Append("<br><br>");
                    sb.Append(" Este e-mail foi enviado automaticamente pelo sistema de Nota Fiscal Eletrônica da " + emit.RazaoSocial + "");
                    sb.Append("<br><br>");
                    sb.Append(" Desenvolvido por Fornecedor Exemplo (http://www.fornecedor.example/)");
                    sb.Append("<br><br>");
                }
                else
                {
                    string chInformado = string.Empty;
                    try
                    {
                        XmlDocument doc = new XmlDocument();
                        doc.Load(pathEnviar);
                        XmlNode infNFeSupl = doc.GetElementsByTagName("infNFeSupl")[0];
                        if(infNFeSupl != null)
                        {
                            if (infNFeSupl.ChildNodes.Count > 0) chInformado = infNFeSupl.ChildNodes[0].InnerText;
                        }
                    }
                    catch (Exception) { }

                    sb.Append(" Esta Mensagem refere-se ao Cupom Fiscal Eletrônico (NFC-e) de série/número " + serie + "/" + stNumeroNota + " emitida para:");
                    sb.Append("<br><br>");
                    sb.Append(" Razão Social:    " + cliente.RazaoSocial + "");
                    sb.Append("<br>");
                    sb.Append(" CPF / CNPJ:            " + cpfCnpj + "");
                    sb.Append("<br><br>");
                    sb.Append(" Para Verificar a autorização da SEFAZ referente à nota acima mencionada, acesse o site ");
                    sb.Append("<a href='"+ emit.URL_CONSULTA_NFCE +"'>" + emit.URL_CONSULTA_NFCE + "</a>");
                    sb.Append("<br><br>");
                    sb.Append(" Chave de Acesso: " + Fn.SetTexto(dr["Chave"]) + "");
                    sb.Append("<br>");
                    sb.Append(" Protocolo:      " + Fn.SetTexto(dr["ProtocoloNFE"]) + "");
                    sb.Append("<br><br>");
                    sb.Append(" Este e-mail foi enviado automaticamente pelo sistema NFCe da " + emit.RazaoSocial + "");
                    sb.Append("<br><br>");
                    sb.Append(" Desenvolvido por Fornecedor Exemplo (http://www.fornecedor.example/)");
                    sb.Append("<br><br>");
                }

                // The body is built with <br> and turned into newlines, so it becomes plain text
                // with line breaks while the link markup stays in the text.
                email.MensagemCorpo = sb.ToString().Replace("<br>", Environment.NewLine);
                return email;
            }
            catch (Exception e)
            {                
                SetMensagemErro(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Both overloads only store the text; the header is ignored and nothing is shown to the
        /// user.
        /// </summary>
        protected void SetMensagemErro(string mensagem)
        {
            SetMensagemErro(mensagem, "Atenção");
        }

        protected void SetMensagemErro(string mensagem, string cabecalho)
        {
            MensagemErro = mensagem;
        }
        
        /// <summary>
        /// Lets the user save a note's distribution XML through a file dialog. The authorised file,
        /// or the XmlDanfe text when it cannot be found, is staged in the temporary signing file
        /// and copied to the chosen path. The suggested name is Nfe&lt;key&gt;.xml in the
        /// application folder, deleted first if present. Notes without XmlDanfe return false.
        /// </summary>
        public bool ExportarXMLDist(int NroNotaFiscal)
        {
            bool result = false;            
            if (NroNotaFiscal == 0) return false;

            // consultando o cliente da nota
            DataTable tb = Fn.ExecuteDataTable("SELECT Chave, NroNfe, ProtocoloNFE, IdCliente, NroProtocolo, XmlDanfe FROM NFE_Capa WHERE (codigo = " + NroNotaFiscal + ")");

            if (tb.Rows.Count == 0)
            {
                Fn.msgBox("Não foi gerada uma chave para esta nota / Nota fiscal inválida", "Atenção", true);
                return false;
            }

            DataRow dr = tb.Rows[0];

            this.NFeAux = new NFeAux(NroNotaFiscal);
            if (Fn.SetTexto(dr["XmlDanfe"]) != string.Empty)
            {
                if (String.IsNullOrEmpty(dr["XmlDanfe"].ToString()))
                {
                    return false;
                }
                try
                {
                    string nomearquivo = dr["Chave"].ToString();
                    string nomeOriginal = dr["Chave"].ToString();
                    
                    string tmpPath = RetornaArquivo(NroNotaFiscal, 3);
                    // The temporary signing file is reused as the staging copy.
                    string arqTmp = this.NFeAux.Settings.Pastas.xmlLestAsigned;
                    if (System.IO.File.Exists(arqTmp)) System.IO.File.Delete(arqTmp);
                    if (!tmpPath.Contains("ERRO"))
                        System.IO.File.Copy(tmpPath, arqTmp);
                    else
                        System.IO.File.WriteAllText(arqTmp, dr["XmlDanfe"].ToString());


                    nomeOriginal = Fn.DiretorioAplicacao + "\\" + @"Nfe" + nomeOriginal + ".xml";

                    if (System.IO.File.Exists(nomeOriginal))
                        System.IO.File.Delete(nomeOriginal);

                    SaveFileDialog dialog = new SaveFileDialog();
                    dialog.FileName = nomeOriginal;
                    dialog.AddExtension = true;
                    dialog.DefaultExt = "xml";
                    dialog.Filter = "Arquivos XML (*.xml)|*.xml";
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        System.IO.File.Copy(arqTmp, dialog.FileName);
                        if (System.IO.File.Exists(arqTmp)) System.IO.File.Delete(arqTmp);
                    }
                }
                catch (Exception e)
                {
                    Fn.msgBox(e.Message, "Erro", true);
                }
            }
            else
            {
                return false;
            }
            return result;

        }

        /// <summary>
        /// Returns the expected path &lt;FTPPastaAutorizados&gt;\&lt;key&gt;-procNFe.xml without
        /// checking that the file exists; empty when the note row is missing, and ERRO: with the
        /// message on an exception.
        /// </summary>
        public string BuscaArquivoDistribuicao(int NroNotaFiscal)
        {
            string stPath = string.Empty;            
            try
            {
                DataTable tb = Fn.ExecuteDataTable("SELECT Chave, NroNfe, ProtocoloNFE, IdCliente, NroProtocolo, XmlDanfe FROM NFE_Capa WHERE (codigo = " + NroNotaFiscal + ")");
                
                if (tb.Rows.Count == 0)
                {
                    return string.Empty;
                }

                DataRow dr = tb.Rows[0];
                string chAcesso = Fn.SetTexto(dr["Chave"]);
                string stNumeroNota = Fn.SetTexto(dr["NroNfe"]);
                string stNRoProtocolo = Fn.SetTexto(dr["NroProtocolo"]);
                tb.Dispose();
                string stQueryPath =  this.NFeAux.Settings.Pastas.FTPPastaAutorizados + @"\";
                string stnomeArqXml = chAcesso + "-procNFe.xml";
                stQueryPath = stQueryPath + stnomeArqXml;
                return stQueryPath;
            }
            catch (Exception e)
            {
                
                return "ERRO: " + e.Message;
            }
        }

        /// <summary>
        /// Resolves a note's file by type: 1 is the lot file in the send folder, 2 the file in the
        /// validation folder, 3 the authorised distribution file, fetched from SEFAZ when missing.
        /// Failures come back as text starting with ERRO:, a missing row as empty, and an unknown
        /// type as the temporary signing file path.
        /// </summary>
        private string RetornaArquivo(int NroNotaFiscal, int TipoArquivo)
        {
            string stQueryPath = null;
            stQueryPath = string.Empty;
            try
            {
                DataTable tb = Fn.ExecuteDataTable("SELECT Chave, NroNfe, ProtocoloNFE, IdCliente, NroProtocolo, XmlDanfe FROM NFE_Capa WHERE (codigo = " + NroNotaFiscal + ")");

                if (tb.Rows.Count == 0)
                {                    
                    return string.Empty;
                }

                DataRow dr = tb.Rows[0];
                string chAcesso = Fn.SetTexto(dr["Chave"]);
                string stNumeroNota = Fn.SetTexto(dr["NroNfe"]);
                string stNRoProtocolo = Fn.SetTexto(dr["NroProtocolo"]);
                tb.Dispose();
                string stPath = string.Empty;
                string nomearquivo_ok = this.NFeAux.Settings.Pastas.xmlLestAsigned;
                switch (TipoArquivo)
                {
                    case 1:   
                        stPath = this.NFeAux.Settings.Pastas.PastaXmlEnvio + @"\";                        
                        // Example: NroNfe 345 is padded to 000000000345, giving
                        // NFe<key>-000000000345-env-lot.xml.
                        nomearquivo_ok = Fn.Right("000000000000" + stNumeroNota, 12);
                        nomearquivo_ok = "NFe" + chAcesso + "-" + nomearquivo_ok + "-env-lot.xml";
                        nomearquivo_ok = stPath + nomearquivo_ok;                        
                        break;
                    case 2:   
                        stPath = this.NFeAux.Settings.Pastas.PastaValidar + @"\";
                        nomearquivo_ok = "NFe" + chAcesso + ".xml";
                        nomearquivo_ok = stPath + nomearquivo_ok;
                        break;
                    case 3:
                        stPath = this.NFeAux.Settings.Pastas.FTPPastaAutorizados + @"\";
                        nomearquivo_ok = chAcesso + "-procNFe.xml";
                        nomearquivo_ok = stPath + nomearquivo_ok;

                        
                        if (!File.Exists(nomearquivo_ok))
                        {
                            // A missing authorised file is requested from the distribution
                            // service; if it still does not exist the returned text is prefixed
                            // with ERRO: for callers to detect.
                            nomearquivo_ok = this.NFeAux.NFe.DistribuicaoNFe(chAcesso, stNRoProtocolo);
                            if (!File.Exists(nomearquivo_ok))
                                nomearquivo_ok = "ERRO: " + nomearquivo_ok;
                        }
                        

                        break ;
                }

                
                return nomearquivo_ok;
            }
            catch (Exception e)
            {                
                return "ERRO: " + e.Message;
            }
        }

        /// <summary>
        /// True when the note has XmlDanfe text; a code with no row also returns true.
        /// </summary>
        public bool PossuiXmlDistribuicao(int NroNotaFiscal)
        {
            NroNotaFiscal = Fn.CInt(Fn.GetData("SELECT Codigo FROM NFE_Capa WHERE Codigo = " + NroNotaFiscal, "Codigo", true));
            if (NroNotaFiscal == 0) return true;

            string stFile = Fn.SetTexto(Fn.GetData("SELECT XmlDanfe FROM NFE_Capa WHERE Codigo = " + NroNotaFiscal, "XmlDanfe", false));

            return stFile.Length > 0;
        }

        /// <summary>
        /// Shows a note's DANFE in the report viewer. Model 65 goes to ExibeDanfeNFCe; others have
        /// XmlDanfe written to a temporary file named after the key, which is deleted after
        /// rendering, and the first file path in ExibeNFeDanfe's answer is opened. Errors are shown
        /// in the viewer.
        /// </summary>
        public void VisualizarDANFe(int NroNotaFiscal)
        {
            Relatorios.Relatorios rel = new Relatorios.Relatorios();
            if (NroNotaFiscal == 0)
            {
                rel.Erro = "Necessário Informar o Código do Documento!";
                rel.ExibeRelatorio();
                return;
            }
            
            try
            {
                int nrModeloNF = Fn.CInt(Fn.GetData("SELECT nrModeloNF FROM NFE_Capa WHERE Codigo = " + NroNotaFiscal, "nrModeloNF", true));
                nrModeloNF = nrModeloNF == 0 ? 55 : nrModeloNF;
                nrModeloNF = nrModeloNF == 65 ? 65 : 55;

                if(nrModeloNF == 65)
                {
                    ExibeDanfeNFCe(NroNotaFiscal);
                    return;
                }

                DataTable tb = Fn.ExecuteDataTable("SELECT stStatus, Chave, NroProtocolo, XmlDanfe FROM NFE_Capa WHERE (codigo = " + NroNotaFiscal + ")");
                if (tb.Rows.Count == 0)
                {                    
                    rel.Erro = "Não foi gerada uma chave para esta nota / Nota fiscal inválida";
                    rel.ExibeRelatorio();
                    return;
                }

                DataRow dr = tb.Rows[0];
                bool isCancelada = GerenciaCapaNFe.status.Cancelada.GetHashCode() == Fn.CInt(dr["stStatus"]);
                string vhXML = Fn.GetString(dr, "XmlDanfe");
                string pathXML = Fn.GetString(dr, "Chave");

                try
                {
                    string pathTemp = CriaTempXml(pathXML);
                    System.IO.File.WriteAllText(pathTemp, vhXML);
                    
                    string retorno = ExibeNFeDanfe(pathTemp, false, isCancelada, NroNotaFiscal);
                    List<string> files =  Fn.ExtractFiles(retorno);
                    Fn.ExcluiArquivo(pathTemp);

                    if(files.Count > 0)
                    {
                        rel.ExibeRelatorio(files[0]);
                        return;
                    }
                    else
                    {
                        rel.Erro = retorno;
                        rel.ExibeRelatorio();                        
                    }

                    return;
                }
                catch (Exception e)
                {                    
                    rel.Erro = "Erro ao gerar o relatório: " + e.Message;
                    rel.ExibeRelatorio();
                    return;
                }

            }
            catch (Exception e)
            {
                rel.Erro = e.Message;
                rel.ExibeRelatorio();
            }
        }
                
        /// <summary>
        /// Renders an NF-e DANFE PDF next to the XML and returns text: "Arquvivo DANFE gerado:"
        /// followed by the helper's answer, "Arquivo Não Localizado:" with the file name, or
        /// "Erro:" with a message. Callers pull the file path out of that text with
        /// Fn.ExtractFiles.
        /// </summary>
        public string ExibeNFeDanfe(string pathXML, bool formSeguranca, bool isCancelada, int codigoNFe)
        {
            try
            {
                FileInfo fi = new FileInfo(pathXML);
                if (!fi.Exists)
                {
                    return "Arquivo Não Localizado: " + fi.Name;
                }

                string pathDanfe = fi.FullName.ToLower().Replace(".xml", ".pdf");
                
                try
                {
                    if (System.IO.File.Exists(pathDanfe)) System.IO.File.Delete(pathDanfe);
                }
                catch (System.Exception) { }
                pathDanfe = this.NFeAux.NFe.ExportaNFeDanfe(fi.FullName, pathDanfe, 2, false, this.NFeAux.Settings.Pastas.LogoTipo, Fn.User.Config.Parametros.MODELO_FONTE_RELATORIO, isCancelada);

                return "Arquvivo DANFE gerado:" + pathDanfe;
            }
            catch (Exception e)
            {
                return "Erro:" + e.Message;
            }

        }
        
        
        /// <summary>
        /// When AJUSTA_NUMERACAO_NFE_AUTOMATICAMENTE is on, sets the company's nroSeqNfe to one
        /// past its highest finalised NroNfe. Example: highest 120 gives 121. No finalised notes
        /// leaves the sequence alone. With the parameter on, a zero company code returns false;
        /// every other path returns true.
        /// </summary>
        public bool AjustaNumeracao(int nrEmpresa)
        {
            if (!Fn.User.Config.Parametros.AJUSTA_NUMERACAO_NFE_AUTOMATICAMENTE) return true;

            if (nrEmpresa != 0)
            {
                // The query counts finalised notes of every model for the company.
                int nroLast = Fn.CInt(Fn.GetData("SELECT MAX(NroNfe) AS Nro FROM NFE_CAPA WHERE idEmitente = " + nrEmpresa + " AND flFinalizado = 1", "Nro", true));
                if (nroLast == 0)
                    return true;

                Fn.ExecuteCommand("UPDATE Empresa SET nroSeqNfe = "+ (nroLast + 1) +" WHERE Codigo = " + nrEmpresa);
                return true;
            }
            return false;

        }

        /// <summary>
        /// Reopens a finalized note for editing and fixes numbering. Only a system admin may reopen
        /// an authorized or cancelled note.
        /// </summary>
        public bool AlterarStatusPendente(int NroNotaFiscal)
        {

            int flFinalizado = Fn.CInt(Fn.GetData("SELECT flFinalizado FROM NFE_Capa WHERE Codigo = " + NroNotaFiscal, "flFinalizado", true));

            // A note that is not finalised needs nothing and succeeds at once.
            if (flFinalizado == 0) return true;            
            
            int stStatus = Fn.CInt(Fn.GetData("SELECT stStatus FROM NFE_Capa WHERE Codigo = " + NroNotaFiscal, "stStatus", true));

            // Authorised and cancelled notes can be reopened only by a system admin.
            if (stStatus == (int)GerenciaCapaNFe.status.Autorizada && !User.IsSystemAdm)
            {
                SetMensagemErro("Não é Possível Alterar o Status da Nota. Motivo: Nota Autorizada");
                                
                return false;
            }

            if (stStatus == (int)GerenciaCapaNFe.status.Cancelada && !User.IsSystemAdm)
            {
                SetMensagemErro("Não é Possível Alterar o Status da Nota. Motivo: Nota Cancelada");                
                return false;
            }

            int nrEmpresa = Fn.CInt(Fn.GetData("SELECT idEmitente from NFE_Capa WHERE Codigo = " + NroNotaFiscal, "idEmitente", true));                        

            Fn.ExecuteCommand("UPDATE NFE_Capa SET flFinalizado = 0 WHERE (codigo = " + NroNotaFiscal + ")");

            // The numbering fix applies only to an own company (tipoEmpresa 0); any other code
            // reaches AjustaNumeracao as 0, which returns false when automatic numbering is on,
            // after the note was already reopened.
            nrEmpresa = Fn.CInt(Fn.GetData("SELECT Codigo FROM Empresa WHERE Codigo = " + nrEmpresa + " AND tipoEmpresa = 0", "Codigo", true));

            return AjustaNumeracao(nrEmpresa);           
        }

        /// <summary>
        /// Deletes a note with its products, duplicates and order links after removing its files,
        /// then adjusts the numbering. Finalised notes, and notes in Autorizada, Cancelada,
        /// Denegada or Inutilizado, are refused unless the user is a system admin; the status
        /// refusal also shows a message box. Code 0 returns false.
        /// </summary>
        public bool ExcluirNotaFiscal(int NroNotaFiscal)
        {

            int nrEmpresa = Fn.CInt(Fn.GetData("SELECT idEmitente from NFE_Capa WHERE Codigo = " + NroNotaFiscal, "idEmitente", true));
            nrEmpresa = Fn.CInt(Fn.GetData("SELECT Codigo FROM Empresa WHERE Codigo = " + nrEmpresa + " AND tipoEmpresa = 0", "Codigo", true));

            Mensagem = string.Empty;
            if (NroNotaFiscal == 0) return false;

            // Status and finalised flag are read separately from the same row.
            GerenciaCapaNFe.status stStatus = (GerenciaCapaNFe.status)Fn.CInt(Fn.GetData("SELECT stStatus FROM NFE_Capa WHERE (codigo = " + NroNotaFiscal + ")", "stStatus", true));
            bool flFin = Fn.CInt(Fn.GetData("SELECT flFinalizado FROM NFE_Capa WHERE (codigo = " + NroNotaFiscal + ")", "flFinalizado", true)) == 0 ? false : true;

            if (flFin && !User.IsSystemAdm)
            {
                Mensagem = "Esta Nota Não Pode Ser Excluída. Motivo: A mesma encontra-se FINALIZADA";
                SetMensagemErro(Mensagem);                
                return false;
            }


            bool permiteExcluir = true;
            switch (stStatus)
            {
                case GerenciaCapaNFe.status.Autorizada:
                    permiteExcluir = false;
                    break;
                case GerenciaCapaNFe.status.Cancelada:
                    permiteExcluir = false;
                    break;
                case GerenciaCapaNFe.status.Denegada:                    
                    permiteExcluir = false;
                    break;
                case GerenciaCapaNFe.status.Inutilizado:
                    permiteExcluir = false;
                    break;
            }

            if (!permiteExcluir && !User.IsSystemAdm)
            {
                Mensagem = "Esta Nota Não Pode Ser Excluída. Motivo: A mesma encontra-se " + stStatus.ToString() + "";
                SetMensagemErro(Mensagem);
                Fn.msgBox(Mensagem);
                return false;
            }


            try
            {
                // The files go first because the cleanup reads the keys from the NFE_Capa row that
                // is deleted next.
                LimparArquivosTempNFe(NroNotaFiscal);
                Fn.ExecuteCommand("DELETE FROM NFE_Produtos WHERE (nrNotaFiscal = " + NroNotaFiscal + ")");
                Fn.ExecuteCommand("DELETE FROM NFE_Capa WHERE (codigo = " + NroNotaFiscal + ")");
                Fn.ExecuteCommand("DELETE FROM NFE_Duplicatas WHERE idVenda = " + NroNotaFiscal);

                //Excluir relacionamento de pedido
                int qtd = Fn.CInt(Fn.GetData(" SELECT COUNT(IdNfe)AS c FROM Documentos_Pedidos_Nfe WHERE IdNfe=" + NroNotaFiscal.ToString(), "c", true));
                if (qtd > 0) Fn.ExecuteCommand("DELETE FROM Documentos_Pedidos_Nfe WHERE IdNfe=" + NroNotaFiscal.ToString());

                AjustaNumeracao(nrEmpresa);
                return true;
            }

            catch (Exception e)
            {
                Mensagem = e.Message;
                return false;
            }
            
        }

        /// <summary>
        /// Product type choices as Text/Value string pairs; IsServico selects the service codes,
        /// which TipoNotaByTipoProduto maps to note type 1.
        /// </summary>
        public DataTable TabelaTipoProduto(bool IsServico)
        {
            DataTable tb = new DataTable();
            tb.Columns.Add("Text");
            tb.Columns.Add("Value");
            
            if (IsServico)
            {            
                tb.Rows.Add(new object[] { "SERVIÇO DIV.INDUSTRIAL. - ESCRITURÁVEL", "17" });            
                tb.Rows.Add(new object[] { "SERVIÇO ENERGIA ELÉTRICA P/ O COMÉRCIO", "30" });
                tb.Rows.Add(new object[] { "SERVIÇO ENERGIA ELÉTRICA P/ A INDÚSTRIA", "31" });
                tb.Rows.Add(new object[] { "SERVIÇO DE COMUNICAÇÃO P/ O COMÉRCIO", "40" });
                tb.Rows.Add(new object[] { "SERVIÇO DE COMUNICAÇÃO P/ A INDÚSTRIA", "41" });
                tb.Rows.Add(new object[] { "SERVIÇO DE TRANSPORTE P/ O COMÉRCIO", "50" });
                tb.Rows.Add(new object[] { "SERVIÇO DE TRANSPORTE P/ A INDÚSTRIA", "51" });
                tb.Rows.Add(new object[] { "SERVIÇO DE TRANSP. C/SUBSTIT.TRIBUTÁRIA", "75" });
                tb.Rows.Add(new object[] { "SERVIÇOS DIVERSOS", "89" });

            }
            else
            {
                tb.Rows.Add(new object[] { "PRODUÇÃO DO ESTABELECIMENTO", "10" });
                tb.Rows.Add(new object[] { "MERCADORIA ADQUIRIDA DE TERC. P/REVENDA", "11" });
                tb.Rows.Add(new object[] { "MATERIAL P/USO NA INDUSTRIALIZAÇÃO", "12" });
                tb.Rows.Add(new object[] { "MATERIAL P/USO OU CONSUMO", "13" });
                tb.Rows.Add(new object[] { "MATERIAL P/USO NA PRESTAÇÃO DE SERVIÇO", "14" } );
                tb.Rows.Add(new object[] { "MATERIAIS DIVERSOS - NÃO ESCRITURÁVEL", "15" });
                tb.Rows.Add(new object[] { "MATERIAL/SERVIÇO DIVERSO - ESCRITURÁVEL", "16" });            
                tb.Rows.Add(new object[] { "MERC. C/SUBST. TRIBUTÁRIA JÁ RETIDA", "18" });
                tb.Rows.Add(new object[] { "ATIVO / IMOBILIZADO C/SUBST. TRIBUTÁRIA", "19" });
                tb.Rows.Add(new object[] { "ATIVO FIXO / IMOBILIZADO", "20" });
                tb.Rows.Add(new object[] { "RESÍDUOS OU SUCATAS", "21" });
                tb.Rows.Add(new object[] { "FRETE FORA DO ESTADO P/ O COMÉRCIO", "52" });
                tb.Rows.Add(new object[] { "FRETE FORA DO ESTADO P/ A INDÚSTRIA", "53" });
                tb.Rows.Add(new object[] { "RESERVADO P/CONSIG. (NAO UTILIZAR)", "60" });
                tb.Rows.Add(new object[] { "MERCADORIA TERC. EM CONSIG. MERCANTIL", "61" });
                tb.Rows.Add(new object[] { "MERCADORIA TERC. EM CONSIG. INDUSTRIAL", "62" });
                tb.Rows.Add(new object[] { "RESERVADO P/CONSIG. (NAO UTILIZAR)", "63" });
                tb.Rows.Add(new object[] { "MERCADORIA TERC. P/CONSERTO OU REPARO", "64" });
                tb.Rows.Add(new object[] { "MERCADORIA TERC. P/FINS DE EXPORTAÇÃO", "65" });
                tb.Rows.Add(new object[] { "MERCADORIA TERC. EM NOSSO PODER", "66" });
                tb.Rows.Add(new object[] { "RETORNO SIMBÓLICO", "67" });
                tb.Rows.Add(new object[] { "MERCADORIA TERC. EM DEMONSTRAÇÃO", "68" });
                tb.Rows.Add(new object[] { "MERCADORIA TERC. EM COMODATO", "69" });
                tb.Rows.Add(new object[] { "PRODUTO ESTABELECIMENTO C/S.TRIBUTÁRIA", "70" });
                tb.Rows.Add(new object[] { "MERC. ADQ. TERC.P/REVENDA C/S.TRIBUTÁRIA", "71" });                
                tb.Rows.Add(new object[] { "MATERIA-PRIMA C/S.TRIBUTÁRIA", "72" });
                tb.Rows.Add(new object[] { "MATERIAL USO OU CONSUMO C/S.TRIBUTÁRIA", "73" });                
                tb.Rows.Add(new object[] { "MERCADORIA C/S.TRIBUTÁRIA JÁ RETIDA", "78" });
                tb.Rows.Add(new object[] { "ATIVO FIXO / IMOBILIZADO C/S.TRIBUTÁRIA", "79" });
                tb.Rows.Add(new object[] { "COMBUST./LUBRIF.PROD.ESTABELECIMENTO", "80" });
                tb.Rows.Add(new object[] { "COMBUST./LUBRIF. ADQ. TERC. P/REVENDA", "81" });
                tb.Rows.Add(new object[] { "COMBUST./LUBRIF.P/USO INDUSTRIALIZAÇÃO", "82" } );
                tb.Rows.Add(new object[] { "COMBUST./LUBRIF.P/USO OU CONSUMO", "83" });                
                tb.Rows.Add(new object[] { "BEM SOB REGIME ESPECIAL ADUANEIRO", "85" });                
                tb.Rows.Add(new object[] { "MATERIAL P/INDUSTR.S/REGIME DRAWBACK", "87" });                
                tb.Rows.Add(new object[] { "PRODUTO PROD. ESTAB. S/REGIME DRAWBACK", "88" });                                
                tb.Rows.Add(new object[] { "VASILHAME E SACARIA", "90" });
                tb.Rows.Add(new object[] { "ANIMAL OU INSUMO", "91" });
                tb.Rows.Add(new object[] { "BONIFICAÇÃO / BRINDE / DOAÇÃO", "92" });
                tb.Rows.Add(new object[] { "AMOSTRA GRÁTIS", "93" });
                tb.Rows.Add(new object[] { "SALDO DEVEDOR DE ICMS", "94" });
                tb.Rows.Add(new object[] { "CRÉDITO DE ICMS ACUMULADO", "95" });                
                tb.Rows.Add(new object[] { "ICMS RETIDO POR SUBSTITUIÇÃO TRIBUTÁRIA", "96" });               
                tb.Rows.Add(new object[] { "SALDO CREDOR DE ICMS", "97" });
                tb.Rows.Add(new object[] { "CRÉDITO ICMS RELATIVO COMPRA IMOBILIZADO", "98" });

            }

            return tb;
        }

        /// <summary>
        /// Returns 1 for the service codes of TabelaTipoProduto and for 0, and 0 for every other
        /// code. Example: 89 gives 1, 11 gives 0.
        /// </summary>
        public int TipoNotaByTipoProduto(int TipoProduto)
        {
            if (TipoProduto == 17 | TipoProduto == 30 | TipoProduto == 31 | TipoProduto == 40 | TipoProduto == 41 | TipoProduto == 50 | TipoProduto == 51 | TipoProduto == 75 | TipoProduto == 89 | TipoProduto == 0)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Rebuilds the authorised XML of a note from its 44-character key. The key is sliced into
        /// its fields, the note found by stChave, its XML regenerated with the key's number,
        /// series, model and code forced, signed into the temporary signing file and given the QR
        /// block for model 65. If the SEFAZ query reports authorisation and names a readable file,
        /// its protNFe is appended; the whole is wrapped in nfeProc and written out, lastly to the
        /// authorised path. Errors start with ERRO:.
        /// </summary>
        public GetXMLNFeConfig GerarXmlAutorizado(string stChave)
        {
            GetXMLNFeConfig dados = new GetXMLNFeConfig();
            dados.SetNullables();

            if (string.IsNullOrEmpty(stChave))  dados.Erro = "ERRO: CHAVE NÃO INFORMADA";
            // A null or empty key fails both tests, and the length message wins.
            if (stChave == null || stChave.Length != 44)  dados.Erro = "ERRO: TAMANHO DE CHAVE INVÁLIDA";
            if (dados.Erro.Length > 0)return dados;

            string cUF = string.Empty;
            int ano = 0;
            int mes = 0;
            string CNPJ = string.Empty;
            string Modelo = string.Empty;
            string Serie = string.Empty;
            string NroNfe = string.Empty;
            string TipoEmissao = string.Empty;
            string stCodigoNf = string.Empty;
            string nfeNameSpace = "http://www.portalfiscal.inf.br/nfe";
            try
            {
                // Slices follow the key layout: 0-1 cUF, 2-5 year and month, 6-19 CNPJ, 20-21
                // model, 22-24 series, 25-33 number, 34 emission type, 35-42 numeric code; the
                // last character is not read. Series 001 becomes 1 through the int conversion.
                cUF = stChave.Substring(0, 2);
                string tmp = stChave.Substring(2, 4);
                ano = Fn.CInt(tmp.Substring(0, 2));
                mes = Fn.CInt(tmp.Substring(2, 2));
                CNPJ = stChave.Substring(6, 14);
                Modelo = stChave.Substring(20, 2);
                Serie = stChave.Substring(22, 3);
                Serie = Fn.CInt(Serie).ToString();
                NroNfe = stChave.Substring(25, 9);
                TipoEmissao = stChave.Substring(34, 1);
                stCodigoNf = stChave.Substring(35, 8);
            }
            catch (Exception ex)
            {
                dados.Erro = "ERRO: ERRO VALORES DA CHAVE:" + ex.Message + " - CHAVE INVÁLIDA" ;
                return dados;
            }

            // The note is found by stChave, not by Chave.
            dados.Codigo = Fn.CInt(GetDataParametro("SELECT Codigo FROM NFe_Capa WHERE stChave = @valor", "Codigo", stChave));
            if(dados.Codigo == 0)
            {
                dados.Erro = "ERRO: NÃO FOI LOCALIZADO A NFE NRO " + NroNfe + " NO SISTEMA";
                return dados;
            }
            dados.Load(dados.Codigo);
            
            if(dados.Empresa == 0)
            {
                dados.Erro = "ERRO: NÃO FOI LOCALIZADO NENHUM EMISSOR COM O CNPJ " + CNPJ + " NO SISTEMA";
                return dados;
            }

            // CriaXmlNFe loads the note's sale data; the fields below are then overwritten from
            // the key so the regenerated XML matches it.
            CriaXmlNFe nfe = new CriaXmlNFe(dados.Codigo);
            this.NFeAux = new NFeAux(dados.Codigo);
            if (!string.IsNullOrEmpty(nfe.Mensagem))
            {
                dados.Erro = "ERRO: FALHA AO GERAR O DOCUMENTO DA VENDA!: " + nfe.Mensagem;
                return dados;
            }

            nfe.DadosVenda.stChave = stChave;
            nfe.DadosVenda.nrModeloNF = Fn.CInt(Modelo) == 0 ? 55 : Fn.CInt(Modelo);
            nfe.DadosVenda.stXml = "PELDEDEX";
            nfe.DadosVenda.NroNfe = Fn.CInt(NroNfe);
            nfe.DadosVenda.stCodigoNf = stCodigoNf;
            nfe.DadosVenda.Serie = Serie;

            if (!nfe.GeraXML())
            {
                dados.Erro = "ERRO: FALHA AO VALIDAR O XML!: " + Fn.VbCrLf + nfe.Mensagem;
                return dados;
            }

            
            // dados is reloaded from the regenerated sale data and its XML written to the
            // temporary signing file.
            dados.Load(nfe.DadosVenda);
            dados.Arquivo = this.NFeAux.Settings.Pastas.xmlLestAsigned;
            if (System.IO.File.Exists(dados.Arquivo)) System.IO.File.Delete(dados.Arquivo);
            dados.GerarXML();

            string sRetorno = NFeAux.NFe.AssinarArquivoXML(dados.Arquivo, "infNFe");

            if (sRetorno.ToUpper().Contains("Assinatura realizada com sucesso".ToUpper()) || sRetorno.ToUpper().Contains("Arquivo Assinado com sucesso".ToUpper()))
            {

                
                // The signer writes <PastaXmlEnvio>\<name>-assinado.xml, the pattern
                // PathXmlAssinado follows, so this path expects the temporary file to be named
                // xmlLestAsigned.xml.
                sRetorno = this.NFeAux.Settings.Pastas.PastaXmlEnvio + @"\" + "xmlLestAsigned-assinado.xml";                
                if (!File.Exists(sRetorno))
                {
                    dados.Erro = "ERRO: ARQUIVO ASSINADO NÃO LOCALIZADO!";
                    return dados;
                }

                File.Copy(sRetorno, dados.Arquivo);
                dados.LerXML(dados.Arquivo);
            }
            else
            {
                dados.Erro = "ERRO: " + sRetorno;
                return dados;
            }

            bool isNFCe = Fn.CInt(Modelo) == 65;
            if (isNFCe) dados = AdicionaTagQRCode(dados);

            // NfeConsulta answers with text that, for an authorised note, names the stored XML
            // file.
            string retorno = NFeAux.NFe.NfeConsulta(stChave);
            try
            {
                if (retorno.ToLower().Contains("Autorizado o uso da NF-e".ToLower()))
                {
                    string str = "Arquivo Xml: ";
                    // The text after "Arquivo Xml: " is kept as a path and used only if that file
                    // exists.
                    int idx = retorno.IndexOf(str, 1);
                    retorno = retorno.Substring(idx).Replace (str, string.Empty).Trim();
                    if (!File.Exists(retorno)) retorno = string.Empty;
                }
                else retorno = string.Empty;
            }
            catch (Exception) { retorno = string.Empty; }

            if (!string.IsNullOrEmpty(retorno))
            {                
                dados.LerXML(retorno);      
            }

            XmlDocument xmlDocument = new XmlDocument();
            if (!string.IsNullOrEmpty(retorno))
            {
                try
                {
                    if (retorno.Length > 0) xmlDocument.Load(retorno);    
                }
                catch (Exception) { retorno = string.Empty; }
            }
            
            nfeNameSpace = nfe.NotaFiscal.targetNamespace;

            if (!string.IsNullOrEmpty(retorno))
            {
                XmlElement vprot = (XmlElement)xmlDocument.GetElementsByTagName("protNFe")[0];
                // The versao attribute of protNFe is kept in Serie, reused here as the version
                // string for the wrapper.
                for (int i = 0; i < vprot.Attributes.Count; i++)
                {
                    if (vprot.Attributes[i].Name.ToLower().Equals("versao")) Serie = vprot.Attributes[i].Value;
                }

                Serie = Serie.Length == 0 ? nfe.NotaFiscal.Versao : Serie;
                nfeNameSpace = vprot.NamespaceURI;
                // protNFe is re-created as text with its own namespace and version and appended
                // after the NFe content.
                dados.XML += "<protNFe versao=\"" + Serie + "\" xmlns=\"" + nfeNameSpace + "\">" + vprot.InnerXml + "</protNFe>";
            }

            Serie = Serie.Length == 0 ? nfe.NotaFiscal.Versao : Serie;
            // Example: "<?xml ...?><NFe ...>...</NFe><protNFe ...>...</protNFe>" loses its
            // declaration and is wrapped as "<?xml ...?><nfeProc xmlns=...
            // versao=...>...</nfeProc>".
            dados.XML = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><nfeProc xmlns=\"" + nfeNameSpace + "\" versao=\"" + Serie + "\">" + dados.XML.Replace("<?xml version=\"1.0\" encoding=\"UTF-8\"?>", string.Empty) + "</nfeProc>";

            dados.GerarXML();

            // The same content is written again to the authorised path of company 0, and dados is
            // marked as a distribution file.
            dados.Arquivo = NFeAux.GetFolders(0).GetArquivoAutorizado(stChave);
            dados.GerarXML();
            dados.IsDistribuicao = true;
            
            return dados;
        }
    }
}
