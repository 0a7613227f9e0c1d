/*
 * Collects general extension helpers: object-to-number conversion through string parsing, stream
 * and ZIP text I/O, and rendering MigraDoc documents to PDF or RTF files or Base64. It also saves
 * and re-imports PdfSharpCore documents, parses JSON and charset-detected text, and takes
 * SemaphoreSlim locks that return a Lock object. RTF output is always encoded with
 * Konstanten.WindowsEncoding. The nested dictionaries create a missing entry when a key is read
 * through the indexer, so a read can change the collection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Security.Cryptography;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.Rendering;
using MigraDoc.RtfRendering;
using Newtonsoft.Json;
using PdfSharpCore.Pdf;
using PdfSharpCore.Pdf.IO;
using Serilog;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Formats;
using SixLabors.ImageSharp.Formats.Jpeg;
using SixLabors.ImageSharp.PixelFormats;
using System.IO.Compression;
using System;
using Utilities.Interfaces;


namespace Utilities.Extension;

public static class Extensions
{
    public static long ToInt64(this object? o)
    {
        // Null maps to 0; any other value goes through its ToString form and the string overload's
        // parsing.
        if (o is null)
            return 0;
        return o.ToString().ToInt64();
    }

    public static int ToInt32(this object? o)
    {
        if (o is null)
            return 0;
        return o.ToString().ToInt32();
    }

    public static uint ToUInt(this object o)
    {
        return o is null ? 0U : Convert.ToString(o).ToUInt();
    }

    public static ulong ToULong(this object o)
    {
        return o is null ? 0UL : Convert.ToString(o).ToULong();
    }

    public static void WriteString(this System.IO.Stream fs, string data, Encoding? enc = null)
    {
        // The BOM flag does not affect GetBytes, so no byte order mark is written; the bytes go to
        // the stream's current position.
        enc ??= new UTF8Encoding(true);
        var buffer = enc.GetBytes(data);
        fs.Write(buffer, 0, buffer.Length);
    }

    public static string ReadString(this System.IO.Stream fs, Encoding? enc = null)
    {
        enc ??= new UTF8Encoding(true);
        // The buffer is sized from Length and the stream is rewound first. The stream must
        // therefore support seeking, and reading starts at the beginning whatever the prior
        // position.
        var buffer = new byte[fs.Length];
        fs.Position = 0;
        fs.Read(buffer, 0, buffer.Length);
        return enc.GetString(buffer);
    }

    public static int IndexOf(this string s, char[] characters, int start = 0, int end = -1)
    {

        // end is exclusive and -1 means the end of the string; the result is the first position in
        // [start, end) holding any of the characters, or -1.
        if (end == -1) end = s.Length;

        for (var i = start; i < end; i++)
            if (characters.Contains(s[i]))
                return i;
        return -1;
    }
    /// <summary>
    /// Castet ein Objet in einen Decimal
    /// </summary>
    /// <param name="s"></param>
    /// <returns></returns>
    public static decimal ToDecimal(this object s)
    {
        // Null becomes 0 rather than throwing.
        if (s is null) return 0;
        return s.ToString().ToDecimal();
    }


    public static decimal Abs(this decimal l)
    {
        return Math.Abs(l);
    }
    /// <summary>
    /// Erstellt aus einem Byte-Array ein Pdf-Dokument. Das aus dem Byte-Array erstellte PDf kann verändert werden
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static PdfDocument ToPdfDoc(this byte[] data)
    {
        using var ms = new System.IO.MemoryStream(data);
        return PdfReader.Open(ms);
    }

    /// <summary>
    /// Rendert das Document in den angegeben Pfad. Der Dateityp wird anhand der angegeben Datei-Endung bestimmt
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="path"></param>
    public static async Task RenderTo(this MigraDocCore.DocumentObjectModel.Document doc, ICustomPath path)
    {
        // Nothing is written for an empty path or for an extension ending in neither pdf nor rtf.
        if (path.IsEmpty()) return;
        if (path.Extension.EndsWith("pdf"))
        {
            // false is passed as the renderer's unicode flag here, while the Base64 path passes
            // true.
            var renderer = new PdfDocumentRenderer(false) { Document = doc };
            renderer.RenderDocument();
            renderer.Save(path.ToString());
            path.StartProcess();
        }
        else if (path.Extension.EndsWith("rtf"))
        {
            var renderer = new RtfDocumentRenderer(doc);
            var resu = renderer.RenderToString(null);
            await path.WriteAllTextAsync(resu, Konstanten.WindowsEncoding);
            path.StartProcess();
        }
    }

    /// <summary>
    /// Konvertiert das Pdf-Dokument in ein 64-bit kodierten String
    /// </summary>
    /// <param name="doc"></param>
    /// <returns></returns>
    public static string RenderToBase64(this PdfDocument doc)
    {
        // Any failure is logged at Debug level and reported as an empty string; a document without
        // pages also gives an empty string, because ToArray returns no bytes.
        try
        {
            return doc.ToArray().ToBase64();
        }
        catch (Exception e)
        {
            Log.Debug(e, "");
            return "";
        }
    }

    /// <summary>
    /// Konvertiert das Document in ein 64-bit kodierten String. Abhängig von pdf wird als Grundlage pdf oder rtf verwendet
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="pdf"></param>
    /// <param name="pageToRender"></param>
    /// <returns></returns>
    public static string RenderToBase64(this MigraDocCore.DocumentObjectModel.Document doc, bool pdf,
        int? pageToRender = null)
    {
        if (pdf)
        {
            using var ms = new System.IO.MemoryStream();
            var renderer = new PdfDocumentRenderer(true) { Document = doc };
            renderer.RenderDocument();
            // Saving with closeStream true closes the MemoryStream, but MemoryStream.ToArray still
            // works after closing.
            renderer.Save(ms, true);
            return ms.ToArray().ToBase64();
        }

        var rtfrenderer = new RtfDocumentRenderer(doc);
        var resu = rtfrenderer.RenderToString(null);

        return StringExtension.ToBase64(Konstanten.WindowsEncoding.GetBytes(resu));
    }

    public static string ToBase64(this byte[] ar)
    {
        return Convert.ToBase64String(ar);
    }

    public static string ToJpgBase64<T>(this Image<T> data, int? quality = null) where T : unmanaged,
        IPixel<T>
    {
        using var ms = new System.IO.MemoryStream();
        // A null quality leaves the encoder's default quality in place.
        data.Save(ms, new JpegEncoder() { Quality = quality });
        return ms.ToArray().ToBase64();
    }

    public static string ToFriendlyString(this Enums.AuftragsArt me)
    {
        return me switch
        {
            Enums.AuftragsArt.Rechnung => "Rechnung",
            Enums.AuftragsArt.Auftrag => "Auftrag",
            Enums.AuftragsArt.Angebot => "Angebot",
            Enums.AuftragsArt.Lieferschein => "Lieferschein",
            Enums.AuftragsArt.Auftragsbestätigung => "Auftragsbestätigung",
            _ => ""
        };
    }

    public static Enums.Gender GetGender(this Enums.AuftragsArt me)
    {
        // Matches each document type to the grammatical gender of its German noun; unknown values
        // map to Neutral.
        return me switch
        {
            Enums.AuftragsArt.Rechnung => Enums.Gender.Female,
            Enums.AuftragsArt.Auftrag => Enums.Gender.Male,
            Enums.AuftragsArt.Angebot => Enums.Gender.Neutral,
            Enums.AuftragsArt.Lieferschein => Enums.Gender.Male,
            Enums.AuftragsArt.Auftragsbestätigung => Enums.Gender.Female,
            _ => Enums.Gender.Neutral
        };
    }

    public static bool TryParseJson<T>(this string @this, out T result)
    {
        var success = true;
        var settings = new JsonSerializerSettings
        {
            Error = delegate(object? _, Newtonsoft.Json.Serialization.ErrorEventArgs args)
            {
                success = false;
                args.ErrorContext.Handled = true;
            },
            MissingMemberHandling = MissingMemberHandling.Error
        };
        result = JsonConvert.DeserializeObject<T>(@this, settings);
        return success;
    }

    public static Exception GetInnermostException(this Exception ex)
    {
        while (ex.InnerException != null) ex = ex.InnerException;
        return ex;
    }

    /// <summary>
    /// Versucht den Encoded-String in einen string umzuwandeln. Im Erfolgsfall wird ein string zurueckgegeben
    /// der evlt nicht korrekt encoded/decoded ist
    /// </summary>
    /// <param name="bytes"></param>
    /// <returns></returns>
    public static string Parse(this byte[] bytes)
    {
        var result = UtfUnknown.CharsetDetector.DetectFromBytes(bytes);
        var enc = Konstanten.WindowsEncoding;
        // A null Detected makes the comparison false, so undetected input and input at 0.85
        // confidence or less are decoded with Konstanten.WindowsEncoding.
        if (result.Detected?.Confidence > 0.85)
            enc = result.Detected.Encoding;
        return enc.GetString(bytes);
    }

    public static MemberExpression? GetMemberExpression<T, TValue>(this Expression<Func<T, TValue>> exp)
    {
        // Unwraps a UnaryExpression such as the Convert node around a value-type member in x =>
        // (object)x.Id; bodies that are not member accesses give null.
        var body = (exp.Body as UnaryExpression)?.Operand ?? exp.Body;
        return body as MemberExpression;
    }

    public static byte[] ReadFully(this System.IO.Stream input)
    {
        using var ms = new System.IO.MemoryStream();
        input.CopyTo(ms);
        // The input stream is disposed here, so callers must not use it afterwards.
        input.Dispose();
        return ms.ToArray();
    }

    public static async Task<byte[]> ReadFullyAsync(this System.IO.Stream input, IncrementProgress? progress = null)
    {
        using var ms = new System.IO.MemoryStream();
        // With a progress object the CopyToAsync overload taking IncrementProgress is used; in
        // both cases the input is disposed after copying.
        if (progress is null)

            await input.CopyToAsync(ms);
        else
            await input.CopyToAsync(ms, progress);
        input.Dispose();
        return ms.ToArray();
    }

    public static Guid EnsureId(this Guid id)
    {
        return id == Guid.Empty ? Guid.NewGuid() : id;
    }

    public static string GetSha1(this IEnumerable<byte> bytes)
    {
        // The result is the digest written as 40 lowercase hex characters.
        var sha1Result = SHA1.Create().ComputeHash(bytes.ToArray());
        var sb = new StringBuilder();
        foreach (var b in sha1Result)
            sb.Append(b.ToString("x2"));
        return sb.ToString();
    }

    public static IDisposable Lock(this SemaphoreSlim semaphore, CancellationToken cancellationToken = default)
    {
        if (semaphore == null)
            throw new ArgumentNullException(nameof(semaphore));

        // Blocks until the semaphore is entered; a cancellation throws OperationCanceledException
        // before any Lock is created.
        semaphore.Wait(cancellationToken);
        return new Lock(semaphore);
    }

    public static async Task<IDisposable> LockAsync(
        this SemaphoreSlim semaphore,
        TimeSpan? timeout = default,
        CancellationToken cancellationToken = default)
    {
        if (semaphore == null)
            throw new ArgumentNullException(nameof(semaphore));

        // No timeout maps to -1, an infinite wait; otherwise milliseconds are truncated, so 2.5
        // seconds become 2500 and 0.9 ms becomes 0.
        var num = (!timeout.HasValue ? -1 : (int)timeout.GetValueOrDefault().TotalMilliseconds);
        // A Lock is only handed out once the semaphore has been acquired; a timeout throws.
        if (!await semaphore.WaitAsync(num, cancellationToken).ConfigureAwait(false))
            throw new TimeoutException();
        return new Lock(semaphore);
    }

    public static byte[] ToArray(this PdfDocument doc)
    {
        // A document without pages yields an empty array without being saved.
        if (doc.Pages.Count == 0)
            return Array.Empty<byte>();
        using var ms = new System.IO.MemoryStream();
        doc.Save(ms);
        return ms.ToArray();
    }

    public static PdfDocument ToImportDoc(this PdfDocument doc, bool keepOpen = false)
    {
        // A document without pages is returned as is and is not disposed, even when keepOpen is
        // false.
        if (doc.Pages.Count == 0)
            return doc;
        using var ms = new System.IO.MemoryStream();
        doc.Save(ms);
        if (!keepOpen)
            doc.Dispose();

        // Reopening the saved bytes in Import mode gives a document whose pages PdfSharpCore
        // allows to be imported into another document.
        return PdfReader.Open(ms, PdfDocumentOpenMode.Import);
    }

    /// <summary>
    /// Reading a missing key through this indexer first adds default(TValue) under it, so reads
    /// never throw KeyNotFoundException but do grow the dictionary.
    /// </summary>
    public class CustomDic2<TKey, TValue> : SortedDictionary<TKey, TValue>
    {
        public new TValue this[TKey index]
        {
            get
            {
                if (!ContainsKey(index))
                {
                    Add(index, default!);
                    return this[index];
                }

                return base[index];
            }
            set => base[index] = value;
        }
    }

    public class CustomDic<TKey, TValue> : SortedDictionary<TKey, TValue> where TValue : IPosten, new()
    {
        public new TValue this[TKey index]
        {
            get
            {
                if (!ContainsKey(index))
                {
                    // A missing key gets a new TValue; when TKey is long, the key is also copied
                    // into Onummer and Nummer, so key 4711 sets both to 4711.
                    var t = new TValue();
                    Add(index, t);
                    if (typeof(TKey) == typeof(long))
                    {
                        t.Onummer = Convert.ToInt64(index);
                        t.Nummer = Convert.ToInt64(index);
                    }

                    return this[index];
                }

                return base[index];
            }
            set => base[index] = value;
        }

        public List<TKey> GetKeyList()
        {
            return Keys.ToList();
        }

        public void AddRange(CustomDic<TKey, TValue> dic)
        {
            // Uses Add, so a key already present throws ArgumentException, and entries from dic
            // added before it stay in place.
            foreach (var (key, value) in dic) Add(key, value);
        }
    }
    /// <summary>
    /// Lets CustomDic set both numbers on the entries it creates for long keys.
    /// </summary>
    public interface IPosten
    {
        long Onummer { get; set; }
        long Nummer { get; set; }
    }

    public static void Write(this ZipArchiveEntry entry, string content)
    {
        // The writer is declared after the entry stream, so it is disposed first and flushes its
        // text into the entry stream before that stream closes.
        using var stream = entry.Open();
        using var stream2 = new System.IO.StreamWriter(stream);
        stream2.Write(content);
    }
}
