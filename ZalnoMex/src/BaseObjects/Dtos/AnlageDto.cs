/*
 * Carries one Anlage as a flat record of init-only properties that protobuf-net and the MongoDB
 * driver can serialize, with Id as the Mongo document key. The constructor that takes an Anlage
 * copies every field and turns Datum into a DateTime through ToDateTimeUtc. ToAnlage reverses the
 * copy through ToLocalDateSafe. Equality and hashing cover all fields but look only at the
 * calendar day of Datum, so a round trip that shifts the time of day still compares equal.
 */
using ProtoBuf;
using Utilities;
using Utilities.Extension;

namespace ZalnoMex.BaseObjects.Dtos
{
    [ProtoContract]
    public sealed class AnlageDto
    {
        /// <summary>
        /// Parameterless constructor for deserializers; a fresh instance has no null strings, and
        /// Datum starts at DateTime.MinValue.
        /// </summary>
        public AnlageDto()
        {
            Text = "";
            ArtKuerzel = "";
            Comment = "";
            Notiz = "";
            Datum = DateTime.MinValue;
        }

        public AnlageDto(Anlage anlage)
        {
            Nr = anlage.Nr;
            Text = anlage.Text;
            Datum = anlage.Datum.ToDateTimeUtc();
            Art = anlage.Art;
            ArtKuerzel = anlage.ArtKuerzel;
            Comment = anlage.Comment;
            Monatsregel = anlage.Monatsregel;
            Eb = anlage.Eb;
            Nd = anlage.Nd;
            AfaIdx = anlage.AfaIdx;
            Notiz = anlage.Notiz;
            // The source Id passes through EnsureId before it becomes the BsonId key, instead of
            // being copied as it is.
            Id = anlage.Id.EnsureId();
            BuchVj = anlage.BuchVj;
            Afa = anlage.Afa;
            BwEnde = anlage.BwEnde;
            Gafa = anlage.Gafa;
            Safa = anlage.Safa;
            Zugang = anlage.Zugang;
            Abgang = anlage.Abgang;
            Satz = anlage.Satz;
            Ahk = anlage.Ahk;
            Kosten = anlage.Kosten;
            SafaLfd = anlage.SafaLfd;
        }

        /// <summary>
        /// Protobuf tag numbers identify fields on the wire; changing an existing number makes
        /// earlier serialized data land in the wrong property or in none.
        /// </summary>
        [ProtoMember(1)] public int Nr { get; init; }
        [ProtoMember(2)] public string Text { get; init; }
        [ProtoMember(30)] public DateTime Datum { get; init; }
        [ProtoMember(5)] public byte Art { get; init; }
        [ProtoMember(8)] public string ArtKuerzel { get; init; }
        [ProtoMember(9)] public string Comment { get; init; }
        [ProtoMember(10)] public bool Monatsregel { get; init; }
        [ProtoMember(11)] public long Eb { get; init; }
        [ProtoMember(17)] public int Nd { get; init; }
        [ProtoMember(18)] public int AfaIdx { get; init; }
        [ProtoMember(20)] public string Notiz { get; init; }
        [ProtoMember(31)] public decimal BuchVj { get; init; }
        [ProtoMember(32)] public decimal Afa { get; init; }
        [ProtoMember(33)] public decimal BwEnde { get; init; }
        [ProtoMember(34)] public decimal Gafa { get; init; }
        [ProtoMember(35)] public decimal Safa { get; init; }
        [ProtoMember(36)] public decimal Zugang { get; init; }
        [ProtoMember(37)] public decimal Abgang { get; init; }
        [ProtoMember(38)] public decimal Satz { get; init; }
        [ProtoMember(39)] public decimal Ahk { get; init; }
        [ProtoMember(40)] public decimal Kosten { get; init; }
        [ProtoMember(41)] public decimal SafaLfd { get; init; }

