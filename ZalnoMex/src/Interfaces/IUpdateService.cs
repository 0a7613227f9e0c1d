using Utilities.Interfaces;

namespace ZalnoMex.Interfaces;

/// <summary>
/// Looks for and downloads a newer program version (UpdateService).
/// </summary>
public interface IUpdateService
{
    Task<int> GetNewestVersion();
    Task<ICustomPath> DownloadNewstVersion(IProgress<int> prog);
    Task<string> CheckVersion();
}
