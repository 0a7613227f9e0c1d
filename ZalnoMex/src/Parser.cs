/*
 * Expands bracketed macros in a template string from the fields of an Fst. Make works in a fixed
 * order: fiscal-year and client-address placeholders, removal of the first "[<...>]" block, euro
 * signs, page-number macros, a scan that hands each remaining bracketed token to ParseToken, and
 * finally one date macro. ParseToken and EvaluateCond resolve only tokens shaped "cond ? a : b".
 */
using ZalnoMex.BaseObjects;
using Utilities.Extension;
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace ZalnoMex;

public class Parser
{
    private readonly Fst _fst;

    public Parser(Fst fst)
    {
        _fst = fst;
    }

    public string Make(string s)
    {
        s = s.Replace("[datum_bis]", _fst.WjEnde.ToLongDateString());
        s = s.Replace("[WJ_bis]", _fst.WjEnde.ToLongDateString());
        s = s.Replace("[Vorname]", _fst.MandantenAdresse.Anschrift.Vorname);
        s = s.Replace("[Name1]", !string.IsNullOrEmpty(_fst.MandantenAdresse.Anschrift.Name1) ? _fst.MandantenAdresse.Anschrift.Name1 : _fst.MandantenAdresse.Name);
        // These placeholders hold an expression as literal text and are matched verbatim; the
        // value gets its leading space or comma only when it is non-empty.
        s = s.Replace("[Name2!=\"\"?\" \"+Name2:\"\"]", !string.IsNullOrEmpty(_fst.MandantenAdresse.Anschrift.Name2) ? " " + _fst.MandantenAdresse.Anschrift.Name2 : "");
        s = s.Replace("[Ort!=\"\"?\", \"+Ort:\"\"]", !string.IsNullOrEmpty(_fst.MandantenAdresse.Anschrift.Ort) ? ", " + _fst.MandantenAdresse.Anschrift.Ort : "");

        // Only the first "[<" is handled; the removal includes the closing ">]", and a block
        // without it is left as written.
        var posS = s.IndexOf("[<");
        if (posS >= 0)
        {
            var e = s.IndexOf(">]", posS);
            if (e >= 0)
                s = s.Remove(posS, e + 2 - posS);
        }

        s = s.Replace("[WE3]", "€");
        s = s.Replace("[WE2]", "€");

        int pos;
        var start = 0;
        // Each pass replaces one page macro with its offset plus one, so "[((Seite)+3)]" becomes
        // "4"; the loop ends once no well-formed macro is left, malformed ones stay as written.
        while ((pos = s.IndexOf("[((Seite)+", start)) >= 0) // Seiten-Nummerierung
        {
            // "Seite + Zahl + Klammer" rauswerfen
            var h = s.SubstringSafe(pos + 10, s.IndexOf("]", pos) - pos - 11);
            // For "[((Seite)+3)]" at pos 0, h starts after the 10-character prefix and spans 12 -
            // 0 - 11 = 1 character, giving "3". If the rebuilt macro is not found, start moves
            // past pos so the loop goes on.
            var alt = s;
            s = s.Replace("[((Seite)+" + h + ")]", (1 + h.ToInt32()).ToString());
            if (s == alt)
                start = pos + 1;
        }

        // The scan starts at the first "[" and stops when IndexOf returns -1.
        for (var i = s.IndexOf("["); i < s.Length && i >= 0; i = s.IndexOf("[", i + 1)) // Suche Macros
        {
            var tok = s.SubstringSafe(i + 1, s.IndexOf("]", i) - i - 1);
            var r = ParseToken(tok);
            if (!string.IsNullOrEmpty(r))
            {
                s = s.Replace("[" + tok + "]", r);
            }
        }

        // Matches "[Datum]", "[Datum+14]" or "Sys" plus any one character before "Datum", with up
        // to three plus signs or digits; only the first match is evaluated, though Replace swaps
        // every identical copy.
        var match = Regex.Match(s, @"\[(Sys.)?Datum([\+\d]{0,3})]");

        if (match.Success)
        {
            var verschiebung = 0;

            if (match.Groups.Count > 2 && !string.IsNullOrEmpty(match.Groups[2].Value))
            {
                // Removing "+" turns "+14" into 14, giving today plus 14 days in the current
                // culture's short date format.
                verschiebung = match.Groups[2].Value.Remove("+").ToInt32();
            }

            s = s.Replace(match.Value, DateTime.Now.AddDays(verschiebung).ToShortDateString());
        }

        return s;
    }

    /// <summary>
    /// The token is split on single spaces and must read "cond ? match : miss", so parts 0, 2 and 4
    /// are used; a token without a standalone "?" yields an empty string, which Make leaves in
    /// place.
    /// </summary>
    private string ParseToken(string token)
    {
        var r = "";

        var onetok = token.Split(' ');

        if (onetok.Any(x => x == "?")) // c ? x : y
        {
            var cond = onetok[0];
            var match = onetok[2];
            var miss = onetok[4];
            r = EvaluateCmd(EvaluateCond(cond) ? match : miss);
        }

        return r;
    }

    /// <summary>
    /// For "KTR==2" the split gives "KTR", "==" and "2"; only KTR reads a real value (any other
    /// left side counts as 0), a non-numeric right side counts as 0, and only "==" can come out
    /// true.
    /// </summary>
    private bool EvaluateCond(string cond)
    {
        var left = cond.SubstringSafe(0, cond.IndexOf(new[] { '=', '<', '>', '!' }));
        var op = cond.SubstringSafe(left.Length, new[] { '=', '<', '>', '!' }.Contains(cond[left.Length + 1]) ? 2 : 1);
        var right = cond.SubstringSafe(left.Length + op.Length);

        var leftVal = 0;
        if (left == "KTR")
        {
            leftVal = _fst.Ktr;
        }

        var rightVal = 0;
        if (right.ContainsOnlyNumbers())
        {
            rightVal = right.ToInt32();
        }

        return op == "==" && leftVal == rightVal;
    }

    private string EvaluateCmd(string cmd)
    {
        return "0,00";
    }
}
