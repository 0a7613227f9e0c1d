/*
 * Takes a form from the SimpleInjector container, shows it modally and disposes it when the call
 * returns, so the form's constructor gets its services from the container. The overloads with an
 * argument or a return value leave the showing to the form's own InitAndShowForm or ShowForm.
 */
using SimpleInjector;

namespace BaseForms.Services;

/// <summary>
/// Takes the form from the container (Program registers every form as transient), shows it
/// modally and disposes it afterwards.
/// </summary>
public class FormOpener : IFormOpener
{
    private readonly Container _container;

    public FormOpener(Container container)
    {
        _container = container;
    }

    public DialogResult ShowModalForm<TForm>() where TForm : Form
    {
        // A modal form is only hidden when it closes, not disposed, so the using declaration
        // disposes it once ShowDialog returns.
        using var form = _container.GetInstance<TForm>();
        return form.ShowDialog();
    }

    public DialogResult ShowModalForm<TForm, TArg>(TArg arg) where TForm : Form, IFormInit<TArg>
    {
        using var form = _container.GetInstance<TForm>();
        return form.InitAndShowForm(arg);
    }

    public CustomDialogResult<TRet> ShowModalFormWithReturnValue<TForm, TRet>() where TForm : Form, IFormWithReturnValue<TRet>
    {
        using var form = _container.GetInstance<TForm>();
        return form.ShowForm();
    }

    public CustomDialogResult<TRet> ShowModalFormWithReturnValue<TForm, TArg, TRet>(TArg arg)
        where TForm : Form, IFormInitWithReturnValue<TArg, TRet>
    {
        using var form = _container.GetInstance<TForm>();
        return form.InitAndShowForm(arg);
    }
}
