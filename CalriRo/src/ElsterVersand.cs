/*
 * Returns true only when the relay accepted the data set. Certificate, licence and confirmation
 * are checked first, and a refusal at any of them returns false before anything is sent. The
 * transfer runs as a local function inside a busy dialog. That function turns a failed connection,
 * an exception or an unaccepted answer into an UstvaSendError, so the caller only branches on the
 * dialog's result.
 */
using BaseForms;
using Utilities;
using Utilities.Extension;
using Utilities.Interfaces;
using Utilities.Results;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using static ZalnoMex.Services.UstvaSendService;

namespace CalriRo;

/// <summary>
/// Sends an ELSTER data set other than the UStVA (ZM, E-Bilanz) through the relay the way UstvaSend
/// and UstvaSendService send the UStVA: certificate file, licence check (the test tax number
/// excepted), the question "Versand über Server", the busy dialog and the server's answer. The
/// tax office's PDF goes to ericprint.pdf of the client, an error answer to eric/antwort.xml.
/// </summary>
internal static class ElsterVersand
{
    public static async Task<bool> Senden(IWin32Window owner, string was, string daten, string datenart, bool testmerker,
        string zertifikatPfad, string zertifikatPin, Fst fst, ILizenzService lizenzService, IEricSendService ericSendService,
        IPathService pathService, IMandantPathService mandantPathService)
    {
        var zertifikat = pathService.Create(zertifikatPfad);
        if (!zertifikat.FileExists())
        {
            MessageBox.Show(owner, "Bitte geben Sie ein gültiges Zertifikat an.", "Ungültiges Zertifikat",
                MessageBoxButtons.OK, MessageBoxIcon.Information);
            return false;
        }

        // The licence is queried for every client, but with the test tax number the answer is
        // ignored and sending goes on even when it is refused.
        var (erlaubt, lizenzText) = await lizenzService.IsTransmissionAllowed(fst.Wj);
        if (fst.MandantenAdresse.StNr != Konstanten.TestStnr && !erlaubt)
        {
            MessageBox.Show(owner, lizenzText, "Fehler bei Versand", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return false;
        }

        if (MessageBox.Show(owner, "Der Versand erfolgt über den firmeninternen Server. Dabei wird das Zertifikat verschlüsselt an unseren Server versendet.",
                "Versand über Server", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
            return false;

        // Captures the certificate path, data and year so the busy dialog can run the transfer
        // without arguments.
        async Task<ResultBase<EricServerResponseObject, UstvaSendError>> Sende()
        {
            try
            {
                // The certificate bytes are read inside the try, so a read error surfaces as a
                // transfer error rather than escaping the dialog.
                var res = await ericSendService.SendenViaServer(daten, testmerker, await zertifikat.ReadAllBytesAsync(), zertifikatPin, fst.Wj, datenart);
                if (!res.Success)
                    return Result.Fail(new UstvaSendError("Es konnte keine Verbindung hergestellt werden. Bitte stellen Sie sicher, dass eine Internetverbindung besteht.",
                        "Fehler bei der Übertragung", true));

                // The server answers "ok" (or the ERiC text for it) when the tax office accepted the data.
                if (res.Value.RueckgabeStr != "ok" && res.Value.RueckgabeStr != "Verarbeitung fehlerfrei.")
                    return Result.Fail(new UstvaSendError($"{was} konnte nicht erfolgreich übermittelt werden.\n\nEric-Fehlercode: {res.Value.RueckgabeStr}\n\nEric-Rückgabe: \n{res.Value.Fehlertext}",
                        "Fehler bei der Übertragung", true, res.Value.ServerAntwortXml));
                return res;
            }
            catch (Exception e)
            {
                // The innermost exception is shown because outer wrappers tend to carry only a
                // generic message.
                return Result.Fail(new UstvaSendError(e.GetInnermostException().Message, "Fehler bei der Übertragung", true));
            }
        }

        using var form = new WorkingDlgBase<EricServerResponseObject, UstvaSendError>($"{was} wird gesendet. Dies kann einige Minuten dauern.", Sende,
            new("Noch am arbeiten", "Noch am arbeiten", false, null));
        form.ShowDialog(owner);
        var ergebnis = form.Result;

        if (!ergebnis.Success)
        {
            MessageBox.Show(owner, ergebnis.Error.Message, ergebnis.Error.Title, MessageBoxButtons.OK,
                ergebnis.Error.IsError ? MessageBoxIcon.Error : MessageBoxIcon.Information);
            // Only the rejected-answer case carries AntwortXml; connection failures and exceptions
            // have none, so nothing is written or opened for them. The file goes under the base
            // path, not the client folder.
            if (!string.IsNullOrWhiteSpace(ergebnis.Error.AntwortXml))
                (await pathService.BasePfad.Append("eric", "antwort.xml").WriteAllTextAsync(ergebnis.Error.AntwortXml!)).StartProcess("notepad.exe");
            return false;
        }

        // The PDF arrives Base64-encoded and is written for test runs too, since testmerker only
        // changes the message below.
        await (await mandantPathService.GetMandPfad()).Append("ericprint.pdf").WriteAllBytesAsync(Convert.FromBase64String(ergebnis.Value.Pdf!));
        MessageBox.Show(owner, testmerker ? "Daten werden nicht versendet; es wurde nur ein Testlauf durchgeführt." : $"{was} versendet.\nEmpfang von der Annahmestelle bestätigt.",
            testmerker ? "Testlauf erfolgreich" : "Versand erfolgreich", MessageBoxButtons.OK, MessageBoxIcon.Information);
        return true;
    }
}
