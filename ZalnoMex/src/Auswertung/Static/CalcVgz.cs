/*
 * Builds a new Vgz from a freshly computed BWA for the current settlement month. Column 0's Jvz
 * and Avz of each item row i go under key i+1, and those of each sum row under (i+1)*100. The
 * result is flagged IsNew.
 */
using ZalnoMex.Auswertung.Builder;
using ZalnoMex.BaseObjects;

namespace ZalnoMex.Auswertung.Static
{
    /// <summary> Classfor calulating new VGZ  </summary>
    public static class CalcVgz
    {
        public static Vgz Get(Fst fst, IEnumerable<Kto> konten, IEnumerable<Bu> buchungen)
        {
            BwaBuilder bwaBuilder = new(fst, konten, buchungen);
            int abrNr = fst.GetAktAbrBis().Month;
            Vgz ret = new();
            for (int i = 0; i < bwaBuilder.NBwaPosten; i++)
            {
                ret.SetBwa(abrNr, i + 1, bwaBuilder.GetZelle(0, i).Jvz, true);
                ret.SetBwa(abrNr, i + 1, bwaBuilder.GetZelle(0, i).Avz, false);
            }

            for (int i = 0; i < bwaBuilder.NBwaSummen; i++)
            {
                // Sum rows follow the item rows in the builder, so sum i is row NBwaPosten+i. The
                // second sum, for example, goes to key 200.
                ret.SetBwa(abrNr, (i + 1) * 100, bwaBuilder.GetZelle(0, bwaBuilder.NBwaPosten + i).Jvz, true);
                ret.SetBwa(abrNr, (i + 1) * 100, bwaBuilder.GetZelle(0, bwaBuilder.NBwaPosten + i).Avz, false);
            }

            ret.IsNew = true;
            return ret;
        }
    }
}
