/*
 * Manages bookings (Bu records). It lists, counts, inserts, updates, replaces and deletes them
 * through the data access provider, and checks them against the current master data read from the
 * stammdaten service. Deletion and replacement first run CanDeleteBuchung, which blocks bookings
 * in fixed settlements while AbrSperren is set. ReplaceBu builds the new booking through the
 * creation service, inserts it after the old one's id, then removes the old one. EditBu turns one
 * edited grid cell into new BuArgs, and MustBeSwapped and GetWdkBu derive decisions from account
 * data and previous-year data.
 */
using ZalnoMex.BaseObjects;
using ZalnoMex.BaseObjects.Dtos;
using ZalnoMex.Interfaces;
using ZalnoMex.Objects;
using ZalnoMex.ValueObjects;

using NodaTime.Text;

using Serilog;

using Utilities;
using Utilities.Enums;
using Utilities.Extension;
using Utilities.Results;

namespace ZalnoMex.Services;

public class BuchungService : IBuchungService
{
    private readonly Serilog.ILogger _logger;
    private readonly IIsKasseService _isKasseService;
    private readonly IKontenService _kontenService;
    private readonly IVorjahrService _vorjahrService;
    private readonly IBuchungCreationService _buchungCreationService;
    private readonly IStammdatenService _stammdatenService;
    private readonly IDataAccessProvider _db;

    public BuchungService(Serilog.ILogger logger, IIsKasseService isKasseService, IKontenService kontenService,
        IVorjahrService vorjahrService, IBuchungCreationService buchungCreationService,
        IStammdatenService stammdatenService, IDataAccessProvider db)
    {
        _logger = logger;
        _isKasseService = isKasseService;
        _kontenService = kontenService;
        _vorjahrService = vorjahrService;
        _buchungCreationService = buchungCreationService;
        _stammdatenService = stammdatenService;
        _db = db;
    }

    /// <summary>
    /// Runs the lock check first, so a blocked booking never reaches the database. The master data
    /// is read before deleting only to fill the error message with account, digit count, Ktr and
    /// fiscal year.
    /// </summary>
    public async Task<Result> RemoveBuch(Bu b)
    {
        var result = await CanDeleteBuchung(b);

        if (!result.Success) return Result.Fail(result.Error);

        var aktStammdaten = await _stammdatenService.GetFst();
        
        try
        {
            await _db.DeleteBuchung(b);
        }
        catch (Exception)
        {
            return Result.Fail("Beim Entfernen der Buchung aus der Buchhaltung ist ein Fehler aufgetreten. "
                               + "Die Aktualisierung der Verkehrszahlen ist rueckgaengig gemacht worden, um die Konsistenz zu wahren. "
                               + $"(konto={b.Konto}, ggKto={b.GgKonto}, stellen={aktStammdaten.Stellen}, ktr={aktStammdaten.Ktr}, wj={aktStammdaten.Wj})");
        }

        return Result.Ok();
    }

    /// <summary>
    /// Removes bookings one at a time in list order and stops at the first failure, because
    /// FirstOrDefaultAsync ends the lazy async sequence there. Earlier bookings stay deleted and
    /// later ones are not touched. An empty list yields Ok.
    /// </summary>
    public async Task<Result> RemoveBuch(IEnumerable<Bu> buList)
    {
        var result = 
            await buList.ToAsyncEnumerable()
                .SelectAwait(async x => await RemoveBuch(x))
                .FirstOrDefaultAsync(x => !x.Success);

        return result ?? Result.Ok();
    }

    public async Task<Result> CanDeleteBuchung(Bu bu)
    {
        var aktStammdaten = await _stammdatenService.GetFst();
        
        // Deletion is allowed unless settlement locking is on and the booking's settlement is at
        // or below the last fixed one. For example, with AbrFest 3 a booking in Abr 2 is blocked.
        if (!(aktStammdaten.AbrSperren && bu.Abr <= aktStammdaten.GetAbrFest()))
            return Result.Ok();
        
        if (aktStammdaten.GetLastAbrNr() <= aktStammdaten.GetAbrFest())
            return Result.Fail("Alle Abrechnungen sind bereits festgeschrieben. Hinweis: Legen Sie eine neue Abrechnung an und stornieren Sie die Buchung dort.");

        // Past this point the booking is locked, and the messages differ only in how many later
        // settlements are still open. With last 4 and fixed 3 the message reads "Nur Abr. 4"; with
        // last 5 and fixed 3 it reads "Nur Abr. 4..5".
        if (aktStammdaten.GetLastAbrNr() - aktStammdaten.GetAbrFest() == 1)
            return Result.Fail($"Abrechnung {bu.Abr} ist bereits festgeschrieben. Nur Abr. {aktStammdaten.GetLastAbrNr()} ist freigegeben.");
        
        return Result.Fail($"Abrechnung {bu.Abr} ist bereits festgeschrieben. Nur Abr. {aktStammdaten.GetAbrFest() + 1}..{aktStammdaten.GetLastAbrNr()} "
                           + "sind freigegeben.");
    }

