/*
 * Loads one account into the dialog's controls, then on OK runs the entered values through the
 * account's setters in a chain and saves the result. OkButton_Click needs InitAndShowForm to have
 * set _kto first; it loads the master data afresh on each click and counts the account's bookings,
 * because some setters need both. If the chain fails, the error is shown and nothing is saved.
 */
using BaseForms.Services;
using Utilities.Enums;
using Utilities.Results;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;

namespace CalriRo
{
    /// <summary>
    /// One account's master data (KtoSelDlg, double click): text, VAT key, balance/GuV/BWA/EÜR
    /// positions and the flags, checked by the account's own setters and saved through
    /// IKontenService.UpdateKonto. A refusal is shown and the dialog stays open.
    /// </summary>
    public partial class KtoEdit : Form, IFormInit<Kto>
    {
        private readonly IKontenService _kontenService;
        private readonly IStammdatenService _stammdatenService;
        private readonly IBuchungService _buchungService;
        /// <summary>
        /// Holds an empty account until InitAndShowForm replaces it.
        /// </summary>
        private Kto _kto = new();

        public KtoEdit(IKontenService kontenService, IStammdatenService stammdatenService, IBuchungService buchungService)
        {
            _kontenService = kontenService;
            _stammdatenService = stammdatenService;
            _buchungService = buchungService;
            InitializeComponent();
        }

        public DialogResult InitAndShowForm(Kto kto)
        {
            _kto = kto;
            Text = $"Konto {kto.Nummer}";
            textTextBox.Text = kto.Text;
            // WinForms throws if a stored value lies outside the up-down's designer range, for
            // example a tax key above 99.
            ustkUpDown.Value = kto.Ustk;
            bilUpDown.Value = kto.Bil;
            guvUpDown.Value = kto.Guv;
            bwaUpDown.Value = kto.Bwa;
            euerUpDown.Value = kto.Euer4;
            anlageCheckBox.Checked = kto.HasFlag(KtoType.Anlage);
            dichtCheckBox.Checked = kto.HasFlag(KtoType.Dicht);
            zsummeCheckBox.Checked = kto.HasFlag(KtoType.Zsumme);
            keinraffCheckBox.Checked = kto.HasFlag(KtoType.Keinraff);
            return ShowDialog();
        }

        private async void OkButton_Click(object sender, EventArgs e)
        {
            var fst = await _stammdatenService.GetFst();
            // The up-downs show no decimal places, so these casts only change the type; the
            // designer ranges also keep the tax key within a byte.
            var (bil, guv, bwa, euer) = ((long)bilUpDown.Value, (long)guvUpDown.Value, (long)bwaUpDown.Value, (int)euerUpDown.Value);
            // the positions are checked together, and only when one of them changes
            var positionen = bil != _kto.Bil || guv != _kto.Guv || bwa != _kto.Bwa || euer != _kto.Euer4;
            // The booking count goes to SetKontoStk together with the master data's digit count
            // and cost-centre settings.
            var nBuch = (await _buchungService.GetBuchungenMitKonto(_kto.Nummer)).Count();
            // Each step receives the account that the previous step returned; res.Error carries
            // the failure.
            var res = _kto.SetKontoText(textTextBox.Text.Trim())
                .Bind(x => positionen ? x.SetKontoWhereNew(bil, guv, bwa, euer, fst.Bilanz5, fst.Stellen, fst.Ktr) : Result.Ok(x))
                .Bind(x => x.SetKontoStk((byte)ustkUpDown.Value, fst.Stellen, fst.Ktr, nBuch))
                .Bind(x => x.SetKtoAnlageFlag(anlageCheckBox.Checked, fst.Bilanz5))
                .Bind(x => x.SetKtoDichtFlag(dichtCheckBox.Checked))
                .Bind(x => x.SetKtoZsummeFlag(zsummeCheckBox.Checked))
                .Bind(x => x.SetKtoKeinraffFlag(keinraffCheckBox.Checked));
            if (!res.Success)
            {
                MessageBox.Show(res.Error, $"Konto {_kto.Nummer}", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            await _kontenService.UpdateKonto(_kto.Id, res.Value);
            // Setting DialogResult closes the modal dialog and returns OK to the caller.
            DialogResult = DialogResult.OK;
        }
    }
}
