namespace CalriRo
{
    partial class AnlageDlg
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.anlGridView = new BaseForms.MyDataGridView();
            this.printButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.anlGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // anlGridView
            // 
            this.anlGridView.AllowUserToAddRows = false;
            this.anlGridView.AllowUserToDeleteRows = false;
            this.anlGridView.AllowUserToResizeColumns = false;
            this.anlGridView.AllowUserToResizeRows = false;
            this.anlGridView.AlternatingRowStyle = false;
            this.anlGridView.AlternatingRowStyleColor = System.Drawing.SystemColors.AppWorkspace;
            this.anlGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.anlGridView.DoubleValueHidingColumns = null;
            this.anlGridView.Location = new System.Drawing.Point(4, 14);
            this.anlGridView.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.anlGridView.Name = "anlGridView";
            this.anlGridView.RowHeadersVisible = false;
            this.anlGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.anlGridView.Size = new System.Drawing.Size(1231, 449);
            this.anlGridView.TabIndex = 0;
            this.anlGridView.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.AnlGridView_CellContentClick); 
            this.anlGridView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.AnlGridView_MouseDown);
            // 
            // printButton
            // 
            this.printButton.Location = new System.Drawing.Point(1008, 474);
            this.printButton.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.printButton.Name = "printButton";
            this.printButton.Size = new System.Drawing.Size(88, 27);
            this.printButton.TabIndex = 1;
            this.printButton.Text = "Drucken";
            this.printButton.UseVisualStyleBackColor = true;
            this.printButton.Click += new System.EventHandler(this.PrintButton_Click);
            // 
            // AnlageDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1287, 515);
            this.Controls.Add(this.printButton);
            this.Controls.Add(this.anlGridView);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AnlageDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Anlageverzeichnis";
            this.Load += new System.EventHandler(this.AnlageDlg_Load);
            ((System.ComponentModel.ISupportInitialize)(this.anlGridView)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private BaseForms.MyDataGridView anlGridView;
        private System.Windows.Forms.Button printButton;
    }
}
