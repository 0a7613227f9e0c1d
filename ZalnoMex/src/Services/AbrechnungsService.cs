/*
 * Manages the accounting periods (Abr records) of the fiscal year that are held in the Fst record.
 * It fixes and unfixes periods, chooses the current one, sets end dates, and appends or deletes
 * the last period. Each public method reads Fst through the data provider and checks its rules
 * against the period list. It then writes back a copy changed with a with-expression, so storage
 * stays unchanged until UpdateFst runs. Rule violations return as failed Result values with German
 * messages instead of exceptions. DeleteAbr keeps the deleted period's bookings in SavedAbrBu, and
 * NewAbr can add them back when that period number is created again.
 */
using ZalnoMex.Interfaces;
using Utilities.Extension;
using Utilities.Interfaces;
using ZalnoMex.BaseObjects;
using NodaTime;
using Utilities;
using Utilities.Results;
using static MoreLinq.Extensions.ToDictionaryExtension;

namespace ZalnoMex.Services;
public class AbrechnungsService : IAbrechnungsService
{
    /// <summary>
    /// Supplies today's date when SetAbrFest is called without an explicit date.
    /// </summary>
    private readonly IDateTimeNowService _dateTimeNowService;
    private readonly IDataAccessProvider _db;

    public AbrechnungsService(IDateTimeNowService dateTimeNowService, IDataAccessProvider db)
    {
        _dateTimeNowService = dateTimeNowService;
        _db = db;
    }

    /// <summary>
    /// Setzt das Festschreibedatum für die angegebene Abrechnung.
    /// </summary>
    public async Task<Result> SetAbrFest(int abrNr, LocalDate? date = null)
    {
        // The checks run in order, and the first one that fails decides the message. Nothing is
        // written until all of them pass.
        if (abrNr <= 0)
        {
            return Result.Fail("Abrechnung 0 existiert nicht.");
        }

        var fst = await _db.GetFst();

        if (abrNr > fst.GetLastAbrNr())
        {
            return Result.Fail($"Es gibt nur {fst.GetLastAbrNr()} Abrechnungen. Festschreiben der Abrechnung {abrNr} nicht möglich.");
        }

        // The last period can never be fixed here, so at least one period always stays open.
        if (abrNr == fst.GetLastAbrNr())
        {
            return Result.Fail("Die letzte Abrechnung kann nicht festgeschrieben werden. Bitte erstellen Sie zuerst eine neue Abrechnung.");
        }

        // Refuses a number below the current fixing level when any later period already has a date
        // other than MinDate. ResetAbrFestSeit writes MinDate to mean "not fixed".
        if (abrNr < fst.GetAbrFest() && fst.AbrAr.Any(x => x.Nr > abrNr && x.Festseit != Konstanten.MinDate))
        {
            return Result.Fail(
                "Freizugebende Abrechnung hat bereits ein Festschreibedatum. Freigabe nicht möglich.");
        }

        var date1 = date ?? _dateTimeNowService.GetDateNow();

        if (date1 < fst.WjAnfang)
        {
            return Result.Fail("Festschreibedatum vor Anfang des WJ nicht zulässig.");
        }

        // A fixing date may not lie before the previous period's fixing date. Period 1 has no
        // predecessor and skips this check.
        if (abrNr > 1)
        {
            var abr = fst.GetAbr(abrNr - 1);
            if (!abr.Success)
            {
                return Result.Fail(abr.Error);
            }
            if (date1 < abr.Value.Festseit)
            {
                return Result.Fail($"Festschreibedatum für Abrechnung {abrNr} vor Festschreibedatum der Vorabrechnung nicht zulässig.");
            }
        }

        byte nr;

        // Gives the same date to every period after the one GetAbrFest reports, up to abrNr. For
        // example, GetAbrFest 2 and abrNr 4 writes periods 3 and 4. When abrNr is not above
        // GetAbrFest, the loop does nothing and the call still succeeds.
        for (nr = (byte)(fst.GetAbrFest() + 1); nr <= abrNr; nr++)
        {
            await SetAbrFestSeit(nr, date1);
        }

        return Result.Ok();
    }

