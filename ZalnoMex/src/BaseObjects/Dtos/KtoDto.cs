/*
 * Carries a Kto as a protobuf and BSON record and rebuilds it with ToKto. The Kto constructor
 * normalizes the data on the way in: an empty address is stored as null, Festschreiben is raised
 * to at least Konstanten.MinDate, and the Id passes through EnsureId. Protobuf data can bring the
 * lock date in FestschreibenOld, which is kept out of BSON, and ToKto reconciles it with
 * Festschreiben before it builds the Kto.
 */
using ZalnoMex.Interfaces;
using Utilities.Enums;
using Utilities.Extension;
using NodaTime;
using Utilities;
using MongoDB.Bson.Serialization.IdGenerators;

namespace ZalnoMex.BaseObjects.Dtos;

[ProtoContract]
[BsonIgnoreExtraElements]
public sealed class KtoDto : IOwnerMandant
{
    public KtoDto()
    {
        OwnerId = Guid.Empty;
        MandantId = Guid.Empty;
        Text = "";
        Adr = new AdresseDto();
        Anlagen = [];
        FestschreibenOld = DateTime.MinValue;
        Festschreiben = Konstanten.MinDate;
        // Each DTO made this way gets its own Id rather than an empty Guid.
        Id = Guid.NewGuid();
    }

    public KtoDto(Kto kto)
    {
        OwnerId = kto.OwnerId;
        MandantId = kto.MandantId;
        Nummer = kto.Nummer;
        Text = kto.Text;
        Ustk = kto.Ustk;
        Types = kto.Types;
        Kst = kto.Kst;
        Bil = kto.Bil;
        Guv = kto.Guv;
        Bwa = kto.Bwa;
        Euer4 = kto.Euer4;
        var adr = new AdresseDto(kto.Adr);
        // Null stands for no address, and ToKto turns it back into a new Adresse.
        Adr = adr.Empty() ? null : adr;
        Anlagen = kto.Anlagen.Select(x => new AnlageDto(x)).ToList();
        Festschreiben = LocalDate.Max(kto.Festschreiben, Konstanten.MinDate);
        Id = kto.Id.EnsureId();
    }

    /// <summary>Kontonummer im Mandanten</summary>
    [ProtoMember(1)]
    [BsonElement]
    public long Nummer { get; set; }

    /// <summary>Kontobezeichnung</summary>
    [ProtoMember(2)]
    [BsonElement]
    public string Text { get; set; }

    /// <summary>
    /// ProtoMember numbers identify fields in stored data, so renumbering or reusing one makes old
    /// data load into the wrong property.
    /// </summary>
    [ProtoMember(4)]
    [BsonElement]
    public byte Ustk { get; set; }

    /// <summary>
    /// Stored in BSON under the name KtoFlag, so changing that name would stop existing documents
    /// from filling Types.
    /// </summary>
    [ProtoMember(5)]
    [BsonElement("KtoFlag")]
    public KtoType Types { get; set; }

    [ProtoMember(7)]
    [BsonElement]
    public long Kst { get; set; }

    [ProtoMember(9)]
    [BsonElement]
    public long Bil { get; set; }

    [ProtoMember(10)]
    [BsonElement]
    public long Guv { get; set; }

    [ProtoMember(11)]
    [BsonElement]
    public long Bwa { get; set; }

    [ProtoMember(12)]
    [BsonElement]
    public int Euer4 { get; set; }

    [ProtoMember(22, IsRequired = true)]
    [BsonElement]
    public AdresseDto? Adr { get; set; }

    [ProtoMember(23)]
    [BsonElement]
    public List<AnlageDto> Anlagen { get; set; }

    [ProtoMember(24)]
    [BsonIgnore]
    public DateTime FestschreibenOld { get; set; }

    [ProtoMember(25)]
    [BsonElement]
    public LocalDate Festschreiben { get; set; }

    [ProtoMember(100)]
    [BsonId(IdGenerator = typeof(GuidGenerator))]
    public Guid Id { get; set; }
    [BsonElement] public Guid MandantId { get; set; }
    [BsonElement] public Guid OwnerId { get; set; }

    /// <summary>
    /// Writes the migrated values back into this DTO's own date properties, so calling ToKto
    /// changes the DTO; only Festschreiben reaches the Kto.
    /// </summary>
    public Kto ToKto()
    {
        // In MigrateDateTime FestschreibenOld ↔ Festschreiben
        (Festschreiben, FestschreibenOld) = Help.MigrateDateTime(Festschreiben, FestschreibenOld);

        return new Kto
        {
            OwnerId = OwnerId,
            MandantId = MandantId,
            Nummer = Nummer,
            Text = Text,
            Ustk = Ustk,
            Types = Types,
            Kst = Kst,
            Bil = Bil,
            Guv = Guv,
            Bwa = Bwa,
            Euer4 = Euer4,
            Adr = Adr?.ToAdresse() ?? new Adresse(),
            Anlagen = Anlagen.Select(x => x.ToAnlage()).ToList(),
            Festschreiben = Festschreiben,
            Id = Id
        };
    }

    public override bool Equals(object? obj)
    {
        if(ReferenceEquals(null, obj)) return false;
        if(ReferenceEquals(this, obj)) return true;
        return obj is KtoDto dto && Equals(dto);
    }

    /// <summary>
    /// Hashes only Nummer, which stays consistent with Equals because equal DTOs always share
    /// Nummer.
    /// </summary>
    public override int GetHashCode()
    {
        return Nummer.GetHashCode();
    }

    private bool Equals(KtoDto other)
    {
        // Id, OwnerId, MandantId and FestschreibenOld are not compared. A null Adr counts as an
        // empty AdresseDto, so a null address and an empty one are equal.
        return Nummer == other.Nummer && Text == other.Text && Ustk == other.Ustk
            && Types == other.Types && Kst == other.Kst && Bil == other.Bil
            && Guv == other.Guv && Bwa == other.Bwa && Euer4 == other.Euer4
            && (Adr ?? new AdresseDto()).Equals(other.Adr ?? new AdresseDto())
            && Anlagen.SequenceEqual(other.Anlagen) && Festschreiben.Equals(other.Festschreiben);
    }
}
