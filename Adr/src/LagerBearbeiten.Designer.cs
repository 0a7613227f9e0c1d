namespace Adr
{
    partial class LagerBearbeiten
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
            artNrLabel = new System.Windows.Forms.Label();
            artNrTextBox = new System.Windows.Forms.TextBox();
            textLabel = new System.Windows.Forms.Label();
            textTextBox = new System.Windows.Forms.TextBox();
            mengeLabel = new System.Windows.Forms.Label();
            mengeTextBox = new System.Windows.Forms.TextBox();
            preisLabel = new System.Windows.Forms.Label();
            preisTextBox = new BaseForms.GeldTextBox();
            okButton = new System.Windows.Forms.Button();
            cancelButton = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // artNrLabel
            // 
            artNrLabel.AutoSize = true;
            artNrLabel.Location = new System.Drawing.Point(12, 18);
            artNrLabel.Name = "artNrLabel";
            artNrLabel.Size = new System.Drawing.Size(70, 13);
            artNrLabel.TabIndex = 0;
            artNrLabel.Text = "Artikel-Nr.:";
            // 
            // artNrTextBox
            // 
            artNrTextBox.Location = new System.Drawing.Point(95, 15);
            artNrTextBox.Name = "artNrTextBox";
            artNrTextBox.ReadOnly = true;
            artNrTextBox.Size = new System.Drawing.Size(100, 20);
            artNrTextBox.TabIndex = 1;
            // 
            // textLabel
            // 
            textLabel.AutoSize = true;
            textLabel.Location = new System.Drawing.Point(12, 46);
            textLabel.Name = "textLabel";
            textLabel.Size = new System.Drawing.Size(70, 13);
            textLabel.TabIndex = 2;
            textLabel.Text = "Bezeichnung:";
            // 
            // textTextBox
            // 
            textTextBox.Location = new System.Drawing.Point(95, 43);
            textTextBox.Name = "textTextBox";
            textTextBox.Size = new System.Drawing.Size(260, 20);
            textTextBox.TabIndex = 3;
            // 
            // mengeLabel
            // 
            mengeLabel.AutoSize = true;
            mengeLabel.Location = new System.Drawing.Point(12, 74);
            mengeLabel.Name = "mengeLabel";
            mengeLabel.Size = new System.Drawing.Size(70, 13);
            mengeLabel.TabIndex = 4;
            mengeLabel.Text = "Menge:";
            // 
            // mengeTextBox
            // 
            mengeTextBox.Location = new System.Drawing.Point(95, 71);
            mengeTextBox.Name = "mengeTextBox";
            mengeTextBox.Size = new System.Drawing.Size(80, 20);
            mengeTextBox.TabIndex = 5;
            // 
            // preisLabel
            // 
            preisLabel.AutoSize = true;
            preisLabel.Location = new System.Drawing.Point(12, 102);
            preisLabel.Name = "preisLabel";
            preisLabel.Size = new System.Drawing.Size(70, 13);
            preisLabel.TabIndex = 6;
            preisLabel.Text = "Preis:";
            // 
            // preisTextBox
            // 
            preisTextBox.Location = new System.Drawing.Point(95, 99);
            preisTextBox.Name = "preisTextBox";
            preisTextBox.Size = new System.Drawing.Size(100, 20);
            preisTextBox.TabIndex = 7;
            // 
            // okButton
            // 
            okButton.Location = new System.Drawing.Point(199, 130);
            okButton.Name = "okButton";
            okButton.Size = new System.Drawing.Size(75, 23);
            okButton.TabIndex = 8;
            okButton.Text = "OK";
            okButton.UseVisualStyleBackColor = true;
            okButton.Click += OkButton_Click;
            // 
            // cancelButton
            // 
            cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            cancelButton.Location = new System.Drawing.Point(280, 130);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new System.Drawing.Size(75, 23);
            cancelButton.TabIndex = 9;
            cancelButton.Text = "Abbrechen";
            cancelButton.UseVisualStyleBackColor = true;
            // 
            // LagerBearbeiten
            // 
            AcceptButton = okButton;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = cancelButton;
            ClientSize = new System.Drawing.Size(367, 165);
            Controls.Add(cancelButton);
            Controls.Add(okButton);
            Controls.Add(artNrTextBox);
            Controls.Add(artNrLabel);
            Controls.Add(textTextBox);
            Controls.Add(textLabel);
            Controls.Add(mengeTextBox);
            Controls.Add(mengeLabel);
            Controls.Add(preisTextBox);
            Controls.Add(preisLabel);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "LagerBearbeiten";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Posten bearbeiten";
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private Label artNrLabel;
        private TextBox artNrTextBox;
        private Label textLabel;
        private TextBox textTextBox;
        private Label mengeLabel;
        private TextBox mengeTextBox;
        private Label preisLabel;
        private BaseForms.GeldTextBox preisTextBox;
        private Button okButton;
        private Button cancelButton;
    }
}
