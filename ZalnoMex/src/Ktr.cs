using NodaTime;
using Utilities;
using Utilities.Enums;
using Utilities.Extension;
using Utilities.Results;
using ZalnoMex.BaseObjects;
using ZalnoMex.Objects;
using ZalnoMex.ValueObjects;

namespace ZalnoMex;

/// <summary>
/// Chart-of-accounts rules on the tables of KtrTab: SKR03 for Ktr 3, SKR04 for any other Ktr.
/// Account numbers scale with Fst.Stellen (Help.GetStellenMult): the tables hold five-digit
/// numbering, so with six digits table account 1200 is 12000 and 12001 to 12009 are its
/// sub-accounts.
/// </summary>
public static class Ktr
{
    /// <summary>EÜR code reported for a code that is not on the form.</summary>
    public const int DefaultEuerKz = 2183;

    public static IReadOnlyList<KtrEntry> Opt03 => KtrTab.Ktr03;
    public static IReadOnlyList<KtrEntry> Opt04 => KtrTab.Ktr04;

    #region Personal and general-ledger accounts

    /// <summary>
    /// With a multiplier of 1 the step is 10000: 10000–69999 is debtor, 70000–99999 creditor,
    /// below 10000 general ledger. From ten steps up a number is personal but neither debtor nor
    /// creditor.
    /// </summary>
    private static long Stufe(int stellen) => 10000L * Help.GetStellenMult(stellen);

    /// <summary>
    /// Gegenkonto's rules (IsPers, IsDeb, IsKred, IsSach) for an account number; a booking key
    /// above it is left out.
    /// </summary>
    public static bool IsPers(long nr, int stellen) => Gegenkonto.From((byte)stellen, ExtrGgk(nr, stellen), 0).IsPers();

    public static bool IsDeb(long nr, int stellen) => Gegenkonto.From((byte)stellen, ExtrGgk(nr, stellen), 0).IsDeb();

    public static bool IsKred(long nr, int stellen) => Gegenkonto.From((byte)stellen, ExtrGgk(nr, stellen), 0).IsKred();

    public static bool IsSach(long nr, int stellen) => Gegenkonto.From((byte)stellen, ExtrGgk(nr, stellen), 0).IsSach();

    #endregion

    #region Counter account and booking key

    /// <summary>
    /// The booking key sits above the account number: key 3 with 8400 and multiplier 1 gives
    /// 308400, key 94 gives 9408400.
    /// </summary>
    private static long BukStufe(int stellen) => 100000L * Help.GetStellenMult(stellen);

    /// <summary>
    /// Splits a counter-account input into the account number and the booking key above it.
    /// </summary>
    public static (long nr, byte buk) ExtrGgkBuk(int stellen, long value) =>
        (value % BukStufe(stellen), (byte)(value / BukStufe(stellen)));

    /// <summary>
    /// The account number of a counter-account input, without its booking key.
    /// </summary>
    public static long ExtrGgk(long nr, int stellen) => ExtrGgkBuk(stellen, nr).nr;

    /// <summary>
    /// Puts a booking key above an account number; a key already in ggk is replaced.
    /// </summary>
    public static long MakeGgkBuk(long ggk, byte buk, int stellen) => buk * BukStufe(stellen) + ExtrGgk(ggk, stellen);

    /// <summary>
    /// Splits a booking key into tax key and correction key: 20 to 29 are reversals (20) and 40 to
    /// 49 deactivations (40), each with the tax key in the last digit; any other key is a plain
    /// tax key, e.g. 94.
    /// </summary>
    public static (byte stk, int buchFlag) ExtrStkBk(long buk) => buk switch
    {
        >= 20 and <= 29 => ((byte)(buk % 10), 20),
        >= 40 and <= 49 => ((byte)(buk % 10), 40),
        _ => ((byte)buk, 0)
    };

    /// <summary>
    /// The tax key of a booking key, without the correction key.
    /// </summary>
    public static byte ExtrStk(long buk) => ExtrStkBk(buk).stk;

    /// <summary>
    /// The automatic tax key of a posting between the two accounts: the account's key, else the
    /// counter account's. Personal accounts carry no key; two different keys give 0.
    /// </summary>
    public static byte CalcStk(int stellen, Kto? konto, Kto? ggk)
    {
        byte Stk(Kto? k) => k is null || IsPers(k.Nummer, stellen) ? (byte)0 : k.Ustk;

        var stk = Stk(konto);
        var ggkStk = Stk(ggk);
        if (stk != 0 && ggkStk != 0 && stk != ggkStk)
            return 0;

        return stk != 0 ? stk : ggkStk;
    }

    #endregion

    #region Chart rows

