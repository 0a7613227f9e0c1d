using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CalriRo
{
    public partial class AbrZeit
    {
        private IContainer components;
        private Button ok;
        private DateTimePicker dateTimePicker;
        private Label label1;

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
            ok = new Button();
            dateTimePicker = new DateTimePicker();
            label1 = new Label();
            SuspendLayout();
            // 
            // ok
            // 
            ok.Location = new Point(164, 46);
            ok.Name = "ok";
            ok.Size = new Size(75, 23);
            ok.TabIndex = 0;
            ok.Text = "OK";
            ok.UseVisualStyleBackColor = true;
            ok.Click += new System.EventHandler(Button1_Click);
            // 
            // dateTimePicker
            // 
            dateTimePicker.CustomFormat = "\"dd.mm.yyyy\"";
            dateTimePicker.Format = DateTimePickerFormat.Short;
            dateTimePicker.Location = new Point(143, 9);
            dateTimePicker.MinDate = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
            dateTimePicker.Name = "dateTimePicker";
            dateTimePicker.RightToLeft = RightToLeft.No;
            dateTimePicker.Size = new Size(96, 20);
            dateTimePicker.TabIndex = 1;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(12, 12);
            label1.Name = "label1";
            label1.Size = new Size(125, 13);
            label1.TabIndex = 2;
            label1.Text = "Aktuelle Abrechnung bis:";
            // 
            // AbrZeit
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(252, 86);
            Controls.Add(label1);
            Controls.Add(dateTimePicker);
            Controls.Add(ok);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AbrZeit";
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Abrechnungszeitraum festlegen";
            KeyDown += new KeyEventHandler(AbrZeit_KeyDown);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
