/*
 * Models an MDF-e cargo manifest. It builds the 44-position access key from emitter and
 * identification data plus a random code and a modulo-11 check digit. It turns the document into
 * an XML string by calling GeraXml on each child object in a fixed sequence, and reads the
 * document and its authorization protocol back from processed XML. It also produces cancellation
 * and closing event XML and creates the DAMDFE print object. ObterGMT should run before GeraXml,
 * because GeraXml copies the inherited GMT into Ide and Emitente. LerXml keeps the parsed document
 * in XmlDoc, which ObterProtocoloCancelamento then searches; ProtocoloMDFe and ProdPred handle the
 * protocol block and the predominant-product block.
 */
using System;
using System.Data;
using System.IO;
using System.Xml;
using System.Text;
using System.Collections.Generic;

using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using NFeDllv2.Apoio;

namespace MileLor
{
    /// <summary>
    /// Holds the MDF-e data as public fields and properties. Chave, ProtocoloAut and XmlDoc carry
    /// state between key generation, XML generation, reading and event generation.
    /// </summary>
    [Serializable]
    public class DocumentoMDFe : DocumentoXml
    {
        /// <summary>
        /// The numeric value is written into tot/cUnid behind a leading zero, so Kilo becomes "01"
        /// and Tonelada "02".
        /// </summary>
        public enum TpUnidMedidaPeso
        {
            Kilo = 1,
            Tonelada = 2
        }

        public int NroLote = 0;
        public string NroProtocoloLote = string.Empty;
        /// <summary>
        /// LerXml clears this and then fills it with the message of any exception caught while
        /// parsing, so an empty value after LerXml means the document body was read without an
        /// exception.
        /// </summary>
        public string Erro = string.Empty;

        /// <summary>
        /// Written into tot as given and read back from tot by LerXml; unlike qCTe and qNFe it is
        /// not derived from the documents list.
        /// </summary>
        public int qMDFe = 0;

        /// <summary>
        /// GeraXml passes this through SetValue with precision argument 2, while LerXml reads it
        /// with CDec and argument 7.
        /// </summary>
        public decimal vCarga = 0;

        /// <summary>
        /// LerXml casts any integer found in tot/cUnid to this enum, so values outside 1 and 2 are
        /// stored without a check.
        /// </summary>
        public TpUnidMedidaPeso cUnid = TpUnidMedidaPeso.Kilo;

        /// <summary>
        /// GeraXml passes this through SetValue with precision argument 4, while LerXml reads it
        /// with CDec and argument 7.
        /// </summary>
        public decimal qCarga = 0;

        /// <summary>
        /// Initializes every collection and string GeraXml uses through Count or Length, so a fresh
        /// object can be serialized. prodPred starts null, so its block is left out. Seguro is not
        /// created here; GeraXml and LerXml create it when they need it. Chave starts empty, so the
        /// first GeraXml call generates a key.
        /// </summary>
        public DocumentoMDFe()
        {
            Ide = new DadosMDFe();
            Emitente = new Emitente();
            prodPred = null;
            Lacres = new List<string>();
            infMunDescarga = new List<MunDescarga>();
            autXML = new List<AutXML>();
            infAdFisco = string.Empty;
            infCpl = string.Empty;
            Chave = string.Empty;
            UrlConsulta = string.Empty;
        }

        public DadosMDFe Ide { get; set; }
        public Emitente Emitente { get; set; }
        public ProdPred prodPred { get; set; }
        public List<string> Lacres { get; set; }
        public List<MunDescarga> infMunDescarga { get; set; }
        /// <summary>
        /// Null after construction; GeraXml replaces null with an empty list, and LerXml creates
        /// the list on the first seg element.
        /// </summary>
        public List<Seg> Seguro { get; set; } // 0 a 30
        public List<AutXML> autXML { get; set; }
        public string infAdFisco { get; set; }
        public string infCpl { get; set; }
        public string UrlConsulta { get; set; }

        // Identificador da TAG a ser assinada, a regra de formação do Id é 
        //: "MDFe" + chave de acesso da MDFe (44 posições).
        public string Chave { get; set;}
        /// <summary>
        /// Null unless the protocol read by LerXml has a non-empty dhRecbto.
        /// </summary>
        public DateTime? dhRecbto { get; set; }
        // Número de protocolo da autorização retornado pela SEFAZ Autorizadora
        // final do estado.
        public string ProtocoloAut { get; set; }
        /// <summary>
        /// Protocolo de cancelamento do XML
        /// </summary>
        public string ProtocoloCancelamento { get; set; }
        /* Tag de acordo com o tipo de modal */
        public DocumentoXml XmlModalidade { get; set; }

