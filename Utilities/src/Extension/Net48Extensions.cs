namespace Utilities.Extension;

/// <summary>
/// Methods newer .NET versions have and net48 lacks.
/// </summary>
public static class Net48Extensions
{
    /// <summary>
    /// The element with the largest key (the first of equal ones); default for an empty sequence.
    /// </summary>
    public static TSource MaxBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
    {
        var comparer = Comparer<TKey>.Default;
        var found = false;
        TSource best = default;
        TKey bestKey = default;
        foreach (var item in source)
        {
            var key = keySelector(item);
            if (!found || comparer.Compare(key, bestKey) > 0)
            {
                best = item;
                bestKey = key;
                found = true;
            }
        }

        return best;
    }

    public static TValue GetValueOrDefault<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> dict, TKey key, TValue defaultValue = default) =>
        dict.TryGetValue(key, out var value) ? value : defaultValue;
}
