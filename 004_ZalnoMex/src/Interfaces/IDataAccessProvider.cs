using ZalnoMex.BaseObjects;
using ZalnoMex.BaseObjects.Dtos;

namespace ZalnoMex.Interfaces; 
public interface IDataAccessProvider 
    : IBuchungenProvider
    , IKontenProvider
    , IFstProvider
    , IParamProvider{
    /// <summary>
    /// Default interface method: any provider gets the save package by awaiting bookings, Fst,
    /// accounts and parameters one after another, not in parallel.
    /// </summary>
    public async Task<SavedataDto> GetSavedata() {
        IEnumerable<Bu> bu = await GetBuchungen();
        Fst fst= await GetFst();
        IEnumerable<Kto> kto = await GetKonten();
        Param param= await GetParam();

        return new SavedataDto(bu,fst,kto,param);
    }


}
