using System.Collections.Generic;
using System.Windows.Forms;

namespace CalriRo;

partial class PostenZuordnungDlg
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
        DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
        DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PostenZuordnungDlg));
        backButton = new Button();
        bilanzRadioButton = new RadioButton();
        guvRadioButton = new RadioButton();
        gridView = new BaseForms.MyDataGridView();
        nr = new DataGridViewTextBoxColumn();
        text = new DataGridViewTextBoxColumn();
        posten = new DataGridViewTextBoxColumn();
        ((System.ComponentModel.ISupportInitialize)gridView).BeginInit();
        SuspendLayout();
        // 
        // backButton
        // 
        backButton.Location = new System.Drawing.Point(430, 485);
        backButton.Name = "backButton";
        backButton.Size = new System.Drawing.Size(75, 23);
        backButton.TabIndex = 1;
        backButton.Text = "Zurück";
        backButton.UseVisualStyleBackColor = true;
        backButton.Click += BackButton_Click;
        // 
        // bilanzRadioButton
        // 
        bilanzRadioButton.AutoSize = true;
        bilanzRadioButton.Location = new System.Drawing.Point(420, 42);
        bilanzRadioButton.Name = "bilanzRadioButton";
        bilanzRadioButton.Size = new System.Drawing.Size(85, 17);
        bilanzRadioButton.TabIndex = 2;
        bilanzRadioButton.TabStop = true;
        bilanzRadioButton.Text = "Bilanzposten";
        bilanzRadioButton.UseVisualStyleBackColor = true;
        bilanzRadioButton.CheckedChanged += BilanzRadioButton_CheckedChanged;
        // 
        // guvRadioButton
        // 
        guvRadioButton.AutoSize = true;
        guvRadioButton.Location = new System.Drawing.Point(420, 65);
        guvRadioButton.Name = "guvRadioButton";
        guvRadioButton.Size = new System.Drawing.Size(82, 17);
        guvRadioButton.TabIndex = 3;
        guvRadioButton.TabStop = true;
        guvRadioButton.Text = "GuV-Posten";
        guvRadioButton.UseVisualStyleBackColor = true;
        guvRadioButton.CheckedChanged += GuvRadioButton_CheckedChanged;
        // 
        // gridView
        // 
        gridView.AllowUserToAddRows = false;
        gridView.AllowUserToDeleteRows = false;
        gridView.AllowUserToResizeColumns = false;
        gridView.AllowUserToResizeRows = false;
        gridView.AlternatingRowStyle = true;
        gridView.AlternatingRowStyleColor = System.Drawing.Color.LightBlue;
        gridView.BackgroundColor = System.Drawing.SystemColors.Control;
        gridView.BorderStyle = BorderStyle.Fixed3D;
        gridView.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
        dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
        dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
        dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Black;
        dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.White;
        dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Black;
        dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
        gridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
        gridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        gridView.Columns.AddRange(new DataGridViewColumn[] { nr, text, posten });
        dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
        dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
        dataGridViewCellStyle2.ForeColor = System.Drawing.Color.Black;
        dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.Khaki;
        dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.Black;
        dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
        gridView.DefaultCellStyle = dataGridViewCellStyle2;
        gridView.DoubleValueHidingColumns = (List<string>)resources.GetObject("gridView.DoubleValueHidingColumns");
        gridView.EnableHeadersVisualStyles = false;
        gridView.Location = new System.Drawing.Point(12, 12);
        gridView.MultiSelect = false;
        gridView.Name = "gridView";
        gridView.RowHeadersVisible = false;
        gridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        gridView.Size = new System.Drawing.Size(397, 496);
        gridView.TabIndex = 0;
        gridView.VirtualMode = true;
        gridView.CellValueNeeded += GridView_CellValueNeeded;
        gridView.CellValuePushed += GridView_CellValuePushed;
        gridView.PreviewKeyDown += GridView_PreviewKeyDown;
        // 
        // nr
        // 
        nr.HeaderText = "Kto-Nr";
        nr.Name = "nr";
        nr.ReadOnly = true;
        // 
        // text
        // 
        text.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        text.HeaderText = "Text";
        text.Name = "text";
        text.ReadOnly = true;
        // 
        // posten
        // 
        posten.HeaderText = "Posten";
        posten.Name = "posten";
        // 
        // PostenZuordnungDlg
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new System.Drawing.Size(527, 523);
        Controls.Add(guvRadioButton);
        Controls.Add(bilanzRadioButton);
        Controls.Add(backButton);
        Controls.Add(gridView);
        FormBorderStyle = FormBorderStyle.FixedSingle;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "PostenZuordnungDlg";
        ShowIcon = false;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "PostenZuordnungDlg";
        Load += PostenZuordnungDlg_Load;
        ((System.ComponentModel.ISupportInitialize)gridView).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }

    #endregion

    private BaseForms.MyDataGridView gridView;
    private Button backButton;
    private DataGridViewTextBoxColumn nr;
    private DataGridViewTextBoxColumn text;
    private DataGridViewTextBoxColumn posten;
    private RadioButton bilanzRadioButton;
    private RadioButton guvRadioButton;
}
