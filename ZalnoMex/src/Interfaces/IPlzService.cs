namespace ZalnoMex.Interfaces;

/// <summary>
/// Town of a German postcode (PlzService).
/// </summary>
public interface IPlzService
{
    Task<string> GetOrtFromPlz(string plz);
}
