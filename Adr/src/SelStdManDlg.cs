/*
 * Lists the client names from the service and returns the one chosen by OK or by double-click,
 * with an empty name unless OK set it.
 */
using BaseForms.Services;
using ZalnoMex.Interfaces;

namespace Adr
{
    /// <summary>
    /// Chooses the standard client of the address program from the client list; returns its name.
    /// </summary>
    public partial class SelStdManDlg : Form, IFormWithReturnValue<string>
    {
        private readonly IMandantenListeService _mandantenListeService;
        private string _mandant = "";

        public SelStdManDlg(IMandantenListeService mandantenListeService)
        {
            _mandantenListeService = mandantenListeService;
            InitializeComponent();
        }

        public CustomDialogResult<string> ShowForm()
        {
            return new CustomDialogResult<string>(ShowDialog(), _mandant);
        }

        private async void SelStdManDlg_Load(object sender, EventArgs e)
        {
            foreach (var m in await _mandantenListeService.GetListe())
            {
                // The list box is sorted, so the names appear in alphabetical order, not in the
                // order of the service.
                mandantenListBox.Items.Add(m.Name);
            }
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            if (mandantenListBox.SelectedItem == null)
            {
                MessageBox.Show("Es wurde kein Mandant ausgewählt.", "Fehlende Auswahl", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The item is the name string itself, so its text is the returned client.
            _mandant = mandantenListBox.SelectedItem.ToString();
            DialogResult = DialogResult.OK;
        }

        private void MandantenListBox_DoubleClick(object sender, EventArgs e)
        {
            // Goes through OkButton_Click, so a double-click with nothing selected shows the same
            // message.
            okButton.PerformClick();
        }
    }
}
