/*
 * Lists the accounts numbered below 10000 in a grid with the columns "Kto-Nr.", "Text" and
 * "Posten", and lets the user change only the Posten. The form's Load event fills the table from
 * the account service and binds it to the grid. Each finished cell edit is written back through
 * the account service at once and the grid is then reloaded, so OK and Abbrechen do nothing more
 * than close the form.
 */
using System.Data;
using BaseForms;
using ZalnoMex.Interfaces;
using Utilities.Extension;
// ReSharper disable LocalizableElement

namespace CalriRo;

public partial class EuerZuordnung : MyForm {

    private readonly DataTable _table;
    private readonly IKontenService _kontenService;
    private readonly IStammdatenService _stammdatenService;

    public EuerZuordnung(IKontenService kontenService, IStammdatenService stammdatenService) {
        _kontenService = kontenService;
        _stammdatenService = stammdatenService;
        InitializeComponent();
        _table = new DataTable ();

            _table = new DataTable();
            var column = new DataColumn {
                DataType = typeof(string),
                ColumnName = "Kto-Nr."
            };
            _table.Columns.Add(column);
            column = new DataColumn {
                DataType = typeof(string),
                ColumnName = "Text"
            };
            _table.Columns.Add(column);
            column = new DataColumn {
                DataType = typeof(string),
                ColumnName = "Posten"
            };
            _table.Columns.Add(column);
    }

    private async void EuerZuordnung_Load(object sender, EventArgs e) {
        await UpdateData();
        UpdateView();
    }

    private void Button1_Click(object sender, EventArgs e) {
        Close();
    }

    private void Button2_Click(object sender, EventArgs e) {
        Close();
    }

    private async Task UpdateData() {
        _table.Rows.Clear();
        // Only accounts with a number below 10000 are shown: 9999 is listed, 10000 is not.
        var konten = (await _kontenService.GetKonten()).Where(k => k.Nummer < 10000).ToList();
        foreach (var kt in konten) {
            // Values go in column order: the number, the text, and Euer3 as Posten.
            _table.Rows.Add(kt.Nummer, kt.Text, kt.Euer3);
        }
    }
    private void UpdateView() {
        dataGridView1.DataSource = _table;
        // The grid has columns only once the table is bound. Indexes 0 to 2 follow the table's
        // column order, and only column 2 (Posten) stays editable.
        if (dataGridView1.ColumnCount > 0) {
            dataGridView1.Columns[0].Width = 60;
            dataGridView1.Columns[1].Width = 180;
            dataGridView1.Columns[2].Width = 43;
            dataGridView1.Columns[0].ReadOnly = true;
            dataGridView1.Columns[1].ReadOnly = true;
        }
    }

    /// <summary>
    /// Row index and scroll position are captured first, because reloading clears and rebinds all
    /// rows. The rest waits until the grid has finished the edit.
    /// </summary>
    private async void DataGridView1_CellEndEdit(object sender, DataGridViewCellEventArgs e) {
        await Task.Yield();
        var ind = e.RowIndex; 
        var i = dataGridView1.FirstDisplayedScrollingRowIndex;

        // The account is looked up by the number in column 0 of the edited row. If none is found,
        // nothing is saved, but the grid is still reloaded below.
        var konto = await _kontenService.GetKto(dataGridView1.Rows[e.RowIndex].Cells[0].Value.ToInt64());
        if (konto != null) {
            var fst = await _stammdatenService.GetFst();
            // The typed Posten is converted to an integer and checked together with Ktr and
            // Stellen from the master data. The result either carries the new value or an error
            // text.
            var r = konto.SetKontoEuer(dataGridView1.Rows[e.RowIndex].Cells[2].Value.ToInt32(), fst.Ktr, fst.Stellen);
            if (r.Success) {
                await _kontenService.UpdateKonto(konto.Id, r.Value);
            } else {
                MessageBox.Show(r.Error, "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        await UpdateData();
        UpdateView();
        // A negative row index means no row to select again.
        if (ind >= 0 ) {
            dataGridView1.CurrentCell = dataGridView1[2,ind];
            dataGridView1[2,ind].Selected = true;
        }

        // Scrolls back to the row that was first visible before the reload.
        dataGridView1.FirstDisplayedScrollingRowIndex = i;
    }

    private void Hilfe_Click(object sender, EventArgs e) {
        MessageBox.Show(@"Die 'Posten' bzw. KZ für die Zuordnung der Konten finden Sie mit der Ausgabe der EÜR in <Word> ohne Kontennachweis.");
    }
}
