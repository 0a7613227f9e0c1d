/*
 * Answers lookups against UstTbl, a fixed list of dated rows keyed by Stk, and StFreieUms, a list
 * of inclusive account ranges per Kz. The lookups cover which accounts belong to a Kz, which Kz
 * codes an account carries, which percentage a Kz and account or an Stk yields, and which accounts
 * an Stk books to. All members are static and both lists are read-only, so calls need no
 * particular order. The ktr argument picks the 03 columns when it is 3 and the 04 columns
 * otherwise. The stellen argument scales the stored account numbers, either by ten in local code
 * or through Help.GetStellenMult. Several lookups widen the date test from 2020 on, so a row that
 * ended earlier in the same calendar year still counts.
 */
using System.Linq;
using NodaTime;
using FluentValidation;
using Utilities;
using Utilities.Enums;
using Utilities.Results;
using Utilities.Extension;

namespace ZalnoMex;

public static class Ust
{
    /// <summary>
    /// One table row; its properties are get-only, so a row is fixed once built.
    /// </summary>
    public record UstEntry
    {
        /// <summary>
        /// Leaves every number at zero and the dates at their default, with Text empty rather than
        /// null.
        /// </summary>
        public UstEntry()
        {
            Von = default;
            Bis = default;
            Text = "";
        }

        /// <summary>
        /// The byte s is stored in the int Stk, so keys stay within 0..255.
        /// </summary>
        public UstEntry(
            byte s, decimal p, long k3, long igK3, long k4, long igK4, SteuerMethode m,
            byte kz, byte igKz, LocalDate von, LocalDate bis, string t, bool i)
        {
            Stk = s;
            Prozent = p;
            Kto03 = k3;
            IgKto03 = igK3;
            Kto04 = k4;
            IgKto04 = igK4;
            Methode = m;
            Kz = kz;
            IgKz = igKz;
            Von = von;
            Bis = bis;
            Text = t;
            IsUst = i;
        }

        public int Stk { get; }
        public decimal Prozent { get; }
        public long Kto03 { get; }
        public long IgKto03 { get; }
        public long Kto04 { get; }
        public long IgKto04 { get; }
        public SteuerMethode Methode { get; }
        public byte Kz { get; }
        public byte IgKz { get; }
        public LocalDate Von { get; }
        public LocalDate Bis { get; }
        public string Text { get; }
        public bool IsUst { get; }
    }

    public enum SteuerMethode
    {
        None,
        Netto,
        Brutto
    }

