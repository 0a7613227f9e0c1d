/*
 * A Kst number with a cell list that starts empty and cannot be replaced.
 */
namespace ZalnoMex.Objects;

public class BwaBuilderSpalte {

    public BwaBuilderSpalte() {
        Zellen = new List<BwaBuilderZelle>();
    }

    public long                     Kst    { get; init; }
    public List<BwaBuilderZelle>    Zellen { get; }

}
