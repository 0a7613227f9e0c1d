/*
 * Carries a booking (Bu) in a flat form that both protobuf and MongoDB BSON can store, and turns
 * it back into a Bu. The Bu constructor flattens value objects: the amount becomes its EUR value
 * plus currency and rate, and the counter account is split into its base number and explicit tax
 * key. Each LocalDate also gets a DateTime twin that only protobuf carries. ToBu reverses this
 * after passing each date pair through Help.MigrateDateTime, building BuArgs and then a Bu.
 * Equals, GetHashCode, Filter and Sort provide comparison, text search and column sort keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MongoDB.Bson;
using Utilities;
using Utilities.Enums;
using NodaTime;
using ProtoBuf;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.IdGenerators;
using Utilities.Extension;
using ZalnoMex.Interfaces;
using ZalnoMex.ValueObjects;

namespace ZalnoMex.BaseObjects.Dtos
{
    /// <summary>
    /// Protobuf matches members by their ProtoMember numbers and BSON by element names, so changing
    /// either breaks reading data written earlier.
    /// </summary>
    [ProtoContract, BsonIgnoreExtraElements]
public sealed class BuDto : IOwnerMandant
{
    /// <summary>
    /// Initialized here because the parameterless constructor does not assign it, so Equals can
    /// still call SequenceEqual on it.
    /// </summary>
    [ProtoMember(30), BsonElement] public List<UpdateKonto> Update { get; set; } = new List<UpdateKonto>();

    public BuDto(Bu bu)
    {
        OwnerId = bu.OwnerId;
        MandantId = bu.MandantId;
        Abr = bu.Abr;
        Kreis2 = bu.Kreis2;
        // The counter account is stored without its explicit tax key, which goes to ExplicitStk;
        // when BuTypes holds MwSteuerPositionenArray that key is stored as 0 whatever GgKonto
        // carries.
        GgKonto = bu.GgKonto.WithoutExplicitStk;
        ExplicitStk = bu.HasFlag(BuTypes.MwSteuerPositionenArray)
                          ? (byte)0
                          : bu.GgKonto.ExplicitStk;
        Konto = bu.Konto;
        Kst = bu.Kst;
        SkKonto = bu.SkKonto;
        Kreis = bu.Kreis;
        Kz = bu.Kz;
        DtaKto = bu.DtaKto;
        DtaGgk = bu.DtaGgk;
        Iban = bu.Iban;
        Anlage = bu.Anlage;
        AuszifferKto = bu.AuszifferKto;
        AuszifferGgk = bu.AuszifferGgk;
        BuTypes = bu.BuTypes;
        ImplicitStk = bu.ImplicitStk;
        UstId = bu.UstId;
        Update = bu.Update;
        DtaTxt = bu.DtaTxt;
        Beleg2 = bu.Beleg2;
        Beleg = bu.Beleg;
        Comment = bu.Comment;
        Kstv = bu.Kstv;
        AutoUstk = bu.AutoUstk;
        Stellen = bu.Stellen;
        Date = bu.Date;
        Faellig = bu.Faellig;
        RechDatum = bu.RechDatum;
        // Only the EUR amount is kept, with currency and rate beside it, so BuchungsBetrag.FromEur
        // in ToBu can rebuild the amount from these three.
        Waehrung = bu.Betrag.Waehrung;
        Betrag = bu.Betrag.InEur;
        Skonto = bu.Skonto;
        SteuerS = bu.SteuerS;
        SteuerH = bu.SteuerH;
        Wechselkurs = bu.Betrag.Wechselkurs;
        Id = bu.Id.EnsureId();
        BlazorNummer = bu.BlazorNummer;
        // The DateTime twins mirror the LocalDates for protobuf fields 50 to 52;
        // ToDateTimeUnspecified gives midnight of that day with Kind Unspecified.
        DateOld = Date.ToDateTimeUnspecified();
        FaelligOld = Faellig.ToDateTimeUnspecified();
        RechDatumOld = RechDatum.ToDateTimeUnspecified();
        // ToList gives the DTO a list of its own, so adding to or removing from it does not change
        // the Bu's collection.
        Dokumente = bu.Dokumente.ToList();
    }

    /// <summary>
    /// Empty state for deserializers: zero numbers, empty strings and Guids, DateTime.MinValue for
    /// the twins and Konstanten.MinDate for the LocalDates; Update keeps its initializer's empty
    /// list.
    /// </summary>
    public BuDto()
    {
        OwnerId = Guid.Empty;
        MandantId = Guid.Empty;
        Abr = 0;
        Kreis2 = 0;
        GgKonto = 0;
        Konto = 0;
        Kst = 0;
        SkKonto = 0;
        Kreis = 0;
        Kz = 0;
        DtaKto = 0;
        DtaGgk = 0;
        Iban = String.Empty;
        Anlage = 0;
        AuszifferKto = 0;
        AuszifferGgk = 0;
        BuTypes = BuTypes.None;
        ImplicitStk = 0;
        UstId = String.Empty;
        DtaTxt = String.Empty;
        Beleg2 = String.Empty;
        Beleg = String.Empty;
        Comment = String.Empty;
        Kstv = String.Empty;
        AutoUstk = 0;
        Stellen = 0;
        DateOld = DateTime.MinValue;
        FaelligOld = DateTime.MinValue;
        RechDatumOld = DateTime.MinValue;
        Date = Konstanten.MinDate;
        Faellig = Konstanten.MinDate;
        RechDatum = Konstanten.MinDate;
        Waehrung = String.Empty;
        Betrag = 0;
        Skonto = 0;
        SteuerS = 0;
        SteuerH = 0;
        Wechselkurs = 0;
        Id = Guid.Empty;
        BlazorNummer = 0;
        Dokumente = new List<Guid>();
    }

    // Buch
    [ProtoMember(1), BsonElement] public int Abr { get; set; }
    [ProtoMember(2), BsonElement] public int Kreis2 { get; set; }
    [ProtoMember(4), BsonElement] public long GgKonto { get; set; }
    [ProtoMember(70), BsonElement] public byte ExplicitStk { get; set; }
    [ProtoMember(5), BsonElement] public long Konto { get; set; }
    [ProtoMember(6), BsonElement] public int Kst { get; set; }
    [ProtoMember(7), BsonElement] public long SkKonto { get; set; }
    [ProtoMember(8), BsonElement] public int Kreis { get; set; }
    [ProtoMember(9), BsonElement] public int Kz { get; set; }
    [ProtoMember(10), BsonElement] public long DtaKto { get; set; }
    [ProtoMember(11), BsonElement] public long DtaGgk { get; set; }
#nullable enable
    [ProtoMember(12), BsonElement] public string Iban { get; set; }
#nullable restore
    [ProtoMember(13), BsonElement] public int Anlage { get; set; }
    [ProtoMember(15), BsonElement] public int AuszifferKto { get; set; }
    [ProtoMember(16), BsonElement] public int AuszifferGgk { get; set; }
    /// <summary>
    /// Stored under the element name KtoFlag, as ImplicitStk is under Ustk and Beleg under beleg;
    /// renaming these element names breaks reading existing documents.
    /// </summary>
    [ProtoMember(17), BsonElement("KtoFlag")] public BuTypes BuTypes { get; set; }
    [ProtoMember(18), BsonElement("Ustk")] public int ImplicitStk { get; set; }
    [ProtoMember(29), BsonElement] public string? UstId { get; set; }
    [ProtoMember(32), BsonElement] public string? DtaTxt { get; set; }
    [ProtoMember(33), BsonElement] public string? Beleg2 { get; set; }
    [ProtoMember(34), BsonElement("beleg")] public string? Beleg { get; set; }
    [ProtoMember(35), BsonElement] public string? Comment { get; set; }
    [ProtoMember(36), BsonElement] public string? Kstv { get; set; }
    [ProtoMember(37), BsonElement] public byte AutoUstk { get; set; }
    [ProtoMember(38), BsonElement] public byte Stellen { get; set; }

    /// <summary>
    /// BsonIgnore keeps the DateTime twins out of MongoDB, which stores only the LocalDate fields;
    /// protobuf carries both under separate numbers.
    /// </summary>
    [ProtoMember(50), BsonIgnore] public DateTime DateOld { get; set; }
    [ProtoMember(150), BsonElement] public LocalDate Date { get; set; }
    [ProtoMember(51), BsonIgnore] public DateTime FaelligOld { get; set; }
    [ProtoMember(151), BsonElement] public LocalDate Faellig { get; set; }
    [ProtoMember(52), BsonIgnore] public DateTime RechDatumOld { get; set; }
    [ProtoMember(152), BsonElement] public LocalDate RechDatum { get; set; }

    [ProtoMember(53), BsonElement] public string Waehrung { get; set; }
    /// <summary>
    /// The EUR amount, stored in MongoDB as Decimal128.
    /// </summary>
    [ProtoMember(55), BsonElement, BsonRepresentation(BsonType.Decimal128)] public decimal Betrag { get; set; }
    [ProtoMember(56), BsonElement] public decimal Skonto { get; set; }
    [ProtoMember(57), BsonElement] public decimal SteuerS { get; set; }
    [ProtoMember(58), BsonElement] public decimal SteuerH { get; set; }
    [ProtoMember(59), BsonElement] public decimal Wechselkurs { get; set; }

    [ProtoMember(60), BsonElement] public List<Guid> Dokumente { get; set; }

    [ProtoMember(1001), BsonId(IdGenerator = typeof(GuidGenerator))]
    public Guid Id { get; set; }

    [ProtoMember(1002), BsonElement]
    public int BlazorNummer { get; set; }

    /// <summary>
    /// With no ProtoMember, owner and mandant travel only through BSON.
    /// </summary>
    [BsonElement] public Guid OwnerId { get; set; }
    [BsonElement] public Guid MandantId { get; set; }

    /// <summary>
    /// Takes BSON elements that match no property; it has no protobuf number.
    /// </summary>
    [BsonExtraElements] public BsonDocument? CatchAll { get; set; }

    /// <summary>
    /// Each date pair's two results are written back to the properties, so calling ToBu also
    /// changes this DTO's date fields. Core values go into BuArgs and Bu.TryGetBu, and the fields
    /// BuArgs lacks are set on the resulting Bu.
    /// </summary>
    public Bu ToBu()
    {
        (Date, DateOld) = Help.MigrateDateTime(Date, DateOld);
        (Faellig, FaelligOld) = Help.MigrateDateTime(Faellig, FaelligOld);
        (RechDatum, RechDatumOld) = Help.MigrateDateTime(RechDatum, RechDatumOld);

        // Gegenkonto.From joins GgKonto and ExplicitStk under the Stellen count, and
        // BuchungsBetrag.FromEur rebuilds the amount, reversing the split made in the Bu
        // constructor.
        var args = new BuArgs(Stellen, Konto, Gegenkonto.From(Stellen, GgKonto, ExplicitStk),
                              BuchungsBetrag.FromEur(Betrag, Waehrung, Wechselkurs), Date, Abr)
            {
                Kreis2 = Kreis2,
                Kst = Kst,
                Kreis = Kreis,
                Kz = Kz,
                DtaKto = DtaKto,
                DtaGgk = DtaGgk,
                Iban = Iban,
                UstId = UstId,
                DtaTxt = DtaTxt,
                Beleg2 = Beleg2,
                Beleg = Beleg,
                Comment = Comment,
                Kstv = Kstv,
                Stellen = Stellen,
                RechDatum = RechDatum,
                Skonto = Skonto,
                Anlage = Anlage,
                AuszifferKto = AuszifferKto,
                AuszifferGgk = AuszifferGgk,
                Update = Update
            }; 
        // The Id is passed separately so the rebuilt Bu keeps this DTO's Id.
        var bu = new Bu(Bu.TryGetBu(args).Value, Id)
                    {
                        OwnerId = OwnerId,
                        MandantId = MandantId,
                        BuTypes = BuTypes,
                        SteuerS = SteuerS,
                        SteuerH = SteuerH,
                        BlazorNummer = BlazorNummer,
                        Faellig = Faellig,
                        AutoUstk = AutoUstk,
                        SkKonto = SkKonto,
                        ImplicitStk = ImplicitStk,
                        Dokumente = Dokumente
                    };

        return bu;
    }

    /// <summary>
    /// Only an object of exactly this runtime type can be equal; the field comparison is in the
    /// private overload.
    /// </summary>
    public override bool Equals(object? obj)
    {
        if (obj is null)
            return false;

        if (ReferenceEquals(this, obj))
            return true;

        if (obj.GetType() != GetType())
            return false;

        return Equals((BuDto)obj);
    }

    public override int GetHashCode()
    {
        // Hashes a subset of the fields Equals compares, so equal DTOs still get equal hashes.
        return HashCode.Combine(Abr, Konto, GgKonto, Betrag, Date, BlazorNummer);
    }

    /// <summary>
    /// Case-insensitive substring search over Comment, Beleg and the decimal text of Konto and
    /// GgKonto; a null or blank filter matches everything. For example, filter 120 matches Konto
    /// 41200, since 41200 contains 120.
    /// </summary>
    public bool Filter(string? filter)
    {
        if (string.IsNullOrWhiteSpace(filter))
            return true;

        if (Comment != null && Comment.Contains(filter, StringComparison.InvariantCultureIgnoreCase))
            return true;

        if (Beleg != null && Beleg.Contains(filter, StringComparison.InvariantCultureIgnoreCase))
            return true;

        if (Konto.ToString().Contains(filter, StringComparison.InvariantCultureIgnoreCase))
            return true;

        if (GgKonto.ToString().Contains(filter, StringComparison.InvariantCultureIgnoreCase))
            return true;

        return false;
    }

    /// <summary>
    /// Returns the key for the chosen column as a boxed value; BlazorNummer, Nummer and any
    /// unlisted column all use BlazorNummer, and a null Beleg becomes an empty string.
    /// </summary>
    public object Sort(SortColumn sortColumn) =>
        sortColumn switch
        {
            SortColumn.BlazorNummer => BlazorNummer,
            SortColumn.Betrag => Betrag,
            SortColumn.Datum => Date,
            SortColumn.Text => Comment,
            SortColumn.Nummer => BlazorNummer,
            SortColumn.GegenKto => GgKonto,
            SortColumn.Konto => Konto,
            SortColumn.Beleg => Beleg ?? string.Empty,
            _ => BlazorNummer
        };

    /// <summary>
    /// Lists are compared element by element in order; Id, OwnerId, MandantId, Stellen and the
    /// DateTime twins take no part, so two DTOs with different Ids can be equal.
    /// </summary>
    private bool Equals(BuDto bu)
    {
        return Abr == bu.Abr && Anlage == bu.Anlage && AuszifferGgk == bu.AuszifferGgk && AuszifferKto == bu.AuszifferKto
               && AutoUstk == bu.AutoUstk && Beleg2 == bu.Beleg2 && Beleg == bu.Beleg && Betrag == bu.Betrag
               && Comment == bu.Comment && Date == bu.Date && DtaGgk == bu.DtaGgk && DtaKto == bu.DtaKto
               && DtaTxt == bu.DtaTxt && Faellig == bu.Faellig && BuTypes == bu.BuTypes && GgKonto == bu.GgKonto
               && Iban == bu.Iban && Konto == bu.Konto && Kreis == bu.Kreis && Kreis2 == bu.Kreis2 && Kst == bu.Kst
               && Kz == bu.Kz && RechDatum == bu.RechDatum && Skonto == bu.Skonto && SkKonto == bu.SkKonto
               && Update.SequenceEqual(bu.Update) && UstId == bu.UstId
               && ImplicitStk == bu.ImplicitStk && Kstv == bu.Kstv && SteuerH == bu.SteuerH && SteuerS == bu.SteuerS
               && BlazorNummer == bu.BlazorNummer && Dokumente.SequenceEqual(bu.Dokumente)
               && Waehrung == bu.Waehrung && Wechselkurs == bu.Wechselkurs && ExplicitStk == bu.ExplicitStk;
    }
}
}
