/*
 * Builds the line list of a VAT advance return from bookings and accounts, using a fixed table of
 * categories and KZ entries. GetUstvaBuilder first picks the settlement numbers to evaluate
 * through GetAbrNrInZeitraum, which relies on GetQuartaldaten or GetVonBisZeitraum. AddWert then
 * walks each category, and GetWert either evaluates the whole range or sums settlement by
 * settlement. For each KZ, GetWertZeitraum finds the mapped accounts and turns the four sums from
 * GetKtoDaten (or Get13BKtoDaten for reverse-charge KZs) into turnover and tax. Failures travel
 * back as Result values instead of exceptions, except where a catch block absorbs them.
 */
using Humanizer;
using ZalnoMex.BaseObjects;
using ZalnoMex.Objects;
using NodaTime;
using Utilities.Extension;
using Utilities.Results;
namespace ZalnoMex.Auswertung.Builder;

/// <summary>
/// The three constructor values are captured once and read by every calculation. The only other
/// field is the read-only entry table, so the builder keeps no state between calls.
/// </summary>
public class UstvaBuilder(Fst fst, IReadOnlyList<Bu> buchungen, IReadOnlyList<Kto> konten)
{
    /// <summary>
    /// Each entry holds a turnover KZ, a tax KZ or both, a label and a CalcMode. AddWert evaluates
    /// an entry under its tax KZ when one is set and otherwise under its turnover KZ, so (76, 80)
    /// is computed under 80 and (41, null) under 41. The table order is the order of the output.
    /// The optional last argument is a condition on fst: KZ 51 only appears when WjAnfang is not
    /// January 1.
    /// </summary>
    private readonly IReadOnlyList<UstvaBuilderKategorie> _werte =
    [
        new("Steuerfreie Umsätze mit Vorsteuerabzug",
        [
            new UstvaBuilderWert(41, null, "an Abnehmer mit USt-IdNr. KZ 41", CalcMode.Umsatz),
            new UstvaBuilderWert(44, null, "neuer KfZ an Abnehmer ohne USt-IdNr. KZ 44",
                CalcMode.Umsatz),
            new UstvaBuilderWert(49, null, "neuer Fahrzeuge (§ 2 a UStG) KZ 49", CalcMode.Umsatz),
            new UstvaBuilderWert(43, null, "Steuerfreie Umsätze mit VSt-Abzug KZ 43",
                CalcMode.Umsatz),
            new UstvaBuilderWert(48, null, "Steuerfreie Umsätze ohne VSt-Abzug KZ 48",
                CalcMode.Umsatz)
        ], "Ig. Lieferungen (§ 4 Nr. 1 b UStG)"),
        new UstvaBuilderKategorie("Steuerpflichtige Umsätze",
        [
            new UstvaBuilderWert(81, null, "zum Steuersatz von 19 v. H.", CalcMode.UmsatzUndSteuern),
            new UstvaBuilderWert(51, null, "zum Steuersatz von 16 v. H.", CalcMode.UmsatzUndSteuern,
                a => a.WjAnfang.Day != 1 || a.WjAnfang.Month != 1),
            new UstvaBuilderWert(86, null, "zum Steuersatz von  7 v. H.", CalcMode.UmsatzUndSteuern),
            new UstvaBuilderWert(35, null, "Umsätze, die anderen Steuersätzen unterliegen",
                CalcMode.UmsatzUndSteuern),
            new UstvaBuilderWert(77, null, "LuF Lieferungen in das übrige Gem.-Gebiet",
                CalcMode.UmsatzUndSteuern),
            new UstvaBuilderWert(76, 80, "LuF Umsätze, Besteuerung nach § 24 UStG",
                CalcMode.UmsatzUndSteuern)
        ]),
        new UstvaBuilderKategorie("Innergemeinschaftliche Erwerbe",
        [
            new UstvaBuilderWert(91, null, "Steuerfreie ig. Erwerbe, § 4 b UStG",
                CalcMode.UmsatzUndSteuern),
            new UstvaBuilderWert(89, null, "ig. Erwerbe Steuersatz 19 v. H. (KZ 89)",
                CalcMode.UmsatzUndSteuern),
            new UstvaBuilderWert(95, null, "ig. Erwerbe Steuersatz 16 v. H. (KZ 95)",
                CalcMode.UmsatzUndSteuern),
            new UstvaBuilderWert(93, null, "ig. Erwerbe Steuersatz 7 v. H.",
                CalcMode.UmsatzUndSteuern),
            new UstvaBuilderWert(94, 96, "neuer Fahrzeuge, Steuersatz 16 v. H.",
                CalcMode.UmsatzUndSteuern),
            new UstvaBuilderWert(42, null, "Ig. Dreiecksgeschäfte § 25b Abs. 2 (KZ 42)",
                CalcMode.Umsatz)
        ]),
        new UstvaBuilderKategorie("Steuer nach § 13b Abs. 2 UStG",
        [
            new UstvaBuilderWert(54, null, "USt gem. § 13b UStG 16%", CalcMode.UmsatzUndSteuern),
            new UstvaBuilderWert(55, null, "USt gem. § 13b UStG", CalcMode.UmsatzUndSteuern),
            new UstvaBuilderWert(46, 47, "Sonst. Leist. EU stpfl.  (KZ 46/47)",
                CalcMode.UmsatzUndSteuern),
            new UstvaBuilderWert(73, 74, "Lieferg. § 13b GrEStG    (KZ 73/74)",
                CalcMode.UmsatzUndSteuern),
            new UstvaBuilderWert(84, 85, "Baul u.a.§ 13b Abs. (4) (KZ 84/85)",
                CalcMode.UmsatzUndSteuern),
            new UstvaBuilderWert(60, null, "Rev. Charge § 13b Abs. 5 (KZ 60)", CalcMode.Umsatz),
            new UstvaBuilderWert(21, null, "NichtStbare Leistungen § 18b (KZ 21)", CalcMode.Umsatz),
            new UstvaBuilderWert(45, null, "Nicht steuerbare Umsätze (KZ 45)", CalcMode.Umsatz)
        ]),
        new UstvaBuilderKategorie("Abziehbare Vorsteuerbeträge",
        [
            new UstvaBuilderWert(null, 66, "VSt-Beträge aus Rechnungen (allgemein) (KZ 66)",
                CalcMode.Steuern),
            new UstvaBuilderWert(null, 61, "VSt-Beträge ig. Erwerb v. Gegenständen (KZ 61)",
                CalcMode.Steuern),
            new UstvaBuilderWert(null, 62, "entrichtete EUSt § 15 KZ 62", CalcMode.Steuern),
            new UstvaBuilderWert(null, 67, "VSt-Beträge aus Leist. § 13b (KZ 67)", CalcMode.Steuern),
            new UstvaBuilderWert(null, 63, "VSt-Beträge nach allgem. Durchschnittsätzen (KZ 63)",
                CalcMode.Steuern),
            new UstvaBuilderWert(null, 64, "Berichtigung des VSt-Abzugs § 15a (KZ 64)",
                CalcMode.Steuern),
            new UstvaBuilderWert(null, 59, "VSt-Beträge ig. Lieferungen neuer Fahrzeuge (KZ 59)",
                CalcMode.Steuern),
            new UstvaBuilderWert(null, 69, "In Re. unberechtigt ausgew. Steuerbeträge (KZ 69)",
                CalcMode.Steuern),
            new UstvaBuilderWert(null, 39, "Abzug Sondervorauszahlung", CalcMode.Steuern),
            new UstvaBuilderWert(null, 83, "", CalcMode.Steuern)
        ])
    ];
    /// <summary>
    /// When fst.UstIst is true, the caller's abrBis is ignored and fst.GetAktAbrBis() is used
    /// instead. The settlement numbers are resolved once and shared by every category.
    /// </summary>
    public Result<List<UstvaPosten>> GetUstvaBuilder(bool jvz, LocalDate abrBis, Zeitraum zeitraum)
    {
        Result<List<int>> b = GetAbrNrInZeitraum(zeitraum, fst.UstIst ? fst.GetAktAbrBis() : abrBis,
            jvz);
        if (!b.Success)
        {
            return Result.Fail(b.Error);
        }
        List<int> abrNrs = b.Value;
        // Each category becomes a Result holding its own lines, possibly an empty list. The
        // results are combined, and the per-category lists are flattened into one list in table
        // order.
        return _werte.Select(x => AddWert(abrNrs, zeitraum, x)).Sequence()
            .Bind(x => x.Flatten().ToList());
    }
    /// <summary>
    /// Computes turnover and tax for one KZ over the given settlements and also returns one item
    /// per account. The end date of the highest settlement number decides, through
    /// Ust.GetKtnFromKz, which accounts belong to the KZ. An empty abrNrsLocal makes Max throw, and
    /// the catch then returns success with zero totals.
    /// </summary>
    public Result<(decimal umsatz, decimal tax, List<UstvaKtoPosten> ktoPosten)> GetWertZeitraum(
        byte kz, CalcMode calcMode, List<int> abrNrsLocal)
    {
        List<UstvaKtoPosten> ktoP = new();
        decimal um = 0;
        decimal tax = 0;
        try
        {
            Result<LocalDate> bisResult = fst.GetAbrBis(abrNrsLocal.Max());
            if (!bisResult.Success)
            {
                return Result.Fail(bisResult.Error);
            }
            LocalDate date = bisResult.Value;
            foreach (long kto in Ust.GetKtnFromKz(fst.Ktr, fst.Stellen, kz, date, false))
            {
                Result<(decimal sh, decimal sht, decimal s10, decimal sts)> ktoResult =
                    GetKtoDaten(kto, kz, abrNrsLocal);
                if (!ktoResult.Success)
                {
                    // An account whose data cannot be read, for example because it is missing from
                    // konten, is skipped without failing the whole KZ.
                    continue;
                }
                (decimal sh, decimal sht, decimal s10, decimal sts) = ktoResult.Value;
                decimal umsatz = 0;
                decimal steuer = 0;
                switch (calcMode)
                {
                    // Turnover-only mode adds all four sums and negates them, and the tax stays 0.
                    case CalcMode.Umsatz:
                        umsatz += sts;
                        umsatz += s10;
                        umsatz += sht;
                        umsatz += sh;
                        umsatz *= -1;
                        steuer = 0;
                        break;
                    // The negated sum is taken as the tax, and the turnover is derived from it by
                    // dividing by the rate for this KZ and account. Example: with a sum of -19 and
                    // a rate of 0.19, steuer is 19 and umsatz is 100.
                    case CalcMode.UmsatzUndSteuern:
                        steuer += sts;
                        steuer += s10;
                        steuer += sht;
                        steuer += sh;
                        steuer *= -1;
                        decimal prz = 0;
                        // The rate is only looked up when there is tax. A zero sum keeps prz at 0,
                        // which clears the tax, leaves the turnover at 0 and avoids a division by
                        // zero.
                        if (steuer != 0)
                        {
                            Result<decimal> przResult =
                                Ust.GetPrzFromKzKto(fst.Ktr, fst.Stellen, date, kz, kto);
                            if (!przResult.Success)
                            {
                                return Result.Fail(przResult.Error);
                            }
                            prz = przResult.Value;
                        }
                        if (prz == 0)
                        {
                            steuer = 0;
                        }
                        else
                        {
                            umsatz = steuer;
                            umsatz /= prz;
                            // For accounts that Ust.IsEgUst does not flag, the tax is recomputed
                            // from the derived turnover. Decimal division can round, for example
                            // 10 / 0.07, so the recomputed tax may differ from the booked sum in
                            // the last digits.
                            if (!Ust.IsEgUst(fst.Ktr, fst.Stellen, kto))
                            {
                                steuer = umsatz * prz;
                            }
                        }
                        break;
                    // In tax-only mode the sum is kept unnegated. KZ 69 is the one exception and
                    // has its sign flipped.
                    case CalcMode.Steuern:
                        steuer = sts;
                        steuer += s10;
                        steuer += sht;
                        steuer += sh;
                        if (kz == 69)
                        {
                            steuer *= -1;
                        }
                        umsatz = 0;
                        break;
                    default:
                        return Result.Fail("parameter calc_mode >= 2");
                }
                // The account item is added even when both of its values are 0.
                um += umsatz;
                tax += steuer;
                ktoP.Add(new UstvaKtoPosten { Nr = kto, Steuer = steuer, Umsatz = umsatz });
            }
        }
        catch
        {
            tax = 0.0m;
            um = 0.0m;
        }
        return Result.Ok((umsatz: um, tax, ktoPosten: ktoP));
    }
    /// <summary>
    /// The tax of lines whose SteuerKz is in t is subtracted, and the tax of every other line is
    /// added. Lines with SteuerKz 0 are added too, which covers both headings (tax 0) and
    /// turnover-and-tax lines without a tax KZ. Example: a KZ 81 line with tax 190 and a KZ 66 line
    /// with tax 50 give 140. If ar already contains the KZ 83 line, its tax is added as well.
    /// </summary>
    public decimal GetKz83(List<UstvaPosten> ar)
    {
        long[] t = [66, 61, 62, 63, 64, 59, 39, 67];
        return 0.0m - ar.Where(x => t.Contains(x.SteuerKz)).Sum(x => x.Steuer) +
               ar.Where(x => !t.Contains(x.SteuerKz)).Sum(x => x.Steuer);
    }
    /// <summary>
    /// Selects how GetWertZeitraum turns the four account sums into turnover and tax.
    /// </summary>
    public enum CalcMode
    {
        Umsatz = 0,
        UmsatzUndSteuern = 1,
        Steuern = 2
    }
    /// <summary>
    /// Finds the settlements whose end dates fall in the same quarter as abrBis, for example May
    /// gives (5-1)/3+1 = 2. Only the quarter is compared, not the year. With jvz the whole range
    /// 1..last is returned. If no settlement matches, the result is (1, 0), which the caller turns
    /// into an empty list.
    /// </summary>
    private Result<(int von, int bis)> GetQuartaldaten(LocalDate abrBis, bool jvz)
    {
        int quartal = (abrBis.Month - 1) / 3 + 1;
        if (jvz)
        {
            return Result.Ok((1, (int)fst.GetLastAbrNr()));
        }
        // This first loop scans downward from the last settlement and stops at the latest one in
        // the quarter.
        int bisAbrNr = fst.GetLastAbrNr();
        for (; bisAbrNr >= 1; bisAbrNr--)
        {
            Result<LocalDate> bisResult = fst.GetAbrBis(bisAbrNr);
            if (!bisResult.Success)
            {
                return Result.Fail(bisResult.Error);
            }
            if ((bisResult.Value.Month - 1) / 3 + 1 == quartal)
            {
                break;
            }
        }
        int vonAbrNr = 1;
        // This second loop scans upward but is bounded by bisAbrNr, so the start can never exceed
        // the end. If nothing matches earlier, the start equals the end.
        for (; vonAbrNr < bisAbrNr; vonAbrNr++)
        {
            Result<LocalDate> bisResult = fst.GetAbrBis(vonAbrNr);
            if (!bisResult.Success)
            {
                return Result.Fail(bisResult.Error);
            }
            if ((bisResult.Value.Month - 1) / 3 + 1 == quartal)
            {
                break;
            }
        }
        return Result.Ok((vonAbrNr, bisAbrNr));
    }
    /// <summary>
    /// A month period spans the first to the last day of the month of GetWhich(). A year period
    /// spans WjAnfang to WjEnde. A quarter period is built in calendar year fst.Wj, not in the year
    /// of GetWhich(); quarter 3 gives July 1 to September 30 of Wj.
    /// </summary>
    private Result<(LocalDate von, LocalDate bis)> GetVonBisZeitraum(Zeitraum zeitraum)
    {
        int wj = fst.Wj;
        if (zeitraum.IsMonat())
        {
            return Result.Ok(
                (zeitraum.GetWhich().With(DateAdjusters.StartOfMonth),
                    zeitraum.GetWhich().With(DateAdjusters.EndOfMonth)));
        }
        if (zeitraum.IsJahr())
        {
            return Result.Ok((fst.WjAnfang, fst.WjEnde));
        }
        if (zeitraum.IsQuartal())
        {
            int q = (zeitraum.GetWhich().GetQuartal() - 1) * 3 + 1;
            LocalDate von = new(wj, q, 1);
            q = (zeitraum.GetWhich().GetQuartal() - 1) * 3 + 3;
            LocalDate bis = new(wj, q, CalendarSystem.Iso.GetDaysInMonth(wj, q));
            return Result.Ok((von, bis));
        }
        return Result.Fail("Ungültiger Zeitraum angegeben.");
    }
    /// <summary>
    /// Without a period, settlements are picked relative to abrBis. With a period, they are picked
    /// by their end dates inside the period window. The call fails when fst's current settlement
    /// end is earlier than abrBis.
    /// </summary>
    private Result<List<int>> GetAbrNrInZeitraum(Zeitraum zeitraum, LocalDate abrBis, bool jvz)
    {
        if (zeitraum.IsKeiner())
        {
            int vonAbrNr = 0;
            int bisAbrNr = 0;
            if (fst.GetAktAbrBis() < abrBis)
            {
                return Result.Fail("Das Ende der letzten Abrechnung in Mandant " +
                                   fst.MandantenAdresse.Name + " ist kleiner als im Aufrufmandanten.");
            }
            // Example with ends Jan 31, Feb 28, Mar 31 and abrBis Feb 28: the start is 2 (the
            // first end equal to abrBis) and the end is 2 (one before the first end after abrBis).
            // When no end equals abrBis, the start stays 0 and is raised to 1 below. With
            // UstvaZeitraum 1 or jvz, GetQuartaldaten decides instead.
            if (fst.UstvaZeitraum != 1 && !jvz)
            {
                for (int x = 1; x <= fst.GetLastAbrNr(); x++)
                {
                    Result<LocalDate> bisResult = fst.GetAbrBis(x);
                    if (!bisResult.Success)
                    {
                        return Result.Fail(bisResult.Error);
                    }
                    if (bisResult.Value == abrBis && vonAbrNr <= 0)
                    {
                        vonAbrNr = x;
                    }
                    if (bisResult.Value > abrBis && bisAbrNr <= 0)
                    {
                        bisAbrNr = (byte)(x - 1);
                    }
                }
                if (bisAbrNr <= 0)
                {
                    bisAbrNr = fst.GetLastAbrNr();
                }
            }
            else
            {
                Result<(int von, int bis)> zeitraumResult = GetQuartaldaten(abrBis, jvz);
                if (!zeitraumResult.Success)
                {
                    return Result.Fail(zeitraumResult.Error);
                }
                (vonAbrNr, bisAbrNr) = zeitraumResult.Value;
            }
            if (vonAbrNr < 1)
            {
                vonAbrNr = 1;
            }
            List<int> list = new();
            for (int x = vonAbrNr; x <= bisAbrNr; x++)
            {
                list.Add(x);
            }
            return Result.Ok(list);
        }
        Result<(LocalDate von, LocalDate bis)> zeitraumResult1 = GetVonBisZeitraum(zeitraum);
        if (!zeitraumResult1.Success)
        {
            return Result.Fail(zeitraumResult1.Error);
        }
        (var von2, var bis2) = zeitraumResult1.Value;
        // End dates on either boundary count. If no settlement falls in the window, only the last
        // settlement number is used.
        List<int> temp = fst.AbrAr.Where(x => x.Bis >= von2 && x.Bis <= bis2).Select(x => x.Nr)
            .OrderBy(x => x).ToList();
        return Result.Ok(temp.Count > 0 ? temp : [(int)fst.GetLastAbrNr()]);
    }
    /// <summary>
    /// Used by GetKtoDaten for KZ 47, 53, 74 and 85. Unlike GetWertZeitraum, the date comes from
    /// the start of the lowest settlement. The counter account is the first UstTbl row for this KZ
    /// that is valid on that date with rate 0.19. Its IgKto03 column is used when Ktr is 3 and
    /// IgKto04 otherwise, and the value is 0 when no row matches.
    /// </summary>
    private Result<(decimal sh, decimal sht, decimal s10, decimal sts)> Get13BKtoDaten(
        long kontoNr, byte kz, ICollection<int> abrNrsLocal)
    {
        decimal s10 = 0;
        decimal sts = 0;
        decimal sh = 0;
        decimal sht = 0;
        Result<LocalDate> result = fst.GetAbrVon(abrNrsLocal.Min());
        if (!result.Success)
        {
            return Result.Fail(result.Error);
        }
        LocalDate date = result.Value;
        int ktr = fst.Ktr;
        long igKto = Ust.UstTbl
            .Where(x => x.IgKz == kz && x.Von <= date && date <= x.Bis && x.Prozent == 0.19m)
            .Select(x => ktr == 3 ? x.IgKto03 : x.IgKto04).FirstOrDefault();
        foreach (Bu bu in buchungen.Where(x => abrNrsLocal.Contains(x.Abr)))
        {
            if (bu.IsVortrag())
            {
                continue;
            }
            // CalcKtoUpdate runs for every non-carryforward booking, even ones that feed no sum,
            // so its failure aborts the whole call.
            Result<(decimal s, decimal h)> updateResult =
                Update.CalcKtoUpdate(fst, kontoNr, bu, true);
            if (!updateResult.Success)
            {
                return Result.Fail(updateResult.Error);
            }
            (decimal s, decimal h) = updateResult.Value;
            // EffectiveStk 94 is required in all three cases. For KZ 85, bookings with Kz 0 also
            // count. An amount that is not IsPositive adds SteuerS to s10, and any other amount
            // adds SteuerH to sts.
            if (bu.EffectiveStk == 94 && (kz == 85 && (bu.Kz == 0 || bu.Kz == 85) ||
                                          (kz == 47 && bu.Kz == 47) || (kz == 74 && bu.Kz == 74)))
            {
                if (!bu.Betrag.IsPositive)
                {
                    s10 += bu.SteuerS;
                }
                else
                {
                    sts += bu.SteuerH;
                }
            }
            // Only for KZ 85, bookings against the counter account from UstTbl add their debit and
            // credit values to sh and sht.
            if (kz == 85 && bu.GgKonto.WithoutExplicitStk == igKto)
            {
                sh += s;
                sht += h;
            }
        }
        return Result.Ok((sh, sht, s10, sts));
    }
    /// <summary>
    /// The returned order (via, vih, sumS, sumH) is what GetWertZeitraum reads as (sh, sht, s10,
    /// sts). For reverse-charge KZs, the Get13BKtoDaten result seeds all four values. Otherwise
    /// sumS and sumH come from the collective sums of AbrData, and an exception there leaves them
    /// at 0.
    /// </summary>
    private Result<(decimal sh, decimal sht, decimal s10, decimal sts)> GetKtoDaten(long kontoNr,
        byte kz, List<int> abrNrsLocal)
    {
        bool is13B = kz is 47 or 53 or 74 or 85;
        Kto? konto = konten.FirstOrDefault(x => x.Nummer == kontoNr);
        if (konto == null)
        {
            return Result.Fail("Konto nicht gefunden");
        }
        decimal sumS = 0;
        decimal sumH = 0;
        decimal via = 0;
        decimal vih = 0;
        if (is13B)
        {
            Result<(decimal sh, decimal sht, decimal s10, decimal sts)> result =
                Get13BKtoDaten(kontoNr, kz, abrNrsLocal);
            if (!result.Success)
            {
                return Result.Fail(result.Error);
            }
            (via, vih, sumS, sumH) = result.Value;
        }
        else
        {
            try
            {
                Result<AbrData> result =
                    AbrData.CalcKzKtoAbrData(fst, buchungen, konten, abrNrsLocal, kontoNr, kz);
                if (!result.Success)
                {
                    return Result.Fail(result.Error);
                }
                sumS = result.Value.SammelS;
                sumH = result.Value.SammelH;
            }
            catch
            {
                //kein Fehler
            }
        }
        // Bookings on either side of the account that IsEb accepts add their debit and credit
        // values. CalcKtoUpdate runs before the IsVortrag check, so a failure on a carryforward
        // booking still aborts.
        foreach (Bu bu in buchungen.Where(x =>
                         abrNrsLocal.Contains(x.Abr) &&
                         (x.Konto == kontoNr || x.GgKonto.WithoutExplicitStk == kontoNr))
                     .Where(bu => bu.IsEb(fst, konten)))
        {
            Result<(decimal s, decimal h)> result =
                Update.CalcKtoUpdate(fst, kontoNr, bu, false);
            if (!result.Success)
            {
                return Result.Fail(result.Error);
            }
            (decimal s, decimal h) = result.Value;
            // Both accounts depend only on fst, for example with Ktr 3 and StellenMult 10 the
            // first is 17870. They are recomputed on every pass with the same value.
            long igKto = fst.Ktr == 3 ? 1787 * fst.StellenMult : 3837 * fst.StellenMult;
            long igGgKto = fst.Ktr == 3 ? 1786 * fst.StellenMult : 3836 * fst.StellenMult;
            if (bu.IsVortrag())
            {
                continue;
            }
            if (kontoNr != igKto && kontoNr != igGgKto)
            {
                via += s;
                vih += h;
            }
            else if ((kontoNr == igKto || kontoNr == igGgKto) &&
                     (bu.Kz == 47 && kz == 47 || (bu.Kz == 85 && kz == 85) ||
                      (bu.Kz == 74 && kz == 74) || (bu.Kz == 85 && kz == 0)))
            {
                via += s;
                vih += h;
            }
        }
        return Result.Ok((via, vih, sumS, sumH));
    }
    /// <summary>
    /// Entries whose condition rejects fst are left out. Lines with zero turnover and zero tax are
    /// dropped, except those with turnover KZ 81 or 86 or tax KZ 66 or 83, which always appear. A
    /// category with no remaining lines returns an empty list without headings.
    /// </summary>
    private Result<List<UstvaPosten>> AddWert(List<int> abrNrs, Zeitraum zeitraum,
        UstvaBuilderKategorie kategorie)
    {
        List<UstvaPosten> erg = new();
        foreach ((int? ukz, int? skz, string? text, CalcMode calcMode, Func<Fst, bool>? condition) in
                 kategorie.Werte)
        {
            if (condition != null && !condition(fst))
            {
                continue;
            }
            Result<(decimal umsatz, decimal steuer, List<UstvaKtoPosten> ar)> result =
                GetWert(abrNrs, zeitraum, (byte)(skz ?? ukz ?? 0), calcMode);
            if (!result.Success)
            {
                return Result.Fail(result.Error);
            }
            (decimal umsatz, decimal steuer, List<UstvaKtoPosten> ar) = result.Value;
            UstvaPosten up =
                new(text, (byte)(ukz ?? 0), (byte)(skz ?? 0), umsatz, steuer, ar);
            if (up is { Umsatz: 0, Steuer: 0 } && up.UmsatzKz is not (81 or 86) &&
                up.SteuerKz is not (66 or 83))
            {
                continue;
            }
            erg.Add(up);
        }
        if (erg.Count == 0)
        {
            return Result.Ok(erg);
        }
        // The inserts run in this order so the result reads: category text, then the optional
        // subtext, then the value lines.
        if (!string.IsNullOrEmpty(kategorie.Untertext))
        {
            erg.Insert(0, new UstvaPosten(kategorie.Untertext));
        }
        erg.Insert(0, new UstvaPosten(kategorie.Text));
        return Result.Ok(erg);
    }
    /// <summary>
    /// With a period, all selected settlements go to a single GetWertZeitraum call. For KZ 39 the
    /// whole of fst.AbrAr is used instead when the last selected settlement ends in December.
    /// Without a period, each settlement is evaluated at its own end date and the results are
    /// summed.
    /// </summary>
    private Result<(decimal umsatz, decimal steuer, List<UstvaKtoPosten> ar)> GetWert(
        List<int> abrNrs, Zeitraum zeitraum, byte kz, CalcMode calcMode)
    {
        decimal umsatzSumme = 0.0m;
        decimal steuerSumme = 0.0m;
        if (!zeitraum.IsKeiner())
        {
            Result<LocalDate> result = fst.GetAbrBis(abrNrs.Max());
            if (!result.Success)
            {
                return Result.Fail(result.Error);
            }
            if (kz == 39)
            {
                if (result.Value.Month == 12)
                {
                    return GetWertZeitraum(kz, calcMode,
                        fst.AbrAr.Select(x => x.Nr).ToList());
                }
            }
            return GetWertZeitraum(kz, calcMode, abrNrs);
        }
        List<int> alist = abrNrs;
        List<UstvaKtoPosten> ar = new();
        // Without a period, KZ 39 is computed only when the current settlement ends on December 31
        // of Wj, and then over settlements 1..last. In every other case it is 0.
        if (kz == 39)
        {
            if (fst.GetAktAbrBis() == new LocalDate(fst.Wj, 12, 31))
            {
                alist = Enumerable.Range(1, fst.GetLastAbrNr()).ToList();
            }
            else
            {
                return Result.Ok((0m, 0m, new List<UstvaKtoPosten>()));
            }
        }
        foreach (int abr in alist)
        {
            Result<(decimal umsatz, decimal steuer, List<UstvaKtoPosten> ar)> result =
                GetWertZeitraum(kz, calcMode, [abr]);
            if (!result.Success)
            {
                return Result.Fail(result.Error);
            }
            (decimal umsatz, decimal tax, List<UstvaKtoPosten> ktoPosten) = result.Value;
            umsatzSumme += umsatz;
            steuerSumme += tax;
            foreach (UstvaKtoPosten temp in ktoPosten)
            {
                // Account items are merged by Nr. The first item for an account is kept and the
                // later amounts are added into it. These items are freshly created by
                // GetWertZeitraum, so mutating them affects no other list.
                UstvaKtoPosten? s = ar.FirstOrDefault(x => x.Nr == temp.Nr);
                if (s != null)
                {
                    s.Steuer += temp.Steuer;
                    s.Umsatz += temp.Umsatz;
                }
                else
                {
                    ar.Add(temp);
                }
            }
        }
        return Result.Ok((umsatzSumme, steuerSumme, ar));
    }
    /// <summary>
    /// AddWert deconstructs this record by position, so adding or reordering parameters requires
    /// changing that foreach as well.
    /// </summary>
    private record UstvaBuilderWert(
        int? Ukz,
        int? Skz, string Text,
        CalcMode CalcMode,
        Func<Fst, bool>? Condition = null);

