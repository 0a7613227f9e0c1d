/*
 * Tests for the bookkeeping model. Each test builds a Fst and accounts through Ktr, and makes
 * bookings with Bu.TryGetBu. Update.CalcUpdate turns a booking into postings on its accounts,
 * including the tax account. The results are then saved and loaded through the client file path,
 * spread over cost centres by BabRaster, or checked for refusal. All tests derive their client
 * data from the shared Fst2021.
 */
using NodaTime;
using Utilities;
using Utilities.Enums;
using ZalnoMex;
using ZalnoMex.BaseObjects;
using ZalnoMex.BaseObjects.Dtos;
using ZalnoMex.ValueObjects;

namespace CalriRo.Tests;

public class ZalnoMexTests
{
    private static readonly Fst Fst2021 = new(3, 5, 2021, "bsp");

    /// <summary>
    /// .Value is taken without checking Success, so an account number the chart does not know fails
    /// here rather than in the assertion.
    /// </summary>
    private static Kto Konto(long nr) => Ktr.GetKonto(Fst2021, new KtoArgs(nr)).Value;

    /// <summary>
    /// Each booking carries the same comment and voucher. The counter-account number may carry a
    /// tax key in front of the account (308400).
    /// </summary>
    private static Bu Buchung(long konto, long ggk, decimal betrag, LocalDate date, string kstv = null) =>
        Bu.TryGetBu(new BuArgs(5, konto, Gegenkonto.From(5, ggk), BuchungsBetrag.From(betrag), date, 1)
            { Comment = "Büromiete März", Beleg = "R-17", Kstv = kstv }).Value;

    [Fact]
    public async Task Client_SavedAndLoadedBackThroughCustomPath_IsTheSame()
    {
        // Registration runs first because the encoding check and the later save depend on start-up
        // having happened.
        Setup.Register();
        // start-up registers the code-page encodings; the default code page must still resolve
        // under Mono, PDF output asks for it
        Assert.NotNull(System.Text.Encoding.GetEncoding(0));
        var ps = UtilitiesTests.NewPathService(out _);

        // The with expression copies Fst2021, leaving the shared fixture unchanged for the other
        // tests.
        var fst = Fst2021 with
        {
            MandantenAdresse = new Adresse { MaNr = "bsp", Name = "Muster GmbH", StNr = Konstanten.TestStnr },
            Kst = [new Kst(10, "Verwaltung")],
            InkrBeleg = true
        };
        var konten = new[] { Konto(1200), Konto(8400), new Kto(new KtoArgs(10001, "Kunde Meier")) };
        var bu = Update.CalcUpdate(fst, Buchung(1200, 308400, 119m, new LocalDate(2021, 3, 1)), konten[0], konten[1]).Value;
        var param = new Param { KtoVon = 10000, KtoBis = 69999, Stichtag = new DateTime(2021, 6, 30), UstvaTransfer = "T-1", ManSavePath = "/tmp" };
        param.PaypalZuordnung.Add("Zahlung", Tuple.Create(1200L, 10001L));
        param.BilParam.Rechtsform = "KG";

        var file = ps.MandantenPfad.GetManFilePath("bsp", 2021);
        // Saving and loading are compared with Assert.Equal, so SavedataDto equality has to cover
        // bookings, client data, accounts and parameters, including their nested lists and
        // dictionary.
        var saved = new SavedataDto([bu], fst, konten, param);
        var save = await file.ProtoSaveAsync(saved);
        Assert.True(save.Success, save.Error);

        var loaded = await file.ProtoLoadAsync<SavedataDto>();
        Assert.Equal(saved, loaded);
        Assert.Equal(fst, fst with { Gesellschafter = new Gesellschafter() }); // a partner list of the same content is the same
        // The client number and year are read back from the path that GetManFilePath built.
        Assert.Equal(("bsp", 2021), Utilities.Help.DissassembleManFilePath(file).Value);
        Assert.Equal(("Muster GmbH", 2021, 10), (loaded.Fst.MandantenAdresse.Name, loaded.Fst.Wj, loaded.Fst.Kst[0].Nummer));
        Assert.Equal(new long[] { 1200, 8400, 10001 }, loaded.Konten.Select(x => x.Nummer));
        var b = Assert.Single(loaded.Buchungen);
        // The tax key 3 in 308400 ends up as the booking's EffectiveStk.
        Assert.Equal((new LocalDate(2021, 3, 1), "Büromiete März", 119m, 3), (b.Date, b.Comment, b.Betrag.InEur, (int)b.EffectiveStk));
        Assert.Equal((10000L, new DateTime(2021, 6, 30), "KG"), (loaded.Param.KtoVon, loaded.Param.Stichtag, loaded.Param.BilParam.Rechtsform));
        Assert.Equal(Tuple.Create(1200L, 10001L), loaded.Param.PaypalZuordnung["Zahlung"]);

        // the client list (mandanten.dat) goes through the same check
        List<Mandant> liste = [new Mandant("bsp", "Muster GmbH", [2020, 2021])];
        Assert.True((await ps.MandDatPfad.ProtoSaveAsync(liste)).Success);
        Assert.Equal(liste, await ps.MandDatPfad.ProtoLoadAsync<List<Mandant>>());
    }

