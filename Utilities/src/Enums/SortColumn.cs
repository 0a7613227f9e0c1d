namespace Utilities.Enums;

/// <summary>
/// Column the booking list is sorted by (BuDto.Sort).
/// </summary>
public enum SortColumn
{
    Nummer,
    BlazorNummer,
    Datum,
    Beleg,
    Konto,
    GegenKto,
    Betrag,
    Text
}
