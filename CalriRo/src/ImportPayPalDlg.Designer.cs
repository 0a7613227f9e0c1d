namespace CalriRo;

partial class ImportPayPalDlg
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
        System.ComponentModel.ComponentResourceManager resources =
            new System.ComponentModel.ComponentResourceManager(typeof(ImportPayPalDlg));
        okButton           = new System.Windows.Forms.Button();
        cancelButton       = new System.Windows.Forms.Button();
        myDataGridView1    = new BaseForms.MyDataGridView();
        typ                = new System.Windows.Forms.DataGridViewTextBoxColumn();
        ggkto              = new System.Windows.Forms.DataGridViewTextBoxColumn();
        kto                = new System.Windows.Forms.DataGridViewTextBoxColumn();
        zuordnungLinkLabel = new System.Windows.Forms.LinkLabel();
        ((System.ComponentModel.ISupportInitialize)myDataGridView1).BeginInit();
        SuspendLayout();
        // 
        // okButton
        // 
        okButton.Location                = new System.Drawing.Point(309, 381);
        okButton.Name                    = "okButton";
        okButton.Size                    = new System.Drawing.Size(75, 23);
        okButton.TabIndex                = 0;
        okButton.Text                    = "Importieren";
        okButton.UseVisualStyleBackColor = true;
        okButton.Click                   += OkButton_Click;
        // 
        // cancelButton
        // 
        cancelButton.Location                = new System.Drawing.Point(390, 381);
        cancelButton.Name                    = "cancelButton";
        cancelButton.Size                    = new System.Drawing.Size(75, 23);
        cancelButton.TabIndex                = 1;
        cancelButton.Text                    = "Abbrechen";
        cancelButton.UseVisualStyleBackColor = true;
        cancelButton.Click                   += CancelButton_Click;
        // 
        // myDataGridView1
        // 
        myDataGridView1.AllowUserToResizeColumns = false;
        myDataGridView1.AllowUserToResizeRows    = false;
        myDataGridView1.AlternatingRowStyle      = false;
        myDataGridView1.AlternatingRowStyleColor = System.Drawing.SystemColors.AppWorkspace;
        myDataGridView1.ColumnHeadersHeightSizeMode =
            System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        myDataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { typ, ggkto, kto });
        myDataGridView1.DoubleValueHidingColumns =
            (System.Collections.Generic.List<string>)resources.GetObject("myDataGridView1.DoubleValueHidingColumns");
        myDataGridView1.Location          = new System.Drawing.Point(12, 43);
        myDataGridView1.MultiSelect       = false;
        myDataGridView1.Name              = "myDataGridView1";
        myDataGridView1.RowHeadersVisible = false;
        myDataGridView1.SelectionMode     = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
        myDataGridView1.Size              = new System.Drawing.Size(453, 332);
        myDataGridView1.TabIndex          = 2;
        // 
        // typ
        // 
        typ.HeaderText = "Typ";
        typ.Name       = "typ";
        typ.Width      = 250;
        // 
        // ggkto
        // 
        ggkto.HeaderText = "GgKto";
        ggkto.Name       = "ggkto";
        // 
        // kto
        // 
        kto.HeaderText = "Konto";
        kto.Name       = "kto";
        // 
        // zuordnungLinkLabel
        // 
        zuordnungLinkLabel.AutoSize    = true;
        zuordnungLinkLabel.Location    = new System.Drawing.Point(12, 13);
        zuordnungLinkLabel.Name        = "zuordnungLinkLabel";
        zuordnungLinkLabel.Size        = new System.Drawing.Size(59, 13);
        zuordnungLinkLabel.TabIndex    = 3;
        zuordnungLinkLabel.TabStop     = true;
        zuordnungLinkLabel.Text        = "Zuordnung";
        zuordnungLinkLabel.LinkClicked += ZuordnungLinkLabel_LinkClicked;
        // 
        // ImportPayPalDlg
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        AutoScaleMode       = System.Windows.Forms.AutoScaleMode.Font;
        ClientSize          = new System.Drawing.Size(482, 414);
        Controls.Add(zuordnungLinkLabel);
        Controls.Add(myDataGridView1);
        Controls.Add(cancelButton);
        Controls.Add(okButton);
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        MaximizeBox     = false;
        MinimizeBox     = false;
        Name            = "ImportPayPalDlg";
        ShowIcon        = false;
        ShowInTaskbar   = false;
        StartPosition   = System.Windows.Forms.FormStartPosition.CenterParent;
        Text            = "PayPal Bericht importieren";
        Load            += ImportPayPalDlg_Load;
        ((System.ComponentModel.ISupportInitialize)myDataGridView1).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }

    #endregion

    private System.Windows.Forms.Button okButton;
    private System.Windows.Forms.Button cancelButton;
    private BaseForms.MyDataGridView myDataGridView1;
    private System.Windows.Forms.DataGridViewTextBoxColumn typ;
    private System.Windows.Forms.DataGridViewTextBoxColumn ggkto;
    private System.Windows.Forms.DataGridViewTextBoxColumn kto;
    private System.Windows.Forms.LinkLabel zuordnungLinkLabel;
}
