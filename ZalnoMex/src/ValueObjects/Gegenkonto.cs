using Utilities.Extension;

namespace ZalnoMex.ValueObjects
{
  public record Gegenkonto
  {
    /// <summary>
    /// This skips Validate, which would reject 0. IsSach is true for it.
    /// </summary>
    public static Gegenkonto Empty => new Gegenkonto(0, 0, 0);

    /// <summary>
    /// Usual way receiving from string. Also doing additional validation because input.
    /// </summary>
    /// <param name="value">Contains already the explicit stp</param>
    public static Gegenkonto From(byte stellen, long value)
    {
      var (ggkBukNr, stk) = Ktr.ExtrGgkBuk(stellen, value);

      var gegenkonto = new Gegenkonto(stellen, ggkBukNr, Ktr.ExtrStk(stk));

      gegenkonto.Validate();

      return gegenkonto;
    }

    /// <summary>
    /// Usual way receiving from string. Also doing additional validation because input.
    /// </summary>
    /// <param name="value">Contains already the explicit stp</param>
    public static Gegenkonto From(byte stellen, string value) => From(stellen, value.ToInt64());

    /// <summary>
    /// Advanced way receiving from string. Giving validation, though the kto-nr like "157 1.2.3" with correct order, and regardless of explicit stk has been set.
    /// </summary>
    /// <param name="nummer">Contains without the explicit stk</param>
    /// <param name="stk">If not explicit, then 0</param>
    public static Gegenkonto From(byte stellen, long nummer, byte stk)
    {
      // Rejects a number that still carries a stk part, so stk is never given twice. WithStk and
      // SetNummer rely on this.
      if (Ktr.ExtrGgkBuk(stellen, nummer).Item2 != 0)
      {
        throw new WrongInputException("Stk in der Kontonummer und explizit angegeben");
      }

      return new Gegenkonto(stellen, nummer, stk);
    }

    public Gegenkonto WithStk(byte stk) => From(Stellen, WithoutExplicitStk, stk);

    public Gegenkonto SetNummer(long ggkontoNr) => From(Stellen, ggkontoNr, ExplicitStk);

    public bool IsPers()
    {
      // With a multiplier of 1 the step is 10000: 10000–69999 is debtor, 70000–99999 creditor,
      // below 10000 general ledger. From ten steps up a number is personal but neither debtor nor
      // creditor.
      var ktrNrStufe = 10000 * Utilities.Help.GetStellenMult(Stellen);
      return (WithoutExplicitStk >= ktrNrStufe * 1);
    }

    public bool IsDeb()
    {
      var ktrNrStufe = 10000 * Utilities.Help.GetStellenMult(Stellen);
      return (WithoutExplicitStk >= ktrNrStufe * 1 && WithoutExplicitStk < ktrNrStufe * 7);
    }

    public bool IsKred()
    {
      var ktrNrStufe = 10000 * Utilities.Help.GetStellenMult(Stellen);
      return (WithoutExplicitStk >= ktrNrStufe * 7 && WithoutExplicitStk < ktrNrStufe * 10);
    }

    public bool IsSach()
    {
      return !IsPers();
    }

    #region query.

    public byte Stellen => mStellen;

    public long WithoutExplicitStk => mWithoutExplicitStk;

    public byte ExplicitStk => mStk;

    /// <summary>
    /// The stk digit sits above the number: stk 3 with 12345 and multiplier 1 gives 312345.
    /// </summary>
    public long WithExplicitStk => (ExplicitStk * 100000 * Utilities.Help.GetStellenMult(Stellen)) + WithoutExplicitStk;

    /// <summary>
    /// Shows the number without the explicit stk.
    /// </summary>
    public override string ToString() => WithoutExplicitStk.ToString();

    private void Validate()
    {
      // This error carries no focus field. The upper-limit error focuses the counter-account
      // field.
      if (WithoutExplicitStk <= 0)
      {
        throw new WrongInputException("Gegenkonto muss größer als 0 sein");
      }

      if (WithoutExplicitStk >= (10000000 * Utilities.Help.GetStellenMult(Stellen)))
      {
        throw new WrongInputException($"Der Kontenrahmen ist {Stellen}-stellig. Das Gegenkonto kann nicht mehr als {Stellen}-stellig sein.", Utilities.Enums.InputFields.GegenkontoNr);
      }
    }
    
    #endregion

    #region private ctor.

    private Gegenkonto(byte stellen, long nummer, byte stk)
    {
      mStellen = stellen;
      mWithoutExplicitStk = nummer;
      mStk = stk;
    }
    
    #endregion

    #region var.

    private readonly byte mStellen;
    private readonly long mWithoutExplicitStk;
    private readonly byte mStk;
    
    #endregion
  }
}
