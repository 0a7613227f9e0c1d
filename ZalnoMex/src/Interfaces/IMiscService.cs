/*
 * Contract for checking a booking's accounts and computing its cash discount, either from separate
 * values (giving the discount account, amount and isFirst) or for a whole Bu.
 */
using NodaTime;
using ZalnoMex.BaseObjects;
using ZalnoMex.ValueObjects;
using Utilities.Results;

namespace ZalnoMex.Interfaces;

/// <summary>
/// Checks and cash-discount calculation of a booking (MiscService).
/// </summary>
public interface IMiscService
{
    Task<Result<(int skKonto, decimal skonto, bool isFirst)>> TestAndCalcSkontoNeu(long konto, Gegenkonto ggKonto, decimal skonto,
                                                                                 BuchungsBetrag betrag, LocalDate date, byte effStk);
    Task<Result<Bu>> TestAndCalcSkontoNeu(Bu b);
    Result<Bu> TestAndCalcKonten(Bu bu, Kto kto, Kto ggk);
}
