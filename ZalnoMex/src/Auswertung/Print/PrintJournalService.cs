/*
 * Builds a printable booking journal for one accounting period as a MigraDoc document. Print loads
 * the master data and that period's bookings, then writes one row per booking into tables that
 * each start in a new section with the heading rows from NewJournalTable. A second row is added
 * when both tax sides are non-zero. A line budget counts down by the measured height of each
 * truncated booking text. When it reaches zero, the current table gets a total row for only its
 * own bookings, and the soll, haben and tax totals restart at zero.
 */
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Tables;
using Utilities;
using Utilities.Extension;
using Utilities.Results;

namespace ZalnoMex.Auswertung.Print;

public class PrintJournalService
{
    private readonly IBuchungService _buchungService;
    private readonly IStammdatenService _stammdatenService;


    public PrintJournalService(IBuchungService buchungService, IStammdatenService stammdatenService)
    {
        _buchungService = buchungService;
        _stammdatenService = stammdatenService;
    }

    /// <summary>
    /// Returns a failed result when period abr has no bookings; otherwise the document holds one
    /// section per journal table.
    /// </summary>
    public async Task<Result<Document>> Print(int abr)
    {
        var doc = new Document
        {
            DefaultPageSetup =
            {
                TopMargin = 30,
                LeftMargin = 40
            }
        }.SetDefaultFont();
        var fst = await _stammdatenService.GetFst().ConfigureAwait(false);
        // Starting at zero sends the first booking through the page-break branch, which creates
        // the first table without writing a total row because table is still null.
        var lineCount = 0;
        var b = await _buchungService.GetBuchungen(abr).ConfigureAwait(false);

        if (b.Count == 0)
        {
            return Result.Fail<string>($"Keine Buchungen in Abrechnung {abr}");
        }

        Table? table = null;
        decimal tempS = default, tempH = default, tempSteuer = default;
        foreach (var bu in b)
        {
            // Checked before the booking is written, so a table takes bookings until the budget of
            // 50 is used up: if every text measured 1, the 51st booking would open the next table.
            if (lineCount <= 0)
            {
                if (table != null)
                {
                    AddLastJournalRow(table, tempS, tempH, tempSteuer);
                }

                tempSteuer = default;
                tempS = default;
                tempH = default;
                lineCount = 50;
                table = null;
            }

            if (table == null)
                table = NewJournalTable(doc.AddSection(), fst, abr);
            var row = table.AddRowWithoutBorders();
            // Adds the amount to the running soll or haben total through the ref arguments; the
            // table's total row prints these.
            bu.Betrag.ToSollHaben(ref tempS, ref tempH);
            var (sollStr, habenStr) = bu.Betrag.ToSollHabenStrings();
            row.AddCells(
                bu.Date.ToShortDateString(),
                bu.Beleg,
                bu.Konto.ToString(),
                bu.GgKonto.ToString(),
                sollStr,
                habenStr
            );

            string bez;
            // With at most one tax side set, one cell shows their negated sum as an absolute value
            // followed by a minus sign when negative, or by a non-breaking space otherwise so the
            // figures line up.
            if (bu.SteuerS == decimal.Zero || bu.SteuerH == decimal.Zero)
            {
                var summe = -(bu.SteuerS + bu.SteuerH);
                var s = Math.Abs(summe).Geld();
                s += summe < decimal.Zero ? "-" : "\u00A0";
                tempSteuer += summe;
                row[6].AddParagraph(s);
            }
            else
            {
                // Both tax sides are set: the soll tax goes in this row and the haben tax in an
                // extra row below, while the tax total still takes their negated sum.
                tempSteuer += -(bu.SteuerS + bu.SteuerH);
                row[6].AddParagraph(Math.Abs(bu.SteuerS).Geld() + "\u00A0");
                var r = table.AddRowWithoutBorders();
                r[6].AddParagraph(Math.Abs(bu.SteuerH).Geld() + "-");
            }

            // The text is cut to 30 characters, and its height measured in the default print font
            // is what the line budget is reduced by.
            bez = bu.Comment.SubstringSafe(0, 30);
            row[7].AddParagraph(bez);
            var h = bez.GetTextLineHeight(Konstanten.DefaultPrintFont, 120);
            lineCount -= h;
        }

        // The loop only closes a table when a later booking needs a new one, so the last table is
        // closed here.
        if (table != null)
        {
            AddLastJournalRow(table, tempS, tempH, tempSteuer);
        }


        return doc.Ok();
    }

