// A stand-in for MigraDoc's RTF renderer, which the served MigraDocCore port lacks. It renders
// paragraphs and tables only (plus simple primary headers and footers); images, charts, text
// frames and footnotes are left out.
using System;
using System.Collections.Generic;
using System.Text;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Fields;
using MigraDocCore.DocumentObjectModel.Tables;

namespace MigraDoc.RtfRendering;

/// <summary>
/// Turns a MigraDoc document into one RTF string. RenderToString takes each section's page from
/// GetPage and writes that section's primary header, footer and body elements into a body buffer.
/// It writes the font table only afterwards, because FontIndex adds each font name the first time a
/// run uses it. Formatting flows down as Fmt copies, from Normal through styles and then the
/// paragraph, table, column, row and cell formats, and each run repeats its full character words
/// inside its own group. Tables take their columns' set widths and share the rest of the text width
/// among columns that have none.
/// </summary>
public class RtfDocumentRenderer
{
    // Formatting in effect for a paragraph or a run, built up from styles and formats.
    private sealed class Fmt
    {
        public string FontName = "Arial";
        public double Size = 10;
        public bool Bold, Italic;
        public Underline Underline;
        public ParagraphAlignment Alignment;
        public double LeftIndent, RightIndent;
        public Fmt Copy() => (Fmt)MemberwiseClone();
    }

    // RTF words indexed by the value of the MigraDoc enum named in each comment.
    private static readonly string[] AlignmentWords = { @"\ql", @"\qc", @"\qr", @"\qj" }; // ParagraphAlignment
    private static readonly string[] UnderlineWords = // Underline
        { "", @"\ul", @"\ulw", @"\uld", @"\uldash", @"\uldashd", @"\uldashdd" };
    private static readonly string[] BorderWords = // BorderStyle
        { "", @"\brdrs", @"\brdrdot", @"\brdrdashsm", @"\brdrdash", @"\brdrdashd", @"\brdrdashdd" };

    private static readonly Dictionary<SymbolName, string> Controls = new()
    {
        [SymbolName.Tab] = @"\tab ", [SymbolName.LineBreak] = @"\line ", [SymbolName.ParaBreak] = @"\par "
    };
    private static readonly Dictionary<SymbolName, char> Symbols = new()
    {
        [SymbolName.Blank] = ' ', [SymbolName.En] = '\u2002', [SymbolName.Em] = '\u2003',
        [SymbolName.EmQuarter] = '\u2005', [SymbolName.Euro] = '\u20AC', [SymbolName.Copyright] = '\u00A9',
        [SymbolName.Trademark] = '\u2122', [SymbolName.RegisteredTrademark] = '\u00AE', [SymbolName.Bullet] = '\u2022',
        [SymbolName.Not] = '\u00AC', [SymbolName.EmDash] = '\u2014', [SymbolName.EnDash] = '\u2013',
        [SymbolName.NonBreakableBlank] = '\u00A0'
    };

    // Code page 1252 bytes 0x80-0x9F as Unicode ('\0' where the byte is unassigned); bytes
    // 0xA0-0xFF equal their Unicode code points.
    private const string Cp1252High =
        "\u20AC\0\u201A\u0192\u201E\u2026\u2020\u2021\u02C6\u2030\u0160\u2039\u0152\0\u017D\0" +
        "\0\u2018\u2019\u201C\u201D\u2022\u2013\u2014\u02DC\u2122\u0161\u203A\u0153\0\u017E\u0178";

    private readonly Document _document;
    // \f0-\f2 are fixed, so the document's first font is always \f3: PrintMahnungenRtfService
    // replaces "\f3" with the font of its letter template.
    private readonly List<string> _fonts = new() { "Times New Roman", "Symbol", "Courier New" };
    private double _textWidth;

    /// <summary>
    /// MigraDoc's own renderer is built without arguments and takes the document in
    /// RenderToString(document, workingDirectory), and it also offers a Render method that writes a
    /// file; this stub fixes the document in its constructor and has no Render method.
    /// </summary>
    public RtfDocumentRenderer(Document document) => _document = document;

