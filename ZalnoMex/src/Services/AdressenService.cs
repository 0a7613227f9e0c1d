/*
 * Wraps an address provider with validation and soft deletion: entries are flagged Deleted instead
 * of removed, and listings split active from deleted entries. Add and update run ValidateAdresse
 * unless forced; adding also checks that the customer number is not used by another active entry.
 * Reading the active list seeds a default entry when the store has none active.
 */
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using System.Collections.Generic;
using Utilities.Extension;

namespace ZalnoMex.Services;

public class AdressenService : IAdressenService
{
    private readonly IAdressenProvider _db;
    public AdressenService(IAdressenProvider adressenProvider)
    {
        _db = adressenProvider;
    }

    public async Task<IReadOnlyList<Adresse>> GetAdressen()
    {
        IReadOnlyList<Adresse> adressen = (await _db.GetAdressen())
            .Where(x => x.Deleted == false)
            .ToList();
        // With no active entries, a default one is added with force set, which skips validation,
        // and the list is read again so the returned list includes it.
        if(adressen.Count==0)
        {
            await AddAdresse(new Adresse
            {
                KdNr = "10000",
                Anschrift = new Anschrift { Name1 = "Jedermann" },
                Name = "Jedermann"
            }, true);
            adressen= await GetAdressen();
        }
        return adressen;
    }

    public async Task<IReadOnlyList<Adresse>> GetDeletedAdressen()
    {
        // Unlike GetAdressen, an empty result here is returned as is and nothing is seeded.
        return (await _db.GetAdressen())
            .Where(x => x.Deleted == true)
            .ToList();
    }

    public async Task<Utilities.Results.Result> UpdateAdresse(Guid oldId, Adresse adr, bool force = false)
    {
        // Updates validate names only; the customer-number check is skipped here.
        if (!force)
        {
            var res = await ValidateAdresse(adr, false);
            if (!res.Success)
                return res;
        }
        await _db.UpdateAdresse(oldId, adr);
        return Utilities.Results.Result.Ok();
    }

    public async Task<Utilities.Results.Result> UpdateAdresseByKdNr(string kdNr, Adresse adr, bool force = false)
    {
        if (!force)
        {
            var res = await ValidateAdresse(adr, false);
            if (!res.Success)
                return res;
        }
        // Unlike UpdateAdresse, the provider's own result is passed through, so a failure from the
        // store reaches the caller.
        return await _db.UpdateAdresseByKdNr(kdNr, adr);
    }

    public async Task<Utilities.Results.Result> AddAdresse(Adresse adr, bool force = false)
    {
        if (!force)
        {
            var res = await ValidateAdresse(adr, true);
            if (!res.Success)
                return res;
        }
        await _db.AddAdresse(adr);
        return Utilities.Results.Result.Ok();
    }

    public Task<Adresse?> GetAdresse(Guid id)
    {
        return _db.GetAdresse(id);
    }

    public async Task DeleteAdresse(Guid id)
    {
        var adr = await GetAdresse(id);
        if (adr != null)
        {
            // Forced, so an entry with invalid names can still be flagged deleted.
            await UpdateAdresse(id, adr with { Deleted = true }, true);
        }
    }
    public async Task RecoverAdresse(Guid id)
    {
        var adr = await GetAdresse(id);
        if (adr != null)
        {
            // Not forced, so an entry whose names fail validation stays deleted.
            // An entry whose customer number is in use by an active entry also stays deleted.
            if (!(await ValidateAdresse(adr, true)).Success)
                return;
            await UpdateAdresse(id, adr with { Deleted = false }, false);
        }
    }

    public Task AddAdressen(IReadOnlyList<Adresse> adressen)
    {
        return _db.AddAdressen(adressen);
    }

    public Task<Adresse?> GetAdresseByKdNr(string kdnr)
    {
        return _db.GetAdresseByKdNr(kdnr);
    }

    public async Task<Utilities.Results.Result> ValidateAdresse(Adresse adr, bool checkExistence = true)
    {
        if (string.IsNullOrWhiteSpace(adr.Name))
        {
            return Utilities.Results.Result.Fail("Bitte geben Sie einen Listenname ein.");
        }
        if (string.IsNullOrWhiteSpace(adr.Anschrift.Name1))
        {
            return Utilities.Results.Result.Fail("Bitte geben Sie einen Nachname ein.");
        }
        // The first two characters of list name and surname must match, ignoring case; "Meier
        // GmbH" and "meyer" pass on "Me"/"me", while "Schmidt" and "Müller" fail.
        if (adr.Name.Length > 0 && adr.Anschrift.Name1.Length > 0
            && !string.Equals(adr.Name.SubstringSafe(0, 2), adr.Anschrift.Name1.SubstringSafe(0, 2), StringComparison.CurrentCultureIgnoreCase))
        {
            return Utilities.Results.Result.Fail("Name und Listenname müssen grob übereinstimmen.");
        }
        if (checkExistence)
        {
            if (! string.IsNullOrEmpty(adr.KdNr))
            {
                // Only active entries are searched, and the entry's own Id is excluded so
                // re-validating it finds no conflict with itself; this read may also seed the
                // default entry.
                if ((await GetAdressen()).FirstOrDefault(x => x.KdNr == adr.KdNr && x.Id != adr.Id) is not null)
                    return Utilities.Results.Result.Fail("Die Kundennummer " + adr.KdNr + " wird schon verwendet. Bitte benutzen Sie eine andere.");
            }
        }
        return Utilities.Results.Result.Ok();
    }
}