    /// <summary>
    /// Rows sharing an Stk are told apart by their Von..Bis period, and lookups by Stk take the
    /// first row whose period contains the date, so order matters. The three Stk 91 rows differ
    /// only in IgKz, so Get returns the first of them. The Stk 94 rows repeat the same three
    /// periods for each IgKz.
    /// </summary>
    public static readonly IReadOnlyList<UstEntry> UstTbl = new List<UstEntry>
    {
        // STK  | SATZ | KTO-03 | IG-KTO-03 | KTO-04 | IG-KTO-04 | METHODE         | KZ | IG-KZ | GÜLTIG VON | GÜLTIG BIS | BEZEICHNUNG                |  IST UST
        new(37, 0.07m,      1771,          0,   3801,          0, SteuerMethode.Netto,   86,    0, new(2000, 1,  1), new(2100, 12, 31), "Temp"                      , true),

        new(2,  0.07m,      1771,          0,   3801,          0, SteuerMethode.Netto,   86,    0, new(2000, 1,  1), new(2020, 6,  30), "USt 7%"                    , true),
        new(2,  0.05m,      1773,          0,   3803,          0, SteuerMethode.Netto,   35,    0, new(2020, 7,  1), new(2020, 12, 31), "USt 5%"                    , true),
        new(2,  0.07m,      1771,          0,   3801,          0, SteuerMethode.Netto,   86,    0, new(2021, 1,  1), new(2100, 12, 31), "USt 7%"                    , true),

        new(3,  0.19m,      1776,           0,  3806,          0, SteuerMethode.Netto,   81,    0, new(2000, 1, 1 ), new(2020,  6, 30), "USt 19%"                   , true),
        new(3,  0.16m,      1776,           0,  3806,          0, SteuerMethode.Netto,   35,    0, new(2020, 7, 1 ), new(2020, 12, 31), "USt 16%"                   , true),
        new(3,  0.19m,      1776,           0,  3806,          0, SteuerMethode.Netto,   81,    0, new(2021, 1, 1 ), new(2100, 12, 31), "USt 19%"                   , true),

        new(8,  0.07m,      1571,           0,  1401,          0, SteuerMethode.Netto,   66,    0, new(2000, 1, 1 ), new(2100, 12, 31), "VSt 7%"                    , false),
        new(9,  0.19m,      1576,           0,  1406,          0, SteuerMethode.Netto,   66,    0, new(2000, 1, 1 ), new(2100, 12, 31), "VSt 19%"                   , false),

        new(18, 0.07m,      1572,        1772,  1402,       3802, SteuerMethode.Brutto,  61,   93, new(2000, 1, 1 ), new(2100, 12, 31), "ErwSt mit VSt 7%"          , true),
        new(19, 0.19m,      1574,        1774,  1404,       3804, SteuerMethode.Brutto,  61,   89, new(2000, 1, 1 ), new(2100, 12, 31), "ErwSt mit VSt 19%"         , true),

        new(91, 0.07m,      1578,        1785,  1408,       3835, SteuerMethode.Brutto,  67,   47, new(2012, 1, 1 ), new(2100, 12, 31), "VSt/Ust 7% (Kz: F8)"      , true),
        new(91, 0.07m,      1578,        1785,  1408,       3835, SteuerMethode.Brutto,  67,   74, new(2012, 1, 1 ), new(2100, 12, 31), "VSt/Ust 7% (Kz: F8)"      , true),
        new(91, 0.07m,      1578,        1785,  1408,       3835, SteuerMethode.Brutto,  67,   85, new(2012, 1, 1 ), new(2100, 12, 31), "VSt/Ust 7% (Kz: F8)"      , true),

        new(94, 0.19m,      1577,        1787,  1407,       3837, SteuerMethode.Brutto,  67,   47, new(2012, 1, 1 ), new(2020, 6,  30), "VSt/Ust 19% (Kz: F8)"     , true),
        new(94, 0.16m,      1577,        1787,  1407,       3837, SteuerMethode.Brutto,  67,   47, new(2020, 7, 1 ), new(2020, 12, 31), "VSt/Ust 16% (Kz: F8)"     , true),
        new(94, 0.19m,      1577,        1787,  1407,       3837, SteuerMethode.Brutto,  67,   47, new(2021, 1, 1 ), new(2100, 12, 31), "VSt/Ust 19% (Kz: F8)"     , true),
        new(94, 0.19m,      1577,        1787,  1407,       3837, SteuerMethode.Brutto,  67,   74, new(2012, 1, 1 ), new(2020, 6 , 30), "VSt/Ust 19% (Kz: F8)"     , true),
        new(94, 0.16m,      1577,        1787,  1407,       3837, SteuerMethode.Brutto,  67,   74, new(2020, 7, 1 ), new(2020, 12, 31), "VSt/Ust 16% (Kz: F8)"     , true),
        new(94, 0.19m,      1577,        1787,  1407,       3837, SteuerMethode.Brutto,  67,   74, new(2021, 1, 1 ), new(2100, 12, 31), "VSt/Ust 19% (Kz: F8)"     , true),
        new(94, 0.19m,      1577,        1787,  1407,       3837, SteuerMethode.Brutto,  67,   85, new(2012, 1, 1 ), new(2020, 6 , 30), "VSt/Ust 19% (Kz: F8)"     , true),
        new(94, 0.16m,      1577,        1787,  1407,       3837, SteuerMethode.Brutto,  67,   85, new(2020, 7, 1 ), new(2020, 12, 31), "VSt/Ust 16% (Kz: F8)"     , true),
        new(94, 0.19m,      1577,        1787,  1407,       3837, SteuerMethode.Brutto,  67,   85, new(2021, 1, 1 ), new(2100, 12, 31), "VSt/Ust 19% (Kz: F8)"     , true),

        new( 0,  0.00m,     1556,           0,  1396,          0, SteuerMethode.Netto,   64,    0, new(2000, 1, 1 ), new(2100, 12, 31), "VSt Berichtigung"          , false),
        new( 0,  0.00m,     1584,           0,  1432,          0, SteuerMethode.Netto,   59,    0, new(2000, 1, 1 ), new(2100, 12, 31), "VSt KfZ EG"                , false),
        new( 0,  0.00m,     1587,           0,  1484,          0, SteuerMethode.Netto,   63,    0, new(2000, 1, 1 ), new(2100, 12, 31), "VSt Durchschn.-Sätze"      , false),
        new( 0,  0.00m,     1588,           0,  1433,          0, SteuerMethode.Netto,   62,    0, new(2000, 1, 1 ), new(2100, 12, 31), "EUSt"                      , false),
        new( 0,  0.00m,     1781,           0,  3830,          0, SteuerMethode.Netto,   39,    0, new(2000, 1, 1 ), new(2100, 12, 31), "UStVZ 1/11"                , false),
        new( 0,  0.00m,     1782,           0,  3832,          0, SteuerMethode.Netto,   65,    0, new(2000, 1, 1 ), new(2100, 12, 31), "Nachsteuer"                , false),
        new( 0,  0.00m,     1783,           0,  3851,          0, SteuerMethode.Brutto,  69,    0, new(2000, 1, 1 ), new(2100, 12, 31), "Unberecht. St in Re."      , false),
        new( 0,  0.00m,     1784,           0,  3851,          0, SteuerMethode.Brutto,  69,    0, new(2000, 1, 1 ), new(2100, 12, 31), "USt KfZ EG"                , false)
    };

