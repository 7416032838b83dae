/*
 * Wraps the remote call that fetches an NF-e's XML; GetXMLNFeConfig carries the note's identity,
 * status and XML. The config can be filled from the NFE_Capa table by Load(int), from an NFE_Capa
 * object by Load(capa), from JSON, or from a file through LerXML. CriaXmlFile writes XML back to
 * Arquivo, and Update stores the status, the key and, for authorized notes, the XML in NFE_Capa.
 * IsDistribuicao makes both Load(int) and Update use the XmlDanfe column. The service object
 * starts with the user's ID as userHash unless a config is passed in, and ToString builds the
 * endpoint URL.
 */
using System;
using System.Linq;
using System.Web;
using Newtonsoft.Json;
using Peldedex.ClassesApoio;


namespace Peldedex.Servicos
{
   public class ObterXmlNFe : Servico
   {
      private GetXMLNFeConfig cfg = null;

      public ObterXmlNFe(UserDefinition user)
      {
         cfg = new GetXMLNFeConfig();
         cfg.userHash = user.ID;
      }

      /// <summary>
      /// Takes the given config as is; no userHash is set from a user here.
      /// </summary>
      public ObterXmlNFe(GetXMLNFeConfig config)
      {
         cfg = config;
      }

      public GetXMLNFeConfig Config
      {
         get { return cfg; }
      }

      public void SetConfig(GetXMLNFeConfig config)
      {
         if (config == null) return;

         if (cfg == null) cfg = config;

         if (string.IsNullOrEmpty(config.userHash)) config.userHash = Fn.SetTexto(cfg.userHash);

         cfg = config;
      }

      public override string ToString()
      {
         return Fn.Servidor.AppServer + "/API/" + ServiceName;
      }

      public override string ServiceName
      {
         get { return "GetXMLNFe"; }
      }

      [Serializable]
      public class GetXMLNFeConfig : NFeServiceConfig
      {
         /// <summary>
         /// Backing field for IsAsync.
         /// </summary>
         protected Boolean _isAsync = false;

         /// <summary>
         /// Only SetNullables runs here; the values in SetDefaults apply only once Load(int) is
         /// called.
         /// </summary>
         public GetXMLNFeConfig()
         {
            SetNullables();
         }

         public bool IsDistribuicao { get; set; }

         public override TpServico TipoServico { get { return NFeServiceConfig.TpServico.ObterXmlNFe; } }

         public int Codigo { get; set; }

         public String Chave { get; set; }

         public int NroNFe { get; set; }

         public DateTime? Emissao { get; set; }

         public int Modelo { get; set; }

         public Peldedex.Business.NFe.GerenciaCapaNFe.status Situacao { get; set; }

         public String ConsumidorCpfCnpj { get; set; }

         public decimal ValorTotal { get; set; }

         public String NroProtocolo { get; set; }

         public String ProtocoloNFE { get; set; }

         public String cIdToken { get; set; }

         public String CSC { get; set; }

         public String stCodigoNf { get; set; }

         public int Serie {get;set;}

         public Boolean Finalizada { get; set; }

         public String ArquivoAssinado { get; set; }

         public String ArquivoLote { get; set; }

         public String ArquivoRetorno { get; set; }

         public String ArquivoDistribuicao { get; set; }

         public Boolean IsAsync
         {
            get { return _isAsync; }
            set { _isAsync = value; }
         }

         /// <summary>
         /// Valid when either Codigo or Chave identifies the note. Example: Codigo 0 with Chave ""
         /// fails, while Codigo 0 with any non-empty Chave passes.
         /// </summary>
         public string Valida()
         {
            if (Codigo == 0 && Chave.Length == 0)
               return "Necessário Informar o Código ou a Chave da NFe!";
            else
               return String.Empty;
         }

         /// <summary>
         /// Empty JSON or a deserialization failure sets Erro and returns false; success normalizes
         /// the parsed copy and hands it to SetData.
         /// </summary>
         public override bool LoadFromJson(string json)
         {
            json = Fn.SetTexto(json);
            GetXMLNFeConfig tmp = new GetXMLNFeConfig();

            if (json.Length == 0)
            {
               Erro = "Não Foi Possível Carregar os dados JSON!";
               SetNullables();
               return false;
            }

            try
            {
               tmp = JsonConvert.DeserializeObject<GetXMLNFeConfig>(json);
            }
            catch (Exception ex)
            {
               Erro = ex.Message;
               return false;
            }

            tmp.SetNullables();
            SetData(tmp);

            return true;
         }

