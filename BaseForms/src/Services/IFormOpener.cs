namespace BaseForms.Services;

/// <summary>
/// Opens every form of the program modally. The form comes from the container, so its constructor
/// gets its services; init data goes in through IFormInit / IFormInitWithReturnValue.
/// </summary>
public interface IFormOpener
{
    DialogResult ShowModalForm<TForm>() where TForm : Form;

    DialogResult ShowModalForm<TForm, TArg>(TArg arg) where TForm : Form, IFormInit<TArg>;

    CustomDialogResult<TRet> ShowModalFormWithReturnValue<TForm, TRet>() where TForm : Form, IFormWithReturnValue<TRet>;

    CustomDialogResult<TRet> ShowModalFormWithReturnValue<TForm, TArg, TRet>(TArg arg)
        where TForm : Form, IFormInitWithReturnValue<TArg, TRet>;
}
