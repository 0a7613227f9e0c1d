/*
 * Looks up tax office (Finanzamt) records and turns an entered tax number into a 13-digit ELSTER
 * number. GetFinanzaemter loads the office list from the service at Konstanten.EricAdresse and
 * caches it. GetFinanzamtHeuristisch uses that list to resolve a two-digit office number with the
 * help of a postal code. GetElsterStNr validates and normalizes the tax number and first asks the
 * same service's "stnr" endpoint. Only when that request fails does it build the number locally,
 * calling the heuristic if no office number was supplied.
 */
using Flurl;
using Flurl.Http;
using ZalnoMex.Interfaces;
using Serilog;
using Utilities;
using Utilities.Extension;
using Utilities.Results;

namespace ZalnoMex.Services;

public class FinanzamtService : IFinanzamtService
{
    private readonly ILogger _logger;
    private readonly IAppCache _cache;

    public FinanzamtService(ILogger logger, IAppCache cache)
    {
        _logger = logger;
        _cache = cache;
    }

    /// <summary>
    /// Versucht, Finanzamtsdaten zu erhalten.  Prüft zunächst den DataCache nach einem vorhandenen
    /// "FinanzamtService:GetFinanzaemter"-Eintrag und gibt diesen zurück.
    /// Falls nicht vorhanden, wird versucht, die Daten von Konstanten.EricAdresse zu holen.
    /// Bei Erfolg werden diese dann im DataCache gespeichert.
    /// </summary>
    /// <returns>Lister der Finanzämtern</returns>
    public async Task<List<FinanzamtsDaten>> GetFinanzaemter()
    {
        try 
        {
            // The factory runs only when the key is not yet cached, and the result is stored with
            // an expiry 30 days ahead. HTTP or JSON errors from the factory reach the catch below.
            var result = await _cache.GetOrAddAsync
                ( "FinanzamtService:GetFinanzaemter",
                    () => Konstanten.EricAdresse
                        .AppendPathSegment("finanzaemter", false)
                        .GetJsonAsync<List<FinanzamtsDaten>>(),
                    DateTime.Now.AddDays(30));
            return result;
        }
        catch (Exception e)
        {
            // Failure is logged and yields an empty list, so callers cannot tell it apart from a
            // service with no offices. The heuristic then finds nothing and returns -1.
            _logger.Error(e, "");
            return new();
        }
    }

    /// <summary>
    /// Gibt die Nummer eines Finanzamts zurück. Ist fanrAusStnr bereits vierstellig, wird sie direkt zurückgegeben.
    /// Sonst werden die Finanzämter gesucht, deren "BuFaNr" auf dieselben zwei Ziffern endet, und anhand der plz eingegrenzt.
    /// </summary>
    /// <param name="fanrAusStnr">Finanzamtsnummer aus der Steuernummer (die letzten beiden Ziffern werden mit dem Attribut "BuFaNr" verglichen)</param>
    /// <param name="plz">Postleitzahl aus Adresse von Kanzlei/Mandant. Wird zur Eingrenzung verwendet (zuerst Tausenderanteil, dann erste Ziffer der PLZ der ersten Adresse des Finanzamtsdatensatzes).</param>
    /// <returns>Die BuFaNr des eindeutigen Treffers, sonst -1</returns>
    public async Task<int> GetFinanzamtHeuristisch(int fanrAusStnr, int plz)
    {
        if (fanrAusStnr is >= 1000 and <= 9999)
        {
            return fanrAusStnr;
        }

        // Per the method's doc, only the last two digits are compared, e.g. 15 matches an office
        // with BuFaNr 2815.
        var faStr = (Convert.ToString(fanrAusStnr)).SubstringSafe(-2);

        var daten = (await GetFinanzaemter()).Where(x =>
                x.BuFaNr.ToString().SubstringSafe(-2) == faStr)
            .ToList();

        // Compares the thousands part: plz 28195 gives 28, and an office PLZ of 28199 also gives
        // 28. Only each office's first address counts, and a null PLZ never matches here.
        var treffer = daten.Where(x => (plz / 1000) == (x.Adressen.First().PLZ / 1000));

        var trefferList = treffer.ToList();

        // Several offices in the same thousands area make the result ambiguous, so the looser
        // first-digit pass below is skipped.
        if (trefferList.Count > 1)
        {
            return -1;
        }

        if (trefferList.Count == 1)
        {
            return trefferList.FirstOrDefault()?.BuFaNr ?? -1;
        }

        // Reached only when the thousands pass found nothing. This pass compares just the first
        // digit of the postal codes, e.g. 28195 and 21073 both start with '2'.
        trefferList = daten.Where(x => x.Adressen.First().PLZ?.ToString().First() == plz.ToString().First()).ToList();

        if (trefferList.Count > 1)
        {
            return -1;
        }

        if (trefferList.Count == 1)
        {
            return trefferList.FirstOrDefault()?.BuFaNr ?? -1;
        }

        return -1;
    }


