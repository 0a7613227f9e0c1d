/*
 * Holds an immutable, validated booking amount stored in Euro, optionally tagged with a currency
 * code and exchange rate. Each factory builds an instance through the private constructor and then
 * runs Validate, so a zero amount or one at or beyond the fixed limit never yields an object. The
 * foreign figure is derived on demand by multiplying the Euro value by the rate.
 */
using System;

using Utilities.Extension;

namespace ZalnoMex.ValueObjects
{
  // Two different settings: Only Euro, or additional foreign currency
  public record BuchungsBetrag
  {
    /// <summary>
    /// Get from Euro only values
    /// </summary>
    public static BuchungsBetrag From(decimal betrag)
    {
      // Euro-only amounts carry an empty currency and a rate of 1, so InForeign returns the stored
      // value unchanged.
      var buchBetrag = new BuchungsBetrag(betrag, string.Empty, 1);

      buchBetrag.Validate();

      return buchBetrag;
    }

    /// <summary>
    /// Get from foreign currency values
    /// </summary>
    public static BuchungsBetrag FromForeign(decimal betrag, string waehrung, decimal wechselkurs)
    {
      // The amount is in the foreign currency and is divided by the rate to get Euro: 110 at rate
      // 1.1 stores 100. A rate of 0 makes the decimal division throw.
      var buchBetrag = new BuchungsBetrag(betrag / wechselkurs, waehrung, wechselkurs);

      buchBetrag.Validate();

      return buchBetrag;
    }

    public static BuchungsBetrag FromEur(decimal betrag, string waehrung, decimal wechselkurs)
    {
      // Unlike FromForeign, the amount is taken as Euro and stored without conversion.
      var buchBetrag = new BuchungsBetrag(betrag, waehrung, wechselkurs);

      buchBetrag.Validate();

      return buchBetrag;
    }

    // Retains currencies
    public BuchungsBetrag SetBetrag(decimal betrag)
    {
      // A foreign instance reads the new amount as foreign currency, while an empty or EUR
      // currency keeps it as Euro.
      if (IsForeign)
      {
        return FromForeign(betrag, Waehrung, Wechselkurs);
      }

      return FromEur(betrag, Waehrung, Wechselkurs);
    }

    /// <summary>
    /// Full value in Euro
    /// </summary>
    public decimal InEur => mBetrag;

    /// <summary>
    /// Full value converted with the exchange rate if a currency is set, else full value in Euro
    /// </summary>
    public decimal InForeign
    {
      get
      {
        if (!string.IsNullOrEmpty(Waehrung))
        {
          // Any non-empty currency, EUR included, is converted: 100 Euro at rate 1.1 gives
          // 110.0000.
          return Math.Round(InEur * Wechselkurs, 4);
        }

        return mBetrag;
      }
    }

    /// <summary>
    /// Indicates whether positive or negative
    /// </summary>
    public bool IsPositive => InEur > 0;

    public bool IsForeign
    {
      get
      {
        if (string.IsNullOrEmpty(Waehrung)) return false;

        if (Waehrung.Equals("EUR", StringComparison.InvariantCultureIgnoreCase)) return false;

        return true;
      }
    }

    /// <summary>
    /// ToString override for not-so-exact conversion in documents etc.
    /// </summary>
    public override string ToString() => $"{InForeign}{Waehrungen.GetWaehrungsIcon(Waehrung, true)}";

    /// <summary>
    /// Abs and Negate go through From, so the result drops the currency and rate.
    /// </summary>
    public BuchungsBetrag Abs() => From(InEur.Abs());

    public BuchungsBetrag Negate(bool negate = true) => (negate == false) ? this : From(-InEur);

    public string Geld() => InEur.Geld();
    public string Geld(int maxLength) => InEur.Geld(maxLength);

    public string Geld0(bool international = false) => InEur.Geld0(international);
    public string Geld0(int maxLength) => InEur.Geld0(maxLength);

    public string Waehrung => mWaehrung;
    public decimal Wechselkurs => mWechselkurs;

    #region queries.
    
    private void Validate()
    {
      if (InEur == 0m)
      {
        throw new WrongInputException("Kein Buchungsbetrag angegeben. Buchung abschließen noch nicht möglich.", Utilities.Enums.InputFields.BetragEur);
      }

      if (InEur.Abs() >= 1215752192.23m)
      {
        throw new WrongInputException("Betrag größer eine Mrd. !", Utilities.Enums.InputFields.BetragEur);
      }
    }

    /// <summary>
    /// Adds into totals the caller owns. Positive amounts go to soll as the foreign figure, and the
    /// rest go to haben as its absolute value.
    /// </summary>
    public void ToSollHaben(ref decimal soll, ref decimal haben)
    {
      soll += ((IsPositive == true) ? InForeign : 0m);
      haben += ((IsPositive == false) ? InForeign.Abs() : 0m);
    }

    public (string, string) ToSollHabenStrings()
    {
      // These strings are formatted from the Euro value, not the foreign one.
      var res1 =  ((IsPositive == true) ? Geld0(false) : string.Empty);
      var res2 = ((IsPositive == false) ? Abs().Geld0(false) : string.Empty);

      return (res1, res2);
    }

    #endregion

    #region privates
    
    private BuchungsBetrag(decimal betrag, string waehrung, decimal wechselkurs)
    {
      mWaehrung = waehrung;
      mWechselkurs = wechselkurs;
      mBetrag = betrag;
    }

    #endregion

    #region var.

    private readonly string mWaehrung;
    private readonly decimal mWechselkurs;
    private readonly decimal mBetrag;

    #endregion
  }
}
