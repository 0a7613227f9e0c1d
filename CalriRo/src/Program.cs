/*
 * Starts the WinForms program: Main sets the German culture, fills the SimpleInjector container
 * through Bootstrap, sets up Serilog, queries the licence, warns about a second running copy and
 * deletes leftover files, then hands control to MainLoop. MainLoop reads the registry value
 * "programm" and shows the main view, client list, address view or order dialog as a modal form.
 * The static container and the WinTools.KeepRunning flag are shared by all these steps. Each pass
 * clears KeepRunning, so another pass happens only when code run by the opened form sets it again.
 */
using Adr;
using AdrDb;
using AdrDb.Services;
using BaseForms;
using BaseForms.Services;
using ZalnoMex;
using ZalnoMex.Auswertung.Abschluss;
using ZalnoMex.Auswertung.Builder;
using ZalnoMex.Auswertung.Print;
using ZalnoMex.Auswertung.Services;
using ZalnoMex.Interfaces;
using ZalnoMex.Services;
using ZalnoMex.Validation;
using CalriRo.DataProvider;
using CalriRo.Main;
using CalriRo.Services;
using MoreLinq;
using NodaTime;
using Serilog;
using Serilog.Exceptions;
using Serilog.Exceptions.Core;
using Serilog.Exceptions.Destructurers;
using Serilog.Sinks.SystemConsole.Themes;
using SimpleInjector;
using SimpleInjector.Diagnostics;
using SimpleInjector.Lifestyles;
using System.Diagnostics;
using System.Globalization;
using System.IO.Abstractions;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Windows.Forms;
using Utilities;
using Utilities.Extension;
using Utilities.Interfaces;
using Utilities.Services;

namespace CalriRo;

[SupportedOSPlatform("windows")]
internal static class Program
{
	[DllImport("Shcore.dll")]
	static extern int SetProcessDpiAwareness(int processDpiAwareness);

	[DllImport("kernel32.dll")]
	static extern bool AttachConsole(int dwProcessId);

	/// <summary>
	/// Single container for the whole process; anything resolved before Bootstrap has run, or after
	/// Verify has locked it, fails.
	/// </summary>
	internal static readonly Container _container = new();

	/// <summary>
	/// WinForms needs a single-threaded apartment on the UI thread.
	/// </summary>
	[STAThread]
	private static void Main()
	{
		// The program reads and writes German numbers and dates ("9,75" in the menus, amounts).
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = Konstanten.CultureInfo;
		// The defaults above target threads that have no culture of their own; the running UI
		// thread is also set directly.
		Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = Konstanten.CultureInfo;
		Setup.Register();
		// Off Windows, PdfSharpCore is given its own font resolver so PDF output can find fonts.
		if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
			PdfSharpCore.Fonts.GlobalFontSettings.FontResolver = new LinuxFontResolver();
		// -1 attaches to the parent process's console, so the console log sink is visible when
		// started from a terminal; without a parent console the call simply fails.
		AttachConsole(-1);
		Application.SetCompatibleTextRenderingDefault(true);
		Application.EnableVisualStyles(); // Call before Bootstrapper!
		// Verify at the end of Bootstrap throws on a missing dependency before any window opens.
		Bootstrap();

		// This static logger is built separately from the container's ILogger singleton; Main's
		// catch and CloseAndFlush use this one.
		Log.Logger = GetLogger();
		var pathService = _container.GetInstance<IPathService>();
		// The first call asks the licence server about a stored registration (until then: demo).
		Task.Run(() => _container.GetInstance<ILizenzService>().GetRegNr()).Wait();
		// Must be true for MainLoop to make its first pass; answering No below clears it, and the
		// loop then shows no form, while the file cleanup still runs.
		WinTools.KeepRunning = true;

#pragma warning disable CA1416
		// 2 is the Windows per-monitor DPI awareness value.
		SetProcessDpiAwareness(2);
#pragma warning restore CA1416

		// The count includes this process, so more than one means another CalriRo process is
		// running.
		if (Process.GetProcessesByName("CalriRo").Length > 1)
		{
			var ret = MessageBox.Show("Programm läuft bereits. Sind Sie sich sicher, dass Sie das Programm doppelt öffnen wollen?\n\nBitte beachten Sie, dass das gleichzeitige öffnen desselben Mandanten und WJ in verschiedenen Fenstern zu schwerwiegenden Problemen führen kann.", "Programm läuft bereits.", MessageBoxButtons.YesNo, MessageBoxIcon.Error);
			if (ret == DialogResult.No)
				WinTools.KeepRunning = false;
		}

		// The extension test is case-sensitive: "x.exe" is deleted, "x.EXE" is kept.
		foreach (var file in pathService.MandantenPfad.GetFiles().Where(x => x.Extension == ".exe"))
			file.Delete();
		if (pathService.BasePfad.Append("settings.cfg").FileExists())
			pathService.BasePfad.Append("settings.cfg").Delete();

		// Only exceptions escaping MainLoop are logged here; finally flushes the file sink even
		// then.
		try
		{
			MainLoop();
		}
		catch (Exception ex)
		{
			Log.Error(ex, "{Message}", ex.Message);
		}
		finally
		{
			Log.CloseAndFlush();
		}

	}



