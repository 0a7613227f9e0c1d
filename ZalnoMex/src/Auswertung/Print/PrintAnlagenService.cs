/*
 * Builds a landscape MigraDoc document that lists every asset of the chosen accounts, one row
 * each, under a title with the fiscal year and client number. The column list and each row are
 * built with the same nr and afa switches in the same order, so headers and cells line up. A
 * failure is returned only when no account has assets.
 */
using ZalnoMex.Interfaces;
using MigraDocCore.DocumentObjectModel;
using Utilities;
using Utilities.Extension;
using Utilities.Results;

namespace ZalnoMex.Auswertung.Print;

/// <summary>
/// The fixed-asset register ("Anlagen drucken"): the assets of the accounts with the columns of
/// the asset list (AnlageDlg), under the print options kept in Param.
/// </summary>
public class PrintAnlagenService
{
    private readonly IKontenService _kontenService;
    private readonly IStammdatenService _stammdatenService;

    public PrintAnlagenService(IKontenService kontenService, IStammdatenService stammdatenService)
    {
        _kontenService = kontenService;
        _stammdatenService = stammdatenService;
    }

    /// <summary>
    /// afa: with the AfA column; nr: with the asset number; leerzeilen: a blank row after each
    /// account; keineSeitenzahlen: no page numbers; nurKonto (not 0): that account only.
    /// </summary>
    public async Task<Result<Document>> Print(bool afa, bool nr, bool leerzeilen, bool keineSeitenzahlen, long nurKonto)
    {
        var fst = await _stammdatenService.GetFst();
        // nurKonto 0 takes every account; accounts without assets are left out either way.
        var konten = (await _kontenService.GetKonten()).Where(x => x.Anlagen.Any() && (nurKonto == 0 || x.Nummer == nurKonto)).ToList();
        if (konten.Count == 0)
        {
            return Result.Fail<Document>("Keine Anlagen vorhanden.");
        }

        var doc = new Document();
        doc.SetDefaultFont();
        var sec = doc.AddSection();
        // All columns together are 24.8 cm wide (1.6+1+6+3×2.4+2×2.2+2.2+2.4), or 21.6 cm without
        // Nr and AfA.
        sec.PageSetup.Orientation = Orientation.Landscape;
        var titel = sec.AddParagraph($"ANLAGEVERZEICHNIS {fst.Wj}   Mandant: {fst.SelectedNr}");
        titel.Format.Font = Konstanten.BigBoldPrintFont;
        titel.Format.SpaceAfter = 10;
        if (!keineSeitenzahlen)
        {
            sec.Footers.Primary.AddParagraph("Seite ").AddPageField();
        }

        var tab = sec.AddTable();
        // A column added here needs its value added at the same place in werte.
        var spalten = new List<(string Kopf, string Breite)> { ("Konto", "1.6cm") };
        if (nr) spalten.Add(("Nr", "1cm"));
        spalten.AddRange([("Bezeichnung", "6cm"), ("Anschaffung", "2.4cm"), ("AHK", "2.4cm"), ("BW Beginn", "2.4cm"), ("Zugang", "2.2cm"), ("Abgang", "2.2cm")]);
        if (afa) spalten.Add(("AfA", "2.2cm"));
        spalten.Add(("BW Ende", "2.4cm"));
        foreach (var (_, breite) in spalten)
        {
            tab.AddColumn(breite).LeftAlignment();
        }

        // The header row is set off by a bottom border.
        tab.AddRow().AddCells(spalten.Select(x => x.Kopf).ToArray()).Borders.Bottom.Width = 1;
        // Accounts are ordered by number; their assets keep their stored order.
        foreach (var kto in konten.OrderBy(x => x.Nummer))
        {
            foreach (var a in kto.Anlagen)
            {
                var werte = new List<string> { kto.Nummer.ToString() };
                if (nr) werte.Add(a.Nr.ToString());
                // The date is in the current culture's short form; amounts go through Geld0.
                werte.AddRange([a.Text, a.Datum.ToShortDateString(), a.Ahk.Geld0(), a.BuchVj.Geld0(), a.Zugang.Geld0(), a.Abgang.Geld0()]);
                if (afa) werte.Add(a.Afa.Geld0());
                werte.Add(a.BwEnde.Geld0());
                tab.AddRow().AddCells(werte.ToArray());
            }

            if (leerzeilen)
            {
                // The blank row also follows the last account.
                tab.AddRow();
            }
        }

        return Result.Ok(doc);
    }
}
