namespace CalriRo;

partial class DatevExpDlg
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

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
        groupBox1       = new System.Windows.Forms.GroupBox();
        alleRadioButton = new System.Windows.Forms.RadioButton();
        nachAbrCheckBox = new System.Windows.Forms.CheckBox();
        abrRadioButton  = new System.Windows.Forms.RadioButton();
        abrUpDown       = new System.Windows.Forms.NumericUpDown();
        label1          = new System.Windows.Forms.Label();
        beraterTextBox  = new System.Windows.Forms.TextBox();
        label2          = new System.Windows.Forms.Label();
        mandantTextBox  = new System.Windows.Forms.TextBox();
        label3          = new System.Windows.Forms.Label();
        zielTextBox     = new System.Windows.Forms.TextBox();
        zielButton      = new System.Windows.Forms.Button();
        exportButton    = new System.Windows.Forms.Button();
        cancelButton    = new System.Windows.Forms.Button();
        groupBox1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)abrUpDown).BeginInit();
        SuspendLayout();
        // 
        // groupBox1
        // 
        groupBox1.Controls.Add(alleRadioButton);
        groupBox1.Controls.Add(nachAbrCheckBox);
        groupBox1.Controls.Add(abrRadioButton);
        groupBox1.Controls.Add(abrUpDown);
        groupBox1.Location = new System.Drawing.Point(12, 12);
        groupBox1.Name     = "groupBox1";
        groupBox1.Size     = new System.Drawing.Size(250, 100);
        groupBox1.TabIndex = 0;
        groupBox1.TabStop  = false;
        groupBox1.Text     = "Zeitraum";
        // 
        // alleRadioButton
        // 
        alleRadioButton.AutoSize                = true;
        alleRadioButton.Checked                 = true;
        alleRadioButton.Location                = new System.Drawing.Point(12, 22);
        alleRadioButton.Name                    = "alleRadioButton";
        alleRadioButton.Size                    = new System.Drawing.Size(112, 17);
        alleRadioButton.TabIndex                = 0;
        alleRadioButton.TabStop                 = true;
        alleRadioButton.Text                    = "Alle Abrechnungen";
        alleRadioButton.UseVisualStyleBackColor = true;
        // 
        // nachAbrCheckBox
        // 
        nachAbrCheckBox.AutoSize                = true;
        nachAbrCheckBox.Location                = new System.Drawing.Point(30, 45);
        nachAbrCheckBox.Name                    = "nachAbrCheckBox";
        nachAbrCheckBox.Size                    = new System.Drawing.Size(170, 17);
        nachAbrCheckBox.TabIndex                = 1;
        nachAbrCheckBox.Text                    = "Je Abrechnung eine Datei";
        nachAbrCheckBox.UseVisualStyleBackColor = true;
        // 
        // abrRadioButton
        // 
        abrRadioButton.AutoSize                = true;
        abrRadioButton.Location                = new System.Drawing.Point(12, 70);
        abrRadioButton.Name                    = "abrRadioButton";
        abrRadioButton.Size                    = new System.Drawing.Size(82, 17);
        abrRadioButton.TabIndex                = 2;
        abrRadioButton.Text                    = "Abrechnung";
        abrRadioButton.UseVisualStyleBackColor = true;
        // 
        // abrUpDown
        // 
        abrUpDown.Location = new System.Drawing.Point(105, 69);
        abrUpDown.Minimum  = new decimal(new int[] { 1, 0, 0, 0 });
        abrUpDown.Name     = "abrUpDown";
        abrUpDown.Size     = new System.Drawing.Size(50, 20);
        abrUpDown.TabIndex = 3;
        abrUpDown.Value    = new decimal(new int[] { 1, 0, 0, 0 });
        // 
        // label1
        // 
        label1.AutoSize = true;
        label1.Location = new System.Drawing.Point(12, 128);
        label1.Name     = "label1";
        label1.Size     = new System.Drawing.Size(65, 13);
        label1.TabIndex = 1;
        label1.Text     = "Berater-Nr.:";
        // 
        // beraterTextBox
        // 
        beraterTextBox.Location = new System.Drawing.Point(100, 125);
        beraterTextBox.Name     = "beraterTextBox";
        beraterTextBox.Size     = new System.Drawing.Size(100, 20);
        beraterTextBox.TabIndex = 2;
        // 
        // label2
        // 
        label2.AutoSize = true;
        label2.Location = new System.Drawing.Point(12, 154);
        label2.Name     = "label2";
        label2.Size     = new System.Drawing.Size(75, 13);
        label2.TabIndex = 3;
        label2.Text     = "Mandanten-Nr.:";
        // 
        // mandantTextBox
        // 
        mandantTextBox.Location = new System.Drawing.Point(100, 151);
        mandantTextBox.Name     = "mandantTextBox";
        mandantTextBox.Size     = new System.Drawing.Size(100, 20);
        mandantTextBox.TabIndex = 4;
        // 
        // label3
        // 
        label3.AutoSize = true;
        label3.Location = new System.Drawing.Point(12, 180);
        label3.Name     = "label3";
        label3.Size     = new System.Drawing.Size(60, 13);
        label3.TabIndex = 5;
        label3.Text     = "Zielordner:";
        // 
        // zielTextBox
        // 
        zielTextBox.Location = new System.Drawing.Point(100, 177);
        zielTextBox.Name     = "zielTextBox";
        zielTextBox.Size     = new System.Drawing.Size(200, 20);
        zielTextBox.TabIndex = 6;
        // 
        // zielButton
        // 
        zielButton.Location                = new System.Drawing.Point(306, 175);
        zielButton.Name                    = "zielButton";
        zielButton.Size                    = new System.Drawing.Size(75, 23);
        zielButton.TabIndex                = 7;
        zielButton.Text                    = "Auswählen";
        zielButton.UseVisualStyleBackColor = true;
        zielButton.Click                   += ZielButton_Click;
        // 
        // exportButton
        // 
        exportButton.Location                = new System.Drawing.Point(306, 17);
        exportButton.Name                    = "exportButton";
        exportButton.Size                    = new System.Drawing.Size(75, 23);
        exportButton.TabIndex                = 8;
        exportButton.Text                    = "Exportieren";
        exportButton.UseVisualStyleBackColor = true;
        exportButton.Click                   += ExportButton_Click;
        // 
        // cancelButton
        // 
        cancelButton.Location                = new System.Drawing.Point(306, 46);
        cancelButton.Name                    = "cancelButton";
        cancelButton.Size                    = new System.Drawing.Size(75, 23);
        cancelButton.TabIndex                = 9;
        cancelButton.Text                    = "Abbrechen";
        cancelButton.UseVisualStyleBackColor = true;
        cancelButton.Click                   += CancelButton_Click;
        // 
        // DatevExpDlg
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        AutoScaleMode       = System.Windows.Forms.AutoScaleMode.Font;
        ClientSize          = new System.Drawing.Size(393, 212);
        Controls.Add(cancelButton);
        Controls.Add(exportButton);
        Controls.Add(zielButton);
        Controls.Add(zielTextBox);
        Controls.Add(label3);
        Controls.Add(mandantTextBox);
        Controls.Add(label2);
        Controls.Add(beraterTextBox);
        Controls.Add(label1);
        Controls.Add(groupBox1);
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        MaximizeBox     = false;
        MinimizeBox     = false;
        Name            = "DatevExpDlg";
        ShowIcon        = false;
        ShowInTaskbar   = false;
        StartPosition   = System.Windows.Forms.FormStartPosition.CenterParent;
        Text            = "DATEV-Export";
        Load            += DatevExpDlg_Load;
        groupBox1.ResumeLayout(false);
        groupBox1.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)abrUpDown).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }

    #endregion

    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.RadioButton alleRadioButton;
    private System.Windows.Forms.CheckBox nachAbrCheckBox;
    private System.Windows.Forms.RadioButton abrRadioButton;
    private System.Windows.Forms.NumericUpDown abrUpDown;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.TextBox beraterTextBox;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.TextBox mandantTextBox;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.TextBox zielTextBox;
    private System.Windows.Forms.Button zielButton;
    private System.Windows.Forms.Button exportButton;
    private System.Windows.Forms.Button cancelButton;
}
