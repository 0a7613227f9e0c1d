using System.Reflection;
using BaseForms;
using BaseForms.Services;
using CalriRo.Main;
using NodaTime;
using PdfSharpCore.Pdf.Content;
using PdfSharpCore.Pdf.Content.Objects;
using PdfSharpCore.Pdf.IO;
using SimpleInjector;
using Utilities.Enums;
using ZalnoMex;
using ZalnoMex.Auswertung.Print;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using ZalnoMex.Services;

namespace CalriRo.Tests;

/// <summary>
/// The bookkeeping's views, periods and master data as a user reaches them: MainView's toolbar,
/// menus, keys and grid (shown through MainViewTests' MitMainView), and the master-data dialogs.
/// A dialog gets what _shown holds for its type once it is on screen.
/// </summary>
public class AbrechnungJobsTests
{
    private static readonly LocalDate Maerz = new(2021, 3, 1);
    private const BindingFlags Intern = BindingFlags.Instance | BindingFlags.NonPublic;

    private readonly Dictionary<Type, Action<Form>> _shown = [];

    private Task<TestClient> NewClient(string nr, params (long, long, decimal, LocalDate, string)[] buchungen) =>
        TestClient.CreateAsync(nr, 2021, c =>
        {
            MainViewTests.RegisterMainView(c, typeof(SetKtoTextDlg), typeof(AbstimmDlg), typeof(AbrAbschl), typeof(AbrDlg), typeof(AbrZeit),
                typeof(KtoRahmenPrintDlg), typeof(PostenZuordnungDlg), typeof(AnlageVerDruckDlg));
            c.Register<PrintKontenDataService>();
            c.Register<PrintAnlagenService>();

            c.RegisterInitializer<Form>(form => form.Shown += (_, _) =>
            {
                if (_shown.TryGetValue(form.GetType(), out var aktion))
                    aktion(form);
            });
        }, buchungen);

    /// <summary>
    /// MainViewTests' MitMainView: MainView shown with the program's synchronization context;
    /// message boxes answered Yes, their captions returned. No button name: _shown answers the dialogs.
    /// </summary>
    private static List<string> MitMainView(TestClient client, Func<MainView, Task> schritte) => MainViewTests.MitMainView(client, "-", schritte);

    /// <summary>
    /// The messages and MainViewTests' synchronization context worked off, while a dialog waits.
    /// </summary>
    private static void Pumpen()
    {
        MainViewTests.Kontext.Abarbeiten();
        Application.DoEvents();
        Thread.Sleep(20);
    }


    private static T Find<T>(Control form, string name) where T : Control => (T)form.Controls.Find(name, true)[0];

    private static void Click(Form form, string button) => Find<Button>(form, button).PerformClick();

    /// <summary>
    /// A key pressed in the view: the form's dialog-key handling (MyForm) first, then KeyDown
    /// (KeyPreview), as the message loop hands it on.
    /// </summary>
    private static void Taste(Form view, Keys taste)
    {
        if (!(bool)typeof(MyForm).GetMethod("ProcessDialogKey", Intern)!.Invoke(view, [taste])!)
            typeof(Control).GetMethod("OnKeyDown", Intern)!.Invoke(view, [new KeyEventArgs(taste)]);
    }

    private static async Task Bis(Func<bool> bedingung, [System.Runtime.CompilerServices.CallerLineNumber] int zeile = 0)
    {
        for (var i = 0; i < 100 && !bedingung(); i++)
            await Task.Delay(100);
        Assert.True(bedingung(), $"Zeile {zeile}");
    }

    private static List<string> Spalte(DataGridView grid, string spalte) =>
        Enumerable.Range(0, grid.RowCount).Select(i => $"{grid[spalte, i].Value}").ToList();

    private static ToolStripItem Knopf(Form view, string name) => Find<ToolStrip>(view, "buttons").Items[name];

    private static ToolStripMenuItem Menue(Form view, string name) =>
        (ToolStripMenuItem)Find<MenuStrip>(view, "menu").Items.Cast<ToolStripMenuItem>()
            .Select(x => x.DropDownItems.Find(name, true).FirstOrDefault()).First(x => x != null)!;

