// GetStu: the tax-balance items (Steuerbilanz) read through a repository layer (KontoRepo, AbrRepo,
// AnlRepo, BaseGuvRepo, NumHelper) and another Result API (IsBad/Unwrap/Succ/Convert2/AddError), which
// exist nowhere in this program. Kept as it came, out of the build (ZalnoMex.csproj); BilanzBuilder.cs
// calls the in-repo twin GetUeberleitungsrechnung (BilanzBuilderSteuerUeberleitung.cs) instead.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using ZalnoMex;
using ZalnoMex.Auswertung.Static;
using ZalnoMex.BaseObjects;
using ZalnoMex.BaseObjects.Options;
using ZalnoMex.Objects;
using ZalnoMex.Repo;
using MoreLinq;
using Utilities.Auswertung;
using Utilities.Extension;
using Utilities.Fs;
using Utilities.Results;
using Utilities.Sf;

namespace ZalnoMex.Auswertung.Builder;

public partial class BilanzBuilder {
	/// <summary>
	/// Collects amounts per tax-balance item path in dic, then renders dic in three passes plus a
	/// protocol. Any failed repository call or missing entry ends the method with that failure.
	/// </summary>
	private async Task<Result<(string, string)>> GetStu(Fst fst, bool mitFpl) {
		var q = from konto in _konten
			where konto.Nummer >= VonBilanz && konto.Nummer <= BisBilanz && konto.Anlagen.Count > 0
			select konto;
		var dic = new Dictionary<string, BilanzBuilderXmlEntry>();
		foreach (var konto in q) {
			// Item1 maps item paths to amounts; Item2 is only checked for membership, and paths
			// not in it are skipped.
			var dR = await KontoRepo.GetInstance(RepoParam).DicPosten(konto.Nummer);
			if (dR.IsBad()) return dR.Convert2<(string, string)>();
			var dic1 = dR.Unwrap().Item1;
			var bil = dR.Unwrap().Item2;
			foreach (var (p, _) in dic1) {
				if (!bil.Contains(p)) continue;
				// The entry is made before the dot check. A path without a dot, for example "bs",
				// is kept with value 0, while "bs.ass" sums the accounts' amounts. Later steps
				// need the entry to exist.
				if (!dic.ContainsKey(p)) {
					dic[p] = new BilanzBuilderXmlEntry();
				}

				var st = p.Split('.');
				if (st.Length <= 1) continue;
				dic[p].V += dic1[p];
			}
		}

		// Second pass: for each account from 1000 up, the records whose code is FST plus its Skr
		// value are read in Reihenfolge order.
		foreach (var b in _konten) {
			if (b.Nummer < 1000) continue;
			decimal s;
			var z = b.Skr;
			var fR = await AbrRepo.GetInstance(RepoParam).Find(x => x.Code == $"FST{z}").AsListAsync();
			if (fR.IsBad()) return fR.Convert2<(string, string)>();
			var ablList = fR.Succ().OrderBy(x => x.Reihenfolge).ToList();
			foreach (var abl in ablList) {
				var gjPath = (abl.GetFieldValue("TupelGj") as string)?.Split(",");
				var vjPath = (abl.GetFieldValue("TupelVj") as string)?.Split(",");
				// Both tuple lists must be present; only their first element is used as an item
				// path.
				if (gjPath == null) return new Result<(string, string)>().AddError("ABL-Gj nicht in Ordnung.");
				if (vjPath == null) return new Result<(string, string)>().AddError("ABL-Vj nicht in Ordnung.");
				var konto = NumHelper.HbstNumToInt(abl.GetFieldValue("Kto") as string);
				AnlRepo anlR;
				// A nonzero Saldo requires the asset to exist. It then adds BetragGj (null counts
				// as 0) to the first Gj path, which must already be in dic.
				if (abl.Saldo != 0) {
					anlR = AnlRepo.GetInstance(RepoParam);
					var aR = await anlR.Find(z, konto, "").AsEnumerableAsync();
					if (aR.IsBad()) return aR.Convert2<(string, string)>();
					var an = aR.Succ().FirstOrDefault();
					if (an == null) return new Result<(string, string)>().AddError($"Anlage nicht gefunden: {z};{konto}");
					s = (decimal)(abl.GetFieldValue("BetragGj") as double? ?? 0);
					if (!dic.ContainsKey(gjPath[0])) return new Result<(string, string)>().AddError($"BSt nicht gefunden: {gjPath[0]}, {konto}");
					dic[gjPath[0]].V += s;
				}

				// Only with mitFpl: EndeFplVj goes to the first Vj path, under the same checks.
				if (mitFpl && abl.EndeFplVj != 0) {
					anlR = AnlRepo.GetInstance(RepoParam);
					var aR = await anlR.Find(z, konto, "").AsEnumerableAsync();
					if (aR.IsBad()) return aR.Convert2<(string, string)>();
					var an = aR.Succ().FirstOrDefault();
					if (an == null) return new Result<(string, string)>().AddError($"Anlage nicht gefunden: {z};{konto}");
					s = (decimal)abl.EndeFplVj;
					if (!dic.ContainsKey(vjPath[0])) return new Result<(string, string)>().AddError($"BSt nicht gefunden (2): {vjPath[0]}, {konto}");
					dic[vjPath[0]].V += s;
				}
			}
		}

		if (fst is { BilBereinigungen.Count: > 0 }) {
			foreach (var (kto, fstPos) in fst.BilBereinigungen) {
				// Adjustments for paths that are not in dic are skipped.
				if (!dic.ContainsKey(kto)) continue;
				dic[kto].V += fstPos.Betrag;
				// Sonderkonto, das nichts mit der BSt-Position zu tun hat, die 'echten' Konten werden in der BSt_Position aus dem MF geladen
				if (kto == "bs.eqLiab.equity.revenueRes.special.amount") dic[kto].V = fstPos.Betrag;
			}
		}

		var baseGuV = await BaseGuvRepo.GetInstance(RepoParam).Get();
		// Only a failed read matters here; its failure is passed on.
		if (baseGuV.IsBad()) return baseGuV.Convert<(string, string)>();
		// Levels 1, 2 and 3 are rendered from the same dic and joined in that order to form the
		// first tuple item.
		var s1 = await ConvertStuMapToXml(dic, ContextRef, 1);
		var s2 = await ConvertStuMapToXml(dic, ContextRef, 2);
		var s3 = await ConvertStuMapToXml(dic, ContextRef, 3);
		var protocol = GetProtocolGuV(dic);
		return new Result<(string, string)>().Succ((s1 + s2 + s3, protocol));
	}
}
