/*
 * Wraps a typed read-only file-type document so it can be used as a native document. Every
 * property and method is forwarded to the wrapped document, except the color profile, which is
 * built here from the document's color context. The wrapper owns one reference to the wrapped
 * document and releases it when disposed, so it is valid only until then.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.FileTypes;

internal sealed class NativeFileTypeDocument<TPixel> : RefTrackedObject, INativeFileTypeDocument<TPixel>
    where TPixel : unmanaged, INaturalPixelInfo
{
    /// <summary>
    /// The wrapped document. This object owns the reference, and Dispose releases it through
    /// DisposableUtil.Free.
    /// </summary>
    private IReadOnlyFileTypeDocument<TPixel> document;

    /// <summary>
    /// Takes over the given reference: it is released when this is disposed.
    /// </summary>
    public NativeFileTypeDocument(IReadOnlyFileTypeDocument<TPixel> document)
    {
        this.document = document;
    }

    protected override void Dispose(bool disposing)
    {
        // The owned document is released before the base class runs its own disposal.
        DisposableUtil.Free(ref this.document, disposing);
        base.Dispose(disposing);
    }

    #region IFileTypeDocument<TPixel>

    public IFileTypeDocumentFactory Factory => document.Factory;

    public SizeInt32 Size => document.Size;

    public PixelFormat PixelFormat => document.PixelFormat;

    public Resolution Resolution => document.Resolution;

    public IReadOnlyFileTypeLayerList<TPixel> Layers => document.Layers;

    IReadOnlyFileTypeLayerList IReadOnlyFileTypeDocument.Layers => document.Layers;

    public IReadOnlyFileTypeDocumentMetadata Metadata => document.Metadata;

    public IColorContext GetColorContext() => document.GetColorContext();

    /// <summary>
    /// The color context is created, used to build the profile, and disposed when the method
    /// returns, so the returned profile does not depend on the context staying alive.
    /// </summary>
    public IColorProfile GetColorProfile()
    {
        using var colorContext = GetColorContext();
        return ColorProfile.Create(colorContext);
    }

    /// <summary>
    /// The non-generic TryGetColorProfile routes to GetColorProfile, so both paths build the
    /// profile the same way.
    /// </summary>
    IColorProfile IReadOnlyFileTypeDocument.TryGetColorProfile() => GetColorProfile();

    public IFileTypeCompositeBitmap GetCompositeBitmap(in PixelFormat pixelFormat) => document.GetCompositeBitmap(in pixelFormat);

    void IInternalImpl.InternalImplementationOnly() => throw new NotImplementedException();

    /// <summary>
    /// The non-generic interface call routes to the public typed method, so both views return the
    /// same composite bitmap.
    /// </summary>
    IFileTypeCompositeBitmap IReadOnlyFileTypeDocument.GetCompositeBitmap(in PixelFormat pixelFormat) => this.GetCompositeBitmap(in pixelFormat);

    #endregion
}
