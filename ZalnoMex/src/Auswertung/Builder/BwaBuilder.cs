using ZalnoMex.BaseObjects;
using ZalnoMex.Objects;

namespace ZalnoMex.Auswertung.Builder;

/// <summary>
/// The BWA figures of the whole firm (column 0): one cell per BWA line (the accounts' Bwa 1 to
/// NBwaPosten, as PrintBwaService sums them), then the sum lines Gesamtleistung (lines 1-2),
/// Gesamtkosten (lines 11-25) and Vorläufiges Ergebnis (all lines). Jvz is the fiscal year so far,
/// Avz the current period; the values are negated balances, so revenue counts positive.
/// </summary>
public class BwaBuilder
{
    private readonly List<BwaBuilderSpalte> _spalten = new();

    public BwaBuilder(Fst fst, IEnumerable<Kto> konten, IEnumerable<Bu> buchungen)
    {
        var kontenListe = konten.ToList();
        var buListe = buchungen.ToList();
        var salden = new SaldoLookup(kontenListe, buListe);
        var abrSalden = new AbrSaldoLookup(fst, kontenListe, buListe);
        var spalte = new BwaBuilderSpalte();
        for (var i = 0; i < NBwaPosten; i++)
            spalte.Zellen.Add(new BwaBuilderZelle());

        foreach (var k in kontenListe.Where(x => x.Bwa is > 0 and <= 30))
        {
            var zelle = spalte.Zellen[(int)k.Bwa - 1];
            zelle.Jvz -= salden.GetSaldo(k);
            zelle.Avz -= abrSalden.GetAbrSaldo(k, fst.AktAbrNr, fst.AktAbrNr);
        }

        BwaBuilderZelle Summe(int von, int bis) =>
            spalte.Zellen.Skip(von).Take(bis - von + 1).Aggregate(new BwaBuilderZelle(), (a, b) => a + b);

        spalte.Zellen.Add(Summe(0, 1));
        spalte.Zellen.Add(Summe(10, 24));
        spalte.Zellen.Add(Summe(0, NBwaPosten - 1));
        _spalten.Add(spalte);
    }

    public int NBwaPosten => 30;

    public int NBwaSummen => 3;

    public BwaBuilderZelle GetZelle(int spalte, int zeile) => _spalten[spalte].Zellen[zeile];
}
