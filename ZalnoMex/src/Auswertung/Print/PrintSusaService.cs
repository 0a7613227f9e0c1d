/*
 * Builds a "Summen- und Saldenliste" as a MigraDoc document and, in parallel, a list of
 * semicolon-separated CSV lines from accounts, bookings and master data. Print loads the data and
 * builds the saldo lookups. It groups the selected account kinds by class and hands each kind to
 * AddKonten. AddKonten writes one row per account through AddKontenLine, class subtotals through
 * AddKlassenLines, and totals through SusaCreateLastRow, opening new pages through NewPageSusa.
 * The page counter is instance state that Print resets and NewPageSusa advances, so page numbers
 * run across all groups of one call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using ZalnoMex.Objects;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using Utilities;
using Utilities.Extension;
using Utilities.Results;
using Color = MigraDocCore.DocumentObjectModel.Color;
using Document = MigraDocCore.DocumentObjectModel.Document;
using Font = MigraDocCore.DocumentObjectModel.Font;
using Orientation = MigraDocCore.DocumentObjectModel.Orientation;
using Table = MigraDocCore.DocumentObjectModel.Tables.Table;
using Unit = MigraDocCore.DocumentObjectModel.Unit;

namespace ZalnoMex.Auswertung.Print
{
    public class PrintSusaService
    {
        /// <summary>
        /// Used both for the document's normal style and for measuring whether an account text fits
        /// its column.
        /// </summary>
        private const float FontSize = 8f;
        /// <summary>
        /// Only applied by ColorLinesAlternating, which runs only in landscape layout.
        /// </summary>
        private readonly Color _shadingColor = new Color(60, 100, 100, 100);
        private readonly IBuchungService _buchungService;
        private readonly IKontenService _kontenService;
        private readonly IStammdatenService _stammdatenService;
        /// <summary>
        /// Printed in each page header; NewPageSusa increments it after using it and Print resets
        /// it to 1.
        /// </summary>
        private int _pageCount = 1;

        public PrintSusaService(IBuchungService buchungService, IKontenService kontenService,
            IStammdatenService stammdatenService)
        {
            _buchungService = buchungService;
            _kontenService = kontenService;
            _stammdatenService = stammdatenService;
        }

        /// <summary>
        /// sach, deb and kredit select which account kinds are printed, each starting on a new
        /// section. nullen keeps accounts that have no entry in the saldo lookup. dat drops the
        /// date from page headers but not from the CSV header. quer switches to landscape with
        /// separate Soll and Haben columns.
        /// </summary>
        public async Task<Result<(Document doc, List<string> csvList)>> Print(bool sach, bool deb, bool kredit,
            bool nullen, bool dat, bool quer)
        {
            var doc = new Document();
            var style = doc.Styles
                .Normal;
            style.Font.Size = Unit.FromPoint(FontSize);
            style.Font.Name = Konstanten.DefaultPrintFont.Name;
            // Resetting here makes every document start at page 1 even when the same instance
            // prints repeatedly.
            _pageCount = 1;

            var fst = await _stammdatenService.GetFst()
                .ConfigureAwait(false);
            var buchungen = await _buchungService.GetBuchungen()
                .ConfigureAwait(false);
            // Sorting by number here fixes the order that later filtering and grouping start from.
            var konten =
                (await _kontenService.GetKonten()
                    .ConfigureAwait(false))
                .OrderBy(x => x.Nummer)
                .ToList();
            // Both lookups are built once from the full account list and all bookings and then
            // shared by every group.
            var salden = new SaldoLookup(konten, buchungen);
            // The null-forgiving operators assume GetFst returns a value; a null result would
            // throw on the next dereference.
            var abrSalden = new AbrSaldoLookup(fst!, konten, buchungen);
            var csvlist = new List<string>();
            var mult = fst!.StellenMult;
            // CSV header line starting with an empty field, e.g. AktAbrNr 3 and Wj 2024 give the
            // period text "3/24" followed by the long date.
            var csvZeile = $";{fst.SelectedNr} ";
            csvZeile = csvZeile + fst.MandantenAdresse.Name + " ";
            csvZeile += $"{fst.AktAbrNr}/{fst.Wj % 100}  ";
            csvZeile += fst.GetAktAbrBis()
                .ToLongDateString();
            csvlist.Add(csvZeile +
                        ";;;Abrechnungszahlen;;Jahreszahlen;;Salden;;EB-Soll;EB-Haben;Soll;Haben;Soll;Haben;Soll;Haben");

            // Without nullen, accounts whose number the saldo lookup does not contain are dropped
            // before any group is built.
            if (!nullen)
                konten = konten
                    .Where(konto => salden.ContainsNummer(konto.Nummer))
                    .ToList();

            if (sach)
            {
                // Grouping uses GetKlasse; the group order does not matter here because AddKonten
                // sorts groups by key and accounts by number.
                var grpSach = konten
                    .Where(x => Ktr.IsSach(x.Nummer, fst.Stellen))
                    .GroupBy(x => GetKlasse(x.Nummer, mult));
                await AddKonten(fst, doc, csvlist, dat, quer, salden, abrSalden, grpSach, "Sachkonten")
                    .ConfigureAwait(false);
            }

            if (deb)
            {
                var grpDebs = konten
                    .Where(x => Ktr.IsDeb(x.Nummer, fst.Stellen))
                    .GroupBy(x => GetKlasse(x.Nummer, mult));
                await AddKonten(fst, doc, csvlist, dat, quer, salden, abrSalden, grpDebs, "Debitoren")
                    .ConfigureAwait(false);
            }

            if (kredit)
            {
                var grpKreds = konten
                    .Where(x => Ktr.IsKred(x.Nummer, fst.Stellen))
                    .GroupBy(x => GetKlasse(x.Nummer, mult));
                await AddKonten(fst, doc, csvlist, dat, quer, salden, abrSalden, grpKreds, "Kreditoren")
                    .ConfigureAwait(false);
            }

            return Result.Ok((doc, csvlist))!;
        }

        /// <summary>
        /// Accumulates a running total over the whole group and a subtotal per class, starting the
        /// group on a fresh page. lineCount approximates rows on the current page: one per account
        /// plus three per class block. It counts three even when AddKlassenLines writes nothing.
        /// Before each page break the running total so far is written as the last row of the old
        /// page, without a CSV line.
        /// </summary>
        private async Task AddKonten(Fst fst, Document doc, List<string> csvlist, bool dat, bool quer,
            SaldoLookup salden,
            AbrSaldoLookup abrSalden, IEnumerable<IGrouping<int, Kto>> konten, string gruppenName)
        {
            var table = NewPageSusa(fst, doc, dat, quer);
            var summe = SaldoStruct.Empty;
            var summeAvz = AbrDataStruct.Empty;
            var lineCount = 0;
            var mult = fst.StellenMult;
            foreach (var grp in konten.OrderBy(x => x.Key))
            {
                var klasse = grp.Key;
                var zwischenSumme = SaldoStruct.Empty;
                var zwischenSummeAvz = AbrDataStruct.Empty;
                foreach (var konto in grp.OrderBy(x => x.Nummer))
                {
                    // && binds tighter than ||, so portrait breaks once 53 rows are counted and
                    // landscape once 40 are. The check runs before a row is written, and class
                    // blocks can push the count past the limit before the next check.
                    if (lineCount > 52 || quer && lineCount > 39)
                    {
                        SusaCreateLastRow(gruppenName, table, quer, summe, summeAvz);
                        table = NewPageSusa(fst, doc, dat, quer);
                        lineCount = 0;
                    }

                    var text = konto.Text.Trim();
                    // Accounts without their own text fall back to the name of their address, or
                    // to an empty string if there is none.
                    if (string.IsNullOrEmpty(text))
                        text = (await _kontenService.GetKontoAdresse(konto.Nummer)
                            .ConfigureAwait(false))?.Name ?? "";
                    // Cut to at most 40 characters, then shortened one character at a time until
                    // the measured height for a 4 cm width is no more than 1, so the name stays on
                    // one printed line.
                    text = text.SubstringSafe(0, 40);
                    while (text.GetTextLineHeight(new Font("Consolas", FontSize), Unit.FromCentimeter(4)
                        .Point) > 1)
                        text = text.SubstringSafe(0, -1);
                    text = text.Trim();
                    // Each account's values go into both the running group total and the current
                    // class subtotal, so both stay in step.
                    var saldo = salden.GetSaldoStruct(konto);
                    var abrSaldo = abrSalden.GetAbrSaldoStruct(konto, fst.AktAbrNr);
                    summe += saldo;
                    zwischenSumme += saldo;
                    summeAvz += abrSaldo;
                    zwischenSummeAvz += abrSaldo;
                    AddKontenLine(table, csvlist, quer, saldo, abrSaldo, konto.Nummer, text, mult);
                    lineCount++;
                }

                // Subtotals are passed by ref so AddKlassenLines can clear them after printing.
                AddKlassenLines(table, quer, klasse, ref zwischenSumme, ref zwischenSummeAvz);
                lineCount += 3;
            }

            SusaCreateLastRow(gruppenName, table, quer, summe, summeAvz, csvlist);
        }

        /// <summary>
        /// Writes one account row to the table and one CSV line. The table uses combined Soll/Haben
        /// strings in portrait and split columns in landscape. The CSV line is always in the split
        /// form.
        /// </summary>
        private void AddKontenLine(Table table, ICollection<string> csvlist, bool quer, SaldoStruct saldo,
            AbrDataStruct abrSaldo, long kontoNummer, string text, int mult)
        {
            // Numbers below 10000 × mult get a leading zero, e.g. with mult 1 the number 8400
            // becomes "08400", while 12345 stays as is.
            var kontoNr = kontoNummer / (10000L * mult) >= 1L
                ? kontoNummer.ToString()
                : $"0{kontoNummer}";
            var (ebSstr, ebHstr) = (saldo.EbS, saldo.EbH).ToSollUndHabenString();
            // Portrait shows the opening balance as one value built from EbH plus EbS, formatted
            // with its Soll or Haben side.
            var ebsStr = (saldo.EbH + saldo.EbS).FormatSollHaben();
            var avzsStr = abrSaldo.Avz.FormatSollHaben();
            var (avzSSstr, avzSHstr) = (abrSaldo.AvzS, abrSaldo.AvzH).ToSollUndHabenString();
            // Annual movements are printed as absolute values, so their side comes only from the
            // column.
            var jvzSstr = saldo.JvzS.Abs()
                .Geld();
            var jvzHstr = saldo.JvzH.Abs()
                .Geld();
            var saldoStr = saldo.Saldo.FormatSollHaben();
            var (saldoSstr, saldoHstr) = saldo.Saldo.ToSollUndHabenString();

            // Cell indexes must match the column count set by NewSuSaTable: 10 in landscape, 7 in
            // portrait.
            var row = table.AddRow()
                .NoHorizontalBorder();
            row[0].AddParagraph(kontoNr);
            row[1].AddParagraph(text);
            if (quer)
            {
                row[2].AddParagraph(ebSstr);
                row[3].AddParagraph(ebHstr);
                row[4].AddParagraph(avzSSstr);
                row[5].AddParagraph(avzSHstr);
                row[6].AddParagraph(jvzSstr);
                row[7].AddParagraph(jvzHstr);
                row[8].AddParagraph(saldoSstr);
                row[9].AddParagraph(saldoHstr);
            }
            else
            {
                row[2].AddParagraph(ebsStr);
                row[3].AddParagraph(avzsStr);
                row[4].AddParagraph(jvzSstr);
                row[5].AddParagraph(jvzHstr);
                row[6].AddParagraph(saldoStr);
            }

            csvlist.Add(
                $"{kontoNr};{text};{ebSstr};{ebHstr};{avzSSstr};{avzSHstr};{jvzSstr};{jvzHstr};{saldoSstr};{saldoHstr};");
        }

        /// <summary>
        /// Numbers below 1000 × mult fall into class 0; any other number is divided by 10 until one
        /// digit remains, giving its leading digit. With mult 1, 4711 gives 4 and 999 gives 0.
        /// </summary>
        private int GetKlasse(long nummer, int mult)
        {
            if (nummer < 1000 * mult)
                return 0;
            while (nummer >= 10)
                nummer /= 10;
            return (int)nummer;
        }

        /// <summary>
        /// Shades pairs of rows from index 5 on and leaves the last row, the total, unshaded. (i −
        /// 1) % 4 &lt; 2 shades rows 5 and 6, skips 7 and 8, shades 9 and 10, and so on.
        /// </summary>
        private void ColorLinesAlternating(Table table)
        {
            // Row.Count − 1 excludes the totals row that SusaCreateLastRow has just added.
            for (var i = 5; i < table.Rows.Count - 1; i++)
                if ((i - 1) % 4 < 2)
                    table.Rows[i].Shading.Color = _shadingColor;
        }

        /// <summary>
        /// Writes an empty row, a "Klasse n" subtotal row and another empty row, then clears both
        /// subtotals through ref. A class is skipped when its number exceeds 9, or when the saldo
        /// subtotal is empty and the settlement value is zero.
        /// </summary>
        private void AddKlassenLines(Table table, bool quer, int klasse, ref SaldoStruct zwischenSumme,
            ref AbrDataStruct zSummeAvz)
        {
            if (klasse > 9) return;
            if (zwischenSumme.IsEmpty())
                if (zSummeAvz.Avz == 0m)
                    return;

            // Spacer row before the subtotal; the third row added below closes the block, which
            // matches the three lines AddKonten counts.
            table.AddRow()
                .NoHorizontalBorder();
            var ebsStr = zwischenSumme.Eb.FormatSollHaben();
            var ebssStr = zwischenSumme.EbS.Geld();
            var ebshStr = zwischenSumme.EbH.Geld();
            var avzsStr = zSummeAvz.Avz.FormatSollHaben();
            var avzssStr = zSummeAvz.AvzS.Geld();
            var avzshStr = zSummeAvz.AvzH.Geld();
            var saldosStr = zwischenSumme.Saldo.FormatSollHaben();
            var saldossStr = zwischenSumme.SaldoS.Geld();
            var saldoshStr = zwischenSumme.SaldoH.Geld();
            var jvzsStr = zwischenSumme.JvzS.Abs()
                .Geld();
            var jvzhStr = zwischenSumme.JvzH.Abs()
                .Geld();
            var row = table.AddRow()
                .NoHorizontalBorder();
            row[1].AddParagraph($"Klasse {klasse}");
            if (quer)
            {
                row[2].AddParagraph(ebssStr);
                row[3].AddParagraph(ebshStr);
                row[4].AddParagraph(avzssStr);
                row[5].AddParagraph(avzshStr);
                row[6].AddParagraph(jvzsStr);
                row[7].AddParagraph(jvzhStr);
                row[8].AddParagraph(saldossStr);
                row[9].AddParagraph(saldoshStr);
            }
            else
            {
                row[2].AddParagraph(ebsStr);
                row[3].AddParagraph(avzsStr);
                row[4].AddParagraph(jvzsStr);
                row[5].AddParagraph(jvzhStr);
                row[6].AddParagraph(saldosStr);
            }

            table.AddRow()
                .NoHorizontalBorder();
            // Clearing through ref resets the caller's subtotals as well, not only these copies.
            zwischenSumme = SaldoStruct.Empty;
            zSummeAvz = AbrDataStruct.Empty;
        }

        /// <summary>
        /// Appends the totals row labelled t. AddKonten passes csvlist only for the final total of
        /// a group, so the carry-over totals written at page breaks appear only in the document.
        /// </summary>
        private void SusaCreateLastRow(string t, Table table, bool quer, SaldoStruct summe, AbrDataStruct summeAvz,
            ICollection<string>? csvlist = null)
        {
            var jvzsSt = summe.JvzS.Abs()
                .Geld();
            var jvzhSt = summe.JvzH.Abs()
                .Geld();
            var saldoSstr = summe.Saldo.FormatSollHaben();
            var avzSstr = summeAvz.Avz.FormatSollHaben();
            var ebsStr = summe.Eb.FormatSollHaben();
            // In this row the landscape Soll and Haben opening, settlement and saldo values are
            // all printed as absolute amounts.
            var ebssStr = summe.EbS.Abs()
                .Geld();
            var ebshStr = summe.EbH.Abs()
                .Geld();
            var avzssStr = summeAvz.AvzS.Abs()
                .Geld();
            var avzshStr = summeAvz.AvzH.Abs()
                .Geld();
            var saldossStr = summe.SaldoS.Abs()
                .Geld();
            var saldoshStr = summe.SaldoH.Abs()
                .Geld();

            // AddCells fills the row from column 0, so the empty string leaves the account column
            // blank and the label lands in the text column.
            var row = table.AddRow();
            if (quer)
                row.AddCells("", t, ebssStr, ebshStr, avzssStr, avzshStr, jvzsSt, jvzhSt, saldossStr, saldoshStr);
            else
                row.AddCells("", t, ebsStr, avzSstr, jvzsSt, jvzhSt, saldoSstr);
            if (csvlist != null)
            {
                var csvZeile = ";Summe;";
                csvZeile = csvZeile + ebssStr + ";";
                csvZeile = csvZeile + ebshStr + ";";
                csvZeile = csvZeile + avzssStr + ";";
                csvZeile = csvZeile + avzshStr + ";";
                csvZeile = csvZeile + jvzsSt + ";";
                csvZeile = csvZeile + jvzhSt + ";";
                csvZeile = csvZeile + saldossStr + ";";
                csvZeile = csvZeile + saldoshStr + ";";
                csvlist.Add(csvZeile);
            }

            // Shading runs after the totals row is added, so each finished landscape page is
            // colored once with the total excluded.
            if (quer) ColorLinesAlternating(table);
        }

        /// <summary>
        /// Adds a new section with its own table and writes the header rows for one page. Portrait
        /// has two header rows and landscape three. The header shows the settlement number and
        /// two-digit year, the date unless dat is set, and the current page number.
        /// </summary>
        private Table NewPageSusa(Fst fst, Document doc, bool dat, bool quer)
        {
            var sec = doc.AddSection();
            var table = NewSuSaTable(sec, fst.StellenMult, quer);
            if (quer)
            {
                sec.PageSetup.Orientation = Orientation.Landscape;
                // Plain numbers assigned to margins are taken as points by MigraDoc's Unit
                // conversion.
                sec.PageSetup.LeftMargin = 15;
                sec.PageSetup.TopMargin = 20;
                sec.PageSetup.BottomMargin = 20;
            }
            else
            {
                sec.PageSetup.LeftMargin = 25;
                sec.PageSetup.TopMargin = 40;
            }

            // E.g. AktAbrNr 3, Wj 2024, dat false and page 2 give "3/24  " plus the long date plus
            // "  2   ".
            var stand = $"{fst.AktAbrNr}/{fst.Wj % 100}";
            if (!dat)
                stand = stand + "  " + fst.GetAktAbrBis()
                    .ToLongDateString();
            stand += $"  {_pageCount}   ";

            var row = table.AddRow();
            row[0].AddParagraph(fst.SelectedNr);
            row[1].AddParagraph(fst.MandantenAdresse.Name);
            // In landscape the header row's inner borders are cleared so the title and the period
            // read as one borderless line over ten columns.
            if (quer)
            {
                row.NoTopBorder();
                row[0].Borders.Left.Width = 0;
                row[1].Borders.Right.Width = 0;
                row[2].Borders.Left.Width = 0;
                row[3].Borders.Right.Width = 0;
                // Spans columns 4 and 5 for the title; MergeRight(2) below spans columns 7 to 9
                // for the period text.
                row[4].MergeRight(1)
                    .AddParagraph("Summen- und Saldenliste")
                    .CenterAlignment();
                row[4].Borders.Left.Width = 0;
                row[4].Borders.Right.Width = 0;
                row[5].Borders.Right.Width = 0;
                row[6].Borders.Left.Width = 0;
                row[7].MergeRight(2)
                    .AddParagraph(stand)
                    .RightAlignment();
                row[9].Borders.Right.Width = 0;
            }
            else
            {
                // Portrait uses seven columns: the title spans columns 2 and 3, and the period
                // spans columns 4 to 6.
                row[2].MergeRight(1)
                    .AddParagraph("Summen- und Saldenliste")
                    .RightAlignment();
                row[4].MergeRight(2)
                    .AddParagraph(stand)
                    .RightAlignment();
            }

            row = table.AddRow();
            row[0].AddParagraph("Konto");
            row[1].AddParagraph("Bezeichnung");
            if (quer)
            {
                row.NoHorizontalBorder();
                row[2].MergeRight(1)
                    .AddParagraph("EB")
                    .CenterAlignment();
                row[4].MergeRight(1)
                    .AddParagraph("Abr.-Wert")
                    .CenterAlignment();
                row[6].MergeRight(1)
                    .AddParagraph("Jahreswert")
                    .CenterAlignment();
                row[8].MergeRight(1)
                    .AddParagraph("Saldo")
                    .CenterAlignment();

                // Third header row giving the Soll/Haben split under each merged heading; the
                // right border between each pair is removed.
                row = table.AddRow()
                    .NoTopBorder();
                row[2].AddParagraph("Soll")
                    .CenterAlignment();
                row[2].Borders.Right.Width = 0;
                row[3].AddParagraph("Haben")
                    .CenterAlignment();
                row[4].AddParagraph("Soll")
                    .CenterAlignment();
                row[4].Borders.Right.Width = 0;
                row[5].AddParagraph("Haben")
                    .CenterAlignment();
                row[6].AddParagraph("Soll")
                    .CenterAlignment();
                row[6].Borders.Right.Width = 0;
                row[7].AddParagraph("Haben")
                    .CenterAlignment();
                row[8].AddParagraph("Soll")
                    .CenterAlignment();
                row[8].Borders.Right.Width = 0;
                row[9].AddParagraph("Haben")
                    .CenterAlignment();
            }
            else
            {
                row[2].AddParagraph("EB");
                row[3].AddParagraph("Abrechnung");
                // One heading spans the two annual movement columns, Soll and Haben, in portrait.
                row[4].MergeRight(1)
                    .AddParagraph("Jahresverkehrszahlen");
                row[6].AddParagraph("Saldo");
            }

            _pageCount++;
            return table;
        }

        /// <summary>
        /// The first two column widths shift with mult but always add up to 5.4 cm. With mult 2 the
        /// account column is 1.5 cm and the text column 3.9 cm. Landscape adds eight amount columns
        /// and portrait five, giving the 10 and 7 cells the row writers index.
        /// </summary>
        private Table NewSuSaTable(Section sec, int mult, bool quer)
        {
            var tab = sec.AddTable();
            tab.Borders.Color = Color.Parse("black");
            tab.LeftPadding = 2;
            tab.RightPadding = 2;
            tab.TopPadding = 1;
            tab.BottomPadding = 1;
            var breite = 1.2;
            breite += 0.15 * mult;
            tab.AddColumn(Unit.FromCentimeter(breite))
                .LeftAlignment()
                .NoRightBorder().Borders.Left.Width = quer ? 1 : 0;
            breite = 4.2;
            breite -= 0.15 * mult;
            tab.AddColumn(Unit.FromCentimeter(breite))
                .NoVerticalBorder();
            if (quer)
            {
                tab.AddColumn("2.9cm").RightAlignment().NoRightBorder();
                tab.AddColumn("2.9cm").RightAlignment().NoLeftBorder();
                tab.AddColumn("2.9cm").RightAlignment().NoVerticalBorder();
                tab.AddColumn("2.9cm").RightAlignment().NoVerticalBorder();
                tab.AddColumn("2.7cm").RightAlignment().NoRightBorder();
                tab.AddColumn("2.7cm").RightAlignment().NoLeftBorder();
                tab.AddColumn("2.9cm").RightAlignment().NoVerticalBorder();
                tab.AddColumn("2.9cm").RightAlignment().NoLeftBorder();
            }
            else
            {
                tab.AddColumn("3cm").RightAlignment().NoVerticalBorder();
                tab.AddColumn("3cm").RightAlignment().NoVerticalBorder();
                tab.AddColumn("2.6cm").RightAlignment().NoVerticalBorder();
                tab.AddColumn("2.6cm").RightAlignment().NoVerticalBorder();
                tab.AddColumn("3cm").RightAlignment().NoVerticalBorder();
            }

            return tab;
        }
    }
}
