/*
 * Builds MigraDoc documents for an income-surplus statement (EÜR) from account, booking and master
 * data: an asset grid (PrintAv), an account statement rendered straight to a path
 * (PrintKontennachweis), and the numbered form itself (Print), which returns the computed gain
 * together with its document. Print loads accounts and balances into fields and then calls the row
 * helpers, which all append to the table in `_table` and number each row from `_euerLineCount`.
 * PrintEuerAddUebertrag writes a carry-over row, opens a new section with a fresh table and
 * records the break in `_lastEuerPageBreak`, so every later row lands on the new page. Amounts
 * come from Euer.GetEuerPosWert/GetEuerPosWert3 over the loaded accounts and a SaldoLookup built
 * from the bookings.
 */
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using ZalnoMex.Auswertung.Static;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using Utilities.Results;
using Utilities.Extension;
using Utilities.Interfaces;
using Utilities;

namespace ZalnoMex.Auswertung.Print;

/// <summary>
/// Holds per-call layout state in instance fields (current table, line counter, last break, loaded
/// accounts and balances). Calls on one instance therefore share that state, and each Print method
/// overwrites `_table` when it starts.
/// </summary>
public class PrintEuerService
{
	private readonly IKontenService _kontenService;
	private readonly IBuchungService _buchungService;
	private readonly IParamService _paramService;
	private readonly IStammdatenService _stammdatenService;

	/// <summary>
	/// Value of `_euerLineCount` at the most recent carry-over page break. The default carry-over
	/// text and the page-fill check in Print both measure from it.
	/// </summary>
	private int _lastEuerPageBreak;
	/// <summary>
	/// Line number printed in column 0 by the next AddStdRow call, which increments it afterwards.
	/// Print sets it directly and jumps it forward so the numbers match the form rather than the
	/// count of rows written.
	/// </summary>
	private int _euerLineCount;
	/// <summary>
	/// Table currently receiving rows. Page breaks replace it with a table in a new section, so
	/// helpers always read the field and never a saved reference. It is null until a Print method
	/// runs: AddHeaderRow and PrintEuerAddUebertrag then return without output, and AddStdRow
	/// throws.
	/// </summary>
	private Table? _table;

	/// <summary>
	/// Accounts and balances that AddStdRow's position-number overload evaluates. The constructor
	/// leaves them empty, and Print replaces them before adding any numbered row.
	/// </summary>
	private IReadOnlyList<Kto> _konten;
	/// <summary>
	/// Thin border width (0.8 pt), used for the EÜR tables' grid and for the lines that close a
	/// block.
	/// </summary>
	private readonly Unit _rowWidth = Unit.FromPoint(0.8);
	private SaldoLookup _salden;

	public PrintEuerService(IKontenService kontenService, IBuchungService buchungService, 
		IParamService paramService, IStammdatenService stammdatenService)
	{
		_kontenService = kontenService;
		_buchungService = buchungService;
		_paramService = paramService;
		_stammdatenService = stammdatenService;
		_konten = new List<Kto>();
		_salden = new SaldoLookup();
	}

	/// <summary>
	/// Lays out a fixed 15-row asset grid and fills columns 1–7 from the first seven entries of
	/// `Fst.Aveuer`, one entry per column. Always returns a successful result.
	/// </summary>
	public async Task<Result<Document>> PrintAv()
	{
		// Landscape on the section only: Document.DefaultPageSetup is shared by all documents.
		var doc = new Document();
		var sec = doc.AddSection();
		sec.PageSetup.Orientation = Orientation.Landscape;

		// The loop below indexes Aveuer[0] through Aveuer[6], so the master data must supply at
		// least seven entries.
		var f = await _stammdatenService.GetFst().ConfigureAwait(false);

		sec.PageSetup.TopMargin = 35;
		sec.PageSetup.LeftMargin = 35;

		var title = sec.AddParagraph();
		title.Format.Alignment = ParagraphAlignment.Center;
		title.AddFormattedText("EÜR AV", new Font("Consolas", 20) { Bold = true });
		title.AddLineBreak();
		title.AddLineBreak();
		title.AddLineBreak();

		// Eight columns: a 5 cm label column and seven 3 cm right-aligned value columns, column
		// i+1 showing Aveuer[i].
		_table = sec.AddTable();
		_table.Style = "Table";
		_table.Borders.Width = 1.0;
		_table.Rows.LeftIndent = 0;

		_table.Format.Font = new Font("Consolas", 10);
		_table.TopPadding = 0.5;
		_table.BottomPadding = 3.0;
		_table.AddColumn("5cm").LeftAlignment();
		_table.AddColumn("3cm").RightAlignment();
		_table.AddColumn("3cm").RightAlignment();
		_table.AddColumn("3cm").RightAlignment();
		_table.AddColumn("3cm").RightAlignment();
		_table.AddColumn("3cm").RightAlignment();
		_table.AddColumn("3cm").RightAlignment();
		_table.AddColumn("3cm").RightAlignment();

		// Group heading row: the row-level left and right borders are removed and then restored
		// only on the outer edges of cells 0 and 7. The heading therefore shows no inner vertical
		// lines but keeps the table frame.
		var leftborder = _table.AddRow();
		leftborder.Borders.Left.Width = 0.0;
		leftborder.Borders.Right.Width = 0.0;
		leftborder[0].Borders.Left.Width = 1.0;
		leftborder[7].Borders.Right.Width = 1.0;
		leftborder[0].AddParagraph("Grundstücke");

		// Row indexes the fill loop relies on: 0 heading, 1–4 land items, 5 heading, 6–8
		// home-office items, 9 intangibles, 10 heading, 11–14 movable items. Inserting or removing
		// a row here shifts every `_table[row, col]` below.
		_table.AddRow()[0].AddParagraph("   Grund/Boden");
		_table.AddRow()[0].AddParagraph("   Gebäude");
		_table.AddRow()[0].AddParagraph("   Andere");
		_table.AddRow()[0].AddParagraph("   Summe");

		var leftborder1 = _table.AddRow();
		leftborder1.Borders.Left.Width = 0.0;
		leftborder1.Borders.Right.Width = 0.0;
		leftborder1[0].Borders.Left.Width = 1.0;
		leftborder1[7].Borders.Right.Width = 1.0;
		leftborder1[0].AddParagraph("Häusl. Arbeitszimmer");

		_table.AddRow()[0].AddParagraph("   Grund/Boden");
		_table.AddRow()[0].AddParagraph("   Gebäude");
		_table.AddRow()[0].AddParagraph("   Summe");

		_table.AddRow()[0].AddParagraph("Immaterielle WG");

		var leftborder2 = _table.AddRow();
		leftborder2.Borders.Left.Width = 0.0;
		leftborder2.Borders.Right.Width = 0.0;
		leftborder2[0].Borders.Left.Width = 1.0;
		leftborder2[7].Borders.Right.Width = 1.0;
		leftborder2[0].AddParagraph("Bewegl. WG");

		_table.AddRow()[0].AddParagraph("   Kraftfahrzeuge");
		_table.AddRow()[0].AddParagraph("   Büroausstattung");
		_table.AddRow()[0].AddParagraph("   Andere");
		_table.AddRow()[0].AddParagraph("   Summe");

		// For column index 3, rows 1–9 stay empty and only the movable-asset rows 11–14 are
		// filled. For index 4, the two ground-value rows 1 and 6 stay empty. Every other index
		// fills all value rows.
		for(var i = 0; i < 7; i++)
		{
			if(i != 3)
			{
				if(i != 4) _table[1, i+1].AddParagraph(f.Aveuer[i].GrundstueckeGrund.Geld0()); // Grundstücke
				_table[2, i+1].AddParagraph(f.Aveuer[i].GrundstueckeGebaeude.Geld0());
				_table[3, i+1].AddParagraph(f.Aveuer[i].GrundstueckeAndere.Geld0());
				_table[4, i+1].AddParagraph(f.Aveuer[i].GrundstueckeSumme.Geld0());

				if(i != 4)  _table[6, i+1].AddParagraph(f.Aveuer[i].ArbeitszimmerGrund.Geld0());
				_table[7, i+1].AddParagraph(f.Aveuer[i].ArbeitszimmerGebaeude.Geld0());
				_table[8, i+1].AddParagraph(f.Aveuer[i].ArbeitszimmerSumme.Geld0());

				_table[9, i+1].AddParagraph(f.Aveuer[i].ImmaterielleWg.Geld0());
			}

			_table[11, i+1].AddParagraph(f.Aveuer[i].BeweglWgKfz.Geld0());
			_table[12, i+1].AddParagraph(f.Aveuer[i].BeweglWgBuero.Geld0());
			_table[13, i+1].AddParagraph(f.Aveuer[i].BeweglWgAndere.Geld0());
			_table[14, i+1].AddParagraph(f.Aveuer[i].BeweglWgSumme.Geld0());
		}

		return Result.Ok(doc);
	}

