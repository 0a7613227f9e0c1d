using Utilities.Results;

namespace ZalnoMex.Interfaces;

/// <summary>
/// Opens the next fiscal year of the selected client (NewWjService).
/// </summary>
public interface INewWjService
{
    Task<Result> NewWj();
}
