/*
 * Creates, reads, updates and deletes accounts (Kto) and resolves their texts and addresses. The
 * settings object Fst decides what happens: it can block writes, it supplies the chart and digit
 * count used for validation, and it chooses where addresses live, either embedded in the account
 * record or in the address service. Creation always runs through VerifyKonto and then the data
 * provider. GetOrCreateKonto ties the rest together: it looks up the number, suggests a text, asks
 * a caller-supplied callback for sub-accounts, and then calls AddKonto, which may also import an
 * address.
 */
using System.Threading.Tasks;
using System.Collections.Generic;

using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using Utilities.Enums;
using Utilities.Results;
using Serilog;

using Utilities;
using System.Linq;
using Utilities.Extension;
using MoreLinq;

namespace ZalnoMex.Services
{
    /// <summary>
    /// Holds no state beyond the three injected services, and every method that depends on client
    /// settings fetches Fst again, so settings changed through the stammdaten service apply from
    /// the next call on.
    /// </summary>
    public class KontenService : IKontenService
    {
        private readonly IStammdatenService _stammdatenService;
        private readonly IDataAccessProvider _db;
        private readonly IAdressenService _adressenService;

        public KontenService(
            IStammdatenService stammdatenService,
            IDataAccessProvider db,
            IAdressenService adressenService
            )
        {
            this._stammdatenService = stammdatenService;
            this._db = db;
            this._adressenService = adressenService;
        }


        /// <summary>
        /// Batch creation in which existing numbers are allowed and get replaced. All verification
        /// happens before anything is written, so a failing entry without ignoreErrors leaves the
        /// store untouched; with ignoreErrors, failing entries are skipped and the rest are stored.
        /// </summary>
        public async Task<Result> AddKontenArray(
            IReadOnlyList<KtoArgs> konten,
            bool overrideReserv = false,
            bool ignoreErrors = false
            )
        {
            // An empty batch returns Ok before Fst is read, so it succeeds even for a read-only
            // client.
            if (!konten.Any())
            {
                return Result.Ok();
            }

            Fst fst = await this._stammdatenService.GetFst().ConfigureAwait(false);
            // lt. fst beschreibbar?
            if (fst.ReadOnly)
            {
                return Result.Fail("Mandant ist nur zum Lesen geöffnet. Anlegen von Konten nicht möglich.");
            }

            // The limit counts every input entry, including duplicates and numbers that will only
            // be replaced: with MaxNKonten 100 and 95 stored accounts, a batch of 5 gives 95 + 5 =
            // 100 >= 100 and fails.
            if (await this._db.KontenCount().ConfigureAwait(false) + konten.Count >= Konstanten.MaxNKonten)
            {
                return Result.Fail($"Maximalzahl an Konten ({Konstanten.MaxNKonten}) ist bereits erreicht. Weitere Konten können nicht "
                    + $"eingerichtet werden. Abhilfe: Löschen Sie unbenutzte Konten.");
            }

            // Loaded once and used both for verification and for finding the records to replace;
            // accounts added earlier in this same batch are not part of it.
            IReadOnlyList<Kto> existingKonten = await this.GetKonten().ConfigureAwait(false);

            var validKonten = new List<Kto>();
            var overrideKonten = new List<Kto>();

            // DistinctBy keeps the first entry for each number, and later entries with the same
            // Nummer are dropped without an error.
            foreach (KtoArgs v in konten.DistinctBy(x => x.Nummer))
            {
                // allowExisting lets numbers that are already stored pass verification, but
                // VerifyKonto's own check of the stored count against MaxNKonten still applies.
                Result<Kto> r = VerifyKonto(fst, v, existingKonten, overrideReserv, allowExisting: true);
                // skip on ignore error, fail on error
                if (!r.Success & ignoreErrors) { continue; }
                else if (!r.Success) { return Result.Fail(r.Error); }

                Kto newKto = r.Value;
                Kto? existing = existingKonten.FirstOrDefault(x => x.Nummer == newKto.Nummer);

                // set copy with updated name
                if (existing is not null)
                {
                    // The stored record keeps its identity and other fields and only takes over
                    // a new text; an entry without text (a booking batch's) keeps the stored name.
                    validKonten.Add(existing with { Text = v.Text == "" ? existing.Text : newKto.Text });
                    // The freshly verified object goes to the delete list, while the insert list
                    // holds the stored record with only its text changed.
                    overrideKonten.Add(newKto);
                }
                // add new
                else
                {
                    validKonten.Add(newKto);
                }
            }

            if (overrideKonten.Any())
            {
                // Deleting before inserting ensures the replacement copies are never stored next
                // to the records they replace.
                await this._db.DeleteManyKonten(overrideKonten).ConfigureAwait(false);
            }

            if (validKonten.Any())
            {
                await this._db.InsertManyKonten(validKonten).ConfigureAwait(false);
            }

            return Result.Ok();
        }

