/*
 * Loads the SavedataDto of another year for the currently selected Mandant.
 */
using ZalnoMex.BaseObjects.Dtos;
using ZalnoMex.Interfaces;
using System.Threading.Tasks;
using Utilities;
using Utilities.Interfaces;

namespace CalriRo.Services;

public class VorjahrService : IVorjahrService
{
    private readonly IPathService _pathService;
    private readonly IStammdatenService _stammdatenService;

    public VorjahrService(IPathService pathService, IStammdatenService stammdatenService)
    {
        _pathService = pathService;
        _stammdatenService = stammdatenService;
    }

    public async Task<SavedataDto?> GetVj()
    {
        var fst = await _stammdatenService.GetFst();
        // For example, a current Wj of 2020 loads the 2019 file.
        return await GetJahr(fst.Wj - 1);
    }

    public async Task<SavedataDto?> GetJahr(int wj)
    {
        // GetFst supplies only the selected Nr; the year comes from wj, so GetVj reads the Fst
        // twice.
        var fst = await _stammdatenService.GetFst();

        var man = _pathService.MandantenPfad.GetManFilePath(fst.SelectedNr, wj);
        // Returns null when that year's file is missing, without loading anything.
        return !man.FileExists() ? null : await man.ProtoLoadAsync<SavedataDto>(false);
    }
}
