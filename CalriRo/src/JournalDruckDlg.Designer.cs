namespace CalriRo;

partial class JournalDruckDlg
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
        groupBox1      = new System.Windows.Forms.GroupBox();
        abrRadioButton = new System.Windows.Forms.RadioButton();
        abrUpDown      = new System.Windows.Forms.NumericUpDown();
        alleRadioButton = new System.Windows.Forms.RadioButton();
        pdfButton      = new System.Windows.Forms.Button();
        wordButton     = new System.Windows.Forms.Button();
        cancelButton   = new System.Windows.Forms.Button();
        groupBox1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)abrUpDown).BeginInit();
        SuspendLayout();
        // 
        // groupBox1
        // 
        groupBox1.Controls.Add(abrRadioButton);
        groupBox1.Controls.Add(abrUpDown);
        groupBox1.Controls.Add(alleRadioButton);
        groupBox1.Location = new System.Drawing.Point(12, 12);
        groupBox1.Name     = "groupBox1";
        groupBox1.Size     = new System.Drawing.Size(180, 80);
        groupBox1.TabIndex = 0;
        groupBox1.TabStop  = false;
        groupBox1.Text     = "Zeitraum";
        // 
        // abrRadioButton
        // 
        abrRadioButton.AutoSize                = true;
        abrRadioButton.Checked                 = true;
        abrRadioButton.Location                = new System.Drawing.Point(12, 22);
        abrRadioButton.Name                    = "abrRadioButton";
        abrRadioButton.Size                    = new System.Drawing.Size(82, 17);
        abrRadioButton.TabIndex                = 0;
        abrRadioButton.TabStop                 = true;
        abrRadioButton.Text                    = "Abrechnung";
        abrRadioButton.UseVisualStyleBackColor = true;
        // 
        // abrUpDown
        // 
        abrUpDown.Location = new System.Drawing.Point(105, 21);
        abrUpDown.Minimum  = new decimal(new int[] { 1, 0, 0, 0 });
        abrUpDown.Name     = "abrUpDown";
        abrUpDown.Size     = new System.Drawing.Size(50, 20);
        abrUpDown.TabIndex = 1;
        abrUpDown.Value    = new decimal(new int[] { 1, 0, 0, 0 });
        // 
        // alleRadioButton
        // 
        alleRadioButton.AutoSize                = true;
        alleRadioButton.Location                = new System.Drawing.Point(12, 50);
        alleRadioButton.Name                    = "alleRadioButton";
        alleRadioButton.Size                    = new System.Drawing.Size(112, 17);
        alleRadioButton.TabIndex                = 2;
        alleRadioButton.Text                    = "Alle Abrechnungen";
        alleRadioButton.UseVisualStyleBackColor = true;
        // 
        // pdfButton
        // 
        pdfButton.Location                = new System.Drawing.Point(207, 17);
        pdfButton.Name                    = "pdfButton";
        pdfButton.Size                    = new System.Drawing.Size(75, 23);
        pdfButton.TabIndex                = 1;
        pdfButton.Text                    = "PDF";
        pdfButton.UseVisualStyleBackColor = true;
        pdfButton.Click                   += PdfButton_Click;
        // 
        // wordButton
        // 
        wordButton.Location                = new System.Drawing.Point(207, 46);
        wordButton.Name                    = "wordButton";
        wordButton.Size                    = new System.Drawing.Size(75, 23);
        wordButton.TabIndex                = 2;
        wordButton.Text                    = "Word";
        wordButton.UseVisualStyleBackColor = true;
        wordButton.Click                   += WordButton_Click;
        // 
        // cancelButton
        // 
        cancelButton.Location                = new System.Drawing.Point(207, 105);
        cancelButton.Name                    = "cancelButton";
        cancelButton.Size                    = new System.Drawing.Size(75, 23);
        cancelButton.TabIndex                = 3;
        cancelButton.Text                    = "Abbrechen";
        cancelButton.UseVisualStyleBackColor = true;
        cancelButton.Click                   += CancelButton_Click;
        // 
        // JournalDruckDlg
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        AutoScaleMode       = System.Windows.Forms.AutoScaleMode.Font;
        ClientSize          = new System.Drawing.Size(294, 140);
        Controls.Add(cancelButton);
        Controls.Add(wordButton);
        Controls.Add(pdfButton);
        Controls.Add(groupBox1);
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        MaximizeBox     = false;
        MinimizeBox     = false;
        Name            = "JournalDruckDlg";
        ShowIcon        = false;
        ShowInTaskbar   = false;
        StartPosition   = System.Windows.Forms.FormStartPosition.CenterParent;
        Text            = "Journal drucken";
        Load            += JournalDruckDlg_Load;
        groupBox1.ResumeLayout(false);
        groupBox1.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)abrUpDown).EndInit();
        ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.RadioButton abrRadioButton;
    private System.Windows.Forms.NumericUpDown abrUpDown;
    private System.Windows.Forms.RadioButton alleRadioButton;
    private System.Windows.Forms.Button pdfButton;
    private System.Windows.Forms.Button wordButton;
    private System.Windows.Forms.Button cancelButton;
}
