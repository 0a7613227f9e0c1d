/*
 * Shows the orders of one kind with their address names and returns the row chosen by OK or by
 * double-click. InitAndShowForm must set _art before ShowDialog, because the Load handler that
 * runs during ShowDialog filters by it. _auftraege holds the rows in grid order, so the current
 * row's index picks the order.
 */
using AdrDb;
using AdrDb.Services;
using BaseForms.Services;
using Utilities.Enums;
using Utilities.Extension;
using ZalnoMex.Interfaces;

namespace Adr
{
    /// <summary>
    /// The orders of one kind (e.g. the invoices) of all addresses; OK returns the chosen one.
    /// </summary>
    public partial class RechView : Form, IFormInitWithReturnValue<AuftragsArt, Auftrag>
    {
        private readonly AuftragService _auftragService;
        private readonly IAdressenService _adressenService;
        private AuftragsArt _art;
        private List<Auftrag> _auftraege = [];
        /// <summary>
        /// Stays null unless OK picked a row, so a cancelled dialog returns null.
        /// </summary>
        private Auftrag _auswahl;

        public RechView(AuftragService auftragService, IAdressenService adressenService)
        {
            _auftragService = auftragService;
            _adressenService = adressenService;
            InitializeComponent();
        }

        public CustomDialogResult<Auftrag> InitAndShowForm(AuftragsArt art)
        {
            _art = art;
            Text = "Übersicht " + art.ToFriendlyString();
            return new CustomDialogResult<Auftrag>(ShowDialog(), _auswahl);
        }

        private async void RechView_Load(object sender, EventArgs e)
        {
            var namen = (await _adressenService.GetAdressen()).ToDictionary(x => x.Id, x => x.Name);
            _auftraege = (await _auftragService.GetAuftraege()).Where(x => x.Art == _art).OrderBy(x => x.Nr).ToList();
            // Column order of the designer: Nr, Datum, Adresse, Netto, Brutto. The list is not
            // sortable, so the row index is the position in _auftraege.
            foreach (var a in _auftraege)
            {
                // An order whose address id is not in the name map shows an empty name in the
                // Adresse column.
                rechView.Rows.Add(a.Nr, a.Datum.ToLongDateString(), namen.TryGetValue(a.AdrId, out var name) ? name : "", a.Netto.Geld0(), a.Brutto.Geld0());
            }
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            // CurrentRow is null when the grid has no rows.
            if (rechView.CurrentRow == null)
            {
                MessageBox.Show("Es wurde kein Eintrag ausgewählt.", "Fehlende Auswahl", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            _auswahl = _auftraege[rechView.CurrentRow.Index];
            DialogResult = DialogResult.OK;
        }

        private void RechView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A double-click on the column header has row index -1 and is ignored; a double-click
            // on a row goes through the same checks as OK.
            if (e.RowIndex >= 0)
            {
                okButton.PerformClick();
            }
        }
    }
}
