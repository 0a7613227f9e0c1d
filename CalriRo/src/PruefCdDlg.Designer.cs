namespace CalriRo;

partial class PruefCdDlg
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
        label1          = new System.Windows.Forms.Label();
        wjVonUpDown     = new System.Windows.Forms.NumericUpDown();
        label2          = new System.Windows.Forms.Label();
        wjBisUpDown     = new System.Windows.Forms.NumericUpDown();
        label3          = new System.Windows.Forms.Label();
        zielTextBox     = new System.Windows.Forms.TextBox();
        zielButton      = new System.Windows.Forms.Button();
        erstellenButton = new System.Windows.Forms.Button();
        cancelButton    = new System.Windows.Forms.Button();
        ((System.ComponentModel.ISupportInitialize)wjVonUpDown).BeginInit();
        ((System.ComponentModel.ISupportInitialize)wjBisUpDown).BeginInit();
        SuspendLayout();
        // 
        // label1
        // 
        label1.AutoSize = true;
        label1.Location = new System.Drawing.Point(12, 15);
        label1.Name     = "label1";
        label1.Size     = new System.Drawing.Size(45, 13);
        label1.TabIndex = 0;
        label1.Text     = "WJ von:";
        // 
        // wjVonUpDown
        // 
        wjVonUpDown.Location = new System.Drawing.Point(80, 12);
        wjVonUpDown.Maximum  = new decimal(new int[] { 2100, 0, 0, 0 });
        wjVonUpDown.Minimum  = new decimal(new int[] { 1990, 0, 0, 0 });
        wjVonUpDown.Name     = "wjVonUpDown";
        wjVonUpDown.Size     = new System.Drawing.Size(60, 20);
        wjVonUpDown.TabIndex = 1;
        wjVonUpDown.Value    = new decimal(new int[] { 1990, 0, 0, 0 });
        // 
        // label2
        // 
        label2.AutoSize = true;
        label2.Location = new System.Drawing.Point(12, 41);
        label2.Name     = "label2";
        label2.Size     = new System.Drawing.Size(45, 13);
        label2.TabIndex = 2;
        label2.Text     = "WJ bis:";
        // 
        // wjBisUpDown
        // 
        wjBisUpDown.Location = new System.Drawing.Point(80, 38);
        wjBisUpDown.Maximum  = new decimal(new int[] { 2100, 0, 0, 0 });
        wjBisUpDown.Minimum  = new decimal(new int[] { 1990, 0, 0, 0 });
        wjBisUpDown.Name     = "wjBisUpDown";
        wjBisUpDown.Size     = new System.Drawing.Size(60, 20);
        wjBisUpDown.TabIndex = 3;
        wjBisUpDown.Value    = new decimal(new int[] { 1990, 0, 0, 0 });
        // 
        // label3
        // 
        label3.AutoSize = true;
        label3.Location = new System.Drawing.Point(12, 70);
        label3.Name     = "label3";
        label3.Size     = new System.Drawing.Size(60, 13);
        label3.TabIndex = 4;
        label3.Text     = "Zielordner:";
        // 
        // zielTextBox
        // 
        zielTextBox.Location = new System.Drawing.Point(80, 67);
        zielTextBox.Name     = "zielTextBox";
        zielTextBox.Size     = new System.Drawing.Size(220, 20);
        zielTextBox.TabIndex = 5;
        // 
        // zielButton
        // 
        zielButton.Location                = new System.Drawing.Point(306, 65);
        zielButton.Name                    = "zielButton";
        zielButton.Size                    = new System.Drawing.Size(75, 23);
        zielButton.TabIndex                = 6;
        zielButton.Text                    = "Auswählen";
        zielButton.UseVisualStyleBackColor = true;
        zielButton.Click                   += ZielButton_Click;
        // 
        // erstellenButton
        // 
        erstellenButton.Location                = new System.Drawing.Point(306, 10);
        erstellenButton.Name                    = "erstellenButton";
        erstellenButton.Size                    = new System.Drawing.Size(75, 23);
        erstellenButton.TabIndex                = 7;
        erstellenButton.Text                    = "Erstellen";
        erstellenButton.UseVisualStyleBackColor = true;
        erstellenButton.Click                   += ErstellenButton_Click;
        // 
        // cancelButton
        // 
        cancelButton.Location                = new System.Drawing.Point(306, 100);
        cancelButton.Name                    = "cancelButton";
        cancelButton.Size                    = new System.Drawing.Size(75, 23);
        cancelButton.TabIndex                = 8;
        cancelButton.Text                    = "Abbrechen";
        cancelButton.UseVisualStyleBackColor = true;
        cancelButton.Click                   += CancelButton_Click;
        // 
        // PruefCdDlg
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        AutoScaleMode       = System.Windows.Forms.AutoScaleMode.Font;
        ClientSize          = new System.Drawing.Size(393, 135);
        Controls.Add(cancelButton);
        Controls.Add(erstellenButton);
        Controls.Add(zielButton);
        Controls.Add(zielTextBox);
        Controls.Add(label3);
        Controls.Add(wjBisUpDown);
        Controls.Add(label2);
        Controls.Add(wjVonUpDown);
        Controls.Add(label1);
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        MaximizeBox     = false;
        MinimizeBox     = false;
        Name            = "PruefCdDlg";
        ShowIcon        = false;
        ShowInTaskbar   = false;
        StartPosition   = System.Windows.Forms.FormStartPosition.CenterParent;
        Text            = "Prüfungs-CD (GDPdU)";
        Load            += PruefCdDlg_Load;
        ((System.ComponentModel.ISupportInitialize)wjVonUpDown).EndInit();
        ((System.ComponentModel.ISupportInitialize)wjBisUpDown).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }

    #endregion

    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.NumericUpDown wjVonUpDown;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.NumericUpDown wjBisUpDown;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.TextBox zielTextBox;
    private System.Windows.Forms.Button zielButton;
    private System.Windows.Forms.Button erstellenButton;
    private System.Windows.Forms.Button cancelButton;
}
