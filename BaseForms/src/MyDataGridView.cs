/*
 * Extends the WinForms DataGridView with helpers that check or clamp row and column indices before
 * moving the current cell, the selection or the scroll position, so out-of-range requests are
 * corrected or ignored instead of reaching the base grid. The overloads that take a column name or
 * an input-field value resolve it to a column and pass on to the index-based methods. Painting can
 * add two-row color bands counted from the first displayed row. The mouse wheel scrolls four rows
 * per notch and repaints the cells of the configured columns.
 */
using System.ComponentModel;
using Enums = Utilities.Enums;
namespace BaseForms;

public sealed class MyDataGridView : DataGridView
{
    public MyDataGridView()
    {
        // Banding is off by default, and its color starts as the grid's BackgroundColor, so
        // turning banding on without setting a color paints the alternate pairs in the background
        // color.
        AlternatingRowStyle = false;
        AlternatingRowStyleColor = BackgroundColor;

        DoubleBuffered = true; // prevent flicker

        // Starts empty rather than null, but the setter accepts null, so OnMouseWheel still checks
        // for it.
        DoubleValueHidingColumns = [];
    }

    [Description("Static alternating row style"), Category("Appearance")]
    public bool AlternatingRowStyle { get; set; }

    [Description("Static alternating row style color"), Category("Appearance")]
    public Color AlternatingRowStyleColor { get; set; }

    [Description("Columns where to hide the same value per row"), Category("Appearance")]
    public List<string> DoubleValueHidingColumns { get; set; }

    public DataGridViewColumn? GetColumnT(string name)
    {
        // Returns null instead of throwing when no column has that name.
        return Columns.Contains(name) ? Columns[name] : null;
    }

    public void SetFirstDisplayedScrollingRowIndex(int index)
    {
        // Negative or out-of-range indices are ignored rather than assigned, so callers can pass
        // unchecked values.
        if ((index >= 0) && (Rows.Count > 0) && (index < RowCount))
        {
            FirstDisplayedScrollingRowIndex = index;
        }
    }

    public void SetCurrentCell(string columnName, int rowIndex)
    {
        if (Columns.Contains(columnName))
        {
            // An unknown column name does nothing; a known one is passed on as its index.
            SetCurrentCell(Columns[columnName]?.Index ?? 0, rowIndex);
        }
    }

    public void SetCurrentCell(int columnIndex, int rowIndex)
    {
        // Both counts must be nonzero because the clamping below needs at least one row and one
        // column.
        if ((RowCount == 0) || (ColumnCount == 0))
        {
            return;
        }

        // Indices are clamped rather than rejected: with 3 rows and 2 columns, a request for
        // column 5, row -1 becomes column 1, row 0.
        if (rowIndex < 0)
        {
            rowIndex = 0;
        }

        if (columnIndex < 0)
        {
            columnIndex = 0;
        }

        if (rowIndex >= RowCount)
        {
            rowIndex = RowCount - 1;
        }

        if (columnIndex >= ColumnCount)
        {
            columnIndex = ColumnCount - 1;
        }


        // A hidden cell is never made current, and the current cell is not assigned again.
        if (this[columnIndex, rowIndex].Visible && (this[columnIndex, rowIndex] != CurrentCell))
        {
            CurrentCell = this[columnIndex, rowIndex];
        }

    }

    public string GetCellValue(string column, int row)
    {
        // DBNull and null both give an empty string; any other value uses ToString.
        return this[column, row].Value == DBNull.Value ? "" : this[column, row].Value?.ToString() ?? "";
    }

    public void ScrollToBottom()
    {
        if (Rows.Count > 0)
        {
            // Here the selection is cleared after scrolling, while ScrollToTop clears it before;
            // both leave no cell selected.
            FirstDisplayedScrollingRowIndex = Rows.Count - 1;
        }

        ClearSelection();
    }

    public void ScrollToTop()
    {
        ClearSelection();
        if (Rows.Count > 0)
        {
            FirstDisplayedScrollingRowIndex = 0;
        }

    }

    public void FocusCell(string columnName, int rowIndex)
    {
        if (Columns.Contains(columnName))
        {
            FocusCell(Columns[columnName]?.Index ?? 0, rowIndex);
        }
    }

    public void FocusCell(Enums.InputFields columnName, int rowIndex)
    {
        // Each input field maps to a grid column name, and any other value falls back to the text
        // column.
        var column = columnName switch
        {
            Enums.InputFields.bname => "text",
            Enums.InputFields.bdatum => "datum",
            Enums.InputFields.bkonto => "kto",
            Enums.InputFields.bgkonto => "ggkto",
            Enums.InputFields.bsoll => "soll",
            _ => "text",
        };
        FocusCell(column, rowIndex);
    }

    public void FocusCell(int column, int row)
    {
        if (RowCount == 0)
        {
            return;
        }

        // The clamping matches SetCurrentCell, so the cell selected below is the one that was made
        // current.
        var lrow = row;
        var lcol = column;

        if (lrow >= RowCount)
        {
            lrow = RowCount - 1;
        }

        if (lrow < 0)
        {
            lrow = 0;
        }

        if (lcol >= ColumnCount)
        {
            lcol = ColumnCount - 1;
        }

        if (lcol < 0)
        {
            lcol = 0;
        }

        SetCurrentCell(lcol, lrow);
        this[lcol, lrow].Selected = true; // seems to work like focus
    }

