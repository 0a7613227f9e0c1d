using System.Reflection;
using BaseForms;
using CalriRo.Main;
using NodaTime;
using SimpleInjector;
using Utilities.Enums;
using ZalnoMex;
using ZalnoMex.Auswertung.Print;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using ZalnoMex.Services;
using ZalnoMex.ValueObjects;

namespace CalriRo.Tests;

/// <summary>
/// Booking entry and editing in MainView as a user works it: the amount typed key by key, the
/// "Bearbeiten" menu, keys in the grid, the account list while typing, recurring bookings.
/// </summary>
public class BuchenJobsTests
{
    private static readonly MethodInfo OnKeyPress = typeof(Control).GetMethod("OnKeyPress", BindingFlags.Instance | BindingFlags.NonPublic)!;
    private static readonly MethodInfo ProcessKeyMessage = typeof(Control).GetMethod("ProcessKeyMessage", BindingFlags.Instance | BindingFlags.NonPublic)!;
    private static readonly LocalDate Jan15 = new(2021, 1, 15), Jan20 = new(2021, 1, 20);

    /// <summary>
    /// A client with the bookings, MainView and the dialogs it opens here, registered as
    /// Program.Bootstrap registers them.
    /// </summary>
    private static Task<TestClient> NeuerMandant(string nr, params (long, long, decimal, LocalDate, string)[] buchungen) =>
        TestClient.CreateAsync(nr, 2021, c => MainViewTests.RegisterMainView(c, typeof(SetKtoTextDlg), typeof(ErwBuDetailDlg), typeof(KtoSelDlg), typeof(OposWahl), typeof(OposSkonto)), buchungen);

    private static ToolStripItem Menue(Form view, string menue, string eintrag) =>
        ((ToolStripMenuItem)MainViewTests.Find<MenuStrip>(view, "menu").Items[menue]).DropDownItems[eintrag];

    private static async Task Bis(Func<bool> bedingung)
    {
        for (var i = 0; i < 50 && !bedingung(); i++)
            await Task.Delay(100);
    }

    /// <summary>
    /// Answers the dialog of type T once it is on screen.
    /// </summary>
    private static System.Windows.Forms.Timer Antworten<T>(Func<T, bool> antwort) where T : Form
    {
        var timer = new System.Windows.Forms.Timer { Interval = 20 };
        timer.Tick += (_, _) =>
        {
            if (Application.OpenForms.OfType<T>().FirstOrDefault() is { } dlg && antwort(dlg))
                timer.Stop();
        };
        timer.Start();
        return timer;
    }

    private static async Task<List<Bu>> Buchungen(TestClient client) => (await client.Get<IBuchungService>().GetBuchungen()).ToList();

    /// <summary>
    /// A key typed on the control as the message loop hands it on: key down, then its character,
    /// each through PreProcessControlMessage (PreviewKeyDown, command and dialog keys) first. A
    /// control the key down has closed (an editing control after Esc) gets no character.
    /// </summary>
    private static void Tippen(Control control, Keys taste, char zeichen)
    {
        foreach (var (msg, wParam) in new[] { (0x100, (int)taste), (0x102, (int)zeichen) }.TakeWhile(_ => !control.IsDisposed))
        {
            var m = Message.Create(control.Handle, msg, (IntPtr)wParam, IntPtr.Zero);
            if (control.PreProcessControlMessage(ref m) != PreProcessControlState.MessageProcessed)
                ProcessKeyMessage.Invoke(control, [m]);
        }
    }