        /// <summary>
        /// The same Guid is protobuf field 50 and the MongoDB _id, so it has to be unique per
        /// document within a collection.
        /// </summary>
        [ProtoMember(50)]
        [MongoDB.Bson.Serialization.Attributes.BsonId]
        public Guid Id { get; init; }

        /// <summary>
        /// Nr goes through the Anlage constructor and everything else through the object
        /// initializer; Datum is converted back with ToLocalDateSafe.
        /// </summary>
        public Anlage ToAnlage()
        {
            return new Anlage(Nr)
            {
                Text = Text,
                Datum = Datum.ToLocalDateSafe(),
                Art = Art,
                ArtKuerzel = ArtKuerzel,
                Comment = Comment,
                Monatsregel = Monatsregel,
                Eb = Eb,
                Nd = Nd,
                AfaIdx = AfaIdx,
                Notiz = Notiz,
                Id = Id,
                BuchVj = BuchVj,
                Afa = Afa,
                BwEnde = BwEnde,
                Gafa = Gafa,
                Safa = Safa,
                Zugang = Zugang,
                Abgang = Abgang,
                Satz = Satz,
                Ahk = Ahk,
                Kosten = Kosten,
                SafaLfd = SafaLfd
            };
        }

        /// <summary>
        /// Null and objects of other types are unequal, the same reference is equal, and another
        /// AnlageDto is compared field by field in the private overload.
        /// </summary>
        public override bool Equals(object? obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj is AnlageDto a) return Equals(a);
            return false;
        }

        /// <summary>
        /// Hashes exactly the fields that Equals compares, with Datum cut to its Date, so equal
        /// objects hash alike; for example, Datum values of 08:00 and 23:00 on the same day, with
        /// all else equal, give one hash.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = new HashCode();
            hashCode.Add(Nr);
            hashCode.Add(Text);
            hashCode.Add(Datum.Date);
            hashCode.Add(Art);
            hashCode.Add(ArtKuerzel);
            hashCode.Add(Comment);
            hashCode.Add(Monatsregel);
            hashCode.Add(Eb);
            hashCode.Add(Nd);
            hashCode.Add(AfaIdx);
            hashCode.Add(Notiz);
            hashCode.Add(BuchVj);
            hashCode.Add(Afa);
            hashCode.Add(BwEnde);
            hashCode.Add(Gafa);
            hashCode.Add(Safa);
            hashCode.Add(Zugang);
            hashCode.Add(Abgang);
            hashCode.Add(Satz);
            hashCode.Add(Ahk);
            hashCode.Add(Kosten);
            hashCode.Add(SafaLfd);
            hashCode.Add(Id);
            return hashCode.ToHashCode();
        }

        /// <summary>
        /// Strings compare by value with ==, decimals by numeric value so 1.0m equals 1.00m, and
        /// Datum only by day, because DateTime equality also ignores Kind; every other field must
        /// match exactly.
        /// </summary>
        private bool Equals(AnlageDto other)
        {
            var result = Nr == other.Nr &&
                         Text == other.Text &&
                         Datum.Date.Equals(other.Datum.Date) &&
                         Art == other.Art &&
                         ArtKuerzel == other.ArtKuerzel &&
                         Comment == other.Comment &&
                         Monatsregel == other.Monatsregel &&
                         Eb == other.Eb &&
                         Nd == other.Nd &&
                         AfaIdx == other.AfaIdx &&
                         Notiz == other.Notiz &&
                         BuchVj == other.BuchVj &&
                         Afa == other.Afa &&
                         BwEnde == other.BwEnde &&
                         Gafa == other.Gafa &&
                         Safa == other.Safa &&
                         Zugang == other.Zugang &&
                         Abgang == other.Abgang &&
                         Satz == other.Satz &&
                         Ahk == other.Ahk &&
                         Kosten == other.Kosten &&
                         SafaLfd == other.SafaLfd &&
                         Id.Equals(other.Id);
            return result;
        }
    }
}
