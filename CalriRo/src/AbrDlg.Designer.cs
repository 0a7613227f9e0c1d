using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CalriRo
{
    public partial class AbrDlg
    {
        private IContainer components;
        private Label label1;
        private ListBox abrListBox;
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
            abrListBox = new ListBox();
            okButton = new Button();
            cancelButton = new Button();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(12, 9);
            label1.Text = "Abrechnung:";
            label1.Name = "label1";
            // 
            // abrListBox
            // 
            abrListBox.Location = new Point(12, 25);
            abrListBox.Size = new Size(320, 160);
            abrListBox.TabIndex = 0;
            abrListBox.Font = new Font(FontFamily.GenericMonospace, 8.25F);
            abrListBox.Name = "abrListBox";
            abrListBox.DoubleClick += AbrListBox_DoubleClick;
            // 
            // okButton
            // 
            okButton.Location = new Point(176, 194);
            okButton.Size = new Size(75, 23);
            okButton.TabIndex = 1;
            okButton.Text = "Öffnen";
            okButton.UseVisualStyleBackColor = true;
            okButton.Name = "okButton";
            okButton.Click += OkButton_Click;
            // 
            // cancelButton
            // 
            cancelButton.Location = new Point(257, 194);
            cancelButton.Size = new Size(75, 23);
            cancelButton.TabIndex = 2;
            cancelButton.Text = "Abbrechen";
            cancelButton.UseVisualStyleBackColor = true;
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Name = "cancelButton";
            // 
            // AbrDlg
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = cancelButton;
            ClientSize = new Size(344, 229);
            Text = "Abrechnung öffnen";
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(label1);
            Controls.Add(abrListBox);
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            Name = "AbrDlg";
            Load += AbrDlg_Load;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
