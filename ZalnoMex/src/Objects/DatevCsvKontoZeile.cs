/*
 * CsvHelper row type for an account list: each record maps one CSV line to an account number and
 * its label, and two further columns may be missing from the file.
 */
using CsvHelper.Configuration.Attributes;

namespace ZalnoMex.Objects;
#pragma warning disable CS8618 //  Non-nullable property must contain a non-null value when exiting constructor. Consider declaring as nullable.
public record DatevCsvKontoZeile
{
    [Name("Konto")]
    public long       Konto                     { get; set; } = 0;

    /// <summary>
    /// Either header spelling binds to this property.
    /// </summary>
    [Name("Kontobeschriftung", "Kontenbeschriftung")]
    public string     Kontenbeschriftung { get; set; } = "";

    [Optional]
    [Name("Sprach-ID")]
    public string     SprachID                  { get; set; } = "";

    [Optional]
    [Name("Kontenbeschriftung lang")]
    public string     KontenbeschriftungLang    { get; set; } = "";
}
#pragma warning restore CS8618 //  Non-nullable property must contain a non-null value when exiting constructor.
