using System.Net.Http;
using Utilities.Interfaces;

namespace ZalnoMex.Services;

/// <summary>
/// HTTP GET of a text or a file (postcode table, program version and setup).
/// </summary>
public class WebClientService : IWebClientService
{
    private static readonly HttpClient Client = new();

    public Task<string> DownloadStringAsync(Uri uri) => Client.GetStringAsync(uri);

    /// <summary>
    /// Reports the percentage done when the server names the length; a failed download leaves no
    /// file behind.
    /// </summary>
    public async Task DownloadFileAsync(Uri uri, ICustomPath file, IProgress<int>? progress = null)
    {
        using var response = await Client.GetAsync(uri, HttpCompletionOption.ResponseHeadersRead).ConfigureAwait(false);
        response.EnsureSuccessStatusCode();
        var total = response.Content.Headers.ContentLength ?? 0;
        file.CreateDir();
        try
        {
            using var input = await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
            using var output = file.GetFileStream(FileMode.Create, FileAccess.Write);
            var buffer = new byte[81920];
            long done = 0;
            int n;
            while ((n = await input.ReadAsync(buffer, 0, buffer.Length).ConfigureAwait(false)) > 0)
            {
                await output.WriteAsync(buffer, 0, n).ConfigureAwait(false);
                done += n;
                if (total > 0)
                    progress?.Report((int)(done * 100 / total));
            }
        }
        catch
        {
            file.Delete();
            throw;
        }

        progress?.Report(100);
    }
}
