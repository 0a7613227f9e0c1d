/*
 * Builds a yearly ledger report for a range of account numbers, both as a MigraDoc document and as
 * semicolon-separated CSV lines. Print loads accounts, bookings and master data, keeps only
 * accounts in range that the balance lookup contains, and gives each account its own section from
 * NewPageKonten. Accounts 1400 and 1600 get one balance row; other accounts get booking rows that
 * ListKonten and GetBuchungKontenRow produce and AddKontenPages writes, with running totals
 * carried across pages by UebertragKonten. Each account ends with AddLastLine's balance table and
 * a matching CSV line.
 */
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using ZalnoMex.Objects;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using NodaTime;
using System.Text;
using Utilities;
using Utilities.Enums;
using Utilities.Extension;
using Utilities.Interfaces;
using Utilities.Results;

namespace ZalnoMex.Auswertung.Print {
	public class PrintKontenService {

		private readonly IKontenService _kontenService;
		private readonly IBuchungService _buchungService;
		private readonly IStammdatenService _stammdatenService;
		private readonly IDateTimeNowService _dateTimeNowService;
		/// <summary>
		/// Border width shared by the booking table and the closing balance table.
		/// </summary>
		private float linewidth = 0.3f;

		public PrintKontenService(IKontenService kontenService, IBuchungService buchungService, IStammdatenService stammdatenService,
			IDateTimeNowService dateTimeNowService) {
			this._kontenService = kontenService;
			this._buchungService = buchungService;
			this._stammdatenService = stammdatenService;
			this._dateTimeNowService = dateTimeNowService;
		}

		public async Task<Result<(List<string> csvlist, Document doc)>> Print(long von, long bis) {
			// A reversed range such as 1600..1400 is swapped, so it selects the same accounts as
			// 1400..1600.
			if (von > bis) {
				(von, bis) = (bis, von);
			}

			Document doc = new Document().SetDefaultFont();
			// Because the list already holds this header, the count check in the loop is true
			// every time, so every account block, the first included, follows two separator lines.
			List<string> csvlist = ["Datum;BU;Ggkkonto;Buchungstext;USt %;Beleg;Soll;Haben"];

			IReadOnlyList<Kto> konten = await this._kontenService.GetKonten().ConfigureAwait(false);
			IReadOnlyList<Bu> buchungen = await this._buchungService.GetBuchungen(null).ConfigureAwait(false);
			// Built from all accounts and bookings before the range filter; it decides below which
			// accounts appear and supplies their balances.
			SaldoLookup salden = new(konten, buchungen);

			Fst stammdaten = await this._stammdatenService.GetFst().ConfigureAwait(false);

			konten = [.. konten
				.Where(x => x.Nummer >= von && x.Nummer <= bis)
				.Where(x => salden.ContainsNummer(x.Nummer))];

			if (konten.Any() == false) {
				return Result.Fail(von == bis ? $"Keine Buchungen zum Konto {von}" : $"Keine Buchungen zu den Konten von {von} bis {bis}");
			}

			foreach (Kto konto in konten.OrderBy(x => x.Nummer)) {
				// Page 1 of an account has no carry-over, so both totals are zero.
				Table table = NewPageKonten(stammdaten, doc, konto.Nummer, konto.Text, 1, 0M, 0M);

				if (csvlist.Count > 0) {
					csvlist.Add(";;");
					csvlist.Add(";;");
				}
				csvlist.Add($"Konto:;{konto.Nummer}");

				// These two accounts list no bookings, only their balance at fiscal year end, and
				// add no booking lines to the CSV.
				if (konto.Nummer is 1400 or 1600) {
					AddSpecialKonto(table, stammdaten, salden, konto);
				} else {
					// The range-filtered list is passed, and ListKonten looks the account up in it
					// again.
					Result res = AddKontenPages(buchungen, konten, stammdaten, konto, table, doc, csvlist);
					if (res.Success == false) {
						return Result.Fail(res.Error);
					}
				}

				SaldoStruct saldo = salden.GetSaldoStruct(konto);
				AddLastLine(doc, saldo);
				csvlist.Add($"EB-Wert:;{saldo.Eb.GetSorH()};Saldo:;{saldo.Saldo.GetSorH()};"
					+ $";;{saldo.JvzS.Abs().Geld0(false)};{saldo.JvzH.Abs().Geld0(false)};;");
			}
			if (doc.Sections.Count == 0) {
				return Result.Fail("Keine Konten in diesem Bereich vorhanden");
			}

			return Result.Ok((csvlist, doc));
		}

