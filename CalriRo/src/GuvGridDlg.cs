/*
 * Shows a profit-and-loss dialog in one grid with two layouts: a three-column post view and a
 * four-column account view with an extra "konto" column. The grid's column count records which
 * view is active, and the button and radio handlers read it to choose which builder to rerun. Load
 * fetches accounts and bookings once, caches them with a balance lookup in fields, and both
 * builders work from these caches through GuvBuilder.GetPosten. Text edited in the post view is
 * stored as override text in the master data service, and the GuV/E/A choice is saved to the
 * parameters on closing.
 */
using BaseForms;
using BaseForms.Services;
using ZalnoMex;
using ZalnoMex.Auswertung.Builder;
using ZalnoMex.Auswertung.Static;
using ZalnoMex.Interfaces;
using MoreLinq;
using Utilities;
using Utilities.Enums;
using Utilities.Extension;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Versioning;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace CalriRo
{
    [SupportedOSPlatform("windows")]
    public partial class GuvGridDlg : MyForm
    {
        private readonly IFormOpener _formOpener;
        private readonly IBuchungService _buchungService;
        private readonly IStammdatenService _stammdatenService;
        private readonly IKontenService _kontenService;
        private readonly IParamService _paramService;
        private List<ZalnoMex.Auswertung.Builder.Objects.GuvKontenPosten> _ktoNachweis;
        private List<ZalnoMex.Auswertung.Builder.Objects.GuvUnterposten> _unterposten;
        /// <summary>
        /// Cached data shared by both builders; the constructor seeds empty values so the fields
        /// are never null before Load finishes.
        /// </summary>
        private IReadOnlyList<ZalnoMex.BaseObjects.Kto> _konten;
        private SaldoLookup _salden;
        private IReadOnlyList<ZalnoMex.BaseObjects.Bu> _buchungen;

        public GuvGridDlg(IFormOpener formOpener, IBuchungService buchungService,
            IStammdatenService stammdatenService, IKontenService kontenService, IParamService paramService)
        {
            InitializeComponent();

            _formOpener = formOpener;
            _buchungService = buchungService;
            _stammdatenService = stammdatenService;
            _kontenService = kontenService;
            _paramService = paramService;

            _ktoNachweis = new List<ZalnoMex.Auswertung.Builder.Objects.GuvKontenPosten>();
            _unterposten = new List<ZalnoMex.Auswertung.Builder.Objects.GuvUnterposten>();
            _salden = new SaldoLookup();
            _konten = new List<ZalnoMex.BaseObjects.Kto>();
            _buchungen = new List<ZalnoMex.BaseObjects.Bu>();
        }

        /// <summary>
        /// When the stored setting selects GuV, checking guvRadioButton raises its CheckedChanged
        /// handler, which builds the post view before the explicit InitPosten call at the end.
        /// </summary>
        private async void GuvGridDlg_Load(object sender, EventArgs e)
        {
            _konten = await _kontenService.GetKonten();
            _buchungen = await _buchungService.GetBuchungen(null);
            // The balance lookup is built from both loaded collections, so it has to come after
            // both awaits.
            _salden = new SaldoLookup(_konten, _buchungen);

            if ((await _paramService.Get()).GuvNach41)
                guvRadioButton.Checked = true;
            else
                eaRadioButton.Checked = true;

            await InitPosten();
        }

        private async Task InitPosten()
        {
            var fst = await _stammdatenService.GetFst();
            // The E/A radio state is passed to the builder to choose between E/A and GuV grouping.
            var (posten, ktoNachweis) = GuvBuilder.GetPosten(_konten, _buchungen, eaRadioButton.Checked);
            _unterposten = posten.SelectMany(x => x.Unterposten).ToList();
            _ktoNachweis = ktoNachweis.OrderBy(x => x.Posten.Nummer).ToList();
            decimal umsatz = 0;

            guvGridView.Rows.Clear();

            // Coming back from the account view, the konto column is removed so each three-value
            // row below matches the columns.
            if (guvGridView.ColumnCount == 4)
                guvGridView.Columns.Remove("konto");

            foreach (var unterposten in _unterposten)
            {
                // The shown text comes from the stored override dictionary, keyed by the subpost
                // number, and falls back to the builder's text when no override exists.
                guvGridView.Rows.Add(unterposten.Nummer,
                    fst.GuvUnterpostenOw.TryGetValue((int) unterposten.Nummer, out var u) ? u : unterposten.Text,
                    unterposten.Umsatz.Geld0());
                umsatz += unterposten.Umsatz;
            }

            // The total sums every subpost's Umsatz; with no subposts it shows 0.
            guvGridView.Rows.Add("", "Ergebnis", umsatz.Geld0());

            if (eaRadioButton.Checked)
            {
                var results = new[]
                {
                    Euer.GetEuerPosWert(_konten, _salden, 2162),
                    Euer.GetEuerPosWert(_konten, _salden, 2164, 2165),
                    Euer.GetEuerPosWert(_konten, _salden, 2168),
                    Euer.GetEuerPosWert(_konten, _salden, 2217)
                };

                // If any position lookup fails, the method returns before the extra rows and
                // before the bold styling below.
                if (results.Any(x => !x.Success)) return;

                var sum = results.Sum(x => x.Value);

                guvGridView.Rows.Add("", "nabz. Betriebsausgaben", sum.Geld0());
                // The position sum is added to the result as returned; for example, a result of
                // 10000 and a sum of -2000 gives 8000.
                umsatz += sum;
                guvGridView.Rows.Add("", "steuerl. Ergebnis", umsatz.Geld0());
            }

            // Bolds the last row: "Ergebnis" in GuV mode, "steuerl. Ergebnis" in E/A mode.
            guvGridView.Rows[guvGridView.RowCount - 1].DefaultCellStyle.Font =
                new Font(guvGridView.DefaultCellStyle.Font, FontStyle.Bold);
        }

        private void InitKontennachweis()
        {
            var (posten, ktoNachweis) = GuvBuilder.GetPosten(_konten, _buchungen, eaRadioButton.Checked);
            _unterposten = posten.SelectMany(x => x.Unterposten).ToList();
            _ktoNachweis = ktoNachweis.OrderBy(x => x.Posten.Nummer).ToList();

            guvGridView.Rows.Clear();
            // Inserting at index 1 gives the column order Nr, Konto, Text, Betrag, which the four
            // values per row below rely on.
            if (guvGridView.ColumnCount == 3)
            {
                var konto = new DataGridViewTextBoxColumn {Name = "konto", HeaderText = "Konto"};
                guvGridView.Columns.Insert(1, konto);
            }

            decimal umsatz = 0;
            var list = new List<DataGridViewRow>();
            foreach (var ktoPosten in _ktoNachweis)
            {
                // Each row is cloned from the template and filled here, then all rows are added in
                // a single AddRange call.
                var row = (DataGridViewRow) guvGridView.RowTemplate.Clone();
                if (row == null) continue;
                row.CreateCells(guvGridView);
                row.SetValues(ktoPosten.Posten.Nummer, ktoPosten.Konto, ktoPosten.Posten.Text,
                    ktoPosten.Posten.Umsatz.Geld0());
                umsatz += ktoPosten.Posten.Umsatz;
                list.Add(row);
            }

            guvGridView.Rows.AddRange(list.ToArray());
            // Rows in this view need four values, so the label goes in the third cell.
            guvGridView.Rows.Add("", "", "Ergebnis", umsatz.Geld0());

            if (eaRadioButton.Checked)
            {
                var results = new[]
                {
                    Euer.GetEuerPosWert(_konten, _salden, 2162),
                    Euer.GetEuerPosWert(_konten, _salden, 2164, 2165),
                    Euer.GetEuerPosWert(_konten, _salden, 2168),
                    Euer.GetEuerPosWert(_konten, _salden, 2217)
                };

                if (results.Any(x => !x.Success)) return;

                var sum = results.Sum(x => x.Value);

                guvGridView.Rows.Add("", "", "nabz. Betriebsausgaben", sum.Geld0());
                umsatz += sum;
                guvGridView.Rows.Add("", "", "steuerl. Ergebnis", umsatz.Geld0());
                guvGridView.Rows[guvGridView.RowCount - 1].DefaultCellStyle.Font =
                    new Font(guvGridView.DefaultCellStyle.Font, FontStyle.Bold);

                // Applies only in E/A mode: a post number equal to the row above is painted white
                // so it shows once per group; for numbers 10, 10, 12 only the second 10 is hidden.
                if (guvGridView.RowCount == 0) return;
                var act = guvGridView[0, 0].Value.ToInt64();

                for (var i = 1; i < guvGridView.RowCount; i++)
                    if (act == guvGridView[0, i].Value.ToInt64())
                        guvGridView[0, i].Style.ForeColor = Color.White;
                    else
                        act = guvGridView[0, i].Value.ToInt64();

                // Scrolls so the tax result row at the end is visible.
                guvGridView.ScrollToBottom();
            }
        }

        private void WordButton_Click(object sender, EventArgs e)
        {
            // The first flag is true while button1 shows "Posten", which means the account view is
            // on screen.
            _formOpener.ShowModalForm<GuVPrintDlg, (bool, bool)>((button1.Text != "Kontennachweis",
                eaRadioButton.Checked));
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private async void Button1_Click(object sender, EventArgs e)
        {
            // The column count tells which view is shown; the button is relabelled to name the
            // view it will switch to next.
            switch (guvGridView.ColumnCount)
            {
                case 3:
                    InitKontennachweis();
                    button1.Text = "Posten";
                    break;
                case 4:
                    await InitPosten();
                    button1.Text = "Kontennachweis";
                    break;
            }
        }

        private async void ZuButton_Click(object sender, EventArgs e)
        {
            // After the modal assignment dialog closes, the post view is rebuilt so changed
            // assignments appear.
            _formOpener.ShowModalForm<PostenZuordnungDlg, PostenZuornungMode>(PostenZuornungMode.GuVPosten);
            await InitPosten();
        }

        private async void GuvGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Only the Text column of the post view is handled; column 0 holds the subpost number
            // used as key.
            if (e.ColumnIndex != 1) return;
            var tempNr = guvGridView[0, e.RowIndex].Value.ToInt32();
            var txt = guvGridView[1, e.RowIndex].Value?.ToString() ?? "";

            // The overrides are copied into a dictionary, the edited entry is inserted or replaced
            // (an empty cell stores ""), and the whole dictionary is written back.
            var dict = (await _stammdatenService.GetFst()).GuvUnterpostenOw.ToDictionary();

            if (dict.TryGetValue(tempNr, out _))
                dict[tempNr] = txt;
            else
                dict.Add(tempNr, txt);

            await _stammdatenService.Set(f => f.GuvUnterpostenOw, dict);
        }

        private async void GuvRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // Rebuilds whichever view is currently shown so it reflects the new mode.
            switch (guvGridView.ColumnCount)
            {
                case 3:
                    await InitPosten();
                    break;
                case 4:
                    InitKontennachweis();
                    break;
            }
        }

        private async void GuvGridDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Saves the radio choice so the next Load restores the same mode.
            var param = await _paramService.Get();
            param.GuvNach41 = guvRadioButton.Checked;
            await _paramService.Set(param);
        }
    }
}