    /// <summary>
    /// Writes the total row for one table; the soll total spans columns 3 and 4 and the haben total
    /// is negated before formatting.
    /// </summary>
    private void AddLastJournalRow(Table table, decimal tempS, decimal tempH, decimal tempSteuer)
    {
        var row = table.AddRow();
        row[0].AddParagraph("SUMME");
        row[3].MergeRight(1).AddParagraph(tempS.Geld());

        var s = tempH.Negate(true).Geld();
        // When the haben text exceeds 12 characters or the tax total exceeds 99999999 in absolute
        // value, the haben total moves to a second row spanning columns 4 and 5. The tax total
        // then spans columns 5 and 6 of the first row, both rows get labels, and the border
        // between them is removed.
        if (s.Length > 12 || tempSteuer.Abs() > 99999999) //+/-xxx.xxx.xxx,xx
        {
            row[7].AddParagraph("Summe Soll");
            row.Borders.Bottom.Width = 0;
            var r = table.AddRow();
            r.Borders.Top.Width = 0;
            r[4].MergeRight = 1;
            r[4].AddParagraph(s);
            r[7].AddParagraph("Summe Haben");

            row[5].MergeRight = 1;
            row[5].AddParagraph(tempSteuer.Geld());
        }
        else
        {
            row[5].AddParagraph(s);
            row[6].AddParagraph(tempSteuer.Geld());
        }

        row.HorizontalBorders(Konstanten.DefaulTableLineWidth);
    }

    /// <summary>
    /// Adds the two heading rows of each journal table: mandant name, title, and period end date
    /// with abr and year. For example, abr 3 with Wj 2024 gives 3/24. These rows are followed by
    /// the captions for the eight columns of NewJournalTable.
    /// </summary>
    private void NewPageJournal(Fst fst, Table table, int abr)
    {
        var row = table.AddRow();
        row.Borders.Top.Width = 0;
        row[0].AddParagraph(fst.MandantenAdresse.Name).LeftAlignment();
        row[4].MergeRight(1).AddParagraph("Buchungsjournal").CenterAlignment();
        var s = fst.WjEnde.ToShortDateString();
        s += $"   {abr}/{fst.Wj % 1000}";
        row[7].AddParagraph(s).RightAlignment();

        var headerrow = table.AddRow();
        headerrow.AddCells("Datum", "Beleg", "Konto", "Gg-Konto", "Soll", "Haben", "Steuer", "Buchungstext")
            .HorizontalBorders(Konstanten.DefaulTableLineWidth);
    }

    /// <summary>
    /// Creates the table in the given section with eight columns totalling 18.3 cm, all
    /// right-aligned except the text column, so every table repeats the headings.
    /// </summary>
    private Table NewJournalTable(Section sec, Fst fst, int abr)
    {
        var table = sec.AddTable();
        table.Style = "Table";
        table.LeftPadding = 2;
        table.RightPadding = 2;
        table.TopPadding = 1;
        table.BottomPadding = 1;
        table.AddColumn("1.8cm").RightAlignment().NoVerticalBorder();
        table.AddColumn("1.4cm").RightAlignment().NoVerticalBorder();
        table.AddColumn("1.7cm").RightAlignment().NoVerticalBorder();
        table.AddColumn("1.7cm").RightAlignment().NoVerticalBorder();
        table.AddColumn("2.4cm").RightAlignment().NoVerticalBorder();
        table.AddColumn("2.4cm").RightAlignment().NoVerticalBorder();
        table.AddColumn("2.5cm").RightAlignment().NoVerticalBorder();
        table.AddColumn("4.4cm").LeftAlignment().NoVerticalBorder();
        NewPageJournal(fst, table, abr);
        return table;
    }
}
