/*
 * Dialog that asks for the end of the current accounting period and returns the chosen date with
 * the dialog result. InitAndShowForm stores the lower bound, preselects a date and shows the form
 * modally. OK rejects dates before that bound; Escape cancels.
 */
using BaseForms.Services;
using NodaTime;
using System;
using System.Windows.Forms;
using Utilities.Extension;

namespace CalriRo
{
    public partial class AbrZeit : Form, IFormInitWithReturnValue<(LocalDate min, LocalDate max, LocalDate), LocalDate>
    {
        private LocalDate _maxDate, _minDate, _newDate;

        public AbrZeit()
        {
            InitializeComponent();
        }

        public CustomDialogResult<LocalDate> InitAndShowForm((LocalDate min, LocalDate max, LocalDate) pos)
        {
            _minDate = pos.min;
            _maxDate = pos.max;
            // Starts at the later of the suggested date and the lower bound, so the preselected
            // value is never one the OK handler rejects.
            dateTimePicker.Value = LocalDate.Max(pos.Item3, pos.Item1).ToDateTimeUtc();

            // Only the OK handler sets _newDate, so after Escape it keeps its earlier value.
            return new(ShowDialog(), _newDate);
        }

        private void Button1_Click(object sender, EventArgs e)
        {
            _newDate = dateTimePicker.Value.Date.ToLocalDateSafe();
            if (_newDate.CompareTo(_minDate) < 0)
            {
                DialogResult = DialogResult.Retry;
                // A non-None DialogResult ends ShowDialog, so the caller gets Retry together with
                // the rejected date.
                MessageBox.Show("Das Ende der Abrechnungperiode darf nicht vor dem Datum der neusten Buchung (" + _minDate.ToShortDateString() + ") liegen.");
                dateTimePicker.Focus();
                return;
            }
            DialogResult = DialogResult.OK;

            Close();
        }

        private void AbrZeit_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                DialogResult = DialogResult.Cancel;
            }
        }
    }
}
