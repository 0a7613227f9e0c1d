/*
 * Tracks which client data file, identified by number and fiscal year, is currently loaded.
 * SetSelectedMandant loads the file only when the selection changes, passes the loaded data to the
 * local store and raises SelectionChanged. ResetSelectedMandant clears the store and raises the
 * event with null. LoadDb also initialises the address store and rejects data whose GetLastAbrNr
 * or Ktr is 0. It rewrites the file when the client number stored in it differs from the requested
 * one.
 */
using ZalnoMex.BaseObjects;
using ZalnoMex.BaseObjects.Dtos;
using ZalnoMex.Interfaces;
using ZalnoMex.Objects;
using Serilog;
using System;
using System.IO.Abstractions;
using System.Threading.Tasks;
using Utilities;
using Help = Utilities.Help;
using Utilities.Interfaces;
using Utilities.Results;

namespace CalriRo.DataProvider
{
    public class LocalMandantSelectionService : IMandantSelectionService
    {
        private readonly IPathService _pathService;
        private readonly Services.ILocalDbStore _localDbStore;
        private readonly Services.ILocalAdressenStore _localAdressenStore;
        /// <summary>
        /// null means nothing is selected; GetSelectedMandant, GetSelecteId and IsSelected all read
        /// this field.
        /// </summary>
        private MandantModel _selectedMandant = null;

        public event Action<MandantModel> SelectionChanged;

        public LocalMandantSelectionService(IPathService pathService, Services.ILocalDbStore localDbStore, Services.ILocalAdressenStore localAdressenStore)
        {
            _pathService = pathService;
            _localDbStore = localDbStore;
            _localAdressenStore = localAdressenStore;
        }

        public async Task<bool> DoesMandantExist(string nr, int wj)
        {
            var path = Help.GetManFilePath(_pathService.MandantenPfad, nr, wj);
            if (!path.FileExists())
                return false;

            var dto = await path.ProtoLoadAsync<SavedataDto>(true).ConfigureAwait(false);

            // Stricter than LoadDb: Stellen must also be non-zero for the client to count as
            // existing.
            return dto.Fst.GetLastAbrNr() != 0 && dto.Fst.Ktr != 0 && dto.Fst.Stellen != 0;
        }

        public async Task<Result> SetSelectedMandant(string nr, int wj)
        {
            // Selecting the same number and year again returns success without reloading or
            // raising the event.
            if (_selectedMandant is null || _selectedMandant.Nr != nr || _selectedMandant.Wj != wj)
            {
                var result = await this.LoadDb(nr, wj).ConfigureAwait(false);
                if (!result.Success)
                    return Result.Fail(result.Error);

                // The store and the selected model change only after a successful load, so a
                // failed switch keeps the previous selection.
                _localDbStore.Set(result.Value);
                _selectedMandant = new MandantModel(nr, wj);
                SelectionChanged?.Invoke(_selectedMandant);
            }

            return Result.Ok();
        }

        public Task ResetSelectedMandant()
        {
            if (_selectedMandant is not null)
            {
                _localDbStore.Reset();

                _selectedMandant = null;
                SelectionChanged?.Invoke(null);
            }

            return Task.CompletedTask;
        }

        public Task<MandantModel> GetSelectedMandant()
        {
            return Task.FromResult(_selectedMandant);
        }

        public Task<Guid?> GetSelecteId()
        {
            return Task.FromResult(_selectedMandant?.Id);
        }

        public async Task<bool> IsSelected()
        {
            return await this.GetSelectedMandant().ConfigureAwait(false) is not null;
        }

        /// <summary>
        /// The only call in this class passes no suppressErrors, so failures come back with their
        /// message.
        /// </summary>
        private async Task<Result<SavedataDto>> LoadDb(string nr, int wj, bool suppressErrors = false)
        {
            try
            {
                await _localAdressenStore.Init().ConfigureAwait(false);

                ICustomPath path = Help.GetManFilePath(_pathService.MandantenPfad, nr, wj);

                var savedata = await path.ProtoLoadAsync<SavedataDto>(true).ConfigureAwait(false);

                // With suppressErrors set, such data is still returned instead of failing.
                if (savedata.Fst.GetLastAbrNr() == 0 || savedata.Fst.Ktr == 0)
                {
                    if (!suppressErrors)
                        return Result.Fail("Kritischer Fehler. Mandant kann nicht geladen werden. Vermutlich sind die Daten korrupt.");
                }

                // Aligns the client number stored in the file with the requested one. A
                // with-expression builds a copy of Fst whose address is copied with MaNr replaced,
                // and the corrected data is saved back to the same path before it is returned.
                if (savedata.Fst.MandantenAdresse.MaNr != nr)
                {
                    savedata = new SavedataDto(savedata.Buchungen, savedata.Fst with
                    {
                        MandantenAdresse = new Adresse(savedata.Fst.MandantenAdresse) { MaNr = nr }
                    }, savedata.Konten, savedata.Param);
                    await path.ProtoSaveAsync(savedata).ConfigureAwait(false);
                }

                return Result.Ok<SavedataDto>(savedata);
            }
            catch (Exception ex) when (!ex.Message.Contains("load backup"))
            {
                if (!suppressErrors)
                    return Result.Fail(ex.Message);
            }
            // Reached only when an exception was caught while suppressErrors was set.
            return Result.Fail("Kritischer Fehler. Mandant kann nicht geladen werden. Vermutlich sind die Daten korrupt.");
        }
    }
}
