using BaseForms;
using Utilities.Extension;
using Utilities.Interfaces;
using ZalnoMex.Auswertung.Print;

namespace CalriRo;

/// <summary>
/// Prints the trial balance (SuSa) of the chosen account groups as PDF or Word, or writes its
/// lines as CSV.
/// </summary>
public partial class SusaDruckDlg : MyForm
{
    private readonly IPathService _pathService;
    private readonly PrintSusaService _printSusaService;

    public SusaDruckDlg(IPathService pathService, PrintSusaService printSusaService)
    {
        InitializeComponent();
        _pathService      = pathService;
        _printSusaService = printSusaService;
    }

    private async void PdfButton_Click(object sender, EventArgs e) => await Print("pdf");

    private async void WordButton_Click(object sender, EventArgs e) => await Print("rtf");

    private async void CsvButton_Click(object sender, EventArgs e) => await Print("csv");

    private async Task Print(string ext)
    {
        // Without an account group there is nothing to list.
        if (!sachCheckBox.Checked && !debCheckBox.Checked && !kredCheckBox.Checked)
        {
            MessageBox.Show("Bitte wählen Sie mindestens eine Kontengruppe.", "SuSa drucken", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        var result = await _printSusaService.Print(sachCheckBox.Checked, debCheckBox.Checked, kredCheckBox.Checked,
            nullenCheckBox.Checked, datCheckBox.Checked, querCheckBox.Checked);
        if (!result.Success)
        {
            MessageBox.Show(result.Error, "Fehler bei der Ausgabe", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        // The service returns both the document and the CSV lines; the extension decides which
        // one is written.
        var path = _pathService.GetPrintPath(ext);
        if (ext == "csv")
        {
            await path.WriteAllLinesAsync(result.Value.csvList);
            path.StartProcess();
        }
        else
        {
            await result.Value.doc.RenderTo(path);
        }

        Close();
    }

    private void CancelButton_Click(object sender, EventArgs e) => Close();
}