	/// <summary>
	/// Writes a statement that lists, for each position in EuerReihenfolge order, the accounts with
	/// a nonzero balance and the position total, followed by a final Ergebnis row. The document is
	/// rendered to `path` and not returned.
	/// </summary>
	public async Task PrintKontennachweis(ICustomPath path)
	{
		var fst = await _stammdatenService.GetFst().ConfigureAwait(false);

		var medBold = new Font("Arial", 12) { Bold = true };

		// Reduces each sequence entry to its last three digits and drops repeats, so 1112 and 2112
		// both become 112 and it is listed once. Distinct keeps the first occurrence, which
		// preserves the sequence order.
		var order = KtrTab.EuerReihenfolge.Select(x => x % 1000).ToList();
		order = order.Distinct().ToList();

		var konten = await _kontenService.GetKonten().ConfigureAwait(false);
		var buchungen = await _buchungService.GetBuchungen().ConfigureAwait(false);
		var salden = new SaldoLookup(konten, buchungen);
		// Only accounts numbered below 10000 take part, grouped by their Euer3 position. The group
		// key must match the reduced position numbers in `order`.
		var kontenDicGroupedByEuer3 = konten.Where(x => x.Nummer < 10000).GroupBy(x => x.Euer3).ToDictionary(x => x.Key, x => x.ToList());

		var doc = new Document();

		var sec = doc.AddSection();
		sec.PageSetup.TopMargin = 50;
		sec.PageSetup.BottomMargin = 50;
		sec.PageSetup.LeftMargin = 60;

		var para = sec.AddParagraph();
		para.Format.Font = new Font("Arial", 12);
		para.AddFormattedText("KONTENNACHWEIS zur EÜR", new Font("Arial", 20) { Bold = true });
		para.AddLineBreak();
		para.AddLineBreak();
		// The "d. MMMM yyyy" pattern takes its month names from the current culture.
		var von = fst.WjAnfang;
		var bis = fst.WjEnde;
		para.AddText($"vom {von:d. MMMM yyyy} bis {bis:d. MMMM yyyy}");
		para.AddLineBreak();
		para.AddLineBreak();
		para.AddText(fst.MandantenAdresse.Anschrift.Name1);
		para.AddLineBreak();
		para.AddLineBreak();

		_table = sec.AddTable();

		_table.Borders.Color = Color.Parse("black");
		_table.Borders.Width = 0.0;
		_table.Format.Font = new Font("Arial", 12);

		_table.Shading.Color = Color.FromCmykColor(0, Color.Parse("black"));

		_table.LeftPadding = 2;
		_table.RightPadding = 2;
		_table.TopPadding = 1;
		_table.BottomPadding = 1;

		// Column 0 holds headings and account labels, column 1 single account amounts, and column
		// 2 the position total.
		_table.AddColumn("10cm").Format.Alignment = ParagraphAlignment.Left;
		_table.AddColumn("3.5cm").Format.Alignment = ParagraphAlignment.Right;
		_table.AddColumn("3.5cm").Format.Alignment = ParagraphAlignment.Right;

		// Currency header over the two amount columns, underlined to separate it from the body.
		var row = _table.AddRow();
		row.Borders.Bottom.Width = 1.0;
		row[1].AddParagraph("€  ");
		row[2].AddParagraph("€  ");

		// Running result: each account that is not flagged by `nabz` subtracts its balance here,
		// so accounts with balances of −500 and −300 add 800.
		var ergebnis = 0.0M;
		foreach (var keyPair in order)
		{
			// A position is skipped when its number is 0, when no account maps to it, or when its
			// total from GetEuerPosWert3 is zero.
			if(keyPair == 0 || !kontenDicGroupedByEuer3.Keys.Contains(keyPair) || ZalnoMex.Auswertung.Static.Euer.GetEuerPosWert3(konten, salden, keyPair) == 0)
				continue;

			// For these positions, each account is shown with its amount in parentheses inside the
			// merged label and does not change `ergebnis`. The same numbers appear as the
			// secondary amounts in Print's limited-deduction rows.
			var nabz = keyPair is 164 or 165 or 162 or 168 or 217;

			row = _table.AddRow();
			row.TopPadding = 6;
			row.BottomPadding = 6;

			// The heading is the position number followed by the catalogue text from its first
			// space onward, so the catalogue's own prefix is replaced.
			var txt = KtrTab.EuerTexte.FirstOrDefault(x => x.num == keyPair).txt;
			row[0].AddParagraph(keyPair + txt.SubstringSafe(txt.IndexOf(" ")));
			row[0].Format.Font  = medBold.Clone();

			// The number of nonzero accounts decides whether single amounts are printed (more than
			// one) and whether they get a subtotal line.
			var count = kontenDicGroupedByEuer3[keyPair].Count(x => salden.GetSaldo(x) != 0);

			// After this loop, `row` is the last account row written, or still the heading row
			// when no account has a nonzero balance.
			foreach(var k in kontenDicGroupedByEuer3[keyPair].Where(k => salden.GetSaldo(k) != 0))
			{
				row = AddPostenRow(nabz, k, salden, count, ref ergebnis);
			}

			// Underlines the last single amount so the position total below reads as its sum.
			if(count > 1) row[1].Borders.Bottom.Width = 1.0;

			// The position total, passed through Negate(true), goes into column 2 of that last
			// row, not into a row of its own.
			row[2].AddParagraph(ZalnoMex.Auswertung.Static.Euer.GetEuerPosWert3(konten, salden, keyPair).Negate(true).Geld0());
			
		}

		// Narrow spacer row (height 6, 6 pt font) between the last position and the result line.
		row = _table.AddRow();
		row.Height = 6;
		row.Format.Font = new Font("Arial", 6);

		row = _table.AddRow();
		row.Borders.Top.Width = 1.0;
		row[0].AddParagraph("Ergebnis");
		row[0].Format.Font = medBold.Clone();
		row[2].AddParagraph(ergebnis.Geld0());

		await doc.RenderTo(path).ConfigureAwait(false);
	}

