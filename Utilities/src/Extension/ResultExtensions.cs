/*
 * Lets result pipelines chain across tasks: most overloads await a Task of Result, Result<T> or
 * ResultWithFocus and pass the callback to the same-named member of the awaited result, so that
 * member decides what happens on success or failure. ToResult lifts nullable values into results,
 * Sequence folds many results into one and stops at the first failure, and the OnSuccess variants
 * run side effects only on success.
 */
using Utilities.Results;

namespace Utilities.Extension
{
    public static class ResultExtensions
    {
        /// <summary>
        /// A non-null value becomes Ok(value) and null becomes a failure carrying error, so
        /// "abc".ToResult("missing") succeeds while a null string fails with "missing".
        /// </summary>
        public static Result<T> ToResult<T>(this T? result, string error)
        {
            if (result is not null)
            {
                return result.Ok();
            }

            return error.Fail();
        }

        /// <summary>
        /// Extends any T and invokes func unconditionally, without inspecting any success or
        /// failure state.
        /// </summary>
        public static Result<TS> Bind<T, TS>(this T result, Func<T, Result<TS>> func)
        {
            return func(result);
        }

        /// <summary>
        /// Awaits first, then passes func to the awaited result's own Bind; every Task-based Bind
        /// and BindAsync overload below follows this await-then-delegate pattern.
        /// </summary>
        public static async Task<Result<TS>> Bind<T, TS>(this Task<Result<T>> resultTask, Func<T, Result<TS>> func)
        {
            var result = await resultTask;
            return result.Bind(func);
        }

        public static async Task<Result<TS>> Bind<T, TS>(this Task<Result<T>> resultTask, Func<T, TS> func)
        {
            var result = await resultTask;
            return result.Bind(func);
        }

        public static async Task<Result> Bind(this Task<Result> resultTask, Func<Result> func)
        {
            var result = await resultTask;
            return result.Bind(func);
        }

        public static async Task<ResultWithFocus<T>> Bind<T>(this Task<ResultWithFocus> resultTask, Func<ResultWithFocus<T>> func)
        {
            var result = await resultTask;
            return result.Bind(func);
        }

        public static async Task<Result> BindAsync(this Task<Result> resultTask, Func<Task<Result>> func)
        {
            var result = await resultTask;
            return await result.BindAsync(func);
        }

        public static async Task<Result> BindAsync<T>(this Task<Result<T>> resultTask, Func<T, Task<Result>> func)
        {
            var result = await resultTask;
            return await result.BindAsync(func);
        }

        public static async Task<Result<T>> BindAsync<T>(this Task<Result> resultTask, Func<Task<Result<T>>> func)
        {
            var result = await resultTask;
            return await result.BindAsync(func);
        }

        public static async Task<ResultWithFocus<TS>> BindAsync<T, TS>(this Task<ResultWithFocus<T>> resultTask, Func<T, Task<ResultWithFocus<TS>>> func)
        {
            var result = await resultTask;
            return await result.BindAsync(func);
        }

        public static async Task<Result<TS>> BindAsync<T, TS>(this Task<ResultWithFocus<T>> resultTask, Func<T, Task<Result<TS>>> func)
        {
            var result = await resultTask;
            return await result.BindAsync(func);
        }

        public static async Task<ResultWithFocus> BindAsync<T>(this Task<ResultWithFocus<T>> resultTask, Func<T, Task<Result>> func)
        {
            var result = await resultTask;
            return await result.BindAsync(func);
        }


        public static async Task BiBindAsync<T>(this Task<Result<T>> resultTask, Func<T, Task> success, Action<string> error)
        {
            var result = await resultTask;
            await result.BiBindAsync(success, error);
        }

        /// <summary>
        /// func runs only when the result succeeded and its Value is non-null, so a successful
        /// result holding null is skipped without notice.
        /// </summary>
        public static async Task OnSuccessAsync<T>(this Task<Result<T>> resultTask, Func<T, Task> func)
        {
            Result<T> result = await resultTask;
            if (result.Success && result.Value is not null)
                await func(result.Value);
        }

        public static async Task OnSuccess(this Task<Result> resultTask, Action func)
        {
            var result = await resultTask;
            if (result.Success)
                func();
        }

        /// <summary>
        /// Checks items in order and returns a failure carrying the first failing item's Error,
        /// leaving later items unenumerated. An empty sequence yields Ok.
        /// </summary>
        public static Result Sequence(this IEnumerable<Result> sequence)
        {
            foreach (var item in sequence)
                if (!item.Success)
                    return item.Error.Fail();
            return Result.Ok();
        }

        /// <summary>
        /// Collects each successful Value in enumeration order: Ok(1), Ok(2) gives Ok([1, 2]),
        /// while Ok(1), Fail("x"), Ok(3) returns a failure with "x" and discards the values already
        /// collected.
        /// </summary>
        public static Result<List<T>> Sequence<T>(this IEnumerable<Result<T>> sequence)
        {
            var entries = new List<T>();
            foreach (var item in sequence)
            {
                if (!item.Success)
                    return item.Error.Fail();
                entries.Add(item.Value);
            }
            return entries.Ok();
        }

        /// <summary>
        /// Folds results like Sequence&lt;T&gt;, but await foreach pulls items one at a time, so
        /// returning on the first failure stops any further asynchronous production.
        /// </summary>
        public static async Task<Result<List<T>>> SequenceAsync<T>(this IAsyncEnumerable<Result<T>> sequence)
        {
            var entries = new List<T>();
            await foreach (var item in sequence)
            {
                if (!item.Success)
                    return item.Error.Fail();
                entries.Add(item.Value);
            }
            return entries.Ok();
        }

        public static async Task OnError(this Task<Result> resultTask, Action<string> action)
        {
            (await resultTask).OnError(action);
        }

        public static async Task<Result<T>> OrAsync<T>(this Task<Result<T>> resultTask, Func<Task<Result<T>>> func)
        {
            var result = await resultTask;
            return await result.OrAsync(func);
        }

        public static async Task<T?> IfNone<T>(this Task<Result<T>> resultTask, T value)
        {
            var result = await resultTask;
            return result.IfNone(value);
        }
    }
}
