using BaseForms;
using MigraDocCore.DocumentObjectModel;
using Utilities.Extension;
using Utilities.Interfaces;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;

namespace CalriRo;

/// <summary>
/// EU sales list (Zusammenfassende Meldung) for the month, quarter or year of the current period's
/// end: prints its protocol (Word), writes its lines as CSV or sends them through the relay the way
/// the UStVA is sent.
/// </summary>
public partial class ZmDlg : MyForm
{
    private readonly IPathService _pathService;
    private readonly IStammdatenService _stammdatenService;
    private readonly IParamService _paramService;
    private readonly IMandantPathService _mandantPathService;
    private readonly IElsterService _elsterService;
    private readonly IEricSendService _ericSendService;
    private readonly ILizenzService _lizenzService;
    private Param _param = new();

    public ZmDlg(IPathService pathService, IStammdatenService stammdatenService, IParamService paramService,
        IMandantPathService mandantPathService, IElsterService elsterService, IEricSendService ericSendService, ILizenzService lizenzService)
    {
        InitializeComponent();
        _pathService        = pathService;
        _stammdatenService  = stammdatenService;
        _paramService       = paramService;
        _mandantPathService = mandantPathService;
        _elsterService      = elsterService;
        _ericSendService    = ericSendService;
        _lizenzService      = lizenzService;
    }

    private async void ZmDlg_Load(object sender, EventArgs e)
    {
        // The certificate is the one the UStVA is sent with.
        _param                     = await _paramService.Get();
        zertifikatPfadTextBox.Text = _param.EigeneSignaturPfad;
        zertifikatPass.Text        = _param.EigeneSignaturPass;
    }

    /// <summary>
    /// The protocol and the CSV lines (one per VAT ID after the header); null, with a message, when
    /// there are none.
    /// </summary>
    private async Task<(string prot, string csv)?> GetZm()
    {
        // 0 month, 1 quarter, 2 year, as ElsterMakeZm counts them.
        var zm = await _elsterService.ElsterMakeZm(monatRadioButton.Checked ? 0 : quartalRadioButton.Checked ? 1 : 2, ktnCheckBox.Checked);
        if (!zm.Success)
        {
            MessageBox.Show(zm.Error, "Fehler bei der ZM", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return null;
        }

        var (prot, csv) = zm.Value;
        if (csv.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries).Length <= 1)
        {
            MessageBox.Show("Im gewählten Zeitraum gibt es keine Umsätze mit USt-IdNr.", "ZM", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return null;
        }

        return (prot, csv);
    }

    /// <summary>
    /// The protocol is column-aligned text: one paragraph per line in a fixed-width font.
    /// </summary>
    private static Document Protokoll(string text)
    {
        var doc     = new Document();
        var section = doc.AddSection();
        foreach (var zeile in text.Split(new[] { "\r\n" }, StringSplitOptions.None))
            section.AddParagraph(zeile).Format.Font = new MigraDocCore.DocumentObjectModel.Font("Courier New", 10);
        return doc;
    }

    private async void WordButton_Click(object sender, EventArgs e)
    {
        if (await GetZm() is not { } zm) return;
        await Protokoll(zm.prot).RenderTo(_pathService.GetPrintPath("rtf"));
        Close();
    }

    private async void CsvButton_Click(object sender, EventArgs e)
    {
        if (await GetZm() is not { } zm) return;
        var path = await _pathService.GetPrintPath("csv").WriteAllTextAsync(zm.csv);
        path.StartProcess();
        Close();
    }

    private async void SendButton_Click(object sender, EventArgs e)
    {
        if (await GetZm() is not { } zm) return;
        _param.EigeneSignaturPfad = zertifikatPfadTextBox.Text;
        _param.EigeneSignaturPass = zertifikatPass.Text;

        // As after the UStVA, the protocol of the sent data is shown in Word.
        if (await ElsterVersand.Senden(this, "ZM", zm.csv, "ZM", testCheckBox.Checked, zertifikatPfadTextBox.Text, zertifikatPass.Text,
                await _stammdatenService.GetFst(), _lizenzService, _ericSendService, _pathService, _mandantPathService))
        {
            await Protokoll(zm.prot).RenderTo(_pathService.GetPrintPath("rtf"));
            DialogResult = DialogResult.OK;
        }
    }

    private void ZertifikatButton_Click(object sender, EventArgs e)
    {
        using var dlg = new OpenFileDialog { Filter = @"Signaturdatei (.pfx)|*.pfx|All Files (*.*)|*.*" };
        if (dlg.ShowDialog() == DialogResult.OK) zertifikatPfadTextBox.Text = dlg.FileName;
    }

    private void CancelButton_Click(object sender, EventArgs e) => Close();
}
