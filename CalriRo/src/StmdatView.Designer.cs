using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CalriRo
{
    public partial class StmdatView
    {
        private IContainer components;
        private GroupBox groupBox1;
        private Label label1;
        private TextBox nameTextBox;
        private Label label2;
        private TextBox firmaTextBox;
        private Label label3;
        private TextBox strasseTextBox;
        private Label label4;
        private TextBox plzTextBox;
        private TextBox ortTextBox;
        private Label label5;
        private TextBox stNrTextBox;
        private Label label6;
        private NumericUpDown faNrUpDown;
        private GroupBox groupBox2;
        private Label label7;
        private BaseForms.DatumTextBox wjAnfangTextBox;
        private Label label8;
        private BaseForms.DatumTextBox wjEndeTextBox;
        private Label label9;
        private ComboBox ustvaComboBox;
        private CheckBox istCheckBox;
        private GroupBox groupBox3;
        private Label label10;
        private ComboBox ktrComboBox;
        private Label label11;
        private NumericUpDown stellenUpDown;
        private CheckBox kstCheckBox;
        private GroupBox groupBox4;
        private Label label12;
        private NumericUpDown faelligUpDown;
        private Label label13;
        private NumericUpDown mahn1UpDown;
        private NumericUpDown mahn2UpDown;
        private NumericUpDown mahn3UpDown;
        private Label label14;
        private NumericUpDown zinsUpDown;
        private Label label15;
        private NumericUpDown zinsAbUpDown;
        private GroupBox groupBox5;
        private Label label16;
        private TextBox inhaberTextBox;
        private Label label17;
        private TextBox bankTextBox;
        private Label label18;
        private TextBox ibanTextBox;
        private Label label19;
        private TextBox bicTextBox;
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
            groupBox1 = new GroupBox();
            label1 = new Label();
            nameTextBox = new TextBox();
            label2 = new Label();
            firmaTextBox = new TextBox();
            label3 = new Label();
            strasseTextBox = new TextBox();
            label4 = new Label();
            plzTextBox = new TextBox();
            ortTextBox = new TextBox();
            label5 = new Label();
            stNrTextBox = new TextBox();
            label6 = new Label();
            faNrUpDown = new NumericUpDown();
            groupBox2 = new GroupBox();
            label7 = new Label();
            wjAnfangTextBox = new BaseForms.DatumTextBox();
            label8 = new Label();
            wjEndeTextBox = new BaseForms.DatumTextBox();
            label9 = new Label();
            ustvaComboBox = new ComboBox();
            istCheckBox = new CheckBox();
            groupBox3 = new GroupBox();
            label10 = new Label();
            ktrComboBox = new ComboBox();
            label11 = new Label();
            stellenUpDown = new NumericUpDown();
            kstCheckBox = new CheckBox();
            groupBox4 = new GroupBox();
            label12 = new Label();
            faelligUpDown = new NumericUpDown();
            label13 = new Label();
            mahn1UpDown = new NumericUpDown();
            mahn2UpDown = new NumericUpDown();
            mahn3UpDown = new NumericUpDown();
            label14 = new Label();
            zinsUpDown = new NumericUpDown();
            label15 = new Label();
            zinsAbUpDown = new NumericUpDown();
            groupBox5 = new GroupBox();
            label16 = new Label();
            inhaberTextBox = new TextBox();
            label17 = new Label();
            bankTextBox = new TextBox();
            label18 = new Label();
            ibanTextBox = new TextBox();
            label19 = new Label();
            bicTextBox = new TextBox();
            okButton = new Button();
            cancelButton = new Button();
            groupBox1.SuspendLayout();
            groupBox2.SuspendLayout();
            groupBox3.SuspendLayout();
            groupBox4.SuspendLayout();
            groupBox5.SuspendLayout();
            ((ISupportInitialize)faNrUpDown).BeginInit();
            ((ISupportInitialize)stellenUpDown).BeginInit();
            ((ISupportInitialize)faelligUpDown).BeginInit();
            ((ISupportInitialize)mahn1UpDown).BeginInit();
            ((ISupportInitialize)mahn2UpDown).BeginInit();
            ((ISupportInitialize)mahn3UpDown).BeginInit();
            ((ISupportInitialize)zinsUpDown).BeginInit();
            ((ISupportInitialize)zinsAbUpDown).BeginInit();
            SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(label1);
            groupBox1.Controls.Add(nameTextBox);
            groupBox1.Controls.Add(label2);
            groupBox1.Controls.Add(firmaTextBox);
            groupBox1.Controls.Add(label3);
            groupBox1.Controls.Add(strasseTextBox);
            groupBox1.Controls.Add(label4);
            groupBox1.Controls.Add(plzTextBox);
            groupBox1.Controls.Add(ortTextBox);
            groupBox1.Controls.Add(label5);
            groupBox1.Controls.Add(stNrTextBox);
            groupBox1.Controls.Add(label6);
            groupBox1.Controls.Add(faNrUpDown);
            groupBox1.Location = new Point(12, 12);
            groupBox1.Size = new Size(300, 180);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            groupBox1.Text = "Mandant";
            groupBox1.Name = "groupBox1";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(6, 22);
            label1.Text = "Kurzname:";
            label1.Name = "label1";
            // 
            // nameTextBox
            // 
            nameTextBox.Location = new Point(100, 19);
            nameTextBox.Size = new Size(185, 20);
            nameTextBox.TabIndex = 0;
            nameTextBox.Name = "nameTextBox";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(6, 48);
            label2.Text = "Firma:";
            label2.Name = "label2";
            // 
            // firmaTextBox
            // 
            firmaTextBox.Location = new Point(100, 45);
            firmaTextBox.Size = new Size(185, 20);
            firmaTextBox.TabIndex = 1;
            firmaTextBox.Name = "firmaTextBox";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(6, 74);
            label3.Text = "Straße:";
            label3.Name = "label3";
            // 
            // strasseTextBox
            // 
            strasseTextBox.Location = new Point(100, 71);
            strasseTextBox.Size = new Size(185, 20);
            strasseTextBox.TabIndex = 2;
            strasseTextBox.Name = "strasseTextBox";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(6, 100);
            label4.Text = "PLZ / Ort:";
            label4.Name = "label4";
            // 
            // plzTextBox
            // 
            plzTextBox.Location = new Point(100, 97);
            plzTextBox.Size = new Size(50, 20);
            plzTextBox.TabIndex = 3;
            plzTextBox.Name = "plzTextBox";
            // 
            // ortTextBox
            // 
            ortTextBox.Location = new Point(155, 97);
            ortTextBox.Size = new Size(130, 20);
            ortTextBox.TabIndex = 4;
            ortTextBox.Name = "ortTextBox";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new Point(6, 126);
            label5.Text = "Steuernummer:";
            label5.Name = "label5";
            // 
            // stNrTextBox
            // 
            stNrTextBox.Location = new Point(100, 123);
            stNrTextBox.Size = new Size(185, 20);
            stNrTextBox.TabIndex = 5;
            stNrTextBox.Name = "stNrTextBox";
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new Point(6, 152);
            label6.Text = "Finanzamt-Nr.:";
            label6.Name = "label6";
            // 
            // faNrUpDown
            // 
            faNrUpDown.Location = new Point(100, 149);
            faNrUpDown.Size = new Size(70, 20);
            faNrUpDown.TabIndex = 6;
            faNrUpDown.Minimum = 0;
            faNrUpDown.Maximum = 9999;
            faNrUpDown.Name = "faNrUpDown";
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(label7);
            groupBox2.Controls.Add(wjAnfangTextBox);
            groupBox2.Controls.Add(label8);
            groupBox2.Controls.Add(wjEndeTextBox);
            groupBox2.Controls.Add(label9);
            groupBox2.Controls.Add(ustvaComboBox);
            groupBox2.Controls.Add(istCheckBox);
            groupBox2.Location = new Point(324, 12);
            groupBox2.Size = new Size(224, 126);
            groupBox2.TabIndex = 1;
            groupBox2.TabStop = false;
            groupBox2.Text = "Wirtschaftsjahr / Umsatzsteuer";
            groupBox2.Name = "groupBox2";
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Location = new Point(6, 22);
            label7.Text = "Beginn:";
            label7.Name = "label7";
            // 
            // wjAnfangTextBox
            // 
            wjAnfangTextBox.Location = new Point(110, 19);
            wjAnfangTextBox.Size = new Size(90, 20);
            wjAnfangTextBox.TabIndex = 0;
            wjAnfangTextBox.Name = "wjAnfangTextBox";
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Location = new Point(6, 48);
            label8.Text = "Ende:";
            label8.Name = "label8";
            // 
            // wjEndeTextBox
            // 
            wjEndeTextBox.Location = new Point(110, 45);
            wjEndeTextBox.Size = new Size(90, 20);
            wjEndeTextBox.TabIndex = 1;
            wjEndeTextBox.Name = "wjEndeTextBox";
            // 
            // label9
            // 
            label9.AutoSize = true;
            label9.Location = new Point(6, 74);
            label9.Text = "UStVA:";
            label9.Name = "label9";
            // 
            // ustvaComboBox
            // 
            ustvaComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            ustvaComboBox.Location = new Point(110, 71);
            ustvaComboBox.Size = new Size(100, 21);
            ustvaComboBox.TabIndex = 2;
            ustvaComboBox.Items.AddRange(new object[] { "monatlich", "vierteljährlich" });
            ustvaComboBox.Name = "ustvaComboBox";
            // 
            // istCheckBox
            // 
            istCheckBox.AutoSize = true;
            istCheckBox.Location = new Point(9, 99);
            istCheckBox.TabIndex = 3;
            istCheckBox.Text = "Ist-Versteuerung";
            istCheckBox.UseVisualStyleBackColor = true;
            istCheckBox.Name = "istCheckBox";
            // 
            // groupBox3
            // 
            groupBox3.Controls.Add(label10);
            groupBox3.Controls.Add(ktrComboBox);
            groupBox3.Controls.Add(label11);
            groupBox3.Controls.Add(stellenUpDown);
            groupBox3.Controls.Add(kstCheckBox);
            groupBox3.Location = new Point(324, 144);
            groupBox3.Size = new Size(224, 96);
            groupBox3.TabIndex = 2;
            groupBox3.TabStop = false;
            groupBox3.Text = "Kontenrahmen";
            groupBox3.Name = "groupBox3";
            // 
            // label10
            // 
            label10.AutoSize = true;
            label10.Location = new Point(6, 22);
            label10.Text = "Kontenrahmen:";
            label10.Name = "label10";
            // 
            // ktrComboBox
            // 
            ktrComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            ktrComboBox.Location = new Point(110, 19);
            ktrComboBox.Size = new Size(100, 21);
            ktrComboBox.TabIndex = 0;
            ktrComboBox.Items.AddRange(new object[] { "SKR03", "SKR04" });
            ktrComboBox.Name = "ktrComboBox";
            // 
            // label11
            // 
            label11.AutoSize = true;
            label11.Location = new Point(6, 48);
            label11.Text = "Kontenstellen:";
            label11.Name = "label11";
            // 
            // stellenUpDown
            // 
            stellenUpDown.Location = new Point(110, 45);
            stellenUpDown.Size = new Size(50, 20);
            stellenUpDown.TabIndex = 1;
            stellenUpDown.Minimum = 5;
            stellenUpDown.Maximum = 9;
            stellenUpDown.Name = "stellenUpDown";
            // 
            // kstCheckBox
            // 
            kstCheckBox.AutoSize = true;
            kstCheckBox.Location = new Point(9, 72);
            kstCheckBox.TabIndex = 2;
            kstCheckBox.Text = "Kostenstellen";
            kstCheckBox.UseVisualStyleBackColor = true;
            kstCheckBox.Name = "kstCheckBox";
            // 
            // groupBox4
            // 
            groupBox4.Controls.Add(label12);
            groupBox4.Controls.Add(faelligUpDown);
            groupBox4.Controls.Add(label13);
            groupBox4.Controls.Add(mahn1UpDown);
            groupBox4.Controls.Add(mahn2UpDown);
            groupBox4.Controls.Add(mahn3UpDown);
            groupBox4.Controls.Add(label14);
            groupBox4.Controls.Add(zinsUpDown);
            groupBox4.Controls.Add(label15);
            groupBox4.Controls.Add(zinsAbUpDown);
            groupBox4.Location = new Point(12, 198);
            groupBox4.Size = new Size(300, 102);
            groupBox4.TabIndex = 3;
            groupBox4.TabStop = false;
            groupBox4.Text = "Fälligkeit und Mahnwesen";
            groupBox4.Name = "groupBox4";
            // 
            // label12
            // 
            label12.AutoSize = true;
            label12.Location = new Point(6, 22);
            label12.Text = "Fällig nach Tagen:";
            label12.Name = "label12";
            // 
            // faelligUpDown
            // 
            faelligUpDown.Location = new Point(140, 19);
            faelligUpDown.Size = new Size(55, 20);
            faelligUpDown.TabIndex = 0;
            faelligUpDown.Minimum = 0;
            faelligUpDown.Maximum = 999;
            faelligUpDown.Name = "faelligUpDown";
            // 
            // label13
            // 
            label13.AutoSize = true;
            label13.Location = new Point(6, 48);
            label13.Text = "Mahnstufen (Tage):";
            label13.Name = "label13";
            // 
            // mahn1UpDown
            // 
            mahn1UpDown.Location = new Point(140, 45);
            mahn1UpDown.Size = new Size(45, 20);
            mahn1UpDown.TabIndex = 1;
            mahn1UpDown.Minimum = 0;
            mahn1UpDown.Maximum = 999;
            mahn1UpDown.Name = "mahn1UpDown";
            // 
            // mahn2UpDown
            // 
            mahn2UpDown.Location = new Point(190, 45);
            mahn2UpDown.Size = new Size(45, 20);
            mahn2UpDown.TabIndex = 2;
            mahn2UpDown.Minimum = 0;
            mahn2UpDown.Maximum = 999;
            mahn2UpDown.Name = "mahn2UpDown";
            // 
            // mahn3UpDown
            // 
            mahn3UpDown.Location = new Point(240, 45);
            mahn3UpDown.Size = new Size(45, 20);
            mahn3UpDown.TabIndex = 3;
            mahn3UpDown.Minimum = 0;
            mahn3UpDown.Maximum = 999;
            mahn3UpDown.Name = "mahn3UpDown";
            // 
            // label14
            // 
            label14.AutoSize = true;
            label14.Location = new Point(6, 74);
            label14.Text = "Verzugszinsen %:";
            label14.Name = "label14";
            // 
            // zinsUpDown
            // 
            zinsUpDown.Location = new Point(140, 71);
            zinsUpDown.Size = new Size(55, 20);
            zinsUpDown.TabIndex = 4;
            zinsUpDown.Minimum = 0;
            zinsUpDown.Maximum = 100;
            zinsUpDown.DecimalPlaces = 2;
            zinsUpDown.Name = "zinsUpDown";
            // 
            // label15
            // 
            label15.AutoSize = true;
            label15.Location = new Point(200, 74);
            label15.Text = "ab Stufe:";
            label15.Name = "label15";
            // 
            // zinsAbUpDown
            // 
            zinsAbUpDown.Location = new Point(250, 71);
            zinsAbUpDown.Size = new Size(35, 20);
            zinsAbUpDown.TabIndex = 5;
            zinsAbUpDown.Minimum = 0;
            zinsAbUpDown.Maximum = 3;
            zinsAbUpDown.Name = "zinsAbUpDown";
            // 
            // groupBox5
            // 
            groupBox5.Controls.Add(label16);
            groupBox5.Controls.Add(inhaberTextBox);
            groupBox5.Controls.Add(label17);
            groupBox5.Controls.Add(bankTextBox);
            groupBox5.Controls.Add(label18);
            groupBox5.Controls.Add(ibanTextBox);
            groupBox5.Controls.Add(label19);
            groupBox5.Controls.Add(bicTextBox);
            groupBox5.Location = new Point(12, 306);
            groupBox5.Size = new Size(300, 128);
            groupBox5.TabIndex = 4;
            groupBox5.TabStop = false;
            groupBox5.Text = "Bankverbindung";
            groupBox5.Name = "groupBox5";
            // 
            // label16
            // 
            label16.AutoSize = true;
            label16.Location = new Point(6, 22);
            label16.Text = "Inhaber:";
            label16.Name = "label16";
            // 
            // inhaberTextBox
            // 
            inhaberTextBox.Location = new Point(100, 19);
            inhaberTextBox.Size = new Size(185, 20);
            inhaberTextBox.TabIndex = 0;
            inhaberTextBox.Name = "inhaberTextBox";
            // 
            // label17
            // 
            label17.AutoSize = true;
            label17.Location = new Point(6, 48);
            label17.Text = "Bank:";
            label17.Name = "label17";
            // 
            // bankTextBox
            // 
            bankTextBox.Location = new Point(100, 45);
            bankTextBox.Size = new Size(185, 20);
            bankTextBox.TabIndex = 1;
            bankTextBox.Name = "bankTextBox";
            // 
            // label18
            // 
            label18.AutoSize = true;
            label18.Location = new Point(6, 74);
            label18.Text = "IBAN:";
            label18.Name = "label18";
            // 
            // ibanTextBox
            // 
            ibanTextBox.Location = new Point(100, 71);
            ibanTextBox.Size = new Size(185, 20);
            ibanTextBox.TabIndex = 2;
            ibanTextBox.Name = "ibanTextBox";
            // 
            // label19
            // 
            label19.AutoSize = true;
            label19.Location = new Point(6, 100);
            label19.Text = "BIC:";
            label19.Name = "label19";
            // 
            // bicTextBox
            // 
            bicTextBox.Location = new Point(100, 97);
            bicTextBox.Size = new Size(185, 20);
            bicTextBox.TabIndex = 3;
            bicTextBox.Name = "bicTextBox";
            // 
            // okButton
            // 
            okButton.Location = new Point(392, 411);
            okButton.Size = new Size(75, 23);
            okButton.TabIndex = 5;
            okButton.Text = "OK";
            okButton.UseVisualStyleBackColor = true;
            okButton.Name = "okButton";
            okButton.Click += OkButton_Click;
            // 
            // cancelButton
            // 
            cancelButton.Location = new Point(473, 411);
            cancelButton.Size = new Size(75, 23);
            cancelButton.TabIndex = 6;
            cancelButton.Text = "Abbrechen";
            cancelButton.UseVisualStyleBackColor = true;
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Name = "cancelButton";
            // 
            // StmdatView
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = cancelButton;
            ClientSize = new Size(560, 446);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Mandantenstammdaten";
            Controls.Add(groupBox1);
            Controls.Add(groupBox2);
            Controls.Add(groupBox3);
            Controls.Add(groupBox4);
            Controls.Add(groupBox5);
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            Name = "StmdatView";
            Load += StmdatView_Load;
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            groupBox3.ResumeLayout(false);
            groupBox3.PerformLayout();
            groupBox4.ResumeLayout(false);
            groupBox4.PerformLayout();
            groupBox5.ResumeLayout(false);
            groupBox5.PerformLayout();
            ((ISupportInitialize)faNrUpDown).EndInit();
            ((ISupportInitialize)stellenUpDown).EndInit();
            ((ISupportInitialize)faelligUpDown).EndInit();
            ((ISupportInitialize)mahn1UpDown).EndInit();
            ((ISupportInitialize)mahn2UpDown).EndInit();
            ((ISupportInitialize)mahn3UpDown).EndInit();
            ((ISupportInitialize)zinsUpDown).EndInit();
            ((ISupportInitialize)zinsAbUpDown).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