         /// <summary>
         /// Resets every identity and status field; Modelo starts at 55 and Serie at 1.
         /// </summary>
         private void SetDefaults()
         {
            Codigo = 0;
            Situacao = Peldedex.Business.NFe.GerenciaCapaNFe.status.Pendente;
            Chave = String.Empty;
            NroNFe = 0;
            Emissao = null;
            Modelo = 55;
            ConsumidorCpfCnpj = String.Empty;
            ValorTotal = Decimal.Zero;
            NroProtocolo = String.Empty;
            ProtocoloNFE = String.Empty;
            cIdToken = String.Empty;
            CSC = String.Empty;
            stCodigoNf = String.Empty;
            Serie = 1;
            Finalizada = false;
            IsAsync = false;
         }

         /// <summary>
         /// Reads one NFE_Capa row by codigo. SetDefaults runs first, so fields are reset even when
         /// the lookup fails. A codigo of 0 or a missing row sets Erro and returns false.
         /// </summary>
         public bool Load(int codigo)
         {
            SetDefaults();
            if (codigo == 0)
            {
               Erro = "Não Foi Possível Obter o Código da NFe!";
               return false;
            }

            DalHelper dal = new DalHelper(Fn.User.ConexaoDB);
            System.Data.DataTable tabela = dal.ExecuteDataTable("SELECT Codigo, NroNFe, dtEmissao, ValorTotal, cIdToken, CSC, stCodigoNf,\r\nstStatus, flFinalizado, idEmitente, idCliente, Chave, stXml, XmlDanfe, NroProtocolo, ProtocoloNFE, nrModeloNF, ConsumidorCpfCnpj  \r\nFROM NFE_Capa WHERE codigo = " + codigo);

            if (tabela.Rows.Count == 0)
            {
               Erro = "Nota Fiscal Não Localizada no Sistema [" + codigo.ToString() + "]";
               tabela.Dispose();
               dal.Dispose();
               return false;
            }

            System.Data.DataRow tUsuario = tabela.Rows[0];

            Codigo = Fn.GetInt(tUsuario, "Codigo");

            Empresa = Fn.GetInt(tUsuario, "idEmitente");
            // XML normally comes from stXml, but IsDistribuicao switches to XmlDanfe when that
            // column has content. If stXml is empty, XmlDanfe is used either way.
            XML = Fn.GetString(tUsuario, "stXml");
            String stXmlDanfe = Fn.GetString(tUsuario, "XmlDanfe");
            if (IsDistribuicao && stXmlDanfe.Length > 0) XML = stXmlDanfe;
            if (XML.Length == 0) XML = stXmlDanfe;
            NroNFe = Fn.GetInt(tUsuario, "NroNFe");
            Emissao = Fn.SetDateTimeNull(tUsuario["dtEmissao"], false);
            Chave = Fn.GetString(tUsuario, "Chave");
            Modelo = Fn.GetInt(tUsuario, "nrModeloNF");
            // Any model other than 65 becomes 55; for example, an nrModeloNF of 0 yields 55.
            Modelo = Modelo == 65 ? 65 : 55;
            Situacao = (Peldedex.Business.NFe.GerenciaCapaNFe.status)Fn.GetInt(tUsuario, "stStatus");
            ConsumidorCpfCnpj = Fn.GetString(tUsuario, "ConsumidorCpfCnpj");
            ValorTotal = Fn.GetDecimal(tUsuario, "ValorTotal");
            // The consumer document is kept only for model 65.
            if (Modelo == 55) ConsumidorCpfCnpj = String.Empty;
            NroProtocolo = Fn.GetString(tUsuario, "NroProtocolo");
            ProtocoloNFE = Fn.GetString(tUsuario, "ProtocoloNFE");
            cIdToken = Fn.GetString(tUsuario, "cIdToken");
            CSC = Fn.GetString(tUsuario, "CSC");
            stCodigoNf = Fn.GetString(tUsuario, "stCodigoNf");
            // Finalizada is true only when flFinalizado is exactly 1. Serie is not selected by the
            // query, so it keeps the 1 from SetDefaults.
            Finalizada = Fn.GetInt(tUsuario, "flFinalizado") == 1;
            tabela.Dispose();
            dal.Dispose();

            return true;
         }