    /// <summary>
    /// Each tuple maps a ktr and Kz to an inclusive account range, for example (3, 41, 8125, 8129)
    /// covers five accounts. Kz 43 and 45 each have two ranges per ktr.
    /// </summary>
    private static readonly IReadOnlyList<(int ktr, byte kz, int vonKto, int bisKto)> StFreieUms = new List<(int, byte, int, int)>
    {
        (3, 21, 8336, 8336),
        (3, 41, 8125, 8129),
        (3, 43, 8120, 8124),
        (3, 44, 8135, 8139),
        (3, 45, 8338, 8339),
        (3, 45, 8950, 8954),
        (3, 48, 8100, 8109),
        (3, 42, 8130, 8134),
        (3, 60, 8337, 8337),
        (3, 43, 8150, 8159),
        (4, 21, 4336, 4336),
        (4, 41, 4125, 4129),
        (4, 43, 4120, 4124),
        (4, 44, 4135, 4139),
        (4, 45, 4338, 4339),
        (4, 45, 4690, 4694),
        (4, 48, 4100, 4109),
        (4, 42, 4130, 4134),
        (4, 60, 4337, 4337),
        (4, 43, 4150, 4159)
    };

    /// <summary>
    /// Collects the five-digit accounts for a Kz, first from StFreieUms and then from UstTbl,
    /// expands them for six-digit accounts and returns them sorted ascending. With onlyExactDate
    /// false and a date on or after 2020-07-01, a row counts if it overlaps the date's calendar
    /// year.
    /// </summary>
    public static IReadOnlyList<long> GetKtnFromKz(
        int ktr, byte stellen, byte kz, LocalDate datum, bool onlyExactDate = false)
    {
        var ktnR = new List<long>();

        // Kz 0 gives an empty list and skips both lists, even though the table has rows with IgKz
        // 0.
        if (kz == 0)
        {
            return ktnR;
        }

        // Every account of every matching range is added, so (3, 43) yields 8120..8124 and
        // 8150..8159.
        foreach (var (_, _, vonKto, bisKto) in StFreieUms.Where(s => s.ktr == ktr && s.kz == kz))
        {
            int i = vonKto;
            int j = bisKto;
            for (int k = i; k <= j; k++)
            {
                ktnR.Add(k);
            }
        }

        foreach (var u in UstTbl)
        {
            // By default a row counts only if its period contains the date, both ends inclusive.
            bool isValid = u.Von <= datum && u.Bis >= datum;
            // Example: Kz 81 on 2020-08-01 still finds 1776 through the row ending 2020-06-30,
            // because it overlaps 2020. On 2021-03-01 the Kz 35 rows ending 2020-12-31 no longer
            // count.
            if (datum >= new LocalDate(2020, 7, 1) && !onlyExactDate)
            {
                // Für die Überprüfung, ob ein USt entspricht. kann noch der alte Eintrag herangezogen werden. Beispiel
                // BUQ 31.12.2020 (16%) / 01.01.2020 (19%)
                var yearFirst = new LocalDate(datum.Year, 1, 1);
                var yearEnd = new LocalDate(datum.Year, 12, 31);
                isValid = u.Von <= yearEnd && u.Bis >= yearFirst;
            }

            if (isValid)
            {
                // The All test keeps an account from being added twice when several rows, such as
                // the three 19% rows, share it.
                if (u.Kz == kz && ktnR.All(x => x != (ktr == 3 ? u.Kto03 : u.Kto04)))
                {
                    // A zero account column means the row has no account on that side, so it is
                    // not added.
                    if ((ktr == 3 ? u.Kto03 : u.Kto04) != 0)
                    {
                        ktnR.Add(ktr == 3 ? u.Kto03 : u.Kto04);
                    }
                }

                // The same check on the IgKz side, so a Kz can collect accounts from both the
                // normal and the Ig columns.
                if (u.IgKz == kz && ktnR.All(x => x != (ktr == 3 ? u.IgKto03 : u.IgKto04)))
                {
                    if ((ktr == 3 ? u.IgKto03 : u.IgKto04) != 0)
                    {
                        ktnR.Add(ktr == 3 ? u.IgKto03 : u.IgKto04);
                    }
                }
            }
        }

        // Six-digit accounts expand each five-digit account to ten: 1776 becomes 17760..17769. Other
        // values of stellen leave the five-digit numbers.
        if (stellen == 6)
        {
            // The range adds 0..9 to the number times ten, so 1776 yields
            // 17760..17769.
            ktnR = ktnR.SelectMany(x => Enumerable.Range(0, 10).Select(y => x * 10 + y))
                .ToList();
        }

        // Sorting runs after expansion, so range and table accounts end up interleaved in numeric
        // order.
        ktnR.Sort();

        return ktnR;
    }

