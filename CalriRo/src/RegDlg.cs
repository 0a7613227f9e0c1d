/*
 * Shows whether the program runs as the demo version or is registered, and passes the entered
 * numbers to the licence service. Load reads the registration number and demo state; OK requires
 * both trimmed fields to be filled, awaits Register, and sets DialogResult.OK only on success.
 */
using BaseForms;
using ZalnoMex.Interfaces;

namespace CalriRo
{
    /// <summary>
    /// Registers the program with the customer's customer and registration number; only the licence
    /// server can confirm it, until then the program stays the demo version.
    /// </summary>
    public partial class RegDlg : MyForm
    {
        private readonly ILizenzService _lizenzService;

        public RegDlg(ILizenzService lizenzService)
        {
            _lizenzService = lizenzService;
            InitializeComponent();
        }

        private async void RegDlg_Load(object sender, EventArgs e)
        {
            var regNr = await _lizenzService.GetRegNr();
            // The number is fetched in every case but shown only when the program is not the demo
            // version.
            statusLabel.Text = _lizenzService.IsDemoVersion() ? "Das Programm läuft als Demoversion." : $"Registriert mit der Nummer {regNr}.";
        }

        private async void OkButton_Click(object sender, EventArgs e)
        {
            var kdNr = kdNrTextBox.Text.Trim();
            var regNr = regNrTextBox.Text.Trim();
            if (kdNr == "" || regNr == "")
            {
                MessageBox.Show("Bitte Kunden- und Registriernummer eingeben.", "Fehlende Angabe", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The button stays disabled while Register is awaited, so a second click cannot start
            // another call.
            okButton.Enabled = false;
            var res = await _lizenzService.Register(kdNr, regNr);
            okButton.Enabled = true;
            if (!res.Success)
            {
                MessageBox.Show(res.Error, "Registrierung nicht bestätigt", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            MessageBox.Show("Das Programm ist registriert.", "Registrierung", MessageBoxButtons.OK, MessageBoxIcon.Information);
            // When the dialog is shown modally, this closes it; after an error it stays open for a
            // corrected entry.
            DialogResult = DialogResult.OK;
        }
    }
}
