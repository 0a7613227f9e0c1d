namespace CalriRo
{
    partial class OposSkonto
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
            summeLabel = new System.Windows.Forms.Label();
            summeTextBox = new BaseForms.GeldTextBox();
            prozentLabel = new System.Windows.Forms.Label();
            prozentTextBox = new System.Windows.Forms.TextBox();
            skontoLabel = new System.Windows.Forms.Label();
            skontoTextBox = new BaseForms.GeldTextBox();
            zahlbetragLabel = new System.Windows.Forms.Label();
            zahlbetragTextBox = new BaseForms.GeldTextBox();
            datumLabel = new System.Windows.Forms.Label();
            datumTextBox = new BaseForms.DatumTextBox();
            buchKontoLabel = new System.Windows.Forms.Label();
            buchKontoTextBox = new System.Windows.Forms.TextBox();
            textLabel = new System.Windows.Forms.Label();
            textTextBox = new System.Windows.Forms.TextBox();
            belegLabel = new System.Windows.Forms.Label();
            belegTextBox = new System.Windows.Forms.TextBox();
            okButton = new System.Windows.Forms.Button();
            cancelButton = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // summeLabel
            // 
            summeLabel.AutoSize = true;
            summeLabel.Location = new System.Drawing.Point(12, 15);
            summeLabel.Name = "summeLabel";
            summeLabel.Size = new System.Drawing.Size(100, 13);
            summeLabel.TabIndex = 0;
            summeLabel.Text = "Summe der Belege:";
            // 
            // summeTextBox
            // 
            summeTextBox.Location = new System.Drawing.Point(122, 12);
            summeTextBox.Name = "summeTextBox";
            summeTextBox.ReadOnly = true;
            summeTextBox.Size = new System.Drawing.Size(100, 20);
            summeTextBox.TabIndex = 1;
            summeTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // prozentLabel
            // 
            prozentLabel.AutoSize = true;
            prozentLabel.Location = new System.Drawing.Point(12, 43);
            prozentLabel.Name = "prozentLabel";
            prozentLabel.Size = new System.Drawing.Size(100, 13);
            prozentLabel.TabIndex = 2;
            prozentLabel.Text = "Skonto in %:";
            // 
            // prozentTextBox
            // 
            prozentTextBox.Location = new System.Drawing.Point(122, 40);
            prozentTextBox.Name = "prozentTextBox";
            prozentTextBox.Size = new System.Drawing.Size(60, 20);
            prozentTextBox.TabIndex = 3;
            prozentTextBox.TextChanged += ProzentTextBox_TextChanged;
            // 
            // skontoLabel
            // 
            skontoLabel.AutoSize = true;
            skontoLabel.Location = new System.Drawing.Point(12, 71);
            skontoLabel.Name = "skontoLabel";
            skontoLabel.Size = new System.Drawing.Size(100, 13);
            skontoLabel.TabIndex = 4;
            skontoLabel.Text = "Skontobetrag:";
            // 
            // skontoTextBox
            // 
            skontoTextBox.Location = new System.Drawing.Point(122, 68);
            skontoTextBox.Name = "skontoTextBox";
            skontoTextBox.Size = new System.Drawing.Size(100, 20);
            skontoTextBox.TabIndex = 5;
            skontoTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            skontoTextBox.TextChanged += SkontoTextBox_TextChanged;
            // 
            // zahlbetragLabel
            // 
            zahlbetragLabel.AutoSize = true;
            zahlbetragLabel.Location = new System.Drawing.Point(12, 99);
            zahlbetragLabel.Name = "zahlbetragLabel";
            zahlbetragLabel.Size = new System.Drawing.Size(100, 13);
            zahlbetragLabel.TabIndex = 6;
            zahlbetragLabel.Text = "Zahlbetrag:";
            // 
            // zahlbetragTextBox
            // 
            zahlbetragTextBox.Location = new System.Drawing.Point(122, 96);
            zahlbetragTextBox.Name = "zahlbetragTextBox";
            zahlbetragTextBox.ReadOnly = true;
            zahlbetragTextBox.Size = new System.Drawing.Size(100, 20);
            zahlbetragTextBox.TabIndex = 7;
            zahlbetragTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // datumLabel
            // 
            datumLabel.AutoSize = true;
            datumLabel.Location = new System.Drawing.Point(12, 127);
            datumLabel.Name = "datumLabel";
            datumLabel.Size = new System.Drawing.Size(100, 13);
            datumLabel.TabIndex = 8;
            datumLabel.Text = "Buchungsdatum:";
            // 
            // datumTextBox
            // 
            datumTextBox.Location = new System.Drawing.Point(122, 124);
            datumTextBox.Name = "datumTextBox";
            datumTextBox.Size = new System.Drawing.Size(100, 20);
            datumTextBox.TabIndex = 9;
            // 
            // buchKontoLabel
            // 
            buchKontoLabel.AutoSize = true;
            buchKontoLabel.Location = new System.Drawing.Point(12, 155);
            buchKontoLabel.Name = "buchKontoLabel";
            buchKontoLabel.Size = new System.Drawing.Size(100, 13);
            buchKontoLabel.TabIndex = 10;
            buchKontoLabel.Text = "Buchungskonto:";
            // 
            // buchKontoTextBox
            // 
            buchKontoTextBox.Location = new System.Drawing.Point(122, 152);
            buchKontoTextBox.Name = "buchKontoTextBox";
            buchKontoTextBox.Size = new System.Drawing.Size(100, 20);
            buchKontoTextBox.TabIndex = 11;
            // 
            // textLabel
            // 
            textLabel.AutoSize = true;
            textLabel.Location = new System.Drawing.Point(12, 183);
            textLabel.Name = "textLabel";
            textLabel.Size = new System.Drawing.Size(100, 13);
            textLabel.TabIndex = 12;
            textLabel.Text = "Buchungstext:";
            // 
            // textTextBox
            // 
            textTextBox.Location = new System.Drawing.Point(122, 180);
            textTextBox.Name = "textTextBox";
            textTextBox.Size = new System.Drawing.Size(220, 20);
            textTextBox.TabIndex = 13;
            // 
            // belegLabel
            // 
            belegLabel.AutoSize = true;
            belegLabel.Location = new System.Drawing.Point(12, 211);
            belegLabel.Name = "belegLabel";
            belegLabel.Size = new System.Drawing.Size(100, 13);
            belegLabel.TabIndex = 14;
            belegLabel.Text = "Skontobeleg:";
            // 
            // belegTextBox
            // 
            belegTextBox.Location = new System.Drawing.Point(122, 208);
            belegTextBox.Name = "belegTextBox";
            belegTextBox.Size = new System.Drawing.Size(100, 20);
            belegTextBox.TabIndex = 15;
            // 
            // okButton
            // 
            okButton.Location = new System.Drawing.Point(186, 244);
            okButton.Name = "okButton";
            okButton.Size = new System.Drawing.Size(75, 23);
            okButton.TabIndex = 16;
            okButton.Text = "OK";
            okButton.UseVisualStyleBackColor = true;
            okButton.Click += OkButton_Click;
            // 
            // cancelButton
            // 
            cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            cancelButton.Location = new System.Drawing.Point(267, 244);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new System.Drawing.Size(75, 23);
            cancelButton.TabIndex = 17;
            cancelButton.Text = "Abbrechen";
            cancelButton.UseVisualStyleBackColor = true;
            // 
            // OposSkonto
            // 
            AcceptButton = okButton;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = cancelButton;
            ClientSize = new System.Drawing.Size(354, 279);
            Controls.Add(cancelButton);
            Controls.Add(okButton);
            Controls.Add(belegTextBox);
            Controls.Add(belegLabel);
            Controls.Add(textTextBox);
            Controls.Add(textLabel);
            Controls.Add(buchKontoTextBox);
            Controls.Add(buchKontoLabel);
            Controls.Add(datumTextBox);
            Controls.Add(datumLabel);
            Controls.Add(zahlbetragTextBox);
            Controls.Add(zahlbetragLabel);
            Controls.Add(skontoTextBox);
            Controls.Add(skontoLabel);
            Controls.Add(prozentTextBox);
            Controls.Add(prozentLabel);
            Controls.Add(summeTextBox);
            Controls.Add(summeLabel);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "OposSkonto";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "OPOS - Skonto";
            ResumeLayout(false);
            PerformLayout();
        }

        private Label summeLabel;
        private BaseForms.GeldTextBox summeTextBox;
        private Label prozentLabel;
        private TextBox prozentTextBox;
        private Label skontoLabel;
        private BaseForms.GeldTextBox skontoTextBox;
        private Label zahlbetragLabel;
        private BaseForms.GeldTextBox zahlbetragTextBox;
        private Label datumLabel;
        private BaseForms.DatumTextBox datumTextBox;
        private Label buchKontoLabel;
        private TextBox buchKontoTextBox;
        private Label textLabel;
        private TextBox textTextBox;
        private Label belegLabel;
        private TextBox belegTextBox;
        private Button okButton;
        private Button cancelButton;
    }
}
