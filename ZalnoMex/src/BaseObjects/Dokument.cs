using PdfSharpCore.Pdf;

namespace ZalnoMex.BaseObjects;

/// <summary>
/// A PDF document
/// </summary>
public class Dokument
{
    /// <summary>
    /// Dokument
    /// </summary>
    /// <param name="id">id</param>
    /// <param name="owner">Owner</param>
    /// <param name="name">Name</param>
    /// <param name="doc">Document to add</param>
    public Dokument(Guid id, Guid owner, string name, PdfDocument doc)
    {
        // This constructor stores the document as given, without passing it through
        // CompressDocument.
        Id = id;
        Owner = owner;
        Name = name;
        Document = doc;
    }
    
    /// <summary>
    /// A PDF document
    /// </summary>
    /// <param name="name">name</param>
    /// <param name="doc">The document to be created</param>
    public Dokument(string name, PdfDocument doc)
    {
        Id = Guid.NewGuid();
        // new Guid() is Guid.Empty, so documents built by name alone always carry the empty owner
        // id until one is assigned elsewhere.
        Owner = new Guid();
        Name = name;
        Document = CompressDocument(doc);
    }
        
    /// <summary>
    /// an ID
    /// </summary>
    public Guid Id { get; }
        
    /// <summary>
    /// an Owner id
    /// </summary>
    public Guid Owner { get; }

    /// <summary>
    /// Name of the document
    /// </summary>
    public string Name { get; }

    /// <summary>
    /// The document
    /// </summary>
    public PdfDocument Document { get; }

    /// <summary>
    /// Returns the same instance it receives, so Document and the caller's object are one and the
    /// same.
    /// </summary>
    private PdfDocument CompressDocument(PdfDocument doc)
    {
        return doc;
    }
}