    /// <summary>
    /// Journal, sort, search, account sheet and its views, sum list, Esc back, the reconciliation
    /// total and Ctrl+Z: each from MainView's own controls.
    /// </summary>
    [Fact]
    public async Task MainView_SortsSearchesOpensAccountAndSumList_GoesBackWithEsc_ReconcilesAndUndoes()
    {
        var client = await NewClient("a1", (1200, 8400, 119m, Maerz, "Erlöse A"), (1000, 8400, 59.5m, Maerz.PlusDays(1), "Erlöse Bar"));
        _shown[typeof(AbstimmDlg)] = form =>
        {
            Find<RadioButton>(form, "radioButton2").Checked = true;
            Find<GeldTextBox>(form, "abstimmTextBox").Text = "200,00";
            Click(form, "okButton");
        };
        var gesehen = new List<object>();

        var meldungen = MitMainView(client, async view =>
        {
            var grid = Find<MyDataGridView>(view, "gridView");
            var filter = Find<TextBox>(view, "filterTextbox");
            // J26: a header click sorts descending first, a second one ascending
            void Kopf(string spalte) => typeof(DataGridView).GetMethod("OnColumnHeaderMouseClick", Intern)!.Invoke(grid,
                [new DataGridViewCellMouseEventArgs(grid.Columns[spalte].Index, -1, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0))]);
            Kopf("text");
            await Bis(() => $"{grid["text", 0].Value}" == "Erlöse Bar");
            Kopf("text");
            await Bis(() => $"{grid["text", 0].Value}" == "Erlöse A");

            // J25: "Suchen/Filtern" (Ctrl+F) goes to the search box; its text narrows the journal
            Menue(view, "suchenFilternToolStripMenuItem").PerformClick();
            gesehen.Add(view.ActiveControl == filter);
            filter.Text = "Bar";
            await Bis(() => grid.RowCount == 1);
            gesehen.Add(grid["konto", 0].Value);
            filter.Text = "";
            await Bis(() => grid.RowCount == 2);

            // J27: a double click on the account opens its sheet (bank: the counter-account shown)
            var zeile = Spalte(grid, "konto").IndexOf("1200");
            grid.CurrentCell = grid["konto", zeile];
            typeof(DataGridView).GetMethod("OnCellDoubleClick", Intern)!.Invoke(grid, [new DataGridViewCellEventArgs(grid.Columns["konto"].Index, zeile)]);
            var konten = Find<ComboBox>(view, "buList");
            await Bis(() => $"{konten.SelectedItem}".StartsWith("1200") && grid.ColumnCount == 8 && grid.RowCount > 0);
            // the sheet is built more than once (account list, then the view): let it settle
            await Task.Delay(1000);
            gesehen.Add((Spalte(grid, "ggkto")[0], Find<Label>(view, "abrDatLabel").Text));
            Find<ComboBox>(view, "ktoViewModeComboBox").SelectedItem = "Abstimm";
            await Bis(() => Spalte(grid, "text").Any(x => x.StartsWith("Kontostand")));
            await Task.Delay(1000);

            // J29: Esc goes back to the journal and leaves the view open
            Taste(view, Keys.Escape);
            await Bis(() => grid.Columns.Contains("soll") && grid.RowCount == 2);
            gesehen.Add(view.Visible);

            // J28: the sum list; an account opened from it, Esc back to the list, Esc to the journal
            Knopf(view, "sumListButton").PerformClick();
            await Bis(() => grid.Columns.Contains("Saldo") && grid.RowCount == 4);
            gesehen.Add(string.Join(" ", Enumerable.Range(0, 4).Select(i => $"{grid["konto", i].Value}:{grid["Saldo", i].Value}")));
            grid.CurrentCell = grid["konto", 1];
            typeof(DataGridView).GetMethod("OnCellDoubleClick", Intern)!.Invoke(grid, [new DataGridViewCellEventArgs(0, 1)]);
            await Bis(() => $"{konten.SelectedItem}".StartsWith("1200") && grid.ColumnCount == 8);
            await Task.Delay(1000);
            Taste(view, Keys.Escape);
            await Bis(() => grid.Columns.Contains("Saldo") && grid.RowCount == 4);
            Taste(view, Keys.Escape);
            await Bis(() => grid.Columns.Contains("soll"));

            // J24: a manual reconciliation total, then an invoice booked against it
            Find<Button>(view, "abstimmSetzenButton").PerformClick();
            await Bis(() => Find<TextBox>(view, "abstimmResultatTextBox").Visible);
            await MainViewTests.Eingeben(view, "eingUms", "23,80");
            await MainViewTests.Eingeben(view, "eingGgk", "1000");
            await MainViewTests.Eingeben(view, "eingBlg", "3");
            await MainViewTests.Eingeben(view, "eingDat", "02.03");
            await MainViewTests.Eingeben(view, "eingKto", "8400");
            await MainViewTests.Eingeben(view, "eingText", "Storno");
            await Bis(() => grid.RowCount == 3);
            gesehen.Add(string.Join(" - ", new[] { "abstimmTextbox", "abstimmVerbuchtTextBox", "abstimmResultatTextBox" }.Select(x => Find<TextBox>(view, x).Text.Trim())));

            // J23: Ctrl+Z takes the booking back
            Taste(view, Keys.Control | Keys.Z);
            await Bis(() => grid.RowCount == 2);
            await Task.Delay(1000);
        });

