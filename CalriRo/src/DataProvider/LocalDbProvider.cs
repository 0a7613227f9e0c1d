/*
 * Forwards every booking, account, Fst, parameter and address call to a provider taken from one of
 * two stores. The private properties ask the store on each access. Each public method returns the
 * provider's task as is, without awaiting it or changing arguments, results or errors.
 */
using System.Linq.Expressions;
using CalriRo.Services;
using Utilities.Results;
using ZalnoMex.BaseObjects;
using ZalnoMex.BaseObjects.Dtos;
using ZalnoMex.Interfaces;
using ZalnoMex.Objects;

namespace CalriRo.DataProvider;

/// <summary>
/// The data access the services use: every call goes to the provider the stores hold at that
/// moment, so a newly selected client is seen at once (one instance serves both interfaces).
/// </summary>
public class LocalDbProvider : IDataAccessProvider, IAdressenProvider
{
    /// <summary>
    /// The database store supplies the booking, account, Fst and parameter providers; the address
    /// store supplies the address provider.
    /// </summary>
    private readonly ILocalDbStore _dbStore;
    private readonly ILocalAdressenStore _adressenStore;

    public LocalDbProvider(ILocalDbStore dbStore, ILocalAdressenStore adressenStore)
    {
        _dbStore = dbStore;
        _adressenStore = adressenStore;
    }

    /// <summary>
    /// Expression-bodied, so the store is asked anew on every access; keeping the returned provider
    /// in a field would pin calls to the provider that was current at construction.
    /// </summary>
    private IBuchungenProvider Bu => _dbStore.GetBuchungenProvider();
    private IKontenProvider Kto => _dbStore.GetKontenProvider();
    private IFstProvider Fst => _dbStore.GetFstProvider();
    private IAdressenProvider Adr => _adressenStore.GetProvider();

    /// <summary>
    /// Optional arguments such as abr, toSkip and insertAfterId are passed through unchanged, null
    /// included, so the provider decides what a missing value means.
    /// </summary>
    public Task<IReadOnlyList<Bu>> GetBuchungen(int? abr = null) => Bu.GetBuchungen(abr);
    public Task<IReadOnlyList<T>> GetBuchungenWithProjection<T>(Expression<Func<BuDto, T>> project, int? abr = null, int? toSkip = null) => Bu.GetBuchungenWithProjection(project, abr, toSkip);
    public Task DeleteBuchung(Bu buchung) => Bu.DeleteBuchung(buchung);
    public Task InsertBuchung(Bu b, Guid? insertAfterId = null) => Bu.InsertBuchung(b, insertAfterId);
    public Task<Bu> GetBuchung(Guid buchungId) => Bu.GetBuchung(buchungId);
    public Task<bool> AnyBuchungen() => Bu.AnyBuchungen();
    public Task InsertManyBuchungen(IEnumerable<Bu> buchungen) => Bu.InsertManyBuchungen(buchungen);
    public Task<long> BuchungenCount(int? abr = null) => Bu.BuchungenCount(abr);
    public Task UpdateBuchung(Bu buchung) => Bu.UpdateBuchung(buchung);
    /// <summary>
    /// Unlike the single-argument overload, this one returns the provider's Result, so the outcome
    /// of the update reaches the caller as a value.
    /// </summary>
    public Task<Result> UpdateBuchung(Bu alteBuchung, Bu neueBuchung) => Bu.UpdateBuchung(alteBuchung, neueBuchung);
    public Task<Bu> GetLastBuchung(int? abr = null) => Bu.GetLastBuchung(abr);
    public Task ClearBuchungen() => Bu.ClearBuchungen();
    public Task<PageData<Bu>> GetPagedBuchungData(PagedBuchungDataOptions options) => Bu.GetPagedBuchungData(options);

    /// <summary>
    /// Account calls follow the same pattern through the Kto property, which asks the store on each
    /// call.
    /// </summary>
    public Task InsertKonto(Kto konto) => Kto.InsertKonto(konto);
    public Task<long> KontenCount() => Kto.KontenCount();
    public Task<Kto> GetKontoByNummer(long ktoNr) => Kto.GetKontoByNummer(ktoNr);
    public Task<Kto> GetKonto(Guid id) => Kto.GetKonto(id);
    public Task DeleteKontoByNummer(long kontoNr) => Kto.DeleteKontoByNummer(kontoNr);
    public Task DeleteKonto(Guid id) => Kto.DeleteKonto(id);
    public Task<bool> ContainsKonto(long kontoNr) => Kto.ContainsKonto(kontoNr);
    public Task<IReadOnlyList<Kto>> GetKonten() => Kto.GetKonten();
    public Task UpdateKonto(Guid id, Kto k) => Kto.UpdateKonto(id, k);
    public Task InsertManyKonten(IEnumerable<Kto> konten) => Kto.InsertManyKonten(konten);
    public Task DeleteManyKonten(IEnumerable<Kto> konten) => Kto.DeleteManyKonten(konten);
    public Task ClearKonten() => Kto.ClearKonten();

    /// <summary>
    /// If a store getter throws, the exception surfaces when the method is called rather than when
    /// its task is awaited, since none of these methods is async.
    /// </summary>
    public Task<Fst> GetFst() => Fst.GetFst();
    public Task UpdateFst(Fst fst) => Fst.UpdateFst(fst);
    public Task RemoveFst() => Fst.RemoveFst();
    public Task SetFstField<T>(Expression<Func<Fst, T>> exp, T value) => Fst.SetFstField(exp, value);

    /// <summary>
    /// Parameters have no property of their own; the parameter provider is fetched inline on each
    /// call, with the same effect.
    /// </summary>
    public Task<Param> GetParam() => _dbStore.GetParamProvider().GetParam();
    public Task SetParam(Param param) => _dbStore.GetParamProvider().SetParam(param);

    /// <summary>
    /// Address calls go to the address store, so they follow its current provider independently of
    /// the database store.
    /// </summary>
    public Task<Adresse> GetAdresseByKdNr(string kdNr) => Adr.GetAdresseByKdNr(kdNr);
    public Task<Result> UpdateAdresseByKdNr(string kdNr, Adresse adr) => Adr.UpdateAdresseByKdNr(kdNr, adr);
    public Task UpdateAdresse(Guid oldId, Adresse adr) => Adr.UpdateAdresse(oldId, adr);
    public Task<IReadOnlyList<Adresse>> GetAdressen() => Adr.GetAdressen();
    public Task<Adresse> GetAdresse(Guid adrId) => Adr.GetAdresse(adrId);
    public Task AddAdresse(Adresse adr) => Adr.AddAdresse(adr);
    public Task DeleteAdresse(Guid adrId) => Adr.DeleteAdresse(adrId);
    public Task AddAdressen(IReadOnlyList<Adresse> adressen) => Adr.AddAdressen(adressen);
}
