/*
 * CsvHelper row type for a booking export: each property binds to the header named in its
 * attribute, and the date columns are kept as raw strings.
 */
using CsvHelper.Configuration.Attributes;

namespace ZalnoMex.Objects;
#pragma warning disable CS8618 //  Non-nullable property must contain a non-null value when exiting constructor. Consider declaring as nullable.

// ReSharper disable once RedundantNameQualifier
public record RenvatecCsvBuchungZeile
{
    /// <summary>
    /// No column here is marked Optional, so CsvHelper's default header validation expects every
    /// one of these headers.
    /// </summary>
    [Name( "Nr" )]          
    public int      Nr             { get; set; }

    [Name( "Betrag" )]
    public decimal  Betrag         { get; set; }

    [Name( "GGKto" )]
    public long     GgKto          { get; set; }

    [Name( "KSt" )]
    public string   KSt            { get; set; }

    [Name( "Beleg" )]
    public string   Beleg          { get; set; }

    [Name( "Datum" )]
    public string   Datum          { get; set; }

    [Name( "Konto" )]
    public long     Konto          { get; set; }

    /// <summary>
    /// Skonto, Skonto-Konto and Abr are nullable, so an empty cell in them reads as null instead of
    /// failing conversion.
    /// </summary>
    [Name("Skonto")]
    public decimal? Skonto         { get; set; }

    [Name( "Skonto-Konto" )]
    public long?    SkontoKonto    { get; set; }

    [Name( "Abr" )]
    public int?     Abr            { get; set; }

    [Name( "Kommentar" )]
    public string   Kommentar      { get; set; }

    [Name( "Faelligkeit" )]
    public string   Faelligkeit    { get; set; }

    [Name( "Valuta" )]
    public string   Valuta         { get; set; }

    [Name( "UStID" )]
    public string   UStId          { get; set; }

    [Name( "Altteile" )]
    public string   Altteile       { get; set; }
}
#pragma warning restore CS8618 //  Non-nullable property must contain a non-null value when exiting constructor.
