using System.ComponentModel;
using Enums = Utilities.Enums;
namespace BaseForms;

public class MyForm : Form
{
    public MyForm()
    {
        UseEsc = true;
    }

    [Description("Use Esc for quittung"), Category("Behavior")]
    public bool UseEsc { get; set; }

    /// <summary>
    /// Escape pressed without modifiers closes the form unless UseEsc is off. Returning true stops
    /// any further handling of the key.
    /// </summary>
    protected override bool ProcessDialogKey(Keys keyData)
    {
        if (UseEsc && (ModifierKeys == Keys.None) && (keyData == Keys.Escape))
        {
            Close();
            return true;
        }

        return base.ProcessDialogKey(keyData);
    }
}
