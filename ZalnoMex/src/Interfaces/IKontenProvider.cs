/*
 * Declares storage of Kto accounts addressed by Guid or by account number, with single and bulk
 * insert and delete, counting, an existence check and clearing.
 */
namespace ZalnoMex.Interfaces;

using BaseObjects;

public interface IKontenProvider
{
    Task InsertKonto(Kto konto);
    Task<long> KontenCount();
    Task<Kto> GetKontoByNummer(long ktoNr);
    Task<Kto> GetKonto(Guid id);
    Task DeleteKontoByNummer(long kontoNr);
    Task DeleteKonto(Guid id);
    Task<bool> ContainsKonto(long kontoNr);
    Task<IReadOnlyList<Kto>> GetKonten();
    Task UpdateKonto(Guid id, Kto k);
    Task InsertManyKonten(IEnumerable<Kto> konten);
    Task DeleteManyKonten(IEnumerable<Kto> konten);
    Task ClearKonten();
}
