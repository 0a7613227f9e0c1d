/*
 * Keeps addresses in an in-memory list of AdresseDto rows and serves the address provider
 * interface from it, turning each Adresse into a DTO on the way in and back with ToAdresse on the
 * way out. Every method finishes synchronously and returns an already completed task.
 */
using ZalnoMex.BaseObjects;
using ZalnoMex.BaseObjects.Dtos;
using ZalnoMex.Interfaces;
using Utilities.Results;
using Task = System.Threading.Tasks.Task;

namespace CalriRo.DataProvider;

public class LocalAdressenProvider : IAdressenProvider
{
    /// <summary>
    /// The caller's list itself is stored, so changes made here are visible to anyone else holding
    /// that list.
    /// </summary>
    private readonly List<AdresseDto> _adressen;

    public LocalAdressenProvider(List<AdresseDto> adressen)
    {
        _adressen = adressen;
    }

    public Task<Adresse?> GetAdresseByKdNr(string kdNr)
    {
        return Task.FromResult(_adressen.FirstOrDefault(x => x.KdNr == kdNr)?.ToAdresse());
    }

    /// <summary>
    /// Works as an upsert: the first entry whose KdNr matches is replaced by the new DTO, otherwise
    /// the DTO is appended, so the result is always Ok.
    /// </summary>
    public Task<Result> UpdateAdresseByKdNr(string kdNr, Adresse adr)
    {
        var dto = new AdresseDto(adr);

        var index = _adressen.FindIndex(x => x.KdNr == kdNr);

        if (index >= 0)
        {
            _adressen[index] = dto;
        }
        else
        {
            _adressen.Add(dto);
        }

        return Task.FromResult<Result>(Result.Ok());
    }

    /// <summary>
    /// Unlike UpdateAdresseByKdNr, an oldId with no match leaves the list unchanged instead of
    /// adding the address.
    /// </summary>
    public Task UpdateAdresse(Guid oldId, Adresse adr)
    {
        var dto = new AdresseDto(adr);

        var index = _adressen.FindIndex(x => x.Id == oldId);

        if (index >= 0)
        {
            _adressen[index] = dto;
        }

        return Task.CompletedTask;
    }

    public Task<IReadOnlyList<Adresse>> GetAdressen()
    {
        return Task.FromResult<IReadOnlyList<Adresse>>(_adressen.Select(x => x.ToAdresse()).ToList());
    }

    public Task<Adresse?> GetAdresse(Guid adrId)
    {
        return Task.FromResult(_adressen.FirstOrDefault(x => x.Id == adrId)?.ToAdresse());
    }

    public Task AddAdresse(Adresse adr)
    {
        var dto = new AdresseDto(adr);

        _adressen.Add(dto);

        return Task.CompletedTask;
    }

    /// <summary>
    /// Removes every entry with this Id, so duplicates go together; an unknown Id changes nothing.
    /// </summary>
    public Task DeleteAdresse(Guid adrId)
    {
        _adressen.RemoveAll(x => x.Id == adrId);

        return Task.CompletedTask;
    }

    public Task AddAdressen(IReadOnlyList<Adresse> adressen)
    {
        _adressen.AddRange(adressen.Select(x => new AdresseDto(x)).ToList());

        return Task.CompletedTask;
    }
}
