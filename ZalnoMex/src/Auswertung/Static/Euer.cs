using ZalnoMex.BaseObjects;
using Utilities;
using Utilities.Results;

namespace ZalnoMex.Auswertung.Static
{
    /// <summary> Class for statics methods  </summary>
    public static class Euer
    {
        /// <summary>
        /// Bestimmt den Wert der Euer-Kennzahl
        /// </summary>
        /// <param name="konten">Die Konten</param>
        /// <param name="salden">Die Salden</param>
        /// <param name="posten">Die Euerkennzahl</param>
        /// <returns>Den Wert der Euerkennzahl</returns>
        public static Result<decimal> GetEuerPosWert(IReadOnlyList<Kto> konten, SaldoLookup salden, int posten)
        {
            // A single code is treated as a range of width one.
            return GetEuerPosWert(konten, salden, posten, posten);
        }

        /// <summary>
        /// Bestimmt den Wert des Euer-Bereichs
        /// </summary>
        /// <param name="konten">Die Konten</param>
        /// <param name="salden">Die Salden</param>
        /// <param name="von">Der Startkey</param>
        /// <param name="bis">Der Endkey</param>
        /// <returns>Den Wert des Euer-Bereichs</returns>
        public static Result<decimal> GetEuerPosWert(IReadOnlyList<Kto> konten, SaldoLookup salden, int von, int bis)
        {
            // Both ends must be four-digit codes 1000..9999 with von <= bis. The bis > 0 check is
            // already covered by von >= 1.
            if (von > bis || von < 1 || bis > 9999 || (von < 1000) || (bis > 0 && bis < 1000))
            {
                return Result.Fail<decimal>("Angegebene EÜR-Kennziffern ungültig.");
            }

            // Sums the balances of accounts whose four-digit code lies in the range. No match
            // gives 0.
            return Result.Ok(konten.Select(
                        tempKto => new { tempKto, euerKz = tempKto.GetEuer4() })
                    .Where(t => t.euerKz >= von && t.euerKz <= bis)
                    .Sum(t => salden.GetSaldo(t.tempKto)));
        }

        /// <summary>
        /// Matches on the last three digits of the code, without range checks.
        /// </summary>
        public static decimal GetEuerPosWert3(IReadOnlyList<Kto> konten, SaldoLookup salden, int pos)
        {
            return konten.Where(x => x.GetEuer4() % 1000 == pos).Sum(salden.GetSaldo);
        }
    }
}