    /// <summary>
    /// The amount typed key by key comes in from the right (cents first); "Bearbeiten": a booking
    /// copied and inserted (Insert key) after another, one changed in its details ("Buchung
    /// ändern"), one deleted.
    /// </summary>
    [Fact]
    public async Task Bearbeiten_CopyInsertChangeDelete_AfterTheAmountTypedKeyByKey()
    {
        var client = await NeuerMandant("bj1");
        var zeilen = new List<int>();
        List<Bu> eingefuegt = [];
        using var aendern = Antworten<ErwBuDetailDlg>(dlg =>
        {
            MainViewTests.Find<TextBox>(dlg, "beleg2TextBox").Text = "RE-17";
            MainViewTests.Find<Button>(dlg, "okButton").PerformClick();
            return true;
        });

        var meldungen = MainViewTests.MitMainView(client, "-", async view =>
        {
            var betrag = MainViewTests.Find<TextBox>(view, "eingUms");
            betrag.Focus();
            foreach (var taste in "119,00")
                betrag.SelectedText = taste.ToString();
            Assert.Equal("119,00", betrag.Text);
            MainViewTests.OnKeyDown.Invoke(betrag, [new KeyEventArgs(Keys.Enter)]);
            await Task.Delay(300);
            foreach (var (feld, text) in new[] { ("eingGgk", "8400"), ("eingBlg", "1"), ("eingDat", "01.01"), ("eingKto", "1200"), ("eingText", "Miete"),
                         ("eingUms", "50,00"), ("eingGgk", "8400"), ("eingBlg", "2"), ("eingDat", "02.01"), ("eingKto", "1200"), ("eingText", "Porto") })
                await MainViewTests.Eingeben(view, feld, text);
            var grid = MainViewTests.Find<MyDataGridView>(view, "gridView");
            zeilen.Add(grid.RowCount);

            grid.SelectRow(0);
            Menue(view, "bearbeitenToolStripMenuItem", "buchungKopierenToolStripMenuItem").PerformClick();
            await Task.Delay(200);
            grid.ClearSelection();
            grid.SelectRow(1);
            MainViewTests.OnKeyDown.Invoke(grid, [new KeyEventArgs(Keys.Insert)]);
            await Bis(() => grid.RowCount == 3);
            zeilen.Add(grid.RowCount);
            eingefuegt = await Buchungen(client);

            grid.ClearSelection();
            grid.SelectRow(2);
            Menue(view, "bearbeitenToolStripMenuItem", "buchungÄndernToolStripMenuItem").PerformClick();
            await Bis(() => !aendern.Enabled);
            await Task.Delay(300);

            grid.ClearSelection();
            grid.SelectRow(0);
            Menue(view, "bearbeitenToolStripMenuItem", "buchungLöschenToolStripMenuItem").PerformClick();
            await Bis(() => grid.RowCount == 2);
            zeilen.Add(grid.RowCount);
        });

        Assert.Equal([2, 3, 2], zeilen);
        Assert.Equal([("Miete", 119m), ("Porto", 50m), ("Miete", 119m)], eingefuegt.Select(x => (x.Comment, x.Betrag.InEur)));
        var rest = await Buchungen(client);
        Assert.Equal(["Porto", "Miete"], rest.Select(x => x.Comment).OrderByDescending(x => x));
        Assert.Equal("RE-17", rest.Single(x => x.Comment == "Miete").Beleg2);
        Assert.Equal(["Buchung löschen"], meldungen);
    }

    /// <summary>
    /// A booking changed (ReplaceBu: the new one after the old, the old one deleted) keeps its
    /// number, and so do the later ones.
    /// </summary>
    [Fact]
    public async Task Aendern_KeepsTheNumbersOfTheJournal()
    {
        var client = await NeuerMandant("bj9", (1200, 8400, 119m, Jan15, "Erlöse"), (1200, 4210, -500m, Jan20, "Miete"));
        var bu = (await Buchungen(client))[0];
        var args = bu.ToArgs();
        args.Comment = "geändert";

        Assert.True((await client.Get<IBuchungService>().ReplaceBu(args, bu)).Success);

        Assert.Equal([("1/01", "geändert"), ("2/01", "Miete")], (await Buchungen(client)).Select(x => (x.GetBuNummr(), x.Comment)));
    }

    /// <summary>
    /// A letter typed in "Konto" opens the account list filtered by it; Enter takes the first account
    /// found into the field.
    /// </summary>
    [Fact]
    public async Task KontoFeld_ALetterOpensTheAccountList_TheTakenAccountLandsInTheField()
    {
        var client = await NeuerMandant("bj2", (1200, 8400, 119m, Jan15, "Erlöse"));
        var gelistet = new List<string>();
        using var auswahl = Antworten<KtoSelDlg>(dlg =>
        {
            var grid = MainViewTests.Find<DataGridView>(dlg, "dataGridView1");
            if (grid.RowCount == 0)
                return false;
            gelistet.AddRange(Enumerable.Range(0, grid.RowCount).Select(i => grid[0, i].Value.ToString()));
            MainViewTests.OnKeyDown.Invoke(MainViewTests.Find<TextBox>(dlg, "filterTextBox"), [new KeyEventArgs(Keys.Enter)]);
            return true;
        });
        var feld = "";

        MainViewTests.MitMainView(client, "-", view =>
        {
            var kto = MainViewTests.Find<TextBox>(view, "eingKto");
            kto.Focus();
            OnKeyPress.Invoke(kto, [new KeyPressEventArgs('b')]);
            feld = kto.Text;
            return Task.CompletedTask;
        });

        Assert.Equal(["1200"], gelistet);
        Assert.Equal("1200", feld);
    }

