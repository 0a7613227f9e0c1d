using NodaTime;
using Utilities.Results;

namespace ZalnoMex.Interfaces;

/// <summary>
/// Exchange rates of the booking currency (WechselkursService).
/// </summary>
public interface IWechselkursService
{
    Task<Result<decimal>> GetWechselkurs(LocalDate dt, string to = "");
}
