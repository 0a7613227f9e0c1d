namespace CalriRo;

partial class BilanzSendDlg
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
        protokollTextBox      = new System.Windows.Forms.TextBox();
        groupBox1             = new System.Windows.Forms.GroupBox();
        label1                = new System.Windows.Forms.Label();
        zertifikatPfadTextBox = new System.Windows.Forms.TextBox();
        zertifikatButton      = new System.Windows.Forms.Button();
        label2                = new System.Windows.Forms.Label();
        zertifikatPass        = new System.Windows.Forms.TextBox();
        testCheckBox          = new System.Windows.Forms.CheckBox();
        anzeigenButton        = new System.Windows.Forms.Button();
        sendButton            = new System.Windows.Forms.Button();
        cancelButton          = new System.Windows.Forms.Button();
        groupBox1.SuspendLayout();
        SuspendLayout();
        // 
        // protokollTextBox
        // 
        protokollTextBox.Location   = new System.Drawing.Point(12, 12);
        protokollTextBox.Multiline  = true;
        protokollTextBox.Name       = "protokollTextBox";
        protokollTextBox.ReadOnly   = true;
        protokollTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
        protokollTextBox.Size       = new System.Drawing.Size(440, 200);
        protokollTextBox.TabIndex   = 0;
        protokollTextBox.WordWrap   = false;
        // 
        // groupBox1
        // 
        groupBox1.Controls.Add(label1);
        groupBox1.Controls.Add(zertifikatPfadTextBox);
        groupBox1.Controls.Add(zertifikatButton);
        groupBox1.Controls.Add(label2);
        groupBox1.Controls.Add(zertifikatPass);
        groupBox1.Controls.Add(testCheckBox);
        groupBox1.Location = new System.Drawing.Point(12, 222);
        groupBox1.Name     = "groupBox1";
        groupBox1.Size     = new System.Drawing.Size(359, 105);
        groupBox1.TabIndex = 1;
        groupBox1.TabStop  = false;
        groupBox1.Text     = "Zertifikat";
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
        // anzeigenButton
        // 
        anzeigenButton.Location                = new System.Drawing.Point(377, 232);
        anzeigenButton.Name                    = "anzeigenButton";
        anzeigenButton.Size                    = new System.Drawing.Size(75, 23);
        anzeigenButton.TabIndex                = 2;
        anzeigenButton.Text                    = "Anzeigen";
        anzeigenButton.UseVisualStyleBackColor = true;
        anzeigenButton.Click                   += AnzeigenButton_Click;
        // 
        // sendButton
        // 
        sendButton.Location                = new System.Drawing.Point(377, 261);
        sendButton.Name                    = "sendButton";
        sendButton.Size                    = new System.Drawing.Size(75, 23);
        sendButton.TabIndex                = 3;
        sendButton.Text                    = "Senden";
        sendButton.UseVisualStyleBackColor = true;
        sendButton.Click                   += SendButton_Click;
        // 
        // cancelButton
        // 
        cancelButton.Location                = new System.Drawing.Point(377, 304);
        cancelButton.Name                    = "cancelButton";
        cancelButton.Size                    = new System.Drawing.Size(75, 23);
        cancelButton.TabIndex                = 4;
        cancelButton.Text                    = "Abbrechen";
        cancelButton.UseVisualStyleBackColor = true;
        cancelButton.Click                   += CancelButton_Click;
        // 
        // BilanzSendDlg
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        AutoScaleMode       = System.Windows.Forms.AutoScaleMode.Font;
        ClientSize          = new System.Drawing.Size(464, 339);
        Controls.Add(cancelButton);
        Controls.Add(sendButton);
        Controls.Add(anzeigenButton);
        Controls.Add(groupBox1);
        Controls.Add(protokollTextBox);
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        MaximizeBox     = false;
        MinimizeBox     = false;
        Name            = "BilanzSendDlg";
        ShowIcon        = false;
        ShowInTaskbar   = false;
        StartPosition   = System.Windows.Forms.FormStartPosition.CenterParent;
        Text            = "E-Bilanz senden";
        Load            += BilanzSendDlg_Load;
        groupBox1.ResumeLayout(false);
        groupBox1.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }

    #endregion

    private System.Windows.Forms.TextBox protokollTextBox;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.TextBox zertifikatPfadTextBox;
    private System.Windows.Forms.Button zertifikatButton;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.TextBox zertifikatPass;
    private System.Windows.Forms.CheckBox testCheckBox;
    private System.Windows.Forms.Button anzeigenButton;
    private System.Windows.Forms.Button sendButton;
    private System.Windows.Forms.Button cancelButton;
}
