/*
 * Returns the BWA items of fiscal year tempWj from the earliest stored period ending on or after
 * abrEnde, or an empty list.
 */
using ZalnoMex.BaseObjects;
using Utilities;

namespace ZalnoMex.Auswertung.Static
{
    public static class Bwa
    {
        public static ValueList<BwaPosten> Load(Fst fst, NodaTime.LocalDate abrEnde, long tempWj)
        {
            return fst.BwaData.Where(d => d.Wj == tempWj && d.AbrEnde >= abrEnde).OrderBy(d => d.AbrEnde).FirstOrDefault()?.Posten ??
                   ValueList<BwaPosten>.Empty;
        }
    }
}
