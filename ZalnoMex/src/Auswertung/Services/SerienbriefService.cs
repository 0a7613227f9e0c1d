/*
 * Builds RTF invoices as serial letters for selected debtor accounts and returns them, together
 * with an updated customer-number report, as path/text pairs. Print first asks
 * RenvatecKundennummernRausschreiben for one line per account whose bookings hold a qualifying
 * bank payment; that method also writes Updates.txt itself. Print then keeps the lines within the
 * requested account range and fills the template through MakeRechnung in batches of 400. It joins
 * each batch into one RTF document and appends a result to each report line. Side effects include
 * creating missing accounts, renaming them and writing salutations back to addresses.
 */
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using System.Text;
using System.Text.RegularExpressions;
using Utilities;
using Utilities.Extension;
using Utilities.Interfaces;
using Utilities.Results;

namespace ZalnoMex.Auswertung.Services;

public class SerienbriefService
{
    private const string Sbetrag = "155,00";
    private const int Jahr = 2022;

    private readonly IKontenService _kontenService;
    private readonly IBuchungService _buchungService;
    private readonly IAdressenService _adressenService;
    private readonly IStammdatenService _stammdatenService;
    private readonly IMandantPathService _mandPathService;

    public SerienbriefService(IKontenService kontenService, IBuchungService buchungService, IAdressenService adressenService,
        IStammdatenService stammdatenService, IMandantPathService mandPathService)
    {
        _kontenService = kontenService;
        _buchungService = buchungService;
        _adressenService = adressenService;
        _stammdatenService = stammdatenService;
        _mandPathService = mandPathService;
    }

