using CsvHelper.Configuration.Attributes;
using NodaTime;
using Utilities;
using Utilities.Extension;
using Utilities.Interfaces;
using Utilities.Results;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using ZalnoMex.ValueObjects;

namespace ZalnoMex.Services;

/// <summary>
/// Reads bank statements and PayPal exports saved as CSV (German numbers and dates, header line,
/// ';' or ',' between fields) and books them through the import service.
/// </summary>
public class ImportCsvService
{
    public enum ImportType
    {
        Bankbelege,
        PayPal
    }

    private readonly IBuchungenImportService _buchungenImportService;
    private readonly IStammdatenService _stammdatenService;
    private readonly IParamService _paramService;

    public ImportCsvService(IBuchungenImportService buchungenImportService, IStammdatenService stammdatenService, IParamService paramService)
    {
        _buchungenImportService = buchungenImportService;
        _stammdatenService = stammdatenService;
        _paramService = paramService;
    }

    /// <summary>
    /// Returns the number of bookings made. Rows dated outside the fiscal year are left out (they
    /// belong to another year's data); a row with an unreadable date stops the import.
    /// Bank rows are booked on bankKto (default 1200 / 1800 as for MT940) against the default
    /// contra account; PayPal rows on the accounts Param.PaypalZuordnung names for their type.
    /// </summary>
    public async Task<Result<int>> Import(ImportType type, ICustomPath file, long? bankKto = null)
    {
        var lines = await file.ReadAllLinesAsync(file.DetectFileEncoding());
        lines.RemoveAll(string.IsNullOrWhiteSpace);
        if (lines.Count < 2)
            return Result.Fail<int>("Die Datei enthält keine Buchungen.");

        var separator = lines[0].Contains(';') ? ";" : ",";
        var fst = await _stammdatenService.GetFst();
        var defaultGgk = Gegenkonto.From(fst.Stellen, (fst.Ktr == 3 ? Konstanten.DefaultSkr3Ggk : Konstanten.DefaultSkr4Ggk) * fst.StellenMult);

        var buchungen = new List<BuArgs>();
        if (type == ImportType.Bankbelege)
        {
            var rows = Help.ReadCsv<BankZeile>(lines, separator);
            if (!rows.Success)
                return Result.Fail<int>(rows.Error);
            var konto = (bankKto ?? (fst.Ktr == 3 ? 1200 : 1800)) * fst.StellenMult;
            foreach (var row in rows.Value)
            {
                var date = ParseDatum(row.Datum);
                if (!date.Success)
                    return Result.Fail<int>(date.Error);
                if (date.Value >= fst.WjAnfang && date.Value <= fst.WjEnde)
                    buchungen.Add(new BuArgs(fst.Stellen, konto, defaultGgk, BuchungsBetrag.From(row.Betrag.ToDecimal()), date.Value, 0)
                        { Beleg = row.Beleg, Comment = row.Text.SubstringSafe(0, 254) });
            }
        }
        else
        {
            var rows = Help.ReadCsv<PayPalZeile>(lines, separator);
            if (!rows.Success)
                return Result.Fail<int>(rows.Error);
            var zuordnung = (await _paramService.Get()).PaypalZuordnung;
            foreach (var row in rows.Value)
            {
                var date = ParseDatum(row.Datum);
                if (!date.Success)
                    return Result.Fail<int>(date.Error);
                if (date.Value < fst.WjAnfang || date.Value > fst.WjEnde)
                    continue;
                // A type without assignment is booked on the default accounts of the import.
                zuordnung.TryGetValue(row.Typ, out var kto);
                var konto = kto?.Item2 ?? 0;
                var ggk = kto is null ? Gegenkonto.Empty : Gegenkonto.From(fst.Stellen, kto.Item1);
                buchungen.Add(new BuArgs(fst.Stellen, konto, ggk, BuchungsBetrag.From(row.Brutto.ToDecimal()), date.Value, 0)
                    { Beleg = row.Transaktionscode, Comment = $"{row.Name} {row.Typ}".Trim() });
                // The fee leaves the PayPal account too, against the default contra account.
                if (row.Gebuehr.ToDecimal() != 0)
                    buchungen.Add(new BuArgs(fst.Stellen, konto, defaultGgk, BuchungsBetrag.From(row.Gebuehr.ToDecimal()), date.Value, 0)
                        { Beleg = row.Transaktionscode, Comment = "PayPal-Gebühr" });
            }
        }

        var result = await _buchungenImportService.AddBuchArray(buchungen);
        return result.Success ? Result.Ok(buchungen.Count(x => x.Betrag.InForeign != 0)) : Result.Fail<int>(result.Error);
    }

    private static Result<LocalDate> ParseDatum(string text) =>
        Help.ParseDate(text?.Trim(), text?.Trim().Length == 8 ? "dd.MM.yy" : "dd.MM.yyyy");

    public class BankZeile
    {
        [Name("Datum", "Buchungstag", "Buchungsdatum")] public string Datum { get; set; } = "";
        [Name("Text", "Verwendungszweck", "Buchungstext")] public string Text { get; set; } = "";
        [Name("Betrag", "Umsatz")] public string Betrag { get; set; } = "";
        [Name("Beleg")] public string? Beleg { get; set; }
    }

    public class PayPalZeile
    {
        [Name("Datum")] public string Datum { get; set; } = "";
        [Name("Name")] public string Name { get; set; } = "";
        [Name("Typ")] public string Typ { get; set; } = "";
        [Name("Brutto")] public string Brutto { get; set; } = "";
        [Name("Gebühr")] public string Gebuehr { get; set; } = "";
        [Name("Transaktionscode")] public string? Transaktionscode { get; set; }
    }
}