    /// <summary>
    /// Entfernt das Festschreibedatum der Buchungsunterlagen der angegebenen und aller nachfolgenden Abrechnung.
    /// Erlaubt neue Eingabe von Buchungen.
    /// </summary>
    public async Task<Result> ResetAbrFestSeit(int abr)
    {
        if (abr <= 0)
        {
            return Result.Fail($"Abrechnung {abr} existiert nicht.");
        }

        var fst = await _db.GetFst();

        if (abr > fst.GetLastAbrNr())
        {
            return Result.Fail($"Es gibt nur {fst.GetLastAbrNr()} Abrechnungen. Setzen des Festschreibedatums für Abrechnung {abr} " +
                $"nicht möglich.");
        }

        // Only the given period is cleared. Numbers below GetAbrFest are refused, because later
        // periods would otherwise stay fixed behind an unfixed one.
        if (abr < fst.GetAbrFest())
        {
            return Result.Fail($"Festschreibedatum löschen nur möglich, wenn alle folgenden Abrechnungen " +
                $"noch kein Festschreibedatum haben.");
        }

        await SetAbrFestSeit(abr, Konstanten.MinDate);
        return Result.Ok();
    }

    /// <summary>
    /// Aktuelle Abrechnung setzen
    /// </summary>
    public async Task SetAbr(int abr)
    {
        var fst = await _db.GetFst();

        // Numbers outside the range 1 to the last period number are ignored without an error.
        if (abr > 0 && abr <= fst.GetLastAbrNr())
        {
            await _db.UpdateFst(fst with { AktAbrNr = (byte)abr });
        }
    }

    public async Task<Result<bool>> DeleteAbr(bool deleteBu, bool deleteWj, Func<IReadOnlyList<Bu>, Task<Result>> removeBuch)
    {
        var fst = await _db.GetFst();

        // With deleteWj set, even the only period may be deleted. The caller learns of this from a
        // true result.
        if (fst.GetLastAbrNr() <= 1 && !deleteWj)
        {
            return Result.Fail("Die einzige Abrechnung darf nicht gelöscht werden.");
        }

        var aktAbr = fst.AktAbrNr;

        var buchIntern = await _db.GetBuchungen(aktAbr);

        if (buchIntern.Count > 0 && !deleteBu)
        {
            return Result.Fail("Die zu löschende Abrechnung enthält noch Buchungen.");
        }

        // Replaces any earlier saved entry for this period with its current bookings, so NewAbr
        // can restore them later. This copy reaches storage only if the checks below pass.
        fst = fst with
        {
            SavedAbrBu = fst.SavedAbrBu
                              .Where(x => x.Key != aktAbr)
                              .Append(new(fst.AktAbrNr, buchIntern))
                              .ToDictionary()
        };

        if (fst.WdkBu)
        {
            return Result.Fail("Im Wiederkehrende-Buchungen-Modus ist die aktuelle Abr. nicht löschbar.");
        }

        if (aktAbr != fst.GetLastAbrNr())
        {
            return Result.Fail("Wenn Sie die letzte Abrechnung löschen moechten, muss diese die aktuelle Abrechnung sein.");
        }

        // lösche Buchungen
        await removeBuch(buchIntern);

        // Deleting period 1 leaves AktAbrNr at 0.
        fst = fst with { AktAbrNr = (byte)(fst.AktAbrNr - 1) };
        fst = fst with { AbrAr = fst.AbrAr.Where(x => x.Nr != aktAbr).ToList() };

        await _db.UpdateFst(fst);

        // True only when deleteWj was set and period 1 was removed.
        return Result.Ok(deleteWj && aktAbr == 1);
    }