	/// <summary>
	/// Builds the multi-page EÜR form and returns the computed taxable gain together with the
	/// document. Income rows add to `diesesJahr` and expense rows to `k`. The gain section then
	/// derives the result as diesesJahr − k − korrektur.
	/// </summary>
	public async Task<Result<(decimal, Document)>> Print()
	{
		var doc = new Document();
		var s = doc.AddSection();
		s.PageSetup.TopMargin = 10;
		s.PageSetup.BottomMargin = 30;

		// First page's table. Later pages get their own tables from NewEuerTable through the
		// page-break code.
		_table = NewEuerTable(s);

		_konten = await _kontenService.GetKonten().ConfigureAwait(false);
		var buchungen = await _buchungService.GetBuchungen().ConfigureAwait(false);
		_salden = new SaldoLookup(_konten, buchungen);
		// The closure reads `_konten` and `_salden` only when it is called, so it needs the
		// assignments above. It returns the raw position value without the sign handling that
		// AddStdRow applies to positions below 2000.
		var getEuerPosWert = new Func<int, decimal>(i => ZalnoMex.Auswertung.Static.Euer.GetEuerPosWert(_konten, _salden, i).Value);

		var f = await _stammdatenService.GetFst().ConfigureAwait(false);
		var p = await _paramService.Get().ConfigureAwait(false);

		var diesesJahr = 0.0M;
		var vorJahr = 0.0M;

		// Rows 11 and 12 are numbered by hand below, so the counter is only set here and reset to
		// 13 before the first AddStdRow.
		_euerLineCount = 11;
		_lastEuerPageBreak = 0;

		var stellenMult = f.StellenMult;
		// Pair of account numbers picked by `f.Ktr` and scaled by StellenMult: with Ktr 3 and
		// StellenMult 10 they are 23400 and 23410.
		var k4 = f.Ktr == 3  ? 2340 : 6925;
		var v4 = f.Ktr == 3 ? 2341 : 6926;
		k4 *= stellenMult;
		v4 *= stellenMult;
		var vvjr4 = _salden.GetSaldo(k4);
		var vvjv4 = _salden.GetSaldo(v4);

		var y = getEuerPosWert(3120);
		y += getEuerPosWert(3122);
		y += getEuerPosWert(3125);
		var vva1 = y;

		// vvak is the balance of `k4` plus position 3170 plus the balance of `v4`. It enters the
		// expense total through the unnumbered carry row and is repeated as field 190.
		y = vvjr4;
		y += getEuerPosWert(3170);
		y += vvjv4;
		var vvak = y;

		// Header block: column 1 merges rightwards and inner borders are zeroed so that labels and
		// values read as boxes across the seven-column grid.
		var enameRow = _table.AddRow();
		enameRow.Borders.Top.Width = 1.0;
		enameRow[1].MergeRight = 5;
		enameRow[1].AddParagraph().AddFormattedText("Name", EuerSmall());
		enameRow.Borders.Bottom.Width = 0.0;

		// SubstringSafe(0, 40) caps the name at 40 characters before it is placed in the header.
		var name = f.MandantenAdresse.Anschrift.Name1.SubstringSafe(0, 40);
		var nameRow = _table.AddRow();
		nameRow[0].AddParagraph("1");
		nameRow[1].MergeRight = 1;
		nameRow[1].AddParagraph().AddFormattedText(name, EuerBig());
		nameRow[1].Borders.Right.Width = 0.0;
		nameRow[2].Borders.Right.Width = 0.0;
		nameRow[3].MergeRight = 3;
		nameRow[3].AddParagraph($"Anlagen EÜR {f.Wj}");
		nameRow[3].Format.Font = EuerBigBold();
		nameRow[3].Borders.Left.Width = 0.0;
		nameRow.Borders.Top.Width = 0.0;
		nameRow.Borders.Bottom.Width = 0.0;

		var vornameRow = _table.AddRow();
		vornameRow[0].AddParagraph("2");

		var vorname = f.MandantenAdresse.Anschrift.Vorname.SubstringSafe(0, 40);
		vornameRow[1].AddParagraph(vorname);
		vornameRow[1].MergeRight = 5;
		vornameRow[1].AddParagraph().AddFormattedText("Vorname", EuerSmall());
		vornameRow.Borders.Top.Width = 0.0;
		vornameRow.Borders.Bottom.Width = 0.0;

		var kzRow = _table.AddRow();
		kzRow.Borders.Top.Width = 0.0;
		kzRow[0].AddParagraph("3");
		kzRow[0].Borders.Bottom.Width = 0.0;
		kzRow[1].Borders.Right.Width = 0.0;
		kzRow[1].MergeRight = 2;
		kzRow[1].AddParagraph().AddFormattedText("Steuernummer " + f.GetStNr(), EuerSmall());

		kzRow[2].Borders.Right.Width = 0.0;
		kzRow[3].Borders.Right.Width = 0.0;
		kzRow[4].MergeRight = 2;
		kzRow[4].Borders.Left.Width = 0.0;
		kzRow[4].Format.Alignment = ParagraphAlignment.Center;
		kzRow[4].AddParagraph("Nr. des Betriebes");

		var datumRow = _table.AddRow();
		datumRow[0].AddParagraph("4");
		datumRow[0].Borders.Bottom.Width = 0.0;
		datumRow[0].Borders.Top.Width = 0.0;
		datumRow[1].MergeRight = 1;
		datumRow[3].AddParagraph().AddFormattedText("77", EuerBigBold());
		// Two-digit year: "00" plus Wj % 100, minus its first two characters, so Wj 2023 gives
		// "0023" and then "23".
		var s3 = "00";
		s3 += f.Wj % 100;
		s3 = s3.SubstringSafe(2);
		datumRow[4].AddParagraph().AddFormattedText(s3, EuerBigBold());
		datumRow[5].MergeRight = 1;

		var euerRow = _table.AddRow();
		euerRow[0].Borders.Bottom.Width = 0.0;
		euerRow[0].Borders.Top.Width = 0.0;
		euerRow[1].Borders.Bottom.Width = 0.0;
		euerRow[1].MergeRight = 3;
		euerRow[1].Format.Font = EuerBigBold();
		euerRow[1].AddParagraph("Einnahmeüberschussrechnung");

		var nachParaRow = _table.AddRow();
		nachParaRow[0].Borders.Bottom.Width = 0.0;
		nachParaRow[1].MergeRight = 5;
		nachParaRow.Borders.Top.Width = 0.0;
		nachParaRow[1].Format.Font = EuerMed();
		nachParaRow[1].AddParagraph("n. § 4 Abs. 3 EStG  ");

		var artBetriebs = _table.AddRow();
		artBetriebs.Borders.Bottom.Width = 0.0;
		artBetriebs[0].Borders.Top.Width = 0.0;
		artBetriebs[1].MergeRight = 1;
		artBetriebs[1].AddParagraph("Art des Betriebs");
		artBetriebs[1].Borders.Right.Width = 0.0;
		artBetriebs[2].Borders.Right.Width = 0.0;
		artBetriebs[3].MergeRight = 3;
		artBetriebs[3].Borders.Left.Width = 0.0;
		artBetriebs[3].AddParagraph("Zuordnung zur Einkunftsart");
		artBetriebs[3].Format.Alignment = ParagraphAlignment.Center;

		var betriebsArtRow = _table.AddRow();
		betriebsArtRow.Borders.Bottom.Width = 0.0;
		betriebsArtRow.Borders.Top.Width = 0.0;
		betriebsArtRow[0].AddParagraph("5");
		betriebsArtRow[1].MergeRight = 1;
		betriebsArtRow[1].AddParagraph().AddFormattedText("10" + 0 + " " + p.Unternehmensart, EuerBigBold());
		betriebsArtRow[1].Borders.Right.Width = 0.0;
		betriebsArtRow[2].Borders.Right.Width = 0.0;
		betriebsArtRow[3].MergeRight = 3;
		betriebsArtRow[3].Borders.Left.Width = 0.0;
		betriebsArtRow[3].AddParagraph("105");
		betriebsArtRow[3].Format.Alignment = ParagraphAlignment.Center;
		betriebsArtRow[3].Format.Font = EuerBigBold();


		var rechtsformRow = _table.AddRow();
		rechtsformRow.Borders.Top.Width = 0.0;
		rechtsformRow[0].Borders.Bottom.Width = 0.0;
		rechtsformRow[0].AddParagraph("6");
		rechtsformRow[1].MergeRight = 1;
		rechtsformRow[1].AddParagraph().AddFormattedText("12" + 3 + " " + p.Rechtsform, EuerBigBold());
		rechtsformRow[1].Borders.Right.Width = 0.0;
		rechtsformRow[2].Borders.Right.Width = 0.0;
		rechtsformRow[3].MergeRight = 3;
		rechtsformRow[3].Borders.Left.Width = 0.0;
		rechtsformRow[3].AddParagraph("");
		rechtsformRow[3].Format.Alignment = ParagraphAlignment.Center;
		rechtsformRow[3].Format.Font = EuerBigBold();

		var veraeusserung = _table.AddRow();
		veraeusserung.Borders.Bottom.Width = 0.0;
		veraeusserung[0].AddParagraph("7");
		veraeusserung[0].Borders.Top.Width = 0.0;
		veraeusserung[1].Borders.Right.Width = 0.0;
		veraeusserung[1].MergeRight = 1;
		var veraeusserungText = veraeusserung[1].AddParagraph();
		veraeusserungText.AddFormattedText("Im Kj/Wj wurde der Betrieb veräußert oder aufgegeben ", EuerSmall());
		veraeusserungText.AddFormattedText("111", EuerBigBold());
		veraeusserung[2].Borders.Right.Width = 0.0;
		veraeusserung[3].AddParagraph("2");
		veraeusserung[3].Format.Font = EuerBig();
		veraeusserung[3].Format.Alignment = ParagraphAlignment.Right;
		veraeusserung[3].Borders.Left.Width = 0.0;
		veraeusserung[3].Borders.Right.Width = 0.0;
		veraeusserung[4].MergeRight = 2;
		veraeusserung[4].Borders.Left.Width = 0.0;
		veraeusserung[4].AddParagraph().AddFormattedText("Ja = 1 oder Nein = 2", EuerSmall());
		veraeusserung[4].Format.Alignment = ParagraphAlignment.Center;


		var entnommen = _table.AddRow();
		entnommen.Borders.Top.Width = 0.0;
		entnommen[0].AddParagraph("8");
		entnommen[0].Borders.Bottom.Width = 0.0;
		entnommen[1].Borders.Right.Width = 0.0;
		entnommen[1].MergeRight = 1;
		var entPara = entnommen[1].AddParagraph();
		entPara.AddFormattedText("Im Kj/Wj wurden Grundstücke/grundstücksgl. Rechte entnommen o. veräußert ", EuerSmall());
		entPara.AddFormattedText("120", EuerBigBold());
		entnommen[2].Borders.Right.Width = 0.0;
		entnommen[3].Format.Font = EuerBig();
		entnommen[3].Format.Alignment = ParagraphAlignment.Right;
		entnommen[3].Borders.Left.Width = 0.0;
		entnommen[3].Borders.Right.Width = 0.0;
		entnommen[3].AddParagraph("2");
		entnommen[4].MergeRight = 2;
		entnommen[4].Borders.Left.Width = 0.0;
		entnommen[4].AddParagraph().AddFormattedText("Ja = 1 oder Nein = 2", EuerSmall());
		entnommen[4].Format.Alignment = ParagraphAlignment.Center;




		// Rows
		var gewinn1 = _table.AddRow();
		// Section heading rows use `gewinn1`-style bold and carry the fixed codes in columns 5 and
		// 6.
		gewinn1.Format.Font = EuerBigBold();
		gewinn1[0].Borders.Bottom.Width = 0.0;
		gewinn1[0].Borders.Top.Width = 0.0;
		gewinn1[1].MergeRight = 1;
		gewinn1[1].AddParagraph("1. Gewinnermittlung");
		gewinn1[1].Borders.Bottom.Width = 0.0;
		gewinn1[3].Borders.Bottom.Width = 0.0;
		gewinn1[4].Borders.Bottom.Width = 0.0;
		gewinn1[5].AddParagraph("99");
		gewinn1[6].AddParagraph("20");


		var einnahme = _table.AddRow();
		einnahme[0].Borders.Bottom.Width = 0.0;
		einnahme[0].Borders.Top.Width = 0.0;
		einnahme[1].MergeRight = 1;
		einnahme[1].AddParagraph("Betriebseinnahmen");
		einnahme[1].Format.Font = EuerMedBold();
		einnahme[1].Borders.Top.Width = 0.0;
		einnahme[1].Borders.Bottom.Width = 0.0;
		einnahme[3].Borders.Top.Width = 0.0;
		einnahme[3].Borders.Bottom.Width = 0.0;
		einnahme[4].Borders.Top.Width = 0.0;
		einnahme[4].Borders.Right.Width = 0.0;
		einnahme[5].Borders.Left.Width = 0.0;
		einnahme[5].MergeRight = 1;
		einnahme[5].AddParagraph($"EUR/Ct\t");
		einnahme[5].Format.Alignment = ParagraphAlignment.Center;


		var kleinUnternehmerRow = _table.AddRow();
		kleinUnternehmerRow[0].AddParagraph("11");
		kleinUnternehmerRow[0].Borders.Bottom.Width = 0.0;
		kleinUnternehmerRow[0].Borders.Top.Width = 0.0;
		kleinUnternehmerRow[1].MergeRight = 1;
		kleinUnternehmerRow[1].AddParagraph("Betriebseinnahmen als umsatzsteuerlicher Kleinunternehmer");
		kleinUnternehmerRow[1].Borders.Top.Width = 0.0;
		kleinUnternehmerRow[3].AddParagraph("111");
		kleinUnternehmerRow[3].Format.Font = EuerBigBold();
		kleinUnternehmerRow[3].Borders.Top.Width = 0.0;
		kleinUnternehmerRow[4].Borders.Right.Width = 0.0;
		// Opens the income total with position 1111, sign-flipped by Negate(true). Row 12's amount
		// for 1119 is only displayed and not added.
		diesesJahr = getEuerPosWert(1111).Negate(true);
		kleinUnternehmerRow[4].AddParagraph(diesesJahr.Geld());
		kleinUnternehmerRow[5].Borders.Right.Width = 0.0;
		kleinUnternehmerRow[5].Borders.Left.Width = 0.0;
		kleinUnternehmerRow[6].Borders.Left.Width = 0.0;


		var dav = _table.AddRow();
		dav[0].AddParagraph("12");
		dav[0].Borders.Bottom.Width = 0.0;
		dav[0].Borders.Top.Width = 0.0;
		dav[1].MergeRight = 1;
		var davonText = dav[1].AddParagraph();
		davonText.AddFormattedText("Dav. nicht  stb. Umsätze, sowie Umsätze\ndie in § 19 Abs. 3 bezeichnet sind", EuerMed());
		davonText.AddFormattedText("    119 ", EuerBigBold());
		davonText.AddFormattedText(getEuerPosWert(1119).Negate(true).Geld(), EuerBig());
		dav[4].MergeRight = 2;


		// From here AddStdRow numbers the rows. The eight income rows below take the numbers 13
		// through 20.
		_euerLineCount = 13;

		// These calls use the position-number overload, so positions 1104 to 1141 pass through
		// Negate(true) before they are displayed and added to `diesesJahr`.
		AddStdRow("Betriebseinnahmen als Land- u. Forstwirt soweit die Durch-\nschnittssatzbesteuerung nach § 24 UStG angewandt wird", 104, 1104, ref diesesJahr);
		AddStdRow("Umsatzsteuerpflichtige Betriebseinnahmen",                                                                        112, 1112, ref diesesJahr);
		AddStdRow("USt-freie, nicht USt-bare Betriebseinnahmen sowie BE, für die\nder Leistungsempfänger die USt nach § 13 b UStG schuldet", 103, 1103, ref diesesJahr);
		var vStUSt = AddStdRow("Vereinnahmte USt, sowie USt auf unentgeltl. Wertabgaben",                                            140, 1140, ref diesesJahr);
		// Draws a thin rule under the VAT row, while the line-number cell keeps no bottom border.
		vStUSt.Borders.Bottom.Width = _rowWidth;
		vStUSt[0].Borders.Bottom.Width = 0.0;
		AddStdRow("Vom Finanzamt erstattete und ggf. verrechnete Umsatzsteuer",                                                      141, 1141, ref diesesJahr);
		AddStdRow("Veräußerung oder Entnahme von Anlagevermögen",                                                                    102, 1102, ref diesesJahr);

		AddStdRow("Private KFZ-Nutzung", 106, 1106, ref diesesJahr);
		AddStdRow("Sonstige Sach-, Nutzungs- und Leistungsentnahmen\n(z.B. private Telefonnutzung) ", 108, 1108, ref diesesJahr);

		var auflsgRow = _table.AddRow();
		auflsgRow[0].Borders.Top.Width = 0.0;
		auflsgRow[0].Borders.Bottom.Width = 0.0;
		auflsgRow[0].AddParagraph("21");
		auflsgRow[1].MergeRight = 1;
		auflsgRow[1].AddParagraph("Auflsg. von Rückl. ,  Anspar-AfA oder Ausgleichsposten  (Übertr. v. Zeile  77)");
		auflsgRow[1].Format.Font = EuerSmall();
		auflsgRow[4].MergeRight = 2;
		// Adds the negated vva1 to the income running total; the cell shows vva1 alone.
		diesesJahr += vva1 * -1.0M;
		auflsgRow[4].AddParagraph((vva1 * -1.0M).Geld());


		// Row 22 shows the finished income total, including the line-21 amount added just above.
		var summeBetriebseinnahmen = _table.AddRow();
		summeBetriebseinnahmen.Borders.Top.Width = 0.0;
		summeBetriebseinnahmen[0].Borders.Bottom.Width = 0.0;
		summeBetriebseinnahmen[0].AddParagraph("22");
		summeBetriebseinnahmen[1].MergeRight = 1;
		summeBetriebseinnahmen[1].AddParagraph( "Summe Betriebseinnahmen");
		summeBetriebseinnahmen[1].Format.Font = EuerMedBold();
		summeBetriebseinnahmen[3].AddParagraph("159");
		summeBetriebseinnahmen[3].Format.Font = EuerBigBold();
		summeBetriebseinnahmen[4].MergeRight = 2;
		summeBetriebseinnahmen[4].AddParagraph(diesesJahr.Geld());
		summeBetriebseinnahmen[4].Format.Alignment = ParagraphAlignment.Right;

		var betriebsausgaben = _table.AddRow();
		betriebsausgaben.Borders.Top.Width = 0.0;
		betriebsausgaben[0].Borders.Bottom.Width = 0.0;
		betriebsausgaben[1].MergeRight = 1;
		betriebsausgaben[1].AddParagraph("Betriebsausgaben");
		betriebsausgaben[5].AddParagraph("99");
		betriebsausgaben[5].Format.Font = EuerBigBold();
		betriebsausgaben[6].AddParagraph("25");
		betriebsausgaben[6].Format.Font = EuerBigBold();

		// After the eight income rows the counter is 21. Adding 3 skips the hand-numbered 21 and
		// 22 and one more number, so the first expense row is numbered 24.
		_euerLineCount += 3;

		// Running expense total that all following expense rows add to through `ref k`.
		var k = 0.0M;
		AddStdRow("BA-Pauschale für bestimmte Berufsgruppen bzw. Freibetrag\nnach 3 Nr. 26 u. 26a EStG", 190, 2190, ref k);
		AddStdRow("Sachl. Bebauungskostenpauschale für Weinbaubetriebe\nBA-Pauschale für Forstwirte", 191, 2191, ref k);
		var waren = AddStdRow("Waren, Rohstoffe und Hilfsstoffe einschl. Nebenkosten", 100, 2100, ref k);
		waren[1].Format.Font = EuerMedBold();
		AddStdRow("Bezogene Leistungen", 110, 2110, ref k);
		AddStdRow("Ausgaben für eigenes Personal (z.B. Gehälter)", 120, 2120, ref k);



		// Unnumbered sub-heading. It uses no counter value, so the three depreciation rows after
		// it are numbered 29 to 31.
		var afa = _table.AddRow();
		afa.Borders.Top.Width = 0.0;
		afa[0].Borders.Bottom.Width = 0.0;
		afa[1].MergeRight = 1;
		afa[1].AddParagraph("Absetzung für Abnutzung (AfA)");
		afa[1].Format.Font = EuerMedBold();
		afa[4].MergeRight = 2;

		AddStdRow("AfA auf unbewegliche Wirtschaftsgüter", 136, 2136, ref k);

		AddStdRow("AfA auf immaterielle Wirtschaftsgüter", 131, 2131, ref k);

		var afaBeweglichRow = AddStdRow("AfA auf bewegliche Wirtschaftsgüter", 130, 2130, ref k);
		afaBeweglichRow[0].Borders.Bottom.Width = 0.0;
		// Carries `k` to a new page. Because the counter is 32 at this point, `_lastEuerPageBreak`
		// becomes 32.
		PrintEuerAddUebertrag(f, doc, k, "Übertrag (Summe Zeile 23 bis 31)");

		// The counter is set outright to 41 so the next page starts at the form's line number,
		// whatever it reached before.
		_euerLineCount = 41;

		AddStdRow("Sonderabschreibungen nach § 7g EStG",                         134,                                              2134, ref k);
		AddStdRow("Herabsetzungsbeträge nach § 7g Abs. 2 EStG  ",                138,                                              2138, ref k);
		AddStdRow("Aufwendungen für geringw. WG nach § 6 Abs. 2 EStG ",          132,                                              2132, ref k);
		AddStdRow("Auflösung Sammelposten nach § 6 Abs. 2a EStG  ",              137,                                              2137, ref k);
		// Passes the value directly. This is equivalent to the overload with 2135, since positions
		// of 2000 and above are not sign-flipped.
		var restbuchwert = AddStdRow("Restbuchwert der im Kj/Wj ausgeschiedenen Anlagegüter",    135, getEuerPosWert(2135),   ref k);
		restbuchwert[0].Borders.Bottom.Width = 0.0;

		AddHeaderRow("Raumkosten und sonstige Grundstücksaufwendungen");

		AddStdRow("Miete/Pacht für Geschäftsräume u. betriebl. Gen. Grundstücke", 150, 2150, ref k);
		AddStdRow("Miete/Aufw. für doppelte Haushaltsführung",                    152, 2152, ref k);
		// This row adds to `vorJahr`, so its amount appears on the form but not in `k`.
		var sonstige = AddStdRow("Sonstige Aufw. f. betriebl. genutzte Grundstücke\n(einschl. AfA und Schuldzinsen)", 151, 2151, ref vorJahr);
		sonstige[0].Borders.Bottom.Width = 0.0;

		AddHeaderRow("Sonstige unbeschränkt abziehbare Betriebsausgaben");

		AddStdRow("Aufwendungen für Telekommunikation ( z.B. Telefon)", 280, 2280, ref k);
		AddStdRow("Übernachtungs- u. Reise-NK f. Geschäftsreisen des StPfl.", 221, 2221, ref k);
		AddStdRow("Fortbildungskosten", 281, 2281, ref k);
		AddStdRow("Rechts- und Steuerberatung, Buchführung", 194, 2194, ref k);
		AddStdRow("Miete, Leasing f. bewegliche. Wirtschaftsgüter", 222, 2222, ref k);
		// Repair costs and the four cost rows below appear only for years after 2018. Earlier
		// years have five fewer numbered rows.
		if(f.Wj > 2018) AddStdRow("Erhaltungsaufwendungen, Reparaturen", 225, 2225, ref k);
		AddStdRow("Beiträge, Gebühren, Versicherungen (ohne VS für Gebäude)", 223, 2223, ref k);

		if(f.Wj > 2018)
		{
			AddStdRow("Laufende EDV-Kosten", 228, 2228, ref k);
			AddStdRow("Arbeitsmittel", 229, 2229, ref k);
			AddStdRow("Kosten für Abfallbeseitigung und Entsorgung", 226, 2226, ref k);
			AddStdRow("Kosten für Verpackung und Transport", 227, 2227, ref k);
		}

		AddStdRow("Werbekosten", 224, 2224, ref k);
		AddStdRow("Schuldzinsen zur Finanzierung von AHK von WG des AV", 232, 2232, ref k);
		AddStdRow("Sonstige Schuldzinsen", 234, 2234, ref k);
		AddStdRow("Gezahlte Vorsteuerbeträge ", 185, 2185, ref k);
		AddStdRow("An das Finanzamt gezahlte u. ggf. verr. Umsatzsteuer", 186, 2186, ref k);
		// Position number 0 leaves column 3 blank. The amount is vvak, computed from the two
		// balances and position 3170.
		AddStdRow("Rückl. u./o. Ausdgleichsbetrag  (Übertr. v. Zeile 77)", 0, vvak, ref k);
		var uebrigeAusgabenRow = AddStdRow("Übrige unbeschränkt abziehbare Betriebsausgaben", 183, 2183, ref k);
		uebrigeAusgabenRow[0].Borders.Bottom.Width = 0.0;

		AddHeaderRow("Beschränkt abziehbare Betriebsausgaben");

		// The fifth argument fills column 2 with a second code and amount, and the label stays
		// unmerged in column 1.
		AddStdRow("Geschenke", 174, 2174, ref k, "164  " + getEuerPosWert(2164).Geld());
		AddStdRow("Bewirtungsaufwendungen", 175, 2175, ref k, "165  " + getEuerPosWert(2165).Geld());
		AddStdRow("Verpflegungsmehraufwendungen", 171, 2171, ref k);
		AddStdRow("Häusliches Arbeitszimmer", 172, 2172, ref k, "162  " + getEuerPosWert(2162).Geld());
		AddStdRow("Sonstige beschränkt abzb. BA", 177, 2177, ref k, "168  " + getEuerPosWert(2168).Geld());
		var gewSt = AddStdRow("Gewerbesteuer", 218, 2218, ref k, "217  " + getEuerPosWert(2217).Geld());
		gewSt[0].Borders.Bottom.Width = 0.0;
		PrintEuerAddUebertrag(f, doc, k, "Übertrag (Summe Zeilen 23 - 71)");

		AddHeaderRow("Kraftfahrzeugkosten und andere Fahrtkosten");

		// Leasing is added to `k` by its row, then `k` drops by its absolute value before the
		// commuting row and regains it afterwards. For leasing = 100 that is +100 −100 +100, a net
		// +100. The subtraction and re-addition cancel only when leasing is not negative.
		var leasing = getEuerPosWert(2144);
		AddStdRow("Leasingkosten", 144, leasing, ref k);
		AddStdRow("Steuern, Versicherung, Maut", 145, 2145, ref k);
		AddStdRow("Sonstige tatsächliche Fahrtkosten ohne AfA u. Zinsen", 146, 2146, ref k);
		AddStdRow("Fahrtkosten für nicht zum BV gehörende Fahrzeuge", 147, 2147, ref k);
		AddStdRow("Whg-Arbeit, Familienheimfahrten (pauschal oder tatsächlich)\t_", 142, 2142, ref vorJahr);
		k -= leasing.Abs();
		// Like the preceding home-trip row, this row adds to `vorJahr`, so it does not change `k`.
		var pendler = AddStdRow("Mindestens abziehbare KfZ-Kosten f. Wege zwischen Wohnung\nund Betriebsstätte (Pendlerpauschale;Familienheimfahrten\t+", 176, 2176, ref vorJahr);
		k += leasing;
		pendler[0].Borders.Bottom.Width = 0.0;

		// Empty text means AddStdRow adds no label paragraph, so the bold caption is added here to
		// the returned row. The row shows the final `k` under code 199.
		var summeAusgabenPara = AddStdRow("", 199, k, ref vorJahr)[1].AddParagraph();
		summeAusgabenPara.AddFormattedText("Summe Betriebsausgaben ", EuerMedBold());

		// Measures rows written since the last carry-over. When more than 30 have passed, the sum
		// row gets a transfer note and the form continues on a new section and table headed by the
		// tax number. `_lastEuerPageBreak` is not moved here.
		if(_euerLineCount - _lastEuerPageBreak > 30)
		{
			summeAusgabenPara.AddFormattedText("(Übertrag in Zeile 72)", EuerSmall());

			s = doc.AddSection();
			_table = NewEuerTable(s);

			var stRow = _table.AddRow();
			stRow[0].Borders.Right.Width = 0.0;
			stRow[1].AddParagraph("StNr.:\t" + f.GetStNr());
			stRow[1].Format.Font = EuerBigBold();
			stRow[1].Borders.Left.Width = 0.0;
			stRow[1].Borders.Right.Width = 0.0;
			stRow[3].Borders.Left.Width = 0.0;
			stRow[3].Borders.Right.Width = 0.0;
			stRow[4].Borders.Left.Width = 0.0;
			stRow[4].Borders.Right.Width = 0.0;
			stRow[5].MergeRight = 1;
			stRow[5].AddParagraph("EUR/Ct");
			stRow[5].Format.Font = EuerSmall();
			stRow[5].Borders.Left.Width = 0.0;
		}

		AddHeaderRow("Ermittlung des Gewinns");

		// Skips seven line numbers so the gain section's rows carry the form's own numbering.
		_euerLineCount += 7;

		// The gain-section rows add to `vorJahr`, so `diesesJahr` and `k` keep their values for
		// the formulas below.
		AddStdRow("Summe der Betriebseinnahmen (Übertrag aus Zeile 21)", 0, diesesJahr, ref vorJahr);
		AddStdRow("Summe der Betriebsausgaben (Übertrag aus Zeile 64)", 0, k, ref vorJahr, null, "_");

		// Each adjustment shows `multiplizierer` in its row and adds a signed amount to
		// `korrektur`. The amount is −multiplizierer for 188, 123, 250 and 255, and multiplizierer
		// itself for 187, which nets out the `k4` balance.
		var multiplizierer = getEuerPosWert(3188) * -1.0M;
		AddStdRow("zuzüglich Investitionsabzugsbeträge nach § 7g Abs. 2 EStG 188 \n(Erläuterung auf besonderem Blatt)", 188, multiplizierer, ref vorJahr);
		var korrektur = multiplizierer * -1.0M;

		multiplizierer = getEuerPosWert(3123) * -1.0M;
		AddStdRow("Gewinnzuschlag nach § 6b Abs. 7 u. 10 EStG", 123, multiplizierer, ref vorJahr);
		korrektur += multiplizierer * -1.0M;

		multiplizierer = getEuerPosWert(3187) - vvjr4;
		AddStdRow("- Investitionsabzugsbeträge nach § 7 g Abs. 1 EStG \n(Erläuterung auf besonderem Blatt)", 187, multiplizierer, ref vorJahr, null, "_");
		korrektur += multiplizierer;

		multiplizierer = getEuerPosWert(2250) * -1.0M;
		AddStdRow("Hinzu- und Abrechnungen bei Wechsel der Gewinnermittlungsart  ", 250, multiplizierer, ref vorJahr, null, "_");
		korrektur += multiplizierer * -1.0M;

		multiplizierer = getEuerPosWert(3255) * -1.0M;
		AddStdRow("Ergebnisanteile aus Beteiligungen an Personengesellschaften ", 255, multiplizierer, ref vorJahr);
		korrektur += multiplizierer * -1.0M;


		// With diesesJahr 50,000, k 30,000 and only position 3188 = −1,000, row 188 shows 1,000
		// and korrektur is −1,000, so this row shows 21,000.
		AddStdRow("Korrigierter Gewinn/Verlust", 290, diesesJahr - k - korrektur, ref vorJahr);

		multiplizierer = getEuerPosWert(3262) * -1.0M;
		// Row 262 is added before its label so that it gets its number. The label is then built
		// from three formatted runs, the last one carrying field 261.
		var korrigiert = AddStdRow("", 262, multiplizierer, ref vorJahr);
		korrektur += multiplizierer * -1.0M;



		var korrigierePara = korrigiert[1].AddParagraph();
		korrigierePara.AddFormattedText("Bereits berücksichtigte Beträge", EuerMed());
		korrigierePara.AddFormattedText("Gesamtbetrag", EuerSmall());
		korrigierePara.AddFormattedText("\nfür das Teileinkünfte Verfahren\t261\t                  " + (getEuerPosWert(3261) * -1.0M).Geld() ,EuerMed());

		// Shows the result after the 262 adjustment. Row 290 above is computed before that
		// adjustment.
		AddStdRow("Stpfl. Gewinn/Verlust vor Anwendung des § 4 Abs. 4a EStG ", 293, diesesJahr - k - korrektur, ref vorJahr);

		multiplizierer = getEuerPosWert(2271) * -1.0M;
		AddStdRow("Hinzurechnungsbetrag nach § 4a  EStG", 271, multiplizierer, ref vorJahr);
		korrektur += multiplizierer * -1.0M;

		// The taxable result includes every adjustment through 271. The same expression is stored
		// in `gewinn` and returned.
		var steuerPflGewinnRow = AddStdRow("Steuerpflichtiger Gewinn/Verlust", 219, diesesJahr - k - korrektur, ref vorJahr);
		var gewinn = diesesJahr - k - korrektur;
		steuerPflGewinnRow[1].Format.Font.Bold = true;
		steuerPflGewinnRow[0].Borders.Bottom.Width = 0.0;

		var ergRow = _table.AddRow();
		ergRow.Borders.Bottom.Width = 0.0;
		ergRow[0].Borders.Top.Width = 0.0;
		ergRow[1].MergeRight = 3;
		ergRow[1].AddParagraph().AddFormattedText("2. Ergänzende Angaben", EuerMedBold());


		var rueklageRow = _table.AddRow();
		rueklageRow.Borders.Top.Width = 0.0;
		rueklageRow[0].Borders.Bottom.Width = 0.0;
		rueklageRow[1].Borders.Bottom.Width = 0.0;
		rueklageRow[1].MergeRight = 3;
		rueklageRow[1].AddParagraph().AddFormattedText("Rücklagen und Ansparabschreibungen", EuerMedBold());
		rueklageRow[5].AddParagraph("99");
		rueklageRow[5].Format.Font = EuerBigBold();
		rueklageRow[6].AddParagraph("27");
		rueklageRow[6].Format.Font = EuerBigBold();

		var bildungRow = _table.AddRow();
		bildungRow.Borders.Bottom.Width = 0.0;
		bildungRow.Borders.Top.Width = 0.0;
		bildungRow[1].Borders.Right.Width = 0.0;
		bildungRow[2].Borders.Left.Width = 0.0;
		var bildungPara = bildungRow[2].AddParagraph();
		bildungPara.AddFormattedText("Bildung ", EuerMedBold());
		bildungPara.AddFormattedText("EUR / Ct    ", EuerMed());
		bildungRow[2].Format.Alignment = ParagraphAlignment.Right;
		bildungRow[2].Borders.Right.Width = 0.0;
		bildungRow[3].MergeRight = 3;
		bildungRow[3].Borders.Left.Width = 0.0;
		var aufloesungPara = bildungRow[3].AddParagraph();
		aufloesungPara.AddFormattedText("Auflösung ", EuerMedBold());
		aufloesungPara.AddFormattedText("EUR / Ct", EuerMed());

		var rueklagenRow = _table.AddRow();
		rueklagenRow.Borders.Top.Width = 0.0;
		rueklagenRow.Borders.Bottom.Width = 0.0;
		rueklagenRow[1].MergeRight = 5;
		rueklagenRow[1].AddParagraph("Rücklagen");

		var anSparabRow = _table.AddRow();
		anSparabRow.Borders.Top.Width = 0.0;
		anSparabRow.Borders.Bottom.Width = 0.0;
		// The left column shows the set-up amounts (187 = the `k4` balance, 170, 191 = the `v4`
		// balance) and the right column the release amounts (120, 125), with 3120 and 3125
		// negated.
		anSparabRow[1].AddParagraph("- nach § 6c i.V.m. § 6 b EStG, R 6.6 EStR\nAnsparabschreibungen für Existenzgründer");
		var para = anSparabRow[2].AddParagraph();
		para.AddFormattedText("187 ", EuerBigBold());
		para.AddFormattedText(vvjr4.Geld(), EuerMed());
		anSparabRow[1].Borders.Right.Width = 0.0;
		anSparabRow[2].Borders.Right.Width = 0.0;
		anSparabRow[2].Borders.Left.Width = 0.0;
		anSparabRow[3].MergeRight = 3;
		anSparabRow[3].Borders.Left.Width = 0.0;
		para = anSparabRow[3].AddParagraph();
		para.AddFormattedText("120 ", EuerBigBold());
		para.AddFormattedText((getEuerPosWert(3120) * -1.0M).Geld(), EuerMed());

		var uebertragRow = _table.AddRow();
		uebertragRow.Borders.Top.Width = 0.0;
		uebertragRow.Borders.Bottom.Width = 0.0;
		uebertragRow[1].AddParagraph("Übertragung von stillen Reserven nach\n§ 6c i.V.m. § 6b EStG, R 6.6 EStR");
		var para1 = uebertragRow[2].AddParagraph();
		para1.AddFormattedText("170 ", EuerBigBold());
		para1.AddFormattedText(getEuerPosWert(3170).Geld(), EuerMed());
		uebertragRow[1].Borders.Right.Width = 0.0;
		uebertragRow[2].Borders.Right.Width = 0.0;
		uebertragRow[2].Borders.Left.Width = 0.0;
		uebertragRow[3].Borders.Left.Width = 0.0;
		uebertragRow[3].MergeRight = 3;

		var ausgleichRow = _table.AddRow();
		ausgleichRow.Borders.Top.Width = 0.0;
		ausgleichRow.Borders.Bottom.Width = 0.0;
		ausgleichRow[0].Borders.Bottom.Width = 0.0;
		ausgleichRow[1].AddParagraph("Ausgleichsposten nach § 4g EStG");
		ausgleichRow[1].Borders.Right.Width = 0.0;
		ausgleichRow[2].Borders.Right.Width = 0.0;
		ausgleichRow[2].Borders.Left.Width = 0.0;
		var para2 = ausgleichRow[2].AddParagraph();
		para2.AddFormattedText("191 ", EuerBigBold());
		para2.AddFormattedText(vvjv4.Geld(), EuerMed());
		ausgleichRow[3].MergeRight = 3;
		ausgleichRow[3].Borders.Left.Width = 0.0;
		var para3 = ausgleichRow[3].AddParagraph();
		para3.AddFormattedText("125 ", EuerBigBold());
		para3.AddFormattedText((getEuerPosWert(3125) * -1.0M).Geld(), EuerMed());


		// Field 190 repeats vvak, which equals the sum of the left-column fields 187, 170 and 191.
		// Field 124 repeats the negated vva1, which also includes position 3122 that is not listed
		// above it.
		var gesamtRow = _table.AddRow();
		gesamtRow.Borders.Bottom.Width = 0.0;
		gesamtRow[0].Borders.Top.Width = 0.0;
		gesamtRow[0].Borders.Bottom.Width = 0.0;
		gesamtRow[1].Borders.Right.Width = 0.0;
		gesamtRow[1].AddParagraph("Gesamtsumme");
		gesamtRow[2].Borders.Right.Width = 0.0;
		gesamtRow[2].Borders.Left.Width = 0.0;
		var para4 = gesamtRow[2].AddParagraph();
		para4.AddFormattedText("190 ", EuerBigBold());
		para4.AddFormattedText(vvak.Geld(), EuerMed());
		gesamtRow[3].Borders.Left.Width = 0.0;
		gesamtRow[3].Borders.Right.Width = 0.0;
		gesamtRow[3].MergeRight = 3;
		gesamtRow[3].Borders.Left.Width = 0.0;
		var para5 = gesamtRow[3].AddParagraph();
		para5.AddFormattedText("124 ", EuerBigBold());
		para5.AddFormattedText((vva1 * -1.0M).Geld(), EuerMed());


		var ubtrdsgRow = _table.AddRow();
		ubtrdsgRow.Borders.Top.Width = 0.0;
		ubtrdsgRow[0].Borders.Bottom.Width = 0.0;
		ubtrdsgRow[0].Borders.Top.Width = 0.0;
		ubtrdsgRow[1].Borders.Right.Width = 0.0;
		ubtrdsgRow[2].Borders.Right.Width = 0.0;
		ubtrdsgRow[2].Borders.Left.Width = 0.0;
		ubtrdsgRow[2].AddParagraph("Übertrag in Zeile 50");
		ubtrdsgRow[3].AddParagraph("Übertrag in Zeile 21");
		ubtrdsgRow[3].MergeRight = 3;
		ubtrdsgRow[3].Borders.Left.Width = 0.0;
		ubtrdsgRow[3].Borders.Right.Width = 0.0;

		var entnahmeUndEinlage = _table.AddRow();
		entnahmeUndEinlage[0].Borders.Top.Width = 0.0;
		entnahmeUndEinlage[0].Borders.Bottom.Width = 0.0;
		entnahmeUndEinlage[1].Borders.Bottom.Width = 0.0;
		entnahmeUndEinlage[1].Borders.Right.Width = 0.0;
		entnahmeUndEinlage[1].MergeRight = 1;
		entnahmeUndEinlage[1].AddParagraph().AddFormattedText("Entnahmen und Einlagen", EuerMedBold());
		entnahmeUndEinlage[3].Borders.Bottom.Width = 0.0;
		entnahmeUndEinlage[3].AddParagraph().AddFormattedText("EUR/Ct", EuerSmall());
		entnahmeUndEinlage[3].Borders.Left.Width = 0.0;
		entnahmeUndEinlage[3].MergeRight = 1;
		entnahmeUndEinlage[5].AddParagraph("99");
		entnahmeUndEinlage[5].Format.Font = EuerBigBold();
		entnahmeUndEinlage[6].AddParagraph("29");
		entnahmeUndEinlage[6].Format.Font = EuerBigBold();

		// Withdrawals use position 4122 as it stands, while deposits use 4123 negated. Both rows
		// add only to `vorJahr`.
		var entnahmeUndEinlageZeile1 = AddStdRow("Entnahmen einschl. Sach-, Leistungs- und Nutzungsentnahmen", 122, getEuerPosWert(4122), ref vorJahr);
		entnahmeUndEinlageZeile1[0].Borders.Bottom.Width = 0.0;
		entnahmeUndEinlageZeile1[0].Borders.Top.Width = 0.0;
		entnahmeUndEinlageZeile1[1].Borders.Right.Width = 0.0;
		entnahmeUndEinlageZeile1[3].Borders.Left.Width = 0.0;
		entnahmeUndEinlageZeile1[3].Borders.Right.Width = 0.0;
		entnahmeUndEinlageZeile1[4].Borders.Left.Width = 0.0;

		var entnahmeUndEinlageZeile2 = AddStdRow("Einlagen einschl. Sach-, Leistungs- und Nutzungseinlagen", 123, getEuerPosWert(4123) * -1.0M, ref vorJahr);
		entnahmeUndEinlageZeile2[0].Borders.Top.Width = 0.0;
		entnahmeUndEinlageZeile2[1].Borders.Right.Width = 0.0;
		entnahmeUndEinlageZeile2[3].Borders.Left.Width = 0.0;
		entnahmeUndEinlageZeile2[3].Borders.Right.Width = 0.0;
		entnahmeUndEinlageZeile2[4].Borders.Left.Width = 0.0;
		// Closes the table with a thin bottom line under the last row.
		entnahmeUndEinlageZeile2.Borders.Bottom.Width = _rowWidth;

		return Result.Ok((gewinn, doc));
	}

