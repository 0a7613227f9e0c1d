using BaseForms;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CalriRo
{
    public partial class AbstimmDlg
    {
        private IContainer components;
        private RadioButton radioButton1;
        private RadioButton radioButton2;
        private GroupBox groupBox1;
        private Label label2;
        private TextBox textBox3;
        private Label label1;
        private TextBox textBox2;
        private Button okButton;
        private Button cancelButton;
        private GeldTextBox abstimmTextBox;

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
            components = new Container();
            radioButton1 = new RadioButton();
            radioButton2 = new RadioButton();
            groupBox1 = new GroupBox();
            abstimmTextBox = new GeldTextBox(components);
            label2 = new Label();
            textBox3 = new TextBox();
            label1 = new Label();
            textBox2 = new TextBox();
            okButton = new Button();
            cancelButton = new Button();
            groupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // radioButton1
            // 
            radioButton1.AutoSize = true;
            radioButton1.Location = new Point(24, 23);
            radioButton1.Name = "radioButton1";
            radioButton1.Size = new Size(124, 17);
            radioButton1.TabIndex = 0;
            radioButton1.Text = "Bank- / Kassensaldo";
            radioButton1.UseVisualStyleBackColor = true;
            radioButton1.CheckedChanged += new System.EventHandler(RadioButton1_CheckedChanged);
            // 
            // radioButton2
            // 
            radioButton2.AutoSize = true;
            radioButton2.Checked = true;
            radioButton2.Location = new Point(5, -2);
            radioButton2.Name = "radioButton2";
            radioButton2.Size = new Size(146, 17);
            radioButton2.TabIndex = 1;
            radioButton2.TabStop = true;
            radioButton2.Text = "Manuelle Abstimmsumme:";
            radioButton2.UseVisualStyleBackColor = true;
            radioButton2.CheckedChanged += new System.EventHandler(RadioButton2_CheckedChanged);
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(abstimmTextBox);
            groupBox1.Controls.Add(label2);
            groupBox1.Controls.Add(textBox3);
            groupBox1.Controls.Add(label1);
            groupBox1.Controls.Add(textBox2);
            groupBox1.Controls.Add(radioButton2);
            groupBox1.Location = new Point(19, 57);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(363, 85);
            groupBox1.TabIndex = 2;
            groupBox1.TabStop = false;
            groupBox1.Text = "groupBox1";
            // 
            // abstimmTextBox
            // 
            abstimmTextBox.Location = new Point(21, 35);
            abstimmTextBox.Name = "abstimmTextBox";
            abstimmTextBox.Size = new Size(100, 20);
            abstimmTextBox.TabIndex = 5;
            abstimmTextBox.Text = "0,00";
            abstimmTextBox.TextAlign = HorizontalAlignment.Right;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label2.Location = new Point(217, 35);
            label2.Name = "label2";
            label2.Size = new Size(18, 20);
            label2.TabIndex = 4;
            label2.Text = "=";
            // 
            // textBox3
            // 
            textBox3.Location = new Point(241, 35);
            textBox3.Name = "textBox3";
            textBox3.ReadOnly = true;
            textBox3.Size = new Size(57, 20);
            textBox3.TabIndex = 4;
            textBox3.Text = "Rest";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label1.Location = new Point(127, 33);
            label1.Name = "label1";
            label1.Size = new Size(14, 20);
            label1.TabIndex = 3;
            label1.Text = "-";
            // 
            // textBox2
            // 
            textBox2.Location = new Point(148, 35);
            textBox2.Name = "textBox2";
            textBox2.ReadOnly = true;
            textBox2.Size = new Size(63, 20);
            textBox2.TabIndex = 3;
            textBox2.Text = "Verbucht";
            // 
            // okButton
            // 
            okButton.Location = new Point(226, 162);
            okButton.Name = "okButton";
            okButton.Size = new Size(75, 23);
            okButton.TabIndex = 3;
            okButton.Text = "OK";
            okButton.UseVisualStyleBackColor = true;
            okButton.Click += new System.EventHandler(OkButton_Click);
            // 
            // cancelButton
            // 
            cancelButton.Location = new Point(307, 162);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new Size(75, 23);
            cancelButton.TabIndex = 4;
            cancelButton.Text = "Abbrechen";
            cancelButton.UseVisualStyleBackColor = true;
            cancelButton.Click += new System.EventHandler(CancelButton_Click);
            // 
            // AbstimmDlg
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(403, 206);
            Controls.Add(cancelButton);
            Controls.Add(okButton);
            Controls.Add(groupBox1);
            Controls.Add(radioButton1);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AbstimmDlg";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Neue Abstimsumme setzen";
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
