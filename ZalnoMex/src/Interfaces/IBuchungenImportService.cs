/*
 * Declares adding a batch of booking arguments, optionally ignoring errors.
 */
using ZalnoMex.BaseObjects;
using Utilities.Results;

namespace ZalnoMex.Interfaces;

public interface IBuchungenImportService
{
    Task<Result> AddBuchArray(IReadOnlyList<BuArgs> ar, bool ignoreErros = false);
}
