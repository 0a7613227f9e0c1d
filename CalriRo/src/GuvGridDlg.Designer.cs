using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CalriRo
{
    partial class GuvGridDlg
    {
        private IContainer components;
        private BaseForms.MyDataGridView guvGridView;
        private Button cancelButton;
        private Button wordButton;
        private Button button1;
        private Button zuButton;
        private DataGridViewTextBoxColumn nr;
        private DataGridViewTextBoxColumn comment;
        private DataGridViewTextBoxColumn Betrag;
        private RadioButton guvRadioButton;
        private RadioButton eaRadioButton;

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
            var headerStyle = new DataGridViewCellStyle();
            var cellStyle = new DataGridViewCellStyle();
            var resources = new ComponentResourceManager(typeof(GuvGridDlg));
            var betragStyle = new DataGridViewCellStyle();
            guvGridView = new BaseForms.MyDataGridView();
            nr = new DataGridViewTextBoxColumn();
            comment = new DataGridViewTextBoxColumn();
            Betrag = new DataGridViewTextBoxColumn();
            cancelButton = new Button();
            wordButton = new Button();
            button1 = new Button();
            zuButton = new Button();
            guvRadioButton = new RadioButton();
            eaRadioButton = new RadioButton();
            ((ISupportInitialize) guvGridView).BeginInit();
            SuspendLayout();
            // 
            // guvGridView
            // 
            guvGridView.AllowUserToAddRows = false;
            guvGridView.AllowUserToDeleteRows = false;
            guvGridView.AllowUserToResizeColumns = false;
            guvGridView.AllowUserToResizeRows = false;
            guvGridView.AlternatingRowStyle = false;
            guvGridView.AlternatingRowStyleColor = SystemColors.AppWorkspace;
            guvGridView.BackgroundColor = SystemColors.Control;
            guvGridView.BorderStyle = BorderStyle.None;
            guvGridView.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            headerStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            headerStyle.BackColor = SystemColors.Control;
            headerStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            headerStyle.ForeColor = SystemColors.WindowText;
            headerStyle.SelectionBackColor = SystemColors.Control;
            headerStyle.SelectionForeColor = SystemColors.WindowText;
            headerStyle.WrapMode = DataGridViewTriState.True;
            guvGridView.ColumnHeadersDefaultCellStyle = headerStyle;
            guvGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            guvGridView.Columns.AddRange(new DataGridViewColumn[] {nr, comment, Betrag});
            cellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            cellStyle.BackColor = SystemColors.Window;
            cellStyle.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cellStyle.ForeColor = SystemColors.ControlText;
            cellStyle.SelectionBackColor = SystemColors.Window;
            cellStyle.SelectionForeColor = SystemColors.ControlText;
            cellStyle.WrapMode = DataGridViewTriState.False;
            guvGridView.DefaultCellStyle = cellStyle;
            guvGridView.DoubleValueHidingColumns =
                (List<string>) resources.GetObject("guvGridView.DoubleValueHidingColumns");
            guvGridView.Location = new Point(12, 12);
            guvGridView.Name = "guvGridView";
            guvGridView.RowHeadersVisible = false;
            guvGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            guvGridView.Size = new Size(509, 331);
            guvGridView.TabIndex = 0;
            guvGridView.CellEndEdit += GuvGridView_CellEndEdit;
            // 
            // nr
            // 
            nr.HeaderText = "Nr";
            nr.Name = "nr";
            nr.ReadOnly = true;
            nr.Width = 70;
            // 
            // comment
            // 
            comment.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            comment.HeaderText = "Text";
            comment.Name = "comment";
            // 
            // Betrag
            // 
            betragStyle.Alignment = DataGridViewContentAlignment.TopRight;
            Betrag.DefaultCellStyle = betragStyle;
            Betrag.HeaderText = "Betrag";
            Betrag.Name = "Betrag";
            Betrag.ReadOnly = true;
            // 
            // cancelButton
            // 
            cancelButton.Location = new Point(446, 419);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new Size(75, 23);
            cancelButton.TabIndex = 5;
            cancelButton.Text = "Zurück";
            cancelButton.UseVisualStyleBackColor = true;
            cancelButton.Click += CancelButton_Click;
            // 
            // wordButton
            // 
            wordButton.Location = new Point(363, 419);
            wordButton.Name = "wordButton";
            wordButton.Size = new Size(75, 23);
            wordButton.TabIndex = 3;
            wordButton.Text = "Drucken";
            wordButton.UseVisualStyleBackColor = true;
            wordButton.Click += WordButton_Click;
            // 
            // button1
            // 
            button1.Location = new Point(258, 419);
            button1.Name = "button1";
            button1.Size = new Size(99, 23);
            button1.TabIndex = 6;
            button1.Text = "Kontennachweis";
            button1.UseVisualStyleBackColor = true;
            button1.Click += Button1_Click;
            // 
            // zuButton
            // 
            zuButton.Location = new Point(12, 419);
            zuButton.Name = "zuButton";
            zuButton.Size = new Size(99, 23);
            zuButton.TabIndex = 7;
            zuButton.Text = "Zuordnen";
            zuButton.UseVisualStyleBackColor = true;
            zuButton.Click += ZuButton_Click;
            // 
            // guvRadioButton
            // 
            guvRadioButton.AutoSize = true;
            guvRadioButton.Location = new Point(26, 349);
            guvRadioButton.Name = "guvRadioButton";
            guvRadioButton.Size = new Size(152, 17);
            guvRadioButton.TabIndex = 8;
            guvRadioButton.TabStop = true;
            guvRadioButton.Text = "GuV nach § 4 Abs. 1 EStG";
            guvRadioButton.UseVisualStyleBackColor = true;
            guvRadioButton.CheckedChanged += GuvRadioButton_CheckedChanged;
            // 
            // eaRadioButton
            // 
            eaRadioButton.AutoSize = true;
            eaRadioButton.Location = new Point(26, 372);
            eaRadioButton.Name = "eaRadioButton";
            eaRadioButton.Size = new Size(150, 17);
            eaRadioButton.TabIndex = 9;
            eaRadioButton.TabStop = true;
            eaRadioButton.Text = "E/A nach § 4 Abs. 3 EStG";
            eaRadioButton.UseVisualStyleBackColor = true;
            // 
            // GuvGridDlg
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(533, 454);
            Controls.Add(eaRadioButton);
            Controls.Add(guvRadioButton);
            Controls.Add(zuButton);
            Controls.Add(button1);
            Controls.Add(cancelButton);
            Controls.Add(wordButton);
            Controls.Add(guvGridView);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "GuvGridDlg";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "GuV";
            FormClosing += GuvGridDlg_FormClosing;
            Load += GuvGridDlg_Load;
            ((ISupportInitialize) guvGridView).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
