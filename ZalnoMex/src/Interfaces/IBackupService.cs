/*
 * Declares backing up either a file or an object into a folder under a base name, and cleaning up
 * those backups.
 */
using Utilities.Interfaces;
using Utilities.Results;

namespace ZalnoMex.Interfaces;

public interface IBackupService
{
    Result Backup(ICustomPath sourceFile, ICustomPath path, string basename);
    Task<Result> Backup<T>(T data, ICustomPath path, string basename) where T : class, new();
    Result CleanupBackups(ICustomPath path, string basename);
}
