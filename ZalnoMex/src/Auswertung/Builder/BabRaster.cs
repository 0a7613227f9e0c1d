/*
 * Builds a grid of account balances by cost centre. Rows are the reported accounts and columns are
 * the cost centres, and each cell holds a period value A and a cumulative value J. The constructor
 * collects the row accounts first. It then fills cells either per cost centre or, when Fst has no
 * cost centres, into a single column 0. With cost centres it also adds one allocation row per
 * Hilfs-Kst (a cost centre with Kstv entries) and a totals row. Callers read cells through
 * At(ktoY, kstX) after construction, with the GetN* counts as bounds.
 */
using ZalnoMex.BaseObjects;
using ZalnoMex.Objects;
using Utilities.Enums;
using Utilities.Extension;
#pragma warning disable CS0659

namespace ZalnoMex.Auswertung.Builder;

public class BabRaster
{
    private readonly bool _hikstVerteilen;
    private readonly SaldoLookup _salden;
    private readonly AbrSaldoLookup _abrSalden;
    private readonly Fst _fst;
    private readonly IReadOnlyList<Kto> _konten;
    /// <summary>
    /// Indexed [row][column]. There is one row per account, then one per Hilfs-Kst, then one totals
    /// row, and there are as many columns as _kst has entries.
    /// </summary>
    private readonly List<List<BabRasterFeld>> _raster;
    private readonly List<long> _kto;
    /// <summary>
    /// Holds the column cost-centre numbers. Calc reassigns it, and SortKst moves Hilfs-Kst to the
    /// end.
    /// </summary>
    private List<int> _kst;
    /// <summary>
    /// The Hilfs-Kst occupy the last _nHilfsKst columns and the rows directly after the account
    /// rows.
    /// </summary>
    private int _nHilfsKst = 0;

    public BabRaster(Fst fst, IReadOnlyList<Kto> konten, IReadOnlyList<Bu> buchungen, bool hikstVerteilen)
    {
        _kst = new();
        _kto = new();
        _raster = new();
        _salden = new SaldoLookup(konten, buchungen);
        _abrSalden = new AbrSaldoLookup(fst, konten, buchungen);
        _fst = fst;
        _konten = konten;
        _hikstVerteilen = hikstVerteilen;

        // CalcKonten must run before Calc, because InitRaster sizes the rows from _kto and GetKtoY
        // looks rows up in it.
        CalcKonten();
        Calc();
        if (_fst.IsKst)
        {
            AddUmlagen();
        }
    }

    public BabRasterFeld At(int ktoY, int kstX)
    {
        return _raster[ktoY][kstX];
    }

    public int GetNKst()
    {
        return _kst.Count;
    }

    public int GetNKto()
    {
        return _kto.Count;
    }

    public int GetNHilfsKst()
    {
        return _nHilfsKst;
    }

    public long GetKto(int ktoY)
    {
        return _kto[ktoY];
    }

    public long GetKst(int kstX)
    {
        return _kst[kstX];
    }

    private void Calc()
    {
        if (_fst.IsKst)
        {
            _kst = _fst.Kst.Select(x => x.Nummer).ToList();
            SortKst();
            InitRaster();

            for (var i = 0; i < _kst.Count; i++)
            {
                CalcKst(i);
            }
        }
        else
        {
            // Without cost centres, a single column numbered 0 holds every account.
            _kst.Add(0);
            InitRaster();
            var abrBis = _fst.GetAktAbrBis();
            // A covers the period derived from the month and year of the current settlement end,
            // and J is the balance up to that period's end.
            var (start, end) = _fst.GetAbrFromMonth(abrBis.Month, abrBis.Year);
            for (var i = 0; i < GetNKto(); i++)
            {
                var kto = _konten.FirstOrDefault(x => x.Nummer == GetKto(i));
                if (kto != null)
                {
                    this.At(GetKtoY(kto.Nummer), 0).A = _abrSalden.GetAbrSaldo(kto, start, end);
                    this.At(GetKtoY(kto.Nummer), 0).J = _abrSalden.GetSaldo(kto, end);
                }
            }
        }
    }

    private void CalcKst(int kstX)
    {
        // The accounts assigned to this cost centre.
        var kontenloc = _konten.Where(x => x.Kst == _kst[kstX]).ToList();

        var abrNr = _fst.AktAbrNr;
        foreach (var ktoLoc in kontenloc.Where(ktoLoc => ktoLoc.HasFlag(KtoType.Auf)))
        {
            // Only Auf accounts are filled here, so rows added for Ertragsteuer stay zero in the
            // cost-centre grid. A is the settlement balance for the current AktAbrNr alone, and J
            // is the overall balance.
            At(GetKtoY(ktoLoc.Nummer), kstX).A = _abrSalden.GetAbrSaldo(ktoLoc, abrNr, abrNr);
            At(GetKtoY(ktoLoc.Nummer), kstX).J = _salden.GetSaldo(ktoLoc);
        }
    }