		private static void AddSpecialKonto(Table table, Fst fst, SaldoLookup salden, Kto k) {
			Row row2 = table.AddRow();
			// Printed as day and month only, matching the date column of booking rows.
			string stichtag = fst.WjEnde.ToString("dd.MM.", Konstanten.CultureInfo);
			decimal saldo = salden.GetSaldo(k);
			// A positive balance goes to Soll and a negative one, sign-flipped, to Haben; a zero
			// balance leaves both cells empty.
			string soll = saldo > 0 ? saldo.Geld() : "";
			string haben = saldo < 0 ? saldo.Negate(true).Geld() : "";
			row2.AddCells(stichtag, "", "", k.Text, "", "", soll, haben);
		}

		private Result AddKontenPages(IReadOnlyList<Bu> buchungen, IReadOnlyList<Kto> konten, Fst fst,
			Kto k, Table table, Document doc, List<string> csvlist) {

			// Page 1 was already written by Print, so the first break creates page 2; x counts
			// text lines used on the current page and ll drives row shading.
			int page = 2;
			decimal soll = 0, haben = 0;
			int x = 0;
			int ll = 1;

			Result<List<KontenEntry>> result = ListKonten(buchungen, konten, fst.Stellen, k.Nummer);
			if (result.Success == false) {
				return Result.Fail(result.Error);
			}

			foreach (KontenEntry kk in result.Value) {
				// A page holds up to 42 text lines; on overflow the carry row closes the page
				// before the current entry, so that entry opens the next page.
				if (x > 41) {

					table = UebertragKonten(fst, doc, table, page, k.Nummer, k.Text, soll, haben);

					page++;
					x = 1;
					// With ll reset to 0 the first row of each following page is grey, while on
					// page 1 ll starts at 1, so the first row is white.
					ll = 0;
				}

				Row row = table.AddRow();
				row.Borders.Top.Width = 0;
				row.Borders.Bottom.Width = 0;
				row.Shading.Color = ll % 2 == 0 ? new Color(224, 224, 224) : Color.Parse("White");
				// The minimum date is shown as an empty cell.
				string date = kk.Date != Konstanten.MinDate ? kk.Date.ToString("dd.MM.", Konstanten.CultureInfo) : "";
				row.AddCells(date, kk.Stk > 0 ? kk.Stk.ToString() : "", kk.GgktoNummer, kk.Comment, kk.Prz.GeldPrz(), kk.Beleg, kk.Soll.Geld(), kk.Haben.Geld());
				// Removes the inner borders between BU and GgKonto and between Soll and Haben,
				// matching the column setup in NewPageKonten.
				row[1].Borders.Right.Width = 0;
				row[2].Borders.Left.Width = 0;
				row[6].Borders.Right.Width = 0;
				row[7].Borders.Left.Width = 0;

				// The CSV line holds Soll and Haben as plain decimals, not formatted with Geld as
				// in the printed row.
				csvlist.Add(kk.ToCsvLine());

				soll += kk.Soll;
				haben += kk.Haben.Abs();
				ll += 1;

				// Wrapped comments count as several lines toward the page limit, measured at a
				// width of 160.
				int kk_innerHeight = kk.Comment.GetTextLineHeight(Konstanten.DefaultPrintFont, 160);
				x += kk_innerHeight;
			}
			return Result.Ok();
		}

