using AdrDb;
using AdrDb.Models;
using AdrDb.Services;
using BaseForms.Services;
using NodaTime;
using Utilities;
using Utilities.Enums;
using Utilities.Extension;
using Utilities.Results;
using ZalnoMex.Interfaces;

namespace Adr
{
    /// <summary>
    /// Order entry: the orders of one address (Guid.Empty: of all addresses). A new order of the
    /// address gets a kind, a date and lines from the stock or from a template's lines
    /// (AdrPrg.VorlagePosten); it is numbered per kind when saved. With nurAnsehen nothing can be
    /// changed, only printed. The dialog works on the standard client of the address program.
    /// </summary>
    public partial class AuftragDlg : Form, IFormInit<(Guid id, bool nurAnsehen)>
    {
        private readonly AuftragService _auftragService;
        private readonly PrintReService _printReService;
        private readonly IAdressenService _adressenService;
        private readonly IAdrPrgService _adrPrgService;
        private readonly IFormOpener _formOpener;
        private readonly IMandantenListeService _mandantenListeService;
        private readonly IMandantSelectionService _mandantSelectionService;
        private Guid _id;
        private bool _nurAnsehen;
        private List<Auftrag> _auftraege = [];
        private Dictionary<Guid, string> _namen = [];

        /// <summary>
        /// The order in the lower part; Id is Guid.Empty while a new one is not saved yet.
        /// </summary>
        private Auftrag _aktuell;

        private bool _laden;

        public AuftragDlg(AuftragService auftragService, PrintReService printReService, IAdressenService adressenService,
            IAdrPrgService adrPrgService, IFormOpener formOpener, IMandantenListeService mandantenListeService,
            IMandantSelectionService mandantSelectionService)
        {
            _auftragService = auftragService;
            _printReService = printReService;
            _adressenService = adressenService;
            _adrPrgService = adrPrgService;
            _formOpener = formOpener;
            _mandantenListeService = mandantenListeService;
            _mandantSelectionService = mandantSelectionService;
            InitializeComponent();
        }

        /// <summary>
        /// Opens the order entry on the standard client of the address program (AdrPrg.Mandant),
        /// asking for it (SelStdManDlg) when none is set. False when none was chosen or the client
        /// could not be opened.
        /// </summary>
        public static async Task<bool> OpenMan(IFormOpener formOpener, IAdrPrgService adrPrgService)
        {
            var adrPrg = await adrPrgService.Get();
            if (!adrPrg.HasMandant)
            {
                var r = formOpener.ShowModalFormWithReturnValue<SelStdManDlg, string>();
                if (r.DialogResult != DialogResult.OK || string.IsNullOrEmpty(r.Data))
                {
                    return false;
                }

                await adrPrgService.Set(adrPrg with { HasMandant = true, Mandant = r.Data });
            }

            // The dialog selects the standard client as it loads, and closes with Abort when it
            // cannot.
            return formOpener.ShowModalForm<AuftragDlg, (Guid, bool)>((Guid.Empty, false)) != DialogResult.Abort;
        }

        public DialogResult InitAndShowForm((Guid id, bool nurAnsehen) data)
        {
            _id = data.id;
            _nurAnsehen = data.nurAnsehen;
            foreach (var c in new Control[] { artComboBox, lagerButton, vorlageComboBox, vorlageButton, entfernenButton, neuButton, speichernButton })
            {
                c.Enabled = !_nurAnsehen;
            }

            datumTextBox.ReadOnly = _nurAnsehen;
            postenView.ReadOnly = _nurAnsehen;
            // A new order needs its address.
            neuButton.Enabled &= _id != Guid.Empty;
            return ShowDialog();
        }

