using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CalriRo
{
    public partial class AbrAbschl
    {
        private IContainer components;
        private Label textLabel;
        private CheckBox sicherungCheckBox;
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
            textLabel = new Label();
            sicherungCheckBox = new CheckBox();
            okButton = new Button();
            cancelButton = new Button();
            SuspendLayout();
            // 
            // textLabel
            // 
            textLabel.Location = new Point(12, 12);
            textLabel.Size = new Size(320, 40);
            textLabel.Text = "";
            textLabel.Name = "textLabel";
            // 
            // sicherungCheckBox
            // 
            sicherungCheckBox.AutoSize = true;
            sicherungCheckBox.Location = new Point(15, 56);
            sicherungCheckBox.TabIndex = 0;
            sicherungCheckBox.Text = "Gesicherte Buchungen übernehmen";
            sicherungCheckBox.UseVisualStyleBackColor = true;
            sicherungCheckBox.Visible = false;
            sicherungCheckBox.Name = "sicherungCheckBox";
            // 
            // okButton
            // 
            okButton.Location = new Point(176, 84);
            okButton.Size = new Size(75, 23);
            okButton.TabIndex = 1;
            okButton.Text = "OK";
            okButton.UseVisualStyleBackColor = true;
            okButton.Name = "okButton";
            okButton.Click += OkButton_Click;
            // 
            // cancelButton
            // 
            cancelButton.Location = new Point(257, 84);
            cancelButton.Size = new Size(75, 23);
            cancelButton.TabIndex = 2;
            cancelButton.Text = "Abbrechen";
            cancelButton.UseVisualStyleBackColor = true;
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Name = "cancelButton";
            // 
            // AbrAbschl
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = cancelButton;
            ClientSize = new Size(344, 119);
            Text = "Neue Abrechnung";
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(textLabel);
            Controls.Add(sicherungCheckBox);
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            Name = "AbrAbschl";
            Load += AbrAbschl_Load;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
