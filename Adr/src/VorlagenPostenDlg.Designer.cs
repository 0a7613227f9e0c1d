namespace Adr
{
    partial class VorlagenPostenDlg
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VorlagenPostenDlg));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            vorlageComboBox = new System.Windows.Forms.ComboBox();
            backButton = new System.Windows.Forms.Button();
            postenView = new BaseForms.MyDataGridView();
            artNr = new System.Windows.Forms.DataGridViewTextBoxColumn();
            Bezeichnung = new System.Windows.Forms.DataGridViewTextBoxColumn();
            Menge = new System.Windows.Forms.DataGridViewTextBoxColumn();
            Preis = new System.Windows.Forms.DataGridViewTextBoxColumn();
            linkLabel1 = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)postenView).BeginInit();
            SuspendLayout();
            // 
            // vorlageComboBox
            // 
            vorlageComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            vorlageComboBox.FormattingEnabled = true;
            vorlageComboBox.Location = new System.Drawing.Point(64, 12);
            vorlageComboBox.Name = "vorlageComboBox";
            vorlageComboBox.Size = new System.Drawing.Size(121, 21);
            vorlageComboBox.TabIndex = 0;
            vorlageComboBox.SelectedIndexChanged += VorlageComboBox_SelectedIndexChanged;
            // 
            // backButton
            // 
            backButton.Location = new System.Drawing.Point(524, 226);
            backButton.Name = "backButton";
            backButton.Size = new System.Drawing.Size(75, 23);
            backButton.TabIndex = 2;
            backButton.Text = "OK";
            backButton.UseVisualStyleBackColor = true;
            backButton.Click += OkButton_Click;
            // 
            // postenView
            // 
            postenView.AllowUserToAddRows = false;
            postenView.AllowUserToDeleteRows = false;
            postenView.AllowUserToResizeColumns = false;
            postenView.AllowUserToResizeRows = false;
            postenView.AlternatingRowStyle = false;
            postenView.AlternatingRowStyleColor = SystemColors.AppWorkspace;
            postenView.BackgroundColor = Color.White;
            postenView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            postenView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { artNr, Bezeichnung, Menge, Preis });
            postenView.DoubleValueHidingColumns = (List<string>?)resources.GetObject("postenView.DoubleValueHidingColumns");
            postenView.Location = new System.Drawing.Point(12, 53);
            postenView.Name = "postenView";
            postenView.RowHeadersVisible = false;
            postenView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            postenView.Size = new System.Drawing.Size(587, 167);
            postenView.TabIndex = 5;
            postenView.MouseDown += PostenView_MouseDown;
            // 
            // artNr
            // 
            artNr.HeaderText = "ArtNr";
            artNr.Name = "artNr";
            artNr.ReadOnly = true;
            artNr.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Bezeichnung
            // 
            Bezeichnung.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            Bezeichnung.HeaderText = "Bezeichnung";
            Bezeichnung.Name = "Bezeichnung";
            Bezeichnung.ReadOnly = true;
            Bezeichnung.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Menge
            // 
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.NullValue = null;
            Menge.DefaultCellStyle = dataGridViewCellStyle3;
            Menge.HeaderText = "Menge";
            Menge.Name = "Menge";
            Menge.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            Menge.Width = 50;
            // 
            // Preis
            // 
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.NullValue = null;
            Preis.DefaultCellStyle = dataGridViewCellStyle4;
            Preis.HeaderText = "Preis";
            Preis.Name = "Preis";
            Preis.ReadOnly = true;
            Preis.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // linkLabel1
            // 
            linkLabel1.AutoSize = true;
            linkLabel1.Location = new System.Drawing.Point(12, 15);
            linkLabel1.Name = "linkLabel1";
            linkLabel1.Size = new System.Drawing.Size(46, 13);
            linkLabel1.TabIndex = 6;
            linkLabel1.TabStop = true;
            linkLabel1.Text = "Vorlage:";
            linkLabel1.LinkClicked += LinkLabel1_LinkClicked;
            // 
            // VorlagenPostenDlg
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(614, 261);
            Controls.Add(linkLabel1);
            Controls.Add(postenView);
            Controls.Add(backButton);
            Controls.Add(vorlageComboBox);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "VorlagenPostenDlg";
            ShowIcon = false;
            ShowInTaskbar = false;
            Text = "Vorlagen-Posten Zuordnung";
            Load += VorlagenPostenDlg_Load;
            ((System.ComponentModel.ISupportInitialize)postenView).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private ComboBox vorlageComboBox;
        private Button backButton;
        private BaseForms.MyDataGridView postenView;
        private LinkLabel linkLabel1;
        private DataGridViewTextBoxColumn artNr;
        private DataGridViewTextBoxColumn Bezeichnung;
        private DataGridViewTextBoxColumn Menge;
        private DataGridViewTextBoxColumn Preis;
    }
}
