using System.Globalization;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using CsvHelper;
using CsvHelper.Configuration;
using NodaTime;
using NodaTime.Text;
using Utilities.Extension;
using Utilities.Interfaces;
using Utilities.Results;

namespace Utilities;

/// <summary>
/// Helpers shared by the parts of the program.
/// </summary>
public static partial class Help
{
    /// <summary>
    /// Account numbers scale with the digits of the chart: 5 digits (the smallest) gives 1, 6 gives
    /// 10, 7 gives 100.
    /// </summary>
    public static int GetStellenMult(int stellen) => stellen <= 5 ? 1 : (int)Math.Pow(10, stellen - 5);

    /// <summary>
    /// Cuts the text up to the first separator off s and returns it; the separator goes too. Without
    /// a separator the whole rest is returned and s becomes empty.
    /// </summary>
    public static string ExtractToken(ref string s, string separator)
    {
        s ??= "";
        var i = s.IndexOf(separator, StringComparison.Ordinal);
        string token;
        if (i < 0)
        {
            token = s;
            s = "";
        }
        else
        {
            token = s.Substring(0, i);
            s = s.Substring(i + separator.Length);
        }

        return token;
    }

    public static string ExtractToken(ref string s, char separator) => ExtractToken(ref s, separator.ToString());

    /// <summary>
    /// XML text of s (see StringExtension.ToXml).
    /// </summary>
    public static string ToXml(string s, bool international, int maxLength) => s.ToXml(international, maxLength);

    /// <summary>
    /// The data file of a client and fiscal year: &lt;dir&gt;/&lt;nr&gt;/&lt;nr&gt;&lt;two-digit year&gt;.dat.
    /// The name is what backups are named after ("up" + name + "-yyMMdd", see
    /// MandantPathService.GetBackupFile).
    /// </summary>
    public static ICustomPath GetManFilePath(this ICustomPath dir, string nr, int wj) => dir.Append(nr, $"{nr}{wj % 100}.dat");

    /// <summary>
    /// Client number and fiscal year of a data file made by GetManFilePath (the folder holds the
    /// number, the file name ends in the two-digit year).
    /// </summary>
    public static Result<(string nr, int wj)> DissassembleManFilePath(ICustomPath file)
    {
        var nr = file.Directory.Parts.LastOrDefault(x => x != "") ?? "";
        var name = file.FilenameWithouExtension;
        var jahr = name.StartsWith(nr, StringComparison.Ordinal) ? name.Substring(nr.Length) : "";
        if (nr == "" || jahr.Length is 0 or > 2 || !jahr.ContainsOnlyNumbers())
        {
            return Result.Fail($"{file.Filename} ist keine Mandantendatei.");
        }

        return Result.Ok((nr, 2000 + jahr.ToInt32()));
    }

    /// <summary>
    /// Date of a backup file named "...-yyMMdd.ext"; MinDate when the name holds none.
    /// </summary>
    public static LocalDate DissassembleBackupFileName(ICustomPath file)
    {
        var name = file.FilenameWithouExtension;
        var date = ParseDate(name.SubstringSafe(name.LastIndexOf('-') + 1, 6), "yyMMdd");
        return date.Success ? date.Value : Konstanten.MinDate;
    }

    /// <summary>
    /// Date of text in the given pattern (e.g. "yyyyMMdd").
    /// </summary>
    public static Result<LocalDate> ParseDate(string text, string pattern)
    {
        var result = LocalDatePattern.Create(pattern, CultureInfo.InvariantCulture).Parse(text ?? "");
        return result.Success ? Result.Ok(result.Value) : Result.Fail($"Ungültiges Datum: {text}");
    }

    /// <summary>
    /// Older data files hold a date only in the DateTime field, newer ones in the LocalDate field;
    /// an empty field (DateTime.MinValue, or a LocalDate not after Konstanten.MinDate) is filled
    /// from the other one.
    /// </summary>
    public static (LocalDate date, DateTime old) MigrateDateTime(LocalDate date, DateTime old)
    {
        if (date <= Konstanten.MinDate && old > DateTime.MinValue)
        {
            date = LocalDate.Max(date, old.ToLocalDateSafe());
        }
        else if (old == DateTime.MinValue && date > Konstanten.MinDate)
        {
            old = date.ToDateTimeUnspecified();
        }

        return (date, old);
    }

