/*
 * Each test builds its own client through TestClient.CreateAsync from a name, a year, extra
 * container registrations and one or more seed bookings, then resolves services from that client
 * and checks what they fetched or wrote. Only the services a test needs are registered on its
 * client. The tax-office send tests drive forms through DruckDlgTests.Oeffnen, filling fields and
 * clicking buttons in the callback, and check the messages returned. Before sending, a PKCS#12
 * certificate is made with openssl in the client's base folder. The tests share no state beyond
 * this class's booking date.
 */
using System.Diagnostics;
using NodaTime;
using SimpleInjector;
using SimpleInjector.Diagnostics;
using Utilities;
using Utilities.Extension;
using Utilities.Interfaces;
using ZalnoMex;
using ZalnoMex.Auswertung.Print;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using ZalnoMex.Services;
using ZalnoMex.ValueObjects;

namespace CalriRo.Tests;

/// <summary>
/// The jobs that call outside servers, against their stand-ins on 127.0.0.1 (stubs/Servers, started
/// by .ci/test, which points the program at them through the CALRIRO_*_URL variables).
/// </summary>
public class ServerTests
{
    /// <summary>
    /// Booking and rate date for every seed booking here; its month is the key the rate cache uses.
    /// </summary>
    private static readonly LocalDate Maerz = new(2021, 3, 17);

    [Fact]
    public async Task ForeignCurrencyBooking_TakesTheEcbRateOfItsMonth_AndIsBookedInEuro()
    {
        // Seeds one booking of 119 on 1200 against 8400 and puts the real exchange-rate service on
        // this client.
        var client = await TestClient.CreateAsync("s1", 2021, c => c.Register<IWechselkursService, WechselkursService>(),
            (1200, 8400, 119m, Maerz, "Erlöse"));
        var stamm = client.Get<IStammdatenService>();
        // From here the client's currency is CHF, so the rate lookup and FromForeign below work in
        // CHF.
        await stamm.Set(f => f.Waehrung, "CHF");
        var kurse = client.Get<IWechselkursService>();

        // the first rate from the 2nd of the month on, kept for the month
        var kurs = await kurse.GetWechselkurs(Maerz);
        // The rate is kept per currency and per month, keyed "yyyy-MM", in the client's base data.
        Assert.Equal(1.1010m, kurs.Value);
        Assert.Equal(1.1010m, (await stamm.GetFst()).Wechselkurse["CHF"]["2021-03"]);

        // booked as the entry line books it: 110,10 CHF are 100 €
        var fst = await stamm.GetFst();
        // FromForeign turns the foreign amount into euro with the rate: 110.10 / 1.1010 = 100.
        var bu = await client.Get<IBuchungCreationService>().CreateBuch(new BuArgs(fst.Stellen, 1200, Gegenkonto.From(fst.Stellen, 8400),
            BuchungsBetrag.FromForeign(110.10m, fst.Waehrung, kurs.Value), Maerz, fst.AktAbrNr));
        // The booking error's message is the assertion text, so a refused booking shows its
        // reason.
        Assert.True(bu.Success, bu.Error.EMessage);
        Assert.Equal(100m, bu.Value.Betrag.InEur);

        // a month the ECB has no rate for is refused
        Assert.False((await kurse.GetWechselkurs(new LocalDate(2021, 6, 15))).Success);
    }

