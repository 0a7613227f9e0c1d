/*
 * Tests for the Utilities library: file and folder paths built by PathService, protobuf saving and
 * loading, German dates and amounts, compression and document rendering. Every test that touches
 * the disk gets its own temporary folder from NewPathService, which ZalnoMexTests also uses. The
 * assembly attribute applies to the whole test assembly, so every test class runs one test at a
 * time.
 */
using System.IO.Abstractions;
using System.Text;
using MigraDocCore.DocumentObjectModel;
using NodaTime;
using ProtoBuf;
using Serilog;
using Utilities;
using Utilities.Enums;
using Utilities.Extension;
using Utilities.Interfaces;
using Utilities.Results;
using Utilities.Services;

// Windows Forms under Mono is not safe with forms on several threads at once: tests run one by one.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CalriRo.Tests;

/// <summary>
/// A main folder of the test's own choosing (the program takes it from the registry).
/// </summary>
public sealed class TestMainPath(string dir) : IMainPathService
{
    /// <summary>
    /// Get always returns the folder given to the constructor, and Set ignores its argument, so the
    /// program cannot move the main folder during a test.
    /// </summary>
    public string Get() => dir;
    public void Set(string path) { }
}

/// <summary>
/// Record equality compares Name and Betrag, so the list loaded back at the round-trip check equals
/// the saved list only if both members survive serialization.
/// </summary>
[ProtoContract]
public record ProtoRow([property: ProtoMember(1)] string Name, [property: ProtoMember(2)] decimal Betrag)
{
    private ProtoRow() : this("", 0) { }
}

