/*
 * Checks postings before they are stored and derives their tax keys and discount accounts. The
 * long-argument TestAndCalcSkontoNeu adjusts the discount's sign and gets the discount reference
 * from Ktr. It then fixes an effective tax key, either from a single account or by scanning the
 * stored postings, and picks the discount account with Ktr.GetSkontoKonto, creating that account
 * if it is missing. The Bu overload wraps it and copies the outcome plus flags into the posting,
 * while TestAndCalcKonten runs CalcStk and can force key 4 with a second CalcStk pass.
 */
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using ZalnoMex.ValueObjects;
using MoreLinq;
using NodaTime;
using Serilog;
using Utilities;
using Utilities.Enums;
using Utilities.Extension;
using Utilities.Results;

namespace ZalnoMex.Services;
using SkResult = Result<(int skKonto, decimal skonto, bool isFirst)>;

/// <summary>
///Stellt Methoden zur Buchungserfassung zur Verfügung.
/// </summary>
public class MiscService : IMiscService
{
    private readonly IKontenService _kontenService;
    private readonly IStammdatenService _stammdatenService;
    private readonly ILogger _logger;
    private readonly IDataAccessProvider _db;

    /// <summary>
    ///erstellt einen neue Instanz
    /// </summary>
    public MiscService(IKontenService kontenService, IStammdatenService stammdatenService, IDataAccessProvider db, ILogger logger)
    {
        _kontenService = kontenService;
        _stammdatenService = stammdatenService;
        _db = db;
        _logger = logger;
    }

    /// <inheritdoc/>
    public async Task<SkResult> TestAndCalcSkontoNeu(long konto,      Gegenkonto ggKonto,
                                                     decimal skonto,  BuchungsBetrag betrag,
                                                     LocalDate date,  byte effStk)
    {
        // MinDate serves as the "not yet found" marker: the scan below may set it from a posting's
        // RechDatum, otherwise it falls back to the posting date.
        var bezDate = Konstanten.MinDate;
        // A zero discount returns Ok((0, 0, false)) before any lookup; otherwise the discount
        // takes the sign of the foreign amount, e.g. amount -100 with discount 2 gives -2.
        if (skonto == 0)
            return Result.Ok((0, 0m, false));
        else if (betrag.InForeign<0 != skonto < 0)
            skonto = skonto.Negate();

        var fst = await _stammdatenService.GetFst().ConfigureAwait(false);
        long ggk = ggKonto.WithoutExplicitStk;
        var minfos = Ktr.GetSkontoBezug(fst.Ktr, fst.Stellen, ggk, konto);
        if (!minfos.Success)
            return Result.Fail(minfos.Error);
        var (isFirst, isSoll, isSk) = minfos.Value;
        // For revenue or expense accounts the tax key comes from one account; for all others it is
        // derived from the stored postings.
        if (Ktr.IsErloesKonto(konto, fst.Ktr, fst.Stellen)   ||
            Ktr.IsErloesKonto(ggk, fst.Ktr, fst.Stellen)     ||
            Ktr.IsAufwandKonto(konto, fst.Ktr, fst.Stellen)  ||
            Ktr.IsAufwandKonto(ggk, fst.Ktr, fst.Stellen))
        {
            // True only when exactly one of konto and ggk is zero; the non-zero account's Ustk is
            // then used, or 0 if the account is absent or the lookup throws. Otherwise effStk
            // keeps the passed value.
            if (!(konto != 0 && ggk != 0 || konto == 0 && ggk == 0))
            {
                try
                {
                    var akt = await _kontenService.GetKto(konto == 0 ? ggk : konto).ConfigureAwait(false);
                    effStk = akt is not null ? akt.Ustk : (byte)0;
                }
                catch (Exception)
                {
                    effStk = 0;
                }
            }
        }
        else
        {
            byte EB_STK = 3;
            var autoOk = true;
            var first = true;
            // A posting counts only if its counter account (or its own account, when the counter
            // account is not a Sach account) is unknown or flagged AutoStk, and it has neither
            // discount nor discount account; a counting posting whose key differs from earlier
            // ones stops the loop.
            foreach (var b in await _db.GetBuchungen().ConfigureAwait(false))
            {
                long _ggk = b.GgKonto.WithoutExplicitStk;
                if (!Ktr.IsSach(_ggk, fst.Stellen))
                    _ggk = b.Konto;
                if (b.RechDatum != Konstanten.MinDate)
                    bezDate = b.RechDatum;
                var kto = await _kontenService.GetKto(_ggk).ConfigureAwait(false);
                if (kto is null || kto.HasFlag(KtoType.AutoStk))
                {
                    if (b.Skonto == 0 && b.SkKonto == 0)
                    {
                        var effective = b.EffectiveStk;
                        if (!first && effective != EB_STK)
                        {
                            autoOk = false;
                            break;
                        }
                        EB_STK = effective;
                        first = false;
                    }
                }
            }
            // Trace: counted keys 9 and 9 give 9; keys 9 and 8 give 3; no counted posting leaves
            // the start value 3.
            effStk = autoOk ? EB_STK : (byte)3;
        }
        if (bezDate == Konstanten.MinDate)
            bezDate = date;
            
        var r = Ktr.GetSkontoKonto(fst.Ktr, fst.Stellen, isSoll, isSk, effStk, bezDate);
        if (!r.Success)
            return Result.Fail(r.Error);
        // Account 0 from GetSkontoKonto means no discount account exists for this combination,
        // which is reported as a failure.
        if (r.Value == 0)
            return Result.Fail("Skonto-Buchungen müssen auf einem Debitorenkonto bzw. einem Kreditoren-\nkonto gebucht werden.");

        var skKonto = r.Value;
        try
        {
            // A missing discount account is created with an empty name; an exception from the
            // lookup or the creation is logged and becomes a failure result.
            var konto2 = await _kontenService.GetKto(skKonto).ConfigureAwait(false);
            if (konto2 is null)
            {
                var dbRes = await _kontenService.AddKonto(new KtoArgs(skKonto, "")).ConfigureAwait(false);
                if (!dbRes.Success)
                    return Result.Fail(dbRes.Error);
            }
        }
        catch (Exception ex)
        {
            _logger.Error(ex, "");
            return Result.Fail("Das Skonto-Konto konnte nicht gefunden/angelegt werden.");
        }
        return Result.Ok((skKonto, skonto, false));
    }

