namespace CalriRo;

partial class BilanzDlg
{
    private System.ComponentModel.IContainer components;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        System.Windows.Forms.DataGridViewCellStyle headerCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle defaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BilanzDlg));
        System.Windows.Forms.DataGridViewCellStyle betragCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
        wordButton = new System.Windows.Forms.Button();
        cancelButton = new System.Windows.Forms.Button();
        groupBox1 = new System.Windows.Forms.GroupBox();
        vjCheckBox = new System.Windows.Forms.CheckBox();
        kontenNachwCheckBox = new System.Windows.Forms.CheckBox();
        myDataGridView1 = new BaseForms.MyDataGridView();
        posteColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        textColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        betragColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        sendButton = new System.Windows.Forms.Button();
        zuordnenButton = new System.Windows.Forms.Button();
        groupBox1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)myDataGridView1).BeginInit();
        SuspendLayout();
        // 
        // wordButton
        // 
        wordButton.Location = new System.Drawing.Point(586, 386);
        wordButton.Name = "wordButton";
        wordButton.Size = new System.Drawing.Size(75, 23);
        wordButton.TabIndex = 0;
        wordButton.Text = "Word";
        wordButton.UseVisualStyleBackColor = true;
        wordButton.Click += WordButton_Click;
        // 
        // cancelButton
        // 
        cancelButton.Location = new System.Drawing.Point(586, 464);
        cancelButton.Name = "cancelButton";
        cancelButton.Size = new System.Drawing.Size(75, 23);
        cancelButton.TabIndex = 1;
        cancelButton.Text = "Zurück";
        cancelButton.UseVisualStyleBackColor = true;
        cancelButton.Click += CancelButton_Click;
        // 
        // groupBox1
        // 
        groupBox1.Controls.Add(vjCheckBox);
        groupBox1.Controls.Add(kontenNachwCheckBox);
        groupBox1.Location = new System.Drawing.Point(492, 12);
        groupBox1.Name = "groupBox1";
        groupBox1.Size = new System.Drawing.Size(182, 100);
        groupBox1.TabIndex = 2;
        groupBox1.TabStop = false;
        groupBox1.Text = "Einstellungen";
        // 
        // vjCheckBox
        // 
        vjCheckBox.AutoSize = true;
        vjCheckBox.Location = new System.Drawing.Point(17, 53);
        vjCheckBox.Name = "vjCheckBox";
        vjCheckBox.Size = new System.Drawing.Size(153, 17);
        vjCheckBox.TabIndex = 2;
        vjCheckBox.Text = "Vorjahres-Vergleichszahlen";
        vjCheckBox.UseVisualStyleBackColor = true;
        // 
        // kontenNachwCheckBox
        // 
        kontenNachwCheckBox.AutoSize = true;
        kontenNachwCheckBox.Location = new System.Drawing.Point(17, 32);
        kontenNachwCheckBox.Name = "kontenNachwCheckBox";
        kontenNachwCheckBox.Size = new System.Drawing.Size(105, 17);
        kontenNachwCheckBox.TabIndex = 0;
        kontenNachwCheckBox.Text = "Kontennachweis";
        kontenNachwCheckBox.UseVisualStyleBackColor = true;
        kontenNachwCheckBox.CheckedChanged += KontenNachwCheckBox_CheckedChanged;
        // 
        // myDataGridView1
        // 
        myDataGridView1.AllowUserToAddRows = false;
        myDataGridView1.AllowUserToDeleteRows = false;
        myDataGridView1.AllowUserToResizeColumns = false;
        myDataGridView1.AllowUserToResizeRows = false;
        myDataGridView1.AlternatingRowStyle = false;
        myDataGridView1.AlternatingRowStyleColor = System.Drawing.SystemColors.AppWorkspace;
        myDataGridView1.BackgroundColor = System.Drawing.SystemColors.Control;
        myDataGridView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
        myDataGridView1.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
        headerCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        headerCellStyle.BackColor = System.Drawing.SystemColors.ControlLightLight;
        headerCellStyle.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        headerCellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
        headerCellStyle.SelectionBackColor = System.Drawing.SystemColors.ControlLightLight;
        headerCellStyle.SelectionForeColor = System.Drawing.SystemColors.WindowText;
        headerCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
        myDataGridView1.ColumnHeadersDefaultCellStyle = headerCellStyle;
        myDataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        myDataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { posteColumn, textColumn, betragColumn });
        defaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        defaultCellStyle.BackColor = System.Drawing.SystemColors.Window;
        defaultCellStyle.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        defaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
        defaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.Window;
        defaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.ControlText;
        defaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
        myDataGridView1.DefaultCellStyle = defaultCellStyle;
        myDataGridView1.DoubleValueHidingColumns = (List<string>)resources.GetObject("myDataGridView1.DoubleValueHidingColumns");
        myDataGridView1.EnableHeadersVisualStyles = false;
        myDataGridView1.Location = new System.Drawing.Point(12, 3);
        myDataGridView1.Margin = new System.Windows.Forms.Padding(1);
        myDataGridView1.MultiSelect = false;
        myDataGridView1.Name = "myDataGridView1";
        myDataGridView1.ReadOnly = true;
        myDataGridView1.RowHeadersVisible = false;
        myDataGridView1.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
        myDataGridView1.RowTemplate.Height = 18;
        myDataGridView1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
        myDataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
        myDataGridView1.ShowCellErrors = false;
        myDataGridView1.ShowCellToolTips = false;
        myDataGridView1.ShowEditingIcon = false;
        myDataGridView1.ShowRowErrors = false;
        myDataGridView1.Size = new System.Drawing.Size(476, 484);
        myDataGridView1.TabIndex = 3;
        // 
        // posteColumn
        // 
        posteColumn.HeaderText = "Posten";
        posteColumn.Name = "posteColumn";
        posteColumn.ReadOnly = true;
        // 
        // textColumn
        // 
        textColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
        textColumn.HeaderText = "Text";
        textColumn.Name = "textColumn";
        textColumn.ReadOnly = true;
        // 
        // betragColumn
        // 
        betragCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
        betragColumn.DefaultCellStyle = betragCellStyle;
        betragColumn.HeaderText = "Betrag";
        betragColumn.Name = "betragColumn";
        betragColumn.ReadOnly = true;
        betragColumn.Width = 125;
        // 
        // sendButton
        // 
        sendButton.Location = new System.Drawing.Point(586, 415);
        sendButton.Name = "sendButton";
        sendButton.Size = new System.Drawing.Size(75, 23);
        sendButton.TabIndex = 4;
        sendButton.Text = "Senden";
        sendButton.UseVisualStyleBackColor = true;
        sendButton.Click += SendButton_Click;
        // 
        // zuordnenButton
        // 
        zuordnenButton.Location = new System.Drawing.Point(492, 118);
        zuordnenButton.Name = "zuordnenButton";
        zuordnenButton.Size = new System.Drawing.Size(117, 23);
        zuordnenButton.TabIndex = 5;
        zuordnenButton.Text = "Posten zuordnen";
        zuordnenButton.UseVisualStyleBackColor = true;
        zuordnenButton.Click += ZuordnenButton_Click;
        // 
        // BilanzDlg
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        ClientSize = new System.Drawing.Size(679, 499);
        Controls.Add(zuordnenButton);
        Controls.Add(sendButton);
        Controls.Add(myDataGridView1);
        Controls.Add(groupBox1);
        Controls.Add(cancelButton);
        Controls.Add(wordButton);
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "BilanzDlg";
        ShowIcon = false;
        ShowInTaskbar = false;
        StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        Text = "Bilanz drucken";
        Load += BilanzDlg_Load;
        groupBox1.ResumeLayout(false);
        groupBox1.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)myDataGridView1).EndInit();
        ResumeLayout(false);
    }

    private System.Windows.Forms.Button wordButton;
    private System.Windows.Forms.Button cancelButton;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.CheckBox kontenNachwCheckBox;
    private System.Windows.Forms.CheckBox vjCheckBox;
    private BaseForms.MyDataGridView myDataGridView1;
    private System.Windows.Forms.DataGridViewTextBoxColumn posteColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn textColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn betragColumn;
    private System.Windows.Forms.Button sendButton;
    private System.Windows.Forms.Button zuordnenButton;
}
