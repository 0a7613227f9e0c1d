namespace ZalnoMex.Objects;

/// <summary>
/// In Originalklasse mit einem underscore vor dem Property-Names anzusprechen. Hier werden keine Dictionaries verwendet, sondern echte und keine optionalen Properties.
/// </summary>
public struct AbrDataStruct
{
  public AbrDataStruct(decimal avzH, decimal avzS, decimal ebH, decimal ebS, decimal ebSammelH, decimal ebSammelS, decimal sammelH, decimal sammelS)
  {
    AvzH       = avzH;
    AvzS       = avzS;
    EbH        = ebH;
    EbS        = ebS;
    EbSammelH  = ebSammelH;
    EbSammelS  = ebSammelS;
    SammelH    = sammelH;
    SammelS    = sammelS;
  }

  /// <summary>
  /// Only the Avz sides, (Haben, Soll) as AbrSaldoLookup passes them; all other fields 0.
  /// </summary>
  public AbrDataStruct(decimal avzH, decimal avzS) : this(avzH, avzS, 0m, 0m, 0m, 0m, 0m, 0m)
  {
  }

  public static AbrDataStruct Empty => new(0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m);

  public decimal AvzH { get; }
  public decimal AvzS { get; }
  public decimal EbH { get; }
  public decimal EbS { get; }
  public decimal EbSammelH { get; }
  public decimal EbSammelS { get; }
  public decimal SammelH { get; }
  public decimal SammelS { get; }

  /// <summary>
  /// Sum of both Avz sides.
  /// </summary>
  public decimal Avz => AvzS + AvzH;

  /// <summary>
  /// Adds field by field; Empty is the identity for this operator.
  /// </summary>
  public static AbrDataStruct operator +(AbrDataStruct a, AbrDataStruct b) => new(a.AvzH + b.AvzH, a.AvzS + b.AvzS, a.EbH + b.EbH, a.EbS + b.EbS, a.EbSammelH + b.EbSammelH, a.EbSammelS + b.EbSammelS, a.SammelH + b.SammelH, a.SammelS + b.SammelS);
}
