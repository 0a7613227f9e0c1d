using NodaTime;

namespace Utilities.Interfaces;

/// <summary>
/// Today's date and the current time, for file names and due dates.
/// </summary>
public interface IDateTimeNowService
{
    LocalDate GetDateNow();
    DateTime GetDateTimeNow();
    string GetDateNowString(string format);
}
