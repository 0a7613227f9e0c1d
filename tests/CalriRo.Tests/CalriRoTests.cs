/*
 * Builds a test harness and runs end-to-end tests of the booking program over a temporary main
 * folder. TestClient registers the program's services in a SimpleInjector container, verifies it,
 * creates and selects a client, creates the accounts that the given bookings name, and books them
 * in order. The tests then resolve services from that one container, so singletons such as the
 * LocalDbProvider carry the selected client's data from call to call. The tests cover VAT
 * splitting, saving and reloading, refused bookings, the sample client, backups and restore, undo,
 * CSV import and the licence check. AnswerDialogs answers modal dialogs from a WinForms timer
 * while a synchronous call waits on them.
 */
using System.IO.Abstractions;
using BaseForms;
using BaseForms.Services;
using CalriRo.Commands;
using CalriRo.DataProvider;
using CalriRo.Services;
using NodaTime;
using Serilog;
using SimpleInjector;
using SimpleInjector.Diagnostics;
using Utilities;
using Utilities.Interfaces;
using Utilities.Results;
using Utilities.Services;
using ZalnoMex;
using ZalnoMex.BaseObjects;
using ZalnoMex.BaseObjects.Dtos;
using ZalnoMex.Interfaces;
using ZalnoMex.Services;
using ZalnoMex.Validation;
using ZalnoMex.ValueObjects;

namespace CalriRo.Tests;

/// <summary>
/// A selected client in a temporary main folder, on the services joined as Program.Bootstrap joins
/// them. CreateAsync makes the client (SKR03, 5 digits), creates the accounts the bookings name and
/// books them through the booking services; more services can be registered through register.
/// </summary>
public sealed class TestClient
{
    /// <summary>
    /// Runs once, before the first TestClient is made, so the setting is in place before any
    /// instance creates forms or controls.
    /// </summary>
    static TestClient()
    {
        // a form made on the test thread would put its synchronization context there, and the
        // test's awaits would then wait for a message loop that does not run
        WindowsFormsSynchronizationContext.AutoInstall = false;
    }

    /// <summary>
    /// Only CreateAsync calls this, so every TestClient has a verified container and a selected
    /// client.
    /// </summary>
    private TestClient(Container container) => Container = container;

    public Container Container { get; }
    /// <summary>
    /// Services registered without a lifestyle are transient, so each call can return a new
    /// instance; state shared between calls lives only in the singletons.
    /// </summary>
    public T Get<T>() where T : class => Container.GetInstance<T>();

    /// <summary>
    /// The bookings are tuples of account, contra account, amount, date and text. With no bookings,
    /// only the client is created and selected.
    /// </summary>
    public static async Task<TestClient> CreateAsync(string nr = "t1", int wj = 2021, Action<Container>? register = null,
        params (long Konto, long GgKonto, decimal Betrag, LocalDate Datum, string Text)[] buchungen)
    {
        // Each client gets its own container and its own temporary folder, so tests share no
        // files.
        var client = new TestClient(NewContainer(register));
        var created = await client.Get<IMandantService>().CreateAndSelectMandant(nr, wj, 3);
        Assert.True(created.Success, created.Error);
        // period 1 runs to the last booking date, as "Zeitraum setzen" does
        var fst = await client.Get<IStammdatenService>().GetFst();
        // The Length check comes first because Max throws on an empty sequence. Example: a booking
        // on 2021-03-01 with the current period ending earlier moves the period's end to
        // 2021-03-01, so the booking falls inside it.
        if (buchungen.Length > 0 && buchungen.Max(x => x.Datum) > fst.GetAktAbrBis())
            await client.Get<IAbrechnungsService>().SetAbrBis(fst.AktAbrNr, buchungen.Max(x => x.Datum));
        // Distinct creates each account once, with an empty name. For (1200, 8400) and (4830,
        // 1200) this gives 1200, 8400 and 4830.
        foreach (var ktoNr in buchungen.SelectMany(x => new[] { x.Konto, x.GgKonto }).Distinct())
            await client.Get<IKontenService>().AddKonto(new KtoArgs(ktoNr, ""));
        // Bookings go through in the order given, so their numbers follow that order.
        foreach (var b in buchungen)
        {
            var res = await client.BookAsync(b.Konto, b.GgKonto, b.Betrag, b.Datum, b.Text);
            // A refused booking fails the test with its error message.
            Assert.True(res.Success, res.Error.EMessage);
        }

        return client;
    }

