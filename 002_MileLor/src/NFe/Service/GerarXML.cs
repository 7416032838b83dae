/*
 * Builds SEFAZ request XML documents with LINQ to XML in the NF-e or MDF-e namespace and writes
 * each one to the company's folders, under names whose endings match the suffixes in Processar's
 * table. Each public builder assembles one request and passes it to the Gravar pair. Gravar
 * serializes the request without formatting, prepends a UTF-8 declaration, creates the folder and
 * records the path in ArquivoXML. ProcessaConsultaCadastro works the other way, reading a
 * retConsCad reply into a RetConsCad. The Emp given at construction supplies the environment, UF
 * code, CNPJ, folders and time zone suffix. Servico must be set before XmlPedRec is called so that
 * the MDF-e form is chosen.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using NFe.Components;
using NFe.ConvertTxt;
using NFe.Settings;
using NFeDllv2.Apoio;

namespace NFe.Service
{
    /// <summary>
    /// Grava os arquivos de pedido (layout SEFAZ 4.00, MDF-e 3.00) nas pastas da empresa, com os
    /// nomes que o Processar associa a cada serviço.
    /// </summary>
    public class GerarXML
    {
        /// <summary>
        /// Both namespaces are static so the static helper Documento can use them too. Every child
        /// element is prefixed explicitly because an XElement does not inherit its parent's
        /// namespace.
        /// </summary>
        private static readonly XNamespace nfe = NFeStrConstants.NAME_SPACE_NFE;
        private static readonly XNamespace mdfe = NFeStrConstants.NAME_SPACE_MDFE;

        public GerarXML(Empresa emp)
        {
            Emp = emp;
        }

        public Empresa Emp { get; private set; }
        /// <summary>Caminho do último arquivo gravado.</summary>
        public string ArquivoXML { get; private set; }
        public Servicos Servico { get; set; }

        /// <summary>Grava o consStatServ e devolve só o nome do arquivo (na pasta de envio).</summary>
        public string StatusServico(string versao)
        {
            // A timestamp down to the millisecond keeps names apart between calls. Only the bare
            // name is returned, while ArquivoXML holds the full path.
            string nome = DateTime.Now.ToString("yyyyMMddTHHmmssfff") + "-ped-sta.xml";
            Gravar(Emp.Pastas.PastaXmlEnvio + "\\" + nome, new XElement(nfe + "consStatServ", new XAttribute("versao", versao),
                new XElement(nfe + "tpAmb", Emp.tpAmb),
                new XElement(nfe + "cUF", Emp.UFCod),
                new XElement(nfe + "xServ", "STATUS")));
            return nome;
        }

        public void StatusServicoMDFe(string arquivo, int tpAmb, int tpEmis, int cUF)
        {
            // The MDF-e status request carries only tpAmb and xServ, with the version fixed at
            // 3.00. It is written to the exact path the caller gives.
            Gravar(arquivo, new XElement(mdfe + "consStatServMDFe", new XAttribute("versao", "3.00"),
                new XElement(mdfe + "tpAmb", tpAmb),
                new XElement(mdfe + "xServ", "STATUS")));
        }

        /// <summary>Consulta situação pela chave: grava &lt;chave&gt;&lt;final&gt; na pasta de envio.</summary>
        public void Consulta(TipoAplicativo tipo, string final, int tpAmb, int tpEmis, string chave, string versao)
        {
            // The application type picks both the namespace and the suffix that builds the element
            // names: MDFe gives consSitMDFe with chMDFe, and any other type gives consSitNFe with
            // chNFe.
            XNamespace ns = tipo == TipoAplicativo.MDFe ? mdfe : nfe;
            string sufixo = tipo == TipoAplicativo.MDFe ? "MDFe" : "NFe";
            // The file name is the key followed by the caller's ending. When that ending matches
            // the service's request suffix, Processar strips it and names the reply after the key.
            Gravar(Emp.Pastas.PastaXmlEnvio + "\\" + chave + final, new XElement(ns + ("consSit" + sufixo), new XAttribute("versao", versao),
                new XElement(ns + "tpAmb", tpAmb),
                new XElement(ns + "xServ", "CONSULTAR"),
                new XElement(ns + ("ch" + sufixo), chave)));
        }

        /// <summary>Consulta do recibo de lote: grava &lt;nRec&gt;-ped-rec.xml (MDF-e quando Servico é de MDF-e).</summary>
        public void XmlPedRec(string modelo, string nRec, string versao)
        {
            // Servico is read here rather than passed in, so callers must set it first. Any other
            // value, including the default, produces consReciNFe with the given versao.
            bool isMDFe = Servico == Servicos.MDFePedidoSituacaoLote;
            XNamespace ns = isMDFe ? mdfe : nfe;
            Gravar(Emp.Pastas.PastaXmlEnvio + "\\" + nRec + "-ped-rec.xml", new XElement(ns + (isMDFe ? "consReciMDFe" : "consReciNFe"),
                new XAttribute("versao", isMDFe ? "3.00" : versao),
                new XElement(ns + "tpAmb", Emp.tpAmb),
                new XElement(ns + "nRec", nRec)));
        }

        /// <summary>Lote com uma NF-e assinada: grava &lt;lote&gt;-env-lot.xml na pasta de lotes.</summary>
        public void LoteNfe(string arquivoNFe, int nroLote)
        {
            XmlDocument nota = new XmlDocument { PreserveWhitespace = true };
            nota.Load(arquivoNFe);
            // The lote number is zero-padded to 12 digits, so 42 becomes 000000000042-env-lot.xml.
            // The Replace moves the path out of the Temp subfolder into a lotes folder when the
            // send folder ends in arquivos\assinado.
            string arquivo = (Emp.Pastas.PastaXmlEnvio + "\\Temp\\" + nroLote.ToString("000000000000") + "-env-lot.xml")
                .Replace(@"arquivos\assinado\Temp", "lotes");
            // The signed NFe is copied as text so its signature stays valid.
            Gravar(arquivo, "<enviNFe versao=\"" + Emp.VersaoNFe + "\" xmlns=\"" + nfe + "\"><idLote>" + nroLote +
                "</idLote><indSinc>" + (Emp.IndSinc ? 1 : 0) + "</indSinc>" + nota.DocumentElement.OuterXml + "</enviNFe>");
        }

        /// <summary>Grava o envEvento; o Processar assina cada infEvento antes do envio.</summary>
        public void EnvioEvento(string arquivo, DadosenvEvento dados)
        {
            // idLote and versao come from dados, and each Evento adds one evento element. An empty
            // list yields a lote holding only idLote.
            XElement lote = new XElement(nfe + "envEvento", new XAttribute("versao", dados.versao), new XElement(nfe + "idLote", dados.idLote));
            foreach (Evento ev in dados.eventos)
            {
                // An empty descEvento falls back by type: 110110 gets Carta de Correcao and every
                // other type gets Cancelamento.
                XElement det = new XElement(nfe + "detEvento", new XAttribute("versao", ev.versao),
                    new XElement(nfe + "descEvento", ev.descEvento.Length > 0 ? ev.descEvento : ev.tpEvento == "110110" ? "Carta de Correcao" : "Cancelamento"));
                // The event type selects the extra detEvento children. A type matching no case
                // keeps only descEvento.
                switch (ev.tpEvento)
                {
                    case "110110":
                        det.Add(new XElement(nfe + "xCorrecao", ev.xCorrecao), new XElement(nfe + "xCondUso", ev.xCondUso));
                        break;
                    case "110111":
                        det.Add(new XElement(nfe + "nProt", ev.nProt), new XElement(nfe + "xJust", ev.xJust));
                        break;
                    case "210240":
                        det.Add(new XElement(nfe + "xJust", ev.xJust));
                        break;
                    case "110140":
                        Epec e = ev.epec;
                        // dhEmi is formatted without an offset and Emp.GMT is appended to it. The
                        // dest IE is left out when empty because XElement skips null content. The
                        // three values get two decimals and a dot, so 1234.5 is written as
                        // 1234.50.
                        det.Add(new XElement(nfe + "cOrgaoAutor", e.cOrgaoAutor), new XElement(nfe + "tpAutor", (int)e.tpAutor),
                            new XElement(nfe + "verAplic", e.verAplic), new XElement(nfe + "dhEmi", e.dhEmi.ToString("yyyy-MM-ddTHH:mm:ss") + Emp.GMT),
                            new XElement(nfe + "tpNF", (int)e.tpNF), new XElement(nfe + "IE", e.IE),
                            new XElement(nfe + "dest", new XElement(nfe + "UF", e.dest.UF), Documento(e.dest.CNPJ, e.dest.CPF),
                                e.dest.IE.Length > 0 ? new XElement(nfe + "IE", e.dest.IE) : null,
                                new XElement(nfe + "vNF", Valor(e.dest.vNF)), new XElement(nfe + "vICMS", Valor(e.dest.vICMS)),
                                new XElement(nfe + "vST", Valor(e.dest.vST))));
                        break;
                }
                // The Id on infEvento is taken from ev.Id as given, not computed here. Documento
                // writes CPF only when CNPJ is empty, and verEvento repeats the event's versao.
                lote.Add(new XElement(nfe + "evento", new XAttribute("versao", ev.versao),
                    new XElement(nfe + "infEvento", new XAttribute("Id", ev.Id),
                        new XElement(nfe + "cOrgao", ev.cOrgao), new XElement(nfe + "tpAmb", ev.tpAmb), Documento(ev.CNPJ, ev.CPF),
                        new XElement(nfe + "chNFe", ev.chNFe), new XElement(nfe + "dhEvento", ev.dhEvento),
                        new XElement(nfe + "tpEvento", ev.tpEvento), new XElement(nfe + "nSeqEvento", ev.nSeqEvento),
                        new XElement(nfe + "verEvento", ev.versao), det)));
            }
            Gravar(arquivo, lote);
        }

        /// <summary>Inutilização de numeração: grava o inutNFe na pasta de envio com o nome dado.</summary>
        public void Inutilizacao(string arquivo, int ano, int nNFIni, int nNFFin, string xJust, int mod, int serie, string versao)
        {
            // Only the last two digits of the year are kept, both in the Id and in ano: ano 7
            // gives 07 and ano 124 gives 24.
            string aa = (ano % 100).ToString("00");
            // The Id is ID followed by fixed-width fields: UF code (2), year (2), CNPJ as stored,
            // model (2), series (3), then the start and end numbers (9 each). For example, serie 1
            // becomes 001 and nNFIni 15 becomes 000000015.
            string id = "ID" + Emp.UFCod.ToString("00") + aa + Emp.CNPJ + mod.ToString("00") + serie.ToString("000") +
                        nNFIni.ToString("000000000") + nNFFin.ToString("000000000");
            // Only the file name of arquivo is kept, so the request lands in the send folder. An
            // empty versao falls back to versoes.VersaoXMLInut, and xJust goes through
            // Fn.AjustaTextos with 255.
            Gravar(Emp.Pastas.PastaXmlEnvio + "\\" + Path.GetFileName(arquivo), new XElement(nfe + "inutNFe",
                new XAttribute("versao", string.IsNullOrEmpty(versao) ? versoes.VersaoXMLInut : versao),
                new XElement(nfe + "infInut", new XAttribute("Id", id),
                    new XElement(nfe + "tpAmb", Emp.tpAmb), new XElement(nfe + "xServ", "INUTILIZAR"),
                    new XElement(nfe + "cUF", Emp.UFCod), new XElement(nfe + "ano", aa), new XElement(nfe + "CNPJ", Emp.CNPJ),
                    new XElement(nfe + "mod", mod), new XElement(nfe + "serie", serie), new XElement(nfe + "nNFIni", nNFIni),
                    new XElement(nfe + "nNFFin", nNFFin), new XElement(nfe + "xJust", Fn.AjustaTextos(xJust, 255)))));
        }

        /// <summary>Distribuição de DF-e a partir do último NSU: grava na pasta de envio com o nome dado.</summary>
        public void RecepcaoDFe(string arquivo, distDFeInt dados)
        {
            // ultNSU is converted with Fn.CInt and padded to 15 digits, so "123" becomes
            // 000000000000123.
            Gravar(Emp.Pastas.PastaXmlEnvio + "\\" + Path.GetFileName(arquivo), DistDFe(dados.tpAmb, dados.cUFAutor, dados.CNPJ,
                new XElement(nfe + "distNSU", new XElement(nfe + "ultNSU", Fn.CInt(dados.ultNSU).ToString("000000000000000")))));
        }

        /// <summary>Download de uma NF-e pela chave (distDFeInt/consChNFe).</summary>
        public void EnvioDownloadNFe(string arquivo, DadosenvDownload dados)
        {
            // The download uses the company's UF code as cUFAutor. It writes to arquivo exactly as
            // given, whereas RecepcaoDFe moves its file into the send folder.
            Gravar(arquivo, DistDFe(dados.tpAmb, Emp.UFCod.ToString(), dados.CNPJ,
                new XElement(nfe + "consChNFe", new XElement(nfe + "chNFe", dados.chNFe))));
        }

        /// <summary>Consulta cadastro de contribuinte; devolve o caminho do pedido gravado.</summary>
        public string ConsultaCadastro(string arquivo, string uf, string cnpj, string ie, string cpf, string versao)
        {
            // With no path given, the name joins CNPJ, IE and CPF after Fn.RemoveChar, so the name
            // is made from whichever of them are filled.
            if (string.IsNullOrEmpty(arquivo))
                arquivo = Emp.Pastas.PastaXmlEnvio + "\\" + Fn.RemoveChar(cnpj + ie + cpf) + "-cons-cad.xml";
            // Only one identifier is sent, chosen in the order CNPJ, IE, CPF. CNPJ and CPF pass
            // through Fn.RemoveChar, but IE is written as passed.
            XElement doc = !string.IsNullOrEmpty(cnpj) ? new XElement(nfe + "CNPJ", Fn.RemoveChar(cnpj))
                         : !string.IsNullOrEmpty(ie) ? new XElement(nfe + "IE", ie)
                         : new XElement(nfe + "CPF", Fn.RemoveChar(cpf));
            Gravar(arquivo, new XElement(nfe + "consCad", new XAttribute("versao", versao),
                new XElement(nfe + "infCons", new XElement(nfe + "xServ", "CONS-CAD"), new XElement(nfe + "UF", uf.ToUpper()), doc)));
            return arquivo;
        }

        /// <summary>Lê o retConsCad: devolve um RetConsCad ou o texto do erro.</summary>
        public object ProcessaConsultaCadastro(string arquivo)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(arquivo);
            // The tag is matched by name at any depth, so the reply may be a bare retConsCad or
            // one wrapped in other elements. When none is found, an error text is returned instead
            // of throwing.
            XmlNodeList ret = doc.GetElementsByTagName("retConsCad");
            if (ret.Count == 0) return "Erro: arquivo de retorno sem retConsCad: " + arquivo;

            RetConsCad r = new RetConsCad();
            // Each field is read through Fn.LerNodeInfoProt from the retConsCad list, and cStat
            // and cUF go through Fn.CInt.
            r.cStat = Fn.CInt(Fn.LerNodeInfoProt(ret, "cStat"));
            r.xMotivo = Fn.LerNodeInfoProt(ret, "xMotivo");
            r.UF = Fn.LerNodeInfoProt(ret, "UF");
            r.cUF = Fn.CInt(Fn.LerNodeInfoProt(ret, "cUF"));
            r.CNPJ = Fn.LerNodeInfoProt(ret, "CNPJ");
            r.CPF = Fn.LerNodeInfoProt(ret, "CPF");
            StringBuilder sb = new StringBuilder();
            // Every direct child of every infCad becomes a "name: text" line ended by Fn.VbCrLf. A
            // nested group therefore shows as one line holding its concatenated inner text.
            foreach (XmlNode cad in doc.GetElementsByTagName("infCad"))
                foreach (XmlNode campo in cad.ChildNodes)
                    sb.Append(campo.LocalName + ": " + campo.InnerText + Fn.VbCrLf);
            r.infCad = sb.ToString();
            return r;
        }

        /// <summary>
        /// The version is fixed at 1.01. The document type is chosen by length alone: 11 characters
        /// is written as CPF, and any other length as CNPJ.
        /// </summary>
        private XElement DistDFe(int tpAmb, string cUFAutor, string cnpjCpf, XElement pedido)
        {
            return new XElement(nfe + "distDFeInt", new XAttribute("versao", "1.01"),
                new XElement(nfe + "tpAmb", tpAmb), new XElement(nfe + "cUFAutor", cUFAutor),
                cnpjCpf.Length == 11 ? Documento(string.Empty, cnpjCpf) : Documento(cnpjCpf, string.Empty), pedido);
        }

        private static XElement Documento(string cnpj, string cpf)
        {
            // An empty or null CNPJ selects CPF. When both are given, only the CNPJ is written.
            return string.IsNullOrEmpty(cnpj) ? new XElement(nfe + "CPF", cpf) : new XElement(nfe + "CNPJ", cnpj);
        }

        private static string Valor(double valor)
        {
            // InvariantCulture forces a dot separator even on machines whose culture uses a comma,
            // so 10.5 is written as 10.50.
            return valor.ToString("0.00", CultureInfo.InvariantCulture);
        }

        private void Gravar(string arquivo, XElement xml)
        {
            // DisableFormatting writes the tree as built, with no added indentation or line
            // breaks.
            Gravar(arquivo, xml.ToString(SaveOptions.DisableFormatting));
        }

        private void Gravar(string arquivo, string xml)
        {
            // The folder is created first so that a missing path does not make the write fail.
            // File.WriteAllText encodes in UTF-8 by default, which matches the declaration.
            Directory.CreateDirectory(Path.GetDirectoryName(arquivo));
            File.WriteAllText(arquivo, "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + xml);
            // ArquivoXML is set only after the write succeeds, so it keeps the earlier path if
            // writing throws.
            ArquivoXML = arquivo;
        }
    }
}