    public async Task<Result<string>> GetElsterStNr(string stnr, int fanr, string faPlz)
    {
        // The test number is answered before any validation or network call.
        if (stnr == Konstanten.TestStnr)
        {
            return Result.Ok(Konstanten.ElsterTestStnr);
        }

        if (string.IsNullOrEmpty(stnr))
        {
            return Result.Fail<string>(
                "Keine Steuernummer eingetragen. Bitte unter <Mandant> <Stammdaten>, Feld <Stnr> eintragen.");
        }

        if (stnr.Contains(' ') && stnr.Contains('/'))
        {
            return Result.Fail<string>(
                "Steuernummer enthält sowohl Leerzeichen als auch Schrägstriche (/). Bitte entweder Leerzeichen oder Schrägstriche als Trennzeichen verwenden.");
        }

        if (!stnr.ConsistsOf("0123456789/ "))
        {
            return Result.Fail<string>(
                "Steuernummer enthält ungültige Zeichen. Es sind nur Ziffern und Trennzeichen (/) zulässig.");
        }

        if (stnr.Contains("  ") || stnr.Contains("//"))
        {
            return Result.Fail<string>(
                "Steuernummer enthält doppeltes Trennzeichen. Bitte korrigieren Sie die Steuernummer.");
        }

        // From here on, slash is the only separator, so the counts and splits below need to handle
        // only '/'.
        stnr = stnr.Replace(" ", "/");
        var anzSeparators = stnr.Count(f => f == '/');
        if (anzSeparators > 2)
        {
            // A third separator directly before a single final digit is dropped, e.g.
            // "27/123/4567/8" becomes "27/123/45678".
            if (stnr[^2] == '/' && char.IsDigit(stnr.Last()))
            {
                stnr = stnr.SubstringSafe(0, stnr.Length - 2) + stnr.SubstringSafe(stnr.Length - 1);
                anzSeparators = stnr.Count(f => f == '/');
            }
        }

        if (anzSeparators > 2)
        {
            return Result.Fail<string>($"Steuernummer \"{stnr}\" hat ungültiges Format. Es sind zu viele Trennzeichen vorhanden. Die Steuernummer enthält in der Regel zwei Schrägstriche (/) oder Leerzeichen als, um die Finanzamtsnummer von der Bezirksnummer und Unterscheidungsnummer zu trennen. Ausnahme: In Rheinland-Pfalz wird die Prüfziffer durch einen dritten Schrägstrich getrennt.");
        }

        // The length still includes the separators.
        if (stnr.Length < 6)
        {
            return Result.Fail<string>($"Steuernummer \"{stnr}\" hat ungültiges Format (zu kurz).");
        }

        if (anzSeparators < 1)
        {
            return Result.Fail<string>($"Steuernummer \"{stnr}\" hat ungültiges Format. Trennzeichen \"/\" bzw. Leerzeichen müssen vorhanden sein, um Finanzamtsnummer, Bezirksnummer und Unterscheidungsnummer voneinander zu trennen.");
        }

        if (anzSeparators == 1)
        {
            // One separator is accepted only at index 5, e.g. "93815/08152". The insert below
            // turns it into "93/815/08152", so the later splits always see three segments.
            if (stnr.IndexOf("/", StringComparison.Ordinal) != 5)
            {
                return Result.Fail<string>($"Steuernummer \"{stnr}\" hat ungültiges Format. Es ist nur ein Trennzeichen (/) vorhanden, dies ist nur in Baden-Württemberg zulässig (Format: FFBBB/UUUUP), Trennzeichen ist aber in diesem Fall an der falschen Position gesetzt.");
            }
            // Baden-Württemberg fix
            stnr = stnr.Insert(2, "/");
        }

        // This first segment is the office part of the number and may be only two digits, e.g. 93.
        int finanzamt = stnr.Split('/')[0].ToInt32();
        var pl = faPlz.Replace("-", "").ToInt32();

        int bn, un;
        try 
        {
            // An explicitly passed office number takes precedence over the segment. The postal
            // code is sent empty.
            var response = await Konstanten.EricAdresse.AppendPathSegment("stnr")
                .SetQueryParams(new
                {
                    stnr = stnr, fanr = fanr > 0 ? fanr : finanzamt, plz = ""
                }).GetAsync();
            var elster = await response.GetStringAsync();
            // Only a successful reply of exactly 13 digits is used. Any other reply, like a thrown
            // exception, falls through to the local build below.
            if (response.ResponseMessage.IsSuccessStatusCode && elster.ContainsOnlyNumbers() && elster.Length == 13)
            {
                return Result.Ok(elster);
            }
        }
        catch (Exception e)
        {
            _logger.Error(e, "");
        }


        if (!(finanzamt is >= 1000 and <= 9999))
        {
            if (finanzamt != 0)
            {
                var fanStr = Convert.ToString(finanzamt);
                // Without a supplied office number, the heuristic is tried only for a five-digit
                // postal code and a segment from 1 to 999. Otherwise the office stays 0 and the
                // method fails.
                if (fanr <= 0)
                {
                    if (pl is >= 10000 and <= 99999 && finanzamt is > 0 and < 1000)
                    {
                        var r = await GetFinanzamtHeuristisch(finanzamt, pl);
                        finanzamt = r >= 0
                            ? r
                            : 0;
                    }
                    else
                    {
                        finanzamt = 0;
                    }

                    if (finanzamt == 0)
                    {
                        return Result.Fail<string>(
                            "Konnte Finanzamtsnummer nicht ermitteln. Bitte unter <Mandant> <Stammdaten>, Felder <Stnr.> und <Finanzamtsnr.> eintragen.");
                    }
                }
                else
                {
                    // A supplied office number must end with the segment's last two digits, e.g.
                    // 2893 fits segment 93.
                    if (!fanr.ToString().EndsWith(fanStr.SubstringSafe(-2)))
                    {
                        return Result.Fail<string>(
                            "Steuernummer paßt nicht zu Finanzamtsnummer. Bitte unter <Mandant> <Stammdaten>, Felder <Stnr.> und <Finanzamtsnr.> überprüfen.");
                    }
                    finanzamt = fanr.ToInt32();
                }
            }
            else
            {
                // A zero segment leaves only the supplied number, which the range check below
                // still validates.
                finanzamt = fanr.ToInt32();
            }
        }

        if (finanzamt is < 1000 or > 9999)
        {
            return Result.Fail<string>("Keine gültige Finanzamtsnummer eingetragen. Bitte unter <Mandant> <Stammdaten>, Feld <Finanzamtsnr.> eintragen.");
        }

        bn = stnr.Split('/')[1].ToInt32();
        un = stnr.Split('/')[2].ToInt32();

        // For offices 5100–5399, a four-digit district number passes its last digit to the front
        // of the distinguishing number. Example: bn 1234 and un 5678 become bn 123 and un 45678.
        if (bn is >= 1000 and <= 9999 && finanzamt / 100 is >= 51 and <= 53)
        {
            un += (bn % 10) * 10000;
            bn /= 10;
        }

        // The last digit of the distinguishing part is the check digit. Continuing the example, un
        // 45678 gives check digit 8 and un 4567.
        int prüfz = un % 10;
        un /= 10;

        // Zero-padding yields 4+4+4+1 = 13 digits when each value fits its width. Example: office
        // 5133 gives "5133" + "0123" + "4567" + "8".
        return Result.Ok($"{finanzamt:0000}{bn:0000}{un:0000}{prüfz:0}");
    }
}
