namespace CalriRo
{
    partial class DownloadUpdateDlg
    {
        private System.ComponentModel.IContainer components = null;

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
            infoLabel = new System.Windows.Forms.Label();
            progressBar = new System.Windows.Forms.ProgressBar();
            SuspendLayout();
            // 
            // infoLabel
            // 
            infoLabel.Location = new System.Drawing.Point(12, 12);
            infoLabel.Name = "infoLabel";
            infoLabel.Size = new System.Drawing.Size(360, 20);
            infoLabel.TabIndex = 0;
            infoLabel.Text = "Die neue Version wird heruntergeladen...";
            // 
            // progressBar
            // 
            progressBar.Location = new System.Drawing.Point(12, 40);
            progressBar.Name = "progressBar";
            progressBar.Size = new System.Drawing.Size(360, 20);
            progressBar.TabIndex = 1;
            // 
            // DownloadUpdateDlg
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(384, 75);
            Controls.Add(progressBar);
            Controls.Add(infoLabel);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DownloadUpdateDlg";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Update herunterladen";
            Shown += DownloadUpdateDlg_Shown;
            ResumeLayout(false);
        }

        private Label infoLabel;
        private ProgressBar progressBar;
    }
}
