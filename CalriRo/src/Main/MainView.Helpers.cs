/*
 * Helper routines for the main form: they reveal the input controls, map grid row indexes to
 * booking ids through the journal and account row caches, and move focus between the entry fields.
 * They also handle several button, menu and key events, keep the font-size menu checks in step
 * with the grid font size, and clear column sort glyphs. Most lookups depend on the current
 * `_mode`. In Journal mode rows are read from `_journalRowCache`. Otherwise bookings are fetched
 * by id through `_buchungService`.
 */
using BaseForms;
using BaseForms.Services;
using ZalnoMex;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using ZalnoMex.Objects;
using Utilities;
using Utilities.Extension;
using static ZalnoMex.Waehrungen;

namespace CalriRo.Main;

public partial class MainView : MyForm, IMessageFilter {
    /// <summary>
    /// Sets the form fully opaque. The entry fields, labels, buttons and menus are shown only for
    /// modes whose numeric value is below 2; the grid and the search controls are shown in every
    /// mode.
    /// </summary>
    void MakeVis() {
        Opacity = 1;
        if ((int)_mode < 2) {
            toolStripSeparator12.MakeVis();

            buList.MakeVis();
            eingUms.MakeVis();
            eingGgk.MakeVis();
            eingBlg.MakeVis();
            eingDat.MakeVis();
            eingKto.MakeVis();
            eingText.MakeVis();
            eingKst.MakeVis();

            buttons.Items["journalModeButton"].MakeVis();
            buttons.Items["kontoModeButton"].MakeVis();
            buttons.Items["showAllButton"].MakeVis();
            buttons.Items["sumListButton"].MakeVis();

            menu.Items["bearbeitenToolStripMenuItem"].MakeVis();
            menu.Items["ansichtToolStripMenuItem"].MakeVis();
            menu.Items["abrechnungToolStripMenuItem"].MakeVis();
            menu.Items["sonstigesToolStripMenuItem"].MakeVis();
            menu.Items["toolStripMenuItem1"].MakeVis();

            umsatzLabel.MakeVis();
            ggkLabel.MakeVis();
            blglabel.MakeVis();
            datLabel.MakeVis();
            ktoLabel.MakeVis();
            textLabel.MakeVis();

            skontoBtn.MakeVis();
            eingSkonto.MakeVis();
            abstimmTextbox.MakeVis();
            datUp.MakeVis();
            datDown.MakeVis();
            ktopl.MakeVis();
            ktopl2.MakeVis();
            abrNrLabel.MakeVis();
            abrDatLabel.MakeVis();
            deleteButton.MakeVis();
            abstimmSetzenButton.MakeVis();
            curButton.MakeVis();
            copyButton.MakeVis();
            changeButton.MakeVis();
        }

        // In Journal mode the copy and change buttons are re-enabled.
        if (_mode == Mode.Journal) {
            if (!copyButton.Enabled) copyButton.Enabled = true;
            if (!changeButton.Enabled) changeButton.Enabled = true;
        }

        gridView.MakeVis();
        searchLabel.MakeVis();
        filterTextbox.MakeVis();
        eingUms.Focus();
    }

    /// <summary>
    /// Returns -1 when the id is not in the active cache, or when the mode is neither Journal nor
    /// Konto.
    /// </summary>
    int GetRowIndexById(Guid id) {
        return _mode switch {
            Mode.Journal => _journalRowCache.FindIndex(x => x.Id == id),
            Mode.Konto => _kontoRowCache.FindIndex(x => x.Id == id),
            _ => -1
        };
    }

    /// <summary>
    /// Negative indexes, indexes past the end of the cache and any other mode all yield
    /// `Guid.Empty`.
    /// </summary>
    Guid GetIdByRowIndex(int index) {
        if (index < 0) { return Guid.Empty; }
        return _mode switch {
            Mode.Journal => _journalRowCache.ElementAtOrDefault(index)?.Id ?? Guid.Empty,
            Mode.Konto => _kontoRowCache.ElementAtOrDefault(index)?.Id ?? Guid.Empty,
            _ => Guid.Empty
        };
    }

    /// <summary>
    /// In Journal mode the cached row is returned directly. In other modes the booking is looked up
    /// by the row's id, so an invalid index passes `Guid.Empty` to the service.
    /// </summary>
    async Task<Bu?> GetBuByRowIndex(int index) {
        return _mode == Mode.Journal
            ? _journalRowCache.ElementAtOrDefault(index)
            : await _buchungService.GetBuById(GetIdByRowIndex(index));
    }

    /// <summary>
    /// Steps through the fixed field order Ums → Ggk → Blg → Dat → Kto → Text. From any other
    /// control it sends a Tab key instead.
    /// </summary>
    void SetFocusOnNext() {
        if (eingUms.Focused)
            eingGgk.Focus();
        else if (eingGgk.Focused)
            eingBlg.Focus();
        else if (eingBlg.Focused)
            eingDat.Focus();
        else if (eingDat.Focused)
            eingKto.Focus();
        else if (eingKto.Focused)
            eingText.Focus();
        else
            SendKeys.Send("{TAB}");
    }

    /// <summary>
    /// Extracts an account number from `ggkNr` using the `Stellen` value of the master data, then
    /// returns that account's `Kst`, or 0 when no account is found.
    /// </summary>
    async Task<long> TestKtoKst(long ggkNr) {
        var fst = await _stammdatenService.GetFst();
        var ktoNr = Ktr.ExtrGgk(ggkNr, (int)fst.Stellen);
        var konto = await _kontenService.GetKto(ktoNr);
        return konto?.Kst ?? 0;
    }

