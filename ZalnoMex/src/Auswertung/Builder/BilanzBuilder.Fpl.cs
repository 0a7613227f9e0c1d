/*
 * Builds the XBRL-style profit-correction elements (fpl and fplgm keys) and turns key/amount maps
 * into XML element lines. GetFplXml reads a stored set of correction parameters and starts from
 * the booked profit. It fills a map, pre-seeded with every key from FplElements, with additions,
 * deductions and the corrected result, but only for legal forms that are not capital companies,
 * and writes a text protocol of the same steps. ConvertMapFplToXml writes that map out, while
 * ConvertMapToXml writes the main map of BilanzBuilderXmlEntry values, cleaning keys and flipping
 * debit items found by IsDebitPosten. The two converters differ in who quotes contextRef:
 * GetFplXml quotes it before the call, and ConvertMapToXml adds the quotes itself.
 */
using System.Text;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using ZalnoMex.Objects;
using Utilities.Extension;

namespace ZalnoMex.Auswertung.Builder;

public partial class BilanzBuilder {
    /// <summary>
    /// Lists every fpl and fplgm key, and GetFplXml seeds its map in this order, so each key yields
    /// an element whether or not a correction sets it. Because GetFplXml assigns through the
    /// dictionary indexer, a key listed twice, such as "fplgm.add.taxFreeProfitsKStG8b.sub1_2",
    /// ends up as a single entry.
    /// </summary>
    private IEnumerable<string> FplElements() {
        return new List<string>
        {
            "fpl",
            "fpl.deductions",
            "fpl.deductions.nonTaxableProfitsIncomeTax",
            "fpl.deductions.nonTaxableProfitsIncomeTax.investmentGrants",
            "fpl.deductions.taxFreeProfitsDBA",
            "fpl.deductions.taxFreeProfitsEStG3_40",
            "fpl.deductions.taxFreeProfitsKStG8b",
            "fpl.deductions.taxFreeProfitsKStG8b.sub1_2",
            "fpl.deductions.taxFreeProfitsKStG8b.add5ptSub3_5",
            "fpl.deductions.taxFrerProfitsOther",
            "fpl.deductions.InvestmentDeductionEStG7g",
            "fpl.deductions.Other",
            "fpl.deductions.EarningsStrippingRuleEStG4h",
            "fpl.deductions.taxFreeProfitsKStG8b.addNonDeductKStG8b_10",
            "fpl.deductions.deductionsEStG4f",
            "fpl.deductions.InvestmentDeductionEStG7g._3_1follYear",
            "fpl.deductions.InvestmentDeductionEStG7g._3_3follYear",
            "fpl.deductions.taxFreeProfitsTakeoverUmwStG4_7sent2",
            "fpl.deductions.taxFreeProfitsKStG8b.TakeoverUmwStG4_7sent2",
            "fpl.deductions.InvestmentDeductionEStG7g._4_4follYear",
            "fpl.deductions.taxFreeRecapitalisationGainsEStG3a",
            "fpl.deductions.InvestmentDeductionEStG7g.currYear",
            "fpl.deductions.InvestmentDeductionEStG7g._3_2follYear",

            "fpl.additions",
            "fpl.additions.nonDeductableDeductionsESTG3c",
            "fpl.additions.nonDeductableDeductionsESTG3c.sub2",
            "fpl.additions.KStG8b",
            "fpl.additions.EStG4_4a",
            "fpl.additions.nonDeductableExpEStG4_5EStG4_7",
            "fpl.additions.tradeTaxEStG4_5b",
            "fpl.additions.EarningsStrippingRuleEStG4h",
            "fpl.additions.profitMarkupEStG6b_7",
            "fpl.additions.profitMarkupEStG6b_10",
            "fpl.additions.releaseInvestmentDeductionEStG7g_2",
            "fpl.additions.OtherEgAO160",

            "fpl.additionDeductsTpl",
            "fpl.additionDeductsTpl.fullValueYearChange",
            "fpl.additionDeductsTpl.div2Years",
            "fpl.additionDeductsTpl.div3Years",
            "fpl.additions.releaseInvestmentDeductionEStG7g_2.reversal2PrevYear",
            "fpl.additions.releaseInvestmentDeductionEStG7g_2.reversal3PrevYear",
            "fpl.additions.releaseInvestmentDeductionEStG7g_2.reversalPrevYear",
            "fpl.additions.nonDeductableDeductionsESTG3c.sub4etc",
            "fpl.additions.nonDeductableDeductionsESTG3c.operatingCostsRelatingToDoubleTaxationTaxExemptCosts",
            "fpl.additions.nonDeductableDeductionsESTG3c.sub3",
            "fpl.additions.restrictedSpecialBusinessExpenses",
            "fpl.additions.UmwStG4_6",
            "fpl.additions.otherPersonalTax",
            "fpl.additions.costOfRightsEStG4j",
            "fpl.additions.AStG1",
            "fpl.additions.UmwStG7",
            "fpl.additions.additionsEStG4f",

            "fpl.fiscalCorrectonsPartPartnerships",
            "fpl.fiscalCorrectionsPartPartnerships.EStG3_40EStG3c_2KStG8b",
            "fpl.fiscalCorrectionsPartPartnerships.other",

            "fpl.fiscalCorrectonsTaxGroup",
            "fpl.fiscalCorrectonsTaxGroup.earningProfSharingPreconsoliRemittSurplus",
            "fpl.fiscalCorrectonsTaxGroup.earningProfSharingPreconsoliRemittShortfall",
            "fpl.fiscalCorrectonsTaxGroup.IncomeFromChangeOfAdjustmentItem",
            "fpl.fiscalCorrectonsTaxGroup.ProfitRecordedWithParent",
            "fpl.fiscalCorrectonsTaxGroup.LossCompensationByParent",
            "fpl.fiscalCorrectonsTaxGroup.ExpenseFromChangeOfAdjustmentItem",

            "fplgm.deduct",
            "fplgm.deduct.EStGs3c",
            "fplgm.deduct.KStG8b_3sent3etSeq",
            "fplgm.deduct.UmwStGs4_6",
            "fplgm.add",
            "fplgm.add.taxExempt",
            "fplgm.add.taxFreeProfitsKStG8b.addNonDeductKStG8b_10",
            "fplgm.add.taxFreeProfitsTakeoverUmwStG4_7sent2",
            "fplgm.add.taxFreeProfitsKStG8b",
            "fplgm.add.taxFreeProfitsKStG8b.takeoverUmwStG4_7sent2",
            "fplgm.add.taxFreeProfitsKStG8b.less5ptSub3_5",
            "fplgm.add.taxFreeProfitsKStG8b.sub1_2",
            "fplgm.add.taxFreeProfitsKStG8b.addNonDeductKStG8b_10",
            "fplgm.add.taxFreeProfitsKStG8b.sub1_2",
            "fpl.netIncome",
            "fplgm.correctionsEStG3_40EStG3c_2KStG8b",
            "fplgm.net",
            "fplgm.netmethod"
        };
    }

