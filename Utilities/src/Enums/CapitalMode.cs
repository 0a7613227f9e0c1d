namespace Utilities.Enums;

/// <summary>
/// Values of Fst.CapitalsMode (0 to 2): how new account texts are written.
/// </summary>
public static class CapitalMode
{
    /// <summary>
    /// Texts stay as typed; any higher mode upper-cases them.
    /// </summary>
    public const byte KeineGrossKleinschriftKonvertierung = 0;
}
