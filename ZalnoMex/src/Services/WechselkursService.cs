using Flurl;
using Flurl.Http;
using ZalnoMex.Interfaces;
using ZalnoMex.Objects.Ecb;
using NodaTime;
using Serilog;
using Utilities;
using Utilities.Extension;
using Utilities.Interfaces;
using Utilities.Results;

namespace ZalnoMex.Services;

/// <summary>
/// Resolves euro exchange rates via the ECB data service and caches monthly values in the FsT
/// master data.
/// </summary>
public class WechselkursService : IWechselkursService
{
  private readonly Serilog.ILogger _logger;
  private readonly IDateTimeNowService _dateTimeNowService;
  private readonly IStammdatenService _stammdatenService;

  public WechselkursService(Serilog.ILogger logger, IDateTimeNowService dateTimeNowService, IStammdatenService stammdatenService)
  {
    _logger              = logger;
    _dateTimeNowService  = dateTimeNowService;
    _stammdatenService   = stammdatenService;
  }

  /// <summary>
  /// Gibt den Wechselkurs von Euro zu der als Parameter übergebenen Währung zurück.
  /// </summary>
  /// <param name="to">Als Parameter übergebene Währung (ISO 4217 Code). Falls nichts angegeben wird, wird der Fremdwährungscode aus der FsT zurückgegeben.</param>
  /// <param name="dt">Das Datum, für welches der Wechselkurs abgefragt werden soll.</param>
  /// <returns>Gibt den Wechselkurs in <see cref="Result{decimal}"/> zurück.</returns>
  public async Task<Result<decimal>> GetWechselkurs(LocalDate dt, string to = "")
  {
    var fst = await _stammdatenService.GetFst().ConfigureAwait(false);

    if (string.IsNullOrEmpty(to))
      to = fst.Waehrung;

    // Cache key is year and month only, so every day of a month shares one cached rate, e.g.
    // 2023-03-17 maps to "2023-03".
    var dtKey = dt.ToString("yyyy-MM", Konstanten.CultureInfo);

    if (fst.Wechselkurse.ContainsKey(to))
      if (fst.Wechselkurse[to].ContainsKey(dtKey))
        return Result.Ok(fst.Wechselkurse[to][dtKey]);

    // Cache miss: query the service with EUR as base; a failed lookup is passed on and nothing is
    // stored.
    var result = await GetWechselkurs("EUR", to, dt).ConfigureAwait(false);
    if (!result.Success)
      return Result.Fail(result.Error!);

    var wechselkurs = result.Value;

    if (dt > _dateTimeNowService.GetDateNow())
      return Result.Ok(wechselkurs);

    // Copies the read-only inner dictionaries into mutable ones so the FsT record itself is not
    // altered before the update.
    var wechselkurse = fst.Wechselkurse.ToDictionary(x => x.Key, x => MoreLinq.MoreEnumerable.ToDictionary(x.Value));

    //Wenn FsT keine Wechselkurse enthält, muss eine neue Dict angelegt werden
    if (!wechselkurse.ContainsKey(to))
      wechselkurse.Add(to, new Dictionary<string, decimal>());

    //Wenn für to keine Wechselkurse vorhanden sind, muss ein neues Dict<string yyyy-MM, hier der wechselkurs> erstellt werden.
    if (!wechselkurse[to].ContainsKey(dtKey))
      wechselkurse[to].Add(dtKey, 0.0M);

    // The rate is cached under its month; future dates never reach this point.
    wechselkurse[to][dtKey] = wechselkurs;

    // Writes the whole rate table back through a record copy; the returned value does not depend
    // on this update.
    await _stammdatenService.UpdateFst(fst with { Wechselkurse = wechselkurse.ToDictionary(x => x.Key, x => (IReadOnlyDictionary<string, decimal>)x.Value) }).ConfigureAwait(false);

    return Result.Ok(wechselkurs);
  }

