/*
 * Creates, imports, selects and deletes Mandant data files on disk. GetBspMan builds a sample
 * Mandant with one Wj, an Fst with address and asset figures, and up to four accounts. It writes
 * them through ImportAndSelectMandant, then adds two bookings and saves. CreateAndSelectMandant
 * and ImportAndSelectMandant both write a proto file at the path for the Fst's SelectedNr and Wj,
 * creating its directory first. Only then do they reset and set the selection, so the selection
 * points at data already on disk. RemoveMandant deletes only the file for one Wj.
 */
using ZalnoMex;
using ZalnoMex.BaseObjects;
using ZalnoMex.BaseObjects.Dtos;
using ZalnoMex.Interfaces;
using ZalnoMex.ValueObjects;
using NodaTime;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Utilities;
using Utilities.Interfaces;
using Utilities.Results;

namespace CalriRo.Services;

public class LocalMandantService : IMandantService
{
    private readonly IMandantSelectionService _mandantSelectionService;
    private readonly IBuchungenImportService _buchungenImportService;
    private readonly IFibuDataService _fibuDataService;
    private readonly IPathService _pathService;

    public LocalMandantService(
    IMandantSelectionService mandantSelectionService,
        IBuchungenImportService buchungenImportService,
        IFibuDataService fibuDataService,
        IPathService pathService)
    {
        _mandantSelectionService = mandantSelectionService;
        _buchungenImportService = buchungenImportService;
        _fibuDataService = fibuDataService;
        _pathService = pathService;
    }

    public async Task<Result<Mandant>> GetBspMan()
    {
        // WjListe holds the single year 2019, so m.WjListe[0] is the Wj used both for the Fst and
        // for the booking dates below.
        var m = new Mandant("bsp", "Mustermann", [2019]);
        // The first argument takes the place where the other CreateAndSelectMandant overload
        // passes ktr. The asset figures agree with each other: BwBeginn 5000 minus Afa 500 gives
        // BwEnde 4500, with Ahk at 10000.
        var fst = new Fst(3, 5, m.WjListe[0], m.Nr)
        {
            MandantenAdresse = new Adresse
            {
                Name = m.Name,
                Anschrift = new Anschrift(null, null, "Max", null, "Mustermann", null, null, "Musterstr. 1", "12345", "Musterstadt"),

                WebAdressen = new InternetAdressen("max@mustermann.example", "", "", ""),

                FaNr = 5192,
                StNr = Konstanten.TestStnr,
                MaNr = m.Nr
            },

            Aveuer =
            {
                Ahk =
                {
                    BeweglWgAndere = 10000
                },

                BwBeginn =
                {
                    BeweglWgAndere = 5000
                },

                Afa =
                {
                    BeweglWgAndere = 500
                },

                BwEnde =
                {
                    BeweglWgAndere = 4500
                }
            }
        };

        var konten = new List<Kto>();
        // Each number is wrapped in a KtoArgs with an empty string. Numbers for which GetKonto
        // fails are skipped silently through OnSuccess, so konten can end up with fewer than four
        // entries.
        foreach (var ktoNr in new[] { 1200L, 8400L, 4830L, 1776L }.Select(x => new KtoArgs(x, "")))
        {
            Ktr.GetKonto(fst, ktoNr)
                .OnSuccess(x => konten.Add(x));
        }

        // Nothing goes into the first collection, and Param is left at its defaults.
        var s = new SavedataDto([], fst, konten, new Param());

        // On failure no bookings are added, but the file may already have been written, because
        // ImportAndSelectMandant saves before it selects.
        var addedMan = await ImportAndSelectMandant(s);
        if (!addedMan.Success)
        {
            return Result.Fail(addedMan.Error);
        }

        // Two bookings on account 1200, both dated 1 January of the Wj with Beleg "20": 11900.00
        // against 8400, and -500.00 against 4830.
        var buArgsList = new List<BuArgs>
        {
            new(fst.Stellen, 1200, Gegenkonto.From(fst.Stellen, 8400), BuchungsBetrag.From(11900.00M), new LocalDate(m.WjListe[0], 1, 1), 1)
            {
                Beleg = "20",
                Comment = "Erlöse"
            },

            new(fst.Stellen, 1200, Gegenkonto.From(fst.Stellen, 4830), BuchungsBetrag.From(-500.00M), new LocalDate(m.WjListe[0], 1, 1), 1)
            {
                Beleg = "20",
                Comment = "Erlöse"
            }
        };

        // On failure its error is returned and Save is skipped.
        var addBu = await _buchungenImportService.AddBuchArray(buArgsList, false);
        if (!addBu.Success)
        {
            return Result.Fail(addBu.Error);
        }

        await _fibuDataService.Save();

        return Result.Ok(m);
    }

    public Task<Result> CreateAndSelectMandant(string nr, int wj, int ktr, bool suppressErrors = false)
    {
        // The second Fst argument is fixed at 5, and the arguments are passed in a different order
        // from this method's parameters.
        return CreateAndSelectMandant(new Fst(ktr, 5, wj, nr), suppressErrors);
    }

    public async Task<Result> CreateAndSelectMandant(Fst fst, bool suppressErrors = false)
    {
        // Writes a SavedataDto with no accounts and an empty first collection, so the new Mandant
        // starts without data.
        var s = new SavedataDto([], fst, [], new Param());

        var selectedMan = _pathService.MandantenPfad.GetManFilePath(fst.SelectedNr, fst.Wj);
        // The directory is created before the save, so ProtoSaveAsync has a folder to write into.
        selectedMan.CreateDir();

        await selectedMan.ProtoSaveAsync(s);

        // The old selection is reset before the new one is set, and the result of
        // SetSelectedMandant becomes this method's result.
        await _mandantSelectionService.ResetSelectedMandant();
        return await _mandantSelectionService.SetSelectedMandant(fst.SelectedNr, fst.Wj);
    }

    public async Task<Result> ImportAndSelectMandant(SavedataDto s)
    {
        var fst = s.Fst;

        var selectedMan = _pathService.MandantenPfad.GetManFilePath(fst.SelectedNr, fst.Wj);
        selectedMan.CreateDir();

        await selectedMan.ProtoSaveAsync(s);

        await _mandantSelectionService.ResetSelectedMandant();
        return await _mandantSelectionService.SetSelectedMandant(fst.SelectedNr, fst.Wj);
    }

    public Task<Result> RemoveMandant(string nr, int wj)
    {
        // Removes only the file for this nr and wj; the Mandant's directory and its other years
        // stay. The returned task is already complete and always Ok.
        _pathService.MandantenPfad.GetManFilePath(nr, wj).Delete();
        return Task.FromResult(Result.Ok());
    }
}
