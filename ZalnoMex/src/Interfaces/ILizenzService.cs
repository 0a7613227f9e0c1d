using NodaTime;
using Utilities.Results;

namespace ZalnoMex.Interfaces;

/// <summary>
/// Licence and edition checks (demo version, registration number, years the program may serve,
/// permission to transmit tax returns).
/// </summary>
public interface ILizenzService
{
    bool IsDemoVersion();
    Task<string> GetRegNr();

    /// <summary>
    /// Year of this program version; UStVA for later years than the next one are refused.
    /// </summary>
    int Jahresversion();

    Task<(bool allowed, string message)> IsTransmissionAllowed(int wj);

    /// <summary>
    /// Fiscal years after the year of this date cannot be created with this version.
    /// </summary>
    LocalDate CalcTimeout();

    /// <summary>
    /// Registers the program with customer and registration number; only the licence server can
    /// confirm it (RegDlg).
    /// </summary>
    Task<Result> Register(string kdNr, string regNr);
}
