/*
 * Modal dialog that gathers the parameters for voiding a range of fiscal document numbers and
 * hands them back through the Config property. OnLoad fills the model and year lists, sets the
 * series default and limits the number boxes to digits. The Ok button builds a new
 * NFeInutilizarConfig with GetResponse and runs its Valida check. If Valida returns any text, that
 * text is shown and the dialog stays open. Otherwise the dialog closes with DialogResult.OK, and
 * the caller should read Config only in that case.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Peldedex.ClassesApoio;
using static Peldedex.Servicos.InutilizarNumeracao;
using ComponentFactory.Krypton.Toolkit;

namespace Peldedex.UI.Fiscal
{
    public class FormInutilizar : ComponentFactory.Krypton.Toolkit.KryptonFormShadow
    {
        private KryptonButton metroButton2;
        private KryptonButton metroButton1;
        public KryptonComboBox cmbModelo;
        private KryptonLabel metroLabel1;
        public KryptonComboBox cmbAno;
        private KryptonLabel metroLabel2;
        private KryptonLabel metroLabel3;
        public KryptonTextBox txtNroSerie;
        public KryptonCheckBox chqFaixa;
        private KryptonLabel metroLabel4;
        public KryptonTextBox txtNrInicial;
        private KryptonLabel lblNroFinal;
        public KryptonTextBox txtNrFinal;
        public KryptonTextBox txtJustificativa;
        private KryptonLabel metroLabel5;
        private System.ComponentModel.IContainer components = null;

        public FormInutilizar()
        {
            InitializeComponent();
            // Starting at Cancel means that any way of closing other than a successful Ok is
            // reported to the caller as Cancel.
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Config = new NFeInutilizarConfig();
        }
        public NFeInutilizarConfig Config { get; set; }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            Formulario.ClearControls(this, true, true);
            Fn.SetDataSource(cmbModelo, GetTipoDocumento());
            // Index 0 selects the first item of each list: model 55 and the current year.
            cmbModelo.SelectedIndex = 0;
            cmbModelo.Sorted = false;
            Fn.SetDataSource(cmbAno, GetListaAnos());
            cmbAno.SelectedIndex = 0;
            cmbAno.Sorted = false;
            // Single-number mode is the default. GetResponse then copies NroInicial into NroFinal,
            // so the hidden final box is ignored.
            lblNroFinal.Visible = false; 
            txtNrFinal.Visible = false; 
            txtNrInicial.KeyPress += new KeyPressEventHandler(Controles.OnlyDigits);
            txtNrFinal.KeyPress += new KeyPressEventHandler(Controles.OnlyDigits);
            txtNroSerie.KeyPress += new KeyPressEventHandler(Controles.OnlyDigits);
            txtNroSerie.Text = "1";
        }
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            cmbModelo.Focus();
        }
        private void metroButton1_Click(object sender, EventArgs e)
        {
            // Valida returns a message string. An empty string means the configuration is
            // accepted.
            Config = GetResponse();
            if (Config.Valida().Length > 0)
            {
                Fn.msgBox(Config.Valida());
            }
            else
            {
                DialogResult = System.Windows.Forms.DialogResult.OK;
                Close();
            }
        }
        /// <summary>
        /// Replaces Config with a fresh instance on every call, so nothing from an earlier attempt
        /// carries over. A series of 0 falls back to 1. NroFinal equals NroInicial when the range
        /// box is unchecked, or when the final number reads as 0. For example, start 150 with the
        /// box unchecked and the final box at 900 gives the range 150 to 150.
        /// </summary>
        private NFeInutilizarConfig GetResponse()
        {
            Config = new NFeInutilizarConfig();
            Config.Modelo = Fn.SetTexto(cmbModelo.SelectedValue);
            Config.Ano = Fn.CInt(cmbAno.SelectedValue);
            Config.Serie = Fn.CInt(txtNroSerie.Text);
            if(Config.Serie == 0)
                Config.Serie = 1;
            Config.NroInicial = Fn.CInt(txtNrInicial.Text);
            Config.NroFinal = Fn.CInt(txtNrFinal.Text);
            if(!chqFaixa.Checked) 
                Config.NroFinal = Config.NroInicial;
            if(Config.NroFinal == 0) 
                Config.NroFinal = Config.NroInicial;
            Config.Motivo = Fn.AjustaTextos(Fn.SetTexto(txtJustificativa.Text), 1000);
            Config.Motivo = Config.Motivo.Trim();
            return Config;
        }
        private List<DropValue> GetTipoDocumento()
        {
            List<DropValue> lista = new List<DropValue>();
            lista.Add(new DropValue("55 - NFe", "55"));
            lista.Add(new DropValue("65 - NFCe", "65"));
            return lista;
        }
        private List<DropValue> GetListaAnos()
        {
            // Builds four years, the current one first and then the three before it, in descending
            // order.
            int ano = DateTime.Now.Year; 
            List<int> anos = new List<int>();
            anos.Add(ano);
            ano--; 
            anos.Add(ano);
            ano--;
            anos.Add(ano);
            ano--;
            anos.Add(ano);
            ano--;

            List<DropValue> list = new List<DropValue>();
            foreach (var item in anos)
                list.Add(new DropValue(item.ToString(), item.ToString()));

            return list;
        }
        /// <summary>
        /// Shows the final-number label and box only while the range check box is checked. This
        /// matches GetResponse, which reads txtNrFinal only in that state.
        /// </summary>
        private void chqFaixa_CheckedChanged(object sender, EventArgs e)
        {
            if(chqFaixa.Checked)
            {
                lblNroFinal.Visible = true; 
                txtNrFinal.Visible = true; 
            }
            else
            {
                 lblNroFinal.Visible = false; 
                txtNrFinal.Visible = false; 
            }
        }
        /// <summary>
        /// Sets Cancel explicitly before closing, so Cancel is reported even if a failed Ok attempt
        /// ran before it.
        /// </summary>
        private void metroButton2_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            metroLabel5 = new KryptonLabel();
            txtJustificativa = new KryptonTextBox();
            lblNroFinal = new KryptonLabel();
            txtNrFinal = new KryptonTextBox();
            metroLabel4 = new KryptonLabel();
            txtNrInicial = new KryptonTextBox();
            chqFaixa = new KryptonCheckBox();
            metroLabel3 = new KryptonLabel();
            cmbAno = new KryptonComboBox();
            metroLabel2 = new KryptonLabel();
            cmbModelo = new KryptonComboBox();
            metroLabel1 = new KryptonLabel();
            txtNroSerie = new KryptonTextBox();
            metroButton2 = new KryptonButton();
            metroButton1 = new KryptonButton();
            ((System.ComponentModel.ISupportInitialize)cmbAno).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cmbModelo).BeginInit();
            SuspendLayout();
            // 
            // metroLabel5
            // 
            metroLabel5.Location = new Point(12, 122);
            metroLabel5.Name = "metroLabel5";
            metroLabel5.Size = new Size(75, 20);
            metroLabel5.TabIndex = 16;
            metroLabel5.Values.Text = "Justificativa:";
            // 
            // txtJustificativa
            // 
            txtJustificativa.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            txtJustificativa.Location = new Point(12, 143);
            txtJustificativa.Margin = new Padding(8);
            txtJustificativa.MaxLength = 500;
            txtJustificativa.Multiline = true;
            txtJustificativa.Name = "txtJustificativa";
            txtJustificativa.RightToLeft = RightToLeft.No;
            txtJustificativa.ScrollBars = ScrollBars.Vertical;
            txtJustificativa.Size = new Size(352, 109);
            txtJustificativa.TabIndex = 15;
            // 
            // lblNroFinal
            // 
            lblNroFinal.Location = new Point(94, 65);
            lblNroFinal.Name = "lblNroFinal";
            lblNroFinal.Size = new Size(55, 20);
            lblNroFinal.TabIndex = 14;
            lblNroFinal.Values.Text = "Nr. Final";
            // 
            // txtNrFinal
            // 
            txtNrFinal.Location = new Point(94, 88);
            txtNrFinal.Margin = new Padding(8);
            txtNrFinal.MaxLength = 7;
            txtNrFinal.Name = "txtNrFinal";
            txtNrFinal.RightToLeft = RightToLeft.Yes;
            txtNrFinal.Size = new Size(67, 23);
            txtNrFinal.TabIndex = 13;
            txtNrFinal.Text = "1";
            // 
            // metroLabel4
            // 
            metroLabel4.Location = new Point(12, 65);
            metroLabel4.Name = "metroLabel4";
            metroLabel4.Size = new Size(61, 20);
            metroLabel4.TabIndex = 12;
            metroLabel4.Values.Text = "Nr. Inicial";
            // 
            // txtNrInicial
            // 
            txtNrInicial.Location = new Point(12, 88);
            txtNrInicial.Margin = new Padding(8);
            txtNrInicial.MaxLength = 7;
            txtNrInicial.Name = "txtNrInicial";
            txtNrInicial.RightToLeft = RightToLeft.Yes;
            txtNrInicial.Size = new Size(67, 23);
            txtNrInicial.TabIndex = 11;
            txtNrInicial.Text = "1";
            // 
            // chqFaixa
            // 
            chqFaixa.Location = new Point(172, 88);
            chqFaixa.Name = "chqFaixa";
            chqFaixa.Size = new Size(185, 20);
            chqFaixa.TabIndex = 4;
            chqFaixa.TabStop = false;
            chqFaixa.Values.Text = "Informar Faixa de Numeração";
            chqFaixa.CheckedChanged += new EventHandler(chqFaixa_CheckedChanged);
            // 
            // metroLabel3
            // 
            metroLabel3.Location = new Point(227, 12);
            metroLabel3.Name = "metroLabel3";
            metroLabel3.Size = new Size(40, 20);
            metroLabel3.TabIndex = 10;
            metroLabel3.Values.Text = "Série:";
            // 
            // cmbAno
            // 
            cmbAno.DropDownWidth = 101;
            cmbAno.FormattingEnabled = true;
            cmbAno.Location = new Point(119, 34);
            cmbAno.MaxDropDownItems = 15;
            cmbAno.Name = "cmbAno";
            cmbAno.Size = new Size(101, 21);
            cmbAno.TabIndex = 2;
            // 
            // metroLabel2
            // 
            metroLabel2.Location = new Point(119, 12);
            metroLabel2.Name = "metroLabel2";
            metroLabel2.Size = new Size(35, 20);
            metroLabel2.TabIndex = 8;
            metroLabel2.Values.Text = "Ano:";
            // 
            // cmbModelo
            // 
            cmbModelo.DropDownWidth = 101;
            cmbModelo.FormattingEnabled = true;
            cmbModelo.Location = new Point(12, 34);
            cmbModelo.MaxDropDownItems = 15;
            cmbModelo.Name = "cmbModelo";
            cmbModelo.Size = new Size(101, 21);
            cmbModelo.TabIndex = 1;
            // 
            // metroLabel1
            // 
            metroLabel1.Location = new Point(12, 12);
            metroLabel1.Name = "metroLabel1";
            metroLabel1.Size = new Size(55, 20);
            metroLabel1.TabIndex = 6;
            metroLabel1.Values.Text = "Modelo:";
            // 
            // txtNroSerie
            // 
            txtNroSerie.Location = new Point(227, 34);
            txtNroSerie.Margin = new Padding(8);
            txtNroSerie.MaxLength = 7;
            txtNroSerie.Name = "txtNroSerie";
            txtNroSerie.RightToLeft = RightToLeft.Yes;
            txtNroSerie.Size = new Size(67, 23);
            txtNroSerie.TabIndex = 3;
            txtNroSerie.Text = "1";
            // 
            // metroButton2
            // 
            metroButton2.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            metroButton2.BackColor = Color.FromArgb(108, 117, 125);
            metroButton2.Font = new Font("Segoe UI", 16F, FontStyle.Regular, GraphicsUnit.Pixel);
            metroButton2.ForeColor = Color.FromArgb(255, 255, 255);
            metroButton2.Location = new Point(284, 273);
            metroButton2.Name = "metroButton2";
            metroButton2.Size = new Size(80, 32);
            metroButton2.TabIndex = 2;
            metroButton2.Values.Text = "&Cancelar";
            metroButton2.Click += new EventHandler(metroButton2_Click);
            // 
            // metroButton1
            // 
            metroButton1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            metroButton1.BackColor = Color.FromArgb(23, 162, 184);
            metroButton1.Font = new Font("Segoe UI", 16F, FontStyle.Regular, GraphicsUnit.Pixel);
            metroButton1.ForeColor = Color.FromArgb(255, 255, 255);
            metroButton1.Location = new Point(198, 273);
            metroButton1.Name = "metroButton1";
            metroButton1.Size = new Size(80, 32);
            metroButton1.TabIndex = 1;
            metroButton1.Values.Text = "&Ok";
            metroButton1.Click += new EventHandler(metroButton1_Click);
            // 
            // FormInutilizar
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(377, 317);
            Controls.Add(metroButton2);
            Controls.Add(lblNroFinal);
            Controls.Add(metroLabel5);
            Controls.Add(txtNrFinal);
            Controls.Add(metroButton1);
            Controls.Add(metroLabel4);
            Controls.Add(txtJustificativa);
            Controls.Add(txtNrInicial);
            Controls.Add(chqFaixa);
            Controls.Add(metroLabel3);
            Controls.Add(metroLabel2);
            Controls.Add(cmbAno);
            Controls.Add(txtNroSerie);
            Controls.Add(metroLabel1);
            Controls.Add(cmbModelo);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormInutilizar";
            ShowIcon = false;
            SizeGripStyle = SizeGripStyle.Hide;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Inutilizar Numeração";
            ((System.ComponentModel.ISupportInitialize)cmbAno).EndInit();
            ((System.ComponentModel.ISupportInitialize)cmbModelo).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
