/*
 * Runs an email-compose dialog: it keeps an in-memory list of attachments, shows that list in
 * GridAnexos, checks the sender, recipient and subject fields and hands everything to an
 * EnviaEmail object to send. Each attachment's Indice always matches its position in Anexos,
 * because grid clicks use that number to index the list. After any add or remove, LoadAnexos
 * rebinds the grid so it shows the current list. The dialog returns OK only after a successful
 * send, and Cancel otherwise.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Peldedex.ClassesApoio;

namespace Peldedex.Formularios
{
    public partial class uiSendEmail
    {
        /// <summary>
        /// One attachment row; the grid binds Indice to a hidden column and NomeArquivo to the
        /// visible name column, while CaminhoArquivo is the full path used to open and send the
        /// file.
        /// </summary>
        public class AnexosEmail
        {
            public int Indice { get; set; }
            public string NomeArquivo { get; set; }
            public string CaminhoArquivo { get; set; }
        }

        public System.Collections.Generic.List<AnexosEmail> Anexos = new System.Collections.Generic.List<AnexosEmail>();
        public string CopiaOculta { get; set; }

        public uiSendEmail()
        {
            InitializeComponent();
            CopiaOculta = String.Empty;
            this.ActiveControl = txtDE;
            // Cancel is the default result, so closing the form without a successful send reports
            // Cancel to the caller.
            this.DialogResult = DialogResult.Cancel;
            EmailConfig = new EnviaEmail();
        }


        private void uiSendEmail_Load(object sender, System.EventArgs e)
        {
            // Binding happens here, so attachments added with AdicionaAnexo before the form is
            // shown appear when it opens.
            LoadAnexos();
            this.ActiveControl.Focus();

        }

        public void AdicionaAnexo(FileInfo arquivo)
        {
            // CopyToLocal returns either the path of the local copy or a message containing
            // "erro:" in any letter case, which is shown to the user; no attachment is added in
            // that case.
            string msg = Fn.CopyToLocal(arquivo.FullName);
            if (msg.ToLower().Contains("erro:"))
            {
                Fn.msgBox(msg);
                return;
            }

            arquivo = new FileInfo(msg);
            AnexosEmail NovoAnexo = new AnexosEmail();
            NovoAnexo.NomeArquivo = arquivo.Name;
            NovoAnexo.CaminhoArquivo = arquivo.FullName;
            Anexos.Add(NovoAnexo);
            ReindexaLista();
        }

        public void RemoveAnexo(int indice)
        {
            // The position is taken from the Indice column, which equals the list position only
            // while the list stays renumbered.
            Anexos.RemoveAt(indice);

            //Refaz o Indice dos Itens
            ReindexaLista();
        }

        private void ReindexaLista()
        {
            try
            {
                // Renumbers every attachment by its position; for example, removing the middle one
                // of three (0, 1, 2) leaves two renumbered 0 and 1.
                int Indice = 0;
                foreach (AnexosEmail AnexoEmail in Anexos)
                {
                    AnexoEmail.Indice = Indice;
                    Indice += 1;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void LoadAnexos()
        {
            ReindexaLista();
            var tab = new BindingSource();
            // Columns are not generated, so only the designer columns show, matched to properties
            // through their DataPropertyName.
            GridAnexos.AutoGenerateColumns = false;
            // The grid is cleared before the same list is bound again in a new BindingSource, so
            // its rows are rebuilt from the list's current contents.
            GridAnexos.DataSource = null;
            tab.DataSource = Anexos;
            GridAnexos.DataSource = tab;
        }

        private void GridAnexos_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // A RowIndex of -1 is the header row, which has no attachment behind it.
            if (e.ColumnIndex > -1 & e.RowIndex > -1)
            {
                int Indice = Convert.ToInt32(GridAnexos.Rows[e.RowIndex].Cells["Indice"].Value);
                if (GridAnexos.Columns[e.ColumnIndex].Name == "btnAbrirArquivo")
                {
                    Fn.AbrirArquivo(Anexos[Indice].CaminhoArquivo);
                }

                if (GridAnexos.Columns[e.ColumnIndex].Name == "btnExcluir")
                {
                    RemoveAnexo(Indice);
                    LoadAnexos();
                }
            }
        }

        private void btnEnviarEmail_Click(object sender, EventArgs e)
        {
            // Every missing-field message is collected first, so the user sees all problems in one
            // box.
            string erro = string.Empty;

            if (txtDE.Text == string.Empty)
            {
                erro += "É necessário informar o email do remetente !" + Fn.VbCrLf;
            }

            if (txtPARA.Text == string.Empty)
            {
                erro += "É necessário informar o email do destinatário !" + Fn.VbCrLf;
            }

            if (txtTituloMensagem.Text == string.Empty)
            {
                erro += "É necessário informar um Título para o email !" + Fn.VbCrLf;
            }

            if (erro != string.Empty)
            {
                Fn.msgBox("Não foi possível enviar o email. Motivos: " + Fn.VbCrLf + erro, "Falha ao Enviar Email", true);
            }
            else
            {
                if (EnviarEmailOjb()) 
                {
                    // Setting DialogResult on a dialog shown modally also closes it once this
                    // handler returns.
                    this.DialogResult = DialogResult.OK;
                    Fn.msgBox("Email enviado com sucesso!", "Envio Email", false);
                }
            }
        }

        public EnviaEmail EmailConfig { get; set; }
        private bool EnviarEmailOjb()
        {
            // A fresh EnviaEmail is built for each send, so nothing from an earlier attempt
            // carries over.
            EmailConfig = new EnviaEmail();
            EmailConfig.EmailDe = txtDE.Text;
            EmailConfig.EmailPara = txtPARA.Text;
            EmailConfig.CopiaOculta = CopiaOculta;
            EmailConfig.MensagemTitulo = txtTituloMensagem.Text;
            // Line breaks become <br> tags, so the plain-text body keeps its lines when it is sent
            // as HTML.
            EmailConfig.SetMensagem(txtCorpoMensagem.Text.Replace(Fn.VbCrLf, "<br>"));

            if (Anexos.Count > 0)
            {
                string Msg = string.Empty;
                foreach (AnexosEmail Anexo in Anexos)
                {
                    EmailConfig.AdicionarAnexos(new FileInfo(Anexo.CaminhoArquivo));
                }
            }

            return EmailConfig.EnviarEmailOjb();
        }

        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog file = new OpenFileDialog();

                if (file.ShowDialog() == DialogResult.OK) 
                {
                    // The chosen file is copied locally, and the copy's path then goes to
                    // AdicionaAnexo.
                    string Msg = Fn.CopyToLocal(file.FileName);

                    if (Msg.ToLower().Contains("erro:"))
                    {
                        Fn.msgBox(Msg);
                        return;
                    }

                    AdicionaAnexo(new FileInfo(Msg));

                    LoadAnexos();
                }
                
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Falha ao carregar o arquivo", ex);
            }
        }

        private void uiSendEmail_FormClosing(object sender, FormClosingEventArgs e)
        {
        
        }
    }
}
