namespace Adr
{
    partial class SearchDlg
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
            searchLabel = new System.Windows.Forms.Label();
            searchTextBox = new System.Windows.Forms.TextBox();
            feldLabel = new System.Windows.Forms.Label();
            feldComboBox = new System.Windows.Forms.ComboBox();
            okButton = new System.Windows.Forms.Button();
            cancelButton = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // searchLabel
            // 
            searchLabel.AutoSize = true;
            searchLabel.Location = new System.Drawing.Point(12, 18);
            searchLabel.Name = "searchLabel";
            searchLabel.Size = new System.Drawing.Size(68, 13);
            searchLabel.TabIndex = 0;
            searchLabel.Text = "Suchbegriff:";
            // 
            // searchTextBox
            // 
            searchTextBox.Location = new System.Drawing.Point(95, 15);
            searchTextBox.Name = "searchTextBox";
            searchTextBox.Size = new System.Drawing.Size(220, 20);
            searchTextBox.TabIndex = 1;
            // 
            // feldLabel
            // 
            feldLabel.AutoSize = true;
            feldLabel.Location = new System.Drawing.Point(12, 47);
            feldLabel.Name = "feldLabel";
            feldLabel.Size = new System.Drawing.Size(58, 13);
            feldLabel.TabIndex = 2;
            feldLabel.Text = "Suchen in:";
            // 
            // feldComboBox
            // 
            feldComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            feldComboBox.FormattingEnabled = true;
            feldComboBox.Items.AddRange(new object[] { "Alle Felder", "Kundennummer", "Namen", "Ort / PLZ", "Straße", "Telefonnummern" });
            feldComboBox.Location = new System.Drawing.Point(95, 44);
            feldComboBox.Name = "feldComboBox";
            feldComboBox.Size = new System.Drawing.Size(220, 21);
            feldComboBox.TabIndex = 3;
            // 
            // okButton
            // 
            okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            okButton.Location = new System.Drawing.Point(159, 80);
            okButton.Name = "okButton";
            okButton.Size = new System.Drawing.Size(75, 23);
            okButton.TabIndex = 4;
            okButton.Text = "Suchen";
            okButton.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            cancelButton.Location = new System.Drawing.Point(240, 80);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new System.Drawing.Size(75, 23);
            cancelButton.TabIndex = 5;
            cancelButton.Text = "Abbrechen";
            cancelButton.UseVisualStyleBackColor = true;
            // 
            // SearchDlg
            // 
            AcceptButton = okButton;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = cancelButton;
            ClientSize = new System.Drawing.Size(327, 115);
            Controls.Add(cancelButton);
            Controls.Add(okButton);
            Controls.Add(feldComboBox);
            Controls.Add(feldLabel);
            Controls.Add(searchTextBox);
            Controls.Add(searchLabel);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SearchDlg";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Erweiterte Suche";
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private Label searchLabel;
        private TextBox searchTextBox;
        private Label feldLabel;
        private ComboBox feldComboBox;
        private Button okButton;
        private Button cancelButton;
    }
}
