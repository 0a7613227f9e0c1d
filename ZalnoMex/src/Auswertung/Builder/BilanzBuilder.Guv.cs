/*
 * Builds the income statement part of the E-Bilanz. GetGuvXml books each P&L account balance onto
 * its taxonomy item and renders a fixed-width text protocol from that map with GetProtocolGuV. It
 * then propagates the sums to the root, drops empty items and converts the map to XML. The map is
 * keyed by taxonomy name and its entry objects are changed in place, so the protocol is taken
 * before the sums are propagated. AddNode and RemoveNode rewrite such a map through a ref
 * parameter, and ConvertStuMapToXml writes transfer elements for one section of it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using ZalnoMex;
using ZalnoMex.Auswertung.Static;
using ZalnoMex.BaseObjects;
using ZalnoMex.Objects;
using MoreLinq;
using Utilities.Extension;
using Utilities.Results;

namespace ZalnoMex.Auswertung.Builder;

public partial class BilanzBuilder {
	/// <summary>
	/// Each entry's Gnr encodes item and sub-item as item * 100 + sub-item. Lines for nonzero
	/// entries and one total line per item are sorted together, printed with item number and
	/// letter, and followed by the year result.
	/// </summary>
	private string GetProtocolGuV(Dictionary<string, BilanzBuilderXmlEntry> m) {
		var l = new List<string>();
		var dic1 = new Extensions.CustomDic2<int, decimal>();
		foreach (var (k, v) in m) {
			if (v.V == 0) continue;
			var l1 = v.Gnr.ToString();
			// This is the group key for the item total. Below, the same Gnr is split as nr / 100
			// and nr % 100.
			var i = l1.CutRight(2).ToInt32();
			l1 = l1.ORight(5);
			l1 += v.Gl;
			// Falls back to the map key when the entry has no label.
			if (string.IsNullOrEmpty(v.Gl)) l1 += k;
			l1 = l1.OLeft(50);
			l1 += v.V.Geld(14);
			dic1[i] += v.V;
			l.Add(l1);
		}

		var l2 = GuvHgbPosten.GuvHgbPostenStrings.ToList();
		var dic2 = new Dictionary<int, string>();
		foreach (var postenString in l2) {
			var i = new string(postenString.TakeWhile(char.IsDigit).ToArray()).ToInt32();
			if (dic2.ContainsKey(i)) continue;
			var s1 = postenString;
			// The title is what follows the number, the letters, tabs and dashes, with tabs, line
			// breaks and " -" removed.
			s1 = new string(s1.SkipWhile(x => char.IsLetterOrDigit(x) || x is '\t' or '-').ToArray()).Replace("\t", "").Replace("\n", "").Replace("\r", "").Replace(" -", "")
				.Trim();
			dic2.Add(i, s1);
		}

		var saldo = "#";
		foreach (var (key, value) in dic1) {
			// Keyed as sub-item 99 of the group and followed by a blank, so the total sorts after
			// the group's entries and prints without item number and letter.
			var s1 = $"{key}99 ".PadLeft(6);
			s1 += dic2.ContainsKey(key) ? dic2[key] : "Postensumme";
			s1 = s1.OLeft(51);
			s1 += value.Geld(14);
			s1 += " ";
			s1 += saldo;
			l.Add(s1);
		}

		l.Sort();
		var s = new StringBuilder();
		foreach (var s1 in l) {
			// A line shorter than five characters cannot hold the number, so an error text is
			// returned instead of the protocol.
			if (s1.Length < 5) return "Interner Fehler (1).";
			if (s1.Mid(3, 3) == "99 ") {
				s.Append("      " + s1.Right(s1.Length - 6) + "\n");
			} else {
				var nr = s1.Left(5).ToInt32();
				s.Append((nr / 100).ToString().PadLeft(3));
				s.Append(' ');
				// For example, Gnr 1203 prints as " 12 c": 1203 / 100 = 12 and 'a' + (3 - 1) =
				// 'c'.
				var gl = (char)('a' + ((nr % 100) - 1));
				s.Append(gl);
				s.Append(' ');
				s.Append(s1.Right(s1.Length - 5) + "\n");
			}
		}

		var x = "";
		var rechtsform = GetRechtsform();
		if (GetBilParam().IsKap(rechtsform)) {
			if (_dividends != 0 || _legalRes!=0) {
				s.Append(x.OLeft(50));
				s.Append("--------------\n");
				x = "      Ergebnis";
				s.Append(x.OLeft(50));
				// Dividends and legal reserve are added back to the profit, so Ergebnis minus
				// Gewinnverwendung equals Bilanzgewinn. For example, a profit of 1000 with 300 and
				// 200 gives 1500, 500 and 1000.
				var d=FibuStatic.GetGewinn(_konten, _salden)+_dividends+_legalRes;
				s.Append(d.Geld(14));
				s.Append('\n');
				x = "      Gewinnverwendung";
				s.Append(x.OLeft(50));
				s.Append((_dividends +_legalRes).Geld(14));
				s.Append('\n');
				x = "";
				s.Append(x.OLeft(50));
				s.Append("--------------\n");
				x = "      Bilanzgewinn";
				s.Append(x.OLeft(50));
				d=FibuStatic.GetGewinn(_konten, _salden);
				s.Append(d.Geld(14));
				s.Append("\n");
			} else {
				s.Append(x.OLeft(50));
				s.Append("--------------\n");
				var d=FibuStatic.GetGewinn(_konten, _salden);
				// The sign of the profit picks the label.
				x = d<0 ? "      Verlust" : "      Gewinn";
				s.Append(x.OLeft(50));
				s.Append(d.Geld(14));
				s.Append('\n');
			}
		}else {
			s.Append(x.OLeft(50));
			s.Append("--------------\n");
			var d=FibuStatic.GetGewinn(_konten, _salden);
			x = d<0 ? "      Verlust" : "      Gewinn";
			s.Append(x.OLeft(50));
			s.Append(d.Geld(14));
			s.Append('\n');
		}

		return s.ToString();
	}
	/// <summary>
	/// Builds a new dictionary and replaces the caller's variable. If the key is absent, the
	/// contents stay the same.
	/// </summary>
	private void RemoveNode(ref Dictionary<string, BilanzBuilderXmlEntry> m, string nodeName) => m = m.Where(x => x.Key != nodeName).ToDictionary();

	private void AddNode(ref Dictionary<string, BilanzBuilderXmlEntry> m, string nodeName, string addNodeName) {
		decimal summe = 0;
		var iter = new BilanzBuilderXmlEntry();
		var found = false;
		foreach (var (k, v) in m) {
			if (k != addNodeName) continue;
			summe += v.V;
			found = true;
			iter = v;
		}

		if (found && !m.ContainsKey(nodeName)) {
			m[nodeName] = iter;
			m[nodeName].V = 0;
		}

		m[nodeName].V += summe;
	}

	/// <summary>
	/// Returns the default tuple with Item1 = 0 when no item matches, which GetGuvXml treats as "no
	/// E-Bilanz item".
	/// </summary>
	private (long, string, string, string) GetGuvPosten(IEnumerable<(long, string, string, string)> xmlPosten, long guvPostenNr) => xmlPosten.FirstOrDefault(x => x.Item1 == guvPostenNr);

	/// <summary>
	/// Income statement for the E-Bilanz: the balance of each P&amp;L account goes, credit positive,
	/// to the taxonomy item of its GuV position (GuvXmlPosten18); the sums are carried up to the
	/// root and written like the balance sheet. Returns the XML, the readable protocol and the
	/// account list (Kontennachweis), which also names accounts whose position has no item.
	/// </summary>
	private async Task<Result<(string, string, string)>> GetGuvXml(Fst fst) {
		var mapResult = CreateMapAllGuv(GuvXmlPosten.GuvXmlPosten18);
		// A failed map is passed on as a failed result.
		if (!mapResult.Success) return Result.Fail<string>(mapResult.Error);
		var map = mapResult.Value;
		var kn = new StringBuilder();
		foreach (var konto in _konten.Where(x => x.Guv > 0)) {
			var saldo = _salden.GetSaldo(konto);
			if (saldo == 0) continue;
			var (nummer, _, _, nr) = GetGuvPosten(GuvXmlPosten.GuvXmlPosten18, konto.Guv);
			var line = (konto.Nummer.ToString().ORight(5) + " " + konto.Text).OLeft(50) + saldo.Negate().Geld(14);
			// Such accounts appear only in the account list and add nothing to the map.
			if (nummer == 0 || !map.ContainsKey(nr)) {
				kn.Append($"{line} GuV-Posten {konto.Guv} ohne E-Bilanz-Posten\n");
				continue;
			}

			map[nr].V -= saldo;
			// Setting Gnr lets the protocol group the entry under its GuV position.
			map[nr].Nummer = map[nr].Gnr = konto.Guv;
			kn.Append($"{line} {nummer}\n");
		}

		var protocol = GetProtocolGuV(map);
		map = PropagateSumsToRoot(map);
		map = map.Where(x => x.Value.V != decimal.Zero || x.Value.Hnc).ToDictionary(x => x.Key, x => x.Value);
		var xml = await ConvertMapToXml(map, fst.GetWjD()).ConfigureAwait(false);
		return Result.Ok((xml, protocol, kn.ToString()));
	}

	/// <summary>
	/// Writes one hbst.transfer element per entry, holding a name and a changeValueActualPeriod.
	/// Mode 1, 2 or 3 limits output to assets, equity and liabilities, or net income. Any other
	/// mode writes every entry as isChangeNetIncome.
	/// </summary>
	private async Task<string> ConvertStuMapToXml(Dictionary<string, BilanzBuilderXmlEntry> map, string contextRef, int mode) {
		var xml = new StringBuilder();
		var hatFussnote = await IsFootNote().ConfigureAwait(false);
		foreach (var (k, v) in map) {
			var value = v.V;

			var key = k;
			switch (mode) {
				case 1 when !key.StartsWith("bs.ass"):
				case 2 when !key.StartsWith("bs.eqLiab"):
				case 3 when !key.StartsWith("is.netIncome"):
					continue;
			}

			xml.Append("  ");
			xml.Append('<');
			xml.Append(Namespace);
			var s=mode switch {
				1 => "hbst.transfer.bsAss",
				2 => "hbst.transfer.bsEqLiab",
				_ => "hbst.transfer.isChangeNetIncome",
			} ;
			xml.Append($"{s}>");
			xml.Append('\n');
			xml.Append("    ");
			xml.Append('<');
			xml.Append(Namespace);
			xml.Append($"{s}.name contextRef=\"");
			xml.Append(contextRef);
			xml.Append("\">");
			xml.Append(Namespace);
			// Removes each {…} segment together with one neighbouring dot. For example, "a.{b}.c"
			// becomes "a.c" and "a.{b}" becomes "a". A malformed brace order stops the loop.
			while (key.Contains("{") && key.Contains("}")) {
				var p1 = key.IndexOf('{');
				var p2 = key.IndexOf('}');
				if (p1 < 0 || p2 < 0 || p1 >= p2) break;
				if (p2 + 1 < key.Length && key[p2 + 1] == '.') {
					p2++;
				} else if (p1 > 0 && key[p1 - 1] == '.') {
					p1--;
				}

				key = key.Left(p1) + key.Right(key.Length - p2 - 1);
			}

			// Only the written name is renamed. The checks below still use the un-renamed key.
			xml.Append(key switch {
				"is.netIncome.regular" => "is.netIncome.eat",
				"is.netIncome.regular.operatingTC.otherCost.leaseMoveable" => "is.netIncome.regular.operatingTC.otherCost.leaseMovable",
				"is.netIncome.regular.operatingTC.cooperative_Refunds" => "is.netIncome.regular.operatingTC.cooperative.Refunds",
				"is.netIncome.regular.operatingTC.cooperative_Refunds.members" => "is.netIncome.regular.operatingTC.cooperative.Refunds.members",
				_ => key
			});
			xml.Append("</");
			xml.Append(Namespace);
			xml.Append($"{s}.name>\n");
			xml.Append("    ");
			xml.Append('<');
			xml.Append(Namespace);
			xml.Append($"{s}.changeValueActualPeriod");
			// The two root items are marked so they are never written as nil, even when zero.
			if (key == "bs.eqLiab" || key == "bs.ass") v.Hnc2 = true;
			// A zero value is written as xsi:nil. The comment item is written without unitRef.
			if (value == 0 && !v.Hnc2) {
				xml.Append(" xsi:nil=\"true\" contextRef=\"");
				xml.Append(contextRef);
				xml.Append(k == "bs.eqLiab.equity.revenueRes.special.comment" ? "\"/>" : "\" unitRef=\"EUR\"/>");
			} else {
				if (hatFussnote && key == "is.netIncome") xml.Append(" id=\"id_footnote_elem_10943534 \"");
				xml.Append($" decimals=\"2\" contextRef=\"");
				xml.Append(contextRef);
				xml.Append("\" unitRef=\"EUR\">");
				// Debit items flip sign, looked up with the original key k.
				if (IsDebitPosten(k)) value = value.Negate();
				xml.Append(value.Geld0());
				xml.Append("</");
				xml.Append(Namespace);
				xml.Append($"{s}.changeValueActualPeriod>");
			}

			xml.Append('\n');
			xml.Append("  ");
			xml.Append("</");
			xml.Append(Namespace);
			xml.Append($"{s}>\n");
		}

		return xml.ToString();
	}
}