        /// <summary>
        /// Gera o Dígito da NFe/MDF-e/CT-e - Modulo 11 - manual 4.00 - Anexo II
        /// </summary>
        /// <param name="args">String contendo os 43 caracter do campo ID da tag INFNFe</param>
        /// <returns>Retorna o Dígito da String passada.</returns>
        public string GeraDigito(string args)
        {
            // Walks the digits from right to left with weights cycling 2 to 9, the modulo-11
            // scheme. Example with "123": 3×2 + 2×3 + 1×4 = 16, 16 % 11 = 5, and 11 − 5 = 6, so
            // the result is "1236". A non-digit character makes Convert.ToInt32 throw.
            int PESO = 2;
            int SOMA = 0;
            for (int i = args.Length; i > 0; i--)
            {
                SOMA += Convert.ToInt32(args.Substring(i - 1, 1))*PESO;
                PESO++;
                if (PESO > 9)
                    PESO = 2;
            }
            // A remainder of 0 or 1 yields digit 0; any other remainder r yields 11 − r, which
            // keeps the digit in the range 0 to 9.
            SOMA = SOMA%11;
            if (SOMA == 0 || SOMA == 1)
                SOMA = 0;
            else
                SOMA = 11 - SOMA;

            // Side effect: the computed digit is also stored in Ide.cDV, so the ide block later
            // carries the same digit as the key.
            Ide.cDV = SOMA;
            return args + SOMA.ToString();  
        }
        /// <summary>
        /// Gera a chave do MDFe conforme parametros setados no XML, manual 4.00 - Anexo II
        /// </summary>
        /// <returns>Retorna a Chave do MDFe</returns>
        public string GerarChave()
        {
            // Assembles cUF(2) + yyMM(4) + CNPJ + mod(2) + serie(3) + nMDF(9) + tpEmis(1) +
            // cMDF(8). With a 14-digit CNPJ that is 43 characters, and GeraDigito appends the
            // 44th. Emitente.CodUF and Ide.dhEmi must be convertible, or Convert throws.
            if (Ide == null) Ide = new DadosMDFe();
            var cUF = Convert.ToInt32(Emitente.CodUF).ToString("00");
            var AnoMes = Convert.ToDateTime(ValorLinha(Ide.dhEmi)).ToString("yyMM");
            var mod = Ide.mod.ToString("00");
            var serie = Ide.serie.ToString("000");
            var numero = Ide.nMDF.ToString("000000000");
            var tpEmis = (int)Ide.tpEmis;
            var Chave = cUF + AnoMes + Emitente.CNPJ + mod + serie + numero + tpEmis.ToString();
            // Gera o Codigo Aleatorio
            var bytes = new byte[4];
            // cMDF comes from a cryptographic random source, so each call gives a different key.
            // GeraXml therefore calls this only while Chave is empty.
            using (var rng = RandomNumberGenerator.Create())
                rng.GetBytes(bytes);
            // Masking with int.MaxValue clears the sign bit, so the value is non-negative. It is
            // formatted to at least nine digits and then taken through Fn.Right with length 8 to
            // fit the eight-position code field.
            Ide.cMDF = (BitConverter.ToInt32(bytes, 0) & int.MaxValue).ToString("000000000");
            Ide.cMDF = Fn.Right("00000000" + Ide.cMDF, 8);
            string SomaChave = Chave + Ide.cMDF;
            return GeraDigito(SomaChave);
        }
        /// <summary>
        /// Retorna a quantidade de CT-e contidas na infMunDescarga.
        /// </summary>
        public int qCTe
        {
            // Counts every entry tagged "infCTe" across all unloading municipalities. A key listed
            // under two municipalities counts twice, and an empty list gives 0. The result feeds
            // tot/qCTe.
            get
            {
                int Quantidade = 0;
                foreach (MunDescarga La in infMunDescarga)
                {
                    foreach (InfoDocumentos L in La.Documentos)
                    {
                        if (L.Tag == "infCTe")
                            Quantidade = Quantidade + 1;
                    }
                }
                return Quantidade;
            }
        }
        /// <summary>
        /// Retorna a quantidade de NFe contidas na infMunDescarga.
        /// </summary>
        public int qNFe
        {
            // Same traversal as qCTe, counting entries tagged "infNFe" for tot/qNFe.
            get
            {
                int Quantidade = 0;
                foreach (MunDescarga La in infMunDescarga)
                {
                    foreach (InfoDocumentos L in La.Documentos)
                    {
                        if (L.Tag == "infNFe")
                            Quantidade = Quantidade + 1;
                    }
                }
                return Quantidade;
            }
        }

