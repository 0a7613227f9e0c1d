/*
 * Lists addresses in a virtual-mode grid and serves as the hub for editing, deleting, recovering,
 * filtering, searching and sorting them. The shown rows live in _curAdrArray. Filter reloads the
 * active or deleted addresses according to the stored mode, applies the filter text and the mark
 * list, and re-sorts. UpdateView then sets the grid's RowCount, and GridView_CellValueNeeded reads
 * every cell from that list by row index. Mode, visible columns, window geometry and default
 * client are read and written through the settings service on most actions, so a mode change must
 * be stored before the grid is rebuilt.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Windows.Forms;
using AdrDb;
using AdrDb.Services;
using Adr;
using BaseForms;
using BaseForms.Services;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using CalriRo.Services;
using MoreLinq;
using Serilog;
using Utilities;
using Utilities.Enums;
using Utilities.Extension;
using Utilities.Interfaces;
using Utilities.Results;

namespace CalriRo;

[SupportedOSPlatform("windows")]
public partial class AdrView : Form
{
  private readonly IPathService _pathService;
  private readonly IUpdateService _updateService;
  private readonly IFormOpener _formOpener;
  private readonly IAdrPrgService _adrPrgService;
  private readonly IMandantSelectionService _mandantSelectionService;
  private readonly IMandantenListeService _mandantenListeService;
  private readonly IAdressenService _adressenService;
  private readonly IAdrDataService _adrDataService;
  private readonly ILocalAdressenStore _localAdressenStore;
  /// <summary>
  /// Rows currently shown, in display order; grid row n is element n here, so the list and
  /// gridView.RowCount must be replaced together.
  /// </summary>
  private List<Adresse> _curAdrArray;
  /// <summary>
  /// Column index under the last header right-click, read later by ColumnRemove_Click when the
  /// context menu item is chosen.
  /// </summary>
  private int _cidx;
  /// <summary>
  /// Column names passed to FilterDlg as its preselection; starts as kdnr, listenname and nachname,
  /// and an OK in that dialog replaces it.
  /// </summary>
  private List<string> _filterColumns;
  /// <summary>
  /// Mark keys chosen in the Merkmalfilter dialog; an empty list means no mark filtering. Escape
  /// and a confirmed Merkmale dialog reset it to empty.
  /// </summary>
  private List<string> _merkShowList;
  private bool _sortKdnrAsc;
  /// <summary>
  /// Set once the save during closing has succeeded, so the second Close call passes through
  /// AdrView_FormClosing without saving again.
  /// </summary>
  private bool _gespeichert;

  private System.ComponentModel.IContainer components = null;
  private MyDataGridView gridView;
  private MenuStrip menuStrip1;
  private ToolStripMenuItem dateiMenuItem;
  private ToolStripMenuItem saveButton;
  private ToolStripMenuItem beenden;
  private TextBox textFilter;
  private Button findHelp;
  private ToolStripMenuItem importToolStripMenuItem;
  private HelpProvider helpProvider1;
  private ToolStripMenuItem standardmandantToolStripMenuItem;
  private ToolStripMenuItem testToolStripMenuItem;
  private Button filterButton;
  private ToolStripMenuItem mermaleToolStripMenuItem;
  private ToolStripMenuItem importDATEVToolStripMenuItem;
  private ToolStripMenuItem exportDATEVToolStripMenuItem;
  private ToolStripMenuItem toolStripMenuItem1;
  private ToolStripMenuItem ueberToolStripMenuItem;
  private ToolStripMenuItem updateToolStripMenuItem;
  private ToolStripMenuItem pruefenToolStripMenuItem;
  private ToolStripMenuItem herunterladenToolStripMenuItem;
  private ToolStripMenuItem versionToolStripMenuItem;
  private Button searchCancelButton;
  private ToolStripMenuItem zeigeGeloeschteAdressenToolStripMenuItem;
  private ToolStripMenuItem adressenToolStripMenuItem;
  private Label suchLabel;
  private ToolStripMenuItem lagerToolStripMenuItem;
  private ToolStripMenuItem buchhaltungToolStripMenuItem1;
  private ToolStripMenuItem reToolStripMenuItem;
  private ToolStripMenuItem zurueckToolStripMenuItem;
  private ToolStripMenuItem merkmalfilterToolStripMenuItem;
  private Label label1;
  private Label noResLabel;
  private Button noResButton;
  private ToolStripMenuItem dokumenteToolStripMenuItem;
  private ToolStripMenuItem erwSucheToolStripMenuItem;
  private ToolStripMenuItem ansichtToolStripMenuItem;
  private ToolStripMenuItem schriftgroesseToolStripMenuItem;
  private ToolStripMenuItem toolStripMenuItem3;
  private ToolStripMenuItem toolStripMenuItem4;
  private ToolStripMenuItem toolStripMenuItem5;
  private ToolStripMenuItem toolStripMenuItem6;
  private ToolStripMenuItem toolStripMenuItem7;
  private ToolStripMenuItem rechnungenToolStripMenuItem;

  /// <summary>
  /// Stores the services, builds the controls and keeps the form hidden; AdrView_Load makes it
  /// visible once the stored settings and the grid are applied.
  /// </summary>
  public AdrView(IPathService pathService, IUpdateService updateService, IFormOpener formOpener, IAdrPrgService adrPrgService, IMandantSelectionService mandantSelectionService,
    IMandantenListeService mandantenListeService, IAdressenService adressenService, IAdrDataService adrDataService, ILocalAdressenStore localAdressenStore)
  {
    _pathService = pathService;
    _updateService = updateService;
    _formOpener = formOpener;
    _adrPrgService = adrPrgService;
    _mandantSelectionService = mandantSelectionService;
    _mandantenListeService = mandantenListeService;
    _adressenService = adressenService;
    _adrDataService = adrDataService;
    _localAdressenStore = localAdressenStore;
    InitializeComponent();
    // The Merkmalfilter menu item stays hidden until AdrView_Load or the Merkmale dialog finds an
    // address with marks.
    merkmalfilterToolStripMenuItem.Visible = false;
    Visible = false;
    _filterColumns = new List<string> {"kdnr", "listenname", "nachname"};
    _curAdrArray = new List<Adresse>();
    _merkShowList = new List<string>();
  }

  /// <summary>
  /// Only forwards to the base property; being sealed, it cannot be overridden further down the
  /// hierarchy.
  /// </summary>
  public sealed override Size MinimumSize
  {
    get { return base.MinimumSize; }
    set => base.MinimumSize = value;
  }

  /// <summary>
  /// Ctrl+F moves focus to the filter box from any focused control and reports the key as handled,
  /// so the control does not process it as well.
  /// </summary>
  protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
  {
    if (keyData == (Keys.Control | Keys.F))
    {
      textFilter.Focus();
      return true;
    }

    return base.ProcessCmdKey(ref msg, keyData);
  }

  /// <summary>
  /// Column names that FilterButton_Click offers when the stored mode is not the address view.
  /// </summary>
  private List<string> LagerColumnNames()
  {
    return new List<string> {"ArtNr", "Bezeichnung", "EUR"};
  }

  /// <summary>
  /// Header texts of all grid columns in display order. InitGridView lowercases each one to form
  /// the column Name, which CellValueNeeded, Sort and the stored AdrColumns use; for example
  /// "BriefAnrede" becomes the column "briefanrede".
  /// </summary>
  private List<string> ColumnNames()
  {
    return new List<string>
    {
      "KdNr", "Listenname", "Vorname", "Nachname", "Name2", "Name3", "Strasse", "PLZ", "Ort", "Land", "Anrede",
      "BriefAnrede", "Telefon", "Handy", "Fax", "Mail", "Web", "RegNr", "StNr", "Notiz", "Ersteintrag", "Merkmale",
      "id", "sort"
    };
  }

  /// <summary>
  /// Derives every font from the single grid size in WinTools. Cells and menu use that size
  /// directly; headers, buttons, labels and the filter box get sizes from the Help functions.
  /// ResizeView calls it, so each resize or font change re-applies new Font objects.
  /// </summary>
  private void SetFontSize()
  {
    var gridFontSize = WinTools.GridViewFontSize;
    var dgvFont = new Font(gridView.DefaultCellStyle.Font.FontFamily, gridFontSize);
    gridView.DefaultCellStyle.Font = dgvFont;
    var headerFont = new Font(gridView.ColumnHeadersDefaultCellStyle.Font.FontFamily, Utilities.Help.GetHeaderSize(gridFontSize));
    gridView.ColumnHeadersDefaultCellStyle.Font = headerFont;
    // Mono draws no text in a cell lower than its font and leaves the header height as it is.
    gridView.ColumnHeadersHeight = headerFont.Height + 9;
    var menuFont = new Font(menuStrip1.Font.FontFamily, gridFontSize);
    menuStrip1.Font = menuFont;
    var buttonFont = new Font(searchCancelButton.Font.FontFamily, Utilities.Help.GetButtonFontSize(gridFontSize));
    searchCancelButton.Font = buttonFont;
    findHelp.Font = buttonFont;
    var labelFont = new Font(suchLabel.Font.FontFamily, Utilities.Help.GetLabelFontSize(gridFontSize));
    suchLabel.Font = labelFont;
    label1.Font = labelFont;
    noResLabel.Font = labelFont;
    var controlFont = new Font(textFilter.Font.FontFamily, Utilities.Help.GetLabelFontSize(gridFontSize));
    textFilter.Font = controlFont;
  }

  /// <summary>
  /// Checks the stored default client against the client list, matching the name
  /// case-insensitively, and checks that the largest entry of its WjListe exists. If the client is
  /// missing or the check fails, HasMandant is stored as false, and the next Standardmandant click
  /// asks for a client again. Only a failure of SetSelectedMandant is shown to the user.
  /// </summary>
  private async Task LoadFibu()
  {
    var adrPrg = await _adrPrgService.Get();
    if (!adrPrg.HasMandant)
    {
      return;
    }

    var mandListe = await _mandantenListeService.GetListe(false);
    if (!mandListe.Any(x => x.Name.Equals(adrPrg.Mandant, StringComparison.InvariantCultureIgnoreCase)))
    {
      await _adrPrgService.Set(adrPrg with { HasMandant = false });
      return;
    }

    var mand = mandListe.First(x => x.Name.Equals(adrPrg.Mandant, StringComparison.InvariantCultureIgnoreCase));
    var listExist = await _mandantSelectionService.DoesMandantExist(mand.Nr, mand.WjListe.Max());
    if (!listExist)
    {
      await _adrPrgService.Set(adrPrg with { HasMandant = false });
      return;
    }

    var res = await _mandantSelectionService.SetSelectedMandant(mand.Nr, mand.WjListe.Max());
    if (!res.Success)
    {
      MessageBox.Show(res.Error, "Fehler beim Laden", MessageBoxButtons.OK, MessageBoxIcon.Error);
    }
  }

  /// <summary>
  /// Clears the sort arrow on every column except the one at exclude, so at most one header shows a
  /// direction; Sort reads the sorted column back from the grid when it gets no name.
  /// </summary>
  private void ResetSortGlyph(int exclude)
  {
    foreach (DataGridViewColumn col in gridView.Columns)
      if (col.Index != exclude)
        col.HeaderCell.SortGlyphDirection = SortOrder.None;
  }

  /// <summary>
  /// Opens the edit dialog for a new address (erfassen true) or for the address in the current row.
  /// In the address view, an OK rebuilds the list without scrolling. A new address also clears the
  /// filter and sorts by kdnr ascending. The edited address is then found again by Id and put back
  /// at its former height on screen. In the deleted view the dialog opens with true as its third
  /// value, and nothing is refreshed or saved.
  /// </summary>
  private async Task Erfassen(bool erfassen)
  {
    var adrPrg = await _adrPrgService.Get();
    int idx = -1;
    if (gridView.CurrentCell != null)
    {
      idx = gridView.CurrentCell.RowIndex;
    }

    var id = await GetIdByRowIndex(idx);
    // How many rows the current row lay below the first visible one; for example, current row 12
    // with row 10 at the top gives 2, and after the refresh the found row is shown two rows below
    // the top again.
    var topDis = idx - (gridView.FirstDisplayedCell?.RowIndex ?? 0);
    switch (adrPrg.Mode)
    {
      case AdrPrgMode.AdrView:
        // A new address gets its Id here, so that it can be found in the list after saving.
        var adr = erfassen ? new Adresse { Id = Guid.NewGuid() } : _curAdrArray.FirstOrDefault(x => x.Id == id);
        if (adr == null)
        {
          MessageBox.Show("Adresse konnte nicht gefunden werden.");
          return;
        }

        var res = _formOpener.ShowModalForm<AdrBearbeitenView, (Adresse, bool, bool)>((adr, erfassen, false));
        if (res == DialogResult.OK)
        {
          // Clearing text that was present raises TextFilter_TextChanged, which runs its own
          // UpdateView in addition to the one below.
          if (erfassen) textFilter.Text = "";
          await UpdateView(false);
          if (erfassen)
          {
            await Sort("kdnr", SortOrder.Ascending);
          }

          // Linear search by Id through the new order; when nothing matches, row ends equal to
          // RowCount and the bounds check below skips the repositioning.
          var row = 0;
          for (; row < gridView.RowCount; row++)
          {
            if (await GetIdByRowIndex(row) == adr.Id)
            {
              break;
            }
          }

          if (row >= 0 && row < gridView.RowCount)
          {
            gridView.SetFirstDisplayedScrollingRowIndex(row - topDis);
            gridView.SetCurrentCell(0, row);
          }

          gridView.Refresh();
        }

        // Reached whether the dialog returned OK or not, so every edit attempt in the address view
        // ends with a save and backup.
        await Save();
        break;
      case AdrPrgMode.DelAdrView:
        var adrD = _curAdrArray.FirstOrDefault(x => x.Id == id);
        if (adrD == null)
        {
          MessageBox.Show("Adresse konnte nicht gefunden werden.");
          return;
        }

        _formOpener.ShowModalForm<AdrBearbeitenView, (Adresse, bool, bool)>((adrD, erfassen, true));
        break;
    }
  }

  /// <summary>
  /// Opens the order dialog for the address in the current row, with false as its second value;
  /// without a current row nothing happens.
  /// </summary>
  private void Auftrag()
  {
    if (gridView.CurrentRow == null)
    {
      return;
    }

    _formOpener.ShowModalForm<AuftragDlg, (Guid id, bool nurAnsehen)>((_curAdrArray[gridView.CurrentRow.Index].Id, false));
  }

  /// <summary>
  /// Acts only in the address view. It asks for confirmation, naming the address, deletes it by Id
  /// and rebuilds the list. The scroll position and row index taken beforehand are then restored,
  /// so the selection lands on the row that moved into the deleted row's place. Declining returns
  /// before that restore; in the deleted view only the restore runs.
  /// </summary>
  private async Task Loeschen()
  {
    var first = gridView.FirstDisplayedScrollingRowIndex;
    var i = gridView.CurrentRow?.Index ?? 0;
    if ((await _adrPrgService.Get()).Mode == AdrPrgMode.AdrView)
    {
      // Cells 0 and 1 are kdnr and listenname in the order InitGridView builds; in virtual mode,
      // reading Value raises CellValueNeeded for the cell.
      var txt = gridView.Rows[i].Cells[0].Value.ToString();
      txt += " ";
      txt += gridView.Rows[i].Cells[1].Value.ToString();
      if (MessageBox.Show("Soll die ausgewählte Adresse '" + txt + "' wirklich gelöscht werden?",
            "Nachfrage: Adresse löschen", MessageBoxButtons.YesNo, MessageBoxIcon.Question)
          != DialogResult.Yes)
        return;

      await _adressenService.DeleteAdresse(await GetIdByRowIndex(i));
      await UpdateView();
    }

    gridView.SetFirstDisplayedScrollingRowIndex(first);
    gridView.SetCurrentCell(0, i);
  }

  private async void Save_Click(object sender, EventArgs e)
  {
    await Save();
  }

  /// <summary>
  /// Persists the address data and then writes a backup; a failed save skips the backup. After
  /// showing the error of whichever step failed it returns false, so AdrView_FormClosing keeps the
  /// form open.
  /// </summary>
  private async Task<bool> Save()
  {
      var res = await _adrDataService.Save();
      if (!res.Success)
      {
        MessageBox.Show(res.Error);
        return false;
      }

    if (!await BackupAdr())
    {
      MessageBox.Show("Fehler beim Speichern aufgetreten. Daten wurden nicht gesichert.");
      return false;
    }

    return true;
  }

  /// <summary>
  /// Reduces the backup result to its success flag; the error text is dropped, and Save shows a
  /// fixed message instead.
  /// </summary>
  private async Task<bool> BackupAdr()
  {
    var res = await _adrDataService.Backup();
    return res.Success;
  }

  /// <summary>
  /// The header menu lists each column under its lowercase name, so the button text is the column
  /// name. A click adds the name to the stored AdrColumns or removes it, stores the settings, and
  /// applies them through UpdateColumnVisibility with re-sorting.
  /// </summary>
  private async void ColumnAdd_Click(object sender, EventArgs e)
  {
    var adrPrg = await _adrPrgService.Get();
    var colname = (sender as ToolStripButton)?.Text.ToLower() ?? "";
    if (adrPrg.AdrColumns.FindIndex(x => x == colname) >= 0)
    {
      adrPrg.AdrColumns.Remove(colname);
    }
    else
    {
      adrPrg.AdrColumns.Add(colname);
    }

    _sortKdnrAsc = !_sortKdnrAsc;
    await _adrPrgService.Set(adrPrg);
    await UpdateColumnVisibility(true);
  }

  /// <summary>
  /// Shows exactly the columns named in AdrColumns. It returns early outside the address view or
  /// when the grid has fewer than 20 columns. When sorting, the list is ordered ascending by the
  /// first visible column among kdnr, listenname and nachname, falling back to nachname even when
  /// that column is hidden.
  /// </summary>
  private async Task UpdateColumnVisibility(bool sort = true)
  {
    var adrPrg = await _adrPrgService.Get();
    if (adrPrg.Mode != AdrPrgMode.AdrView || gridView.ColumnCount < 20)
    {
      return;
    }

    foreach (DataGridViewColumn col in gridView.Columns)
    {
      col.Visible = adrPrg.AdrColumns.Contains(col.Name);
    }

    if (gridView.ColumnCount > 20 && sort)
    {
      if (gridView.Columns["kdnr"]?.Visible == true)
      {
        await Sort("kdnr", SortOrder.Ascending);
      }
      else if (gridView.Columns["listenname"]?.Visible == true)
      {
        await Sort("listenname", SortOrder.Ascending);
      }
      else
      {
        await Sort("nachname", SortOrder.Ascending);
      }
    }
  }

  /// <summary>
  /// Removes the column under the last header right-click from AdrColumns. The range check covers a
  /// click beside all columns, where HitTest reports -1.
  /// </summary>
  private async void ColumnRemove_Click(object sender, EventArgs e)
  {
    if (_cidx >= 0 && _cidx < gridView.Columns.Count)
    {
      var adrPrg = await _adrPrgService.Get();
      var name = gridView.Columns[_cidx].Name;
      adrPrg.AdrColumns.Remove(name);
      await _adrPrgService.Set(adrPrg);
      await UpdateColumnVisibility(true);
    }
  }

  /// <summary>
  /// Saves and then ends the whole application, whatever the save returned. Application.Exit raises
  /// FormClosing, so the window settings are stored and Save runs once more there.
  /// </summary>
  private async void Beenden_Click(object sender, EventArgs e)
  {
    await Save();
    Application.Exit();
  }

  private async void MenuItemBearbeiten_Click(object sender, EventArgs e)
  {
    await Erfassen(false);
  }

  private async void MenuItemNeu_Click(object sender, EventArgs e)
  {
    await Erfassen(true);
  }

  private void MenuItemAuftrag_Click(object sender, EventArgs e)
  {
    Auftrag();
  }

  /// <summary>
  /// The save follows the delete step even when the user declined the confirmation.
  /// </summary>
  private async void MenuItemLoeschen_Click(object sender, EventArgs e)
  {
    await Loeschen();
    await Save();
  }

  /// <summary>
  /// Recover acts only in the deleted view; the save after it runs in either mode.
  /// </summary>
  private async void MenuItemRecover_Click(object sender, EventArgs e)
  {
    await Recover();
    await Save();
  }

  /// <summary>
  /// In the deleted view it restores the current row's address by Id, rebuilds the list, and puts
  /// the scroll position and selection back at the earlier indexes.
  /// </summary>
  private async Task Recover()
  {
    var adrPrg = await _adrPrgService.Get();
    var first = gridView.FirstDisplayedScrollingRowIndex;
    var i = gridView.CurrentRow?.Index ?? 0;
    if (adrPrg.Mode == AdrPrgMode.DelAdrView)
    {
      await _adressenService.RecoverAdresse(await GetIdByRowIndex(i));
      await UpdateView();
      gridView.SetFirstDisplayedScrollingRowIndex(first);
      gridView.SetCurrentCell(0, i);
    }
  }

  /// <summary>
  /// Double-clicks on the header have row index -1 and are ignored, so only a data row opens the
  /// editor; the save runs after it.
  /// </summary>
  private async void GridView_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
  {
    if (e.RowIndex < 0) return;
    await Erfassen(false);
    await Save();
  }

  /// <summary>
  /// Every accepted keystroke reloads and refilters the full list from the service and scrolls back
  /// to the top.
  /// </summary>
  private async void TextFilter_TextChanged(object sender, EventArgs e)
  {
    await UpdateView();
  }

  #region Filter

  /// <summary>
  /// Expects filter in upper case. A filter with exactly one '-' is an inclusive kdnr range
  /// compared through ToInt64, so "100-200" keeps 100, 150 and 200 but drops 99; an address outside
  /// the range returns false without any text test. Any other filter is a substring test over the
  /// upper-cased shown fields, the short date and the joined keys of true marks. An empty filter
  /// matches everything, because every string contains "".
  /// </summary>
  private bool IsFiltered(Adresse a, string filter)
  {
    // True only when a '-' occurs and nothing after the first one contains another; filters with
    // two or more dashes fall to the substring test.
    if (filter.Contains('-') && !filter.SubstringSafe(filter.IndexOf('-') + 1).Contains('-'))
    {
      var vals = filter.Split('-');
      if (vals.Length < 2)
      {
        return true;
      }

      if (a.KdNr.ToInt64() >= vals[0].ToInt64() &&
          a.KdNr.ToInt64() <= vals[1].ToInt64())
      {
        return true;
      }
    }
    else if ((a.KdNr.ToUpper().Contains(filter))
             || (a.Name.ToUpper().Contains(filter))
             || (a.Anschrift.Vorname.ToUpper().Contains(filter))
             || (a.Anschrift.Name1.ToUpper().Contains(filter))
             || (a.Anschrift.Name2.ToUpper().Contains(filter))
             || (a.Anschrift.Name3.ToUpper().Contains(filter))
             || (a.Anschrift.Strasse.ToUpper().Contains(filter))
             || (a.Anschrift.Plz.ToUpper().Contains(filter))
             || (a.Anschrift.Ort.ToUpper().Contains(filter))
             || (a.Anschrift.Land.ToUpper().Contains(filter))
             || (a.Anrede1.ToUpper().Contains(filter))
             || (a.Anrede2.ToUpper().Contains(filter))
             || (a.TelNummern.Geschaeftl.ToUpper().Contains(filter))
             || (a.TelNummern.Mobil.ToUpper().Contains(filter))
             || (a.TelNummern.FaxGeschaeftl.ToUpper().Contains(filter))
             || (a.WebAdressen.Email.ToUpper().Contains(filter))
             || (a.WebAdressen.Internetseite.ToUpper().Contains(filter))
             || (a.RegNr.ToUpper().Contains(filter))
             || (a.StNr.ToUpper().Contains(filter))
             || (a.Ersteintrag.ToShortDateString().ToUpper().Contains(filter))
             || (string.Join(", ", a.Marks.Where(i => i.Value).ToDictionary(i => i.Key, i => i.Value).Keys).ToUpper()
               .Contains(filter)))
    {
      return true;
    }

    return false;
  }

  /// <summary>
  /// Loads active or deleted addresses by the stored mode, or none for any other mode. It keeps
  /// those passing IsFiltered and the mark list, stores them in _curAdrArray and re-sorts. When
  /// nothing is left, the no-result label and the extended-search button appear. It returns the
  /// list it stored, which UpdateView assigns again.
  /// </summary>
  private async Task<List<Adresse>> Filter()
  {
    var adrPrg = await _adrPrgService.Get();
    var filter = textFilter.Text;
    filter = filter.ToUpper();
    var adrs = adrPrg.Mode switch
    {
      AdrPrgMode.AdrView => (await _adressenService.GetAdressen()).Where(x => IsFiltered(x, filter)).ToList(),
      AdrPrgMode.DelAdrView => (await _adressenService.GetDeletedAdressen())
        .Where(x => IsFiltered(x, filter)).ToList(),
      _ => new List<Adresse>()
    };
    // Marks chosen in Merkmalfilter: only the addresses that carry one of them.
    adrs = adrs.Where(x => _merkShowList.Count == 0 || _merkShowList.Any(x.HasMark)).ToList();
    _curAdrArray = adrs;
    // With no name, Sort takes the column and direction from the current header arrow, so a new
    // filter keeps the user's sort; with no sorted column the service order stays.
    await Sort(null);

    if (_curAdrArray.Count == 0)
    {
      noResLabel.Visible = true;
      noResButton.Visible = true;
    }
    else
    {
      noResLabel.Visible = false;
      noResButton.Visible = false;
    }

    return _curAdrArray;
  }

  private void FindHelp_Click(object sender, EventArgs e)
  {
    MessageBox.Show("Suche bzw. Filter. Mit '-' können Bereiche angegeben werden.");
  }

  #endregion

  private void ImportToolStripMenuItem_Click(object sender, EventArgs e)
  {
  }

  /// <summary>
  /// Refilters, applies column visibility without sorting because Filter has already sorted, and
  /// resets RowCount so the virtual grid requests its cells again. Erfassen passes false so it can
  /// place the row itself.
  /// </summary>
  private async Task UpdateView(bool scrollToTop = true)
  {
    _curAdrArray = await Filter();
    await UpdateColumnVisibility(false);
    // In virtual mode this creates that many empty rows; their values come only from
    // GridView_CellValueNeeded.
    gridView.RowCount = _curAdrArray.Count;
    if (scrollToTop)
    {
      gridView.ScrollToTop();
      gridView.Refresh();
    }
  }

  /// <summary>
  /// Supplies each cell on demand from _curAdrArray by row index and lowercase column name. A row
  /// past the list end gets no value, which covers a RowCount not yet lowered after the list
  /// shrank. "sort" is always empty and unknown names give null. Merkmale shows the keys of marks
  /// set to true, so {A:true, B:false, C:true} gives "A, C".
  /// </summary>
  private void GridView_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
  {
    if (e.RowIndex >= _curAdrArray.Count)
    {
      return;
    }

    var col = gridView.Columns[e.ColumnIndex];
    var t = _curAdrArray[e.RowIndex];
    switch (col.Name)
    {
      case "kdnr":
        e.Value = t.KdNr;
        break;
      case "listenname":
        e.Value = t.Name;
        break;
      case "vorname":
        e.Value = t.Anschrift.Vorname;
        break;
      case "nachname":
        e.Value = t.Anschrift.Name1;
        break;
      case "name2":
        e.Value = t.Anschrift.Name2;
        break;
      case "name3":
        e.Value = t.Anschrift.Name3;
        break;
      case "strasse":
        e.Value = t.Anschrift.Strasse;
        break;
      case "plz":
        e.Value = t.Anschrift.Plz;
        break;
      case "ort":
        e.Value = t.Anschrift.Ort;
        break;
      case "land":
        e.Value = t.Anschrift.Land;
        break;
      case "anrede":
        e.Value = t.Anrede1;
        break;
      case "briefanrede":
        e.Value = t.Anrede2;
        break;
      case "telefon":
        e.Value = t.TelNummern.Geschaeftl;
        break;
      case "handy":
        e.Value = t.TelNummern.Mobil;
        break;
      case "fax":
        e.Value = t.TelNummern.FaxGeschaeftl;
        break;
      case "mail":
        e.Value = t.WebAdressen.Email;
        break;
      case "web":
        e.Value = t.WebAdressen.Internetseite;
        break;
      case "regnr":
        e.Value = t.RegNr;
        break;
      case "stnr":
        e.Value = t.StNr;
        break;
      case "notiz":
        e.Value = t.Notiz;
        break;
      case "ersteintrag":
        e.Value = t.Ersteintrag.ToShortDateString();
        break;
      case "merkmale":
        e.Value = string.Join(", ", t.Marks.Where(i => i.Value).ToDictionary(i => i.Key, i => i.Value).Keys);
        break;
      case "id":
        e.Value = t.Id;
        break;
      case "sort":
        e.Value = "";
        break;
      default:
        e.Value = null;
        break;
    }
  }

  /// <summary>
  /// Builds the columns only when the grid has fewer than 3, so repeated calls on mode switches
  /// keep the existing columns. Every column has programmatic sort mode, so header clicks reach
  /// Sort rather than an automatic sort. It then reloads the list and applies visibility with
  /// sorting.
  /// </summary>
  private async Task InitGridView()
  {
    gridView ??= new MyDataGridView();

    gridView.AutoGenerateColumns = false;
    if (gridView.ColumnCount < 3)
    {
      gridView.Columns.Clear();
      var c = ColumnNames().Select(x => new DataGridViewTextBoxColumn
      {
        Name = x.ToLower(),
        HeaderText = x,
        SortMode = DataGridViewColumnSortMode.Programmatic,
        DefaultCellStyle = { Alignment = DataGridViewContentAlignment.MiddleLeft }
      }).Cast<DataGridViewColumn>().ToArray();
      c.ForEach(x => x.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft);
      gridView.Columns.AddRange(c);
    }

    gridView.ColumnHeadersVisible = true;
    gridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
    var col = gridView.GetColumnT("Ersteintrag");
    if (col != null)
    {
      col.SortMode = DataGridViewColumnSortMode.Programmatic;
    }

    await UpdateView();
    await UpdateColumnVisibility(true);
  }

  private async void AdrView_Load(object sender, EventArgs e)
  {
    // A selected client has loaded the addresses with its data; started on its own (program 1) the
    // address book loads them itself.
    if (!await _mandantSelectionService.IsSelected())
    {
      await _localAdressenStore.Init();
    }

    // Size, position and window state as stored on closing; the list opens with the active
    // addresses.
    var adrPrg = await _adrPrgService.Get();
    // Every start opens in the address view, even when the deleted view was stored last; the other
    // values are taken from the copy read before.
    await _adrPrgService.Set(adrPrg with { Mode = AdrPrgMode.AdrView });
    Size = new Size(adrPrg.Width, adrPrg.Height);
    Location = new Point(adrPrg.PosX, adrPrg.PosY);
    WindowState = adrPrg.WindowState;
    // Ticks the menu item matching the stored font size before the grid is built.
    UpdateSelectedFontSize();
    suchLabel.Text = "";
    await InitGridView();
    // Fonts and layout for the font size and window size (as after switching the list).
    await ResizeView();
    // The Merkmalfilter item only appears when at least one active address carries a mark.
    if ((await _adressenService.GetAdressen()).Any(x => x.Marks.Any()))
    {
      merkmalfilterToolStripMenuItem.Visible = true;
    }

    Visible = true;
  }

  private async void AdrView_FormClosing(object sender, FormClosingEventArgs e)
  {
    // After its first await the handler runs on when the form is closed already and the program
    // may end in the middle of the save: the closing waits, and the saved form closes again.
    if (_gespeichert)
    {
      return;
    }

    // Cancel must be set before the first await, because the framework reads the event arguments
    // as soon as the handler returns there. If Save fails the form simply stays open.
    e.Cancel = true;
    var adrPrg = await _adrPrgService.Get();
    // WindowState is always stored, but size and position only from a normal window, so a
    // maximized window later restores to its last normal bounds.
    adrPrg = adrPrg with { WindowState = WindowState };
    if (WindowState != FormWindowState.Maximized)
    {
      adrPrg = adrPrg with { Width = Width, Height = Height };
      adrPrg.PosX = Location.X;
      adrPrg.PosY = Location.Y;
    }

    await _adrPrgService.Set(adrPrg);

    if (await Save())
    {
      _gespeichert = true;
      Close();
    }
  }

  /// <summary>
  /// Without a stored default client it asks for one through SelStdManDlg and stores the name with
  /// HasMandant true; nothing else happens on that click. With one stored, LoadFibu selects it,
  /// AuftragDlg.OpenMan opens, and the data is saved only when that returns true.
  /// </summary>
  private async void StandardmandantToolStripMenuItem_Click(object sender, EventArgs e)
  {
    var adrPrg = await _adrPrgService.Get();
    if (!adrPrg.HasMandant)
    {
      var r = _formOpener.ShowModalFormWithReturnValue<SelStdManDlg, string>();
      if (r.DialogResult != DialogResult.OK || string.IsNullOrEmpty(r.Data)) return;
      adrPrg = adrPrg with { HasMandant = true, Mandant = r.Data };
      await _adrPrgService.Set(adrPrg);
    }
    else
    {
      await LoadFibu();
      if (await AuftragDlg.OpenMan(_formOpener, _adrPrgService))
      {
        await Save();
      }
    }
  }

  private async void AdrView_SizeChanged(object sender, EventArgs e)
  {
    await ResizeView();
  }

  /// <summary>
  /// Lays out the controls by hand: the filter box sits under the menu, and the grid fills the
  /// width minus 18 and the height minus its top minus 30. A 1000×600 form with the grid at 53
  /// gives a 982×517 grid. Size and position of a normal window go back into the settings. All
  /// columns share the width in Fill mode, and the no-result label and button are centred over the
  /// grid. This runs on every SizeChanged.
  /// </summary>
  private async Task ResizeView()
  {
    SetFontSize();
    var adrPrg = await _adrPrgService.Get();
    textFilter.Top = menuStrip1.Bottom + 2;
    gridView.Top = textFilter.Bottom + 3;
    gridView.Width = Width - 18;
    gridView.Height = Height - gridView.Top - 30;
    if (WindowState != FormWindowState.Maximized)
    {
      adrPrg = adrPrg with { Width = Width, Height = Height, PosX = Left, PosY = Top };
    }

    findHelp.Top = textFilter.Top - 1;
    findHelp.Height = textFilter.Height + 2;
    findHelp.Width = 21;
    // Centres the Suche label vertically on the filter box and places it 2 pixels to its left.
    label1.Top = textFilter.Top + (textFilter.Height - label1.Height) / 2;
    label1.Left = textFilter.Left - label1.Width - 2;

    foreach (DataGridViewColumn column in gridView.Columns)
    {
      column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
    }

    noResLabel.Top = gridView.Top + gridView.Height / 2 - noResLabel.Height / 2;
    noResLabel.Left = gridView.Left + gridView.Width / 2 - noResLabel.Width / 2;
    noResButton.Top = noResLabel.Bottom + 5;
    noResButton.Left = gridView.Left + gridView.Width / 2 - noResButton.Width / 2;
    await _adrPrgService.Set(adrPrg);
  }

  /// <summary>
  /// Only right clicks open a menu, and there are three kinds. On the header in the address view it
  /// offers removal of that column plus toggles for the others. On a data row it offers edit or
  /// view, plus order, new and delete in the address view or recover in the deleted view. Anywhere
  /// else it offers only Neu.
  /// </summary>
  private async void GridView_MouseDown(object sender, MouseEventArgs e)
  {
    if (sender == null)
    {
      return;
    }

    var hit = gridView.HitTest(e.X, e.Y);
    var row = hit.RowIndex;
    var column = hit.ColumnIndex;
    var adrPrg = await _adrPrgService.Get();
    if (e.Button != MouseButtons.Right)
    {
      return;
    }

    // Row -1 with the pointer inside the header height identifies the column header area.
    if (row == -1 && e.Y <= gridView.ColumnHeadersHeight && adrPrg.Mode == AdrPrgMode.AdrView)
    {
      _cidx = column;
      var cntxtStrip = new ContextMenuStrip();
      var button = new ToolStripButton("&Spalte entfernen");
      button.Click += ColumnRemove_Click;
      cntxtStrip.Items.Add(button);
      button = new ToolStripButton("&Spalte hinzufügen:") { Enabled = false };
      cntxtStrip.Items.Add(button);
      foreach (DataGridViewColumn col in gridView.Columns)
      {
        switch (col.Name)
        {
          // When a key column (nachname, kdnr or listenname) is the only one of the three in
          // AdrColumns, it is left out of the toggles. For example, with AdrColumns {kdnr, ort}
          // kdnr is skipped while ort is listed and checked.
          case "nachname" when !adrPrg.AdrColumns.Contains("kdnr") && !adrPrg.AdrColumns.Contains("listenname") && adrPrg.AdrColumns.Contains("nachname"):
          case "kdnr" when !adrPrg.AdrColumns.Contains("listenname") && !adrPrg.AdrColumns.Contains("nachname") && adrPrg.AdrColumns.Contains("kdnr"):
          case "listenname" when !adrPrg.AdrColumns.Contains("nachname") && !adrPrg.AdrColumns.Contains("kdnr") && adrPrg.AdrColumns.Contains("listenname"):
          case "anspr":
          case "anspranrede":
          case "lieferadr":
          case "rechngadr":
          case "notiz":
          case "id":
          case "sort":
            continue;
        }

        button = new ToolStripButton(col.Name);
        button.Click += ColumnAdd_Click;
        // A check mark shows the columns that are currently visible.
        if (adrPrg.AdrColumns.IndexOf(col.Name) >= 0)
        {
          button.Checked = true;
        }

        cntxtStrip.Items.Add(button);
      }

      cntxtStrip.Show((Control)sender, ((Control)sender).PointToClient(Cursor.Position));
    }
    else if (row >= 0 && column >= 0 && row < gridView.RowCount)
    {
      // Selecting the clicked cell first makes the handlers, which read the current row, act on
      // the row under the pointer.
      gridView.SetCurrentCell(column, row);
      var cntxtStrip = new ContextMenuStrip();
      var button =
        new ToolStripButton(adrPrg.Mode == AdrPrgMode.AdrView ? "&Bearbeiten" : "&Anzeigen");
      button.Click += MenuItemBearbeiten_Click;
      cntxtStrip.Items.Add(button);
      if (adrPrg.Mode == AdrPrgMode.AdrView)
      {
        button = new ToolStripButton("&Auftrag");
        button.Click += MenuItemAuftrag_Click;
        cntxtStrip.Items.Add(button);
        button = new ToolStripButton("&Neu");
        button.Click += MenuItemNeu_Click;
        cntxtStrip.Items.Add(button);
        button = new ToolStripButton("&Löschen");
        button.Click += MenuItemLoeschen_Click;
        cntxtStrip.Items.Add(button);
      }

      if (adrPrg.Mode == AdrPrgMode.DelAdrView)
      {
        button = new ToolStripButton("&Wiederherstellen");
        button.Click += MenuItemRecover_Click;
        cntxtStrip.Items.Add(button);
      }

      cntxtStrip.Show((Control)sender, ((Control)sender).PointToClient(Cursor.Position));
      cntxtStrip.PerformLayout();
    }
    else
    {
      var cntxtStrip = new ContextMenuStrip();
      var button = new ToolStripButton("&Neu");
      button.Click += MenuItemNeu_Click;
      cntxtStrip.Items.Add(button);
      cntxtStrip.Show((Control)sender, ((Control)sender).PointToClient(Cursor.Position));
    }
  }

  private void TestToolStripMenuItem_Click(object sender, EventArgs e)
  {
  }

  /// <summary>
  /// Offers every column except id and sort in the address view, or the article columns from the
  /// settings otherwise; an OK stores the choice and refreshes the list.
  /// </summary>
  private async void FilterButton_Click(object sender, EventArgs e)
  {
    var temp = ColumnNames();
    temp.Remove("id");
    temp.Remove("sort");
    var adrPrg = await _adrPrgService.Get();
    var r = adrPrg.Mode == AdrPrgMode.AdrView
      ? _formOpener.ShowModalFormWithReturnValue<FilterDlg, FilterDlg.FilterDlgArgs, List<string>>(new FilterDlg.FilterDlgArgs(temp, _filterColumns, ""))
      : _formOpener.ShowModalFormWithReturnValue<FilterDlg, FilterDlg.FilterDlgArgs, List<string>>(new FilterDlg.FilterDlgArgs(LagerColumnNames(),
        adrPrg.LagerFilterColumns, ""));
    if (r.DialogResult == DialogResult.OK)
    {
      _filterColumns = r.Data;
      await UpdateView();
    }

    textFilter.Focus();
  }

  /// <summary>
  /// KeyPreview lets the form see keys before its controls do. Escape resets the mark list, the
  /// filter text (whose change refreshes as well), the search label and the cancel button. If the
  /// deleted view is active, it also returns to the address view.
  /// </summary>
  private async void AdrView_KeyDown(object sender, KeyEventArgs e)
  {
    switch (e.KeyCode)
    {
      case Keys.Escape:
        _merkShowList = new List<string>();
        textFilter.Text = "";
        await UpdateView();
        searchCancelButton.Visible = false;
        suchLabel.Text = "";
        if ((await _adrPrgService.Get()).Mode == AdrPrgMode.DelAdrView)
        {
          await SwitchToAdr();
        }

        break;
      case Keys.F:
        if (e.Modifiers == Keys.Control)
        {
          textFilter.Focus();
        }

        break;
    }
  }

  /// <summary>
  /// After an OK it saves, reveals the Merkmalfilter item if some address now has marks (it never
  /// hides it), and clears the mark filter before refreshing.
  /// </summary>
  private async void MermaleToolStripMenuItem_Click(object sender, EventArgs e)
  {
    var r = _formOpener.ShowModalForm<MerkDlg>();
    if (r == DialogResult.OK)
    {
      await Save();
      if ((await _adressenService.GetAdressen()).Any(x => x.Marks.Any()))
      {
        merkmalfilterToolStripMenuItem.Visible = true;
      }

      _merkShowList = new List<string>();
      await UpdateView();
    }
  }

  /// <summary>
  /// Reads a DATEV CSV through ImpExpDatevAdr; on success all imported addresses are added. The
  /// list refreshes in either case, and the data is persisted only by a later Save.
  /// </summary>
  private async void ImportDATEVToolStripMenuItem_Click(object sender, EventArgs e)
  {
    var dlg = new OpenFileDialog();
    dlg.Filter = "Datev Datei (*.csv)|*.csv";
    if (dlg.ShowDialog() != DialogResult.OK)
    {
      return;
    }

    var res = ImpExpDatevAdr.ImportDatev(dlg.FileName);
    if (!res.Success)
    {
      MessageBox.Show(res.Error, "Fehler beim Importieren", MessageBoxButtons.OK, MessageBoxIcon.Error);
    }
    else
    {
      await _adressenService.AddAdressen(res.Value);
    }

    await UpdateView();
  }

  /// <summary>
  /// Exports all active addresses, regardless of the filter or the rows shown.
  /// </summary>
  private async void ExportDATEVToolStripMenuItem_Click(object sender, EventArgs e)
  {
    var dlg = new SaveFileDialog();
    dlg.Filter = "Datev Datei (*.csv)|*.csv";
    dlg.FileName = "export.csv";
    if (dlg.ShowDialog() != DialogResult.OK)
    {
      return;
    }

    var res = ImpExpDatevAdr.ExportDatev(await _adressenService.GetAdressen(), dlg.FileName);
    if (!res.Success)
    {
      MessageBox.Show(res.Error, "Fehler beim Schreiben", MessageBoxButtons.OK, MessageBoxIcon.Error);
    }
  }

  /// <summary>
  /// Maps a grid row to an address Id through _curAdrArray. A negative row, as when there is no
  /// current cell, gives Guid.Empty, which matches no address in Erfassen. Both list modes read the
  /// same list.
  /// </summary>
  private async Task<Guid> GetIdByRowIndex(int row)
  {
    if (row < 0 || row > gridView.RowCount)
    {
      return Guid.Empty;
    }

    return (await _adrPrgService.Get()).Mode switch
    {
      AdrPrgMode.AdrView => _curAdrArray[row].Id,
      AdrPrgMode.DelAdrView => _curAdrArray[row].Id,
      _ => Guid.Empty
    };
  }

  private void UeberToolStripMenuItem_Click(object sender, EventArgs e)
  {
    var dlg = new AboutDlg();
    dlg.ShowDialog();
  }

  /// <summary>
  /// A newest version of 0 from the update service ends the check without a message; otherwise it
  /// is compared with Konstanten.Version.
  /// </summary>
  private async void PruefenToolStripMenuItem_Click(object sender, EventArgs e)
  {
    var nversion = await _updateService.GetNewestVersion();
    if (nversion == 0)
    {
      return;
    }

    if (nversion > Konstanten.Version)
    {
      MessageBox.Show("Eine aktuellere Version(" + nversion + ") wurde gefunden.");
    }
    else
    {
      MessageBox.Show("Das Programm ist aktuell.");
    }
  }

  private void HerunterladenToolStripMenuItem_Click(object sender, EventArgs e)
  {
    _formOpener.ShowModalForm<DownloadUpdateDlg, Control>(this);
  }

  private async void SearchCancelButton_Click(object sender, EventArgs e)
  {
    await CancelSearch();
  }

  /// <summary>
  /// Ends the extended search: UpdateView replaces the search result with the filtered list again.
  /// </summary>
  private async Task CancelSearch()
  {
    suchLabel.Text = "";
    await UpdateView();
    searchCancelButton.Visible = false;
  }

  private async Task ArtikelImport()
  {
    var felderArt = new[] { "Nummer", "Bezeichnung", "Verkaufspreis", "Konto", "Ende" };
    string[] content;
    try
    {
      content = File.ReadAllLines("C:\\lager", System.Text.Encoding.Default);
    }
    catch (IOException)
    {
      MessageBox.Show("Datei konnte nicht geöffnet werden. Vermutlich ist sie noch in einem anderen Program geöffnet.", "Fehler beim Öffnen", MessageBoxButtons.OK, MessageBoxIcon.Error);
      return;
    }
    catch (Exception exception)
    {
      MessageBox.Show("Datei konnte nicht geöffnet werden. Vermutlich ist sie noch in einem anderen Program geöffnet.\n\n\n" +
                      exception, "Fehler beim Öffnen", MessageBoxButtons.OK, MessageBoxIcon.Error);
      return;
    }

    var aktFelder = content[1].Split(';').ToList();
    var feldIndex = felderArt.ToDictionary(s => s, s => aktFelder.IndexOf(s));
    var artikel = new List<Artikel>();
    for (var i = 2; i < content.Length; i++)
    {
      content[i] = content[i].Replace("\"", "");
      if (content[i].Split(';').Length >= 100)
      {
        var num = feldIndex.TryGetValue("Nummer", out var value) ? value.ToString() : "";
        var art = new Artikel(num)
        {
          Text = feldIndex.TryGetValue("Bezeichnung", out value) ? value.ToString() : "",
          Preis = feldIndex.TryGetValue("Verkaufspreis", out value) ? value.ToDecimal() : 0,
          Kto = feldIndex.TryGetValue("Konto", out value) ? value.ToInt64() : 0
        };
        artikel.Add(art);
      }
    }

    var fname = _pathService.LagerDatPfad;
    if (!fname.FileExists())
    {
      return;
    }

    var artDb = await fname.ProtoLoadAsync<List<Artikel>>(false);
    artDb.AddRange(artikel);
    var res = await fname.ProtoSaveAsync(artDb);
    if (!res.Success)
    {
      MessageBox.Show("Das Speichern ist fehlgechlagen. Die Artikel wurden nicht importiert.\n\n" + res.Error, "Speichern fehlgeschlagen",
        MessageBoxButtons.OK, MessageBoxIcon.Error);
    }
  }

  /// <summary>
  /// Acts only in the two list modes. With no name it takes the sorted column and arrow from the
  /// grid, and if none exists nothing happens. merkmale, id, sort and notiz never sort. An explicit
  /// order sets that direction. With None, as from a header click, a descending column becomes
  /// ascending and any other becomes descending, so the first click on "ort" sorts descending and
  /// the second ascending.
  /// </summary>
  private async Task Sort(string? cName, SortOrder order = SortOrder.None)
  {
    var adrPrg = await _adrPrgService.Get();
    switch (adrPrg.Mode)
    {
      case AdrPrgMode.AdrView or AdrPrgMode.DelAdrView:
        string dir;
        if (string.IsNullOrEmpty(cName) && gridView.IsSorted())
        {
          var col = gridView.GetSortedColumn();
          cName = col?.Name ?? "";
          order = col?.HeaderCell.SortGlyphDirection ?? SortOrder.None;
        }

        if (string.IsNullOrEmpty(cName) || cName == "merkmale" || cName == "id" || cName == "sort" || cName == "notiz")
        {
          return;
        }

        var cn = cName;
        if (order != SortOrder.None)
        {
          gridView.Columns[cn].HeaderCell.SortGlyphDirection = order;
          dir = order == SortOrder.Ascending ? "ASC" : "DESC";
        }
        else if (gridView.Columns[cn].HeaderCell.SortGlyphDirection == SortOrder.Descending)
        {
          gridView.Columns[cn].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
          dir = "ASC";
        }
        else
        {
          gridView.Columns[cn].HeaderCell.SortGlyphDirection = SortOrder.Descending;
          dir = "DESC";
        }

        ResetSortGlyph(gridView.Columns[cn].Index);
        var d = dir == "ASC" ? OrderByDirection.Ascending : OrderByDirection.Descending;
        // Keys are boxed as object, and all keys in one sort share the column's type. kdnr is
        // compared as text, so ascending puts "100" before "99". A name without its own case falls
        // back to kdnr.
        var sortColumn = new Func<Adresse, object>(x => cn switch
        {
          "kdnr" => x.KdNr,
          "listenname" => x.Name,
          "vorname" => x.Anschrift.Vorname,
          "nachname" => x.Anschrift.Name1,
          "name2" => x.Anschrift.Name2,
          "name3" => x.Anschrift.Name3,
          "strasse" => x.Anschrift.Strasse,
          "plz" => x.Anschrift.Plz,
          "ort" => x.Anschrift.Ort,
          "land" => x.Anschrift.Land,
          "anrede" => x.Anrede1,
          "briefanrede" => x.Anrede2,
          "telefon" => x.TelNummern.Geschaeftl,
          "handy" => x.TelNummern.Mobil,
          "fax" => x.TelNummern.FaxGeschaeftl,
          "mail" => x.WebAdressen.Email,
          "web" => x.WebAdressen.Internetseite,
          "regnr" => x.RegNr,
          "stnr" => x.StNr,
          "ersteintrag" => x.Ersteintrag,
          _ => x.KdNr
        });

        // The second key, listenname, stays ascending even when the main order is descending. The
        // grid then scrolls to the top.
        _curAdrArray = _curAdrArray
          .OrderBy(sortColumn, d)
          .ThenBy(x => x.Name)
          .ToList();

        gridView.ScrollToTop();
        gridView.Refresh();
        break;
    }
  }

  /// <summary>
  /// Only left clicks sort, and no order is passed, so each click toggles the column's direction in
  /// Sort.
  /// </summary>
  private async void GridView_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
  {
    if (e.Button != MouseButtons.Left)
    {
      return;
    }

    await Sort(gridView.Columns[e.ColumnIndex].Name);
  }

  private async void ZeigeGeloeschteAdressenToolStripMenuItem_Click(object sender, EventArgs e)
  {
    await SwitchToDelAdr();
  }

  private void LagerToolStripMenuItem_Click_1(object sender, EventArgs e)
  {
    _formOpener.ShowModalFormWithReturnValue<LagerView, bool, LagerView.LagerReturnValue>(false);
  }

  /// <summary>
  /// Registers the program to switch to, saves, and closes; closing runs the FormClosing save once
  /// more.
  /// </summary>
  private async void BuchhaltungToolStripMenuItem1_Click(object sender, EventArgs e)
  {
    WinTools.SwitchToProg(Prog.Fi);
    await Save();
    Close();
  }

  /// <summary>
  /// Does not save here; the FormClosing handler saves before the form actually closes.
  /// </summary>
  private void ReToolStripMenuItem_Click(object sender, EventArgs e)
  {
    WinTools.SwitchToProg(Prog.Re);
    WinTools.KeepRunning = true;
    Close();
  }

  private async void ZurueckToolStripMenuItem_Click(object sender, EventArgs e)
  {
    await SwitchToAdr();
  }

  /// <summary>
  /// UpdateView still runs while the address view is stored. Only after the new mode is stored does
  /// InitGridView reload the list with the deleted addresses. UpdateColumnVisibility returns early
  /// in this mode, so the columns of the address view stay visible. The Datei and Hilfe menus are
  /// hidden and Zurück is shown.
  /// </summary>
  private async Task SwitchToDelAdr()
  {
    var adrPrg = await _adrPrgService.Get();
    zurueckToolStripMenuItem.Visible = true;
    dateiMenuItem.Visible = false;
    toolStripMenuItem1.Visible = false;
    await UpdateView();
    adrPrg = adrPrg with { Mode = AdrPrgMode.DelAdrView };
    Text = @"Gelöschte Adressen";
    await _adrPrgService.Set(adrPrg);
    await InitGridView();
    await ResizeView();
  }

  /// <summary>
  /// Does nothing unless the deleted view is active. Otherwise it stores the address view, rebuilds
  /// through InitGridView, which applies AdrColumns and sorts, and restores the menus and title.
  /// </summary>
  private async Task SwitchToAdr()
  {
    var adrPrg = await _adrPrgService.Get();
    if (adrPrg.Mode == AdrPrgMode.DelAdrView)
    {
      adrPrg = adrPrg with { Mode = AdrPrgMode.AdrView };
      await _adrPrgService.Set(adrPrg);
      await InitGridView();
      zurueckToolStripMenuItem.Visible = false;
      dateiMenuItem.Visible = true;
      toolStripMenuItem1.Visible = true;
      Text = @"Adressen";
      gridView.ScrollToTop();
      gridView.ClearSelection();
    }
  }

  /// <summary>
  /// Offers the distinct keys of all marks of active addresses, whether set or not, with the
  /// current choice preselected. An OK replaces the list, and Filter keeps addresses for which
  /// HasMark holds for any chosen key.
  /// </summary>
  private async void MerkmalfilterToolStripMenuItem_Click(object sender, EventArgs e)
  {
    var adrs = await _adressenService.GetAdressen();
    if (!adrs.Any(x => x.Marks.Any()))
    {
      return;
    }

    var r = _formOpener.ShowModalFormWithReturnValue<FilterDlg, FilterDlg.FilterDlgArgs, List<string>>(new FilterDlg.FilterDlgArgs(
      adrs.SelectMany(x => x.Marks.Keys.ToList()).Distinct().ToList(),
      _merkShowList, "Merkmal auswählen"));
    if (r.DialogResult == DialogResult.OK)
    {
      _merkShowList = r.Data;
      await UpdateView();
    }
  }

  /// <summary>
  /// Runs only in the two list modes and ends on cancel or an empty term. It clears the filter
  /// text, which triggers its own refresh, and then replaces the list with the matches, without
  /// sorting or the mark filter. suchLabel shows the term, with the cancel button placed right of
  /// it. When nothing matches only a message appears.
  /// </summary>
  private async Task Suchen()
  {
    var adrPrg = await _adrPrgService.Get();
    if (adrPrg.Mode != AdrPrgMode.AdrView && adrPrg.Mode != AdrPrgMode.DelAdrView)
    {
      return;
    }

    var dlg = new SearchDlg();
    string search;
    int searchInd;
    if (dlg.ShowDialog() == DialogResult.OK && !string.IsNullOrEmpty(dlg.Search))
    {
      search = dlg.Search;
      searchInd = dlg.SearchInd;
      noResLabel.Visible = false;
      noResButton.Visible = false;
    }
    else
    {
      return;
    }

    textFilter.Text = "";
    var results = adrPrg.Mode switch
    {
      AdrPrgMode.AdrView => (await _adressenService.GetAdressen()).Where(x => IsInSearch(x, searchInd, search))
        .ToList(),
      AdrPrgMode.DelAdrView => (await _adressenService.GetDeletedAdressen())
        .Where(x => IsInSearch(x, searchInd, search)).ToList(),
      _ => new List<Adresse>()
    };
    if (results.Count > 0)
    {
      searchCancelButton.Visible = true;
      gridView.Rows.Clear();
      _curAdrArray = results;
      gridView.RowCount = _curAdrArray.Count;
      gridView.Refresh();
      suchLabel.Text = "Erw. Suche: " + search;
      searchCancelButton.Left = suchLabel.Right + 5;
    }
    else
    {
      MessageBox.Show("Keine Adresse gefunden, die den Suchbegriff enthält", "Nichts gefunden", MessageBoxButtons.OK,
        MessageBoxIcon.Warning);
    }
  }

  /// <summary>
  /// Builds one upper-case text per address from the fields chosen by searchInd: 0 takes all of
  /// them, 1 kdnr, 2 names, 3 place and postcode, 4 street, 5 phone numbers. Every space-separated
  /// word must occur somewhere in that text, in any order. "meier berlin" with 0 matches MEIER in a
  /// name and BERLIN in Ort; with 2 both must be in name fields. Double spaces yield an empty word,
  /// which matches any text.
  /// </summary>
  private bool IsInSearch(Adresse a, int searchInd, string search)
  {
    {
      var str = "";
      if (searchInd == 0)
      {
        str += " " + a.Anrede1;
        str += " " + a.Anrede2;
        str += " " + a.AnsprP;
        str += " " + a.Bank.BankName;
        str += " " + a.Bank.Bic;
        str += " " + a.Bank.Blz;
        str += " " + a.Bank.Iban;
        str += " " + a.Bank.Inhaber;
        str += " " + a.Bank.KtoNr;
        str += " " + a.Bank.Zweck;
        str += " " + a.BeraterNr;
        str += " " + a.Briefkopf;
        str += " " + a.WebAdressen.Email;
        str += " " + a.Ersteintrag.ToShortDateString();
        str += " " + a.FaNr;
        str += " " + a.TelNummern.FaxGeschaeftl;
        str += " " + a.WebAdressen.Email;
        str += " " + a.WebAdressen.Email2;
        str += " " + a.WebAdressen.Email3;
        str += " " + a.WebAdressen.Internetseite;
        str += " " + a.Gruppen;
        str += " " + a.Id;
        str += " " + a.Kto;
        str += " " + a.MaNr;
        str += " " + a.Notiz;
        str += " " + a.RechnungsAnschrift.Anrede;
        str += " " + a.RechnungsAnschrift.Land;
        str += " " + a.RechnungsAnschrift.Name1;
        str += " " + a.RechnungsAnschrift.Name2;
        str += " " + a.RechnungsAnschrift.Name3;
        str += " " + a.RechnungsAnschrift.Ort;
        str += " " + a.RechnungsAnschrift.Plz;
        str += " " + a.RechnungsAnschrift.StdLand;
        str += " " + a.RechnungsAnschrift.Strasse;
        str += " " + a.RechnungsAnschrift.Titel;
        str += " " + a.RechnungsAnschrift.Vorname;
        str += " " + a.RechnungsAnschrift.Vorsatz;
        str += " " + a.RegNr;
        str += " " + a.Anschrift.Anrede;
        str += " " + a.Anschrift.Land;
        str += " " + a.Anschrift.StdLand;
        str += " " + a.Anschrift.Vorsatz;
        str += " " + a.Anschrift.Name2;
        str += " " + a.Anschrift.Name3;
        str += " " + a.StNr;
        str += " " + a.Such;
        str += " " + a.UstId;
        str += " " + a.WebAdressen.Internetseite;
        str += " " + a.Zahlungsart;
        // Only the keys of marks set to true are added.
        str = a.Marks.Where(t => t.Value).Aggregate(str, (current, t) => current + " " + t.Key);
      }

      if (searchInd == 0 || searchInd == 1)
      {
        str += " " + a.KdNr;
      }

      if (searchInd == 0 || searchInd == 2)
      {
        str += " " + a.Name;
        str += " " + a.Anschrift.Name1;
        str += " " + a.Anschrift.Vorname;
      }

      if (searchInd == 0 || searchInd == 3)
      {
        str += " " + a.Anschrift.Ort;
        str += " " + a.Anschrift.Plz;
      }

      if (searchInd == 0 || searchInd == 4)
      {
        str += " " + a.Anschrift.Strasse;
      }

      if (searchInd == 0 || searchInd == 5)
      {
        str += " " + a.TelNummern.Assistent;
        str += " " + a.TelNummern.Auto;
        str += " " + a.TelNummern.FaxGeschaeftl;
        str += " " + a.TelNummern.FaxPrivat;
        str += " " + a.TelNummern.Firma;
        str += " " + a.TelNummern.Funkruf;
        str += " " + a.TelNummern.Geschaeftl;
        str += " " + a.TelNummern.Geschaeftl2;
        str += " " + a.TelNummern.Haupt;
        str += " " + a.TelNummern.Isdn;
        str += " " + a.TelNummern.Mobil;
        str += " " + a.TelNummern.Pager;
        str += " " + a.TelNummern.Privat;
        str += " " + a.TelNummern.Privat2;
        str += " " + a.TelNummern.Rueckmeldung;
        str += " " + a.TelNummern.Texttelefon;
        str += " " + a.TelNummern.Weitere;
        str += " " + a.TelNummern.WeiteresFax;
      }

      str = str.ToUpper();
      return search.Split(' ').Aggregate(true, (current, w) => current && str.Contains(w.ToUpper()));
    }
  }

  private async void NoResButton_Click(object sender, EventArgs e)
  {
    await Suchen();
  }

  private void DokumenteToolStripMenuItem_Click(object sender, EventArgs e)
  {
    _formOpener.ShowModalForm<DocListDlg>();
  }

  private async void ErwSucheToolStripMenuItem_Click(object sender, EventArgs e)
  {
    await Suchen();
  }

  /// <summary>
  /// Lets letters, digits, Enter, Backspace (8), '.', '&amp;', '-' and ',' through and swallows
  /// every other typed character, space included.
  /// </summary>
  private void TextFilter_KeyPress(object sender, KeyPressEventArgs e)
  {
    if (!char.IsLetterOrDigit(e.KeyChar) && e.KeyChar != '\r' && e.KeyChar != 8 && e.KeyChar != '.' &&
        e.KeyChar != '&' && e.KeyChar != '-' && e.KeyChar != ',') e.Handled = true;
  }

  /// <summary>
  /// The menu text is parsed in the current culture, so "9,75" yields 9.75 under a comma-decimal
  /// culture; a failed parse falls back to 9.75. ResizeView applies the size, then the check mark
  /// moves.
  /// </summary>
  private async void SetFontSizeMenuItem_Click(object sender, EventArgs e)
  {
    if (!float.TryParse(((ToolStripMenuItem)sender).Text, out var gridFontSize))
    {
      gridFontSize = 9.75f;
    }

    WinTools.GridViewFontSize = gridFontSize;
    await ResizeView();
    UpdateSelectedFontSize();
  }

  /// <summary>
  /// Compares the stored size exactly against the five menu values; any other size leaves every
  /// item unchecked.
  /// </summary>
  private void UpdateSelectedFontSize()
  {
    toolStripMenuItem3.Checked = false;
    toolStripMenuItem4.Checked = false;
    toolStripMenuItem5.Checked = false;
    toolStripMenuItem6.Checked = false;
    toolStripMenuItem7.Checked = false;
    switch (WinTools.GridViewFontSize)
    {
      case 9.75f:
        toolStripMenuItem3.Checked = true;
        break;
      case 11.25f:
        toolStripMenuItem4.Checked = true;
        break;
      case 12:
        toolStripMenuItem5.Checked = true;
        break;
      case 14:
        toolStripMenuItem6.Checked = true;
        break;
      case 16:
        toolStripMenuItem7.Checked = true;
        break;
    }
  }

  /// <summary>
  /// Opens the invoice list with AuftragsArt.Rechnung as its argument.
  /// </summary>
  private void RechnungenToolStripMenuItem_Click(object sender, EventArgs e)
  {
    _formOpener.ShowModalFormWithReturnValue<RechView, AuftragsArt, Auftrag>(AuftragsArt.Rechnung);
  }

  protected override void Dispose(bool disposing)
  {
    if (disposing && components != null)
    {
      components.Dispose();
    }

    base.Dispose(disposing);
  }

  /// <summary>
  /// Creates and wires all controls. The grid runs in virtual mode with CellValueNeeded as its only
  /// data source, read-only with single full-row selection. KeyPreview routes keys to
  /// AdrView_KeyDown first, and the Zurück item, the filter button, the search cancel button and
  /// the no-result controls start hidden.
  /// </summary>
  private void InitializeComponent()
  {
    var alternatingCellStyle = new DataGridViewCellStyle();
    var defaultCellStyle = new DataGridViewCellStyle();
    var rowsCellStyle = new DataGridViewCellStyle();
    var resources = new System.ComponentModel.ComponentResourceManager(typeof(AdrView));
    menuStrip1 = new MenuStrip();
    dateiMenuItem = new ToolStripMenuItem();
    standardmandantToolStripMenuItem = new ToolStripMenuItem();
    mermaleToolStripMenuItem = new ToolStripMenuItem();
    dokumenteToolStripMenuItem = new ToolStripMenuItem();
    rechnungenToolStripMenuItem = new ToolStripMenuItem();
    lagerToolStripMenuItem = new ToolStripMenuItem();
    saveButton = new ToolStripMenuItem();
    importToolStripMenuItem = new ToolStripMenuItem();
    importDATEVToolStripMenuItem = new ToolStripMenuItem();
    exportDATEVToolStripMenuItem = new ToolStripMenuItem();
    zeigeGeloeschteAdressenToolStripMenuItem = new ToolStripMenuItem();
    beenden = new ToolStripMenuItem();
    testToolStripMenuItem = new ToolStripMenuItem();
    zurueckToolStripMenuItem = new ToolStripMenuItem();
    reToolStripMenuItem = new ToolStripMenuItem();
    adressenToolStripMenuItem = new ToolStripMenuItem();
    buchhaltungToolStripMenuItem1 = new ToolStripMenuItem();
    ansichtToolStripMenuItem = new ToolStripMenuItem();
    schriftgroesseToolStripMenuItem = new ToolStripMenuItem();
    toolStripMenuItem3 = new ToolStripMenuItem();
    toolStripMenuItem4 = new ToolStripMenuItem();
    toolStripMenuItem5 = new ToolStripMenuItem();
    toolStripMenuItem6 = new ToolStripMenuItem();
    toolStripMenuItem7 = new ToolStripMenuItem();
    toolStripMenuItem1 = new ToolStripMenuItem();
    updateToolStripMenuItem = new ToolStripMenuItem();
    pruefenToolStripMenuItem = new ToolStripMenuItem();
    herunterladenToolStripMenuItem = new ToolStripMenuItem();
    versionToolStripMenuItem = new ToolStripMenuItem();
    ueberToolStripMenuItem = new ToolStripMenuItem();
    merkmalfilterToolStripMenuItem = new ToolStripMenuItem();
    erwSucheToolStripMenuItem = new ToolStripMenuItem();
    textFilter = new TextBox();
    findHelp = new Button();
    helpProvider1 = new HelpProvider();
    filterButton = new Button();
    searchCancelButton = new Button();
    suchLabel = new Label();
    gridView = new MyDataGridView();
    label1 = new Label();
    noResLabel = new Label();
    noResButton = new Button();
    menuStrip1.SuspendLayout();
    ((System.ComponentModel.ISupportInitialize)gridView).BeginInit();
    SuspendLayout();
    //
    // menuStrip1
    //
    menuStrip1.BackColor = SystemColors.ButtonFace;
    menuStrip1.Items.AddRange(new ToolStripItem[]
    {
      dateiMenuItem, zurueckToolStripMenuItem, reToolStripMenuItem, adressenToolStripMenuItem, buchhaltungToolStripMenuItem1,
      ansichtToolStripMenuItem, toolStripMenuItem1, merkmalfilterToolStripMenuItem, erwSucheToolStripMenuItem
    });
    menuStrip1.Location = new Point(0, 0);
    menuStrip1.Name = "menuStrip1";
    menuStrip1.Size = new Size(984, 24);
    menuStrip1.TabIndex = 4;
    menuStrip1.Text = "menuStrip1";
    //
    // dateiMenuItem
    //
    dateiMenuItem.DropDownItems.AddRange(new ToolStripItem[]
    {
      standardmandantToolStripMenuItem, mermaleToolStripMenuItem, dokumenteToolStripMenuItem, rechnungenToolStripMenuItem,
      lagerToolStripMenuItem, saveButton, importToolStripMenuItem, zeigeGeloeschteAdressenToolStripMenuItem, beenden,
      testToolStripMenuItem
    });
    dateiMenuItem.Name = "dateiMenuItem";
    dateiMenuItem.Size = new Size(46, 20);
    dateiMenuItem.Text = "Datei";
    //
    // standardmandantToolStripMenuItem
    //
    standardmandantToolStripMenuItem.Name = "standardmandantToolStripMenuItem";
    standardmandantToolStripMenuItem.Size = new Size(208, 22);
    standardmandantToolStripMenuItem.Text = "Standardmandant";
    standardmandantToolStripMenuItem.Click += StandardmandantToolStripMenuItem_Click;
    //
    // mermaleToolStripMenuItem
    //
    mermaleToolStripMenuItem.Name = "mermaleToolStripMenuItem";
    mermaleToolStripMenuItem.Size = new Size(208, 22);
    mermaleToolStripMenuItem.Text = "Merkmale";
    mermaleToolStripMenuItem.Click += MermaleToolStripMenuItem_Click;
    //
    // dokumenteToolStripMenuItem
    //
    dokumenteToolStripMenuItem.Name = "dokumenteToolStripMenuItem";
    dokumenteToolStripMenuItem.Size = new Size(208, 22);
    dokumenteToolStripMenuItem.Text = "Dokumente";
    dokumenteToolStripMenuItem.Click += DokumenteToolStripMenuItem_Click;
    //
    // rechnungenToolStripMenuItem
    //
    rechnungenToolStripMenuItem.Name = "rechnungenToolStripMenuItem";
    rechnungenToolStripMenuItem.Size = new Size(208, 22);
    rechnungenToolStripMenuItem.Text = "Rechnungen";
    rechnungenToolStripMenuItem.Click += RechnungenToolStripMenuItem_Click;
    //
    // lagerToolStripMenuItem
    //
    lagerToolStripMenuItem.Name = "lagerToolStripMenuItem";
    lagerToolStripMenuItem.Size = new Size(208, 22);
    lagerToolStripMenuItem.Text = "Lager";
    lagerToolStripMenuItem.Click += LagerToolStripMenuItem_Click_1;
    //
    // saveButton
    //
    saveButton.Name = "saveButton";
    saveButton.Size = new Size(208, 22);
    saveButton.Text = "Speichern";
    saveButton.Click += Save_Click;
    //
    // importToolStripMenuItem
    //
    importToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { importDATEVToolStripMenuItem, exportDATEVToolStripMenuItem });
    importToolStripMenuItem.Name = "importToolStripMenuItem";
    importToolStripMenuItem.Size = new Size(208, 22);
    importToolStripMenuItem.Text = "Import/Export";
    importToolStripMenuItem.Click += ImportToolStripMenuItem_Click;
    //
    // importDATEVToolStripMenuItem
    //
    importDATEVToolStripMenuItem.Name = "importDATEVToolStripMenuItem";
    importDATEVToolStripMenuItem.Size = new Size(147, 22);
    importDATEVToolStripMenuItem.Text = "Import DATEV";
    importDATEVToolStripMenuItem.Click += ImportDATEVToolStripMenuItem_Click;
    //
    // exportDATEVToolStripMenuItem
    //
    exportDATEVToolStripMenuItem.Name = "exportDATEVToolStripMenuItem";
    exportDATEVToolStripMenuItem.Size = new Size(147, 22);
    exportDATEVToolStripMenuItem.Text = "Export DATEV";
    exportDATEVToolStripMenuItem.Click += ExportDATEVToolStripMenuItem_Click;
    //
    // zeigeGeloeschteAdressenToolStripMenuItem
    //
    zeigeGeloeschteAdressenToolStripMenuItem.Name = "zeigeGeloeschteAdressenToolStripMenuItem";
    zeigeGeloeschteAdressenToolStripMenuItem.Size = new Size(208, 22);
    zeigeGeloeschteAdressenToolStripMenuItem.Text = "Zeige gelöschte Adressen";
    zeigeGeloeschteAdressenToolStripMenuItem.Click += ZeigeGeloeschteAdressenToolStripMenuItem_Click;
    //
    // beenden
    //
    beenden.Name = "beenden";
    beenden.Size = new Size(208, 22);
    beenden.Text = "Beenden";
    beenden.Click += Beenden_Click;
    //
    // testToolStripMenuItem
    //
    testToolStripMenuItem.Name = "testToolStripMenuItem";
    testToolStripMenuItem.Size = new Size(208, 22);
    testToolStripMenuItem.Text = "Test";
    testToolStripMenuItem.Click += TestToolStripMenuItem_Click;
    //
    // zurueckToolStripMenuItem
    //
    zurueckToolStripMenuItem.Name = "zurueckToolStripMenuItem";
    zurueckToolStripMenuItem.Size = new Size(56, 20);
    zurueckToolStripMenuItem.Text = "Zurück";
    zurueckToolStripMenuItem.Visible = false;
    zurueckToolStripMenuItem.Click += ZurueckToolStripMenuItem_Click;
    //
    // reToolStripMenuItem
    //
    reToolStripMenuItem.Alignment = ToolStripItemAlignment.Right;
    reToolStripMenuItem.Name = "reToolStripMenuItem";
    reToolStripMenuItem.Size = new Size(32, 20);
    reToolStripMenuItem.Text = "Re";
    reToolStripMenuItem.Click += ReToolStripMenuItem_Click;
    //
    // adressenToolStripMenuItem
    //
    adressenToolStripMenuItem.Alignment = ToolStripItemAlignment.Right;
    adressenToolStripMenuItem.Checked = true;
    adressenToolStripMenuItem.CheckState = CheckState.Checked;
    adressenToolStripMenuItem.Enabled = false;
    adressenToolStripMenuItem.Name = "adressenToolStripMenuItem";
    adressenToolStripMenuItem.Size = new Size(38, 20);
    adressenToolStripMenuItem.Text = "Adr";
    //
    // buchhaltungToolStripMenuItem1
    //
    buchhaltungToolStripMenuItem1.Alignment = ToolStripItemAlignment.Right;
    buchhaltungToolStripMenuItem1.Name = "buchhaltungToolStripMenuItem1";
    buchhaltungToolStripMenuItem1.Size = new Size(42, 20);
    buchhaltungToolStripMenuItem1.Text = "Fibu";
    buchhaltungToolStripMenuItem1.Click += BuchhaltungToolStripMenuItem1_Click;
    //
    // ansichtToolStripMenuItem
    //
    ansichtToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { schriftgroesseToolStripMenuItem });
    ansichtToolStripMenuItem.Name = "ansichtToolStripMenuItem";
    ansichtToolStripMenuItem.Size = new Size(59, 20);
    ansichtToolStripMenuItem.Text = "Ansicht";
    //
    // schriftgroesseToolStripMenuItem
    //
    schriftgroesseToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[]
    {
      toolStripMenuItem3, toolStripMenuItem4, toolStripMenuItem5, toolStripMenuItem6, toolStripMenuItem7
    });
    schriftgroesseToolStripMenuItem.Name = "schriftgroesseToolStripMenuItem";
    schriftgroesseToolStripMenuItem.Size = new Size(139, 22);
    schriftgroesseToolStripMenuItem.Text = "Schriftgröße";
    //
    // toolStripMenuItem3
    //
    toolStripMenuItem3.Name = "toolStripMenuItem3";
    toolStripMenuItem3.Size = new Size(101, 22);
    toolStripMenuItem3.Text = "9,75";
    toolStripMenuItem3.Click += SetFontSizeMenuItem_Click;
    //
    // toolStripMenuItem4
    //
    toolStripMenuItem4.Name = "toolStripMenuItem4";
    toolStripMenuItem4.Size = new Size(101, 22);
    toolStripMenuItem4.Text = "11,25";
    toolStripMenuItem4.Click += SetFontSizeMenuItem_Click;
    //
    // toolStripMenuItem5
    //
    toolStripMenuItem5.Name = "toolStripMenuItem5";
    toolStripMenuItem5.Size = new Size(101, 22);
    toolStripMenuItem5.Text = "12";
    toolStripMenuItem5.Click += SetFontSizeMenuItem_Click;
    //
    // toolStripMenuItem6
    //
    toolStripMenuItem6.Name = "toolStripMenuItem6";
    toolStripMenuItem6.Size = new Size(101, 22);
    toolStripMenuItem6.Text = "14";
    toolStripMenuItem6.Click += SetFontSizeMenuItem_Click;
    //
    // toolStripMenuItem7
    //
    toolStripMenuItem7.Name = "toolStripMenuItem7";
    toolStripMenuItem7.Size = new Size(101, 22);
    toolStripMenuItem7.Text = "16";
    toolStripMenuItem7.Click += SetFontSizeMenuItem_Click;
    //
    // toolStripMenuItem1
    //
    toolStripMenuItem1.DropDownItems.AddRange(new ToolStripItem[] { updateToolStripMenuItem, ueberToolStripMenuItem });
    toolStripMenuItem1.Name = "toolStripMenuItem1";
    toolStripMenuItem1.Size = new Size(44, 20);
    toolStripMenuItem1.Text = "Hilfe";
    //
    // updateToolStripMenuItem
    //
    updateToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[]
    {
      pruefenToolStripMenuItem, herunterladenToolStripMenuItem, versionToolStripMenuItem
    });
    updateToolStripMenuItem.Name = "updateToolStripMenuItem";
    updateToolStripMenuItem.Size = new Size(112, 22);
    updateToolStripMenuItem.Text = "Update";
    //
    // pruefenToolStripMenuItem
    //
    pruefenToolStripMenuItem.Name = "pruefenToolStripMenuItem";
    pruefenToolStripMenuItem.Size = new Size(150, 22);
    pruefenToolStripMenuItem.Text = "Prüfen";
    pruefenToolStripMenuItem.Click += PruefenToolStripMenuItem_Click;
    //
    // herunterladenToolStripMenuItem
    //
    herunterladenToolStripMenuItem.Name = "herunterladenToolStripMenuItem";
    herunterladenToolStripMenuItem.Size = new Size(150, 22);
    herunterladenToolStripMenuItem.Text = "Herunterladen";
    herunterladenToolStripMenuItem.Click += HerunterladenToolStripMenuItem_Click;
    //
    // versionToolStripMenuItem
    //
    versionToolStripMenuItem.Enabled = false;
    versionToolStripMenuItem.Name = "versionToolStripMenuItem";
    versionToolStripMenuItem.Size = new Size(150, 22);
    versionToolStripMenuItem.Text = "Version";
    //
    // ueberToolStripMenuItem
    //
    ueberToolStripMenuItem.Name = "ueberToolStripMenuItem";
    ueberToolStripMenuItem.Size = new Size(112, 22);
    ueberToolStripMenuItem.Text = "Über";
    ueberToolStripMenuItem.Click += UeberToolStripMenuItem_Click;
    //
    // merkmalfilterToolStripMenuItem
    //
    merkmalfilterToolStripMenuItem.Name = "merkmalfilterToolStripMenuItem";
    merkmalfilterToolStripMenuItem.Size = new Size(90, 20);
    merkmalfilterToolStripMenuItem.Text = "Merkmalfilter";
    merkmalfilterToolStripMenuItem.Click += MerkmalfilterToolStripMenuItem_Click;
    //
    // erwSucheToolStripMenuItem
    //
    erwSucheToolStripMenuItem.Name = "erwSucheToolStripMenuItem";
    erwSucheToolStripMenuItem.Size = new Size(76, 20);
    erwSucheToolStripMenuItem.Text = "Erw. Suche";
    erwSucheToolStripMenuItem.Click += ErwSucheToolStripMenuItem_Click;
    //
    // textFilter
    //
    textFilter.Anchor = AnchorStyles.Top | AnchorStyles.Right;
    textFilter.Location = new Point(837, 27);
    textFilter.Name = "textFilter";
    textFilter.Size = new Size(100, 20);
    textFilter.TabIndex = 6;
    textFilter.TextChanged += TextFilter_TextChanged;
    textFilter.KeyPress += TextFilter_KeyPress;
    //
    // findHelp
    //
    findHelp.Anchor = AnchorStyles.Top | AnchorStyles.Right;
    findHelp.Location = new Point(943, 27);
    findHelp.Name = "findHelp";
    findHelp.Size = new Size(21, 21);
    findHelp.TabIndex = 7;
    findHelp.Text = "?";
    findHelp.UseVisualStyleBackColor = true;
    findHelp.Click += FindHelp_Click;
    //
    // filterButton
    //
    filterButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
    filterButton.Location = new Point(899, 78);
    filterButton.Margin = new Padding(0);
    filterButton.Name = "filterButton";
    filterButton.Size = new Size(38, 20);
    filterButton.TabIndex = 8;
    filterButton.Text = "Filter";
    filterButton.UseVisualStyleBackColor = true;
    filterButton.Visible = false;
    filterButton.Click += FilterButton_Click;
    //
    // searchCancelButton
    //
    searchCancelButton.Location = new Point(623, 24);
    searchCancelButton.Name = "searchCancelButton";
    searchCancelButton.Size = new Size(103, 23);
    searchCancelButton.TabIndex = 11;
    searchCancelButton.Text = "Suche beenden";
    searchCancelButton.UseVisualStyleBackColor = true;
    searchCancelButton.Visible = false;
    searchCancelButton.Click += SearchCancelButton_Click;
    //
    // suchLabel
    //
    suchLabel.AutoSize = true;
    suchLabel.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
    suchLabel.Location = new Point(535, 25);
    suchLabel.Name = "suchLabel";
    suchLabel.Size = new Size(82, 20);
    suchLabel.TabIndex = 12;
    suchLabel.Text = "suchLabel";
    //
    // gridView
    //
    gridView.AllowUserToAddRows = false;
    gridView.AllowUserToDeleteRows = false;
    gridView.AllowUserToResizeRows = false;
    alternatingCellStyle.ForeColor = Color.Black;
    gridView.AlternatingRowsDefaultCellStyle = alternatingCellStyle;
    gridView.AlternatingRowStyle = true;
    gridView.AlternatingRowStyleColor = Color.LightBlue;
    gridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.ColumnHeader;
    gridView.BackgroundColor = SystemColors.ButtonHighlight;
    gridView.CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal;
    gridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
    defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
    defaultCellStyle.BackColor = SystemColors.Window;
    defaultCellStyle.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
    defaultCellStyle.ForeColor = SystemColors.ControlText;
    defaultCellStyle.SelectionBackColor = Color.Khaki;
    defaultCellStyle.SelectionForeColor = SystemColors.HighlightText;
    defaultCellStyle.WrapMode = DataGridViewTriState.False;
    gridView.DefaultCellStyle = defaultCellStyle;
    gridView.DoubleValueHidingColumns = null;
    gridView.GridColor = SystemColors.ButtonFace;
    gridView.Location = new Point(2, 53);
    gridView.MultiSelect = false;
    gridView.Name = "gridView";
    gridView.ReadOnly = true;
    gridView.RowHeadersVisible = false;
    rowsCellStyle.BackColor = Color.White;
    rowsCellStyle.ForeColor = Color.Black;
    rowsCellStyle.SelectionBackColor = Color.Khaki;
    rowsCellStyle.SelectionForeColor = Color.Black;
    gridView.RowsDefaultCellStyle = rowsCellStyle;
    gridView.RowTemplate.Height = 30;
    gridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
    gridView.Size = new Size(964, 458);
    gridView.TabIndex = 0;
    gridView.VirtualMode = true;
    gridView.CellMouseDoubleClick += GridView_CellMouseDoubleClick;
    gridView.CellValueNeeded += GridView_CellValueNeeded;
    gridView.ColumnHeaderMouseClick += GridView_ColumnHeaderMouseClick;
    gridView.MouseDown += GridView_MouseDown;
    //
    // label1
    //
    label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
    label1.AutoSize = true;
    label1.Location = new Point(790, 31);
    label1.Name = "label1";
    label1.Size = new Size(41, 13);
    label1.TabIndex = 13;
    label1.Text = "Suche:";
    label1.TextAlign = ContentAlignment.MiddleCenter;
    //
    // noResLabel
    //
    noResLabel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
    noResLabel.AutoSize = true;
    noResLabel.BackColor = SystemColors.ButtonHighlight;
    noResLabel.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
    noResLabel.Location = new Point(301, 284);
    noResLabel.Name = "noResLabel";
    noResLabel.Size = new Size(503, 40);
    noResLabel.TabIndex = 14;
    noResLabel.Text = "Kein Ergebniss gefunden. \r\nBitte verwenden Sie die Erweiterte Suche für eine gründlichere Suche.";
    noResLabel.TextAlign = ContentAlignment.MiddleCenter;
    noResLabel.Visible = false;
    //
    // noResButton
    //
    noResButton.Location = new Point(479, 327);
    noResButton.Name = "noResButton";
    noResButton.Size = new Size(118, 23);
    noResButton.TabIndex = 15;
    noResButton.Text = "Erweiterte Suche";
    noResButton.UseVisualStyleBackColor = true;
    noResButton.Visible = false;
    noResButton.Click += NoResButton_Click;
    //
    // AdrView
    //
    AutoScaleDimensions = new SizeF(6F, 13F);
    AutoScaleMode = AutoScaleMode.Font;
    BackColor = SystemColors.ButtonFace;
    ClientSize = new Size(984, 511);
    Controls.Add(noResButton);
    Controls.Add(noResLabel);
    Controls.Add(label1);
    Controls.Add(suchLabel);
    Controls.Add(searchCancelButton);
    Controls.Add(filterButton);
    Controls.Add(findHelp);
    Controls.Add(textFilter);
    Controls.Add(gridView);
    Controls.Add(menuStrip1);
    DoubleBuffered = true;
    FormBorderStyle = FormBorderStyle.FixedSingle;
    HelpButton = true;
    Icon = (Icon)resources.GetObject("$this.Icon");
    KeyPreview = true;
    MainMenuStrip = menuStrip1;
    MinimumSize = new Size(800, 550);
    Name = "AdrView";
    Text = "Adressen";
    FormClosing += AdrView_FormClosing;
    Load += AdrView_Load;
    SizeChanged += AdrView_SizeChanged;
    KeyDown += AdrView_KeyDown;
    menuStrip1.ResumeLayout(false);
    menuStrip1.PerformLayout();
    ((System.ComponentModel.ISupportInitialize)gridView).EndInit();
    ResumeLayout(false);
    PerformLayout();
  }
}