    /// <summary>
    /// "Ausgabe" > "UStVA" > "Senden" with the test tax number and a certificate made here: a wrong
    /// PIN gives the relay's error; "TEST" sends a test case, the
    /// relay's protocol is kept as ericprint.pdf and the UStVA protocol shown.
    /// </summary>
    [Fact]
    public async Task UstvaSend_KeepsTheRelaysProtocol_AndShowsItsErrorForAWrongPin()
    {
        // Registers the whole send chain (tax offices, ELSTER, ERiC sending, UStVA send, Fibu,
        // protocol print) and both dialogs, and seeds a gross 1190 booking at 19 %.
        var client = await TestClient.CreateAsync("s2", 2021, c =>
        {
            c.Register<IFinanzamtService, FinanzamtService>();
            c.Register<IElsterService, ElsterService>();
            c.Register<IEricSendService, EricSendService>();
            c.Register<IUstvaSendService, UstvaSendService>();
            c.Register<IFibu, Fibu>();
            c.Register<PrintUstvaService>();
            foreach (var form in new[] { typeof(UstvaDlg), typeof(UstvaSend) })
            {
                // Each dialog is a transient registration; without the suppression, the
                // container's verification would report a disposable transient component.
                var reg = Lifestyle.Transient.CreateRegistration(form, c);
                reg.SuppressDiagnosticWarning(DiagnosticType.DisposableTransientComponent, "FormOpener disposes");
                c.AddRegistration(form, reg);
            }
        }, (1200, 8400, 1190m, Maerz, "Erlöse 19 %"));
        var stamm = client.Get<IStammdatenService>();
        var fst = await stamm.GetFst();
        // Stores a copy of the client data whose address carries the test tax number.
        await stamm.UpdateFst(fst with { MandantenAdresse = fst.MandantenAdresse with { StNr = Konstanten.TestStnr } });
        // The certificate's PIN is 4711; the first send below gives 1234 to get the PIN error.
        var zertifikat = Zertifikat(client.Get<IPathService>().BasePfad.Path, "4711");

        // Opens UstvaDlg and runs this callback on the forms it brings up, returning the messages
        // shown.
        List<string> Senden(string kennwort, string pin) => DruckDlgTests.Oeffnen<UstvaDlg>(client, f =>
        {
            if (f is UstvaSend && ((ComboBox)f.Controls.Find("finanzamt", true)[0]).Items.Count == 0)
            {
                f.Tag = null; // its Load still waits for the tax-office list: again next time
                return;
            }

            // Password, certificate path and PIN are set on the send form before its send button
            // is clicked.
            if (f is UstvaSend)
            {
                f.Controls.Find("kennwort", true)[0].Text = kennwort;
                f.Controls.Find("zertifikatPfadTextBox", true)[0].Text = zertifikat;
                f.Controls.Find("zertifikatPass", true)[0].Text = pin;
            }

            // Both dialogs have a sendButton, and each is clicked as it comes up.
            if (f is UstvaDlg or UstvaSend)
                ((Button)f.Controls.Find("sendButton", true)[0]).PerformClick();
        }, m => m.Count == 2);

        // The first message names the server route; the second holds the relay's error for the
        // wrong PIN.
        var meldungen = Senden("TEST", "1234");
        Assert.StartsWith("Versand über Server: ", meldungen[0]);
        Assert.Contains("Eric-Fehlercode: ERIC_CRYPT_E_PIN_WRONG\n\nEric-Rückgabe: \nDas Zertifikat lässt sich mit dieser PIN nicht öffnen.", meldungen[1]);
        var ericprint = (await client.Get<IMandantPathService>().GetMandPfad()).Append("ericprint.pdf");
        // A failed send leaves no protocol file behind.
        Assert.False(ericprint.FileExists());

        // With the right PIN and password "TEST" the relay runs a test case and sends no data.
        meldungen = Senden("TEST", "4711");
        Assert.StartsWith("Testlauf erfolgreich: Daten werden nicht versendet;", meldungen[1]);
        // Reading the PDF bytes as Windows-1252 lets its text operators be searched as plain
        // strings.
        var pdf = System.Text.Encoding.GetEncoding(1252).GetString(await ericprint.ReadAllBytesAsync());
        Assert.StartsWith("%PDF", pdf);
        Assert.Contains("(Steuernummer: 9198081508152)", pdf);
        // Kz81 is the net amount at 19 %: 1190 / 1.19 = 1000.
        Assert.Contains("(Kz81: 1000)", pdf);
        var param = await client.Get<IParamService>().Get();
        Assert.Contains(param.UstvaTransfer + ")", pdf); // the ticket without leading zeros
        // The send time is stored in the parameters along with the transfer ticket.
        Assert.Equal(DateTime.Today, param.UstvaSendezeit.Date);
        // The UStVA protocol is printed to Druck.rtf in the base folder and names the same ticket.
        var protokoll = await client.Get<IPathService>().BasePfad.Append("Druck", "Druck.rtf").ReadAllTextAsync();
        Assert.Contains("USTVA-KONTENNACHWEIS", protokoll);
        Assert.Contains(param.UstvaTransfer, protokoll);
    }

    /// <summary>
    /// "ZM und 1/11" > "ZM" > "Senden" as a test case: the relay takes the EU customer's line and
    /// answers with its protocol, kept as ericprint.pdf.
    /// </summary>
    [Fact]
    public async Task ZmSend_AsTestCase_KeepsTheRelaysProtocol()
    {
        // Seeds a 1000 booking on account 10001, the customer that the ZM reports.
        var client = await TestClient.CreateAsync("s6", 2021, c =>
        {
            c.Register<IFinanzamtService, FinanzamtService>();
            c.Register<IElsterService, ElsterService>();
            c.Register<IEricSendService, EricSendService>();
            c.Register<IFibu, Fibu>();
            var reg = Lifestyle.Transient.CreateRegistration(typeof(ZmDlg), c);
            reg.SuppressDiagnosticWarning(DiagnosticType.DisposableTransientComponent, "FormOpener disposes");
            c.AddRegistration(typeof(ZmDlg), reg);
        }, (10001, 8125, 1000m, Maerz, "Lieferung Wien"));
        var konten = client.Get<IKontenService>();
        // The ZM only lists customers with a VAT ID, so account 10001 gets an address with one.
        await konten.SetKontoAdresse((await konten.GetKto(10001))!, new Adresse { KdNr = "10001", Name = "Bau Nord", UstId = "ATU12345678" });
        var stamm = client.Get<IStammdatenService>();
        var fst = await stamm.GetFst();
        await stamm.UpdateFst(fst with { MandantenAdresse = fst.MandantenAdresse with { StNr = Konstanten.TestStnr } });
        var zertifikat = Zertifikat(client.Get<IPathService>().BasePfad.Path, "4711");

        var meldungen = DruckDlgTests.Oeffnen<ZmDlg>(client, f =>
        {
            ((RadioButton)f.Controls.Find("jahrRadioButton", true)[0]).Checked = true;
            f.Controls.Find("zertifikatPfadTextBox", true)[0].Text = zertifikat;
            f.Controls.Find("zertifikatPass", true)[0].Text = "4711";
            ((CheckBox)f.Controls.Find("testCheckBox", true)[0]).Checked = true;
            ((Button)f.Controls.Find("sendButton", true)[0]).PerformClick();
        }, m => m.Count == 2);
        Assert.StartsWith("Testlauf erfolgreich: ", meldungen[1]);
        var pdf = System.Text.Encoding.GetEncoding(1252).GetString(await (await client.Get<IMandantPathService>().GetMandPfad()).Append("ericprint.pdf").ReadAllBytesAsync());
        Assert.Contains(@"(Übertragungsprotokoll ZM \(Testfall\))", pdf);
        // The protocol shows the VAT ID without its two-letter country prefix.
        Assert.Contains("U12345678", pdf);
    }