  public async Task<Result<List<decimal>>> GetWechselkursOfFirst(string from, string to, LocalDate fromDate, LocalDate toDate)
  {
    var res = new List<decimal>();

    // A range ending after today returns an empty list rather than an error.
    if (toDate > _dateTimeNowService.GetDateNow())
      return Result.Ok(new List<decimal>());

    // Https://sdw-wsrest.ecb.europa.eu/help/
    try
    {
      // Moves the start forward to the next first of a month, e.g. 2023-03-15 becomes 2023-04-01.
      while (fromDate.Day != 1)
        fromDate = fromDate.PlusDays(1);

      // Moves the end back to day 1 or 2 of its month, e.g. 2023-06-20 becomes 2023-06-02.
      while (toDate.Day > 2)
        toDate = toDate.PlusDays(-1);

      var dates = new List<LocalDate> { fromDate };

      var j = 1;
      // Builds one first-of-month date per month from the start up to and including the month
      // reaching the end date.
      while (dates.Last() < toDate)
      {
        dates.Add(fromDate.PlusMonths(j));
        ++j;
      }

      // startPeriod begins ten days early so a first-of-month falling on a weekend or holiday
      // still has an earlier observation.
      var response = await $"{Konstanten.Server("CALRIRO_ECB_URL", "https://sdw-wsrest.ecb.europa.eu")}/service/data/EXR/D.{to}.{from}.SP00.A"
        .WithHeader("Accept", "application/json")
        .SetQueryParams(new { detail = "dataonly", endPeriod = toDate.ToString("yyyy-MM", Konstanten.CultureInfo) + (toDate.Day >= 2 ? "-02" : "-01"), startPeriod = fromDate.PlusDays(-10).ToString("yyyy-MM-dd", Konstanten.CultureInfo) }, NullValueHandling.Ignore)
        .GetAsync()
        .ConfigureAwait(false);

      if (response.ResponseMessage.IsSuccessStatusCode)
      {
        var jsonContent  = await response.GetJsonAsync<EcbReturnObject>().ConfigureAwait(false) ?? new EcbReturnObject();
        var valueDates   = jsonContent.Structure.Dimensions.Observation.First().Values;
        var obsValues    = jsonContent.DataSets.First().Series.First().Value.Observations;
        // Pairs each observation with its date by position, which relies on both arrays sharing
        // the same order.
        var pairs        = obsValues.Select((x, i) => (value: x.Value.First(), date: valueDates[i].Start.Date.ToLocalDateSafe())).ToList();

        // For each month start takes the latest observation on or before it; with no earlier
        // observation MaxBy yields a default value.
        res = dates.Select(x => pairs.Where(y => y.date <= x).MaxBy(y => y.date).value).ToList();
      }
      else
        return Result.Fail("Keine Ergebnisse für die Wechselkursabfrage");
    }
    catch(Exception ex)
    {
      _logger.Error(ex, "GetWechselkurs failed");
      return Result.Fail(ex.Message);
    }

    return Result.Ok(res);
  }

  /// <summary>
  /// Gibt den Wechselkurs zwischen zwei Währungen zurück.
  /// </summary>
  /// <param name="from">Ursprüngliche Währung (ISO 4217 Code).</param>
  /// <param name="to">Zielwährung (ISO 4217 Code).</param>
  /// <param name="dt">Das Datum, für welches das Verhältnis der Währung abgefragt werden soll.</param>
  /// <returns>Gibt das Verhältnis von <paramref name="from"/> zu <paramref name="to"/> in <see cref="Result{decimal}"/> zurück.</returns>
  // ReSharper disable once SuggestBaseTypeForParameter
  private async Task<Result<decimal>> GetWechselkurs(string from, string to, LocalDate dt)
  {
    // Future dates return 0 as success, not a failure.
    if (dt > _dateTimeNowService.GetDateNow())
      return Result.Ok(0.0M);

    // Https://sdw-wsrest.ecb.europa.eu/help/
    try
    {
      // Accepts the euro sign as an alias for EUR.
      if(to == "€")
        to = "EUR";
      IFlurlResponse response;
        response = await $"{Konstanten.Server("CALRIRO_ECB_URL", "https://sdw-wsrest.ecb.europa.eu")}/service/data/EXR/D.{to}.{from}.SP00.A"
          .WithHeader("Accept", "application/json")
          .SetQueryParams(new { firstNObservations = "100", detail = "dataonly", startPeriod = dt.ToString("yyyy-MM", Konstanten.CultureInfo) + (dt.Day >= 2 ? "-02" : "-01") }, NullValueHandling.Ignore)
          .GetAsync()
          .ConfigureAwait(false);

      if (response.ResponseMessage.IsSuccessStatusCode)
      {
        var jsonContent = await response.GetJsonAsync<EcbReturnObject>().ConfigureAwait(false);

        if (jsonContent is not null)
          return Result.Ok(jsonContent.DataSets.First().Series.First().Value.Observations.First().Value.First());
      }

      return Result.Fail("Keine Ergebnisse für die Wechselkursabfrage");
    }
    catch (Exception ex)
    {
      _logger.Error(ex, "");
      return Result.Fail("Keine Ergebnisse für die Wechselkursabfrage.");
    }
  }
}