    /// <summary>
    /// "w" on a booking marks it recurring; "Sonstiges" > "Wiederk. Buchungen einfügen" books it
    /// once more in the next period, a month on. With none marked it says so.
    /// </summary>
    [Fact]
    public async Task RecurringBookings_MarkedWithW_AreInsertedIntoTheNextPeriod()
    {
        var client = await NeuerMandant("bj3", (1200, 4210, -500m, Jan15, "Miete"), (1200, 8400, 119m, Jan20, "Erlöse"));
        void Wdk(Form view) => Menue(view, "sonstigesToolStripMenuItem", "wiederToolStripMenuItem").PerformClick();

        var meldungen = MainViewTests.MitMainView(client, "-", async view =>
        {
            Wdk(view);
            await Task.Delay(300);
            var grid = MainViewTests.Find<MyDataGridView>(view, "gridView");
            grid.FocusCell("datum", 0);
            Tippen(grid, Keys.W, 'w');
            await Task.Delay(300);
        });
        Assert.Equal(["Wiederk. Buchungen einfügen"], meldungen);
        Assert.Equal([true, false], (await Buchungen(client)).Select(x => x.HasFlag(BuTypes.WDK)));

        Assert.True((await client.Get<IAbrechnungsService>().NewAbr(false, client.Get<IBuchungenImportService>().AddBuchArray)).Success);
        MainViewTests.MitMainView(client, "-", async view =>
        {
            Wdk(view);
            for (var i = 0; i < 50 && (await Buchungen(client)).Count < 3; i++)
                await Task.Delay(100);
            // the menu's view update and save finish before the view closes
            await Task.Delay(1000);
        });

        var neu = (await Buchungen(client)).Last();
        Assert.Equal(3, (await Buchungen(client)).Count);
        Assert.Equal(("Miete", -500m, 1200L, 4210L, new LocalDate(2021, 2, 15), 2),
            (neu.Comment, neu.Betrag.InEur, neu.Konto, neu.GgKonto.WithoutExplicitStk, neu.Date, neu.Abr));
    }

    /// <summary>
    /// A batch of bookings (recurring, open items, imports: AddBuchArray) leaves the names of the
    /// accounts it books on as they are.
    /// </summary>
    [Fact]
    public async Task Batch_AnExistingAccount_KeepsItsName()
    {
        var client = await NeuerMandant("bj10", (1200, 8400, 119m, Jan15, "Erlöse"));
        var konten = client.Get<IKontenService>();
        Assert.True((await konten.AddKonto(new KtoArgs(10000, "Kunde Mueller"))).Success);
        var fst = await client.Get<IStammdatenService>().GetFst();

        Assert.True((await client.Get<IBuchungenImportService>().AddBuchArray(
            [new BuArgs(fst.Stellen, 10000, Gegenkonto.From(fst.Stellen, 8400), BuchungsBetrag.From(238m), Jan20, fst.AktAbrNr)])).Success);

        Assert.Equal("Kunde Mueller", (await konten.GetKto(10000))!.Text);
    }

    /// <summary>
    /// "Mandant" > "Schließen...": the view saves the client and writes its backups (the bookings
    /// as CSV and the data file) as it closes.
    /// </summary>
    [Fact]
    public async Task Schliessen_SavesTheClientAndWritesItsBackups()
    {
        var client = await NeuerMandant("bj4", (1200, 8400, 119m, Jan15, "Erlöse"));

        var meldungen = MainViewTests.MitMainView(client, "-", view =>
        {
            Menue(view, "halloToolStripMenuItem", "schließenToolStripMenuItem").PerformClick();
            return Task.CompletedTask;
        });

        Assert.Empty(meldungen);
        var backups = client.Get<IMandantPathService>().GetBackupPfad("bj4").GetFiles("*");
        Assert.Equal([".csv", ".dat"], backups.Select(x => x.Extension).OrderBy(x => x));
        Assert.Contains(await backups.Single(x => x.Extension == ".csv").ReadAllLinesAsync(), x => x.Contains("Erlöse"));
    }

