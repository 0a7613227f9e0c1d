/*
 * Dialog that picks a new reconciliation sum, either a manual amount or the bank/cash balance.
 * ShowForm returns the dialog result with the amount and manual flag. Only OK updates these,
 * otherwise zero and false remain.
 */
using BaseForms;
using BaseForms.Services;
using System;
using System.Windows.Forms;

namespace CalriRo
{
    public partial class AbstimmDlg : MyForm, IFormWithReturnValue<(decimal summe, bool manuell)>
    {
        private decimal _abstimm;
        private bool _abstimmManuell;

        public AbstimmDlg()
        {
            InitializeComponent();
            _abstimm = 0;
            _abstimmManuell = false;
        }

        public CustomDialogResult<(decimal summe, bool manuell)> ShowForm()
        {
            return new(ShowDialog(), (_abstimm, _abstimmManuell));
        }

        private void CancelButton_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void OkButton_Click(object sender, System.EventArgs e)
        {
            _abstimmManuell = radioButton2.Checked;
            _abstimm = abstimmTextBox.DecimalValue;
            DialogResult = DialogResult.OK;
        }

        private void RadioButton1_CheckedChanged(object sender, System.EventArgs e)
        {
            // The amount can be edited only while manual entry is selected.
            abstimmTextBox.ReadOnly = radioButton1.Checked;

            // The buttons sit in different containers, so WinForms does not make them exclusive;
            // each handler sets the other to the opposite state.
            radioButton2.Checked = !radioButton1.Checked;
        }

        private void RadioButton2_CheckedChanged(object sender, System.EventArgs e)
        {
            radioButton1.Checked = !radioButton2.Checked;
        }
    }
}
