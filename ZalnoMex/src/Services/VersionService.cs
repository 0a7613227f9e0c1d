using Utilities;
using ZalnoMex.Interfaces;

namespace ZalnoMex.Services;

public class VersionService : IVersionService
{
    public int GetVersion() => Konstanten.Version;

    /// <summary>
    /// "Version 12.00 (2021)" for version 1200 of the year 2021.
    /// </summary>
    public string GetVersionText() => $"Version {Konstanten.Version / 100}.{Konstanten.Version % 100:00} ({Konstanten.Jahr})";
}
