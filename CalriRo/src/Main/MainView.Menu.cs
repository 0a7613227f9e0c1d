/*
 * Menu, toolbar and mode-switch handlers of the main window. The central grid has three layouts:
 * journal, account and sum list. _mode records which one is active, and buList selects the account
 * shown. The journal cursor is carried across mode changes through
 * _journalSelectionId/_journalSelectionOffset/_journalSelectionColumn and the
 * _ktoModeLastSelected* fields, which are reset once used. Most other handlers open a modal dialog
 * through _formOpener or call a service. Several that change data then follow the same order: show
 * a MessageBox on failure, refresh through UpdateView or RefreshAbr, and finally run Save on the
 * thread pool.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using BaseForms;
using BaseForms.Services;
using ZalnoMex;
using ZalnoMex.BaseObjects;
using ZalnoMex.BaseObjects.Dtos;
using ZalnoMex.Interfaces;
using ZalnoMex.Objects;
using ZalnoMex.Services;
using Serilog;
using Utilities;
using Utilities.Enums;
using Utilities.Extension;
using Utilities.Results;
using Timer = System.Windows.Forms.Timer;

namespace CalriRo.Main
{
	public partial class MainView : MyForm, IMessageFilter
	{
		/// <summary>
		/// Does nothing when the journal is already shown. Otherwise it rebuilds the journal layout
		/// and then puts the cursor back, preferring bookings taken over from account mode and
		/// otherwise using the remembered journal position.
		/// </summary>
		private async Task SwitchToJournalMode()
		{
			if (_mode != Mode.Journal)
			{
				// The previous mode is kept before _mode is overwritten, because the cursor logic
				// below only looks for account bookings when the switch comes from Mode.Konto.
				Mode prevMode = _mode;
				_mode = Mode.Journal;
				buList.Items.Clear();
				ktoViewModeComboBox.Visible = false;
				ktoLeftButton.Visible = false;
				ktoRightButton.Visible = false;
				journalModeButton.Checked = true;
				kontoModeButton.Checked = false;
				MakeVis();
				buList.DropDownStyle = ComboBoxStyle.DropDownList;
				// The handler is detached before the journal items are added, so setting
				// SelectedIndex to 0 does not start RefreshAbr/UpdateView. This method triggers
				// both itself, further down. UpdateGridView and SwitchToKtoMode attach the handler
				// again with a -= / += pair.
				buList.SelectedIndexChanged -= BuList_SelectedIndexChanged;
				buList.Items.AddRange(_buListJournalItems);
				buList.SelectedIndex = 0;
				Font font = abrNrLabel.Font;
				font = new Font(font.FontFamily, 12f);
				abrNrLabel.Font = font;
				abrDatLabel.Font = font;
				await RefreshAbr();
				eingUms.Focus();
				// Any columns left over from the account or sum-list layout are dropped before
				// UpdateView(true) fills the grid for the journal.
				gridView.Columns.Clear();
				await UpdateView(true);
				gridView.ScrollToBottom();
				gridView.Refresh();
				ViewResized();
				gridView.Focus();
				eingUms.Focus();

				List<int> idx = new List<int>();
				// Row index that was at the top of the view when the journal was left: the
				// selected row minus its distance from the top. For example, selected row 120 at
				// offset 5 gives topIdx 115.
				int topIdx = GetRowIndexById(_journalSelectionId) - _journalSelectionOffset;
				if (prevMode == Mode.Konto)
				{
					// With no booking remembered from account mode, the code takes the number
					// before the first space of the current buList item. For "1200 Bank" that is
					// 1200. It then collects the index of every booking whose Konto or
					// GgKonto.WithoutExplicitStk equals that number.
					if (_ktoModeLastSelectedId == Guid.Empty && buList.SelectedItem != null)
					{
						string s = buList.SelectedItem.ToString() ?? "";
						s = s.SubstringSafe(0, s.IndexOf(" "));
						long konto = s.ToInt64();
						IReadOnlyList<Bu> b = await _buchungService.GetBuchungen();
						List<Bu> buch = b.ToList();
						idx = Enumerable.Range(0, buch.Count).Where(i => buch[i].Konto == konto || buch[i].GgKonto.WithoutExplicitStk == konto).ToList();
					}
					else
					{
						idx.Add(GetRowIndexById(_ktoModeLastSelectedId));
					}
				}

				// Sorting makes idx[0] the first matching row and Last() the final one, which the
				// visibility test relies on.
				idx.Sort();
				// handled becomes true once the rows from account mode lie outside the remembered
				// view and the grid has been moved to them. Only otherwise is the old journal
				// position restored. With topIdx 115 and 20 displayed rows, matches 100..140
				// overlap the view, so handled stays false.
				bool handled = false;
				if (idx.Count > 0)
				{
					//Check if selected rows are outside of view
					if ((idx.Last() < topIdx) || (idx[0] > topIdx + gridView.DisplayedRowCount(true)))
					{
						handled = true;
						// Guards against a first index outside the grid's rows before it is used
						// with ElementAt and scrolling.
						if (idx[0] >= 0 && idx[0] < gridView.RowCount)
						{
							// Translates the column remembered in account view into a journal
							// column index. For example, 1 becomes 9. The reset value -1, and any
							// unlisted value such as 5, fall to column 4.
							int column = _ktoModeLastSelectedColumn switch
							{
								0 => 6,
								1 => 9,
								2 => 4,
								3 => 8,
								4 => 5,
								6 => 0,
								7 => 2,
								_ => 4
							};
							IReadOnlyList<Bu> temp = await _buchungService.GetBuchungen();
							// FocusCellById returns the row it focused, and that row is scrolled
							// to the top of the view.
							int index = FocusCellById(temp.ElementAt(idx[0]).Id, column);
							gridView.SetFirstDisplayedScrollingRowIndex(index);
						}
					}
				}

				//Try to focus the last position in journal mode
				if (!handled && _journalSelectionId != Guid.Empty)
				{
					// Restores the remembered cell and scrolls so the row keeps its former
					// distance from the top. Row 120 with offset 5 puts row 115 first.
					int index = FocusCellById(_journalSelectionId, _journalSelectionColumn);
					gridView.SetFirstDisplayedScrollingRowIndex(index - _journalSelectionOffset);
				}

				// All carried-over positions are cleared so that a later mode switch cannot reuse
				// stale ones.
				_journalSelectionId = Guid.Empty;
				_ktoModeLastSelectedColumn = -1;
				_ktoModeLastSelectedId = Guid.Empty;
			}
		}

		/// <summary>
		/// Rebuilds the journal grid. Rows are not added individually: they are computed into
		/// _journalRowCache, and the grid only receives a row count.
		/// </summary>
		private async Task UpdateGridView()
		{
			IReadOnlyList<Bu> buch = await _buchungService.GetBuchungen();
			IReadOnlyList<Bu> temp = buch;
			// Detaching before attaching leaves exactly one subscription, whether or not the
			// handler was attached before.
			buList.SelectedIndexChanged -= BuList_SelectedIndexChanged;
			buList.SelectedIndexChanged += BuList_SelectedIndexChanged;
			CreateGridViewColumns();
			// The filter runs only when the search box holds text. An empty box shows every
			// booking.
			if (!string.IsNullOrEmpty(filterTextbox.Text))
			{
				temp = temp.Where(FilterBuchung).ToList();
			}
			if (gridView.Columns.Count > 0)
			{
				// The selected account is read on the UI thread before the row building moves to
				// the thread pool with the booking list.
				long showKto = GetSelectedKto();
				_journalRowCache = await Task.Run(() => GetGridViewRows(temp, showKto));
				// Resetting to 0 first makes the grid drop every existing row, even when the new
				// count equals the old one.
				gridView.RowCount = 0;
				gridView.RowCount = _journalRowCache.Count;
			}
			if (gridView.ColumnCount > 0)
			{
				// All cells are right-aligned by default. The "text" column is switched back to
				// left alignment and "nr" is made read-only, each only if that column exists.
				gridView.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
				DataGridViewColumn? col = gridView.GetColumnT("text");
				if (col != null)
				{
					col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
				}
				col = gridView.GetColumnT("nr");
				if (col != null)
				{
					col.ReadOnly = true;
				}
			}
			SetGridStyle();
			await AktualisiereAbstimmsumme(null);
			gridView.ClearSelection();
		}

		/// <summary>
		/// Forwards the account number as the text prefix that the string overload searches for.
		/// </summary>
		private Task SwitchToKtoMode(long konto)
		{
			return SwitchToKtoMode(konto.ToString());
		}

		/// <summary>
		/// s is a prefix of buList items of the form "Nummer Text". An empty s falls back to the
		/// first account.
		/// </summary>
		private async Task SwitchToKtoMode(string s = "")
		{
			if (_mode == Mode.Konto)
			{
				// Already in account mode with a matching item selected means nothing is rebuilt.
				// Because every string starts with "", an empty s returns here whenever any item
				// is selected.
				if (buList.SelectedItem?.ToString()?.StartsWith(s) == true)
				{
					return;
				}
			}
			_mode = Mode.Konto;
			// The mode combo box is reset without its handler, so UpdateKtoView does not run
			// before the account list exists.
			ktoViewModeComboBox.SelectedIndexChanged -= KtoViewModeComboBox_SelectedIndexChanged;
			ktoViewModeComboBox.SelectedIndex = 0;
			ktoViewModeComboBox.SelectedIndexChanged += KtoViewModeComboBox_SelectedIndexChanged;
			MakeVis();
			// When the account view was opened from the sum list (_backToSum), the mode buttons
			// are left as they are. Back later returns to the sum list.
			if (!_backToSum)
			{
				kontoModeButton.Checked = true;
				journalModeButton.Checked = false;
			}
			gridView.Visible = true;
			searchLabel.Visible = false;
			filterTextbox.Visible = false;
			copyButton.Enabled = false;
			changeButton.Enabled = false;
			// In account mode the period labels are reused: abrNrLabel reads "Saldo:" and
			// abrDatLabel receives the balance in UpdateKtoView.
			abrNrLabel.Text = "Saldo:";
			buList.DropDownStyle = ComboBoxStyle.DropDown;
			buList.Items.Clear();
			IReadOnlyList<Kto> konten = await _kontenService.GetKonten();
			// The "Nummer Text" item format is what the prefix search and the number parsing in
			// SwitchToJournalMode depend on.
			buList.Items.AddRange(konten.Select(k => k.Nummer + " " + k.Text).Cast<object>().ToArray());
			gridView.Columns.Clear();
			ViewResized();
			// The handler is attached again before an item is selected. The clear above left
			// SelectedIndex at -1, so the selection below fires BuList_SelectedIndexChanged, which
			// loads the view.
			buList.SelectedIndexChanged -= BuList_SelectedIndexChanged;
			buList.SelectedIndexChanged += BuList_SelectedIndexChanged;
			// FindString is a case-insensitive prefix search that returns -1 without a match. An s
			// of "12" selects the first item starting with "12", such as "1200 Bank". An unknown
			// prefix falls to the first account.
			if (!string.IsNullOrEmpty(s) && buList.FindString(s) != -1)
			{
				buList.SelectedIndex = buList.FindString(s);
				_selectedKto = buList.SelectedItem?.ToString() ?? "";
			}
			else if (buList.Items.Count > 0)
			{
				buList.SelectedIndex = 0;
			}
			await RefreshAbr();

			Font tempFont = abrNrLabel.Font;
			tempFont = new Font(tempFont.FontFamily, 12F);
			abrNrLabel.Font = tempFont;
			abrDatLabel.Font = tempFont;
			ViewResized();
			// The cursor memory for account mode starts empty for each new account view.
			_ktoModeLastSelectedColumn = -1;
			_ktoModeLastSelectedId = Guid.Empty;
			ktoViewModeComboBox.Visible = true;
			ktoLeftButton.Visible = true;
			ktoRightButton.Visible = true;
		}

		/// <summary>
		/// Sets up the account columns only in account mode, and only when the grid's column names
		/// differ from _ktoColumns, so repeated calls keep the existing columns.
		/// </summary>
		private void InitalizeKtoView()
		{
			//Initialize columns
			if (_mode != Mode.Konto)
			{
				return;
			}
			if (gridView.ColumnCount == _ktoColumns.Count)
			{
				if (_ktoColumns.Select(x => x.Name).SequenceEqual(gridView.Columns.Cast<DataGridViewTextBoxColumn>().Select(x => x.Name)))
				{
					return;
				}
			}
			gridView.Columns.Clear();
			// Clones are added because a DataGridViewColumn can belong to only one grid at a time,
			// and _ktoColumns stays a template.
			gridView.Columns.AddRange(_ktoColumns.Select(x => x.Clone() as DataGridViewColumn).ToArray()!);
		}

		/// <summary>
		/// Shows the bookings of the selected account in the chosen view mode and writes the
		/// balance into abrDatLabel. It returns early outside account mode, with no view mode
		/// chosen, or for an unknown account.
		/// </summary>
		private async Task UpdateKtoView()
		{
			if (_mode != Mode.Konto || ktoViewModeComboBox.SelectedItem == null)
			{
				return;
			}
			if (gridView.Columns.Count == 0)
			{
				InitalizeKtoView();
			}
			abrDatLabel.Text = "";
			// Remembered as text so that KontoMode_Click can reopen this account through
			// SwitchToKtoMode.
			long konto = GetSelectedKto();
			_ktoModeLastSelectedKto = konto.ToString();
			decimal saldo = 0;
			
			Kto? gkt = await _kontenService.GetKto(konto);
			// For an unknown account the label stays blank and the grid keeps its previous rows.
			if (gkt == null)
			{
				return;
			}
			await _buchungService.SetBuNummer();
			List<Bu> buch = (await _buchungService.GetBuchungen()).ToList();

			// Bookings are ordered by period and then by date. OrderBy/ThenBy are stable, so
			// bookings with equal keys keep their order.
			buch = buch.OrderBy(o => o.Abr).ThenBy(o => o.Date).ToList();
			if (buch.Any())
			{
				string? selected = ktoViewModeComboBox.SelectedItem.ToString();
				// The combo box text selects the mode. Any other text is treated as Normal.
				KtoViewMode viewMode = selected switch {
						"Normal" => KtoViewMode.Normal,
						"Abstimm" => KtoViewMode.Abstimm,
						"OPOS" => KtoViewMode.Opos,
						_ => KtoViewMode.Normal
				};
				(_kontoRowCache, List<int> dimRowIndices, saldo) = await KtoView.GetKtoViewRows(buch, viewMode, gkt);
				// The old rows are cleared and the count is set again from _kontoRowCache. The
				// rows listed by GetKtoViewRows are then dimmed.
				gridView.Rows.Clear();
				gridView.RowCount = 0;
				gridView.RowCount = _kontoRowCache.Count;
				gridView.ClearSelection();
				gridView.DimRows(dimRowIndices);
				// Read-only cells keep dim gray text even while selected.
				foreach (var cell in gridView.Rows.Cast<DataGridViewRow>().SelectMany(x => x.Cells.Cast<DataGridViewCell>()).Where(x => x.ReadOnly))
				{
					cell.Style.SelectionForeColor = Color.DimGray;
				}
			}
			// Without any bookings, saldo keeps its initial 0 and that is what is shown.
			abrDatLabel.Text = saldo.FormatSollHaben();
			ViewResized();
		}

		/// <summary>
		/// Aufruf Abrechnung festschreiben
		/// </summary>
		private void FestschreibenToolStripMenuItem_Click(object sender, EventArgs e)
		{
			_formOpener.ShowModalForm<AbrFestDlg>();
		}

		/// <summary>
		///Aufruf Datev
		/// </summary>
		private void DATEVToolStripMenuItem_Click(object sender, EventArgs e)
		{
			_formOpener.ShowModalForm<DatevExpDlg>();
		}

		/// <summary>
		/// Aufruf Hilfe
		/// </summary>
		private void HilfeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			_formOpener.ShowModalForm<HilfeDlg>();
		}

		/// <summary>
		/// The data is saved before control passes to the other program part and this form is
		/// disposed.
		/// </summary>
		private async void ReToolStripMenuItem_Click(object sender, EventArgs e)
		{
			await Save();
			WinTools.SwitchToProg(2);
			Dispose();
		}

		private void PrüfungsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			_formOpener.ShowModalForm<PruefCdDlg>();
		}

		private async void CSVToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// When the export succeeds, its lines are written to the chosen file. Otherwise the
			// error text is shown. An empty file name skips the export entirely.
			SaveFileDialog dlg = new SaveFileDialog() { Filter = "CSV|*.csv", Title = "Daten exportieren", FileName = "export.csv" };
			if (dlg.ShowDialog() == DialogResult.OK && !string.IsNullOrEmpty(dlg.FileName))
			{
				await _exportRenvatecService.ExportCsv().BiBindAsync(async x => await _pathService.Create(dlg.FileName).WriteAllLinesAsync(x), error =>
				{
					MessageBox.Show(this, error, "Fehler aufgetreten", MessageBoxButtons.OK, MessageBoxIcon.Error);
				});
			}
		}

		/// <summary>
		/// Durchblättern Konten
		/// </summary>
		private void KtoLeftButton_Click(object sender, EventArgs e)
		{
			// Moving the selection fires BuList_SelectedIndexChanged, which loads the neighbouring
			// account. The checks keep the index inside 0..Count-1.
			if (buList.SelectedIndex > 0)
			{
				buList.SelectedIndex--;
			}
		}

		private void KtoRightButton_Click(object sender, EventArgs e)
		{
			if (buList.SelectedIndex < buList.Items.Count - 1)
			{
				buList.SelectedIndex++;
			}
		}

		/// <summary>
		/// Rechnung schreiben
		/// </summary>
		private void SerienrechnungToolStripMenuItem_Click(object sender, EventArgs e)
		{
			_formOpener.ShowModalForm<SerienBriefDlg>();
		}

		/// <summary>
		/// Taschenrechner
		/// </summary>
		private void TaschenrechnerToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				// If the calculator cannot be started, the exception text is shown instead of
				// being rethrown.
				Process.Start(@"C:\Windows\system32\calc.exe");
			}
			catch (Exception ex)
			{
				MessageBox.Show("Rechner wurde nicht gefunden.\n\n" + ex.Message, @"Kein Rechner", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void ZMToolStripMenuItem_Click(object sender, EventArgs e)
		{
			_formOpener.ShowModalForm<ZmDlg>();
		}

		private async void BankbelegeCSVToolStripMenuItem_Click(object sender, EventArgs e)
		{
			await ImportCsv(ImportCsvService.ImportType.Bankbelege);
		}

		private async void PayPalCSVToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// The PayPal import runs only after its options dialog is confirmed.
			if (_formOpener.ShowModalForm<ImportPayPalDlg>() == DialogResult.OK)
			{
				await ImportCsv(ImportCsvService.ImportType.PayPal);
			}
		}

		private async void AdrToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Mode, first visible row, current cell and selected account are stored in
			// Utilities.Help.FibuState before switching away. A missing current cell gives null
			// indices.
			Utilities.Help.FibuState = new FibuState
			{
				Mode = (int)_mode,
				FirstDisplayedInd = gridView.FirstDisplayedScrollingRowIndex,
				SelRowInd = gridView.CurrentCell?.RowIndex,
				SelColInd = gridView.CurrentCell?.ColumnIndex,
				SelKto = GetSelectedKto()
			};
			WinTools.SwitchToProg(1);
			await Save();
			Dispose();
		}

		private async void StammdatenToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// The dialog's return value is not used. The title and grid are refreshed afterwards,
			// and Save is started on the thread pool without being awaited.
			_formOpener.ShowModalFormWithReturnValue<StmdatView, bool, string>(false);
			await UpdateTitle();
			gridView.Refresh();
			Task.Run(Save);
		}

		private async void SichernToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				Fst fst = await _stammdatenService.GetFst();
				Param param = await _paramService.Get();
				// The last directory used is preferred, falling back to My Documents. The
				// suggested name joins Fst.SelectedNr and Fst.Wj.
				string path = param.ManSavePath ?? Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
				SaveFileDialog dlg = new SaveFileDialog
				{
					InitialDirectory = path,
					DefaultExt = "dat",
					Filter = @"Mandantendatei|*.dat",
					FileName = fst.SelectedNr + fst.Wj.ToString() + ".dat",
					CheckFileExists = false
				};
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					// The chosen directory is stored in Param before writing, so the next backup
					// opens there even if this write fails.
					path = Path.GetDirectoryName(dlg.FileName);
					param.ManSavePath = path;
					await _paramService.Set(param);
					SavedataDto savedataDto = await _dataAccessProvider.GetSavedata();
					Result result = await _pathService.Create(dlg.FileName).ProtoSaveAsync(savedataDto);
					if (result.Success)
					{
						MessageBox.Show(@"Daten erfolgreich gesichert.", @"Gesichert", MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
					else
					{
						MessageBox.Show(result.Error, @"Fehler beim Speichern", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}
			catch (Exception ex)
			{
				// Any exception while saving is logged and answered with a general error message
				// instead of leaving the handler.
				this._logger.Error(ex, "");
				MessageBox.Show(@"Es konnte auf Grund eines Fehlers nicht gespeichert werden!", @"Speicherfehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void SchließenToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Close();
		}

		//Buttons Journal und Kontomode
		private async void JournalMode_Click(object sender, EventArgs e)
		{
			// A pending cell edit is discarded so that it cannot be committed into the new layout.
			gridView.CancelEdit();
			await SwitchToJournalMode();
		}

		private async void KontoMode_Click(object sender, EventArgs e)
		{
			gridView.CancelEdit();
			// Reopens the account last shown. An empty value selects the first account.
			await SwitchToKtoMode(_ktoModeLastSelectedKto);
		}

		//Buttons
		private async void CSVDateiToolStripMenuItem_Click(object sender, EventArgs e)
		{
			await ImportCsv(ImportCsvService.ImportType.Bankbelege);
		}

		private async void Paste_Click(object sender, EventArgs e)
		{
			await InsertBuchung();
		}

		private async void Copy_Click(object sender, EventArgs e)
		{
			await DuplicateBuchung();
		}

		private void SuSaToolStripMenuItem1_Click(object sender, EventArgs e)
		{
			_formOpener.ShowModalForm<SusaDruckDlg>();
		}

		private void JournalToolStripMenuItem_Click(object sender, EventArgs e)
		{
			_formOpener.ShowModalForm<JournalDruckDlg>();
		}

		private void UStVAToolStripMenuItem_Click(object sender, EventArgs e)
		{
			_formOpener.ShowModalForm<UstvaDlg>();
		}

		private async void NeueAbrechnungToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Only a confirmed new period switches the view back to the current period and scrolls
			// to its last booking.
			if (_formOpener.ShowModalForm<AbrAbschl>() == DialogResult.OK)
			{
				await RefreshAbr();
				await _stammdatenService.Set<bool>(f => f.ShowAllAbr, false);
				alleAbrechnungenToolStripMenuItem.Checked = false;
				nurAktuelleAbrechnungToolStripMenuItem.Checked = true;
				await UpdateView(false);
				gridView.EndEdit();
				gridView.ClearSelection();
				gridView.ScrollToBottom();
			}
		}

		private void PrintButton_Click(object sender, EventArgs e)
		{
			journalToolStripMenuItem.PerformClick();
		}

		private void EuerToolStripMenuItem_Click(object sender, EventArgs e)
		{
			_formOpener.ShowModalForm<EuerDlg>();
		}

		private async void OeffnenToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Unlike NeueAbrechnung, this refresh runs whatever the dialog result.
			_formOpener.ShowModalForm<AbrDlg>();
			await RefreshAbr();
			await _stammdatenService.Set<bool>(f => f.ShowAllAbr, false);
			alleAbrechnungenToolStripMenuItem.Checked = false;
			nurAktuelleAbrechnungToolStripMenuItem.Checked = true;
			await UpdateView(false);
			gridView.EndEdit();
			gridView.ClearSelection();
			gridView.ScrollToBottom();
		}

		/// <summary>
		/// Toggles only when the item is checked while the stored ShowAllAbr is still false, so the
		/// stored flag ends true. In every other case nothing changes.
		/// </summary>
		private async void AlleAbrechnungenToolStripMenuItem_Click(object sender, EventArgs e)
		{
			bool show = alleAbrechnungenToolStripMenuItem.Checked;
			if (show)
			{
				show = !(await _stammdatenService.GetFst()).ShowAllAbr;
			}
			if (show)
			{
				await ToggleShowAllAbr();
			}
		}

		private async void NurAktuelleAbrechnungToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// The mirror of the handler above: it toggles only when checked while ShowAllAbr is
			// true, leaving the flag false.
			bool show = nurAktuelleAbrechnungToolStripMenuItem.Checked;
			if (show)
			{
				show = (await _stammdatenService.GetFst()).ShowAllAbr;
			}
			if (show)
			{
				await ToggleShowAllAbr();
			}
		}

		private void SuSaToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Prints the account currently selected above the grid.
			_formOpener.ShowModalForm<KtoPrintDlg, long>(GetSelectedKto());
		}

		private async void BackButton_Click(object sender, EventArgs e)
		{
			await Back();
		}

		/// <summary>
		/// Back (Esc): from an account opened out of the sum list to the sum list, otherwise to the
		/// journal.
		/// </summary>
		private async Task Back()
		{
			// The flag is cleared before the sum-list button is clicked, so the next Back from
			// there goes to the journal.
			if (_backToSum)
			{
				_backToSum = false;
				sumListButton.PerformClick();
				return;
			}

			await SwitchToJournalMode();
		}

		private async void BuList_SelectedIndexChanged(object sender, EventArgs e)
		{
			_selectedKto = buList.SelectedItem?.ToString() ?? "";
			await RefreshAbr();
			await UpdateView();
		}

		private async void KtoViewModeComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			await UpdateKtoView();
		}

		private async void FilterTextBox_TextChanged(object sender, EventArgs e)
		{
			await UpdateView();
		}

		/// <summary>
		/// "Suchen/Filtern" (Ctrl+F): into the search box, whose text filters the view.
		/// </summary>
		private void SuchenFilternToolStripMenuItem_Click(object sender, EventArgs e)
		{
			filterTextbox.Focus();
			filterTextbox.SelectAll();
		}

		/// <summary>
		/// Flips between all periods and the current one (Fst.ShowAllAbr) and shows the journal
		/// accordingly.
		/// </summary>
		private async Task ToggleShowAllAbr()
		{
			// The stored flag is read, inverted and written back. Both menu items mirror the new
			// value, and the button gets its non-hover image, which the mouse handlers below
			// switch.
			bool showAll = !(await _stammdatenService.GetFst()).ShowAllAbr;
			await _stammdatenService.Set<bool>(f => f.ShowAllAbr, showAll);
			alleAbrechnungenToolStripMenuItem.Checked = showAll;
			nurAktuelleAbrechnungToolStripMenuItem.Checked = !showAll;
			showAllButton.Image = showAll ? _showAllImgDis : _showOneImgDis;
			await UpdateView(false);
			gridView.ScrollToBottom();
		}

		private async void ShowAllButton_Click(object sender, EventArgs e)
		{
			await ToggleShowAllAbr();
		}

		private void ShowAllButton_MouseEnter(object sender, EventArgs e)
		{
			// The hover image follows the checked state of the "all periods" item.
			showAllButton.Image = alleAbrechnungenToolStripMenuItem.Checked ? _showAllImgHot : _showOneImgHot;
		}

		private void ShowAllButton_MouseLeave(object sender, EventArgs e)
		{
			showAllButton.Image = alleAbrechnungenToolStripMenuItem.Checked ? _showAllImgDis : _showOneImgDis;
		}

		/// <summary>
		/// Summen- und Saldenliste on screen: the grid alone, the entry line and the account
		/// navigation are hidden (MakeVis shows them again for the journal and account views).
		/// </summary>
		private async void SumListButton_Click(object sender, EventArgs e)
		{
			gridView.CancelEdit();
			// The sum list is entered directly, without SwitchToJournalMode or SwitchToKtoMode, so
			// their cursor memory is not touched.
			_mode = Mode.SumList;
			journalModeButton.Checked = false;
			kontoModeButton.Checked = false;
			foreach (Control c in new Control[]
			         {
				         buList, ktoViewModeComboBox, ktoLeftButton, ktoRightButton, abrNrLabel, abrDatLabel, umsatzLabel, ggkLabel, blglabel,
				         datLabel, ktoLabel, textLabel, eingUms, skontoBtn, curButton, eingGgk, ktopl, eingBlg, eingDat, datUp, datDown, eingKto,
				         ktopl2, eingText, eingKst, eingSkonto, abstimmTextbox, abstimmSetzenButton, abstimmMinusLabel, abstimmVerbuchtTextBox,
				         abstimmGleichLabel, abstimmResultatTextBox
			         })
				c.Visible = false;
			ktoTextLabel.Text = "";
			ustTextLabel.Text = "";
			searchLabel.Visible = true;
			filterTextbox.Visible = true;
			gridView.Columns.Clear();
			// The columns come from clones of the _sumColumns template, as in InitalizeKtoView.
			gridView.Columns.AddRange(_sumColumns.Select(x => (DataGridViewColumn)x.Clone()).ToArray());
			await UpdateView(true);
			ViewResized();
			gridView.Focus();
		}

		private void CopyButton_Click(object sender, EventArgs e)
		{
			// Forwards to Copy_Click, which duplicates the booking.
			Copy_Click(sender, e);
		}

		private void DeleteButton_Click(object sender, EventArgs e)
		{
			Del_Click(sender, e);
		}

		/// <summary>
		/// "Buchung ändern": the selected booking in its details (as F8).
		/// </summary>
		private async void ChangeButton_Click(object sender, EventArgs e)
		{
			await OpenErwBuDet();
		}

		/// <summary>
		/// "Wiederk. Buchungen einfügen": the bookings marked recurring in the period before (in the
		/// first period: the same period of the year before) are booked once more, their dates moved
		/// on into the current period.
		/// </summary>
		private async void WiederToolStripMenuItem_Click(object sender, EventArgs e)
		{
			var fst = await _stammdatenService.GetFst();
			var von = fst.GetAktAbrVon();
			// The source period starts at the previous period's start, or one year earlier for
			// period 1. monate counts the whole months between both starts: one year back gives
			// 12, so each date moves twelve months on.
			var quelleVon = fst.AktAbrNr > 1 ? fst.GetAbrVon(fst.AktAbrNr - 1).Value : von.PlusYears(-1);
			var monate = NodaTime.Period.Between(quelleVon, von, NodaTime.PeriodUnits.Months).Months;
			var buchungen = (await _buchungService.GetWdkBu()).Select(bu =>
			{
				var args = bu.ToArgs();
				args.Date = args.Date.PlusMonths(monate);
				// Every copy is booked into the current period, whatever period the original had.
				args.Abr = fst.AktAbrNr;
				return args;
			}).ToList();
			if (buchungen.Count == 0)
			{
				MessageBox.Show("Keine wiederkehrenden Buchungen vorhanden.", "Wiederk. Buchungen einfügen", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			var result = await _buchungImportService.AddBuchArray(buchungen);
			if (!result.Success)
				MessageBox.Show(result.Error, "Wiederk. Buchungen einfügen", MessageBoxButtons.OK, MessageBoxIcon.Error);
			// The view is refreshed and the data saved even when adding failed.
			await UpdateView();
			await Task.Run(Save);
		}

		private void BwaButton_Click(object sender, EventArgs e)
		{
			bWAToolStripMenuItem.PerformClick();
		}

		private void EinUebButton_Click(object sender, EventArgs e)
		{
			euerToolStripMenuItem.PerformClick();
		}

		private void GuvButton_Click(object sender, EventArgs e)
		{
			guVToolStripMenuItem.PerformClick();
		}

		private void BilanzButton_Click(object sender, EventArgs e)
		{
			bilanzToolStripMenuItem.PerformClick();
		}

		private void RechnerButton_Click(object sender, EventArgs e)
		{
			taschenrechnerToolStripMenuItem.PerformClick();
		}

		/// <summary>
		/// BWA of the year as PDF (no options dialog exists: without tax lines and previous year).
		/// </summary>
		private async void BWAToolStripMenuItem_Click(object sender, EventArgs e)
		{
			var doc = await _printBwaService.Print(false, false);
			// The document is rendered to the PDF print path.
			await doc.RenderTo(_pathService.GetPrintPath("pdf"));
		}

		private void GuVToolStripMenuItem_Click(object sender, EventArgs e)
		{
			_formOpener.ShowModalForm<GuvGridDlg>();
		}

		private void BilanzToolStripMenuItem_Click(object sender, EventArgs e)
		{
			_formOpener.ShowModalForm<BilanzDlg>();
		}

		private void OPOSOffenePostenToolStripMenuItem_Click(object sender, EventArgs e)
		{
			_formOpener.ShowModalForm<OposPrintDlg>();
		}

		/// <summary>
		/// Mahnungen: reminder letters for all debtors (one RTF file, opened by the service).
		/// </summary>
		private async void ToolStripMenuItem3_Click(object sender, EventArgs e)
		{
			// The debtor account range comes from the accounts flagged as its start and end. A
			// false return from Print means no reminder was due.
			long von = await _kontenService.GetKtoNr(KtoFkt.DebitorenBeginn);
			long bis = await _kontenService.GetKtoNr(KtoFkt.DebitorenEnde);
			if (!await _printMahnungenRtfService.Print(null, von, bis, _pathService.GetPrintPath("rtf"), false))
			{
				MessageBox.Show("Keine Mahnungen zu schreiben.", "Mahnungen", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		/// <summary>
		/// Grundbuch / Kasse of the current period as PDF: the account chosen above the grid, else
		/// the cash account.
		/// </summary>
		private async void GrundbuchKasseToolStripMenuItem_Click(object sender, EventArgs e)
		{
			long konto = GetSelectedKto();
			if (konto == 0)
			{
				// With no account selected (0), the first account flagged Kasse is used, or 0 if
				// there is none.
				konto = (await _kontenService.GetKonten()).FirstOrDefault(x => x.HasFlag(KtoType.Kasse))?.Nummer ?? 0;
			}

			var doc = await _printKasseService.Print(true, konto, 0, true, true);
			// A failed print result is reported as information, and nothing is rendered.
			if (!doc.Success)
			{
				MessageBox.Show(doc.Error, "Grundbuch / Kasse", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			await doc.Value.RenderTo(_pathService.GetPrintPath("pdf"));
		}

		/// <summary>
		/// Kontenstammdaten: the chart of accounts without choosing one.
		/// </summary>
		private async void ToolStripMenuItem2_Click(object sender, EventArgs e)
		{
			_formOpener.ShowModalFormWithReturnValue<KtoSelDlg, KtoSelDlg.KtoSelDlgArgs, long>(new KtoSelDlg.KtoSelDlgArgs(0, false));
			gridView.Refresh();
			await Task.Run(Save);
		}

		private void Ktopl_Click(object sender, EventArgs e)
		{
			// The chosen number goes into the counter-account field only on OK. Focus returns to
			// that field either way.
			var res = _formOpener.ShowModalFormWithReturnValue<KtoSelDlg, KtoSelDlg.KtoSelDlgArgs, long>(new KtoSelDlg.KtoSelDlgArgs(0, true));
			if (res.DialogResult == DialogResult.OK)
			{
				eingGgk.Text = res.Data.ToString();
			}

			eingGgk.Focus();
		}

		private void Ktopl2_Click(object sender, EventArgs e)
		{
			var res = _formOpener.ShowModalFormWithReturnValue<KtoSelDlg, KtoSelDlg.KtoSelDlgArgs, long>(new KtoSelDlg.KtoSelDlgArgs(0, true));
			if (res.DialogResult == DialogResult.OK)
			{
				eingKto.Text = res.Data.ToString();
			}

			eingKto.Focus();
		}

		/// <summary>
		/// Opens the next fiscal year; the view then shows the year that is selected.
		/// </summary>
		private async void NeuesWJ_Click(object sender, EventArgs e)
		{
			// Asks with the number of the following year (Wj + 1) and saves the current data
			// before the service runs.
			Fst fst = await _stammdatenService.GetFst();
			if (MessageBox.Show($"Wirtschaftsjahr {fst.Wj + 1} anlegen?", "Neues WJ", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
			{
				return;
			}

			await Save();
			try
			{
				Result result = await _newWjService.NewWj();
				if (!result.Success)
				{
					MessageBox.Show(result.Error, "Neues WJ", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			catch (Exception ex)
			{
				// Exceptions are logged and shown. Title, view and save still run afterwards.
				_logger.Error(ex, "");
				MessageBox.Show("Das neue Wirtschaftsjahr konnte nicht angelegt werden.\n\n" + ex.Message, "Neues WJ", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			await UpdateTitle();
			await UpdateView(false);
			await Task.Run(Save);
		}

		private async void BankbelegeMT940EinlesenToolStripMenuItem1_Click(object sender, EventArgs e)
		{
			// The file's encoding is detected before its lines are read and handed to the MT940
			// import.
			OpenFileDialog dlg = new OpenFileDialog { Filter = "MT940|*.sta;*.mt940;*.txt|Alle Dateien|*.*", Title = "Bankbelege (MT940) einlesen" };
			if (dlg.ShowDialog() != DialogResult.OK)
			{
				return;
			}

			var file = _pathService.Create(dlg.FileName);
			Result result = await _importMt940Service.Import(await file.ReadAllLinesAsync(file.DetectFileEncoding()), new List<Bu>(), false);
			if (!result.Success)
			{
				MessageBox.Show(result.Error, "Fehler beim Einlesen", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			await UpdateView(false);
			await Task.Run(Save);
		}

		/// <summary>
		/// Takes the bookings of a client file (as "Mandant sichern" writes it) into this year.
		/// </summary>
		private async void BuchungenAusMandantenbelegToolStripMenuItem_Click(object sender, EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog { Filter = @"Mandantendatei|*.dat", Title = "Buchungen aus Mandantendatei" };
			if (dlg.ShowDialog() != DialogResult.OK)
			{
				return;
			}

			try
			{
				// The whole client file is loaded, and its bookings are added as arguments. The
				// success message reports the number of bookings in the file.
				var daten = await _pathService.Create(dlg.FileName).ProtoLoadAsync<SavedataDto>();
				Result result = await _buchungImportService.AddBuchArray(daten.Buchungen.Select(x => x.ToArgs()).ToList());
				MessageBox.Show(result.Success ? $"{daten.Buchungen.Count} Buchungen eingelesen." : result.Error, "Import");
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Fehler beim Import", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			await UpdateView(false);
			await Task.Run(Save);
		}

		/// <summary>
		/// Shared by both "Bankbelege" menu entries and the PayPal import. On success, result.Value
		/// holds the number of bookings read.
		/// </summary>
		private async Task ImportCsv(ImportCsvService.ImportType type)
		{
			OpenFileDialog dlg = new OpenFileDialog { Filter = "CSV|*.csv", Title = "CSV-Datei einlesen" };
			if (dlg.ShowDialog() != DialogResult.OK)
			{
				return;
			}

			Result<int> result = await _importCsvService.Import(type, _pathService.Create(dlg.FileName));
			if (result.Success)
			{
				MessageBox.Show($"{result.Value} Buchungen eingelesen.", "Import", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			else
			{
				MessageBox.Show(result.Error, "Fehler beim Import", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			await UpdateView(false);
			await Task.Run(Save);
		}

		private async void BankbelegeMT940BearbeitenToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Guid.Empty in the returned data means no booking is to be selected after the
			// refresh.
			var res = _formOpener.ShowModalFormWithReturnValue<Mt940BearbeitenDlg, Guid>();
			await UpdateView(false);
			if (res.Data != Guid.Empty)
			{
				SelectBuchung(res.Data);
			}

			await Task.Run(Save);
		}

		/// <summary>
		/// Deletes the current period with its postings (the last period only, as the service
		/// checks).
		/// </summary>
		private async void LoeschenToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Fst fst = await _stammdatenService.GetFst();
			if (MessageBox.Show($"Abrechnung {fst.AktAbrNr} mit ihren Buchungen löschen?", "Abrechnung löschen", MessageBoxButtons.YesNo,
				    MessageBoxIcon.Question) != DialogResult.Yes)
			{
				return;
			}

			// The service gets a callback that removes the period's bookings through
			// _buchungService.
			Result<bool> result = await _abrechnungsService.DeleteAbr(true, false, bus => _buchungService.RemoveBuch(bus));
			if (!result.Success)
			{
				MessageBox.Show(result.Error, "Abrechnung löschen", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			await RefreshAbr();
			await UpdateView(false);
			await Task.Run(Save);
		}

		/// <summary>
		/// End date of the current period: not before its newest posting, not after the fiscal year.
		/// </summary>
		private async void ZeitreumSetzenToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Fst fst = await _stammdatenService.GetFst();
			// The newest booking date of the current period is the earliest allowed end. A period
			// without bookings allows its own start date.
			NodaTime.LocalDate neueste = (await _buchungService.GetBuchungen(fst.AktAbrNr)).Select(x => x.Date).DefaultIfEmpty(fst.GetAktAbrVon()).Max();
			var res = _formOpener.ShowModalFormWithReturnValue<AbrZeit, (NodaTime.LocalDate min, NodaTime.LocalDate max, NodaTime.LocalDate), NodaTime.LocalDate>(
				(neueste, fst.WjEnde, fst.GetAktAbrBis()));
			if (res.DialogResult != DialogResult.OK)
			{
				return;
			}

			// The chosen date becomes the current period's end, and the period labels are
			// refreshed even after an error.
			Result result = await _abrechnungsService.SetAbrBis(fst.AktAbrNr, res.Data);
			if (!result.Success)
			{
				MessageBox.Show(result.Error, "Zeitraum setzen", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			await RefreshAbr();
			await Task.Run(Save);
		}

		/// <summary>
		/// The period labels of the journal: the date sets the period's end, the number opens another
		/// period (in the account view they show the balance).
		/// </summary>
		private void AbrDat_Click(object sender, EventArgs e)
		{
			// Both labels act only in journal mode. In account mode they show the balance and
			// ignore clicks.
			if (_mode == Mode.Journal)
			{
				zeitreumSetzenToolStripMenuItem.PerformClick();
			}
		}

		private void AbrNr_Click(object sender, EventArgs e)
		{
			if (_mode == Mode.Journal)
			{
				oeffnenToolStripMenuItem.PerformClick();
			}
		}

		/// <summary>
		/// Ends the program without saving what was not saved yet.
		/// </summary>
		private void ProgrammAbbrechenToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (MessageBox.Show("Programm ohne Speichern beenden?", "Programm abbrechen", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				// The flag is set and the timer stopped before Close, so anything running while
				// the form closes already sees them.
				_preventSave = true;
				_timer.Stop();
				Close();
			}
		}

		private async void PruefenToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// The string returned by the version check is shown as it is.
			MessageBox.Show(await _updateService.CheckVersion(), "Update");
		}

		private void HerunterladenToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// The main window is passed to the download dialog as its Control argument.
			_formOpener.ShowModalForm<DownloadUpdateDlg, Control>(this);
		}

		private void TestToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Test();
		}

		private void UeberToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// The About dialog is created directly instead of through _formOpener.
			var dlg = new AboutDlg();
			dlg.ShowDialog();
		}

		private void Menu_Click(object sender, EventArgs e)
		{
		}

		private void Buttons_Click(object sender, EventArgs e)
		{
		}
	}
}
