/*
 * Describes when a cache entry expires and converts that into the entry options classes of
 * Microsoft.Extensions.Caching for distributed and in-memory caches. Default gives a 20-minute
 * sliding expiration. Implicit conversions let a DateTimeOffset or a DateTime stand for an
 * absolute expiry and a TimeSpan for a sliding one. The two TimeSpan setters reject zero or
 * negative values but accept null.
 */
using Microsoft.Extensions.Caching.Distributed;
using Microsoft.Extensions.Caching.Memory;

namespace ZalnoMex.Objects;

public class CacheOptions {

    /// <summary>
    /// Each read builds a new instance, so changing it never affects later callers.
    /// </summary>
    public static CacheOptions Default => new() { SlidingExpiration = TimeSpan.FromMinutes(20) };

    public DateTimeOffset? AbsoluteExpiration { get; set; }

    private TimeSpan? _absoluteExpirationRelativeToNow;
    public TimeSpan? AbsoluteExpirationRelativeToNow {
        get => _absoluteExpirationRelativeToNow;
        set {
            // Null leaves the value unset, while zero or a negative value such as TimeSpan.Zero
            // throws.
            if (value is not null && value <= TimeSpan.Zero)
                throw new ArgumentOutOfRangeException(
                    nameof(AbsoluteExpirationRelativeToNow),
                    value,
                    "The relative expiration value must be positive."
                );
            _absoluteExpirationRelativeToNow = value;
        }
    }

    private TimeSpan? _slidingExpiration;
    public TimeSpan? SlidingExpiration {
        get => _slidingExpiration;
        set {
            if (value is not null && value <= TimeSpan.Zero)
                throw new ArgumentOutOfRangeException(
                    nameof(SlidingExpiration),
                    value,
                    "The sliding expiration value must be positive."
                );
            _slidingExpiration = value;
        }
    }

    public static implicit operator CacheOptions(DateTimeOffset dt) =>
        new() { AbsoluteExpiration = dt };

    /// <summary>
    /// The DateTime becomes a DateTimeOffset through the standard implicit conversion, which uses
    /// the local offset unless its Kind is Utc.
    /// </summary>
    public static implicit operator CacheOptions(DateTime dt) =>
        new() { AbsoluteExpiration = dt };

    public static implicit operator CacheOptions(TimeSpan ts) =>
        new() { SlidingExpiration = ts };

    /// <summary>
    /// All three values are copied unchanged, so if several are set, all of them are passed on.
    /// </summary>
    public static implicit operator DistributedCacheEntryOptions(CacheOptions d) =>
        new() {
            AbsoluteExpiration                = d.AbsoluteExpiration,
            AbsoluteExpirationRelativeToNow = d.AbsoluteExpirationRelativeToNow,
            SlidingExpiration                 = d.SlidingExpiration
        };

    public static implicit operator MemoryCacheEntryOptions(CacheOptions d) =>
        new() {
            AbsoluteExpiration                = d.AbsoluteExpiration,
            AbsoluteExpirationRelativeToNow = d.AbsoluteExpirationRelativeToNow,
            SlidingExpiration                 = d.SlidingExpiration
        };

}