	/// <summary>
	/// Creates the seven-column EÜR grid (17.4 cm in total): line number, label, secondary text,
	/// position number, marker, and two columns that amount cells merge into.
	/// </summary>
	private Table NewEuerTable(Section sec)
	{
		var t = sec.AddTable();
		t.Format.Font = EuerMed();
		t.LeftPadding = 6;
		t.RightPadding = 6;
		t.TopPadding = 2;
		t.BottomPadding = 2;
		t.Borders.Width = _rowWidth;

		var c0 = t.AddColumn("0.6cm");
		c0.Format.Alignment = ParagraphAlignment.Left;
		// Line numbers use the 8 pt font with tight right padding to fit the 0.6 cm column.
		c0.Format.Font = EuerSmall();
		c0.RightPadding = 1;

		var c1 = t.AddColumn("7.3cm");
		c1.Format.Alignment = ParagraphAlignment.Left;

		var c2 = t.AddColumn("4.7cm");
		c2.Format.Alignment = ParagraphAlignment.Left;

		var c3 = t.AddColumn("1.2cm");
		c3.Format.Alignment = ParagraphAlignment.Left;

		var c4 = t.AddColumn("0.8cm");
		c4.Format.Alignment = ParagraphAlignment.Left;

		var c5 = t.AddColumn("1.4cm");
		c5.Format.Alignment = ParagraphAlignment.Left;
		var c6 = t.AddColumn("1.4cm");
		c6.Format.Alignment = ParagraphAlignment.Left;

		return t;
	}

