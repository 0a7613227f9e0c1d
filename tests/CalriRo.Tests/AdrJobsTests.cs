/*
 * Drives the address book and the help dialogs through their real forms. Each test builds a client
 * with the address-book services and forms registered, seeds data, and passes its steps to
 * MitAdrView. The view's Shown handler waits for the list, runs _schritte and closes the view.
 * Meanwhile a WinForms timer answers message boxes from _antworten and runs the _dialoge action of
 * each newly opened dialog. The first exception from either side is kept in _fehler and asserted
 * once the modal view has returned. The fields hold one test's state, since xUnit creates a new
 * instance for each test.
 */
using System.Reflection;
using Adr;
using AdrDb;
using AdrDb.Services;
using BaseForms;
using BaseForms.Services;
using CalriRo.Main;
using CalriRo.Services;
using Serilog;
using SimpleInjector;
using SimpleInjector.Diagnostics;
using Utilities.Interfaces;
using ZalnoMex.Auswertung.Print;
using ZalnoMex.BaseObjects;
using ZalnoMex.BaseObjects.Dtos;
using ZalnoMex.Interfaces;
using ZalnoMex.Services;

namespace CalriRo.Tests;

/// <summary>
/// The address book as the program opens it (AdrView, modal through IFormOpener) and the help
/// menu of the bookkeeping, used through their menus and the dialogs they open.
/// </summary>
public class AdrJobsTests
{
    /// <summary>
    /// The forms the tests open through the container. NewClient registers each of them as
    /// transient.
    /// </summary>
    private static readonly Type[] Formen =
    [
        typeof(AdrView), typeof(MerkDlg), typeof(FilterDlg), typeof(SelStdManDlg), typeof(AuftragDlg), typeof(LagerView), typeof(LagerBearbeiten),
        typeof(DocListDlg), typeof(VorlagenPostenDlg), typeof(RechView), typeof(AdrBearbeitenView), typeof(HilfeDlg)
    ];

    /// <summary>
    /// What is done with each dialog once it is open, by its type.
    /// </summary>
    private readonly Dictionary<Type, Action<Form>> _dialoge = [];

    /// <summary>
    /// The captions of the message boxes shown; each gets the next answer queued, else Yes.
    /// </summary>
    private readonly List<string> _meldungen = [];

    /// <summary>
    /// Answers for the message boxes, taken in order; once the queue is empty every box gets Yes.
    /// The delete test queues No, so the first delete question is declined and the second one
    /// deletes.
    /// </summary>
    private readonly Queue<DialogResult> _antworten = new();
    /// <summary>
    /// Read by the Shown handler that NewClient registers, so MitAdrView has to set it before the
    /// view opens. The default does nothing.
    /// </summary>
    private Func<AdrView, Task> _schritte = _ => Task.CompletedTask;
    /// <summary>
    /// The first exception from the steps, a dialog action or the timeout. ??= drops later ones,
    /// and MitAdrView asserts that it is null after the view has closed.
    /// </summary>
    private Exception? _fehler;

    /// <summary>
    /// Registers what the address book needs on top of the test client: IUpdateService and
    /// IPlzService as singletons, IAdrDataService as transient.
    /// </summary>
    private Task<TestClient> NewClient(string nr) => TestClient.CreateAsync(nr, 2021, c =>
    {
        c.Register<IAdrPrgService, AdrPrgService>();
        c.RegisterSingleton<IUpdateService, UpdateService>();
        c.Register<IAdrDataService, AdrDataService>(Lifestyle.Transient);
        c.Register<AuftragService>();
        c.Register<PrintReService>();
        c.RegisterSingleton<IPlzService, PlzService>();
        foreach (var form in Formen)
        {
            // The registration is built by hand for a runtime Type, so the
            // DisposableTransientComponent warning can be suppressed on it, with the reason given,
            // before it is added.
            var reg = Lifestyle.Transient.CreateRegistration(form, c);
            reg.SuppressDiagnosticWarning(DiagnosticType.DisposableTransientComponent, "FormOpener disposes");
            c.AddRegistration(form, reg);
        }

        // once Load has filled the list, the steps run; the view is closed at the end (which saves)
        c.RegisterInitializer<AdrView>(view => view.Shown += async (_, _) =>
        {
            // Bis waits up to 30 s for Load to fill the grid, and 300 ms more pass before the
            // steps run. A failed Bis assertion is caught here like any other error.
            try
            {
                await Bis(() => Grid(view).RowCount > 0);
                await Task.Delay(300);
                await _schritte(view);
            }
            catch (Exception ex)
            {
                // Kept only if no earlier error exists.
                _fehler ??= ex;
            }
            finally
            {
                // The modal call in MitAdrView returns only when the view closes, so the view is
                // closed after a failure as well.
                view.Close();
            }
        });
    });

