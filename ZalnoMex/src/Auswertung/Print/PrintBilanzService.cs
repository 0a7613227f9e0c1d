using ZalnoMex.Interfaces;
using MigraDocCore.DocumentObjectModel;
using Utilities;
using Utilities.Extension;

namespace ZalnoMex.Auswertung.Print;

/// <summary>
/// The balance sheet of "Bilanz" ("Word"): the rows the dialog shows (items, or with the account
/// list their accounts, and the sum of each side) under the client and the end of its fiscal year.
/// </summary>
public class PrintBilanzService
{
    private readonly IStammdatenService _stammdatenService;

    public PrintBilanzService(IStammdatenService stammdatenService)
    {
        _stammdatenService = stammdatenService;
    }

    public async Task<Document> Print(IEnumerable<string[]> zeilen)
    {
        var fst = await _stammdatenService.GetFst();
        var doc = new Document().SetDefaultFont(11);
        var sec = doc.AddSection();
        sec.AddParagraph($"BILANZ zum {fst.WjEnde:d. MMMM yyyy}").Format.Font = Konstanten.BigBoldPrintFont;
        sec.AddParagraph(fst.MandantenAdresse.Name + ", " + fst.MandantenAdresse.Anschrift.Ort).Format.SpaceAfter = 10;
        var tab = sec.AddTable();
        tab.AddColumn("3cm").LeftAlignment();
        tab.AddColumn("10cm").LeftAlignment();
        tab.AddColumn("3cm").RightAlignment();
        foreach (var zeile in zeilen)
            tab.AddRow().AddCells(zeile);

        return doc;
    }
}
