using Flurl;
using NodaTime;
using Serilog;
using Utilities;
using Utilities.Interfaces;
using Utilities.Results;
using ZalnoMex.Interfaces;

namespace ZalnoMex.Services;

/// <summary>
/// The program is the demo version until the licence server has confirmed a registration in this
/// run. The entered registration is kept in lizenz.dat, but only as what to ask the server at the
/// next start; nothing is accepted locally, and an unreachable server counts as a refusal.
/// </summary>
public class LizenzService : ILizenzService
{
    private const string DemoText = "Mit der Demoversion ist eine Übertragung an das Finanzamt nicht möglich. Bitte registrieren Sie das Programm.";

    private readonly IWebClientService _webClientService;
    private readonly IPathService _pathService;
    private readonly ILogger _logger;
    private string? _regNr;
    private bool _storedChecked;

    public LizenzService(IWebClientService webClientService, IPathService pathService, ILogger logger)
    {
        _webClientService = webClientService;
        _pathService = pathService;
        _logger = logger;
    }

    private ICustomPath LizenzDatei => _pathService.BasePfad.Append("lizenz.dat");

    public bool IsDemoVersion() => _regNr is null;

    /// <summary>
    /// The first call of a run asks the server about the stored registration; "" in the demo version.
    /// </summary>
    public async Task<string> GetRegNr()
    {
        if (!_storedChecked)
        {
            _storedChecked = true;
            if (LizenzDatei.FileExists())
            {
                var lines = await LizenzDatei.ReadAllLinesAsync();
                if (lines.Count >= 2)
                    await Confirm(lines[0], lines[1]);
            }
        }

        return _regNr ?? "";
    }

    public int Jahresversion() => Konstanten.Jahr;

    public LocalDate CalcTimeout() => new(Jahresversion() + 1, 12, 31);

    public async Task<(bool allowed, string message)> IsTransmissionAllowed(int wj)
    {
        await GetRegNr();
        return IsDemoVersion() ? (false, DemoText) : (true, "");
    }

    public async Task<Result> Register(string kdNr, string regNr)
    {
        if (!await Confirm(kdNr, regNr))
            return Result.Fail("Die Registrierung wurde vom Lizenzserver nicht bestätigt. Bitte prüfen Sie Kunden- und Registriernummer.");

        await LizenzDatei.WriteAllLinesAsync([kdNr, regNr]);
        _storedChecked = true;
        return Result.Ok();
    }

    /// <summary>
    /// The server answers "ok" for a valid registration of this program year.
    /// </summary>
    private async Task<bool> Confirm(string kdNr, string regNr)
    {
        if (string.IsNullOrWhiteSpace(kdNr) || string.IsNullOrWhiteSpace(regNr))
            return false;

        try
        {
            var url = new Url(Konstanten.Server("CALRIRO_LIZENZ_URL", Konstanten.WebUrl)).AppendPathSegment("lizenz")
                .SetQueryParams(new { kdnr = kdNr, regnr = regNr, jahr = Jahresversion() });
            var answer = await _webClientService.DownloadStringAsync(url.ToUri());
            if (answer.Trim() == "ok")
            {
                _regNr = regNr;
                return true;
            }
        }
        catch (Exception ex)
        {
            _logger.Warning(ex, "Lizenzserver nicht erreichbar");
        }

        return false;
    }
}
