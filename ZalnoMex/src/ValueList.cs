/*
 * Wraps an array in a read-only list whose equality and hash code follow its items in order, so
 * two lists with the same elements compare equal. Collection expressions build it through
 * ValueList.Create, and ToValueList converts any sequence.
 */
using System.Collections;
using System.Runtime.CompilerServices;

namespace ZalnoMex;

/// <summary>
/// Immutable list with value equality, so records holding lists (Fst, Kst, Bu, BwaData) compare
/// by content. A List&lt;T&gt; converts to it implicitly.
/// </summary>
[CollectionBuilder(typeof(ValueList), nameof(ValueList.Create))]
public sealed class ValueList<T> : IReadOnlyList<T>, IEquatable<ValueList<T>>
{
    private readonly T[] _items;

    public ValueList() : this(Array.Empty<T>())
    {
    }

    /// <summary>
    /// A null sequence gives an empty list. Otherwise the items are copied into a new array, so
    /// later changes to the source list do not show here.
    /// </summary>
    public ValueList(IEnumerable<T> items) => _items = items?.ToArray() ?? Array.Empty<T>();

    public static ValueList<T> Empty { get; } = new();

    public int Count => _items.Length;
    public T this[int index] => _items[index];

    public IEnumerator<T> GetEnumerator() => ((IEnumerable<T>)_items).GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => _items.GetEnumerator();

    /// <summary>
    /// Compares item by item, in order, with T's default equality: [1, 2] equals [1, 2] but not [2,
    /// 1].
    /// </summary>
    public bool Equals(ValueList<T> other) => other is not null && _items.SequenceEqual(other._items);
    public override bool Equals(object obj) => obj is ValueList<T> other && Equals(other);

    /// <summary>
    /// Adds each item in order, so lists that are Equal also give the same hash code.
    /// </summary>
    public override int GetHashCode()
    {
        var hash = new HashCode();
        foreach (var item in _items)
            hash.Add(item);
        return hash.ToHashCode();
    }

    /// <summary>
    /// The static object.Equals handles nulls: two null lists are equal, and a null list never
    /// equals a non-null one.
    /// </summary>
    public static bool operator ==(ValueList<T> left, ValueList<T> right) => Equals(left, right);
    public static bool operator !=(ValueList<T> left, ValueList<T> right) => !Equals(left, right);

    public static implicit operator ValueList<T>(List<T> list) => new(list);
}

public static class ValueList
{
    public static ValueList<T> Create<T>(ReadOnlySpan<T> items) => new(items.ToArray());

    public static ValueList<T> ToValueList<T>(this IEnumerable<T> items) => new(items);
}
