using System;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Peldedex.ClassesApoio;

namespace Peldedex.UI
{
    /// <summary>
    /// Pede um período (data inicial e final, sem hora); Aceitar devolve OK.
    /// </summary>
    public partial class uiGetPeriodo : KryptonFormShadow
    {
        /// <summary>Todos os chamadores passam false; o código não mostra outro uso do parâmetro.</summary>
        public uiGetPeriodo(bool reservado)
        {
            InitializeComponent();
            DialogResult = DialogResult.Cancel;
            dtInicio.Value = DateTime.Today.AddDays(1 - DateTime.Today.Day);
            dtFinal.Value = DateTime.Today;
        }

        public DateTime DataInicio { get { return dtInicio.Value.Date; } }

        public DateTime DataFinal { get { return dtFinal.Value.Date; } }

        private void btnAceitar_Click(object sender, EventArgs e)
        {
            if (DataFinal < DataInicio)
            {
                Fn.msgBox("A Data Final deve ser maior ou igual à Data Inicial!");
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
