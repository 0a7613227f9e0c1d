/*
 * Builds the opening part of the E-Bilanz payload by filling placeholders in the `_nutzdaten`
 * template, and prepares keyed maps of balance positions whose values are summed up into parent
 * keys. `GetNutzdatenAnfangXml` resolves the company tax number through `_finanzamtService`,
 * inserts the shareholder fragment from `GetShareholder` (which calls `GetGesellschafterStd` for
 * each partner), then replaces the remaining placeholders. Fragments carrying their own
 * placeholders are inserted before the generic replacements, so that order must be kept.
 * `CreateMapAll` and `CreateMapAllGuv` turn position tuples into dictionaries keyed by outline
 * number, and `PropagateSumsToRoot` adds child values into parents found by `GetUpperLevel`.
 * Failures travel as `Result` and abort the build.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Threading.Tasks;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using ZalnoMex.Objects;
using NodaTime;
using Utilities;
using Utilities.Extension;
using Utilities.Results;
using static Utilities.Help;
using static Utilities.Results.Result;

namespace ZalnoMex.Auswertung.Builder;

public partial class BilanzBuilder
{
	/// <summary>
	/// Turns partner `i` into XML-ready strings. The tax number is first resolved with the
	/// partner's own `FaNr`, and `OrAsync` supplies a second lookup with `FaNr` 0; only a failure
	/// that remains after that becomes the method's error.
	/// </summary>
	private async Task<Result<(string name, string name2, string stnr, string num, string fanteil)>> GetGesellschafterStd(Fst fst, int i)
	{
		var (adr, fanteil) = fst.Gesellschafter[i];
		var name2 = "";
		var stnr = adr.StNr;
		var plz = adr.Anschrift.Plz;
		var stnrElsterResult = await _finanzamtService.GetElsterStNr(stnr, adr.FaNr, plz).OrAsync(() =>
			_finanzamtService.GetElsterStNr(stnr, 0, plz)).ConfigureAwait(false);
		if (!stnrElsterResult.Success) return Fail<string>(stnrElsterResult.Error);

		stnr = stnrElsterResult.Value;
		// `Name1` is used only when it is longer than two characters, otherwise `adr.Name`;
		// `Name2` stays "" unless its own text is longer than two characters.
		var name1 = MakeXml(adr.Anschrift.Name1.Length > 2 ? adr.Anschrift.Name1 : adr.Name);
		if (adr.Anschrift.Name2.Length > 2)
			name2 = MakeXml(adr.Anschrift.Name2);

		var fant = fanteil.Geld0();
		// The id is "000" plus the 1-based index, not padded to a fixed width: i = 0 gives "0001",
		// i = 11 gives "00012".
		var num = "000" + (i + 1);
		return Ok((name1, name2, stnr, num, fant));

	}

	/// <summary>
	/// Emits one shareholder block per partner with a nonzero share when `IsPers` holds and `rf` is
	/// GBR, OHG, ASG or GKG, or whenever `ArtPers` is "SB"; otherwise it emits a single block with
	/// every field nil. The text keeps `[wjD]` and `[shareholdertyp]`, which the caller fills only
	/// after inserting this fragment. If every share is zero, the result is an empty string.
	/// </summary>
	private async Task<Result<string>> GetShareholder(Fst fst, string rf)
	{
		var xml = new StringBuilder();
		// `&&` binds tighter than `||`, so `ArtPers` "SB" enters the loop whatever `rf` is.
		if (GetBilParam().IsPers(rf) && (rf == "GBR" || rf == "OHG" || rf == "ASG" || rf == "GKG") || GetBilParam().ArtPers == "SB")
		{
			for (var i = 0; i < fst.Gesellschafter.Count; i++)
			{
				// A failed lookup for any partner aborts the whole fragment.
				var gesStd = await GetGesellschafterStd(fst, i).ConfigureAwait(false);
				if (!gesStd.Success) return Fail<string>(gesStd.Error);

				var (name1, name2, stnr, num, fant) = (gesStd.Value);

				string nr;
				// Partners whose share converts to 0 get no block, but their index still counts,
				// so later partners keep their positional `num` and `nr`.
				if (fant.ToInt32() != 0)
				{
					// The running number is 110 times the 1-based position: first partner 110,
					// second 220, third 330.
					nr = ((i + 1) * 100 + (i + 1) * 10).ToString();

					xml.Append("<de-gcd:genInfo.company.id.shareholder>\n");
					xml.Append($"\t<de-gcd:genInfo.company.id.shareholder.name contextRef=\"[wjD]\">{name1}</de-gcd:genInfo.company.id.shareholder.name>\n");
					xml.Append($"\t<de-gcd:genInfo.company.id.shareholder.id contextRef=\"[wjD]\">{num}</de-gcd:genInfo.company.id.shareholder.id>\n");
					xml.Append("\t<de-gcd:genInfo.company.id.shareholder.group>\n");

					// Outside GKG every partner is written as fully liable. In GKG a partner is
					// fully liable when the upper-cased `name1` contains " GMBH" or " UG" (with
					// the leading space) or `name2` contains "UNBESCHR" or "UNLTD"; all others are
					// limited partners.
					if (rf != "GKG")
					{
						xml.Append("\t<de-gcd:genInfo.company.id.shareholder.group.genPartnerFullyLiable contextRef=\"[wjD]\"/>\n");
					}
					else if (name1.ToUpper().Contains(" GMBH")
					         ||
					         name1.ToUpper().Contains(" UG")
					         ||
					         name2.ToUpper().Contains("UNBESCHR")
					         ||
					         name2.ToUpper().Contains("UNLTD"))
					{
						xml.Append("\t<de-gcd:genInfo.company.id.shareholder.group.genPartnerFullyLiable contextRef=\"[wjD]\"/>\n");
					}
					else
					{
						xml.Append("\t<de-gcd:genInfo.company.id.shareholder.group.limPartner contextRef=\"[wjD]\"/>\n");
					}

					xml.Append("\t</de-gcd:genInfo.company.id.shareholder.group>\n");
					xml.Append($"\t<de-gcd:genInfo.company.id.shareholder.currentnumber decimals=\"0\" contextRef=\"[wjD]\" unitRef=\"PURE\">{nr}</de-gcd:genInfo.company.id.shareholder.currentnumber>\n");
					xml.Append($"\t<de-gcd:genInfo.company.id.shareholder.taxnumber contextRef=\"[wjD]\">{stnr}</de-gcd:genInfo.company.id.shareholder.taxnumber>\n");
					xml.Append("\t<de-gcd:genInfo.company.id.shareholder.taxid xsi:nil=\"true\" contextRef=\"[wjD]\"/>\n");
					xml.Append("\t<de-gcd:genInfo.company.id.shareholder.legalStatus>\n");
					xml.Append("\t\t<de-gcd:genInfo.company.id.shareholder.legalStatus.legalStatus.[shareholdertyp] contextRef=\"[wjD]\"/>\n");
					xml.Append("\t</de-gcd:genInfo.company.id.shareholder.legalStatus>\n");
					// The share string goes in as numerator over the fixed denominator 10000
					// written below.
					xml.Append($"\t<de-gcd:genInfo.company.id.shareholder.ShareDivideKey>\n\t\t<de-gcd:genInfo.company.id.shareholder.ShareDivideKey.numerator contextRef=\"[wjD]\">{fant}</de-gcd:genInfo.company.id.shareholder.ShareDivideKey.numerator>\n");
					xml.Append("\t\t<de-gcd:genInfo.company.id.shareholder.ShareDivideKey.denominator contextRef=\"[wjD]\">10000</de-gcd:genInfo.company.id.shareholder.ShareDivideKey.denominator>\n");
					xml.Append("\t</de-gcd:genInfo.company.id.shareholder.ShareDivideKey>\n");
					xml.Append("\t<de-gcd:genInfo.company.id.shareholder.SpecialBalanceRequired contextRef=\"[wjD]\">false</de-gcd:genInfo.company.id.shareholder.SpecialBalanceRequired>\n");
					xml.Append("\t<de-gcd:genInfo.company.id.shareholder.extensionRequired contextRef=\"[wjD]\">false</de-gcd:genInfo.company.id.shareholder.extensionRequired>\n");
					xml.Append("</de-gcd:genInfo.company.id.shareholder>\n");
				}
			}
		}
		else
		{
			// Fallback block: every field is nil, and the group defaults to a nil `limPartner`
			// element.
			xml.Append("<de-gcd:genInfo.company.id.shareholder>\n");
			xml.Append("\t<de-gcd:genInfo.company.id.shareholder.name xsi:nil=\"true\" contextRef=\"[wjD]\" /> \n");
			xml.Append("\t<de-gcd:genInfo.company.id.shareholder.id xsi:nil=\"true\" contextRef=\"[wjD]\" /> \n");
			xml.Append("\t<de-gcd:genInfo.company.id.shareholder.group>\n");
			xml.Append("\t<de-gcd:genInfo.company.id.shareholder.group.limPartner contextRef=\"[wjD]\" xsi:nil=\"true\"/>\n");
			xml.Append("\t</de-gcd:genInfo.company.id.shareholder.group>\n");
			xml.Append("\t<de-gcd:genInfo.company.id.shareholder.currentnumber xsi:nil=\"true\" contextRef=\"[wjD]\" unitRef=\"PURE\" /> \n");
			xml.Append("\t<de-gcd:genInfo.company.id.shareholder.taxnumber xsi:nil=\"true\" contextRef=\"[wjD]\" /> \n");
			xml.Append("\t<de-gcd:genInfo.company.id.shareholder.taxid xsi:nil=\"true\" contextRef=\"[wjD]\" /> \n");
			xml.Append("\t<de-gcd:genInfo.company.id.shareholder.legalStatus>\n");
			xml.Append("\t<de-gcd:genInfo.company.id.shareholder.legalStatus.legalStatus.[shareholdertyp] contextRef=\"[wjD]\" xsi:nil=\"true\"/> \n");
			xml.Append("\t</de-gcd:genInfo.company.id.shareholder.legalStatus>\n");
			xml.Append("\t<de-gcd:genInfo.company.id.shareholder.ShareDivideKey>\n");
			xml.Append("\t<de-gcd:genInfo.company.id.shareholder.ShareDivideKey.numerator xsi:nil=\"true\" contextRef=\"[wjD]\"></de-gcd:genInfo.company.id.shareholder.ShareDivideKey.numerator> \n");
			xml.Append("\t<de-gcd:genInfo.company.id.shareholder.ShareDivideKey.denominator xsi:nil=\"true\" contextRef=\"[wjD]\"></de-gcd:genInfo.company.id.shareholder.ShareDivideKey.denominator> \n");
			xml.Append("\t</de-gcd:genInfo.company.id.shareholder.ShareDivideKey>\n");
			xml.Append("\t<de-gcd:genInfo.company.id.shareholder.SpecialBalanceRequired xsi:nil=\"true\" contextRef=\"[wjD]\"></de-gcd:genInfo.company.id.shareholder.SpecialBalanceRequired> \n");
			xml.Append("\t<de-gcd:genInfo.company.id.shareholder.extensionRequired xsi:nil=\"true\" contextRef=\"[wjD]\"></de-gcd:genInfo.company.id.shareholder.extensionRequired> \n");
			xml.Append("</de-gcd:genInfo.company.id.shareholder>\n");
		}

		return Ok(xml.ToString());
	}


	/// <summary>
	/// Fills the template for the fiscal year of `fst` and returns it, or fails on the company
	/// tax-number lookup, the shareholder fragment, or an incomplete client address.
	/// </summary>
	private async Task<Result<string>> GetNutzdatenAnfangXml(Fst fst)
	{
		var s0 = _nutzdaten;
		var wj = fst.WjAnfang.Year;
		var wjStart = fst.WjAnfang.ToString("yyyy-MM-dd", Konstanten.CultureInfo);
		var wjI = $"I-{wj}";
		var wjD = $"D-{wj}";
		var year = fst.WjEnde.Year;
		var month = fst.WjEnde.Month;
		// An end date in 2020 on the 31st, and any 31st when `Art` is "EB", is written as day 30:
		// 2020-12-31 becomes "2020-12-30". Only `wjEnd` gets this; `wjStart` and the prior-year
		// dates do not.
		var day = fst.WjEnde.Year == 2020 && fst.WjEnde.Day == 31 ? 30 : fst.WjEnde.Day;
		if (GetBilParam().Art == "EB" && day == 31) day = 30;

		var wjEnd = $"{year:0000}-{month:00}-{day:00}";
		// Prior-year ids use start year minus one: start 2023 gives `vwjI` "I-2022" and `vwjD`
		// "D-2022".
		var bWj = wj - 1;

		var vwjStart = fst.WjAnfang.PlusYears(-1).ToString("yyyy-MM-dd", Konstanten.CultureInfo);
		var vwjEnd = fst.WjEnde.PlusYears(-1).ToString("yyyy-MM-dd", Konstanten.CultureInfo);
		var vwjI = $"I-{bWj}";
		var vwjD = $"D-{bWj}";
		var today = (DateTime.Now.ToString("yyyy-MM-dd"));

		var stnr = fst.MandantenAdresse.StNr;
		// Unlike the partner lookup there is no `FaNr` 0 retry; a failure aborts the build.
		var stnrElsterResult = await _finanzamtService.GetElsterStNr(stnr, fst.MandantenAdresse.FaNr, fst.MandantenAdresse.Anschrift.Plz).ConfigureAwait(false);
		if (!stnrElsterResult.Success) return Fail<string>(stnrElsterResult.Error);

		stnr = stnrElsterResult.Value;

		// The reporting date loses its dashes: "2023-12-31" becomes "20231231"; for "EB" the start
		// date is used.
		var stichtag = GetBilParam().Art == "EB" ? wjStart : wjEnd;
		stichtag = stichtag.Replace("-", "");

		var rechtsform = GetRechtsform();

		// These two go in before the generic replacements below, so placeholders inside them such
		// as `[wjD]` and `[shareholdertyp]` are filled as well.
		s0 = s0.Replace("[BASE_KKE]", GetKkeBase(fst));
		var res = await GetShareholder(fst, rechtsform).ConfigureAwait(false);
		if (!res.Success) return Fail<string>(res.Error);

		s0 = s0.Replace("[SHAREHOLDER]", res.Value);

		var artPers = GetBilParam().ArtPers;
		// Both branches write the same SB element; they differ only for GHB, which is nil when the
		// legal form is not a partnership form.
		s0 = GetBilParam().IsPers(rechtsform)
			? s0.Replace("[tax.statementTypeTax]",
				artPers == "SB"
					? "<de-gcd:genInfo.report.id.statementType.tax.statementTypeTax.SB  contextRef=\"[wjD]\" />\n"
					: "<de-gcd:genInfo.report.id.statementType.tax.statementTypeTax.GHB contextRef=\"[wjD]\" /> \n")
			: s0.Replace("[tax.statementTypeTax]",
				artPers == "SB"
					? "<de-gcd:genInfo.report.id.statementType.tax.statementTypeTax.SB  contextRef=\"[wjD]\" />\n"
					: "<de-gcd:genInfo.report.id.statementType.tax.statementTypeTax.GHB xsi:nil=\"true\" contextRef=\"[wjD]\" /> \n");

		// `_hbst` picks between "HGBM" with `[noStu]` left empty and "AO" with `[noStu]` set to
		// nil.
		if (_hbst)
		{
			s0 = s0.Replace("[noAO]", "HGBM");
			s0 = s0.Replace("[noStu]", "");
		}
		else
		{
			s0 = s0.Replace("[noAO]", "AO");
			s0 = s0.Replace("[noStu]", "xsi:nil=\"true\"");
		}

		if (artPers == "SB")
		{
			// Requires at least one partner. The first partner's note is split into lines and
			// padded at the front to four, so the note "X\n12345\n5" becomes ["", "X", "12345",
			// "5"] and yields name X, tax number 12345 and tax-office number 5. A two-line note
			// leaves the name empty.
			var info = fst.Gesellschafter[0].Person.Notiz.Split('\n').ToList();
			while (info.Count < 4) info.Insert(0, "");

			var newName = info[1];
			var gesStnr = info[2];
			var newFaNr = info[3].ToInt32();

			gesStnr = gesStnr.Trim();
			newName = ToXml(newName, true, 200);
			newName = newName.Trim();

			// `IfNone` supplies an empty string, so a lookup without a value leaves the number
			// blank instead of failing.
			gesStnr = await _finanzamtService.GetElsterStNr(gesStnr, newFaNr, fst.MandantenAdresse.Anschrift.Plz).IfNone("").ConfigureAwait(false);

			var accordingToName = new StringBuilder(
				"<de-gcd:genInfo.report.id.accordingTo>\n");
			accordingToName.Append(
				"<de-gcd:genInfo.report.id.accordingTo.name contextRef=\"[wjD]\">[name]</de-gcd:genInfo.report.id.accordingTo.name>\n");
			accordingToName.Append("<de-gcd:genInfo.report.id.accordingTo.idNo>\n");
			accordingToName.Append(
				"<de-gcd:genInfo.company.id.idNo.type.companyId.ST13 contextRef=\"[wjD]\">[stnr]</de-gcd:genInfo.company.id.idNo.type.companyId.ST13>\n");
			accordingToName.Append(
				"<de-gcd:genInfo.company.id.idNo.type.companyId.BF4 xsi:nil=\"true\" contextRef=\"[wjD]\" />\n");
			accordingToName.Append("</de-gcd:genInfo.report.id.accordingTo.idNo>\n");
			accordingToName.Append(
				"<de-gcd:genInfo.report.id.accordingTo.yearEnd contextRef=\"[wjD]\">[wj_end]</de-gcd:genInfo.report.id.accordingTo.yearEnd>\n");
			accordingToName.Append("</de-gcd:genInfo.report.id.accordingTo>\n");
			accordingToName.Append(
				"<de-gcd:genInfo.company.id.business contextRef=\"[wjD]\">Handelsunternehmen</de-gcd:genInfo.company.id.business>\n");

			// `[name]` and `[stnr]` are filled here before insertion; left in, the template-wide
			// `[stnr]` replacement further down would put the company's number here. `[wjD]` and
			// `[wj_end]` are left for the generic pass.
			accordingToName = accordingToName.Replace("[name]", newName);
			accordingToName = accordingToName.Replace("[stnr]", gesStnr);
			s0 = s0.Replace("[accordingToName]", accordingToName.ToString());
		}
		else
		{
			// Without SB, every accordingTo field is nil; the business line is the same as above.
			var accordingToName = new StringBuilder(
				"<de-gcd:genInfo.report.id.accordingTo>\n");
			accordingToName.Append(
				"<de-gcd:genInfo.report.id.accordingTo.name contextRef=\"[wjD]\" xsi:nil=\"true\"/>\n");
			accordingToName.Append("<de-gcd:genInfo.report.id.accordingTo.idNo>\n");
			accordingToName.Append(
				"<de-gcd:genInfo.company.id.idNo.type.companyId.ST13 contextRef=\"[wjD]\" xsi:nil=\"true\"/>\n");
			accordingToName.Append(
				"<de-gcd:genInfo.company.id.idNo.type.companyId.BF4  contextRef=\"[wjD]\" xsi:nil=\"true\"/>\n");
			accordingToName.Append("</de-gcd:genInfo.report.id.accordingTo.idNo>\n");
			accordingToName.Append(
				"<de-gcd:genInfo.report.id.accordingTo.yearEnd contextRef=\"[wjD]\" xsi:nil=\"true\"/>\n");
			accordingToName.Append("</de-gcd:genInfo.report.id.accordingTo>\n");
			accordingToName.Append(
				"<de-gcd:genInfo.company.id.business contextRef=\"[wjD]\">Handelsunternehmen</de-gcd:genInfo.company.id.business>\n");

			s0 = s0.Replace("[accordingToName]", accordingToName.ToString());
		}

		// For capital companies both `[fpl]` markers become nil. Otherwise `[fpl]` is empty, and
		// `[fplqm]` is empty only for partnership forms or SB.
		if (GetBilParam().IsKap(rechtsform))
		{
			s0 = s0.Replace("[fpl]", "xsi:nil=\"true\"");
			s0 = s0.Replace("[fplqm]", "xsi:nil=\"true\"");
		}
		else
		{
			s0 = s0.Replace("[fpl]", "");
			if (GetBilParam().IsPers(rechtsform) || artPers == "SB")
				s0 = s0.Replace("[fplqm]", "");
			else
				s0 = s0.Replace("[fplqm]", "xsi:nil=\"true\"");
		}

		s0 = s0.Replace("[server]", "http://www.rzf-nrw.de/Steuernummer");
		// The company's tax number; the later Bundesland lookup uses it too.
		s0 = s0.Replace("[stnr]", stnr);
		s0 = s0.Replace("[wj_end]", wjEnd);
		s0 = s0.Replace("[stichtag]", stichtag);
		s0 = s0.Replace("[wjI]", wjI);
		s0 = s0.Replace("[wjD]", wjD);
		s0 = s0.Replace("[wj_start]", wjStart);
		s0 = s0.Replace("[vwjI]", vwjI);
		s0 = s0.Replace("[vwj_end]", vwjEnd);
		s0 = s0.Replace("[vwjD]", vwjD);
		s0 = s0.Replace("[vwj_start]", vwjStart);
		s0 = s0.Replace("[today]", today);
		s0 = s0.Replace("[gtyp]", rechtsform);

		// "EUN" and partnership forms mark shareholders as "NPP", all other forms as "KOER".
		if (rechtsform == "EUN" || GetBilParam().IsPers(rechtsform))
		{
			s0 = s0.Replace("[shareholdertyp]", "NPP");
		}
		else
		{
			s0 = s0.Replace("[shareholdertyp]", "KOER");
		}

		s0 = s0.Replace("[biltyp]", "GHB");
		s0 = s0.Replace("[KS]", "xsi:nil=\"true\"");
		s0 = s0.Replace("[kke]", "xsi:nil=\"true\"");

		// An opening balance ("EB") nils the balance and P&L sections and dates the report at the
		// year start. Any other `Art` is type "E", dated at the adjusted year end.
		if (GetBilParam().Art != "EB")
		{
			s0 = s0.Replace("[noB]", "");
			s0 = s0.Replace("[noEB]", "xsi:nil=\"true\"");
			s0 = s0.Replace("[noGuV]", "");
			s0 = s0.Replace("[JaType]", "E");
			s0 = s0.Replace("[wj_JA_EB]", wjEnd);
		}
		else
		{
			s0 = s0.Replace("[noB]", "xsi:nil=\"true\"");
			s0 = s0.Replace("[noEB]", "");
			s0 = s0.Replace("[noGuV]", "xsi:nil=\"true\"");
			s0 = s0.Replace("[JaType]", "EB");
			s0 = s0.Replace("[wj_JA_EB]", wjStart);
		}

		var hasAv = GetBilParam().AnlageVerzeichnis;
		// The `[BAL]` marker stays empty only when `AnlageVerzeichnis` is set.
		s0 = s0.Replace("[BAL]", hasAv ? "" : "xsi:nil=\"true\"");
		var adr = fst.MandantenAdresse.Anschrift;
		// `Name1` to `Name3` are joined with spaces; `Trim` removes outer spaces left by blank
		// parts but not a doubled inner space.
		var name = $"{adr.Name1} {adr.Name2} {adr.Name3}";
		name = name.ToXml(true, 200);
		name = name.Trim();
		var strasse = adr.Strasse.ToXml(true, 50);
		strasse = strasse.Trim();
		var plz = adr.Plz.ToXml(true, 12);
		plz = plz.Trim();
		var ort = adr.Ort.ToXml(true, 50);
		ort = ort.Trim();
		var bundesland = GetBilParam().GetBundesland(stnr);

		// `RemoveAllBut` keeps only these characters, so umlauts and ß are dropped rather than
		// replaced: "Köln" becomes "Kln".
		const string zulässigeZeichen = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789 -/&.:,+;";
		name = name.RemoveAllBut(zulässigeZeichen);
		strasse = strasse.RemoveAllBut(zulässigeZeichen);
		plz = plz.RemoveAllBut(zulässigeZeichen);
		ort = ort.RemoveAllBut(zulässigeZeichen);
		bundesland = bundesland.RemoveAllBut(zulässigeZeichen);

		s0 = s0.Replace("[Name]", name);
		s0 = s0.Replace("[Strasse]", strasse);
		s0 = s0.Replace("[PLZ]", plz);
		s0 = s0.Replace("[Sitz]", ort);
		s0 = s0.Replace("[Ort]", ort);
		s0 = s0.Replace("[Land]", bundesland);
		// Checked after filtering, so a field made only of excluded characters counts as missing;
		// the filled template is then discarded.
		if (string.IsNullOrEmpty(name)
		    || string.IsNullOrEmpty(strasse)
		    || string.IsNullOrEmpty(plz)
		    || string.IsNullOrEmpty(ort))
			return Fail<string>("Mandantenadresse nicht vollständig.\nName und/oder Straße/PLZ/Ort fehlt. Übermittlung der EBilanz nicht möglich.");
		return Ok(s0);
	}

	/// <summary>
	/// Returns the first tuple with `Nummer` equal to `nr`; with no match it returns the default
	/// tuple (0, null, null, null), not null.
	/// </summary>
	private (long Nummer, string Gliederung, string Name, string Nr) GetBilanzKey(IEnumerable<(long Nummer, string Gliederung, string Name, string Nr)> xmlPosten, long nr)
	{
		return xmlPosten.FirstOrDefault(x => x.Nummer == nr);
	}

	private BilParam GetBilParam()
	{
		return _param.BilParam;
	}

	/// <summary>
	/// Trims, then passes the text to `ToXml` with 45 as its length argument, the limit used for
	/// partner names.
	/// </summary>
	private string MakeXml(string s0)
	{
		return s0.Trim().ToXml(true, 45);
	}

	/// <summary>
	/// Returns the parent outline key by mirroring the key, cutting at the first '.', then
	/// mirroring back: "A.I.1.a" gives "A.I.1".
	/// </summary>
	private string GetUpperLevel(string k)
	{
		k = k.Mirror(); // Damit bei "A.I.1.a" als nächstes "A.I.1" stehengeblieben wird
		k = k.SubstringSafe('.');
		// If the remaining parent segment begins with "}", that character is dropped and "{" is
		// removed through `Replace` before mirroring back.
		if (k.StartsWith("}"))
		{
			k = k.SubstringSafe(1);
			k = k.Replace("{", "", false, true);
		}

		k = k.Mirror();
		return k;
	}

	/// <summary>
	/// Adds each entry's `V` into its parent key, level by level from the deepest dot count down to
	/// two dots, and ORs the `Hnc`/`Hnc2` flags upward. With "A.I.1.a" = 3 and "A.I.1.b" = 4, the
	/// first pass gives "A.I.1" 7, the next adds 7 to "A.I"; "A.I" itself is not passed on to "A".
	/// </summary>
	private Dictionary<string, BilanzBuilderXmlEntry> PropagateSumsToRoot(Dictionary<string, BilanzBuilderXmlEntry> mOrig)
	{
		var m = mOrig;
		// The extra 0 keeps `Max` from throwing on an empty map; if no key has two dots the loop
		// never runs and `mOrig` itself is returned.
		for (var lv = mOrig.Select(x => x.Key.Count(c => c == '.'))
		    .Concat(new[] { 0 })
		    .Max(); lv >= 2; lv--) // Bis zwei Ebenen propagieren, danach sind das nur Gruppen A, B und C.              
		{
			var lv1 = lv;
			// `mP[key].V +=` compiles only if `BilanzBuilderXmlEntry` is a reference type, so `m`,
			// `mP` and `mOrig` share entry objects and existing entries are changed in place; new
			// parent keys go only into the copies.
			var mP = m.ToDictionary(x => x.Key, x => x.Value);
			foreach (var p in m.Where(x => x.Key.Count(c => c == '.') == lv1).ToDictionary(x => x.Key, x => x.Value))
			{
				var key = p.Key;
				// An entry with a nonzero value or a "muss" marker gets `Hnc`; only a nonzero
				// value also sets `Hnc2`.
				if (p.Value.V != 0 || p.Value.At == "muss")
				{
					if (!p.Value.Hnc)
						p.Value.Hnc = mP[key].Hnc = true;
					if (p.Value.V != 0 && !p.Value.Hnc2)
						p.Value.Hnc2 = mP[key].Hnc2 = true;
				}

				key = GetUpperLevel(key);
				if (!mP.ContainsKey(key))
				{
					// A parent missing from the map is created with the `Nummer` of the first
					// child that reaches it.
					var value = new BilanzBuilderXmlEntry()
					{
						Nummer = p.Value.Nummer
					};
					mP.Add(key, value);
				}

				mP[key].V += p.Value.V;
				mP[key].Hnc |= p.Value.Hnc;
				mP[key].Hnc2 |= p.Value.Hnc2;
			}

			// The updated copy becomes the map for the next, shallower pass, so parents created
			// here are themselves propagated next time.
			m = mP.ToDictionary(x => x.Key, x => x.Value);
		}

		return m;
	}

	/// <summary>
	/// Maps trimmed `Nr` to an entry built from rows whose `Nummer` is a positive multiple of 10;
	/// `Nummer` is stored divided by 10, and Gliederung "m" sets `At` to "muss".
	/// </summary>
	private Dictionary<string, BilanzBuilderXmlEntry> CreateMapAll(IEnumerable<(long Nummer, string Gliederung, string Name, string Nr)> xmlPosten)
	{
		var mapAll = new Dictionary<string, BilanzBuilderXmlEntry>();
		foreach (var (nummer, gliederung1, gliederung2, nr) in xmlPosten)
		{
			var num = nummer;
			// 1230 becomes 123; 1235, 0 and negative multiples such as -10 are skipped.
			if (num % 10 != 0)
				continue;
			num = num / 10;
			if (num <= 0)
				continue;

			var gliederung = gliederung1.Trim();
			var bezeichnung = gliederung2.Trim();
			var glNr = nr.Trim();
			var anteilseigner = gliederung == "m" ? "muss" : "";

			if (string.IsNullOrEmpty(glNr)) continue;

			// A later row with the same `Nr` replaces the earlier entry.
			mapAll[glNr] = new BilanzBuilderXmlEntry()
			{
				V = 0, Nummer = num, Gl = bezeichnung, At = anteilseigner
			};
		}

		return mapAll;
	}

	/// <summary>
	/// Builds the P&amp;L map keyed by the untrimmed `Nr` of rows with positive `Nummer`; entries
	/// get the first row's name and no `Nummer`.
	/// </summary>
	private Result<Dictionary<string, BilanzBuilderXmlEntry>> CreateMapAllGuv(IEnumerable<(long Nummer, string Gliederung, string Name, string Nr)> xmlPosten)
	{
		var mapAll = new Dictionary<string, BilanzBuilderXmlEntry>();
		foreach (var (_, gliederung, bezeichnung, nr) in xmlPosten.Where(x => x.Nummer > 0 && !string.IsNullOrEmpty(x.Nr)))
		{
			var anteilseigner = gliederung == "m" ? "muss" : "";

			// The entry is created only for the first row with this Nr, so a later row is checked
			// against the flag already stored.
			if (!mapAll.ContainsKey(nr))
				mapAll[nr] = new BilanzBuilderXmlEntry() { V = 0, Gl = bezeichnung };
			// Rows whose Gliederung is not "m" leave the stored marker unchanged.
			if (!string.IsNullOrEmpty(anteilseigner))
			{
				if (string.IsNullOrEmpty(mapAll[nr].At))
					mapAll[nr].At = anteilseigner;
				else if (mapAll[nr].At != anteilseigner)
					return Fail<string>("Interner Fehler - mehrfacher, widersprüchlicher Eintrag für \"" + nr + "\" in programminterner Tabelle vorhanden.");
			}
		}


		return Ok(mapAll);
	}
}
