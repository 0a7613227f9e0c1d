/*
 * Builds a landscape MigraDoc document with a business evaluation table of 30 lines, with or
 * without previous-year comparison. Print loads the Fst, bookings and accounts. It sums each
 * account's negated balance into the line picked by its Bwa number, once for the current period
 * and once cumulatively, then passes both lists to one of two table builders. GetBwaTable adds
 * shares of Gesamtleistung and Gesamtkosten plus a markup column. GetBwaTableVj puts each value
 * beside the previous year's and shows the absolute and percent change. Both builders walk the
 * lines in index order and keep running subtotals, so which rows appear depends on that order;
 * afterwards Print saves current and cumulative lines together as 60 entries.
 */
using ZalnoMex.Auswertung.Static;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using Utilities.Extension;
using Utilities;

namespace ZalnoMex.Auswertung.Print;

/// <summary>
/// Keeps no state besides the injected services, so every Print call starts from freshly built line
/// lists.
/// </summary>
public class PrintBwaService
{
    /// <summary>
    /// Only Print reads these services; the two table builders work solely on the Fst and lists
    /// passed to them.
    /// </summary>
    private readonly IBuchungService _buchungService;
    private readonly IKontenService _kontenService;
    private readonly IStammdatenService _stammdatenService;
    private readonly IVorjahrService _vorjahrService;

    /// <summary>
    /// Stores the four services as given, without checks; a null one only fails when Print first
    /// calls it.
    /// </summary>
    public PrintBwaService(IBuchungService buchungService, IKontenService kontenService,
        IStammdatenService stammdatenService, IVorjahrService vorjahrService)
    {
        _buchungService = buchungService;
        _kontenService = kontenService;
        _stammdatenService = stammdatenService;
        _vorjahrService = vorjahrService;
    }

    /// <summary>
    /// steuern switches three substitutions in both tables: items 0 and 1 shown together, item 4 in
    /// place of item 1, and an extra row for item 22. vj selects the previous-year layout. When vj
    /// is set but no previous-year lines can be loaded, Print returns null and saves nothing.
    /// </summary>
    public async Task<Document> Print(bool steuern, bool vj)
    {
        // The Fst supplies the current period number, the end date from GetAktAbrBis, the Wj shown
        // in headings and the SelectedNr printed above the table.
        var fst = await _stammdatenService.GetFst().ConfigureAwait(false);
        Document doc = new Document().SetDefaultFont();
        Section sec = doc.AddSection().Landscape();
        
        // Narrow top and bottom margins; MigraDoc reads a bare number as points.
        sec.PageSetup.TopMargin = 10;
        sec.PageSetup.BottomMargin = 10;

        // Column 0 holds labels and columns 1 to 8 right-aligned numbers. GetBwaTable uses them as
        // value, two shares and markup, first for the current period and then cumulatively;
        // GetBwaTableVj as two groups of value, previous year, absolute change and percent change.
        Table tab = sec.AddTable().NoBorder();

        tab.AddColumn("5cm").NoLeftBorder().LeftBorder(1);
        tab.AddColumn("3cm").RightAlignment();
        tab.AddColumn("3cm").RightAlignment();
        tab.AddColumn("3cm").RightAlignment();
        tab.AddColumn("2cm").RightAlignment();
        tab.AddColumn("3cm").RightAlignment();
        tab.AddColumn("3cm").RightAlignment();
        tab.AddColumn("3cm").RightAlignment();
        tab.AddColumn("2cm").RightAlignment().RightBorder(1);
            
        // posten gets the current-period lines and kumPosten the cumulative ones, each 30 entries
        // in BwaPosten order; oldPosten stays default unless the vj branch loads previous-year
        // lines.
        List<BwaPosten> posten = new();
        List<BwaPosten> kumPosten = new();
        ValueList<BwaPosten> oldPosten = default;

        if (vj) // append old saldo
        {
            var dto = await _vorjahrService.GetVj().ConfigureAwait(false);
            // Without a previous-year Fst the result stays default, which later makes Print return
            // null. Otherwise Bwa.Load gets that Fst, the day before the date from GetAktAbrBis
            // and that Fst's Wj; its result is split further down into 30 current and 30
            // cumulative lines.
            oldPosten =  dto?.Fst is { } ofst ? Bwa.Load(ofst,fst.GetAktAbrBis().PlusDays(-1), ofst.Wj) : default;
        }

        // Only indexes 0 to 29 get a line, so the last, empty BwaPosten text is never used. Each
        // list gets its own BwaPosten objects, so the current and cumulative sums never share an
        // entry.
        for (int i = 0; i <= 29; i++)
        {
            posten.Add(new BwaPosten(BwaPosten[i].Trim()));
            kumPosten.Add(new BwaPosten(BwaPosten[i].Trim()));
        }

        int idx;
        // Bookings and accounts are loaded once and handed to both lookups. abrSl serves only
        // GetSaldo for the cumulative JvzDec, while abrSlj answers every balance over a first and
        // last period number.
        var buchungen = await _buchungService.GetBuchungen().ConfigureAwait(false);
        var konten =await _kontenService.GetKonten().ConfigureAwait(false);
        var abrSl =new SaldoLookup( konten ,buchungen);
        var abrSlj = new AbrSaldoLookup( fst,konten ,buchungen);
        var aktAbr =fst.AktAbrNr;

        // Accounts map to lines by their Bwa number 1 to 30, giving index 0 to 29; accounts with
        // any other number, including 0, feed no line. Several accounts with the same number add
        // up in one line: balances 300 and 200 at Bwa 11 subtract to -500 at posten[10].
        foreach (Kto k in konten)
        {
            if ((int)k.Bwa is not (> 0 and <= 30)) continue;

            idx = (int)k.Bwa - 1;
            // Balances are subtracted, so each line shows the negated account balance. For
            // example, a balance of -500 on a revenue account shows as +500. The current list
            // ("Abr.-Wert") holds the current period's balance, the cumulative one the year's.
            posten[idx].JvzDec -= abrSlj.GetAbrSaldo(k, aktAbr, aktAbr);
            posten[idx].MvzDec -= abrSlj.GetAbrSaldo(k, aktAbr, aktAbr);
        }

        // The second pass fills the cumulative lines: JvzDec from SaldoLookup.GetSaldo, and MvzDec
        // from the periods 1 through the current one. The table builders read only JvzDec; MvzDec
        // reaches only SaveBwa.
        foreach (Kto k in konten)
        {
            if ((int)k.Bwa is not (> 0 and <= 30))
                continue;

            idx = (int)k.Bwa - 1;
            kumPosten[idx].JvzDec -= abrSl.GetSaldo(k);
            kumPosten[idx].MvzDec -= abrSlj.GetAbrSaldo(k, 1, aktAbr);
        }       

        // The previous-year layout cannot be built without old lines, so a missing or empty result
        // ends Print with null before anything is saved.
        if (vj)
        {
            if (oldPosten is {Count:>0})
            {
                // Loaded lines follow the same layout that Print saves: 30 current lines, then 30
                // cumulative ones. GetBwaTableVj reads index 0 to 29 of both lists, so each must
                // hold 30 entries.
                List<BwaPosten> oldList = oldPosten.Take(30).ToList();
                List<BwaPosten> oldkum = oldPosten.Skip(30).Take(30).ToList();
                GetBwaTableVj(fst,tab, posten, kumPosten, oldList,oldkum, steuern);
            }
            else return null;
        }
        else GetBwaTable(fst,tab, posten, kumPosten, steuern);

        // Appending gives the 60-entry layout, current then cumulative, that the vj branch splits
        // again when these lines come back as previous-year data. Saving comes after the table is
        // built, so the null return above never reaches it.
        posten.AddRange(kumPosten);
        await _stammdatenService.SaveBwa(posten).ConfigureAwait(false);

        // The document holds only the filled table; nothing here renders it.
        return doc;
    }

