/*
 * Tests the chart-of-accounts rules for charts 3 and 4. The tests use the full row tables, the
 * split of account numbers into ledger, debtor and creditor accounts by digit count, and the
 * packing of booking and tax keys into counter-account numbers. They also check each account's
 * kind, tax key, tax account, discount account and form code, and the conversion of position
 * numbers. Each test builds its accounts through Ktr.GetKonto or the helper Neu and compares them
 * with fixed numbers, so the tests share nothing but the 2019 start date.
 */
using NodaTime;
using Utilities.Enums;
using ZalnoMex;
using ZalnoMex.BaseObjects;
using ZalnoMex.ValueObjects;

namespace CalriRo.Tests;

public class KtrTests
{
    private static readonly LocalDate Wj2019 = new(2019, 1, 1);

    /// <summary>
    /// Builds a chart account through Ktr.GetNew and reads Value without checking Success. The
    /// defaults are five digits and the fiscal year starting in 2019.
    /// </summary>
    private static Kto Neu(int ktr, long nr, byte stellen = 5, int wj = 2019) =>
        Ktr.GetNew(ktr, stellen, new LocalDate(wj, 1, 1), nr).Value;

    [Fact]
    public void Charts_CoverEveryLedgerNumber_AndEachAccountPassesTheAccountRules()
    {
        foreach (var ktr in new[] { 3, 4 })
        {
            var rows = ktr == 3 ? KtrTab.Ktr03 : KtrTab.Ktr04;
            // One row per number from 1 to 9999, in order, no gaps or overlaps.
            Assert.Equal(1, rows[0].Von);
            Assert.Equal(9999, rows[^1].Bis);
            // Pairs each row with the next and demands that the next one starts right after the
            // previous end, e.g. a row ending at 99 must be followed by one starting at 100.
            // Together with the first and last checks, this makes the rows cover 1 to 9999 exactly
            // once.
            Assert.All(rows.Zip(rows.Skip(1), (a, b) => (a, b)), p => Assert.Equal(p.a.Bis + 1, p.b.Von));

            foreach (var row in rows)
            {
                Assert.True(row.Text.Length <= 40, row.Text);
                // overrideReserv is set so that reserved numbers load as well; without it GetKonto
                // refuses a reserved number such as 5000.
                var r = Ktr.GetKonto(new Fst(ktr, 5, 2019, "t"), new(row.Von), overrideReserv: true);
                Assert.True(r.Success, r.Error);
                var k = r.Value;
                // A form code of 0 means the account has none; any other code must be one that
                // Ktr.EuerKzErlaubt accepts.
                Assert.True(k.Euer4 == 0 || Ktr.EuerKzErlaubt(k.Euer4), $"{row.Von} {k.Euer4}");
                // What a new fiscal year does with every account (NewWjService.AddKonten).
                var copy = new Kto(new KtoArgs(k.Nummer)).SetKontoWhereNew(k.Bil, Ktr.TrimGuvNew(k.Guv), k.Bwa, k.Euer4, true, 5, ktr);
                Assert.True(copy.Success, $"{row.Von}: {copy.Error}");
                Assert.True(k.Ustk == 0 || Ust.ValidateStk(ktr, k.Ustk).Success, $"{row.Von} {k.Ustk}");
            }
        }

        // Every VAT account of the tax table is a VAT account of the chart (pooled into the payable).
        Assert.All(Ust.UstTbl.SelectMany(u => new[] { (3, u.Kto03), (3, u.IgKto03), (4, u.Kto04), (4, u.IgKto04) }).Where(x => x.Item2 != 0),
            x => Assert.True(Neu(x.Item1, x.Item2).IsUstZahllast(), $"{x.Item1} {x.Item2}"));

        // Every line of the form has a label starting with its code.
        Assert.All(KtrTab.EuerReihenfolge.Select(x => x % 1000).Distinct(),
            n => Assert.StartsWith(n + " ", KtrTab.EuerTexte.Single(t => t.num == n).txt));
    }

