/*
 * Lets the user pick a company from the combo box and set up its digital certificate, either by
 * importing a certificate file with a password or by choosing one from the Windows store. The page
 * then shows the certificate's subject, validity and thumbprint. The current company lives in the
 * Empresa property. Handlers change Empresa.CertificadoInfo and then push it into both the loaded
 * XMLConfig and the user's company list through UpdateInfoEmpresa; nothing reaches disk until the
 * save button calls SalvaDados. Validation depends on the type: file certificates are reloaded
 * from their path and password, store certificates are re-set through SetCertificado, and
 * certificates detected as A3 are tested by signing through CertificadoProviders with the PIN.
 * Setup runs in this order: the constructor loads Config and takes the first company, OnLoad binds
 * the combo and selects its first entry, and OnShown refreshes the controls.
 */
using ComponentFactory.Krypton.Toolkit;
using System;
using System.IO;
using System.Windows.Forms;
using Peldedex.ClassesApoio;
using Peldedex.Business;
using NFe.Settings;
using Peldedex.Certificado;
using System.Security.Cryptography.X509Certificates;
using Peldedex.Business.Cadastros;
using TpCertificado = NFe.Settings.Empresa.TpCertificado;

namespace Peldedex.UI.Fiscal.Configuracao
{
    public partial class uiCertificadoDigital : KryptonFormShadow
    {
        /// <summary>
        /// Config is loaded here because UpdateInfoEmpresa and the save button write into it.
        /// Empresa starts as the user's first company, so SetDataToControls has an object to read
        /// before the combo is bound.
        /// </summary>
        public uiCertificadoDigital()
        {
            InitializeComponent();
            Config = new XMLConfig();
            Config.CarregarDados();
            this.Empresa = Fn.User.Empresas[0];
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Index 0 is selected only when the bound list has at least one item. The handler is
            // then called by hand with null arguments, which it never reads, so Empresa and the
            // controls match the first entry.
            var lstEmpresas = Fn.ListaFiliais();
            Fn.SetDataSource(cbEmpresas, lstEmpresas);
            if (cbEmpresas.Items.Count > 0) //If not add nonexistent value causes error when pre load UI
            {
                cbEmpresas.SelectedIndex = 0;
                this.Empresa = Fn.GetUser().GetEmpresa(lstEmpresas[0].getId);
                cbEmpresas_SelectedIndexChanged(null, null);
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // This refreshes the controls again once the form is visible, using whichever company
            // OnLoad left in Empresa.
            SetDataToControls();
        }

        public Business.Cadastros.Empresa Empresa
        {
            get; set;
        }

        public XMLConfig Config
        {
            get; set;
        }

        /// <summary>
        /// A null Empresa, or any exception while reading CertificadoInfo.Tipo (for example a null
        /// CertificadoInfo throwing NullReferenceException), counts as a Windows-store certificate,
        /// so callers take the A3 check path rather than the file path.
        /// </summary>
        public bool IsCertificadoWindows
        {
            get
            {
                if (Empresa == null) return true;
                try
                {
                    return Empresa.CertificadoInfo.Tipo == TpCertificado.TpCertificadoWindows;
                }
                catch (Exception)
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// The "not installed" text stays when Empresa or CertificadoInfo is null, or when Tipo is
        /// neither Windows nor Arquivo (for example TpCertificadoNenhum). Exceptions are swallowed,
        /// so the label falls back to that default.
        /// </summary>
        private void SetTipoCertificado()
        {
            lblTipoCertificado.Text = "Certificado Não Instalado";
            try
            {
                if (Empresa != null) 
                if (Empresa.CertificadoInfo != null) 
                {                
                    if (Empresa.CertificadoInfo.Tipo == TpCertificado.TpCertificadoWindows)
                        lblTipoCertificado.Text = "Tipo do Certificado Digital: Repositório do Windows";
                    if (Empresa.CertificadoInfo.Tipo == TpCertificado.TpCertificadoArquivo)
                        lblTipoCertificado.Text = "Tipo do Certificado Digital: Arquivo (A1)";
                }                                    
            }
            catch (Exception)
            { }
            Invalidate();
            // The PIN button is reconsidered only for the Windows-store type; for file
            // certificates it keeps whatever visibility it already had.
            if (IsCertificadoWindows)
              HabilitaComponentesPINA3();
        }

        /// <summary>
        /// Requires Empresa and Empresa.CertificadoInfo to be non-null, because both are
        /// dereferenced directly below. Controls are cleared first, then the label, the details
        /// text and the PIN button are rebuilt from Empresa.
        /// </summary>
        public void SetDataToControls()
        {
            Formulario.ClearControls(this, true, false);
                       
            var tips = new ToolTip();
            tips.SetToolTip(btnValidarProvider, "Testar o PIN informado.");            
            SetTipoCertificado();
            if (Empresa.CertificadoInfo.Tipo == TpCertificado.TpCertificadoWindows)
                DemonstraDadosCertificado();

            // An empty Subject downgrades the type to TpCertificadoNenhum in memory only; nothing
            // is stored until UpdateInfoEmpresa runs.
            if (string.IsNullOrEmpty(Empresa.CertificadoInfo.Subject))
                Empresa.CertificadoInfo.Tipo = TpCertificado.TpCertificadoNenhum;

            // This renders the details for every type and clears the text box first, so a
            // Windows-type certificate drawn above is drawn again from the same data.
            DemonstraDadosCertificado();
            HabilitaComponentesPINA3();            
        }

        /// <summary>
        /// Passing an empty secret never touches the stored password or PIN; only the empty-Subject
        /// reset below applies.
        /// </summary>
        private void GetCertificadoInfo()
        {
            GetCertificadoInfo(string.Empty);
        }

        /// <summary>
        /// A non-empty secret goes to the PIN for Windows-store certificates and to Senha for file
        /// certificates, and the other field is blanked. For example, Tipo Arquivo with "abc" gives
        /// Senha "abc" and PIN "". Whatever the input, an empty Subject then forces Nenhum and
        /// clears both fields.
        /// </summary>
        private void GetCertificadoInfo(string senha)
        {
            if(!string.IsNullOrEmpty(senha))
            {
                if (IsCertificadoWindows)
                {
                    Empresa.CertificadoInfo.CertificadoSenha = string.Empty;
                    Empresa.CertificadoInfo.CertificadoPIN = senha;
                }
                else
                {
                    Empresa.CertificadoInfo.CertificadoSenha = senha;
                    Empresa.CertificadoInfo.CertificadoPIN = string.Empty;
                }                
            }

            if (string.IsNullOrEmpty(Empresa.CertificadoInfo.Subject))
            {
                Empresa.CertificadoInfo.Tipo = TpCertificado.TpCertificadoNenhum;
                Empresa.CertificadoInfo.CertificadoSenha = string.Empty;
                Empresa.CertificadoInfo.CertificadoPIN = string.Empty;
            }
        }

        /// <summary>
        /// With type Nenhum this returns true without validating. The Windows type goes through the
        /// A3 PIN signing test, and Arquivo reloads the file; exceptions are shown and yield false.
        /// UpdateInfoEmpresa runs even after a failed validation, so only the disk write in
        /// btnSalvarConfig_Click depends on the result.
        /// </summary>
        public bool Save()
        {
            var ret = true;
            GetCertificadoInfo();
            try
            {
                if (Empresa.CertificadoInfo.Tipo == TpCertificado.TpCertificadoWindows)
                    ret = ValidarCertificadoA3();
                if(Empresa.CertificadoInfo.Tipo == TpCertificado.TpCertificadoArquivo)
                    ret = ValidarCertificadoArquivo();
            }
            catch (Exception erro)
            {
                KryptonMessageBox.Show(Forms.MdiForm, erro.Message, provError, MessageBoxButtons.OK);
                ret = false;
            }
            
            UpdateInfoEmpresa();
            return ret;
        }

        /// <summary>
        /// Keeps XMLConfig and the user's company list in step with the same CertificadoInfo.
        /// </summary>
        private void UpdateInfoEmpresa()
        {
            Config.SetCertificado(Empresa.CertificadoInfo, Empresa);
            Fn.User.SetEmpresa(Empresa);
        }

        /// <summary>
        /// SelectedValue is converted with Fn.CInt. A value that converts to 0 leaves Empresa and
        /// the controls as they are.
        /// </summary>
        private void cbEmpresas_SelectedIndexChanged(object sender, EventArgs e)
        {
            var iEmpresa = Fn.CInt(cbEmpresas.SelectedValue);

            if (iEmpresa != 0)
            {
                Empresa = Fn.GetUser().GetEmpresa(iEmpresa);
                SetDataToControls();               
            }            
        }

        /// <summary>
        /// Asks CertificadoInfo for the actual certificate. If one is found, the box shows subject,
        /// validity range, remaining days and thumbprint; DataInicio and DataExpira are read
        /// through .Value, so they must be set in that case. If none is found but a Subject is
        /// stored, a warning says the certificate was not detected on this machine.
        /// </summary>
        private void DemonstraDadosCertificado()
        {
            textBox_dadoscertificado.Clear();
            var cert = Empresa.CertificadoInfo.GetCertificado();

            if (cert != null)
            {
                string diasExpirar;
                // A positive DiasExpirar gives a black background and the remaining days. Zero or
                // a negative value gives a red background and the absolute value: -12 prints
                // "vencido a 12 dias", and 0 prints "vencido a 0 dias".
                if (Empresa.CertificadoInfo.DiasExpirar > 0)
                {
                    diasExpirar = "Faltam " + Empresa.CertificadoInfo.DiasExpirar + " dias para vencer o certificado.";
                    textBox_dadoscertificado.BackColor = System.Drawing.Color.Black;
                }
                else
                {
                    diasExpirar = "Certificado vencido a " + (Empresa.CertificadoInfo.DiasExpirar * -1) + " dias.";
                    if (textBox_dadoscertificado.BackColor != System.Drawing.Color.Red)
                        textBox_dadoscertificado.BackColor = System.Drawing.Color.Red;
                }
                textBox_dadoscertificado.Text = Empresa.CertificadoInfo.Subject + "\r\n\r\nValidade: " +
                                        Empresa.CertificadoInfo.DataInicio.Value.ToString("dd/MM/yyyy") + " à " +
                                        Empresa.CertificadoInfo.DataExpira.Value.ToString("dd/MM/yyyy") + " " + diasExpirar + "\r\n" +
                                        "[ThumbPrint]\r\n" + Empresa.CertificadoInfo.CertificadoDigitalThumbPrint;
            }
            else
            {
                if (string.IsNullOrEmpty(Empresa.CertificadoInfo.Subject))
                {
                    textBox_dadoscertificado.Clear();
                }
                else
                {                    
                    textBox_dadoscertificado.Text = "[Sujeito]\r\n" + Empresa.CertificadoInfo.Subject + "\r\n\r\n[ThumbPrint]\r\n" +
                       Empresa.CertificadoInfo.CertificadoDigitalThumbPrint + "\r\n\r\n[Alerta]\r\nCertificado não foi Detectado na Estação! " +
                                        "Podem ocorrer erros na emissão de documentos.";
                }
            }
        }

        private void ChangeEvent(object sender, EventArgs e)
        {
        }

        private void txtArquivoCertificado_TextChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The PIN test button is shown and enabled only when the type is Windows-store and
        /// clsX509Certificate2Extension.IsA3 reports the certificate as A3; otherwise it is hidden
        /// and disabled.
        /// </summary>
        private void HabilitaComponentesPINA3()
        {
            bool a3 = false;
            if (IsCertificadoWindows)
                 a3 = clsX509Certificate2Extension.IsA3(Empresa.CertificadoInfo.GetCertificado());

            if (a3)
            {
                btnValidarProvider.Visible = true;
                btnValidarProvider.Enabled = true;
            }
            else
            {
                btnValidarProvider.Visible = false;
                btnValidarProvider.Enabled = false;
            }
        }

        private void cboProviders_TextChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// This caption is shared by the PIN validation and error message boxes in this form.
        /// </summary>
        private const string provError = "Validação do PIN - Resultado:";

        /// <summary>
        /// Prompts for the PIN only when none is stored; cancelling leaves it empty. Returns an
        /// empty string on success and a message on failure. Because ValidarCertificadoA3 shows its
        /// own message boxes, a failure can reach the user both from inside it and from the caller
        /// that displays the returned text.
        /// </summary>
        private string ValidaCertificado()
        {
            var ret = string.Empty;
            if (string.IsNullOrEmpty(Empresa.CertificadoInfo.CertificadoPIN))
            {
                uiGetTexto popup = new uiGetTexto("Informe o PIN Certificado A3:", "Importar Certificado", uiGetTexto.TipoMsgBox.Senha);
                popup.btnAceitar.Values.Text = "Prosseguir";
                if (popup.ShowDialog() == DialogResult.OK)
                    Empresa.CertificadoInfo.CertificadoPIN = popup.GetValue();
            }

            // With no argument this call only applies the empty-Subject reset, so the PIN entered
            // above is kept.
            GetCertificadoInfo();
            try
            {
                if (!ValidarCertificadoA3())
                    ret = "Validação do PIN - Resultado: falha na validação do certificado.";
            }
            catch (Exception erro)
            {
                ret = "Validação do PIN - Resultado: " + erro.Message;
            }

            return ret;
        }

        private void btnValidarProvider_Click(object sender, EventArgs e)
        {
            // A non-empty result means failure; on success ValidarCertificadoA3 has already shown
            // its own confirmation.
            var ret = ValidaCertificado();
            if (!string.IsNullOrEmpty(ret))
            {
                KryptonMessageBox.Show(Forms.MdiForm, ret, provError, MessageBoxButtons.OK);
                return;
            }            
        }

        /// <summary>
        /// Reloads from the stored path and password through SetCertificado, so a moved file or a
        /// changed password fails here and the dialog shows CertificadoInfo.Erro.
        /// </summary>
        private bool ValidarCertificadoArquivo()
        {
            bool valido = Empresa.CertificadoInfo.SetCertificado(Empresa.CertificadoInfo.CertificadoArquivo, Empresa.CertificadoInfo.CertificadoSenha);

            if (!valido)
            {
                KryptonMessageBox.Show(Forms.MdiForm, Empresa.CertificadoInfo.Erro, "Seleção de certificado digital.", MessageBoxButtons.OK);
                return false;
            }

            else
            {
                KryptonMessageBox.Show(Forms.MdiForm, "Certificado Validado com Sucesso!", "Seleção de certificado digital.", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return true;
            }
        }

        /// <summary>
        /// Re-sets CertificadoInfo from the certificate returned by GetCertificado, with no PIN
        /// involved; it serves Windows-store certificates that IsA3 does not flag.
        /// </summary>
        private bool ValidarCertificadoWindows()
        {
            bool valido = Empresa.CertificadoInfo.SetCertificado(Empresa.CertificadoInfo.GetCertificado());

            if (!valido)
            {
                KryptonMessageBox.Show(Forms.MdiForm, Empresa.CertificadoInfo.Erro, "Seleção de certificado digital.", MessageBoxButtons.OK);
                return false;
            }

            KryptonMessageBox.Show(Forms.MdiForm, "Certificado Validado com Sucesso!", "Seleção de certificado digital.", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            return true;
        }

        /// <summary>
        /// Builds CertificadoProviders from the certificate, Fn.TempDir, the company and the PIN,
        /// then calls TestarProvider. Every exit shows a message box, and failures return false
        /// instead of propagating. The finally block closes the wait window on every path,
        /// including the missing-PIN exception thrown before Wait.Show.
        /// </summary>
        private bool ValidarCertificadoA3()
        {
            try
            {            
                if (string.IsNullOrEmpty(Empresa.CertificadoInfo.CertificadoPIN))
                    throw new Exception("Informe o PIN do certificado");

                Wait.Show("Validando PIN...");
                var infoCert = Empresa.CertificadoInfo;
                var provider = new CertificadoProviders(infoCert.GetCertificado(), Fn.TempDir, Empresa, infoCert.CertificadoPIN);
                var provs = new CertProviders();
                if (provider.TestarProvider(provs))
                {
                    Wait.Close();
                    KryptonMessageBox.Show(Forms.MdiForm, "Configuração do PIN validada, XML assinado com sucesso.", provError, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return true;
                }
                else
                {
                    Wait.Close();
                    KryptonMessageBox.Show(Forms.MdiForm, "PIN inválido, não foi possível assinar um XML com esta chave.", provError, MessageBoxButtons.OK);
                    return false;
                }                
            }
            catch (Exception erro)
            {
                KryptonMessageBox.Show(Forms.MdiForm, "Falha ao Validar Certificado: " + erro.Message, provError, MessageBoxButtons.OK);
                return false;
            }
            finally
            {
                Wait.Close();
            }
        }

        private void btnSalvarConfig_Click(object sender, EventArgs e)
        {
            // The disk writes happen only after Save reports success: first SalvaDados(Empresa),
            // then SalvaDados().
            if(!Save())
                return;
            Config.SalvaDados(Empresa);
            Config.SalvaDados();
            KryptonMessageBox.Show(Forms.MdiForm, "Dados Salvos com Sucesso!", "Informações Certificado", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Picks the check to run: Windows type with IsA3 uses the PIN signing test, any other
        /// Windows type uses SetCertificado on the store certificate, and everything else,
        /// including Nenhum, reloads the file. The outcome reaches the user only through each
        /// validator's message boxes.
        /// </summary>
        private void btnTestarCertificado_Click(object sender, EventArgs e)
        {
            var validado = false;
            var useIsA3 = false;

            //definie se é A3 ou A1
            if (IsCertificadoWindows)
                useIsA3 = clsX509Certificate2Extension.IsA3(Empresa.CertificadoInfo.GetCertificado());           

            try
            {
                GetCertificadoInfo();
                if (useIsA3)
                    validado = ValidarCertificadoA3();
                else if (IsCertificadoWindows)
                    validado = ValidarCertificadoWindows();
                else
                    validado = ValidarCertificadoArquivo();
            }
            catch (Exception erro)
            {
                KryptonMessageBox.Show(Forms.MdiForm, erro.Message, provError, MessageBoxButtons.OK);        
                return;
            }            
        }

        private void btnRemoverCertificado_Click(object sender, EventArgs e)
        {
            // After confirmation, this wipes the type, password, PIN and Subject and updates the
            // in-memory config. It reaches disk only through the save button, where Save accepts
            // Nenhum without validating.
            if (!Fn.Confirma("Confirma a remoção do certificado para a empresa " + Empresa.RazaoSocial + "?", "Remover Certificado"))
                return;
            Empresa.CertificadoInfo.Tipo = TpCertificado.TpCertificadoNenhum;
            Empresa.CertificadoInfo.CertificadoSenha = string.Empty;
            Empresa.CertificadoInfo.CertificadoPIN = string.Empty;
            Empresa.CertificadoInfo.Subject = string.Empty;
            textBox_dadoscertificado.Text = string.Empty;
            UpdateInfoEmpresa();
        }        

        /// <summary>
        /// Runs in three stages, each of which can stop early with a message: choosing the file,
        /// asking for the password, and loading it through SetCertificado.
        /// </summary>
        private void btnCarregarCert_Click(object sender, EventArgs e)
        {
            string password = string.Empty;
            string fileNamePFX = string.Empty;
            string erro = string.Empty;
            try
            {
                // The fixed starting location is used only while InitialDirectory is empty; after
                // a successful pick, the chosen file's folder is kept for the next time.
                if (string.IsNullOrEmpty(openFileDialog1.InitialDirectory))
                    openFileDialog1.InitialDirectory = "::{20D04FE0-3AEA-1069-A2D8-08002B30309D}";

                openFileDialog1.FileName = null;
                if (openFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    FileInfo fi = new FileInfo(openFileDialog1.FileName);
                    openFileDialog1.InitialDirectory = fi.Directory.FullName;
                    fileNamePFX = Fn.SetTexto(openFileDialog1.FileName);
                    try
                    {
                        // A path that does not exist is blanked, and the check below turns that
                        // into the "try again" message. Cancelling the dialog ends in the same
                        // place because fileNamePFX stays empty.
                        if (!File.Exists(fileNamePFX))
                            fileNamePFX = string.Empty;
                    }
                    catch (Exception erro1)
                    {
                        erro = "Falha ao localizar o Arquivo: " + erro1.Message;
                    }
                }
            }
            catch (Exception erro1)
            {
                erro = "Falha ao localizar o Arquivo: " + erro1.Message;
            }

            if (fileNamePFX.Length == 0 && erro.Length == 0)
                erro = "Não Foi possível selecionar o arquivo! Tente Novamente!";
            if (erro.Length > 0)
            {
                KryptonMessageBox.Show(Forms.MdiForm, erro, "Seleção de certificado digital.", MessageBoxButtons.OK);
                return;
            }

            password = string.Empty;
            uiGetTexto popup = new uiGetTexto("Informe a Senha do Certificado:", "Importar Certificado", uiGetTexto.TipoMsgBox.Senha);
            popup.btnAceitar.Values.Text = "Prosseguir";

            if (popup.ShowDialog() == DialogResult.OK)
                password = popup.GetValue();

            // A cancelled prompt and an empty entry are both treated as no password.
            if (password.Length == 0)
            {
                KryptonMessageBox.Show(Forms.MdiForm, "Necessário Informar a Senha do Certificado!", "Seleção de certificado digital.", MessageBoxButtons.OK);
                return;
            }

            erro = string.Empty;
            try
            {
                // The type is set to Arquivo before loading, so it stays Arquivo in memory even
                // when SetCertificado fails.
                Empresa.CertificadoInfo.Tipo = TpCertificado.TpCertificadoArquivo;
                bool valido = Empresa.CertificadoInfo.SetCertificado(fileNamePFX, password);
                if (!valido)
                    erro = Empresa.CertificadoInfo.Erro;
            }
            catch (Exception erro1)
            {
                erro = "Falha ao definir o certificado: " +  erro1.Message;
            }

            if (erro.Length > 0)
            {
                KryptonMessageBox.Show(Forms.MdiForm, erro, "Seleção de certificado digital.", MessageBoxButtons.OK);
                return;
            }            
            try
            {
                // The password is stored only after a successful load, then pushed into the config
                // and displayed.
                Empresa.CertificadoInfo.CertificadoSenha = password;
                UpdateInfoEmpresa();
                DemonstraDadosCertificado();
                HabilitaComponentesPINA3();
            }
            catch (Exception erro1)
            {
                KryptonMessageBox.Show(Forms.MdiForm, "Falha ao salvar os dados: " + erro1.Message, "Seleção de certificado digital.", MessageBoxButtons.OK);
            }
            // This runs even when the update above failed, so the label always reflects the
            // current Tipo.
            SetTipoCertificado();
        }        

        private void btnSelecionarWindows_Click(object sender, EventArgs e)
        {
            try
            {
                var selecionado = new CertificadoDigital();
                // When SelecionarCertificado returns true, its oCertificado becomes the company's
                // certificate with the Windows type.
                if (selecionado.SelecionarCertificado())
                {
                    Empresa.CertificadoInfo.Tipo = TpCertificado.TpCertificadoWindows;
                    bool valido = Empresa.CertificadoInfo.SetCertificado(selecionado.oCertificado);

                    if (!valido)
                    {
                        KryptonMessageBox.Show(Forms.MdiForm, Empresa.CertificadoInfo.Erro, "Seleção de certificado digital.", MessageBoxButtons.OK);
                        return;
                    }

                    // Validation is optional. If it fails, the method returns before
                    // UpdateInfoEmpresa, so the config and the user's company are not updated,
                    // although CertificadoInfo already holds the new certificate. Declining goes
                    // straight to the update.
                    if (Fn.Confirma("Deseja Realizar a Validação do Certificado Importado?", "Validação do Certificado"))
                    {
                        var err = ValidaCertificado();
                        if (!string.IsNullOrEmpty(err))
                        {
                            KryptonMessageBox.Show(Forms.MdiForm, err, provError, MessageBoxButtons.OK);
                            return;
                        }                            
                    }                    
                    UpdateInfoEmpresa();
                }
                // This also runs when nothing was selected, redrawing the details from the
                // unchanged state.
                DemonstraDadosCertificado();
                HabilitaComponentesPINA3();                
            }
            catch (Exception erro)
            {
                KryptonMessageBox.Show(Forms.MdiForm, erro.Message, "Seleção de certificado digital.", MessageBoxButtons.OK);
            }
            SetTipoCertificado();
        }
    }
}
