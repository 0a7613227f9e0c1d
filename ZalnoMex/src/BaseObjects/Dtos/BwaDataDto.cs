/*
 * Carries a BwaData's postings, AbrNr, Wj and the two period bounds in a form protobuf-net and the
 * MongoDB driver can serialize, and rebuilds BwaData through ToBwaData. One constructor gives an
 * empty instance, one converts from BwaData, and one is used by the Mongo driver.
 */
using MongoDB.Bson.Serialization.Attributes;
using ProtoBuf;
using Utilities.Extension;

namespace ZalnoMex.BaseObjects.Dtos;

[ProtoContract]
public sealed class BwaDataDto
{
    public BwaDataDto()
    {
        Posten = new List<BwaPosten>();
        AbrAn = DateTime.MinValue;
        AbrEnde = DateTime.MinValue;
        AbrNr = 0;
        Wj = 0;
    }

    public BwaDataDto(BwaData bwaData)
    {
        // ToList builds a new list, so adding or removing postings in the source collection
        // afterwards does not change this DTO; the elements themselves are shared.
        Posten = bwaData.Posten.ToList();
        AbrNr = bwaData.AbrNr;
        Wj = bwaData.Wj;
        AbrAn = bwaData.AbrAn.ToDateTimeUtc();
        AbrEnde = bwaData.AbrEnde.ToDateTimeUtc();
    }

    /// <summary>
    /// The driver passes stored values straight in, and the list is kept as given rather than
    /// copied.
    /// </summary>
    [BsonConstructor]
    public BwaDataDto(List<BwaPosten> posten, byte abrNr, long wj, DateTime abrAn, DateTime abrEnde)
    {
        Posten = posten;
        AbrNr = abrNr;
        Wj = wj;
        AbrAn = abrAn;
        AbrEnde = abrEnde;
    }


    [ProtoMember(1)]
    [BsonElement]
    public List<BwaPosten> Posten { get; }

    [ProtoMember(2)]
    [BsonElement]
    public byte AbrNr { get; }

    [ProtoMember(5)]
    [BsonElement]
    public long Wj { get; }

    [ProtoMember(6)]
    [BsonElement]
    public DateTime AbrAn { get; }

    [ProtoMember(7)]
    [BsonElement]
    public DateTime AbrEnde { get; }


    public BwaData ToBwaData()
    {
        // The time of day is dropped with Date before each bound goes through ToLocalDateSafe.
        return new BwaData(Posten, AbrNr, Wj, AbrAn.Date.ToLocalDateSafe(), AbrEnde.Date.ToLocalDateSafe());
    }

    public override bool Equals(object? obj)
    {
        if (obj is null) return false;
        if (ReferenceEquals(this, obj)) return true;
        if (obj is BwaDataDto a) return Equals(a);
        return false;
    }

    public override int GetHashCode()
    {
        // Only AbrNr is hashed; equal objects always share AbrNr, so they hash alike, while
        // objects with different Wj but the same AbrNr fall into one bucket.
        return AbrNr.GetHashCode();
    }

    private bool Equals(BwaDataDto other)
    {
        // Unlike ToBwaData, AbrAn and AbrEnde are compared including the time of day, and Posten
        // must hold equal elements in the same order.
        return AbrAn == other.AbrAn && AbrEnde == other.AbrEnde && AbrNr == other.AbrNr &&
               Posten.SequenceEqual(other.Posten) && Wj == other.Wj;
    }
}
