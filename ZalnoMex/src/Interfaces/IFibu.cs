using Utilities.Interfaces;
using Utilities.Results;
using ZalnoMex.BaseObjects;

namespace ZalnoMex.Interfaces;

using NodaTime;

public interface IFibu
{
    /// <summary>
    /// Works out the due date from the posting and invoice dates and the personal account's payment
    /// terms.
    /// </summary>
    Task<LocalDate> GetFaellig(LocalDate buDatum, LocalDate rechDatum, LocalDate faellig, long persKto);
    Task<string> GetUstId(Bu bu);
    void RemovePruefCd(ICustomPath mandpath);
    /// <summary>
    /// Returns the balance, the opening value and the depreciation for one asset on an account.
    /// </summary>
    Task<Result<(decimal saldo, decimal eb, decimal afa)>> GetAnlageSalden(long ktoNr, int anlageNr);
    Task DeleteBwa(int abr, LocalDate abrAn, LocalDate abrEnde, long tempWj);
}
public interface IFibuDataService
{
    Task<Result> Save();
    Task<Result> Backup();
}
