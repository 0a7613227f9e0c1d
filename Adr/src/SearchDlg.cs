namespace Adr
{
    /// <summary>
    /// Extended address search: the words to find and the fields to look in. SearchInd is the
    /// index of the field choice: 0 all fields, 1 customer number, 2 names, 3 town and postcode,
    /// 4 street, 5 telephone numbers.
    /// </summary>
    public partial class SearchDlg : Form
    {
        public SearchDlg()
        {
            InitializeComponent();
            feldComboBox.SelectedIndex = 0;
        }

        public string Search => searchTextBox.Text.Trim();

        public int SearchInd => feldComboBox.SelectedIndex;
    }
}
