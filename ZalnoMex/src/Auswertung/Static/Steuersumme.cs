/*
 * Totals tax account balances by account flag, over the whole period through SaldoLookup and for
 * settlement AktAbrNr through AbrSaldoLookup. An account carrying several flags adds to each
 * matching group.
 */
using ZalnoMex.BaseObjects;
using Utilities.Enums;

namespace ZalnoMex.Auswertung.Static
{
    public static class Steuersumme
    {
        public static (decimal, decimal, decimal, decimal, decimal, decimal)
            GetSteuersummen(Fst fst, IReadOnlyList<Bu> buchungen, IReadOnlyList<Kto> konten)
        {
            byte abrNr = fst.AktAbrNr;
            decimal mst = 0.0M;
            decimal mstAbr = 0.0M;
            decimal vorauszahlungJ = 0.0M;
            decimal vorauszahlungJfr = 0.0M;
            decimal mstJfr = 0.0M;
            decimal vorauszahlungJ2 = 0.0M;
            SaldoLookup salden = new(konten, buchungen);
            AbrSaldoLookup abrSalden = new(fst, konten, buchungen);
            foreach (Kto tempKto in konten)
            {
                if (tempKto.HasFlag(KtoType.Mst))
                {
                    mst += salden.GetSaldo(tempKto);
                    mstAbr += abrSalden.GetSaldo(tempKto, abrNr);
                }

                if (tempKto.HasFlag(KtoType.Vorsteuer))
                {
                    vorauszahlungJ += salden.GetSaldo(tempKto);
                    vorauszahlungJ2 += abrSalden.GetSaldo(tempKto, abrNr);
                }

                if (tempKto.HasFlag(KtoType.Soli))
                {
                    vorauszahlungJfr += salden.GetSaldo(tempKto);
                    mstJfr += abrSalden.GetSaldo(tempKto, abrNr);
                }
            }

            // Each pair puts the settlement value before the full value: Mst, then Vorsteuer, then
            // Soli. Note that mstJfr holds the Soli settlement value.
            return (mstAbr, mst, vorauszahlungJ2, vorauszahlungJ, mstJfr, vorauszahlungJfr);
        }
    }
}
