namespace CalriRo;

partial class SerienBriefDlg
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
        label1       = new System.Windows.Forms.Label();
        vonTextBox   = new System.Windows.Forms.TextBox();
        label2       = new System.Windows.Forms.Label();
        bisTextBox   = new System.Windows.Forms.TextBox();
        label3       = new System.Windows.Forms.Label();
        reNrTextBox  = new System.Windows.Forms.TextBox();
        label4       = new System.Windows.Forms.Label();
        okButton     = new System.Windows.Forms.Button();
        cancelButton = new System.Windows.Forms.Button();
        SuspendLayout();
        // 
        // label1
        // 
        label1.AutoSize = true;
        label1.Location = new System.Drawing.Point(12, 15);
        label1.Name     = "label1";
        label1.Size     = new System.Drawing.Size(70, 13);
        label1.TabIndex = 0;
        label1.Text     = "Konto von:";
        // 
        // vonTextBox
        // 
        vonTextBox.Location = new System.Drawing.Point(120, 12);
        vonTextBox.Name     = "vonTextBox";
        vonTextBox.Size     = new System.Drawing.Size(80, 20);
        vonTextBox.TabIndex = 1;
        vonTextBox.Text     = "10001";
        // 
        // label2
        // 
        label2.AutoSize = true;
        label2.Location = new System.Drawing.Point(12, 41);
        label2.Name     = "label2";
        label2.Size     = new System.Drawing.Size(65, 13);
        label2.TabIndex = 2;
        label2.Text     = "Konto bis:";
        // 
        // bisTextBox
        // 
        bisTextBox.Location = new System.Drawing.Point(120, 38);
        bisTextBox.Name     = "bisTextBox";
        bisTextBox.Size     = new System.Drawing.Size(80, 20);
        bisTextBox.TabIndex = 3;
        bisTextBox.Text     = "69999";
        // 
        // label3
        // 
        label3.AutoSize = true;
        label3.Location = new System.Drawing.Point(12, 67);
        label3.Name     = "label3";
        label3.Size     = new System.Drawing.Size(100, 13);
        label3.TabIndex = 4;
        label3.Text     = "Erste Rechnungsnr.:";
        // 
        // reNrTextBox
        // 
        reNrTextBox.Location = new System.Drawing.Point(120, 64);
        reNrTextBox.Name     = "reNrTextBox";
        reNrTextBox.Size     = new System.Drawing.Size(80, 20);
        reNrTextBox.TabIndex = 5;
        reNrTextBox.Text     = "1";
        // 
        // label4
        // 
        label4.AutoSize = true;
        label4.Location = new System.Drawing.Point(12, 97);
        label4.Name     = "label4";
        label4.Size     = new System.Drawing.Size(230, 13);
        label4.TabIndex = 6;
        label4.Text     = "Vorlage: vorlage155,00.rtf im Mandantenordner";
        // 
        // okButton
        // 
        okButton.Location                = new System.Drawing.Point(215, 10);
        okButton.Name                    = "okButton";
        okButton.Size                    = new System.Drawing.Size(75, 23);
        okButton.TabIndex                = 7;
        okButton.Text                    = "Erstellen";
        okButton.UseVisualStyleBackColor = true;
        okButton.Click                   += OkButton_Click;
        // 
        // cancelButton
        // 
        cancelButton.Location                = new System.Drawing.Point(215, 39);
        cancelButton.Name                    = "cancelButton";
        cancelButton.Size                    = new System.Drawing.Size(75, 23);
        cancelButton.TabIndex                = 8;
        cancelButton.Text                    = "Abbrechen";
        cancelButton.UseVisualStyleBackColor = true;
        cancelButton.Click                   += CancelButton_Click;
        // 
        // SerienBriefDlg
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        AutoScaleMode       = System.Windows.Forms.AutoScaleMode.Font;
        ClientSize          = new System.Drawing.Size(302, 125);
        Controls.Add(cancelButton);
        Controls.Add(okButton);
        Controls.Add(label4);
        Controls.Add(reNrTextBox);
        Controls.Add(label3);
        Controls.Add(bisTextBox);
        Controls.Add(label2);
        Controls.Add(vonTextBox);
        Controls.Add(label1);
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        MaximizeBox     = false;
        MinimizeBox     = false;
        Name            = "SerienBriefDlg";
        ShowIcon        = false;
        ShowInTaskbar   = false;
        StartPosition   = System.Windows.Forms.FormStartPosition.CenterParent;
        Text            = "Serienbrief";
        ResumeLayout(false);
        PerformLayout();
    }

    #endregion

    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.TextBox vonTextBox;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.TextBox bisTextBox;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.TextBox reNrTextBox;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Button okButton;
    private System.Windows.Forms.Button cancelButton;
}
