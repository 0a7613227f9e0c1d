namespace Utilities;

/// <summary>
/// Kind of a tax office address: street address, post-office box or parcel address.
/// </summary>
public enum AdresseType
{
    Hausanschrift,
    Postfach,
    Paketanschrift
}
