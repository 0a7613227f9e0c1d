/*
 * Holds condensed bookkeeping figures as protobuf-serializable lists: BWA items with plain and
 * cumulative monthly values, GuV, EÜR and balance items keyed by number, and account records that
 * each link an account number to an item and a balance. Each setter searches its list linearly by
 * number and appends a new entry when none matches, while each getter returns zero or null when
 * nothing matches. The Bil5 flag, set only through ResetBil, decides the valid balance item range
 * for SetBil and SetKto, so ResetBil should run before those calls. Every SetKto re-sorts the
 * account list, which fixes the order the index-based account getters follow.
 */
using Humanizer;
using ZalnoMex.Objects;
using MoreLinq;
using ProtoBuf;
using Utilities.Extension;

// ReSharper disable EmptyNamespace
namespace ZalnoMex;

/// <summary>
/// Verdichtete VGZ-Datei.
/// </summary>
[ProtoContract]
public class Vgz
{
    /// <summary>
    /// The ProtoMember numbers are the serialized field tags; changing or reusing one breaks
    /// reading data written earlier.
    /// </summary>
    [ProtoMember(4)] private readonly List<VgzPosten> _guvList;
    [ProtoMember(5)] private readonly List<VgzPosten> _euerList;
    [ProtoMember(6)] private readonly List<VgzBwaPosten> _bwa;
    [ProtoMember(7)] private readonly List<VgzKto> _kto;
    [ProtoMember(9)] private readonly List<VgzPosten> _bilanzList;
    /// <summary>
    /// Chosen through ResetBil; when true, balance item numbers are five digits, 10000..29999,
    /// instead of 1000..2999.
    /// </summary>
    [ProtoMember(1)] private bool _useBil5;

    public Vgz()
    {
        _kto = new List<VgzKto>();
        _bilanzList = new List<VgzPosten>();
        // Starts true; nothing in this class sets it back.
        IsNew = true;
        _useBil5 = false;
        _guvList = new List<VgzPosten>();
        _euerList = new List<VgzPosten>();
        _bwa = new List<VgzBwaPosten>();
    }

    /// <summary>
    /// Hilfseigenschaft beim Verdichten, ändert sich.
    /// </summary>
    [ProtoMember(2)]
    public bool IsNew { get; set; }

    /// <summary>
    /// Reads one month of a BWA item; monat is 1-based, so March (3) reads array slot 2. An unknown
    /// item number yields 0 rather than an error.
    /// </summary>
    public long GetBwa(int monat, long postenNr, bool kumuliert)
    {
        if (monat is < 1 or > 12)
        {
            throw new Exception($"Ungültige Monatsnummer {monat} angegeben.");
        }

        var bwa = _bwa.FirstOrDefault(x => x.Postennr == postenNr);
        if (bwa == null)
        {
            return 0L;
        }

        // kumuliert picks between MvzKumuliert and Mvz, while SetBwa writes to MvzKumuliertDec and
        // MvzDec.
        return kumuliert == false ? bwa.Mvz[monat - 1] : bwa.MvzKumuliert[monat - 1];
    }

    public void SetBwa(int monat, int postenNr, decimal wert, bool kumuliert)
    {
        if (monat is < 1 or > 12)
        {
            throw new Exception($"Ungültige Monatsnummer {monat} angegeben.");
        }

        // When the loop ends without a match, i equals the old Count, which is exactly the index
        // of the entry appended below, so the write after it hits the new item.
        var i = 0;
        for (; i < _bwa.Count; i++)
        {
            if (_bwa[i].Postennr == postenNr)
            {
                break;
            }
        }

        if (i >= _bwa.Count)
        {
            _bwa.Add(new VgzBwaPosten { Postennr = postenNr });
        }

        if (kumuliert == true)
        {
            _bwa[i].MvzKumuliertDec[monat - 1] = wert;
        }
        else
        {
            _bwa[i].MvzDec[monat - 1] = wert;
        }
    }

