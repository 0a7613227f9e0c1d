namespace CalriRo;

partial class HilfeDlg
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
            new System.ComponentModel.ComponentResourceManager(typeof(HilfeDlg));
        richTextBox1    = new System.Windows.Forms.RichTextBox();
        myDataGridView1 = new BaseForms.MyDataGridView();
        keys            = new System.Windows.Forms.DataGridViewTextBoxColumn();
        ((System.ComponentModel.ISupportInitialize)myDataGridView1).BeginInit();
        SuspendLayout();
        // 
        // richTextBox1
        // 
        richTextBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                                                                    | System.Windows.Forms.AnchorStyles.Left
                                                                    | System.Windows.Forms.AnchorStyles.Right;
        richTextBox1.Location = new System.Drawing.Point(154, 0);
        richTextBox1.Name     = "richTextBox1";
        richTextBox1.ReadOnly = true;
        richTextBox1.Size     = new System.Drawing.Size(646, 463);
        richTextBox1.TabIndex = 1;
        richTextBox1.Text     = "";
        // 
        // myDataGridView1
        // 
        myDataGridView1.AllowUserToAddRows       = false;
        myDataGridView1.AllowUserToDeleteRows    = false;
        myDataGridView1.AllowUserToResizeColumns = false;
        myDataGridView1.AllowUserToResizeRows    = false;
        myDataGridView1.AlternatingRowStyle      = false;
        myDataGridView1.AlternatingRowStyleColor = System.Drawing.SystemColors.AppWorkspace;
        myDataGridView1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                                                                       | System.Windows.Forms.AnchorStyles.Left
                                                                       | System.Windows.Forms.AnchorStyles.Right;
        myDataGridView1.BackgroundColor = System.Drawing.SystemColors.Control;
        myDataGridView1.ColumnHeadersHeightSizeMode =
            System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        myDataGridView1.ColumnHeadersVisible = false;
        myDataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { keys });
        myDataGridView1.GridColor         = System.Drawing.SystemColors.Control;
        myDataGridView1.Location          = new System.Drawing.Point(1, 0);
        myDataGridView1.MultiSelect       = false;
        myDataGridView1.Name              = "myDataGridView1";
        myDataGridView1.ReadOnly          = true;
        myDataGridView1.RowHeadersVisible = false;
        myDataGridView1.SelectionMode     = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
        myDataGridView1.Size              = new System.Drawing.Size(151, 463);
        myDataGridView1.TabIndex          = 2;
        myDataGridView1.SelectionChanged  += MyDataGridView1_SelectionChanged;
        // 
        // keys
        // 
        keys.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
        keys.HeaderText   = "keys";
        keys.Name         = "keys";
        keys.ReadOnly     = true;
        // 
        // HilfeDlg
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        AutoScaleMode       = System.Windows.Forms.AutoScaleMode.Font;
        ClientSize          = new System.Drawing.Size(800, 462);
        Controls.Add(myDataGridView1);
        Controls.Add(richTextBox1);
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        Icon            = (System.Drawing.Icon)resources.GetObject("$this.Icon");
        Name            = "HilfeDlg";
        StartPosition   = System.Windows.Forms.FormStartPosition.CenterParent;
        Text            = "Hilfe";
        ((System.ComponentModel.ISupportInitialize)myDataGridView1).EndInit();
        ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.RichTextBox richTextBox1;
    private BaseForms.MyDataGridView myDataGridView1;
    private System.Windows.Forms.DataGridViewTextBoxColumn keys;
}
