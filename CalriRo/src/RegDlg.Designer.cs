namespace CalriRo
{
    partial class RegDlg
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
            statusLabel = new System.Windows.Forms.Label();
            kdNrLabel = new System.Windows.Forms.Label();
            kdNrTextBox = new System.Windows.Forms.TextBox();
            regNrLabel = new System.Windows.Forms.Label();
            regNrTextBox = new System.Windows.Forms.TextBox();
            okButton = new System.Windows.Forms.Button();
            cancelButton = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // statusLabel
            // 
            statusLabel.Location = new System.Drawing.Point(12, 12);
            statusLabel.Name = "statusLabel";
            statusLabel.Size = new System.Drawing.Size(300, 20);
            statusLabel.TabIndex = 0;
            // 
            // kdNrLabel
            // 
            kdNrLabel.AutoSize = true;
            kdNrLabel.Location = new System.Drawing.Point(12, 45);
            kdNrLabel.Name = "kdNrLabel";
            kdNrLabel.Size = new System.Drawing.Size(90, 13);
            kdNrLabel.TabIndex = 1;
            kdNrLabel.Text = "Kundennummer:";
            // 
            // kdNrTextBox
            // 
            kdNrTextBox.Location = new System.Drawing.Point(122, 42);
            kdNrTextBox.Name = "kdNrTextBox";
            kdNrTextBox.Size = new System.Drawing.Size(190, 20);
            kdNrTextBox.TabIndex = 2;
            // 
            // regNrLabel
            // 
            regNrLabel.AutoSize = true;
            regNrLabel.Location = new System.Drawing.Point(12, 73);
            regNrLabel.Name = "regNrLabel";
            regNrLabel.Size = new System.Drawing.Size(90, 13);
            regNrLabel.TabIndex = 3;
            regNrLabel.Text = "Registriernummer:";
            // 
            // regNrTextBox
            // 
            regNrTextBox.Location = new System.Drawing.Point(122, 70);
            regNrTextBox.Name = "regNrTextBox";
            regNrTextBox.Size = new System.Drawing.Size(190, 20);
            regNrTextBox.TabIndex = 4;
            // 
            // okButton
            // 
            okButton.Location = new System.Drawing.Point(156, 105);
            okButton.Name = "okButton";
            okButton.Size = new System.Drawing.Size(75, 23);
            okButton.TabIndex = 5;
            okButton.Text = "OK";
            okButton.UseVisualStyleBackColor = true;
            okButton.Click += OkButton_Click;
            // 
            // cancelButton
            // 
            cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            cancelButton.Location = new System.Drawing.Point(237, 105);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new System.Drawing.Size(75, 23);
            cancelButton.TabIndex = 6;
            cancelButton.Text = "Abbrechen";
            cancelButton.UseVisualStyleBackColor = true;
            // 
            // RegDlg
            // 
            AcceptButton = okButton;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = cancelButton;
            ClientSize = new System.Drawing.Size(324, 140);
            Controls.Add(cancelButton);
            Controls.Add(okButton);
            Controls.Add(regNrTextBox);
            Controls.Add(regNrLabel);
            Controls.Add(kdNrTextBox);
            Controls.Add(kdNrLabel);
            Controls.Add(statusLabel);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "RegDlg";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Registrieren";
            Load += RegDlg_Load;
            ResumeLayout(false);
            PerformLayout();
        }

        private Label statusLabel;
        private Label kdNrLabel;
        private TextBox kdNrTextBox;
        private Label regNrLabel;
        private TextBox regNrTextBox;
        private Button okButton;
        private Button cancelButton;
    }
}
