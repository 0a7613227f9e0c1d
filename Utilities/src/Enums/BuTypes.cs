namespace Utilities.Enums;

/// <summary>
/// Flags of a booking (stored in the client file as BuDto field 17).
/// </summary>
[Flags]
public enum BuTypes
{
    None = 0,
    Storno = 1 << 0,
    Inaktiv = 1 << 1,
    Sepa = 1 << 2,
    AutoUst = 1 << 3,
    Konto = 1 << 4,
    Gegenkonto = 1 << 5,
    Werk = 1 << 6,
    MwSteuerPositionenArray = 1 << 7,
    Abweich = 1 << 8,
    IstUst = 1 << 9,
    PersUst = 1 << 10,
    Skonto = 1 << 11,
    KzAustausch = 1 << 12,
    Stornobu = 1 << 13,
    Zahlung = 1 << 14,
    Gegenbuchung = 1 << 15,
    GgkIsUstk = 1 << 16,
    SkontoUstGgk = 1 << 17,
    SkontoUstKonto = 1 << 18,
    ImplicitGg = 1 << 19,
    ImportMt940 = 1 << 20,
    SpecialAutomatic = 1 << 21,
    SpecialExplicit = 1 << 22,
    SpecialForbidden = 1 << 23,
    SpecialLocked = 1 << 24,
    WDK = 1 << 25,
    // the recurring bookings BuchungService.GetWdkBu gives to insert: the ones marked WDK
    WkNachDifferenz = WDK
}
