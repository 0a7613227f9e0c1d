using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CalriRo
{
    public partial class KtoEdit
    {
        private IContainer components;
        private Label label1;
        private TextBox textTextBox;
        private Label label2;
        private NumericUpDown ustkUpDown;
        private Label label3;
        private NumericUpDown bilUpDown;
        private Label label4;
        private NumericUpDown guvUpDown;
        private Label label5;
        private NumericUpDown bwaUpDown;
        private Label label6;
        private NumericUpDown euerUpDown;
        private CheckBox anlageCheckBox;
        private CheckBox dichtCheckBox;
        private CheckBox zsummeCheckBox;
        private CheckBox keinraffCheckBox;
        private Button okButton;
        private Button cancelButton;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            label1 = new Label();
            textTextBox = new TextBox();
            label2 = new Label();
            ustkUpDown = new NumericUpDown();
            label3 = new Label();
            bilUpDown = new NumericUpDown();
            label4 = new Label();
            guvUpDown = new NumericUpDown();
            label5 = new Label();
            bwaUpDown = new NumericUpDown();
            label6 = new Label();
            euerUpDown = new NumericUpDown();
            anlageCheckBox = new CheckBox();
            dichtCheckBox = new CheckBox();
            zsummeCheckBox = new CheckBox();
            keinraffCheckBox = new CheckBox();
            okButton = new Button();
            cancelButton = new Button();
            ((ISupportInitialize)ustkUpDown).BeginInit();
            ((ISupportInitialize)bilUpDown).BeginInit();
            ((ISupportInitialize)guvUpDown).BeginInit();
            ((ISupportInitialize)bwaUpDown).BeginInit();
            ((ISupportInitialize)euerUpDown).BeginInit();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(12, 15);
            label1.Text = "Bezeichnung:";
            label1.Name = "label1";
            // 
            // textTextBox
            // 
            textTextBox.Location = new Point(110, 12);
            textTextBox.Size = new Size(220, 20);
            textTextBox.TabIndex = 0;
            textTextBox.Name = "textTextBox";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(12, 41);
            label2.Text = "Steuerschlüssel:";
            label2.Name = "label2";
            // 
            // ustkUpDown
            // 
            ustkUpDown.Location = new Point(110, 38);
            ustkUpDown.Size = new Size(50, 20);
            ustkUpDown.TabIndex = 1;
            ustkUpDown.Minimum = 0;
            ustkUpDown.Maximum = 99;
            ustkUpDown.Name = "ustkUpDown";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(12, 67);
            label3.Text = "Bilanzposten:";
            label3.Name = "label3";
            // 
            // bilUpDown
            // 
            bilUpDown.Location = new Point(110, 64);
            bilUpDown.Size = new Size(70, 20);
            bilUpDown.TabIndex = 2;
            bilUpDown.Minimum = 0;
            bilUpDown.Maximum = 99999;
            bilUpDown.Name = "bilUpDown";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(12, 93);
            label4.Text = "GuV-Posten:";
            label4.Name = "label4";
            // 
            // guvUpDown
            // 
            guvUpDown.Location = new Point(110, 90);
            guvUpDown.Size = new Size(70, 20);
            guvUpDown.TabIndex = 3;
            guvUpDown.Minimum = 0;
            guvUpDown.Maximum = 99999;
            guvUpDown.Name = "guvUpDown";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new Point(12, 119);
            label5.Text = "BWA-Posten:";
            label5.Name = "label5";
            // 
            // bwaUpDown
            // 
            bwaUpDown.Location = new Point(110, 116);
            bwaUpDown.Size = new Size(70, 20);
            bwaUpDown.TabIndex = 4;
            bwaUpDown.Minimum = 0;
            bwaUpDown.Maximum = 999;
            bwaUpDown.Name = "bwaUpDown";
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new Point(12, 145);
            label6.Text = "EÜR-Kennzahl:";
            label6.Name = "label6";
            // 
            // euerUpDown
            // 
            euerUpDown.Location = new Point(110, 142);
            euerUpDown.Size = new Size(70, 20);
            euerUpDown.TabIndex = 5;
            euerUpDown.Minimum = 0;
            euerUpDown.Maximum = 9999;
            euerUpDown.Name = "euerUpDown";
            // 
            // anlageCheckBox
            // 
            anlageCheckBox.AutoSize = true;
            anlageCheckBox.Location = new Point(200, 65);
            anlageCheckBox.TabIndex = 6;
            anlageCheckBox.Text = "Anlagekonto";
            anlageCheckBox.UseVisualStyleBackColor = true;
            anlageCheckBox.Name = "anlageCheckBox";
            // 
            // dichtCheckBox
            // 
            dichtCheckBox.AutoSize = true;
            dichtCheckBox.Location = new Point(200, 91);
            dichtCheckBox.TabIndex = 7;
            dichtCheckBox.Text = "Dicht";
            dichtCheckBox.UseVisualStyleBackColor = true;
            dichtCheckBox.Name = "dichtCheckBox";
            // 
            // zsummeCheckBox
            // 
            zsummeCheckBox.AutoSize = true;
            zsummeCheckBox.Location = new Point(200, 117);
            zsummeCheckBox.TabIndex = 8;
            zsummeCheckBox.Text = "Zwischensumme";
            zsummeCheckBox.UseVisualStyleBackColor = true;
            zsummeCheckBox.Name = "zsummeCheckBox";
            // 
            // keinraffCheckBox
            // 
            keinraffCheckBox.AutoSize = true;
            keinraffCheckBox.Location = new Point(200, 143);
            keinraffCheckBox.TabIndex = 9;
            keinraffCheckBox.Text = "Keine Raffung";
            keinraffCheckBox.UseVisualStyleBackColor = true;
            keinraffCheckBox.Name = "keinraffCheckBox";
            // 
            // okButton
            // 
            okButton.Location = new Point(174, 176);
            okButton.Size = new Size(75, 23);
            okButton.TabIndex = 10;
            okButton.Text = "OK";
            okButton.UseVisualStyleBackColor = true;
            okButton.Name = "okButton";
            okButton.Click += OkButton_Click;
            // 
            // cancelButton
            // 
            cancelButton.Location = new Point(255, 176);
            cancelButton.Size = new Size(75, 23);
            cancelButton.TabIndex = 11;
            cancelButton.Text = "Abbrechen";
            cancelButton.UseVisualStyleBackColor = true;
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Name = "cancelButton";
            // 
            // KtoEdit
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = cancelButton;
            ClientSize = new Size(342, 211);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Konto";
            Controls.Add(label1);
            Controls.Add(textTextBox);
            Controls.Add(label2);
            Controls.Add(ustkUpDown);
            Controls.Add(label3);
            Controls.Add(bilUpDown);
            Controls.Add(label4);
            Controls.Add(guvUpDown);
            Controls.Add(label5);
            Controls.Add(bwaUpDown);
            Controls.Add(label6);
            Controls.Add(euerUpDown);
            Controls.Add(anlageCheckBox);
            Controls.Add(dichtCheckBox);
            Controls.Add(zsummeCheckBox);
            Controls.Add(keinraffCheckBox);
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            Name = "KtoEdit";
            ((ISupportInitialize)ustkUpDown).EndInit();
            ((ISupportInitialize)bilUpDown).EndInit();
            ((ISupportInitialize)guvUpDown).EndInit();
            ((ISupportInitialize)bwaUpDown).EndInit();
            ((ISupportInitialize)euerUpDown).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
