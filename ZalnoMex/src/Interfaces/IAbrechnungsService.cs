/*
 * Declares operations on numbered billing periods: fixing, resetting, selecting, ending at a date,
 * deleting and starting one, with caller callbacks that remove or add bookings.
 */
using ZalnoMex.BaseObjects;
using Utilities.Results;

namespace ZalnoMex.Interfaces;

public interface IAbrechnungsService
{
    Task<Result> SetAbrFest(int abrNr, NodaTime.LocalDate? date = null);
    Task<Result> ResetAbrFestSeit(int abr);
    Task SetAbr(int abr);
    Task<Result<bool>> DeleteAbr(bool deleteBu, bool deleteWj, Func<IReadOnlyList<Bu>, Task<Result>> removeBuch);
    Task<Result> SetAbrBis(int abrNr, NodaTime.LocalDate date);
    Task<Result> NewAbr(bool abrSicherungUebernehmen, Func<IReadOnlyList<BuArgs>, bool, Task> addBuchArray);
}
