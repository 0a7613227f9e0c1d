/*
 * Compresses bytes or streams with LZ4 or GZip, or passes them through unchanged, and decompresses
 * by detecting the format from the leading bytes of the input.
 */
using System.IO.Compression;
using K4os.Compression.LZ4;
using K4os.Compression.LZ4.Streams;
using Utilities.Extension;

namespace Utilities;

public static class CompressionHelper
{
    public enum SerializationType
    {
        None,
        LZ4,
        GZip
    }

    public static byte[] Compress(ReadOnlySpan<byte> data, SerializationType type = SerializationType.LZ4)
    {
        if (type == SerializationType.LZ4) {
            // The buffer has LZ4's worst-case output size, the result is trimmed to the encoded
            // length, and a non-positive length gives an empty array.
            var buffer = new byte[LZ4Codec.MaximumOutputSize(data.Length)];
            var encoded = LZ4Codec.Encode(data, buffer, LZ4Level.L00_FAST);
            if (encoded <= 0)
                return Array.Empty<byte>();

            return buffer.AsSpan(0, encoded).ToArray();
        }

        using var ms = new MemoryStream();
        // The compressing stream is disposed before ms.ToArray so its buffered tail reaches ms;
        // for None it is ms itself.
        using (var stream = Compress(ms, type))
        {
            stream.Write(data.ToArray(), 0, data.Length);
        }
        return ms.ToArray();
    }

    public static Stream Compress(Stream stream, SerializationType type = SerializationType.LZ4)
    {
        return type switch {
            SerializationType.LZ4 =>
                LZ4Stream.Encode(stream, LZ4Level.L00_FAST),
            SerializationType.GZip =>
                new GZipStream(stream, CompressionLevel.Optimal),
            _ => stream
        };
    }

    public static byte[] Decompress(byte[] data)
    {
        using var ms = new MemoryStream(data);
        using var stream = Decompress(ms);

        return stream.ReadFully();
    }

    public static Stream Decompress(Stream stream) 
    {
        // Reversing the first four bytes compares them as a little-endian number; the GZip case
        // checks only the first two bytes, and anything else returns the stream unwrapped.
        var magicNumber = stream.ReadUpTo(4).Reverse().ToHexString();
        return magicNumber switch {
            "184D2204" => LZ4Stream.Decode(stream),
            var s when s.EndsWith("8B1F") =>
                new GZipStream(stream, CompressionMode.Decompress),
            _ => stream
        };
    }

    private static IEnumerable<byte> ReadUpTo(this Stream stream, int count)
    {
        var buffer = new byte[count];
        var total = 0;

        while (total < count) {
            var read = stream.Read(buffer, total, count - total);
            if (read == 0)
                break;

            total += read;
        }

        // Rewinding by the bytes read leaves the stream where it was for the decoder, which needs
        // a seekable stream.
        stream.Position -= total;

        return buffer.Take(total);
    }
}