        /// <summary>
        /// Retorna o CNPJ do Proprietário do Veículo do TAG (Tração) se Houver para Impressão no Cliente na DAMDFE.
        /// </summary>
        public string CnpjPropVeiculo
        {
            // Returns the traction vehicle owner's document only for the road modal and only when
            // it has 14 characters (a CNPJ); an 11-character CPF gives an empty string. A missing
            // vehicle or owner throws inside the try and also gives an empty string.
            get
            {
                string CnpjVeiculo = string.Empty;
                try
                {
                    if (XmlModalidade is ModalRodoviario)
                    {
                        ModalRodoviario R = (ModalRodoviario)XmlModalidade;
                        CnpjVeiculo = R.veicTracao.prop.CpfCnpj;
                        if (CnpjVeiculo.Length != 14) CnpjVeiculo = string.Empty;
                    }
                }
                catch (Exception) { }

                return CnpjVeiculo;
            }
        }
        /* Retorna a string de teste - Apenas para Fins de Teste */
        public string XmlTeste()
        {
            // Returns a fixed sample document that does not depend on any field of this object.
            return "<MDFe xmlns=\"http://www.portalfiscal.inf.br/mdfe\"><infMDFe versao=\"1.00\" Id=\"MDFe35121011222333000181580010000000021491283026\">  <ide><cUF>35</cUF><tpAmb>2</tpAmb><tpEmit>2</tpEmit><mod>58</mod><serie>1</serie><nMDF>2</nMDF><cMDF>49128302</cMDF><cDV>6</cDV><modal>1</modal><dhEmi>2012-10-01T15:03:29</dhEmi><tpEmis>1</tpEmis><procEmi>0</procEmi><verProc>DLL_MDFe.Util v_1.00</verProc><UFIni>SP</UFIni><UFFim>RS</UFFim><infMunCarrega>      <cMunCarrega>3550308</cMunCarrega>      <xMunCarrega>Sao Paulo</xMunCarrega></infMunCarrega><infMunCarrega>      <cMunCarrega>3547809</cMunCarrega>      <xMunCarrega>Santo Andre</xMunCarrega></infMunCarrega><infMunCarrega>      <cMunCarrega>3548807</cMunCarrega>      <xMunCarrega>Sao Caetano</xMunCarrega></infMunCarrega><infPercurso>      <UFPer>PR</UFPer></infPercurso><infPercurso>      <UFPer>SC</UFPer></infPercurso>  </ide>  <emit><CNPJ>11222333000181</CNPJ><IE>123456789012</IE><xNome>EMPRESA EXEMPLO LTDA</xNome><xFant>Exemplo Documentos Eletronicos</xFant><enderEmit>      <xLgr>Rua Exemplo</xLgr>      <nro>100</nro>      <xCpl>Sala 1</xCpl>      <xBairro>Centro</xBairro>      <cMun>3534708</cMun>      <xMun>Ourinhos</xMun>      <CEP>19900030</CEP>      <UF>SP</UF>      <fone>1400000000</fone>      <email>contato@empresa.example</email></enderEmit>  </emit>  <infModal versaoModal=\"1.00\"><rodo>      <RNTRC>22334455</RNTRC>      <CIOT>111222333444</CIOT>      <veicPrincipal>        <cInt>3010</cInt>        <placa>BBB1111</placa>        <tara>15000</tara>        <prop>          <RNTRC>12344321</RNTRC>        </prop>        <condutor>          <xNome>Fulano de Tal motorista</xNome>          <CPF>11111111111</CPF>        </condutor>        <condutor>          <xNome>Beltrano de Tal motorista</xNome>          <CPF>22222222222</CPF>        </condutor>        <condutor>          <xNome>Sicrano de Tal motorista</xNome>          <CPF>33333333333</CPF>        </condutor>      </veicPrincipal>      <veicReboque>        <cInt>3011</cInt>        <placa>ABC1000</placa>        <tara>30000</tara>        <capKG>20000</capKG>        <capM3>60</capM3>        <prop>          <RNTRC>12345678</RNTRC>        </prop>      </veicReboque>      <veicReboque>        <cInt>3012</cInt>        <placa>ABC1001</placa>        <tara>30000</tara>        <capKG>20000</capKG>        <capM3>60</capM3>        <prop>          <RNTRC>12345678</RNTRC>        </prop>      </veicReboque>      <valePed>        <disp>          <CNPJForn>00000000000191</CNPJForn>          <CNPJPg>00000000000272</CNPJPg>          <nCompra>20120123</nCompra>        </disp>        <disp>          <CNPJForn>00000000000353</CNPJForn>          <nCompra>012345</nCompra>        </disp>      </valePed></rodo>  </infModal>  <infDoc><infMunDescarga>      <cMunDescarga>4318002</cMunDescarga>      <xMunDescarga>Sao Borja</xMunDescarga>      <infNFe>        <chNFe>35120911222333000181552340000000011131229000</chNFe>      </infNFe>      <infNFe>        <chNFe>35120911222333000181552340000000021163934660</chNFe>      </infNFe>      <infNFe>        <chNFe>35120911222333000181552340000000031131244461</chNFe>      </infNFe>      <infNFe>        <chNFe>35120911222333000181552340000000041610284584</chNFe>      </infNFe>      <infNFe>        <chNFe>35120911222333000181552340000000051245997315</chNFe>      </infNFe></infMunDescarga><infMunDescarga>      <cMunDescarga>4318705</cMunDescarga>      <xMunDescarga>Sao Leopoldo</xMunDescarga>      <infNFe>        <chNFe>35120911222333000181552340000000011131229000</chNFe>      </infNFe>      <infNFe>        <chNFe>35120911222333000181552340000000021163934660</chNFe>      </infNFe>      <infNFe>        <chNFe>35120911222333000181552340000000031131244461</chNFe>      </infNFe>      <infNFe>        <chNFe>35120911222333000181552340000000041610284584</chNFe>      </infNFe>      <infNFe>        <chNFe>35120911222333000181552340000000051245997315</chNFe>      </infNFe></infMunDescarga>  </infDoc>  <tot><qNFe>8</qNFe><vCarga>15000.20</vCarga><cUnid>01</cUnid><qCarga>12300</qCarga>  </tot>  <lacres><nLacre>AKUX10019KX</nLacre>  </lacres>  <lacres><nLacre>AKUX10020KX</nLacre>  </lacres>  <lacres><nLacre>AKUX10021KX</nLacre>  </lacres>  <lacres><nLacre>AKUX10022KX</nLacre>  </lacres>  <infAdic><infAdFisco>Informacoes de Adicionais do Fisco. Operacao nao tributada.</infAdFisco><infCpl>Teste de geracao do XML do MDF-e.</infCpl>  </infAdic></infMDFe></MDFe>";
        }

