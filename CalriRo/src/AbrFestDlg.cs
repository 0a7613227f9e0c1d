using Utilities.Interfaces;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;

namespace CalriRo
{
    /// <summary>
    /// "Festschreiben": locks the periods up to the chosen one with the given lock date
    /// (IAbrechnungsService.SetAbrFest; the last period stays open). A refusal is shown and the
    /// dialog stays open.
    /// </summary>
    public partial class AbrFestDlg : Form
    {
        private readonly IAbrechnungsService _abrechnungsService;
        private readonly IStammdatenService _stammdatenService;
        private Fst _fst = new();

        public AbrFestDlg(IAbrechnungsService abrechnungsService, IStammdatenService stammdatenService,
            IDateTimeNowService dateTimeNowService)
        {
            _abrechnungsService = abrechnungsService;
            _stammdatenService = stammdatenService;
            InitializeComponent();
            datumTextBox.Date = dateTimeNowService.GetDateNow();
        }

        private async void AbrFestDlg_Load(object sender, EventArgs e)
        {
            _fst = await _stammdatenService.GetFst();
            foreach (var abr in _fst.AbrAr)
            {
                abrComboBox.Items.Add(AbrDlg.AbrText(_fst, abr));
            }

            // the period before the last one: the latest that can be locked
            abrComboBox.SelectedIndex = Math.Max(0, _fst.AbrAr.Count - 2);
        }

        private async void OkButton_Click(object sender, EventArgs e)
        {
            if (datumTextBox.Date is not { } datum)
            {
                MessageBox.Show("Bitte ein gültiges Festschreibedatum eingeben.", "Festschreiben", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            var res = await _abrechnungsService.SetAbrFest(_fst.AbrAr[abrComboBox.SelectedIndex].Nr, datum);
            if (!res.Success)
            {
                MessageBox.Show(res.Error, "Festschreiben", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            DialogResult = DialogResult.OK;
        }
    }
}
