/*
 * Builds a paginated open-item list as a MigraDoc document from master data, addresses, accounts
 * and bookings. Print loads these, builds one SaldoLookup, then narrows the accounts by number
 * range and saldo sign. For each remaining account it fetches open items from the accounts
 * service, filters and sorts them, and writes an account row plus one row per item into the
 * current page's table. GetNewPageOpos adds a section with a borderless table, and GetOposTable
 * gives it nine columns and two heading rows. Print calls GetNewPageOpos again when a page passes
 * 59 rows, carrying the running total across pages.
 */
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;

using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;

using Utilities.Extension;
using Utilities.Results;
using Utilities.Interfaces;

using Row = MigraDocCore.DocumentObjectModel.Tables.Row;

namespace ZalnoMex.Auswertung.Print;
public class PrintOposService
{
    private readonly IKontenService _kontenService;
    private readonly IBuchungService _buchungService;
    private readonly IAdressenService _adressenService;
    private readonly IStammdatenService _stammdatenService;
    private readonly IDateTimeNowService _dateTimeNowService;

    public PrintOposService(IKontenService kontenService, IBuchungService buchungService, IAdressenService adressenService, IStammdatenService stammdatenService, IDateTimeNowService dateTimeNowService)
    {
        _kontenService = kontenService;
        _buchungService = buchungService;
        _adressenService = adressenService;
        _stammdatenService = stammdatenService;
        _dateTimeNowService = dateTimeNowService;
    }

