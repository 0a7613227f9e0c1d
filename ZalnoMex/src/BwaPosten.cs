/*
 * Represents a protobuf-serialized line item with a label, two amounts held as whole hundredths,
 * and a list of child items, so items can form a tree. Equality and hashing ignore the children.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace ZalnoMex;

[ProtoContract]
public sealed class BwaPosten {
    public BwaPosten() : this("") { }

    public BwaPosten(string s) {
        Bezeichnung = s;
        Jvz         = 0;
        Mvz         = 0;
        Unter       = new List<BwaPosten>();
    }

    private BwaPosten(BwaPosten pos) {
        Bezeichnung = pos.Bezeichnung;
        Jvz         = pos.Jvz;
        Mvz         = pos.Mvz;
        // Children are not copied, so a clone starts with an empty list.
        Unter       = new List<BwaPosten>();
    }

    [ProtoMember(4)]
    public List<BwaPosten> Unter { get; }

    public decimal JvzDec {
        get => Jvz / 100m;
        // The cast truncates toward zero: 1.239 becomes 123.9, is stored as 123, and reads back as
        // 1.23.
        set => Jvz = (long)(value * 100);
    }

    public decimal MvzDec {
        get => Mvz / 100m;
        set => Mvz = (long)(value * 100);
    }

    [ProtoMember(1)]
    public string Bezeichnung { get; }

    [ProtoMember(2)]
    private long Jvz { get; set; }

    [ProtoMember(3)]
    private long Mvz { get; set; }

    public override bool Equals(object? obj) {
        if (obj == null) {
            return false;
        }

        if (ReferenceEquals(this, obj)) {
            return true;
        }

        return obj.GetType() == GetType() && Equals((BwaPosten)obj);
    }

    /// <summary>
    /// Hashes only the label; items that are equal share a label, so this stays consistent with
    /// Equals.
    /// </summary>
    public override int GetHashCode() => Bezeichnung.GetHashCode();

    public BwaPosten Clone() => new(this);

    private bool Equals(BwaPosten other) =>
        string.Equals(Bezeichnung, other.Bezeichnung) &&
        Jvz == other.Jvz              &&
        Mvz == other.Mvz;
}
