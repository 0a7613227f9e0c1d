/*
 * Holds one row with two amounts (Vor and Haupt), their sums and several display flags. The
 * constructor starts every field at zero, false or an empty string, so no member is null.
 */
using Utilities;
using Utilities.Extension;

namespace ZalnoMex.Objects
{
    internal class KonaZeile
    {
        public KonaZeile()
        {
            Vor = decimal.Zero;
            Haupt = decimal.Zero;
            SumVor = decimal.Zero;
            SumHaupt = decimal.Zero;
            IsAktiva = false;
            UVor = false;
            UHaupt = false;
            Trenner = false;
            KeineLeerzeile = false;
            Kto = 0L;
            ShowNull = false;
            Negate = false;
            Text = "";
        }

        public long Kto { get; set; }
        public string Text { get; set; }
        public decimal Vor { get; set; }
        public decimal Haupt { get; set; }
        public bool UVor { get; set; }
        public bool UHaupt { get; set; }
        public bool Trenner { get; set; }
        public bool IsAktiva { get; set; }
        /// <summary>
        /// This is init-only, so it can be changed only in an object initializer, which runs after
        /// the constructor has set it to false.
        /// </summary>
        public bool KeineLeerzeile { get; init; }
        public bool ShowNull { get; set; }
        public bool Negate { get; }
        public decimal SumVor { get; set; }
        public decimal SumHaupt { get; set; }
    }
}