    /// <summary>
    /// Returns the distinct Kz codes for an account: table matches first in table order, then range
    /// matches, with no sorting.
    /// </summary>
    public static IReadOnlyList<byte> GetKzsFromKto(int ktr, byte stellen, LocalDate datum, long konto)
    {
        var kzs = new List<byte>();

        foreach (var u in UstTbl)
        {
            bool isValid = u.Von <= datum && u.Bis >= datum;
            // From 2020 on, a row counts if it started by the date and did not end before January
            // 1 of that year. On 2021-05-01 the 16% row ending 2020-12-31 drops out, while on
            // 2020-03-01 it does not yet count, since it starts on 2020-07-01.
            if (datum.Year >= 2020)
            {
                isValid = u.Von <= datum && u.Bis >= new LocalDate(datum.Year, 1, 1);
            }

            if (isValid)
            {
                // Any stellen other than 5 multiplies by ten here, so 1776 matches the account
                // 17760 but not 17761.
                var mult = stellen == 5 ? 1 : 10;
                if (ktr == 3)
                {
                    if (u.Kto03 * mult == konto && !kzs.Contains(u.Kz))
                    {
                        kzs.Add(u.Kz);
                    }

                    if (u.IgKto03 * mult == konto && !kzs.Contains(u.IgKz))
                    {
                        kzs.Add(u.IgKz);
                    }
                }
                else
                {
                    if (u.Kto04 * mult == konto && !kzs.Contains(u.Kz))
                    {
                        kzs.Add(u.Kz);
                    }

                    if (u.IgKto04 * mult == konto && !kzs.Contains(u.IgKz))
                    {
                        kzs.Add(u.IgKz);
                    }
                }
            }
        }

        // The range test works on five-digit numbers, so a six-digit account drops its last digit:
        // 81275 becomes 8127, which falls in 8125..8129 and yields Kz 41.
        long konto5;
        if (stellen == 6)
        {
            konto5 = konto / 10;
        }
        else
        {
            konto5 = konto;
        }

        // The range bounds are inclusive on both ends, and Kz codes already found are skipped.
        foreach (var s in StFreieUms
                     .Where(s => s.ktr == ktr && konto5 >= s.vonKto && !(konto5 > s.bisKto))
                     .Where(s => !kzs.Contains(s.kz)))
        {
            kzs.Add(s.kz);
        }

        return kzs;
    }

