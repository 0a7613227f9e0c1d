using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CalriRo
{
    public partial class AbrFestDlg
    {
        private IContainer components;
        private Label label1;
        private ComboBox abrComboBox;
        private Label label2;
        private BaseForms.DatumTextBox datumTextBox;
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
            abrComboBox = new ComboBox();
            label2 = new Label();
            datumTextBox = new BaseForms.DatumTextBox();
            okButton = new Button();
            cancelButton = new Button();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(12, 15);
            label1.Text = "Festschreiben bis:";
            label1.Name = "label1";
            // 
            // abrComboBox
            // 
            abrComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            abrComboBox.Location = new Point(120, 12);
            abrComboBox.Size = new Size(300, 21);
            abrComboBox.TabIndex = 0;
            abrComboBox.Name = "abrComboBox";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(12, 42);
            label2.Text = "Festschreibedatum:";
            label2.Name = "label2";
            // 
            // datumTextBox
            // 
            datumTextBox.Location = new Point(120, 39);
            datumTextBox.Size = new Size(80, 20);
            datumTextBox.TabIndex = 1;
            datumTextBox.Name = "datumTextBox";
            // 
            // okButton
            // 
            okButton.Location = new Point(264, 72);
            okButton.Size = new Size(75, 23);
            okButton.TabIndex = 2;
            okButton.Text = "OK";
            okButton.UseVisualStyleBackColor = true;
            okButton.Name = "okButton";
            okButton.Click += OkButton_Click;
            // 
            // cancelButton
            // 
            cancelButton.Location = new Point(345, 72);
            cancelButton.Size = new Size(75, 23);
            cancelButton.TabIndex = 3;
            cancelButton.Text = "Abbrechen";
            cancelButton.UseVisualStyleBackColor = true;
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Name = "cancelButton";
            // 
            // AbrFestDlg
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = cancelButton;
            ClientSize = new Size(432, 107);
            Text = "Abrechnungen festschreiben";
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(label1);
            Controls.Add(abrComboBox);
            Controls.Add(label2);
            Controls.Add(datumTextBox);
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            Name = "AbrFestDlg";
            Load += AbrFestDlg_Load;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
