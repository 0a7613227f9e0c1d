namespace CalriRo;

partial class GuVPrintDlg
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
        wordButton      = new System.Windows.Forms.Button();
        vjCheckBox      = new System.Windows.Forms.CheckBox();
        guvRadioButton  = new System.Windows.Forms.RadioButton();
        eaRadioButton   = new System.Windows.Forms.RadioButton();
        cancelButton    = new System.Windows.Forms.Button();
        ktoNachCheckBox = new System.Windows.Forms.CheckBox();
        SuspendLayout();
        // 
        // wordButton
        // 
        wordButton.Location                = new System.Drawing.Point(104, 148);
        wordButton.Name                    = "wordButton";
        wordButton.Size                    = new System.Drawing.Size(75, 23);
        wordButton.TabIndex                = 0;
        wordButton.Text                    = "Word";
        wordButton.UseVisualStyleBackColor = true;
        wordButton.Click                   += WordButton_Click;
        // 
        // vjCheckBox
        // 
        vjCheckBox.AutoSize                = true;
        vjCheckBox.Location                = new System.Drawing.Point(27, 31);
        vjCheckBox.Name                    = "vjCheckBox";
        vjCheckBox.Size                    = new System.Drawing.Size(148, 17);
        vjCheckBox.TabIndex                = 1;
        vjCheckBox.Text                    = "Vorjahres-Vergleichzahlen";
        vjCheckBox.UseVisualStyleBackColor = true;
        // 
        // guvRadioButton
        // 
        guvRadioButton.AutoSize                = true;
        guvRadioButton.Checked                 = true;
        guvRadioButton.Location                = new System.Drawing.Point(27, 77);
        guvRadioButton.Name                    = "guvRadioButton";
        guvRadioButton.Size                    = new System.Drawing.Size(152, 17);
        guvRadioButton.TabIndex                = 2;
        guvRadioButton.TabStop                 = true;
        guvRadioButton.Text                    = "GuV nach § 4 Abs. 1 EStG";
        guvRadioButton.UseVisualStyleBackColor = true;
        // 
        // eaRadioButton
        // 
        eaRadioButton.AutoSize                = true;
        eaRadioButton.Location                = new System.Drawing.Point(27, 100);
        eaRadioButton.Name                    = "eaRadioButton";
        eaRadioButton.Size                    = new System.Drawing.Size(150, 17);
        eaRadioButton.TabIndex                = 3;
        eaRadioButton.TabStop                 = true;
        eaRadioButton.Text                    = "E/A nach § 4 Abs. 3 EStG";
        eaRadioButton.UseVisualStyleBackColor = true;
        // 
        // cancelButton
        // 
        cancelButton.Location                = new System.Drawing.Point(185, 148);
        cancelButton.Name                    = "cancelButton";
        cancelButton.Size                    = new System.Drawing.Size(75, 23);
        cancelButton.TabIndex                = 4;
        cancelButton.Text                    = "Zurück";
        cancelButton.UseVisualStyleBackColor = true;
        cancelButton.Click                   += CancelButton_Click;
        // 
        // ktoNachCheckBox
        // 
        ktoNachCheckBox.AutoSize                = true;
        ktoNachCheckBox.Location                = new System.Drawing.Point(27, 54);
        ktoNachCheckBox.Name                    = "ktoNachCheckBox";
        ktoNachCheckBox.Size                    = new System.Drawing.Size(105, 17);
        ktoNachCheckBox.TabIndex                = 5;
        ktoNachCheckBox.Text                    = "Kontennachweis";
        ktoNachCheckBox.UseVisualStyleBackColor = true;
        // 
        // GuVPrintDlg
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        AutoScaleMode       = System.Windows.Forms.AutoScaleMode.Font;
        ClientSize          = new System.Drawing.Size(282, 200);
        Controls.Add(ktoNachCheckBox);
        Controls.Add(cancelButton);
        Controls.Add(eaRadioButton);
        Controls.Add(guvRadioButton);
        Controls.Add(vjCheckBox);
        Controls.Add(wordButton);
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        MaximizeBox     = false;
        MinimizeBox     = false;
        Name            = "GuVPrintDlg";
        ShowIcon        = false;
        ShowInTaskbar   = false;
        StartPosition   = System.Windows.Forms.FormStartPosition.CenterParent;
        Text            = "GuV drucken";
        Load            += GuVPrintDlg_Load;
        ResumeLayout(false);
        PerformLayout();
    }

    #endregion

    private System.Windows.Forms.Button wordButton;
    private System.Windows.Forms.CheckBox vjCheckBox;
    private System.Windows.Forms.RadioButton guvRadioButton;
    private System.Windows.Forms.RadioButton eaRadioButton;
    private System.Windows.Forms.Button cancelButton;
    private System.Windows.Forms.CheckBox ktoNachCheckBox;
}