    /// <summary>
    /// Finds the percentage for a Kz on an account, using only rows with IsUst set whose Kz or IgKz
    /// and account both match. Kz 0 succeeds with 0 without searching.
    /// </summary>
    public static Result<decimal> GetPrzFromKzKto(int ktr, byte stellen, LocalDate datum, byte kz, long kto)
    {
        decimal ustP = 0;

        if (kz == 0)
        {
            return Result.Ok(ustP);
        }

        decimal ustPOld = 0;
        bool any = false;
        foreach (var u in UstTbl)
        {
            var isVali = false;
            var mult = stellen == 5 ? 1 : 10;
            if (ktr == 3)
            {
                // Either side may match, and the |= keeps a match from the normal columns when the
                // Ig columns do not match.
                isVali |= u.Kz == kz && u.Kto03 * mult == kto;
                isVali |= u.IgKz == kz && u.IgKto03 * mult == kto;
            }
            else
            {
                isVali |= u.Kz == kz && u.Kto04 * mult == kto;
                isVali |= u.IgKz == kz && u.IgKto04 * mult == kto;
            }

            if (isVali)
            {
                if (u.IsUst)
                {
                    bool isValidVon = u.Von <= datum && u.Bis >= datum;
                    // Uses the same widened date test as GetKzsFromKto, so on 2020-09-01 Kz 81
                    // with 1776 still finds 0.19 from the row ending 2020-06-30.
                    if (datum.Year >= 2020)
                    {
                        isValidVon = u.Von <= datum && u.Bis >= new LocalDate(datum.Year, 1, 1);
                    }

                    if (isValidVon) // Datum relevant
                    {
                        ustP = u.Prozent;

                        // Before 2020, two matching rows with different percentages fail the call.
                        // The first match only records ustPOld, because it is still 0.
                        if (datum.Year < 2020 && ustPOld != 0)
                        {
                            if (ustPOld != ustP)
                            {
                                return Result.Fail($"Prozentsatz für KZ {kz} und Steuerkonto {kto} nicht eindeutig.");
                            }
                        }
                        else
                        {
                            // From 2020 on, this branch runs for every match with no comparison,
                            // so the last matching row in table order sets the result.
                            ustPOld = ustP;
                        }

                        any = true;
                    }
                }
            }
        }

        // Fails when no row matched both the Kz and the account, or none of the matches was valid
        // on the date.
        if (!any)
        {
            return Result.Fail($"Prozentsatz für KZ {kz} und Steuerkonto {kto} zum Datum {datum.ToShortDateString()} " +
                               $"nicht gefunden.");
        }

        // A matched row with a percentage of zero or less is reported separately from a missing
        // match.
        if (ustP <= 0)
        {
            return Result.Fail($"Prozentsatz für KZ {kz} und Steuerkonto {kto} gefunden, aber <= 0%.");
        }

        return Result.Ok(ustP);
    }

