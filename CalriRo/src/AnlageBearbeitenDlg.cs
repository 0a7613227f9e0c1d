/*
 * Edits one fixed-asset entry in a modal dialog. InitAndShowForm copies the asset's fields into
 * the controls and shows the form. OkButton_Click builds and validates a copy from the controls,
 * then writes the values back into the same asset object. The account number travels next to the
 * asset in and out, and it is replaced only on a successful OK, so a cancelled dialog returns the
 * account that was handed in.
 */
using BaseForms;
using BaseForms.Services;
using Utilities;
using Utilities.Extension;
using Utilities.Results;
using ZalnoMex.BaseObjects;

namespace CalriRo
{
    /// <summary>
    /// One asset of the asset register (AnlageDlg): the asset and its account in, the account out.
    /// On OK the entered values are written into the asset handed in, which AnlageDlg then stores
    /// on the account; an asset being edited stays on its account.
    /// </summary>
    public partial class AnlageBearbeitenDlg : MyForm, IFormInitWithReturnValue<(Anlage, long), long>
    {
        private Anlage _anlage;
        private long _konto;

        public AnlageBearbeitenDlg()
        {
            InitializeComponent();
        }

        public CustomDialogResult<long> InitAndShowForm((Anlage, long) arg)
        {
            (_anlage, _konto) = arg;
            // Account 0 means none is set yet, so the box stays empty and editable; any other
            // account is shown and locked.
            kontoTextBox.Text = _konto == 0 ? "" : _konto.ToString();
            kontoTextBox.ReadOnly = _konto != 0;
            textTextBox.Text = _anlage.Text;
            // Konstanten.MinDate stands for no date and shows as an empty date box; OkButton_Click
            // maps an empty box back to it.
            datumTextBox.Date = _anlage.Datum == Konstanten.MinDate ? null : _anlage.Datum;
            ahkTextBox.DecimalValue = _anlage.Ahk;
            ndTextBox.Text = _anlage.Nd.ToString();
            buchVjTextBox.DecimalValue = _anlage.BuchVj;
            zugangTextBox.DecimalValue = _anlage.Zugang;
            abgangTextBox.DecimalValue = _anlage.Abgang;
            afaTextBox.DecimalValue = _anlage.Afa;
            var res = ShowDialog();
            // On cancel, _konto still holds the value from arg, because only a successful OK
            // reassigns it.
            return new CustomDialogResult<long>(res, _konto);
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            var konto = kontoTextBox.Text.ToInt64();
            // Validation runs on a copy made with the with expression, so a rejected entry leaves
            // the asset handed in unchanged.
            var neu = _anlage with
            {
                Text = textTextBox.Text.Trim(),
                Datum = datumTextBox.Date ?? Konstanten.MinDate,
                Ahk = ahkTextBox.DecimalValue,
                Nd = ndTextBox.Text.ToInt32(),
                BuchVj = buchVjTextBox.DecimalValue,
                Zugang = zugangTextBox.DecimalValue,
                Abgang = abgangTextBox.DecimalValue,
                Afa = afaTextBox.DecimalValue
            };
            var check = Result.Combine(Result.FailIf(konto <= 0, "Bitte das Konto der Anlage angeben."), neu.Verify());
            if (!check.Success)
            {
                MessageBox.Show(check.Error, "Ungültige Eingabe", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Returns without setting DialogResult or touching _anlage and _konto.
                return;
            }

            _anlage.Text = neu.Text;
            _anlage.Datum = neu.Datum;
            _anlage.Ahk = neu.Ahk;
            _anlage.Nd = neu.Nd;
            _anlage.BuchVj = neu.BuchVj;
            _anlage.Zugang = neu.Zugang;
            _anlage.Abgang = neu.Abgang;
            _anlage.Afa = neu.Afa;
            // Closing book value, e.g. BuchVj 1000 + Zugang 200 - Abgang 0 - Afa 300 gives BwEnde
            // 900.
            _anlage.BwEnde = neu.BuchVj + neu.Zugang - neu.Abgang - neu.Afa;
            _konto = konto;
            DialogResult = DialogResult.OK;
        }
    }
}