        /// <summary>
        /// Método que salva o xml de acordo com o DocumentoMDFe passado Ex.: Oferta.xml
        /// </summary>
        /// <param name="caminho">Caminho e nome do arquivo para salvar. Ex.:c:\testes\oferta.xml</param>
        public void SalvarXml(string caminho)
        {
            //cria um objeto arquivo na memoria
            var arquivo = new FileInfo(@caminho);
            //cria o arquivo xml no HD
            var xmldoc = new XmlDocument();
            // The generated string is parsed before saving, so malformed XML throws here, before
            // any existing file is deleted.
            xmldoc.LoadXml(GeraXml());
            //se o arquivo existe deletar
            if (arquivo.Exists) arquivo.Delete();
            // Because GeraXml runs first, saving may assign Chave and cMDF as a side effect; later
            // calls then reuse that key.
            xmldoc.Save(arquivo.FullName);
        }
        /// <summary>
        /// Sets the inherited GMT field from the company settings. It falls back to "-03:00" when
        /// the setting is empty or when reading it throws, for example on a null company or a null
        /// GMT string.
        /// </summary>
        public string ObterGMT(NFe.Settings.Empresa Emp)
        {
            // GeraXml copies GMT into Ide and Emitente, so this method should run before GeraXml.
            GMT = "-03:00";
            try
            {
                GMT = Emp.GMT;
                if (GMT.Length == 0) GMT = "-03:00";
                return GMT;
            }
            catch (Exception)
            {
                GMT = "-03:00";
                return GMT;
            }
        }
        /// <summary>
        /// Returns an empty string when Ide is null. Otherwise it writes the blocks in the sequence
        /// ide, emit, infModal, infDoc, seg, prodPred, tot, lacres, autXML, infAdic, leaving out
        /// the optional ones that have no data.
        /// </summary>
        public override string GeraXml()
        {
            if (Ide == null) return string.Empty;
            // The key is generated only once; regenerating it would draw a new random cMDF and
            // change the key.
            if (Chave.Length == 0)
                Chave = GerarChave();
            // Ide and Emitente format their date-times with this offset, so GMT has to be set
            // before their GeraXml calls below.
            Ide.GMT = GMT;
            Emitente.GMT = GMT;
            var xml = new StringBuilder();
            
            //Definição do Cabeçalho do xml na versão 3.0 da NFe/MDF-e
            
            xml.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            xml.Append("<MDFe xmlns=\"" + targetNamespace + "\">");

            //MDFe + Chave de Acesso composta por: UF + AAMM + Inscrição Federal do Emitente + Série + Número NFe + Código Numérico + DV (DV Calculado com o Módulo 11)
            
            xml.Append("<infMDFe versao=\"" + Ide.Versao + "\" Id=\"MDFe" + Chave + "\">");
            // For an own-cargo transporter using the road modal with transport type TAC, the
            // tpTransp element is suppressed when the traction vehicle has no owner or the owner
            // has an empty name. A cast or null error here is swallowed and leaves ExibeTpTransp
            // unchanged.
            try
            {
                if (Ide.tpEmit == DadosMDFe.TEmit.TransportadorCargaPropria)
                {
                    if (Ide.modal == DadosMDFe.TModalMD.Rodoviário)
                    {
                        if (Ide.tpTransp == DadosMDFe.TTransp.TAC)
                        {
                            Proprietario prop = ((ModalRodoviario)XmlModalidade).veicTracao.prop;
                            if (prop == null)
                            {
                                Ide.ExibeTpTransp = false;
                            }
                            if (prop != null && prop.xNome.Length == 0)
                                Ide.ExibeTpTransp = false;
                        }
                    }
                }
            }
            catch (Exception) { }
            // Ide.GeraXml runs after ExibeTpTransp has been decided above, because the flag
            // affects its output.
            xml.Append(Ide.GeraXml());
            xml.Append(Emitente.GeraXml());
            // infModal is written only when a modal object has been assigned; its version
            // attribute comes from that object.
            if (XmlModalidade != null)
            {
                xml.Append("<infModal versaoModal=\"" + XmlModalidade.Versao + "\">");
                xml.Append(XmlModalidade.GeraXml());
                xml.Append("</infModal>");
            }
            // infDoc is left out completely when no unloading municipality exists.
            if (infMunDescarga.Count > 0)
            {
                xml.Append("<infDoc>");
                foreach (MunDescarga La in infMunDescarga)
                    xml.Append(La.GeraXml());
                xml.Append("</infDoc>");
            }
            if (Seguro == null) Seguro = new List<Seg>();
            if (Seguro.Count > 0)
            {
                for (int i = 0; i < Seguro.Count; i++)
                {
                    // Indice is renumbered from 0 in list sequence before each insurance block is
                    // generated, so removed or reordered entries still get consecutive indexes.
                    Seguro[i].Indice = i;
                    xml.Append(Seguro[i].GeraXml());
                }
            }
            if (prodPred != null) xml.Append(prodPred.GeraXml());
            xml.Append("<tot>");
            // qCTe and qNFe are recomputed from infMunDescarga at this point, so they always match
            // the infDoc written above.
            xml.Append("<qCTe>" + qCTe.ToString() + "</qCTe>");
            xml.Append("<qNFe>" + qNFe.ToString() + "</qNFe>");
            xml.Append("<qMDFe>" + qMDFe.ToString() + "</qMDFe>");
            xml.Append("<vCarga>" + SetValue(ValorLinha(vCarga), 2) + "</vCarga>");
            // Prefixes a literal zero, so Kilo becomes "01"; a value of 10 or more would produce
            // three characters.
            xml.Append("<cUnid>0" + ((int)cUnid).ToString() + "</cUnid>");
            xml.Append("<qCarga>" + SetValue(ValorLinha(qCarga), 4) + "</qCarga>");
            xml.Append("</tot>");
            /* Lacres */
            if (Lacres.Count > 0)
            {
                foreach (string L in Lacres)
                {
                    // Each seal becomes its own lacres element, with the text passed through
                    // AjustaTextos with limit 60.
                    xml.Append("<lacres><nLacre>" + AjustaTextos(L, 60) + "</nLacre></lacres>");
                }
            }
            // Keeps only entries whose ToString is non-empty, and drops repeats as judged by
            // AutXML's Equals through List.Contains.
            if (autXML.Count > 0)
            {
                // Primeiro Deve Remover os Itens Vazios
                List<AutXML> Aut = new List<AutXML>();
                foreach (AutXML Au in autXML)
                {
                    if (Au.ToString().Length > 0)
                    {
                        if (!Aut.Contains(Au))
                            Aut.Add(Au);
                    }
                }
                // The filtered list replaces the field, so the cleanup persists on the object
                // after generation.
                autXML = Aut;
                foreach (AutXML Au in autXML)
                    xml.Append(Au.GeraXml());
            }


            // infAdic is written only when at least one of its two children has content. The text
            // is escaped before it is appended.
            if ((infAdFisco.Length > 0) || (infCpl.Length > 0))
            {
                xml.Append("<infAdic>");
                if (infAdFisco.Length > 0)
                    xml.Append("<infAdFisco>" + System.Security.SecurityElement.Escape(infAdFisco) + "</infAdFisco>");
                if (infCpl.Length > 0)
                    xml.Append("<infCpl>" + System.Security.SecurityElement.Escape(infCpl) + "</infCpl>");
                xml.Append("</infAdic>");
            }
            xml.Append("</infMDFe>");
            xml.Append("</MDFe>");
            return xml.ToString();
        }
        /// <summary>
        /// Lê os dados da string XML do mdfeProc (MDF-e + Protocolo)
        /// </summary>
        /// <param name="xml">XML Completo composto por: mdfeProc(MDF-e + Protocolo)</param>
        public void LerXml(string xml)
        {
            // Resets the values that come from the protocol and the optional product. Lacres,
            // autXML and Seguro are appended to below and are not cleared, so reading twice into
            // one object accumulates their entries.
            prodPred = null;
            Erro = string.Empty;
            ProtocoloAut = string.Empty;
            ProtocoloCancelamento = string.Empty;
            dhRecbto = null;

            XmlNodeList nodelist = null;
            try
            {
                // The parsed document is kept in XmlDoc so that ObterProtocoloCancelamento can
                // search it afterwards.
                XmlDoc = new XmlDocument();
                XmlDoc.LoadXml(xml);

                // Only the first infMDFe is used. When none exists, the access below throws and
                // the catch stores the message in Erro.
                nodelist = XmlDoc.GetElementsByTagName("infMDFe");
                if (nodelist == null)
                {
                    Erro = "Tag infMDFe Não Localizada!";
                    return;
                }
                var nodeInfMDFe = (XmlElement)nodelist[0];
                for (int i = 0; i < nodeInfMDFe.Attributes.Count; i++)
                {
                    XmlAttribute xmlAttributeInfMDFe = nodeInfMDFe.Attributes[i];
                    // The Id attribute carries the "MDFe" prefix plus the key; the value is passed
                    // through Fn.RemoveChar before it is stored in Chave.
                    if (xmlAttributeInfMDFe.Name == "Id")
                        Chave = Fn.RemoveChar(xmlAttributeInfMDFe.Value);
                }
            
                // Children are matched by LocalName, so a namespace prefix does not prevent a
                // match.
                foreach (XmlNode node in nodeInfMDFe.ChildNodes)
                {
                    if (node.LocalName.Equals("ide"))
                    {
                        Ide = new DadosMDFe();
                        Ide.ReadXmlNode(node);
                    }
                    if (node.LocalName.Equals("emit"))  
                    {
                        Emitente = new Emitente();
                        Emitente.ReadXmlNode(node);
                    }
                    if (node.LocalName.Equals("infModal"))
                    {
                        foreach (XmlNode Nod in node.ChildNodes)
                        {
                            // Modal children are matched by Name rather than LocalName. If several
                            // match, the last one read becomes XmlModalidade.
                            if (Nod.Name == "rodo")
                            { XmlModalidade = new ModalRodoviario(); XmlModalidade.ReadXmlNode(Nod); }
                            if (Nod.Name == "aquav")
                            { XmlModalidade = new ModalAquaviario(); XmlModalidade.ReadXmlNode(Nod); }
                            if (Nod.Name == "ferrov")
                            { XmlModalidade = new ModalFerroviario(); XmlModalidade.ReadXmlNode(Nod); }
                        }
                    }
                    if (node.LocalName.Equals("infDoc"))
                    {
                        // The municipality list is replaced, not appended to, each time an infDoc
                        // element is found.
                        infMunDescarga = new List<MunDescarga>();
                        foreach (XmlNode Nod in node.ChildNodes)
                        {
                            if (Nod.LocalName.Equals("infMunDescarga"))
                            {
                                MunDescarga MD = new MunDescarga();  
                                MD.ReadXmlNode(Nod);
                                infMunDescarga.Add(MD);
                            }
                        }
                    }
                    // Each seg element is appended with Indice set to its position in the list,
                    // matching the numbering GeraXml uses.
                    if (node.LocalName.Equals("seg"))
                    {
                        if (Seguro == null) Seguro = new List<Seg>();
                        var Seg = new Seg();                        
                        Seg.ReadXmlNode(node);
                        Seg.Indice = Seguro.Count;
                        Seguro.Add(Seg);
                    }
                    if (node.LocalName.Equals("prodPred"))
                    {
                        prodPred = new ProdPred();
                        prodPred.ReadXmlNode(node);
                    }
                    // Only qMDFe, vCarga, cUnid and qCarga are read from tot; qCTe and qNFe are
                    // not read because the properties recompute them from infDoc.
                    if (node.LocalName.Equals("tot"))
                    {
                        foreach (XmlNode Nod in node.ChildNodes)
                        {
                            if (Nod.LocalName.Equals("qMDFe")) qMDFe = Fn.CInt(Nod.InnerText);
                            if (Nod.LocalName.Equals("vCarga")) vCarga = CDec(Nod.InnerText, 7);
                            if (Nod.LocalName.Equals("cUnid")) cUnid = (TpUnidMedidaPeso)Fn.CInt(Nod.InnerText);
                            if (Nod.LocalName.Equals("qCarga")) qCarga = CDec(Nod.InnerText, 7);
                        }
                    }

                    // Stores the full inner text of the lacres element, which is the nLacre text
                    // when that is its only child.
                    if (node.LocalName.Equals("lacres"))
                    {
                        Lacres.Add(node.InnerText);
                    }

                    if (node.LocalName.Equals("autXML"))
                    {
                        AutXML Au = new AutXML();
                        Au.ReadXmlNode(node);
                        autXML.Add(Au);
                    }

                    if (node.LocalName.Equals("infAdic"))
                    {
                        infAdFisco = LerElementoXml(node, "infAdFisco");
                        infCpl = LerElementoXml(node, "infCpl");
                    }
                }

            }
            catch (Exception ex)
            {
                // Parsing stops at the first exception, but the method still goes on to read the
                // protocol below.
                Erro = ex.Message;
            }
            
            // The protocol reader parses the same string again. If the XML is malformed, its
            // LoadXml throws here, outside the try, and the exception reaches the caller.
            var Protocolo = new ProtocoloMDFe();
            Protocolo.LerXml(xml);
            ProtocoloAut = Protocolo.nProt;
            // Only a non-empty receipt date is converted; otherwise dhRecbto stays null.
            if (Protocolo.dhRecbto.Length > 0) dhRecbto = ConvertStringToDate(Protocolo.dhRecbto);
            // Must run after XmlDoc has been loaded above, because it searches that document.
            ObterProtocoloCancelamento();
        }
        /// <summary>
        /// Lê o Conteudo do Arquivo passado
        /// </summary>
        /// <param name="Arquivo">FileInfo de arquivo XML do MDFe sem protocolo</param>
        public void LerXml(FileInfo Arquivo)
        {
            // Reads the whole file as UTF-8 and hands the text to the string overload.
            LerXml(System.IO.File.ReadAllText(Arquivo.FullName, Encoding.UTF8));
        }

