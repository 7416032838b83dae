namespace Peldedex.UI.Login
{
    partial class uiLoginUser
    {
        private System.ComponentModel.IContainer components = null;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblEmpresa;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblEmail;
        private ComponentFactory.Krypton.Toolkit.KryptonTextBox txtEmail;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblSenha;
        private ComponentFactory.Krypton.Toolkit.KryptonTextBox txtSenha;
        private ComponentFactory.Krypton.Toolkit.KryptonCheckBox chkOutraEmpresa;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnEntrar;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnCancelar;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lblEmpresa = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.lblEmail = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.txtEmail = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.lblSenha = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.txtSenha = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.chkOutraEmpresa = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
            this.btnEntrar = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnCancelar = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.SuspendLayout();
            // 
            // lblEmpresa
            // 
            this.lblEmpresa.Location = new System.Drawing.Point(20, 15);
            this.lblEmpresa.Name = "lblEmpresa";
            this.lblEmpresa.TabIndex = 5;
            // 
            // lblEmail
            // 
            this.lblEmail.Location = new System.Drawing.Point(20, 48);
            this.lblEmail.Name = "lblEmail";
            this.lblEmail.TabIndex = 6;
            this.lblEmail.Values.Text = "Email:";
            // 
            // txtEmail
            // 
            this.txtEmail.Location = new System.Drawing.Point(90, 45);
            this.txtEmail.Name = "txtEmail";
            this.txtEmail.Size = new System.Drawing.Size(270, 20);
            this.txtEmail.TabIndex = 0;
            // 
            // lblSenha
            // 
            this.lblSenha.Location = new System.Drawing.Point(20, 81);
            this.lblSenha.Name = "lblSenha";
            this.lblSenha.TabIndex = 7;
            this.lblSenha.Values.Text = "Senha:";
            // 
            // txtSenha
            // 
            this.txtSenha.Location = new System.Drawing.Point(90, 78);
            this.txtSenha.Name = "txtSenha";
            this.txtSenha.Size = new System.Drawing.Size(270, 20);
            this.txtSenha.TabIndex = 1;
            this.txtSenha.UseSystemPasswordChar = true;
            // 
            // chkOutraEmpresa
            // 
            this.chkOutraEmpresa.Location = new System.Drawing.Point(90, 108);
            this.chkOutraEmpresa.Name = "chkOutraEmpresa";
            this.chkOutraEmpresa.TabIndex = 2;
            this.chkOutraEmpresa.Values.Text = "Acessar outra empresa";
            // 
            // btnEntrar
            // 
            this.btnEntrar.Location = new System.Drawing.Point(170, 140);
            this.btnEntrar.Name = "btnEntrar";
            this.btnEntrar.Size = new System.Drawing.Size(90, 28);
            this.btnEntrar.TabIndex = 3;
            this.btnEntrar.Values.Text = "Entrar";
            this.btnEntrar.Click += new System.EventHandler(this.btnEntrar_Click);
            // 
            // btnCancelar
            // 
            this.btnCancelar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancelar.Location = new System.Drawing.Point(270, 140);
            this.btnCancelar.Name = "btnCancelar";
            this.btnCancelar.Size = new System.Drawing.Size(90, 28);
            this.btnCancelar.TabIndex = 4;
            this.btnCancelar.Values.Text = "Cancelar";
            // 
            // uiLoginUser
            // 
            this.AcceptButton = this.btnEntrar;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancelar;
            this.ClientSize = new System.Drawing.Size(380, 185);
            this.Controls.Add(this.txtEmail);
            this.Controls.Add(this.txtSenha);
            this.Controls.Add(this.chkOutraEmpresa);
            this.Controls.Add(this.btnEntrar);
            this.Controls.Add(this.btnCancelar);
            this.Controls.Add(this.lblEmpresa);
            this.Controls.Add(this.lblEmail);
            this.Controls.Add(this.lblSenha);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "uiLoginUser";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "PeldedexWeb - Login";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
