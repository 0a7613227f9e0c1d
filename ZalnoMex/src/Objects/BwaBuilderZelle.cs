/*
 * A cell of eight numeric values, where two cells can be added into one.
 */
namespace ZalnoMex.Objects;

public class BwaBuilderZelle {

    public decimal Jvz   { get; set; }
    public long    PuJvz { get; set; }
    public long    PkJvz { get; set; }
    public decimal Avz   { get; set; }
    public long    PuAvz { get; set; }
    public long    PkAvz { get; set; }
    public long    VjJvz { get; set; }
    public long    VjAvz { get; set; }

    /// <summary>
    /// The sum carries only Jvz and Avz, and its six long properties stay at zero.
    /// </summary>
    public static BwaBuilderZelle operator +(BwaBuilderZelle a, BwaBuilderZelle b) => new() { Jvz = a.Jvz + b.Jvz, Avz = a.Avz + b.Avz };

}
