using BaseForms;
using BaseForms.Services;
using NodaTime;
using SimpleInjector;
using SimpleInjector.Diagnostics;
using Utilities.Interfaces;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using ZalnoMex.Services;

namespace CalriRo.Tests;

/// <summary>
/// The booking dialogs (details, open items, currencies, assets) and the help menu's dialogs,
/// driven as a user would under Xvfb.
/// </summary>
public class BuchungDlgTests
{
    private static readonly LocalDate Maerz = new(2021, 3, 1);

    /// <summary>
    /// Registers the form as Program.Bootstrap does; shown runs once it is on screen.
    /// </summary>
    private static void Form<TForm>(Container c, Action<TForm> shown) where TForm : Form
    {
        var reg = Lifestyle.Transient.CreateRegistration(typeof(TForm), c);
        reg.SuppressDiagnosticWarning(DiagnosticType.DisposableTransientComponent, "FormOpener disposes");
        c.AddRegistration(typeof(TForm), reg);
        c.RegisterInitializer<TForm>(form => form.Shown += (_, _) => shown(form));
    }

    private static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true)[0];

    private static void Click(Form form, string name) => Find<Button>(form, name).PerformClick();

    /// <summary>
    /// Shows a dialog as the program does, with a synchronization context of the dialog's thread,
    /// so that its async handlers go on there (WindowsFormsSynchronizationContext would post to the
    /// thread of the first test); message boxes are closed, their captions noted.
    /// </summary>
    private static T Modal<T>(List<string> meldungen, Func<T> show)
    {
        var vorher = SynchronizationContext.Current;
        using var thread = new Control();
        thread.CreateControl();
        SynchronizationContext.SetSynchronizationContext(new DruckDlgTests.FormsKontext(thread));
        var beantwortet = new HashSet<Form>();
        using var timer = new System.Windows.Forms.Timer { Interval = 100 };
        timer.Tick += (_, _) =>
        {
            foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm" && beantwortet.Add(f)).ToList())
            {
                meldungen.Add(box.Text);
                box.DialogResult = DialogResult.OK;
            }
        };
        timer.Start();
        try
        {
            return show();
        }
        finally
        {
            timer.Stop();
            SynchronizationContext.SetSynchronizationContext(vorher);
        }
    }

    private static async Task Bis(Func<bool> bedingung)
    {
        for (var i = 0; i < 200 && !bedingung(); i++)
            await Task.Delay(50);
    }

    /// <summary>
    /// F8 in the grid: the dialog changes the extended fields of a copy, and the booking that
    /// replaces the stored one keeps them; a date that does not exist is refused first.
    /// </summary>
    [Fact]
    public async Task ErwBuDetailDlg_ChangesTheExtendedFields_TheReplacedBookingKeepsThem()
    {
        var client = await TestClient.CreateAsync("b1", 2021, c => Form<ErwBuDetailDlg>(c, form =>
        {
            Find<TextBox>(form, "rechDatumTextBox").Text = "31.02.2021";
            Click(form, "okButton");
            Find<TextBox>(form, "rechDatumTextBox").Text = "15.02.2021";
            Find<TextBox>(form, "beleg2TextBox").Text = "RE-2021-17";
            Find<TextBox>(form, "ustIdTextBox").Text = "ATU12345678";
            Click(form, "okButton");
        }), (1200, 8400, 119m, Maerz, "Erlöse März"));
        var buchungen = client.Get<IBuchungService>();
        var bu = (await buchungen.GetBuchungen()).Single();
        var kopie = new Bu(bu);
        var meldungen = new List<string>();

        Assert.Equal(DialogResult.OK, Modal(meldungen, () => client.Get<IFormOpener>().ShowModalForm<ErwBuDetailDlg, Bu>(kopie)));
        var ersetzt = await buchungen.ReplaceBu(kopie.ToArgs(), bu);

        Assert.Equal(new[] { "Ungültiges Datum" }, meldungen);
        Assert.True(ersetzt.Success, ersetzt.Error);
        var neu = (await buchungen.GetBuchungen()).Single();
        Assert.Equal((new LocalDate(2021, 2, 15), "RE-2021-17", "ATU12345678", "Erlöse März", 119m),
            (neu.RechDatum, neu.Beleg2, neu.UstId, neu.Comment, neu.Betrag.InEur));
        Assert.Equal(("", ""), (bu.Beleg2, bu.UstId));
    }

    /// <summary>
    /// Open items: two ticked invoices of a customer are settled at once; OposSkonto computes the
    /// 2 % discount on their sum and refuses a discount above it.
    /// </summary>
    [Fact]
    public async Task OposWahl_TwoTickedItems_OposSkontoComputesTheDiscount()
    {
        var anzeige = ("", "");
        var client = await TestClient.CreateAsync("b2", 2021, c =>
        {
            Form<OposWahl>(c, form =>
            {
                var liste = Find<DataGridView>(form, "m_list");
                foreach (DataGridViewRow row in liste.Rows)
                    row.Cells["chk"].Value = true;
                liste.CurrentCell = liste.Rows[1].Cells["chk"];
                Click(form, "ok");
            });
            Form<OposSkonto>(c, form =>
            {
                Find<TextBox>(form, "skontoTextBox").Text = "400,00";
                Click(form, "okButton");
                Find<TextBox>(form, "prozentTextBox").Text = "2";
                anzeige = (Find<TextBox>(form, "skontoTextBox").Text, Find<TextBox>(form, "zahlbetragTextBox").Text);
                Click(form, "okButton");
            });
        });
        var fst = await client.Get<IStammdatenService>().GetFst();
        Assert.True((await client.Get<IAbrechnungsService>().SetAbrBis(fst.AktAbrNr, Maerz)).Success);
        foreach (var kto in new[] { 10000L, 8400L })
            Assert.True((await client.Get<IKontenService>().AddKonto(new KtoArgs(kto, ""))).Success);
        Assert.True((await client.BookAsync(10000, 8400, 119m, Maerz, "RE 1", "1")).Success);
        Assert.True((await client.BookAsync(10000, 8400, 238m, Maerz, "RE 2", "2")).Success);
        var meldungen = new List<string>();

        var res = Modal(meldungen, () => client.Get<IFormOpener>().ShowModalFormWithReturnValue<OposWahl, OposWahl.OposWahlArgs, OposWahl.OposWahlDlgReturnValues>(
            new OposWahl.OposWahlArgs(10000, "", new LocalDate(2021, 3, 20), 1200, "Zahlung Meier", "3")));

        Assert.Equal(DialogResult.OK, res.DialogResult);
        Assert.Equal(new[] { "Skonto zu hoch" }, meldungen);
        Assert.Equal(("7,14", "349,86"), anzeige);
        Assert.Equal(("1 2", 7.14m, 10000L, 1200L, new LocalDate(2021, 3, 20), "Zahlung Meier", "3"),
            (string.Join(" ", res.Data.RcBelegeStr), res.Data.RcSkonto, res.Data.Konto, res.Data.BuchKonto, res.Data.Datum, res.Data.OposText, res.Data.SkontoBelegStr));
    }

    /// <summary>
    /// Open items: an invoice paid after the next invoice was booked is one row (its postings
    /// summed), not two.
    /// </summary>
    [Fact]
    public async Task OposWahl_AnInvoicePaidLater_IsOneRow()
    {
        var zeilen = new List<string>();
        var client = await TestClient.CreateAsync("b6", 2021, c => Form<OposWahl>(c, form =>
        {
            zeilen.AddRange(Find<DataGridView>(form, "m_list").Rows.Cast<DataGridViewRow>().Select(x => $"{x.Cells["Beleg"].Value} {x.Cells["Betrag"].Value}"));
            Click(form, "cancel");
        }));
        var januar = new LocalDate(2021, 1, 15);
        foreach (var kto in new[] { 10000L, 8400L, 1200L })
            Assert.True((await client.Get<IKontenService>().AddKonto(new KtoArgs(kto, ""))).Success);
        foreach (var (konto, ggk, betrag, text, beleg) in new[] { (10000L, 8400L, 119m, "RE 1", "1"), (10000L, 8400L, 238m, "RE 2", "2"), (1200L, 10000L, 119m, "Zahlung", "1") })
            Assert.True((await client.BookAsync(konto, ggk, betrag, januar, text, beleg)).Success);

        Modal(new List<string>(), () => client.Get<IFormOpener>().ShowModalFormWithReturnValue<OposWahl, OposWahl.OposWahlArgs, OposWahl.OposWahlDlgReturnValues>(
            new OposWahl.OposWahlArgs(10000, "", januar, 1200, "", "")));

        Assert.Equal(["1 0,00", "2 238,00"], zeilen);
    }

    /// <summary>
    /// "€" > "Kurs": the rates of the year come from the service, the ones kept for a month and,
    /// where the ECB cannot be reached (as here), none; an entered rate is kept for the booking,
    /// one that is no number is refused.
    /// </summary>
    [Fact]
    public async Task WechselkursDlg_ListsTheRatesOfTheService_AndKeepsAnEnteredOne()
    {
        var monate = new List<(string, string)>();
        var client = await TestClient.CreateAsync("b3", 2021, c =>
        {
            c.Register<IWechselkursService, WechselkursService>();
            Form<WaehrungDlg>(c, form =>
            {
                Click(form, "alleButton");
                var liste = Find<DataGridView>(form, "myDataGridView1");
                liste.Rows.Cast<DataGridViewRow>().Single(x => (string)x.Cells[0].Value == "USD").Selected = true;
                Click(form, "kursButton");
                Click(form, "cancelButton");
            });
            Form<WechselkursDlg>(c, async form =>
            {
                var kurse = Find<DataGridView>(form, "kurseGridView");
                await Bis(() => kurse.RowCount == 12);
                monate.AddRange(kurse.Rows.Cast<DataGridViewRow>().Take(3).Select(x => ((string)x.Cells[0].Value, (string)x.Cells[1].Value)));
                kurse[1, 2].Value = "1,19x";
                Click(form, "okButton");
                kurse[1, 2].Value = "1,1938";
                Click(form, "okButton");
            });
        });
        var stamm = client.Get<IStammdatenService>();
        var fst = await stamm.GetFst();
        await stamm.UpdateFst(fst with
        {
            Wechselkurse = new Dictionary<string, IReadOnlyDictionary<string, decimal>>
                { ["USD"] = new Dictionary<string, decimal> { ["2021-01"] = 1.2171m, ["2021-02"] = 1.2098m } }
        });
        var meldungen = new List<string>();

        Modal(meldungen, () => client.Get<IFormOpener>().ShowModalForm<WaehrungDlg>());

        Assert.Equal(new[] { ("2021-01", "1,2171"), ("2021-02", "1,2098"), ("2021-03", "") }, monate);
        Assert.Equal(new[] { "Ungültiger Kurs" }, meldungen);
        Assert.Equal(1.1938m, (await client.Get<IWechselkursService>().GetWechselkurs(new LocalDate(2021, 3, 17), "USD")).Value);
        Assert.Equal(1.2171m, (await stamm.GetFst()).Wechselkurse["USD"]["2021-01"]);
    }

    /// <summary>
    /// The asset register's "Neu": the asset entered in AnlageBearbeitenDlg is stored on its
    /// account and listed; an asset without account is refused first.
    /// </summary>
    [Fact]
    public async Task AnlageDlg_New_AddsTheAssetEnteredInAnlageBearbeitenDlg()
    {
        var zeile = new List<string>();
        var client = await TestClient.CreateAsync("b4", 2021, c =>
        {
            Form<AnlageDlg>(c, async form =>
            {
                // the context menu's "Neu" (made on a right click)
                typeof(AnlageDlg).GetMethod("MenuItemNeu_Click", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!
                    .Invoke(form, [form, EventArgs.Empty]);
                var liste = Find<DataGridView>(form, "anlGridView");
                await Bis(() => liste.RowCount == 1);
                zeile.AddRange(liste.Rows[0].Cells.Cast<DataGridViewCell>().Where(x => x.Visible).Select(x => (string)x.Value));
                form.Close();
            });
            Form<AnlageBearbeitenDlg>(c, form =>
            {
                Find<TextBox>(form, "textTextBox").Text = "Laptop";
                Click(form, "okButton");
                foreach (var (name, text) in new[]
                         {
                             ("kontoTextBox", "480"), ("datumTextBox", "15.03.2021"), ("ahkTextBox", "1.500,00"), ("ndTextBox", "3"),
                             ("zugangTextBox", "1.500,00"), ("afaTextBox", "375,00")
                         })
                    Find<TextBox>(form, name).Text = text;
                Click(form, "okButton");
            });
        }, (480, 1200, 1500m, new LocalDate(2021, 3, 15), "Laptop"));
        var meldungen = new List<string>();

        Modal(meldungen, () => client.Get<IFormOpener>().ShowModalForm<AnlageDlg>());

        Assert.Equal(new[] { "Ungültige Eingabe" }, meldungen);
        var anlage = Assert.Single((await client.Get<IKontenService>().GetKto(480))!.Anlagen);
        Assert.Equal(("Laptop", new LocalDate(2021, 3, 15), 1500m, 3, 1125m), (anlage.Text, anlage.Datum, anlage.Ahk, anlage.Nd, anlage.BwEnde));
        Assert.Equal(("480", "Laptop", "1.125,00"), (zeile[0], zeile[1], zeile[^1]));
    }

    /// <summary>
    /// "Hilfe" > "Registrieren": without numbers nothing is asked; the licence server (its
    /// stand-in) refuses, and the program stays the demo version. "Update" > "Herunterladen"
    /// fetches the setup from the update server (its stand-in) into the client folder.
    /// </summary>
    [Fact]
    public async Task RegDlg_RefusedRegistration_LeavesTheDemo_AndTheDownloadedUpdateIsTold()
    {
        var status = "";
        var meldungen = new List<string>();
        var client = await TestClient.CreateAsync("b5", 2021, c =>
        {
            c.RegisterSingleton<IUpdateService, UpdateService>();
            Form<DownloadUpdateDlg>(c, _ => { });
            Form<RegDlg>(c, async form =>
            {
                status = Find<Label>(form, "statusLabel").Text;
                Click(form, "okButton");
                Find<TextBox>(form, "kdNrTextBox").Text = "4711";
                Find<TextBox>(form, "regNrTextBox").Text = "4711-2021-0001";
                Click(form, "okButton");
                await Bis(() => meldungen.Count == 2);
                Click(form, "cancelButton");
            });
        });

        Assert.Equal(DialogResult.Cancel, Modal(meldungen, () => client.Get<IFormOpener>().ShowModalForm<RegDlg>()));
        using var owner = new Form();
        Assert.Equal(DialogResult.OK, Modal(meldungen, () => client.Get<IFormOpener>().ShowModalForm<DownloadUpdateDlg, Control>(owner)));

        Assert.Equal("Das Programm läuft als Demoversion.", status);
        Assert.Equal(new[] { "Fehlende Angabe", "Registrierung nicht bestätigt", "Update" }, meldungen);
        Assert.Single(client.Get<IPathService>().MandantenPfad.GetFiles("*Setup.exe"));
        Assert.True(client.Get<ILizenzService>().IsDemoVersion());
        Assert.False(client.Get<IPathService>().BasePfad.Append("lizenz.dat").FileExists());
    }
}