        /// <summary>
        /// The fourth constructor argument is false when ProtocoloAut, as returned through
        /// Fn.SetTexto, is non-empty, and true otherwise. ProtocoloAut should therefore be loaded
        /// through LerXml before printing.
        /// </summary>
        public MDFeDanfe CriaDAMDFE(string pathPDF, MDFeDanfe.TipoImpressao TpImpressao, string logo, string nomeFonte, bool isCancelada)
        {
            MDFeDanfe ret = null;
            if (Fn.SetTexto(ProtocoloAut).Length > 0)
                ret = new MDFeDanfe(this, pathPDF, (int)TpImpressao, false, logo, nomeFonte, isCancelada);
            else
                ret = new MDFeDanfe(this, pathPDF, (int)TpImpressao, true, logo, nomeFonte, isCancelada);
            return ret;
        }

        /// <summary>
        /// Retorna o XML do Evento de Cancelamento
        /// </summary>
        /// <param name="motivo">Motivo do cancelamento</param>
        /// <param name="nSeqEvento">Número Sequencial do Evento</param>
        /// <returns></returns>
        public string GeraXmlEventoCancelamento(string motivo, int nSeqEvento, NFe.Settings.Empresa empresa)
        {
            // The Evento object from the NFe service is used only as a holder; its chNFe field
            // carries the MDF-e key.
            var Ev = new NFe.Service.Evento();
            Ev.chNFe = Chave;
            Ev.descEvento = "Cancelamento";
            Ev.xJust = motivo;
            // 110111 is the cancellation type that ObterProtocoloCancelamento looks for in
            // returned events.
            Ev.tpEvento = "110111";
            Ev.nSeqEvento = nSeqEvento;
            // A sequence of 0 is raised to 1, so the event always has a positive sequence number.
            if (Ev.nSeqEvento == 0) Ev.nSeqEvento = 1;
            // The Id is "ID" + type + key + a two-digit sequence: sequence 3 gives "03", and
            // sequence 12 gives "012" cut to "12". With a 44-character key the Id is 2 + 6 + 44 +
            // 2 = 54 characters.
            Ev.Id = "ID" + Ev.tpEvento + Ev.chNFe + Fn.Right("0" + Ev.nSeqEvento, 2);
            Ev.versao = "3.00";
            Ev.cOrgao = empresa.UFCod;
            Ev.tpAmb = empresa.tpAmb;

            // A 14-character document is written as CNPJ; anything else is written in the CPF
            // element.
            if (empresa.CNPJ.Length == 14) Ev.CNPJ = empresa.CNPJ;
            else Ev.CPF = empresa.CNPJ;

            // The event time is the current local time passed through ConvertDataUTC.
            Ev.dhEvento = ConvertDataUTC(System.DateTime.Now);

            var xml = new StringBuilder();
            xml.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            xml.Append("<eventoMDFe versao=\"" + Ev.versao + "\" xmlns=\"" + targetNamespace + "\">");
            xml.Append("  <infEvento Id=\"" + Ev.Id + "\">");
            xml.Append("    <cOrgao>" + Ev.cOrgao.ToString() + "</cOrgao>");
            xml.Append("    <tpAmb>" + Ev.tpAmb.ToString() + "</tpAmb>");
            // Element names come from the TpcnResources enum names, so the tags read CNPJ or CPF.
            if (!string.IsNullOrEmpty(Ev.CNPJ))
                xml.Append("    <" + NFe.Components.TpcnResources.CNPJ.ToString() + ">" + Ev.CNPJ + "</" + NFe.Components.TpcnResources.CNPJ.ToString() + ">");
            else
                xml.Append("    <" + NFe.Components.TpcnResources.CPF.ToString() + ">" + Ev.CPF + "</" + NFe.Components.TpcnResources.CPF.ToString() + ">");
            xml.Append("    <chMDFe>" + Ev.chNFe + "</chMDFe>");
            xml.Append("    <dhEvento>" + Ev.dhEvento + "</dhEvento>");
            xml.Append("    <tpEvento>" + Ev.tpEvento + "</tpEvento>");
            xml.Append("    <nSeqEvento>" + Ev.nSeqEvento.ToString() + "</nSeqEvento>");
            xml.Append("    <detEvento versaoEvento=\"" + Ev.versao + "\">");
            xml.Append("      <evCancMDFe>");
            xml.Append("        <descEvento>" + Ev.descEvento + "</descEvento>");
            // Uses the authorization protocol loaded by LerXml, so that call has to come first.
            xml.Append("        <nProt>" + ProtocoloAut + "</nProt>");
            xml.Append("        <xJust>" + Ev.xJust + "</xJust>");
            xml.Append("     </evCancMDFe>");
            xml.Append("    </detEvento>");
            xml.Append("  </infEvento>");
            xml.Append("</eventoMDFe>");

            return xml.ToString();
        }
        
