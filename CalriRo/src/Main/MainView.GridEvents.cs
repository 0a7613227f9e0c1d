/*
 * Handles the grid's events, turning clicks and keystrokes into edits that are written back
 * through the Bu and account services. Typing, a second click on a selected cell, or Back/Delete
 * start an edit, and CellBeginEdit locks the mouse until the edit ends. Enter, Back/Delete and the
 * +/- sign flip set _updateRow, and CellValuePushed acts on a committed value only while that flag
 * is set. It then runs EditBu, GetOrCreateKonto for both accounts and ReplaceBu, redraws the row,
 * moves the focus and saves. Shared fields carry state between the handlers: _cellSelected for the
 * two-click edit, _editingStartValue for the first typed key, the after-edit row and column
 * offsets, _lostFocus for the header click and _gridViewContextMenuVisible.
 */
using System.Data;
using System.Runtime.Versioning;
using BaseForms;
using BaseForms.Services;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using ZalnoMex.Objects;
using MoreLinq;
using NodaTime;
using Serilog;
using SimpleInjector;
using Utilities.Enums;
using Utilities.Extension;
using Utilities.Results;
using Utilities.Services;
using IContainer = SimpleInjector.Container;
using Token = BaseForms.ParsedSearchString.EvalToken;
using static Utilities.Extension.DecimalExtensions;
using static BaseForms.SetKtoTextDlg;
using static BaseForms.RtbLogProvider;

