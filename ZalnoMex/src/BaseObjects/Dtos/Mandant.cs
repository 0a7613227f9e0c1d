namespace ZalnoMex.BaseObjects.Dtos;

/// <summary>
/// Entry of the client list (mandanten.dat): client number, name and the fiscal years that have a
/// data file. The protobuf member numbers are the file format and must not be renumbered.
/// </summary>
[ProtoContract]
public sealed class Mandant
{
    private Mandant()
    {
        Nr = "";
        Name = "";
        WjListe = [];
    }

    public Mandant(string nr, string name, List<int> wjListe)
    {
        Nr = nr;
        Name = name;
        WjListe = wjListe;
    }

    [ProtoMember(1)] public string Nr { get; private set; }
    [ProtoMember(2)] public string Name { get; private set; }
    [ProtoMember(3)] public List<int> WjListe { get; set; }

    public override bool Equals(object obj) =>
        obj is Mandant other && Nr == other.Nr && Name == other.Name && WjListe.SequenceEqual(other.WjListe);

    public override int GetHashCode() => HashCode.Combine(Nr, Name, WjListe.Count);
}
