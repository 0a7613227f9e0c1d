/*
 * Restores a client's data file from one of its dated backups. InitAndShowForm lists the backup
 * files whose names match the client and fiscal year, turns the six-digit date after the last
 * hyphen into a display date, and keeps only the files whose date parses, in the same order as the
 * combo box entries. On Öffnen the current data file is moved aside as an "old" copy on the first
 * attempt, the chosen backup is copied into its place, and the client is loaded again; on failure
 * the user may pick another backup or quit the application.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BaseForms.Services;
using ZalnoMex.Interfaces;
using Utilities;
using Help = Utilities.Help;
using Utilities.Extension;
using Utilities.Interfaces;
using Utilities.Results;

namespace CalriRo
{
    public partial class BackupLoadDlg : Form, IFormInit<(string nr, int wj)>
    {
        private readonly IMandantSelectionService _mandantSelectionService;
        private readonly IMandantPathService _mandPathService;
        private readonly IPathService _pathService;
        private string _selectedNr;
        private int _selectedWj;
        /// <summary>
        /// Kept index-aligned with comboBox1.Items, so the selected index addresses the matching
        /// file.
        /// </summary>
        private List<ICustomPath> _files;
        /// <summary>
        /// Set once the original data file has been moved to its "old" name, so later attempts do
        /// not overwrite that copy.
        /// </summary>
        private bool _originalSaved;

        public BackupLoadDlg(IMandantPathService mandPathService, IMandantSelectionService mandantSelectionService,
            IPathService pathService)
        {
            _mandPathService = mandPathService;
            _mandantSelectionService = mandantSelectionService;
            _pathService = pathService;
            InitializeComponent();
            _files = new List<ICustomPath>();
            _selectedNr = "";
        }

        public DialogResult InitAndShowForm((string nr, int wj) data)
        {
            _selectedNr = data.nr;
            _selectedWj = data.wj;
            var filename = Help.GetManFilePath(_pathService.Create(), _selectedNr, _selectedWj).FilenameWithouExtension;
            _files = _mandPathService.GetBackupPfad(_selectedNr)
                .GetFiles("*", SearchOption.TopDirectoryOnly)
                .Where(x => !x.IsEmpty() && x.Filename.StartsWith("up" + filename) && x.Extension == ".dat")
                .ToList();
            // Reverses the order of the list as returned by GetFiles.
            _files.Reverse();

            // Takes six characters after the last hyphen; with no hyphen LastIndexOf gives -1, so
            // the text starts at index 0 with "up" and fails the digit check. Example: a name
            // ending "-240315" yields "240315".
            var list = _files.Select(x => x.Filename).
                Select(f => f.
                    SubstringSafe(f.LastIndexOf("-", StringComparison.Ordinal) + 1, 6));
            var validFiles = new List<ICustomPath>();
            var fileIndex = 0;
            foreach (var i in list)
            {
                // Advances for every entry, valid or not, because list is projected from _files in
                // the same order.
                var file = _files[fileIndex++];
                if (i.Length == 6 && i.ContainsOnlyNumbers())
                {
                    try
                    {
                        // Example: "240315" parses as 15 March 2024; a six-digit string that is no
                        // real date, such as "241340", throws and the file is skipped.
                        var d = DateTime.ParseExact(i, "yyMMdd", CultureInfo.InvariantCulture);
                        comboBox1.Items.Add(d.ToShortDateString());
                        validFiles.Add(file);
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }

            // Only the files that produced a combo box entry remain.
            _files = validFiles;

            if (comboBox1.Items.Count > 0) comboBox1.SelectedIndex = 0;

            if (_files.Count == 0)
            {
                MessageBox.Show(@"Keine Backup-Daten vorhanden.");
                DialogResult = DialogResult.Cancel;
            }

            okButton.Focus();
            return ShowDialog();
        }

        private async void OkButton_Click(object sender, EventArgs e)
        {
            // Guards against no selection, which happens when no backup file was found.
            if (comboBox1.SelectedIndex < 0 || comboBox1.SelectedIndex >= _files.Count) return;
            var currentFile = _files[comboBox1.SelectedIndex];
            var orginal = _mandPathService.GetManFilePath(_selectedNr, _selectedWj);
            // Same folder and extension with "old" appended to the name, e.g. "abc.dat" becomes
            // "abcold.dat".
            var orginalSafe = orginal.Directory.Append(orginal.FilenameWithouExtension + "old" + orginal.Extension);
            // On a later attempt the "old" file already holds the previous data and is kept; the
            // failed restore is deleted instead.
            if (!_originalSaved)
            {
                // Any earlier "old" copy is removed first so the move has a free target name.
                orginalSafe.Delete();
                orginal.MoveTo(orginalSafe);
                _originalSaved = true;
            }
            else
            {
                orginal.Delete();
            }
            currentFile.Copy(orginal, false);

            var r = await _mandantSelectionService.SetSelectedMandant(_selectedNr, _selectedWj);
            if (r.Success)
            {
                // Setting DialogResult closes the modal dialog and returns OK to the caller.
                DialogResult = DialogResult.OK;
            }
            else
            {
                var erg = MessageBox.Show(@"Fehler beim Laden der Backup-Daten aufgetreten. Wollen Sie eine andere " +
                                          @"Backup-Datei laden?",
                    "Laden Fehlgeschlagen", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (erg == DialogResult.No)
                {
                    // Ends the whole application; answering Yes leaves this dialog open for
                    // another choice.
                    Application.Exit();
                }
            }
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
    }
}
