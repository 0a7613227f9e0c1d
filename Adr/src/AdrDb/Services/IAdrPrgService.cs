using Utilities.Results;

namespace AdrDb.Services;

/// <summary>
/// The address program's settings (AdrPrg), kept in IPathService.AdrPrgDatPfad.
/// </summary>
public interface IAdrPrgService
{
    /// <summary>
    /// The current settings; every caller gets the same instance, so a change to it is seen at
    /// once and written by the next Set.
    /// </summary>
    Task<AdrPrg> Get();

    Task<Result> Set(AdrPrg adrPrg);
}