	/// <summary>
	/// Register without a lifestyle uses SimpleInjector's default, Transient, so the explicit
	/// Transient calls below behave the same; the async scoped lifestyle ties scoped registrations
	/// to the scope MainLoop opens.
	/// </summary>
	internal static void Bootstrap()
	{
		_container.Options.DefaultScopedLifestyle = new AsyncScopedLifestyle();
		_container.RegisterSingleton<IPathService, PathService>();
		_container.RegisterSingleton<IPlzService, PlzService>();
		// The delegate builds a second, independent logger with the same sinks for injection as
		// ILogger.
		_container.RegisterSingleton(GetLogger);
		_container.RegisterSingleton<IIsKasseService, LocalIsKasseService>();
		_container.RegisterSingleton<IUpdateService, UpdateService>();
		_container.RegisterSingleton<ILizenzService, LizenzService>();
		_container.RegisterSingleton<IMainPathService, MainPathService>();
		_container.RegisterSingleton<IFormOpener, FormOpener>();
		_container.RegisterSingleton<ILocalDbStore, LocalDbStore>();
		_container.RegisterSingleton<ILocalAdressenStore, LocalAdressenStore>();
		_container.RegisterSingleton<IMandantSelectionService, LocalMandantSelectionService>();
		// One singleton registration shared by both interfaces, so IDataAccessProvider and
		// IAdressenProvider resolve to the same LocalDbProvider instance; two RegisterSingleton
		// calls would give two instances.
		var localDbProvider = Lifestyle.Singleton.CreateRegistration<LocalDbProvider>(_container);
		_container.AddRegistration<IDataAccessProvider>(localDbProvider);
		_container.AddRegistration<IAdressenProvider>(localDbProvider);
		_container.RegisterSingleton<IFileSystem, FileSystem>();
		_container.RegisterSingleton<IVersionService, VersionService>();
		_container.RegisterSingleton<IFinanzamtService, FinanzamtService>();
		_container.RegisterSingleton<IAppCache, AppCache>();

		// Every IClock resolves to NodaTime's process-wide system clock.
		_container.Register<IClock>(() => SystemClock.Instance, Lifestyle.Singleton);
		_container.Register<INewWjService, NewWjService>();
		_container.Register<IMandantService, LocalMandantService>();
		_container.Register<IEricSendService, EricSendService>();
		_container.Register<IAdrPrgService, AdrPrgService>();
		// Registered by concrete type only, so consumers must request AbschlussService itself, not
		// an interface.
		_container.Register<AbschlussService>();

		// USTV ELSTER
		_container.Register<IVorlagenService, VorlagenService>();
		_container.Register<IElsterService, ElsterService>();

		// Import
		_container.Register<ImportCsvService>();

		// PRINT
		_container.Register<PrintBwaService>();
		_container.Register<PrintEuerService>();
		_container.Register<PrintGuVService>();
		_container.Register<IImportMt940Service, ImportMt940Service>();
		_container.Register<AuftragService>();
		_container.Register<PrintUstvaService>();
		_container.Register<PrintSusaService>();
		_container.Register<PrintOposService>();
		_container.Register<PrintMahnungenRtfService>();
		_container.Register<PrintKontenDataService>();
		_container.Register<PrintAnlagenService>();
		_container.Register<PrintBilanzService>();
		_container.Register<PrintKontenService>();
		_container.Register<PrintKasseService>();
		_container.Register<PrintJournalService>();
		_container.Register<IMiscService, MiscService>();

		// Buchungen
		_container.Register<IBuchungValidationService, BuchungValidationService>();
		_container.Register<IBuchungCreationService, BuchungCreationService>();
		_container.Register<IBuchungService, BuchungService>();
		_container.Register<IBuchungenImportService, BuchungenImportService>();

		// Kontenbereich
		_container.Register<IRegisteryService, RegistryService>();
		_container.Register<IKontenService, KontenService>();
		_container.Register<IKostenstellenService, KostenstellenService>();
		_container.Register<IAbrechnungsService, AbrechnungsService>();

		// Stammdaten
		_container.Register<IFibu, Fibu>();
		_container.Register<IFibuDataService, FibuDataService>();
		_container.Register<IParamService, ParamService>();
		_container.Register<IStammdatenService, StammdatenService>();
		_container.Register<IAdressenService, AdressenService>();
		_container.Register<SerienbriefService>();
		_container.Register<IWechselkursService, WechselkursService>();
		_container.Register<PrintReService>();

		_container.Register<IMandantenListeService, MandantenListeService>();
		_container.Register<IDateTimeNowService, DateTimeNowService>(Lifestyle.Singleton);
		_container.RegisterSingleton<IWebClientService, WebClientService>();
		_container.Register<IVorjahrService, VorjahrService>(Lifestyle.Transient);
		_container.Register<IMandantPathService, MandantPathService>(Lifestyle.Transient);
		_container.Register<IAbstimmService, AbstimmService>();
		_container.Register<IRestoreBackupService, RestoreBackupService>(Lifestyle.Transient);
		_container.Register<PrintGdpduService>(Lifestyle.Transient);
		_container.Register<IBackupService, BackupService>(Lifestyle.Transient);
		_container.Register<ExportDatevService>(Lifestyle.Transient);
		_container.Register<ExportRenvatecService>(Lifestyle.Transient);
		_container.Register<PrintGuVKontenService>(Lifestyle.Transient);
		_container.Register<IAdrDataService, AdrDataService>(Lifestyle.Transient);
		_container.Register<IUstvaSendService, UstvaSendService>(Lifestyle.Transient);


		AddBuilder();
		AutoRegisterWindowsForms();
		// Verify builds every registration once, the forms included, and throws on diagnostic
		// warnings as well as on resolution errors.
		_container.Verify();
	}

