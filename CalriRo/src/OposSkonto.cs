/*
 * Settles ticked open items with a cash discount: InitAndShowForm stores the arguments, fills the
 * controls and shows the dialog modally. A typed percentage recomputes the discount amount from
 * the sum, and each change of that amount refreshes the shown payment. OK checks date, account and
 * discount before replacing the return values; on Cancel the values preset from the arguments come
 * back unchanged.
 */
using BaseForms;
using BaseForms.Services;
using NodaTime;
using Utilities;
using Utilities.Extension;

namespace CalriRo
{
    /// <summary>
    /// Settles several ticked open items of one account at once (OposWahl): the cash discount on
    /// their sum, given as amount or percentage, and the date, booking account, text and discount
    /// voucher all items are booked with.
    /// </summary>
    public partial class OposSkonto : MyForm,
                                      IFormInitWithReturnValue<OposSkonto.OposSkontoDlgArgs, OposSkonto.OposSkontoDlgReturnValues>
    {
        private OposSkontoDlgArgs _args;
        private OposSkontoDlgReturnValues _rc;

        public OposSkonto()
        {
            InitializeComponent();
        }

        public CustomDialogResult<OposSkontoDlgReturnValues> InitAndShowForm(OposSkontoDlgArgs args)
        {
            _args = args;
            // Preset from the arguments, with Sx as the discount, so a cancelled dialog still
            // returns a complete record.
            _rc = new OposSkontoDlgReturnValues(args.Konto, args.Sx, args.Datum, args.BuchKonto, args.OposText, args.SkontoBelegStr);
            Text = $"OPOS - Skonto auf Konto {args.Konto}";
            summeTextBox.Text = args.Skonto.Geld0();
            skontoTextBox.DecimalValue = args.Sx;
            ZeigeZahlbetrag();
            // MinDate and account 0 mean unset and are shown as empty fields.
            datumTextBox.Date = args.Datum == Konstanten.MinDate ? null : args.Datum;
            buchKontoTextBox.Text = args.BuchKonto == 0 ? "" : args.BuchKonto.ToString();
            textTextBox.Text = args.OposText;
            belegTextBox.Text = args.SkontoBelegStr;
            var res = ShowDialog();
            return new CustomDialogResult<OposSkontoDlgReturnValues>(res, _rc);
        }

        private void ZeigeZahlbetrag()
        {
            // Sy is what is still to be distributed; the rest after the discount is paid
            zahlbetragTextBox.Text = (_args.Sy - skontoTextBox.DecimalValue).Geld0();
        }

        private void ProzentTextBox_TextChanged(object sender, EventArgs e)
        {
            // The percentage applies to Skonto, not to Sy. Example: 1234.50 at 3 percent gives
            // 37.035, rounded away from zero to 37.04.
            skontoTextBox.DecimalValue = Math.Round(_args.Skonto * prozentTextBox.Text.ToDecimal() / 100m, 2, MidpointRounding.AwayFromZero);
        }

        private void SkontoTextBox_TextChanged(object sender, EventArgs e)
        {
            ZeigeZahlbetrag();
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            var skonto = skontoTextBox.DecimalValue;
            var datum = datumTextBox.Date;
            var buchKonto = buchKontoTextBox.Text.ToInt64();
            if (datum is null || buchKonto <= 0)
            {
                MessageBox.Show("Bitte Buchungsdatum und Buchungskonto (Bank oder Kasse) angeben.", "Fehlende Angabe", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Magnitudes are compared, so credit items work the same way. Example: Sy of -500
            // allows any discount from -500 to 500.
            if (Math.Abs(skonto) > Math.Abs(_args.Sy))
            {
                MessageBox.Show("Der Skonto ist höher als der Betrag der gewählten Belege.", "Skonto zu hoch", MessageBoxButtons.OK, MessageBoxIcon.Error);
                skontoTextBox.Focus();
                return;
            }

            // Argument order matters here: the items' account goes into Ggk and the booking
            // account into Konto.
            _rc = new OposSkontoDlgReturnValues(_args.Konto, skonto, datum.Value, buchKonto, textTextBox.Text, belegTextBox.Text);
            DialogResult = DialogResult.OK;
        }

        public record OposSkontoDlgArgs(long Konto, decimal Skonto, decimal Sx, decimal Sy, LocalDate Datum, long BuchKonto, string OposText, string SkontoBelegStr)
        {
        }

        public record OposSkontoDlgReturnValues(long Ggk, decimal Skonto, LocalDate Datum, long Konto, string OposText, string SkontoBelegStr)
        {
        }
    }
}
