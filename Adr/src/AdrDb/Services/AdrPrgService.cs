using System.Collections.Concurrent;
using Utilities.Extension;
using Utilities.Interfaces;
using Utilities.Results;

namespace AdrDb.Services;

public class AdrPrgService : IAdrPrgService
{
    /// <summary>
    /// Settings read or set so far, by file. The service is created per form, and the forms share
    /// one settings record, so that none writes back an older copy.
    /// </summary>
    private static readonly ConcurrentDictionary<string, AdrPrg> Aktuell = new();

    /// <summary>
    /// Forms save at the same time (a resize while the address book closes): one write after the
    /// other, as AdrDataService does, so that none reads back the other's half-written file.
    /// </summary>
    private static readonly SemaphoreSlim SaveLock = new(1, 1);

    private readonly IPathService _pathService;

    public AdrPrgService(IPathService pathService)
    {
        _pathService = pathService;
    }

    public async Task<AdrPrg> Get()
    {
        var pfad = _pathService.AdrPrgDatPfad;
        if (Aktuell.TryGetValue(pfad.Path, out var adrPrg))
        {
            return adrPrg;
        }

        // No file (or an empty one) yet: the standard settings.
        adrPrg = pfad.FileExists() && pfad.FileLength() > 0 ? await pfad.ProtoLoadAsync<AdrPrg>() : Standard();
        return Aktuell.GetOrAdd(pfad.Path, adrPrg);
    }

    public async Task<Result> Set(AdrPrg adrPrg)
    {
        var pfad = _pathService.AdrPrgDatPfad;
        Aktuell[pfad.Path] = adrPrg;
        using (await SaveLock.LockAsync())
        {
            return await pfad.ProtoSaveAsync(adrPrg);
        }
    }

    private static AdrPrg Standard() => new()
    {
        Mode = AdrPrgMode.AdrView,
        AdrColumns = ["kdnr", "listenname", "vorname", "nachname", "strasse", "plz", "ort", "telefon", "mail"],
        LagerFilterColumns = ["ArtNr", "Bezeichnung"],
        WindowState = FormWindowState.Normal,
        Width = 1024,
        Height = 768
    };
}
