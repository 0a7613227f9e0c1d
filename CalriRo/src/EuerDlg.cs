/*
 * Prints one of three reports, picked by radio buttons, to a print path from IPathService and then
 * closes the dialog. Both output buttons go through Print with only the file extension differing.
 * Print checks for bookings first, then either renders the account detail straight to the path or
 * renders the document returned by the EÜR or AVEÜR print.
 */
using BaseForms;
using BaseForms.Services;
using Utilities.Extension;
using Utilities.Interfaces;
using ZalnoMex.Auswertung.Print;
using ZalnoMex.Interfaces;

namespace CalriRo;

/// <summary>
/// Prints the cash-basis statement (EÜR), its account detail or the fixed-asset form (AVEÜR) as PDF
/// or Word; "Zuordnung" opens the assignment of EÜR lines to accounts.
/// </summary>
public partial class EuerDlg : MyForm
{
    private readonly IPathService _pathService;
    private readonly IFormOpener _formOpener;
    private readonly IBuchungService _buchungService;
    private readonly PrintEuerService _printEuerService;

    public EuerDlg(IPathService pathService, IFormOpener formOpener, IBuchungService buchungService, PrintEuerService printEuerService)
    {
        InitializeComponent();
        _pathService      = pathService;
        _formOpener       = formOpener;
        _buchungService   = buchungService;
        _printEuerService = printEuerService;
    }

    private async void PdfButton_Click(object sender, EventArgs e) => await Print("pdf");

    /// <summary>
    /// Word output is written as an RTF file.
    /// </summary>
    private async void WordButton_Click(object sender, EventArgs e) => await Print("rtf");

    private async Task Print(string ext)
    {
        // With no bookings nothing is printed and the dialog stays open.
        if ((await _buchungService.GetBuchungen()).Count == 0)
        {
            MessageBox.Show("Es stehen keine Buchungen für die Auswertung zur Verfügung.", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        var path = _pathService.GetPrintPath(ext);
        // The account detail renders itself to the path; the other two return their document.
        if (ktoNachRadioButton.Checked)
        {
            await _printEuerService.PrintKontennachweis(path);
            Close();
            return;
        }

        // The EÜR print yields a pair, and Bind takes its second item as the document.
        var doc = avRadioButton.Checked ? await _printEuerService.PrintAv() : (await _printEuerService.Print()).Bind(x => x.Item2);
        // On failure the dialog stays open, so the user can pick another report.
        if (!doc.Success)
        {
            MessageBox.Show(doc.Error, "Fehler bei der Ausgabe", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        await doc.Value.RenderTo(path);
        Close();
    }

    /// <summary>
    /// The assignment dialog's result is not used here.
    /// </summary>
    private void ZuordnungButton_Click(object sender, EventArgs e) => _formOpener.ShowModalForm<EuerZuordnung>();

    private void CancelButton_Click(object sender, EventArgs e) => Close();
}
