/*
 * Keeps four providers, for accounts, bookings, parameters and Fst, all built from one
 * SavedataDto. Set replaces all four at once and Reset clears them. Before Set, or after Reset,
 * each getter returns a new DataProviderDummy on every call instead of null.
 */
using ZalnoMex.BaseObjects.Dtos;
using ZalnoMex.Interfaces;
using ZalnoMex.Services;
using CalriRo.DataProvider;
using Serilog;

namespace CalriRo.Services;

public class LocalDbStore : ILocalDbStore
{
    private readonly ILogger _logger;
    private IKontenProvider? _kontenProvider = default;
    private IBuchungenProvider? _buchungenProvider = default;
    private IParamProvider? _paramProvider = default;
    private IFstProvider? _fstProvider = default;

    public LocalDbStore(ILogger logger)
    {
        _logger = logger;
    }

    public void Set(SavedataDto savedata)
    {
        _kontenProvider = new LocalKontenProvider(savedata.Konten);
        _buchungenProvider = new LocalBuchungenProvider(_logger, savedata.Buchungen);
        _paramProvider = new LocalParamProvider(savedata.Param);
        _fstProvider = new LocalFstProvider(savedata.Fst);
    }

    /// <summary>
    /// After this, callers get dummies again, so data from the previously set SavedataDto is no
    /// longer served.
    /// </summary>
    public void Reset()
    {
        _kontenProvider = null;
        _buchungenProvider = null;
        _paramProvider = null;
        _fstProvider = null;
    }

    public IKontenProvider GetKontenProvider()
    {
        return _kontenProvider ?? new DataProviderDummy();
    }

    public IBuchungenProvider GetBuchungenProvider()
    {
        return _buchungenProvider ?? new DataProviderDummy();
    }

    public IParamProvider GetParamProvider()
    {
        return _paramProvider ?? new DataProviderDummy();
    }

    public IFstProvider GetFstProvider()
    {
        return _fstProvider ?? new DataProviderDummy();
    }
}