    /// <inheritdoc />
    public async Task<Result<Bu>> TestAndCalcSkontoNeu(Bu b)
    {
        // Storno and inactivation keys are rejected before any discount calculation.
        if (b.IsStorno() || b.IsInaktiv())
            return Result.Fail("Mit einer Skonto-Buchung kann kein " + (b.IsStorno() ? "Storno" : "Inaktivierungs")
                + "schlüssel angegeben werden. Der angegebene Schlüssel wird ignoriert.");
        var skres = await TestAndCalcSkontoNeu(b.Konto, b.GgKonto, b.Skonto, b.Betrag, b.Date, b.EffectiveStk).ConfigureAwait(false);
        if (!skres.Success)
            return Result.Fail(skres.Error);
        // The record is copied with the discount whose sign was adjusted and with the chosen
        // discount account.
        b = b with  { Skonto = skres.Value.skonto
                    , SkKonto = skres.Value.skKonto};
        // If this lookup finds no account, the posting keeps its ImplicitStk and gets none of the
        // flags below.
        var skKonto = await _kontenService.GetKto(b.SkKonto).ConfigureAwait(false);
        // The discount account's tax key becomes the implicit key; the posting is marked automatic
        // and forbidden, and its key as the discount account's (Update.PreCheck asks for that).
        if (skKonto is not null)
        {
            b = b with { ImplicitStk = skKonto.Ustk };
            b = b.SetFlag(BuTypes.SpecialAutomatic, true).SetFlag(BuTypes.SpecialForbidden, true)
                .SetFlag(BuTypes.Gegenbuchung, true).SetFlag(BuTypes.SkontoUstGgk, true);
        }
        return Result.Ok(b);
    }

