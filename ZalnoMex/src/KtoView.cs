/*
 * Builds the rows of an account view from a list of bookings in one of three layouts: running
 * balances per day, subtotals per Abr, or open items grouped by Beleg. GetKtoViewRows picks the
 * builder by mode and runs it on the thread pool. Each builder returns the rows, the indices of
 * its inserted summary rows as dimRows, and the overall balance. The day and Abr builders group
 * consecutive bookings in input order, so unsorted input would split one date or Abr into several
 * groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZalnoMex.BaseObjects;
using ZalnoMex.Objects;
using NodaTime;
using Utilities.Enums;
using Utilities.Extension;

namespace ZalnoMex;

public static class KtoView
{
    /// <summary>
    /// Returns empty lists and zero for an empty booking list or an unrecognized mode. The empty
    /// check is also what lets the builders read element 0 without failing.
    /// </summary>
    public static async Task<(List<KtoViewRowCacheObject> ktoViewRowsCache,
            List<int> dimRows,
            decimal saldo)> GetKtoViewRows(
                    IReadOnlyList<Bu> buchungen,
                    KtoViewMode mode,
                    Kto kto)
        {
            if (!buchungen.Any())
            {
                return (new List<KtoViewRowCacheObject>(), new List<int>(), 0);
            }
            switch (mode)
            {
                case KtoViewMode.Abstimm:
                    return await Task.Run(() => GetAbstimmRows(buchungen, kto));

                case KtoViewMode.Normal:
                    return await Task.Run(() => GetNormalRows(buchungen, kto));

                case KtoViewMode.Opos:
                    return await Task.Run(()=> GetKtoViewOposRows(buchungen, kto));
            }
            return (new List<KtoViewRowCacheObject>(), new List<int>(), 0);
        }

	private static (List<KtoViewRowCacheObject> ktoViewRowsCache,
		List<int> dimRows,
		decimal saldo) GetAbstimmRows(
			IReadOnlyList<Bu> temp,
			Kto kto)
	{
		decimal saldo = 0, saldo1 = 0;
		var tempCol = new List<KtoViewRowCacheObject>();
		var dimRows = new List<int>();
		int e = 0;
		LocalDate lastDate = temp[0].Date;
		foreach (var t in temp)
		{
			//wydruck Kontostand ende Tag vor dem neuen Buchdatum
			// != und Ausschluss letzte Zeile
			if (t.ToKtoObj(kto) is not {} bObj)
			{
				continue;
			}
			// Takes the group key from the first kept booking, so a booking that ToKtoObj turns
			// into null cannot open a group.
			if (tempCol.Count == 0)
			{
				lastDate = t.Date;
			}
			// saldo1 is never reset, so each Kontostand row shows the cumulative balance at the
			// end of that day. Example: 10 and 5 on day 1, then -3 on day 2, gives rows 10, 5,
			// Kontostand 15, -3, Kontostand 12, with dimRows [2, 4].
			if (t.Date != lastDate && e < tempCol.Count)
			{
				AddAbstimmRow(tempCol, dimRows, lastDate, saldo1);
				lastDate = t.Date;
				e = tempCol.Count;
			}
			// A row becomes read-only when the booking's absolute foreign amount differs from its
			// absolute amount on this account.
			bObj.Row.Ronly = (t.Betrag.Abs().InForeign != bObj.Betrag.Abs());
			tempCol.Add(bObj.Row);
			saldo1 += bObj.Betrag;
			saldo += bObj.Betrag;
		}
		// Closes the last group; if no booking was kept, no summary row is added.
		if (tempCol.Count > 0 && e < tempCol.Count)
		{
			AddAbstimmRow(tempCol, dimRows, lastDate, saldo1);
		}
		return (tempCol, dimRows, saldo);
	}

	private static void AddAbstimmRow(
		ICollection<KtoViewRowCacheObject> tempCol,
		ICollection<int> dimRows,
		LocalDate dat,
		decimal saldo)
	{
		tempCol.Add(new KtoViewRowCacheObject("Kontostand " + dat.ToLongDateString(), saldo) { Ronly = true });
		dimRows.Add(tempCol.Count - 1);
	}

	private static (List<KtoViewRowCacheObject> ktoViewRowsCache,
		List<int> dimRows,
		decimal saldo) GetNormalRows(
			IReadOnlyList<Bu> temp,
			Kto kto)
	{
		decimal saldo = 0, saldo1 = 0;
		var tempCol = new List<KtoViewRowCacheObject>();
		var dimRows = new List<int>();
		int e = 0, abr1 = temp[0].Abr;
		foreach (var t in temp)
		{
			if (t.ToKtoObj(kto) is not {} bObj)
			{
				continue;
			}
			if (tempCol.Count == 0)
			{
				abr1 = t.Abr;
			}
			//wydruck Summe Abr vor der neuen Abr
			if (t.Abr != abr1  && e < tempCol.Count)
			{
				AddNormalRow(tempCol, dimRows, abr1, saldo1);
				// Unlike the day view, the group sum restarts here, so each Summe row holds only
				// its own Abr total. Example: Abr 1 with 10 and 5, then Abr 2 with -3, gives 15
				// and -3, while saldo ends at 12.
				saldo1 = 0;
				abr1 = t.Abr;
				e = tempCol.Count;
			}
			bObj.Row.Ronly = (t.Betrag.Abs().InForeign != bObj.Betrag.Abs());
			tempCol.Add(bObj.Row);
			saldo1 += bObj.Betrag;
			saldo += bObj.Betrag;
		}
		if (tempCol.Count > 0 && e < tempCol.Count)
		{
			AddNormalRow(tempCol, dimRows, abr1, saldo1);
		}
		return (tempCol, dimRows, saldo);
	}


	private static void AddNormalRow(
		ICollection<KtoViewRowCacheObject> tempCol,
		ICollection<int> dimRows,
		int abr,
		decimal saldo)
	{
		var ktvr = new KtoViewRowCacheObject($"Summe Abr. {abr}", saldo) {Ronly = true};
		tempCol.Add(ktvr);
		dimRows.Add(tempCol.Count - 1);
	}

    private static (List<KtoViewRowCacheObject> ktoViewRowsCache,
            List<int> dimRows, decimal saldo)
        GetKtoViewOposRows(
            IReadOnlyCollection<Bu> temp,
            Kto ktoLocal)
    {
        if (!temp.Any())
        {
            return (new List<KtoViewRowCacheObject>(), new List<int>(), 0);
        }
        decimal saldo = 0;
        var oposZuordnung = GetOposZuordnung(temp, ktoLocal);
        if (oposZuordnung.Count == 0)
        {
            return (new List<KtoViewRowCacheObject>(), new List<int>(), 0);
        }
        List<KtoViewRowCacheObject> tempOposKtoListCache = new();
        var dimRows = new List<int>();
        int maxLength = oposZuordnung.Keys.Max(x => x.Length);
        // Example: keys 9 and 10 with maxLength 2 compare as 09 and 10, so 9 comes first, whereas
        // plain text order would put 10 first.
        foreach (var oposBeleg in oposZuordnung.OrderBy(x => x.Key.ContainsOnlyNumbers()
                ? x.Key.PadLeft(maxLength, '0') // pad numeric keys to the longest key length
                : x.Key).ToList())
        {
            decimal saldo1 = 0;
            foreach (var t in oposBeleg.Value)
            {
                var (s, uk) = t;
                // Soll and Haben are added into one signed amount, the same sum GetOposZuordnung
                // uses to find balanced Belege.
                var betrag = uk.Soll + uk.Haben;
                AddOposRow(tempOposKtoListCache, ktoLocal, s, betrag, oposBeleg.Key);
                saldo1 += betrag;
            }
            saldo += saldo1;
            tempOposKtoListCache.Add(new KtoViewRowCacheObject("Belegsumme " + (!string.IsNullOrEmpty(oposBeleg.Key) ?oposBeleg.Key : "0"), saldo1) { Ronly = true });
            dimRows.Add(tempOposKtoListCache.Count - 1);
        }
        return (tempOposKtoListCache, dimRows,
            saldo);
    }

    private static void AddOposRow(List<KtoViewRowCacheObject> tempOposKtoListCache,
            Kto ktoLocal, Bu buchung, decimal betrag, string beleg)
    {
        // Shows Nummer as the journal does, and pads Abr to two digits, e.g. Nummer 4, Abr 3
        // gives "4/03".
        string nummer = buchung.Abr < 10
            ? $"{buchung.Nummer}/0{buchung.Abr}"
            : $"{buchung.Nummer}/{buchung.Abr}";

        // kto der anderen seite des eigenen kontos, das konto der anderen seite
        long gegenKonto = buchung.GgKonto.WithoutExplicitStk;
        // The counter account switches to the booking's own Konto when GgKonto is this account
        // itself, or when a customer or expense account has a positive amount.
        if (buchung.GgKonto.WithoutExplicitStk == ktoLocal.Nummer ||
            ((ktoLocal.HasFlag(KtoType.Customer) ||
              ktoLocal.HasFlag(KtoType.Expense)) && betrag > 0))
        {
            gegenKonto = buchung.Konto;
        }
        // Stk stays blank when EffectiveStk is zero or less. The row is read-only once the booking
        // has more than two Update entries.
        var ktvr = new KtoViewRowCacheObject(buchung.Comment, betrag)
            { Datum = buchung.Date, Nr = nummer, GgKto = $"{gegenKonto}", Stk = buchung.EffectiveStk > 0 ? $"{buchung.EffectiveStk}" : "",  Id = buchung.Id, Beleg = beleg, Ronly = buchung.Update.Count > 2 };
        tempOposKtoListCache.Add(ktvr);
    }

    private static Dictionary<string, List<(Bu buchung, UpdateKonto uk)>> GetOposZuordnung(
            IReadOnlyCollection<Bu> temp, Kto ktoLocal)
    {
        var oposZuordnung = new Dictionary<string, List<(Bu buchung, UpdateKonto uk)>>();
        foreach (var b in temp)
        {
            // A booking adds one pair per matching Update entry, so two entries for this account
            // list it twice under its Beleg.
            foreach (var uk in b.Update.Where(uk => uk.Nr == ktoLocal.Nummer))
            {
                if (oposZuordnung.ContainsKey(b.Beleg))
                {
                    oposZuordnung[b.Beleg].Add((b, uk));
                }
                else
                {
                    oposZuordnung.Add(b.Beleg, new List<(Bu, UpdateKonto)> { (b, uk) });
                }
            }
        }
        //--------------- Positionen die im Soll und Haben gemeinsam stehen entfernen
        if (oposZuordnung.Count > 1)
        {
            // Drops Belege whose amounts sum to zero. When only one Beleg exists, it is kept even
            // if balanced. Example: a Beleg with +100 and -100 disappears as long as another Beleg
            // remains.
            var remove = oposZuordnung
                .Where(w => w.Value.Sum(x => x.uk.Soll + x.uk.Haben) == 0)
                .Select(x => x.Key).ToList();
            foreach (var k in remove)
            {
                oposZuordnung.Remove(k);
            }
        }
        return oposZuordnung;
    }
}
