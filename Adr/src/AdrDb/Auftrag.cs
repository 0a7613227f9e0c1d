using AdrDb.Models;
using NodaTime;
using Utilities.Enums;

namespace AdrDb;

/// <summary>
/// An order, offer or invoice of the order entry (RechView returns the chosen one), kept by
/// AuftragService and numbered per kind. The protobuf member numbers are the file format and must
/// not be renumbered.
/// </summary>
[ProtoContract]
public sealed record Auftrag
{
    [ProtoMember(1)] public Guid Id { get; init; }

    /// <summary>
    /// Id of the address (IAdressenService) the order is for.
    /// </summary>
    [ProtoMember(2)] public Guid AdrId { get; init; }

    [ProtoMember(3)] public AuftragsArt Art { get; init; }
    [ProtoMember(4)] public long Nr { get; init; }
    [ProtoMember(5)] public LocalDate Datum { get; init; }
    [ProtoMember(6)] public List<Posten> Posten { get; init; } = [];

    public decimal Netto => Posten.Sum(x => x.Betrag);

    /// <summary>
    /// VAT per rate, rates above zero only: the rate on the net sum of its lines, rounded to cents.
    /// </summary>
    public IReadOnlyList<(decimal Satz, decimal Betrag)> UstJeSatz =>
        Posten.GroupBy(x => Satz(x.Stk)).Where(g => g.Key != 0)
            .Select(g => (g.Key, Math.Round(g.Sum(x => x.Betrag) * g.Key, 2, MidpointRounding.AwayFromZero))).ToList();

    public decimal UstBetrag => UstJeSatz.Sum(x => x.Betrag);
    public decimal Brutto => Netto + UstBetrag;

    /// <summary>
    /// Rate of a VAT key at the order date; 0 for a key the table does not have (AuftragService
    /// refuses such lines).
    /// </summary>
    public decimal Satz(byte stk) => ZalnoMex.Ust.GetPrzFromStk(stk, Datum).IfNone(0);

    private object Werte() => (Id, AdrId, Art, Nr, Datum);

    /// <summary>
    /// The lines compare by content.
    /// </summary>
    public bool Equals(Auftrag other) => other is not null && Werte().Equals(other.Werte()) && Posten.SequenceEqual(other.Posten);

    public override int GetHashCode() => Werte().GetHashCode();
}
