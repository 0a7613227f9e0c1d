using System.Globalization;

namespace Utilities.Extension;

public static class StringExtension
{
    /// <summary>
    /// Substring that never throws. A negative start counts from the end ("12345".SubstringSafe(-2)
    /// gives "45"); a negative length leaves that many characters off the end (-1: all but the last);
    /// null length: to the end.
    /// </summary>
    public static string SubstringSafe(this string s, int start, int? length = null)
    {
        if (string.IsNullOrEmpty(s))
            return "";
        if (start < 0)
            start = Math.Max(0, s.Length + start);
        if (start >= s.Length)
            return "";
        var rest = s.Length - start;
        var len = length is null ? rest : length < 0 ? rest + length.Value : Math.Min(length.Value, rest);
        return len <= 0 ? "" : s.Substring(start, len);
    }

    /// <summary>
    /// True when s holds any of the characters of anyOf.
    /// </summary>
    public static bool ContainsString(this string s, string anyOf) =>
        !string.IsNullOrEmpty(s) && s.IndexOfAny(anyOf.ToCharArray()) >= 0;

    /// <summary>
    /// Removes every occurrence of the text.
    /// </summary>
    public static string Remove(this string s, string text) => string.IsNullOrEmpty(s) ? "" : s.Replace(text, "");

    /// <summary>
    /// German number text ("1.234" or "-12") to a number; anything else gives 0. Decimals are cut off.
    /// </summary>
    public static long ToInt64(this string s) => (long)decimal.Truncate(s.ToDecimal());

    public static int ToInt32(this string s) => (int)Math.Max(int.MinValue, Math.Min(int.MaxValue, s.ToInt64()));

    public static uint ToUInt(this string s) => (uint)Math.Max(0, Math.Min(uint.MaxValue, s.ToInt64()));

    public static ulong ToULong(this string s) => (ulong)Math.Max(0, s.ToInt64());

    /// <summary>
    /// German amount text ("1.234,56", "-0,5") to a decimal; anything else gives 0.
    /// </summary>
    public static decimal ToDecimal(this string s) =>
        decimal.TryParse(s?.Trim(), NumberStyles.Number, Konstanten.CultureInfo, out var d) ? d : 0M;

    public static string ToBase64(byte[] bytes) => Convert.ToBase64String(bytes);

    public static byte[] ReadAllBytes(this Stream stream)
    {
        using var ms = new MemoryStream();
        stream.CopyTo(ms);
        return ms.ToArray();
    }

    /// <summary>
    /// Lets "foreach (var (key, value) in dictionary)" compile on net48.
    /// </summary>
    public static void Deconstruct<TKey, TValue>(this KeyValuePair<TKey, TValue> pair, out TKey key, out TValue value)
    {
        key = pair.Key;
        value = pair.Value;
    }
}
