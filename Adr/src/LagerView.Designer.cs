namespace Adr
{
    partial class LagerView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            lagerView = new BaseForms.MyDataGridView();
            artNr = new System.Windows.Forms.DataGridViewTextBoxColumn();
            Bezeichnung = new System.Windows.Forms.DataGridViewTextBoxColumn();
            EUR = new System.Windows.Forms.DataGridViewTextBoxColumn();
            Konto = new System.Windows.Forms.DataGridViewTextBoxColumn();
            mengeLabel = new System.Windows.Forms.Label();
            mengeTextBox = new System.Windows.Forms.TextBox();
            okButton = new System.Windows.Forms.Button();
            cancelButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)lagerView).BeginInit();
            SuspendLayout();
            // 
            // lagerView
            // 
            lagerView.AllowUserToResizeRows = false;
            lagerView.AlternatingRowStyle = false;
            lagerView.AlternatingRowStyleColor = SystemColors.AppWorkspace;
            lagerView.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            lagerView.BackgroundColor = Color.White;
            lagerView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            lagerView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { artNr, Bezeichnung, EUR, Konto });
            lagerView.Location = new System.Drawing.Point(12, 12);
            lagerView.MultiSelect = false;
            lagerView.Name = "lagerView";
            lagerView.RowHeadersVisible = false;
            lagerView.Size = new System.Drawing.Size(587, 300);
            lagerView.TabIndex = 0;
            lagerView.CellDoubleClick += LagerView_CellDoubleClick;
            // 
            // artNr
            // 
            artNr.HeaderText = "ArtNr";
            artNr.Name = "artNr";
            artNr.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Bezeichnung
            // 
            Bezeichnung.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            Bezeichnung.HeaderText = "Bezeichnung";
            Bezeichnung.Name = "Bezeichnung";
            Bezeichnung.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // EUR
            // 
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            EUR.DefaultCellStyle = dataGridViewCellStyle1;
            EUR.HeaderText = "EUR";
            EUR.Name = "EUR";
            EUR.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            EUR.Width = 80;
            // 
            // Konto
            // 
            Konto.HeaderText = "Konto";
            Konto.Name = "Konto";
            Konto.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            Konto.Width = 60;
            // 
            // mengeLabel
            // 
            mengeLabel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            mengeLabel.AutoSize = true;
            mengeLabel.Location = new System.Drawing.Point(12, 325);
            mengeLabel.Name = "mengeLabel";
            mengeLabel.Size = new System.Drawing.Size(43, 13);
            mengeLabel.TabIndex = 1;
            mengeLabel.Text = "Menge:";
            // 
            // mengeTextBox
            // 
            mengeTextBox.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            mengeTextBox.Location = new System.Drawing.Point(61, 322);
            mengeTextBox.Name = "mengeTextBox";
            mengeTextBox.Size = new System.Drawing.Size(60, 20);
            mengeTextBox.TabIndex = 2;
            mengeTextBox.Text = "1";
            // 
            // okButton
            // 
            okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            okButton.Location = new System.Drawing.Point(443, 320);
            okButton.Name = "okButton";
            okButton.Size = new System.Drawing.Size(75, 23);
            okButton.TabIndex = 3;
            okButton.Text = "OK";
            okButton.UseVisualStyleBackColor = true;
            okButton.Click += OkButton_Click;
            // 
            // cancelButton
            // 
            cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            cancelButton.Location = new System.Drawing.Point(524, 320);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new System.Drawing.Size(75, 23);
            cancelButton.TabIndex = 4;
            cancelButton.Text = "Abbrechen";
            cancelButton.UseVisualStyleBackColor = true;
            // 
            // LagerView
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = cancelButton;
            ClientSize = new System.Drawing.Size(611, 355);
            Controls.Add(cancelButton);
            Controls.Add(okButton);
            Controls.Add(mengeTextBox);
            Controls.Add(mengeLabel);
            Controls.Add(lagerView);
            MinimizeBox = false;
            Name = "LagerView";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Lager";
            Load += LagerView_Load;
            ((System.ComponentModel.ISupportInitialize)lagerView).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private BaseForms.MyDataGridView lagerView;
        private DataGridViewTextBoxColumn artNr;
        private DataGridViewTextBoxColumn Bezeichnung;
        private DataGridViewTextBoxColumn EUR;
        private DataGridViewTextBoxColumn Konto;
        private Label mengeLabel;
        private TextBox mengeTextBox;
        private Button okButton;
        private Button cancelButton;
    }
}