    private static IReadOnlyList<(KtrEntry Entry, int Euer)> Rahmen(int ktr) => ktr == 3 ? KtrTab.Rahmen03 : KtrTab.Rahmen04;

    /// <summary>
    /// The chart row a general-ledger account belongs to; sub-accounts of the wider numbering
    /// belong to the row of their table account.
    /// </summary>
    private static (KtrEntry Entry, int Euer)? Find(int ktr, int stellen, long nr)
    {
        if (nr <= 0 || IsPers(nr, stellen))
            return null;

        var tabNr = nr / Help.GetStellenMult(stellen);
        foreach (var row in Rahmen(ktr))
        {
            if (row.Entry.Von <= tabNr && tabNr <= row.Entry.Bis)
                return row;
        }

        return null;
    }

    // GuV items (GuvBuilder) that raise or lower the profit.
    private static readonly long[] ErloesPosten = { 1, 2, 3, 4, 9, 10, 11, 15 };
    private static readonly long[] AufwandPosten = { 5, 6, 7, 8, 12, 13, 16, 18, 19 };

    private static bool IsErloes(KtrEntry e) => ErloesPosten.Contains(e.Guv / 100);

    private static bool IsAufwand(KtrEntry e) => AufwandPosten.Contains(e.Guv / 100);

    public static bool IsErloesKonto(long nr, int ktr, int stellen) => Find(ktr, stellen, nr) is { } row && IsErloes(row.Entry);

    public static bool IsAufwandKonto(long nr, int ktr, int stellen) => Find(ktr, stellen, nr) is { } row && IsAufwand(row.Entry);

    /// <summary>
    /// A main account is the first number of a chart row; the other numbers of the row, the
    /// further digits of a wider numbering and personal accounts are sub-accounts.
    /// </summary>
    public static bool IsHaupt(long nr, int ktr, int stellen)
    {
        var mult = Help.GetStellenMult(stellen);
        return nr % mult == 0 && Find(ktr, stellen, nr) is { } row && row.Entry.Von == nr / mult;
    }

    /// <summary>
    /// Reads the same flags as an account's own check (Kst and Pflicht), here from the chart.
    /// </summary>
    public static bool IsSteuerKonto(long nr, int stellen, int ktr) =>
        Find(ktr, stellen, nr) is { } row && row.Entry.Flags.HasFlag(KtoType.Kst) && row.Entry.Flags.HasFlag(KtoType.Pflicht);

    /// <summary>
    /// A new general-ledger account as the chart sets it up: text, tax key, positions, EÜR code
    /// and flags. Besides the chart letters and the Guv/Bil flags it gets SachKonto, BWA with a
    /// BWA line, Auf on expense items, Kasse on the cash position and FinanzKonto on cash and
    /// bank. Personal accounts and numbers outside the chart fail.
    /// </summary>
    public static Result<Kto> GetNew(int ktr, int stellen, LocalDate wjAnfang, long ktoNr)
    {
        if (Find(ktr, stellen, ktoNr) is not { } row)
            return IsPers(ktoNr, stellen)
                ? Result.Fail($"Konto {ktoNr} ist ein Personenkonto.")
                : Result.Fail($"Konto {ktoNr} ist im Kontenrahmen SKR0{(ktr == 3 ? 3 : 4)} nicht vorgesehen.");

        var e = row.Entry;
        var types = e.Flags | KtoType.SachKonto;
        if (e.Bwa != 0) types |= KtoType.BWA;
        if (IsAufwand(e)) types |= KtoType.Auf;
        if (e.Bil == 13411) types |= KtoType.Kasse;
        if (types.HasFlag(KtoType.Kasse) || types.HasFlag(KtoType.Bank)) types |= KtoType.FinanzKonto;

        // The lines 225 to 229 are on the form from 2019 on; before, such costs are other expenses.
        var euer = row.Euer is >= 2225 and <= 2229 && wjAnfang.Year <= 2018 ? DefaultEuerKz : row.Euer;

        return Result.Ok(new Kto(new KtoArgs(ktoNr, e.Text)
        {
            Ustk = e.Stk,
            Types = types,
            Bil = e.Bil,
            Guv = e.Guv,
            Bwa = e.Bwa,
            Euer4 = euer
        }));
    }

