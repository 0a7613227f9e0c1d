/*
 * Turns the lines of an MT940 bank statement into bookings and stores them. Import loads the
 * master data (Fst) and all existing bookings. It then chains three stages through Result, so the
 * first failure stops the rest. The stages parse the statement lines into BuArgs, assign document
 * numbers (Beleg), and finally set accounts, dates and cash discounts before passing the whole
 * batch to the import service. Existing bookings are re-read from the booking service several
 * times, to look up counter accounts by IBAN, document numbers and open items.
 */
using System.Text;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using ZalnoMex.ValueObjects;
using NodaTime;
using Utilities;
using Utilities.Enums;
using Utilities.Extension;
using Utilities.Results;
using static MoreLinq.Extensions.SegmentExtension;
using static MoreLinq.Extensions.TakeLastExtension;

namespace ZalnoMex.Services;

public class ImportMt940Service : IImportMt940Service
{
    private readonly IBuchungService _buchungService;
    private readonly IBuchungenImportService _buchungenImportService;
    private readonly IKontenService _kontenService;
    private readonly IStammdatenService _stammdatenService;
    private readonly IVorjahrService _vorjahrService;
    private readonly IAbrechnungsService _abrechnungsService;

    /// <summary>
    /// Abbreviations that may come before an invoice number in the transaction text, matched
    /// against the upper-cased text. SetBelege tries them in this order, and the first one that
    /// yields a usable number wins.
    /// </summary>
    private readonly string[] _rechKuerzel =
    {
        "RE ", "RECH ", "RG-NR", "RECHN.", "ZLG", "ZHLG", "ZAHLG", "RE-NR", "RENR", "RG-NR", "RGNR", "RECHNUNGS-NR",
        "RG.NR.", "RE.", "RG. ", "RE.NR.", "RE.-NR.", "RECH.", "RECHNUNG", "RG ", "RG NR.", "RE NR.", "R-NR.",
        "RG.-NR.", "R-", "RNR.", "R ", "RN. ", "RE NR ", "R NR "
    };

    public ImportMt940Service(IBuchungService buchungService, IKontenService kontenService, IStammdatenService stammdatenService,
        IVorjahrService vorjahrService, IAbrechnungsService abrechnungsService, IBuchungenImportService buchungenImportService)
    {
        _buchungService = buchungService;
        _kontenService = kontenService;
        _stammdatenService = stammdatenService;
        _vorjahrService = vorjahrService;
        _abrechnungsService = abrechnungsService;
        _buchungenImportService = buchungenImportService;
    }

    public async Task<Result> Import(List<string> ar, List<Bu> array, bool ignoreErrors, int? bankKto = null)
    {
        array.Clear();

        var fst = await _stammdatenService.GetFst();
        var buchungen = await _buchungService.GetBuchungen();

        // The default bank account is 1200 when Ktr is 3 and 1800 otherwise. ToFibu still
        // multiplies it by StellenMult.
        return await CreateBuchungenMt940New(fst, ar)
            .Bind(x => SetBelege(fst, x, buchungen))
            .BindAsync(async x => await ToFibu(fst, x, bankKto ?? (fst.Ktr == 3 ? 1200 : 1800), ignoreErrors));
    }
    
    /// <summary>
    /// Segment starts a new group at each line that is exactly "-", so the separator sits at the
    /// head of the next statement and is filtered out. A line not starting with ":" is appended,
    /// with no separator, to the tag line before it. Lines are grouped by the tag between the first
    /// two colons, so ":61:2301150116D12,50NTRF" gives key "61" and value "2301150116D12,50NTRF",
    /// and any later colons are put back. Sequence fails the whole parse on the first failing
    /// statement.
    /// </summary>
    private Result<List<BuArgs>> CreateBuchungenMt940New(Fst fst, IEnumerable<string> inArray)
    {
        //Split records
        var results = inArray.Segment(x => x == "-").Select(x =>                
            x.Where(y => y != "-").Segment(y => y.StartsWith(":")).Select(y => string.Join("",y))
                .GroupBy(y => y.Split(':')[1])
                .ToDictionary( 
                    y => y.Key,
                    y => y.Select(z => string.Join(":",z.Split(':').Skip(2).ToArray())).ToList())
            ).ToList().Select(x => HandleEntry(fst, x)).ToList().Sequence();

        if (!results.Success) return Result.Fail(results.Error);
        return Result.Ok(results.Value.Flatten().ToList());
    } 
    
