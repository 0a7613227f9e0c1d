/*
 * Links stored documents to bookings: each operation first loads the booking through the booking
 * service, then calls the document provider, and finally saves a copy of the booking whose
 * Dokumente id list has been rebuilt. A missing booking returns a failed Result before the
 * provider is touched.
 */
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using PdfSharpCore.Pdf;
using Utilities.Extension;
using Utilities.Results;

namespace ZalnoMex.Services;

public class BuchungDocumentService : IBuchungDocumentService
{
    private readonly IDocumentProvider _documentProvider;
    private readonly IBuchungService _buchungService;

    public BuchungDocumentService(IDocumentProvider documentProvider, IBuchungService buchungService)
    {
        _documentProvider = documentProvider;
        _buchungService = buchungService;
    }

    public async Task<Result> AddDocument(Guid buchungId, string name, PdfDocument document)
    {
        var buchung = await _buchungService.GetBuById(buchungId);
        if (buchung == null) return Result.Fail("Buchung nicht gefunden");

        var result =
            await _documentProvider
                .CreateDocument(name, document);

        // A provider failure returns here, so the booking is never updated with an id that was not
        // created.
        if (!result.Success) return Result.Fail(result.Error);

        var doc = result.Value;

        await _buchungService.UpdateBuchung(buchung with
        {
            Dokumente = buchung.Dokumente.Append(doc.Id).ToValueList()
        });

        return Result.Ok();
    
    }

    public async Task<Result> DeleteDocument(Guid buchungId, Guid id)
    {
        var buchung = await _buchungService.GetBuById(buchungId);
        if (buchung == null) return Result.Fail("Buchung nicht gefunden");

        var result = await _documentProvider.DeleteDocument(id);
        if (!result.Success) return Result.Fail(result.Error);

        // Removes every occurrence of the id; the document is already deleted at this point.
        await _buchungService.UpdateBuchung(buchung with { Dokumente = buchung.Dokumente.Where(x => x != id).ToValueList() });

        return Result.Ok();
    }

    public async Task<Result<List<Dokument>>> GetDocuments(Guid buchungId)
    {
        var buchung = await _buchungService.GetBuById(buchungId);
        if (buchung == null) return Result.Fail("Buchung nicht gefunden");

        // Each stored id is resolved through the provider in list order, and SequenceAsync folds
        // the per-id results into one Result.
        return await buchung.Dokumente.ToAsyncEnumerable().SelectAwait(async x => await _documentProvider.GetDocument(x))
            .SequenceAsync();
    }

    /// <summary>
    /// Skips the lookup and uses the passed booking's ids as given.
    /// </summary>
    public async Task<Result<List<Dokument>>> GetDocuments(Bu bu)
    {
        return await bu.Dokumente.ToAsyncEnumerable().SelectAwait(async x => await _documentProvider.GetDocument(x))
            .SequenceAsync();
    }
}