        /// <summary>
        /// Single creation: unlike the batch, an already stored number fails, because allowExisting
        /// stays false.
        /// </summary>
        public async Task<Result> AddKonto(KtoArgs args, bool overrideReserv = false)
        {
            Fst fst = await this._stammdatenService.GetFst().ConfigureAwait(false);

            // lt. fst beschreibbar?
            if (fst.ReadOnly)
            {
                return Result.Fail("Mandant ist nur zum Lesen geöffnet. Anlegen von Konten nicht möglich.");
            }

            Result<Kto> r = VerifyKonto(
                fst,
                args,
                await this.GetKonten().ConfigureAwait(false),
                overrideReserv

                );
            if (!r.Success) { return Result.Fail(r.Error); }

            // The record must exist before the address import, because the import may write the
            // address back for this account.
            await this._db.InsertKonto(r.Value).ConfigureAwait(false);

            // personal accounts get their address from the address database
            if (fst.UseAdrDb && Ktr.IsPers(r.Value.Nummer, fst.Stellen))
            {
                // AdrImportKtoAdr only continues when UseAdrDb is set, so its SetKontoAdresse call
                // takes the address-service branch and stores the found address under the account
                // number, not inside the record.
                await this.AdrImportKtoAdr(r.Value).ConfigureAwait(false);
            }

            return Result.Ok();
        }

        public async Task<Kto?> GetKto(long nummer)
        {
            return await this._db.GetKontoByNummer(nummer).ConfigureAwait(false);
        }

        /// <summary>
        /// A missing id becomes a failed Result with "Konto nicht gefunden" instead of null.
        /// </summary>
        public async Task<Result<Kto>> GetKto(System.Guid id)
        {
            return (await this._db.GetKonto(id).ConfigureAwait(false))
                .ToResult(error: "Konto nicht gefunden");
        }

        public async Task<bool> GetKtoFlags(long ktoNr, KtoType types)
        {
            // Zero or negative numbers return false without reading the store or Fst.
            if (ktoNr <= 0)
            {
                return false;
            }

            Kto? tempKto = await this.GetKto(ktoNr).ConfigureAwait(false);
            Fst fst = await this._stammdatenService.GetFst().ConfigureAwait(false);

            // The fallback is used only when no account is stored: the chart template from
            // Ktr.GetNew supplies the flags, and Match returns false when GetNew yields no
            // template.
            return tempKto?.HasFlag(types)
                ?? Ktr.GetNew(fst.Ktr, fst.Stellen, fst.WjAnfang, ktoNr)
                .Match(x => x.Types.HasFlag(types), false);
        }

        /// <summary>
        /// Returns the bookings where the account is either the booking account or the counter
        /// account (compared without an explicit tax key).
        /// </summary>
        public async Task<IReadOnlyList<Bu>> GetKontoOposList(IEnumerable<Bu> buList, long konto, SaldoLookup salden)
        {
            Kto? kto = await this.GetKto(konto).ConfigureAwait(false);

            // post not needed as empty
            if (kto is not null && salden.GetSaldo(kto) == 0.00m)
            {
                // A stored account with a balance of exactly 0.00 gives an empty list; an account
                // that is not stored is filtered regardless of balance.
                return new List<Bu>();
            }

            return buList.Where(x => x.Konto == konto || x.GgKonto.WithoutExplicitStk == konto).ToList();
        }

        public async Task<bool> KontoExists(long ktoNr)
        {
            return (await this._db.ContainsKonto(ktoNr).ConfigureAwait(false));
        }

        public async Task SetKontoAdresse(Kto kto, Adresse adr)
        {
            Fst fst = await this._stammdatenService.GetFst().ConfigureAwait(false);

            // write to embedded
            if (!fst.UseAdrDb)
            {
                // Builds a new Kto from kto with Adr set and saves it under kto.Id through
                // UpdateKonto.
                var newKto = new Kto(kto) { Adr = adr };

                // do the update
                await this.UpdateKonto(kto.Id, newKto).ConfigureAwait(false);
            }
            // write to db
            else
            {
                // The account number in decimal form is the customer-number key in the address
                // service.
                await this._adressenService.UpdateAdresseByKdNr(kto.Nummer.ToString(), adr).ConfigureAwait(false);
            }
        }

        public async Task UpdateKonto(System.Guid tempKtoId, Kto nk)
        {
            await this._db.UpdateKonto(tempKtoId, nk).ConfigureAwait(false);
        }

        public async Task<long> GetKtoNr(KtoFkt welches)
        {
            Fst fst = await this._stammdatenService.GetFst().ConfigureAwait(false);

            // Resolves the account number assigned to a function from the chart and digit count in
            // the current Fst.
            return Ktr.GetKtoNr(welches, fst.Ktr, fst.Stellen);
        }