    [Fact]
    public void PersonalAccounts_FollowTheDigitCount_AndGegenkontoReadsTheSameRule()
    {
        // With five digits, numbers up to 9999 are ledger accounts, 10000 to 69999 debtors and
        // 70000 to 99999 creditors; with six digits every bound grows by one digit.
        Assert.True(Ktr.IsSach(9999, 5) && Ktr.IsDeb(10000, 5) && Ktr.IsDeb(69999, 5));
        Assert.True(Ktr.IsKred(70000, 5) && Ktr.IsKred(99999, 5));
        Assert.True(Ktr.IsSach(99999, 6) && Ktr.IsDeb(100000, 6) && Ktr.IsKred(700000, 6));
        // The same number 70000 is a creditor with five digits but a ledger account with six, so
        // the digit count must be passed to Gegenkonto.
        Assert.True(Gegenkonto.From(5, 70000).IsKred() && Gegenkonto.From(6, 70000).IsSach());

        Assert.Equal((10000, 69999, 70000, 99999),
            (Ktr.GetKtoNr(KtoFkt.DebitorenBeginn, 3, 5), Ktr.GetKtoNr(KtoFkt.DebitorenEnde, 3, 5),
             Ktr.GetKtoNr(KtoFkt.KreditorenBeginn, 3, 5), Ktr.GetKtoNr(KtoFkt.KreditorenEnde, 4, 5)));
        Assert.Equal((699999, 999999), (Ktr.GetKtoNr(KtoFkt.DebitorenEnde, 3, 6), Ktr.GetKtoNr(KtoFkt.Max, 3, 6)));

        // Collective accounts of the personal accounts: SKR03 1400/1600, SKR04 1200/3300, split by
        // leading digit, scaled by the digit count.
        Assert.Equal(1400, Ust.PersKonto(3, 5, 0, 12345).Value);
        Assert.Equal((1401L, 1600L), (Ust.PersKonto(3, 5, 1, 12345).Value, Ust.PersKonto(3, 5, 0, 70001).Value));
        Assert.Equal(33080, Ust.PersKonto(4, 6, 1, 812345).Value);
        Assert.True(Ktr.IsKtoSammel(1406, 3, 5) && Ktr.IsKtoSammel(33080, 4, 6) && !Ktr.IsKtoSammel(1410, 3, 5));
        // The ledger opening account scales with the digit count: 9000 with five digits, 90000
        // with six.
        Assert.Equal((9000, 90000), (Ktr.GetEb(5).sach, Ktr.GetEb(6).sach));
    }

    [Fact]
    public void CounterAccountAndBookingKey_SplitAndJoin()
    {
        // The last four digits (five with six digits) are the account and the rest is the key:
        // 308400 gives key 3 and account 8400, and 94084000 gives key 94 and account 84000.
        Assert.Equal((8400L, (byte)3), Ktr.ExtrGgkBuk(5, 308400));
        Assert.Equal((84000L, (byte)94), Ktr.ExtrGgkBuk(6, 94084000));
        Assert.Equal(8400, Ktr.ExtrGgk(308400, 5));
        // Replaces the key in front of the account: 308400 with key 29 becomes 2908400.
        Assert.Equal(2908400, Ktr.MakeGgkBuk(308400, 29, 5));

        var g = Gegenkonto.From(5, 2908400);
        // From 2908400 only the units digit 9 of key 29 counts as the explicit tax key, giving
        // 8400 without it and 908400 with it.
        Assert.Equal((8400L, (byte)9, 908400L), (g.WithoutExplicitStk, g.ExplicitStk, g.WithExplicitStk));

        // The units digit of a two-digit key is the tax key and the tens are kept as the rest, so
        // 29 gives 9 and 20. Key 40 keeps all of it as the rest, and 94 is taken whole as the tax
        // key.
        Assert.Equal(((byte)9, 20), Ktr.ExtrStkBk(29));
        Assert.Equal(((byte)0, 40), Ktr.ExtrStkBk(40));
        Assert.Equal(((byte)94, 0), Ktr.ExtrStkBk(94));
        Assert.Equal(19, Ktr.ExtrStk(19));
    }

