/*
 * Manages cost centres (Kst), which live as a list inside the Fst settings object, and links them
 * to accounts. Each change reads Fst, builds a new list, and writes the whole object back through
 * UpdateFst using a with-copy. KstAdd keeps the list ordered by inserting a new centre before the
 * first higher number. SetKtoKst creates a missing centre first and removes it again if the
 * following account update throws.
 */
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using ZalnoMex.Objects;
using Utilities;
using Utilities.Results;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZalnoMex.Services
{
    public class KostenstellenService : IKostenstellenService
    {
        private readonly IStammdatenService _stammdatenService;
        private readonly IKontenService _kontenService;
        private readonly IDataAccessProvider _db;

        public KostenstellenService(
            IStammdatenService stammdatenService,
            IKontenService kontenService,
            IDataAccessProvider db
            )
        {
            this._stammdatenService = stammdatenService;
            this._kontenService = kontenService;
            this._db = db;
        }

        public async Task<Kst?> GetKst(int kstNr)
        {
            Fst fst = await this._stammdatenService.GetFst().ConfigureAwait(false);

            // Returns the first entry with that number, or null if there is none.
            return fst.Kst.FirstOrDefault(x => x.Nummer == kstNr);
        }

        // index from 0
        public async Task<Kst?> GetKstAt(int idx)
        {
            Fst fst = await this._stammdatenService.GetFst().ConfigureAwait(false);

            // An index past the end yields null instead of an exception: with 3 entries, idx 3
            // returns null.
            return idx >= fst.Kst.Count ? null : fst.Kst[idx];
        }

        // add kst sorted in fst
        public async Task<Result> KstAdd(Kst kst)
        {
            Fst fst = await this._stammdatenService.GetFst().ConfigureAwait(false);

            // Works on a list built from fst.Kst and changes Fst only through the final UpdateFst.
            var kstAr = fst.Kst.ToList();

            // check for errors
            Result r = Result.Combine(
                Result.FailIf(kst.Nummer == 1, "Kostenstelle 1 kann nicht angelegt werden."),
                Result.FailIf(kst.Nummer < 0, "Kostenstelle mit negativem Vorzeichen kann nicht angelegt werden."),
                Result.FailIf(kst.Nummer >= 100000, "Nur maximal 5-stellige Kostenstellen zulässig."),
                Result.FailIf(await this.GetKst(kst.Nummer).ConfigureAwait(false) != null, $"Kostenstelle mit der Nummer {kst.Nummer} existiert bereits. Es kann keine zweite mit dieser Nummer geben.")
                );
            if (!r.Success)
            {
                return r;
            }

            kstAr.Add(kst);

            // Sortieren.
            var tKst = new List<Kst>();
            for (int i = 0; i < kstAr.Count; ++i)
            {
                tKst.Add(kstAr[i]);
            }

            kstAr = new List<Kst>();

            // The new entry is the last element. It is put once before the first existing entry
            // whose number is higher, and appended only when it was not put in. The lengths are
            // compared below to detect any other outcome.
            for (int i = 0; i < tKst.Count - 1; ++i)
            {
                // Example with existing entries [2, 5, 9] and new entry 7: at i = 2, 7 < 9, so 7
                // goes in before 9, giving [2, 5, 7, 9]. With new entry 12 nothing is inserted,
                // the loop yields [2, 5, 9], and the length check below appends 12. The result is
                // sorted only if the existing list was.
                if (kstAr.Count == i && tKst[tKst.Count - 1].Nummer < tKst[i].Nummer)
                {
                    kstAr.Add(tKst[tKst.Count - 1]);
                }
                kstAr.Add(tKst[i]);
            }

            if (tKst.Count != kstAr.Count)
            {
                kstAr.Add(tKst[tKst.Count - 1]);
            }

            if (tKst.Count != kstAr.Count)
            {
                return Result.Fail("Fehler bei Sortierung der Kst.");
            }

            // The whole Fst is written back with only its Kst list replaced.
            await this._stammdatenService.UpdateFst(fst with { Kst = kstAr }).ConfigureAwait(false);
            return Result.Ok();
        }

        public async Task<List<Kto>> StoreKstKonten(int kst, bool ignoreKstv, bool isVerteilung = false)
        {
            return await Task.FromResult(new List<Kto>()).ConfigureAwait(false);
        }

        // set/update kst text
        public async Task SetKstText(int kstNr, string kontoText)
        {
            Fst fst = await this._stammdatenService.GetFst().ConfigureAwait(false);
            var kstAr = fst.Kst.ToList();

            Kst? oldKst = kstAr.FirstOrDefault(x => x.Nummer == kstNr);

            // Existenz wurde schon vorher geprüft, es wird eine Kst mit Nummer erwartet

            kstAr.RemoveAll(x => x.Nummer == kstNr);

            // Carries over Kstv from the old entry, or a new empty one if none existed. The new
            // entry is appended at the end of the list rather than put back at its former
            // position.
            var newK = new Kst(kstNr, kontoText, oldKst?.Kstv ?? new());
            kstAr.Add(newK);

            await this._stammdatenService.UpdateFst(fst with { Kst = kstAr }).ConfigureAwait(false);
        }

        // set kostn for konto
        public async Task<Result> SetKtoKst(Kto k, int kstNr)
        {
            // find kst
            Kst? Kst = await this.GetKst(kstNr).ConfigureAwait(false);

            // Marks whether this call created the centre, so that only a centre created here is
            // removed again on failure.
            bool angelegt = false;
            // insert if new
            if (Kst is null)
            {
                try
                {
                    Kst = new Kst(kstNr, "");
                    // A cost centre refused by KstAdd ends the assignment with its result.
                    Result rAdd = await this.KstAdd(Kst).ConfigureAwait(false);
                    if (!rAdd.Success)
                    {
                        return rAdd;
                    }

                    angelegt = true;
                }
                catch (System.Exception e)
                {
                    return Result.Fail($"Zuordnung von Konto {k.Nummer} an Kostenstelle {kstNr} fehlgeschlagen, weil KSt nicht angelegt werden konnte.\n\n{e.Message}");
                }
            }

            // insert kst in konto
            try
            {
                // Accounts accept only 0 to 9999, a narrower range than the up to 99999 that
                // KstAdd allows.
                if (kstNr >= 10000 || kstNr < 0)
                {
                    return Result.Fail($"Ungültige Kostenstelle {kstNr} angegeben. Nur positive max. vierstellige KSt möglich.");
                }

                await this._kontenService.UpdateKonto(k.Id, new Kto(k) { Kst = kstNr }).ConfigureAwait(false);

                return Result.Ok();
            }
            catch (System.Exception ex)
            {
                if (angelegt)
                {
                    // Removes the centre created above; the Result of KstRemove is ignored and the
                    // original exception message is returned.
                    await this.KstRemove(kstNr).ConfigureAwait(false);
                }
                return Result.Fail(ex.Message);
            }
        }

        /// <summary>
        /// remove kst from Fst only, fails while bookings still use it
        /// </summary>
        /// <param name="kstNr"></param>
        /// <returns></returns>
        public async Task<Result> KstRemove(int kstNr)
        {
            // Removal only changes Fst: it is refused for centre 0 or while any booking still uses
            // the centre, and a number that is not in the list still gives Ok, because the filter
            // leaves the list unchanged.
            if (kstNr == 0)
            {
                return Result.Fail("Kostenstelle 0 (Gemeinkosten) nicht löschbar.");
            }

            if ((await this._db.GetBuchungen().ConfigureAwait(false)).Any(x => x.Kst == kstNr))
            {
                return Result.Fail($"Es gibt noch Buchungen mit Kostenstelle {kstNr}.");
            }

            Fst fst = await this._stammdatenService.GetFst().ConfigureAwait(false);
            await this._stammdatenService.UpdateFst(
                fst with { Kst = fst.Kst.Where(x => x.Nummer != kstNr).ToList() }
                ).ConfigureAwait(false);

            return Result.Ok();
        }
    }
}
