/*
 * Builds a printable MigraDoc document that lists each profit-and-loss position with the accounts
 * behind it and their balances, optionally with prior-year figures beside them. Data comes from
 * the account, booking, master-data and prior-year services and passes through SaldoLookup and
 * GuvBuilder.GetPosten, whose positions and account assignments drive the table rows. Positions of
 * both years are paired by number. Each position is followed by its account lines, an optional
 * subtotal and a thin spacer row, and the table ends with a profit row.
 */
#nullable enable

using ZalnoMex.Auswertung.Builder;
using ZalnoMex.Auswertung.Builder.Objects;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using MoreLinq;
using Utilities;
using Utilities.Extension;
using Utilities.Results;

namespace ZalnoMex.Auswertung.Print;

public class PrintGuVKontenService
{
    private readonly IKontenService _kontenService;
    private readonly IBuchungService _buchungService;
    private readonly IStammdatenService _stammdatenService;
    private readonly IVorjahrService _vorjahrService;

    public PrintGuVKontenService(IKontenService kontenService, IBuchungService buchungService,
        IVorjahrService vorjahrService, IStammdatenService stammdatenService)
    {
        _kontenService = kontenService;
        _buchungService = buchungService;
        _vorjahrService = vorjahrService;
        _stammdatenService = stammdatenService;
    }