    /// <summary>
    /// Opens the address book as the main loop does, with the program's synchronization context
    /// (DruckDlgTests' FormsKontext), and runs the steps; the dialogs opening meanwhile are handled
    /// by a timer.
    /// </summary>
    private void MitAdrView(TestClient client, Func<AdrView, Task> schritte)
    {
        // Stored in the field because the Shown handler was registered in NewClient and reads the
        // steps from there.
        _schritte = schritte;
        // The previous context is restored in finally, so code that runs later on this thread
        // keeps its own context.
        var alt = SynchronizationContext.Current;
        // DruckDlgTests' context is installed on this thread for as long as the view is open.
        SynchronizationContext.SetSynchronizationContext(DruckDlgTests.FormsKontext.AufDiesemThread());
        // Holds each form once handled. HashSet.Add returns false for a form already seen, so
        // Where(behandelt.Add) lets through only forms that opened since the last tick.
        var behandelt = new HashSet<Form>();
        // The whole run may take 120 s, counted from here.
        var ende = DateTime.Now.AddSeconds(120);
        using var timer = new System.Windows.Forms.Timer { Interval = 100 };
        // Tick runs on this thread inside the modal message loop, every 100 ms.
        timer.Tick += (_, _) =>
        {
            // Past the deadline, the error becomes a timeout and every open form is closed, which
            // ends the modal loop. ToList copies OpenForms first, because closing forms changes
            // that collection while it is being enumerated.
            if (DateTime.Now > ende)
            {
                _fehler ??= new TimeoutException("Ein Dialog ist noch offen.");
                Application.OpenForms.Cast<Form>().ToList().ForEach(x => x.Close());
            }

            // Copied with ToList, since handling a form can open or close other forms.
            foreach (var form in Application.OpenForms.Cast<Form>().Where(behandelt.Add).ToList())
            {
                // Message boxes are recognized by their type name. The caption is recorded, and
                // setting DialogResult on the modal box closes it with that answer.
                if (form.GetType().Name == "MessageBoxForm")
                {
                    _meldungen.Add(form.Text);
                    form.DialogResult = _antworten.Count > 0 ? _antworten.Dequeue() : DialogResult.Yes;
                }
                else if (_dialoge.TryGetValue(form.GetType(), out var dialog))
                {
                    // not inside Tick: a message box the dialog opens would stop this timer
                    form.BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            // Runs the test's action for this dialog type; dialogs without an
                            // entry stay open for the steps or another timer to handle.
                            dialog(form);
                        }
                        catch (Exception ex)
                        {
                            // A failing action is recorded and its dialog closed, so the chain of
                            // modal calls can unwind back to the view.
                            _fehler ??= ex;
                            form.Close();
                        }
                    }));
                }
            }
        };
        // Started before the modal call, because ShowModalForm blocks until the view closes.
        timer.Start();
        try
        {
            // Returns only after the Shown handler has closed the view. Errors gathered meanwhile
            // fail the test here.
            client.Get<IFormOpener>().ShowModalForm<AdrView>();
            Assert.Null(_fehler);
        }
        finally
        {
            // Runs on failure as well, so a failed test leaves the thread's context as it found
            // it.
            SynchronizationContext.SetSynchronizationContext(alt);
        }
    }

    /// <summary>
    /// Polls every 20 ms for up to 30 s, awaiting between checks instead of blocking. The condition
    /// is checked once more at the end, so the failure message carries the caller's line from
    /// CallerLineNumber.
    /// </summary>
    private static async Task Bis(Func<bool> bedingung, [System.Runtime.CompilerServices.CallerLineNumber] int zeile = 0)
    {
        var ende = DateTime.Now.AddSeconds(30);
        while (!bedingung() && DateTime.Now < ende)
            await Task.Delay(20);
        Assert.True(bedingung(), "Zeile " + zeile);
    }

    /// <summary>
    /// Runs the messages until the condition holds (inside a dialog's handler).
    /// </summary>
    private static void Warten(Func<bool> bedingung)
    {
        // The synchronous form of Bis, for dialog actions that run inside a BeginInvoke callback
        // and cannot await. DoEvents lets queued messages run, so the dialog's loading can finish
        // while this waits.
        var ende = DateTime.Now.AddSeconds(30);
        while (!bedingung() && DateTime.Now < ende)
        {
            Application.DoEvents();
            Thread.Sleep(5);
        }

        Assert.True(bedingung());
    }

    /// <summary>
    /// Searches nested controls too and takes the first match. With no match, indexing the empty
    /// array throws.
    /// </summary>
    private static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true)[0];
    private static DataGridView Grid(Form view) => Find<DataGridView>(view, "gridView");
    /// <summary>
    /// Menu items are not in Controls, so they are read from the form's private field of that name.
    /// </summary>
    private static ToolStripItem Menu(Form view, string name) =>
        (ToolStripItem)view.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic)!.GetValue(view);

    /// <summary>
    /// Empty cells become "", so rows compare as plain strings.
    /// </summary>
    private static List<string> Spalte(Form view, string spalte) =>
        Enumerable.Range(0, Grid(view).RowCount).Select(i => Grid(view)[spalte, i].Value?.ToString() ?? "").ToList();

    /// <summary>
    /// A context-menu item of the list (the menu is built on a right click): its handler.
    /// </summary>
    private static void Kontext(AdrView view, string handler, object? sender = null) =>
        typeof(AdrView).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(view, [sender, EventArgs.Empty]);

    /// <summary>
    /// Seeds three addresses: Schmidt in Hamburg and Weber in Köln marked Kunde, Müller in München
    /// marked Fibu only. Each add must succeed.
    /// </summary>
    private static async Task Adressen(TestClient client)
    {
        foreach (var (kdNr, name, ort, marks) in new[]
                 {
                     ("10001", "Schmidt", "Hamburg", new Dictionary<string, bool> { ["Kunde"] = true, ["Fibu"] = false }),
                     ("10002", "Weber", "Köln", new Dictionary<string, bool> { ["Kunde"] = true, ["Fibu"] = false }),
                     ("10003", "Müller", "München", new Dictionary<string, bool> { ["Kunde"] = false, ["Fibu"] = true })
                 })
        {
            var adr = new Adresse
            {
                Id = Guid.NewGuid(), KdNr = kdNr, Name = name, Anschrift = new Anschrift(name1: name, ort: ort), Marks = marks,
                WebAdressen = new InternetAdressen(name.ToLower() + "@example.de")
            };
            Assert.True((await client.Get<IAdressenService>().AddAdresse(adr, true)).Success);
        }
    }

    /// <summary>
    /// Reads the saved address file, so assertions see what was written to disk rather than the
    /// view's list in memory.
    /// </summary>
    private static async Task<List<AdresseDto>> Datei(TestClient client) =>
        await client.Get<IPathService>().AdressenDatPfad.ProtoLoadAsync<List<AdresseDto>>();

    /// <summary>
    /// J73: the quick filter (text, a customer-number range), the mark filter, Esc and the extended
    /// search; a search that finds nothing says so and keeps the list.
    /// </summary>
    [Fact]
    public async Task AdrView_FindsAddresses_ByQuickFilterRangeMarksAndExtendedSearch()
    {
        var client = await NewClient("a1");
        await Adressen(client);
        var gefunden = new List<List<string>>();
        // Waits until both marks, Kunde and Fibu, are listed, then checks Kunde. The expected
        // result is Schmidt and Weber.
        _dialoge[typeof(FilterDlg)] = form =>
        {
            var liste = Find<CheckedListBox>(form, "checkedListBox1");
            Warten(() => liste.Items.Count == 2);
            liste.SetItemChecked(liste.Items.IndexOf("Kunde"), true);
            Find<Button>(form, "okButton").PerformClick();
        };
        // One text for each opening of the extended search. The first finds Müller; the second
        // finds nothing, which shows "Nichts gefunden" and leaves Müller listed.
        var suche = new Queue<string>(["müller münchen", "nirgends"]);
        _dialoge[typeof(SearchDlg)] = form =>
        {
            Find<TextBox>(form, "searchTextBox").Text = suche.Dequeue();
            Find<Button>(form, "okButton").PerformClick();
        };

        MitAdrView(client, async view =>
        {
            var filter = Find<TextBox>(view, "textFilter");
            // "ham" leaves Schmidt (Hamburg), the number range 10002-10003 leaves Weber and
            // Müller, and "xyz" leaves nothing, after 200 ms each for the filter to apply.
            foreach (var text in new[] { "ham", "10002-10003", "xyz" })
            {
                filter.Text = text;
                await Task.Delay(200);
                gefunden.Add(Spalte(view, "listenname"));
            }

            // An empty result shows noResButton.
            Assert.True(Find<Button>(view, "noResButton").Visible);
            filter.Text = "";
            Menu(view, "merkmalfilterToolStripMenuItem").PerformClick();
            await Task.Delay(300);
            gefunden.Add(Spalte(view, "listenname"));
            // Esc goes straight to OnKeyDown and is expected to clear the mark filter, bringing
            // all three addresses back.
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(view, [new KeyEventArgs(Keys.Escape)]);
            await Task.Delay(300);
            gefunden.Add(Spalte(view, "listenname"));
            // suche.ToList copies the two queued texts, so the menu opens twice; each SearchDlg
            // dequeues one text from the original queue.
            foreach (var _ in suche.ToList())
            {
                Menu(view, "erwSucheToolStripMenuItem").PerformClick();
                await Task.Delay(300);
                gefunden.Add(Spalte(view, "listenname"));
            }

            // The label still names the first search, because the second found nothing.
            Assert.Equal("Erw. Suche: müller münchen", Find<Label>(view, "suchLabel").Text);
            Find<Button>(view, "searchCancelButton").PerformClick();
            await Task.Delay(200);
            gefunden.Add(Spalte(view, "listenname"));
        });

        // The eight snapshots in order: text "ham", range, "xyz", mark filter, Esc, both searches,
        // cancel.
        Assert.Equal(
            [["Schmidt"], ["Weber", "Müller"], [], ["Schmidt", "Weber"], ["Schmidt", "Weber", "Müller"], ["Müller"], ["Müller"], ["Schmidt", "Weber", "Müller"]],
            gefunden);
        Assert.Equal(["Nichts gefunden"], _meldungen);
    }
    /// <summary>
    /// J75: "Löschen" asks first (No keeps the address), the deleted list shows it, "Wiederherstellen"
    /// brings it back; each step is saved.
    /// </summary>
    [Fact]
    public async Task AdrView_DeletesAnAddress_ListsTheDeletedOnes_AndRecoversIt()
    {
        var client = await NewClient("a2");
        await Adressen(client);
        // Only the first question gets No; the second one gets the default Yes.
        _antworten.Enqueue(DialogResult.No);
        var geloescht = new List<bool>();
        var ansichten = new List<string>();

        MitAdrView(client, async view =>
        {
            // Row 1 is Weber, since the seed order is Schmidt, Weber, Müller.
            Grid(view).CurrentCell = Grid(view)[0, 1];
            // The first delete is declined through the queued No. The second deletes, so two rows
            // remain.
            Kontext(view, "MenuItemLoeschen_Click");
            await Task.Delay(300);
            Kontext(view, "MenuItemLoeschen_Click");
            await Bis(() => Grid(view).RowCount == 2);
            await Task.Delay(300);
            // Weber is kept in the file with Deleted set, not removed.
            geloescht.Add((await Datei(client)).Single(x => x.KdNr == "10002").Deleted);
            ansichten.Add(view.Text + ": " + string.Join(", ", Spalte(view, "listenname")));
            Menu(view, "zeigeGeloeschteAdressenToolStripMenuItem").PerformClick();
            // The view's caption switches, and only Weber is listed.
            await Bis(() => view.Text == "Gelöschte Adressen" && Grid(view).RowCount == 1);
            ansichten.Add(view.Text + ": " + string.Join(", ", Spalte(view, "listenname")));
            Grid(view).CurrentCell = Grid(view)[0, 0];
            // Recovering empties the deleted list, and the file shows Deleted false again.
            Kontext(view, "MenuItemRecover_Click");
            await Bis(() => Grid(view).RowCount == 0);
            await Task.Delay(300);
            geloescht.Add((await Datei(client)).Single(x => x.KdNr == "10002").Deleted);
            // Back in the normal list, Weber is listed between Schmidt and Müller again.
            Menu(view, "zurueckToolStripMenuItem").PerformClick();
            await Bis(() => view.Text == "Adressen");
            ansichten.Add(view.Text + ": " + string.Join(", ", Spalte(view, "listenname")));
        });

        Assert.Equal(["Nachfrage: Adresse löschen", "Nachfrage: Adresse löschen"], _meldungen);
        Assert.Equal([true, false], geloescht);
        Assert.Equal(["Adressen: Schmidt, Müller", "Gelöschte Adressen: Weber", "Adressen: Schmidt, Weber, Müller"], ansichten);
    }

    /// <summary>
    /// J76: a column removed from the header menu and one added stay in the settings file.
    /// </summary>
    [Fact]
    public async Task AdrView_RemovesAndAddsColumns_AndKeepsThemInTheSettings()
    {
        var client = await NewClient("a3");
        var sichtbar = new List<bool>();
        MitAdrView(client, async view =>
        {
            // The column index is set here to the telefon column before the removal handler is
            // called.
            typeof(AdrView).GetField("_cidx", BindingFlags.Instance | BindingFlags.NonPublic)!.SetValue(view, Grid(view).Columns["telefon"].Index);
            Kontext(view, "ColumnRemove_Click");
            // The sender is a button whose text, land, names the column to add.
            Kontext(view, "ColumnAdd_Click", new ToolStripButton("land"));
            await Task.Delay(500);
            sichtbar.AddRange([Grid(view).Columns["telefon"].Visible, Grid(view).Columns["land"].Visible]);
        });

        Assert.Equal([false, true], sichtbar);
        // The stored column list has no telefon and ends with land.
        var adrPrg = await client.Get<IPathService>().AdrPrgDatPfad.ProtoLoadAsync<AdrPrg>();
        Assert.Equal(["kdnr", "listenname", "vorname", "nachname", "strasse", "plz", "ort", "mail", "land"], adrPrg.AdrColumns);
    }

    /// <summary>
    /// J77, J85: "Speichern" writes the addresses and their backup; closing (as "Beenden" does)
    /// saves again and keeps the window size.
    /// </summary>
    [Fact]
    public async Task AdrView_SavesTheAddressesAndTheirBackup_AndClosingSavesAgain()
    {
        var client = await NewClient("a4");
        await Adressen(client);
        var ps = client.Get<IPathService>();
        var gespeichert = new List<string>();
        MitAdrView(client, async view =>
        {
            Menu(view, "saveButton").PerformClick();
            // Saving creates the Backup folder holding a file whose name starts with "adressen".
            await Bis(() => ps.BasePfad.Append("Backup").DirExists() && ps.BasePfad.Append("Backup").GetFiles("adressen*").Any());
            gespeichert.AddRange((await Datei(client)).Select(x => x.Name));
            view.Width = 900;
            // Both the width change and the new address happen after the explicit save. The
            // closing save must write them, as the last two assertions check.
            await client.Get<IAdressenService>().AddAdresse(new Adresse { Id = Guid.NewGuid(), KdNr = "10004", Name = "Öztürk", Anschrift = new Anschrift(name1: "Öztürk") });
        });

        Assert.Equal(["Schmidt", "Weber", "Müller"], gespeichert);
        Assert.Equal(["Schmidt", "Weber", "Müller", "Öztürk"], (await Datei(client)).Select(x => x.Name));
        Assert.Equal(900, (await ps.AdrPrgDatPfad.ProtoLoadAsync<AdrPrg>()).Width);
    }

    /// <summary>
    /// J79: "Merkmale" defines a mark and sets it for an address ("Entfernen" with none chosen
    /// says so); the list shows it, the mark filter appears and the file keeps it.
    /// </summary>
    [Fact]
    public async Task AdrView_Merkmale_DefinesAMarkAndSetsItForAnAddress()
    {
        var client = await NewClient("a5");
        foreach (var (kdNr, name) in new[] { ("10001", "Schmidt"), ("10002", "Weber") })
            await client.Get<IAdressenService>().AddAdresse(new Adresse { Id = Guid.NewGuid(), KdNr = kdNr, Name = name, Anschrift = new Anschrift(name1: name) }, true);
        // Entfernen with no mark chosen gives "Fehlende Auswahl". Then Großkunde is defined and
        // set for the entry "10002  Weber", written with two spaces as the list shows it.
        _dialoge[typeof(MerkDlg)] = form =>
        {
            var adressen = Find<ListBox>(form, "adrListBox");
            Warten(() => adressen.Items.Count == 2);
            Find<Button>(form, "entfernenButton").PerformClick();
            Find<TextBox>(form, "neuTextBox").Text = "Großkunde";
            Find<Button>(form, "neuButton").PerformClick();
            adressen.SelectedIndex = adressen.Items.IndexOf("10002  Weber");
            Find<CheckedListBox>(form, "merkListBox").SetItemChecked(0, true);
            Find<Button>(form, "okButton").PerformClick();
        };
        var merkmale = new List<string>();
        MitAdrView(client, async view =>
        {
            // The mark filter is hidden while no address has a mark.
            Assert.False(Menu(view, "merkmalfilterToolStripMenuItem").Visible);
            Menu(view, "mermaleToolStripMenuItem").PerformClick();
            await Bis(() => Menu(view, "merkmalfilterToolStripMenuItem").Visible);
            merkmale.AddRange(Spalte(view, "merkmale"));
        });

        Assert.Equal(["Fehlende Auswahl"], _meldungen);
        Assert.Equal(["", "Großkunde"], merkmale);
        // Only Weber, the second address in the file, carries the mark.
        Assert.Equal([false, true], (await Datei(client)).Select(x => x.ToAdresse().HasMark("Großkunde")));
    }

    /// <summary>
    /// J80, J87: "Dokumente" lists the templates and opens the chosen one ("Öffnen" with none chosen
    /// says so); its "Vorlagen-Posten" gives a template lines from the stock, twice the same article
    /// adds one, and "Bearbeiten" changes a line's price.
    /// </summary>
    [Fact]
    public async Task AdrView_Dokumente_OpensATemplate_AndGivesItLinesFromTheStock()
    {
        var client = await NewClient("a6");
        var ps = client.Get<IPathService>();
        // Two templates in the template folder and two stock articles, Beratung at 80 and Kabel at
        // 2.50.
        ps.RechVorlagenPfad.CreateDir();
        File.WriteAllText(ps.RechVorlagenPfad.Append("angebot.rtf").Path, @"{\rtf1 Angebot}");
        File.WriteAllText(ps.RechVorlagenPfad.Append("rechnung.rtf").Path, @"{\rtf1 Rechnung}");
        Assert.True((await ps.LagerDatPfad.ProtoSaveAsync(new List<Artikel> { new("100") { Text = "Beratung", Preis = 80m }, new("200") { Text = "Kabel", Preis = 2.5m } })).Success);
        // The log file set in XDG_OPEN_LOG is expected to end up with exactly one line, ending in
        // Vorlagen/rechnung.rtf, so Öffnen with nothing chosen opens nothing.
        var log = Path.GetTempFileName();
        Environment.SetEnvironmentVariable("XDG_OPEN_LOG", log);
        var dokumente = new List<string>();
        // The first Öffnen, with no selection, gives the message. The second opens rechnung.rtf,
        // and postenButton brings up VorlagenPostenDlg.
        _dialoge[typeof(DocListDlg)] = form =>
        {
            var liste = Find<ListBox>(form, "docListBox");
            Warten(() => liste.Items.Count == 2);
            dokumente.AddRange(liste.Items.Cast<string>());
            Find<Button>(form, "openButton").PerformClick();
            liste.SelectedItem = "rechnung.rtf";
            Find<Button>(form, "openButton").PerformClick();
            Find<Button>(form, "postenButton").PerformClick();
            form.Close();
        };
        // The stock list opens twice through Einfügen, both times on row 1, Kabel, with quantity
        // 100. The stored line has quantity 101, so the second pick of the same article adds one
        // instead of 100.
        var auswahl = new Queue<int>([1, 1]);
        _dialoge[typeof(LagerView)] = form =>
        {
            var grid = Find<DataGridView>(form, "lagerView");
            Warten(() => grid.RowCount == 2);
            grid.CurrentCell = grid[0, auswahl.Dequeue()];
            Find<TextBox>(form, "mengeTextBox").Text = "100";
            Find<Button>(form, "okButton").PerformClick();
        };
        // Bearbeiten changes the line's price from 2.50 to 3.00.
        _dialoge[typeof(LagerBearbeiten)] = form =>
        {
            Find<GeldTextBox>(form, "preisTextBox").Text = "3,00";
            Find<Button>(form, "okButton").PerformClick();
        };
        _dialoge[typeof(VorlagenPostenDlg)] = form =>
        {
            var vorlage = Find<ComboBox>(form, "vorlageComboBox");
            Warten(() => vorlage.Items.Count == 2);
            vorlage.SelectedItem = "rechnung.rtf";
            // After each handler there is still exactly one line, because the second Einfügen of
            // the same article merges into the first.
            foreach (var handler in new[] { "MenuItemEinfuegen_Click", "MenuItemEinfuegen_Click", "MenuItemBearbeiten_Click" })
            {
                typeof(VorlagenPostenDlg).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(form, [null, EventArgs.Empty]);
                Warten(() => Find<DataGridView>(form, "postenView").RowCount == 1);
                Thread.Sleep(200);
                Application.DoEvents();
            }

            Find<Button>(form, "backButton").PerformClick();
        };
        MitAdrView(client, view =>
        {
            Menu(view, "dokumenteToolStripMenuItem").PerformClick();
            return Task.CompletedTask;
        });

        Assert.Equal(["angebot.rtf", "rechnung.rtf"], dokumente);
        Assert.Equal(["Fehlende Auswahl"], _meldungen);
        Assert.EndsWith(Path.Combine("Vorlagen", "rechnung.rtf"), File.ReadAllLines(log).Single());
        // The template's lines are stored in the program settings under the template's file name.
        var posten = Assert.Single((await ps.AdrPrgDatPfad.ProtoLoadAsync<AdrPrg>()).VorlagePosten["rechnung.rtf"]);
        Assert.Equal(("200", "Kabel", 101m, 3m), (posten.ArtNr, posten.Text, posten.Menge, posten.Preis));
    }

    /// <summary>
    /// J82: "Lager" edits the stock in the list; OK saves it, a line without article number is
    /// dropped.
    /// </summary>
    [Fact]
    public async Task AdrView_Lager_SavesTheArticlesEnteredInTheList()
    {
        var client = await NewClient("a7");
        _dialoge[typeof(LagerView)] = form =>
        {
            var grid = Find<DataGridView>(form, "lagerView");
            // Three rows; the middle one has no article number and is dropped. An empty account
            // cell is saved as account 0.
            grid.Rows.Add("100", "Beratung", "80,00", "8400");
            grid.Rows.Add("", "ohne Nummer", "5,00", "");
            grid.Rows.Add("200", "Kabel 3×1,5", "2,50", "");
            Find<Button>(form, "okButton").PerformClick();
        };
        MitAdrView(client, view =>
        {
            Menu(view, "lagerToolStripMenuItem").PerformClick();
            return Task.CompletedTask;
        });

        var lager = await client.Get<IPathService>().LagerDatPfad.ProtoLoadAsync<List<Artikel>>();
        Assert.Equal([("100", "Beratung", 80m, 8400L), ("200", "Kabel 3×1,5", 2.5m, 0L)], lager.Select(x => (x.ArtNr, x.Text, x.Preis, x.Kto)));
    }

    /// <summary>
    /// J83: once chosen, the standard client (its name differs from its number) is loaded by
    /// "Standardmandant" and the order entry opens for it, without asking again.
    /// </summary>
    [Fact]
    public async Task AdrView_Standardmandant_LoadsTheChosenClientAndOpensTheOrderEntry()
    {
        var client = await NewClient("a8");
        var mandant = client.Get<IMandantService>();
        // Creates client m2 with the company name Meier GmbH, then selects a8 again, so m2 is not
        // the current client when the address book opens.
        Assert.True((await mandant.CreateAndSelectMandant(new Fst(3, 5, 2021, "m2") is var fst
            ? fst with { MandantenAdresse = fst.MandantenAdresse with { Name = "Meier GmbH" } } : fst)).Success);
        Assert.True((await client.Get<IMandantSelectionService>().SetSelectedMandant("a8", 2021)).Success);
        var adrPrgService = client.Get<IAdrPrgService>();
        // The standard client is stored by its name, not by its number.
        await adrPrgService.Set(await adrPrgService.Get() with { HasMandant = true, Mandant = "Meier GmbH" });
        var geoeffnet = new List<string>();
        // Records the choice dialog if it opens. The expected list holds only "Aufträge", so it
        // must not open.
        _dialoge[typeof(SelStdManDlg)] = form =>
        {
            geoeffnet.Add("SelStdManDlg");
            form.Close();
        };
        _dialoge[typeof(AuftragDlg)] = form =>
        {
            // Waits until the order entry has filled in its address.
            Warten(() => Find<Label>(form, "adresseLabel").Text != "");
            geoeffnet.Add(form.Text);
            Find<Button>(form, "schliessenButton").PerformClick();
        };
        MitAdrView(client, async view =>
        {
            Menu(view, "standardmandantToolStripMenuItem").PerformClick();
            await Bis(() => geoeffnet.Count > 0);
        });

        Assert.Equal(["Aufträge"], geoeffnet);
        // Loading the standard client has made m2 the selected client.
        Assert.Equal("m2", (await client.Get<IStammdatenService>().GetFst()).SelectedNr);
        Assert.True((await adrPrgService.Get()).HasMandant);
    }

    /// <summary>
    /// J89, J93, J96 in the address book: "Über" shows name and version, "Test" does nothing, a font
    /// size is stored and the header grows with it.
    /// </summary>
    [Fact]
    public async Task AdrView_AboutTestAndFontSize()
    {
        var client = await NewClient("a9");
        var ueber = "";
        var hoehen = new List<int>();
        // The grid font size is static, so it is saved here and restored after the run for the
        // other tests.
        var alt = WinTools.GridViewFontSize;
        MitAdrView(client, async view =>
        {
            // AboutDlg has no entry in _dialoge, so this timer, started inside the steps, reads
            // its labels and closes it while the menu click waits.
            using var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (_, _) =>
            {
                if (Application.OpenForms.OfType<AboutDlg>().FirstOrDefault() is { } about)
                {
                    ueber = Find<Label>(about, "nameLabel").Text + " " + Find<Label>(about, "versionLabel").Text;
                    about.Close();
                }
            };
            timer.Start();
            Menu(view, "ueberToolStripMenuItem").PerformClick();
            Menu(view, "testToolStripMenuItem").PerformClick();
            hoehen.Add(Grid(view).ColumnHeadersHeight);
            // This item is expected to set the size to 16, which the assertion below checks.
            Menu(view, "toolStripMenuItem7").PerformClick();
            await Task.Delay(300);
            hoehen.Add(Grid(view).ColumnHeadersHeight);
        });
        var groesse = WinTools.GridViewFontSize;
        WinTools.GridViewFontSize = alt;

        Assert.StartsWith("CalriRo Version ", ueber);
        Assert.Equal(16f, groesse);
        // The header must grow by more than 5 pixels.
        Assert.True(hoehen[1] > hoehen[0] + 5, string.Join(" ", hoehen));
    }

    /// <summary>
    /// J88: "Hilfe" lists the help topics; choosing one shows its text.
    /// </summary>
    [Fact]
    public async Task HilfeDlg_ShowsTheTextOfTheChosenTopic()
    {
        var client = await NewClient("a10");
        var texte = new List<string>();
        // Selects row 1 and reads its topic and the text shown; the text must match the help
        // catalogue's entry for that topic.
        DruckDlgTests.Oeffnen<HilfeDlg>(client, f =>
        {
            var grid = Find<DataGridView>(f, "myDataGridView1");
            grid.ClearSelection();
            grid.Rows[1].Selected = true;
            texte.Add((string)grid.Rows[1].Cells[0].Value);
            texte.Add(Find<RichTextBox>(f, "richTextBox1").Text);
            f.Close();
        });
        Assert.Equal(ZalnoMex.HilfeKatalog.Hilfe[texte[0]], texte[1]);
    }

    /// <summary>
    /// J94, J95: "Sonstiges > Konsole..." shows the program's last log lines; "Taschenrechner..."
    /// reaches its call of the Windows calculator, which this machine lacks, and says so.
    /// </summary>
    [Fact]
    public async Task MainView_Sonstiges_ShowsTheLogConsole_AndReachesTheCalculator()
    {
        // Runs on MainViewTests' client and main view, not on the address book.
        var client = await MainViewTests.NewClient("a11");
        // A separate logger writes into RtbLogProvider.Sink, so the console is expected to show
        // this line.
        new LoggerConfiguration().WriteTo.Sink(RtbLogProvider.Sink).CreateLogger().Information("Zeile für die Konsole");
        var konsole = "";
        var meldungen = MainViewTests.MitMainView(client, "keinButton", async view =>
        {
            Menu(view, "konsoleToolStripMenuItem").PerformClick();
            // The console window is found by its caption; its first control holds the text.
            var form = Application.OpenForms.Cast<Form>().Single(f => f.Text == "Konsole");
            konsole = form.Controls[0].Text;
            form.Close();
            Menu(view, "taschenrechnerToolStripMenuItem").PerformClick();
            await Task.Delay(300);
        });
        Assert.Contains("Zeile für die Konsole", konsole);
        Assert.Equal(["Kein Rechner"], meldungen);
    }
}
