namespace ZalnoMex.Interfaces;

/// <summary>
/// The version of this program (About box, update check).
/// </summary>
public interface IVersionService
{
    int GetVersion();
    string GetVersionText();
}
