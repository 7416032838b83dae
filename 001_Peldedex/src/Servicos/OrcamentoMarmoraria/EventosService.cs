/*
 * Keeps one VendaConfig as shared state across a series of sale-document actions and runs each
 * action through AcoesService. The constructors and CriaConfig build a fresh config with the user
 * hash and the chosen action. ExecutaAcao sends that config and replaces Config with the server's
 * reply, so whatever one action returns is what the next action sends. Each operation reports
 * success as a Boolean and puts the reason for a failure in Config.Erro. RemoveCache differs: it
 * sends a separate config and copies back only its Erro.
 */
using Peldedex.ClassesApoio;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Peldedex.Servicos.OrcamentoMarmoraria
{
    public class EventosService
    {
        #region "Construc"
        public EventosService(UserDefinition user)
        {
            Titulo = "Orçamentos";
            Config = CriaConfig(VendaConfig.TpAcao.None, user.ID);
        }
        public EventosService(UserDefinition user, VendaConfig.TpAcao acao)
        {
            Titulo = "Orçamentos";
            Config = CriaConfig(acao, user.ID);
        }
        public EventosService(String userHash, VendaConfig.TpAcao acao)
        {
            Titulo = "Orçamentos";
            Config = CriaConfig(acao, userHash);
        }
        public EventosService()
        {
            Titulo = "Orçamentos";
            Config = CriaConfig(VendaConfig.TpAcao.None, String.Empty);
        }
        #endregion
        #region "Variaveis"
        public Boolean GravaLog = false;
        #endregion

        public String Titulo { get; set; }
        public VendaConfig Config { get; set; }

        /// <summary>
        /// Replaces Config with a blank config that has no user hash, then parses the action name.
        /// An empty name, or one whose parse throws, leaves Acao as None, which ExecutaAcao
        /// rejects.
        /// </summary>
        public VendaConfig CriaConfig(String acao)
        {
            Config = CriaConfig(VendaConfig.TpAcao.None, String.Empty);
            if (String.IsNullOrEmpty(acao))
            {
                return Config;
            }
            else
            {
                try
                {
                    Config.Acao = (VendaConfig.TpAcao)Fn.GetEnumerador<VendaConfig.TpAcao>(acao);
                }
                catch (Exception)
                {
                    Config.Acao = VendaConfig.TpAcao.None;
                }
                return Config;
            }
        }
        /// <summary>
        /// This also assigns the new config to the Config property, so calling it discards
        /// everything left by earlier actions. An empty userHash leaves whatever SetNullables put
        /// there.
        /// </summary>
        public VendaConfig CriaConfig(VendaConfig.TpAcao acao, String userHash)
        {
            Config = new VendaConfig();
            Config.SetNullables();
            Config.Erro = String.Empty;
            Config.Acao = acao;
            if (!String.IsNullOrEmpty(userHash))
                Config.userHash = userHash;
            return Config;
        }
        public bool ExecutaAcao(VendaConfig.TpAcao acao)
        {
            Config.Acao = acao;
            return ExecutaAcao();
        }
        /// <summary>
        /// Action None fails locally without sending a request. Otherwise Config is replaced by the
        /// reply, including its Erro, and success means that Erro is empty.
        /// </summary>
        public bool ExecutaAcao()
        {
            if (Config.Acao == VendaConfig.TpAcao.None)
            {
                Config.Erro = "Necessário Especificar uma Ação!";
                return false;
            }
            else
            {
                AcoesService service = new AcoesService(this.Config);
                // GravaLog is copied so that logging follows this instance's setting.
                service.GravaLog = GravaLog;
                Config = service.ConsumirServico();

                if (Config.Erro.Length > 0)
                    return false;
                else
                    return true;
            }
        }

        public Boolean UploadFile()
        {
            // Only the action is changed here; everything else in Config is sent as it stands.
            if (String.IsNullOrEmpty(this.Config.Hash))
            {
                this.Config.Erro = "Código Hash da Venda Não Informado!";
                return false;
            }
            else
            {
                this.Config.Acao = VendaConfig.TpAcao.CarregarImagem;
                return this.ExecutaAcao();
            }
        }
        public Boolean RemoveCache(String vendaHash)
        {
            if (String.IsNullOrEmpty(vendaHash))
            {
                this.Config.Erro = "Código Hash da Venda Não Informado!";
                return false;
            }
            else
            {
                // A separate config is built so that the current Config is left alone by the
                // reply, except for Erro.
                VendaConfig cfg = new VendaConfig();
                cfg.Hash = vendaHash;
                cfg.userHash = this.Config.userHash;
                cfg.Acao = VendaConfig.TpAcao.RemoveCache;
                AcoesService temp = new AcoesService(cfg);
                cfg = temp.ConsumirServico();
                this.Config.Erro = cfg.Erro;
                if (this.Config.Erro.Length > 0)
                    return false;
                else
                    return true;
            }
        }
        //Método para excluir o anexo de uma venda
        public Boolean ExcluirAnexo()
        {
            if (String.IsNullOrEmpty(this.Config.Hash))
            {
                this.Config.Erro = "Código Hash da Venda Não Informado!";
                return false;
            }
            else
            {
                // Any other data already in Config goes out with this request, and the reply
                // replaces Config.
                this.Config.Acao = VendaConfig.TpAcao.ExcluirImagem;
                if (!this.ExecutaAcao())
                    return false;
                else
                {
                    // After a successful call the reply may have no Anexos, so an empty list takes
                    // its place.
                    if (this.Config.Anexos == null)
                        this.Config.Anexos = new List<Peldedex.Servicos.Agenda.AgendaData.Anexo>();
                    return true;
                }
            }
        }
    }
}
