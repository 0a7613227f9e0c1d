using System.Drawing;
using System.Globalization;
using System.Text;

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
    /// German amount text ("1.234,56", "-0,5"), or one in the given culture, to a decimal; anything
    /// else gives 0.
    /// </summary>
    public static decimal ToDecimal(this string s, CultureInfo culture = null) =>
        decimal.TryParse(s?.Trim(), NumberStyles.Number, culture ?? Konstanten.CultureInfo, out var d) ? d : 0M;

    public static string ToBase64(byte[] bytes) => Convert.ToBase64String(bytes);

    public static byte[] ReadAllBytes(this Stream stream)
    {
        using var ms = new MemoryStream();
        stream.CopyTo(ms);
        return ms.ToArray();
    }

    /// <summary>
    /// True when every character of s is one of allowed (an empty s too).
    /// </summary>
    public static bool ConsistsOf(this string s, string allowed) => (s ?? "").All(allowed.Contains);

    /// <summary>
    /// True for a non-empty text of digits only.
    /// </summary>
    public static bool ContainsOnlyNumbers(this string s) => !string.IsNullOrEmpty(s) && s.All(char.IsDigit);

    /// <summary>
    /// Removes every character that is one of chars.
    /// </summary>
    public static string RemoveAll(this string s, string chars) => new((s ?? "").Where(c => !chars.Contains(c)).ToArray());

    /// <summary>
    /// Keeps only the allowed characters; letters are compared without case, so "abc" keeps "A" too.
    /// </summary>
    public static string RemoveAllBut(this string s, string allowed) =>
        new((s ?? "").Where(c => allowed.Contains(c) || allowed.Contains(char.ToLowerInvariant(c))).ToArray());

    /// <summary>
    /// Writes umlauts and ß as they are written without them (ä -> ae, ß -> ss).
    /// </summary>
    public static string ConvertInternational(this string s)
    {
        var sb = new StringBuilder();
        foreach (var c in s ?? "")
            sb.Append(Konstanten.UmlauteReplacement.TryGetValue(c, out var r) ? r : c.ToString());
        return sb.ToString();
    }

    /// <summary>
    /// Text for an XML element: umlauts converted when international is set, cut to maxLength
    /// characters, then the XML special characters escaped.
    /// </summary>
    public static string ToXml(this string s, bool international, int maxLength)
    {
        s ??= "";
        if (international)
            s = s.ConvertInternational();
        s = s.SubstringSafe(0, maxLength);
        var sb = new StringBuilder();
        foreach (var c in s)
            sb.Append(Konstanten.XmlReplacements.TryGetValue(c, out var r) ? r : c.ToString());
        return sb.ToString();
    }

    /// <summary>
    /// Content of the first &lt;tag&gt;...&lt;/tag&gt; element in s (tag with or without the angle
    /// brackets); "" when there is none.
    /// </summary>
    public static string GetXmlTag(this string s, string tag)
    {
        tag = tag.Trim('<', '>');
        var start = (s ?? "").IndexOf("<" + tag + ">", StringComparison.Ordinal);
        if (start < 0)
            return "";
        start += tag.Length + 2;
        var end = s.IndexOf("</" + tag + ">", start, StringComparison.Ordinal);
        return end < 0 ? "" : s.Substring(start, end - start);
    }

    /// <summary>
    /// Base64 of the text's UTF-8 bytes.
    /// </summary>
    public static string ToBase64(this string s) => Convert.ToBase64String(Encoding.UTF8.GetBytes(s ?? ""));

    /// <summary>
    /// Printed width of the text in the font, in tenths of a millimetre.
    /// </summary>
    public static int GetGdiLength(this string s, string fontName, float size)
    {
        using var bmp = new Bitmap(1, 1);
        using var g = Graphics.FromImage(bmp);
        using var font = new Font(fontName, size);
        g.PageUnit = GraphicsUnit.Millimeter;
        return (int)Math.Round(g.MeasureString(s ?? "", font).Width * 10);
    }

    public static byte ToByte(this bool b) => b ? (byte)1 : (byte)0;

    /// <summary>
    /// Lets "foreach (var (key, value) in dictionary)" compile on net48.
    /// </summary>
    public static void Deconstruct<TKey, TValue>(this KeyValuePair<TKey, TValue> pair, out TKey key, out TValue value)
    {
        key = pair.Key;
        value = pair.Value;
    }
}
