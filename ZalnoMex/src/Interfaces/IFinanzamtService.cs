/*
 * Declares listing tax offices, guessing an office number from a tax number and postcode, and
 * building an ELSTER tax number.
 */
using Utilities;
using Utilities.Results;

namespace ZalnoMex.Interfaces;

public interface IFinanzamtService
{
    Task<List<FinanzamtsDaten>> GetFinanzaemter();
    Task<int> GetFinanzamtHeuristisch(int fanrAusStnr, int plz);
    Task<Result<string>> GetElsterStNr(string stnr, int fanr, string faPlz);
}
