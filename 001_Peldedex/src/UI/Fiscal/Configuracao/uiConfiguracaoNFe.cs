/*
 * Edits the local transmission parameters. OnLoad copies Config into the combos and text boxes,
 * and Salvar copies them back and calls SalvaDados, closing with OK only when that succeeds. Each
 * combo's first entry, "Parâmetro do Sistema", carries an empty value (or -1 for the protocol), so
 * choosing it stores an empty setting.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Peldedex.Business.NFe;
using Peldedex.ClassesApoio;

namespace Peldedex.UI.Fiscal.Configuracao
{
    /// <summary>
    /// Parâmetros locais da transmissão (XMLConfig). "Parâmetro do Sistema" (vazio) faz a
    /// transmissão usar o parâmetro do usuário.
    /// </summary>
    public partial class uiConfiguracaoNFe : KryptonFormShadow
    {
        private const string Sistema = "Parâmetro do Sistema";

        public uiConfiguracaoNFe()
        {
            InitializeComponent();
            // Any close that does not go through a successful save reports Cancel.
            DialogResult = DialogResult.Cancel;
            // Callers can replace Config before showing the form, since it is read only in OnLoad.
            Config = new XMLConfig(true);
            Fn.SetDataSource(cmbAmbiente, new List<DropValue> { new DropValue(Sistema, ""), new DropValue("1 - Produção", "1"), new DropValue("2 - Homologação", "2") });
            Fn.SetDataSource(cmbVersao, new List<DropValue> { new DropValue(Sistema, ""), new DropValue("4.00", "4.00") });
            var ufs = NFeAux.UnidadesFederativas;
            // The system entry is placed first, ahead of the states.
            ufs.Insert(0, new DropValue(Sistema, ""));
            Fn.SetDataSource(cmbUnidFederativa, ufs);
            Fn.SetDataSource(cmbProtocolo, new List<DropValue> { new DropValue(Sistema, -1), new DropValue("Original", 0), new DropValue("Provisório de SCAN", 1) });
            // Only digits are accepted, and MaxLength 3 caps the wait at 999 seconds.
            txtTimeout.KeyPress += Controles.OnlyDigits;
        }

        public XMLConfig Config { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            cmbAmbiente.SelectedValue = Fn.SetTexto(Config.AMBIENTE);
            cmbVersao.SelectedValue = Fn.SetTexto(Config.NFE_VERSAO);
            cmbUnidFederativa.SelectedValue = Fn.SetTexto(Config.UNID_FEDERATIVA);
            cmbProtocolo.SelectedValue = Config.PROTOCOLO_SEGURANCA_NFE.ToString();
            // A stored 0 shows as an empty box.
            txtTimeout.Text = Config.TIMEOUT == 0 ? string.Empty : Config.TIMEOUT.ToString();
            txtGMT.Text = Fn.SetTexto(Config.GMT);
        }

        private void btnSalvar_Click(object sender, EventArgs e)
        {
            Config.AMBIENTE = Fn.SetTexto(cmbAmbiente.SelectedValue);
            Config.NFE_VERSAO = Fn.SetTexto(cmbVersao.SelectedValue);
            Config.UNID_FEDERATIVA = Fn.SetTexto(cmbUnidFederativa.SelectedValue);
            Config.PROTOCOLO_SEGURANCA_NFE = Fn.CInt(cmbProtocolo.SelectedValue);
            Config.TIMEOUT = Fn.CInt(txtTimeout.Text);
            Config.GMT = txtGMT.Text.Trim();
            try
            {
                Config.SalvaDados();
            }
            catch (Exception ex)
            {
                Fn.msgBox("Falha ao Salvar os Parâmetros: " + ex.Message);
                // On failure the form stays open and DialogResult stays Cancel.
                return;
            }
            Fn.msgBox("Dados Salvos com Sucesso!", "Parâmetros Transmissão", false);
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
