/*
 * Builds a MigraDoc document for a profit and loss statement from accounts and bookings, with an
 * optional prior-year column. Print picks one of two paths. Each path loads master data, accounts
 * and bookings and groups them into items through GuvBuilder.GetPosten. It then gets a section and
 * a four-column table from NewTable, adds one row per item plus lettered sub-item rows, and ends
 * with a total row. The prior-year path pairs current and prior items by number and fails if no
 * prior-year data is returned.
 */
using MoreLinq;
using Utilities;
using Utilities.Extension;
using Utilities.Results;
using static Utilities.Results.Result;

namespace ZalnoMex.Auswertung.Print;

using BaseObjects; using Builder; using Builder.Objects; using Interfaces; using MigraDocCore.DocumentObjectModel; using MigraDocCore.DocumentObjectModel.Tables;

public class PrintGuVService
{
	private readonly IKontenService _kontenService;
	private readonly IBuchungService _buchungService;
	private readonly IStammdatenService _stammdatenService;
	private readonly IVorjahrService _vorjahrService;

	public PrintGuVService(IKontenService kontenService, IBuchungService buchungService, IStammdatenService stammdatenService, IVorjahrService vorjahrService)
	{
		_kontenService = kontenService;
		_buchungService = buchungService;
		_stammdatenService = stammdatenService;
		_vorjahrService = vorjahrService;
	}

	/// <summary>
	/// vj selects the two-year layout; p43 is passed unchanged to GuvBuilder.GetPosten.
	/// </summary>
	public async Task<Result<Document>> Print(bool vj = false, bool p43 = false)
	{
		return
			vj
				? await PrintWithVj(p43).ConfigureAwait(false)
				: await PrintWithoutVj(p43).ConfigureAwait(false);
	}

	private async Task<Result<Document>> PrintWithoutVj(bool p43)
	{
		var fst = await _stammdatenService.GetFst().ConfigureAwait(false);
		var konten = await _kontenService.GetKonten().ConfigureAwait(false);
		var buchungen = await _buchungService.GetBuchungen().ConfigureAwait(false);
		var posten = GuvBuilder.GetPosten(konten, buchungen, p43).Item1;
		var doc = new Document().SetDefaultFont(11);
		var tbl = NewTable(fst, doc, false);
		// Numbering starts at 1, so the first item is labelled "1.".
		foreach (var (posT, i) in posten.Select((x, i) => (x, i + 1)))
		{
			var row = tbl.AddRow().AddCells(new[]
			{
				$"{i}.",
				posT.Text
			});
			row.TopPadding = 4;
			var unterpos = posT.Unterposten;
			// Sub-items are listed only when there are at least two; a single sub-item shows only
			// through the item's own amount.
			if (unterpos.Count > 1)
			{
				foreach (var (unterT, j) in unterpos.Select((x, i) => (x, i)))
				{
					// j + 97 turns index 0 into 'a' and 1 into 'b', and SubstringSafe cuts the
					// text to 30 characters.
					row = tbl.AddRow().AddCells(new[]
					{
						"",
						$"{(char)(j + 97)}) {unterT.Text.SubstringSafe(0, 30)}",
						unterT.Umsatz.Geld0()
					});
					row.TopPadding = 0.4;
					row.BottomPadding = 0.4;
				}
				// After the loop, row is the last sub-item row, so the underline sits under the
				// last sub-amount and the item total goes into column 3 of that same row; without
				// sub-items it lands on the item's heading row.
				row[2].Borders.Bottom.Width = 1;
			}

			row[3].AddParagraph(posT.Umsatz.Geld0());
			row.BottomPadding = 4;
		}

		var lastRow = tbl.AddRow().HorizontalBorders(1);
		lastRow[0].MergeRight(1).AddParagraph("Gewinn");
		lastRow[3].AddParagraph(posten.Sum(t => t.Umsatz).Geld0());

		return Ok(doc);
	}

