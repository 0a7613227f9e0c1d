/*
 * A number with two dates; omitted dates default to Konstanten.MinDate.
 */
using NodaTime;
using Utilities;

namespace ZalnoMex.BaseObjects;

public record Abr(int Nr, LocalDate Bis, LocalDate Festseit)
{
   public Abr(int nr) : this(nr, Konstanten.MinDate) {}
   public Abr(int nr, LocalDate bis) : this(nr, bis, Konstanten.MinDate){}
}
