using BaseForms;
using MigraDocCore.DocumentObjectModel;
using Utilities.Extension;
using Utilities.Interfaces;
using Utilities.Results;
using ZalnoMex.Auswertung.Print;
using ZalnoMex.Interfaces;

namespace CalriRo;

/// <summary>
/// Prints the journal of one period or of all periods as PDF or Word.
/// </summary>
public partial class JournalDruckDlg : MyForm
{
    private readonly IPathService _pathService;
    private readonly IStammdatenService _stammdatenService;
    private readonly PrintJournalService _printJournalService;

    public JournalDruckDlg(IPathService pathService, IStammdatenService stammdatenService, PrintJournalService printJournalService)
    {
        InitializeComponent();
        _pathService         = pathService;
        _stammdatenService   = stammdatenService;
        _printJournalService = printJournalService;
    }

    private async void JournalDruckDlg_Load(object sender, EventArgs e)
    {
        // Only existing periods can be chosen; the current one is preset.
        var fst = await _stammdatenService.GetFst();
        abrUpDown.Maximum = fst.GetLastAbrNr();
        abrUpDown.Value   = fst.AktAbrNr;
    }

    private async void PdfButton_Click(object sender, EventArgs e) => await Print("pdf");

    private async void WordButton_Click(object sender, EventArgs e) => await Print("rtf");

    private async Task Print(string ext)
    {
        var doc = await GetJournal();
        // A period without bookings has no journal; the dialog stays open for another choice.
        if (!doc.Success)
        {
            MessageBox.Show(doc.Error, "Fehler bei der Ausgabe", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        await doc.Value.RenderTo(_pathService.GetPrintPath(ext));
        Close();
    }

    /// <summary>
    /// "Alle Abrechnungen" joins the journals of the periods that have bookings, each on its own
    /// pages with its period in the header.
    /// </summary>
    private async Task<Result<Document>> GetJournal()
    {
        if (abrRadioButton.Checked) return await _printJournalService.Print((int)abrUpDown.Value);

        Document? doc = null;
        for (var abr = 1; abr <= abrUpDown.Maximum; abr++)
        {
            var teil = await _printJournalService.Print(abr);
            if (!teil.Success) continue;
            if (doc == null)
                doc = teil.Value;
            else
                foreach (Section section in teil.Value.Sections)
                    doc.Sections.Add(section.Clone());
        }

        if (doc == null) return Result.Fail("Keine Buchungen vorhanden");
        return Result.Ok(doc);
    }

    private void CancelButton_Click(object sender, EventArgs e) => Close();
}
