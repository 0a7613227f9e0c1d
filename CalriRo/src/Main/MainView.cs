/*
 * Main bookkeeping form: it takes every service it needs through its constructor and builds three
 * fixed column sets, one for the journal, one for the single-account view and one for the sum
 * list. On load it restores the title, font size, reconciliation display and journal view,
 * reapplies a view state left behind by another form, and then starts a one-minute timer. Each
 * Abschluss method runs when one field of the entry line is closed. It checks the input, carries a
 * value over with Schleppen, and moves focus on, and closing the text field books the entry. A
 * zero amount turns the voucher and counter-account fields into open-item (OPOS) lookups instead.
 * Closing the form stops the timer and then waits for a save and a backup.
 */
using AdrDb;
using ZalnoMex;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using ZalnoMex.Objects;
using ZalnoMex.Services;
using ZalnoMex.Auswertung.Print;
using ZalnoMex.Validation;
using BaseForms;
using BaseForms.Services;
using CalriRo.Main;
using System.IO.Abstractions;
using NodaTime;
using NodaTime.Text;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Runtime.Versioning;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Forms;
using Utilities;
using Utilities.Enums;
using Utilities.Extension;
using Utilities.Interfaces;
using Utilities.Results;
using Button = System.Windows.Forms.Button;
using ComboBox = System.Windows.Forms.ComboBox;
using Control = System.Windows.Forms.Control;
using Label = System.Windows.Forms.Label;
using TextBox = System.Windows.Forms.TextBox;
using Utilities.Services;

namespace CalriRo.Main;

