using AdrDb.Models;
using BaseForms.Services;
using Utilities.Extension;

namespace Adr
{
    /// <summary>
    /// Edits one template line; the article number stays, since the line comes from the stock.
    /// </summary>
    public partial class LagerBearbeiten : Form, IFormInitWithReturnValue<Posten, Posten>
    {
        private Posten _posten;

        public LagerBearbeiten()
        {
            InitializeComponent();
        }

        public CustomDialogResult<Posten> InitAndShowForm(Posten posten)
        {
            _posten = posten;
            artNrTextBox.Text = posten.ArtNr;
            textTextBox.Text = posten.Text;
            mengeTextBox.Text = posten.Menge.ToString("0.##", Utilities.Konstanten.CultureInfo);
            preisTextBox.DecimalValue = posten.Preis;
            return new CustomDialogResult<Posten>(ShowDialog(), _posten);
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            // Text that is no number gives 0, as in the amount boxes everywhere.
            _posten = _posten with { Text = textTextBox.Text, Menge = mengeTextBox.Text.ToDecimal(), Preis = preisTextBox.DecimalValue };
            DialogResult = DialogResult.OK;
        }
    }
}
