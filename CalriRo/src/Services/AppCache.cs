/*
 * Wraps a LazyCache CachingService behind the application's own IAppCache interface. The overloads
 * without options pass CacheOptions.Default.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Caching.Memory;
using ZalnoMex.Objects;
using LazyCache;
using ZalnoMex.Interfaces;

namespace CalriRo.Services;

public class AppCache : ZalnoMex.Interfaces.IAppCache
{
    /// <summary>
    /// Each AppCache instance owns a separate store, so entries are shared only among callers of
    /// the same instance.
    /// </summary>
    private readonly LazyCache.IAppCache _cache = new CachingService();

    public Task<T> GetOrAddAsync<T>(string key, Func<Task<T>> addItemFactory)
    {
        return GetOrAddAsync(key, addItemFactory, CacheOptions.Default);
    }

    public async Task<T> GetOrAddAsync<T>(string key, Func<Task<T>> addItemFactory, CacheOptions options)
    {
        // The wrapper lambda ignores the cache-entry argument that LazyCache supplies, so callers
        // pass a factory with no parameters.
        return await _cache.GetOrAddAsync(key, async _ => await addItemFactory(), options);
    }

    public void Remove(string key)
    {
        _cache.Remove(key);
    }

    public bool TryGetValue<T>(string key, out T value)
    {
        return _cache.TryGetValue(key, out value);
    }

    public void Add<T>(string key, T item)
    {
        Add<T>(key, item, CacheOptions.Default);
    }

    public void Add<T>(string key, T item, CacheOptions options)
    {
        _cache.Add<T>(key, item, options);
    }
}
