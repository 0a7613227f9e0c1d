using Utilities;

namespace ZalnoMex.Services;

public partial class RegistryService
{
    /// <summary>
    /// Entries come only from older client files (the program writes none). A text entry is
    /// returned as string when T is string or object; the layout of other entries is not known, so
    /// they and missing entries give null, and callers fall back to their defaults.
    /// </summary>
    private async Task<T> RegCheckout<T>(long ind) where T : class
    {
        var fst = await _stammdatenService.GetFst().ConfigureAwait(false);
        if (!fst.RegEmulator.TryGetValue(ind, out var bytes) || bytes is null)
        {
            return null!;
        }

        return typeof(T) == typeof(string) || typeof(T) == typeof(object)
            ? (T)(object)Konstanten.WindowsEncoding.GetString(bytes)
            : null!;
    }
}
