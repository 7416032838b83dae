/*
 * Builds and sends one e-mail through SmtpClient, using the sender address and server settings
 * from a user profile. The constructor takes the user from Fn.User and calls CarregarConfiguracao.
 * That fills the sender, a default recipient equal to the sender, the SMTP client and a body
 * holding the HTML signature. Callers then set the recipient, title and body, where SetMensagem
 * appends the signature, and may add attachments and blind copies. EnviarEmailOjb then normalizes
 * the address lists, builds a fresh MailMessage, sends it and records the outcome in Success and
 * MsgErros.
 */
namespace Peldedex.ClassesApoio
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Net.Mail;
    using System.Text;

    [Serializable]
    public class EnviaEmail
    {
        private UserDefinition _User;
        /// <summary>
        /// Blind-copy list, normalized by the same separator rules as EmailPara. An empty list adds
        /// no Bcc.
        /// </summary>
        public string CopiaOculta = string.Empty;
        public string DiretorioArquivo { get; set; }
        public bool DeletaAnexos = false;   
        public string EmailDe = string.Empty;
        public string EmailPara = string.Empty;
        /// <summary>
        /// Replaced by a new MailMessage on each send and disposed afterwards, so it only holds a
        /// usable message while EnviarEmailOjb runs.
        /// </summary>
        public MailMessage Email = new MailMessage();
        public string MensagemCorpo = "Envio Email Teste";
        public string MensagemTitulo = "Envio Email Teste";
        /// <summary>
        /// Missing-field messages are appended, each ending in &lt;br&gt;, but a send failure
        /// overwrites the whole text.
        /// </summary>
        public string MsgErros = string.Empty;
        public bool SendHtml = true;
        /// <summary>
        /// Set true by the constructor and changed by EnviarEmailOjb only when it reaches Send or
        /// catches an exception. Its early returns for a missing recipient or server leave Success
        /// unchanged.
        /// </summary>
        public bool Success = false;
        /// <summary>
        /// Created by CarregarConfiguracao; EnviarEmailOjb builds its own client only when this was
        /// set to null.
        /// </summary>
        public SmtpClient SmtpServer { get; set; }
        public List<FileInfo> Anexos { get; set; }

        public UserDefinition User
        {
            get { return this._User; }
            set { this._User = value; }
        }

        /// <summary>
        /// User must be assigned before CarregarConfiguracao, which reads its e-mail settings.
        /// </summary>
        public EnviaEmail()
        {
            this.User = Fn.User;
            this.Success = true;
            this.DiretorioArquivo = string.Empty;

            this.CarregarConfiguracao();
            this.Anexos = new List<FileInfo>();
        }

        /// <summary>
        /// Turns Environment.NewLine into &lt;br&gt; first, because the string overload strips any
        /// remaining line breaks. Example: "a", NewLine, "b" becomes "a&lt;br&gt;b", then the
        /// signature is appended.
        /// </summary>
        public void SetMensagem(StringBuilder msg)
        {
            this.MensagemCorpo = msg.ToString();
            this.MensagemCorpo = this.MensagemCorpo.Replace(Environment.NewLine, "<br>");
            this.SetMensagem(this.MensagemCorpo);
        }

        /// <summary>
        /// Replaces the body with msg and appends &lt;br&gt; plus the user's HTML signature when
        /// that signature, after Fn.SetTexto, is non-empty. Line breaks are then removed rather
        /// than converted, so plain text passed straight here loses them.
        /// </summary>
        public void SetMensagem(string msg)
        {            
            this.MensagemCorpo = msg;
            var assinatura = Fn.SetTexto(User.ObterAssinaturaHtml());
            if (assinatura.Length > 0)
                this.MensagemCorpo += "<br>" + assinatura;
           
            this.MensagemCorpo = this.MensagemCorpo.Replace(Environment.NewLine, string.Empty);
        }

        /// <summary>
        /// Checks EmailDe, EmailPara, MensagemTitulo and MensagemCorpo in that order. The else-if
        /// chain stops at the first empty one, so num is only ever 0 or 1, and the result is true
        /// only when all four are filled.
        /// </summary>
        public bool ValidaDados()
        {
            bool flag = false;
            flag = true;
            int num = 0;
            if (string.IsNullOrEmpty(this.EmailDe))
            {
                num++;
            }
            else if (string.IsNullOrEmpty(this.EmailPara))
            {
                num++;
            }
            else if (string.IsNullOrEmpty(this.MensagemTitulo))
            {
                num++;
            }
            else if (string.IsNullOrEmpty(this.MensagemCorpo))
            {
                num++;
            }
            if (num == 0)
            {
                flag = true;
            }
            else
            {
                flag = false;
            }
            return flag;
        }

        private string FormatMailAddress(string text)
        {
            text = Fn.SetTexto(text);
            if (text.Length == 0)
                return text;
            text = text.Replace(":", ";").Replace(",", ";").Replace(" ", "");
            if (!text.Contains(";"))
                return text;

            List<DropValue> mails = new List<DropValue>();
            var m = text.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
            StringBuilder stb = new System.Text.StringBuilder();

            for (int i = 0; i < m.Length; i++)
            {
                var email = m[i].Replace(" ", "").Trim();
                if (email.Length > 0)
                {
                    DropValue d = new DropValue(email, email.ToUpper());
                    if (mails.Count == 0)
                        mails.Add(d);
                    else
                    {
                        //Check Exist
                        int Index = mails.FindIndex(c => c.getId.ToUpper().Equals(d.getId.ToUpper()));
                        if (Index==-1)
                            mails.Add(d);
                    }
                }
            }

            text = string.Empty;
            foreach (var item in mails)
                text += (text.Length == 0 ? item.getName : ";" + item.getName );
            
            

            return text;
        }

        /// <summary>
        /// Returns true only when SmtpClient.Send completes. A missing EmailPara or SMTP server
        /// appends to MsgErros and returns false before anything is built. Any exception, such as a
        /// malformed address rejected by MailAddress or a timeout, sets Success false and replaces
        /// MsgErros. The finally disposes the message in every case, which also releases its
        /// attachments.
        /// </summary>
        public bool EnviarEmailOjb()
        {

            bool flag = false;
            try
            {

                if (string.IsNullOrEmpty(this.EmailPara))
                {
                    this.MsgErros = this.MsgErros + "É necessário informar o EMAIL da empresa!<br>";
                    flag = false;
                    return flag;
                }
                if (string.IsNullOrEmpty(this.User.EmailConfig.ServidorSmtp))
                {
                    this.MsgErros = this.MsgErros + "É necessário especificar um servidor SMTP!<br>";
                    flag = false;
                    return flag;
                }
                this.Email = new MailMessage();
                this.EmailPara = this.EmailPara.Replace(":", ";").Replace(",", ";");
                this.EmailPara = FormatMailAddress(EmailPara);
                // After normalization a semicolon remains only when two or more distinct addresses
                // are left.
                if (this.EmailPara.Contains(";"))
                {
                    string[] stringArray = Fn.Split(this.EmailPara, ";");
                    for (int i = 0; i <= (stringArray.Length - 1); i++)
                    {
                        if (stringArray[i] != string.Empty)
                        {
                            this.Email.To.Add(new MailAddress(stringArray[i]));
                        }
                    }
                }
                else
                {
                    this.Email.To.Add(new MailAddress(this.EmailPara));
                }
                foreach (string oculta in FormatMailAddress(this.CopiaOculta).Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries))
                    this.Email.Bcc.Add(new MailAddress(oculta));
                this.Email.From = new MailAddress(this.EmailDe);
                this.Email.BodyEncoding = Encoding.GetEncoding("ISO-8859-1");

                // Reached only when SmtpServer was set to null. This client always has SSL off,
                // unlike CarregarConfiguracao, which reads SSL from the settings.
                if (this.SmtpServer == null)
                {
                    this.SmtpServer = new SmtpClient(this.User.EmailConfig.ServidorSmtp, Fn.CInt(this.User.EmailConfig.ServidorPorta));
                    this.SmtpServer.Host = this.User.EmailConfig.ServidorSmtp;
                    this.SmtpServer.EnableSsl = false;
                    this.SmtpServer.UseDefaultCredentials = false;
                    this.SmtpServer.Credentials = new NetworkCredential(this.User.EmailConfig.UsuarioLogin, this.User.EmailConfig.UsuarioSenha);
                
                }

                // Timeout is in milliseconds; a send that exceeds it throws and ends in the catch
                // below.
                this.SmtpServer.Timeout = 7000;

                this.Email.IsBodyHtml = this.SendHtml;
                this.Email.Subject = this.MensagemTitulo;
                this.Email.Body = this.MensagemCorpo;
                if (this.Anexos.Count > 0)
                {
                    foreach (FileInfo info in this.Anexos)
                    {
                        // Files deleted after AdicionarAnexos are skipped without any error.
                        if (File.Exists(info.FullName))
                        {
                            this.Email.Attachments.Add(new Attachment(info.FullName));
                        }
                    }
                }

                this.SmtpServer.Send(Email);
                flag = true;

                this.Success = flag;
            }
            catch (Exception exception)
            {
                this.Success = false;
                this.MsgErros = "Falha ao enviar email: " + exception.Message.ToString() + "<br>";
                flag = false;
            }
            finally
            {
                if (this.Email != null)
                    this.Email.Dispose();
            }
            return flag;
        }
        


        /// <summary>
        /// The sender falls back from the user's own address to the configured one. EmailPara is
        /// set to the sender, so a send with no explicit recipient goes back to the sender. The
        /// body is seeded with the signature alone, which SetMensagem replaces. SSL is on only when
        /// Fn.CInt of ServidorSSL equals 1.
        /// </summary>
        public void CarregarConfiguracao()
        {
            
            this.EmailDe = this.User.Email;
            if (string.IsNullOrEmpty(this.EmailDe))
                this.EmailDe = this.User.EmailConfig.Email;
            
            this.SmtpServer = new SmtpClient(this.User.EmailConfig.ServidorSmtp, Fn.CInt(this.User.EmailConfig.ServidorPorta));
            this.SmtpServer.Host = this.User.EmailConfig.ServidorSmtp;
            this.SmtpServer.EnableSsl = Fn.CInt(this.User.EmailConfig.ServidorSSL) == 1;
            // The login and password are what gets sent (Mono's SmtpClient throws on
            // UseDefaultCredentials = true, which Credentials below would replace anyway).
            this.SmtpServer.UseDefaultCredentials = false;
            this.SmtpServer.Credentials = new NetworkCredential(this.User.EmailConfig.UsuarioLogin, this.User.EmailConfig.UsuarioSenha);
            this.SmtpServer.DeliveryMethod = SmtpDeliveryMethod.Network;
            this.SmtpServer.Timeout = 7000;
            this.EmailPara = EmailDe;

            this.MensagemCorpo = this.User.ObterAssinaturaHtml();

        }

        /// <summary>
        /// Wraps the path in a FileInfo; the overload below does all the checks.
        /// </summary>
        public void AdicionarAnexos(string arquivo)
        {
            this.AdicionarAnexos(new FileInfo(arquivo));
        }

        /// <summary>
        /// Ignores a null or non-existent file and keeps full paths unique ignoring case. For the
        /// first file the empty-list branch adds it, then FindIndex finds it at index 0, so it is
        /// not added twice. Later files are added only when no stored FullName matches.
        /// </summary>
        public void AdicionarAnexos(FileInfo arquivo)
        {
            if (arquivo == null)
                return;
            if (!arquivo.Exists)
                return;

            if (this.Anexos.Count == 0)
                this.Anexos.Add(arquivo);
            //Check Exist
            int Index = this.Anexos.FindIndex(c => c.FullName.ToUpper().Equals( arquivo.FullName.ToUpper()) );
            if (Index == -1)
                this.Anexos.Add(arquivo);

            
        }
    }
}
