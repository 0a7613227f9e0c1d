namespace CalriRo;

partial class SusaDruckDlg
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
        sachCheckBox   = new System.Windows.Forms.CheckBox();
        debCheckBox    = new System.Windows.Forms.CheckBox();
        kredCheckBox   = new System.Windows.Forms.CheckBox();
        groupBox2      = new System.Windows.Forms.GroupBox();
        nullenCheckBox = new System.Windows.Forms.CheckBox();
        datCheckBox    = new System.Windows.Forms.CheckBox();
        querCheckBox   = new System.Windows.Forms.CheckBox();
        pdfButton      = new System.Windows.Forms.Button();
        wordButton     = new System.Windows.Forms.Button();
        csvButton      = new System.Windows.Forms.Button();
        cancelButton   = new System.Windows.Forms.Button();
        groupBox1.SuspendLayout();
        groupBox2.SuspendLayout();
        SuspendLayout();
        // 
        // groupBox1
        // 
        groupBox1.Controls.Add(sachCheckBox);
        groupBox1.Controls.Add(debCheckBox);
        groupBox1.Controls.Add(kredCheckBox);
        groupBox1.Location = new System.Drawing.Point(12, 12);
        groupBox1.Name     = "groupBox1";
        groupBox1.Size     = new System.Drawing.Size(190, 95);
        groupBox1.TabIndex = 0;
        groupBox1.TabStop  = false;
        groupBox1.Text     = "Kontengruppen";
        // 
        // sachCheckBox
        // 
        sachCheckBox.AutoSize                = true;
        sachCheckBox.Checked                 = true;
        sachCheckBox.CheckState              = System.Windows.Forms.CheckState.Checked;
        sachCheckBox.Location                = new System.Drawing.Point(12, 22);
        sachCheckBox.Name                    = "sachCheckBox";
        sachCheckBox.Size                    = new System.Drawing.Size(85, 17);
        sachCheckBox.TabIndex                = 0;
        sachCheckBox.Text                    = "Sachkonten";
        sachCheckBox.UseVisualStyleBackColor = true;
        // 
        // debCheckBox
        // 
        debCheckBox.AutoSize                = true;
        debCheckBox.Location                = new System.Drawing.Point(12, 45);
        debCheckBox.Name                    = "debCheckBox";
        debCheckBox.Size                    = new System.Drawing.Size(75, 17);
        debCheckBox.TabIndex                = 1;
        debCheckBox.Text                    = "Debitoren";
        debCheckBox.UseVisualStyleBackColor = true;
        // 
        // kredCheckBox
        // 
        kredCheckBox.AutoSize                = true;
        kredCheckBox.Location                = new System.Drawing.Point(12, 68);
        kredCheckBox.Name                    = "kredCheckBox";
        kredCheckBox.Size                    = new System.Drawing.Size(75, 17);
        kredCheckBox.TabIndex                = 2;
        kredCheckBox.Text                    = "Kreditoren";
        kredCheckBox.UseVisualStyleBackColor = true;
        // 
        // groupBox2
        // 
        groupBox2.Controls.Add(nullenCheckBox);
        groupBox2.Controls.Add(datCheckBox);
        groupBox2.Controls.Add(querCheckBox);
        groupBox2.Location = new System.Drawing.Point(12, 113);
        groupBox2.Name     = "groupBox2";
        groupBox2.Size     = new System.Drawing.Size(190, 95);
        groupBox2.TabIndex = 1;
        groupBox2.TabStop  = false;
        groupBox2.Text     = "Optionen";
        // 
        // nullenCheckBox
        // 
        nullenCheckBox.AutoSize                = true;
        nullenCheckBox.Location                = new System.Drawing.Point(12, 22);
        nullenCheckBox.Name                    = "nullenCheckBox";
        nullenCheckBox.Size                    = new System.Drawing.Size(140, 17);
        nullenCheckBox.TabIndex                = 0;
        nullenCheckBox.Text                    = "Konten ohne Buchungen";
        nullenCheckBox.UseVisualStyleBackColor = true;
        // 
        // datCheckBox
        // 
        datCheckBox.AutoSize                = true;
        datCheckBox.Location                = new System.Drawing.Point(12, 45);
        datCheckBox.Name                    = "datCheckBox";
        datCheckBox.Size                    = new System.Drawing.Size(80, 17);
        datCheckBox.TabIndex                = 1;
        datCheckBox.Text                    = "Ohne Datum";
        datCheckBox.UseVisualStyleBackColor = true;
        // 
        // querCheckBox
        // 
        querCheckBox.AutoSize                = true;
        querCheckBox.Location                = new System.Drawing.Point(12, 68);
        querCheckBox.Name                    = "querCheckBox";
        querCheckBox.Size                    = new System.Drawing.Size(80, 17);
        querCheckBox.TabIndex                = 2;
        querCheckBox.Text                    = "Querformat";
        querCheckBox.UseVisualStyleBackColor = true;
        // 
        // pdfButton
        // 
        pdfButton.Location                = new System.Drawing.Point(217, 17);
        pdfButton.Name                    = "pdfButton";
        pdfButton.Size                    = new System.Drawing.Size(75, 23);
        pdfButton.TabIndex                = 2;
        pdfButton.Text                    = "PDF";
        pdfButton.UseVisualStyleBackColor = true;
        pdfButton.Click                   += PdfButton_Click;
        // 
        // wordButton
        // 
        wordButton.Location                = new System.Drawing.Point(217, 46);
        wordButton.Name                    = "wordButton";
        wordButton.Size                    = new System.Drawing.Size(75, 23);
        wordButton.TabIndex                = 3;
        wordButton.Text                    = "Word";
        wordButton.UseVisualStyleBackColor = true;
        wordButton.Click                   += WordButton_Click;
        // 
        // csvButton
        // 
        csvButton.Location                = new System.Drawing.Point(217, 75);
        csvButton.Name                    = "csvButton";
        csvButton.Size                    = new System.Drawing.Size(75, 23);
        csvButton.TabIndex                = 4;
        csvButton.Text                    = "CSV";
        csvButton.UseVisualStyleBackColor = true;
        csvButton.Click                   += CsvButton_Click;
        // 
        // cancelButton
        // 
        cancelButton.Location                = new System.Drawing.Point(217, 185);
        cancelButton.Name                    = "cancelButton";
        cancelButton.Size                    = new System.Drawing.Size(75, 23);
        cancelButton.TabIndex                = 5;
        cancelButton.Text                    = "Abbrechen";
        cancelButton.UseVisualStyleBackColor = true;
        cancelButton.Click                   += CancelButton_Click;
        // 
        // SusaDruckDlg
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        AutoScaleMode       = System.Windows.Forms.AutoScaleMode.Font;
        ClientSize          = new System.Drawing.Size(304, 220);
        Controls.Add(cancelButton);
        Controls.Add(csvButton);
        Controls.Add(wordButton);
        Controls.Add(pdfButton);
        Controls.Add(groupBox2);
        Controls.Add(groupBox1);
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        MaximizeBox     = false;
        MinimizeBox     = false;
        Name            = "SusaDruckDlg";
        ShowIcon        = false;
        ShowInTaskbar   = false;
        StartPosition   = System.Windows.Forms.FormStartPosition.CenterParent;
        Text            = "SuSa drucken";
        groupBox1.ResumeLayout(false);
        groupBox1.PerformLayout();
        groupBox2.ResumeLayout(false);
        groupBox2.PerformLayout();
        ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.CheckBox sachCheckBox;
    private System.Windows.Forms.CheckBox debCheckBox;
    private System.Windows.Forms.CheckBox kredCheckBox;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.CheckBox nullenCheckBox;
    private System.Windows.Forms.CheckBox datCheckBox;
    private System.Windows.Forms.CheckBox querCheckBox;
    private System.Windows.Forms.Button pdfButton;
    private System.Windows.Forms.Button wordButton;
    private System.Windows.Forms.Button csvButton;
    private System.Windows.Forms.Button cancelButton;
}
