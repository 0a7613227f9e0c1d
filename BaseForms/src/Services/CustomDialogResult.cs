namespace BaseForms.Services;

/// <summary>
/// DialogResult of a modal form together with the value the form hands back.
/// </summary>
public class CustomDialogResult<T>
{
    public CustomDialogResult(DialogResult dialogResult, T data)
    {
        DialogResult = dialogResult;
        Data = data;
    }

    public DialogResult DialogResult { get; }
    public T Data { get; }
}