    public Task<long> CountBuchungen(int? abr)
    {
        return _db.BuchungenCount(abr);
    }

    public async Task<IReadOnlyList<Bu>> GetBuchungen(int? abr = null)
    {
        return await _db.GetBuchungen(abr);
    }

    public async Task<IReadOnlyList<T>> GetBuchungenWithProjection<T>(System.Linq.Expressions.Expression<Func<BuDto, T>> project, int? abr = null, int? toSkip = null)
    {
        return await _db.GetBuchungenWithProjection(project, abr, toSkip);
    }

    /// <summary>
    /// Does nothing when every booking already has a positive BlazorNummer. Otherwise each booking
    /// gets a Nummer counted from 1 within its settlement and is written back with one update per
    /// booking. The counter restarts only when Abr rises, so Abr values 1,1,2 give numbers 1,2,1.
    /// </summary>
    public async Task SetBuNummer()
    {
        var count = 0;
        var lastAbr = 0;
        var buchungen = await GetBuchungen();

        if (buchungen.All(x => x.BlazorNummer > 0))
            return;
        
        foreach(var x in buchungen)
        {
            if (x.Abr > lastAbr)
            {
                count = 1;
                lastAbr = x.Abr;
            }

            await UpdateBuchung(x with { Nummer= count });
            count++;
        }
    }

    /// <summary>
    /// Returns false for a zero booking account or when Ktr.ExtrStk yields 0 for it. Otherwise a
    /// swap is needed when the counter account is a personal account for the current digit count
    /// or, failing that, a VAT-liable account with VAT key 0.
    /// </summary>
    public async Task<bool> MustBeSwapped(long ggk, long buk)
    {
        if (buk == 0) return false;

        if (Ktr.ExtrStk(buk) == 0) return false;

        var aktStammdaten = await _stammdatenService.GetFst();
        
        var result = Ktr.IsPers(ggk, aktStammdaten.Stellen);

        if (!result)
            result = await IsKtoNoUstFlagNeu(ggk, aktStammdaten.Ktr, aktStammdaten.Stellen, aktStammdaten.WjAnfang);

        return result;
    }

    /// <summary>
    /// Clamps the range: vonAbr is raised to at least 1, and bisAbr defaults to vonAbr, is capped
    /// at the last settlement and is never below vonAbr. With von 0, bis 9 and last 4 the range is
    /// 1..4; with von 6 and last 4 it is 6..6. Counting loads all bookings into memory.
    /// </summary>
    public async Task<int> CountBuInAbr(int vonAbr, int? bisAbr = null)
    {
        if (vonAbr < 1)
            vonAbr = 1;

        bisAbr ??= vonAbr;

        var lastAbr = (await _stammdatenService.GetFst()).GetLastAbrNr();

        if (bisAbr > lastAbr)
            bisAbr = lastAbr;

        if (bisAbr < vonAbr)
            bisAbr = vonAbr;
 
        return (await GetBuchungen())
                .Count(x => x.Abr >= vonAbr && x.Abr <= bisAbr);
    }

    public async Task ClearBuchungen()
    {
        await _db.ClearBuchungen();
    }

    /// <summary>
    /// Order matters here. The lock check on the old booking runs before anything is written, and
    /// the new booking is inserted directly after the old one's id so it takes its position. Only
    /// then is the old booking removed, so a failed removal leaves the new booking already
    /// inserted.
    /// </summary>
    public async Task<Result<Bu>> ReplaceBu(BuArgs replaceWith, Bu toReplace)
    {
        if (replaceWith == null || toReplace == null)
            return Result.Fail("Buchung nicht vorhanden");

        var result = await CanDeleteBuchung(toReplace);

        if (!result.Success)
            return Result.Fail(result.Error);

        var afterId = toReplace.Id;
        var buResult = await _buchungCreationService.CreateBuch(replaceWith);

        if (!buResult.Success)
            return Result.Fail(buResult.Error.Item1);

        await AddBuch(buResult.Value, afterId);

        var remove = await RemoveBuch(toReplace);

        if (!remove.Success)
            return Result.Fail(remove.Error);

        return Result.Ok(buResult.Value);
    }

