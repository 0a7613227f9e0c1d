/*
 * Collects BilZeile lines in a list created once per instance; Len is set separately, not derived
 * from Lines.
 */
using System.Collections.Generic;

namespace ZalnoMex.Objects;

public class BilBlock
{
  public BilBlock() => Lines = new List<BilZeile>();

  public List<BilZeile> Lines { get; }

  public int Len { get; set; }
}
