/*
 * Shows the bookings from the booking service in a grid where only the contra account and receipt
 * cells are editable, and writes each edit back by replacing the booking through the service. Load
 * fills the grid. A right-click menu asks for an account or receipt in TextSelDlg, sets
 * _filterMode and then the read-only filter text box, whose TextChanged handler fetches the
 * bookings again and filters them. The back button empties that text to reload everything and
 * scrolls back to the row saved in _displayIndex. Each row keeps its booking Id in hidden column
 * 8, which every handler uses to find the booking again.
 */
using BaseForms;
using BaseForms.Services;
using ZalnoMex.Interfaces;
using Utilities.Extension;

namespace CalriRo;

/// <summary>
/// Modal dialog for correcting contra account and receipt of bookings. ShowForm returns the Id of
/// the booking whose row was last selected, or Guid.Empty.
/// </summary>
public class Mt940BearbeitenDlg : MyForm, IFormWithReturnValue<Guid>
{
    private readonly IFormOpener _formOpener;
    private readonly IBuchungService _buchungService;
    private readonly IStammdatenService _stammdatenService;
    /// <summary>
    /// Index of the first visible row, saved just before a filter is applied and restored by
    /// BackButton_Click; it stays 0 until a filter has been chosen once.
    /// </summary>
    private int _displayIndex;

    /// <summary>
    /// Written by the constructor and by BankGridView_SelectionChanged, and read by ShowForm after
    /// the dialog closes.
    /// </summary>
    private Guid _lastEdited;
    /// <summary>
    /// 0 filters by account and 1 by receipt; for any other value FilterTextBox_TextChanged builds
    /// no list and the grid stays as it is.
    /// </summary>
    private int _filterMode;

    private System.ComponentModel.IContainer components = null;
    private DataGridView bankGridView;
    private Button ok;
    private Button help;
    private TextBox filterTextBox;
    private Label filterLabel;
    private Label label2;
    private Button backButton;
    private DataGridViewTextBoxColumn betragColumn;
    private DataGridViewTextBoxColumn ggkColumn;
    private DataGridViewTextBoxColumn belegColumn;
    private DataGridViewTextBoxColumn banktext;
    private DataGridViewTextBoxColumn text;
    private DataGridViewTextBoxColumn datum;
    private DataGridViewTextBoxColumn kontoColumn;
    private DataGridViewTextBoxColumn nr;
    private DataGridViewTextBoxColumn idxColumn;

    public Mt940BearbeitenDlg(IFormOpener formOpener
                            , IBuchungService buchungService
                            , IStammdatenService stammdatenService)
    {
        _formOpener = formOpener;
        _buchungService = buchungService;
        _stammdatenService = stammdatenService;
        InitializeComponent();
        _lastEdited = Guid.Empty;
        _displayIndex = 0;
    }

    public CustomDialogResult<Guid> ShowForm()
    {
        // ShowDialog blocks until the form closes, so _lastEdited is read at closing time and is
        // passed on whatever the dialog result is.
        var dlgResult = ShowDialog();

        return new CustomDialogResult<Guid>(dlgResult, _lastEdited);
    }

    /// <summary>
    /// The grid is empty until this first load finishes, because the constructor fills nothing.
    /// </summary>
    private async void Mt940BearbeitenDlg_Load(object sender, EventArgs e)
    {
        await UpdateGridView();
    }

    private async Task UpdateGridView()
    {
        // Fetches every booking and hands it to the overload that rebuilds the rows.
        var actual = await _buchungService.GetBuchungen();
        UpdateGridView(actual);
    }