         /// <summary>
         /// Copies from an NFE_Capa object without SetDefaults, so Finalizada, IsAsync and, when
         /// capa has no dtEmissao, Emissao keep their current values. Situacao is forced to
         /// Pendente and ConsumidorCpfCnpj is cleared. Always returns true.
         /// </summary>
         public bool Load(NFeDllv2.GerenciaNFe.Interface.NFE_Capa capa)
         {
            Codigo = capa.Codigo;
            Empresa = capa.idEmitente;
            XML = capa.stXml;
            NroNFe = capa.NroNfe;
            if (capa.dtEmissao.HasValue) Emissao = capa.dtEmissao;
            Chave = capa.stChave;
            Modelo = capa.nrModeloNF;
            Modelo = Modelo == 65 ? 65 : 55;
            Situacao = Peldedex.Business.NFe.GerenciaCapaNFe.status.Pendente;
            ConsumidorCpfCnpj = String.Empty;
            ValorTotal = capa.ValorTotal;
            NroProtocolo = capa.NroProtocolo;
            ProtocoloNFE = capa.ProtocoloNFE;
            cIdToken = capa.cIdToken;
            CSC = capa.CSC;
            stCodigoNf = capa.stCodigoNf;
            Serie = Fn.CInt(capa.Serie);
            return true;
         }

         public bool LerXML()
         {
            return LerXML(Arquivo);
         }

         /// <summary>
         /// Arquivo is set to the given path first, so a later CriaXmlFile writes to the same file.
         /// A successful parse stores the document's OuterXml. If parsing fails, the file is read
         /// as raw text and Erro is cleared, so true can mean XML that is not well-formed. False
         /// means no path, a missing file, or a failed raw read.
         /// </summary>
         public bool LerXML(string arquivo)
         {
            Arquivo = arquivo;
            if (String.IsNullOrEmpty(Arquivo))
            {
               Erro = "Arquivo Não Especificado!";
               return false;
            }
            else if (!System.IO.File.Exists(Arquivo))
            {
               Erro = "Arquivo Não Localizado na pasta: " + Arquivo;
               return false;
            }

            System.Xml.XmlDocument documentoXml = new System.Xml.XmlDocument();
            try
            {
               documentoXml.Load(Arquivo);
               XML = documentoXml.OuterXml;
               return true;
            }
            catch (Exception ex)
            {
               Erro = "Falha ao Gerar o XML: " + ex.Message;
            }

            if (Erro.Length > 0)
            {
               try
               {
                  using (System.IO.StreamReader reader = System.IO.File.OpenText(Arquivo))
                  {
                     XML = reader.ReadToEnd();
                     reader.Close();
                  }
                  Erro = String.Empty;
               }
               catch (Exception ex)
               {
                  Erro = ex.Message;
                  return false;
               }
            }

            if (Erro.Length > 0)
               return false;
            else
               return true;
         }

         public bool GerarXML()
         {
            return CriaXmlFile();
         }

         /// <summary>
         /// Rewrites Arquivo from the XML property. The existing file is deleted only after parsing,
         /// so a parse failure keeps it.
         /// </summary>
         public bool CriaXmlFile()
         {
            // Fails before touching the file when XML or Arquivo is empty.
            if (String.IsNullOrEmpty(XML))
            {
               Erro = "Não Foi possível Obter o XML";
               return false;
            }
            else if (String.IsNullOrEmpty(Arquivo))
            {
               Erro = "Arquivo Não Especificado!";
               return false;
            }

            System.Xml.XmlDocument documentoXml = new System.Xml.XmlDocument();
            try
            {
               documentoXml.LoadXml(XML);
               Fn.ExcluiArquivo(Arquivo);
               documentoXml.Save(Arquivo);
               return true;
            }
            catch (Exception ex)
            {
               Erro = "Falha ao Gerar o XML: " + ex.Message;
               return false;
            }
         }

