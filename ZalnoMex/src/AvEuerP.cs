/*
 * Holds a grid of seven AvEuer columns, each built from twelve decimal values, and serializes it
 * with protobuf-net under member numbers 1 to 7. Single cells are read and written through a (row,
 * column) indexer, and whole columns through a one-index indexer. Both indexers use column order
 * Ahk, BwBeginn, Zugang, SoAfa, Afa, Abgang, BwEnde as 0 to 6. After the input columns are filled
 * in, Berechnen derives the BwEnde values and the Summe rows. Clone and value equality cover all
 * seven columns.
 */
using ProtoBuf;

namespace ZalnoMex;

[ProtoContract]
public sealed class AvEuerP
{
    public AvEuerP()
    {
        // Every column starts as its own all-zero instance, so no property is null and the
        // indexers and Berechnen can use them right away.
        Ahk = new AvEuer(0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m);
        BwBeginn = new AvEuer(0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m);
        Zugang = new AvEuer(0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m);
        SoAfa = new AvEuer(0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m);
        Afa = new AvEuer(0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m);
        Abgang = new AvEuer(0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m);
        BwEnde = new AvEuer(0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m);
    }

    /// <summary>
    /// Private copy constructor used only by Clone; each column is taken through its own Clone call
    /// instead of reusing the source's reference.
    /// </summary>
    AvEuerP(AvEuerP a)
    {
        Ahk = a.Ahk.Clone();
        BwBeginn = a.BwBeginn.Clone();
        Zugang = a.Zugang.Clone();
        SoAfa = a.SoAfa.Clone();
        Afa = a.Afa.Clone();
        Abgang = a.Abgang.Clone();
        BwEnde = a.BwEnde.Clone();
    }

    /// <summary>
    /// Protobuf member numbers equal the column index plus one; renumbering them changes how
    /// previously serialized data is read.
    /// </summary>
    [ProtoMember(1)]
    public AvEuer Ahk { get; set; }

    [ProtoMember(2)]
    public AvEuer BwBeginn { get; set; }

    [ProtoMember(3)]
    public AvEuer Zugang { get; set; }

    [ProtoMember(4)]
    public AvEuer SoAfa { get; set; }

    [ProtoMember(5)]
    public AvEuer Afa { get; set; }

    [ProtoMember(6)]
    public AvEuer Abgang { get; set; }

    [ProtoMember(7)]
    public AvEuer BwEnde { get; set; }

    public decimal this[int row, int column]
    {
        // A column outside 0 to 6 reads the row from a fresh all-zero AvEuer instead of throwing;
        // the row range is left to AvEuer's indexer.
        get => column switch
        {
            0 => Ahk[row],
            1 => BwBeginn[row],
            2 => Zugang[row],
            3 => SoAfa[row],
            4 => Afa[row],
            5 => Abgang[row],
            6 => BwEnde[row],
            _ => new AvEuer(0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m)[row]
        };
        set
        {
            // Writes to an unknown column fall into the default case and are dropped without
            // error.
            switch (column)
            {
                default:
                    break;
                case 0:
                    Ahk[row] = value;
                    break;
                case 1:
                    BwBeginn[row] = value;
                    break;
                case 2:
                    Zugang[row] = value;
                    break;
                case 3:
                    SoAfa[row] = value;
                    break;
                case 4:
                    Afa[row] = value;
                    break;
                case 5:
                    Abgang[row] = value;
                    break;
                case 6:
                    BwEnde[row] = value;
                    break;
            }
        }
    }

    /// <summary>
    /// Unknown keys return a new zero instance on every call, so changes made through it are not
    /// kept in this object.
    /// </summary>
    public AvEuer this[int key] => key switch
    {
        0 => Ahk,
        1 => BwBeginn,
        2 => Zugang,
        3 => SoAfa,
        4 => Afa,
        5 => Abgang,
        6 => BwEnde,
        _ => new AvEuer(0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m)
    };

    /// <summary>
    /// Equal only to an object of exactly this type whose seven columns compare equal pairwise; the
    /// type check makes the final cast valid.
    /// </summary>
    public override bool Equals(object? obj)
    {
        if (obj is null)
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        return obj.GetType() == GetType() && Equals((AvEuerP)obj);
    }

    public override int GetHashCode()
    {
        // Combines the seven column hashes with the multiplier 397; the columns are settable, so
        // the result changes whenever a cell changes.
        return ((((((((Abgang.GetHashCode() * 397) ^ Afa.GetHashCode()) * 397) ^ Ahk.GetHashCode()) * 397) ^ BwBeginn.GetHashCode()) * 397 ^ BwEnde.GetHashCode()) * 397 ^ SoAfa.GetHashCode()) * 397 ^ Zugang.GetHashCode();
    }

    public AvEuerP Clone() => new(this);

