/*
 * Renders the USt-VA account statement as a MigraDoc document. Print loads the Fst, bookings and
 * accounts, then lets UstvaBuilder produce the posten for the requested period; if that fails, its
 * error is returned as a failed Result. Next it writes a header table with client, title and
 * period. Below that comes a three-column table of Bezeichnung, Betrag and Steuer, where posten
 * without tax and turnover codes act as headings and the others list their accounts. When
 * printTransfer is set, AddSummary appends transfer details taken from the Fst and the parameter
 * store.
 */
using Humanizer;
using ZalnoMex.Auswertung.Builder;
using ZalnoMex.Interfaces;
using ZalnoMex.Objects;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using Utilities;
using Utilities.Extension;
using Utilities.Results;

namespace ZalnoMex.Auswertung.Print;


public class PrintUstvaService
{
    private readonly IKontenService _kontenService;
    private readonly IParamService _paramService;
    private readonly IStammdatenService _stammdatenService;
    private readonly IBuchungService _buchungService;


    public PrintUstvaService(IKontenService kontenService, IParamService paramService,
        IStammdatenService stammdatenService, IBuchungService buchungService)
    {
        _kontenService = kontenService;
        _paramService = paramService;
        _stammdatenService = stammdatenService;
        _buchungService = buchungService;
    }


    public async Task<Result<Document>> Print(Zeitraum zeitraum, bool printTransfer, bool testmerker = false)
    {
        // Each await uses ConfigureAwait(false), so the document is built without returning to the
        // caller's context.
        var fst = await _stammdatenService.GetFst().ConfigureAwait(false);
        var builder = new UstvaBuilder(fst,
            await _buchungService.GetBuchungen().ConfigureAwait(false),
            await _kontenService.GetKonten().ConfigureAwait(false));
        // The year flag comes from the period, and the end date from the Fst's current settlement
        // end.
        var result = builder.GetUstvaBuilder(zeitraum.IsJahr(), fst.GetAktAbrBis(), zeitraum);
        if (!result.Success)
        {
            return Result.Fail(result.Error);
        }

        var pList = result.Value;

        var document = new Document().SetDefaultFont();
        var section = document.AddSection();
        section.PageSetup.TopMargin = 50;
        section.PageSetup.LeftMargin = 60;

        var table = section.AddTable();
        // The three columns sum to 17cm, with client number and name on the left, the title
        // centred and the period on the right.
        table.AddColumn("3.5cm").LeftAlignment();
        table.AddColumn("10cm").CenterAlignment();
        table.AddColumn("3.5cm").RightAlignment();
        var row = table.AddRow();
        row[0].Format.LeftIndent = MigraDocCore.DocumentObjectModel.Unit.FromMillimeter(3);
        row[0].AddParagraph(fst.SelectedNr + " " + fst.MandantenAdresse.Name);
        row[1].AddParagraph("USTVA-KONTENNACHWEIS");
        row[0].Format.RightIndent = MigraDocCore.DocumentObjectModel.Unit.FromMillimeter(3);
        row[2].AddParagraph(zeitraum.ToString());
        row.Borders.Bottom.Width = 1;

        table = section.AddTable();
        table.AddColumn("12cm").LeftAlignment();
        table.AddColumn("2.5cm").RightAlignment();
        table.AddColumn("2.5cm").RightAlignment();

        var hRow = table.AddRow();
        hRow.Borders.Bottom.Width = 1;

        hRow[0].AddParagraph("Bezeichnung");
        hRow[1].AddParagraph("Betrag").CenterAlignment();
        hRow[2].AddParagraph("Steuer").CenterAlignment();

        // True while the last row added is a heading with nothing under it yet.
        var del = false;

        foreach (var posten in pList)
        {
            // A posten with both codes zero is a heading. If the row before it is also a heading,
            // that earlier row is removed, so for headings A then B only B stays. A heading at the
            // end of the list stays.
            if ((posten.SteuerKz == 0) && (posten.UmsatzKz == 0))
            {
                table.AddRow()[0].AddParagraph(posten.Text);

                if (del)
                {
                    table.Rows.RemoveObjectAt(table.Rows.Count - 2);
                }

                del = true;
            }
            else
            {
                var hRow2 = table.AddRow();
                hRow2[0].Format.LeftIndent = MigraDocCore.DocumentObjectModel.Unit.FromMillimeter(8);
                hRow2[0].AddParagraph(posten.Text);
                del = false;
                // Accounts are listed only if turnover or tax is nonzero. Each account's text is
                // fetched separately, and an account that is not found shows just its number.
                foreach (var k in posten.Kto.Where(k => (k.Umsatz != 0M) || (k.Steuer != 0M)))
                {
                    var row2 = table.AddRow();
                    var cells = row2.AddCells(k.Nr + "  " + (await _kontenService.GetKto(k.Nr).ConfigureAwait(false))?.Text,
                        k.Umsatz.Geld(), k.Steuer.Geld());
                    cells[0].Format.LeftIndent = MigraDocCore.DocumentObjectModel.Unit.FromMillimeter(12);
                }
                // After the posten with SteuerKz 83, a framed row shows the value GetKz83 computes
                // from the whole list. A positive value is labelled Überschuß, and zero or
                // negative is labelled Vorauszahlung.
                if (posten.SteuerKz == 83)
                {
                    var hRow3 = table.AddRow();
                    hRow3.Borders.Bottom.Width = 1;
                    hRow3.Borders.Top.Width = 1;

                    var kz83 = builder.GetKz83(pList);
                    var text = (kz83 > 0) ? "Umsatzsteuer-Überschuß" : "Umsatzsteuer-Vorauszahlung";
                    hRow3[0].AddParagraph(text);
                    hRow3[2].AddParagraph(kz83.Geld0());
                }
            }
        }

        if (printTransfer)
        {
            await AddSummary(section, fst, testmerker, zeitraum).ConfigureAwait(false);
        }

        return Result.Ok(document);
    }