    private void UpdateGridView(IEnumerable<ZalnoMex.BaseObjects.Bu> temp)
    {
        // The data source is detached before clearing, because Rows.Clear is not allowed on a
        // bound grid.
        bankGridView.DataSource = null;
        bankGridView.Rows.Clear();
        var j = 0;
        // -1 means no booking has been seen yet, so the first booking always starts a new run of
        // equal Abr.
        var lastAbr = -1;
        foreach (var item in temp)
        {
            if (lastAbr == -1 || lastAbr != item.Abr)
            {
                lastAbr = item.Abr;
                j = 0;
            }

            // Running number within a run of equal Abr, with Abr padded to two digits. The third
            // booking of Abr 3 gives "3/03", the first of Abr 12 gives "1/12". j resets only when
            // Abr changes, so numbering relies on bookings arriving grouped by Abr.
            var nrString = item.Abr < 10 ? (j + 1) + "/0" + item.Abr : (j + 1) + "/" + item.Abr;

            string amount;
            // Amounts that are not positive are shown as their absolute value with " H", positive
            // ones with " S".
            if (!item.Betrag.IsPositive)
            {
                amount = item.Betrag.Negate(true).Geld0(false);
                amount += " H";
            }
            else
            {
                amount = item.Betrag.Geld0(false);
                amount += " S";
            }

            // Cell order must match the column order: 0 amount, 1 contra account, 2 receipt, 3
            // bank text, 4 comment, 5 date, 6 account, 7 number, 8 hidden Id. Every handler reads
            // the booking Id from column 8.
            bankGridView.Rows.Add(amount, item.GgKonto, item.Beleg, item.DtaTxt, item.Comment, item.Date.ToDateWithoutYearString(), item.Konto, nrString, item.Id);
            j++;
        }

        // Rows.Add can select a row, so clearing afterwards makes a rebuilt list start with
        // nothing selected, and _lastEdited falls back to Empty through the selection handler.
        bankGridView.ClearSelection();
    }

    private void Help_Click(object sender, EventArgs e)
    {
        MessageBox.Show(@"Dialog zur Änderung von Gegenkonto und Beleg", @"");
    }

    private void Ok_Click(object sender, EventArgs e)
    {
        Close();
    }

    private void BankGridView_MouseClick(object sender, MouseEventArgs e)
    {
        // HitTest returns -1 as the row or column index for headers and for empty grid space.
        var i = bankGridView.HitTest(e.X, e.Y).RowIndex;
        var j = bankGridView.HitTest(e.X, e.Y).ColumnIndex;
        // Ignores left clicks and clicks on header cells, where the index is -1.
        if (e.Button != MouseButtons.Right || i < 0 || j < 0)
        {
            return;
        }

        // A new menu is built on every right click, and both items act on the row of the first
        // selected cell.
        var strip = new ContextMenuStrip();
        var showCi = new ToolStripButton(@"Konto anzeigen");
        showCi.Click += KtoAnzClick;
        strip.Items.Add(showCi);
        var showCash = new ToolStripButton(@"Beleg anzeigen");
        showCash.Click += BelgAnzClick;
        strip.Items.Add(showCash);

        // A right click on an unselected cell moves the selection there, so the menu handlers read
        // the clicked row through SelectedCells[0].
        if (bankGridView[j, i].Selected == false)
        {
            bankGridView.ClearSelection();
            bankGridView.CurrentCell = bankGridView.Rows[i].Cells[j];
            bankGridView[j, i].Selected = true;
        }

        // The point is in grid coordinates because the menu is shown relative to bankGridView.
        strip.Show(bankGridView, new Point(e.X, e.Y));
    }

    /// <summary>
    /// Finds the booking of the selected row, offers its contra account as the starting text in
    /// TextSelDlg, and filters the grid by the value the user confirms.
    /// </summary>
    private async void KtoAnzClick(object sender, EventArgs e)
    {
        if (bankGridView.SelectedCells.Count <= 0)
        {
            return;
        }

        var id = Guid.Parse(bankGridView[8, bankGridView.SelectedCells[0].RowIndex].Value.ToString() ?? "");

        var bu = (await _buchungService.GetBuchungen()).FirstOrDefault(x => x.Id == id)
                 ?? null;
        if (bu is not null)
        {
            var konto = bu.GgKonto;
            // TextSelDlg takes a title and a starting text as a pair and returns the entered
            // string.
            var temp = _formOpener.ShowModalFormWithReturnValue<TextSelDlg, (string, string), string>((@"Konto wählen", $"{konto}"));
            // If the dialog is cancelled or the text is left empty, the current filter and scroll
            // position stay as they are.
            if (temp.DialogResult != DialogResult.OK || String.IsNullOrEmpty(temp.Data))
            {
                return;
            }

            // Saved so the back button can return to this scroll position.
            _displayIndex = bankGridView.FirstDisplayedScrollingRowIndex;
            // The mode must be set before the text, because setting the text fires
            // FilterTextBox_TextChanged, which reads _filterMode.
            _filterMode = 0;
            filterTextBox.Text = temp.Data;
        }

        filterLabel.Text = @"Konto";
    }

