/*
 * Mutable entry holding a decimal, two nullable strings, two flags and two long numbers; Clone
 * returns an independent copy through the private copy constructor.
 */
namespace ZalnoMex.Objects;

public class BilanzBuilderXmlEntry
{
  public BilanzBuilderXmlEntry()
  {
    V = 0M;
    Gl = null;
    At = null;
    Hnc = false;
    Hnc2 = false;
    Nummer = 0;
    Gnr = 0;
  }

  /// <summary>
  /// Copies every field one by one; the strings share references, but string is immutable, so
  /// changing either entry later leaves the other unchanged.
  /// </summary>
  private BilanzBuilderXmlEntry(BilanzBuilderXmlEntry e)
  {
    V = e.V;
    Gl = e.Gl;
    At = e.At;
    Hnc = e.Hnc;
    Hnc2 = e.Hnc2;
    Nummer = e.Nummer;
    Gnr = e.Gnr;
  }

  public decimal V { get; set; }

  public string? Gl { get; set; }

  public string? At { get; set; }

  public bool Hnc { get; set; }

  public bool Hnc2 { get; set; }

  public long Nummer { get; set; }

  public long Gnr { get; set; }

  public BilanzBuilderXmlEntry Clone() => new(this);
}