    /// <summary>
    /// Walks i from 0 to 29 once and writes value, previous-year value, absolute change and percent
    /// change, first for the current period and then cumulatively. Subtotal rows are written at
    /// fixed indexes 5, 10 and 25 and at the last index, from accumulators that the earlier indexes
    /// filled. Every percent cell stays empty when its previous-year base is 0, so no division by
    /// zero can occur.
    /// </summary>
    private void GetBwaTableVj(Fst fst,Table tab, IReadOnlyList<BwaPosten> posten, IReadOnlyList<BwaPosten> kumPosten,
        IReadOnlyList<BwaPosten> oldPosten,IReadOnlyList<BwaPosten> oldKumPosten, bool steuern)
    {
        // Title row with no left or right edge: the bold Fst number in the label column, and the
        // heading merged over columns 1 to 6 (MergeRight = 5).
        var row = tab.AddRow();
        row.Borders.Left.Width = 0;
        row.Borders.Right.Width = 0;
        row[0].AddParagraph(fst.SelectedNr );
        row[0].Format.Font = new Font("Arial", 11.0){Bold = true};
        row[1].MergeRight = 5;
        row[1].Format.Alignment = ParagraphAlignment.Center;
        row[1].AddParagraph().AddFormattedText("Betriebswirtschaftliche Auswertung mit Vorjahreszahlen", new Font("Arial", 11.0));

        // Group headings each span two columns (MergeRight = 1), starting at columns 1, 3, 5 and
        // 7, with a left line between the groups.
        row = tab.AddRow();
        row.Borders.Top.Width = 1;       
        row[1].MergeRight = 1;
        row[1].Format.Alignment = ParagraphAlignment.Center;
        row[1].AddParagraph("Abr.-Wert");
        row[1].Borders.Left.Width = 1;
        row[3].MergeRight = 1;
        row[3].Format.Alignment = ParagraphAlignment.Center;
        row[3].AddParagraph("Veränderung");
        row[3].Borders.Left.Width = 1;
        row[5].MergeRight = 1;
        row[5].Format.Alignment = ParagraphAlignment.Center;
        row[5].AddParagraph("kumulierte Werte");
        row[5].Borders.Left.Width = 1;
        row[7].MergeRight = 1;
        row[7].Format.Alignment = ParagraphAlignment.Center;
        row[7].AddParagraph("Veränderung");
        row[7].Borders.Left.Width = 1;

        // Sub-headings take the year from fst.Wj: a Wj of 10 gives "WJ 10" and "Vorjahr 9".
        row = tab.AddRow();
        row.Borders.Bottom.Width = 1;            
        row[0].AddParagraph("Bezeichnung");
        row[1].AddParagraph($"WJ {fst.Wj}");
        row[1].Borders.Left.Width = 1;
        row[2].AddParagraph($"Vorjahr {fst.Wj-1}");
        row[3].AddParagraph("absolut");
        row[3].Borders.Left.Width = 1;
        row[4].AddParagraph("in %");
        row[5].AddParagraph($"WJ {fst.Wj}");
        row[5].Borders.Left.Width = 1;
        row[6].AddParagraph($"Vorjahr {fst.Wj-1}");
        row[7].AddParagraph("absolut");
        row[7].Borders.Left.Width = 1;
        row[8].AddParagraph("in %");

        // The same light blue serves both as empty separator rows and as shading on alternating
        // detail rows.
        Color clr = new Color(204, 229, 255);
        // Suffixes: none for the current period, 0 for the previous year, k for cumulative, k0 for
        // previous-year cumulative. gesleistV runs from Gesamtleistung to Rohertag. umsatzkosten
        // first collects items 2, 3 and 10, then items 11 to 25, and after a reset items 26 to 29.
        // bodekV is Betriebl. Rohertrag, betrErg the Betriebsergebnis, and GesEinnahme items 28
        // and 29.
        decimal r1, r2, r3, r4,gesleistV,gesleistV0,kumgesleistV,kumgesleistV0,umsatzkosten,umsatzkosten0,umsatzkostenk,umsatzkostenk0,summ,alteSumm,kumSumm,kumAlteSumm,bodekV,bodekV0,bodekVk,bodekVk0,
            betrErg,betrErg0,betrErgk,betrErgk0,GesEinnahme,GesEinnahme0,GesEinnahmek,GesEinnahmek0;

        int i;
        gesleistV = 0;
        gesleistV0 = 0;
        kumgesleistV = 0;
        kumgesleistV0 = 0;
        umsatzkosten = 0;
        umsatzkosten0 = 0;
        umsatzkostenk = 0;
        umsatzkostenk0 = 0;
        bodekV = 0;
        bodekV0 = 0;
        bodekVk = 0;
        bodekVk0 = 0;
        summ = 0;
        alteSumm = 0;
        kumSumm = 0;
        kumAlteSumm = 0;
        betrErg = 0;
        betrErg0 = 0;
        betrErgk = 0;
        betrErgk0 = 0;
        GesEinnahme = 0;
        GesEinnahme0 = 0;
        GesEinnahmek = 0;
        GesEinnahmek0 = 0;


        // The loop expects exactly 30 entries in every list: fixed indexes up to 28 are read
        // directly, and only index 29 triggers the closing rows.
        for (i = 0; i < posten.Count; i++)
        {
            // Items 0 and 1 form Gesamtleistung; they are added before the switch, so the sum is
            // complete by the time case 5 prints it.
            if (i == 0 || i == 1)
            {
                gesleistV += posten[i].JvzDec;
                gesleistV0 += oldPosten[i].JvzDec;
                kumgesleistV += kumPosten[i].JvzDec;
                kumgesleistV0 += oldKumPosten[i].JvzDec;
            }

            // umsatzkosten
            if (i >= 10)
            {
                // Because this runs before the switch, the value at index i is already in
                // umsatzkosten when its case runs: at 10 the sum includes item 10, and at 25 it
                // includes item 25.
                umsatzkosten += posten[i].JvzDec;
                umsatzkosten0 += oldPosten[i].JvzDec;
                umsatzkostenk += kumPosten[i].JvzDec;
                umsatzkostenk0 += oldKumPosten[i].JvzDec;
            }
           
            // Case order matters: the guarded case for the last index comes before case >= 28, so
            // index 29 prints the closing rows while index 28 only adds.
            switch (i)
            {
                // Item 4 gets no row of its own; it appears only through the steuern substitution
                // for item 1. Items 2 and 3 likewise only add to umsatzkosten.
                case 4:
                    break;

                case 2 or 3:
                    umsatzkosten += posten[i].JvzDec;
                    umsatzkosten0 += oldPosten[i].JvzDec;
                    umsatzkostenk += kumPosten[i].JvzDec;
                    umsatzkostenk0 += oldKumPosten[i].JvzDec;
                    break;

                case 5: // Umsatzerlöse gesamt
                    // Shaded empty rows act as separators around the Gesamtleistung row, which at
                    // this point shows items 0 plus 1.
                    row = tab.AddRow();
                    row.Shading.Color = clr;
                    row = tab.AddRow();
                    row[0].AddParagraph("Gesamtleistung");
                    row[1].AddParagraph(gesleistV.Geld0());
                    row[2].AddParagraph(gesleistV0.Geld0());
                    row[3].AddParagraph((gesleistV - gesleistV0).Geld0());

                    // Percent change uses the previous year as base: 1200 now and 1000 before give
                    // (1200 - 1000) / 1000 = 0.2, which Prz turns into 20.
                    if (gesleistV0 != 0)
                        row[4].AddParagraph(Prz((gesleistV - gesleistV0) / gesleistV0));

                    row[5].AddParagraph(kumgesleistV.Geld0());
                    row[6].AddParagraph(kumgesleistV0.Geld0());
                    row[7].AddParagraph((kumgesleistV - kumgesleistV0).Geld0());

                    if (kumgesleistV0 != 0)
                        row[8].AddParagraph(Prz((kumgesleistV - kumgesleistV0) / kumgesleistV0));

                    row = tab.AddRow();
                    row.Shading.Color = clr;
                    row = tab.AddRow();
                    row[0].AddParagraph(posten[5].Bezeichnung);

                    // Items 5 to 9 are printed as one absolute value under the label of item 5.
                    // That value is then subtracted from Gesamtleistung, so with 10000 there and
                    // -4000 here, summ is 4000 and Rohertag at index 10 shows 6000.
                    summ = Math.Abs(posten[5].JvzDec + posten[6].JvzDec + posten[7].JvzDec + posten[8].JvzDec +posten[9].JvzDec);
                    alteSumm =  Math.Abs(oldPosten[5].JvzDec + oldPosten[6].JvzDec + oldPosten[7].JvzDec + oldPosten[8].JvzDec + oldPosten[9].JvzDec);
                    row[1].AddParagraph(summ.Geld0());
                    row[2].AddParagraph(alteSumm.Geld0());
                    row[3].AddParagraph((summ - alteSumm).Geld0());

                    if (alteSumm != 0)
                        row[4].AddParagraph(Prz((summ - alteSumm) / alteSumm));

                    gesleistV -= summ;
                    gesleistV0 -= alteSumm;

                    // The cumulative columns repeat the same step with kumPosten and oldKumPosten,
                    // and reduce their own Gesamtleistung sums.
                    kumSumm = Math.Abs(kumPosten[5].JvzDec + kumPosten[6].JvzDec + kumPosten[7].JvzDec +
                                       kumPosten[8].JvzDec + kumPosten[9].JvzDec);

                    kumAlteSumm = Math.Abs(oldKumPosten[5].JvzDec + oldKumPosten[6].JvzDec +
                                           oldKumPosten[7].JvzDec + oldKumPosten[8].JvzDec + oldKumPosten[9].JvzDec);

                    row[5].AddParagraph(kumSumm.Geld0());
                    row[6].AddParagraph(kumAlteSumm.Geld0());
                    row[7].AddParagraph((kumSumm - kumAlteSumm).Geld0());

                    if (kumAlteSumm != 0)
                        row[8].AddParagraph(Prz((kumSumm - kumAlteSumm) / kumAlteSumm));

                    kumgesleistV -= kumSumm;
                    kumgesleistV0 -= kumAlteSumm;

                    row = tab.AddRow();
                    row.Shading.Color = clr;
                    break;

                // Lines 6 to 9 are already in the sum of line 5.
                case 6 or 7 or 8 or 9:
                    break;

                case 10:
                    // Rohertag is printed before umsatzkosten, because gesleistV already holds
                    // Gesamtleistung minus items 5 to 9.
                    row = tab.AddRow();
                    row[0].AddParagraph("Rohertag");
                    row[1].AddParagraph(gesleistV.Geld0());
                    row[2].AddParagraph(gesleistV0.Geld0());
                    row[3].AddParagraph((gesleistV - gesleistV0).Geld0());

                    if (gesleistV0 != 0)
                        row[4].AddParagraph(Prz((gesleistV - gesleistV0) / gesleistV0));

                    row[5].AddParagraph(kumgesleistV.Geld0());
                    row[6].AddParagraph(kumgesleistV0.Geld0());
                    row[7].AddParagraph((kumgesleistV - kumgesleistV0).Geld0());

                    if (kumgesleistV0 != 0)
                        row[8].AddParagraph(Prz((kumgesleistV - kumgesleistV0) / kumgesleistV0));

                    row = tab.AddRow();
                    row.Shading.Color = clr;
                    row = tab.AddRow();
                    // This row carries the label of item 2 but shows umsatzkosten, which at this
                    // point holds items 2, 3 and 10 together.
                    row[0].AddParagraph(posten[2].Bezeichnung);
                    row[1].AddParagraph(umsatzkosten.Geld0());
                    row[2].AddParagraph(umsatzkosten0.Geld0());
                    row[3].AddParagraph((umsatzkosten - umsatzkosten0).Geld0());

                    if (umsatzkosten0 != 0)
                        row[4].AddParagraph(Prz((umsatzkosten - umsatzkosten0) / umsatzkosten0));

                    row[5].AddParagraph(umsatzkostenk.Geld0());
                    row[6].AddParagraph(umsatzkostenk0.Geld0());
                    row[7].AddParagraph((umsatzkostenk - umsatzkostenk0).Geld0());

                    if (umsatzkostenk0 != 0)
                        row[8].AddParagraph(Prz((umsatzkostenk - umsatzkostenk0) / umsatzkostenk0));

                    row = tab.AddRow();
                    row.Shading.Color = clr;
                    row = tab.AddRow();
                    row[0].AddParagraph("Betriebl. Rohertrag");
                    // Betriebl. Rohertrag adds that signed sum to Rohertag: 6000 and -1500 give
                    // 4500.
                    bodekV = gesleistV + umsatzkosten;
                    bodekV0 = gesleistV0 + umsatzkosten0;

                    row[1].AddParagraph(bodekV.Geld0());
                    row[2].AddParagraph(bodekV0.Geld0());
                    row[3].AddParagraph((bodekV - bodekV0).Geld0());

                    if (bodekV0 != 0)
                        row[4].AddParagraph(Prz((bodekV - bodekV0) / bodekV0));

                    bodekVk = kumgesleistV + umsatzkostenk;
                    bodekVk0 = kumgesleistV0 + umsatzkostenk0;

                    row[5].AddParagraph(bodekVk.Geld0());
                    row[6].AddParagraph(bodekVk0.Geld0());
                    row[7].AddParagraph((bodekVk - bodekVk0).Geld0());

                    if (bodekVk0 != 0)
                        row[8].AddParagraph(Prz((bodekVk - bodekVk0) / bodekVk0));

                    row = tab.AddRow();
                    row.Shading.Color = clr;
                    row = tab.AddRow();
                    row[0].AddParagraph("Kostenarten:");

                    // The reset starts the Kostenarten sum, so from index 11 on umsatzkosten
                    // collects only cost items up to 25.
                    umsatzkosten = 0;
                    umsatzkosten0 = 0;
                    umsatzkostenk = 0;
                    umsatzkostenk0 = 0;
                    break;

                case 15: // Werbekosten/Reisekosten
                    // Items 15 and 16 share one shaded row with signs as stored, without the
                    // Math.Abs applied to the default cost rows. Index 16 still gets its own row
                    // in the default branch, while item 15 has none.
                    row = tab.AddRow();
                    row.Shading.Color = clr;
                    row[0].AddParagraph("Werbe-/Reisekosten");
                    row[1].AddParagraph((posten[i].JvzDec + posten[i + 1].JvzDec).Geld0());
                    row[2].AddParagraph((oldPosten[i].JvzDec + oldPosten[i + 1].JvzDec).Geld0());
                    row[3].AddParagraph((posten[i].JvzDec + posten[i + 1].JvzDec - (oldPosten[i].JvzDec +
                                                             oldPosten[i + 1].JvzDec)).Geld0());

                    // The combined previous-year sum is the base; the percent cell is skipped when
                    // it is 0.
                    if ((oldPosten[i].JvzDec + oldPosten[i + 1].JvzDec) != 0)
                        row[4].AddParagraph(Prz(( posten[i].JvzDec + posten[i + 1].JvzDec - (oldPosten[i].JvzDec + oldPosten[i + 1].JvzDec))
                                                / (oldPosten[i].JvzDec + oldPosten[i + 1].JvzDec)));

                    row[5].AddParagraph((kumPosten[i].JvzDec + kumPosten[i + 1].JvzDec).Geld0());
                    row[6].AddParagraph((oldKumPosten[i].JvzDec + oldKumPosten[i + 1].JvzDec).Geld0());
                    row[7].AddParagraph((kumPosten[i].JvzDec + kumPosten[i + 1].JvzDec - (oldKumPosten[i].JvzDec +
                                         oldKumPosten[i + 1].JvzDec)).Geld0());

                    if ((oldKumPosten[i].JvzDec + oldKumPosten[i + 1].JvzDec) != 0)
                        row[8].AddParagraph(Prz((kumPosten[i].JvzDec + kumPosten[i + 1].JvzDec -
                                                 (oldKumPosten[i].JvzDec + oldKumPosten[i + 1].JvzDec)) / (oldKumPosten[i].JvzDec + oldKumPosten[i + 1].JvzDec)));

                    break;

                case 25: // Gesamtkosten
                    // At this point umsatzkosten holds items 11 to 25. Its absolute value is
                    // Gesamtkosten, which is subtracted from Betriebl. Rohertrag: 4500 and -3000
                    // give Gesamtkosten 3000 and Betriebsergebnis 1500.
                    row = tab.AddRow();
                    row.Shading.Color = clr;
                    row = tab.AddRow();
                    row[0].AddParagraph("Gesamtkosten");

                    umsatzkosten = Math.Abs(umsatzkosten);
                    umsatzkosten0 = Math.Abs(umsatzkosten0);

                    row[1].AddParagraph(umsatzkosten.Geld0());
                    row[2].AddParagraph(umsatzkosten0.Geld0());
                    row[3].AddParagraph((umsatzkosten - umsatzkosten0).Geld0());

                    if (umsatzkosten0 != 0)
                        row[4].AddParagraph(Prz((umsatzkosten - umsatzkosten0) / umsatzkosten0));

                    umsatzkostenk = Math.Abs(umsatzkostenk);
                    umsatzkostenk0 = Math.Abs(umsatzkostenk0);
                    row[5].AddParagraph(umsatzkostenk.Geld0());
                    row[6].AddParagraph(umsatzkostenk0.Geld0());
                    row[7].AddParagraph((umsatzkostenk - umsatzkostenk0).Geld0());

                    if (umsatzkostenk0 != 0)
                        row[8].AddParagraph(Prz((umsatzkostenk - umsatzkostenk0) / umsatzkostenk0));

                    row = tab.AddRow();
                    row.Shading.Color = clr;
                    row = tab.AddRow();
                    row[0].AddParagraph("Betriebsergebnis");
                    betrErg = bodekV - umsatzkosten;
                    betrErg0 = bodekV0 - umsatzkosten0;

                    row[1].AddParagraph(betrErg.Geld0());
                    row[2].AddParagraph(betrErg0.Geld0());
                    row[3].AddParagraph((betrErg - betrErg0).Geld0());

                    if (betrErg0 != 0)
                        row[4].AddParagraph(Prz((betrErg - betrErg0) / betrErg0));

                    // After this reset umsatzkosten collects items 26 to 29, which the closing row
                    // adds unchanged to Betriebsergebnis.
                    umsatzkosten = 0;
                    umsatzkosten0 = 0;
                    betrErgk = bodekVk - umsatzkostenk;
                    betrErgk0 = bodekVk0 - umsatzkostenk0;

                    row[5].AddParagraph(betrErgk.Geld0());
                    row[6].AddParagraph(betrErgk0.Geld0());
                    row[7].AddParagraph((betrErgk - betrErgk0).Geld0());

                    if (betrErgk0 != 0)
                        row[8].AddParagraph(Prz((betrErgk - betrErgk0) / betrErgk0));

                    umsatzkostenk = 0;
                    umsatzkostenk0 = 0;

                    // Under the Neutrale Posten heading, item 25 is shown once more with its sign
                    // as stored, although it is already part of Gesamtkosten.
                    row = tab.AddRow();
                    row.Shading.Color = clr;
                    row = tab.AddRow();
                    row[0].AddParagraph("Neutrale Posten: ");
                    row = tab.AddRow();
                    row.Shading.Color = clr;

                    r1 = posten[i].JvzDec;
                    r2 = oldPosten[i].JvzDec;
                    row[0].AddParagraph(posten[i].Bezeichnung);
                    row[1].AddParagraph(r1.Geld0());
                    row[2].AddParagraph(r2.Geld0());
                    row[3].AddParagraph((r1 - r2).Geld0());

                    if (r2 != 0)
                        row[4].AddParagraph(Prz((r1 - r2) / r2));

                    r1 = kumPosten[i].JvzDec;
                    r2 = oldKumPosten[i].JvzDec;
                    row[5].AddParagraph(r1.Geld0());
                    row[6].AddParagraph(r2.Geld0());
                    row[7].AddParagraph((r1 - r2).Geld0());

                    if (r2 != 0)
                        row[8].AddParagraph(Prz((r1 - r2) / r2));

                    break;

                // Only index 29 reaches this case. It adds the last item, prints items 28 and 29
                // together under the label of item 28, then writes the closing row.
                case var _ when i == posten.Count - 1:
                    GesEinnahme += posten[i].JvzDec;
                    GesEinnahme0 += oldPosten[i].JvzDec;
                    GesEinnahmek += kumPosten[i].JvzDec;
                    GesEinnahmek0 += oldKumPosten[i].JvzDec;

                    row = tab.AddRow();
                    row[0].AddParagraph(posten[28].Bezeichnung);
                    row[1].AddParagraph(GesEinnahme.Geld0());
                    row[2].AddParagraph(GesEinnahme0.Geld0());
                    row[3].AddParagraph((GesEinnahme - GesEinnahme0).Geld0());

                    if (GesEinnahme0 != 0)
                        row[4].AddParagraph(Prz((GesEinnahme - GesEinnahme0) / GesEinnahme0));

                    row[5].AddParagraph(GesEinnahmek.Geld0());
                    row[6].AddParagraph(GesEinnahmek0.Geld0());
                    row[7].AddParagraph((GesEinnahmek - GesEinnahmek0).Geld0());

                    if (GesEinnahmek0 != 0)
                        row[8].AddParagraph(Prz((GesEinnahmek - GesEinnahmek0) / GesEinnahmek0));

                    row = tab.AddRow();
                    row.Shading.Color = clr;
                    row = tab.AddRow();
                    row.Borders.Bottom.Width = 1;
                    // Vorläufiges Ergebnis is Betriebsergebnis plus items 26 to 29 as stored: 1500
                    // and -200 give 1300. The bottom border closes the table.
                    row[0].AddParagraph("Vorläufiges Ergebnis");
                    row[1].AddParagraph((betrErg + umsatzkosten).Geld0()); // Neutrale sonstige am Anfang und am Schluss
                    row[2].AddParagraph((betrErg0 + umsatzkosten0).Geld0());
                    row[3].AddParagraph((betrErg + umsatzkosten - (betrErg0 + umsatzkosten0)).Geld0());

                    if (betrErg0 + umsatzkosten0 != 0)
                        row[4].AddParagraph(Prz((betrErg + umsatzkosten - (betrErg0 + umsatzkosten0)) / (betrErg0 + umsatzkosten0)));

                    row[5].AddParagraph((betrErgk + umsatzkostenk).Geld0());
                    row[6].AddParagraph((betrErgk0 + umsatzkostenk0).Geld0());
                    row[7].AddParagraph((betrErgk + umsatzkostenk - (betrErgk0 + umsatzkostenk0)).Geld0());

                    if (betrErgk0 + umsatzkostenk0 != 0)
                        row[8].AddParagraph(Prz((betrErgk + umsatzkostenk - (betrErgk0 + umsatzkostenk0)) / (betrErgk0 + umsatzkostenk0)));

                    break;

                // Index 28 only adds to the GesEinnahme sums; its row is printed together with
                // index 29.
                case >= 28:
                    GesEinnahme += posten[i].JvzDec;
                    GesEinnahme0 += oldPosten[i].JvzDec;
                    GesEinnahmek += kumPosten[i].JvzDec;
                    GesEinnahmek0 += oldKumPosten[i].JvzDec;
                    
                    break;

                // Indexes 0, 1, 11 to 14, 16 to 24, 26 and 27 each get one row here.
                default:
                    row = tab.AddRow();

                    // Because && binds tighter than ||, this shades odd indexes 7 to 21 and also
                    // the indexes 0, 24 and 27.
                    if (i is > 5 and < 23 && i % 2 == 1 || i is 0 or 24 or 27)
                        row.Shading.Color = clr;

                    r1 = posten[i].JvzDec;
                    r2 = oldPosten[i].JvzDec;
                    r3 = kumPosten[i].JvzDec;
                    r4 = oldKumPosten[i].JvzDec;
                    string txt = posten[i].Bezeichnung;

                    // With steuern, the revenue row shows items 0 and 1 together. The & on two
                    // bools evaluates both sides, which here only compares values.
                    if (i == 0 & steuern)
                    {
                        r1 += posten[i + 1].JvzDec;
                        r2 += oldPosten[i + 1].JvzDec;
                        r3 += kumPosten[i + 1].JvzDec;
                        r4 += oldKumPosten[i + 1].JvzDec;
                    }

                    // With steuern, the row for item 1 shows item 4 instead, labelled with the
                    // text after the "4(3): " marker. The start is 6 characters after the marker,
                    // which is its length; if the marker were absent, IndexOf returns -1 and the
                    // start becomes 5.
                    if (i == 1 & steuern)
                    {
                        r1 = posten[4].JvzDec;
                        r2 = oldPosten[4].JvzDec;
                        r3 = kumPosten[4].JvzDec;
                        r4 = oldKumPosten[4].JvzDec;
                        txt = posten[4].Bezeichnung;
                        txt = txt.SubstringSafe(txt.IndexOf("4(3): ") + 6, null);
                    }

                    // Cost items 11 to 24 are shown as absolute values; the subtotals above were
                    // built from the signed values and are not affected.
                    if (i is > 10 and < 25)
                    {
                        r1 = Math.Abs(r1);
                        r2 = Math.Abs(r2);
                        r3 = Math.Abs(r3);
                        r4 = Math.Abs(r4);
                    }

                    row[0].AddParagraph(txt);
                    row[1].AddParagraph(r1.Geld0());
                    row[2].AddParagraph(r2.Geld0());
                    row[3].AddParagraph((r1 - r2).Geld0());

                    if (r2 != 0)
                        row[4].AddParagraph(Prz((r1 - r2) / r2));

                    row[5].AddParagraph(r3.Geld0());
                    row[6].AddParagraph(r4.Geld0());
                    row[7].AddParagraph((r3 - r4).Geld0());

                    if (r4 != 0)
                        row[8].AddParagraph(Prz((r3 - r4) / r4));

                    // After item 24 one more row is added. With steuern it shows item 22 as an
                    // absolute value, labelled with the text after the marker; without steuern it
                    // stays empty. Item 22 also keeps its own row at index 22.
                    if (i == 24)
                    {
                        row = tab.AddRow();

                        if (steuern)
                        {
                            r1 = posten[22].JvzDec;
                            r2 = oldPosten[22].JvzDec;
                            r3 = kumPosten[22].JvzDec;
                            r4 = oldKumPosten[22].JvzDec;
                            r1 = Math.Abs(r1);
                            r2 = Math.Abs(r2);
                            r3 = Math.Abs(r3);
                            r4 = Math.Abs(r4);
                            txt = posten[22].Bezeichnung;
                            txt = txt.SubstringSafe(txt.IndexOf("4(3): ") + 6, null);
                            row[0].AddParagraph(txt);
                            row[1].AddParagraph(r1.Geld0());
                            row[2].AddParagraph(r2.Geld0());
                            row[3].AddParagraph((r1 - r2).Geld0());

                            if (r2 != 0)
                                row[4].AddParagraph(Prz((r1 - r2) / r2));

                            row[5].AddParagraph(r3.Geld0());
                            row[6].AddParagraph(r4.Geld0());
                            row[7].AddParagraph((r3 - r4).Geld0());

                            if (r4 != 0)
                                row[8].AddParagraph(Prz((r3 - r4) / r4));
                        }
                    }

                    break;
            }
        }

    }