    /// <summary>
    /// Books as the entry line does (AddBuCommand): create and check, add, number.
    /// </summary>
    public async Task<ResultWithFocus<Bu>> BookAsync(long konto, long ggKonto, decimal betrag, LocalDate datum, string text = "", string beleg = "")
    {
        // Fst is read again on every call, so a booking after NewAbr lands in the new current
        // period.
        var fst = await Get<IStammdatenService>().GetFst();
        var res = await Get<IBuchungCreationService>().CreateBuch(new BuArgs(fst.Stellen, konto, Gegenkonto.From(fst.Stellen, ggKonto),
            BuchungsBetrag.From(betrag), datum, fst.AktAbrNr) { Comment = text, Beleg = beleg });
        // On failure nothing is stored, and the caller gets the creation error, which holds a
        // message and an input field.
        if (res.Success)
        {
            await Get<IBuchungService>().AddBuch(res.Value);
            // Numbering runs after the booking is added, so the new booking also receives a
            // number.
            await Get<IBuchungService>().SetBuNummer();
        }

        // Returns the creation result; the results of AddBuch and SetBuNummer are not checked.
        return res;
    }

    private static Container NewContainer(Action<Container>? register)
    {
        // This has to run before the container is built.
        Setup.Register(); // as Program.Main does first
        // A fresh temporary directory, which becomes the main folder below.
        UtilitiesTests.NewPathService(out var dir);
        var c = new Container();
        c.RegisterInstance<IMainPathService>(new TestMainPath(dir));
        // No sinks are configured, so log events are dropped.
        c.RegisterInstance<ILogger>(new LoggerConfiguration().CreateLogger());
        c.RegisterSingleton<IPathService, PathService>();
        c.RegisterSingleton<IFileSystem, FileSystem>();
        c.RegisterSingleton<IIsKasseService, LocalIsKasseService>();
        c.RegisterSingleton<ILizenzService, LizenzService>();
        c.RegisterSingleton<IFormOpener, FormOpener>();
        c.RegisterSingleton<ILocalDbStore, LocalDbStore>();
        c.RegisterSingleton<ILocalAdressenStore, LocalAdressenStore>();
        c.RegisterSingleton<IMandantSelectionService, LocalMandantSelectionService>();
        // One singleton registration is used for both interfaces, so IDataAccessProvider and
        // IAdressenProvider resolve to the same LocalDbProvider instance.
        var db = Lifestyle.Singleton.CreateRegistration<LocalDbProvider>(c);
        c.AddRegistration<IDataAccessProvider>(db);
        c.AddRegistration<IAdressenProvider>(db);
        c.RegisterSingleton<ZalnoMex.Interfaces.IAppCache, AppCache>();
        c.Register<IClock>(() => SystemClock.Instance, Lifestyle.Singleton);
        // From here on, registrations without a lifestyle are transient.
        c.Register<IMandantService, LocalMandantService>();
        c.Register<ImportCsvService>();
        c.Register<IMiscService, MiscService>();
        c.Register<IBuchungValidationService, BuchungValidationService>();
        c.Register<IBuchungCreationService, BuchungCreationService>();
        c.Register<IBuchungService, BuchungService>();
        c.Register<IBuchungenImportService, BuchungenImportService>();
        c.Register<IRegisteryService, RegistryService>();
        c.Register<IKontenService, KontenService>();
        c.Register<IKostenstellenService, KostenstellenService>();
        c.Register<IAbrechnungsService, AbrechnungsService>();
        c.Register<IFibuDataService, FibuDataService>();
        c.Register<IParamService, ParamService>();
        c.Register<IStammdatenService, StammdatenService>();
        c.Register<IAdressenService, AdressenService>();
        c.Register<IMandantenListeService, MandantenListeService>();
        c.Register<IDateTimeNowService, DateTimeNowService>(Lifestyle.Singleton);
        c.RegisterSingleton<IWebClientService, WebClientService>();
        c.Register<IVorjahrService, VorjahrService>(Lifestyle.Transient);
        c.Register<IMandantPathService, MandantPathService>(Lifestyle.Transient);
        c.Register<IRestoreBackupService, RestoreBackupService>(Lifestyle.Transient);
        c.Register<IBackupService, BackupService>(Lifestyle.Transient);
        // The dialog is disposable but transient; the suppression records that FormOpener disposes
        // of it.
        var form = Lifestyle.Transient.CreateRegistration(typeof(BackupLoadDlg), c);
        form.SuppressDiagnosticWarning(DiagnosticType.DisposableTransientComponent, "FormOpener disposes");
        c.AddRegistration(typeof(BackupLoadDlg), form);
        // Extra registrations must come before Verify, because the container is locked once it is
        // verified or first resolved.
        register?.Invoke(c);
        // Verify builds every registration once and runs the diagnostics, so a missing dependency
        // fails here rather than in a test.
        c.Verify();
        return c;
    }
}