/// <summary>
/// Main view of calriro
/// </summary>
[SupportedOSPlatform("windows")]
public partial class MainView : MyForm, IMessageFilter
{
    private readonly int _actKreis1;
    private readonly int _actKreis2;
    private readonly Bitmap _showAllImgDis;
    private readonly Bitmap _showOneImgDis;
    private readonly Bitmap _showOneImgHot;
    private readonly Bitmap _showAllImgHot;
    private int _columnModifierAfterEdit;
    private string? _selectedKto;
    private bool _backToSum;
    private string? _beleg2;
    private (bool Selected, int Row, int Column) _cellSelected;
    private bool _change;
    private bool _endOfTextfield;
    private LocalDate _faelligkeit;
    /// <summary>
    /// Ticks every 60 seconds into TimerElapsed; it runs only between MainView_Load, which starts
    /// it last, and MainView_FormClosing, which stops it first.
    /// </summary>
    private readonly System.Timers.Timer _timer;
    private readonly Utilities.Services.UndoRedoService _undoRedoService;
    private readonly ILogger _logger;
    private readonly IUpdateService _updateService;
    private readonly INewWjService _newWjService;
    private bool _gridViewContextMenuVisible;
    private readonly IFormOpener _formOpener;
    private readonly IBuchungService _buchungService;
    private readonly IKostenstellenService _kostenstellenService;
    private readonly IMandantSelectionService _mandantSelectionService;
    private readonly IAbrechnungsService _abrechnungsService;
    private readonly IStammdatenService _stammdatenService;
    private readonly IWechselkursService _wechselkursService;
    private readonly IKontenService _kontenService;
    private readonly IFibu _fibu;
    private readonly ImportCsvService _importCsvService;
    private readonly IImportMt940Service _importMt940Service;
    private readonly IMiscService _miscService;
    private readonly IBuchungValidationService _buchungValidationService;
    private readonly IParamService _paramService;
    private readonly IFibuDataService _fibuDataService;
    private readonly IMandantPathService _mandantPathService;
    private readonly IMandantPathService _mandPathService;
    private readonly IAbstimmService _abstimmService;
    private bool _isSkonto;
    private readonly IPathService _pathService;
    private readonly ExportRenvatecService _exportRenvatecService;
    private readonly IBuchungenImportService _buchungImportService;
    private readonly IBuchungCreationService _buchungCreationService;
    private readonly IDataAccessProvider _dataAccessProvider;
    private readonly PrintBwaService _printBwaService;
    private readonly PrintKasseService _printKasseService;
    private readonly PrintMahnungenRtfService _printMahnungenRtfService;
    /// <summary>
    /// The initial and maximum count of 1 let only one holder in at a time.
    /// </summary>
    private readonly SemaphoreSlim _updateViewSemaphore = new(1, 1);
    /// <summary>
    /// Filled in the constructor with ToArray, a copy of buList's designer items, so later changes
    /// to buList.Items leave it as it was.
    /// </summary>
    private readonly object[] _buListJournalItems;
    private int _journalSelectionColumn;
    private Guid _journalSelectionId;
    private int _journalSelectionOffset;
    private string? _kstv;
    private int _ktoModeLastSelectedColumn;
    private Guid _ktoModeLastSelectedId;
    private string? _ktoModeLastSelectedKto;
    private LocalDate _rechDatum;
    /// <summary>
    /// The window state seen at the previous Resize; it lets MainView_Resize tell a return from
    /// minimized apart from an ordinary resize.
    /// </summary>
    private FormWindowState _lastWindowState;
    private int _lostFocus;
    /// <summary>
    /// Saved when the window is minimized; -1 in the row or column means no cell was current.
    /// </summary>
    private int _minimizedSelectedColumn;
    private int _minimizedSlectedRow;
    private int _minimizedTopIndex;
    /// <summary>
    /// Which of the three grid views is shown; MainView_Load sets it to SumList first so that
    /// SwitchToJournalMode does its full build.
    /// </summary>
    private Mode _mode;
    /// <summary>
    /// Open-item amount put into the amount field by AbschlussBeleg, either as a sum over the
    /// voucher's postings or as the last matching posting's foreign amount.
    /// </summary>
    private decimal _oposBetrag;
    private int _rowModifierAfterEdit;
    private int _splittingNumber;
    private int _sumListOffset;
    private string _ustId;
    private int _ustKz;
    private bool _preventSave;
    private List<Bu>? _journalRowCache;
    private List<KtoViewRowCacheObject>? _kontoRowCache;
    private (DateTime N, int Tries, int I, int C) _triedToEdit;
    private bool _updateRow;
    private string? _editingStartValue;
    private List<SumListCacheObject>? _sumListCache;
    private IContainer? components;
    /// <summary>
    /// Designer controls are null until InitializeComponent runs in the constructor, so nothing may
    /// use them before that call.
    /// </summary>
    private GeldTextBox eingUms;
    private Button skontoBtn;
    private Button ktopl;
    private Button ktopl2;
    private Button datUp;
    private Button datDown;
    private TextBox eingText;
    private TextBox eingKto;
    private TextBox eingGgk;
    private TextBox eingBlg;
    private DatumTextBox eingDat;
    private MenuStrip menu;
    private ToolStripMenuItem halloToolStripMenuItem;
    private ToolStripMenuItem bearbeitenToolStripMenuItem;
    private ToolStripMenuItem ansichtToolStripMenuItem;
    private ToolStripMenuItem stammdatenToolStripMenuItem;
    private ToolStripSeparator toolStripSeparator1;
    private ToolStripMenuItem druckenToolStripMenuItem;
    private ToolStripSeparator toolStripSeparator7;
    private ToolStripMenuItem sichernToolStripMenuItem;
    private ToolStripMenuItem importToolStripMenuItem;
    private ToolStripMenuItem exportToolStripMenuItem;
    private ToolStripSeparator toolStripSeparator8;
    private ToolStripMenuItem schließenToolStripMenuItem;
    private ToolStripMenuItem abrechnungToolStripMenuItem;
    private ToolStripMenuItem sonstigesToolStripMenuItem;
    private ToolStripMenuItem toolStripMenuItem1;
    private ToolStrip buttons;
    private CustomToolStripButton backButton;
    private CustomToolStripButton copyButton;
    private CustomToolStripButton changeButton;
    private CustomToolStripButton deleteButton;
    private CustomToolStripButton journalModeButton;
    private CustomToolStripButton kontoModeButton;
    private CustomToolStripButton showAllButton;
    private CustomToolStripButton printButton;
    private CustomToolStripButton sumListButton;
    private CustomToolStripButton bwaButton;
    private CustomToolStripButton einUebButton;
    private CustomToolStripButton guvButton;
    private CustomToolStripButton bilanzButton;
    private CustomToolStripButton JahrAbButton;
    private CustomToolStripButton anlageVerButton;
    private CustomToolStripButton rechnerButton;
    private ToolStripSeparator toolStripSeparator11;
    private ToolStripSeparator toolStripSeparator12;
    private ToolStripSeparator toolStripSeparator13;
    private ToolStripSeparator toolStripSeparator14;
    private ToolStripSeparator toolStripSeparator15;
    private CustomToolStripButton helpButton;
    private ToolStripSeparator toolStripSeparator16;
    private ComboBox buList;
    private ToolStripMenuItem cSVDateiToolStripMenuItem;
    private ToolStripMenuItem taschenrechnerToolStripMenuItem;
    private ToolStripMenuItem zahlungsverkehrToolStripMenuItem;
    private ToolStripMenuItem mandantKonsolidierenToolStripMenuItem;
    private ToolStripMenuItem vergleichzahlenBerechnenToolStripMenuItem;
    private ToolStripMenuItem adressenAktualisierenToolStripMenuItem;
    private ToolStripMenuItem internetToolStripMenuItem;
    private ToolStripMenuItem prüfverfahrenBPToolStripMenuItem;
    private ToolStripMenuItem prüfungsCDErstellenToolStripMenuItem;
    private ToolStripMenuItem konsoleToolStripMenuItem;
    private ToolStripMenuItem programmAbbrechenToolStripMenuItem;
    private ToolStripSeparator toolStripSeparator17;
    private ToolStripSeparator toolStripSeparator18;
    private ToolStripSeparator toolStripSeparator19;
    private ToolStripSeparator toolStripSeparator20;
    private ToolStripSeparator toolStripSeparator21;
    private TextBox eingKst;
    private TextBox abstimmTextbox;
    private GeldTextBox eingSkonto;
    private ToolStripMenuItem testToolStripMenuItem;
    private ToolStripMenuItem suSaToolStripMenuItem;
    private ToolStripMenuItem journalToolStripMenuItem;
    private ToolStripMenuItem grundbuchKasseToolStripMenuItem;
    private ToolStripMenuItem suSaToolStripMenuItem1;
    private ToolStripMenuItem bWAToolStripMenuItem;
    private ToolStripSeparator toolStripSeparator22;
    private ToolStripMenuItem oPOSOffenePostenToolStripMenuItem;
    private ToolStripMenuItem serienrechnungToolStripMenuItem;
    private ToolStripSeparator toolStripSeparator23;
    private ToolStripMenuItem uStVAToolStripMenuItem;
    private ToolStripMenuItem neueAbrechnungToolStripMenuItem;
    private ToolStripSeparator toolStripSeparator24;
    private Label abrDatLabel;
    private Label abrNrLabel;
    private ToolStripMenuItem zMUnd111ToolStripMenuItem;
    private ToolStripSeparator toolStripSeparator25;
    private ToolStripMenuItem bilanzToolStripMenuItem;
    private ToolStripMenuItem guVToolStripMenuItem;
    private ToolStripMenuItem euerToolStripMenuItem;
    private MyDataGridView gridView;
    private ToolStripMenuItem buchungKopierenToolStripMenuItem;
    private ToolStripMenuItem buchungÄndernToolStripMenuItem;
    private ToolStripMenuItem buchungLöschenToolStripMenuItem;
    private ToolStripSeparator toolStripSeparator26;
    private ToolStripMenuItem suchenFilternToolStripMenuItem;
    private ToolStripMenuItem oeffnenToolStripMenuItem;
    private ToolStripMenuItem alleAbrechnungenToolStripMenuItem;
    private ToolStripMenuItem nurAktuelleAbrechnungToolStripMenuItem;
    private ToolStripMenuItem loeschenToolStripMenuItem;
    private ToolStripMenuItem festschreibenToolStripMenuItem;
    private ToolStripSeparator toolStripSeparator27;
    private ToolStripMenuItem zeitreumSetzenToolStripMenuItem;
    private ToolStripSeparator toolStripSeparator28;
    private ToolStripMenuItem buchungenAusMandantenbelegToolStripMenuItem;
    private ToolStripMenuItem bankbelegeMT940EinlesenToolStripMenuItem;
    private TextBox filterTextbox;
    private Label searchLabel;
    private ToolStripMenuItem neuesWJ;
    private ToolStripMenuItem toolStripMenuItem2;
    private ToolStripMenuItem toolStripMenuItem3;
    /// <summary>
    /// Each view gets its own column objects, created once per form by the constructor's Spalte
    /// helper.
    /// </summary>
    private readonly DataGridViewColumn[] _sumColumns;
    private readonly List<DataGridViewColumn> _ktoColumns;
    private readonly DataGridViewColumn[] _journalColumns;
    private ToolStripMenuItem bankbelegeMT940EinlesenToolStripMenuItem1;
    private ToolStripMenuItem bankbelegeMT940BearbeitenToolStripMenuItem;
    private ToolStripMenuItem ueberToolStripMenuItem;
    private Label ktoTextLabel;
    private ComboBox ktoViewModeComboBox;
    private Button ktoLeftButton;
    private Button ktoRightButton;
    private Label umsatzLabel;
    private Label ggkLabel;
    private Label blglabel;
    private Label datLabel;
    private Label ktoLabel;
    private Label textLabel;
    private ToolStripMenuItem zMToolStripMenuItem;
    private ToolStripMenuItem bankbelegeCSVToolStripMenuItem;
    private ToolStripMenuItem payPalCSVToolStripMenuItem;
    private ToolStripMenuItem reToolStripMenuItem;
    private ToolStripMenuItem adrToolStripMenuItem;
    private ToolStripMenuItem fibuToolStripMenuItem;
    private ToolStripMenuItem prüfungsToolStripMenuItem;
    private ToolStripMenuItem cSVToolStripMenuItem;
    private ToolStripMenuItem dATEVToolStripMenuItem;
    private ToolStripMenuItem hilfeToolStripMenuItem;
    private ToolStripMenuItem registrierenToolStripMenuItem;
    private Label ustTextLabel;
    private TextBox abstimmVerbuchtTextBox;
    private TextBox abstimmResultatTextBox;
    private Label abstimmMinusLabel;
    private Label abstimmGleichLabel;
    private Button abstimmSetzenButton;
    private ToolStripMenuItem updateToolStripMenuItem;
    private ToolStripMenuItem pruefenToolStripMenuItem;
    private ToolStripMenuItem herunterladenToolStripMenuItem;
    private ToolStripMenuItem wiederToolStripMenuItem;
    private Button curButton;
    private ToolStripSeparator toolStripSeparator2;
    private ToolStripMenuItem schrifgrößeToolStripMenuItem;
    private ToolStripMenuItem toolStripMenuItem5;
    private ToolStripMenuItem toolStripMenuItem6;
    private ToolStripMenuItem toolStripMenuItem7;
    private ToolStripMenuItem toolStripMenuItem8;
    private ToolStripMenuItem toolStripMenuItem9;

