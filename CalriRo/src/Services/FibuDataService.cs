/*
 * Writes the current bookkeeping state to disk as one SavedataDto, either to the main file or as a
 * backup. The state is made up of bookings, accounts, a clone of the parameters and the Fst data.
 * Backup and Save share one semaphore, so only one of them runs at a time. The lock is released
 * when the using scope ends, on every return path. Both methods turn failures into Result.Fail and
 * log exceptions.
 */
using ZalnoMex.BaseObjects.Dtos;
using ZalnoMex.Interfaces;
using MoreLinq;
using Serilog;
using Utilities;
using Help = Utilities.Help;
using Utilities.Extension;
using Utilities.Interfaces;
using Utilities.Results;

namespace CalriRo.Services
{
    public class FibuDataService : IFibuDataService
    {
        private readonly ILogger _logger;
        private readonly IMandantPathService _mandPathService;
        private readonly IStammdatenService _stammdatenService;
        private readonly IBuchungService _buchungService;
        private readonly IKontenService _kontenService;
        private readonly IParamService _paramService;
        /// <summary>
        /// A capacity of one makes this a mutex across both public methods.
        /// </summary>
        private readonly SemaphoreSlim _saveLock = new(1, 1);

        public FibuDataService(ILogger logger, IMandantPathService mandPathService, IStammdatenService stammdatenService, IBuchungService buchungService, IKontenService kontenService, IParamService paramService)
        {
            _logger = logger;
            _mandPathService = mandPathService;
            _stammdatenService = stammdatenService;
            _buchungService = buchungService;
            _kontenService = kontenService;
            _paramService = paramService;
        }

        public async Task<Result> Backup()
        {
            using var _ = await _saveLock.LockAsync();

            try
            {
                var buchungenClone = await _buchungService.GetBuchungen();
                var konten = await _kontenService.GetKonten();
                var param = (await _paramService.Get()).Clone();
                var fst = await _stammdatenService.GetFst();
                var savedata = new SavedataDto(buchungenClone, fst, konten, param);
                var path = _mandPathService.GetBackupFile(fst.SelectedNr, fst.Wj);
                var result = await path.ProtoSaveAsync(savedata);
                if (!result.Success)
                {
                    return Result.Fail("Fehler beim Backup aufgetreten.\n\n" + result.Error);
                }

                // Retention runs only after a successful save. Every .dat file in the backup
                // directory is ranked by the value Help.DissassembleBackupFileName yields for it,
                // highest first, and all but the first five are deleted; with seven files, the two
                // lowest-ranked go.
                path.Directory.GetFiles("*", SearchOption.TopDirectoryOnly)
                    .ToList()
                    .Where(x => x.Extension == ".dat")
                    .Select(x => (x, Help.DissassembleBackupFileName(x)))
                    .OrderByDescending(x => x.Item2)
                    .ToList()
                    .Skip(5)
                    .ForEach(x => x.Item1.Delete());
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Fibu backup failed");
                return Result.Fail(ex.Message);
            }

            return Result.Ok();
        }

        public async Task<Result> Save()
        {
            using var _ = await _saveLock.LockAsync();

            try
            {
                var fst = await _stammdatenService.GetFst();
                // Fst is read first because its SelectedNr and Wj select the file that is written.
                var path = _mandPathService.GetManFilePath(fst.SelectedNr, fst.Wj);
                var buClone = await _buchungService.GetBuchungen();
                var kdClone = await _kontenService.GetKonten();
                var param = (await _paramService.Get()).Clone();
                var savedata = new SavedataDto(buClone, fst, kdClone, param);
                var result = await path.ProtoSaveAsync(savedata);
                if (!result.Success)
                {
                    return Result.Fail("Fehler beim Speichern aufgetreten. Daten wurden nicht gesichert.\n\n" + result.Error);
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
}