public class CalriRoTests
{
    /// <summary>
    /// Falls inside the 2021 year that the tests use.
    /// </summary>
    private static readonly LocalDate Maerz = new(2021, 3, 1);

    [Fact]
    public async Task Client_BookedWithVat_SavedAndLoadedBack_AndListedWithItsYears()
    {
        var client = await TestClient.CreateAsync("t1", 2021, null, (1200, 8400, 119m, Maerz, "Erlöse März"), (4830, 1200, 50m, Maerz, "Abschreibung"));

        // 119 on the bank against the automatic revenue account 8400 (19 %): 19 into the tax account
        var bu = (await client.Get<IBuchungService>().GetBuchungen()).First();
        // Soll plus Haben per account: the gross 119 splits into 100 net and 19 tax (119 / 1.19 =
        // 100), and the three lines sum to zero.
        Assert.Equal(new Dictionary<long, decimal> { [1200] = 119m, [8400] = -100m, [1776] = -19m },
            bu.Update.ToDictionary(x => x.Nr, x => x.Soll + x.Haben));
        // The reload below can only find what Save wrote to disk.
        Assert.True((await client.Get<IFibuDataService>().Save()).Success);

        var selection = client.Get<IMandantSelectionService>();
        // After the reset no client is selected, so the booking list comes back empty.
        await selection.ResetSelectedMandant();
        Assert.Empty(await client.Get<IBuchungService>().GetBuchungen());
        Assert.True(await selection.DoesMandantExist("t1", 2021));
        // Selecting the client again reads its bookings back from the saved file.
        Assert.True((await selection.SetSelectedMandant("t1", 2021)).Success);
        var loaded = await client.Get<IBuchungService>().GetBuchungen();
        Assert.Equal(new[] { ("Erlöse März", 119m, 1), ("Abschreibung", 50m, 2) }, loaded.Select(x => (x.Comment, x.Betrag.InEur, x.Nummer)));
        // CreateAsync only created 1200, 8400 and 4830, yet the tax account 1776 is there after
        // the reload.
        Assert.NotNull(await client.Get<IKontenService>().GetKto(1776));

        // a second year and a folder without data files: the list shows the years on disk only
        await client.Get<IMandantService>().CreateAndSelectMandant("t1", 2022, 3);
        client.Get<IPathService>().MandantenPfad.Append("leer").CreateDir();
        var liste = await client.Get<IMandantenListeService>().GetListe();
        var m = Assert.Single(liste);
        Assert.Equal("t1", m.Nr);
        Assert.Equal(new[] { 2021, 2022 }, m.WjListe);
        // The list that GetListe returns matches the one stored under MandDatPfad.
        Assert.Equal(liste, await client.Get<IPathService>().MandDatPfad.ProtoLoadAsync<List<Mandant>>());
    }

