/*
 * Loads the master data on Load, lists one line per period of AbrAr and preselects the current
 * period; OK passes the selected period's number to SetAbr. The list index doubles as the index
 * into _fst.AbrAr, which holds because the list is filled from that array in order.
 */
using Utilities;
using Utilities.Extension;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;

namespace CalriRo
{
    /// <summary>
    /// "Abrechnung öffnen": lists the fiscal year's periods and makes the chosen one the current
    /// period (IAbrechnungsService.SetAbr).
    /// </summary>
    public partial class AbrDlg : Form
    {
        private readonly IAbrechnungsService _abrechnungsService;
        private readonly IStammdatenService _stammdatenService;
        /// <summary>
        /// Replaced on Load by the stored master data; both the list and OkButton_Click index into
        /// its AbrAr.
        /// </summary>
        private Fst _fst = new();

        public AbrDlg(IAbrechnungsService abrechnungsService, IStammdatenService stammdatenService)
        {
            _abrechnungsService = abrechnungsService;
            _stammdatenService = stammdatenService;
            InitializeComponent();
        }

        /// <summary>
        /// One period as the period dialogs list it: number, from - to and its lock date.
        /// </summary>
        internal static string AbrText(Fst fst, Abr abr) =>
            $"{abr.Nr,2}: {fst.GetAbrVon(abr.Nr).Match(x => x.ToShortDateString(), "")} - {abr.Bis.ToShortDateString()}"
            + (abr.Festseit != Konstanten.MinDate ? $"  festgeschrieben seit {abr.Festseit.ToShortDateString()}" : "");

        private async void AbrDlg_Load(object sender, EventArgs e)
        {
            _fst = await _stammdatenService.GetFst();
            foreach (var abr in _fst.AbrAr)
            {
                abrListBox.Items.Add(AbrText(_fst, abr));
            }

            // FindIndex gives -1 when no period has AktAbrNr, and an index of -1 leaves no row
            // selected.
            abrListBox.SelectedIndex = _fst.AbrAr.ToList().FindIndex(x => x.Nr == _fst.AktAbrNr);
        }

        private async void OkButton_Click(object sender, EventArgs e)
        {
            if (abrListBox.SelectedIndex < 0)
            {
                MessageBox.Show("Bitte eine Abrechnung wählen.", "Abrechnung öffnen", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            await _abrechnungsService.SetAbr(_fst.AbrAr[abrListBox.SelectedIndex].Nr);
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// A double-click goes through OK's Click handler, so the selection check and SetAbr run
        /// just as for the button.
        /// </summary>
        private void AbrListBox_DoubleClick(object sender, EventArgs e)
        {
            okButton.PerformClick();
        }
    }
}
