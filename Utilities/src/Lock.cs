namespace Utilities;

/// <summary>
/// Releases the semaphore when disposed.
/// </summary>
public sealed class Lock : IDisposable
{
    private readonly SemaphoreSlim _semaphore;

    public Lock(SemaphoreSlim semaphore) => _semaphore = semaphore;

    public void Dispose() => _semaphore.Release();
}
