/*
 * Wraps the NF-e, NFC-e printing, MDF-e, event, number-voiding and DF-e distribution services
 * behind one class that works through files on disk. Most operations follow the same path. First
 * they build a request XML, through GerarXML or a document object, and fix the request and reply
 * file names, often with the nested GerenciaArquivos. Then they pass the request to
 * Processar.ProcessaArquivo and read the reply with the nested LerXmlRetorno. When no reply exists
 * they fall back to the error file Emp.Pastas.ArquivoErro, and then to a fixed explanation. Every
 * path comes from the company settings in Emp, and the error file and the ArqRetornoXML scratch
 * file are shared by all operations and deleted by many of them. Results are mostly strings:
 * failures usually start with Erro, and successes are paths, protocol numbers or texts that other
 * methods parse, such as the 'Arquivo Xml:' line that GetFilePathFromLog reads in the correction,
 * cancellation and distribution chains.
 */
using NFe.Components;
using NFe.Service;
using NFe.Validate;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using NFeDllv2.Apoio;
using NFeDllv2.Crystal;
using NFeDllv2.GerenciaNFe;
using NFeDllv2.GerenciaNFe.Interface;
using NFeDllv2.GerenciaNFe.ObterWeb;
using CrystalDecisions.CrystalReports.Engine;

namespace MileLor
{
    /// <summary>
    /// Each operation builds its own GerarXML, Processar and GerenciaArquivos from Emp at the
    /// moment it runs. A call made after SetEmpresa therefore works on the new company's folders,
    /// certificate name, UF code and environment. No state from one operation is kept in fields,
    /// apart from the HTML handoff used by ObterNFeWeb.
    /// </summary>
    public class nfecsharp
    {
        public string Xml = string.Empty;
        /// <summary>
        /// Path of the HTML file passed from ObterNFeWeb to its worker thread. ThreadStart takes no
        /// arguments, so the path travels through this field, and each call overwrites it.
        /// </summary>
        private string _arqHtml = string.Empty;


        public nfecsharp(NFe.Settings.Empresa empresa)
        {
            Emp = empresa;
        }

        public void SetEmpresa(NFe.Settings.Empresa empresa)
        {
            Emp = empresa;
        }

        /// <summary>
        /// Company settings read by every method: folder paths (Pastas), UF code, environment type,
        /// emission type, CNPJ, NF-e version, GMT offset and certificate subject. Only the
        /// constructor and SetEmpresa write it, so no method changes the company in the middle of
        /// an operation.
        /// </summary>
        public NFe.Settings.Empresa Emp { get; private set; }

      

        #region NFe

