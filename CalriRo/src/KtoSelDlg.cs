/*
 * Lets the user pick an account number. The list shows either the account plan from the accounts
 * service or a fixed account-frame table, chosen by a master-data value, and the user can filter
 * it, rename account texts inline and open an account for editing. InitAndShowForm stores the
 * preselected number and initial filter before ShowDialog. Load then fills the table, Shown moves
 * to the row holding that number, and OkButton_Click or FormClosing write the chosen row back into
 * _ktoNr. The grid is bound to one DataTable whose DefaultView row filter is rewritten whenever
 * the filter text changes or the view is reloaded. Enter, Escape and the OK button's visibility
 * steer the keyboard handling shared by the grid, the filter box and the form.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using BaseForms;
using BaseForms.Services;
using ZalnoMex;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using ZalnoMex.Objects;
using Utilities.Extension;

namespace CalriRo
{
    /// <summary>
    /// The long in the returned result is _ktoNr, paired with the dialog result from ShowDialog.
    /// </summary>
    public class KtoSelDlg : MyForm, IFormInitWithReturnValue<KtoSelDlg.KtoSelDlgArgs, long>
    {
        /// <summary>
        /// Created once and only cleared and refilled on reload, so the grid and Filter always work
        /// on the same DefaultView.
        /// </summary>
        private readonly DataTable _table;
        private readonly IFormOpener _formOpener;
        private readonly IStammdatenService _stammdatenService;
        private readonly IKontenService _kontenService;
        /// <summary>
        /// Holds the preselected account on entry and the account to return on exit; OkButton_Click
        /// and FormClosing overwrite it.
        /// </summary>
        private long _ktoNr;

        private IContainer components;
        private MyDataGridView dataGridView1;
        private Button closeButton;
        private Button print;
        private Button okButton;
        private TextBox filterTextBox;
        private Label label1;
        private GroupBox groupBox1;
        private RadioButton krRadioButton;
        private RadioButton kpRadioButton;

        public KtoSelDlg(IFormOpener formOpener, IKontenService kontenService,
            IStammdatenService stammdatenService)
        {
            _formOpener = formOpener;
            _kontenService = kontenService;
            _stammdatenService = stammdatenService;
            InitializeComponent();
            _table = new DataTable();
            // Column order matters: the code reads cell 0 as the account number and cell 1 as the
            // text.
            var col = new DataColumn { Caption = @"Kto", ColumnName = @"kto", DataType = typeof(long) };
            _table.Columns.Add(col);
            col = new DataColumn { Caption = @"Text", ColumnName = @"text", DataType = typeof(string) };
            _table.Columns.Add(col);
        }

        public CustomDialogResult<long> InitAndShowForm(KtoSelDlgArgs pos)
        {
            // Pre-selects this account and is returned unchanged if no row gets selected.
            _ktoNr = pos.Kto;
            // Without selection mode, the OK button is hidden, which also turns off
            // Enter-to-accept.
            if (!pos.Select)
            {
                okButton.Visible = false;
            }

            if (!string.IsNullOrEmpty(pos.Search))
            {
                // Set before ShowDialog so that the Load handler filters the list with it.
                filterTextBox.Text = pos.Search;
            }
            // ShowDialog blocks until the dialog closes, so _ktoNr here already holds whatever
            // FormClosing wrote.
            return new CustomDialogResult<long>(ShowDialog(), _ktoNr);
        }

        /// <summary>
        /// Load fires inside ShowDialog, after InitAndShowForm has set the filter text, so the
        /// first fill is already filtered.
        /// </summary>
        private async void KtoSelDlg_Load(object sender, EventArgs e)
        {
            await UpdateGridView();
        }

        private async Task UpdateGridView()
        {
            var fst = await _stammdatenService.GetFst();
            // Detaches the grid while the table is emptied and refilled, then rebinds it below.
            dataGridView1.DataSource = null;
            _table.Rows.Clear();
            if (kpRadioButton.Checked)
            {
                // Each account contributes its number and text; the DataTable converts Nummer to
                // the long column.
                var konten = await _kontenService.GetKonten();
                foreach (var kto in konten)
                {
                    _table.Rows.Add(kto.Nummer, kto.Text);
                }
            }
            else
            {
                // Any value other than 3 selects Ktr04.
                var ktr = fst.Ktr == 3 ? KtrTab.Ktr03 : KtrTab.Ktr04;
                foreach (var ktrEntry in ktr)
                {
                    // For frame entries the Von value fills the number column, so selection
                    // returns that value.
                    _table.Rows.Add(ktrEntry.Von, ktrEntry.Text);
                }
            }

            // Widths and read-only are set after rebinding; column 0 stays read-only so that only
            // the text can be edited inline.
            dataGridView1.DataSource = _table;
            dataGridView1.Columns[0].Width = 50;
            dataGridView1.CellBorderStyle = DataGridViewCellBorderStyle.None;
            // The text column takes the rest of the grid width, for example 240 - 50 = 190 at the
            // designed size.
            dataGridView1.Columns[1].Width = dataGridView1.Width - dataGridView1.Columns[0].Width;
            dataGridView1.Columns[0].ReadOnly = true;

            // Reapplies the current filter text to the refilled table.
            Filter();

            if (!string.IsNullOrEmpty(filterTextBox.Text))
            {
                filterTextBox.Focus();
                filterTextBox.SelectionLength = 0;
                filterTextBox.SelectionStart = filterTextBox.TextLength;
            }
        }

        private void Close_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private async void DataGridView1_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // The handler is async void, so every failure has to be caught here and shown
                // instead of escaping.
                var konto = await _kontenService.GetKto(GetKtoNummer(e.RowIndex));
                if (konto != null)
                {                    
                    // UpdateKonto runs only when SetKontoText succeeds.
                    await konto.SetKontoText(dataGridView1[1, e.RowIndex].Value.ToString() ?? "").OnSuccessAsync(x => _kontenService.UpdateKonto(konto.Id, x));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, @"Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }


        }

        /// <summary>
        /// Returns 0 instead of throwing when the cell is not a long or the row index is invalid.
        /// </summary>
        private long GetKtoNummer(int rowIndex)
        {
            try
            {
                return (long)dataGridView1[0, rowIndex].Value;
            }
            catch
            {
                return 0;
            }
        }

        private void DataGridView1_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            // Colours every visible row by its position on screen rather than its data index, so
            // the bands stay fixed to the top while the grid scrolls.
            var rows = dataGridView1.DisplayedRowCount(true);
            var first = dataGridView1.FirstDisplayedScrollingRowIndex;
            for (var i = 0; i < rows; i++)
            {
                // Rows are shaded in bands of two counted from the first displayed row: i = 0,1
                // white, i = 2,3 light blue, i = 4,5 white.
                dataGridView1.Rows[i + first].DefaultCellStyle.BackColor = i % 4 / 2 == 0
                    ? System.Drawing.Color.White
                    : System.Drawing.Color.LightBlue;
            }
        }

        private void Print_Click(object sender, EventArgs e)
        {
            _formOpener.ShowModalForm<KtoRahmenPrintDlg>();
        }

        /// <summary>
        /// Runs on every close, including Cancel, so the returned number is the selected row
        /// whenever one is selected. Callers must check the dialog result.
        /// </summary>
        private void KtoStmDat_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (dataGridView1.SelectedRows.Count > 0)
            {
                _ktoNr = dataGridView1.SelectedRows[0].Cells["Kto"].Value.ToInt64();
            }
        }

        private async void DataGridView1_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Header double-clicks have RowIndex -1 and are ignored here.
            if (e.RowIndex < 0 || e.RowIndex >= dataGridView1.RowCount) return;
            try
            {
                var kto = await _kontenService.GetKto((long)dataGridView1[0, e.RowIndex].Value);
                if (kto != null)
                {
                    // Opens the account fetched from the service, not the grid row, in a modal
                    // edit form.
                    _formOpener.ShowModalForm<KtoEdit, Kto>(kto);
                }
            }
            catch
            {
                MessageBox.Show("Fehler beim Holen des Kontos", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            

        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            // the current row where the grid selected none (Mono's grid does not select the first)
            var row = dataGridView1.SelectedRows.Count > 0 ? dataGridView1.SelectedRows[0] : dataGridView1.CurrentRow;
            if (row != null)
            {
                // Cell 0 is the account number column.
                _ktoNr = row.Cells[0].Value.ToInt64();
                DialogResult = DialogResult.OK;
            }
        }


        private void KtoStmDat_Shown(object sender, EventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(filterTextBox.Text))
            {
                filterTextBox.Focus();
                filterTextBox.SelectionLength = 0;
                filterTextBox.SelectionStart = filterTextBox.TextLength;
            }
            // If no row holds _ktoNr, the index falls back to row 0.
            var prev = 0;
            if (_ktoNr > 0)
            {
                // Only the rows the grid shows are searched, so an account hidden by the initial
                // filter falls back to row 0.
                prev = dataGridView1.Rows.Cast<DataGridViewRow>()
                    .FirstOrDefault(r => r.Cells["Kto"].Value.ToInt64() == _ktoNr)?.Index ?? 0;
            }
            prev = prev < 0 ? 0 : prev;
            // With zero rows, even index 0 is out of range, so an empty list skips selection.
            if (prev < dataGridView1.RowCount)
            {
                dataGridView1.ClearSelection();
                dataGridView1.SetCurrentCell(0,prev);
                dataGridView1.SetFirstDisplayedScrollingRowIndex(prev);
            }
        }

        private void Filter()
        {
            // Example: "50%" becomes "50[%]" and "O'Neil" becomes "O''Neil", so the text can sit
            // inside the quoted LIKE patterns below.
            var search = EscapeLikeValue(filterTextBox.Text);
            // The account number is matched only as a prefix (for example "12" finds 1200 but not
            // 4120), while the text is matched anywhere; the search text is inserted into the
            // expression only after escaping.
            var filter = $"Convert(kto,System.String) LIKE '{search}*' OR text LIKE '*{search}*'";
            // Makes both LIKE tests case-insensitive, so "bank" matches "Bank".
            _table.CaseSensitive = false;
            _table.DefaultView.RowFilter = filter;
        }

        /// <summary>
        /// Makes user input literal for a DataView RowFilter LIKE: '[', ']', '*' and '%' are
        /// wrapped in brackets and a single quote is doubled. Null becomes an empty string, which
        /// matches every row.
        /// </summary>
        private static string EscapeLikeValue(string value)
        {
            var sb = new StringBuilder();
            // Each special character is wrapped or doubled on its own, and every other character
            // is copied unchanged.
            foreach (var c in value ?? "")
            {
                switch (c)
                {
                    case '[':
                    case ']':
                    case '*':
                    case '%':
                        sb.Append('[').Append(c).Append(']');
                        break;
                    case '\'':
                        sb.Append("''");
                        break;
                    default:
                        sb.Append(c);
                        break;
                }
            }
            return sb.ToString();
        }

        private void FilterTextBox_TextChanged(object sender, EventArgs e)
        {
            // Runs on every keystroke and on programmatic changes such as the preset search or
            // Escape clearing the box.
            Filter();
        }

        private void DataGridView1_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Swallows the Enter character so it never reaches the grid's default handling.
            if (e.KeyChar == 13)
            {
                e.Handled = true;
            }
        }

        private void DataGridView1_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyData equals Keys.Enter only without modifier keys, so Shift+Enter and similar
            // combinations pass through.
            if (e.KeyData == Keys.Enter)
            {
                // Enter accepts only in selection mode; otherwise it is consumed and does nothing.
                if (okButton.Visible)
                {
                    okButton.PerformClick();
                }

                e.Handled = true;
            }

            // Escape is checked on every key, independent of the Enter branch.
            EscapePressed(e);
        }


        private void FilterTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Same Enter handling as the grid, so typing a filter and pressing Enter accepts the
            // current row.
            if (e.KeyData == Keys.Enter)
            {
                if (okButton.Visible)
                {
                    okButton.PerformClick();
                }

                e.Handled = true;
            }

            EscapePressed(e);
        }

        private void KtoStmDat_KeyDown(object sender, KeyEventArgs e)
        {
            // Form-level keys share the same two-step Escape behaviour as the grid and filter box.
            EscapePressed(e);
        }

        /// <summary>
        /// The first Escape clears a non-empty filter, and a second Escape closes the dialog.
        /// </summary>
        private void EscapePressed(KeyEventArgs e)
        {
            if (e.KeyData != Keys.Escape) return;
            if (filterTextBox.Text == "")
            {
                // Close_Click sets Cancel, which ends the modal dialog, and FormClosing still
                // records any selected row.
                closeButton.PerformClick();
            }
            else
            {
                // Clearing the text raises TextChanged, which reapplies an empty filter and shows
                // all rows again.
                filterTextBox.Text = "";
            }
        }

        /// <summary>
        /// Only this button is wired, and CheckedChanged fires on both check and uncheck, so each
        /// switch of view reloads once.
        /// </summary>
        private async void KpRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // kpRadioButton starts checked, so selecting the frame view unchecks it and triggers
            // this reload.
            await UpdateGridView();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(KtoSelDlg));
            closeButton = new Button();
            print = new Button();
            okButton = new Button();
            filterTextBox = new TextBox();
            label1 = new Label();
            groupBox1 = new GroupBox();
            krRadioButton = new RadioButton();
            kpRadioButton = new RadioButton();
            dataGridView1 = new MyDataGridView();
            groupBox1.SuspendLayout();
            ((ISupportInitialize)dataGridView1).BeginInit();
            SuspendLayout();
            // 
            // closeButton
            // 
            closeButton.Location = new Point(281, 409);
            closeButton.Name = "closeButton";
            closeButton.Size = new Size(87, 23);
            closeButton.TabIndex = 4;
            closeButton.Text = "Schließen";
            closeButton.UseVisualStyleBackColor = true;
            closeButton.Click += Close_Click;
            // 
            // print
            // 
            print.Location = new Point(282, 262);
            print.Name = "print";
            print.Size = new Size(86, 23);
            print.TabIndex = 5;
            print.Text = "Drucken";
            print.UseVisualStyleBackColor = true;
            print.Click += Print_Click;
            // 
            // okButton
            // 
            okButton.Location = new Point(281, 380);
            okButton.Name = "okButton";
            okButton.Size = new Size(87, 23);
            okButton.TabIndex = 6;
            okButton.Text = "Übernehmen";
            okButton.UseVisualStyleBackColor = true;
            okButton.Click += OkButton_Click;
            // 
            // filterTextBox
            // 
            filterTextBox.Location = new Point(259, 31);
            filterTextBox.Name = "filterTextBox";
            filterTextBox.Size = new Size(113, 20);
            filterTextBox.TabIndex = 9;
            filterTextBox.TextChanged += FilterTextBox_TextChanged;
            filterTextBox.KeyDown += FilterTextBox_KeyDown;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(264, 13);
            label1.Name = "label1";
            label1.Size = new Size(32, 13);
            label1.TabIndex = 10;
            label1.Text = "Filter:";
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(krRadioButton);
            groupBox1.Controls.Add(kpRadioButton);
            groupBox1.Location = new Point(267, 68);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(105, 76);
            groupBox1.TabIndex = 11;
            groupBox1.TabStop = false;
            groupBox1.Text = "Ansicht (F3)";
            // 
            // krRadioButton
            // 
            krRadioButton.AutoSize = true;
            krRadioButton.Location = new Point(7, 43);
            krRadioButton.Name = "krRadioButton";
            krRadioButton.Size = new Size(94, 17);
            krRadioButton.TabIndex = 1;
            krRadioButton.Text = "Kontenrahmen";
            krRadioButton.UseVisualStyleBackColor = true;
            // 
            // kpRadioButton
            // 
            kpRadioButton.AutoSize = true;
            kpRadioButton.Checked = true;
            kpRadioButton.Location = new Point(7, 20);
            kpRadioButton.Name = "kpRadioButton";
            kpRadioButton.Size = new Size(79, 17);
            kpRadioButton.TabIndex = 0;
            kpRadioButton.TabStop = true;
            kpRadioButton.Text = "Kontenplan";
            kpRadioButton.UseVisualStyleBackColor = true;
            kpRadioButton.CheckedChanged += KpRadioButton_CheckedChanged;
            // 
            // dataGridView1
            // 
            dataGridView1.AllowUserToAddRows = false;
            dataGridView1.AllowUserToDeleteRows = false;
            dataGridView1.AllowUserToResizeColumns = false;
            dataGridView1.AllowUserToResizeRows = false;
            dataGridView1.AlternatingRowStyle = false;
            dataGridView1.AlternatingRowStyleColor = SystemColors.AppWorkspace;
            dataGridView1.BackgroundColor = SystemColors.Info;
            dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView1.ColumnHeadersVisible = false;
            dataGridView1.DoubleValueHidingColumns = (System.Collections.Generic.List<string>)resources.GetObject("dataGridView1.DoubleValueHidingColumns");
            dataGridView1.Location = new Point(13, 13);
            dataGridView1.MultiSelect = false;
            dataGridView1.Name = "dataGridView1";
            dataGridView1.RowHeadersVisible = false;
            dataGridView1.ScrollBars = ScrollBars.Vertical;
            dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridView1.Size = new Size(240, 419);
            dataGridView1.TabIndex = 0;
            dataGridView1.CellEndEdit += DataGridView1_CellEndEdit;
            dataGridView1.CellMouseDoubleClick += DataGridView1_CellMouseDoubleClick;
            dataGridView1.RowPrePaint += DataGridView1_RowPrePaint;
            dataGridView1.KeyDown += DataGridView1_KeyDown;
            dataGridView1.KeyPress += DataGridView1_KeyPress;
            // 
            // KtoSelDlg
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(384, 447);
            Controls.Add(groupBox1);
            Controls.Add(label1);
            Controls.Add(filterTextBox);
            Controls.Add(okButton);
            Controls.Add(print);
            Controls.Add(closeButton);
            Controls.Add(dataGridView1);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "KtoSelDlg";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Konten einrichten/beschriften";
            FormClosing += KtoStmDat_FormClosing;
            Load += KtoSelDlg_Load;
            Shown += KtoStmDat_Shown;
            KeyDown += KtoStmDat_KeyDown;
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ((ISupportInitialize)dataGridView1).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Kto is the account to preselect, Select shows the OK button, and Search is the initial
        /// filter text.
        /// </summary>
        public class KtoSelDlgArgs
        {
            public KtoSelDlgArgs(long kto, bool select, string search = "")
            {
                Kto = kto;
                Select = select;
                Search = search;
            }

            public long Kto { get; }

            public bool Select { get; }

            public string Search { get; }
        }
    }
}
