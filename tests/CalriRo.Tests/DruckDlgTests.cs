using System.Diagnostics;
using System.Reflection;
using System.Text.RegularExpressions;
using NodaTime;
using SimpleInjector;
using SimpleInjector.Diagnostics;
using BaseForms.Services;
using Utilities;
using Utilities.Extension;
using Utilities.Interfaces;
using ZalnoMex;
using ZalnoMex.Auswertung.Abschluss;
using ZalnoMex.Auswertung.Builder;
using ZalnoMex.Auswertung.Print;
using ZalnoMex.Auswertung.Services;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using ZalnoMex.Services;

namespace CalriRo.Tests;

/// <summary>
/// The dialogs of "Ausgabe" and "Export" (and the E-Bilanz from the balance sheet) as a user drives
/// them: options set, buttons clicked, message boxes answered.
/// </summary>
public class DruckDlgTests
{
    private static readonly LocalDate Maerz = new(2021, 3, 10);

    /// <summary>
    /// SKR03, 2021: revenue 1.190 at 19 % to the bank, goods for 238 from the bank, and a delivery
    /// of 1.000 to an Austrian customer (debtor 10001 with VAT ID, tax-free EU delivery 8125).
    /// </summary>
    private static async Task<TestClient> NewClient(string nr)
    {
        var client = await TestClient.CreateAsync(nr, 2021, Register,
            (1200, 8400, 1190m, Maerz, "Erlöse 19 %"), (1200, 3400, -238m, Maerz, "Wareneingang"),
            (10001, 8125, 1000m, Maerz, "Lieferung Wien"));
        var konten = client.Get<IKontenService>();
        await konten.SetKontoAdresse((await konten.GetKto(10001))!, new Adresse { KdNr = "10001", Name = "Bau Nord", UstId = "ATU12345678" });
        return client;
    }

    internal static void Register(Container c)
    {
        c.Register<IFinanzamtService, FinanzamtService>();
        c.Register<IElsterService, ElsterService>();
        c.Register<IEricSendService, EricSendService>();
        c.Register<IFibu, Fibu>();
        c.Register<AbschlussService>();
        c.Register<BilanzBuilderService>();
        c.Register<BilanzBuilder>();
        c.Register<SerienbriefService>();
        c.Register<ExportDatevService>();
        foreach (var t in new[] { typeof(PrintJournalService), typeof(PrintSusaService), typeof(PrintEuerService), typeof(PrintGdpduService), typeof(PrintBilanzService) })
            c.Register(t);
        foreach (var form in new[] { typeof(JournalDruckDlg), typeof(SusaDruckDlg), typeof(EuerDlg), typeof(EuerZuordnung), typeof(SerienBriefDlg),
                     typeof(DatevExpDlg), typeof(PruefCdDlg), typeof(ZmDlg), typeof(BilanzDlg), typeof(BilanzSendDlg), typeof(PostenZuordnungDlg) })
        {
            var reg = Lifestyle.Transient.CreateRegistration(form, c);
            reg.SuppressDiagnosticWarning(DiagnosticType.DisposableTransientComponent, "FormOpener disposes");
            c.AddRegistration(form, reg);
        }
    }

