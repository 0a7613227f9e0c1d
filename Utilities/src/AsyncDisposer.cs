/*
 * Wraps an async delegate so that disposing the object awaits that delegate.
 */
namespace Utilities;

public sealed class AsyncDisposer : IAsyncDisposable
{
    private readonly Func<Task> _action;
    public AsyncDisposer(Func<Task> action) {
        _action = action;
    }

    public async ValueTask DisposeAsync() {
        await _action.Invoke();
    }
}
