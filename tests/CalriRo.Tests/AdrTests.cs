/*
 * Tests for the address program's settings service, its DATEV CSV export and import, and two of
 * its forms run inside a test container. The settings test saves a changed record through one
 * AdrPrgService. It then checks that another instance returns that same object and that the file,
 * copied to a second path service, loads back equal. The form tests get an IFormOpener from
 * Opener, whose Shown callback fills controls and clicks a button, so each modal call returns
 * without a user. The assertions then check the dialog result and the returned or stored data.
 */
using Adr;
using AdrDb;
using AdrDb.Models;
using AdrDb.Services;
using BaseForms.Services;
using CalriRo.Services;
using SimpleInjector;
using SimpleInjector.Diagnostics;
using Utilities.Interfaces;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using ZalnoMex.Services;

namespace CalriRo.Tests;

public class AdrTests
{
    /// <summary>
    /// A container as Program.Bootstrap builds it for the forms: FormOpener, the given services and
    /// the form; shown runs once the form is on screen.
    /// </summary>
    private static IFormOpener Opener<TForm>(Action<Container> register, Action<TForm> shown) where TForm : Form
    {
        var container = new Container();
        container.RegisterSingleton<IFormOpener, FormOpener>();
        register(container);
        // The form is registered by hand rather than with Register so that the
        // disposable-transient diagnostic can be suppressed on this one registration; the reason
        // given is that FormOpener disposes the form.
        var reg = Lifestyle.Transient.CreateRegistration(typeof(TForm), container);
        reg.SuppressDiagnosticWarning(DiagnosticType.DisposableTransientComponent, "FormOpener disposes");
        container.AddRegistration(typeof(TForm), reg);
        // The initializer runs on every resolved TForm, so the Shown callback fires on each
        // opening; the address test relies on this to open the same form twice.
        container.RegisterInitializer<TForm>(form => form.Shown += (_, _) => shown(form));
        // The opener is resolved last because Simple Injector locks the container on its first
        // resolve, so the register callback must already have run.
        return container.GetInstance<IFormOpener>();
    }

