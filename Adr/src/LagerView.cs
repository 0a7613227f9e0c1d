using AdrDb;
using BaseForms.Services;
using Utilities.Extension;
using Utilities.Interfaces;

namespace Adr
{
    /// <summary>
    /// The stock (IPathService.LagerDatPfad). Browse mode (false): the articles are edited in the
    /// list, a new one in the last row, and OK saves them. Pick mode (true): OK returns the chosen
    /// article and the quantity.
    /// </summary>
    public partial class LagerView : Form, IFormInitWithReturnValue<bool, LagerView.LagerReturnValue>
    {
        /// <summary>
        /// AktArt is null when nothing was picked (browse mode).
        /// </summary>
        public sealed record LagerReturnValue(Artikel? AktArt, decimal Anz);

        private readonly IPathService _pathService;
        private List<Artikel> _artikel = [];
        private bool _auswahl;
        private LagerReturnValue _ret = new(null, 0);

        public LagerView(IPathService pathService)
        {
            _pathService = pathService;
            InitializeComponent();
        }

        public CustomDialogResult<LagerReturnValue> InitAndShowForm(bool auswahl)
        {
            _auswahl = auswahl;
            lagerView.ReadOnly = auswahl;
            lagerView.AllowUserToAddRows = !auswahl;
            lagerView.AllowUserToDeleteRows = !auswahl;
            lagerView.SelectionMode = auswahl ? DataGridViewSelectionMode.FullRowSelect : DataGridViewSelectionMode.CellSelect;
            mengeLabel.Visible = auswahl;
            mengeTextBox.Visible = auswahl;
            Text = auswahl ? "Artikel auswählen" : "Lager";
            return new CustomDialogResult<LagerReturnValue>(ShowDialog(), _ret);
        }

        private async void LagerView_Load(object sender, EventArgs e)
        {
            _artikel = await _pathService.LagerDatPfad.ProtoLoadAsync<List<Artikel>>();
            // Column order of the designer: ArtNr, Bezeichnung, EUR, Konto. The list is not sortable,
            // so in pick mode the row index is the position in _artikel.
            foreach (var a in _artikel)
            {
                lagerView.Rows.Add(a.ArtNr, a.Text, a.Preis.Geld0(), a.Kto == 0 ? "" : a.Kto.ToString());
            }
        }

        private async void OkButton_Click(object sender, EventArgs e)
        {
            if (_auswahl)
            {
                if (lagerView.CurrentRow == null)
                {
                    MessageBox.Show("Es wurde kein Artikel ausgewählt.", "Fehlende Auswahl", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                _ret = new LagerReturnValue(_artikel[lagerView.CurrentRow.Index], mengeTextBox.Text.ToDecimal());
            }
            else
            {
                lagerView.EndEdit();
                // Rows without an article number are dropped.
                var artikel = lagerView.Rows.Cast<DataGridViewRow>()
                    .Where(r => !r.IsNewRow && Zelle(r, 0) != "")
                    .Select(r => new Artikel(Zelle(r, 0)) { Text = Zelle(r, 1), Preis = Zelle(r, 2).ToDecimal(), Kto = Zelle(r, 3).ToInt64() })
                    .ToList();
                var res = await _pathService.LagerDatPfad.ProtoSaveAsync(artikel);
                if (!res.Success)
                {
                    MessageBox.Show(res.Error, "Speichern fehlgeschlagen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            DialogResult = DialogResult.OK;
        }

        private void LagerView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (_auswahl && e.RowIndex >= 0)
            {
                okButton.PerformClick();
            }
        }

        private static string Zelle(DataGridViewRow row, int col) => row.Cells[col].Value?.ToString()?.Trim() ?? "";
    }
}