    /// <summary>
    /// CSV lines of the rows (separator ';', German number format, a line with the column names
    /// first), after the optional header line. With an encoding, characters it cannot hold come
    /// out as they will be written.
    /// </summary>
    public static Result<string[]> WriteCsv<T>(IEnumerable<T> rows, string header = null, Encoding encoding = null)
    {
        try
        {
            using var sw = new StringWriter();
            using (var csv = new CsvWriter(sw, new CsvConfiguration(Konstanten.CultureInfo) { Delimiter = ";" }))
            {
                csv.WriteRecords(rows);
            }

            var text = sw.ToString();
            if (encoding is not null)
            {
                text = encoding.GetString(encoding.GetBytes(text));
            }

            var lines = text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None).ToList();
            if (lines.Count > 0 && lines[lines.Count - 1] == "")
            {
                lines.RemoveAt(lines.Count - 1);
            }

            if (header is not null)
            {
                lines.Insert(0, header);
            }

            return Result.Ok(lines.ToArray());
        }
        catch (Exception ex)
        {
            return Result.Fail("Fehler beim Schreiben der CSV-Daten: " + ex.Message);
        }
    }

    /// <summary>
    /// Rows of CSV lines whose first line names the columns; columns the type does not name are
    /// ignored.
    /// </summary>
    public static Result<List<T>> ReadCsv<T>(List<string> lines, string separator)
    {
        try
        {
            var config = new CsvConfiguration(Konstanten.CultureInfo)
            {
                Delimiter = separator,
                HeaderValidated = null,
                MissingFieldFound = null
            };
            using var csv = new CsvReader(new StringReader(string.Join("\n", lines)), config);
            return Result.Ok(csv.GetRecords<T>().ToList());
        }
        catch (Exception ex)
        {
            return Result.Fail("Fehler beim Lesen der CSV-Daten: " + ex.Message);
        }
    }

    /// <summary>
    /// Sets the property (or field) the expression names on obj, also an init-only one.
    /// </summary>
    public static void SetField<TObj, T>(Expression<Func<TObj, T>> exp, TObj obj, T value)
    {
        switch (exp.GetMemberExpression()?.Member)
        {
            case PropertyInfo p:
                p.SetValue(obj, value);
                break;
            case FieldInfo f:
                f.SetValue(obj, value);
                break;
            default:
                throw new ArgumentException("Ausdruck benennt kein Feld.", nameof(exp));
        }
    }

    /// <summary>
    /// Text of an RTF letter template with its placeholders made whole again: word processors
    /// split e.g. "[Kto.Name1]" with control words and formatting groups, which are taken out
    /// between the brackets.
    /// </summary>
    public static async Task<string> GetAndFixRtfVorlage(ICustomPath vorlage)
    {
        var text = await vorlage.ReadAllTextAsync().ConfigureAwait(false);
        return Regex.Replace(text, @"\[[^\[\]]*\]", m =>
        {
            var inner = Regex.Replace(m.Value, @"\\[a-z]+-?\d* ?|[\r\n]", "");
            return inner.Count(c => c == '{') == inner.Count(c => c == '}') ? inner.Replace("{", "").Replace("}", "") : inner;
        });
    }

    /// <summary>
    /// Removes the RTF line (paragraph) holding tag, its closing \par included; text without the
    /// tag stays as it is.
    /// </summary>
    public static string DeleteLineRtf(string text, string tag)
    {
        var i = text.IndexOf(tag, StringComparison.Ordinal);
        if (i < 0)
            return text;
        var pars = Regex.Matches(text, @"\\par(?![a-z])").Cast<Match>().ToList();
        var before = pars.LastOrDefault(m => m.Index < i);
        var after = pars.FirstOrDefault(m => m.Index > i);
        var start = before is null ? i : before.Index + before.Length;
        var end = after is null ? i + tag.Length : after.Index + after.Length;
        return text.Remove(start, end - start);
    }

    /// <summary>
    /// "[Sys.Datum]" becomes today's date, "[Sys.Datum+N]" the date N days ahead.
    /// </summary>
    public static string RtfReplaceSysDat(string text)
    {
        var heute = DateTime.Today;
        text = text.Replace("[Sys.Datum]", heute.ToString("dd.MM.yyyy", Konstanten.CultureInfo));
        return Regex.Replace(text, @"\[Sys\.Datum\+(\d+)\]",
            m => heute.AddDays(m.Groups[1].Value.ToInt32()).ToString("dd.MM.yyyy", Konstanten.CultureInfo));
    }

    /// <summary>
    /// Default interest on the amount at zinssatz percent a year from datum until today (365-day
    /// year), rounded to cents; nothing for a date not yet past.
    /// </summary>
    public static decimal GetZinsen(decimal betrag, decimal zinssatz, LocalDate datum)
    {
        var tage = Period.Between(datum, LocalDate.FromDateTime(DateTime.Today), PeriodUnits.Days).Days;
        return tage <= 0 ? 0M : Math.Round(betrag * zinssatz / 100M * tage / 365M, 2);
    }
}
