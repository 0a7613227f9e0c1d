namespace AdrDb.Models;

/// <summary>
/// A line of an order or invoice template: an article with quantity, price and VAT key. The
/// protobuf member numbers are the file format (AdrPrg.VorlagePosten, auftraege.dat) and must not
/// be renumbered.
/// </summary>
[ProtoContract]
public sealed record Posten
{
    private Posten()
    {
    }

    /// <summary>
    /// Takes number, text and price of the article; the quantity is set by the caller.
    /// </summary>
    public Posten(Artikel art)
    {
        ArtNr = art.ArtNr;
        Text = art.Text;
        Preis = art.Preis;
    }

    [ProtoMember(1)] public string ArtNr { get; set; } = "";
    [ProtoMember(2)] public string Text { get; set; } = "";
    [ProtoMember(3)] public decimal Menge { get; set; }
    [ProtoMember(4)] public decimal Preis { get; set; }

    /// <summary>
    /// VAT key of the line (ZalnoMex.Ust table: 3 = 19 %, 2 = 7 %, 0 = none). Always written, so
    /// that 0 reads back as 0; lines saved before the key existed read as 3.
    /// </summary>
    [ProtoMember(5, IsRequired = true)] public byte Stk { get; set; } = 3;

    /// <summary>
    /// Net amount of the line, rounded to cents.
    /// </summary>
    public decimal Betrag => Math.Round(Menge * Preis, 2, MidpointRounding.AwayFromZero);
}