namespace CalriRo.Main
{
    public partial class MainView : MyForm, IMessageFilter
    {
        /// <summary>
        /// Raised when a cell value is committed into the grid, either from an edit or from setting
        /// a cell's Value in code.
        /// </summary>
        private async void GridView_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            try
            {
                // Commits made while the flag is unset are dropped here, such as the EndEdit calls
                // from GridView_Leave or a mouse-down below the rows.
                if (!_updateRow)
                    return;
                // State is reset before anything that can return, so every exit below leaves the
                // mouse enabled, the flag cleared and the next click only selecting.
                EnableMouse();
                _editingStartValue = "";
                _updateRow = false;
                _cellSelected = (false, -1, -1);
                int colIndex = e.ColumnIndex;
                int rowIndex = e.RowIndex;
                // A null value becomes "", so clearing a cell reaches EditBu as an empty string.
                string value = e.Value?.ToString() ?? "";
                string colName = gridView.Columns[colIndex].Name;
                // The check follows the reset, so an out-of-range row still clears the pending
                // edit state.
                if (rowIndex < 0 || rowIndex >= gridView.RowCount)
                    return;

                if (_mode == Mode.Journal) // Kein readonly inkompatible Datumsdarstellung
                {
                    // The pushed text is compared with the row's cached display string, and an
                    // unchanged cell ends here without an edit.
                    if (_journalRowCache?.ElementAtOrDefault(rowIndex)?.GetValueByColumnName(colName) == value)
                        return;
                }

                // A row without a Bu gets no edit; the focus simply returns to the cell.
                Bu alt = await GetBuByRowIndex(rowIndex);
                if (alt is not null)
                {
                    // EditBu turns the text for this column into a full BuArgs or returns an error
                    // naming the field to focus.
                    ResultWithFocus<BuArgs> editResult =
                        await _buchungService.EditBu(alt, value, colName);
                    if (!editResult.Success)
                    {
                        MessageBox.Show(editResult.Error.EMessage, "Fehler beim Bearbeiten",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // The row is reloaded for alt.Id, so the rejected text does not stay
                        // visible in the cell.
                        await UpdateGridViewEntry(alt.Id);
                        if (editResult.ToFocus != InputFields.None)
                            gridView.FocusCell(editResult.ToFocus, rowIndex);
                        else gridView.FocusCell(colIndex, rowIndex);
                        // The row offset is reset to its default of one row down, in case the +/-
                        // path had set it to zero.
                        _rowModifierAfterEdit = 1;
                        return;
                    }
                    BuArgs args = editResult.Value;

                    // The scroll position is saved before the row is replaced and restored
                    // afterwards, so the view does not jump.
                    int show = gridView.FirstDisplayedScrollingRowIndex;

                    // Neue/Alte Kontos überpruefen und ggf hinzufuegen
                    Result<Kto> kontoResult = await _kontenService.GetOrCreateKonto(
                        args.Konto, AddKtoFunc(_formOpener));
                    // Both the account and the counter-account (with its explicit Stk) are passed
                    // to GetOrCreateKonto before ReplaceBu. AddKtoFunc(_formOpener) is handed over
                    // for the case where an account has to be created.
                    if (!kontoResult.Success)
                    {
                        MessageBox.Show(kontoResult.Error, "Fehler beim Bearbeiten",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    kontoResult = await _kontenService.GetOrCreateKonto(
                        args.GgKonto.WithExplicitStk, AddKtoFunc(_formOpener));
                    if (!kontoResult.Success)
                    {
                        MessageBox.Show(kontoResult.Error, "Fehler beim Bearbeiten",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    // Ersetze die Zeile (auch in der Datenbank)
                    Result<Bu> ersetzeResult = await _buchungService.ReplaceBu(args, alt);
                    // ReplaceBu returns the new Bu. The grid row is then switched from alt.Id to
                    // the returned Id.
                    if (!ersetzeResult.Success)
                    {
                        MessageBox.Show(ersetzeResult.Error, "Fehler beim Bearbeiten",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    // Datums-Spalte muss aufgefrischt werden (Farbe)
                    if (colName == "datum" || colName == "konto")
                        gridView.InvalidateColumn(e.ColumnIndex);

                    // Zeile ersetzen
                    await ReplaceGridViewEntryWith(ersetzeResult.Value.Id, alt.Id);
                    // Restores the scroll position saved before the replacement.
                    gridView.SetFirstDisplayedScrollingRowIndex(show);
                    // In Konto mode the focus moves down only when the next row has an "nr" value.
                    // Other modes always move.
                    bool Geht = _mode != Mode.Konto || !string.IsNullOrEmpty(gridView.GetCellValue("nr", rowIndex + 1));

                    // Columns 1 and 3 are never focused after an edit. For example, an offset of 1
                    // from column 0 gives 1, which becomes 2; from column 2 it gives 3, which
                    // becomes 4. This matches the Right/Left key skipping in GridView_KeyDown.
                    colIndex += _columnModifierAfterEdit;
                    if (colIndex == 1)
                        colIndex = 2;
                    if (colIndex == 3)
                        colIndex = 4;

                    // With the default offset of 1 the focus goes to the next row. The +/- path
                    // sets the offset to 0, so the focus stays on the flipped row.
                    gridView.FocusCell(colIndex, Geht ? rowIndex + _rowModifierAfterEdit : rowIndex);

                    // Both offsets go back to their defaults, so only the edit that set them is
                    // affected.
                    _columnModifierAfterEdit = 0;
                    _rowModifierAfterEdit = 1;

                    // The balancing sum is recalculated, and only then is Save run on the thread
                    // pool. Save is awaited, so its exceptions land in the catch below.
                    await AktualisiereAbstimmsumme(null);
                    await Task.Run(Save);
                }
                else
                {
                    gridView.FocusCell(colIndex, rowIndex);
                }
            }
            catch (Exception ex)
            {
                // On any failure the error is logged and shown, and the row is reloaded from its
                // id so the grid matches the stored Bu.
                _logger.Error(ex, "");
                MessageBox.Show("Bei der Eingabe ist ein Fehler aufgetreten\n\n" + ex.Message, "Fehler",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                await UpdateGridViewEntry(GetIdByRowIndex(e.RowIndex));
            }
        }

        /// <summary>
        /// Pairs with DisableMouse in GridView_CellBeginEdit, so the mouse is freed whenever an
        /// edit ends normally.
        /// </summary>
        private void GridView_CellEndEdit(object sender, DataGridViewCellEventArgs e) => EnableMouse();

        /// <summary>
        /// Sorts the data by the clicked column's Name, not its header text.
        /// </summary>
        private async void GridView_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            string colName = gridView.Columns[e.ColumnIndex].Name;
            await SortDataGrid(colName);
        }

        /// <summary>
        /// Editing needs two clicks on the same cell. A click on any other cell only records it in
        /// _cellSelected. For example, clicking (3,5) records it, a second click on (3,5) starts
        /// the edit, and clicking (4,5) instead records the new cell.
        /// </summary>
        private async void GridView_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Clicks on the header row (index -1) are ignored.
            if (e.RowIndex < 0)
                return;

            (bool state, int row, int col) = _cellSelected;
            if (!state || row != e.RowIndex || col != e.ColumnIndex)
            {
                _cellSelected = (true, e.RowIndex, e.ColumnIndex);
                return;
            }

            // A read-only cell calls TriedToEdit and keeps _cellSelected set, so every further
            // click on it calls TriedToEdit again.
            if (gridView[e.ColumnIndex, e.RowIndex].ReadOnly)
                await TriedToEdit(e.RowIndex, e.ColumnIndex);
            else
            {
                // BeginEdit(true) selects the cell's whole text. The record is cleared so the next
                // click starts over.
                gridView.BeginEdit(true);
                _cellSelected = (false, -1, -1);
            }
        }

        /// <summary>
        /// Typing on a selected cell starts an edit that begins with the typed key. The handler
        /// also flips the sign on '+' or '-' and adds a recurring Bu on 'w'.
        /// </summary>
        private async void GridView_KeyPress(object sender, KeyPressEventArgs e)
        {
            char key = e.KeyChar;
            // Only acts outside edit mode with one or two selected cells.
            if (gridView.CurrentCell == null || gridView.IsCurrentCellInEditMode ||
                gridView.SelectedCells.Count == 0 || gridView.SelectedCells.Count > 2)
                return;

            string colName = gridView.CurrentCell.OwningColumn.Name;
            // Two selected cells are accepted only in the amount columns, where an amount cell can
            // be selected together with its currency cell.
            if (gridView.SelectedCells.Count == 2 &&
                colName is not ("soll" or "haben"))
                return;

            // TriedToEdit is called, but the handler goes on. The edit block below checks ReadOnly
            // again, while the 'w' shortcut does not.
            if (gridView.CurrentCell.ReadOnly)
                await TriedToEdit(gridView.CurrentCell.RowIndex, gridView.CurrentCell.ColumnIndex);

            // Either key flips the sign by moving the amount to the other column. A positive
            // Betrag is written into "haben" and a negative one into "soll" as its absolute value.
            if ((key == '+' || key == '-') &&
                IsColumnIndexInSollHaben(gridView.CurrentCell.ColumnIndex) &&
                !gridView.CurrentCell.ReadOnly)
            {
                int currentRowInd = gridView.CurrentCell.RowIndex;
                Bu bu = await GetBuByRowIndex(currentRowInd);

                if (bu is not null)
                {
                    // A zero offset keeps the focus on this row after CellValuePushed runs.
                    _rowModifierAfterEdit = 0;
                    if (bu.Betrag.IsPositive)
                    {
                        // The first column is cleared while _updateRow is still false, so that
                        // push is dropped. The flag is set only before the second write, which
                        // alone goes through EditBu.
                        gridView["soll", currentRowInd].Value = "";
                        _updateRow = true;
                        gridView["haben", currentRowInd].Value = bu.Betrag.InForeign.Geld();
                    }
                    else
                    {
                        gridView["haben", currentRowInd].Value = "";
                        _updateRow = true;
                        gridView["soll", currentRowInd].Value = bu.Betrag.Abs().InForeign.Geld();
                    }
                }
            }

            // 'w' in the five numeric columns adds a recurring Bu and is consumed, whatever the
            // cell's read-only state. Those columns only accept digits, so 'w' is never typed into
            // them; "beleg" and "text" still take it as input.
            if (key == 'w' && new[] { "ggkto", "datum", "konto", "soll", "haben" }.Contains(colName))
            {
                await AddWdkBu();
                e.Handled = true;
                return;
            }

            // Edit
            bool readOnly = gridView.CurrentCell.ReadOnly;
            // Only modes ordered before Mode.SumList in the enum allow editing.
            if (_mode < Mode.SumList && !readOnly && char.IsLetterOrDigit(key))
            {
                bool answer = false;
                string newValue = "";

                switch (colName)
                {
                    case "ggkto":
                    case "datum":
                    case "konto":
                    case "soll":
                    case "haben":
                        // Numeric columns start only from a digit. In "soll" and "haben" the digit
                        // is read as cents, so '5' starts the cell at 5/100 = 0.05, which
                        // TextBox_TextChanged then extends.
                        if (char.IsDigit(key))
                        {
                            answer = true;
                            newValue = colName is "soll" or "haben"
                                ? (key.ToDecimal() / 100).Geld0(false)
                                : key.ToString();
                        }
                        break;
                    case "beleg":
                    case "text":
                        if (char.IsLetterOrDigit(key))
                        {
                            // "beleg" starts from the key in upper case. "text" appends the key to
                            // the cell's current value, so typing continues the existing text.
                            if (colName == "beleg")
                                key = char.ToUpper(key);
                            answer = true;
                            newValue = colName == "text"
                                ? (string)gridView.CurrentCell.Value + key
                                : key.ToString();
                        }
                        break;
                }

                if (answer)
                {
                    // The start value is stored for GridView_EditingControlShowing, which writes
                    // it into the control. BeginEdit(false) does not select the text.
                    gridView.CurrentCell.Style.ForeColor = System.Drawing.Color.Black;
                    _editingStartValue = newValue;
                    gridView.BeginEdit(false);
                    // Mono's editing control selects all its text as it takes the focus; the caret
                    // goes after the start value, where BeginEdit(false) leaves it on Windows
                    if (gridView.EditingControl is TextBox box)
                        box.Select(box.TextLength, 0);
                    // Marks the key as handled, so the grid does not process it again.
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Prepares each editing control as it appears: it writes in the start value and attaches
        /// the key, mouse and text handlers.
        /// </summary>
        private void GridView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // In the journal the currency cell next to "soll" or "haben" is deselected, leaving
            // only the edited amount cell selected.
            if (gridView.CurrentCell != null && _mode == Mode.Journal)
            {
                string colName = gridView.CurrentCell.OwningColumn.Name;
                if (IsColumnIndexInSollHaben(colName))
                {
                    if (colName == "soll")
                        gridView["sollCur", gridView.CurrentCell.RowIndex].Selected = false;
                    else gridView["habenCur", gridView.CurrentCell.RowIndex].Selected = false;
                }
            }

            if (!string.IsNullOrEmpty(_editingStartValue))
                e.Control.Text = _editingStartValue;
            // The start value is used once. Later edits opened by a click or F2 keep the cell's
            // own text.
            _editingStartValue = "";

            // Each handler is removed before being added, so a control shown more than once still
            // has exactly one subscription of each.
            e.Control.PreviewKeyDown -= Control_KeyDown;
            e.Control.PreviewKeyDown += Control_KeyDown;
            e.Control.KeyPress -= Control_KeyPress;
            e.Control.KeyPress += Control_KeyPress;
            e.Control.MouseClick -= Control_MouseClick;
            e.Control.MouseClick += Control_MouseClick;

            if (gridView.CurrentCell is null)
                return;

            // Amount columns get the till-style entry of TextBox_TextChanged. The "datum" column
            // gets DatTextBox_TextChanged.
            if (IsColumnIndexInSollHaben(gridView.CurrentCell.ColumnIndex))
            {
                e.Control.TextChanged -= TextBox_TextChanged;
                e.Control.TextChanged += TextBox_TextChanged;
            }
            else if (gridView.CurrentCell.OwningColumn.Name == "datum")
            {
                e.Control.TextChanged -= DatTextBox_TextChanged;
                e.Control.TextChanged += DatTextBox_TextChanged;
            }
        }

        /// <summary>
        /// Three switches run one after another: command keys and journal column navigation on
        /// KeyCode, delete and Enter handling on KeyCode, then Ctrl combinations on KeyData.
        /// </summary>
        private async void GridView_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Insert:
                    await InsertBuchung();
                    break;
                case Keys.F9:
                    gridView.ClearSelection();
                    break;
                case Keys.F8:
                    await OpenErwBuDet();
                    break;
                case Keys.F12:
                    await OpenBuDet();
                    break;
                // In the journal, Right from column 0 goes to 2 and from 2 to 4, and Left does the
                // reverse. Columns 1 and 3 are skipped, as after an edit.
                case Keys.Right when gridView.CurrentCell is not null && _mode == Mode.Journal:
                    if (gridView.CurrentCell.ColumnIndex == 0)
                    {
                        gridView.FocusCell(2, gridView.CurrentCell.RowIndex);
                        e.Handled = true;
                    }
                    else if (gridView.CurrentCell.ColumnIndex == 2)
                    {
                        gridView.FocusCell(4, gridView.CurrentCell.RowIndex);
                        e.Handled = true;
                    }
                    break;
                case Keys.Left when gridView.CurrentCell is not null && _mode == Mode.Journal:
                    if (gridView.CurrentCell.ColumnIndex == 2)
                    {
                        gridView.FocusCell(0, gridView.CurrentCell.RowIndex);
                        e.Handled = true;
                    }
                    else if (gridView.CurrentCell.ColumnIndex == 4)
                    {
                        gridView.FocusCell(2, gridView.CurrentCell.RowIndex);
                        e.Handled = true;
                    }
                    break;
            }

            switch (e.KeyCode)
            {
                // Delete Cell Value
                case Keys.Back or Keys.Delete
                    when gridView.SelectedCells.Count == 1 && _mode == Mode.Journal:
                    e.Handled = true;
                    // Select and enter Editing Mode
                    gridView.SetCurrentCell(gridView.SelectedCells[0].ColumnIndex,
                        gridView.SelectedCells[0].RowIndex);
                    // Setting Value to "" pushes with _updateRow still false, so it is dropped.
                    // The flag is set only after BeginEdit, so the value committed when this edit
                    // ends is processed.
                    gridView.ClearSelection();
                    if (gridView.CurrentCell != null)
                        gridView.CurrentCell.Value = "";
                    gridView.BeginEdit(true);
                    _updateRow = true;
                    if (gridView.CurrentCell == null)
                        break;
                    gridView.InvalidateRow(gridView.CurrentCell.RowIndex);
                    break;
                // Mark/Jump to ggKonto|Konto (only allow during bu-editing)
                case Keys.Enter:
                    // In Konto mode, Enter moves the selection down without editing. If the
                    // current row has no Bu (empty id) and is not the last row, it jumps two rows.
                    // For example, with 10 rows, row 7 goes to 9, and row 8 stays on 8 because 8 +
                    // 2 = 10 runs past the end. Otherwise it moves one row down if that row
                    // exists.
                    if (_mode == Mode.Konto && gridView.SelectedCells.Count == 1)
                    {
                        if (gridView.SelectedCells[0].RowIndex < gridView.Rows.Count - 1 &&
                            GetIdByRowIndex(gridView.SelectedCells[0].RowIndex) == Guid.Empty)
                        {
                            if (gridView.SelectedCells[0].RowIndex + 2 >= gridView.RowCount)
                                gridView.FocusCell(gridView.SelectedCells[0].ColumnIndex,
                                    gridView.SelectedCells[0].RowIndex);
                            else
                                gridView.FocusCell(gridView.SelectedCells[0].ColumnIndex,
                                    gridView.SelectedCells[0].RowIndex + 2);
                        }
                        else if (gridView.SelectedCells[0].RowIndex + 1 < gridView.RowCount)
                            gridView.FocusCell(gridView.SelectedCells[0].ColumnIndex,
                                gridView.SelectedCells[0].RowIndex + 1);
                        e.Handled = true;
                    }
                    break;
            }

            switch (e.KeyData)
            {
                // Ctrl+C is marked handled, so the grid's own copy does not run.
                case Keys.Control | Keys.C:
                    e.Handled = true;
                    break;
                // Delete row
                case Keys.Control | Keys.L:
                    e.Handled = true;
                    // Ctrl+L deletes through DelBu, the same path as the context menu's delete
                    // item.
                    await DelBu();
                    break;
            }
        }

        /// <summary>
        /// A right-click builds a new context menu each time. In SumList mode, and for other
        /// buttons, the click only moves the current cell while a menu is open.
        /// </summary>
        private async void GridView_MouseClick(object sender, MouseEventArgs e)
        {
            int clickIndex = gridView.HitTest(e.X, e.Y).RowIndex;
            int columnIndex = gridView.HitTest(e.X, e.Y).ColumnIndex;

            if (_mode != Mode.SumList && e.Button == MouseButtons.Right)
            {
                if (clickIndex == -1 || columnIndex == -1)
                    return;

                // Populate the context menu
                var items = new List<ToolStripItem>();

                // Delete, and in the journal also copy and paste, are offered only when CanEdit
                // succeeds for the Bu on the clicked row.
                if ((await _buchungService.CanEdit(await GetBuByRowIndex(clickIndex), true)).Success)
                {
                    var delMenuItem = new ToolStripButton("Buchung löschen");
                    delMenuItem.Click += Del_Click;
                    items.Add(delMenuItem);

                    if (_mode == Mode.Journal)
                    {
                        var copyMenuItem = new ToolStripButton("Buchung kopieren");
                        copyMenuItem.Click += Copy_Click;
                        items.Add(copyMenuItem);

                        var pasteMenuItem = new ToolStripButton("Buchung einfügen");
                        pasteMenuItem.Click += Paste_Click;
                        items.Add(pasteMenuItem);

                        items.Add(new ToolStripSeparator());
                    }
                }

                // The recurring Bu item is offered in all editable modes, even when the row cannot
                // be edited.
                if (_mode < Mode.SumList)
                {
                    var wdkMenuItem = new ToolStripButton("Wiederkehrende Buchung");
                    wdkMenuItem.Click += Wieder_Click;
                    items.Add(wdkMenuItem);
                }

                // Build the context menu using the above "template"
                var ctxMenu = new ContextMenuStrip();
                // These handlers keep _gridViewContextMenuVisible up to date for the left-click
                // branch below.
                ctxMenu.Opened += GridViewContextMenu_Popup;
                ctxMenu.Disposed += GridViewContextMenu_Disposed;
                ctxMenu.Closed += GridViewContextMenu_Collapse;
                ctxMenu.Items.AddRange(items.ToArray());
                ctxMenu.PerformLayout();

                // If right clicked cell row not already selected then set the current cell to cell and select the row
                if (!gridView[columnIndex, clickIndex].Selected)
                {
                    // A right-click outside the selection selects only the clicked cell's row.
                    gridView.ClearSelection();
                    gridView.SetCurrentCell(columnIndex, clickIndex);
                    gridView.SelectRow(clickIndex);
                }
                else
                {
                    // else keep things selected
                    gridView.SuspendLayout();
                    // Inside the selection, every selected cell is widened to its full row.
                    // SelectionChanged is detached meanwhile, so its handler does not fire once
                    // per row.
                    gridView.SelectionChanged -= GridView_SelectionChanged;
                    foreach (DataGridViewCell cell in gridView.SelectedCells)
                        gridView.SelectRow(cell.RowIndex);
                    gridView.SelectionChanged += GridView_SelectionChanged;
                    gridView.ResumeLayout();
                }

                // The menu is shown only if at least one item was added.
                if (ctxMenu.Items.Count > 0)
                    ctxMenu.Show(gridView, e.X, e.Y);
            }
            else
            {
                if (clickIndex == -1)
                    return;
                // While a menu is open, a click moves the current cell to the clicked position.
                if (_gridViewContextMenuVisible) // If users right click on a different cell then the context menu changes
                    gridView.SetCurrentCell(columnIndex, clickIndex);
            }
        }

        /// <summary>
        /// Locks the mouse for the whole edit. GridView_CellEndEdit, CellValuePushed and Esc in
        /// Control_KeyDown unlock it.
        /// </summary>
        private void GridView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            DisableMouse();
            var colName = gridView.Columns[e.ColumnIndex].Name;
            // Starting an edit in one amount column clears the other, so a row never holds both a
            // "soll" and a "haben" amount.
            if (IsColumnIndexInSollHaben(e.ColumnIndex))
                gridView[colName == "soll" ? "haben" : "soll", e.RowIndex].Value = "";
            // In editable modes a multi-cell selection collapses to the edited cell.
            if (_mode < Mode.SumList && e.RowIndex >= 0 && e.RowIndex < gridView.RowCount &&
                gridView.SelectedCells.Count > 1)
            {
                gridView.SetCurrentCell(e.ColumnIndex, e.RowIndex);
                gridView.ClearSelection();
            }
        }

        /// <summary>
        /// On leaving the grid, the edit is ended. CellValuePushed drops that commit unless
        /// _updateRow was already set.
        /// </summary>
        private void GridView_Leave(object sender, EventArgs e)
        {
            gridView.ClearSelection();
            gridView.EndEdit();
        }

        /// <summary>
        /// A double-click on "konto" or "ggkto" opens the account view for that account. The state
        /// needed to return to the previous view is saved first.
        /// </summary>
        private async void GridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
                return;
            _cellSelected = (false, -1, -1);
            var colName = gridView.Columns[e.ColumnIndex].Name;
            Mode previousMode = _mode;
            // Remembers how far the selection sits below the first visible row.
            _sumListOffset = gridView.SelectedCells[0].RowIndex - gridView.FirstDisplayedScrollingRowIndex;
            if (colName is "konto" or "ggkto")
            {
                Guid id = GetIdByRowIndex(e.RowIndex);
                gridView.RowCount = 0;
                Bu bu = await GetBuByRowIndex(e.RowIndex);
                // The sum list has no entries behind its rows: its account is read from the row.
                if (bu is null && _mode != Mode.SumList)
                    return;
                // In the journal the column, Bu id and screen offset are saved so the journal row
                // can be reselected later.
                if (_mode == Mode.Journal)
                {
                    _journalSelectionColumn = e.ColumnIndex;
                    _journalSelectionId = GetIdByRowIndex(e.RowIndex);
                    _journalSelectionOffset = e.RowIndex - gridView.FirstDisplayedScrollingRowIndex;
                }
                // The account comes from the Bu in the journal or account view, with the
                // counter-account taken without its explicit Stk. In the sum list it comes from
                // the cached row. Any other mode yields 0.
                long kontonr = _mode switch
                {
                    Mode.Journal => colName == "konto" ? bu.Konto : bu.GgKonto.WithoutExplicitStk,
                    Mode.Konto => colName == "konto" ? bu.Konto : bu.GgKonto.WithoutExplicitStk,
                    Mode.SumList => _sumListCache[e.RowIndex].Konto,
                    _ => 0
                };

                await SwitchToKtoMode(kontonr);
                gridView.ClearSelection();
                await UpdateView(true);
                // After the switch the same Bu is selected in the column that was double-clicked.
                // Coming from the sum list, _backToSum is set instead.
                switch (previousMode)
                {
                    case Mode.Journal:
                    case Mode.Konto:
                        SelectBuchung(id, colName);
                        break;
                    case Mode.SumList:
                        _backToSum = true;
                        break;
                }
                gridView.Refresh();
                ViewResized();
            }
        }


        /// <summary>
        /// Clicks on the header while _lostFocus is set hide the selection by painting it in the
        /// normal cell colours. GridView_MouseUp undoes this.
        /// </summary>
        private void GridView_MouseDown(object sender, MouseEventArgs e)
        {
            DataGridView.HitTestInfo hit = gridView.HitTest(e.X, e.Y);
            if (e.Y <= gridView.ColumnHeadersHeight)
            {
                if (_mode == Mode.SumList)
                    return;
                if (_lostFocus != 0)
                {
                    gridView.DefaultCellStyle.SelectionBackColor = gridView.DefaultCellStyle.BackColor;
                    gridView.DefaultCellStyle.SelectionForeColor = gridView.DefaultCellStyle.ForeColor;
                }
            }

            // A click that hits no row ends any running edit.
            if (hit.RowIndex == -1)
                gridView.EndEdit();
        }

        /// <summary>
        /// Ends a header click that started while _lostFocus was set. It clears the grid's current
        /// cell, restores the Khaki/black selection colours and returns the focus to the input
        /// field matching _lostFocus, for codes 1 through 6.
        /// </summary>
        private void GridView_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Y <= gridView.ColumnHeadersHeight && _lostFocus != 0)
            {
                gridView.CurrentCell = null;
                gridView.ClearSelection();
                gridView.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.Khaki;
                gridView.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.Black;

                switch (_lostFocus)
                {
                    case 1:
                        eingUms.Focus();
                        break;
                    case 2:
                        eingGgk.Focus();
                        break;
                    case 3:
                        eingBlg.Focus();
                        break;
                    case 4:
                        eingDat.Focus();
                        break;
                    case 5:
                        eingKto.Focus();
                        break;
                    case 6:
                        eingText.Focus();
                        break;
                }
            }

            // The code is cleared after every mouse-up, so this focus return happens at most once
            // per setting.
            _lostFocus = 0;
        }

        /// <summary>
        /// Tells ProcessCmdKey whether the caret of the cell being edited stands at the end of its
        /// text (PreviewKeyDown comes before it). Enter, which ProcessCmdKey then swallows, takes
        /// the edited value.
        /// </summary>
        private void Control_KeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // The caret counts as at the end when selection start plus length reaches the text
            // length. For example, in a 5-character text, a caret at 5 or a selection from 0 of
            // length 5 both give true.
            if (sender is TextBox textBox)
                _endOfTextfield = textBox.SelectionStart + textBox.SelectionLength == textBox.TextLength;
            if (e.KeyCode == Keys.Enter)
            {
                // The flag is set before EndEdit, so CellValuePushed processes the value that
                // EndEdit commits.
                _updateRow = true;
                gridView.EndEdit();
            }
            // Esc cancels the edit; Mono raises no CellEndEdit for that (which frees the mouse) and
            // drops the editing control with the keyboard focus, so both are done here
            else if (e.KeyCode == Keys.Escape)
            {
                EnableMouse();
                gridView.Focus();
            }
        }

