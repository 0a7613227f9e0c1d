using System.Text;
using BaseForms;
using Utilities.Interfaces;
using ZalnoMex.Auswertung.Print;
using ZalnoMex.Interfaces;

namespace CalriRo;

/// <summary>
/// Writes the data set for the tax audit (GDPdU: index.xml, DTD, journal, trial balance, asset and
/// master data files per year) for a range of years into a folder, by default CD in the client
/// folder.
/// </summary>
public partial class PruefCdDlg : MyForm
{
    private readonly IPathService _pathService;
    private readonly IStammdatenService _stammdatenService;
    private readonly IMandantPathService _mandantPathService;
    private readonly PrintGdpduService _printGdpduService;

    public PruefCdDlg(IPathService pathService, IStammdatenService stammdatenService, IMandantPathService mandantPathService,
        PrintGdpduService printGdpduService)
    {
        InitializeComponent();
        _pathService        = pathService;
        _stammdatenService  = stammdatenService;
        _mandantPathService = mandantPathService;
        _printGdpduService  = printGdpduService;
    }

    private async void PruefCdDlg_Load(object sender, EventArgs e)
    {
        var wj = (await _stammdatenService.GetFst()).Wj;
        wjVonUpDown.Value = wj;
        wjBisUpDown.Value = wj;
        zielTextBox.Text  = (await _mandantPathService.GetMandPfad()).Append("CD").Path;
    }

    private async void ErstellenButton_Click(object sender, EventArgs e)
    {
        // The service refuses in the demo version and in the cash edition and checks the years;
        // its question about an open last period is answered with Ja (go on) or Nein (stop).
        var result = await _printGdpduService.Erstelle((int)wjVonUpDown.Value, (int)wjBisUpDown.Value,
            (text, titel) => Task.FromResult(MessageBox.Show(this, text, titel, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No));
        if (!result.Success)
        {
            MessageBox.Show(this, result.Error, "Prüfungs-CD", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        // The files are listed with paths relative to the folder of the data set.
        var ziel = _pathService.Create(zielTextBox.Text);
        foreach (var (pfad, zeilen) in result.Value)
        {
            var datei = ziel.Append(pfad.Split('/', '\\'));
            datei.Directory.CreateDir();
            await datei.WriteAllLinesAsync(zeilen, Utilities.Konstanten.WindowsEncoding);
        }

        ziel.StartProcess();
        Close();
    }

    private void ZielButton_Click(object sender, EventArgs e)
    {
        using var dlg = new FolderBrowserDialog { SelectedPath = zielTextBox.Text };
        if (dlg.ShowDialog() == DialogResult.OK) zielTextBox.Text = dlg.SelectedPath;
    }

    private void CancelButton_Click(object sender, EventArgs e) => Close();
}