    /// <summary>
    /// Reads BwBeginn, Zugang, SoAfa, Afa and Abgang, overwrites BwEnde and the Summe rows, and
    /// leaves Ahk untouched.
    /// </summary>
    public void Berechnen()
    {
        // Endbestand
        BwEnde.GrundstueckeGrund = BwBeginn.GrundstueckeGrund + Zugang.GrundstueckeGrund - Abgang.GrundstueckeGrund;
        // Afa is subtracted here but never from the two Grund rows, and SoAfa enters only the
        // three BeweglWg rows.
        BwEnde.GrundstueckeGebaeude = BwBeginn.GrundstueckeGebaeude + Zugang.GrundstueckeGebaeude - Afa.GrundstueckeGebaeude - Abgang.GrundstueckeGebaeude;
        BwEnde.GrundstueckeAndere = BwBeginn.GrundstueckeAndere + Zugang.GrundstueckeAndere - Afa.GrundstueckeAndere - Abgang.GrundstueckeAndere;
        BwEnde.ArbeitszimmerGrund = BwBeginn.ArbeitszimmerGrund + Zugang.ArbeitszimmerGrund - Abgang.ArbeitszimmerGrund;
        BwEnde.ArbeitszimmerGebaeude = BwBeginn.ArbeitszimmerGebaeude + Zugang.ArbeitszimmerGebaeude - Afa.ArbeitszimmerGebaeude - Abgang.ArbeitszimmerGebaeude;
        BwEnde.ImmaterielleWg = BwBeginn.ImmaterielleWg + Zugang.ImmaterielleWg - Afa.ImmaterielleWg - Abgang.ImmaterielleWg;
        // With BwBeginn 10000, Zugang 2000, Afa 3000, Abgang 0 and SoAfa 1000, this row ends at
        // 10000 + 2000 - 3000 - 0 - 1000 = 8000.
        BwEnde.BeweglWgKfz = BwBeginn.BeweglWgKfz + Zugang.BeweglWgKfz - Afa.BeweglWgKfz - Abgang.BeweglWgKfz - SoAfa.BeweglWgKfz;
        BwEnde.BeweglWgBuero = BwBeginn.BeweglWgBuero + Zugang.BeweglWgBuero - Afa.BeweglWgBuero - Abgang.BeweglWgBuero - SoAfa.BeweglWgBuero;
        BwEnde.BeweglWgAndere = BwBeginn.BeweglWgAndere + Zugang.BeweglWgAndere - Afa.BeweglWgAndere - Abgang.BeweglWgAndere - SoAfa.BeweglWgAndere;

        // Summen
        BwBeginn.GrundstueckeSumme = BwBeginn.GrundstueckeGrund + BwBeginn.GrundstueckeGebaeude + BwBeginn.GrundstueckeAndere;
        // These totals run after the end values, so the BwEnde totals use the freshly computed
        // rows; Ahk gets no totals.
        Zugang.GrundstueckeSumme = Zugang.GrundstueckeGrund + Zugang.GrundstueckeGebaeude + Zugang.GrundstueckeAndere;
        // The Afa total leaves out GrundstueckeGrund, matching that Afa never reduces that row
        // above.
        Afa.GrundstueckeSumme = Afa.GrundstueckeGebaeude + Afa.GrundstueckeAndere;
        Abgang.GrundstueckeSumme = Abgang.GrundstueckeGrund + Abgang.GrundstueckeGebaeude + Abgang.GrundstueckeAndere;
        BwEnde.GrundstueckeSumme = BwEnde.GrundstueckeGrund + BwEnde.GrundstueckeGebaeude + BwEnde.GrundstueckeAndere;
        BwBeginn.ArbeitszimmerSumme = BwBeginn.ArbeitszimmerGrund + BwBeginn.ArbeitszimmerGebaeude;
        Zugang.ArbeitszimmerSumme = Zugang.ArbeitszimmerGrund + Zugang.ArbeitszimmerGebaeude;
        // Likewise only the Gebaeude row counts toward the Afa Arbeitszimmer total.
        Afa.ArbeitszimmerSumme = Afa.ArbeitszimmerGebaeude;
        Abgang.ArbeitszimmerSumme = Abgang.ArbeitszimmerGrund + Abgang.ArbeitszimmerGebaeude;
        BwEnde.ArbeitszimmerSumme = BwEnde.ArbeitszimmerGrund + BwEnde.ArbeitszimmerGebaeude;
        BwBeginn.BeweglWgSumme = BwBeginn.BeweglWgKfz + BwBeginn.BeweglWgBuero + BwBeginn.BeweglWgAndere;
        Zugang.BeweglWgSumme = Zugang.BeweglWgKfz + Zugang.BeweglWgBuero + Zugang.BeweglWgAndere;
        Afa.BeweglWgSumme = Afa.BeweglWgKfz + Afa.BeweglWgBuero + Afa.BeweglWgAndere;
        Abgang.BeweglWgSumme = Abgang.BeweglWgKfz + Abgang.BeweglWgBuero + Abgang.BeweglWgAndere;
        BwEnde.BeweglWgSumme = BwEnde.BeweglWgKfz + BwEnde.BeweglWgBuero + BwEnde.BeweglWgAndere;
        // SoAfa gets only the BeweglWg total, as it touches only those rows; ImmaterielleWg
        // belongs to no total.
        SoAfa.BeweglWgSumme = SoAfa.BeweglWgKfz + SoAfa.BeweglWgBuero + SoAfa.BeweglWgAndere;
    }

    /// <summary>
    /// Uses static object.Equals, so a null column on either side yields a result instead of an
    /// exception.
    /// </summary>
    bool Equals(AvEuerP other)
    {
        return Equals(Abgang, other.Abgang) && Equals(Afa, other.Afa) && Equals(Ahk, other.Ahk) && Equals(BwBeginn, other.BwBeginn) && Equals(BwEnde, other.BwEnde) && Equals(SoAfa, other.SoAfa) && Equals(Zugang, other.Zugang);
    }
}
