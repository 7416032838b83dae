/*
 * Shows a dialog for one electronic invoice (NFe) event and returns its data in an
 * NFeEventosConfig. The event type comes from a fixed combo list, and the other fields are the
 * access key, a sequence number, a justification and an authorization protocol. The code-taking
 * constructor can preselect an event, and OnLoad then binds the list and adds digit-only key
 * filters. The OK button rebuilds Config from the controls and closes with OK only when Valida()
 * returns no text. Callers should read Config after ShowDialog reports OK.
 */
using Peldedex.ClassesApoio;
using static Peldedex.Servicos.EventosNFe;
using ComponentFactory.Krypton.Toolkit;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Peldedex.UI.Fiscal.NFe {
    public class uiEventosNFe : KryptonFormShadow {

        private KryptonButton metroButton2;
        private KryptonButton metroButton1;
        public KryptonComboBox cmbEvento;
        private KryptonLabel metroLabel1;
        private KryptonLabel lblAutorizacao;
        public KryptonTextBox txtNroProtocolo;
        private KryptonLabel metroLabel4;
        public KryptonTextBox txtChaveNFe;
        private KryptonLabel lblNroFinal;
        public KryptonTextBox txtNroSeq;
        public KryptonTextBox txtJustificativa;
        private KryptonLabel metroLabel5;

        /// <summary>
        /// Empty unless the constructor's code matched an entry from GetEventos. OnLoad uses it to
        /// decide whether to clear the controls and which combo item to select.
        /// </summary>
        private string currentEventoID = string.Empty;
        private System.ComponentModel.IContainer components = null;

        public uiEventosNFe() {
            this.InitializeComponent();
            // Any close other than a successful OK reports Cancel, including the window's close
            // box.
            this.DialogResult = DialogResult.Cancel;
            this.Config = new NFeEventosConfig();
        }

        /// <summary>
        /// Contrutor para correção de cancelamento do evento informado
        /// </summary>
        /// <param name="codigoEvento">Código do Evento Pré-Selecionado: Cancelamento: 110111, CCe: 110110</param>
        public uiEventosNFe(string codigoEvento) {
            this.InitializeComponent();
            this.DialogResult = DialogResult.Cancel;
            this.Config = new NFeEventosConfig();

            this.currentEventoID = string.Empty;
            if (string.IsNullOrEmpty(codigoEvento))
                codigoEvento = string.Empty;

            // Only listed codes are kept. For example, "110111" is kept, while "999" leaves
            // currentEventoID empty, so the form opens on the first item.
            foreach (DropValue C in this.GetEventos()) {
                if (C.getId.Equals(codigoEvento))
                    this.currentEventoID = codigoEvento;
            }
            // Sets the protocol field's visibility for the preselected code before the form is
            // shown.
            if (this.currentEventoID.CInt() != 0)
                this.SelecionaEvento(this.currentEventoID.CInt());

        }


        public NFeEventosConfig Config { get; set; }

        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);

            // Controls are cleared only when nothing was preselected.
            if (string.IsNullOrEmpty(this.currentEventoID))
                Formulario.ClearControls(this, true, true);

            // GetEventos builds a new list on each call, so this binding and the constructor's
            // check use identical codes.
            this.cmbEvento.SetDataSource(this.GetEventos());
            if (string.IsNullOrEmpty(this.currentEventoID))
                this.cmbEvento.SelectedIndex = 0;
            else
                this.cmbEvento.SelectedValue = this.currentEventoID;

            this.cmbEvento.Sorted = false;
            this.txtNroSeq.KeyPress += Controles.OnlyDigits;
            this.txtNroSeq.KeyPress += Controles.OnlyDigits;
            this.txtNroProtocolo.KeyPress += Controles.OnlyDigits;
            this.txtChaveNFe.KeyPress += Controles.OnlyDigits;
        }

        protected override void OnShown(EventArgs e) {
            base.OnShown(e);
            this.cmbEvento.Focus();
        }

        private void metroButton1_Click(object sender, EventArgs e) {
            // Each OK press replaces Config with a fresh object. A non-empty Valida() text is
            // shown to the user and keeps the dialog open.
            this.Config = this.GetResponse();
            if (this.Config.Valida().Length > 0) {
                Fn.msgBox(this.Config.Valida());
                return;
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private NFeEventosConfig GetResponse() {
            this.Config = new NFeEventosConfig();
            this.Config.Evento = Fn.SetTexto(this.cmbEvento.SelectedValue);
            this.Config.Chave = this.txtChaveNFe.Text;
            this.Config.DescricaoEvento = this.cmbEvento.Text;
            // Reads the digit-only sequence box, which starts at "1" in the designer.
            this.Config.Sequencia = this.txtNroSeq.Text.CInt();
            this.Config.Motivo = Fn.AjustaTextos(Fn.SetTexto(this.txtJustificativa.Text), 1000);
            this.Config.Motivo = this.Config.Motivo.Trim();
            // The protocol text is read even when SelecionaEvento has hidden that box.
            this.Config.NrProtocolo = this.txtNroProtocolo.Text;
            this.Config.SetNullables();
            return this.Config;
        }

        private List<DropValue> GetEventos() {
            List<DropValue> source = new List<DropValue>();
            source.Add(new DropValue("Carta de Correção Eletrônica (CCe)", "110110"));
            source.Add(new DropValue("Cancelamento da NFe", "110111"));
            source.Add(new DropValue("Manifesto - Confirmacao da Operacao", "210200"));
            source.Add(new DropValue("Manifesto - Ciencia da Operacao", "210210"));
            source.Add(new DropValue("Manifesto = Desconhecimento da Operacao", "210220"));
            source.Add(new DropValue("Manifesto - Operacao nao Realizada", "210240"));
            return source;
        }

        private void metroButton2_Click(object sender, EventArgs e) {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        /// <summary>
        /// Any code other than Cancelamento hides the protocol box. This includes 0 from an empty
        /// or non-numeric value.
        /// </summary>
        private void SelecionaEvento(int codigo) {

            // Only cancellation needs the authorization protocol.
            if (codigo == (int)global::NFe.ConvertTxt.tpEventos.Cancelamento) {
                this.txtNroProtocolo.Visible = true;
                this.lblAutorizacao.Visible = true;
            } else {
                this.txtNroProtocolo.Visible = false;
                this.lblAutorizacao.Visible = false;
            }
        }
        private void cmbEvento_SelectedIndexChanged(object sender, EventArgs e) {
            int local;
            // Runs on every selection change, including the one caused by OnLoad's data binding.
            // This keeps the protocol box in step with the chosen event.
            local = this.cmbEvento.SelectedValue.CInt();
            this.SelecionaEvento(local);
        }

        protected override void Dispose(bool disposing) {
            if (disposing && this.components != null) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout that sets the input limits: key 44, sequence 7, protocol 30,
        /// justification 500 characters. It also wires the combo and both buttons to their
        /// handlers.
        /// </summary>
        private void InitializeComponent() {
            this.metroLabel5 = new KryptonLabel();
            this.txtJustificativa = new KryptonTextBox();
            this.lblNroFinal = new KryptonLabel();
            this.txtNroSeq = new KryptonTextBox();
            this.metroLabel4 = new KryptonLabel();
            this.txtChaveNFe = new KryptonTextBox();
            this.lblAutorizacao = new KryptonLabel();
            this.cmbEvento = new KryptonComboBox();
            this.metroLabel1 = new KryptonLabel();
            this.txtNroProtocolo = new KryptonTextBox();
            this.metroButton2 = new KryptonButton();
            this.metroButton1 = new KryptonButton();
            ((System.ComponentModel.ISupportInitialize)(this.cmbEvento)).BeginInit();
            this.SuspendLayout();
            // 
            // metroLabel5
            // 
            this.metroLabel5.Location = new Point(12, 179);
            this.metroLabel5.Name = "metroLabel5";
            this.metroLabel5.Size = new Size(75, 20);
            this.metroLabel5.TabIndex = 16;
            this.metroLabel5.Values.Text = "Justificativa:";
            // 
            // txtJustificativa
            // 
            this.txtJustificativa.Location = new Point(12, 207);
            this.txtJustificativa.Margin = new Padding(8, 8, 8, 8);
            this.txtJustificativa.MaxLength = 500;
            this.txtJustificativa.Multiline = true;
            this.txtJustificativa.Name = "txtJustificativa";
            this.txtJustificativa.RightToLeft = RightToLeft.No;
            this.txtJustificativa.ScrollBars = ScrollBars.Vertical;
            this.txtJustificativa.Size = new Size(352, 92);
            this.txtJustificativa.TabIndex = 5;
            // 
            // lblNroFinal
            // 
            this.lblNroFinal.Location = new Point(12, 119);
            this.lblNroFinal.Name = "lblNroFinal";
            this.lblNroFinal.Size = new Size(53, 20);
            this.lblNroFinal.TabIndex = 14;
            this.lblNroFinal.Values.Text = "Nr. Seq:";
            // 
            // txtNroSeq
            // 
            this.txtNroSeq.Location = new Point(12, 142);
            this.txtNroSeq.Margin = new Padding(8, 8, 8, 8);
            this.txtNroSeq.MaxLength = 7;
            this.txtNroSeq.Name = "txtNroSeq";
            this.txtNroSeq.RightToLeft = RightToLeft.Yes;
            this.txtNroSeq.Size = new Size(92, 23);
            this.txtNroSeq.TabIndex = 3;
            this.txtNroSeq.Text = "1";
            // 
            // metroLabel4
            // 
            this.metroLabel4.Location = new Point(12, 65);
            this.metroLabel4.Name = "metroLabel4";
            this.metroLabel4.Size = new Size(89, 20);
            this.metroLabel4.TabIndex = 12;
            this.metroLabel4.Values.Text = "Chave da NFe:";
            // 
            // txtChaveNFe
            // 
            this.txtChaveNFe.Location = new Point(12, 88);
            this.txtChaveNFe.Margin = new Padding(8, 8, 8, 8);
            this.txtChaveNFe.MaxLength = 44;
            this.txtChaveNFe.Name = "txtChaveNFe";
            this.txtChaveNFe.RightToLeft = RightToLeft.No;
            this.txtChaveNFe.Size = new Size(352, 23);
            this.txtChaveNFe.TabIndex = 2;
            // 
            // lblAutorizacao
            // 
            this.lblAutorizacao.Location = new Point(113, 119);
            this.lblAutorizacao.Name = "lblAutorizacao";
            this.lblAutorizacao.Size = new Size(98, 20);
            this.lblAutorizacao.TabIndex = 10;
            this.lblAutorizacao.Values.Text = "Nr. Autorização:";
            // 
            // cmbEvento
            // 
            this.cmbEvento.DropDownWidth = 352;
            this.cmbEvento.FormattingEnabled = true;
            this.cmbEvento.Location = new Point(12, 34);
            this.cmbEvento.MaxDropDownItems = 15;
            this.cmbEvento.Name = "cmbEvento";
            this.cmbEvento.Size = new Size(352, 21);
            this.cmbEvento.TabIndex = 1;
            this.cmbEvento.SelectedIndexChanged += new EventHandler(this.cmbEvento_SelectedIndexChanged);
            // 
            // metroLabel1
            // 
            this.metroLabel1.Location = new Point(12, 12);
            this.metroLabel1.Name = "metroLabel1";
            this.metroLabel1.Size = new Size(50, 20);
            this.metroLabel1.TabIndex = 6;
            this.metroLabel1.Values.Text = "Evento:";
            // 
            // txtNroProtocolo
            // 
            this.txtNroProtocolo.Location = new Point(113, 142);
            this.txtNroProtocolo.Margin = new Padding(8, 8, 8, 8);
            this.txtNroProtocolo.MaxLength = 30;
            this.txtNroProtocolo.Name = "txtNroProtocolo";
            this.txtNroProtocolo.RightToLeft = RightToLeft.No;
            this.txtNroProtocolo.Size = new Size(250, 23);
            this.txtNroProtocolo.TabIndex = 4;
            // 
            // metroButton2
            // 
            this.metroButton2.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.metroButton2.BackColor = Color.FromArgb(108, 117, 125);
            this.metroButton2.Font = new Font("Segoe UI", 16F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.metroButton2.ForeColor = Color.FromArgb(255, 255, 255);
            this.metroButton2.Location = new Point(284, 319);
            this.metroButton2.Name = "metroButton2";
            this.metroButton2.Size = new Size(80, 32);
            this.metroButton2.TabIndex = 2;
            this.metroButton2.Values.Text = "&Cancelar";
            this.metroButton2.Click += new EventHandler(this.metroButton2_Click);
            // 
            // metroButton1
            // 
            this.metroButton1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.metroButton1.BackColor = Color.FromArgb(23, 162, 184);
            this.metroButton1.Font = new Font("Segoe UI", 16F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.metroButton1.ForeColor = Color.FromArgb(255, 255, 255);
            this.metroButton1.Location = new Point(198, 319);
            this.metroButton1.Name = "metroButton1";
            this.metroButton1.Size = new Size(80, 32);
            this.metroButton1.TabIndex = 1;
            this.metroButton1.Values.Text = "&Ok";
            this.metroButton1.Click += new EventHandler(this.metroButton1_Click);
            // 
            // uiEventosNFe
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(378, 363);
            this.Controls.Add(this.metroLabel5);
            this.Controls.Add(this.txtJustificativa);
            this.Controls.Add(this.metroButton2);
            this.Controls.Add(this.lblNroFinal);
            this.Controls.Add(this.metroButton1);
            this.Controls.Add(this.txtNroSeq);
            this.Controls.Add(this.metroLabel1);
            this.Controls.Add(this.metroLabel4);
            this.Controls.Add(this.txtNroProtocolo);
            this.Controls.Add(this.txtChaveNFe);
            this.Controls.Add(this.cmbEvento);
            this.Controls.Add(this.lblAutorizacao);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "uiEventosNFe";
            this.ShowIcon = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Eventos NFe SEFAZ";
            ((System.ComponentModel.ISupportInitialize)(this.cmbEvento)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