    /// <summary>
    /// Reads the header tags first, then builds one BuArgs for each :61:/:86: pair. Pairs are
    /// matched by position, and Zip stops at the shorter list. A statement lacking either tag
    /// yields an empty list.
    /// </summary>
    private Result<List<BuArgs>> HandleEntry(Fst fst, Dictionary<string, List<string>> entry)
    {
        var ret = new List<BuArgs>();
        
        //Handle Header    
        long kontoNr = 0;
        string dtaTxt = "";
        string beleg = "";

        foreach (var (key, value) in entry)
        {
            switch (key)
            {
                case "25":
                    var st = value.First();
                    string bic;
                    if (st.Contains('/'))
                    {
                        bic = st.SubstringSafe(0, st.IndexOf("/", StringComparison.Ordinal));
                    }
                    else
                    {
                        // Without a slash the field holds only the account, so eight zeros are put
                        // in front to let the same parsing apply.
                        bic = "00000000";
                        st = bic + "/" + st;
                    }

                    // An 11-character code before the slash, such as a SWIFT code, fails here.
                    if (bic.Length != 8)
                    {
                        return Result.Fail("mt940 : Feld :25: mit Swift-Code (11-stlg). Nur Blz. zulässig (8-stlg).");
                    }

                    var rest = st.SubstringSafe(bic.Length + 1);
                    // Strips leading non-digits, then keeps only the leading run of digits
                    // (e.g. drops a currency suffix).
                    while (!string.IsNullOrEmpty(rest) && !char.IsDigit(rest[0]))
                    {
                        rest = rest.SubstringSafe(1);
                    }
                    rest = new string(rest.TakeWhile(char.IsDigit).ToArray());

                    // For example "12345678/0012345EUR" gives rest "0012345" and kontoNr 12345. An
                    // all-zero run or a run of at most two digits is rejected.
                    if (rest.ToInt64() == 0 || rest.Length <= 2)
                    {
                        return Result.Fail("mt940 : Feld :25: mit Kontonummer <= 2 Stellen.");
                    }

                    kontoNr = rest.ToInt64();
                    break;
                case "62F":
                    string noticeText = value.First();
                    dtaTxt += $":{key}:{noticeText}\n";
                    break;
                case "28C":
                case "28":
                    string n = value.First();
                    if (n.Contains('/'))
                    {
                        // The part before the slash, e.g. "00012" from "00012/001", becomes the
                        // starting Beleg for every booking of this statement. SetBelege or
                        // GetGgkNr may replace it later.
                        beleg = n.Split('/')[0];
                    }

                    break;
                case "20":
                    break;
            }
        }

        if (entry.ContainsKey("61") && entry.ContainsKey("86"))
        {
            foreach (var (first, second) in entry["61"].Zip(entry["86"], (a, b) => (a, b)))
            {
                BuArgs args = new() { DtaKto = kontoNr, DtaTxt = dtaTxt, Beleg = beleg, Flags = BuTypes.ImportMt940 };

                //Handle Umsätze
                var dtEntryDate = Help.ParseDate(fst.Wj + first.SubstringSafe(6, 4), "yyyyMMdd");
                // The year comes from fst.Wj and the month and day from positions 6–9 (the entry
                // date after the YYMMDD value date). With Wj 2023 and "2301150116…" this gives
                // 2023-01-16. If parsing fails, Date is left as it was.
                if (dtEntryDate.Success) args.Date = dtEntryDate.Value;

                // Checking both positions covers a plain "D" mark and the two-letter "RD" mark.
                // Debits are stored as negative amounts.
                bool sollNeg = first[10] == 'D' || first[11] == 'D';
                // Worked example: "2301150116D12,50NTRF" becomes "D12,50NTRF" after skipping ten
                // chars, then "12,50" once the letters are dropped and reading stops at "N".
                var betrag = new string(first.Skip(10) //EntryDate(6) + VorgabeDatum(4)
                    .SkipWhile(char.IsLetter)
                    .TakeWhile(c => c != 'N') //AmountBuTypeKeyindex
                    .ToArray());
                args.Betrag = BuchungsBetrag.From(betrag.ToDecimal().Negate(sollNeg));

                //Handle Umsatzzusatzinhalte
                char delimiter = second[3]; //3rd position denotes delimiter
                var keyValuePairs = second.Split(delimiter).Select(x => x.Trim()).Where(x => x != "") //split on delimiter
                    .Skip(1) //Skip 1st entry
                    .ToDictionary(x => x.SubstringSafe(0,2).ToInt32(), x => x.SubstringSafe(2));

                // ReSharper disable StringLiteralTypo
                string comment = string.Join("",keyValuePairs.Where(x => x.Key >= 22 && x.Key <= 33).Select(x => x.Value));
                string iban = keyValuePairs.GetValueOrDefault(31) ?? "";
                string dtatxt = string.Join("",keyValuePairs.Where(x => x.Key is >= 20 and <= 29 or >= 60 and <= 63).Select(x => x.Value));
                // ReSharper restore StringLiteralTypo
                
                args.Iban = iban;
                args.DtaTxt = dtatxt;
                args.Comment = comment;

                //Add BuArgs
                ret.Add(args);
            }
        }

        return Result.Ok(ret);
    }

