namespace Adr
{
    partial class SelStdManDlg
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            mandantenListBox = new System.Windows.Forms.ListBox();
            okButton = new System.Windows.Forms.Button();
            cancelButton = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // mandantenListBox
            // 
            mandantenListBox.FormattingEnabled = true;
            mandantenListBox.Location = new System.Drawing.Point(12, 12);
            mandantenListBox.Name = "mandantenListBox";
            mandantenListBox.Size = new System.Drawing.Size(250, 186);
            mandantenListBox.Sorted = true;
            mandantenListBox.TabIndex = 0;
            mandantenListBox.DoubleClick += MandantenListBox_DoubleClick;
            // 
            // okButton
            // 
            okButton.Location = new System.Drawing.Point(106, 208);
            okButton.Name = "okButton";
            okButton.Size = new System.Drawing.Size(75, 23);
            okButton.TabIndex = 1;
            okButton.Text = "OK";
            okButton.UseVisualStyleBackColor = true;
            okButton.Click += OkButton_Click;
            // 
            // cancelButton
            // 
            cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            cancelButton.Location = new System.Drawing.Point(187, 208);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new System.Drawing.Size(75, 23);
            cancelButton.TabIndex = 2;
            cancelButton.Text = "Abbrechen";
            cancelButton.UseVisualStyleBackColor = true;
            // 
            // SelStdManDlg
            // 
            AcceptButton = okButton;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = cancelButton;
            ClientSize = new System.Drawing.Size(274, 243);
            Controls.Add(cancelButton);
            Controls.Add(okButton);
            Controls.Add(mandantenListBox);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SelStdManDlg";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Standardmandant auswählen";
            Load += SelStdManDlg_Load;
            ResumeLayout(false);
        }

        #endregion

        private ListBox mandantenListBox;
        private Button okButton;
        private Button cancelButton;
    }
}
