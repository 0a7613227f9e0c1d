// A stand-in for the MessagePack NodaTime resolver package, which is not served. Nothing in the
// program serializes NodaTime values through MessagePack (its only MessagePack object, DokumentDto,
// has no NodaTime member), so this resolver offers no formatter and the composite resolver in
// ZalnoMex.Setup falls through to the standard one.
using MessagePack;
using MessagePack.Formatters;

namespace MessagePack.NodaTime;

public sealed class NodatimeResolver : IFormatterResolver
{
    public static readonly NodatimeResolver Instance = new();

    public IMessagePackFormatter<T> GetFormatter<T>() => null;
}
