/*
 * Holds eighteen phone-number strings for one contact as an immutable record that can be stored in
 * MongoDB and serialized with protobuf-net. Values are set through the constructor or with
 * init-only setters, and value equality compares all eighteen numbers.
 */
using MessagePack;
using MongoDB.Bson.Serialization.Attributes;
using ProtoBuf;

namespace ZalnoMex.BaseObjects;

/// <summary>
/// SkipConstructor means protobuf-net deserialization never runs the constructor, so a number
/// absent from the payload stays null instead of "". Extra elements in a MongoDB document are
/// ignored on read.
/// </summary>
[ProtoContract(SkipConstructor = true), BsonIgnoreExtraElements]
public record TelefonNummern
{
    /// <summary>
    /// Every parameter defaults to "", so new TelefonNummern(mobil: "123") gives Mobil "123" and an
    /// empty string for the other seventeen numbers.
    /// </summary>
    public TelefonNummern(string assistent = "",
        string geschaeftl = "",
        string geschaeftl2 = "",
        string faxGeschaeftl = "",
        string rueckmeldung = "",
        string auto = "",
        string firma = "",
        string privat = "",
        string privat2 = "",
        string faxPrivat = "",
        string isdn = "",
        string mobil = "",
        string weitere = "",
        string weiteresFax = "",
        string pager = "",
        string haupt = "",
        string funkruf = "",
        string texttelefon = "")
    {
        Assistent = assistent;
        Geschaeftl = geschaeftl;
        Geschaeftl2 = geschaeftl2;
        FaxGeschaeftl = faxGeschaeftl;
        Rueckmeldung = rueckmeldung;
        Auto = auto;
        Firma = firma;
        Privat = privat;
        Privat2 = privat2;
        FaxPrivat = faxPrivat;
        Isdn = isdn;
        Mobil = mobil;
        Weitere = weitere;
        WeiteresFax = weiteresFax;
        Pager = pager;
        Haupt = haupt;
        Funkruf = funkruf;
        Texttelefon = texttelefon;
    }

    /// <summary>
    /// Tags 1 to 18 identify each property on the wire, so renumbering one breaks reading
    /// previously serialized data.
    /// </summary>
    [ProtoMember(1)]
    public string Assistent { get; init; }


    [ProtoMember(2)]
    public string Geschaeftl { get; init; }


    [ProtoMember(3)] public string Geschaeftl2 { get; init; }


    [ProtoMember(4)] public string FaxGeschaeftl { get; init; }

    [ProtoMember(5)] public string Rueckmeldung { get; init; }

    [ProtoMember(6)] public string Auto { get; init; }

    [ProtoMember(7)] public string Firma { get; init; }

    [ProtoMember(8)] public string Privat { get; init; }

    [ProtoMember(9)] public string Privat2 { get; init; }

    [ProtoMember(10)] public string FaxPrivat { get; init; }

    [ProtoMember(11)] public string Isdn { get; init; }


    [ProtoMember(12)]
    public string Mobil { get; init; }


    [ProtoMember(13)] public string Weitere { get; init; }

    [ProtoMember(14)] public string WeiteresFax { get; init; }

    [ProtoMember(15)] public string Pager { get; init; }

    [ProtoMember(16)] public string Haupt { get; init; }

    [ProtoMember(17)] public string Funkruf { get; init; }

    [ProtoMember(18)] public string Texttelefon { get; init; }


    /// <summary>
    /// Std returns whatever Geschaeftl holds. It has no backing field and no ProtoMember tag, and
    /// BsonIgnore keeps it out of MongoDB.
    /// </summary>
    [BsonIgnore] public string Std => Geschaeftl;
}