    /// <summary>
    /// Returns the XML lines for the profit corrections and, when abz minus hinz is non-zero, a
    /// text protocol of them. stuGewinn is added to the booked profit only when _hbst is set. Only
    /// forms for which IsKap is false get amounts; for the others every key stays empty and is
    /// written as nil.
    /// </summary>
    private async Task<(string xml, string protocoll)> GetFplXml(Fst fst, decimal stuGewinn) {
        string protocolOut = "";
        // When registry entry 3122 holds nothing, a fresh GuvKorParam is used instead of null, so
        // the property reads below need no null check.
        GuvKorParam guvKorParam = await _registeryService.RegGet<GuvKorParam>(3122L).ConfigureAwait(false) ?? new GuvKorParam();

        decimal steuerpflichtigerGewinn = Static.FibuStatic.GetGewinn(_konten, _salden);
        if (_hbst) steuerpflichtigerGewinn += stuGewinn;

        Dictionary<string, string> fplMap = new();
        string contextRef = fst.GetWjD();
        // ConvertMapFplToXml appends contextRef directly after "contextRef=" without adding
        // quotes, so the quotes are added here.
        contextRef = "\"" + contextRef + "\"";
        // Seeding every key with an empty string makes each element appear in the output even when
        // nothing sets it; empty values become nil elements.
        foreach (string key in FplElements())
            fplMap[key] = "";
        string rechtsform = GetRechtsform();


        var kap = GetBilParam().IsKap(rechtsform);

        string protocol = "      Gewinnkorrekturen\n";
        // abz sums the amounts written under fpl.additions keys and raises the result, while hinz
        // sums those under fpl.deductions keys and lowers it. Both stay zero for capital
        // companies, which leaves protocolOut empty.
        decimal hinz = 0, abz = 0;
        if (!kap) {
            decimal guvwe = 0;
            // fpl.netIncome receives the profit before corrections, while fpl receives the
            // corrected result further down.
            fplMap["fpl.netIncome"] = steuerpflichtigerGewinn.Geld0(true);
            string s;
            string line;
            // Every addition follows the same pattern. When the parameter is non-zero, its
            // formatted value goes into its map key and the amount is added to abz. A protocol
            // line then joins the label, passed through OLeft(50), with the amount from Geld0(14).
            if (guvKorParam.Kstg8B != 0) {
                s = guvKorParam.Kstg8B.Geld0(true);
                fplMap["fpl.additions.KStG8b"] = s;
                abz += guvKorParam.Kstg8B;
                line = "      Nabz. KStG § 8b";
                line = line.OLeft(50);
                protocol += line;
                protocol += guvKorParam.Kstg8B.Geld0(14);
                protocol += "\n";
            }

            if (guvKorParam.Nabz != 0) {
                s = guvKorParam.Nabz.Geld0(true);
                fplMap["fpl.additions.nonDeductableExpEStG4_5EStG4_7"] = s;
                abz += guvKorParam.Nabz;
                line = "      Nabz. Betriebsausgaben § 4 EStG";
                line = line.OLeft(50);
                protocol += line;
                protocol += guvKorParam.Nabz.Geld0(14);
                protocol += "\n";
            }

            if (guvKorParam.Gst != 0) {
                s = guvKorParam.Gst.Geld0(true);
                fplMap["fpl.additions.tradeTaxEStG4_5b"] = s;
                abz += guvKorParam.Gst;
                line = "      Gewerbesteuer";
                line = line.OLeft(50);
                protocol += line;
                protocol += guvKorParam.Gst.Geld0(14);
                protocol += "\n";
            }

            if (guvKorParam.Invab7G != 0) {
                s = guvKorParam.Invab7G.Geld0(true);
                fplMap["fpl.additions.releaseInvestmentDeductionEStG7g_2"] = s;
                abz += guvKorParam.Invab7G;
                line = "      Inv. Abzugsbetrag § 7g EStG";
                line = line.OLeft(50);
                protocol += line;
                protocol += guvKorParam.Invab7G.Geld0(14);
                protocol += "\n";
            }

            if (guvKorParam.Zinsschr != 0) {
                s = guvKorParam.Zinsschr.Geld0(true);
                fplMap["fpl.additions.EarningsStrippingRuleEStG4h"] = s;
                abz += guvKorParam.Zinsschr;
                line = "      Zinsschranke";
                line = line.OLeft(50);
                protocol += line;
                protocol += guvKorParam.Zinsschr.Geld0(14);
                protocol += "\n";
            }

            if (guvKorParam.Sonst != 0) {
                s = guvKorParam.Sonst.Geld0(true);
                fplMap["fpl.additions.OtherEgAO160"] = s;
                abz += guvKorParam.Sonst;
                line = "      Sonstige Hinzurechnungen";
                line = line.OLeft(50);
                protocol += line;
                protocol += guvKorParam.Sonst.Geld0(14);
                protocol += "\n";
            }

            // The parent fpl.additions element carries the sum of the individual additions.
            if (abz != 0)
                fplMap["fpl.additions"] = abz.Geld0(true);
            // A change of profit-determination method is kept in guvwe, not abz. It raises the
            // result but stays out of the fpl.additions total and out of the abz - hinz check that
            // decides whether the protocol is returned.
            if (guvKorParam.Guvwe != 0) {
                s = guvKorParam.Guvwe.Geld0(true);
                fplMap["fpl.additionDeductsTpl"] = s;
                guvwe = guvKorParam.Guvwe;
                line = "      Wechsel der Gewinnermittlungsart";
                line = line.OLeft(50);
                protocol += line;
                protocol += guvKorParam.Guvwe.Geld0(14);
                protocol += "\n";
            }

            // Deductions go into the map as positive values but are shown negated in the protocol,
            // so the protocol column can be read as a running sum.
            if (guvKorParam.Nstb != 0) {
                s = guvKorParam.Nstb.Geld0(true);
                fplMap["fpl.deductions.nonTaxableProfitsIncomeTax"] = s;
                hinz += guvKorParam.Nstb;
                line = "      Nicht steuerbare Erträge";
                line = line.OLeft(50);
                protocol += line;
                protocol += (guvKorParam.Nstb * -1).Geld0(14);
                protocol += "\n";
            }

            // The investment-grant share is reported under its own child key and in the protocol,
            // but it is not added to hinz, so it does not change the result.
            if (guvKorParam.DavInvzu != 0) {
                s = guvKorParam.DavInvzu.Geld0(true);
                fplMap["fpl.deductions.nonTaxableProfitsIncomeTax.investmentGrants"] = s;
                line = "        dav. Investitionszulagen";
                line = line.OLeft(50);
                protocol += line;
                protocol += (guvKorParam.DavInvzu * -1).Geld0(14);
                protocol += "\n";
            }

            if (guvKorParam.Dba != 0) {
                s = guvKorParam.Dba.Geld0(true);
                fplMap["fpl.deductions.taxFreeProfitsDBA"] = s;
                hinz += guvKorParam.Dba;
                line = "      Nach DBA stfr. Erträge";
                line = line.OLeft(50);
                protocol += line;
                protocol += (guvKorParam.Dba * -1).Geld0(14);
                protocol += "\n";
            }

            if (guvKorParam.Teileink != 0) {
                s = guvKorParam.Teileink.Geld0(true);
                fplMap["fpl.deductions.taxFreeProfitsEStG3_40"] = s;
                hinz += guvKorParam.Teileink;
                line = "      Teileinkünfte EStG § 3 (40)";
                line = line.OLeft(50);
                protocol += line;
                protocol += (guvKorParam.Teileink * -1).Geld0(14);
                protocol += "\n";
            }

            if (guvKorParam.Kstg8BAb != 0) {
                s = guvKorParam.Kstg8BAb.Geld0(true);
                fplMap["fpl.deductions.taxFreeProfitsKStG8b"] = s;
                hinz += guvKorParam.Kstg8BAb;
                line = "      Stfr. Erträge § 8b KStG";
                line = line.OLeft(50);
                protocol += line;
                protocol += (guvKorParam.Kstg8BAb * -1).Geld0(14);
                protocol += "\n";
            }


            if (guvKorParam.Invab7GAb != 0) {
                s = guvKorParam.Invab7GAb.Geld0(true);
                fplMap["fpl.deductions.InvestmentDeductionEStG7g"] = s;
                hinz += guvKorParam.Invab7GAb;
                line = "      Inv.-Betrag § 7g EStG";
                line = line.OLeft(50);
                protocol += line;
                protocol += (guvKorParam.Invab7GAb * -1).Geld0(14);
                protocol += "\n";
            }

            if (guvKorParam.SonstAb != 0) {
                s = guvKorParam.SonstAb.Geld0(true);
                fplMap["fpl.deductions.Other"] = s;
                hinz += guvKorParam.SonstAb;
                line = "      Sonstige Abrechnungen";
                line = line.OLeft(50);
                protocol += line;
                protocol += (guvKorParam.SonstAb * -1).Geld0(14);
                protocol += "\n";
            }

            if (hinz != 0)
                fplMap["fpl.deductions"] = hinz.Geld0(true);

            // The separator and the result line are written only when at least one correction was
            // found. The label switches to "Steuerlicher Verlust" when the corrected result is
            // below zero.
            if (hinz != 0 || abz != 0 || guvwe != 0) {
                line = "";
                line = line.OLeft(50);
                line += "--------------\n";
                protocol += line;
                // For example, a profit of 10000 with Gst 2000 and Dba 500 gives 10000 + 2000 + 0
                // - 500 = 11500, shown as "Steuerlicher Gewinn".
                if (steuerpflichtigerGewinn + abz + guvwe - hinz < 0) {
                    line = "      Steuerlicher Verlust";
                    line = line.OLeft(50);
                } else {
                    line = "      Steuerlicher Gewinn";
                    line = line.OLeft(50);
                }

                protocol += line;
                protocol += (steuerpflichtigerGewinn + abz + guvwe - hinz).Geld0(14);
                protocol += "\n";
            }

            // This is the same formula the protocol prints, and it is stored in the top-level fpl
            // element.
            decimal netIncome = steuerpflichtigerGewinn + abz + guvwe - hinz;
            fplMap["fpl"] = netIncome.Geld0(true);

            // Personal companies, and any form with ArtPers "SB", also get the corrected result in
            // fplgm.netmethod and fplgm.net; other non-capital forms leave these two nil.
            if (GetBilParam().IsPers(rechtsform) || GetBilParam().ArtPers == "SB") {
                fplMap["fplgm.netmethod"] = netIncome.Geld0(true);
                fplMap["fplgm.net"] = netIncome.Geld0(true);
            }
        }

        // The protocol is handed out only when abz - hinz is non-zero. If only guvwe is set, or
        // additions and deductions cancel out, the caller receives an empty protocol even though
        // the XML carries the amounts.
        if (abz - hinz != 0) {
            protocolOut = protocol;
        }

        return (ConvertMapFplToXml(fplMap, contextRef), protocolOut);
    }

