/*
 * Record with a number, text and a ValueList of KstV; the two-argument constructor supplies an
 * empty list.
 */
using ZalnoMex.Objects;
using Utilities;

namespace ZalnoMex.BaseObjects
{
     public record Kst( int Nummer, string Text, ValueList<KstV> Kstv )
     {
          public Kst(int nummer, string text ) : this(nummer, text, ValueList<KstV>.Empty) {}
     }
}
