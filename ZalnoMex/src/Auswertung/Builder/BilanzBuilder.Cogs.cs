/*
 * Builds a block of XML text for one Fst: a fixed list of empty elements under the de-gaap-ci
 * prefix, all named below is.netIncome.regular.operatingCOGS. Every element carries
 * xsi:nil="true", so no amounts are written. The only data taken from fst is the string from
 * GetWjD(), which is quoted and set as each element's contextRef; unitRef is always EUR. The
 * elements are appended to one StringBuilder in a fixed order and returned as a single string, one
 * element per line. The method is private to the partial BilanzBuilder class, so only code in that
 * class can call it.
 */
using System.Linq;
using System.Text;

using ZalnoMex.BaseObjects;

namespace ZalnoMex.Auswertung.Builder
{
    public partial class BilanzBuilder
    {
        /// <summary>
        /// Generiert code für die Guv
        /// </summary>
        private string GetCogsXml(Fst fst)
        {
            // Output order is exactly the order of the Append calls below, because the builder
            // only ever appends. Moving a line moves that element in the result. No element is
            // conditional, so every call produces the same element names; only the contextRef
            // value changes from one Fst to the next.
            StringBuilder sb = new StringBuilder();
            // This is the only read from fst, and it happens once, before any element is built.
            // Every element therefore shares the same contextRef, and no other Fst data reaches
            // the output. If GetWjD() throws, nothing is returned.
            string key = fst.GetWjD();
            // The quotes are added here, so the interpolations below write contextRef={key} with
            // no quotes of their own. For example, if GetWjD() returns X, each element gets
            // contextRef="X". The value is inserted as-is, with no XML escaping. A double quote,
            // ampersand or angle bracket in it would make the fragment malformed. In C#,
            // concatenating null gives an empty string, so a null key still produces a quoted
            // attribute.
            key = "\"" + key + "\"";
            // operating COGS
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            // Every line from here on uses the same template: the de-gaap-ci prefix, a dotted
            // element name, xsi:nil="true", the shared contextRef, unitRef="EUR" and a trailing
            // "\n". A new element only needs the same pattern with its full dotted name. The name
            // is written out literally, because nothing builds it from parts.
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.grossOpProfit xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.grossOpProfit.netSales xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            // The grossSales children that follow are all named by appending one more segment to
            // this element's full name. The dotted path is the only thing that ties a child to its
            // parent, since no nesting is written in the XML itself.
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.grossOpProfit.netSales.grossSales xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.grossOpProfit.netSales.grossSales.UStG13b xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.grossOpProfit.netSales.grossSales.untaxable xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.grossOpProfit.netSales.grossSales.taxExemptUStG4_1a xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.grossOpProfit.netSales.grossSales.taxExemptUStG4_1b xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.grossOpProfit.netSales.grossSales.taxExemptUStG4_8 xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.grossOpProfit.netSales.grossSales.taxExemptUStG4_2til7 xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.grossOpProfit.netSales.grossSales.taxExemptOther xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.grossOpProfit.netSales.grossSales.generalRateVAT xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.grossOpProfit.netSales.grossSales.UStG25_25a xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.grossOpProfit.netSales.grossSales.otherRateVAT xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            // This line leaves the grossSales children for a sibling under netSales, and the next
            // line goes back to grossSales for reducedRateVAT. Output order therefore does not
            // strictly follow the tree. A check that relies on parent-before-children or grouped
            // children would fail here, so match elements by full name, not by position.
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.grossOpProfit.netSales.reductionsFromGrossSales xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.grossOpProfit.netSales.grossSales.reducedRateVAT xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            // cogs and cogs.group close the grossOpProfit part written so far. The next two lines
            // go up one level to salesCost and adminCost, directly under operatingCOGS, before
            // otherRevenue comes back under grossOpProfit.
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.grossOpProfit.cogs xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.grossOpProfit.cogs.group xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.salesCost xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.adminCost xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            // The otherRevenue subtree runs from here to the ownConsumption and miscellaneous
            // elements. More otherRevenue children (group, ownConsumption.merchandiseWithdrawals,
            // merger) are appended near the end of the method, not in this block.
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.grossOpProfit.otherRevenue xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.grossOpProfit.otherRevenue.lease xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.grossOpProfit.otherRevenue.lease.taxExemptUStG4_12 xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.grossOpProfit.otherRevenue.licenses xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.grossOpProfit.otherRevenue.other xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.grossOpProfit.otherRevenue.disposFixAss xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.grossOpProfit.otherRevenue.revalFixAss xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.grossOpProfit.otherRevenue.revalCurrAss xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.grossOpProfit.otherRevenue.releaseProv xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            // releaseLossProv has two children named globalValuation and specificValuation. The
            // transferValuatonPresentYear element under otherCostTC later has children named
            // global and specific instead, so the two pairs do not share suffixes.
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.grossOpProfit.otherRevenue.releaseLossProv xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.grossOpProfit.otherRevenue.releaseLossProv.globalValuation xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.grossOpProfit.otherRevenue.releaseLossProv.specificValuation xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            // The releasePreTaxRes children are EStG6b_10, EStG6b_3, substEStR6_6, EStG4g, other
            // and EStG5_7, in that order. addPreTaxRes under otherCostTC uses the same suffixes
            // except other. Whoever edits one list should check the other against it.
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.grossOpProfit.otherRevenue.releasePreTaxRes xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.grossOpProfit.otherRevenue.releasePreTaxRes.EStG6b_10 xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.grossOpProfit.otherRevenue.releasePreTaxRes.EStG6b_3 xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.grossOpProfit.otherRevenue.releasePreTaxRes.substEStR6_6 xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.grossOpProfit.otherRevenue.releasePreTaxRes.EStG4g xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.grossOpProfit.otherRevenue.releasePreTaxRes.other xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.grossOpProfit.otherRevenue.releasePreTaxRes.EStG5_7 xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.grossOpProfit.otherRevenue.releaseLiab xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.grossOpProfit.otherRevenue.recoveryWriteoffs xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.grossOpProfit.otherRevenue.subsidies xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.grossOpProfit.otherRevenue.insuranceRefunds xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            // ownConsumption has four children here. A fifth, merchandiseWithdrawals, is appended
            // further down, so this block does not show the full set of ownConsumption elements.
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.grossOpProfit.otherRevenue.ownConsumption xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.grossOpProfit.otherRevenue.ownConsumption.privateUseVehicles xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.grossOpProfit.otherRevenue.ownConsumption.otherWithdrawals xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.grossOpProfit.otherRevenue.ownConsumption.nonCashBenefitsCompCar xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.grossOpProfit.otherRevenue.ownConsumption.nonCashBenefitsOther xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.grossOpProfit.otherRevenue.miscellaneous xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            // materialServices splits into material and services. Under material, rawMatConsSup
            // and purchased each get generalRateVAT, intraEU and inventoryChange children in the
            // same order. Their reducedRateVAT siblings are appended together near the end of the
            // method.
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.materialServices xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.materialServices.material xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.materialServices.material.rawMatConsSup xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.materialServices.material.rawMatConsSup.generalRateVAT xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.materialServices.material.rawMatConsSup.intraEU xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.materialServices.material.rawMatConsSup.inventoryChange xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.materialServices.material.purchased xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.materialServices.material.purchased.generalRateVAT xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.materialServices.material.purchased.intraEU xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.materialServices.material.purchased.inventoryChange xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            // The four services children form a two-by-two grid: input tax deductible versus
            // non-deductible (DedInputTax / NonDedInputTax), crossed with UStG13b versus Other.
            // Unlike most names in this method, the Other variants start with an uppercase letter.
            // Element names are case-sensitive in XML, so the casing must stay exactly as written.
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.materialServices.services xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.materialServices.services.UStG13bDedInputTax xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.materialServices.services.UStG13bNonDedInputTax xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.materialServices.services.OtherDedInputTax xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.materialServices.services.OtherNonDedInputTax xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            // staff has two branches, salaries and social. The salariedPartnersEStG15 suffix
            // appears under salaries, socExp and pensions. Each of these is a different element
            // because its full dotted path differs.
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.staff xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.staff.salaries xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.staff.salaries.minijobs xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.staff.salaries.managerPartner xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.staff.salaries.salariedPartnersEStG15 xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.staff.salaries.inKind xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.staff.salaries.voluntaryBenefits xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.staff.social xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.staff.social.socExp xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            // This name is emitted exactly as spelled, including the repeated socExp segment.
            // Since nothing checks the names against a schema, whatever is written here is the
            // element name in the output.
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.staff.social.socExp.socExp.salariedPartnersEStG15 xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.staff.social.pensions xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.staff.social.pensions.shareholderManagDir xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.staff.social.pensions.salariedPartnersEStG15 xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.staff.social.welfare xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            // deprAm splits into fixAss and currAss. Under fixAss, the otherIntan, goodwill and
            // tan suffixes appear twice: once directly and once under specific.exceptionalDepr.
            // The full path is what tells these elements apart.
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.deprAm xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.deprAm.fixAss xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.deprAm.fixAss.otherIntan xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.deprAm.fixAss.goodwill xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.deprAm.fixAss.tan xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.deprAm.fixAss.tan.lowValueAs xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.deprAm.fixAss.tan.lowValueAsCollItem xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.deprAm.fixAss.tan.buildings xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.deprAm.fixAss.specific xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.deprAm.fixAss.specific.exceptionalDepr xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.deprAm.fixAss.specific.exceptionalDepr.otherIntan xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.deprAm.fixAss.specific.exceptionalDepr.goodwill xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.deprAm.fixAss.specific.exceptionalDepr.tan xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.deprAm.fixAss.specific.impairment xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            // The currAss block ends the deprAm subtree. After it, the method moves to
            // otherCostTC, the largest single block, which runs to miscellaneous before the
            // trailing out-of-order elements.
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.deprAm.currAss xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.deprAm.currAss.inventory xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.deprAm.currAss.receiv xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.deprAm.currAss.receiv.againstCorpParticip xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.deprAm.currAss.receiv.sharehRelPart xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            // otherCostTC starts with three lease groups. leasefix and leaseMovable each have
            // partners, shareholders and other children, while leasingAll has moveable, other and
            // immovable.
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.otherCostTC xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.otherCostTC.leasefix xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.otherCostTC.leasefix.partners xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.otherCostTC.leasefix.shareholders xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.otherCostTC.leasefix.other xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.otherCostTC.energyCost xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.otherCostTC.leaseMovable xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            // This line spells leaseMovable, like its neighbours. Element
            // names are emitted verbatim, so each spelling yields a different element.
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.otherCostTC.leaseMovable.partners xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            // Together with the line above and the next line, these complete the leaseMovable
            // group with the same three suffixes as leasefix. The leasingAll group follows.
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.otherCostTC.leaseMovable.shareholders xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.otherCostTC.leaseMovable.other xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.otherCostTC.leasingAll xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.otherCostTC.leasingAll.moveable xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.otherCostTC.leasingAll.other xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.otherCostTC.leasingAll.immovable xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.otherCostTC.communication xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.otherCostTC.legalConsulting xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.otherCostTC.training xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.otherCostTC.insurance xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.otherCostTC.vehicles xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.otherCostTC.freight xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.otherCostTC.fees xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.otherCostTC.concessLicenses xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.otherCostTC.marketing xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            // limitedDeductible has gifts, entertainment and other. The deductible and
            // nondeductible children of gifts follow directly. The entertainment children are
            // appended near the end instead, and there the second one is spelled nonDeductible
            // with an uppercase D. Because XML names are case-sensitive, these are distinct
            // spellings.
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.otherCostTC.limitedDeductible xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.otherCostTC.limitedDeductible.gifts xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.otherCostTC.limitedDeductible.gifts.deductible xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.otherCostTC.limitedDeductible.gifts.nondeductible xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.otherCostTC.limitedDeductible.entertainment xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.otherCostTC.limitedDeductible.other xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.otherCostTC.businessTravelOwner xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.otherCostTC.regularAllowance xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            // addPreTaxRes has five children, written in the same relative order as the matching
            // children of releasePreTaxRes under otherRevenue.
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.otherCostTC.addPreTaxRes xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.otherCostTC.addPreTaxRes.EStG6b_10 xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.otherCostTC.addPreTaxRes.EStG6b_3 xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.otherCostTC.addPreTaxRes.substEStR6_6 xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.otherCostTC.addPreTaxRes.EStG4g xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.otherCostTC.addPreTaxRes.EStG5_7 xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.otherCostTC.deductValueEStG7g_3 xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            // The name is emitted with this exact spelling, and its two children reuse it as their
            // prefix. Any rename has to change all three lines together, or the children will no
            // longer share their parent's path.
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.otherCostTC.transferValuatonPresentYear xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.otherCostTC.transferValuatonPresentYear.specific xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.otherCostTC.transferValuatonPresentYear.global xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            // From here to miscellaneous, the remaining otherCostTC children are all leaf elements
            // with no children of their own. That ends the ordered part of the otherCostTC block.
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.otherCostTC.disposFixAss xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.otherCostTC.otherTaxes xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.otherCostTC.provisions xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.otherCostTC.refundcoop xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.otherCostTC.miscellaneous xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            // From this line on, elements are appended apart from their subtrees: an otherRevenue
            // child, two reducedRateVAT leaves for rawMatConsSup and purchased, an ownConsumption
            // child, and three entertainment children. Their position in the output is after all
            // of otherCostTC.
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.grossOpProfit.otherRevenue.group xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.materialServices.material.rawMatConsSup.reducedRateVAT xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.materialServices.material.purchased.reducedRateVAT xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.grossOpProfit.otherRevenue.ownConsumption.merchandiseWithdrawals xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            // These three entertainment children share the parent added under limitedDeductible
            // earlier. Their suffixes are deductible, nonDeductible and other, which differ from
            // the deductible and nondeductible used for gifts.
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.otherCostTC.limitedDeductible.entertainment.deductible xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.otherCostTC.limitedDeductible.entertainment.nonDeductible xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.otherCostTC.limitedDeductible.entertainment.other xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            // This line and the next two have two spaces before xsi:nil. XML allows any amount of
            // whitespace between attributes, so the element name still ends at merger and the
            // output stays well-formed. A search that expects a single space before xsi:nil would
            // miss these lines.
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.otherCostTC.merger  xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            // otherCost is a separate branch directly under operatingCOGS, not part of
            // otherCostTC. The merger suffix then appears under otherCostTC, otherCost and
            // otherRevenue: three distinct elements with the same last segment.
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.otherCost  xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.otherCost.merger  xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");
            // This is the last element appended. It places a merger element under otherRevenue,
            // apart from the rest of that subtree. Any element added after it appears last in the
            // returned fragment.
            sb.Append($"<de-gaap-ci:is.netIncome.regular.operatingCOGS.grossOpProfit.otherRevenue.merger xsi:nil=\"true\" contextRef={key} unitRef=\"EUR\"/>\n");   
            // Each Append ends its element with "\n", so the string ends with a newline and holds
            // exactly one element per line. No root element or namespace declarations are written
            // here. The de-gaap-ci and xsi prefixes must be declared by whatever XML this text is
            // placed into, or the result is not namespace-well-formed.
            return sb.ToString();

        }

    }
}