    /// <summary>
    /// A digit typed on an amount in the grid starts the edit with it as cents, the next ones come
    /// in from the right and Enter books the change; a date that is none is refused. Esc leaves an
    /// edit unbooked; the grid has the keys again and the mouse works (the click filter is off).
    /// </summary>
    [Fact]
    public async Task Grid_AnAmountTypedInTheCell_ReplacesTheBooking_AndABadDateIsRefused()
    {
        var client = await NeuerMandant("bj5", (1200, 8400, 119m, Jan15, "Erlöse"));
        var onPreviewKeyDown = typeof(Control).GetMethod("OnPreviewKeyDown", BindingFlags.Instance | BindingFlags.NonPublic)!;
        var zellen = new List<string>();
        var nachEsc = (Fokus: false, KlickFilter: true);

        var meldungen = MainViewTests.MitMainView(client, "-", async view =>
        {
            var grid = MainViewTests.Find<MyDataGridView>(view, "gridView");
            foreach (var (spalte, tasten) in new[] { ("soll", "500"), ("datum", "3") })
            {
                grid.Focus();
                grid.ClearSelection();
                grid.FocusCell(spalte, 0);
                OnKeyPress.Invoke(grid, [new KeyPressEventArgs(tasten[0])]);
                var feld = (TextBox)grid.EditingControl;
                foreach (var taste in tasten.Substring(1))
                    feld.SelectedText = taste.ToString();
                zellen.Add(feld.Text);
                onPreviewKeyDown.Invoke(feld, [new PreviewKeyDownEventArgs(Keys.Enter)]);
                await Task.Delay(500);
            }

            grid.FocusCell("soll", 0);
            OnKeyPress.Invoke(grid, [new KeyPressEventArgs('7')]);
            Tippen(grid.EditingControl, Keys.Escape, (char)27);
            nachEsc = (grid.Focused, ((System.Collections.ArrayList)typeof(Application).GetField("message_filters", BindingFlags.Static | BindingFlags.NonPublic)!.GetValue(null)!).Contains(view));
        });

        Assert.Equal((true, false), nachEsc);
        Assert.Equal(["5,00", "3"], zellen);
        Assert.Equal(["Fehler beim Bearbeiten"], meldungen);
        var bu = Assert.Single(await Buchungen(client));
        Assert.Equal((5m, Jan15, "Erlöse"), (bu.Betrag.InEur, bu.Date, bu.Comment));
    }

    /// <summary>
    /// Open items: no amount and a customer account in "GgKto" lists the customer's open invoices
    /// (OposWahl); the one ticked gives amount and voucher, which stay while the entry line is
    /// closed field by field, and the payment settles it: no open item is left.
    /// </summary>
    [Fact]
    public async Task Opos_TheTickedInvoiceGivesAmountAndVoucher_ThePaymentSettlesIt()
    {
        var client = await NeuerMandant("bj6");
        foreach (var kto in new long[] { 10000, 8400, 1200 })
            Assert.True((await client.Get<IKontenService>().AddKonto(new KtoArgs(kto, ""))).Success);
        Assert.True((await client.BookAsync(10000, 8400, 119m, Jan15, "Rechnung 10", "10")).Success);
        Assert.True((await client.BookAsync(1200, 8400, 50m, Jan20, "Bar", "11")).Success);
        using var wahl = Antworten<OposWahl>(dlg =>
        {
            var liste = MainViewTests.Find<DataGridView>(dlg, "m_list");
            if (liste.RowCount == 0)
                return false;
            liste.Rows[0].Cells["chk"].Value = true;
            MainViewTests.Find<Button>(dlg, "ok").PerformClick();
            return true;
        });
        var vorgabe = ("", "", "");

        var meldungen = MainViewTests.MitMainView(client, "-", async view =>
        {
            await MainViewTests.Eingeben(view, "eingUms", "0,00");
            await MainViewTests.Eingeben(view, "eingGgk", "10000");
            vorgabe = (MainViewTests.Find<TextBox>(view, "eingUms").Text, MainViewTests.Find<TextBox>(view, "eingGgk").Text, MainViewTests.Find<TextBox>(view, "eingBlg").Text);
            foreach (var feld in new[] { "eingUms", "eingGgk", "eingBlg" })
            {
                MainViewTests.OnKeyDown.Invoke(MainViewTests.Find<TextBox>(view, feld), [new KeyEventArgs(Keys.Enter)]);
                await Task.Delay(300);
            }

            foreach (var (feld, text) in new[] { ("eingDat", "25.01"), ("eingKto", "1200"), ("eingText", "Zahlung Meier"), ("eingUms", "0,00"), ("eingGgk", "10000") })
                await MainViewTests.Eingeben(view, feld, text);
        });

        Assert.Equal(("119,00", "10000", "10"), vorgabe);
        var zahlung = (await Buchungen(client)).Last();
        Assert.Equal((1200L, 10000L, 119m, "10", "Zahlung Meier"), (zahlung.Konto, zahlung.GgKonto.WithoutExplicitStk, zahlung.Betrag.InEur, zahlung.Beleg, zahlung.Comment));
        Assert.Equal(["Hinweis: Kein OPOS"], meldungen);
    }

