namespace BaseForms.Services;

/// <summary>
/// Form that takes init data; InitAndShowForm shows the form modally itself.
/// </summary>
public interface IFormInit<TArg>
{
    DialogResult InitAndShowForm(TArg arg);
}

/// <summary>
/// Form that takes init data and hands back a value with the DialogResult.
/// </summary>
public interface IFormInitWithReturnValue<TArg, TRet>
{
    CustomDialogResult<TRet> InitAndShowForm(TArg arg);
}

/// <summary>
/// Form without init data that hands back a value with the DialogResult.
/// </summary>
public interface IFormWithReturnValue<TRet>
{
    CustomDialogResult<TRet> ShowForm();
}
