/*
 * Sums balance position values over a number range. On first use, Recalc reads every row of a
 * BilBuilder, totals the amounts per position number and drops zero totals. It then pushes each
 * value down to a leaf number. CalcSum filters those leaves by range, building its bounds from the
 * first position number read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalnoMex.BaseObjects;
using ZalnoMex.Objects;

namespace ZalnoMex.Auswertung.Builder
{
    public class BilPosWerte
    {
        private readonly Fst _fst;
        private readonly List<Kto> _konten;
        private readonly List<Bu> _buchungen;
        private readonly List<BilPosWert> _bilPosWerte;
        /// <summary>
        /// Stays true until Recalc finishes, and only the constructor sets it, so the rows are read
        /// once. The exception is a recalculation that leaves the list empty, which repeats on
        /// every call.
        /// </summary>
        private bool _bilPosChanged;
        private Bpn _toClone;

        public BilPosWerte(Fst fst, IEnumerable<Kto> konten, IEnumerable<Bu> buchungen)
        {
            _fst = fst;
            _konten = konten.ToList();
            _buchungen = buchungen.ToList();
            _bilPosChanged = true;
            _toClone = null;
            _bilPosWerte = new List<BilPosWert>();
        }

        public decimal GetSummeAktiva()
        {
            return CalcSum(1111, 1999);
        }


        public decimal CalcSum(long fromInt, long toInt)
        {
            if (_bilPosChanged || !_bilPosWerte.Any())
            {
                Recalc();
            }

            if (_toClone == null)
            {
                // Thrown when Recalc found no row that passes the Ik check, so there is no number
                // to build the bounds from.
                throw new Exception("Interner Fehler (toClone==NULL).");
            }

            var from = new Bpn(_toClone.Clone(), fromInt);
            var to = new Bpn(_toClone.Clone(), toInt);
            return _bilPosWerte.Where(w => w.Nummer >= from && w.Nummer <= to).Sum(w => w.Value);
        }
        
        private void Recalc()
        {
            _toClone = null;
            _bilPosWerte.Clear();
            var builder = new BilBuilder(_fst, _konten, _buchungen, false, null, true, false);
            int n = builder.N();

            for (int idx = 0; idx < n; idx++)
            {
                Bpn opn;
                
                var zeile = builder.GetZeileFromIdx(idx);
                if (zeile.Ik())
                {
                    continue;
                }
                
                opn = new Bpn(builder.GetOnr(idx));
                if (_toClone == null)
                {
                    _toClone = new Bpn(opn);
                }

                // Rows with equal numbers are summed into one entry.
                var f = _bilPosWerte.FirstOrDefault(x => x.Nummer == opn);
                if (f != null)
                {
                    f.Value += builder.GetBetrag(zeile);
                }
                else
                {
                    _bilPosWerte.Add(new BilPosWert(opn,builder.GetBetrag(zeile)));    
                }
            }

            // Zero totals are removed before the hierarchy pass, so they neither block nor create
            // leaf entries.
            _bilPosWerte.RemoveAll(x => x.Value == 0m);

            n = _bilPosWerte.Count;
            // Walks the digit levels from coarse to fine: 10000 or 1000 down to 10, dividing by
            // ten each round.
            var ganz = _fst.Bilanz5 ? 10000 : 1000;
            while (ganz >= 10)
            {
                for (int i = 0; i < n; i++)
                {
                    if ((_bilPosWerte[i].Nummer.GetInt() % ganz) != 0)
                    {
                        continue;
                    }

                    // A number ending in ganz's zeros is dropped if a non-multiple shares its
                    // prefix. For example, with ganz 1000, 2000 goes when 2300 exists.
                    if (_bilPosWerte.Any(x => ((x.Nummer.GetInt() / ganz) == (_bilPosWerte[i].Nummer.GetInt() / ganz)) &&
                                             ((x.Nummer.GetInt() % ganz) != 0)))
                    {
                        _bilPosWerte.RemoveAt(i);
                        i--;
                        n--;
                    }
                    else
                    {
                        // Otherwise a copy is appended at number + (ganz-1)/9, e.g. 2000 + 111 =
                        // 2111. The i-- then revisits 2000, which now has a child and is removed.
                        var clw = new BilPosWert(new Bpn(_bilPosWerte[i].Nummer,
                            _bilPosWerte[i].Nummer.GetInt() + ((ganz - 1) / 9)), _bilPosWerte[i].Value);
                        _bilPosWerte.Add(clw);
                        i--;
                        n++;
                    }
                }

                ganz /= 10;
            }

            _bilPosChanged = false;
        }
    }
}