public class UtilitiesTests
{
    /// <summary>
    /// A new GUID in the folder name gives each call an empty folder of its own, so tests never see
    /// one another's files. The logger is built without any sinks.
    /// </summary>
    internal static IPathService NewPathService(out string dir)
    {
        dir = Path.Combine(Path.GetTempPath(), "calriro-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return new PathService(new TestMainPath(dir), new FileSystem(), new LoggerConfiguration().CreateLogger());
    }

    [Fact]
    public void CustomPath_TellsFilesFromFolders_AndBuildsNames()
    {
        var ps = NewPathService(out var dir);
        var file = ps.Create(dir, "Mandanten", "1", "bsp2019.dat");
        Assert.True(file.IsFile());
        Assert.Equal(".dat", file.Extension);
        Assert.Equal("bsp2019", file.FilenameWithouExtension);
        Assert.True(file.Directory.IsDirectory());
        Assert.EndsWith("1" + Path.DirectorySeparatorChar, file.Directory.Path);
        // file[^2..] keeps only the last two path parts, here the folder "1" and the file name.
        Assert.Equal(Path.Combine("1", "bsp2019.dat"), file[^2..].Path);
        // IncreaseInd raises a trailing number ("scan09" becomes "scan10"). A name without a
        // number gets "1" appended, so "report" becomes "report1".
        Assert.Equal("scan10.txt", ps.Create(dir, "scan09.txt").IncreaseInd().Filename);
        Assert.Equal("report1.pdf", ps.Create(dir, "report.pdf").IncreaseInd().Filename);
        Assert.True(ps.Create("").IsEmpty());
        // With an empty main folder, the client folder is the relative path "Mandanten" with a
        // trailing separator.
        Assert.Equal("Mandanten" + Path.DirectorySeparatorChar, new PathService(new TestMainPath(""), new FileSystem(), Log.Logger).MandantenPfad.Path);

        // a relative path appended to a rooted one keeps the root; a folder copied to one that
        // does not exist yet brings its files along
        Assert.Equal(Path.Combine(dir, "Druck", "a.pdf"), ps.Create(dir).Append(ps.Create("Druck", "a.pdf")).Path);
        var quelle = ps.Create(dir, "quelle").CreateDir();
        File.WriteAllText(Path.Combine(quelle.Path, "a.txt"), "x");
        quelle.DirectoryCopyTo(ps.Create(dir, "ziel"));
        Assert.True(File.Exists(Path.Combine(dir, "ziel", "a.txt")));
    }

    [Fact]
    public async Task ProtoSave_ThenLoad_GivesTheSameData_AndBrokenFileThrowsUnlessSilent()
    {
        var ps = NewPathService(out var dir);
        var path = ps.Create(dir, "daten.dat");
        var rows = new List<ProtoRow> { new("Kasse", 12.5M), new("Bank", -3M) };

        // After the save, no file with the ".dat$" extension is left beside the data file.
        Assert.True((await path.ProtoSaveAsync(rows)).Success);
        Assert.False(path.ChangeExtension(".dat$").FileExists());
        Assert.Equal(rows, await path.ProtoLoadAsync<List<ProtoRow>>());

        // These seven bytes replace the saved data. Loading them throws, unless silent is set, in
        // which case an empty list comes back.
        await path.WriteAllBytesAsync([0x04, 0x22, 0x4D, 0x18, 1, 2, 3]);
        await Assert.ThrowsAsync<Exception>(() => path.ProtoLoadAsync<List<ProtoRow>>());
        Assert.Empty(await path.ProtoLoadAsync<List<ProtoRow>>(silent: true));
    }

    [Fact]
    public void GermanDatesAndAmounts_AreParsedAndFormatted()
    {
        // Numbers are read as day, month, year: 15032024 is 15 March 2024. A four-digit 1503 takes
        // the current year, and an impossible day such as 31 February gives MinDate.
        Assert.Equal(new LocalDate(2024, 3, 15), DatumFkt.GetDateTime(15032024));
        Assert.Equal(new LocalDate(DateTime.Now.Year, 3, 15), DatumFkt.GetDateTime(1503));
        Assert.Equal(Konstanten.MinDate, DatumFkt.GetDateTime(31022024));
        // 31 January to 1 March gives 3, so the months at both ends are counted.
        Assert.Equal(3, DatumFkt.GetMonateZwischen(new LocalDate(2024, 1, 31), new LocalDate(2024, 3, 1)));

        // Amounts use a dot for thousands and a comma for decimals. Text that does not parse gives
        // 0.
        Assert.Equal(1234.56M, "1.234,56".ToDecimal());
        Assert.Equal(0M, "abc".ToDecimal());
        Assert.Equal(-12L, ((object)"-12").ToInt64());
        Assert.Equal("1.234,50", 1234.5M.Geld0());
        Assert.Equal("1234.50", 1234.5M.Geld0(international: true));
        Assert.Equal("", 0M.Geld());
        // A negative amount is shown without its sign, behind "H".
        Assert.Equal("H 5,00", (-5M).FormatSollHaben());
        Assert.Equal(19M, 100M.CalcPercent(1900));

        var conv = new CsvDecimalConverter();
        Assert.Equal(1234.5M, conv.ConvertFromString("1234,50", null, null));
        Assert.Equal("1234,50", conv.ConvertToString(1234.5M, null, null));

        // A negative start counts from the end, a negative length drops characters from the end,
        // and a start past the end gives an empty string.
        Assert.Equal("45", "12345".SubstringSafe(-2));
        Assert.Equal("1234", "12345".SubstringSafe(0, -1));
        Assert.Equal("", "12".SubstringSafe(5));
    }

    [Fact]
    public void Compression_RoundTrips_AndPassesPlainDataThrough()
    {
        // The text is repeated 50 times so the data is long and repetitive enough for GZip.
        var data = Encoding.UTF8.GetBytes(string.Concat(Enumerable.Repeat("Buchung 4711 Kasse an Erlöse; ", 50)));
        using var ms = new MemoryStream();
        using (var s = CompressionHelper.Compress(ms, CompressionHelper.SerializationType.GZip))
            s.Write(data, 0, data.Length);
        Assert.Equal(data, CompressionHelper.Decompress(ms.ToArray()));
        // Data that was never compressed comes back unchanged from Decompress.
        Assert.Equal(data, CompressionHelper.Decompress(data));
    }

    [Fact]
    public async Task Document_RenderTo_WritesPdfAndRtf()
    {
        var ps = NewPathService(out var dir);
        var doc = new Document();
        doc.AddSection().AddParagraph("Summen- und Saldenliste 1200 Bank 1.234,56 €");
        var pdf = ps.Create(dir, "liste.pdf");
        var rtf = ps.Create(dir, "liste.rtf");
        await doc.RenderTo(pdf);
        await doc.RenderTo(rtf);
        Assert.StartsWith("%PDF", Encoding.ASCII.GetString(await pdf.ReadAllBytesAsync()));
        var text = Encoding.GetEncoding(1252).GetString(await rtf.ReadAllBytesAsync());
        Assert.StartsWith("{\\rtf1", text);
        Assert.Contains("1.234,56}", text);
        // In RTF with code page 1252, the euro sign is written as the escape \'80.
        Assert.Contains("\\'80", text);
    }
}
