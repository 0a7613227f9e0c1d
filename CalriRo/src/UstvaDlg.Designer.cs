namespace CalriRo;

partial class UstvaDlg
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
        this.groupBox1 = new System.Windows.Forms.GroupBox();
        this.jahrCheckBox = new System.Windows.Forms.CheckBox();
        this.quartalRadioButton = new System.Windows.Forms.RadioButton();
        this.monatRadioButton = new System.Windows.Forms.RadioButton();
        this.wordButton = new System.Windows.Forms.Button();
        this.sendButton = new System.Windows.Forms.Button();
        this.opt = new System.Windows.Forms.GroupBox();
        this.checkBox8 = new System.Windows.Forms.CheckBox();
        this.checkBox7 = new System.Windows.Forms.CheckBox();
        this.buchDat = new System.Windows.Forms.ComboBox();
        this.beradrdrucken = new System.Windows.Forms.CheckBox();
        this.nachBuchungsdatum = new System.Windows.Forms.CheckBox();
        this.datdrucken = new System.Windows.Forms.CheckBox();
        this.kostennach = new System.Windows.Forms.CheckBox();
        this.cancelButton = new System.Windows.Forms.Button();
        this.groupBox1.SuspendLayout();
        this.opt.SuspendLayout();
        this.SuspendLayout();
        // 
        // groupBox1
        // 
        this.groupBox1.Controls.Add(this.jahrCheckBox);
        this.groupBox1.Controls.Add(this.quartalRadioButton);
        this.groupBox1.Controls.Add(this.monatRadioButton);
        this.groupBox1.Location = new System.Drawing.Point(12, 12);
        this.groupBox1.Name = "groupBox1";
        this.groupBox1.Size = new System.Drawing.Size(181, 100);
        this.groupBox1.TabIndex = 2;
        this.groupBox1.TabStop = false;
        this.groupBox1.Text = "Zeitraum";
        // 
        // jahrCheckBox
        // 
        this.jahrCheckBox.AutoSize = true;
        this.jahrCheckBox.Location = new System.Drawing.Point(7, 68);
        this.jahrCheckBox.Name = "jahrCheckBox";
        this.jahrCheckBox.Size = new System.Drawing.Size(96, 17);
        this.jahrCheckBox.TabIndex = 2;
        this.jahrCheckBox.Text = "Jahr (Kontrolle)";
        this.jahrCheckBox.UseVisualStyleBackColor = true;
        this.jahrCheckBox.CheckedChanged += new System.EventHandler(this.JahrCheckBox_CheckedChanged);
        // 
        // quartalRadioButton
        // 
        this.quartalRadioButton.AutoSize = true;
        this.quartalRadioButton.Location = new System.Drawing.Point(7, 44);
        this.quartalRadioButton.Name = "quartalRadioButton";
        this.quartalRadioButton.Size = new System.Drawing.Size(59, 17);
        this.quartalRadioButton.TabIndex = 1;
        this.quartalRadioButton.TabStop = true;
        this.quartalRadioButton.Text = "Quartal";
        this.quartalRadioButton.UseVisualStyleBackColor = true;
        // 
        // monatRadioButton
        // 
        this.monatRadioButton.AutoSize = true;
        this.monatRadioButton.Location = new System.Drawing.Point(7, 20);
        this.monatRadioButton.Name = "monatRadioButton";
        this.monatRadioButton.Size = new System.Drawing.Size(55, 17);
        this.monatRadioButton.TabIndex = 0;
        this.monatRadioButton.TabStop = true;
        this.monatRadioButton.Text = "Monat";
        this.monatRadioButton.UseVisualStyleBackColor = true;
        this.monatRadioButton.CheckedChanged += new System.EventHandler(this.MonatRadioButton_CheckedChanged);
        // 
        // wordButton
        // 
        this.wordButton.Location = new System.Drawing.Point(213, 46);
        this.wordButton.Name = "wordButton";
        this.wordButton.Size = new System.Drawing.Size(82, 23);
        this.wordButton.TabIndex = 3;
        this.wordButton.Text = "Word";
        this.wordButton.UseVisualStyleBackColor = true;
        this.wordButton.Click += new System.EventHandler(this.WordButton_Click);
        // 
        // sendButton
        // 
        this.sendButton.Location = new System.Drawing.Point(213, 17);
        this.sendButton.Name = "sendButton";
        this.sendButton.Size = new System.Drawing.Size(82, 23);
        this.sendButton.TabIndex = 5;
        this.sendButton.Text = "Senden";
        this.sendButton.UseVisualStyleBackColor = true;
        this.sendButton.Click += new System.EventHandler(this.SendButton_Click);
        // 
        // opt
        // 
        this.opt.Controls.Add(this.checkBox8);
        this.opt.Controls.Add(this.checkBox7);
        this.opt.Controls.Add(this.buchDat);
        this.opt.Controls.Add(this.beradrdrucken);
        this.opt.Controls.Add(this.nachBuchungsdatum);
        this.opt.Controls.Add(this.datdrucken);
        this.opt.Controls.Add(this.kostennach);
        this.opt.Enabled = false;
        this.opt.Location = new System.Drawing.Point(12, 128);
        this.opt.Name = "opt";
        this.opt.Size = new System.Drawing.Size(181, 203);
        this.opt.TabIndex = 6;
        this.opt.TabStop = false;
        this.opt.Text = "Optionen";
        // 
        // checkBox8
        // 
        this.checkBox8.AutoSize = true;
        this.checkBox8.Location = new System.Drawing.Point(7, 180);
        this.checkBox8.Name = "checkBox8";
        this.checkBox8.Size = new System.Drawing.Size(114, 17);
        this.checkBox8.TabIndex = 10;
        this.checkBox8.Text = "Belege eingereicht";
        this.checkBox8.UseVisualStyleBackColor = true;
        // 
        // checkBox7
        // 
        this.checkBox7.AutoSize = true;
        this.checkBox7.Location = new System.Drawing.Point(7, 155);
        this.checkBox7.Name = "checkBox7";
        this.checkBox7.Size = new System.Drawing.Size(132, 17);
        this.checkBox7.TabIndex = 9;
        this.checkBox7.Text = "Berichtigte Anmeldung";
        this.checkBox7.UseVisualStyleBackColor = true;
        // 
        // buchDat
        // 
        this.buchDat.Enabled = false;
        this.buchDat.FormattingEnabled = true;
        this.buchDat.Location = new System.Drawing.Point(21, 125);
        this.buchDat.Name = "buchDat";
        this.buchDat.Size = new System.Drawing.Size(140, 21);
        this.buchDat.TabIndex = 7;
        // 
        // beradrdrucken
        // 
        this.beradrdrucken.AutoSize = true;
        this.beradrdrucken.Location = new System.Drawing.Point(7, 52);
        this.beradrdrucken.Name = "beradrdrucken";
        this.beradrdrucken.Size = new System.Drawing.Size(139, 17);
        this.beradrdrucken.TabIndex = 4;
        this.beradrdrucken.Text = "Berateradresse drucken";
        this.beradrdrucken.UseVisualStyleBackColor = true;
        // 
        // nachBuchungsdatum
        // 
        this.nachBuchungsdatum.AutoSize = true;
        this.nachBuchungsdatum.Location = new System.Drawing.Point(7, 102);
        this.nachBuchungsdatum.Name = "nachBuchungsdatum";
        this.nachBuchungsdatum.Size = new System.Drawing.Size(132, 17);
        this.nachBuchungsdatum.TabIndex = 3;
        this.nachBuchungsdatum.Text = "Nach Buchungsdatum";
        this.nachBuchungsdatum.UseVisualStyleBackColor = true;
        this.nachBuchungsdatum.CheckedChanged += new System.EventHandler(this.CheckBox5_CheckedChanged);
        // 
        // datdrucken
        // 
        this.datdrucken.AutoSize = true;
        this.datdrucken.Location = new System.Drawing.Point(7, 77);
        this.datdrucken.Name = "datdrucken";
        this.datdrucken.Size = new System.Drawing.Size(99, 17);
        this.datdrucken.TabIndex = 2;
        this.datdrucken.Text = "Datum drucken";
        this.datdrucken.UseVisualStyleBackColor = true;
        // 
        // kostennach
        // 
        this.kostennach.AutoSize = true;
        this.kostennach.Location = new System.Drawing.Point(7, 30);
        this.kostennach.Name = "kostennach";
        this.kostennach.Size = new System.Drawing.Size(105, 17);
        this.kostennach.TabIndex = 0;
        this.kostennach.Text = "Kontennachweis";
        this.kostennach.UseVisualStyleBackColor = true;
        // 
        // cancelButton
        // 
        this.cancelButton.Location = new System.Drawing.Point(213, 308);
        this.cancelButton.Name = "cancelButton";
        this.cancelButton.Size = new System.Drawing.Size(82, 23);
        this.cancelButton.TabIndex = 10;
        this.cancelButton.Text = "Zurück";
        this.cancelButton.UseVisualStyleBackColor = true;
        this.cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
        // 
        // UstvaDlg
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(320, 345);
        this.Controls.Add(this.cancelButton);
        this.Controls.Add(this.opt);
        this.Controls.Add(this.sendButton);
        this.Controls.Add(this.wordButton);
        this.Controls.Add(this.groupBox1);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "UstvaDlg";
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = "UStVA drucken";
        this.Load += new System.EventHandler(this.UstvaDlg_Load);
        this.groupBox1.ResumeLayout(false);
        this.groupBox1.PerformLayout();
        this.opt.ResumeLayout(false);
        this.opt.PerformLayout();
        this.ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.RadioButton quartalRadioButton;
    private System.Windows.Forms.RadioButton monatRadioButton;
    private System.Windows.Forms.CheckBox jahrCheckBox;
    private System.Windows.Forms.Button wordButton;
    private System.Windows.Forms.Button sendButton;
    private System.Windows.Forms.GroupBox opt;
    private System.Windows.Forms.CheckBox beradrdrucken;
    private System.Windows.Forms.CheckBox nachBuchungsdatum;
    private System.Windows.Forms.CheckBox datdrucken;
    private System.Windows.Forms.CheckBox kostennach;
    private System.Windows.Forms.CheckBox checkBox8;
    private System.Windows.Forms.CheckBox checkBox7;
    private System.Windows.Forms.ComboBox buchDat;
    private System.Windows.Forms.Button cancelButton;
}