    [Fact]
    public async Task Booking_IsRefused_OnAnUnknownAccount_OutsideTheYear_AndInALockedPeriod()
    {
        var client = await TestClient.CreateAsync("t2", 2021, null, (1200, 8400, 119m, Maerz, "Erlöse"));
        // Account 1234 was never created, so the error names the Konto field.
        var unbekannt = await client.BookAsync(1234, 8400, 10m, Maerz);
        Assert.Equal(("Konto nicht vorhanden", Utilities.Enums.InputFields.Konto), unbekannt.Error);
        // A date in 2020 lies outside the 2021 year.
        Assert.False((await client.BookAsync(1200, 8400, 10m, new LocalDate(2020, 12, 31))).Success);

        // period 1 locked once period 2 exists: the grid may not change its booking (CanEdit), it
        // can be neither replaced nor deleted, and no booking can be added to it
        var abr = client.Get<IAbrechnungsService>();
        // Creates period 2; AddBuchArray is passed in as the callback for adding bookings.
        Assert.True((await abr.NewAbr(false, client.Get<IBuchungenImportService>().AddBuchArray)).Success);
        // Locking period 2 is refused, while locking period 1 up to March succeeds.
        Assert.False((await abr.SetAbrFest(2)).Success);
        Assert.True((await abr.SetAbrFest(1, Maerz)).Success);
        var buchungen = client.Get<IBuchungService>();
        var bu = (await buchungen.GetBuchungen()).Single();
        Assert.Contains("Festgeschrieben", (await buchungen.CanEdit(bu)).Error);
        var args = bu.ToArgs();
        args.Comment = "geändert";
        Assert.Contains("festgeschrieben", (await buchungen.ReplaceBu(args, bu)).Error);
        Assert.False((await buchungen.RemoveBuch(bu)).Success);
        // The arguments are still dated in March, inside the locked period 1.
        Assert.Contains("festgeschrieben", (await client.Get<IBuchungCreationService>().CreateBuch(args)).Error.EMessage);
        // The original comment shows that none of the refused changes were stored.
        Assert.Equal("Erlöse", (await buchungen.GetBuchungen()).Single().Comment);
    }

    [Fact]
    public async Task SampleClient_HasItsTwoBookings_AndIsSelected()
    {
        // The default arguments give client t1 for 2021 with no bookings; GetBspMan then switches
        // to the sample client.
        var client = await TestClient.CreateAsync();
        var bsp = await client.Get<IMandantService>().GetBspMan();
        Assert.True(bsp.Success, bsp.Error);
        Assert.Equal(("bsp", 2019), ((await client.Get<IStammdatenService>().GetFst()).SelectedNr, (await client.Get<IStammdatenService>().GetFst()).Wj));
        var bu = await client.Get<IBuchungService>().GetBuchungen();
        Assert.Equal(new[] { (1200L, 11900m), (1200L, -500m) }, bu.Select(x => (x.Konto, x.Betrag.InEur)));
        Assert.True(client.Get<IPathService>().MandantenPfad.GetManFilePath("bsp", 2019).FileExists());
    }

