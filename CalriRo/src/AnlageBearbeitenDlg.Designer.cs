namespace CalriRo
{
    partial class AnlageBearbeitenDlg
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
            kontoLabel = new System.Windows.Forms.Label();
            kontoTextBox = new System.Windows.Forms.TextBox();
            textLabel = new System.Windows.Forms.Label();
            textTextBox = new System.Windows.Forms.TextBox();
            datumLabel = new System.Windows.Forms.Label();
            datumTextBox = new BaseForms.DatumTextBox();
            ahkLabel = new System.Windows.Forms.Label();
            ahkTextBox = new BaseForms.GeldTextBox();
            ndLabel = new System.Windows.Forms.Label();
            ndTextBox = new System.Windows.Forms.TextBox();
            buchVjLabel = new System.Windows.Forms.Label();
            buchVjTextBox = new BaseForms.GeldTextBox();
            zugangLabel = new System.Windows.Forms.Label();
            zugangTextBox = new BaseForms.GeldTextBox();
            abgangLabel = new System.Windows.Forms.Label();
            abgangTextBox = new BaseForms.GeldTextBox();
            afaLabel = new System.Windows.Forms.Label();
            afaTextBox = new BaseForms.GeldTextBox();
            okButton = new System.Windows.Forms.Button();
            cancelButton = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // kontoLabel
            // 
            kontoLabel.AutoSize = true;
            kontoLabel.Location = new System.Drawing.Point(12, 15);
            kontoLabel.Name = "kontoLabel";
            kontoLabel.Size = new System.Drawing.Size(120, 13);
            kontoLabel.TabIndex = 0;
            kontoLabel.Text = "Konto:";
            // 
            // kontoTextBox
            // 
            kontoTextBox.Location = new System.Drawing.Point(142, 12);
            kontoTextBox.Name = "kontoTextBox";
            kontoTextBox.Size = new System.Drawing.Size(100, 20);
            kontoTextBox.TabIndex = 1;
            // 
            // textLabel
            // 
            textLabel.AutoSize = true;
            textLabel.Location = new System.Drawing.Point(12, 43);
            textLabel.Name = "textLabel";
            textLabel.Size = new System.Drawing.Size(120, 13);
            textLabel.TabIndex = 2;
            textLabel.Text = "Bezeichnung:";
            // 
            // textTextBox
            // 
            textTextBox.Location = new System.Drawing.Point(142, 40);
            textTextBox.Name = "textTextBox";
            textTextBox.Size = new System.Drawing.Size(200, 20);
            textTextBox.TabIndex = 3;
            // 
            // datumLabel
            // 
            datumLabel.AutoSize = true;
            datumLabel.Location = new System.Drawing.Point(12, 71);
            datumLabel.Name = "datumLabel";
            datumLabel.Size = new System.Drawing.Size(120, 13);
            datumLabel.TabIndex = 4;
            datumLabel.Text = "Anschaffungsdatum:";
            // 
            // datumTextBox
            // 
            datumTextBox.Location = new System.Drawing.Point(142, 68);
            datumTextBox.Name = "datumTextBox";
            datumTextBox.Size = new System.Drawing.Size(100, 20);
            datumTextBox.TabIndex = 5;
            // 
            // ahkLabel
            // 
            ahkLabel.AutoSize = true;
            ahkLabel.Location = new System.Drawing.Point(12, 99);
            ahkLabel.Name = "ahkLabel";
            ahkLabel.Size = new System.Drawing.Size(120, 13);
            ahkLabel.TabIndex = 6;
            ahkLabel.Text = "AK/HK:";
            // 
            // ahkTextBox
            // 
            ahkTextBox.Location = new System.Drawing.Point(142, 96);
            ahkTextBox.Name = "ahkTextBox";
            ahkTextBox.Size = new System.Drawing.Size(100, 20);
            ahkTextBox.TabIndex = 7;
            ahkTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // ndLabel
            // 
            ndLabel.AutoSize = true;
            ndLabel.Location = new System.Drawing.Point(12, 127);
            ndLabel.Name = "ndLabel";
            ndLabel.Size = new System.Drawing.Size(120, 13);
            ndLabel.TabIndex = 8;
            ndLabel.Text = "Nutzungsdauer (Jahre):";
            // 
            // ndTextBox
            // 
            ndTextBox.Location = new System.Drawing.Point(142, 124);
            ndTextBox.Name = "ndTextBox";
            ndTextBox.Size = new System.Drawing.Size(40, 20);
            ndTextBox.TabIndex = 9;
            // 
            // buchVjLabel
            // 
            buchVjLabel.AutoSize = true;
            buchVjLabel.Location = new System.Drawing.Point(12, 155);
            buchVjLabel.Name = "buchVjLabel";
            buchVjLabel.Size = new System.Drawing.Size(120, 13);
            buchVjLabel.TabIndex = 10;
            buchVjLabel.Text = "Buchwert Beginn:";
            // 
            // buchVjTextBox
            // 
            buchVjTextBox.Location = new System.Drawing.Point(142, 152);
            buchVjTextBox.Name = "buchVjTextBox";
            buchVjTextBox.Size = new System.Drawing.Size(100, 20);
            buchVjTextBox.TabIndex = 11;
            buchVjTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // zugangLabel
            // 
            zugangLabel.AutoSize = true;
            zugangLabel.Location = new System.Drawing.Point(12, 183);
            zugangLabel.Name = "zugangLabel";
            zugangLabel.Size = new System.Drawing.Size(120, 13);
            zugangLabel.TabIndex = 12;
            zugangLabel.Text = "Zugang:";
            // 
            // zugangTextBox
            // 
            zugangTextBox.Location = new System.Drawing.Point(142, 180);
            zugangTextBox.Name = "zugangTextBox";
            zugangTextBox.Size = new System.Drawing.Size(100, 20);
            zugangTextBox.TabIndex = 13;
            zugangTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // abgangLabel
            // 
            abgangLabel.AutoSize = true;
            abgangLabel.Location = new System.Drawing.Point(12, 211);
            abgangLabel.Name = "abgangLabel";
            abgangLabel.Size = new System.Drawing.Size(120, 13);
            abgangLabel.TabIndex = 14;
            abgangLabel.Text = "Abgang:";
            // 
            // abgangTextBox
            // 
            abgangTextBox.Location = new System.Drawing.Point(142, 208);
            abgangTextBox.Name = "abgangTextBox";
            abgangTextBox.Size = new System.Drawing.Size(100, 20);
            abgangTextBox.TabIndex = 15;
            abgangTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // afaLabel
            // 
            afaLabel.AutoSize = true;
            afaLabel.Location = new System.Drawing.Point(12, 239);
            afaLabel.Name = "afaLabel";
            afaLabel.Size = new System.Drawing.Size(120, 13);
            afaLabel.TabIndex = 16;
            afaLabel.Text = "AfA:";
            // 
            // afaTextBox
            // 
            afaTextBox.Location = new System.Drawing.Point(142, 236);
            afaTextBox.Name = "afaTextBox";
            afaTextBox.Size = new System.Drawing.Size(100, 20);
            afaTextBox.TabIndex = 17;
            afaTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // okButton
            // 
            okButton.Location = new System.Drawing.Point(186, 272);
            okButton.Name = "okButton";
            okButton.Size = new System.Drawing.Size(75, 23);
            okButton.TabIndex = 18;
            okButton.Text = "OK";
            okButton.UseVisualStyleBackColor = true;
            okButton.Click += OkButton_Click;
            // 
            // cancelButton
            // 
            cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            cancelButton.Location = new System.Drawing.Point(267, 272);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new System.Drawing.Size(75, 23);
            cancelButton.TabIndex = 19;
            cancelButton.Text = "Abbrechen";
            cancelButton.UseVisualStyleBackColor = true;
            // 
            // AnlageBearbeitenDlg
            // 
            AcceptButton = okButton;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = cancelButton;
            ClientSize = new System.Drawing.Size(354, 307);
            Controls.Add(cancelButton);
            Controls.Add(okButton);
            Controls.Add(afaTextBox);
            Controls.Add(afaLabel);
            Controls.Add(abgangTextBox);
            Controls.Add(abgangLabel);
            Controls.Add(zugangTextBox);
            Controls.Add(zugangLabel);
            Controls.Add(buchVjTextBox);
            Controls.Add(buchVjLabel);
            Controls.Add(ndTextBox);
            Controls.Add(ndLabel);
            Controls.Add(ahkTextBox);
            Controls.Add(ahkLabel);
            Controls.Add(datumTextBox);
            Controls.Add(datumLabel);
            Controls.Add(textTextBox);
            Controls.Add(textLabel);
            Controls.Add(kontoTextBox);
            Controls.Add(kontoLabel);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AnlageBearbeitenDlg";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Anlage bearbeiten";
            ResumeLayout(false);
            PerformLayout();
        }

        private Label kontoLabel;
        private TextBox kontoTextBox;
        private Label textLabel;
        private TextBox textTextBox;
        private Label datumLabel;
        private BaseForms.DatumTextBox datumTextBox;
        private Label ahkLabel;
        private BaseForms.GeldTextBox ahkTextBox;
        private Label ndLabel;
        private TextBox ndTextBox;
        private Label buchVjLabel;
        private BaseForms.GeldTextBox buchVjTextBox;
        private Label zugangLabel;
        private BaseForms.GeldTextBox zugangTextBox;
        private Label abgangLabel;
        private BaseForms.GeldTextBox abgangTextBox;
        private Label afaLabel;
        private BaseForms.GeldTextBox afaTextBox;
        private Button okButton;
        private Button cancelButton;
    }
}