    /// <summary>
    ///prüft explizite Steuerschlüssel, setzt implizite, prüft, ob die Buchung auf inaktive Konten geht.
    /// </summary>
    public Result<Bu> TestAndCalcKonten(Bu bu, Kto kto, Kto ggk)
    {
        // Any exception here, such as from a missing Kto, is reported as a missing account or
        // counter account.
        try
        {
            var r = CalcStk(bu, kto, ggk);
            if (!r.Success)
                return Result.Fail(r.Error);
            bu = r.Value;

            // Carry-forward postings or postings on inactive accounts whose effective key is
            // non-zero and whose BukWithImplicit is neither 40 nor 20 get implicit key 4.
            if (bu.IsVortrag() || kto.HasFlag(KtoType.Inaktiv) || ggk.HasFlag(KtoType.Inaktiv))
            {
                if (bu.EffectiveStk!=0 && bu.BukWithImplicit != 40 && bu.BukWithImplicit != 20)
                {
                    bu = bu with {ImplicitStk = 4};
                    // The second pass is needed so that the flags match the new implicit key.
                    r = CalcStk(bu, kto, ggk);//recalc Stk
                    if (!r.Success)
                        return Result.Fail(r.Error);
                    bu = r.Value;
                    _logger.Debug("Der Steuerschlüssel der EB-Buchung wurde inaktiviert");
                }
            }
            return Result.Ok(bu);
        }
        catch (Exception)
        {
            return Result.Fail("Das Konto bzw. Gegenkonto der Buchung ist nicht vorhanden. Die Buchung konnte nicht abgeschlossen werden.");
        }
    }

    /// <summary>
    /// Handles four cases. An explicit key fails if either account has its own key. Two keyed
    /// accounts with different keys fail. Equal keys are checked through Ust.Get. Otherwise the
    /// implicit key is taken from whichever account has a key.
    /// </summary>
    private Result<Bu> CalcStk(Bu bu, Kto kto, Kto ggkonto)
    {
        if (bu.EffectiveStk != 0)
        {
            if (kto.Ustk!=0 || ggkonto.Ustk!=0)
                return Result.Fail("Mit explizitem Steuerschlüssel (" + bu.EffectiveStk + ") kann nicht auf automatischen"
                    + " Konten (wie z.B. " + (kto.Ustk!=0 ? kto.Nummer : ggkonto.Nummer) + ") gebucht werden.");
            bu = bu.SetFlag(BuTypes.ImplicitGg, false);
            bu = bu.SetFlag(BuTypes.SpecialExplicit, true);
            bu = bu.SetFlag(BuTypes.SpecialAutomatic, false);
        }
        else if (kto.Ustk!=0 && ggkonto.Ustk!=0 && kto.Ustk!=ggkonto.Ustk)
            return Result.Fail("Es kann nicht auf zwei automatischen Konten (" + kto.Nummer + " und " 
                    + ggkonto.Nummer + ") mit unterschiedlichem " 
                    + "Steuerschlüssel (" + kto.Ustk + " und " + ggkonto.Ustk + ") gebucht werden.");        
        else if (kto.Ustk!=0 && ggkonto.Ustk!=0 && kto.Ustk==ggkonto.Ustk)
        {
            // If Ust.Get succeeds, Bind sets AutoUstk and the flags; a failure is passed through
            // unchanged.
            return Ust.Get(3, 5, bu.Date, ggkonto.Ustk, true)
                            .Bind(_ =>
                            {
                                bu = bu with { AutoUstk = kto.Ustk };
                                bu = bu.SetFlag(BuTypes.ImplicitGg, true);
                                bu = bu.SetFlag(BuTypes.SpecialExplicit, true);
                                bu = bu.SetFlag(BuTypes.SpecialAutomatic, true);
                                return Result<Bu>.Ok(bu);
                            });
        }
        else
        {
            bu = bu.SetFlag(BuTypes.SpecialExplicit, false);
            bu = bu.SetFlag(BuTypes.ImplicitGg, false);
            // Locked postings take the account's key as implicit key and clear AutoUstk, skipping
            // the rules below.
            if (bu.HasFlag(BuTypes.SpecialLocked))
            {
                bu = bu with { ImplicitStk = kto.Ustk, AutoUstk = 0 };
                bu = bu.SetFlag(BuTypes.SpecialAutomatic, false);
                return Result.Ok(bu);
            }
            else if (kto.Ustk != 0 && ggkonto.Ustk==0)
            {
                // Only the account has a key: that key becomes implicit and ImplicitGg is set; if
                // only the counter account has one, SpecialExplicit is set instead.
                bu = bu with { ImplicitStk = kto.Ustk };
                bu = bu.SetFlag(BuTypes.ImplicitGg, true);
            }
            if (kto.Ustk==0 && ggkonto.Ustk!=0)
            {
                bu = bu with { ImplicitStk = ggkonto.Ustk };
                bu = bu.SetFlag(BuTypes.SpecialExplicit, true);
            }
            // SpecialAutomatic is set exactly when the posting now has a non-zero effective key.
            bu = bu.SetFlag(BuTypes.SpecialAutomatic, bu.EffectiveStk!=0);
        }
        return Result.Ok(bu);
    }
}
