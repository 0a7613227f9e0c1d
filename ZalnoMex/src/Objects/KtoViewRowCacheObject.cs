/*
 * Holds one row as text cells, with a date, a flag and a Guid. One constructor gives a blank row;
 * the other gives a labelled row whose balance goes into Soll or Haben.
 */
using Utilities;
using Utilities.Extension;

namespace ZalnoMex.Objects
{
    public class KtoViewRowCacheObject
    {
        public KtoViewRowCacheObject()
        {
            // The date and Id start at Konstanten.MinDate and Guid.Empty, and the strings start
            // empty, so a blank row has no nulls.
            Datum = Konstanten.MinDate;
            Nr = "";
            GgKto = "";
            Text = "";
            Beleg = "";
            Stk = "";
            Soll = "";
            Haben = "";
            Ronly = false;
            Id = System.Guid.Empty;
        }

        public KtoViewRowCacheObject(string text, decimal saldo)
        {
            Datum = Konstanten.MinDate;
            Nr = "";
            GgKto = "";
            Text = text;
            Beleg = "";
            Stk = "";
            // A zero or positive saldo goes to Soll and a negative one to Haben, each as
            // saldo.Abs() formatted by Geld0(false). For example, -12.50 leaves Soll empty and
            // puts the formatted 12.50 into Haben.
            Soll = saldo >= decimal.Zero ? saldo.Abs().Geld0(false) : "";
            Haben = saldo >= decimal.Zero ? "" : saldo.Abs().Geld0(false);
            Ronly = false;
            Id = System.Guid.Empty;
        }

        public NodaTime.LocalDate Datum { get; set; }
        public string Nr { get; set; }
        public string GgKto { get; set; }
        public string Text { get; set; }
        public string Beleg { get; set; }
        public string Stk { get; set; }
        public string Soll { get; set; }
        public string Haben { get; set; }
        public bool Ronly { get; set; }
        public System.Guid Id { get; set; }
    }
}
