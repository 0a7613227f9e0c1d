/*
 * Builds the fixed-asset part of the balance output for one Fst. It loads the accounts in a number
 * range and sums their asset records into an overall sum and into either an intangible or a
 * tangible group. From those sums it derives cost, depreciation and book values. Tangible and
 * intangible sums are topped up when their computed end book value falls short of the class fields
 * _alltan and _allintan, while the financial group is taken only from _allfin and _allfinEb. The
 * figures fill bracketed placeholders in a de-gaap-ci XML fragment and are also written to a
 * fixed-width text table, and both strings are returned together.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using Utilities.Extension;

namespace ZalnoMex.Auswertung.Builder;

public partial class BilanzBuilder
{
    /// <summary>
    /// Returns the XML fragment and the text table as one tuple. It awaits the account list once
    /// and then works only on in-memory sums. The class fields _alltan, _alltanEb, _allintan,
    /// _allintanEb, _allfin and _allfinEb must hold their values before the call, because every
    /// group total and the last table column depend on them.
    /// </summary>
    public async Task<(string XmlData, string Auswertungdata)> GetAv(Fst fst)
    {
        // Default range: accounts 100 to 699 are read. Those up to 199 count as intangible and the
        // rest as tangible.
        var von = 100L;
        var bis = 699L;
        var testbereich = 199L;

        // When fst.Ktr is 3, a second numbering applies: accounts 10 to 499 are read, and 10 to 49
        // are intangible. The leading zeros in 0010 and 0499 are plain decimal in C#, not octal.
        if (fst.Ktr == 3)
        {
            von     = 0010;
            bis     = 0499;
            testbereich = 49;
        }


        // Both bounds are inclusive, so with the default range account 699 is read and 700 is not.
        // An empty result leaves all three sums at the values of a new Anlage.
        var konten = (await _kontenService.GetKonten().ConfigureAwait(false)).Where(x => x.Nummer >= von && x.Nummer <= bis );


        // allgemeineAnlage collects every asset, and each asset is also added to exactly one of
        // the other two. The corrections further down add the same amounts to the overall sum as
        // to the group they adjust.
        var allgemeineAnlage = new Anlage();
        var intangibleAnlage = new Anlage();
        var tangibleAnlage = new Anlage();

        foreach (var konto in konten)
        {
            foreach (var anlage in konto.Anlagen)
            {
                // Each group gets its own fresh Anlage built from the record, so no instance is
                // shared between the totals. GetAfa is evaluated once per group for the fiscal
                // year fst.WjAnfang to WjEnde.
                Anlage aAnlage = new()
                {
                    Kosten = anlage.Kosten,
                    BuchVj = anlage.BuchVj,
                    Zugang = anlage.Zugang,
                    Abgang = anlage.Abgang,
                    SafaLfd =anlage.SafaLfd,
                    Afa = anlage.GetAfa(fst.WjAnfang,fst.WjEnde)
                };

                allgemeineAnlage += aAnlage;

                // The split is by account number, not by asset. With the default range, every
                // asset on account 199 goes to the intangible group and every asset on account 200
                // to the tangible one.
                if(konto.Nummer <= testbereich)
                {
                    Anlage iAnlage = new()
                    {
                        Kosten = anlage.Kosten,
                        BuchVj = anlage.BuchVj,
                        Zugang = anlage.Zugang,
                        Abgang = anlage.Abgang,
                        SafaLfd = anlage.SafaLfd,
                        Afa = anlage.GetAfa(fst.WjAnfang, fst.WjEnde)
                    };
                    intangibleAnlage += iAnlage;
                }
                else
                {
                    Anlage tAnlage = new()
                    {
                        Kosten = anlage.Kosten,
                        BuchVj = anlage.BuchVj,
                        Zugang = anlage.Zugang,
                        Abgang = anlage.Abgang,
                        SafaLfd = anlage.SafaLfd,
                        Afa = anlage.GetAfa(fst.WjAnfang, fst.WjEnde)
                    };
                    tangibleAnlage += tAnlage;
                }              
            }

        }

        // End-of-year book value per group is prior-year book value plus additions minus disposals
        // minus this year's depreciation, e.g. 3000 + 1000 − 0 − 500 = 3500.
        var intangSummeBilanz = intangibleAnlage.BuchVj + intangibleAnlage.Zugang - intangibleAnlage.Abgang - intangibleAnlage.Afa;
        var tangSummeBilanz = tangibleAnlage.BuchVj + tangibleAnlage.Zugang - tangibleAnlage.Abgang - tangibleAnlage.Afa;

        // Only a shortfall is corrected. When the computed end value is at or above _alltan, the
        // sums stay as they are.
        if (tangSummeBilanz < _alltan)
        {
            // The gap is split in two. The part that brings the opening book value up to _alltanEb
            // goes into BuchVj and Kosten, and the rest goes into Zugang. Example: computed 800,
            // _alltan 1000, BuchVj 700, _alltanEb 900 gives a gap of 200, a BuchVj part of 200 and
            // a remaining addition of 0.
            var korrZugang = _alltan - tangSummeBilanz;
            var korrBuchVj = _alltanEb - tangibleAnlage.BuchVj;
            var korrRestZugang = korrZugang - korrBuchVj;

            // The correction sets no Abgang or Afa. With field-wise addition it raises BuchVj to
            // _alltanEb and the end value by exactly the gap, so the end value then equals _alltan
            // (800 + 200 = 1000 in the example above).
            tangibleAnlage = tangibleAnlage + new Anlage
            {
                BuchVj = korrBuchVj ,
                Zugang = korrRestZugang
                , Kosten = korrBuchVj
            };

            // The same correction goes into the overall sum, so the whole-fixed-asset figures move
            // by the same amounts as the tangible group.
            allgemeineAnlage = allgemeineAnlage + new Anlage
            {
                BuchVj = korrBuchVj ,
                Zugang = korrRestZugang ,
                Kosten = korrBuchVj
            };
        }

        // Same shortfall correction for the intangible group, against _allintan and _allintanEb.
        // When the opening gap is larger than the total gap, the remaining addition is negative
        // and is added as it is.
        if (intangSummeBilanz < _allintan)
        {
            var korrZugang = _allintan - intangSummeBilanz;
            var korrBuchVj = _allintanEb - intangibleAnlage.BuchVj;
            var korrRestZugang = korrZugang - korrBuchVj;

            intangibleAnlage = intangibleAnlage + new Anlage
            {
                BuchVj = korrBuchVj,
                Zugang = korrRestZugang
                , Kosten = korrBuchVj
            };

            allgemeineAnlage = allgemeineAnlage + new Anlage
            {
                BuchVj = korrBuchVj,
                Zugang = korrRestZugang,
                Kosten = korrBuchVj
            };
        }

        // Derived values per group, each formatted with Geld0(true) for the XML. Example: Kosten
        // 5000, BuchVj 3000, Zugang 1000, Abgang 0 and Afa 500 give cost at start 5000, cost at
        // end 6000, depreciation at start 2000 and accumulated depreciation 2500.
        var intanAhkBeg = intangibleAnlage.Kosten.Geld0(true);
        var intanAhkEnde = (intangibleAnlage.Kosten + intangibleAnlage.Zugang - intangibleAnlage.Abgang).Geld0(true);
        var intanBwBeg  = intangibleAnlage.BuchVj.Geld0(true);
        var intanadd    = intangibleAnlage.Zugang.Geld0(true);
        var intanrelease= intangibleAnlage.Abgang.Geld0(true);
        var intandepr   = intangibleAnlage.Afa.Geld0(true);
        // The reported total is the target field _allintan, not the computed end value. The two
        // agree after a correction but can differ when the computed value was already at or above
        // the target.
        var intanall    = _allintan.Geld0(true);
        // Accumulated depreciation at year end is opening depreciation (cost minus opening book
        // value) plus this year's Afa.
        var intandeprSu   = (intangibleAnlage.Kosten - intangibleAnlage.BuchVj + intangibleAnlage.Afa).Geld0(true);
        var intandeprBeg   = (intangibleAnlage.Kosten - intangibleAnlage.BuchVj).Geld0(true);
        //Tangible
        var tanAhkBeg   = tangibleAnlage.Kosten.Geld0(true);
        var tanAhkEnde  = (tangibleAnlage.Kosten + tangibleAnlage.Zugang - tangibleAnlage.Abgang).Geld0(true);
        var tanBwBeg    = tangibleAnlage.BuchVj.Geld0(true);
        var tanadd      = tangibleAnlage.Zugang.Geld0(true);
        var tanrelease  = tangibleAnlage.Abgang.Geld0(true);
        var tandepr     = tangibleAnlage.Afa.Geld0(true);
        // As for the intangible group, the tangible total is the target field _alltan.
        var tanall      = _alltan.Geld0(true);
        var tandeprSu   = (tangibleAnlage.Kosten - tangibleAnlage.BuchVj + tangibleAnlage.Afa).Geld0(true);
        var tandeprBeg  = (tangibleAnlage.Kosten - tangibleAnlage.BuchVj).Geld0(true);
        //financial
        decimal finadd = 0;
        // Financial assets have no Anlage records here. Their movement comes only from comparing
        // the closing value _allfin with the opening value _allfinEb.
        decimal finrelease = 0;
        // A rise is reported as an addition and a fall as a release, so one of the two always
        // stays zero. For example, _allfinEb 10000 and _allfin 12000 give finadd 2000 and
        // finrelease 0, and equal values give zero for both.
        if (_allfin - _allfinEb > 0m)
            finadd = _allfin - _allfinEb;
        else
            finrelease = _allfinEb - _allfin;

        if(finrelease < 0m)
        {
            finrelease = 0m;
            _allfinEb = _allfin;
        }
        if (finadd < 0m)
        {
            finadd = 0m;
            _allfinEb = _allfin;
        }

        var finall      = _allfin.Geld0(true);
        // Gross cost at start and opening book value both use _allfinEb, since no depreciation is
        // kept for financial assets. Opening plus addition minus release then comes back to
        // _allfin (10000 + 2000 − 0 = 12000).
        var fincrossCost= _allfinEb.Geld0(true);
        var fincross    = (_allfinEb + finadd - finrelease).Geld0(true);
        var finBwBeg    = _allfinEb.Geld0(true);
        var finaddition = _allfinEb.Geld0(true);
        var finrelease2 = finrelease.Geld0(true);
        var finadd2     = finadd.Geld0(true);
        //all
        var baseall     = (_allfin + _alltan + _allintan).Geld0(true);
        // Whole-fixed-asset values merge the financial figures with the overall Anlage sum. The
        // total uses the three target fields, e.g. 500 + 3500 + 2000 = 6000.
        var baseAhkBeg  = (_allfinEb + allgemeineAnlage.Kosten).Geld0(true);
        // Closing cost is the financial closing gross plus the overall Anlage cost plus additions
        // minus disposals.
        var baseAhkEnde = (_allfinEb + finadd - finrelease + allgemeineAnlage.Kosten + allgemeineAnlage.Zugang - allgemeineAnlage.Abgang).Geld0(true);
        var baseadd     = (finadd + allgemeineAnlage.Zugang).Geld0(true);
        var baserelease = (finrelease + allgemeineAnlage.Abgang).Geld0(true);
        var basedepr    = allgemeineAnlage.Afa.Geld0(true);
        var basedeprBeg = (allgemeineAnlage.Kosten - allgemeineAnlage.BuchVj).Geld0(true);
        var basedeprSu  = (allgemeineAnlage.Kosten - allgemeineAnlage.BuchVj + allgemeineAnlage.Afa).Geld0(true);
        // Opening book value of the whole is the financial opening value plus the overall
        // prior-year book value.
        var baseBwBeg   = (_allfinEb + allgemeineAnlage.BuchVj).Geld0(true);

        // The XML is written as a template first and filled afterwards. Each bracketed placeholder
        // must be spelled exactly as in the Replace chain below, or it stays in the output as
        // literal text.
        StringBuilder strBld  = new ();

        // Intangible block: every element carries the same contextRef, unit and decimals. Period
        // depreciation appears twice, as the total and as the regular part, and the movement,
        // revaluation and special-depreciation elements are fixed at 0.00.
        strBld.Append("<de-gaap-ci:all decimals = \"2\" contextRef =\"D-BAL-bs.ass.fixAss.intan-dim_taxBal\" unitRef =\"EUR\">[intanall]</de-gaap-ci:all>\n");
        strBld.Append("<de-gaap-ci:accDepr decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss.intan-dim_taxBal\" unitRef = \"EUR\">[intandeprSu]</de-gaap-ci:accDepr>\n");
        strBld.Append("<de-gaap-ci:accDepr.DeprPeriod decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss.intan-dim_taxBal\" unitRef = \"EUR\">[intandepr]</de-gaap-ci:accDepr.DeprPeriod>\n");
        strBld.Append("<de-gaap-ci:accDepr.DeprPeriod.regular decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss.intan-dim_taxBal\" unitRef = \"EUR\">[intandepr]</de-gaap-ci:accDepr.DeprPeriod.regular>\n");
        strBld.Append("<de-gaap-ci:accDepr.beginning decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss.intan-dim_taxBal\" unitRef = \"EUR\">[intandeprBeg]</de-gaap-ci:accDepr.beginning>\n");
        strBld.Append("<de-gaap-ci:gross decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss.intan-dim_taxBal\" unitRef = \"EUR\">[intanAhkEnde]</de-gaap-ci:gross>\n");
        strBld.Append("<de-gaap-ci:gross.release decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss.intan-dim_taxBal\" unitRef = \"EUR\">[intanrelease]</de-gaap-ci:gross.release>\n");
        strBld.Append("<de-gaap-ci:gross.addition decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss.intan-dim_taxBal\" unitRef = \"EUR\">[intanadd]</de-gaap-ci:gross.addition>\n");
        strBld.Append("<de-gaap-ci:grossCost.beginning decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss.intan-dim_taxBal\" unitRef = \"EUR\">[intanAhkBeg]</de-gaap-ci:grossCost.beginning>\n");
        strBld.Append("<de-gaap-ci:all_Prev_period decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss.intan-dim_taxBal\" unitRef = \"EUR\">[intanBwBeg]</de-gaap-ci:all_Prev_period>\n");
        strBld.Append("<de-gaap-ci:accDepr.DeprPeriod.extraordinary decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss.intan-dim_taxBal\" unitRef = \"EUR\">0.00</de-gaap-ci:accDepr.DeprPeriod.extraordinary>\n");
        strBld.Append("<de-gaap-ci:accDepr.DeprPeriod.impairment decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss.intan-dim_taxBal\" unitRef = \"EUR\">0.00</de-gaap-ci:accDepr.DeprPeriod.impairment>\n");
        strBld.Append("<de-gaap-ci:accDepr.DeprPeriod.EStG7g_2 decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss.intan-dim_taxBal\" unitRef = \"EUR\">0.00</de-gaap-ci:accDepr.DeprPeriod.EStG7g_2>\n");
        strBld.Append("<de-gaap-ci:accDepr.release decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss.intan-dim_taxBal\" unitRef = \"EUR\">0.00</de-gaap-ci:accDepr.release>\n");
        strBld.Append("<de-gaap-ci:accDepr.addition decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss.intan-dim_taxBal\" unitRef = \"EUR\">0.00</de-gaap-ci:accDepr.addition>\n");
        strBld.Append("<de-gaap-ci:accDepr.movements decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss.intan-dim_taxBal\" unitRef = \"EUR\">0.00</de-gaap-ci:accDepr.movements>\n");
        strBld.Append("<de-gaap-ci:revaluation decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss.intan-dim_taxBal\" unitRef = \"EUR\">0.00</de-gaap-ci:revaluation>\n");
        strBld.Append("<de-gaap-ci:gross.movements decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss.intan-dim_taxBal\" unitRef = \"EUR\">0.00</de-gaap-ci:gross.movements>\n");
        // Tangible block, with the same element set and pattern as the intangible one under the
        // tan context.
        strBld.Append("<de-gaap-ci:all decimals = \"2\" contextRef =\"D-BAL-bs.ass.fixAss.tan-dim_taxBal\" unitRef =\"EUR\">[tanall]</de-gaap-ci:all>\n");
        strBld.Append("<de-gaap-ci:accDepr decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss.tan-dim_taxBal\" unitRef = \"EUR\">[tandeprSu]</de-gaap-ci:accDepr>\n");
        strBld.Append("<de-gaap-ci:accDepr.DeprPeriod decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss.tan-dim_taxBal\" unitRef = \"EUR\">[tandepr]</de-gaap-ci:accDepr.DeprPeriod>\n");
        strBld.Append("<de-gaap-ci:accDepr.DeprPeriod.regular decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss.tan-dim_taxBal\" unitRef = \"EUR\">[tandepr]</de-gaap-ci:accDepr.DeprPeriod.regular>\n");
        strBld.Append("<de-gaap-ci:accDepr.beginning decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss.tan-dim_taxBal\" unitRef = \"EUR\">[tandeprBeg]</de-gaap-ci:accDepr.beginning>\n");
        strBld.Append("<de-gaap-ci:gross decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss.tan-dim_taxBal\" unitRef = \"EUR\">[tanAhkEnde]</de-gaap-ci:gross>\n");
        strBld.Append("<de-gaap-ci:gross.release decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss.tan-dim_taxBal\" unitRef = \"EUR\">[tanrelease]</de-gaap-ci:gross.release>\n");
        strBld.Append("<de-gaap-ci:gross.addition decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss.tan-dim_taxBal\" unitRef = \"EUR\">[tanadd]</de-gaap-ci:gross.addition>\n");
        strBld.Append("<de-gaap-ci:grossCost.beginning decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss.tan-dim_taxBal\" unitRef = \"EUR\">[tanAhkBeg]</de-gaap-ci:grossCost.beginning>\n");
        strBld.Append("<de-gaap-ci:all_Prev_period decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss.tan-dim_taxBal\" unitRef = \"EUR\">[tanBwBeg]</de-gaap-ci:all_Prev_period>\n");
        strBld.Append("<de-gaap-ci:accDepr.DeprPeriod.extraordinary decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss.tan-dim_taxBal\" unitRef = \"EUR\">0.00</de-gaap-ci:accDepr.DeprPeriod.extraordinary>\n");
        strBld.Append("<de-gaap-ci:accDepr.DeprPeriod.impairment decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss.tan-dim_taxBal\" unitRef = \"EUR\">0.00</de-gaap-ci:accDepr.DeprPeriod.impairment>\n");
        strBld.Append("<de-gaap-ci:accDepr.DeprPeriod.EStG7g_2 decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss.tan-dim_taxBal\" unitRef = \"EUR\">0.00</de-gaap-ci:accDepr.DeprPeriod.EStG7g_2>\n");
        strBld.Append("<de-gaap-ci:accDepr.release decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss.tan-dim_taxBal\" unitRef = \"EUR\">0.00</de-gaap-ci:accDepr.release>\n");
        strBld.Append("<de-gaap-ci:accDepr.addition decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss.tan-dim_taxBal\" unitRef = \"EUR\">0.00</de-gaap-ci:accDepr.addition>\n");
        strBld.Append("<de-gaap-ci:accDepr.movements decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss.tan-dim_taxBal\" unitRef = \"EUR\">0.00</de-gaap-ci:accDepr.movements>\n");
        strBld.Append("<de-gaap-ci:revaluation decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss.tan-dim_taxBal\" unitRef = \"EUR\">0.00</de-gaap-ci:revaluation>\n");
        strBld.Append("<de-gaap-ci:gross.movements decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss.tan-dim_taxBal\" unitRef = \"EUR\">0.00</de-gaap-ci:gross.movements>\n");
        // Whole-fixed-asset block with the same element set. Only the order of gross.movements and
        // revaluation differs from the two blocks above.
        strBld.Append("<de-gaap-ci:all decimals = \"2\" contextRef =\"D-BAL-bs.ass.fixAss-dim_taxBal\" unitRef =\"EUR\">[baseall]</de-gaap-ci:all>\n");
        strBld.Append("<de-gaap-ci:accDepr decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss-dim_taxBal\" unitRef = \"EUR\">[basedeprSu]</de-gaap-ci:accDepr>\n");
        strBld.Append("<de-gaap-ci:accDepr.DeprPeriod decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss-dim_taxBal\" unitRef = \"EUR\">[basedepr]</de-gaap-ci:accDepr.DeprPeriod>\n");
        strBld.Append("<de-gaap-ci:accDepr.DeprPeriod.regular decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss-dim_taxBal\" unitRef = \"EUR\">[basedepr]</de-gaap-ci:accDepr.DeprPeriod.regular>\n");
        strBld.Append("<de-gaap-ci:accDepr.beginning decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss-dim_taxBal\" unitRef = \"EUR\">[basedeprBeg]</de-gaap-ci:accDepr.beginning>\n");
        strBld.Append("<de-gaap-ci:gross decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss-dim_taxBal\" unitRef = \"EUR\">[baseAhkEnde]</de-gaap-ci:gross>\n");
        strBld.Append("<de-gaap-ci:gross.release decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss-dim_taxBal\" unitRef = \"EUR\">[baserelease]</de-gaap-ci:gross.release>\n");
        strBld.Append("<de-gaap-ci:gross.addition decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss-dim_taxBal\" unitRef = \"EUR\">[baseadd]</de-gaap-ci:gross.addition>\n");
        strBld.Append("<de-gaap-ci:grossCost.beginning decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss-dim_taxBal\" unitRef = \"EUR\">[baseAhkBeg]</de-gaap-ci:grossCost.beginning>\n");
        strBld.Append("<de-gaap-ci:all_Prev_period decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss-dim_taxBal\" unitRef = \"EUR\">[baseBwBeg]</de-gaap-ci:all_Prev_period>\n");
        strBld.Append("<de-gaap-ci:accDepr.DeprPeriod.extraordinary decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss-dim_taxBal\" unitRef = \"EUR\">0.00</de-gaap-ci:accDepr.DeprPeriod.extraordinary>\n");
        strBld.Append("<de-gaap-ci:accDepr.DeprPeriod.impairment decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss-dim_taxBal\" unitRef = \"EUR\">0.00</de-gaap-ci:accDepr.DeprPeriod.impairment>\n");
        strBld.Append("<de-gaap-ci:accDepr.DeprPeriod.EStG7g_2 decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss-dim_taxBal\" unitRef = \"EUR\">0.00</de-gaap-ci:accDepr.DeprPeriod.EStG7g_2>\n");
        strBld.Append("<de-gaap-ci:accDepr.release decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss-dim_taxBal\" unitRef = \"EUR\">0.00</de-gaap-ci:accDepr.release>\n");
        strBld.Append("<de-gaap-ci:accDepr.addition decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss-dim_taxBal\" unitRef = \"EUR\">0.00</de-gaap-ci:accDepr.addition>\n");
        strBld.Append("<de-gaap-ci:accDepr.movements decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss-dim_taxBal\" unitRef = \"EUR\">0.00</de-gaap-ci:accDepr.movements>\n");
        strBld.Append("<de-gaap-ci:gross.movements decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss-dim_taxBal\" unitRef = \"EUR\">0.00</de-gaap-ci:gross.movements>\n");
        strBld.Append("<de-gaap-ci:revaluation decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss-dim_taxBal\" unitRef = \"EUR\">0.00</de-gaap-ci:revaluation>\n");
        // Financial block: only the total, the gross values and the opening book value are filled,
        // and every depreciation element is fixed at 0.00.
        strBld.Append("<de-gaap-ci:all decimals = \"2\" contextRef =\"D-BAL-bs.ass.fixAss.fin-dim_taxBal\" unitRef =\"EUR\">[finall]</de-gaap-ci:all>\n");
        strBld.Append("<de-gaap-ci:gross decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss.fin-dim_taxBal\" unitRef = \"EUR\">[fincross]</de-gaap-ci:gross>\n");
        strBld.Append("<de-gaap-ci:gross.release decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss.fin-dim_taxBal\" unitRef = \"EUR\">[finrelease]</de-gaap-ci:gross.release>\n");
        strBld.Append("<de-gaap-ci:grossCost.beginning decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss.fin-dim_taxBal\" unitRef = \"EUR\">[fincrossCost]</de-gaap-ci:grossCost.beginning>\n");
        strBld.Append("<de-gaap-ci:gross.addition decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss.fin-dim_taxBal\" unitRef = \"EUR\">[finadd]</de-gaap-ci:gross.addition>\n");
        strBld.Append("<de-gaap-ci:all_Prev_period decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss.fin-dim_taxBal\" unitRef = \"EUR\">[finBwBeg]</de-gaap-ci:all_Prev_period>\n");
        strBld.Append("<de-gaap-ci:gross.movements decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss.fin-dim_taxBal\" unitRef = \"EUR\">0.00</de-gaap-ci:gross.movements>\n");
        strBld.Append("<de-gaap-ci:revaluation decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss.fin-dim_taxBal\" unitRef = \"EUR\">0.00</de-gaap-ci:revaluation>\n");
        strBld.Append("<de-gaap-ci:accDepr decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss.fin-dim_taxBal\" unitRef = \"EUR\">0.00</de-gaap-ci:accDepr>\n");
        strBld.Append("<de-gaap-ci:accDepr.addition decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss.fin-dim_taxBal\" unitRef = \"EUR\">0.00</de-gaap-ci:accDepr.addition>\n");
        strBld.Append("<de-gaap-ci:accDepr.DeprPeriod decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss.fin-dim_taxBal\" unitRef = \"EUR\">0.00</de-gaap-ci:accDepr.DeprPeriod>\n");
        strBld.Append("<de-gaap-ci:accDepr.DeprPeriod.regular decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss.fin-dim_taxBal\" unitRef = \"EUR\">0.00</de-gaap-ci:accDepr.DeprPeriod.regular>\n");
        strBld.Append("<de-gaap-ci:accDepr.DeprPeriod.extraordinary decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss.fin-dim_taxBal\" unitRef = \"EUR\">0.00</de-gaap-ci:accDepr.DeprPeriod.extraordinary>\n");
        strBld.Append("<de-gaap-ci:accDepr.DeprPeriod.impairment decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss.fin-dim_taxBal\" unitRef = \"EUR\">0.00</de-gaap-ci:accDepr.DeprPeriod.impairment>\n");
        strBld.Append("<de-gaap-ci:accDepr.DeprPeriod.EStG7g_2 decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss.fin-dim_taxBal\" unitRef = \"EUR\">0.00</de-gaap-ci:accDepr.DeprPeriod.EStG7g_2>\n");
        strBld.Append("<de-gaap-ci:accDepr.release decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss.fin-dim_taxBal\" unitRef = \"EUR\">0.00</de-gaap-ci:accDepr.release>\n");
        strBld.Append("<de-gaap-ci:accDepr.movements decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss.fin-dim_taxBal\" unitRef = \"EUR\">0.00</de-gaap-ci:accDepr.movements>\n");
        strBld.Append("<de-gaap-ci:accDepr.beginning decimals=\"2\" contextRef = \"D-BAL-bs.ass.fixAss.fin-dim_taxBal\" unitRef = \"EUR\">0.00</de-gaap-ci:accDepr.beginning>\n");
        
        //ersetze platzhalter                           
        var sb                  = strBld
            .Replace("[intanall]"       , intanall)
            .Replace("[intanAhkBeg]"    , intanAhkBeg)
            .Replace("[intanAhkEnde]"   , intanAhkEnde)
            .Replace("[intandepr]"      , intandepr)
            .Replace("[intanadd]"       , intanadd)
            .Replace("[intanrelease]"   , intanrelease)
            .Replace("[intandeprBeg]"   , intandeprBeg)
            .Replace("[intandeprSu]"    , intandeprSu)
            .Replace("[intanBwBeg]"     , intanBwBeg)

            .Replace("[tanall]"         , tanall)
            .Replace("[tanAhkBeg]"      , tanAhkBeg)
            .Replace("[tanAhkEnde]"     , tanAhkEnde)
            .Replace("[tandepr]"        , tandepr)
            .Replace("[tanadd]"         , tanadd)
            .Replace("[tanrelease]"     , tanrelease)
            .Replace("[tandeprBeg]"     , tandeprBeg)
            .Replace("[tandeprSu]"      , tandeprSu)
            .Replace("[tanBwBeg]"       , tanBwBeg)

            .Replace("[finall]"         , finall)
            .Replace("[fincrossCost]"   , fincrossCost)
            .Replace("[fincross]"       , fincross)
            .Replace("[finrelease]"     , finrelease2)
            .Replace("[finadd]"         , finadd2)
            .Replace("[finaddition]"    , finaddition)
            .Replace("[finBwBeg]"       , finBwBeg)

            .Replace("[baseall]"        , baseall)
            .Replace("[baseAhkBeg]"     , baseAhkBeg)
            .Replace("[baseAhkEnde]"    , baseAhkEnde)
            .Replace("[baseadd]"        , baseadd)
            .Replace("[baserelease]"    , baserelease)
            .Replace("[basedepr]"       , basedepr)
            .Replace("[basedeprBeg]"    , basedeprBeg)
            .Replace("[basedeprSu]"     , basedeprSu)
            .Replace("[baseBwBeg]"      , baseBwBeg);

        // Second output: a plain-text table whose rows line up under the header through fixed
        // field widths rather than separators.
        StringBuilder auswertung =  new();
        
        auswertung.Append("Entwicklung des Anlagevermögens\n");
        // The header columns are 12, 12, 12, 12, 10 and 12 characters wide, matching the
        // SubstringSafe lengths used in each row below, so changing one means changing the other.
        auswertung.Append("  AHK Beginn  AfA Beginn  Bw. Beginn  Zu-/Abgang       AfA    Bw. Ende\n");

        //immaterielle anlagen
        if (_allintan != 0)
        {
            // The intangible row is written only when _allintan is non-zero, while the tangible
            // row below is always written.
            auswertung.Append("Immat. Vermögensgegenstände (Posten 121xx)\n");

            // AHK Beginn, AfA Beginn and Bw. Beginn use the same formulas as the XML values but
            // are formatted through Geld0() without the argument.
            auswertung.Append(intangibleAnlage.Kosten.Geld0().SubstringSafe(0, 12));
            auswertung.Append((intangibleAnlage.Kosten - intangibleAnlage.BuchVj).Geld0().SubstringSafe(0, 12));
            auswertung.Append(intangibleAnlage.BuchVj.Geld0().SubstringSafe(0, 12));
            // Zu-/Abgang column: a positive addition is printed. A disposal that comes with it
            // moves to a continuation line indented 36 spaces, three 12-wide columns, so it sits
            // in the same column.
            if (intangibleAnlage.Zugang > 0)
            {
                auswertung.Append(intangibleAnlage.Zugang.Geld0().SubstringSafe(0, 12));
                if (intangibleAnlage.Abgang > 0)
                {
                    auswertung.Append("\n                                    ");
                    // Abgang is negated in place on the summed Anlage so that it prints as a
                    // negative amount. This runs after all XML values were formatted, so the XML
                    // keeps the positive disposal; moving it above the XML step would flip the
                    // sign there too.
                    intangibleAnlage.Abgang *= -1;
                    auswertung.Append(' ');
                    auswertung.Append(intangibleAnlage.Abgang.Geld0().SubstringSafe(0, 11));
                }
            }
            else
            {
                // Without a positive addition, only the disposal is shown, negated, or zero when
                // there is none. Its field is 11 wide after one space, which keeps the
                // 12-character column.
                if (intangibleAnlage.Abgang != 0)
                    intangibleAnlage.Abgang *= -1;
                auswertung.Append(' ');
                auswertung.Append(intangibleAnlage.Abgang.Geld0().SubstringSafe(0, 11));
            }
            // The closing column prints _allintan, the same target value that is used for the XML
            // total.
            auswertung.Append(intangibleAnlage.Afa.Geld0().SubstringSafe(0, 10));
            auswertung.Append(_allintan.Geld0().SubstringSafe(0, 12) + "\n"); ;


        }

        // Same row layout as the intangible row, applied to the tangible group.
        auswertung.Append("Sachanlagen (Posten 122xx)\n");

        auswertung.Append(tangibleAnlage.Kosten.Geld0().SubstringSafe(0,12));
        auswertung.Append((tangibleAnlage.Kosten - tangibleAnlage.BuchVj).Geld0().SubstringSafe(0, 12));
        auswertung.Append(tangibleAnlage.BuchVj.Geld0().SubstringSafe(0, 12));

        if (tangibleAnlage.Zugang > 0)
        {
            auswertung.Append(tangibleAnlage.Zugang.Geld0().SubstringSafe(0, 12));
            if (tangibleAnlage.Abgang > 0)
            {
                 auswertung.Append("\n                                    ");
                // Negated in place here too, after the XML values were already formatted.
                tangibleAnlage.Abgang *= -1;
                auswertung.Append(' ');
                auswertung.Append(tangibleAnlage.Abgang.Geld0().SubstringSafe(0, 11));
            }
        }
        else
        {
            if (tangibleAnlage.Abgang != 0)
                tangibleAnlage.Abgang *= -1;
            auswertung.Append(' ');
            auswertung.Append(tangibleAnlage.Abgang.Geld0().SubstringSafe(0, 11));
        }

        auswertung.Append(tangibleAnlage.Afa.Geld0().SubstringSafe(0, 10));
        auswertung.Append(_alltan.Geld0().SubstringSafe(0, 12) + "\n");

        // The financial row is written only when _allfin is non-zero. It has no depreciation, so
        // its AfA columns are filled with spaces.
        if (_allfin != 0 )
        {
            auswertung.Append("Finanzanlagen (Posten 123xx)\n");

            auswertung.Append(_allfinEb.Geld0().SubstringSafe(0, 12));
            // Twelve spaces leave the AfA Beginn column empty.
            auswertung.Append("            ");
            auswertung.Append(_allfinEb.Geld0().SubstringSafe(0, 12));
            // Net movement is the signed change, because one of finadd and finrelease is always
            // zero, e.g. 12000 − 10000 = 2000 or 9000 − 10000 = −1000.
            var testan = finadd - finrelease;
            // A negative change gets a leading space and 11 characters, so it fills the same
            // 12-wide column as a positive one.
            if (testan < 0 )
            {
                auswertung.Append(' ');
                auswertung.Append(testan.Geld0().SubstringSafe(0, 11));
            }
            else
            {
                auswertung.Append(testan.Geld0().SubstringSafe(0, 12));
            }

            // Ten spaces leave the AfA column empty before the closing value _allfin.
            auswertung.Append("          ");
            auswertung.Append(_allfin.Geld0().SubstringSafe(0, 12) +"\n");

        }      

        // The XML comes from the placeholder-filled builder and the text from the table builder,
        // in the tuple order XmlData, Auswertungdata.
        return (sb.ToString() ,auswertung.ToString());
    }
}