    /// <summary>Renders the whole document; workingDirectory is not used (there are no images).</summary>
    public string RenderToString(string workingDirectory)
    {
        var normal = WithStyle(new Fmt(), StyleNames.Normal, true);
        FontIndex(normal.FontName);
        var body = new StringBuilder();
        for (var i = 0; i < _document.Sections.Count; i++)
        {
            var section = _document.Sections[i];
            var page = GetPage(i);
            _textWidth = page[0] - page[2] - page[3];
            // The first section's page goes into the document formatting below.
            if (i > 0)
                body.Append(@"\sect\sectd").Append(PageWords(page, "sxn", @"\pgwsxn", @"\pghsxn", @"\lndscpsxn"))
                    .Append("\r\n");
            RenderHeaderFooter(section.Headers, @"{\header", normal, body);
            RenderHeaderFooter(section.Footers, @"{\footer", normal, body);
            RenderElements(section.Elements, normal, body);
        }

        // The page stands before the font table, so that callers which cut the body out of the
        // string (PrintMahnungenRtfService) drop it together with the header.
        var rtf = new StringBuilder(@"{\rtf1\ansi\ansicpg1252\deff0\deflang1031");
        rtf.Append(PageWords(GetPage(0), "", @"\paperw", @"\paperh", @"\landscape")).Append(@"{\fonttbl");
        for (var i = 0; i < _fonts.Count; i++)
        {
            var family = i == 0 ? @"\froman" : i == 1 ? @"\ftech\fcharset2" : i == 2 ? @"\fmodern" : @"\fswiss";
            rtf.Append(@"{\f").Append(i).Append(family).Append(i == 1 ? " " : @"\fcharset0 ")
                .Append(Escape(_fonts[i])).Append(";}");
        }
        return rtf.Append("}\r\n").Append(body).Append('}').ToString();
    }

    // Width, height, left, right, top and bottom margin in points, and 1 for landscape (width and
    // height already swapped). Unset values come from earlier sections, then from the document.
    private double[] GetPage(int index)
    {
        var chain = new List<PageSetup>();
        for (var i = Math.Min(index, _document.Sections.Count - 1); i >= 0; i--)
            chain.Add(_document.Sections[i].PageSetup);
        chain.Add(_document.DefaultPageSetup);
        PageSetup Find(string name) => chain.Find(p => !p.IsNull(name)) ?? _document.DefaultPageSetup;

        var size = chain.Find(p => !p.IsNull("PageWidth") || !p.IsNull("PageFormat"));
        Unit w = size.PageWidth, h = size.PageHeight;
        if (size.IsNull("PageWidth")) PageSetup.GetPageSize(size.PageFormat, out w, out h);
        var landscape = Find("Orientation").Orientation == Orientation.Landscape;
        return new[]
        {
            landscape ? Math.Max(w.Point, h.Point) : w.Point, landscape ? Math.Min(w.Point, h.Point) : h.Point,
            Find("LeftMargin").LeftMargin.Point, Find("RightMargin").RightMargin.Point,
            Find("TopMargin").TopMargin.Point, Find("BottomMargin").BottomMargin.Point, landscape ? 1 : 0
        };
    }

    private static string PageWords(double[] page, string suffix, string width, string height, string landscape) =>
        $@"{width}{Tw(page[0])}{height}{Tw(page[1])}\margl{suffix}{Tw(page[2])}\margr{suffix}{Tw(page[3])}" +
        $@"\margt{suffix}{Tw(page[4])}\margb{suffix}{Tw(page[5])}{(page[6] > 0 ? landscape : "")}";