    /// <summary>
    /// Writes one line per map entry in the map's enumeration order, with Namespace in front of
    /// each element name. Values equal to "0", or empty, become self-closing nil elements indented
    /// two spaces per dot in the key. Other values are written without indentation, with
    /// decimals="2" and unitRef="EUR", and their value text is inserted unchanged.
    /// </summary>
    private string ConvertMapFplToXml(Dictionary<string, string> map, string contextRef) {
        StringBuilder sb = new();
        foreach (var entry in map) {
            if (entry.Value == "0" || string.IsNullOrEmpty(entry.Value)) {
                // For example, "fpl.additions.KStG8b" has two dots and gets four spaces of
                // indentation.
                sb.Append(' ', entry.Key.CountOccurrence('.') * 2);
                sb.Append('<');
                sb.Append(Namespace);
                sb.Append(entry.Key);
                sb.Append(" xsi:nil=\"true\" contextRef=");
                sb.Append(contextRef);
                // Only the special comment key is written without unitRef, and none of the
                // FplElements keys match it.
                sb.Append(entry.Key == "bs.eqLiab.equity.revenueRes.special.comment" ? "/>" : " unitRef=\"EUR\"/>");
            } else {
                sb.Append('<');
                sb.Append(Namespace);
                sb.Append(entry.Key);
                sb.Append(" decimals=\"2\" contextRef=");
                sb.Append(contextRef);
                sb.Append(" unitRef=\"EUR\">");
                sb.Append(entry.Value);
                sb.Append("</");
                sb.Append(Namespace);
                sb.Append(entry.Key);
                sb.Append('>');
            }

            sb.Append('\n');
        }

        return sb.ToString();
    }