    async Task<IReadOnlyList<Bu>> GetSelectedBu() {
        if (gridView.SelectedCells.Count == 0)
            return new List<Bu>();

        // Selected cells become distinct row indexes; for example, cells in rows 3, 1 and 3 give
        // [1, 3].
        var idxLst = gridView.SelectedCells.Cast<DataGridViewCell>().Select(r => r.RowIndex)
            .ToList().Distinct().ToList();
        // Sorting keeps the result in grid order, whatever order the cells were selected in.
        idxLst.Sort();
        // Bookings are fetched one id at a time, and any null result is dropped.
        return await idxLst.Select(GetIdByRowIndex).ToList().ToAsyncEnumerable()
            .SelectAwait(async i => await _buchungService.GetBuById(i)).Where(x => x != null).ToListAsync();
    }

    void RegistrierenToolStripMenuItem_Click(object sender, EventArgs e) {
        _formOpener.ShowModalForm<RegDlg>();
    }

    /// <summary>
    /// Does nothing unless the dialog returns OK.
    /// </summary>
    async void AbstimmSetzenButton_Click(object sender, EventArgs e) {
        var dlg = _formOpener.ShowModalFormWithReturnValue<AbstimmDlg, (decimal, bool)>();
        if (dlg.DialogResult != DialogResult.OK)
            return;

        var (betrag, isHaben) = dlg.Data;
        eingUms.Focus();

        var abstTxt = betrag.Geld0();
        // The opening balance is tied to the position after the last booking; for example, with 10
        // bookings it gets 11.
        _abstimmService.SetVortrag(isHaben, betrag, (await _buchungService.GetBuchungen()).Count + 1);
        abstTxt += " ";
        abstimmTextbox.Text = abstTxt;
        RefreshAbstimm();

        await AktualisiereAbstimmsumme();
    }

    /// <summary>
    /// Only reacts in Konto mode, and only to Enter.
    /// </summary>
    void BuList_KeyDown(object sender, KeyEventArgs e) {
        if (_mode != Mode.Konto)
            return;

        if (e.KeyData == Keys.Enter) {
            var content = buList.Text;
            // `FindString` matches the first item starting with the typed text, and that item is
            // selected. Empty or unmatched text is replaced by the previously selected account.
            if (!string.IsNullOrEmpty(content) && buList.FindString(content) != -1) {
                buList.SelectedIndex = buList.FindString(content);
                e.Handled = true;
            } else {
                buList.Text = _selectedKto;
            }
        }
    }

    void OnSkonto() {
        // Skonto needs a non-zero amount; with zero the user is informed and nothing changes.
        if (eingUms.DecimalValue == decimal.Zero) {
            MessageBox.Show(@"Bitte geben Sie einen decimal ein, bevor Sie die Skonto-Funktion verwenden.",
                @"Hinweis: decimal fehlt",
                MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        AdjustSkonto(true);
        eingSkonto.Focus();
    }

    async Task UpdateCurIcon() {
        var fst = await _stammdatenService.GetFst();
        var curIcon = fst.Waehrung;
        // An unknown currency leaves the button text unchanged.
        if (WaehrungenIcons.ContainsKey(curIcon))
            curButton.Text = WaehrungenIcons[curIcon];
    }

    async void CurButton_Click(object sender, EventArgs e) {
        _formOpener.ShowModalForm<WaehrungDlg>();
        await UpdateCurIcon();
        eingUms.Focus();
    }

    void SetFontSizeMenuItem_Click(object sender, EventArgs e) {
        // Unparsable menu text falls back to 9.75.
        if (!float.TryParse(((ToolStripMenuItem)sender).Text, out var sz))
            sz = 9.75f;

        WinTools.GridViewFontSize = sz;
        // The grid is re-laid out before the menu checks are updated to the new size.
        ViewResized();
        UpdateSelectedFontSize();
    }

    void UpdateSelectedFontSize() {
        toolStripMenuItem5.Checked = false;
        toolStripMenuItem6.Checked = false;
        toolStripMenuItem7.Checked = false;
        toolStripMenuItem8.Checked = false;
        toolStripMenuItem9.Checked = false;
        var curSize = WinTools.GridViewFontSize;
        // Exact float matches only. A size outside these five values leaves every item unchecked.
        // Note that 11.25 maps to item 9, not item 6.
        switch (curSize) {
            case 9.75f:
                toolStripMenuItem5.Checked = true;
                break;
            case 11.25f:
                toolStripMenuItem9.Checked = true;
                break;
            case 12:
                toolStripMenuItem6.Checked = true;
                break;
            case 14:
                toolStripMenuItem7.Checked = true;
                break;
            case 16:
                toolStripMenuItem8.Checked = true;
                break;
        }
    }

    void ResetSortGlyph(string? exclude) {
        // An unknown column name gives -1, so no column is excluded and every glyph is cleared.
        ResetSortGlyph(gridView.Columns[exclude]?.Index ?? -1);
    }

    void ResetSortGlyph(int exclude) {
        foreach (DataGridViewColumn c in gridView.Columns) {
            if (c.Index != exclude)
                c.HeaderCell.SortGlyphDirection = SortOrder.None;
        }
    }

    /// <summary>
    /// Clears every glyph without exception, then returns the view update, passing `skipRefresh` on
    /// to it.
    /// </summary>
    Task ResetSort(bool skipRefresh = false) {
        foreach (DataGridViewColumn c in gridView.Columns)
            c.HeaderCell.SortGlyphDirection = SortOrder.None;
        return UpdateView(skipRefresh);
    }

    void ClearFocus() {
        // Resets the lost-focus counter and commits any pending cell edit before the selection is
        // cleared.
        _lostFocus = 0;
        gridView.EndEdit();
        gridView.ClearSelection();
    }

    protected override void Dispose(bool disposing) {
        // `components` is disposed only on an explicit dispose, not during finalization.
        if (disposing && components != null) {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
}