		/// <summary>
		/// Appends to the last section, which belongs to the current account; removing the border
		/// between the label row and the value row makes the two read as one block.
		/// </summary>
		private void AddLastLine(Document doc, SaldoStruct saldo) {
			Sections sections = doc.Sections;
			Table table = sections[sections.Count - 1].AddTable();
			table.Style = "Table";
			table.Borders.Color = Colors.Black;
			table.Borders.Width = (Unit)this.linewidth;
			table.Borders.Left.Width = (Unit)this.linewidth;
			table.Borders.Right.Width = (Unit)this.linewidth;
			table.Format.LeftIndent = (Unit)2;
			table.Format.RightIndent = (Unit)2;

			table.AddColumn().Width("4.9cm").RightAlignment();
			table.AddColumn().Width("4.8cm").RightAlignment();
			table.AddColumn().Width("4.8cm").RightAlignment();
			table.AddColumn().Width("4.8cm").RightAlignment();

			Row row2 = table.AddRow();
			row2.Borders.Bottom.Width = 0;
			row2.AddCells("EB-Wert", "Saldo", "JVZ-Soll", "JVZ-Haben");

			Row row3 = table.AddRow();
			row3.Borders.Top.Width = 0;

			row3.AddCells(
				saldo.Eb.GetSorH(),
				saldo.Saldo.GetSorH(),
				saldo.JvzS.Abs().Geld0(false),
				saldo.JvzH.Abs().Geld0(false)
			);
		}
		/// <summary>
		/// Starts a new section for each page: a borderless header table with client name, fiscal
		/// year, date and page number, then the bordered eight-column booking table that is
		/// returned for later rows. The column heading row has HeadingFormat set, so MigraDoc
		/// repeats it if the table breaks across pages. From page 2 on, a row carries the totals
		/// from the previous page.
		/// </summary>
		private Table NewPageKonten(Fst fst, Document doc, long kto, string ktoText, int page, decimal soll, decimal haben) {
			Section footers = doc.AddSection();
			footers.PageSetup.TopMargin = Unit.FromMillimeter(8);
			footers.PageSetup.BottomMargin = 0;
			footers.PageSetup.LeftMargin = Unit.FromMillimeter(8);
			footers.AddParagraph();
			Table table = footers.AddTable();
			table.Style = "Table";
			table.Borders.Width = 0;
			table.TopPadding = 0.5;
			table.BottomPadding = 3;
			table.Format.LeftIndent = (Unit)2;
			table.Format.RightIndent = (Unit)2;
			table.AddColumn("6.5cm").LeftAlignment();
			table.AddColumn("6.5cm").CenterAlignment();
			table.AddColumn("6.3cm").RightAlignment();

			Row row = table.AddRow();
			row.AddCells($"{fst.MandantenAdresse.Name}/{fst.Wj}", "MicroBüro V1.0", this._dateTimeNowService.GetDateNowString("dd.MM.yy"));
			Row row2 = table.AddRow();
			row2.AddCells($"{fst.MandantenAdresse.Name}", "Jahreskonto", $"Seite {page}");

			table = footers.AddTable();
			table.Style = "Table";
			table.Borders.Color = Colors.Black;
			table.Borders.Width = (Unit)this.linewidth;
			table.TopPadding = 2;
			table.BottomPadding = 2;
			table.Format.LeftIndent = (Unit)2;
			table.Format.RightIndent = (Unit)2;

			table.AddColumn("1.6cm").CenterAlignment();
			table.AddColumn("1cm").RightAlignment().NoRightBorder();
			table.AddColumn("2cm").RightAlignment().NoLeftBorder();

			table.AddColumn("5.4cm").LeftAlignment();
			table.AddColumn("1.5cm").RightAlignment();
			table.AddColumn("2cm").RightAlignment();
			table.AddColumn("2.9cm").RightAlignment().NoRightBorder();
			table.AddColumn("2.9cm").RightAlignment().NoLeftBorder();

			Row row3 = table.AddRow();
			// Spans all eight columns so the account line covers the full table width.
			row3[0].MergeRight = 7;
			row3[0].AddParagraph($"\u00A0\u00A0\u00A0\u00A0Konto  {kto}\t{ktoText}").LeftAlignment();

			Row row4 = table.AddRow();
			row4.HeadingFormat = true;
			row4.Shading.Color = Color.Parse("White");
			row4.AddCells("Datum", "BU", "GgKonto", "Buchungstext", "USt %", "Beleg", "Soll", "Haben");

			if (page > 1) {
				Row rowA = table.AddRow();
				rowA.Borders.Bottom.Width = (Unit)this.linewidth;
				// Columns 0 to 5 merge for the label, so the totals land in the Soll and Haben
				// columns.
				rowA[0].MergeRight = 5;
				rowA[0].AddParagraph($"-Übertrag von Blatt {page - 1}-").CenterAlignment();
				rowA[6].AddParagraph(soll.Geld0(false));
				rowA[7].AddParagraph(haben.Geld0(false));
			}

			return table;
		}

		/// <summary>
		/// Closes the current table with the totals so far, then opens the page given here;
		/// NewPageKonten labels its carry row with page minus one, so both rows name matching
		/// pages.
		/// </summary>
		private Table UebertragKonten(Fst fst, Document doc, Table table, int page, long kto, string ktoText, decimal soll, decimal haben) {
			Row rowA = table.AddRow();
			rowA[0].MergeRight = 5;
			rowA[0].AddParagraph($"-Übertrag nach Blatt {page}-").CenterAlignment();
			rowA[6].AddParagraph(soll.Geld0(false));
			rowA[7].AddParagraph(haben.Geld0(false));

			table = NewPageKonten(fst, doc, kto, ktoText, page, soll, haben);
			return table;
		}