    /// <summary>
    /// Looks up earlier bookings with the same IBAN, and the last match wins. With isGgk it returns
    /// that booking's counter account and comment, otherwise its main account. An exception keeps
    /// the account found so far and clears the comment.
    /// </summary>
    private async Task<(long, string)> GetIbanKto(string? iban, bool isGgk)
    {
        if (string.IsNullOrEmpty(iban)) return (0,"");
        long rc = 0;
        string comment = "";

        try
        {
            if (iban.Length == 0) return (0,"");

            var y = (await _buchungService.GetBuchungen()).Where(b => b.Iban == iban);
            foreach (var x in y)
            {
                if (isGgk)
                {
                    rc = x.GgKonto.WithoutExplicitStk;
                    comment = x.Comment;
                }
                else
                    rc = x.Konto;
            }
        }
        catch (Exception)
        {
            comment = "";
        }
        
        return (rc,comment);
    }
    
    private async Task<string> GetReNr(long konto)
    {
        // Returns the Beleg of the first existing booking that uses the account on either side, or
        // "" if there is none.
        return (await _buchungService.GetBuchungen()).FirstOrDefault(b => b.GgKonto.WithoutExplicitStk == konto || b.Konto == konto)?.Beleg ?? "";
    }

    private async Task<Result> ToFibu(Fst fst, ICollection<BuArgs> ar, long bankKto, bool ignoreErrors)
    {
        var vj = await _vorjahrService.GetVj();
        bool useVj = vj != null;
        var stdKto = bankKto * fst.StellenMult;
        // The fallback counter account is 1595 when Ktr is 3 and 1374 otherwise, scaled to the
        // account length like the bank account.
        long stdGgk = (fst.Ktr == 3 ? 1595 : 1374) * fst.StellenMult;
        
        var toAdd = new List<BuArgs>();
        
        foreach (var b in ar)
        {
            var dateResult = await GetDate(fst, b, ignoreErrors);
            // GetDate signals "skip silently" with an empty error, which happens only when errors
            // are ignored and the date is before the fiscal year. A failure with a message aborts
            // the whole import.
            if (!dateResult.Success && string.IsNullOrEmpty(dateResult.Error)) continue;
            if (!dateResult.Success) return Result.Fail(dateResult.Error);

            var date = dateResult.Value;
            long ggkontoNr = await GetGgkNr(fst, b, useVj, stdGgk, stdKto);
            
            b.GgKonto = Gegenkonto.From(fst.Stellen, ggkontoNr);
            b.Abr = fst.AktAbrNr;
            b.Date = date;
            b.Konto = stdKto;
            // The comment is cut to at most 254 characters.
            b.Comment = b.Comment?.SubstringSafe(0, 254);

            toAdd.Add(b);
        }
        // Runs after the loop because the discount check reads the accounts and Belege just set.
        await SetSkonti(fst, toAdd);
        // Nothing is stored unless every booking passed the date checks (and the import's own).
        return await _buchungenImportService.AddBuchArray(toAdd, false);
    }

