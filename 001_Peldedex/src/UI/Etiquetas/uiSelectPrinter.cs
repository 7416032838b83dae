/*
 * Modal dialog for label printing that lets the user pick an installed printer and, optionally, a
 * quantity. The constructor fills the combo with the installed printers and hides the quantity
 * field when asked to. OnLoad then preselects the printer saved in the user's settings. The print
 * button requires a selection, sets OK, saves the chosen printer back to the settings and closes.
 * Callers read Impressora and Quantidade once the dialog returns.
 */
using ComponentFactory.Krypton.Toolkit;
using Peldedex.ClassesApoio;
using System;
using System.ComponentModel;
using System.Windows.Forms;


namespace Peldedex.UI.Etiquetas
{
    public class uiSelectPrinter : KryptonFormShadow
    {
        private KryptonPanel metroPanel2;
        private KryptonButton btnImprimir;
        private KryptonLabel metroLabel1;
        private KryptonLabel lblQuantidade;
        private KryptonComboBox cmbPrinter;
        private KryptonTextBox txtQtd;
        private System.ComponentModel.IContainer components = null;

        public uiSelectPrinter(bool exibeQtd)
        {
            InitializeComponent();
            // Cancel is the default, so closing the window any way other than the print button
            // reports Cancel to the caller.
            this.DialogResult = DialogResult.Cancel;
            //Recupera as impressoras instaladas e adiciona à lista
            foreach (string imp in System.Drawing.Printing.PrinterSettings.InstalledPrinters)
            {
                this.cmbPrinter.Items.Add(imp);
            }


            // With the quantity hidden, the text is fixed at "1" and the user cannot change it.
            if (!exibeQtd)
            {
                this.txtQtd.Text = "1";
                this.txtQtd.Visible = false;
                this.lblQuantidade.Visible = false;
            }
        }
        /// <summary>On Load - evento </summary> 
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The saved printer is selected after this clearing call, so the preselection is the
            // last change made to the combo.
            Peldedex.UI.Formulario.ClearControls(this, true, true);

            try
            {
                Peldedex.Objetos.ConfiguracoesUsuario conf = Peldedex.ClassesApoio.Fn.User.GetConfiguracoesUsuario();
                // Any failure while reading settings is swallowed, so the dialog still opens, just
                // with no printer preselected.
                if (conf.ImpressoraEtiqueta.Length > 0)
                    this.cmbPrinter.SelectedItem = conf.ImpressoraEtiqueta;
            }
            catch (Exception)
            {
            }

        }
        /// <summary>Retorna impressora selecionada</summary> 
        public string Impressora
        {
            get
            {
                if (this.cmbPrinter.SelectedItem == null)
                    return string.Empty;
                else
                    return this.cmbPrinter.SelectedItem.ToString();

            }
        }
        public int Quantidade
        {
            get
            {
                // A parsed 0 is replaced by 1, e.g. "5" gives 5 while "0" gives 1, so a caller
                // never receives 0.
                int qtd = Fn.CInt(this.txtQtd.Text);
                //Se não digitou nenhum valor, o padrão é 1
                if (qtd == 0) qtd = 1;
                return qtd;
            }
        }

