/*
 * Carries a Kst in a form that protobuf and BSON can store, and turns it back into a Kst with
 * ToKst.
 */
using Utilities.Extension;
using ZalnoMex.Objects;

namespace ZalnoMex.BaseObjects.Dtos;

[ProtoContract]
[BsonIgnoreExtraElements]
public sealed class KstDto
{
    /// <summary>
    /// Copies Kstv into a new list, so later changes to the Kst's collection do not reach the DTO.
    /// </summary>
    public KstDto(Kst kst)
    {
        Nummer = kst.Nummer;
        Text = kst.Text;
        Kstv = kst.Kstv.ToList();
    }

    public KstDto()
    {
        Text = "";
        Kstv = [];
    }

    /// <summary>
    /// The BSON driver uses this constructor when reading a document; the given list is kept as is,
    /// without copying.
    /// </summary>
    [BsonConstructor]
    public KstDto(int nummer, string text, List<KstV> kstv)
    {
        Nummer = nummer;
        Text = text;
        Kstv = kstv;
    }

    [ProtoMember(1)]
    [BsonElement]
    public int Nummer { get; }

    [ProtoMember(2)]
    [BsonElement]
    public string Text { get; }

    [ProtoMember(3)]
    [BsonElement]
    public List<KstV> Kstv { get; }

    public Kst ToKst()
    {
        return new Kst(Nummer, Text, [.. Kstv]);
    }

    public override bool Equals(object? obj)
    {
        if(ReferenceEquals(null,obj)) return false;
        if(ReferenceEquals(this,obj)) return true;
        return obj is KstDto dto && Equals(dto);
    }

    /// <summary>
    /// The hash folds in the Kstv elements, as Equals compares them element by element.
    /// </summary>
    public override int GetHashCode() => Kstv.Aggregate(HashCode.Combine(Nummer, Text), (h, v) => HashCode.Combine(h, v));

    private bool Equals(KstDto other)
    {
        // Two DTOs are equal only when their Kstv entries match in the same order.
        return Nummer==other.Nummer && Text==other.Text && Kstv.SequenceEqual(other.Kstv);
    }
}
