/*
 * Dialog where the user picks a state, after which its municipalities are fetched from the server.
 * The result stays Cancel unless Confirmar finds both a state and a municipality chosen; the
 * caller reads them with GetUF and GetMunicipio after OK.
 */
using System;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Peldedex.ClassesApoio;
using Peldedex.Servicos;

namespace Peldedex.UI.Fiscal.MDFe
{
    /// <summary>
    /// Escolha da UF e do município (a lista vem do servidor, serviço ListaMunicipios).
    /// getId é o código IBGE de cada um.
    /// </summary>
    public partial class uiSelecionaMunicipio : KryptonFormShadow
    {
        public uiSelecionaMunicipio()
        {
            InitializeComponent();
            DialogResult = DialogResult.Cancel;
            Fn.SetDataSource(cmbUF, Fn.ListaUFs());
            cmbUF.SelectedIndex = -1;
            // Subscribing only after the state list is filled and cleared keeps those two steps
            // from calling the server.
            cmbUF.SelectedIndexChanged += cmbUF_SelectedIndexChanged;
        }

        public DropValue GetMunicipio() { return cmbMunicipio.SelectedItem as DropValue; }

        public DropValue GetUF() { return cmbUF.SelectedItem as DropValue; }

        private void cmbUF_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (GetUF() == null) return;
            Fn.Hourglass(true);
            var servico = new ObterMunicipios(GetUF().getName);
            var lista = servico.ListaMunicipios();
            Fn.Hourglass(false);
            // The returned list is bound even when the service reports an error; the message is
            // shown afterwards.
            Fn.SetDataSource(cmbMunicipio, lista);
            if (servico.Erro.Length > 0) Fn.msgBox(servico.Erro);
        }

        private void btnConfirmar_Click(object sender, EventArgs e)
        {
            if (GetUF() == null || GetMunicipio() == null)
            {
                Fn.msgBox("Selecione a UF e o Município!");
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
