using BaseForms;
using BaseForms.Services;
using CalriRo.Main.Mandant;
using NodaTime;
using SimpleInjector;
using SimpleInjector.Diagnostics;
using Utilities;
using Utilities.Interfaces;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;

namespace CalriRo.Tests;

/// <summary>
/// The client list, the master-data dialogs and the period dialogs, used as a user uses them: the
/// controls are filled and the buttons clicked once the form is on screen.
/// </summary>
public class MandantDlgTests
{
    private static readonly LocalDate Maerz = new(2021, 3, 1);

    /// <summary>
    /// What each form does once it is on screen, by form type.
    /// </summary>
    private readonly Dictionary<Type, Action<Form>> _shown = [];

    /// <summary>
    /// The captions of the message boxes shown (each is answered "Yes").
    /// </summary>
    private readonly List<string> _meldungen = [];

    private Exception? _fehler;

    private Task<TestClient> NewClient(string nr, params (long, long, decimal, LocalDate, string)[] buchungen) =>
        TestClient.CreateAsync(nr, 2021, c =>
        {
            foreach (var form in new[] { typeof(Mandanten), typeof(StmdatView), typeof(KtoSelDlg), typeof(KtoEdit), typeof(AbrAbschl), typeof(AbrDlg), typeof(AbrFestDlg) })
            {
                var reg = Lifestyle.Transient.CreateRegistration(form, c);
                reg.SuppressDiagnosticWarning(DiagnosticType.DisposableTransientComponent, "FormOpener disposes");
                c.AddRegistration(form, reg);
            }

            c.RegisterInitializer<Form>(form => form.Shown += (_, _) =>
            {
                try
                {
                    _shown[form.GetType()](form);
                }
                catch (Exception ex)
                {
                    _fehler = ex;
                    form.Close();
                }
            });
        }, buchungen);

    /// <summary>
    /// Opens the form on this thread with a synchronization context as in the program and answers
    /// the message boxes.
    /// </summary>
    private T Zeigen<T>(Func<T> oeffnen)
    {
        var alt = SynchronizationContext.Current;
        SynchronizationContext.SetSynchronizationContext(DruckDlgTests.FormsKontext.AufDiesemThread());
        using var timer = new System.Windows.Forms.Timer { Interval = 100 };
        var ende = DateTime.Now.AddSeconds(60);
        timer.Tick += (_, _) =>
        {
            // a dialog left open (e.g. by a fault in its handler) ends the test instead of hanging it
            if (DateTime.Now > ende)
            {
                _fehler ??= new TimeoutException("Der Dialog ist noch offen.");
                Application.OpenForms.Cast<Form>().ToList().ForEach(x => x.Close());
            }

            foreach (var box in Application.OpenForms.Cast<Form>().Where(x => x.GetType().Name == "MessageBoxForm" && x.DialogResult == DialogResult.None).ToList())
            {
                _meldungen.Add(box.Text);
                box.DialogResult = DialogResult.Yes;
            }
        };
        timer.Start();
        try
        {
            var res = oeffnen();
            Assert.Null(_fehler);
            return res;
        }
        finally
        {
            SynchronizationContext.SetSynchronizationContext(alt);
        }
    }

    private static void Warten(Func<bool> bedingung)
    {
        var ende = DateTime.Now.AddSeconds(30);
        while (!bedingung() && DateTime.Now < ende)
        {
            Application.DoEvents();
            Thread.Sleep(5);
        }

        Assert.True(bedingung());
    }

