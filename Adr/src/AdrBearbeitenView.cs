/*
 * Edits one address in a modal dialog. InitAndShowForm stores the record and mode in fields and
 * fills the boxes before ShowDialog; Load runs inside ShowDialog, so the mark list it builds
 * already sees that record. Leaving either postcode box can fill its town. OK copies the stored
 * record with the form's values and passes it to Speichern, which adds or updates depending on the
 * mode.
 */
using BaseForms.Services;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using Utilities.Results;

namespace Adr
{
    /// <summary>
    /// Creates, edits or shows one address. Init: (address, new entry, view only). View only (a
    /// deleted address) shows everything read-only and saves nothing; otherwise OK saves through
    /// IAdressenService and closes with OK.
    /// </summary>
    public partial class AdrBearbeitenView : Form, IFormInit<(Adresse, bool, bool)>
    {
        private readonly IAdressenService _adressenService;
        private readonly IPlzService _plzService;
        /// <summary>
        /// Stays an empty record unless InitAndShowForm replaces it; it is the base of the copy
        /// built on OK, and its Id keys an update.
        /// </summary>
        private Adresse _adresse = new();
        /// <summary>
        /// Chooses AddAdresse over UpdateAdresse in Speichern.
        /// </summary>
        private bool _erfassen;

        public AdrBearbeitenView(IAdressenService adressenService, IPlzService plzService)
        {
            _adressenService = adressenService;
            _plzService = plzService;
            InitializeComponent();
        }

        public DialogResult InitAndShowForm((Adresse, bool, bool) arg)
        {
            (_adresse, _erfassen, var nurAnsehen) = arg;
            var a = _adresse;
            // View only wins over new entry when choosing the title.
            Text = nurAnsehen ? "Adresse anzeigen" : _erfassen ? "Neue Adresse" : "Adresse bearbeiten";
            kdNrTextBox.Text = a.KdNr;
            nameTextBox.Text = a.Name;
            anredeTextBox.Text = a.Anrede1;
            briefanredeTextBox.Text = a.Anrede2;
            titelTextBox.Text = a.Anschrift.Titel;
            vornameTextBox.Text = a.Anschrift.Vorname;
            nachnameTextBox.Text = a.Anschrift.Name1;
            name2TextBox.Text = a.Anschrift.Name2;
            name3TextBox.Text = a.Anschrift.Name3;
            strasseTextBox.Text = a.Anschrift.Strasse;
            plzTextBox.Text = a.Anschrift.Plz;
            ortTextBox.Text = a.Anschrift.Ort;
            landTextBox.Text = a.Anschrift.Land;
            reNameTextBox.Text = a.RechnungsAnschrift.Name1;
            reName2TextBox.Text = a.RechnungsAnschrift.Name2;
            reStrasseTextBox.Text = a.RechnungsAnschrift.Strasse;
            rePlzTextBox.Text = a.RechnungsAnschrift.Plz;
            reOrtTextBox.Text = a.RechnungsAnschrift.Ort;
            reLandTextBox.Text = a.RechnungsAnschrift.Land;
            telefonTextBox.Text = a.TelNummern.Geschaeftl;
            handyTextBox.Text = a.TelNummern.Mobil;
            faxTextBox.Text = a.TelNummern.FaxGeschaeftl;
            privatTextBox.Text = a.TelNummern.Privat;
            mailTextBox.Text = a.WebAdressen.Email;
            mail2TextBox.Text = a.WebAdressen.Email2;
            webTextBox.Text = a.WebAdressen.Internetseite;
            if (nurAnsehen)
            {
                // Only text boxes inside group boxes become read-only; the mark list is disabled
                // separately. Read-only postcode boxes also make Plz_Leave skip its lookup.
                foreach (var box in Controls.OfType<GroupBox>().SelectMany(g => g.Controls.OfType<TextBox>()))
                {
                    box.ReadOnly = true;
                }

                merkListBox.Enabled = false;
                okButton.Visible = false;
                cancelButton.Text = "Schließen";
            }

            return ShowDialog();
        }