    /// <summary>
    /// Item numbers divisible by 100, such as 4100, always read as 0 because SetGuv never stores
    /// them; other values pass through Negate(true) on the way out, as they do on the way in.
    /// </summary>
    public decimal GetGuv(long posten)
    {
        if (posten % 100L == 0L)
        {
            return 0;
        }

        var guvp = _guvList.FirstOrDefault(x => x.Nr == posten);
        var wert = guvp?.BetragDec ?? 0;

        return wert.Negate(true);
    }

    public void SetGuv(int posten, decimal wert)
    {
        if (posten % 100 == 0)
        {
            return;
        }

        // Same search-then-append pattern as SetBwa, so i points at the new entry after an append.
        var i = 0;
        for (; i < _guvList.Count; i++)
        {
            if (_guvList[i].Nr == posten)
            {
                break;
            }
        }

        if (i >= _guvList.Count)
        {
            _guvList.Add(new VgzPosten { Nr = posten });
        }

        _guvList[i].BetragDec = wert.Negate(true);
    }

    /// <summary>
    /// Unlike SetBil there is no range check here; an unknown number returns 0.
    /// </summary>
    public decimal GetBil(long posten)
    {
        return _bilanzList.FirstOrDefault(x => x.Nr == posten)?.BetragDec ?? 0;
    }

    public bool IsBil5()
    {
        return _useBil5;
    }

    public void SetBil(int posten, decimal wert)
    {
        // Example: with Bil5 off the bounds are 1000 and 3000, so 2999 passes and 3000 throws;
        // with Bil5 on they become 10000 and 30000.
        if (posten < 1000 * (IsBil5() ? 10 : 1) || posten >= 3000 * (IsBil5() ? 10 : 1))
        {
            throw new Exception("Falsche Postennummer (nicht aus " +
                                (IsBil5() ? "10000..29999" : "1000..2999") + ")");
        }

        var i = 0;
        for (; i < _bilanzList.Count; i++)
        {
            if (_bilanzList[i].Nr == posten)
            {
                break;
            }
        }

        if (i >= _bilanzList.Count)
        {
            _bilanzList.Add(new VgzPosten { Nr = posten });
        }

        _bilanzList[i].BetragDec = wert;
    }

    /// <summary>
    /// Removes every account tied to a GuV item together with all GuV items; balance and EÜR data
    /// stay.
    /// </summary>
    public void ClearGuv()
    {
        _kto.RemoveAll(x => x.Guv != 0);
        _guvList.Clear();
    }

    /// <summary>
    /// Switches the Bil5 mode and discards all balance-linked accounts and balance items, so
    /// numbers from the old range cannot remain.
    /// </summary>
    public void ResetBil(bool useBil5Loc)
    {
        _useBil5 = useBil5Loc;
        for (var i = 0; i < _kto.Count; i++)
        {
            if (_kto[i].Bil != 0)
            {
                _kto.RemoveAt(i);
                // Steps back because RemoveAt shifts the next account into slot i; without it that
                // account would be skipped.
                i--;
            }
        }

        _bilanzList.Clear();
    }

    public void SetKto(int ktoNr, int bil, int guv, int euer, decimal saldo)
    {
        // An account must link to exactly one of bil or guv: both zero or both nonzero throws.
        // Further limits: none negative, guv below 5000, euer below 10000, and a nonzero bil
        // within 1111..2999 (11111..29999 with Bil5). Example without Bil5: bil 1200 with guv 0
        // passes; bil 1050 throws.
        if (guv < 0 || bil < 0 || euer < 0 || (guv != 0) == (bil != 0) ||
            (bil >= 3000 * (IsBil5() ? 10 : 1) || guv >= 5000 ||
             (bil != 0 && bil < (IsBil5() ? 11111 : 1111)) || euer >= 10000))
        {
            throw new Exception("Fehlerhafte Postennummer.");
        }

        var i = 0;
        for (; i < _kto.Count; i++)
        {
            if (_kto[i].Kto == ktoNr)
            {
                break;
            }
        }

        // A zero balance deletes an existing account and never creates one, so the list only holds
        // accounts with a nonzero balance.
        if (saldo == 0)
        {
            if (i < _kto.Count)
            {
                _kto.RemoveAt(i);
            }

            return;
        }

        VgzKto k;
        if (i >= _kto.Count)
        {
            k = new VgzKto();
            _kto.Add(k);
        }
        else
        {
            k = _kto[i];
        }

        {
            // All links are overwritten, so an existing account can move to a different item.
            k.Kto = ktoNr;
            k.Guv = guv;
            k.Bil = bil;
            k.Euer = euer;
            k.SaldoDec = saldo;
        }

        // Re-sorting after every change keeps GetBilKto and GetGuvKto returning accounts in
        // CompareVgzKto order.
        _kto.Sort(CompareVgzKto);
    }

