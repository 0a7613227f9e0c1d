/*
 * Declares three address contracts: saving and backing up the address data, a provider keyed by
 * Guid or customer number, and a service with the same lookups plus validation, a force flag on
 * writes, and listing and recovering deleted addresses.
 */
using ZalnoMex.BaseObjects;
using Utilities.Results;

namespace ZalnoMex.Interfaces;

public interface IAdrDataService
{
    Task<Result> Save();
    Task<Result> Backup();
}
/// <summary>
/// UpdateAdresse and AddAdresse here return no Result, unlike their counterparts in
/// IAdressenService, so the caller has nothing to check.
/// </summary>
public interface IAdressenProvider
{
    Task<Adresse> GetAdresseByKdNr(string kdNr);
    Task<Result> UpdateAdresseByKdNr(string kdNr, Adresse adr);
    Task UpdateAdresse(Guid oldId, Adresse adr);
    Task<IReadOnlyList<Adresse>> GetAdressen();
    Task<Adresse> GetAdresse(Guid adrId);
    Task AddAdresse(Adresse adr);
    Task DeleteAdresse(Guid adrId);
    Task AddAdressen(IReadOnlyList<Adresse> adressen);
}
public interface IAdressenService
{
    Task<IReadOnlyList<Adresse>> GetAdressen();
    Task<IReadOnlyList<Adresse>> GetDeletedAdressen();
    Task<Result> UpdateAdresse(Guid oldId, Adresse adr, bool force = false);
    Task<Result> UpdateAdresseByKdNr(string kdNr, Adresse adr, bool force = false);
    Task<Result> AddAdresse(Adresse adr, bool force = false);
    Task<Adresse> GetAdresse(Guid id);
    Task DeleteAdresse(Guid id);
    Task RecoverAdresse(Guid id);
    Task AddAdressen(IReadOnlyList<Adresse> adressen);
    Task<Adresse> GetAdresseByKdNr(string kdnr);
    /// <summary>
    /// checkExistence defaults to true, so callers must pass false to skip that part of validation.
    /// </summary>
    Task<Result> ValidateAdresse(Adresse adr, bool checkExistence = true);
}