    [Fact]
    public void ChartAccounts_CarryTheirKind_TaxKey_AndTaxAccount_OnBothCharts()
    {
        // The sample client's accounts (LocalMandantService.GetBspMan).
        var fst = new Fst(3, 5, 2019, "bsp");
        // Indices below: 0 is bank 1200, 1 is revenue 8400, 2 is expense 4830 and 3 is tax account
        // 1776.
        var konten = new[] { 1200L, 8400, 4830, 1776 }.Select(n => Ktr.GetKonto(fst, new(n)).Value).ToList();
        Assert.True(konten[0].HasFlag(KtoType.Bank) && konten[0].HasFlag(KtoType.KsBank) && konten[0].IsKasseOrBank());
        // Revenue 8400 carries tax key 3, and on chart 3 with five digits key 3 leads to tax
        // account 1776.
        Assert.Equal((3, 1776L), (konten[1].Ustk, Ust.Get(3, 5, Wj2019, konten[1].Ustk).Value.kto03));
        Assert.True(konten[2].HasFlag(KtoType.GuV) && konten[2].Guv / 100 == 7 && konten[2].Ustk == 0);
        Assert.True(konten[3].IsUstZahllast() && Ktr.IsBilanzPostenPassiva(konten[3].Bil, true));

        var kasse = Neu(4, 1600);
        Assert.True(kasse.HasFlag(KtoType.Kasse) && kasse.HasFlag(KtoType.FinanzKonto) && !kasse.HasFlag(KtoType.Bank));
        Assert.Equal((3, 3806L), (Neu(4, 4400).Ustk, Ust.Get(4, 5, Wj2019, 3).Value.kto03));
        Assert.Equal((9, 1406L), (Neu(4, 5400).Ustk, Ust.Get(4, 5, Wj2019, 9).Value.kto03));
        Assert.Equal(9, Neu(3, 3400).Ustk);
        Assert.True(Neu(3, 9000).HasFlag(KtoType.EB) && Neu(4, 1800).HasFlag(KtoType.Bank) && Neu(3, 480).HasFlag(KtoType.Anlage));
        Assert.True(Ktr.IsErloesKonto(8400, 3, 5) && Ktr.IsAufwandKonto(6220, 4, 5) && !Ktr.IsErloesKonto(1200, 3, 5));

        // Six digits: table account 8400 is 84000, 84001 its sub-account; tax account 17760.
        Assert.Equal((3, "Erlöse 19% USt"), (Neu(3, 84001, 6).Ustk, Neu(3, 84001, 6).Text));
        Assert.True(Ktr.IsHaupt(84000, 3, 6) && !Ktr.IsHaupt(84001, 3, 6) && !Ktr.IsHaupt(8401, 3, 5));
        Assert.Equal(17760, Ust.Get(3, 6, Wj2019, 3).Value.kto03);
        Assert.Contains(17761L, Ust.GetKtnFromKz(3, 6, 81, Wj2019));

        // Personal accounts come from the arguments, reserved and unknown numbers fail.
        var kunde = Ktr.GetKonto(fst, new(10001, "Kunde")).Value;
        Assert.Equal(("Kunde", 0L, 0L), (kunde.Text, kunde.Bil, kunde.Guv));
        Assert.False(Ktr.GetKonto(fst, new(5000)).Success);
        Assert.True(Ktr.GetKonto(fst, new(5000), true).Success);
        Assert.True(Ktr.GetNew(3, 5, Wj2019, 9100).Value.HasFlag(KtoType.Reserved));
        Assert.False(Ktr.GetNew(3, 5, Wj2019, 10001).Success);

        // A bank account against 8400 yields 8400's key 3; two accounts that both carry keys (3
        // and 9) yield 0.
        Assert.Equal(3, Ktr.CalcStk(5, konten[0], konten[1]));
        Assert.Equal(0, Ktr.CalcStk(5, konten[1], Neu(3, 3400)));
    }

