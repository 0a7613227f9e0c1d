/*
 * Holds two mutable decimal values, A and J, both starting at zero.
 */
namespace ZalnoMex.Objects;

public class BabRasterFeld
{
  public decimal A { get; set; }

  public decimal J { get; set; }
}
