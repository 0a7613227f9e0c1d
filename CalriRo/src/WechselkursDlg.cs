/*
 * Loads the monthly EUR rates for one currency over the fiscal year into a grid and writes the
 * rates the user enters back into the master data. InitAndShowForm stores the target currency in
 * _nach, which both the Load and OK handlers read. Load asks the rate service once per month, from
 * the start of the fiscal year up to the earlier of its end and today. OK checks the filled cells,
 * merges them into the currency's stored month map and saves the master data.
 */
using System.Globalization;
using BaseForms;
using BaseForms.Services;
using Utilities;
using Utilities.Interfaces;
using ZalnoMex.Interfaces;

namespace CalriRo
{
    /// <summary>
    /// The monthly exchange rates from EUR to one currency over the fiscal year, as the booking
    /// takes them (IWechselkursService: the rate kept in the master data, else the ECB's). A rate
    /// that could not be fetched can be entered; OK keeps the entered rates in the master data.
    /// </summary>
    public partial class WechselkursDlg : MyForm, IFormInit<(string, string)>
    {
        private readonly IWechselkursService _wechselkursService;
        private readonly IStammdatenService _stammdatenService;
        private readonly IDateTimeNowService _dateTimeNowService;
        private string _nach = "";

        public WechselkursDlg(IWechselkursService wechselkursService, IStammdatenService stammdatenService, IDateTimeNowService dateTimeNowService)
        {
            _wechselkursService = wechselkursService;
            _stammdatenService = stammdatenService;
            _dateTimeNowService = dateTimeNowService;
            InitializeComponent();
        }

        public DialogResult InitAndShowForm((string, string) arg)
        {
            var (von, nach) = arg;
            // Must be set before ShowDialog, because the Load handler runs inside ShowDialog and
            // reads _nach.
            _nach = nach;
            Text = $"Wechselkurse {von} - {nach}";
            return ShowDialog();
        }

        private async void WechselkursDlg_Load(object sender, EventArgs e)
        {
            // Example: a fiscal year starting 1 January with today in March gives the rows for
            // January, February and March.
            var fst = await _stammdatenService.GetFst();
            var heute = _dateTimeNowService.GetDateNow();
            var fehler = "";
            // the service keeps a rate per month; months still to come have none yet
            for (var monat = fst.WjAnfang; monat <= fst.WjEnde && monat <= heute; monat = monat.PlusMonths(1))
            {
                var kurs = await _wechselkursService.GetWechselkurs(monat, _nach);
                if (!kurs.Success)
                {
                    // Only the error of the last failed month is kept for the hint.
                    fehler = kurs.Error;
                }

                // A rate of zero is shown blank, like a failed one, so it can be entered; the
                // format uses the same culture the OK handler parses with.
                kurseGridView.Rows.Add(monat.ToString("yyyy-MM", Konstanten.CultureInfo),
                    kurs.Success && kurs.Value != 0m ? kurs.Value.ToString(Konstanten.CultureInfo) : "");
            }

            hinweisLabel.Text = fehler == "" ? "" : $"{fehler} Fehlende Kurse können eingetragen werden.";
        }

        private async void OkButton_Click(object sender, EventArgs e)
        {
            var kurse = new Dictionary<string, decimal>();
            foreach (DataGridViewRow row in kurseGridView.Rows)
            {
                var monat = row.Cells[0].Value.ToString();
                // Blank cells are skipped, so a month left empty keeps its stored rate.
                var text = row.Cells[1].Value?.ToString().Trim() ?? "";
                if (text == "")
                {
                    continue;
                }

                // One invalid cell stops the whole save, and nothing is written.
                if (!decimal.TryParse(text, NumberStyles.Number, Konstanten.CultureInfo, out var kurs) || kurs <= 0m)
                {
                    MessageBox.Show($"Der Kurs für {monat} ist keine Zahl größer 0.", "Ungültiger Kurs", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                kurse[monat] = kurs;
            }

            var fst = await _stammdatenService.GetFst();
            // New dictionaries are built instead of writing into those of fst, which changes only
            // through the with-copy passed to UpdateFst.
            var alle = fst.Wechselkurse.ToDictionary(x => x.Key, x => x.Value);
            var monate = alle.TryGetValue(_nach, out var alt) ? alt.ToDictionary(x => x.Key, x => x.Value) : new Dictionary<string, decimal>();
            foreach (var kurs in kurse)
            {
                // Entered months replace stored ones, and the currency's other months stay as they
                // were.
                monate[kurs.Key] = kurs.Value;
            }

            alle[_nach] = monate;
            await _stammdatenService.UpdateFst(fst with { Wechselkurse = alle });
            DialogResult = DialogResult.OK;
        }
    }
}
