namespace Adr
{
    partial class RechView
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
            System.Windows.Forms.DataGridViewCellStyle rechtsStyle = new System.Windows.Forms.DataGridViewCellStyle();
            rechView = new BaseForms.MyDataGridView();
            nr = new System.Windows.Forms.DataGridViewTextBoxColumn();
            datum = new System.Windows.Forms.DataGridViewTextBoxColumn();
            adresse = new System.Windows.Forms.DataGridViewTextBoxColumn();
            netto = new System.Windows.Forms.DataGridViewTextBoxColumn();
            brutto = new System.Windows.Forms.DataGridViewTextBoxColumn();
            okButton = new System.Windows.Forms.Button();
            cancelButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)rechView).BeginInit();
            SuspendLayout();
            // 
            // rechView
            // 
            rechView.AllowUserToAddRows = false;
            rechView.AllowUserToDeleteRows = false;
            rechView.AllowUserToResizeRows = false;
            rechView.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            rechView.BackgroundColor = Color.White;
            rechView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            rechView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { nr, datum, adresse, netto, brutto });
            rechView.Location = new System.Drawing.Point(12, 12);
            rechView.MultiSelect = false;
            rechView.Name = "rechView";
            rechView.ReadOnly = true;
            rechView.RowHeadersVisible = false;
            rechView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            rechView.Size = new System.Drawing.Size(587, 300);
            rechView.TabIndex = 0;
            rechView.CellDoubleClick += RechView_CellDoubleClick;
            // 
            // nr
            // 
            nr.HeaderText = "Nr.";
            nr.Name = "nr";
            nr.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            nr.Width = 60;
            // 
            // datum
            // 
            datum.HeaderText = "Datum";
            datum.Name = "datum";
            datum.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            datum.Width = 80;
            // 
            // adresse
            // 
            adresse.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            adresse.HeaderText = "Adresse";
            adresse.Name = "adresse";
            adresse.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // netto
            // 
            rechtsStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            netto.DefaultCellStyle = rechtsStyle;
            netto.HeaderText = "Netto";
            netto.Name = "netto";
            netto.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            netto.Width = 90;
            // 
            // brutto
            // 
            brutto.DefaultCellStyle = rechtsStyle;
            brutto.HeaderText = "Brutto";
            brutto.Name = "brutto";
            brutto.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            brutto.Width = 90;
            // 
            // okButton
            // 
            okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            okButton.Location = new System.Drawing.Point(443, 320);
            okButton.Name = "okButton";
            okButton.Size = new System.Drawing.Size(75, 23);
            okButton.TabIndex = 1;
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
            cancelButton.TabIndex = 2;
            cancelButton.Text = "Abbrechen";
            cancelButton.UseVisualStyleBackColor = true;
            // 
            // RechView
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = cancelButton;
            ClientSize = new System.Drawing.Size(611, 355);
            Controls.Add(cancelButton);
            Controls.Add(okButton);
            Controls.Add(rechView);
            MinimizeBox = false;
            Name = "RechView";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Übersicht";
            Load += RechView_Load;
            ((System.ComponentModel.ISupportInitialize)rechView).EndInit();
            ResumeLayout(false);
        }

        #endregion

        private BaseForms.MyDataGridView rechView;
        private DataGridViewTextBoxColumn nr;
        private DataGridViewTextBoxColumn datum;
        private DataGridViewTextBoxColumn adresse;
        private DataGridViewTextBoxColumn netto;
        private DataGridViewTextBoxColumn brutto;
        private Button okButton;
        private Button cancelButton;
    }
}
