/*
 * Produces read-only views of file type documents. The non-generic Create reads the document's
 * runtime pixel format and, through FactoryDispatch and PixelFormats.Invoke, reaches the generic
 * Create with the matching TPixel. That method wraps the document only when it can also be reached
 * as a writable IFileTypeDocument<TPixel>; otherwise it returns a new reference to the same
 * object. The wrapper takes its own reference to the document and wraps its metadata and layer
 * list, freeing all three on disposal.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.FileTypes;

internal static class ReadOnlyFileTypeDocumentWrapper
{
    /// <summary>
    /// Stateless callback that PixelFormats.Invoke calls with TPixel set to the document's format;
    /// its single shared Instance serves every dispatch.
    /// </summary>
    private sealed class FactoryDispatch
        : IPixelFormatFunc<IReadOnlyFileTypeDocument, IReadOnlyFileTypeDocument>
    {
        public static readonly FactoryDispatch Instance = new();

        private FactoryDispatch()
        {
        }

        IReadOnlyFileTypeDocument IPixelFormatFunc<IReadOnlyFileTypeDocument, IReadOnlyFileTypeDocument>.Invoke<TPixel>(
            in IReadOnlyFileTypeDocument context)
        {
            return this.Invoke<TPixel>(in context);
        }
        
        public IReadOnlyFileTypeDocument Invoke<TPixel>(in IReadOnlyFileTypeDocument document)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            // The typed reference only has to live through the Create call; both branches of
            // Create take their own reference, so disposing this one does not release the returned
            // object.
            using var typedDocument = document.CreateRef<IReadOnlyFileTypeDocument<TPixel>>();
            return Create(typedDocument);
        }
    }

    public static IReadOnlyFileTypeDocument Create(IReadOnlyFileTypeDocument document)
    {
        FactoryDispatch impl = FactoryDispatch.Instance;
        PixelFormat pixelFormat = document.PixelFormat;
        IReadOnlyFileTypeDocument newDocRef = PixelFormats.Invoke<IReadOnlyFileTypeDocument, IReadOnlyFileTypeDocument>(
            impl,
            in pixelFormat,
            in document);

        return newDocRef;
    }

    public static IReadOnlyFileTypeDocument<TPixel> Create<TPixel>(IReadOnlyFileTypeDocument<TPixel> document)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        using ByRefHandle<IFileTypeDocument<TPixel>> fileTypeDocumentRef = document.TryCastOrCreateRefUnsafe<IFileTypeDocument<TPixel>>();

        // Only a document that can also be reached as a writable IFileTypeDocument<TPixel> is
        // wrapped; any other is returned as a new reference to itself, so the caller owns a
        // reference either way.
        if (fileTypeDocumentRef.HasRef)
        {
            return new ReadOnlyFileTypeDocumentWrapper<TPixel>(document);
        }
        else
        {
            return document.CreateRefT();
        }
    }
}

internal sealed class ReadOnlyFileTypeDocumentWrapper<TPixel>(
    IReadOnlyFileTypeDocument<TPixel> document)
    : RefTrackedObject, IReadOnlyFileTypeDocument<TPixel>
    where TPixel : unmanaged, INaturalPixelInfo
{
    private IReadOnlyFileTypeDocument document = document.CreateRef();
    private ReadOnlyFileTypeDocumentMetadataWrapper metadata = new(document.Metadata);
    private ReadOnlyFileTypeLayerListWrapper<TPixel> layers = new(document.Layers);

    /// <summary>
    /// Frees the document reference and both wrappers, then lets the base class finish.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.document, disposing);
        DisposableUtil.Free(ref this.metadata, disposing);
        DisposableUtil.Free(ref this.layers, disposing);

        base.Dispose(disposing);
    }

    public IFileTypeDocumentFactory Factory => this.document.Factory;
    public SizeInt32 Size => this.document.Size;
    public PixelFormat PixelFormat => this.document.PixelFormat;
    public Resolution Resolution => this.document.Resolution;
    public IReadOnlyFileTypeDocumentMetadata Metadata => this.metadata;
    public IReadOnlyFileTypeLayerList<TPixel> Layers => this.layers;
    IReadOnlyFileTypeLayerList IReadOnlyFileTypeDocument.Layers => this.layers;

    public IColorContext GetColorContext()
    {
        return this.document.GetColorContext();
    }

    public IColorProfile? TryGetColorProfile()
    {
        return this.document.TryGetColorProfile();
    }

    public IFileTypeCompositeBitmap GetCompositeBitmap(in PixelFormat pixelFormat)
    {
        return this.document.GetCompositeBitmap(in pixelFormat);
    }

    void IInternalImpl.InternalImplementationOnly()
    {
    }

    IFileTypeCompositeBitmap IReadOnlyFileTypeDocument.GetCompositeBitmap(in PixelFormat pixelFormat)
    {
        return this.GetCompositeBitmap(in pixelFormat);
    }
}
