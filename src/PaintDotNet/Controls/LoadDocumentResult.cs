/*
 * Holds the outcome of loading a document: the document itself, its file type, and metadata to
 * reuse on the next save. Dispose drops all three, and every getter calls VerifyNotDisposed before
 * returning a value.
 */
using PaintDotNet.FileTypes;

namespace PaintDotNet.Controls;
using IFileType = PaintDotNet.FileTypes.IFileType;

internal sealed class LoadDocumentResult : Disposable
{
    private Document? document;
    private IFileType? fileType;
    private IReadOnlyFileTypePropertyBag? metadataForSaveOptions;

    public LoadDocumentResult(Document document, IFileType? fileType, IReadOnlyFileTypePropertyBag metadataForSaveOptions)
    {
        this.document = document.NotNull();
        // Takes its own reference to the file type, which Dispose later releases through
        // DisposableUtil.Free.
        this.fileType = fileType.CreateRef();
        // The metadata is converted to a property bag and stored as a read-only view.
        this.metadataForSaveOptions = metadataForSaveOptions.ToPropertyBag().AsReadOnlyPropertyBag();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            this.document = null;
            DisposableUtil.Free(ref this.fileType, disposing);
            this.metadataForSaveOptions = null;
        }

        base.Dispose(disposing);
    }

    public Document Document
    {
        get
        {
            VerifyNotDisposed();
            return this.document!;
        }
    }

    public IFileType? FileType
    {
        get
        {
            VerifyNotDisposed();
            return this.fileType;
        }
    }

    public IReadOnlyFileTypePropertyBag? MetadataFromLoadForNextSave
    {
        get
        {
            VerifyNotDisposed();
            return this.metadataForSaveOptions;
        }
    }
}
