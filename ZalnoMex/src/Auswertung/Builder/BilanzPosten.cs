/*
 * Holds one balance position with three numbers and four amounts.
 */
using ZalnoMex.BaseObjects;
using Newtonsoft.Json;
using Utilities.Enums;
using Utilities.Extension;
using static Utilities.Extension.Extensions;
using Utilities.Results;

namespace ZalnoMex.Auswertung.Builder;

public class BilanzPosten : IPosten
{
    public BilanzPosten()
    {
        // The property has no setter, but the four slots remain writable.
        Betrag = new decimal[4];
    }

    public decimal[] Betrag { get; }

    public long Qnummer { get; set; }

    public long Onummer { get; set; }

    public long Nummer { get; set; }
}