    /// <summary>
    /// Logs and rethrows insert errors, so callers such as ReplaceBu get the exception rather than
    /// a failed Result.
    /// </summary>
    public async Task AddBuch(Bu bu, Guid? afterId = null)
    {
        try
        {
            await _db.InsertBuchung(bu, afterId);
        }
        catch (Exception ex)
        {
            _logger.Error(ex, "AddBuch failed");
            throw;
        }
    }

    /// <summary>
    /// Filters all bookings in memory; a booking matches when any of its Update entries has the
    /// given account number.
    /// </summary>
    public async Task<IEnumerable<Bu>> GetBuchungenMitKonto(long ktoNr)
    {
        var buAll = await _db.GetBuchungen();
        
        return buAll.Where(x => x.Update.Any(y => y.Nr == ktoNr));
    }

    public async Task<ResultWithFocus<BuArgs>> EditBu(Bu alt, string value, string columnName)
    {
        // Only the field for the edited column changes on a copy of the booking's args. Soll
        // stores the amount as entered and haben stores it negated. Unknown column names change
        // nothing.
        var args = alt.ToArgs();

        switch (columnName)
        {
            case "soll":
                args.Betrag = alt.Betrag.SetBetrag(value.ToDecimal());
                break;
            case "haben":
                args.Betrag = alt.Betrag.SetBetrag(-value.ToDecimal());
                break;
            case "ggkto":
                args.GgKonto = Gegenkonto.From(alt.Stellen, value.ToInt64());
                break;
            case "beleg":
                args.Beleg = value;
                break;
            case "datum":
                var text = value;
                // A date with a single dot, such as 15.03, is read as day and month, and the
                // current fiscal year is appended.
                if (text.Count(x => x == '.') == 1)
                {
                    var aktStammdaten = await _stammdatenService.GetFst();
                    text += $".{aktStammdaten.Wj}";
                }

                // The pattern uses the booking's current date as its template value. A failed
                // parse returns the Datum field for focus.
                if (LocalDatePattern.Create("dd.MM.yyyy", Konstanten.CultureInfo, args.Date).Parse(text)
                    .TryGetValue(Konstanten.MinDate, out var d) == false)
                {

                    return Result.Fail(("Bitte ein gültiges Datum eingeben", InputFields.Datum));
                }

                args.Date = d;
                break;
            case "konto":
                args.Konto = value.ToInt64();
                break;
            case "text":
                args.Comment = value;
                break;
        }

        // A zero foreign amount or a zero account fails with empty text and focus on Soll,
        // whichever column was edited.
        if (args.Betrag.InForeign == 0 || args.Konto == 0)
            return Result.Fail(("", InputFields.Soll));

        return Result.Ok(args);
    }

    public async Task<Bu> GetBuById(Guid id)
    {
        return await _db.GetBuchung(id);
    }

    public async Task UpdateBuchung(Bu buchung)
    {
        await _db.UpdateBuchung(buchung);
    }

    public async Task<Bu> GetLastBu(int? abr = null)
    {
        return await _db.GetLastBuchung(abr);
    }

    /// <summary>
    /// A null booking fails; otherwise the private overload checks the accounts, the settlement and
    /// the lock dates.
    /// </summary>
    public async Task<Result> CanEdit(Bu b, bool betrag = true)
    {
        return b != null 
            ? await CanEdit(b.Konto, b.GgKonto, b.Date, b.Abr, betrag)
            : Result.Fail("Buchung nicht vorhanden");
    }
    /// <summary>
    /// From settlement 2 on, this returns the WkNachDifferenz bookings of the previous settlement.
    /// Otherwise it searches the previous year's saved data for the same settlement number and
    /// returns an empty list when that data or its bookings are missing.
    /// </summary>
    public async Task<List<Bu>> GetWdkBu()
    {
        var aktStammdaten = await _stammdatenService.GetFst();
        var aktAbrNr = aktStammdaten.AktAbrNr;
        
        if (aktAbrNr > 1)
        {
            var allBuchungen = await _db.GetBuchungen();
            return allBuchungen.Where(x => x.Abr == aktAbrNr - 1 && x.HasFlag(BuTypes.WkNachDifferenz)).ToList();
        }

        var savedata = await _vorjahrService.GetVj();
        return savedata?.Buchungen?.Where(x => x.Abr == aktAbrNr && x.HasFlag(BuTypes.WkNachDifferenz)).ToList() ?? new List<Bu>();
    }
    