    /// <summary>
    /// Builds the open-item list as a MigraDoc document; fails before any data is read when a date
    /// filter (vor or nach) is requested without a date.
    /// </summary>
    public async Task<Result<Document>> Print(long ktoStart, long ktoEnd, bool mitGgk, bool nurFaellig, bool sortDat, bool sortAlph, bool offPosSaldo, bool offNegSaldo, bool vor, bool nach, NodaTime.LocalDate datum)
    {
        // A request to filter before or after the date is rejected here when no date is given
        // (the dialog passes Konstanten.MinDate then).
        if ((vor || nach) && datum == Utilities.Konstanten.MinDate)
        {
            return Result.Fail("Das angegebene Datum ist nicht korrekt");
        }

        // fst supplies the account digit count (Stellen), the due-day count, the dunning day
        // offsets and the heading data.
        var fst = await _stammdatenService.GetFst().ConfigureAwait(false);

        var doc = new Document().SetDefaultFont(8);
        Row row;

        var alleAdressen = await _adressenService.GetAdressen().ConfigureAwait(false);
        var adr = alleAdressen.ToList();

        // The first table is created before the loop, so the headings appear even when no account
        // produces rows.
        var tab = GetNewPageOpos(fst, doc, mitGgk);
        decimal total;
        total = 0;
        var faellig = fst.Faelligkeit;
        var mahnTage = fst.MahnTage;

        var konten = await _kontenService.GetKonten().ConfigureAwait(false);
        var buchungen = await _buchungService.GetBuchungen().ConfigureAwait(false);

        // The lookup is built from every account before the range filter below narrows the list.
        var salden = new SaldoLookup(konten, buchungen);
        konten = konten.Where(x => x.Nummer >= ktoStart && x.Nummer <= ktoEnd).ToList();

        if (sortAlph)
        {
            konten = konten.OrderBy(x => x.Text).ToList()!;
        }

        // count holds the rows on the current page; seite is the number of the next page, used in
        // the carry-over texts.
        var count = 0;
        var seite = 2;
        foreach (var k in konten)
        {
            // For debtor accounts, offPosSaldo keeps only a saldo above zero and offNegSaldo only
            // one below zero; for example, a saldo of 0 is skipped under either flag.
            if (Ktr.IsDeb(k.Nummer, fst.Stellen) && ((offPosSaldo && salden.GetSaldo(k) <= 0) || (offNegSaldo && salden.GetSaldo(k) >= 0))) { continue; }
            // For creditor accounts the sign test is mirrored, so offPosSaldo keeps only a saldo
            // below zero.
            if (Ktr.IsKred(k.Nummer, fst.Stellen) && ((offPosSaldo && salden.GetSaldo(k) >= 0) || (offNegSaldo && salden.GetSaldo(k) <= 0))) { continue; }

            var buchungen2 = await _buchungService.GetBuchungen().ConfigureAwait(false);
            var offenePosten = await _kontenService.GetKontoOposList(buchungen2, k.Nummer, salden).ConfigureAwait(false);
            if (nurFaellig)
            {
                // Keeps items whose absolute day distance from today is at least Faelligkeit; with
                // Faelligkeit 30, an item from 40 days ago stays and one from 10 days ago is
                // dropped.
                offenePosten = offenePosten.Where(x => Math.Abs(NodaTime.Period.Between(_dateTimeNowService.GetDateNow(), x.Date, NodaTime.PeriodUnits.Days).Days) >= faellig).ToList();
            }
            if (vor)
            {
                // Both date filters include datum itself, so setting vor and nach together leaves
                // only items on that day.
                offenePosten = offenePosten.Where(x => x.Date.CompareTo(datum) <= 0).ToList();
            }
            if (nach)
            {
                offenePosten = offenePosten.Where(x => x.Date.CompareTo(datum) >= 0).ToList();
            }

            // An account with no items left after filtering gets no rows at all, not even its
            // header row.
            if (offenePosten.Count == 0) { continue; }

            if (sortDat)
            {
                // OrderBy is stable, so items with the same date keep the order the service
                // returned.
                offenePosten = offenePosten.OrderBy(a => a, Comparer<Bu>.Create((a, b) => a.Date.CompareTo(b.Date))).ToList();
            }

            // Holds the last printed Beleg so that consecutive items with the same Beleg show it
            // only once; it restarts for each account.
            var ktoBeleg = string.Empty;
            row = tab.AddRow();
            count++;
            row[0].AddParagraph(k.Nummer.ToString());
            decimal saldo = 0;

            // The name falls back from the account text to the first item comment, then to the
            // address whose KdNr equals the account number.
            if (!string.IsNullOrEmpty(k.Text))
            {
                row[1].AddParagraph(k.Text);
            }
            else
            {
                var bu = offenePosten.FirstOrDefault(x => !string.IsNullOrEmpty(x.Comment));

                if (bu is not null)
                {
                    row[1].AddParagraph(bu.Comment);
                }
                else
                {
                    var adresse = adr.FirstOrDefault(x => x.KdNr == k.Nummer.ToString());
                    if (!string.IsNullOrEmpty(adresse?.Anschrift.Vorname))
                    {
                        row[1].AddParagraph(adresse.Anschrift.Name1 + ", " + adresse.Anschrift.Vorname);
                    }
                    else
                    {
                        row[1].AddParagraph(adresse?.Anschrift.Name1 ?? "");
                    }
                }
            }


            foreach (var b in offenePosten)
            {
                if (ktoBeleg != b.Beleg)
                {
                    ktoBeleg = b.Beleg;
                    row = tab.AddRow();
                    row[2].AddParagraph(b.Beleg);
                }
                else
                {
                    row = tab.AddRow();
                }

                count++;
                if (mitGgk)
                {
                    // Shows whichever side of the booking is not the current account.
                    row[3].AddParagraph(b.Konto == k.Nummer ? b.GgKonto.ToString() : b.Konto.ToString());
                }
                // Signed amount of the booking as seen from this account; the sum of these becomes
                // the account's open saldo.
                var saldiiert = b.GetUpdateSaldo(k.Nummer);
                row[4].AddParagraph(b.Date.ToShortDateString());

                // Due date is the booking date plus Faelligkeit days.
                row[5].AddParagraph(b.Date.PlusDays(fst.Faelligkeit).ToShortDateString());

                var mahnst = Math.Abs(NodaTime.Period.Between(_dateTimeNowService.GetDateNow(), b.Date, NodaTime.PeriodUnits.Days).Days);
                var mahnstufe = 0;

                // Thresholds are tested from highest to lowest: with Faelligkeit 30 and MahnTage
                // 10, 20, 30, an item 45 days old exceeds 40 but not 50, so it gets level 1.
                // MahnTage needs at least three entries.
                if (mahnst > faellig + mahnTage[2])
                {
                    mahnstufe = 3;
                }
                else if (mahnst > faellig + mahnTage[1])
                {
                    mahnstufe = 2;
                }
                else if (mahnst > faellig + mahnTage[0])
                {
                    mahnstufe = 1;
                }

                // Level 0 leaves the MS column empty.
                if (mahnstufe != 0)
                {
                    row[6].AddParagraph(mahnstufe.ToString());
                }

                // Non-negative amounts get eight no-break spaces appended, so in the right-aligned
                // column they sit left of negative amounts, splitting the column into Soll and
                // Haben positions.
                if (saldiiert >= 0)
                {
                    row[7].AddParagraph(Math.Abs(saldiiert).Geld() + "\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0");
                }
                else
                {
                    row[7].AddParagraph(Math.Abs(saldiiert).Geld());
                }

                saldo += saldiiert;
            }

            // row is now the last item's row, so the account saldo is written on it; the trailing
            // minus or no-break space keeps the digits aligned.
            row[8].AddParagraph(saldo >= 0 ? $"*** {Math.Abs(saldo).Geld()}{'\u00A0'}" : $"*** {Math.Abs(saldo).Geld()}-");
            total += saldo;
            // The break is checked only after a whole account, so accounts are never split and a
            // page can run past 59 rows.
            if (count <= 59) { continue; }
            // Starts at 1 because the carry-over row added on the new page counts as its first
            // row.
            count = 1;
            row = tab.AddRow();
            row.Borders.Top.Width = 1;
            row.Borders.Bottom.Width = 1;
            row.TopPadding = 3;
            row.BottomPadding = 5;

            row[0].MergeRight = 1;
            row[0].AddParagraph($"ÜBERTRAG AUF SEITE {seite}");

            row[8].AddParagraph(total >= 0 ? $"{Math.Abs(total).Geld()}{'\u00A0'}" : $"{Math.Abs(total).Geld()}-");

            // Each new page is a new section with its own table and heading rows.
            tab = GetNewPageOpos(fst, doc, mitGgk);
            row = tab.AddRow();
            row[1].AddParagraph($"Übertrag von Seite {seite - 1}");
            row[8].AddParagraph(total >= 0 ? $"{Math.Abs(total).Geld()}{'\u00A0'}" : $"{Math.Abs(total).Geld()}-");
            seite += 1;

        }
        // The sum row goes into the last page's table after all accounts.
        row = tab.AddRow();
        row.Borders.Top.Width = 1;
        row.Borders.Bottom.Width = 1;
        row.TopPadding = 3;
        row.BottomPadding = 5;

        // The date here is taken from the system clock, not from _dateTimeNowService.
        row[0].MergeRight(1).AddParagraph($"SUMME {DateTime.Now:dd.MM.yy}");

        // Positive totals get "+", negative ones a trailing minus as on the account rows, zero a
        // space.
        if (total > 0)
        {
            row[8].AddParagraph(Math.Abs(total).Geld() + "+");
        }
        else
        {
            row[8].AddParagraph(Math.Abs(total).Geld() + (total < 0 ? "-" : "\u00A0"));
        }
        return Result.Ok(doc);
    }

