/*
 * Sorts the rows behind the grid when a column is chosen, or re-applies the current sort when no
 * column is given. In Journal mode it reorders _journalRowCache with a Bu comparison. In Konto
 * mode it sorts _kontoRowCache block by block between separator rows and resets RowCount. Before
 * sorting it remembers the selected row's Id, column and screen offset, and afterwards it
 * refocuses that cell and scroll position, or scrolls to the bottom and clears the selection. The
 * header's sort glyph records the direction, so the next call can toggle it.
 */
using System.Windows.Forms;
using ZalnoMex;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using ZalnoMex.Objects;
// ReSharper disable LambdaShouldNotCaptureContext

namespace CalriRo.Main;

public partial class MainView
{
    /// <summary>
    /// Selects which row cache SortDataGrid reorders: only Journal and Konto have sort rules, and
    /// in the other modes only the header glyph changes.
    /// </summary>
    public enum Mode
    {
        Journal = 0,
        Konto = 1,
        SumList = 2,
        // views without a single selected account (GetSelectedKto, FocusCellById); none opens them yet
        MonthlySum = 3,
        Ust = 4,
        Ggk = 5
    }

    private async Task SortDataGrid(string columnName, SortOrder order = SortOrder.None)
    {
        var redraw = true;

        var sortOrder = order;

        // With no column given, the column that is already sorted and its direction are reused,
        // and the final Refresh is skipped.
        if (string.IsNullOrEmpty(columnName) && gridView.IsSorted())
        {
            var sortedColumn = gridView.GetSortedColumn();
            columnName = sortedColumn?.Name ?? "";
            sortOrder = sortedColumn?.HeaderCell.SortGlyphDirection ?? SortOrder.None;
            redraw = false;
        }

        if (string.IsNullOrEmpty(columnName) || !gridView.Columns.Contains(columnName))
        {
            return;
        }

        ResetSortGlyph(columnName);

        var colIndex = -999;
        var id = Guid.Empty;
        var rowIndex = -1;

        // The position is saved only when the first selected cell is the one _cellSelected records
        // as chosen; rowIndex is its offset from the top visible row, so the same screen position
        // can be restored.
        if (gridView.SelectedCells.Count > 0 && gridView.CurrentCell != null)
        {
            var cellSelected = _cellSelected;

            var rIndex = gridView.SelectedCells[0].RowIndex;
            var cIndex = gridView.SelectedCells[0].ColumnIndex;

            // ReSharper disable once PossibleInvalidOperationException
            if (cellSelected.Selected && cellSelected.Row == rIndex && cellSelected.Column == cIndex)
            {
                colIndex = gridView.SelectedCells[0].ColumnIndex;
                id = GetIdByRowIndex(gridView.SelectedCells[0].RowIndex);
                rowIndex = gridView.SelectedCells[0].RowIndex - gridView.FirstDisplayedScrollingRowIndex;
            }
        }

        // Without an explicit order the direction toggles: Descending becomes Ascending, and
        // anything else (None or Ascending) becomes Descending.
        if (sortOrder == SortOrder.None)
        {
            sortOrder = gridView.Columns[columnName]?.HeaderCell.SortGlyphDirection == SortOrder.Descending
                ? SortOrder.Ascending
                : SortOrder.Descending;
        }

        var column = gridView.GetColumnT(columnName);

        if (column != null)
        {
            column.HeaderCell.SortGlyphDirection = sortOrder;
        }

        // Multiplying by -1 reverses each comparison, e.g. 3.CompareTo(5) = -1 becomes 1 for a
        // descending sort.
        var modifier = sortOrder == SortOrder.Ascending ? 1 : -1;

        if (_mode == Mode.Journal)
        {
            Comparison<Bu> comparison;

            switch (columnName)
            {
                // The soll and haben columns both sort by Betrag.InForeign, as does any column not
                // listed.
                case "soll":
                case "haben":

                    comparison = (v1, v2) => modifier * v1.Betrag.InForeign.CompareTo(v2.Betrag.InForeign);
                    break;
                case "ggkto":

                    comparison = (v1, v2) => modifier * v1.GgKonto.WithExplicitStk.CompareTo(v2.GgKonto.WithExplicitStk);
                    break;
                case "beleg":

                    comparison = (v1, v2) => modifier * String.CompareOrdinal(v1.Beleg, v2.Beleg);
                    break;
                case "datum":

                    comparison = (v1, v2) => modifier * v1.Date.CompareTo(v2.Date);
                    break;
                case "konto":

                    comparison = (v1, v2) => modifier * v1.Konto.CompareTo(v2.Konto);
                    break;
                case "text":

                    comparison = (v1, v2) => modifier * String.CompareOrdinal(v1.Comment, v2.Comment);
                    break;
                // Sorting by number ignores the direction: rows are always ordered by period, then
                // by Nummer, ascending.
                case "nr":
                    ResetSortGlyph(-1);

                    comparison =
                        (v1, v2) =>
                        {
                            if (v1.Abr != v2.Abr)
                            {
                                return v1.Abr.CompareTo(v2.Abr);
                            }

                            return v1.Nummer.CompareTo(v2.Nummer);
                        };
                    break;
                default:

                    comparison = (v1, v2) => modifier * v1.Betrag.InForeign.CompareTo(v2.Betrag.InForeign);
                    break;
            }

            // List.Sort is not stable, so rows with equal keys can change their relative order.
            _journalRowCache.Sort(comparison);
        }

        switch (_mode)
        {
            // For the number column in Konto mode the sort is undone through ResetSort, and the
            // method returns before the selection is restored or the grid is refreshed.
            case Mode.Konto when columnName == "nr":

                await ResetSort(false);

                return;

            case Mode.Konto:

                Comparison<KtoViewRowCacheObject> compare;

                switch (columnName)
                {
                    case "datum":
                        compare = (v1, v2) => modifier * v1.Datum.CompareTo(v2.Datum);
                        break;
                    case "ggkto":
                        compare = (v1, v2) => modifier * v1.GgKto.CompareTo(v2.GgKto);
                        break;
                    case "text":
                        compare = (v1, v2) => modifier * String.Compare(v1.Text, v2.Text, StringComparison.Ordinal);
                        break;
                    case "beleg":
                        compare = (v1, v2) => modifier * String.Compare(v1.Beleg, v2.Beleg, StringComparison.Ordinal);
                        break;
                    case "soll":
                        compare = (v1, v2) => modifier * v1.Soll.CompareTo(v2.Soll);
                        break;
                    case "haben":
                        compare = (v1, v2) => modifier * v1.Haben.CompareTo(v2.Haben);
                        break;
                    case "st":
                        compare = (v1, v2) => modifier * String.Compare(v1.Stk, v2.Stk, StringComparison.Ordinal);
                        break;
                    default:
                        compare = (v1, v2) => modifier * v1.Soll.CompareTo(v2.Soll);
                        break;
                }


                // Rows with an empty Nr act as separators. Each run of rows before one is sorted
                // on its own and the separator follows it, so blocks never mix. Rows after the
                // last separator are sorted as a block of their own.
                var sorted = new List<KtoViewRowCacheObject>();

                var tempSort = new List<KtoViewRowCacheObject>();

                // For example, rows A(5), B(2), separator, C(9), D(1) sorted ascending by soll
                // become B, A, separator, D, C.
                foreach (var row in _kontoRowCache)
                {
                    if (string.IsNullOrEmpty(row.Nr))
                    {
                        tempSort.Sort(compare);
                        tempSort.Add(row);
                        sorted.AddRange(tempSort);
                        tempSort.Clear();
                    }
                    else
                    {
                        tempSort.Add(row);
                    }
                }

                tempSort.Sort(compare);
                sorted.AddRange(tempSort);
                _kontoRowCache = sorted;
                gridView.RowCount = _kontoRowCache.Count;


                break;
        }

        // Restores the saved cell, scrolls so that it sits at the same offset from the top as
        // before, and records it again in _cellSelected.
        if (colIndex >= 0 && id != Guid.Empty)
        {
            FocusCellById(id, colIndex);
            gridView.SetFirstDisplayedScrollingRowIndex(GetRowIndexById(id) - rowIndex);
            _cellSelected = (true, gridView.SelectedCells[0].RowIndex, gridView.SelectedCells[0].ColumnIndex);
        }
        else
        {
            gridView.ScrollToBottom();
            gridView.ClearSelection();
            gridView.CurrentCell = null;
        }

        // A refresh happens only for an explicitly chosen column; re-applying an existing sort
        // skips it.
        if (redraw)
        {
            gridView.Refresh();
        }
    }
}
