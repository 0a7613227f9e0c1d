/*
 * Declares the booking contracts: one builds a booking from arguments and returns it with a
 * focus-carrying result, a provider stores, pages and counts bookings, and a service layers checks
 * and edits over the same kinds of queries. Most queries take an optional period number, where
 * null means no filter. Projections over BuDto are passed as expression trees rather than compiled
 * delegates.
 */
using System.Linq.Expressions;
using ZalnoMex.BaseObjects;
using ZalnoMex.BaseObjects.Dtos;
using ZalnoMex.Objects;
using Utilities.Results;

namespace ZalnoMex.Interfaces;

public interface IBuchungCreationService
{
    Task<ResultWithFocus<Bu>> CreateBuch(BuArgs args);
}
public interface IBuchungenProvider
{
    Task<IReadOnlyList<Bu>> GetBuchungen(int? abr = null);
    Task<IReadOnlyList<T>> GetBuchungenWithProjection<T>(Expression<Func<BuDto, T>> project, int? abr = null, int? toSkip = null);
    Task DeleteBuchung(Bu buchung);
    Task InsertBuchung(Bu b, Guid? insertAfterId = null);
    Task<Bu> GetBuchung(Guid buchungId);
    Task<bool> AnyBuchungen();
    Task InsertManyBuchungen(IEnumerable<Bu> buchungen);
    Task<long> BuchungenCount(int? abr = null);
    Task UpdateBuchung(Bu buchung);
    /// <summary>
    /// The single-argument overload returns no Result; this one takes both the old and the new
    /// booking and reports a Result.
    /// </summary>
    Task<Result> UpdateBuchung(Bu alteBuchung, Bu neueBuchung);
    Task<Bu> GetLastBuchung(int? abr = null);
    Task ClearBuchungen();

    Task<PageData<Bu>> GetPagedBuchungData(PagedBuchungDataOptions options);
}
public interface IBuchungService
{
    Task<Result> RemoveBuch(Bu b);
    Task<Result> RemoveBuch(IEnumerable<Bu> buList);

    /// <summary>
    /// These checks return Result, so callers can tell why a delete or an edit is refused; betrag
    /// defaults to true.
    /// </summary>
    Task<Result> CanDeleteBuchung(Bu bu);
    Task SetBuNummer();

    Task<bool> MustBeSwapped(long ggk, long buk);
    Task<int> CountBuInAbr(int vonAbr, int? bisAbr = null);
    Task<long> CountBuchungen(int? abr);

    Task<IReadOnlyList<Bu>> GetBuchungen(int? abr = null);
    Task<IReadOnlyList<T>> GetBuchungenWithProjection<T>(Expression<Func<BuDto, T>> project, int? abr = null, int? toSkip = null);
    Task ClearBuchungen();
    Task<Result<Bu>> ReplaceBu(BuArgs replaceWith, Bu toReplace);
    Task<Result> CanEdit(Bu b, bool betrag = true);
    /// <summary>
    /// The edit takes a column name and the raw text typed, and returns new arguments with a focus
    /// rather than a stored booking.
    /// </summary>
    Task<ResultWithFocus<BuArgs>> EditBu(Bu alt, string value, string columnName);
    Task AddBuch(Bu bu, Guid? afterId = null);

    Task<IEnumerable<Bu>> GetBuchungenMitKonto(long ktoNr);
    Task<Bu?> GetBuById(Guid id);

    Task UpdateBuchung(Bu buchung);

    Task<Bu?> GetLastBu(int? abr = null);
    Task<List<Bu>> GetWdkBu();

    Task<PageData<Bu>> GetPagedData(PagedBuchungDataOptions options);
}
