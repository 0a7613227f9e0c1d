/*
 * A dialog for attaching stock items to each template file found in the invoice template folder.
 * On load, the combo box lists the file names from that folder, and the grid shows the items
 * stored under the selected name in the program settings read through the settings service.
 * Right-clicking the grid opens a context menu to add an item chosen in a stock dialog, edit the
 * selected row in an edit dialog, or remove it. Each of these actions writes the settings back
 * through the service and reloads the grid. Grid rows are matched to stored items by index, which
 * holds because the grid is filled in list order.
 */
using BaseForms;
using BaseForms.Services;

using AdrDb.Services;
using AdrDb.Models;
using ZalnoMex.Services;

using Utilities.Extension;
using Utilities.Interfaces;


namespace Adr
{
    public partial class VorlagenPostenDlg : Form
    {
        /// <summary>
        /// The path service supplies the template folder, the settings service loads and saves the
        /// program data holding the template items, and the form opener shows the stock and edit
        /// dialogs modally.
        /// </summary>
        private readonly IPathService _pathService;
        private readonly IAdrPrgService _adrPrgService;
        private readonly IFormOpener _formOpener;

        public VorlagenPostenDlg(IPathService pathService, IAdrPrgService adrPrgService, IFormOpener formOpener)
        {
            _pathService = pathService;
            _adrPrgService = adrPrgService;
            _formOpener = formOpener;
            InitializeComponent();
        }

        private async void VorlagenPostenDlg_Load(object sender, EventArgs e)
        {
            await LoadData();
        }

        /// <summary>
        /// Rebuilds the combo box and grid from scratch. The previous selection is kept by name if
        /// that file still exists, otherwise the first file is selected; for example, a previous
        /// "B" now at index 2 gives index 2, and a deleted "B" gives index 0.
        /// </summary>
        private async Task LoadData()
        {
            var adrPrg = await _adrPrgService.Get();
            var prev = vorlageComboBox.SelectedItem?.ToString();
            vorlageComboBox.Items.Clear();
            foreach(var file in _pathService.RechVorlagenPfad.GetFiles("*", SearchOption.TopDirectoryOnly))
            {
                vorlageComboBox.Items.Add(file.Filename);
            }

            if(vorlageComboBox.Items.Count > 0)
            {
                var idx = prev != null ? vorlageComboBox.Items.IndexOf(prev) : -1;
                vorlageComboBox.SelectedIndex = idx >= 0 ? idx : 0;
            }

            // With an empty folder nothing is selected, so the empty string becomes the lookup
            // key.
            var sel = vorlageComboBox.SelectedItem?.ToString() ?? "";

            postenView.Rows.Clear();
            if(adrPrg.VorlagePosten.ContainsKey(sel))
            {
                foreach(var i in adrPrg.VorlagePosten[sel])
                {
                    // Columns are filled in the designer's order: article number, text, quantity
                    // and the price formatted by the Geld extension.
                    postenView.Rows.Add(i.ArtNr, i.Text, i.Menge, i.Preis.Geld());   
                }
            }
        }

        /// <summary>
        /// Refills the grid for the newly chosen template, reading the settings again instead of
        /// reusing earlier data.
        /// </summary>
        private async void VorlageComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            var adrPrg = await _adrPrgService.Get();

            var sel = vorlageComboBox.SelectedItem?.ToString() ?? "";

            postenView.Rows.Clear();
            if(adrPrg.VorlagePosten.ContainsKey(sel))
            {
                foreach(var i in adrPrg.VorlagePosten[sel])
                {
                    postenView.Rows.Add(i.ArtNr, i.Text, i.Menge, i.Preis.Geld());   
                }
            }
        }

        private void PostenView_MouseDown(object sender, MouseEventArgs e)
        {
            // The row index is -1 when the click is not on a data row, which decides which menu is
            // shown.
            var r = postenView.HitTest(e.X, e.Y).RowIndex;

            if (e.Button == MouseButtons.Right)
            {
                if (r >= 0)
                {
                    // Moving the current cell to the clicked row makes the edit and remove
                    // handlers, which read CurrentRow, act on the row under the cursor.
                    postenView.CurrentCell = postenView[0, r];
                    var myMenu = new ContextMenuStrip();
                    ToolStripButton itemBearbeiten = new ToolStripButton("&Bearbeiten");
                        itemBearbeiten.Click += MenuItemBearbeiten_Click;
                    myMenu.Items.Add(itemBearbeiten);
                    ToolStripButton itemEinfuegen = new ToolStripButton("&Neu");
                        itemEinfuegen.Click += MenuItemEinfuegen_Click;
                    myMenu.Items.Add(itemEinfuegen);
                    ToolStripButton itemEntfernen = new ToolStripButton("&Entfernen");
                        itemEntfernen.Click += MenuItemEntfernen_Click;
                    myMenu.Items.Add(itemEntfernen);
                    
                    myMenu.Show((Control)sender, ((Control)sender).PointToClient(Cursor.Position));
                }
                else
                {
                    // Over an empty area the current cell is cleared and only insertion is
                    // offered.
                    postenView.CurrentCell = null;
                    var myMenu = new ContextMenuStrip();
                    ToolStripButton itemEinfuegen = new ToolStripButton("&Posten einfügen");
                        itemEinfuegen.Click += MenuItemEinfuegen_Click;
                    myMenu.Items.Add(itemEinfuegen);

                    myMenu.Show((Control)sender, ((Control)sender).PointToClient(Cursor.Position));
                }
            }
        }

