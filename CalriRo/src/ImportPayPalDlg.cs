/*
 * Edits the table that maps each PayPal transaction type to two account numbers, which is kept in
 * the parameters of IParamService. On load, the grid gets one row per mapping. On Importieren, the
 * mapping is rebuilt from the grid, the whole parameter object is written back, and the dialog
 * then closes with OK.
 */
using BaseForms;
using ZalnoMex.Interfaces;
using Utilities.Extension;

namespace CalriRo;

/// <summary>
/// Formular zum Import von PayPal-Tansaktionen
/// </summary>
public partial class ImportPayPalDlg : MyForm
{
    private readonly IParamService _paramService;

    /// <param name="paramService"></param>
    public ImportPayPalDlg(IParamService paramService)
    {
        _paramService = paramService;
        InitializeComponent();
    }

    private async void ImportPayPalDlg_Load(object sender, EventArgs e)
    {
        await LoadData();
    }

    private async void OkButton_Click(object sender, EventArgs e)
    {
        await SaveData();
        // This is set only after the save has finished, so the caller sees OK only once the new
        // mapping is stored.
        DialogResult = DialogResult.OK;
    }

    private void ZuordnungLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        MessageBox.Show(
            "Ordnet jedem angegebenen PayPal-Transaktionstyp ein Konto und Gegenkonto zu. Dies ist erforderlich, da ansonsten kein Konto enthalten ist.");
    }

    private void CancelButton_Click(object sender, EventArgs e)
    {
        DialogResult = DialogResult.Cancel;
    }

    /// <summary>
    /// Laden der param und befuellung der Tabelle
    /// </summary>
    private async Task LoadData()
    {
        var param = await _paramService.Get();

        myDataGridView1.Rows.Clear();
        foreach (var s in param.PaypalZuordnung.Keys)
        {
            // Item1 goes into the GgKto column and Item2 into the Konto column, and SaveData reads
            // them back from the same columns.
            myDataGridView1.Rows.Add(s, param.PaypalZuordnung[s].Item1, param.PaypalZuordnung[s].Item2);
        }
    }

    /// <summary>
    /// Speichern der Daten aus der Tabelle in die param
    /// </summary>
    private async Task SaveData()
    {
        var param = await _paramService.Get();

        // Because the mapping is cleared first, rows that were deleted from the grid are dropped
        // from the saved mapping.
        param.PaypalZuordnung.Clear();
        foreach (DataGridViewRow row in myDataGridView1.Rows)
        {
            // Rows whose type cell is empty are skipped.
            if (row.Cells[0].Value != null)
            {
                string s = row.Cells[0].Value.ToString()!;
                var    neu =
                    new Tuple<long, long>(
                        row.Cells[1].Value.ToInt64(),
                        row.Cells[2].Value.ToInt64());

                if (!string.IsNullOrEmpty(s))
                {
                    // If two rows share a type, the later row wins. For example, two rows named
                    // Zahlung leave only the account numbers of the second one.
                    if (param.PaypalZuordnung.ContainsKey(s))
                    {
                        param.PaypalZuordnung[s] = neu;
                    }
                    else
                    {
                        param.PaypalZuordnung.Add(s, neu);
                    }
                }
            }
        }

        await _paramService.Set(param);
    }
}