        /// <summary>
        /// Método usado para obter status do serviço online da sefaz.
        /// </summary>
        /// <returns> Retorna uma mensagem com o status do serviço.</returns>
        public string NfeStatusServico()
        {
            // Round trip. GerarXML writes the status request into PastaXmlEnvio and returns its
            // name. The file is moved into PastaXmlRetorno under a -ped-sta.xml name, Processar
            // sends it, and the reply is expected beside it with a -sta.xml name. The outer catch
            // turns any setup failure, such as a folder that cannot be created, into the bare
            // exception message without an Erro prefix.
            try
            {
                GerarXML gXML = new GerarXML(Emp);

                int UF = gXML.Emp.UFCod;
                int tpAmb = gXML.Emp.tpAmb;

                // The name returned by StatusServico is joined to PastaXmlEnvio, and the Move
                // below relies on a file of that name already being there. StatusServico is
                // evaluated inside this expression, so it runs before the FileInfo is created.
                FileInfo arquivo = new FileInfo(gXML.Emp.Pastas.PastaXmlEnvio + "\\" +
                                                    gXML.StatusServico(Emp.VersaoNFe));

                //garantir que a pasta do arquivo exista
                if (!arquivo.Directory.Exists)
                    arquivo.Directory.Create();

                //Garantir que a pasta de retorno exista com a estrutura correta
                if (!System.IO.Directory.Exists(gXML.Emp.Pastas.PastaXmlRetorno))
                    System.IO.Directory.CreateDirectory(gXML.Emp.Pastas.PastaXmlRetorno);

                // The moved request and the expected reply share one stem, the one ExtrairNomeArq
                // gives for the request with -ped-sta.xml. For a stem S the request becomes
                // PastaXmlRetorno\S-ped-sta.xml and the reply is looked for at
                // PastaXmlRetorno\S-sta.xml.
                string arqXMLEnvStatus = gXML.Emp.Pastas.PastaXmlRetorno + "\\" +
                        NFeDllv2.Apoio.Fn.ExtrairNomeArq(arquivo.FullName, "-ped-sta.xml") + "-ped-sta.xml";

                Move(arquivo.FullName, arqXMLEnvStatus);

                string arquivoResposta = gXML.Emp.Pastas.PastaXmlRetorno + "\\" +
                            NFeDllv2.Apoio.Fn.ExtrairNomeArq(arquivo.FullName, "-ped-sta.xml") + "-sta.xml";

                // arquivo is rebound to the moved file. ProcessaArquivo and the cleanup in the
                // finally block then both act on the copy in PastaXmlRetorno, because the original
                // path no longer holds a file after the move.
                arquivo = new FileInfo(arqXMLEnvStatus);
                string Result = string.Empty;

                try
                {

                    Processar process = new Processar(Emp);
                    process.ProcessaArquivo(Emp, arquivo.FullName, NFe.Components.Servicos.NFeConsultaStatusServico);
                    StringBuilder mensagem = new StringBuilder();

                    // Three outcomes, checked in order. A reply file gives its message through
                    // LerXmlRetorno. If there is none, the shared error file gives its text
                    // prefixed with Erro: by GetErro. Otherwise the fixed Portuguese explanation
                    // is returned. In this method the fixed text carries no Erro prefix.
                    if (File.Exists(arquivoResposta))
                    {
                        var retConsLote = new LerXmlRetorno(arquivoResposta, Emp);
                        mensagem.Append(retConsLote.Mensagem);
                    }
                    else
                    {
                        if (File.Exists(Emp.Pastas.ArquivoErro))
                        {
                            mensagem.Append(GetErro(Emp.Pastas.ArquivoErro));
                        }
                        else
                        {
                            string msg = "Ocorreu uma falha ao tentar obter a situação do serviço junto ao SEFAZ." + "\r\n\r\n";
                            msg += "O problema pode ter ocorrido por causa dos seguintes fatores:" + "\r\n\r\n";
                            msg += "- Problema com o certificado digital" + "\r\n";
                            msg += "- Necessidade de atualizaçãoo da cadeia de certificados digitais" + "\r\n";
                            msg += "- Falha de conexão com a internet" + "\r\n";
                            msg += "- Falha nos servidores do SEFAZ" + "\r\n\r\n";
                            msg += "Afirmamos que a produtora do software não se responsabiliza por decisões tomadas e/ou execuções realizadas com base nas informações acima." + "\r\n\r\n";
                            mensagem.Append(msg);
                        }
                    }

                    Result = mensagem.ToString();
                }
                catch (Exception ex)
                {
                    // The finally block below still runs before this message is returned.
                    return ex.Message;
                }
                finally
                {
                    // Cleanup runs on every exit from the inner try, whether it succeeded or
                    // threw. It deletes the shared error file, the reply, the ArqRetornoXML
                    // scratch file and the moved request, so a status check leaves no files behind
                    // and the next call cannot read a stale reply.
                    NFeDllv2.Apoio.Fn.DeletarArquivo(Emp.Pastas.ArquivoErro);
                    NFeDllv2.Apoio.Fn.DeletarArquivo(arquivoResposta);
                    NFeDllv2.Apoio.Fn.DeletarArquivo(Emp.Pastas.ArqRetornoXML);
                    NFeDllv2.Apoio.Fn.DeletarArquivo(arquivo.FullName);
                }

                return Result;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            finally
            {

            }
        }
        /// <summary>
        /// Método para converter um arquivo XML de uma NF-e em um objeto do tipo nfeRead
        /// </summary>
        /// <param name="caminho">Path completo da NFe</param>
        /// <returns>Retorna um objeto do tipo <see cref="nfeRead"/></returns>
        /// <example>
        /// <code>
        /// 'Deve existir um objeto referenciando o componente NFe_Components_C
        /// Dim nfecsharp As New nfecsharp_C.nfecsharp
        /// Dim nota As nfeRead
        /// Dim pathArquivo as string
        /// 
        /// pathArquivo = "C:\Notas\nota1.xml"
        /// nota = nfecsharp.LerArquivoXml(pathArquivo)
        /// 
        /// MessageBox.Show("Valor Total da NF: " & nota.nfe.Total.ICMSTot.vNF.ToString("0.00"))
        /// 
        /// </code>
        /// </example>
        public NFe.ConvertTxt.nfeRead LerArquivoXml(string caminho)
        {
            // Exceptions from ReadFromXml, for a missing or malformed file for example, are not
            // caught here and reach the caller. Most methods of this class return Erro strings
            // instead.
            NFe.ConvertTxt.nfeRead NFeRead = new NFe.ConvertTxt.nfeRead();
            NFeRead.ReadFromXml(caminho);

            return NFeRead;
        }
      
        /// <summary>
        /// Método para converter um XmlDocument de uma NF-e em um objeto do tipo nfeRead
        /// </summary>
        /// <param name="xmlDoc">Documento XML da NFe</param>
        /// <returns>Retorna um objeto do tipo <see cref="nfeRead"/></returns>
        public NFe.ConvertTxt.nfeRead LerArquivoXml(XmlDocument xmlDoc)
        {
            // Same conversion from an already loaded document; no file access happens, and parse
            // problems inside ReadFromXml still reach the caller.
            NFe.ConvertTxt.nfeRead NFeRead = new NFe.ConvertTxt.nfeRead();
            NFeRead.ReadFromXml(xmlDoc);
            return NFeRead;
        }

        /// <summary>
        /// Esse método somente irá criar as pastas de uso do Aplicativo.
        /// </summary>
        public void CriaPastasNFe()
        {
            // Creates two groups of folders: a fixed tree under PathPrincipal\NFe, and every
            // folder configured on Emp.Pastas. Some entries appear twice, such as procNFe and PDF
            // under arquivos. The repeats do no harm because each entry is checked before it is
            // created. CreateDirectory also builds missing parent folders, so the order of the
            // list does not matter.
            List<string> pastas = new List<string>();
            string path = Emp.Pastas.PathPrincipal + "\\NFe";
            pastas.Add(path);
            pastas.Add(path + "\\retornos");
            pastas.Add(path + "\\lotes");
            pastas.Add(path + "\\lotes\\transmitidos");
            path = path + "\\arquivos";
            pastas.Add(path);
            pastas.Add(path + "\\assinado");
            pastas.Add(path + "\\gerados");
            pastas.Add(path + "\\PDF");
            pastas.Add(path + "\\procNFe");
            pastas.Add(path + "\\Temp");
            pastas.Add(Emp.Pastas.PastaEmpresa);
            pastas.Add(Emp.Pastas.PastaXmlEnvio);
            pastas.Add(Emp.Pastas.PastaXmlRetorno);
            pastas.Add(Emp.Pastas.PastaXmlEnviado);
            pastas.Add(Emp.Pastas.PastaXmlErro);
            pastas.Add(Emp.Pastas.PastaBackup);
            pastas.Add(Emp.Pastas.PastaXmlEmLote);
            pastas.Add(Emp.Pastas.PastaValidar);
            pastas.Add(Emp.Pastas.PastaDanfeMon);
            pastas.Add(Emp.Pastas.PastaDownloadNFeDest);
            pastas.Add(Emp.Pastas.FTPPastaAutorizados);
            pastas.Add(Emp.Pastas.FTPPastaRetornos);
            pastas.Add(Emp.Pastas.PastaInutilizacao);
            pastas.Add(Emp.Pastas.PastaEventosNFe);
            pastas.Add(Emp.Pastas.PathPrincipal + "\\NFe\\arquivos\\CCe");
            pastas.Add(Emp.Pastas.PathPrincipal + "\\NFe\\arquivos\\DownloadNFe");
            pastas.Add(Emp.Pastas.PathPrincipal + "\\NFe\\arquivos\\procNFe");
            pastas.Add(Emp.Pastas.PathPrincipal + "\\NFe\\arquivos\\PDF");
            pastas.Add(Emp.Pastas.PathPrincipal + "\\NFe\\arquivos\\assinado\\cancelamento");
            pastas.Add(Emp.Pastas.PathPrincipal + "\\NFe\\arquivos\\assinado\\confRecebto");
            pastas.Add(Emp.Pastas.PathPrincipal + "\\NFe\\arquivos\\assinado\\inutilizacao");
            // Each path is created only when it does not exist yet, so running this method again
            // on an existing tree changes nothing.
            for (int i = 0; i < pastas.Count; i++)
            {
                if (!System.IO.Directory.Exists(pastas[i]))
                    System.IO.Directory.CreateDirectory(pastas[i]);
            }


        }
        /// <summary>
        /// Transmite uma Carta de Correção para o SEFAZ
        /// </summary>
        /// <param name="textoCarta">Texto objeto de correção</param>
        /// <param name="chNFe">Chave da Nfe a ser corrigida</param>
        /// <param name="NroCarta">Número da CCe</param>
        /// <returns>Caminho do arquivo XML de retorno do SEFAZ referente ao envio da CC-e</returns>
        public string EnviarEventoCCe(string textoCarta, string chNFe, int NroCarta)
        {
            #region Validações
            // These guard clauses return an Erro text instead of throwing. NroCarta 0 is rejected
            // because the number becomes the event's sequence number below.
            if (string.IsNullOrEmpty(textoCarta))
                return "Erro: Necessário informar o TEXTO da CARTA!";

            if (NroCarta == 0)
                return "Erro: É necessário o NÚMERO do CARTA DE CORREÇÃO!";

            if (string.IsNullOrEmpty(chNFe))
                return "Erro: É necessário informar a CHAVE DE ACESSO da Nota Fiscal!";
            #endregion

            try
            {
                // The letter number is used directly as the sequence number, so the caller decides
                // the numbering. Nothing is read from earlier files here, unlike the cancellation
                // path, which calls GetNrSeqEvento.
                int seqEvento = NroCarta;
                NFe.Service.GerarXML gerarXml = new NFe.Service.GerarXML(Emp);
                GerenciaArquivos arqs = new GerenciaArquivos(Emp);
                arqs.CriaArquivosCCe(chNFe);
                arqs.ExcluiArquivos();

                FileInfo arquivo = arqs.ArquivoEnvio;
                // Fixed conditions-of-use text, written without accents, that goes into xCondUso
                // unchanged with every correction letter.
                StringBuilder bufferAux = new StringBuilder();
                bufferAux.Append("A Carta de Correcao e disciplinada pelo paragrafo ");
                bufferAux.Append("1o-A do art. 7o do Convenio S/N, de 15 de dezembro ");
                bufferAux.Append("de 1970 e pode ser utilizada para regularizacao de ");
                bufferAux.Append("erro ocorrido na emissao de documento fiscal, desde ");
                bufferAux.Append("que o erro nao esteja relacionado com: I - as ");
                bufferAux.Append("variaveis que determinam o valor do imposto tais ");
                bufferAux.Append("como: base de calculo, aliquota, diferenca de preco, ");
                bufferAux.Append("quantidade, valor da operacao ou da prestacao; II - a ");
                bufferAux.Append("correcao de dados cadastrais que implique mudanca ");
                bufferAux.Append("do remetente ou do destinatario; III - a data de ");
                bufferAux.Append("emissao ou de saida.");

                NFe.Service.DadosenvEvento dadosEnv = new NFe.Service.DadosenvEvento();
                NFe.Service.Evento dados = new NFe.Service.Evento();

                dados.chNFe = chNFe;
                // The correction text goes through AjustaTextos with a limit argument of 1000. The
                // cancellation and manifestation paths call AjustaTextos without that argument.
                dados.xCorrecao = NFeDllv2.Apoio.Fn.AjustaTextos(textoCarta, 1000);
                dados.xCondUso = bufferAux.ToString();
                dados.tpEvento = "110110";
                dados.nSeqEvento = seqEvento;
                // Id is "ID", then the event type, then the key, then a two-digit sequence. Right
                // of "0" plus the number keeps its last two characters, so 1 gives 01, 12 gives 12
                // and 123 gives 23. With a 6-character type and a 44-digit key the Id has 54
                // characters.
                dados.Id = "ID" + dados.tpEvento + dados.chNFe + NFeDllv2.Apoio.Fn.Right("0" + dados.nSeqEvento, 2);
                dados.versao = NFe.ConvertTxt.versoes.VersaoXMLEvento;
                dados.versao = "1.00";
                // cOrgao takes the company's UF code, which addresses the event to the company's
                // own state. The EPEC and manifestation paths set 91 instead.
                dados.cOrgao = Emp.UFCod;
                dados.tpAmb = Emp.tpAmb;
                // A 14-character Emp.CNPJ is sent as CNPJ. Any other length, an 11-digit number
                // for example, is sent as CPF.
                if (Emp.CNPJ.Length == 14)
                    dados.CNPJ = Emp.CNPJ;
                else
                    dados.CPF = Emp.CNPJ;
                dados.dhEvento = ConvertDataUTC(DateTime.Now);
                dadosEnv.eventos.Add(dados);
                // One event per lot, with a fixed idLote and version. EnvioEvento writes the
                // request to the ArquivoEnvio path chosen above, and that path is what Processar
                // receives next.
                dadosEnv.idLote = "000000000000001";
                dadosEnv.versao = "1.00";
                gerarXml.EnvioEvento(arquivo.FullName, dadosEnv);

                string arqretorno = arqs.ArquivoRetorno.FullName;
                string result = string.Empty;
                try
                {
                    Processar process = new Processar(Emp);
                    process.ProcessaArquivo(Emp, arquivo.FullName, NFe.Components.Servicos.EventoCCe);

                    StringBuilder mensagem = new StringBuilder();

                    // Success needs a reply file whose cStat is 128 or 135. The success text
                    // always contains "Status: Evento Registrado" and a line "Arquivo Xml: <reply
                    // path>". EnviarCartaCorrecao tests for the first and reads the second with
                    // GetFilePathFromLog, so both strings must keep their exact wording.
                    if (File.Exists(arqretorno))
                    {
                        var retorno = new LerXmlRetorno(arqretorno, Emp);

                        if (retorno.cStat == 128 || retorno.cStat == 135)
                        {
                            // An accepted code without a protocol number still gives an Erro text.
                            // It lacks "evento registrado", so EnviarCartaCorrecao stops at this
                            // result.
                            if (retorno.NumeroProtocolo.Length == 0)
                            {
                                mensagem.Append(
                                    "Erro: O evento foi processado, porém não foi possível obter o número do protocolo!" +
                                    NFeDllv2.Apoio.Fn.VbCrLf);
                                mensagem.Append("Arquivo: " + arqretorno);
                                mensagem.Append("Arquivo Xml: " + arqretorno + NFeDllv2.Apoio.Fn.VbCrLf);
                                mensagem.Append("Arquivo Xml Envio: " + arquivo.FullName + NFeDllv2.Apoio.Fn.VbCrLf);
                            }
                            else
                            {
                                // GetDataRecbto never returns null, so the date line is always
                                // written. An empty or unparseable dhRecbto prints as the DateTime
                                // default value.
                                DateTime? dh = retorno.GetDataRecbto();
                                mensagem.Append("Evento processado com Sucesso" + NFeDllv2.Apoio.Fn.VbCrLf);
                                if (dh != null)
                                    mensagem.Append("Data do Processamento: " + dh.Value.ToString("dd/MM/yyyy") + " às " +
                                                    dh.Value.ToString("HH:mm") + NFeDllv2.Apoio.Fn.VbCrLf);
                                mensagem.Append("Chave: " + retorno.chNFe + NFeDllv2.Apoio.Fn.VbCrLf);
                                mensagem.Append("Nro Protocolo: " + retorno.NumeroProtocolo + NFeDllv2.Apoio.Fn.VbCrLf);
                                mensagem.Append("Nro Recibo Lote: " + retorno.NumeroReciboLote +
                                                NFeDllv2.Apoio.Fn.VbCrLf);
                                mensagem.Append("Status: Evento Registrado" + NFeDllv2.Apoio.Fn.VbCrLf);
                                mensagem.Append("Retorno Sefaz: " + retorno.Mensagem + NFeDllv2.Apoio.Fn.VbCrLf);

                                mensagem.Append("=======================" + NFeDllv2.Apoio.Fn.VbCrLf);
                                mensagem.Append("Arquivo Xml Envio: " + arquivo.FullName + NFeDllv2.Apoio.Fn.VbCrLf);
                                mensagem.Append("Arquivo Xml: " + retorno.Arquivo.FullName + NFeDllv2.Apoio.Fn.VbCrLf);
                            }
                        }
                        else
                        {
                            mensagem.Append("Erro: " + retorno.Mensagem);
                        }
                    }
                    else
                    {
                        // Without a reply, the shared error file wins over the fixed explanation.
                        // GetErro deletes that file after reading it, so the error is reported
                        // once.
                        if (File.Exists(Emp.Pastas.ArquivoErro))
                        {
                            mensagem.Append(GetErro(Emp.Pastas.ArquivoErro));
                        }
                        else
                        {
                            string msg =
                                "Erro: Ocorreu uma falha ao tentar obter a situação do serviço junto ao SEFAZ." +
                                "\r\n\r\n";
                            msg += "O problema pode ter ocorrido por causa dos seguintes fatores:" + "\r\n\r\n";
                            msg += "- Problema com o certificado digital" + "\r\n";
                            msg +=
                                "- Necessidade de atualizaçãoo da cadeia de certificados digitais" +
                                "\r\n";
                            msg += "- Falha de conexão com a internet" + "\r\n";
                            msg += "- Falha nos servidores do SEFAZ" + "\r\n\r\n";
                            msg +=
                                "Afirmamos que a produtora do software não se responsabiliza por decisões tomadas e/ou execuções realizadas com base nas informações acima." +
                                "\r\n\r\n";
                            mensagem.Append(msg);
                        }
                    }

                    result = mensagem.ToString();
                }
                catch (Exception ex)
                {
                    // The inner catch adds an Erro prefix, while the outer catch below returns the
                    // bare exception message. Callers testing for a prefix see only the inner
                    // failures as errors.
                    return "Erro: " + ex.Message;
                }

                return result;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            finally
            {

            }
        }
        /// <summary>
        /// Returns a new GerenciaArquivos bound to Emp's folders. Its request and reply paths stay
        /// null until one of its CriaArquivos methods sets them.
        /// </summary>
        public GerenciaArquivos GetArquivos()
        {
            GerenciaArquivos arqs = new GerenciaArquivos(Emp);
            return arqs;
        }

        /// <summary>
        /// Metodo para enviar uma carta de correção     
        /// </summary>
        /// <param name="textoCarta">Texto objeto de correção</param>
        /// <param name="chNFe">Chave da Nfe a ser corrigida</param>
        /// <param name="NroCarta">Número da CCe</param>
        /// <returns>Retorna com caminho do arquivo da carta de correção</returns>        
        public string EnviarCartaCorrecao(string textoCarta, string chNFe, int NroCarta)
        {
            #region Validações
            // Same checks as EnviarEventoCCe. They are repeated so that an invalid call returns
            // before any file or network work starts.
            if (string.IsNullOrEmpty(textoCarta))
                return "Erro: Necessário informar o TEXTO da CARTA!";

            if (NroCarta == 0)
                return "Erro: É necessário o NÚMERO do CARTA DE CORREÇÃO!";

            if (string.IsNullOrEmpty(chNFe))
                return "Erro: É necessário informar a CHAVE DE ACESSO da Nota Fiscal!";
            #endregion

            string arqSalvar = String.Empty;
            string xmlNFe = String.Empty;

            // The letter is sent first. Any result without "evento registrado", compared ignoring
            // case, is returned unchanged, so error texts from EnviarEventoCCe reach the caller as
            // they are.
            string strRetorno = EnviarEventoCCe(textoCarta, chNFe, NroCarta);
            if (!strRetorno.ToLower().Contains("evento registrado"))
            {
                return strRetorno;
            }
            // GetFilePathFromLog takes the path after "Arquivo Xml:" in the success text, which is
            // the reply file. LerXmlRetorno loads it so that GeraArquivoDistribuicao can be called
            // on that object.
            xmlNFe = GetFilePathFromLog(strRetorno);
            var retorno = new LerXmlRetorno(xmlNFe, Emp);

            // A second GerenciaArquivos rebuilds the same names. Its ArquivoEnvio is the request
            // EnviarEventoCCe sent, which supplies the other half of the distribution file.
            GerenciaArquivos arqs = new GerenciaArquivos(Emp);
            arqs.CriaArquivosCCe(chNFe);
            arqSalvar = arqs.ArquivoEnvio.FullName;

            // The correction folder comes from FTPPastaAutorizados with procNFe replaced by CCe.
            // If the configured path contains no procNFe, the file lands in FTPPastaAutorizados
            // itself. The final name is cce-<key>-procEventoNFe.xml.
            string ftpAutorizados = Emp.Pastas.FTPPastaAutorizados.Replace("procNFe", "CCe");
            FileInfo arqXML = new FileInfo(ftpAutorizados + "\\cce-" + chNFe + "-procEventoNFe.xml");
            // The reply file is passed first and the request second. The event branch of
            // GeraArquivoDistribuicao reads evento from its second argument and retEvento from its
            // first, so this order puts each element in the file that holds it.
            string retorno2 = retorno.GeraArquivoDistribuicao(xmlNFe, arqSalvar);

            // GeraArquivoDistribuicao returns a path on success and an Erro text otherwise, and
            // File.Exists tells the two apart. Any earlier file with the final name is deleted
            // before the move, and ExcluiArquivos then removes this key's request, reply and error
            // files.
            if (File.Exists(retorno2))
            {
                NFeDllv2.Apoio.Fn.DeletarArquivo(arqXML.FullName);
                Move(retorno2, arqXML.FullName);
                arqs.ExcluiArquivos();

                return arqXML.FullName;
            }
            else
            {
                return "Erro: " + retorno2;
            }
        }
        /// <summary>
        /// Converte a data para UTC com fuso horário
        /// </summary>
        /// <param name="data">Data a ser convertida</param>
        /// <returns>Retorna a data convertida com fuso</returns>
        public string ConvertDataUTC(DateTime data)
        {
            // The result is yyyy-MM-ddTHH:mm:ss followed by the offset text; a local 14:05:09 with
            // GMT "-02:00" ends in T14:05:09-02:00. The clock time is taken from the given value
            // as it is, not converted, and the offset is copied as text from Emp.GMT. A null GMT
            // throws on Length and is caught, so null and empty both fall back to -03:00.
            string fusohorario = "-03:00";
            try
            {
                fusohorario = Emp.GMT;
                if ((fusohorario.Length == 0))
                    fusohorario = "-03:00";
            }
            catch (Exception)
            {
                fusohorario = "-03:00";
            }
            if ((fusohorario.Length == 0))
                fusohorario = "-03:00";
            return data.ToString("yyyy-MM-dd") + "T" + data.ToString("HH:mm:ss") + fusohorario;

        }
        /// <summary>
        /// Método para transmitir evento de cancelamento da NFe
        /// </summary>
        /// <param name="chNFe">Chave da NFe</param>
        /// <param name="nProt">Número do protocolo da NFe</param>
        /// <param name="xJust">Justificativa do cancelamento</param>
        /// <returns>Retorna uma mensagem de erro ou de sucesso</returns>
        public string EnviarEventoCancelamento(string chNFe, string nProt, string xJust)
        {
            #region Validações
            // Same guard style as the correction letter: each missing input gives its own Erro
            // text, and nothing is sent.
            if (string.IsNullOrEmpty(xJust))
                return "Erro: Necessário informar a justificativa!";

            if (string.IsNullOrEmpty(nProt))
                return "Erro: É necessário o NÚMERO do PROTOCOLO da Nota Fiscal!";

            if (string.IsNullOrEmpty(chNFe))
                return "Erro: É necessário informar a CHAVE DE ACESSO da Nota Fiscal!";
            #endregion

            try
            {
                NFe.Service.GerarXML gerarXml = new NFe.Service.GerarXML(Emp);

                GerenciaArquivos arqs = new GerenciaArquivos(Emp);

                // The names are PastaValidar\<key>-env-canc.xml for the request and a
                // -ret-env-canc.xml reply in PastaXmlRetorno. ArquivoArmazenar is the reply name
                // placed in the folder obtained by replacing \NFe\arquivos\Temp with
                // \NFe\arquivos\xmlCancelamento in PastaEmpresa.
                arqs.CriaArquivosEventoCancelamento(chNFe);
                arqs.ExcluiArquivos();

                FileInfo arquivo = arqs.ArquivoEnvio;

                NFe.Service.DadosenvEvento dadosEnv = new NFe.Service.DadosenvEvento();
                NFe.Service.Evento dados = new NFe.Service.Evento();

                dados.chNFe = chNFe;
                dados.nProt = nProt;
                // The justification goes through AjustaTextos with its default limit. Empty
                // justifications were already rejected above.
                dados.xJust = NFeDllv2.Apoio.Fn.AjustaTextos(xJust);
                dados.tpEvento = "110111";
                dados.nSeqEvento = GetNrSeqEvento(arquivo.FullName); //Controle de sequencia dos eventos
                dados.Id = "ID" + dados.tpEvento + dados.chNFe + NFeDllv2.Apoio.Fn.Right("0" + dados.nSeqEvento, 2);
                dados.versao = NFe.ConvertTxt.versoes.VersaoXMLEvento;
                dados.versao = "1.00";
                dados.cOrgao = Emp.UFCod;
                dados.tpAmb = Emp.tpAmb;
                if (Emp.CNPJ.Length == 14)
                    dados.CNPJ = Emp.CNPJ;
                else
                    dados.CPF = Emp.CNPJ;
                dados.dhEvento = ConvertDataUTC(DateTime.Now); //Data do evento ' "yyyy-MM-ddThh:mm:ssTZD"
                dadosEnv.eventos.Add(dados);
                dadosEnv.idLote = "000000000000001";
                dadosEnv.versao = "1.00";
                gerarXml.EnvioEvento(arquivo.FullName, dadosEnv);

                string arqretorno = arqs.ArquivoRetorno.FullName;
                bool deleteArqEnvio = true;
                string result = string.Empty;
                try
                {
                    Processar process = new Processar(Emp);
                    process.ProcessaArquivo(Emp, arquivo.FullName, NFe.Components.Servicos.EventoCancelamento);

                    StringBuilder mensagem = new StringBuilder();

                    if (File.Exists(arqretorno))
                    {

                        var retorno = new LerXmlRetorno(arqretorno, Emp);
                        // For UF code 35 a reply with cStat 155 is rewritten to 128 before the
                        // success test. It then takes the success path and produces the same
                        // "Evento Registrado" text. Other states receiving 155 get the Erro
                        // branch.
                        if (retorno.cStat == 155 && Emp.UFCod == 35)
                        {
                            retorno.cStat = 128;
                        }
                        if (retorno.cStat == 128 || retorno.cStat == 135)
                        {
                            {
                                if (retorno.NumeroProtocolo.Length == 0)
                                {
                                    mensagem.Append(
                                        "Erro: O evento foi processado, porém não foi possível obter o número do protocolo!" +
                                        NFeDllv2.Apoio.Fn.VbCrLf);
                                    mensagem.Append("Arquivo: " + arqretorno);
                                    mensagem.Append("Arquivo Xml Envio: " + arquivo.FullName + NFeDllv2.Apoio.Fn.VbCrLf);
                                }
                                else
                                {
                                    DateTime? dh = retorno.GetDataRecbto();
                                    mensagem.Append("Evento processado com Sucesso" + NFeDllv2.Apoio.Fn.VbCrLf);
                                    if (dh != null)
                                        mensagem.Append("Data do Processamento: " + dh.Value.ToString("dd/MM/yyyy") +
                                                        " às " +
                                                        dh.Value.ToString("HH:mm") + NFeDllv2.Apoio.Fn.VbCrLf);
                                    mensagem.Append("Chave: " + retorno.chNFe + NFeDllv2.Apoio.Fn.VbCrLf);
                                    mensagem.Append("Nro Protocolo: " + retorno.NumeroProtocolo +
                                                    NFeDllv2.Apoio.Fn.VbCrLf);
                                    mensagem.Append("Nro Recibo Lote: " + retorno.NumeroReciboLote +
                                                    NFeDllv2.Apoio.Fn.VbCrLf);
                                    mensagem.Append("Status: Evento Registrado" + NFeDllv2.Apoio.Fn.VbCrLf);
                                    mensagem.Append("Retorno Sefaz: " + retorno.Mensagem +
                                                    NFeDllv2.Apoio.Fn.VbCrLf);

                                    mensagem.Append("=======================" + NFeDllv2.Apoio.Fn.VbCrLf);
                                    mensagem.Append("Arquivo Xml Envio: " + arquivo.FullName + NFeDllv2.Apoio.Fn.VbCrLf);
                                    mensagem.Append("Arquivo Xml: " + retorno.Arquivo.FullName +
                                                    NFeDllv2.Apoio.Fn.VbCrLf);


                                }

                            }

                            // Archive copy: the reply's root element is imported into the request
                            // document, appended under its root, and the result is saved as
                            // ArquivoArmazenar. ImportNode is needed because a node owned by one
                            // XmlDocument cannot be appended to another. Failures here are
                            // swallowed, so the method can report success without an archive file.
                            try
                            {
                                XmlDocument doc = new XmlDocument();
                                doc.Load(arqretorno);

                                XmlDocument docenv = new XmlDocument();
                                docenv.Load(arquivo.FullName);

                                XmlNode nRetorno = docenv.ImportNode(doc.DocumentElement, true);
                                docenv.DocumentElement.AppendChild(nRetorno);

                                if (!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(arqs.ArquivoArmazenar.FullName)))
                                    System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(arqs.ArquivoArmazenar.FullName));

                                docenv.Save(arqs.ArquivoArmazenar.FullName);
                            }
                            catch (Exception) { }
                        }
                        else
                        {
                            mensagem.Append("Erro: " + retorno.Mensagem);
                        }
                    }
                    else
                    {
                        if (File.Exists(Emp.Pastas.ArquivoErro))
                        {
                            mensagem.Append(GetErro(Emp.Pastas.ArquivoErro));
                        }
                        else
                        {
                            string msg =
                                "Erro: Ocorreu uma falha ao tentar obter a situação do serviço junto ao SEFAZ." +
                                "\r\n\r\n";
                            msg += "O problema pode ter ocorrido por causa dos seguintes fatores:" + "\r\n\r\n";
                            msg += "- Problema com o certificado digital" + "\r\n";
                            msg +=
                                "- Necessidade de atualizaçãoo da cadeia de certificados digitais" +
                                "\r\n";
                            msg += "- Falha de conexão com a internet" + "\r\n";
                            msg += "- Falha nos servidores do SEFAZ" + "\r\n\r\n";
                            msg +=
                                "Afirmamos que a produtora do software não se responsabiliza por decisões tomadas e/ou execuções realizadas com base nas informações acima." +
                                "\r\n\r\n";
                            mensagem.Append(msg);
                        }
                    }

                    result = mensagem.ToString();
                }
                catch (Exception ex)
                {
                    return "Erro: " + ex.Message;
                }

                return result;
            }
            catch (Exception ex)
            {
                return "Erro: " + ex.Message;
            }
            finally
            {

            }
        }
        /// <summary>
        /// Reads nSeqEvento from an existing event request file. A missing file, a value CInt reads
        /// as 0, or any exception all give 1, so a first event for a key always starts at 1. The
        /// LerXmlRetorno object is used only for its file existence check and its LerNodeInfoProt
        /// helper.
        /// </summary>
        protected int GetNrSeqEvento(string XmlParaEnvio)
        {
            try
            {
                var Retorno = new LerXmlRetorno(XmlParaEnvio, Emp);

                if (!Retorno.Arquivo.Exists)
                    return 1;

                if (File.Exists(XmlParaEnvio))
                {
                    System.Xml.XmlDocument doc = new XmlDocument();
                    doc.Load(XmlParaEnvio);
                    XmlNodeList lista = doc.GetElementsByTagName("infEvento");

                    if (lista != null)
                    {
                        // LerNodeInfoProt looks through the infEvento list for nSeqEvento. Zero,
                        // the result for an absent or non-numeric value, is replaced by 1.
                        int nSeqEvento = NFeDllv2.Apoio.Fn.CInt(Retorno.LerNodeInfoProt(lista, "nSeqEvento"));
                        nSeqEvento = nSeqEvento == 0 ? 1 : nSeqEvento;
                        return nSeqEvento;
                    }
                    return 1;
                }
                return 1;
            }
            catch (Exception)
            {
                return 1;
            }
        }
        /// <summary>
        /// Método para gerar cancelamento da NFe
        /// </summary>
        /// <param name="chNFe">Chave da NFe a ser cancelada</param>
        /// <param name="nProt">Número do protocolo de autorização da NFe a ser cancelada</param>
        /// <param name="xJust">Justificativa do pedido de cancelamento</param>
        /// <returns>Retorna o número do protocolo de cancelamento ou uma mensagem de erro.</returns>
        public string NfeCancelamento(string chNFe, string nProt,
                               string xJust)
        {
            #region Validações
            // Sends the cancellation event and then writes the distribution file. On success it
            // returns the protocol number, so a successful result has no Erro prefix and is not a
            // path.
            if (string.IsNullOrEmpty(xJust))
                return "Erro: Necessário informar a justificativa!";

            if (string.IsNullOrEmpty(nProt))
                return "Erro: É necessário o NÚMERO do PROTOCOLO da Nota Fiscal!";

            if (string.IsNullOrEmpty(chNFe))
                return "Erro: É necessário informar a CHAVE DE ACESSO da Nota Fiscal!";
            #endregion

            string xmlNFe = String.Empty;
            string arqSalvar = String.Empty;

            // Any result without "evento registrado" is an error or rejection text from the event
            // method and is returned unchanged.
            string strRetorno = EnviarEventoCancelamento(chNFe, nProt, xJust);
            if (!strRetorno.ToLower().Contains("evento registrado"))
            {
                return strRetorno;
            }
            xmlNFe = GetFilePathFromLog(strRetorno);
            var retorno = new LerXmlRetorno(xmlNFe, Emp);

            GerenciaArquivos arqs = new GerenciaArquivos(Emp);

            arqs.CriaArquivosEventoCancelamento(chNFe);
            arqSalvar = arqs.ArquivoEnvio.FullName;

            // Distribution file name: FTPPastaAutorizados\<key>-can.xml. A file already there is
            // replaced.
            FileInfo arqXML = new FileInfo(Emp.Pastas.FTPPastaAutorizados + "\\" + chNFe + "-can.xml");
            // Reply first, request second, as in the correction letter path. The event branch of
            // GeraArquivoDistribuicao expects this order.
            string retorno2 = retorno.GeraArquivoDistribuicao(xmlNFe, arqSalvar);
            if (File.Exists(retorno2))
            {
                NFeDllv2.Apoio.Fn.DeletarArquivo(arqXML.FullName);
                Move(retorno2, arqXML.FullName);
                arqs.ExcluiArquivos();

                // retorno was read from the event's reply, so this is the cancellation event's
                // protocol, not the authorization protocol nProt passed in.
                return retorno.NumeroProtocolo;
            }
            else
            {
                return "Erro: " + retorno2;
            }
        }
        /// <summary>
        /// Método para transmitir evento de Emissão em contingência EPEC
        /// </summary>
        /// <param name="xmlFile">Caminho do XML</param>
        /// <param name="chave">Chave da NFe</param>
        /// <returns>Retorna uma mensagem de erro ou de sucesso</returns>
        public string EnviarEPEC(string xmlFile, string chave)
        {
            #region Validações
            // The note XML is loaded first because the event copies the emitter IE, recipient
            // data, totals and emission time from it. An unreadable file returns an Erro text
            // before any folder work.
            NFe.ConvertTxt.nfeRead notaFiscal;
            try
            {
                notaFiscal = new NFe.ConvertTxt.nfeRead();
                notaFiscal.ReadFromXml(xmlFile);
            }
            catch (Exception e)
            {
                return "Erro: Falha ao Carregar o Arquivo: " + e.Message;
            }

            // SetTexto is applied before Length, so a missing IE counts as empty and stops the
            // send.
            if (NFeDllv2.Apoio.Fn.SetTexto(notaFiscal.nfe.emit.IE).Length == 0)
                return "Erro: É necessário a Inscrição Estadual do EMITENTE!";

            if (string.IsNullOrEmpty(chave))
                return "Erro: É necessário informar a CHAVE DE ACESSO da Nota Fiscal!";
            #endregion

            try
            {
                // Only a note whose tpNF is tnSaida keeps tnSaida. Every other value is sent as
                // tnEntrada.
                bool isNFeSaida = notaFiscal.nfe.ide.tpNF == NFe.ConvertTxt.TpcnTipoNFe.tnSaida;
                NFe.Service.GerarXML gerarXml = new NFe.Service.GerarXML(Emp);

                GerenciaArquivos arqs = new GerenciaArquivos(Emp);

                arqs.CriaArquivosEventoEPEC(chave);
                arqs.ExcluiArquivos();

                FileInfo arquivo = arqs.ArquivoEnvio;

                NFe.Service.DadosenvEvento dadosEnv = new NFe.Service.DadosenvEvento();
                NFe.Service.Evento dados = new NFe.Service.Evento();

                dados.chNFe = chave;
                dados.descEvento = "EPEC";
                dados.xJust = "SEFAZ DO ESTADO EMISSOR INOPERANTE";
                dados.epec.cOrgaoAutor = Emp.UFCod;
                // dhEmi is copied from the note as it is, not rebuilt with ConvertDataUTC, so it
                // keeps the offset written in the note.
                dados.epec.dhEmi = notaFiscal.nfe.ide.dhEmi;
                dados.epec.IE = NFeDllv2.Apoio.Fn.SetTexto(notaFiscal.nfe.emit.IE);
                dados.epec.tpAutor = NFe.ConvertTxt.TpcnTipoAutor.taEmpresaEmitente;
                dados.epec.tpNF = isNFeSaida
                                        ? NFe.ConvertTxt.TpcnTipoNFe.tnSaida
                                        : NFe.ConvertTxt.TpcnTipoNFe.tnEntrada;
                // The application version sent in the event is the fixed text "1.26".
                dados.epec.verAplic = "1.26";
                dados.epec.dest.CNPJ = NFeDllv2.Apoio.Fn.SetTexto(notaFiscal.nfe.dest.CNPJ);
                dados.epec.dest.CPF = NFeDllv2.Apoio.Fn.SetTexto(notaFiscal.nfe.dest.CPF);
                dados.epec.dest.IE = NFeDllv2.Apoio.Fn.SetTexto(notaFiscal.nfe.dest.IE);
                dados.epec.dest.UF = NFeDllv2.Apoio.Fn.SetTexto(notaFiscal.nfe.dest.enderDest.UF);
                // The three totals pass through CDbl into the event's recipient block.
                dados.epec.dest.vICMS = NFeDllv2.Apoio.Fn.CDbl(notaFiscal.nfe.Total.ICMSTot.vICMS);
                dados.epec.dest.vNF = NFeDllv2.Apoio.Fn.CDbl(notaFiscal.nfe.Total.ICMSTot.vNF);
                dados.epec.dest.vST = NFeDllv2.Apoio.Fn.CDbl(notaFiscal.nfe.Total.ICMSTot.vST);

                dados.tpEvento = "110140";
                dados.nSeqEvento = GetNrSeqEvento(arquivo.FullName);
                dados.nSeqEvento = 1;   // Esse evento so pode ser emitido 1 vez
                dados.Id = "ID" + dados.tpEvento + dados.chNFe + NFeDllv2.Apoio.Fn.Right("0" + dados.nSeqEvento, 2);
                dados.versao = NFe.ConvertTxt.versoes.VersaoXMLEvento;
                dados.versao = "1.00";
                dados.cOrgao = 91; //Ambiente Nacional

                dados.tpAmb = Emp.tpAmb;
                if (Emp.CNPJ.Length == 14)
                    dados.CNPJ = Emp.CNPJ;
                else
                    dados.CPF = Emp.CNPJ;
                dados.dhEvento = ConvertDataUTC(DateTime.Now);

                dadosEnv.eventos.Add(dados);
                dadosEnv.idLote = "000000000000001";
                dadosEnv.versao = "1.00";
                gerarXml.EnvioEvento(arquivo.FullName, dadosEnv);

                string arqretorno = arqs.ArquivoRetorno.FullName;
                bool deleteArqEnvio = true;
                string result = string.Empty;
                try
                {
                    Processar process = new Processar(Emp);
                    process.ProcessaArquivo(Emp, arquivo.FullName, NFe.Components.Servicos.EventoEPEC);

                    StringBuilder mensagem = new StringBuilder();

                    if (File.Exists(arqretorno))
                    {
                        var retorno = new LerXmlRetorno(arqretorno, Emp);
                        // Five cStat values count as success here, a wider set than the other
                        // event methods accept.
                        if (retorno.cStat == 124 || retorno.cStat == 128 || retorno.cStat == 135 || retorno.cStat == 136 || retorno.cStat == 142) // 142 autorizado versao nova DPEC
                        {
                            DateTime? dh = retorno.GetDataRecbto();

                            //Montar o retorno em uma string para facilitar a interface que vai usar esse serviço

                            mensagem = new StringBuilder();
                            // The success text is one line of key:value pairs each ending in |,
                            // such as cStat:<code>|NumeroProtocolo:<n>|...|Arquivo:<path>|, so a
                            // caller can split on | and then on the first colon. Arquivo names
                            // ArquivoArmazenar, the combined copy saved just below, not the raw
                            // reply.
                            mensagem.Append("cStat:" + retorno.cStat.ToString() + "|");
                            mensagem.Append("NumeroProtocolo:" + retorno.NumeroProtocolo.ToString() + "|");
                            mensagem.Append("Mensagem:" + retorno.Mensagem + "|");
                            mensagem.Append("Status:Evento processado com Sucesso|");
                            mensagem.Append("Data:" + dh.Value.ToString("dd/MM/yyyy") + "|");
                            mensagem.Append("Hora:" + dh.Value.ToString("hh@mm") + "|");
                            mensagem.Append("Chave:" + retorno.chNFe + "|");
                            mensagem.Append("NumeroReciboLote:" + retorno.NumeroReciboLote + "|");
                            mensagem.Append("Arquivo:" + arqs.ArquivoArmazenar.FullName + "|");

                            // Same archive step as the cancellation: the request gets the reply's
                            // root appended and is saved under the EPEC folder. Errors are
                            // ignored, and the success text already names this path.
                            try
                            {
                                XmlDocument doc = new XmlDocument();
                                doc.Load(arqretorno);

                                XmlDocument docenv = new XmlDocument();
                                docenv.Load(arquivo.FullName);

                                XmlNode nRetorno = docenv.ImportNode(doc.DocumentElement, true);
                                docenv.DocumentElement.AppendChild(nRetorno);

                                if (!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(arqs.ArquivoArmazenar.FullName)))
                                    System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(arqs.ArquivoArmazenar.FullName));

                                docenv.Save(arqs.ArquivoArmazenar.FullName);
                            }
                            catch (Exception) { }
                        }
                        else
                        {
                            mensagem.Append("Erro: " + retorno.Mensagem);
                        }
                    }
                    else
                    {
                        if (File.Exists(Emp.Pastas.ArquivoErro))
                        {
                            mensagem.Append(GetErro(Emp.Pastas.ArquivoErro));
                        }
                        else
                        {
                            string msg =
                                "Erro: Ocorreu uma falha ao tentar obter a situação do serviço junto ao SEFAZ." +
                                "\r\n\r\n";
                            msg += "O problema pode ter ocorrido por causa dos seguintes fatores:" + "\r\n\r\n";
                            msg += "- Problema com o certificado digital" + "\r\n";
                            msg +=
                                "- Necessidade de atualizaçãoo da cadeia de certificados digitais" +
                                "\r\n";
                            msg += "- Falha de conexão com a internet" + "\r\n";
                            msg += "- Falha nos servidores do SEFAZ" + "\r\n\r\n";
                            msg +=
                                "Afirmamos que a produtora do software não se responsabiliza por decisões tomadas e/ou execuções realizadas com base nas informações acima." +
                                "\r\n\r\n";
                            mensagem.Append(msg);
                        }
                    }
                    result = mensagem.ToString();
                }
                catch (Exception ex)
                {
                    return "Erro: " + ex.Message;
                }
                return result;
            }
            catch (Exception ex)
            {
                return "Erro: " + ex.Message;
            }
            finally
            {

            }
        }

        /// <summary>
        /// Método usado para gerar lote das nfes     
        /// </summary>
        /// <param name="NomeArquivo">caminho da Nfe</param>     
        /// <param name="nroLote">Número do lote que será gerado tem que ser unico</param>
        /// <returns>Retorna o caminho do arquivo do lote</returns>
        public string GerarLote(string NomeArquivo, int nroLote)
        {
            // Builds a lot from one signed note. The expected lot path is
            // PastaXmlEnvio\Temp\<12-digit lot>-env-lot.xml, with arquivos\assinado\Temp replaced
            // by lotes. For lot 42 the name is 000000000042-env-lot.xml.
            try
            {
                FileInfo arquivo = new FileInfo(NomeArquivo);
                if (!arquivo.Exists)
                {
                    return ("Erro: Arquivo " + arquivo.FullName + " não localizado!");
                }

                string arqSalvar = Emp.Pastas.PastaXmlEnvio + "\\" + "Temp" + "\\" +
                                   nroLote.ToString("000000000000") + "-env-lot.xml";
                // The replace only changes the path when PastaXmlEnvio ends in arquivos\assinado.
                // In that case the lot lands in the lotes folder next to arquivos, the one
                // CriaPastasNFe creates.
                arqSalvar = arqSalvar.Replace(@"arquivos\assinado\Temp", "lotes");

                // An old file at that path is removed first, so the existence test below only sees
                // a lot written by this LoteNfe call.
                NFe.Components.Functions.DeletarArquivo(arqSalvar);
                NFe.Service.GerarXML test = new NFe.Service.GerarXML(Emp);
                test.LoteNfe(NomeArquivo, nroLote);
                // On success the source note is also copied, in its own folder, to NFe<digits from
                // its name>-<lot>-env-lot.xml. Copy swallows errors, so a failed copy does not
                // change the returned path.
                if (File.Exists(arqSalvar))
                {
                    string arq = "NFe" + NFeDllv2.Apoio.Fn.GetNumeric(arquivo.Name) + "-" +
                                 nroLote.ToString("000000000000") + "-env-lot.xml";
                    arq = arquivo.Directory.FullName + "\\" + arq;
                    Copy(arquivo.FullName, arq);
                    return arqSalvar;
                }
                else
                {
                    // When LoteNfe writes nothing the result is an empty string, not an Erro text,
                    // so callers must test for emptiness as well as for the prefix.
                    return string.Empty;
                }
            }
            catch (Exception ex)
            {
                return "Erro: " + ex.Message;
            }
        }            
       
        /// <summary>
        /// The version "2.00" is fixed in the request, and uf, cnpj, ie and cpf go straight to
        /// GerarXML. The request is processed here and again inside VerConsultaCadastro on the same
        /// file, which then polls for the reply.
        /// </summary>
        public string ConsultaCadastro(string uf, string cnpj, string ie, string cpf)
        {
            try
            {
                GerarXML xml = new GerarXML(Emp);                

                string arqXML = xml.ConsultaCadastro(string.Empty, uf, cnpj, ie, cpf, "2.00");

                Processar doc = new Processar(Emp);
                doc.ProcessaArquivo(Emp, arqXML, NFe.Components.Servicos.ConsultaCadastroContribuinte);

                // VerConsultaCadastro returns a RetConsCad when the reply was read, or a string
                // holding an error or the stock failure text. Anything that is not a RetConsCad
                // goes out through ToString unchanged.
                var ret = VerConsultaCadastro(arqXML);
                if (ret is RetConsCad)
                {
                    var retorno = ret as RetConsCad;

                    StringBuilder sResultado = new StringBuilder();

                    sResultado.Append("Retorno da Consulta: " + NFeDllv2.Apoio.Fn.VbCrLf);
                    sResultado.Append("Cnpj: " + retorno.CNPJ + NFeDllv2.Apoio.Fn.VbCrLf);
                    sResultado.Append("Cpf: " + retorno.CPF + NFeDllv2.Apoio.Fn.VbCrLf);
                    sResultado.Append("Código UF: " + retorno.cUF.ToString() + NFeDllv2.Apoio.Fn.VbCrLf);
                    sResultado.Append("Estado: " + retorno.UF + NFeDllv2.Apoio.Fn.VbCrLf);
                    sResultado.Append(retorno.infCad + NFeDllv2.Apoio.Fn.VbCrLf);
                    sResultado.Append("Status: " + retorno.xMotivo);

                    return sResultado.ToString();
                }
              
                return ret.ToString();


            }
            catch (Exception ex)
            {
                return "Erro: " + ex.Message;
            }
        }

        /// <summary>
        /// The reply path is PastaXmlRetorno\&lt;stem&gt;-ret-cons-cad.xml, where the stem is what
        /// ExtrairNomeArq gives for the request with -cons-cad.xml. The finally block deletes the
        /// error file, ArqRetornoXML and the reply after the poll has read it or given up; the
        /// request itself is left in place.
        /// </summary>
        public object VerConsultaCadastro(string XmlNfeDadosMsg)
        {
            string arqXMLEnvio = (Emp.Pastas.PastaXmlRetorno + "\\" + NFeDllv2.Apoio.Fn.ExtrairNomeArq(XmlNfeDadosMsg, @"-cons-cad.xml") + "-ret-cons-cad.xml");
            object Result = null;
            try
            {

                Processar process = new Processar(Emp);
                process.ProcessaArquivo(Emp, XmlNfeDadosMsg, NFe.Components.Servicos.ConsultaCadastroContribuinte);

                // tipo 2 chooses the registry-reply branch of the poll, and deleteFiles true
                // removes the reply or error file once it has been read.
                Result = EnviaArquivoERecebeResposta(2, arqXMLEnvio, Emp.Pastas.ArquivoErro, true);
            }
            catch (Exception ex)
            {
                return "Erro: " + ex.Message;
            }
            finally
            {
                NFeDllv2.Apoio.Fn.DeletarArquivo(Emp.Pastas.ArquivoErro);
                NFeDllv2.Apoio.Fn.DeletarArquivo(Emp.Pastas.ArqRetornoXML);
                NFeDllv2.Apoio.Fn.DeletarArquivo(arqXMLEnvio);
            }
            return Result;
        }

        /// <summary>
        /// Assina o arquivo XML
        /// </summary>
        /// <param name="pathArquivo">Caminho do arquivo XML a ser assinado</param>
        /// <returns>Retorna uma mensagem de acordo com a assinatura ou erro caso não seja assinado.</returns>
        public string AssinarArquivoXML(string pathArquivo, string tagURI)
        {
            // The signer's output is expected in PastaValidado as <stem>.xml and its report in
            // PastaXmlRetorno\<stem>-ret.xml. On success the output moves to
            // PastaXmlEnvio\<stem>-assinado.xml. For an input note.xml, PastaValidado\note.xml
            // becomes PastaXmlEnvio\note-assinado.xml.
            try
            {
                //Monta o caminho completo do arquivo de origem      
                string arqOrigem = Emp.Pastas.PastaValidado + "\\" + NFe.Components.Functions.ExtrairNomeArq(pathArquivo, ".xml") + ".xml";

                //Monta o caminho completo do arquivo de destino
                string arqDestino = Emp.Pastas.PastaXmlEnvio + "\\" + NFe.Components.Functions.ExtrairNomeArq(pathArquivo, ".xml") + "-assinado.xml";

                //Valida e assina o arquivo XML
                ValidarXML validarXML = new ValidarXML(pathArquivo, Emp);
                validarXML.ValidarAssinarXML(pathArquivo);

                //Obter o XML de retorno já que nos métodos para assinar nov0s não devolvem mais uma string e sim o XML no retorno
                string XmlRetorno = NFe.Components.Functions.ExtrairNomeArq(pathArquivo, ".xml") + "-ret.xml";
                XmlRetorno = Emp.Pastas.PastaXmlRetorno + "\\" + XmlRetorno;

                // A missing report makes LerXmlRetorno set a not-found text. That text is
                // non-empty, so it is returned as the result and a missing report never counts as
                // success. The report file is deleted after reading in every case.
                LerXmlRetorno arqXmlRet = new LerXmlRetorno(XmlRetorno, Emp);
                string result = arqXmlRet.Mensagem;
                // Success is recognised only by this phrase in the report's message, compared
                // ignoring case. Any other message is returned as the outcome and the file is not
                // moved.
                if (result.ToLower().Contains("assinado e validado com sucesso")) result = String.Empty;
                arqXmlRet.Delete();
                if (result.Length == 0)
                {
                    result = "Arquivo Assinado com sucesso: " + arqDestino;
                    if (!System.IO.Directory.Exists(Emp.Pastas.PastaValidado))
                        System.IO.Directory.CreateDirectory(Emp.Pastas.PastaValidado);

                    // The signed output must already be in PastaValidado. Otherwise the success
                    // text built above is replaced by this not-found error.
                    if (File.Exists(arqOrigem))
                    {
                        //Mover arquivo da validado para a pasta de envio
                        Move(arqOrigem, arqDestino);
                    }
                    else
                    {
                        return "Erro: Não foi possivel localizar o arquivo " + arqOrigem;
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                return "Erro:" + ex.Message;
            }
        }

        /// <summary>
        /// Metodo para obter a chave de acesso da NFe
        /// </summary>
        /// <param name="cUF">Código do Estado</param> 
        /// <param name="dtEmissao">Data de emissão da NFe</param>
        /// <param name="cnpjEmissor">CNPJ do Emissor</param>
        /// <param name="serie">Série do documento da NFe</param>
        /// <param name="noNFe">Número da NFe</param>
        /// <param name="tpEmis">Tipo de emissão da NFe</param>
        /// <returns>Retorna a chave com o digito verificador concatenado.</returns>
        public string ChaveAcessoNFe(string cUF, string dtEmissao, string cnpjEmissor, int modelo, int serie, int noNFe, int tpEmis, int codNum)
        {
            // The key is built from these pieces, in order: UF (2 digits), emission yyMM (4), CNPJ
            // as given, model (2), series (3), number (9), emission type and an 8-digit code. With
            // cUF "5", model 55, series 1, number 123 and tpEmis 1 the pieces are 05, 55, 001,
            // 000000123 and 1. The CNPJ is neither padded nor checked, so only a 14-digit string
            // gives 43 digits plus the check digit, 44 in all. Convert.ToDateTime parses dtEmissao
            // with the current culture.
            cUF = Convert.ToInt32(cUF).ToString("00");
            string data = Convert.ToDateTime(dtEmissao).ToString("yyMM");
            string mod = modelo.ToString("00");
            string serieStr = Convert.ToInt32(serie).ToString("000");
            string nnf = Convert.ToInt32(noNFe).ToString("000000000");
            string tpEmisStr = tpEmis.ToString();

            string chave = cUF + data + cnpjEmissor + mod + serieStr + nnf + tpEmisStr;
            chave = cUF + data;
            string chave2 = chave + cnpjEmissor + mod + serieStr + nnf;
            chave = cUF + data + cnpjEmissor + mod + serieStr + nnf + tpEmisStr;
            
            // The caller's numeric code is formatted to 9 digits and then cut to the last 8.
            string nre = codNum.ToString("000000000");
            // A codNum of up to 8 digits is padded: 12345 becomes 00012345. A larger value loses
            // its leading digits: 123456789 becomes 23456789.
            nre = NFeDllv2.Apoio.Fn.Right("00000000"+nre, 8);
            chave2 = chave + nre;
            return GeraDigito(chave2);
        }

        /// <summary>
        /// Gera o dígito de verificação da NFe
        /// </summary>
        /// <param name="args">Chave da NFe</param>
        /// <returns>Chave com o dígito verificador</returns>
        protected string GeraDigito(string args)
        {
            // Modulus 11 check digit. Digits are weighted 2, 3, ... 9 from the rightmost one
            // leftwards, and the weight goes back to 2 after 9. For "123": 3x2 + 2x3 + 1x4 = 16,
            // 16 mod 11 = 5, digit 11 - 5 = 6, result "1236". Remainders 0 and 1 give digit 0, so
            // the digit is always a single character from 0 to 9.
            int Soma = 0;
            int peso = 2;

            //Percorre o array e realiza o calculo.
            for (int i = args.Length; i > 0; i--)
            {
                // Each character is parsed on its own, so any non-digit makes Convert.ToInt32
                // throw and the exception goes to the caller.
                Soma += Convert.ToInt32(args.Substring(i - 1, 1)) * peso;
                peso++;
                if (peso > 9)
                {
                    peso = 2;
                }
            }

            Soma = Soma % 11;

            if ((Soma == 0) || (Soma == 1))
            {
                Soma = 0;
            }
            else
            {
                Soma = 11 - Soma;
            }

            return args + Soma.ToString();
        }

        /// <summary>
        /// Localiza o XML da NFe no Local Oficial ou de Validação
        /// </summary>
        /// <param name="chNFe">Chave da Nota Fiscal</param>
        /// <returns>Caminho do arquivo localizado</returns>
        public string LocalizaXmlNota(string chNFe)
        {
            // Search order, first hit wins: NFe<key>-assinado.xml in PastaXmlEnvio, then any name
            // containing the key in PastaXmlEnvio, then PastaValidado, then PastaValidar.
            // GetNotaByKey uses its second argument as a wildcard fragment, and only files
            // LerXmlRetorno classifies as a note count. Not found gives an empty string.
            string arqXML = string.Empty;

            if (arqXML.Length == 0)
                arqXML = GetNotaByKey(new DirectoryInfo(Emp.Pastas.PastaXmlEnvio), "NFe" + chNFe + "-assinado.xml");
            if (arqXML.Length == 0)
                arqXML = GetNotaByKey(new DirectoryInfo(Emp.Pastas.PastaXmlEnvio), chNFe);
            if (arqXML.Length == 0)
                arqXML = GetNotaByKey(new DirectoryInfo(Emp.Pastas.PastaValidado), chNFe);
            if (arqXML.Length == 0)
                arqXML = GetNotaByKey(new DirectoryInfo(Emp.Pastas.PastaValidar), chNFe);

            return arqXML;
        }

        /// <summary>
        /// Only PastaXmlEnvio is searched, unlike LocalizaXmlNota. GetNotaByKey returns an empty
        /// string when nothing matches, and File.Exists of that is false.
        /// </summary>
        public bool NFeExisteComputador(string chNFe)
        {
            string arqXML = GetNotaByKey(new DirectoryInfo(Emp.Pastas.PastaXmlEnvio), chNFe);
            return File.Exists(arqXML);
        }

        /// <summary>
        /// Where the note is stored depends on a SignedInfo element. Signed XML goes to
        /// PastaXmlEnvio\NFe&lt;key&gt;-assinado.xml, the first place LocalizaXmlNota looks;
        /// unsigned XML goes to PastaValidar\NFe&lt;key&gt;.xml. Empty input, malformed XML or any
        /// IO error returns false.
        /// </summary>
        public bool SalvaNFeComputador(string chNFe, string xml)
        {
            try
            {
                if (xml.Length == 0)
                    return false;

                XmlDocument docAssinatura = new XmlDocument();
                docAssinatura.LoadXml(xml);
                bool isAssinado = docAssinatura.GetElementsByTagName("SignedInfo").Count > 0;
                string pathParaSalvar = Emp.Pastas.PastaXmlEnvio + "\\NFe" + chNFe + "-assinado.xml";
                if (!isAssinado)
                    pathParaSalvar = Emp.Pastas.PastaValidar + "\\NFe" + chNFe + ".xml";

                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xml);

                StreamWriter SW; //Cria o StreamWriter
                // The XML is written through the shared ArqRetornoXML scratch file and then moved
                // into place, so that file is overwritten by every save.
                SW = File.CreateText(Emp.Pastas.ArqRetornoXML);
                SW.Write(doc.OuterXml);
                SW.Close();
                Move(Emp.Pastas.ArqRetornoXML, pathParaSalvar);
                return true;

            }
            catch (Exception)
            {
                return false;
            }

        }

        /// <summary>
        /// Every move in this class goes through NFe.Components.Functions.Move; the replace and
        /// folder behaviour is whatever that helper does.
        /// </summary>
        public void Move(string arquivoOrigem, string arquivoDestino)
        {
            NFe.Components.Functions.Move(arquivoOrigem, arquivoDestino);
        }

        /// <summary>
        /// A copy onto the same path, compared ignoring case, does nothing, because deleting the
        /// target would also delete the source. Otherwise the target is deleted and its folder
        /// created before File.Copy. Every error is swallowed, so callers cannot tell a failed copy
        /// from a successful one.
        /// </summary>
        public void Copy(string arquivoOrigem, string arquivoDestino)
        {
            try
            {
                if (arquivoOrigem.ToLower() == arquivoDestino.ToLower())
                    return;

                if (File.Exists(arquivoDestino))
                    File.Delete(arquivoDestino);

                if (!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(arquivoDestino)))
                    System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(arquivoDestino));

                File.Copy(arquivoOrigem, arquivoDestino);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Método para determinar a assinatura da Nfe
        /// </summary>
        /// <param name="xmlNfePath">Caminho do arquivo XML da NFe</param>
        /// <returns>Retorna true se o arquivo estiver assinado</returns>
        public bool IsNFeAssinada(string xmlNfePath)
        {
            // A note counts as signed when at least one SignedInfo element is anywhere in the
            // document. A missing or malformed file counts as unsigned instead of throwing.
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(xmlNfePath);
                var nodes = doc.GetElementsByTagName("SignedInfo");
                if (nodes == null) return false;
                if (nodes.Count == 0) return false;

            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Obtém o modelo do documento a partir do lote transmitido com o recibo informado.
        /// </summary>
        /// <param name="folder">Pasta onde estão os lotes transmitidos</param>
        /// <param name="nrRecibo">Número do recibo do lote</param>
        /// <returns>O modelo do documento, "55" quando não localizado</returns>
        protected string ObterModeloFromLote(string folder, string nrRecibo)
        {
            // Looks for a file named *nRec<receipt>.xml, the pattern NfeRecepcao gives an accepted
            // lot when it moves it to its transmitidos folder, and returns the mod of the first
            // infNFe that has one. Every miss gives "55": missing folder, no matching file
            // (arquivos[0] throws and is caught), unreadable XML or no mod element.
            try
            {
                DirectoryInfo diretorio = new DirectoryInfo(folder);
                if (!diretorio.Exists)
                    return "55"; // Padrão NFe

                // With several matching files only the first returned by GetFiles is read; that
                // order is the file system's.
                FileInfo[] arquivos = diretorio.GetFiles("*nRec" + nrRecibo + ".xml");
                FileInfo arquivo = arquivos[0];

                XmlDocument doc = new XmlDocument();
                doc.Load(arquivo.FullName);
                XmlNodeList infAdic = doc.GetElementsByTagName("infNFe");
                if (infAdic != null)
                {
                    if (infAdic.Count > 0)
                    {

                        foreach (XmlNode node in infAdic)
                        {
                            XmlElement nodeInfAdic = (XmlElement)node;
                            if (nodeInfAdic.GetElementsByTagName("mod")[0] != null)
                            {
                                string modelo = nodeInfAdic.GetElementsByTagName("mod")[0].InnerText;
                                return modelo;
                            }
                        }
                    }
                }
                return "55";
            }
            catch (Exception)
            {
                return "55";
            }
        }
        #endregion
    
        #region -> Métodos Privados

        /// <summary>
        /// Método para listar o arquivo de erros 
        /// </summary>
        /// <param name="errorFile">Arquivo a ser lido</param>
        /// <returns>Retorna um string com o conteúdo do arquivo</returns>
        protected string GetErro(string errorFile)
        {

            // Reads the error file in the ANSI code page of the pt-BR culture, adds the Erro:
            // prefix and deletes the file so the next operation sees no stale error. A failed
            // delete is ignored. A missing file gives an empty string without the prefix.
            if (!System.IO.File.Exists(errorFile))
                return string.Empty;

            System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo("pt-BR");
            string ret = string.Empty;
            ret = System.IO.File.ReadAllText(errorFile, System.Text.Encoding.GetEncoding(culture.TextInfo.ANSICodePage));
            ret = "Erro: " + ret;
            try
            {
                File.Delete(errorFile);
            }
            catch (Exception) { }
            return ret;
        }

        /// <summary>
        /// Candidates are all files whose names contain the fragment, newest creation time first.
        /// Each is parsed by LerXmlRetorno, and the first one classified as NFe wins. A missing
        /// folder, no match or any exception while listing gives an empty string.
        /// </summary>
        protected string GetNotaByKey(DirectoryInfo dir, string chave)
        {
            if (!dir.Exists)
                return string.Empty;
            try
            {
                FileInfo[] arquivos = dir.GetFiles("*" + chave + "*").OrderByDescending(p => p.CreationTime).ToArray();
                for (int x = 0; x < arquivos.Length; x++)
                {
                    LerXmlRetorno arquivo = new LerXmlRetorno(arquivos[x].FullName, Emp);
                    if (arquivo.TipoArquivo == LerXmlRetorno.tipo.NFe)
                    {
                        return arquivo.Arquivo.FullName;
                    }
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
            return string.Empty;
        }

        /// <summary>
        /// Default tag matching the result texts built in this class. "Arquivo Xml Envio:" lines do
        /// not match, because "envio" comes between "xml" and the colon.
        /// </summary>
        protected string GetFilePathFromLog(string log)
        {
            return GetFilePathFromLog(log, "Arquivo Xml:");
        }

        /// <summary>
        /// Uses the last line containing the tag and returns the text after the tag, up to and
        /// including the first ".xml". The tag is matched ignoring case and spaces are removed before
        /// the cut; the path keeps its case (file names are case-sensitive under Mono).
        /// </summary>
        protected string GetFilePathFromLog(string log, string tag)
        {
            // Example: with the lines "Arquivo Xml Envio: X:\a\req.xml" and "Arquivo Xml:
            // X:\b\reply.xml" only the second matches. Without spaces it becomes
            // "ArquivoXml:X:\b\reply.xml", the split on "arquivoxml:" leaves "" and
            // "X:\b\reply.xml", and the result is X:\b\reply.xml. A text without the tag gives an
            // empty string, and an exception gives an Erro text.
            try
            {
                tag = tag.ToLower();
                if (log.ToLower().Contains(tag))
                {
                    string[] lista = log.Split(new string[] { NFeDllv2.Apoio.Fn.VbCrLf }, StringSplitOptions.None);
                    for (int i = 0; i < lista.Length; i++)
                    {
                        // Lines are split on VbCrLf only. In a text without those separators the
                        // whole text is the one candidate line, and the split below keeps what
                        // follows the first occurrence of the tag.
                        if (lista[i].ToLower().Contains(tag.ToLower()))
                            log = lista[i];
                    }
                    lista = System.Text.RegularExpressions.Regex.Split(log.Replace(" ", string.Empty).Replace(NFeDllv2.Apoio.Fn.VbCrLf, string.Empty).Trim(), System.Text.RegularExpressions.Regex.Escape(tag.Replace(" ", string.Empty).Trim()), System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                    string arqXML = lista[1];
                    // Contains here is case-sensitive, so only a lower-case ".xml" cuts off
                    // trailing text. A path ending in ".XML" is returned together with anything
                    // after it on the line.
                    if (arqXML.Contains(".xml"))
                    {
                        lista = NFeDllv2.Apoio.Fn.Split(arqXML, ".xml");
                        arqXML = lista[0] + ".xml";
                    }
                    return arqXML;
                }
                return string.Empty;
            }
            catch (Exception ex)
            {
                return ("Erro: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns the first descendant named element under the first node in pai that has one.
        /// null when none has it, or when a node is not an XmlElement, because the cast then throws
        /// and is caught.
        /// </summary>
        protected XmlElement GetElementXml(XmlNodeList pai, string element)
        {
            XmlElement retValue = null;
            try
            {
                foreach (XmlNode node in pai)
                {
                    XmlElement nodePai = (XmlElement)node;
                    if (nodePai.GetElementsByTagName(element)[0] != null)
                    {
                        retValue = (XmlElement)nodePai.GetElementsByTagName(element)[0];
                        return retValue;
                    }
                }
            }
            catch (Exception)
            {
                retValue = null;
            }
            return retValue;
        }

        #endregion

        /// <summary>
        /// Metodo para obter a distribuicao da NFE
        /// </summary>
        /// <param name="chNFe">Chave da Nfe</param>        
        /// <returns>Retorna o caminho do arquivo da distribuição da NFe</returns>
        public string DistribuicaoNFe(string chNFe)
        {
            // Gets the distribution file for a key without a known receipt. The 4-argument
            // overload receives empty receipt and reply paths, so it finds both through
            // NfeConsulta.
            string xmlNfeProc = string.Empty;

                try
                {
                    // DownloadNfe runs on every call, even when a local copy exists. Its result is
                    // a file path or an error text, and File.Exists separates the two on the next
                    // lines.
                    string _retDownload = DownloadNfe(chNFe);

                    string xmlNfePath = LocalizaXmlNota(chNFe);
                    // A note not kept here is taken from the download's proc file.
                    if (xmlNfePath.Length == 0 && File.Exists(_retDownload)) xmlNfePath = _retDownload;

                    if (xmlNfePath.Length == 0)
                    {
                        return "Erro: Não foi possível obter o xml da Nfe na pasta: " + Emp.Pastas.PastaXmlEnvio;
                    }
                    return DistribuicaoNFe(chNFe, string.Empty, xmlNfePath, string.Empty);
                }
                catch (Exception ex)
                {
                    return "Erro: "+ ex.Message;
                }
        }

        /// <summary>
        /// Local search first: any file in PastaXmlEnviado whose name contains the receipt and
        /// whose message reports authorization. That includes reply copies NfeRetRecepcao places
        /// there. A missing PastaXmlEnviado makes GetFiles throw, which gives an Erro text before
        /// any query is sent.
        /// </summary>
        protected string GetArqConsultaLote(string nrRecibo)
        {
            try
            {
                string arqConsulta = string.Empty;
                DirectoryInfo diretorio = new DirectoryInfo(Emp.Pastas.PastaXmlEnviado);
                FileInfo[] arquivos = diretorio.GetFiles("*" + nrRecibo + "*");

                for (int i = 0; i < arquivos.Length; i++)
                {
                    LerXmlRetorno arq = new LerXmlRetorno(arquivos[i].FullName, Emp);
                    // The phrase is compared in lower case, so any reply type whose message
                    // contains it qualifies, whatever element it came from.
                    if (arq.Mensagem.ToLower().Contains("autorizado o uso"))
                        return arq.Arquivo.FullName;
                }
                
                # region Consulta o lote no Sefaz
                if (arqConsulta.Length == 0)
                {
                    // Otherwise the lot is queried again through NfeRetRecepcao. The result is a
                    // path only when the text names an existing reply file; otherwise it is the
                    // query's own text, so callers test it with File.Exists.
                    string arqTemp = NfeRetRecepcao(nrRecibo);
                    // An authorized reply names its answer file after "Arquivo Xml:"; any other
                    // returned text is used as is.
                    string arqResposta = GetFilePathFromLog(arqTemp);
                    if (File.Exists(arqResposta))
                        arqConsulta = arqResposta;
                    else
                        arqConsulta = arqTemp;
                }
                #endregion
                return arqConsulta;
            }
            catch (Exception ex )
            {
                return "Erro: " + ex.Message;
            }
        }

        /// <summary>
        /// Obtem a Distribuição da NFe
        /// </summary>
        /// <param name="chNFe">Chave da Nfe</param>
        /// <param name="nRecLote">Nro do Recibo do Lote (opcional)</param>
        /// <returns>Retorna o Arquivo da Distribuição da NFe</returns>
        public string DistribuicaoNFe(string chNFe, string nRecLote)
        {
            // The request, error and reply files of an earlier receipt query for this receipt are
            // cleared before querying.
            GerenciaArquivos arqs = new GerenciaArquivos(Emp);
            arqs.CriaArquivosNfeRetRecepcao(nRecLote);
            arqs.ExcluiArquivos();

            // The note is queried by key first. Only when that text lacks "autorizado o uso" is
            // the receipt queried, and if that also fails its text is returned as the result.
            string pathRec = NfeConsulta(chNFe);
            if (!pathRec.ToLower().Contains("autorizado o uso"))
            {
                //Ao consultar por este método ele mostra a mensagem de erro pois não retorna o xml como no WebService original
                //entao chamo o outro método que retorna o lote ao invez do xml
                pathRec = NfeRetRecepcao(nRecLote);
                if (!pathRec.ToLower().Contains("autorizado o uso"))
                    return pathRec;
            }
            // pathRec becomes the reply path taken from the "Arquivo Xml:" line. The protocol read
            // from that reply replaces nRecLote, so from here nRecLote holds a protocol number,
            // which the 4-argument overload only tests for emptiness.
            pathRec = GetFilePathFromLog(pathRec);

            var RetRecepcao = new LerXmlRetorno(new FileInfo(pathRec).FullName, Emp);
            nRecLote = RetRecepcao.NumeroProtocolo;
            if (nRecLote.Length > 0)
                pathRec = RetRecepcao.Arquivo.FullName;

            // When no local note exists the 1-argument overload is used instead, which also
            // downloads the note. Its file is moved to the standard
            // FTPPastaAutorizados\<key>-procNFe.xml name unless it already has it.
            string xmlNfePath = LocalizaXmlNota(chNFe);
            if (xmlNfePath.Length == 0)
            {

                string result = DistribuicaoNFe(chNFe);
                if (File.Exists(result))
                {
                    string ftp1 = Emp.Pastas.FTPPastaAutorizados + "\\" + chNFe + "-procNFe.xml";
                    if (ftp1.ToLower() != result.ToLower()) Move(result, ftp1);
                    return ftp1;
                }
                else
                {
                    StringBuilder mensagem1 = new StringBuilder();
                    mensagem1.Append("Erro ao Gerar a Distribuição: " + NFeDllv2.Apoio.Fn.VbCrLf);
                    mensagem1.Append(result + NFeDllv2.Apoio.Fn.VbCrLf);
                    return mensagem1.ToString();
                }
            }

            return DistribuicaoNFe(chNFe, nRecLote, xmlNfePath, pathRec);
        }
        /// <summary>
        /// Metodo para obter a distribuicao da NFE
        /// </summary>
        /// <param name="chNFe">Chave da Nfe</param>
        /// <param name="nRecLote">Número do lote</param>
        /// <param name="xmlNfePath">Caminho do arquivo XML Oficial</param>
        /// <param name="pathRecLote">Caminho do arquivo de retorno segundo a SEFAZ</param>
        /// <returns>Retorna o caminho do arquivo da distribuição da NFe</returns>
        public string DistribuicaoNFe(string chNFe, string nRecLote, string xmlNfePath, string pathRecLote)
        {
            // Assembles nfeProc from the signed NFe element of the note file, the first protNFe of
            // the reply and every procEventoNFe in the reply, in that order. The result is written
            // to FTPPastaAutorizados\<key>-procNFe.xml. Missing inputs are filled in turn:
            // protocol and reply by NfeConsulta, note path by LocalizaXmlNota, reply by
            // GetArqConsultaLote and finally a forced NfeConsulta.
            if (chNFe.Length == 0)
            {
                return "Erro: Necessário informar a Chave da NFe";
            }

            // With no receipt, the key query must succeed. Its reply file survives because
            // NfeConsulta keeps the reply when the note is authorized.
            if (nRecLote.Length == 0)
            {
                string pathRec = NfeConsulta(chNFe);
                if (!pathRec.ToLower().Contains("autorizado o uso"))
                    return pathRec;
                pathRec = GetFilePathFromLog(pathRec);

                var RetRecepcao = new LerXmlRetorno(new FileInfo(pathRec).FullName, Emp);
                nRecLote = RetRecepcao.NumeroProtocolo;
                if (nRecLote.Length > 0)
                    pathRecLote = RetRecepcao.Arquivo.FullName;
            }
            if (nRecLote.Length == 0)
            {
                return "Erro: Não foi possível obter o número do lote!";
            }

            // A path that does not exist, including an empty one, is replaced by the local search
            // result.
            if (!File.Exists(xmlNfePath))
            {
                xmlNfePath = LocalizaXmlNota(chNFe);
            }

            if (!File.Exists(xmlNfePath))
            {
                return "Erro: Não foi possível obter o arquivo da Nfe na pasta " + Emp.Pastas.PastaXmlEnvio;
            }
            // Only a note with a SignedInfo element is used, because its NFe element is copied
            // into the output unchanged.
            if (!IsNFeAssinada(xmlNfePath)) return "Erro: o Documento xml da Nfe na pasta: " + xmlNfePath + " não está assinado!";

            XmlDocument doc = new XmlDocument();
            doc.Load(xmlNfePath);
            // A missing reply path first tries the local and receipt-based search of
            // GetArqConsultaLote, then a key query whose reply file is used directly.
            if (!File.Exists(pathRecLote))
            {
                pathRecLote = GetArqConsultaLote(nRecLote);
                if (!File.Exists(pathRecLote))
                {
                    //Faz uma consulta forçada usando a chave da NFe como parametro
                    string pathConsulta = NfeConsulta(chNFe);
                    if (!pathConsulta.ToLower().Contains("autorizado o uso"))
                        return "Erro ao Consultar a Nota Fiscal: " + pathConsulta;
                    pathConsulta = GetFilePathFromLog(pathConsulta);

                    var RetRecepcao = new LerXmlRetorno(new FileInfo(pathConsulta).FullName, Emp);
                    nRecLote = RetRecepcao.NumeroProtocolo;
                    if (nRecLote.Length > 0)
                        pathRecLote = RetRecepcao.Arquivo.FullName;
                }
            }

            XmlDocument docLote = new XmlDocument();
            docLote.Load(pathRecLote);
            // Only the first protNFe of the reply and the first NFe of the note are used. A reply
            // covering several notes contributes its first protocol, whatever key that protocol
            // belongs to.
            XmlNodeList nodesRecibo = docLote.GetElementsByTagName("protNFe");
            if (nodesRecibo.Count == 0) return "Erro: Elemento protNFe não localizado no recibo";

            XmlNodeList protNFe = doc.GetElementsByTagName("NFe");
            if (protNFe.Count == 0) return "Erro: Elemento NFe não localizado no arquivo NFe " + pathRecLote;

            XmlNodeList procEventoNFe = docLote.GetElementsByTagName("procEventoNFe");
            bool atributodeRetorno = false;
            string idRetorno = NFeDllv2.Apoio.Fn.GetAtributeValue(nodesRecibo, "id");
            // The Id check looks at the first child of protNFe, normally infProt, because
            // XmlDocument drops whitespace nodes by default. Any failure here leaves
            // atributodeRetorno false, so an Id is added below.
            try
            {
                //Atributo "Id" do elemento "infProt" que pertence a pasta de retorno, consultar os atributos, muitos não possuem esse Atributo
                for (int i = 0; i < nodesRecibo[0].FirstChild.Attributes.Count; i++)
                {
                    if (nodesRecibo[0].FirstChild.Attributes[i].Name.ToLower() == "id") atributodeRetorno = true;
                }
            }
            catch (Exception) { }
            if (!atributodeRetorno)
            {
                try
                {
                    //Adicionar atributo prot nrec da pasta de retorno
                    LerXmlRetorno retRecepcaoProt = new LerXmlRetorno(pathRecLote, Emp);
                    XmlAttribute newAttribute = docLote.CreateAttribute("Id");
                    // The added Id is "ID" followed by the reply's protocol number, so protocol
                    // 123 gives ID123. It is set on the node inside docLote, which means the
                    // OuterXml taken below already includes it.
                    newAttribute.Value = "ID" + retRecepcaoProt.NumeroProtocolo;


                    XmlElement xmlElementProt =
                        (XmlElement)nodesRecibo[0].FirstChild;
                    xmlElementProt.SetAttributeNode(newAttribute);
                }
                catch (Exception) { }
            }

            string nameSpace = NFe.Components.NFeStrConstants.NAME_SPACE_NFE;

            StringBuilder buffer = new StringBuilder();

            buffer.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
            // The nfeProc version is Emp.VersaoNFe, not the version written in the note file.
            buffer.Append("<nfeProc xmlns=\"" + nameSpace + "\" versao=\"" + Emp.VersaoNFe + "\">");
            buffer.Append(protNFe[0].OuterXml);
            buffer.Append(nodesRecibo[0].OuterXml);
            // Every procEventoNFe in the reply is appended after the protocol, so events returned
            // by the situation query travel with the note.
            if (procEventoNFe != null)
            {
                if (procEventoNFe.Count > 0)
                {
                    for (int i = 0; i < procEventoNFe.Count; i++)
                    {
                        buffer.Append(procEventoNFe[i].OuterXml);
                    }
                }
            }
            buffer.Append("</nfeProc>");

            doc = new XmlDocument();
            // The built text is parsed again before saving, so a malformed combination throws here
            // instead of producing a broken file.
            doc.LoadXml(buffer.ToString());
            string FTPNfeProc = Emp.Pastas.FTPPastaAutorizados + "\\" + chNFe + "-procNFe.xml";
            if (System.IO.File.Exists(FTPNfeProc)) File.Delete(FTPNfeProc);
            StreamWriter SW;
            // File.CreateText writes UTF-8 without a byte order mark, which matches the
            // declaration kept in OuterXml. Any existing file was deleted just above.
            SW = File.CreateText(FTPNfeProc); //Cria o StreamWriter
            SW.Write(doc.OuterXml);
            SW.Close();

            return FTPNfeProc;
        }
        /// <summary>
        /// Metodo para obter a distribuicao da NFE
        /// </summary>
        /// <param name="xmlNfePath">Caminho do arquivo XML Oficial</param>
        /// <param name="pathRecLote">Caminho do arquivo de retorno segundo a SEFAZ</param>
        /// <returns>Retorna o caminho do arquivo da distribuição da NFe</returns>
        public string DistribuicaoNFe(FileInfo xmlNfePath, FileInfo pathRecLote)
        {
            // Same assembly as the string overload, with both files given by the caller and
            // nothing queried. The output name uses the key LerXmlRetorno read from the reply, so
            // a reply from which no chNFe was read produces FTPPastaAutorizados\-procNFe.xml.
            if (!xmlNfePath.Exists)
            {
                return "Erro: Não foi possível obter o arquivo da Nfe na pasta " + xmlNfePath.FullName;
            }

            if (!pathRecLote.Exists)
            {
                return "Erro: Não foi possível obter o arquivo da Nfe na pasta " + pathRecLote.FullName;
            }

            if (!IsNFeAssinada(xmlNfePath.FullName))
            {
                return "Erro: o Documento xml da Nfe na pasta: " + xmlNfePath + " não está assinado!";
            }

            // The reply is parsed once here for its key and protocol, and loaded again below as a
            // raw document for copying.
            var retRecepcao = new LerXmlRetorno(pathRecLote.FullName, Emp);

            XmlDocument xmlNFe = new XmlDocument();
            xmlNFe.Load(xmlNfePath.FullName);
            XmlDocument xmlRec = new XmlDocument();
            xmlRec.Load(pathRecLote.FullName);

            XmlNodeList nodesRecibo = xmlRec.GetElementsByTagName("protNFe");
            if (nodesRecibo.Count == 0) return "Erro: Elemento protNFe não localizado no recibo";

            XmlNodeList protNFe = xmlNFe.GetElementsByTagName("NFe");
            if (protNFe.Count == 0) return "Erro: Elemento NFe não localizado no arquivo NFe " + pathRecLote;

            XmlNodeList procEventoNFe = xmlRec.GetElementsByTagName("procEventoNFe");

            bool atributodeRetorno = false;
            string idRetorno = NFeDllv2.Apoio.Fn.GetAtributeValue(nodesRecibo, "id");
            try
            {
                //Atributo "Id" do elemento "infProt" que pertence a pasta de retorno, consultar os atributos, muitos não possuem esse Atributo
                for (int i = 0; i < nodesRecibo[0].FirstChild.Attributes.Count; i++)
                {
                    if (nodesRecibo[0].FirstChild.Attributes[i].Name.ToLower() == "id") atributodeRetorno = true;
                }
            }
            catch (Exception) { }
            if (!atributodeRetorno)
            {
                try
                {
                    //Adicionar atributo prot nrec da pasta de retorno
                    XmlAttribute newAttribute = xmlRec.CreateAttribute("Id");
                    newAttribute.Value = "ID" + retRecepcao.NumeroProtocolo;

                    XmlElement xmlElementProt =
                        (XmlElement)nodesRecibo[0].FirstChild;
                    xmlElementProt.SetAttributeNode(newAttribute);
                }
                catch (Exception) { }
            }

            string nameSpace = NFe.Components.NFeStrConstants.NAME_SPACE_NFE;

            StringBuilder buffer = new StringBuilder();
            buffer.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
            buffer.Append("<nfeProc xmlns=\"" + nameSpace + "\" versao=\"" + Emp.VersaoNFe + "\">");
            buffer.Append(protNFe[0].OuterXml);
            buffer.Append(nodesRecibo[0].OuterXml);
            if (procEventoNFe != null)
            {
                if (procEventoNFe.Count > 0)
                {
                    for (int i = 0; i < procEventoNFe.Count; i++)
                    {
                        buffer.Append(procEventoNFe[i].OuterXml);
                    }
                }
            }
            buffer.Append("</nfeProc>");

            xmlRec = new XmlDocument();
            xmlRec.LoadXml(buffer.ToString());

            // Unlike the string overload, the key in the file name comes from the reply, not from
            // a parameter.
            string FTPNfeProc = Emp.Pastas.FTPPastaAutorizados + "\\" + retRecepcao.chNFe + "-procNFe.xml";
            if (System.IO.File.Exists(FTPNfeProc)) File.Delete(FTPNfeProc);
            StreamWriter SW;
            SW = File.CreateText(FTPNfeProc); //Cria o StreamWriter
            SW.Write(xmlRec.OuterXml);
            SW.Close();

            return FTPNfeProc;
        }
        /// <summary>
        /// Método para enviar um email com a Nfe em questão                
        /// </summary>
        /// <param name="emailDest">Email</param> 
        /// <param name="assunto">Assunto do email a ser enviado para o cliente</param>   
        /// <param name="msg">Mensagem do email</param> 
        /// <param name="pathFile">Caminho do arquivo a ser anexado junto com o email</param>
        /// <returns>Sempre false</returns>
        public bool EnviaEmail(string emailDest, string assunto, string msg, string pathFile)
        {
            return false;
        }
        /// <summary>
        /// Método para gerar NFe a partir dos dados informados
        /// </summary>
        /// <returns>String vazia</returns>
        public string GeraNFe(string[] ide, string[] emit, string[] dest, string[,] detProd, string[] total, string[] transp, string[] cobr, string[] infAdic, bool assinar)
        {
            return string.Empty;
        }
        /// <summary>
        /// Método para consultar a situação de uma Nfe
        /// </summary>
        /// <param name="chNFe">Chave da Nfe a ser consultada</param>
        /// <returns>Mensagem com o retorno da pesquisa</returns>
        public string NfeConsulta(string chNFe)
        {
            // Request PastaXmlEnvio\<key>-ped-sit.xml, reply in PastaXmlRetorno with -sit.xml. An
            // authorized note gives a multi-line text ending in "Arquivo Xml: <reply>", which
            // DistribuicaoNFe parses. Any other reply gives its bare message.
            try
            {
                #region Envia o XML
                GerenciaArquivos arqs = new GerenciaArquivos(Emp);
                arqs.CriaArquivosNfeConsulta(chNFe);
                arqs.ExcluiArquivos();

                FileInfo arquivo = arqs.ArquivoEnvio;
                GerarXML gerarXml = new GerarXML(Emp);

                // Consulta receives the -ped-sit.xml suffix, environment, emission type, key and
                // Emp.VersaoNFe. Processar below is given the ArquivoEnvio path for the request.
                gerarXml.Consulta(NFe.Components.TipoAplicativo.Nfe, "-ped-sit.xml", Emp.tpAmb, Emp.tpEmis, chNFe, Emp.VersaoNFe);
                if (!System.IO.Directory.Exists(gerarXml.Emp.Pastas.PastaXmlRetorno))
                    System.IO.Directory.CreateDirectory(gerarXml.Emp.Pastas.PastaXmlRetorno);

                // This flag governs deletion of the reply in the finally block. It is cleared on
                // authorization, and in the other branch once the combined file has replaced the
                // reply.
                bool deleteArqEnvio = true;

                string arqretorno = arqs.ArquivoRetorno.FullName;

                StringBuilder mensagem = new StringBuilder();
                try
                {
                    Processar process = new Processar(Emp);
                    process.ProcessaArquivo(Emp, arquivo.FullName, NFe.Components.Servicos.NFePedidoConsultaSituacao);

                    // Without a reply, the error file's text wins. Otherwise the result names the
                    // reply path that was expected.
                    if (!File.Exists(arqretorno))
                    {
                        if (File.Exists(Emp.Pastas.ArquivoErro))
                        {
                            mensagem.Append(GetErro(Emp.Pastas.ArquivoErro));
                        }
                        else
                        {
                            mensagem.Append("Erro: resposta não obtida pelo servidor: " + arqretorno);
                        }
                    }
                    else
                    {
                        var retorno = new LerXmlRetorno(arqretorno, Emp);
                        // Success is the phrase "autorizado o uso da nf" in the message, compared
                        // ignoring case, not a cStat value.
                        if (retorno.Mensagem.ToLower().Contains("autorizado o uso da nf"))
                        {
                            DateTime? dh = retorno.GetDataRecbto();
                            mensagem.Append("Lote processado" + NFeDllv2.Apoio.Fn.VbCrLf);
                            if (dh != null)
                                mensagem.Append("Lote gerado em: " + dh.Value.ToString("dd/MM/yyyy") + " às " +
                                                dh.Value.ToString("hh:mm") + NFeDllv2.Apoio.Fn.VbCrLf);
                            mensagem.Append("Chave: " + retorno.chNFe + NFeDllv2.Apoio.Fn.VbCrLf);
                            mensagem.Append("Nro Protocolo: " + retorno.NumeroProtocolo + NFeDllv2.Apoio.Fn.VbCrLf);
                            mensagem.Append("Nro Recibo Lote: " + retorno.NumeroReciboLote +
                                            NFeDllv2.Apoio.Fn.VbCrLf);
                            mensagem.Append("Status: Enviado" + NFeDllv2.Apoio.Fn.VbCrLf);
                            mensagem.Append("Retorno Sefaz: " + retorno.Mensagem + NFeDllv2.Apoio.Fn.VbCrLf);

                            mensagem.Append("=======================" + NFeDllv2.Apoio.Fn.VbCrLf);
                            mensagem.Append("Arquivo Xml Envio: " + arquivo.FullName + NFeDllv2.Apoio.Fn.VbCrLf);
                            mensagem.Append("Arquivo Xml: " + retorno.Arquivo.FullName + NFeDllv2.Apoio.Fn.VbCrLf);
                            // Keeping the reply is what lets the callers' GetFilePathFromLog and
                            // LerXmlRetorno read it after this method returns.
                            deleteArqEnvio = false;
                        }
                        else
                        {
                            // For any other reply the request and reply are combined and saved
                            // under the reply's name in PastaXmlRetorno, which is the reply path
                            // itself. The original is deleted after being loaded, so the file left
                            // behind holds the request with the reply appended. A failure leaves
                            // the flag set and the reply is deleted.
                            try
                            {
                                FileInfo arqRetorno = new FileInfo(arqretorno);
                                XmlDocument docRetorno = new XmlDocument();
                                docRetorno.Load(arqretorno);

                                XmlDocument docenv = new XmlDocument();
                                docenv.Load(arquivo.FullName);

                                XmlNode nRetorno = docenv.ImportNode(docRetorno.DocumentElement, true);
                                docenv.DocumentElement.AppendChild(nRetorno);
                                // Salva um arquivo para eventual homologação

                                string arquivoComplemento = Emp.Pastas.PastaXmlRetorno + "\\" + arqRetorno.Name;
                                NFeDllv2.Apoio.Fn.DeletarArquivo(arquivoComplemento);
                                deleteArqEnvio = false;
                                docenv.Save(arquivoComplemento);
                            }
                            catch (Exception) { }
                            mensagem.Append(retorno.Mensagem);
                        }

                    }

                }
                finally
                {
                    // The error file, ArqRetornoXML and the request are always deleted. The reply
                    // is deleted only while the flag is still set.
                    NFeDllv2.Apoio.Fn.DeletarArquivo(Emp.Pastas.ArquivoErro);
                    if (deleteArqEnvio)
                        NFeDllv2.Apoio.Fn.DeletarArquivo(arqretorno);
                    NFeDllv2.Apoio.Fn.DeletarArquivo(Emp.Pastas.ArqRetornoXML);
                    NFeDllv2.Apoio.Fn.DeletarArquivo(arquivo.FullName);
                }
                return mensagem.ToString();
                #endregion
            }
            catch (Exception ex)
            {
                // Outer failures return the bare exception message without an Erro prefix.
                return ex.Message;
            }
            finally
            {

            }


        }
       

        #region MDF-e

        /// <summary>
        /// Método para Gerar o Documento MDFeRead de um arquivo XML de um MDF-e
        /// </summary>
        /// <param name="pathXml">Caminho do arquivo</param>
        /// <returns>Documento MDF-e lido</returns>
        public DocumentoMDFe GeraDocumentoMDFe(string pathXml)
        {
            // GMT is set before LerXml, so it is in place while the file is read.
            var doc = new DocumentoMDFe();

            doc.GMT = Emp.GMT;
            doc.LerXml(new FileInfo(pathXml));
            return doc;
        }

        /// <summary>
        /// Método para obtero status do servidor do sefaz
        /// </summary>
        /// <returns>Retorna uma string com o resultado ou a falha de requisição</returns>
        public string StatusServicoMDFe()
        {
            // Uses the fixed request name ConsultaServico-ped-sta.xml in PastaXmlEnvio, with the
            // reply at PastaXmlRetorno\<stem>-sta.xml. The old request, old reply and shared error
            // file are deleted before generation, so only this call's files are read. Nothing is
            // deleted afterwards, so the reply stays until the next call.
            GerarXML gerarXml = new GerarXML(Emp);
            try
            {

                //Gerar o XML para solicitar o Status do serviço
                FileInfo arquivo = new FileInfo(Emp.Pastas.PastaXmlEnvio + "\\" + "ConsultaServico-ped-sta.xml");
                if (arquivo.Exists)
                    arquivo.Delete();

                string arqXMLEnvStatus = gerarXml.Emp.Pastas.PastaXmlRetorno + "\\" +
                        NFeDllv2.Apoio.Fn.ExtrairNomeArq(arquivo.FullName, "-ped-sta.xml") + "-sta.xml";

                if (System.IO.File.Exists(arqXMLEnvStatus))
                    System.IO.File.Delete(arqXMLEnvStatus);

                if (System.IO.File.Exists(Emp.Pastas.ArquivoErro))
                    System.IO.File.Delete(Emp.Pastas.ArquivoErro);

                // The request is generated for Emp's environment, emission type and UF at the
                // fixed path above, which is the path Processar receives.
                gerarXml.StatusServicoMDFe(arquivo.FullName, Emp.tpAmb, Emp.tpEmis, Emp.UFCod);


                string Result = string.Empty;
                try
                {

                    Processar process = new Processar(Emp);
                    process.ProcessaArquivo(Emp, arquivo.FullName, NFe.Components.Servicos.MDFeConsultaStatusServico);

                    StringBuilder mensagem = new StringBuilder();

                    // The reply's message is returned as it is. There is no cStat test, so a
                    // rejection message comes back without an Erro prefix.
                    if (File.Exists(arqXMLEnvStatus))
                    {
                        var retConsLote = new LerXmlRetorno(arqXMLEnvStatus, Emp);
                        mensagem.Append(retConsLote.Mensagem);
                    }
                    else
                    {
                        if (File.Exists(Emp.Pastas.ArquivoErro))
                            mensagem.Append(GetErro(Emp.Pastas.ArquivoErro));
                        else
                        {
                            string msg = "Erro: Ocorreu uma falha ao tentar obter a situação do serviço junto ao SEFAZ." + "\r\n\r\n";
                            msg += "O problema pode ter ocorrido por causa dos seguintes fatores:" + "\r\n\r\n";
                            msg += "- Problema com o certificado digital" + "\r\n";
                            msg += "- Necessidade de atualizaçãoo da cadeia de certificados digitais" + "\r\n";
                            msg += "- Falha de conexão com a internet" + "\r\n";
                            msg += "- Falha nos servidores do SEFAZ" + "\r\n\r\n";
                            msg += "Afirmamos que a produtora do software não se responsabiliza por decisões tomadas e/ou execuções realizadas com base nas informações acima." + "\r\n\r\n";
                            mensagem.Append(msg);
                        }
                    }

                    Result = mensagem.ToString();
                }
                catch (Exception ex)
                {
                    return "Erro: " + ex.Message;
                }


                return Result;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            finally
            {

            }
        }

        /// <summary>
        /// Método para consultar a situação de um MDF-e
        /// </summary>
        /// <param name="chave">Chave do MDF-e a ser consultado</param>
        /// <returns>Mensagem com o retorno da pesquisa</returns>
        public string StatusMDFe(string chave)
        {
            GerarXML gerarXml = new GerarXML(Emp);
            try
            {
                // The version comes from the library's MDF-e situation constant, not from Emp.
                string versao = NFe.ConvertTxt.versoes.VersaoXMLMDFePedSit;

                string opLF = "-ped-sta.xml";
                // The first Consulta only reveals the path it writes, ArquivoXML. That file is
                // deleted and the request generated again, so the file sent is the one from the
                // second call.
                gerarXml.Consulta(NFe.Components.TipoAplicativo.MDFe, opLF, Emp.tpAmb, Emp.tpEmis, chave, versao);

                FileInfo arquivo = new FileInfo(gerarXml.ArquivoXML);
                if (arquivo.Exists)
                    arquivo.Delete();

                gerarXml.Consulta(NFe.Components.TipoAplicativo.MDFe, opLF, Emp.tpAmb, Emp.tpEmis, chave, versao);

                arquivo = new FileInfo(gerarXml.ArquivoXML);
                string arqSaida = gerarXml.Emp.Pastas.PastaXmlRetorno + "\\" + NFeDllv2.Apoio.Fn.ExtrairNomeArq(arquivo.FullName, opLF) + "-sit.xml";

                if (System.IO.File.Exists(arqSaida))
                    System.IO.File.Delete(arqSaida);

                if (System.IO.File.Exists(Emp.Pastas.ArquivoErro))
                    System.IO.File.Delete(Emp.Pastas.ArquivoErro);


                string Result = string.Empty;
                try
                {
                    Processar process = new Processar(Emp);
                    process.ProcessaArquivo(Emp, arquivo.FullName, NFe.Components.Servicos.MDFePedidoConsultaSituacao);

                    StringBuilder mensagem = new StringBuilder();

                    if (File.Exists(arqSaida))
                    {
                        var retConsLote = new LerXmlRetorno(arqSaida, Emp);
                        mensagem.Append(retConsLote.Mensagem);
                        mensagem.Append(Environment.NewLine);
                        // The success text ends with "Arquivo Resposta Xml:" followed by the path.
                        // GetFilePathFromLog's default tag does not match this label, so a caller
                        // must pass this tag.
                        mensagem.Append("Arquivo Resposta Xml:" + arqSaida);
                    }
                    else
                    {
                        if (File.Exists(Emp.Pastas.ArquivoErro))
                            mensagem.Append(GetErro(Emp.Pastas.ArquivoErro));
                        else
                        {
                            string msg = "Erro: Ocorreu uma falha ao tentar obter a situação do serviço junto ao SEFAZ." + "\r\n\r\n";
                            msg += "O problema pode ter ocorrido por causa dos seguintes fatores:" + "\r\n\r\n";
                            msg += "- Problema com o certificado digital" + "\r\n";
                            msg += "- Necessidade de atualizaçãoo da cadeia de certificados digitais" + "\r\n";
                            msg += "- Falha de conexão com a internet" + "\r\n";
                            msg += "- Falha nos servidores do SEFAZ" + "\r\n\r\n";
                            msg += "Afirmamos que a produtora do software não se responsabiliza por decisões tomadas e/ou execuções realizadas com base nas informações acima." + "\r\n\r\n";
                            mensagem.Append(msg);
                        }
                    }

                    Result = mensagem.ToString();
                }
                catch (Exception ex)
                {
                    return "Erro: " + ex.Message;
                }

                return Result;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            finally
            {

            }
        }

        /// <summary>
        /// Método para gerar o arquivo de Envio de um MDF-e
        /// </summary>
        /// <param name="docMDFe">Documento Gerado a ser assinado</param>
        /// <returns>Retorna o caminho do arquivo assinado</returns>
        public string AssinarMDFe(DocumentoMDFe docMDFe)
        {
            // Saves the document to PastaValidar\<Chave><MDF-e extension>, runs the
            // sign-and-validate task through Processar, and then expects
            // PastaXmlEnvio\<stem>-mdfe.xml. The old output and the shared error file are removed
            // first, so an earlier run cannot be taken for this one.
            try
            {
                //Gerar o arquivo na pasta ../Validar/
                var arqEnvio = new FileInfo(Emp.Pastas.PastaValidar + "\\" + docMDFe.Chave + NFe.Components.Propriedade.ExtEnvio.MDFe);
                docMDFe.SalvarXml(arqEnvio.FullName);

                string arqRetorno = Emp.Pastas.PastaXmlEnvio + "\\" + NFeDllv2.Apoio.Fn.ExtrairNomeArq(arqEnvio.FullName, NFe.Components.Propriedade.ExtEnvio.MDFe) + "-mdfe.xml";

                NFe.Components.Functions.DeletarArquivo(arqRetorno);

                NFe.Components.Functions.DeletarArquivo(Emp.Pastas.ArquivoErro);


                string Result = string.Empty;
                try
                {
                    Processar process = new Processar(Emp);
                    // NumeroLote and NomeArquivoXML must be set on the task before it is passed to
                    // ProcessaArquivo.
                    TaskMDFeAssinarValidar mdfeAssinarValidar = new TaskMDFeAssinarValidar(Emp);                    
                    mdfeAssinarValidar.NumeroLote = docMDFe.NroLote;
                    mdfeAssinarValidar.NomeArquivoXML = arqEnvio.FullName;
                    process.ProcessaArquivo(arqEnvio.FullName, NFe.Components.Servicos.MDFeAssinarValidarEnvioEmLote, mdfeAssinarValidar);


                    if (!File.Exists(arqRetorno))
                    {
                        if (File.Exists(Emp.Pastas.ArquivoErro))
                            return GetErro(Emp.Pastas.ArquivoErro);
                        else
                            return "Erro: Não Foi Possível Criar o Arquivo de Lote: " + arqRetorno;
                    }

                    try
                    {
                         // The task is pointed at the signed output before CriaQRCode, so the QR
                         // code is built from the signed file. A non-empty return is treated as
                         // the error message.
                         mdfeAssinarValidar.NomeArquivoXML = arqRetorno;                         
                         string retQRCode = mdfeAssinarValidar.CriaQRCode();
                        if (retQRCode.Length > 0) return "Erro: Falha ao criar o QRCode: " + retQRCode;
                    }
                    catch (Exception ex)
                    {
                        return "Erro: Falha ao criar o QRCode: " + ex.Message;
                    }

                    // The success text gives the signed file's path after the colon, with no
                    // space, and with no Erro prefix.
                    Result = "Arquivo Assinado com sucesso:" + arqRetorno;
                }
                catch (Exception ex)
                {
                    return "Erro: " + ex.Message;
                }

                return Result;

            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            finally
            {

            }
        }
       
        /// <summary>
        /// Método para enviar o lote do MDF-e 
        /// </summary>
        /// <param name="docMDFe">Documento MDFe a ser enviado</param>
        /// <returns>string com a mensagem de erro ou sucesso com Nro do Recibo e caminho do Arquivo</returns>
        public string TransmitirMDFe(DocumentoMDFe docMDFe)
        {
            // Two Processar passes: the first, with TaskMDFeMontarLoteUm, builds the lot file; the
            // second sends it. NroLote 7 gives PastaXmlEmLote\000000000007-env-lot.xml, a backup
            // 000000000007-env-lot_BAK.xml beside it, and the receipt reply
            // PastaXmlRetorno\000000000007-rec.xml.
            try
            {
                //Gerar o arquivo na pasta ../Validar/
                var arqEnvio = new FileInfo(Emp.Pastas.PastaValidar + "\\" + docMDFe.Chave + NFe.Components.Propriedade.ExtEnvio.MDFe);
                docMDFe.SalvarXml(arqEnvio.FullName);


                string nroRecibo = docMDFe.NroLote.ToString("000000000000");
                string arqRetorno = Emp.Pastas.PastaXmlEmLote + "\\" + nroRecibo + "-env-lot.xml";
                string arqBackup = arqRetorno.Replace("-env-lot.xml", "-env-lot_BAK.xml");
                string arqRecLote = arqRetorno.Replace(Emp.Pastas.PastaXmlEmLote, Emp.Pastas.PastaXmlRetorno)
                    .Replace("-env-lot.xml", "-rec.xml");

                // All four names are cleared first, so each existence test below reflects this
                // call only.
                NFe.Components.Functions.DeletarArquivo(arqRetorno);

                NFe.Components.Functions.DeletarArquivo(arqRecLote);

                NFe.Components.Functions.DeletarArquivo(Emp.Pastas.ArquivoErro);

                NFe.Components.Functions.DeletarArquivo(arqBackup);


                string Result = string.Empty;
                try
                {
                    Processar process = new Processar(Emp);
                    TaskMDFeMontarLoteUm mdfEnvioLote = new TaskMDFeMontarLoteUm(Emp);
                    mdfEnvioLote.NumeroLote = docMDFe.NroLote;
                    mdfEnvioLote.NomeArquivoXML = arqEnvio.FullName;
                    process.ProcessaArquivo(arqEnvio.FullName, NFe.Components.Servicos.MDFeAssinarValidarEnvioEmLote, mdfEnvioLote);

                    if (!File.Exists(arqRetorno))
                    {
                        if (File.Exists(Emp.Pastas.ArquivoErro))
                            return GetErro(Emp.Pastas.ArquivoErro);
                        else
                            return "Erro: Não Foi Possível Criar o Arquivo de Lote: " + arqRetorno;
                    }

                    // The lot is copied to the backup before sending. The backup path is part of
                    // the success text and is deleted on every failure below.
                    NFe.Components.Functions.CopyTo(arqRetorno, arqBackup);

                    NFe.Components.Functions.DeletarArquivo(Emp.Pastas.ArquivoErro);

                    // The error file is cleared again between the two passes, so an error left by
                    // the lot build cannot be reported as a send error.
                    process.ProcessaArquivo(Emp, arqRetorno, NFe.Components.Servicos.MDFeEnviarLote);

                    StringBuilder Mensagem = new StringBuilder();
                    if (File.Exists(arqRecLote))
                    {
                        LerXmlRetorno Recepcao = new LerXmlRetorno(arqRecLote, Emp);
                        // The success text is separated by #: "Lote recebido com
                        // sucesso#<receipt>#<backup path>". Only cStat 103 counts; any other reply
                        // gives Erro with its message.
                        if (Recepcao.cStat == 103) return "Lote recebido com sucesso#" + Recepcao.NumeroReciboLote + "#" + arqBackup;
                        Mensagem.Append("Erro: " + Recepcao.Mensagem);
                        NFe.Components.Functions.DeletarArquivo(arqBackup);
                    }
                    else
                    {
                        NFe.Components.Functions.DeletarArquivo(arqBackup);
                        if (File.Exists(Emp.Pastas.ArquivoErro))
                        {
                            Mensagem.Append(GetErro(Emp.Pastas.ArquivoErro));
                        }
                        else
                        {
                            string msg = "Erro: Ocorreu uma falha ao tentar obter a situação do serviço junto ao SEFAZ." + "\r\n\r\n";
                            msg += "O problema pode ter ocorrido por causa dos seguintes fatores:" + "\r\n\r\n";
                            msg += "- Problema com o certificado digital" + "\r\n";
                            msg += "- Necessidade de atualizaçãoo da cadeia de certificados digitais" + "\r\n";
                            msg += "- Falha de conexão com a internet" + "\r\n";
                            msg += "- Falha nos servidores do SEFAZ" + "\r\n\r\n";
                            msg += "Afirmamos que a produtora do software não se responsabiliza por decisões tomadas e/ou execuções realizadas com base nas informações acima." + "\r\n\r\n";
                            Mensagem.Append(msg);
                        }
                    }

                    Result = Mensagem.ToString();
                }
                catch (Exception ex)
                {
                    return "Erro: " + ex.Message;
                }

                return Result;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            finally
            {

            }
        }

        /// <summary>
        /// Método para enviar o lote do MDF-e 
        /// </summary>
        /// <param name="docMDFe">Documento MDFe a ser enviado (Opcional)</param>
        /// <param name="arqAssinado">Arquivo Assinado</param>
        /// <returns>string com a mensagem de erro ou sucesso com Nro do Recibo e caminho do Arquivo</returns>
        public string TransmitirMDFe(DocumentoMDFe docMDFe, string arqAssinado)
        {
            // An empty arqAssinado delegates to the one-argument overload, which saves docMDFe
            // first. Otherwise the given signed file is used as it is, and docMDFe only supplies
            // NroLote, so a null docMDFe ends in the outer catch.
            try
            {
                if (string.IsNullOrEmpty(arqAssinado))
                    return TransmitirMDFe(docMDFe);

                FileInfo arqEnvio = new FileInfo(arqAssinado);
                if (!arqEnvio.Exists) return "Erro: Não Localizado Arquivo XML: " + arqAssinado;

                string nroRecibo = docMDFe.NroLote.ToString("000000000000");
                string arqRetorno = Emp.Pastas.PastaXmlEmLote + "\\" + nroRecibo + "-env-lot.xml";
                string arqBackup = arqRetorno.Replace("-env-lot.xml", "-env-lot_BAK.xml");
                string arqRecLote = arqRetorno.Replace(Emp.Pastas.PastaXmlEmLote, Emp.Pastas.PastaXmlRetorno).Replace("-env-lot.xml", "-rec.xml");

                NFe.Components.Functions.DeletarArquivo(arqRetorno);

                NFe.Components.Functions.DeletarArquivo(arqRecLote);

                NFe.Components.Functions.DeletarArquivo(Emp.Pastas.ArquivoErro);

                NFe.Components.Functions.DeletarArquivo(arqBackup);


                string Result = string.Empty;
                try
                {
                    Processar process = new Processar(Emp);
                    TaskMDFeMontarLoteUm mdfEnvioLote = new TaskMDFeMontarLoteUm(Emp);
                    mdfEnvioLote.NumeroLote = docMDFe.NroLote;
                    mdfEnvioLote.NomeArquivoXML = arqEnvio.FullName;
                    process.ProcessaArquivo(arqEnvio.FullName, NFe.Components.Servicos.MDFeAssinarValidarEnvioEmLote, mdfEnvioLote);


                    if (!File.Exists(arqRetorno))
                    {
                        if (File.Exists(Emp.Pastas.ArquivoErro))
                            return GetErro(Emp.Pastas.ArquivoErro);
                        else
                            return "Erro: Não Foi Possível Criar o Arquivo de Lote: " + arqRetorno;
                    }

                    NFe.Components.Functions.CopyTo(arqRetorno, arqBackup);

                    NFe.Components.Functions.DeletarArquivo(Emp.Pastas.ArquivoErro);

                    process.ProcessaArquivo(Emp, arqRetorno, NFe.Components.Servicos.MDFeEnviarLote);

                    StringBuilder Mensagem = new StringBuilder();
                    if (File.Exists(arqRecLote))
                    {
                        LerXmlRetorno Recepcao = new LerXmlRetorno(arqRecLote, Emp);
                        if (Recepcao.cStat == 103) return "Lote recebido com sucesso#" + Recepcao.NumeroReciboLote + "#" + arqBackup;
                        Mensagem.Append("Erro: " + Recepcao.Mensagem);
                        NFe.Components.Functions.DeletarArquivo(arqBackup);
                    }
                    else
                    {
                        NFe.Components.Functions.DeletarArquivo(arqBackup);

                        if (File.Exists(Emp.Pastas.ArquivoErro))
                        {
                            Mensagem.Append(GetErro(Emp.Pastas.ArquivoErro));
                        }
                        else
                        {
                            string msg = "Erro: Ocorreu uma falha ao tentar obter a situação do serviço junto ao SEFAZ." + "\r\n\r\n";
                            msg += "O problema pode ter ocorrido por causa dos seguintes fatores:" + "\r\n\r\n";
                            msg += "- Problema com o certificado digital" + "\r\n";
                            msg += "- Necessidade de atualizaçãoo da cadeia de certificados digitais" + "\r\n";
                            msg += "- Falha de conexão com a internet" + "\r\n";
                            msg += "- Falha nos servidores do SEFAZ" + "\r\n\r\n";
                            msg += "Afirmamos que a produtora do software não se responsabiliza por decisões tomadas e/ou execuções realizadas com base nas informações acima." + "\r\n\r\n";
                            Mensagem.Append(msg);
                        }
                    }

                    Result = Mensagem.ToString();
                }
                catch (Exception ex)
                {
                    return "Erro: " + ex.Message;
                }

                return Result;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            finally
            {
            }
        }
        /// <summary>
        /// Método para consultar o lote enviado na SEFAZ.
        /// </summary>
        /// <param name="docMDFe">Documento da consulta</param>
        /// <returns>Retorna o sucesso ou erro da consulta.</returns>
        public string NfeRetRecepcaoMDFe(DocumentoMDFe docMDFe)
        {
            // Uses the NF-e receipt file names: request PastaXmlEnvio\<protocol>-ped-rec.xml and
            // reply PastaXmlRetorno\<protocol>-pro-rec.xml, taken from NroProtocoloLote. Returns
            // the reply path when authorized and the message text otherwise, so callers test the
            // result with File.Exists.
            try
            {
                string bRetNfeRecepcao = string.Empty;

                GerenciaArquivos arqs = new GerenciaArquivos(Emp);
                arqs.CriaArquivosNfeRetRecepcao(docMDFe.NroProtocoloLote);
                arqs.ExcluiArquivos();

                string arqEnvio = arqs.ArquivoEnvio.FullName;

                GerarXML gerarXml = new GerarXML(Emp);
                gerarXml.Servico = NFe.Components.Servicos.MDFePedidoSituacaoLote;
                // The request carries the MDF-e model from the document's ide section and
                // Emp.VersaoNFe as its version.
                gerarXml.XmlPedRec(docMDFe.Ide.mod.ToString(), docMDFe.NroProtocoloLote, Emp.VersaoNFe);

                if (!File.Exists(arqEnvio))
                    return "Erro: Não foi possível criar o arquivo para envio!";

                Processar process = new Processar(Emp);
                process.ProcessaArquivo(gerarXml.Emp, arqEnvio, NFe.Components.Servicos.MDFePedidoSituacaoLote);

                string arqretorno = arqs.ArquivoRetorno.FullName;
                bool deleteArqEnvio = true;

                if (!File.Exists(arqretorno))
                {
                    if (File.Exists(Emp.Pastas.ArquivoErro))
                    {
                        return "Erro: " + GetErro(Emp.Pastas.ArquivoErro);
                    }
                    return "Erro: não foi possível obter o arquivo de retorno " + arqretorno;
                }

                LerXmlRetorno retorno = new LerXmlRetorno(arqretorno, Emp);
                string arqSalvar = string.Empty;
                // Authorized means cStat 100, or failing that the phrase "autorizado o uso do mdf"
                // in the message. The reply is then copied to PastaXmlEnviado and the request is
                // kept.
                bool autorizado = retorno.cStat == 100;
                if (!autorizado)
                    autorizado = retorno.Mensagem.ToLower().Contains("autorizado o uso do mdf");
                if (autorizado)
                {
                    arqSalvar = (gerarXml.Emp.Pastas.PastaXmlEnviado + "\\" + retorno.Arquivo.Name);
                    bRetNfeRecepcao = arqretorno;
                    Copy(arqretorno, arqSalvar);
                    deleteArqEnvio = false;
                }
                else
                {
                    bRetNfeRecepcao = retorno.Mensagem;
                }
                // ExcluiArquivoErro rethrows delete failures, so a locked error file turns the
                // result into an Erro text through the catch.
                if (deleteArqEnvio)
                    arqs.ExcluiArquivoEnvio();
                arqs.ExcluiArquivoErro();
                return bRetNfeRecepcao;
            }
            catch (Exception ex)
            {
                return "Erro: " + ex.Message;
            }
        }

        /// <summary>
        /// Método para cancelar o MDF-e
        /// </summary>
        /// <param name="docMDFe">Documento MDFe a ser enviado</param>
        /// <param name="motivo">Motivo do Cancelamento</param>
        /// <returns>string com a mensagem de erro ou o caminho do Arquivo de distribuição</returns>
        public string CancelarMDFe(DocumentoMDFe docMDFe, string motivo)
        {
            // Event files are request PastaValidar\<key>-ped-eve.xml and reply
            // PastaXmlRetorno\<stem>-eve.xml. The event XML from the document is parsed and saved
            // before sending, so malformed output throws into the outer catch.
            string recibo = string.Empty;
            if (File.Exists(Emp.Pastas.ArqRetornoXML)) NFeDllv2.Apoio.Fn.DeletarArquivo(Emp.Pastas.ArqRetornoXML);
            GerenciaArquivos arqs = new GerenciaArquivos(Emp);
            try
            {
                arqs.CriaArquivosEventoMDFe(docMDFe.Chave);
                arqs.ExcluiArquivos();

                FileInfo arqEnv = arqs.ArquivoEnvio;
                // The event sequence passed to the document is fixed at 1.
                string xml = docMDFe.GeraXmlEventoCancelamento(motivo, 1, Emp);
                MemoryStream ms = NFe.Components.Functions.StringXmlToStream(xml);
                XmlDocument doc2 = new XmlDocument();
                doc2.Load(ms);
                doc2.Save(arqEnv.FullName);

                string arqretorno = arqs.ArquivoRetorno.FullName;
                bool deleteArqEnvio = true;
                string result = string.Empty;
                try
                {
                    Processar process = new Processar(Emp);
                    process.ProcessaArquivo(Emp, arqEnv.FullName, NFe.Components.Servicos.MDFeRecepcaoEvento);

                    StringBuilder mensagem = new StringBuilder();

                    if (File.Exists(arqretorno))
                    {
                        var retorno = new LerXmlRetorno(arqretorno, Emp);

                        // On cStat 135 or 136 a procEventoMDFe is built from the first eventoMDFe
                        // of the request and the first retEventoMDFe of the reply. It is saved
                        // next to the reply as <stem>-eve_BACK.xml and that path is returned.
                        if (retorno.cStat == 136 || retorno.cStat == 135)
                        {
                            //Montar o arquivo de distribuição do evento
                            XmlDocument docret = new XmlDocument();
                            docret.Load(arqretorno);
                            XmlNodeList nodesRetEventoMDFe = docret.GetElementsByTagName("retEventoMDFe");

                            XmlDocument docenvEvento = new XmlDocument();
                            docenvEvento.Load(arqEnv.FullName);
                            XmlNodeList nodesEnvEvento = docenvEvento.GetElementsByTagName("eventoMDFe");

                            if ((nodesRetEventoMDFe.Count > 0) && (nodesEnvEvento.Count > 0))
                            {
                                StringBuilder buffer = new StringBuilder();

                                buffer.Append("<procEventoMDFe versao=\"1.00\" xmlns=\"http://www.portalfiscal.inf.br/mdfe\">");
                                buffer.Append(nodesEnvEvento[0].OuterXml);
                                buffer.Append(nodesRetEventoMDFe[0].OuterXml);
                                buffer.Append("</procEventoMDFe>");

                                string nomeArq = arqretorno.Replace("-eve.xml", "-eve_BACK.xml");

                                docret = new XmlDocument();
                                docret.LoadXml(buffer.ToString());
                                docret.Save(nomeArq);

                                // ExcluiArquivos deletes the request, error and reply files, but
                                // not the _BACK copy, whose name differs from all three.
                                arqs.ExcluiArquivos();
                                return nomeArq;
                            }
                            else
                            {
                                mensagem.Append(
                                    "Erro: O evento foi transmitido, porém não foi possível Criar o Arquivo de Distribuição");
                            }
                        }
                        else
                        {
                            mensagem.Append("Erro: " + retorno.Mensagem);
                        }
                    }
                    else
                    {
                        if (File.Exists(Emp.Pastas.ArquivoErro))
                        {
                            mensagem.Append(GetErro(Emp.Pastas.ArquivoErro));
                        }
                        else
                        {
                            string msg = "Erro: Ocorreu uma falha ao tentar obter a situação do serviço junto ao SEFAZ." + "\r\n\r\n";
                            msg += "O problema pode ter ocorrido por causa dos seguintes fatores:" + "\r\n\r\n";
                            msg += "- Problema com o certificado digital" + "\r\n";
                            msg += "- Necessidade de atualizaçãoo da cadeia de certificados digitais" + "\r\n";
                            msg += "- Falha de conexão com a internet" + "\r\n";
                            msg += "- Falha nos servidores do SEFAZ" + "\r\n\r\n";
                            msg += "Afirmamos que a produtora do software não se responsabiliza por decisões tomadas e/ou execuções realizadas com base nas informações acima." + "\r\n\r\n";
                            mensagem.Append(msg);
                        }
                    }


                    result = mensagem.ToString();
                }
                catch (Exception ex)
                {
                    return "Erro: " + ex.Message;
                }

                return result;
            }
            catch (Exception ex)
            {
                // Setup failures give an Erro text, returned after ExcluiArquivos has cleared this
                // key's event files. An exception from that cleanup reaches the caller.
                recibo = recibo + "Erro: " + ex.Message;
            }
            arqs.ExcluiArquivos();
            return recibo;
        }

        /// <summary>
        /// Método para encerrar o MDF-e
        /// </summary>
        /// <param name="docMDFe">Documento MDFe a ser enviado</param>
        /// <param name="cUFDescarga">Código da UF em que ocorre a descarga</param>  
        /// <param name="cMunDescarga">Código do Municipio em que ocorre a descarga</param>         
        /// <returns>string com a mensagem de erro ou o caminho do Arquivo de distribuição</returns>
        public string EncerrarMDFe(DocumentoMDFe docMDFe, int cUFDescarga, int cMunDescarga)
        {
            // Same flow and file names as CancelarMDFe, with the closure event built from the
            // unload UF and municipality codes. Both share the <key>-ped-eve.xml names, so each
            // call clears the other's leftovers for the same key.
            string recibo = string.Empty;
            GerenciaArquivos arqs = new GerenciaArquivos(Emp);
            if (File.Exists(Emp.Pastas.ArqRetornoXML)) NFeDllv2.Apoio.Fn.DeletarArquivo(Emp.Pastas.ArqRetornoXML);

            try
            {
                arqs.CriaArquivosEventoMDFe(docMDFe.Chave);
                arqs.ExcluiArquivos();

                FileInfo arqEnv = arqs.ArquivoEnvio;
                // Sequence 1 is fixed here too. The unload codes go into the event as given,
                // without checks.
                string xml = docMDFe.GeraXmlEventoEncerramento(1, Emp, cUFDescarga, cMunDescarga);
                MemoryStream ms = NFe.Components.Functions.StringXmlToStream(xml);
                XmlDocument doc2 = new XmlDocument();
                doc2.Load(ms);
                doc2.Save(arqEnv.FullName);

                string arqretorno = arqs.ArquivoRetorno.FullName;
                bool deleteArqEnvio = true;
                string result = string.Empty;
                try
                {
                    Processar process = new Processar(Emp);
                    process.ProcessaArquivo(Emp, arqEnv.FullName, NFe.Components.Servicos.MDFeRecepcaoEvento);

                    StringBuilder mensagem = new StringBuilder();

                    if (File.Exists(arqretorno))
                    {
                        var retorno = new LerXmlRetorno(arqretorno, Emp);

                        if (retorno.cStat == 136 || retorno.cStat == 135)
                        {
                            //Montar o arquivo de distribuição do evento
                            XmlDocument docret = new XmlDocument();
                            docret.Load(arqretorno);
                            XmlNodeList nodesRetEventoMDFe = docret.GetElementsByTagName("retEventoMDFe");

                            XmlDocument docenvEvento = new XmlDocument();
                            docenvEvento.Load(arqEnv.FullName);
                            XmlNodeList nodesEnvEvento = docenvEvento.GetElementsByTagName("eventoMDFe");

                            if ((nodesRetEventoMDFe.Count > 0) && (nodesEnvEvento.Count > 0))
                            {
                                StringBuilder buffer = new StringBuilder();

                                buffer.Append("<procEventoMDFe versao=\"1.00\" xmlns=\"http://www.portalfiscal.inf.br/mdfe\">");
                                buffer.Append(nodesEnvEvento[0].OuterXml);
                                buffer.Append(nodesRetEventoMDFe[0].OuterXml);
                                buffer.Append("</procEventoMDFe>");

                                string nomeArq = arqretorno.Replace("-eve.xml", "-eve_BACK.xml");

                                docret = new XmlDocument();
                                docret.LoadXml(buffer.ToString());
                                docret.Save(nomeArq);

                                arqs.ExcluiArquivos();
                                return nomeArq;
                            }
                            else
                            {
                                mensagem.Append(
                                    "Erro: O evento foi transmitido, porém não foi possível Criar o Arquivo de Distribuição");
                            }
                        }
                        else
                            mensagem.Append("Erro: " + retorno.Mensagem);
                    }
                    else
                    {
                        if (File.Exists(Emp.Pastas.ArquivoErro))
                        {
                            mensagem.Append(GetErro(Emp.Pastas.ArquivoErro));
                        }
                        else
                        {
                            string msg = "Erro: Ocorreu uma falha ao tentar obter a situação do serviço junto ao SEFAZ." + "\r\n\r\n";
                            msg += "O problema pode ter ocorrido por causa dos seguintes fatores:" + "\r\n\r\n";
                            msg += "- Problema com o certificado digital" + "\r\n";
                            msg += "- Necessidade de atualizaçãoo da cadeia de certificados digitais" + "\r\n";
                            msg += "- Falha de conexão com a internet" + "\r\n";
                            msg += "- Falha nos servidores do SEFAZ" + "\r\n\r\n";
                            msg += "Afirmamos que a produtora do software não se responsabiliza por decisões tomadas e/ou execuções realizadas com base nas informações acima." + "\r\n\r\n";
                            mensagem.Append(msg);
                        }
                    }

                    result = mensagem.ToString();
                }
                catch (Exception ex)
                {
                    return "Erro: " + ex.Message;
                }

                return result;
            }
            catch (Exception ex)
            {
                recibo = recibo + "Erro: " + ex.Message;
            }
            arqs.ExcluiArquivos();
            return recibo;
        }

        #endregion

        #region -> Propriedades Privadas
        /// <summary>
        /// Result slot filled by GetWebPageWorker on the worker thread and read by ObterNFeWeb
        /// after Join.
        /// </summary>
        private NFE_Capa Dados { get; set; }
        #endregion

        #region -> Métodos Públicos
        /// <summary>
        /// Lê os dados da NFe a partir de um arquivo HTML
        /// </summary>
        /// <param name="arquivo">Caminho do arquivo HTML</param>
        /// <returns>Dados lidos da NFe</returns>
        public NFE_Capa ObterNFeWeb(string arquivo)
        {
            // A fresh NFE_Capa is set before the thread starts, so a worker that reads nothing
            // still leaves an empty object instead of the previous call's data.
            Dados = new NFE_Capa();
            _arqHtml = arquivo;

            //Cria uma thread STA para uso do WebBrowser
            Thread thTimeOut = new Thread(new ThreadStart(GetWebPageWorker));
            // The WebBrowser control needs a single-threaded apartment, so the work runs on a new
            // STA thread. Join blocks the caller until the thread ends, which makes the call
            // synchronous.
            thTimeOut.SetApartmentState(ApartmentState.STA);
            thTimeOut.Start();
            thTimeOut.Join();
            return Dados;
        }

        #endregion
        #region -> Métodos Protegidos
        protected void GetWebPageWorker()
        {
            using (WebBrowser webBrowser = new WebBrowser())
            {
                #region configura

                // The page is loaded only to obtain a Document to write into. Application.DoEvents
                // pumps messages so the navigation can complete, and the wait loop has no time
                // limit. The body is then set twice from the HTML file; the second assignment,
                // read as UTF-8, is the content LerConteudoHtml reads.
                webBrowser.ScrollBarsEnabled = false;
                webBrowser.ScriptErrorsSuppressed = true;
                webBrowser.Navigate("http://www.portal-nfe.example/"); //Navega para a página

                //Verifica quando o carregamento da página é concluído...
                while (webBrowser.ReadyState != WebBrowserReadyState.Complete) Application.DoEvents();

                //Escolhe a página a ser carregada
                webBrowser.Document.Body.InnerHtml = System.IO.File.ReadAllText(_arqHtml, Encoding.GetEncoding("iso-8859-1"));
                //Força re-carregamento para atualizar a codificação.
                webBrowser.Document.Body.InnerHtml = System.IO.File.ReadAllText(_arqHtml, Encoding.UTF8);
                LerConteudoHtml lerConteudoHtml = new LerConteudoHtml(webBrowser);
                lerConteudoHtml.ReadHtmlContent();
                Dados = lerConteudoHtml.Dados;

                #endregion

            }
        }
        #endregion

        public ReportDocument ExibeNFeDanfe(string pathXML, string pathPDF, int tipoImp, bool formSeguranca, string logoTipo, string nomeFonte, bool cancelada)
        {
            // tipoImp 2 also exports the report to pathPDF before returning the report object.
            // Other values only build the report.
            NFeDanfe danfe = new NFeDanfe(pathXML, pathPDF, tipoImp, formSeguranca, logoTipo, nomeFonte, cancelada, Emp);
            if (tipoImp == 2)
                danfe.ExportaRelatorio(pathPDF);
            return danfe.Report;
        }

        /// <summary>
        /// Always exports and returns ExportaRelatorio's string.
        /// </summary>
        public string ExportaNFeDanfe(string pathXML, string pathPDF, int tipoImp, bool formSeguranca, string logoTipo, string nomeFonte, bool cancelada)
        {
            NFeDanfe danfe = new NFeDanfe(pathXML, pathPDF, tipoImp, formSeguranca, logoTipo, nomeFonte, cancelada, Emp);
            return danfe.ExportaRelatorio(pathPDF);
        }

        public string ExportaNFCeDanfe(string pathXML, string pathPDF, int tipoImp, bool formSeguranca, string idToken, string valCSC, int mod)
        {
            // mod is cast straight to NFCeDanfe.ModeloRelatorio with no range check.
            NFCeDanfe danfe = new NFCeDanfe(pathXML, pathPDF, tipoImp, formSeguranca, idToken, valCSC, (NFCeDanfe.ModeloRelatorio) mod, Emp);
            return danfe.ExportaRelatorio(pathPDF);
        }

        public ReportDocument NFCeDanfe(string pathXML, string pathPDF, int tipoImp, bool formSeguranca, string idToken, string valCSC, int mod)
        {
            NFCeDanfe danfe = new NFCeDanfe(pathXML, pathPDF, tipoImp, formSeguranca, idToken, valCSC, (NFCeDanfe.ModeloRelatorio)mod,Emp);
            return danfe.Report;
        }

        /// <summary>
        /// Error correction level M. 20 is passed to GetGraphic as the pixel size of each module,
        /// so the bitmap grows with the length of urlConsulta.
        /// </summary>
        public static Bitmap CriaQRCode(string urlConsulta)
        {
            QRCodeGenerator qrGenerator = new QRCodeGenerator();
            QRCodeGenerator.QRCode qrCode = qrGenerator.CreateQrCode(urlConsulta, QRCodeGenerator.ECCLevel.M);
            return qrCode.GetGraphic(20);
        }

        #region Eventos de NFe

        /// <summary>
        /// Reads one XML file, such as a reply, a signed note or a validation report, and exposes
        /// common fields: cStat, Mensagem, key, protocol, receipt and receipt time. The path
        /// constructor reads at once. GetAtributo decides the type, and LerXML fills the fields for
        /// that type.
        /// </summary>
        public class LerXmlRetorno
        {
            /// <summary>
            /// Parses a string instead of a file. Arquivo stays unset, so members that use it, such
            /// as Delete, do nothing useful on an object loaded this way.
            /// </summary>
            public bool LoadFromXml(string xml)
            {
                doc = new XmlDocument();
                doc.LoadXml(xml);
                TextoXml = doc.OuterXml;
                return LerXML();
            }

            /// <summary>
            /// Configurações para uso na classe
            /// </summary>
            private NFe.Settings.Empresa Emp { get; set; }

            /// <summary>
            /// Last loaded document; LoadFromXml and LerArquivo replace it, and every reader method
            /// works on the instance passed to it.
            /// </summary>
            private XmlDocument doc = new XmlDocument();
            public string CNPJDest = String.Empty;
            public string chNFe = String.Empty;
            public string dhRecbto = String.Empty;
            public string NumeroReciboLote = String.Empty;
            public string NumeroProtocolo = String.Empty;
            public string TextoXml = String.Empty;
            public string xJust = String.Empty;

            /// <summary>
            /// Kept as an integer in codStatus. NaoLocalizado, value 0, is also the state of a new
            /// object before any read.
            /// </summary>
            public enum status
            {
                NaoLocalizado = 0,
                Erro = 1,
                Ok = 2
            }

            /// <summary>
            /// Each value matches the root tag GetAtributo finds: Validacao for a validation
            /// report, NFe for a note, the others for one service reply each.
            /// </summary>
            public enum tipo
            {
                Validacao = 0,
                NaoEncontrado = 1,
                StatusServico = 2,
                ConsultaLote = 3,
                ConsultaSituacaoNota = 4,
                RetornoEvento = 5,
                Inutilizacao = 6,
                NFe = 7,
                StatusServicoMDFe = 8,
                StatusEnvioLoteMDFe = 9,
                ConsultaLoteMDFe = 10,
                EventoMDFe = 11,
                ConsultaReciboNFe = 12,
                StatusEnvioLoteNFe = 13
            }

            protected string _mensagem = string.Empty;
            /// <summary>
            /// Starts as Validacao; the path constructor and LoadFromXml overwrite it through
            /// GetAtributo.
            /// </summary>
            public tipo TipoArquivo = tipo.Validacao;
            public int cStat = 0;

            /// <summary>
            /// Tag name of the element matched by GetAtributo. LerRetornoEvento, LerArquivoLote and
            /// LerArquivoLoteMDFe read from elements with this name, so GetAtributo must run before
            /// them.
            /// </summary>
            protected string atributo = "Validacao";

            public LerXmlRetorno(NFe.Settings.Empresa empresa)
            {
                Emp = empresa;
            }

            /// <summary>
            /// A missing file sets NaoLocalizado and a message naming the path, without throwing.
            /// Callers that only look at Mensagem receive that text as if it were the reply.
            /// </summary>
            public LerXmlRetorno(string path, NFe.Settings.Empresa empresa)
            {
                Emp = empresa;
                Arquivo = new FileInfo(path);
                if (!Arquivo.Exists)
                {
                    Status = status.NaoLocalizado;
                    Mensagem = "Arquivo " + path + " Não Localizado";
                }
                else
                {
                    LerArquivo();
                }

            }

            /// <summary>
            /// Delegates to NFeDllv2.Apoio.Fn.LerNodeInfoProt, which every field read in this class
            /// goes through.
            /// </summary>
            public string LerNodeInfoProt(XmlNodeList pai, string element)
            {
                return NFeDllv2.Apoio.Fn.LerNodeInfoProt(pai, element);
            }

            /// <summary>
            /// Tests tags in a fixed order and returns on the first present anywhere in the
            /// document, so the order decides mixed files. A retConsSitNFe reply that also carries
            /// retEvento elements is read as ConsultaSituacaoNota because retConsSitNFe is tested
            /// first, and retConsReciNFe yields ConsultaReciboNFe from its earlier test. NFe is
            /// tested last, so a file containing any reply tag is never read as a note. No match
            /// leaves NaoEncontrado.
            /// </summary>
            protected tipo GetAtributo(XmlDocument doc)
            {
                TipoArquivo = tipo.NaoEncontrado;
                XmlNodeList lstDoc = null;
                lstDoc = doc.GetElementsByTagName("Validacao");
                if (lstDoc != null)
                {
                    if (lstDoc.Count > 0)
                    {
                        atributo = "Validacao";
                        TipoArquivo = tipo.Validacao;
                        return TipoArquivo;
                    }
                }

                lstDoc = doc.GetElementsByTagName("retConsStatServMDFe");
                if (lstDoc != null)
                {
                    if (lstDoc.Count > 0)
                    {
                        atributo = "retConsStatServMDFe";
                        TipoArquivo = tipo.StatusServicoMDFe;
                        return TipoArquivo;
                    }
                }

                lstDoc = doc.GetElementsByTagName("retConsReciNFe");
                if (lstDoc != null)
                {
                    if (lstDoc.Count > 0)
                    {
                        atributo = "retConsReciNFe";
                        TipoArquivo = tipo.ConsultaReciboNFe;
                        return TipoArquivo;
                    }
                }

                lstDoc = doc.GetElementsByTagName("retEnviMDFe");
                if (lstDoc != null)
                {
                    if (lstDoc.Count > 0)
                    {
                        atributo = "retEnviMDFe";
                        TipoArquivo = tipo.StatusEnvioLoteMDFe;
                        return TipoArquivo;
                    }
                }

                lstDoc = doc.GetElementsByTagName("retEnviNFe");
                if (lstDoc != null)
                {
                    if (lstDoc.Count > 0)
                    {
                        atributo = "retEnviNFe";
                        TipoArquivo = tipo.StatusEnvioLoteNFe;
                        return TipoArquivo;
                    }
                }

                lstDoc = doc.GetElementsByTagName("retConsReciMDFe");
                if (lstDoc != null)
                {
                    if (lstDoc.Count > 0)
                    {
                        atributo = "retConsReciMDFe";
                        TipoArquivo = tipo.ConsultaLoteMDFe;
                        return TipoArquivo;
                    }
                }

                lstDoc = doc.GetElementsByTagName("retEventoMDFe");
                if (lstDoc != null)
                {
                    if (lstDoc.Count > 0)
                    {
                        atributo = "retEventoMDFe";
                        TipoArquivo = tipo.EventoMDFe;
                        return TipoArquivo;
                    }
                }

                lstDoc = doc.GetElementsByTagName("retConsStatServ");
                if (lstDoc != null)
                {
                    if (lstDoc.Count > 0)
                    {
                        atributo = "retConsStatServ";
                        TipoArquivo = tipo.StatusServico;
                        return TipoArquivo;
                    }
                }

                lstDoc = doc.GetElementsByTagName("retConsReciNFe");
                if (lstDoc != null)
                {
                    if (lstDoc.Count > 0)
                    {
                        atributo = "retConsReciNFe";
                        TipoArquivo = tipo.ConsultaLote;
                        return TipoArquivo;
                    }
                }

                lstDoc = doc.GetElementsByTagName("retConsSitNFe");
                if (lstDoc != null)
                {
                    if (lstDoc.Count > 0)
                    {
                        atributo = "retConsSitNFe";
                        TipoArquivo = tipo.ConsultaSituacaoNota;
                        return TipoArquivo;
                    }
                }

                lstDoc = doc.GetElementsByTagName("retEvento");
                if (lstDoc != null)
                {
                    if (lstDoc.Count > 0)
                    {
                        atributo = "retEvento";
                        TipoArquivo = tipo.RetornoEvento;
                        return TipoArquivo;
                    }
                }

                lstDoc = doc.GetElementsByTagName("retInutNFe");
                if (lstDoc != null)
                {
                    if (lstDoc.Count > 0)
                    {
                        atributo = "retInutNFe";
                        TipoArquivo = tipo.Inutilizacao;
                        return TipoArquivo;
                    }
                }

                lstDoc = doc.GetElementsByTagName("NFe");
                if (lstDoc != null)
                {
                    if (lstDoc.Count > 0)
                    {
                        atributo = "NFe";
                        TipoArquivo = tipo.NFe;
                        return TipoArquivo;
                    }
                }

                return TipoArquivo;
            }

            /// <summary>
            /// Load and parse errors are caught and reported through Mensagem and Status.Erro, so
            /// constructing from a bad file never throws.
            /// </summary>
            protected bool LerArquivo()
            {
                try
                {
                    doc = new XmlDocument();
                    doc.Load(Arquivo.FullName);
                    TextoXml = doc.OuterXml;
                    return LerXML();
                }
                catch (Exception e)
                {
                    _mensagem = "Erro ao Ler o Arquivo de Retorno: " + e.Message;
                    Status = status.Erro;
                    return false;
                }

            }

            /// <summary>
            /// Fills the fields for the type found. The result is true when the file was read, even
            /// when the needed element was missing, and false only for unknown types or exceptions.
            /// </summary>
            protected bool LerXML()
            {
                try
                {



                    XmlNodeList doc2;
                    try
                    {
                        // A failure inside GetAtributo is treated as an unknown type rather than
                        // passed on.
                        TipoArquivo = GetAtributo(doc);
                    }
                    catch (Exception)
                    {
                        TipoArquivo = tipo.NaoEncontrado;
                    }

                    //pesquisa se é StatusServico                    
                    if (TipoArquivo == tipo.NaoEncontrado)
                    {
                        // For an unknown file the first xMotivo anywhere becomes the message. If
                        // there is none, ddd[0] is null and the exception lands in the outer
                        // catch, which sets the "Erro ao Ler" message.
                        XmlNodeList ddd = doc.GetElementsByTagName("xMotivo");
                        if (ddd != null) Mensagem = ddd[0].InnerText;
                        return false;
                    }

                    // Each case selects the elements named by the tag for its type and resets
                    // atributo to that same tag, so the helper readers below look at the matching
                    // element.
                    doc2 = null;
                    switch (TipoArquivo)
                    {
                        case tipo.Validacao:
                            atributo = "Validacao";
                            doc2 = doc.GetElementsByTagName(atributo);
                            break;
                        case tipo.StatusServico:
                            atributo = "retConsStatServ";
                            doc2 = doc.GetElementsByTagName(atributo);
                            break;
                        case tipo.StatusServicoMDFe:
                            atributo = "retConsStatServMDFe";
                            doc2 = doc.GetElementsByTagName(atributo);
                            break;

                        case tipo.StatusEnvioLoteMDFe:
                            atributo = "retEnviMDFe";
                            doc2 = doc.GetElementsByTagName(atributo);
                            break;

                        case tipo.ConsultaLoteMDFe:
                            atributo = "retConsReciMDFe";
                            doc2 = doc.GetElementsByTagName(atributo);
                            break;
                        case tipo.EventoMDFe:
                            atributo = "retEventoMDFe";
                            doc2 = doc.GetElementsByTagName(atributo);
                            break;

                        case tipo.ConsultaLote:
                            atributo = "retConsReciNFe";
                            doc2 = doc.GetElementsByTagName(atributo);
                            break;
                        case tipo.ConsultaSituacaoNota:
                            atributo = "retConsSitNFe";
                            doc2 = doc.GetElementsByTagName(atributo);
                            break;
                        case tipo.RetornoEvento:
                            atributo = "retEvento";
                            doc2 = doc.GetElementsByTagName(atributo);
                            break;
                        case tipo.Inutilizacao:
                            atributo = "retInutNFe";
                            doc2 = doc.GetElementsByTagName(atributo);
                            break;
                        case tipo.NFe:
                            atributo = "NFe";
                            doc2 = doc.GetElementsByTagName(atributo);
                            break;
                        case tipo.ConsultaReciboNFe:
                            atributo = "retConsReciNFe";
                            doc2 = doc.GetElementsByTagName(atributo);
                            break;
                        case tipo.StatusEnvioLoteNFe:
                            atributo = "retEnviNFe";
                            doc2 = doc.GetElementsByTagName(atributo);
                            break;
                        default:
                            atributo = "Validacao";
                            doc2 = doc.GetElementsByTagName(atributo);
                            break;


                    }
                    // Mensagem and cStat are reset before the per-type reads, so nothing from an
                    // earlier load on the same object remains. Key, protocol, receipt and date
                    // fields are not reset.
                    Mensagem = string.Empty;
                    cStat = 0;
                    if (doc2 != null)
                    {
                        // For service status, validation and MDF-e lot replies, only xMotivo and
                        // cStat of the matched element are read.
                        if (TipoArquivo == tipo.StatusServico || TipoArquivo == tipo.Validacao || TipoArquivo == tipo.StatusServicoMDFe || TipoArquivo == tipo.StatusEnvioLoteMDFe)
                        {
                            Mensagem = LerNodeInfoProt(doc2, "xMotivo");
                            cStat = NFeDllv2.Apoio.Fn.CInt(LerNodeInfoProt(doc2, "cStat"));
                            Status = status.Ok;
                            // An MDF-e lot reply also gives its receipt number from infRec.
                            if (TipoArquivo == tipo.StatusEnvioLoteMDFe)
                            {
                                XmlNodeList doc3 = doc.GetElementsByTagName("infRec");
                                if (doc3 != null) NumeroReciboLote = LerNodeInfoProt(doc3, "nRec");
                            }
                        }

                        // For MDF-e lot queries LerArquivoLoteMDFe reads first. The element's own
                        // xMotivo and cStat are only a fallback when it found no message.
                        if (TipoArquivo == tipo.ConsultaLoteMDFe)
                        {
                            LerArquivoLoteMDFe(doc);
                            if (Mensagem.Length == 0)
                            {
                                Mensagem = LerNodeInfoProt(doc2, "xMotivo");
                                cStat = NFeDllv2.Apoio.Fn.CInt(LerNodeInfoProt(doc2, "cStat"));
                                Status = status.Ok;
                            }
                        }

                        if (TipoArquivo == tipo.StatusEnvioLoteNFe)
                        {
                            Mensagem = LerNodeInfoProt(doc2, "xMotivo");
                            cStat = NFeDllv2.Apoio.Fn.CInt(LerNodeInfoProt(doc2, "cStat"));
                            // When a lot reply has cStat 104 the protocol section is read as well.
                            // That may replace cStat and Mensagem with the note's own values from
                            // infProt.
                            if (cStat == 104) LerRetornoProtNFe(doc);
                        }

                        // MDF-e events keep their key in chNFe, read from chMDFe, and the
                        // registration time in dhRecbto.
                        if (TipoArquivo == tipo.EventoMDFe)
                        {
                            XmlNodeList doc3 = doc.GetElementsByTagName(atributo);
                            if (doc3 != null)
                            {
                                NumeroReciboLote = LerNodeInfoProt(doc3, "nRec");
                                Mensagem = LerNodeInfoProt(doc3, "xMotivo");
                                cStat = NFeDllv2.Apoio.Fn.CInt(LerNodeInfoProt(doc3, "cStat"));
                                chNFe = LerNodeInfoProt(doc3, "chMDFe");
                                dhRecbto = LerNodeInfoProt(doc3, "dhRegEvento");
                                NumeroProtocolo = LerNodeInfoProt(doc3, "nProt");
                            }
                        }

                        // For lot and situation queries LerArquivoLote reads first. The element's
                        // own xMotivo and cStat are only a fallback when it found no message.
                        if (TipoArquivo == tipo.ConsultaLote || TipoArquivo == tipo.ConsultaSituacaoNota || TipoArquivo == tipo.ConsultaReciboNFe)
                        {
                            LerArquivoLote(doc);
                            if (Mensagem.Length == 0)
                            {
                                Mensagem = LerNodeInfoProt(doc2, "xMotivo");
                                cStat = NFeDllv2.Apoio.Fn.CInt(LerNodeInfoProt(doc2, "cStat"));
                                Status = status.Ok;
                            }
                        }

                        // Events follow the same pattern: LerRetornoEvento reads first, and the
                        // element's message is the fallback.
                        if (TipoArquivo == tipo.RetornoEvento)
                        {
                            LerRetornoEvento(doc);
                            if (Mensagem.Length == 0)
                            {
                                Mensagem = LerNodeInfoProt(doc2, "xMotivo");
                                cStat = NFeDllv2.Apoio.Fn.CInt(LerNodeInfoProt(doc2, "cStat"));
                                Status = status.Ok;
                            }
                        }

                        // A voiding reply gives its message, code and protocol straight from the
                        // matched element.
                        if (TipoArquivo == tipo.Inutilizacao)
                        {
                            Mensagem = LerNodeInfoProt(doc2, "xMotivo");
                            cStat = NFeDllv2.Apoio.Fn.CInt(LerNodeInfoProt(doc2, "cStat"));
                            NumeroProtocolo = LerNodeInfoProt(doc2, "nProt");
                            Status = status.Ok;
                        }

                        // For a note, chNFe comes from the infNFe ID attribute with "nfe" removed
                        // after lower-casing. An Id of NFe followed by 44 digits gives the 44
                        // digits. Status is Ok and the message empty.
                        if (TipoArquivo == tipo.NFe)
                        {
                            _mensagem = "";
                            Status = status.Ok;
                            chNFe = NFeDllv2.Apoio.Fn.GetAtributeValue(doc.GetElementsByTagName("infNFe"), "ID");
                            chNFe = chNFe.ToLower().Replace("nfe", string.Empty);
                        }
                    }
                    else
                    {
                        _mensagem = "Atributo " + atributo + " Não Localizado no arquivo de retorno - Arquivo Inválido";
                        Status = status.Erro;
                    }
                    return true;
                }
                catch (Exception e)
                {
                    _mensagem = "Erro ao Ler o Arquivo de Retorno: " + e.Message;
                    Status = status.Erro;
                    return false;
                }
            }

            /// <summary>
            /// Reads the fields of the first element named by atributo, then xJust from detEvento
            /// when it was not already set on this object.
            /// </summary>
            protected bool LerRetornoEvento(XmlDocument doc)
            {
                try
                {
                    XmlNodeList doc2 = doc.GetElementsByTagName(atributo);
                    if (doc2 != null)
                    {
                        chNFe = LerNodeInfoProt(doc2, "chNFe");
                        NumeroProtocolo = LerNodeInfoProt(doc2, "nProt");
                        Mensagem = LerNodeInfoProt(doc2, "xMotivo");
                        cStat = NFeDllv2.Apoio.Fn.CInt(LerNodeInfoProt(doc2, "cStat"));
                        dhRecbto = LerNodeInfoProt(doc2, "dhRegEvento");
                        CNPJDest = LerNodeInfoProt(doc2, "CNPJDest");
                        Status = status.Ok;
                    }

                    // xJust is only filled when empty, so reloading a different file into the same
                    // object keeps the first justification read.
                    if (string.IsNullOrEmpty(xJust))
                    {
                        XmlNodeList doc3;
                        doc3 = doc.GetElementsByTagName("detEvento");
                        if (doc3 != null) xJust = LerNodeInfoProt(doc3, "xJust");
                    }
                    return true;
                }
                catch (Exception)
                {
                    NumeroReciboLote = string.Empty;
                    NumeroProtocolo = string.Empty;
                    Status = status.Erro;
                    return false;
                }
            }

            /// <summary>
            /// Reads the lot element first, then infProt, whose key always replaces the lot's. Its
            /// cStat and xMotivo replace the lot's only when infProt has a non-empty xMotivo.
            /// </summary>
            protected bool LerArquivoLote(XmlDocument doc)
            {
                try
                {
                    XmlNodeList doc2 = doc.GetElementsByTagName(atributo);
                    if (doc2 != null)
                    {
                        chNFe = LerNodeInfoProt(doc2, "chNFe");
                        NumeroReciboLote = LerNodeInfoProt(doc2, "nRec");
                        Mensagem = LerNodeInfoProt(doc2, "xMotivo");
                        cStat = NFeDllv2.Apoio.Fn.CInt(LerNodeInfoProt(doc2, "cStat"));
                    }
                    // Protocol number and receipt time come only from infProt, so a lot still
                    // being processed leaves them empty.
                    XmlNodeList doc3 = doc.GetElementsByTagName("infProt");
                    if (doc3 != null)
                    {
                        chNFe = LerNodeInfoProt(doc3, "chNFe");
                        string mensagem = LerNodeInfoProt(doc3, "xMotivo");
                        if (mensagem.Length > 0)
                        {
                            cStat = NFeDllv2.Apoio.Fn.CInt(LerNodeInfoProt(doc3, "cStat"));
                            Mensagem = mensagem;
                        }
                        NumeroProtocolo = LerNodeInfoProt(doc3, "nProt");
                        dhRecbto = LerNodeInfoProt(doc3, "dhRecbto");
                    }
                    else
                    {
                        NumeroReciboLote = string.Empty;
                        NumeroProtocolo = string.Empty;
                        Status = status.Erro;
                    }
                    return true;
                }
                catch (Exception)
                {
                    NumeroReciboLote = string.Empty;
                    NumeroProtocolo = string.Empty;
                    Status = status.Erro;
                    return false;
                }
            }

            /// <summary>
            /// Same reading as LerArquivoLote for MDF-e, with the key taken from chMDFe.
            /// </summary>
            protected bool LerArquivoLoteMDFe(XmlDocument doc)
            {
                try
                {
                    XmlNodeList doc2 = doc.GetElementsByTagName(atributo);
                    if (doc2 != null)
                    {
                        NumeroReciboLote = LerNodeInfoProt(doc2, "nRec");
                        Mensagem = LerNodeInfoProt(doc2, "xMotivo");
                        cStat = NFeDllv2.Apoio.Fn.CInt(LerNodeInfoProt(doc2, "cStat"));
                    }
                    XmlNodeList doc3 = doc.GetElementsByTagName("infProt");
                    if (doc3 != null)
                    {
                        chNFe = LerNodeInfoProt(doc3, "chMDFe");
                        string mensagem = LerNodeInfoProt(doc3, "xMotivo");
                        if (mensagem.Length > 0)
                        {
                            cStat = NFeDllv2.Apoio.Fn.CInt(LerNodeInfoProt(doc3, "cStat"));
                            Mensagem = mensagem;
                        }
                        NumeroProtocolo = LerNodeInfoProt(doc3, "nProt");
                        dhRecbto = LerNodeInfoProt(doc3, "dhRecbto");
                    }
                    else
                    {
                        NumeroReciboLote = string.Empty;
                        NumeroProtocolo = string.Empty;
                        Status = status.Erro;
                    }
                    return true;
                }
                catch (Exception)
                {
                    NumeroReciboLote = string.Empty;
                    NumeroProtocolo = string.Empty;
                    Status = status.Erro;
                    return false;
                }
            }

            /// <summary>
            /// Receipt and protocol are cleared first, so values from the lot-level read do not
            /// survive.
            /// </summary>
            protected bool LerRetornoProtNFe(XmlDocument doc)
            {
                NumeroReciboLote = string.Empty;
                NumeroProtocolo = string.Empty;
                try
                {
                    XmlNodeList doc2 = doc.GetElementsByTagName("infRec");
                    if (doc2 != null) NumeroReciboLote = LerNodeInfoProt(doc2, "nRec");

                    XmlNodeList doc3 = doc.GetElementsByTagName("infProt");
                    if (doc3 != null)
                    {
                        chNFe = LerNodeInfoProt(doc3, "chNFe");
                        cStat = NFeDllv2.Apoio.Fn.CInt(LerNodeInfoProt(doc3, "cStat"));
                        string mensagem = LerNodeInfoProt(doc3, "xMotivo");
                        // xMsg is the fallback text when infProt has no xMotivo. An empty result
                        // keeps the lot's message.
                        if (string.IsNullOrEmpty(mensagem)) mensagem = LerNodeInfoProt(doc3, "xMsg");
                        if (mensagem.Length > 0) Mensagem = mensagem;

                        NumeroProtocolo = LerNodeInfoProt(doc3, "nProt");
                        dhRecbto = LerNodeInfoProt(doc3, "dhRecbto");
                        Status = status.Ok;
                    }
                    else
                    {
                        Status = status.Erro;
                    }
                    return true;
                }
                catch (Exception)
                {
                    NumeroProtocolo = string.Empty;
                    Status = status.Erro;
                    return false;
                }
            }

            /// <summary>
            /// Deletes the file read by the path constructor. Errors, including the unset Arquivo
            /// of a string-loaded object, are ignored.
            /// </summary>
            public void Delete()
            {
                try
                {
                    if (Arquivo.Exists)
                    {
                        Arquivo.Delete();
                    }
                }
                catch (Exception)
                {

                }
            }

            /// <summary>
            /// Set by the path constructor and pointing at the file read. Callers use its FullName
            /// in result texts and Name to build copies.
            /// </summary>
            public FileInfo Arquivo { get; set; }

            /// <summary>
            /// An empty or unparseable dhRecbto returns default(DateTime), a non-null value, so
            /// callers' null checks pass either way. A value with an offset such as -03:00 is
            /// converted by Convert.ToDateTime to the machine's local time.
            /// </summary>
            public DateTime? GetDataRecbto()
            {
                try
                {
                    DateTime? ret = Convert.ToDateTime(dhRecbto);
                    return ret;
                }
                catch (Exception)
                {
                    return default(DateTime);
                }
            }

            public string Mensagem
            {
                get { return _mensagem; }
                set { _mensagem = value; }
            }

            /// <summary>
            /// Backing value for Status. It can hold numbers outside the enum if set directly.
            /// </summary>
            public int codStatus { get; set; }

            public status Status
            {
                get { return (status)codStatus; }
                set { codStatus = (int)value; }
            }

            /// <summary>
            /// Name of the status value, or null for a codStatus outside 0 to 2.
            /// </summary>
            public string txtStatus
            {
                get { return Enum.GetName(typeof(status), codStatus); }
            }

            /// <summary>
            /// Builds a distribution file from a request/reply pair and returns its path or an Erro
            /// text. The type comes from the second argument's document, with the first's as
            /// fallback. Each branch then reads particular elements from particular documents, so
            /// the argument order matters per type.
            /// </summary>
            public string GeraArquivoDistribuicao(string arqEnviado, string arqRetorno)
            {
                try
                {
                    //Verificar se os arquivos existem antes
                    if (!File.Exists(arqEnviado))
                        return "Erro: Arquivo Envio não localizado : " + arqEnviado;
                    if (!File.Exists(arqRetorno))
                        return "Erro: Arquivo Retorno não localizado : " + arqRetorno;


                    XmlDocument docEnv = new XmlDocument();
                    docEnv.Load(arqEnviado);
                    XmlDocument docRet = new XmlDocument();
                    docRet.Load(arqRetorno);

                    // A request file usually holds no reply tag and is NaoEncontrado, which is why
                    // the first argument is tried when the second gives nothing.
                    TipoArquivo = GetAtributo(docRet);
                    if (TipoArquivo == tipo.NaoEncontrado) TipoArquivo = GetAtributo(docEnv);
                    if (TipoArquivo == tipo.NaoEncontrado)
                    {
                        return "Erro: Tipo de Arquivo Não Localizado";
                    }

                    //Inutilizacao??
                    if (TipoArquivo == tipo.Inutilizacao)
                    {
                        // Both inutNFe and retInutNFe are searched in either document, so this
                        // branch accepts its arguments in any order.
                        XmlNodeList nodesInut = docEnv.GetElementsByTagName("inutNFe");
                        if (nodesInut.Count == 0)
                            nodesInut = docRet.GetElementsByTagName("inutNFe");
                        if (nodesInut.Count == 0)
                            return "Erro: Elemento inutNFe não localizado no envio " + arqEnviado;

                        XmlNodeList nodesRetInut = docRet.GetElementsByTagName("retInutNFe");
                        if (nodesRetInut.Count == 0)
                            nodesRetInut = docEnv.GetElementsByTagName("retInutNFe");
                        if (nodesRetInut.Count == 0)
                            return "Erro: Elemento retInutNFe não localizado no retorno " + arqRetorno;

                        //Pegar a versão do arquivo
                        string versao = NFe.ConvertTxt.versoes.VersaoXMLInut;
                        // GetElementsByTagName of the root's own name returns the root first, so
                        // this reads the versao attribute of the first argument's root. The
                        // default is kept when it is absent.
                        try
                        {
                            if (((XmlElement)docEnv.GetElementsByTagName(docEnv.DocumentElement.Name)[0]).Attributes[
                                NFe.Components.TpcnResources.versao.ToString()] != null)
                                versao = ((XmlElement)docEnv.GetElementsByTagName(docEnv.DocumentElement.Name)[0])
                                        .Attributes[NFe.Components.TpcnResources.versao.ToString()].Value;
                        }
                        catch (Exception) { }

                        // The procInutNFe wrapper carries the NF-e namespace and that version.
                        // TextoXml is overwritten with the combined text.
                        string nameSpaceInutNFe = NFe.Components.NFeStrConstants.NAME_SPACE_NFE;
                        StringBuilder buffer = new StringBuilder();
                        buffer.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                        buffer.Append("<procInutNFe xmlns=\"" + nameSpaceInutNFe + "\" versao=\"" + versao + "\">");
                        buffer.Append(nodesInut[0].OuterXml);
                        buffer.Append(nodesRetInut[0].OuterXml);
                        buffer.Append("</procInutNFe>");

                        TextoXml = buffer.ToString();

                        string ano = LerNodeInfoProt(nodesInut, "ano");
                        string CNPJ = LerNodeInfoProt(nodesInut, "CNPJ");
                        string mod = LerNodeInfoProt(nodesInut, "mod");
                        string nNFIni = LerNodeInfoProt(nodesInut, "nNFIni");
                        string nNFFin = LerNodeInfoProt(nodesInut, "nNFFin");

                        string nNFProt = LerNodeInfoProt(nodesRetInut, "nProt");

                        // Example: model 55, numbers 10 to 12 and protocol P give
                        // <ano>-<CNPJ>-55-10-12-P-procInutNFe.xml. The protocol part is dropped
                        // when the reply has none.
                        string inutNfe = ano + "-" + CNPJ + "-" + mod + "-" + nNFIni + "-" + nNFFin;
                        if (!string.IsNullOrEmpty(nNFProt)) inutNfe = inutNfe + "-" + nNFProt;
                        inutNfe = inutNfe + "-procInutNFe.xml";
                        XmlDocument docInut = new XmlDocument();
                        docInut.LoadXml(buffer.ToString());

                        // The file is written in PastaInutilizacao, whose folder is created if
                        // missing. An existing file of the same name is replaced.
                        inutNfe = Emp.Pastas.PastaInutilizacao + "\\" + inutNfe;
                        FileInfo file = new FileInfo(inutNfe);
                        if (!file.Directory.Exists)
                            file.Directory.Create();
                        if (file.Exists) file.Delete();

                        StreamWriter SW = File.CreateText(inutNfe); //Cria o StreamWriter
                        SW.Write(docInut.OuterXml);
                        SW.Close();

                        return inutNfe;
                    }

                    //Evento??
                    if (TipoArquivo == tipo.RetornoEvento)
                    {

                        // Here evento is read from docRet and retEvento from docEnv, the reverse
                        // of the parameter names. EnviarCartaCorrecao and NfeCancelamento pass the
                        // reply first and the request second, which puts each element in the file
                        // that holds it.
                        XmlNodeList nodesEvento = docRet.GetElementsByTagName("evento");
                        if (nodesEvento.Count == 0)
                            return "Erro: Elemento evento não localizado no envio " + arqEnviado;

                        XmlNodeList nodesRetEvento = docEnv.GetElementsByTagName("retEvento");
                        if (nodesRetEvento.Count == 0)
                            return "Erro: Elemento retEvento não localizado no retorno " + arqRetorno;

                        XmlNodeList nodesInfEvento = docEnv.GetElementsByTagName("infEvento");
                        //buscar a versao
                        string versao = NFe.ConvertTxt.versoes.VersaoXMLEvento;
                        try
                        {
                            if (((XmlElement)docEnv.GetElementsByTagName(docEnv.DocumentElement.Name)[0]).Attributes[
                                NFe.Components.TpcnResources.versao.ToString()] != null)
                                versao = ((XmlElement)docEnv.GetElementsByTagName(docEnv.DocumentElement.Name)[0])
                                        .Attributes[NFe.Components.TpcnResources.versao.ToString()].Value;
                        }
                        catch (Exception) { }

                        string nameSpaceEventoCancelamento = NFe.Components.NFeStrConstants.NAME_SPACE_NFE;
                        StringBuilder buffer = new StringBuilder();
                        buffer.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                        buffer.Append("<procEventoNFe xmlns=\"" + nameSpaceEventoCancelamento + "\" versao=\"" + versao + "\">");
                        buffer.Append(nodesEvento[0].OuterXml);
                        buffer.Append(nodesRetEvento[0].OuterXml);
                        buffer.Append("</procEventoNFe>");

                        TextoXml = buffer.ToString();

                        // Key and event type are read from the first argument's infEvento
                        // elements; the output name is <tpEvento>-<key>-procEventoNFe.xml.
                        string Chave = LerNodeInfoProt(nodesInfEvento, "chNFe");
                        string tipoE = LerNodeInfoProt(nodesInfEvento, "tpEvento");
                        string nSeqEvento = LerNodeInfoProt(nodesInfEvento, "nSeqEvento");
                        string nProtocolo = LerNodeInfoProt(nodesRetEvento, "nProt");
                        string nomeArquivo = tipoE + "-" + Chave + "-procEventoNFe.xml";
                        XmlDocument docEvento = new XmlDocument();
                        docEvento.LoadXml(buffer.ToString());
                        // Every event type goes to FTPPastaAutorizados; callers move the file
                        // afterwards to their own names.
                        nomeArquivo = Emp.Pastas.FTPPastaAutorizados + "\\" + nomeArquivo;

                        FileInfo file = new FileInfo(nomeArquivo);
                        if (!file.Directory.Exists)
                            file.Directory.Create();
                        if (file.Exists) file.Delete();

                        StreamWriter SW2 = File.CreateText(nomeArquivo); //Cria o StreamWriter
                        SW2.Write(docEvento.OuterXml);
                        SW2.Close();

                        return nomeArquivo;
                    }

                    //NFe ??
                    if (TipoArquivo == tipo.ConsultaLote || TipoArquivo == tipo.ConsultaSituacaoNota || TipoArquivo == tipo.ConsultaReciboNFe)
                    {
                        // LerArquivoLote on the reply sets chNFe, which names the output
                        // FTPPastaAutorizados\<key>-procNFe.xml. The NFe comes from the first
                        // argument and protNFe from the second, the normal order.
                        LerArquivoLote(docRet);//recupera chave
                        XmlNodeList nfe = docEnv.GetElementsByTagName("NFe");
                        if (nfe.Count == 0)
                            return "Erro: Elemento NFE não localizado no envio " + arqEnviado;

                        XmlNodeList retEnviNFe = docRet.GetElementsByTagName("protNFe");
                        if (retEnviNFe.Count == 0)
                            return "Erro: Elemento protNFe não localizado no arquivo de retorno " + arqRetorno;

                        //buscar a versao
                        string versao = Emp.VersaoNFe;
                        try
                        {
                            if (((XmlElement)docEnv.GetElementsByTagName(docEnv.DocumentElement.Name)[0]).Attributes[
                                NFe.Components.TpcnResources.versao.ToString()] != null)
                                versao = ((XmlElement)docEnv.GetElementsByTagName(docEnv.DocumentElement.Name)[0])
                                        .Attributes[NFe.Components.TpcnResources.versao.ToString()].Value;
                        }
                        catch (Exception) { }
                        try
                        {
                            string nameSpace = NFe.Components.NFeStrConstants.NAME_SPACE_NFE;
                            StringBuilder buffer = new StringBuilder();
                            buffer.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                            buffer.Append("<nfeProc xmlns=\"" + nameSpace + "\" versao=\"" + versao + "\">");
                            buffer.Append(nfe[0].OuterXml);
                            buffer.Append(retEnviNFe[0].OuterXml);
                            buffer.Append("</nfeProc>");

                            XmlDocument docProc = new XmlDocument();

                            // The combined text is parsed before writing, so a malformed join is
                            // reported through the Erro text of this inner catch.
                            docProc.LoadXml(buffer.ToString());
                            //Como propriedade da classe...  String chNFe
                            string caminho = Emp.Pastas.FTPPastaAutorizados + "\\" + chNFe + "-procNFe.xml";
                            if (File.Exists(caminho)) File.Delete(caminho);
                            StreamWriter SW;
                            SW = File.CreateText(caminho); //Cria o StreamWriter
                            SW.Write(docProc.OuterXml);
                            SW.Close();
                            return caminho;
                        }
                        catch (Exception ex)
                        {
                            return "Erro: Falha ao criar o XML: " + ex.Message;
                        }

                    }

                    // Any other reply type, such as a status or validation report, has no
                    // distribution form, and the type name is returned in the error.
                    return "Erro: não existe rotina para processamento deste tipo de arquivo " + TipoArquivo.ToString();

                }
                catch (Exception ex)
                {
                    return "Erro: " + ex.Message;
                }
            }
        }

        #endregion

        /// <summary>
        /// Holds the file paths of one operation: request, reply, shared error file and, for some
        /// events, an archive path. A CriaArquivos method sets the names and creates their folders,
        /// and ExcluiArquivos clears them before a send so stale replies are not read.
        /// </summary>
        public class GerenciaArquivos
        {
            public GerenciaArquivos(NFe.Settings.Empresa emp)
            {
                // The error file is fixed by the folder settings, so every instance for a company
                // points at the same shared file.
                Pastas = emp.Pastas;
                ArquivoErro = new FileInfo(Pastas.ArquivoErro);

            }



            public GerenciaArquivos(NFe.Settings.FolderInfo pasta)
            {
                Pastas = pasta;
                ArquivoErro = new FileInfo(Pastas.ArquivoErro);
            }

            public NFe.Settings.FolderInfo Pastas { get; set; }
            public FileInfo ArquivoEnvio { get; set; }
            public FileInfo ArquivoRetorno { get; set; }
            public FileInfo ArquivoErro { get; set; }
            /// <summary>
            /// Only set by the cancellation, MDF-e event and EPEC name builders. On a reused
            /// instance it keeps the previous value after the other builders run.
            /// </summary>
            public FileInfo ArquivoArmazenar { get; set; }

            /// <summary>
            /// Cria os objetos de arquivo para uso na funcão de retorno da NF-e
            /// </summary>
            /// <param name="nRec">Número do Recibo</param>
            public void CriaArquivosNfeRetRecepcao(string nRec)
            {
                // Receipt 123 gives PastaXmlEnvio\123-ped-rec.xml and
                // PastaXmlRetorno\123-pro-rec.xml.
                string arq = Pastas.PastaXmlEnvio + "\\" + nRec + "-ped-rec.xml";

                ArquivoEnvio = new FileInfo(arq);
                ArquivoRetorno =
                    new FileInfo(Pastas.PastaXmlRetorno + "\\" + nRec + "-pro-rec.xml");

                ChecaCaminhos();
            }

            /// <summary>
            /// Cria os objetos de arquivo para uso na função de inutilização de números
            /// </summary>
            /// <param name="ano">Ano da Inutilização</param>
            /// <param name="nNFIni">Número Inicial da Inutilizacao</param>
            /// <param name="nNFFin">Número Final da Inutilização</param>
            public void CriaArquivosInutilizacao(string ano, string nNFIni, string nNFFin)
            {
                // Range 10 to 12 gives <ano>_10_12-ped-inu.xml in PastaXmlEnvio, and a reply named
                // from its stem plus -inu.xml.
                string arq = ano.ToString() + "_" + nNFIni + "_" + nNFFin + "-ped-inu.xml";
                string arq2 = Pastas.PastaXmlEnvio + "\\" + Path.GetFileName(arq);

                ArquivoEnvio = new FileInfo(arq2);
                ArquivoRetorno =
                    new FileInfo(Pastas.PastaXmlRetorno + "\\" + NFeDllv2.Apoio.Fn.ExtrairNomeArq(arq2, "-ped-inu.xml") + "-inu.xml");

                ChecaCaminhos();
            }

            /// <summary>
            /// Cria os objetos de arquivo para uso na função de consulta de NF-e pela sua chave
            /// </summary>
            /// <param name="chNFe">Chave da Nota Fiscal</param>
            public void CriaArquivosNfeConsulta(string chNFe)
            {
                // Request <key>-ped-sit.xml in PastaXmlEnvio, and the reply named from its stem
                // with -sit.xml in PastaXmlRetorno.
                ArquivoEnvio = new FileInfo(Pastas.PastaXmlEnvio + "\\" + chNFe + "-ped-sit.xml");
                ArquivoRetorno = new FileInfo(Pastas.PastaXmlRetorno + "\\" +
                                                              NFeDllv2.Apoio.Fn.ExtrairNomeArq(ArquivoEnvio.FullName, "-ped-sit.xml") + "-sit.xml");

                ChecaCaminhos();
            }

            /// <summary>
            /// Cria os objetos de arquivo para uso na função de cancelamento de NFe
            /// </summary>
            /// <param name="chNFe">Chave da Nota Fiscal</param>
            public void CriaArquivosEventoCancelamento(string chNFe)
            {
                ArquivoEnvio = new FileInfo(Pastas.PastaValidar + "\\" + chNFe + "-env-canc.xml");
                ArquivoRetorno = new FileInfo(Pastas.PastaXmlRetorno + "\\" +
                                                             NFeDllv2.Apoio.Fn.ExtrairNomeArq(ArquivoEnvio.FullName, "-env-canc.xml") + "-ret-env-canc.xml");
                // The archive folder comes from PastaEmpresa with \NFe\arquivos\Temp replaced.
                // Without that part the archive sits in PastaEmpresa itself.
                string arq = Pastas.PastaEmpresa.Replace(@"\NFe\arquivos\Temp", @"\NFe\arquivos\xmlCancelamento");
                arq = arq + "\\" + ArquivoRetorno.Name;
                ArquivoArmazenar = new FileInfo(arq);
                ChecaCaminhos();
            }

            /// <summary>
            /// Cria os objetos de arquivo para uso na função de cancelamento de MDFe
            /// </summary>
            /// <param name="chNFe">Chave da Nota Fiscal</param>
            public void CriaArquivosEventoMDFe(string chNFe)
            {
                ArquivoEnvio = new FileInfo(Pastas.PastaValidar + "\\" + chNFe + "-ped-eve.xml");
                ArquivoRetorno = new FileInfo(Pastas.PastaXmlRetorno + "\\" +
                                                             NFeDllv2.Apoio.Fn.ExtrairNomeArq(ArquivoEnvio.FullName, "-ped-eve.xml") + "-eve.xml");
                string arq = Pastas.PastaEmpresa.Replace(@"\NFe\arquivos\Temp", @"\NFe\arquivos\xmlCancelamento");
                arq = arq + "\\" + ArquivoRetorno.Name;
                ArquivoArmazenar = new FileInfo(arq);
                ChecaCaminhos();
            }

            /// <summary>
            /// Cria os objetos de arquivo para uso no envio de EPEC
            /// </summary>
            /// <param name="chNFe">Chave da Nota Fiscal</param>
            public void CriaArquivosEventoEPEC(string chNFe)
            {
                // EPEC files use -env-dpec.xml and -ret-dpec.xml, with the archive under the EPEC
                // folder obtained by the same replacement as the cancellation.
                ArquivoEnvio = new FileInfo(Pastas.PastaValidar + "\\" + chNFe + "-env-dpec.xml");
                ArquivoRetorno = new FileInfo(Pastas.PastaXmlRetorno + "\\" +
                                                             NFeDllv2.Apoio.Fn.ExtrairNomeArq(ArquivoEnvio.FullName, "-env-dpec.xml") + "-ret-dpec.xml");
                string arq = Pastas.PastaEmpresa.Replace(@"\NFe\arquivos\Temp", @"\NFe\arquivos\EPEC");
                arq = arq + "\\" + ArquivoRetorno.Name;
                ArquivoArmazenar = new FileInfo(arq);
                ChecaCaminhos();
            }

            /// <summary>
            /// Cria os objetos de arquivo para transmissão de eventos da NFe
            /// </summary>
            /// <param name="chNFe">Chave da Nota Fiscal</param>
            public void CriaArquivosEventoMDe(string chNFe)
            {
                // Manifestation files use -env-manif.xml and -ret-env-manif.xml. No archive path
                // is set.
                ArquivoEnvio = new FileInfo(Pastas.PastaValidar + "\\" + chNFe + "-env-manif.xml");
                ArquivoRetorno = new FileInfo(Pastas.PastaXmlRetorno + "\\" +
                                                             NFeDllv2.Apoio.Fn.ExtrairNomeArq(ArquivoEnvio.FullName, "-env-manif.xml") + "-ret-env-manif.xml");

                ChecaCaminhos();
            }

            /// <summary>
            /// Cria os objetos de arquivo para uso na função de carta de correção de NF-e
            /// </summary>
            /// <param name="chNFe">Chave da Nota Fiscal</param>
            public void CriaArquivosCCe(string chNFe)
            {
                // Correction letter files use -env-cce.xml and -ret-env-cce.xml. No archive path
                // is set.
                ArquivoEnvio = new FileInfo(Pastas.PastaValidar + "\\" + chNFe + "-env-cce.xml");
                ArquivoRetorno = new FileInfo(Pastas.PastaXmlRetorno + "\\" +
                                                             NFeDllv2.Apoio.Fn.ExtrairNomeArq(ArquivoEnvio.FullName, "-env-cce.xml") + "-ret-env-cce.xml");

                ChecaCaminhos();
            }

            /// <summary>
            /// Exclui os arquivos de retorno e envio
            /// </summary>
            public void ExcluiArquivos()
            {
                // Full clear: request, error file and reply.
                ExcluiArquivos(true);
            }

            /// <summary>
            /// Deletes in this order: request, error file, then reply. FileInfo.Delete does nothing
            /// for a missing file, so only real IO errors matter. Request errors are swallowed,
            /// while error-file and reply errors are rethrown and stop the sequence.
            /// </summary>
            public void ExcluiArquivos(bool excluiRetorno)
            {
                ExcluiArquivoEnvio();
                ExcluiArquivoErro();
                if (excluiRetorno) ExcluiArquivoRetorno();
            }

            /// <summary>
            /// A failure, such as a file held open, is rethrown to the caller.
            /// </summary>
            public void ExcluiArquivoErro()
            {
                try
                {
                    ArquivoErro.Delete();
                }
                catch (Exception)
                {
                    throw;
                }
            }

            public void ExcluiArquivoRetorno()
            {
                try
                {
                    ArquivoRetorno.Delete();
                }
                catch (Exception)
                {
                    throw;
                }
            }

            /// <summary>
            /// Failures, including an ArquivoEnvio not yet set, are ignored.
            /// </summary>
            public void ExcluiArquivoEnvio()
            {
                try
                {
                    ArquivoEnvio.Delete();
                }
                catch (Exception)
                {

                }
            }

            /// <summary>
            /// Cria as pastas, caso não exista.
            /// </summary>
            protected void ChecaCaminhos()
            {
                // Creates the folder of every set path; ArquivoArmazenar is optional. Errors are
                // ignored here, so a folder that cannot be created shows up later when a file is
                // written.
                try
                {
                    if (!ArquivoEnvio.Directory.Exists)
                        ArquivoEnvio.Directory.Create();
                    if (!ArquivoRetorno.Directory.Exists)
                        ArquivoRetorno.Directory.Create();
                    if (!ArquivoErro.Directory.Exists)
                        ArquivoErro.Directory.Create();
                    if (ArquivoArmazenar != null)
                    {
                        if (!ArquivoArmazenar.Directory.Exists)
                            ArquivoArmazenar.Directory.Create();
                    }
                }
                catch (Exception)
                {

                }
            }

        }

        /// <summary>
        /// Método para retornar o certificado digital do usuário
        /// </summary>
        /// <returns>Certificado digital do usuário</returns>
        public static X509Certificate2 GetCertificado()
        {
            // Offers the certificates in the current user's personal store that allow digital
            // signature and are valid now, through the standard selection dialog. Cancelling or an
            // empty list raises an exception. Every exception is rethrown as a new Exception
            // carrying only the message.
            try
            {
                X509Certificate2 x509Cer = new X509Certificate2();
                X509Store store = new X509Store("MY", StoreLocation.CurrentUser);
                store.Open(OpenFlags.OpenExistingOnly);
                X509Certificate2Collection certCol1 = store.Certificates;
                X509Certificate2Collection certCol2 = certCol1.Find(X509FindType.FindByKeyUsage,
                                                                    X509KeyUsageFlags.DigitalSignature, false);
                X509Certificate2Collection certCol3 = certCol2.Find(X509FindType.FindByTimeValid, DateTime.Now, false);
                if (certCol3 == null) certCol3 = certCol2;

                // SingleSelection lets the user choose one certificate, and only the first of the
                // returned collection is used.
                X509Certificate2Collection SignCertificates =
                    X509Certificate2UI.SelectFromCollection(certCol3, "Certificado(s) Digital(is) disponível(is)",
                                                            "Selecione o certificado digital para uso no aplicativo",
                                                            X509SelectionFlag.SingleSelection);
                if (SignCertificates.Count == 0)
                {
                    string _X509 = "Nenhum certificado digital foi selecionado ou o certificado selecionado está com problemas.";
                    throw new Exception(_X509);
                }
                else
                {
                    x509Cer = SignCertificates[0];
                    return x509Cer;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Método para retornar o certifcado digital do CNPJ informado.
        /// </summary>
        /// <param name="cnpj">CNPJ com o certificado digital</param>
        /// <returns>Certificado digital do usuário</returns>
        public static X509Certificate2 GetCertificadoByCnpj(string cnpj)
        {

            try
            {
                // Returns the first certificate, among those allowing digital signature and valid
                // now, whose Subject contains the cleaned CNPJ text. The match is a substring
                // test, so an empty CNPJ matches the first certificate. The result is null when
                // none matches or on any error.
                cnpj = NFeDllv2.Apoio.Fn.RemoveChar(cnpj).Trim();
                X509Certificate2 x509Cer = new X509Certificate2();
                X509Store store = new X509Store("MY", StoreLocation.CurrentUser);
                store.Open(OpenFlags.OpenExistingOnly);
                X509Certificate2Collection certCol1 = store.Certificates;

                X509Certificate2Collection certCol2 = certCol1.Find(X509FindType.FindByKeyUsage,
                                                                    X509KeyUsageFlags.DigitalSignature, false);
                if (certCol2 == null) certCol2 = certCol1;
                X509Certificate2Collection certCol3 = certCol2.Find(X509FindType.FindByTimeValid, DateTime.Now, false);
                if (certCol3 == null) certCol3 = certCol2;

                if (certCol3.Count == 0)
                {
                    return null;
                }
                else
                {
                    for (int i = 0; i < certCol3.Count; i++)
                    {
                        x509Cer = certCol3[i];
                        // The Subject test is case-sensitive and can match any part of the subject
                        // text.
                        if (x509Cer.Subject.Contains(cnpj))
                        {
                            return x509Cer;
                        }
                    }
                    return null;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Método para obter o digital baseado que estiver nas configurações do Server
        /// </summary>
        /// <returns>Objeto <see cref="X509Certificate2"/> com as informações do Certificado.</returns>
        public X509Certificate2 GetCertificadoBySubject()
        {
            // Looks up the certificate whose subject equals the one configured in Emp.
            return GetCertificadoBySubject(Emp.Certificado);
        }

        /// <summary>
        /// Método para obter o certificado digital
        /// </summary>
        /// <param name="DistinguishedName">Distinguised Name</param>
        /// <returns>Retorna o certficado digital</returns>
        public static X509Certificate2 GetCertificadoBySubject(string DistinguishedName)
        {
            // Exact subject match. If none of the matches is valid now, the full match list is
            // used, so an expired certificate can be returned. The store is opened with
            // OpenExistingOnly, and a missing store throws to the caller.
            X509Store store = new X509Store("MY", StoreLocation.CurrentUser);
            store.Open(OpenFlags.OpenExistingOnly);
            X509Certificate2Collection certCol1 = store.Certificates;
            X509Certificate2Collection certCol2 = certCol1.Find(X509FindType.FindBySubjectDistinguishedName,
                                                                DistinguishedName, false);
            X509Certificate2Collection certCol3 = certCol2.Find(X509FindType.FindByTimeValid, DateTime.Now, false);
            if (certCol3 == null) certCol3 = certCol2;
            if (certCol3.Count == 0) certCol3 = certCol2;
            if (certCol3.Count == 0)
            {
                return null;
            }
            else
            {
                return certCol3[0];
            }
        }

        #region Distribuição de DFe
        /// <summary>
        /// Método para consultar se a NFe destinada ao destinatario
        /// </summary>
        /// <param name="nsu">Código do ultimo numero de referencia do documento</param>
        /// <param name="cnpj">CNPJ do interessado</param>
        /// <returns>Retorna uma string com os dados ou mensagem de erro</returns>
        public string ConsultaDfeDestinatario(string nsu, string cnpj)
        {
            // Builds a distribution request for the given CNPJ and last NSU, with the company's UF
            // as author, under the fixed name ConsultaNFeDest-cons-nfe-dest.xml in PastaXmlEnvio.
            // Returns the reply path on success, otherwise an error text. The request, error file
            // and ArqRetornoXML are deleted in both cases, but the reply is kept for
            // LerXmlDfeDestinatario.
            if (File.Exists(Emp.Pastas.ArqRetornoXML)) NFeDllv2.Apoio.Fn.DeletarArquivo(Emp.Pastas.ArqRetornoXML);
            try
            {
                NFe.Service.distDFeInt distInt = new NFe.Service.distDFeInt();
                distInt.CNPJ = cnpj; //CNPJ do Interessado, somente pessoas juridicas
                distInt.tpAmb = 1; //Amiente de Produção, temos somente produção para este serviço
                distInt.ultNSU = nsu.ToString(); //podemos passar ZERO para pegar todas disponiveis
                distInt.cUFAutor = Emp.UFCod.ToString(); //Estado

                GerarXML gerarXml = new GerarXML(Emp);

                // The fixed name means every query overwrites the previous request file.
                string nomeArqGerado = "ConsultaNFeDest-cons-nfe-dest.xml";
                gerarXml.RecepcaoDFe(nomeArqGerado, distInt); // Gera o arquivo do serviço de consultar NFe destinadas ao destinatario

                //Monta o caminho completo do arquivo que foi gerado
                string arqDist = Emp.Pastas.PastaXmlEnvio + "\\" + Path.GetFileName(nomeArqGerado);
                if (!File.Exists(arqDist))
                {
                    return "Não foi possível gerar o arquivo para consulta: " + arqDist;
                }


                Processar process = new Processar(Emp);
                // Three names share the stem ExtrairNomeArq gives for the request:
                // <stem>--dist-dfe.xml for the reply, <stem>--con-dist-dfe.err for the error and
                // <stem>Desc-dist-dfe.xml. The last one, when present after processing, replaces
                // the reply path.
                process.pathArqRetorno = gerarXml.Emp.Pastas.PastaXmlRetorno + "\\" +
                        NFeDllv2.Apoio.Fn.ExtrairNomeArq(arqDist, "-cons-nfe-dest.xml") + "--dist-dfe.xml";
                
                NFeDllv2.Apoio.Fn.DeletarArquivo(process.pathArqRetorno);


                string pathArqErr = gerarXml.Emp.Pastas.PastaXmlRetorno + "\\" +
                        NFeDllv2.Apoio.Fn.ExtrairNomeArq(arqDist, "-cons-nfe-dest.xml") + "--con-dist-dfe.err";

                string pathArqRetDesc = gerarXml.Emp.Pastas.PastaXmlRetorno + "\\" +
                        NFeDllv2.Apoio.Fn.ExtrairNomeArq(arqDist, "-cons-nfe-dest.xml") + "Desc-dist-dfe.xml";
                // The old reply and the old Desc file are deleted first, so the checks below only
                // see files from this query.
                NFeDllv2.Apoio.Fn.DeletarArquivo(pathArqRetDesc);

                process.ProcessaArquivo(Emp, arqDist, NFe.Components.Servicos.DFeEnviar); // Processa o arquivo XML


                // MsgRetorno on the Processar object is used as the result buffer and reset before
                // use.
                process.MsgRetorno = string.Empty;
                if (File.Exists(pathArqRetDesc)) process.pathArqRetorno = pathArqRetDesc;
                //Verifica se o arquivo de retorno foi gerado, se tiver gerado continua o processo
                if (!File.Exists(process.pathArqRetorno))
                {
                    if (File.Exists(pathArqErr)) process.MsgRetorno += GetErro(pathArqErr);
                    else process.MsgRetorno = process.MsgRetorno + ("Erro: resposta não obtida pelo servidor: " + process.pathArqRetorno);
                }
                else
                {
                    process.MsgRetorno = process.pathArqRetorno;
                }

                
                // Cleanup keeps the reply, since its path is the success result. The error text
                // was already read by GetErro, which also deletes that file.
                NFeDllv2.Apoio.Fn.DeletarArquivo(pathArqErr);
                NFeDllv2.Apoio.Fn.DeletarArquivo(Emp.Pastas.ArqRetornoXML);
                NFeDllv2.Apoio.Fn.DeletarArquivo(arqDist);

                return process.MsgRetorno;
            }
            catch (Exception ex)
            {
                return "Erro: "+ex.Message;
            }
        }

        /// <summary>
        /// Método para extrair os dados do arquivo de retorno da consulta Dfe
        /// </summary>
        /// <param name="patch">Caminho do arquivo de retorno</param>
        /// <returns>String com as notas fiscais na qual o destinatario é o cnpj configurado. 
        /// Em caso de falha no processo devolverá uma string vazia.</returns>
        public string LerXmlDfeDestinatario(string patch)
        {
            // NomeArquivoXML is set to a fixed name before LeRetornoDFe reads the given reply. Any
            // exception returns an empty string, the value the method documents for failure.
            try
            {
                // Defino o Arquivo de Retorno
                TaskDFeRecepcao distDFeInt = new TaskDFeRecepcao(Emp);
                distDFeInt.NomeArquivoXML = "ConsultaNFeDest-con-dist-dfe.xml";                

                //Passo o Arquivo Retorno como parametro para o metodo-> LeRetornoDFe/
                //LeRetornoDFe le o arquivo retorno e extrai as NFE que estão destinadas a Empresa
                return distDFeInt.LeRetornoDFe(patch);
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Método para transmitir um evento de manifestação já montado
        /// </summary>
        /// <param name="DadosEv">Dados do evento a ser transmitido</param>
        /// <returns>Retorna uma string com o sucesso ou falha do envio</returns>
        public string EnviarEvento(NFe.Service.DadosenvEvento DadosEv)
        {
            // Sends a caller-built event. File names use only the first event's key and the
            // manifestation names -env-manif.xml and -ret-env-manif.xml, so an empty event list
            // throws into the outer catch.
            string result = string.Empty;
            if (File.Exists(Emp.Pastas.ArqRetornoXML)) NFeDllv2.Apoio.Fn.DeletarArquivo(Emp.Pastas.ArqRetornoXML);
            try
            {
                GerarXML gerarXml = new GerarXML(Emp);

                GerenciaArquivos arqs = new GerenciaArquivos(Emp);
                arqs.CriaArquivosEventoMDe(DadosEv.eventos[0].chNFe);
                arqs.ExcluiArquivos();

                FileInfo arquivo = arqs.ArquivoEnvio;
                gerarXml.EnvioEvento(arquivo.FullName, DadosEv);

                string arqretorno = arqs.ArquivoRetorno.FullName;
                string result2 = string.Empty;
                try
                {
                    Processar process = new Processar(Emp);
                    process.ProcessaArquivo(Emp, arquivo.FullName, NFe.Components.Servicos.EventoManifestacaoDest);

                    StringBuilder mensagem = new StringBuilder();

                    if (File.Exists(arqretorno))
                    {
                        LerXmlRetorno retorno = new LerXmlRetorno(arqretorno, Emp);
                        // cStat 135 or 136 gives a |-separated line, then lines naming the request
                        // and "Arquivo Xml: <reply>". Both splitting on | and GetFilePathFromLog
                        // work on this text.
                        if (retorno.cStat == 136 || retorno.cStat == 135)
                        {
                            DateTime? dh = retorno.GetDataRecbto();
                            mensagem = new StringBuilder();
                            mensagem.Append("cStat:" + retorno.cStat.ToString() + "|");
                            mensagem.Append("NumeroProtocolo:" + retorno.NumeroProtocolo.ToString() + "|");
                            mensagem.Append("Mensagem:" + retorno.Mensagem + "|");
                            mensagem.Append("Status:Evento processado com Sucesso|");
                            mensagem.Append("Data:" + dh.Value.ToString("dd/MM/yyyy") + "|");
                            mensagem.Append("Hora:" + dh.Value.ToString("hh@mm") + "|");
                            mensagem.Append("Chave:" + retorno.chNFe + "|");
                            mensagem.Append("NumeroReciboLote:" + retorno.NumeroReciboLote + "|");
                            mensagem.Append("Arquivo:" + arqretorno + "|");
                            mensagem.Append(NFeDllv2.Apoio.Fn.VbCrLf);
                            mensagem.Append("=======================" + NFeDllv2.Apoio.Fn.VbCrLf);
                            mensagem.Append("Arquivo Xml Envio: " + arquivo.FullName + NFeDllv2.Apoio.Fn.VbCrLf);
                            mensagem.Append("Arquivo Xml: " + retorno.Arquivo.FullName + NFeDllv2.Apoio.Fn.VbCrLf);
                        }
                        else
                        {
                            mensagem.Append("Erro: " + retorno.Mensagem);
                        }
                    }
                    else
                    {
                        if (File.Exists(Emp.Pastas.ArquivoErro))
                        {
                            mensagem.Append(GetErro(Emp.Pastas.ArquivoErro));
                        }
                        else
                        {
                            string msg = "Erro: Ocorreu uma falha ao tentar obter a situação do serviço junto ao SEFAZ." + "\r\n\r\n";
                            msg += "O problema pode ter ocorrido por causa dos seguintes fatores:" + "\r\n\r\n";
                            msg += "- Problema com o certificado digital" + "\r\n";
                            msg += "- Necessidade de atualizaçãoo da cadeia de certificados digitais" + "\r\n";
                            msg += "- Falha de conexão com a internet" + "\r\n";
                            msg += "- Falha nos servidores do SEFAZ" + "\r\n\r\n";
                            msg += "Afirmamos que a produtora do software não se responsabiliza por decisões tomadas e/ou execuções realizadas com base nas informações acima." + "\r\n\r\n";
                            mensagem.Append(msg);
                        }
                    }
                    result2 = mensagem.ToString();
                }
                catch (Exception ex)
                {
                    return "Erro: " + ex.Message;
                }
                return result2;
            }
            catch (Exception ex)
            {
                result = result + "Erro: " + ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Método para automatizar o processo de manifestação de nota fiscal do destinatario
        /// </summary> 
        /// <param name="chNFe">Chave da Nfe a ser manifestada</param>        
        /// <param name="tpEvento">210210-Ciência da Operação; 210220-Desconhecimento da operação; 210240-Operação não Realizada; 210200-Confirmação da Operação</param>
        /// <param name="cnpj">CNPJ do Destinatario da Nota Fiscal</param>
        /// <param name="xJust">Justificativa</param>
        /// <returns>Retorna uma string com o sucesso ou falha da Manifestação</returns>
        public string ManifestaoDestinatario(string chNFe, string cnpj, int tpEvento, string xJust)
        {
            // The same -env-manif.xml names are used as in EnviarEvento. Any ArqRetornoXML left by
            // an earlier operation is deleted before the send.
            string result = string.Empty;
            if (File.Exists(Emp.Pastas.ArqRetornoXML)) NFeDllv2.Apoio.Fn.DeletarArquivo(Emp.Pastas.ArqRetornoXML);
            try
            {
                GerarXML gerarXml = new GerarXML(Emp);

                GerenciaArquivos arqs = new GerenciaArquivos(Emp);
                arqs.CriaArquivosEventoMDe(chNFe);
                arqs.ExcluiArquivos();

                FileInfo arquivo = arqs.ArquivoEnvio;

                NFe.Service.DadosenvEvento dadosEnv = new NFe.Service.DadosenvEvento();
                NFe.Service.Evento dados = new NFe.Service.Evento();

                dados.chNFe = chNFe;
                // descEvento is set only for the four manifestation types. Any other tpEvento is
                // sent without a description.
                if (tpEvento == (int)NFe.ConvertTxt.tpEventos.ManifestaDest_Confirmacao) dados.descEvento = "Confirmacao da Operacao";
                if (tpEvento == (int)NFe.ConvertTxt.tpEventos.ManifestaDest_Ciencia) dados.descEvento = "Ciencia da Operacao";
                if (tpEvento == (int)NFe.ConvertTxt.tpEventos.ManifestaDest_Desconhecimento) dados.descEvento = "Desconhecimento da Operacao";
                if (tpEvento == (int)NFe.ConvertTxt.tpEventos.ManifestaDest_NaoRealizada) dados.descEvento = "Operacao nao Realizada";
                dados.xJust = NFeDllv2.Apoio.Fn.AjustaTextos(xJust);
                dados.tpEvento = tpEvento.ToString();
                dados.nSeqEvento = GetNrSeqEvento(arquivo.FullName); //Controle de sequencia dos eventos
                if (dados.nSeqEvento == 0) dados.nSeqEvento = 1;
                dados.Id = "ID" + dados.tpEvento + dados.chNFe + NFeDllv2.Apoio.Fn.Right("0" + dados.nSeqEvento, 2);
                dados.versao = NFe.ConvertTxt.versoes.VersaoXMLEvento;
                dados.versao = "1.00";
                dados.cOrgao = Emp.UFCod;
                // cOrgao is assigned twice and ends as 91, overriding the company's UF code.
                dados.cOrgao = 91;
                dados.tpAmb = Emp.tpAmb;
                if (Emp.CNPJ.Length == 14) dados.CNPJ = Emp.CNPJ; else dados.CPF = Emp.CNPJ;
                dados.dhEvento = ConvertDataUTC(DateTime.Now); //Data do evento ' "yyyy-MM-ddThh:mm:ssTZD"
                dadosEnv.eventos.Add(dados);
                dadosEnv.idLote = "000000000000001";
                dadosEnv.versao = "1.00";
                gerarXml.EnvioEvento(arquivo.FullName, dadosEnv);

                string arqretorno = arqs.ArquivoRetorno.FullName;
                // arqErro comes from GerenciaArquivos, which copied Emp.Pastas.ArquivoErro, so it
                // is the same shared error file.
                string arqErro = arqs.ArquivoErro.FullName;
                bool deleteArqEnvio = true;
                string result2 = string.Empty;
                try
                {
                    Processar process = new Processar(Emp);
                    process.ProcessaArquivo(Emp, arquivo.FullName, NFe.Components.Servicos.EventoManifestacaoDest);

                    StringBuilder mensagem = new StringBuilder();

                    if (File.Exists(arqretorno))
                    {

                        LerXmlRetorno retorno = new LerXmlRetorno(arqretorno, Emp);
                        // The success text has the pipe fields only, without the file lines
                        // EnviarEvento adds.
                        if (retorno.cStat == 136 || retorno.cStat == 135)
                        {
                            {
                                DateTime? dh = retorno.GetDataRecbto();
                                mensagem = new StringBuilder();
                                mensagem.Append("cStat:" + retorno.cStat.ToString() + "|");
                                mensagem.Append("NumeroProtocolo:" + retorno.NumeroProtocolo.ToString() + "|");
                                mensagem.Append("Mensagem:" + retorno.Mensagem + "|");
                                mensagem.Append("Status:Evento processado com Sucesso|");
                                mensagem.Append("Data:" + dh.Value.ToString("dd/MM/yyyy") + "|");
                                mensagem.Append("Hora:" + dh.Value.ToString("hh@mm") + "|");
                                mensagem.Append("Chave:" + retorno.chNFe + "|");
                                mensagem.Append("NumeroReciboLote:" + retorno.NumeroReciboLote + "|");
                                mensagem.Append("Arquivo:" + arqretorno + "|");
                            }
                        }
                        else
                        {
                            mensagem.Append("Erro: " + retorno.Mensagem);
                        }
                    }
                    else
                    {
                        if (File.Exists(arqErro))
                        {
                            mensagem.Append(GetErro(arqErro));
                        }
                        else
                        {
                            string msg = "Erro: Ocorreu uma falha ao tentar obter a situação do serviço junto ao SEFAZ." + "\r\n\r\n";
                            msg += "O problema pode ter ocorrido por causa dos seguintes fatores:" + "\r\n\r\n";
                            msg += "- Problema com o certificado digital" + "\r\n";
                            msg += "- Necessidade de atualizaçãoo da cadeia de certificados digitais" + "\r\n";
                            msg += "- Falha de conexão com a internet" + "\r\n";
                            msg += "- Falha nos servidores do SEFAZ" + "\r\n\r\n";
                            msg += "Afirmamos que a produtora do software não se responsabiliza por decisões tomadas e/ou execuções realizadas com base nas informações acima." + "\r\n\r\n";
                            mensagem.Append(msg);
                        }
                    }
                    result2 = mensagem.ToString();

                }
                catch (Exception ex)
                {
                    return "Erro: " + ex.Message;
                }
                return result2;
            }
            catch (Exception ex)
            {
                result = result + "Erro: " + ex.Message;
            }
            finally { }
            return result;
        }
        #endregion

        #region Inutilizacao

        /// <summary>
        /// Método para inutilizar numero de nfe
        /// </summary>   
        /// <param name="nNFIni">Número inicial dos registros a serem inutilizados</param>
        /// <param name="nNFFin">Número final dos registros a serem inutilizados</param>       
        /// <param name="ano">Ano em homologação deve usar o ano atual para não acumular inutilização para o proximo ano</param>
        /// <param name="xJust">Mínimo de 15 e Máximo de 225 RESTRIÇÃO: Não conter caracteres especiais; Não conter acentuação gráfica.(Opcional)</param>
        /// <returns>Retorna uma string informando sucesso ou falha do procedimento.</returns>
        public string NfeInutilizacao(string ano, string nNFIni, string nNFFin,
                                  string xJust, int mod, int serie, string versao)
        {
            // mod 0 becomes 55 and serie 0 becomes 1. The request name is
            // <ano>_<nNFIni>_<nNFFin>-ped-inu.xml in PastaXmlEnvio, and the reply is
            // <stem>-inu.xml in PastaXmlRetorno.
            string recibo = string.Empty;
            mod = mod == 0 ? 55 : mod;
            serie = serie == 0 ? 1 : serie;
            if (File.Exists(Emp.Pastas.ArqRetornoXML)) NFeDllv2.Apoio.Fn.DeletarArquivo(Emp.Pastas.ArqRetornoXML);
            try
            {
                //Gerar XML
                GerarXML gerarXml = new GerarXML(Emp);

                string arq = ano.ToString() + "_" + nNFIni + "_" + nNFFin + "-ped-inu.xml";

                // ano, nNFIni and nNFFin are converted with CInt for the XML, while the file name
                // keeps the strings as given.
                gerarXml.Inutilizacao(arq, NFeDllv2.Apoio.Fn.CInt(ano), NFeDllv2.Apoio.Fn.CInt(nNFIni), NFeDllv2.Apoio.Fn.CInt(nNFFin), xJust, mod, serie, versao);

                string arqEnv = (Emp.Pastas.PastaXmlEnvio + "\\" + Path.GetFileName(arq));
                if (!File.Exists(arqEnv))
                {
                    recibo = "Não foi possível gerar o arquivo para consulta";
                    return recibo;
                }

                Processar process = new Processar(Emp);
                process.ProcessaArquivo(Emp, arqEnv, NFe.Components.Servicos.NFeInutilizarNumeros);

                string arqResp = (gerarXml.Emp.Pastas.PastaXmlRetorno + "\\" +
                        NFeDllv2.Apoio.Fn.ExtrairNomeArq(arqEnv, "-ped-inu.xml") + "-inu.xml");
                bool deleteArqEnvio = true;
                recibo = string.Empty;
                //Verifica se o arquivo de retorno não foi criado, se não foi encerra o método
                if (!File.Exists(arqResp))
                {
                    if (File.Exists(Emp.Pastas.ArquivoErro))
                    {
                        recibo += GetErro(Emp.Pastas.ArquivoErro);
                    }
                    else
                    {
                        recibo += "Erro: resposta não obtida pelo servidor: " + arqResp;
                    }
                }
                else
                {
                    //Aproveita a mesma rotina de leitura de retorno que o Lote Enviado, pois processa da mesma maneira
                    LerXmlRetorno ret = new LerXmlRetorno(arqResp, Emp);
                    // Only cStat 102 counts as success. The text then includes the path returned
                    // by GeraArquivoDistribuicao, which is an Erro text instead when that step
                    // fails.
                    if (ret.cStat == 102)
                    {
                        StringBuilder Msg = new StringBuilder();
                        DateTime? dh = ret.GetDataRecbto();
                        Msg.Append(ret.Mensagem + NFeDllv2.Apoio.Fn.VbCrLf);
                        if (dh != null) Msg.Append("Evento recebido em: " + dh.Value.ToString("dd/MM/yyyy") + " às " + dh.Value.ToString("hh:mm") + NFeDllv2.Apoio.Fn.VbCrLf);
                        Msg.Append("Nro Protocolo: " + ret.NumeroProtocolo + NFeDllv2.Apoio.Fn.VbCrLf);
                        Msg.Append("Status: Processado" + NFeDllv2.Apoio.Fn.VbCrLf);
                        Msg.Append("Retorno Sefaz: " + ret.Mensagem + NFeDllv2.Apoio.Fn.VbCrLf);
                        Msg.Append("=======================" + NFeDllv2.Apoio.Fn.VbCrLf);
                        Msg.Append("Arquivo Xml Envio: " + arqEnv + NFeDllv2.Apoio.Fn.VbCrLf);
                        Msg.Append("Arquivo Xml: " + NFeDllv2.Apoio.Fn.SetTexto(ret.Arquivo.FullName) + NFeDllv2.Apoio.Fn.VbCrLf);

                        // The request and reply are passed in their usual order; the voiding
                        // branch searches both documents anyway.
                        string procInu = ret.GeraArquivoDistribuicao(arqEnv, arqResp);
                        Msg.Append("Arquivo Distribuição: " + procInu + NFeDllv2.Apoio.Fn.VbCrLf);
                        recibo += Msg.ToString();
                        if (File.Exists(procInu)) deleteArqEnvio = false;
                    }
                    else
                    {
                        recibo += "Erro: " + ret.Mensagem;
                    }
                }
                // The shared error file is deleted on the normal path only; after an exception it
                // stays.
                NFeDllv2.Apoio.Fn.DeletarArquivo(Emp.Pastas.ArquivoErro);
            }
            catch (Exception ex)
            {
                recibo += "Erro: " + ex.Message;
            }
            return recibo;
        }

        #endregion

        #region NfeRecepcao
        /// <summary>
        /// Método para transmitir e pedir o recibo da Nfe informada.    
        /// </summary>   
        /// <param name="pathLoteXML">Caminho do XML do Lote da NFe</param>                 
        /// <returns>Retorna uma string informando sucesso ou falha do procedimento.</returns>
        public string NfeRecepcao(string pathLoteXML)
        {
            #region Validações
            string recibo = string.Empty;

            // The lot number is taken from the file name through RemoveChar and CInt, and 0 stops
            // the send. For a name produced by GerarLote the number is the 12-digit lot prefix.
            int nrLote = NFeDllv2.Apoio.Fn.CInt(NFeDllv2.Apoio.Fn.RemoveChar(new FileInfo(pathLoteXML).Name));
            if (nrLote == 0)
                return "Erro: Não foi possível identificar o Número do Lote!";

            #endregion

            if (File.Exists(Emp.Pastas.ArqRetornoXML)) NFeDllv2.Apoio.Fn.DeletarArquivo(Emp.Pastas.ArqRetornoXML);
            try
            {
                Processar pc = new Processar(Emp);
                pc.ProcessaArquivo(Emp, pathLoteXML, NFe.Components.Servicos.NFeEnviarLote);

                // The reply is expected at PastaXmlRetorno\<12-digit lot>-rec.xml. If it is
                // missing, the shared ArqRetornoXML file is tried instead.
                string arqRecLote = Emp.Pastas.PastaXmlRetorno + "\\" + nrLote.ToString("000000000000") + "-rec.xml";

                if (!File.Exists(arqRecLote)) arqRecLote = Emp.Pastas.ArqRetornoXML;
                //faz a leitura do arquivo retorno

                if (File.Exists(arqRecLote))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(arqRecLote);

                    TaskNFeRecepcao _NFeRecibo = new TaskNFeRecepcao(Emp);
                    DadosRecClass retRec = _NFeRecibo.GetInfoRecibo(NFeDllv2.Apoio.Fn.GetXMLAsString(doc));

                    // Accepted lot: the lot file moves to a transmitidos folder beside it as
                    // <lot>-env-lot-nRec<receipt>.xml, the pattern ObterModeloFromLote searches.
                    // The reply is renamed <receipt>-rec.xml. The result is "<xMotivo>#<receipt>",
                    // or "Lote recebido com sucesso#<receipt>" when xMotivo is empty.
                    if (retRec.cStat == "103")
                    {
                        FileInfo fiOld = new FileInfo(pathLoteXML);
                        FileInfo fi = new FileInfo(fiOld.Directory + "\\transmitidos\\" + nrLote.ToString("000000000000") + "-env-lot-nRec" + retRec.nRec + ".xml");
                        if (!fi.Directory.Exists)
                            fi.Directory.Create();
                        if (fi.Exists)
                            fi.Delete();

                        File.Move(pathLoteXML, fi.FullName);

                        // An existing reply with the receipt's name is deleted first, because
                        // File.Move does not overwrite.
                        string arqRec = Emp.Pastas.PastaXmlRetorno + "\\" + retRec.nRec + "-rec.xml";
                        if (File.Exists(arqRec)) NFeDllv2.Apoio.Fn.DeletarArquivo(arqRec);
                        File.Move(arqRecLote, arqRec);
                        if (File.Exists(arqRecLote)) NFeDllv2.Apoio.Fn.DeletarArquivo(arqRecLote);
                        retRec.xMotivo = retRec.xMotivo.Length == 0 ? "Lote recebido com sucesso" : retRec.xMotivo;
                        recibo = retRec.xMotivo + "#" + retRec.nRec;
                        return recibo;
                    }

                    // cStat 104 is treated as a synchronous answer only when Emp.IndSinc is set.
                    // An authorized note gives the multi-line text whose "Arquivo Xml:" names the
                    // copy placed in PastaXmlEnviado.
                    if (retRec.cStat == "104" && Emp.IndSinc)
                    {
                        //Faz Leitura do Arquivo
                        LerXmlRetorno xmlRetorno = new LerXmlRetorno(arqRecLote, Emp);
                        string _FTPNfeProc = string.Empty;
                        if (xmlRetorno.Mensagem.ToLower().Contains("autorizado o uso da nf"))
                        {
                            _FTPNfeProc = (Emp.Pastas.PastaXmlEnviado + "\\" + xmlRetorno.Arquivo.Name);
                            DateTime? dh = xmlRetorno.GetDataRecbto();
                            StringBuilder mensagem = new StringBuilder();

                            mensagem.Append("Lote processado" + NFeDllv2.Apoio.Fn.VbCrLf);
                            if (dh != null)
                                mensagem.Append("Lote gerado em: " + dh.Value.ToString("dd/MM/yyyy") + " às " +
                                                dh.Value.ToString("hh:mm") + NFeDllv2.Apoio.Fn.VbCrLf);
                            mensagem.Append("Chave: " + xmlRetorno.chNFe + NFeDllv2.Apoio.Fn.VbCrLf);
                            mensagem.Append("Nro Protocolo: " + xmlRetorno.NumeroProtocolo + NFeDllv2.Apoio.Fn.VbCrLf);
                            mensagem.Append("Nro Recibo Lote: " + xmlRetorno.NumeroReciboLote +
                                            NFeDllv2.Apoio.Fn.VbCrLf);
                            mensagem.Append("Status: Enviado" + NFeDllv2.Apoio.Fn.VbCrLf);
                            mensagem.Append("Retorno Sefaz: " + xmlRetorno.Mensagem + NFeDllv2.Apoio.Fn.VbCrLf);

                            mensagem.Append("=======================" + NFeDllv2.Apoio.Fn.VbCrLf);
                            mensagem.Append("Arquivo Xml Envio: " + pathLoteXML + NFeDllv2.Apoio.Fn.VbCrLf);
                            mensagem.Append("Arquivo Xml: " + _FTPNfeProc + NFeDllv2.Apoio.Fn.VbCrLf);
                            recibo = mensagem.ToString();
                            Copy(arqRecLote, _FTPNfeProc);
                        }
                        else
                        {
                            recibo = xmlRetorno.Mensagem;
                        }
                    }
                    else if (NFeDllv2.Apoio.Fn.CInt(retRec.cStat) > 200 ||
                                NFeDllv2.Apoio.Fn.CInt(retRec.cStat) == 108 || NFeDllv2.Apoio.Fn.CInt(retRec.cStat) == 109)
                    {
                        // Every other code gives "Erro <cStat>: <xMotivo>"; these two branches
                        // produce the same text.
                        recibo = ("Erro " + retRec.cStat + ": " + retRec.xMotivo);
                    }
                    else
                    {
                        recibo = ("Erro " + retRec.cStat + ": " + retRec.xMotivo);
                    }

                }
                else
                {
                    if (File.Exists(Emp.Pastas.ArquivoErro))
                    {
                        recibo = GetErro(Emp.Pastas.ArquivoErro);
                    }
                    else
                    {
                        recibo = "Erro: Arquivo Retorno não localizado: " + Emp.Pastas.ArqRetornoXML;
                    }
                }
            }
            catch (Exception ex)
            {
                recibo = "Erro: " + ex.Message;
            }

            return recibo;

        }

        #endregion

        #region NfeRetRecepcao
        /// <summary>
        /// Método para consultar o recibo do lote informado.        
        /// </summary>        
        /// <param name="nRec">Número do recibo do lote</param> 
        /// <returns>Retorna uma string informando sucesso ou falha do procedimento.</returns>
        public string NfeRetRecepcao(string nRec)
        {
            // The model is looked up in PastaXmlEnviado through the receipt, and
            // ObterModeloFromLote defaults to 55.
            string modelo = ObterModeloFromLote(Emp.Pastas.PastaXmlEnviado, nRec);
            modelo = modelo.Length == 0 ? "55" : modelo;
            return NfeRetRecepcao(nRec, modelo);

        }
        /// <summary>
        /// The request is PastaXmlEnvio\&lt;receipt&gt;-ped-rec.xml and the reply
        /// PastaXmlRetorno\&lt;receipt&gt;-pro-rec.xml, both cleared first. An authorized reply
        /// gives the multi-line text ending in "Arquivo Xml: &lt;reply&gt;" and is copied to
        /// PastaXmlEnviado, where GetArqConsultaLote finds it later. Any other reply returns its
        /// message alone.
        /// </summary>
        public string NfeRetRecepcao(string nRec, string modelo)
        {
            try
            {

                string bRetNfeRecepcao = string.Empty;

                GerenciaArquivos arqs = new GerenciaArquivos(Emp);
                arqs.CriaArquivosNfeRetRecepcao(nRec);
                arqs.ExcluiArquivos();

                string arqEnvio = arqs.ArquivoEnvio.FullName;

                GerarXML gerarXml = new GerarXML(Emp);

                gerarXml.Servico = NFe.Components.Servicos.NFePedidoSituacaoLote;

                modelo = modelo.Length == 0 ? "55" : modelo;

                // XmlPedRec receives the model, the receipt and Emp.VersaoNFe. The service set
                // just above selects the lot-situation request.
                gerarXml.XmlPedRec(modelo, nRec, Emp.VersaoNFe);

                // This failure starts with "Rejeição:" rather than Erro.
                if (!File.Exists(arqEnvio)) return "Rejeição: Não foi possível criar o arquivo para envio!";

                Processar process = new Processar(Emp);
                process.ProcessaArquivo(gerarXml.Emp, arqEnvio, NFe.Components.Servicos.NFePedidoSituacaoLote);
                
                string arqretorno = arqs.ArquivoRetorno.FullName;
                bool deleteArqEnvio = true;

                if (!File.Exists(arqretorno))
                {
                    if (File.Exists(Emp.Pastas.ArquivoErro))
                    {
                        return "Erro: " + GetErro(Emp.Pastas.ArquivoErro);
                    }
                    return "Erro: não foi possível obter o arquivo de retorno " + arqretorno;
                }

                LerXmlRetorno retorno = new LerXmlRetorno(arqretorno, Emp);
                string arqSalvar = string.Empty;
                // Success is the phrase "autorizado o uso da nf" in the message, not a cStat
                // value. A lot with several notes reports on the infProt read by LerArquivoLote.
                if (retorno.Mensagem.ToLower().Contains("autorizado o uso da nf"))
                {
                    arqSalvar = (gerarXml.Emp.Pastas.PastaXmlEnviado + "\\" + retorno.Arquivo.Name);
                    DateTime? dh = retorno.GetDataRecbto();
                    StringBuilder mensagem = new StringBuilder();
                    mensagem.Append("Lote processado" + NFeDllv2.Apoio.Fn.VbCrLf);
                    if (dh != null) mensagem.Append("Lote gerado em: " + dh.Value.ToString("dd/MM/yyyy") + " às " + dh.Value.ToString("hh:mm") + NFeDllv2.Apoio.Fn.VbCrLf);
                    mensagem.Append("Chave: " + retorno.chNFe + NFeDllv2.Apoio.Fn.VbCrLf);
                    mensagem.Append("Nro Protocolo: " + retorno.NumeroProtocolo + NFeDllv2.Apoio.Fn.VbCrLf);
                    mensagem.Append("Nro Recibo Lote: " + retorno.NumeroReciboLote + NFeDllv2.Apoio.Fn.VbCrLf);
                    mensagem.Append("Status: Enviado" + NFeDllv2.Apoio.Fn.VbCrLf);
                    mensagem.Append("Retorno Sefaz: " + retorno.Mensagem + NFeDllv2.Apoio.Fn.VbCrLf);

                    mensagem.Append("=======================" + NFeDllv2.Apoio.Fn.VbCrLf);
                    mensagem.Append("Arquivo Xml Envio: " + arqEnvio + NFeDllv2.Apoio.Fn.VbCrLf);
                    mensagem.Append("Arquivo Xml: " + arqretorno + NFeDllv2.Apoio.Fn.VbCrLf);
                    bRetNfeRecepcao = mensagem.ToString();
                    // Copy swallows its errors, so a failed copy still returns the success text,
                    // but GetArqConsultaLote will not find the reply in PastaXmlEnviado.
                    Copy(arqretorno, arqSalvar);
                    deleteArqEnvio = false;
                }
                else
                {
                    bRetNfeRecepcao = retorno.Mensagem;
                }
                // The request is kept only on authorization. The error file is always cleared, and
                // a failure there rethrows into the catch.
                if (deleteArqEnvio)
                    arqs.ExcluiArquivoEnvio();
                arqs.ExcluiArquivoErro();
                return bRetNfeRecepcao;
            }
            catch (Exception ex)
            {
                return "Erro: " + ex.Message;
            }
        }

        #endregion

        /// <summary>
        /// Valida o arquivo XML informado
        /// </summary>
        /// <param name="pathArquivo">Caminho do arquivo XML</param>
        /// <returns>Resultado da validação ou mensagem de erro</returns>
        public string ValidarArquivoXML(string pathArquivo)
        {
            // Returns ValidarArqXML's text. Exceptions become the bare message.
            try
            {
                ValidarXML validarXML = new ValidarXML(pathArquivo, Emp);
                string result = validarXML.ValidarArqXML(pathArquivo);
                return result;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }


        #region Métodos Privados

        /// <summary>
        /// Calls a service method by name through reflection, after setting the object's
        /// NomeArquivoXML property. For tpEmis 2, 4 or 5 only the six listed methods run, and any
        /// other name is skipped without notice.
        /// </summary>
        private void EnviarArquivo(string arquivo, object nfe, string metodo, int tpEmis)
        {
            Type T = nfe.GetType();
            T.InvokeMember("NomeArquivoXML", BindingFlags.SetProperty, null, nfe, new object[] { arquivo });
            try
            {
                if (!(tpEmis == 2 || tpEmis == 5 || tpEmis == 4))
                {
                    T.InvokeMember(metodo, BindingFlags.InvokeMethod, null, nfe, null);
                }
                else
                {
                    if (metodo == "RetRecepcao" || metodo == "StatusServico" || metodo == "RecepcaoDPEC" || metodo == "Consulta" || metodo == "ConsultaDPEC" || metodo == "ConsultaCadastro")
                    {
                        T.InvokeMember(metodo, BindingFlags.InvokeMethod, null, nfe, null);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Aguarda o arquivo de retorno e processa a resposta
        /// </summary>
        /// <param name="tipo">1 - Status do serviço; outro - Consulta cadastro</param>
        /// <param name="arqXMLRetorno">Arquivo XML de retorno</param>
        /// <param name="arqERRRetorno">Arquivo de erro</param>
        /// <param name="deleteFiles">Exclui os arquivos após a leitura</param>
        /// <returns>Resultado do processamento ou mensagem de falha</returns>
        private object EnviaArquivoERecebeResposta(int tipo, string arqXMLRetorno, string arqERRRetorno, bool deleteFiles)
        {
            // Polls for the reply for up to 60 seconds, sleeping 3 seconds between checks, about
            // 20 checks in all. A reply that exists and is not in use is processed and deleted if
            // asked: tipo 1 gives xMotivo through ProcessaStatusServico, any other value goes to
            // ProcessaConsultaCadastro. Without a reply, an error file ends the wait with the
            // stock text plus its content.
            object Ret = "Ocorreu uma falha ao tentar obter a situação do serviço junto ao SEFAZ." + "\r\n\r\n";
            Ret += "O problema pode ter ocorrido por causa dos seguintes fatores:" + "\r\n\r\n";
            Ret += "- Problema com o certificado digital" + "\r\n";
            Ret += "- Necessidade de atualizaçãoo da cadeia de certificados digitais" + "\r\n";
            Ret += "- Falha de conexão com a internet" + "\r\n";
            Ret += "- Falha nos servidores do SEFAZ" + "\r\n\r\n";
            Ret += "Afirmamos que a produtora do software não se responsabiliza por decisões tomadas e/ou execuções realizadas com base nas informações acima." + "\r\n\r\n";

            // At timeout Ret is returned. It holds the stock text unless a reply was processed but
            // could not be deleted, in which case it holds that result.
            DateTime tempoInicial = DateTime.Now;
            while (true)
            {
                long milisegundos = (int)DateTime.Now.Subtract(tempoInicial).TotalMilliseconds;
                if (milisegundos >= 60000)
                {
                    return Ret;
                }

                // A reply still in use by its writer is skipped until a later check, so a partly
                // written file is not parsed.
                if (File.Exists(arqXMLRetorno))
                {
                    if (!NFeDllv2.Apoio.Fn.FileInUse(arqXMLRetorno))
                    {
                        try
                        {
                            try
                            {
                                GerarXML gXML = new GerarXML(Emp);
                                if (tipo == 1) Ret = ProcessaStatusServico(arqXMLRetorno);
                                else Ret = gXML.ProcessaConsultaCadastro(arqXMLRetorno);
                            }
                            catch (Exception ex)
                            {
                                return ex.Message;
                            }
                            try
                            {
                                // A failed delete is swallowed and the loop continues. The reply
                                // is then processed again on the next check until the timeout.
                                if (deleteFiles) new FileInfo(arqXMLRetorno).Delete();
                                return Ret;
                            }
                            catch
                            {
 
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                else
                {
                   // The error file is only checked while no reply exists; it is read with the
                   // system's default ANSI encoding.
                   if (File.Exists(arqERRRetorno))
                    {   
                        try
                        {
                            Ret += File.ReadAllText(arqERRRetorno, Encoding.Default);
                            if (deleteFiles) File.Delete(arqERRRetorno);
                        }
                        catch
                        {
                        }
                        return Ret;
                    }
                }

                Thread.Sleep(3000);
            }
        }

        /// <summary>
        /// Obter o Status do Serviço
        /// </summary>
        /// <param name="cArquivoXML">XML a ser Analisado</param>
        /// <returns>Resultado se o serviço está em funcionamento</returns>
        private static string ProcessaStatusServico(string cArquivoXML)
        {
            // Streams the file and returns the text of the first xMotivo element. A file without
            // xMotivo gives "Erro na leitura do XML <path>", and the reader is closed in every
            // case.
            string ret = "Erro na leitura do XML " + cArquivoXML;
            XmlTextReader reader = new XmlTextReader(cArquivoXML);
            // With XmlResolver set to null, no external resources are fetched while the file is
            // read.
            reader.XmlResolver = null;

            try
            {
                while (reader.Read())
                {
                    if ((reader.NodeType == XmlNodeType.Element) && (reader.Name == "xMotivo"))
                    {
                        reader.Read();
                        return reader.Value;
                    }
                }
                return ret;
            }
            finally
            {
                reader.Close();
            }

        }
        #endregion


        #region Nfe Download

        /// <summary>
        /// Usa o TaskNFeDownload para solicitar o XML ao SEFAZ e em seguida devolve um
        /// XML com nfeProc contendo a NFe assinada e o protocolo		
        /// </summary>
        /// <param name="chave">Chave da NFe</param>
        /// <returns>Caminho do arquivo gerado ou mensagem de erro</returns>
        public string DownloadNfe(string chave)
        {
            // The request is PastaXmlEnvio\NFe<key>-ped-down.xml and the reply
            // PastaXmlRetorno\<stem>-ret-nfe-down.xml. TaskNFeDownload.ObterXmlNFe turns the reply
            // into PastaXmlRetorno\<key>-procNFe.xml and returns its path or an Erro text.
            try
            {
                GerarXML gerarXml = new GerarXML(Emp);
                int Uf = gerarXml.Emp.UFCod;
                int tpAmb = gerarXml.Emp.tpAmb;

                bool deleteArqEnvio = true;
                FileInfo arquivo = new FileInfo(gerarXml.Emp.Pastas.PastaXmlEnvio + "\\" +
                                                    "NFe" + chave + "-ped-down.xml");
                //garantir que a pasta do arquivo exista
                if (!arquivo.Directory.Exists)
                    arquivo.Directory.Create();

                //Garantir que a pasta de retorno exista com a estrutura correta
                if (!System.IO.Directory.Exists(gerarXml.Emp.Pastas.PastaXmlRetorno))
                    System.IO.Directory.CreateDirectory(gerarXml.Emp.Pastas.PastaXmlRetorno);
                //envia solicitacao

                NFe.Service.DadosenvDownload dadosEnv = new NFe.Service.DadosenvDownload();

                dadosEnv.chNFe = chave;
                dadosEnv.CNPJ = Emp.CNPJ;
                dadosEnv.tpAmb = tpAmb;

                // The download request carries the key, Emp's CNPJ and environment, and is written
                // at the path built above.
                gerarXml.EnvioDownloadNFe(arquivo.FullName, dadosEnv);

                //le o retorno e execulta a gravacao da NFe OU apenas DevolveProtNFe
                string arqretorno = gerarXml.Emp.Pastas.PastaXmlRetorno + "\\" +
                    NFeDllv2.Apoio.Fn.ExtrairNomeArq(arquivo.FullName, "-ped-down.xml") + "-ret-nfe-down.xml";

                // DistribuicaoNFe uses this output path when no local copy of the note is found.
                string arqSaida = gerarXml.Emp.Pastas.PastaXmlRetorno + "\\" + chave + "-procNFe.xml";

                string result = string.Empty;
                try
                {
                    Processar process = new Processar(Emp);
                    process.ProcessaArquivo(Emp, arquivo.FullName, NFe.Components.Servicos.NFeDownload);

                    //Verificará se o arquivo foi criado, caso sim deletara o arquivo de envio caso contrario o arquivo fica na pasta                    
                    if (File.Exists(arqretorno))
                    {
                        TaskNFeDownload distDFe = new TaskNFeDownload(Emp);
                        result = distDFe.ObterXmlNFe(arqretorno, arqSaida);
                        // Results starting with Erro pass through unchanged. A returned path that
                        // does not exist is reported as not found, and the request is then
                        // deleted.
                        if (NFeDllv2.Apoio.Fn.Left(result, 4) != "Erro")
                        {
                            if (File.Exists(result))
                            {
                                deleteArqEnvio = false;
                            }
                            else
                            {
                                result = "Arquivo Não Localizado: " + result;
                                deleteArqEnvio = true;
                            }
                        }
                    }
                    else
                    {
                        if (File.Exists(Emp.Pastas.ArquivoErro))
                        {
                            result = "Erro: " + GetErro(Emp.Pastas.ArquivoErro);
                        }
                        else
                        {
                            result = "Erro: não foi possível executar a operação!";
                        }
                    }

                }
                finally
                {
                    // The request and error file are deleted unless the procNFe file was produced.
                    // A produced file keeps both, and the reply is never deleted here.
                    if (deleteArqEnvio)
                    {
                        NFeDllv2.Apoio.Fn.DeletarArquivo(Emp.Pastas.ArquivoErro);
                        NFeDllv2.Apoio.Fn.DeletarArquivo(arquivo.FullName);
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                // Setup failures return the bare exception message without an Erro prefix.
                return ex.Message;
            }
            finally
            {

            }
        }

        #endregion
    }
}
