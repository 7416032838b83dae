/*
 * Models a transport document (CT-e) as a tree of part objects, builds its access key and check
 * digit, and turns it into XML text. It also reads such XML back and validates the generated XML
 * against an XSD schema. GeraXml drives output: it creates the key on first use, then asks each
 * part for its own fragment in a fixed order. LerXml drives input: it resets every part, sends
 * each child of infCte to the matching part's ReadXmlNode, then uses ProtocoloCTe to fill the
 * authorization protocol and receipt time. The parsed XmlDocument is kept on the instance so
 * ObterProtocoloCancelamento can look for a cancellation event in it. The file also holds the
 * cancellation and closing event builders, a protocol reader, a single-key element and the payer
 * (Tomador) part.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace MileLor
{
    /// <summary>
    /// Documento CTe
    /// </summary>
    public class DocumentoCTe : DocumentoXml
    {
        /// <summary>
        /// Not read or written anywhere in this class; callers set and use these two batch fields.
        /// </summary>
        public int NroLote = 0;
        public string NroProtocoloLote = string.Empty;
        /// <summary>
        /// Holds the message of the last failure in LerXml, or is empty after a read with no
        /// exception.
        /// </summary>
        public string Erro = string.Empty;
        /// <summary>
        /// Creates every part except Recebedor, which stays null and so is left out of GeraXml
        /// until it is set or read from XML.
        /// </summary>
        public DocumentoCTe()
        {
            Ide = new DadosCTe();
            Emitente = new Emitente();
            Remetente = new Remetente();
            Expedidor = new Expedidor();
            Destinatario = new Destinatario();
            Compl = new Compl();
            Imp = new Impostos();
            autXML = new List<AutXML>();
            infCpl = string.Empty;
            Chave = string.Empty;
            vPrest = new vPrest();

            InfCteAnu = new infCteAnu();
            InfCteComp = new infCteComp();
            InfCTeNorm = new infCTeNorm();

            // The namespace is written on the root CTe element and used by ValidaXML as the
            // schema's target namespace.
            targetNamespace = "http://www.portalfiscal.inf.br/cte";
            // This Versao is not used for the infCte versao attribute; GeraXml takes that from
            // Ide.Versao.
            Versao = "3.00";

        }

        #region Propriedades

        /// <summary>
        /// Ide - Identificação
        /// </summary>
        public DadosCTe Ide { get; set; }
        /// <summary>
        /// Emitente
        /// </summary>
        public Emitente Emitente { get; set; }
        /// <summary>
        /// Remetente
        /// </summary>
        public Remetente Remetente { get; set; }
        /// <summary>
        /// Expedidor
        /// </summary>
        public Expedidor Expedidor { get; set; }
        /// <summary>
        /// Recebedor
        /// </summary>
        public Recebedor Recebedor { get; set; }
        /// <summary>
        /// Destinatario
        /// </summary>
        public Destinatario Destinatario { get; set; }
        /// <summary>
        /// Compl
        /// </summary>
        public Compl Compl { get; set; }
        /// <summary>
        /// Authorized-download entries; GeraXml writes one fragment per item, after all the other
        /// parts.
        /// </summary>
        public List<AutXML> autXML { get; set; }
        public vPrest vPrest { get; set; }
        /// <summary>
        /// Imposto ICMS, IPI, PIS, COFINS
        /// </summary>
        public Impostos Imp { get; set; }
        /// <summary>
        /// infCteNorm
        /// </summary>
        public infCTeNorm InfCTeNorm { get; set; }

        /// <summary>
        /// infCteComp
        /// </summary>
        public infCteComp InfCteComp { get; set; }
        /// <summary>
        /// infCteAnu
        /// </summary>
        public infCteAnu InfCteAnu { get; set; }

        /// <summary>
        /// Informações complementares
        /// </summary>
        public string infCpl { get; set; }
        /// <summary>
        /// Chave identificadora do CT-e
        /// </summary>
        public string Chave { get; set; }

        /// <summary>
        /// Filled by LerXml from the protocol's dhRecbto, and only when that text is not empty;
        /// null otherwise.
        /// </summary>
        public DateTime? dhRecbto { get; set; }

        /// <summary>
        /// Protocol number read from the protocol by LerXml; the event builders also copy it into
        /// nProt.
        /// </summary>
        public string ProtocoloAut { get; set; }

        /// <summary>
        /// Set by ObterProtocoloCancelamento when the kept XML holds a cancellation event reply.
        /// </summary>
        public string ProtocoloCancelamento { get; set; }

        #endregion

        /// <summary>
        /// Gerar digito da chave do CTe
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public string GeraDigito(string args)
        {
            // Modulo-11 check digit: digits are weighted 2 to 9 from the right, and the weight
            // goes back to 2 after 9.
            int soma = 2;
            int resultado = 0;
            // Each character must be a decimal digit, because Convert.ToInt32 throws
            // FormatException on anything else. An empty args leaves resultado 0, so the digit is
            // 0.
            for (int x = args.Length; x > 0; x--)
            {
                resultado = resultado + (Convert.ToInt32(args.Substring(x - 1, 1)) * soma);
                soma++;
                if (soma > 9) soma = 2;
            }
            // Example with args "123": 3*2 + 2*3 + 1*4 = 16, and 16 % 11 = 5, so the digit is 11 -
            // 5 = 6 and the result is "1236".
            resultado = resultado % 11;
            // Remainders 0 and 1 would give 11 or 10, which are not one digit, so both map to 0.
            if (resultado == 0 || resultado == 1)
            {
                resultado = 0;
            }
            else
            {
                resultado = 11 - resultado;
            }
            // Side effect: the digit is also stored in Ide.cDV, so Ide must not be null here.
            Ide.cDV = resultado;
            return args + resultado.ToString();
        }

        /// <summary>
        /// Gerar a Chave do XML antes de gerar o arquivo
        /// </summary>
        /// <returns></returns>
        public string GerarChave()
        {
            // Emitente is not null-checked the way Ide is, so a null Emitente throws here.
            if (Ide == null) Ide = new DadosCTe();

            // Fields in key order: two-digit UF code, emission year and month, emitter CNPJ,
            // model, three-digit series, nine-digit number and emission type. The random cCT and
            // the check digit come after them.
            string _chave = Convert.ToInt32(Emitente.CodUF).ToString("00") +
                                      Convert.ToDateTime(ValorLinha(Ide.dhEmi)).ToString("yyMM") + Emitente.CNPJ +
                                      Ide.mod + Ide.serie.ToString("000") +
                                      Ide.nCT.ToString("000000000") +
                                      ((int)Ide.tpEmis).ToString();

            // cCT is drawn from a cryptographic random generator, so each call gives a new key.
            // Calling this twice for one document changes both Ide.cCT and the key.
            byte[] bytes = new byte[4];
            using (System.Security.Cryptography.RandomNumberGenerator rng = System.Security.Cryptography.RandomNumberGenerator.Create())
                rng.GetBytes(bytes);
            // The modulo keeps the value below 100000000, so it fits in eight digits. The
            // nine-digit format pads it first, and the Right call then yields the eight-character
            // cCT.
            Ide.cCT = (BitConverter.ToUInt32(bytes, 0) % 100000000).ToString("000000000");
            Ide.cCT = NFeDllv2.Apoio.Fn.Right("00000000" + Ide.cCT, 8);

            string _chaveSemDigito = _chave + Ide.cCT;

            // The check digit covers the whole key, cCT included, and GeraDigito appends it.
            return GeraDigito(_chaveSemDigito);

        }


        /// <summary>
        /// Returns a fixed sample MDF-e document as a string; the text does not depend on any field
        /// of this instance.
        /// </summary>
        public string XmlTeste()
        {
            return "<MDFe xmlns=\"http://www.portalfiscal.inf.br/mdfe\"><infMDFe versao=\"1.00\" Id=\"MDFe35121011222333000181580010000000021491283026\">  <ide><cUF>35</cUF><tpAmb>2</tpAmb><tpEmit>2</tpEmit><mod>58</mod><serie>1</serie><nMDF>2</nMDF><cMDF>49128302</cMDF><cDV>6</cDV><modal>1</modal><dhEmi>2012-10-01T15:03:29</dhEmi><tpEmis>1</tpEmis><procEmi>0</procEmi><verProc>DLL_MDFe.Util v_1.00</verProc><UFIni>SP</UFIni><UFFim>RS</UFFim><infMunCarrega>      <cMunCarrega>3550308</cMunCarrega>      <xMunCarrega>Sao Paulo</xMunCarrega></infMunCarrega><infMunCarrega>      <cMunCarrega>3547809</cMunCarrega>      <xMunCarrega>Santo Andre</xMunCarrega></infMunCarrega><infMunCarrega>      <cMunCarrega>3548807</cMunCarrega>      <xMunCarrega>Sao Caetano</xMunCarrega></infMunCarrega><infPercurso>      <UFPer>PR</UFPer></infPercurso><infPercurso>      <UFPer>SC</UFPer></infPercurso>  </ide>  <emit><CNPJ>11222333000181</CNPJ><IE>111111111111</IE><xNome>EMPRESA EXEMPLO LTDA</xNome><xFant>Exemplo Documentos Eletronicos</xFant><enderEmit>      <xLgr>Rua Exemplo</xLgr>      <nro>100</nro>      <xCpl>Sala 1</xCpl>      <xBairro>Centro</xBairro>      <cMun>3534708</cMun>      <xMun>Ourinhos</xMun>      <CEP>19900000</CEP>      <UF>SP</UF>      <fone>1400000000</fone>      <email>contato@empresa.example</email></enderEmit>  </emit>  <infModal versaoModal=\"1.00\"><rodo>      <RNTRC>22334455</RNTRC>      <CIOT>111222333444</CIOT>      <veicPrincipal>        <cInt>3010</cInt>        <placa>BBB1111</placa>        <tara>15000</tara>        <prop>          <RNTRC>12344321</RNTRC>        </prop>        <condutor>          <xNome>Fulano de Tal motorista</xNome>          <CPF>11111111111</CPF>        </condutor>        <condutor>          <xNome>Beltrano de Tal motorista</xNome>          <CPF>22222222222</CPF>        </condutor>        <condutor>          <xNome>Sicrano de Tal motorista</xNome>          <CPF>33333333333</CPF>        </condutor>      </veicPrincipal>      <veicReboque>        <cInt>3011</cInt>        <placa>ABC1000</placa>        <tara>30000</tara>        <capKG>20000</capKG>        <capM3>60</capM3>        <prop>          <RNTRC>12345678</RNTRC>        </prop>      </veicReboque>      <veicReboque>        <cInt>3012</cInt>        <placa>ABC1001</placa>        <tara>30000</tara>        <capKG>20000</capKG>        <capM3>60</capM3>        <prop>          <RNTRC>12345678</RNTRC>        </prop>      </veicReboque>      <valePed>        <disp>          <CNPJForn>00000000000191</CNPJForn>          <CNPJPg>00000000000272</CNPJPg>          <nCompra>20120123</nCompra>        </disp>        <disp>          <CNPJForn>00000000000353</CNPJForn>          <nCompra>012345</nCompra>        </disp>      </valePed></rodo>  </infModal>  <infDoc><infMunDescarga>      <cMunDescarga>4318002</cMunDescarga>      <xMunDescarga>Sao Borja</xMunDescarga>      <infNFe>        <chNFe>35120911222333000181552340000000011131229000</chNFe>      </infNFe>      <infNFe>        <chNFe>35120911222333000181552340000000021163934660</chNFe>      </infNFe>      <infNFe>        <chNFe>35120911222333000181552340000000031131244461</chNFe>      </infNFe>      <infNFe>        <chNFe>35120911222333000181552340000000041610284584</chNFe>      </infNFe>      <infNFe>        <chNFe>35120911222333000181552340000000051245997315</chNFe>      </infNFe></infMunDescarga><infMunDescarga>      <cMunDescarga>4318705</cMunDescarga>      <xMunDescarga>Sao Leopoldo</xMunDescarga>      <infNFe>        <chNFe>35120911222333000181552340000000011131229000</chNFe>      </infNFe>      <infNFe>        <chNFe>35120911222333000181552340000000021163934660</chNFe>      </infNFe>      <infNFe>        <chNFe>35120911222333000181552340000000031131244461</chNFe>      </infNFe>      <infNFe>        <chNFe>35120911222333000181552340000000041610284584</chNFe>      </infNFe>      <infNFe>        <chNFe>35120911222333000181552340000000051245997315</chNFe>      </infNFe></infMunDescarga>  </infDoc>  <tot><qNFe>8</qNFe><vCarga>15000.20</vCarga><cUnid>01</cUnid><qCarga>12300</qCarga>  </tot>  <lacres><nLacre>AKUX10019KX</nLacre>  </lacres>  <lacres><nLacre>AKUX10020KX</nLacre>  </lacres>  <lacres><nLacre>AKUX10021KX</nLacre>  </lacres>  <lacres><nLacre>AKUX10022KX</nLacre>  </lacres>  <infAdic><infAdFisco>Informacoes de Adicionais do Fisco. Operacao nao tributada.</infAdFisco><infCpl>Teste de geracao do XML do MDF-e.</infCpl>  </infAdic></infMDFe></MDFe>";
        }

        /// <summary>
        /// Grava o XML em disco
        /// </summary>
        /// <param name="caminho"></param>
        public void SalvarXml(string caminho)
        {
            // Any existing file is deleted only after the XML is built, so if GeraXml or LoadXml
            // throws, the old file stays.
            System.IO.FileInfo arquivo = new System.IO.FileInfo(caminho);
            // GeraXml can set Chave, cCT and cDV as a side effect if no key exists yet. LoadXml
            // throws XmlException if the built text is not well-formed.
            System.Xml.XmlDocument XmlDoc = new System.Xml.XmlDocument();

            XmlDoc.LoadXml(GeraXml());
            if (arquivo.Exists) arquivo.Delete();

            // Save writes the document to the full path; any existing file was removed just
            // before.
            XmlDoc.Save(arquivo.FullName);

        }

        /// <summary>
        /// Gerar o XML do CTe
        /// </summary>
        /// <returns></returns>
        public override string GeraXml()
        {
            // With no Ide there is nothing to identify the document, so the result is an empty
            // string and no key is generated.
            if (Ide == null)
                return string.Empty;
            else
            {

                // The key is generated only once. After that the stored Chave is reused, so later
                // output keeps the same Id unless Chave is cleared.
                if (Chave.Length == 0) Chave = GerarChave();

                System.Text.StringBuilder sb = new System.Text.StringBuilder();

                sb.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                sb.Append("<CTe xmlns=\"" + targetNamespace + "\">");
                // The Id attribute is the "CTe" prefix plus the 44-character key, for example
                // "CTe35..." when the UF code is 35.
                sb.Append("<infCte Id=\"CTe" + Chave + "\" versao=\"" + Ide.Versao + "\">");


                // Parts are appended in this fixed order, which sets the element order in the
                // output. A null part is skipped; each part decides for itself what an empty part
                // produces.
                if (Ide != null) sb.Append(Ide.GeraXml());
                if (Compl != null) sb.Append(Compl.GeraXml());
                if (Emitente != null) sb.Append(Emitente.GeraXml());
                if (Remetente != null) sb.Append(Remetente.GeraXml());
                if (Expedidor != null) sb.Append(Expedidor.GeraXml());
                if (Recebedor != null) sb.Append(Recebedor.GeraXml());
                if (Destinatario != null) sb.Append(Destinatario.GeraXml());
                if (vPrest != null) sb.Append(vPrest.GeraXml());
                if (Imp != null) sb.Append(Imp.GeraXml());
                if (InfCTeNorm != null) sb.Append(InfCTeNorm.GeraXml());
                if (InfCteComp != null) sb.Append(InfCteComp.GeraXml());
                if (InfCteAnu != null) sb.Append(InfCteAnu.GeraXml());

                // A null list is replaced with an empty one, so no autXML element is written.
                if (autXML == null) autXML = new List<AutXML>();
                if (autXML.Count > 0)
                {
                    foreach (AutXML a in autXML)
                        sb.Append(a.GeraXml());
                }

                sb.Append("</infCte>");
                sb.Append("</CTe>");

                return sb.ToString();

            }
        }

        /// <summary>
        /// Criar a classe com os dados do xml
        /// </summary>
        /// <param name="xml"></param>
        public void LerXml(string xml)
        {
            // Every part is reset before parsing, so no value from an earlier read survives. Imp,
            // Recebedor and the infCte* parts are reset here too.
            Ide = new DadosCTe();
            Emitente = new Emitente();
            Remetente = new Remetente();
            Expedidor = new Expedidor();
            Destinatario = new Destinatario();
            Compl = new Compl();
            autXML = new List<AutXML>();
            infCpl = string.Empty;
            Chave = string.Empty;
            vPrest = new vPrest();
            Recebedor = null;
            Imp = new Impostos();
            InfCteAnu = new infCteAnu();
            InfCteComp = new infCteComp();
            InfCTeNorm = new infCTeNorm();

            // Erro is cleared so that after this call it reflects only the current read.
            Erro = string.Empty;

            ProtocoloAut = string.Empty;
            ProtocoloCancelamento = string.Empty;
            dhRecbto = null;

            System.Xml.XmlNodeList intList = null;
            try
            {
                // The parsed document is kept on the instance; ObterProtocoloCancelamento later
                // searches it for event replies.
                XmlDoc = new System.Xml.XmlDocument();
                XmlDoc.LoadXml(xml);

                // Lookup is by element name anywhere in the document, so an infCte nested under
                // another wrapper such as a processed-document envelope is found as well.
                intList = XmlDoc.GetElementsByTagName("infCte");
                if (intList == null)
                {
                    Erro = "Tag infCte Não Localizada!";
                    return;
                }

                // Only the first infCte is read. If there is none, intList[0] is null, the
                // attribute access throws, and the catch puts the exception message into Erro.
                System.Xml.XmlElement rootCTe = (System.Xml.XmlElement)intList[0];
                for (int k = 0; k < rootCTe.Attributes.Count; k++)
                {
                    System.Xml.XmlAttribute xAtributo = rootCTe.Attributes[k];
                    // Chave comes from the Id attribute after passing through Fn.RemoveChar.
                    if (xAtributo.Name == "Id") Chave = NFeDllv2.Apoio.Fn.RemoveChar(xAtributo.Value);
                }

                // Only direct children of infCte are dispatched, by LocalName, so a namespace
                // prefix does not matter. A repeated element replaces the earlier one, except
                // autXML, which adds one item per element.
                foreach(System.Xml.XmlNode c in rootCTe.ChildNodes)
                {
                    if (c.LocalName.Equals("ide"))
                    {
                        Ide = new DadosCTe();
                        Ide.ReadXmlNode(c);
                    }

                    if (c.LocalName.Equals("emit"))
                    {
                        Emitente = new Emitente();
                        Emitente.ReadXmlNode(c);
                    }

                    if (c.LocalName.Equals("compl"))
                    {
                        Compl = new Compl();
                        Compl.ReadXmlNode(c);
                    }

                    if (c.LocalName.Equals("rem"))
                    {
                        Remetente = new Remetente();
                        Remetente.ReadXmlNode(c);
                    }

                    if (c.LocalName.Equals("exped"))
                    {
                        Expedidor = new Expedidor();
                        Expedidor.ReadXmlNode(c);
                    }

                    // Recebedor is created only when a receb element exists; otherwise it stays
                    // null from the reset above.
                    if (c.LocalName.Equals("receb"))
                    {
                        Recebedor = new Recebedor();
                        Recebedor.ReadXmlNode(c);
                    }

                    if (c.LocalName.Equals("dest"))
                    {
                        Destinatario = new Destinatario();
                        Destinatario.ReadXmlNode(c);
                    }

                    if (c.LocalName.Equals("vPrest"))
                    {
                        vPrest = new vPrest();
                        vPrest.ReadXmlNode(c);
                    }

                    if (c.LocalName.Equals("imp"))
                    {
                        Imp = new Impostos();
                        Imp.ReadXmlNode(c);
                    }

                    if (c.LocalName.Equals("autXML"))
                    {
                        AutXML item = new AutXML();
                        item.ReadXmlNode(c);
                        autXML.Add(item);
                    }

                    if (c.LocalName.Equals("infCteAnu"))
                    {
                        InfCteAnu = new infCteAnu();
                        InfCteAnu.ReadXmlNode(c);
                    }

                    if (c.LocalName.Equals("infCteComp"))
                    {
                        InfCteComp = new infCteComp();
                        InfCteComp.ReadXmlNode(c);
                    }

                    // The comparison is case-sensitive, so only the exact name infCTeNorm fills
                    // InfCTeNorm.
                    if (c.LocalName.Equals("infCTeNorm"))
                    {
                        InfCTeNorm = new infCTeNorm();
                        InfCTeNorm.ReadXmlNode(c);
                    }


                }


            }
            catch (Exception ex)
            {
                // Any exception stops the child loop. Parts read before it keep their values, and
                // the rest keep their reset values.
                Erro = ex.Message;
            }

            // The protocol is read outside the try block. A malformed xml therefore throws from
            // ProtocoloCTe.LerXml to the caller, even though the first parse error was caught.
            ProtocoloCTe p = new ProtocoloCTe();

            p.LerXml(xml);

            ProtocoloAut = p.nProt;

            // An empty dhRecbto leaves the property null.
            if (p.dhRecbto.Length > 0)
                dhRecbto = ConvertStringToDate(p.dhRecbto);

            // This must run after XmlDoc has been set above, because it searches that document.
            ObterProtocoloCancelamento();
        }

        public void LerXml(System.IO.FileInfo Arquivo)
        {
            // The file is read as UTF-8 text and passed to the string overload.
            LerXml(System.IO.File.ReadAllText(Arquivo.FullName, System.Text.Encoding.UTF8));
        }

        /// <summary>
        /// Conferir Leiaute do XML
        /// </summary>
        /// <param name="arqXSD"></param>
        /// <returns></returns>
        public string ValidaXML(string arqXSD)
        {
            // Returns an empty string when the document is valid, or the schema error message
            // otherwise.
            string _Erro = "";

            System.Xml.XmlDocument Doc = new System.Xml.XmlDocument();
            // The XML is built and parsed again, so a call here can also create the key through
            // GeraXml.
            Doc.LoadXml(GeraXml());

            string _doc = Doc.InnerXml;

            System.Xml.XmlReader objReader = null;
            try
            {

                // A parser context with no name table or namespace manager, and an empty xml:lang,
                // is passed to XmlReader.Create.
                System.Xml.XmlParserContext pc = new System.Xml.XmlParserContext(null, null, "", System.Xml.XmlSpace.None);

                System.Xml.Schema.XmlSchemaSet sc = new System.Xml.Schema.XmlSchemaSet();
                // The schema file at arqXSD is bound to targetNamespace. Errors while loading it
                // are not caught here and reach the caller.
                sc.Add(targetNamespace, arqXSD);

                // With no ValidationEventHandler set, the first schema error is thrown as
                // XmlSchemaValidationException and stops the read.
                System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
                settings.ValidationType = System.Xml.ValidationType.Schema;
                settings.Schemas = sc;

                objReader = System.Xml.XmlReader.Create(new System.IO.StringReader(_doc), settings, pc);
                // Reading to the end is what runs the validation; the nodes themselves are not
                // used.
                while (objReader.Read()) { }

                return string.Empty;
            }
            catch (System.Xml.Schema.XmlSchemaValidationException ex)
            {
                _Erro = ex.Message;
                // A message that mentions Signature is treated as valid, so an error about the
                // signature element alone does not fail the check.
                if (_Erro.Contains("Signature"))
                {
                    _Erro = string.Empty;
                    return string.Empty;
                }
                _Erro = ex.Message;
                return _Erro;
            }

        }

        /// <summary>
        /// Criar o Danfe para Impressão
        /// </summary>
        /// <param name="pathPDF"></param>
        /// <param name="TpImpressao"></param>
        /// <param name="logo"></param>
        /// <param name="nomeFonte"></param>
        /// <param name="isCancelada"></param>
        /// <returns></returns>
        public MDFeDanfe CriaDAMDFE(string pathPDF, MDFeDanfe.TipoImpressao TpImpressao, string logo, string nomeFonte, bool isCancelada)
        {
            return null;
        }

        ///<summary>
        //Gerar o Xml do Cancelamento da MDFe
        ///</summary>
        public string GeraXmlEventoCancelamento(string motivo, int nSeqEvento, NFe.Settings.Empresa empresa)
        {
            // Builds the cancellation event XML from this document's key and authorization
            // protocol. Run LerXml first, or set Chave and ProtocoloAut, so both hold values.
            NFe.Service.Evento objEvento = new NFe.Service.Evento();
            objEvento.chNFe = Chave;
            objEvento.descEvento = "Cancelamento";
            objEvento.xJust = motivo;
            // 110111 is the cancellation event type; ObterProtocoloCancelamento looks for this
            // same code.
            objEvento.tpEvento = "110111";
            objEvento.nSeqEvento = nSeqEvento;

            // A sequence of 0 is treated as the first event, 1.
            if (objEvento.nSeqEvento == 0) objEvento.nSeqEvento = 1;

            // Id is "ID" + event type + key + two-digit sequence. The "0" prefix and Right(…, 2)
            // turn 3 into "03"; 12 becomes "012" and then "12".
            objEvento.Id = "ID" + objEvento.tpEvento + objEvento.chNFe + NFeDllv2.Apoio.Fn.Right("0" + objEvento.nSeqEvento, 2);
            objEvento.versao = "1.00";
            objEvento.cOrgao = empresa.UFCod;
            objEvento.tpAmb = empresa.tpAmb;
            // A 14-character value is written as CNPJ; any other length goes into the CPF element.
            if (empresa.CNPJ.Length == 14) objEvento.CNPJ = empresa.CNPJ; else objEvento.CPF = empresa.CNPJ;

            // Local time with no UTC offset, in the form yyyy-MM-ddTHH:mm:ss.
            objEvento.dhEvento = DateTime.Now.ToString("yyyy-MM-dd") + "T" + DateTime.Now.ToString("HH:mm:ss");

            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            sb.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            // The XML is built by concatenation; motivo is escaped where it is inserted.
            sb.Append("<eventoMDFe versao=\"" + objEvento.versao + "\" xmlns=\"" + targetNamespace + "\">");

            sb.Append("  <infEvento Id=\"" + objEvento.Id + "\">");
            sb.Append("    <cOrgao>" + objEvento.cOrgao.ToString() + "</cOrgao>");
            sb.Append("    <tpAmb>" + objEvento.tpAmb.ToString() + "</tpAmb>");
            if (!string.IsNullOrEmpty(objEvento.CNPJ))
                sb.Append("    <" + NFe.Components.TpcnResources.CNPJ.ToString() + ">" + objEvento.CNPJ + "</" + NFe.Components.TpcnResources.CNPJ.ToString() + ">");
            else
                sb.Append("    <" + NFe.Components.TpcnResources.CPF.ToString() + ">" + objEvento.CPF + "</" + NFe.Components.TpcnResources.CPF.ToString() + ">");
            sb.Append("    <chMDFe>" + objEvento.chNFe + "</chMDFe>");
            sb.Append("    <dhEvento>" + objEvento.dhEvento + "</dhEvento>");
            sb.Append("    <tpEvento>" + objEvento.tpEvento + "</tpEvento>");
            sb.Append("    <nSeqEvento>" + objEvento.nSeqEvento.ToString() + "</nSeqEvento>");

            sb.Append("    <detEvento versaoEvento=\"" + objEvento.versao + "\">");
            sb.Append("      <evCancMDFe>");
            sb.Append("        <descEvento>" + objEvento.descEvento + "</descEvento>");
            sb.Append("        <nProt>" + ProtocoloAut + "</nProt>");
            // Only the justification is escaped. The key, protocol and company fields are inserted
            // as they are.
            sb.Append("        <xJust>" + System.Security.SecurityElement.Escape(objEvento.xJust) + "</xJust>");
            sb.Append("     </evCancMDFe>");
            sb.Append("    </detEvento>");

            sb.Append("  </infEvento>");

            sb.Append("</eventoMDFe>");

            return sb.ToString();

        }

        ///<summary>
        //Gerar o Xml do Encerramento da MDFe
        ///</summary>
        public string GeraXmlEventoEncerramento(int nSeqEvento, NFe.Settings.Empresa empresa, int cUFDescarga, int cMunDescarga)
        {
            // Builds the closing event XML in the same layout as the cancellation event, with the
            // unloading UF and municipality codes added.
            NFe.Service.Evento objEvento = new NFe.Service.Evento();
            objEvento.chNFe = Chave;
            objEvento.descEvento = "Encerramento";

            // 110112 is the closing event type, and it appears in both tpEvento and the Id.
            objEvento.tpEvento = "110112";
            objEvento.nSeqEvento = nSeqEvento;

            if (objEvento.nSeqEvento == 0) objEvento.nSeqEvento = 1;

            // Same Id rule as the cancellation event: for example, sequence 1 gives a suffix of
            // "01".
            objEvento.Id = "ID" + objEvento.tpEvento + objEvento.chNFe + NFeDllv2.Apoio.Fn.Right("0" + objEvento.nSeqEvento, 2);
            objEvento.versao = "1.00";
            objEvento.cOrgao = empresa.UFCod;
            objEvento.tpAmb = empresa.tpAmb;
            if (empresa.CNPJ.Length == 14) objEvento.CNPJ = empresa.CNPJ; else objEvento.CPF = empresa.CNPJ;

            // dtEnc and dhEvento are read from the clock in separate calls, so they can differ if
            // a second boundary falls between them.
            string dtEnc = DateTime.Now.ToString("yyyy-MM-dd") + "T" + DateTime.Now.ToString("HH:mm:ss");

            objEvento.dhEvento = DateTime.Now.ToString("yyyy-MM-dd") + "T" + DateTime.Now.ToString("HH:mm:ss");

            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            sb.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            sb.Append("<eventoMDFe versao=\"" + objEvento.versao + "\" xmlns=\"" + targetNamespace + "\">");

            sb.Append("  <infEvento Id=\"" + objEvento.Id + "\">");
            sb.Append("    <cOrgao>" + objEvento.cOrgao.ToString() + "</cOrgao>");
            sb.Append("    <tpAmb>" + objEvento.tpAmb.ToString() + "</tpAmb>");
            if (!string.IsNullOrEmpty(objEvento.CNPJ))
                sb.Append("    <" + NFe.Components.TpcnResources.CNPJ.ToString() + ">" + objEvento.CNPJ + "</" + NFe.Components.TpcnResources.CNPJ.ToString() + ">");
            else
                sb.Append("    <" + NFe.Components.TpcnResources.CPF.ToString() + ">" + objEvento.CPF + "</" + NFe.Components.TpcnResources.CPF.ToString() + ">");
            sb.Append("    <chMDFe>" + objEvento.chNFe + "</chMDFe>");
            sb.Append("    <dhEvento>" + objEvento.dhEvento + "</dhEvento>");
            sb.Append("    <tpEvento>" + objEvento.tpEvento + "</tpEvento>");
            sb.Append("    <nSeqEvento>" + objEvento.nSeqEvento.ToString() + "</nSeqEvento>");

            sb.Append("    <detEvento versaoEvento=\"" + objEvento.versao + "\">");
            sb.Append("      <evEncMDFe>");
            sb.Append("        <descEvento>" + objEvento.descEvento + "</descEvento>");
            sb.Append("        <nProt>" + ProtocoloAut + "</nProt>");
            sb.Append("        <dtEnc>" + dtEnc + "</dtEnc>");
            // Both codes are written as plain integers, with no padding.
            sb.Append("         <cUF>" + cUFDescarga + "</cUF>");
            sb.Append(" <cMun>" + cMunDescarga + "</cMun>");
            sb.Append("     </evEncMDFe>");
            sb.Append("    </detEvento>");
            sb.Append("  </infEvento>");
            sb.Append("</eventoMDFe>");

            return sb.ToString();

        }

        /// <summary>
        /// Percorer o arquivo xml e captura o protocolo de cancelamento
        /// </summary>
        public void ObterProtocoloCancelamento()
        {
            // With no parsed document on the instance, an empty document is searched, which finds
            // nothing and leaves ProtocoloCancelamento unchanged.
            System.Xml.XmlDocument XmlDoc = this.XmlDoc ?? new System.Xml.XmlDocument();

            System.Xml.XmlNodeList intList = XmlDoc.GetElementsByTagName("retEventoMDFe");
            if (intList != null)
            {
                for (int i = 0; i < intList.Count; i++)
                {
                    // When LerNodeInfoProt reports tpEvento 110111 for these event replies, the
                    // cancellation protocol number is taken from the same lookup.
                    if (LerNodeInfoProt(intList, "tpEvento") == "110111")
                        ProtocoloCancelamento = LerNodeInfoProt(intList, "nProt");
                }
            }
        }




    }

    /// <summary>
    /// A single element holding a 44-character access key, under an element name chosen by the
    /// caller.
    /// </summary>
    public class TChNFe : DocumentoXml
    {
        public string Tag { get; set; }
        public string Chave { get; set; }

        public TChNFe(string tag)
        {
            // Tag is both the element read by ReadXmlNode and the element written by GeraXml.
            Tag = tag;
            Chave = string.Empty;
        }

        public override void ReadXmlNode(System.Xml.XmlNode node)
        {
            // Reads the text of the element named Tag below node.
            Chave = LerElementoXml(node, Tag);
        }

        public override string GeraXml()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            // Writes nothing unless both the tag name and the key are non-empty.
            if (Tag.Length > 0 && Chave.Length > 0)
                sb.Append("<" + Tag + ">" + AjustaTextos(Chave, 44) + "</" + Tag + ">");

            return sb.ToString();
        }

    }

    /// <summary>
    /// Protocolo da MDFe
    /// </summary>
    public class ProtocoloCTe : DocumentoXml
    {
        /// <summary>
        /// Protocol fields are kept as text, except cStat, which is stored as an int.
        /// </summary>
        public string tpAmb { get; set; }
        public string Chave { get; set; }
        public string verAplic { get; set; }
        public string chMDFe { get; set; }
        public string dhRecbto { get; set; }
        public string nProt { get; set; }
        public string digVal { get; set; }
        public int cStat { get; set; }
        public string xMotivo { get; set; }

        /// <summary>
        /// Output is not supported: GeraXml always returns an empty string, and ReadXmlNode does
        /// nothing. LerXml is the only way to fill this class.
        /// </summary>
        public override string GeraXml() { return string.Empty; }

        /// <summary>
        /// Ler arquivo do protocolo
        /// </summary>
        /// <param name="Arquivo"></param>
        public void LerXml(System.IO.FileInfo Arquivo) { LerXml( System.IO.File.ReadAllText(Arquivo.FullName, System.Text.Encoding.UTF8)); }
        
        /// <summary>
        /// Ler conteúdo do protocolo
        /// </summary>
        /// <param name="xml">Conteúdo XML</param>
        public void LerXml(string xml)
        {
            // All fields are reset first, so a document without a protocol leaves them empty.
            Chave = string.Empty;
            tpAmb = string.Empty;
            verAplic = string.Empty;
            chMDFe = string.Empty;
            dhRecbto = string.Empty;
            nProt = string.Empty;
            digVal = string.Empty;
            cStat = 0;
            xMotivo = string.Empty;

            XmlDoc = new System.Xml.XmlDocument();

            // Malformed XML throws XmlException here, after the fields have already been reset.
            XmlDoc.LoadXml(xml);

            // Only the first protMDFe, or else the first protCTe, is read. With neither present,
            // every field keeps its reset value and cStat is 0.
            System.Xml.XmlNodeList intList = XmlDoc.GetElementsByTagName("protMDFe");
            if (intList == null) return;
            if (intList.Count == 0) intList = XmlDoc.GetElementsByTagName("protCTe");
            if (intList.Count == 0) return;
            System.Xml.XmlElement rootProt = (System.Xml.XmlElement)intList[0];
            for (int k = 0; k < rootProt.Attributes.Count; k++)
            {
                System.Xml.XmlAttribute xAtributo = rootProt.Attributes[k];
                // Chave takes the protocol element's Id attribute after Fn.RemoveChar.
                if (xAtributo.Name == "Id") Chave = NFeDllv2.Apoio.Fn.RemoveChar(xAtributo.Value);
            }
            // Fields are filled from the first infProt under the protocol element only; without
            // infProt they stay empty.
            if (rootProt.GetElementsByTagName("infProt") != null)
            {
                if (rootProt.GetElementsByTagName("infProt").Count > 0)
                {
                    // rootProt is reused to point at infProt; every field below is read from that
                    // element.
                    rootProt = (System.Xml.XmlElement)rootProt.GetElementsByTagName("infProt")[0];
                    tpAmb = LerElementoXml(rootProt, "tpAmb");
                    verAplic = LerElementoXml(rootProt, "verAplic");
                    chMDFe = LerElementoXml(rootProt, "chMDFe");
                    dhRecbto = LerElementoXml(rootProt, "dhRecbto");
                    nProt = LerElementoXml(rootProt, "nProt");
                    digVal = LerElementoXml(rootProt, "digVal");
                    // cStat is converted with Fn.CInt from the cStat text.
                    cStat = NFeDllv2.Apoio.Fn.CInt(LerElementoXml(rootProt, "cStat"));
                    xMotivo = LerElementoXml(rootProt, "xMotivo");
                }
            }
        }

        public override void ReadXmlNode(System.Xml.XmlNode node) { }

    }

    /// <summary>
    /// Tomador
    /// </summary>
    public class Tomador : Emitente
    {
        /// <summary>
        /// Defaults to "4" and can be set by callers; GeraXml and ReadXmlNode do not use it.
        /// </summary>
        public string toma = "4";

        /// <summary>
        /// Every string starts empty so the Length checks in GeraXml do not see null, and cMun 0
        /// means no municipality.
        /// </summary>
        public Tomador()
        {
            CNPJ = string.Empty;
            IE = string.Empty;
            xNome = string.Empty;
            xFant = string.Empty;
            xLgr = string.Empty;
            nro = string.Empty;
            xCpl = string.Empty;
            xBairro = string.Empty;
            cMun = 0;
            xMun = string.Empty;
            CEP = string.Empty;
            UF = string.Empty;
            fone = string.Empty;
            email = string.Empty;
        }

        public override string GeraXml()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            // An empty CNPJ writes no identification element. A 14-character value is written as
            // CNPJ, and any other length as CPF with AjustaTextos(…, 11).
            if (CNPJ.Length > 0)
            {
                if (CNPJ.Length == 14)
                    sb.Append("<CNPJ>" + AjustaTextos(CNPJ, 14) + "</CNPJ>");
                else
                    sb.Append("<CPF>" + AjustaTextos(CNPJ, 11) + "</CPF>");
            }

            // IE is always present: an empty value is written as an empty IE element.
            if (IE.Length > 0) sb.Append("<IE>" + AjustaTextos(IE, 14) + "</IE>"); else sb.Append("<IE/>");
            if (xNome.Length > 0) sb.Append("<xNome>" + AjustaTextos(xNome, 60) + "</xNome>");
            if (xFant.Length > 0) sb.Append("<xFant>" + AjustaTextos(xFant, 60) + "</xFant>");
            // The phone passes through Fn.RemoveChar before AjustaTextos with a limit of 12.
            if (fone.Length > 0) sb.Append("<fone>" + AjustaTextos(NFeDllv2.Apoio.Fn.RemoveChar(fone), 12) + "</fone>");

            // enderToma is always written, even when every address field is empty. Email comes
            // after the address, outside enderToma.
            sb.Append("<enderToma>");
            if (xLgr.Length > 0) sb.Append("<xLgr>" + AjustaTextos(xLgr, 60) + "</xLgr>");
            if (nro.Length > 0) sb.Append("<nro>" + AjustaTextos(nro, 60) + "</nro>");
            if (xCpl.Length > 0) sb.Append("<xCpl>" + AjustaTextos(xCpl, 60) + "</xCpl>");
            if (xBairro.Length > 0) sb.Append("<xBairro>" + AjustaTextos(xBairro, 60) + "</xBairro>");
            if (cMun != 0) sb.Append("<cMun>" + cMun.ToString() + "</cMun>");
            if (xMun.Length > 0) sb.Append("<xMun>" + AjustaTextos(xMun, 60) + "</xMun>");
            if (!string.IsNullOrEmpty(CEP)) sb.Append("<CEP>" + CEP + "</CEP>");
            if (UF.Length > 0) sb.Append("<UF>" + UF + "</UF>");
            sb.Append("</enderToma>");
            if (email.Length > 0) sb.Append("<email>" + AjustaTextos(email, 60) + "</email>");
            return sb.ToString();
        }

        public override void ReadXmlNode(System.Xml.XmlNode node)
        {
            CNPJ = LerElementoXml(node, "CNPJ");
            // A CPF fills the same CNPJ property when no CNPJ element exists, which matches the
            // length test in GeraXml.
            if (string.IsNullOrEmpty(CNPJ)) CNPJ = LerElementoXml(node, "CPF");
            IE = LerElementoXml(node, "IE");
            xNome = LerElementoXml(node, "xNome");
            xFant = LerElementoXml(node, "xFant");
            fone = LerElementoXml(node, "fone");
            email = LerElementoXml(node, "email");

            // Only direct children named enderToma give the address. With more than one, the last
            // one wins; with none, the address fields keep their earlier values.
            foreach (System.Xml.XmlNode xMunCarrega in node.ChildNodes)
            {
                if (xMunCarrega.Name == "enderToma")
                {
                    xLgr = LerElementoXml(xMunCarrega, "xLgr");
                    nro = LerElementoXml(xMunCarrega, "nro");
                    xCpl = LerElementoXml(xMunCarrega, "xCpl");
                    xBairro = LerElementoXml(xMunCarrega, "xBairro");
                    // cMun is converted with Fn.CInt, and CEP passes through Fn.SetTexto.
                    cMun = NFeDllv2.Apoio.Fn.CInt(LerElementoXml(xMunCarrega, "cMun"));
                    xMun = LerElementoXml(xMunCarrega, "xMun");
                    CEP = NFeDllv2.Apoio.Fn.SetTexto(LerElementoXml(xMunCarrega, "CEP"));
                    UF = LerElementoXml(xMunCarrega, "UF");

                }
            }
        }

    }

}
