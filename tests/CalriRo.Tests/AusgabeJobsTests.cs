using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using CalriRo.Main;
using NodaTime;
using PdfSharpCore.Pdf;
using PdfSharpCore.Pdf.IO;
using SimpleInjector;
using SimpleInjector.Diagnostics;
using Utilities.Extension;
using Utilities.Interfaces;
using ZalnoMex;
using ZalnoMex.Auswertung.Print;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using static CalriRo.Tests.DruckDlgTests;

namespace CalriRo.Tests;

/// <summary>
/// The prints of "Mandant > Ausgabe" as the program starts them: the menu handlers of MainView and
/// the print dialogs opened through the form opener, on a client booked over two periods.
/// </summary>
public class AusgabeJobsTests
{
    private static LocalDate Am(int monat, int tag) => new(2021, monat, tag);

    /// <summary>
    /// SKR03, 2021. Period 1 (to 31.03): revenue 1.190 at 19 % to the bank, a cash sale of 107 at
    /// 7 %, goods for 238 from the bank, invoice R17 of 595 to debtor 10000, office supplies for
    /// 59,50 in cash. Period 2 (to 30.06): invoice R18 of 357 to debtor 10001, 300 paid on R17 to
    /// the bank, office supplies for 119 from the bank. The year: revenue 1.900, costs 350, profit
    /// 1.550; VAT 349 less input VAT 66,50.
    /// </summary>
    private static async Task<TestClient> NewClient(string nr)
    {
        var client = await TestClient.CreateAsync(nr, 2021, c =>
        {
            Register(c);
            foreach (var t in new[] { typeof(PrintKontenService), typeof(PrintOposService), typeof(PrintGuVService), typeof(PrintGuVKontenService), typeof(PrintUstvaService) })
                c.Register(t);
            foreach (var form in new[] { typeof(KtoPrintDlg), typeof(OposPrintDlg), typeof(GuvGridDlg), typeof(GuVPrintDlg), typeof(UstvaDlg) })
            {
                var reg = Lifestyle.Transient.CreateRegistration(form, c);
                reg.SuppressDiagnosticWarning(DiagnosticType.DisposableTransientComponent, "FormOpener disposes");
                c.AddRegistration(form, reg);
            }
        }, (1200, 8400, 1190m, Am(1, 10), "Erlöse"), (1000, 8300, 107m, Am(1, 15), "Barverkauf"), (1200, 3400, -238m, Am(2, 15), "Wareneingang"));
        foreach (var konto in new long[] { 4930, 10000, 10001 })
            await client.Get<IKontenService>().AddKonto(new KtoArgs(konto, ""));
        await Abrechnung(client, Am(3, 31), false);
        await Buchen(client, (10000, 8400, 595m, Am(3, 10), "Rechnung 17", "R17"), (1000, 904930, -59.50m, Am(3, 20), "Bürobedarf bar", "4"));
        await Abrechnung(client, Am(6, 30), true);
        await Buchen(client, (10001, 8400, 357m, Am(4, 10), "Rechnung 18", "R18"), (1200, 10000, 300m, Am(4, 20), "Zahlung R17", "R17"),
            (1200, 904930, -119m, Am(5, 15), "Bürobedarf", "5"));
        return client;
    }

    /// <summary>
    /// The current period runs to bis, after a new one is begun when neu holds.
    /// </summary>
    private static async Task Abrechnung(TestClient client, LocalDate bis, bool neu)
    {
        var abr = client.Get<IAbrechnungsService>();
        if (neu)
            await abr.NewAbr(false, client.Get<IBuchungenImportService>().AddBuchArray);
        Assert.True((await abr.SetAbrBis((await client.Get<IStammdatenService>().GetFst()).AktAbrNr, bis)).Success);
    }

    private static async Task Buchen(TestClient client, params (long Konto, long GgKonto, decimal Betrag, LocalDate Datum, string Text, string Beleg)[] buchungen)
    {
        foreach (var b in buchungen)
        {
            var res = await client.BookAsync(b.Konto, b.GgKonto, b.Betrag, b.Datum, b.Text, b.Beleg);
            Assert.True(res.Success, res.Error.EMessage);
        }
    }

    private static ICustomPath DruckPfad(TestClient client, string ext) => client.Get<IPathService>().BasePfad.Append("Druck", "Druck." + ext);

    /// <summary>
    /// The words the pages of a PDF show, in the order they are drawn.
    /// </summary>
    private static string PdfText(ICustomPath datei)
    {
        using var pdf = PdfReader.Open(datei.Path, PdfDocumentOpenMode.ReadOnly);
        var inhalt = pdf.Pages.Cast<PdfPage>().SelectMany(p => Enumerable.Range(0, p.Contents.Elements.Count)
            .Select(i => Encoding.GetEncoding(1252).GetString(p.Contents.Elements.GetDictionary(i).Stream.UnfilteredValue)));
        return string.Join(" ", inhalt.SelectMany(s => Regex.Matches(s, @"\((.*?)\) ?Tj").Cast<Match>().Select(m => m.Groups[1].Value)));
    }