    /// <summary>
    /// The account for args as it is to be created: a general-ledger account from the chart
    /// (GetNew), a personal account from args alone. A text, cost centre, address and assets in
    /// args are kept, flags in args are added. Reserved chart numbers fail unless overrideReserv.
    /// </summary>
    public static Result<Kto> GetKonto(Fst fst, KtoArgs args, bool overrideReserv = false)
    {
        if (IsPers(args.Nummer, fst.Stellen))
            return Result.Ok(new Kto(args));

        var neu = GetNew(fst.Ktr, fst.Stellen, fst.WjAnfang, args.Nummer);
        if (!neu.Success)
            return Result.Fail(neu.Error);

        var kto = neu.Value;
        if (kto.HasFlag(KtoType.Reserved) && !overrideReserv)
            return Result.Fail($"Konto {args.Nummer} ist reserviert. Anlegen nicht möglich.");

        return Result.Ok(new Kto(kto)
        {
            Text = string.IsNullOrEmpty(args.Text) ? kto.Text : args.Text,
            Types = kto.Types | args.Types,
            Kst = args.Kst,
            Adr = args.Adr,
            Anlagen = args.Anlagen
        });
    }

    #endregion

    #region Accounts with a function

    /// <summary>
    /// The number of an account with a function in the chart, scaled to the digit count.
    /// </summary>
    public static long GetKtoNr(KtoFkt fkt, int ktr, int stellen)
    {
        var skr3 = ktr == 3;
        long nr = fkt switch
        {
            KtoFkt.Abstimm => 9090,
            KtoFkt.AfaErtrag => skr3 ? 420 : 650,
            KtoFkt.DVWaren or KtoFkt.PersVorRech => skr3 ? 1400 : 1200,
            KtoFkt.DVSchecks => skr3 ? 1409 : 1209,
            KtoFkt.DShWaren or KtoFkt.PersRuecklR => skr3 ? 1600 : 3300,
            KtoFkt.DShSchecks => skr3 ? 1609 : 3309,
            KtoFkt.DebitorenBeginn => Stufe(5),
            KtoFkt.DebitorenEnde => Stufe(5) * 7 - 1,
            KtoFkt.KreditorenBeginn => Stufe(5) * 7,
            KtoFkt.KreditorenEnde or KtoFkt.Max => Stufe(5) * 10 - 1,
            _ => throw new ArgumentOutOfRangeException(nameof(fkt), fkt, null)
        };

        // The upper bounds take in the added digits of a wider numbering: 69999 becomes 699999.
        var mult = Help.GetStellenMult(stellen);
        return fkt is KtoFkt.DebitorenEnde or KtoFkt.KreditorenEnde or KtoFkt.Max
            ? (nr + 1) * mult - 1
            : nr * mult;
    }

    /// <summary>
    /// The opening-balance accounts: general ledger, debtors, creditors.
    /// </summary>
    public static (int sach, int deb, int kred) GetEb(int stellen)
    {
        var mult = Help.GetStellenMult(stellen);
        return (9000 * mult, 9008 * mult, 9009 * mult);
    }

    /// <summary>
    /// Collective accounts of debtors and creditors (with split collective accounts one per
    /// leading digit, see Ust.PersKonto).
    /// </summary>
    public static bool IsKtoSammel(long nr, int ktr, int stellen) =>
        nr >= GetKtoNr(KtoFkt.DVWaren, ktr, stellen) && nr <= GetKtoNr(KtoFkt.DVSchecks, ktr, stellen)
        || nr >= GetKtoNr(KtoFkt.DShWaren, ktr, stellen) && nr <= GetKtoNr(KtoFkt.DShSchecks, ktr, stellen);

    #endregion

    #region Cash discount

    /// <summary>
    /// The cash discount is taken from the personal account of the posting: isFirst when that is
    /// the counter account (the first argument), isSoll when it is a debtor. Without a personal
    /// account isSk is false and no discount account applies.
    /// </summary>
    public static Result<(bool isFirst, bool isSoll, bool isSk)> GetSkontoBezug(int ktr, int stellen, long ggk, long konto)
    {
        var isFirst = IsPers(ggk, stellen);
        if (!isFirst && !IsPers(konto, stellen))
            return Result.Ok((false, false, false));

        return Result.Ok((isFirst, IsDeb(isFirst ? ggk : konto, stellen), true));
    }

    /// <summary>
    /// The discount account (chart flag S) for debtors among the revenue accounts (granted
    /// discounts), for creditors among the expense accounts (received discounts), whose tax rate
    /// on bezDate equals that of effStk. 0 when isSk is false.
    /// </summary>
    public static Result<int> GetSkontoKonto(int ktr, int stellen, bool isSoll, bool isSk, byte effStk, LocalDate bezDate)
    {
        if (!isSk)
            return Result.Ok(0);

        decimal Satz(int stk) => stk == 0 ? 0m : Ust.GetPrzFromStk(stk, bezDate).IfNone(-1m);

        var satz = Satz(effStk);
        if (satz < 0)
            return Result.Fail($"Steuerschlüssel {effStk} zum Datum {bezDate.ToShortDateString()} nicht in USt-Tabelle gefunden.");

        foreach (var (e, _) in Rahmen(ktr))
        {
            if (e.Flags.HasFlag(KtoType.Skonto) && (isSoll ? IsErloes(e) : IsAufwand(e)) && Satz(e.Stk) == satz)
                return Result.Ok((int)(e.Von * Help.GetStellenMult(stellen)));
        }

        return Result.Fail($"Kein Skonto-Konto für Steuerschlüssel {effStk} im Kontenrahmen.");
    }

