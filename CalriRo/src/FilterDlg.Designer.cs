using System.ComponentModel;

namespace CalriRo;

partial class FilterDlg {
    /// <summary>
    /// Erforderliche Designervariable.
    /// </summary>
    private IContainer components = null;

    /// <summary>
    /// Verwendete Ressourcen bereinigen.
    /// </summary>
    /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Vom Windows Form-Designer generierter Code

    /// <summary>
    /// Erforderliche Methode für die Designerunterstützung.
    /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
    /// </summary>
    private void InitializeComponent()
    {
        checkedListBox1 = new CheckedListBox();
        okButton = new Button();
        SuspendLayout();
        // 
        // checkedListBox1
        // 
        checkedListBox1.CheckOnClick = true;
        checkedListBox1.FormattingEnabled = true;
        checkedListBox1.Location = new Point(13, 13);
        checkedListBox1.MaximumSize = new Size(200, 500);
        checkedListBox1.Name = "checkedListBox1";
        checkedListBox1.Size = new Size(159, 124);
        checkedListBox1.TabIndex = 0;
        // 
        // okButton
        // 
        okButton.Location = new Point(97, 143);
        okButton.Name = "okButton";
        okButton.Size = new Size(75, 23);
        okButton.TabIndex = 1;
        okButton.Text = "OK";
        okButton.UseVisualStyleBackColor = true;
        okButton.Click += OkButton_Click;
        // 
        // FilterDlg
        // 
        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(184, 171);
        Controls.Add(okButton);
        Controls.Add(checkedListBox1);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MaximumSize = new Size(200, 600);
        MinimizeBox = false;
        Name = "FilterDlg";
        ShowIcon = false;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "Filter auswählen";
        Load += FilterDlg_Load;
        ResumeLayout(false);
    }

    #endregion

    private CheckedListBox checkedListBox1;
    private Button okButton;
}
