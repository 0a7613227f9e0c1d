using Utilities.Enums;
using Utilities.Interfaces;
using Utilities.Results;

namespace AdrDb.Services;

/// <summary>
/// The orders, offers and invoices of the order entry: a List&lt;Auftrag&gt; in auftraege.dat beside
/// the address files. Each kind has its own numbers.
/// </summary>
public class AuftragService
{
    private readonly IPathService _pathService;

    public AuftragService(IPathService pathService)
    {
        _pathService = pathService;
    }

    private ICustomPath Pfad => _pathService.BasePfad.Append("auftraege.dat");

    public async Task<List<Auftrag>> GetAuftraege()
    {
        var pfad = Pfad;
        // No file (or an empty one) yet: no orders.
        return pfad.FileExists() && pfad.FileLength() > 0 ? await pfad.ProtoLoadAsync<List<Auftrag>>() : [];
    }

    /// <summary>
    /// One above the highest number of the kind, 1 for its first order.
    /// </summary>
    public async Task<long> NextNr(AuftragsArt art) => NextNr(await GetAuftraege(), art);

    /// <summary>
    /// Saves a new order with a new id and the next number of its kind, and returns it.
    /// </summary>
    public async Task<Result<Auftrag>> Add(Auftrag auftrag)
    {
        var auftraege = await GetAuftraege();
        var neu = auftrag with { Id = Guid.NewGuid(), Nr = NextNr(auftraege, auftrag.Art) };
        var res = Pruefen(neu);
        if (res.Success)
        {
            auftraege.Add(neu);
            res = await Pfad.ProtoSaveAsync(auftraege);
        }

        return res.Success ? Result.Ok(neu) : Result.Fail<Auftrag>(res.Error);
    }

    /// <summary>
    /// Replaces the saved order of the same id, and returns it.
    /// </summary>
    public async Task<Result<Auftrag>> Update(Auftrag auftrag)
    {
        var auftraege = await GetAuftraege();
        var i = auftraege.FindIndex(x => x.Id == auftrag.Id);
        var res = i < 0 ? Result.Fail("Der Auftrag ist nicht gespeichert.") : Pruefen(auftrag);
        if (res.Success)
        {
            auftraege[i] = auftrag;
            res = await Pfad.ProtoSaveAsync(auftraege);
        }

        return res.Success ? Result.Ok(auftrag) : Result.Fail<Auftrag>(res.Error);
    }

    private static long NextNr(List<Auftrag> auftraege, AuftragsArt art) =>
        auftraege.Where(x => x.Art == art).Select(x => x.Nr).DefaultIfEmpty().Max() + 1;

    /// <summary>
    /// An order needs lines, and each line a VAT key of the Ust table valid at the order date.
    /// </summary>
    private static Result Pruefen(Auftrag auftrag)
    {
        if (auftrag.Posten.Count == 0)
        {
            return Result.Fail("Der Auftrag hat keine Posten.");
        }

        var fehler = auftrag.Posten.Select(x => ZalnoMex.Ust.GetPrzFromStk(x.Stk, auftrag.Datum)).FirstOrDefault(x => !x.Success);
        return fehler == null ? Result.Ok() : Result.Fail(fehler.Error);
    }
}
