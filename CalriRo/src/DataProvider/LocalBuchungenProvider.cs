/*
 * Holds bookings in memory as BuDto rows, each with a BlazorNummer that counts upward inside its
 * accounting period (Abr). InsertBuchung, InsertManyBuchungen and DeleteBuchung keep those numbers
 * consecutive by shifting the later rows of the same period. The UpdateBuchung overloads keep a
 * row's number unless the row moves to another period. GetLastBlazorNummerInAbr supplies the
 * starting number for each period, and reads convert rows back to Bu.
 */
using System.Linq.Expressions;
using ZalnoMex.BaseObjects;
using ZalnoMex.BaseObjects.Dtos;
using ZalnoMex.Interfaces;
using ZalnoMex.Objects;
using Serilog;
using Utilities;
using Utilities.Results;

namespace CalriRo.DataProvider;

public class LocalBuchungenProvider : IBuchungenProvider
{
    private readonly List<BuDto> _buchungen;
    private readonly ILogger _logger;

    public LocalBuchungenProvider(ILogger logger, IEnumerable<Bu> buch)
    {
        _logger = logger;
        // The bookings are copied into a private list, so later changes to the source sequence do
        // not reach it.
        _buchungen = buch.Select(x => new BuDto(x)).ToList();
    }

    public Task<IReadOnlyList<Bu>> GetBuchungen(int? abr = null)
    {
        return Task.FromResult<IReadOnlyList<Bu>>(
            _buchungen.Where(x => !abr.HasValue || x.Abr == abr).Select(x => x.ToBu()).ToList());
    }

    /// <summary>
    /// The projection is compiled on every call and runs as an in-memory delegate; toSkip counts
    /// rows after the period filter, e.g. abr 2 with toSkip 10 skips the first ten rows of period
    /// 2.
    /// </summary>
    public Task<IReadOnlyList<T>> GetBuchungenWithProjection<T>(Expression<Func<BuDto, T>> project, int? abr = null,
        int? toSkip = null)
    {
        IEnumerable<BuDto> temp = _buchungen.Where(x => !abr.HasValue || x.Abr == abr);

        if (toSkip.HasValue)
        {
            temp = temp.Skip(toSkip.Value);
        }

        return Task.FromResult<IReadOnlyList<T>>(temp.Select(project.Compile()).ToList());
    }

    public Task DeleteBuchung(Bu buchung)
    {
        var alt = _buchungen.Find(x => x.Id == buchung.Id);
        _buchungen.RemoveAll(x => x.Id == buchung.Id);

        // The later rows of its period move one number back, as InsertBuchung moves them up.
        foreach (var dto in _buchungen.Where(x => x.Abr == alt?.Abr && x.BlazorNummer > alt.BlazorNummer))
        {
            dto.BlazorNummer--;
        }

        return Task.CompletedTask;
    }

    public async Task InsertBuchung(Bu b, Guid? insertAfterId = null)
    {
        var dto = new BuDto(b);

        // This is the highest period present, or 0 for an empty list because DefaultIfEmpty yields
        // default(int).
        var lastAbr = _buchungen.Select(x => x.Abr).DefaultIfEmpty().Max();

        // A booking is appended at the end when its period is the newest or newer and either no
        // anchor row was given or the store is empty.
        var isLast = dto.Abr >= lastAbr
                     && (!insertAfterId.HasValue || !await AnyBuchungen().ConfigureAwait(false));

        if (isLast)
        {
            dto.BlazorNummer = GetLastBlazorNummerInAbr(dto.Abr) + 1;

            _buchungen.Add(dto);

            return;
        }

        // The anchor row is used only if it belongs to the same period; otherwise the new row goes
        // after the last row of its period.
        var index = insertAfterId.HasValue && dto.Abr == (await GetBuchung(insertAfterId.Value).ConfigureAwait(false))?.Abr
            ? _buchungen.FindIndex(x => x.Id == insertAfterId)
            : _buchungen.FindLastIndex(x => x.Abr == dto.Abr);

        if (index >= 0)
        {
            dto.BlazorNummer = _buchungen[index].BlazorNummer + 1;
            
            _buchungen.Insert(index + 1, dto);

            // Every later row of the same period moves up one, e.g. inserting after number 5 gives
            // the new row 6 and turns the old 6 and 7 into 7 and 8.
            for (var i = index + 2; i < _buchungen.Count; i++)
            {
                if (_buchungen[i].Abr == dto.Abr)
                {
                    _buchungen[i].BlazorNummer++;
                }
            }
        }
        else
        {
            // No row of this period exists yet, so the row is appended and starts the period's
            // numbering.
            dto.BlazorNummer = GetLastBlazorNummerInAbr(dto.Abr) + 1;
            
            _buchungen.Add(dto);
        }
    }

