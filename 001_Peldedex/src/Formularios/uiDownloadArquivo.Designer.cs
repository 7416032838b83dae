using System.Windows.Forms;

namespace Peldedex.Formularios
{
    public partial class uiDownloadArquivo : ComponentFactory.Krypton.Toolkit.KryptonFormShadow
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.metroLabel6 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.lblProgress = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.metroProgressBar2 = new System.Windows.Forms.ProgressBar();
            this.pnlTop = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            ((System.ComponentModel.ISupportInitialize)(this.pnlTop)).BeginInit();
            this.pnlTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // metroLabel6
            // 
            this.metroLabel6.Location = new System.Drawing.Point(119, 12);
            this.metroLabel6.Name = "metroLabel6";
            this.metroLabel6.Size = new System.Drawing.Size(170, 20);
            this.metroLabel6.TabIndex = 12;
            this.metroLabel6.Values.Text = "Aguarde... Baixando Arquivos";
            // 
            // lblProgress
            // 
            this.lblProgress.Location = new System.Drawing.Point(119, 92);
            this.lblProgress.Name = "lblProgress";
            this.lblProgress.Size = new System.Drawing.Size(170, 20);
            this.lblProgress.TabIndex = 14;
            this.lblProgress.Values.Text = "Aguarde... Baixando Arquivos";
            // 
            // metroProgressBar2
            // 
            this.metroProgressBar2.Location = new System.Drawing.Point(61, 54);
            this.metroProgressBar2.Name = "metroProgressBar2";
            this.metroProgressBar2.Size = new System.Drawing.Size(322, 23);
            this.metroProgressBar2.TabIndex = 28;
            this.metroProgressBar2.Value = 25;
            // 
            // pnlTop
            // 
            this.pnlTop.BackColor = System.Drawing.Color.Transparent;
            this.pnlTop.Controls.Add(this.metroProgressBar2);
            this.pnlTop.Controls.Add(this.lblProgress);
            this.pnlTop.Controls.Add(this.metroLabel6);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlTop.Location = new System.Drawing.Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(428, 137);
            this.pnlTop.TabIndex = 40;
            // 
            // uiDownloadArquivo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(428, 137);
            this.ControlBox = false;
            this.Controls.Add(this.pnlTop);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "uiDownloadArquivo";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Baixando Arquivos...";
            this.Load += new System.EventHandler(this.uiDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pnlTop)).EndInit();
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            this.ResumeLayout(false);

        }
        private WebFileDownloader withEventsField__Downloader;
        private WebFileDownloader _Downloader
        {
            get { return withEventsField__Downloader; }
            set
            {
                if (withEventsField__Downloader != null)
                {
                    withEventsField__Downloader.FileDownloadSizeObtained -= _Downloader_FileDownloadSizeObtained;
                    withEventsField__Downloader.FileDownloadComplete -= _Downloader_FileDownloadComplete;
                    withEventsField__Downloader.FileDownloadFailed -= _Downloader_FileDownloadFailed;
                    withEventsField__Downloader.AmountDownloadedChanged -= _Downloader_AmountDownloadedChanged;
                }
                withEventsField__Downloader = value;
                if (withEventsField__Downloader != null)
                {
                    withEventsField__Downloader.FileDownloadSizeObtained += _Downloader_FileDownloadSizeObtained;
                    withEventsField__Downloader.FileDownloadComplete += _Downloader_FileDownloadComplete;
                    withEventsField__Downloader.FileDownloadFailed += _Downloader_FileDownloadFailed;
                    withEventsField__Downloader.AmountDownloadedChanged += _Downloader_AmountDownloadedChanged;
                }
            }
        }
        private ComponentFactory.Krypton.Toolkit.KryptonLabel metroLabel6;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblProgress;
        private System.Windows.Forms.ProgressBar metroProgressBar2;
        private ComponentFactory.Krypton.Toolkit.KryptonPanel pnlTop;
        private System.ComponentModel.IContainer components = null;
    }
}
