/*
 * Adds helpers over sequences and collections: uppercase hex encoding of bytes, null-tolerant and
 * per-key sequence comparison, index searches on Collection<T>, conversion to ObservableCollection
 * and SortedList, bulk disposal and flattening.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Utilities.Extension;

public static class EnumerableExtensions
{
    public static string ToHexString(this IEnumerable<byte> bytes)
    {
        var b = bytes.ToArray();
        var c = new char[b.Length * 2];

        for (var i = 0; i < b.Length; ++i)
        {
            var d = b[i] >> 4;
            // For a nibble d below 10, (d - 10) >> 31 is -1, so the mask adds -7 and gives 48 + d,
            // a digit '0' to '9'. Otherwise the mask is 0 and 55 + d gives 'A' to 'F'. For
            // example, byte 0x3C yields '3' and then 'C'.
            c[i * 2] = (char)(55 + d + (((d - 10) >> 31) & -7));
            d = b[i] & 0xF;
            c[i * 2 + 1] = (char)(55 + d + (((d - 10) >> 31) & -7));
        }

        return new string(c);
    }

    public static bool SequenceEqualNull<TSource>(this IEnumerable<TSource> first, IEnumerable<TSource> second)
    {
        // Two null references count as equal; a single null gives false instead of throwing.
        if (ReferenceEquals(first, second))
            return true;
        return first is not null && second is not null && first.SequenceEqual(second);
    }

    public static int FindIndex<TSource>(this Collection<TSource> first, Func<TSource, bool> func)
        where TSource : class
    {
        var item = first.FirstOrDefault(func);
        // A null result covers both no match and a matching element that is itself null, and both
        // return -1.
        if (item is null)
            return -1;

        return first.IndexOf(item);
    }

    public static int FindLastIndex<TSource>(this Collection<TSource> first, Func<TSource, bool> func)
        where TSource : class
    {
        // Scan from the end so the position of the last match itself is returned.
        for (var i = first.Count - 1; i >= 0; i--)
            if (func(first[i]))
                return i;

        return -1;
    }

    public static ObservableCollection<TSource> ToObservableCollection<TSource>(this IEnumerable<TSource> first)
    {
        return new ObservableCollection<TSource>(first);
    }

    public static SortedList<TKey, TValue> ToSortedList<TSource, TKey, TValue>(this IEnumerable<TSource> source,
        Func<TSource, TKey> keySelector, Func<TSource, TValue> valueSelector)
    {
        var result = new SortedList<TKey, TValue>();
        foreach (var item in source)
            result.Add(keySelector(item), valueSelector(item));
        return result;
    }

    public static bool SequenceEqual<TKey, TValue>(this Dictionary<TKey, List<TValue>> first,
        Dictionary<TKey, List<TValue>> second)
    {
        if (first.Count != second.Count)
            return false;

        // Keys and value lists are compared position by position in each dictionary's enumeration
        // order, then each pair of lists element by element.
        return first.Keys.SequenceEqual(second.Keys)
               && first.Values.Zip(second.Values, (a, b) => (Array1: a, Array2: b))
                   .All(x => x.Array1.SequenceEqual(x.Array2));
    }

    public static void DisposeAll<TValue>(this IEnumerable<TValue> source) where TValue : IDisposable
    {
        // Items are disposed in sequence order; an exception from one item stops the rest from
        // being disposed.
        foreach (var item in source)
            item.Dispose();
    }

    public static async Task DisposeAllAsync<TValue>(this IEnumerable<TValue> source)
        where TValue : IAsyncDisposable
    {
        foreach (var item in source)
            await item.DisposeAsync();
    }

    public static IEnumerable<TValue> Flatten<TValue>(this IEnumerable<IEnumerable<TValue>> source)
    {
        return source.SelectMany(x => x);
    }
}
