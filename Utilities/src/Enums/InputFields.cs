namespace Utilities.Enums;

/// <summary>
/// The input field that gets the focus after an error; None (0) is "no focus". The b* names are the
/// columns of the booking grid.
/// </summary>
public enum InputFields
{
    None,
    Beleg,
    BetragEur,
    BkStapelBuForm_Konto,
    Buchungstext,
    Datum,
    Gegenkonto,
    GegenkontoNr,
    Konto,
    Kostenstelle,
    Kst = Kostenstelle,
    KtoOrGgk,
    Skonto,
    Soll,
    bname,
    bdatum,
    bkonto,
    bgkonto,
    bsoll
}
