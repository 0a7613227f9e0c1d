/*
 * Name and byte content, deserialized without a constructor; the parameterless one gives empty
 * values.
 */
using System;
using ProtoBuf;

namespace ZalnoMex.Objects;

[ProtoContract(SkipConstructor = true)]
public record Zertifikat(
    [property: ProtoMember(1)] string Name,
    [property: ProtoMember(2)] byte[] Content)
{
   public Zertifikat() : this("", Array.Empty<byte>()){}
}
