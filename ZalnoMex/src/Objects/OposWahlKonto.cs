/*
 * Holds one amount with an account number, a calendar date without time-of-day, and text.
 */
using ZalnoMex.BaseObjects;
using NodaTime;
namespace ZalnoMex.Objects;

public class OposWahlKonto
{
    public decimal Betrag { get; set; }
    public long KontoNr { get; set; }
    public LocalDate Datum { get; set;  }
    public string Text { get; set;  }
}
