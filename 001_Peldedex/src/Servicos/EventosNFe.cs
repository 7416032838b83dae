/*
 * Wraps the remote call that sends an NF-e event. NFeEventosConfig carries the event's parameters
 * and its result. The service object holds one config, which starts with the user's ID as userHash
 * and is replaced by SetConfig. ToString builds the endpoint URL from the app server, the service
 * name and that hash. The config is filled from JSON by LoadFromJson and checked with Valida.
 * After the call, ProcessaRetornoSefaz reads the response text and finds the send and return XML
 * files it names; on success it merges them into one distribution XML saved under the company's
 * event folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Peldedex.ClassesApoio;
using NFe.Settings;
using Newtonsoft.Json;
using System.Xml;

namespace Peldedex.Servicos
{
   public class EventosNFe : Servico
   {
      private NFeEventosConfig cfg = null;

      public EventosNFe(UserDefinition user)
      {
         cfg = new NFeEventosConfig();
         cfg.userHash = user.ID;
      }

      public NFeEventosConfig Config
      {
         get { return cfg; }
      }

      /// <summary>
      /// A null argument is ignored. If the incoming config has no userHash, it takes the one from
      /// the current config, so a config deserialized without the hash still targets the same user.
      /// The incoming object then becomes the held config.
      /// </summary>
      public void SetConfig(NFeEventosConfig config)
      {
         if (config == null) return;

         if (cfg == null) cfg = config;

         if (string.IsNullOrEmpty(config.userHash)) config.userHash = Fn.SetTexto(cfg.userHash);

         cfg = config;
      }

      public override string ToString()
      {
         // Unlike the other services here, this URL carries userHash as a query parameter.
         return Fn.Servidor.AppServer + "/API/" + ServiceName + "?userHash=" + Config.userHash;
      }

      public override string ServiceName
      {
         get { return "EnviarEventosNFe"; }
      }

      [Serializable]
      public class NFeEventosConfig : NFeServiceConfig
      {
         public NFeEventosConfig()
         {
            // Text fields start empty rather than null, so Valida can read Motivo.Length directly.
            // Data starts at the current local time and is overwritten by ProcessaRetornoSefaz on
            // success.
            Evento = String.Empty;
            Motivo = String.Empty;
            XML = String.Empty;
            Data = DateTime.Now;
         }

         public override TpServico TipoServico { get { return NFeServiceConfig.TpServico.EventosNFe; } }

         public String Motivo { get; set; }

         public String Evento { get; set; }

         public String NrProtocolo { get; set; }

         public String Chave { get; set; }

         public String DescricaoEvento { get; set; }

         public DateTime Data { get; set; }

         public int Sequencia { get; set; }

         public TpAcao Acao { get; set; }

         public bool IsCancelamento
         {
            // Evento goes through Fn.SetTexto before the exact compare. ProcessaRetornoSefaz uses
            // this flag to pick the cancellation file path.
            get { return Fn.SetTexto(Evento).Equals("110111"); }
         }

         public bool IsCartaCorrecao
         {
            get { return (Fn.SetTexto(Evento).Equals("110110")); }
         }

         public enum TpAcao
         {
            ArmazenarXML,
            EnviarEvento,
            ArmazenarXMLCancelamento
         }
         /// <summary>
         /// Returns an empty string when valid, otherwise the first failing message. Evento is
         /// checked first, then that Motivo is non-empty. Only the two codes also tested by
         /// IsCartaCorrecao and IsCancelamento need at least 15 characters. Example: Evento
         /// "110111" with Motivo "erro" (4 chars) fails, while any other Evento with the same
         /// Motivo passes.
         /// </summary>
         public string Valida()
         {
            if (string.IsNullOrEmpty(Evento))
            {
               return "Necessário Informar a Código do Evento!";
            }
            else if (Motivo.Length == 0)
                  return "Necessário Informar a Justificativa!";
            else
            {
               if (Evento == "110110" || Evento == "110111")
               {
                  if (Motivo.Length < 15)
                  {
                     return "A justificativa deve ter no minimo 15 caracteres.";
                  }
               }

               return String.Empty;
            }
         }

         /// <summary>
         /// A string that is empty after Fn.SetTexto sets Erro, runs SetNullables on this object
         /// and returns false. A deserialization exception sets Erro to its message and returns
         /// false without normalizing. On success the parsed instance gets SetNullables and is
         /// handed to SetData.
         /// </summary>
         public override bool LoadFromJson(string json)
         {
            json = Fn.SetTexto(json);
            NFeEventosConfig tmp = new NFeEventosConfig();

            if (json.Length == 0)
            {
               Erro = "Não Foi Possível Carregar os dados JSON!";
               SetNullables();
               return false;
            }

            try
            {
               tmp = JsonConvert.DeserializeObject<NFeEventosConfig>(json);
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
         /// Result fields are cleared first so a failed run keeps no values from an earlier call.
         /// xJust starts as the raw response and is later replaced by the status message.
         /// </summary>
         public void ProcessaRetornoSefaz(string sResponse)
         {
            XML = string.Empty;
            xJust = sResponse;
            Erro = string.Empty;
            Arquivo = String.Empty;
            NrProtocolo = String.Empty;


            // Folder layout for the current user's company, used at the end to place the saved
            // file.
            FolderInfo info = Peldedex.Business.NFe.NFeAux.GetFolders(Fn.User.Empresa);

            XmlDocument xmlEnvio = null;
            XmlDocument xmlRetorno = null;
            XmlDocument oXmlDistribuicao = null;
            System.IO.FileInfo arquivo = null;

            // Any exception during the scan is swallowed; files classified before it still count.
            try
            {
               // Each existing file is classified by its tags. A retEnvEvento file always becomes
               // the return document, even over an earlier retEvento file, while a retEvento file
               // is used only when no return was found yet. Return files set arquivo
               // unconditionally, whereas the envEvento file sets it only if it is still null, so
               // the saved name follows the return file whenever one exists.
               List<string> arquivos = Fn.ExtractFiles(sResponse);
               if (arquivos.Count > 0)
               {
                  foreach (string s in arquivos)
                  {
                     System.IO.FileInfo x = new System.IO.FileInfo(s);
                     if (x.Exists)
                     {
                        XmlDocument doc = new XmlDocument();
                        doc.Load(s);
                        string tagRetEnvEvento = Fn.LerNodeInfoProt(doc, "retEnvEvento");
                        string tagEnvEvento = Fn.LerNodeInfoProt(doc, "envEvento");
                        string tagRetEvento = Fn.LerNodeInfoProt(doc, "retEvento");

                        if (tagRetEnvEvento.Length > 0)
                        {
                           xmlRetorno = doc;
                           arquivo = x;
                        }

                        if (tagRetEvento.Length > 0 && xmlRetorno == null)
                        {
                           xmlRetorno = doc;
                           arquivo = x;
                        }

                        if (tagEnvEvento.Length > 0)
                        {
                           xmlEnvio = doc;
                           if (arquivo == null) arquivo = x;
                        }
                     }
                  }
               }
            }
            catch (Exception)
            {
            }

            // Both documents are required. A response starting with "Erro:" (any case) is passed
            // through as Erro. Otherwise Erro reports the missing files with the raw response
            // appended.
            if (xmlEnvio == null || xmlRetorno == null)
            {
               if (sResponse.ToUpper().StartsWith("Erro:".ToUpper()))
               {
                  Erro = sResponse;
                  return;
               }

               Erro = "Não Foi Possível Obter os Arquivos de Envio e / ou Resposta da Sefaz: " + Fn.VbCrLf + "Dados: " + sResponse;
               return;
            }

            // Status fields come from the return's infEvento; the description comes from the sent
            // infEvento, and only when the caller left DescricaoEvento empty.
            XmlNodeList listAux = xmlRetorno.GetElementsByTagName("infEvento");
            XmlNodeList nodeLst = xmlEnvio.GetElementsByTagName("infEvento");

            NrProtocolo = Fn.LerNodeInfoProt(listAux, "nProt");
            xJust = Fn.LerNodeInfoProt(listAux, "xMotivo");
            int cStat = Fn.CInt(Fn.LerNodeInfoProt(listAux, "cStat"));

            if (string.IsNullOrEmpty(DescricaoEvento))
               DescricaoEvento = Fn.LerNodeInfoProt(nodeLst, "descEvento");

            // A zero cStat at event level falls back to the batch-level retEnvEvento cStat and
            // xMotivo.
            if (cStat == 0)
            {
               cStat = Fn.CInt(Fn.LerNodeInfoProt(xmlRetorno.GetElementsByTagName("retEnvEvento"), "cStat"));
               xJust = Fn.LerNodeInfoProt(xmlRetorno.GetElementsByTagName("retEnvEvento"), "xMotivo");
            }

            if (cStat == 0 && xJust.Length == 0) xJust = "Não Foi Possível Obter as Info do Evento";

            // A status that is still zero means nothing usable was found, so the message moves
            // from xJust to Erro.
            if (cStat == 0)
            {
               Erro = "Falha ao Obter Status do Evento: " + xJust;
               xJust = String.Empty;
            }
            else
            {

               bool isOk = false;

               // Only 135 and 136 count as success. Any other nonzero status moves xMotivo into
               // Erro, clears xJust, and builds no XML or file.
               if (cStat == 136 || cStat == 135) isOk = true;

               if (!isOk)
               {
                  Erro = xJust;
                  xJust = String.Empty;
               }
               else
               {
                  // The registration time from the return is preferred; the sent event's dhEvento
                  // is the fallback.
                  string stData = Fn.LerNodeInfoProt(listAux, "dhRegEvento");
                  if (stData.Length == 0) stData = Fn.LerNodeInfoProt(nodeLst, "dhEvento");
                  Data = Fn.ConvertStringToDate(stData);

                  // Chave and Evento are taken from the return only when the caller did not supply
                  // them; both affect the file path chosen below.
                  if (string.IsNullOrEmpty(Chave))
                     Chave = Fn.LerNodeInfoProt(listAux, "chNFe");

                  if (string.IsNullOrEmpty(Evento))
                     Evento = Fn.LerNodeInfoProt(listAux, "tpEvento");

                  // The versao attribute of the sent document's root element overrides the library
                  // default; any failure in that lookup keeps the default.
                  string stXmlns = NFe.ConvertTxt.versoes.VersaoXMLEvento;
                  try
                  {
                     if (((XmlElement)xmlEnvio.GetElementsByTagName(xmlEnvio.DocumentElement.Name)[0]).Attributes[NFe.Components.TpcnResources.versao.ToString()] != null)
                        stXmlns = ((XmlElement)xmlEnvio.GetElementsByTagName(xmlEnvio.DocumentElement.Name)[0]).Attributes[NFe.Components.TpcnResources.versao.ToString()].Value;
                  }
                  catch (Exception) { }

                  string strXmlns = NFe.Components.NFeStrConstants.NAME_SPACE_NFE;
                  // The distribution XML wraps the first evento of the send and the first
                  // retEvento of the return inside procEventoNFe, in the NF-e namespace.
                  System.Text.StringBuilder strXML = new System.Text.StringBuilder();
                  strXML.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                  strXML.Append("<procEventoNFe xmlns=\"" + strXmlns + "\" versao=\"" + stXmlns + "\">");
                  strXML.Append(xmlEnvio.GetElementsByTagName("evento")[0].OuterXml);
                  strXML.Append(xmlRetorno.GetElementsByTagName("retEvento")[0].OuterXml);
                  strXML.Append("</procEventoNFe>");

                  // XML holds the raw concatenation until the reparse succeeds. On a parse failure
                  // it stays that way, Erro is set and nothing is saved.
                  XML = strXML.ToString();
                  try
                  {
                     oXmlDistribuicao = new XmlDocument();
                     oXmlDistribuicao.LoadXml(XML);
                  }
                  catch (Exception ex)
                  {
                     Erro = "Erro: Falha ao Gerar o XML de Distribuição: " + ex.Message;
                     return;
                  }

                  // XML is replaced by the parsed document's serialization, which is the form that
                  // gets saved.
                  XML = oXmlDistribuicao.OuterXml;

                  // Gravar a resposta completa em arquivo
                  if (arquivo == null) arquivo = new System.IO.FileInfo(info.PastaEventosNFe + "\\Evento_" + Evento + "_" + NrProtocolo + ".xml");
                  // The file always goes into PastaEventosNFe under the chosen name. Cancellations
                  // and correction letters that have a Chave use the paths from
                  // GetArquivoCancelamentoNFe and GetArquivoCCe instead; the latter path is keyed
                  // by Sequencia.
                  arquivo = new System.IO.FileInfo(info.PastaEventosNFe + "\\" + arquivo.Name);
                  if (IsCancelamento && Fn.SetTexto(Chave).Length > 0) arquivo = new System.IO.FileInfo(info.GetArquivoCancelamentoNFe(Chave));
                  if (IsCartaCorrecao && Fn.SetTexto(Chave).Length > 0) arquivo = new System.IO.FileInfo(info.GetArquivoCCe(Chave, Sequencia));

                  if (!arquivo.Directory.Exists)
                     arquivo.Directory.Create();

                  // An existing file is deleted first, then a fresh FileInfo is built so its
                  // cached state reflects the deletion.
                  if (arquivo.Exists)
                  {
                     Fn.ExcluiArquivo(arquivo.FullName);
                     arquivo = new System.IO.FileInfo(arquivo.FullName);
                  }

                  // Arquivo is set before the save and a save failure is swallowed, so Arquivo can
                  // name a file that was not written.
                  Arquivo = arquivo.FullName;

                  try
                  {
                     oXmlDistribuicao.Save(Arquivo);
                  }
                  catch (Exception)
                  {
                  }
               }
            }
         }
      }
   }
}
