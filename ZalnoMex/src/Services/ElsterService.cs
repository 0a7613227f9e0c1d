/*
 * Builds the data for two ELSTER submissions from the bookkeeping master data (Fst), bookings and
 * accounts. ElsterMakeXml picks the sender address, period and tax number, lets CreateSachbereich
 * turn the UstvaBuilder figures into ordered Kz elements, and wraps them in the Nutzdatenblock
 * XML. ElsterMakeZm runs a two-step path for the recapitulative statement: CreateUstidBuchungenNeu
 * filters the bookings on the Kz41 and Kz21 accounts to the current period and attaches VAT IDs,
 * and GetZmZeilen groups them by VAT ID into a printable protocol and a semicolon-separated line
 * list. No mutable state is kept between calls; every method reads what it needs from the injected
 * services.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using ZalnoMex.Auswertung.Builder;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using ZalnoMex.Objects;
using ZalnoMex.Services;
using NodaTime;
using Utilities;
using Utilities.Extension;
using Utilities.Results;

namespace ZalnoMex.Services;

public class ElsterService : IElsterService
{
    private readonly IFibu _fibu;
    private readonly ILizenzService _lizenzService;
    private readonly IBuchungService _buchungService;
    private readonly IStammdatenService _stammdatenService;
    private readonly IKontenService _kontenService;
    private readonly IFinanzamtService _finanzamtService;


    /// <summary>
    /// Only stores the injected services; no argument is checked here.
    /// </summary>
    public ElsterService(IFibu fibu,
        ILizenzService lizenzService,
        IBuchungService buchungService,
        IStammdatenService stammdatenService,
        IKontenService kontenService,
        IFinanzamtService finanzamtService)
    {
        _fibu = fibu;
        _lizenzService = lizenzService;
        _buchungService = buchungService;
        _stammdatenService = stammdatenService;
        _kontenService = kontenService;
        _finanzamtService = finanzamtService;
    }



    /// <summary>
    /// Returns the complete XML text, or a failed Result when the period is a year, the tax number
    /// cannot be resolved or is not 13 characters, the sender has no name outside test mode, or the
    /// Kz section fails. eeKz38 is only used for a special advance payment.
    /// </summary>
    public async Task<Result<string>> ElsterMakeXml(Zeitraum zeitraum, bool isDauerfristverlaengerung, bool isUstSondervorauszahlung,
        bool isBerichtigt, bool isKz22, bool isKz26, bool isKz29, decimal eeKz38, bool testmerker)
    {
        Fst fst = await _stammdatenService.GetFst();

        Anschrift abs;
        // The advisor address is the sender only when all four of name, street, postcode and town
        // are filled; if any one is empty, the client address is used instead.
        if ((string.IsNullOrEmpty(fst.BeraterAdresse.Anschrift.Name1)) || (string.IsNullOrEmpty(fst.BeraterAdresse.Anschrift.Strasse)) || string.IsNullOrEmpty(fst.BeraterAdresse.Anschrift.Plz)
            || string.IsNullOrEmpty(fst.BeraterAdresse.Anschrift.Ort))
            abs = fst.MandantenAdresse.Anschrift;
        else
            abs = fst.BeraterAdresse.Anschrift;

        string regNr;
        // In test mode a fixed registration number of five zeros is used, so no licence lookup is
        // made.
        if(testmerker)
            regNr = "00000";
        else
            regNr = await _lizenzService.GetRegNr();

        regNr = regNr.ToXml(true, 5);
        // The name parts are joined with single spaces, so empty Name2 or Name3 leave trailing
        // spaces that ToXml and the later Trim deal with; the registration number is appended
        // after the length limit of 39 is applied.
        string liefName = $"{abs.Name1} {abs.Name2} {abs.Name3}";
        liefName = liefName.ToXml(true, 39);
        liefName += " " + regNr;

        string liefStr = abs.Strasse.ToXml(true, 30);
        string liefPlz = abs.Plz.ToXml(true, 12);
        string liefOrt = abs.Ort.ToXml(true, 30);

        // All four sender fields pass through the same allowed-character set, so the header and
        // the DatenLieferant element carry the same filtered text.
        liefName = liefName.RemoveAllBut("abcdefghijklmnopqrstuvwxyz0123456789 -/&.:,+;");
        liefStr = liefStr.RemoveAllBut("abcdefghijklmnopqrstuvwxyz0123456789 -/&.:,+;");
        liefPlz = liefPlz.RemoveAllBut("abcdefghijklmnopqrstuvwxyz0123456789 -/&.:,+;");
        liefOrt = liefOrt.RemoveAllBut("abcdefghijklmnopqrstuvwxyz0123456789 -/&.:,+;");

        // Test mode overwrites the sender fields with a fixed sample address, which is also why
        // the missing-name check below skips test mode.
        if (testmerker)
        {
            liefName = "Max Mustermann";
            liefStr = "Musterstr. 1";
            liefPlz = "80333";
            liefOrt = "München";
        }

        // The check looks at the raw name parts, not the filtered liefName, which always holds at
        // least the registration number.
        if (!testmerker && string.IsNullOrWhiteSpace($"{abs.Name1}{abs.Name2}{abs.Name3}"))
        {
            return Result.Fail<string>(
                "Mandantenadresse nicht eingetragen. Diese Adresse wird als \"Datenlieferant\" der Übermittlungsstelle angegeben.");
        }

        // The header is the name followed by each non-empty field and a semicolon, e.g. name,
        // street, postcode and town give four semicolon-terminated parts; empty fields are left
        // out rather than written as empty slots.
        string pHeader = liefName + ";";
        if (!string.IsNullOrEmpty(liefStr))
            pHeader += liefStr + ";";
        if (!string.IsNullOrEmpty(liefPlz))
            pHeader += liefPlz + ";";
        if (!string.IsNullOrEmpty(liefOrt))
            pHeader += liefOrt + ";";

        pHeader = pHeader.ConvertInternational().Trim();

        DateTime dt = DateTime.Now.Date;
        // Formats the date as yyyyMMdd, e.g. 5 March 2024 becomes 20240305.
        string erstellungsdatum = $"{dt.Date.Year:0000}{dt.Date.Month:00}{dt.Date.Day:00}";

        var aktZr = fst.GetAktAbrBis();

        string jahr;
        // For a special advance payment or an extension, an end of period in October to December
        // counts toward the following year, e.g. December 2023 gives 2024; otherwise the year of
        // the current period end is used.
        if (isUstSondervorauszahlung | isDauerfristverlaengerung)
            jahr = aktZr.Month > 9 ? (aktZr.Year + 1).ToString() : aktZr.Year.ToString();
        else
            jahr = aktZr.Year.ToString();



        string zeitraumString;
        // The special payment and extension forms carry the period code 00 and are allowed for any
        // period.
        if (isDauerfristverlaengerung | isUstSondervorauszahlung)
            zeitraumString = "00";
        else
        {
            if (zeitraum.IsJahr())
            {
                return Result.Fail<string>("Versand der UStVA nicht für ein Jahr möglich.");
            }

            // A month gives the two-digit month of the current period end, e.g. 07; otherwise the
            // quarter is encoded as 40 plus its number, e.g. the second quarter gives 42.
            zeitraumString = (zeitraum.IsMonat()) ?
                $"{fst.GetAktAbrBis().Month:00}" : $"{40 + fst.GetAktAbrBis().GetQuartal()}";
        }

        Result<string> stNrRe;
        // The test tax number is used only when test mode is on and the client has no tax number;
        // a tax number that is filled in is always used as it stands.
        if (string.IsNullOrEmpty(fst.MandantenAdresse.StNr) & testmerker)
            stNrRe = await _finanzamtService.GetElsterStNr(Konstanten.TestStnr, fst.MandantenAdresse.FaNr,
                fst.MandantenAdresse.Anschrift.Plz);
        else
            stNrRe = await _finanzamtService.GetElsterStNr(fst.MandantenAdresse.StNr, fst.MandantenAdresse.FaNr,
                fst.MandantenAdresse.Anschrift.Plz);

        if (!stNrRe.Success)
        {
            return Result.Fail<string>(stNrRe.Error);
        }

        string stnr = stNrRe.Value;

        // Only a 13-character result is accepted, because its first four characters are written as
        // the receiving office below.
        if (stnr.Length != 13)
        {
            return Result.Fail<string>("Steuernummer nicht 13-stellig (Elsterformat).");
        }


        // Kz09 is built from the sender address, so the advisor/client choice above also decides
        // which name and phone number go into it.
        string kz09 = CreateKz09(fst, abs);
        var result = await CreateSachbereich(fst, kz09, isBerichtigt, isKz22, isKz26, isKz29, isDauerfristverlaengerung, isUstSondervorauszahlung, eeKz38);
        if (!result.Success)
        {
            return Result.Fail<string>(result.Error);
        }

        string sb = result.Value.xmlString!;
        // Blank lines inside the Kz block are collapsed before it is embedded in the Steuerfall
        // element.
        sb = sb.Replace("\n\n", "\n");

        var str = new StringBuilder("<Nutzdatenblock>\n");
        str.Append("<NutzdatenHeader version=\"11\">\n");
        str.Append("<NutzdatenTicket>1</NutzdatenTicket>\n");
        str.Append($"<Empfaenger id=\"F\">{stnr.SubstringSafe(0,4)}</Empfaenger>\n");
        str.Append("<Hersteller>\n");
        str.Append("<ProduktName>ZalviNix Finanzbuchhaltung</ProduktName>\n");
        str.Append($"<ProduktVersion>{regNr}</ProduktVersion>\n");
        str.Append("</Hersteller>\n");
        str.Append($"<DatenLieferant>{pHeader}</DatenLieferant>\n");
        str.Append("</NutzdatenHeader>\n");
        str.Append("<Nutzdaten>\n\n");

        // The two opening tags are paired with complementary conditions on the year, jahr <= 2020
        // and jahr > 2020, so exactly one form of the Anmeldungssteuern element is chosen by year.
        str.Append("<Anmeldungssteuern art=\"UStVA\" version=\"" + jahr + "01\">\n", jahr.ToInt32() <= 2020);
        str.Append($"<Anmeldungssteuern xmlns=\"http://finkonsens.de/elster/elsteranmeldung/ustva/v{jahr}\" version=\"{jahr}\">\n", jahr.ToInt32() > 2020);

        str.Append($"<Erstellungsdatum>{erstellungsdatum}</Erstellungsdatum>\n");
        str.Append("<DatenLieferant>\n");
        str.Append($"<Name>{liefName}</Name>\n");
        str.Append($"<Strasse>{liefStr}</Strasse>\n");
        str.Append($"<PLZ>{liefPlz}</PLZ>\n");
        str.Append($"<Ort>{liefOrt}</Ort>\n");
        str.Append("</DatenLieferant>\n");

        str.Append("<Steuerfall>\n");
        // The three Steuerfall blocks are guarded by flag conditions: the plain advance return
        // only when neither special payment nor extension is set, each of the other two depending
        // on isUstSondervorauszahlung and isDauerfristverlaengerung.
        str.Append("<Umsatzsteuervoranmeldung>\n" +
                   $"<Jahr>{jahr}</Jahr>\n" +
                   $"<Zeitraum>{zeitraumString}</Zeitraum>\n" +
                   $"<Steuernummer>{stnr}</Steuernummer>\n" +
                   sb + "</Umsatzsteuervoranmeldung>\n", (!isUstSondervorauszahlung & !isDauerfristverlaengerung));
        str.Append("<Umsatzsteuersondervorauszahlung>\n" +
                   "<Jahr>" + jahr + "</Jahr>\n" +
                   "<Steuernummer>" + stnr + "</Steuernummer>\n" + sb + "</Umsatzsteuersondervorauszahlung>\n", isUstSondervorauszahlung & isUstSondervorauszahlung);
        str.Append("<Dauerfristverlaengerung>\n" +
                   "<Jahr>" + jahr + "</Jahr>\n" +
                   "<Steuernummer>" + stnr + "</Steuernummer>\n" + sb + "</Dauerfristverlaengerung>\n", ((isUstSondervorauszahlung || isDauerfristverlaengerung) & !isUstSondervorauszahlung));
        str.Append("</Steuerfall>\n");

        str.Append("</Anmeldungssteuern>\n");
        str.Append("</Nutzdaten>\n");
        str.Append("</Nutzdatenblock>\n");

        return Result.Ok(str.ToString());
    }


    /// <summary>
    /// Returns the protocol text and the line list from GetZmZeilen; the period-number result of
    /// the filtering step is handed on as its quartal argument.
    /// </summary>
    public async Task<Result<(string, string)>>
        ElsterMakeZm(int zmZeitraum, bool ktn) //zmZeitraum: 1 = Quartal, 0 = Monat, 2 = Jahr
    {
        List<Bu> ustidBu = new List<Bu>();
        Fst fst = await _stammdatenService.GetFst();

        // The list passed here is filled by CreateUstidBuchungenNeu, and the call fails the whole
        // statement if the period search or filtering fails.
        var result = await CreateUstidBuchungenNeu(fst, ustidBu, zmZeitraum);
        if (!result.Success)
        {
            return Result.Fail<string>(result.Error);
        }

        return await GetZmZeilen(fst, zmZeitraum, result.Value, ktn);
    }



    #region private Methods


    /// <summary>
    /// Builds a star-separated Kz09 string: a fixed prefix, the sender name with all spaces
    /// removed, two stars, then a star-delimited phone number, and finally the tax office number
    /// and client name.
    /// </summary>
    private string CreateKz09(Fst fst, Anschrift abs)
    {
        string sb = "00513";
        sb += "*";
        string tmp = abs.Name1 + " ";
        tmp = tmp + (abs.Name2 + " ");
        tmp = tmp + (abs.Name3 + " ");
        // The loop runs until no space is left; with the single Replace call it ends after one
        // pass.
        while (tmp.IndexOf(" ") >= 0)
            tmp = tmp.Replace(" ", "");
        tmp = tmp.RemoveAllBut("abcdefghijklmnopqrstuvwxyz0123456789 -/");
        sb += tmp;
        sb += "*";
        sb += "*";

        // The advisor's business phone is preferred; the client's is used only when the advisor's
        // is empty.
        tmp = fst.BeraterAdresse.TelNummern.Geschaeftl;
        if (string.IsNullOrEmpty(tmp))
            tmp = fst.MandantenAdresse.TelNummern.Geschaeftl;

        // A German international prefix is turned into the national form, e.g. "+4989 123456"
        // becomes "089 123456".
        if (tmp.StartsWith("+49"))
        {
            tmp = tmp.SubstringSafe(3);
            tmp = "0" + tmp;
        }

        // An area code in parentheses becomes a slash-separated one when there is no slash yet,
        // e.g. "(089) 123456" turns into "089/ 123456".
        if ((tmp.IndexOf("(") >= 0) && (tmp.IndexOf(")") >= 0) && (tmp.IndexOf("/") < 0))
        {
            tmp = tmp.Replace(")", "/");
            tmp = tmp.Replace("(", "").Replace(")", "");
        }

        // A single space is taken as the area-code separator only when no slash sits after the
        // first character, e.g. "089 123456" becomes "089/123456".
        if (tmp.Count(f => f == ' ') == 1 && tmp.IndexOf("/") <= 0)
            tmp = tmp.Replace(" ", "/");

        bool telWritten = false;
        // A single slash at position 2 to 6 marks a recognised area code; then only the digits are
        // written, e.g. "089/123456" gives "*089123456*".
        if ((tmp.IndexOf("/") >= 2) && (tmp.IndexOf("/") <= 6))
        {
            if (tmp.Count(f => f == '/') == 1)
            {
                tmp = tmp.Trim();
                sb += "*";
                tmp = tmp.RemoveAllBut("0123456789");
                sb += tmp;
                sb += "*";
                telWritten = true;
            }
        }

        // Without a recognised area code the digits are still written, cut to 14, but only once
        // the string built so far is at least 14 characters long; otherwise the phone field stays
        // empty between the stars.
        if (!telWritten)
        {
            tmp = tmp.Trim();
            sb += "*";
            tmp = tmp.RemoveAllBut("0123456789");

            if (sb.Length >= 14)
                sb += (tmp.Length > 14) ? (tmp.SubstringSafe(0, 14)) : tmp;

            sb += "*";
        }

        tmp = fst.MandantenAdresse.FaNr + " " + fst.MandantenAdresse.Name;
        tmp = tmp.RemoveAllBut("abcdefghijklmnopqrstuvwxyz0123456789 -/");
        sb += tmp.Trim();
        return sb;
    }



    /// <summary>
    /// Collects one XML element per Kz number in kzDic and returns their concatenation together
    /// with summe1, the Kz83 total of a normal return, and summe2, the Kz38 amount of a special
    /// payment; the unused total stays 0.
    /// </summary>
    private async Task<Result<(string xmlString, decimal summe1, decimal summe2)>> CreateSachbereich(Fst fst, string kz09, bool isBerichtigt,
        bool isKz22, bool isKz26, bool isKz29, bool isDauerfristverlaengerung,
        bool isUstSondervorauszahlung, decimal eeKz38)
    {
        decimal summe1 = 0, summe2 = 0;

        // The dictionary is keyed by Kz number, so each Kz may be added only once;
        // SortedDictionary.Add throws on a duplicate key.
        SortedDictionary<int, string> kzDic = new SortedDictionary<int, string>();

        UstvaBuilder builder = new UstvaBuilder(fst, await _buchungService.GetBuchungen(), await _kontenService.GetKonten());

        // An empty Kz09 is replaced by 0 so the element is never written empty.
        if (string.IsNullOrWhiteSpace(kz09)) kz09 = "0";
        string tmpStr = "<Kz09>" + kz09 + "</Kz09>\n";
        kzDic.Add(9, tmpStr);

        // The four flags each add their Kz with the value 1; a false flag omits the element
        // entirely instead of writing 0.
        if (isBerichtigt)
        {
            AddBoolKz(kzDic, 10, true);
        }

        if (isKz22)
        {
            AddBoolKz(kzDic, 22, true);
        }

        if (isKz26)
        {
            AddBoolKz(kzDic, 26, true);
        }

        if (isKz29)
        {
            AddBoolKz(kzDic, 29, true);
        }



        // Only a plain advance return takes its amounts from the booking evaluation; an extension
        // adds no amounts at all.
        if (!isDauerfristverlaengerung && !isUstSondervorauszahlung)
        {
            var result = builder.GetUstvaBuilder(false, fst.GetAktAbrBis(), Zeitraum.Kein);

            if (!result.Success)
            {
                return Result.Fail<string>(result.Error);
            }

            var ar = result.Value;

            for (int i = 0; i < ar.Count; i++)
            {
                UstvaBuilder.UstvaPosten posten = ar[i];

                decimal wert;
                // A Kz35 turnover without its own tax Kz puts its tax into Kz36.
                if ((posten.UmsatzKz == 35L) && (posten.Umsatz != decimal.Zero) && (posten.SteuerKz == 0))
                    WriteKz(kzDic, 36, posten.Steuer, true);

                #region nichtsteerelevante Zeilen ausblenden

                if (posten.SteuerKz != 0 && posten.Steuer != decimal.Zero)
                {
                    // Kz83 is skipped here because it is written once after the loop from GetKz83;
                    // writing it here as well would hit the duplicate-key rule.
                    if (posten.SteuerKz == 83) continue;
                    WriteKz(kzDic, (int)posten.SteuerKz, posten.Steuer, true);
                }

                if ((posten.UmsatzKz != 0L) && (posten.Umsatz != decimal.Zero))
                {
                    // The turnover is divided by 100 and written without cents, while tax amounts
                    // keep their cents.
                    wert = posten.Umsatz;

                    wert /= 100;

                    WriteKz(kzDic, (int)posten.UmsatzKz, wert, false);
                }

                #endregion
            }

            // GetKz83 is evaluated twice on the same list, once for the XML element and once for
            // summe1.
            WriteKz(kzDic, 83, builder.GetKz83(ar), true);
            summe1 = builder.GetKz83(ar);

        }
        else if (isUstSondervorauszahlung)
        {
            // The Kz38 input is divided by 100 and written as a whole amount, the same handling
            // the turnover figures get.
            eeKz38 /= 100;
            WriteKz(kzDic, 38, eeKz38, false);
            summe2 = eeKz38;
        }


        // The entries are concatenated in ascending Kz order, so Kz09 always comes first.
        return Result.Ok((kzDic.OrderBy(x => x.Key).Aggregate("", (current, val) => current + val.Value), summe1, summe2));
    }






    /// <summary>
    /// Turns an amount into a Kz element and adds it under its number; the two-digit format pads
    /// single digits, e.g. 9 gives Kz09.
    /// </summary>
    private void WriteKz(IDictionary<int, string> dic, int kz, decimal betrag, bool isCent)
    {
        string nr = $"{kz:00}";
        string val = betrag.Geld0(false);
        // Dots are removed and commas become the decimal point, e.g. the text "1.234,56" becomes
        // "1234.56"; for a whole-amount field the point is then removed as well, giving "123456".
        val = val.Replace(".", "");
        val = val.Replace(",", ".");
        if (!isCent)
            val = val.Replace(".", "");
        nr = $"<Kz{nr}>{val}</Kz{nr}>\n";
        dic.Add(kz, nr);
    }



    /// <summary>
    /// Builds the protocol text and the list lines for the statement; quartal is the period number
    /// from CreateUstidBuchungenNeu, a quarter 1 to 4 or a month 1 to 12, and ktn adds the single
    /// bookings to the protocol.
    /// </summary>
    private async Task<Result<(string, string)>>
        GetZmZeilen(Fst fst, int zmZeitraum, int quartal, bool ktn)
    {
        string s0 = "", dtQ = "", dtM;
        decimal summe = 0, gSumme = 0;

        // Kz21 accounts mark the service entries and, as the booking's own account, a subtraction,
        // as do Kz41 accounts.
        var ktn21 = Ust.GetKtnFromKz(fst.Ktr, fst.Stellen, 21, fst.GetAktAbrBis());
        var ktn41 = Ust.GetKtnFromKz(fst.Ktr, fst.Stellen, 41, fst.GetAktAbrBis());

        StringBuilder prot = new StringBuilder("\r\n");
        prot.Append("   ");
        string tmp = fst.MandantenAdresse.FaNr + " ";
        tmp += fst.MandantenAdresse.Name;
        tmp = tmp.PadRight(22);
        prot.Append(tmp);

        switch (zmZeitraum)
        {
            case 1:
                // Quarters print as right-aligned Roman numerals so all four take three
                // characters; a value outside 1 to 4 keeps the padded name text.
                tmp = quartal switch
                {
                    1 => "  I",
                    2 => " II",
                    3 => "III",
                    4 => " IV",
                    _ => tmp
                };
                break;
            case 0:
                tmp = quartal.ToString();
                break;
            case 2:
                tmp = "WJ";
                break;
        }

        tmp = "  " + tmp;
        tmp = tmp.PadLeft(3);

        dtQ = $"{fst.Wj}";

        if (ktn)
        {
            prot.Append($"            ZM  {tmp}/");
            prot.Append($"{dtQ}\r\n");
            prot.Append("   ----------------------------------------------\r\n");
        }
        else
        {
            prot.Append($"ZM {tmp}/");
            prot.Append($"{dtQ}\r\n");
            prot.Append("   ---------------------------------\r\n");
        }

        var ustidBu = new List<Bu>();
        // The booking list is rebuilt here with the same filter; the Result of this call is not
        // checked.
        await CreateUstidBuchungenNeu(fst, ustidBu, zmZeitraum);


        var setUstid = new List<UstidZusammenfassung>();
        for (int i = 0; i < ustidBu.Count; i++)
        {
            Bu bu = ustidBu[i];
            bool gsKtnTmp = false, gsBoolTmp = false;

            // gsKtnTmp marks a service when either side of the booking is a Kz21 account;
            // gsBoolTmp is set when the booking's own account is a Kz21 account, and the second
            // loop extends that to Kz41 accounts.
            for (int j = 0; j < ktn21.Count && !(gsKtnTmp && gsBoolTmp); j++)
            {
                if ((bu.Konto == ktn21[j]) || (bu.GgKonto.WithoutExplicitStk == ktn21[j]))
                {
                    gsKtnTmp = true;
                }

                if (bu.Konto == ktn21[j])
                {
                    gsBoolTmp = true;
                }
            }

            for (int j = 0; j < ktn41.Count && !gsBoolTmp; j++)
            {
                if (bu.Konto == ktn41[j])
                {
                    gsBoolTmp = true;
                }
            }

            UstidZusammenfassung uz;
            // Only the last two groups are checked for a match, which relies on
            // CreateUstidBuchungenNeu delivering the bookings sorted by VAT ID; one ID can
            // therefore form one delivery group and one service group.
            if (setUstid.Count > 0 && setUstid.Last().Ustid == bu.NormalizedUstId && setUstid.Last().IsService == gsKtnTmp)
                uz = setUstid.Last();
            else if (setUstid.Count > 1 && setUstid[^2].Ustid == bu.NormalizedUstId && setUstid[^2].IsService == gsKtnTmp)
                uz = setUstid[^2];
            else
            {
                uz = new UstidZusammenfassung { Ustid = bu.NormalizedUstId, IsService = gsKtnTmp };
                setUstid.Add(uz);
            }

            uz.Buchungen.Add(bu);
            // Bookings whose own account is a Kz21 or Kz41 account are subtracted and all others
            // added, e.g. +500 and -200 for one ID give a group total of 300.
            if (gsBoolTmp) uz.Summe -= bu.Betrag.InForeign;
            else uz.Summe += bu.Betrag.InForeign;
        }

        StringBuilder swZm = new StringBuilder(
            "Laenderkennzeichen,USt-IdNr.,Betrag(EUR),Dreiecksgeschaeft\r\n");

        string strtmp = "", protStrTmp = "";
        foreach (UstidZusammenfassung ze in setUstid)
        {
            gSumme += ze.Summe;
            summe += ze.Summe / 100;
            // Groups whose total nets to zero are still counted in the sums but produce neither a
            // list line nor a protocol line.
            if (ze.Summe != decimal.Zero)
            {
                tmp = ze.Summe.Geld0(false);
                // The last three characters are removed from the formatted amount, and the list
                // amount then has its dots removed.
                tmp = tmp.SubstringSafe(0, tmp.Length - 3);
                s0 = "            " + tmp;
                tmp = tmp.Replace(".", "");

                string ustidTmp = ze.Ustid;
                ustidTmp = ustidTmp.Trim();

                // The first two characters of the ID are written as country code and the rest as
                // the number, e.g. "DE123456789" gives DE and "123456789".
                string ustidTmp1 = ustidTmp.SubstringSafe(0, 2);
                ustidTmp = ustidTmp.SubstringSafe(2);
                ustidTmp = ustidTmp.Trim();

                // Each list line carries country code, quoted number, amount and S for a service
                // or L for a delivery, each followed by a semicolon.
                strtmp = $"{ustidTmp1};\"{ustidTmp}\";{tmp};{(ze.IsService ? "S" : "L")};\r\n";

                var pustidTmp = ze.Ustid + "            ";
                // The ID is padded to 19 characters and followed by the last 12 characters of the
                // right-aligned amount, so the protocol columns line up.
                pustidTmp = pustidTmp.SubstringSafe(0, 19);
                pustidTmp += s0.SubstringSafe(s0.Length - 12);

                protStrTmp = $"{pustidTmp} {(ze.IsService ? "S" : "L")}\r\n";
                s0 = "";
                if (ktn)
                {
                    StringBuilder swK = new StringBuilder();

                    foreach (Bu bu in ze.Buchungen)
                    {
                        dtM = bu.Date.ToLongDateString();
                        // The last three characters of the long date text are removed before it is
                        // printed.
                        dtM = dtM.SubstringSafe(0, dtM.Length - 3);

                        swK.Append("       ");
                        swK.Append(bu.Konto);
                        swK.Append('/');
                        swK.Append(bu.GgKonto);
                        swK.Append("  ");
                        swK.Append(bu.Beleg.PadLeft(10));
                        swK.Append("  ");
                        swK.Append(dtM);
                        swK.Append(' ');

                        tmp = "              " + bu.Betrag.Geld0(false);
                        tmp = tmp.PadLeft(12);
                        swK.Append(tmp);
                        swK.Append("\r\n");
                    }

                    s0 = swK.ToString();
                }

                swZm.Append(strtmp);
                prot.Append("   ");
                prot.Append(protStrTmp);
                prot.Append(s0);
            }
        }

        // With single bookings the plain sum of all group totals is printed; otherwise the total
        // is rebuilt from the per-group amounts divided by 100 and multiplied back, and printed
        // under a rounded label.
        if (ktn)
        {
            prot.Append("   ----------------------------------------------\r\n");
            prot.Append("   Summe                           ");
            tmp = gSumme.ToString();
            tmp = tmp.PadLeft(14);
            prot.Append(tmp);
        }
        else
        {
            prot.Append("   ---------------------------------\r\n");
            prot.Append("   Summe (gerundet) ");
            summe *= 100;
            tmp = summe.Geld0(false);
            tmp = tmp.SubstringSafe(0, tmp.Length - 3);
            tmp = tmp.PadLeft(14);
            prot.Append(tmp);

            prot.Append("\r\n\r\n");
            prot.Append("   Einzelbuchungen mit\r\n");
            prot.Append("   'Buchungsnachweis'");
        }

        return Result.Ok<(string, string)>((prot.ToString(), swZm.ToString()));
    }





    /// <summary>
    /// Fills buAr with the period's bookings on Kz41 and Kz21 accounts and returns the period
    /// number: the quarter for zmZeitraum 1, the month for 0, or -1 for a year, where no Abr filter
    /// is applied.
    /// </summary>
    private async Task<Result<int>> CreateUstidBuchungenNeu(Fst fst, List<Bu> buAr, int zmZeitraum)
    {
        //zmZeitraum: 1 = Quartal, 0 = Monat, 2 = Jahr

        buAr.Clear();
        List<Bu> buAr41 = new List<Bu>();
        List<Bu> buAr21 = new List<Bu>();
        int firstAbrQ, lastAbrQ, firstAbrMonat, lastAbrMonat;
        int aktQuartalOderMonat = -1, tmp;
        var quartal = (await _buchungService.GetBuchungen()).ToList();

        try
        {
            LocalDate end = fst.GetAktAbrBis();
            firstAbrQ = lastAbrQ = firstAbrMonat = lastAbrMonat = 0;
            if (zmZeitraum == 1)
            {
                // The quarter comes from the month of the period end, e.g. August gives (8 - 1) /
                // 3 + 1 = 3.
                aktQuartalOderMonat = (end.Month - 1) / 3 + 1;

                //geht einfachheitshalber von 1...erster Zeitraum ist, der letzte ist gesucht!
                lastAbrQ = fst.GetLastAbrNr();
                // The search runs down from the last settlement number to the latest one whose end
                // date lies in the current quarter; a failing GetAbrBis aborts the whole
                // statement.
                while ((lastAbrQ >= 1))
                {
                    var abrBisTmp = fst.GetAbrBis(lastAbrQ);
                    if (!abrBisTmp.Success)
                    {
                        return Result.Fail<int>(abrBisTmp.Error);
                    }

                    var akt = abrBisTmp.Value;
                    if ((akt.Month - 1) / 3 + 1 == aktQuartalOderMonat) break;
                    lastAbrQ--;
                }

                firstAbrQ = 1;
                // The first matching settlement is searched upward from 1 but never past lastAbrQ,
                // so the filter range stays non-empty or collapses to a single settlement.
                while ((firstAbrQ < lastAbrQ))
                {
                    var abrBisTmp = fst.GetAbrBis(firstAbrQ);
                    if (!abrBisTmp.Success)
                    {
                        return Result.Fail<int>(abrBisTmp.Error);
                    }

                    var akt = abrBisTmp.Value;
                    if ((akt.Month - 1) / 3 + 1 == aktQuartalOderMonat) break;
                    firstAbrQ++;
                }
            }
            else if (zmZeitraum == 0)
            {
                aktQuartalOderMonat = end.Month;

                //wieder geht einfachheitshalber von 1...erster Zeitraum ist, der letzte ist gesucht!
                lastAbrMonat = fst.GetLastAbrNr();

                // Same two-sided search as for quarters, matching on the month of each settlement
                // end.
                while ((lastAbrMonat >= 1))
                {
                    var abrBisTmp = fst.GetAbrBis(lastAbrMonat);
                    if (!abrBisTmp.Success)
                    {
                        return Result.Fail<int>(abrBisTmp.Error);
                    }

                    var akt = abrBisTmp.Value;
                    if (akt.Month == aktQuartalOderMonat) break;
                    lastAbrMonat--;
                }

                firstAbrMonat = 1;
                while ((firstAbrMonat < lastAbrMonat))
                {
                    var abrBisTmp = fst.GetAbrBis(firstAbrMonat);
                    if (!abrBisTmp.Success)
                    {
                        return Result.Fail<int>(abrBisTmp.Error);
                    }

                    var akt = abrBisTmp.Value;
                    if (akt.Month == aktQuartalOderMonat) break;
                    firstAbrMonat++;
                }
            }

            tmp = zmZeitraum;
            switch (tmp)
            {
                case 1:
                    // Only bookings whose settlement number lies inside the found range are kept.
                    quartal = quartal.Where(x => (x.Abr >= firstAbrQ) && (x.Abr <= lastAbrQ)).ToList();
                    break;
                case 0:
                    quartal = quartal.Where(x => (x.Abr >= firstAbrMonat) && (x.Abr <= lastAbrMonat)).ToList();
                    break;
            }


            var ktn41Tmp = Ust.GetKtnFromKz(fst.Ktr, fst.Stellen, 41, end);
            var ktn21Tmp = Ust.GetKtnFromKz(fst.Ktr, fst.Stellen, 21, end);
            await BuildNachUArt(buAr41, quartal, ktn41Tmp);
            await BuildNachUArt(buAr21, quartal, ktn21Tmp);

            // Each list is sorted by normalized VAT ID and settlement number, and the Kz41 list
            // comes before the Kz21 list, the order GetZmZeilen groups by.
            buAr41 = buAr41.OrderBy(x => x.NormalizedUstId).ThenBy(x => x.Abr).ToList();
            buAr21 = buAr21.OrderBy(x => x.NormalizedUstId).ThenBy(x => x.Abr).ToList();
            buAr41.AddRange(buAr21);
            buAr.AddRange(buAr41);
        }
        catch (Exception ex)
        {
            // Any exception from the service calls, filtering or sorting is turned into a failed
            // Result carrying the exception message.
            return Result.Fail<int>("Fehler bei Filtern der UStID-Buchungen des Quartals.\n\n" +
                           ex.Message);
        }

        return Result.Ok(aktQuartalOderMonat);
    }



    /// <summary>
    /// Adds each booking that has one of the given accounts as own or counter account, looking up
    /// its VAT ID once per booking number; duplicates are only suppressed within one call, so a
    /// booking on both a Kz41 and a Kz21 account is added by both calls.
    /// </summary>
    private async Task BuildNachUArt(ICollection<Bu> buAr, IReadOnlyCollection<Bu> setQuartal,
        IReadOnlyList<long> ktnXx)
    {
        List<long> vorhanden = new List<long>();
        for (int i = 0; i < ktnXx.Count; i++)
        {
            long nr = ktnXx[i];
            var setKto = setQuartal.Where(x => (x.Konto == nr) || (x.GgKonto.WithoutExplicitStk == nr)).ToList();

            for (int j = 0; j < setKto.Count; j++)
            {
                long id = setKto[j].Nummer;
                if (vorhanden.FindIndex(x => x == id) < 0)
                {
                    vorhanden.Add(id);
                    var bu = setKto[j];
                    string ustId = await _fibu.GetUstId(bu);
                    // An empty VAT ID is replaced by a fixed marker text so the booking still
                    // forms its own group.
                    if (ustId == "")
                        ustId = "ER IDFEHLT";
                    // The with expression adds a copy of the record carrying the VAT ID, leaving
                    // the booking from the input collection unchanged.
                    buAr.Add(bu with { UstId = ustId });
                }
            }
        }
    }


    /// <summary>
    /// Writes a flag Kz as 1 or 0 and, like WriteKz, relies on Add, so the same Kz may not be added
    /// twice.
    /// </summary>
    private void AddBoolKz(IDictionary<int, string> map, int kz, bool value)
    {
        map.Add(kz, $"<Kz{kz}>{(value ? 1 : 0)}</Kz{kz}>\n");
    }

    #endregion
}
