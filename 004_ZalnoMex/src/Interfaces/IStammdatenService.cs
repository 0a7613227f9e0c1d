using System.Linq.Expressions;
using ZalnoMex.BaseObjects;
using Utilities.Results;

namespace ZalnoMex.Interfaces;

/// <summary>
/// Master data (Fst) of the selected client (StammdatenService).
/// </summary>
public interface IStammdatenService
{
    Task<Fst> GetFst();
    Task UpdateFst(Fst fst);
    Task Set<T>(Expression<Func<Fst, T>> exp, T value);
    Task<Result> SetUstvaZeitraum(byte modus);
    Task<Result> SetAdrMa(Adresse adr);
    Task SetInkrBeleg(bool inkrBel);
    Task SaveBwa(List<BwaPosten> posten);
    Task<int> GetLastWj();
    Task<int> GetNWj();
    Task<Result<int>> GetNVorjahre();
}
