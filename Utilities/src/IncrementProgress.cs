/*
 * Keeps a running total of reported increments, held between 0 and MaxValue, and calls the
 * callback only when that total changes.
 */
using Utilities.Extension;

namespace Utilities;

public class IncrementProgress : IProgress<long>
{
    private readonly Action _onChange;
    private readonly SemaphoreSlim _lock = new(1, 1);

    public IncrementProgress(long maxValue, Action onChange)
    {
        _onChange = onChange;
        MaxValue = maxValue;
    }

    public long MaxValue     { get; }
    public long CurrentValue { get; private set; }

    public void Report(long value)
    {
        using (_lock.Lock())
        {
            var prev = CurrentValue;
            // The value is a change, not a new total: with MaxValue 10 and a total of 8, Report(5)
            // gives 10 and Report(-20) gives 0.
            CurrentValue = Math.Max(0, Math.Min(MaxValue, CurrentValue += value));

            if (prev != CurrentValue)
            {
                _onChange();
            }
        }
    }
}
