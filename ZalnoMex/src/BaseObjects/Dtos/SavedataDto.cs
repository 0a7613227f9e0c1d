/*
 * Bundles the bookings, the Fst, the accounts and the Param into one record for protobuf and BSON.
 * Domain code works with the Buchungen and Konten value lists. Serializers go through BuchungenDto
 * and KontenDto, which convert the data on each get and set.
 */
using Utilities.Extension;

namespace ZalnoMex.BaseObjects.Dtos;

/// <summary>
///     Die Klasse SavedataDto ermöglicht das Speichern der im Programm benutzten Objekte.
/// </summary>
[ProtoContract]
public sealed class SavedataDto
{
    public SavedataDto()
    {
        Param = new Param();
        Konten = ValueList<Kto>.Empty;
        Buchungen = ValueList<Bu>.Empty;
        // Wraps a Fst built from zeros and an empty string, so FstDto is never null on a new
        // object.
        FstDto = new FstDto(new Fst(0, 0, 0, ""));
    }

    public SavedataDto(IEnumerable<Bu> buchungen, Fst fst, IEnumerable<Kto> konten, Param param)
    {
        Buchungen = buchungen.ToValueList();
        FstDto = new FstDto(fst);
        Konten = konten.ToValueList();
        Param = param.Clone();
    }

    [ProtoMember(2)]
    [BsonElement("Buchungen")]
    public List<BuDto> BuchungenDto
    {
        get => Buchungen.Select(x => new BuDto(x)).ToList();
        set => Buchungen = value.Select(x => x.ToBu()).ToValueList();
    }

    [ProtoMember(3)]
    [BsonElement("Fst")]
    public FstDto FstDto { get; set; }

    [ProtoMember(4)]
    [BsonIgnore]
    public OldKontenData? OldKontenData {
        // Always null, so this field is never written. Its setter only serves data that still
        // holds it.
        get => null;
        set
        {
            if(value is null) return;
            Konten = value.Konten.Values.Select(x => x.ToKto()).ToValueList();
        }
    }

    [ProtoMember(5)]
    [BsonElement("Param")]
    public Param Param { get; set; }

    [ProtoMember(6)]
    [BsonElement("Konten")]
    public List<KtoDto> KontenDto
    {
        get => Konten.Select(x => new KtoDto(x)).ToList();
        // An empty list leaves Konten unchanged, so Konten already filled from OldKontenData is
        // not wiped.
        set { if(value.Any()) Konten = value.Select(x => x.ToKto()).ToValueList(); }
    }

    // werden in den Properties realisiert
    public ValueList<Bu> Buchungen { get; private set; }

    /// <summary>
    /// Builds a new Fst from FstDto on every read.
    /// </summary>
    public Fst Fst => FstDto.ToFst();
    public ValueList<Kto> Konten { get; private set; }

    /// <summary>
    /// Uses the stored value lists, so hashing the same object twice gives the same value.
    /// </summary>
    public override int GetHashCode() => HashCode.Combine(Buchungen, FstDto, Param, Konten);

    public override bool Equals(object? obj)
    {
        if(ReferenceEquals(null,obj)) return false;
        if(ReferenceEquals(this,obj)) return true;
        return obj is SavedataDto dto && Equals(dto);
    }

    private bool Equals(SavedataDto other)
    {
        // Compares through the DTO projections, so each call converts all bookings and accounts of
        // both objects.
        return BuchungenDto.SequenceEqual(other.BuchungenDto) && FstDto.Equals(other.FstDto) && Param.Equals(other.Param) && KontenDto.SequenceEqual(other.KontenDto);
    }
}
