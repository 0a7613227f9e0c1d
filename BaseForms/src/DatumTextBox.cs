using System.ComponentModel;
using NodaTime;
using Utilities;
namespace BaseForms;

/// <summary>
/// Text box for a German date: "15.03.2024", "15.3.24", "15.03." or "15.03" (current year), or the
/// digits alone "1503", "150324", "15032024". Text that is no valid date gives a null Date.
/// </summary>
public class DatumTextBox : TextBox
{
    /// <summary>
    /// How Date is written into the text: Kurz "15.03", Datum "15.03.2024".
    /// </summary>
    public enum DateType
    {
        Kurz,
        Datum
    }

    public DatumTextBox()
    {
        DateStyle = DateType.Datum;
    }

    public DatumTextBox(IContainer container) : this()
    {
        container.Add(this);
    }

    [Description("Short (day.month) or full date"), Category("Appearance")]
    public DateType DateStyle { get; set; }

    [Description("Date of the text"), Category("Data")]
    public LocalDate? Date
    {
        get => Parse(Text);
        set => Text = value?.ToString(DateStyle == DateType.Kurz ? "dd.MM" : "dd.MM.yyyy", Konstanten.CultureInfo) ?? "";
    }

    private static LocalDate? Parse(string text)
    {
        var s = (text ?? "").Trim();

        // Digits alone are ddMM, ddMMyy or ddMMyyyy.
        if (!s.Contains('.') && s.Length is 4 or 6 or 8)
        {
            s = s.Length == 4 ? $"{s.Substring(0, 2)}.{s.Substring(2)}" : $"{s.Substring(0, 2)}.{s.Substring(2, 2)}.{s.Substring(4)}";
        }

        var teile = s.Split('.');
        // A trailing dot ("15.03.") means no year.
        if (teile.Length == 3 && teile[2] == "")
        {
            teile = [teile[0], teile[1]];
        }

        if (teile.Length is < 2 or > 3
            || teile.Take(2).Any(t => t.Length is 0 or > 2)
            || (teile.Length == 3 && teile[2].Length is not (2 or 4))
            || teile.Any(t => !t.All(c => c is >= '0' and <= '9')))
        {
            return null;
        }

        var tag = int.Parse(teile[0]);
        var monat = int.Parse(teile[1]);
        // Without a year the current one is taken, a two-digit year is 20yy.
        var jahr = teile.Length == 2 ? DateTime.Now.Year : int.Parse(teile[2]);
        if (teile.Length == 3 && teile[2].Length == 2)
        {
            jahr += 2000;
        }

        try
        {
            return new LocalDate(jahr, monat, tag);
        }
        catch (ArgumentOutOfRangeException)
        {
            return null;
        }
    }
}
