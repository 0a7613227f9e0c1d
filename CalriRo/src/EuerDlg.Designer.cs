namespace CalriRo;

partial class EuerDlg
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
        groupBox1          = new System.Windows.Forms.GroupBox();
        euerRadioButton    = new System.Windows.Forms.RadioButton();
        ktoNachRadioButton = new System.Windows.Forms.RadioButton();
        avRadioButton      = new System.Windows.Forms.RadioButton();
        pdfButton          = new System.Windows.Forms.Button();
        wordButton         = new System.Windows.Forms.Button();
        zuordnungButton    = new System.Windows.Forms.Button();
        cancelButton       = new System.Windows.Forms.Button();
        groupBox1.SuspendLayout();
        SuspendLayout();
        // 
        // groupBox1
        // 
        groupBox1.Controls.Add(euerRadioButton);
        groupBox1.Controls.Add(ktoNachRadioButton);
        groupBox1.Controls.Add(avRadioButton);
        groupBox1.Location = new System.Drawing.Point(12, 12);
        groupBox1.Name     = "groupBox1";
        groupBox1.Size     = new System.Drawing.Size(220, 95);
        groupBox1.TabIndex = 0;
        groupBox1.TabStop  = false;
        groupBox1.Text     = "Ausgabe";
        // 
        // euerRadioButton
        // 
        euerRadioButton.AutoSize                = true;
        euerRadioButton.Checked                 = true;
        euerRadioButton.Location                = new System.Drawing.Point(12, 22);
        euerRadioButton.Name                    = "euerRadioButton";
        euerRadioButton.Size                    = new System.Drawing.Size(180, 17);
        euerRadioButton.TabIndex                = 0;
        euerRadioButton.TabStop                 = true;
        euerRadioButton.Text                    = "Einnahme-Überschuss-Rechnung";
        euerRadioButton.UseVisualStyleBackColor = true;
        // 
        // ktoNachRadioButton
        // 
        ktoNachRadioButton.AutoSize                = true;
        ktoNachRadioButton.Location                = new System.Drawing.Point(12, 45);
        ktoNachRadioButton.Name                    = "ktoNachRadioButton";
        ktoNachRadioButton.Size                    = new System.Drawing.Size(140, 17);
        ktoNachRadioButton.TabIndex                = 1;
        ktoNachRadioButton.Text                    = "Kontennachweis zur EÜR";
        ktoNachRadioButton.UseVisualStyleBackColor = true;
        // 
        // avRadioButton
        // 
        avRadioButton.AutoSize                = true;
        avRadioButton.Location                = new System.Drawing.Point(12, 68);
        avRadioButton.Name                    = "avRadioButton";
        avRadioButton.Size                    = new System.Drawing.Size(90, 17);
        avRadioButton.TabIndex                = 2;
        avRadioButton.Text                    = "Anlage AVEÜR";
        avRadioButton.UseVisualStyleBackColor = true;
        // 
        // pdfButton
        // 
        pdfButton.Location                = new System.Drawing.Point(247, 17);
        pdfButton.Name                    = "pdfButton";
        pdfButton.Size                    = new System.Drawing.Size(75, 23);
        pdfButton.TabIndex                = 1;
        pdfButton.Text                    = "PDF";
        pdfButton.UseVisualStyleBackColor = true;
        pdfButton.Click                   += PdfButton_Click;
        // 
        // wordButton
        // 
        wordButton.Location                = new System.Drawing.Point(247, 46);
        wordButton.Name                    = "wordButton";
        wordButton.Size                    = new System.Drawing.Size(75, 23);
        wordButton.TabIndex                = 2;
        wordButton.Text                    = "Word";
        wordButton.UseVisualStyleBackColor = true;
        wordButton.Click                   += WordButton_Click;
        // 
        // zuordnungButton
        // 
        zuordnungButton.Location                = new System.Drawing.Point(12, 120);
        zuordnungButton.Name                    = "zuordnungButton";
        zuordnungButton.Size                    = new System.Drawing.Size(100, 23);
        zuordnungButton.TabIndex                = 3;
        zuordnungButton.Text                    = "Zuordnung...";
        zuordnungButton.UseVisualStyleBackColor = true;
        zuordnungButton.Click                   += ZuordnungButton_Click;
        // 
        // cancelButton
        // 
        cancelButton.Location                = new System.Drawing.Point(247, 120);
        cancelButton.Name                    = "cancelButton";
        cancelButton.Size                    = new System.Drawing.Size(75, 23);
        cancelButton.TabIndex                = 4;
        cancelButton.Text                    = "Abbrechen";
        cancelButton.UseVisualStyleBackColor = true;
        cancelButton.Click                   += CancelButton_Click;
        // 
        // EuerDlg
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        AutoScaleMode       = System.Windows.Forms.AutoScaleMode.Font;
        ClientSize          = new System.Drawing.Size(334, 155);
        Controls.Add(cancelButton);
        Controls.Add(zuordnungButton);
        Controls.Add(wordButton);
        Controls.Add(pdfButton);
        Controls.Add(groupBox1);
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        MaximizeBox     = false;
        MinimizeBox     = false;
        Name            = "EuerDlg";
        ShowIcon        = false;
        ShowInTaskbar   = false;
        StartPosition   = System.Windows.Forms.FormStartPosition.CenterParent;
        Text            = "EÜR drucken";
        groupBox1.ResumeLayout(false);
        groupBox1.PerformLayout();
        ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.RadioButton euerRadioButton;
    private System.Windows.Forms.RadioButton ktoNachRadioButton;
    private System.Windows.Forms.RadioButton avRadioButton;
    private System.Windows.Forms.Button pdfButton;
    private System.Windows.Forms.Button wordButton;
    private System.Windows.Forms.Button zuordnungButton;
    private System.Windows.Forms.Button cancelButton;
}