    private void RenderHeaderFooter(HeadersFooters headersFooters, string group, Fmt normal, StringBuilder sb)
    {
        if (!headersFooters.HasHeaderFooter(HeaderFooterIndex.Primary)) return;
        var hf = headersFooters.Primary;
        sb.Append(group).Append("\r\n");
        var style = hf.IsHeader ? StyleNames.Header : StyleNames.Footer;
        RenderElements(hf.Elements, With(WithStyle(normal, style, false), hf.Format), sb);
        sb.Append("}\r\n");
    }

    private void RenderElements(DocumentElements elements, Fmt fmt, StringBuilder sb)
    {
        var pageBreak = false;
        foreach (DocumentObject element in elements)
        {
            if (element is PageBreak)
                pageBreak = true;
            else if (element is Paragraph paragraph)
            {
                RenderParagraph(paragraph, fmt, false, pageBreak, sb);
                sb.Append("\\par\r\n");
                pageBreak = false;
            }
            else if (element is Table table)
            {
                if (pageBreak) sb.Append("\\pard\\plain\\page\\par\r\n");
                pageBreak = false;
                RenderTable(table, sb);
            }
        }
    }

    // Writes the paragraph without its closing \par or \cell.
    private void RenderParagraph(Paragraph paragraph, Fmt container, bool inTable, bool pageBreak,
        StringBuilder sb)
    {
        var f = With(WithStyle(container, paragraph.Style, false), paragraph.Format);
        sb.Append(@"\pard\plain").Append(inTable ? @"\intbl" : "").Append(AlignmentWords[(int)f.Alignment]);
        if (pageBreak || (!paragraph.Format.IsNull("PageBreakBefore") && paragraph.Format.PageBreakBefore))
            sb.Append(@"\pagebb");
        if (f.LeftIndent != 0) sb.Append(@"\li").Append(Tw(f.LeftIndent));
        if (f.RightIndent != 0) sb.Append(@"\ri").Append(Tw(f.RightIndent));
        // Character formatting for the paragraph mark, so that an empty paragraph gets its height.
        sb.Append(CharWords(f)).Append(' ');
        RenderInlines(paragraph.Elements, f, sb);
    }

    private void RenderInlines(ParagraphElements elements, Fmt f, StringBuilder sb)
    {
        foreach (DocumentObject element in elements)
        {
            switch (element)
            {
                case Text text:
                    Run(f, text.Content, sb);
                    break;
                case FormattedText formatted:
                    var inner = WithStyle(f, formatted.Style, false);
                    inner = formatted.IsNull("Font") ? inner : With(inner, formatted.Font);
                    RenderInlines(formatted.Elements, inner, sb);
                    break;
                case Character character:
                    var count = Math.Max(1, character.Count);
                    if (Controls.TryGetValue(character.SymbolName, out var control))
                        for (var i = 0; i < count; i++) sb.Append(control);
                    else if (Symbols.TryGetValue(character.SymbolName, out var symbol) || character.Char != '\0')
                        Run(f, new string(symbol != '\0' ? symbol : character.Char, count), sb);
                    break;
                case PageField or NumPagesField:
                    var instruction = element is PageField ? "PAGE" : "NUMPAGES";
                    sb.Append(@"{\field{\*\fldinst ").Append(instruction).Append(@" }{\fldrslt ");
                    Run(f, "1", sb);
                    sb.Append("}}");
                    break;
            }
        }
    }

