/*
 * Sends XML data to a remote server as a JSON POST and returns the parsed response.
 * SendenViaServer checks the certificate, reads client master data from IStammdatenService to fill
 * the customer, registration and tax numbers, Base64-encodes the XML and the certificate, and
 * posts everything to the "abschluss" path under Konstanten.EricAdresse. A response counts as
 * usable only when both RueckgabeStr and Pdf are present.
 */
using Flurl;
using Flurl.Http;
using ZalnoMex.Interfaces;
using Utilities;
using Utilities.Extension;
using Utilities.Results;

namespace ZalnoMex.Services
{
    public class EricSendService : IEricSendService
    {
        private readonly IStammdatenService _stammdatenService;

        public EricSendService(IStammdatenService stammdatenService)
        {
            _stammdatenService = stammdatenService;
        }

        /// <summary>
        /// Send the xml via ERIC-Server
        /// </summary>
        /// <param name="xmlDaten">Xml that should be send</param>
        /// <param name="testmerker">Testbuch?</param>
        /// <param name="zertifikat">Zertifikat als byte[]</param>
        /// <param name="zertifikatPin">Pin fürs Zertifikat</param>
        /// <param name="wj">Für welches WJ gilt es</param>
        /// <param name="datenart">Datenart</param>
        /// <returns>Result mit Serverantwort oder Error</returns>
        public async Task<Result<EricServerResponseObject>> SendenViaServer(string xmlDaten, bool testmerker, byte[] zertifikat, string zertifikatPin, int wj, string datenart)
        {
            // Only a real submission needs a certificate; with testmerker set, an empty
            // certificate array gets past this check.
            if (!testmerker)
                if (zertifikat.Length == 0) return Result.Fail<string>("Zertifikat existiert nicht");

            var fst = await _stammdatenService.GetFst();

            var adr = Konstanten.EricAdresse.AppendPathSegment("abschluss");
            var erg = await adr.PostJsonAsync(new
            {
                Daten = xmlDaten.ToBase64(),
                Datenart = datenart,
                WJ = wj,
                Testmerker = testmerker,
                Zertifikat = zertifikat.ToBase64(),
                ZertifikatPin = zertifikatPin,
                KdNr = fst.MandantenAdresse.KdNr,
                RegNr = fst.MandantenAdresse.RegNr,
                StNr = fst.MandantenAdresse.StNr
            }).ReceiveJson<EricServerResponseObject>();

            if (erg?.RueckgabeStr == null || erg.Pdf == null)
                return Result.Fail<string>("Keine korrekte Serverantwort");

            // A status other than "ok" still returns a successful Result, so callers must inspect
            // RueckgabeStr. When the server sent no Fehlertext, the text is taken from the Text
            // element inside FehlerRegelpruefung in the returned XML.
            if (erg.RueckgabeStr != "ok")
                if (string.IsNullOrEmpty(erg.Fehlertext))
                    if (!string.IsNullOrEmpty(erg.RueckgabeXml))
                        erg.Fehlertext = erg.RueckgabeXml?.GetXmlTag("FehlerRegelpruefung")?.GetXmlTag("Text");

            return Result.Ok(erg);
        }
    }
}
