/*
 * Reads, checks and removes entries of a keyed emulator dictionary inside a master-data record
 * from the injected service. Each call fetches the record afresh, and removal writes back a
 * changed copy.
 */
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using NodaTime;
using System;
using System.Linq;
using System.Threading.Tasks;
using Serilog;
using Flurl.Http;
using MoreLinq;

namespace ZalnoMex.Services
{
    public partial class RegistryService : IRegisteryService
    {
        public const long RegRtfNamen = 3584L;
        public const long RegRtfInhalt = 3585L;

        private readonly IStammdatenService _stammdatenService;

        public RegistryService(IStammdatenService stammdatenService)
        {
            _stammdatenService = stammdatenService;
        }

        public async Task<T> RegGet<T>(long ind) where T : class
        {
            // Checks for key 2352 rather than ind; without it, null is returned whatever T is.
            if (!await RegContains(2352L).ConfigureAwait(false))
            {
                return null!;
            }
            return await RegCheckout<T>(ind).ConfigureAwait(false);
        }
        public async Task<bool> RegContains(long ind)
        {
            var fst = await _stammdatenService.GetFst().ConfigureAwait(false);
            return fst.RegEmulator.ContainsKey(ind);
        }

        public async Task RegRemove(long ind)
        {
            var fst = await _stammdatenService.GetFst().ConfigureAwait(false);

            // Filters out ind into a new dictionary and stores a record copy; an absent key still
            // issues an update with identical contents.
            await _stammdatenService.UpdateFst(fst with {RegEmulator=fst.RegEmulator
                .Where(x => x.Key != ind)
                .ToDictionary()}).ConfigureAwait(false);
        }

    }
}