    /// <summary>
    /// mKtoVon and mKtoBis bound the account number inclusively, and mErsteRenr is the invoice
    /// number given to the first successful invoice; nothing is written here, the caller receives
    /// the files as data.
    /// </summary>
    public async Task<Result<List<(ICustomPath datei, string? text)>>> Print(long mKtoVon, long mKtoBis, long mErsteRenr)
    {
        // Reused buffer: it holds one converted invoice at a time, and at the end the report text.
        StringBuilder s = new();

        Fst fst = await _stammdatenService.GetFst();

        ICustomPath mandPfad = await _mandPathService.GetMandPfad();

        // Each entry has the form "Kontonummer;Datum;Betrag;Name1;", so the account number is
        // always field 0.
        List<string> nummern = await RenvatecKundennummernRausschreiben(fst, true);

        long rechNr = mErsteRenr;


        // The alternatives match RTF header groups, such as font entries, theme data, latent
        // styles, color table, rsid table, stylesheet, list tables and default paragraph
        // properties, which are removed from the template after the first invoice of a batch.
        string pattern2 = string.Join("|",
            @"{\\f([a-z]{2})(major|minor)[^{}]*{?[^{}]*}?[^{}]*;}",
            @"{\\f([0-9]{1,3})[^{}]*({\\\*\\panose)?[^{}]*}?[^{}]*;}",
            @"{\\\*\\(themedata|colorschememapping|datastore) ([0-9a-z\r\n]+)}",
            @"{\\\*\\latentstyles([\\0-9a-zA-Z\r\n{} ;]+);}}",
            @"{\\colortbl;([\\a-z0-9;\r\n]+)}",
            @"{\\\*\\(rsidtbl) ([\\a-z0-9;\r\n]+)}",
            @"{\\(stylesheet)([{}\\A-Za-z0-9;\r\n \*']+);}}",
            @"{\\\*\\(listtable)([\\0-9a-zA-Z\r\n{} ;\-'?]+)\\listid([0-9]+)}}",
            @"{\\\*\\(listoverridetable|pgptbl)([\\0-9a-zA-Z\r\n{} ;]+)}}",
            @"{\\\*\\defpap([^{}]+)}");

        Regex reg = new(pattern2);

        ICustomPath filename = mandPfad.Append(new string[] { "vorlage155,00.rtf" });

        nummern = nummern.Where(x => x.Split(';')[0].ToInt64() >= mKtoVon
                                  && x.Split(';')[0].ToInt64() <= mKtoBis).ToList();

        List<(ICustomPath datei, string? text)> files = new();

        for (int k = 0; k < nummern.Count;)
        {
            StringBuilder rechnungen = new();
            // Reloaded for every batch, so each output file starts with the full, unstripped
            // header.
            string vorlage = await Help.GetAndFixRtfVorlage(filename);


            bool first = true;
            bool done = false;
            // Each pass covers indices k to k+399; indices past the end of the list throw inside
            // the try and are skipped, so the last batch holds just the remainder.
            for (int i = k; i < 400 + k; i++)
            {
                string x;
                try
                {
                    x = nummern[i].Split(';')[0];
                }
                catch
                {
                    continue;
                }

                int nr = x.ToInt32();

                Adresse? adr;

                // A missing account is created with empty text and then named after its address;
                // if creation fails, the entry is skipped and its report line stays unmarked.
                if (!await _kontenService.KontoExists(nr))
                {
                    if (!(await _kontenService.AddKonto(new KtoArgs(nr, ""), false)).Success)
                    {
                        continue;
                    }
                    else
                    {
                        adr = await _kontenService.GetKontoAdresse(nr);
                        Kto? kto = await _kontenService.GetKto(nr);

                        if (adr != null && kto != null)
                        {
                            await kto.SetKontoText(adr.Name).OnSuccessAsync(async x => await _kontenService.UpdateKonto(kto.Id, x));
                        }
                    }
                }
                else
                {
                    adr = await _kontenService.GetKontoAdresse(nr);
                }


                try
                {
                    s.Clear();

                    s.Append((await MakeRechnung(nr, vorlage, rechNr)).ConvertToRtfString());

                    // When the converted text is empty, the entry is marked "Fehler;" and the
                    // invoice number is not advanced.
                    if (s.Length == 0)
                    {
                        nummern[i] = nummern[i] + "Fehler" + ";";
                        continue;
                    }

                    // Beim ersten Lauf wird der ganze Kopf mit eingefügt. Danach muss dieser wieder aus der Rechnungsdatei rausgeschnitten werden.
                    if (!first && !done)
                    {
                        // Runs once per batch, from the second successful entry on; done keeps the
                        // regex from being applied to the already stripped template again.
                        vorlage = reg.Replace(vorlage, "");
                        reg.Matches(vorlage);
                        done = true;
                    }
                    else
                    {
                        first = false;
                    }

                    rechnungen.Append(s);

                    // The report line gains the register number from GenerateRegnr(Jahr, 1);
                    // rechNr only grows on success, so failed entries leave no gaps, e.g. 1000,
                    // 1001, then 1002 after one failure.
                    nummern[i] = nummern[i] + (adr?.KdNr ?? "").GenerateRegnr(Jahr, 1) + ";";

                    rechNr++;
                }
                catch
                {
                    // Any exception while building the invoice marks the line "0;Fehler: ;" and
                    // leaves rechNr unchanged.
                    nummern[i] = nummern[i] + "0;Fehler: " + ";";
                }
            }

            // Alle rechnungen dieser Datei sind erstellt, nun der Nachbearbeitungsschritte bevor das dokument geschrieben werden kann.
            rechnungen.Replace("}{\\rtf1", "{\\page}");
            // StringBuilder.Replace makes one left-to-right pass, so four CRLF in a row become
            // two, not one.
            rechnungen.Replace("\r\n\r\n", "\r\n");

            try
            {
                // k is a multiple of 400, giving "rechnungen.rtf" for k = 0, "rechnungen1.rtf" for
                // k = 400 and "rechnungen2.rtf" for k = 800.
                files.Add((mandPfad.Append(new string[] { $"rechnungen{(k == 0 ? "" : (object)(k / 400))}.rtf" }), rechnungen.ToString()));
            }
            catch (Exception)
            {
                return Result.Fail("Konnte Datei nicht schreiben. Vermutlich ist diese noch geöffnet.");
            }

            s.Clear();
            k += 400;
        }


        // s was cleared after the last batch, so it now collects only the report, each entry
        // followed by CRLF.
        for (int i = 0; i < nummern.Count; i++)
        {
            s.Append(nummern[i]);
            _ = s.Append("\r\n");
        }

        // Same name that RenvatecKundennummernRausschreiben already wrote; this entry carries the
        // lines with their appended results.
        filename = mandPfad.Append(new string[] { "Updates.txt" });
        files.Add((filename, s.ToString()));

        return Result.Ok(files);
    }

    /// <summary>
    /// The lines are sorted as strings, not numbers, so "100000;…" comes before "20000;…"; with
    /// inDatei set they are written to Updates.txt joined by CRLF, with no trailing newline.
    /// </summary>
    private async Task<List<string>> RenvatecKundennummernRausschreiben(Fst fst, bool inDatei)
    {
        List<string> sar = await RenvatecKundennummernRausschreibenFuerWj(fst);

        sar.Sort();
        if (inDatei)
        {
            string s = string.Join("\r\n", sar);
            await (await _mandPathService.GetMandPfad()).Append(new string[] { "Updates.txt" }).WriteAllTextAsync(s);
        }

        return sar;
    }

