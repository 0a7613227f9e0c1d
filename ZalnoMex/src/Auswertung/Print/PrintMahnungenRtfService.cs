/*
 * Builds RTF dunning letters, or a plain-text summary list, for every account in a number range
 * that still has overdue open invoices. Each letter starts from an RTF template whose placeholders
 * are filled with the account's and the client's address and bank data. An open-items table is
 * built with MigraDoc, rendered to RTF, stripped of its document header and spliced in at the
 * "[Table]" placeholder. Letters after the first use a header-less copy of the template prefixed
 * with a page break, so joining them and adding one closing brace yields a single RTF document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDoc.RtfRendering;
using NodaTime;
using Utilities;
using Utilities.Extension;
using Utilities.Interfaces;

namespace ZalnoMex.Auswertung.Print;

public class PrintMahnungenRtfService
{
    private readonly IKontenService _kontenService;
    private readonly IBuchungService _buchungService;
    private readonly IStammdatenService _stammdatenService;
    private readonly IDateTimeNowService _dateTimeNowService;
    private readonly IVorlagenService _vorlagenService;

    public PrintMahnungenRtfService(IKontenService kontenService, IBuchungService buchungService,
        IStammdatenService stammdatenService, IDateTimeNowService dateTimeNowService, IVorlagenService vorlagenService)
    {
        _kontenService = kontenService;
        _buchungService = buchungService;
        _stammdatenService = stammdatenService;
        _dateTimeNowService = dateTimeNowService;
        _vorlagenService = vorlagenService;
    }

    /// <summary>
    /// Returns false when the range is reversed or no account produced output. Otherwise it writes
    /// either the summary list (printListe) or the joined letters to file, opens it, and returns
    /// true.
    /// </summary>
    public async Task<bool> Print(IProgress<int>? progress, long ktoStart, long ktoEnd, ICustomPath file,
        bool printListe)
    {
        if (ktoStart > ktoEnd) return false;

        var fst = await _stammdatenService.GetFst().ConfigureAwait(false);
        var first = true;
        var vorlage = await _vorlagenService.GetMahnVorlage().ConfigureAwait(false);
        var liste = new StringBuilder();
        var ma = fst.MandantenAdresse;
        var faellig = fst.Faelligkeit;
        var mahnTage = fst.MahnTage;
        var textList = new List<string>();

        // The first letter keeps the template's RTF header; only its final closing brace is
        // dropped so further letters can follow inside the same document.
        var text = await Help.GetAndFixRtfVorlage(vorlage).ConfigureAwait(false);
        text = text.SubstringSafe(0, text.Length - 1);

        // Later letters use the unprocessed template with its header and final brace removed,
        // behind a "\page" break. This template does not pass through GetAndFixRtfVorlage.
        var text3 = await vorlage.ReadAllTextAsync().ConfigureAwait(false);
        text3 = text3.SubstringSafe(0, text3.Length - 1);
        text3 = text3.SubstringSafe(6); // ersten 6 Zeichen löschen ("{\rtf1")
        text3 = "\n\\page\n" + text3;

        var konten = await _kontenService.GetKonten().ConfigureAwait(false);
        var buchungen = await _buchungService.GetBuchungen().ConfigureAwait(false);

        var salden = new SaldoLookup(konten, buchungen);

        // Only accounts whose balance from SaldoLookup exceeds 99 are considered.
        foreach (var kto in konten
                     .Where(x => x.Nummer >= ktoStart && x.Nummer <= ktoEnd)
                     .Where(k => salden.GetSaldo(k) > 99))
        {
            // Reports the offset of the account number within the requested range, not a count of
            // processed accounts.
            progress?.Report((int)(kto.Nummer - ktoStart));
            var bList = await _kontenService.GetKontoOposList(buchungen, kto.Nummer, salden).ConfigureAwait(false);
            var set = bList.ToList();

            if (set.Count == 0) continue;
            // Sorting by Beleg keeps all postings of one receipt adjacent, which the grouping loop
            // below relies on.
            set = set.OrderBy(bu => bu.Beleg).ToList();
            // Invoices not yet due are removed; payments and credits stay and still reduce the
            // amount. An account left without a due invoice gets no letter.
            set.RemoveAll(bu => bu.GetUpdateSaldo(kto.Nummer) > 0 &&
                                (bu.Faellig == Konstanten.MinDate ? bu.Date.PlusDays(faellig) : bu.Faellig) >
                                _dateTimeNowService.GetDateNow());
            // A remaining list that holds only payments or credits produces no letter.
            if (!set.Any(bu => bu.GetUpdateSaldo(kto.Nummer) > 0)) continue;
            // The first letter is produced from the fixed template; every later one is produced
            // from text3.
            if (!first)
                text = text3;

            var adr = await _kontenService.GetKontoAdresse(kto.Nummer).ConfigureAwait(false);

            if (adr is not null)
            {
                text = text.Replace("[Kto.An]", adr.Anschrift.Anrede);
                text = text.Replace("[Kto.Vorname]", adr.Anschrift.Vorname);
                // A leading space separates Name1 from a preceding first name only when a first
                // name exists.
                text = string.IsNullOrEmpty(adr.Anschrift.Vorname)
                    ? text.Replace("[Kto.Name1]", adr.Anschrift.Name1)
                    : text.Replace("[Kto.Name1]", " " + adr.Anschrift.Name1);
                // Template lines carrying "[!Kto.Name2]" appear only when Name2 is empty, and
                // lines carrying "[Kto.Name2]" only when it is set. The unused variant's whole
                // line is deleted.
                if (!string.IsNullOrEmpty(adr.Anschrift.Name2))
                {
                    text = text.Replace("[Kto.Name2]", adr.Anschrift.Name2.TrimStart().TrimEnd());
                    text = Help.DeleteLineRtf(text, "[!Kto.Name2]");
                }
                else
                {
                    text = Help.DeleteLineRtf(text, "[Kto.Name2]");
                    text = text.Replace("[!Kto.Name2]", "");
                }

                text = text.Replace("[Kto.Strasse]", adr.Anschrift.Strasse.TrimStart().TrimEnd());
                text = text.Replace("[Kto.Plz]", adr.Anschrift.Plz);
                text = text.Replace("[Kto.Ort]", adr.Anschrift.Ort);
            }

            text = text.Replace("[Ma.Name1]", ma.Anschrift.Name1);
            if (!string.IsNullOrEmpty(ma.Anschrift.Name2))
            {
                text = text.Replace("[Ma.Name2]", ma.Anschrift.Name2);
                text = Help.DeleteLineRtf(text, "[!Ma.Name2]");
            }
            else
            {
                text = Help.DeleteLineRtf(text, "[Ma.Name2]");
                text = text.Replace("[!Ma.Name2]", "");
            }

            text = text.Replace("[Kto.Nr]", kto.Nummer.ToString());
            text = text.Replace("[Ma.Vorname]", ma.Anschrift.Vorname + " ");
            text = text.Replace("[Ma.Strasse]", ma.Anschrift.Strasse);
            text = text.Replace("[Ma.Ort]", ma.Anschrift.Ort);
            text = text.Replace("[Ma.Plz]", ma.Anschrift.Plz);

            text = Help.RtfReplaceSysDat(text);
            // Text between "[<" and ">]" is bank detail. With an IBAN, only the markers are
            // removed. Without one, the line holding "[<" is deleted and the bank placeholders
            // become "." or empty.
            if (!string.IsNullOrEmpty(ma.Bank.Iban))
            {
                text = text.Replace("[Ma.IBAN_Text]", " auf untenstehendes Konto.");
                text = text.Replace("[Ma.Bank]", ma.Bank.BankName);
                text = text.Replace("[Ma.IBAN]", ma.Bank.Iban);
                text = text.Replace("[Ma.BIC]", ma.Bank.Bic);
                text = text.Replace("[Ma.Inhaber]",
                    !string.IsNullOrEmpty(ma.Bank.Inhaber) ? fst.MandantenAdresse.Bank.Inhaber : "");
                text = text.Replace("[<", "");
                text = text.Replace("[<", "");
                text = text.Replace(">]", "");
                text = text.Replace(">]", "");
            }
            else
            {
                text = Help.DeleteLineRtf(text, "[<");
                text = text.Replace("[Ma.IBAN_Text]", ".");
                text = text.Replace("[Ma.Bank]", ".");
                text = text.Replace("[Ma.IBAN]", ".");
                text = text.Replace("[Ma.BIC]", "");
                text = text.Replace("[Ma.Inhaber]", "");
            }

            text = text.Replace("[Mahn.count]", "");

            // The margin goes on the section: Document.DefaultPageSetup is one instance shared by
            // all documents, so setting it there shifted every later print off the page.
            var doc = new Document();
            var sec = doc.AddSection();
            sec.PageSetup.LeftMargin = 1000;
            var tab = sec.AddTable();
            tab.Rows.LeftIndent = "1cm";
            tab.LeftPadding = 1;
            tab.RightPadding = 1;
            tab.TopPadding = 2;
            tab.BottomPadding = 2;
            tab.Format.Alignment = ParagraphAlignment.Center;
            tab.Format.Font = new Font("Arial", 12);
            tab.AddColumn("1.3cm");
            tab.AddColumn("4.8cm").LeftAlignment();
            tab.AddColumn("2.1cm");
            tab.AddColumn("2.1cm");
            tab.AddColumn("2.5cm").RightAlignment();
            tab.AddColumn("2.5cm").RightAlignment();

            Row? row;
            var row0 = tab.AddRow();
            tab.Rows[0].Borders.Top.Width = 1;
            row0.TopPadding = 4;
            row0.BottomPadding = 4;
            row0[0].AddParagraph("ReNr");
            row0[1].AddParagraph("Text");
            row0[2].AddParagraph("Datum");
            row0[3].AddParagraph("Fällig");
            row0[4].Format.Alignment = ParagraphAlignment.Right; 
            row0[4].AddParagraph("Betrag  €");
            row0[5].Format.Alignment = ParagraphAlignment.Right; 
            row0[5].AddParagraph("Offen  €");

            // These variables carry the running state of the current receipt group between
            // iterations, so each group's total can be written when the next group starts.
            row = null;
            decimal total = 0;
            var mahnstufe = 0;
            var beleg = "";
            LocalDate prevDate = default;
            decimal sum = 0;
            var belegCounter = 0;
            foreach (var bu in set)
            {
                belegCounter++;
                // Every posting after the first deletes one template line marked "[Line]".
                // Interest and fee rows do the same, and any markers left over are blanked after
                // the table is complete.
                if (belegCounter > 1)
                    text = Help.DeleteLineRtf(text, "[Line]");

                // When a new receipt starts, the previous group's open sum (and possible interest)
                // is written into the last row of that group. On the first posting, row is still
                // null and the call changes nothing.
                if (beleg != bu.Beleg)
                {
                    beleg = bu.Beleg;
                    (text, total) = await MahnungenAddBelegSum(row, tab, sum, text, prevDate, total, mahnstufe)
                        .ConfigureAwait(false);
                    row = tab.AddRow();
                    row[0].AddParagraph(beleg);
                    sum = 0;
                    mahnstufe = 0;
                }
                else
                    row = tab.AddRow();

                row[1].AddParagraph(kto.Text);
                var faellig1 = bu.Faellig;
                if (faellig1 == Konstanten.MinDate)
                    faellig1 = bu.Date.PlusDays(faellig);

                var saldoPos = bu.GetUpdateSaldo(kto.Nummer);
                // Amounts are shown unsigned, followed by '-' for negatives or a space character
                // for positives, so both kinds have the same trailing width.
                var dif = $"{Math.Abs(saldoPos).Geld()}{(saldoPos < 0 ? '-' : '\u2004')}";
                // Due dates are shown only for positive postings (invoices), not for payments.
                if (saldoPos > 0)
                    row[3].AddParagraph(faellig1.ToShortDateString());

                // The dunning level comes from the number of days between the due date and today.
                // With MahnTage {14, 28, 42}, 30 days gives level 2. A posting at or below the
                // first threshold leaves the level from earlier postings in the same group
                // unchanged.
                var tage = Math.Abs(Period.Between(faellig1, _dateTimeNowService.GetDateNow(), PeriodUnits.Days).Days);
                if (tage > mahnTage[2])
                    mahnstufe = 3; //Überfällig
                else if (tage > mahnTage[1])
                    mahnstufe = 2; //Mahung 2
                else if (tage > mahnTage[0]) mahnstufe = 1; //Mahung 1

                row[4].Format.Alignment = ParagraphAlignment.Right;
                row[4].AddParagraph(dif);
                sum += saldoPos;
                total += saldoPos;
                row[2].AddParagraph(bu.Date.ToShortDateString());
                prevDate = bu.Date;
            }

            (text, total) = await MahnungenAddBelegSum(row, tab, sum, text, set.Last().Date, total, mahnstufe)
                .ConfigureAwait(false);


            // A positive administration fee is added once per letter to the total, in its own row.
            if (fst.Verwaltungsgebuehr > 0)
            {
                row = tab.AddRow();
                row[1].AddParagraph("Verwaltungsgebühr");
                total += fst.Verwaltungsgebuehr;
                row[5].AddParagraph(Math.Abs(fst.Verwaltungsgebuehr).Geld());
                text = Help.DeleteLineRtf(text, "[Line]");
            }

            // The top border on row 1 draws the line under the header row. That row exists because
            // the list still contains at least one invoice here.
            tab.Rows[1].Borders.Top.Width = 1;

            // An empty spacer row precedes the bordered "Summe" row, which shows the absolute
            // grand total.
            tab.AddRow();
            row = tab.AddRow();
            row.Borders.Top.Width = 1;
            row[1].AddParagraph("Summe");
            row[5].AddParagraph(Math.Abs(total).Geld());
            text = text.Replace("[Line]", "");

            var renderer = new RtfDocumentRenderer(doc);
            var tabelleRtf = renderer.RenderToString(null);
            // Drops the rendered document's outer braces and everything before the first group.
            tabelleRtf = tabelleRtf.SubstringSafe(1, tabelleRtf.Length - 2); // Die ersten und letzten {} entfernen!!

            tabelleRtf = tabelleRtf.SubstringSafe(tabelleRtf.IndexOf('{')); // Zeichenfolge muß mit { beginnen!!
            // Skips leading colour, style and font table groups one at a time. The inner loop
            // counts brace depth and cuts right after the brace that closes the first group.
            while (tabelleRtf.SubstringSafe(0, tabelleRtf.IndexOf('}')).Contains("colortbl") ||
                   tabelleRtf.SubstringSafe(0, tabelleRtf.IndexOf('}')).Contains("stylesheet") ||
                   tabelleRtf.SubstringSafe(0, tabelleRtf.IndexOf('}')).Contains("fonttbl"))
            {
                var ib = 0;
                int j;
                for (j = 0; j < tabelleRtf.Length; j++)
                {
                    if (tabelleRtf[j] == '{') ib++;
                    if (tabelleRtf[j] == '}') ib--;
                    if (ib == 0) break;
                }

                tabelleRtf = tabelleRtf.SubstringSafe(j + 1);
            }

            // Walks back from the first "Arial" to the opening brace of its font-table entry. The
            // three characters after that brace are the template's font reference, for example
            // "\f0" from "{\f0\fswiss Arial;}". The table's "\f3" references are rewritten to that
            // font.
            var t = text.IndexOf("Arial", StringComparison.Ordinal); // den ersten Font suchen
            var ia = 1;
            int i;
            for (i = t; i > 0; i--)
            {
                if (text[i] == '{') ia--;
                if (text[i] == '}') ia++;
                if (ia == 0) break;
            }

            var zh2 = text.SubstringSafe(i + 1, 3); // Den Font zwischendurch merken
            tabelleRtf = tabelleRtf.Replace("\\f3", zh2); // Den Font übertragen

            // Finds the nearest '{' before "[Table]" and removes the formatting codes between that
            // brace and the placeholder, so the table RTF is inserted directly inside that group.
            var ix = text.IndexOf("[Table]", StringComparison.Ordinal); // "{\colortbl..." im Platzhalter löschen
            for (var y = ix; y > 0; y--)
                if (text[y] == '{')
                {
                    ix = y;
                    break;
                }

            text = text.RemoveSafe(ix + 1, text.IndexOf("[Table]", StringComparison.Ordinal) - ix - 1);

            text = text.Replace("[Table]", tabelleRtf);

            // Builds the summary line: account number, salutation, surname and first name, cut to
            // 28 characters and padded to 30, followed by the absolute total.
            var zeile = kto.Nummer.ToString();
            zeile += " ";
            var adr2 = await _kontenService.GetKontoAdresse(kto.Nummer).ConfigureAwait(false);

            if (adr2 is not null)
            {
                zeile = zeile + adr2.Anschrift.Anrede + " ";
                zeile += adr2.Anschrift.Name1;
                if (!string.IsNullOrEmpty(adr2.Anschrift.Vorname))
                    zeile = zeile + " " + adr2.Anschrift.Vorname;
            }

            zeile = zeile.SubstringSafe(0, 28);
            zeile = zeile.PadRight(30);
            zeile += Math.Abs(total).Geld();
            liste.Append(zeile);
            liste.Append("\r\n");

            textList.Add(text);
            if (first) first = false;
        }

        // List mode writes only the summary lines; letter mode writes only the letters. An empty
        // result in the chosen mode returns false without writing a file.
        if (printListe && liste.Length > 0)
        {
            await file.WriteAllTextAsync(liste.ToString()).ConfigureAwait(false);
            file.StartProcess();
        }
        else if (!printListe && textList.Count > 0)
        {
            // Each letter is converted separately. The joined text gets the single closing brace
            // that was removed from the first template, and is written as UTF-8 without a
            // byte-order mark.
            textList = textList.Select(x => x.ConvertToRtfString()).ToList();
            await file.WriteAllTextAsync(textList.Count > 0 ? string.Join("", textList) + '}' : "", new UTF8Encoding(false))
                .ConfigureAwait(false);
            file.StartProcess();
        }
        else return false;

        return true;
    }

    /// <summary>
    /// Writes the given template text only when no file exists at the path, so an existing template
    /// is never overwritten.
    /// </summary>
    public async Task CreateMahnungVorlageRtf(ICustomPath path, string mahnRtfVorlage)
    {
        if (!path.FileExists())
            await path.WriteAllTextAsync(mahnRtfVorlage).ConfigureAwait(false);
    }

    /// <summary>
    /// Writes the absolute group sum into the group's last row. For a positive sum, it adds a
    /// default-interest row when an interest rate is set, interest is enabled from some dunning
    /// level, and the group's level has reached it. The interest, computed from the sum, rate and
    /// date, is added to total. The updated text and total are returned because both are values
    /// passed in by copy.
    /// </summary>
    private async Task<(string text, decimal total)> MahnungenAddBelegSum(Row? row, Table tab, decimal sum, string text,
        LocalDate date, decimal total, int mahnstufe)
    {
        if (row == null) return (text, total);

        var fst = await _stammdatenService.GetFst().ConfigureAwait(false);
        row[5].AddParagraph(Math.Abs(sum).Geld());
        row[5].Format.Alignment = ParagraphAlignment.Right;
        if (sum > 0 && fst.ZinsAbMahnstufe > 0 && mahnstufe >= fst.ZinsAbMahnstufe && fst.MahnZinssatz > 0)
        {
            row = tab.AddRow();
            row[1].AddParagraph("Verzugszinsen");
            var zinsen = Help.GetZinsen(sum, fst.MahnZinssatz, date);

            total += zinsen;
            row[5].AddParagraph(Math.Abs(zinsen).Geld());
            text = Help.DeleteLineRtf(text, "[Line]");
        }

        return (text, total);
    }
}