    /// <summary>
    /// vj adds a prior-year column. p43 is passed to GuvBuilder.GetPosten for both years.
    /// </summary>
    public async Task<Result<Document>> PrintKonten(bool vj = false, bool p43 = false)
    {
        decimal vjGewinn = 0;
        var fst = await _stammdatenService.GetFst();
        var vjGv = new List<GuvPosten>();
        var vjGvKonten = new List<GuvKontenPosten>();

        var konten = await _kontenService.GetKonten();
        var buchungen = await _buchungService.GetBuchungen();
        SaldoLookup lookup = new SaldoLookup(konten, buchungen);

        var vjData = await _vorjahrService.GetVj();
        // Without prior-year data these lists are empty, so prior-year lookups find nothing and
        // prior-year cells fall back to empty or "0,00" values.
        var vjKonten = vjData?.Konten ?? new ValueList<Kto>();
        var vjBuchungen = vjData?.Buchungen ?? new ValueList<Bu>();
        SaldoLookup vjLookup = new SaldoLookup(vjKonten.ToList(), vjBuchungen.ToList());

        var (gv, gvKonten) = GuvBuilder.GetPosten(konten, buchungen, p43);

        // Profit is the sum of the Umsatz values of all current-year positions.
        var gewinn = gv.Sum(t => t.Umsatz);

        if (vj)
        {
            (vjGv, vjGvKonten) = GuvBuilder.GetPosten(vjKonten.ToList(), vjBuchungen.ToList(), p43);

            vjGewinn += vjGv.Sum(t => t.Umsatz);
        }

        var doc = new Document().SetDefaultFont();
        var section = doc.AddSection();
        section.PageSetup.TopMargin = 100;
        section.PageSetup.LeftMargin = 100;

        var paragraph = section.AddParagraph();
        var font = new Font("Arial", 14) { Bold = true };
        paragraph.AddFormattedText("KONTENNACHWEIS ZUR GUV", font);
        paragraph.AddLineBreak();
        paragraph.AddLineBreak();
        paragraph.AddText($"Vom {fst.WjAnfang:d. MMMM yyyy} bis zum {fst.WjEnde:d. MMMM yyyy}");
        paragraph.AddLineBreak();
        paragraph.AddLineBreak();

        var table = section.AddTable().NoBorder();
        table.Style = "Table";
        table.Rows.LeftIndent = 0;
        table.TopPadding = 1;
        table.BottomPadding = 1;

        table.AddColumn("7cm").LeftAlignment();
        table.AddColumn("3cm").RightAlignment();
        table.AddColumn("3cm").RightAlignment();

        // With vj the right column holds the prior year. Otherwise both amount columns carry the
        // currency sign, because the middle column shows account amounts and the right column
        // shows totals.
        var row = table.AddRow();
        row[1].AddParagraph("€");
        row[2].AddParagraph(vj ? "Vorjahr" : "€");
        row.Borders.Bottom.Width = 1;
        row.BottomPadding = 0.2;
        // A 2-point row with a 2-point font acts as a thin spacer.
        row = table.AddRow();
        row.Height = 2;
        row.Format.Font.Size = 2;

        // The full outer join on Nummer yields a null on one side for a position that exists in
        // only one year. Without vj, vjGv is empty, so every pair has a current position.
        var libg = gv.FullGroupJoin(vjGv, x => x.Nummer, x => x.Nummer, (_, pos, vpos) => (pos: pos.FirstOrDefault(), vpos: vpos.FirstOrDefault()));

        foreach ((GuvPosten?, GuvPosten?) posten in libg)
        {
            var (pos, vpos) = posten;
            if (pos == null && !vj) continue;

            row = table.AddRow();
            row[0].AddParagraph(string.IsNullOrEmpty(pos?.Text) ? vpos?.Text ?? "" : pos.Text);
            // An account belongs to a position when its Posten.Nummer lies in that position's
            // hundred-block; for example, position 12 takes 1200 to 1299. A null position makes
            // the lifted comparisons false and leaves the list empty.
            var kp = gvKonten.Where(x => x.Posten.Nummer >= pos?.Nummer * 100 && x.Posten.Nummer < pos?.Nummer * 100 + 100).ToList();
            var vjKP = vjGvKonten.Where(x => x.Posten.Nummer >= vpos?.Nummer * 100 && x.Posten.Nummer < vpos?.Nummer * 100 + 100).ToList();
            // Union merges accounts that appear in both years into one line, and the ordering
            // prints them by ascending number.
            List<long> ids = kp.Select(x => x.Konto).Union(vjKP.Select(x => x.Konto)).ToList().OrderBy(x => x).ToList();
            foreach (long nr in ids)
            {
                row = table.AddRow();
                row.TopPadding = 3;
                Kto? kt = await _kontenService.GetKto(nr);
                Kto? vKt = null;
                if (vj)
                {
                    vKt = vjKonten.FirstOrDefault(t => t.Nummer == nr);
                }

                string text = $"   {nr} ";
                if (kt != null)
                {
                    text += kt.Text;
                }
                else if (vj)
                {
                    text += vKt?.Text;
                }

                // The label is indented three spaces and cut to 30 characters so it fits the 7cm
                // column.
                row[0].AddParagraph(text.SubstringSafe(0, 30));
                // With exactly one current-year account and no prior-year column, the balance goes
                // straight into the total column and no subtotal follows. kp counts only
                // current-year accounts.
                if (kp.Count == 1 && !vj)
                {
                    row[2].AddParagraph(lookup.GetSaldo(kt).Geld0());
                }
                else
                {
                    row[1].AddParagraph(lookup.GetSaldo(kt).Geld0());
                }

                if (vj)
                {
                    // The prior-year balance is read through the prior-year lookup, with the
                    // account taken from the prior-year account list.
                    row[2].AddParagraph(vjLookup.GetSaldo(vKt).Geld0());
                }
                
                row.TopPadding = 0.4;
                row.BottomPadding = 0.4;
            }

            // Underlines the last account row so the subtotal below reads as its sum.
            if (kp.Count > 1)
            {
                row[1].Borders.Bottom.Width = 1;
                if (vj)
                {
                    row[2].Borders.Bottom.Width = 1;
                }
            }

            // Subtotals show the position's Umsatz, or "0,00" when the position is missing in that
            // year.
            if (vj && kp.Count > 1)
            {
                row = table.AddRow();
                row[1].AddParagraph(pos?.Umsatz.Geld0() ?? "0,00");
                row[2].AddParagraph(vpos?.Umsatz.Geld0() ?? "0,00");
            }
            else if (kp.Count > 1)
            {
                row[2].AddParagraph(pos?.Umsatz.Geld0() ?? "0,00");
            }

            row = table.AddRow();
            row.Height = 2;
            row.Format.Font.Size = 2;
        }

        // With vj the current-year profit goes in the middle column and the prior-year profit on
        // the right; otherwise the profit sits in the total column.
        row = table.AddRow().HorizontalBorders(1);
        row[0].AddParagraph("Gewinn");
        if (vj)
        {
            row[1].AddParagraph(gewinn.Geld0());
            row[2].AddParagraph(vjGewinn.Geld0());
        }
        else
        {
            row[2].AddParagraph(gewinn.Geld0());
        }

        return Result.Ok(doc);
    }
}