        /// <summary>
        /// Retorna o XML do Evento de encerramento
        /// </summary>
        /// <param name="nSeqEvento">Número Sequencial do Evento</param>
        /// <returns></returns>
        public string GeraXmlEventoEncerramento(int nSeqEvento, NFe.Settings.Empresa empresa, int cUFDescarga, int cMunDescarga)
        {
            // Builds the closing event the same way as the cancellation event, with type 110112
            // and the unloading state and municipality codes given by the caller.
            var Ev = new NFe.Service.Evento();
            Ev.chNFe = Chave;
            Ev.descEvento = "Encerramento";
            Ev.tpEvento = "110112";
            Ev.nSeqEvento = nSeqEvento;
            if (Ev.nSeqEvento == 0) Ev.nSeqEvento = 1;
            Ev.Id = "ID" + Ev.tpEvento + Ev.chNFe + Fn.Right("0" + Ev.nSeqEvento, 2);
            Ev.versao = "3.00";

            Ev.cOrgao = empresa.UFCod;
            Ev.tpAmb = empresa.tpAmb;

            if (empresa.CNPJ.Length == 14) Ev.CNPJ = empresa.CNPJ;
            else Ev.CPF = empresa.CNPJ;

            // dtEnc carries only today's local date in yyyy-MM-dd form, while dhEvento carries the
            // full converted time.
            string vDataHora = System.DateTime.Now.ToString("yyyy-MM-dd");
            Ev.dhEvento = ConvertDataUTC(System.DateTime.Now);

            var xml = new StringBuilder();
            xml.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            xml.Append("<eventoMDFe versao=\"" + Ev.versao + "\" xmlns=\"" + targetNamespace + "\">");
            xml.Append("  <infEvento Id=\"" + Ev.Id + "\">");
            xml.Append("    <cOrgao>" + Ev.cOrgao.ToString() + "</cOrgao>");
            xml.Append("    <tpAmb>" + Ev.tpAmb.ToString() + "</tpAmb>");
            if (!string.IsNullOrEmpty(Ev.CNPJ))
                xml.Append("    <" + NFe.Components.TpcnResources.CNPJ.ToString() + ">" + Ev.CNPJ + "</" + NFe.Components.TpcnResources.CNPJ.ToString() + ">");
            else
                xml.Append("    <" + NFe.Components.TpcnResources.CPF.ToString() + ">" + Ev.CPF + "</" + NFe.Components.TpcnResources.CPF.ToString() + ">");
            xml.Append("    <chMDFe>" + Ev.chNFe + "</chMDFe>");
            xml.Append("    <dhEvento>" + Ev.dhEvento + "</dhEvento>");
            xml.Append("    <tpEvento>" + Ev.tpEvento + "</tpEvento>");
            xml.Append("    <nSeqEvento>" + Ev.nSeqEvento.ToString() + "</nSeqEvento>");
            xml.Append("    <detEvento versaoEvento=\"" + Ev.versao + "\">");
            xml.Append("      <evEncMDFe>");
            xml.Append("        <descEvento>" + Ev.descEvento + "</descEvento>");
            xml.Append("        <nProt>" + ProtocoloAut + "</nProt>");
                xml.Append("        <dtEnc>" + vDataHora + "</dtEnc>");
                // The unloading state and municipality codes are written exactly as passed, with
                // no validation.
                xml.Append("         <cUF>" + cUFDescarga + "</cUF>");
                xml.Append(" <cMun>"+cMunDescarga+"</cMun>");
            xml.Append("     </evEncMDFe>");
            xml.Append("    </detEvento>");
            xml.Append("  </infEvento>");
            xml.Append("</eventoMDFe>");

            return xml.ToString();
        }
        