    /// <summary>
    /// Takes the first row whose Stk and period fit the date and returns its percentage, both
    /// accounts, method and text. For ktr other than 3 the fields named kto03 and igKto03 hold the
    /// 04 columns. Example: Stk 3 on 2020-09-01 gives 0.16 and 1776 for ktr 3.
    /// </summary>
    public static Result<(decimal ustP, long kto03, long igKto03, SteuerMethode methode, string text)> Get(
        int ktr, byte stellen, LocalDate datum, byte stk)
    {
        var ust = UstTbl.FirstOrDefault(x => x.Stk == stk && x.Von <= datum && x.Bis >= datum);
        if (ust == null)
        {
            return Result.Fail($"Steuerschlüssel {stk} (für {datum.ToShortDateString()}) nicht in USt-Tabelle gefunden.");
        }

        long kto03 = ktr == 3 ? ust.Kto03 : ust.Kto04;
        long igKto03 = ktr == 3 ? ust.IgKto03 : ust.IgKto04;

        kto03 *= Help.GetStellenMult(stellen);
        igKto03 *= Help.GetStellenMult(stellen);

        return Result.Ok((ust.Prozent, kto03, igKto03, ust.Methode, ust.Text));
    }

    /// <summary>
    /// Works like the other Get, except that zweiUstk set merges the two accounts into one value
    /// returned in both fields.
    /// </summary>
    public static Result<(decimal ustP, long kto03, long igKto03, SteuerMethode methode, string text)> Get(
        int ktr, byte stellen, LocalDate datum, byte stk, bool zweiUstk)
    {
        var ust = UstTbl.FirstOrDefault(x => x.Stk == stk && x.Von <= datum && x.Bis >= datum);
        if (ust == null)
        {
            return Result.Fail($"Steuerschlüssel {stk} (für {datum.ToShortDateString()}) nicht in USt-Tabelle gefunden.");
        }

        decimal ustP = ust.Prozent;

        long kto03;
        long igKto03;

        if (zweiUstk)
        {
            // The conflict check reads the 03 columns whatever the ktr.
            if (ust.Kto03 != 0 && ust.IgKto03 != 0)
            {
                return Result.Fail("Beide Konten haben einen automatischen Steuerschlüssel, der auf zwei " +
                                   "Konten verbucht. Dies ist nicht erlaubt.");
            }

            // Once the check has passed, at most one of the two 03 accounts is nonzero, and the
            // sum is that account.
            kto03 = (ktr == 3 ? ust.Kto03 + ust.IgKto03 : ust.Kto04 + ust.IgKto04);
            igKto03 = (ktr == 3 ? ust.Kto03 + ust.IgKto03 : ust.Kto04 + ust.IgKto04);
        }
        else
        {
            kto03 = (ktr == 3 ? ust.Kto03 : ust.Kto04);
            igKto03 = (ktr == 3 ? ust.IgKto03 : ust.IgKto04);
        }

        SteuerMethode methode = ust.Methode;
        string text = ust.Text;
        // Only this overload trims the text; the other returns it unchanged.
        text = text.Trim();

        kto03 *= Help.GetStellenMult(stellen);
        igKto03 *= Help.GetStellenMult(stellen);

        return Result.Ok((ustP, kto03, igKto03, methode, text));
    }

