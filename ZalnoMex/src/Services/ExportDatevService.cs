/*
 * Builds CSV exports of bookings and account labels and returns them as pairs of file name and
 * lines; nothing is written to disk. ExportAll chooses one file for a single Abrechnung, or uses
 * ExportAllAbr for one file holding all bookings or one file per Abrechnung. It then appends one
 * account-label file whose name is derived from the first booking file. ExportBuchungen and
 * ExportKonten each read master data, build row objects and pass them with a header line to the
 * shared WriteCsv helper. All time stamps come from the injected IDateTimeNowService.
 */
using System.Text;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using ZalnoMex.Objects;
using NodaTime;
using Utilities;
using Utilities.Extension;
using Utilities.Interfaces;
using Utilities.Results;
using static Utilities.Help;

namespace ZalnoMex.Services
{
    public class ExportDatevService
    {
        private readonly IStammdatenService _stammdatenService;
        private readonly IBuchungService _buchungService;
        private readonly IKontenService _kontenService;
        private readonly IDateTimeNowService _dateTimeNowService;

        public ExportDatevService(IStammdatenService stammdatenService, IBuchungService buchungService,
            IKontenService kontenService, IDateTimeNowService dateTimeNowService)
        {
            _stammdatenService = stammdatenService;
            _buchungService = buchungService;
            _kontenService = kontenService;
            _dateTimeNowService = dateTimeNowService;
        }

        /// <summary>
        /// Exportiert Buchungsdaten und Kontendaten in das Datevformat
        /// </summary>
        /// <param name="abrNr">Bei 0 werden alle Buchungen exportiert, sonst nur die dieser Abrechnung</param>
        /// <param name="nachAbrechnung">Exportiert die Buchungen je Abrechnung in eine eigene Datei</param>
        public async Task<Result<List<(string, string[])>>> ExportAll(int abrNr, string berater, string man, bool nachAbrechnung)
        {
            var fst = await _stammdatenService.GetFst();
            // An empty man falls back to the client number from master data, and that value is
            // then used for both the booking export and the account export.
            if (string.IsNullOrEmpty(man)) man = fst.MandantenAdresse.MaNr;
            Result<List<(string, string[])>> erg;

            if (abrNr == 0)
            {
                erg = await ExportAllAbr(fst, nachAbrechnung, berater, man);
            }
            else
            {
                // Example: abrNr 7 gives DTVF_Buchungsstapel_<yyyyMMdd_HHmmss>_00007.csv, because
                // the D5 format pads the number to five digits.
                var fileName = "DTVF_Buchungsstapel_" +
                               _dateTimeNowService.GetDateTimeNow()
                                   .ToString("yyyyMMdd_HHmmss", Konstanten.CultureInfo) + $"_{abrNr:D5}.csv";
                erg = await ExportBuchungen(berater, man, abrNr).Bind(x =>
                {
                    return new List<(string, string[])> { ( fileName, x)};
                }   );
            }

            //weil passend die Endung für Konten und nicht Buchungen
            erg = await erg.BindAsync(async x =>
            {
                return await ExportKonten(berater, man).Bind(y =>
                {
                    // Relies on at least one booking file in x. The name is cut at its last
                    // underscore, which drops the number suffix but keeps the underscore inside
                    // the time stamp, so DTVF_Buchungsstapel_<date>_<time>_00007.csv becomes
                    // DTVF_SKBeschrift_<date>_<time>.csv.
                    var name = x[0].Item1.Replace("Buchungsstapel", "SKBeschrift");
                    name = name.SubstringSafe(0, name.LastIndexOf("_"));
                    name += ".csv";
                    x.Add((name, y));
                    return x;
                });
            });

            return erg;
        }

