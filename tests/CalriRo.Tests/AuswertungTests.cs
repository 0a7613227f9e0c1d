using System.Text.RegularExpressions;
using MigraDocCore.DocumentObjectModel;
using NodaTime;
using SimpleInjector;
using Utilities.Extension;
using Utilities.Interfaces;
using Utilities.Results;
using ZalnoMex;
using ZalnoMex.Auswertung.Builder;
using ZalnoMex.Auswertung.Print;
using ZalnoMex.Auswertung.Services;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using ZalnoMex.Objects;
using ZalnoMex.Services;

namespace CalriRo.Tests;

public class AuswertungTests
{
    private static readonly LocalDate Maerz = new(2021, 3, 10);

    /// <summary>
    /// SKR03, 2021: revenue 1.190 at 19 % to the bank, a cash sale of 107 at 7 %, goods for 238 with
    /// 19 % input VAT from the bank, office supplies for 59,50 paid in cash (key 9 on the counter
    /// account). Net: revenue 1.100, expenses 250, profit 850; VAT 197 less input VAT 47,50.
    /// </summary>
    private static async Task<TestClient> NewClient(string nr, params (long, long, decimal, LocalDate, string)[] more)
    {
        var client = await TestClient.CreateAsync(nr, 2021, Register,
            [(1200, 8400, 1190m, Maerz, "Erlöse 19 %"), (1000, 8300, 107m, Maerz, "Barverkauf 7 %"),
                (1200, 3400, -238m, Maerz, "Wareneingang"), .. more]);
        await client.Get<IKontenService>().AddKonto(new KtoArgs(4930, ""));
        var bar = await client.BookAsync(1000, 904930, -59.50m, Maerz, "Bürobedarf bar");
        Assert.True(bar.Success, bar.Error.EMessage);
        return client;
    }

    private static void Register(Container c)
    {
        c.Register<IFinanzamtService, FinanzamtService>();
        c.Register<IVorlagenService, VorlagenService>();
        c.Register<BilanzBuilderService>();
        c.Register<BilanzBuilder>();
        foreach (var t in new[] { typeof(PrintKontenService), typeof(PrintJournalService), typeof(PrintKasseService),
                     typeof(PrintSusaService), typeof(PrintBwaService), typeof(PrintOposService), typeof(PrintMahnungenRtfService),
                     typeof(PrintGuVService), typeof(PrintGuVKontenService), typeof(PrintEuerService), typeof(PrintUstvaService),
                     typeof(PrintGdpduService) })
            c.Register(t);
    }

    [Fact]
    public async Task Reports_OfASmallClient_AgreeWithItsBookings()
    {
        var client = await NewClient("r1");
        var konten = await client.Get<IKontenService>().GetKonten();
        var buchungen = await client.Get<IBuchungService>().GetBuchungen();

        // SuSa: the total line of the general ledger has no opening balances and equal debit and
        // credit for the year
        var susa = await client.Get<PrintSusaService>().Print(true, true, true, false, false, false);
        Assert.True(susa.Success, susa.Error);
        var summe = susa.Value.csvList.First(x => x.StartsWith(";Summe;")).Split(';');
        Assert.Equal(("", "", "1.594,50", "1.594,50"), (summe[2], summe[3], summe[6], summe[7]));

        // BWA: the lines it computed are kept with the client
        await client.Get<PrintBwaService>().Print(false, false);
        var bwa = (await client.Get<IStammdatenService>().GetFst()).BwaData.Single().Posten.Take(30);
        Assert.Equal(new[] { ("Umsatzerlöse", 1100m), ("Wareneinkauf", -200m), ("Bürokosten", -50m) },
            bwa.Where(x => x.JvzDec != 0).Select(x => (x.Bezeichnung, x.JvzDec)));

        // GuV: items 1 (revenue), 5 (goods) and 8 (costs) give the profit
        var guv = GuvBuilder.GetPosten(konten, buchungen).Posten;
        Assert.Equal(new[] { (1L, 1100m), (5L, -200m), (8L, -50m) }, guv.Select(x => (x.Nummer, x.Umsatz)));
        Assert.Equal(850m, guv.Sum(x => x.Umsatz));

        // UStVA: Kz 81/86 with their tax, input VAT Kz 66, payable Kz 83
        var fst = await client.Get<IStammdatenService>().GetFst();
        var ustva = new UstvaBuilder(fst, buchungen, konten);
        var kz = ustva.GetUstvaBuilder(true, fst.GetAktAbrBis(), Zeitraum.Jahr(2021)).Value;
        Assert.Equal((1000m, 190m), kz.Where(x => x.UmsatzKz == 81).Select(x => (x.Umsatz, x.Steuer)).Single());
        Assert.Equal((100m, 7m), kz.Where(x => x.UmsatzKz == 86).Select(x => (x.Umsatz, x.Steuer)).Single());
        Assert.Equal(47.50m, kz.Single(x => x.SteuerKz == 66).Steuer);
        Assert.Equal(149.50m, ustva.GetKz83(kz));

        // EÜR: cash basis, VAT received and paid included: 1.297 - 297,50
        var euer = await client.Get<PrintEuerService>().Print();
        Assert.True(euer.Success, euer.Error);
        Assert.Equal(999.50m, euer.Value.Item1);

        // E-Bilanz: assets = liabilities + profit, the GuV part ends in the same profit
        var xml = await EBilanz(client, konten, buchungen);
        Assert.Equal(new[] { ("bs.ass", 999.50m), ("bs.eqLiab", 999.50m), ("is.netIncome", 850m) },
            Regex.Matches(xml, @"<de-gaap-ci:(bs\.ass|bs\.eqLiab|is\.netIncome) [^>]*>([-0-9.]+)<").Cast<Match>()
                .Select(m => (m.Groups[1].Value, decimal.Parse(m.Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture))));
        Assert.Contains("privateAccountSP.netIncome decimals=\"2\" contextRef=\"I-2021\" unitRef=\"EUR\">850.00<", xml);
    }

