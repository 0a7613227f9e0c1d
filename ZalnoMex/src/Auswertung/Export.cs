/*
 * Builds the journal export as semicolon-separated lines from bookings. TextExportJournalCsv
 * writes an optional title line and a column header, then one or two lines for each booking.
 * MakeJournalCsvLine formats the standard layout, or hands the booking to MakeJournalBpCsvLine,
 * which writes one line for each updated account and calls GetDisplayKto to choose the counter
 * account shown. Text2Csv quotes comment text. A failed Result from any helper stops the export
 * and returns that error.
 */
using System.Linq;
using System.Text;

namespace ZalnoMex.Auswertung
{
    using BaseObjects;
    using Utilities;
    using Utilities.Extension;
    using Utilities.Results;

    public static class Export
    {
        /// <summary>
        /// In the isPruefungsCd layout, one list entry can hold several CRLF-separated lines, one
        /// for each updated account of the booking.
        /// </summary>
        public static Result<List<string>> TextExportJournalCsv(
            Fst fst,
            IEnumerable<Bu> buchungen,
            bool showKst,
            bool isPruefungsCd)
        {

            List<string> ret = new();

            // The title line with client number and fiscal year is written only together with the
            // Kst column.
            if (showKst)
            {
                int faNr = fst.MandantenAdresse.FaNr;
                ret.Add($"Mandant: {faNr} WJ: {fst.Wj} Journalexport");
            }

            // These column names must stay in the same order as the fields written by
            // MakeJournalCsvLine and MakeJournalBpCsvLine.
            ret.Add(isPruefungsCd
                ? "Buchungsnr;Abr;Datum;Beleg;StKey;StSatz;Kommentar;Ggkto;Konto;Betrag;SH_KZ;UStID;"
                : "Abr;Seite;Datum;Beleg;Konto;Soll;Haben;SteuerSoll;SteuerHaben;St;" + (showKst ? "Kst;" : "") +
                  "GGKto;Kommentar;");

            foreach (Bu buchung in buchungen)
            {
                // This copy clears tax, Skonto and every tax key, including the key held in
                // GgKonto, so the first line of a Skonto booking shows no tax.
                Bu buForSkonto = buchung with
                {
                    SteuerS = 0.0M,
                    SteuerH = 0.0M,
                    Skonto = 0.0M,
                    SkKonto = 0,
                    GgKonto = buchung.GgKonto.WithStk(0),
                    ImplicitStk = 0,
                    AutoUstk = 0,
                };

                // The unchanged booking is used when there is no Skonto or when the isPruefungsCd
                // layout is active. Otherwise the stripped copy is used.
                Result<string> csvLineResult = MakeJournalCsvLine(fst, buchung.Skonto == 0 || isPruefungsCd ? buchung : buForSkonto, ";", showKst, isPruefungsCd);
                if (!csvLineResult.Success)
                {
                    return Result.Fail<List<string>>(csvLineResult.Error);
                }

                string csvLine = csvLineResult.Value;
                ret.Add(csvLine);
                // In the standard layout, a Skonto booking gets a second line with the full
                // booking, tax included.
                if (buchung.Skonto != 0 && !isPruefungsCd)
                {
                    csvLineResult = MakeJournalCsvLine(fst, buchung, ";", showKst, false);
                    if (!csvLineResult.Success)
                    {
                        return Result.Fail<List<string>>(csvLineResult.Error);
                    }

                    csvLine = csvLineResult.Value;
                    ret.Add(csvLine);
                }
            }

            return Result.Ok(ret);
        }

        private static Result<string> MakeJournalCsvLine(
            Fst fst,
            Bu b,
            string sep,
            bool showKst,
            bool isPruefungsCd)
        {
            if (isPruefungsCd)
            {
                return MakeJournalBpCsvLine(fst, b, sep);
            }

            string ret = b.Abr.ToString();
            ret += ";";

            // Seite ist immer 1      
            ret += "1";
            ret += ";";
            ret = ret + DateTimeExtension.ToShortDateString(b.Date) + sep;

            string item = b.Beleg;
            if (string.IsNullOrEmpty(item))
            {
                item = "0";
            }

            ret = ret + item + sep;
            ret = ret + b.Konto + sep;
            // The amount's sign chooses its column. A negative amount gets an empty field before
            // it and lands in Haben; a positive one gets an extra separator after it and stays in
            // Soll. For example, +100 gives "100;;" and -100 gives ";100;".
            if (!b.Betrag.IsPositive)
            {
                ret += ";";
            }

            // The magnitude is written, followed by the currency code for foreign amounts.
            item = b.Betrag.Abs().Geld0(false);
            ret += item;
            if (b.Betrag.IsForeign)
            {
                ret += " ";
                ret += b.Betrag.Waehrung;
            }

            ret += sep;
            if (b.Betrag.IsPositive)
            {
                ret += sep;
            }

            // SteuerS is written with its sign flipped, and SteuerH as stored.
            ret = ret + (-b.SteuerS).Geld() + sep;
            ret = ret + b.SteuerH.Geld() + sep;
            // A tax key of 0 is written as an empty field. The cost centre below is treated the
            // same way.
            item = b.EffectiveStk.ToString();
            if (item == "0")
            {
                item = "";
            }

            ret = ret + item + sep;
            if (showKst)
            {
                item = b.Kst.ToString();
                if (item == "0")
                {
                    item = "";
                }

                ret = ret + item + sep;
            }

            // The counter account keeps its explicit tax key and is combined with the booking's
            // Buk.
            ret = ret + Ktr.MakeGgkBuk(b.GgKonto.WithExplicitStk, b.GetBuk(), fst.Stellen) + sep;
            // Comments longer than 500 characters are cut to 500 before quoting. Shorter comments
            // are quoted as they are.
            item = b.Comment.Trim();
            if (item.Length > 100)
            {
                if (item.Length > 500)
                {
                    item = item.SubstringSafe(0, 500);
                }

                ret += Text2Csv(item);
                ret += ";";
            }
            else
            {
                ret += Text2Csv(item);
                ret += ";";
            }

            return Result.Ok(ret);
        }

