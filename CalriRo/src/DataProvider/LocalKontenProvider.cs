/*
 * Holds accounts in memory, keyed by account number, behind the asynchronous account provider
 * interface. Every write after construction takes a single-slot semaphore before touching the
 * list, as do the count and the lookup by number. GetKonto, ContainsKonto and GetKonten read
 * without it. Lookups by Guid scan every entry, while lookups by number use the key.
 */
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using MoreLinq;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Utilities.Extension;

namespace CalriRo.DataProvider
{
    public class LocalKontenProvider : IKontenProvider
    {
        /// <summary>
        /// Being a SortedList, it keeps accounts ordered by Nummer, so GetKonten returns them in
        /// ascending number order.
        /// </summary>
        private readonly SortedList<long, Kto> _konten;
        /// <summary>
        /// Lets one caller in at a time; each lock is held until its using scope ends.
        /// </summary>
        private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);

        public LocalKontenProvider() => _konten = new SortedList<long, Kto>();

        public LocalKontenProvider(IEnumerable<Kto> konten)
        {
            _konten = new SortedList<long, Kto>();

            // A duplicate Nummer in the input makes SortedList.Add throw.
            konten.ForEach(x =>
            {
                _konten.Add(x.Nummer, x);
            });
        }

        public async Task InsertKonto(Kto konto)
        {
            using var _ = await _semaphore.LockAsync().ConfigureAwait(false);

            await Task.Run(() =>
            {
                _konten.Add(konto.Nummer, konto);
            }).ConfigureAwait(false);
        }

        public async Task<long> KontenCount()
        {
            using var _ = await _semaphore.LockAsync().ConfigureAwait(false);

            return await Task.FromResult(_konten.Count).ConfigureAwait(false);
        }

        public async Task<Kto> GetKontoByNummer(long ktoNr)
        {
            using var _ = await _semaphore.LockAsync().ConfigureAwait(false);

            if (_konten.ContainsKey(ktoNr))
                return await Task.FromResult(_konten[ktoNr]).ConfigureAwait(false);

            return null;
        }

        public Task<Kto> GetKonto(Guid id)
        {
            return Task.FromResult(_konten.FirstOrDefault(x => x.Value.Id == id).Value);
        }

        public async Task DeleteManyKonten(IEnumerable<Kto> konten)
        {
            // Each account is removed in its own lock acquisition, so other calls can run between
            // removals; numbers not present are ignored by Remove.
            foreach (Kto item in konten)
            {
                await DeleteKontoByNummer(item.Nummer).ConfigureAwait(false);
            }
        }

        public async Task ClearKonten()
        {
            using var _ = await _semaphore.LockAsync().ConfigureAwait(false);
            await Task.Run(() =>
            {
                _konten.Clear();
            }).ConfigureAwait(false);
        }

        public async Task DeleteKontoByNummer(long kontoNr)
        {
            using var _ = await _semaphore.LockAsync().ConfigureAwait(false);
            await Task.Run(() => _konten.Remove(kontoNr)).ConfigureAwait(false);
        }

        public async Task DeleteKonto(Guid id)
        {
            using var _ = await _semaphore.LockAsync().ConfigureAwait(false);

            // GetKonto takes no lock, so calling it while this method holds the semaphore does not
            // wait on itself.
            var k = await GetKonto(id).ConfigureAwait(false);

            if (k is not null)
                _konten.Remove(k.Nummer);
        }

        public Task<bool> ContainsKonto(long kontoNr)
        {
            return Task.FromResult(_konten.ContainsKey(kontoNr));
        }

        public async Task<IReadOnlyList<Kto>> GetKonten()
        {
            return await Task.FromResult(_konten.Values.ToList()).ConfigureAwait(false);
        }

        public async Task UpdateKonto(Guid id, Kto k)
        {
            using var _ = await _semaphore.LockAsync().ConfigureAwait(false);

            // With no match, FirstOrDefault yields a default pair with key 0, which the nr > 0
            // check filters out.
            var nr = await Task.Run(() =>
              {
                  return _konten.FirstOrDefault(x => x.Value.Id == id).Key;
              }).ConfigureAwait(false);

            // The entry keeps its key even if k has another Nummer: for example, replacing account
            // 1200 with a k numbered 1300 still stores it under 1200.
            if (nr > 0 && _konten.ContainsKey(nr))
                _konten[nr] = k;
        }

        public async Task InsertManyKonten(IEnumerable<Kto> konten)
        {
            using var _ = await _semaphore.LockAsync().ConfigureAwait(false);
            // A duplicate number in the batch throws part way, and the accounts added before it
            // stay in the list.
            await Task.Run(() =>
            {
                konten.ForEach(k =>
                {
                    _konten.Add(k.Nummer, k);
                });
            }).ConfigureAwait(false);
        }
    }
}
