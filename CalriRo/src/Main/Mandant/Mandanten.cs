using CalriRo.Services;
using Utilities.Interfaces;
using Utilities.Results;
using ZalnoMex.BaseObjects;
using ZalnoMex.BaseObjects.Dtos;
using ZalnoMex.Interfaces;
// inside CalriRo.Main the simple name Mandant is this namespace
using MandantDto = ZalnoMex.BaseObjects.Dtos.Mandant;

namespace CalriRo.Main.Mandant;

/// <summary>
/// The client list Program opens while no client is selected: open a client's fiscal year, create
/// a client or the sample client, take over a client data file ("Mandant sichern"), delete a year.
/// Once a client is selected the list closes with OK and sets WinTools.KeepRunning, so that the
/// main loop opens the bookkeeping; closing it otherwise ends the program.
/// </summary>
public partial class Mandanten : Form
{
    private readonly IMandantenListeService _mandantenListeService;
    private readonly IMandantSelectionService _mandantSelectionService;
    private readonly IMandantService _mandantService;
    private readonly IRestoreBackupService _restoreBackupService;
    private readonly IPathService _pathService;
    private List<MandantDto> _liste = [];

    public Mandanten(IMandantenListeService mandantenListeService, IMandantSelectionService mandantSelectionService,
        IMandantService mandantService, IRestoreBackupService restoreBackupService, IPathService pathService)
    {
        _mandantenListeService = mandantenListeService;
        _mandantSelectionService = mandantSelectionService;
        _mandantService = mandantService;
        _restoreBackupService = restoreBackupService;
        _pathService = pathService;
        InitializeComponent();
        wjUpDown.Value = DateTime.Now.Year;
    }

    private async void Mandanten_Load(object sender, EventArgs e)
    {
        await UpdateListe();
    }

    private async Task UpdateListe()
    {
        _liste = await _mandantenListeService.GetListe();
        mandantenListBox.Items.Clear();
        wjListBox.Items.Clear();
        foreach (var m in _liste)
        {
            mandantenListBox.Items.Add($"{m.Nr}  {m.Name}");
        }

        if (mandantenListBox.Items.Count > 0)
        {
            mandantenListBox.SelectedIndex = 0;
        }
    }

    private void MandantenListBox_SelectedIndexChanged(object sender, EventArgs e)
    {
        wjListBox.Items.Clear();
        if (mandantenListBox.SelectedIndex < 0)
        {
            return;
        }

        // the latest year first
        foreach (var wj in _liste[mandantenListBox.SelectedIndex].WjListe.OrderByDescending(x => x))
        {
            wjListBox.Items.Add(wj);
        }

        if (wjListBox.Items.Count > 0)
        {
            wjListBox.SelectedIndex = 0;
        }
    }

    private (string nr, int wj)? GetAuswahl()
    {
        if (mandantenListBox.SelectedIndex < 0 || wjListBox.SelectedItem is not int wj)
        {
            MessageBox.Show("Bitte einen Mandanten und ein Wirtschaftsjahr wählen.", "Mandant", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return null;
        }

        return (_liste[mandantenListBox.SelectedIndex].Nr, wj);
    }

    private async void OkButton_Click(object sender, EventArgs e)
    {
        if (GetAuswahl() is not { } auswahl)
        {
            return;
        }

        var (nr, wj) = auswahl;

        if ((await _mandantSelectionService.SetSelectedMandant(nr, wj)).Success)
        {
            Ausgewaehlt();
            return;
        }

        // The data file cannot be loaded: its automatic backups are offered. A loaded backup
        // selects the client and keeps the main loop running; "No" ends the program.
        var restore = _restoreBackupService.Restore(nr, wj);
        if (restore.Success)
        {
            DialogResult = DialogResult.OK;
        }
        else
        {
            MessageBox.Show(restore.Error, "Mandant", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private void WjListBox_DoubleClick(object sender, EventArgs e)
    {
        okButton.PerformClick();
    }

    private async void AnlegenButton_Click(object sender, EventArgs e)
    {
        var nr = nrTextBox.Text.Trim();
        var wj = (int)wjUpDown.Value;
        if (nr == "")
        {
            MessageBox.Show("Bitte eine Mandantennummer eingeben.", "Neuer Mandant", MessageBoxButtons.OK, MessageBoxIcon.Information);
            nrTextBox.Focus();
            return;
        }

        if (!Ueberschreiben(nr, wj))
        {
            return;
        }

        var fst = new Fst(skr04RadioButton.Checked ? 4 : 3, 5, wj, nr);
        if (nameTextBox.Text.Trim() != "")
        {
            fst = fst with { MandantenAdresse = fst.MandantenAdresse with { Name = nameTextBox.Text.Trim() } };
        }

        Fertig(await _mandantService.CreateAndSelectMandant(fst));
    }

    private async void BspButton_Click(object sender, EventArgs e)
    {
        if (!Ueberschreiben("bsp", 2019))
        {
            return;
        }

        var res = await _mandantService.GetBspMan();
        Fertig(res.Success ? Result.Ok() : Result.Fail(res.Error));
    }

    /// <summary>
    /// Takes over a client data file written by "Mandant sichern" as the client's year.
    /// </summary>
    private async void ImportButton_Click(object sender, EventArgs e)
    {
        using var dlg = new OpenFileDialog { Filter = @"Mandantendatei|*.dat", CheckFileExists = true };
        if (dlg.ShowDialog() != DialogResult.OK)
        {
            return;
        }

        SavedataDto daten;
        try
        {
            daten = await _pathService.Create(dlg.FileName).ProtoLoadAsync<SavedataDto>();
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "Mandantendatei übernehmen", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        if (daten.Fst.SelectedNr == "")
        {
            MessageBox.Show("Die Datei enthält keine Mandantendaten.", "Mandantendatei übernehmen", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        if (Ueberschreiben(daten.Fst.SelectedNr, daten.Fst.Wj))
        {
            Fertig(await _mandantService.ImportAndSelectMandant(daten));
        }
    }

    private async void LoeschenButton_Click(object sender, EventArgs e)
    {
        if (GetAuswahl() is not { } auswahl)
        {
            return;
        }

        var (nr, wj) = auswahl;

        if (MessageBox.Show($"Wirtschaftsjahr {wj} des Mandanten {nr} mit allen Buchungen löschen?", "Löschen",
                MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
        {
            return;
        }

        await _mandantService.RemoveMandant(nr, wj);
        await UpdateListe();
    }

    /// <summary>
    /// Creating or taking over a client year that exists replaces its data file: only if the user
    /// says so.
    /// </summary>
    private bool Ueberschreiben(string nr, int wj) =>
        !_liste.Any(x => x.Nr == nr && x.WjListe.Contains(wj))
        || MessageBox.Show($"Mandant {nr}, Wirtschaftsjahr {wj} ist bereits vorhanden. Überschreiben?", "Mandant",
            MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes;

    private void Fertig(Result res)
    {
        if (res.Success)
        {
            Ausgewaehlt();
        }
        else
        {
            MessageBox.Show(res.Error, "Mandant", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// A client is selected: the main loop runs once more and opens the bookkeeping.
    /// </summary>
    private void Ausgewaehlt()
    {
        WinTools.KeepRunning = true;
        DialogResult = DialogResult.OK;
    }
}