        Assert.Empty(meldungen);
        Assert.Equal(new object[]
        {
            true, 1000L, ("8400", "S 119,00"), true, "1000:S 59,50 1200:S 119,00 1776:H 28,50 8400:H 150,00", "200,00 - 23,80 - 176,20"
        }, gesehen);
        Assert.Equal(["Erlöse A", "Erlöse Bar"], (await client.Get<IBuchungService>().GetBuchungen()).Select(x => x.Comment));
    }

    /// <summary>
    /// The account sheet's OPOS view numbers each booking as the journal does.
    /// </summary>
    [Fact]
    public async Task KontoOpos_ShowsTheJournalNumber()
    {
        var client = await NewClient("a9", (10000, 8400, 119m, Maerz, "RE 1"), (10000, 8400, 238m, Maerz, "RE 2"));
        var buchungen = await client.Get<IBuchungService>().GetBuchungen();

        var opos = await KtoView.GetKtoViewRows(buchungen, KtoViewMode.Opos, (await client.Get<IKontenService>().GetKto(10000))!);

        Assert.Equal(["1/01", "2/01"], opos.ktoViewRowsCache.Where(x => x.Nr != "").Select(x => x.Nr));
    }

    /// <summary>
    /// The account sheet's reconciliation view: the balance of a day follows that day's postings,
    /// also when the list starts with postings of other accounts.
    /// </summary>
    [Fact]
    public async Task KontoAbstimm_WritesTheBalanceOfEachDay()
    {
        var client = await NewClient("a11", (1200, 8400, 119m, Maerz, "Bank"), (1000, 8400, 10m, Maerz.PlusDays(1), "Bar 1"), (1000, 8400, 20m, Maerz.PlusDays(1), "Bar 2"));
        var buchungen = await client.Get<IBuchungService>().GetBuchungen();

        var rows = await KtoView.GetKtoViewRows(buchungen, KtoViewMode.Abstimm, (await client.Get<IKontenService>().GetKto(1000))!);

        Assert.Equal(["Bar 1", "Bar 2", "Kontostand 02.03.2021"], rows.ktoViewRowsCache.Select(x => x.Text));
    }

    /// <summary>
    /// The "Abrechnung" menu: a new period, all periods shown and the current one only, an older
    /// period refused for deletion (its bookings stay), the last one deleted with its bookings,
    /// and the end date of the current period set.
    /// </summary>
    [Fact]
    public async Task AbrechnungMenu_NewShowAll_DeletesOnlyTheLastPeriod_AndSetsTheEndDate()
    {
        var client = await NewClient("a2", (1200, 8400, 119m, Maerz, "März"));
        async Task<Fst> Fst() => await client.Get<IStammdatenService>().GetFst();
        _shown[typeof(AbrAbschl)] = form => Click(form, "okButton");
        var periode = 0;
        _shown[typeof(AbrDlg)] = form =>
        {
            var liste = Find<ListBox>(form, "abrListBox");
            for (var i = 0; i < 100 && liste.Items.Count < 2; i++)
                Pumpen();

            liste.SelectedIndex = periode;
            Click(form, "okButton");
        };
        _shown[typeof(AbrZeit)] = form =>
        {
            Find<DateTimePicker>(form, "dateTimePicker").Value = new DateTime(2021, 3, 31);
            Click(form, "ok");
        };
        var zeilen = new List<int>();

        var meldungen = MitMainView(client, async view =>
        {
            var grid = Find<MyDataGridView>(view, "gridView");
            Menue(view, "neueAbrechnungToolStripMenuItem").PerformClick();
            await Bis(async () => (await Fst()).AktAbrNr == 2);
            Assert.True((await client.BookAsync(1200, 8400, 23.8m, Maerz.PlusDays(10), "April")).Success);

            // J35: all periods, then the current one only
            Knopf(view, "showAllButton").PerformClick();
            await Bis(() => grid.RowCount == 2);
            Menue(view, "nurAktuelleAbrechnungToolStripMenuItem").PerformClick();
            await Bis(() => grid.RowCount == 1);
            zeilen.Add(grid.RowCount);

            // J32: from period 1 refused, from the last one done
            Menue(view, "oeffnenToolStripMenuItem").PerformClick();
            await Bis(async () => (await Fst()).AktAbrNr == 1);
            Menue(view, "loeschenToolStripMenuItem").PerformClick();
            await Task.Delay(1500);
            zeilen.Add((await client.Get<IBuchungService>().GetBuchungen()).Count);
            periode = 1;
            Menue(view, "oeffnenToolStripMenuItem").PerformClick();
            await Bis(async () => (await Fst()).AktAbrNr == 2);
            Menue(view, "loeschenToolStripMenuItem").PerformClick();
            await Bis(async () => (await Fst()).GetLastAbrNr() == 1);
            await Bis(() => grid.RowCount == 1);
            await Task.Delay(1000);

            // J34: the end of the current period
            Menue(view, "zeitreumSetzenToolStripMenuItem").PerformClick();
            await Bis(async () => (await Fst()).GetAktAbrBis() == new LocalDate(2021, 3, 31));
            // the handlers' view updates done before the view closes
            await Task.Delay(1000);
        });

        Assert.Equal(["Abrechnung löschen", "Abrechnung löschen", "Abrechnung löschen"], meldungen);
        Assert.Equal([1, 2], zeilen);
        Assert.Equal("März", Assert.Single(await client.Get<IBuchungService>().GetBuchungen()).Comment);
    }

    /// <summary>
    /// J30: monthly periods go on past May; period 6 ends with June.
    /// </summary>
    [Fact]
    public async Task NeueAbrechnung_MonthlyPeriods_GoOnPastMay()
    {
        var client = await TestClient.CreateAsync("a7");
        for (var i = 0; i < 5; i++)
            Assert.True((await client.Get<IAbrechnungsService>().NewAbr(false, client.Get<IBuchungenImportService>().AddBuchArray)).Success);
        Assert.Equal(new LocalDate(2021, 6, 30), (await client.Get<IStammdatenService>().GetFst()).GetAktAbrBis());
    }

    private static async Task Bis(Func<Task<bool>> bedingung, [System.Runtime.CompilerServices.CallerLineNumber] int zeile = 0)
    {
        for (var i = 0; i < 100 && !await bedingung(); i++)
            await Task.Delay(100);
        Assert.True(await bedingung(), $"Zeile {zeile}");
    }

    /// <summary>
    /// J43: with cost centres on (master data "Kostenstellen"), the entry line takes a cost centre
    /// after the account; the booking carries it and the cost centre is added to the client.
    /// </summary>
    [Fact]
    public async Task EntryLine_WithCostCentres_BooksTheCostCentre_AndAddsIt()
    {
        var client = await NewClient("a3", (1200, 8400, 119m, Maerz, "März"));
        await client.Get<IStammdatenService>().EnableKst(true);

        var meldungen = MitMainView(client, async view =>
        {
            await MainViewTests.Eingeben(view, "eingUms", "50,00");
            await MainViewTests.Eingeben(view, "eingGgk", "8400");
            await MainViewTests.Eingeben(view, "eingBlg", "2");
            await MainViewTests.Eingeben(view, "eingDat", "01.03");
            await MainViewTests.Eingeben(view, "eingKto", "1200");
            Find<TextBox>(view, "eingKst").Text = "12";
            await MainViewTests.Eingeben(view, "eingText", "Kst");
        });

        Assert.Empty(meldungen);
        Assert.Equal(12, (await client.Get<IBuchungService>().GetBuchungen()).Single(x => x.Comment == "Kst").Kst);
        Assert.NotNull(await client.Get<IKostenstellenService>().GetKst(12));
        // a lower number goes in before it
        Assert.True((await client.Get<IKostenstellenService>().KstAdd(new Kst(5, "Vertrieb"))).Success);
        Assert.Equal([5, 12], (await client.Get<IStammdatenService>().GetFst()).Kst.Select(x => x.Nummer));
    }

    /// <summary>
    /// J38: "Drucken" of the chart of accounts: "Nur Kontentext" prints number and text only,
    /// "Mit Funktionen" the positions as well (more text on the page).
    /// </summary>
    [Fact]
    public async Task KtoRahmenPrintDlg_PrintsTextOnly_OrWithTheFunctions()
    {
        var client = await NewClient("a4", (1200, 8400, 119m, Maerz, "März"), (1000, 4930, 10m, Maerz, "Papier"));
        var texte = new List<int>();
        foreach (var knopf in new[] { "radioButton8", "radioButton9" })
        {
            Assert.Empty(DruckDlgTests.Oeffnen<KtoRahmenPrintDlg>(client, form =>
            {
                Find<RadioButton>(form, knopf).Checked = true;
                Click(form, "button1");
            }));
            var pdf = (await client.Get<IMandantPathService>().GetMandPfad()).Append("KtoPlan.pdf").Path;
            using var doc = PdfReader.Open(pdf, PdfDocumentOpenMode.Import);
            texte.Add(ContentReader.ReadContent(doc.Pages[0]).OfType<COperator>().Count(x => x.OpCode.Name == "Tj"));
        }

        Assert.True(texte[1] > texte[0] + 5, string.Join(", ", texte));
    }

    /// <summary>
    /// J41: GuV positions assigned to accounts in PostenZuordnungDlg; a position beyond the chart
    /// is refused and the account keeps the one before.
    /// </summary>
    [Fact]
    public async Task PostenZuordnungDlg_AssignsTheGuvPosition_AndRefusesOneTooLarge()
    {
        var client = await NewClient("a5", (1200, 8400, 119m, Maerz, "März"));
        var meldungen = DruckDlgTests.Oeffnen<PostenZuordnungDlg>(client, form =>
        {
            Find<RadioButton>(form, "guvRadioButton").Checked = true;
            var grid = Find<DataGridView>(form, "gridView");
            for (var i = 0; i < 100 && !Enumerable.Range(0, grid.RowCount).Any(i => $"{grid[0, i].Value}" == "8400"); i++)
                Pumpen();
            var zeile = Enumerable.Range(0, grid.RowCount).First(i => $"{grid[0, i].Value}" == "8400");
            foreach (var posten in new[] { "5", "2500" })
            {
                grid.CurrentCell = grid[2, zeile];
                grid.BeginEdit(true);
                grid.EditingControl.Text = posten;
                grid.EndEdit();
                for (var i = 0; i < 25; i++)
                    Pumpen();
            }

            Click(form, "backButton");
        });

        Assert.Equal(["Fehler: GuV-Posten größer als 22."], meldungen);
        Assert.Equal(5, (await client.Get<IKontenService>().GetKto(8400))!.Guv);
    }

    /// <summary>
    /// J40: "Anlagen drucken" > "Word" writes the register as RTF, under the stored options (AfA
    /// column, one account only); with no assets on that account it says so.
    /// </summary>
    [Fact]
    public async Task AnlageVerDruckDlg_WritesTheRegister_OfTheChosenAccount()
    {
        var client = await NewClient("a6", (420, 1200, 1190m, Maerz, "Schreibtisch"), (480, 1200, 800m, Maerz, "Laptop"));
        var konten = client.Get<IKontenService>();
        foreach (var (nr, text, ahk) in new[] { (420L, "Schreibtisch", 1000m), (480L, "Laptop", 800m) })
        {
            var kto = (await konten.GetKto(nr))!;
            await konten.UpdateKonto(kto.Id, kto.AddKontoAnlage(new Anlage(1) { Text = text, Datum = Maerz, Ahk = ahk, Zugang = ahk, Afa = 100m, BwEnde = ahk - 100m }));
        }

        var param = client.Get<IParamService>();
        var p = await param.Get();
        p.AusgabeAfa = true;
        p.KtoVon = 480;
        await param.Set(p);

        Assert.Empty(DruckDlgTests.Oeffnen<AnlageVerDruckDlg>(client, form => Click(form, "wordButton")));
        var rtf = await client.Get<Utilities.Interfaces.IPathService>().GetPrintPath("rtf").ReadAllTextAsync();
        Assert.Contains("Laptop", rtf);
        Assert.Contains("700,00", rtf);
        Assert.DoesNotContain("Schreibtisch", rtf);

        p = await param.Get();
        p.KtoVon = 1200;
        await param.Set(p);
        Assert.Equal(["Anlagen drucken: Keine Anlagen vorhanden."], DruckDlgTests.Oeffnen<AnlageVerDruckDlg>(client, form => Click(form, "wordButton"), m => m.Count == 1));
    }
}
