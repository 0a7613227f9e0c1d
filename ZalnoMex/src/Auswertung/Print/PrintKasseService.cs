/*
 * Prints a cash-book listing of one account's bookings, for either the current accounting period
 * or a single calendar month. Print collects the bookings where the account is the account or the
 * counter account, derives the opening balance, sorts by date and writes each booking through
 * AddLine, which sorts the amount into receipts or expenditures. Once the measured text height
 * reaches 43, AddLastKasseRow closes the page with its totals. The closing balance then becomes
 * the opening balance of the next page from NewPageKasse. von, ein and aus are the state carried
 * between these calls, with aus kept at zero or below.
 */
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using Utilities;
using Utilities.Extension;
using Utilities.Results;

namespace ZalnoMex.Auswertung.Print;

public class PrintKasseService
{
    private readonly IKontenService _kontenService;
    private readonly IStammdatenService _stammdatenService;
    private readonly IBuchungService _buchungService;

    public PrintKasseService(IKontenService kontenService, IStammdatenService stammdatenService,
        IBuchungService buchungService)
    {
        _kontenService = kontenService;
        _stammdatenService = stammdatenService;
        _buchungService = buchungService;
    }

    /// <summary>
    /// month is zero-based and only used when aktAbr is false; ggk and bestand choose what the
    /// third and seventh columns show.
    /// </summary>
    public async Task<Result<Document>> Print(bool aktAbr, long kontoNummer, int month, bool ggk, bool bestand)
    {
        var k = _kontenService.GetKto(kontoNummer).ConfigureAwait(false);
        if (await k == null)
            return Result.Fail<string>("Konto nicht gefunden obwohl es da sein müsste. Bitte beim Support melden");
        var fst = await _stammdatenService.GetFst().ConfigureAwait(false);

        k = _kontenService.GetKto(kontoNummer).ConfigureAwait(false);
        var konto = await k;
        var text = konto?.Text ?? "";

        var buchungen = await _buchungService.GetBuchungen().ConfigureAwait(false);
        // ReSharper disable once SimplifyLinqExpressionUseMethod
        buchungen = buchungen.Where(x => x.Konto == kontoNummer || x.GgKonto.WithoutExplicitStk == kontoNummer).ToList();
        if (buchungen.Count <= 0)
        {
            return Result.Fail<string>("Keine Buchungen auf dem Konto.");
        }

        decimal von = default;
        if (aktAbr)
        {
            // For the current period the opening balance is the account's balance from the
            // postings of all earlier periods; otherwise it stays zero.
            von = new SaldoLookup(await _kontenService.GetKonten().ConfigureAwait(false), buchungen.Where(x => x.Abr < fst.AktAbrNr))
                .GetSaldo(kontoNummer);
            // ReSharper disable once SimplifyLinqExpressionUseMethod
            buchungen = buchungen.Where(x => x.Abr == fst.AktAbrNr).ToList();
        }
        else
        {
            // ReSharper disable once SimplifyLinqExpressionUseMethod
            buchungen = buchungen.Where(x => x.Date.Month == month + 1).ToList();
        }

        // ReSharper disable once SimplifyLinqExpressionUseMethod
        buchungen = buchungen.OrderBy(x => x.Date).ToList();

        var doc = new Document()
        {
            DefaultPageSetup =
            {
                LeftMargin = 30
            }
        }.SetDefaultFont();
        decimal ein = default, aus = default;
        int lineCount = 0;
        // The first page is created before the loop, so the closing rows always have a table to go
        // into.
        var table = NewPageKasse(fst, doc, bestand, ggk, kontoNummer, text);
        
        for (var i = 0; i < buchungen.Count; i++)
        {
            var buchung = buchungen[i];
            // Checked before the next booking is added, so a page can pass 43 by the height of the
            // booking that crossed it. The next page opens with the old closing balance: von 100,
            // ein 50 and aus -30 carry 120 forward.
            if (lineCount >= 43)
            {
                lineCount = 0;
                AddLastKasseRow(table, von, ein, aus);
                table = NewPageKasse(fst, doc, bestand, ggk, kontoNummer, text);
                von = von + ein + aus;
                ein = default;
                aus = default;
            }

            var comment = buchung.Comment.SubstringSafe(0, 30);

            var textLines = comment.GetTextLineHeight(Konstanten.DefaultPrintFont,125);
            lineCount += textLines;

            // ein comes back as the return value and aus through ref, since AddLine updates both.
            ein = AddLine(kontoNummer, ggk, bestand, table, buchung, ein, i, buchungen, von, ref aus, comment);
        }

        AddLastKasseRow(table, von, ein, aus);
        return doc.Ok();
    }
    
