/*
 * Result types that carry success or a failure text through chains of calls. Bind, BindAsync and
 * the other helpers call the given function only on success and otherwise pass the failure on, so
 * a chain stops at its first failing step. The plain Result, ResultWithFocus and FailedResult
 * convert implicitly into the generic types; the conversion keeps Success and the error but leaves
 * Value at its default. ResultWithFocus adds the input field to focus, and ResultBase takes an
 * error of any type.
 */
using Utilities.Enums;

namespace Utilities.Results;

/// <summary>
/// Success or failure with an error text. A failure converts to any Result&lt;T&gt;, so
/// Result.Fail&lt;string&gt;(..) can be returned from a method typed Result&lt;Kto&gt;.
/// </summary>
public class Result
{
    protected Result(bool success, string error)
    {
        Success = success;
        // A null error becomes the empty string, so Error is never null; a success carries the
        // empty text.
        Error = error ?? "";
    }

    public bool Success { get; }
    public string Error { get; }

    public static Result Ok() => new(true, "");
    public static Result<T> Ok<T>(T value) => new(true, value, "");
    public static Result Fail(string error) => new(false, error);
    /// <summary>
    /// T is not used: the result is a plain Result, and it becomes a Result&lt;T&gt; only through
    /// the implicit conversion where the caller's return type asks for it.
    /// </summary>
    public static Result Fail<T>(string error) => new(false, error);
    public static ResultWithFocus Fail((string EMessage, InputFields ToFocus) error) => new(false, error);
    /// <summary>
    /// For an error that is not a string. With a string argument, overload resolution prefers the
    /// overloads above because their parameter is not generic.
    /// </summary>
    public static FailedResult<TErr> Fail<TErr>(TErr error) => new(error);
    public static Result FailIf(bool condition, string error) => condition ? Fail(error) : Ok();

    /// <summary>
    /// On success the text is empty and the focus field is InputFields.None.
    /// </summary>
    public static ResultWithFocus FailIf(bool condition, (string EMessage, InputFields ToFocus) error) =>
        condition ? Fail(error) : new ResultWithFocus(true, ("", InputFields.None));

    /// <summary>
    /// The first failure wins; all succeed gives success.
    /// </summary>
    public static Result Combine(params Result[] results) => results.FirstOrDefault(x => !x.Success) ?? Ok();

    /// <summary>
    /// The first failure keeps its focus field; an empty list gives success with focus None.
    /// </summary>
    public static ResultWithFocus Combine(params ResultWithFocus[] results) =>
        results.FirstOrDefault(x => !x.Success) ?? new ResultWithFocus(true, ("", InputFields.None));

    public Result Bind(Func<Result> func) => Success ? func() : this;
    /// <summary>
    /// On failure, this converts through Result&lt;T&gt;'s implicit operator, so func is not called
    /// and Value stays default.
    /// </summary>
    public Result<T> Bind<T>(Func<T> func) => Success ? Ok(func()) : this;
    public async Task<Result> BindAsync(Func<Task<Result>> func) => Success ? await func() : this;
    public async Task<Result<T>> BindAsync<T>(Func<Task<Result<T>>> func) => Success ? await func() : this;

    public void OnError(Action<string> action)
    {
        if (!Success)
            action(Error);
    }
}

public class Result<T>
{
    internal Result(bool success, T value, string error)
    {
        Success = success;
        Value = value;
        Error = error ?? "";
    }

    public bool Success { get; }
    public string Error { get; }
    public T Value { get; }

    public static Result<T> Ok(T value) => new(true, value, "");
    public static Result<T> Fail(string error) => new(false, default, error);

    /// <summary>
    /// Example: Result.Ok() converted to Result&lt;int&gt; is a success with Value 0, so a caller
    /// that reads Value after this conversion gets the default.
    /// </summary>
    public static implicit operator Result<T>(Result result) => new(result.Success, default, result.Error);

    /// <summary>
    /// A failure passes on only its text; the value is dropped because TS may differ from T.
    /// </summary>
    public Result<TS> Bind<TS>(Func<T, Result<TS>> func) => Success ? func(Value) : Result<TS>.Fail(Error);
    public Result<TS> Bind<TS>(Func<T, TS> func) => Success ? Result<TS>.Ok(func(Value)) : Result<TS>.Fail(Error);
    public Result Bind(Func<T, Result> func) => Success ? func(Value) : Result.Fail(Error);
    public async Task<Result> BindAsync(Func<T, Task<Result>> func) => Success ? await func(Value) : Result.Fail(Error);
    public async Task<Result<TS>> BindAsync<TS>(Func<T, Task<Result<TS>>> func) => Success ? await func(Value) : Result<TS>.Fail(Error);

