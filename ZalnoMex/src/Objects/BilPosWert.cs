/*
 * Pairs a fixed Bpn number with a decimal value that can be changed later.
 */
namespace ZalnoMex.Objects;

public class BilPosWert
{
  public BilPosWert(Bpn nummer, decimal val)
  {
    Nummer = nummer;
    Value = val;
  }

  public Bpn Nummer { get; }

  public decimal Value { get; set; }
}