    /// <summary>
    /// Adds a section with fixed margins and a borderless, tightly padded table, fills in the
    /// columns and headings, and returns the table for Print to append rows to.
    /// </summary>
    private Table GetNewPageOpos(Fst fst, Document doc, bool mitGgk)
    {
        var page = doc.AddSection();

        page.PageSetup.LeftMargin = 40;
        page.PageSetup.TopMargin = 50;


        var table = page.AddTable().NoBorder();

        table.RightPadding = 1;
        table.LeftPadding = 1;
        table.TopPadding = 0;
        table.BottomPadding = 1;

        GetOposTable(fst, table, mitGgk);
        return table;
    }

    private void GetOposTable(Fst fst, MigraDocCore.DocumentObjectModel.Tables.Table tab, bool mitGgk)
    {
        // The first two column widths scale with the account digit count around a base of 5. With
        // Stellen 7, they are 1.34cm and 3.76cm, so together they always take 5.1cm.
        var stellen = fst.Stellen - 5;
        double a = 1.1;
        a += 0.12 * stellen;
        tab.AddColumn(Unit.FromCentimeter(a)).LeftAlignment();
        a = 4;
        a -= 0.12 * stellen;
        tab.AddColumn(Unit.FromCentimeter(a)).LeftAlignment();

        tab.AddColumn("1.8cm").RightAlignment();
        // Without counter-accounts, column 3 stays at zero width, so the indices 3 to 8 used in
        // Print remain valid.
        tab.AddColumn(mitGgk ? "1.8cm" : "0cm").RightAlignment();
        tab.AddColumn("1.5cm").RightAlignment();
        tab.AddColumn("2cm").RightAlignment();
        tab.AddColumn("0.6cm").RightAlignment();
        tab.AddColumn("3.1cm").RightAlignment();
        tab.AddColumn("2.3cm").RightAlignment();
        // Title row with company number and name, the list title, and the period end date with
        // period number and business year.
        var row = tab.AddRow();
        row.Borders.Top.Width = 1;
        row.Borders.Bottom.Width = 1;
        row.TopPadding = 3;
        row.BottomPadding = 5;

        row[0].MergeRight = 1;
        row[0].AddParagraph(fst.SelectedNr + " " + fst.MandantenAdresse.Name);
        row[2].MergeRight(4).AddParagraph("OP-Liste").CenterAlignment();
        row[7].MergeRight(1).AddParagraph($"{fst.GetAktAbrBis().ToLongDateString()} {fst.AktAbrNr}/{fst.Wj} 1");

        // Column heading row, matching the cell indices Print fills.
        row = tab.AddRow();
        row.Borders.Bottom.Width = 1;
        row.TopPadding = 3;
        row.BottomPadding = 5;

        row[0].AddParagraph("Konto");
        row[1].AddParagraph("Bezeichnung");
        row[2].AddParagraph("Beleg");
        if (mitGgk)
        {
            row[3].AddParagraph("Gg-Konto");
        }
        row[4].AddParagraph("Datum");
        row[5].AddParagraph("Fälligk.");
        row[6].AddParagraph("MS");
        row[7].AddParagraph("Soll / Haben");
        row[8].AddParagraph("Offen");
    }
}
