/*
 * Help dialog that lists each key of the static Hilfe dictionary in a one-column grid and shows
 * the text for the selected key in the read-only text box.
 */
using BaseForms;
using BaseForms.Services;
using static ZalnoMex.HilfeKatalog;

namespace CalriRo;

/// <summary>
/// Hilfeformular
/// </summary>
public partial class HilfeDlg : Form, IFormInit<string>
{
    public HilfeDlg()
    {
        InitializeComponent();
        InitGridView();
    }

    public DialogResult InitAndShowForm(string select)
    {
        if (!string.IsNullOrWhiteSpace(select))
        {
            for (int i = 0; i < myDataGridView1.Rows.Count; i++)
            {
                var item = myDataGridView1.Rows[i];

                // This is an exact, case-sensitive match against the key text. Selecting the row
                // raises SelectionChanged, which fills the text box.
                if (item.Cells[0].Value.ToString() == select)
                {
                    item.Selected = true;
                }
            }
        }

        return ShowDialog();
    }

    /// <summary>
    /// Befüllt myDataGridView1 mit den Keys die im Hilfe(Dict) enthalten sind.
    /// </summary>
    private void InitGridView()
    {
        foreach (var key in Hilfe.Keys)
        {
            myDataGridView1.Rows.Add(key);
        }
    }

    private void MyDataGridView1_SelectionChanged(object sender, EventArgs e)
    {
        if (myDataGridView1.SelectedRows.Count > 0)
        {
            var key = myDataGridView1.SelectedRows[0].Cells[0].Value.ToString() ?? "";
            // A key that is not in the dictionary clears the text box.
            richTextBox1.Text = Hilfe.TryGetValue(key, out var value) ? value : "";
        }
    }
}