    /// <summary>
    /// Serialises the main map. The indentation comes from the dot count of the original key, brace
    /// segments are removed from the element name and three keys are renamed. Zero amounts are
    /// written as nil unless the entry is marked Hnc2, and debit items are passed through
    /// Negate(true). contextRef is expected without quotes, because this method adds them.
    /// </summary>
    private async Task<string> ConvertMapToXml(Dictionary<string, BilanzBuilderXmlEntry> map, string contextRef) {
        StringBuilder sb = new();

        // The footnote check is awaited once before the loop, and its result applies to every
        // entry.
        bool isFootNote = await IsFootNote().ConfigureAwait(false);

        foreach (var entry in map) {
            decimal amount = entry.Value.V;
            // Indentation counts the dots of the unstripped key, so dots inside a brace segment
            // still add indentation.
            sb.Append(' ', entry.Key.CountOccurrence('.') * 2);
            sb.Append('<');
            sb.Append(Namespace);

            var key = entry.Key;

            // Each pass removes the first "{...}" segment together with one neighbouring dot,
            // preferring the dot after the closing brace: "a.{x}.b" becomes "a." + "b" = "a.b",
            // and "a.{x}" becomes "a". The break handles the case where the first '}' comes before
            // the first '{'; the key would then never shrink and the loop would not end.
            while (key.Contains("{") && key.Contains("}")) {
                var open = key.IndexOf('{');
                var close = key.IndexOf('}');
                if (open < 0 || close < 0 || open >= close) {
                    break;
                }
                if (close + 1 < key.Length && key[close + 1] == '.') {
                    close++;
                }
                else if (open > 0 && key[open - 1] == '.') {
                    open--;
                }

                key = key.Left(open) + key.Right(key.Length - close - 1);
            }

            // Three specific key spellings are replaced by the element names written out; every
            // other key passes through unchanged.
            key = key switch {
                "is.netIncome.regular.operatingTC.otherCost.leaseMoveable" => "is.netIncome.regular.operatingTC.otherCost.leaseMovable",
                "is.netIncome.regular.operatingTC.cooperative_Refunds" => "is.netIncome.regular.operatingTC.cooperative.Refunds",
                "is.netIncome.regular.operatingTC.cooperative_Refunds.members" => "is.netIncome.regular.operatingTC.cooperative.Refunds.members",
                _ => key
            };
            sb.Append(key);

            // bs.eqLiab and bs.ass are marked Hnc2 so that they are written with a value even when
            // zero. Setting a property through entry.Value only compiles for a reference type, so
            // the flag stays set on the caller's entry object.
            if (key is "bs.eqLiab" or "bs.ass")
                entry.Value.Hnc2 = true;

            if (amount == decimal.Zero && !entry.Value.Hnc2) {
                sb.Append(" xsi:nil=\"true\" contextRef=\"");
                sb.Append(contextRef);
                // The special comment key is compared in its original form, and it alone is
                // written without unitRef.
                sb.Append(entry.Key == "bs.eqLiab.equity.revenueRes.special.comment" ? "\"/>" : "\" unitRef=\"EUR\"/>");
            }
            else {
                // When footnotes are on, is.netIncome gets a fixed id attribute ahead of the value
                // attributes.
                if (isFootNote && key == "is.netIncome") {
                    sb.Append(" id=\"id_footnote_elem_10943534 \"");
                }
                
                sb.Append(" decimals=\"2\" contextRef=\"");
                sb.Append(contextRef);
                sb.Append("\" unitRef=\"EUR\">");

                // IsDebitPosten receives the original key, braces included. The closing tag, in
                // contrast, uses the cleaned key.
                if (IsDebitPosten(entry.Key)) amount = amount.Negate(true);

                sb.Append(amount.Geld0(true));
                sb.Append("</");
                sb.Append(Namespace);
                sb.Append(key);
                sb.Append('>');
            }

            sb.Append('\n');
        }

        return sb.ToString();
    }

    /// <summary>
    /// Decides by prefix match against GuvXmlPostenDebit18. A key containing "{}" is checked again
    /// with every "{}" removed; after Replace none remains, so the recursion goes only one level
    /// deep. Braces that hold text are not removed here, so such keys are matched as they stand.
    /// </summary>
    private bool IsDebitPosten(string xmlPosten) {
        var debit = GuvXmlPosten.GuvXmlPostenDebit18;

        if (!xmlPosten.Contains("{}"))
            return debit.Any(xmlPosten.StartsWith);

        var s = xmlPosten;
        s = s.Replace("{}", "");

        return IsDebitPosten(s);
    }
}
