using AdrDb.Models;

namespace AdrDb;

/// <summary>
/// Settings of the address program (adrprg.dat, see AdrPrgService). The protobuf member numbers
/// are the file format and must not be renumbered. Members start empty or zero, as a reloaded
/// record has them where protobuf wrote nothing, so a saved record reads back equal; AdrPrgService
/// gives the standard values when there is no file yet.
/// </summary>
[ProtoContract]
public sealed record AdrPrg
{
    [ProtoMember(1)] public AdrPrgMode Mode { get; set; }

    /// <summary>
    /// A standard client was chosen (SelStdManDlg); Mandant holds its name.
    /// </summary>
    [ProtoMember(2)] public bool HasMandant { get; set; }
    [ProtoMember(3)] public string Mandant { get; set; } = "";

    /// <summary>
    /// Names (lower case) of the visible columns of the address list.
    /// </summary>
    [ProtoMember(4)] public List<string> AdrColumns { get; set; } = [];
    [ProtoMember(5)] public List<string> LagerFilterColumns { get; set; } = [];

    /// <summary>
    /// Invoice template (file name in the template folder) -> the lines it brings along.
    /// </summary>
    [ProtoMember(6)] public Dictionary<string, List<Posten>> VorlagePosten { get; set; } = [];

    [ProtoMember(7)] public FormWindowState WindowState { get; set; }
    [ProtoMember(8)] public int Width { get; set; }
    [ProtoMember(9)] public int Height { get; set; }
    [ProtoMember(10)] public int PosX { get; set; }
    [ProtoMember(11)] public int PosY { get; set; }

    private object Werte() => (Mode, HasMandant, Mandant, WindowState, Width, Height, PosX, PosY);

    /// <summary>
    /// Lists and template lines compare by content.
    /// </summary>
    public bool Equals(AdrPrg other) =>
        other is not null && Werte().Equals(other.Werte())
                          && AdrColumns.SequenceEqual(other.AdrColumns)
                          && LagerFilterColumns.SequenceEqual(other.LagerFilterColumns)
                          && VorlagePosten.Count == other.VorlagePosten.Count
                          && VorlagePosten.All(x => other.VorlagePosten.TryGetValue(x.Key, out var v) && x.Value.SequenceEqual(v));

    public override int GetHashCode() => Werte().GetHashCode();
}