        /// <summary>
        /// Non-empty text is wrapped in double quotes, and each embedded quote is doubled, so ab"c
        /// becomes "ab""c". Empty text is returned unquoted.
        /// </summary>
        static string Text2Csv(string text)
        {
            StringBuilder sb;
            int length = text.Length;
            if (length > 0)
            {
                sb = new StringBuilder("\"");
                for (int i = 0; i < length; i++)
                {
                    if (text[i] == '"')
                    {
                        sb.Append('"');
                    }

                    sb.Append(text[i]);
                }

                sb.Append('"');
            }
            else
            {
                sb = new StringBuilder(text);
            }

            return sb.ToString();
        }

        /// <summary>
        /// A shared prefix holds number, Abr, long date, Beleg, tax key, tax rate and comment. For
        /// each UpdateKonto, a copy of the prefix gets counter account, account, amount, S/H flag
        /// and UStID.
        /// </summary>
        private static Result<string> MakeJournalBpCsvLine(
            Fst fst,
            Bu b,
            string sep)
        {
            StringBuilder sbMain = new StringBuilder(b.Nummer.ToString());
            sbMain.Append(';');
            sbMain.Append(b.Abr);
            sbMain.Append(';');
            string item = DateTimeExtension.ToLongDateString(b.Date);
            sbMain.Append(item + sep);
            item = b.Beleg;
            sbMain.Append(item + sep);
            // The tax rate is looked up only for a nonzero tax key and is formatted as a
            // percentage. It stays empty for key 0.
            string vstProz = "";
            byte stk = b.EffectiveStk;
            if (stk != 0)
            {
                vstProz = Ust.Get(fst.Ktr, fst.Stellen, b.Date, stk, false).Value.ustP.Geld0Prz();
            }

            // The tax key is written into the StKey field. The field is left empty when the key
            // is 0.
            item = b.EffectiveStk.ToString();
            if (item == "0")
            {
                item = "";
            }

            sbMain.Append(item + sep);
            sbMain.Append(vstProz + sep);
            item = b.Comment;
            item = item.Trim();

            sbMain.Append(Text2Csv(item.SubstringSafe(0, 500)));
            sbMain.Append(';');

            StringBuilder sb = new();
            string s1 = sbMain.ToString();
            // Each account line starts again from the saved prefix s1.
            foreach (UpdateKonto uk in b.Update)
            {
                sbMain = new StringBuilder(s1);
                try
                {
                    // Collective accounts get an empty counter-account field. An exception thrown
                    // in this block also leaves the field empty.
                    if (!Ktr.IsKtoSammel(uk.Nr, fst.Ktr, fst.Stellen))
                    {
                        Result<long> res = GetDisplayKto(fst, b, uk.Nr);
                        if (!res.Success)
                        {
                            return Result.Fail<string>(res.Error);
                        }
                        
                        long tempKonto = res.Value;
                        // The modulo removes the Buk prefix added by GetDisplayKto. With
                        // StellenMult 1 and Buk 9, 908400 % 100000 gives 8400.
                        tempKonto %= 100000 * fst.StellenMult;
                        sbMain.Append(tempKonto);
                    }
                }
                catch
                {
                    sbMain.Append("");
                }

                sbMain.Append(';');
                sbMain.Append(uk.Nr);
                sbMain.Append(';');
                // Dots are stripped from the formatted balance.
                sbMain.Append(uk.Saldo.Geld0(false).Replace(".", ""));
                sbMain.Append(';');
                // A negative balance is marked H. Zero or positive is marked S.
                sbMain.Append(uk.Saldo < 0 ? "H;" : "S;");
                sbMain.Append(b.UstId);
                sbMain.Append(';');
                sb.Append($"{sbMain}\r\n");
            }

            // The trailing CRLF after the last account line is cut off.
            return Result.Ok(sb.ToString().SubstringSafe(0, sb.Length - 2));
        }

