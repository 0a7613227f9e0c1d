/*
 * Positional record holding a number, a decimal Umsatz, a text and a list of GuvUnterposten
 * entries.
 */
#nullable disable

using System.Collections.Generic;

namespace ZalnoMex.Auswertung.Builder.Objects;

public record GuvPosten(long Nummer, decimal Umsatz, string Text, List<GuvUnterposten> Unterposten)
{
    /// <summary>
    /// Defaults to zero, empty text and a new empty list, so Unterposten starts non-null.
    /// </summary>
    public GuvPosten() :
        this ( Nummer: 0, Umsatz: decimal.Zero, Text:"", Unterposten: new List<GuvUnterposten>() )
    {

    }
}