    public async Task BiBindAsync(Func<T, Task> success, Action<string> error)
    {
        if (Success)
            await success(Value);
        else
            error(Error);
    }

    /// <summary>
    /// Calls func only when this result failed, to try another source; a success is returned
    /// unchanged.
    /// </summary>
    public async Task<Result<T>> OrAsync(Func<Task<Result<T>>> func) => Success ? this : await func();

    public T IfNone(T value) => Success ? Value : value;
    public T ValueOrDefault => Success ? Value : default;
    public TS Match<TS>(Func<T, TS> some, TS none) => Success ? some(Value) : none;

    public void OnSuccess(Action<T> action)
    {
        if (Success)
            action(Value);
    }

    public async Task OnSuccessAsync(Func<T, Task> func)
    {
        // Unlike OnSuccess, a success whose value is null does not call func.
        if (Success && Value is not null)
            await func(Value);
    }
}

/// <summary>
/// Failure that names the input field to focus.
/// </summary>
public class ResultWithFocus
{
    internal ResultWithFocus(bool success, (string EMessage, InputFields ToFocus) error)
    {
        Success = success;
        Error = error;
    }

    public bool Success { get; }
    public (string EMessage, InputFields ToFocus) Error { get; }
    public InputFields ToFocus => Error.ToFocus;

    public ResultWithFocus<T> Bind<T>(Func<ResultWithFocus<T>> func) => Success ? func() : this;

    /// <summary>
    /// A plain Result gets InputFields.None as its focus field.
    /// </summary>
    public static implicit operator ResultWithFocus(Result result) => new(result.Success, (result.Error, InputFields.None));
}

public class ResultWithFocus<T>
{
    private ResultWithFocus(bool success, T value, (string EMessage, InputFields ToFocus) error)
    {
        Success = success;
        Value = value;
        Error = error;
    }

    public bool Success { get; }
    public T Value { get; }
    public (string EMessage, InputFields ToFocus) Error { get; }
    public InputFields ToFocus => Error.ToFocus;

    public static implicit operator ResultWithFocus<T>(Result result) => new(result.Success, default, (result.Error, InputFields.None));
    public static implicit operator ResultWithFocus<T>(ResultWithFocus result) => new(result.Success, default, result.Error);
    public static implicit operator ResultWithFocus<T>(Result<T> result) => new(result.Success, result.Value, (result.Error, InputFields.None));

    /// <summary>
    /// The failure is rebuilt as a ResultWithFocus and converted, so its focus field carries into
    /// ResultWithFocus&lt;TS&gt;.
    /// </summary>
    public async Task<ResultWithFocus<TS>> BindAsync<TS>(Func<T, Task<ResultWithFocus<TS>>> func) =>
        Success ? await func(Value) : new ResultWithFocus(false, Error);

    /// <summary>
    /// Here the focus field is dropped; only the message goes into Result&lt;TS&gt;.
    /// </summary>
    public async Task<Result<TS>> BindAsync<TS>(Func<T, Task<Result<TS>>> func) =>
        Success ? await func(Value) : Result<TS>.Fail(Error.EMessage);

    /// <summary>
    /// The Result from func converts to a ResultWithFocus with focus None.
    /// </summary>
    public async Task<ResultWithFocus> BindAsync(Func<T, Task<Result>> func) =>
        Success ? await func(Value) : new ResultWithFocus(false, Error);
}

/// <summary>
/// Result with an error of its own type, e.g. an error record with text and title.
/// </summary>
public class ResultBase<TValue, TError>
{
    private ResultBase(bool success, TValue value, TError error)
    {
        Success = success;
        Value = value;
        Error = error;
    }

    public bool Success { get; }
    public TValue Value { get; }
    public TError Error { get; }

    public static implicit operator ResultBase<TValue, TError>(FailedResult<TError> failed) => new(false, default, failed.Error);

    /// <summary>
    /// Takes success and value from the Result&lt;TValue&gt;; the error is left at the default of
    /// TError.
    /// </summary>
    public static implicit operator ResultBase<TValue, TError>(Result<TValue> result) =>
        new(result.Success, result.Value, default);
}

/// <summary>
/// Value of Result.Fail(error) for an error that is not a string.
/// </summary>
public class FailedResult<TError>
{
    internal FailedResult(TError error) => Error = error;
    public TError Error { get; }
}

public static class ResultValueExtensions
{
    public static Result<T> Ok<T>(this T value) => Result.Ok(value);
    /// <summary>
    /// Any string becomes a failed Result with that text, for example "Konto fehlt".Fail().
    /// </summary>
    public static Result Fail(this string error) => Result.Fail(error);
}