    /// <summary>
    /// Stores each injected service and then creates the controls. Everything after
    /// InitializeComponent touches controls or their items, so it has to come after that call.
    /// </summary>
    public MainView(ILogger logger, IUpdateService updateService, INewWjService newWjService, IFormOpener formOpener,
        IBuchungService buchungService, IKostenstellenService kostenstellenService, IMandantSelectionService mandantSelectionService,
        IAbrechnungsService abrechnungsService, IStammdatenService stammdatenService, IWechselkursService wechselkursService,
        IKontenService kontenService, IFibu fibu, ImportCsvService importCsvService, IImportMt940Service importMt940Service,
        IMiscService miscService, IBuchungValidationService buchungValidationService, IParamService paramService,
        IFibuDataService fibuDataService, IMandantPathService mandantPathService, IAbstimmService abstimmService,
        IPathService pathService, ExportRenvatecService exportRenvatecService, IBuchungenImportService buchungImportService,
        IBuchungCreationService buchungCreationService, IDataAccessProvider dataAccessProvider,
        PrintBwaService printBwaService, PrintKasseService printKasseService, PrintMahnungenRtfService printMahnungenRtfService)
    {
        _logger = logger;
        _updateService = updateService;
        _newWjService = newWjService;
        _formOpener = formOpener;
        _buchungService = buchungService;
        _kostenstellenService = kostenstellenService;
        _mandantSelectionService = mandantSelectionService;
        _abrechnungsService = abrechnungsService;
        _stammdatenService = stammdatenService;
        _wechselkursService = wechselkursService;
        _kontenService = kontenService;
        _fibu = fibu;
        _importCsvService = importCsvService;
        _importMt940Service = importMt940Service;
        _miscService = miscService;
        _buchungValidationService = buchungValidationService;
        _paramService = paramService;
        _fibuDataService = fibuDataService;
        _mandantPathService = mandantPathService;
        _mandPathService = mandantPathService;
        _abstimmService = abstimmService;
        _pathService = pathService;
        _exportRenvatecService = exportRenvatecService;
        _buchungImportService = buchungImportService;
        _buchungCreationService = buchungCreationService;
        _dataAccessProvider = dataAccessProvider;
        _printBwaService = printBwaService;
        _printKasseService = printKasseService;
        _printMahnungenRtfService = printMahnungenRtfService;
        InitializeComponent();
        // The amount box exists only after InitializeComponent, so this handler can't be attached
        // any earlier.
        eingUms.TextChanged += TextBox_TextChanged;
        _undoRedoService = new Utilities.Services.UndoRedoService();
        // Saves now and then besides the save after each change; started once the view is loaded.
        _timer = new System.Timers.Timer(60_000);
        // Attaching the handler doesn't start the timer; Start is called only at the end of
        // MainView_Load.
        _timer.Elapsed += TimerElapsed;
        // The toolbar images are not in the repository: blank placeholders.
        _showAllImgDis = new Bitmap(32, 32);
        _showOneImgDis = new Bitmap(32, 32);
        _showOneImgHot = new Bitmap(32, 32);
        _showAllImgHot = new Bitmap(32, 32);
        // The journal's entries of the list above the grid are the ones the designer gives it.
        _buListJournalItems = buList.Items.Cast<object>().ToArray();
        // Twelve columns; id and abr are hidden, and the two currency columns next to Soll and
        // Haben have empty headers.
        _journalColumns =
        [
            Spalte("soll", "Soll"), Spalte("sollCur", ""), Spalte("haben", "Haben"), Spalte("habenCur", ""), Spalte("ggkto", "GgKto"),
            Spalte("beleg", "Beleg"), Spalte("datum", "Datum"), Spalte("konto", "Konto"), Spalte("text", "Text"), Spalte("nr", "Nr"),
            Spalte("id", "", false), Spalte("abr", "", false)
        ];
        // Eight columns for the single-account view, held in a list rather than an array.
        _ktoColumns =
        [
            Spalte("datum", "Datum"), Spalte("nr", "Nr"), Spalte("ggkto", "GgKto"), Spalte("text", "Text"), Spalte("beleg", "Beleg"),
            Spalte("st", "St"), Spalte("soll", "Soll"), Spalte("haben", "Haben")
        ];
        // Five columns for the sum list: account, description, EB, JVZ and balance.
        _sumColumns = [Spalte("konto", "Konto"), Spalte("Bezeichnung", "Bezeichnung"), Spalte("EB", "EB"), Spalte("JVZ", "JVZ"), Spalte("Saldo", "Saldo")];

        // The grid sorts in code (SortDataGrid), so the columns take the sort glyph without sorting themselves.
        static DataGridViewColumn Spalte(string name, string header, bool visible = true) =>
            new DataGridViewTextBoxColumn { Name = name, HeaderText = header, Visible = visible, SortMode = DataGridViewColumnSortMode.Programmatic, CellTemplate = new Zelle() };
    }