    /// <summary>
    /// Setzt das Abrechnungsenddatum für die angegebene Abrechnung.
    /// </summary>
    public async Task<Result> SetAbrBis(int abrNr, LocalDate date)
    {
        var fst = await _db.GetFst();

        // Date of the latest booking in the period. It is MinDate when the period has no bookings,
        // so an empty period accepts any date.
        var letztesBu = (await _db.GetBuchungen(abrNr)).MaxBy(static x => x.Date)?.Date ?? Konstanten.MinDate;

        if (date < letztesBu)
        {
            return Result.Fail($"Das Ende der Abrechnungsperiode {abrNr} darf nicht vor dem Datum der letzten Buchung " +
                $"({letztesBu.ToShortDateString()}) liegen.");
        }

        // Period 1 is bounded below by WjAnfang and later periods by the previous period's end.
        // The last period is bounded above by WjEnde and the others by the next period's end. For
        // example, period 2 between ends of 31 Mar and 30 Jun accepts any date in that range.
        var prevResult = abrNr == 1
            ? Result.Ok(fst.WjAnfang)
            : fst.GetAbrBis(abrNr - 1);

        if (!prevResult.Success)
        {
            return Result.Fail(prevResult.Error);
        }

        var prevDate = prevResult.Value;

        var nextResult = abrNr >= fst.GetLastAbrNr()
            ? Result.Ok(fst.WjEnde)
            : fst.GetAbrBis(abrNr + 1);

        if (!nextResult.Success)
        {
            return Result.Fail(nextResult.Error);
        }

        var nextDate = nextResult.Value;

        if (date < prevDate || date > nextDate)
        {
            var prevDt = prevDate.ToShortDateString();
            var nextDt = nextDate.ToShortDateString();
            return Result.Fail($"Das Ende der Abrechnungsperiode {abrNr} muss innerhalb des Zeitraums vom {prevDt} bis {nextDt} liegen.");
        }

        // Fails when no period has this number, even if the date checks passed.
        if (fst.AbrAr.All(x => x.Nr != abrNr))
        {
            return Result.Fail($"Abrechnung {abrNr} existiert nicht");
        }

        // Builds a new list in which only the record with the matching number gets the new Bis.
        fst = fst with
        {
            AbrAr = fst.AbrAr
            .Select(x =>
            {
                if (x.Nr == abrNr)
                {
                    x = x with { Bis = date };
                }
                return x;
            })
            .ToList()
        };
        await _db.UpdateFst(fst);
        return Result.Ok();
    }

    /// <summary>
    /// Setzt eine neue Abschlussperiode im Wirtschaftsjahr.MUSS asynchron sein, da nocheinmal GetFst() aufgerufen wird!
    /// </summary>
    public async Task<Result> NewAbr(bool abrSicherungUebernehmen, Func<IReadOnlyList<BuArgs>, bool, Task> addBuchArray)
    {
        var fst = await _db.GetFst();
        var param = await _db.GetParam();

        try
        {
            // KtoDruck selects the periods that param covers. 0 means only the current period. 1
            // means from the first period in the current period's quarter up to the current one. 2
            // means from period 1 up to the current one. Other values leave param unchanged.
            switch (fst.KtoDruck)
            {
                case 0:
                    param.AbrVon = fst.AktAbrNr;
                    param.AbrBis = param.AbrVon;
                    break;
                case 1:
                    var erg = await GetFirstAbrInQuartal(fst.AktAbrNr);
                    if (!erg.Success)
                    {
                        return Result.Fail(erg.Error);
                    }
                    param.AbrVon = erg.Value;
                    param.AbrBis = fst.AktAbrNr;
                    break;
                case 2:
                    param.AbrVon = 1;
                    param.AbrBis = fst.AktAbrNr;
                    break;
            }
        }
        catch (Exception ex)
        {
            // Exceptions from the switch, including those from GetFirstAbrInQuartal, become a
            // failed Result.
            return Result.Fail("Beim Abschluß der Abrechnung ist ein Fehler aufgetreten.\n\n" + ex.Message);
        }

        // param is saved before the checks below, so it is stored even when no period gets
        // created.
        await _db.SetParam(param);

        if (fst.GetLastAbrNr() >= Fst.MaxNAbr)
        {
            return Result.Fail($"Bereits {Fst.MaxNAbr} Abrechnungen (Maximum) angelegt.");
        }

        if (fst.WdkBu)
        {
            return Result.Fail("Im Wiederkehrende-Buchungen-Modus keine Abr. anlegbar.");
        }
        if (fst.AktAbrNr != fst.GetLastAbrNr())
        {
            return Result.Fail($"Um eine neue Abrechnung anzulegen, müssen Sie sich in der letzten Abrechnung ({fst.GetLastAbrNr()}) " +
                $"befinden.");
        }

        // The new number is one past the current period, which the check above has made the last
        // one.
        var nr = (byte)(fst.AktAbrNr + 1);

        fst = fst with { AktAbrNr = nr };

        var newDtResult = GetNewAbrBis(fst, nr);
        if (!newDtResult.Success)
        {
            return Result.Fail(newDtResult.Error);
        }

        var abr = new Abr(nr)
        {
            Bis = newDtResult.Value
        };

        await _db.UpdateFst(fst with { AbrAr = fst.AbrAr.Append(abr).ToList() });

        // Re-reads Fst after the write to look up bookings saved for the new number.
        fst = await _db.GetFst();

        // Bookings that DeleteAbr saved for this number are added back only when the caller asks
        // for it.
        if (abrSicherungUebernehmen && fst.SavedAbrBu.ContainsKey(nr))
        {
            var saved = fst.SavedAbrBu[nr];

            await addBuchArray(saved.Select(x => x.ToArgs()).ToList(), false);
        }
        return Result.Ok();
    }