        /// <summary>
        /// A null abr is passed straight to GetBuchungen; ExportAllAbr relies on this for its
        /// all-bookings file. The header's date range runs from the lowest to the highest Abr among
        /// the loaded bookings, and each end is left empty when master data gives no date for it.
        /// </summary>
        public async Task<Result<string[]>> ExportBuchungen(string berater, string man, int? abr = null,
            Encoding encoding = null)
        {
            var fst = await _stammdatenService.GetFst();
            var buchungen = await _buchungService.GetBuchungen(abr);
            var stss = fst.Stellen - 1; //eine ist immer das \n

            var abrVon = fst.GetAbrVon(buchungen.Min(x => x.Abr)).Bind(x => x.ToString("yyyyMMdd", Konstanten.CultureInfo))
                .IfNone("");
            var abrBis = fst.GetAbrBis(buchungen.Max(x => x.Abr)).Bind(x => x.ToString("yyyyMMdd", Konstanten.CultureInfo))
                .IfNone("");

            // Each amount is exported as its absolute euro value, with the sign moved into
            // Kennzeichen: a positive amount becomes S, anything else H.
            var tos = buchungen.Select(x => new DatevCsvBuchungZeile
                {
                    Umsatz = x.Betrag.Abs().InEur, Kennzeichen = x.Betrag.IsPositive ? 'S' : 'H', Konto = x.Konto,
                    Gegenkonto = x.GgKonto.WithoutExplicitStk, Buk = x.BukWithExplicit,
                    Belegdatum = x.Date.ToString("ddMM", Konstanten.CultureInfo), Beleg = x.Beleg, Skonto = x.Skonto,
                    Buchungstext = x.Comment
                })
                .ToList();

            var time = _dateTimeNowService.GetDateTimeNow().ToString("yyyyMMddHHmmssfff", Konstanten.CultureInfo);
            // abrVon fills two header slots, and stss sits between man and the second one. The
            // time stamp includes milliseconds.
            var header =
                $"\"EXTF\";700;21;\"Buchungsstapel\";12;{time};;;;;{berater};{man};{abrVon};{stss};{abrVon};{abrBis};\"Buchungsstapel\";;1;0;0;\"EUR\";;;;;;;;;;";
            return WriteCsv(tos, header, encoding);
        }

        public async Task<Result<string[]>> ExportKonten(string berater, string man, Encoding encoding = null)
        {
            var fst = await _stammdatenService.GetFst();
            var kontos = await _kontenService.GetKonten();

            var tos = kontos.Select(x => new DatevCsvKontoZeile { Konto = x.Nummer, Kontenbeschriftung = x.Text })
                .ToList();
            var stss = fst.Stellen - 1; //eine ist pro definition \n
            // Unlike the booking header, the account header takes its dates from the fiscal-year
            // start and end in master data, not from the bookings.
            var wjAnf = fst.WjAnfang.ToString("yyyyMMdd", Konstanten.CultureInfo);
            var wjEnd = fst.WjEnde.ToString("yyyyMMdd", Konstanten.CultureInfo);
            var time = _dateTimeNowService.GetDateTimeNow().ToString("yyyyMMddHHmmssfff", Konstanten.CultureInfo);
            var header =
                $"\"EXTF\";300;20;\"Kontenbeschriftungen\";2;{time};;;;;{berater};{man};{wjAnf};{stss};{wjAnf};{wjEnd};;;1;0;0;\"EUR\";;;;;;;;;;";
            return WriteCsv(tos, header, encoding);
        }

        private async Task<Result<List<(string, string[])>>> ExportAllAbr(Fst fst, bool nachAbrechnung, string berater, string man)
        {
            // Every name starts with the _00001 suffix, and the per-Abrechnung branch swaps that
            // suffix out: i = 12 gives _00012.csv. All names in one call share the same time
            // stamp.
            var fileName = "DTVF_Buchungsstapel_" +
                           _dateTimeNowService.GetDateTimeNow()
                               .ToString("yyyyMMdd_HHmmss", Konstanten.CultureInfo) + "_00001.csv";
            var files = new List<(string, string[])>();
            // Without nachAbrechnung, all bookings go into a single file that keeps the _00001
            // suffix.
            if (!nachAbrechnung)
            {
                var erg0 = await ExportBuchungen(berater, man);
                if (!erg0.Success) return Result.Fail<List<(string, string[])>>(erg0.Error);
                files.Add((fileName, erg0.Value));
            }
            else
            {
                // Abrechnungen are numbered from 1 up to GetLastAbrNr inclusive. The first failed
                // export returns its error and discards the files collected so far.
                for (var i = 1; i <= fst.GetLastAbrNr(); i++)
                {
                    var erg = await ExportBuchungen(berater, man, i);
                    if (!erg.Success) return Result.Fail<List<(string, string[])>>(erg.Error);
                    files.Add((fileName.Replace("00001.csv", $"{i:D5}.csv"), erg.Value));
                }
            }

            return Result.Ok(files);
        }
    }
}
