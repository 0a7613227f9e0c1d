using System.Drawing;
using System.Globalization;
using System.Text;
using PdfSharpCore.Drawing;

namespace Utilities.Extension;

public static partial class StringExtension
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
    /// Remove that never throws: only the part of start..start+count inside the text goes.
    /// </summary>
    public static string RemoveSafe(this string s, int start, int count)
    {
        s ??= "";
        start = Math.Max(0, Math.Min(start, s.Length));
        return s.Remove(start, Math.Max(0, Math.Min(count, s.Length - start)));
    }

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
        // measured in pixels and converted: libgdiplus (Mono) ignores PageUnit in MeasureString
        return (int)Math.Round(g.MeasureString(s ?? "", font).Width / g.DpiX * 254);
    }

    public static byte ToByte(this bool b) => b ? (byte)1 : (byte)0;

    /// <summary>
    /// "31.12."
    /// </summary>
    public static string ToDateWithoutYearString(this NodaTime.LocalDate d) => d.ToString("dd.MM.", Konstanten.CultureInfo);

    /// <summary>
    /// Lets "foreach (var (key, value) in dictionary)" compile on net48.
    /// </summary>
    public static void Deconstruct<TKey, TValue>(this KeyValuePair<TKey, TValue> pair, out TKey key, out TValue value)
    {
        key = pair.Key;
        value = pair.Value;
    }

    /// <summary>
    /// The text after the first c; "" when s holds no c.
    /// </summary>
    public static string SubstringSafe(this string s, char c)
    {
        var i = (s ?? "").IndexOf(c);
        return i < 0 ? "" : s.Substring(i + 1);
    }

    /// <summary>
    /// The first length characters (all of s when it is shorter).
    /// </summary>
    public static string Left(this string s, int length) => s.SubstringSafe(0, Math.Max(0, length));

    /// <summary>
    /// The last length characters (all of s when it is shorter).
    /// </summary>
    public static string Right(this string s, int length) =>
        length <= 0 ? "" : s.SubstringSafe(Math.Max(0, (s ?? "").Length - length));

    /// <summary>
    /// length characters from the 0-based start.
    /// </summary>
    public static string Mid(this string s, int start, int length) => s.SubstringSafe(start, Math.Max(0, length));

    /// <summary>
    /// A field of exactly width characters, the text on the left: cut or filled with blanks.
    /// </summary>
    public static string OLeft(this string s, int width) => (s ?? "").PadRight(width).Substring(0, width);

    /// <summary>
    /// A field of exactly width characters, the text on the right: its end kept, or blanks put
    /// in front.
    /// </summary>
    public static string ORight(this string s, int width) => (s ?? "").PadLeft(width).Right(width);

    /// <summary>
    /// s without its last length characters.
    /// </summary>
    public static string CutRight(this string s, int length) => length <= 0 ? s ?? "" : s.SubstringSafe(0, -length);

    /// <summary>
    /// The characters in reverse order.
    /// </summary>
    public static string Mirror(this string s) => new((s ?? "").Reverse().ToArray());

    public static int CountOccurrence(this string s, char c) => (s ?? "").Count(x => x == c);

    /// <summary>
    /// The text from index up to the next separator (or the end); index is left on that
    /// separator. Throws when index lies beyond the text.
    /// </summary>
    public static string GetToken(this string s, ref int index, char separator)
    {
        if (index > s.Length)
            throw new ArgumentOutOfRangeException(nameof(index));
        var end = s.IndexOf(separator, index);
        if (end < 0)
            end = s.Length;
        var token = s.Substring(index, end - index);
        index = end;
        return token;
    }

    /// <summary>
    /// Replaces oldValue, with or without regard to case, everywhere or only its first occurrence.
    /// </summary>
    public static string Replace(this string s, string oldValue, string newValue, bool ignoreCase, bool onlyFirst)
    {
        var comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
        var sb = new StringBuilder();
        var from = 0;
        int i;
        while ((i = s.IndexOf(oldValue, from, comparison)) >= 0)
        {
            sb.Append(s, from, i - from).Append(newValue);
            from = i + oldValue.Length;
            if (onlyFirst)
                break;
        }

        return sb.Append(s, from, s.Length - from).ToString();
    }

    /// <summary>
    /// RTF text in 7 bits: other characters become \'xx (code page 1252) or \uN?.
    /// </summary>
    public static string ConvertToRtfString(this string s)
    {
        var cp1252 = Encoding.GetEncoding(1252, EncoderFallback.ExceptionFallback, DecoderFallback.ExceptionFallback);
        var sb = new StringBuilder();
        foreach (var c in s ?? "")
        {
            if (c < 128)
            {
                sb.Append(c);
                continue;
            }

            try
            {
                sb.Append(@"\'").Append(cp1252.GetBytes(new[] { c })[0].ToString("x2"));
            }
            catch (EncoderFallbackException)
            {
                sb.Append(@"\u").Append((short)c).Append('?');
            }
        }

        return sb.ToString();
    }

    /// <summary>
    /// Number of lines the text takes when printed in the font and wrapped at blanks to the width
    /// (a word wider than the width runs on over further lines).
    /// </summary>
    public static int GetTextLineHeight(this string s, MigraDocCore.DocumentObjectModel.Font font,
        MigraDocCore.DocumentObjectModel.Unit width)
    {
        var style = (font.Bold ? XFontStyle.Bold : XFontStyle.Regular) | (font.Italic ? XFontStyle.Italic : XFontStyle.Regular);
        var xfont = new XFont(font.Name, font.Size.Point, style);
        using var gfx = XGraphics.CreateMeasureContext(new XSize(width.Point, width.Point), XGraphicsUnit.Point, XPageDirection.Downwards);
        var lines = 1;
        var line = "";
        foreach (var word in (s ?? "").Split(' '))
        {
            var probe = line.Length == 0 ? word : line + " " + word;
            if (gfx.MeasureString(probe, xfont).Width <= width.Point)
            {
                line = probe;
                continue;
            }

            if (line.Length > 0)
                lines++;
            line = word;
            // The part of a long word that does not fit goes on to the next lines.
            while (line.Length > 1 && gfx.MeasureString(line, xfont).Width > width.Point)
            {
                var fit = 1;
                while (fit < line.Length && gfx.MeasureString(line.Substring(0, fit + 1), xfont).Width <= width.Point)
                    fit++;
                line = line.Substring(fit);
                lines++;
            }
        }

        return lines;
    }
}
