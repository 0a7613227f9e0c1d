using System.Collections.Concurrent;
using System.Reflection;
using BaseForms;
using CalriRo.Main;
using NodaTime;
using SimpleInjector;
using SimpleInjector.Diagnostics;
using ZalnoMex;
using ZalnoMex.Auswertung.Print;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using ZalnoMex.Services;

namespace CalriRo.Tests;

/// <summary>
/// The bookkeeping view as the program shows it, used through its entry line: a value is typed into
/// a field and Enter pressed, field after field.
/// </summary>
public class MainViewTests
{
    internal static readonly MethodInfo OnKeyDown = typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic)!;

    /// <summary>
    /// MainView with the services it takes, and the forms given, registered as Program.Bootstrap
    /// registers them.
    /// </summary>
    internal static void RegisterMainView(Container c, params Type[] forms)
    {
        c.Register<INewWjService, NewWjService>();
        c.RegisterSingleton<IUpdateService, UpdateService>();
        c.Register<IFibu, Fibu>();
        c.Register<IImportMt940Service, ImportMt940Service>();
        c.Register<IWechselkursService, WechselkursService>();
        c.Register<IAbstimmService, AbstimmService>();
        c.Register<IVorlagenService, VorlagenService>();
        c.Register<ExportRenvatecService>(Lifestyle.Transient);
        c.Register<PrintBwaService>();
        c.Register<PrintKasseService>();
        c.Register<PrintMahnungenRtfService>();
        foreach (var form in forms.Prepend(typeof(MainView)))
        {
            var reg = Lifestyle.Transient.CreateRegistration(form, c);
            reg.SuppressDiagnosticWarning(DiagnosticType.DisposableTransientComponent, "disposed by the test and FormOpener");
            c.AddRegistration(form, reg);
        }
    }

    /// <summary>
    /// A client with the accounts 1200 and 8400 and period 1 up to the end of March, and MainView
    /// with the services it takes, registered as Program.Bootstrap registers them.
    /// </summary>
    internal static async Task<TestClient> NewClient(string nr)
    {
        var client = await TestClient.CreateAsync(nr, 2021, c => RegisterMainView(c, typeof(SetKtoTextDlg)));
        var fst = await client.Get<IStammdatenService>().GetFst();
        var maerzEnde = new LocalDate(2021, 3, 31);
        if (maerzEnde > fst.GetAktAbrBis())
            Assert.True((await client.Get<IAbrechnungsService>().SetAbrBis(fst.AktAbrNr, maerzEnde)).Success);
        foreach (var ktoNr in new long[] { 1200, 8400 })
            Assert.True((await client.Get<IKontenService>().AddKonto(new KtoArgs(ktoNr, ""))).Success);
        return client;
    }

    /// <summary>
    /// The UI thread's synchronization context as the program has it: awaits come back to this
    /// thread, where Warten runs them between the messages. (With Mono's
    /// WindowsFormsSynchronizationContext set here, MainView_Load's awaits did not come back.)
    /// </summary>
    internal sealed class UiKontext : SynchronizationContext
    {
        private readonly ConcurrentQueue<(SendOrPostCallback Callback, object? State)> _arbeit = new();

        public override void Post(SendOrPostCallback d, object? state) => _arbeit.Enqueue((d, state));

        public void Abarbeiten()
        {
            while (_arbeit.TryDequeue(out var a))
                a.Callback(a.State);
        }
    }

    internal static readonly UiKontext Kontext = new();

    /// <summary>
    /// Shows MainView on this thread with a UI synchronization context and runs the steps, the
    /// messages running meanwhile. Message boxes are confirmed and their captions collected; other
    /// dialogs get the named button clicked.
    /// </summary>
    internal static List<string> MitMainView(TestClient client, string dialogButton, Func<MainView, Task> schritte)
    {
        var meldungen = new List<string>();
        var alt = SynchronizationContext.Current;
        SynchronizationContext.SetSynchronizationContext(Kontext);
        var beantwortet = new HashSet<Form>();
        using var timer = new System.Windows.Forms.Timer { Interval = 100 };
        timer.Tick += (_, _) =>
        {
            foreach (var form in Application.OpenForms.Cast<Form>().Where(beantwortet.Add).ToList())
            {
                if (form.GetType().Name == "MessageBoxForm")
                {
                    meldungen.Add(form.Text);
                    form.DialogResult = DialogResult.Yes;
                }
                else if (form.Controls.Find(dialogButton, true).FirstOrDefault() is Button b)
                {
                    b.PerformClick();
                }
            }
        };
        timer.Start();
        try
        {
            using var view = client.Get<MainView>();
            view.Show();
            // MainView_Load ends with the entry line cleared
            Assert.True(Warten(() => Find<Label>(view, "ustTextLabel").Text == ""));
            var task = schritte(view);
            Assert.True(Warten(() => task.IsCompleted));
            task.GetAwaiter().GetResult();
            view.Close();
        }
        finally
        {
            timer.Stop();
            SynchronizationContext.SetSynchronizationContext(alt);
        }

        return meldungen;
    }

    private static bool Warten(Func<bool> bedingung)
    {
        var ende = DateTime.Now.AddSeconds(30);
        while (!bedingung() && DateTime.Now < ende)
        {
            Kontext.Abarbeiten();
            Application.DoEvents();
            Thread.Sleep(5);
        }

        return bedingung();
    }

    internal static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true)[0];

    /// <summary>
    /// Types the text into the field (the caret then stands at its end) and presses Enter.
    /// </summary>
    internal static async Task Eingeben(Form view, string feld, string text)
    {
        var box = Find<TextBox>(view, feld);
        box.Focus();
        box.Clear();
        box.AppendText(text);
        OnKeyDown.Invoke(box, [new KeyEventArgs(Keys.Enter)]);
        await Task.Delay(300);
    }

    private static async Task<IReadOnlyList<Bu>> Buchungen(TestClient client) => await client.Get<IBuchungService>().GetBuchungen();

    [Fact]
    public async Task EntryLine_BooksThePostingWithItsVat_AndTheDeleteButtonRemovesIt()
    {
        var client = await NewClient("mv1");
        Bu? gebucht = null;
        var zeilen = (nachBuchung: 0, nachLoeschen: -1);

        var meldungen = MitMainView(client, "okButton", async view =>
        {
            await Eingeben(view, "eingUms", "119,00");
            await Eingeben(view, "eingGgk", "8400");
            await Eingeben(view, "eingBlg", "17");
            await Eingeben(view, "eingDat", "01.03");
            await Eingeben(view, "eingKto", "1200");
            await Eingeben(view, "eingText", "Erlöse März");
            gebucht = (await Buchungen(client)).SingleOrDefault();
            var grid = Find<MyDataGridView>(view, "gridView");
            zeilen.nachBuchung = grid.RowCount;

            // "Buchung löschen" in the toolbar, on the selected row; the question is confirmed
            grid.SelectRow(0);
            Find<ToolStrip>(view, "buttons").Items["deleteButton"].PerformClick();
            for (var i = 0; i < 50 && grid.RowCount > 0; i++)
                await Task.Delay(100);
            zeilen.nachLoeschen = grid.RowCount;
        });

        Assert.NotNull(gebucht);
        Assert.Equal((1200L, 8400L, 119m, new LocalDate(2021, 3, 1), "17", "Erlöse März"),
            (gebucht!.Konto, gebucht.GgKonto.WithExplicitStk, gebucht.Betrag.InEur, gebucht.Date, gebucht.Beleg, gebucht.Comment));
        // 8400 is a revenue account with 19 % VAT: 100 revenue and 19 into the tax account
        Assert.Equal(new Dictionary<long, decimal> { [1200] = 119m, [8400] = -100m, [1776] = -19m },
            gebucht.Update.ToDictionary(x => x.Nr, x => x.Soll + x.Haben));
        Assert.Empty(await Buchungen(client));
        Assert.Equal((1, 0), zeilen);
        Assert.Equal(["Buchung löschen"], meldungen);
    }

    /// <summary>
    /// A counter account typed with its tax key (9 on the main account 4930 or its sub-account 4940),
    /// not yet in the client: the account is created (a sub-account under its number without the key,
    /// with the chart's name offered) and the posting books its input tax.
    /// </summary>
    [Theory]
    [InlineData(4930L)]
    [InlineData(4940L)]
    public async Task EntryLine_ACounterAccountWithItsTaxKey_CreatesTheAccountAndBooksTheInputTax(long ktoNr)
    {
        var client = await NewClient("mv3-" + ktoNr);

        MitMainView(client, "okButton", async view =>
        {
            foreach (var (feld, text) in new[] { ("eingUms", "1190,00"), ("eingGgk", "90" + ktoNr), ("eingBlg", "5"), ("eingDat", "01.03"), ("eingKto", "1200"), ("eingText", "Büro") })
                await Eingeben(view, feld, text);
        });

        var gebucht = Assert.Single(await Buchungen(client));
        Assert.Equal(new Dictionary<long, decimal> { [1200] = 1190m, [ktoNr] = -1000m, [1576] = -190m },
            gebucht.Update.ToDictionary(x => x.Nr, x => x.Soll + x.Haben));
        Assert.Equal("Bürobedarf, Zeitschriften", (await client.Get<IKontenService>().GetKto(ktoNr))!.Text);
    }

    /// <summary>
    /// A posting text that starts with a time is kept as typed.
    /// </summary>
    [Fact]
    public async Task EntryLine_KeepsATextStartingWithATime()
    {
        var client = await NewClient("mv7");

        MitMainView(client, "okButton", async view =>
        {
            foreach (var (feld, text) in new[] { ("eingUms", "119,00"), ("eingGgk", "8400"), ("eingBlg", "17"), ("eingDat", "01.03"), ("eingKto", "1200"), ("eingText", "12:30 Besprechung") })
                await Eingeben(view, feld, text);
        });

        Assert.Equal("12:30 Besprechung", Assert.Single(await Buchungen(client)).Comment);
    }

    [Fact]
    public async Task EntryLine_RefusesAnUnknownAccount_AndAnAmountOfZero()
    {
        var client = await NewClient("mv2");
        var ktoFeld = "";

        // the question whether to create account 4711 is cancelled
        var meldungen = MitMainView(client, "cancelButton", async view =>
        {
            await Eingeben(view, "eingUms", "50,00");
            await Eingeben(view, "eingGgk", "8400");
            await Eingeben(view, "eingBlg", "1");
            await Eingeben(view, "eingDat", "02.03");
            await Eingeben(view, "eingKto", "4711");
            ktoFeld = Find<TextBox>(view, "eingKto").Text;

            // a text confirmed with no amount books nothing either
            await Eingeben(view, "eingUms", "0,00");
            await Eingeben(view, "eingText", "ohne Betrag");
        });

        Assert.Equal(["Fehler beim Konto", ""], meldungen);
        Assert.Equal("4711", ktoFeld);
        Assert.Null(await client.Get<IKontenService>().GetKto(4711));
        Assert.Empty(await Buchungen(client));
    }
}
