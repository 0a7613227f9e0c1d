/*
 * Asks an update server for the newest version number, downloads the matching setup program into
 * the client's path, and turns the version into a message for the user. Server and download errors
 * are logged and swallowed rather than thrown. CheckVersion depends on GetNewestVersion yielding 0
 * when the server call fails.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using ZalnoMex.Interfaces;
using Serilog;
using Utilities;
using Utilities.Extension;
using Utilities.Interfaces;

namespace ZalnoMex.Services;

public class UpdateService : IUpdateService
{
    private readonly IPathService _pathService;
    private readonly IIsKasseService _isKasseService;
    private readonly ILogger _logger;
    private readonly IWebClientService _webClientService;

    public UpdateService(IPathService pathService, IIsKasseService isKasseService, ILogger logger, IWebClientService webClientService)
    {
        _pathService = pathService;
        _isKasseService = isKasseService;
        _logger = logger;
        _webClientService = webClientService;
    }

    public async Task<int> GetNewestVersion()
    {
        var version = "";
        // The base address comes from Konstanten.Server, given a key and a fallback base, and the
        // version endpoint is that base plus /version.
        var url = Konstanten.Server("CALRIRO_UPDATE_URL", "https://calriro.example") + "/version";
        try
        {
            version = await _webClientService.DownloadStringAsync(new Uri(url));
        }
        catch (Exception e)
        {
            _logger.Error(e, "Server Connection failed");
        }

        // If the request threw, version is still the empty string, and whatever ToInt32 makes of
        // it is returned.
        return version.ToInt32();
    }

    public async Task<ICustomPath> DownloadNewstVersion(IProgress<int> prog)
    {
        // Picks the Kasse installer when IsKasse reports true and the Büro installer otherwise;
        // the same name is used for the download URL and the local file.
        var filename = !_isKasseService.IsKasse() ? "MicroBüroSetup.exe" : "MicroKasseSetup.exe";

        try
        {
            await _webClientService.DownloadFileAsync(new Uri(Konstanten.Server("CALRIRO_UPDATE_URL", "https://calriro.example") + "/" + filename),
                _pathService.MandantenPfad.Append(filename), prog);
        }
        catch (Exception e)
        {
            _logger.Error(e, "Server Download failed");
        }

        // The same target path is returned whether or not the download succeeded; a failure is
        // only logged.
        return _pathService.MandantenPfad.Append(filename);
    }

    public async Task<string> CheckVersion()
    {
        var newestVersion = await GetNewestVersion();
        // Arms are tested in order, so 0 reaches the error text only when it is not greater than
        // Konstanten.Version; any other value up to Konstanten.Version reports the program as
        // current.
        return newestVersion switch
        {
            > Konstanten.Version => $"Eine aktuellere Version({newestVersion}) wurde gefunden.",
            0 => "Es ist ein Fehler bei der Kommunikation mit dem Server aufgetreten.",
            _ => $"Das Programm ist aktuell."
        };
    }
}
