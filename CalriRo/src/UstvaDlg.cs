/*
 * Lets the user pick a reporting period and either render the UStVA to an RTF file or pass the
 * period to a modal send form. GetZeitraum rebuilds the period from the radio buttons and year
 * checkbox on every click, loading master data first. Toggling the month button also stores the
 * month/quarter choice through the master-data service.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using BaseForms;
using BaseForms.Services;
using ZalnoMex.Auswertung.Print;
using ZalnoMex.Interfaces;
using ZalnoMex.Objects;
using Utilities.Extension;
using Utilities.Interfaces;

namespace CalriRo;

public partial class UstvaDlg : MyForm
{
    private readonly IPathService _pathService;
    private readonly IFormOpener _formOpener;
    private readonly IStammdatenService _stammdatenService;
    private readonly PrintUstvaService _printUstvaService;

    public UstvaDlg(IPathService pathService, IFormOpener formOpener,
        IStammdatenService stammdatenService, PrintUstvaService printUstvaService)
    {
        _pathService = pathService;
        _formOpener = formOpener;
        _stammdatenService = stammdatenService;
        _printUstvaService = printUstvaService;
        InitializeComponent();
    }

    private void UstvaDlg_Load(object sender, EventArgs e)
    {
        // Setting Checked raises MonatRadioButton_CheckedChanged, so opening the dialog stores 0
        // (month) as the period setting.
        monatRadioButton.Checked = true;
        wordButton.Focus();
    }

    private async void WordButton_Click(object sender, EventArgs e)
    {
        var path = _pathService.GetPrintPath("rtf");

        // On failure the error is shown and the dialog stays open; nothing is rendered.
        var doc = await _printUstvaService.Print(await GetZeitraum(), false, false);
        if (!doc.Success)
        {
            MessageBox.Show("Fehler beim erstellen der UStVA:\n\n" + doc.Error, @"Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        await doc.Value.RenderTo(path);
        Close();
    }

    private async Task<Zeitraum> GetZeitraum()
    {
        // Checks run in order, so the year checkbox overrides month or quarter; with nothing
        // checked, Kein is returned.
        var zeitraum = Zeitraum.Kein;
        var fst = await _stammdatenService.GetFst();

        if (monatRadioButton.Checked)
        {
            zeitraum = Zeitraum.Monat(fst.GetAktAbrBis(), fst.Wj);
        }

        if (quartalRadioButton.Checked)
        {
            zeitraum = Zeitraum.Quartal(fst.GetAktAbrBis(), fst.Wj);
        }

        if (jahrCheckBox.Checked)
        {
            zeitraum = Zeitraum.Jahr(fst.Wj);
        }

        return zeitraum;
    }

    private void JahrCheckBox_CheckedChanged(object sender, EventArgs e)
    {
        monatRadioButton.Enabled = !jahrCheckBox.Checked;
        quartalRadioButton.Enabled = !jahrCheckBox.Checked;
    }

    private void CheckBox5_CheckedChanged(object sender, EventArgs e)
    {
        buchDat.Enabled = jahrCheckBox.Checked;
    }

    private void CancelButton_Click(object sender, EventArgs e)
    {
        Close();
    }

    private async void SendButton_Click(object sender, EventArgs e)
    {
        // Only an OK result from the send form closes this dialog with OK.
        if (_formOpener.ShowModalForm<UstvaSend, (Zeitraum, bool)>((await GetZeitraum(), nachBuchungsdatum.Checked)) == DialogResult.OK)
        {
            DialogResult = DialogResult.OK;
        }
    }

    private async void MonatRadioButton_CheckedChanged(object sender, EventArgs e)
    {
        // Fires on both check and uncheck, so switching to quarter stores 1 and back to month
        // stores 0.
        await _stammdatenService.SetUstvaZeitraum(monatRadioButton.Checked ? (byte)0 : (byte)1);
    }
}