        protected void UpdateConfigUser()
        {
            try
            {
                Peldedex.Objetos.ConfiguracoesUsuario conf = Peldedex.ClassesApoio.Fn.User.GetConfiguracoesUsuario();
                // Storing the selection here lets the next OnLoad preselect it; save errors are
                // ignored so printing goes ahead.
                conf.ImpressoraEtiqueta = Impressora;
                Peldedex.ClassesApoio.Fn.User.SalvaConfiguracoesUsuario(conf);

            }
            catch (Exception)
            {
            }
        }
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            this.cmbPrinter.Focus();
        }
        private void metroButton1_Click(object sender, EventArgs e)
        {
            // With no selection the dialog stays open and the result remains Cancel.
            if (this.cmbPrinter.SelectedItem == null)
            {
                Fn.msgBox("Necessário selecionar a impressora");
                return;
            }

            // The result is set before Close so that ShowDialog returns OK.
            this.DialogResult = DialogResult.OK;
            this.UpdateConfigUser();
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout; the print button's Click is wired to metroButton1_Click, and txtQtd
        /// accepts at most 7 characters.
        /// </summary>
        private void InitializeComponent()
        {
            this.metroPanel2 = new KryptonPanel();
            this.lblQuantidade = new KryptonLabel();
            this.btnImprimir = new KryptonButton();
            this.txtQtd = new KryptonTextBox();
            this.cmbPrinter = new KryptonComboBox();
            this.metroLabel1 = new KryptonLabel();
            ((System.ComponentModel.ISupportInitialize)(this.metroPanel2)).BeginInit();
            this.metroPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbPrinter)).BeginInit();
            this.SuspendLayout();
            // 
            // metroPanel2
            // 
            this.metroPanel2.BackColor = System.Drawing.Color.Transparent;
            this.metroPanel2.Controls.Add(this.lblQuantidade);
            this.metroPanel2.Controls.Add(this.btnImprimir);
            this.metroPanel2.Controls.Add(this.txtQtd);
            this.metroPanel2.Controls.Add(this.cmbPrinter);
            this.metroPanel2.Controls.Add(this.metroLabel1);
            this.metroPanel2.Dock = DockStyle.Fill;
            this.metroPanel2.Location = new System.Drawing.Point(0, 0);
            this.metroPanel2.Name = "metroPanel2";
            this.metroPanel2.Size = new System.Drawing.Size(362, 169);
            this.metroPanel2.TabIndex = 0;
            // 
            // lblQuantidade
            // 
            this.lblQuantidade.Location = new System.Drawing.Point(191, 79);
            this.lblQuantidade.Name = "lblQuantidade";
            this.lblQuantidade.Size = new System.Drawing.Size(77, 20);
            this.lblQuantidade.TabIndex = 12;
            this.lblQuantidade.Values.Text = "Quantidade:";
            // 
            // btnImprimir
            // 
            this.btnImprimir.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnImprimir.BackColor = System.Drawing.Color.FromArgb(23, 162, 184);
            this.btnImprimir.Font = new System.Drawing.Font("Segoe UI", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.btnImprimir.ForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnImprimir.Location = new System.Drawing.Point(254, 125);
            this.btnImprimir.Name = "btnImprimir";
            this.btnImprimir.Size = new System.Drawing.Size(92, 32);
            this.btnImprimir.TabIndex = 1;
            this.btnImprimir.Values.Text = "&Imprimir";
            this.btnImprimir.Click += new EventHandler(this.metroButton1_Click);
            // 
            // txtQtd
            // 
            this.txtQtd.Location = new System.Drawing.Point(279, 76);
            this.txtQtd.Margin = new Padding(8);
            this.txtQtd.MaxLength = 7;
            this.txtQtd.Name = "txtQtd";
            this.txtQtd.RightToLeft = RightToLeft.Yes;
            this.txtQtd.Size = new System.Drawing.Size(67, 23);
            this.txtQtd.TabIndex = 11;
            this.txtQtd.Text = "1";
            // 
            // cmbPrinter
            // 
            this.cmbPrinter.DropDownWidth = 335;
            this.cmbPrinter.FormattingEnabled = true;
            this.cmbPrinter.Location = new System.Drawing.Point(11, 33);
            this.cmbPrinter.MaxDropDownItems = 15;
            this.cmbPrinter.Name = "cmbPrinter";
            this.cmbPrinter.Size = new System.Drawing.Size(335, 21);
            this.cmbPrinter.TabIndex = 1;
            // 
            // metroLabel1
            // 
            this.metroLabel1.Location = new System.Drawing.Point(11, 11);
            this.metroLabel1.Name = "metroLabel1";
            this.metroLabel1.Size = new System.Drawing.Size(138, 20);
            this.metroLabel1.TabIndex = 6;
            this.metroLabel1.Values.Text = "Selecione a Impressora:";
            // 
            // uiSelectPrinter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(362, 169);
            this.Controls.Add(this.metroPanel2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "uiSelectPrinter";
            this.ShowIcon = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Impressão de Etiquetas";
            ((System.ComponentModel.ISupportInitialize)(this.metroPanel2)).EndInit();
            this.metroPanel2.ResumeLayout(false);
            this.metroPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbPrinter)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
