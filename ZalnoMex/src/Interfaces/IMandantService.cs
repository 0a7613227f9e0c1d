/*
 * Contract for creating, importing and removing clients by number and fiscal year; each operation
 * reports through a Result, and both create overloads take suppressErrors, false by default.
 */
using ZalnoMex.BaseObjects;
using ZalnoMex.BaseObjects.Dtos;
using Utilities.Results;

namespace ZalnoMex.Interfaces;

/// <summary>
/// Creates, takes over and removes clients (LocalMandantService).
/// </summary>
public interface IMandantService
{
    Task<Result<Mandant>> GetBspMan();
    Task<Result> CreateAndSelectMandant(string nr, int wj, int ktr, bool suppressErrors = false);
    Task<Result> CreateAndSelectMandant(Fst fst, bool suppressErrors = false);
    Task<Result> ImportAndSelectMandant(SavedataDto s);
    Task<Result> RemoveMandant(string nr, int wj);
}
