using System.Text;
using BaseForms;
using Utilities.Interfaces;
using ZalnoMex.Interfaces;
using ZalnoMex.Services;

namespace CalriRo;

/// <summary>
/// Exports the bookings of one period or of all periods and the account labels as DATEV CSV files
/// (Buchungsstapel, SKBeschrift) into a folder.
/// </summary>
public partial class DatevExpDlg : MyForm
{
    private readonly IPathService _pathService;
    private readonly IStammdatenService _stammdatenService;
    private readonly IMandantPathService _mandantPathService;
    private readonly ExportDatevService _exportDatevService;

    public DatevExpDlg(IPathService pathService, IStammdatenService stammdatenService, IMandantPathService mandantPathService,
        ExportDatevService exportDatevService)
    {
        InitializeComponent();
        _pathService        = pathService;
        _stammdatenService  = stammdatenService;
        _mandantPathService = mandantPathService;
        _exportDatevService = exportDatevService;
    }

    private async void DatevExpDlg_Load(object sender, EventArgs e)
    {
        // The client number defaults to the client's own; the files go to the client folder
        // unless another one is chosen.
        var fst = await _stammdatenService.GetFst();
        abrUpDown.Maximum    = fst.GetLastAbrNr();
        abrUpDown.Value      = fst.AktAbrNr;
        beraterTextBox.Text  = fst.BeraterAdresse.BeraterNr;
        mandantTextBox.Text  = fst.MandantenAdresse.MaNr;
        zielTextBox.Text     = (await _mandantPathService.GetMandPfad()).Path;
    }

    private async void ExportButton_Click(object sender, EventArgs e)
    {
        try
        {
            // Period 0 exports all periods, in one file or one per period.
            var result = await _exportDatevService.ExportAll(abrRadioButton.Checked ? (int)abrUpDown.Value : 0, beraterTextBox.Text,
                mandantTextBox.Text, nachAbrCheckBox.Checked);
            if (!result.Success)
            {
                MessageBox.Show(result.Error, "Fehler aufgetreten", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // DATEV reads the files in the Windows code page.
            var ziel = _pathService.Create(zielTextBox.Text).CreateDir();
            foreach (var (name, zeilen) in result.Value)
                await ziel.Append(name).WriteAllLinesAsync(zeilen, Utilities.Konstanten.WindowsEncoding);
            DialogResult = DialogResult.OK;
        }
        catch (InvalidOperationException)
        {
            // The header takes the first and last period of the bookings, which an empty period
            // does not have.
            MessageBox.Show("Es stehen keine Buchungen für den Export zur Verfügung.", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }

    private void ZielButton_Click(object sender, EventArgs e)
    {
        using var dlg = new FolderBrowserDialog { SelectedPath = zielTextBox.Text };
        if (dlg.ShowDialog() == DialogResult.OK) zielTextBox.Text = dlg.SelectedPath;
    }

    private void CancelButton_Click(object sender, EventArgs e) => Close();
}
