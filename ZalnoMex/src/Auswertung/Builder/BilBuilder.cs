/*
 * Builds a balance sheet as a keyed table of rows from accounts, their postings and a numbered
 * text table, then lays the rows out in printed columns. Each key is a five-digit position number
 * times 1,000,000 plus an account number, with account 0 for the position row itself. Almost every
 * step finds parents, siblings and blocks from the digits of these keys and from their order in
 * _ar. The constructor runs a fixed pipeline: templates and texts, account rows, regrouping of VAT
 * and bank accounts, surplus and totals, optional export to vgz, pruning, column layout, special
 * rules, optional renumbering and cleanup. Each row has four amount columns with their own Ausgabe
 * and Unterstrich flags, and later steps move values between columns, so each step depends on the
 * state the previous one left.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using ZalnoMex.Auswertung.Static;
using ZalnoMex.BaseObjects;
using ZalnoMex.Objects;
using Utilities.Extension;
using Utilities.Enums;
using static Utilities.Extension.Extensions;

namespace ZalnoMex.Auswertung.Builder
{
    /// <summary>
    /// Each instance builds one balance sheet in its constructor; afterwards the public members
    /// only read _ar.
    /// </summary>
    public class BilBuilder
    {
        private readonly Fst _fst;
        private readonly IReadOnlyList<Kto> _konten;
        private readonly IReadOnlyList<Bu> _buchungen;
        /// <summary>
        /// Template rows with raw table numbers 1000 to 2999 and their texts, filled by
        /// CalcVorlageAr; CreateVorlagePos turns them into position rows, and AddVgz looks texts up
        /// through Fvi.
        /// </summary>
        private readonly List<BilPosten> _vorlage;
        /// <summary>
        /// The balance table, keyed by position × 1,000,000 + account number; account 1200 under
        /// position 13420 has key 13420001200. Several steps use parent or total keys without a
        /// ContainsKey check, so they depend on how CustomDic's indexer treats keys that are not
        /// yet present.
        /// </summary>
        private readonly CustomDic<long, BilPosten> _ar;
        /// <summary>
        /// False while the constructor runs and set true at its end; Rds reads it to decide whether
        /// amounts of columns it hides are zeroed.
        /// </summary>
        private readonly bool _ch;
        private readonly bool _ktoNachw;
        /// <summary>
        /// The numbered text table; the constructor replaces the initial empty list with
        /// BilHgbPosten.BilHgbPostenWin before any step reads it.
        /// </summary>
        private readonly List<(int, string)> _bilPos;
        private readonly Vgz _vgz;
        /// <summary>
        /// Set in UeberschussEintragen from FibuStatic.IsKapitalges; it picks the surplus position
        /// there and is read again in Sonderregel.
        /// </summary>
        private bool _isKapital;
        /// <summary>
        /// Header texts for table numbers 3000 to 3040, built by CreateKopfAr.
        /// </summary>
        private Dictionary<long, BilPosten> _kopf;

        /// <summary>
        /// ktoNachw keeps account rows instead of folding them away, reOrder adds renumbering, and
        /// fuerEbilanz skips writing values into vgz.
        /// </summary>
        public BilBuilder(Fst fst, IReadOnlyList<Kto> konten, IReadOnlyList<Bu> buchungen, bool ktoNachw, Vgz vgz, bool reOrder, bool fuerEbilanz = false)
        {
            _fst = fst;
            _konten = konten;
            _buchungen = buchungen;
            _isKapital = false;
            _ch = false;
            _vorlage = new List<BilPosten>();
            _ar = new CustomDic<long, BilPosten>();
            _kopf = new Dictionary<long, BilPosten>();
            _bilPos = new List<(int, string)>();
            _ktoNachw = ktoNachw;
            _vgz = vgz;

            // Balances are looked up once and shared by every step that places accounts.
            var kontenSalden = new SaldoLookup(konten, buchungen);

            _bilPos = BilHgbPosten.BilHgbPostenWin.ToList();
            // Must run before CreateVorlagePos, which turns _vorlage into position rows with
            // texts.
            CalcVorlageAr(_vorlage);
            CreateKopfAr();
            CreateVorlagePos();
            // UstZusammenfassen and BankZusammenfassen remove rows created here and re-add them
            // under other positions, so they must follow this call.
            CreateKtoPos(konten, kontenSalden);
            UstZusammenfassen(konten, kontenSalden);
            BankZusammenfassen(konten, kontenSalden);
            // The surplus step recomputes totals itself because it needs the Aktiva and Passiva
            // sums; the CalcSums after it covers the surplus and any moved rows.
            UeberschussEintragen();
            CalcSums();

            // The export happens before RemoveEmptyPos and before any column move, so vgz receives
            // every row, including ones pruned later, with its column-0 value.
            if (!fuerEbilanz && vgz != null)
            {
                vgz.ResetBil(false);
                foreach (var b in _ar.Keys)
                {
                    // Position rows go to SetBil with the position part of their Onummer; account
                    // rows go to SetKto with the account and position parts of Onummer and the
                    // account's GetEuer4 value, 0 when no account in konten matches.
                    if ((b % 1000000) == 0)
                    {
                        vgz.SetBil((int)(_ar[b].Onummer / 1000000), _ar[b].Betrag[0]);
                    }
                    else
                    {
                        var konto = konten.FirstOrDefault(x => x.Nummer == _ar[b].Onummer % 1000000);
                        vgz.SetKto((int)(_ar[b].Onummer % 1000000), (int)(_ar[b].Onummer / 1000000), 0, konto?.GetEuer4() ?? 0, _ar[b].Betrag[0]);
                    }
                }
            }

            // Pruning comes before Format so run totals and underlines only cover rows that
            // remain.
            RemoveEmptyPos();

            if (!ktoNachw)
            {
                // Account rows are dropped and leaf position amounts move to column 1, which is
                // why Format then starts one level higher.
                RemoveKtoPos();
            }

            Format();
            if (vgz != null && !ktoNachw)
            {
                // Writes column 3 after Format has placed the current amounts in columns 0 to 2.
                AddVgz();
            }

            Sonderregel();

            if (!ktoNachw)
            {
                // Closes the column left empty by RemoveKtoPos by shifting columns 1 and 2 one
                // place left.
                MoveLeft();
            }

            if (reOrder)
            {
                // Numerieren rewrites Nummer and Onummer, not the keys, so later steps still find
                // rows by their original keys.
                Numerieren();
                ParseDavon();
            }

            if (vgz != null && !ktoNachw)
            {
                // Merges current and vgz columns into columns 0 and 1, adding block totals.
                SpaltenZusammenfassen();
            }

            // After this, no column that is not marked for output carries an amount or an
            // underline.
            ClearHidden();
            _ch = true;
        }

        /// <summary>
        /// Column indexes into each row's Betrag, Ausgabe and Unterstrich arrays.
        /// </summary>
        public enum S { S0 = 0, S1 = 1, S2 = 2, S3 = 3 };

        /// <summary>
        /// The key is Bil × 1,000,000 + Kto; GetBilPosten is the variant that checks the key
        /// exists.
        /// </summary>
        public decimal GetSpaltenBetrag(Bz n, S s)
        {
            var b = n.Bil * 1000000 + n.Kto;
            return _ar[b].Betrag[(int)s];
        }

        /// <summary>
        /// A key absent from _ar raises an exception that names the key.
        /// </summary>
        public BilPosten GetBilPosten(Bz z)
        {
            var b = z.Bil * 1000000 + z.Kto;
            if (!_ar.ContainsKey(b))
            {
                throw new Exception($"Nicht existierende Nummer ({b}) abgefragt.");
            }

            return _ar[b];
        }

        /// <summary>
        /// Reverses the key build for the row at idx in key order; key 13420001200 gives Bil 13420
        /// and Kto 1200.
        /// </summary>
        public Bz GetZeileFromIdx(int idx)
        {
            var ret = new Bz();
            var x = _ar.Keys.ElementAt(idx);
            ret.Bil = x / 1000000;
            ret.Kto = x % 1000000;
            return ret;
        }

        /// <summary>
        /// Returns the position part of the row's Onummer; when reOrder ran Numerieren, that is the
        /// row's former Nummer.
        /// </summary>
        public Bpn GetOnr(int idx) => new Bpn(_ar.ElementAt(idx).Value.Onummer / 1000000);

        public decimal GetBetrag(Bz n)
        {
            var key = n.Bil * 1000000 + n.Kto;
            // Column 0 is returned unless it is zero; then column 1 is used, covering rows whose
            // amount sits in column 1 after the column moves.
            return _ar[key].Betrag[0] != 0 ? _ar[key].Betrag[0] : _ar[key].Betrag[1];
        }

        public int N() => _ar.Count;

        private void Rd()
        {
            Rds(_ar, _ar, _ch, _vgz != null);
        }

        /// <summary>
        /// Collapses five-digit positions to four digits. A position row with a nonzero fifth digit
        /// is folded column by column into the preceding kept row; every other row is cloned with
        /// the fifth digit removed from key, Nummer and Onummer. Results go to hrr first, so inAr
        /// and outAr may be the same table, as in Rd.
        /// </summary>
        private void Rds(CustomDic<long, BilPosten> inAr, CustomDic<long, BilPosten> outAr, bool chLoc, bool isVgzLoc)
        {
            var hrr = new CustomDic<long, BilPosten>();
            BilPosten pnp = null;

            // Per column, whether the current kept row has already taken a folded amount; reset
            // whenever a new kept row starts.
            var hrs = new[] { false, false, false, false };

            foreach (var ew in inAr.GetKeyList())
            {
                BilPosten ep = inAr[ew];
                if (ew % 1000000 == 0 && ew % 10000000 != 0)
                {
                    // Folding needs a kept row (rows before the first are dropped), its column
                    // still zero or already folded into, and an amount or shown flag on the folded
                    // row. Example: kept column 2 = 0, folded rows 40 and 60 give 100.
                    if (pnp != null && (hrs[2] || pnp.Betrag[2] == 0) && (ep.Betrag[2] != 0 || ep.Ausgabe[2]))
                    {
                        hrs[2] = true;
                        pnp.Betrag[2] += ep.Betrag[2];
                        pnp.Unterstrich[2] = ep.Unterstrich[2];
                        pnp.Ausgabe[2] = ep.Ausgabe[2];
                    }

                    if (pnp != null && (hrs[1] || pnp.Betrag[1] == 0) && (ep.Betrag[1] != 0 || ep.Ausgabe[1]))
                    {
                        hrs[1] = true;
                        pnp.Betrag[1] += ep.Betrag[1];
                        pnp.Unterstrich[1] = ep.Unterstrich[1];
                        pnp.Ausgabe[1] = ep.Ausgabe[1];
                    }

                    if (pnp != null && (hrs[0] || pnp.Betrag[0] == 0) && (ep.Betrag[0] != 0 || ep.Ausgabe[0]))
                    {
                        hrs[0] = true;
                        pnp.Betrag[0] += ep.Betrag[0];
                        pnp.Unterstrich[0] = ep.Unterstrich[0];
                        pnp.Ausgabe[0] = ep.Ausgabe[0];
                    }
                }
                else
                {
                    // Drops the fifth digit: key 13420001200 becomes 1342001200.
                    var nr = ew / 10000000 * 1000000 + ew % 1000000;
                    var fq = ep.Clone();
                    fq.Nummer = fq.Nummer / 10000000 * 1000000 + fq.Nummer % 1000000;
                    fq.Onummer = fq.Onummer / 10000000 * 1000000 + fq.Onummer % 1000000;
                    hrr[nr] = fq;
                    pnp = hrr[nr];
                    hrs[0] = false;
                    hrs[1] = false;
                    hrs[2] = false;
                    hrs[3] = false;
                }
            }

            // outAr is cleared only after every input row has been read, which lets it be the same
            // object as inAr.
            outAr.Clear();
            for (var i = 0; i < hrr.Count; i++)
            {
                var ew = hrr.Keys.ElementAt(i);

                outAr[ew] = hrr[ew].Clone();
                if (i > 0)
                {
                    var qx = hrr.Keys.ElementAt(i - 1);

                    for (var n = 0; n <= 1; n++)
                    {
                        // Outside vgz mode, an underlined shown column n is hidden when the
                        // previous row does not show it and this row also shows column n + 1; with
                        // chLoc its amount is zeroed as well.
                        if (!isVgzLoc && outAr[ew].Ausgabe[n] && outAr[ew].Unterstrich[n] && outAr[qx].Ausgabe[n] == false && outAr[ew].Ausgabe[n + 1])
                        {
                            outAr[ew].Unterstrich[n] = false;
                            outAr[ew].Ausgabe[n] = false;
                            if (chLoc)
                            {
                                outAr[ew].Betrag[n] = 0;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For all four columns of every row, clears amount and underline where Ausgabe is false,
        /// so the getters return zero for hidden columns.
        /// </summary>
        private void ClearHidden()
        {
            foreach (var bp in _ar.Values)
            {
                for (var s = S.S0; s <= S.S3; s++)
                {
                    if (!bp.Ausgabe[(int)s])
                    {
                        bp.Betrag[(int)s] = 0;
                        bp.Unterstrich[(int)s] = false;
                    }
                }
            }
        }

        /// <summary>
        /// Moves column 0 into column 1, writes block totals on a closing row for each block of
        /// keys sharing the first three position digits, then shifts columns so column 0 holds the
        /// former column 1 and column 1 the former column 3.
        /// </summary>
        private void SpaltenZusammenfassen()
        {
            var q = 0m;
            var u = 0m;
            var l = 0;
            var n = 0;

            // A shown column-0 amount overwrites whatever column 1 held.
            foreach (var pos in _ar.Values.Where(p => p.Ausgabe[0]))
            {
                pos.Ausgabe[1] = pos.Ausgabe[0];
                pos.Unterstrich[1] = false;
                pos.Betrag[1] = pos.Betrag[0];
                pos.Ausgabe[0] = false;
                pos.Unterstrich[0] = false;
                pos.Betrag[0] = 0;
            }

            l = 0;
            n = 0;
            for (var i = 0; i < _ar.Count; i++)
            {
                var w = _ar.Keys.ElementAt(i);
                // nr is the next key, or 0 after the last row; 0 passes the block-end test below,
                // so the final block is closed as well.
                var nr = i < _ar.Count - 1 ? _ar.Keys.ElementAt(i + 1) : 0;
                var o = _ar[w];
                // Counts and sums shown, nonzero amounts of the block: column 1 in l and q, column
                // 3 in n and u.
                if (o.Ausgabe[1] && o.Betrag[1] != 0)
                {
                    l++;
                    q += o.Betrag[1];
                }

                if (o.Ausgabe[3] && o.Betrag[3] != 0)
                {
                    n++;
                    u += o.Betrag[3];
                }

                // Block end: the next key is a multiple of 100,000,000 while the current key is
                // not.
                if (nr % 100000000 == 0 && w % 100000000 != 0)
                {
                    // A total is written only when a column has more than one contribution; then
                    // any column with at least one gets its sum, so l = 2 and n = 1 write both.
                    if (l > 1 || n > 1)
                    {
                        // Total row key is the last possible key of the block: w = 13420000000
                        // gives 13499999999, position 13499 with account 999999.
                        nr = w / 100000000 * 100000000 + 100000000 - 1;
                        if (l > 0)
                        {
                            _ar[nr].Ausgabe[1] = true;
                            _ar[nr].Betrag[1] = q;
                            // If the block's last row has a multi-line text the underline goes on
                            // the total row, otherwise on that last row.
                            if (_ar[w].Text.Contains("\n"))
                            {
                                _ar[nr].Unterstrich[1] = true;
                            }
                            else
                            {
                                _ar[w].Unterstrich[1] = true;
                            }
                        }

                        if (n > 0)
                        {
                            _ar[nr].Ausgabe[3] = true;
                            _ar[nr].Betrag[3] = u;
                            if (_ar[w].Text.Contains("\n"))
                            {
                                _ar[nr].Unterstrich[3] = true;
                            }
                            else
                            {
                                _ar[w].Unterstrich[3] = true;
                            }
                        }
                    }

                    // The counters reset at every block end, whether or not a total was written.
                    l = n = 0;
                    q = 0;
                    u = 0;
                }
            }

            // Net effect per row: new column 0 = old 1, new 1 = old 3, columns 2 and 3 cleared,
            // old column 2 overwritten. Example: [0, 150, 70, 120] becomes [150, 120, 0, 0].
            foreach (var bp in _ar.Values)
            {
                int j;
                for (j = 1; j <= 3; j++)
                {
                    bp.Ausgabe[j - 1] = bp.Ausgabe[j];
                    bp.Betrag[j - 1] = bp.Betrag[j];
                    bp.Unterstrich[j - 1] = bp.Unterstrich[j];
                    bp.Ausgabe[j] = false;
                    bp.Unterstrich[j] = false;
                    bp.Betrag[j] = 0;
                }
                j = 2;
                bp.Ausgabe[j - 1] = bp.Ausgabe[j];
                bp.Betrag[j - 1] = bp.Betrag[j];
                bp.Unterstrich[j - 1] = bp.Unterstrich[j];
                bp.Ausgabe[j] = false;
                bp.Unterstrich[j] = false;
                bp.Betrag[j] = 0;
            }
        }

        private void ParseDavon()
        {
        }

        /// <summary>
        /// Gives rows consecutive position numbers that keep the digit hierarchy of the keys but
        /// close gaps left by removed rows, stores them in Nummer with the former Nummer in
        /// Onummer, and decides ShowNummer from the keys.
        /// </summary>
        private void Numerieren()
        {
            long num = 0L;
            long num2 = 0L;

            for (var i = 0; i < _ar.Count; i++)
            {
                var key = _ar.Keys.ElementAt(i);
                var num3 = key;
                // num3 is the row's five-digit position, num2 the previous row's, num the last
                // number handed out.
                num3 /= 1000000;
                // The highest changed digit picks the level: num advances to the next multiple at
                // that level, and each lower digit nonzero in num3 becomes 1. Example: after 21000
                // the position 21320 becomes 21110 (21100 plus 10).
                if (num3 / 10000 != num2 / 10000)
                {
                    num = (num / 10000 + 1) * 10000;
                    if (num3 % 10000 != 0)
                    {
                        if (num3 % 1000 != 0)
                        {
                            if (num3 % 100 != 0)
                            {
                                if (num3 % 10 != 0)
                                {
                                    num += 1111;
                                }
                                else
                                {
                                    num += 1110;
                                }
                            }
                            else
                            {
                                num += 1100;
                            }
                        }
                        else
                        {
                            num += 1000;
                        }
                    }
                }
                else if (num3 / 1000 != num2 / 1000)
                {
                    num = (num / 1000 + 1) * 1000;
                    if (num3 % 1000 != 0)
                    {
                        if (num3 % 100 != 0)
                        {
                            if (num3 % 10 != 0)
                            {
                                num += 111;
                            }
                            else
                            {
                                num += 110;
                            }
                        }
                        else
                        {
                            num += 100;
                        }
                    }
                }
                else if (num3 / 100 != num2 / 100)
                {
                    num = (num / 100 + 1) * 100;
                    if (num3 % 100 != 0)
                    {
                        if (num3 % 10 != 0)
                        {
                            num += 11;
                        }
                        else
                        {
                            num += 10;
                        }
                    }
                }
                else if (num3 / 10 != num2 / 10)
                {
                    num = (num / 10 + 1) * 10;
                    if (num3 % 10 != 0)
                    {
                        num++;
                    }
                }
                else if (num3 != num2)
                {
                    num++;
                }

                // Only the position part is renumbered; the account part is kept, and rows with
                // the same position share the new number.
                _ar[key].Onummer = num * 1000000 + key % 1000000;
                num2 = num3;
            }

            // Swap: Nummer takes the new number and Onummer the former Nummer.
            foreach (var bp in _ar)
            {
                var nu = bp.Value.Nummer;
                bp.Value.Nummer = bp.Value.Onummer;
                bp.Value.Onummer = nu;
            }
            // ShowNummer is judged on the original keys, which remain unchanged.
            for (var i = 0; i < _ar.Count; i++)
            {
                var key = _ar.Keys.ElementAt(i);
                _ar[key].ShowNummer = false;
                var n3 = key / 1000000;
                if (key / 1000000 != 0 || n3 % 10 == 0)
                {
                    n3 /= 10;
                    // Only position rows qualify. The fourth digit is checked first: a 1 shows the
                    // number only when the next sibling (position + 10) exists, a higher digit
                    // only when the previous sibling (position − 10) exists, so 13420 shows when
                    // 13410 is present.
                    if (key % 1000000 == 0)
                    {
                        if (n3 % 10 != 0)
                        {
                            if (n3 % 10 == 1)
                            {
                                if (_ar.ContainsKey(key + 10000000))
                                {
                                    _ar[key].ShowNummer = true;
                                }
                            }
                            else if (_ar.ContainsKey(key - 10000000))
                            {
                                _ar[key].ShowNummer = true;
                            }
                        }
                        else
                        {
                            // With fourth digit 0 the same rule applies to the third digit in
                            // steps of 100; positions whose third and fourth digits are both 0
                            // always show their number.
                            n3 /= 10;
                            if (n3 % 10 != 0)
                            {
                                if (n3 % 10 == 1)
                                {
                                    if (_ar.ContainsKey(key + 100000000))
                                    {
                                        _ar[key].ShowNummer = true;
                                    }
                                }
                                else if (_ar.ContainsKey(key - 100000000))
                                {
                                    _ar[key].ShowNummer = true;
                                }
                            }
                            else
                            {
                                _ar[key].ShowNummer = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shifts columns 1 and 2 into 0 and 1 and clears column 2, leaving column 3 alone: [0, 80,
        /// 200, 50] becomes [80, 200, 0, 50].
        /// </summary>
        private void MoveLeft()
        {
            foreach (var bp in _ar.Values)
            {
                S s;
                for (s = S.S1; s <= S.S2; s++)
                {
                    bp.Ausgabe[(int)(s - 1)] = bp.Ausgabe[(int)s];
                    bp.Betrag[(int)(s - 1)] = bp.Betrag[(int)s];
                    bp.Unterstrich[(int)(s - 1)] = bp.Unterstrich[(int)s];
                }

                bp.Ausgabe[2] = false;
                bp.Betrag[2] = 0;
                bp.Unterstrich[2] = false;
            }
        }

        /// <summary>
        /// Every caller checks ContainsKey for nr before calling.
        /// </summary>
        private void Umbenennen(long nr)
        {
            _ar[nr].Text = GetGewinnPostenText();
        }

        private string GetGewinnPostenText()
        {
            return "";
        }

        private void ClosePos(long posNr)
        {
        }

        /// <summary>
        /// Position-specific rules run after Format and AddVgz: removes a fixed set of positions,
        /// drops some sub-rows in account-detail mode, sets the 21400 text from amount signs, and
        /// with vgz merges 21650 into 21640 and 15650 into 15640.
        /// </summary>
        private void Sonderregel()
        {
            // w = 10 turns the literals into five-digit keys: 2410000000 × 10 = 24100000000,
            // position 24100.
            long w = 10;
            _ar.Remove(2410000000L * w);
            _ar.Remove(2310000000L * w);
            _ar.Remove(2510000000L * w);
            _ar.Remove(2160000000L * w);
            _ar.Remove(1410000000L * w);
            _ar.Remove(2510000000L * w);
            _ar.Remove(1560000000L * w);

            if (_isKapital)
            {
                ClosePos(1500 * w);
            }

            if (!_ktoNachw)
            {
                ClosePos(2110 * w);
            }
            else
            {
                // With account detail, rows 21110, 21410 and 21210 are removed instead.
                _ar.Remove(2111000000L * w);
            }

            if (!_ktoNachw)
            {
                ClosePos(2140 * w);
            }
            else
            {
                _ar.Remove(2141000000L * w);
            }

            if (!_ktoNachw)
            {
                ClosePos(2120 * w);
            }
            else
            {
                _ar.Remove(2121000000L * w);
            }

            ClosePos(2150 * w);
            ClosePos(2180 * w);
            ClosePos(1100);
            if (_ar.ContainsKey(2164000000L * w))
            {
                ClosePos(2164 * w);
            }

            long key = 2140000000L * w;
            if (_ar.ContainsKey(key))
            {
                // Negative column 0 gives Verlustvortrag; zero or positive gives Gewinnvortrag.
                _ar[key].Text = _ar[key].Betrag[0] < 0 ? "Verlustvortrag" : "Gewinnvortrag";
                if (_vgz != null)
                {
                    // Compares only whether each column is above zero; when column 3 differs from
                    // column 0, its term is appended. Example: column 0 = -500, column 3 = 300
                    // gives Verlustvortrag/Gewinnvortrag.
                    if (_ar[key].Betrag[3] > 0 != (_ar[key].Betrag[0] > 0))
                    {
                        if (_ar[key].Betrag[3] < 0)
                        {
                            _ar[key].Text += "/Verlustvortrag";
                        }
                        else
                        {
                            _ar[key].Text += "/Gewinnvortrag";
                        }
                    }
                }
            }

            key = 2165000000L * w;
            if (_ar.ContainsKey(key))
            {
                Umbenennen(key);
            }

            // 21640 and 21650 are the parents of the non-capital surplus rows 21641 and 21651
            // written in UeberschussEintragen.
            key = 2164000000L * w;
            if (_ar.ContainsKey(key))
            {
                Umbenennen(key);
                long ke = 2164000000L * w;
                key = 2165000000L * w;
                if (_ar.ContainsKey(key) && _vgz != null)
                {
                    // If 21650 has a column-0 amount, it replaces columns 0 to 2 of 21640;
                    // otherwise only its column 3 is taken over. Either way 21650 is removed.
                    if (_ar[key].Betrag[0] != 0)
                    {
                        _ar[ke].Text = GetGewinnPostenText();
                        for (var i = 0; i < 3; i++)
                        {
                            _ar[ke].Betrag[i] = _ar[key].Betrag[i];
                            _ar[ke].Ausgabe[i] = _ar[key].Ausgabe[i];
                            _ar[ke].Unterstrich[i] = _ar[key].Unterstrich[i];
                        }

                        _ar.Remove(key);
                    }
                    else
                    {
                        _ar[ke].Text = GetGewinnPostenText();
                        _ar[ke].Betrag[3] = _ar[key].Betrag[3];
                        _ar[ke].Ausgabe[3] = _ar[key].Ausgabe[3];
                        _ar[ke].Unterstrich[3] = _ar[key].Unterstrich[3];
                        _ar.Remove(key);
                    }
                }
            }

            key = 1565000000L * w;
            if (_ar.ContainsKey(key))
            {
                Umbenennen(key);
            }

            key = 1564000000L * w;
            if (_ar.ContainsKey(key))
            {
                Umbenennen(key);
                long ke = 1564000000L * w;
                key = 1565000000L * w;
                // Same merge for 15650 into 15640.
                if (_ar.ContainsKey(key) && _vgz != null)
                {
                    if (_ar[key].Betrag[0] != 0)
                    {
                        _ar[ke].Text = GetGewinnPostenText();
                        for (var i = 0; i < 3; i++)
                        {
                            _ar[ke].Betrag[i] = _ar[key].Betrag[i];
                            _ar[ke].Ausgabe[i] = _ar[key].Ausgabe[i];
                            _ar[ke].Unterstrich[i] = _ar[key].Unterstrich[i];
                        }

                        _ar.Remove(key);
                    }
                    else
                    {
                        _ar[ke].Text = GetGewinnPostenText();
                        _ar[ke].Betrag[3] = _ar[key].Betrag[3];
                        _ar[ke].Ausgabe[3] = _ar[key].Ausgabe[3];
                        _ar[ke].Unterstrich[3] = _ar[key].Unterstrich[3];
                        _ar.Remove(key);
                    }
                }
            }

            if (_ar.ContainsKey(key = 2150000000L * w))
            {
                Umbenennen(key);
            }
        }

        /// <summary>
        /// Spreads amounts over columns by level: for every run of rows below a parent, the run's
        /// last row gets the run total in the next column, and parent rows have the current column
        /// hidden. Pass ns = 0 handles account runs, pass ns = 1 runs below ten-multiples of
        /// positions.
        /// </summary>
        private void Format()
        {
            long diff = 1000000;
            var ns = 0;
            // Without account detail the deepest amounts already sit in column 1 (RemoveKtoPos4),
            // so a single pass runs with diff = 10,000,000.
            if (!_ktoNachw)
            {
                diff *= 10;
                ns++;
            }

            while (ns < 2)
            {
                for (var i = 0; i < _ar.Count; i++)
                {
                    var x = _ar.Keys.ElementAt(i);
                    // A key not divisible by diff lies below a parent at this level; the inner
                    // loop walks its run, counting nonzero amounts.
                    if (x % diff != 0)
                    {
                        var sum = 0m;
                        var psum = 0;
                        for (; i < _ar.Count; i++)
                        {
                            x = _ar.Keys.ElementAt(i);
                            if (_ar[x].Betrag[ns] != 0)
                            {
                                sum += _ar[x].Betrag[ns];
                                psum++;
                            }

                            // The run ends at the last row or before the next key divisible by
                            // diff, leaving i on the run's last row.
                            if (i == _ar.Count - 1 || (_ar.Keys.ElementAt(i + 1) % diff) == 0)
                            {
                                break;
                            }
                        }

                        var bp = _ar[x];
                        // Several nonzero amounts: the last row's column ns is underlined and
                        // column ns + 1 shows the total. Example: 100 and 50 give an underlined 50
                        // with 150 beside it.
                        if (psum > 1)
                        {
                            bp.Betrag[ns + 1] = sum;
                            bp.Unterstrich[ns] = true;
                            bp.Ausgabe[ns + 1] = true;
                        }
                        else
                        {
                            // At most one nonzero amount: the total, equal to that amount or 0,
                            // goes to column ns + 1 of the last row with that row's visibility,
                            // and its column ns is hidden.
                            bp.Betrag[ns + 1] = sum;
                            bp.Ausgabe[ns + 1] = bp.Ausgabe[ns];
                            bp.Unterstrich[ns + 1] = false;
                            bp.Ausgabe[ns] = false;
                            bp.Unterstrich[ns] = false;
                        }
                    }
                    else
                    {
                        // Rows at this level or above do not show column ns.
                        _ar[x].Ausgabe[ns] = false;
                        _ar[x].Unterstrich[ns] = false;
                    }
                }

                // Next level: diff grows tenfold and the target column moves one right.
                diff *= 10;
                ns++;
            }
        }

        private void RemoveKtoPos()
        {
            RemoveKtoPos4();
        }

        /// <summary>
        /// Removes every account row and, for positions with a nonzero fifth digit, shows the
        /// amount in column 1 instead of column 0; column 0 keeps its value hidden until
        /// ClearHidden zeroes it.
        /// </summary>
        private void RemoveKtoPos4()
        {
            for (var i = 0; i < _ar.Count; i++)
            {
                var key = _ar.Keys.ElementAt(i);
                var bp = _ar[key];
                if (key % 1000000 != 0)
                {
                    _ar.Remove(key);
                    // Compensates for the removal so the following key is not skipped.
                    i--;
                }
                else if (key % 10000000 != 0)
                {
                    bp.Ausgabe[0] = false;
                    bp.Betrag[1] = bp.Betrag[0];
                    bp.Ausgabe[1] = true;
                }
            }
        }

        /// <summary>
        /// Prunes in three passes: account rows without any amount, then all-zero rows except
        /// positions ending in 00, then all-zero header rows with no rows left below them.
        /// </summary>
        private void RemoveEmptyPos()
        {
            int q;

            foreach (long nr in _ar.GetKeyList())
            {
                BilPosten bp = _ar[nr];
                // All four amounts must be zero for an account row to go.
                if (!bp.Betrag.Any(x => x != 0) && nr % 1000000 != 0)
                {
                    _ar.Remove(nr);
                }
            }

            foreach (long nr in _ar.GetKeyList().ToList())
            {
                BilPosten bp = _ar[nr];
                // All-zero rows whose position does not end in 00 go; positions such as 13400 or
                // 21000 stay.
                if (!(bp.Betrag.Any(x => x != 0) || nr % 100000000 == 0))
                {
                    if (nr % 10000000 == 0)
                    {
                        ClosePos(nr / 10000000 * 10);
                        _ar.Remove(nr);
                    }
                    else
                    {
                        ClosePos(nr / 1000000);
                        _ar.Remove(nr);
                    }
                }
            }

            int count = _ar.Count;
            long div = 1000000;
            // For div from 1,000,000 to 1,000,000,000, an all-zero row at exactly that level goes
            // when it is last or the next key leaves its block; with div = 100,000,000 an empty
            // 22100 followed by 23000 is removed. Going from deep to high lets parents emptied by
            // earlier passes go too.
            for (q = 0; q < 4; q++)
            {
                for (int i = 0; i < count; i++)
                {
                    long nr = _ar.Keys.ElementAt(i);
                    BilPosten bp = _ar[nr];
                    int j;
                    for (j = 0; j < 4; j++)
                    {
                        if (bp.Betrag[j] != 0)
                        {
                            break;
                        }
                    }

                    if (j >= 4 && ((nr % (div * 10)) != 0) && nr % div == 0)
                    {
                        // count and i shrink with each removal so indexing stays aligned with the
                        // smaller table.
                        if (i >= count - 1 || _ar.Keys.ElementAt(i + 1) / div != nr / div)
                        {
                            _ar.Remove(nr);
                            count--;
                            i--;
                        }
                    }
                }

                div *= 10;
            }
        }

        /// <summary>
        /// Copies every nonzero vgz value for positions 10000 to 29998 into column 3 of the
        /// position row, taking a template text when the row is missing.
        /// </summary>
        private void AddVgz()
        {
            for (var bil1 = 10000; bil1 < 29999; bil1++)
            {
                var v = _vgz?.GetBil(bil1);
                if (v == null || v == 0) continue;
                
                if (!_ar.ContainsKey(bil1 * 1000000L))
                {
                    string t;
                    // Templates carry four-digit numbers, so the fifth digit is dropped: 13421
                    // looks up template 1342.
                    var f = Fvi(bil1 / 10);
                    if (f >= 0)
                    {
                        t = _vorlage[f].Text;
                    }
                    else
                    {
                        // Positions 15600 to 15699 fall back to the template 6000 higher: 15640
                        // uses template 2164.
                        if (bil1 >= 15600 && bil1 <= 15699)
                        {
                            f = Fvi((bil1 + 6000) / 10);
                            t = f >= 0 ? _vorlage[f].Text : "<Undefinierter Posten>";
                        }
                        else
                        {
                            t = "<Undefinierter Posten>";
                        }
                    }
                    _ar[bil1 * 1000000L].Text = t;
                }

                _ar[bil1 * 1000000L].Betrag[3] = v.Value;
                // Column 3 is shown only where the position's last digit is not 0; the others
                // carry the value unshown.
                _ar[bil1 * 1000000L].Ausgabe[3] = bil1 % 10 != 0;
            }
        }

        /// <summary>
        /// Index of the first template whose raw Nummer equals n, or -1 when none does.
        /// </summary>
        private int Fvi(int n) => _vorlage.FindIndex((x) => x.Nummer == n);

        /// <summary>
        /// Converts a raw key with a four-digit position (1,000,000,000 up to 3,000,000,000
        /// exclusive, otherwise it throws) into five-digit form; the fifth digit is 1 when the raw
        /// position's last digit or the account part is nonzero. Examples: 1000000000 becomes
        /// 10000000000 (position 10000), 2151000001 becomes 21511000001 (21511, account 1).
        /// </summary>
        private long Cn(long n)
        {
            if (n < 1000000000 || n >= 3000000000)
            {
                throw new Exception("BilBuilder::cn : Fehlerhafte Roh-Nummmer.");
            }

            var fq = n / 1000000 * 10000000 + n % 1000000;
            if (n % 10000000 != 0)
            {
                fq += 1000000;
            }

            return fq;
        }

        /// <summary>
        /// Rebuilds column-0 totals bottom-up in five passes, from parents of account rows to the
        /// 10000 and 20000 level, so each parent adds totals refreshed one pass earlier. A parent
        /// is reset and summed from the rows one level below it that follow in key order, up to the
        /// next row at its own level or above.
        /// </summary>
        private void CalcSums()
        {
            var keys = _ar.Keys.ToList();

            long diff = 1;
            long diff2 = 1000000;
            // diff2 runs from 1,000,000 to 10,000,000,000 as the parent level; diff is the child
            // level, 1 in the first pass so account rows count.
            for (var loop = 4; loop >= 0; loop--)
            {
                var diff3 = diff2 * 10;
                for (var i = 0; i < keys.Count; i++)
                {
                    var x = keys[i];
                    // Parents of this pass are keys divisible by diff2 but not by ten times diff2.
                    if (x % diff2 == 0 && x % diff3 != 0)
                    {
                        var qx = _ar[x];
                        qx.Betrag[0] = 0;
                        i++;
                        for (; i < keys.Count; i++)
                        {
                            var y = keys[i];
                            // A key at the parent's level or above ends the parent's range.
                            if (y % diff2 == 0)
                            {
                                break;
                            }

                            if (y % diff == 0)
                            {
                                // A child whose prefix above the parent's level differs would go
                                // into the wrong parent, so it throws, except for the two fixed
                                // keys built from 11211 and 1121. Example: 13511 right after
                                // parent 13420 means 13510 is absent; 135 differs from 134.
                                if (x / diff3 != y / diff3 && y != (11211L * diff3) / 100 && x != (1121L * diff3) / 10)
                                {
                                    throw new Exception($"Bilanzposten wird zu falschem Oberposten addiert. Bitte sicherstellen, dass Oberposten zu Bilanzposten {y / 1000000} in Bilanzpostenbeschriftungen enthalten ist. Evtl. hilft <Mandant> <Kontenplan> <Beschriftung Bilanz-Posten> <Zuruecksetzen>.");
                                }

                                qx.Betrag[0] += _ar[y].Betrag[0];
                            }
                        }

                        // Steps back so the outer loop also examines the row that ended the range.
                        i--;
                    }
                }

                diff = diff2;
                diff2 *= 10;
            }
        }

        /// <summary>
        /// Balances the sheet: Aktiva (10000) minus Passiva (20000) is written as a surplus row on
        /// the Passiva side; then a negative 21600 block of a non-capital company moves to the
        /// Aktiva side, or a negative 21000 total of a capital company adds a matching pair of
        /// rows.
        /// </summary>
        private void UeberschussEintragen()
        {
            CalcSums();
            
            if (!_ar.ContainsKey(Cn(1000000000L)) || !_ar.ContainsKey(Cn(2000000000L)))
            {
                throw new Exception("BilBuilder::ueberschussEintragen : Aktiva-/Passiva-Posten existieren nicht.");
            }

            // Example: Aktiva 1,000 and Passiva 800 give ue = 200.
            decimal ue = _ar[Cn(1000000000L)].Betrag[0] - _ar[Cn(2000000000L)].Betrag[0];
            
            _isKapital = FibuStatic.IsKapitalges(_fst, _konten, _buchungen);
            // Positive ue goes to 21511/1 for a capital company, else 21641/1; zero or negative
            // goes to 21521/1 or 21651/1.
            var ueberschussKey = ue > 0 ? (
                _isKapital ? 
                    Cn(2151000001L) : 
                    Cn(2164000001L)
                ) : (
                _isKapital ? 
                    Cn(2152000001L) : 
                    Cn(2165000001L)
                );
            if (!_ar.ContainsKey(ueberschussKey))
            {
                _ar[ueberschussKey] = new BilPosten();
            }

            _ar[ueberschussKey].Betrag[0] = ue;
            _ar[ueberschussKey].Ausgabe[0] = true;
            
            CalcSums();
            
            // A non-capital company stops here when the 21600 total is zero or positive.
            if (!_isKapital)
            {
                if (_ar[Cn(2160000000)].Betrag[0] >= 0)
                {
                    return;
                }
                
                var n = _ar.Count;
                for (var i = 0; i < n; i++)
                {
                    long ne = _ar.Keys.ElementAt(i);
                    // Only rows of the 216xx block are moved.
                    if (ne / 100000000 != 216)
                    {
                        continue;
                    }

                    BilPosten ep = _ar[ne];
                    // The matching Aktiva row is 6000 positions lower, so 21641/1 maps to 15641/1;
                    // it takes the text and column 0 after Negate(true), and the Passiva row is
                    // removed.
                    BilPosten pnp = _ar[ne - Cn(2100000000L) + Cn(1500000000L)];
                    pnp.Text = ep.Text;
                    pnp.Betrag[0] = ep.Betrag[0].Negate(true);
                    pnp.Ausgabe[0] = true;
                    pnp.Unterstrich[0] = false;
                    _ar.Remove(ne);
                    n = _ar.Count;
                }

                CalcSums();
            }
            else if (_ar[Cn(2100000000)].Betrag[0] < 0)
            {
                // 21811/1 receives the surplus plus the totals of 21100, 21200, 21300 and 21400
                // after Negate(true), and 15211/1 the same amount, so Aktiva and Passiva change
                // equally before the totals are recomputed.
                _ar[Cn(2181000001L)].Betrag[0] = (_ar[ueberschussKey].Betrag[0] + _ar[Cn(2110000000)].Betrag[0] + _ar[Cn(2120000000)].Betrag[0] + _ar[Cn(2130000000)].Betrag[0] + _ar[Cn(2140000000)].Betrag[0]).Negate(true);
                _ar[Cn(2181000001L)].Ausgabe[0] = true;
                _ar[Cn(1521000001L)].Betrag[0] = _ar[Cn(2181000001L)].Betrag[0];
                _ar[Cn(1521000001L)].Ausgabe[0] = true;
                CalcSums();
            }
        }

        /// <summary>
        /// Runs after CreateKtoPos and uses its key formula, so the removal hits the row that
        /// CreateKtoPos created for the account.
        /// </summary>
        private void BankZusammenfassen(IEnumerable<Kto> konten, SaldoLookup kontenSalden)
        {
            foreach (var kto in konten)
            {
                if (kto.Bil != 0 && kto.HasFlag(KtoType.Bank))
                {
                    // A positive bank balance belongs to position 1342, and any other balance to
                    // 2412; the account leaves the position CreateKtoPos gave it.
                    var n = kontenSalden.GetSaldo(kto.Nummer) > 0 ? 1342L : 2412L;
                    _ar.Remove(kto.Bil * 1000000 + kto.Nummer);
                    // The copy carries position Ktr.Cbf(n); AddKto adds nothing for a zero
                    // balance, so such a bank account ends with no row.
                    AddKto(new Kto(kto) { Bil = Ktr.Cbf(n) }, kontenSalden);
                }
            }
        }

        /// <summary>
        /// One sign decides for all VAT-liability accounts: the combined GetUStZahllast puts each
        /// of them under 1327 when positive, otherwise 2419, whatever its own balance.
        /// </summary>
        private void UstZusammenfassen(IReadOnlyList<Kto> konten, SaldoLookup kontenSalden)
        {
            var n = kontenSalden.GetUStZahllast() > 0 ? 1327L : 2419L;
            foreach (var kto in konten.Where((kto) => kto.IsUstZahllast()))
            {
                _ar.Remove(kto.Bil * 1000000 + kto.Nummer);
                AddKto(new Kto(kto) { Bil = Ktr.Cbf(n) }, kontenSalden);
            }
        }

        private void CreateKtoPos(IEnumerable<Kto> konten, SaldoLookup kontenSalden)
        {
            foreach (var kto in konten.Where((kto) => kto.Bil != 0))
            {
                AddKto(kto, kontenSalden);
            }
        }

        /// <summary>
        /// Writes one shown account row in column 0 under its position; zero balances add nothing,
        /// and positions that Ktr.IsBilanzPostenPassiva classes as Passiva store the balance after
        /// Negate(true).
        /// </summary>
        private void AddKto(Kto kto, SaldoLookup kontenSalden)
        {
            var betrag = kontenSalden.GetSaldo(kto.Nummer);
            if (betrag == 0)
                return;

            var key = kto.Bil * 1000000;
            // The read of the position key has a discarded result, so it is there only for what
            // CustomDic's indexer does on access.
            _ = _ar[key];
            key += kto.Nummer;

            var posten = _ar[key];
            posten.Text = kto.Text;
            posten.Betrag[0] = betrag;

            if (Ktr.IsBilanzPostenPassiva(kto.Bil, true))
            {
                posten.Betrag[0] = posten.Betrag[0].Negate(true);
            }

            posten.Ausgabe[0] = true;
        }

        /// <summary>
        /// Creates position rows with texts from the templates after converting each number with
        /// Ktr.Cbf; a converted number with a nonzero last digit also gives its text to the parent
        /// with that digit zeroed, so a converted 13421 also sets 13420.
        /// </summary>
        private void CreateVorlagePos()
        {
            foreach (var bp in this._vorlage)
            {
                var txt = bp.Text;
                long nn = bp.Nummer;
                nn = Ktr.Cbf(nn);
                nn *= 1000000;
                this._ar[nn].Text = txt;

                if (nn % 10000000 != 0)
                {
                    nn = nn / 10000000 * 10000000;
                    this._ar[nn].Text = txt;
                }
            }
        }

        // Erzeuge Hashmap Kopf mit Texten der Kopfpositionen
        private void CreateKopfAr()
        {
            // Rebuilt on each call; only numbers 3000 to 3040 are kept, and a repeated number
            // keeps its last text.
            this._kopf = new Dictionary<long, BilPosten>();
            foreach (var block in this._bilPos)
            {
                if (block.Item1 < 0)
                {
                    continue;
                }

                var i = block.Item1;
                if (i < 3000 || i > 3040)
                {
                    continue;
                }

                var r = block.Item2;
                r = r.RemoveAll("\n\r\t").Trim();

                if (!this._kopf.ContainsKey(block.Item1))
                {
                    this._kopf[block.Item1] = new BilPosten();
                }

                this._kopf[block.Item1].Text = r;
            }
        }

        /// <summary>
        /// Fills retVorlage, cleared first, with one BilPosten per table entry numbered 1000 to
        /// 2999; a null collection throws.
        /// </summary>
        private void CalcVorlageAr(ICollection<BilPosten> retVorlage)
        {
            if (retVorlage == null)
            {
                throw new Exception("BilBuilder::calcVorlageAr : Null pointer <retVorlage>.");
            }

            retVorlage.Clear();
            var n = this._bilPos.Count;
            for (var i = 0; i < this._bilPos.Count; i++)
            {
                var block = this._bilPos[i];
                if (block.Item1 < 0)
                {
                    continue;
                }

                var nr = block.Item1;
                if (nr < 1000 || nr > 2999)
                {
                    continue;
                }

                var text = block.Item2;
                text = text.RemoveAll("\n\r\t").Trim();
                var isFolgeZeile = false;
                int nextNr;
                do
                {
                    var nextLine = this._bilPos[i + 1];
                    nextNr = block.Item1;
                    if (nextNr > 0)
                    {
                        // Nächste Vorlage-Zeile.
                        break;
                    }

                    var weiteresStuck = nextLine.Item2.RemoveAll("\n\r\t").Trim();
                    if (string.IsNullOrEmpty(weiteresStuck))
                    {
                        // Leerzeile = Ende
                        break;
                    }

                    // Zeile nach oben neuen Text anfuegen.
                    text += "\n";
                    if (isFolgeZeile && weiteresStuck[0] != '-')
                    {
                        text += "  ";
                    }
                    text += weiteresStuck;
                    if (weiteresStuck[0] == '-')
                    {
                        isFolgeZeile = true;
                    }
                    i++;
                } while (nextNr == 0 && i < n);

                // Nummer stays the raw table number; CreateVorlagePos converts it with Ktr.Cbf,
                // and Fvi compares it with a five-digit position divided by 10.
                var bp = new BilPosten{Nummer = nr, Text = text};
                retVorlage.Add(bp);
            }
        }
    }
}
