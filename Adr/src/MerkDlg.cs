/*
 * Loads all addresses sorted by name, edits copies of their mark dictionaries and, on OK, writes
 * back only the addresses whose marks changed. The address list box, _adressen and _marks share
 * one index, so the selected row picks both the address and its copy. ShowMarks fills the check
 * boxes from the copy, each click writes back into it, and adding or removing a mark changes every
 * copy.
 */
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;

namespace Adr
{
    /// <summary>
    /// Defines the marks (Merkmale) and sets them per address. A defined mark is a key in every
    /// address's Marks (false where it is not set), so it stays in the lists even while no address
    /// carries it. OK writes the changed addresses through IAdressenService.
    /// </summary>
    public partial class MerkDlg : Form
    {
        private readonly IAdressenService _adressenService;
        private List<Adresse> _adressen = [];

        // the marks being edited, in the order of _adressen
        private List<Dictionary<string, bool>> _marks = [];
        /// <summary>
        /// Set while ShowMarks changes the check boxes, so the ItemCheck events it raises are not
        /// taken as user edits.
        /// </summary>
        private bool _laden;

        public MerkDlg(IAdressenService adressenService)
        {
            _adressenService = adressenService;
            InitializeComponent();
        }

        private async void MerkDlg_Load(object sender, EventArgs e)
        {
            _adressen = (await _adressenService.GetAdressen()).OrderBy(x => x.Name).ToList();
            // These are copies, not the addresses' own dictionaries, because OK compares each copy
            // with the unchanged Marks to find what was edited.
            _marks = _adressen.Select(x => new Dictionary<string, bool>(x.Marks)).ToList();
            foreach (var a in _adressen)
            {
                adrListBox.Items.Add(a.KdNr + "  " + a.Name);
            }

            // A key found at only some addresses is missing from the others, and ShowMarks shows
            // it unchecked there.
            foreach (var m in _marks.SelectMany(x => x.Keys).Distinct().OrderBy(x => x))
            {
                merkListBox.Items.Add(m);
            }

            if (adrListBox.Items.Count > 0)
            {
                adrListBox.SelectedIndex = 0;
            }
        }

        private void AdrListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            ShowMarks();
        }

        private void ShowMarks()
        {
            var i = adrListBox.SelectedIndex;
            _laden = true;
            for (var m = 0; m < merkListBox.Items.Count; m++)
            {
                merkListBox.SetItemChecked(m, i >= 0 && _marks[i].TryGetValue(merkListBox.Items[m].ToString(), out var gesetzt) && gesetzt);
            }

            _laden = false;
        }

        private void MerkListBox_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            var i = adrListBox.SelectedIndex;
            if (_laden || i < 0)
            {
                return;
            }

            // ItemCheck fires before the box changes, so the new state comes from e.NewValue; a
            // key the address did not have yet is added here.
            _marks[i][merkListBox.Items[e.Index].ToString()] = e.NewValue == CheckState.Checked;
        }

        private void NeuButton_Click(object sender, EventArgs e)
        {
            var name = neuTextBox.Text.Trim();
            if (name == "" || merkListBox.Items.Contains(name))
            {
                return;
            }

            foreach (var m in _marks.Where(m => !m.ContainsKey(name)))
            {
                // Every address gets the new key as false, so OK saves each address that lacked
                // it.
                m[name] = false;
            }

            merkListBox.Items.Add(name);
            neuTextBox.Text = "";
            ShowMarks();
        }

        private void EntfernenButton_Click(object sender, EventArgs e)
        {
            if (merkListBox.SelectedItem == null)
            {
                MessageBox.Show("Es wurde kein Merkmal ausgewählt.", "Fehlende Auswahl", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            var name = merkListBox.SelectedItem.ToString();
            if (MessageBox.Show("Soll das Merkmal '" + name + "' bei allen Adressen entfernt werden?", "Merkmal entfernen",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }

            _marks.ForEach(m => m.Remove(name));
            merkListBox.Items.Remove(name);
        }

        private async void OkButton_Click(object sender, EventArgs e)
        {
            for (var i = 0; i < _adressen.Count; i++)
            {
                var alt = _adressen[i].Marks;
                // Changed when the counts differ or an old key is missing or has another value;
                // e.g. old {A: true} and new {A: true, B: false} differ by count, so the address
                // is saved.
                if (alt.Count != _marks[i].Count || alt.Any(x => !_marks[i].TryGetValue(x.Key, out var v) || v != x.Value))
                {
                    // Marks are no part of the address check, so the change is saved as it is.
                    await _adressenService.UpdateAdresse(_adressen[i].Id, _adressen[i] with { Marks = _marks[i] }, true);
                }
            }

            // Set only after every update has been awaited.
            DialogResult = DialogResult.OK;
        }
    }
}
