/*
 * Sends a request file to SEFAZ and saves the reply, or runs a local task, and records the outcome
 * in MsgRetorno. ProcessaArquivo looks the service up in Tabela, loads the file and signs any
 * pending parts. Transmitir then resolves the endpoint, wraps the request in a SOAP 1.2 envelope,
 * posts it with the company certificate and extracts the first element in the NF-e or MDF-e
 * namespace. The reply goes to pathArqRetorno or to the return folder, and any exception is
 * written to an error file by GravarErro.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using NFe.Components;
using NFe.Settings;
using NFe.Validate;
using NFeDllv2.Apoio;

namespace NFe.Service
{
    /// <summary>
    /// Transmite um arquivo de pedido à SEFAZ: assina o que falta assinar, envia em SOAP 1.2 ao
    /// endereço do ListaWebservices (com o esquema, host e porta trocados pelo appSetting UrlSefaz)
    /// e grava a resposta na pasta de retorno, ou a mensagem da falha no arquivo de erro.
    /// </summary>
    public class Processar
    {
        /// <summary>
        /// Por serviço: final do pedido, final da resposta, serviço no ListaWebservices, nome do
        /// WSDL (namespace do nfeDadosMsg), UF fixa do autorizador e final do arquivo de erro
        /// (vazio: Pastas.ArquivoErro).
        /// </summary>
        private static readonly Dictionary<Servicos, string[]> Tabela = new Dictionary<Servicos, string[]>
        {
            { Servicos.NFeConsultaStatusServico, new[] { "-ped-sta.xml", "-sta.xml", "NfeStatusServico", "NFeStatusServico4", "", "" } },
            { Servicos.NFePedidoConsultaSituacao, new[] { "-ped-sit.xml", "-sit.xml", "NfeConsultaProtocolo", "NFeConsultaProtocolo4", "", "" } },
            { Servicos.NFeEnviarLote, new[] { "-env-lot.xml", "-rec.xml", "NFeAutorizacao", "NFeAutorizacao4", "", "" } },
            { Servicos.NFePedidoSituacaoLote, new[] { "-ped-rec.xml", "-pro-rec.xml", "NFeRetAutorizacao", "NFeRetAutorizacao4", "", "" } },
            { Servicos.NFeInutilizarNumeros, new[] { "-ped-inu.xml", "-inu.xml", "NfeInutilizacao", "NFeInutilizacao4", "", "" } },
            { Servicos.EventoCCe, new[] { "-env-cce.xml", "-ret-env-cce.xml", "RecepcaoEvento", "NFeRecepcaoEvento4", "", "" } },
            { Servicos.EventoCancelamento, new[] { "-env-canc.xml", "-ret-env-canc.xml", "RecepcaoEvento", "NFeRecepcaoEvento4", "", "" } },
            { Servicos.EventoEPEC, new[] { "-env-dpec.xml", "-ret-dpec.xml", "RecepcaoEvento", "NFeRecepcaoEvento4", "AN", "" } },
            { Servicos.EventoManifestacaoDest, new[] { "-env-manif.xml", "-ret-env-manif.xml", "RecepcaoEvento", "NFeRecepcaoEvento4", "AN", "" } },
            { Servicos.ConsultaCadastroContribuinte, new[] { "-cons-cad.xml", "-ret-cons-cad.xml", "NfeConsultaCadastro", "CadConsultaCadastro4", "", "" } },
            { Servicos.DFeEnviar, new[] { "-cons-nfe-dest.xml", "--dist-dfe.xml", "NFeDistribuicaoDFe", "NFeDistribuicaoDFe", "AN", "--con-dist-dfe.err" } },
            { Servicos.NFeDownload, new[] { "-ped-down.xml", "-ret-nfe-down.xml", "NFeDistribuicaoDFe", "NFeDistribuicaoDFe", "AN", "" } },
            { Servicos.MDFeConsultaStatusServico, new[] { "-ped-sta.xml", "-sta.xml", "MDFeStatusServico", "MDFeStatusServico", "", "" } },
            { Servicos.MDFePedidoConsultaSituacao, new[] { "-ped-sta.xml", "-sit.xml", "MDFeConsulta", "MDFeConsulta", "", "" } },
            { Servicos.MDFeEnviarLote, new[] { "-env-lot.xml", "-rec.xml", "MDFeRecepcao", "MDFeRecepcao", "", "" } },
            { Servicos.MDFePedidoSituacaoLote, new[] { "-ped-rec.xml", "-pro-rec.xml", "MDFeRetRecepcao", "MDFeRetRecepcao", "", "" } },
            { Servicos.MDFeRecepcaoEvento, new[] { "-ped-eve.xml", "-eve.xml", "MDFeRecepcaoEvento", "MDFeRecepcaoEvento", "", "" } }
        };

        public Processar(Empresa emp)
        {
            Emp = emp;
        }

        /// <summary>
        /// Set by the constructor and replaced on each call to the first ProcessaArquivo overload.
        /// The task overload and GravarErro use whichever Emp is current.
        /// </summary>
        private Empresa Emp { get; set; }
        /// <summary>Onde gravar a resposta; vazio usa o nome do pedido com o final da resposta.</summary>
        public string pathArqRetorno = string.Empty;
        /// <summary>Caminho da resposta gravada ou a mensagem da falha.</summary>
        public string MsgRetorno = string.Empty;

        public void ProcessaArquivo(Empresa emp, string arquivo, Servicos servico)
        {
            Emp = emp;
            // A service missing from Tabela throws here, outside the try, so no error file is
            // written for it.
            string[] s = Tabela[servico];
            // When the name ends with the request suffix, Fn.ExtrairNomeArq derives the base name.
            // Otherwise only the extension is dropped, so abc.xml sent as NFeConsultaStatusServico
            // replies as abc-sta.xml.
            string nome = arquivo.EndsWith(s[0]) ? Fn.ExtrairNomeArq(arquivo, s[0]) : Path.GetFileNameWithoutExtension(arquivo);
            try
            {
                XmlDocument doc = ValidarXML.Carregar(arquivo);
                // The file is rewritten only when signing added something, so the saved request
                // matches what is sent.
                if (ValidarXML.AssinarPendentes(doc, Emp.X509Certificado))
                    doc.Save(arquivo);

                // pathArqRetorno is never reset here, so once set it also applies to later calls
                // on the same instance.
                string retorno = pathArqRetorno.Length > 0 ? pathArqRetorno : Emp.Pastas.PastaXmlRetorno + "\\" + nome + s[1];
                string resposta = Transmitir(doc.DocumentElement, s);
                Directory.CreateDirectory(Path.GetDirectoryName(retorno));
                File.WriteAllText(retorno, "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + resposta);
                MsgRetorno = retorno;
            }
            catch (Exception ex)
            {
                // Only services with a non-empty sixth entry, here DFeEnviar, get an error file
                // beside the replies. The rest share Pastas.ArquivoErro.
                GravarErro(s[5].Length > 0 ? Emp.Pastas.PastaXmlRetorno + "\\" + nome + s[5] : Emp.Pastas.ArquivoErro, ex);
            }
        }

        /// <summary>Executa uma tarefa local (assinar, validar, montar lote) sobre o arquivo.</summary>
        public void ProcessaArquivo(string arquivo, Servicos servico, TaskAbst tarefa)
        {
            try
            {
                // A task keeps its own file name when one is already set; arquivo only fills an
                // empty one.
                if (string.IsNullOrEmpty(tarefa.NomeArquivoXML)) tarefa.NomeArquivoXML = arquivo;
                tarefa.Execute();
            }
            catch (Exception ex)
            {
                // Task errors always go to the shared error file of the current Emp.
                GravarErro(Emp.Pastas.ArquivoErro, ex);
            }
        }

        private void GravarErro(string arquivo, Exception ex)
        {
            // On failure MsgRetorno holds the message text rather than a reply path.
            MsgRetorno = ex.Message;
            Directory.CreateDirectory(Path.GetDirectoryName(arquivo));
            // Read back by nfecsharp.GetErro with the pt-BR ANSI code page.
            File.WriteAllText(arquivo, ex.Message, Encoding.GetEncoding(1252));
        }

        private string Transmitir(XmlElement pedido, string[] s)
        {
            // MDF-e is detected from the request root's namespace, not from the service. It
            // decides the SOAP wrapper element's name.
            bool isMDFe = pedido.NamespaceURI == NFeStrConstants.NAME_SPACE_MDFE;
            // A fixed authorizer from Tabela, such as AN, overrides the company's UF. When both
            // are empty, the UF comes from the first entry NFeDllv2 loads for the company's UF
            // code.
            string uf = s[4].Length > 0 ? s[4] : Emp.UnidadeFederativa;
            if (string.IsNullOrEmpty(uf))
            {
                NFeDllv2.GerenciaNFe.WebServicesSefaz ws = new NFeDllv2.GerenciaNFe.WebServicesSefaz();
                ws.CarregaWebservices(Emp.UFCod, "4.00");
                uf = ws.Servicos.Count > 0 ? ws.Servicos[0].UF : string.Empty;
            }
            // Every service is looked up with version 4.00 by environment, UF and service name.
            // Only the path and query are kept, with /ws/ plus the WSDL name and .asmx used when
            // the lookup returns nothing.
            string url = new MileLor.ListaWebservices().RetornaUrl(Emp.tpAmb.ToString(), uf, s[2], "4.00");
            string caminho = url.Length > 0 ? new Uri(url).PathAndQuery : "/ws/" + s[3] + ".asmx";
            // The UrlSefaz appSetting replaces scheme, host and port, and its trailing slash is
            // trimmed so base and path join with a single slash. Without it, an empty lookup
            // raises an error.
            string sefaz = ConfigurationManager.AppSettings["UrlSefaz"];
            if (!string.IsNullOrEmpty(sefaz))
                url = sefaz.TrimEnd('/') + caminho;
            else if (url.Length == 0)
                throw new Exception("Endereço do serviço " + s[2] + " não localizado para " + uf);

            string mensagem = isMDFe ? "mdfeDadosMsg" : "nfeDadosMsg";
            // The message element's namespace is the request namespace plus /wsdl/ plus the WSDL
            // name from Tabela. The request is embedded as its OuterXml text.
            string envelope = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap12:Envelope xmlns:soap12=\"http://www.w3.org/2003/05/soap-envelope\"><soap12:Body><" +
                mensagem + " xmlns=\"" + pedido.NamespaceURI + "/wsdl/" + s[3] + "\">" + pedido.OuterXml + "</" + mensagem + "></soap12:Body></soap12:Envelope>";
            byte[] corpo = Encoding.UTF8.GetBytes(envelope);

            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
            req.Method = "POST";
            req.ContentType = "application/soap+xml; charset=utf-8";
            req.ContentLength = corpo.Length;
            // Each call gets a 60000 ms, or one-minute, limit. The company certificate, when
            // present, is offered for client authentication.
            req.Timeout = 60000;
            if (Emp.X509Certificado != null) req.ClientCertificates.Add(Emp.X509Certificado);
            using (Stream st = req.GetRequestStream())
                st.Write(corpo, 0, corpo.Length);

            string texto;
            try
            {
                using (WebResponse resp = req.GetResponse())
                    texto = new StreamReader(resp.GetResponseStream(), Encoding.UTF8).ReadToEnd();
            }
            catch (WebException ex) when (ex.Response != null)
            {
                // A SOAP fault comes with an HTTP error status; its text is the message.
                texto = new StreamReader(ex.Response.GetResponseStream(), Encoding.UTF8).ReadToEnd();
            }

            // A reply that is not XML, such as an empty body or an HTML page, becomes an exception
            // carrying the URL and the text.
            if (!texto.TrimStart().StartsWith("<"))
                throw new Exception("Resposta inválida de " + url + ": " + texto);
            XmlDocument soap = new XmlDocument();
            soap.LoadXml(texto);
            // Elements are scanned in document order, and the first one in the NF-e or MDF-e
            // namespace, the outermost such element, is returned. When there is none, the
            // envelope's text is reported.
            foreach (XmlElement e in soap.GetElementsByTagName("*"))
                if (e.NamespaceURI == NFeStrConstants.NAME_SPACE_NFE || e.NamespaceURI == NFeStrConstants.NAME_SPACE_MDFE)
                    return e.OuterXml;
            throw new Exception("A SEFAZ não devolveu retorno (" + url + "): " + soap.DocumentElement.InnerText.Trim());
        }
    }
}
