/*
 * Fluent helpers for building MigraDocCore documents. Each one sets a property on a row, cell,
 * column, table, section, paragraph, font or document, and most return the same object so calls
 * can be chained. Larger helpers are built from smaller ones: the alignment shortcuts call
 * Alignment, and NoHorizontalBorder and NoVerticalBorder each chain two single-side border
 * setters. Borders are hidden by setting their width to zero. No state is kept between calls.
 */
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;

namespace Utilities.Extension;

public static class MigradocExtension
{
    /// <summary>
    /// Cell indexes follow the value order; there must be at least as many cells as values.
    /// </summary>
    public static Row AddCells(this Row row, params string[] values)
    {
        // Values are placed by position: for values "A", "B", "A" goes into row[0] and "B" into
        // row[1]. Cells beyond the last value are left untouched.
        for (var i = 0; i < values.Length; i++)
            row[i].AddParagraph(values[i]);
        return row;
    }

    public static Row AddCellsWithoutBorders(this Row row, params string[] values)
    {
        // Uses the same positional mapping as AddCells, and also clears all four borders on each
        // cell that receives a value; the remaining cells keep their borders.
        for (var i = 0; i < values.Length; i++)
        {
            row[i].AddParagraph(values[i]);
            // Each border is cleared on the cell, since cell borders override row and table
            // borders.
            row[i].Borders.Top.Width = 0;
            row[i].Borders.Right.Width = 0;
            row[i].Borders.Bottom.Width = 0;
            row[i].Borders.Left.Width = 0;
        }
        return row;
    }

    /// <summary>
    /// Fügt nach bestehenden Rows noch eine Row ohne Borders hinzu. 
    /// </summary>
    /// <param name="table"></param>
    /// <returns></returns>
    public static Row AddRowWithoutBorders(this Table table)
    {
        // The new row goes after the existing rows, and the row is returned instead of the table,
        // so a chain continues on that row.
        var row = table.AddRow();
        row.Borders.Top.Width = 0;
        row.Borders.Bottom.Width = 0;
        row.Borders.Left.Width = 0;
        row.Borders.Right.Width = 0;
        return row;
    }

    public static Column Width(this Column column, Unit width)
    {
        column.Width = width;
        return column;
    }

    public static Column Alignment(this Column column, ParagraphAlignment alignment)
    {
        column.Format.Alignment = alignment;
        return column;
    }

    public static Paragraph Alignment(this Paragraph paragraph, ParagraphAlignment alignment)
    {
        paragraph.Format.Alignment = alignment;
        return paragraph;
    }

    public static Column RightAlignment(this Column column)
    {
        // Each shortcut calls the matching Alignment overload, so the Format change is written in
        // one place for columns and one for paragraphs.
        return column.Alignment(ParagraphAlignment.Right);
    }

    public static Paragraph RightAlignment(this Paragraph paragraph)
    {
        return paragraph.Alignment(ParagraphAlignment.Right);
    }

    public static Column LeftAlignment(this Column column)
    {
        return column.Alignment(ParagraphAlignment.Left);
    }

    public static Paragraph LeftAlignment(this Paragraph paragraph)
    {
        return paragraph.Alignment(ParagraphAlignment.Left);
    }

    public static Column CenterAlignment(this Column column)
    {
        return column.Alignment(ParagraphAlignment.Center);
    }

    public static Paragraph CenterAlignment(this Paragraph paragraph)
    {
        return paragraph.Alignment(ParagraphAlignment.Center);
    }

    public static Section Landscape(this Section section)
    {
        section.PageSetup.Orientation = Orientation.Landscape;
        return section;
    }

    public static Table NoBorder(this Table table)
    {
        // Setting the shared Width zeroes every side of the table border at once, which is the
        // route the note on NoVerticalBorder suggests for a table without any borders.
        table.Borders.Width = 0;
        return table;
    }

    public static Column NoLeftBorder(this Column column)
    {
        column.Borders.Left.Width = 0;
        return column;
    }

    public static Column NoRightBorder(this Column column)
    {
        column.Borders.Right.Width = 0;
        return column;
    }

    public static Row NoTopBorder(this Row row)
    {
        row.Borders.Top.Width = 0;
        return row;
    }

    public static Row NoBottomBorder(this Row row)
    {
        row.Borders.Bottom.Width = 0;
        return row;
    }

    public static Row NoHorizontalBorder(this Row row)
    {
        // Both calls change the same row and each returns it, so the order of the two calls has no
        // effect on the result.
        return row.NoTopBorder().NoBottomBorder();
    }

    public static Column LeftBorder(this Column column, Unit width)
    {
        column.Borders.Left.Width = width;
        return column;
    }

    public static Column RightBorder(this Column column, Unit width)
    {
        column.Borders.Right.Width = width;
        return column;
    }

    public static Document SetDefaultFont(this Document document, int? size = null)
    {
        var style = document.Styles.Normal;
        // The font name always comes from Konstanten.DefaultPrintFont; only the size can be
        // overridden by the caller.
        style.Font.Name = Konstanten.DefaultPrintFont.Name;
        // Without a size the default print font size is used.
        style.Font.Size = size ?? Konstanten.DefaultPrintFont.Size;
        return document;
    }

    // Fügt sowohl links als auch rechts keine Linie. Um eine Tabelle ohne borders zu erzeugen, am besten mit der NoBorder Methode auf table
    public static Column NoVerticalBorder(this Column column)
    {
        return column.NoLeftBorder().NoRightBorder();
    }


    public static Row HorizontalBorders(this Row row, Unit linewidth)
    {
        // Only the top and bottom widths are set; the left and right borders keep their current
        // widths.
        row.Borders.Top.Width = linewidth;
        row.Borders.Bottom.Width = linewidth;

        return row;
    }

    public static Cell MergeRight(this Cell cell, int width)
    {
        // MergeRight counts the extra cells to merge, so 1 spans two columns.
        cell.MergeRight = width;
        return cell;
    }

    public static Font WithSize(this Font font, Unit height)
    {
        font.Size = height;
        return font;
    }

    public static Font Bold(this Font font)
    {
        font.Bold = true;
        return font;
    }
}