    private void InitRaster()
    {
        _raster.Clear();
        // The +1 reserves the last row for the column totals that AddUmlagen writes.
        for (var y = 0; y < _kto.Count + _nHilfsKst + 1; y++)
        {
            var zeile = new List<BabRasterFeld>();
            for (var x = 0; x < _kst.Count; x++)
            {
                zeile.Add(new BabRasterFeld());
            }

            _raster.Add(zeile);
        }
    }

    private void SortKst()
    {
        _nHilfsKst = 0;
        var li = _fst.Kst;
        for (var i = 0; i < li.Count; i++)
        {
            if (li[i].Kstv.Count > 0)
            {
                _nHilfsKst++;
                // The 1000000 offset pushes Hilfs-Kst behind all others when sorting. For example,
                // 10 (with Kstv) and 20 become 1000010 and 20, sort to 20, 1000010, and are
                // restored to 20, 10. This needs _kst still in _fst.Kst order and all numbers
                // below 1000000.
                _kst[i] += 1000000;
            }
        }

        _kst.Sort();

        for (var i = 0; i < _kst.Count; i++)
        {
            if (_kst[i] >= 1000000)
            {
                _kst[i] -= 1000000;
            }
        }
    }

    private void CalcKonten()
    {
        var estg43 = _fst.Estg43;
        foreach (var kto in _konten)
        {
            // A row is kept for every Auf account, and for Ertragsteuer accounts only when Estg43
            // is set.
            if (kto.HasFlag(KtoType.Auf) || (estg43 && (kto.HasFlag(KtoType.Ertragsteuer))))
            {
                _kto.Add(kto.Nummer);
            }
        }
    }

    private void AddUmlagen()
    {
        // Index of the first Hilfs-Kst column.
        var hkst0 = _kst.Count - this._nHilfsKst;
        int ktoY;
        int nKtoCount = _kto.Count;

        for (var i = 0; i < _nHilfsKst; i++)
        {
            for (ktoY = 0; ktoY < nKtoCount; ktoY++)
            {
                // Each Hilfs-Kst's allocation row gets, in its own column, the negated sum of its
                // account rows, which unloads it.
                At(nKtoCount + i, hkst0 + i).A -= At(ktoY, i + hkst0).A;
                At(nKtoCount + i, hkst0 + i).J -= At(ktoY, i + hkst0).J;
            }
        }

        //Hilfs kst verrechnen
        for (var i = 0; i < _nHilfsKst; i++)
        {
            var kst = _fst.Kst.FirstOrDefault(x => x.Nummer == _kst[i + hkst0]);
            if (kst != null)
            {
                // Here ktoY walks the main cost-centre columns, not rows.
                for (ktoY = 0; ktoY < hkst0; ktoY++)
                {
                    for (var j = 0; j < kst.Kstv.Count; j++)
                    {
                        if (kst.Kstv[j].Kst == _kst[ktoY])
                        {
                            // Each main column named in a Kstv entry receives the unloaded amount
                            // passed through Negate(true) and scaled by that entry's Prozent. A
                            // repeated target overwrites rather than adds.
                            At(nKtoCount + i, ktoY).A = At(nKtoCount + i, i + hkst0).A.Negate(true);
                            At(nKtoCount + i, ktoY).J = At(nKtoCount + i, i + hkst0).J.Negate(true);
                            At(nKtoCount + i, ktoY).A = At(nKtoCount + i, ktoY).A.CalcPercent(kst.Kstv[j].Prozent);
                            At(nKtoCount + i, ktoY).J = At(nKtoCount + i, ktoY).J.CalcPercent(kst.Kstv[j].Prozent);
                        }
                    }
                }
            }
        }

        for (var i = 0; i < GetNKst(); i++)
        {
            var sum = 0M;
            var jsum = 0M;
            // Sums the account rows and all allocation rows.
            for (ktoY = 0; ktoY < GetNKto() + GetNHilfsKst(); ktoY++)
            {
                sum += this.At(ktoY, i).A;
                jsum += this.At(ktoY, i).J;
            }

            // After the loop, ktoY equals the last row index, which is the totals row.
            At(ktoY, i).A = sum;

            At(ktoY, i).J = jsum;
        }
    }

    private int GetKtoY(long ktoNr)
    {
        for (var i = 0; i < _kto.Count; i++)
        {
            if (_kto[i] == ktoNr)
            {
                return i;
            }
        }

        // Only numbers collected by CalcKonten are rows, and any other number throws.
        throw new Exception($"Konto {ktoNr} nicht gefunden.");
    }

    private int GetKstX(int kstNr)
    {
        for (var i = 0; i < _kst.Count; i++)
        {
            if (_kst[i] == kstNr)
            {
                return i;
            }
        }

        throw new Exception($"KSt. {kstNr} nicht gefunden.");
    }
}
