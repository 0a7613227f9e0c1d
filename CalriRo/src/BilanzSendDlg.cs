/*
 * Lets the user build, inspect and send the E-Bilanz for the balance-sheet items handed to
 * InitAndShowForm. Load fills the certificate path and password from the stored Param. Both
 * buttons call GetXml, which rebuilds the filing from freshly read accounts and bookings and
 * writes the review log to the text box. Anzeigen writes the XML to a print path and opens it.
 * Senden passes the XML and the certificate to ElsterVersand.Senden and closes with OK only when
 * that call reports success.
 */
using BaseForms;
using BaseForms.Services;
using Utilities.Interfaces;
using ZalnoMex.Auswertung.Services;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using ZalnoMex.Objects;

namespace CalriRo;

/// <summary>
/// E-Bilanz from the balance-sheet items BilanzDlg assembled: builds the XBRL filing (BilanzBuilder),
/// shows its review log, saves and opens the XML ("Anzeigen") or sends it through the relay the way
/// the UStVA is sent.
/// </summary>
public partial class BilanzSendDlg : MyForm, IFormInit<SortedDictionary<long, KontoPosten>>
{
    private readonly IPathService _pathService;
    private readonly IStammdatenService _stammdatenService;
    private readonly IParamService _paramService;
    private readonly IMandantPathService _mandantPathService;
    private readonly IKontenService _kontenService;
    private readonly IBuchungService _buchungService;
    private readonly BilanzBuilderService _bilanzBuilderService;
    private readonly IEricSendService _ericSendService;
    private readonly ILizenzService _lizenzService;
    /// <summary>
    /// Set by InitAndShowForm before ShowDialog, so the Load and button handlers see the caller's
    /// items.
    /// </summary>
    private SortedDictionary<long, KontoPosten> _posten = new();
    /// <summary>
    /// Holds an empty Param until Load has awaited the stored parameters; SendButton_Click writes
    /// the entered certificate values into it.
    /// </summary>
    private Param _param = new();

    public BilanzSendDlg(IPathService pathService, IStammdatenService stammdatenService, IParamService paramService,
        IMandantPathService mandantPathService, IKontenService kontenService, IBuchungService buchungService,
        BilanzBuilderService bilanzBuilderService, IEricSendService ericSendService, ILizenzService lizenzService)
    {
        InitializeComponent();
        _pathService          = pathService;
        _stammdatenService    = stammdatenService;
        _paramService         = paramService;
        _mandantPathService   = mandantPathService;
        _kontenService        = kontenService;
        _buchungService       = buchungService;
        _bilanzBuilderService = bilanzBuilderService;
        _ericSendService      = ericSendService;
        _lizenzService        = lizenzService;
    }

    public DialogResult InitAndShowForm(SortedDictionary<long, KontoPosten> posten)
    {
        _posten = posten;
        return ShowDialog();
    }

    private async void BilanzSendDlg_Load(object sender, EventArgs e)
    {
        // The certificate is the one the UStVA is sent with.
        _param                     = await _paramService.Get();
        zertifikatPfadTextBox.Text = _param.EigeneSignaturPfad;
        zertifikatPass.Text        = _param.EigeneSignaturPass;
    }

    /// <summary>
    /// The filing and its data type; the review log goes to the text box. Null, with a message,
    /// when the builder refuses (e.g. no tax number).
    /// </summary>
    private async Task<(string xml, string datenart)?> GetXml()
    {
        // Accounts and bookings are read again on every call, so each build uses the current data
        // rather than the state when the dialog opened.
        var builder = await _bilanzBuilderService.GetInstance(await _kontenService.GetKonten(), await _buchungService.GetBuchungen(), _posten);
        // The test checkbox goes into the build here as well as into the send call in
        // SendButton_Click.
        var result  = await builder.GetFullXml(testCheckBox.Checked);
        if (!result.Success)
        {
            MessageBox.Show(result.Error, "Fehler bei der E-Bilanz", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return null;
        }

        var (xml, protokoll, datenart) = result.Value;
        // The log is split on line feeds, so each log line becomes one line of the read-only text
        // box.
        protokollTextBox.Lines = protokoll.Split('\n');
        return (xml, datenart);
    }

    private async void AnzeigenButton_Click(object sender, EventArgs e)
    {
        // A null result means the builder refused and GetXml has already shown the error;
        // otherwise the pattern unwraps the tuple.
        if (await GetXml() is not { } bilanz) return;
        (await _pathService.GetPrintPath("xml").WriteAllTextAsync(bilanz.xml)).StartProcess();
    }

    private async void SendButton_Click(object sender, EventArgs e)
    {
        if (await GetXml() is not { } bilanz) return;
        // The certificate values passed to Senden are taken from the text boxes, so edits made
        // after Load are used.
        _param.EigeneSignaturPfad = zertifikatPfadTextBox.Text;
        _param.EigeneSignaturPass = zertifikatPass.Text;

        // Setting DialogResult closes the modal dialog; when Senden returns false the dialog stays
        // open for another try.
        if (await ElsterVersand.Senden(this, "E-Bilanz", bilanz.xml, bilanz.datenart, testCheckBox.Checked, zertifikatPfadTextBox.Text,
                zertifikatPass.Text, await _stammdatenService.GetFst(), _lizenzService, _ericSendService, _pathService, _mandantPathService))
            DialogResult = DialogResult.OK;
    }

    private void ZertifikatButton_Click(object sender, EventArgs e)
    {
        using var dlg = new OpenFileDialog { Filter = @"Signaturdatei (.pfx)|*.pfx|All Files (*.*)|*.*" };
        if (dlg.ShowDialog() == DialogResult.OK) zertifikatPfadTextBox.Text = dlg.FileName;
    }

    /// <summary>
    /// Closing a modal form this way returns DialogResult.Cancel to InitAndShowForm.
    /// </summary>
    private void CancelButton_Click(object sender, EventArgs e) => Close();
}
