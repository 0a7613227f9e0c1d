/*
 * Builds a printable MigraDoc document listing accounts, either from a standard chart selected by
 * the Ktr setting or from the client's own accounts. Print loads the settings record first, builds
 * a list of KtoEntry rows from the chosen source, then hands it to one of two layouts. Each page
 * is its own section, started by a page helper that first calls AddHeader and then adds the list
 * table. The layout with key columns puts 45 accounts on a page; the compact layout puts 90
 * accounts on a page, split into two side-by-side columns.
 */
using ZalnoMex.Interfaces;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using Utilities;
using Utilities.Extension;
using Utilities.Results;
using MoreLinq;

namespace ZalnoMex.Auswertung.Print;

public class PrintKontenDataService
{
    private readonly IKontenService _kontenService;

    private readonly IStammdatenService _stammdatenService;

    public PrintKontenDataService(IKontenService kontenService, IStammdatenService stammdatenService)
    {
        _kontenService     = kontenService;
        _stammdatenService = stammdatenService;
    }

    public async Task<Result<Document>> Print(bool mitFkt, bool mitPers, bool rahmen = false)
    {
        List<KtoEntry> konten;

        var fst = await _stammdatenService.GetFst()
                                          .ConfigureAwait(false);
        Document doc = new();
        doc.SetDefaultFont();

        if (rahmen)
        {
            // A Ktr value of 3 selects Opt03; every other value falls through to Opt04.
            var ktrDaten = fst.Ktr == 3 ? Ktr.Opt03 : Ktr.Opt04;
            konten = ktrDaten.Select(x => new KtoEntry(x.Von, x.Text, x.Bil, x.Guv, x.Bwa, (int) x.Stk))
                             .ToList();
        }
        else
        {
            var kto = await _kontenService.GetKonten()
                                          .ConfigureAwait(false);
            // Sach accounts are always kept; Pers accounts only when mitPers is true. In the
            // rahmen branch above, mitPers has no effect.
            konten = kto.Where(x => Ktr.IsSach(x.Nummer, fst.Stellen) || (mitPers && Ktr.IsPers(x.Nummer, fst.Stellen)))
                        .Select(x => new KtoEntry(x.Nummer, x.Text, x.Bil, x.Guv, x.Bwa, (int) x.Ustk))
                        .ToList();
        }

        if (!mitFkt)
            PrintOhneFkt(doc, fst, konten, rahmen);
        else
            PrintMitFkt(doc, fst, konten, rahmen);

        return Result.Ok(doc);
    }

    private void PrintMitFkt(Document doc, BaseObjects.Fst fst, IEnumerable<KtoEntry> konten, bool rahmen)
    {
        // Each batch of 45 becomes its own section and table, so 100 accounts give pages of 45, 45
        // and 10.
        var batches = konten.Batch(45);

        foreach (var b in batches)
        {
            var tab = NewPageMitFkt(fst, doc, rahmen);
            Row? r  = null;

            foreach (var (ktoEntry, j) in b.Select((x, i) => (x, i)))
            {
                r = tab?.AddRow();

                if (r is null)
                    continue;

                // Extra top padding on the first data row separates it from the underlined header
                // row.
                if (j == 0)
                    r.TopPadding = 7;

                // Key values of zero print as empty cells rather than "0", and the label goes
                // through SubstringSafe with a length of 30 to fit the 6cm column.
                r.AddCells(ktoEntry.Nummer.ToString(), ktoEntry.Text.SubstringSafe(0, 30),
                    ktoEntry.Bil != 0 ? ktoEntry.Bil.ToString() : "", ktoEntry.Guv != 0 ? ktoEntry.Guv.ToString() : "",
                    ktoEntry.Bwa != 0 ? ktoEntry.Bwa.ToString() : "", ktoEntry.Ustk != 0 ? ktoEntry.Ustk.ToString() : "");
            }

            // After the loop, r is the last row added for the batch; its padding and bottom border
            // close the list on that page.
            if (r is not null)
            {
                r.BottomPadding        = 7;
                r.Borders.Bottom.Width = 1;
            }
        }
    }

    private Table NewPageMitFkt(BaseObjects.Fst fst, Document doc, bool rahmen)
    {
        var     sec = doc.AddSection();
        AddHeader(sec, fst, rahmen);
        var tab = sec.AddTable();

        tab.Borders.Width  = 0;
        tab.RightPadding   = 2;
        tab.LeftPadding    = 4;
        tab.TopPadding     = 0;
        tab.BottomPadding  = 1;

        tab.AddColumn("1.4cm")
           .LeftAlignment();
        tab.AddColumn("6cm")
           .LeftAlignment();
        tab.AddColumn("2cm")
           .LeftAlignment();
        tab.AddColumn("2cm")
           .LeftAlignment();
        tab.AddColumn("2cm")
           .LeftAlignment();
        tab.AddColumn("2cm")
           .LeftAlignment();

        // The column captions are the first row of every page's table and are underlined.
        var r = tab.AddRow()
                    .AddCells("Konto", "Beschriftung", "Bilanz", "GuV", "BWA", "USt");

        r.Borders.Bottom.Width = 1;

        return tab;
    }