    /// <summary>
    /// No key begins an edit in the grid (EditMode EditProgrammatically): GridView_KeyPress does.
    /// Mono's grid asks the cell on every key, whatever EditMode says.
    /// </summary>
    private sealed class Zelle : DataGridViewTextBoxCell
    {
        /// <summary>
        /// Returning false for every key means no keystroke starts cell editing by itself.
        /// </summary>
        public override bool KeyEntersEditMode(KeyEventArgs e) => false;
    }

    /// <summary>
    /// async void event handler. The steps run in order, each after the one before has finished,
    /// and the timer starts only after the grid and any restored state are in place.
    /// </summary>
    private async void MainView_Load(object sender, EventArgs e)
    {
        await UpdateTitle();
        await UpdateCurIcon();
        UpdateSelectedFontSize();
        RefreshAbstimm();
        var fst = await _stammdatenService.GetFst();
        // The two menu items are set as opposites, so exactly one of them shows as checked.
        alleAbrechnungenToolStripMenuItem.Checked = fst.ShowAllAbr;
        nurAktuelleAbrechnungToolStripMenuItem.Checked = !fst.ShowAllAbr;
        // SwitchToJournalMode builds the journal only when it comes from another view.
        _mode = Mode.SumList;
        await SwitchToJournalMode();
        // Clear runs after the journal is built, so the entry line starts empty in a filled grid.
        await Clear();
        ustTextLabel.Text = "";

        // Back from the address book: the view as it was left (AdrToolStripMenuItem_Click).
        FibuState state = Utilities.Help.FibuState;
        Utilities.Help.FibuState = null;
        if (state != null)
        {
            // The saved mode is an int; only the account view needs switching, because the journal
            // is already showing at this point.
            if (state.Mode == (int)Mode.Konto)
            {
                // Switching views first makes the restored scroll row and cell refer to the rows
                // of the account view rather than the journal.
                await SwitchToKtoMode(state.SelKto);
            }

            gridView.SetFirstDisplayedScrollingRowIndex(state.FirstDisplayedInd);
            // The cell is focused only when both indices were saved; the scroll position is
            // restored either way.
            if (state.SelRowInd != null && state.SelColInd != null)
            {
                gridView.FocusCell(state.SelColInd.Value, state.SelRowInd.Value);
            }
        }

        _timer.Start();
    }