        /// <summary>
        /// With the default overrideAnyErrors = true, the usage check is skipped and the account is
        /// deleted even if bookings refer to it.
        /// </summary>
        public async Task<Result> RemoveKonto(long kontoNr, bool overrideAnyErrors = true)
        {
            if (await this.GetKto(kontoNr).ConfigureAwait(false) == null)
            {
                return Result.Fail($"Zu löschendes Konto {kontoNr} ist nicht vorhanden.");
            }
            // check userecord for kontoNr
            if (!overrideAnyErrors)
            {
                // Loads all bookings and counts each booking once if any entry in its Update list
                // names this account.
                int used = (await this._db.GetBuchungen().ConfigureAwait(false))
                    .Count(x => x.Update.Any(y => y.Nr == kontoNr));
                if (used > 0)
                {
                    return Result.Fail($"Auf zu löschendem Konto {kontoNr} sind {used} Buchungen vorhanden.");
                }
            }
            // remove
            await this._db.DeleteKontoByNummer(kontoNr).ConfigureAwait(false);
            return Result.Ok();
        }

        public async Task<bool> IsKtoSammel(long ktoNr)
        {
            // True inside either of two inclusive ranges whose bounds come from GetKtoNr; each of
            // the four bounds reads Fst again.
            return (ktoNr >= await this.GetKtoNr(KtoFkt.DVWaren).ConfigureAwait(false) && ktoNr <= await this.GetKtoNr(KtoFkt.DVSchecks).ConfigureAwait(false))
                || (ktoNr >= await this.GetKtoNr(KtoFkt.DShWaren).ConfigureAwait(false) && ktoNr <= await this.GetKtoNr(KtoFkt.DShSchecks).ConfigureAwait(false));
        }

