namespace CalriRo;

partial class ZmDlg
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
        groupBox1             = new System.Windows.Forms.GroupBox();
        monatRadioButton      = new System.Windows.Forms.RadioButton();
        quartalRadioButton    = new System.Windows.Forms.RadioButton();
        jahrRadioButton       = new System.Windows.Forms.RadioButton();
        ktnCheckBox           = new System.Windows.Forms.CheckBox();
        groupBox2             = new System.Windows.Forms.GroupBox();
        label1                = new System.Windows.Forms.Label();
        zertifikatPfadTextBox = new System.Windows.Forms.TextBox();
        zertifikatButton      = new System.Windows.Forms.Button();
        label2                = new System.Windows.Forms.Label();
        zertifikatPass        = new System.Windows.Forms.TextBox();
        testCheckBox          = new System.Windows.Forms.CheckBox();
        wordButton            = new System.Windows.Forms.Button();
        csvButton             = new System.Windows.Forms.Button();
        sendButton            = new System.Windows.Forms.Button();
        cancelButton          = new System.Windows.Forms.Button();
        groupBox1.SuspendLayout();
        groupBox2.SuspendLayout();
        SuspendLayout();
        // 
        // groupBox1
        // 
        groupBox1.Controls.Add(monatRadioButton);
        groupBox1.Controls.Add(quartalRadioButton);
        groupBox1.Controls.Add(jahrRadioButton);
        groupBox1.Location = new System.Drawing.Point(12, 12);
        groupBox1.Name     = "groupBox1";
        groupBox1.Size     = new System.Drawing.Size(150, 95);
        groupBox1.TabIndex = 0;
        groupBox1.TabStop  = false;
        groupBox1.Text     = "Zeitraum";
        // 
        // monatRadioButton
        // 
        monatRadioButton.AutoSize                = true;
        monatRadioButton.Location                = new System.Drawing.Point(12, 22);
        monatRadioButton.Name                    = "monatRadioButton";
        monatRadioButton.Size                    = new System.Drawing.Size(55, 17);
        monatRadioButton.TabIndex                = 0;
        monatRadioButton.Text                    = "Monat";
        monatRadioButton.UseVisualStyleBackColor = true;
        // 
        // quartalRadioButton
        // 
        quartalRadioButton.AutoSize                = true;
        quartalRadioButton.Checked                 = true;
        quartalRadioButton.Location                = new System.Drawing.Point(12, 45);
        quartalRadioButton.Name                    = "quartalRadioButton";
        quartalRadioButton.Size                    = new System.Drawing.Size(60, 17);
        quartalRadioButton.TabIndex                = 1;
        quartalRadioButton.TabStop                 = true;
        quartalRadioButton.Text                    = "Quartal";
        quartalRadioButton.UseVisualStyleBackColor = true;
        // 
        // jahrRadioButton
        // 
        jahrRadioButton.AutoSize                = true;
        jahrRadioButton.Location                = new System.Drawing.Point(12, 68);
        jahrRadioButton.Name                    = "jahrRadioButton";
        jahrRadioButton.Size                    = new System.Drawing.Size(45, 17);
        jahrRadioButton.TabIndex                = 2;
        jahrRadioButton.Text                    = "Jahr";
        jahrRadioButton.UseVisualStyleBackColor = true;
        // 
        // ktnCheckBox
        // 
        ktnCheckBox.AutoSize                = true;
        ktnCheckBox.Location                = new System.Drawing.Point(180, 22);
        ktnCheckBox.Name                    = "ktnCheckBox";
        ktnCheckBox.Size                    = new System.Drawing.Size(105, 17);
        ktnCheckBox.TabIndex                = 1;
        ktnCheckBox.Text                    = "Kontennachweis";
        ktnCheckBox.UseVisualStyleBackColor = true;
        // 
        // groupBox2
        // 
        groupBox2.Controls.Add(label1);
        groupBox2.Controls.Add(zertifikatPfadTextBox);
        groupBox2.Controls.Add(zertifikatButton);
        groupBox2.Controls.Add(label2);
        groupBox2.Controls.Add(zertifikatPass);
        groupBox2.Controls.Add(testCheckBox);
        groupBox2.Location = new System.Drawing.Point(12, 120);
        groupBox2.Name     = "groupBox2";
        groupBox2.Size     = new System.Drawing.Size(359, 105);
        groupBox2.TabIndex = 2;
        groupBox2.TabStop  = false;
        groupBox2.Text     = "Zertifikat";
        // 
        // label1
        // 
        label1.AutoSize = true;
        label1.Location = new System.Drawing.Point(6, 25);
        label1.Name     = "label1";
        label1.Size     = new System.Drawing.Size(32, 13);
        label1.TabIndex = 0;
        label1.Text     = "Pfad:";
        // 
        // zertifikatPfadTextBox
        // 
        zertifikatPfadTextBox.Location = new System.Drawing.Point(75, 22);
        zertifikatPfadTextBox.Name     = "zertifikatPfadTextBox";
        zertifikatPfadTextBox.Size     = new System.Drawing.Size(178, 20);
        zertifikatPfadTextBox.TabIndex = 1;
        // 
        // zertifikatButton
        // 
        zertifikatButton.Location                = new System.Drawing.Point(268, 20);
        zertifikatButton.Name                    = "zertifikatButton";
        zertifikatButton.Size                    = new System.Drawing.Size(75, 23);
        zertifikatButton.TabIndex                = 2;
        zertifikatButton.Text                    = "Auswählen";
        zertifikatButton.UseVisualStyleBackColor = true;
        zertifikatButton.Click                   += ZertifikatButton_Click;
        // 
        // label2
        // 
        label2.AutoSize = true;
        label2.Location = new System.Drawing.Point(6, 51);
        label2.Name     = "label2";
        label2.Size     = new System.Drawing.Size(53, 13);
        label2.TabIndex = 3;
        label2.Text     = "Passwort:";
        // 
        // zertifikatPass
        // 
        zertifikatPass.Location              = new System.Drawing.Point(75, 48);
        zertifikatPass.Name                  = "zertifikatPass";
        zertifikatPass.Size                  = new System.Drawing.Size(100, 20);
        zertifikatPass.TabIndex              = 4;
        zertifikatPass.UseSystemPasswordChar = true;
        // 
        // testCheckBox
        // 
        testCheckBox.AutoSize                = true;
        testCheckBox.Location                = new System.Drawing.Point(75, 77);
        testCheckBox.Name                    = "testCheckBox";
        testCheckBox.Size                    = new System.Drawing.Size(110, 17);
        testCheckBox.TabIndex                = 5;
        testCheckBox.Text                    = "Nur Testversand";
        testCheckBox.UseVisualStyleBackColor = true;
        // 
        // wordButton
        // 
        wordButton.Location                = new System.Drawing.Point(296, 17);
        wordButton.Name                    = "wordButton";
        wordButton.Size                    = new System.Drawing.Size(75, 23);
        wordButton.TabIndex                = 3;
        wordButton.Text                    = "Word";
        wordButton.UseVisualStyleBackColor = true;
        wordButton.Click                   += WordButton_Click;
        // 
        // csvButton
        // 
        csvButton.Location                = new System.Drawing.Point(296, 46);
        csvButton.Name                    = "csvButton";
        csvButton.Size                    = new System.Drawing.Size(75, 23);
        csvButton.TabIndex                = 4;
        csvButton.Text                    = "CSV";
        csvButton.UseVisualStyleBackColor = true;
        csvButton.Click                   += CsvButton_Click;
        // 
        // sendButton
        // 
        sendButton.Location                = new System.Drawing.Point(296, 75);
        sendButton.Name                    = "sendButton";
        sendButton.Size                    = new System.Drawing.Size(75, 23);
        sendButton.TabIndex                = 5;
        sendButton.Text                    = "Senden";
        sendButton.UseVisualStyleBackColor = true;
        sendButton.Click                   += SendButton_Click;
        // 
        // cancelButton
        // 
        cancelButton.Location                = new System.Drawing.Point(296, 235);
        cancelButton.Name                    = "cancelButton";
        cancelButton.Size                    = new System.Drawing.Size(75, 23);
        cancelButton.TabIndex                = 6;
        cancelButton.Text                    = "Abbrechen";
        cancelButton.UseVisualStyleBackColor = true;
        cancelButton.Click                   += CancelButton_Click;
        // 
        // ZmDlg
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        AutoScaleMode       = System.Windows.Forms.AutoScaleMode.Font;
        ClientSize          = new System.Drawing.Size(383, 270);
        Controls.Add(cancelButton);
        Controls.Add(sendButton);
        Controls.Add(csvButton);
        Controls.Add(wordButton);
        Controls.Add(groupBox2);
        Controls.Add(ktnCheckBox);
        Controls.Add(groupBox1);
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        MaximizeBox     = false;
        MinimizeBox     = false;
        Name            = "ZmDlg";
        ShowIcon        = false;
        ShowInTaskbar   = false;
        StartPosition   = System.Windows.Forms.FormStartPosition.CenterParent;
        Text            = "Zusammenfassende Meldung (ZM)";
        Load            += ZmDlg_Load;
        groupBox1.ResumeLayout(false);
        groupBox1.PerformLayout();
        groupBox2.ResumeLayout(false);
        groupBox2.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }

    #endregion

    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.RadioButton monatRadioButton;
    private System.Windows.Forms.RadioButton quartalRadioButton;
    private System.Windows.Forms.RadioButton jahrRadioButton;
    private System.Windows.Forms.CheckBox ktnCheckBox;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.TextBox zertifikatPfadTextBox;
    private System.Windows.Forms.Button zertifikatButton;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.TextBox zertifikatPass;
    private System.Windows.Forms.CheckBox testCheckBox;
    private System.Windows.Forms.Button wordButton;
    private System.Windows.Forms.Button csvButton;
    private System.Windows.Forms.Button sendButton;
    private System.Windows.Forms.Button cancelButton;
}