    private void PrintOhneFkt(Document doc, BaseObjects.Fst fst, IReadOnlyCollection<KtoEntry> konten, bool rahmen)
    {
        // Each group of up to 90 entries is materialised as a list so it can be indexed by
        // position.
        foreach (var seite in konten.Batch(90)
                                    .Select(x => x.ToList()))
        {
            var tab = NewPageOhneFkt(fst, doc, rahmen);
            var r = tab.AddRow()
                       .AddCells("Konto", "Beschriftung", "Konto", "Beschriftung");
            r.Borders.Bottom.Width  = 1;

            // Entries fill the left column first, then the right. With 45 entries, rows is 23: the
            // left holds entries 0 to 22 and the right holds entries 23 to 44. On the last row,
            // ElementAtOrDefault(45) yields null, so the right cells stay empty.
            var rows = (int) Math.Ceiling(seite.Count / 2d);

            for (var i = 0; i < rows; i++)
            {
                r = tab.AddRow();

                if (i == 0)
                    r.TopPadding = 7;

                var cell1 = seite[i];
                var cell2 = seite.ElementAtOrDefault(i + rows);

                r[0].AddParagraph(cell1.Nummer.ToString());
                r[1].AddParagraph(cell1.Text.SubstringSafe(0, 25));

                if (cell2 is not null)
                {
                    r[2].AddParagraph(cell2.Nummer.ToString());
                    r[3].AddParagraph(cell2.Text.SubstringSafe(0, 25));
                }
            }

            // r is the last data row here because a batch is never empty, so the loop above runs
            // at least once.
            r.BottomPadding        = 7;
            r.Borders.Bottom.Width = 1;
        }
    }

    private Table NewPageOhneFkt(BaseObjects.Fst fst, Document doc, bool rahmen)
    {
        var     sec = doc.AddSection();
        AddHeader(sec, fst, rahmen);
        var tab = sec.AddTable();

        tab.Borders.Width  = 0;
        tab.RightPadding   = 2;
        tab.LeftPadding    = 4;
        tab.TopPadding     = 0;
        tab.BottomPadding  = 1;

        // Account numbers are right-aligned so their digits line up, and labels are left-aligned.
        tab.AddColumn("1.5cm")
           .RightAlignment();
        tab.AddColumn("6.2cm")
           .LeftAlignment();
        tab.AddColumn("1.5cm")
           .RightAlignment();
        tab.AddColumn("6.2cm")
           .LeftAlignment();

        return tab;
    }

    private void AddHeader(Section sec, BaseObjects.Fst fst, bool rahmen)
    {
        // A one-row title table is added. For a chart it shows the title and today's date and then
        // returns. Otherwise it shows a merged title followed by a second table with client
        // number, WJ, chart name and date.
        var tab = sec.AddTable();
        tab.AddColumn("9.4cm")
           .LeftAlignment();
        tab.AddColumn("6cm")
           .RightAlignment();
        var r = tab.AddRow();
        r[0].Format.Font = Konstanten.BigBoldPrintFont;
        r.Borders        = null;
        r.BottomPadding  = 10;

        if (rahmen)
        {
            r[0].AddParagraph("KONTENRAHMEN " + (fst.Ktr == 3 ? "SKR03" : "SKR04"));
            r[0].Borders.Right.Width = 0;
            r[1].AddParagraph("Stand: " + DateTime.Now.ToShortDateString());

            return;
        }

        // The title cell spans both columns because the right cell is not used in this case.
        r[0].MergeRight(1)
            .AddParagraph("KONTENPLAN");

        tab = sec.AddTable();
        tab.AddColumn("3.1cm")
           .LeftAlignment();
        tab.AddColumn("3.1cm")
           .LeftAlignment();
        tab.AddColumn("3.1cm")
           .LeftAlignment();
        tab.AddColumn("6.1cm")
           .RightAlignment();
        r               = tab.AddRow()
                             .AddCellsWithoutBorders("Mandant: " + fst.SelectedNr, $"WJ: {fst.Wj}",
                          $"{(fst.Ktr == 3 ? "SKR03" : "SKR04")}", "Stand: " + DateTime.Now.ToShortDateString());
        r.Borders       = null;
        r.BottomPadding = 10;
    }

    /// <summary>
    /// Holds one printed line, so both sources map into the same shape. The Ustk key is converted
    /// to int at both construction sites in Print.
    /// </summary>
    private record KtoEntry(long Nummer, string Text, long Bil, long Guv, long Bwa, int Ustk);
}
