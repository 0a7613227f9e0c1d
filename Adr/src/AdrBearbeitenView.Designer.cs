namespace Adr
{
    partial class AdrBearbeitenView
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
            nameGroupBox = new System.Windows.Forms.GroupBox();
            kdNrLabel = new System.Windows.Forms.Label();
            kdNrTextBox = new System.Windows.Forms.TextBox();
            nameLabel = new System.Windows.Forms.Label();
            nameTextBox = new System.Windows.Forms.TextBox();
            anredeLabel = new System.Windows.Forms.Label();
            anredeTextBox = new System.Windows.Forms.TextBox();
            briefanredeLabel = new System.Windows.Forms.Label();
            briefanredeTextBox = new System.Windows.Forms.TextBox();
            titelLabel = new System.Windows.Forms.Label();
            titelTextBox = new System.Windows.Forms.TextBox();
            vornameLabel = new System.Windows.Forms.Label();
            vornameTextBox = new System.Windows.Forms.TextBox();
            nachnameLabel = new System.Windows.Forms.Label();
            nachnameTextBox = new System.Windows.Forms.TextBox();
            name2Label = new System.Windows.Forms.Label();
            name2TextBox = new System.Windows.Forms.TextBox();
            name3Label = new System.Windows.Forms.Label();
            name3TextBox = new System.Windows.Forms.TextBox();
            anschriftGroupBox = new System.Windows.Forms.GroupBox();
            strasseLabel = new System.Windows.Forms.Label();
            strasseTextBox = new System.Windows.Forms.TextBox();
            plzLabel = new System.Windows.Forms.Label();
            plzTextBox = new System.Windows.Forms.TextBox();
            ortLabel = new System.Windows.Forms.Label();
            ortTextBox = new System.Windows.Forms.TextBox();
            landLabel = new System.Windows.Forms.Label();
            landTextBox = new System.Windows.Forms.TextBox();
            reGroupBox = new System.Windows.Forms.GroupBox();
            reNameLabel = new System.Windows.Forms.Label();
            reNameTextBox = new System.Windows.Forms.TextBox();
            reName2Label = new System.Windows.Forms.Label();
            reName2TextBox = new System.Windows.Forms.TextBox();
            reStrasseLabel = new System.Windows.Forms.Label();
            reStrasseTextBox = new System.Windows.Forms.TextBox();
            rePlzLabel = new System.Windows.Forms.Label();
            rePlzTextBox = new System.Windows.Forms.TextBox();
            reOrtLabel = new System.Windows.Forms.Label();
            reOrtTextBox = new System.Windows.Forms.TextBox();
            reLandLabel = new System.Windows.Forms.Label();
            reLandTextBox = new System.Windows.Forms.TextBox();
            telGroupBox = new System.Windows.Forms.GroupBox();
            telefonLabel = new System.Windows.Forms.Label();
            telefonTextBox = new System.Windows.Forms.TextBox();
            handyLabel = new System.Windows.Forms.Label();
            handyTextBox = new System.Windows.Forms.TextBox();
            faxLabel = new System.Windows.Forms.Label();
            faxTextBox = new System.Windows.Forms.TextBox();
            privatLabel = new System.Windows.Forms.Label();
            privatTextBox = new System.Windows.Forms.TextBox();
            webGroupBox = new System.Windows.Forms.GroupBox();
            mailLabel = new System.Windows.Forms.Label();
            mailTextBox = new System.Windows.Forms.TextBox();
            mail2Label = new System.Windows.Forms.Label();
            mail2TextBox = new System.Windows.Forms.TextBox();
            webLabel = new System.Windows.Forms.Label();
            webTextBox = new System.Windows.Forms.TextBox();
            merkLabel = new System.Windows.Forms.Label();
            merkListBox = new System.Windows.Forms.CheckedListBox();
            okButton = new System.Windows.Forms.Button();
            cancelButton = new System.Windows.Forms.Button();
            nameGroupBox.SuspendLayout();
            anschriftGroupBox.SuspendLayout();
            reGroupBox.SuspendLayout();
            telGroupBox.SuspendLayout();
            webGroupBox.SuspendLayout();
            SuspendLayout();
            // 
            // nameGroupBox
            // 
            nameGroupBox.Controls.Add(kdNrLabel);
            nameGroupBox.Controls.Add(kdNrTextBox);
            nameGroupBox.Controls.Add(nameLabel);
            nameGroupBox.Controls.Add(nameTextBox);
            nameGroupBox.Controls.Add(anredeLabel);
            nameGroupBox.Controls.Add(anredeTextBox);
            nameGroupBox.Controls.Add(briefanredeLabel);
            nameGroupBox.Controls.Add(briefanredeTextBox);
            nameGroupBox.Controls.Add(titelLabel);
            nameGroupBox.Controls.Add(titelTextBox);
            nameGroupBox.Controls.Add(vornameLabel);
            nameGroupBox.Controls.Add(vornameTextBox);
            nameGroupBox.Controls.Add(nachnameLabel);
            nameGroupBox.Controls.Add(nachnameTextBox);
            nameGroupBox.Controls.Add(name2Label);
            nameGroupBox.Controls.Add(name2TextBox);
            nameGroupBox.Controls.Add(name3Label);
            nameGroupBox.Controls.Add(name3TextBox);
            nameGroupBox.Location = new System.Drawing.Point(12, 12);
            nameGroupBox.Name = "nameGroupBox";
            nameGroupBox.Size = new System.Drawing.Size(330, 256);
            nameGroupBox.TabIndex = 0;
            nameGroupBox.TabStop = false;
            nameGroupBox.Text = "Name";
            // 
            // kdNrLabel
            // 
            kdNrLabel.AutoSize = true;
            kdNrLabel.Location = new System.Drawing.Point(8, 22);
            kdNrLabel.Name = "kdNrLabel";
            kdNrLabel.Size = new System.Drawing.Size(80, 13);
            kdNrLabel.TabIndex = 1;
            kdNrLabel.Text = "Kunden-Nr.:";
            // 
            // kdNrTextBox
            // 
            kdNrTextBox.Location = new System.Drawing.Point(100, 19);
            kdNrTextBox.Name = "kdNrTextBox";
            kdNrTextBox.Size = new System.Drawing.Size(220, 20);
            kdNrTextBox.TabIndex = 2;
            // 
            // nameLabel
            // 
            nameLabel.AutoSize = true;
            nameLabel.Location = new System.Drawing.Point(8, 48);
            nameLabel.Name = "nameLabel";
            nameLabel.Size = new System.Drawing.Size(80, 13);
            nameLabel.TabIndex = 3;
            nameLabel.Text = "Listenname:";
            // 
            // nameTextBox
            // 
            nameTextBox.Location = new System.Drawing.Point(100, 45);
            nameTextBox.Name = "nameTextBox";
            nameTextBox.Size = new System.Drawing.Size(220, 20);
            nameTextBox.TabIndex = 4;
            // 
            // anredeLabel
            // 
            anredeLabel.AutoSize = true;
            anredeLabel.Location = new System.Drawing.Point(8, 74);
            anredeLabel.Name = "anredeLabel";
            anredeLabel.Size = new System.Drawing.Size(80, 13);
            anredeLabel.TabIndex = 5;
            anredeLabel.Text = "Anrede:";
            // 
            // anredeTextBox
            // 
            anredeTextBox.Location = new System.Drawing.Point(100, 71);
            anredeTextBox.Name = "anredeTextBox";
            anredeTextBox.Size = new System.Drawing.Size(220, 20);
            anredeTextBox.TabIndex = 6;
            // 
            // briefanredeLabel
            // 
            briefanredeLabel.AutoSize = true;
            briefanredeLabel.Location = new System.Drawing.Point(8, 100);
            briefanredeLabel.Name = "briefanredeLabel";
            briefanredeLabel.Size = new System.Drawing.Size(80, 13);
            briefanredeLabel.TabIndex = 7;
            briefanredeLabel.Text = "Briefanrede:";
            // 
            // briefanredeTextBox
            // 
            briefanredeTextBox.Location = new System.Drawing.Point(100, 97);
            briefanredeTextBox.Name = "briefanredeTextBox";
            briefanredeTextBox.Size = new System.Drawing.Size(220, 20);
            briefanredeTextBox.TabIndex = 8;
            // 
            // titelLabel
            // 
            titelLabel.AutoSize = true;
            titelLabel.Location = new System.Drawing.Point(8, 126);
            titelLabel.Name = "titelLabel";
            titelLabel.Size = new System.Drawing.Size(80, 13);
            titelLabel.TabIndex = 9;
            titelLabel.Text = "Titel:";
            // 
            // titelTextBox
            // 
            titelTextBox.Location = new System.Drawing.Point(100, 123);
            titelTextBox.Name = "titelTextBox";
            titelTextBox.Size = new System.Drawing.Size(220, 20);
            titelTextBox.TabIndex = 10;
            // 
            // vornameLabel
            // 
            vornameLabel.AutoSize = true;
            vornameLabel.Location = new System.Drawing.Point(8, 152);
            vornameLabel.Name = "vornameLabel";
            vornameLabel.Size = new System.Drawing.Size(80, 13);
            vornameLabel.TabIndex = 11;
            vornameLabel.Text = "Vorname:";
            // 
            // vornameTextBox
            // 
            vornameTextBox.Location = new System.Drawing.Point(100, 149);
            vornameTextBox.Name = "vornameTextBox";
            vornameTextBox.Size = new System.Drawing.Size(220, 20);
            vornameTextBox.TabIndex = 12;
            // 
            // nachnameLabel
            // 
            nachnameLabel.AutoSize = true;
            nachnameLabel.Location = new System.Drawing.Point(8, 178);
            nachnameLabel.Name = "nachnameLabel";
            nachnameLabel.Size = new System.Drawing.Size(80, 13);
            nachnameLabel.TabIndex = 13;
            nachnameLabel.Text = "Nachname:";
            // 
            // nachnameTextBox
            // 
            nachnameTextBox.Location = new System.Drawing.Point(100, 175);
            nachnameTextBox.Name = "nachnameTextBox";
            nachnameTextBox.Size = new System.Drawing.Size(220, 20);
            nachnameTextBox.TabIndex = 14;
            // 
            // name2Label
            // 
            name2Label.AutoSize = true;
            name2Label.Location = new System.Drawing.Point(8, 204);
            name2Label.Name = "name2Label";
            name2Label.Size = new System.Drawing.Size(80, 13);
            name2Label.TabIndex = 15;
            name2Label.Text = "Name 2:";
            // 
            // name2TextBox
            // 
            name2TextBox.Location = new System.Drawing.Point(100, 201);
            name2TextBox.Name = "name2TextBox";
            name2TextBox.Size = new System.Drawing.Size(220, 20);
            name2TextBox.TabIndex = 16;
            // 
            // name3Label
            // 
            name3Label.AutoSize = true;
            name3Label.Location = new System.Drawing.Point(8, 230);
            name3Label.Name = "name3Label";
            name3Label.Size = new System.Drawing.Size(80, 13);
            name3Label.TabIndex = 17;
            name3Label.Text = "Name 3:";
            // 
            // name3TextBox
            // 
            name3TextBox.Location = new System.Drawing.Point(100, 227);
            name3TextBox.Name = "name3TextBox";
            name3TextBox.Size = new System.Drawing.Size(220, 20);
            name3TextBox.TabIndex = 18;
            // 
            // anschriftGroupBox
            // 
            anschriftGroupBox.Controls.Add(strasseLabel);
            anschriftGroupBox.Controls.Add(strasseTextBox);
            anschriftGroupBox.Controls.Add(plzLabel);
            anschriftGroupBox.Controls.Add(plzTextBox);
            anschriftGroupBox.Controls.Add(ortLabel);
            anschriftGroupBox.Controls.Add(ortTextBox);
            anschriftGroupBox.Controls.Add(landLabel);
            anschriftGroupBox.Controls.Add(landTextBox);
            anschriftGroupBox.Location = new System.Drawing.Point(12, 274);
            anschriftGroupBox.Name = "anschriftGroupBox";
            anschriftGroupBox.Size = new System.Drawing.Size(330, 126);
            anschriftGroupBox.TabIndex = 19;
            anschriftGroupBox.TabStop = false;
            anschriftGroupBox.Text = "Anschrift";
            // 
            // strasseLabel
            // 
            strasseLabel.AutoSize = true;
            strasseLabel.Location = new System.Drawing.Point(8, 22);
            strasseLabel.Name = "strasseLabel";
            strasseLabel.Size = new System.Drawing.Size(80, 13);
            strasseLabel.TabIndex = 20;
            strasseLabel.Text = "Straße:";
            // 
            // strasseTextBox
            // 
            strasseTextBox.Location = new System.Drawing.Point(100, 19);
            strasseTextBox.Name = "strasseTextBox";
            strasseTextBox.Size = new System.Drawing.Size(220, 20);
            strasseTextBox.TabIndex = 21;
            // 
            // plzLabel
            // 
            plzLabel.AutoSize = true;
            plzLabel.Location = new System.Drawing.Point(8, 48);
            plzLabel.Name = "plzLabel";
            plzLabel.Size = new System.Drawing.Size(80, 13);
            plzLabel.TabIndex = 22;
            plzLabel.Text = "PLZ:";
            // 
            // plzTextBox
            // 
            plzTextBox.Location = new System.Drawing.Point(100, 45);
            plzTextBox.Name = "plzTextBox";
            plzTextBox.Size = new System.Drawing.Size(220, 20);
            plzTextBox.TabIndex = 23;
            plzTextBox.Leave += Plz_Leave;
            // 
            // ortLabel
            // 
            ortLabel.AutoSize = true;
            ortLabel.Location = new System.Drawing.Point(8, 74);
            ortLabel.Name = "ortLabel";
            ortLabel.Size = new System.Drawing.Size(80, 13);
            ortLabel.TabIndex = 24;
            ortLabel.Text = "Ort:";
            // 
            // ortTextBox
            // 
            ortTextBox.Location = new System.Drawing.Point(100, 71);
            ortTextBox.Name = "ortTextBox";
            ortTextBox.Size = new System.Drawing.Size(220, 20);
            ortTextBox.TabIndex = 25;
            // 
            // landLabel
            // 
            landLabel.AutoSize = true;
            landLabel.Location = new System.Drawing.Point(8, 100);
            landLabel.Name = "landLabel";
            landLabel.Size = new System.Drawing.Size(80, 13);
            landLabel.TabIndex = 26;
            landLabel.Text = "Land:";
            // 
            // landTextBox
            // 
            landTextBox.Location = new System.Drawing.Point(100, 97);
            landTextBox.Name = "landTextBox";
            landTextBox.Size = new System.Drawing.Size(220, 20);
            landTextBox.TabIndex = 27;
            // 
            // reGroupBox
            // 
            reGroupBox.Controls.Add(reNameLabel);
            reGroupBox.Controls.Add(reNameTextBox);
            reGroupBox.Controls.Add(reName2Label);
            reGroupBox.Controls.Add(reName2TextBox);
            reGroupBox.Controls.Add(reStrasseLabel);
            reGroupBox.Controls.Add(reStrasseTextBox);
            reGroupBox.Controls.Add(rePlzLabel);
            reGroupBox.Controls.Add(rePlzTextBox);
            reGroupBox.Controls.Add(reOrtLabel);
            reGroupBox.Controls.Add(reOrtTextBox);
            reGroupBox.Controls.Add(reLandLabel);
            reGroupBox.Controls.Add(reLandTextBox);
            reGroupBox.Location = new System.Drawing.Point(354, 12);
            reGroupBox.Name = "reGroupBox";
            reGroupBox.Size = new System.Drawing.Size(330, 178);
            reGroupBox.TabIndex = 28;
            reGroupBox.TabStop = false;
            reGroupBox.Text = "Rechnungsanschrift";
            // 
            // reNameLabel
            // 
            reNameLabel.AutoSize = true;
            reNameLabel.Location = new System.Drawing.Point(8, 22);
            reNameLabel.Name = "reNameLabel";
            reNameLabel.Size = new System.Drawing.Size(80, 13);
            reNameLabel.TabIndex = 29;
            reNameLabel.Text = "Name:";
            // 
            // reNameTextBox
            // 
            reNameTextBox.Location = new System.Drawing.Point(100, 19);
            reNameTextBox.Name = "reNameTextBox";
            reNameTextBox.Size = new System.Drawing.Size(220, 20);
            reNameTextBox.TabIndex = 30;
            // 
            // reName2Label
            // 
            reName2Label.AutoSize = true;
            reName2Label.Location = new System.Drawing.Point(8, 48);
            reName2Label.Name = "reName2Label";
            reName2Label.Size = new System.Drawing.Size(80, 13);
            reName2Label.TabIndex = 31;
            reName2Label.Text = "Name 2:";
            // 
            // reName2TextBox
            // 
            reName2TextBox.Location = new System.Drawing.Point(100, 45);
            reName2TextBox.Name = "reName2TextBox";
            reName2TextBox.Size = new System.Drawing.Size(220, 20);
            reName2TextBox.TabIndex = 32;
            // 
            // reStrasseLabel
            // 
            reStrasseLabel.AutoSize = true;
            reStrasseLabel.Location = new System.Drawing.Point(8, 74);
            reStrasseLabel.Name = "reStrasseLabel";
            reStrasseLabel.Size = new System.Drawing.Size(80, 13);
            reStrasseLabel.TabIndex = 33;
            reStrasseLabel.Text = "Straße:";
            // 
            // reStrasseTextBox
            // 
            reStrasseTextBox.Location = new System.Drawing.Point(100, 71);
            reStrasseTextBox.Name = "reStrasseTextBox";
            reStrasseTextBox.Size = new System.Drawing.Size(220, 20);
            reStrasseTextBox.TabIndex = 34;
            // 
            // rePlzLabel
            // 
            rePlzLabel.AutoSize = true;
            rePlzLabel.Location = new System.Drawing.Point(8, 100);
            rePlzLabel.Name = "rePlzLabel";
            rePlzLabel.Size = new System.Drawing.Size(80, 13);
            rePlzLabel.TabIndex = 35;
            rePlzLabel.Text = "PLZ:";
            // 
            // rePlzTextBox
            // 
            rePlzTextBox.Location = new System.Drawing.Point(100, 97);
            rePlzTextBox.Name = "rePlzTextBox";
            rePlzTextBox.Size = new System.Drawing.Size(220, 20);
            rePlzTextBox.TabIndex = 36;
            rePlzTextBox.Leave += Plz_Leave;
            // 
            // reOrtLabel
            // 
            reOrtLabel.AutoSize = true;
            reOrtLabel.Location = new System.Drawing.Point(8, 126);
            reOrtLabel.Name = "reOrtLabel";
            reOrtLabel.Size = new System.Drawing.Size(80, 13);
            reOrtLabel.TabIndex = 37;
            reOrtLabel.Text = "Ort:";
            // 
            // reOrtTextBox
            // 
            reOrtTextBox.Location = new System.Drawing.Point(100, 123);
            reOrtTextBox.Name = "reOrtTextBox";
            reOrtTextBox.Size = new System.Drawing.Size(220, 20);
            reOrtTextBox.TabIndex = 38;
            // 
            // reLandLabel
            // 
            reLandLabel.AutoSize = true;
            reLandLabel.Location = new System.Drawing.Point(8, 152);
            reLandLabel.Name = "reLandLabel";
            reLandLabel.Size = new System.Drawing.Size(80, 13);
            reLandLabel.TabIndex = 39;
            reLandLabel.Text = "Land:";
            // 
            // reLandTextBox
            // 
            reLandTextBox.Location = new System.Drawing.Point(100, 149);
            reLandTextBox.Name = "reLandTextBox";
            reLandTextBox.Size = new System.Drawing.Size(220, 20);
            reLandTextBox.TabIndex = 40;
            // 
            // telGroupBox
            // 
            telGroupBox.Controls.Add(telefonLabel);
            telGroupBox.Controls.Add(telefonTextBox);
            telGroupBox.Controls.Add(handyLabel);
            telGroupBox.Controls.Add(handyTextBox);
            telGroupBox.Controls.Add(faxLabel);
            telGroupBox.Controls.Add(faxTextBox);
            telGroupBox.Controls.Add(privatLabel);
            telGroupBox.Controls.Add(privatTextBox);
            telGroupBox.Location = new System.Drawing.Point(354, 196);
            telGroupBox.Name = "telGroupBox";
            telGroupBox.Size = new System.Drawing.Size(330, 126);
            telGroupBox.TabIndex = 41;
            telGroupBox.TabStop = false;
            telGroupBox.Text = "Telefon";
            // 
            // telefonLabel
            // 
            telefonLabel.AutoSize = true;
            telefonLabel.Location = new System.Drawing.Point(8, 22);
            telefonLabel.Name = "telefonLabel";
            telefonLabel.Size = new System.Drawing.Size(80, 13);
            telefonLabel.TabIndex = 42;
            telefonLabel.Text = "Telefon:";
            // 
            // telefonTextBox
            // 
            telefonTextBox.Location = new System.Drawing.Point(100, 19);
            telefonTextBox.Name = "telefonTextBox";
            telefonTextBox.Size = new System.Drawing.Size(220, 20);
            telefonTextBox.TabIndex = 43;
            // 
            // handyLabel
            // 
            handyLabel.AutoSize = true;
            handyLabel.Location = new System.Drawing.Point(8, 48);
            handyLabel.Name = "handyLabel";
            handyLabel.Size = new System.Drawing.Size(80, 13);
            handyLabel.TabIndex = 44;
            handyLabel.Text = "Handy:";
            // 
            // handyTextBox
            // 
            handyTextBox.Location = new System.Drawing.Point(100, 45);
            handyTextBox.Name = "handyTextBox";
            handyTextBox.Size = new System.Drawing.Size(220, 20);
            handyTextBox.TabIndex = 45;
            // 
            // faxLabel
            // 
            faxLabel.AutoSize = true;
            faxLabel.Location = new System.Drawing.Point(8, 74);
            faxLabel.Name = "faxLabel";
            faxLabel.Size = new System.Drawing.Size(80, 13);
            faxLabel.TabIndex = 46;
            faxLabel.Text = "Fax:";
            // 
            // faxTextBox
            // 
            faxTextBox.Location = new System.Drawing.Point(100, 71);
            faxTextBox.Name = "faxTextBox";
            faxTextBox.Size = new System.Drawing.Size(220, 20);
            faxTextBox.TabIndex = 47;
            // 
            // privatLabel
            // 
            privatLabel.AutoSize = true;
            privatLabel.Location = new System.Drawing.Point(8, 100);
            privatLabel.Name = "privatLabel";
            privatLabel.Size = new System.Drawing.Size(80, 13);
            privatLabel.TabIndex = 48;
            privatLabel.Text = "Privat:";
            // 
            // privatTextBox
            // 
            privatTextBox.Location = new System.Drawing.Point(100, 97);
            privatTextBox.Name = "privatTextBox";
            privatTextBox.Size = new System.Drawing.Size(220, 20);
            privatTextBox.TabIndex = 49;
            // 
            // webGroupBox
            // 
            webGroupBox.Controls.Add(mailLabel);
            webGroupBox.Controls.Add(mailTextBox);
            webGroupBox.Controls.Add(mail2Label);
            webGroupBox.Controls.Add(mail2TextBox);
            webGroupBox.Controls.Add(webLabel);
            webGroupBox.Controls.Add(webTextBox);
            webGroupBox.Location = new System.Drawing.Point(354, 328);
            webGroupBox.Name = "webGroupBox";
            webGroupBox.Size = new System.Drawing.Size(330, 100);
            webGroupBox.TabIndex = 50;
            webGroupBox.TabStop = false;
            webGroupBox.Text = "Internet";
            // 
            // mailLabel
            // 
            mailLabel.AutoSize = true;
            mailLabel.Location = new System.Drawing.Point(8, 22);
            mailLabel.Name = "mailLabel";
            mailLabel.Size = new System.Drawing.Size(80, 13);
            mailLabel.TabIndex = 51;
            mailLabel.Text = "E-Mail:";
            // 
            // mailTextBox
            // 
            mailTextBox.Location = new System.Drawing.Point(100, 19);
            mailTextBox.Name = "mailTextBox";
            mailTextBox.Size = new System.Drawing.Size(220, 20);
            mailTextBox.TabIndex = 52;
            // 
            // mail2Label
            // 
            mail2Label.AutoSize = true;
            mail2Label.Location = new System.Drawing.Point(8, 48);
            mail2Label.Name = "mail2Label";
            mail2Label.Size = new System.Drawing.Size(80, 13);
            mail2Label.TabIndex = 53;
            mail2Label.Text = "E-Mail 2:";
            // 
            // mail2TextBox
            // 
            mail2TextBox.Location = new System.Drawing.Point(100, 45);
            mail2TextBox.Name = "mail2TextBox";
            mail2TextBox.Size = new System.Drawing.Size(220, 20);
            mail2TextBox.TabIndex = 54;
            // 
            // webLabel
            // 
            webLabel.AutoSize = true;
            webLabel.Location = new System.Drawing.Point(8, 74);
            webLabel.Name = "webLabel";
            webLabel.Size = new System.Drawing.Size(80, 13);
            webLabel.TabIndex = 55;
            webLabel.Text = "Internetseite:";
            // 
            // webTextBox
            // 
            webTextBox.Location = new System.Drawing.Point(100, 71);
            webTextBox.Name = "webTextBox";
            webTextBox.Size = new System.Drawing.Size(220, 20);
            webTextBox.TabIndex = 56;
            // 
            // merkLabel
            // 
            merkLabel.AutoSize = true;
            merkLabel.Location = new System.Drawing.Point(12, 406);
            merkLabel.Name = "merkLabel";
            merkLabel.Size = new System.Drawing.Size(59, 13);
            merkLabel.TabIndex = 57;
            merkLabel.Text = "Merkmale:";
            // 
            // merkListBox
            // 
            merkListBox.CheckOnClick = true;
            merkListBox.FormattingEnabled = true;
            merkListBox.Location = new System.Drawing.Point(12, 422);
            merkListBox.MultiColumn = true;
            merkListBox.Name = "merkListBox";
            merkListBox.Size = new System.Drawing.Size(330, 79);
            merkListBox.TabIndex = 58;
            // 
            // okButton
            // 
            okButton.Location = new System.Drawing.Point(528, 478);
            okButton.Name = "okButton";
            okButton.Size = new System.Drawing.Size(75, 23);
            okButton.TabIndex = 59;
            okButton.Text = "OK";
            okButton.UseVisualStyleBackColor = true;
            okButton.Click += OkButton_Click;
            // 
            // cancelButton
            // 
            cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            cancelButton.Location = new System.Drawing.Point(609, 478);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new System.Drawing.Size(75, 23);
            cancelButton.TabIndex = 60;
            cancelButton.Text = "Abbrechen";
            cancelButton.UseVisualStyleBackColor = true;
            // 
            // AdrBearbeitenView
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = cancelButton;
            ClientSize = new System.Drawing.Size(696, 513);
            Controls.Add(cancelButton);
            Controls.Add(okButton);
            Controls.Add(merkListBox);
            Controls.Add(merkLabel);
            Controls.Add(webGroupBox);
            Controls.Add(telGroupBox);
            Controls.Add(reGroupBox);
            Controls.Add(anschriftGroupBox);
            Controls.Add(nameGroupBox);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AdrBearbeitenView";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Adresse bearbeiten";
            Load += AdrBearbeitenView_Load;
            nameGroupBox.ResumeLayout(false);
            nameGroupBox.PerformLayout();
            anschriftGroupBox.ResumeLayout(false);
            anschriftGroupBox.PerformLayout();
            reGroupBox.ResumeLayout(false);
            reGroupBox.PerformLayout();
            telGroupBox.ResumeLayout(false);
            telGroupBox.PerformLayout();
            webGroupBox.ResumeLayout(false);
            webGroupBox.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private Label kdNrLabel;
        private TextBox kdNrTextBox;
        private Label nameLabel;
        private TextBox nameTextBox;
        private Label anredeLabel;
        private TextBox anredeTextBox;
        private Label briefanredeLabel;
        private TextBox briefanredeTextBox;
        private Label titelLabel;
        private TextBox titelTextBox;
        private Label vornameLabel;
        private TextBox vornameTextBox;
        private Label nachnameLabel;
        private TextBox nachnameTextBox;
        private Label name2Label;
        private TextBox name2TextBox;
        private Label name3Label;
        private TextBox name3TextBox;
        private GroupBox nameGroupBox;
        private Label strasseLabel;
        private TextBox strasseTextBox;
        private Label plzLabel;
        private TextBox plzTextBox;
        private Label ortLabel;
        private TextBox ortTextBox;
        private Label landLabel;
        private TextBox landTextBox;
        private GroupBox anschriftGroupBox;
        private Label reNameLabel;
        private TextBox reNameTextBox;
        private Label reName2Label;
        private TextBox reName2TextBox;
        private Label reStrasseLabel;
        private TextBox reStrasseTextBox;
        private Label rePlzLabel;
        private TextBox rePlzTextBox;
        private Label reOrtLabel;
        private TextBox reOrtTextBox;
        private Label reLandLabel;
        private TextBox reLandTextBox;
        private GroupBox reGroupBox;
        private Label telefonLabel;
        private TextBox telefonTextBox;
        private Label handyLabel;
        private TextBox handyTextBox;
        private Label faxLabel;
        private TextBox faxTextBox;
        private Label privatLabel;
        private TextBox privatTextBox;
        private GroupBox telGroupBox;
        private Label mailLabel;
        private TextBox mailTextBox;
        private Label mail2Label;
        private TextBox mail2TextBox;
        private Label webLabel;
        private TextBox webTextBox;
        private GroupBox webGroupBox;
        private Label merkLabel;
        private CheckedListBox merkListBox;
        private Button okButton;
        private Button cancelButton;
    }
}