    public Task<Bu?> GetBuchung(Guid buchungId)
    {
        return Task.Run(() => _buchungen.FirstOrDefault(x => x.Id == buchungId)?.ToBu());
    }

    public Task ClearBuchungen()
    {
        _buchungen.Clear();

        return Task.CompletedTask;
    }

    public Task<PageData<Bu>> GetPagedBuchungData(PagedBuchungDataOptions options)
    {
        var data = new PageData<Bu>(_buchungen.Count,
            _buchungen.Select(x => x.ToBu()).ToList());

        return Task.FromResult(data);
    }

    public Task<bool> AnyBuchungen()
    {
        return Task.FromResult(_buchungen.Any());
    }

    public Task InsertManyBuchungen(IEnumerable<Bu> buchungen)
    {
        // Each period in the batch is numbered as one consecutive run above its current maximum
        // and inserted as a block after that period's last row, keeping the batch's own order.
        foreach (var group in buchungen.Select(x => new BuDto(x)).GroupBy(x => x.Abr))
        {
            var list = group.ToList();

            var blazorNummer = GetLastBlazorNummerInAbr(group.Key);

            for (var i = 0; i < list.Count; i++)
            {
                list[i].BlazorNummer = blazorNummer + i + 1;
            }

            var insertAfter = _buchungen.FindLastIndex(x => x.Abr == group.Key);

            if (insertAfter >= 0)
            {
                _buchungen.InsertRange(insertAfter + 1, list);
            }
            else
            {
                _buchungen.AddRange(list);
            }
        }

        return Task.CompletedTask;
    }

    public Task<long> BuchungenCount(int? abr = null)
    {
        return Task.FromResult(
            (long)_buchungen.Count(x => !abr.HasValue || x.Abr == abr.Value));
    }

    public async Task UpdateBuchung(Bu buchung)
    {
        var dto = new BuDto(buchung);

        var index = await Task.Run(() => _buchungen.FindIndex(b => b.Id == dto.Id)).ConfigureAwait(false);

        if (index >= 0)
        {
            // The stored row keeps its number; an Id that is not found is ignored without an
            // error.
            dto.BlazorNummer = _buchungen[index].BlazorNummer;
            _buchungen[index] = dto;
        }
    }

    public async Task<Result> UpdateBuchung(Bu alteBuchung, Bu neueBuchung)
    {
        var dto = new BuDto(neueBuchung);

        var index = await Task.Run(() => _buchungen.FindIndex(b => b.Id == alteBuchung.Id)).ConfigureAwait(false);

        if (index < 0)
        {
            return Result.Fail("Zu ersetzende Buchung nicht gefunden");
        }

        try
        {
            // Staying in the same period keeps both position and number; a period change removes
            // the row and lets InsertBuchung append it at the end of the new period with the next
            // free number.
            if (neueBuchung.Abr == alteBuchung.Abr)
            {
                dto.BlazorNummer = _buchungen[index].BlazorNummer;
                _buchungen[index] = dto;
            }
            else
            {
                _buchungen.RemoveAt(index);
                await InsertBuchung(neueBuchung).ConfigureAwait(false);
            }
        }
        catch (Exception e)
        {
            _logger.Error(e, "");

            return Result.Fail(e.Message);
        }

        return Result.Ok();
    }

    /// <summary>
    /// Returns the last row by list position, which need not be the row with the highest
    /// BlazorNummer.
    /// </summary>
    public Task<Bu?> GetLastBuchung(int? abr = null)
    {
        return Task.FromResult(_buchungen.LastOrDefault(x => !abr.HasValue || x.Abr == abr)?.ToBu());
    }

    /// <summary>
    /// Numbers of period abr start above abr * 1,000,000, e.g. abr 3 with no rows, or only rows
    /// numbered 0, returns 3,000,000 and the first new row gets 3,000,001.
    /// </summary>
    private int GetLastBlazorNummerInAbr(int abr)
    {
        var sameBu = _buchungen.Where(x => x.Abr == abr).ToList();

        var blazorNummer = sameBu.Any()
            ? sameBu.Max(x => x.BlazorNummer)
            : abr * 1_000_000;

        if (blazorNummer == 0)
        {
            blazorNummer = abr * 1_000_000;
        }

        return blazorNummer;
    }
}
