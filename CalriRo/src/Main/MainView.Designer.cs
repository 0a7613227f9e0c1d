using BaseForms;

namespace CalriRo.Main;

partial class MainView
{
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        var dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
        var dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
        var dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainView));
        this.skontoBtn = new System.Windows.Forms.Button();
        this.datUp = new System.Windows.Forms.Button();
        this.datDown = new System.Windows.Forms.Button();
        this.eingText = new System.Windows.Forms.TextBox();
        this.eingKto = new System.Windows.Forms.TextBox();
        this.eingGgk = new System.Windows.Forms.TextBox();
        this.eingBlg = new System.Windows.Forms.TextBox();
        this.eingDat = new DatumTextBox(this.components);
        this.menu = new System.Windows.Forms.MenuStrip();
        this.halloToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.stammdatenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
        this.druckenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.suSaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.journalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.grundbuchKasseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.suSaToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
        this.bWAToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripSeparator22 = new System.Windows.Forms.ToolStripSeparator();
        this.oPOSOffenePostenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
        this.serienrechnungToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripSeparator23 = new System.Windows.Forms.ToolStripSeparator();
        this.uStVAToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.zMUnd111ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.zMToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripSeparator25 = new System.Windows.Forms.ToolStripSeparator();
        this.bilanzToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.guVToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.euerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.neuesWJ = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
        this.sichernToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.importToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.cSVDateiToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripSeparator28 = new System.Windows.Forms.ToolStripSeparator();
        this.buchungenAusMandantenbelegToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.bankbelegeMT940EinlesenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.bankbelegeMT940EinlesenToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
        this.bankbelegeMT940BearbeitenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.bankbelegeCSVToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.payPalCSVToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.exportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.cSVToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.dATEVToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.prüfungsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
        this.schließenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.bearbeitenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.buchungKopierenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.buchungÄndernToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.buchungLöschenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripSeparator26 = new System.Windows.Forms.ToolStripSeparator();
        this.suchenFilternToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.ansichtToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.alleAbrechnungenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.nurAktuelleAbrechnungToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
        this.schrifgrößeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripMenuItem();
        this.abrechnungToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.neueAbrechnungToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripSeparator24 = new System.Windows.Forms.ToolStripSeparator();
        this.oeffnenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.loeschenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.festschreibenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripSeparator27 = new System.Windows.Forms.ToolStripSeparator();
        this.zeitreumSetzenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.sonstigesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.taschenrechnerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripSeparator17 = new System.Windows.Forms.ToolStripSeparator();
        this.zahlungsverkehrToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.wiederToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripSeparator18 = new System.Windows.Forms.ToolStripSeparator();
        this.mandantKonsolidierenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripSeparator19 = new System.Windows.Forms.ToolStripSeparator();
        this.vergleichzahlenBerechnenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.adressenAktualisierenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripSeparator20 = new System.Windows.Forms.ToolStripSeparator();
        this.internetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripSeparator21 = new System.Windows.Forms.ToolStripSeparator();
        this.prüfverfahrenBPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.prüfungsCDErstellenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.konsoleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.programmAbbrechenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
        this.registrierenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.updateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.pruefenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.herunterladenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.testToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.hilfeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.ueberToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.reToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.adrToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.fibuToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.buttons = new System.Windows.Forms.ToolStrip();
        this.backButton = new CustomToolStripButton(this.components);
        this.copyButton = new CustomToolStripButton(this.components);
        this.changeButton = new CustomToolStripButton(this.components);
        this.deleteButton = new CustomToolStripButton(this.components);
        this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
        this.journalModeButton = new CustomToolStripButton(this.components);
        this.kontoModeButton = new CustomToolStripButton(this.components);
        this.showAllButton = new CustomToolStripButton(this.components);
        this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
        this.printButton = new CustomToolStripButton(this.components);
        this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
        this.sumListButton = new CustomToolStripButton(this.components);
        this.bwaButton = new CustomToolStripButton(this.components);
        this.einUebButton = new CustomToolStripButton(this.components);
        this.guvButton = new CustomToolStripButton(this.components);
        this.bilanzButton = new CustomToolStripButton(this.components);
        this.JahrAbButton = new CustomToolStripButton(this.components);
        this.anlageVerButton = new CustomToolStripButton(this.components);
        this.toolStripSeparator14 = new System.Windows.Forms.ToolStripSeparator();
        this.rechnerButton = new CustomToolStripButton(this.components);
        this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
        this.helpButton = new CustomToolStripButton(this.components);
        this.toolStripSeparator16 = new System.Windows.Forms.ToolStripSeparator();
        this.buList = new System.Windows.Forms.ComboBox();
        this.ktopl2 = new System.Windows.Forms.Button();
        this.ktopl = new System.Windows.Forms.Button();
        this.eingKst = new System.Windows.Forms.TextBox();
        this.abstimmTextbox = new System.Windows.Forms.TextBox();
        this.abrDatLabel = new System.Windows.Forms.Label();
        this.abrNrLabel = new System.Windows.Forms.Label();
        this.filterTextbox = new System.Windows.Forms.TextBox();
        this.searchLabel = new System.Windows.Forms.Label();
        this.ktoTextLabel = new System.Windows.Forms.Label();
        this.ktoViewModeComboBox = new System.Windows.Forms.ComboBox();
        this.ktoLeftButton = new System.Windows.Forms.Button();
        this.ktoRightButton = new System.Windows.Forms.Button();
        this.umsatzLabel = new System.Windows.Forms.Label();
        this.ggkLabel = new System.Windows.Forms.Label();
        this.blglabel = new System.Windows.Forms.Label();
        this.datLabel = new System.Windows.Forms.Label();
        this.ktoLabel = new System.Windows.Forms.Label();
        this.textLabel = new System.Windows.Forms.Label();
        this.ustTextLabel = new System.Windows.Forms.Label();
        this.abstimmVerbuchtTextBox = new System.Windows.Forms.TextBox();
        this.abstimmResultatTextBox = new System.Windows.Forms.TextBox();
        this.abstimmMinusLabel = new System.Windows.Forms.Label();
        this.abstimmGleichLabel = new System.Windows.Forms.Label();
        this.abstimmSetzenButton = new System.Windows.Forms.Button();
        this.curButton = new System.Windows.Forms.Button();
        this.gridView = new MyDataGridView();
        this.eingSkonto = new GeldTextBox(this.components);
        this.eingUms = new GeldTextBox(this.components);
        this.menu.SuspendLayout();
        this.buttons.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
        this.SuspendLayout();
        // 
        // skontoBtn
        // 
        this.skontoBtn.Anchor = System.Windows.Forms.AnchorStyles.None;
        this.skontoBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
        this.skontoBtn.Location = new System.Drawing.Point(434, 590);
        this.skontoBtn.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.skontoBtn.MinimumSize = new System.Drawing.Size(23, 32);
        this.skontoBtn.Name = "skontoBtn";
        this.skontoBtn.Size = new System.Drawing.Size(23, 32);
        this.skontoBtn.TabIndex = 8;
        this.skontoBtn.Text = "%";
        this.skontoBtn.UseVisualStyleBackColor = true;
        this.skontoBtn.Click += new System.EventHandler(this.SkontoBtn_Click);
        // 
        // datUp
        // 
        this.datUp.Anchor = System.Windows.Forms.AnchorStyles.None;
        this.datUp.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.datUp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        this.datUp.Location = new System.Drawing.Point(911, 588);
        this.datUp.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
        this.datUp.Name = "datUp";
        this.datUp.Size = new System.Drawing.Size(16, 16);
        this.datUp.TabIndex = 12;
        this.datUp.Text = "⯅";
        this.datUp.UseVisualStyleBackColor = true;
        this.datUp.Visible = false;
        this.datUp.Click += new System.EventHandler(this.DatUp_Click);
        // 
        // datDown
        // 
        this.datDown.Anchor = System.Windows.Forms.AnchorStyles.None;
        this.datDown.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.datDown.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        this.datDown.Location = new System.Drawing.Point(911, 605);
        this.datDown.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.datDown.Name = "datDown";
        this.datDown.Size = new System.Drawing.Size(16, 16);
        this.datDown.TabIndex = 13;
        this.datDown.Text = "⯆";
        this.datDown.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
        this.datDown.UseVisualStyleBackColor = true;
        this.datDown.Visible = false;
        this.datDown.Click += new System.EventHandler(this.DatDown_Click);
        // 
        // eingText
        // 
        this.eingText.Anchor = System.Windows.Forms.AnchorStyles.None;
        this.eingText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.eingText.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        this.eingText.Location = new System.Drawing.Point(1139, 590);
        this.eingText.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.eingText.Name = "eingText";
        this.eingText.Size = new System.Drawing.Size(351, 26);
        this.eingText.TabIndex = 20;
        this.eingText.Visible = false;
        this.eingText.Enter += new System.EventHandler(this.EingText_Enter);
        this.eingText.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EingText_KeyDown);
        this.eingText.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.EingText_KeyPress);
        this.eingText.Leave += new System.EventHandler(this.EingText_Leave);
        // 
        // eingKto
        // 
        this.eingKto.Anchor = System.Windows.Forms.AnchorStyles.None;
        this.eingKto.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.eingKto.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        this.eingKto.Location = new System.Drawing.Point(987, 590);
        this.eingKto.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.eingKto.Name = "eingKto";
        this.eingKto.Size = new System.Drawing.Size(108, 26);
        this.eingKto.TabIndex = 19;
        this.eingKto.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        this.eingKto.Visible = false;
        this.eingKto.Enter += new System.EventHandler(this.EingKto_Enter);
        this.eingKto.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EingKto_KeyDown);
        this.eingKto.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.EingKto_KeyPress);
        this.eingKto.Leave += new System.EventHandler(this.EingKto_Leave);
        // 
        // eingGgk
        // 
        this.eingGgk.Anchor = System.Windows.Forms.AnchorStyles.None;
        this.eingGgk.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.eingGgk.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        this.eingGgk.Location = new System.Drawing.Point(534, 590);
        this.eingGgk.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.eingGgk.Name = "eingGgk";
        this.eingGgk.Size = new System.Drawing.Size(81, 26);
        this.eingGgk.TabIndex = 16;
        this.eingGgk.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        this.eingGgk.Visible = false;
        this.eingGgk.Enter += new System.EventHandler(this.EingGgk_Enter);
        this.eingGgk.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EingGgk_KeyDown);
        this.eingGgk.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.EingGgk_KeyPress);
        this.eingGgk.Leave += new System.EventHandler(this.EingGgk_Leave);
        // 
        // eingBlg
        // 
        this.eingBlg.Anchor = System.Windows.Forms.AnchorStyles.None;
        this.eingBlg.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.eingBlg.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        this.eingBlg.Location = new System.Drawing.Point(663, 590);
        this.eingBlg.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.eingBlg.Name = "eingBlg";
        this.eingBlg.Size = new System.Drawing.Size(112, 26);
        this.eingBlg.TabIndex = 17;
        this.eingBlg.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        this.eingBlg.Visible = false;
        this.eingBlg.Enter += new System.EventHandler(this.EingBlg_Enter);
        this.eingBlg.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EingBlg_KeyDown);
        this.eingBlg.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.EingBlg_KeyPress);
        this.eingBlg.Leave += new System.EventHandler(this.EingBlg_Leave);
        // 
        // eingDat
        // 
        this.eingDat.Anchor = System.Windows.Forms.AnchorStyles.None;
        this.eingDat.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.eingDat.DateStyle = DatumTextBox.DateType.Kurz;
        this.eingDat.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        this.eingDat.Location = new System.Drawing.Point(782, 590);
        this.eingDat.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.eingDat.MaxLength = 6;
        this.eingDat.Name = "eingDat";
        this.eingDat.Size = new System.Drawing.Size(123, 26);
        this.eingDat.TabIndex = 18;
        this.eingDat.Text = "01.01";
        this.eingDat.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        this.eingDat.Visible = false;
        this.eingDat.Enter += new System.EventHandler(this.EingDat_Enter);
        this.eingDat.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EingDat_KeyDown);
        this.eingDat.Leave += new System.EventHandler(this.EingDat_Leave);
        // 
        // menu
        // 
        this.menu.BackColor = System.Drawing.Color.Transparent;
        this.menu.Font = new System.Drawing.Font("Segoe UI", 9.75F);
        this.menu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.halloToolStripMenuItem,
            this.bearbeitenToolStripMenuItem,
            this.ansichtToolStripMenuItem,
            this.abrechnungToolStripMenuItem,
            this.sonstigesToolStripMenuItem,
            this.toolStripMenuItem1,
            this.reToolStripMenuItem,
            this.adrToolStripMenuItem,
            this.fibuToolStripMenuItem});
        this.menu.Location = new System.Drawing.Point(12, 12);
        this.menu.Name = "menu";
        this.menu.Padding = new System.Windows.Forms.Padding(7, 2, 0, 2);
        this.menu.Size = new System.Drawing.Size(1556, 25);
        this.menu.TabIndex = 19;
        this.menu.Text = "menu";
        this.menu.Click += new System.EventHandler(this.Menu_Click);
        // 
        // halloToolStripMenuItem
        // 
        this.halloToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.stammdatenToolStripMenuItem,
            this.toolStripMenuItem2,
            this.toolStripSeparator1,
            this.druckenToolStripMenuItem,
            this.neuesWJ,
            this.toolStripSeparator7,
            this.sichernToolStripMenuItem,
            this.importToolStripMenuItem,
            this.exportToolStripMenuItem,
            this.toolStripSeparator8,
            this.schließenToolStripMenuItem});
        this.halloToolStripMenuItem.Name = "halloToolStripMenuItem";
        this.halloToolStripMenuItem.Size = new System.Drawing.Size(72, 21);
        this.halloToolStripMenuItem.Text = "Mandant";
        // 
        // stammdatenToolStripMenuItem
        // 
        this.stammdatenToolStripMenuItem.Name = "stammdatenToolStripMenuItem";
        this.stammdatenToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.M)));
        this.stammdatenToolStripMenuItem.Size = new System.Drawing.Size(276, 22);
        this.stammdatenToolStripMenuItem.Text = "Mandantenstammdaten...";
        this.stammdatenToolStripMenuItem.Click += new System.EventHandler(this.StammdatenToolStripMenuItem_Click);
        // 
        // toolStripMenuItem2
        // 
        this.toolStripMenuItem2.Name = "toolStripMenuItem2";
        this.toolStripMenuItem2.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.K)));
        this.toolStripMenuItem2.Size = new System.Drawing.Size(276, 22);
        this.toolStripMenuItem2.Text = "Kontenstammdaten...";
        this.toolStripMenuItem2.Click += new System.EventHandler(this.ToolStripMenuItem2_Click);
        // 
        // toolStripSeparator1
        // 
        this.toolStripSeparator1.Name = "toolStripSeparator1";
        this.toolStripSeparator1.Size = new System.Drawing.Size(273, 6);
        // 
        // druckenToolStripMenuItem
        // 
        this.druckenToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.suSaToolStripMenuItem,
            this.journalToolStripMenuItem,
            this.grundbuchKasseToolStripMenuItem,
            this.suSaToolStripMenuItem1,
            this.bWAToolStripMenuItem,
            this.toolStripSeparator22,
            this.oPOSOffenePostenToolStripMenuItem,
            this.toolStripMenuItem3,
            this.serienrechnungToolStripMenuItem,
            this.toolStripSeparator23,
            this.uStVAToolStripMenuItem,
            this.zMUnd111ToolStripMenuItem,
            this.toolStripSeparator25,
            this.bilanzToolStripMenuItem,
            this.guVToolStripMenuItem,
            this.euerToolStripMenuItem});
        this.druckenToolStripMenuItem.Name = "druckenToolStripMenuItem";
        this.druckenToolStripMenuItem.Size = new System.Drawing.Size(276, 22);
        this.druckenToolStripMenuItem.Text = "Ausgabe";
        // 
        // suSaToolStripMenuItem
        // 
        this.suSaToolStripMenuItem.Name = "suSaToolStripMenuItem";
        this.suSaToolStripMenuItem.Size = new System.Drawing.Size(205, 22);
        this.suSaToolStripMenuItem.Text = "Konten...";
        this.suSaToolStripMenuItem.Click += new System.EventHandler(this.SuSaToolStripMenuItem_Click);
        // 
        // journalToolStripMenuItem
        // 
        this.journalToolStripMenuItem.Name = "journalToolStripMenuItem";
        this.journalToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.J)));
        this.journalToolStripMenuItem.Size = new System.Drawing.Size(205, 22);
        this.journalToolStripMenuItem.Text = "Journal...";
        this.journalToolStripMenuItem.Click += new System.EventHandler(this.JournalToolStripMenuItem_Click);
        // 
        // grundbuchKasseToolStripMenuItem
        // 
        this.grundbuchKasseToolStripMenuItem.Name = "grundbuchKasseToolStripMenuItem";
        this.grundbuchKasseToolStripMenuItem.Size = new System.Drawing.Size(205, 22);
        this.grundbuchKasseToolStripMenuItem.Text = "Grundbuch / Kasse";
        this.grundbuchKasseToolStripMenuItem.Click += new System.EventHandler(this.GrundbuchKasseToolStripMenuItem_Click);
        // 
        // suSaToolStripMenuItem1
        // 
        this.suSaToolStripMenuItem1.Name = "suSaToolStripMenuItem1";
        this.suSaToolStripMenuItem1.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
        this.suSaToolStripMenuItem1.Size = new System.Drawing.Size(205, 22);
        this.suSaToolStripMenuItem1.Text = "SuSa";
        this.suSaToolStripMenuItem1.Click += new System.EventHandler(this.SuSaToolStripMenuItem1_Click);
        // 
        // bWAToolStripMenuItem
        // 
        this.bWAToolStripMenuItem.Name = "bWAToolStripMenuItem";
        this.bWAToolStripMenuItem.Size = new System.Drawing.Size(205, 22);
        this.bWAToolStripMenuItem.Text = "BWA...";
        this.bWAToolStripMenuItem.Click += new System.EventHandler(this.BWAToolStripMenuItem_Click);
        // 
        // toolStripSeparator22
        // 
        this.toolStripSeparator22.Name = "toolStripSeparator22";
        this.toolStripSeparator22.Size = new System.Drawing.Size(202, 6);
        // 
        // oPOSOffenePostenToolStripMenuItem
        // 
        this.oPOSOffenePostenToolStripMenuItem.Name = "oPOSOffenePostenToolStripMenuItem";
        this.oPOSOffenePostenToolStripMenuItem.Size = new System.Drawing.Size(205, 22);
        this.oPOSOffenePostenToolStripMenuItem.Text = "OPOS - Offene Posten";
        this.oPOSOffenePostenToolStripMenuItem.Click += new System.EventHandler(this.OPOSOffenePostenToolStripMenuItem_Click);
        // 
        // toolStripMenuItem3
        // 
        this.toolStripMenuItem3.Name = "toolStripMenuItem3";
        this.toolStripMenuItem3.Size = new System.Drawing.Size(205, 22);
        this.toolStripMenuItem3.Text = "Mahnungen";
        this.toolStripMenuItem3.Click += new System.EventHandler(this.ToolStripMenuItem3_Click);
        // 
        // serienrechnungToolStripMenuItem
        // 
        this.serienrechnungToolStripMenuItem.Name = "serienrechnungToolStripMenuItem";
        this.serienrechnungToolStripMenuItem.Size = new System.Drawing.Size(205, 22);
        this.serienrechnungToolStripMenuItem.Text = "Serienbrief";
        this.serienrechnungToolStripMenuItem.Click += new System.EventHandler(this.SerienrechnungToolStripMenuItem_Click);
        // 
        // toolStripSeparator23
        // 
        this.toolStripSeparator23.Name = "toolStripSeparator23";
        this.toolStripSeparator23.Size = new System.Drawing.Size(202, 6);
        // 
        // uStVAToolStripMenuItem
        // 
        this.uStVAToolStripMenuItem.Name = "uStVAToolStripMenuItem";
        this.uStVAToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.U)));
        this.uStVAToolStripMenuItem.Size = new System.Drawing.Size(205, 22);
        this.uStVAToolStripMenuItem.Text = "UStVA...";
        this.uStVAToolStripMenuItem.Click += new System.EventHandler(this.UStVAToolStripMenuItem_Click);
        // 
        // zMUnd111ToolStripMenuItem
        // 
        this.zMUnd111ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.zMToolStripMenuItem});
        this.zMUnd111ToolStripMenuItem.Name = "zMUnd111ToolStripMenuItem";
        this.zMUnd111ToolStripMenuItem.Size = new System.Drawing.Size(205, 22);
        this.zMUnd111ToolStripMenuItem.Text = "ZM und 1/11";
        // 
        // zMToolStripMenuItem
        // 
        this.zMToolStripMenuItem.Name = "zMToolStripMenuItem";
        this.zMToolStripMenuItem.Size = new System.Drawing.Size(95, 22);
        this.zMToolStripMenuItem.Text = "ZM";
        this.zMToolStripMenuItem.Click += new System.EventHandler(this.ZMToolStripMenuItem_Click);
        // 
        // toolStripSeparator25
        // 
        this.toolStripSeparator25.Name = "toolStripSeparator25";
        this.toolStripSeparator25.Size = new System.Drawing.Size(202, 6);
        // 
        // bilanzToolStripMenuItem
        // 
        this.bilanzToolStripMenuItem.Name = "bilanzToolStripMenuItem";
        this.bilanzToolStripMenuItem.Size = new System.Drawing.Size(205, 22);
        this.bilanzToolStripMenuItem.Text = "Bilanz...";
        this.bilanzToolStripMenuItem.Click += new System.EventHandler(this.BilanzToolStripMenuItem_Click);
        // 
        // guVToolStripMenuItem
        // 
        this.guVToolStripMenuItem.Name = "guVToolStripMenuItem";
        this.guVToolStripMenuItem.Size = new System.Drawing.Size(205, 22);
        this.guVToolStripMenuItem.Text = "GuV...";
        this.guVToolStripMenuItem.Click += new System.EventHandler(this.GuVToolStripMenuItem_Click);
        // 
        // euerToolStripMenuItem
        // 
        this.euerToolStripMenuItem.Name = "euerToolStripMenuItem";
        this.euerToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.R)));
        this.euerToolStripMenuItem.Size = new System.Drawing.Size(205, 22);
        this.euerToolStripMenuItem.Text = "EÜR";
        this.euerToolStripMenuItem.Click += new System.EventHandler(this.EuerToolStripMenuItem_Click);
        // 
        // neuesWJ
        // 
        this.neuesWJ.Name = "neuesWJ";
        this.neuesWJ.Size = new System.Drawing.Size(276, 22);
        this.neuesWJ.Text = "Neues WJ...";
        this.neuesWJ.Click += new System.EventHandler(this.NeuesWJ_Click);
        // 
        // toolStripSeparator7
        // 
        this.toolStripSeparator7.Name = "toolStripSeparator7";
        this.toolStripSeparator7.Size = new System.Drawing.Size(273, 6);
        // 
        // sichernToolStripMenuItem
        // 
        this.sichernToolStripMenuItem.Name = "sichernToolStripMenuItem";
        this.sichernToolStripMenuItem.Size = new System.Drawing.Size(276, 22);
        this.sichernToolStripMenuItem.Text = "Mandant sichern...";
        this.sichernToolStripMenuItem.Click += new System.EventHandler(this.SichernToolStripMenuItem_Click);
        // 
        // importToolStripMenuItem
        // 
        this.importToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cSVDateiToolStripMenuItem,
            this.toolStripSeparator28,
            this.buchungenAusMandantenbelegToolStripMenuItem,
            this.bankbelegeMT940EinlesenToolStripMenuItem,
            this.bankbelegeCSVToolStripMenuItem,
            this.payPalCSVToolStripMenuItem});
        this.importToolStripMenuItem.Name = "importToolStripMenuItem";
        this.importToolStripMenuItem.Size = new System.Drawing.Size(276, 22);
        this.importToolStripMenuItem.Text = "Import";
        // 
        // cSVDateiToolStripMenuItem
        // 
        this.cSVDateiToolStripMenuItem.Name = "cSVDateiToolStripMenuItem";
        this.cSVDateiToolStripMenuItem.Size = new System.Drawing.Size(262, 22);
        this.cSVDateiToolStripMenuItem.Text = "CSV-Datei";
        this.cSVDateiToolStripMenuItem.Click += new System.EventHandler(this.CSVDateiToolStripMenuItem_Click);
        // 
        // toolStripSeparator28
        // 
        this.toolStripSeparator28.Name = "toolStripSeparator28";
        this.toolStripSeparator28.Size = new System.Drawing.Size(259, 6);
        // 
        // buchungenAusMandantenbelegToolStripMenuItem
        // 
        this.buchungenAusMandantenbelegToolStripMenuItem.Name = "buchungenAusMandantenbelegToolStripMenuItem";
        this.buchungenAusMandantenbelegToolStripMenuItem.Size = new System.Drawing.Size(262, 22);
        this.buchungenAusMandantenbelegToolStripMenuItem.Text = "Buchungen aus Mandantendatei";
        this.buchungenAusMandantenbelegToolStripMenuItem.Click += new System.EventHandler(this.BuchungenAusMandantenbelegToolStripMenuItem_Click);
        // 
        // bankbelegeMT940EinlesenToolStripMenuItem
        // 
        this.bankbelegeMT940EinlesenToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.bankbelegeMT940EinlesenToolStripMenuItem1,
            this.bankbelegeMT940BearbeitenToolStripMenuItem});
        this.bankbelegeMT940EinlesenToolStripMenuItem.Name = "bankbelegeMT940EinlesenToolStripMenuItem";
        this.bankbelegeMT940EinlesenToolStripMenuItem.Size = new System.Drawing.Size(262, 22);
        this.bankbelegeMT940EinlesenToolStripMenuItem.Text = "Bankbelege (MT940)";
        // 
        // bankbelegeMT940EinlesenToolStripMenuItem1
        // 
        this.bankbelegeMT940EinlesenToolStripMenuItem1.Name = "bankbelegeMT940EinlesenToolStripMenuItem1";
        this.bankbelegeMT940EinlesenToolStripMenuItem1.Size = new System.Drawing.Size(246, 22);
        this.bankbelegeMT940EinlesenToolStripMenuItem1.Text = "Bankbelege (MT940) einlesen";
        this.bankbelegeMT940EinlesenToolStripMenuItem1.Click += new System.EventHandler(this.BankbelegeMT940EinlesenToolStripMenuItem1_Click);
        // 
        // bankbelegeMT940BearbeitenToolStripMenuItem
        // 
        this.bankbelegeMT940BearbeitenToolStripMenuItem.Name = "bankbelegeMT940BearbeitenToolStripMenuItem";
        this.bankbelegeMT940BearbeitenToolStripMenuItem.Size = new System.Drawing.Size(246, 22);
        this.bankbelegeMT940BearbeitenToolStripMenuItem.Text = "Bankbelege  bearbeiten";
        this.bankbelegeMT940BearbeitenToolStripMenuItem.Click += new System.EventHandler(this.BankbelegeMT940BearbeitenToolStripMenuItem_Click);
        // 
        // bankbelegeCSVToolStripMenuItem
        // 
        this.bankbelegeCSVToolStripMenuItem.Name = "bankbelegeCSVToolStripMenuItem";
        this.bankbelegeCSVToolStripMenuItem.Size = new System.Drawing.Size(262, 22);
        this.bankbelegeCSVToolStripMenuItem.Text = "Bankbelege (CSV)";
        this.bankbelegeCSVToolStripMenuItem.Click += new System.EventHandler(this.BankbelegeCSVToolStripMenuItem_Click);
        // 
        // payPalCSVToolStripMenuItem
        // 
        this.payPalCSVToolStripMenuItem.Name = "payPalCSVToolStripMenuItem";
        this.payPalCSVToolStripMenuItem.Size = new System.Drawing.Size(262, 22);
        this.payPalCSVToolStripMenuItem.Text = "PayPal (CSV)";
        this.payPalCSVToolStripMenuItem.Click += new System.EventHandler(this.PayPalCSVToolStripMenuItem_Click);
        // 
        // exportToolStripMenuItem
        // 
        this.exportToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cSVToolStripMenuItem,
            this.dATEVToolStripMenuItem,
            this.prüfungsToolStripMenuItem});
        this.exportToolStripMenuItem.Name = "exportToolStripMenuItem";
        this.exportToolStripMenuItem.Size = new System.Drawing.Size(276, 22);
        this.exportToolStripMenuItem.Text = "Export";
        // 
        // cSVToolStripMenuItem
        // 
        this.cSVToolStripMenuItem.Name = "cSVToolStripMenuItem";
        this.cSVToolStripMenuItem.Size = new System.Drawing.Size(144, 22);
        this.cSVToolStripMenuItem.Text = "CSV";
        this.cSVToolStripMenuItem.Click += new System.EventHandler(this.CSVToolStripMenuItem_Click);
        // 
        // dATEVToolStripMenuItem
        // 
        this.dATEVToolStripMenuItem.Name = "dATEVToolStripMenuItem";
        this.dATEVToolStripMenuItem.Size = new System.Drawing.Size(144, 22);
        this.dATEVToolStripMenuItem.Text = "DATEV";
        this.dATEVToolStripMenuItem.Click += new System.EventHandler(this.DATEVToolStripMenuItem_Click);
        // 
        // prüfungsToolStripMenuItem
        // 
        this.prüfungsToolStripMenuItem.Name = "prüfungsToolStripMenuItem";
        this.prüfungsToolStripMenuItem.Size = new System.Drawing.Size(144, 22);
        this.prüfungsToolStripMenuItem.Text = "GDPdU (BP)";
        this.prüfungsToolStripMenuItem.Click += new System.EventHandler(this.PrüfungsToolStripMenuItem_Click);
        // 
        // toolStripSeparator8
        // 
        this.toolStripSeparator8.Name = "toolStripSeparator8";
        this.toolStripSeparator8.Size = new System.Drawing.Size(273, 6);
        // 
        // schließenToolStripMenuItem
        // 
        this.schließenToolStripMenuItem.Name = "schließenToolStripMenuItem";
        this.schließenToolStripMenuItem.Size = new System.Drawing.Size(276, 22);
        this.schließenToolStripMenuItem.Text = "Schließen...";
        this.schließenToolStripMenuItem.Click += new System.EventHandler(this.SchließenToolStripMenuItem_Click);
        // 
        // bearbeitenToolStripMenuItem
        // 
        this.bearbeitenToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.buchungKopierenToolStripMenuItem,
            this.buchungÄndernToolStripMenuItem,
            this.buchungLöschenToolStripMenuItem,
            this.toolStripSeparator26,
            this.suchenFilternToolStripMenuItem});
        this.bearbeitenToolStripMenuItem.Name = "bearbeitenToolStripMenuItem";
        this.bearbeitenToolStripMenuItem.Size = new System.Drawing.Size(82, 21);
        this.bearbeitenToolStripMenuItem.Text = "Bearbeiten";
        // 
        // buchungKopierenToolStripMenuItem
        // 
        this.buchungKopierenToolStripMenuItem.Name = "buchungKopierenToolStripMenuItem";
        this.buchungKopierenToolStripMenuItem.Size = new System.Drawing.Size(204, 22);
        this.buchungKopierenToolStripMenuItem.Text = "Buchung kopieren";
        this.buchungKopierenToolStripMenuItem.Click += new System.EventHandler(this.CopyButton_Click);
        // 
        // buchungÄndernToolStripMenuItem
        // 
        this.buchungÄndernToolStripMenuItem.Name = "buchungÄndernToolStripMenuItem";
        this.buchungÄndernToolStripMenuItem.Size = new System.Drawing.Size(204, 22);
        this.buchungÄndernToolStripMenuItem.Text = "Buchung ändern";
        this.buchungÄndernToolStripMenuItem.Click += new System.EventHandler(this.ChangeButton_Click);
        // 
        // buchungLöschenToolStripMenuItem
        // 
        this.buchungLöschenToolStripMenuItem.Name = "buchungLöschenToolStripMenuItem";
        this.buchungLöschenToolStripMenuItem.Size = new System.Drawing.Size(204, 22);
        this.buchungLöschenToolStripMenuItem.Text = "Buchung löschen";
        this.buchungLöschenToolStripMenuItem.Click += new System.EventHandler(this.DeleteButton_Click);
        // 
        // toolStripSeparator26
        // 
        this.toolStripSeparator26.Name = "toolStripSeparator26";
        this.toolStripSeparator26.Size = new System.Drawing.Size(201, 6);
        // 
        // suchenFilternToolStripMenuItem
        // 
        this.suchenFilternToolStripMenuItem.Name = "suchenFilternToolStripMenuItem";
        this.suchenFilternToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F)));
        this.suchenFilternToolStripMenuItem.Size = new System.Drawing.Size(204, 22);
        this.suchenFilternToolStripMenuItem.Text = "Suchen/Filtern";
        this.suchenFilternToolStripMenuItem.Click += new System.EventHandler(this.SuchenFilternToolStripMenuItem_Click);
        // 
        // ansichtToolStripMenuItem
        // 
        this.ansichtToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.alleAbrechnungenToolStripMenuItem,
            this.nurAktuelleAbrechnungToolStripMenuItem,
            this.toolStripSeparator2,
            this.schrifgrößeToolStripMenuItem});
        this.ansichtToolStripMenuItem.Name = "ansichtToolStripMenuItem";
        this.ansichtToolStripMenuItem.Size = new System.Drawing.Size(61, 21);
        this.ansichtToolStripMenuItem.Text = "Ansicht";
        // 
        // alleAbrechnungenToolStripMenuItem
        // 
        this.alleAbrechnungenToolStripMenuItem.CheckOnClick = true;
        this.alleAbrechnungenToolStripMenuItem.Name = "alleAbrechnungenToolStripMenuItem";
        this.alleAbrechnungenToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
        this.alleAbrechnungenToolStripMenuItem.Text = "Alle Abrechnungen";
        this.alleAbrechnungenToolStripMenuItem.Click += new System.EventHandler(this.AlleAbrechnungenToolStripMenuItem_Click);
        // 
        // nurAktuelleAbrechnungToolStripMenuItem
        // 
        this.nurAktuelleAbrechnungToolStripMenuItem.CheckOnClick = true;
        this.nurAktuelleAbrechnungToolStripMenuItem.Name = "nurAktuelleAbrechnungToolStripMenuItem";
        this.nurAktuelleAbrechnungToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
        this.nurAktuelleAbrechnungToolStripMenuItem.Text = "Nur aktuelle Abrechnung";
        this.nurAktuelleAbrechnungToolStripMenuItem.Click += new System.EventHandler(this.NurAktuelleAbrechnungToolStripMenuItem_Click);
        // 
        // toolStripSeparator2
        // 
        this.toolStripSeparator2.Name = "toolStripSeparator2";
        this.toolStripSeparator2.Size = new System.Drawing.Size(217, 6);
        // 
        // schrifgrößeToolStripMenuItem
        // 
        this.schrifgrößeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem5,
            this.toolStripMenuItem9,
            this.toolStripMenuItem6,
            this.toolStripMenuItem7,
            this.toolStripMenuItem8});
        this.schrifgrößeToolStripMenuItem.Name = "schrifgrößeToolStripMenuItem";
        this.schrifgrößeToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
        this.schrifgrößeToolStripMenuItem.Text = "Schrifgröße";
        // 
        // toolStripMenuItem5
        // 
        this.toolStripMenuItem5.Name = "toolStripMenuItem5";
        this.toolStripMenuItem5.Size = new System.Drawing.Size(107, 22);
        this.toolStripMenuItem5.Text = "9,75";
        this.toolStripMenuItem5.Click += new System.EventHandler(this.SetFontSizeMenuItem_Click);
        // 
        // toolStripMenuItem9
        // 
        this.toolStripMenuItem9.Name = "toolStripMenuItem9";
        this.toolStripMenuItem9.Size = new System.Drawing.Size(107, 22);
        this.toolStripMenuItem9.Text = "11,25";
        this.toolStripMenuItem9.Click += new System.EventHandler(this.SetFontSizeMenuItem_Click);
        // 
        // toolStripMenuItem6
        // 
        this.toolStripMenuItem6.Name = "toolStripMenuItem6";
        this.toolStripMenuItem6.Size = new System.Drawing.Size(107, 22);
        this.toolStripMenuItem6.Text = "12";
        this.toolStripMenuItem6.Click += new System.EventHandler(this.SetFontSizeMenuItem_Click);
        // 
        // toolStripMenuItem7
        // 
        this.toolStripMenuItem7.Name = "toolStripMenuItem7";
        this.toolStripMenuItem7.Size = new System.Drawing.Size(107, 22);
        this.toolStripMenuItem7.Text = "14";
        this.toolStripMenuItem7.Click += new System.EventHandler(this.SetFontSizeMenuItem_Click);
        // 
        // toolStripMenuItem8
        // 
        this.toolStripMenuItem8.Name = "toolStripMenuItem8";
        this.toolStripMenuItem8.Size = new System.Drawing.Size(107, 22);
        this.toolStripMenuItem8.Text = "16";
        this.toolStripMenuItem8.Click += new System.EventHandler(this.SetFontSizeMenuItem_Click);
        // 
        // abrechnungToolStripMenuItem
        // 
        this.abrechnungToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.neueAbrechnungToolStripMenuItem,
            this.toolStripSeparator24,
            this.oeffnenToolStripMenuItem,
            this.loeschenToolStripMenuItem,
            this.festschreibenToolStripMenuItem,
            this.toolStripSeparator27,
            this.zeitreumSetzenToolStripMenuItem});
        this.abrechnungToolStripMenuItem.Name = "abrechnungToolStripMenuItem";
        this.abrechnungToolStripMenuItem.Size = new System.Drawing.Size(90, 21);
        this.abrechnungToolStripMenuItem.Text = "Abrechnung";
        // 
        // neueAbrechnungToolStripMenuItem
        // 
        this.neueAbrechnungToolStripMenuItem.Name = "neueAbrechnungToolStripMenuItem";
        this.neueAbrechnungToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
        this.neueAbrechnungToolStripMenuItem.Text = "Neue Abrechnung";
        this.neueAbrechnungToolStripMenuItem.Click += new System.EventHandler(this.NeueAbrechnungToolStripMenuItem_Click);
        // 
        // toolStripSeparator24
        // 
        this.toolStripSeparator24.Name = "toolStripSeparator24";
        this.toolStripSeparator24.Size = new System.Drawing.Size(178, 6);
        // 
        // oeffnenToolStripMenuItem
        // 
        this.oeffnenToolStripMenuItem.Name = "oeffnenToolStripMenuItem";
        this.oeffnenToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
        this.oeffnenToolStripMenuItem.Text = "Öffnen...";
        this.oeffnenToolStripMenuItem.Click += new System.EventHandler(this.OeffnenToolStripMenuItem_Click);
        // 
        // loeschenToolStripMenuItem
        // 
        this.loeschenToolStripMenuItem.Name = "loeschenToolStripMenuItem";
        this.loeschenToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
        this.loeschenToolStripMenuItem.Text = "Löschen";
        this.loeschenToolStripMenuItem.Click += new System.EventHandler(this.LoeschenToolStripMenuItem_Click);
        // 
        // festschreibenToolStripMenuItem
        // 
        this.festschreibenToolStripMenuItem.Name = "festschreibenToolStripMenuItem";
        this.festschreibenToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
        this.festschreibenToolStripMenuItem.Text = "Festschreiben";
        this.festschreibenToolStripMenuItem.Click += new System.EventHandler(this.FestschreibenToolStripMenuItem_Click);
        // 
        // toolStripSeparator27
        // 
        this.toolStripSeparator27.Name = "toolStripSeparator27";
        this.toolStripSeparator27.Size = new System.Drawing.Size(178, 6);
        // 
        // zeitreumSetzenToolStripMenuItem
        // 
        this.zeitreumSetzenToolStripMenuItem.Name = "zeitreumSetzenToolStripMenuItem";
        this.zeitreumSetzenToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
        this.zeitreumSetzenToolStripMenuItem.Text = "Zeitraum setzen";
        this.zeitreumSetzenToolStripMenuItem.Click += new System.EventHandler(this.ZeitreumSetzenToolStripMenuItem_Click);
        // 
        // sonstigesToolStripMenuItem
        // 
        this.sonstigesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.taschenrechnerToolStripMenuItem,
            this.toolStripSeparator17,
            this.zahlungsverkehrToolStripMenuItem,
            this.wiederToolStripMenuItem,
            this.toolStripSeparator18,
            this.mandantKonsolidierenToolStripMenuItem,
            this.toolStripSeparator19,
            this.vergleichzahlenBerechnenToolStripMenuItem,
            this.adressenAktualisierenToolStripMenuItem,
            this.toolStripSeparator20,
            this.internetToolStripMenuItem,
            this.toolStripSeparator21,
            this.prüfverfahrenBPToolStripMenuItem,
            this.prüfungsCDErstellenToolStripMenuItem,
            this.konsoleToolStripMenuItem,
            this.programmAbbrechenToolStripMenuItem});
        this.sonstigesToolStripMenuItem.Name = "sonstigesToolStripMenuItem";
        this.sonstigesToolStripMenuItem.Size = new System.Drawing.Size(76, 21);
        this.sonstigesToolStripMenuItem.Text = "Sonstiges";
        // 
        // taschenrechnerToolStripMenuItem
        // 
        this.taschenrechnerToolStripMenuItem.Name = "taschenrechnerToolStripMenuItem";
        this.taschenrechnerToolStripMenuItem.Size = new System.Drawing.Size(248, 22);
        this.taschenrechnerToolStripMenuItem.Text = "Taschenrechner...";
        this.taschenrechnerToolStripMenuItem.Click += new System.EventHandler(this.TaschenrechnerToolStripMenuItem_Click);
        // 
        // toolStripSeparator17
        // 
        this.toolStripSeparator17.Name = "toolStripSeparator17";
        this.toolStripSeparator17.Size = new System.Drawing.Size(245, 6);
        // 
        // zahlungsverkehrToolStripMenuItem
        // 
        this.zahlungsverkehrToolStripMenuItem.Enabled = false;
        this.zahlungsverkehrToolStripMenuItem.Name = "zahlungsverkehrToolStripMenuItem";
        this.zahlungsverkehrToolStripMenuItem.Size = new System.Drawing.Size(248, 22);
        this.zahlungsverkehrToolStripMenuItem.Text = "Zahlungsverkehr...";
        this.zahlungsverkehrToolStripMenuItem.Visible = false;
        // 
        // wiederToolStripMenuItem
        // 
        this.wiederToolStripMenuItem.Name = "wiederToolStripMenuItem";
        this.wiederToolStripMenuItem.Size = new System.Drawing.Size(248, 22);
        this.wiederToolStripMenuItem.Text = "Wiederk. Buchungen einfügen";
        this.wiederToolStripMenuItem.Click += new System.EventHandler(this.WiederToolStripMenuItem_Click);
        // 
        // toolStripSeparator18
        // 
        this.toolStripSeparator18.Name = "toolStripSeparator18";
        this.toolStripSeparator18.Size = new System.Drawing.Size(245, 6);
        this.toolStripSeparator18.Visible = false;
        // 
        // mandantKonsolidierenToolStripMenuItem
        // 
        this.mandantKonsolidierenToolStripMenuItem.Enabled = false;
        this.mandantKonsolidierenToolStripMenuItem.Name = "mandantKonsolidierenToolStripMenuItem";
        this.mandantKonsolidierenToolStripMenuItem.Size = new System.Drawing.Size(248, 22);
        this.mandantKonsolidierenToolStripMenuItem.Text = "Mandant konsolidieren...";
        this.mandantKonsolidierenToolStripMenuItem.Visible = false;
        // 
        // toolStripSeparator19
        // 
        this.toolStripSeparator19.Name = "toolStripSeparator19";
        this.toolStripSeparator19.Size = new System.Drawing.Size(245, 6);
        this.toolStripSeparator19.Visible = false;
        // 
        // vergleichzahlenBerechnenToolStripMenuItem
        // 
        this.vergleichzahlenBerechnenToolStripMenuItem.Enabled = false;
        this.vergleichzahlenBerechnenToolStripMenuItem.Name = "vergleichzahlenBerechnenToolStripMenuItem";
        this.vergleichzahlenBerechnenToolStripMenuItem.Size = new System.Drawing.Size(248, 22);
        this.vergleichzahlenBerechnenToolStripMenuItem.Text = "Vergleichzahlen berechnen";
        this.vergleichzahlenBerechnenToolStripMenuItem.Visible = false;
        // 
        // adressenAktualisierenToolStripMenuItem
        // 
        this.adressenAktualisierenToolStripMenuItem.Enabled = false;
        this.adressenAktualisierenToolStripMenuItem.Name = "adressenAktualisierenToolStripMenuItem";
        this.adressenAktualisierenToolStripMenuItem.Size = new System.Drawing.Size(248, 22);
        this.adressenAktualisierenToolStripMenuItem.Text = "Adressen aktualisieren";
        this.adressenAktualisierenToolStripMenuItem.Visible = false;
        // 
        // toolStripSeparator20
        // 
        this.toolStripSeparator20.Name = "toolStripSeparator20";
        this.toolStripSeparator20.Size = new System.Drawing.Size(245, 6);
        this.toolStripSeparator20.Visible = false;
        // 
        // internetToolStripMenuItem
        // 
        this.internetToolStripMenuItem.Enabled = false;
        this.internetToolStripMenuItem.Name = "internetToolStripMenuItem";
        this.internetToolStripMenuItem.Size = new System.Drawing.Size(248, 22);
        this.internetToolStripMenuItem.Text = "Internet-Update...";
        this.internetToolStripMenuItem.Visible = false;
        // 
        // toolStripSeparator21
        // 
        this.toolStripSeparator21.Name = "toolStripSeparator21";
        this.toolStripSeparator21.Size = new System.Drawing.Size(245, 6);
        this.toolStripSeparator21.Visible = false;
        // 
        // prüfverfahrenBPToolStripMenuItem
        // 
        this.prüfverfahrenBPToolStripMenuItem.Enabled = false;
        this.prüfverfahrenBPToolStripMenuItem.Name = "prüfverfahrenBPToolStripMenuItem";
        this.prüfverfahrenBPToolStripMenuItem.Size = new System.Drawing.Size(248, 22);
        this.prüfverfahrenBPToolStripMenuItem.Text = "Prüfverfahren (BP)";
        this.prüfverfahrenBPToolStripMenuItem.Visible = false;
        // 
        // prüfungsCDErstellenToolStripMenuItem
        // 
        this.prüfungsCDErstellenToolStripMenuItem.Enabled = false;
        this.prüfungsCDErstellenToolStripMenuItem.Name = "prüfungsCDErstellenToolStripMenuItem";
        this.prüfungsCDErstellenToolStripMenuItem.Size = new System.Drawing.Size(248, 22);
        this.prüfungsCDErstellenToolStripMenuItem.Text = "Prüfungs-CD erstellen";
        this.prüfungsCDErstellenToolStripMenuItem.Visible = false;
        // 
        // konsoleToolStripMenuItem
        // 
        this.konsoleToolStripMenuItem.Name = "konsoleToolStripMenuItem";
        this.konsoleToolStripMenuItem.Size = new System.Drawing.Size(248, 22);
        this.konsoleToolStripMenuItem.Text = "Konsole...";
        this.konsoleToolStripMenuItem.Click += new System.EventHandler(this.KonsoleToolStripMenuItem_Click);
        // 
        // programmAbbrechenToolStripMenuItem
        // 
        this.programmAbbrechenToolStripMenuItem.Enabled = false;
        this.programmAbbrechenToolStripMenuItem.Name = "programmAbbrechenToolStripMenuItem";
        this.programmAbbrechenToolStripMenuItem.Size = new System.Drawing.Size(248, 22);
        this.programmAbbrechenToolStripMenuItem.Text = "Programm abbrechen...";
        this.programmAbbrechenToolStripMenuItem.Visible = false;
        this.programmAbbrechenToolStripMenuItem.Click += new System.EventHandler(this.ProgrammAbbrechenToolStripMenuItem_Click);
        // 
        // toolStripMenuItem1
        // 
        this.toolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.registrierenToolStripMenuItem,
            this.updateToolStripMenuItem,
            this.testToolStripMenuItem,
            this.hilfeToolStripMenuItem,
            this.ueberToolStripMenuItem});
        this.toolStripMenuItem1.Name = "toolStripMenuItem1";
        this.toolStripMenuItem1.Size = new System.Drawing.Size(46, 21);
        this.toolStripMenuItem1.Text = "Hilfe";
        // 
        // registrierenToolStripMenuItem
        // 
        this.registrierenToolStripMenuItem.Name = "registrierenToolStripMenuItem";
        this.registrierenToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
        this.registrierenToolStripMenuItem.Text = "Registrieren";
        this.registrierenToolStripMenuItem.Click += new System.EventHandler(this.RegistrierenToolStripMenuItem_Click);
        // 
        // updateToolStripMenuItem
        // 
        this.updateToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.pruefenToolStripMenuItem,
            this.herunterladenToolStripMenuItem});
        this.updateToolStripMenuItem.Name = "updateToolStripMenuItem";
        this.updateToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
        this.updateToolStripMenuItem.Text = "Update";
        // 
        // pruefenToolStripMenuItem
        // 
        this.pruefenToolStripMenuItem.Name = "pruefenToolStripMenuItem";
        this.pruefenToolStripMenuItem.Size = new System.Drawing.Size(159, 22);
        this.pruefenToolStripMenuItem.Text = "Prüfen";
        this.pruefenToolStripMenuItem.Click += new System.EventHandler(this.PruefenToolStripMenuItem_Click);
        // 
        // herunterladenToolStripMenuItem
        // 
        this.herunterladenToolStripMenuItem.Name = "herunterladenToolStripMenuItem";
        this.herunterladenToolStripMenuItem.Size = new System.Drawing.Size(159, 22);
        this.herunterladenToolStripMenuItem.Text = "Herunterladen";
        this.herunterladenToolStripMenuItem.Click += new System.EventHandler(this.HerunterladenToolStripMenuItem_Click);
        // 
        // testToolStripMenuItem
        // 
        this.testToolStripMenuItem.Name = "testToolStripMenuItem";
        this.testToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F5;
        this.testToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
        this.testToolStripMenuItem.Text = "Debug";
        this.testToolStripMenuItem.Click += new System.EventHandler(this.TestToolStripMenuItem_Click);
        // 
        // hilfeToolStripMenuItem
        // 
        this.hilfeToolStripMenuItem.Name = "hilfeToolStripMenuItem";
        this.hilfeToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
        this.hilfeToolStripMenuItem.Text = "Hilfe";
        this.hilfeToolStripMenuItem.Click += new System.EventHandler(this.HilfeToolStripMenuItem_Click);
        // 
        // ueberToolStripMenuItem
        // 
        this.ueberToolStripMenuItem.Name = "ueberToolStripMenuItem";
        this.ueberToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
        this.ueberToolStripMenuItem.Text = "Über";
        this.ueberToolStripMenuItem.Click += new System.EventHandler(this.UeberToolStripMenuItem_Click);
        // 
        // reToolStripMenuItem
        // 
        this.reToolStripMenuItem.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
        this.reToolStripMenuItem.Name = "reToolStripMenuItem";
        this.reToolStripMenuItem.Size = new System.Drawing.Size(35, 21);
        this.reToolStripMenuItem.Text = "Re";
        this.reToolStripMenuItem.Click += new System.EventHandler(this.ReToolStripMenuItem_Click);
        // 
        // adrToolStripMenuItem
        // 
        this.adrToolStripMenuItem.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
        this.adrToolStripMenuItem.Name = "adrToolStripMenuItem";
        this.adrToolStripMenuItem.Size = new System.Drawing.Size(41, 21);
        this.adrToolStripMenuItem.Text = "Adr";
        this.adrToolStripMenuItem.Click += new System.EventHandler(this.AdrToolStripMenuItem_Click);
        // 
        // fibuToolStripMenuItem
        // 
        this.fibuToolStripMenuItem.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
        this.fibuToolStripMenuItem.Enabled = false;
        this.fibuToolStripMenuItem.Name = "fibuToolStripMenuItem";
        this.fibuToolStripMenuItem.Size = new System.Drawing.Size(44, 21);
        this.fibuToolStripMenuItem.Text = "Fibu";
        // 
        // buttons
        // 
        this.buttons.AutoSize = false;
        this.buttons.BackColor = System.Drawing.Color.Transparent;
        this.buttons.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
        this.buttons.GripMargin = new System.Windows.Forms.Padding(0);
        this.buttons.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
        this.buttons.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.backButton,
            this.copyButton,
            this.changeButton,
            this.deleteButton,
            this.toolStripSeparator11,
            this.journalModeButton,
            this.kontoModeButton,
            this.showAllButton,
            this.toolStripSeparator12,
            this.printButton,
            this.toolStripSeparator13,
            this.sumListButton,
            this.bwaButton,
            this.einUebButton,
            this.guvButton,
            this.bilanzButton,
            this.JahrAbButton,
            this.anlageVerButton,
            this.toolStripSeparator14,
            this.rechnerButton,
            this.toolStripSeparator15,
            this.helpButton,
            this.toolStripSeparator16});
        this.buttons.Location = new System.Drawing.Point(12, 37);
        this.buttons.Name = "buttons";
        this.buttons.Size = new System.Drawing.Size(1556, 46);
        this.buttons.Stretch = true;
        this.buttons.TabIndex = 20;
        this.buttons.Text = "buttons";
        this.buttons.Click += new System.EventHandler(this.Buttons_Click);
        // 
        // backButton
        // 
        this.backButton.AutoSize = false;
        this.backButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.backButton.HoverImage = null;
        this.backButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        this.backButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.backButton.Name = "backButton";
        this.backButton.OrigImage = null;
        this.backButton.Size = new System.Drawing.Size(37, 37);
        this.backButton.Text = "toolStripButton1";
        this.backButton.ToolTipText = "Zurück (Esc)";
        this.backButton.Click += new System.EventHandler(this.BackButton_Click);
        // 
        // copyButton
        // 
        this.copyButton.AutoSize = false;
        this.copyButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.copyButton.HoverImage = null;
        this.copyButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        this.copyButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.copyButton.Name = "copyButton";
        this.copyButton.OrigImage = null;
        this.copyButton.Size = new System.Drawing.Size(37, 37);
        this.copyButton.Text = "Buchung kopieren";
        this.copyButton.Click += new System.EventHandler(this.CopyButton_Click);
        // 
        // changeButton
        // 
        this.changeButton.AutoSize = false;
        this.changeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.changeButton.HoverImage = null;
        this.changeButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        this.changeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.changeButton.Name = "changeButton";
        this.changeButton.OrigImage = null;
        this.changeButton.Size = new System.Drawing.Size(37, 37);
        this.changeButton.Text = "Buchung ändern";
        this.changeButton.Click += new System.EventHandler(this.ChangeButton_Click);
        // 
        // deleteButton
        // 
        this.deleteButton.AutoSize = false;
        this.deleteButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.deleteButton.HoverImage = null;
        this.deleteButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        this.deleteButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.deleteButton.Name = "deleteButton";
        this.deleteButton.OrigImage = null;
        this.deleteButton.Size = new System.Drawing.Size(37, 37);
        this.deleteButton.Text = "Buchung löschen";
        this.deleteButton.Click += new System.EventHandler(this.DeleteButton_Click);
        // 
        // toolStripSeparator11
        // 
        this.toolStripSeparator11.Name = "toolStripSeparator11";
        this.toolStripSeparator11.Size = new System.Drawing.Size(6, 46);
        // 
        // journalModeButton
        // 
        this.journalModeButton.AutoSize = false;
        this.journalModeButton.BackColor = System.Drawing.Color.Transparent;
        this.journalModeButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
        this.journalModeButton.Checked = true;
        this.journalModeButton.CheckState = System.Windows.Forms.CheckState.Checked;
        this.journalModeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.journalModeButton.ForeColor = System.Drawing.SystemColors.ControlText;
        this.journalModeButton.HoverImage = null;
        this.journalModeButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        this.journalModeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.journalModeButton.Name = "journalModeButton";
        this.journalModeButton.OrigImage = null;
        this.journalModeButton.Size = new System.Drawing.Size(37, 37);
        this.journalModeButton.Text = "Journal-Modus aktivieren";
        this.journalModeButton.Click += new System.EventHandler(this.JournalMode_Click);
        // 
        // kontoModeButton
        // 
        this.kontoModeButton.AutoSize = false;
        this.kontoModeButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
        this.kontoModeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.kontoModeButton.HoverImage = null;
        this.kontoModeButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        this.kontoModeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.kontoModeButton.Name = "kontoModeButton";
        this.kontoModeButton.OrigImage = null;
        this.kontoModeButton.Size = new System.Drawing.Size(37, 37);
        this.kontoModeButton.Text = "Konto-Modus aktivieren";
        this.kontoModeButton.Click += new System.EventHandler(this.KontoMode_Click);
        // 
        // showAllButton
        // 
        this.showAllButton.AutoSize = false;
        this.showAllButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.showAllButton.HoverImage = null;
        this.showAllButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        this.showAllButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.showAllButton.Name = "showAllButton";
        this.showAllButton.OrigImage = null;
        this.showAllButton.Size = new System.Drawing.Size(37, 37);
        this.showAllButton.Text = "Alle Abrechnungen anzeigen";
        this.showAllButton.Click += new System.EventHandler(this.ShowAllButton_Click);
        this.showAllButton.MouseEnter += new System.EventHandler(this.ShowAllButton_MouseEnter);
        this.showAllButton.MouseLeave += new System.EventHandler(this.ShowAllButton_MouseLeave);
        // 
        // toolStripSeparator12
        // 
        this.toolStripSeparator12.Name = "toolStripSeparator12";
        this.toolStripSeparator12.Size = new System.Drawing.Size(6, 46);
        // 
        // printButton
        // 
        this.printButton.AutoSize = false;
        this.printButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.printButton.HoverImage = null;
        this.printButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        this.printButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.printButton.Name = "printButton";
        this.printButton.OrigImage = null;
        this.printButton.Size = new System.Drawing.Size(37, 37);
        this.printButton.Text = "Drucken (Strg + D)";
        this.printButton.Click += new System.EventHandler(this.PrintButton_Click);
        // 
        // toolStripSeparator13
        // 
        this.toolStripSeparator13.Name = "toolStripSeparator13";
        this.toolStripSeparator13.Size = new System.Drawing.Size(6, 46);
        // 
        // sumListButton
        // 
        this.sumListButton.AutoSize = false;
        this.sumListButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.sumListButton.HoverImage = null;
        this.sumListButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        this.sumListButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.sumListButton.Name = "sumListButton";
        this.sumListButton.OrigImage = null;
        this.sumListButton.Size = new System.Drawing.Size(37, 37);
        this.sumListButton.Text = "Summen- und Saldenliste öffnen";
        this.sumListButton.ToolTipText = "Summen- und Saldenliste öffnen";
        this.sumListButton.Click += new System.EventHandler(this.SumListButton_Click);
        // 
        // bwaButton
        // 
        this.bwaButton.AutoSize = false;
        this.bwaButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.bwaButton.HoverImage = null;
        this.bwaButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        this.bwaButton.ImageTransparentColor = System.Drawing.Color.Transparent;
        this.bwaButton.Name = "bwaButton";
        this.bwaButton.OrigImage = null;
        this.bwaButton.Size = new System.Drawing.Size(37, 37);
        this.bwaButton.Text = "BWA - Betriebswirtschaftliche Auswertung";
        this.bwaButton.TextImageRelation = System.Windows.Forms.TextImageRelation.Overlay;
        this.bwaButton.Click += new System.EventHandler(this.BwaButton_Click);
        // 
        // einUebButton
        // 
        this.einUebButton.AutoSize = false;
        this.einUebButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.einUebButton.HoverImage = null;
        this.einUebButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        this.einUebButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.einUebButton.Name = "einUebButton";
        this.einUebButton.OrigImage = null;
        this.einUebButton.Size = new System.Drawing.Size(37, 37);
        this.einUebButton.Text = "Einahme-Überschuss-Rechung";
        this.einUebButton.Click += new System.EventHandler(this.EinUebButton_Click);
        // 
        // guvButton
        // 
        this.guvButton.AutoSize = false;
        this.guvButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.guvButton.HoverImage = null;
        this.guvButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        this.guvButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.guvButton.Name = "guvButton";
        this.guvButton.OrigImage = null;
        this.guvButton.Size = new System.Drawing.Size(37, 37);
        this.guvButton.Text = "GuV - Gewinn- und Verlustrechung";
        this.guvButton.Click += new System.EventHandler(this.GuvButton_Click);
        // 
        // bilanzButton
        // 
        this.bilanzButton.AutoSize = false;
        this.bilanzButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.bilanzButton.HoverImage = null;
        this.bilanzButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        this.bilanzButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.bilanzButton.Name = "bilanzButton";
        this.bilanzButton.OrigImage = null;
        this.bilanzButton.Size = new System.Drawing.Size(37, 37);
        this.bilanzButton.Text = "Bilanz";
        this.bilanzButton.Click += new System.EventHandler(this.BilanzButton_Click);
        // 
        // JahrAbButton
        // 
        this.JahrAbButton.AutoSize = false;
        this.JahrAbButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.JahrAbButton.HoverImage = null;
        this.JahrAbButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        this.JahrAbButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.JahrAbButton.Name = "JahrAbButton";
        this.JahrAbButton.OrigImage = null;
        this.JahrAbButton.Size = new System.Drawing.Size(37, 37);
        this.JahrAbButton.Text = "Jahresabschluss";
        this.JahrAbButton.Visible = false;
        // 
        // anlageVerButton
        // 
        this.anlageVerButton.AutoSize = false;
        this.anlageVerButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.anlageVerButton.HoverImage = null;
        this.anlageVerButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        this.anlageVerButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.anlageVerButton.Name = "anlageVerButton";
        this.anlageVerButton.OrigImage = null;
        this.anlageVerButton.Size = new System.Drawing.Size(37, 37);
        this.anlageVerButton.Text = "Anlageverzeichnis";
        this.anlageVerButton.Click += new System.EventHandler(this.AnlageVerButton_Click);
        // 
        // toolStripSeparator14
        // 
        this.toolStripSeparator14.Name = "toolStripSeparator14";
        this.toolStripSeparator14.Size = new System.Drawing.Size(6, 46);
        // 
        // rechnerButton
        // 
        this.rechnerButton.AutoSize = false;
        this.rechnerButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.rechnerButton.HoverImage = null;
        this.rechnerButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        this.rechnerButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.rechnerButton.Name = "rechnerButton";
        this.rechnerButton.OrigImage = null;
        this.rechnerButton.Size = new System.Drawing.Size(37, 37);
        this.rechnerButton.Text = "Taschenrechner";
        this.rechnerButton.Click += new System.EventHandler(this.RechnerButton_Click);
        // 
        // toolStripSeparator15
        // 
        this.toolStripSeparator15.Name = "toolStripSeparator15";
        this.toolStripSeparator15.Size = new System.Drawing.Size(6, 46);
        // 
        // helpButton
        // 
        this.helpButton.AutoSize = false;
        this.helpButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.helpButton.HoverImage = null;
        this.helpButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        this.helpButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.helpButton.Name = "helpButton";
        this.helpButton.OrigImage = null;
        this.helpButton.Size = new System.Drawing.Size(37, 37);
        this.helpButton.Text = "Hilfe anzeigen";
        this.helpButton.Visible = false;
        // 
        // toolStripSeparator16
        // 
        this.toolStripSeparator16.Name = "toolStripSeparator16";
        this.toolStripSeparator16.Size = new System.Drawing.Size(6, 46);
        this.toolStripSeparator16.Visible = false;
        // 
        // buList
        // 
        this.buList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.buList.DropDownWidth = 20;
        this.buList.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        this.buList.FormattingEnabled = true;
        this.buList.Items.AddRange(new object[] {
            "Alle",
            "Re-.Ausgang",
            "Re.-Eingang",
            "1000 Kasse",
            "1200"});
        this.buList.Location = new System.Drawing.Point(10, 86);
        this.buList.Margin = new System.Windows.Forms.Padding(12);
        this.buList.Name = "buList";
        this.buList.Size = new System.Drawing.Size(116, 26);
        this.buList.TabIndex = 21;
        this.buList.Visible = false;
        this.buList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.BuList_KeyDown);
        // 
        // ktopl2
        // 
        this.ktopl2.Anchor = System.Windows.Forms.AnchorStyles.None;
        this.ktopl2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
        this.ktopl2.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.ktopl2.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        this.ktopl2.Location = new System.Drawing.Point(1102, 588);
        this.ktopl2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.ktopl2.Name = "ktopl2";
        this.ktopl2.Size = new System.Drawing.Size(23, 32);
        this.ktopl2.TabIndex = 11;
        this.ktopl2.Text = "⭳";
        this.ktopl2.UseVisualStyleBackColor = true;
        this.ktopl2.Visible = false;
        this.ktopl2.Click += new System.EventHandler(this.Ktopl2_Click);
        // 
        // ktopl
        // 
        this.ktopl.Anchor = System.Windows.Forms.AnchorStyles.None;
        this.ktopl.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
        this.ktopl.Cursor = System.Windows.Forms.Cursors.Default;
        this.ktopl.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.ktopl.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        this.ktopl.Location = new System.Drawing.Point(621, 588);
        this.ktopl.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
        this.ktopl.Name = "ktopl";
        this.ktopl.Size = new System.Drawing.Size(23, 32);
        this.ktopl.TabIndex = 10;
        this.ktopl.Text = "⭳";
        this.ktopl.UseVisualStyleBackColor = true;
        this.ktopl.Visible = false;
        this.ktopl.Click += new System.EventHandler(this.Ktopl_Click);
        // 
        // eingKst
        // 
        this.eingKst.Anchor = System.Windows.Forms.AnchorStyles.None;
        this.eingKst.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.eingKst.Location = new System.Drawing.Point(1440, 625);
        this.eingKst.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.eingKst.Name = "eingKst";
        this.eingKst.Size = new System.Drawing.Size(84, 23);
        this.eingKst.TabIndex = 22;
        this.eingKst.Visible = false;
        // 
        // abstimmTextbox
        // 
        this.abstimmTextbox.Anchor = System.Windows.Forms.AnchorStyles.None;
        this.abstimmTextbox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.abstimmTextbox.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        this.abstimmTextbox.Location = new System.Drawing.Point(15, 673);
        this.abstimmTextbox.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.abstimmTextbox.Name = "abstimmTextbox";
        this.abstimmTextbox.ReadOnly = true;
        this.abstimmTextbox.Size = new System.Drawing.Size(147, 26);
        this.abstimmTextbox.TabIndex = 23;
        this.abstimmTextbox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        this.abstimmTextbox.Visible = false;
        // 
        // abrDatLabel
        // 
        this.abrDatLabel.AutoSize = true;
        this.abrDatLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        this.abrDatLabel.Location = new System.Drawing.Point(1483, 92);
        this.abrDatLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.abrDatLabel.Name = "abrDatLabel";
        this.abrDatLabel.Size = new System.Drawing.Size(41, 20);
        this.abrDatLabel.TabIndex = 25;
        this.abrDatLabel.Text = "........";
        this.abrDatLabel.Visible = false;
        this.abrDatLabel.Click += new System.EventHandler(this.AbrDat_Click);
        // 
        // abrNrLabel
        // 
        this.abrNrLabel.AutoSize = true;
        this.abrNrLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        this.abrNrLabel.Location = new System.Drawing.Point(1396, 92);
        this.abrNrLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.abrNrLabel.Name = "abrNrLabel";
        this.abrNrLabel.Size = new System.Drawing.Size(45, 20);
        this.abrNrLabel.TabIndex = 26;
        this.abrNrLabel.Text = ".........";
        this.abrNrLabel.Visible = false;
        this.abrNrLabel.Click += new System.EventHandler(this.AbrNr_Click);
        // 
        // filterTextbox
        // 
        this.filterTextbox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.filterTextbox.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        this.filterTextbox.Location = new System.Drawing.Point(1248, 90);
        this.filterTextbox.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.filterTextbox.Name = "filterTextbox";
        this.filterTextbox.Size = new System.Drawing.Size(116, 26);
        this.filterTextbox.TabIndex = 28;
        this.filterTextbox.Visible = false;
        this.filterTextbox.TextChanged += new System.EventHandler(this.FilterTextBox_TextChanged);
        // 
        // searchLabel
        // 
        this.searchLabel.AutoSize = true;
        this.searchLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        this.searchLabel.Location = new System.Drawing.Point(1166, 93);
        this.searchLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.searchLabel.Name = "searchLabel";
        this.searchLabel.Size = new System.Drawing.Size(68, 20);
        this.searchLabel.TabIndex = 29;
        this.searchLabel.Text = "Suchen:";
        this.searchLabel.Visible = false;
        // 
        // ktoTextLabel
        // 
        this.ktoTextLabel.AutoSize = true;
        this.ktoTextLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        this.ktoTextLabel.Location = new System.Drawing.Point(534, 643);
        this.ktoTextLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.ktoTextLabel.Name = "ktoTextLabel";
        this.ktoTextLabel.Size = new System.Drawing.Size(51, 20);
        this.ktoTextLabel.TabIndex = 30;
        this.ktoTextLabel.Text = "label1";
        // 
        // ktoViewModeComboBox
        // 
        this.ktoViewModeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.ktoViewModeComboBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        this.ktoViewModeComboBox.FormattingEnabled = true;
        this.ktoViewModeComboBox.Items.AddRange(new object[] {
            "Normal",
            "Abstimm",
            "OPOS"});
        this.ktoViewModeComboBox.Location = new System.Drawing.Point(205, 86);
        this.ktoViewModeComboBox.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.ktoViewModeComboBox.Name = "ktoViewModeComboBox";
        this.ktoViewModeComboBox.Size = new System.Drawing.Size(117, 26);
        this.ktoViewModeComboBox.TabIndex = 31;
        this.ktoViewModeComboBox.Visible = false;
        this.ktoViewModeComboBox.SelectedIndexChanged += new System.EventHandler(this.KtoViewModeComboBox_SelectedIndexChanged);
        // 
        // ktoLeftButton
        // 
        this.ktoLeftButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        this.ktoLeftButton.Location = new System.Drawing.Point(129, 82);
        this.ktoLeftButton.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.ktoLeftButton.Name = "ktoLeftButton";
        this.ktoLeftButton.Size = new System.Drawing.Size(33, 32);
        this.ktoLeftButton.TabIndex = 32;
        this.ktoLeftButton.UseVisualStyleBackColor = true;
        this.ktoLeftButton.Visible = false;
        this.ktoLeftButton.Click += new System.EventHandler(this.KtoLeftButton_Click);
        // 
        // ktoRightButton
        // 
        this.ktoRightButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        this.ktoRightButton.Location = new System.Drawing.Point(164, 82);
        this.ktoRightButton.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.ktoRightButton.Name = "ktoRightButton";
        this.ktoRightButton.Size = new System.Drawing.Size(33, 32);
        this.ktoRightButton.TabIndex = 33;
        this.ktoRightButton.UseVisualStyleBackColor = true;
        this.ktoRightButton.Visible = false;
        this.ktoRightButton.Click += new System.EventHandler(this.KtoRightButton_Click);
        // 
        // umsatzLabel
        // 
        this.umsatzLabel.AutoSize = true;
        this.umsatzLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        this.umsatzLabel.Location = new System.Drawing.Point(352, 554);
        this.umsatzLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.umsatzLabel.Name = "umsatzLabel";
        this.umsatzLabel.Size = new System.Drawing.Size(57, 20);
        this.umsatzLabel.TabIndex = 34;
        this.umsatzLabel.Text = "Betrag";
        // 
        // ggkLabel
        // 
        this.ggkLabel.AutoSize = true;
        this.ggkLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        this.ggkLabel.Location = new System.Drawing.Point(552, 554);
        this.ggkLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.ggkLabel.Name = "ggkLabel";
        this.ggkLabel.Size = new System.Drawing.Size(55, 20);
        this.ggkLabel.TabIndex = 35;
        this.ggkLabel.Text = "GgKto";
        // 
        // blglabel
        // 
        this.blglabel.AutoSize = true;
        this.blglabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        this.blglabel.Location = new System.Drawing.Point(716, 554);
        this.blglabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.blglabel.Name = "blglabel";
        this.blglabel.Size = new System.Drawing.Size(50, 20);
        this.blglabel.TabIndex = 36;
        this.blglabel.Text = "Beleg";
        // 
        // datLabel
        // 
        this.datLabel.AutoSize = true;
        this.datLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        this.datLabel.Location = new System.Drawing.Point(862, 554);
        this.datLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.datLabel.Name = "datLabel";
        this.datLabel.Size = new System.Drawing.Size(57, 20);
        this.datLabel.TabIndex = 37;
        this.datLabel.Text = "Datum";
        // 
        // ktoLabel
        // 
        this.ktoLabel.AutoSize = true;
        this.ktoLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        this.ktoLabel.Location = new System.Drawing.Point(1036, 554);
        this.ktoLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.ktoLabel.Name = "ktoLabel";
        this.ktoLabel.Size = new System.Drawing.Size(51, 20);
        this.ktoLabel.TabIndex = 38;
        this.ktoLabel.Text = "Konto";
        // 
        // textLabel
        // 
        this.textLabel.AutoSize = true;
        this.textLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        this.textLabel.Location = new System.Drawing.Point(1154, 554);
        this.textLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.textLabel.Name = "textLabel";
        this.textLabel.Size = new System.Drawing.Size(39, 20);
        this.textLabel.TabIndex = 39;
        this.textLabel.Text = "Text";
        // 
        // ustTextLabel
        // 
        this.ustTextLabel.AutoSize = true;
        this.ustTextLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        this.ustTextLabel.Location = new System.Drawing.Point(1460, 652);
        this.ustTextLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.ustTextLabel.Name = "ustTextLabel";
        this.ustTextLabel.Size = new System.Drawing.Size(51, 20);
        this.ustTextLabel.TabIndex = 40;
        this.ustTextLabel.Text = "label1";
        // 
        // abstimmVerbuchtTextBox
        // 
        this.abstimmVerbuchtTextBox.Anchor = System.Windows.Forms.AnchorStyles.None;
        this.abstimmVerbuchtTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.abstimmVerbuchtTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        this.abstimmVerbuchtTextBox.Location = new System.Drawing.Point(232, 673);
        this.abstimmVerbuchtTextBox.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.abstimmVerbuchtTextBox.Name = "abstimmVerbuchtTextBox";
        this.abstimmVerbuchtTextBox.ReadOnly = true;
        this.abstimmVerbuchtTextBox.Size = new System.Drawing.Size(147, 26);
        this.abstimmVerbuchtTextBox.TabIndex = 41;
        this.abstimmVerbuchtTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        this.abstimmVerbuchtTextBox.Visible = false;
        // 
        // abstimmResultatTextBox
        // 
        this.abstimmResultatTextBox.Anchor = System.Windows.Forms.AnchorStyles.None;
        this.abstimmResultatTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.abstimmResultatTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        this.abstimmResultatTextBox.Location = new System.Drawing.Point(414, 673);
        this.abstimmResultatTextBox.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.abstimmResultatTextBox.Name = "abstimmResultatTextBox";
        this.abstimmResultatTextBox.ReadOnly = true;
        this.abstimmResultatTextBox.Size = new System.Drawing.Size(147, 26);
        this.abstimmResultatTextBox.TabIndex = 42;
        this.abstimmResultatTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        this.abstimmResultatTextBox.Visible = false;
        // 
        // abstimmMinusLabel
        // 
        this.abstimmMinusLabel.AutoSize = true;
        this.abstimmMinusLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        this.abstimmMinusLabel.Location = new System.Drawing.Point(206, 675);
        this.abstimmMinusLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.abstimmMinusLabel.Name = "abstimmMinusLabel";
        this.abstimmMinusLabel.Size = new System.Drawing.Size(14, 20);
        this.abstimmMinusLabel.TabIndex = 43;
        this.abstimmMinusLabel.Text = "-";
        // 
        // abstimmGleichLabel
        // 
        this.abstimmGleichLabel.AutoSize = true;
        this.abstimmGleichLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        this.abstimmGleichLabel.Location = new System.Drawing.Point(386, 675);
        this.abstimmGleichLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.abstimmGleichLabel.Name = "abstimmGleichLabel";
        this.abstimmGleichLabel.Size = new System.Drawing.Size(18, 20);
        this.abstimmGleichLabel.TabIndex = 44;
        this.abstimmGleichLabel.Text = "=";
        // 
        // abstimmSetzenButton
        // 
        this.abstimmSetzenButton.Anchor = System.Windows.Forms.AnchorStyles.None;
        this.abstimmSetzenButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.abstimmSetzenButton.Font = new System.Drawing.Font("Consolas", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        this.abstimmSetzenButton.Location = new System.Drawing.Point(164, 672);
        this.abstimmSetzenButton.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
        this.abstimmSetzenButton.Name = "abstimmSetzenButton";
        this.abstimmSetzenButton.Size = new System.Drawing.Size(28, 32);
        this.abstimmSetzenButton.TabIndex = 45;
        this.abstimmSetzenButton.Text = "..";
        this.abstimmSetzenButton.UseVisualStyleBackColor = true;
        this.abstimmSetzenButton.Click += new System.EventHandler(this.AbstimmSetzenButton_Click);
        // 
        // curButton
        // 
        this.curButton.Anchor = System.Windows.Forms.AnchorStyles.None;
        this.curButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.curButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
        this.curButton.Location = new System.Drawing.Point(476, 590);
        this.curButton.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.curButton.MinimumSize = new System.Drawing.Size(23, 32);
        this.curButton.Name = "curButton";
        this.curButton.Size = new System.Drawing.Size(23, 32);
        this.curButton.TabIndex = 46;
        this.curButton.Text = "€";
        this.curButton.UseVisualStyleBackColor = true;
        this.curButton.Click += new System.EventHandler(this.CurButton_Click);
        // 
        // gridView
        // 
        this.gridView.AllowUserToAddRows = false;
        this.gridView.AllowUserToDeleteRows = false;
        this.gridView.AllowUserToResizeColumns = false;
        this.gridView.AllowUserToResizeRows = false;
        this.gridView.AlternatingRowStyle = true;
        this.gridView.AlternatingRowStyleColor = System.Drawing.Color.LightBlue;
        this.gridView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top
                    | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
        this.gridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
        this.gridView.BackgroundColor = System.Drawing.Color.White;
        this.gridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
        this.gridView.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
        this.gridView.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
        dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle1.BackColor = System.Drawing.Color.Transparent;
        dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Black;
        dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
        dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
        this.gridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
        this.gridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle2.BackColor = System.Drawing.Color.White;
        dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        dataGridViewCellStyle2.ForeColor = System.Drawing.Color.Black;
        dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.Khaki;
        dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.Black;
        dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
        this.gridView.DefaultCellStyle = dataGridViewCellStyle2;
        this.gridView.DoubleValueHidingColumns = null;
        this.gridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
        this.gridView.GridColor = System.Drawing.Color.Lavender;
        this.gridView.Location = new System.Drawing.Point(10, 115);
        this.gridView.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.gridView.Name = "gridView";
        this.gridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
        this.gridView.RowHeadersVisible = false;
        this.gridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
        this.gridView.RowTemplate.Height = 30;
        this.gridView.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
        this.gridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
        this.gridView.Size = new System.Drawing.Size(1560, 436);
        this.gridView.TabIndex = 27;
        this.gridView.VirtualMode = true;
        this.gridView.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.GridView_CellBeginEdit);
        this.gridView.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.GridView_CellClick);
        this.gridView.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.GridView_CellDoubleClick);
        this.gridView.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.GridView_CellEndEdit);
        this.gridView.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.GridView_CellValueNeeded);
        this.gridView.CellValuePushed += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.GridView_CellValuePushed);
        this.gridView.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.GridView_ColumnHeaderMouseClick);
        this.gridView.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.GridView_EditingControlShowing);
        this.gridView.SelectionChanged += new System.EventHandler(this.GridView_SelectionChanged);
        this.gridView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.GridView_KeyDown);
        this.gridView.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.GridView_KeyPress);
        this.gridView.Leave += new System.EventHandler(this.GridView_Leave);
        this.gridView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.GridView_MouseClick);
        this.gridView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GridView_MouseDown);
        this.gridView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.GridView_MouseUp);
        // 
        // eingSkonto
        // 
        this.eingSkonto.Anchor = System.Windows.Forms.AnchorStyles.None;
        this.eingSkonto.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.eingSkonto.DecimalValue = new decimal(new int[] {
        0,
        0,
        0,
        131072});
        this.eingSkonto.Enabled = false;
        this.eingSkonto.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        this.eingSkonto.Location = new System.Drawing.Point(15, 625);
        this.eingSkonto.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.eingSkonto.Name = "eingSkonto";
        this.eingSkonto.Size = new System.Drawing.Size(147, 26);
        this.eingSkonto.TabIndex = 24;
        this.eingSkonto.Text = "0,00";
        this.eingSkonto.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        this.eingSkonto.Visible = false;
        this.eingSkonto.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EingSkonto_KeyDown);
        this.eingSkonto.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.EingSkonto_KeyPress);
        // 
        // eingUms
        // 
        this.eingUms.Anchor = System.Windows.Forms.AnchorStyles.None;
        this.eingUms.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.eingUms.DecimalValue = new decimal(new int[] {
        0,
        0,
        0,
        131072});
        this.eingUms.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        this.eingUms.Location = new System.Drawing.Point(15, 590);
        this.eingUms.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.eingUms.Name = "eingUms";
        this.eingUms.Size = new System.Drawing.Size(412, 26);
        this.eingUms.TabIndex = 15;
        this.eingUms.Text = "0,00";
        this.eingUms.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        this.eingUms.Visible = false;
        this.eingUms.Click += new System.EventHandler(this.EingUms_Click);
        this.eingUms.Enter += new System.EventHandler(this.EingUms_Enter);
        this.eingUms.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EingUms_KeyDown);
        this.eingUms.Leave += new System.EventHandler(this.EingUms_Leave);
        // 
        // MainView
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.SystemColors.Info;
        this.ClientSize = new System.Drawing.Size(1580, 718);
        this.Controls.Add(this.curButton);
        this.Controls.Add(this.abstimmSetzenButton);
        this.Controls.Add(this.abstimmGleichLabel);
        this.Controls.Add(this.abstimmMinusLabel);
        this.Controls.Add(this.abstimmResultatTextBox);
        this.Controls.Add(this.abstimmVerbuchtTextBox);
        this.Controls.Add(this.ustTextLabel);
        this.Controls.Add(this.buttons);
        this.Controls.Add(this.textLabel);
        this.Controls.Add(this.ktoLabel);
        this.Controls.Add(this.datLabel);
        this.Controls.Add(this.blglabel);
        this.Controls.Add(this.ggkLabel);
        this.Controls.Add(this.umsatzLabel);
        this.Controls.Add(this.ktoRightButton);
        this.Controls.Add(this.ktoLeftButton);
        this.Controls.Add(this.ktoViewModeComboBox);
        this.Controls.Add(this.ktoTextLabel);
        this.Controls.Add(this.searchLabel);
        this.Controls.Add(this.filterTextbox);
        this.Controls.Add(this.gridView);
        this.Controls.Add(this.abrNrLabel);
        this.Controls.Add(this.abrDatLabel);
        this.Controls.Add(this.eingSkonto);
        this.Controls.Add(this.abstimmTextbox);
        this.Controls.Add(this.eingKst);
        this.Controls.Add(this.buList);
        this.Controls.Add(this.eingDat);
        this.Controls.Add(this.eingBlg);
        this.Controls.Add(this.eingGgk);
        this.Controls.Add(this.eingKto);
        this.Controls.Add(this.eingText);
        this.Controls.Add(this.datDown);
        this.Controls.Add(this.datUp);
        this.Controls.Add(this.ktopl2);
        this.Controls.Add(this.ktopl);
        this.Controls.Add(this.skontoBtn);
        this.Controls.Add(this.eingUms);
        this.Controls.Add(this.menu);
        this.DoubleBuffered = true;
        this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
        this.KeyPreview = true;
        this.MainMenuStrip = this.menu;
        this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.MinimumSize = new System.Drawing.Size(814, 571);
        this.Name = "MainView";
        this.Padding = new System.Windows.Forms.Padding(12);
        this.Text = "Microbüro";
        this.UseEsc = false;
        this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
        this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainView_FormClosing);
        this.Load += new System.EventHandler(this.MainView_Load);
        this.Shown += new System.EventHandler(this.MainView_Shown);
        this.Enter += new System.EventHandler(this.MainView_Enter);
        this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainView_KeyDown);
        this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.MainView_MouseClick);
        this.Resize += new System.EventHandler(this.MainView_Resize);
        this.menu.ResumeLayout(false);
        this.menu.PerformLayout();
        this.buttons.ResumeLayout(false);
        this.buttons.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