    private static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true)[0];

    private static void Click(Form form, string button) => Find<Button>(form, button).PerformClick();

    /// <summary>
    /// Picks client and year in the client list once it is filled.
    /// </summary>
    private static void Waehlen(Form form, string nr, int wj)
    {
        var mandanten = Find<ListBox>(form, "mandantenListBox");
        Warten(() => mandanten.Items.Cast<string>().Any(x => x.StartsWith(nr + " ")));
        mandanten.SelectedIndex = mandanten.Items.Cast<string>().ToList().FindIndex(x => x.StartsWith(nr + " "));
        Find<ListBox>(form, "wjListBox").SelectedItem = wj;
    }

    /// <summary>
    /// Program start without a selected client: the list creates a client and selects it, or the
    /// sample client; either way the main loop is to run on and open the bookkeeping.
    /// </summary>
    [Fact]
    public async Task Mandanten_CreatesAClientOrTheSampleClient_AndSelectsIt()
    {
        var client = await NewClient("t1");
        var selection = client.Get<IMandantSelectionService>();
        await selection.ResetSelectedMandant();
        var opener = client.Get<IFormOpener>();
        _shown[typeof(Mandanten)] = form =>
        {
            Waehlen(form, "t1", 2021);
            Click(form, "anlegenButton"); // no number yet
            Find<TextBox>(form, "nrTextBox").Text = "m2";
            Find<TextBox>(form, "nameTextBox").Text = "Müller GmbH";
            Find<NumericUpDown>(form, "wjUpDown").Value = 2022;
            Find<RadioButton>(form, "skr04RadioButton").Checked = true;
            Click(form, "anlegenButton");
        };

        WinTools.KeepRunning = false;
        Assert.Equal(DialogResult.OK, Zeigen(() => opener.ShowModalForm<Mandanten>()));
        Assert.Equal(["Neuer Mandant"], _meldungen);
        Assert.True(WinTools.KeepRunning);
        var fst = await client.Get<IStammdatenService>().GetFst();
        Assert.Equal(("m2", 2022, 4, "Müller GmbH"), (fst.SelectedNr, fst.Wj, fst.Ktr, fst.MandantenAdresse.Name));
        Assert.Contains(await client.Get<IMandantenListeService>().GetListe(), x => x.Nr == "m2" && x.Name == "Müller GmbH");

        await selection.ResetSelectedMandant();
        WinTools.KeepRunning = false;
        _shown[typeof(Mandanten)] = form => Click(form, "bspButton");
        Assert.Equal(DialogResult.OK, Zeigen(() => opener.ShowModalForm<Mandanten>()));
        Assert.True(WinTools.KeepRunning);
        Assert.Equal(("bsp", 2019), ((await client.Get<IStammdatenService>().GetFst()).SelectedNr, (await client.Get<IStammdatenService>().GetFst()).Wj));
        Assert.Equal(2, (await client.Get<IBuchungService>().GetBuchungen()).Count);
        WinTools.KeepRunning = false;
    }

    /// <summary>
    /// A year is deleted, another opened; a data file that no longer loads is restored from its
    /// automatic backup (BackupLoadDlg) and then selected.
    /// </summary>
    [Fact]
    public async Task Mandanten_DeletesAYear_OpensOne_AndRestoresOneThatFailsToLoad()
    {
        var client = await NewClient("t1", (1200, 8400, 119m, Maerz, "Erlöse"));
        var daten = client.Get<IFibuDataService>();
        await daten.Save();
        Assert.True((await daten.Backup()).Success);
        Assert.True((await client.Get<IMandantService>().CreateAndSelectMandant("t1", 2022, 3)).Success);
        var selection = client.Get<IMandantSelectionService>();
        await selection.ResetSelectedMandant();
        var opener = client.Get<IFormOpener>();
        var jahre = new List<int>();
        _shown[typeof(Mandanten)] = form =>
        {
            Waehlen(form, "t1", 2022);
            Click(form, "loeschenButton");
            var wjListe = Find<ListBox>(form, "wjListBox");
            Warten(() => wjListe.Items.Count == 1);
            jahre.AddRange(wjListe.Items.Cast<int>());
            Click(form, "okButton");
        };

        Assert.Equal(DialogResult.OK, Zeigen(() => opener.ShowModalForm<Mandanten>()));
        Assert.Equal(["Löschen"], _meldungen);
        Assert.Equal([2021], jahre);
        Assert.False(client.Get<IPathService>().MandantenPfad.GetManFilePath("t1", 2022).FileExists());
        Assert.Equal(("t1", 2021), ((await client.Get<IStammdatenService>().GetFst()).SelectedNr, (await client.Get<IStammdatenService>().GetFst()).Wj));

        // the data file is damaged: "load a backup?" Yes, the backup dialog's "Öffnen"
        await selection.ResetSelectedMandant();
        File.WriteAllText(client.Get<IPathService>().MandantenPfad.GetManFilePath("t1", 2021).Path, "kaputt");
        _meldungen.Clear();
        WinTools.KeepRunning = false;
        _shown[typeof(Mandanten)] = form =>
        {
            Waehlen(form, "t1", 2021);
            Click(form, "okButton");
        };
        _shown[typeof(BackupLoadDlg)] = form => Click(form, "okButton");
        Assert.Equal(DialogResult.OK, Zeigen(() => opener.ShowModalForm<Mandanten>()));
        Assert.Equal(["Laden Fehlgeschlagen"], _meldungen);
        Assert.True(WinTools.KeepRunning);
        Assert.Equal("Erlöse", Assert.Single(await client.Get<IBuchungService>().GetBuchungen()).Comment);
        WinTools.KeepRunning = false;
    }

    /// <summary>
    /// A fiscal year moved to start in July: its first period ends with July.
    /// </summary>
    [Fact]
    public async Task WjPeriode_MovedToJuly_TheFirstPeriodEndsWithJuly()
    {
        var client = await NewClient("wj1");
        var stammdaten = client.Get<IStammdatenService>();
        Assert.True((await stammdaten.SetWjPeriode(new LocalDate(2021, 7, 1), new LocalDate(2022, 6, 30))).Success);
        Assert.Equal(new LocalDate(2021, 7, 31), (await stammdaten.GetFst()).GetAktAbrBis());
    }

    /// <summary>
    /// "Mandantenstammdaten": the digits cannot change once accounts exist; tax number, VAT return
    /// period, due days and the bank are saved.
    /// </summary>
    [Fact]
    public async Task StmdatView_SavesTheChangedMasterData_AndKeepsTheDigitsWhileAccountsExist()
    {
        var client = await NewClient("t1", (1200, 8400, 119m, Maerz, "Erlöse"));
        var gesehen = new List<string>();
        _shown[typeof(StmdatView)] = form =>
        {
            Warten(() => Find<TextBox>(form, "nameTextBox").Text == "t1");
            Find<NumericUpDown>(form, "stellenUpDown").Value = 6;
            Click(form, "okButton");
            gesehen.AddRange(_meldungen);
            Find<NumericUpDown>(form, "stellenUpDown").Value = 5;
            Find<TextBox>(form, "stNrTextBox").Text = "143/123/45678";
            Find<ComboBox>(form, "ustvaComboBox").SelectedIndex = 1;
            Find<NumericUpDown>(form, "faelligUpDown").Value = 30;
            Find<TextBox>(form, "bankTextBox").Text = "Sparkasse";
            Find<TextBox>(form, "ibanTextBox").Text = "DE02120300000000202051";
            Click(form, "okButton");
        };

        var res = Zeigen(() => client.Get<IFormOpener>().ShowModalFormWithReturnValue<StmdatView, bool, string>(false));
        Assert.Equal((DialogResult.OK, "t1"), (res.DialogResult, res.Data));
        Assert.Equal(["Stammdaten"], gesehen);
        var fst = await client.Get<IStammdatenService>().GetFst();
        Assert.Equal(((byte)5, "143/123/45678", (byte)1, 30), (fst.Stellen, fst.MandantenAdresse.StNr, fst.UstvaZeitraum, fst.Faelligkeit));
        Assert.Equal(("Sparkasse", "DE02120300000000202051"), (fst.MandantenAdresse.Bank.BankName, fst.MandantenAdresse.Bank.Iban));
    }

    /// <summary>
    /// "Kontenstammdaten": KtoEdit refuses a text with a character the chart does not allow and
    /// saves the corrected one, which the account list (KtoSelDlg) then shows.
    /// </summary>
    [Fact]
    public async Task KtoEdit_SavesTheAccountText_ShownInTheAccountList()
    {
        var client = await NewClient("t1", (1200, 8400, 119m, Maerz, "Erlöse"));
        var konten = client.Get<IKontenService>();
        _shown[typeof(KtoEdit)] = form =>
        {
            var text = Find<TextBox>(form, "textTextBox");
            text.Text = "Bank@Köln";
            Click(form, "okButton");
            text.Text = "Sparkasse Köln";
            Click(form, "okButton");
        };

        Assert.Equal(DialogResult.OK, Zeigen(() => client.Get<IFormOpener>().ShowModalForm<KtoEdit, Kto>(konten.GetKto(1200).Result!)));
        Assert.Equal(["Konto 1200"], _meldungen);
        Assert.Equal("Sparkasse Köln", (await konten.GetKto(1200))!.Text);

        var zeilen = new List<string>();
        _shown[typeof(KtoSelDlg)] = form =>
        {
            var grid = Find<MyDataGridView>(form, "dataGridView1");
            Warten(() => grid.RowCount > 0);
            zeilen.AddRange(Enumerable.Range(0, grid.RowCount).Select(i => $"{grid[0, i].Value} {grid[1, i].Value}"));
            Click(form, "closeButton");
        };
        Zeigen(() => client.Get<IFormOpener>().ShowModalFormWithReturnValue<KtoSelDlg, KtoSelDlg.KtoSelDlgArgs, long>(new(0, false)));
        Assert.Contains("1200 Sparkasse Köln", zeilen);
    }

    /// <summary>
    /// "Neue Abrechnung", "Öffnen..." and "Festschreiben": a second period is opened, the first one
    /// made current again (a new period is refused there) and locked; the last one stays open.
    /// </summary>
    [Fact]
    public async Task Abrechnung_NewPeriod_OpenTheOlderOne_AndLockIt()
    {
        var client = await NewClient("t1", (1200, 8400, 119m, Maerz, "Erlöse"));
        var opener = client.Get<IFormOpener>();
        async Task<Fst> Fst() => await client.Get<IStammdatenService>().GetFst();
        _shown[typeof(AbrAbschl)] = form => Click(form, "okButton");
        Assert.Equal(DialogResult.OK, Zeigen(() => opener.ShowModalForm<AbrAbschl>()));
        Assert.Equal((2, (byte)2), ((await Fst()).GetLastAbrNr(), (await Fst()).AktAbrNr));

        _shown[typeof(AbrDlg)] = form =>
        {
            var liste = Find<ListBox>(form, "abrListBox");
            Warten(() => liste.Items.Count == 2);
            liste.SelectedIndex = -1;
            Click(form, "okButton"); // nothing chosen
            liste.SelectedIndex = 0;
            Click(form, "okButton");
        };
        Assert.Equal(DialogResult.OK, Zeigen(() => opener.ShowModalForm<AbrDlg>()));
        Assert.Equal(1, (await Fst()).AktAbrNr);

        // a new period only from the last one
        Assert.Equal(DialogResult.Cancel, Zeigen(() => opener.ShowModalForm<AbrAbschl>()));
        Assert.Equal(2, (await Fst()).GetLastAbrNr());

        _shown[typeof(AbrFestDlg)] = form =>
        {
            var abr = Find<ComboBox>(form, "abrComboBox");
            Warten(() => abr.Items.Count == 2);
            abr.SelectedIndex = 1;
            Click(form, "okButton"); // the last period
            abr.SelectedIndex = 0;
            Find<DatumTextBox>(form, "datumTextBox").Text = "15.03.2021";
            Click(form, "okButton");
        };
        Assert.Equal(DialogResult.OK, Zeigen(() => opener.ShowModalForm<AbrFestDlg>()));
        Assert.Equal(["Abrechnung öffnen", "Neue Abrechnung", "Festschreiben"], _meldungen);
        Assert.Equal(new[] { new LocalDate(2021, 3, 15), Konstanten.MinDate }, (await Fst()).AbrAr.Select(x => x.Festseit));
    }
}