    [Fact]
    public async Task Backup_KeepsTheFiveNewest_AndRestoreLoadsTheChosenOne()
    {
        var client = await TestClient.CreateAsync("t3", 2021, null, (1200, 8400, 119m, Maerz, "Erlöse"));
        var mandPath = client.Get<IMandantPathService>();
        var live = mandPath.GetManFilePath("t3", 2021);
        // Saving first makes sure the live file exists before it is copied.
        await client.Get<IFibuDataService>().Save();
        // Six dated backups, 1 to 6 January 2021, are set up beside today's.
        for (var i = 1; i <= 6; i++)
            live.Copy(mandPath.GetBackupFile("t3", 2021, "dat", new DateTime(2021, 1, i)));
        Assert.True((await client.Get<IFibuDataService>().Backup()).Success);
        var backups = mandPath.GetBackupPfad("t3").GetFiles().Select(x => x.Filename).OrderBy(x => x);
        // Seven files exist after Backup; the five newest are kept, so those from 1 and 2 January
        // are removed.
        Assert.Equal(new[] { "upt321-210103.dat", "upt321-210104.dat", "upt321-210105.dat", "upt321-210106.dat", $"upt321-{DateTime.Now:yyMMdd}.dat" }, backups);

        // the address backups (BackupService) keep the newest of each age band, the last week whole
        var heute = client.Get<IDateTimeNowService>().GetDateNow();
        var adrBackup = client.Get<IPathService>().BasePfad.Append("adrbackup").CreateDir();
        // Four files, dated 100, 95, 10 and 3 days before today.
        foreach (var tage in new[] { -100, -95, -10, -3 })
            await adrBackup.Append($"adressen-{heute.PlusDays(tage).ToString("yyMMdd", null)}.dat").WriteAllTextAsync("");
        Assert.True(client.Get<IBackupService>().CleanupBackups(adrBackup, "adressen.dat").Success);
        // Cleanup leaves three of the four; only the 100-day-old file is gone.
        Assert.Equal(3, adrBackup.GetFiles().Count());
        Assert.False(adrBackup.Append($"adressen-{heute.PlusDays(-100).ToString("yyMMdd", null)}.dat").FileExists());

        // a second booking is saved; restoring the backup brings back the one-booking state
        await client.BookAsync(1200, 8400, 238m, Maerz, "später");
        await client.Get<IFibuDataService>().Save();
        // as on a failed load: the client is not selected
        await client.Get<IMandantSelectionService>().ResetSelectedMandant();
        // Restore is a synchronous call that shows modal dialogs, so the answering timer has to be
        // running before the call.
        var clicks = AnswerDialogs(DialogResult.Yes, "okButton");
        var restore = client.Get<IRestoreBackupService>().Restore("t3", 2021);
        clicks.Stop();
        Assert.True(restore.Success, restore.Error);
        // Only the first booking comes back; the second one, saved after the backup, is gone.
        Assert.Single(await client.Get<IBuchungService>().GetBuchungen());
        // The data file that was replaced is kept beside the restored one.
        Assert.True(live.Directory.Append("t321old.dat").FileExists());
    }

    [Fact]
    public async Task UndoOfAnAddedBooking_RemovesIt()
    {
        var client = await TestClient.CreateAsync("t4", 2021, null, (1200, 8400, 119m, Maerz, "Erlöse"));
        var buchungen = client.Get<IBuchungService>();
        var bu = (await buchungen.GetBuchungen()).Single();
        var undo = new UndoRedoService();
        using var grid = new MyDataGridView();
        // Duplicates the booking through the command; the callback does nothing.
        var done = await undo.Do(new DuplicateCommand(buchungen, client.Get<IBuchungCreationService>(), bu.Id, 0, (_, _) => Task.CompletedTask, grid, bu));
        Assert.True(done.Success);
        Assert.Equal(2, (await buchungen.GetBuchungen()).Count);
        Assert.True(undo.CanUndo);
        Assert.True((await undo.Undo()).Success);
        // Undo removes only the copy; the original keeps its Id.
        Assert.Equal(bu.Id, Assert.Single(await buchungen.GetBuchungen()).Id);
        Assert.False(undo.CanUndo);
    }