        /// <summary>
        /// If the stock dialog returns OK with an article, adds it to the selected template's list,
        /// creating the list first if needed. An article already in the list has its quantity
        /// raised by one, e.g. 3 becomes 4; otherwise a new item with the chosen quantity is
        /// appended.
        /// </summary>
        private async void MenuItemEinfuegen_Click(object? sender, EventArgs e)
        {
            var adrPrg = await _adrPrgService.Get();

            var data = _formOpener.ShowModalFormWithReturnValue<LagerView, bool, LagerView.LagerReturnValue>(true);

            if (data.DialogResult == DialogResult.OK)
            {
                if (data.Data.AktArt != null)
                {
                    var anz = data.Data.Anz;
                    var art = data.Data.AktArt;

                    var sel = vorlageComboBox.SelectedItem?.ToString() ?? "";

                    if (!adrPrg.VorlagePosten.ContainsKey(sel))
                    {
                        adrPrg.VorlagePosten.Add(sel, new List<Posten>());
                    }

                    var p = adrPrg.VorlagePosten[sel].Find(x => x.ArtNr == art.ArtNr);

                    if (p != null)
                    {
                        p.Menge++;
                    }
                    else
                    {
                        p = new Posten(art) { Menge = anz };
                        adrPrg.VorlagePosten[sel].Add(p);
                    }

                    await LoadData();

                    if(postenView.RowCount > 0)
                    {
                        // Selects the last row, where a newly appended item appears.
                        postenView.SetCurrentCell(0, postenView.RowCount-1);
                    }
                }
            }

            // The settings are saved on every path, including when the dialog is cancelled.
            await _adrPrgService.Set(adrPrg);
        }

        /// <summary>
        /// Makes sure the selected template has a list, then needs a current row. The stored item
        /// at that row's index is handed to the edit dialog, and on OK the returned item replaces
        /// it and the grid is reloaded.
        /// </summary>
        private async void MenuItemBearbeiten_Click(object? sender, EventArgs e)
        {
            var adrPrg = await _adrPrgService.Get();

            var sel = vorlageComboBox.SelectedItem?.ToString() ?? "";

            if (!adrPrg.VorlagePosten.ContainsKey(sel))
            {
                adrPrg.VorlagePosten.Add(sel, new List<Posten>());
            }
            await _adrPrgService.Set(adrPrg);
            
            if (postenView.CurrentRow == null)
            {
                MessageBox.Show("Es wurde kein Eintrag ausgewählt.", "Fehlende Auswahl", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            int r = postenView.CurrentRow.Index;

            // Rejects rows whose article number is shorter than two characters after trimming; for
            // example " 7" trims to "7" and is refused.
            if (postenView.Rows[r].Cells[0].Value.ToString()?.Length < 1 || postenView.Rows[r].Cells[0].Value.ToString()?.Trim().Length < 2)
            {
                MessageBox.Show("Vor Bearbeitung eines Auftragspostens muss dieser mit <Einfügen> aus dem Lager übernommen werden.");
                return;
            }
           
            
            var data = _formOpener.ShowModalFormWithReturnValue<LagerBearbeiten, Posten, Posten>(adrPrg.VorlagePosten[sel][r]);

            if (data.DialogResult == DialogResult.OK)
            {
                adrPrg.VorlagePosten[sel][r] = data.Data;
                await _adrPrgService.Set(adrPrg);
                await LoadData();
            }
        }

        /// <summary>
        /// Removes the stored item at the current row's index, saves the settings and reloads the
        /// grid.
        /// </summary>
        private async void MenuItemEntfernen_Click(object? sender, EventArgs e)
        {
            var adrPrg = await _adrPrgService.Get();

            var sel = vorlageComboBox.SelectedItem?.ToString() ?? "";

            if (!adrPrg.VorlagePosten.ContainsKey(sel))
            {
                adrPrg.VorlagePosten.Add(sel, new List<Posten>());
            }
            await _adrPrgService.Set(adrPrg);
            
            if (postenView.CurrentRow == null)
            {
                MessageBox.Show("Es wurde kein Eintrag ausgewählt.", "Fehlende Auswahl", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            int r = postenView.CurrentRow.Index;

            if (adrPrg.VorlagePosten[sel].Count >= r)
            {
                adrPrg.VorlagePosten[sel].RemoveAt(r);
                await _adrPrgService.Set(adrPrg);
                await LoadData();
            }
        }

        private void LinkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            MessageBox.Show("In diesem Dialog können Vorlagen Posten zugeordnet werden. Dies ist wichtig falls die Rechnung über <Vorlage> erstellt wird, da ansonsten keine möglichkeit besteht den zugehörigen Posten abzuspeichern.",
                            "Zuordnung",
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Each menu action has already saved its change, so closing needs no extra save.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
