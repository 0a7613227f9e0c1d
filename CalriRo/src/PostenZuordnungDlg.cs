/*
 * Lets the user assign a Bilanz or GuV item number to each account in a virtual-mode grid.
 * InitAndShowForm sets the mode before ShowDialog; the Load handler and both radio buttons then
 * call LoadData, which rebuilds _buffer from the account service. The grid reads its cells from
 * _buffer on demand. An edit in the item column is applied to the account through the setter for
 * the current mode, persisted with UpdateKonto and written back into _buffer. The back button
 * calls Save on the Fibu data service before closing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using BaseForms;
using BaseForms.Services;
using ZalnoMex.Interfaces;
using Utilities.Enums;
using Utilities.Extension;

namespace CalriRo;

public partial class PostenZuordnungDlg : Form, IFormInit<PostenZuornungMode>
{
    private readonly IStammdatenService _stammdatenService;
    private readonly IKontenService _kontenService;
    private readonly IFibuDataService _fibuDataService;
    /// <summary>
    /// One entry per grid row: account number, text and assigned item, all as strings; null until
    /// the first load.
    /// </summary>
    private List<(string, string, string)>? _buffer;

    private PostenZuornungMode _mode;

    public PostenZuordnungDlg(IKontenService kontenService, IFibuDataService fibuDataService,
        IStammdatenService stammdatenService)
    {
        _kontenService = kontenService;
        _fibuDataService = fibuDataService;
        _stammdatenService = stammdatenService;

        InitializeComponent();
    }

    public DialogResult InitAndShowForm(PostenZuornungMode data)
    {
        // The mode must be set before ShowDialog, because the Load event runs LoadData, which
        // switches on it.
        _mode = data;
        return ShowDialog();
    }

    private async void PostenZuordnungDlg_Load(object sender, EventArgs e)
    {
        await LoadData();
    }

    private async Task LoadData()
    {
        // The grid is emptied while the data is fetched across the awaits below, so it has no rows
        // pointing into the old buffer.
        gridView.RowCount = 0;

        var fst = await _stammdatenService.GetFst();
        switch (_mode)
        {
            case PostenZuornungMode.BilanzPosten:
                var konten = await _kontenService.GetKonten();
                // Only accounts that ZalnoMex.Ktr.IsSach accepts for the configured digit count are
                // listed. A Bil of 0 shows as an empty cell.
                _buffer = konten.Where(x => ZalnoMex.Ktr.IsSach(x.Nummer, fst.Stellen))
                    .Select(x => (x.Nummer.ToString(), x.Text, x.Bil != 0 ? x.Bil.ToString() : "")).ToList();
                Text = "Bilanzposten zuordnen";
                // If this button was not already checked, setting it raises CheckedChanged, whose
                // handler sets the same mode and runs LoadData a second time.
                bilanzRadioButton.Checked = true;
                break;

            case PostenZuornungMode.GuVPosten:
                konten = await _kontenService.GetKonten();
                _buffer = konten.Where(x => ZalnoMex.Ktr.IsSach(x.Nummer, fst.Stellen))
                    .Select(x => (x.Nummer.ToString(), x.Text, x.Guv != 0 ? x.Guv.ToString() : "")).ToList();
                Text = "GuV-Posten zuordnen";
                guvRadioButton.Checked = true;
                break;

            default:
                _buffer = new List<(string, string, string)>();
                break;
        }

        // RowCount is set only after the buffer is complete, so every row index the grid requests
        // maps into _buffer.
        gridView.RowCount = _buffer.Count;
        gridView.Refresh();
    }

    private void BackButton_Click(object sender, EventArgs e)
    {
        _fibuDataService.Save();
        Close();
    }


    #region DataGridView Events

    private void GridView_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
    {
        // The grid may ask for header cells (index -1) or for rows left over from before a reload;
        // both get no value.
        if (e.RowIndex < 0 || _buffer is null || e.RowIndex >= _buffer.Count)
        {
            return;
        }

        var item = _buffer[e.RowIndex];
        e.Value = e.ColumnIndex switch
        {
            0 => item.Item1,
            1 => item.Item2,
            2 => item.Item3,
            _ => ""
        };
    }

    private async void GridView_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
    {
        if (e.RowIndex < 0 || e.RowIndex >= gridView.RowCount)
        {
            return;
        }

        // Only column 2 (posten) is editable; the other columns are read-only.
        if (e.ColumnIndex != 2)
        {
            return;
        }

        var pos = e.Value.ToInt64();
        // The account number comes from column 0, which in virtual mode the grid reads from
        // _buffer.
        var ktoNr = gridView.Rows[e.RowIndex].Cells[0].Value.ToInt64();
        var kto = await _kontenService.GetKto(ktoNr);
        if (kto is null)
        {
            return;
        }

        // Any other mode gives a failed result, so the error branch shows a message and nothing is
        // saved.
        var result = _mode switch
        {
            PostenZuornungMode.BilanzPosten => kto.SetKontoBil(pos, true),
            PostenZuornungMode.GuVPosten => kto.SetKontoGuv(pos),
            _ => Utilities.Results.Result.Fail<string>("Ungültiger Index")
        };

        await result.BiBindAsync(
            async value =>
            {
                await _kontenService.UpdateKonto(kto.Id, value);
                if (_buffer is not null)
                {
                    // Unlike LoadData, an item of 0 is stored here as "0" rather than as an empty
                    // cell.
                    _buffer[e.RowIndex] = (ktoNr.ToString(), value.Text, pos.ToString());
                }

                gridView.InvalidateRow(e.RowIndex);
            }, error =>
            {
                MessageBox.Show(error, "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
            });
    }

    private async void GuvRadioButton_CheckedChanged(object sender, EventArgs e)
    {
        // CheckedChanged fires both for the button losing the check and for the one gaining it;
        // only the newly checked one reloads.
        if (((RadioButton)sender).Checked)
        {
            _mode = PostenZuornungMode.GuVPosten;
            await LoadData();
        }
    }

    private async void BilanzRadioButton_CheckedChanged(object sender, EventArgs e)
    {
        if (((RadioButton)sender).Checked)
        {
            _mode = PostenZuornungMode.BilanzPosten;
            await LoadData();
        }
    }

    private void GridView_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
    {
        // When a key is pressed with focus in column 0 or 1, the current cell moves to the posten
        // column of the same row, so typing lands in the editable column.
        if (gridView.CurrentCell != null && gridView.CurrentCell.ColumnIndex != 2)
        {
            gridView.SetCurrentCell("posten", gridView.CurrentCell.RowIndex);
        }
    }

    #endregion
}
