/*
 * Event handlers for the main view's booking entry fields and for the grid, which is filled on
 * demand from a row cache chosen by `_mode`: journal, account or sum list.
 * `GridView_CellValueNeeded` sends each cell request to one of the three `Get…Value` methods. In
 * journal and account mode, those methods also set the cell's or row's read-only state. The key
 * handlers move focus between the input fields in the order `eingGgk`, `eingBlg`, `eingDat`,
 * `eingKto`, `eingText`, filter the characters each field accepts, and open `KtoSelDlg` when a
 * letter is typed into an account field. The Enter, Leave and button handlers keep `_lostFocus`
 * and the date field up to date, and the handler at the end flags asset accounts.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using BaseForms;
using BaseForms.Services;
using ZalnoMex;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using ZalnoMex.Objects;
using MoreLinq;
using NodaTime;
using Serilog;
using Utilities;
using Utilities.Enums;
using Utilities.Extension;
using static Utilities.Konstanten;
using DialogResult = System.Windows.Forms.DialogResult;
using Kto = ZalnoMex.BaseObjects.Kto;

namespace CalriRo.Main
{
    public partial class MainView
        : BaseForms.MyForm,
            IMessageFilter
    {
        #region Events

        /// <summary>
        /// In account mode, rows whose id is `Guid.Empty` cannot stay selected, and a valid
        /// selection's column and id are stored for later use. The rest applies only in journal
        /// mode with a current cell that is not being edited.
        /// </summary>
        private void GridView_SelectionChanged(object sender, EventArgs e)
        {
            if (_mode == Mode.Konto && gridView.SelectedCells.Count > 0)
            {
                if (GetIdByRowIndex(gridView.SelectedCells[0].RowIndex) == Guid.Empty)
                {
                    gridView.ClearSelection();
                }
                else
                {
                    _ktoModeLastSelectedColumn = gridView.SelectedCells[0].ColumnIndex;
                    _ktoModeLastSelectedId = GetIdByRowIndex(gridView.SelectedCells[0].RowIndex);
                }
            }

            if (_mode != Mode.Journal ||
                gridView.CurrentCell == null ||
                gridView.IsCurrentCellInEditMode ||
                gridView.SelectedCells.Count <= 0)
            {
                return;
            }

            var selectedCell = gridView.CurrentCell;
            // With at most two cells selected in the debit/credit area, a click on column 1 moves
            // focus to column 0 and a click on column 3 moves it to column 2.
            if (gridView.SelectedCells.Count <= 2 && IsColumnIndexInSollHaben(selectedCell.ColumnIndex))
            {
                switch (selectedCell.ColumnIndex)
                {
                    case 1:
                        gridView.FocusCell(0, selectedCell.RowIndex);
                        break;
                    case 3:
                        gridView.FocusCell(2, selectedCell.RowIndex);
                        break;
                }
            }

            // A selected cell in column 10 whose value is true also selects its neighbour in
            // column 11. `ToList` takes a snapshot first, because changing `Selected` alters
            // `SelectedCells` during the loop.
            foreach (var cell in gridView.SelectedCells.Cast<DataGridViewCell>() //fertig gedruckte selektieren 
                    .Where(x => x.ColumnIndex == 10 && (bool)x.Value == true).ToList())
            {
                gridView[cell.ColumnIndex + 1, cell.RowIndex].Selected = true;
            }

            // A selected cell in column 10 whose value is false is deselected unless its column-11
            // neighbour is also selected.
            foreach (var cell in gridView.SelectedCells.Cast<DataGridViewCell>()
                    .Where(x => x.ColumnIndex == 10 && (bool)x.Value == false).ToList() //nicht bedruckte
                    .Where(x => !gridView[x.ColumnIndex + 1, x.RowIndex].Selected).ToList()) // nicht bedruckte aber für den druck markierte
            {
                cell.Selected = false;
            }
        }

        /// <summary>
        /// The grid asks for each visible cell's value here. Because the handler is `async void`,
        /// the grid reads `e.Value` when the handler first yields, so every value has to be
        /// assigned before a yielding await.
        /// </summary>
        private async void GridView_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            var columnName = gridView.Columns[e.ColumnIndex].Name;
            var cInd = e.ColumnIndex;
            var rInd = e.RowIndex;
            // This is the first visible row. The repeated-value blanking below never blanks it, so
            // the top row always shows its date or account.
            var sInd = gridView.FirstDisplayedScrollingRowIndex;

            // A transparent fore colour is reset to the grid default before the value is supplied.
            if (gridView[cInd, rInd].Style.ForeColor == Color.Transparent)
            {
                gridView[cInd, rInd].Style.ForeColor = gridView.DefaultCellStyle.ForeColor;
            }

            // The `Get…Value` helpers return true only when the row is beyond their cache, and the
            // handler then stops without supplying a value.
            if (_mode == Mode.Journal && await GetJournalValue(e, columnName, rInd, cInd, sInd))
            {
                return;
            }

            if (_mode == Mode.Konto && GetKontoValue(e, columnName, rInd, sInd, cInd))
            {
                return;
            }

            if (_mode == Mode.SumList)
            {
                GetSumListValue(e, columnName);
            }
        }

        /// <summary>
        /// Fills a journal cell from `_journalRowCache`. A zero or positive amount goes to the soll
        /// columns and a negative one to haben, shown unsigned: an `InForeign` of -12.5 leaves soll
        /// empty and passes 12.5 to `Geld0` for haben. A currency icon appears only for non-EUR
        /// amounts. Unknown column names keep the incoming value.
        /// </summary>
        private async Task<bool> GetJournalValue(DataGridViewCellValueEventArgs e, string columnName, int rInd, int cInd,
            int sInd)
        {
            if (e.RowIndex >= _journalRowCache.Count)
            {
                return true;
            }

            var rowCache = _journalRowCache[e.RowIndex];
            e.Value = columnName switch
            {
                "soll" => rowCache.Betrag.InForeign >= 0 ? rowCache.Betrag.InForeign.Geld0() : "",
                "sollCur" => rowCache.Betrag.InForeign >= 0 && rowCache.Betrag.Waehrung != "EUR"
                    ? Waehrungen.GetWaehrungsIcon(rowCache.Betrag.Waehrung)
                    : "",
                "haben" => rowCache.Betrag.InForeign < 0 ? (-rowCache.Betrag.InForeign).Geld0() : "",
                "habenCur" => rowCache.Betrag.InForeign < 0 && rowCache.Betrag.Waehrung != "EUR"
                    ? Waehrungen.GetWaehrungsIcon(rowCache.Betrag.Waehrung)
                    : "",
                "ggkto" => rowCache.GgKonto.WithExplicitStk,
                "beleg" => rowCache.Beleg,
                "datum" => rowCache.Date.ToDateWithoutYearString(),
                "konto" => rowCache.Konto,
                "text" => rowCache.Comment,
                "nr" => rowCache.GetBuNummr(),
                "id" => rowCache.Id,
                "abr" => rowCache.Abr,
                _ => e.Value
            };

            // This gives the debit/credit column on the opposite side of the row: an index of 0
            // gives (0+2)%4 = 2, and 2 gives 0.
            var gegenseiteInd = (GetSollHabenInd(rInd) + 2) % 4;
            // While one side of a row is being edited, the other side's debit/credit cell is shown
            // empty.
            if (IsColumnIndexInSollHaben(cInd) && gridView[gegenseiteInd, rInd].IsInEditMode)
            {
                e.Value = "";
            }

            if (columnName == "datum" || columnName == "konto")
            {
                // A date or account equal to the row above is hidden, unless the cell is the first
                // visible row, being edited, selected or current.
                if (rInd > sInd && !gridView[cInd, rInd].IsInEditMode &&
                    !gridView[cInd, rInd].Selected && gridView[cInd, rInd] != gridView.CurrentCell &&
                    _journalRowCache[rInd - 1].GetValueByColumnName(columnName) ==
                    _journalRowCache[rInd].GetValueByColumnName(columnName))
                {
                    e.Value = "";
                }
            }

            // All assignments to `e.Value` come before this await. If `CanEdit` does not finish at
            // once, control returns to the grid here, and only the read-only update runs
            // afterwards.
            var writeResult = await _buchungService.CanEdit(rowCache, IsColumnIndexInSollHaben(columnName));
            if (!writeResult.Success)
            {
                // `ReadOnly` is written only when it actually changes, so repeated cell requests
                // leave an unchanged cell alone.
                if (!gridView[columnName, rInd].ReadOnly)
                {
                    gridView[columnName, rInd].ReadOnly = true;
                }
            }
            else if (gridView[columnName, rInd].ReadOnly)
            {
                gridView[columnName, rInd].ReadOnly = false;
            }

            return false;
        }

        /// <summary>
        /// Fills a sum-list cell from `_sumListCache`. Rows past the cache are left without a
        /// value, and unknown columns keep the incoming value.
        /// </summary>
        private void GetSumListValue(DataGridViewCellValueEventArgs e, string columnName)
        {
            if (e.RowIndex >= _sumListCache.Count)
            {
                return;
            }

            var row = _sumListCache.ElementAtOrDefault(e.RowIndex) ?? new SumListCacheObject();
            e.Value = columnName switch
            {
                "konto" => row.Konto,
                "Bezeichnung" => row.Text,
                "EB" => row.Eb,
                "JVZ" => row.Jvz,
                "Saldo" => row.Saldo,
                _ => e.Value
            };
        }

        /// <summary>
        /// Fills an account-view cell from `_kontoRowCache`. A `Datum` equal to `MinDate` is shown
        /// empty. A date equal to the row above is hidden under the same conditions as in the
        /// journal.
        /// </summary>
        private bool GetKontoValue(DataGridViewCellValueEventArgs e, string columnName, int rInd, int sInd, int cInd)
        {
            if (e.RowIndex >= _kontoRowCache.Count)
            {
                return true;
            }

            var cached = _kontoRowCache[e.RowIndex];

            e.Value = columnName switch
            {
                "datum" => cached.Datum == MinDate ? "" : cached.Datum.ToLongDateString(),
                "nr" => cached.Nr,
                "ggkto" => cached.GgKto,
                "text" => cached.Text,
                "beleg" => cached.Beleg,
                "st" => cached.Stk,
                "soll" => cached.Soll,
                "haben" => cached.Haben,
                _ => e.Value
            };

            if (columnName == "datum" && rInd > sInd && !gridView[cInd, rInd].IsInEditMode &&
                !gridView[cInd, rInd].Selected && gridView[cInd, rInd] != gridView.CurrentCell &&
                _kontoRowCache[rInd - 1].Datum == _kontoRowCache[rInd].Datum)
            {
                e.Value = ""; //ausblenden falls nicht erstes Element
            }

            // The row's read-only state follows the cached `Ronly` flag and is set only while
            // column 0 is requested, so it is done once per row rather than once per cell.
            if (cInd != 0)
            {
                return false;
            }

            var newValue = cached.Ronly;
            if (newValue)
            {
                if (!gridView.Rows[rInd].ReadOnly)
                {
                    gridView.Rows[rInd].ReadOnly = true;
                }
            }
            else
            {
                if (gridView.Rows[rInd].ReadOnly)
                {
                    gridView.Rows[rInd].ReadOnly = false;
                }
            }

            return false;
        }

        /// <summary>
        /// With no date entered, this takes the last booking's date, or the fiscal-year start if
        /// there is no booking. Otherwise it adds one day but never goes past `WjEnde`.
        /// </summary>
        private async void DatUp_Click(object sender, EventArgs e)
        {
            var fst = await _stammdatenService.GetFst();
            if (eingDat.Date == null)
            {
                var lastBu = await _buchungService.GetLastBu();
                eingDat.Date = lastBu?.Date ?? fst.WjAnfang;
            }
            else
            {
                eingDat.Date = eingDat.Date >= fst.WjEnde ? fst.WjEnde : eingDat.Date?.PlusDays(1);
            }
        }

        private async void DatDown_Click(object sender, EventArgs e)
        {
            var fst = await _stammdatenService.GetFst();
            // Steps back one day, never before `WjAnfang`. A null date stays null, because the
            // lifted comparison is false and `PlusDays` is not called.
            eingDat.Date = eingDat.Date <= fst.WjAnfang ? fst.WjAnfang : eingDat.Date?.PlusDays(-1);
        }

        /// <summary>
        /// Entering the text field resets `_lostFocus` to 0 and rebuilds the autocomplete list from
        /// every booking's comment. It also ends any grid edit and clears the grid selection.
        /// </summary>
        private async void EingText_Enter(object sender, EventArgs e)
        {
            _lostFocus = 0;
            var src = new AutoCompleteStringCollection();
            var data = await _buchungService.GetBuchungen();
            foreach (var bu in data)
            {
                src.Add(bu.Comment);
            }

            eingText.AutoCompleteCustomSource = src;
            Controls.Add(eingText);
            gridView.EndEdit();
            gridView.ClearSelection();
        }


        /// <summary>
        /// On Enter, text that matches an autocomplete entry only when case is ignored is replaced
        /// by that entry and selected, without booking. Typing "miete" with an entry "Miete" gives
        /// "Miete", fully selected, on the first Enter. Because the selection then reaches the end,
        /// the second Enter books.
        /// </summary>
        private async void EingText_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Enter:
                    if (!string.IsNullOrEmpty(eingText.Text))
                    {
                        foreach (string buText in eingText.AutoCompleteCustomSource)
                        {
                            // An exact match stops the search, so text already in the right case
                            // goes straight on to booking.
                            if (buText == eingText.Text) break;
                            if (!string.Equals(buText, eingText.Text, StringComparison.CurrentCultureIgnoreCase))
                            {
                                continue;
                            }

                            eingText.Text = buText;
                            eingText.SelectAll();
                            return;
                        }
                    }
                    // With the caret (or the selection) at the end of the text, Enter books.
                    if (eingText.SelectionStart + eingText.SelectionLength == eingText.TextLength)
                    {
                        try
                        {
                            await AbschlussComment();
                        }
                        catch (Exception ex)
                        {
                            // A failed booking is logged and its message shown; the form stays
                            // usable.
                            _logger.Error(ex, "");
                            MessageBox.Show(ex.Message);
                        }
                    }

                    break;
                // Left with the caret at position 0 and nothing selected moves back to the account
                // field.
                case Keys.Left:
                    if (eingText.SelectionStart == 0 && eingText.SelectionLength == 0)
                    {
                        eingKto.Focus();
                    }

                    break;
            }
        }

        /// <summary>
        /// Enter finishes the receipt field. Right at the end of the text moves to the date and
        /// Left at the start moves to the contra account.
        /// </summary>
        private async void EingBlg_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Enter:
                    await AbschlussBeleg();
                    break;
                case Keys.Right:
                    if (eingBlg.SelectionStart == eingBlg.Text.Length && eingBlg.SelectionLength == 0)
                    {
                        eingDat.Focus();
                    }

                    break;
                case Keys.Left:
                    if (eingBlg.SelectionStart == 0 && eingBlg.SelectionLength == 0)
                    {
                        eingGgk.Focus();
                    }

                    break;
            }
        }

        private async void EingDat_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Enter:
                    // An empty date is rejected with a message instead of calling `AbschlussDate`.
                    if (eingDat.Text == "")
                    {
                        MessageBox.Show("Bitte ein Datum angeben!", "Fehlendes Datum", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        await AbschlussDate();
                    }

                    break;
                case Keys.Right:
                    if (eingDat.SelectionStart == eingDat.Text.Length && eingDat.SelectionLength == 0)
                    {
                        eingKto.Focus();
                    }

                    break;
                case Keys.Left:
                    if (eingDat.SelectionStart == 0 && eingDat.SelectionLength == 0)
                    {
                        eingBlg.Focus();
                    }

                    break;
                // Up and Down reuse the date buttons' click handlers, so their fiscal-year limits
                // apply here too.
                case Keys.Up:
                    datUp.PerformClick();
                    break;
                case Keys.Down:
                    datDown.PerformClick();
                    break;
            }
        }

        /// <summary>
        /// Enter is swallowed here, presumably because the KeyDown handlers act on it. A character
        /// from 'A' to 'z' opens `KtoSelDlg` with that character as the search start, and on OK its
        /// returned number replaces the field text.
        /// </summary>
        private void EingGgk_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                e.Handled = true;
            }

            if (e.KeyChar is >= 'A' and <= 'z')
            {
                e.Handled = true;
                var res = _formOpener.ShowModalFormWithReturnValue<KtoSelDlg, KtoSelDlg.KtoSelDlgArgs, long>(
                    new KtoSelDlg.KtoSelDlgArgs(0, true, e.KeyChar.ToString()));
                if (res.DialogResult == DialogResult.OK)
                {
                    eingGgk.Text = res.Data.ToString();
                }

                try
                {
                    // This puts the caret at the end of the text; any exception from setting the
                    // selection is ignored.
                    eingGgk.SelectionLength = 0;
                    eingGgk.SelectionStart = eingGgk.TextLength;
                }
                catch
                {
                    // ignored
                }
            }

            // Punctuation and symbols ('!'–'/', ':'–'@', '['–'`') and every character from '{'
            // upward are dropped, so digits, space and control keys still reach the field.
            if (e.KeyChar is (>= '!' and <= '/') or (>= ':' and <= '@') or (>= '[' and <= '`') or >= '{')
            {
                e.KeyChar = '\0';
                e.Handled = true;
            }
        }

        private void EingBlg_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                e.Handled = true;
            }

            // Unlike the account fields, the receipt field keeps letters and '!'–'/' characters
            // such as '-' and '/'. It drops ':'–'@', '['–'`' and everything from '{' upward.
            if (e.KeyChar is (>= ':' and <= '@') or (>= '[' and <= '`') or >= '{')
            {
                e.KeyChar = '\0';
                e.Handled = true;
            }
        }

        private void EingKto_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                e.Handled = true;
            }

            // Behaves like the contra-account field: a letter opens `KtoSelDlg`, and the chosen
            // number replaces the account text.
            if (e.KeyChar is >= 'A' and <= 'z')
            {
                e.Handled = true;
                var res = _formOpener.ShowModalFormWithReturnValue<KtoSelDlg, KtoSelDlg.KtoSelDlgArgs, long>(
                    new KtoSelDlg.KtoSelDlgArgs(0, true, e.KeyChar.ToString()));
                if (res.DialogResult == DialogResult.OK)
                {
                    eingKto.Text = res.Data.ToString();
                }

                try
                {
                    eingKto.SelectionLength = 0;
                    eingKto.SelectionStart = eingKto.TextLength;
                }
                catch
                {
                    // ignored
                }
            }

            if (e.KeyChar is (>= '!' and <= '/') or (>= ':' and <= '@') or (>= '[' and <= '`') or >= '{')
            {
                e.KeyChar = '\0';
                e.Handled = true;
            }
        }

        /// <summary>
        /// Only Enter is swallowed here; the text field accepts every other character.
        /// </summary>
        private void EingText_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Entering the amount field resets `_lostFocus` to 0, puts the caret at the end and ends
        /// any grid edit.
        /// </summary>
        private void EingUms_Enter(object sender, EventArgs e)
        {
            _lostFocus = 0;
            eingUms.SelectionStart = eingUms.Text.Length;
            gridView.EndEdit();
            gridView.ClearSelection();
        }

        /// <summary>
        /// Enter with an empty discount field fills in "0,00" and then moves on to the contra
        /// account.
        /// </summary>
        private void EingSkonto_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter) return;
            if (string.IsNullOrEmpty(eingSkonto.Text))
            {
                eingSkonto.Text = @"0,00";
            }

            eingGgk.Focus();
        }

        private void EingSkonto_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Each Leave handler stores a fixed code for the field just left: 1 amount, 2 contra
        /// account, 3 receipt, 4 date, 5 account, 6 text.
        /// </summary>
        private void EingUms_Leave(object sender, EventArgs e)
        {
            _lostFocus = 1;
        }

        private void EingGgk_Leave(object sender, EventArgs e)
        {
            _lostFocus = 2;
        }

        private void EingBlg_Leave(object sender, EventArgs e)
        {
            _lostFocus = 3;
        }

        private void EingDat_Leave(object sender, EventArgs e)
        {
            _lostFocus = 4;
        }

        private void EingKto_Leave(object sender, EventArgs e)
        {
            _lostFocus = 5;
        }

        private void EingText_Leave(object sender, EventArgs e)
        {
            _lostFocus = 6;
        }

        #endregion

        private void EingKto_Enter(object sender, EventArgs e)
        {
            ClearFocus();
        }

        private void EingGgk_Enter(object sender, EventArgs e)
        {
            ClearFocus();
        }

        private void EingBlg_Enter(object sender, EventArgs e)
        {
            ClearFocus();
        }

        private void EingDat_Enter(object sender, EventArgs e)
        {
            ClearFocus();
        }

        private void SkontoBtn_Click(object sender, EventArgs e)
        {
            OnSkonto();
        }

        /// <summary>
        /// The account range depends on `Ktr`: 10 to 498 when it is 3, otherwise 100 to 799. Both
        /// ends are multiplied by `StellenMult`, so with `Ktr` 3 and a multiplier of 100 the range
        /// is 1000 to 49800.
        /// </summary>
        private async void AnlageVerButton_Click(object sender, EventArgs e)
        {
            var fst = await _stammdatenService.GetFst();
            long von = fst.Ktr == 3 ? 10 : 100;
            long bis = fst.Ktr == 3 ? 498 : 799;
            von *= fst.StellenMult;
            bis *= fst.StellenMult;
            var ktoList = await _kontenService.GetKonten();
            // `TakeWhile` stops at the first account numbered above `bis`, so the range only works
            // if `GetKonten` returns accounts in ascending order. Every account in range that is
            // not yet an asset account gets the flag.
            foreach (var kto in ktoList
                         .TakeWhile(kto => kto.Nummer <= bis)
                         .Where(x => x.Nummer >= von && x.Nummer <= bis && !x.HasFlag(KtoType.Anlagekonto)))
                try
                {
                    var savedKto = kto.SetKtoAnlageFlag(true, fst.Bilanz5);
                    // A failed flag change skips the account, and exceptions are ignored, so one
                    // bad account does not stop the rest.
                    if (!savedKto.Success) continue;
                    await _kontenService.UpdateKonto(kto.Id, savedKto.Value);
                }
                catch
                {
                    // ignored
                }

            // The accounts are read again after the updates. If any asset account exists, the
            // asset dialog opens; otherwise a message names the account number configured for
            // `AfaErtrag`.
            var rows = await _kontenService.GetKonten();
            if (rows.Any(kto => kto.HasFlag(KtoType.Anlagekonto)))
            {
                _formOpener.ShowModalForm<AnlageDlg>();
                return;
            }
            MessageBox.Show(
                "Bitte legen Sie zuerst ein Anlagekonto an. " +
                "(Z.B. eine entsprechende Buchung auf Konto " +
                (await _kontenService.GetKtoNr(KtoFkt.AfaErtrag)).ToString() + " erfassen)",
                "Kein Anlagekonto vorhanden",
                MessageBoxButtons.OK,
                MessageBoxIcon.Information
            );
        }
    }
}
