/*
 * Imports a batch of booking arguments into the current client. It refuses when the client is open
 * read-only, then normalizes the batch, builds a booking from each item and inserts all built
 * bookings in one call. Normalizing drops zero amounts and fills gaps with defaults that depend on
 * the chart of accounts. It also creates the referenced accounts, opens further periods as needed
 * and clamps dates to the end of their period.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZalnoMex.BaseObjects;
using ZalnoMex.ValueObjects;
using MoreLinq;
using Utilities.Enums;
using Utilities.Extension;
using Utilities.Results;

namespace ZalnoMex.Services;
public class BuchungenImportService : Interfaces.IBuchungenImportService
{
    private readonly Interfaces.IBuchungCreationService _buchungCreationService;
    private readonly Interfaces.IKontenService _kontenService;
    private readonly Interfaces.IAbrechnungsService _abrechnungsService;
    private readonly Interfaces.IStammdatenService _stammdatenService;
    private readonly Interfaces.IDataAccessProvider _db;
    public BuchungenImportService(Interfaces.IKontenService kontenService, Interfaces.IAbrechnungsService abrechnungsService,
        Interfaces.IBuchungCreationService buchungCreationService, Interfaces.IStammdatenService stammdatenService,
        Interfaces.IDataAccessProvider db)
    {
        _kontenService = kontenService;
        _abrechnungsService = abrechnungsService;
        _buchungCreationService = buchungCreationService;
        _stammdatenService = stammdatenService;
        _db = db;
    }


    /// <summary>
    /// With ignoreErros set, items that fail to build are skipped. Otherwise the first failure
    /// returns its message and nothing is inserted, because insertion only happens after the loop.
    /// </summary>
    public async Task<Result> AddBuchArray(IReadOnlyList<BuArgs> ar, bool ignoreErros=false)
    {
        if ((await _stammdatenService.GetFst()).ReadOnly)
        {
            return Result.Fail("Mandant ist nur zum Lesen geöffnet. Anlegen von Konten nicht möglich.");
        }
        // FixBuchungen edits the items in place and may return fewer of them.
        ar = await FixBuchungen(ar);
        var valid = new List<Bu>();
        foreach (var buchungArgs in ar)
        {
            var resultValue = await _buchungCreationService.CreateBuch(buchungArgs);
            if (ignoreErros && !resultValue.Success)
            {
                continue;
            }

            if (!resultValue.Success)
            {
                return Result.Fail(resultValue.Error.Item1);
            }

            valid.Add(resultValue.Value);
        }

        if (valid.Any())
        {
            await _db.InsertManyBuchungen(valid);
        }

        return Result.Ok();
    }

    private async Task<IReadOnlyList<BuArgs>> FixBuchungen(IReadOnlyList<BuArgs> buAr)
    {
        // An empty batch returns at once, before Fst is read or any account is touched.
        if (buAr.Count==0) {return buAr;}

        var fst = await _stammdatenService.GetFst();
        buAr = buAr.Where(x => x.Betrag.InForeign != decimal.Zero).ToList();
        var aktAbr = fst.AktAbrNr;
        // Ktr 3 selects the SKR3 defaults and any other value selects SKR4; both are multiplied by
        // StellenMult.
        var defaultGgk = fst.Ktr == 3 ? Utilities.Konstanten.DefaultSkr3Ggk : Utilities.Konstanten.DefaultSkr4Ggk;
        defaultGgk = defaultGgk * fst.StellenMult;
        var defaultKto = fst.Ktr == 3 ? Utilities.Konstanten.DefaultSkr3Kto : Utilities.Konstanten.DefaultSkr4Kto;
        defaultKto = defaultKto * fst.StellenMult;

        buAr.ForEach(x => EnsureValidFields(fst, x, aktAbr, defaultKto, defaultGgk));
        // Every booking account and every contra account, taken without its explicit tax key, goes
        // to AddKontenArray with an empty name before the account list is read.
        var konten = buAr.Select(x => x.Konto).Concat(buAr.Select(x => x.GgKonto.WithoutExplicitStk)).ToList();
        await _kontenService.AddKontenArray(konten.Select(x => new KtoArgs(x, "")).ToList());
        var value = await _kontenService.GetKonten();
        var konten2 = value.ToDictionary(x => x.Nummer, x => x);

        // Each item yields (missingKto, missingGgk), and the seeded OR fold records whether any
        // item needed a default. For example, (true,false) and (false,true) give (true,true), so
        // both default accounts are added.
        var existing = buAr.Select(bar => EnsureValidKonten(konten2, bar, fst, defaultGgk, defaultKto)).
            Aggregate((false,false), (state, next) => (state.Item1 || next.Item1, state.Item2 || next.Item2));
        var missingKonto = existing.Item1;
        if (existing.Item2)
        {
            await _kontenService.AddKonto(new KtoArgs(defaultGgk, ""),false);
        }
        if (missingKonto)
        {
            await _kontenService.AddKonto(new KtoArgs(defaultKto, ""), false);
        }
        // Contra accounts are passed again because EnsureValidKonten may have replaced them with
        // the default.
        await _kontenService.AddKontenArray(buAr.Select(x => new KtoArgs(x.GgKonto.WithoutExplicitStk,"")).ToList());

        var abrs = buAr.Select(x => x.Abr).Where(x => x > 0);
        // DefaultIfEmpty makes the maximum 0 when no item has a positive period, so the loop does
        // not run.
        var maxAbrInList =  abrs.DefaultIfEmpty().Max();
        // fst is read again after each new period, which stops the loop (and fills abrEnde below);
        // a refused period stops it too.
        while (maxAbrInList > fst.GetLastAbrNr() && (await _abrechnungsService.NewAbr(false, AddBuchArray)).Success)
        {
           fst = await _stammdatenService.GetFst();
        }
        
        // Maps each period number to its end date, and any item dated after its period's end is
        // moved to that end date.
        var abrEnde = fst.AbrAr.ToDictionary(abr => abr.Nr, abr => abr.Bis);
        foreach (var bu in buAr.Where(x => x.Date>abrEnde[x.Abr]))
        {
           bu.Date = abrEnde[bu.Abr];
        }
        return buAr;
    }

    /// <summary>
    /// A non-positive period becomes the current one, account 0 becomes defaultKto, and an empty
    /// contra account becomes defaultGgk with the client's digit count. The date's year is then set
    /// to the fiscal year Wj.
    /// </summary>
    private void EnsureValidFields(Fst fst, BuArgs bu, byte aktAbr, int defaultKto, int defaultGgk)
    {
        if (bu.Abr <= 0)
        {
            bu.Abr = aktAbr;
        }

        if (bu.Konto == 0)
        {
            bu.Konto = defaultKto;
        }

        if (bu.GgKonto == Gegenkonto.Empty)
        {
            bu.GgKonto = Gegenkonto.From(fst.Stellen, defaultGgk);
        }

        if (bu.Date.Year != fst.Wj)
        {
            bu.Date = bu.Date.SetYear(fst.Wj);
        }

        // A null comment stays null; otherwise it is trimmed and passed to RemoveAll with a set of
        // symbols and control characters.
        bu.Comment = bu.Comment?.Trim().RemoveAll("°^|µ²³\\{}[]@\b\t\n\r");
    }

    /// <summary>
    /// An account that is missing from the dictionary or flagged Temp is replaced by its default
    /// and flagged. The result order is (account, contra).
    /// </summary>
    private (bool, bool) EnsureValidKonten(Dictionary<long, Kto> konten, BuArgs bu, Fst fst, int defaultGgk, int defaultKto)
    {
        bool missingGgk=false, missingKto = false; 
        if (!konten.ContainsKey(bu.GgKonto.WithoutExplicitStk) || konten[bu.GgKonto.WithoutExplicitStk].HasFlag(KtoType.Temp))
        {
            bu.GgKonto = Gegenkonto.From(fst.Stellen, defaultGgk);
            missingGgk = true;
        }

        if (!konten.ContainsKey(bu.Konto) || konten[bu.Konto].HasFlag(KtoType.Temp))
        {
            bu.Konto = defaultKto;
            missingKto = true;
        }

        // An explicit tax key on the contra account is dropped when the account has its own tax
        // key (Ustk > 0) or is flagged Ust.
        if (konten.ContainsKey(bu.GgKonto.WithoutExplicitStk) && konten[bu.GgKonto.WithoutExplicitStk].Ustk>0 && bu.GgKonto.ExplicitStk>0)
        {
            bu.GgKonto = Gegenkonto.From(bu.GgKonto.Stellen, bu.GgKonto.WithoutExplicitStk);
        }

        if (bu.GgKonto.ExplicitStk > 0 && konten.ContainsKey(bu.GgKonto.WithoutExplicitStk) &&
            konten[bu.GgKonto.WithoutExplicitStk].HasFlag(KtoType.Ust))
        {
            bu.GgKonto = Gegenkonto.From(bu.GgKonto.Stellen, bu.GgKonto.WithoutExplicitStk);
        }

        return (missingKto, missingGgk);
    }
}
