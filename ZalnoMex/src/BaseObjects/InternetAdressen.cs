/*
 * Immutable record holding up to three email addresses and a website, serialized with protobuf-net
 * under field numbers 1 to 4.
 */
using ProtoBuf;

namespace ZalnoMex.BaseObjects
{
    /// <summary>
    /// SkipConstructor makes deserialization bypass the constructor, so its empty-string defaults
    /// do not apply there.
    /// </summary>
    [ProtoContract(SkipConstructor = true)]
    public record InternetAdressen
    {
        public InternetAdressen(string email = "", string email2 = "", string email3 = "", string internetseite = "")
        {
            Email = email;
            Email2 = email2;
            Email3 = email3;
            Internetseite = internetseite;
        }

        [ProtoMember(1)] public string Email { get; init; }
        [ProtoMember(2)] public string Email2 { get; init; }
        [ProtoMember(3)] public string Email3 { get; init; }
        [ProtoMember(4)] public string Internetseite { get; init; }
    }
}
