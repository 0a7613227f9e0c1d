/*
 * Tests for the order entry: numbering and VAT totals in AuftragService, saving and printing, and
 * the dialogs clicked through as a user would. Before a form is opened, a test stores in _shown
 * what that form type does. The form initializer from NewClient runs that action once the form is
 * shown. ImUiThread installs the UiKontext queue as the synchronization context, starts the work
 * and pumps continuations and window messages through Warten until the work ends. It then checks
 * that no Shown handler failed.
 */
using Adr;
using AdrDb;
using AdrDb.Models;
using AdrDb.Services;
using NodaTime;
using SimpleInjector;
using SimpleInjector.Diagnostics;
using Utilities.Enums;
using Utilities.Interfaces;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;

namespace CalriRo.Tests;

public class AuftragTests
{
    private static readonly LocalDate Maerz = new(2021, 3, 1);

    /// <summary>
    /// What each form does once it is on screen, by form type.
    /// </summary>
    private readonly Dictionary<Type, Action<Form>> _shown = [];

    /// <summary>
    /// The last exception thrown by a Shown handler. It is never reset, so one failure also fails
    /// every later ImUiThread call of the same test instance.
    /// </summary>
    private Exception? _fehler;

    /// <summary>
    /// A client as in the program, with the order entry's services and forms registered as
    /// Program.Bootstrap registers them (Verify builds each once).
    /// </summary>
    private Task<TestClient> NewClient(string nr = "t1") => TestClient.CreateAsync(nr, 2021, c =>
    {
        c.Register<IAdrPrgService, AdrPrgService>();
        c.Register<AuftragService>();
        c.Register<PrintReService>();
        // Forms are disposable, so registering them as transient raises the
        // DisposableTransientComponent diagnostic. It is suppressed per form, with the reason that
        // the form opener disposes them.
        foreach (var form in new[] { typeof(AuftragDlg), typeof(RechView), typeof(SelStdManDlg), typeof(LagerView) })
        {
            var reg = Lifestyle.Transient.CreateRegistration(form, c);
            reg.SuppressDiagnosticWarning(DiagnosticType.DisposableTransientComponent, "FormOpener disposes");
            c.AddRegistration(form, reg);
        }

        // Applies to every resolved instance assignable to Form. A form type with no entry in
        // _shown makes the lookup throw KeyNotFoundException, which is caught and recorded like
        // any other failure.
        c.RegisterInitializer<Form>(form => form.Shown += (_, _) =>
        {
            try
            {
                _shown[form.GetType()](form);
            }
            catch (Exception ex)
            {
                _fehler = ex;
                // Closing ends the modal loop, so a failed handler cannot leave the test hanging
                // in ShowDialog.
                form.Close();
            }
        });
    });

    /// <summary>
    /// Runs the work on this thread with a synchronization context as the program's message loop
    /// gives it, so that the forms' awaits come back to this thread, and lets the messages and
    /// the awaits run until it is done.
    /// </summary>
    private T ImUiThread<T>(Func<Task<T>> arbeit)
    {
        // The previous context is restored in finally, so code after the call does not post into
        // UiKontext.
        var alt = SynchronizationContext.Current;
        SynchronizationContext.SetSynchronizationContext(Kontext);
        try
        {
            var task = arbeit();
            // Warten gives up after 30 seconds, so a form that never closes fails here and does
            // not block.
            Assert.True(Warten(() => task.IsCompleted));
            Assert.Null(_fehler);
            // The task has completed by now, so Result does not wait. A faulted task throws here.
            return task.Result;
        }
        finally
        {
            SynchronizationContext.SetSynchronizationContext(alt);
        }
    }

    /// <summary>
    /// Static, so all test instances share one queue.
    /// </summary>
    private static readonly UiKontext Kontext = new();

    /// <summary>
    /// Continuations posted from any thread wait here until Warten runs them on the forms' thread.
    /// </summary>
    private sealed class UiKontext : SynchronizationContext
    {
        private readonly System.Collections.Concurrent.ConcurrentQueue<(SendOrPostCallback Aufruf, object Daten)> _warteschlange = new();