    /// <summary>
    /// Proposes an end date for the new period nr, based on the previous period's end.
    /// </summary>
    private Result<LocalDate> GetNewAbrBis(Fst fst, byte nr)
    {
        if (nr <= 1)
        {
            // The first period ends on the last day of WjAnfang's month, for example 15 Jan gives
            // 31 Jan.
            return Result.Ok<LocalDate>(new LocalDate(fst.WjAnfang.Year, fst.WjAnfang.Month, DateTime.DaysInMonth(fst.WjAnfang.Year, fst.WjAnfang.Month)));
        }

        var qtResutl = fst.GetAbr((byte)(nr - 1));

        if (!qtResutl.Success)
        {
            return Result.Fail(qtResutl.Error);
        }

        var qt = qtResutl.Value;

        // Once the previous period reaches WjEnde, every new period ends there too.
        if (qt.Bis == fst.WjEnde)
        {
            return Result.Ok(fst.WjEnde);
        }

        // Computes the quarter-end grid date for the previous period. For nr 2 this is 1 Jan of Wj
        // plus 2 months, moved to month end, which gives 31 Mar. For nr 3 it gives 30 Jun.
        var newDate = new LocalDate(fst.Wj, 1, 1).PlusMonths((nr - 1) * 3 - 1).With(DateAdjusters.EndOfMonth);
        // If the previous end lies within 2 days of that grid date, the new period runs to the
        // next quarter end. For example, a previous end of 30 Mar with nr 2 gives 30 Jun.
        if (Math.Abs(Period.Between(newDate, qt.Bis, PeriodUnits.Days).Days) <= 2)
        {
            return Result.Ok(newDate.PlusMonths(3).With(DateAdjusters.EndOfMonth));
        }

        // Otherwise the new end is one month after the previous end. It moves to month end when it
        // lands 1 to 5 days short of it: 26 Feb becomes 26 Mar and then 31 Mar, while 15 Feb stays
        // 15 Mar.
        var ld = qt.Bis.PlusMonths(1);
        var deltaD = Math.Abs(Period.Between(ld, ld.With(DateAdjusters.EndOfMonth), PeriodUnits.Days).Days);
        if (deltaD <= 5 && deltaD > 0)
        {
            ld = ld.With(DateAdjusters.EndOfMonth);
        }

        return Result.Ok(ld);
    }

    /// <summary>
    /// Setzt das Festschreibedatum für die angegebene Abrechnung
    /// (ohne Plausibilitätsprüfung).
    /// </summary>
    private async Task SetAbrFestSeit(int abr, LocalDate neuesFestschreibedatum)
    {
        // Re-reads Fst on each call, so each step of SetAbrFest's loop sees the write of the step
        // before.
        var fst = await _db.GetFst();
        // AbrSperren only ever turns true here. Writing MinDate leaves it as it was.
        fst = fst with
        {
            AbrSperren = fst.AbrSperren || neuesFestschreibedatum != Konstanten.MinDate,
            AbrAr = fst.AbrAr.Select(x =>
                    {
                        if (x.Nr == abr)
                        {
                            x = x with { Festseit = neuesFestschreibedatum };
                        }
                        return x;
                    }).ToList()
        };
        await _db.UpdateFst(fst);
    }

    /// <summary>
    /// Finds the lowest period number whose end date falls, by GetQuartal, in the same quarter as
    /// the end of abrNr. For example, ends of 31 Jan, 28 Feb and 31 Mar for periods 1 to 3, with
    /// abrNr 3, give 1.
    /// </summary>
    private async Task<Result<int>> GetFirstAbrInQuartal(byte abrNr)
    {
        var fst = await _db.GetFst();
        var aktQ = fst.GetAbrBis(abrNr);
        if (!aktQ.Success)
        {
            return Result.Fail(aktQ.Error);
        }
        var aktAbr = aktQ.Value.GetQuartal();
        var nr = fst.AbrAr.Where(x => x.Bis.GetQuartal() == aktAbr).Min(x => x.Nr);
        return Result.Ok(nr);
    }
}
