using ZalnoMex.BaseObjects.Dtos;

namespace ZalnoMex.Interfaces;

/// <summary>
/// Data of earlier fiscal years of the selected client (VorjahrService); null when there is none.
/// </summary>
public interface IVorjahrService
{
    Task<SavedataDto?> GetVj();
    Task<SavedataDto?> GetJahr(int wj);
}
