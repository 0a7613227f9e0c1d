using NodaTime;

namespace Utilities.Extension;

public static class DateTimeExtension
{
    /// <summary>
    /// "31.12.21"
    /// </summary>
    public static string ToShortDateString(this LocalDate d) => d.ToString("dd.MM.yy", Konstanten.CultureInfo);

    /// <summary>
    /// "31.12.2021"
    /// </summary>
    public static string ToLongDateString(this LocalDate d) => d.ToString("dd.MM.yyyy", Konstanten.CultureInfo);

    /// <summary>
    /// Quarter of the year, 1 to 4.
    /// </summary>
    public static int GetQuartal(this LocalDate d) => (d.Month - 1) / 3 + 1;

    /// <summary>
    /// Midnight UTC of the date; dates before year 1 (which DateTime cannot hold) give MinValue.
    /// </summary>
    public static DateTime ToDateTimeUtc(this LocalDate d) =>
        d.Year < 1 ? DateTime.SpecifyKind(DateTime.MinValue, DateTimeKind.Utc) : DateTime.SpecifyKind(d.ToDateTimeUnspecified(), DateTimeKind.Utc);

    /// <summary>
    /// The date part, whatever the DateTimeKind.
    /// </summary>
    public static LocalDate ToLocalDateSafe(this DateTime dt) => LocalDate.FromDateTime(dt);

    /// <summary>
    /// Same day and month in another year; 29 February becomes the 28th in a common year.
    /// </summary>
    public static LocalDate SetYear(this LocalDate d, int year) => d.PlusYears(year - d.Year);
}