    private async Task<Result<LocalDate>> GetDate(Fst fst, BuArgs b, bool ignoreErrors)
    {
        //get Date, check if before akt abr Start
        var date = b.Date;
        if (date > fst.GetAktAbrBis())
        {
            if (ignoreErrors)
            {
                // The period is extended only when the current settlement is the latest one and
                // the date is still inside the fiscal year. Otherwise the date is pulled back to
                // the period end.
                if (fst.GetLastAbrNr() == fst.AktAbrNr && date <= fst.WjEnde)
                {
                    //erweitere Akt Abr auf das angegebene Datum
                    var aktFst = await _stammdatenService.GetFst();
                    // Rereads the master data, because the fst passed in comes from the start of
                    // the import and an earlier booking may already have extended the period.
                    if (date > aktFst.GetAktAbrBis())
                        await _abrechnungsService.SetAbrBis(fst.AktAbrNr, date);
                    // The reload only affects this method. The caller's fst keeps its old period
                    // end.
                    fst = await _stammdatenService.GetFst();
                }
                else
                    date = fst.GetAktAbrBis();
            }
            else
            {
                return Result.Fail($"Datum {date.ToLongDateString()} nicht im Abrechnungszeitraum. Datum geändert.");
            }
        }

        if (date < fst.WjAnfang)
        {
            // An empty error tells ToFibu to drop this booking and continue.
            return Result.Fail(ignoreErrors ? "" : $"Datum {date.ToLongDateString()} liegt vor Anfang des Wirtschaftsjahres. Überspringe Buchung.");
        }

        return Result.Ok(date);
    }

    /// <summary>
    /// Tries, in order: the counter account already set, the fixed rule for the amount 7140,
    /// earlier bookings with the same IBAN, an account number found in the text, and finally the
    /// default.
    /// </summary>
    private async Task<long> GetGgkNr(Fst fst, BuArgs b, bool useVj, long stdGgk, long stdKto)
    {
        long ggkontoNr = b.GgKonto.WithoutExplicitStk;
        
        //find kontoNr
        var (kdnr, beleg) =  await GetKdNr(fst, b.DtaTxt);
        
        //Hardcoded: set GgkNr to 8405 if Betrag = 7140
        if (b.Betrag.InForeign == 7140)
        {
            ggkontoNr = 8405;
            b.Beleg = "";
        }
        if (ggkontoNr == 0)
        {
            //search via Iban
            var (kontoNr2, comment) =  await GetIbanKto(b.Iban, true);
            ggkontoNr = kontoNr2;
            if (ggkontoNr != 0)
            {
                b.Comment = comment;
                useVj = false;
            }
        }
        
        //bruteforce Vj
        if (useVj && ggkontoNr == 0)
        {
            //search via Iban
            var (kontoNr2, comment) = await GetIbanKto(b.Iban, true);
            ggkontoNr = kontoNr2;
            
            if (ggkontoNr != 0)
            {
                b.Comment = comment;
                b.Beleg = await GetReNr(ggkontoNr);
            }
        }

        if (ggkontoNr == 0)
        {
            if (kdnr > 0)
            {
                ggkontoNr = kdnr;
                b.Beleg = beleg;
            }
        }
        
        //final fallback: default ggk konto
        if (ggkontoNr == 0) ggkontoNr = stdGgk;
        // A counter account equal to the bank account itself is replaced by the default.
        if (ggkontoNr == stdKto) ggkontoNr = stdGgk;

        return ggkontoNr;
    }

