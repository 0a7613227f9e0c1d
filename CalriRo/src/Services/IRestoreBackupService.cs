using Utilities.Results;

namespace CalriRo.Services;

/// <summary>
/// Offers to load a backup when a client file cannot be loaded (RestoreBackupService).
/// </summary>
public interface IRestoreBackupService
{
    Result Restore(string manNr, int wj);
}