    /// <summary>
    /// Returns a line for each debtor account that has a booking on account 1200 between 450.00 and
    /// 580.00 and a matching address.
    /// </summary>
    private async Task<List<string>> RenvatecKundennummernRausschreibenFuerWj(Fst fst)
    {
        List<string> sar = new();

        Dictionary<long, List<Bu>> tempDic = new();

        // Each booking is indexed under both its counter account (without explicit Stk) and its
        // account, so an account's list holds the bookings where it appears on either side; a
        // booking with the same number on both sides appears twice.
        foreach (Bu bu in await _buchungService.GetBuchungen(null))
        {

            if (tempDic.ContainsKey(bu.GgKonto.WithoutExplicitStk))
            {
                tempDic[bu.GgKonto.WithoutExplicitStk].Add(bu);
            }
            else
            {
                tempDic.Add(bu.GgKonto.WithoutExplicitStk, new List<Bu>() { bu });
            }

            if (tempDic.ContainsKey(bu.Konto))
            {
                tempDic[bu.Konto].Add(bu);
            }
            else
            {
                tempDic.Add(bu.Konto, new List<Bu>() { bu });
            }
        }

        foreach (Kto? kto in await _kontenService.GetKonten())
        {
            long nr = kto.Nummer;

            // Skips numbers up to 10000, accounts that Ktr.IsDeb does not accept for fst.Stellen,
            // 20000, and the numbers in the fixed list.
            if (nr <= 10000 || !Ktr.IsDeb(nr, fst.Stellen) || nr == 10000 || nr == 20000 || (new long[] { 10887, 10166, 11196, 12003, 12122, 15690, 15797, 18966, 19837, 23891,
                                                                                        24966, 25479, 27276, 29516, 34906, 35235, 35639, 35716, 36960, 37263, 38965,
                                                                                        40003, 41063, 41530, 43798, 46114, 44166, 48996, 49531, 50037, 50567, 50826,
                                                                                        52003, 52845, 53011, 53118, 54932, 55682, 56506, 56576, 57942, 58966, 59155,
                                                                                        60129,61114, 61242, 62813, 62992, 63948, 66579, 66772, 69681, 69763 }).Contains(nr))
            {
                continue;
            }

            bool flag = false;
            string datumZahlung = "";
            string betragZahlung = "";
            List<Bu> temp = tempDic.ContainsKey(nr) ? tempDic[nr] : new();
            // An account with any booking whose Beleg2 starts with "9999" is never selected.
            if (!temp.Any(bu => bu.Beleg2.StartsWith("9999")))
            {
                foreach (Bu bu in temp)
                {
                    betragZahlung = "";
                    // The date is overwritten on every booking, so after the break it belongs to
                    // the matching booking.
                    datumZahlung = bu.Date.ToLongDateString();
                    if (bu.Konto == 1200)
                    {
                        decimal ebetrag = bu.Betrag.InForeign;

                        // Inclusive range on the foreign amount: 450.00 and 500.00 qualify, 580.01
                        // does not.
                        if (ebetrag >= 450.0m && ebetrag <= 580.0m)
                        {
                            flag = true;
                            _ = bu.Beleg;
                            betragZahlung = bu.Betrag.Geld0();
                            _ = bu.Comment;

                            break;
                        }
                    }
                }
            }

            if (flag == true)
            {
                string nrS = nr.ToString();
                // Prefix match: account 12345 takes the first address whose KdNr is "12345" or,
                // for example, "123456".
                Adresse? adr = (await _adressenService.GetAdressen()).FirstOrDefault(t => t.KdNr.StartsWith(nrS));

                if (adr == null)
                {
                    continue;
                }

                _ = (adr.KdNr ?? "").GenerateRegnr(Jahr, 4);
                string temps = nr.ToString();
                temps += ";";
                temps += datumZahlung;
                temps += ";";
                temps += betragZahlung;
                temps += ";";
                temps += adr.Anschrift.Name1;
                temps += ";";

                // Only customer numbers longer than three characters are listed; MakeRechnung
                // rejects those shorter than three.
                if (adr.KdNr.Length > 3)
                {
                    sar.Add(temps);
                }
            }
        }

        return sar;
    }

