/*
 * Carries an Abr's number and two NodaTime dates between the domain object and both protobuf and
 * MongoDB storage. Protobuf also reads and writes the DateTime members BisOld and FestseitOld
 * (tags 4 and 5), which MongoDB ignores. ToAbr runs each date pair through Help.MigrateDateTime
 * before it builds the Abr.
 */
using System;
using MongoDB.Bson.Serialization.Attributes;
using NodaTime;
using ProtoBuf;
using Utilities;
using Utilities.Extension;

namespace ZalnoMex.BaseObjects.Dtos;

[ProtoContract]
[BsonIgnoreExtraElements]
public sealed class AbrDto
{
    public AbrDto() { }

    public AbrDto(Abr abr)
    {
        Nr        = abr.Nr;
        Bis       = abr.Bis;
        Festseit  = abr.Festseit;
    }

    [BsonConstructor]
    public AbrDto(int nr, LocalDate bis, LocalDate festseit)
    {
        Nr        = nr;
        Bis       = bis;
        Festseit  = festseit;
    }

    [ProtoMember(1)]
    [BsonElement]
    public int Nr { get; }

    [ProtoMember(4)]
    [BsonIgnore]
    public DateTime BisOld { get; private set; }

    [ProtoMember(5)]
    [BsonIgnore]
    public DateTime FestseitOld { get; private set; }

    [ProtoMember(6)]
    [BsonElement]
    public LocalDate Bis { get; private set; }

    [ProtoMember(7)]
    [BsonElement]
    public LocalDate Festseit { get; private set; }

    /// <summary>
    /// The pairs returned by MigrateDateTime are written back into this DTO's own properties, so
    /// calling ToAbr changes the instance and a later Equals sees the updated Bis and Festseit.
    /// </summary>
    public Abr ToAbr()
    {
        (Bis, BisOld) = Help.MigrateDateTime(Bis, BisOld);
        (Festseit, FestseitOld) = Help.MigrateDateTime(Festseit, FestseitOld);

        return new Abr(Nr)
               {
                   Bis      = Bis
                 , Festseit = Festseit
               };
    }

    public override bool Equals(object obj)
    {
        if(obj is null) return false;

        if(ReferenceEquals(this, obj)) return true;

        return obj is AbrDto dto && Equals(dto);
    }

    /// <summary>
    /// Equals also requires a matching Nr, so equal DTOs always share this hash. The DateTime
    /// members take no part in either method.
    /// </summary>
    public override int GetHashCode() { return Nr; }

    private bool Equals(AbrDto other)
    {
        return Bis.Equals(other.Bis) && Festseit.Equals(other.Festseit) && (Nr == other.Nr);
    }
}
