using ZalnoMex.BaseObjects;
using Utilities.Results;

namespace ZalnoMex.Interfaces;

/// <summary>
/// Checks of the account and counter account typed into the booking line (BuchungValidationService).
/// </summary>
public interface IBuchungValidationService
{
    Task<Result<Kto>> AbschlussGgk(long ggkonto, Func<string, int, long, Task<Result<string>>> addKtoFunc);
    Task<ResultWithFocus<Kto>> AbschlussKonto(long ggkonto, long kontoNr, Func<string, int, long, Task<Result<string>>> addKtoFunc);
    Task<string> CalcUstText(bool fuerKonto, long ggkNummer, long kontoNummer, decimal betrag);
}
