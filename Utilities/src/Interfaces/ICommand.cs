using Utilities.Results;

namespace Utilities.Interfaces;

/// <summary>
/// A command that UndoRedoService runs and can take back.
/// </summary>
public interface ICommand
{
    Task<ResultWithFocus<object>> Execute();
    Task<ResultWithFocus<object>> UnExecute();
}
