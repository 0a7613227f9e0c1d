/*
 * Implements a modal Windows Forms dialog for open items (OPOS), with two modes chosen by whether
 * a positive account number is passed in. With an account, it lists that account's open documents,
 * one row per document with its summed balance, and the user ticks the ones to settle. Without an
 * account, it lists the non-ledger accounts still carrying a non-zero balance for one document,
 * and the user picks one. InitAndShowForm stores the arguments in fields, the Load handler fills a
 * DataTable from the booking and account services, and the OK handler writes the choice back into
 * the same fields. InitAndShowForm then packs those fields into the return record.
 */
using System.ComponentModel;
using System.Data;
using System.Drawing;
using BaseForms;
using BaseForms.Services;
using ZalnoMex;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using ZalnoMex.Objects;
using NodaTime;
using Utilities;
using Utilities.Enums;
using Utilities.Extension;

namespace CalriRo;

/// <summary>
/// Implements IFormInitWithReturnValue, so it is opened through InitAndShowForm, which must set the
/// input fields before ShowDialog raises Load.
/// </summary>
public class OposWahl : MyForm,
                        IFormInitWithReturnValue<OposWahl.OposWahlArgs,
                            OposWahl.OposWahlDlgReturnValues>
{
    private readonly IFormOpener _formOpener;
    private readonly DataTable _dt;
    private readonly IBuchungService _buchungService;
    private readonly IStammdatenService _stammdatenService;
    private readonly IKontenService _kontenService;

    // Für Ausgabe des ausgeglichenen Skontos
    private readonly List<string> _rcBelegeStr = [];

    // Input Parameter
    private string _belegStr;
    /// <summary>
    /// Mode flag set from Konto &gt; 0: true lists documents of one account, false lists accounts
    /// of one document.
    /// </summary>
    private bool _isKonto;
    private long _buchKonto;
    private LocalDate _datum;
    private long _konto;

    // Return
    private decimal _rcSkonto;
    private string? _skontoBelegStr;

    // Input/Output Parameter
    private string? _oposText;

    private IContainer? components;
    private Label label1;
    private Button ok;
    private MyDataGridView m_list;
    private Button cancel;

    public OposWahl(IFormOpener formOpener, IBuchungService buchungService, IKontenService kontenService
                      , IStammdatenService stammdatenService)
    {
        InitializeComponent();
        _formOpener = formOpener;
        _buchungService = buchungService;
        _kontenService = kontenService;
        _stammdatenService = stammdatenService;
        _rcSkonto = 0m;
        _dt = new DataTable();
        // Starts as None so that the OK handler can keep the dialog open by leaving or resetting
        // the result to None.
        DialogResult = DialogResult.None;
        _belegStr = "";
    }

    public CustomDialogResult<OposWahlDlgReturnValues> InitAndShowForm(OposWahlArgs pos)
    {
        // A zero or negative Konto selects the account-for-document mode, where _belegStr drives
        // the query instead.
        _isKonto = pos.Konto > 0L;
        _konto = pos.Konto;
        _belegStr = pos.BelegStr;
        _datum = pos.Datum;
        _buchKonto = pos.BuchKonto;
        _oposText = pos.Text;
        _skontoBelegStr = pos.SkontoBelegStr;

        var rcDialogResult = ShowDialog();

        // Built whatever the dialog result, so the caller must check the DialogResult before
        // trusting these values; on OK they may hold values returned by the discount dialog.
        var rc = new OposWahlDlgReturnValues(_buchKonto, _datum, _konto, _rcBelegeStr, _rcSkonto, _skontoBelegStr, _oposText);
        return new CustomDialogResult<OposWahlDlgReturnValues>(rcDialogResult, rc);
    }

    /// <summary>
    /// Runs as an async void Load handler, so the grid is filled after awaited service calls and
    /// exceptions are not observed by the caller.
    /// </summary>
    private async void OposWahl_Load(object sender, EventArgs e)
    {
        _dt.Columns.Add(new DataColumn { DataType = typeof(int), ColumnName = "Konto", ReadOnly = true, Unique = false });
        _dt.Columns.Add(new DataColumn { DataType = typeof(string), ColumnName = "Text", ReadOnly = true, Unique = false });
        _dt.Columns.Add(new DataColumn { DataType = typeof(string), ColumnName = "Beleg", ReadOnly = true, Unique = false });
        _dt.Columns.Add(new DataColumn { DataType = typeof(string), ColumnName = "Datum", ReadOnly = true, Unique = false });
        // Betrag is stored as a formatted string; the OK handler parses it back to decimal with
        // ToDecimal.
        _dt.Columns.Add(new DataColumn { DataType = typeof(string), ColumnName = "Betrag", Unique = false });
        if (_isKonto)
        {
            // Added before DataSource is bound, so it becomes grid column 0 and the bound columns
            // shift to 1 to 5 (Konto, Text, Beleg, Datum, Betrag).
            var dataColumn = new DataGridViewCheckBoxColumn
                             {
                                 HeaderText = "Wahl", Name = "chk"
                             };

            m_list.Columns.Add(dataColumn);
        }

        var buchungen = await _buchungService.GetBuchungen();
        var kontenI = await _kontenService.GetKonten();
        var salden = new SaldoLookup(kontenI, buchungen);

        if (_isKonto)
        {
            Text = "OPOS - Beleg zu Konto " + _konto + " wählen";
            var koText = (await _kontenService.GetKto(_konto))?.Text ?? "";
            if (!string.IsNullOrEmpty(koText))
            {
                koText = "Offene Belege auf Konto " + _konto + " (" + koText + "):";
            }
            else
            {
                koText = "Offene Belege auf Konto " + _konto + ":";
            }
            label1.Text = koText;

            var offenePosten = await _kontenService.GetKontoOposList(await _buchungService.GetBuchungen(), _konto, salden);
            var saldo = 0m;
            var postenNachBeleg = new List<Bu>();
            // For example, entries sorted as A(10), A(5), B(-3) give two rows: A with 15 and B
            // with -3; the text and date come from the last entry of each group.
            postenNachBeleg.AddRange(offenePosten.OrderBy(x => x.Beleg));
            for (var i = 0; i < postenNachBeleg.Count; i++)
            {
                var b = postenNachBeleg[i];
                saldo += b.GetUpdateSaldo(_konto);
                // Entries with the same Beleg are summed and emitted as one row when the next
                // entry has a different Beleg. Only adjacent entries merge, so the list is
                // ordered by Beleg above. The last entry is compared with "$" so its group is
                // still flushed.
                var compareTo = i + 1 >= postenNachBeleg.Count ? ("$") : postenNachBeleg[i + 1].Beleg;
                if (b.Beleg.CompareTo(compareTo) != 0)
                {
                    var newRow = _dt.NewRow();
                    newRow["Konto"] = _konto;
                    newRow["Text"] = b.Comment;
                    newRow["Beleg"] = b.Beleg;
                    newRow["Datum"] = b.Date.ToLongDateString();
                    newRow["Betrag"] = saldo.Geld0(false);
                    _dt.Rows.Add(newRow);
                    saldo = 0m;
                }
            }
            m_list.DataSource = _dt;
            // A single open document is preselected so the user can confirm it directly.
            if (m_list.Rows.Count == 1)
            {
                m_list.SetCurrentCell(0, 0);
                m_list.Rows[0].Selected = true;
            }
        }
        else
        {
            Text = "OPOS - Konto zu Beleg " + _belegStr + " wählen";
            label1.Text = "Konten mit offenem Beleg " + _belegStr + ":";
            var list = new List<OposWahlKonto>();
            // Each booking with this Beleg is counted on both its account and its contra account;
            // AddBu ignores ledger accounts and merges repeats.
            foreach (var bu in (await _buchungService.GetBuchungen()).Where(x => x.Beleg == _belegStr).ToList())
            {
                await AddBu(list, bu, bu.Konto);
                await AddBu(list, bu, bu.GgKonto.WithoutExplicitStk);
            }
            // Accounts whose balance for the document sums to zero are dropped, leaving only open
            // positions.
            list = list.Where(static x => x.Betrag != decimal.Zero).ToList();
            // Rows that got no booking comment fall back to the account's master-data text.
            foreach (var listItem in list.Where(static bu => string.IsNullOrEmpty(bu.Text)))
            {
                listItem.Text = (await _kontenService.GetKto(listItem.KontoNr))?.Text ?? "";
            }

            list = list.OrderBy(static x => x.KontoNr).ToList();

            foreach (var opk in list)
            {
                var newRow = _dt.NewRow();
                newRow["Konto"] = opk.KontoNr;
                newRow["Text"] = opk.Text;
                newRow["Beleg"] = _belegStr;
                // The date cell stays empty when the date equals Konstanten.MinDate.
                if (opk.Datum != Konstanten.MinDate)
                {
                    newRow["Datum"] = opk.Datum.ToShortDateString();
                }
                newRow["Betrag"] = opk.Betrag.Geld0(false);
                _dt.Rows.Add(newRow);
            }
            m_list.DataSource = _dt;
            // MultiSelect is off, so at most this first row is selected and the OK handler reads
            // SelectedRows[0].
            if (m_list.Rows.Count > 0)
            {
                m_list.Rows[0].Selected = true;
            }
        }
    }

    private void SkontoListe_Shown(object sender, EventArgs e)
    {
        // Moves focus to OK once the form is visible, so Enter confirms the preselected row.
        ok.Focus();
    }

    private void Button1_Click(object sender, EventArgs e)
    {
        // Read before the mode check; in account mode every row holds the same Konto, so this
        // keeps the input account.
        _konto = m_list.CurrentRow?.Cells["Konto"].Value.ToInt64() ?? 0L;
        // In account-for-document mode, OK without a selected row closes the dialog as Cancel.
        if (!_isKonto && m_list.SelectedRows.Count <= 0)
        {
            DialogResult = DialogResult.Cancel;
        }
        else
        {
            if (_isKonto)
            {
                var skonto = 0m;
                _rcBelegeStr.Clear();

                int i;
                for (i = 0; i < m_list.Rows.Count; i++)
                {
                    if (Convert.ToBoolean(m_list.Rows[i].Cells["chk"].Value))
                    {
                        // With the check column at index 0, index 5 is Betrag and index 3 is
                        // Beleg; the ticked amounts are summed as the discount base.
                        var value = m_list.Rows[i].Cells[5].Value.ToString();
                        var skontoAus = value.ToDecimal();
                        skonto += skontoAus;
                        value = m_list.Rows[i].Cells[3].Value.ToString();
                        _rcBelegeStr.Add(value ?? "");
                    }
                }

                if (_rcBelegeStr.Count == 0)
                {
                    MessageBox.Show("Kein Beleg gewählt. Bitte wählen Sie die auszugleichenden Belege in der Liste " +
                        "rechts durch ein Kreuz an (mit Maus oder Plustaste).", "Kein Beleg angekreuzt",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    // Resetting to None keeps the modal dialog open so the user can tick rows and
                    // press OK again.
                    DialogResult = DialogResult.None;
                    return;
                }
                var sx = 0m;

                // zu verteilencSkonto
                var sy = skonto;

                // The discount dialog opens only for more than one ticked document; with exactly
                // one, _rcSkonto keeps its initial 0 and the input values pass through unchanged.
                if (_rcBelegeStr.Count > 1)
                {
                    var dlgRes = _formOpener.ShowModalFormWithReturnValue<OposSkonto, OposSkonto.OposSkontoDlgArgs,
                        OposSkonto.OposSkontoDlgReturnValues>(new OposSkonto.OposSkontoDlgArgs(_konto, skonto, sx, sy,
                        _datum, _buchKonto, _oposText ?? "", _skontoBelegStr ?? ""));
                    // Cancelling the discount dialog clears the ticked list and keeps this dialog
                    // open, so no partial selection is returned.
                    if (dlgRes.DialogResult != DialogResult.OK)
                    {
                        _rcBelegeStr.Clear();
                        DialogResult = DialogResult.None;
                        return;
                    }
                    _konto = dlgRes.Data.Ggk;
                    sx = dlgRes.Data.Skonto;
                    _datum = dlgRes.Data.Datum;
                    _buchKonto = dlgRes.Data.Konto;
                    _oposText = dlgRes.Data.OposText;
                    _skontoBelegStr = dlgRes.Data.SkontoBelegStr;
                    _rcSkonto = sx;
                }
            }
            else
            {
                // Without a check column, bound column 0 is Konto, which becomes the returned
                // account.
                _konto = m_list.SelectedRows[0].Cells[0].Value.ToInt64();
            }

            DialogResult = DialogResult.OK;
        }
    }

    /// <summary>
    /// Accumulates one booking into the per-account list: it finds or appends the entry for kto and
    /// adds the booking's balance effect on kto to Betrag. Text and date are taken from the first
    /// booking whose opposite side is a DebKreis account.
    /// </summary>
    private async Task AddBu(List<OposWahlKonto> a, Bu bu, long kto)
    {
        var fst = await _stammdatenService.GetFst();
        // Ledger accounts, as judged by Ktr.IsSach with the configured digit count, never get an
        // entry.
        if (Ktr.IsSach(kto, fst.Stellen)) return;

        var idx = a.FindIndex(x => x.KontoNr == kto);
        if (idx < 0)
        {
            var oposWahlKonto = new OposWahlKonto();
            a.Add(oposWahlKonto);
            idx = a.Count - 1;
            a[idx].KontoNr = kto;
        }

        // Looks up the booking's other side: the main account when kto is the contra account,
        // otherwise the contra account without explicit tax key.
        var hdKto = await _kontenService.GetKto(kto != bu.Konto ? bu.Konto : bu.GgKonto.WithoutExplicitStk);
        if (hdKto?.HasFlag(KtoType.DebKreis) ?? false)
        {
            if (string.IsNullOrEmpty(a[idx].Text))
            {
                a[idx].Text = bu.Comment;
            }
            // Only the first qualifying booking sets the date; later ones keep it.
            if (a[idx].Datum == default)
            {
                a[idx].Datum = bu.Date;
            }
        }

        a[idx].Betrag += bu.GetUpdateSaldo(kto);
    }

    private void Cancel_Click(object sender, EventArgs e)
    {
        // Closes the dialog; InitAndShowForm still returns the current field values alongside
        // Cancel.
        DialogResult = DialogResult.Cancel;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the fixed layout and wires the Load, Shown and button Click handlers; the check box
    /// column is not created here but in Load, and only in account mode.
    /// </summary>
    private void InitializeComponent()
    {
        label1 = new Label();
        ok = new Button();
        m_list = new MyDataGridView();
        cancel = new Button();
        ((ISupportInitialize)m_list).BeginInit();
        SuspendLayout();
        label1.AutoSize = true;
        label1.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
        label1.Location = new Point(12, 14);
        label1.Name = "label1";
        label1.Size = new Size(45, 16);
        label1.TabIndex = 1;
        label1.Text = "label1";
        ok.Location = new Point(360, 203);
        ok.Name = "ok";
        ok.Size = new Size(75, 23);
        ok.TabIndex = 2;
        ok.Text = "OK";
        ok.UseVisualStyleBackColor = true;
        ok.Click += Button1_Click;
        m_list.AllowUserToAddRows = false;
        m_list.AllowUserToDeleteRows = false;
        m_list.AllowUserToResizeColumns = false;
        m_list.AllowUserToResizeRows = false;
        m_list.AlternatingRowStyle = false;
        m_list.AlternatingRowStyleColor = SystemColors.AppWorkspace;
        m_list.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        m_list.BackgroundColor = Color.White;
        m_list.BorderStyle = BorderStyle.Fixed3D;
        m_list.CellBorderStyle = DataGridViewCellBorderStyle.None;
        m_list.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
        m_list.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        m_list.ColumnHeadersVisible = false;
        m_list.Location = new Point(12, 38);
        m_list.MultiSelect = false;
        m_list.Name = "m_list";
        m_list.RowHeadersVisible = false;
        m_list.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        m_list.Size = new Size(504, 150);
        m_list.TabIndex = 3;
        cancel.Location = new Point(441, 203);
        cancel.Name = "cancel";
        cancel.Size = new Size(75, 23);
        cancel.TabIndex = 4;
        cancel.Text = "Abbrechen";
        cancel.UseVisualStyleBackColor = true;
        cancel.Click += Cancel_Click;
        AutoScaleDimensions = new SizeF(6f, 13f);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(530, 238);
        Controls.Add(cancel);
        Controls.Add(m_list);
        Controls.Add(ok);
        Controls.Add(label1);
        FormBorderStyle = FormBorderStyle.FixedSingle;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "OposWahl";
        ShowIcon = false;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "OPOS";
        Load += OposWahl_Load;
        Shown += SkontoListe_Shown;
        ((ISupportInitialize)m_list).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }

    /// <summary>
    /// Input to InitAndShowForm; a positive Konto picks account mode, otherwise BelegStr selects
    /// the document.
    /// </summary>
    public record OposWahlArgs(long Konto, string BelegStr, LocalDate Datum, long BuchKonto, string? Text, string? SkontoBelegStr)
    {
    }

    /// <summary>
    /// Output of the dialog: RcBelegeStr and RcSkonto are only meaningful in account mode after OK.
    /// </summary>
    public record OposWahlDlgReturnValues(long BuchKonto, LocalDate Datum, long Konto, List<string> RcBelegeStr, decimal RcSkonto
                        , string? SkontoBelegStr, string? OposText)
    {
    }
}