    private void RenderTable(Table table, StringBuilder sb)
    {
        var columns = table.Columns.Count;
        if (columns == 0) return;
        // Columns without a width share what the set widths leave of the text width.
        var widths = new double[columns];
        double setWidth = 0;
        var unset = 0;
        for (var c = 0; c < columns; c++)
            if (table.Columns[c].IsNull("Width")) unset++;
            else setWidth += widths[c] = table.Columns[c].Width.Point;
        var share = unset == 0 ? 0 : (_textWidth - setWidth) / unset;
        for (var c = 0; c < columns; c++)
            if (table.Columns[c].IsNull("Width")) widths[c] = share > 0 ? share : Unit.FromCentimeter(2.5).Point;

        var padding = (table.IsNull("LeftPadding") ? Unit.FromMillimeter(1.2).Point : table.LeftPadding.Point)
            + (table.IsNull("RightPadding") ? Unit.FromMillimeter(1.2).Point : table.RightPadding.Point);
        var left = table.Rows.IsNull("LeftIndent") ? 0 : table.Rows.LeftIndent.Point;
        var tableStyle = string.IsNullOrEmpty(table.Style) ? StyleNames.Normal : table.Style;
        var tableFmt = With(WithStyle(new Fmt(), tableStyle, true), table.Format);

        foreach (Row row in table.Rows)
        {
            sb.Append(@"\trowd\trgaph").Append(Tw(padding / 2)).Append(@"\trleft").Append(Tw(left));
            if (!table.IsNull("TopPadding"))
                sb.Append(@"\trpaddt").Append(Tw(table.TopPadding.Point)).Append(@"\trpaddft3");
            if (!table.IsNull("BottomPadding"))
                sb.Append(@"\trpaddb").Append(Tw(table.BottomPadding.Point)).Append(@"\trpaddfb3");
            var height = !row.IsNull("Height") ? row.Height
                : table.Rows.IsNull("Height") ? Unit.Empty : table.Rows.Height;
            var rule = !row.IsNull("HeightRule") ? row.HeightRule : table.Rows.HeightRule;
            if (!height.IsEmpty && height.Point > 0 && rule != RowHeightRule.Auto)
                sb.Append(@"\trrh").Append(rule == RowHeightRule.Exactly ? -Tw(height.Point) : Tw(height.Point));
            if (!row.IsNull("HeadingFormat") && row.HeadingFormat) sb.Append(@"\trhdr");

            // Cell definitions; a cell merged to the right becomes one wider cell (MergeDown is
            // not rendered).
            var cells = new List<Cell>();
            var x = left;
            for (var c = 0; c < columns; c++)
            {
                var cell = row.Cells[c];
                x += widths[c];
                for (var merged = Math.Min(cell.MergeRight, columns - 1 - c); merged > 0; merged--)
                    x += widths[++c];
                sb.Append(CellBorder(cell, "Top", "t")).Append(CellBorder(cell, "Left", "l"))
                    .Append(CellBorder(cell, "Bottom", "b")).Append(CellBorder(cell, "Right", "r"))
                    .Append(@"\cellx").Append(Tw(x));
                cells.Add(cell);
            }
            sb.Append("\r\n");

            // Cell contents: the paragraphs of each cell, the last one closed by \cell.
            foreach (var cell in cells)
            {
                var cellFmt = With(With(With(tableFmt, cell.Column.Format), row.Format), cell.Format);
                var first = true;
                foreach (DocumentObject element in cell.Elements)
                {
                    if (element is not Paragraph paragraph) continue;
                    if (!first) sb.Append(@"\par ");
                    RenderParagraph(paragraph, cellFmt, true, false, sb);
                    first = false;
                }
                if (first) sb.Append(@"\pard\plain\intbl").Append(CharWords(cellFmt)).Append(' ');
                sb.Append("\\cell\r\n");
            }
            sb.Append("\\row\r\n");
        }
        sb.Append(@"\pard\plain ");
    }

    // One cell edge as RTF words. Each border property comes from the cell, row, column or table,
    // whichever sets it first; on each of them the single edge goes before the whole border set.
    private static string CellBorder(Cell cell, string edge, string letter)
    {
        Unit? width = null;
        bool? visible = null;
        BorderStyle? style = null;
        foreach (var owner in new DocumentObject[] { cell, cell.Row, cell.Column, cell.Table })
        {
            if (owner.IsNull("Borders")) continue;
            var borders = (Borders)owner.GetValue("Borders");
            var single = borders.IsNull(edge) ? null : (DocumentObject)borders.GetValue(edge);
            foreach (var b in single == null ? new DocumentObject[] { borders } : new[] { single, borders })
            {
                if (width == null && !b.IsNull("Width")) width = (Unit)b.GetValue("Width");
                if (visible == null && !b.IsNull("Visible")) visible = (bool)b.GetValue("Visible");
                if (style == null && !b.IsNull("Style")) style = (BorderStyle)b.GetValue("Style");
            }
        }
        var points = width?.Point ?? 0.5;
        if (visible == false || style == BorderStyle.None || points <= 0) return "";
        if (width == null && style == null && visible != true) return "";
        return @"\clbrdr" + letter + BorderWords[(int)(style ?? BorderStyle.Single)]
            + @"\brdrw" + Math.Min(75, Math.Max(1, Tw(points)));
    }