    [Fact]
    public void Booking_WithTaxKey_SplitsTheVatIntoTheTaxAccount_AtTheRateOfItsDate()
    {
        // 119 on the bank against revenue 8400 with key 3 (19 %): 100 revenue, 19 to account 1776
        var bu = Update.CalcUpdate(Fst2021, Buchung(1200, 308400, 119m, new LocalDate(2021, 3, 1)), Konto(1200), Konto(8400));
        Assert.True(bu.Success, bu.Error);
        // Adding Soll and Haben gives one signed balance per account. Haben amounts count as
        // negative, as the expected -100 for 8400 shows.
        var saldo = bu.Value.Update.ToDictionary(x => x.Nr, x => x.Soll + x.Haben);
        Assert.Equal(new Dictionary<long, decimal> { [1200] = 119m, [8400] = -100m, [1776] = -19m }, saldo);
        Assert.Equal(19m, Math.Abs(bu.Value.SteuerS + bu.Value.SteuerH));

        // second half of 2020: the same key is 16 %
        var bu2020 = Update.CalcUpdate(new Fst(3, 5, 2020, "bsp"), Buchung(1200, 308400, 116m, new LocalDate(2020, 8, 1)), null, null);
        Assert.Equal(-16m, bu2020.Value.Update.Single(x => x.Nr == 1776).Haben + bu2020.Value.Update.Single(x => x.Nr == 1776).Soll);

        // a key the tax table does not know is refused
        var unbekannt = Update.CalcUpdate(Fst2021, Buchung(1200, 508400, 119m, new LocalDate(2021, 3, 1)), null, null);
        Assert.False(unbekannt.Success);
        Assert.Contains("Steuerschlüssel 5", unbekannt.Error);
    }

    [Fact]
    public void CostCentreSheet_PutsEachExpenseAccountInTheColumnOfItsCostCentre()
    {
        var fst = Fst2021 with { IsKst = true, Kst = [new Kst(10, "Verwaltung"), new Kst(20, "Vertrieb")] };
        // Account 4210 is assigned to cost centre 20, the second of the two, so its expense lands
        // in column 1.
        var konten = new[] { Konto(1200), Konto(4210) with { Kst = 20 } };
        var bu = Update.CalcUpdate(fst, Buchung(4210, 1200, 100m, new LocalDate(2021, 1, 5)), konten[1], konten[0]).Value;
        var bab = new ZalnoMex.Auswertung.Builder.BabRaster(fst, konten, [bu], false);
        Assert.Equal((10L, 20L), (bab.GetKst(0), bab.GetKst(1)));
        Assert.Equal((0m, 100m, 100m), (bab.At(0, 0).J, bab.At(0, 1).A, bab.At(0, 1).J));
    }

    [Fact]
    public void TemplateText_ThatBeginsWithAMacro_HasItEvaluated()
    {
        // The template begins with a macro, and Make returns "0,00" for it.
        Assert.Equal("0,00", new Parser(Fst2021).Make("[<Block>][KTR==0 ? a : b]"));
    }

    [Fact]
    public void Booking_IsRefused_WithoutAccount_OnTheSameAccountTwice_OrWithAWrongCostCentreSplit()
    {
        var date = new LocalDate(2021, 3, 1);
        // Account 0 is refused, and ToFocus names the account field so the entry form can put the
        // cursor there.
        var ohneKonto = Bu.TryGetBu(new BuArgs(5, 0, Gegenkonto.From(5, 8400), BuchungsBetrag.From(10m), date, 1));
        Assert.False(ohneKonto.Success);
        Assert.Equal(InputFields.BkStapelBuForm_Konto, ohneKonto.ToFocus);

        Assert.False(Bu.TryGetBu(new BuArgs(5, 1200, Gegenkonto.From(5, 1200), BuchungsBetrag.From(10m), date, 1)).Success);

        // The split gives 60 + 30 = 90 against the amount of 100, so it is refused. With 60 + 40 =
        // 100 it is accepted, and the text is kept as written.
        var split = new BuArgs(5, 4210, Gegenkonto.From(5, 1200), BuchungsBetrag.From(100m), date, 1) { Kstv = "10=60;20=30;" };
        var falscheSumme = Bu.TryGetBu(split);
        Assert.False(falscheSumme.Success);
        Assert.Contains("Summe der Kostenstellenverteilung", falscheSumme.Error.EMessage);
        split.Kstv = "10=60;20=40;";
        Assert.Equal("10=60;20=40;", Bu.TryGetBu(split).Value.Kstv);
    }
}
