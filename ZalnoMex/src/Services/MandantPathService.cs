using ZalnoMex.Interfaces;
using Utilities;
using Utilities.Interfaces;

namespace ZalnoMex.Services;

/// <summary>
///Stellt Methoden für den Zugriff auf Pfade im Zusammenhang mit einem Mandanten. Muss instanziert werden, da sich der Pfad mit dem ausgewählten Mandanten ändern kann.
/// </summary>
public class MandantPathService : IMandantPathService
{
    private readonly IPathService _pathService;
    private readonly IDataAccessProvider _db;

    /// <summary>
    ///erstellt einen neue Instanz (muss für Pfade instanziert werden, da sich der Pfad mit dem ausgewählten Mandanten ändert)
    /// </summary>
    public MandantPathService(IPathService pathService, IDataAccessProvider db)
    {
        _pathService = pathService;
        _db = db;
    }

    /// <summary>
    ///gibt den Backup-Pfad des ausgewählten Mandanten aus.
    /// </summary>
    /// <returns>gibt den Backup-Pfad zurück, ist der Ordner nicht vorhanden wird er angelegt</returns>
    public ICustomPath GetBackupPfad(string nr) => _pathService.MandantenPfad.Append(nr,"Backup").CreateDir();

    /// <summary>
    ///gibt einen Dateinamen für die Backup dieses Mandanten zurück bzw. den Pfad zur Backupdatei
    /// </summary>
    /// <param name="wj">wird formatiert mit wj%100 i.S. des Dateinamens</param>
    /// <param name="ext">in der Form "special.zip"</param>
    public ICustomPath GetBackupFile(string nr, int wj, string ext, DateTime? dt = null)
    {
        // A bare extension such as "zip" gets its dot here, so both "zip" and ".zip" give the same
        // file name.
        if (!ext.StartsWith("."))
            ext = '.' + ext;
        // Only the last two digits of the year and the date go into the name: nr "7", wj 2024, 5
        // March 2025 gives "up724-250305.zip". Without dt the current local time is used, so calls
        // on different days give different files.
        return GetBackupPfad(nr).Append($"up{nr}{wj%100}-{dt??DateTime.Now:yyMMdd}{ext}");
    }

    /// <summary>
    ///gibt den Pfad des ausgewählten Mandanten (aus FST) aus.
    /// </summary>
    public async Task<ICustomPath> GetMandPfad() => _pathService.MandantenPfad.Append((await _db.GetFst()).SelectedNr);

    /// <summary>
    ///gibt den Backup-Pfad des ausgewählten Mandanten (aus FST) aus.
    /// </summary>
    public async Task<ICustomPath> GetMandBackupPfad() => GetBackupPfad((await _db.GetFst()).SelectedNr);

    /// <summary>
    ///erstellt einen Dateinamen (mit Pfad, mit Dateiendung) aus dem Mandanten-Pfad und Name + Jahr.
    /// </summary>
    public ICustomPath GetManFilePath(string name, int year) => Help.GetManFilePath(_pathService.MandantenPfad, name, year);
}