    private async Task<(long,string)> GetKdNr(Fst fst, string mzFeld)
    {
        // The padding spaces make sure a digit run at the start or end of the text is closed by a
        // non-digit and evaluated.
        var txt = " " + mzFeld + " ";
        var beleg = "";
        long ggk = 0;

        int zCount = 0;
        var temp = new StringBuilder();
        
        foreach (var t in txt)
        {
            if (char.IsDigit(t))
            {
                zCount++;
                temp.Append(t);
            }
            else
            {
                switch (zCount)
                {
                    case >= 4 and <= 4:
                        // A four-digit run within one year of Wj is taken as a year and ignored.
                        // With Wj 2023, "2024" is skipped and "4711" becomes the Beleg, and later
                        // runs overwrite earlier ones.
                        long y = fst.Wj;
                        var y2 = temp.ToInt64();
                        if (y2 < y - 1 || y2 > y + 1)
                        {
                            beleg = temp.ToString();
                        }
                        break;
                    //Prüfe, ob Ggkto angegeben. 
                    case >= 5 and <= 5:
                        // A five-digit run counts only if such an account exists, and a later
                        // match overwrites an earlier one.
                        if (await _kontenService.KontoExists(temp.ToInt64()))
                        {
                            ggk = temp.ToInt64();
                        }
                        break;
                    case >= 10 and <= 10:
                        //Prüfe, ob Ggkto-Kd in 10-stlg Referenz
                        if (ggk == 0)
                        {
                            long nr = temp.ToInt64();
                            // In a ten-digit reference the first five digits are tested as an
                            // account, e.g. 1234567890 → 12345, but only while no account has been
                            // found yet.
                            if (await _kontenService.KontoExists(nr / 100000))
                            {
                                ggk = nr / 100000;
                            }
                        }
                        break;
                }

                zCount = 0;
                temp = new StringBuilder();
            }
        }

        return (ggk, beleg);
    }

    private Result<List<BuArgs>> SetBelege(Fst fst, List<BuArgs> ar, IReadOnlyList<Bu> existingBuchungen)
    {
        int i = 0;
        int belegLen = ErmittleBeleglaenge(fst, existingBuchungen);
        foreach (var t in ar)
        {
            foreach (var x in _rechKuerzel)
            {
                i = FindBelegNr(x, t);
                // Only numbers from 1 to 99,999,999 are accepted.
                if (i > 0 && i < 100000000)
                {
                    break;
                }
            }

            // Fallback: from the first digit in the comment, take as many characters as existing
            // Belege usually have.
            if (i <= 0 && belegLen > 0)
            {
                i = new string(t.Comment?.SkipWhile(c => !char.IsDigit(c)).ToArray()).Take(
                    belegLen).ToInt32();
            }

            //Setze Ergebnis
            if (i > 0 && i < 100000000)
            {
                // Out-of-range or zero results leave the Beleg as parsed from :28C:.
                t.Beleg = i.ToString();
            }
        }

        return Result.Ok(ar);
    }

