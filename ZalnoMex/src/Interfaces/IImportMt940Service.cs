/*
 * Declares importing MT940 statement lines into bookings, with an optional bank account.
 */
using ZalnoMex.BaseObjects;
using Utilities.Results;

namespace ZalnoMex.Interfaces;

public interface IImportMt940Service
{
    Task<Result> Import(List<string> ar, List<Bu> array, bool ignoreErrors, int? bankKto = null);
}
