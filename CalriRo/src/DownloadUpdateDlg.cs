using BaseForms;
using BaseForms.Services;
using ZalnoMex.Interfaces;

namespace CalriRo
{
    /// <summary>
    /// Downloads the setup of the newest version into the clients' folder, with progress; the
    /// owner is the view it was opened from.
    /// </summary>
    public partial class DownloadUpdateDlg : MyForm, IFormInit<Control>
    {
        private readonly IUpdateService _updateService;

        public DownloadUpdateDlg(IUpdateService updateService)
        {
            _updateService = updateService;
            InitializeComponent();
        }

        public DialogResult InitAndShowForm(Control owner)
        {
            return owner is null ? ShowDialog() : ShowDialog(owner);
        }

        private async void DownloadUpdateDlg_Shown(object sender, EventArgs e)
        {
            var datei = await _updateService.DownloadNewstVersion(new Progress<int>(p => progressBar.Value = Math.Min(p, 100)));
            // the service logs a failed download and leaves no file behind
            if (datei.FileExists())
            {
                MessageBox.Show($"Die neue Version wurde heruntergeladen:\n{datei.Path}\n\nBitte beenden Sie das Programm und starten Sie die Installation.",
                    "Update", MessageBoxButtons.OK, MessageBoxIcon.Information);
                DialogResult = DialogResult.OK;
            }
            else
            {
                MessageBox.Show("Die neue Version konnte nicht heruntergeladen werden. Bitte prüfen Sie die Internetverbindung.",
                    "Fehler beim Herunterladen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                DialogResult = DialogResult.Cancel;
            }
        }
    }
}