    /// <summary>
    /// A test certificate (.pfx) made with openssl, as the tax office's would be: key and
    /// certificate under the PIN.
    /// </summary>
    private static string Zertifikat(string dir, string pin)
    {
        // The first run makes a self-signed RSA key and certificate valid for two days, the second
        // packs both into test.pfx under the PIN.
        foreach (var args in new[]
                 {
                     "req -x509 -newkey rsa:2048 -nodes -subj /CN=Test -days 2 -keyout key.pem -out cert.pem",
                     $"pkcs12 -export -in cert.pem -inkey key.pem -out test.pfx -passout pass:{pin}"
                 })
        {
            // Both runs write their files into dir, the working directory given to openssl.
            using var p = Process.Start(new ProcessStartInfo("openssl", args) { WorkingDirectory = dir, UseShellExecute = false, RedirectStandardError = true })!;
            // Standard error is read to its end before WaitForExit, so a full pipe cannot block
            // openssl.
            p.StandardError.ReadToEnd();
            p.WaitForExit();
            // Any nonzero exit fails the test here, before a send uses a missing certificate.
            Assert.Equal(0, p.ExitCode);
        }

        return Path.Combine(dir, "test.pfx");
    }

    [Fact]
    public async Task TaxOffices_ComeFromTheRelay()
    {
        // Only the tax-office service is added, so the list has to come from the relay.
        var client = await TestClient.CreateAsync("s3", 2021, c => c.Register<IFinanzamtService, FinanzamtService>());
        var finanzamt = client.Get<IFinanzamtService>();
        var liste = await finanzamt.GetFinanzaemter();
        // The relay's list has as many offices as the static ElsterFinanzaemter.Finanzaemter2
        // table.
        Assert.Equal(ElsterFinanzaemter.Finanzaemter2.Length, liste.Count);
        Assert.Contains(liste, x => x.BuFaNr == 9241 && x.Name == "Nürnberg-Zentral");

        // the office from the tax number's last digits and the postcode
        Assert.Equal(9241, await finanzamt.GetFinanzamtHeuristisch(241, 90403));
    }

    [Fact]
    public async Task UpdateCheck_ComparesTheServersVersionWithThisOne()
    {
        // The update service is a singleton, so both GetNewestVersion calls go to one instance.
        var client = await TestClient.CreateAsync("s4", 2021, c => c.RegisterSingleton<IUpdateService, UpdateService>());
        var update = client.Get<IUpdateService>();
        // A newer version is reported only when the server's version is above Konstanten.Version.
        Assert.True(await update.GetNewestVersion() > Konstanten.Version);
        Assert.Equal($"Eine aktuellere Version({await update.GetNewestVersion()}) wurde gefunden.", await update.CheckVersion());
    }

    [Fact]
    public async Task Postcode_GivesItsTown_FromTheListDownloadedOnce()
    {
        // The postcode service is a singleton, and its list file lives in the main folder.
        var client = await TestClient.CreateAsync("s5", 2021, c => c.RegisterSingleton<IPlzService, PlzService>());
        var plz = client.Get<IPlzService>();
        // A postcode missing from the list gives an empty town, not an error.
        Assert.Equal(("Dresden", "München", ""), (await plz.GetOrtFromPlz("01067"), await plz.GetOrtFromPlz("80331"), await plz.GetOrtFromPlz("99999")));
        // After the lookups the downloaded list is on disk, where later lookups can read it.
        Assert.True(client.Get<IPathService>().GetMainPfad().Append("zuordnung_plz_ort.csv").FileExists());
    }
}
