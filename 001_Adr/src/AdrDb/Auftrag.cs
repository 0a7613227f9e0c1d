namespace AdrDb;

/// <summary>
/// An order, offer or invoice of the order entry (RechView returns the chosen one).
/// </summary>
public sealed record Auftrag
{
    public Guid Id { get; init; }
}