	private static void AddBuilder()
	{
		_container.Register<BilanzBuilderService>();
		_container.Register<BilanzBuilder>();
	}

	/// <summary>
	/// All WinForms needs to be registered
	/// see https://simpleinjector.readthedocs.io/en/latest/wpfwinformsintegration.html#registering-winforms-forms
	/// </summary>
	private static void AutoRegisterWindowsForms()
	{
		// Scans the Adr, CalriRo and BaseForms assemblies; a form in any other assembly is not
		// registered and cannot be resolved. Open generic form definitions are skipped because
		// they cannot be constructed.
		var types = new[]
		{
			Assembly.Load("Adr"), 
			Assembly.Load("CalriRo"), 
			Assembly.Load("BaseForms")
		}
		.SelectMany(x => x.GetTypes())
		.Where(type => type.IsSubclassOf(typeof(Form)) || type.IsSubclassOf(typeof(MyForm)))
		.Distinct()
		.Where(x => !x.IsGenericTypeDefinition);

		foreach (var type in types.ToList())
		{
			// Transient, so each ShowModalForm call gets a new form instance.
			var reg = Lifestyle.Transient.CreateRegistration(type, _container);
			// Without this suppression Verify would fail on every disposable form registered as
			// transient.
			reg.SuppressDiagnosticWarning(DiagnosticType.DisposableTransientComponent, "Forms should be disposed by app code; not by the container.");
			_container.AddRegistration(type, reg);
		}
	}

