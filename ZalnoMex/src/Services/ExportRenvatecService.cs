/*
 * Produces one text export as a list of lines, holding an info block, a booking section and an
 * account section. ExportCsv loads master data, all bookings and all accounts, writes summary
 * lines prefixed with "::", then adds a banner line followed by the WriteCsv output for the
 * bookings. After a blank line come a second banner and the WriteCsv output for the accounts. A
 * failed WriteCsv ends the method with that error and returns no partial lines.
 */
using ZalnoMex.Interfaces;
using ZalnoMex.Objects;
using Utilities;
using Utilities.Extension;
using Utilities.Interfaces;
using Utilities.Results;
using static Utilities.Help;

namespace ZalnoMex.Services
{
    public class ExportRenvatecService
    {
        private readonly IStammdatenService _stammdatenService;
        private readonly IBuchungService _buchungService;
        private readonly IKontenService _kontenService;
        private readonly IDateTimeNowService _dateTimeNowService;
        private readonly IMandantPathService _mandantPathService;

        public ExportRenvatecService(IStammdatenService stammdatenService, IBuchungService buchungService,
            IKontenService kontenService, IDateTimeNowService dateTimeNowService, IMandantPathService mandantPathService)
        {
            _stammdatenService = stammdatenService;
            _buchungService = buchungService;
            _kontenService = kontenService;
            _dateTimeNowService = dateTimeNowService;
            _mandantPathService = mandantPathService;
        }

        /// <summary>
        /// Exportiert Buchungsdaten und Kontendaten in das RENVATEC CSV-Format und gibt es als string zurück
        /// </summary>
        public async Task<Result<List<string>>> ExportCsv()
        {
            var fst = await _stammdatenService.GetFst();
            var buchungen = await _buchungService.GetBuchungen();
            var konten = await _kontenService.GetKonten();
            var info = new List<string>
            {
                ":::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::",
                ":: Text Export Datei der Finanzbuchhaltung MicroBüro",
                "::",
                $":: Anzahl Buchungen: {buchungen.Count}" + "",
                $":: Mandant:          {fst.MandantenAdresse.Name} ({fst.SelectedNr})",
                $":: Wirtschaftsjahr:  {fst.Wj}",
                $":: Anzahl Konten:    {konten.Count}"
            };

            var pfad = await _mandantPathService.GetMandPfad();
            // Only the last three parts of the client path are shown; a shorter path is shown
            // whole.
            info.Add($":: Pfad:             {pfad[^3..]}");

            // The date uses ToShortDateString, which follows the current culture, while the time
            // is formatted with Konstanten.CultureInfo.
            info.Add(":: Datum, Zeit:      " + _dateTimeNowService.GetDateNow().ToShortDateString() + ", " +
                     _dateTimeNowService.GetDateTimeNow().ToString("HH:mm:ss", Konstanten.CultureInfo));
            info.Add("");
            info.Add("");
            // The booking banner takes the digit count from fst.Stellen and appends fst.Ktr to
            // SKR0, so Ktr 4 gives SKR04.
            info.Add(
                $"*** RENVATEC GmbH *** Buchung Export/Import *** Format Version 1.4 *** {fst.Stellen}-stellig, SKR0{fst.Ktr}, WIN *****************");
            // Rows are numbered from 1 by their position. Unlike ExportDatevService, the amount
            // keeps its sign and the contra account uses GgKonto.WithExplicitStk.
            var erg = WriteCsv(buchungen.Select((b, i) => new RenvatecCsvBuchungZeile
            {
                Nr = i + 1,
                Betrag = b.Betrag.InEur,
                GgKto = b.GgKonto.WithExplicitStk,
                KSt = b.Kst.ToString(),
                Beleg = b.Beleg.Replace("\n", "").Replace("\r", ""),
                Datum = b.Date.ToShortDateString(),
                Konto = b.Konto,
                Skonto = b.Skonto,
                SkontoKonto = b.SkKonto,
                Abr = b.Abr,
                Kommentar = b.Comment.Replace("\n", "").Replace("\r", ""),
                Faelligkeit = b.Faellig > Konstanten.MinDate ? b.Faellig.ToLongDateString() : "",
                Valuta = "",
                UStId = b.UstId,
                Altteile = ""
            }));
            if (!erg.Success) return Result.Fail<List<string>>(erg.Error);
            info.AddRange(erg.Value);

            // Each account row is filled from the account's address data. Bank, Anschrift,
            // TelNummern and WebAdressen are dereferenced directly, so each must be present on
            // every account.
            var kData = konten.Select(kto => new RenvatecCsvKontoZeile
            {
                Konto = kto.Nummer,
                Listenname = kto.Text,
                Bank = kto.Adr.Bank.BankName,
                Blz = kto.Adr.Bank.Blz,
                Bankkto = kto.Adr.Bank.KtoNr,
                Inhaber = kto.Adr.Bank.Inhaber,
                Zahlungsart = kto.Adr.Zahlungsart,
                An = kto.Adr.Anschrift.Anrede,
                Titel = kto.Adr.Anschrift.Titel,
                Vorsatz = kto.Adr.Anschrift.Vorsatz,
                Vorname = kto.Adr.Anschrift.Vorname,
                Name1 = kto.Adr.Anschrift.Name1,
                Name2 = kto.Adr.Anschrift.Name2,
                Name3 = kto.Adr.Anschrift.Name3,
                Strasse = kto.Adr.Anschrift.Strasse,
                Plz = kto.Adr.Anschrift.Plz,
                Ort = kto.Adr.Anschrift.Ort,
                Suchbegriffe = kto.Adr.Such.Replace("\n", "").Replace("\r", ""),
                Ansprp = kto.Adr.AnsprP,
                TelGeschaeftl = kto.Adr.TelNummern.Geschaeftl,
                Email = kto.Adr.WebAdressen.Email,
                Homepage = kto.Adr.WebAdressen.Internetseite,
                Anrede1 = kto.Adr.Anrede1,
                Anrede2 = kto.Adr.Anrede2
            });
            info.Add("");
            info.Add(
                "*** RENVATEC GmbH *** Konten Export/Import **** Format Version 1.3 *** 5-stellig, SKR03 **********************");
            // WriteCsv is called here without a header argument; the banner line added just before
            // it precedes the rows.
            erg = WriteCsv(kData);
            if (!erg.Success) return Result.Fail<List<string>>(erg.Error);
            info.AddRange(erg.Value);

            return Result.Ok(info);
        }
    }
}