    [Fact]
    public async Task CsvImport_BooksBankStatementsAndPayPalExports()
    {
        var client = await TestClient.CreateAsync("t5", 2021);
        var ps = client.Get<IPathService>();
        var bank = ps.BasePfad.Append("bank.csv");
        // Both dd.MM.yyyy and dd.MM.yy dates are read, and German amounts such as -1.200,50 become
        // -1200.50. The 2020 row lies outside the year and is not booked, so two bookings remain.
        await bank.WriteAllLinesAsync([
            "Buchungstag;Verwendungszweck;Betrag",
            "05.01.2021;Miete Januar;-1.200,50",
            "06.01.21;Zahlung Meier RE 17;119,00",
            "31.12.2020;Vorjahr;5,00"]);
        var import = client.Get<ImportCsvService>();
        var leer = ps.BasePfad.Append("leer.csv");
        await leer.WriteAllBytesAsync([]);
        // An empty file is refused with a message instead of giving zero bookings.
        Assert.Equal("Die Datei enthält keine Buchungen.", (await import.Import(ImportCsvService.ImportType.Bankbelege, leer)).Error);
        var res = await import.Import(ImportCsvService.ImportType.Bankbelege, bank);
        Assert.True(res.Success, res.Error);
        Assert.Equal(2, res.Value);
        var bu = await client.Get<IBuchungService>().GetBuchungen();
        Assert.Equal(new[] { (1200L, 1590L, -1200.50m, new LocalDate(2021, 1, 5), "Miete Januar"), (1200L, 1590L, 119m, new LocalDate(2021, 1, 6), "Zahlung Meier RE 17") },
            bu.Select(x => (x.Konto, x.GgKonto.WithoutExplicitStk, x.Betrag.InEur, x.Date, x.Comment)));

        var param = await client.Get<IParamService>().Get();
        param.PaypalZuordnung["Zahlung im Einzugsverfahren"] = Tuple.Create(4930L, 1360L);
        await client.Get<IParamService>().Set(param);
        var paypal = ps.BasePfad.Append("paypal.csv");
        await paypal.WriteAllLinesAsync([
            "\"Datum\",\"Uhrzeit\",\"Zeitzone\",\"Name\",\"Typ\",\"Status\",\"Währung\",\"Brutto\",\"Gebühr\",\"Netto\",\"Transaktionscode\"",
            "\"10.01.2021\",\"10:00:00\",\"CET\",\"Büro GmbH\",\"Zahlung im Einzugsverfahren\",\"Abgeschlossen\",\"EUR\",\"-59,90\",\"0,00\",\"-59,90\",\"7AB\"",
            "\"11.01.2021\",\"11:00:00\",\"CET\",\"Kunde\",\"Zahlung erhalten\",\"Abgeschlossen\",\"EUR\",\"100,00\",\"-2,09\",\"97,91\",\"8CD\""]);
        res = await import.Import(ImportCsvService.ImportType.PayPal, paypal);
        Assert.True(res.Success, res.Error);
        // Three bookings come from two rows: the mapped payment, plus the received payment split
        // into its gross amount and a -2.09 fee, both on 1591 against 1590.
        Assert.Equal(3, res.Value);
        bu = await client.Get<IBuchungService>().GetBuchungen();
        // Skip(2) passes over the two bank bookings; Beleg holds the transaction code.
        Assert.Equal(new[] { (1360L, 4930L, -59.90m, "7AB"), (1591L, 1590L, 100m, "8CD"), (1591L, 1590L, -2.09m, "8CD") },
            bu.Skip(2).Select(x => (x.Konto, x.GgKonto.WithoutExplicitStk, x.Betrag.InEur, x.Beleg)));
        // The comment joins the Name and Typ columns.
        Assert.Equal("Büro GmbH Zahlung im Einzugsverfahren", bu[2].Comment);
    }

    [Fact]
    public async Task Licence_IsDemo_RefusesTransmission()
    {
        var client = await TestClient.CreateAsync("t6");
        var lizenz = client.Get<ILizenzService>();
        Assert.True(lizenz.IsDemoVersion());
        Assert.Equal("", await lizenz.GetRegNr());
        var (allowed, message) = await lizenz.IsTransmissionAllowed(2021);
        Assert.False(allowed);
        Assert.Contains("Demoversion", message);
        Assert.Equal(2022, lizenz.CalcTimeout().Year);
    }

    /// <summary>
    /// Answers the message boxes and clicks the named button of the dialogs that open while the
    /// timer runs (modal dialogs under Xvfb).
    /// </summary>
    private static System.Windows.Forms.Timer AnswerDialogs(DialogResult messageBoxAnswer, string button)
    {
        // A WinForms timer ticks through the message loop, and a modal dialog runs its own loop,
        // so ticks keep coming while the dialog is open.
        var timer = new System.Windows.Forms.Timer { Interval = 200 };
        // answered.Add returns false for forms already seen, so each form is handled only once,
        // even while it stays open.
        var answered = new HashSet<Form>();
        timer.Tick += (_, _) =>
        {
            // ToList copies the forms first, because answering a form can change
            // Application.OpenForms during the loop.
            foreach (var form in Application.OpenForms.Cast<Form>().Where(answered.Add).ToList())
            {
                // Setting DialogResult on a modal form closes it with that answer.
                if (form.GetType().Name == "MessageBoxForm")
                    form.DialogResult = messageBoxAnswer;
                else if (form.Controls.Find(button, true).FirstOrDefault() is Button b)
                    b.PerformClick();
            }
        };
        // The timer is returned still running; the caller must stop it.
        timer.Start();
        return timer;
    }
}
