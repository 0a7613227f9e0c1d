using BaseForms;
using Utilities.Extension;
using ZalnoMex.Auswertung.Services;
using ZalnoMex.Interfaces;

namespace CalriRo;

/// <summary>
/// Writes the serial letters (invoices) for the customers of an account range from the template in
/// the client folder, numbered from the first invoice number on.
/// </summary>
public partial class SerienBriefDlg : MyForm
{
    private const string Vorlage = "vorlage155,00.rtf";

    private readonly IMandantPathService _mandantPathService;
    private readonly SerienbriefService _serienbriefService;

    public SerienBriefDlg(IMandantPathService mandantPathService, SerienbriefService serienbriefService)
    {
        InitializeComponent();
        _mandantPathService = mandantPathService;
        _serienbriefService = serienbriefService;
    }

    private async void OkButton_Click(object sender, EventArgs e)
    {
        // The service reads the template without asking; a missing one would give empty letters.
        var vorlage = (await _mandantPathService.GetMandPfad()).Append(Vorlage);
        if (!vorlage.FileExists())
        {
            MessageBox.Show($"Die Vorlage {vorlage.Path} fehlt.", "Serienbrief", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        var result = await _serienbriefService.Print(vonTextBox.Text.ToInt64(), bisTextBox.Text.ToInt64(), reNrTextBox.Text.ToInt64());
        if (!result.Success)
        {
            MessageBox.Show(result.Error, "Fehler aufgetreten", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        // The letter files come first (400 letters each), Updates.txt with the result per account
        // last; the first file is opened.
        foreach (var (datei, text) in result.Value)
            await datei.WriteAllTextAsync(text ?? "", Utilities.Konstanten.WindowsEncoding);
        result.Value[0].datei.StartProcess();
        Close();
    }

    private void CancelButton_Click(object sender, EventArgs e) => Close();
}