        private void Control_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        /// <summary>
        /// An amount comes in from the right as on a till: each digit typed is a cent more, so
        /// "1", "1", "9", "0", "0" give 119,00 (a minus anywhere makes it negative). The caret
        /// stays at the end; an emptied field stays empty.
        /// </summary>
        private void TextBox_TextChanged(object sender, EventArgs e)
        {
            // The amount is rebuilt from the digits alone. Separators and other characters typed
            // by the user are dropped.
            var box = (TextBox)sender;
            var ziffern = new string(box.Text.Where(char.IsDigit).ToArray());
            if (ziffern == "") return;
            // For example, typing "0" after "1,19" gives the digits "1190", which become 1190 /
            // 100 = 11.90. A '-' anywhere in the text negates the result.
            var text = (ziffern.ToDecimal() / 100 * (box.Text.Contains("-") ? -1 : 1)).Geld0();
            // Setting Text raises this handler again. That second pass finds the text unchanged
            // and stops there.
            if (text != box.Text) box.Text = text;
            box.SelectionStart = box.TextLength;
        }

        private void DatTextBox_TextChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Deletes in the same way as Ctrl+L.
        /// </summary>
        private async void Del_Click(object sender, EventArgs e)
        {
            await DelBu();
        }

        private void GridViewContextMenu_Popup(object sender, EventArgs e)
        {
            // Read by GridView_MouseClick while the menu is open.
            _gridViewContextMenuVisible = true;
        }

        private void GridViewContextMenu_Collapse(object sender, ToolStripDropDownClosedEventArgs e)
        {
            _gridViewContextMenuVisible = false;
        }

        private void GridViewContextMenu_Disposed(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Journal filter of the search box: every word in one of the posting's fields, none with a
        /// leading '-'.
        /// </summary>
        private bool FilterBuchung(Bu bu)
        {
            // A new ParsedSearchString is built from the current box text on each call. The amount
            // is matched in its Geld0 format and the date without the year, so search words must
            // use those forms.
            return new ParsedSearchString(filterTextbox.Text).Matches(bu.Comment, bu.Beleg, bu.Konto.ToString(),
                bu.GgKonto.WithExplicitStk.ToString(), bu.Betrag.InForeign.Geld0(), bu.Date.ToDateWithoutYearString());
        }

        private void KonsoleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opens the console with this form passed to ShowKonsole.
            ShowKonsole(this);
        }
    }
}