    /// <summary>
    /// Current-only layout: columns 1 to 4 hold value, share of Gesamtleistung, share of
    /// Gesamtkosten and markup for the current period, and columns 5 to 8 the same for cumulative
    /// values. The shares divide by bases computed before the loop. The loop follows the same index
    /// plan as the previous-year table, so subtotal rows appear at indexes 5, 10 and 25 and at the
    /// last index.
    /// </summary>
    private void GetBwaTable(Fst fst,Table tab, IReadOnlyList<BwaPosten> posten, IReadOnlyList<BwaPosten> kumPosten,bool steuern)
    {
        // A share of a base that is zero (no revenue, costs or goods) stays empty, as in the
        // previous-year table.
        string Anteil(decimal wert, decimal basis) => basis == 0 ? "" : Prz(wert / basis);

        // Title row with only the Fst number in bold 9 point, then a heading row framed above and
        // below. Column 8 has no heading; it holds the cumulative markup.
        var row = tab.AddRow();
        row.Borders.Left.Width = 0;
        row.Borders.Right.Width = 0;
        row[0].AddParagraph(fst.SelectedNr);
        row[0].Format.Font = new Font("Arial", 9.0){Bold = true};
        row = tab.AddRow();
        row.Borders.Bottom.Width = 1;
        row.Borders.Top.Width = 1;
        row[0].AddParagraph("Bezeichnung");
        row[1].AddParagraph("Abr.-Wert €");
        row[2].AddParagraph("% Ges.-Leistung");
        row[3].AddParagraph("% Ges.-Kosten");
        row[4].AddParagraph("Auf-schlag");
        row[5].AddParagraph("kumulierter Wert €");
        row[6].AddParagraph("% Ges.-Leistung");
        row[7].AddParagraph("% Ges.-Kosten");

        Color clr = new Color(204, 229, 255);

        // These accumulators play the same roles as in the previous-year table, without
        // previous-year values. umsatz and wareneinsatz are set at indexes 0 and 5 so the markup
        // at index 10 can read them.
        decimal r1;
        decimal r2;
        decimal gesleistV = 0;
        decimal umsatzkosten = 0;
        decimal bodekV = 0;
        decimal summ = 0;
        decimal betrErg = 0;
        decimal GesEinnahme = 0;
        decimal wareneinsatz = 0;
        decimal umsatz = 0;

        decimal kumgesleistV = 0;
        decimal umsatzkostenk = 0;
        decimal bodekVk = 0;
        decimal kumSumm = 0;
        decimal betrErgk = 0;
        decimal GesEinnahmek = 0;
        decimal kumUmsatz = 0;

        // teil1 and teil2 are the bases for % Ges.-Leistung: items 0 plus 1, always both, with or
        // without steuern.
        decimal teil1 = posten[0].JvzDec + posten[1].JvzDec;
        decimal teil2 = kumPosten[0].JvzDec + kumPosten[1].JvzDec;
        decimal teil3 = 0;
        decimal teil4 = 0;

        // teil3 and teil4 are the bases for % Ges.-Kosten: the absolute sum of items 11 to 24,
        // which leaves out items 10 and 25. Costs of -3000 give teil3 3000, so a row of 600 shows
        // 600 / 3000 = 0.2, printed as 20.
        for (int x = 11; x < 25; x++)
        {
            teil3 += posten[x].JvzDec;
            teil4 += kumPosten[x].JvzDec;
        }

        teil3 = Math.Abs(teil3);
        teil4 = Math.Abs(teil4);
        
        for (int i = 0; i < posten.Count; i++)
        {
            // Items 0 and 1 build Gesamtleistung before index 5 prints it.
            if (i is 0 or 1)
            {
                gesleistV += posten[i].JvzDec;
                kumgesleistV += kumPosten[i].JvzDec;
            }

            // Together the two checks cover every index from 10 on, as in the previous-year table:
            // at index 10 the sum includes item 10, and at index 25 it includes item 25.
            if (i >= 10 && i < 25)
            {
                umsatzkosten += posten[i].JvzDec;
                umsatzkostenk += kumPosten[i].JvzDec;
            }
            
            if (i >= 25)
            {
                umsatzkosten += posten[i].JvzDec;
                umsatzkostenk += kumPosten[i].JvzDec;
            }
            
            if (i is 2 or 3)
            {
                umsatzkosten += posten[i].JvzDec;
                umsatzkostenk += kumPosten[i].JvzDec;
            }
            else if (i is 5)
            {
                // The Gesamtleistung row has no markup cell.
                row = tab.AddRow();
                row.Shading.Color = clr;
                row = tab.AddRow();
                row[0].AddParagraph("Gesamtleistung");
                row[1].AddParagraph(gesleistV.Geld0());
                row[2].AddParagraph(Anteil(gesleistV, teil1));
                row[3].AddParagraph(Anteil(gesleistV, teil3));
                row[5].AddParagraph(kumgesleistV.Geld0());
                row[6].AddParagraph(Anteil(kumgesleistV, teil2));
                row[7].AddParagraph(Anteil(kumgesleistV, teil4));

                row = tab.AddRow();
                row.Shading.Color = clr;
                row = tab.AddRow();

                row[0].AddParagraph(posten[5].Bezeichnung);
                // Unlike the previous-year table, the signed sum of items 5 to 9 is added to
                // Gesamtleistung, and only the printed value is made absolute. Both tables give
                // the same Rohertag when this sum is zero or negative.
                summ = posten[5].JvzDec + posten[6].JvzDec + posten[7].JvzDec + posten[8].JvzDec + posten[9].JvzDec;

                row[1].AddParagraph(Math.Abs(summ).Geld0());
                // wareneinsatz keeps the signed sum as the base for the markup in the Rohertag
                // row.
                wareneinsatz = summ;
                row[2].AddParagraph(Anteil(summ, teil1));
                row[3].AddParagraph(Anteil(summ, teil3));
                row[4].AddParagraph(Anteil(summ, wareneinsatz));

                gesleistV += summ;

                kumSumm = kumPosten[5].JvzDec + kumPosten[6].JvzDec + kumPosten[7].JvzDec +
                          kumPosten[8].JvzDec + kumPosten[9].JvzDec;

                row[5].AddParagraph(Math.Abs(kumSumm).Geld0());
                decimal kumWareneinsatz = kumSumm;
                row[6].AddParagraph(Anteil(kumSumm, teil2));
                row[7].AddParagraph(Anteil(kumSumm, teil4));
                row[8].AddParagraph(Anteil(kumSumm, kumWareneinsatz));

                kumgesleistV += kumSumm;
                row = tab.AddRow();
                row.Shading.Color = clr;
            }
            else if (i is 6 or 7 or 8 or 9)
            {
                // already in the sum of line 5, with no row of their own
            }
            else if (i == 10)
            {
                row = tab.AddRow();
                // Markup is (umsatz - wareneinsatz) / wareneinsatz, with umsatz taken from the
                // revenue row at index 0. The cell is empty when wareneinsatz is 0; umsatz 10000
                // and wareneinsatz 4000 give 1.5, printed as 150.
                row[0].AddParagraph("Rohertag");
                row[1].AddParagraph(gesleistV.Geld0());
                row[2].AddParagraph(Anteil(gesleistV, teil1));
                row[3].AddParagraph(Anteil(gesleistV, teil3));
                row[4].AddParagraph(Anteil(umsatz - wareneinsatz, wareneinsatz));
                row[5].AddParagraph(kumgesleistV.Geld0());
                row[6].AddParagraph(Anteil(kumgesleistV, teil2));
                row[7].AddParagraph(Anteil(kumgesleistV, teil4));
                row[8].AddParagraph(Anteil(kumUmsatz - wareneinsatz, wareneinsatz));
                row = tab.AddRow();
                row.Shading.Color = clr;
                row = tab.AddRow();
                // As in the previous-year table, this row uses the label of item 2 but shows the
                // sum of items 2, 3 and 10.
                row[0].AddParagraph(posten[2].Bezeichnung);
                row[1].AddParagraph(umsatzkosten.Geld0());
                row[2].AddParagraph(Anteil(umsatzkosten, teil1));
                row[3].AddParagraph(Anteil(umsatzkosten, teil3));
                row[5].AddParagraph(umsatzkostenk.Geld0());
                row[6].AddParagraph(Anteil(umsatzkostenk, teil2));
                row[7].AddParagraph(Anteil(umsatzkostenk, teil4));
                row = tab.AddRow();
                row.Shading.Color = clr;
                row = tab.AddRow();
                row[0].AddParagraph("Betriebl. Rohertrag");
                // Betriebl. Rohertrag is Rohertag plus that signed sum.
                bodekV = gesleistV + umsatzkosten;
                row[1].AddParagraph(bodekV.Geld0());
                row[2].AddParagraph(Anteil(bodekV, teil1));
                row[3].AddParagraph(Anteil(bodekV, teil3));
                bodekVk = kumgesleistV + umsatzkostenk;
                row[5].AddParagraph(bodekVk.Geld0());
                row[6].AddParagraph(Anteil(bodekVk, teil2));
                row[7].AddParagraph(Anteil(bodekVk, teil4));
                row = tab.AddRow();
                row.Shading.Color = clr;
                row = tab.AddRow();
                row[0].AddParagraph("Kostenarten:");
                // The reset lets the Kostenarten sum start at item 11.
                umsatzkosten = 0;
                umsatzkostenk = 0;
            }
            else if (i is 15) // Werbekosten/Reisekosten
            {
                // Items 15 and 16 share one shaded row with signs as stored; item 16 still gets
                // its own row at the next index.
                row = tab.AddRow();
                row.Shading.Color = clr;
                row[0].AddParagraph("Werbe-/Reisekosten");
                row[1].AddParagraph((posten[i].JvzDec + posten[i + 1].JvzDec).Geld0());
                row[2].AddParagraph(Anteil(posten[i].JvzDec + posten[i + 1].JvzDec, teil1));
                row[3].AddParagraph(Anteil(posten[i].JvzDec + posten[i + 1].JvzDec, teil3));

                row[5].AddParagraph((kumPosten[i].JvzDec + kumPosten[i + 1].JvzDec).Geld0());
                row[6].AddParagraph(Anteil(kumPosten[i].JvzDec + kumPosten[i + 1].JvzDec, teil2));
                row[7].AddParagraph(Anteil(kumPosten[i].JvzDec + kumPosten[i + 1].JvzDec, teil4));
            }
            else if (i == 25) // Gesamtkosten
            {
                row = tab.AddRow();
                row.Shading.Color = clr;
                row = tab.AddRow();
                row[0].AddParagraph("Gesamtkosten");

                // At this point umsatzkosten holds items 11 to 25, so Gesamtkosten includes item
                // 25, unlike the teil3 base.
                umsatzkosten = Math.Abs(umsatzkosten);
 
                row[1].AddParagraph(umsatzkosten.Geld0());
                row[2].AddParagraph(Anteil(umsatzkosten, teil1));
                row[3].AddParagraph(Anteil(umsatzkosten, teil3));
                umsatzkostenk = Math.Abs(umsatzkostenk);
                row[5].AddParagraph(umsatzkostenk.Geld0());
                row[6].AddParagraph(Anteil(umsatzkostenk, teil2));
                row[7].AddParagraph(Anteil(umsatzkostenk, teil4));
                row = tab.AddRow();
                row.Shading.Color = clr;
                row = tab.AddRow();

                row[0].AddParagraph("Betriebsergebnis");
                // Betriebsergebnis is Betriebl. Rohertrag minus the absolute Gesamtkosten.
                betrErg = bodekV - umsatzkosten;
                row[1].AddParagraph(betrErg.Geld0());
                row[2].AddParagraph(Anteil(betrErg, teil1));
                row[3].AddParagraph(Anteil(betrErg, teil3));

                // After this reset umsatzkosten collects items 26 to 29 for the closing row.
                umsatzkosten = 0;
                betrErgk = bodekVk - umsatzkostenk;
                row[5].AddParagraph(betrErgk.Geld0());
                row[6].AddParagraph(Anteil(betrErgk, teil2));
                row[7].AddParagraph(Anteil(betrErgk, teil4));

                umsatzkostenk = 0;
                row = tab.AddRow();
                row.Shading.Color = clr;
                row = tab.AddRow();
                row[0].AddParagraph("Neutrale Posten: ");
                row = tab.AddRow();
                row.Shading.Color = clr;
                // Under the Neutrale Posten heading, item 25 is shown again with its sign as
                // stored.
                r1 = posten[i].JvzDec;
                r2 = kumPosten[i].JvzDec;

                row[0].AddParagraph(posten[i].Bezeichnung);
                row[1].AddParagraph(r1.Geld0());
                row[2].AddParagraph(Anteil(r1, teil1));
                row[3].AddParagraph(Anteil(r1, teil3));

                row[5].AddParagraph(r2.Geld0());
                row[6].AddParagraph(Anteil(r2, teil2));
                row[7].AddParagraph(Anteil(r2, teil4));
            }
            else if (i == posten.Count - 1)
            {
                // Only the last index arrives here. Items 28 and 29 are shown together under the
                // label of item 28, followed by the closing row.
                GesEinnahme += posten[i].JvzDec;
                GesEinnahmek += kumPosten[i].JvzDec;
                row = tab.AddRow();
                row[0].AddParagraph(posten[28].Bezeichnung);
                row[1].AddParagraph(GesEinnahme.Geld0());
                row[2].AddParagraph(Anteil(GesEinnahme, teil1));
                row[3].AddParagraph(Anteil(GesEinnahme, teil3));
                row[5].AddParagraph(GesEinnahmek.Geld0());
                row[6].AddParagraph(Anteil(GesEinnahmek, teil2));
                row[7].AddParagraph(Anteil(GesEinnahmek, teil4));

                row = tab.AddRow();
                row.Shading.Color = clr;
                row = tab.AddRow();
                row.Borders.Bottom.Width = 1;
                // Vorläufiges Ergebnis is Betriebsergebnis plus items 26 to 29 as collected after
                // the reset at index 25.
                row[0].AddParagraph("Vorläufiges Ergebnis");
                row[1].AddParagraph((betrErg + umsatzkosten).Geld0()); // Neutrale sonstige am Anfang und am Schluss
                row[2].AddParagraph(Anteil(betrErg + umsatzkosten, teil1));
                row[3].AddParagraph(Anteil(betrErg + umsatzkosten, teil3));
                row[5].AddParagraph((betrErgk + umsatzkostenk).Geld0());
                row[6].AddParagraph(Anteil(betrErgk + umsatzkostenk, teil2));
                row[7].AddParagraph(Anteil(betrErgk + umsatzkostenk, teil4));
            }
            else if (i >= 28)
            {
                // Index 28 only adds; its row comes with the last index.
                GesEinnahme += posten[i].JvzDec;
                GesEinnahmek += kumPosten[i].JvzDec;
            }
            else
            {
                // Indexes 0, 1, 11 to 14, 16 to 24, 26 and 27 each get one row here, shaded by the
                // same rule as in the previous-year table.
                row = tab.AddRow();

                if (i is > 5 and < 23 && i % 2 == 1 || i is 0 or 24 or 27)
                    row.Shading.Color = clr;

                r1 = posten[i].JvzDec;
                r2 = kumPosten[i].JvzDec;
                string txt = posten[i].Bezeichnung;

                // With steuern, the revenue row shows items 0 and 1 together, and this combined
                // value also becomes umsatz.
                if (i == 0 & steuern)
                {
                    r1 += posten[i + 1].JvzDec;
                    r2 += kumPosten[i + 1].JvzDec;
                }

                // With steuern, the row for item 1 shows item 4, labelled with the text after the
                // "4(3): " marker.
                if (i == 1 & steuern)
                {
                    r1 = posten[4].JvzDec;
                    r2 = kumPosten[4].JvzDec;
                    txt = posten[4].Bezeichnung;
                    txt = txt.SubstringSafe(txt.IndexOf("4(3): ") + 6, null);
                }

                // Cost items 11 to 24 are shown as absolute values, while the subtotals keep the
                // signed ones.
                if (i is > 10 and < 25)
                {
                    r1 = Math.Abs(r1);
                    r2 = Math.Abs(r2);
                }

                // umsatz is read after the steuern adjustment and without Math.Abs. Since index 0
                // runs before index 10, the markup there always sees it.
                if (i == 0)
                {
                    umsatz = r1;
                    kumUmsatz = r2;
                }
                    
                row[0].AddParagraph(txt);
                row[1].AddParagraph(r1.Geld0());
                row[2].AddParagraph(Anteil(r1, teil1));
                row[3].AddParagraph(Anteil(r1, teil3));
                row[5].AddParagraph(r2.Geld0());
                row[6].AddParagraph(Anteil(r2, teil2));
                row[7].AddParagraph(Anteil(r2, teil4));

                // After item 24 one more row is added: with steuern it shows item 22 as an
                // absolute value, and without steuern it stays empty.
                if (i == 24)
                {
                    row = tab.AddRow();

                    if (steuern)
                    {
                        r1 = posten[22].JvzDec;
                        r2 = kumPosten[22].JvzDec;
                        r1 = Math.Abs(r1);
                        r2 = Math.Abs(r2);
                        txt = posten[22].Bezeichnung;
                        txt = txt.SubstringSafe(txt.IndexOf("4(3): ") + 6, null);
                        row[0].AddParagraph(txt);
                        row[1].AddParagraph(r1.Geld0());
                        row[2].AddParagraph(Anteil(r1, teil1));
                        row[3].AddParagraph(Anteil(r1, teil3));
                        row[5].AddParagraph(r2.Geld0());
                        row[6].AddParagraph(Anteil(r2, teil2));
                        row[7].AddParagraph(Anteil(r2, teil4));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Turns a ratio into a percent figure before formatting with Geld: 0.125 becomes 12.5. Prz
    /// does not divide; its callers skip zero bases.
    /// </summary>
    private string Prz(decimal i) => (i*100).Geld();

    /// <summary>
    /// Line texts in index order, so Bwa number minus one picks the entry. Print trims the leading
    /// spaces when building the lines. Entries 4 and 22 carry the "4(3): " marker, and their text
    /// after it becomes a label when steuern is set. The final empty entry lies beyond index 29, so
    /// Print never uses it.
    /// </summary>
    public static readonly string[] BwaPosten =
    {
        "       Umsatzerlöse",
        "        Bestandsveränderung",
        "        Sonstige betr. Erlöse",
        "        Bitte betexten...",
        "        Bitte betexten...     4(3): Umsatzsteuereinnahmen",
        "        Wareneinkauf",
        "        Fremdleistungen",
        "        Bitte betexten...",
        "        Bitte betexten...",
        "        Bitte betexten...",
        "      Personalkosten",
        "      Raumkosten",
        "      Betriebl. Steuern",
        "      Vers./Beiträge",
        "      Kfz-Kosten",
        "      Werbekosten",
        "      Reisekosten",
        "      Reparaturen",
        "      Telefon/Porto",
        "      Bürokosten",
        "      Beratungskosten",
        "      Verschiedene Kosten",
        "      Bitte betexten...     4(3): Umsatzsteuerausgaben",
        "      Kosten der Warenabgabe",
        "      Abschreibungen",
        "    Zinsaufwand",
        "    Sonst. neutr. Aufwand",
        "    Zinsertrag",
        "    Sonst. neutr. Ertrag",
        "    Steuern",
        ""
    };
}