    private void Run(Fmt f, string text, StringBuilder sb)
    {
        if (!string.IsNullOrEmpty(text))
            sb.Append(@"{\plain").Append(CharWords(f)).Append(' ').Append(Escape(text)).Append('}');
    }

    private string CharWords(Fmt f) =>
        @"\f" + FontIndex(f.FontName) + @"\fs" + (int)Math.Round(f.Size * 2) + (f.Bold ? @"\b" : "")
        + (f.Italic ? @"\i" : "") + UnderlineWords[(int)f.Underline];

    private int FontIndex(string name)
    {
        if (string.IsNullOrEmpty(name)) name = "Arial";
        var index = _fonts.FindIndex(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
        if (index >= 0) return index;
        _fonts.Add(name);
        return _fonts.Count - 1;
    }

    // Applies a style after its base styles. Normal is left out when the formatting passed in
    // (a table cell's, a header's) already stands for it.
    private Fmt WithStyle(Fmt f, string name, bool withNormal)
    {
        var style = string.IsNullOrEmpty(name) ? null : _document.Styles[name];
        if (style == null || (!withNormal && style.Name == StyleNames.Normal)) return f;
        f = WithStyle(f, style.BaseStyle, withNormal);
        return style.Type == StyleType.Paragraph ? With(f, style.ParagraphFormat) : With(f, style.Font);
    }

    private static Fmt With(Fmt f, ParagraphFormat format)
    {
        if (format == null || format.IsNull()) return f;
        f = f.Copy();
        if (!format.IsNull("Alignment")) f.Alignment = format.Alignment;
        if (!format.IsNull("LeftIndent")) f.LeftIndent = format.LeftIndent.Point;
        if (!format.IsNull("RightIndent")) f.RightIndent = format.RightIndent.Point;
        return format.IsNull("Font") ? f : With(f, format.Font);
    }

    private static Fmt With(Fmt f, Font font)
    {
        if (font == null || font.IsNull()) return f;
        f = f.Copy();
        if (!font.IsNull("Name")) f.FontName = font.Name;
        if (!font.IsNull("Size")) f.Size = font.Size.Point;
        if (!font.IsNull("Bold")) f.Bold = font.Bold;
        if (!font.IsNull("Italic")) f.Italic = font.Italic;
        if (!font.IsNull("Underline")) f.Underline = font.Underline;
        return f;
    }

    private static int Tw(double points) => (int)Math.Round(points * 20);

    // Escapes RTF's special characters; above 127, code page 1252 characters become \'hh and all
    // others \uN? (N as a signed 16-bit number).
    private static string Escape(string text)
    {
        var sb = new StringBuilder(text.Length);
        foreach (var c in text)
        {
            if (c == '\\' || c == '{' || c == '}') sb.Append('\\').Append(c);
            else if (c == '\t') sb.Append(@"\tab ");
            else if (c == '\n') sb.Append(@"\line ");
            else if (c < ' ') continue;
            else if (c < 128) sb.Append(c);
            else if (c >= '\u00A0' && c <= '\u00FF') sb.Append(@"\'").Append(((int)c).ToString("x2"));
            else if (Cp1252High.IndexOf(c) is var i && i >= 0) sb.Append(@"\'").Append((0x80 + i).ToString("x2"));
            else sb.Append(@"\u").Append((int)(short)c).Append('?');
        }
        return sb.ToString();
    }
}