    /// <summary>
    /// Returns the template with every placeholder filled for the account's address, or an empty
    /// string when no address matches or its KdNr is shorter than three characters.
    /// </summary>
    private async Task<string> MakeRechnung(int ktoNr, string vorlage, long rechNr)
    {
        string nrS = ktoNr.ToString();

        Adresse? adr = (await _adressenService.GetAdressen()).FirstOrDefault(t => t.KdNr.StartsWith(nrS));

        if (adr is null || adr.KdNr.Length < 3)
        {
            return "";
        }

        string s = vorlage;

        // \'93 and \'94 are RTF escapes for typographic quotes; they become plain quotes, so
        // placeholders and values written with either style come out the same.
        s = s.Replace("\\'93", "\"");
        s = s.Replace("\\'94", "\"");

        string reg = (adr.KdNr ?? "").GenerateRegnr(Jahr, 4);
        string reg2 = (adr.KdNr ?? "").GenerateRegnr(Jahr, 1);

        // When Anrede1 is empty, the first two lines of Briefkopf become Anrede1 and Anrede2, and
        // the changed copy is saved through UpdateAdresse before it is used below.
        if (string.IsNullOrEmpty(adr.Anrede1) && !string.IsNullOrEmpty(adr.Briefkopf))
        {
            string[] rows = adr.Briefkopf.Split('\n');
            Guid id = adr.Id;
            adr = new(adr) { Anrede1 = rows.Length >= 1 ? rows[0] : adr.Anrede1, Anrede2 = rows.Length >= 2 ? rows[1] : adr.Anrede2 };
            await _adressenService.UpdateAdresse(id, adr, false);

        }

        s = s.Replace("[RechNr]", rechNr.ToString());
        s = s.Replace("[KdNr]", ktoNr.ToString());
        s = s.Replace("[REGNR]", reg);
        s = s.Replace("[REGNR2]", reg2);
        s = s.Replace("[Plz]", adr.Anschrift.Plz);
        s = s.Replace("[Ort]", adr.Anschrift.Ort);
        // Optional parts get a trailing space only when present, e.g. Titel "Dr." becomes "Dr. ",
        // and empty ones leave no gap.
        s = !string.IsNullOrEmpty(adr.Anschrift.Vorname) ?
            s.Replace("[Vorname]", adr.Anschrift.Vorname + " ") : s.Replace("[Vorname]", "");

        s = s.Replace("[Name1]", adr.Anschrift.Name1);
        s = !string.IsNullOrEmpty(adr.Anschrift.Vorsatz) ?
            s.Replace("[Vorsatz]", adr.Anschrift.Vorsatz + " ") : s.Replace("[Vorsatz]", "");

        s = !string.IsNullOrEmpty(adr.Anschrift.Titel) ?
            s.Replace("[Titel]", adr.Anschrift.Titel + " ") : s.Replace("[Titel]", "");
        s = s.Replace("[Strasse]", adr.Anschrift.Strasse);

        // Each optional field has a pair of markers: with a value, the line carrying the negated
        // marker is handed to Help.DeleteLineRtf; without one, the negated marker is removed and
        // the field's own line is handed over instead.
        if (!string.IsNullOrEmpty(adr.Anschrift.Name2))
        {
            s = s.Replace("[Name2]", adr.Anschrift.Name2);
            s = Help.DeleteLineRtf(s, "[!Name2]");
        }
        else
        {
            s = s.Replace("[!Name2]", "");
            s = Help.DeleteLineRtf(s, "[Name2]");
        }

        // One Anrede value drives both the [Herrn] and the [Anrede] pair.
        if (!string.IsNullOrEmpty(adr.Anschrift.Anrede))
        {
            s = s.Replace("[Herrn]", adr.Anschrift.Anrede);
            s = Help.DeleteLineRtf(s, "[!Herrn]");
            s = s.Replace("[Anrede]", adr.Anschrift.Anrede);
            s = Help.DeleteLineRtf(s, "[!Anrede]");
        }
        else
        {
            s = s.Replace("[!Herrn]", "");
            s = Help.DeleteLineRtf(s, "[Herrn]");
            s = s.Replace("[!Anrede]", "");
            s = Help.DeleteLineRtf(s, "[Anrede]");
        }

        s = s.Replace("[Anrede1]", adr.Anrede1);

        if (!string.IsNullOrEmpty(adr.Anrede2))
        {
            s = s.Replace("[Anrede2]", adr.Anrede2);
            s = Help.DeleteLineRtf(s, "[!Anrede2]");
        }
        else
        {
            s = s.Replace("[!Anrede2]", "");
            s = Help.DeleteLineRtf(s, "[Anrede2]");
        }

        // Uses the current culture's short date format, like the offsets below.
        s = s.Replace("[Sys.Datum]", DateTime.Now.ToShortDateString());

        // "[Sys.Datum+N]" is replaced with today plus N days, with N read as the characters
        // between '+' and ']'; for example "[Sys.Datum+14]" becomes the date 14 days ahead.
        int ret = s.IndexOf("[Sys.Datum+");
        while (ret >= 0)
        {
            int start = s.IndexOf("+", ret) + 1;
            string n = s.Substring(start, s.IndexOf("]", start) - start);
            int offset = n.ToInt32();
            // All identical placeholders are replaced at once, and the search restarts from the
            // beginning until none is left.
            s = s.Replace($"[Sys.Datum+{n}]", DateTime.Now.AddDays(Convert.ToDouble(offset)).ToShortDateString());
            ret = s.IndexOf("[Sys.Datum+");
        }

        return s;
    }
}
