/*
 * Wraps the remote call that lists NF-e transmissions for a date range, model and status,
 * returning the rows as NFeData. The service object holds one ListaTransmissaoNFeConfig, which
 * starts with the user's ID as userHash. SetConfig swaps it, and ToString builds the endpoint URL
 * without a query string. Once LoadFromJson succeeds, Dados is a list rather than null.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Peldedex.ClassesApoio;
using Newtonsoft.Json;

namespace Peldedex.Servicos
{
   public class ListaTransmissaoNFe : Servico
   {
      private ListaTransmissaoNFeConfig cfg = null;

      public ListaTransmissaoNFe(UserDefinition user)
      {
         cfg = new ListaTransmissaoNFeConfig();
         cfg.userHash = user.ID;
      }

      public ListaTransmissaoNFeConfig Config
      {
         get { return cfg; }
      }

      /// <summary>
      /// Same rules as the other services: null is ignored, and a missing userHash is taken from
      /// the current config.
      /// </summary>
      public void SetConfig(ListaTransmissaoNFeConfig config)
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
         get { return "ListaTransmissaoNFe"; }
      }

      [Serializable]
      public class ListaTransmissaoNFeConfig : NFeServiceConfig
      {
         public ListaTransmissaoNFeConfig()
         {
            // The default range is the current month to date: DataFim is Fn.AbsoluteStart of now,
            // and DataInicio is the same for the first day of DataFim's month. Example: a call on
            // the 17th gives the 1st through the 17th of that month.
            DataFim = Fn.AbsoluteStart(DateTime.Now);
            DataInicio = Fn.AbsoluteStart(new DateTime(DataFim.Year, DataFim.Month, 1));
            Erro = String.Empty;
            XML = String.Empty;
            Arquivo = String.Empty;
         }

         /// <summary>
         /// Empty JSON or a deserialization failure sets Erro and returns false. On success the
         /// parsed copy is normalized, with Dados becoming an empty list when the JSON had none,
         /// before it goes to SetData.
         /// </summary>
         public override bool LoadFromJson(string json)
         {
            json = Fn.SetTexto(json);
            ListaTransmissaoNFeConfig tmp = new ListaTransmissaoNFeConfig();

            if (json.Length == 0)
            {
               Erro = "Não Foi Possível Carregar os dados JSON!";
               SetNullables();
               return false;
            }

            try
            {
               tmp = JsonConvert.DeserializeObject<ListaTransmissaoNFeConfig>(json);
            }
            catch (Exception ex)
            {
               Erro = ex.Message;
               return false;
            }

            tmp.SetNullables();

            if (tmp.Dados == null) tmp.Dados = new List<NFeData>();

            SetData(tmp);

            return true;
         }

         public override TpServico TipoServico { get { return NFeServiceConfig.TpServico.ListaTransmissaoNFe; } }

         public int Modelo { get; set; }

         public int Situacao { get; set; }

         public DateTime DataInicio { get; set; }

         public DateTime DataFim { get; set; }

         public List<NFeData> Dados { get; set; }

         /// <summary>
         /// Extends the base normalization so callers can iterate Dados without a null check.
         /// </summary>
         public override void SetNullables()
         {
            base.SetNullables();

            if (Dados == null) Dados = new List<NFeData>();
         }
      }

      [Serializable]
      public class NFeData : DataStruct
      {
         public NFeData()
         {
         }

         public bool Checked { get; set; }
         public int NFeCod { get; set; }
         public DateTime NFeDtEm { get; set; }
         public int NFeMod { get; set; }
         public int NFeEmit { get; set; }
         public string NFeTp { get; set; }
         public string NFeNr { get; set; }
         public string NFeNatOp { get; set; }
         public string NFeCfop { get; set; }
         public string NFeChave { get; set; }
         public string NFeDest { get; set; }
         public bool NFeIsFin { get; set; }
         /// <summary>
         /// Read-only display text derived from NFeIsFin; it has no setter.
         /// </summary>
         public string NFeFin { get { return NFeIsFin ? "SIM" : "NÃO"; } }
         public string NFeStat { get; set; }
         public int NFeCodStat { get; set; }
         public decimal NFeTot { get; set; }
         public string Erro { get; set; }
      }

   }
}