	internal static void MainLoop()
	{
		var programm = 0;
		var formOpener = _container.GetInstance<IFormOpener>();
		// One scope spans all passes, so scoped instances survive from one opened form to the
		// next.
		using (AsyncScopedLifestyle.BeginScope(_container))
		{
			while (WinTools.KeepRunning)
			{
				try
				{
					// If reading or converting throws, the catch stores 0 but programm keeps its
					// previous value: 0 on the first pass, otherwise the last form chosen.
					var tmp = WinTools.GetMbRegistryString("programm");
					if (!string.IsNullOrEmpty(tmp))
						programm = tmp.ToInt32();
					else
						WinTools.SetRegistryString("programm", 0);
				}
				catch
				{
					WinTools.SetRegistryString("programm", 0);
				}
				// Cleared before the form opens; the while loop ends after the form closes unless
				// something sets it again meanwhile.
				WinTools.KeepRunning = false;

				// Any value other than 0, 1 or 2 shows nothing; with KeepRunning already false, a
				// registry value of 5 ends the loop and the program.
				switch (programm)
				{
				case 0:
					OpenMainView();
					break;
				case 1:
					formOpener.ShowModalForm<AdrView>();
					break;
				case 2:
					// Started without a client, order entry readies the addresses as the address book
					// does; closing it goes back to bookkeeping.
					if (!_container.GetInstance<IMandantSelectionService>().IsSelected().Result)
						_container.GetInstance<ILocalAdressenStore>().Init().Wait();
					formOpener.ShowModalForm<AuftragDlg, (Guid, bool)>((Guid.Empty, true));
					WinTools.SwitchToProg(Prog.Fi);
					break;
				default:
					break;
				}
			} // while
		}
	}

	/// <summary>
	/// IsSelected is awaited synchronously with Result, blocking the UI thread until it completes.
	/// </summary>
	private static void OpenMainView()
	{
		var log = _container.GetInstance<ILogger>();
		var selection = _container.GetInstance<IMandantSelectionService>();
		var formOpener = _container.GetInstance<IFormOpener>();
		if (selection.IsSelected().Result)
		{
			try
			{
				// A failure of the main view is logged and swallowed, so MainLoop goes on to check
				// KeepRunning.
				formOpener.ShowModalForm<MainView>();
			}
			catch (Exception ex)
			{
				log.Error(ex, "GetMainView failed");
			}
		}
		else
			formOpener.ShowModalForm<Main.Mandant.Mandanten>();
	}

	private static ILogger GetLogger()
	{
		// The file sink keeps warnings and above in log/log.txt relative to the working directory,
		// rolls monthly and at 1024 × 1024 × 1024 = 1,073,741,824 bytes, and keeps 31 files; the
		// console and RtbLogProvider sinks receive every event that passes the logger's minimum
		// level.
		return new LoggerConfiguration()
		.MinimumLevel.Override("Microsoft", Serilog.Events.LogEventLevel.Information)
		.MinimumLevel.Override("System", Serilog.Events.LogEventLevel.Warning)
		.Enrich.WithMachineName()
		// Without the base ExceptionDestructurer: its list names exception types Mono lacks.
		.Enrich.WithExceptionDetails(new DestructuringOptionsBuilder().WithDestructurers(new IExceptionDestructurer[]
		{
			new ArgumentExceptionDestructurer(), new ArgumentOutOfRangeExceptionDestructurer(), new AggregateExceptionDestructurer(),
			new TaskCanceledExceptionDestructurer(), new OperationCanceledExceptionDestructurer(), new ReflectionTypeLoadExceptionDestructurer()
		}))
		.WriteTo.File(Path.Combine("log", "log.txt"), restrictedToMinimumLevel: Serilog.Events.LogEventLevel.Warning,
			rollingInterval: RollingInterval.Month, rollOnFileSizeLimit: true, retainedFileCountLimit: 31,
			outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] {Message:lj}{NewLine}{Exception}",
			fileSizeLimitBytes: 1024 * 1024 * 1024)
		.WriteTo.Console(restrictedToMinimumLevel: Serilog.Events.LogEventLevel.Verbose,
			outputTemplate: "[{Timestamp:HH:mm:ss} {Level:u3}] {Message:lj}{NewLine}{Exception}")
		.WriteTo.Sink(RtbLogProvider.Sink)
		.CreateLogger();
	}
}