        public async Task<string> GetKtoText(long ktoNr)
        {
            Fst fst = await this._stammdatenService.GetFst().ConfigureAwait(false);

            // Accounts that Ktr.IsSach accepts take the chart template text, or "" without a
            // template; all others take the address-name suggestion.
            if (Ktr.IsSach(ktoNr, fst.Stellen))
            {
                return Ktr.GetNew(fst.Ktr, fst.Stellen, fst.WjAnfang, ktoNr)
                    .Match(x => x.Text, "");
            }
            else
            {
                return await this.GetKtoTextVorschlag(ktoNr).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// addKontoFunc receives the suggested text, CapitalsMode as an int and the number, and the
        /// string it returns becomes the new account's text; a failed Result from it ends the call
        /// with that error.
        /// </summary>
        public async Task<Result<Kto>> GetOrCreateKonto(long kontoNr, System.Func<string, int, long, Task<Result<string>>> addKontoFunc)
        {
            Fst fst = await this._stammdatenService.GetFst().ConfigureAwait(false);
            // Lookup and creation use the number without its tax key.
            long nr = Ktr.ExtrGgk(kontoNr, fst.Stellen);

            Kto? tKto = await this.GetKto(nr).ConfigureAwait(false);

            // saldo ok/vorhanden wenn rec gefunden wird, sonst 0
            if (tKto is not null)
            {
                return Result.Ok(tKto);
            }
            else
            {
                // Any exception from the callback or the services is logged and turned into a
                // failed Result, so callers never see it thrown.
                try
                {
                    // Wenn es Unterkto ist, via Funktion Anlegen, ansonsten hinzufügen
                    if (!Ktr.IsHaupt(nr, fst.Ktr, fst.Stellen))
                    {
                        if (addKontoFunc == null)
                        {
                            return Result.Fail("Ungültige Kontoanlegung");
                        }

                        string text = await this.GetKtoText(nr).ConfigureAwait(false);
                        // Any CapitalsMode above KeineGrossKleinschriftKonvertierung upper-cases
                        // the suggestion with the current culture before the callback sees it.
                        if ((await this._stammdatenService.GetFst().ConfigureAwait(false)).CapitalsMode > CapitalMode.KeineGrossKleinschriftKonvertierung)
                        {
                            text = text.ToUpper();
                        }

                        Result<string> r = await addKontoFunc(text, (int)fst.CapitalsMode, nr).ConfigureAwait(false);
                        if (r.Success)
                        {
                            // OK - neues Konto
                            Result ar = await this.AddKonto(new KtoArgs(nr, r.Value)).ConfigureAwait(false);
                            if (ar.Success)
                            {
                                // Reads the record back after AddKonto, so the result is the Kto
                                // as stored, including any address import.
                                return Result.Ok(await this.GetKto(nr).ConfigureAwait(false));
                            }
                            else
                            {
                                return Result<Kto>.Fail(ar.Error);
                            }
                        }
                        else
                        {
                            return Result.Fail(r.Error);
                        }
                    }
                    else
                    {
                        Result ar = await this.AddKonto(new KtoArgs(nr, "")).ConfigureAwait(false);
                        if (ar.Success)
                        {
                            return Result.Ok(await this.GetKto(nr).ConfigureAwait(false));
                        }
                        else
                        {
                            return Result.Fail(ar.Error);
                        }
                    }
                }
                catch (System.Exception e)
                {
                    Log.Error(e, "");
                    System.Console.WriteLine(e);
                    // The exception message follows two line breaks in the returned error text.
                    return Result.Fail($"Ausnahme beim Anlegen des Kontos aufgetreten. \n\n{e.Message}");
                }
            }
        }

        public async Task<IReadOnlyList<Kto>> GetKonten()
        {
            return await this._db.GetKonten().ConfigureAwait(false);
        }

        public async ValueTask ClearKonten()
        {
            await this._db.ClearKonten().ConfigureAwait(false);
        }

        /// <summary>
        /// Returns null when no account is stored; otherwise UseAdrDb decides whether the address
        /// comes from the record or from the address service.
        /// </summary>
        public async Task<Adresse?> GetKontoAdresse(long ktoNr)
        {
            Kto? tempKto = await this.GetKto(ktoNr).ConfigureAwait(false);
            if (tempKto is null)
            {
                return null;
            }

            Fst fst = await this._stammdatenService.GetFst().ConfigureAwait(false);

            // from embedded
            if (!fst.UseAdrDb)
            {
                return tempKto.Adr;
            }
            // from db
            else
            {

                return await this._adressenService.GetAdresseByKdNr(tempKto.Nummer.ToString()).ConfigureAwait(false);
            }
        }

        // ---------------- local methods ------------------------------------------------------------------------------------------

        private static Result<Kto> VerifyKonto(Fst fst, KtoArgs args, IReadOnlyList<Kto> existingKonten, bool overrideReserv, bool allowExisting = false)
        {
            // validity check
            if (args.Nummer >= 100000 * fst.StellenMult || args.Nummer <= 0)
            {
                // The upper bound scales with StellenMult: with a multiplier of 10 the bound is
                // 100000 × 10 = 1000000, so numbers from 1 to 999999 pass.
                return Result.Fail("Kontonummer zu groß oder 0.");
            }

            // Ktr.GetKonto builds the Kto from the arguments and the Fst settings, and
            // overrideReserv is passed through to it.
            Result<Kto> rc = Ktr.GetKonto(fst, args, overrideReserv);
            if (!rc.Success)
            {
                return Result.Fail(rc.Error);
            }

            // eine schnelle (rudimentäre) Nummerfehlerprüfung ausserhalb von SaveDC
            var newKto = rc.Value;

            // The duplicate check is skipped for batch replacement, which passes allowExisting as
            // true.
            if (!allowExisting && existingKonten.Any(x => x.Nummer == args.Nummer))
            {
                return Result.Fail($"Zu erzeugendes Konto {args.Nummer} ist schon vorhanden.");
            }

            // Compares only the stored count; the accounts added by the current batch are counted
            // by AddKontenArray's own check.
            if (existingKonten.Count >= Konstanten.MaxNKonten)
            {
                return Result.Fail($"Maximalzahl an Konten ({Konstanten.MaxNKonten}) ist bereits erreicht. Weitere Konten können " +
                    $"nicht eingerichtet werden. Abhilfe: Löschen Sie unbenutzte Konten.");
            }

            return Result.Ok(newKto);
        }

        // set text, e.g. from adressen database
        private async Task<string> GetKtoTextVorschlag(long ktoNr)
        {
            Fst fst = await this._stammdatenService.GetFst().ConfigureAwait(false);

            // Without the address database there is nothing to suggest, and an unknown customer
            // number also gives "".
            if (!fst.UseAdrDb)
            {
                return "";
            }

            return (await this._adressenService.GetAdresseByKdNr(ktoNr.ToString()).ConfigureAwait(false))
                ?.Name ?? "";
        }

        // look for a matching address by kontoNr and assign it to the account
        private async Task AdrImportKtoAdr(Kto kto)
        {
            Fst fst = await this._stammdatenService.GetFst().ConfigureAwait(false);
            // validity check
            if (!Ktr.IsPers(kto.Nummer, fst.Stellen))
            {
                return;
            }

            if (!fst.UseAdrDb)
            {
                return;
            }

            // Scans the full address list, and the first address whose Kto equals the account
            // number wins.
            Adresse? foundAdr = (await this._adressenService.GetAdressen().ConfigureAwait(false))
                .FirstOrDefault(x => x.Kto == kto.Nummer);

            // assign it if found or leave empty
            if (foundAdr is not null)
            {
                await this.SetKontoAdresse(kto, foundAdr).ConfigureAwait(false);
            }
        }
    }
}