    #endregion

    #region EÜR

    public static bool EuerKzErlaubt(int kz) => KtrTab.EuerReihenfolge.Contains(kz);

    /// <summary>
    /// The EÜR code for an account: i below 0 gives the chart's code, 0 none, a four-digit i must
    /// be on the form. A three-digit line code becomes the four-digit code: the chart's code if it
    /// is on that line, else the first code of the line on the form, for a GuV account among the
    /// income and expense codes.
    /// </summary>
    public static Result<int> GetEuer4(int i, int ktr, int stellen, long nummer, KtoType types)
    {
        var chart = Find(ktr, stellen, nummer)?.Euer ?? 0;
        if (i < 0)
            return Result.Ok(chart);
        if (i == 0)
            return Result.Ok(0);
        if (i >= 1000)
            return EuerKzErlaubt(i) ? Result.Ok(i) : Result.Fail($"EÜR-Kennzahl {i} ungültig.");
        if (chart % 1000 == i)
            return Result.Ok(chart);

        var codes = KtrTab.EuerReihenfolge.Where(x => x % 1000 == i).ToList();
        if (codes.Count == 0)
            return Result.Fail($"EÜR-Kennzahl {i} ungültig.");

        var guv = types.HasFlag(KtoType.Guv);
        return Result.Ok(codes.Where(x => x < 3000 == guv).DefaultIfEmpty(codes[0]).First());
    }

    #endregion

    #region Balance and GuV positions

    /// <summary>
    /// A balance position is 0 (none) or, with five digits (bilanz5), 10000 to 29999, else 1000
    /// to 2999, and none of its digits after the first may be 0: 13421 passes, 13420 fails.
    /// </summary>
    public static Result IsValidBilanzPosten(long bil, bool bilanz5)
    {
        if (bil == 0)
            return Result.Ok();

        var stellen = bilanz5 ? 5 : 4;
        var ok = bil >= (bilanz5 ? 10000 : 1000) && bil <= (bilanz5 ? 29999 : 2999);
        for (long rest = bil, n = 1; ok && n < stellen; rest /= 10, n++)
            ok = rest % 10 != 0;

        return ok ? Result.Ok() : Result.Fail($"Bilanzposten {bil} ungültig.");
    }

    /// <summary>
    /// Positions starting with 2 are liabilities.
    /// </summary>
    public static bool IsBilanzPostenPassiva(long bil, bool bilanz5) => bil / (bilanz5 ? 10000 : 1000) == 2;

    /// <summary>
    /// A four-digit position in five digits, as the balance builder keys them (BilBuilder.Cn): a
    /// position ending in 0 is a group and gets 0, any other gets 1. 1342 gives 13421, 2100 gives
    /// 21000; five-digit positions stay.
    /// </summary>
    public static long Cbf(long n) => n >= 10000 ? n : n * 10 + (n % 10 != 0 ? 1 : 0);

    /// <summary>
    /// Reads a GuV position "item.sub" (item 1 to 23, sub-item 0 to 99) as item * 100 + sub, e.g.
    /// "8.23" gives 823; a plain item number "8" gives 800.
    /// </summary>
    public static Result<long> GuvValNew(string guv)
    {
        var teile = (guv ?? "").Trim().Split('.');
        if (teile.Length > 2 || !long.TryParse(teile[0], out var posten) || posten is < 1 or > 22)
            return Result.Fail($"GuV-Posten \"{guv}\" ungültig.");

        long unter = 0;
        if (teile.Length == 2 && (!long.TryParse(teile[1], out unter) || unter is < 0 or > 99))
            return Result.Fail($"GuV-Posten \"{guv}\" ungültig.");

        return Result.Ok(posten * 100 + unter);
    }

    /// <summary>
    /// Brings a GuV position into the range the accounts accept (below 2300): a longer number loses
    /// its last digits, a negative one becomes 0.
    /// </summary>
    public static long TrimGuvNew(long guv)
    {
        if (guv < 0)
            return 0;
        while (guv >= 2300)
            guv /= 10;
        return guv;
    }

    #endregion
}
