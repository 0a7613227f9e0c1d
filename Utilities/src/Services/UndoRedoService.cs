using Utilities.Interfaces;
using Utilities.Results;

namespace Utilities.Services;

/// <summary>
/// Runs commands and keeps the successful ones so the last can be taken back.
/// </summary>
public class UndoRedoService
{
    private readonly Stack<ICommand> _done = new();

    public bool CanUndo => _done.Count > 0;

    public async Task<ResultWithFocus<object>> Do(ICommand command)
    {
        var result = await command.Execute();
        if (result.Success)
            _done.Push(command);
        return result;
    }

    public async Task<ResultWithFocus<object>> Undo() => await _done.Pop().UnExecute();
}
