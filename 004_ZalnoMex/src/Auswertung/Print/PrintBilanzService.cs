using ZalnoMex.Interfaces;
using ZalnoMex.Objects;
using ZalnoMex.Auswertung.Builder;
using MigraDocCore.DocumentObjectModel;
using Utilities;
using Utilities.Extension;
using Utilities.Results;

namespace ZalnoMex.Auswertung.Print;

/// <summary>
/// The balance sheet of "Bilanz drucken" ("Word"): the dialog's items (keys below 200000 assets,
/// the others liabilities, credits shown positive) with the sum of each side. With vj a column of
/// the prior year's amounts: its accounts' balances by the same item keys, its profit on the row
/// of this year's profit.
/// </summary>
public class PrintBilanzService
{
    private readonly IStammdatenService _stammdatenService;
    private readonly IVorjahrService _vorjahrService;

    public PrintBilanzService(IStammdatenService stammdatenService, IVorjahrService vorjahrService)
    {
        _stammdatenService = stammdatenService;
        _vorjahrService = vorjahrService;
    }

    public async Task<Result<Document>> Print(IReadOnlyDictionary<long, KontoPosten> posten, bool vj)
    {
        var fst = await _stammdatenService.GetFst();
        var vjBetraege = new Dictionary<long, decimal>();
        if (vj)
        {
            var daten = await _vorjahrService.GetVj();
            if (daten == null)
                return Result.Fail<Document>("Keine Daten für das Vorjahr gefunden");
            var salden = new SaldoLookup(daten.Konten, daten.Buchungen);
            var ustPosten = salden.GetUStZahllast() > 0 ? 132700L : 241900L;
            vjBetraege = daten.Konten.Where(x => x.Bil != 0).GroupBy(x => x.IsUstZahllast() ? ustPosten : x.Bil * 10L)
                .ToDictionary(x => x.Key, x => x.Sum(salden.GetSaldo));
            vjBetraege[posten.First(x => x.Value.Konten == null).Key] = -vjBetraege.Values.Sum();
        }

        var doc = new Document().SetDefaultFont(11);
        var sec = doc.AddSection();
        var titel = sec.AddParagraph($"BILANZ zum {fst.WjEnde:d. MMMM yyyy}");
        titel.Format.Font = Konstanten.BigBoldPrintFont;
        sec.AddParagraph(fst.MandantenAdresse.Name + ", " + fst.MandantenAdresse.Anschrift.Ort).Format.SpaceAfter = 10;
        var tab = sec.AddTable();
        tab.AddColumn("2cm").LeftAlignment();
        tab.AddColumn("9cm").LeftAlignment();
        tab.AddColumn("3cm").RightAlignment();
        tab.AddColumn("3cm").RightAlignment();
        tab.AddRow().AddCells("Posten", "Text", "€", vj ? "Vorjahr" : "").Borders.Bottom.Width = 1;
        foreach (var (summe, passiva) in new[] { ("Summe Aktiva", false), ("Summe Passiva", true) })
        {
            var zeilen = posten.Keys.Union(vjBetraege.Keys).Where(x => x >= 200000 == passiva).OrderBy(x => x).Select(nr =>
            {
                var text = posten.TryGetValue(nr, out var p) ? p.Text : BilXmlPosten.BilXmlPostenVj.FirstOrDefault(x => x.BILXML_NO == nr).C_NAME;
                var vorzeichen = passiva ? -1 : 1;
                return (Nr: nr, Text: text, Betrag: vorzeichen * p.Betrag, Vj: vorzeichen * vjBetraege.GetValueOrDefault(nr));
            }).ToList();
            foreach (var z in zeilen)
                tab.AddRow().AddCells(z.Nr.ToString(), z.Text, z.Betrag.Geld0(), vj ? z.Vj.Geld0() : "");
            var row = tab.AddRow().AddCells("", summe, zeilen.Sum(x => x.Betrag).Geld0(), vj ? zeilen.Sum(x => x.Vj).Geld0() : "");
            row.Format.Font.Bold = true;
            row.Borders.Top.Width = 1;
        }

        return Result.Ok(doc);
    }
}
