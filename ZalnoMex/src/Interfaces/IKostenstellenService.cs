using ZalnoMex.BaseObjects;
using Utilities.Results;

namespace ZalnoMex.Interfaces;

/// <summary>
/// Cost centres of the selected client (KostenstellenService).
/// </summary>
public interface IKostenstellenService
{
    Task<Kst?> GetKst(int kstNr);
    Task<Result> KstAdd(Kst kst);
    Task SetKstText(int kstNr, string kontoText);
}
