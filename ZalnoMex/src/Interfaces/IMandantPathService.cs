using Utilities.Interfaces;

namespace ZalnoMex.Interfaces;

/// <summary>
/// Folders and files of a client (MandantPathService).
/// </summary>
public interface IMandantPathService
{
    ICustomPath GetBackupPfad(string nr);
    /// <summary>
    /// Backups of the client file are .dat files unless another extension is given.
    /// </summary>
    ICustomPath GetBackupFile(string nr, int wj, string ext = "dat", DateTime? dt = null);
    Task<ICustomPath> GetMandPfad();
    ICustomPath GetManFilePath(string name, int year);
}