        /// <summary>
        /// Obtem o Protocolo de Cancelamento do XML Processado 
        /// </summary>
        public void ObterProtocoloCancelamento()
        {
            // When no XML has been read, an empty document is searched, so no element is found and
            // ProtocoloCancelamento keeps its current value.
            var nodeDocument = XmlDoc ?? new XmlDocument();
            var nodelist = nodeDocument.GetElementsByTagName("retEventoMDFe");
            if (nodelist != null)
            {
                // For each retEventoMDFe element found, LerNodeInfoProt is given the whole list.
                // When it reports type 110111, the cancellation protocol number is taken from
                // nProt.
                for (int i = 0; i < nodelist.Count; i++)
                {
                    if (LerNodeInfoProt(nodelist, "tpEvento") == "110111")
                        ProtocoloCancelamento = LerNodeInfoProt(nodelist, "nProt");
                }
            }
        }
    }

    /// <summary>
    /// Reads the authorization protocol block of a processed MDF-e; LerXml here is the only part
    /// that does any work.
    /// </summary>
    public class ProtocoloMDFe : DocumentoXml
    {
        public string tpAmb { get; set; }
        public string Chave { get; set; }
        public string verAplic { get; set; }
        public string chMDFe { get; set; }
        public string dhRecbto { get; set; }
        public string nProt { get; set; }
        public string digVal { get; set; }
        public Int32 cStat { get; set; }
        public string xMotivo { get; set; }

        /// <summary>
        /// Produces no XML; this class is only used for reading.
        /// </summary>
        public override string GeraXml()
        {
            return string.Empty;
        }

        public void LerXml(FileInfo Arquivo)
        {
            LerXml(System.IO.File.ReadAllText(Arquivo.FullName, Encoding.UTF8));
        }

        public void LerXml(string xml)
        {
            // Every field is reset first, so elements missing from the input leave empty strings
            // and a cStat of 0.
            Chave = string.Empty;
            tpAmb = string.Empty;
            verAplic = string.Empty;
            chMDFe = string.Empty;
            dhRecbto = string.Empty;
            nProt = string.Empty;
            digVal = string.Empty;
            cStat = 0;
            xMotivo = string.Empty;
            
            XmlDoc = new XmlDocument();
            // Malformed XML throws here and the exception is not caught in this method.
            XmlDoc.LoadXml(xml);
            
            // Only the first protMDFe is used; when there is none, the fields keep the reset
            // values.
            XmlNodeList nodelist = XmlDoc.GetElementsByTagName("protMDFe");
            if (nodelist == null)
                return;
            if (nodelist.Count == 0) return;

            var nodeprotMDFe = (XmlElement)nodelist[0];

            for (int i = 0; i < nodeprotMDFe.Attributes.Count; i++)
            {
                XmlAttribute xmlAttributeprotMDFe = nodeprotMDFe.Attributes[i];
                if (xmlAttributeprotMDFe.Name == "Id")
                    Chave = Fn.RemoveChar(xmlAttributeprotMDFe.Value);
            }

            // Values are read from the first infProt under protMDFe; without one, only Chave may
            // have been set.
            if (nodeprotMDFe.GetElementsByTagName("infProt") != null)
            {
                if (nodeprotMDFe.GetElementsByTagName("infProt").Count > 0)
                {
                    nodeprotMDFe = (XmlElement)nodeprotMDFe.GetElementsByTagName("infProt")[0];

                    tpAmb = LerElementoXml(nodeprotMDFe, "tpAmb");
                    verAplic = LerElementoXml(nodeprotMDFe, "verAplic");
                    chMDFe = LerElementoXml(nodeprotMDFe, "chMDFe");
                    dhRecbto = LerElementoXml(nodeprotMDFe, "dhRecbto");
                    nProt = LerElementoXml(nodeprotMDFe, "nProt");
                    digVal = LerElementoXml(nodeprotMDFe, "digVal");
                    // cStat is converted through Fn.CInt from the element text.
                    cStat = Fn.CInt(LerElementoXml(nodeprotMDFe, "cStat"));
                    xMotivo = LerElementoXml(nodeprotMDFe, "xMotivo");
                }
            }
        }