    /// <summary>
    /// Follows the same steps as KtoAnzClick, but for the receipt. If no booking matches the Id, bu
    /// is null and the dialog opens with empty text.
    /// </summary>
    private async void BelgAnzClick(object sender, EventArgs e)
    {
        var id = Guid.Parse(bankGridView[8, bankGridView.SelectedCells[0].RowIndex].Value.ToString() ?? "");

        var bu = (await _buchungService.GetBuchungen()).FirstOrDefault(x => x.Id == id);

        var temp = _formOpener.ShowModalFormWithReturnValue<TextSelDlg, (string, string), string>((@"Beleg wählen", $"{bu?.Beleg}"));
        if (temp.DialogResult != DialogResult.OK || String.IsNullOrEmpty(temp.Data))
        {
            return;
        }

        _displayIndex = bankGridView.FirstDisplayedScrollingRowIndex;
        // As in KtoAnzClick, the mode is set before the text so that the TextChanged handler
        // filters by receipt.
        _filterMode = 1;
        filterTextBox.Text = temp.Data;
        filterLabel.Text = @"Beleg";
    }

    private void Mt940BearbeitenDlg_Shown(object sender, EventArgs e)
    {
        // Cleared again on Shown so the dialog opens with no row selected and _lastEdited stays
        // Empty.
        bankGridView.ClearSelection();
    }

    /// <summary>
    /// The text box is read-only, so only code changes its text. Each change fetches the bookings
    /// again and filters them in memory.
    /// </summary>
    private async void FilterTextBox_TextChanged(object sender, EventArgs e)
    {
        var temp = filterTextBox.Text;
        // Empty filter text, as set by the back button, reloads the full list.
        if (String.IsNullOrEmpty(temp))
        {
            await UpdateGridView();
        }
        else
        {
            IEnumerable<ZalnoMex.BaseObjects.Bu>? list = null;
            switch (_filterMode)
            {
                case 0:
                    // An account filter matches bookings where the value is either the contra
                    // account or the account.
                    list = (await _buchungService.GetBuchungen()).Where(x => x.GgKonto.ToString() == temp || x.Konto.ToString() == temp);
                    break;
                case 1:
                    // Receipts are compared without regard to case.
                    list = (await _buchungService.GetBuchungen()).Where(x => x.Beleg.ToUpper() == temp.ToUpper());
                    break;
            }

            if (list is not null)
            {
                // ToList runs the deferred Where once, before the rows are rebuilt from it.
                UpdateGridView(list.ToList());
            }
        }
    }