        /// <summary>
        /// Post only enqueues. Nothing runs until Warten calls Abarbeiten on the thread that owns
        /// the forms.
        /// </summary>
        public override void Post(SendOrPostCallback d, object state) => _warteschlange.Enqueue((d, state));

        /// <summary>
        /// Returning the same instance keeps copies posting into the same queue.
        /// </summary>
        public override SynchronizationContext CreateCopy() => this;

        public void Abarbeiten()
        {
            // Draining until empty also runs callbacks that earlier callbacks posted in the same
            // pass.
            while (_warteschlange.TryDequeue(out var x))
            {
                x.Aufruf(x.Daten);
            }
        }
    }

    /// <summary>
    /// Polls every 5 ms for up to 30 seconds, running queued continuations and window messages
    /// between checks. A false result means the time ran out. The handlers ignore it and rely on
    /// their later assertions.
    /// </summary>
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

    /// <summary>
    /// Searches nested controls as well. If no control has the name, indexing [0] throws.
    /// </summary>
    private static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true)[0];

    private static async Task<Adresse> NewAdresse(TestClient client)
    {
        var adr = new Adresse
        {
            Id = Guid.NewGuid(), KdNr = "10001", Name = "Müller",
            Anschrift = new Anschrift(vorname: "Jürgen", name1: "Müller", strasse: "Hauptstraße 5", plz: "80331", ort: "München")
        };
        Assert.True((await client.Get<IAdressenService>().AddAdresse(adr, true)).Success);
        return adr;
    }

    /// <summary>
    /// Stk acts as the VAT key. The assertions show 3 giving 19 % and 2 giving 7 %, while 99 is not
    /// in the table.
    /// </summary>
    private static Posten Zeile(string artNr, decimal menge, decimal preis, byte stk = 3) =>
        new(new Artikel(artNr) { Text = "Artikel " + artNr, Preis = preis }) { Menge = menge, Stk = stk };

    [Fact]
    public async Task AuftragService_NumbersPerKind_TotalsTheVat_SavesAndPrints_AndRechViewReturnsTheChosenInvoice()
    {
        var client = await NewClient();
        var adr = await NewAdresse(client);
        var service = client.Get<AuftragService>();

        var r1 = (await service.Add(new Auftrag { AdrId = adr.Id, Art = AuftragsArt.Rechnung, Datum = Maerz, Posten = [Zeile("A", 1, 10)] })).Value;
        var a1 = (await service.Add(new Auftrag { AdrId = adr.Id, Art = AuftragsArt.Angebot, Datum = Maerz, Posten = [Zeile("A", 1, 10)] })).Value;
        var res = await service.Add(new Auftrag
            { AdrId = adr.Id, Art = AuftragsArt.Rechnung, Datum = Maerz, Posten = [Zeile("A", 2, 100), Zeile("B", 3, 10.50m, 2)] });
        Assert.True(res.Success, res.Error);
        var r2 = res.Value;
        // Numbers count per kind: the first invoice and the first offer both get 1, the second
        // invoice gets 2.
        Assert.Equal((1L, 1L, 2L), (r1.Nr, a1.Nr, r2.Nr));
        // 200,00 at 19 % and 31,50 at 7 % (2,205 rounds up)
        Assert.Equal((231.50m, 40.21m, 271.71m), (r2.Netto, r2.UstBetrag, r2.Brutto));
        Assert.Equal(new[] { (0.19m, 38.00m), (0.07m, 2.21m) }, r2.UstJeSatz);

        // The copy keeps Nr 2. NextNr still answering 3 shows that an update draws no new number.
        var geaendert = r2 with { Posten = [Zeile("A", 3, 100)] };
        Assert.True((await service.Update(geaendert)).Success);
        Assert.Equal(new[] { r1, a1, geaendert }, await service.GetAuftraege());
        Assert.Equal(3L, await service.NextNr(AuftragsArt.Rechnung));

        // refused: an order without lines, a VAT key the table does not have
        Assert.Equal("Der Auftrag hat keine Posten.", (await service.Add(r1 with { Posten = [] })).Error);
        Assert.False((await service.Update(r1 with { Posten = [Zeile("A", 1, 10, 99)] })).Success);
        // The refused add and update stored nothing, so the count stays at 3.
        Assert.Equal(3, (await service.GetAuftraege()).Count);

        var pdf = await client.Get<PrintReService>().Print(geaendert, "pdf");
        Assert.True(pdf.Success, pdf.Error);
        // Every PDF file begins with the "%PDF" header.
        Assert.StartsWith("%PDF", File.ReadAllText(pdf.Value.Path));

        // The view lists only invoices, so it shows r1 and the changed r2 but not the offer. Row 1
        // selects the changed invoice.
        _shown[typeof(RechView)] = form =>
        {
            var grid = Find<DataGridView>(form, "rechView");
            Warten(() => grid.RowCount == 2);
            grid.CurrentCell = grid[0, 1];
            Find<Button>(form, "okButton").PerformClick();
        };
        // The modal call is synchronous. Task.FromResult only adapts it to ImUiThread, which
        // supplies the context for the form's awaits.
        var gewaehlt = ImUiThread(() => Task.FromResult(
            client.Get<BaseForms.Services.IFormOpener>().ShowModalFormWithReturnValue<RechView, AuftragsArt, Auftrag>(AuftragsArt.Rechnung)));
        Assert.Equal(DialogResult.OK, gewaehlt.DialogResult);
        Assert.Equal(geaendert, gewaehlt.Data);
    }

    /// <summary>
    /// "&amp;Auftrag" on an address: a new invoice with a template's lines and an article from
    /// the stock, saved and printed; opened to look only, nothing can be changed.
    /// </summary>
    [Fact]
    public async Task AuftragDlg_MakesAnInvoiceFromTemplateAndStock_SavesAndPrintsIt()
    {
        var client = await NewClient();
        var adr = await NewAdresse(client);
        var ps = client.Get<IPathService>();
        // The stock file holds one article, "100" at 80,00, which the LagerView grid below waits
        // for.
        Assert.True((await ps.LagerDatPfad.ProtoSaveAsync(new List<Artikel> { new("100") { Text = "Beratung", Preis = 80m } })).Success);
        var adrPrg = await client.Get<IAdrPrgService>().Get();
        // The template's lines are stored under "rechnung.rtf". The template button in the dialog
        // loads these two lines.
        adrPrg.VorlagePosten["rechnung.rtf"] = [Zeile("S1", 100, 0.25m), Zeile("K1", 2, 12.50m)];
        await client.Get<IAdrPrgService>().Set(adrPrg);
        var druck = ps.GetPrintPath("pdf").Path;
        // Deleting first means the wait after the PDF click sees only the file this print writes.
        File.Delete(druck);

        _shown[typeof(LagerView)] = form =>
        {
            var grid = Find<DataGridView>(form, "lagerView");
            Warten(() => grid.RowCount == 1);
            grid.CurrentCell = grid[0, 0];
            Find<TextBox>(form, "mengeTextBox").Text = "3";
            Find<Button>(form, "okButton").PerformClick();
        };
        var summe = "";
        _shown[typeof(AuftragDlg)] = form =>
        {
            // The dialog shows number 1 once it has loaded the next invoice number, so the lines
            // are only added after that.
            Warten(() => Find<TextBox>(form, "nrTextBox").Text == "1");
            Find<Button>(form, "vorlageButton").PerformClick();
            var posten = Find<DataGridView>(form, "postenView");
            Warten(() => posten.RowCount == 2);
            Find<Button>(form, "lagerButton").PerformClick();
            // Rows 0 and 1 come from the template and row 2 from stock. Setting column 4 to "2"
            // gives the stock line key 2, saved as Stk 2.
            posten[4, 2].Value = "2"; // the consulting at 7 %
            // Read before printing, while the dialog still shows the totals of all three lines.
            summe = Find<Label>(form, "summeLabel").Text;
            Find<Button>(form, "pdfButton").PerformClick();
            Warten(() => File.Exists(druck) && new FileInfo(druck).Length > 0);
            Find<Button>(form, "schliessenButton").PerformClick();
        };
        var opener = client.Get<BaseForms.Services.IFormOpener>();
        ImUiThread(() => Task.FromResult(opener.ShowModalForm<AuftragDlg, (Guid, bool)>((adr.Id, false))));

        // 25,00 + 25,00 at 19 % (9,50) and 240,00 at 7 % (16,80)
        Assert.Equal("Netto: 290,00    USt: 26,30    Brutto: 316,30", summe);
        // Single also proves that the dialog saved exactly one order.
        var auftrag = Assert.Single(await client.Get<AuftragService>().GetAuftraege());
        Assert.Equal((adr.Id, AuftragsArt.Rechnung, 1L, 316.30m), (auftrag.AdrId, auftrag.Art, auftrag.Nr, auftrag.Brutto));
        Assert.Equal(new[] { ("S1", 100m, 0.25m, (byte)3), ("K1", 2m, 12.50m, (byte)3), ("100", 3m, 80m, (byte)2) },
            auftrag.Posten.Select(x => (x.ArtNr, x.Menge, x.Preis, x.Stk)));
        Assert.StartsWith("%PDF", File.ReadAllText(druck));

        // Starts at the opposite of the expected values, so a handler that never ran fails the
        // final check.
        var gesperrt = (false, true);
        _shown[typeof(AuftragDlg)] = form =>
        {
            var posten = Find<DataGridView>(form, "postenView");
            Warten(() => posten.RowCount == 3);
            gesperrt = (posten.ReadOnly, Find<Button>(form, "speichernButton").Enabled || Find<Button>(form, "lagerButton").Enabled);
            Find<Button>(form, "schliessenButton").PerformClick();
        };
        // Opened with true, the second time for viewing only, so the grid must be read-only and
        // neither button enabled.
        ImUiThread(() => Task.FromResult(opener.ShowModalForm<AuftragDlg, (Guid, bool)>((adr.Id, true))));
        Assert.Equal((true, false), gesperrt);
    }

    /// <summary>
    /// "Standardmandant" once the choice is gone: the client is asked for, stored and opened for
    /// the order entry.
    /// </summary>
    [Fact]
    public async Task OpenMan_AsksForTheStandardClient_AndOpensIt()
    {
        var client = await NewClient("t1");
        // Creating and selecting t2 makes t1 no longer selected, so OpenMan has to select it
        // again.
        Assert.True((await client.Get<IMandantService>().CreateAndSelectMandant("t2", 2021, 3)).Success);
        // The list box shows client names, so the handler selects t1 by its name.
        var name = (await client.Get<IMandantenListeService>().GetListe()).Single(x => x.Nr == "t1").Name;
        _shown[typeof(SelStdManDlg)] = form =>
        {
            var liste = Find<ListBox>(form, "mandantenListBox");
            Warten(() => liste.Items.Count == 2);
            liste.SelectedItem = name;
            Find<Button>(form, "okButton").PerformClick();
        };
        _shown[typeof(AuftragDlg)] = form =>
        {
            // The label fills once the dialog has loaded the standard client's address data. The
            // test only closes after that.
            Warten(() => Find<Label>(form, "adresseLabel").Text != "");
            Find<Button>(form, "schliessenButton").PerformClick();
        };

        var adrPrgService = client.Get<IAdrPrgService>();
        // OpenMan returns a task whose awaits need the queued context, so ImUiThread pumps it
        // until it ends.
        Assert.True(ImUiThread(() => AuftragDlg.OpenMan(client.Get<BaseForms.Services.IFormOpener>(), adrPrgService)));
        Assert.Equal("t1", (await client.Get<IStammdatenService>().GetFst()).SelectedNr);
        var adrPrg = await adrPrgService.Get();
        Assert.Equal((true, name), (adrPrg.HasMandant, adrPrg.Mandant));
    }
}
