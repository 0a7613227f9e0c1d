using Utilities.Results;

namespace ZalnoMex.Interfaces;

/// <summary>
/// The client and fiscal year being worked on (LocalMandantSelectionService).
/// </summary>
public interface IMandantSelectionService
{
    Task<bool> DoesMandantExist(string nr, int wj);
    Task<Result> SetSelectedMandant(string nr, int wj);
    Task ResetSelectedMandant();
    Task<bool> IsSelected();
}
