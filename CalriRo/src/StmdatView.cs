/*
 * Loads the client's master data from IStammdatenService when the form opens, fills the controls
 * from it, and on OK writes the edited values back through the service's setters before reloading
 * the data. The _fst field is the shared state: Load fills it, the OK handler builds the new
 * address from it and compares chart and digits against it, and InitAndShowForm reads the returned
 * name from it after the dialog closes.
 */
using BaseForms.Services;
using Utilities.Results;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;

namespace CalriRo
{
    /// <summary>
    /// The selected client's master data (Fst): address, bank, tax number and office, fiscal year,
    /// VAT return period and method, chart and account digits, cost centres, due and dunning days.
    /// Init: view only (true shows the data without saving). OK saves the values through
    /// IStammdatenService's setters, which carry the rules: what they accept is saved, the first
    /// refusal is shown and the dialog stays open. Returns the client's list name.
    /// </summary>
    public partial class StmdatView : Form, IFormInitWithReturnValue<bool, string>
    {
        private readonly IStammdatenService _stammdatenService;
        /// <summary>
        /// Replaced in Load and again after every OK attempt that gets past the date check, so the
        /// name returned later comes from whichever copy is current when the dialog closes.
        /// </summary>
        private Fst _fst = new();

        public StmdatView(IStammdatenService stammdatenService)
        {
            _stammdatenService = stammdatenService;
            InitializeComponent();
        }

        public CustomDialogResult<string> InitAndShowForm(bool nurAnsehen)
        {
            if (nurAnsehen)
            {
                // Only group boxes placed directly on the form are disabled; controls outside a
                // group box stay enabled.
                foreach (var box in Controls.OfType<GroupBox>())
                {
                    box.Enabled = false;
                }

                okButton.Visible = false;
                cancelButton.Text = "Schließen";
            }

            var res = ShowDialog();
            // The name comes from the reloaded data rather than the text box, so after a
            // successful OK it is the name the service stored.
            return new(res, _fst.MandantenAdresse.Name);
        }

        private async void StmdatView_Load(object sender, EventArgs e)
        {
            _fst = await _stammdatenService.GetFst();
            var adr = _fst.MandantenAdresse;
            Text = $"Mandantenstammdaten {_fst.SelectedNr} {_fst.Wj}";
            nameTextBox.Text = adr.Name;
            firmaTextBox.Text = adr.Anschrift.Name1;
            strasseTextBox.Text = adr.Anschrift.Strasse;
            plzTextBox.Text = adr.Anschrift.Plz;
            ortTextBox.Text = adr.Anschrift.Ort;
            stNrTextBox.Text = adr.StNr;
            faNrUpDown.Value = adr.FaNr;
            inhaberTextBox.Text = adr.Bank.Inhaber;
            bankTextBox.Text = adr.Bank.BankName;
            ibanTextBox.Text = adr.Bank.Iban;
            bicTextBox.Text = adr.Bank.Bic;
            wjAnfangTextBox.Date = _fst.WjAnfang;
            wjEndeTextBox.Date = _fst.WjEnde;
            ustvaComboBox.SelectedIndex = _fst.UstvaZeitraum;
            istCheckBox.Checked = _fst.UstIst;
            // Chart 4 maps to index 1 and any other value to index 0; OK maps index 1 back to 4
            // and index 0 to 3. For example, a stored 4 shows as index 1, is saved back as 4 and
            // skips SetKtr.
            ktrComboBox.SelectedIndex = _fst.Ktr == 4 ? 1 : 0;
            stellenUpDown.Value = _fst.Stellen;
            kstCheckBox.Checked = _fst.IsKst;
            faelligUpDown.Value = _fst.Faelligkeit;
            mahn1UpDown.Value = _fst.MahnTage.MahnStufe1;
            mahn2UpDown.Value = _fst.MahnTage.MahnStufe2;
            mahn3UpDown.Value = _fst.MahnTage.MahnStufe3;
            zinsUpDown.Value = _fst.MahnZinssatz;
            zinsAbUpDown.Value = _fst.ZinsAbMahnstufe;
        }

        private async void OkButton_Click(object sender, EventArgs e)
        {
            // Both dates must be set; if either is empty, nothing is saved and the dialog stays
            // open.
            if (wjAnfangTextBox.Date is not { } von || wjEndeTextBox.Date is not { } bis)
            {
                MessageBox.Show("Bitte Beginn und Ende des Wirtschaftsjahres als Datum eingeben.", "Stammdaten", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // The with-copy keeps every address field the form does not edit, and the bank keeps
            // its loaded Blz and KtoNr. The address lines are taken untrimmed.
            var adr = _fst.MandantenAdresse with
            {
                Name = nameTextBox.Text.Trim(),
                StNr = stNrTextBox.Text.Trim(),
                FaNr = (int)faNrUpDown.Value,
                Anschrift = _fst.MandantenAdresse.Anschrift with
                {
                    Name1 = firmaTextBox.Text, Strasse = strasseTextBox.Text, Plz = plzTextBox.Text, Ort = ortTextBox.Text
                },
                Bank = new Bank(bankTextBox.Text.Trim(), bicTextBox.Text.Trim(), _fst.MandantenAdresse.Bank.Blz, ibanTextBox.Text.Trim(),
                    inhaberTextBox.Text.Trim(), _fst.MandantenAdresse.Bank.KtoNr)
            };
            var ktr = ktrComboBox.SelectedIndex == 1 ? 4 : 3;
            var stellen = (byte)stellenUpDown.Value;
            // chart and digits only when changed: their setters refuse once accounts exist
            var res = Result.Combine(
                await _stammdatenService.SetAdrMa(adr),
                ktr != _fst.Ktr ? await _stammdatenService.SetKtr(ktr) : Result.Ok(),
                stellen != _fst.Stellen ? await _stammdatenService.SetStellen(stellen) : Result.Ok(),
                await _stammdatenService.SetWjPeriode(von, bis),
                await _stammdatenService.SetUstvaZeitraum((byte)ustvaComboBox.SelectedIndex),
                await _stammdatenService.SetMahnTage((int)faelligUpDown.Value,
                    new Mahntage((int)mahn1UpDown.Value, (int)mahn2UpDown.Value, (int)mahn3UpDown.Value), zinsUpDown.Value, (byte)zinsAbUpDown.Value));
            // These two results are not combined into res, so they do not decide whether the
            // dialog closes.
            await _stammdatenService.SetUstIst(istCheckBox.Checked);
            await _stammdatenService.EnableKst(kstCheckBox.Checked);
            // Reloading makes a retry compare chart and digits with what the service actually
            // stored, not with the values loaded at open.
            _fst = await _stammdatenService.GetFst();
            if (!res.Success)
            {
                MessageBox.Show(res.Error, "Stammdaten", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Setting DialogResult closes the modal dialog, and ShowDialog in InitAndShowForm
            // returns OK.
            DialogResult = DialogResult.OK;
        }
    }
}
