/*
 * Handles the main form's grid mouse clicks, key presses, autosave and the refresh of its grid,
 * labels, fonts and input helper texts for the journal, account and sum-list modes. A message
 * filter and ProcessCmdKey decide which mouse and key input reaches the grid while a cell is being
 * edited. UpdateView holds a semaphore and picks the grid loader for the current _mode; the
 * loaders fill the row caches and set RowCount. ReplaceGridViewEntryWith, UpdateGridViewEntry and
 * AddGridViewEntry patch single cached rows instead. The other methods fill labels and input
 * fields from the stammdaten, konten and buchung services.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BaseForms;
using ZalnoMex;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using ZalnoMex.Objects;
using ZalnoMex.ValueObjects;
using NodaTime;
using Serilog;
using Utilities;
using Utilities.Enums;
using Utilities.Extension;
using Utilities.Results;
using Help = Utilities.Help;
using Keys = System.Windows.Forms.Keys;
using Timer = System.Timers.Timer;

namespace CalriRo.Main
{
    public partial class MainView : MyForm, IMessageFilter
    {
        /// <summary>
        /// Returning true swallows the message before any control sees it, and false passes it on.
        /// Only the left-button down and double-click messages and the right-button messages 0x204
        /// to 0x206 are examined.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            var mousePos = MousePosition;
            // Offsets convert screen mouse coordinates into grid client coordinates. The grid's
            // own HitTest is then fed these values.
            var clientPos = gridView.PointToClient(mousePos);
            int xOffset = clientPos.X;
            int yOffset = clientPos.Y;
            switch (m.Msg)
            {
                case 0x201:
                case 0x203:
                // Every other message returns false at once, so moves, wheel and keys pass through
                // untouched.
                case >= 0x204 and <= 0x206:
                    break;
                default:
                    return false;
            }

            // With no current cell the examined clicks are swallowed entirely.
            if (gridView.CurrentCell == null) ///aktuell editierbare Zelle
                return true;
            var currentCell = gridView.CurrentCell;
            // A click exactly on the grid's left or top client edge is swallowed as well.
            if (xOffset == 0 || yOffset == 0)
                return true;
            //bestimme Location
            var hit = gridView.HitTest(xOffset, yOffset);
            //ist es die gleiche Zelle? - Nein->wechsel
            if ((hit.RowIndex != currentCell.RowIndex || hit.ColumnIndex != currentCell.ColumnIndex) &&
                hit.RowIndex != -1 && hit.ColumnIndex != -1)
            {
                // A click on a different valid cell commits the running edit first and sets
                // _updateRow. The click is then consumed, so the grid itself never handles it.
                _updateRow = true;
                gridView.EndEdit();
                //aktuelle Scroll-Pos merken
                var p = gridView.FirstDisplayedScrollingRowIndex;
                //Selektion aufheben
                gridView.ClearSelection();
                //Select Neuer Zelle
                if (hit.RowIndex >= 0)
                {
                    // Selects the clicked cell, including row 0.
                    gridView.SetCurrentCell(hit.ColumnIndex, hit.RowIndex);
                    // The scroll position read before ClearSelection is put back afterwards, so
                    // moving the current cell does not scroll the grid.
                    gridView[hit.ColumnIndex,hit.RowIndex].Selected = true;
                    //alte Scrollposition wiederherstellen (statt: ersetzen)
                    gridView.SetFirstDisplayedScrollingRowIndex(p);
                }

                return true;
            }

            // A click on the current cell, a header or an empty area passes through, so editing
            // inside the cell goes on normally.
            return false;
        }

        /// <summary>
        /// Returning true marks the key as handled, so the grid does not move to another cell.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            switch (keyData)
            {
                // Enter is swallowed while a cell is in edit mode. Right is swallowed only in the
                // "text" column when _endOfTextfield is set, so the caret there does not jump out
                // of the cell.
                case Keys.Enter when gridView.IsCurrentCellInEditMode:
                case Keys.Right when gridView.CurrentCell != null && gridView.IsCurrentCellInEditMode &&
                                     gridView.CurrentCell.OwningColumn.Name == "text" && _endOfTextfield:
                    return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Timer callback for autosave, which does nothing while the form is hidden. Anything
        /// thrown by the call is discarded, so a failed autosave shows no message.
        /// </summary>
        private void TimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (!Visible)
                return;
            try
            {
                _fibuDataService.Save();
            }
            catch
            {
                //ignore
            }
        }

        private void Test()
        {
        }

        /// <summary>
        /// Manual save, skipped while _preventSave is set. An error result is shown to the user in
        /// a message box.
        /// </summary>
        private async Task Save()
        {
            if (_preventSave)
                return;
            await _fibuDataService.Save().OnError(error => MessageBox.Show(error, "Fehler beim Speichern",
                MessageBoxButtons.OK, MessageBoxIcon.Error));
        }

        private async Task UpdateTitle()
        {
            var fst = await _stammdatenService.GetFst();

            // The title shows the selected number and the fiscal year from the stammdaten.
            Text = $@"Microbüro  -  {fst.SelectedNr} {fst.Wj}";
        }

        private void RefreshAbstimm()
        {
            // All four reconciliation controls share one rule: they are shown only for manual
            // reconciliation with a carried-forward balance.
            abstimmMinusLabel.Visible = _abstimmService.IsManuell() && _abstimmService.HasVortrag();
            abstimmResultatTextBox.Visible = _abstimmService.IsManuell() && _abstimmService.HasVortrag();
            abstimmGleichLabel.Visible = _abstimmService.IsManuell() && _abstimmService.HasVortrag();
            abstimmVerbuchtTextBox.Visible = _abstimmService.IsManuell() && _abstimmService.HasVortrag();
        }

        private async Task RefreshAbr()
        {
            switch (_mode)
            {
                case Mode.Journal:
                {
                    var fst = await _stammdatenService.GetFst();

                    // Journal mode shows the current settlement number over the two-digit year.
                    // For example, AktAbrNr 3 and Wj 2024 give "3/24", next to that settlement's
                    // end date.
                    abrNrLabel.Text = @$"{fst.AktAbrNr}/{fst.Wj - 2000}";
                    abrDatLabel.Text = fst.GetAktAbrBis().ToLongDateString();

                    break;
                }
                case Mode.Konto:
                {
                    string kto = buList.SelectedItem?.ToString();
                    // The account number is the list entry's text before its first space.
                    kto = kto?.SubstringSafe(0, kto.IndexOf(' '));
                    // The label is cleared first, so it stays empty when no account is selected or
                    // the account is not found.
                    abrDatLabel.Text = "";
                    if (kto != null)
                    {
                        var konto = await _kontenService.GetKto(kto.ToInt64());
                        if (konto != null)
                        {
                            var konten = await _kontenService.GetKonten();
                            var buchungen = await _buchungService.GetBuchungen();
                            // The balance is computed from all accounts and all postings, not from
                            // the rows shown.
                            var saldoLookup = new SaldoLookup(konten, buchungen);
                            abrDatLabel.Text = saldoLookup.GetSaldo(konto).FormatSollHaben();
                        }
                    }

                    abrNrLabel.Text = @"Saldo:";
                    break;
                }
            }
        }

        /// <summary>
        /// Reloads the posting replaceWith and puts it into the cached row that currently holds
        /// toReplace. When the posting no longer exists, the whole view is rebuilt instead.
        /// </summary>
        private async Task ReplaceGridViewEntryWith(Guid replaceWith, Guid toReplace)
        {
            int currentRowInd = GetRowIndexById(toReplace);
            var bu = await _buchungService.GetBuById(replaceWith);
            if (bu != null)
            {
                switch (_mode)
                {
                    case Mode.Journal:
                        // A grid that does not hold the journal columns, or a row index outside
                        // the grid, leaves the cache unchanged.
                        if (gridView.Columns.Count < _journalColumns.Length ||
                            currentRowInd >= gridView.Rows.Count || currentRowInd < 0)
                            break;
                        int ind = _journalRowCache.FindIndex(x => x.Id == toReplace);
                        if (ind != -1)
                            _journalRowCache[ind] = bu;
                        gridView.InvalidateRow(currentRowInd);
                        break;
                    case Mode.Konto:
                        if (gridView.Columns.Count < _ktoColumns.Count ||
                            currentRowInd >= gridView.Rows.Count ||
                            currentRowInd < 0)
                            break;
                        // Difference between the old signed row amount and the new amount. For
                        // example, an old row with Soll 100 (+100) replaced by a posting of 80
                        // gives betragDiff 20.
                        var betragDiff = GetRowBetragWithSign(currentRowInd) - bu.Betrag.InForeign;
                        long ktoNr = GetSelectedKto();
                        var kto = await _kontenService.GetKto(ktoNr);
                        if (kto != null)
                        {
                            var ktoTuple = bu.ToKtoObj(kto);
                            if (ktoTuple != null)
                            {
                                var obj = ktoTuple.Value.Item1;
                                // The new row object keeps the read-only flag of the row it
                                // replaces.
                                obj.Ronly = _kontoRowCache[currentRowInd].Ronly;
                                _kontoRowCache[currentRowInd] = obj;
                            }
                        }

                        // From the changed row downward, only rows with no posting id (Guid.Empty)
                        // are adjusted; posting rows are skipped. Each adjusted amount is reduced
                        // by betragDiff. A positive result goes to Soll; zero or negative goes to
                        // Haben, sign removed. For example, 500 with diff 20 gives Soll 480, and
                        // -30 gives Haben 30.
                        for (int i = currentRowInd; i < gridView.RowCount; i++)
                        {
                            var subsequesntBuId = GetIdByRowIndex(i);
                            if (subsequesntBuId != Guid.Empty)
                                continue;
                            var subsequentBetrag = GetRowBetragWithSign(i);
                            subsequentBetrag -= betragDiff;
                            if (subsequentBetrag > 0)
                            {
                                _kontoRowCache[i].Soll = subsequentBetrag.Geld0();
                                _kontoRowCache[i].Haben = "";
                            }
                            else
                            {
                                _kontoRowCache[i].Soll = "";
                                _kontoRowCache[i].Haben = (-subsequentBetrag).Geld0();
                            }

                            gridView.InvalidateRow(i);
                        }

                        break;
                }
            }
            else
            {
                await UpdateView();
            }
        }

        private long GetSelectedKto()
        {
            // Modes ordered at or after MonthlySum have no account selection and give 0.
            if (_mode >= Mode.MonthlySum)
                return 0;
            var text = buList.SelectedItem?.ToString() ?? "";
            // The number is the text before the first space. Empty text or text without a space
            // gives 0.
            if (string.IsNullOrEmpty(text) || !text.Contains(" "))
                return 0;
            var ktoStr = text.Split(' ').FirstOrDefault();
            return ktoStr == null ? 0 : ktoStr.ToInt64();
        }

        private decimal GetRowBetragWithSign(int rowInd)
        {
            // Journal rows give the posting's foreign amount, and account rows give Soll minus
            // Haben. A missing row or any other mode gives 0, because ?? applies to the whole
            // subtraction.
            var betragDiff = _mode switch
            {
                Mode.Journal => _journalRowCache.ElementAtOrDefault(rowInd)?.Betrag.InForeign ?? 0,
                Mode.Konto => 
                    _kontoRowCache.ElementAtOrDefault(rowInd)?.Soll.ToDecimal() -
                    _kontoRowCache.ElementAtOrDefault(rowInd)?.Haben.ToDecimal() ?? 0,
                _ => 0
            };
            return betragDiff;
        }

        private Task UpdateGridViewEntry(Guid id)
        {
            // Replacing a posting by itself reloads its row from the service.
            return ReplaceGridViewEntryWith(id, id);
        }

        /// <summary>
        /// Inserts a newly created journal posting in the row after insertAfter and grows the grid
        /// by one row. If the index lookup returns -1, the new row goes to index 0.
        /// </summary>
        private async Task AddGridViewEntry(Guid insertAfter, Guid id)
        {
            if (_mode != Mode.Journal)
                return;
            var bu = await _buchungService.GetBuById(id);
            if (bu != null)
            {
                int currentRowInd = GetRowIndexById(insertAfter) + 1;
                // The grid must hold the full journal column set (11 columns, the same threshold
                // CreateGridViewColumns uses) before a row is inserted.
                if (currentRowInd < 0 || currentRowInd > gridView.RowCount ||
                    gridView.ColumnCount < 11)
                    return;
                _journalRowCache.Insert(currentRowInd, bu);
                gridView.RowCount++;
            }
        }

        private async Task UpdateView(bool initial = false)
        {
            // The semaphore lets only one view rebuild run at a time, so overlapping calls cannot
            // interleave cache and RowCount changes. Modes other than the three listed only get
            // the repaint.
            using var _ = await _updateViewSemaphore.LockAsync();
            switch (_mode)
            {
                case Mode.Journal:
                    await UpdateGridView();
                    break;
                case Mode.Konto:
                    await UpdateKtoView();
                    break;
                case Mode.SumList:
                    await UpdateSumList();
                    break;
            }

            // The initial load skips the explicit repaint.
            if (!initial)
                gridView.Refresh();
        }

        /// <summary>
        /// Summen- und Saldenliste: one row per account with postings, narrowed by the search box.
        /// </summary>
        private async Task UpdateSumList()
        {
            // An account is listed only if the lookup knows its number and the search box text
            // matches its number or text.
            var salden = new SaldoLookup(await _kontenService.GetKonten(), await _buchungService.GetBuchungen());
            var suche = new ParsedSearchString(filterTextbox.Text);
            _sumListCache = salden.Where(x => salden.ContainsNummer(x.KontoNummer) && suche.Matches(x.KontoNummer.ToString(), x.KontoText))
                .Select(x => new SumListCacheObject
                {
                    Konto = x.KontoNummer, Text = x.KontoText, Eb = x.Eb.FormatSollHaben(), Jvz = x.Jvz.FormatSollHaben(),
                    Saldo = x.Saldo.FormatSollHaben()
                })
                .ToList();
            // Setting RowCount to 0 before the new count drops every existing row, so no row keeps
            // content from the previous list even when the count is unchanged.
            gridView.RowCount = 0;
            gridView.RowCount = _sumListCache.Count;
            SetGridStyle();
        }

        private void CreateGridViewColumns()
        {
            // Columns are rebuilt only when fewer than 11 are present. Clones are added so the
            // template columns in _journalColumns are never attached to the grid themselves.
            if (gridView.Columns.Count < 11)
            {
                gridView.Columns.Clear();
                gridView.Columns.AddRange(_journalColumns.Select(x => x.Clone() as DataGridViewColumn).ToArray());
            }
        }

        private async Task AktualisiereAbstimmsumme(Bu bu = null)
        {
            // When a computed sum exists, the result box shows the computed sum minus the
            // reconciliation amount, for example 1000 - 800 = 200. Otherwise only the
            // reconciliation amount is shown, with a trailing space.
            var (abstimmBetrag, berechnet) = await _abstimmService.Get(bu);
            if (berechnet != 0)
            {
                abstimmResultatTextBox.Text = (berechnet - abstimmBetrag).Geld0() + " ";
                abstimmTextbox.Text = berechnet.Geld0();
                abstimmVerbuchtTextBox.Text = abstimmBetrag.Geld0();
            }
            else
            {
                abstimmTextbox.Text = abstimmBetrag.Geld0() + " ";
            }

            await RefreshAbr();
        }

        private async Task<List<Bu>> GetGridViewRows(IReadOnlyList<Bu> temp, long showKto)
        {
            // Posting numbers are set before the list is filtered.
            await _buchungService.SetBuNummer();

            var fst = await _stammdatenService.GetFst();
            byte aktAbrNr = fst.AktAbrNr;
            // showKto 0 or below keeps every account. Otherwise a posting is kept when the account
            // is either its Konto or its Gegenkonto without explicit tax key. Postings of other
            // settlements are dropped unless ShowAllAbr is set.
            temp = temp
                .Where(x => showKto <= 0 || x.Konto == showKto || x.GgKonto.WithoutExplicitStk == showKto)
                .Where(x =>
                    //nur akt. aktuelle Abrechnung anzeigen ?
                    fst.ShowAllAbr || x.Abr == aktAbrNr)
                .ToList();

            return temp.ToList();
        }

        /// <summary>
        /// Column widths are fractions of the form's width. For example, a width of 1200 gives soll
        /// 150, text 240 and nr 60 in the journal. The font sizes are applied in every mode.
        /// </summary>
        private void SetGridStyle()
        {
            switch (_mode)
            {
                case Mode.Journal:
                    if (gridView != null && gridView.ColumnCount > 7)
                    {
                        gridView.Columns["soll"].Width = Width / 8;
                        gridView.Columns["sollCur"].Width = 30;
                        gridView.Columns["haben"].Width = Width / 8;
                        gridView.Columns["habenCur"].Width = 30;
                        gridView.Columns["ggkto"].Width = Width / 7;
                        gridView.Columns["beleg"].Width = Width / 7;
                        gridView.Columns["datum"].Width = Width / 10;

                        gridView.Columns["konto"].Width = Width / 7;
                        gridView.Columns["text"].Width = Width / 5;
                        gridView.Columns["nr"].Width = Width / 20;
                    }

                    break;
                case Mode.Konto:
                    // Account mode addresses columns by position and only sizes a visible grid
                    // with more than 7 columns.
                    if (gridView != null && gridView.Visible && gridView.ColumnCount > 7)
                    {
                        //nr, blg,datum,text,ggkt,sollcur,soll,habencur,haben();
                        gridView.Columns[0].Width = Width / 20;
                        gridView.Columns[1].Width = Width / 30;
                        gridView.Columns[2].Width = Width / 7;
                        gridView.Columns[3].Width = Width / 4;
                        gridView.Columns[4].Width = Width / 10;
                        gridView.Columns[5].Width = Width / 30;
                        gridView.Columns[6].Width = Width / 8;
                        gridView.Columns[7].Width = Width / 8;
                    }

                    break;
                case Mode.SumList:
                    if (gridView != null && gridView.ColumnCount > 4)
                    {
                        gridView.Columns[0].Width = Width / 10;
                        gridView.Columns[1].Width = Width / 3;
                        gridView.Columns[2].Width = Width / 7;
                        gridView.Columns[3].Width = Width / 7;
                        gridView.Columns[4].Width = Width / 7;
                    }

                    break;
                case Mode.Ust:
                    break;
            }

            SetFontSize();
        }

        private void SetFontSize()
        {
            // All fonts derive from the one configured grid font size. Headers and labels get
            // sizes computed from it by the Help helpers.
            float fontsize = WinTools.GridViewFontSize;
            Font f = new Font(gridView.DefaultCellStyle.Font.FontFamily, fontsize);
            gridView.DefaultCellStyle.Font = f;
            var font = new Font(gridView.ColumnHeadersDefaultCellStyle.Font.FontFamily,
                Help.GetHeaderSize(fontsize));
            gridView.ColumnHeadersDefaultCellStyle.Font = font;
            // Mono draws no text in a cell lower than its font and leaves the header height as it is.
            gridView.ColumnHeadersHeight = font.Height + 9;

            font = new Font(umsatzLabel.Font.FontFamily, Help.GetLabelFontSize(fontsize));
            umsatzLabel.Font = font;
            ggkLabel.Font = font;
            blglabel.Font = font;
            datLabel.Font = font;
            ktoLabel.Font = font;
            textLabel.Font = font;
            ustTextLabel.Font = font;
            ktoTextLabel.Font = font;
            searchLabel.Font = font;
            abrNrLabel.Font = font;
            abrDatLabel.Font = font;

            f = new Font(menu.Font.FontFamily, fontsize);
            menu.Font = f;

            font = new Font(eingUms.Font.FontFamily, Help.GetLabelFontSize(fontsize));
            eingUms.Font = font;
            eingGgk.Font = font;
            eingBlg.Font = font;
            eingDat.Font = font;
            eingKto.Font = font;
            eingText.Font = font;
            eingKst.Font = font;
            eingSkonto.Font = font;
            abstimmResultatTextBox.Font = font;
            abstimmTextbox.Font = font;
            abstimmVerbuchtTextBox.Font = font;

            font = new Font(buList.Font.FontFamily, Help.GetHeaderSize(fontsize));
            buList.Font = font;
        }

        /// <summary>
        /// Fills the label under the input fields with the account text of either the Konto or the
        /// Gegenkonto field, depending on fuerKonto.
        /// </summary>
        private async Task CalcKtoText(bool fuerKonto)
        {
            var fst = await _stammdatenService.GetFst();

            string kontoText = "";
            long ktoNummer;
            var input = fuerKonto
                ? eingKto.Text
                : eingGgk.Text;
            if (fuerKonto)
            {
                ktoNummer = input.ToInt32();
            }
            else
            {
                // A Gegenkonto entry is read as a number and the account number is extracted from
                // it using the configured number of digits.
                ktoNummer = Ktr.ExtrGgk(input.ToInt64(), fst.Stellen);
            }

            if (ktoNummer != 0)
            {
                var kto = await _kontenService.GetKto(ktoNummer);
                if (kto != null)
                {
                    kontoText = kto.Text;
                }
                else
                {
                    // An unknown account number is reported and the label text stays empty.
                    MessageBox.Show("Konto konnte nicht gefunden werden.");
                }
            }
            else
            {
                kontoText = "";
            }

            if (fuerKonto)
            {
                //Kst suchen 
                var kstInput = eingKst.Text;

                var nNr = kstInput.ToInt32();
                // A cost-centre number that exists in the stammdaten gets the account text
                // assigned through the cost-centre service.
                if (nNr != 0) //Kst angegeben
                {
                    if (fst.Kst.FirstOrDefault(x => x.Nummer == nNr) != null)
                        await _kostenstellenService.SetKstText(nNr, kontoText);
                }
            }

            if (fuerKonto == false)
            {
                decimal skonto = eingSkonto.DecimalValue;
                decimal ust = eingUms.DecimalValue;
                // With both discount and amount entered, the label text is replaced by the
                // discount percentage. The percentage is |skonto| * 100 / (|ust| + |skonto|); for
                // example, 20 and 980 give 2.00. The text uses the current culture's decimal
                // separator.
                if (skonto != 0 && ust != 0)
                {
                    string str = (skonto.Abs() * 100.0m / (ust.Abs() + skonto.Abs())).ToString("F2");
                    string skontoUst = "";
                    try
                    {
                        var ggkNummer = eingGgk.Number();
                        var ktoNummer2 = eingKto.Number();
                        if (ggkNummer != 0 && skonto != 0)
                        {
                            var date = fst.GetAktAbrBis();
                            var kto = await _kontenService.GetKto(ktoNummer2);
                            var gkto = await _kontenService.GetKto(ggkNummer);
                            var stk = Ktr.CalcStk(fst.Stellen, kto, gkto);
                            // The discount is checked against the posting date at the end of the
                            // current settlement. The discount account's tax text is appended only
                            // when the check succeeds and that account has a tax key.
                            var skontoRes = await _miscService.TestAndCalcSkontoNeu(ktoNummer2, Gegenkonto.From(fst.Stellen, ggkNummer),
                                skonto, BuchungsBetrag.From(ust), date, stk);
                            if (skontoRes.Success)
                            {
                                var ktoSk = await _kontenService.GetKto(skontoRes.Value.skKonto);
                                if (ktoSk != null && ktoSk.Ustk != 0)
                                {
                                    skontoUst = Ust.Get(fst.Ktr, fst.Stellen, date, ktoSk.Ustk).Value.text;
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        //ignore
                    }

                    kontoText = $"Skt.: {str}%";
                    if (!string.IsNullOrEmpty(skontoUst))
                        kontoText += @", " + skontoUst;
                }
            }

            ktoTextLabel.Text = kontoText;
        }

        private async Task CalcUstText(bool fuerKonto)
        {
            ustTextLabel.Text = await _buchungValidationService.CalcUstText(fuerKonto, eingGgk.Number(), eingKto.Number(), eingUms.DecimalValue);
        }

        private void AdjustSkonto(bool ist)
        {
            // Repeated calls with the same state do nothing. Disabling clears the discount field
            // and moves focus to the amount field if the discount field had it.
            if (ist == _isSkonto) return;
            _isSkonto = ist;
            if (_isSkonto)
            {
                eingSkonto.Enabled = true;
            }
            else
            {
                eingSkonto.Enabled = false;
                eingSkonto.Text = "";
                if (eingSkonto.Focused)
                    eingUms.Focus();
            }
        }

        /// <summary>
        /// Copies one field's value from the last posting of the current settlement into its input
        /// field. Without a previous posting, every field but the date is left unchanged.
        /// </summary>
        private async Task Schleppen(InputFields feldNo)
        {
            var fst = await _stammdatenService.GetFst();
            var lastBu = await _buchungService.GetLastBu(fst.AktAbrNr);
            try
            {
                switch (feldNo)
                {
                    case InputFields.Gegenkonto:
                        if (lastBu != null)
                            eingGgk.Text = lastBu.GgKonto.ToString();
                        break;
                    case InputFields.Beleg:
                        // a voucher already there (typed, or set by open-item entry) is kept
                        if (lastBu != null && (eingBlg.Text ?? "").Trim() == "")
                            eingBlg.Text = lastBu.Beleg;
                        break;
                    case InputFields.Datum:
                        eingDat.Text = lastBu != null
                            ? lastBu.Date.ToString("ddMM", Konstanten.CultureInfo)
                            : fst.WjAnfang.ToString("ddMM", Konstanten.CultureInfo);
                        break;
                    case InputFields.Konto:
                        if (lastBu != null)
                            eingKto.Text = lastBu.Konto.ToString();
                        break;
                    case InputFields.Kostenstelle:
                        if (lastBu != null)
                            eingKst.Text = lastBu.Kst != 0 ? lastBu.Kst.ToString() : "";
                        break;
                    case InputFields.Buchungstext:
                        if (lastBu != null)
                            eingText.Text = lastBu.Comment;
                        break;
                    default:
                        MessageBox.Show($"Schleppen für Feld {feldNo.ToString()} nicht vorgesehen.");
                        break;
                }
            }
            catch (Exception e)
            {
                // Errors while filling a field are logged and reported. The stammdaten and
                // last-posting lookups run before the try and are not caught here.
                _logger.Error(e, "MainView Schleppen failed");
                MessageBox.Show($"Fehler beim Schleppen von Feld {feldNo.ToString()} auf getreten.");
            }
        }
    }
}