    /// <summary>
    /// Maps an account to a derived account number based on its size. It checks the inputs first,
    /// then accepts only ktr 3 or 4, stellen of at least 5, and persSplit of 0 or 1.
    /// </summary>
    public static Result<long> PersKonto(int ktr, byte stellen, byte persSplit, long kontoNr)
    {
        long pKonto = 0;

        if (stellen < 5 || (ktr != 3 && ktr != 4) || (persSplit != 0 && persSplit != 1))
        {
            return Result.Fail($"Ungültiger Kontenrahmen ({ktr}) / ungültige Kontenstellenzahl ({stellen}) / " +
                               $"ungültiges PersSplitting ({persSplit}).");
        }

        // With m from Help.GetStellenMult, einsc is 10000 m, the lower bound for a mapped account.
        var einsc = 10000 * Help.GetStellenMult(stellen);

        if (kontoNr >= einsc)
        {
            // With persSplit 1 the leading part is added to the base account, so 3 * einsc + 5
            // adds 3. With persSplit 0 nothing is added.
            var zusatz = persSplit == 1 ? (kontoNr / einsc) : 0;
            // Accounts below seven times einsc map from PersVorRech, and the rest map from
            // PersRuecklR, both fetched as five-digit numbers.
            if (kontoNr < einsc * 7)
            {
                pKonto = Ktr.GetKtoNr(KtoFkt.PersVorRech, ktr, 5) + zusatz;
            }
            else
            {
                pKonto = Ktr.GetKtoNr(KtoFkt.PersRuecklR, ktr, 5) + zusatz;
            }
        }
        else if (kontoNr == 0)
        {
            // An account of 0 fails, while any other account below einsc, including a negative
            // one, returns Ok with 0.
            return Result.Fail("Ungültige Kontonummer 0 aufgetreten.");
        }

        // The five-digit result is scaled back by the same multiplier used for einsc.
        return Result.Ok(Help.GetStellenMult(stellen) * pKonto);
    }

    /// <summary>
    /// Only checks whether any row has this Stk. The date is ignored, and ktr appears only in the
    /// message.
    /// </summary>
    public static Result ValidateStk(int ktr, int stk)
    {
        if (UstTbl.All(entry => entry.Stk != stk))
        {
            return Result.Fail($"Der Steuerschlüssel {stk} ist ungültig (SKR{ktr}).");
        }

        return Result.Ok();
    }

    /// <summary>
    /// True when the scaled normal account of any row matches, whatever that row's dates, or when
    /// IsEgUst matches.
    /// </summary>
    public static bool IsUstvaKto(int ktr, byte stellen, long kto)
    {
        return UstTbl.Select(entry => ktr == 3 ? entry.Kto03 : entry.Kto04).Select(k1 => k1 *
                Help.GetStellenMult(stellen)).Any(k1 => k1 == kto) ||
               IsEgUst(ktr, stellen, kto);
    }

    public static bool IsEgUst(int ktr, byte stellen, long kto)
    {
        // The kto != 0 guard is needed because many Ig columns are zero and would otherwise match
        // account 0.
        return kto != 0 && UstTbl.Select(entry => ktr == 3 ? entry.IgKto03 : entry.IgKto04).Select(k1 => k1 *
            Help.GetStellenMult(stellen)).Any(k1 => k1 == kto);
    }

    /// <summary>
    /// FirstOrDefault yields null when no row has this Stk for the date, and the message is passed
    /// to ToResult for that case. A found row's percentage is then taken through Bind.
    /// </summary>
    public static Result<decimal> GetPrzFromStk(int stk, LocalDate datum)
    {
        return UstTbl.FirstOrDefault(x => x.Stk == stk && x.Von <= datum && x.Bis >= datum)
            .ToResult($"Prozentsatz für STK {stk} zum Datum {datum.ToShortDateString()} nicht gefunden.")
            .Bind(x => x.Prozent);
    }

    /// <summary>
    /// Returns the percentage of the first row valid exactly on the date whose normal or Ig account
    /// matches, or 0 when none does. Rows with Stk 0 also give 0. Example: 1776 for ktr 3 on
    /// 2020-09-01 skips the ended 19% row and returns 0.16.
    /// </summary>
    public static decimal GetPrzFromKto(int ktr, byte stellen, LocalDate datum, long kto)
    {
        var teils = UstTbl.Where(x => x.Von <= datum && x.Bis >= datum);
    foreach (var ust in teils)
    {
        var kt = (ktr == 3 ? ust.Kto03 : ust.Kto04) * Help.GetStellenMult(stellen);
        var igKt = ktr == 3 ? ust.IgKto03 : ust.IgKto04;
        igKt *= Help.GetStellenMult(stellen);

        if (kt == (int)kto || igKt == (int)kto)
        {
            return ust.Prozent;
        }
    }

    return 0;
    }
}