        /// <summary>
        /// The current address's own mark keys are added so they appear even if GetAdressen does
        /// not return this address, as with a new entry. Example: other addresses have marks C and
        /// A, and this one has B; the list shows A, B, C, and each box is checked as HasMark
        /// reports.
        /// </summary>
        private async void AdrBearbeitenView_Load(object sender, EventArgs e)
        {
            // Every mark that any address knows is offered (MerkDlg defines them).
            var marks = (await _adressenService.GetAdressen()).SelectMany(x => x.Marks.Keys).Concat(_adresse.Marks.Keys).Distinct().OrderBy(x => x);
            foreach (var m in marks)
            {
                merkListBox.Items.Add(m, _adresse.HasMark(m));
            }
        }

        /// <summary>
        /// A German postcode fills in the town when none is given (IPlzService).
        /// </summary>
        private async void Plz_Leave(object sender, EventArgs e)
        {
            // The sender is compared by reference; any sender other than the invoice postcode box
            // uses the main address pair.
            var (plz, ort) = sender == rePlzTextBox ? (rePlzTextBox, reOrtTextBox) : (plzTextBox, ortTextBox);
            // An existing town is never overwritten. The postcode is trimmed before the lookup.
            if (!plz.ReadOnly && ort.Text == "")
            {
                ort.Text = await _plzService.GetOrtFromPlz(plz.Text.Trim());
            }
        }

        private async void OkButton_Click(object sender, EventArgs e)
        {
            // Copying with `with` keeps every property the form does not show. Only the customer
            // number, list name and surname are trimmed; the other fields are stored exactly as
            // typed. Every listed mark is written with true or false, so an unchecked mark stays
            // in Marks as false and is not removed.
            var adr = _adresse with
            {
                // A new address (and an old one saved without) gets its id here.
                Id = _adresse.Id == Guid.Empty ? Guid.NewGuid() : _adresse.Id,
                KdNr = kdNrTextBox.Text.Trim(),
                Name = nameTextBox.Text.Trim(),
                Anrede1 = anredeTextBox.Text,
                Anrede2 = briefanredeTextBox.Text,
                Anschrift = _adresse.Anschrift with
                {
                    Titel = titelTextBox.Text, Vorname = vornameTextBox.Text, Name1 = nachnameTextBox.Text.Trim(), Name2 = name2TextBox.Text,
                    Name3 = name3TextBox.Text, Strasse = strasseTextBox.Text, Plz = plzTextBox.Text, Ort = ortTextBox.Text, Land = landTextBox.Text
                },
                RechnungsAnschrift = _adresse.RechnungsAnschrift with
                {
                    Name1 = reNameTextBox.Text, Name2 = reName2TextBox.Text, Strasse = reStrasseTextBox.Text, Plz = rePlzTextBox.Text,
                    Ort = reOrtTextBox.Text, Land = reLandTextBox.Text
                },
                TelNummern = _adresse.TelNummern with
                {
                    Geschaeftl = telefonTextBox.Text, Mobil = handyTextBox.Text, FaxGeschaeftl = faxTextBox.Text, Privat = privatTextBox.Text
                },
                WebAdressen = _adresse.WebAdressen with { Email = mailTextBox.Text, Email2 = mail2TextBox.Text, Internetseite = webTextBox.Text },
                Marks = merkListBox.Items.Cast<string>().ToDictionary(m => m, m => merkListBox.CheckedItems.Contains(m))
            };

            // The first attempt is never forced, so the service's check can report a problem.
            var res = await Speichern(adr, false);
            if (!res.Success)
            {
                // The address check can be overridden (IAdressenService's force).
                if (MessageBox.Show(res.Error + "\n\nTrotzdem speichern?", "Adresse prüfen", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                {
                    // Returning leaves the dialog open so the user can correct the entries.
                    return;
                }

                // After the user confirms, the save is repeated with force and the dialog then
                // closes with OK.
                await Speichern(adr, true);
            }

            // Setting DialogResult closes the modal form, and InitAndShowForm returns OK to its
            // caller.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// An update is keyed by the Id of the original record, not by the Id of the copy.
        /// </summary>
        private Task<Result> Speichern(Adresse adr, bool force) =>
            _erfassen ? _adressenService.AddAdresse(adr, force) : _adressenService.UpdateAdresse(_adresse.Id, adr, force);
    }
}
