/*
 * Builds the tax Überleitungsrechnung as de-gaap-ci hbst.transfer XML plus a readable debug text.
 * Each UeberleitungsDaten entry with an account and nonzero turnover is resolved through the
 * accounts service and sorted into the active, passive or GuV map by its balance or GuV position.
 * GuV turnover also adjusts the profit taken from FibuStatic.GetGewinn. The maps go through
 * PropagateSumsToRoot and ConvertStuMapToXml and are combined with a header and four equity blocks
 * that carry the negated correction.
 */
using System.Text;
using ZalnoMex.Auswertung.Static;
using ZalnoMex.BaseObjects;
using ZalnoMex.Objects;
using Utilities.Enums;
using Utilities.Extension;
using static Utilities.Extension.Extensions;
using Utilities.Results;

namespace ZalnoMex.Auswertung.Builder;

public partial class BilanzBuilder
{
    /// <summary>
    /// Returns Fail as soon as a position has no key; otherwise Ok with the XML as output and the
    /// debug text as debug.
    /// </summary>
    public async Task<Result<(string output, string debug)>> GetUeberleitungsrechnung(
        Fst fst,
        bool mitFpl)
    {
        var debug = new StringBuilder();
        var daten = new UeberleitungsDaten();
        // Collects GuV turnover with positive sign; negated later and written into every equity
        // block.
        var korrektur = 0.0m;
        var gewinn = FibuStatic.GetGewinn(_konten, _salden);
        var aktiv = new Dictionary<string, BilanzBuilderXmlEntry>();
        var passiv = new Dictionary<string, BilanzBuilderXmlEntry>();
        var aufwand = new Dictionary<string, BilanzBuilderXmlEntry>();

        foreach (var data in daten)
        {
            // Entries without an account number or with zero turnover add nothing; an unknown
            // account is skipped rather than failing the run.
            if (data.Konto == 0 || data.Umsatz == 0m) continue;
            var konto = await _kontenService.GetKto(data.Konto).ConfigureAwait(false);
            if (konto is null) continue;

            // The balance flag is checked first, so an account carrying both flags is handled only
            // as a balance account.
            if (konto.HasFlag(KtoType.BilanzFl))
            {
                var bil = konto.Bil;
                if (bil == 0) continue;
                var (nr, typ, nameStr, key) = GetBilanzKey(BilXmlPosten.BilXmlPostenVj, bil);
                // All four tuple parts at their defaults mean no key was found, which aborts the
                // whole reconciliation.
                if (nr == 0 && typ is null && nameStr is null && key is null)
                    return Result
                        .Fail<(string, string)>($"Key zu Bilanzposten {bil} bei Überleitungsrechnung nicht gefunden.");
                var name = nameStr!.Trim();
                var k = key!.Trim();
                // Positions below AktPassGrenze are active and add the turnover; the rest are
                // passive and subtract it, so a turnover of 500 becomes -500 on the passive side.
                var map = bil < AktPassGrenze ? aktiv : passiv;
                map[k].V += bil < AktPassGrenze ? data.Umsatz : -data.Umsatz;
                debug.Append("      ");
                debug.Append($"{name} ({data.Umsatz.Geld0(false)})");
                debug.Append('\n');
            }
            else if (konto.HasFlag(KtoType.GuVFl))
            {
                var guv = konto.Guv;
                if (guv == 0) continue;
                var (nr, typ, nameStr, key) = GetGuvPosten(GuvXmlPosten.GuvXmlPosten18, guv);
                if (nr == 0 && typ is null && nameStr is null && key is null)
                    return Result
                        .Fail<(string, string)>($"Key zu GuV-Posten {guv} bei Überleitungsrechnung nicht gefunden.");
                var name = nameStr!.Trim();
                var k = key!.Trim();
                // GuV turnover is entered negated and lowers the profit by the same amount, while
                // korrektur collects it positively: turnovers 100 and 50 lower gewinn by 150 and
                // leave korrektur at 150.
                aufwand[k].V += -data.Umsatz;
                debug.Append("      ");
                debug.Append(name.SubstringSafe(0, 44));
                debug.Append((data.Umsatz * -1m).Geld0(14));
                gewinn += -data.Umsatz;
                korrektur += data.Umsatz;
                debug.Append("\n");
            }
        }

        // Title and result line are added only once the debug text exceeds 20 characters, so with
        // no reconciled entries the debug output stays empty.
        if (debug.Length > 20)
        {
            debug.Prepend("      Steuerliche Überleitungsrechnung\n");
            debug.Append("--------------\n");
            debug.Append("      ");
            // A negative gewinn is labelled Verlust; mitFpl changes only the wording of the
            // closing line.
            var s = gewinn < 0.0m ? "Verlust" : "Gewinn";
            debug.Append(mitFpl ? $"{s} nach Überleitungsrechnung" : $"Steuerlicher {s}");
            debug.Append(gewinn.Geld0(14));
            debug.Append("\n");
        }

        aufwand = PropagateSumsToRoot(aufwand);
        aktiv = PropagateSumsToRoot(aktiv);
        passiv = PropagateSumsToRoot(passiv);

        // header
        var context = fst.GetWjD();
        // Quoted here because it is used directly as the contextRef value in the header, whereas
        // the equity template already has quotes around its [WjD] placeholder.
        context = $"\"{context}\"";
        var header = "<de-gaap-ci:hbst.transfer.kind>\n";
        header += $"\t<de-gaap-ci:hbst.transfer.kind.changeValue contextRef={context}>Wertansatz</de-gaap-ci:hbst.transfer.kind.changeValue>\n";
        header += "</de-gaap-ci:hbst.transfer.kind>\n";
        // aktiv
        var akt = await ConvertStuMapToXml(aktiv, fst.GetWjD(), 1).ConfigureAwait(false);
        // passiv
        var pass = await ConvertStuMapToXml(passiv, fst.GetWjD(), 2).ConfigureAwait(false);
        // gewinn
        var verl = await ConvertStuMapToXml(aufwand, fst.GetWjD(), 3).ConfigureAwait(false);
        var ueberl = fst.GetWjD();
        // Negating turns the collected GuV turnover into the change of the result: a korrektur of
        // 150 becomes -150.
        korrektur *= -1m;
        var gewinnStr = korrektur.Geld0(false);
        // Removing dots and then turning commas into points converts text such as 1.234,56 into
        // 1234.56; in the reverse order the decimal point would be deleted too.
        gewinnStr = gewinnStr.Replace(".", "");
        gewinnStr = gewinnStr.Replace(",", ".");
        // Four equity and liability blocks, from the tax-balance net income up to bs.eqLiab
        // itself, all receive the same value through the [WjD] and [gcor] placeholders.
        var gew = new StringBuilder("<de-gaap-ci:hbst.transfer.bsEqLiab>\n");
        gew.Append("\t<de-gaap-ci:hbst.transfer.bsEqLiab.name contextRef = \"[WjD]\">de-gaap-ci:bs.eqLiab.equity.netIncome.taxBalanceGenerally</de-gaap-ci:hbst.transfer.bsEqLiab.name>\n");
        gew.Append("\t<de-gaap-ci:hbst.transfer.bsEqLiab.changeValueActualPeriod decimals = \"2\" contextRef = \"[WjD]\" unitRef = \"EUR\">[gcor]</de-gaap-ci:hbst.transfer.bsEqLiab.changeValueActualPeriod>\n");
        gew.Append("</de-gaap-ci:hbst.transfer.bsEqLiab>\n");
        gew.Append("<de-gaap-ci:hbst.transfer.bsEqLiab>\n");
        gew.Append("\t<de-gaap-ci:hbst.transfer.bsEqLiab.name contextRef = \"[WjD]\">de-gaap-ci:bs.eqLiab.equity.netIncome.taxBalanceGenerally.transferDiffTaxAccounts</de-gaap-ci:hbst.transfer.bsEqLiab.name>\n");
        gew.Append("\t<de-gaap-ci:hbst.transfer.bsEqLiab.changeValueActualPeriod decimals = \"2\" contextRef = \"[WjD]\" unitRef = \"EUR\">[gcor]</de-gaap-ci:hbst.transfer.bsEqLiab.changeValueActualPeriod>\n");
        gew.Append("</de-gaap-ci:hbst.transfer.bsEqLiab>\n");
        gew.Append("<de-gaap-ci:hbst.transfer.bsEqLiab>\n");
        gew.Append("\t<de-gaap-ci:hbst.transfer.bsEqLiab.name contextRef = \"[WjD]\">de-gaap-ci:bs.eqLiab.equity</de-gaap-ci:hbst.transfer.bsEqLiab.name>\n");
        gew.Append("\t<de-gaap-ci:hbst.transfer.bsEqLiab.changeValueActualPeriod decimals = \"2\" contextRef = \"[WjD]\" unitRef = \"EUR\">[gcor]</de-gaap-ci:hbst.transfer.bsEqLiab.changeValueActualPeriod>\n");
        gew.Append("</de-gaap-ci:hbst.transfer.bsEqLiab>\n");
        gew.Append("<de-gaap-ci:hbst.transfer.bsEqLiab>\n");
        gew.Append("\t<de-gaap-ci:hbst.transfer.bsEqLiab.name contextRef = \"[WjD]\">de-gaap-ci:bs.eqLiab</de-gaap-ci:hbst.transfer.bsEqLiab.name>\n");
        gew.Append("\t<de-gaap-ci:hbst.transfer.bsEqLiab.changeValueActualPeriod decimals = \"2\" contextRef = \"[WjD]\" unitRef = \"EUR\">[gcor]</de-gaap-ci:hbst.transfer.bsEqLiab.changeValueActualPeriod>\n");
        gew.Append("</de-gaap-ci:hbst.transfer.bsEqLiab>\n");
        gew = gew.Replace("[WjD]", ueberl);
        gew = gew.Replace("[gcor]", gewinnStr);
        // The equity blocks go to the end of the passive section, giving the order header, active,
        // passive with equity changes, then GuV, wrapped in one hbst.transfer element.
        pass += gew.ToString();
        var output = header;
        output += akt + '\n';
        output += pass + '\n';
        output += verl + '\n';
        output = $"<de-gaap-ci:hbst.transfer>\n{output}</de-gaap-ci:hbst.transfer>\n";
        return Result.Ok<(string, string)>((output, debug.ToString()));
    }
}
