/*
 * Shows a dialog with a list of check boxes that lets the user pick entries from a given list, and
 * returns the checked entries. InitAndShowForm stores the list and the preselection before
 * ShowDialog, and the Load handler reads both fields, so this order is required. Pressing OK
 * collects the checked items into _output, which is returned together with the dialog result.
 */
namespace CalriRo;
using BaseForms;
using BaseForms.Services;

public partial class FilterDlg : MyForm, IFormInitWithReturnValue<FilterDlg.FilterDlgArgs, List<string>> {
    private readonly List<string> _output;
    private List<string> _collection;
    private List<string>  _selected;

    public class FilterDlgArgs {
        public FilterDlgArgs(List<string> collection, List<string> selected, string text) {
            Collection = collection;
            Selected = selected;
            Text = text;
        }

        public List<string> Collection { get; }
        public List<string> Selected { get; }
        public string Text { get; }
    }

    public FilterDlg() {
        InitializeComponent();
        _output = new List<string>();
        _collection = new List<string>();
        _selected = new List<string>();
    }

    public CustomDialogResult<List<string>> InitAndShowForm(FilterDlgArgs pos) {
        _collection = pos.Collection;
        _selected = pos.Selected;
        if (!string.IsNullOrEmpty(pos.Text)) {
            Text = pos.Text;
        }
        // The list gets 17 pixels per entry, capped by its maximum height of 500. With 6 entries
        // the list is 102 pixels high, the form 182, and the button sits 5 pixels below the list.
        checkedListBox1.Height = 17 * pos.Collection.Count;
        Height = checkedListBox1.Height + 80;
        okButton.Top = checkedListBox1.Bottom + 5;
        return new CustomDialogResult<List<string>>(ShowDialog(), _output);
    }

    private void FilterDlg_Load(object sender, EventArgs e) {
        foreach (var col in _collection) {
            checkedListBox1.Items.Add(col, _selected.Contains(col));
        }
    }

    private void OkButton_Click(object sender, EventArgs e) {
        _output.Clear();
        foreach (var item in checkedListBox1.CheckedItems) {
            // An item whose text is null is returned as an empty string.
            _output.Add(item.ToString() ?? "");
        }

        DialogResult = DialogResult.OK;
    }
}
