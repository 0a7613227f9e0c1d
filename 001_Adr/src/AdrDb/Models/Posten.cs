namespace AdrDb.Models;

/// <summary>
/// A line of an order or invoice template: an article with quantity and price. The protobuf member
/// numbers are the file format (AdrPrg.VorlagePosten) and must not be renumbered.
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
}
