namespace Utilities.Interfaces;

/// <summary>
/// HTTP downloads (postcode table, program updates).
/// </summary>
public interface IWebClientService
{
    Task<string> DownloadStringAsync(Uri uri);
    Task DownloadFileAsync(Uri uri, ICustomPath file, IProgress<int>? progress = null);
}
