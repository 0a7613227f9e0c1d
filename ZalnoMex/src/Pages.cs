/*
 * Keeps page titles and start pages in two parallel lists that Add fills together, so index i
 * pairs Titel[i] with Anfang[i]; titles are stored upper-cased.
 */
using System.Collections.Generic;

namespace ZalnoMex
{
    public class Pages
    {
        public Pages()
        {
            Anfang = new List<int>();
            Titel = new List<string>();
        }

        public List<int> Anfang { get; }

        public List<string> Titel { get; }

        public void Add(string sTitel, int iAnfang)
        {
            Anfang.Add(iAnfang);
            Titel.Add(sTitel.ToUpper());
        }

        /// <summary>
        /// Both lookups compare exactly against the upper-cased titles, so callers must pass
        /// upper-case text; GetPage returns the page of the first matching title, or 1 when none
        /// matches.
        /// </summary>
        public int GetPage(string sTitel)
        {
            for (var i = 0; i < Anfang.Count; i++)
            {
                if (Titel[i] == sTitel)
                {
                    return Anfang[i];
                }
            }

            return 1;

        }

        public bool Contains(string sTitel)
        {
            for (var i = 0; i < Anfang.Count; i++)
            {
                if (sTitel == Titel[i])
                {
                    return true;
                }
            }

            return false;
        }
    }
}
