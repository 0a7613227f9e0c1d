using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CalriRo.Main.Mandant
{
    public partial class Mandanten
    {
        private IContainer components;
        private Label label1;
        private ListBox mandantenListBox;
        private Label label2;
        private ListBox wjListBox;
        private Button okButton;
        private Button loeschenButton;
        private Button importButton;
        private Button bspButton;
        private Button cancelButton;
        private GroupBox groupBox1;
        private Label label3;
        private TextBox nrTextBox;
        private Label label4;
        private TextBox nameTextBox;
        private Label label5;
        private NumericUpDown wjUpDown;
        private RadioButton skr03RadioButton;
        private RadioButton skr04RadioButton;
        private Button anlegenButton;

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
            mandantenListBox = new ListBox();
            label2 = new Label();
            wjListBox = new ListBox();
            okButton = new Button();
            loeschenButton = new Button();
            importButton = new Button();
            bspButton = new Button();
            cancelButton = new Button();
            groupBox1 = new GroupBox();
            label3 = new Label();
            nrTextBox = new TextBox();
            label4 = new Label();
            nameTextBox = new TextBox();
            label5 = new Label();
            wjUpDown = new NumericUpDown();
            skr03RadioButton = new RadioButton();
            skr04RadioButton = new RadioButton();
            anlegenButton = new Button();
            groupBox1.SuspendLayout();
            ((ISupportInitialize)wjUpDown).BeginInit();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(12, 9);
            label1.Name = "label1";
            label1.Text = "Mandant:";
            // 
            // mandantenListBox
            // 
            mandantenListBox.Location = new Point(12, 25);
            mandantenListBox.Name = "mandantenListBox";
            mandantenListBox.Size = new Size(200, 199);
            mandantenListBox.TabIndex = 0;
            mandantenListBox.SelectedIndexChanged += MandantenListBox_SelectedIndexChanged;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(218, 9);
            label2.Name = "label2";
            label2.Text = "Wirtschaftsjahr:";
            // 
            // wjListBox
            // 
            wjListBox.Location = new Point(218, 25);
            wjListBox.Name = "wjListBox";
            wjListBox.Size = new Size(80, 199);
            wjListBox.TabIndex = 1;
            wjListBox.DoubleClick += WjListBox_DoubleClick;
            // 
            // okButton
            // 
            okButton.Location = new Point(310, 25);
            okButton.Name = "okButton";
            okButton.Size = new Size(138, 23);
            okButton.TabIndex = 2;
            okButton.Text = "Öffnen";
            okButton.UseVisualStyleBackColor = true;
            okButton.Click += OkButton_Click;
            // 
            // loeschenButton
            // 
            loeschenButton.Location = new Point(310, 54);
            loeschenButton.Name = "loeschenButton";
            loeschenButton.Size = new Size(138, 23);
            loeschenButton.TabIndex = 3;
            loeschenButton.Text = "Jahr löschen";
            loeschenButton.UseVisualStyleBackColor = true;
            loeschenButton.Click += LoeschenButton_Click;
            // 
            // importButton
            // 
            importButton.Location = new Point(310, 83);
            importButton.Name = "importButton";
            importButton.Size = new Size(138, 23);
            importButton.TabIndex = 4;
            importButton.Text = "Datei übernehmen...";
            importButton.UseVisualStyleBackColor = true;
            importButton.Click += ImportButton_Click;
            // 
            // bspButton
            // 
            bspButton.Location = new Point(310, 112);
            bspButton.Name = "bspButton";
            bspButton.Size = new Size(138, 23);
            bspButton.TabIndex = 5;
            bspButton.Text = "Beispielmandant";
            bspButton.UseVisualStyleBackColor = true;
            bspButton.Click += BspButton_Click;
            // 
            // cancelButton
            // 
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Location = new Point(310, 201);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new Size(138, 23);
            cancelButton.TabIndex = 6;
            cancelButton.Text = "Beenden";
            cancelButton.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(label3);
            groupBox1.Controls.Add(nrTextBox);
            groupBox1.Controls.Add(label4);
            groupBox1.Controls.Add(nameTextBox);
            groupBox1.Controls.Add(label5);
            groupBox1.Controls.Add(wjUpDown);
            groupBox1.Controls.Add(skr03RadioButton);
            groupBox1.Controls.Add(skr04RadioButton);
            groupBox1.Controls.Add(anlegenButton);
            groupBox1.Location = new Point(12, 236);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(436, 80);
            groupBox1.TabIndex = 7;
            groupBox1.TabStop = false;
            groupBox1.Text = "Neuer Mandant";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(6, 22);
            label3.Name = "label3";
            label3.Text = "Nummer:";
            // 
            // nrTextBox
            // 
            nrTextBox.Location = new Point(95, 19);
            nrTextBox.Name = "nrTextBox";
            nrTextBox.Size = new Size(70, 20);
            nrTextBox.TabIndex = 0;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(175, 22);
            label4.Name = "label4";
            label4.Text = "Name:";
            // 
            // nameTextBox
            // 
            nameTextBox.Location = new Point(220, 19);
            nameTextBox.Name = "nameTextBox";
            nameTextBox.Size = new Size(205, 20);
            nameTextBox.TabIndex = 1;
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new Point(6, 51);
            label5.Name = "label5";
            label5.Text = "Wirtschaftsjahr:";
            // 
            // wjUpDown
            // 
            wjUpDown.Location = new Point(95, 48);
            wjUpDown.Maximum = 2100;
            wjUpDown.Minimum = 1990;
            wjUpDown.Name = "wjUpDown";
            wjUpDown.Size = new Size(70, 20);
            wjUpDown.TabIndex = 2;
            wjUpDown.Value = 2000;
            // 
            // skr03RadioButton
            // 
            skr03RadioButton.AutoSize = true;
            skr03RadioButton.Checked = true;
            skr03RadioButton.Location = new Point(180, 49);
            skr03RadioButton.Name = "skr03RadioButton";
            skr03RadioButton.Size = new Size(62, 17);
            skr03RadioButton.TabIndex = 3;
            skr03RadioButton.TabStop = true;
            skr03RadioButton.Text = "SKR03";
            skr03RadioButton.UseVisualStyleBackColor = true;
            // 
            // skr04RadioButton
            // 
            skr04RadioButton.AutoSize = true;
            skr04RadioButton.Location = new Point(250, 49);
            skr04RadioButton.Name = "skr04RadioButton";
            skr04RadioButton.TabIndex = 4;
            skr04RadioButton.Text = "SKR04";
            skr04RadioButton.UseVisualStyleBackColor = true;
            // 
            // anlegenButton
            // 
            anlegenButton.Location = new Point(345, 46);
            anlegenButton.Name = "anlegenButton";
            anlegenButton.Size = new Size(80, 23);
            anlegenButton.TabIndex = 5;
            anlegenButton.Text = "Anlegen";
            anlegenButton.UseVisualStyleBackColor = true;
            anlegenButton.Click += AnlegenButton_Click;
            // 
            // Mandanten
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = cancelButton;
            ClientSize = new Size(460, 328);
            Controls.Add(label1);
            Controls.Add(mandantenListBox);
            Controls.Add(label2);
            Controls.Add(wjListBox);
            Controls.Add(okButton);
            Controls.Add(loeschenButton);
            Controls.Add(importButton);
            Controls.Add(bspButton);
            Controls.Add(cancelButton);
            Controls.Add(groupBox1);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "Mandanten";
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Mandanten";
            Load += Mandanten_Load;
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ((ISupportInitialize)wjUpDown).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
