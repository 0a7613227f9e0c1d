using Adr;
using AdrDb;
using AdrDb.Services;
using SimpleInjector;
using Utilities.Enums;
using ZalnoMex;
using ZalnoMex.Interfaces;

namespace CalriRo.Tests;

/// <summary>
/// The program's start: Program.Bootstrap and the main loop as Main runs them. Off Windows the
/// program's files lie below the working directory, which is a temporary folder meanwhile.
/// </summary>
public class ProgramTests
{
    private static readonly string Dir = Path.Combine(Path.GetTempPath(), "calriro-" + Guid.NewGuid().ToString("N"));

    /// <summary>
    /// Forms the container made that came on screen, in order, and what the test does with each.
    /// </summary>
    private static readonly List<Form> Gezeigt = [];
    private static Action<Form> _wennGezeigt = form => form.Close();

    private static readonly Lazy<Container> Gestartet = new(() =>
    {
        Setup.Register(); // as Main does first
        Program._container.RegisterInitializer<Form>(form => form.Shown += (_, _) =>
        {
            Gezeigt.Add(form);
            _wennGezeigt(form);
        });
        ImOrdner(Program.Bootstrap);
        return Program._container;
    });

    /// <summary>
    /// Runs the program's code in the temporary folder, the forms' awaits coming back to this thread
    /// as they come back to the program's one thread (Mono's WindowsFormsSynchronizationContext
    /// sends them to the thread that used it first, in a test run any thread).
    /// </summary>
    private static void ImOrdner(Action action)
    {
        Directory.CreateDirectory(Dir);
        var (ordner, kontext, autoInstall) = (Environment.CurrentDirectory, SynchronizationContext.Current, WindowsFormsSynchronizationContext.AutoInstall);
        WindowsFormsSynchronizationContext.AutoInstall = false;
        var ui = new Control();
        ui.CreateControl();
        SynchronizationContext.SetSynchronizationContext(new DruckDlgTests.FormsKontext(ui));
        Environment.CurrentDirectory = Dir;
        try
        {
            action();
        }
        finally
        {
            Environment.CurrentDirectory = ordner;
            SynchronizationContext.SetSynchronizationContext(kontext);
            WindowsFormsSynchronizationContext.AutoInstall = autoInstall;
        }
    }

    [Fact]
    public void Bootstrap_BuildsEveryRegistrationAndEveryForm()
    {
        // Bootstrap ends with Verify, which builds each registration and form once
        var container = Gestartet.Value;

        // one data provider behind both interfaces: what the address service writes, the others read
        Assert.Same(container.GetInstance<IDataAccessProvider>(), container.GetInstance<IAdressenProvider>());
        Assert.Equal(["Adr", "BaseForms", "CalriRo"], container.GetCurrentRegistrations().Select(x => x.ServiceType)
            .Where(x => typeof(Form).IsAssignableFrom(x)).Select(x => x.Assembly.GetName().Name).Distinct().OrderBy(x => x));
    }

    /// <summary>
    /// MainView's "Adr" stores program 1 for the main loop, which opens the address book: it shows
    /// the address list (with no client loaded, and so far no file, the standard entry); its "Fibu"
    /// saves and stores program 0, and the loop goes on to bookkeeping, which without a client
    /// opens the client list.
    /// </summary>
    [Fact]
    public void MainLoop_OpensTheProgramStored_AddressBookAndBack()
    {
        _ = Gestartet.Value;
        var liste = new List<string>();
        _wennGezeigt = form =>
        {
            if (form is not AdrView)
            {
                form.Close();
                return;
            }

            // once AdrView_Load has filled the list
            var grid = (DataGridView)form.Controls.Find("gridView", true)[0];
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (_, _) =>
            {
                if (grid.RowCount == 0)
                    return;

                timer.Dispose();
                liste.AddRange(Enumerable.Range(0, grid.RowCount).Select(i => grid["listenname", i].Value?.ToString()));
                form.MainMenuStrip.Items["buchhaltungToolStripMenuItem1"].PerformClick();
            };
            timer.Start();
        };

        WinTools.SwitchToProg(Prog.Adr);
        Assert.Equal("1", WinTools.GetMbRegistryString("programm"));
        Assert.True(WinTools.KeepRunning);

        Gezeigt.Clear();
        ImOrdner(Program.MainLoop);

        Assert.Equal([typeof(AdrView), typeof(Main.Mandant.Mandanten)], Gezeigt.Select(x => x.GetType()));
        Assert.Equal(["Jedermann"], liste);
        Assert.Equal("0", WinTools.GetMbRegistryString("programm"));
        // saved before the address book closed (loading made the file, empty)
        Assert.True(new FileInfo(Path.Combine(Dir, "adressen.dat")).Length > 0);
    }
    /// <summary>
    /// Started as order entry (program 2) with no client chosen, the program shows the stored
    /// orders and prints one; closing it goes back to bookkeeping (the client list).
    /// </summary>
    [Fact]
    public void MainLoop_OrderEntryAsTheProgram_ShowsAndPrintsTheOrders_AndGoesBackToBookkeeping()
    {
        _ = Gestartet.Value;
        ImOrdner(() => Assert.True(Task.Run(() => Program._container.GetInstance<AuftragService>().Add(new Auftrag
            { Art = AuftragsArt.Rechnung, Datum = new(2026, 3, 1), Posten = [new(new Artikel("A") { Preis = 10 }) { Menge = 1 }] })).Result.Success));
        var zeilen = 0;
        _wennGezeigt = form =>
        {
            if (form is AuftragDlg)
            {
                zeilen = ((DataGridView)form.Controls.Find("auftragView", true)[0]).RowCount;
                ((Button)form.Controls.Find("pdfButton", true)[0]).PerformClick();
            }

            form.Close();
        };

        WinTools.SwitchToProg(Prog.Re);
        Gezeigt.Clear();
        ImOrdner(Program.MainLoop);

        Assert.Equal([typeof(AuftragDlg), typeof(Main.Mandant.Mandanten)], Gezeigt.Select(x => x.GetType()));
        Assert.Equal(1, zeilen);
        Assert.StartsWith("%PDF", File.ReadAllText(Path.Combine(Dir, "Druck", "Druck.pdf")));
        Assert.Equal("0", WinTools.GetMbRegistryString("programm"));
    }
}