        private async void AuftragDlg_Load(object sender, EventArgs e)
        {
            if (!await MandantOeffnen())
            {
                DialogResult = DialogResult.Abort;
                return;
            }

            foreach (AuftragsArt art in Enum.GetValues(typeof(AuftragsArt)))
            {
                artComboBox.Items.Add(art.ToFriendlyString());
            }

            foreach (var vorlage in (await _adrPrgService.Get()).VorlagePosten.Where(x => x.Value.Count > 0))
            {
                vorlageComboBox.Items.Add(vorlage.Key);
            }

            if (vorlageComboBox.Items.Count > 0)
            {
                vorlageComboBox.SelectedIndex = 0;
            }

            _namen = (await _adressenService.GetAdressen()).ToDictionary(x => x.Id, x => x.Name);
            adresseLabel.Text = _id == Guid.Empty ? "Alle Adressen" : "Adresse: " + AdrName(_id);
            await LoadData();
            // Opened for an address to work on, the dialog starts a new order; else it shows the
            // first one.
            if (neuButton.Enabled)
            {
                await Neu();
            }
            else if (_auftraege.Count > 0)
            {
                await Anzeigen(_auftraege[0]);
            }
        }

        /// <summary>
        /// Selects the standard client (newest year), as the address program does; without one the
        /// client already open is kept.
        /// </summary>
        private async Task<bool> MandantOeffnen()
        {
            var adrPrg = await _adrPrgService.Get();
            if (!adrPrg.HasMandant)
            {
                return true;
            }

            var mand = (await _mandantenListeService.GetListe()).FirstOrDefault(x => x.Name.Equals(adrPrg.Mandant, StringComparison.InvariantCultureIgnoreCase));
            var res = mand == null
                ? Result.Fail($"Der Standardmandant {adrPrg.Mandant} ist nicht vorhanden.")
                : await _mandantSelectionService.SetSelectedMandant(mand.Nr, mand.WjListe.Max());
            if (!res.Success)
            {
                MessageBox.Show(res.Error, "Fehler beim Laden", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return res.Success;
        }

        private async Task LoadData()
        {
            _auftraege = (await _auftragService.GetAuftraege()).Where(x => _id == Guid.Empty || x.AdrId == _id)
                .OrderBy(x => x.Art).ThenBy(x => x.Nr).ToList();
            _laden = true;
            auftragView.Rows.Clear();
            foreach (var a in _auftraege)
            {
                auftragView.Rows.Add(a.Art.ToFriendlyString(), a.Nr, a.Datum.ToLongDateString(), AdrName(a.AdrId), a.Brutto.Geld0());
            }

            _laden = false;
        }

        private async Task Anzeigen(Auftrag auftrag)
        {
            _aktuell = auftrag;
            _laden = true;
            artComboBox.SelectedIndex = (int)auftrag.Art;
            // The kind of a saved order stays, as its number belongs to it.
            artComboBox.Enabled = !_nurAnsehen && auftrag.Id == Guid.Empty;
            nrTextBox.Text = (auftrag.Id == Guid.Empty ? await _auftragService.NextNr(auftrag.Art) : auftrag.Nr).ToString();
            datumTextBox.Date = auftrag.Datum;
            postenView.Rows.Clear();
            foreach (var p in auftrag.Posten)
            {
                AddPosten(p);
            }

            _laden = false;
            Summen();
        }

        private Task Neu() => Anzeigen(new Auftrag { AdrId = _id, Art = AuftragsArt.Rechnung, Datum = LocalDate.FromDateTime(DateTime.Today) });

        private void AddPosten(Posten p)
        {
            // Column order of the designer: ArtNr, Bezeichnung, Menge, Preis, StSchl., Betrag.
            postenView.Rows.Add(p.ArtNr, p.Text, p.Menge.ToString(Konstanten.CultureInfo), p.Preis.Geld0(), p.Stk, p.Betrag.Geld0());
        }

        private List<Posten> PostenAusListe() => postenView.Rows.Cast<DataGridViewRow>()
            .Select(r => new Posten(new Artikel(Zelle(r, 0)) { Text = Zelle(r, 1), Preis = Zelle(r, 3).ToDecimal() })
                { Menge = Zelle(r, 2).ToDecimal(), Stk = (byte)Zelle(r, 4).ToInt64() })
            .ToList();

        private static string Zelle(DataGridViewRow row, int col) => row.Cells[col].Value?.ToString()?.Trim() ?? "";

        private void Summen()
        {
            var a = new Auftrag { Datum = datumTextBox.Date ?? default, Posten = PostenAusListe() };
            summeLabel.Text = $"Netto: {a.Netto.Geld0()}    USt: {a.UstBetrag.Geld0()}    Brutto: {a.Brutto.Geld0()}";
        }

        private string AdrName(Guid adrId) => _namen.TryGetValue(adrId, out var name) ? name : "";

        private async void AuftragView_SelectionChanged(object sender, EventArgs e)
        {
            if (!_laden && auftragView.CurrentRow != null && auftragView.CurrentRow.Index < _auftraege.Count)
            {
                await Anzeigen(_auftraege[auftragView.CurrentRow.Index]);
            }
        }

        private async void ArtComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_laden && _aktuell?.Id == Guid.Empty)
            {
                nrTextBox.Text = (await _auftragService.NextNr((AuftragsArt)artComboBox.SelectedIndex)).ToString();
            }
        }

