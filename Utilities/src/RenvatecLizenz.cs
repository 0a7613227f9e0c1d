namespace Utilities;

public static class RenvatecLizenz
{
    /// <summary>
    /// Registration field printed for a customer (serial letters, address data): customer number,
    /// year and licence kind side by side. It is no licence key; licences are checked by the
    /// licence service alone.
    /// </summary>
    public static string GenerateRegnr(this string kdNr, int jahr, int lizzart) =>
        string.IsNullOrEmpty(kdNr) ? "" : $"{kdNr}-{jahr}-{lizzart}";
}
