/*
 * Writes the address list to its data file and makes backup copies of the program's data files.
 * Each method reports failure through a Result instead of throwing. Save and Backup both wait on
 * the same one-slot lock, so a backup never copies files while a save is writing, and two saves
 * never overlap.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZalnoMex.BaseObjects.Dtos;
using ZalnoMex.Interfaces;
using Serilog;
using Utilities.Extension;
using Utilities.Interfaces;
using Utilities.Results;

namespace CalriRo.Services;

public class AdrDataService : IAdrDataService
{
    private readonly Serilog.ILogger _logger;
    private readonly IPathService    _pathService;

    private readonly IBackupService    _backupService;
    private readonly IAdressenProvider _adressenProvider;
    /// <summary>
    /// The initial and maximum counts of 1 let only one of Save or Backup hold this lock at a time.
    /// </summary>
    private readonly SemaphoreSlim     _saveLock = new(1, 1);

    public AdrDataService(ILogger logger, IPathService pathService, IBackupService backupService, IAdressenProvider adressenProvider)
    {
        _logger            = logger;
        _pathService       = pathService;
        _backupService     = backupService;
        _adressenProvider  = adressenProvider;
    }

    public async Task<Result> Save()
    {
        using (await _saveLock.LockAsync())
        {
            try
            {
                // The whole provider list is turned into DTOs before anything is written, so the
                // file receives one snapshot taken at this moment.
                var adressenDto   = (await _adressenProvider.GetAdressen()).Select(x => new AdresseDto(x)).ToList();
                var adresseSaveOk = await _pathService.AdressenDatPfad.ProtoSaveAsync(adressenDto);
                if (!adresseSaveOk.Success)
                {
                    return Result.Fail(
                        $"Fehler beim Speichern aufgetreten. Daten wurden nicht gesichert.\n\n{adresseSaveOk.Error}");
                }
            }
            catch (InvalidOperationException ex)
            {
                _logger.Error(ex, "Fibu save failed");
                return Result.Fail(ex.Message);
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Fibu save failed");
                return Result.Fail("Fehler beim Speichern aufgetreten. Daten wurden nicht gesichert.");
            }

            return Result.Ok();
        }
    }

    public async Task<Result> Backup()
    {
        using (await _saveLock.LockAsync())
        {
            try
            {
                // The Backup folder sits under the base path. If any step below throws, the
                // remaining steps are skipped, but copies already made stay in place.
                var backuppath = _pathService.BasePfad.Append("Backup");
                backuppath.CreateDir();
                _backupService.Backup(_pathService.AdrPrgDatPfad, backuppath, "adrprg");
                _backupService.Backup(_pathService.LagerDatPfad, backuppath, "lager");
                _backupService.Backup(_pathService.AdressenDatPfad, backuppath, "adressen");

                // Old copies are pruned separately for each name prefix, and only after all three
                // copies have succeeded.
                _backupService.CleanupBackups(backuppath, "adrprg");
                _backupService.CleanupBackups(backuppath, "lager");
                _backupService.CleanupBackups(backuppath, "adressen");
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Fibu save failed");
                return Result.Fail(ex.Message);
            }

            return Result.Ok();
        }
    }
}
