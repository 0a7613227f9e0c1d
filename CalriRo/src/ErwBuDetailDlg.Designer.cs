namespace CalriRo
{
    partial class ErwBuDetailDlg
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
            buchungLabel = new System.Windows.Forms.Label();
            rechDatumLabel = new System.Windows.Forms.Label();
            rechDatumTextBox = new BaseForms.DatumTextBox();
            ustIdLabel = new System.Windows.Forms.Label();
            ustIdTextBox = new System.Windows.Forms.TextBox();
            beleg2Label = new System.Windows.Forms.Label();
            beleg2TextBox = new System.Windows.Forms.TextBox();
            kzLabel = new System.Windows.Forms.Label();
            kzTextBox = new System.Windows.Forms.TextBox();
            kreisLabel = new System.Windows.Forms.Label();
            kreisTextBox = new System.Windows.Forms.TextBox();
            kreis2Label = new System.Windows.Forms.Label();
            kreis2TextBox = new System.Windows.Forms.TextBox();
            kstvLabel = new System.Windows.Forms.Label();
            kstvTextBox = new System.Windows.Forms.TextBox();
            okButton = new System.Windows.Forms.Button();
            cancelButton = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // buchungLabel
            // 
            buchungLabel.AutoEllipsis = true;
            buchungLabel.Location = new System.Drawing.Point(12, 12);
            buchungLabel.Name = "buchungLabel";
            buchungLabel.Size = new System.Drawing.Size(340, 20);
            buchungLabel.TabIndex = 0;
            // 
            // rechDatumLabel
            // 
            rechDatumLabel.AutoSize = true;
            rechDatumLabel.Location = new System.Drawing.Point(12, 45);
            rechDatumLabel.Name = "rechDatumLabel";
            rechDatumLabel.Size = new System.Drawing.Size(100, 13);
            rechDatumLabel.TabIndex = 1;
            rechDatumLabel.Text = "Rechnungsdatum:";
            // 
            // rechDatumTextBox
            // 
            rechDatumTextBox.Location = new System.Drawing.Point(122, 42);
            rechDatumTextBox.Name = "rechDatumTextBox";
            rechDatumTextBox.Size = new System.Drawing.Size(100, 20);
            rechDatumTextBox.TabIndex = 2;
            // 
            // ustIdLabel
            // 
            ustIdLabel.AutoSize = true;
            ustIdLabel.Location = new System.Drawing.Point(12, 73);
            ustIdLabel.Name = "ustIdLabel";
            ustIdLabel.Size = new System.Drawing.Size(100, 13);
            ustIdLabel.TabIndex = 3;
            ustIdLabel.Text = "USt-IdNr.:";
            // 
            // ustIdTextBox
            // 
            ustIdTextBox.Location = new System.Drawing.Point(122, 70);
            ustIdTextBox.Name = "ustIdTextBox";
            ustIdTextBox.Size = new System.Drawing.Size(230, 20);
            ustIdTextBox.TabIndex = 4;
            // 
            // beleg2Label
            // 
            beleg2Label.AutoSize = true;
            beleg2Label.Location = new System.Drawing.Point(12, 101);
            beleg2Label.Name = "beleg2Label";
            beleg2Label.Size = new System.Drawing.Size(100, 13);
            beleg2Label.TabIndex = 5;
            beleg2Label.Text = "Beleg 2:";
            // 
            // beleg2TextBox
            // 
            beleg2TextBox.Location = new System.Drawing.Point(122, 98);
            beleg2TextBox.Name = "beleg2TextBox";
            beleg2TextBox.Size = new System.Drawing.Size(230, 20);
            beleg2TextBox.TabIndex = 6;
            // 
            // kzLabel
            // 
            kzLabel.AutoSize = true;
            kzLabel.Location = new System.Drawing.Point(12, 129);
            kzLabel.Name = "kzLabel";
            kzLabel.Size = new System.Drawing.Size(100, 13);
            kzLabel.TabIndex = 7;
            kzLabel.Text = "Kennzahl:";
            // 
            // kzTextBox
            // 
            kzTextBox.Location = new System.Drawing.Point(122, 126);
            kzTextBox.Name = "kzTextBox";
            kzTextBox.Size = new System.Drawing.Size(100, 20);
            kzTextBox.TabIndex = 8;
            // 
            // kreisLabel
            // 
            kreisLabel.AutoSize = true;
            kreisLabel.Location = new System.Drawing.Point(12, 157);
            kreisLabel.Name = "kreisLabel";
            kreisLabel.Size = new System.Drawing.Size(100, 13);
            kreisLabel.TabIndex = 9;
            kreisLabel.Text = "Kreis:";
            // 
            // kreisTextBox
            // 
            kreisTextBox.Location = new System.Drawing.Point(122, 154);
            kreisTextBox.Name = "kreisTextBox";
            kreisTextBox.Size = new System.Drawing.Size(100, 20);
            kreisTextBox.TabIndex = 10;
            // 
            // kreis2Label
            // 
            kreis2Label.AutoSize = true;
            kreis2Label.Location = new System.Drawing.Point(12, 185);
            kreis2Label.Name = "kreis2Label";
            kreis2Label.Size = new System.Drawing.Size(100, 13);
            kreis2Label.TabIndex = 11;
            kreis2Label.Text = "Kreis 2:";
            // 
            // kreis2TextBox
            // 
            kreis2TextBox.Location = new System.Drawing.Point(122, 182);
            kreis2TextBox.Name = "kreis2TextBox";
            kreis2TextBox.Size = new System.Drawing.Size(100, 20);
            kreis2TextBox.TabIndex = 12;
            // 
            // kstvLabel
            // 
            kstvLabel.AutoSize = true;
            kstvLabel.Location = new System.Drawing.Point(12, 213);
            kstvLabel.Name = "kstvLabel";
            kstvLabel.Size = new System.Drawing.Size(100, 13);
            kstvLabel.TabIndex = 13;
            kstvLabel.Text = "Kst.-Verteilung:";
            // 
            // kstvTextBox
            // 
            kstvTextBox.Location = new System.Drawing.Point(122, 210);
            kstvTextBox.Name = "kstvTextBox";
            kstvTextBox.Size = new System.Drawing.Size(230, 20);
            kstvTextBox.TabIndex = 14;
            // 
            // okButton
            // 
            okButton.Location = new System.Drawing.Point(196, 246);
            okButton.Name = "okButton";
            okButton.Size = new System.Drawing.Size(75, 23);
            okButton.TabIndex = 15;
            okButton.Text = "OK";
            okButton.UseVisualStyleBackColor = true;
            okButton.Click += OkButton_Click;
            // 
            // cancelButton
            // 
            cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            cancelButton.Location = new System.Drawing.Point(277, 246);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new System.Drawing.Size(75, 23);
            cancelButton.TabIndex = 16;
            cancelButton.Text = "Abbrechen";
            cancelButton.UseVisualStyleBackColor = true;
            // 
            // ErwBuDetailDlg
            // 
            AcceptButton = okButton;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = cancelButton;
            ClientSize = new System.Drawing.Size(364, 281);
            Controls.Add(cancelButton);
            Controls.Add(okButton);
            Controls.Add(kstvTextBox);
            Controls.Add(kstvLabel);
            Controls.Add(kreis2TextBox);
            Controls.Add(kreis2Label);
            Controls.Add(kreisTextBox);
            Controls.Add(kreisLabel);
            Controls.Add(kzTextBox);
            Controls.Add(kzLabel);
            Controls.Add(beleg2TextBox);
            Controls.Add(beleg2Label);
            Controls.Add(ustIdTextBox);
            Controls.Add(ustIdLabel);
            Controls.Add(rechDatumTextBox);
            Controls.Add(rechDatumLabel);
            Controls.Add(buchungLabel);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ErwBuDetailDlg";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Erweiterte Buchungsdaten";
            ResumeLayout(false);
            PerformLayout();
        }

        private Label buchungLabel;
        private Label rechDatumLabel;
        private BaseForms.DatumTextBox rechDatumTextBox;
        private Label ustIdLabel;
        private TextBox ustIdTextBox;
        private Label beleg2Label;
        private TextBox beleg2TextBox;
        private Label kzLabel;
        private TextBox kzTextBox;
        private Label kreisLabel;
        private TextBox kreisTextBox;
        private Label kreis2Label;
        private TextBox kreis2TextBox;
        private Label kstvLabel;
        private TextBox kstvTextBox;
        private Button okButton;
        private Button cancelButton;
    }
}
