/*
 * Record carrying an Id, Nr, Wj and Owner, mapped for protobuf, MongoDB BSON and System.Text.Json;
 * each construction draws a new Id and leaves Owner empty.
 */
using MongoDB.Bson.Serialization.Attributes;
using System.Text.Json.Serialization;

namespace ZalnoMex.Objects;

[BsonIgnoreExtraElements]
[ProtoBuf.ProtoContract]
public record MandantModel 
{
    public MandantModel()
        :this( "", 0 )
    {
    }

    public MandantModel( string nr, int wj ) 
    {
        Id    = Guid.NewGuid();
        Nr    = nr;
        Wj    = wj;
        Owner = Guid.Empty;
    }

    [ProtoBuf.ProtoMember( 1 )]
    [BsonId]
    public Guid            Id    { get; set; }

    /// <summary>
    /// Nr and Wj are stored under Name and Year in BSON and JSON.
    /// </summary>
    [ProtoBuf.ProtoMember( 2 )]
    [BsonElement( "Name" )]
    [JsonPropertyName( "Name" )]
    public string          Nr    { get; set; }

    [ProtoBuf.ProtoMember( 3 )]
    [BsonElement( "Year" )]
    [JsonPropertyName( "Year" )]
    public int             Wj    { get; set; }

    [ProtoBuf.ProtoMember( 4 )]
    public Guid          Owner { get; set; }
}