    private async Task AddSummary(Section section, BaseObjects.Fst fst, bool testmerker, Zeitraum zeitraum)
    {
        var param = await _paramService.Get().ConfigureAwait(false);
        // Two empty paragraphs separate the summary from the statement.
        section.AddParagraph("");
        section.AddParagraph("");

        var table = section.AddTable();

        // Set columns width
        table.AddColumn("8.5cm").LeftAlignment();
        table.AddColumn("8.5cm").RightAlignment();

        table.AddRow().AddCells("Unternehmen:", fst.MandantenAdresse.Anschrift.Name1);
        table.AddRow().AddCells("Steuernummer:", fst.MandantenAdresse.StNr);

        string periode;
        if (zeitraum.IsMonat())
        {
            // The period text comes from the Fst's current settlement end and Wj, not from
            // zeitraum's dates. It is the month name in Konstanten.CultureInfo, the quarter as a
            // Roman numeral (quarter 3 gives III), or Wj alone.
            periode = $"{fst.GetAktAbrBis().ToString("MMMM", Konstanten.CultureInfo)} {fst.Wj}";
        }
        else if (zeitraum.IsQuartal())
        {
            periode = $"{fst.GetAktAbrBis().GetQuartal().ToRoman()} {fst.Wj}";
        }
        else
        {
            periode = $"{fst.Wj}";
        }

        table.AddRow().AddCells("Voranmeldungszeitraum:", $"{periode}");
        // This row has a label only and no value.
        table.AddRow().AddCells("Brichtigte Anmeldung:");
        table.AddRow().AddCells("Berater:", fst.BeraterAdresse.Anschrift.Name1);
        table.AddRow().AddCells("Programm-Seriennr.:", 1200.ToString());
        table.AddRow().AddCells("Transferticket:", param.UstvaTransfer);
        // The send time uses the general short date and time pattern of Konstanten.CultureInfo.
        table.AddRow().AddCells("Versendet am:", param.UstvaSendezeit.ToString("g", Konstanten.CultureInfo));
        table.AddRow().AddCells("Testmerker:", testmerker ? "Ja" : "Nein");
    }
}
