namespace CalriRo
{
    partial class WechselkursDlg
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

        private void InitializeComponent()
        {
            kurseGridView = new System.Windows.Forms.DataGridView();
            monatColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            kursColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            hinweisLabel = new System.Windows.Forms.Label();
            okButton = new System.Windows.Forms.Button();
            cancelButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)kurseGridView).BeginInit();
            SuspendLayout();
            // 
            // kurseGridView
            // 
            kurseGridView.AllowUserToAddRows = false;
            kurseGridView.AllowUserToDeleteRows = false;
            kurseGridView.AllowUserToResizeRows = false;
            kurseGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            kurseGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { monatColumn, kursColumn });
            kurseGridView.Location = new System.Drawing.Point(12, 12);
            kurseGridView.Name = "kurseGridView";
            kurseGridView.RowHeadersVisible = false;
            kurseGridView.Size = new System.Drawing.Size(240, 330);
            kurseGridView.TabIndex = 0;
            // 
            // monatColumn
            // 
            monatColumn.HeaderText = "Monat";
            monatColumn.Name = "monatColumn";
            monatColumn.ReadOnly = true;
            monatColumn.Width = 80;
            // 
            // kursColumn
            // 
            kursColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            kursColumn.HeaderText = "Kurs";
            kursColumn.Name = "kursColumn";
            // 
            // hinweisLabel
            // 
            hinweisLabel.Location = new System.Drawing.Point(12, 350);
            hinweisLabel.Name = "hinweisLabel";
            hinweisLabel.Size = new System.Drawing.Size(240, 40);
            hinweisLabel.TabIndex = 1;
            // 
            // okButton
            // 
            okButton.Location = new System.Drawing.Point(96, 395);
            okButton.Name = "okButton";
            okButton.Size = new System.Drawing.Size(75, 23);
            okButton.TabIndex = 2;
            okButton.Text = "OK";
            okButton.UseVisualStyleBackColor = true;
            okButton.Click += OkButton_Click;
            // 
            // cancelButton
            // 
            cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            cancelButton.Location = new System.Drawing.Point(177, 395);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new System.Drawing.Size(75, 23);
            cancelButton.TabIndex = 3;
            cancelButton.Text = "Abbrechen";
            cancelButton.UseVisualStyleBackColor = true;
            // 
            // WechselkursDlg
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = cancelButton;
            ClientSize = new System.Drawing.Size(264, 430);
            Controls.Add(cancelButton);
            Controls.Add(okButton);
            Controls.Add(hinweisLabel);
            Controls.Add(kurseGridView);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "WechselkursDlg";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Wechselkurse";
            Load += WechselkursDlg_Load;
            ((System.ComponentModel.ISupportInitialize)kurseGridView).EndInit();
            ResumeLayout(false);
        }

        private DataGridView kurseGridView;
        private DataGridViewTextBoxColumn monatColumn;
        private DataGridViewTextBoxColumn kursColumn;
        private Label hinweisLabel;
        private Button okButton;
        private Button cancelButton;
    }
}
