using ZalnoMex.BaseObjects.Dtos;
using ZalnoMex.Interfaces;

namespace CalriRo.Services;

/// <summary>
/// Holds the data of the selected client and year in memory (LocalDbStore).
/// </summary>
public interface ILocalDbStore
{
    void Set(SavedataDto savedata);
    void Reset();
    IKontenProvider GetKontenProvider();
    IBuchungenProvider GetBuchungenProvider();
    IParamProvider GetParamProvider();
    IFstProvider GetFstProvider();
}
