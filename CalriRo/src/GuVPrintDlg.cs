/*
 * Picks one of two report services from the dialog's controls, passes each the same prior-year
 * flag and E/A flag, and renders a successful result to the path that IPathService gives for the
 * extension "rtf". Callers go through InitAndShowForm, which can preset the account-detail box and
 * the E/A option before the modal dialog opens. The Load handler then disables the prior-year box
 * when no prior year is found.
 */
using BaseForms;
using BaseForms.Services;
using ZalnoMex.Auswertung.Print;
using ZalnoMex.Interfaces;
using Utilities.Extension;
using Utilities.Interfaces;

namespace CalriRo;

/// <summary>
/// Dialog zum Ausdruck der GuV je nach Rubrik
/// </summary>
public partial class GuVPrintDlg : MyForm, IFormInit<(bool ktoNachweis, bool ea)>
{
    private readonly IPathService _pathService;
    private readonly PrintGuVService _printGuVService;
    private readonly IVorjahrService _vorjahrService;
    private readonly PrintGuVKontenService _printGuVKontenService;

    public GuVPrintDlg(IPathService pathService, PrintGuVService printGuVService, IVorjahrService vorjahrService,
        PrintGuVKontenService printGuVKontenService)
    {
        InitializeComponent();
        _pathService           = pathService;
        _printGuVService       = printGuVService;
        _vorjahrService        = vorjahrService;
        _printGuVKontenService = printGuVKontenService;
        // Starts unchecked, so prior-year figures are only used when the user turns them on.
        vjCheckBox.Checked     = false;
    }

    public DialogResult InitAndShowForm((bool ktoNachweis, bool ea) data)
    {
        // Both flags can only switch an option on; a false value leaves the designer default,
        // which is the GuV option with account detail off.
        if (data.ktoNachweis) ktoNachCheckBox.Checked = true;
        if (data.ea) eaRadioButton.Checked            = true;
        return ShowDialog();
    }

    /// <summary>
    /// Laden des Formulars 
    /// </summary>
    private async void GuVPrintDlg_Load(object sender, EventArgs e)
    {
        // A null result disables the box, and the click handler then treats it as off even if it
        // is ticked.
        if (await _vorjahrService.GetVj() == null) vjCheckBox.Enabled = false;
    }

    private async void WordButton_Click(object sender, EventArgs e)
    {
        // The account-detail box decides which service builds the report; the E/A flag is true
        // only when the E/A radio button is chosen.
        var result = ktoNachCheckBox.Checked
            ? await _printGuVKontenService.PrintKonten(vjCheckBox.Enabled && vjCheckBox.Checked,
                eaRadioButton.Checked)
            : await _printGuVService.Print(vjCheckBox.Enabled && vjCheckBox.Checked, eaRadioButton.Checked);

        if (result.Success)
        {
            var vPath = _pathService.GetPrintPath("rtf");
            await result.Value!.RenderTo(vPath);
            Close();
        }
        else
        {
            // On failure the dialog stays open, so the user can change the options and try again.
            MessageBox.Show(result.Error, "Fehler aufgetreten", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private void CancelButton_Click(object sender, EventArgs e) => Close();
}