    private record UstvaBuilderKategorie(string Text, IReadOnlyList<UstvaBuilderWert> Werte,
        string? Untertext = null);


    /// <summary>
    /// One output line. The text-only constructor makes a heading with both KZs and both amounts at
    /// 0 and an empty account list. The other constructor stores the given account list itself, not
    /// a copy.
    /// </summary>
    public class UstvaPosten
    {
        public UstvaPosten(string text)
        {
            Kto = new List<UstvaKtoPosten>();
            Text = text;
            _steuer = 0.0m;
            _umsatz = 0.0m;
            SteuerKz = 0L;
            UmsatzKz = 0L;
        }

        public UstvaPosten(string text, long uKz, long sKz, decimal umsatz, decimal steuer,
            List<UstvaKtoPosten> ktn)
        {
            Text = text;
            UmsatzKz = uKz;
            SteuerKz = sKz;
            _umsatz = umsatz;
            _steuer = steuer;
            Kto = ktn;
        }

        public List<UstvaKtoPosten> Kto { get; }

        public decimal Steuer => _steuer;

        public decimal Umsatz => _umsatz;

        public long SteuerKz { get; }

        public long UmsatzKz { get; }

        public string Text { get; }

        private readonly decimal _steuer;

        private readonly decimal _umsatz;
    }
    /// <summary>
    /// Per-account amounts for a line. Steuer and Umsatz are settable because GetWert accumulates
    /// into them. Nr is init-only because it is the key used for merging.
    /// </summary>
    public class UstvaKtoPosten
    {
        public UstvaKtoPosten()
        {
            Nr = 0L;
            Umsatz = 0.0m;
            Steuer = 0.0m;
        }

        public long Nr { get; init; }

        public decimal Steuer { get; set; }

        public decimal Umsatz { get; set; }
    }
}
