namespace CalriRo
{
    partial class AnlageVerDruckDlg
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.wordButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // wordButton
            // 
            this.wordButton.Location = new System.Drawing.Point(600, 470);
            this.wordButton.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.wordButton.Name = "wordButton";
            this.wordButton.Size = new System.Drawing.Size(88, 27);
            this.wordButton.TabIndex = 0;
            this.wordButton.Text = "Word";
            this.wordButton.UseVisualStyleBackColor = true;
            this.wordButton.Click += new System.EventHandler(this.WordButton_Click);
            // 
            // AnlageVerDruckDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(933, 519);
            this.Controls.Add(this.wordButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AnlageVerDruckDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Anlagen drucken";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AnlageVerDruckDlg_FormClosing);
            this.Load += new System.EventHandler(this.AnlageVerDruckDlg_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button wordButton;
    }
}
