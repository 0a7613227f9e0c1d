namespace CalriRo
{
    partial class BuDetails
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
            felderListView = new System.Windows.Forms.ListView();
            feldColumn = new System.Windows.Forms.ColumnHeader();
            wertColumn = new System.Windows.Forms.ColumnHeader();
            okButton = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // felderListView
            // 
            felderListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { feldColumn, wertColumn });
            felderListView.FullRowSelect = true;
            felderListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            felderListView.Location = new System.Drawing.Point(12, 12);
            felderListView.Name = "felderListView";
            felderListView.Size = new System.Drawing.Size(400, 400);
            felderListView.TabIndex = 0;
            felderListView.UseCompatibleStateImageBehavior = false;
            felderListView.View = System.Windows.Forms.View.Details;
            // 
            // feldColumn
            // 
            feldColumn.Width = 150;
            // 
            // wertColumn
            // 
            wertColumn.Width = 230;
            // 
            // okButton
            // 
            okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            okButton.Location = new System.Drawing.Point(337, 422);
            okButton.Name = "okButton";
            okButton.Size = new System.Drawing.Size(75, 23);
            okButton.TabIndex = 1;
            okButton.Text = "OK";
            okButton.UseVisualStyleBackColor = true;
            // 
            // BuDetails
            // 
            AcceptButton = okButton;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = okButton;
            ClientSize = new System.Drawing.Size(424, 457);
            Controls.Add(okButton);
            Controls.Add(felderListView);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "BuDetails";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Buchung";
            ResumeLayout(false);
        }

        private ListView felderListView;
        private ColumnHeader feldColumn;
        private ColumnHeader wertColumn;
        private Button okButton;
    }
}
