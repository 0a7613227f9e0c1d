namespace Utilities.Enums;

/// <summary>
/// How an account sheet is shown: all bookings, for reconciliation, or only open items.
/// </summary>
public enum KtoViewMode
{
    Normal,
    Abstimm,
    Opos
}
