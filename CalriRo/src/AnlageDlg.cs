/*
 * Shows every fixed asset of every account as one row of a grid and lets the user add, edit or
 * delete assets through a right-click menu. The grid is bound to a DataTable of preformatted
 * strings, which UpdateDatTable rebuilds from the account service on load and after each change.
 * Edits always go through the owning account: the account is fetched by the number in the row's
 * "Konto" cell, the asset is found by the Guid in the hidden "id" cell, and the changed asset list
 * is written back with UpdateKonto. The menu handlers act on the grid's current row, so MouseDown
 * must move the current cell to the clicked row before the menu opens.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using BaseForms.Services;
using Utilities.Extension;
using Utilities.Results;

namespace CalriRo
{
    public partial class AnlageDlg : BaseForms.MyForm
    {
        /// <summary>
        /// Backing store of the grid; every column is a string because the values are formatted
        /// before they are stored.
        /// </summary>
        private readonly DataTable _datTable;
        private readonly IFormOpener _formOpener;
        private readonly IKontenService _kontenService;

        /// <summary>
        /// Columns are created in code rather than in the designer; the grid generates its columns
        /// from this table once DataSource is set.
        /// </summary>
        public AnlageDlg(IFormOpener formOpener, IKontenService kontenService)
        {
            _formOpener = formOpener;
            _kontenService = kontenService;
            InitializeComponent();
            _datTable = new DataTable();
            var col = new DataColumn("Konto") { DataType = typeof(string) };
            _datTable.Columns.Add(col);
            col = new DataColumn("Bezeichnung") { DataType = typeof(string) };
            _datTable.Columns.Add(col);
            col = new DataColumn("AnschDatum") { DataType = typeof(string) };
            _datTable.Columns.Add(col);
            col = new DataColumn("AHK") { DataType = typeof(string) };
            _datTable.Columns.Add(col);
            col = new DataColumn("BwBeginn") { DataType = typeof(string) };
            _datTable.Columns.Add(col);
            col = new DataColumn("Zugang") { DataType = typeof(string) };
            _datTable.Columns.Add(col);
            col = new DataColumn("Abgang") { DataType = typeof(string) };
            _datTable.Columns.Add(col);
            col = new DataColumn("Afa") { DataType = typeof(string) };
            _datTable.Columns.Add(col);
            col = new DataColumn("BwEnde") { DataType = typeof(string) };
            _datTable.Columns.Add(col);
            // Holds the asset's Guid as text so the menu handlers can find the asset again with
            // Guid.Parse; it is hidden after each load.
            col = new DataColumn("id") { DataType = typeof(string) };
            _datTable.Columns.Add(col);

            anlGridView.DataSource = _datTable;
            // Bezeichnung takes up whatever width the other columns leave over; the null check
            // covers a column that was not generated.
            var column = anlGridView.GetColumnT("Bezeichnung");
            if (column != null) column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        }

        private async void AnlageDlg_Load(object sender, EventArgs e)
        {
            await UpdateDatTable();
        }

        /// <summary>
        /// Clearing first means a reload replaces the rows instead of appending to them, so the
        /// grid always matches what GetKonten returns.
        /// </summary>
        private async Task UpdateDatTable()
        {
            _datTable.Rows.Clear();

            var kons = await _kontenService.GetKonten();

            // One row per asset, not per account: an account with no assets adds no row, and an
            // account with three adds three rows sharing the same Konto value.
            foreach (var kto in kons)
            {
                foreach (var anlage in kto.Anlagen)
                {
                    // Rows.Add() with no arguments appends an empty row and returns it, so the
                    // cells can be filled by column name.
                    var dt = _datTable.Rows.Add();
                    dt["Konto"] = kto.Nummer;
                    dt["Bezeichnung"] = anlage.Text;
                    dt["AnschDatum"] = anlage.Datum.ToLongDateString();
                    dt["AHK"] = anlage.Ahk.Geld0();
                    dt["BwBeginn"] = anlage.BuchVj.Geld0();
                    dt["Zugang"] = anlage.Zugang.Geld0();
                    dt["Abgang"] = anlage.Abgang.Geld0();
                    dt["Afa"] = anlage.Afa.Geld0();
                    dt["BwEnde"] = anlage.BwEnde.Geld0();
                    dt["id"] = anlage.Id;
                }
            }


            // Hidden here rather than in the constructor, after the table has been filled.
            var column = anlGridView.GetColumnT("id");
            if (column != null) column.Visible = false;
        }

        private void AnlGridView_MouseDown(object sender, MouseEventArgs e)
        {
            // HitTest returns -1 for a click outside the cells, such as the column header or the
            // empty area below the last row.
            int currentMouseOverRow = anlGridView.HitTest(e.X, e.Y).RowIndex;
            int currentMouseOverCol = anlGridView.HitTest(e.X, e.Y).ColumnIndex;
            if (e.Button == MouseButtons.Right)
            {
                ContextMenuStrip m = new ContextMenuStrip();

                // Neu is offered on every right click, even on empty space, because creating an
                // asset needs no selected row.
                var toolStripButton2 = new ToolStripButton("Neu");
                toolStripButton2.Click += MenuItemNeu_Click;
                m.Items.Add(toolStripButton2);
                if (currentMouseOverRow >= 0 && currentMouseOverCol >= 0)
                {
                    // Moving the current cell makes CurrentRow, which Bearbeiten and Löschen read,
                    // point at the row that was right-clicked.
                    anlGridView.SetCurrentCell(currentMouseOverCol, currentMouseOverRow);
                    toolStripButton2 = new ToolStripButton("Bearbeiten");
                    toolStripButton2.Click += MenuItemBearbeiten_Click;
                    m.Items.Add(toolStripButton2);

                    toolStripButton2 = new ToolStripButton("Löschen");
                    toolStripButton2.Click += MenuItemDel_Click;
                    m.Items.Add(toolStripButton2);
                }

                // Cursor.Position is in screen coordinates; PointToClient converts it so the menu
                // opens at the pointer relative to the grid.
                m.Show((Control)sender, ((Control)sender).PointToClient(Cursor.Position));
            }
        }

        private async void MenuItemDel_Click(object sender, EventArgs e)
        {
            if (anlGridView.CurrentRow == null) return;
            // Konto identifies the owning account; the asset itself is located within that account
            // by its id.
            var ktonr = anlGridView.CurrentRow.Cells["Konto"].Value.ToInt64();
            Kto kto;

            try
            {
                // A missing or malformed id makes Guid.Parse throw, which the catch below shows as
                // an error message.
                var tempId = Guid.Parse(anlGridView.CurrentRow.Cells["id"].Value.ToString() ?? "");
                kto = await _kontenService.GetKto(ktonr);
                if (kto != null)
                {
                    // The result of RemoveKontoAnlage is passed on through OnSuccessAsync to
                    // UpdateKonto, which stores the account's new asset list.
                    await kto.RemoveKontoAnlage(tempId).OnSuccessAsync(x => _kontenService.UpdateKonto(kto.Id, x));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, @"Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Runs after the catch as well, so the grid is reloaded from the stored data whether
            // or not the deletion succeeded.
            await UpdateDatTable();
        }

        private async void MenuItemBearbeiten_Click(object sender, EventArgs e)
        {
            try
            {
                if (anlGridView.CurrentRow == null) return;
                var ktonr = anlGridView.CurrentRow.Cells["Konto"].Value.ToInt64();
                var tempId = Guid.Parse(anlGridView.CurrentRow.Cells["id"].Value.ToString() ?? "");

                var kto = await _kontenService.GetKto(ktonr);
                var anlage = kto?.GetAnlage(tempId);
                if (kto != null && anlage != null)
                {
                    // The dialog receives the asset together with its account number; on Cancel
                    // the method returns without saving or reloading.
                    var r = _formOpener.ShowModalFormWithReturnValue<AnlageBearbeitenDlg, (Anlage, long), long>((anlage, ktonr));
                    if (r.DialogResult != DialogResult.OK)
                        return;

                    // The edit is stored as remove-then-add of the same asset instance that was
                    // handed to the dialog, chained with Bind so the add works on the result of
                    // the removal.
                    await kto.RemoveKontoAnlage(tempId)
                        .Bind(x => x.AddKontoAnlage(anlage))
                        .OnSuccessAsync(x => _kontenService.UpdateKonto(kto.Id, x));
                }

                await UpdateDatTable();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, @"Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        private async void MenuItemNeu_Click(object sender, EventArgs e)
        {
            try
            {
                var neuAnlage = new Anlage();
                // A new, empty asset is passed with account number 0; the dialog returns the
                // chosen account number in r.Data.
                var r = _formOpener.ShowModalFormWithReturnValue<AnlageBearbeitenDlg, (Anlage, long), long>((neuAnlage, 0));
                if (r.DialogResult == DialogResult.OK)
                {
                    var kto = await _kontenService.GetKto(r.Data);
                    if (kto != null)
                        await _kontenService.UpdateKonto(kto.Id, kto.AddKontoAnlage(neuAnlage));
                    else
                        MessageBox.Show(@"Konto nicht vorhanden. Bitte wählen Sie ein vorhandenes Konto aus.",
                            @"Konto nicht vorhanden", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Reloads after both the save and the missing-account message.
                    await UpdateDatTable();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, @"Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Any click on cell content shows this help text; it does not depend on which row or
        /// column was clicked.
        /// </summary>
        private void AnlGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            MessageBox.Show(
                "Das Anlageverzeichnis (Anlagespiegel) gehört als Anhang zum Jahresabschluss nach HGB.\n" +
                "'Im Anhang ist die Entwicklung der einzelnen Posten des Anlagevermögens .. darzustellen " +
                "(§ 284 (3) HGB).\nDie EÜR verlangt eine spezielle Anlagen AV. Die Werte können direkt eingetragen " +
                "werden." +
                "Die Anlagen AV kann auch aus dem Anlageverzeichnis erstellt und mit <Übernehmen> eingetragen werden\n" +
                "Einzelne Gegenstände des AV müssen dazu bestimmnten Konten zugeordnet werden. Siehe\n" +
                " dazu den Link unter <AV Einzeln> <Bearbeiten> <Konto>.\n");
        }

        private void PrintButton_Click(object sender, EventArgs e)
        {
            // The print dialog is opened modally and reads its options itself.
            _formOpener.ShowModalForm<AnlageVerDruckDlg>();
        }
    }
}
