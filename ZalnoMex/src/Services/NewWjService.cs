/*
 * Starts a new business year for the selected mandant from the saved data of the current one.
 * NewWj builds the new year's Fst from the old one and creates and selects a mandant for it. It
 * then fills that mandant in a fixed order: AddKonten copies every old account, then
 * AddEbBuchnungen posts opening balances against those copies. The later steps read and write
 * through the services, so they run on the new mandant. If any step fails or throws, the old year
 * is selected again and the half-built new mandant is removed; only full success reaches the final
 * save.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Utilities.Results;
using ZalnoMex.BaseObjects.Dtos;
using ZalnoMex.Interfaces;
using ZalnoMex.BaseObjects;
using Utilities.Extension;
using ZalnoMex.ValueObjects;
using Serilog;
using Utilities;
using Utilities.Enums;

namespace ZalnoMex.Services
{
    public class NewWjService : INewWjService
    {
        private readonly ILizenzService _lizenzService;
        private readonly IMandantSelectionService _mandantSelectionService;
        private readonly IDataAccessProvider _db;
        private readonly IFibuDataService _fibuDataService;
        private readonly IKontenService _kontenService;
        private readonly IBuchungService _buchungService;
        private readonly IBuchungCreationService _buchungCreationService;
        private readonly IMandantService _mandantService;

        public NewWjService(ILizenzService lizenzService, IMandantSelectionService mandantSelectionService, IFibuDataService fibuDataService, IKontenService kontenService, IBuchungService buchungService, IBuchungCreationService buchungCreationService, IDataAccessProvider db, IMandantService mandantService)
        {
            _lizenzService = lizenzService;
            _mandantSelectionService = mandantSelectionService;
            _fibuDataService = fibuDataService;
            _kontenService = kontenService;
            _buchungService = buchungService;
            _buchungCreationService = buchungCreationService;
            _db = db;
            _mandantService = mandantService;
        }

        /// <summary>
        /// Returns a failed Result for expected refusals (no mandant, read-only, licence year,
        /// refused account or booking). Unexpected exceptions are logged and rethrown after the
        /// same rollback.
        /// </summary>
        public async Task<Result> NewWj()
        {
            if (!await _mandantSelectionService.IsSelected()) return Result.Fail("Kein Mandant ausgewählt");
            var oldData = await _db.GetSavedata();
            Fst oldFst = oldData.Fst;
            if (oldFst.ReadOnly) return Result.Fail("Fibu nur zum Lesen geöffnet");
            int newWj = oldFst.Wj + 1;
            try
            {
                // Runs inside the try, but before CreateAndSelectMandant, so a refusal here
                // returns with nothing created.
                var result = CheckWjAnlegbar(newWj);
                if (!result.Success) return Result.Fail(result.Error);
                // The new year starts the day after the old one ends and runs one year; its first
                // period ends a year after the old first one, and it opens in that period.
                Fst newFst = oldFst with
                {
                    WjAnfang = oldFst.WjEnde.PlusDays(1),
                    WjEnde = oldFst.WjEnde.PlusDays(1).PlusYears(1).PlusDays(-1),
                    AbrAr = new[] { new Abr(1, oldFst.AbrAr[0].Bis.PlusYears(1)) },
                    AktAbrNr = 1,
                    Wj = oldFst.Wj + 1
                };
                await this._mandantService.CreateAndSelectMandant(newFst, false);
                // AddEbBuchnungen runs only after AddKonten succeeds, because it books against the
                // accounts AddKonten creates.
                result = await AddKonten(newFst, oldData);
                if (result.Success) result = await AddEbBuchnungen(newFst, oldData);
                if (!result.Success)
                {
                    // A refused account or opening balance is rolled back as an exception is.
                    await _mandantSelectionService.SetSelectedMandant(oldFst.SelectedNr, oldFst.Wj);
                    await _mandantService.RemoveMandant(oldFst.SelectedNr, newWj);
                    return Result.Fail(result.Error);
                }
            }
            catch (Exception e)
            {
                // Selecting the old year again comes before removing the new mandant, so the
                // mandant being removed is no longer the selected one.
                await _mandantSelectionService.SetSelectedMandant(oldFst.SelectedNr, oldFst.Wj);
                await _mandantService.RemoveMandant(oldFst.SelectedNr, newWj);
                Log.Error(e, "Neues Wj konnte nicht erstellt werden");
                throw;
            }
            // Saving happens only on the success path; every failure returns or rethrows before
            // this line.
            await _fibuDataService.Save();
            return Result.Ok();
        }

        private async Task<Result> AddEbBuchnungen(Fst newFst, SavedataDto oldData)
        {
            // Item1 of the EB pair is the balancing account that takes the other side of every
            // opening booking.
            int sachEb = Ktr.GetEb(newFst.Stellen).Item1;
            // The account range depends on Ktr and is scaled by StellenMult. For example, with Ktr
            // 3 and StellenMult 10 the range is 10000 to 12999; with any other Ktr it is 16000 to
            // 18999. The bounds are inclusive, hence the decrement of k1.
            int k0 = newFst.Ktr == 3 ? 1000 : 1600;
            int k1 = newFst.Ktr == 3 ? 1300 : 1900;
            k0 *= newFst.StellenMult;
            k1 *= newFst.StellenMult;
            k1--;

            // The balancing account is created with empty text if the new year lacks it, so the
            // bookings below have a target.
            if(( await _kontenService.GetKto(sachEb)) ==null)
            {
                await _kontenService.AddKonto(new KtoArgs(sachEb, ""), false);
            }

            var alleKonten= oldData.Konten;
            var alleBuchungen= oldData.Buchungen;
            // Balances come from the old year's accounts and bookings, not from the new mandant.
            SaldoLookup salden = new SaldoLookup(alleKonten, alleBuchungen);
            // Each old account in range is looked up in the new year by number; accounts missing
            // there come back null and get no booking.
            await foreach (var tempKto in alleKonten.ToAsyncEnumerable().Where(tempKto => tempKto.Nummer >= k0 && tempKto.Nummer <= k1).SelectAwait(async tempKto => await _kontenService.GetKto(tempKto.Nummer)))
            {
                if (tempKto != null)
                {
                    // The old balance is negated and booked on the new year's first day, with the
                    // balancing account against the account.
                    var result = Bu.TryGetBu(new BuArgs(
                          newFst.Stellen,
                          sachEb,
                          Gegenkonto.From(newFst.Stellen, tempKto.Nummer),
                          BuchungsBetrag.From(salden.GetSaldo(tempKto)).Negate(true),
                          newFst.WjAnfang,
                          1)
                    { Comment = "EB" });
                    // The first refused booking stops the loop. Bookings already added stay, and
                    // NewWj's rollback then removes the whole mandant.
                    if (!result.Success) return Result.Fail(result.Error.Item1);
                    var creation = await _buchungCreationService.CreateBuch(result.Value!.ToArgs());
                    if (!creation.Success) return Result.Fail(creation.Error.Item1);
                    await _buchungService.AddBuch(creation.Value!);

                }
            }
            return Result.Ok();
        }

        private async Task<Result> AddKonten(Fst newFst, SavedataDto oldData)
        {
            // Each account is first added bare with empty text. Only if that add succeeds are its
            // old settings copied; an account whose add fails is skipped without error.
            foreach (var tempKto in oldData.Konten)
            {
                if ((await this._kontenService.AddKonto(new KtoArgs(tempKto.Nummer, ""), false)).Success)
                {
                    string konotTextKurz = tempKto.Text;
                    konotTextKurz = Kto.KontoTextKuerzen(konotTextKurz);
                    // Each step of the chain runs only if the previous one succeeded, and the
                    // first failure becomes the method's failure. The tax setting also receives
                    // the number of bookings that use the account.
                    var result = await new Kto(tempKto)
                        .Bind(x => x.SetKontoWhereNew(tempKto.Bil, Ktr.TrimGuvNew(tempKto.Guv), tempKto.Bwa, tempKto.Euer4, newFst.Bilanz5, newFst.Stellen,
                            newFst.Ktr))
                        .Bind(x => x.SetKontoText(konotTextKurz))
                        .BindAsync(async x => x.SetKontoStk(tempKto.Ustk, newFst.Stellen, newFst.Ktr,
                            (await _buchungService.GetBuchungenMitKonto(x.Nummer)).Count()))
                        .Bind(x => x.SetKtoDichtFlag(tempKto.HasFlag(KtoType.Dicht)))
                        .Bind(x => x.SetKtoAnlageFlag(tempKto.HasFlag(KtoType.Anlage), newFst.Bilanz5))
                        .Bind(x => x.SetKtoZsummeFlag(tempKto.HasFlag(KtoType.Zsumme)))
                        .Bind(x => x.SetKtoKeinraffFlag(tempKto.HasFlag(KtoType.Keinraff)))
                        .Bind(x => new Kto(x) { Kst = tempKto.Kst });
                    // replaces the account just added to the new year (tempKto is the old year's)
                    if(result!.Success) await this._kontenService.UpdateKonto((await _kontenService.GetKto(tempKto.Nummer))!.Id, result.Value!);
                    else return Result.Fail(result.Error!);
                    // Addresses are copied per account only when the old year does not use the
                    // address database.
                    if (!oldData.Fst.UseAdrDb)
                    {
                        // This finds the first old account with the same number, which is tempKto
                        // itself unless numbers repeat.
                        var adr = oldData.Konten.FirstOrDefault(x => x.Nummer == tempKto.Nummer)?.Adr;
                        if (adr != null) await _kontenService.SetKontoAdresse(await _kontenService.GetKto(tempKto.Nummer), adr);
                    }
                }
            }

            return Result.Ok();
        }
        /// <summary>
        /// Refuses a year later than the licence timeout year. For example, a timeout in 2025
        /// allows year 2025 but refuses 2026.
        /// </summary>
        private Result CheckWjAnlegbar(int wj)
        {
            if(_lizenzService.CalcTimeout().Year < wj)
            {
                return Result.Fail($"WJ {wj} mit dieser Programmversion noch nicht anlegbar, da evtl. gesetzliche Anpassungen des Programms " +
                                   $"erforderlich sind, die zum Zeitpunkt der Erstellung dieser Programmversion noch nicht absehbar waren. Bitte " +
                                   $"aktuelle Version installieren.");
            }

            return Result.Ok();
        }
    }
}
