/*
 * Turns the collected balance-sheet posten into XBRL text for the E-Bilanz, together with a
 * plain-text protocol of the figures. GetBilanzXml adds each posten amount into a taxonomy map
 * keyed by element name. It flips the sign of the equity-and-liabilities branch, propagates sums
 * up the tree, writes the XML, and then patches placeholders according to the legal form. The same
 * run stores the fixed-asset totals in fields: closing values come from the summed map and opening
 * values from account balances. The other methods write fixed blocks of mostly nil facts for KKE
 * and income use, and an optional footnote taken from registry entry 4098.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Utilities.Extension;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using ZalnoMex.Objects;
using Utilities;
using Utilities.Results;
using MoreLinq;


namespace ZalnoMex.Auswertung.Builder
{
    public partial class BilanzBuilder
    {
        /// <summary>
        /// Adds 100 to the listed 156x0/156x1 codes and 300 to the listed 216x0/216x1 codes. For
        /// example, GetBilanzXml passes posten key 156200 as 156200/10 = 15620, which becomes
        /// 15720, while 21660 becomes 21960.
        /// </summary>
        private long Remap(long b) // Es sind infolge Registerdaten bis zu 99 Nachkommastellen möglich.
        {
            long a;
            switch (b)
            {
                case 15610: a = 15710; break; // resPrior  15710    sttSpecialResPrior
                case 15611: a = 15711; break; // resPrior  15711    sttSpecialResPrior
                case 15620: a = 15720; break; // resLegal  15720    sttLegalResPrior"
                case 15621: a = 15721; break; // resLegal  15721    sttLegalResPrior"
                case 15630: a = 15730; break; // resStat   15730    sttResRevenuePrior"
                case 15631: a = 15731; break; // resStat   15731    sttResRevenuePrior"
                case 15640: a = 15740; break; // resCont   15740    sttOtherResPrior
                case 15641: a = 15741; break; // resCont   15741    sttOtherResPrior
                case 15650: a = 15750; break; // resOwn    15750    sttResOwnSharesPrior
                case 15651: a = 15751; break; // resOwn    15751    sttResOwnSharesPrior
                
                case 21610: a = 21910; break; // resPrior  21910    stpSpecialResPrior
                case 21611: a = 21911; break; // resPrior  21911    stpSpecialResPrior
                case 21620: a = 21920; break; // resLegal  21920    stpLegalResPrior
                case 21621: a = 21921; break; // resLegal  21921    stpLegalResPrior
                case 21630: a = 21930; break; // resStat   21930    stpStatutoryReservesPrior
                case 21631: a = 21931; break; // resStat   21931    stpStatutoryReservesPrior
                case 21640: a = 21940; break; // resCont   21940    stpOtherResPrior
                case 21641: a = 21941; break; // resCont   21941    stpOtherResPrior
                case 21650: a = 21950; break; // resOwn    21950    stpResOwnSharesPrior
                case 21651: a = 21951; break; // resOwn    21951    stpResOwnSharesPrior
                case 21660: a = 21960; break; // resRev    21960    stpRevenuePrior
                case 21661: a = 21961; break; // resRev.   21961    stpRevenuePrior
                
                // Codes that are not listed, including neighbours such as 15660 or 21670, are
                // returned as they are.
                default: a = b; break;
            }
            return a;
        }

        /// <summary>
        /// Returns the balance-sheet XML and the protocol text, or a failure when there are no
        /// posten; the XML is empty when the protocol reports an unmapped posten.
        /// </summary>
        private async Task<Result<(string, string)>> GetBilanzXml(Fst fst)
        {
            if (_posten.Count == 0)
            {
                return Result.Fail<string>("Keine Bilanzposten vorhanden. Kann E-Bilanz nicht erstellen.");
            }
            
            // Starts from the full map of taxonomy entries, so every element exists before the
            // posten are added into it.
            var list = CreateMapAll(BilXmlPosten.BilXmlPostenVj);
            string protocol;
            foreach (var posten in _posten)
            {
                // Only keys ending in 0 are used, and Remap later gets the key with that digit
                // dropped.
                if (posten.Key % 10 == 0)
                {
                    string type = "";
                    if (posten.Key.ToString() == "m")
                    {
                        type = "muss";
                    }
                    string xml = posten.Value.Xml;
                    string glName = posten.Value.Text;
                    if (!string.IsNullOrEmpty(xml))
                    {
                        // The Dictionary indexer throws if the posten's Xml name is not in the
                        // map. Several posten with the same name add up in V, and the last one
                        // sets Gl, At and Nummer.
                        list[xml].V += posten.Value.Betrag;
                        list[xml].Gl = glName;
                        list[xml].At = type;
                        list[xml].Nummer = Remap(posten.Key/10);
                    }
                    else
                    {
                        // The first posten without an Xml name stops the whole build. The result
                        // is still Ok, but with empty XML, and none of the fixed-asset fields set
                        // below are updated.
                        protocol = "Fehler:\nPosten " + posten.Key + "\nsteht für die E-Bilanz nicht zur Verfügung.";
                        return Result.Ok((string.Empty, protocol));
                    }
                }
            }

            // Every entry under bs.eqLiab, including its root, goes through Negate(true) before
            // summing, so the totals on that side are built from the changed values.
            foreach (var p in list.Where(x => x.Key.StartsWith("bs.eqLiab")))
            {
                p.Value.V = p.Value.V.Negate(true);
            }

            // The totals are read from the propagated map, so bs.ass and bs.eqLiab hold the sums
            // of their subtrees.
            var newlist = PropagateSumsToRoot(list);
            var bila = newlist.FirstOrDefault(x => x.Key == "bs.ass").Value.V;
            var passi = newlist.FirstOrDefault(x => x.Key == "bs.eqLiab").Value.V;
            // The closing totals of the three fixed-asset groups are kept in fields for use
            // outside this method.
            _alltan = newlist.FirstOrDefault(x => x.Key == "bs.ass.fixAss.tan").Value.V;
            _allfin = newlist.FirstOrDefault(x => x.Key == "bs.ass.fixAss.fin").Value.V;
            _allintan = newlist.FirstOrDefault(x => x.Key == "bs.ass.fixAss.intan").Value.V;
            // Writes True or False to the console, depending on whether the asset total equals the
            // equity-and-liabilities total.
            Console.WriteLine(bila == passi);
            protocol = GetProtocolBil(list, newlist); // Mit Summen

            // The sums are already in list's shared entries; a second PropagateSumsToRoot would add
            // them again.
            list = newlist;
            // Entries with a zero value are left out of the XML unless Hnc is set on them.
            list = list.Where(x => x.Value.V != decimal.Zero || x.Value.Hnc).ToDictionary(x => x.Key, x => x.Value);
            string xml0 = await ConvertMapToXml(list, fst.GetWjI()).ConfigureAwait(false);
            xml0 += "\n";
            string context = fst.GetWjI();
            string rf = GetRechtsform();
            // For a partnership-type form the two element names are swapped. The first Replace
            // renames privateAccountSP, then the underscored placeholder becomes privateAccountSP.
            // In the other order, the first Replace would also rename the values just produced.
            if (GetBilParam().IsPers(rf))
            {
                xml0 = xml0.Replace("equity.subscribed.privateAccountSP", "equity.subscribed.unlimitedLiablePartners");
                xml0 = xml0.Replace("_unlimitedLiablePartners", "privateAccountSP");
                xml0 = xml0.Replace("_UNLIMCAPMOVEMENTS", " xsi:nil=\"true\" contextRef=\"" + context + "\" unitRef=\"EUR\"/>\n        <de-gaap-ci:bs.eqLiab.equity.subscribed.unlimitedLiablePartners.capMovements"); //Achtung, beim > Schluss fehlt die Endung!
            }
            else
            {
                // For other forms the underscore is only stripped, so the placeholder turns into
                // the normal unlimitedLiablePartners element.
                xml0 = xml0.Replace("_unlimitedLiablePartners", "unlimitedLiablePartners");
                xml0 = xml0.Replace("_UNLIMCAPMOVEMENTS", " xsi:nil=\"true\" contextRef=\"" + context + "\" unitRef=\"EUR\"/>\n        <de-gaap-ci:bs.eqLiab.equity.subscribed.unlimitedLiablePartners.capMovements"); //Achtung, beim > Schluss fehlt die Endung!
            }


            decimal allintanEb = default;
            decimal allfinEb = default;
            decimal alltanEb = default;
            // Sums opening balances (Eb) by the first three digits of each account's Bil value.
            // For example, Bil 12250 / 100 = 122 counts as tangible, 121 as intangible and 123 as
            // financial; all other values are ignored.
            foreach (var kto in await _kontenService.GetKonten().ConfigureAwait(false))
            {
                long bil = kto.Bil;
                bil /= 100;
                var saldo = _salden.GetSaldoStruct(kto);
                switch (bil)
                {
                    case 121:
                        allintanEb += saldo.Eb; break;
                    case 122: 
                        alltanEb += saldo.Eb; break;
                    case 123:
                        allfinEb += saldo.Eb; break;
                } 
            }

            // The fields are assigned only after the loop, so an exception while reading accounts
            // leaves their previous values in place.
            _allintanEb = allintanEb;
            _allfinEb = allfinEb;
            _alltanEb = alltanEb;
            return Result.Ok((xml0, protocol));
        }

 

        /// <summary>
        /// Builds one line per non-zero entry of m, made of number, name (or the key when there is
        /// no name) and amount. Lines are sorted as strings. An Aktiva total from m0 entry Nummer
        /// 10000 is inserted before the first line starting with '2', and a Passiva total from the
        /// AktPassGrenze entry closes the text.
        /// </summary>
        private string GetProtocolBil(Dictionary<string, BilanzBuilderXmlEntry> m, Dictionary<string, BilanzBuilderXmlEntry> m0)
        {
            var myComparer = new List<string>();
            // If several entries share this Nummer, FirstOrDefault takes the first one the
            // dictionary enumerates.
            decimal aktiv = m0.FirstOrDefault(x => x.Value.Nummer == 10000).Value.V;
            decimal passiv = m0.FirstOrDefault(x => x.Value.Nummer == AktPassGrenze).Value.V;
            // m already holds the propagated sums, because the entries are shared with m0, so
            // group lines show their totals.
            foreach (var element in m.Where(x => x.Value.V != decimal.Zero))
            {
                string s = element.Value.Nummer.ToString();
                s = s.ORight(5);
                s += " " + element.Value.Gl;
                if (string.IsNullOrEmpty(element.Value.Gl))
                {
                    s += element.Key;
                }
                // OLeft(50) sets the width of the text part, so the amounts from Geld(14) start in
                // the same column on every line.
                s = s.OLeft(50);
                s += element.Value.V.Geld(14);

                myComparer.Add(s);
            }

            // The sort is a string sort, so the order comes from the number text at the start of
            // each line rather than from numeric value.
            myComparer.Sort();
            var sb = new StringBuilder();
            bool first = false;
            foreach (var s in myComparer)
            {
                // If no line starts with '2', the Aktiva block is never written and only the
                // Passiva total appears.
                if (first == false && s[0] == '2')
                {
                    sb.Append("".OLeft(50));
                    sb.Append("--------------\n");
                    sb.Append("      Aktiva".OLeft(50));
                    sb.Append(aktiv.Geld(14));
                    sb.Append("\n\n");
                    first = true;
                }
                sb.Append($"{s}\n");
            }

            sb.Append("".OLeft(50));
            sb.Append("--------------\n");
            sb.Append("      Passiva".OLeft(50));
            sb.Append(passiv.Geld(14));
            sb.Append('\n');
            return sb.ToString();
        }

        /// <summary>
        /// Always writes a nil kke fact in the year context. For GBR, OHG, ASG or GKG, when IsKap
        /// is false, it also writes eight nil sum facts per partner, with contexts KKE-G1, KKE-G2
        /// and so on, numbered from one.
        /// </summary>
        private string GetKkeXml(Fst fst)
        {
            var sb = new StringBuilder();
            string context = fst.GetWjI();
            context = "\"" + context + "\"";
            sb.Append(@"<de-gaap-ci:kke contextRef=" + context + @" xsi:nil=""true""/>" + "\n");
            string rf = GetRechtsform();
            var gesel = fst.Gesellschafter;
            // With an empty partner list only the single kke line is written.
            if (!GetBilParam().IsKap(rf) && (rf == "GBR" || rf == "OHG" || rf == "ASG" || rf == "GKG"))
            {
                for (int i = 0; i < gesel.Count; i++)
                {
                    string t = $"\"KKE-G{i+1}\"";
                    sb.Append($"<de-gaap-ci:table.kke.sumEquityAccounts.sumYearEnd contextRef={t} unitRef=\"EUR\" xsi:nil=\"true\"/>\n");
                    sb.Append($"<de-gaap-ci:table.kke.sumEquityAccounts.sumYearEnd.begin contextRef={t} unitRef=\"EUR\"  xsi:nil=\"true\"/>\n");
                    sb.Append($"<de-gaap-ci:table.kke.sumEquityAccounts.sumYearEnd.deposits contextRef={t} unitRef=\"EUR\" xsi:nil=\"true\"/>\n");
                    sb.Append($"<de-gaap-ci:table.kke.sumEquityAccounts.sumYearEnd.withdrawals contextRef={t} unitRef=\"EUR\" xsi:nil=\"true\"/>\n");
                    sb.Append($"<de-gaap-ci:table.kke.sumEquityAccounts.sumYearEnd.capAdjust6bRes contextRef={t} unitRef=\"EUR\" xsi:nil=\"true\"/>\n");
                    sb.Append($"<de-gaap-ci:table.kke.sumEquityAccounts.sumYearEnd.capitalAdjustmentOther contextRef={t} unitRef=\"EUR\" xsi:nil=\"true\"/>\n");
                    sb.Append($"<de-gaap-ci:table.kke.sumEquityAccounts.sumYearEnd.capitalMovements contextRef={t} unitRef=\"EUR\" xsi:nil=\"true\"/>\n");
                    sb.Append($"<de-gaap-ci:table.kke.sumEquityAccounts.sumYearEnd.incomeShare contextRef={t} unitRef=\"EUR\" xsi:nil=\"true\"/>\n");
                }
            }
            return sb.ToString();
        }
        /// <summary>
        /// Writes the income-use block in the GetWjD context, where nearly every fact is nil.
        /// Values are filled in only for a Kap form: the legal reserve as gainLoss with the
        /// matching negative additions, and the dividends.
        /// </summary>
        private string GetIncomeUseXml(Fst fst)
        {
            // Bilanzgewinn

            var sb = new StringBuilder();
            string context = fst.GetWjD();
            context = "\"" + context + "\"";
            string dividenden = Utilities.Extension.DecimalExtensions.Geld0(_dividends, true);
            string allgemeine = Utilities.Extension.DecimalExtensions.Geld0(_legalRes, true);
            // The minus sign is put in front of the formatted text and is not computed, so this
            // relies on Geld0 giving a value without a sign of its own.
            string minusAllgemeine = "-" + allgemeine; // Im XBRL != 0 verboten:
            string rf = GetRechtsform();
            bool isKap=GetBilParam().IsKap(rf);
            // gainLoss is written as nil only when _legalRes is zero. With a non-zero reserve it
            // is written with a value only in the Kap branch below. A non-Kap form with a non-zero
            // reserve therefore has no gainLoss fact at all.
            if (_legalRes == decimal.Zero)
            {
                sb.Append($"<de-gaap-ci:incomeUse.gainLoss xsi:nil=\"true\" contextRef={context} unitRef=\"EUR\"/>\n");
            }

            sb.Append($"<de-gaap-ci:incomeUse.gainLoss.retainedEarningsPrevYear xsi:nil=\"true\" contextRef={context} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:incomeUse.gainLoss.netIncome xsi:nil=\"true\" contextRef={context} unitRef=\"EUR\"      />\n");
            sb.Append($"<de-gaap-ci:incomeUse.gainLoss.accumLossPrevYear xsi:nil=\"true\" contextRef={context} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:incomeUse.gainLoss.releaseCapReserves xsi:nil=\"true\" contextRef={context} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:incomeUse.gainLoss.releaseRevenReserves xsi:nil=\"true\" contextRef={context} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:incomeUse.gainLoss.releaseRevenReserves.legalRes xsi:nil=\"true\" contextRef={context} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:incomeUse.gainLoss.releaseRevenReserves.statRes xsi:nil=\"true\" contextRef={context} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:incomeUse.gainLoss.releaseOtherRes xsi:nil=\"true\" contextRef={context} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:incomeUse.gainLoss.releaseCapital xsi:nil=\"true\" contextRef={context} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:incomeUse.gainLoss.releaseCapitalReserve xsi:nil=\"true\" contextRef={context} unitRef=\"EUR\"/>\n");
            if (isKap)
            {
                
                // Example: with _legalRes 500, gainLoss carries the formatted 500, and both
                // additionRevenReserves and its legalRes child carry the same text with a leading
                // minus.
                if (_legalRes != decimal.Zero)
                {
                    sb.Append($"<de-gaap-ci:incomeUse.gainLoss\t\t\t\t\t\t\t\t contextRef={context} unitRef=\"EUR\" decimals=\"2\">{allgemeine}</de-gaap-ci:incomeUse.gainLoss>\n");
                    sb.Append($"<de-gaap-ci:incomeUse.gainLoss.additionRevenReserves           contextRef={context} unitRef=\"EUR\" decimals=\"2\">{minusAllgemeine}</de-gaap-ci:incomeUse.gainLoss.additionRevenReserves>\n");
                    sb.Append($"<de-gaap-ci:incomeUse.gainLoss.additionRevenReserves.legalRes  contextRef={context} unitRef=\"EUR\" decimals=\"2\">{minusAllgemeine}</de-gaap-ci:incomeUse.gainLoss.additionRevenReserves.legalRes>\n");                    
                }
                else
                {
                    sb.Append($"<de-gaap-ci:incomeUse.gainLoss.additionRevenReserves xsi:nil=\"true\" contextRef={context} unitRef=\"EUR\"/>\n");
                    sb.Append($"<de-gaap-ci:incomeUse.gainLoss.additionRevenReserves.legalRes xsi:nil=\"true\" contextRef={context} unitRef=\"EUR\"/>\n");
                }
            }
            else
            {
                sb.Append($"<de-gaap-ci:incomeUse.gainLoss.additionRevenReserves xsi:nil=\"true\" contextRef={context} unitRef=\"EUR\"/>\n");
                sb.Append($"<de-gaap-ci:incomeUse.gainLoss.additionRevenReserves.legalRes xsi:nil=\"true\" contextRef={context} unitRef=\"EUR\"/>\n");
            }
            sb.Append($"<de-gaap-ci:incomeUse.gainLoss.additionRevenReserves.statRes xsi:nil=\"true\" contextRef={context} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:incomeUse.gainLoss.additionOtherRes xsi:nil=\"true\" contextRef={context} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:incomeUse.gainLoss.other xsi:nil=\"true\" contextRef={context} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:incomeUse.gainLoss.dividensPlanned xsi:nil=\"true\" contextRef={context} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:incomeUse.gainLoss.additionRetainedEarnings xsi:nil=\"true\" contextRef={context} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:incomeUse.gainLoss.additionCummLoss xsi:nil=\"true\" contextRef={context} unitRef=\"EUR\"/>\n");
            // Dividends are written with a value only for a Kap form with a non-zero amount; every
            // other case writes a nil fact.
            if (isKap && _dividends != decimal.Zero)
            {
                sb.Append($"<de-gaap-ci:incomeUse.dividends  contextRef={context} unitRef=\"EUR\" decimals =\"2\">{dividenden}</de-gaap-ci:incomeUse.dividends>\n");
            }
            else
            {
                sb.Append($"<de-gaap-ci:incomeUse.dividends xsi:nil=\"true\" contextRef={context} unitRef=\"EUR\"/>\n");
            }
            sb.Append($"<de-gaap-ci:incomeUse.retainedEarnings xsi:nil=\"true\" contextRef={context} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:incomeUse.accumLoss xsi:nil=\"true\" contextRef={context} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:incomeUse.additionalDividends xsi:nil=\"true\" contextRef={context} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:incomeUse.paidInCapital xsi:nil=\"true\" contextRef={context} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:incomeUse.paidInCapital.toSubscrCap xsi:nil=\"true\" contextRef={context} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:incomeUse.paidInCapital.toReserves xsi:nil=\"true\" contextRef={context} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:incomeUse.capitalRelease xsi:nil=\"true\" contextRef={context} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:incomeUse.deposits xsi:nil=\"true\" contextRef={context} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:incomeUse.withdrawals xsi:nil=\"true\" contextRef={context} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:incomeUse.gainLoss.releasePartnersAccount xsi:nil=\"true\" contextRef={context} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:incomeUse.gainLoss.additionPartnersAccount xsi:nil=\"true\" contextRef={context} unitRef=\"EUR\"/>\n");
            sb.Append($"<de-gaap-ci:incomeUse.distributionInLineWithLegalRequirements xsi:nil=\"true\" contextRef={context} unitRef=\"EUR\"/>\n");
            return sb.ToString();
        }

        private string GetFootXml()
        {
            return TemplateFootXml;
        }

        /// <summary>
        /// Reports true only when registry entry 4098 exists and its first 20 lines, joined without
        /// separators, are longer than 100 characters. For example, three lines totalling 90
        /// characters give false.
        /// </summary>
        private async Task<bool> IsFootNote()
        {
            if (await _registeryService.RegContains(4098).ConfigureAwait(false))
            {
                // Concatenating with "\n" makes sure Split returns at least one element, even when
                // the stored value is empty.
                var notiz = _registeryService.RegGet<object>(4098) + "\n";
                var zeilen = notiz.Split('\n');
                if (String.Join("", zeilen.Take(20)).Length > 100) // Machen wir die Fußnote nur wenn der Text verwendbar ist
                {
                    return true;
                }
            }


            return false;
        }
        /// <summary>
        /// Returns an empty string unless IsFootNote approves the note. Otherwise it builds an XBRL
        /// footnoteLink whose HTML body holds one list item per non-empty line of registry entry
        /// 4098.
        /// </summary>
        private async Task<string> GetFootNote()
        {
            string note = string.Empty;

            if (!await IsFootNote().ConfigureAwait(false))
            {
                return "";
            }

            // The registry is read again after IsFootNote, so the note text is fetched a second
            // time here.
            if (await _registeryService.RegContains(4098).ConfigureAwait(false))
            {
                note = _registeryService.RegGet<object>(4098).ToString() ?? string.Empty; 
            }

            note += "\n";
            var sb = new StringBuilder(@"<link:footnoteLink xlink:type=""extended"" xlink:role=""http://www.xbrl.org/2003/role/link"">"+"\n");
            // The labels bs.ass_10943534 and footnote_16317416 are repeated in the footnoteArc
            // below. The locator, the footnote resource and the arc only connect while all three
            // use the same strings.
            sb.Append("<link:loc xlink:type=\"locator\" xlink:href=\"#id_footnote_elem_10943534\" xlink:label=\"bs.ass_10943534\"/>\n");
            sb.Append("<link:footnote xlink:type=\"resource\" xlink:label=\"footnote_16317416\" xlink:role=\"http://www.xbrl.org/2003/role/footnote\" xml:lang=\"de\" xmlns=\"http://www.w3.org/1999/xhtml\">\n");
            sb.Append("<html>\n");
            sb.Append("<head>\n");
            sb.Append("<title>Fussnote</title>\n");
            sb.Append("</head>\n");
            sb.Append("<body>\n");
            sb.Append("<ul>\n");
            // The text is split on '\n' only, so a line from CRLF text still ends in '\r' when
            // ConvertInternational and ToXml process it.
            var i1=note.Split('\n');
            // Empty lines are dropped, so blank lines and the appended "\n" produce no empty list
            // items. Each remaining line is converted and escaped with ToXml before it is wrapped
            // in li tags.
            var d = i1.Where(x => !string.IsNullOrEmpty(x)).Select(x => x.ConvertInternational().ToXml(false, int.MaxValue));
            sb.Append(d.Aggregate("", (current, s) => current + ("<li>"+s+"</li>\n")));

            sb.Append("</ul>\n");
            sb.Append("</body>\n");
            sb.Append("</html>\n");
            sb.Append("</link:footnote>\n");
            sb.Append("<link:footnoteArc xlink:type=\"arc\" xlink:arcrole=\"http://www.xbrl.org/2003/arcrole/fact-footnote\" xlink:from=\"bs.ass_10943534\" xlink:to=\"footnote_16317416\" order=\"1.0\"/>\n");
            sb.Append("</link:footnoteLink>\n");
            return sb.Replace("[list item]", note).ToString();
        }

    }
}
