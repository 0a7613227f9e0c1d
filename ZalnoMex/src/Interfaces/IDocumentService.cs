/*
 * Declares PDF document storage: a provider creates, reads and deletes documents by id, and a
 * booking service attaches, removes and lists them for a booking given by id or as a Bu.
 */
using PdfSharpCore.Pdf;
using Utilities.Results;

namespace ZalnoMex.Interfaces;

using BaseObjects;

public interface IBuchungDocumentService
{
    Task<Result> AddDocument(Guid buchungId, string name, PdfDocument document);
    Task<Result> DeleteDocument(Guid buchungId, Guid id);
    Task<Result<List<Dokument>>> GetDocuments(Guid buchungId);
    Task<Result<List<Dokument>>> GetDocuments(Bu bu);
}
public interface IDocumentProvider
{
    Task<Result<Dokument>> CreateDocument(string name, PdfDocument document);
    Task<Result> DeleteDocument(Guid id);
    Task<Result<Dokument>> GetDocument(Guid id);
}
