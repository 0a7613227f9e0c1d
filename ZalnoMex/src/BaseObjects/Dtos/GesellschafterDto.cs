using ProtoBuf;

namespace ZalnoMex.BaseObjects.Dtos;
/// <summary>
/// Konvertiert Gesellschafter von und zu Protobuff
/// </summary>
[ProtoContract]
public sealed class GesellschafterDto
{
    /// <summary>
    /// Erstellt einen leeren <see cref="T:ZalnoMex.BaseObjects.Dtos.GesellschafterDto" />
    /// </summary>
    public GesellschafterDto()
    {
        // Starts with an empty list so Equals and GetHashCode never see null.
        Gesell = new List<(AdresseDto Adr, decimal Anteil)>();
    }

    /// <summary>
    /// Erstellt einen <see cref="T:ZalnoMex.BaseObjects.Dtos.GesellschafterDto" /> anhand <see cref="T:ZalnoMex.BaseObjects.Gesellschafter" />
    /// </summary>
    public GesellschafterDto(Gesellschafter gesellschafter)
    {
        // Each shareholder becomes one (address DTO, share) tuple in the shareholder list's
        // enumeration order, and that order is what Equals compares later.
        Gesell = gesellschafter.Select(x => (new AdresseDto(x.Person), x.Anteil)).ToList();
    }


    /// <summary>
    /// Gesellschafter - Kontaktinformationen - Anteil
    /// </summary>
    [ProtoMember(1)]
    public List<(AdresseDto Adr, decimal Anteil)> Gesell { get; set; }

    /// <summary>
    /// Wandelt <see cref="Gesell"/> to <see cref="Gesellschafter"/>
    /// </summary>
    public Gesellschafter ToGesellschafter()
    {
        // Empty list yields a Gesellschafter built from no entries.
        return new Gesellschafter(Gesell.Select(x => (x.Adr.ToAdresse(), x.Anteil)));
    }

    /// <inheritdoc />
    public override int GetHashCode() => Gesell.Aggregate(0, (hash, x) => HashCode.Combine(hash, x));

    /// <inheritdoc />
    public override bool Equals(object obj)
    {
        if (obj is null)
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        return obj is GesellschafterDto dto && Equals(dto);
    }

    /// <summary>
    /// Two DTOs are equal only when their entries match pairwise in the same order, so the same
    /// shareholders in a different order are unequal.
    /// </summary>
    private bool Equals(GesellschafterDto other)
    {
        return Gesell.SequenceEqual(other.Gesell);
    }
}
