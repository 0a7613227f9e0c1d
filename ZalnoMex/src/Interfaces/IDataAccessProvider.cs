using ZalnoMex.BaseObjects;
using ZalnoMex.BaseObjects.Dtos;

namespace ZalnoMex.Interfaces; 
public interface IDataAccessProvider 
    : IBuchungenProvider
    , IKontenProvider
    , IFstProvider
    , IParamProvider{
}

// net48 has no default interface methods, so GetSavedata is an extension of the interface.
public static class DataAccessProviderExtensions {
    /// <summary>
    /// Any provider gets the save package by awaiting bookings, Fst, accounts and parameters one
    /// after another, not in parallel.
    /// </summary>
    public static async Task<SavedataDto> GetSavedata(this IDataAccessProvider p) {
        IEnumerable<Bu> bu = await p.GetBuchungen();
        Fst fst= await p.GetFst();
        IEnumerable<Kto> kto = await p.GetKonten();
        Param param= await p.GetParam();

        return new SavedataDto(bu,fst,kto,param);
    }


}