	/// <summary>
	/// Adds an unnumbered bold sub-heading that merges columns 1–2 and 4–6 and leaves the counter
	/// unchanged.
	/// </summary>
	private void AddHeaderRow(string text)
	{
		if(_table == null) return;

		var row = _table.AddRow();
		row.Borders.Bottom.Width = 0.0;
		row[0].Borders.Top.Width = 0.0;
		row[0].Borders.Bottom.Width = 0.0;
		row[1].MergeRight = 1;
		row[1].AddParagraph().AddFormattedText(text, EuerMedBold());
		row[4].MergeRight = 2;
	}

	/// <summary>
	/// Resolves a position number to its value from the loaded accounts and balances. Positions
	/// below 2000 are passed through Negate(true), so 1112 is flipped and 2150 is not. It then
	/// delegates to the decimal overload.
	/// </summary>
	private Row AddStdRow(string text, int nmb, int kz, ref decimal sum, string? secondText = null, string vor = "")
	{
		var zahl = ZalnoMex.Auswertung.Static.Euer.GetEuerPosWert(_konten, _salden, kz).Value;
		if(kz < 2000) zahl = zahl.Negate(true);

		return AddStdRow(text, nmb, zahl, ref sum, secondText, vor);
	}

	/// <summary>
	/// Adds one numbered form row showing `betrag` in the merged amount cell and the marker `vor`
	/// in column 4, adds `betrag` to `sum`, and returns the row so callers can change its borders
	/// or append text.
	/// </summary>
	private Row AddStdRow (string text, int nmb, decimal betrag, ref decimal sum, string? secondText = null, string vor = "")
	{
		// Throws when no table has been created yet.
		if(_table == null) throw new Exception();

		var row = _table.AddRow();
		row.Borders.Top.Width = 0.0;
		row.Borders.Bottom.Width = 0.0;

		row[4].AddParagraph().AddFormattedText(vor, EuerBig());
		row[4].Format.Font.Bold = true;
		row[4].Format.Alignment = ParagraphAlignment.Center;
		row[4].Borders.Right.Width = 0.0;
		row[5].Borders.Left.Width = 0.0;
		row[5].MergeRight = 1;
		row[5].Format.Alignment = ParagraphAlignment.Right;
		row[5].Format.Font = EuerBig();
		row[5].AddParagraph(betrag.Geld());

		sum += betrag;

		// Prints the current counter, which is incremented only after the row is complete, so
		// consecutive calls get consecutive numbers.
		row[0].AddParagraph(_euerLineCount.ToString());
		// Without a second text the label spans columns 1–2. With one, column 2 holds it in large
		// type and the border between the two cells is removed.
		if (secondText == null)
		{
			row[1].MergeRight = 1;
		}
		else
		{
			row[1].Borders.Right.Width = 0.0;
			row[2].AddParagraph().AddFormattedText(secondText, EuerBig());
			row[2].Borders.Left.Width = 0.0;
		}

		// An empty label adds no paragraph, which lets callers append their own formatted caption.
		// A position number of 0 or less leaves column 3 empty.
		if(!string.IsNullOrEmpty(text)) row[1].AddParagraph().AddFormattedText(text);
		if(nmb > 0) row[3].AddParagraph(nmb.ToString());
		row[3].Format.Font = EuerBigBold();

		_euerLineCount++;

		return row;
	}

