namespace ZalnoMex.Interfaces;

/// <summary>
/// Stored objects that belong to an owner and a client (kept in BSON only).
/// </summary>
public interface IOwnerMandant
{
    Guid OwnerId { get; set; }
    Guid MandantId { get; set; }
}