    public System.Windows.Forms.DataGridViewColumn? GetSortedColumn()
    {
        // Outside VirtualMode the result is always null; otherwise it is the first column, in
        // collection order, that shows a sort glyph.
        return VirtualMode ? Columns.Cast<DataGridViewColumn>().FirstOrDefault(x => x.HeaderCell.SortGlyphDirection != System.Windows.Forms.SortOrder.None) : null;
    }

    /// <summary>
    ///     Check to see if any column is sorted
    /// </summary>
    /// <returns>
    ///     True if the grid is currently sorted by any column, and false if it is not
    ///     sorted by any column.
    /// </returns>
    public bool IsSorted()
    {
        // If the DataGridView is not virtual, the user sort feature will be automatically
        // disabled so we don't have to check that. When the DataGridView is virtual, we
        // have to check whether any columns are sorted at the moment.
        return VirtualMode && Columns.Cast<DataGridViewColumn>().Any(x => x.HeaderCell.SortGlyphDirection != System.Windows.Forms.SortOrder.None);
    }

    public void SelectRow(int row)
    {
        if ((row < 0) || (row >= RowCount))
        {
            return;
        }

        // Only visible cells are selected, from the last back to the first, and they are added to
        // any existing selection.
        var des_cells_reversed = Rows[row].Cells.Cast<DataGridViewCell>().Where(x => x.Visible).Reverse();
        foreach (var des_cell_reversed in des_cells_reversed)
        {
            des_cell_reversed.Selected = true;
        }
    }

    public int SelectRow(string columnName, string value)
    {
        if (!Columns.Contains(columnName))
        {
            return 0;
        }

        // Returns 0 when the column is missing, -1 when no row matches, and otherwise the index of
        // the first row whose cell text equals value; a null cell never matches a non-null value.
        var row_to_select = -1;

        foreach (DataGridViewRow row in Rows)
        {
            if (row.Cells[columnName].Value?.ToString() != value)
            {
                continue;
            }

            row_to_select = row.Index;
            break;
        }

        if (row_to_select >= 0)
        {
            SelectRow(row_to_select);
        }

        return row_to_select;
    }

    public void DimRows(IEnumerable<int> dimRows)
    {
        // Indices outside the grid are skipped, and a repeated index just sets the same color
        // again.
        foreach (var row in dimRows.Where(i => (i >= 0) && (i < RowCount) && (Rows[i].DefaultCellStyle != null)))
        {
            Rows[row].DefaultCellStyle.ForeColor = Color.DimGray;
        }
    }

    protected override void OnRowPrePaint(DataGridViewRowPrePaintEventArgs e)
    {
        if (AlternatingRowStyle && (RowCount > 0))
        {
            // Bands are counted in pairs from the top visible row, so they stay fixed on screen
            // while scrolling: with first displayed row 10, rows 10 and 11 give 2 and 3 and get
            // AlternatingRowStyleColor, rows 12 and 13 give 0 and 1 and keep the default color,
            // and row 14 starts the next pair.
            if ((Math.Abs(e.RowIndex - FirstDisplayedScrollingRowIndex + 2) % 4) < 2)
            {
                // The style is written only when it differs, so a repaint does not change it
                // needlessly.
                if (Rows[e.RowIndex].DefaultCellStyle.BackColor != DefaultCellStyle.BackColor)
                {
                    Rows[e.RowIndex].DefaultCellStyle.BackColor = DefaultCellStyle.BackColor;
                }
            }
            else
            {
                if (Rows[e.RowIndex].DefaultCellStyle.BackColor != AlternatingRowStyleColor)
                {
                    Rows[e.RowIndex].DefaultCellStyle.BackColor = AlternatingRowStyleColor;
                }
            }
        }

        base.OnRowPrePaint(e);
    }

    protected override void OnMouseWheel(MouseEventArgs e)
    {
        ((HandledMouseEventArgs)e).Handled = true;
        // The scroll done here replaces the grid's own wheel step, since the event was marked
        // handled just above.
        var curindex = FirstDisplayedScrollingRowIndex;

        // for double value columns hide value on 2nd row
        if ((DoubleValueHidingColumns != null) && (curindex >= 0))
        {
            foreach (var col in DoubleValueHidingColumns.Where(columnName => Columns.Contains(columnName)))
            {
                // The cells of the configured columns on the current top row are repainted before
                // that row moves away from the top.
                InvalidateCell(this[col, curindex]);
            }
        }

        // Each notch moves four rows, and a positive Delta moves up: top row 10 becomes 6 for
        // Delta 120 and 14 for Delta -120.
        curindex += -4 * Math.Sign(e.Delta);

        if (curindex < 0)
        {
            curindex = 0;
        }

        // Past the last row nothing scrolls; a negative result was already clamped to 0 just
        // above.
        if (curindex < RowCount)
        {
            SetFirstDisplayedScrollingRowIndex(curindex);
        }

        base.OnMouseWheel(e);
    }

}
