/*
 * Handles the commands of the main posting grid: repeated edit attempts, detail dialogs, undo, the
 * WDK flag, copying and inserting, deleting, selecting postings, resizing the layout, backup and
 * clearing the entry fields. Changes to postings go through the posting service, or through the
 * undo service as command objects so that they can be undone. Most handlers refresh the grid
 * afterwards, and insert and delete also save in the background. The handlers share form state:
 * the current mode, the row caches, the copied posting and the record of the last edit attempt.
 * Row indices come from GetRowIndexById, so the grid must be refreshed before a posting is looked
 * up by its row.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.IO.Abstractions;
using System.Linq;
using System.Net.Mail;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using AdrDb;
using BaseForms;
using LazyCache;
using LazyCache.Providers;
using ZalnoMex;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using ZalnoMex.Objects;
using CalriRo.Services;
using CalriRo.Commands;
using MigraDocCore.DocumentObjectModel.Shapes;
using MoreLinq;
using NodaTime;
using SimpleInjector;
using SimpleInjector.Lifestyles;
using Utilities;
using Utilities.Enums;
using Utilities.Interfaces;
using Utilities.Results;

#endregion

namespace CalriRo.Main;

public partial class MainView : MyForm, IMessageFilter
{
    /// <summary>
    /// Looks up the column's name by its index and defers to the name-based overload, so both
    /// overloads treat the same columns as amount columns.
    /// </summary>
    private bool IsColumnIndexInSollHaben(int index)
    {
        var name = gridView.Columns[index].Name;
        return IsColumnIndexInSollHaben(name);
    }

    /// <summary>
    /// The amount columns, with the journal's currency columns beside them (clicking those selects the amount).
    /// </summary>
    private static bool IsColumnIndexInSollHaben(string colName) => colName is "soll" or "sollCur" or "haben" or "habenCur";

    /// <summary>
    /// Reports why a cell cannot be edited, but only after repeated attempts on the same cell. The
    /// first attempt records the time with Tries = 1, and the second within 15 seconds raises Tries
    /// to 2. From the third attempt on, each attempt asks CanEdit and shows the reason. The 15
    /// seconds count from the first attempt, because N is not refreshed on later attempts.
    /// </summary>
    private async Task TriedToEdit(int rowIndex, int columnIndex)
    {
        if ((DateTime.Now - _triedToEdit.N).TotalSeconds <= 15 && _triedToEdit.I == rowIndex &&
            _triedToEdit.C == columnIndex)
        {
            if (_triedToEdit.Tries >= 2)
            {
                // The second argument tells CanEdit whether the attempt was on an amount or
                // currency column.
                var canEdit =
                    await _buchungService.CanEdit(await GetBuByRowIndex(rowIndex), IsColumnIndexInSollHaben(columnIndex));
                if (!canEdit.Success)
                    MessageBox.Show($"Buchung kann nicht bearbeitet werden.\nGrund: {canEdit.Error}",
                        "Bearbeiten unmöglich", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                _triedToEdit.Tries++;
            }
        }
        else
        {
            // A different cell, or more than 15 seconds since the first attempt, starts the count
            // again at one attempt.
            _triedToEdit = (DateTime.Now, 1, rowIndex, columnIndex);
        }
    }

    /// <summary>
    /// Moves the caret to the end of the edit box, with nothing selected, unless the current cell
    /// is in the "text" column. The cast assumes the sender is a TextBox.
    /// </summary>
    private void Control_MouseClick(object sender, MouseEventArgs e)
    {
        if (sender is null) return;
        if (gridView.CurrentCell is null) return;
        if (gridView.CurrentCell.OwningColumn.Name == "text") return;
        var control = (TextBox)sender;
        control.SelectionStart = control.Text.Length;
        control.SelectionLength = 0;
    }

    /// <summary>
    /// Opens the extended detail dialog only when exactly one posting is selected.
    /// </summary>
    private async Task OpenErwBuDet()
    {
        if (gridView.SelectedCells.Count <= 0) return;
        var temp = await GetSelectedBu();
        if (temp.Count == 1)
        {
            // The dialog edits a new Bu built from the selected posting. If the dialog is
            // cancelled, nothing needs to be undone.
            var bu = new Bu(temp.First());
            if (_formOpener.ShowModalForm<ErwBuDetailDlg, Bu>(bu) == DialogResult.OK)
            {
                // On OK, the edited posting replaces the original in the service. The grid row of
                // the old id is then swapped for the new one. If the replacement fails, the grid
                // is left unchanged.
                var result = await _buchungService.ReplaceBu(bu.ToArgs(), temp.First());
                if (!result.Success)
                {
                    MessageBox.Show(result.Error, "Fehler beim GGKonto", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                await ReplaceGridViewEntryWith(bu.Id, temp.First().Id);
            }
        }
    }

    private async Task OpenBuDet()
    {
        if (gridView.SelectedCells.Count <= 0) return;
        var list = new List<int>();
        // Collects the row of every selected cell. The details open only when all selected cells
        // lie in one row, for example several cells of the same posting.
        for (var i = 0; i < gridView.SelectedCells.Count; i++) list.Add(gridView.SelectedCells[i].RowIndex);

        list = list.Distinct().ToList();
        if (list.Count == 1)
        {
            var bu = await GetBuByRowIndex(list[0]);
            if (bu is not null)
            {
                _formOpener.ShowModalForm<BuDetails, Bu>(bu);
            }
        }
    }

    private async Task Undo()
    {
        try
        {
            if (_undoRedoService.CanUndo)
            {
                var ret = await _undoRedoService.Undo();
                // The view is refreshed before the row is looked up, so the restored posting's id
                // maps to its current row.
                await UpdateView(false);
                if (ret.Success)
                {
                    // On success the undo service returns the affected posting, which is cast to
                    // Bu. On failure the grid only scrolls to the bottom.
                    gridView.SelectRow(GetRowIndexById(((Bu)ret.Value).Id));
                }
                else
                {
                    gridView.ScrollToBottom();
                }
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
        }
    }

    private async void Wieder_Click(object sender, EventArgs e)
    {
        await AddWdkBu();
    }

    private async Task AddWdkBu()
    {
        var temp = await GetSelectedBu();
        if (temp.Count == 0) return;
        // Sets the flag when at most half of the selection has it, and clears it otherwise. For
        // example, with 1 of 3 flagged, 1 <= 2 sets it on all three. With 2 of 3 flagged, 2 <= 1
        // fails and clears it on all. A tie of 1 of 2 sets it.
        var hasFlag = temp.Count(x => x.HasFlag(BuTypes.WDK)) <= temp.Count - temp.Count(x => x.HasFlag(BuTypes.WDK));
        foreach (var bu in temp)
        {
            // Each posting is saved and its grid row is refreshed one at a time.
            await _buchungService.UpdateBuchung(bu.SetFlag(BuTypes.WDK, hasFlag));
            await UpdateGridViewEntry(bu.Id);
        }
    }

    /// <summary>
    /// The posting "Buchung kopieren" took, for "Buchung einfügen".
    /// </summary>
    private Bu? _kopierteBuchung;

    /// <summary>
    /// "Buchung kopieren": the selected posting is kept for "Buchung einfügen".
    /// </summary>
    private async Task DuplicateBuchung()
    {
        var temp = await GetSelectedBu();
        if (temp.Count != 1) return;
        // Only a reference is kept. Selecting zero or several postings leaves the previous copy in
        // place.
        _kopierteBuchung = temp[0];
    }

    /// <summary>
    /// "Buchung einfügen" (Insert key): the copied posting once more, right after the selected one
    /// (undoable).
    /// </summary>
    private async Task InsertBuchung()
    {
        var temp = await GetSelectedBu();
        // Needs both a copied posting and exactly one selected target.
        if (_kopierteBuchung is null || temp.Count != 1) return;
        var nach = temp[0];
        // The command gets the target's id and current row index, plus AddGridViewEntry and the
        // grid, so the new row can be placed after the target.
        var result = await _undoRedoService.Do(new DuplicateCommand(_buchungService, _buchungCreationService, nach.Id,
            GetRowIndexById(nach.Id), AddGridViewEntry, gridView, _kopierteBuchung));
        if (!result.Success)
        {
            MessageBox.Show(result.Error.EMessage, "Fehler beim Einfügen", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        // The reconciliation sum is updated only after a successful insert. The save then runs on
        // the thread pool.
        await AktualisiereAbstimmsumme();
        await Task.Run(Save);
    }

    /// <summary>
    /// Deletes the selected postings after asking (undoable).
    /// </summary>
    private async Task DelBu()
    {
        var temp = await GetSelectedBu();
        if (temp.Count == 0) return;
        // The prompt names the count when several postings are selected, for example "3 Buchungen
        // löschen?".
        if (MessageBox.Show(temp.Count == 1 ? "Buchung löschen?" : $"{temp.Count} Buchungen löschen?", "Buchung löschen",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            return;
        var result = await _undoRedoService.Do(new DeleteCommand(_buchungService, _buchungCreationService, temp));
        if (!result.Success)
            MessageBox.Show(result.Error.EMessage, "Fehler beim Löschen", MessageBoxButtons.OK, MessageBoxIcon.Error);
        // The view refresh and the save run whether or not the delete succeeded.
        await UpdateView();
        await Task.Run(Save);
    }

    private void SelectBuchung(Guid buId, string columnName = "")
    {
        var rowIndex = GetRowIndexById(buId);
       
            // Without a column name, or with a name the grid lacks, the whole row is selected.
            // Otherwise only that cell gets focus.
            if (string.IsNullOrEmpty(columnName) || !gridView.Columns.Contains(columnName))
            {
                gridView.SelectRow(rowIndex);
            }
            else if (!string.IsNullOrEmpty(columnName) && gridView.Columns[columnName] != null)
            {
                gridView.FocusCell(columnName, rowIndex);
            }
        
        // Scrolls so that the posting shows four rows below the top of the grid. For example, row
        // 10 makes row 6 the first one shown.
        gridView.SetFirstDisplayedScrollingRowIndex(rowIndex - 4);
    }

    private void EnableMouse()
    {
        // Unregisters the form as a message filter, so its PreFilterMessage no longer sees
        // application messages.
        Application.RemoveMessageFilter(this);
    }

    private void DisableMouse()
    {
        // Registers the form as an application message filter. Its PreFilterMessage then sees
        // messages before they are dispatched, until EnableMouse removes it.
        Application.AddMessageFilter(this);
    }

    private void ViewResized()
    {
        SetGridStyle();
        using var screenGraphics = Graphics.FromHwnd(IntPtr.Zero);
        // Scale factor relative to 96 dpi. For example, at 144 dpi it is 1.5.
        double dpiX = screenGraphics.DpiX / 96.0f;
        if (_mode != Mode.SumList)
        {
            var rowHeight = gridView.RowCount > 0 ? gridView.Rows[0].Height : gridView.RowTemplate.Height;
            gridView.Visible = true;
            gridView.Left = 10;
            gridView.Width = Width - 35;

            // The bottom controls are stacked upward from the window's lower edge: reconciliation
            // box, discount field, amount field, then the amount label above them.
            abstimmTextbox.Top = (int)(Height - abstimmTextbox.Height * dpiX - 50);
            eingSkonto.Top = abstimmTextbox.Top - eingSkonto.Height - 20;
            eingUms.Top = eingSkonto.Top - eingUms.Height - 3;
            umsatzLabel.Top = eingUms.Top - umsatzLabel.Height - 3;
            var headerHeight = gridView.ColumnHeadersHeight;
            var gridHeight = umsatzLabel.Top - gridView.Top - headerHeight - 5;
            if (gridHeight < 0) gridHeight = 0;
            // Integer division snaps the grid to whole rows. For example, 500 px of space with 22
            // px rows gives 22 rows, so the grid is 484 px plus the header.
            var t = gridHeight / rowHeight;
            gridView.Height = rowHeight * t + headerHeight;

            if (_mode == Mode.Journal)
            {
                abrDatLabel.Left = gridView.Right - abrDatLabel.Width - 2;
                abrNrLabel.Left = abrDatLabel.Left - abrNrLabel.Width - 5;
                buList.Width = 100;
            }
            else
            {
                abrDatLabel.Left = gridView.Right - abrDatLabel.Width - 50;
                abrNrLabel.Left = abrDatLabel.Left - abrNrLabel.Width - 5;
                buList.Width = 230;
            }

            var w = Width;
            // Entry field widths are fractions of the window width. For a 1000 px window, the
            // amount field is 200 px, the counter-account field 110 px, and the document, date and
            // account fields 90 px each.
            eingUms.Width = (int)(w * 0.2);
            eingGgk.Width = (int)(w * 0.11);
            eingBlg.Width = (int)(w * 0.09);
            eingDat.Width = (int)(w * 0.09);
            eingKto.Width = (int)(w * 0.09);

            skontoBtn.MinimumSize = new Size(20, 20);
            curButton.MinimumSize = new Size(20, 20);
            ktopl.MinimumSize = new Size(20, 20);
            ktopl2.MinimumSize = new Size(20, 20);

            datUp.MinimumSize = new Size(10, 10);
            datDown.MinimumSize = new Size(10, 10);

            abstimmSetzenButton.MinimumSize = new Size(20, 20);

            skontoBtn.Height = eingUms.Height + 2;
            curButton.Height = skontoBtn.Height;
            ktopl.Height = skontoBtn.Height;
            ktopl2.Height = skontoBtn.Height;

            datUp.Height = eingUms.Height / 2 + 1;
            datUp.Width = datUp.Height;
            datDown.Height = eingUms.Height / 2 + 1;
            datDown.Width = datDown.Height;

            buList.Top = buttons.Bottom + 2;
            gridView.Top = buList.Bottom + 2;
            ktoLeftButton.Top = buList.Top;
            ktoRightButton.Top = buList.Top;
            ktoViewModeComboBox.Top = buList.Top;

            ggkLabel.Top = umsatzLabel.Top;
            blglabel.Top = umsatzLabel.Top;
            datLabel.Top = umsatzLabel.Top;
            ktoLabel.Top = umsatzLabel.Top;
            textLabel.Top = umsatzLabel.Top;


            // The entry row is chained left to right: amount, discount and currency buttons,
            // counter-account, account plan button, document, date with up/down buttons, account,
            // second plan button, then text. Each control's Left depends on the one before it, so
            // this order must be kept.
            eingUms.Left = gridView.Left + 10;
            skontoBtn.Left = eingUms.Right;
            skontoBtn.Top = eingUms.Top - 1;
            curButton.Left = skontoBtn.Right;
            curButton.Top = skontoBtn.Top;
            eingGgk.Left = skontoBtn.Right + (int)(eingGgk.Width * 0.35);
            eingGgk.Top = eingUms.Top;

            ktoTextLabel.Left = eingGgk.Left + 10;
            ktoTextLabel.Top = eingGgk.Bottom + 10;

            ktopl.Left = eingGgk.Right;
            ktopl.Top = eingUms.Top - 1;

            eingBlg.Left = ktopl.Right + 5;
            eingBlg.Top = eingUms.Top;

            eingDat.Left = eingBlg.Right + 5;
            eingDat.Top = eingUms.Top;
            datUp.Left = eingDat.Right;
            datUp.Top = eingUms.Top - 1;
            datDown.Left = eingDat.Right;
            datDown.Top = eingUms.Bottom - datDown.Height + 1;
            eingKto.Left = datDown.Right + 5;
            eingKto.Top = eingUms.Top;
            ktopl2.Left = eingKto.Right;
            ktopl2.Top = eingUms.Top - 1;
            eingText.Left = ktopl2.Right + 5;
            eingText.Top = eingUms.Top;
            // The text field takes the remaining width, up to 25 px from the window's right edge.
            eingText.Width = w - eingText.Left - 25;

            eingSkonto.Left = eingUms.Left;
            abstimmTextbox.Left = eingUms.Left;
            abstimmSetzenButton.Top = abstimmTextbox.Top - 1;
            abstimmSetzenButton.Left = abstimmTextbox.Right + 2;
            abstimmSetzenButton.Height = abstimmTextbox.Height + 2;

            abstimmMinusLabel.Top = abstimmTextbox.Top;
            abstimmMinusLabel.Left = abstimmSetzenButton.Right + 5;
            abstimmVerbuchtTextBox.Top = abstimmTextbox.Top;
            abstimmVerbuchtTextBox.Left = abstimmMinusLabel.Right + 5;
            abstimmGleichLabel.Top = abstimmTextbox.Top;
            abstimmGleichLabel.Left = abstimmVerbuchtTextBox.Right + 5;
            abstimmResultatTextBox.Top = abstimmTextbox.Top;
            abstimmResultatTextBox.Left = abstimmGleichLabel.Right + 5;

            // The booked amount, the equals sign and the result of the reconciliation are shown
            // only in manual reconciliation mode.
            if (_abstimmService.IsManuell())
            {
                abstimmMinusLabel.Visible = true;
                abstimmVerbuchtTextBox.Visible = true;
                abstimmGleichLabel.Visible = true;
                abstimmResultatTextBox.Visible = true;
            }
            else
            {
                abstimmMinusLabel.Visible = false;
                abstimmVerbuchtTextBox.Visible = false;
                abstimmGleichLabel.Visible = false;
                abstimmResultatTextBox.Visible = false;
            }

            // Each column label is right-aligned over its entry field. The text label is
            // left-aligned instead.
            ktoLabel.Left = eingKto.Right - ktoLabel.Width - 2;
            datLabel.Left = eingDat.Right - datLabel.Width - 2;
            textLabel.Left = eingText.Left + 3;
            blglabel.Left = eingBlg.Right - blglabel.Width - 2;
            ggkLabel.Left = eingGgk.Right - ggkLabel.Width - 2;
            umsatzLabel.Left = eingUms.Right - umsatzLabel.Width - 2;

            eingKst.Top = eingSkonto.Top;
            eingKst.Left = eingText.Right - eingKst.Width;
            ustTextLabel.Left = Right - ustTextLabel.Width - 15;
            ustTextLabel.Top = eingKst.Bottom + 10;

            ktoLeftButton.Left = buList.Right + 2;
            ktoRightButton.Left = ktoLeftButton.Right + 2;
            ktoViewModeComboBox.Left = ktoRightButton.Right + 5;
            ktoViewModeComboBox.Width = 100;

            filterTextbox.Top = buList.Top;
            filterTextbox.Left = abrNrLabel.Left - filterTextbox.Width - 15;
            searchLabel.Top = filterTextbox.Top + 2;
            searchLabel.Left = filterTextbox.Left - searchLabel.Width - 5;
            abrDatLabel.Top = searchLabel.Top;
            abrNrLabel.Top = searchLabel.Top;
        }
        else if (_mode == Mode.SumList && gridView.ColumnCount > 0)
        {
            gridView.Left = 10;
            gridView.Width = Width - 35;
            filterTextbox.Left = gridView.Right - filterTextbox.Width;
            searchLabel.Left = filterTextbox.Left - searchLabel.Width - 5;

            // Rounds the grid height to the nearest multiple of 30. For example, 500 px leaves a
            // remainder of 20 and is raised to 510, while 490 leaves 10 and is lowered to 480.
            var gridHeight = Height - 140 - gridView.ColumnHeadersHeight;
            if (gridHeight < 0) gridHeight = 0;
            var t1 = gridHeight % 30;
            if (t1 < 15)
                gridView.Height = gridHeight - t1;
            else
                gridView.Height = gridHeight + 30 - t1;
        }
    }

    private async Task Backup()
    {
        // Nothing is backed up while saving is suppressed.
        if (_preventSave) return;
        try
        {
            var fst = await _stammdatenService.GetFst();
            // The CSV backup runs first. If it fails, the data service's own backup is skipped.
            var ret = await BackupCsv(fst, _mandPathService);
            if (!ret.Success)
            {
                MessageBox.Show(ret.Error, "Backup fehlgeschlagen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            await _fibuDataService.Backup();
        }
        catch (Exception ex)
        {
            MessageBox.Show("Backup fehlgeschlagen.\n\n" + ex.Message, "Backup fehlgeschlagen", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private async Task<Result> BackupCsv(Fst fst, IMandantPathService pathService)
    {
        // Builds the CSV lines through the export service, then writes them to the backup file for
        // the selected number, the financial year and the "csv" extension.
        var result = await _exportRenvatecService.ExportCsv();

        if (!result.Success) return Result.Fail(result.Error);
        var selectedNr = fst.SelectedNr;
        var file = pathService.GetBackupFile(selectedNr,
            fst.Wj, "csv");



        try
        {
            await file.WriteAllLinesAsync(result.Value, Encoding.UTF8);
        }
        catch (IOException)
        {
            // Only IOException is turned into a failed result here. Other exceptions reach the
            // catch in Backup.
            return Result.Fail(
                "Exportieren Fehlgeschlagen. Vermutlich ist der angegebene Speicherort in Verwendung.");
        }

        // Keeps the five newest .csv backups of the backup folder by the date taken from each file
        // name and deletes the rest. With eight backups, the three oldest are removed. Fewer than
        // six deletes nothing.
        file.Directory.GetFiles("*")
            .Where(x => x.Extension == ".csv")
            .Select(x => (x, Utilities.Help
                .DissassembleBackupFileName(x)))
            .OrderByDescending(x => x.Item2)
            .ToList()
            .Skip(5).ForEach(x => x.x.Delete());
        return Result.Ok();
    }

    private async Task Clear()
    {
        // Resets the entry fields for the next posting.
        eingUms.Text = "0,00";
        

        eingBlg.Text = "";
        eingGgk.Text = "";
        eingKto.Text = "";
        eingText.Text = "";
        if (gridView.RowCount > 0)
        {
            // The date carries over from the posting in the last grid row. If no posting is found
            // for that row, MinDate is used.
            var bu = await GetBuByRowIndex(gridView.RowCount - 1);

            eingDat.Date = bu?.Date ?? Konstanten.MinDate;

        }
        else
        { 
            // With an empty grid, the date comes from GetAktAbrVon of the master data.
            eingDat.Date = (await _stammdatenService.GetFst()).GetAktAbrVon();

        }
        
        eingKst.Text = "";
        // Also clears the split number, the discount and the hidden per-posting values (open-item
        // amount, due and invoice dates, VAT id, second document, VAT key, cost-centre text), so
        // none of them carry into the next posting.
        _splittingNumber = 0;

        AdjustSkonto(false);
        _oposBetrag = decimal.Zero;
        _faelligkeit = Konstanten.MinDate;
        _rechDatum = Konstanten.MinDate;
        _ustId = "";
        _beleg2 = "";
        _ustKz = 0;
        _kstv = "";
        ktoTextLabel.Text = "";
    }

    

    private int GetSollHabenInd(int row)
    {
        // Picks an index from the row cache of the current mode. In the journal it is 2 when the
        // foreign amount is negative, otherwise 0. In the account view it is 7 when Soll is empty,
        // otherwise 6. For a row missing from the cache, the journal yields 0 and the account view
        // yields 7. Every other mode yields 0.
        return _mode switch
        {
            Mode.Journal =>
                (_journalRowCache.ElementAtOrDefault(row)?.Betrag.InForeign ?? Decimal.Zero) < 0
                    ? 2
                    : 0,
            Mode.Konto =>
                string.IsNullOrEmpty(_kontoRowCache.ElementAtOrDefault(row)
                    ?.Soll)
                    ? 7
                    : 6,
            _ => 0
        };
    }



    private int FocusCellById(Guid id, int column)
    {
        // Modes ordered at or after Mode.Ggk focus nothing and return 0. Otherwise the cell is
        // focused and its row index returned.
        if (_mode >= Mode.Ggk) return 0;
        var rowIndex = GetRowIndexById(id);
        gridView.FocusCell(column, rowIndex);
        return rowIndex;
    }
}
