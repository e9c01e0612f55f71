using PaintDotNet.PropertySystem;

namespace PaintDotNet.FileTypes;

/// <summary>
/// What a property-based saver is given to choose the save properties for a document: the
/// document, the properties the caller proposes (a copy the saver may change) and the metadata read
/// when the document was loaded (none for a new document). Holds nothing of its own to release.
/// </summary>
internal sealed class CreateSavePropertiesForDocumentContext
    : ICreateSavePropertiesForDocumentContext,
      IDisposable
{
    public CreateSavePropertiesForDocumentContext(
        IReadOnlyFileTypeDocument document,
        PropertyCollection proposedProperties,
        IReadOnlyFileTypePropertyBag? metadataFromLoad)
    {
        ArgumentNullException.ThrowIfNull(document);
        ArgumentNullException.ThrowIfNull(proposedProperties);
        this.Document = document;
        this.ProposedProperties = proposedProperties;
        this.MetadataFromLoad = metadataFromLoad ?? new FileTypePropertyBag();
    }

    public IReadOnlyFileTypeDocument Document { get; private set; }

    public PropertyCollection ProposedProperties { get; private set; }

    public IReadOnlyFileTypePropertyBag MetadataFromLoad { get; private set; }

    public void Dispose()
    {
        // The context only borrows these; the caller owns them.
        this.Document = null!;
        this.ProposedProperties = null!;
        this.MetadataFromLoad = null!;
    }
}
