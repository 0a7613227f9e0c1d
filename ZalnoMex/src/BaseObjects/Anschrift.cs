/*
 * Holds a postal address as a protobuf-serializable record and renders it as multi-line preview
 * text. The constructors turn missing parts into empty strings and set Land to the same text as
 * StdLand. CreateVorschau assembles the lines and strips the "<kein>" marker from the output.
 */
using ProtoBuf;

namespace ZalnoMex.BaseObjects;

/// <summary>
/// Anschrift
/// </summary>
[ProtoContract(SkipConstructor = true)]
public record Anschrift {
    /// <summary>
    /// Any omitted or null argument becomes "", and Land is set to the StdLand text regardless of
    /// the arguments. Because SkipConstructor is set, protobuf-net deserialization bypasses this
    /// constructor, so fields missing from the data stay null rather than "".
    /// </summary>
    public Anschrift(
        string anrede = null,
        string titel = null,
        string vorname = null,
        string vorsatz = null,
        string name1 = null,
        string name2 = null,
        string name3 = null,
        string strasse = null,
        string plz = null,
        string ort = null) {
        Anrede = anrede ?? "";
        Titel = titel ?? "";
        Vorname = vorname ?? "";
        Vorsatz = vorsatz ?? "";
        Name1 = name1 ?? "";
        Name2 = name2 ?? "";
        Name3 = name3 ?? "";
        Strasse = strasse ?? "";
        Plz = plz ?? "";
        Ort = ort ?? "";
        Land = "D - Deutschland";
    }

    /// <summary>
    /// Copies all eleven stored fields; as the record's declared copy constructor, it is also what
    /// with expressions run.
    /// </summary>
    public Anschrift(Anschrift a) {
        Name1 = a.Name1;
        Name2 = a.Name2;
        Name3 = a.Name3;
        Strasse = a.Strasse;
        Plz = a.Plz;
        Ort = a.Ort;
        Land = a.Land;
        Anrede = a.Anrede;
        Titel = a.Titel;
        Vorname = a.Vorname;
        Vorsatz = a.Vorsatz;
    }

    /// <summary>
    /// Anrede
    /// </summary>
    [ProtoMember(1)]
    public string Anrede { get; init; }

    /// <summary>
    /// Titel
    /// </summary>
    [ProtoMember(2)]
    public string Titel { get; init; }

    /// <summary>
    /// Vorname
    /// </summary>
    [ProtoMember(3)]
    public string Vorname { get; init; }

    /// <summary>
    /// Vorsatz
    /// </summary>
    [ProtoMember(4)]
    public string Vorsatz { get; init; }

    /// <summary>
    /// Erste Name
    /// </summary>
    [ProtoMember(5)]
    public string Name1 { get; init; }

    /// <summary>
    /// Zweitere Name
    /// </summary>
    [ProtoMember(6)]
    public string Name2 { get; init; }

    /// <summary>
    /// Drittere Name
    /// </summary>
    [ProtoMember(7)]
    public string Name3 { get; init; }

    /// <summary>
    /// Straße
    /// </summary>
    [ProtoMember(8)]
    public string Strasse { get; init; }

    /// <summary>
    /// Postleitzahl
    /// </summary>
    [ProtoMember(9)]
    public string Plz { get; init; }

    /// <summary>
    /// Ort
    /// </summary>
    [ProtoMember(10)]
    public string Ort { get; init; }

    /// <summary>
    /// Land
    /// </summary>
    [ProtoMember(11)]
    public string Land { get; init; }

    /// <summary>
    /// Das Land
    /// </summary>
    public string StdLand => "D - Deutschland";

    /// <summary>
    /// Vorschau der Anschrift für Fenster
    /// </summary>
    public string CreateVorschau() {
        // Lines are separated by "\n", and empty parts are skipped. Strasse is the exception: it
        // always produces its line, followed by a blank line before Plz and Ort.
        string result = "";
        if (!string.IsNullOrEmpty(Anrede)) {
            result += Anrede + "\n";
        }

        string x = "";
        // Titel, Vorname and Vorsatz are each followed by a space and joined with Name1 into a
        // single name line; Titel "Dr." and Name1 "X" give "Dr. X".
        if (!string.IsNullOrEmpty(Titel) && Titel != "<kein>") {
            x += Titel + " ";
        }

        if (!string.IsNullOrEmpty(Vorname)) {
            x += Vorname + " ";
        }

        if (!string.IsNullOrEmpty(Vorsatz)) {
            x += Vorsatz + " ";
        }

        x += Name1;
        // Removes the marker from the name parts; the line is dropped when nothing remains.
        x = x.Replace("<kein>", "");
        if (!string.IsNullOrEmpty(x)) {
            result += x + "\n";
        }

        // Name3 is stored and serialized but never appears in the preview.
        if (!string.IsNullOrEmpty(Name2)) {
            result += Name2 + "\n";
        }

        result += Strasse + "\n\n";
        result += Plz + " " + Ort;
        // Also strips the marker from Anrede, Name2, Strasse, Plz and Ort.
        result = result.Replace("<kein>", "");

        return result;
    }
}