        /// <summary>
        /// Does nothing; reading goes through LerXml.
        /// </summary>
        public override void ReadXmlNode(XmlNode node)
        {
        }
    }

    /// <summary>
    /// Writes and reads the optional predominant-product block, including the loading and unloading
    /// postal codes.
    /// </summary>
    public class ProdPred : DocumentoXml
    {
        /// <summary>
        /// Values are written as two digits, so Carga_Geral becomes "05" and Perigosa_Carga_Geral
        /// "11".
        /// </summary>
        public enum TpCarga  // 01 a 11
        {
            Granel_Sólido = 1,
            Granel_líquido = 2,
            Frigorificada = 3,
            Conteinerizada = 4,
            Carga_Geral = 5,
            Neogranel = 6,
            Perigosa_Granel_Sólido = 7,
            Perigosa_Granel_Líquido = 8,
            Perigosa_Carga_Frigorificada = 9,
            Perigosa_Conteinerizada = 10,
            Perigosa_Carga_Geral = 11
        }

        public TpCarga TipoCarga { get; set; }
        public string xProd { get; set; } // 1 a 120 (Obrigatório)
        public string cEAN { get; set; } // 8 a 14
        public string NCM { get; set; } // 0 a 8
        public string CEPCarregamento { get; set; } // 0 a 8
        public string CEPDescarregamento { get; set; } // 0 a 8

        /// <summary>
        /// Sets every string to empty so that GeraXml's Length checks do not hit null, and defaults
        /// the cargo type to Carga_Geral.
        /// </summary>
        public ProdPred()
        {
            TipoCarga = TpCarga.Carga_Geral;
            xProd = string.Empty;
            cEAN = string.Empty;
            NCM = string.Empty;
            CEPCarregamento = string.Empty;
            CEPDescarregamento = string.Empty;
        }

        public override string GeraXml()
        {
            var xml = new StringBuilder();
            xml.Append("<prodPred>");
            // Pads the enum value to two digits through Fn.Right, so 5 is written as "05".
            xml.Append("<tpCarga>" + 
                Fn.Right("0" + ((int)TipoCarga).ToString(),2) + "</tpCarga>");
            xml.Append("<xProd>" + AjustaTextos(xProd, 120) + "</xProd>");
            // A null or empty cEAN is replaced with "SEM GTIN" and the replacement is stored in
            // the property, so a cEAN element is written every time.
            if (string.IsNullOrEmpty(cEAN))
                cEAN = "SEM GTIN";
            if (cEAN.Length > 0)
                xml.Append("<cEAN>" + cEAN + "</cEAN>");
            // NCM is written only when it is non-empty.
            if (NCM.Length > 0)
                xml.Append("<NCM>" + NCM + "</NCM>");
            // infLotacao is written only when at least one postal code is set, and each inner
            // location element only for a code that is present.
            if ((CEPCarregamento.Length > 0) || (CEPDescarregamento.Length > 0))
            {
                xml.Append("<infLotacao>");
                if (CEPCarregamento.Length > 0)
                    xml.Append("<infLocalCarrega><CEP>" + CEPCarregamento + "</CEP></infLocalCarrega>");
                if (CEPDescarregamento.Length > 0)
                    xml.Append("<infLocalDescarrega><CEP>" + CEPDescarregamento + "</CEP></infLocalDescarrega>");
                xml.Append("</infLotacao>");
            }
            xml.Append("</prodPred>");
            return xml.ToString();
        }

        /// <summary>
        /// A tpCarga that is missing or not positive falls back to Carga_Geral; any positive value
        /// is cast to the enum without a range check.
        /// </summary>
        public override void ReadXmlNode(XmlNode node)
        {
            TipoCarga = TpCarga.Carga_Geral;
            int TpResult = Fn.CInt(LerElementoXml(node,"tpCarga"));
            if (TpResult > 0)
                TipoCarga = (TpCarga)TpResult;
            xProd = LerElementoXml(node,"xProd");
            cEAN = LerElementoXml(node,"cEAN");
            NCM = LerElementoXml(node,"NCM");
            CEPCarregamento = string.Empty;
            CEPDescarregamento = string.Empty;
            // Both postal codes are cleared before the scan, so a missing infLotacao leaves them
            // empty. Children are matched by Name, so a prefixed element would not match.
            foreach (XmlNode Nod in node.ChildNodes)
            {
                if (Nod.Name == "infLotacao")
                {
                    foreach (XmlNode Lot in Nod.ChildNodes)
                    {
                        if (Lot.Name == "infLocalCarrega")
                        {
                            CEPCarregamento = LerElementoXml(Lot, "CEP");
                        }
                        if (Lot.Name == "infLocalDescarrega")
                        {
                            CEPDescarregamento = LerElementoXml(Lot, "CEP");
                        }
                    }
                }
            }
        }
    }
}
