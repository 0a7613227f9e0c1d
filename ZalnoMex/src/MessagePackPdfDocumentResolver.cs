/*
 * Lets MessagePack store a PdfSharpCore PdfDocument as one binary value holding the saved PDF
 * file, and read it back as a modifiable document. GetFormatter returns null for every other type,
 * leaving those to other resolvers.
 */
using System.Buffers;
using MessagePack;
using MessagePack.Formatters;
using PdfSharpCore.Pdf;
using PdfSharpCore.Pdf.IO;

namespace ZalnoMex;

/// <summary>
/// MessagePack formatter for the PDF of a document (DokumentDto.Document): the PDF file's bytes.
/// </summary>
public sealed class MessagePackPdfDocumentResolver : IFormatterResolver
{
    public static readonly MessagePackPdfDocumentResolver Instance = new();

    /// <summary>
    /// A new formatter is made per call; it keeps no state.
    /// </summary>
    public IMessagePackFormatter<T> GetFormatter<T>() =>
        typeof(T) == typeof(PdfDocument) ? (IMessagePackFormatter<T>)(object)new PdfDocumentFormatter() : null;

    private sealed class PdfDocumentFormatter : IMessagePackFormatter<PdfDocument>
    {
        public void Serialize(ref MessagePackWriter writer, PdfDocument value, MessagePackSerializerOptions options)
        {
            if (value is null)
            {
                writer.WriteNil();
                return;
            }

            using var ms = new MemoryStream();
            value.Save(ms, false);
            writer.Write(ms.ToArray());
        }

        public PdfDocument Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            // The nil written for a null document reads back as null.
            if (reader.TryReadNil())
                return null;
            var bytes = reader.ReadBytes();
            // Modify mode opens the stored PDF as a document that can be changed and saved again.
            return bytes is null ? null : PdfReader.Open(new MemoryStream(BuffersExtensions.ToArray(bytes.Value)), PdfDocumentOpenMode.Modify);
        }
    }
}