    /// <summary>
    /// Open items: two invoices ticked at once with 2 % cash discount (OposSkonto): the bank gets
    /// what was paid, the customer is settled, the discount goes to the discount account and VAT.
    /// </summary>
    [Fact]
    public async Task Opos_TwoTickedInvoicesWithDiscount_BooksTheDiscount()
    {
        var client = await NeuerMandant("bj11");
        foreach (var kto in new long[] { 10000, 8400, 1200 })
            Assert.True((await client.Get<IKontenService>().AddKonto(new KtoArgs(kto, ""))).Success);
        Assert.True((await client.BookAsync(10000, 8400, 119m, Jan15, "Rechnung 1", "1")).Success);
        Assert.True((await client.BookAsync(10000, 8400, 238m, Jan15, "Rechnung 2", "2")).Success);
        using var wahl = Antworten<OposWahl>(dlg =>
        {
            var liste = MainViewTests.Find<DataGridView>(dlg, "m_list");
            if (liste.RowCount == 0)
                return false;
            foreach (DataGridViewRow row in liste.Rows)
                row.Cells["chk"].Value = true;
            MainViewTests.Find<Button>(dlg, "ok").PerformClick();
            return true;
        });
        using var skonto = Antworten<OposSkonto>(dlg =>
        {
            foreach (var (feld, text) in new[] { ("prozentTextBox", "2"), ("buchKontoTextBox", "1200"), ("belegTextBox", "K7") })
                MainViewTests.Find<TextBox>(dlg, feld).Text = text;
            MainViewTests.Find<Button>(dlg, "okButton").PerformClick();
            return true;
        });

        MainViewTests.MitMainView(client, "-", async view =>
        {
            await MainViewTests.Eingeben(view, "eingUms", "0,00");
            await MainViewTests.Eingeben(view, "eingGgk", "10000");
        });

        var salden = (await Buchungen(client)).Skip(2).SelectMany(x => x.Update).GroupBy(x => x.Nr).ToDictionary(x => x.Key, x => x.Sum(y => y.Soll + y.Haben));
        Assert.Equal(new Dictionary<long, decimal> { [1200] = 349.86m, [10000] = -357m, [8736] = 6m, [1776] = 1.14m, [1400] = -357m }, salden);
        Assert.Equal(["", "K7"], (await Buchungen(client)).Skip(2).Select(x => x.Beleg2));
    }

    /// <summary>
    /// Cash discount: "%" needs an amount first; with the amount paid and 4,00 in the discount box
    /// the payment settles the 200,00 invoice, and the discount account and the VAT take their
    /// shares of the discount.
    /// </summary>
    [Fact]
    public async Task Skonto_ThePaymentWithDiscount_BooksDiscountAndVat()
    {
        var client = await NeuerMandant("bj7");
        foreach (var kto in new long[] { 10000, 8400, 1200 })
            Assert.True((await client.Get<IKontenService>().AddKonto(new KtoArgs(kto, ""))).Success);
        Assert.True((await client.BookAsync(10000, 8400, 200m, Jan15, "Rechnung 12", "12")).Success);

        var meldungen = MainViewTests.MitMainView(client, "-", async view =>
        {
            var skonto = MainViewTests.Find<Button>(view, "skontoBtn");
            skonto.PerformClick();
            await MainViewTests.Eingeben(view, "eingUms", "196,00");
            skonto.PerformClick();
            await MainViewTests.Eingeben(view, "eingSkonto", "4,00");
            foreach (var (feld, text) in new[] { ("eingGgk", "10000"), ("eingBlg", "12"), ("eingDat", "20.01"), ("eingKto", "1200"), ("eingText", "Zahlung") })
                await MainViewTests.Eingeben(view, feld, text);
        });

        Assert.Equal(["Hinweis: decimal fehlt"], meldungen);
        var zahlung = (await Buchungen(client)).Last();
        Assert.Equal(("Zahlung", 196m, 4m), (zahlung.Comment, zahlung.Betrag.InEur, zahlung.Skonto));
        Assert.Equal(new Dictionary<long, decimal> { [1200] = 196m, [10000] = -200m, [8736] = 3.36m, [1776] = 0.64m, [1400] = -200m },
            zahlung.Update.ToDictionary(x => x.Nr, x => x.Soll + x.Haben));
    }
}