    [Fact]
    public void Skonto_IsTakenFromThePersonalAccount_OnTheDiscountAccountOfTheRate()
    {
        // Three flags per pair: a debtor first sets all three, a creditor second sets only the
        // last, and two ledger accounts set none.
        Assert.Equal((true, true, true), Ktr.GetSkontoBezug(3, 5, 10001, 1200).Value);
        Assert.Equal((false, false, true), Ktr.GetSkontoBezug(3, 5, 1200, 70001).Value);
        Assert.Equal((false, false, false), Ktr.GetSkontoBezug(3, 5, 1200, 8400).Value);

        // The discount account depends on chart, digit count, both flags, tax key and date. A
        // false second flag gives 0, and an unknown key such as 77 fails.
        Assert.Equal(8736, Ktr.GetSkontoKonto(3, 5, true, true, 3, Wj2019).Value);
        Assert.Equal(3731, Ktr.GetSkontoKonto(3, 5, false, true, 8, Wj2019).Value);
        Assert.Equal(57360, Ktr.GetSkontoKonto(4, 6, false, true, 9, Wj2019).Value);
        Assert.Equal(4736, Ktr.GetSkontoKonto(4, 5, true, true, 3, new LocalDate(2020, 9, 1)).Value);
        Assert.Equal(0, Ktr.GetSkontoKonto(3, 5, true, false, 3, Wj2019).Value);
        Assert.False(Ktr.GetSkontoKonto(3, 5, true, true, 77, Wj2019).Success);
    }

    [Fact]
    public void EuerCode_ComesFromTheChart_AndALineCodeBecomesTheFormCode()
    {
        Assert.Equal(1112, Neu(3, 8400).Euer4);
        Assert.Equal(2217, Neu(4, 7610).Euer4);
        Assert.Equal(2225, Neu(3, 4800).Euer4);
        // The same account 4800 gets 2225 in 2019 but the default code in a 2018 year, so the year
        // decides the code.
        Assert.Equal(Ktr.DefaultEuerKz, Neu(3, 4800, wj: 2018).Euer4);

        var privat = Neu(3, 1890);
        Assert.Equal(4123, privat.Euer4);
        // A three-digit line code is widened by a thousands digit taken from the account: 123
        // becomes 4123 on 1890, and 120 becomes 2120 on 4900 but 3120 on 900. A code of 0 clears
        // the value, and 999 is refused.
        Assert.Equal(4123, privat.SetKontoEuer(123, 3, 5).Value.Euer4);
        Assert.Equal(2120, Neu(3, 4900).SetKontoEuer(120, 3, 5).Value.Euer4);
        Assert.Equal(3120, Neu(3, 900).SetKontoEuer(120, 3, 5).Value.Euer4);
        Assert.Equal(0, privat.SetKontoEuer(0, 3, 5).Value.Euer4);
        Assert.False(privat.SetKontoEuer(999, 3, 5).Success);
        // A code stored directly that is not allowed, here 2999, reads back as the default code.
        Assert.Equal(Ktr.DefaultEuerKz, new Kto(new KtoArgs(4900) { Euer4 = 2999 }).GetEuer4());
    }

    [Fact]
    public void Positions_AreCheckedAndConverted()
    {
        // With the flag set, positions have five digits: 13421 and 0 pass, while 13420 and 31111
        // fail. Without the flag the four-digit 1342 passes.
        Assert.True(Ktr.IsValidBilanzPosten(13421, true).Success && Ktr.IsValidBilanzPosten(0, true).Success);
        Assert.False(Ktr.IsValidBilanzPosten(13420, true).Success);
        Assert.False(Ktr.IsValidBilanzPosten(31111, true).Success);
        Assert.True(Ktr.IsValidBilanzPosten(1342, false).Success);
        // Four-digit positions are widened to five (1342 to 13421, 2100 to 21000); five-digit ones
        // stay as they are.
        Assert.Equal((13421L, 21000L, 13421L), (Ktr.Cbf(1342), Ktr.Cbf(2100), Ktr.Cbf(13421)));
        // The text "8.23" becomes 823 and "8" becomes 800. Empty text, "23" and a three-digit
        // fraction like "8.100" fail.
        Assert.Equal((823L, 800L), (Ktr.GuvValNew("8.23").Value, Ktr.GuvValNew("8").Value));
        Assert.False(Ktr.GuvValNew("").Success || Ktr.GuvValNew("23").Success || Ktr.GuvValNew("8.100").Success);
        Assert.Equal((823L, 1801L), (Ktr.TrimGuvNew(82301), Ktr.TrimGuvNew(1801)));
    }
}
