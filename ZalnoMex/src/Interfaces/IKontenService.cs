using ZalnoMex.BaseObjects;
using Utilities.Enums;
using Utilities.Results;

namespace ZalnoMex.Interfaces;

/// <summary>
/// Accounts of the selected client (KontenService).
/// </summary>
public interface IKontenService
{
    Task<Result> AddKontenArray(IReadOnlyList<KtoArgs> konten, bool overrideReserv = false, bool ignoreErrors = false);
    Task<Result> AddKonto(KtoArgs args, bool overrideReserv = false);
    Task<Kto?> GetKto(long nummer);
    Task<Result<Kto>> GetKto(Guid id);
    Task<bool> GetKtoFlags(long ktoNr, KtoType types);
    Task<IReadOnlyList<Bu>> GetKontoOposList(IEnumerable<Bu> buList, long konto, SaldoLookup salden);
    Task<bool> KontoExists(long ktoNr);
    Task SetKontoAdresse(Kto kto, Adresse adr);
    Task UpdateKonto(Guid tempKtoId, Kto nk);
    Task<long> GetKtoNr(KtoFkt welches);

    /// <summary>
    /// An unknown account is created after addKontoFunc (suggested text, capitals mode, number)
    /// returned its text.
    /// </summary>
    Task<Result<Kto>> GetOrCreateKonto(long kontoNr, Func<string, int, long, Task<Result<string>>> addKontoFunc);

    Task<IReadOnlyList<Kto>> GetKonten();
    Task<Adresse?> GetKontoAdresse(long ktoNr);
}