        private void PostenView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Betrag (the last column) is set here and changes nothing else.
            if (_laden || e.RowIndex < 0 || e.ColumnIndex == betrag.Index)
            {
                return;
            }

            var row = postenView.Rows[e.RowIndex];
            row.Cells[betrag.Index].Value = (Zelle(row, 2).ToDecimal() * Zelle(row, 3).ToDecimal()).Geld0();
            Summen();
        }

        private void DatumTextBox_TextChanged(object sender, EventArgs e)
        {
            if (!_laden)
            {
                Summen();
            }
        }

        private void LagerButton_Click(object sender, EventArgs e)
        {
            var r = _formOpener.ShowModalFormWithReturnValue<LagerView, bool, LagerView.LagerReturnValue>(true);
            if (r.DialogResult == DialogResult.OK && r.Data.AktArt != null)
            {
                AddPosten(new Posten(r.Data.AktArt) { Menge = r.Data.Anz });
                Summen();
            }
        }

        private async void VorlageButton_Click(object sender, EventArgs e)
        {
            if (vorlageComboBox.SelectedItem == null)
            {
                MessageBox.Show("Es ist keine Vorlage mit Posten vorhanden (Dokumente > Vorlagen-Posten).", "Fehlende Auswahl",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            foreach (var p in (await _adrPrgService.Get()).VorlagePosten[vorlageComboBox.SelectedItem.ToString()])
            {
                AddPosten(p);
            }

            Summen();
        }

        private void EntfernenButton_Click(object sender, EventArgs e)
        {
            if (postenView.CurrentRow != null)
            {
                postenView.Rows.Remove(postenView.CurrentRow);
                Summen();
            }
        }

        private async void NeuButton_Click(object sender, EventArgs e)
        {
            await Neu();
        }

        private async void SpeichernButton_Click(object sender, EventArgs e)
        {
            await Speichern();
        }

        /// <summary>
        /// Saves the order shown: a new one gets its number here. False (after a message) when it
        /// cannot be saved.
        /// </summary>
        private async Task<bool> Speichern()
        {
            if (_aktuell == null)
            {
                return false;
            }

            if (datumTextBox.Date == null)
            {
                MessageBox.Show("Das Datum ist ungültig.", "Fehlerhafte Eingabe", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            postenView.EndEdit();
            var auftrag = _aktuell with { Art = (AuftragsArt)artComboBox.SelectedIndex, Datum = datumTextBox.Date.Value, Posten = PostenAusListe() };
            var res = auftrag.Id == Guid.Empty ? await _auftragService.Add(auftrag) : await _auftragService.Update(auftrag);
            if (!res.Success)
            {
                MessageBox.Show(res.Error, "Speichern fehlgeschlagen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            await LoadData();
            await Anzeigen(res.Value);
            return true;
        }

        private async void PdfButton_Click(object sender, EventArgs e)
        {
            await Drucken("pdf");
        }

        private async void WordButton_Click(object sender, EventArgs e)
        {
            await Drucken("rtf");
        }

        /// <summary>
        /// Prints the order shown, saving it first unless the dialog only shows.
        /// </summary>
        private async Task Drucken(string ext)
        {
            if (_aktuell == null || (!_nurAnsehen && !await Speichern()))
            {
                return;
            }

            var res = await _printReService.Print(_aktuell, ext);
            if (!res.Success)
            {
                MessageBox.Show(res.Error, "Fehler bei der Ausgabe", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
