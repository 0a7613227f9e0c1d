namespace AdrDb;

/// <summary>
/// Stock article; the stock is a List&lt;Artikel&gt; in IPathService.LagerDatPfad. The protobuf
/// member numbers are the file format and must not be renumbered.
/// </summary>
[ProtoContract]
public sealed record Artikel
{
    private Artikel() : this("")
    {
    }

    public Artikel(string artNr)
    {
        ArtNr = artNr;
    }

    [ProtoMember(1)] public string ArtNr { get; set; }
    [ProtoMember(2)] public string Text { get; set; } = "";
    [ProtoMember(3)] public decimal Preis { get; set; }

    /// <summary>
    /// Revenue account of the article.
    /// </summary>
    [ProtoMember(4)] public long Kto { get; set; }
}
