/*
 * Maps an Adresse to and from a flat protobuf- and MongoDB-serializable form, field by field in
 * both directions, with FaNr held as text here and as an int on the domain side. The parameterless
 * constructor builds a blank instance, and Empty() tests a DTO against that blank through a
 * value-based Equals. Equals compares nearly every field but leaves out Id, Owner and Ersteintrag,
 * while GetHashCode uses Id alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.IdGenerators;
using NodaTime;
using ProtoBuf;
using Utilities.Extension;

namespace ZalnoMex.BaseObjects.Dtos;

[ProtoContract]
public sealed class AdresseDto
{
    /// <summary>
    /// Every string starts as "", every number as 0, and every object member as a fresh empty
    /// instance. Equals dereferences Bank, Marks and the three Anschrift members, so a blank DTO
    /// can be compared without them being null.
    /// </summary>
    public AdresseDto()
    {
        // An empty Guid lets MongoDB's GuidGenerator assign a new Id when the document is
        // inserted.
        Id                = Guid.Empty;
        Owner             = Guid.Empty;
        Anschrift         = new Anschrift();
        Name              = "";
        FaNr              = "";
        Such              = "";
        AnsprP            = "";
        StNr              = "";
        FeldKz            = "";
        FeldGeburt        = "";
        FeldObjekt        = "";
        BeraterNr         = "";
        MaNr              = "";
        Bank              = new Bank();
        Anrede1           = "";
        Anrede2           = "";
        Sort              = "";
        Notiz             = "";
        UstId             = "";
        KdNr              = "";
        KdnrBeiLieferant  = "";
        SkontoTage        = 0;
        NettoTage         = 0;
        SkontoSatz        = 0;
        RabattSatz        = 0;
        Kto               = 0;
        Preisgruppe       = 0;
        Lieferstop        = false;
        Kst               = 0;
        Zahlungsart       = 0;
        Gruppen           = 0;
        Marks             = new Dictionary<string, bool>();
        // Ersteintrag gets the current time, but Equals does not compare it, so two blanks built
        // at different moments still compare equal and Empty() works.
        Ersteintrag       = DateTime.Now;
        RechnungsAnschrift = new Anschrift();
        LieferAnschrift    = new Anschrift();
        Sort               = "";
        Briefkopf          = "";
        RegNr              = "";
        WebAdressen        = new InternetAdressen("", "", "", "");
        TelNummern = new TelefonNummern("", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "",
                                        "", "");
    }

    /// <summary>
    /// Copies the domain object member by member, turning FaNr into a string with ToString. Marks
    /// is assigned by reference, so the DTO and the Adresse share one dictionary and a change
    /// through either is seen by both.
    /// </summary>
    public AdresseDto(Adresse adresse)
    {
        Name               = adresse.Name;
        Such               = adresse.Such;
        AnsprP             = adresse.AnsprP;
        StNr               = adresse.StNr;
        FaNr               = adresse.FaNr.ToString();
        FeldKz             = adresse.FeldKz;
        FeldGeburt         = adresse.FeldGeburt;
        FeldObjekt         = adresse.FeldObjekt;
        BeraterNr          = adresse.BeraterNr;
        MaNr               = adresse.MaNr;
        Bank               = adresse.Bank;
        Anrede1            = adresse.Anrede1;
        Anrede2            = adresse.Anrede2;
        Sort               = adresse.Sort;
        Notiz              = adresse.Notiz;
        UstId              = adresse.UstId;
        KdNr               = adresse.KdNr;
        KdnrBeiLieferant   = adresse.KdnrBeiLieferant;
        SkontoTage         = adresse.SkontoTage;
        NettoTage          = adresse.NettoTage;
        SkontoSatz         = adresse.SkontoSatz;
        RabattSatz         = adresse.RabattSatz;
        Kto                = adresse.Kto;
        Preisgruppe        = adresse.Preisgruppe;
        Lieferstop         = adresse.Lieferstop;
        Kst                = adresse.Kst;
        Zahlungsart        = adresse.Zahlungsart;
        Gruppen            = adresse.Gruppen;
        Marks              = adresse.Marks;
        Ersteintrag        = adresse.Ersteintrag;
        Anschrift          = adresse.Anschrift;
        RechnungsAnschrift = adresse.RechnungsAnschrift;
        LieferAnschrift    = adresse.LieferAnschrift;
        Briefkopf          = adresse.Briefkopf;
        RegNr              = adresse.RegNr;
        WebAdressen        = adresse.WebAdressen;
        TelNummern         = adresse.TelNummern;
        Deleted            = adresse.Deleted;
        Owner              = adresse.Owner;
        // Id passes through the EnsureId extension here, while ToAdresse copies Id back unchanged.
        Id                 = adresse.Id.EnsureId();
    }

    /// <summary>
    /// ProtoMember numbers are the field tags in the protobuf stream. Changing or reusing one would
    /// make previously written data deserialize into the wrong member.
    /// </summary>
    [ProtoMember(1)] public string Name { get; set; }

    [ProtoMember(2)] public string Such { get; set; }

    [ProtoMember(7)] public string AnsprP { get; set; }

    /// <summary>
    /// Members with only a getter, such as FeldKz, Sort, SkontoTage or LieferAnschrift, can be
    /// assigned only in the constructors. Other code can read them but not change them.
    /// </summary>
    [ProtoMember(8)]  public string            StNr        { get; set; }
    [ProtoMember(9)]  public string            FaNr        { get; set; }
    [ProtoMember(10)] public string            FeldKz      { get; }
    [ProtoMember(11)] public string            FeldGeburt  { get; }
    [ProtoMember(12)] public string            FeldObjekt  { get; }
    [ProtoMember(13)] public string            BeraterNr   { get; set; }
    [ProtoMember(14)] public string            MaNr        { get; set; }
    [ProtoMember(15)] public Bank              Bank        { get; set; }
    [ProtoMember(16)] public string            Anrede1     { get; set; }
    [ProtoMember(17)] public string            Anrede2     { get; set; }
    [ProtoMember(18)] public string            Sort        { get; }
    [ProtoMember(19)] public string            Notiz       { get; set; }
    [ProtoMember(20)] public string            UstId       { get; set; }
    [ProtoMember(22)] public string            KdNr        { get; set; }
    [ProtoMember(23)] public string            KdnrBeiLieferant { get; }
    [ProtoMember(24)] public byte              SkontoTage { get; }
    [ProtoMember(25)] public byte              NettoTage  { get; set; }
    [ProtoMember(26)] public long              SkontoSatz { get; }
    [ProtoMember(27)] public long              RabattSatz { get; }
    [ProtoMember(28)] public long              Kto        { get; set; }
    [ProtoMember(29)] public byte              Preisgruppe { get; }
    [ProtoMember(30)] public bool              Lieferstop  { get; }
    [ProtoMember(31)] public long              Kst         { get; }
    [ProtoMember(32)] public byte              Zahlungsart { get; set; }
    [ProtoMember(35)] public long              Gruppen     { get; }
    [ProtoMember(36)] public Dictionary<string, bool> Marks {get; set;}
    [ProtoMember(38)] public DateTime          Ersteintrag        { get; set; }
    [ProtoMember(39)] public Anschrift         Anschrift          { get; set; }
    [ProtoMember(40)] public Anschrift         RechnungsAnschrift { get; set; }
    [ProtoMember(41)] public Anschrift         LieferAnschrift    { get; }
    [ProtoMember(44)] public string            Briefkopf   { get; set; }
    [ProtoMember(45)] public string            RegNr       { get; set; }
    [ProtoMember(61)] public InternetAdressen  WebAdressen { get; set; }
    [ProtoMember(62)] public TelefonNummern    TelNummern  { get; set; }
    [ProtoMember(63)] public bool              Deleted     { get; set; }

    /// <summary>
    /// Id is both protobuf tag 101 and the MongoDB _id.
    /// </summary>
    [ProtoMember(101)]
    [BsonId(IdGenerator = typeof(GuidGenerator))]
    public Guid Id { get; set; }

    /// <summary>
    /// Owner has no ProtoMember, so protobuf output leaves it out. MongoDB still stores it as an
    /// automatically mapped public property.
    /// </summary>
    public Guid Owner { get; set; }

    /// <summary>
    /// The public override adds null and identity checks, then defers to the private field-by-field
    /// comparison.
    /// </summary>
    public override bool Equals(object obj)
    {
        if(ReferenceEquals(null, obj)) return false;

        if(ReferenceEquals(this, obj)) return true;

        return obj is AdresseDto dto && Equals(dto);
    }

    public override int GetHashCode() { return Id.GetHashCode(); }

    /// <summary>
    /// Reverses the constructor: FaNr is turned back into an int with ToInt32, and every other
    /// member, including Id, Owner and Deleted, is copied directly.
    /// </summary>
    public Adresse ToAdresse()
    {
        return new Adresse
               {
                 Name               = Name
               , Such               = Such
               , AnsprP             = AnsprP
               , StNr               = StNr
               , FaNr               = FaNr.ToInt32()
               , FeldKz             = FeldKz
               , FeldGeburt         = FeldGeburt
               , FeldObjekt         = FeldObjekt
               , BeraterNr          = BeraterNr
               , MaNr               = MaNr
               , Bank               = Bank
               , Anrede1            = Anrede1
               , Anrede2            = Anrede2
               , Sort               = Sort
               , Notiz              = Notiz
               , UstId              = UstId
               , KdNr               = KdNr
               , KdnrBeiLieferant   = KdnrBeiLieferant
               , SkontoTage         = SkontoTage
               , NettoTage          = NettoTage
               , SkontoSatz         = SkontoSatz
               , RabattSatz         = RabattSatz
               , Kto                = Kto
               , Preisgruppe        = Preisgruppe
               , Lieferstop         = Lieferstop
               , Kst                = Kst
               , Zahlungsart        = Zahlungsart
               , Gruppen            = Gruppen
               , Marks              = Marks
               , Ersteintrag        = Ersteintrag
               , Anschrift          = Anschrift
               , RechnungsAnschrift = RechnungsAnschrift
               , LieferAnschrift    = LieferAnschrift
               , Briefkopf          = Briefkopf
               , RegNr              = RegNr
               , WebAdressen        = WebAdressen
               , TelNummern         = TelNummern
               , Deleted            = Deleted
               , Owner              = Owner
               , Id                 = Id
               };
    }

    /// <summary>
    /// Returns true when every field that Equals compares matches a freshly built blank. Because
    /// Id, Owner and Ersteintrag are left out, a DTO that has only received an Id and an owner
    /// still counts as empty.
    /// </summary>
    public bool Empty() { return Equals(new AdresseDto()); }

    /// <summary>
    /// Uses the non-short-circuit &amp; operator, so every comparison runs even after a mismatch
    /// has already been found. As a result, a null Bank, Marks or Anschrift member on this
    /// instance, or a null Marks on other, fails the call whatever the other fields hold.
    /// </summary>
    private bool Equals(AdresseDto other)
    {
        return string.Equals(Anrede1, other.Anrede1) & string.Equals(Anrede2, other.Anrede2)
               & string.Equals(AnsprP, other.AnsprP) & Bank.Equals(other.Bank)
               & string.Equals(BeraterNr, other.BeraterNr) & string.Equals(Briefkopf, other.Briefkopf)
               & FaNr.ToInt32()      == other.FaNr.ToInt32()
               & string.Equals(FeldGeburt, other.FeldGeburt) & string.Equals(FeldKz, other.FeldKz)
               & string.Equals(FeldObjekt, other.FeldObjekt) & Gruppen == other.Gruppen
               & WebAdressen == other.WebAdressen
               & string.Equals(KdNr, other.KdNr) & string.Equals(KdnrBeiLieferant, other.KdnrBeiLieferant)
               & Kst                 == other.Kst
               & Kto                 == other.Kto
               & LieferAnschrift.Equals(other.LieferAnschrift)
               & Lieferstop          == other.Lieferstop & string.Equals(MaNr, other.MaNr)
               & (Marks.Keys.Count == other.Marks.Keys.Count && Marks.Keys.All(k =>
                    other.Marks.ContainsKey(k) && other.Marks[k].Equals(Marks[k]))) & string.Equals(Name, other.Name)
               & NettoTage           == other.NettoTage & string.Equals(Notiz, other.Notiz)
               & Preisgruppe         == other.Preisgruppe
               & RabattSatz          == other.RabattSatz & RechnungsAnschrift.Equals(other.RechnungsAnschrift)
               & string.Equals(RegNr, other.RegNr)
               & SkontoSatz          == other.SkontoSatz
               & SkontoTage          == other.SkontoTage & string.Equals(Sort, other.Sort)
               & Anschrift.Equals(other.Anschrift)
               & string.Equals(StNr, other.StNr)
               & string.Equals(Such, other.Such)
               & TelNummern         == other.TelNummern
               & string.Equals(UstId, other.UstId)
               & Zahlungsart         == other.Zahlungsart & Deleted == other.Deleted;
    }
}
