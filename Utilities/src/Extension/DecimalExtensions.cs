/*
 * Formats decimals as two-decimal money strings and turns signed amounts into Soll and Haben texts
 * marked S or H. The Geld variants return an empty string for zero, while Geld0 formats every
 * value and underlies all other formatters; width variants cut with SubstringSafe, then left-pad
 * with spaces.
 */
using System.Globalization;

namespace Utilities.Extension;

public static class DecimalExtensions
{
    public static string Geld(this decimal i)
    {
        return i == 0M ? "" : i.Geld0();
    }

    public static string Geld(this decimal i, int maxLength)
    {
        return i == 0M ? "" : i.Geld0().SubstringSafe(0, maxLength).PadLeft(maxLength);
    }

    public static string GeldPrz(this decimal i)
    {
        // Scales to percent before the zero check, so 0.075 becomes 7.500 and prints as 7.50 in
        // Konstanten.CultureInfo; zero still gives an empty string.
        i *= 100;
        return i == 0M ? "" : i.Geld0();
    }

    public static string Geld0(this decimal i, int maxLength)
    {
        return i.Geld0().SubstringSafe(0, maxLength).PadLeft(maxLength);
    }

    public static string Geld0(this decimal i, bool international = false)
    {
        // F2 with the invariant culture has a dot and no group separators, so 1234.5 becomes
        // 1234.50; N2 uses the separators of Konstanten.CultureInfo.
        return international ? i.ToString("F2", CultureInfo.InvariantCulture) : i.ToString("N2", Konstanten.CultureInfo);
    }

    public static string Geld0Prz(this decimal i)
    {
        i *= 100;
        return i.ToString("N2", Konstanten.CultureInfo);
    }

    public static decimal Negate(this decimal i, bool negate = true)
    {
        return negate ? -i : i;
    }

    public static string FormatSollHaben(this decimal d, int? width = null, bool nullen = true)
    {
        // With nullen false, zero gives an empty string that is neither padded nor prefixed; with
        // nullen true, zero is formatted but also gets no prefix.
        var str = nullen ? d.Abs().Geld0() : d.Abs().Geld();
        if (width is not null && !string.IsNullOrEmpty(str))
            str = str.PadLeft(width.Value - 1, ' ');

        return str = d > 0 ? "S " + str : (d == 0 ? str : "H " + str);
    }

    public static (string soll, string haben) ToSollUndHabenString(this decimal d)
    {
        var soll = "";
        var haben = "";
        if (d > 0) soll = d.Abs().Geld();
        if (d < 0) haben = d.Abs().Geld();
        return (soll, haben);
    }

    public static (string soll, string haben) ToSollUndHabenString(this (decimal soll, decimal haben) d)
    {
        var soll = "";
        var haben = "";
        if (d.soll > 0) soll = d.soll.Abs().Geld();
        // The haben part is shown only when that component is negative, and then as its absolute
        // value.
        if (d.haben < 0) haben = d.haben.Abs().Geld();
        return (soll, haben);
    }

    public static string GetSorH(this decimal d)
    {
        var result = Math.Abs(d).Geld0();
        result += d > 0 ? " S" : " H";
        return d == 0 ? d.Geld0() : result;

    }

    public static decimal CalcPercent(this decimal dec, long prz)
    {
        // A prz of 10000 returns dec unchanged, so 1950 on 200 gives 0.195 * 200 = 39.
        return prz / 10000M * dec;
    }
}