    private void MainView_Shown(object sender, EventArgs e)
    {
        // Focus goes to the amount field only once the form is visible, because a control that
        // isn't visible yet can't take focus.
        eingUms.Focus();
    }

    /// <summary>
    /// The data is saved and backed up before the view goes (waited for here, since the form is
    /// gone once this returns; off the UI thread as AddBuchung saves).
    /// </summary>
    private void MainView_FormClosing(object sender, FormClosingEventArgs e)
    {
        // Stopping the timer first keeps a tick from starting TimerElapsed while the final save
        // and backup run.
        _timer.Stop();
        // The async work runs on the thread pool, so its continuations don't need the blocked UI
        // thread, and Wait can't deadlock against the form's synchronization context. An exception
        // from Save or Backup comes out of Wait wrapped in an AggregateException.
        Task.Run(async () =>
        {
            await Save();
            // Backup starts only after Save has finished.
            await Backup();
        }).Wait();
    }

    /// <summary>
    /// async void handler. Handled is set before each await, because the key event has returned to
    /// its caller by the time the first await suspends, and setting it later would have no effect.
    /// </summary>
    private async void MainView_KeyDown(object sender, KeyEventArgs e)
    {
        // KeyData includes the modifier keys, so Control|D matches Ctrl+D only; Ctrl+Shift+D, for
        // one, falls through the switch.
        switch (e.KeyData)
        {
            case Keys.Escape:
                e.Handled = true;
                await Back();
                break;
            // "Drucken (Strg + D)"
            case Keys.Control | Keys.D:
                e.Handled = true;
                // Printing goes through the toolbar button's own click path instead of a separate
                // call.
                printButton.PerformClick();
                break;
            case Keys.Control | Keys.Z:
                e.Handled = true;
                await Undo();
                break;
        }
    }

    /// <summary>
    /// Minimizing loses the grid's position: it is kept and put back when the window comes back.
    /// </summary>
    private void MainView_Resize(object sender, EventArgs e)
    {
        // While the window is minimized only the position is recorded; ViewResized isn't called
        // for this state.
        if (WindowState == FormWindowState.Minimized)
        {
            _minimizedTopIndex = gridView.FirstDisplayedScrollingRowIndex;
            _minimizedSlectedRow = gridView.CurrentCell?.RowIndex ?? -1;
            _minimizedSelectedColumn = gridView.CurrentCell?.ColumnIndex ?? -1;
        }
        else
        {
            // ViewResized runs on every resize that doesn't minimize, whether or not the window
            // was minimized before.
            ViewResized();
            // The saved position is put back only when the window returns from minimized; a plain
            // resize keeps the grid where it is.
            if (_lastWindowState == FormWindowState.Minimized)
            {
                gridView.SetFirstDisplayedScrollingRowIndex(_minimizedTopIndex);
                // A saved row of -1 means no cell was current, so no cell is focused.
                if (_minimizedSlectedRow >= 0)
                {
                    gridView.FocusCell(_minimizedSelectedColumn, _minimizedSlectedRow);
                }
            }
        }

        // Recorded last, so the next Resize compares against the state this one left behind.
        _lastWindowState = WindowState;
    }

    private void MainView_Enter(object sender, EventArgs e)
    {
    }

    private void MainView_MouseClick(object sender, MouseEventArgs e)
    {
    }