	/// <summary>
	/// Writes a carry-over row for `summe`, continues the form in a new section, and repeats the
	/// same carry-over text and amount at the top of the new table after a tax-number header row.
	/// </summary>
	private void PrintEuerAddUebertrag(Fst fst, Document doc, decimal summe, string text = "")
	{
		if(_table == null) return;

		if(string.IsNullOrEmpty(text))
		{
			// The default text spans from the row after the last break to the last numbered row.
			// With a break at 32 and the counter at 73 it reads "Summe Zeile 33 bis 72".
			text = $"\tÜbertrag (Summe Zeile {_lastEuerPageBreak + 1} bis {_euerLineCount - 1})";
		}

		var uebertrag = _table.AddRow();
		uebertrag[0].Borders.Top.Width = 0.0;
		uebertrag[1].AddParagraph(text);
		uebertrag[1].Format.Font = EuerMedBold();
		uebertrag[1].MergeRight = 1;
		uebertrag[4].MergeRight = 2;
		uebertrag[4].AddParagraph(summe.Geld0());
		uebertrag[4].Format.Alignment = ParagraphAlignment.Right;

		// The carry-over row above goes into the old table. Everything after this point goes into
		// the new section's table.
		var sec2 = doc.AddSection();

		_table = NewEuerTable(sec2);
		// Recorded after the carry row is written, so the next default text and the page-fill
		// check in Print count from here.
		_lastEuerPageBreak = _euerLineCount;

		var stRow = _table.AddRow();
		stRow[0].Borders.Right.Width = 0.0;
		stRow[1].MergeRight = 1;
		stRow[1].AddParagraph("StNr.: " + fst.GetStNr());
		stRow[1].Format.Font = EuerBigBold();
		stRow[1].Borders.Left.Width = 0.0;
		stRow[1].Borders.Right.Width = 0.0;
		stRow[3].Borders.Left.Width = 0.0;
		stRow[3].Borders.Right.Width = 0.0;
		stRow[4].Borders.Left.Width = 0.0;
		stRow[4].Borders.Right.Width = 0.0;
		stRow[5].MergeRight = 1;
		stRow[5].AddParagraph("EUR/Ct");
		stRow[5].Format.Font = EuerSmall();
		stRow[5].Borders.Left.Width = 0.0;

		// Repeats the carry-over on the new page so the running total can be read there.
		var uebertrag2 = _table.AddRow();
		uebertrag2.Borders.Top.Width = 0.0;
		uebertrag2[0].Borders.Bottom.Width = 0.0;
		uebertrag2[1].MergeRight = 1;
		uebertrag2[1].AddParagraph(text);
		uebertrag2[1].Format.Font = EuerMedBold();
		uebertrag2[4].MergeRight = 2;
		uebertrag2[4].AddParagraph(summe.Geld0());
		uebertrag2[4].Format.Alignment = ParagraphAlignment.Right;
	}

