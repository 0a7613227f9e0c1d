namespace Utilities.Enums;

/// <summary>
/// Client settings switched one by one (StammdatenService.SetFstFlag). Each is one bit, so
/// Fst.GetFlag can test it against the byte Fst.Flags; TrimBuText is the one read that way.
/// </summary>
public enum Settings
{
    TrimBuText = 1 << 0,
    SammlerAufloesen = 1 << 1,
    KontenSperren = 1 << 2,
    CapitalsMode = 1 << 3,
    VkrBeleg = 1 << 4,
    AllowInkrBel = 1 << 5,
    Umlagesaetze = 1 << 6,
    KontoAkt = 1 << 7,
    BewirtungUeber70 = 1 << 8,
    Estg43 = 1 << 9,
    ShowAbr = 1 << 10,
    ShowKst = 1 << 11,
    ShowTransferFields = 1 << 12
}