    /// <summary>
    /// The balance sheet with its accounts (BilBuilder): goods for 1.190 more overdraw the bank,
    /// which then stands among the liabilities; the VAT accounts are pooled on the side of their
    /// balance, here the claim of 40,50.
    /// </summary>
    [Fact]
    public async Task BalanceSheet_PutsAnOverdrawnBankAmongTheLiabilities_AndPoolsTheVat()
    {
        var client = await NewClient("r3", (1200, 3400, -1190m, Maerz, "Wareneingang"));
        var builder = new BilBuilder(await client.Get<IStammdatenService>().GetFst(), await client.Get<IKontenService>().GetKonten(),
            await client.Get<IBuchungService>().GetBuchungen(), true, null, false);
        var posten = Enumerable.Range(0, builder.N()).Select(builder.GetZeileFromIdx).Where(z => z.Kto != 0).ToDictionary(z => z.Kto, z => z.Bil);
        Assert.Equal(24121, posten[1200]);
        Assert.Equal([13271, 13271, 13271], new[] { posten[1576], posten[1771], posten[1776] });
    }

    /// <summary>
    /// The balance-sheet items as the balance-sheet dialog hands them to the E-Bilanz: balances by
    /// position (VAT accounts pooled), the profit on the equity side.
    /// </summary>
    private static async Task<string> EBilanz(TestClient client, IReadOnlyList<Kto> konten, IReadOnlyList<Bu> buchungen)
    {
        var stammdaten = client.Get<IStammdatenService>();
        var fst = await stammdaten.GetFst();
        var ma = fst.MandantenAdresse;
        await stammdaten.UpdateFst(fst with { MandantenAdresse = ma with { StNr = "27/123/45678", FaNr = 1127,
            Anschrift = ma.Anschrift with { Name1 = "Muster GmbH", Strasse = "Hauptstr. 1", Plz = "10115", Ort = "Berlin" } } });

        var salden = new SaldoLookup(konten, buchungen);
        var ustPosten = salden.GetUStZahllast() > 0 ? 132700 : 241900;
        KontoPosten Posten(long nr, decimal betrag)
        {
            var p = BilXmlPosten.BilXmlPostenVj.First(x => x.BILXML_NO == nr);
            return new KontoPosten(p.C_NAME, p.NBILXMLPOSNO, p.POSTENTYP, betrag, null);
        }

        var posten = new SortedDictionary<long, KontoPosten>(konten.Where(x => x.Bil != 0 && salden.GetSaldo(x) != 0)
            .GroupBy(x => x.IsUstZahllast() ? ustPosten : x.Bil * 10)
            .ToDictionary(g => g.Key, g => Posten(g.Key, g.Sum(salden.GetSaldo))));
        posten.Add(216410, Posten(216410, -posten.Values.Sum(x => x.Betrag)));

        var builder = await client.Get<BilanzBuilderService>().GetInstance(konten, buchungen, posten);
        var xml = await builder.GetFullXml(true);
        Assert.True(xml.Success, xml.Error);
        Assert.Contains("Gewinn- und Verlustrechnung", xml.Value.Item2);
        // a group's total follows its entries, without item number and letter
        Assert.Contains("  1 b Umsatzerlöse ermäßigter Steuersatz                   100,00\n      Umsatzerlöse                                       1.100,00 #\n", xml.Value.Item2);
        Assert.Contains("Muster GmbH", xml.Value.Item1); // the client's part of the filing
        Assert.Contains(">Hauptstr. 1<", xml.Value.Item1);
        return xml.Value.Item1;
    }
}
