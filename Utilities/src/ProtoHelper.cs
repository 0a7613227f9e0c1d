using ProtoBuf;
using Utilities.Interfaces;

namespace Utilities;

/// <summary>
/// Protobuf files, LZ4-compressed; Load also reads uncompressed data.
/// </summary>
public static class ProtoHelper
{
    /// <summary>
    /// Throws on broken data; the caller decides by silent whether that reaches the user.
    /// </summary>
    public static T Load<T>(byte[] data, bool silent)
    {
        using var ms = new MemoryStream(data);
        using var stream = CompressionHelper.Decompress(ms);
        return Serializer.Deserialize<T>(stream);
    }

    public static async Task Save<T>(ICustomPath path, T obj)
    {
        using var ms = new MemoryStream();
        using (var stream = CompressionHelper.Compress(ms))
            Serializer.Serialize(stream, obj);
        await path.WriteAllBytesAsync(ms.ToArray()).ConfigureAwait(false);
    }
}
