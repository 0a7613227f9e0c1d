using BaseForms;
using BaseForms.Services;
using Utilities;
using Utilities.Extension;
using ZalnoMex.BaseObjects;

namespace CalriRo
{
    /// <summary>
    /// The extended fields of a booking (F8 in the booking grid). They are written into the booking
    /// handed in (a copy) on OK only; the caller then replaces the stored booking with it.
    /// </summary>
    public partial class ErwBuDetailDlg : MyForm, IFormInit<Bu>
    {
        private Bu _bu;

        public ErwBuDetailDlg()
        {
            InitializeComponent();
        }

        public DialogResult InitAndShowForm(Bu bu)
        {
            _bu = bu;
            buchungLabel.Text = $"Buchung {bu.GetBuNummr()}: {bu.Betrag.Geld0()}  {bu.Konto} an {bu.GgKonto}  {bu.Comment}";
            rechDatumTextBox.Date = bu.RechDatum == Konstanten.MinDate ? null : bu.RechDatum;
            ustIdTextBox.Text = bu.UstId;
            beleg2TextBox.Text = bu.Beleg2;
            kzTextBox.Text = bu.Kz == 0 ? "" : bu.Kz.ToString();
            kreisTextBox.Text = bu.Kreis == 0 ? "" : bu.Kreis.ToString();
            kreis2TextBox.Text = bu.Kreis2 == 0 ? "" : bu.Kreis2.ToString();
            kstvTextBox.Text = bu.Kstv;
            return ShowDialog();
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            // empty boxes are 0, anything else must be a number of at least 0
            static int? Zahl(TextBox box) => box.Text.Trim() == "" ? 0 : int.TryParse(box.Text.Trim(), out var n) && n >= 0 ? n : null;

            var rechDatum = rechDatumTextBox.Date;
            if (rechDatum is null && rechDatumTextBox.Text.Trim() != "")
            {
                MessageBox.Show("Das Rechnungsdatum ist kein gültiges Datum.", "Ungültiges Datum", MessageBoxButtons.OK, MessageBoxIcon.Error);
                rechDatumTextBox.Focus();
                return;
            }

            var (kz, kreis, kreis2) = (Zahl(kzTextBox), Zahl(kreisTextBox), Zahl(kreis2TextBox));
            if (kz is null || kreis is null || kreis2 is not (>= 0 and <= 9))
            {
                MessageBox.Show("Kennzahl und Kreis müssen Zahlen sein, Kreis 2 eine Ziffer von 0 bis 9.", "Ungültige Eingabe", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            _bu.RechDatum = rechDatum ?? Konstanten.MinDate;
            _bu.UstId = ustIdTextBox.Text.Trim();
            _bu.Beleg2 = beleg2TextBox.Text.Trim();
            _bu.Kz = kz.Value;
            _bu.Kreis = kreis.Value;
            _bu.Kreis2 = kreis2.Value;
            // the distribution is checked when the caller books the changed copy
            _bu.Kstv = kstvTextBox.Text.Trim();
            DialogResult = DialogResult.OK;
        }
    }
}