    public async Task<PageData<Bu>> GetPagedData(Objects.PagedBuchungDataOptions options)
    {
        return await _db.GetPagedBuchungData(options);
    }

    private async Task<Result> CanEdit(long ktoNr, Gegenkonto ggktoNr, NodaTime.LocalDate date, int abrNr, bool betrag)
    {
        var aktStammdaten = await _stammdatenService.GetFst();
        // Accounts not held by the account service are built from the chart through Ktr.GetKonto.
        // The counter account is looked up through WithoutExplicitStk.
        var kto = await _kontenService.GetKto(ktoNr) ?? Ktr.GetKonto(aktStammdaten, new KtoArgs(ktoNr)).ValueOrDefault;

        var ggkto = await _kontenService.GetKto(ggktoNr.WithoutExplicitStk) ?? Ktr.GetKonto(aktStammdaten, new KtoArgs(ggktoNr.WithoutExplicitStk)).ValueOrDefault;

        if (kto == null || ggkto == null)
            return Result.Fail("Konto oder Gegenkonto nicht vorhanden");

        var result = aktStammdaten.GetAbr(abrNr);

        if (!result.Success)
            return Result.Fail(result.Error);

        var abr = result.Value;

        // A settlement counts as fixed whenever Festseit differs from MinDate.
        if (abr.Festseit != Konstanten.MinDate)
            return Result.Fail("Abrechung ist bereits Festgeschrieben seit " + abr.Festseit.ToShortDateString() + ".");

        // Amount changes are refused for cash or bank bookings dated on or before the bank lock
        // date. With betrag false this check is skipped.
        if (betrag)
        {
            if (aktStammdaten.BankBuchungSperrenDat >= date)
            {
                if (kto.IsKasseOrBank() || ggkto.IsKasseOrBank())
                    return Result.Fail("Die Änderung des Betrags von Bankbuchungen ist gesperrt für alle Buchungen bis " + aktStammdaten.BankBuchungSperrenDat.ToShortDateString() + ".");
            }
        }

        // Each cash or bank side also has its own Festschreiben date, and bookings dated on or
        // before it are refused.
        if (kto.IsKasseOrBank())
        {
            if (kto.Festschreiben >= date)
                return Result.Fail("Das Konto ist Festgeschrieben");
        }

        if (ggkto.IsKasseOrBank() && ggkto.Festschreiben >= date)
            return Result.Fail("Das Konto ist gesperrt für alle Buchungen bis " + ggkto.Festschreiben.ToShortDateString() + ".");

        if (!_isKasseService.IsKasse())
            return Result.Ok();

        if (kto.HasFlag(KtoType.NurKasse))
            return Result.Ok();

        if (ggkto.HasFlag(KtoType.NurKasse))
            return Result.Ok();

        return Result.Ok();
    }

    /// <summary>
    /// A stored account decides directly: the result is true only for VAT key 0 together with the
    /// UstPflichtig flag. A number that is not stored must be a Sach account for the digit count.
    /// It is then built with Ktr.GetNew from the chart and the fiscal-year start and given the same
    /// test, and any failure gives false.
    /// </summary>
    private async Task<bool> IsKtoNoUstFlagNeu(long ktoNr, int ktr, byte stellen, NodaTime.LocalDate wjAnfang)
    {
        var kto = await _kontenService.GetKto(ktoNr);
        
        if (kto != null)
            return kto is { Ustk: 0 } and { } acc && acc.HasFlag(KtoType.UstPflichtig);


        if (!Ktr.IsSach(ktoNr, stellen))
            return false;

        var aktKto = Ktr.GetNew(ktr, stellen, wjAnfang, ktoNr);

        if (!aktKto.Success)
            return false;

        if (aktKto.Value.Ustk == 0)
        {
            if (aktKto.Value.Types.HasFlag(KtoType.UstPflichtig))
                return true;
        }

        return false;
    }
}