    private int FindBelegNr(string kuerzel, BuArgs bu)
    {
        // For "ZAHLUNG RE 4711 DANKE" and "RE ", the fragment "4711 DANKE" starts with a digit and
        // yields 4711. Fragments that start with a non-digit are skipped.
        foreach (var split in (bu.DtaTxt?.ToUpper() ?? "").Split(new[] { kuerzel }, StringSplitOptions.None).Skip(1))
        {
            if (split.Length > 0 && char.IsDigit(split[0]))
            {
                return new string(split.TakeWhile(char.IsDigit).ToArray()).ToInt32();
            }
        }

        return 0;
    }

    /// <summary>
    /// gibt die Länge z.B. der Rechnungsnnummer zurück, die am häufigsten in den letzten 100 Bu mit Ggk-Debitoren verwendet wird
    /// </summary>
    private int ErmittleBeleglaenge(Fst fst, IReadOnlyList<Bu> existingBuchungen)
    {
        // Only debtor bookings with a Beleg longer than ten characters count, and only the last
        // 100 of them. The most frequent length is returned, the first group wins a tie, and the
        // result is 0 when nothing matches.
        var grouped = existingBuchungen.Where(x =>
            (Ktr.IsDeb(x.Konto, fst.Stellen) || x.GgKonto.IsDeb()) && x.Beleg.Length > 10).ToList().TakeLast(100).ToList()
            .Select(x => x.Beleg.Length).GroupBy(x => x).ToList();

        var maxBeleg = grouped.MaxBy(x => x.Count())?.Key;
        return maxBeleg ?? 0;
    }

    /// <summary>
    /// Prüft vorhandene OP auf Skontopotential
    /// </summary>
    private async Task SetSkonti(Fst fst, IReadOnlyList<BuArgs> ar)
    {
        int i = 0;

        while (i < ar.Count)
        {
            var bu = ar[i];

            //Bereits ermittelt oder ungültig
            if (bu.GgKonto.WithoutExplicitStk == 0 || bu.Konto == 0 || bu.Beleg?.ToInt32() == 0 ||
                !await _kontenService.KontoExists(bu.GgKonto.WithoutExplicitStk) || !await _kontenService.KontoExists(bu.Konto))
            {
                i++;
                continue;
            }
            
            decimal opBetrag = 0;
            long gg = 0;
            long gg0 = 0;

            // Open items are existing bookings carrying the same numeric document number.
            var ops = (await _buchungService.GetBuchungen()).Where(x => x.BelegInt == bu.Beleg?.ToInt32()).ToList();

            int j = 0;
            while (j < ops.Count)
            {
                // Finds the personal account of each item. When both sides are personal, Konto is
                // checked last and wins.
                if (ops[j].GgKonto.IsPers())
                    gg = ops[j].GgKonto.WithoutExplicitStk;

                if (Ktr.IsPers(ops[j].Konto, fst.Stellen))
                    gg = ops[j].Konto;

                // Two different personal accounts make the match ambiguous. Breaking leaves j
                // below the count, so no discount is set.
                if (gg != gg0 && gg != 0 && gg0 != 0)
                {
                    break;
                }

                gg0 = gg;
                j++;
            }

            //do actual skonto calc
            if (j >= ops.Count && gg != 0)
            {
                // Adds Haben and Soll of every non-null GetUpdate(gg) result across all bookings.
                opBetrag += (await _buchungService.GetBuchungen()).Select(b => b.GetUpdate(gg))
                    .Where(u => u != null).Sum(u => u?.Haben + u?.Soll ?? 0);


                if (opBetrag > 0)
                {
                    //Max 5%
                    decimal check = opBetrag * (decimal)0.95;
                    if (check <= 0) check = 1;

                    // A payment counts as paid with discount when it is below the open amount but
                    // at least 95 % of it. For example, 980 against 1000 open sets Skonto to 20,
                    // while 940 or 1000 set nothing.
                    if (bu.Betrag.InForeign < opBetrag && bu.Betrag.InForeign >= check)
                    {
                        bu.Skonto = opBetrag - bu.Betrag.InForeign;
                    }
                }
            }

            i++;
        }
    }
}
