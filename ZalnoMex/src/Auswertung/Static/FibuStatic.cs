/*
 * Derives ledger facts from account balances: whether the equity-group accounts have a nonzero
 * total, and the profit as the negated sum of the P&L account balances.
 */
using ZalnoMex.BaseObjects;
using Utilities.Enums;

namespace ZalnoMex.Auswertung.Static
{
    /// <summary> Class for statics methods  </summary>
    public static class FibuStatic
    {
        /// <summary> Check if dto is capitalward  </summary>
        public static bool IsKapitalges(Fst fst, IReadOnlyList<Kto> konten, IReadOnlyList<Bu> buchungen)
        {
            decimal kapital = 0.0M;

            SaldoLookup salden = new(konten, buchungen);
            foreach (Kto tempKto in konten)
            {
                if (Ktr.IsSach(tempKto.Nummer, fst.Stellen))
                {
                    long bil = tempKto.Bil;
                    // With Bilanz5 the balance code has one more digit, which is dropped so both
                    // layouts compare alike.
                    long stkDim = fst.Bilanz5 ? bil / 10L : bil;
                    // Codes below 10000 match group 211 at the tens digit (2110–2119). Longer
                    // codes match at the hundreds digit (21100–21199).
                    if (stkDim < 10000L)
                    {
                        if (stkDim / 10L == 211L)
                        {
                            kapital += salden.GetSaldo(tempKto);
                        }

                        continue;
                    }

                    if (stkDim / 100L == 211L)
                    {
                        kapital += salden.GetSaldo(tempKto);
                    }
                }
            }

            // Balances that cancel to exactly zero count the same as no such accounts.
            return kapital != 0.0M;
        }

        /// <summary>
        /// Calculates the Gewinn from the Konten with Guv > 0
        /// </summary>
        /// <param name="konten">Die Konten</param>
        /// <param name="salden">Die Salden</param>
        /// <returns>Den Gewinn</returns>
        public static decimal GetGewinn(IEnumerable<Kto> konten, SaldoLookup salden)
        {
            // Each balance is subtracted from zero, so a negative total balance gives a positive
            // profit.
            return konten
                .Where(k => k.Guv > 0L)
                .Aggregate(
                    0.0M,
                    (current, k) =>
                        current - salden.GetSaldo(k));
        }
    }
}
