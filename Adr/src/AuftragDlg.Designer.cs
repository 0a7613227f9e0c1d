namespace Adr
{
    partial class AuftragDlg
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
            adresseLabel = new System.Windows.Forms.Label();
            auftragView = new BaseForms.MyDataGridView();
            art = new System.Windows.Forms.DataGridViewTextBoxColumn();
            nr = new System.Windows.Forms.DataGridViewTextBoxColumn();
            datum = new System.Windows.Forms.DataGridViewTextBoxColumn();
            adresse = new System.Windows.Forms.DataGridViewTextBoxColumn();
            brutto = new System.Windows.Forms.DataGridViewTextBoxColumn();
            artLabel = new System.Windows.Forms.Label();
            artComboBox = new System.Windows.Forms.ComboBox();
            nrLabel = new System.Windows.Forms.Label();
            nrTextBox = new System.Windows.Forms.TextBox();
            datumLabel = new System.Windows.Forms.Label();
            datumTextBox = new BaseForms.DatumTextBox();
            postenView = new BaseForms.MyDataGridView();
            artNr = new System.Windows.Forms.DataGridViewTextBoxColumn();
            bezeichnung = new System.Windows.Forms.DataGridViewTextBoxColumn();
            menge = new System.Windows.Forms.DataGridViewTextBoxColumn();
            preis = new System.Windows.Forms.DataGridViewTextBoxColumn();
            stk = new System.Windows.Forms.DataGridViewTextBoxColumn();
            betrag = new System.Windows.Forms.DataGridViewTextBoxColumn();
            lagerButton = new System.Windows.Forms.Button();
            vorlageComboBox = new System.Windows.Forms.ComboBox();
            vorlageButton = new System.Windows.Forms.Button();
            entfernenButton = new System.Windows.Forms.Button();
            summeLabel = new System.Windows.Forms.Label();
            neuButton = new System.Windows.Forms.Button();
            speichernButton = new System.Windows.Forms.Button();
            pdfButton = new System.Windows.Forms.Button();
            wordButton = new System.Windows.Forms.Button();
            schliessenButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)auftragView).BeginInit();
            ((System.ComponentModel.ISupportInitialize)postenView).BeginInit();
            SuspendLayout();
            // 
            // adresseLabel
            // 
            adresseLabel.AutoSize = true;
            adresseLabel.Location = new System.Drawing.Point(12, 9);
            adresseLabel.Name = "adresseLabel";
            adresseLabel.Size = new System.Drawing.Size(0, 13);
            adresseLabel.TabIndex = 0;
            // 
            // auftragView
            // 
            auftragView.AllowUserToAddRows = false;
            auftragView.AllowUserToDeleteRows = false;
            auftragView.AllowUserToResizeRows = false;
            auftragView.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            auftragView.BackgroundColor = Color.White;
            auftragView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            auftragView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { art, nr, datum, adresse, brutto });
            auftragView.Location = new System.Drawing.Point(12, 28);
            auftragView.MultiSelect = false;
            auftragView.Name = "auftragView";
            auftragView.ReadOnly = true;
            auftragView.RowHeadersVisible = false;
            auftragView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            auftragView.Size = new System.Drawing.Size(736, 150);
            auftragView.TabIndex = 1;
            auftragView.SelectionChanged += AuftragView_SelectionChanged;
            // 
            // art
            // 
            art.HeaderText = "Art";
            art.Name = "art";
            art.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            art.Width = 130;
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
            // brutto
            // 
            rechtsStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            brutto.DefaultCellStyle = rechtsStyle;
            brutto.HeaderText = "Brutto";
            brutto.Name = "brutto";
            brutto.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            brutto.Width = 90;
            // 
            // artLabel
            // 
            artLabel.AutoSize = true;
            artLabel.Location = new System.Drawing.Point(12, 193);
            artLabel.Name = "artLabel";
            artLabel.Size = new System.Drawing.Size(23, 13);
            artLabel.TabIndex = 2;
            artLabel.Text = "Art:";
            // 
            // artComboBox
            // 
            artComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            artComboBox.Location = new System.Drawing.Point(50, 190);
            artComboBox.Name = "artComboBox";
            artComboBox.Size = new System.Drawing.Size(150, 21);
            artComboBox.TabIndex = 3;
            artComboBox.SelectedIndexChanged += ArtComboBox_SelectedIndexChanged;
            // 
            // nrLabel
            // 
            nrLabel.AutoSize = true;
            nrLabel.Location = new System.Drawing.Point(215, 193);
            nrLabel.Name = "nrLabel";
            nrLabel.Size = new System.Drawing.Size(24, 13);
            nrLabel.TabIndex = 4;
            nrLabel.Text = "Nr.:";
            // 
            // nrTextBox
            // 
            nrTextBox.Location = new System.Drawing.Point(245, 190);
            nrTextBox.Name = "nrTextBox";
            nrTextBox.ReadOnly = true;
            nrTextBox.Size = new System.Drawing.Size(80, 20);
            nrTextBox.TabIndex = 5;
            // 
            // datumLabel
            // 
            datumLabel.AutoSize = true;
            datumLabel.Location = new System.Drawing.Point(340, 193);
            datumLabel.Name = "datumLabel";
            datumLabel.Size = new System.Drawing.Size(41, 13);
            datumLabel.TabIndex = 6;
            datumLabel.Text = "Datum:";
            // 
            // datumTextBox
            // 
            datumTextBox.Location = new System.Drawing.Point(387, 190);
            datumTextBox.Name = "datumTextBox";
            datumTextBox.Size = new System.Drawing.Size(80, 20);
            datumTextBox.TabIndex = 7;
            datumTextBox.TextChanged += DatumTextBox_TextChanged;
            // 
            // postenView
            // 
            postenView.AllowUserToAddRows = false;
            postenView.AllowUserToDeleteRows = false;
            postenView.AllowUserToResizeRows = false;
            postenView.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            postenView.BackgroundColor = Color.White;
            postenView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            postenView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { artNr, bezeichnung, menge, preis, stk, betrag });
            postenView.Location = new System.Drawing.Point(12, 220);
            postenView.MultiSelect = false;
            postenView.Name = "postenView";
            postenView.RowHeadersVisible = false;
            postenView.Size = new System.Drawing.Size(736, 220);
            postenView.TabIndex = 8;
            postenView.CellValueChanged += PostenView_CellValueChanged;
            // 
            // artNr
            // 
            artNr.HeaderText = "Art.-Nr.";
            artNr.Name = "artNr";
            artNr.ReadOnly = true;
            artNr.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            artNr.Width = 80;
            // 
            // bezeichnung
            // 
            bezeichnung.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            bezeichnung.HeaderText = "Bezeichnung";
            bezeichnung.Name = "bezeichnung";
            bezeichnung.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // menge
            // 
            menge.DefaultCellStyle = rechtsStyle;
            menge.HeaderText = "Menge";
            menge.Name = "menge";
            menge.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            menge.Width = 60;
            // 
            // preis
            // 
            preis.DefaultCellStyle = rechtsStyle;
            preis.HeaderText = "Preis";
            preis.Name = "preis";
            preis.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            preis.Width = 80;
            // 
            // stk
            // 
            stk.HeaderText = "StSchl.";
            stk.Name = "stk";
            stk.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            stk.ToolTipText = "Steuerschlüssel: 3 = 19 % USt, 2 = 7 % USt, 0 = ohne USt";
            stk.Width = 50;
            // 
            // betrag
            // 
            betrag.DefaultCellStyle = rechtsStyle;
            betrag.HeaderText = "Betrag";
            betrag.Name = "betrag";
            betrag.ReadOnly = true;
            betrag.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            betrag.Width = 90;
            // 
            // lagerButton
            // 
            lagerButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            lagerButton.Location = new System.Drawing.Point(12, 450);
            lagerButton.Name = "lagerButton";
            lagerButton.Size = new System.Drawing.Size(90, 23);
            lagerButton.TabIndex = 9;
            lagerButton.Text = "Aus Lager...";
            lagerButton.UseVisualStyleBackColor = true;
            lagerButton.Click += LagerButton_Click;
            // 
            // vorlageComboBox
            // 
            vorlageComboBox.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            vorlageComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            vorlageComboBox.Location = new System.Drawing.Point(110, 451);
            vorlageComboBox.Name = "vorlageComboBox";
            vorlageComboBox.Size = new System.Drawing.Size(170, 21);
            vorlageComboBox.TabIndex = 10;
            // 
            // vorlageButton
            // 
            vorlageButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            vorlageButton.Location = new System.Drawing.Point(286, 450);
            vorlageButton.Name = "vorlageButton";
            vorlageButton.Size = new System.Drawing.Size(120, 23);
            vorlageButton.TabIndex = 11;
            vorlageButton.Text = "Vorlage übernehmen";
            vorlageButton.UseVisualStyleBackColor = true;
            vorlageButton.Click += VorlageButton_Click;
            // 
            // entfernenButton
            // 
            entfernenButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            entfernenButton.Location = new System.Drawing.Point(412, 450);
            entfernenButton.Name = "entfernenButton";
            entfernenButton.Size = new System.Drawing.Size(110, 23);
            entfernenButton.TabIndex = 12;
            entfernenButton.Text = "Posten entfernen";
            entfernenButton.UseVisualStyleBackColor = true;
            entfernenButton.Click += EntfernenButton_Click;
            // 
            // summeLabel
            // 
            summeLabel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            summeLabel.AutoSize = true;
            summeLabel.Location = new System.Drawing.Point(12, 487);
            summeLabel.Name = "summeLabel";
            summeLabel.Size = new System.Drawing.Size(0, 13);
            summeLabel.TabIndex = 13;
            // 
            // neuButton
            // 
            neuButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            neuButton.Location = new System.Drawing.Point(12, 520);
            neuButton.Name = "neuButton";
            neuButton.Size = new System.Drawing.Size(75, 23);
            neuButton.TabIndex = 14;
            neuButton.Text = "Neu";
            neuButton.UseVisualStyleBackColor = true;
            neuButton.Click += NeuButton_Click;
            // 
            // speichernButton
            // 
            speichernButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            speichernButton.Location = new System.Drawing.Point(93, 520);
            speichernButton.Name = "speichernButton";
            speichernButton.Size = new System.Drawing.Size(75, 23);
            speichernButton.TabIndex = 15;
            speichernButton.Text = "Speichern";
            speichernButton.UseVisualStyleBackColor = true;
            speichernButton.Click += SpeichernButton_Click;
            // 
            // pdfButton
            // 
            pdfButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            pdfButton.Location = new System.Drawing.Point(174, 520);
            pdfButton.Name = "pdfButton";
            pdfButton.Size = new System.Drawing.Size(75, 23);
            pdfButton.TabIndex = 16;
            pdfButton.Text = "PDF";
            pdfButton.UseVisualStyleBackColor = true;
            pdfButton.Click += PdfButton_Click;
            // 
            // wordButton
            // 
            wordButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            wordButton.Location = new System.Drawing.Point(255, 520);
            wordButton.Name = "wordButton";
            wordButton.Size = new System.Drawing.Size(75, 23);
            wordButton.TabIndex = 17;
            wordButton.Text = "Word";
            wordButton.UseVisualStyleBackColor = true;
            wordButton.Click += WordButton_Click;
            // 
            // schliessenButton
            // 
            schliessenButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            schliessenButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            schliessenButton.Location = new System.Drawing.Point(673, 520);
            schliessenButton.Name = "schliessenButton";
            schliessenButton.Size = new System.Drawing.Size(75, 23);
            schliessenButton.TabIndex = 18;
            schliessenButton.Text = "Schließen";
            schliessenButton.UseVisualStyleBackColor = true;
            // 
            // AuftragDlg
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = schliessenButton;
            ClientSize = new System.Drawing.Size(760, 555);
            Controls.Add(schliessenButton);
            Controls.Add(wordButton);
            Controls.Add(pdfButton);
            Controls.Add(speichernButton);
            Controls.Add(neuButton);
            Controls.Add(summeLabel);
            Controls.Add(entfernenButton);
            Controls.Add(vorlageButton);
            Controls.Add(vorlageComboBox);
            Controls.Add(lagerButton);
            Controls.Add(postenView);
            Controls.Add(datumTextBox);
            Controls.Add(datumLabel);
            Controls.Add(nrTextBox);
            Controls.Add(nrLabel);
            Controls.Add(artComboBox);
            Controls.Add(artLabel);
            Controls.Add(auftragView);
            Controls.Add(adresseLabel);
            MinimizeBox = false;
            Name = "AuftragDlg";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Aufträge";
            Load += AuftragDlg_Load;
            ((System.ComponentModel.ISupportInitialize)auftragView).EndInit();
            ((System.ComponentModel.ISupportInitialize)postenView).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private Label adresseLabel;
        private BaseForms.MyDataGridView auftragView;
        private DataGridViewTextBoxColumn art;
        private DataGridViewTextBoxColumn nr;
        private DataGridViewTextBoxColumn datum;
        private DataGridViewTextBoxColumn adresse;
        private DataGridViewTextBoxColumn brutto;
        private Label artLabel;
        private ComboBox artComboBox;
        private Label nrLabel;
        private TextBox nrTextBox;
        private Label datumLabel;
        private BaseForms.DatumTextBox datumTextBox;
        private BaseForms.MyDataGridView postenView;
        private DataGridViewTextBoxColumn artNr;
        private DataGridViewTextBoxColumn bezeichnung;
        private DataGridViewTextBoxColumn menge;
        private DataGridViewTextBoxColumn preis;
        private DataGridViewTextBoxColumn stk;
        private DataGridViewTextBoxColumn betrag;
        private Button lagerButton;
        private ComboBox vorlageComboBox;
        private Button vorlageButton;
        private Button entfernenButton;
        private Label summeLabel;
        private Button neuButton;
        private Button speichernButton;
        private Button pdfButton;
        private Button wordButton;
        private Button schliessenButton;
    }
}
