using Utilities.Extension;
using ZalnoMex.Interfaces;

namespace CalriRo
{
    /// <summary>
    /// "Neue Abrechnung": closes the current period and opens the next one (IAbrechnungsService.NewAbr).
    /// The bookings a deleted period of that number left behind can be taken over. OK once the new
    /// period exists; a refusal (e.g. not the last period) is shown and the dialog closes.
    /// </summary>
    public partial class AbrAbschl : Form
    {
        private readonly IAbrechnungsService _abrechnungsService;
        private readonly IStammdatenService _stammdatenService;
        private readonly IBuchungenImportService _buchungenImportService;

        public AbrAbschl(IAbrechnungsService abrechnungsService, IStammdatenService stammdatenService,
            IBuchungenImportService buchungenImportService)
        {
            _abrechnungsService = abrechnungsService;
            _stammdatenService = stammdatenService;
            _buchungenImportService = buchungenImportService;
            InitializeComponent();
        }

        private async void AbrAbschl_Load(object sender, EventArgs e)
        {
            var fst = await _stammdatenService.GetFst();
            var neu = fst.AktAbrNr + 1;
            textLabel.Text = $"Abrechnung {fst.AktAbrNr} ({fst.GetAktAbrVon().ToShortDateString()} - {fst.GetAktAbrBis().ToShortDateString()}) " +
                             $"abschließen und Abrechnung {neu} anlegen?";
            sicherungCheckBox.Text = $"Gesicherte Buchungen der Abrechnung {neu} übernehmen";
            sicherungCheckBox.Visible = fst.SavedAbrBu.ContainsKey((byte)neu);
        }

        private async void OkButton_Click(object sender, EventArgs e)
        {
            var res = await _abrechnungsService.NewAbr(sicherungCheckBox.Visible && sicherungCheckBox.Checked, _buchungenImportService.AddBuchArray);
            if (!res.Success)
            {
                MessageBox.Show(res.Error, "Neue Abrechnung", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                DialogResult = DialogResult.Cancel;
                return;
            }

            DialogResult = DialogResult.OK;
        }
    }
}