    private void EingUms_Click(object sender, EventArgs e)
    {
        // The amount is typed at its end (Left is swallowed), so a click puts the caret there.
        eingUms.SelectionStart = eingUms.TextLength;
        eingUms.SelectionLength = 0;
    }

    /// <summary>
    /// Runs when the voucher field is closed. It first switches the automatic voucher increment on
    /// or off to match what was typed, then takes one of two paths. With a non-zero amount it
    /// carries the date over and moves on. With an amount of zero it fills the counter-account and
    /// amount from open items, found either through the voucher alone or through a personal
    /// counter-account.
    /// </summary>
    private async Task AbschlussBeleg()
    {
        // A null Text is treated as empty, for the comparison below and for the dialog arguments.
        string belegS = (eingBlg.Text ?? "");

        ZalnoMex.BaseObjects.Fst fst = await _stammdatenService.GetFst();

        // Fix InkrBeleg, if set erroneously
        try
        {

            Bu? lastBu = await _buchungService.GetLastBu();
            // Example: if the last posting's BelegInt is 41 and "42" is typed, increment is
            // switched on; typing "50" switches it off. A last posting with BelegInt 0, or no last
            // posting at all, changes nothing.
            if (!fst.InkrBeleg && lastBu is not null && lastBu.BelegInt != 0 && belegS.ToInt32() == lastBu.BelegInt + 1)
            {
                await _stammdatenService.SetInkrBeleg(true);
            }
            else if (fst.InkrBeleg && lastBu is not null && lastBu.BelegInt != 0 && belegS.ToInt32() != lastBu.BelegInt + 1)
            {
                await _stammdatenService.SetInkrBeleg(false);
            }
        }
        catch (Exception)
        {
        }
       

        decimal umsatz = eingUms.DecimalValue;

        if (umsatz == 0)
        {
            long persKonto = 0;

            string gkS = eingGgk.Text;

            long ggk = gkS.ToInt64();
            // The counter-account is reduced with ExtrGgk, using the digit count Stellen from Fst,
            // before it is tested for 0 or for a personal account.
            ggk = ZalnoMex.Ktr.ExtrGgk(ggk, (int)fst.Stellen);

            // Counter-account 0 means the open item is looked up through the voucher number alone.
            if (ggk == 0)
            {
                if (string.IsNullOrEmpty(eingBlg.Text))
                {
                    var _z1 = MessageBox.Show("Eingabe einer Belegnummer erforderlich, um OPOS-Modus zu aktivieren.", "Hinweis: Beleg erforderlich", MessageBoxButtons.OK, MessageBoxIcon.Information);
                   
                    return;
                }

                IReadOnlyList<Bu> b2 = await _buchungService.GetBuchungen();
                // The match is exact against the untrimmed field text, so a voucher typed with
                // extra spaces finds nothing.
                List<Bu> buchungen = b2.Where(x => (x.Beleg == eingBlg.Text)).ToList();

                if (buchungen.Count == 0)
                {
                    var _z2 = MessageBox.Show("Beleg \"" + eingBlg.Text + "\" nicht gefunden.", "Hinweis: Beleg nicht vorhanden", MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                    
                    return;
                }

                int lineCounter;

                // The scan collects the one personal account found on either side of the voucher's
                // postings. It stops early at a second, different personal account, and then
                // lineCounter stays below Count. If no personal account turns up, persKonto stays
                // 0.
                for (lineCounter = 0; lineCounter < buchungen.Count; lineCounter++)
                {
                    Bu currentBu = buchungen[lineCounter];

                    if (ZalnoMex.Ktr.IsPers(currentBu.Konto, fst.Stellen))
                    {
                        if (persKonto != 0 && persKonto != currentBu.Konto)
                        {
                            break;
                        }

                        persKonto = currentBu.Konto;
                    }

                    if (currentBu.GgKonto.IsPers())
                    {
                        if (persKonto != 0 && persKonto != currentBu.GgKonto.WithoutExplicitStk)
                        {
                            break;
                        }

                        persKonto = currentBu.GgKonto.WithoutExplicitStk;
                    }
                }

                long persKto = -1;
                LocalDate dummyDatum = Utilities.Konstanten.MinDate;
                string dummyString1 = "";
                string dummyString2 = "";

                // The dialog gets persKto -1, the voucher text, MinDate, 0 and two empty strings.
                CustomDialogResult<OposWahl.OposWahlDlgReturnValues> result = _formOpener.ShowModalFormWithReturnValue<OposWahl, OposWahl.OposWahlArgs, OposWahl.OposWahlDlgReturnValues>(new OposWahl.OposWahlArgs(persKto, belegS, dummyDatum, 0L, dummyString1, dummyString2));

                // On cancel the voucher text is selected for retyping, and nothing else changes.
                if (result.DialogResult != DialogResult.OK)
                {
                    eingBlg.SelectAll();
                    return;
                }

                int buCount = buchungen.Count;
                persKto = result.Data.Konto;

                // A non-negative account from the dialog takes precedence over the scan, and
                // setting lineCounter to Count lets the fill-in below run even when the scan
                // stopped early.
                if (persKto >= 0)
                {
                    persKonto = persKto;
                    lineCounter = buCount;
                }

                // When the dialog gives a negative account and the scan stopped at a second
                // personal account, this block is skipped and no field is filled in.
                if (lineCounter >= buCount)
                {
                    // The chosen account becomes the counter-account before the VAT and account
                    // texts are worked out, so both reflect it.
                    eingGgk.Text = persKonto.ToString();
                    await CalcUstText(false);
                    await CalcKtoText(false);
                    
                    ZalnoMex.BaseObjects.Kto? pKonto = await _kontenService.GetKto(persKonto);

                    // Sums both parts of CalcKtoUpdate over every posting of the voucher for that
                    // account. If GetKto finds no account, the amount is 0.
                    decimal pBetrag = pKonto is null ? 0 : buchungen.Select(x => ZalnoMex.Update.CalcKtoUpdate(fst, pKonto.Nummer, x, false).Value).Sum(x => x.Item1 + x.Item2);

                    _oposBetrag = pBetrag;
                    eingUms.DecimalValue = pBetrag;

                    // Focus goes back to the amount, so the suggested sum can be checked or
                    // changed before moving on.
                    eingUms.Focus();
                    return;
                }
            }
            else if (!ZalnoMex.Ktr.IsPers(ggk, fst.Stellen))
            {
                MessageBox.Show("Um die Offene-Posten-Erfassung zu aktivieren, muss im Gegenkonto ein \nPersonenkonto oder 0 angegeben werden.", "Hinweis: OPOS nicht möglich", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                decimal pBetrag;
                // Only postings with this voucher and the personal account on either the account
                // or the counter-account side are taken into account.
                List<Bu> buchungen = (await _buchungService.GetBuchungen()).Where(x => (x.Beleg == eingBlg.Text) && (x.Konto == ggk || x.GgKonto.WithoutExplicitStk == ggk)).ToList();

                if (buchungen.Count == 0)
                {
                    MessageBox.Show("Keine Offene-Posten-Erfassung möglich, da auf Konto " + ggk.ToString() + " keine offenen Posten vorhanden.", "Hinweis: OPOS nicht möglich", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    // The last match in the list order returned by GetBuchungen supplies the
                    // amount, given in its foreign-currency value.
                    Bu bu = buchungen.Last();
                    pBetrag = bu.Betrag.InForeign;

                    _oposBetrag = bu.Betrag.InForeign;
                    eingUms.DecimalValue = pBetrag;

                    eingUms.Focus();
                }
            }
        }
        else
        {
            // Ordinary entry: the account text is worked out, the date is carried over from the
            // previous posting, and focus moves on.
            await CalcKtoText(false);
            await Schleppen(InputFields.Datum);
            SetFocusOnNext();
        }
    }

    private async Task AbschlussDate()
    {
        // A null Date means the text didn't parse; focus stays in the date field after the
        // message.
        if (eingDat.Date != null)
        {
            // Once the date is accepted, the account from the previous posting is carried over.
            await Schleppen(InputFields.Konto);
            SetFocusOnNext();
        }
        else
        {
           var _z3 = MessageBox.Show("Bitte ein gültiges Datum eingeben!", "Falsches Datum");
        }
    }

    /// <summary>
    /// Runs when the counter-account field is closed. With no amount and no voucher, an existing
    /// account becomes a navigation target instead of an entry. Otherwise the account is validated,
    /// the account text is worked out, and the voucher is carried over, and increased by one when
    /// increment is on.
    /// </summary>
    private async Task AbschlussGgk()
    {
        ZalnoMex.BaseObjects.Fst fst = await _stammdatenService.GetFst();

        decimal umsatz = eingUms.DecimalValue;

        // If no umsatz and konto is non-personal, switch to konto mode.
        string belegTmp = (eingBlg.Text ?? "");
        long beleg = belegTmp.ToInt64();

        long ggkonto = eingGgk.Text.ToInt64();
        // A voucher that is empty or reads as 0 counts as no voucher here.
        if (umsatz == 0 && (string.IsNullOrEmpty(belegTmp) || beleg == 0))
        {
            long ggk = ZalnoMex.Ktr.ExtrGgk(ggkonto, (int)fst.Stellen);
            // An account that doesn't exist falls through to the normal validation below, instead
            // of returning.
            if (await _kontenService.KontoExists(ggk))
            {
                // A personal account opens open-item entry only when the list above the grid is on
                // its first entry. Otherwise the account view is opened, and only from the
                // journal; in other views nothing happens.
                if (ZalnoMex.Ktr.IsPers(ggk, fst.Stellen) && buList.SelectedIndex == 0)
                {
                    await OnOposStr(ggk, "$");
                }
                else
                {
                    if (_mode == Mode.Journal)
                    {
                        await SwitchToKtoMode(ggk);
                        await UpdateView(false);
                    }
                }

                // Whichever branch ran, the entry line isn't validated any further.
                return;
            }
        }

        // The validation gets a callback built from the form opener, in case the account must be
        // created there.
        Result<ZalnoMex.BaseObjects.Kto> ggkResult = await _buchungValidationService.AbschlussGgk(ggkonto, SetKtoTextDlg.AddKtoFunc(_formOpener));

        // On failure the VAT label is cleared and focus goes back to the counter-account field.
        if (!ggkResult.Success)
        {
            MessageBox.Show(ggkResult.Error, "Fehler beim Gegenkonto", MessageBoxButtons.OK, MessageBoxIcon.Error);
            ustTextLabel.Text = "";

            eingGgk.Focus();
            return;
        }

        try
        {
            // An error while working out the account text is logged and shown, and focus stays
            // where it is.
            await CalcKtoText(false);
        }
        catch (Exception ex1)
        {
            _logger.Error(ex1, "");
            MessageBox.Show("Bei der Analyse des Kontos/GGKontos zur USt-Anzeige ist ein Fehler aufgetreten. Die Anzeige bleibt deshalb leer.\n\n" + ex1.Message, "Fehler", MessageBoxButtons.OK,
                MessageBoxIcon.Error);
            return;
        }

        if (string.IsNullOrEmpty((eingBlg.Text ?? "").Trim()))
        {
            await Schleppen(InputFields.Beleg);

            string belegText = (eingBlg.Text ?? "");
            belegText = belegText.Trim();

            // "0" stands in for an empty voucher only for the check below. Since 0 is never
            // increased, the field stays empty in that case.
            if (string.IsNullOrEmpty(belegText))
            {
                belegText = "0";
            }

            // Check if is non empty and is non zero (implied).
            if (fst.InkrBeleg && !string.IsNullOrEmpty(belegText) && belegText.ToInt64() != 0L)
            {
                string s1 = (belegText.ToInt64() + 1).ToString();
                eingBlg.Text = s1;
            }

            SetFocusOnNext();
        }
        else
        {
            await Schleppen(InputFields.Beleg);
            SetFocusOnNext();
        }
    }

    /// <summary>
    /// Runs when the account field is closed. It validates the counter-account and account
    /// together, moves focus on (or to the cost centre field), works out the VAT and account texts,
    /// and, when cost centres are on, fills or carries over the cost centre.
    /// </summary>
    private async Task AbschlussKto()
    {
        ZalnoMex.BaseObjects.Fst fst = await _stammdatenService.GetFst();

        ResultWithFocus<ZalnoMex.BaseObjects.Kto> result = await _buchungValidationService.AbschlussKonto(eingGgk.Number(), eingKto.Number(), SetKtoTextDlg.AddKtoFunc(_formOpener));

        // The validation result names which field was at fault, and focus goes to that field.
        if (!result.Success)
        {
            MessageBox.Show(result.Error.Item1, "Fehler beim Konto", MessageBoxButtons.OK, MessageBoxIcon.Error);

            if (result.ToFocus == InputFields.Konto)
            {
                eingKto.Focus();
            }
            else
            {
                eingGgk.Focus();
            }

            return;
        }

        // Focus is moved before the texts are worked out; with cost centres on it is then moved
        // again to the cost centre field, and a failure below takes it back to the account field.
        SetFocusOnNext();

        bool isKst = fst.IsKst;

        if (isKst)
        {
            eingKst.Focus();
        }

        try
        {

            // The VAT text is worked out before the account text, both with true, unlike the false
            // passed from the voucher and counter-account fields.
            await CalcUstText(true);
            await CalcKtoText(true);
        }
        catch (Exception ex1)
        {
            _logger.Error(ex1, "");

            var _z4 = MessageBox.Show(this, "Bei der Analyse des Kontos/GGKontos zur USt-Anzeige ist ein Fehler aufgetreten. " 
                                               + "Die Anzeige bleibt deshalb leer.\n\n" 
                                               + ex1.Message);
            ustTextLabel.Text = "";

            eingKto.Focus();
            return;
        }

        if (isKst)
        {
            string ggTmp = eingGgk.Text;
            // TestKtoKst reduces the counter-account with ExtrGgk before the cost centre lookup;
            // text that is no number gives 0.
            long kstx1 = await TestKtoKst(ggTmp.ToInt64());

            // A cost centre found for the counter-account overwrites the field. Otherwise a field
            // that is empty after trimming gets the previous posting's cost centre, and a typed
            // one is kept.
            if (kstx1 != 0L)
            {
                ggTmp = kstx1.ToString();
                eingKst.Text = ggTmp;
            }
            else
            {
                ggTmp = (eingKst.Text ?? "");
                ggTmp = ggTmp.Trim();

                if (ggTmp.Length == 0)
                {
                    await Schleppen(InputFields.Kst);
                }
            }
        }
    }

    /// <summary>
    /// Closes the amount field like the other fields: an empty counter-account is carried over from
    /// the previous posting (open-item entry may have set it). An amount of 0 is let through, the
    /// next fields use it for open items and for switching to an account.
    /// </summary>
    private async Task AbschlussBetrag()
    {
        // Only an empty counter-account is carried over; one already there, for example set by
        // open-item entry, is kept.
        if (eingGgk.Text == "")
            await Schleppen(InputFields.Gegenkonto);
        SetFocusOnNext();
    }

    /// <summary>
    /// The text is the last field of the entry line: closing it books the entry.
    /// </summary>
    private async Task AbschlussComment()
    {
        await AddBuchung();
    }
}
