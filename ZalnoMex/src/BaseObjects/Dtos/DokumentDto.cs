using System;
using System.Linq;
using MessagePack;
using MongoDB.Bson.Serialization.Attributes;
using PdfSharpCore.Pdf;
using ProtoBuf;
using Utilities.Extension;


namespace ZalnoMex.BaseObjects.Dtos
{
    /// <summary>
    /// False makes MessagePack use the Key numbers rather than property names, so those numbers
    /// must stay unchanged for stored data to read back.
    /// </summary>
    [MessagePackObject(false)]
    public class DokumentDto
    {
        public DokumentDto()
        {
            Id = Guid.Empty;
            OwnerId = Guid.Empty;
            Name = "";
            Document = new PdfDocument();
        }

        public DokumentDto(Dokument doc)
        {
            Id = doc.Id.EnsureId();
            OwnerId = doc.Owner;
            Name = doc.Name;
            Document = doc.Document;
        }

        [Key(1)] public string Name { get; set; }
        [Key(2)] public PdfDocument Document { get; set; }
        [Key(10), BsonId] public Guid Id { get; set; }
        [Key(11)] public Guid OwnerId { get; set; }

        public Dokument ToDoc()
        {
            return new Dokument(Id, OwnerId, Name, Document);
        }

        public override bool Equals(object? obj)
        {
            if (obj is null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            if (obj.GetType() != GetType())
                return false;

            return Equals((DokumentDto)obj);
        }

        public override int GetHashCode()
        {
            // Document is left out of the hash; this stays consistent with Equals because equal
            // DTOs share Name, Id and OwnerId.
            return HashCode.Combine(Name, Id, OwnerId);
        }

        private bool Equals(DokumentDto other)
        {
            return Name == other.Name && Document.ToArray().SequenceEqual(other.Document.ToArray()) &&
                   Id.Equals(other.Id) && OwnerId.Equals(other.OwnerId);
        }
    }
}