	private async Task<Result<Document>> PrintWithVj(bool p43)
	{
		var fst = await _stammdatenService.GetFst().ConfigureAwait(false);
		var konten = await _kontenService.GetKonten().ConfigureAwait(false);
		var buchungen = await _buchungService.GetBuchungen().ConfigureAwait(false);
		var vj = await _vorjahrService.GetVj().ConfigureAwait(false);
		// Returns the failure before any document is built.
		if (vj == null)
			return Fail("Keine Daten für das Vorjahr gefunden");
		var vKtos = vj.Konten;
		var vBus = vj.Buchungen;
		var posten = GuvBuilder.GetPosten(konten, buchungen, p43).Item1;
		var sumLfd = posten.Sum(t => t.Umsatz);
		var vPosten = GuvBuilder.GetPosten(vKtos.ToList(), vBus.ToList(), p43).Item1;
		var sumVj = vPosten.Sum(t => t.Umsatz);
		var doc = new Document().SetDefaultFont(11);
		var tbl = NewTable(fst, doc, true);
		// The full join yields a pair for every item number found in either year, with an empty
		// GuvPosten on the side that lacks it; i is assigned before the skip below, so an item
		// that is zero in both years leaves a gap such as 1., 3.
		foreach (var ((posT, vPosT), i) in MoreEnumerable.FullGroupJoin
			         (
				         posten, vPosten,
				         x => x.Nummer,
				         x => x.Nummer,
				         (_, pos, vpos) => (pos.FirstOrDefault() ?? new GuvPosten(), vpos.FirstOrDefault() ?? new GuvPosten())
			         ).Select((x, i) => (x, i + 1)))
		{
			if (posT.Umsatz == 0 && vPosT.Umsatz == 0) continue;
			var row = tbl.AddRow();
			row.TopPadding = 4;
			row[0].AddParagraph($"{i}.");
			row[1].AddParagraph(string.IsNullOrEmpty(posT.Text) ? vPosT.Text : posT.Text);
			// Sub-item keys are item number times 100 plus an offset, so item 4 keeps only keys
			// 400 to 499.
			var nr = (posT.Nummer != 0 ? posT.Nummer : vPosT.Nummer) * 100L;
			var ups = MoreEnumerable.FullGroupJoin
				(
					posT.Unterposten,
					vPosT.Unterposten,
					x => x.Nummer,
					x => x.Nummer,
					(key, x, y) => (key, x: x.FirstOrDefault(), y: y.FirstOrDefault())
				)
				.Where(x => x.key >= nr && x.key < nr + 100)
				.ToList();
			if (ups.Count > 1)
			{
				foreach (var ((_, lfd, vjUp), j) in ups.Select((x, i) => (x, i)))
				{
					// Text comes from the current year and falls back to the prior year when
					// empty.
					var txt = lfd?.Text ?? "";
					if (string.IsNullOrEmpty(txt))
						txt = vjUp?.Text ?? "";
					row = tbl.AddRow().AddCells(new[]
					{
						"",
						$"{(char)(j + 97)}) {txt.SubstringSafe(0, 30)}",
						lfd?.Umsatz.Geld0()
						?? "0,00",
						vjUp?.Umsatz.Geld0()
						?? "0,00"
					});
					row.TopPadding = 0.4;
					row.BottomPadding = 0.4;
				}

				// Unlike the single-year path, the item totals get a new row below the underlined
				// sub-amounts.
				row[2].Borders.Bottom.Width = 1;
				row[3].Borders.Bottom.Width = 1;
				row = tbl.AddRow();
			}

			row[2].AddParagraph(posT.Umsatz.Geld0());
			row[3].AddParagraph(vPosT.Umsatz.Geld0());
			row.BottomPadding = 4;
		}

		var lastRow = tbl.AddRow().HorizontalBorders(1);
		lastRow[0].MergeRight(1).AddParagraph("Gewinn");
		// Both sums cover all items, including ones skipped for being zero in both years.
		lastRow[2].AddParagraph(sumLfd.Geld0());
		lastRow[3].AddParagraph(sumVj.Geld0());
		return Ok(
			doc);
	}

	/// <summary>
	/// Adds a section with a heading, the business-year period and the client's name and town, then
	/// a borderless table with 1, 7, 3 and 3 cm columns and an underlined header row whose last
	/// column reads "Vorjahr" only when vj is true.
	/// </summary>
	private Table NewTable(Fst fst, Document doc, bool vj)
	{
		var sec = doc.AddSection();
		sec.PageSetup.TopMargin = 100;
		sec.PageSetup.LeftMargin = 100;
		var para = sec.AddParagraph();
		var style = Konstanten.DefaultPrintFont.WithSize(14).Bold();
		para.AddFormattedText("GEWINN- UND VERLUSTRECHNUNG", style);
		para.AddLineBreak();
		para.AddLineBreak();
		// The dates are formatted with the current culture's month names.
		para.AddText($"Vom {fst.WjAnfang:d. MMMM yyyy} bis zum {fst.WjEnde:d. MMMM yyyy}");
		para.AddLineBreak();
		para.AddLineBreak();
		para.AddText(fst.MandantenAdresse.Name + ", " + fst.MandantenAdresse.Anschrift.Ort);
		para.AddLineBreak();
		para.AddLineBreak();
		var tbl = sec.AddTable().NoBorder();
		tbl.Style = "Table";
		tbl.TopPadding = 3;
		tbl.BottomPadding = 3;
		tbl.AddColumn("1cm").LeftAlignment();
		tbl.AddColumn("7cm").LeftAlignment();
		tbl.AddColumn("3cm").RightAlignment();
		tbl.AddColumn("3cm").RightAlignment();
		var header = tbl.AddRow();
		header[2].AddParagraph("€");
		header[3].AddParagraph(vj ? "Vorjahr" : "€");
		header.Borders.Bottom.Width = 1;
		header.BottomPadding = 0.2;
		return tbl;
	}
}