    /// <summary>
    /// Searches nested controls too and takes the first match; a missing name throws on the index,
    /// and a control of the wrong type throws on the cast.
    /// </summary>
    private static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true)[0];

    [Fact]
    public async Task AdrPrgService_KeepsTheSettingsInItsFile_AndSharesThemBetweenForms()
    {
        var ps = UtilitiesTests.NewPathService(out _);
        var adrPrg = await new AdrPrgService(ps).Get();
        Assert.Equal(AdrPrgMode.AdrView, adrPrg.Mode);
        Assert.Contains("kdnr", adrPrg.AdrColumns);

        // A record with-expression copies only references, so AdrColumns and VorlagePosten are the
        // same collections as in the record read above, and the edits below change both.
        adrPrg = adrPrg with { Mode = AdrPrgMode.DelAdrView, HasMandant = true, Mandant = "Müller GmbH", Width = 800 };
        adrPrg.AdrColumns.Remove("mail");
        adrPrg.VorlagePosten["rechnung.rtf"] = [new Posten(new Artikel("A1") { Text = "Schraube", Preis = 0.25m }) { Menge = 100 }];
        adrPrg.VorlagePosten["leer.rtf"] = [];
        Assert.True((await new AdrPrgService(ps).Set(adrPrg)).Success);

        // another form's service sees the same record, changes included
        Assert.Same(adrPrg, await new AdrPrgService(ps).Get());
        // The saved file alone must rebuild an equal record, so Equal has to compare the
        // collection contents as well, which the last assertion confirms.
        Assert.Equal(adrPrg, await ps.AdrPrgDatPfad.ProtoLoadAsync<AdrPrg>());
        var ps2 = UtilitiesTests.NewPathService(out _);
        // With the file copied into the second path service's location, Get on ps2 has only that
        // copy to read from.
        File.Copy(ps.AdrPrgDatPfad.Path, ps2.AdrPrgDatPfad.Path);
        var geladen = await new AdrPrgService(ps2).Get();
        Assert.Equal(adrPrg, geladen);
        // Changing just the lines of one template makes the records unequal, so equality reaches
        // into the dictionary's lists.
        Assert.NotEqual(adrPrg, geladen with { VorlagePosten = new() { ["rechnung.rtf"] = [] } });
    }

    [Fact]
    public void ImpExpDatevAdr_ExportThenImport_GivesTheAddressesBack_AndRejectsOtherFiles()
    {
        UtilitiesTests.NewPathService(out var dir);
        var adressen = new List<Adresse>
        {
            new()
            {
                Id = Guid.NewGuid(), KdNr = "10001", Name = "Müller", Kto = 10001, Anrede1 = "Herr", Anrede2 = "Sehr geehrter Herr Müller,",
                Anschrift = new Anschrift(titel: "Dr.", vorname: "Jürgen", name1: "Müller", strasse: "Hauptstraße 5", plz: "80331", ort: "München"),
                TelNummern = new TelefonNummern(geschaeftl: "089 123", mobil: "0171 456"),
                WebAdressen = new InternetAdressen("jm@example.de"),
                Bank = new Bank("Stadtsparkasse", "SSKMDEMMXXX", "70150000", "DE02701500000000123456", "Jürgen Müller", "123456")
            },
            new()
            {
                Id = Guid.NewGuid(), KdNr = "10002", Name = "Bau \"Nord\"; GmbH", UstId = "ATU12345678", StNr = "143/123/45678", AnsprP = "Frau Öz",
                Anschrift = new Anschrift(name1: "Bau \"Nord\"; GmbH", name2: "Niederlassung Süd", strasse: "Ring 1", plz: "1010", ort: "Wien")
                    { Land = "A - Österreich" },
                TelNummern = new TelefonNummern(faxGeschaeftl: "01 999"),
                WebAdressen = new InternetAdressen(internetseite: "www.example.at")
            }
        };
        var datei = Path.Combine(dir, "export.csv");

        Assert.True(ImpExpDatevAdr.ExportDatev(adressen, datei).Success);
        Assert.StartsWith("\"EXTF\";700;16;\"Debitoren/Kreditoren\";5;", File.ReadAllLines(datei)[0]);
        Assert.Contains((byte)0xFC, File.ReadAllBytes(datei)); // ü in code page 1252
        var import = ImpExpDatevAdr.ImportDatev(datei);
        Assert.True(import.Success, import.Error);
        // Id is left out of the compared fields; the import is only required to give each address
        // a non-empty Id.
        object Daten(Adresse a) => (a.KdNr, a.Name, a.Kto, a.Anrede1, a.Anrede2, a.AnsprP, a.StNr, a.UstId, a.Anschrift, a.TelNummern, a.WebAdressen, a.Bank);
        // Sequence equality is checked element by element, so the import must also keep the export
        // order.
        Assert.Equal(adressen.Select(Daten), import.Value.Select(Daten));
        Assert.DoesNotContain(import.Value, x => x.Id == Guid.Empty);

        // A plain CSV without the EXTF header line has to be rejected.
        File.WriteAllText(datei, "Name;Ort\r\nMeier;Köln\r\n");
        Assert.False(ImpExpDatevAdr.ImportDatev(datei).Success);
        // An EXTF file of another kind (Buchungsstapel) is rejected as well, so the header's
        // category is checked and not just its first field.
        File.WriteAllText(datei, "\"EXTF\";700;21;\"Buchungsstapel\";12;\r\nUmsatz (ohne Soll/Haben-Kz);Konto\r\n10,00;1200\r\n");
        Assert.False(ImpExpDatevAdr.ImportDatev(datei).Success);
        // A missing file gives a failed result rather than an exception.
        Assert.False(ImpExpDatevAdr.ImportDatev(Path.Combine(dir, "fehlt.csv")).Success);
    }

    /// <summary>
    /// "Posten einfügen" in the template lines (VorlagenPostenDlg) picks from the stock.
    /// </summary>
    [Fact]
    public async Task LagerView_PickMode_ReturnsTheChosenArticleAndQuantity()
    {
        var ps = UtilitiesTests.NewPathService(out _);
        var lager = new List<Artikel> { new("100") { Text = "Beratung", Preis = 80m, Kto = 8400 }, new("200") { Text = "Kabel", Preis = 2.5m } };
        Assert.True((await ps.LagerDatPfad.ProtoSaveAsync(lager)).Success);
        var zeilen = 0;
        var opener = Opener<LagerView>(c => c.RegisterInstance(ps), form =>
        {
            var grid = Find<DataGridView>(form, "lagerView");
            zeilen = grid.RowCount;
            // Column 0 of row 1 selects the second article, Kabel, which the test later expects
            // back as AktArt.
            grid.CurrentCell = grid[0, 1];
            Find<TextBox>(form, "mengeTextBox").Text = "3";
            Find<Button>(form, "okButton").PerformClick();
        });

        // The true argument opens the view in pick mode, which returns the chosen article and
        // quantity.
        var res = opener.ShowModalFormWithReturnValue<LagerView, bool, LagerView.LagerReturnValue>(true);

        // zeilen is set inside the Shown callback, so it can only be checked after the modal call
        // has returned.
        Assert.Equal(2, zeilen);
        Assert.Equal(DialogResult.OK, res.DialogResult);
        Assert.Equal(lager[1], res.Data.AktArt);
        Assert.Equal(3m, res.Data.Anz);
    }

    /// <summary>
    /// The address book's "Neu": the dialog saves the new address through the address service into
    /// the program's address store; a deleted address opens read-only and saves nothing.
    /// </summary>
    [Fact]
    public async Task AdrBearbeitenView_SavesANewAddressThroughTheAddressService()
    {
        var ps = UtilitiesTests.NewPathService(out _);
        var store = new LocalAdressenStore(ps);
        // The store must be initialised before GetProvider hands out the provider used by the
        // service and by the checks.
        await store.Init();
        var ansehen = false;
        // It starts at the opposite of the expected (true, false), so the final check also proves
        // the read-only branch ran.
        var nurLesen = (false, true);
        var opener = Opener<AdrBearbeitenView>(c =>
        {
            c.RegisterInstance<IAdressenService>(new AdressenService(store.GetProvider()));
            c.RegisterInstance(ps);
            c.RegisterSingleton<IPlzService, PlzService>();
            c.RegisterSingleton<IWebClientService, WebClientService>();
        }, form =>
        {
            // One callback serves both openings; ansehen switches it from filling in a new address
            // to inspecting a deleted one.
            if (ansehen)
            {
                nurLesen = (Find<TextBox>(form, "nameTextBox").ReadOnly, Find<Button>(form, "okButton").Visible);
                Find<Button>(form, "cancelButton").PerformClick();
                return;
            }

            foreach (var (name, text) in new[]
                     {
                         ("kdNrTextBox", "10005"), ("nameTextBox", "Schulz"), ("vornameTextBox", "Anna"), ("nachnameTextBox", "Schulz"),
                         ("ortTextBox", "Köln"), ("mailTextBox", "as@example.de")
                     })
            {
                Find<TextBox>(form, name).Text = text;
            }

            Find<Button>(form, "okButton").PerformClick();
        });

        Assert.Equal(DialogResult.OK, opener.ShowModalForm<AdrBearbeitenView, (Adresse, bool, bool)>((new Adresse(), true, false)));
        // Single with a predicate demands exactly one stored address with this KdNr, so the save
        // happened once.
        var neu = Assert.Single(await store.GetProvider().GetAdressen(), x => x.KdNr == "10005");
        Assert.NotEqual(Guid.Empty, neu.Id);
        Assert.Equal(("Schulz", "Anna", "Schulz", "Köln", "as@example.de"),
            (neu.Name, neu.Anschrift.Vorname, neu.Anschrift.Name1, neu.Anschrift.Ort, neu.WebAdressen.Email));

        ansehen = true;
        // The deleted copy is only passed to the dialog; cancelling it must leave the stored
        // address untouched.
        Assert.Equal(DialogResult.Cancel, opener.ShowModalForm<AdrBearbeitenView, (Adresse, bool, bool)>((neu with { Deleted = true }, false, true)));
        Assert.Equal((true, false), nurLesen);
        // The store still returns the original record, not the Deleted copy, so the read-only
        // opening saved nothing.
        Assert.Equal(neu, await store.GetProvider().GetAdresse(neu.Id));
    }
}
