using static Utilities.Extension.Extensions;
using Utilities.Extension;


#nullable disable

namespace ZalnoMex.Auswertung.Builder
{
    public class BilPosten : IPosten
    {
        public BilPosten()
        {
            Text = "";
            Betrag = new decimal[4];
            Unterstrich = new bool[4];
            Ausgabe = new bool[4];
            ShowNummer = false;
            Onummer = 0;
            Nummer = 0;
        }

        private BilPosten(BilPosten b)
        {
            Text = b.Text;
            // The field initializers have already created four-slot arrays, so CopyTo fills fresh
            // ones. A source array longer than four would throw.
            b.Betrag.CopyTo(Betrag, 0);
            b.Unterstrich.CopyTo(Unterstrich, 0);
            b.Ausgabe.CopyTo(Ausgabe, 0);
            ShowNummer = b.ShowNummer;
            Onummer = b.Onummer;
            Nummer = b.Nummer;
        }

        public string Text { get; set; }

        /// <summary>
        ///     Betrag, was im Moment der Aufruf gezogen wird. 0 - aktuell, 1 - Vormonat, 2 - Aktuelles Geschäftsjahr, 3- Vorjahr
        /// </summary>
        public decimal[] Betrag { get; } = new decimal[4];

        /// <summary>
        ///     Posten wird im Moment der Aufruf unterstrichen.
        /// </summary>
        public bool[] Unterstrich { get; } = new bool[4];

        /// <summary>
        ///     In der Ausgabe, z.B.:  _/_/_/ in der Unterstrich Fläche ausgeben.
        /// </summary>
        public bool[] Ausgabe { get; } = new bool[4];

        /// <summary>
        ///     Entspricht Nummernanzeige des Platzhalters
        /// </summary>
        public bool ShowNummer { get; set; }

        /// <summary>
        ///     Eigene Nummer
        /// </summary>
        public long Onummer { get; set; }

        /// <summary>
        ///     Trägt die Nummer des Platzhalters
        /// </summary>
        public long Nummer { get; set; }

        /// <summary>
        /// The copy owns separate arrays, so changing its amounts leaves this item untouched.
        /// </summary>
        public BilPosten Clone() => new (this);

        /// <summary>
        /// Returns endindex minus one at the first line of Text starting with '-'. Otherwise the
        /// loop ends only by an exception, for example when an empty line makes strAux[0] throw. An
        /// endindex of 1 or less then gives 0.
        /// </summary>
        private int GetBetragY()
        {
            var endindex = 0;
            while (true) {
                try {
                    var strAux = Text.GetToken(ref endindex, '\n');
                    if (strAux[0] == '-') {
                        return endindex - 1;
                    }
                }
                catch {
                    break;
                }

                endindex++;
            }

            return endindex <= 1 ? 0 : endindex - 1;
        }
    }
}
