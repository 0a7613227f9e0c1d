using NodaTime;
using Utilities;
using Utilities.Interfaces;

namespace ZalnoMex.Services;

/// <summary>
/// Today's date and the local time, read from the clock the program registers.
/// </summary>
public class DateTimeNowService : IDateTimeNowService
{
    private readonly IClock _clock;

    public DateTimeNowService(IClock clock)
    {
        _clock = clock;
    }

    public DateTime GetDateTimeNow() => _clock.GetCurrentInstant().ToDateTimeUtc().ToLocalTime();

    public LocalDate GetDateNow() => LocalDate.FromDateTime(GetDateTimeNow());

    public string GetDateNowString(string format) => GetDateTimeNow().ToString(format, Konstanten.CultureInfo);
}