    /// <summary>
    /// After a cell edit, finds the edited row's booking and rebuilds it from the contra account
    /// and receipt cells, copying all other fields from the old booking. It replaces the booking
    /// through the service, reloads the row and restores the cursor and scroll position.
    /// </summary>
    private async void BankGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
    {
        var column = e.ColumnIndex;
        var row = e.RowIndex;
        ZalnoMex.BaseObjects.Bu? oldBu;
        try
        {
            var temp = await _buchungService.GetBuchungen();
            // If the row's Id cannot be read or parsed, the edit is left without saving or
            // refreshing.
            oldBu = temp.FirstOrDefault(x => x.Id == Guid.Parse(bankGridView[8, row].Value.ToString() ?? ""));
        }
        catch
        {
            return;
        }

        if (oldBu is not null)
        {
            // Saved before anything changes, because the refresh and the CurrentCell assignment
            // below can scroll the grid.
            var firstDisplayedScrollingRow = bankGridView.FirstDisplayedScrollingRowIndex;
            var betrag = oldBu.Betrag;
            // Convert.ToString turns both null and DBNull into an empty string, so an emptied
            // contra account cell fails the check below.
            var ggKonto = Convert.ToString(bankGridView[1, row].Value);
            var konto = oldBu.Konto;
            // Any edit, to contra account or receipt, rebuilds the booking from both cells, and
            // only when the contra account cell holds nothing but digits.
            if (!String.IsNullOrEmpty(ggKonto) && ggKonto.ContainsOnlyNumbers())
            {
                // The Stellen value from master data is passed both to BuArgs and to
                // Gegenkonto.From.
                var stamm = await _stammdatenService.GetFst();
                var beleg = "";
                // An emptied receipt cell becomes an empty receipt.
                if (bankGridView[2, row].Value != DBNull.Value)
                {
                    beleg = bankGridView[2, row].Value.ToString();
                }

                // ToInt64 runs only after the cell has passed the digits-only check above.
                var args = new ZalnoMex.BaseObjects.BuArgs(stamm.Stellen, konto, ZalnoMex.ValueObjects.Gegenkonto.From(stamm.Stellen, ggKonto.ToInt64()), betrag, oldBu.Date, oldBu.Abr)
                {
                    Beleg = beleg,
                    Comment = oldBu.Comment,
                    DtaTxt = oldBu.DtaTxt,
                    DtaKto = oldBu.DtaKto,
                    DtaGgk = oldBu.DtaGgk
                };

                var res = await _buchungService.ReplaceBu(args, oldBu);
                if (!res.Success)
                {
                    // On failure oldBu and the Id cell still refer to the old booking, so the
                    // refresh below puts its stored values back into the row.
                    MessageBox.Show(res.Error, @"Fehler beim GGKonto", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    // The replacement is a new booking (new Id): the row follows it.
                    bankGridView[8, row].Value = res.Value.Id;
                    oldBu = res.Value;
                }
            }
            else
            {
                // The message is chosen by the edited column, not by the cell that failed the
                // check. With an invalid contra account cell, an edit in column 2 shows the
                // receipt message.
                switch (e.ColumnIndex)
                {
                    case 0:
                    case 1:
                        MessageBox.Show(@"Bitte ein gültiges Gegenkonto eingeben", @"Ungültiges Gegenkonto", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        break;
                    case 2:
                        MessageBox.Show(@"Bitte einen gültigen Beleg eingeben", @"Ungültiger Beleg", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        break;
                    default:
                        MessageBox.Show(@"Bei der Eingabe ist ein Fehler aufgetreten", @"Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        break;
                }
            }

            // Reloads the row from the service whether or not the replace succeeded, so it shows
            // the stored values.
            await UpdateGridViewEntry(oldBu.Id);

            // Restores cell, selection and scroll after the refresh. Selecting the cell also
            // updates _lastEdited.
            bankGridView.CurrentCell = bankGridView[column, row];
            bankGridView.ClearSelection();
            bankGridView[column, row].Selected = true;
            bankGridView.FirstDisplayedScrollingRowIndex = firstDisplayedScrollingRow;
        }
    }

    /// <summary>
    /// Finds the row whose column 8 holds the Id and overwrites columns 0 to 6 with the stored
    /// booking. The number column 7 and the Id column 8 are left as they are.
    /// </summary>
    private async Task UpdateGridViewEntry(Guid id)
    {
        // Column 8 holds the Id, so fewer than nine columns means there is no row to update.
        if (id == Guid.Empty || bankGridView == null || bankGridView.Columns.Count < 9)
        {
            return;
        }

        var actual = (await _buchungService.GetBuchungen()).FirstOrDefault(x => x.Id == id);

        // Rows are matched by comparing the string forms of the Ids. If no row matches, the index
        // falls back to 0.
        var i = bankGridView.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.Cells[8].Value.ToString()?.Equals(id.ToString()) ?? false)?.Index ?? 0;

        if (i >= bankGridView.Rows.Count || i < 0)
        {
            return;
        }

        if (actual is null)
        {
            return;
        }

        string item;
        // Formats the amount the same way as the list overload: not positive gives the absolute
        // value with " H", positive gives " S".
        if (!actual.Betrag.IsPositive)
        {
            item = actual.Betrag.Negate(true).Geld0(false);
            item += " H";
        }
        else
        {
            item = actual.Betrag.Geld0(false);
            item += " S";
        }

        bankGridView[0, i].Value = item;
        bankGridView[1, i].Value = actual.GgKonto;
        bankGridView[2, i].Value = actual.Beleg;
        bankGridView[3, i].Value = actual.DtaTxt;
        bankGridView[4, i].Value = actual.Comment;
        bankGridView[5, i].Value = actual.Date.ToLongDateString();
        bankGridView[6, i].Value = actual.Konto;
    }

    private void BankGridView_SelectionChanged(object sender, EventArgs e)
    {
        // Follows the row of the first selected cell; Guid.Empty when nothing is selected, or when
        // the row is still being added (Mono selects it before its values are set).
        _lastEdited = bankGridView.SelectedCells.Count > 0 && Guid.TryParse(bankGridView[8, bankGridView.SelectedCells[0].RowIndex].Value?.ToString(), out var id) ? id : Guid.Empty;
    }

    private void BankGridView_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
    {
        // The true argument also counts the partly visible row at the bottom.
        var displayRows = bankGridView.DisplayedRowCount(true);
        var beginRow = bankGridView.FirstDisplayedScrollingRowIndex;
        for (var i = 0; i < displayRows; i++)
        {
            var index = i + beginRow;
            // Colours bands of two rows, counted from the top visible row: i 0,1 white, 2,3 light
            // blue, 4,5 white. Because i is the visible position, the bands follow the viewport,
            // not the booking.
            bankGridView.Rows[index].DefaultCellStyle.BackColor = i % 4 / 2 == 0 ? Color.White : Color.LightBlue;
        }
    }

    /// <summary>
    /// Setting the text to empty runs FilterTextBox_TextChanged, which reloads the full list.
    /// </summary>
    private void BackButton_Click(object sender, EventArgs e)
    {
        filterLabel.Text = @"Alles";
        filterTextBox.Text = "";
        bankGridView.FirstDisplayedScrollingRowIndex = _displayIndex;
    }

    /// <summary>
    /// Disposes the designer container if one was created, then the form itself.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the nine columns in the same order that Rows.Add and the index-based handlers use.
    /// Only Ggk and Beleg are editable, idx is hidden, and the filter box is read-only. It also
    /// wires the grid, button and form events.
    /// </summary>
    private void InitializeComponent()
    {
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
        bankGridView = new DataGridView();
        betragColumn = new DataGridViewTextBoxColumn();
        ggkColumn = new DataGridViewTextBoxColumn();
        belegColumn = new DataGridViewTextBoxColumn();
        banktext = new DataGridViewTextBoxColumn();
        text = new DataGridViewTextBoxColumn();
        datum = new DataGridViewTextBoxColumn();
        kontoColumn = new DataGridViewTextBoxColumn();
        nr = new DataGridViewTextBoxColumn();
        idxColumn = new DataGridViewTextBoxColumn();
        ok = new Button();
        help = new Button();
        filterTextBox = new TextBox();
        filterLabel = new Label();
        label2 = new Label();
        backButton = new Button();
        ((System.ComponentModel.ISupportInitialize)bankGridView).BeginInit();
        SuspendLayout();
        // 
        // bankGridView
        // 
        bankGridView.AllowUserToAddRows = false;
        bankGridView.AllowUserToDeleteRows = false;
        bankGridView.AllowUserToResizeColumns = false;
        bankGridView.AllowUserToResizeRows = false;
        bankGridView.BackgroundColor = System.Drawing.SystemColors.Control;
        bankGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
        bankGridView.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
        bankGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        bankGridView.Columns.AddRange(new DataGridViewColumn[] { betragColumn, ggkColumn, belegColumn, banktext, text, datum, kontoColumn, nr, idxColumn });
        dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Window;
        dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.ControlText;
        dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.Khaki;
        dataGridViewCellStyle4.SelectionForeColor = System.Drawing.Color.Black;
        dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
        bankGridView.DefaultCellStyle = dataGridViewCellStyle4;
        bankGridView.Location = new System.Drawing.Point(13, 44);
        bankGridView.Name = "bankGridView";
        bankGridView.RowHeadersVisible = false;
        bankGridView.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
        bankGridView.Size = new System.Drawing.Size(849, 309);
        bankGridView.TabIndex = 0;
        bankGridView.CellEndEdit += BankGridView_CellEndEdit;
        bankGridView.RowPrePaint += BankGridView_RowPrePaint;
        bankGridView.SelectionChanged += BankGridView_SelectionChanged;
        bankGridView.MouseClick += BankGridView_MouseClick;
        // 
        // betragColumn
        // 
        dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
        betragColumn.DefaultCellStyle = dataGridViewCellStyle5;
        betragColumn.HeaderText = "Betrag";
        betragColumn.Name = "betragColumn";
        betragColumn.ReadOnly = true;
        betragColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
        betragColumn.Width = 75;
        // 
        // ggkColumn
        // 
        dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
        ggkColumn.DefaultCellStyle = dataGridViewCellStyle6;
        ggkColumn.HeaderText = "Ggk";
        ggkColumn.Name = "ggkColumn";
        ggkColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
        ggkColumn.Width = 50;
        // 
        // belegColumn
        // 
        belegColumn.HeaderText = "Beleg";
        belegColumn.Name = "belegColumn";
        belegColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
        belegColumn.Width = 50;
        // 
        // banktext
        // 
        banktext.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
        banktext.HeaderText = "Banktext";
        banktext.Name = "banktext";
        banktext.ReadOnly = true;
        banktext.Resizable = System.Windows.Forms.DataGridViewTriState.False;
        // 
        // text
        // 
        text.HeaderText = "Text";
        text.Name = "text";
        text.ReadOnly = true;
        text.Resizable = System.Windows.Forms.DataGridViewTriState.False;
        text.Width = 200;
        // 
        // datum
        // 
        datum.HeaderText = "Datum";
        datum.Name = "datum";
        datum.ReadOnly = true;
        datum.Resizable = System.Windows.Forms.DataGridViewTriState.False;
        datum.Width = 40;
        // 
        // kontoColumn
        // 
        dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
        kontoColumn.DefaultCellStyle = dataGridViewCellStyle7;
        kontoColumn.HeaderText = "Konto";
        kontoColumn.Name = "kontoColumn";
        kontoColumn.ReadOnly = true;
        kontoColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
        kontoColumn.Width = 40;
        // 
        // nr
        // 
        dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
        nr.DefaultCellStyle = dataGridViewCellStyle8;
        nr.HeaderText = "Nr";
        nr.Name = "nr";
        nr.ReadOnly = true;
        nr.Resizable = System.Windows.Forms.DataGridViewTriState.False;
        nr.Width = 50;
        // 
        // idxColumn
        // 
        idxColumn.HeaderText = "idx";
        idxColumn.Name = "idxColumn";
        idxColumn.ReadOnly = true;
        idxColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
        idxColumn.Visible = false;
        // 
        // ok
        // 
        ok.Location = new System.Drawing.Point(792, 359);
        ok.Name = "ok";
        ok.Size = new System.Drawing.Size(75, 23);
        ok.TabIndex = 3;
        ok.Text = "OK";
        ok.UseVisualStyleBackColor = true;
        ok.Click += Ok_Click;
        // 
        // help
        // 
        help.Location = new System.Drawing.Point(711, 359);
        help.Name = "help";
        help.Size = new System.Drawing.Size(75, 23);
        help.TabIndex = 4;
        help.Text = "Hilfe";
        help.UseVisualStyleBackColor = true;
        help.Click += Help_Click;
        // 
        // filterTextBox
        // 
        filterTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
        filterTextBox.Cursor = System.Windows.Forms.Cursors.Default;
        filterTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        filterTextBox.Location = new System.Drawing.Point(139, 14);
        filterTextBox.Name = "filterTextBox";
        filterTextBox.ReadOnly = true;
        filterTextBox.Size = new System.Drawing.Size(100, 17);
        filterTextBox.TabIndex = 5;
        filterTextBox.TextChanged += FilterTextBox_TextChanged;
        // 
        // filterLabel
        // 
        filterLabel.AutoSize = true;
        filterLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        filterLabel.Location = new System.Drawing.Point(92, 13);
        filterLabel.Name = "filterLabel";
        filterLabel.Size = new System.Drawing.Size(39, 18);
        filterLabel.TabIndex = 6;
        filterLabel.Text = "Alles";
        // 
        // label2
        // 
        label2.AutoSize = true;
        label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        label2.Location = new System.Drawing.Point(13, 13);
        label2.Name = "label2";
        label2.Size = new System.Drawing.Size(76, 18);
        label2.TabIndex = 7;
        label2.Text = "Angezeigt:";
        // 
        // backButton
        // 
        backButton.Location = new System.Drawing.Point(261, 12);
        backButton.Name = "backButton";
        backButton.Size = new System.Drawing.Size(75, 23);
        backButton.TabIndex = 8;
        backButton.Text = "Zurück";
        backButton.UseVisualStyleBackColor = true;
        backButton.Click += BackButton_Click;
        // 
        // Mt940BearbeitenDlg
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        ClientSize = new System.Drawing.Size(874, 397);
        Controls.Add(backButton);
        Controls.Add(label2);
        Controls.Add(filterLabel);
        Controls.Add(filterTextBox);
        Controls.Add(help);
        Controls.Add(ok);
        Controls.Add(bankGridView);
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "Mt940BearbeitenDlg";
        ShowIcon = false;
        ShowInTaskbar = false;
        StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        Text = "MT940 Bearbeiten";
        Load += Mt940BearbeitenDlg_Load;
        Shown += Mt940BearbeitenDlg_Shown;
        ((System.ComponentModel.ISupportInitialize)bankGridView).EndInit();
        ResumeLayout(false);
        PerformLayout();

    }
}