        /// <summary>
        /// Chooses the counter account shown for displayKto, prefixed by the Buk. First the Buk is
        /// adjusted when a tax key is set and this account's update amount differs in magnitude
        /// from the booking amount plus Skonto. For Buk 20–29 or 40–49 with a nonzero last digit,
        /// the key is subtracted, so Buk 23 with key 3 becomes 20. Any other Buk equal to the key
        /// is cleared.
        /// </summary>
        private static Result<long> GetDisplayKto(Fst fst, Bu bu, long displayKto)
        {
            decimal saldo = bu.GetUpdateSaldo(displayKto);
            byte buk = bu.GetBuk();
            byte stk = bu.EffectiveStk;
            decimal bet = bu.Betrag.InForeign + bu.Skonto;
            if (stk != 0 && Math.Abs(saldo) != bet.Abs())
            {
                switch (buk / 10)
                {
                    case 2:
                    case 4:
                        if (buk % 10 != 0)
                        {
                            buk -= stk;
                        }

                        break;
                    default:
                        if (buk == stk)
                        {
                            buk = 0;
                        }

                        break;
                }
            }

            // The prefix is scaled to sit above the account digits, which is what the modulo in
            // MakeJournalBpCsvLine relies on.
            long bukPrefix = buk * 100000L * fst.StellenMult;
            // A direct match on the booking account or counter account returns the other side.
            if (bu.Konto == displayKto)
            {
                return Result.Ok<long>(bukPrefix + bu.GgKonto.WithoutExplicitStk);
            }

            if (bu.GgKonto.WithoutExplicitStk == displayKto)
            {
                return Result.Ok<long>(bukPrefix + bu.Konto);
            }

            // Otherwise the update sums of displayKto and the booking account decide. Both must be
            // computed before the tax-account check below can fall through to them.
            Result<(decimal saldo, decimal zeilensumme)> ggkResult = Update.CalcKtoUpdate(fst, displayKto, bu, false);
            if (!ggkResult.Success)
            {
                return Result.Fail<long>(ggkResult.Error);
            }

            (decimal saldo, decimal zeilensumme) ggk = ggkResult.Value;
            decimal ggkSaldo = ggk.saldo;
            decimal ggkZeilensumme = ggk.zeilensumme;

            Result<(decimal saldo, decimal zeilensumme)> kontoResult = Update.CalcKtoUpdate(fst, bu.Konto, bu, false);
            if (!kontoResult.Success)
            {
                return Result.Fail<long>(kontoResult.Error);
            }

            (decimal saldo, decimal zeilensumme) k = kontoResult.Value;
            decimal kontoSaldo = k.saldo;
            decimal kontoZeilensumme = k.zeilensumme;
            // The tax account and full Soll account of the key point to each other, without a Buk
            // prefix. A failed lookup returns its error. An exception is ignored and falls
            // through.
            if (stk > 0)
            {
                try
                {
                    Result<(decimal vstProz, long skKonto, long sollKtoVoll, Ust.SteuerMethode steuerMethode, string ustText)>
                        ustResult = Ust.Get(fst.Ktr, fst.Stellen, bu.Date, stk, false);
                    if (!ustResult.Success)
                    {
                        return Result.Fail<long>(ustResult.Error);
                    }

                    (decimal vstProz, long skKonto, long sollKtoVoll, Ust.SteuerMethode steuerMethode, string ustText) ust =
                        ustResult.Value;

                    long skKonto = ust.skKonto;
                    long sollKtoVoll = ust.sollKtoVoll;
                    if (skKonto > 0L && sollKtoVoll > 0L)
                    {
                        if (displayKto == skKonto)
                        {
                            return Result.Ok<long>(sollKtoVoll);
                        }

                        if (displayKto == sollKtoVoll)
                        {
                            return Result.Ok(skKonto);
                        }
                    }
                }
                catch
                {
                }
            }

            // If either sum is zero, or both sums have the same sign, the counter account is
            // shown. Opposite signs, such as +50 and -50, show the booking account.
            if (ggkSaldo + ggkZeilensumme == 0.0M || kontoSaldo + kontoZeilensumme == 0.0M)
            {
                return Result.Ok<long>(bukPrefix + bu.GgKonto.WithoutExplicitStk);
            }

            if (ggkSaldo + ggkZeilensumme > 0.0M == (kontoSaldo + kontoZeilensumme > 0.0M))
            {
                return Result.Ok<long>(bukPrefix + bu.GgKonto.WithoutExplicitStk);
            }

            return Result.Ok<long>(bukPrefix + bu.Konto);
        }
    }
}
