/*
 * Builds a MigraDoc document for one order: the address block and heading from the address service
 * and the order, then a seven-column table of the lines followed by total rows taken from
 * Auftrag's computed amounts, and renders it to a print file.
 */
using MigraDocCore.DocumentObjectModel;
using Utilities;
using Utilities.Extension;
using Utilities.Interfaces;
using Utilities.Results;
using ZalnoMex.Interfaces;

namespace AdrDb.Services;

/// <summary>
/// Prints one order, offer or invoice: address, kind, number, date, the lines, and the net, VAT
/// and gross totals.
/// </summary>
public class PrintReService
{
    private readonly IAdressenService _adressenService;
    private readonly IPathService _pathService;

    public PrintReService(IAdressenService adressenService, IPathService pathService)
    {
        _adressenService = adressenService;
        _pathService = pathService;
    }

    /// <summary>
    /// Writes the document to the print file of the extension ("pdf", or "rtf" for Word), opens
    /// it and returns its path.
    /// </summary>
    public async Task<Result<ICustomPath>> Print(Auftrag auftrag, string ext)
    {
        // Without an address (null) there are no address lines and no customer number, but the
        // order still prints.
        var adr = await _adressenService.GetAdresse(auftrag.AdrId);
        var doc = new Document { DefaultPageSetup = { LeftMargin = 60 } }.SetDefaultFont();
        var sec = doc.AddSection();
        foreach (var zeile in (adr?.Anschrift.CreateVorschau() ?? "").Split('\n'))
        {
            sec.AddParagraph(zeile);
        }

        var kopf = sec.AddParagraph();
        kopf.Format.SpaceBefore = "2cm";
        kopf.AddFormattedText($"{auftrag.Art.ToFriendlyString()} Nr. {auftrag.Nr}", Konstanten.BigBoldPrintFont);
        sec.AddParagraph($"Datum: {auftrag.Datum.ToLongDateString()}");
        if (!string.IsNullOrEmpty(adr?.KdNr))
        {
            sec.AddParagraph($"Kunden-Nr.: {adr.KdNr}");
        }

        sec.AddParagraph().Format.SpaceAfter = "0.5cm";
        var table = sec.AddTable();
        table.TopPadding = 2;
        table.BottomPadding = 2;
        table.AddColumn("1cm");
        table.AddColumn("2cm");
        table.AddColumn("6cm");
        table.AddColumn("1.5cm").RightAlignment();
        table.AddColumn("2.5cm").RightAlignment();
        table.AddColumn("1.5cm").RightAlignment();
        table.AddColumn("2.5cm").RightAlignment();
        // Row 0 is the header, rows 1 to Posten.Count the lines, and the totals follow.
        var header = table.AddRow().AddCells("Pos.", "Art.-Nr.", "Bezeichnung", "Menge", "Einzelpreis", "USt", "Betrag");
        header.Borders.Bottom.Width = 1;
        for (var i = 0; i < auftrag.Posten.Count; i++)
        {
            var p = auftrag.Posten[i];
            table.AddRow().AddCells((i + 1).ToString(), p.ArtNr, p.Text, p.Menge.ToString(Konstanten.CultureInfo), p.Preis.Geld0(),
                Prozent(auftrag.Satz(p.Stk)), p.Betrag.Geld0());
        }

        // Net first, one row per VAT rate above zero from UstJeSatz, gross last; an order with 19
        // % and 7 % lines gets four total rows.
        var summen = new List<(string Text, decimal Betrag)> { ("Nettobetrag", auftrag.Netto) };
        summen.AddRange(auftrag.UstJeSatz.Select(x => ($"zzgl. {Prozent(x.Satz)} USt", x.Betrag)));
        summen.Add(("Gesamtbetrag", auftrag.Brutto));
        foreach (var (text, betrag) in summen)
        {
            var row = table.AddRow();
            // The text spans columns 2 to 5; the amount goes in the last column.
            row[2].MergeRight(3).AddParagraph(text);
            row[6].AddParagraph(betrag.Geld0());
        }

        // Rule above the first totals row: with 3 lines that is row 4.
        table.Rows[auftrag.Posten.Count + 1].Borders.Top.Width = 1;
        // The last row is always the gross total.
        table.Rows[table.Rows.Count - 1].Format.Font.Bold = true;

        // Errors from choosing the path and from rendering both come back as a failed Result with
        // the exception message.
        try
        {
            var path = _pathService.GetPrintPath(ext);
            await doc.RenderTo(path);
            return Result.Ok(path);
        }
        catch (Exception ex)
        {
            return Result.Fail<ICustomPath>("Der Ausdruck ist fehlgeschlagen.\n\n" + ex.Message);
        }
    }

    /// <summary>
    /// 0.19 as "19 %".
    /// </summary>
    private static string Prozent(decimal satz) => (satz * 100).ToString("0.##", Konstanten.CultureInfo) + " %";
}
