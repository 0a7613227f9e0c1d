/*
 * Holds one posting (a record `Bu`) that moves an amount between `Konto` and a `Gegenkonto`, with
 * tax keys, flags, SEPA data, numbering and a cost-center distribution. New postings come through
 * `TryGetBu`, which checks the account numbers, builds the record from `BuArgs` and then checks
 * the `Kstv` string with `SetKstv`. Changes such as `SetFlag` and `SetKstv` return a `with` copy
 * and leave the original alone. The derived tax key (`EffectiveStk`) feeds the booking keys, where
 * Storno maps to 20–29 and Inaktiv to 40. The posting number is packed into `BlazorNummer` as `Abr
 * * 1000000 + Nummer`, and other members turn the record into display rows.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using ZalnoMex.Objects;
using ZalnoMex.ValueObjects;
using NodaTime;
using Utilities;
using Utilities.Enums;
using Utilities.Extension;
using Utilities.Results;
using static Utilities.Help;
using static Utilities.Konstanten;
using static Utilities.Results.Result;

namespace ZalnoMex.BaseObjects;

public record Bu
{
    /// <summary>
    /// Copy constructor that takes a new Id unless one is given. `Abr` is assigned before `Nummer`
    /// because the `Nummer` init accessor reads `Abr` to build `BlazorNummer`.
    /// </summary>
    public Bu(Bu b, Guid? id = null)
    {
        Stellen = b.Stellen;

        Kstv = b.Kstv;
        SteuerH = b.SteuerH;
        SteuerS = b.SteuerS;
        Abr = b.Abr;
        Anlage = b.Anlage;
        AuszifferGgk = b.AuszifferGgk;
        AuszifferKto = b.AuszifferKto;
        AutoUstk = b.AutoUstk;
        Beleg2 = b.Beleg2;
        Beleg = b.Beleg;
        Comment = b.Comment;
        Date = b.Date;
        DtaGgk = b.DtaGgk;
        DtaKto = b.DtaKto;
        DtaTxt = b.DtaTxt;
        Faellig = b.Faellig;
        BuTypes = b.BuTypes;
        Iban = b.Iban;
        Kreis = b.Kreis;
        Kreis2 = b.Kreis2;
        Kst = b.Kst;
        Kz = b.Kz;
        Nummer = b.Nummer;
        RechDatum = b.RechDatum;
        SkKonto = b.SkKonto;
        Skonto = b.Skonto;
        // The copy gets its own list, built from a `Clone` of each entry, so changing the copy's
        // updates does not touch the source list.
        Update = b.Update.Select(x => x.Clone()).ToList();
        UstId = b.UstId;
        Konto = b.Konto;
        GgKonto = b.GgKonto;
        Betrag = b.Betrag;
        OwnerId = b.OwnerId;
        MandantId = b.MandantId;
        Dokumente = b.Dokumente;

        Id = id ?? Guid.NewGuid();
    }

    /// <summary>
    /// Constructor to create a new Buchung from the database or
    /// from the client applications or blazor ui. These objects
    /// first have to be changed to args. Use .ToArgs() to get the args object.
    /// Other possibility is to create the args object directly
    /// if the application has enough information.
    /// </summary>
    /// <param name="args"></param>
    Bu(BuArgs args)
    {
        Stellen = args.Stellen;

        // Only the first element of the extracted tuple is kept as the posting's account number.
        var ktoNr = Ktr.ExtrGgkBuk(Stellen, args.Konto).Item1;
        Konto = ktoNr;

        // Null flags count as 0, so the posting starts with no type flags.
        BuTypes = (BuTypes)(args.Flags ?? 0);
        GgKonto = args.GgKonto;

        // The booking key splits into a tax key, which is attached to the counter account, and a
        // mode: 20 adds Storno, 40 adds Inaktiv, and any other value adds no flag. `GetBuk` later
        // rebuilds the key from these parts.
        if (args.Buk != null)
        {
            var (stk, buchFlag) = Ktr.ExtrStkBk(args.Buk.Value);
            BuTypes |= buchFlag switch
            {
                20 => BuTypes.Storno,
                40 => BuTypes.Inaktiv,
                _ => BuTypes.None,
            };
            GgKonto = GgKonto.WithStk(stk);
        }

        Betrag = args.Betrag;
        Date = args.Date;
        Comment = args.Comment ?? "";
        Beleg = args.Beleg ?? "";
        Abr = args.Abr;
        Kst = args.Kst ?? 0;
        // `Beleg2` and `DtaTxt` are overwritten below. `Kstv` stays empty here and is only set
        // through `SetKstv` in `TryGetBu`.
        Beleg2 = "";
        DtaTxt = "";
        Kstv = "";
        SkKonto = args.SkontoKonto ?? 0;
        Skonto = args.Skonto ?? 0;

        DtaTxt = args.DtaTxt ?? "";
        DtaKto = args.DtaKto ?? 0;
        DtaGgk = args.DtaGgk ?? 0;
        Nummer = args.Nummer ?? 0;
        UstId = args.UstId ?? "";
        Iban = args.Iban ?? "";
        RechDatum = args.RechDatum ?? Konstanten.MinDate;

        Beleg2 = args.Beleg2 ?? "";
        Kz = args.Kz ?? 0;
        Kreis = args.Kreis ?? 0;
        Kreis2 = args.Kreis2 ?? 0;
        Faellig = args.Faelligkeit ?? Konstanten.MinDate;

        // Any SEPA data marks the posting as Sepa. Text alone is enough, and so is a nonzero
        // `DtaKto` or `DtaGgk`.
        if (!string.IsNullOrWhiteSpace(DtaTxt) || DtaGgk != 0 || DtaKto != 0)
        {
            BuTypes |= BuTypes.Sepa;
        }

        Anlage = args.Anlage ?? 0;
        AuszifferKto = args.AuszifferKto ?? 0;
        AuszifferGgk = args.AuszifferGgk ?? 0;
        Update = args.Update ?? new List<UpdateKonto>();

        // The document list always starts empty for postings built from args.
        Dokumente = new List<Guid>();

        Id = Guid.NewGuid();
    }

    public Guid OwnerId { get; init; }
    public Guid MandantId { get; init; }
    public int Abr { get; }
    public int Kreis2 { get; set; }
    public Gegenkonto GgKonto { get; init; }
    public long Konto { get; }
    public int Kst { get; }
    public long SkKonto { get; init; }
    public int Kreis { get; set; }
    public int Kz { get; set; }
    public long DtaKto { get; }
    public long DtaGgk { get; }
    public string Iban { get; }
    public int Anlage { get; }
    public int AuszifferKto { get; }
    public int AuszifferGgk { get; }
    public BuTypes BuTypes { get; init; }
    public int ImplicitStk { get; init; }

    /// <summary>
    /// Kann statt Automatik-USt-Konto belegt werden, für Ktr-Konvertierung
    /// </summary>
    public string UstId { get; set; }

    public List<UpdateKonto> Update { get; }
    public string DtaTxt { get; }
    public string Beleg2 { get; set; }
    public string Beleg { get; init; }
    public string Comment { get; }
    public string Kstv { get; set; }
    public byte AutoUstk { get; init; }

    public byte Stellen { get; }

    public LocalDate Date { get; }
    public LocalDate Faellig { get; init; }
    public LocalDate RechDatum { get; set; }
    public BuchungsBetrag Betrag { get; }

    /// <summary>
    /// Skontobetrag in Fremdwaehrung
    /// </summary>
    public decimal Skonto { get; init; }

    /// <summary>
    /// Steuerbetrag des Soll-Kontos, immerpositiv
    /// </summary>
    public decimal SteuerS { get; init; }

    /// <summary>
    /// Steuerbetrag des Haben-Kontos,
    /// immerpositiv
    /// </summary>
    public decimal SteuerH { get; init; }

    public ValueList<Guid> Dokumente { get; init; }

    public Guid Id { get; }
    public int BelegInt => Beleg.ToInt32();

    /// <summary>
    /// Precedence of the tax key: a nonzero `ImplicitStk` wins, then a nonzero `AutoUstk`, and
    /// otherwise the explicit key of the counter account.
    /// </summary>
    public byte EffectiveStk
    {
        get
        {
            if (ImplicitStk != 0) return (byte)ImplicitStk;
            // wenn AutoUstk 0 dann berechne anhand
            // des Gegenkontos
            if (AutoUstk == 0) return GgKonto.ExplicitStk;
            return AutoUstk;
        }
    }
    /// <summary>
    /// For automatic-VAT postings the explicit key is 0, even when `EffectiveStk` is set.
    /// </summary>
    public byte ExplicitStk => HasFlag(BuTypes.AutoUst) ? (byte)0 : EffectiveStk;


    /// <summary>
    /// effektive Buchungsschlüssel einschl. Implizitem Stk-Bu-Modus
    /// </summary>
    public long BukWithImplicit
    {
        // Storno keeps the last digit and adds 20, so key 9 becomes 29 and key 13 becomes 23.
        // Inaktiv then overrides everything with 40.
        get
        {
            var p = EffectiveStk;
            if (IsStorno()) p = (byte)(p % 10 + 20);
            if (IsInaktiv()) p = 40;
            return p;
        }
    }

    public long BukWithExplicit
    {
        // Same mapping as `BukWithImplicit`, but it starts from `ExplicitStk`, so an AutoUst
        // posting yields 0, 20 or 40.
        get
        {
            var p = ExplicitStk;
            if (IsStorno()) p = (byte)(p % 10 + 20);
            if (IsInaktiv()) p = 40;
            return p;
        }
    }

    public int Nummer
    {
        // Example: `Abr` 3 and `Nummer` 42 store 3000042, and the getter returns 3000042 % 3000000
        // = 42. An `Abr` of 0 or less always reads as 0.
        get => Abr <= 0 ? 0 : BlazorNummer % (Abr * 1000000);

        init => BlazorNummer = Abr * 1000000 + value;
    }

    public int BlazorNummer { get; init; }

    public int Bn => BlazorNummer % (Abr * 1000000);
    /// <summary>
    /// Uppercases the VAT id, applies `ConvertInternational` and strips spaces, punctuation,
    /// brackets and control characters. Two spellings of the same id can then be compared.
    /// </summary>
    public string NormalizedUstId => UstId.ToUpper().ConvertInternational().RemoveAll(" -/?\\'\"#~+&()<>|,.;:*=[]{}\r\n\t\b_@");

    public static ResultWithFocus<Bu> TryGetBu(BuArgs args)
    {
        // Any exception from construction or the `Kstv` check becomes a failed result with no
        // input focus.
        try
        {
            /* check account numbers */
            var res1 = Combine(
                FailIf(args.Konto == 0L, ("Sie haben kein Konto angegeben.", InputFields.BkStapelBuForm_Konto)),
                FailIf(args.GgKonto.WithoutExplicitStk == args.Konto,
                    ($"Sowohl Konto als auch Gegenkonto der Buchung sind {args.GgKonto}.",
                    InputFields.BkStapelBuForm_Konto)),
                FailIf(args.Konto >= 100000 * GetStellenMult(args.Stellen),
                    ($"Mit dem Konto kann kein Steuerschlüssel angegeben werden. Die Stellenzahl im Kontofeld kann daher {args.Stellen} " +
                          $"nicht überschreiten.", InputFields.BkStapelBuForm_Konto)));

            // If any of the three checks failed, the combined error is returned and no posting is
            // built. The third check keeps `Konto` below 100000 times the factor for `Stellen`, so
            // the account field cannot also hold a tax key.
            if (!res1.Success)
                return Fail(res1.Error);

            /* Bu erzeugen */
            var bu = new Bu(args);
            // A failed `Kstv` check fails the whole creation, and a successful one replaces `bu`
            // with the copy that carries the string.
            if (args.Kstv != null)
            {
                var trybu = bu.SetKstv(args.Kstv);
                if (!trybu.Success)
                    return Fail((trybu.Error, InputFields.None));

                bu = trybu.Value;
            }

            return Ok(bu);
        }
        catch (Exception e)
        {
            return Fail((e.Message, InputFields.None));
        }
    }

    public override string ToString()
    {
        // Renders amount, currency icon and the direction "Konto => Gegenkonto" on one line.
        return $"{Betrag.Geld0()}"
             + $"{Waehrungen.GetWaehrungsIcon(Betrag.Waehrung)}; "
             + $"{Konto} => {GgKonto}";
    }

    public BuArgs ToArgs() => BuArgs.FromBu(this);

    public bool HasFlag(BuTypes flagno) => BuTypes.HasFlag(flagno);

    public Bu SetFlag(BuTypes flagno, bool value)
    {
        // Returns a copy with the flag set or cleared, which keeps the same Id. The original
        // record keeps its flags.
        return value ? this with { BuTypes = BuTypes | flagno }
            : this with { BuTypes = BuTypes & ~flagno };
    }

    public byte GetBuk()
    {
        // An active, non-cancelled AutoUst posting has key 0, because the tax is computed
        // automatically.
        if (HasFlag(BuTypes.AutoUst) && !IsStorno() && !IsInaktiv())
            return 0;

        var p = EffectiveStk;

        // A cancelled AutoUst posting always gets 20. Other cancelled postings get the last digit
        // plus 20, as in `BukWithImplicit`.
        if (IsStorno())
        {
            /* bei AutoUst-Buchung unter Stornoschlüssel 1-9 auch Storno der USt */
            p = HasFlag(BuTypes.AutoUst)
                ? (byte)20
                : (byte)(p % 10 + 20);
        }

        // Inaktiv outranks Storno and always yields 40.
        if (IsInaktiv()) p = 40;

        return p;
    }

    public bool IsStorno()
    {
        return HasFlag(BuTypes.Storno);
    }

    public bool IsInaktiv()
    {
        return HasFlag(BuTypes.Inaktiv);
    }

    public bool IsKontoUstk()
    {
        return HasFlag(BuTypes.Konto);
    }

    public bool IsGgkUstk()
    {
        return HasFlag(BuTypes.Gegenkonto);
    }

    public UpdateKonto? GetUpdate(long ktoNr)
    {
        // Returns the first update entry for the account, or null if the posting does not touch
        // it.
        return Update.FirstOrDefault(x => x.Nr == ktoNr);
    }

    public decimal GetUpdateSaldo(long ktoNr)
    {
        var u = GetUpdate(ktoNr);
        // The balance is Soll plus Haben of that entry, and 0 when the account has no entry.
        return u != null ? u.Soll + u.Haben : 0m;
    }

    public bool IsVortrag()
    {
        // A posting counts as a carry-forward when either side is account 9090, scaled to the
        // number of digits in `Stellen`.
        return IsVortrag(Konto) || IsVortrag(GgKonto.WithoutExplicitStk);
    }

    public string GetValueByColumnName(string name)
    {
        switch (name)
        {
            case "soll":
                // The sign of the foreign amount chooses the column, and zero shows in Soll. The
                // currency columns show an icon only for non-EUR amounts.
                return Betrag.InForeign >= 0m ? Betrag.Geld0() : "";
            case "sollCur":
                return Betrag.InForeign >= decimal.Zero && Betrag.Waehrung != "EUR"
                    ? Waehrungen.GetWaehrungsIcon(Betrag.Waehrung) : "";
            case "haben":
                return Betrag.InForeign < decimal.Zero ? (-Betrag.InForeign).Geld0() : "";
            case "habenCur":
                return Betrag.InForeign < decimal.Zero && Betrag.Waehrung != "EUR"
                    ? Waehrungen.GetWaehrungsIcon(Betrag.Waehrung) : "";
            case "ggkto":
                return GgKonto.ToString();
            case "beleg":
                return Beleg;
            case "datum":
                // Only day and month are shown. Unknown column names give an empty string.
                return Date.ToString("dd.MM", Konstanten.CultureInfo);
            case "konto":
                return Konto.ToString();
            case "text":
                return Comment;
            case "nr":
                return GetBuNummr();
            case "ggk_sort":
                return GgKonto.ToString();
            case "id":
                return Id.ToString();
            case "abr":
                return Abr.ToString();
            default:
                return "";
        }
    }

    public string GetBuNummr()
    {
        // Example: `Abr` 3 with `BlazorNummer` 3000042 gives "42/03", or "w42/03" for a Werk
        // posting. If `BlazorNummer` is positive and `Abr` is 0, it is shown in full. If
        // `BlazorNummer` is 0 or less, `Nummer` is used.
        return $"{(HasFlag(BuTypes.Werk) ? "w" : "")}{(BlazorNummer > 0 ? (Abr != 0 ? BlazorNummer % (Abr * 1000000) : BlazorNummer) : Nummer)}/" +
               $"{Abr.ToString().PadLeft(2, '0')}";
    }

    public (KtoViewRowCacheObject Row, decimal Betrag)? ToKtoObj(Kto kto)
    {
        // Postings without an update entry for this account give no row.
        var ktoUpdate = Update.Find(x => x.Nr == kto.Nummer);
        if (ktoUpdate == null)
            return null;

        var betrag = ktoUpdate.Haben + ktoUpdate.Soll;

        /* entweder direkte Buchung auf Konto oder Durchlaufkonto
         * mit einzubeziehen oder indirekte Buchung auf auf durchlaufkonto
         */
        var gegenkonto = GgKonto.WithoutExplicitStk;
        // The row shows the other side of the posting. That is `Konto` when the viewed account is
        // the counter account itself, or when it is a transit or bank account and the amount is
        // positive. Otherwise it is the counter account without its tax key.
        if (GgKonto.WithoutExplicitStk == kto.Nummer
            || (
                (kto.HasFlag(KtoType.Durchlauf) || kto.HasFlag(KtoType.Bankkonto))
                && betrag > 0
                ))
        {
            gegenkonto = Konto;
        }

        var kvro = new KtoViewRowCacheObject
        {
            Datum = Date,
            Nr = GetBuNummr(),
            GgKto = gegenkonto.ToString(),
            Text = Comment,
            Beleg = Beleg,
            Stk = EffectiveStk > 0
                ? EffectiveStk.ToString()
                : "",
            Soll = betrag > 0m ? betrag.Geld0() : "",
            Haben = betrag <= 0m ? (-betrag).Geld0() : "",
            Id = Id,
        };

        return (kvro, betrag);

    }

    public bool IsEb(Fst fst, IReadOnlyList<Kto> konten)
    {
        // True if either account is an opening-balance account.
        return IsEb(fst, Konto, konten) || IsEb(fst, GgKonto.WithoutExplicitStk, konten);
    }

    bool IsVortrag(long ktoNr)
    {
        return ktoNr == 9090 * GetStellenMult(Stellen);
    }

    Result<Bu> SetKstv(string s)
    {
        // An empty string is stored as given and skips all checks.
        if (string.IsNullOrEmpty(s))
            return Ok(this with { Kstv = s });

        // Expected form: "kst=amount;" repeated, with no minus sign and only digits, ",", ".", "="
        // and ";". The string must end with ";", and the number of ";" must equal the number of
        // "=", so every pair is closed.
        var result = Combine(
            FailIf(s.ContainsString("-"), "Negative Beträge in Kostenstellenverteilung unzulässig."),
            FailIf(!s.ConsistsOf("0123456789,.=;"), "Kostenstellenstring enthält unzulässige Zeichen."),
            FailIf(
                !s.EndsWith(";") ||
                !(s.Length - s.Replace(";", "").Length == s.Length - s.Replace("=", "").Length)
                , "Kostenstellenstring unzulässig.")
        );

        if (!result.Success)
            return Fail(result.Error);

        decimal summe = default;
        var tmp = s;
        while (!string.IsNullOrEmpty(tmp))
        {
            // Each turn reads a cost-center number before "=", which must lie in 0..999999, then a
            // nonzero amount before ";". Both parts are cut off the front of `tmp` until nothing
            // is left.
            var token = ExtractToken(ref tmp, '=');
            if (token.ContainsString(";.,"))
                return Fail("Kostenstellenstring unzulässig.");
            if (token.ToInt64() < 0L || token.ToInt64() >= 1000000L)
                return Fail("Kostenstellenstring unzulässig (Kst-Nr).");

            token = ExtractToken(ref tmp, ';');
            if (token.ContainsString("="))
                return Fail("Kostenstellenstring unzulässig.");

            var betrag = token.ToDecimal();
            if (betrag == decimal.Zero)
                return Fail("Null-Eintrag bei Kostenstellenverteilung unzulässig.");

            summe += betrag;
        }

        // Example: "100=50;200=25;" on a posting of -75 passes, because the parts must add up to
        // the absolute foreign amount (75).
        if (summe != Betrag.Abs().InForeign)
            return Fail("Summe der Kostenstellenverteilung stimmt nicht mit Buchungsbetrag überein.");

        return Ok(this with { Kstv = s });
    }

    bool IsEb(Fst fst, long ktoNr, IEnumerable<Kto> konten)
    {
        // An account in the given list decides directly. Otherwise the chart of accounts for the
        // fiscal settings is asked, and if no account is found there the answer is false.
        var kto = konten.FirstOrDefault(x => x.Nummer == ktoNr);
        if (kto is not null)
            return kto.HasFlag(KtoType.Eroeffnung);

        var neu = Ktr.GetNew(fst.Ktr, fst.Stellen, fst.WjAnfang, ktoNr);
        return neu.Match(x => x.Types.HasFlag(KtoType.Eroeffnung), false);
    }
}