    internal static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true)[0];
    internal static void Klick(Form form, string name) => Find<Button>(form, name).PerformClick();

    /// <summary>
    /// Opens a dialog through the program's form opener on a WinForms synchronization context, as
    /// the program runs (so the dialog's async handlers go on on its thread). aktion runs once on
    /// each dialog that comes up (the opened one and those it opens); message boxes are answered
    /// with OK and their "caption: text" returned. Once fertig holds, the open dialogs are closed,
    /// the last opened first; a dialog may also close itself.
    /// </summary>
    internal static List<string> Oeffnen<TForm>(TestClient client, Action<Form> aktion, Func<List<string>, bool>? fertig = null) where TForm : Form
    {
        var meldungen = new List<string>();
        var dialoge = new List<Form>();
        var uhr = Stopwatch.StartNew();
        using var timer = new System.Windows.Forms.Timer { Interval = 100 };
        timer.Tick += (_, _) =>
        {
            var offen = Application.OpenForms.Cast<Form>().ToList();
            var boxen = offen.Where(f => f.GetType().Name == "MessageBoxForm").ToList();
            foreach (var box in boxen)
            {
                var text = box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(box);
                meldungen.Add($"{box.Text}: {text}");
                box.DialogResult = DialogResult.OK;
            }

            if (boxen.Count > 0) return;
            // a dialog gets its turn one tick after it came up, when its Load has run
            foreach (var dlg in dialoge.Where(f => !f.IsDisposed && f.Visible).Where(f => f.Tag is null).ToList())
            {
                dlg.Tag = "bedient";
                // not inside Tick: a modal box opened there would stop this timer (it does not re-enter)
                dlg.BeginInvoke(aktion, dlg);
            }

            // the busy dialog of a send is left to itself
            dialoge.AddRange(offen.Where(f => !dialoge.Contains(f) && f is not BaseForms.WorkingDlgBase<EricServerResponseObject, UstvaSendService.UstvaSendError>));
            if ((fertig?.Invoke(meldungen) ?? false) || uhr.Elapsed > TimeSpan.FromSeconds(90))
                dialoge.LastOrDefault(f => !f.IsDisposed && f.Visible)?.Close();
        };
        var vorher = SynchronizationContext.Current;
        using var marshal = new Control();
        marshal.CreateControl();
        SynchronizationContext.SetSynchronizationContext(new FormsKontext(marshal));
        try
        {
            timer.Start();
            client.Get<IFormOpener>().ShowModalForm<TForm>();
        }
        finally
        {
            timer.Stop();
            SynchronizationContext.SetSynchronizationContext(vorher);
        }

        return meldungen;
    }

    /// <summary>
    /// Posts to the thread that runs the dialogs, as WindowsFormsSynchronizationContext does in the
    /// program; Mono's one posts to the thread that first used the class, here not the test's.
    /// </summary>
    internal sealed class FormsKontext(Control control) : SynchronizationContext
    {
        public override void Post(SendOrPostCallback d, object? state) => control.BeginInvoke(d, state);
        public override void Send(SendOrPostCallback d, object? state) => control.Invoke(d, state);
        public override SynchronizationContext CreateCopy() => this;

        /// <summary>
        /// The context of the calling thread, on a control of its own.
        /// </summary>
        internal static FormsKontext AufDiesemThread()
        {
            var control = new Control();
            _ = control.Handle;
            return new FormsKontext(control);
        }
    }

    internal static Task<string> Druck(TestClient client, string ext) => client.Get<IPathService>().BasePfad.Append("Druck", "Druck." + ext).ReadAllTextAsync();

    private static Task NeueAbrechnung(TestClient client) =>
        client.Get<IAbrechnungsService>().NewAbr(false, client.Get<IBuchungenImportService>().AddBuchArray);

    [Fact]
    public async Task JournalDruckDlg_PrintsThePeriodsBookings_AndRefusesAnEmptyPeriod()
    {
        var client = await NewClient("d1");
        await NeueAbrechnung(client);

        // period 2 (preset, the current one) has no bookings
        var meldungen = Oeffnen<JournalDruckDlg>(client, f => Klick(f, "wordButton"), m => m.Count == 1);
        Assert.Equal(["Fehler bei der Ausgabe: Keine Buchungen in Abrechnung 2"], meldungen);

        Oeffnen<JournalDruckDlg>(client, f =>
        {
            Find<RadioButton>(f, "alleRadioButton").Checked = true;
            Klick(f, "wordButton");
        });
        var rtf = await Druck(client, "rtf");
        Assert.Contains("8400", rtf);
        Assert.Contains("1.190,00", rtf);
        Assert.Contains("10001", rtf);
    }

    [Fact]
    public async Task SusaDruckDlg_WritesTheBalancesAsCsv_AndWantsAnAccountGroup()
    {
        var client = await NewClient("d2");
        var meldungen = Oeffnen<SusaDruckDlg>(client, f =>
        {
            Find<CheckBox>(f, "sachCheckBox").Checked = false;
            Klick(f, "csvButton");
        }, m => m.Count == 1);
        Assert.Equal(["SuSa drucken: Bitte wählen Sie mindestens eine Kontengruppe."], meldungen);

        Oeffnen<SusaDruckDlg>(client, f =>
        {
            Find<CheckBox>(f, "debCheckBox").Checked = true;
            Klick(f, "csvButton");
        });
        var csv = await Druck(client, "csv");
        Assert.Contains("01200;Bank;;;1.190,00;238,00;1.190,00;238,00;952,00;;", csv);
        Assert.Contains("10001;Bau Nord;;;1.000,00;;1.000,00;;1.000,00;;", csv);
    }

    [Fact]
    public async Task EuerDlg_PrintsTheStatementAndItsAccounts_AndReachesTheAssignment()
    {
        var leer = await TestClient.CreateAsync("d3", 2021, Register);
        var meldungen = Oeffnen<EuerDlg>(leer, f => Klick(f, "wordButton"), m => m.Count == 1);
        Assert.Equal(["Fehler: Es stehen keine Buchungen für die Auswertung zur Verfügung."], meldungen);

        // cash basis with VAT: 1.000 + 1.000 + 190 received, 200 + 38 paid
        var client = await NewClient("d4");
        Oeffnen<EuerDlg>(client, f => Klick(f, "wordButton"));
        Assert.Contains("2.190,00", await Druck(client, "rtf"));
        Assert.Contains("1.952,00", await Druck(client, "rtf"));

        // 500 of income as a farmer (line 104) and 100 of a reserve released (code 3120)
        var konten = client.Get<IKontenService>();
        foreach (var (nr, kz) in new[] { (2750L, 1104), (2700L, 3120) })
        {
            await konten.AddKonto(new KtoArgs(nr, ""));
            var k = (await konten.GetKto(nr))!;
            await konten.UpdateKonto(k.Id, k.SetKontoEuer(kz, 3, 5).Value);
        }
        Assert.True((await client.BookAsync(1200, 2750, 500m, Maerz)).Success);
        Assert.True((await client.BookAsync(1200, 2700, 100m, Maerz)).Success);
        Oeffnen<EuerDlg>(client, f => Klick(f, "wordButton"));
        var euer = string.Join("|", Regex.Matches(await Druck(client, "rtf"), @"\{\\plain\S* ([^}]*)\}").Cast<Match>().Select(m => m.Groups[1].Value).Where(z => z != ""));
        // both count as income; line 21 shows the release alone, under release code 120
        Assert.Contains("Zeile  77)|100,00|22|Summe Betriebseinnahmen|159|2.790,00|", euer);
        Assert.Contains("Steuerpflichtiger Gewinn/Verlust|219|2.552,00|", euer);
        Assert.Contains("Existenzgr\\'fcnder|187 |120 |100,00|", euer);

        Oeffnen<EuerDlg>(client, f =>
        {
            Find<RadioButton>(f, "ktoNachRadioButton").Checked = true;
            Klick(f, "wordButton");
        });
        var ktn = await Druck(client, "rtf");
        Assert.Contains("KONTENNACHWEIS", ktn);
        Assert.Contains("8125 Steuerfreie innergem. Lieferungen}", ktn);
        Assert.Contains("1.000,00}", ktn);

        // "Zuordnung": the accounts with their EÜR lines; goods taken out of the statement, a line
        // that does not exist refused; each edit ends as on screen, by going on to the next row
        var zeilen = new List<string>();
        var bearbeitet = false;
        meldungen = Oeffnen<EuerDlg>(client, f =>
        {
            if (f is EuerDlg)
                Klick(f, "zuordnungButton");
            else if (f is EuerZuordnung)
            {
                var grid = Find<DataGridView>(f, "dataGridView1");
                zeilen = grid.Rows.Cast<DataGridViewRow>().Select(r => $"{r.Cells[0].Value} {r.Cells[2].Value}").ToList();
                foreach (var (konto, posten) in new[] { ("3400", "0"), ("8125", "999") })
                {
                    var zeile = grid.Rows.Cast<DataGridViewRow>().First(r => $"{r.Cells[0].Value}" == konto).Index;
                    grid.CurrentCell = grid[2, zeile];
                    grid.BeginEdit(true);
                    grid.EditingControl.Text = posten;
                    grid.CurrentCell = grid[2, (zeile + 1) % grid.RowCount];
                    for (var i = 0; i < 25; i++, Thread.Sleep(20))
                        Application.DoEvents();
                }

                bearbeitet = true;
            }
        }, _ => bearbeitet);
        Assert.True(bearbeitet);
        Assert.Equal(["Fehler: EÜR-Kennzahl 999 ungültig."], meldungen);
        Assert.Contains("8125 103", zeilen);
        Assert.Contains("3400 100", zeilen);
        Assert.Equal(0, (await client.Get<IKontenService>().GetKto(3400))!.Euer3);
    }

    [Fact]
    public async Task SerienBriefDlg_WritesALetterPerCustomerFromTheTemplate_AndWantsTheTemplate()
    {
        // a payment of 500 from debtor 10002, whose address is in the address book
        var client = await NewClient("d5");
        await client.Get<IKontenService>().AddKonto(new KtoArgs(10002, ""));
        await client.BookAsync(1200, 10002, 500m, Maerz, "Zahlung");
        var adr = await client.Get<IAdressenService>().AddAdresse(new Adresse
            { Id = Guid.NewGuid(), KdNr = "10002", Name = "Meier", Anschrift = new Anschrift(name1: "Meier KG", strasse: "Ring 1", plz: "50667", ort: "Köln") });
        Assert.True(adr.Success, adr.Error);
        var vorlage = (await client.Get<IMandantPathService>().GetMandPfad()).Append("vorlage155,00.rtf");

        var meldungen = Oeffnen<SerienBriefDlg>(client, f => Klick(f, "okButton"), m => m.Count == 1);
        Assert.Equal([$"Serienbrief: Die Vorlage {vorlage.Path} fehlt."], meldungen);

        await vorlage.WriteAllTextAsync(@"{\rtf1 Rechnung [RechNr] an [Name1], [Plz] [Ort], Kunde [KdNr], bis [Sys.Datum+7]\par}");
        Oeffnen<SerienBriefDlg>(client, f =>
        {
            Find<TextBox>(f, "reNrTextBox").Text = "2021001";
            Klick(f, "okButton");
        });
        // written in the code page the RTF declares, without a byte-order mark
        Assert.Equal(@"{\rtf1 Rechnung 2021001 an Meier KG, 50667 K\'f6ln, Kunde 10002, bis " + DateTime.Now.AddDays(7).ToShortDateString() + @"\par}",
            System.Text.Encoding.GetEncoding(1252).GetString(File.ReadAllBytes(vorlage.Directory.Append("rechnungen.rtf").Path)));
        Assert.StartsWith("10002;10.03.2021;500,00;Meier KG;", await vorlage.Directory.Append("Updates.txt").ReadAllTextAsync());
    }

    [Fact]
    public async Task DatevExpDlg_WritesBookingsAndAccountLabels_AndRefusesAnEmptyPeriod()
    {
        var client = await NewClient("d6");
        var ziel = client.Get<IPathService>().BasePfad.Append("datev");
        Oeffnen<DatevExpDlg>(client, f =>
        {
            Find<TextBox>(f, "beraterTextBox").Text = "4711";
            Find<TextBox>(f, "mandantTextBox").Text = "12345";
            Find<TextBox>(f, "zielTextBox").Text = ziel.Path;
            Klick(f, "exportButton");
        });
        var dateien = ziel.GetFiles().OrderBy(x => x.Filename).ToList();
        Assert.Equal(2, dateien.Count);
        var ansi = System.Text.Encoding.GetEncoding(1252);
        var stapel = File.ReadAllText(dateien[0].Path, ansi);
        Assert.Matches(@"^DTVF_Buchungsstapel_\d{8}_\d{6}_00001\.csv$", dateien[0].Filename);
        Assert.StartsWith("\"EXTF\";700;21;\"Buchungsstapel\";", stapel);
        Assert.Contains(";4711;12345;20210101;4;20210101;20210310;", stapel);
        Assert.Contains("1190,00;S;;;;;1200;8400;3;1003;;;0;Erlöse 19 %;", stapel);
        Assert.Contains("1000,00;S;;;;;10001;8125;0;1003;;;0;Lieferung Wien;", stapel);
        var konten = File.ReadAllText(dateien[1].Path, ansi);
        Assert.Matches(@"^DTVF_SKBeschrift_\d{8}_\d{6}\.csv$", dateien[1].Filename);
        Assert.Contains("\n8125;Steuerfreie innergem. Lieferungen;;", konten);

        await NeueAbrechnung(client);
        var meldungen = Oeffnen<DatevExpDlg>(client, f =>
        {
            Find<RadioButton>(f, "abrRadioButton").Checked = true;
            Klick(f, "exportButton");
        }, m => m.Count == 1);
        Assert.Equal(["Fehler: Es stehen keine Buchungen für den Export zur Verfügung."], meldungen);
    }

    /// <summary>
    /// The audit data set has no way round the licence check, so only the refusal is tested.
    /// </summary>
    [Fact]
    public async Task PruefCdDlg_IsRefusedInTheDemoVersion()
    {
        var client = await NewClient("d7");
        var meldungen = Oeffnen<PruefCdDlg>(client, f => Klick(f, "erstellenButton"), m => m.Count == 1);
        Assert.Equal(["Prüfungs-CD: Mit der Testversion ist es nicht möglich, eine Prüfungs-CD zu erstellen. "], meldungen);
        Assert.False((await client.Get<IMandantPathService>().GetMandPfad()).Append("CD").DirExists());
    }

    [Fact]
    public async Task ZmDlg_ListsTheEuCustomersSales_AndSendsThemThroughTheRelay()
    {
        // the quarter of the current period (March): the delivery to the Austrian customer
        var client = await NewClient("d8");
        Oeffnen<ZmDlg>(client, f => Klick(f, "csvButton"));
        Assert.Equal("Laenderkennzeichen,USt-IdNr.,Betrag(EUR),Dreiecksgeschaeft\r\nAT;\"U12345678\";1000;L;\r\n", await Druck(client, "csv"));
        Oeffnen<ZmDlg>(client, f =>
        {
            Find<CheckBox>(f, "ktnCheckBox").Checked = true;
            Klick(f, "wordButton");
        });
        var protokoll = await Druck(client, "rtf");
        Assert.Contains("ZM      I/2021", protokoll);
        Assert.Contains("ATU12345678               1.000 L", protokoll);
        Assert.Contains("10001/8125", protokoll);

        // April (period 2) has none
        await NeueAbrechnung(client);
        await client.Get<IAbrechnungsService>().SetAbrBis(2, new LocalDate(2021, 4, 30));
        var meldungen = Oeffnen<ZmDlg>(client, f =>
        {
            Find<RadioButton>(f, "monatRadioButton").Checked = true;
            Klick(f, "csvButton");
        }, m => m.Count == 1);
        Assert.Equal(["ZM: Im gewählten Zeitraum gibt es keine Umsätze mit USt-IdNr."], meldungen);

        // sending the year: the demo version may not transmit, except for the test tax number;
        // the relay (its stand-in) refuses a certificate it cannot open
        var zertifikat = await client.Get<IPathService>().BasePfad.Append("zert.pfx").WriteAllTextAsync("zertifikat");
        void Senden(Form f)
        {
            Find<RadioButton>(f, "jahrRadioButton").Checked = true;
            Find<TextBox>(f, "zertifikatPfadTextBox").Text = zertifikat.Path;
            Find<TextBox>(f, "zertifikatPass").Text = "1234";
            Klick(f, "sendButton");
        }

        meldungen = Oeffnen<ZmDlg>(client, Senden, m => m.Count == 1);
        Assert.Equal(["Fehler bei Versand: Mit der Demoversion ist eine Übertragung an das Finanzamt nicht möglich. Bitte registrieren Sie das Programm."], meldungen);
        var stammdaten = client.Get<IStammdatenService>();
        var fst = await stammdaten.GetFst();
        await stammdaten.UpdateFst(fst with { MandantenAdresse = fst.MandantenAdresse with { StNr = Konstanten.TestStnr } });
        meldungen = Oeffnen<ZmDlg>(client, Senden, m => m.Count == 2);
        Assert.StartsWith("Versand über Server: ", meldungen[0]);
        Assert.StartsWith("Fehler bei der Übertragung: ", meldungen[1]);
        Assert.Equal(Konstanten.Server("CALRIRO_ERIC_URL", "https://vendor.example/eric"), Konstanten.EricAdresse.ToString()); // a send leaves the relay's address as it was
        Assert.False((await client.Get<IMandantPathService>().GetMandPfad()).Append("ericprint.pdf").FileExists());
        Assert.Equal(zertifikat.Path, (await client.Get<IParamService>().Get()).EigeneSignaturPfad);
    }

    /// <summary>
    /// J41 from the balance sheet: the bank moved to "Kassenbestand" in "Posten zuordnen" shows
    /// under that item as soon as the dialog is closed.
    /// </summary>
    [Fact]
    public async Task BilanzDlg_ShowsTheItemsAssignedInPostenZuordnen()
    {
        var client = await NewClient("d10");
        var zeilen = new List<string>();
        void Pumpen()
        {
            for (var i = 0; i < 25; i++, Thread.Sleep(20))
                Application.DoEvents();
        }

        Oeffnen<BilanzDlg>(client, f =>
        {
            if (f is PostenZuordnungDlg)
            {
                var grid = Find<DataGridView>(f, "gridView");
                Pumpen();
                grid.CurrentCell = grid[2, Enumerable.Range(0, grid.RowCount).First(i => $"{grid[0, i].Value}" == "1200")];
                grid.BeginEdit(true);
                grid.EditingControl.Text = "13411";
                grid.EndEdit();
                Pumpen();
                Klick(f, "backButton");
                return;
            }

            Klick(f, "zuordnenButton");
            Pumpen();
            zeilen = Find<DataGridView>(f, "myDataGridView1").Rows.Cast<DataGridViewRow>().Select(r => $"{r.Cells[0].Value} {r.Cells[2].Value}").ToList();
        }, _ => zeilen.Count > 0);

        Assert.Contains("134110 952,00", zeilen);
    }

    /// <summary>
    /// "Senden" in the balance sheet (BilanzDlg): the E-Bilanz from its items, shown as XML with
    /// the review log; sending it takes the ZM's way (ElsterVersand).
    /// </summary>
    [Fact]
    public async Task BilanzSendDlg_BuildsTheEBilanzFromTheBalanceSheetItems_AndWantsTheTaxNumber()
    {
        var client = await NewClient("d9");
        void Anzeigen(Form f)
        {
            if (f is BilanzDlg)
                Klick(f, "sendButton");
            else if (f is BilanzSendDlg)
            {
                Find<CheckBox>(f, "testCheckBox").Checked = true;
                Klick(f, "anzeigenButton");
            }
        }

        var meldungen = Oeffnen<BilanzDlg>(client, Anzeigen, m => m.Count == 1);
        Assert.Equal(["Fehler bei der E-Bilanz: Steuernummer ist nicht eingetragen."], meldungen);

        var stammdaten = client.Get<IStammdatenService>();
        var fst = await stammdaten.GetFst();
        var ma = fst.MandantenAdresse;
        await stammdaten.UpdateFst(fst with { MandantenAdresse = ma with { StNr = "27/123/45678", FaNr = 1127,
            Anschrift = ma.Anschrift with { Name1 = "Muster GmbH", Strasse = "Hauptstr. 1", Plz = "10115", Ort = "Berlin" } } });
        var xml = client.Get<IPathService>().BasePfad.Append("Druck", "Druck.xml");
        var log = "";
        meldungen = Oeffnen<BilanzDlg>(client, Anzeigen, _ =>
        {
            if (log == "") log = Application.OpenForms.OfType<BilanzSendDlg>().FirstOrDefault()?.Controls.Find("protokollTextBox", true)[0].Text ?? "";
            return xml.FileExists() && File.ReadAllText(xml.Path).Contains("</DatenTeil>");
        });
        Assert.Empty(meldungen);

        // bank 952 and receivable 1.000; VAT 152 and the profit 1.800 on the other side
        var bilanz = await xml.ReadAllTextAsync();
        Assert.Contains("Muster GmbH", bilanz);
        Assert.Equal(new[] { ("bs.ass", "1952.00"), ("bs.eqLiab", "1952.00"), ("is.netIncome", "1800.00") },
            Regex.Matches(bilanz, @"<de-gaap-ci:(bs\.ass|bs\.eqLiab|is\.netIncome) [^>]*>([-0-9.]+)<").Cast<Match>()
                .Select(m => (m.Groups[1].Value, m.Groups[2].Value)));
        Assert.Matches(@"13421 Guthaben bei Kreditinstituten +952,00", log);
    }
}
