/*
 * Lists the files in the template folder by name, opens the selected one with its associated
 * program, copies new files in through an OpenFileDialog, and opens the template-lines dialog. The
 * list holds only bare file names, so opening and copying rebuild full paths by appending a name
 * to the template folder. The list is reloaded after each successful copy so that it matches the
 * folder.
 */
using BaseForms.Services;
using Utilities.Interfaces;

namespace Adr
{
    /// <summary>
    /// The documents of the address program: the files in the template folder
    /// (IPathService.RechVorlagenPfad), which invoices and letters are made from. They open with
    /// the program the system associates with them; "Vorlagen-Posten" assigns lines to them.
    /// </summary>
    public partial class DocListDlg : Form
    {
        private readonly IPathService _pathService;
        private readonly IFormOpener _formOpener;

        public DocListDlg(IPathService pathService, IFormOpener formOpener)
        {
            _pathService = pathService;
            _formOpener = formOpener;
            InitializeComponent();
        }

        private void DocListDlg_Load(object sender, EventArgs e)
        {
            LoadData();
        }

        private void LoadData()
        {
            docListBox.Items.Clear();
            _pathService.RechVorlagenPfad.CreateDir();
            // Only top-level files are listed, sorted by file name.
            foreach (var file in _pathService.RechVorlagenPfad.GetFiles("*", SearchOption.TopDirectoryOnly).OrderBy(x => x.Filename))
            {
                docListBox.Items.Add(file.Filename);
            }
        }

        private void OpenButton_Click(object sender, EventArgs e)
        {
            if (docListBox.SelectedItem == null)
            {
                MessageBox.Show("Es wurde kein Dokument ausgewählt.", "Fehlende Auswahl", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The selected item is a bare file name, so the path is rebuilt from the template
            // folder.
            _pathService.RechVorlagenPfad.Append(docListBox.SelectedItem.ToString()).StartProcess();
        }

        private void AddButton_Click(object sender, EventArgs e)
        {
            using var dlg = new OpenFileDialog();
            if (dlg.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            // Only the name of the chosen file is kept: a Brief.docx picked from any folder
            // targets Brief.docx in the template folder.
            var ziel = _pathService.RechVorlagenPfad.Append(Path.GetFileName(dlg.FileName));
            // An existing name is refused, so no template is overwritten.
            if (ziel.FileExists())
            {
                MessageBox.Show("Ein Dokument mit diesem Namen ist schon vorhanden.", "Dokument hinzufügen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            _pathService.Create(dlg.FileName).Copy(ziel);
            // Reloading puts the new file in its sorted place.
            LoadData();
        }

        private void PostenButton_Click(object sender, EventArgs e)
        {
            _formOpener.ShowModalForm<VorlagenPostenDlg>();
        }

        private void DocListBox_DoubleClick(object sender, EventArgs e)
        {
            // A double-click goes through the Open button, so the same no-selection check applies.
            openButton.PerformClick();
        }
    }
}
