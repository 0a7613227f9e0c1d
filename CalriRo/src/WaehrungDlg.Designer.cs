namespace CalriRo {
    partial class WaehrungDlg {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WaehrungDlg));
            this.alleButton = new System.Windows.Forms.Button();
            this.myDataGridView1 = new BaseForms.MyDataGridView();
            this.symbolCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.descriptionCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.kursButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.myDataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // alleButton
            // 
            this.alleButton.Location = new System.Drawing.Point(293, 240);
            this.alleButton.Name = "alleButton";
            this.alleButton.Size = new System.Drawing.Size(75, 23);
            this.alleButton.TabIndex = 0;
            this.alleButton.Text = "Alle";
            this.alleButton.UseVisualStyleBackColor = true;
            this.alleButton.Click += new System.EventHandler(this.AlleButton_Click);
            // 
            // myDataGridView1
            // 
            this.myDataGridView1.AllowUserToAddRows = false;
            this.myDataGridView1.AllowUserToDeleteRows = false;
            this.myDataGridView1.AllowUserToResizeColumns = false;
            this.myDataGridView1.AllowUserToResizeRows = false;
            this.myDataGridView1.AlternatingRowStyle = false;
            this.myDataGridView1.AlternatingRowStyleColor = System.Drawing.SystemColors.AppWorkspace;
            this.myDataGridView1.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.myDataGridView1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.myDataGridView1.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.myDataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.myDataGridView1.ColumnHeadersVisible = false;
            this.myDataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.symbolCol,
            this.descriptionCol});
            this.myDataGridView1.DoubleValueHidingColumns = ((System.Collections.Generic.List<string>)(resources.GetObject("myDataGridView1.DoubleValueHidingColumns")));
            this.myDataGridView1.Location = new System.Drawing.Point(12, 12);
            this.myDataGridView1.MultiSelect = false;
            this.myDataGridView1.Name = "myDataGridView1";
            this.myDataGridView1.ReadOnly = true;
            this.myDataGridView1.RowHeadersVisible = false;
            this.myDataGridView1.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.myDataGridView1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.myDataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.myDataGridView1.Size = new System.Drawing.Size(240, 392);
            this.myDataGridView1.TabIndex = 1;
            // 
            // symbolCol
            // 
            this.symbolCol.HeaderText = "symbol";
            this.symbolCol.Name = "symbolCol";
            this.symbolCol.ReadOnly = true;
            this.symbolCol.Width = 45;
            // 
            // descriptionCol
            // 
            this.descriptionCol.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.descriptionCol.HeaderText = "description";
            this.descriptionCol.Name = "descriptionCol";
            this.descriptionCol.ReadOnly = true;
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(293, 381);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "Abbrechen";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(293, 352);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 3;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // kursButton
            // 
            this.kursButton.Location = new System.Drawing.Point(293, 269);
            this.kursButton.Name = "kursButton";
            this.kursButton.Size = new System.Drawing.Size(75, 23);
            this.kursButton.TabIndex = 4;
            this.kursButton.Text = "Kurs";
            this.kursButton.UseVisualStyleBackColor = true;
            this.kursButton.Click += new System.EventHandler(this.KursButton_Click);
            // 
            // WaehrungDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(385, 416);
            this.Controls.Add(this.kursButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.myDataGridView1);
            this.Controls.Add(this.alleButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WaehrungDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Währungen";
            this.Load += new System.EventHandler(this.WaehrungDlg_Load);
            ((System.ComponentModel.ISupportInitialize)(this.myDataGridView1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button alleButton;
        private BaseForms.MyDataGridView myDataGridView1;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.DataGridViewTextBoxColumn symbolCol;
        private System.Windows.Forms.DataGridViewTextBoxColumn descriptionCol;
        private System.Windows.Forms.Button kursButton;
    }
}