		/// <summary>
		/// Haben, compensation and tax accounts look at all bookings; financial, general ledger,
		/// debtor and creditor accounts only at bookings where they are Konto or GgKonto; any other
		/// account yields no rows. The chosen bookings are sorted by Abr, then Date. A booking
		/// yields one entry for each Update item whose Nr is the account, using Haben plus Soll as
		/// the amount.
		/// </summary>
		private Result<List<KontenEntry>> ListKonten(IReadOnlyList<Bu> buchungen, IEnumerable<Kto> konten, byte stellen, long kontoNr) {
			Kto? konto = konten.FirstOrDefault(x => x.Nummer == kontoNr);
			if (konto is null || buchungen.Any() == false) {
				return Result.Ok(new List<KontenEntry>());
			}

			IReadOnlyList<Bu> kontoBuchungen;
			if (konto.HasFlag(KtoType.HabenKonto) || konto.HasFlag(KtoType.KompensationsKonto) || konto.HasFlag(KtoType.SteuerKonto)) {
				kontoBuchungen = buchungen.ToList();
			} else if (konto.HasFlag(KtoType.FinanzKonto) || konto.HasFlag(KtoType.SachKonto) || Ktr.IsDeb(konto.Nummer, stellen) || Ktr.IsKred(konto.Nummer, stellen)) {
				kontoBuchungen = buchungen.Where(x => x.Konto == kontoNr || x.GgKonto.WithoutExplicitStk == kontoNr).ToList();
			} else {
				return Result.Ok(new List<KontenEntry>());
			}

			kontoBuchungen = kontoBuchungen.OrderBy(o => o.Abr).ThenBy(o => o.Date).ToList();

			if (kontoBuchungen.Count == 0) {
				return Result.Ok(new List<KontenEntry>());
			}

			IEnumerable<Result<KontenEntry>> results = kontoBuchungen.SelectMany(b => b.Update.Where(uk => uk.Nr == konto.Nummer).Select(uk => uk.Haben + uk.Soll)
				.Select(betrag => GetBuchungKontenRow(konto, b, betrag)));
			return results.Sequence();
		}

		/// <summary>
		/// The counter account is GgKonto without an explicit tax key. When that is the account
		/// itself, or the account is a Haben or compensation account with a positive amount, Konto
		/// is shown instead.
		/// </summary>
		private Result<KontenEntry> GetBuchungKontenRow(Kto konto, Bu b, decimal betrag) {
			long ggkto = b.GgKonto.WithoutExplicitStk;
			if (b.GgKonto.WithoutExplicitStk == konto.Nummer || ((konto.HasFlag(KtoType.HabenKonto) || konto.HasFlag(KtoType.KompensationsKonto)) && betrag > 0)) {
				ggkto = b.Konto;
			}

			// A non-positive tax key becomes 0; the rate comes from that key and the booking date,
			// and a failed lookup fails this row.
			int stk = b.EffectiveStk > 0 ? b.EffectiveStk : 0;

			Result<decimal> przFromStkRes = Ust.GetPrzFromStk(stk, b.Date);
			if (przFromStkRes.Success == false) {
				return Result.Fail(przFromStkRes.Error);
			}

			KontenEntry res = new(b.Comment, betrag, b.Date, b.Beleg, ggkto.ToString(), stk, przFromStkRes.Value);

			return Result.Ok(res);
		}

		/// <summary>
		/// The amount's sign decides its column: 120 gives Soll 120 and Haben 0, -80 gives Soll 0
		/// and Haben 80, and 0 gives 0 in both.
		/// </summary>
		private readonly struct KontenEntry {
			public KontenEntry(string comment, decimal betrag, LocalDate date, string beleg, string ggktoNummer, int stk, decimal prz) {
				this.Comment = comment;
				this.Betrag = betrag;
				this.Soll = this.Betrag > 0 ? betrag : 0;
				this.Haben = this.Betrag <= 0 ? betrag.Abs() : 0;

				this.Beleg = beleg;
				this.Date = date;
				this.GgktoNummer = ggktoNummer;
				this.Stk = stk;
				this.Prz = prz;
			}

			public string Beleg { get; }
			public string Comment { get; }

			public LocalDate Date { get; }
			public string GgktoNummer { get; }
			public decimal Haben { get; }
			public decimal Soll { get; }
			public int Stk { get; }
			public decimal Betrag { get; }
			public decimal Prz { get; }

			/// <summary>
			/// The date has no trailing dot, unlike the printed "dd.MM." column, and the line ends
			/// with a semicolon.
			/// </summary>
			public string ToCsvLine() {
				StringBuilder b = new(this.Date.ToString("dd.MM", Konstanten.CultureInfo));
				b.Append(';');
				b.Append(this.Stk);
				b.Append(';');
				b.Append(this.GgktoNummer);
				b.Append(';');
				b.Append(this.Comment);
				b.Append(';');
				b.Append(this.Prz.GeldPrz());
				b.Append(';');
				b.Append(this.Beleg);
				b.Append(';');
				b.Append(this.Soll);
				b.Append(';');
				b.Append(this.Haben);
				b.Append(';');
				return b.ToString();
			}
		}
	}
}
