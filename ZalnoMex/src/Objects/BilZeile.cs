/*
 * Mutable line record: text S starts as an empty string, number Nr, decimal amounts UeVor and
 * UeHaupt, flag Leer and length Len.
 */
namespace ZalnoMex.Objects;

public class BilZeile
{
  public string S { get; set; } = "";

  public long Nr { get; set; }

  public decimal UeVor { get; set; }

  public decimal UeHaupt { get; set; }

  public bool Leer { get; set; }

  public int Len { get; set; }
}
