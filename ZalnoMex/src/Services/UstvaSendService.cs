/*
 * Sends an UStVA for a Zeitraum to ELSTER through a relay server, then copies receipt details into
 * the parameter object and builds a print protocol. Send runs its guards in a fixed order: the
 * period type, the booking-date mode, the fiscal-year range and the licence. Only then does it
 * build the XML, ask the user to confirm and transmit. After transmission it checks the ERiC
 * return text and reads the EingangsDatum, TransferTicket and Testmerker tags from the reply.
 * Every outcome is returned as a Result carrying either UstvaSendResult or UstvaSendError.
 * Exceptions thrown during XML creation and sending are turned into errors instead of propagating.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using ZalnoMex.Auswertung.Print;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using ZalnoMex.Objects;
using MigraDocCore.DocumentObjectModel;
using Newtonsoft.Json;
using Utilities;
using Utilities.Extension;
using Utilities.Results;

namespace ZalnoMex.Services;

public class UstvaSendService : IUstvaSendService
{
    private readonly IStammdatenService _stammdatenService;
    private readonly ILizenzService _lizenzService;
    private readonly IParamService _paramService;
    private readonly IElsterService _elsterService;
    private readonly IEricSendService _ericSendService;
    private readonly PrintUstvaService _printUstvaService;

    public UstvaSendService(IStammdatenService stammdatenService, ILizenzService lizenzService, IParamService paramService,
                            IElsterService elsterService, IEricSendService ericSendService, PrintUstvaService printUstvaService)
    {
        _stammdatenService = stammdatenService;
        _lizenzService = lizenzService;
        _paramService = paramService;
        _elsterService = elsterService;
        _ericSendService = ericSendService;
        _printUstvaService = printUstvaService;
    }

    /// <summary>
    /// A kennwort of "TEST", compared case-insensitively, switches to test mode. messageBox
    /// receives a message and a title and returns whether the user agreed to send.
    /// </summary>
    public async Task<ResultBase<UstvaSendResult, UstvaSendError>> Send(string kennwort, Zeitraum zeitraum, byte[] zertifikat, string zertifikatPin,
                                                                        bool mNachBuchungsdatum, Func<string, string, Task<bool>> messageBox)
    {
        if (zeitraum.IsJahr())
        {
            return Result.Fail(new UstvaSendError("Sie haben <Jahr (Kontrolle)> angekreuzt. USt-Jahresvoranmeldung gibt es nicht. Bitte berichtigen oder Ausgabe <Word> wählen.",
                                                  "Zeitraum <Jahr (Kontrolle)> nicht erlaubt", false));
        }

        if (mNachBuchungsdatum)
        {
            return Result.Fail(new UstvaSendError("Sie haben <Nach Buchungsdatum> angekreuzt. Das Versenden der UStVA nach Buchungsdatum ist in dieser Programmversion nicht vorgesehen. Bitte verwenden Sie das Programm 'ElsterFormular' der Finanzverwaltung: www.elster.de",
                                                  "Versenden der UStVA nach Buchungsdatum nicht möglich", false));
        }

        var fst = await _stammdatenService.GetFst();
        // Fiscal years before 2014 are rejected before any licence or network call.
        if (fst.Wj < 2014)
        {
            return Result.Fail(new UstvaSendError("Der Versand der UStVA ist für das WJ " + fst.Wj + " mit diesem Program nicht möglich.", "Versand der UStVA", false));
        }

        // GetRegNr is awaited before Jahresversion is read; its result is not used here.
        await _lizenzService.GetRegNr();
        // A fiscal year at most one past the licence's Jahresversion is accepted. For example,
        // with Jahresversion 2023, WJ 2024 passes and WJ 2025 is rejected.
        if (fst.Wj > _lizenzService.Jahresversion() + 1)
        {
            return Result.Fail(new UstvaSendError("Versand per Elster für dieses WJ noch nicht möglich. Bitte Update durchführen.", "Fehler bei Versand",
                                                  true));
        }

        var (isTransmissionAllowed, lizenzResponse) = await _lizenzService.IsTransmissionAllowed(fst.Wj);

        // The transmission-permission check is skipped when the client's StNr equals
        // Konstanten.TestStnr.
        if (fst.MandantenAdresse.StNr != Konstanten.TestStnr && !isTransmissionAllowed)
            return Result.Fail(new UstvaSendError(lizenzResponse, "Fehler bei Versand", false));

        var param = await _paramService.Get();
        // UstvaSendezeit is reset before sending, so it stays default unless a valid EingangsDatum
        // is parsed later.
        param.UstvaSendezeit = default;
        var testmerker = kennwort.Equals("TEST", StringComparison.InvariantCultureIgnoreCase);
        EricServerResponseObject res;
        string eric;
        string antwortXml;
        string rueckgabe;
        try
        {
            var resultXml = await _elsterService.ElsterMakeXml(zeitraum, false, false, param.UstvaBerichtigt,
                                                               param.UstvaBelege, param.UstvaKz26, param.UstvaKz29, default, testmerker);
            if (!resultXml.Success)
            {
                return Result.Fail(new UstvaSendError(resultXml.Error, "Ein Fehler ist aufgetreten", false));
            }

            var xmlDaten = resultXml.Value;

            // The generated XML is wrapped in a DatenTeil element before it is sent.
            xmlDaten = "<DatenTeil>" + xmlDaten + "</DatenTeil>";
            if (!await messageBox.Invoke("Der Versand erfolgt über den firmeninternen Server. Dabei wird das Zertifikat verschlüsselt an unseren Server versendet.",
                                         "Versand über Server"))
            {
                // When the user declines, the error has empty texts and IsError false, which is
                // how a cancel differs from real failures.
                return Result.Fail(new UstvaSendError("","",false));
            }

            var ericSendenResult = await _ericSendService.SendenViaServer(xmlDaten, testmerker, zertifikat, zertifikatPin, fst.Wj, "UStVA");
            if (!ericSendenResult.Success)
                return Result.Fail(new UstvaSendError("Es konnte keine Verbundung hergestellt werden. Bitte stellen Sie sicher, dass eine Internetverbindung besteht.",
                                                      "Fehler bei der Übertragung", true));

            res = ericSendenResult.Value;
            eric = res.RueckgabeStr;
            antwortXml = res.ServerAntwortXml ?? "";
            rueckgabe = res.RueckgabeXml ?? "";
        }
        catch (Exception e) when (e.Message == "Error reading JObject from JsonReader. Path '', line 0, position 0.")
        {
            return Result.Fail(new UstvaSendError("Der Server konnte nicht erreicht werden. Bitte stellen Sie sicher, dass Ihre Internetverindung funktioniert",
                                                  "Fehler bei der Übertragung", true));
        }
        catch (Exception e)
        {
            // Any other exception is reduced to the message of its innermost exception.
            return Result.Fail(new UstvaSendError(e.GetInnermostException().Message, "Fehler bei der Übertragung",
                                                  true));
        }

        // Only these two ERiC return texts count as success. Any other text becomes an error that
        // carries Fehlertext and the server's answer XML.
        if (eric != "ok" && eric != "Verarbeitung fehlerfrei.")
        {
            return Result.Fail(new UstvaSendError("UStVA konnte nicht erfolgreich übermittelt werden.\n\nEric-Fehlercode: " + eric + "\n\nEric-Rückgabe: \n" +
                                                  res.Fehlertext, "Fehler bei der übertragung", true, antwortXml));
        }

        var dt = rueckgabe.GetXmlTag("<EingangsDatum>");
        // The receipt time is stored only when the tag holds exactly 14 characters matching
        // yyyyMMddHHmmss under the invariant culture; otherwise it stays default.
        if (dt.Length == 14 && DateTime.TryParseExact(dt, "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out var d1))
        {
            param.UstvaSendezeit = d1;
        }

        param.UstvaTransfer = "";
        dt = rueckgabe.GetXmlTag("<TransferTicket>");
        var len = dt.Length;
        // The transfer value is kept only for lengths 11 to 39, with leading zeros removed. For
        // example, a 12-character value with three leading zeros is stored as its last nine
        // characters.
        if (len > 10 && len < 40)
        {
            dt = dt.TrimStart('0');
            param.UstvaTransfer = dt;
        }

        dt = rueckgabe.GetXmlTag("<Testmerker>");
        // ScheckKto gets the Testmerker value only on an exact match with this literal and is
        // cleared otherwise.
        param.ScheckKto = dt == "700000004" ? "700000004" : "";

        // The protocol is printed after transmission, so a print failure returns an error even
        // though the data has already been sent.
        var printDocResult = await _printUstvaService.Print(zeitraum, true, testmerker);
        if (!printDocResult.Success) return Result.Fail(new UstvaSendError("Protokoll konnte nicht erstellt werden", "Fehler", true));
        var doc = printDocResult.Value;

        // Both outcomes carry the printed document and the server's Pdf; only the message and
        // title depend on test mode.
        if (!testmerker) return Result.Ok(new UstvaSendResult("Konsolidierte UStVA versendet.\nEmpfang von der Annahmestelle bestätigt.\n\nZu konsolidierter UStVA ggf. die Kontennachweise\nder einzelnen Mandanten ablegen.\n\nProtokoll der konsolidierten UStVA wird in Word angezeigt.\n",
                                                              "Versand erfolgreich", testmerker, doc, res.Pdf));
        return Result.Ok(new UstvaSendResult("Daten werden nicht versendet;\nEs wird nur ein Test-Protokoll angezeigt.\n\nZu konsolidierter UStVA ggf. die Kontennachweise\nder einzelnen Mandanten ablegen.\n\nProtokoll der konsolidierten UStVA wird in Word angezeigt.\n",
                                                        "Testlauf erfolgreich", testmerker, doc, res.Pdf));
    }

    /// <summary>
    /// AntwortXml is set only for ERiC rejections; IsError false marks user-correctable or
    /// cancelled cases.
    /// </summary>
    public record UstvaSendError(string Message, string Title, bool IsError, string AntwortXml = null);

    public record UstvaSendResult(string Message, string Title, bool Testmerker, Document Doc, string Pdf = null);
}