	/// <summary>
	/// Writes one account line of the statement. For flagged positions the amount appears in
	/// parentheses inside the label spanning all three columns and `summe` is unchanged. Otherwise
	/// the amount goes in column 1 only when `i`, the position's nonzero-account count, exceeds 1,
	/// and the balance is subtracted from `summe`.
	/// </summary>
	private Row AddPostenRow(bool nabz, Kto k, SaldoLookup salden, int i, ref decimal summe)
	{
		var row = _table.AddRow();

		if(nabz)
		{
			row[0].MergeRight = 2;
			row[0].AddParagraph($"  {k.Nummer} {k.Text} ({salden.GetSaldo(k).Negate(true).Geld0()})");
		}
		else
		{
			row[0].AddParagraph($"  {k.Nummer} {k.Text}");

			if(i > 1)
			{
				row[1].AddParagraph(salden.GetSaldo(k).Negate(true).Geld0());
			}

			summe -= salden.GetSaldo(k);
		}

		return row;
	}


	/// <summary>
	/// Each helper returns a new Font instance, so no cell or paragraph shares a font object with
	/// another.
	/// </summary>
	private Font EuerBigBold() => new Font("Arial", 12) { Bold = true };
	private Font EuerBig() => new Font("Arial", 12) { Bold = false };
	private Font EuerMedBold() => new Font("Arial", 10) { Bold = true };
	private Font EuerMed() => new Font("Arial", 10) { Bold = false };
	private Font EuerSmall() => new Font("Arial", 8) { Bold = false };
}
