namespace Adr
{
    partial class MerkDlg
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
            adrLabel = new System.Windows.Forms.Label();
            adrListBox = new System.Windows.Forms.ListBox();
            merkLabel = new System.Windows.Forms.Label();
            merkListBox = new System.Windows.Forms.CheckedListBox();
            neuTextBox = new System.Windows.Forms.TextBox();
            neuButton = new System.Windows.Forms.Button();
            entfernenButton = new System.Windows.Forms.Button();
            okButton = new System.Windows.Forms.Button();
            cancelButton = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // adrLabel
            // 
            adrLabel.AutoSize = true;
            adrLabel.Location = new System.Drawing.Point(12, 9);
            adrLabel.Name = "adrLabel";
            adrLabel.Size = new System.Drawing.Size(56, 13);
            adrLabel.TabIndex = 0;
            adrLabel.Text = "Adressen:";
            // 
            // adrListBox
            // 
            adrListBox.FormattingEnabled = true;
            adrListBox.Location = new System.Drawing.Point(12, 25);
            adrListBox.Name = "adrListBox";
            adrListBox.Size = new System.Drawing.Size(260, 290);
            adrListBox.TabIndex = 1;
            adrListBox.SelectedIndexChanged += AdrListBox_SelectedIndexChanged;
            // 
            // merkLabel
            // 
            merkLabel.AutoSize = true;
            merkLabel.Location = new System.Drawing.Point(284, 9);
            merkLabel.Name = "merkLabel";
            merkLabel.Size = new System.Drawing.Size(59, 13);
            merkLabel.TabIndex = 2;
            merkLabel.Text = "Merkmale:";
            // 
            // merkListBox
            // 
            merkListBox.CheckOnClick = true;
            merkListBox.FormattingEnabled = true;
            merkListBox.Location = new System.Drawing.Point(284, 25);
            merkListBox.Name = "merkListBox";
            merkListBox.Size = new System.Drawing.Size(200, 229);
            merkListBox.TabIndex = 3;
            merkListBox.ItemCheck += MerkListBox_ItemCheck;
            // 
            // neuTextBox
            // 
            neuTextBox.Location = new System.Drawing.Point(284, 263);
            neuTextBox.Name = "neuTextBox";
            neuTextBox.Size = new System.Drawing.Size(119, 20);
            neuTextBox.TabIndex = 4;
            // 
            // neuButton
            // 
            neuButton.Location = new System.Drawing.Point(409, 261);
            neuButton.Name = "neuButton";
            neuButton.Size = new System.Drawing.Size(75, 23);
            neuButton.TabIndex = 5;
            neuButton.Text = "Neu";
            neuButton.UseVisualStyleBackColor = true;
            neuButton.Click += NeuButton_Click;
            // 
            // entfernenButton
            // 
            entfernenButton.Location = new System.Drawing.Point(409, 290);
            entfernenButton.Name = "entfernenButton";
            entfernenButton.Size = new System.Drawing.Size(75, 23);
            entfernenButton.TabIndex = 6;
            entfernenButton.Text = "Entfernen";
            entfernenButton.UseVisualStyleBackColor = true;
            entfernenButton.Click += EntfernenButton_Click;
            // 
            // okButton
            // 
            okButton.Location = new System.Drawing.Point(328, 330);
            okButton.Name = "okButton";
            okButton.Size = new System.Drawing.Size(75, 23);
            okButton.TabIndex = 7;
            okButton.Text = "OK";
            okButton.UseVisualStyleBackColor = true;
            okButton.Click += OkButton_Click;
            // 
            // cancelButton
            // 
            cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            cancelButton.Location = new System.Drawing.Point(409, 330);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new System.Drawing.Size(75, 23);
            cancelButton.TabIndex = 8;
            cancelButton.Text = "Abbrechen";
            cancelButton.UseVisualStyleBackColor = true;
            // 
            // MerkDlg
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = cancelButton;
            ClientSize = new System.Drawing.Size(496, 365);
            Controls.Add(cancelButton);
            Controls.Add(okButton);
            Controls.Add(entfernenButton);
            Controls.Add(neuButton);
            Controls.Add(neuTextBox);
            Controls.Add(merkListBox);
            Controls.Add(merkLabel);
            Controls.Add(adrListBox);
            Controls.Add(adrLabel);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "MerkDlg";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Merkmale";
            Load += MerkDlg_Load;
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private Label adrLabel;
        private ListBox adrListBox;
        private Label merkLabel;
        private CheckedListBox merkListBox;
        private TextBox neuTextBox;
        private Button neuButton;
        private Button entfernenButton;
        private Button okButton;
        private Button cancelButton;
    }
}