         /// <summary>
         /// Splits a key by fixed positions: 2 chars at 0, year-month at 2 to 5, a 14-char document
         /// at 6, model at 20, series at 22 (3 chars), number at 25 (9), emission type at 34, code
         /// at 35 (8) and check digit at 43, so the key needs at least 44 characters. Codigo
         /// changes only when NFe_Capa has a matching stChave.
         /// </summary>
         private bool LerChaveNFe(string stChave)
         {
            // Any exception, such as a short key or an invalid month, returns false. Fields
            // assigned before the failure keep their new values; an invalid month, for instance,
            // leaves Codigo, Modelo, NroNFe, stCodigoNf and Serie already updated.
            try
            {
               int codigoNF = Fn.CInt(Fn.GetData("SELECT Codigo FROM NFe_Capa WHERE stChave = '" + stChave.Replace("'", "''") + "'", "Codigo", true));
               string stNFModCodigo = stChave.Substring(0, 2);
               string stAnoMes = stChave.Substring(2, 4);
               int nAno = Fn.CInt(stAnoMes.Substring(0, 2));
               // The two-digit year is widened with the current culture calendar's
               // ToFourDigitYear; Emissao later becomes the first day of that month.
               nAno = System.Globalization.CultureInfo.CurrentCulture.Calendar.ToFourDigitYear(nAno);
               int nMes = Fn.CInt(stAnoMes.Substring(2, 2));
               string stCpf = stChave.Substring(6, 14);
               string stNFModelo = stChave.Substring(20, 2);
               string stNFSerie = stChave.Substring(22, 3);
               // Leading zeros are dropped, so "001" becomes "1".
               stNFSerie = Fn.CInt(stNFSerie).ToString();
               string stNroNF = stChave.Substring(25, 9);
               string stNFTptEmi = stChave.Substring(34, 1);
               string stNFCodigo = stChave.Substring(35, 8);
               string stNFCDV = stChave.Substring(43, 1);
               if (codigoNF != 0) Codigo = codigoNF;
               // A model of 0 becomes 55; other values are kept as parsed.
               Modelo = Fn.CInt(stNFModelo) == 0 ? 55 : Fn.CInt(stNFModelo);
               NroNFe = Fn.CInt(stNroNF);
               stCodigoNf = stNFCodigo;
               Serie = Fn.CInt(stNFSerie);
               Emissao = new DateTime(nAno, nMes, 1);
               // Empresa is looked up using only the digits of the 14-char document field.
               Empresa = Fn.CInt(Fn.GetData("SELECT Codigo FROM Empresa WHERE cpfCnpj = " + new string(stCpf.Where(char.IsDigit).ToArray()), "Codigo", true));
               return true;
            }
            catch (System.Exception)
            {
               return false;
            }
         }

         /// <summary>
         /// Situacao is always written. A non-empty Chave goes to both the Chave and stChave
         /// columns, together with stCodigoNf, where null is stored as empty. For Autorizada only:
         /// ProtocoloNFE is written when non-empty, then stXml, and with IsDistribuicao also
         /// XmlDanfe, all from XML. The return value does not depend on the statements' outcome.
         /// </summary>
         public bool Update()
         {
            DalHelper dal = new DalHelper(Fn.User.ConexaoDB);

            dal.ExecuteCommand("UPDATE NFE_Capa SET stStatus = " + (int)Situacao + " WHERE (codigo = " + Codigo + ")");

            if (Chave.Length > 0) dal.ExecuteNonQuery("UPDATE  NFE_Capa SET Chave = @Chave, stChave = @stChave,  stCodigoNf = @stCodigoNf WHERE codigo = " + Codigo, System.Data.CommandType.Text,
               dal.CriarParametro("@Chave", System.Data.DbType.String, Chave),
               dal.CriarParametro("@stChave", System.Data.DbType.String, Chave),
               dal.CriarParametro("@stCodigoNf", System.Data.DbType.String, stCodigoNf ?? String.Empty)
               );

            if (Situacao == Peldedex.Business.NFe.GerenciaCapaNFe.status.Autorizada)
            {
               if (ProtocoloNFE.Length > 0) dal.ExecuteNonQuery("UPDATE  NFE_Capa SET ProtocoloNFE = @ProtocoloNFE WHERE (codigo = " + Codigo + ")", System.Data.CommandType.Text, dal.CriarParametro("@ProtocoloNFE", System.Data.DbType.String, ProtocoloNFE));

               dal.ExecuteNonQuery("UPDATE NFE_Capa SET stXml = @stXml WHERE (codigo = " + Codigo + ")", System.Data.CommandType.Text, dal.CriarParametro("@stXml", System.Data.DbType.String, XML));

               if (IsDistribuicao)
               {
                  dal.ExecuteNonQuery("UPDATE NFE_Capa SET XmlDanfe = @XmlDanfe, stXml = @stXml WHERE (codigo = " + Codigo + ")", System.Data.CommandType.Text,
                     dal.CriarParametro("@XmlDanfe", System.Data.DbType.String, XML),
                     dal.CriarParametro("@stXml", System.Data.DbType.String, XML)
                     );
               }
            }
            return true;
         }

         /// <summary>
         /// True only when XML parses and holds a Signature element with non-empty inner XML. A
         /// parse failure or a missing element gives false, since the indexer returns null on an
         /// empty list.
         /// </summary>
         public bool IsAssinada()
         {
            try
            {
               System.Xml.XmlDocument documentoXml = new System.Xml.XmlDocument();
               documentoXml.LoadXml(XML);

               System.Xml.XmlNodeList xmlSignatureNode = documentoXml.GetElementsByTagName("Signature");

               if (xmlSignatureNode != null)
               {
                  System.Xml.XmlElement xml = (System.Xml.XmlElement)xmlSignatureNode[0];
                  if (xml != null)
                  {
                     if (xml.InnerXml.Length > 0) return true;
                  }
               }
            }
            catch (Exception)
            {
               return false;
            }

            return false;
         }
      }
   }
}
