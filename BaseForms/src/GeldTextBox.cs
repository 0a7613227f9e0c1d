using System.ComponentModel;
using Utilities.Extension;
namespace BaseForms;

/// <summary>
/// Text box for a German amount ("1.234,56", "-12,50", "100,00-" with a trailing minus). Text that
/// is no amount gives 0.
/// </summary>
public class GeldTextBox : TextBox
{
    public GeldTextBox()
    {
    }

    public GeldTextBox(IContainer container) : this()
    {
        container.Add(this);
    }

    [Description("Amount of the text"), Category("Data")]
    public decimal DecimalValue
    {
        get => Text.ToDecimal();
        set => Text = value.Geld0();
    }
}
