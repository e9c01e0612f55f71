namespace PaintDotNet.FileTypes;

/// <summary>
/// What a saver is given to choose the options for a document: the document, the options the
/// caller proposes (none for a file type whose saving is not configurable) and the metadata read
/// when the document was loaded (none for a new document). Holds nothing of its own to release.
/// </summary>
internal sealed class CreateSaveOptionsForDocumentContext
    : ICreateSaveOptionsForDocumentContext,
      IDisposable
{
    public CreateSaveOptionsForDocumentContext(
        IReadOnlyFileTypeDocument document,
        IFileTypeSaveOptions? proposedOptions,
        IReadOnlyFileTypePropertyBag? metadataFromLoad)
    {
        ArgumentNullException.ThrowIfNull(document);
        this.Document = document;
        this.ProposedOptions = proposedOptions!;
        this.MetadataFromLoad = metadataFromLoad ?? new FileTypePropertyBag();
    }

    public IReadOnlyFileTypeDocument Document { get; private set; }

    public IFileTypeSaveOptions ProposedOptions { get; private set; }

    public IReadOnlyFileTypePropertyBag MetadataFromLoad { get; private set; }

    public void Dispose()
    {
        // The context only borrows these; the caller owns them.
        this.Document = null!;
        this.ProposedOptions = null!;
        this.MetadataFromLoad = null!;
    }
}
