using Utilities.Interfaces;

namespace ZalnoMex.Interfaces;

/// <summary>
/// The letter templates (RTF) the prints fill in.
/// </summary>
public interface IVorlagenService
{
    /// <summary>
    /// The dunning-letter template; a missing file is first written with the default template.
    /// </summary>
    Task<ICustomPath> GetMahnVorlage();
}