    /// <summary>
    /// A booking is a receipt when a non-negative amount has the printed account as Konto, or a
    /// negative amount has it as counter account; otherwise it is an expenditure. ein grows and aus
    /// shrinks by the absolute amount.
    /// </summary>
    private static decimal AddLine(long kontoNummer, bool ggk, bool bestand, Table table, Bu buchung, decimal ein, int i,
        IReadOnlyList<Bu> buchungen, decimal an, ref decimal aus, string comment)
    {
        var row = table.AddRow();
        var b = buchung.Betrag.Abs().Geld0(false);
        if ((buchung.Betrag.InForeign >= decimal.Zero && kontoNummer == buchung.Konto)
            || (buchung.Betrag.InForeign < decimal.Zero && kontoNummer == buchung.GgKonto.WithoutExplicitStk))
        {
            row[0].AddParagraph(b);
            ein += buchung.Betrag.Abs().InForeign;
        }
        else
        {
            row[1].AddParagraph(b);
            aus -= buchung.Betrag.Abs().InForeign;
        }

        if (ggk && !bestand)
        {
            // Konto plus counter account minus the printed account leaves the other side: Konto
            // 1000 and GgKonto 4400, printed for 4400, gives 1000.
            row[2].AddParagraph((buchung.GgKonto.WithoutExplicitStk + buchung.Konto - kontoNummer).ToString());
        }
        else if (i + 1 < buchungen.Count && buchungen[i + 1].Date != buchung.Date)
        {
            // The running balance von + ein + aus appears only on the last booking of a date,
            // judged by the next booking in the list; the list's final booking gets none, and its
            // balance shows in the closing rows.
            row[2].AddParagraph((an + ein + aus).Geld0(false));
        }

        // else -> empty                        
        row[3].AddParagraph(buchung.Beleg);
        row[4].AddParagraph(buchung.Date.ToDateWithoutYearString());
        row[5].AddParagraph(comment);

        if (ggk && bestand)
        {
            // With both flags set, column 2 keeps the balance and the counter account moves to
            // column 6.
            row[6].AddParagraph((buchung.GgKonto.WithoutExplicitStk + buchungen[i].Konto - kontoNummer).ToString());
        }

        return ein;
    }

    /// <summary>
    /// Each page is its own section with a fresh seven-column table; the title row shows
    /// SelectedNr, the account number, its text and the current period with the year.
    /// </summary>
    private Table NewPageKasse(Fst fst, Document doc, bool bestand, bool ggk, long k, string text)
    {
        var sec = doc.AddSection();
        sec.PageSetup.TopMargin = 35;
        var table = sec.AddTable();
        table.Style = "Table";
        table.Borders.Width = 0;
        table.Borders.Left.Width = 0;
        table.Borders.Right.Width = 0;
        table.Rows.LeftIndent = 0;
        table.TopPadding = .5;
        table.BottomPadding = 3;
        table.AddColumn("2.8cm").RightAlignment();
        table.AddColumn("2.8cm").RightAlignment();
        table.AddColumn("2.5cm").RightAlignment();
        table.AddColumn("2.0cm").RightAlignment();
        table.AddColumn("2.0cm").LeftAlignment();
        var l = table.AddColumn("4.5cm").LeftAlignment();
        l.LeftPadding = 5;
        table.AddColumn("2.0cm").RightAlignment();
        var row = table.AddRow();
        row[0].AddParagraph(fst.SelectedNr);
        row[2].MergeRight(1).AddParagraph($"{k} ");
        row[4].AddParagraph(text);
        row[5].MergeRight(1).AddParagraph("Abr. " + fst.AktAbrNr + "/" + fst.Wj);

        var templateRow = table.AddRow();
        templateRow.Borders.Top.Width = 1;
        templateRow.Borders.Bottom.Width = 1;
        // The third caption follows bestand alone, and a seventh caption is added only when both
        // flags are set, matching AddLine's column 6.
        templateRow.AddCells("Einnahmen", "Ausgaben", bestand ? "Bestand" : "GgKonto", "Beleg", "Datum", "Text");
        if (ggk && bestand)
        {
            templateRow[6].AddParagraph("GgKonto");
        }

        return table;
    }

    /// <summary>
    /// Writes three closing rows: the page's receipts and expenditures, the opening and closing
    /// balance, and a check row whose two cells both equal an + ein. For example, with an 100, ein
    /// 50 and aus -30 the closing balance is 120 and the check row shows 150 twice.
    /// </summary>
    private void AddLastKasseRow(Table table, decimal an, decimal ein, decimal aus)
    {
        var row = table.AddRow();
        row.Borders.Top.Width = 1;
        var eAus = an + ein + aus;
        row[0].AddParagraph(ein.Geld());
        row[1].AddParagraph(aus.Abs().Geld());
        row[2].MergeRight = 2;
        row[2].AddParagraph("  Einnahmen / Ausgaben").LeftAlignment();
        var templateRow = table.AddRow();
        templateRow[0].AddParagraph(an.Geld());
        templateRow[1].AddParagraph(eAus.Geld());
        templateRow[2].MergeRight = 2;
        templateRow[2].AddParagraph("  Anfangs-/Endbestand").LeftAlignment();
        var checkRow = table.AddRow();
        checkRow[0].AddParagraph((an + ein).Geld());
        checkRow[1].AddParagraph((eAus - aus).Geld());
        checkRow[2].MergeRight = 2;
        checkRow[2].AddParagraph("  Gesamt").LeftAlignment();
        checkRow.Borders.Bottom.Width = 1;
    }
}