    public int GetNBilKtn(long bil)
    {
        return _kto.Count(x => x.Bil == bil);
    }

    public int GetNGuvKtn(long guv)
    {
        return _kto.Count(x => x.Guv == guv);
    }

    /// <summary>
    /// Returns the idx-th (0-based) account linked to balance item bil, or null once idx reaches
    /// GetNBilKtn(bil); callers can loop idx from 0 up to that count. Passing bil 0 matches the
    /// GuV-linked accounts, whose Bil is 0.
    /// </summary>
    public VgzKto? GetBilKto(long bil, int idx)
    {
        {
            var n = _kto.Count;
            var nk = 0;
            for (var i = 0; i < n; i++)
            {
                if (_kto[i].Bil == bil)
                {
                    if (nk == idx)
                    {
                        return _kto[i];
                    }

                    nk++;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Counterpart of GetBilKto for GuV items; guv 0 matches the balance-linked accounts.
    /// </summary>
    public VgzKto? GetGuvKto(long guv, int idx)
    {
        {
            var n = _kto.Count;
            var nk = 0;
            for (var i = 0; i < n; i++)
            {
                if (_kto[i].Guv == guv)
                {
                    if (nk == idx)
                    {
                        return _kto[i];
                    }

                    nk++;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Sorts balance-linked accounts before all others, e.g. Bil 1200 against Bil 0 returns -1.
    /// Within each group it orders by Bil or by Guv, then by account number.
    /// </summary>
    private static int CompareVgzKto(VgzKto k1, VgzKto k2)
    {
        if (k1.Bil != 0 != (k2.Bil != 0))
        {
            return k1.Bil == 0 ? 1 : -1;
        }

        if (k1.Bil != 0)
        { // bil
            if (k1.Bil < k2.Bil)
            {
                return -1;
            }

            if (k1.Bil > k2.Bil)
            {
                return 1;
            }
        }
        else
        { // guv
            if (k1.Guv < k2.Guv)
            {
                return -1;
            }

            if (k1.Guv > k2.Guv)
            {
                return 1;
            }
        }

        if (k1.Kto < k2.Kto)
        {
            return -1;
        }

        return k1.Kto > k2.Kto ? 1 : 0;
    }

    /// <summary>
    /// Reads the long Betrag, not BetragDec as the balance and GuV getters do; unknown numbers give
    /// 0.
    /// </summary>
    private long GetEuer(int posten)
    {
        return _euerList.FirstOrDefault(x => x.Nr == posten)?.Betrag ?? 0L;
    }

    /// <summary>
    /// Same index lookup as GetBilKto, matched on Euer.
    /// </summary>
    private VgzKto? GetEuerKto(int euer, int idx)
    {
        {
            var n = _kto.Count;
            var nk = 0;
            for (var i = 0; i < n; i++)
            {
                if (_kto[i].Euer == euer)
                {
                    if (nk == idx)
                    {
                        return _kto[i];
                    }

                    nk++;
                }
            }
        }
        return null;
    }

    private int GetNEuerKtn(int euer)
    {
        return _kto.Count(x => x.Euer == euer);
    }

    /// <summary>
    /// Numbers divisible by 10, such as 1230, are ignored and never stored.
    /// </summary>
    private void SetEuer(int posten, long wert)
    {
        if (posten % 10 == 0)
        {
            return;
        }

        var i = 0;
        for (; i < _euerList.Count; i++)
        {
            if (_euerList[i].Nr == posten)
            {
                break;
            }
        }

        if (i >= _euerList.Count)
        {
            _euerList.Add(new VgzPosten { Nr = posten });
        }

        _euerList[i].Betrag = wert;
    }
}
