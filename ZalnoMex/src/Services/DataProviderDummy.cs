/*
 * Implements the booking, account, Fst, address and parameter provider operations without keeping
 * any data. Every write, update, delete and clear returns an already completed task or a
 * successful Result and discards its arguments. Every query returns an empty list, null, zero or
 * false, except GetFst, GetParam and GetSavedata, which return newly built objects. The class has
 * no fields, so calls share no state, need no particular order, and data passed in can never be
 * read back.
 */
using ZalnoMex.BaseObjects;
using ZalnoMex.BaseObjects.Dtos;
using ZalnoMex.Interfaces;
using ZalnoMex.Objects;
using Utilities.Results;

namespace ZalnoMex.Services
{
    public class DataProviderDummy : IDataAccessProvider, IAdressenProvider
    {
        #region IBuchungenProvider
        public Task<IReadOnlyList<Bu>> GetBuchungen(int? abr = null)
        {
            return Task.FromResult<IReadOnlyList<Bu>>(new List<Bu>());
        }

        /// <summary>
        /// The projection expression is never compiled or run, and abr and toSkip are ignored, so
        /// the caller always gets an empty list of T.
        /// </summary>
        public Task<IReadOnlyList<T>> GetBuchungenWithProjection<T>(System.Linq.Expressions.Expression<Func<BuDto, T>> project, int? abr = null, int? toSkip = null)
        {
            return Task.FromResult<IReadOnlyList<T>>(new List<T>());
        }

        public Task DeleteBuchung(Bu buchung)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// insertAfterId is ignored, so no insert position is honoured and a later GetBuchungen
        /// still returns nothing.
        /// </summary>
        public Task InsertBuchung(Bu b, Guid? insertAfterId = null)
        {
            return Task.CompletedTask;
        }

        public Task<Bu?> GetBuchung(Guid buchungId)
        {
            return Task.FromResult<Bu?>(null);
        }

        /// <summary>
        /// Returns false, which matches BuchungenCount returning 0 and GetBuchungen returning an
        /// empty list, so callers that branch on an empty ledger get consistent answers.
        /// </summary>
        public Task<bool> AnyBuchungen()
        {
            return Task.FromResult(false);
        }

        public Task InsertManyBuchungen(IEnumerable<Bu> buchungen)
        {
            return Task.CompletedTask;
        }

        public Task<long> BuchungenCount(int? abr = null)
        {
            return Task.FromResult(0L);
        }

        public Task UpdateBuchung(Bu buchung)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Reports success even though neither booking is stored, so callers checking the Result
        /// carry on as if the change was saved.
        /// </summary>
        public Task<Result> UpdateBuchung(Bu alteBuchung, Bu neueBuchung)
        {
            return Task.FromResult(Result.Ok());
        }

        public Task<Bu?> GetLastBuchung(int? abr = null)
        {
            return Task.FromResult<Bu?>(null);
        }

        public Task ClearBuchungen()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Builds a page from 0 and an empty list for any options; paging settings have no effect.
        /// </summary>
        public Task<PageData<Bu>> GetPagedBuchungData(PagedBuchungDataOptions options)
        {
            return Task.FromResult(new PageData<Bu>(0, new List<Bu>()));
        }
        #endregion

        #region IKontenProvider
        public Task InsertKonto(Kto konto)
        {
            return Task.CompletedTask;
        }

        public Task<long> KontenCount()
        { 
            return Task.FromResult(0L);
        }

        public Task<Kto?> GetKontoByNummer(long ktoNr)
        {
            return Task.FromResult<Kto?>(null);
        }

        public Task<Kto?> GetKonto(Guid id)
        {
            return Task.FromResult<Kto?>(null);
        }

        public Task DeleteKontoByNummer(long kontoNr)
        {
            return Task.CompletedTask;
        }

        public Task DeleteKonto(Guid id)
        {
            return Task.CompletedTask;
        }

        public Task<bool> ContainsKonto(long kontoNr)
        {
            return Task.FromResult(false);
        }

        public Task<IReadOnlyList<Kto>> GetKonten()
        {
            return Task.FromResult<IReadOnlyList<Kto>>(new List<Kto>());
        }

        public Task UpdateKonto(Guid id, Kto k)
        {
            return Task.CompletedTask;
        }

        public Task InsertManyKonten(IEnumerable<Kto> konten)
        {
            return Task.CompletedTask;
        }

        public Task DeleteManyKonten(IEnumerable<Kto> konten)
        {
            return Task.CompletedTask;
        }

        public Task ClearKonten()
        {
            return Task.CompletedTask;
        }
        #endregion

        #region IFstProvider
        public Task<Fst?> GetFst()
        {
            // A new Fst is built on each call from 3, 5, the current local year and "TEMP".
            // Because UpdateFst and SetFstField discard their input, later reads never reflect
            // them, and the year part changes when the clock passes a year boundary.
            return Task.FromResult<Fst?>(new Fst(3, 5, DateTime.Now.Year, "TEMP"));
        }

        public Task UpdateFst(Fst fst)
        {
            return Task.CompletedTask;
        }

        public Task RemoveFst()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// The member expression is neither inspected nor applied, so no field of any Fst changes.
        /// </summary>
        public Task SetFstField<T>(System.Linq.Expressions.Expression<Func<Fst, T>> exp, T value)
        {
            return Task.CompletedTask;
        }
        #endregion

        #region IAdressenProvider
        public Task<Adresse?> GetAdresseByKdNr(string kdNr)
        {
            return Task.FromResult<Adresse?>(null);
        }

        /// <summary>
        /// Returns Ok even though GetAdresseByKdNr yields null for the same kdNr, so an update can
        /// report success for an address that cannot be found.
        /// </summary>
        public Task<Result> UpdateAdresseByKdNr(string kdNr, Adresse adr)
        {
            return Task.FromResult(Result.Ok());
        }

        public Task UpdateAdresse(Guid oldId, Adresse adr)
        {
            return Task.CompletedTask;
        }

        public Task<IReadOnlyList<Adresse>> GetAdressen()
        {
            return Task.FromResult<IReadOnlyList<Adresse>>(new List<Adresse>());
        }

        public Task<Adresse?> GetAdresse(Guid adrId)
        {
            return Task.FromResult<Adresse?>(null);
        }

        public Task AddAdresse(Adresse adr)
        {
            return Task.CompletedTask;
        }

        public Task DeleteAdresse(Guid adrId)
        {
            return Task.CompletedTask;
        }

        public Task AddAdressen(IReadOnlyList<Adresse> adressen)
        {
            return Task.CompletedTask;
        }
        #endregion

        #region IParamProvider
        /// <summary>
        /// Each call returns a fresh Param, so changes a caller makes to a returned object are not
        /// seen by the next call, and SetParam discards its input.
        /// </summary>
        public Task<Param> GetParam()
        {
            return Task.FromResult(new Param());
        }

        public Task SetParam(Param param)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns a newly constructed SavedataDto with its default values on each call.
        /// </summary>
        public Task<SavedataDto> GetSavedata()
        {
            return Task.FromResult(new SavedataDto());
        }
        #endregion
    }
}
