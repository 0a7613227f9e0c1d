/*
 * Builds per-account balances from an account list and a set of bookings, keyed and enumerated by
 * account number in ascending order. The constructor seeds every listed account, adds each
 * booking's updates to either the opening-balance or the current-year side, then fills entries
 * equal to the default struct with zero balances carrying the account text. Lookups give zero or a
 * default struct for unknown numbers, and GetUStZahllast sums the balances of listed accounts
 * flagged for it.
 */
using ZalnoMex.BaseObjects;
using ZalnoMex.Objects;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Utilities.Enums;
using Utilities.Extension;

namespace ZalnoMex
{
    public class SaldoLookup : IEnumerable<SaldoStruct>
    {
        private readonly SortedDictionary<long, SaldoStruct> _kontenSalden;

        private readonly IReadOnlyList<Kto> _konten;

        /// <summary>
        /// Duplicate account numbers in konten make this throw, because both the Add into ergebnis
        /// and ToDictionary reject repeated keys.
        /// </summary>
        public SaldoLookup(IEnumerable<Kto> konten, IEnumerable<Bu> buchungen)
        {
            _konten = konten.ToList();
            var ergebnis = new SortedDictionary<long, SaldoStruct>();
            foreach (var k in _konten)
            {
                ergebnis.Add(k.Nummer, SaldoStruct.Empty);
            }

            var konto = new SortedDictionary<long, Kto>(_konten.ToDictionary(x => x.Nummer));
            foreach (var b in buchungen)
            {
                // Each booking is read with its debit side at Update[0] and its credit side at
                // Update[1]; a number missing from the account list gets a temporary Kto with
                // empty text, used only for the flag test.
                var soll = konto.GetValueOrDefault(b.Update[0].Nr) ??
                           new Kto(new KtoArgs(b.Update[0].Nr, ""));
                var haben = konto.GetValueOrDefault(b.Update[1].Nr) ??
                            new Kto(new KtoArgs(b.Update[1].Nr, ""));
                // If either side is an opening-balance account (Saldenvorträge), the whole booking
                // goes into the opening-balance pair of SaldoStruct (EB), otherwise into the year's
                // movements (JVZ).
                var ergebnisKonto = soll.HasFlag(KtoType.Eb) || haben.HasFlag(KtoType.Eb);

                foreach (var upd in b.Update)
                {
                    var kto = konto.GetValueOrDefault(upd.Nr)?.Text ?? "";
                    var saldo = ergebnisKonto
                        ? new SaldoStruct(upd.Nr, kto, upd.Soll, upd.Haben, decimal.Zero, decimal.Zero)
                        : new SaldoStruct(upd.Nr, kto, decimal.Zero, decimal.Zero, upd.Soll, upd.Haben);
                    // An account number not in the account list starts from an empty balance,
                    // since only listed accounts were added beforehand.
                    ergebnis[upd.Nr] = ergebnis.GetValueOrDefault(upd.Nr, SaldoStruct.Empty) + saldo;
                }
            }

            // Any entry still equal to default(SaldoStruct) is replaced by an all-zero balance
            // that carries its account number and text.
            for (var i = 0; i < ergebnis.Count; i++)
            {
                var nr = ergebnis.Keys.ElementAt(i);
                if (ergebnis[nr] == default(SaldoStruct))
                {
                    var kto = konto.GetValueOrDefault(nr)?.Text ?? "";
                    ergebnis[nr] = new SaldoStruct(nr, kto, decimal.Zero, decimal.Zero, decimal.Zero, decimal.Zero);
                }
            }

            _kontenSalden = ergebnis;
        }

        public SaldoLookup()
        {
            _konten = new List<Kto>();
            _kontenSalden = new SortedDictionary<long, SaldoStruct>();
        }

        public decimal GetSaldo(long nr)
        {
            if (!_kontenSalden.ContainsKey(nr))
            {
                return decimal.Zero;
            }

            return _kontenSalden[nr].Saldo;
        }

        public decimal GetSaldo(Kto? k)
        {
            if (k == null)
            {
                return decimal.Zero;
            }

            return GetSaldo(k.Nummer);
        }

        /// <summary>
        /// Unlike GetSaldo, an unknown number gives default(SaldoStruct) rather than a zero value.
        /// </summary>
        public SaldoStruct GetSaldoStruct(long nr)
        {
            if (!_kontenSalden.ContainsKey(nr))
            {
                return default;
            }

            return _kontenSalden[nr];
        }

        public SaldoStruct GetSaldoStruct(Kto k)
        {
            return GetSaldoStruct(k.Nummer);
        }

        public decimal GetUStZahllast()
        {
            return _konten.Where(x => x.IsUstZahllast()).Sum(GetSaldo);
        }

        public IEnumerator<SaldoStruct> GetEnumerator()
        {
            return _kontenSalden.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// True only when the number is present and at least one of the four opening or
        /// current-year sums is nonzero, so a listed account without movements gives false.
        /// </summary>
        public bool ContainsNummer(long kNummer)
        {
            if (_kontenSalden.ContainsKey(kNummer))
            {
                return _kontenSalden[kNummer].EbS != default || _kontenSalden[kNummer].EbH != default || _kontenSalden[kNummer].JvzH != default || _kontenSalden[kNummer].JvzS != default;
            }

            return false;
        }
    }
}