    /// <summary>
    /// Clicks the menu item of MainView and waits for the file the print writes (none: a while).
    /// </summary>
    private static async Task Menue(MainView view, string item, ICustomPath? datei = null)
    {
        if (datei?.FileExists() == true)
            datei.Delete();
        ((ToolStripMenuItem)typeof(MainView).GetField(item, BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(view)!).PerformClick();
        for (var i = 0; i < (datei == null ? 20 : 300) && !(datei?.FileExists() ?? false); i++)
            await Task.Delay(100);
        await Task.Delay(300);
    }

    [Fact]
    public async Task MainView_CashBook_Bwa_AndReminders_ComeFromTheBookings_OrSayThereIsNone()
    {
        var client = await MainViewTests.NewClient("aj1");
        foreach (var konto in new long[] { 1000, 8300, 10000 })
            await client.Get<IKontenService>().AddKonto(new KtoArgs(konto, ""));
        // default interest from the third level on
        var stammdaten = client.Get<IStammdatenService>();
        await stammdaten.SetMahnTage(14, (await stammdaten.GetFst()).MahnTage, 5m, 3);
        var (kasse, bwaDruck, mahnung) = ("", "", "");

        var meldungen = MainViewTests.MitMainView(client, "okButton", async view =>
        {
            // nothing booked on the cash account, no invoice open
            await Menue(view, "grundbuchKasseToolStripMenuItem");
            await Menue(view, "toolStripMenuItem3");

            // period 1: a cash sale of 107 at 7 %, invoice R17 of 595; period 2: a cash sale of 214
            // at 7 %, revenue of 119 to the bank
            await Buchen(client, (1000, 8300, 107m, Am(3, 1), "Barverkauf", "1"), (10000, 8400, 595m, Am(3, 5), "Rechnung 17", "R17"));
            await Abrechnung(client, Am(6, 30), true);
            await Buchen(client, (1000, 8300, 214m, Am(4, 10), "Barverkauf", "2"), (1200, 8400, 119m, Am(4, 12), "Erlöse", "3"));
            // bought in: 100 of services (BWA line 6) and 50 of materials moved to BWA line 8
            var konten = client.Get<IKontenService>();
            foreach (var konto in new long[] { 3000, 3100 })
                await konten.AddKonto(new KtoArgs(konto, ""));
            var material = (await konten.GetKto(3000))!;
            await konten.UpdateKonto(material.Id, material.SetKontoBwa(8).Value);
            await Buchen(client, (1200, 3100, -100m, Am(5, 2), "Montage", "4"), (1200, 3000, -50m, Am(5, 3), "Material", "5"));

            await Menue(view, "grundbuchKasseToolStripMenuItem", DruckPfad(client, "pdf"));
            kasse = PdfText(DruckPfad(client, "pdf"));
            await Menue(view, "bWAToolStripMenuItem", DruckPfad(client, "pdf"));
            bwaDruck = PdfText(DruckPfad(client, "pdf"));
            await Menue(view, "toolStripMenuItem3", DruckPfad(client, "rtf"));
            mahnung = await DruckPfad(client, "rtf").ReadAllTextAsync();
        });

        Assert.Equal(["Grundbuch / Kasse", "Mahnungen"], meldungen);
        // cash book of period 2: opening balance 107 from period 1, 214 received, closing 321
        Assert.Contains("214,00 Einnahmen / Ausgaben 107,00 321,00 Anfangs-", kasse);
        // the header names the cash account beside its number
        Assert.Contains("1000 Kasse", kasse);
        // BWA revenue: 300 in period 2 (200 + 100 net), 900 in the year
        var bwa = (await client.Get<IStammdatenService>().GetFst()).BwaData.Single().Posten;
        Assert.Equal((300m, 900m), (bwa[0].JvzDec, bwa[30].JvzDec));
        // the shares in percent: period and year all revenue
        Assert.Contains("Umsatzerlöse 300,00 100,00 900,00 100,00", bwaDruck);
        // the goods line sums lines 5 to 9 once, and the services have no row of their own
        Assert.Contains("Rohertag 150,00 50,00 - 300,00 750,00", bwaDruck);
        Assert.DoesNotContain("Fremdleistungen", bwaDruck);
        Assert.Contains("Kundennummer 10000", mahnung);
        Assert.Contains("595,00", mahnung);
        // the invoice is overdue for years: third level, with interest
        Assert.Contains("Verzugszinsen", mahnung);
        // no bank in the master data: the bank line goes
        Assert.DoesNotContain("IBAN", mahnung);
        // the reminder's margin stays in its own document; later prints keep theirs on the page
        Assert.True(new MigraDocCore.DocumentObjectModel.Document().DefaultPageSetup.LeftMargin.Point < 100);
    }

    [Fact]
    public async Task KtoPrintDlg_WritesTheSheetsWithTheYearsMovements_AndNamesAnEmptyRange()
    {
        var client = await NewClient("aj2");
        void Bereich(Form f, string konten)
        {
            Find<RadioButton>(f, "radioButton2").Checked = true;
            Find<TextBox>(f, "textBox1").Text = konten;
            Klick(f, "csvButton");
        }

        var meldungen = Oeffnen<KtoPrintDlg>(client, f => Bereich(f, "5000-5999"), m => m.Count == 1);
        Assert.Equal(["Fehler bei der Ausgabe: Keine Buchungen zu den Konten von 5000 bis 5999"], meldungen);

        Oeffnen<KtoPrintDlg>(client, f => Bereich(f, "1000-10001"));
        var csv = await Druck(client, "csv");
        // no opening balances; the year's debit and credit, the balance
        Assert.Contains("EB-Wert:;0,00;Saldo:;1.133,00 S;;;1.490,00;357,00;;", csv);
        Assert.Contains("20.04;0;10000;Zahlung R17;;R17;300;0;", csv);
        Assert.Contains("EB-Wert:;0,00;Saldo:;295,00 S;;;595,00;300,00;;", csv);
    }

    [Fact]
    public async Task OposPrintDlg_ListsTheOpenInvoicesOfTheDebtors_AndWantsAnAccountGroup()
    {
        var client = await NewClient("aj3");
        var rtf = DruckPfad(client, "rtf");
        // the list is written asynchronously: done once the document is closed
        bool Geschrieben(List<string> _) => rtf.FileExists() && File.ReadAllText(rtf.Path).TrimEnd().EndsWith("}");
        var meldungen = Oeffnen<OposPrintDlg>(client, f =>
        {
            Find<RadioButton>(f, "alleKonten").Checked = true;
            Find<CheckBox>(f, "debCheck").Checked = false;
            Find<CheckBox>(f, "kredCheck").Checked = false;
            Klick(f, "button1");
        }, m => m.Count == 1);
        Assert.Equal(["Keine Konten: Keine Konten angegeben"], meldungen);

        Oeffnen<OposPrintDlg>(client, f =>
        {
            Find<RadioButton>(f, "alleKonten").Checked = true;
            Find<CheckBox>(f, "debCheck").Checked = true;
            Klick(f, "button1");
        }, Geschrieben);
        var liste = await rtf.ReadAllTextAsync();
        // R17: 595 less 300 paid, R18: 357; together 652
        Assert.Contains("*** 295,00", liste);
        Assert.Contains("*** 357,00", liste);
        Assert.Contains("652,00", liste);

        // the creditors alone: an open supplier invoice of 119 sums to a credit
        await client.Get<IKontenService>().AddKonto(new KtoArgs(70000, ""));
        await Buchen(client, (70000, 904930, -119m, Am(5, 20), "Rechnung L1", "L1"));
        rtf.Delete();
        Oeffnen<OposPrintDlg>(client, f =>
        {
            Find<RadioButton>(f, "alleKonten").Checked = true;
            Find<CheckBox>(f, "debCheck").Checked = false;
            Find<CheckBox>(f, "kredCheck").Checked = true;
            Klick(f, "button1");
        }, Geschrieben);
        Assert.Matches(@"(?s)SUMME .*119,00-\}\\cell", await rtf.ReadAllTextAsync());
    }

    [Fact]
    public async Task GuvGridDlg_PrintsTheCashBasisStatement_WithVatReceivedAsIncomeAndPaidAsCost()
    {
        var client = await NewClient("aj4");
        var rtf = DruckPfad(client, "rtf");
        var (posten, ergebnis) = ("", "");
        Oeffnen<GuvGridDlg>(client, f =>
        {
            if (f is GuvGridDlg)
            {
                // the items as the E/A method counts them (E/A is preset), then the accounts behind
                // them, with the balances as booked (credit negative)
                posten = Find<DataGridView>(f, "guvGridView").Rows.Cast<DataGridViewRow>()
                    .Single(r => $"{r.Cells[1].Value}" == "Ergebnis").Cells[2].Value?.ToString() ?? "";
                Find<RadioButton>(f, "eaRadioButton").Checked = true;
                Klick(f, "button1");
                ergebnis = Find<DataGridView>(f, "guvGridView").Rows.Cast<DataGridViewRow>()
                    .Single(r => $"{r.Cells[2].Value}" == "Ergebnis").Cells[3].Value?.ToString() ?? "";
            }

            Klick(f, "wordButton");
        }, _ => rtf.FileExists());
        Assert.Equal(("1.832,50", "-1.832,50"), (posten, ergebnis));
        var guv = await rtf.ReadAllTextAsync();
        // 1.900 revenue + 349 VAT received - 200 goods - 216,50 costs (150 + 66,50 input VAT)
        Assert.Contains("KONTENNACHWEIS", guv);
        Assert.Contains("349,00", guv);
        Assert.Contains("-216,50", guv);
        Assert.Contains("1.832,50", guv);
    }

    [Fact]
    public async Task BilanzDlg_ShowsAssetsEqualToLiabilitiesAndProfit_AndWarnsWhenAnAccountHasNoItem()
    {
        var client = await NewClient("aj5");
        List<string> Zeilen(TestClient c, out List<string> meldungen)
        {
            Form? dlg = null;
            var zeilen = new List<string>();
            meldungen = Oeffnen<BilanzDlg>(c, f => dlg = f, _ =>
            {
                zeilen = dlg == null ? [] : Find<DataGridView>(dlg, "myDataGridView1").Rows.Cast<DataGridViewRow>()
                    .Select(r => $"{r.Cells[0].Value} {r.Cells[1].Value} {r.Cells[2].Value}".Trim()).ToList();
                return zeilen.Any(z => z.StartsWith("Summe Passiva"));
            });
            return zeilen;
        }

        var bilanz = Zeilen(client, out var meldungen);
        Assert.Empty(meldungen);
        Assert.Equal(["132110 Ford. aus LuL 652,00", "134110 Kassenbestand 47,50", "134210 Guthaben bei Kreditinstituten 1.133,00", "Summe Aktiva 1.832,50",
            "216410 Jahresüberschuss 1.550,00", "241900 Umsatzsteuerverbindlichkeiten 282,50", "Summe Passiva 1.832,50"], bilanz.Where(z => z != "").ToList());

        // the totals are drawn in the grid; "Word" writes the items and totals shown
        var dunkel = 0;
        Oeffnen<BilanzDlg>(client, f =>
        {
            var grid = Find<DataGridView>(f, "myDataGridView1");
            using var bild = new Bitmap(grid.Width, grid.Height);
            grid.DrawToBitmap(bild, new Rectangle(Point.Empty, grid.Size));
            var zelle = grid.GetCellDisplayRectangle(1, grid.Rows.Cast<DataGridViewRow>().Single(r => $"{r.Cells[1].Value}" == "Summe Aktiva").Index, false);
            dunkel = Enumerable.Range(zelle.Left, zelle.Width).Sum(x => Enumerable.Range(zelle.Top, zelle.Height).Count(y => bild.GetPixel(x, y).GetBrightness() < 0.3));
            Klick(f, "wordButton");
        });
        Assert.True(dunkel > 100, $"{dunkel} dark pixels");
        var zellen = Regex.Matches(await Druck(client, "rtf"), @"\{\\plain\S* ([^}]*)\}\\cell").Cast<Match>().Select(m => m.Groups[1].Value).Where(z => z != "");
        Assert.Contains("132110 Ford. aus LuL 652,00 134110 Kassenbestand 47,50 134210 Guthaben bei Kreditinstituten 1.133,00 Summe Aktiva 1.832,50 " +
            "216410 Jahres\\'fcberschuss 1.550,00 241900 Umsatzsteuerverbindlichkeiten 282,50 Summe Passiva 1.832,50", string.Join(" ", zellen));

        // the cash account taken off the balance sheet: the profit no longer agrees with the GuV
        var konten = client.Get<IKontenService>();
        var kasse = (await konten.GetKto(1000))!;
        await konten.UpdateKonto(kasse.Id, kasse.SetKontoBil(0, true).Value);
        bilanz = Zeilen(client, out meldungen);
        Assert.Equal([": Gewinn stimmt nicht mit dem Gewinn aus der GuV überein."], meldungen);
        Assert.Contains("Summe Aktiva 1.785,00", bilanz);
    }

    [Fact]
    public async Task UstvaDlg_PrintsTheQuarterOfThePeriod_AndKeepsQuarterlyFiling()
    {
        var client = await NewClient("aj6");
        Oeffnen<UstvaDlg>(client, f =>
        {
            Find<RadioButton>(f, "quartalRadioButton").Checked = true;
            Klick(f, "wordButton");
        });
        var ustva = await Druck(client, "rtf");
        // second quarter: R18 at 19 % (300 and 57), input VAT 19, payable 38
        Assert.Contains("II/21", ustva);
        Assert.Contains("300,00", ustva);
        Assert.Contains("57,00", ustva);
        Assert.Contains("19,00", ustva);
        Assert.Contains("38,00", ustva);
        Assert.DoesNotContain("1.190,00", ustva);
        Assert.Equal(1, (await client.Get<IStammdatenService>().GetFst()).UstvaZeitraum);
    }
}
