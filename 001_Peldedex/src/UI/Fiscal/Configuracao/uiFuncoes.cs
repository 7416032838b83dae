/*
 * A WinForms window that runs NF-e operations against SEFAZ for one selected company: signing and
 * validating XML files, finding XMLs by note number, transmitting a file, querying batch
 * processing, number inutilization, events and service status. The selected company is held in
 * Empresa, and the combo box handler rebuilds NFeAux from it. Signing and validation use that
 * shared NFeAux, while most other handlers build a fresh NFeAux from Empresa on each click. Every
 * handler writes its outcome into the read-only lblStatus box. After a successful SEFAZ reply,
 * inutilization and event handlers post their data to a server with ServerRequest, and call
 * TransmitirDepois when the response comes back empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using Peldedex.Business.NFe;
using Peldedex.Business.Cadastros;
using Peldedex.ClassesApoio;
using Peldedex.UI.Fiscal.NFe;
using Peldedex.Servicos;

namespace Peldedex.UI.Fiscal.Configuracao
{
    public class uiFuncoes : ComponentFactory.Krypton.Toolkit.KryptonFormShadow
    {
        private FolderBrowserDialog folderBrowserDialog1;
        private Bootstrap.Control.Button btnAssinarXML;
        /// <summary>
        /// Shared by the sign, validate and transmit handlers, so its InitialDirectory carries the
        /// folder of the last picked file from one handler to the next.
        /// </summary>
        private OpenFileDialog OpenFileDialog1;
        /// <summary>
        /// Despite the name, a multiline, read-only, scrollable text box that holds each handler's
        /// result text.
        /// </summary>
        private ComponentFactory.Krypton.Toolkit.KryptonTextBox lblStatus;
        private Bootstrap.Control.Button btnValidarXML;
        private Bootstrap.Control.Button btnLocalizarXML;
        private Bootstrap.Control.Button btnTransmitirXML;
        private Bootstrap.Control.Button btnConsultarProc;
        private Bootstrap.Control.Button btnInutilizar;
        private Bootstrap.Control.Button btnEventosNFe;
        private Bootstrap.Control.Button btnStatusServico;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel metroLabel2;
        private ComponentFactory.Krypton.Toolkit.KryptonComboBox cbEmpresas;
        private System.Windows.Forms.Panel lblTop;
        private System.Windows.Forms.Panel lblCenter;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel1;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Picks a default company from the first entry of Fn.User.Empresas, so that list needs at
        /// least one entry. NFeAux must exist before OnLoad, because handlers dereference it.
        /// </summary>
        public uiFuncoes()
        {
            this.InitializeComponent();
            lblStatus.Text = string.Empty;

            this.Empresa = Fn.User.Empresas[0];
            this.NFeAux = new NFeAux(this.Empresa);
        }

        /// <summary>
        /// Bound to Empresa and replaced whenever the combo selection changes, so signing and
        /// validation follow the chosen company.
        /// </summary>
        public NFeAux NFeAux { get; set; }
        public Business.Cadastros.Empresa Empresa { get; set; }

        /// <summary>
        /// Binds the combo to Fn.ListaFiliais, selects the first item, and then calls the selection
        /// handler directly so Empresa and NFeAux match the combo's value.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            
            var list = Fn.ListaFiliais();
            Fn.SetDataSource(cbEmpresas, list);
            // With an empty list nothing is selected, and the company chosen in the constructor
            // stays in use.
            if (cbEmpresas.Items.Count > 0) 
            { 
                cbEmpresas.SelectedIndex = 0;
                // This assignment holds only if the handler call below finds SelectedValue
                // converting to 0; otherwise the handler replaces Empresa from SelectedValue.
                this.Empresa = Fn.GetUser().GetEmpresa(list[0].getId);

                // Nulls are acceptable because the handler reads neither sender nor e.
                cbEmpresas_SelectedIndexChanged(null, null);
            }
        }

        /// <summary>
        /// Signs the infNFe element of a chosen XML through NFeAux.NFe.AssinarArquivoXML. When the
        /// returned text contains a path to an existing file, that file is copied onto the
        /// originally chosen path and a success message replaces the return text. Otherwise the raw
        /// return text is shown.
        /// </summary>
        private void btnAssinarXML_Click(object sender, EventArgs e)
        {
            // Falls back to the application's Nfe\arquivos folder only when no folder is
            // remembered yet.
            if (String.IsNullOrEmpty(this.OpenFileDialog1.InitialDirectory)) 
                this.OpenFileDialog1.InitialDirectory = Peldedex.ClassesApoio.Fn.DiretorioAplicacao + "\\" + "Nfe" + "\\" + "arquivos";

            this.OpenFileDialog1.FileName = string.Empty;
            this.OpenFileDialog1.Filter = "NF-e (*.xml)|*.xml";
            this.OpenFileDialog1.Title = "Assinar NF-e";
            if (this.OpenFileDialog1.ShowDialog() == DialogResult.OK)
            {
                this.lblStatus.Text = "Assinando arquivo, aguarde...";
                // Refresh paints the waiting text before the blocking call, since the handler runs
                // on the UI thread.
                this.lblStatus.Refresh();

                FileInfo f = new FileInfo(this.OpenFileDialog1.FileName);
                this.OpenFileDialog1.InitialDirectory = f.Directory.FullName;

                string sRetorno = NFeAux.NFe.AssinarArquivoXML(f.FullName, "infNFe");
                // Only the first path extracted from the signer's return text is used.
                List<string> lista = Fn.ExtractFiles(sRetorno);
                if (lista.Count > 0 && File.Exists(lista[0]))
                {
                    Fn.Copy(lista[0], this.OpenFileDialog1.FileName);
                    sRetorno = "Arquivo Assinado com sucesso: " + this.OpenFileDialog1.FileName;
                }
                this.lblStatus.Text = sRetorno;
            }
        }

        /// <summary>
        /// Treats an empty string from ValidarArquivoXML as no errors, and any other text as the
        /// problem list. The chosen path is appended on a new line in both cases.
        /// </summary>
        private void btnValidarXML_Click(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(this.OpenFileDialog1.InitialDirectory)) 
                this.OpenFileDialog1.InitialDirectory = Peldedex.ClassesApoio.Fn.DiretorioAplicacao + "\\" + "Nfe" + "\\" + "arquivos";

            this.OpenFileDialog1.FileName = string.Empty;
            this.OpenFileDialog1.Filter = "NF-e (*.xml)|*.xml";
            this.OpenFileDialog1.Title = "Localizar XML para Validação";
            if (this.OpenFileDialog1.ShowDialog() == DialogResult.OK)
            {
                this.lblStatus.Text = "Validando arquivo, aguarde...";
                this.lblStatus.Refresh();

                FileInfo f = new FileInfo(this.OpenFileDialog1.FileName);
                this.OpenFileDialog1.InitialDirectory = f.Directory.FullName;

                string sRetorno = NFeAux.NFe.ValidarArquivoXML(f.FullName);
                if (sRetorno.Length == 0) this.lblStatus.Text = "Validação concluída, nenhum erro identificado.";
                else this.lblStatus.Text = "Problemas identificados na validação: " + sRetorno;

                this.lblStatus.Text += Environment.NewLine + "Arquivo: " + this.OpenFileDialog1.FileName;
            }
        }

        /// <summary>
        /// Asks for a note number and removes every space, so " 12 34 " becomes "1234". The input
        /// is rejected when Fn.CLong yields 0, for example for "0". A valid number builds a
        /// ListaNotas from the current settings, and its ExibeTexto output fills the status box.
        /// </summary>
        private void btnLocalizarXML_Click(object sender, EventArgs e)
        {
            var uiGetTexto = new uiGetTexto("Informe o Número da Nota:","Localizar XML");
            uiGetTexto.btnAceitar.Text = "Localizar XMLs";
            
            if (uiGetTexto.ShowDialog() != DialogResult.OK) return;

            string nro = Fn.SetTexto(uiGetTexto.GetValue());
            nro = nro.Replace(" ", string.Empty).Trim();
            if (Fn.CLong(nro) != 0)
            {
                lblStatus.Text = string.Empty;

                Wait.Show("Localizando Arquivos XML...");
                var oLista = new ListaNotas(this.NFeAux.Settings, nro);
                Fn.Hourglass(true);
                // DoEvents lets the wait window and cursor change paint before GeraListagem blocks
                // the UI thread.
                Application.DoEvents();
                oLista.GeraListagem();
                Fn.Hourglass(false);
                Wait.Close();

                lblStatus.Text = oLista.ExibeTexto();
            }
            else
            {
                Fn.Hourglass(false);
                Fn.msgBox("Obrigatório Informar um Número de Nota Válido!", "Atenção", true);
            }
        }

        /// <summary>
        /// Asks for confirmation naming the current company, lets the user pick a file, and hands
        /// Empresa and the path to FuncoesNFe.TransmitirNFeSefaz. The resulting NFE_Lotes status
        /// and path are then formatted into the status box.
        /// </summary>
        private void btnTransmitirXML_Click(object sender, EventArgs e)
        {
            var sTexto = "Confirma a Transmissão do XML para a empresa " + this.Empresa.RazaoSocial + "?";
            if (!Fn.Confirma(sTexto, "Transmitir XML Sefaz")) return;

            if (String.IsNullOrEmpty(this.OpenFileDialog1.InitialDirectory)) 
                this.OpenFileDialog1.InitialDirectory = Peldedex.ClassesApoio.Fn.DiretorioAplicacao + "\\" + "Nfe" + "\\" + "arquivos";
            
            this.OpenFileDialog1.FileName = string.Empty;
            this.OpenFileDialog1.Filter = "NF-e (*.xml)|*.xml";
            this.OpenFileDialog1.Title = "Localizar XML para Transmissão";
            if (this.OpenFileDialog1.ShowDialog() == DialogResult.OK)
            {
                lblStatus.Text = "Transmitindo arquivo, aguarde...";
                lblStatus.Refresh();

                FileInfo f = new FileInfo(this.OpenFileDialog1.FileName);
                this.OpenFileDialog1.InitialDirectory = f.Directory.FullName;

                Fn.Hourglass(true);
                Wait.Show("Transmitindo Arquivos XML...");
                FuncoesNFe funcoesNFe = new FuncoesNFe();
                NFE_Lotes oLote = funcoesNFe.TransmitirNFeSefaz(this.Empresa, f.FullName);
                Fn.Hourglass(false);
                Wait.Close();

                var oRetLote = new System.Text.StringBuilder();
                // Only a batch that ended Enviado gets the authorized text with the file path.
                // Every other outcome shows its Mensagem.
                if (oLote.Status != NFE_Lotes.status.Enviado) oRetLote.Append(oLote.Mensagem);
                else oRetLote.Append("NFe Autorizada: " + oLote.CaminhoArquivo);

                oRetLote.AppendLine("Detalhes do Arquivo: " + oLote.CaminhoArquivo);
                oRetLote.AppendLine("========================================================" + Fn.VbCrLf);

                // The built text replaces the whole status box; earlier results are not kept.
                string sRetorno = oRetLote.ToString();

                this.lblStatus.Text = sRetorno;
            }
        }

        /// <summary>
        /// Runs two checks on the protocol. It must be non-empty once spaces are removed, and still
        /// non-empty once Fn.RemoveLetras strips letters, so "ABC" passes the first check but fails
        /// the second. Only then is ConsultarProcessamentoLote called on a fresh NFeAux.
        /// </summary>
        private void btnConsultarProc_Click(object sender, EventArgs e)
        {
            var uiGetTexto = new uiGetTexto("Informe o Nro do Protocolo Envio", "Consulta Processamento Lote");
            uiGetTexto.btnAceitar.Text = "Consultar";

            if (uiGetTexto.ShowDialog() != DialogResult.OK) return;

            string sProtocolo = Fn.SetTexto(uiGetTexto.GetValue());
            sProtocolo = sProtocolo.Replace(" ", string.Empty).Trim();
            if (sProtocolo.Length == 0)
            {
                Fn.msgBox("Necessário Informar o Número do Protocolo de Processamento do Lote!");
            }
            else
            {
                sProtocolo = Fn.RemoveLetras(sProtocolo, false, false);
                if (sProtocolo.Length == 0)
                {
                    Fn.msgBox("Necessário Informar o Valor Numérico do Protocolo de Processamento do Lote!");
                }
                else
                {
                    Fn.Hourglass(true);
                    Wait.Show("Consultando Processamento Sefaz...");
                    var oAux = new NFeAux(this.Empresa);
                    Fn.Hourglass(false);
                    Wait.Close();

                    string sRetorno = oAux.ConsultarProcessamentoLote(sProtocolo);
                    // An empty reply is replaced by a fixed failure message, so the box never goes
                    // blank after a query.
                    if (sRetorno.Length == 0) sRetorno = "Não Foi Possível realizar a Consuta do Processamento.";
                    this.lblStatus.Text = sRetorno;
                }
            }
        }
        /// <summary>
        /// Collects range, series, model and reason from FormInutilizar and checks that the server
        /// is reachable before calling NfeInutilizacao. Success is detected by a case-insensitive
        /// "homologado" in the reply; any other reply is shown unchanged. On success the config is
        /// sent to the server, and the server's answer decides the final message.
        /// </summary>
        private void btnInutilizar_Click(object sender, EventArgs e)
        {
            var uiInut = new FormInutilizar();
            if (uiInut.ShowDialog() != DialogResult.OK) return;

            InutilizarNumeracao.NFeInutilizarConfig oDados = uiInut.Config;

            if (!ServerRequest.VerificaConexaoServidor())
            {
                Fn.msgBox("Não Foi Possível Conectar no Servidor! Tente Novamente!");
            }
            else
            {
                Fn.Hourglass(true);
                Wait.Show("Inutilizando Numeração SEFAZ...");
                var oAux = new NFeAux(this.Empresa);
                string sRetorno = string.Empty;
                // The range bounds go as strings, the model is converted with Fn.CInt, and the
                // schema version comes from the new NFeAux's settings.
                sRetorno = oAux.NFe.NfeInutilizacao(
                    oDados.AnoRed, oDados.NroInicial.ToString(), oDados.NroFinal.ToString(), oDados.Motivo,
                    Fn.CInt(oDados.Modelo), oDados.Serie, oAux.Settings.VersaoNFe);

                if (string.IsNullOrEmpty(sRetorno)) sRetorno = "Não Foi Possível Processar o Evento!";

                if (sRetorno.ToLower().Contains("homologado"))
                {
                    var oServico = new InutilizarNumeracao(Fn.User);
                    oServico.SetConfig(oDados);
                    oServico.Config.NrProtocolo = string.Empty;
                    // Uses the configured year with today's month and day, clamping the day to
                    // that month's length. If today is 29 February and the configured year is not
                    // a leap year, DaysInMonth gives 28 and the day becomes 28; without Math.Min
                    // the DateTime constructor would throw.
                    oServico.Config.Data = new DateTime(oServico.Config.Ano, DateTime.Now.Month, Math.Min(DateTime.Now.Day, DateTime.DaysInMonth(oServico.Config.Ano, DateTime.Now.Month)));
                    oServico.Config.Empresa = this.Empresa.Codigo;
                    oServico.Config.Acao = InutilizarNumeracao.NFeInutilizarConfig.TpAcao.ArmazenarXMLeGerarNFs;
                    // The SEFAZ reply is handed to the config only after every field above is set.
                    oServico.Config.ProcessaRetornoSefaz(sRetorno);

                    // Kept apart from oServico.Config. It receives only the server's JSON or the
                    // request error, and it drives the message shown.
                    var oConfig = new InutilizarNumeracao.NFeInutilizarConfig();
                    var oReq = new ServerRequest(oServico);
                    oReq.Encode = System.Text.Encoding.UTF8;
                    // The timeout is set before GetJsonResponse, so a slow server yields an empty
                    // response and the deferred path instead of a long block.
                    oReq.SetTimeOut(15);
                    string sResponse = oReq.GetJsonResponse(oServico.Config);

                    //Se Não Conseguiu Transmitir Para o Servidor, Transmite Depois
                    if (sResponse.Length == 0)
                    {
                        oServico.Config.TransmitirDepois();
                        oConfig.Erro = oReq.Erro;
                    }
                    else oConfig.LoadFromJson(sResponse);

                    // Erro takes precedence over xJust. With no error, xJust (or the success
                    // default) is prefixed to the SEFAZ reply.
                    if (oConfig.Erro.Length == 0 && oConfig.xJust.Length == 0) oConfig.xJust = "Inutilização concluída com sucesso!";
                    if (oConfig.Erro.Length > 0) this.lblStatus.Text = "Falha ao Processar a Inutilização: " + oConfig.Erro;
                    else this.lblStatus.Text = oConfig.xJust + ": " + sRetorno;
                }
                else
                {
                    this.lblStatus.Text = sRetorno;
                }

                // Cursor and wait window are restored after both outcomes, but only inside the
                // connected branch, which is the only one that opened them.
                Fn.Hourglass(false);
                Wait.Close();
            }
        }
        /// <summary>
        /// Dispatches on the event code string: 110110 goes to EnviarEventoCCe, 110111 to
        /// EnviarEventoCancelamento, and 210200, 210210, 210220 and 210240 to NFeAux.EnviarEvento
        /// with the code as int. Any other code leaves the reply empty. The reply is then parsed by
        /// ProcessaRetornoSefaz, and only an empty Erro leads to the server upload.
        /// </summary>
        private void btnEventosNFe_Click(object sender, EventArgs e)
        {
            var uiEve = new uiEventosNFe();
            if (uiEve.ShowDialog() != DialogResult.OK) return;
            EventosNFe.NFeEventosConfig oDados = uiEve.Config;

            if (!ServerRequest.VerificaConexaoServidor())
            {
                Fn.msgBox("Não Foi Possível Conectar no Servidor! Tente Novamente!");
            }
            else
            {
                Fn.Hourglass(true);
                Wait.Show("Processando Eventos SEFAZ...");
                var oAux = new NFeAux(this.Empresa);
                string sRetorno = string.Empty;
                if (oDados.Evento == "110110") sRetorno = oAux.NFe.EnviarEventoCCe(oDados.Motivo, oDados.Chave, oDados.Sequencia);
                if (oDados.Evento == "110111")
                {
                    // A missing protocol is read from NFE_Capa by access key. Single quotes are
                    // doubled to keep the key inside the SQL literal, and a null key becomes an
                    // empty string.
                    if (String.IsNullOrEmpty(oDados.NrProtocolo))
                        oDados.NrProtocolo = Fn.GetData("select ProtocoloNFE from NFE_Capa where Chave = '" + (oDados.Chave ?? string.Empty).Replace("'", "''") + "'", "ProtocoloNFE", false);

                    sRetorno = oAux.NFe.EnviarEventoCancelamento(oDados.Chave, oDados.NrProtocolo, oDados.Motivo);
                }

                if (oDados.Evento == "210200" || oDados.Evento == "210210" || oDados.Evento == "210220" || oDados.Evento == "210240")
                {
                    sRetorno = oAux.EnviarEvento(Fn.CInt(oDados.Evento), oDados.Chave, oDados.Motivo, oDados.Sequencia);
                }

                // An empty reply, including one from an unmatched code, is replaced by error text
                // before parsing.
                if (string.IsNullOrEmpty(sRetorno)) sRetorno = "Erro: Não Foi Possível Processar o Evento!";
                oDados.ProcessaRetornoSefaz(sRetorno);

                //Armazena os Dados para Transmissão no Servidor
                if (oDados.Erro.Length == 0)
                { 
                    var oServico = new EventosNFe(Fn.User);
                    oServico.SetConfig(oDados);
                    oServico.Config.Empresa = this.Empresa.Codigo;
                    // Erro and xJust pass through Fn.SetTexto before the config is serialized and
                    // sent.
                    oServico.Config.Erro = Fn.SetTexto(oServico.Config.Erro);
                    oServico.Config.xJust = Fn.SetTexto(oServico.Config.xJust);
                    oServico.Config.Acao = EventosNFe.NFeEventosConfig.TpAcao.ArmazenarXML;
                    // Cancellation events override the default action set on the line above.
                    if (oServico.Config.IsCancelamento) oServico.Config.Acao = EventosNFe.NFeEventosConfig.TpAcao.ArmazenarXMLCancelamento;

                    var oConfig = new EventosNFe.NFeEventosConfig();
                    var oReq = new ServerRequest(oServico);
                    oReq.Encode = System.Text.Encoding.UTF8;
                    oReq.SetTimeOut(15);
                    string sResponse = oReq.GetJsonResponse(oServico.Config);

                    //Se Não Conseguiu Transmitir Para o Servidor, Transmite Depois
                    if (sResponse.Length == 0)
                    {
                        oServico.Config.TransmitirDepois();
                        oConfig.Erro = oReq.Erro;
                    }
                    else oConfig.LoadFromJson(sResponse);

                    // Same precedence as for inutilization: a server or request error wins;
                    // otherwise xJust, or the success default, is prefixed to the SEFAZ reply.
                    if (oConfig.Erro.Length == 0 && oConfig.xJust.Length == 0) oConfig.xJust = "Evento Processado Com Sucesso!";
                    if (oConfig.Erro.Length > 0) this.lblStatus.Text = "Falha ao Processar o Evento: " + oConfig.Erro;
                    else this.lblStatus.Text = oConfig.xJust + ": " + sRetorno;
                }
                else this.lblStatus.Text = oDados.Erro;

                Fn.Hourglass(false);
                Wait.Close();
            }
        }
        /// <summary>
        /// Queries service status with a fresh NFeAux for the current company and shows the
        /// returned text as is.
        /// </summary>
        private void btnStatusServico_Click(object sender, EventArgs e)
        {
            var oAux = new NFeAux(this.Empresa);
            Fn.Hourglass(true);
            Wait.Show("Consultando Status do Serviço...");
            string sRetorno = oAux.StatusServico();
            this.lblStatus.Text = sRetorno;
            Fn.Hourglass(false);
            Wait.Close();
        }

        /// <summary>
        /// Converts SelectedValue with Fn.CInt. A result of 0 leaves Empresa and NFeAux unchanged;
        /// any other value reloads the company from the user and rebuilds NFeAux, so later handlers
        /// use its settings.
        /// </summary>
        private void cbEmpresas_SelectedIndexChanged(object sender, EventArgs e)
        {
            int iId = Fn.CInt(cbEmpresas.SelectedValue);
            if (iId != 0)
            { 
                this.Empresa = Fn.GetUser().GetEmpresa(iId);
                this.NFeAux = new NFeAux(this.Empresa);
            } 
        }



        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. lblTop, docked at the top, holds the company combo and labels;
        /// lblCenter, docked at the bottom, holds the eight action buttons; lblStatus fills the
        /// space between them. Every button's Click is wired here to its handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.OpenFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.lblStatus = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.btnStatusServico = new Bootstrap.Control.Button();
            this.btnEventosNFe = new Bootstrap.Control.Button();
            this.btnInutilizar = new Bootstrap.Control.Button();
            this.btnConsultarProc = new Bootstrap.Control.Button();
            this.btnTransmitirXML = new Bootstrap.Control.Button();
            this.btnLocalizarXML = new Bootstrap.Control.Button();
            this.btnValidarXML = new Bootstrap.Control.Button();
            this.btnAssinarXML = new Bootstrap.Control.Button();
            this.metroLabel2 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.cbEmpresas = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
            this.lblTop = new System.Windows.Forms.Panel();
            this.lblCenter = new System.Windows.Forms.Panel();
            this.kryptonLabel1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            ((System.ComponentModel.ISupportInitialize)(this.cbEmpresas)).BeginInit();
            this.lblTop.SuspendLayout();
            this.lblCenter.SuspendLayout();
            this.SuspendLayout();
            // 
            // folderBrowserDialog1
            // 
            this.folderBrowserDialog1.RootFolder = System.Environment.SpecialFolder.MyComputer;
            // 
            // lblStatus
            // 
            this.lblStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblStatus.Location = new System.Drawing.Point(0, 89);
            this.lblStatus.Margin = new System.Windows.Forms.Padding(2);
            this.lblStatus.Multiline = true;
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.ReadOnly = true;
            this.lblStatus.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.lblStatus.Size = new System.Drawing.Size(687, 292);
            this.lblStatus.TabIndex = 41;
            // 
            // btnStatusServico
            // 
            this.btnStatusServico.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnStatusServico.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(23)))), ((int)(((byte)(162)))), ((int)(((byte)(184)))));
            this.btnStatusServico.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(23)))), ((int)(((byte)(162)))), ((int)(((byte)(184)))));
            this.btnStatusServico.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnStatusServico.DrawBorder = true;
            this.btnStatusServico.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnStatusServico.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnStatusServico.IsOutline = false;
            this.btnStatusServico.Location = new System.Drawing.Point(481, 7);
            this.btnStatusServico.Name = "btnStatusServico";
            this.btnStatusServico.Padding = new System.Windows.Forms.Padding(10, 19, 10, 19);
            this.btnStatusServico.Size = new System.Drawing.Size(108, 32);
            this.btnStatusServico.Style = Bootstrap.Control.StyleType.Info;
            this.btnStatusServico.TabIndex = 48;
            this.btnStatusServico.Text = "Status do Serviço";
            this.btnStatusServico.Click += new System.EventHandler(this.btnStatusServico_Click);
            // 
            // btnEventosNFe
            // 
            this.btnEventosNFe.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnEventosNFe.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(123)))), ((int)(((byte)(255)))));
            this.btnEventosNFe.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(105)))), ((int)(((byte)(217)))));
            this.btnEventosNFe.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnEventosNFe.DrawBorder = true;
            this.btnEventosNFe.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnEventosNFe.ForeColor = System.Drawing.Color.AliceBlue;
            this.btnEventosNFe.IsOutline = true;
            this.btnEventosNFe.Location = new System.Drawing.Point(381, 46);
            this.btnEventosNFe.Name = "btnEventosNFe";
            this.btnEventosNFe.Padding = new System.Windows.Forms.Padding(10, 19, 10, 19);
            this.btnEventosNFe.Size = new System.Drawing.Size(208, 32);
            this.btnEventosNFe.Style = Bootstrap.Control.StyleType.Primary;
            this.btnEventosNFe.TabIndex = 47;
            this.btnEventosNFe.Text = "Transmitir Eventos NFe";
            this.btnEventosNFe.Click += new System.EventHandler(this.btnEventosNFe_Click);
            // 
            // btnInutilizar
            // 
            this.btnInutilizar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnInutilizar.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(123)))), ((int)(((byte)(255)))));
            this.btnInutilizar.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(105)))), ((int)(((byte)(217)))));
            this.btnInutilizar.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnInutilizar.DrawBorder = true;
            this.btnInutilizar.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnInutilizar.ForeColor = System.Drawing.Color.AliceBlue;
            this.btnInutilizar.IsOutline = true;
            this.btnInutilizar.Location = new System.Drawing.Point(245, 46);
            this.btnInutilizar.Name = "btnInutilizar";
            this.btnInutilizar.Padding = new System.Windows.Forms.Padding(10, 19, 10, 19);
            this.btnInutilizar.Size = new System.Drawing.Size(131, 32);
            this.btnInutilizar.Style = Bootstrap.Control.StyleType.Primary;
            this.btnInutilizar.TabIndex = 46;
            this.btnInutilizar.Text = "Inutilizar Numeração";
            this.btnInutilizar.Click += new System.EventHandler(this.btnInutilizar_Click);
            // 
            // btnConsultarProc
            // 
            this.btnConsultarProc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnConsultarProc.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(123)))), ((int)(((byte)(255)))));
            this.btnConsultarProc.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(105)))), ((int)(((byte)(217)))));
            this.btnConsultarProc.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnConsultarProc.DrawBorder = true;
            this.btnConsultarProc.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnConsultarProc.ForeColor = System.Drawing.Color.AliceBlue;
            this.btnConsultarProc.IsOutline = true;
            this.btnConsultarProc.Location = new System.Drawing.Point(11, 46);
            this.btnConsultarProc.Name = "btnConsultarProc";
            this.btnConsultarProc.Padding = new System.Windows.Forms.Padding(10, 19, 10, 19);
            this.btnConsultarProc.Size = new System.Drawing.Size(230, 32);
            this.btnConsultarProc.Style = Bootstrap.Control.StyleType.Primary;
            this.btnConsultarProc.TabIndex = 45;
            this.btnConsultarProc.Text = "Consultar Processamento Lote";
            this.btnConsultarProc.Click += new System.EventHandler(this.btnConsultarProc_Click);
            // 
            // btnTransmitirXML
            // 
            this.btnTransmitirXML.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnTransmitirXML.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(123)))), ((int)(((byte)(255)))));
            this.btnTransmitirXML.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(105)))), ((int)(((byte)(217)))));
            this.btnTransmitirXML.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnTransmitirXML.DrawBorder = true;
            this.btnTransmitirXML.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnTransmitirXML.ForeColor = System.Drawing.Color.AliceBlue;
            this.btnTransmitirXML.IsOutline = true;
            this.btnTransmitirXML.Location = new System.Drawing.Point(364, 7);
            this.btnTransmitirXML.Name = "btnTransmitirXML";
            this.btnTransmitirXML.Padding = new System.Windows.Forms.Padding(10, 19, 10, 19);
            this.btnTransmitirXML.Size = new System.Drawing.Size(112, 32);
            this.btnTransmitirXML.Style = Bootstrap.Control.StyleType.Primary;
            this.btnTransmitirXML.TabIndex = 44;
            this.btnTransmitirXML.Text = "Transmitir XML";
            this.btnTransmitirXML.Click += new System.EventHandler(this.btnTransmitirXML_Click);
            // 
            // btnLocalizarXML
            // 
            this.btnLocalizarXML.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnLocalizarXML.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(123)))), ((int)(((byte)(255)))));
            this.btnLocalizarXML.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(105)))), ((int)(((byte)(217)))));
            this.btnLocalizarXML.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnLocalizarXML.DrawBorder = true;
            this.btnLocalizarXML.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnLocalizarXML.ForeColor = System.Drawing.Color.AliceBlue;
            this.btnLocalizarXML.IsOutline = true;
            this.btnLocalizarXML.Location = new System.Drawing.Point(245, 7);
            this.btnLocalizarXML.Name = "btnLocalizarXML";
            this.btnLocalizarXML.Padding = new System.Windows.Forms.Padding(10, 19, 10, 19);
            this.btnLocalizarXML.Size = new System.Drawing.Size(112, 32);
            this.btnLocalizarXML.Style = Bootstrap.Control.StyleType.Primary;
            this.btnLocalizarXML.TabIndex = 43;
            this.btnLocalizarXML.Text = "Localizar XML";
            this.btnLocalizarXML.Click += new System.EventHandler(this.btnLocalizarXML_Click);
            // 
            // btnValidarXML
            // 
            this.btnValidarXML.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnValidarXML.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(123)))), ((int)(((byte)(255)))));
            this.btnValidarXML.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(105)))), ((int)(((byte)(217)))));
            this.btnValidarXML.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnValidarXML.DrawBorder = true;
            this.btnValidarXML.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnValidarXML.ForeColor = System.Drawing.Color.AliceBlue;
            this.btnValidarXML.IsOutline = true;
            this.btnValidarXML.Location = new System.Drawing.Point(128, 7);
            this.btnValidarXML.Name = "btnValidarXML";
            this.btnValidarXML.Padding = new System.Windows.Forms.Padding(10, 19, 10, 19);
            this.btnValidarXML.Size = new System.Drawing.Size(112, 32);
            this.btnValidarXML.Style = Bootstrap.Control.StyleType.Primary;
            this.btnValidarXML.TabIndex = 42;
            this.btnValidarXML.Text = "Validar XML";
            this.btnValidarXML.Click += new System.EventHandler(this.btnValidarXML_Click);
            // 
            // btnAssinarXML
            // 
            this.btnAssinarXML.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnAssinarXML.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(123)))), ((int)(((byte)(255)))));
            this.btnAssinarXML.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(123)))), ((int)(((byte)(255)))));
            this.btnAssinarXML.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnAssinarXML.DrawBorder = true;
            this.btnAssinarXML.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAssinarXML.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnAssinarXML.IsOutline = true;
            this.btnAssinarXML.Location = new System.Drawing.Point(11, 7);
            this.btnAssinarXML.Name = "btnAssinarXML";
            this.btnAssinarXML.Padding = new System.Windows.Forms.Padding(10, 19, 10, 19);
            this.btnAssinarXML.Size = new System.Drawing.Size(112, 32);
            this.btnAssinarXML.Style = Bootstrap.Control.StyleType.Primary;
            this.btnAssinarXML.TabIndex = 40;
            this.btnAssinarXML.Text = "Assinar XML";
            this.btnAssinarXML.Click += new System.EventHandler(this.btnAssinarXML_Click);
            // 
            // metroLabel2
            // 
            this.metroLabel2.Location = new System.Drawing.Point(9, 9);
            this.metroLabel2.Margin = new System.Windows.Forms.Padding(2);
            this.metroLabel2.Name = "metroLabel2";
            this.metroLabel2.Size = new System.Drawing.Size(125, 20);
            this.metroLabel2.TabIndex = 68;
            this.metroLabel2.Values.Text = "Selecione a Empresa:";
            // 
            // cbEmpresas
            // 
            this.cbEmpresas.DisplayMember = "Nome";
            this.cbEmpresas.DropDownWidth = 572;
            this.cbEmpresas.FormattingEnabled = true;
            this.cbEmpresas.Items.AddRange(new object[] {
            "Normal Combobox",
            "Item 2",
            "Item 3",
            "Item 4"});
            this.cbEmpresas.Location = new System.Drawing.Point(11, 30);
            this.cbEmpresas.Margin = new System.Windows.Forms.Padding(2);
            this.cbEmpresas.MaxDropDownItems = 15;
            this.cbEmpresas.Name = "cbEmpresas";
            this.cbEmpresas.Size = new System.Drawing.Size(568, 21);
            this.cbEmpresas.TabIndex = 69;
            this.cbEmpresas.ValueMember = "CNPJ";
            this.cbEmpresas.SelectedIndexChanged += new System.EventHandler(this.cbEmpresas_SelectedIndexChanged);
            // 
            // lblTop
            // 
            this.lblTop.Controls.Add(this.kryptonLabel1);
            this.lblTop.Controls.Add(this.metroLabel2);
            this.lblTop.Controls.Add(this.cbEmpresas);
            this.lblTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTop.Location = new System.Drawing.Point(0, 0);
            this.lblTop.Margin = new System.Windows.Forms.Padding(2);
            this.lblTop.Name = "lblTop";
            this.lblTop.Size = new System.Drawing.Size(687, 89);
            this.lblTop.TabIndex = 70;
            // 
            // lblCenter
            // 
            this.lblCenter.Controls.Add(this.btnAssinarXML);
            this.lblCenter.Controls.Add(this.btnValidarXML);
            this.lblCenter.Controls.Add(this.btnLocalizarXML);
            this.lblCenter.Controls.Add(this.btnStatusServico);
            this.lblCenter.Controls.Add(this.btnTransmitirXML);
            this.lblCenter.Controls.Add(this.btnEventosNFe);
            this.lblCenter.Controls.Add(this.btnConsultarProc);
            this.lblCenter.Controls.Add(this.btnInutilizar);
            this.lblCenter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblCenter.Location = new System.Drawing.Point(0, 381);
            this.lblCenter.Margin = new System.Windows.Forms.Padding(2);
            this.lblCenter.Name = "lblCenter";
            this.lblCenter.Size = new System.Drawing.Size(687, 87);
            this.lblCenter.TabIndex = 71;
            // 
            // kryptonLabel1
            // 
            this.kryptonLabel1.Location = new System.Drawing.Point(11, 65);
            this.kryptonLabel1.Margin = new System.Windows.Forms.Padding(2);
            this.kryptonLabel1.Name = "kryptonLabel1";
            this.kryptonLabel1.Size = new System.Drawing.Size(166, 20);
            this.kryptonLabel1.TabIndex = 70;
            this.kryptonLabel1.Values.Text = "Resposta do Servidor SEFAZ:";
            // 
            // uiFuncoes
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(687, 468);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.lblCenter);
            this.Controls.Add(this.lblTop);
            this.HeaderStyle = ComponentFactory.Krypton.Toolkit.HeaderStyle.Primary;
            this.Name = "uiFuncoes";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Consumir Serviços da SEFAZ";
            ((System.ComponentModel.ISupportInitialize)(this.cbEmpresas)).EndInit();
            this.lblTop.ResumeLayout(false);
            this.lblTop.PerformLayout();
            this.lblCenter.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
