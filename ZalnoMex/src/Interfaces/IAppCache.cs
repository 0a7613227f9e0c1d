/*
 * Declares a keyed cache for any type, with get-or-add through an async factory, direct add,
 * lookup and removal; both add forms optionally take CacheOptions.
 */
using ZalnoMex.Objects;

namespace ZalnoMex.Interfaces;

public interface IAppCache {
    Task<T> GetOrAddAsync<T>(string key, Func<Task<T>> addItemFactory);
    Task<T> GetOrAddAsync<T>(string key, Func<Task<T>> addItemFactory, CacheOptions options);
    void Remove(string key);

    bool TryGetValue<T>(string key, out T? value);
    void Add<T>(string key, T item);
    void Add<T>(string key, T item, CacheOptions options);
}
