/*
 * Maps the Fst domain object to a form that protobuf-net and the MongoDB driver can both
 * serialize, and maps it back again. The constructor taking an Fst copies every setting across.
 * Nested objects become DTOs through their own constructors, and dates become DateTime values
 * through ToDateTimeUtc. ToFst reverses this by calling each nested DTO's conversion method and
 * turning dates back with Date and ToLocalDateSafe. Equality compares most settings field by
 * field, and the hash code is built only from fields that equality also checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalnoMex.Interfaces;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.IdGenerators;
using MoreLinq.Extensions;
using ProtoBuf;
using Utilities;
using Utilities.Extension;

namespace ZalnoMex.BaseObjects.Dtos
{
    /// <summary>
    /// BsonIgnoreExtraElements lets documents that hold elements with no matching property still
    /// load, instead of failing deserialization.
    /// </summary>
    [ProtoContract] [BsonIgnoreExtraElements]
    public sealed class FstDto : IOwnerMandant
    {
        /// <summary>
        /// Starts every collection and nested object as an empty, non-null instance. A protobuf
        /// message or BSON document that lacks one of these members still yields an object that
        /// ToFst, Equals and GetHashCode can read, because they dereference these members without
        /// null checks.
        /// </summary>
        public FstDto()
        {
            Waehrung = "";
            AbrAr = new List<AbrDto>();
            MandantenAdresse = new AdresseDto();
            BeraterAdresse = new AdresseDto();
            FirmenAdresse = new AdresseDto();
            Kst = new List<KstDto>();
            BwaData = new List<BwaDataDto>();
            GuvUnterpostenOw = new Dictionary<int, string>();
            RegEmulator = new Dictionary<long, byte[]>();
            SavedAbrBu = new Dictionary<byte, List<BuDto>>();
            SelectedWaehrungen = new Dictionary<string, string>();
            Wechselkurse = new Dictionary<string, Dictionary<string, decimal>>();
            Aveuer = new AvEuerP();
            Gesellschafter = new GesellschafterDto();
            MahnTage = new Mahntage();
            // Guid.Empty is what the GuidGenerator on Id treats as unset, so a new Guid is
            // assigned when such a DTO is inserted.
            Id = Guid.Empty;
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so any member not assigned below keeps
        /// its non-null default.
        /// </summary>
        public FstDto(Fst fst)
            : this()
        {
            ShowAllAbr = fst.ShowAllAbr;
            Stellen = fst.Stellen;
            Ktr = fst.Ktr;
            AbrSperren = fst.AbrSperren;
            WdkBu = fst.WdkBu;
            Waehrung = fst.Waehrung;
            AktAbrNr = fst.AktAbrNr;
            // Each list element is turned into its own DTO, so the DTO owns new lists and does not
            // hold the domain object's lists.
            AbrAr = fst.AbrAr.Select(x => new AbrDto(x)).ToList();
            Wj = fst.Wj;
            KontenSperren = fst.KontenSperren;
            PersSplit = fst.PersSplit;
            Flags = fst.Flags;
            Estg43 = fst.Estg43;
            Skontogrenze = fst.Skontogrenze;
            CapitalsMode = fst.CapitalsMode;
            InkrBeleg = fst.InkrBeleg;
            IsKst = fst.IsKst;
            Bilanz5 = fst.Bilanz5;
            ReadOnly = fst.ReadOnly;
            UseEbSammel = fst.UseEbSammel;
            SammlerAufloesen = fst.SammlerAufloesen;
            UstvaZeitraum = fst.UstvaZeitraum;
            MandantenAdresse = new AdresseDto(fst.MandantenAdresse);
            BeraterAdresse = new AdresseDto(fst.BeraterAdresse);
            FirmenAdresse = new AdresseDto(fst.FirmenAdresse);
            UstIst = fst.UstIst;
            KtoDruck = fst.KtoDruck;
            UseAdrDb = fst.UseAdrDb;
            Faelligkeit = fst.Faelligkeit;
            ZinsAbMahnstufe = fst.ZinsAbMahnstufe;
            Kst = fst.Kst.Select(x => new KstDto(x)).ToList();
            BwaData = fst.BwaData.Select(x => new BwaDataDto(x)).ToList();
            // Builds a new dictionary from the key/value pairs. The keys are copied, but reference
            // values such as the byte arrays in RegEmulator are the same instances as in the
            // source.
            GuvUnterpostenOw = fst.GuvUnterpostenOw.ToDictionary();
            // Dates become DateTime through ToDateTimeUtc. ToFst keeps only the Date part when it
            // converts back, so any time of day does not survive a round trip.
            WjAnfang = fst.WjAnfang.ToDateTimeUtc();
            WjEnde = fst.WjEnde.ToDateTimeUtc();
            BankBuchungSperrenDat = fst.BankBuchungSperrenDat.ToDateTimeUtc();
            RegEmulator = fst.RegEmulator.ToDictionary();
            SavedAbrBu = fst.SavedAbrBu.ToDictionary(
                x => x.Key, x => x.Value.Select(y => new BuDto(y)).ToList());
            SelectedWaehrungen = fst.SelectedWaehrungen.ToDictionary();
            // Aveuer and MahnTage are assigned as they are, because the DTO uses the domain types
            // directly for these two members.
            Aveuer = fst.Aveuer;
            Verwaltungsgebuehr = fst.Verwaltungsgebuehr;
            MahnZinssatz = fst.MahnZinssatz;
            // Gesellschafter has no setter, so it can only be assigned in a constructor, as it is
            // here and in the parameterless constructor.
            Gesellschafter = new GesellschafterDto(fst.Gesellschafter);
            MahnTage = fst.MahnTage;
            // The outer dictionary is rebuilt, and each inner currency-to-rate dictionary is
            // copied into a new Dictionary as well.
            Wechselkurse = fst.Wechselkurse.ToDictionary(
                x => x.Key, x => x.Value.ToDictionary());
            // Id is passed through EnsureId instead of being copied raw, unlike OwnerId and
            // MandantId.
            Id = fst.Id.EnsureId();
            OwnerId = fst.OwnerId;
            MandantId = fst.MandantId;
        }
        
        #region Migration

        /// <summary>
        /// Computed from MandantenAdresse and carries no ProtoMember attribute, so protobuf never
        /// writes it. It throws if MandantenAdresse is null.
        /// </summary>
        public string SelectedNr => MandantenAdresse.MaNr;

        /// <summary>
        /// protobuf-net leaves out a bool that holds its default value. IsRequired makes ShowAllAbr
        /// be written even when it is false. The numbers in ProtoMember identify fields on the
        /// wire, so changing or reusing one breaks reading data serialized before.
        /// </summary>
        [ProtoMember(1, IsRequired = true)] [BsonElement]
        public bool ShowAllAbr { get; set; }

        [ProtoMember(2)] [BsonElement]
        public byte Stellen { get; set; }

        [ProtoMember(3)] [BsonElement]
        public int Ktr { get; set; }

        [ProtoMember(5)] [BsonElement]
        public bool AbrSperren { get; set; }

        [ProtoMember(8)] [BsonElement]
        public bool WdkBu { get; set; }

        [ProtoMember(9)] [BsonElement]
        public string Waehrung { get; set; }
        
        [ProtoMember(11)] [BsonElement]
        public byte AktAbrNr { get; set; }

        /// <summary>
        /// OverwriteList makes protobuf-net replace the list the constructor created instead of
        /// adding deserialized items to it.
        /// </summary>
        [ProtoMember(12, OverwriteList = true)] [BsonElement]
        public List<AbrDto> AbrAr { get; set; }

        [ProtoMember(14)] [BsonElement]
        public int Wj { get; set; }
        
        [ProtoMember(17)] [BsonElement]
        public bool KontenSperren { get; set; }
        
        [ProtoMember(18)] [BsonElement]
        public byte PersSplit { get; set; }
        
        [ProtoMember(19)] [BsonElement]
        public byte Flags { get; set; }
        
        [ProtoMember(20)] [BsonElement]
        public bool Estg43 { get; set; }
        
        [ProtoMember(21)] [BsonElement]
        public int Skontogrenze { get; set; }
        
        [ProtoMember(22)] [BsonElement]
        public byte CapitalsMode { get; set; }
        
        [ProtoMember(23)] [BsonElement]
        public bool InkrBeleg { get; set; }
        
        [ProtoMember(24)] [BsonElement]
        public bool IsKst { get; set; }
        
        [ProtoMember(25)] [BsonElement]
        public bool Bilanz5 { get; set; }
        
        [ProtoMember(26)] [BsonElement]
        public bool ReadOnly { get; set; }
        
        [ProtoMember(27)] [BsonElement]
        public bool UseEbSammel { get; set; }
        
        [ProtoMember(29)] [BsonElement]
        public bool SammlerAufloesen { get; set; }

        [ProtoMember(31)] [BsonElement]
        public byte UstvaZeitraum { get; set; }
        
        [ProtoMember(32)] [BsonElement]
        public AdresseDto MandantenAdresse { get; set; }

        [ProtoMember(33)] [BsonElement]
        public AdresseDto BeraterAdresse { get; set; }

        [ProtoMember(34)] [BsonElement]
        public AdresseDto FirmenAdresse { get; set; } 
        
        [ProtoMember(35)] [BsonElement]
        public bool UstIst { get; set; }

        [ProtoMember(38)] [BsonElement]
        public byte KtoDruck { get; set; }

        [ProtoMember(39)] [BsonElement]
        public bool UseAdrDb { get; set; }

        [ProtoMember(42)] [BsonElement]
        public int Faelligkeit { get; set; }
        
        [ProtoMember(44)] [BsonElement]
        public byte ZinsAbMahnstufe { get; set; }

        [ProtoMember(45)] [BsonElement]
        public List<KstDto> Kst { get; set; }

        [ProtoMember(46)] [BsonElement]
        public List<BwaDataDto> BwaData { get; set; }

        [ProtoMember(50)] [BsonElement]
        public Dictionary<int, string> GuvUnterpostenOw { get; set; }

        [ProtoMember(51)] [BsonElement]
        public DateTime WjAnfang { get; set; }

        [ProtoMember(52)] [BsonElement]
        public DateTime WjEnde { get; set; }
        
        [ProtoMember(53)] [BsonElement]
        public DateTime BankBuchungSperrenDat { get; set; }

        /// <summary>
        /// MongoDB can store a dictionary as a BSON document only when its keys are strings.
        /// ArrayOfArrays stores each long or byte key with its value as a two-element array
        /// instead.
        /// </summary>
        [ProtoMember(72)] [BsonElement, BsonDictionaryOptions(MongoDB.Bson.Serialization.Options.DictionaryRepresentation.ArrayOfArrays)]
        public Dictionary<long, byte[]> RegEmulator { get; set; }

        [ProtoMember(73)] [BsonElement, BsonDictionaryOptions(MongoDB.Bson.Serialization.Options.DictionaryRepresentation.ArrayOfArrays)]
        public Dictionary<byte, List<BuDto>> SavedAbrBu { get; set; }

        /// <summary>
        /// As on AbrAr, OverwriteList replaces the dictionary the constructor created instead of
        /// merging entries into it.
        /// </summary>
        [ProtoMember(74, OverwriteList = true)] [BsonElement]
        public Dictionary<string, string> SelectedWaehrungen { get; set; }

        [ProtoMember(77)] [BsonElement]
        public AvEuerP Aveuer { get; set; }

        [ProtoMember(78)] [BsonElement]
        public decimal Verwaltungsgebuehr { get; set; }
        
        [ProtoMember(79)] [BsonElement]
        public decimal MahnZinssatz { get; set; }
        
        [ProtoMember(80)] [BsonElement]
        public GesellschafterDto Gesellschafter { get; }
        
        [ProtoMember(81)] [BsonElement]
        public Mahntage MahnTage { get; set; }
        
        [ProtoMember(82)] [BsonElement]
        public Dictionary<string, Dictionary<string, decimal>> Wechselkurse { get; set; }

        #endregion

        /// <summary>
        /// Marked as the MongoDB _id. GuidGenerator supplies a value when Id is Guid.Empty at
        /// insert.
        /// </summary>
        [BsonId(IdGenerator = typeof(GuidGenerator))]
        public Guid Id { get; set; }

        [BsonElement]
        public Guid OwnerId { get; set; }

        [BsonElement]
        public Guid MandantId { get; set; }

        /// <summary>
        /// Builds a new Fst with each nested DTO converted through its own To method.
        /// GuvUnterpostenOw, RegEmulator and SelectedWaehrungen are handed over as the same
        /// dictionary instances, and so are the inner Wechselkurse dictionaries, so later changes
        /// to them through the DTO are visible in the returned Fst.
        /// </summary>
        public Fst ToFst()
        {
            return new Fst
            {
                ShowAllAbr = ShowAllAbr,
                Stellen = Stellen,
                Ktr = Ktr,
                AbrSperren = AbrSperren,
                WdkBu = WdkBu,
                Waehrung = Waehrung,
                AktAbrNr = AktAbrNr,
                AbrAr = AbrAr.Select(x => x.ToAbr()).ToList(),
                Wj = Wj,
                KontenSperren = KontenSperren,
                PersSplit = PersSplit,
                Flags = Flags,
                Estg43 = Estg43,
                Skontogrenze = Skontogrenze,
                CapitalsMode = CapitalsMode,
                InkrBeleg = InkrBeleg,
                IsKst = IsKst,
                Bilanz5 = Bilanz5,
                ReadOnly = ReadOnly,
                UseEbSammel = UseEbSammel,
                SammlerAufloesen = SammlerAufloesen,
                UstvaZeitraum = UstvaZeitraum,
                MandantenAdresse = MandantenAdresse.ToAdresse(),
                BeraterAdresse = BeraterAdresse.ToAdresse(),
                FirmenAdresse = FirmenAdresse.ToAdresse(),
                UstIst = UstIst,
                KtoDruck = KtoDruck,
                UseAdrDb = UseAdrDb,
                Faelligkeit = Faelligkeit,
                ZinsAbMahnstufe = ZinsAbMahnstufe,
                Kst = Kst.Select(x => x.ToKst()).ToList(),
                BwaData = (ValueList<BwaData>) BwaData.Select(x => x.ToBwaData()).ToList(),
                GuvUnterpostenOw = GuvUnterpostenOw,
                WjAnfang = WjAnfang.Date.ToLocalDateSafe(),
                WjEnde = WjEnde.Date.ToLocalDateSafe(),
                BankBuchungSperrenDat = BankBuchungSperrenDat.Date.ToLocalDateSafe(),
                RegEmulator = RegEmulator,
                SavedAbrBu = SavedAbrBu.ToDictionary(
                    x => x.Key, x => x.Value.Select(y => y.ToBu()).ToList() as IReadOnlyList<Bu>),
                SelectedWaehrungen = SelectedWaehrungen,
                Aveuer = Aveuer,
                Verwaltungsgebuehr = Verwaltungsgebuehr,
                MahnZinssatz = MahnZinssatz,
                Gesellschafter = Gesellschafter.ToGesellschafter(),
                MahnTage = MahnTage,
                Wechselkurse = 
                    Wechselkurse.ToDictionary(
                        x => x.Key, x => x.Value as IReadOnlyDictionary<string, decimal>),
                Id = Id,
                OwnerId = OwnerId,
                MandantId = MandantId
            };
        }

        /// <summary>
        /// Requires the exact same runtime type before delegating to the private field-by-field
        /// comparison. Null gives false, and the same reference gives true without comparing
        /// fields.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            return obj.GetType() == GetType() && Equals((FstDto) obj);
        }

        /// <summary>
        /// Combines ten values with the multiply-by-397-then-XOR pattern. unchecked lets the
        /// products wrap around instead of throwing in a checked build context. Example: 2 BwaData
        /// entries and 3 AbrAr entries give 2 * 397 = 794, then 794 ^ 3 = 793 before the next step.
        /// Every field used here is also compared in the private Equals, so equal objects hash
        /// alike. Adding a field here that Equals does not check would break that rule.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = BwaData.Count;
                hashCode = (hashCode * 397) ^ AbrAr.Count;
                hashCode = (hashCode * 397) ^ AbrSperren.GetHashCode();
                hashCode = (hashCode * 397) ^ Bilanz5.GetHashCode();
                hashCode = (hashCode * 397) ^ GuvUnterpostenOw.Count;
                hashCode = (hashCode * 397) ^ KtoDruck.GetHashCode();
                hashCode = (hashCode * 397) ^ ReadOnly.GetHashCode();
                hashCode = (hashCode * 397) ^ Skontogrenze;
                hashCode = (hashCode * 397) ^ UseEbSammel.GetHashCode();
                hashCode = (hashCode * 397) ^ WdkBu.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// Each comparison yields 1 or 0, and the product is non-zero only when every factor is 1.
        /// For example, two objects differing only in Wj get a 0 factor, so the result is false.
        /// Multiplication does not short-circuit, so every comparison runs even after a mismatch,
        /// and all nested members of this instance must be non-null. GuvUnterpostenOw counts as
        /// equal when both have the same key count and every key maps to an equal string.
        /// RegEmulator, SavedAbrBu, SelectedWaehrungen, Wechselkurse, Id, OwnerId and MandantId are
        /// not compared.
        /// </summary>
        private bool Equals(FstDto f) =>
                // ReSharper disable CompareOfFloatsByEqualityOperator
                1 * (AbrSperren == f.AbrSperren ? 1 : 0) 
                * (AbrAr.SequenceEqual(f.AbrAr) ? 1 : 0)
                * (AktAbrNr == f.AktAbrNr ? 1 : 0) 
                * (Aveuer.Equals(f.Aveuer) ? 1 : 0)
                * (BankBuchungSperrenDat == f.BankBuchungSperrenDat ? 1 : 0) 
                * (BeraterAdresse.Equals(f.BeraterAdresse) ? 1 : 0)
                * (Bilanz5 == f.Bilanz5 ? 1 : 0)
                * (BwaData.SequenceEqual(f.BwaData) ? 1 : 0)
                * (CapitalsMode == f.CapitalsMode ? 1 : 0) 
                * (Estg43 == f.Estg43 ? 1 : 0)
                * (FirmenAdresse.Equals(f.FirmenAdresse) ? 1 : 0)
                * (Faelligkeit == f.Faelligkeit ? 1 : 0) 
                * (Flags == f.Flags ? 1 : 0)
                * (GuvUnterpostenOw.Keys.Count == f.GuvUnterpostenOw.Keys.Count &&
                   GuvUnterpostenOw.Keys.All(k => f.GuvUnterpostenOw.ContainsKey(k) && f.GuvUnterpostenOw[k].Equals(GuvUnterpostenOw[k])) ? 1 : 0)
                * (InkrBeleg == f.InkrBeleg ? 1 : 0) 
                * (IsKst == f.IsKst ? 1 : 0)
                * (KontenSperren == f.KontenSperren ? 1 : 0) 
                * (Kst.SequenceEqual(f.Kst) ? 1 : 0)
                * (KtoDruck == f.KtoDruck ? 1 : 0) 
                * (Ktr == f.Ktr ? 1 : 0)
                * (MandantenAdresse.Equals(f.MandantenAdresse) ? 1 : 0)
                * (MahnTage.Equals(f.MahnTage) ? 1 : 0)
                * (MahnZinssatz == f.MahnZinssatz ? 1 : 0)
                * (PersSplit == f.PersSplit ? 1 : 0) 
                * (ReadOnly == f.ReadOnly ? 1 : 0)
                * (SammlerAufloesen == f.SammlerAufloesen ? 1 : 0) 
                * (ShowAllAbr == f.ShowAllAbr ? 1 : 0)
                * (Skontogrenze == f.Skontogrenze ? 1 : 0) 
                * (Stellen == f.Stellen ? 1 : 0)
                * (UseAdrDb == f.UseAdrDb ? 1 : 0) 
                * (UseEbSammel == f.UseEbSammel ? 1 : 0)
                * (UstIst == f.UstIst ? 1 : 0) 
                * (UstvaZeitraum == f.UstvaZeitraum ? 1 : 0)
                * (Verwaltungsgebuehr == f.Verwaltungsgebuehr ? 1 : 0)
                * (Waehrung == f.Waehrung ? 1 : 0) 
                * (WdkBu == f.WdkBu ? 1 : 0)
                * (Wj == f.Wj ? 1 : 0) 
                * (WjAnfang == f.WjAnfang ? 1 : 0) 
                * (WjEnde == f.WjEnde ? 1 : 0)
                * (ZinsAbMahnstufe == f.ZinsAbMahnstufe ? 1 : 0) 
                * (Gesellschafter.Equals(f.Gesellschafter) ? 1 : 0) != 0;
                // ReSharper restore CompareOfFloatsByEqualityOperator
    }
}
