/*
 * Pairs a Bil number and a Kto number, both starting at zero.
 */
namespace ZalnoMex.Objects;

public class Bz {
    private const int Z = 999999;

    public Bz() {
        Bil = 0;
        Kto = 0;
    }

    public long Bil { get; set; }
    public long Kto { get; set; }

    public Bpn GetNr() => new(Bil);

    public bool Ik() => Kto is not 0;

    public long Gk() => Kto;

    /// <summary>
    /// A Kto of 999999 makes both Iz and Ik true.
    /// </summary>
    public bool Iz() => Kto is Z;

}
