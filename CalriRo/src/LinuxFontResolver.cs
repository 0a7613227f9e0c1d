using PdfSharpCore.Fonts;

namespace CalriRo;

/// <summary>
/// PDF fonts off Windows (set in Program.Main): the Windows fonts the reports name are not there,
/// and PdfSharpCore would fall back to one serif font for all of them, which breaks the columns
/// the reports line up in the monospace Consolas. The metric-compatible Liberation fonts stand in
/// (Debian package fonts-liberation2).
/// </summary>
internal sealed class LinuxFontResolver : IFontResolver
{
    private const string Dir = "/usr/share/fonts/truetype/liberation2/";

    public string DefaultFontName => "Liberation Sans";

    public byte[] GetFont(string faceName) => File.ReadAllBytes(Dir + faceName + ".ttf");

    public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
    {
        var family = familyName.ToLowerInvariant() switch
        {
            "consolas" or "courier new" => "LiberationMono",
            "times new roman" => "LiberationSerif",
            _ => "LiberationSans"
        };
        var style = (isBold, isItalic) switch
        {
            (true, true) => "BoldItalic",
            (true, _) => "Bold",
            (_, true) => "Italic",
            _ => "Regular"
        };
        return new FontResolverInfo($"{family}-{style}");
    }
}
