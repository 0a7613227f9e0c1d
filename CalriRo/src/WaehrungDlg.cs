/*
 * Lists currencies as symbol and description rows and stores the chosen one as the current
 * currency. On load the grid is filled from the SelectedWaehrungen of the record returned by
 * GetFst, and the row matching its Waehrung is preselected. "Alle" replaces the rows with
 * Waehrungen.WaehrungenListe and keeps the selected symbol at the same on-screen position. OK adds
 * the chosen symbol to the stored selection if it is missing and makes it current. "Kurs" opens
 * WechselkursDlg for EUR against the selected symbol.
 */
using BaseForms;
using BaseForms.Services;
using ZalnoMex;
using ZalnoMex.Interfaces;
using MoreLinq;
using System;
using System.Linq;
using System.Windows.Forms;

namespace CalriRo
{
    public partial class WaehrungDlg : Form
    {
        private readonly IFormOpener _formOpener;
        private readonly IStammdatenService _stammdatenService;

        public WaehrungDlg(IFormOpener formOpener, IStammdatenService stammdatenService)
        {
            InitializeComponent();

            _formOpener = formOpener;
            _stammdatenService = stammdatenService;
        }

        private async void WaehrungDlg_Load(object sender, EventArgs e)
        {
            var fst = await _stammdatenService.GetFst();
            // Stays -1 when the current Waehrung is not among the stored entries, so no row is
            // preselected.
            var index = -1;

            for (int i = 0; i < fst.SelectedWaehrungen.Count; i++)
            {
                var pair = fst.SelectedWaehrungen.ElementAt(i);

                myDataGridView1.Rows.Add(new object[] { pair.Key, pair.Value });

                if (pair.Key == fst.Waehrung)
                {
                    index = i;
                }
            }

            if (index >= 0)
            {
                myDataGridView1.SelectRow(index);
            }
        }

        private void AlleButton_Click(object sender, EventArgs e)
        {
            var selectedValue = "";
            // Offset of the selected row from the top visible row: selected row 12 with row 10 on
            // top gives 2.
            var firstDisplayedScrollingRowIndex = 0;
            
            if (myDataGridView1.SelectedRows.Count > 0)
            {
                selectedValue = myDataGridView1.SelectedRows[0].Cells[0].Value.ToString();
                firstDisplayedScrollingRowIndex = myDataGridView1.SelectedRows[0].Index - myDataGridView1.FirstDisplayedScrollingRowIndex;
            }

            myDataGridView1.Rows.Clear();

            var index = -1;
            for (int i = 0; i < Waehrungen.WaehrungenListe.Count; i++)
            {
                var pair = Waehrungen.WaehrungenListe.ElementAt(i);

                myDataGridView1.Rows.Add(new object[] { pair.Key, pair.Value });

                if (pair.Key == selectedValue)
                {
                    index = i;
                }
            }

            // An empty selectedValue means nothing was selected. A symbol missing from the full
            // list leaves index at -1. In either case no row is selected.
            if (!string.IsNullOrEmpty(selectedValue) &&
                index >= 0)
            {
                myDataGridView1.SelectRow(index);

                // Restores the offset: with the symbol at index 30 and an offset of 2, row 28
                // becomes the top row, so the selection stays third from the top.
                myDataGridView1.SetFirstDisplayedScrollingRowIndex(index - firstDisplayedScrollingRowIndex);
            }
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private async void OkButton_Click(object sender, EventArgs e)
        {
            if (myDataGridView1.SelectedRows.Count > 0)
            {
                var symbol = myDataGridView1.SelectedRows[0].Cells[0].Value.ToString() ?? "";
                var desc = myDataGridView1.SelectedRows[0].Cells[1].Value.ToString() ?? "";

                var dict = (await _stammdatenService.GetFst()).SelectedWaehrungen.ToDictionary();

                // The symbol is added only if it is absent, so choosing an already stored currency
                // leaves the dictionary unchanged.
                if (!dict.ContainsKey(symbol))
                {
                    dict.Add(symbol, desc);
                }

                await _stammdatenService.Set(_ => _.SelectedWaehrungen, dict);
                await _stammdatenService.Set(_ => _.Waehrung, symbol);
            }

            // Set only after both awaited writes finish. With no selection, the dialog still
            // returns OK without storing anything.
            this.DialogResult = DialogResult.OK;
        }

        private void KursButton_Click(object sender, EventArgs e)
        {
            if (myDataGridView1.SelectedRows.Count <= 0)
            {
                return;
            }

            var symbol = myDataGridView1.SelectedRows[0].Cells[0].Value.ToString();

            // Rates are requested as EUR against the chosen symbol, so EUR itself gets an error
            // message instead.
            if (symbol != "EUR")
            {
                _formOpener.ShowModalForm<WechselkursDlg, (string, string)>(("EUR", symbol ?? ""));
            } else
            {
                MessageBox.Show("Der Wechselkurs von Euro zu Euro existiert nicht.", "Kein Wechselkurs", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
